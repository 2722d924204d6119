/*
 * Carries an agent and session UUID pair plus a parcel request made of a sequence number and a
 * local ID, and converts it between binary wire form, OSD maps and a readable text dump. Binary
 * decoding reads the header, switches to a caller-supplied buffer when zero decoding applies, then
 * reads AgentData and ParcelData in that fixed order. Encoding sizes the array from a base of 10
 * plus the block lengths and any acks, then writes the header, both blocks and finally the acks.
 * The constructor creates both fixed-size blocks, and every decode path recreates a block that has
 * been set to null.
 */
namespace LibreMetaverse.Packets
{
    public sealed class ParcelPropertiesRequestByIDPacket : Packet
    {
        public sealed class AgentDataBlock : PacketBlock
        {
            public UUID AgentID;
            public UUID SessionID;

            /// <summary>
            /// Two 16-byte UUIDs, read and written in the order AgentID then SessionID.
            /// </summary>
            public override int Length => 32;

            public AgentDataBlock() { }
            public AgentDataBlock(byte[] bytes, ref int i) => FromBytes(bytes, ref i);

            /// <summary>
            /// Advances i by 32. Any failure, such as reading past the end of the array, is
            /// rethrown as MalformedDataException, so callers see one exception type for short
            /// input.
            /// </summary>
            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    AgentID = new UUID(bytes, i);
                    i += 16;
                    SessionID = new UUID(bytes, i);
                    i += 16;
                }
                catch (System.Exception) { throw new MalformedDataException(); }
            }

            /// <summary>
            /// Each field's space is checked with EnsureRemaining before it is written. The field
            /// order must match FromBytes, or a round trip would swap the UUIDs.
            /// </summary>
            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, nameof(AgentID));
                AgentID.ToBytes(bytes, i);
                i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, nameof(SessionID));
                SessionID.ToBytes(bytes, i);
                i += 16;
            }

            public LibreMetaverse.StructuredData.OSDMap ToOSD() =>
                new LibreMetaverse.StructuredData.OSDMap
                {
                    ["AgentID"] = LibreMetaverse.StructuredData.OSD.FromUUID(AgentID),
                    ["SessionID"] = LibreMetaverse.StructuredData.OSD.FromUUID(SessionID)
                };

            /// <summary>
            /// A key missing from the map leaves that field unchanged, so a partial map updates
            /// only the fields it names.
            /// </summary>
            public void FromOSD(LibreMetaverse.StructuredData.OSDMap _map)
            {
                if (_map.TryGetValue("AgentID", out var _o))
                {
                    AgentID = _o.AsUUID();
                }
                if (_map.TryGetValue("SessionID", out _o))
                {
                    SessionID = _o.AsUUID();
                }
            }

            /// <summary>
            /// Each field is first offered to PacketDecoder.TrySpecialDecode under the key
            /// "packet.block.field". If that declines, the field is printed with its name
            /// right-aligned in 30 columns, its value left-aligned in 40 and a type tag.
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref System.Text.StringBuilder _result)
            {
                if (PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "AgentID", AgentID,
                    out var _specialResult))
                {
                    _result.AppendLine(_specialResult);
                }
                else
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "AgentID", AgentID, "UUID");
                }

                if (PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "SessionID", SessionID,
                    out _specialResult))
                {
                    _result.AppendLine(_specialResult);
                }
                else
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SessionID", SessionID, "UUID");
                }
            }
        }

        public AgentDataBlock AgentData;
        public sealed class ParcelDataBlock : PacketBlock
        {
            public int SequenceID;
            public int LocalID;

            /// <summary>
            /// Two 4-byte ints in the order SequenceID then LocalID.
            /// </summary>
            public override int Length => 8;

            public ParcelDataBlock() { }
            public ParcelDataBlock(byte[] bytes, ref int i) => FromBytes(bytes, ref i);

            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    // The bytes[i++] operands are evaluated left to right, so i advances four per
                    // field and the first byte is the least significant. For example,
                    // 0x01,0x00,0x00,0x00 gives 1. A high byte of 0x80 or more sets the sign bit
                    // and gives a negative value.
                    SequenceID = (int)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    LocalID = (int)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                }
                catch (System.Exception) { throw new MalformedDataException(); }
            }

            public override void ToBytes(byte[] bytes, ref int i)
            {
                // Written in the same order FromBytes reads them, with space checked before each
                // write.
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, nameof(SequenceID));
                Utils.IntToBytes(SequenceID, bytes, i);
                i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, nameof(LocalID));
                Utils.IntToBytes(LocalID, bytes, i);
                i += 4;
            }

            public LibreMetaverse.StructuredData.OSDMap ToOSD() =>
                new LibreMetaverse.StructuredData.OSDMap
                {
                    ["SequenceID"] = LibreMetaverse.StructuredData.OSD.FromInteger(SequenceID),
                    ["LocalID"] = LibreMetaverse.StructuredData.OSD.FromInteger(LocalID)
                };

            public void FromOSD(LibreMetaverse.StructuredData.OSDMap _map)
            {
                if (_map.TryGetValue("SequenceID", out var _o))
                {
                    SequenceID = _o.AsInteger();
                }
                if (_map.TryGetValue("LocalID", out _o))
                {
                    LocalID = _o.AsInteger();
                }
            }

            /// <summary>
            /// Uses the same special-decode-then-format scheme as the AgentData block, tagging both
            /// values as int.
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref System.Text.StringBuilder _result)
            {
                if (PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "SequenceID", SequenceID,
                    out var _specialResult))
                {
                    _result.AppendLine(_specialResult);
                }
                else
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SequenceID", SequenceID, "int");
                }

                if (PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "LocalID", LocalID,
                    out _specialResult))
                {
                    _result.AppendLine(_specialResult);
                }
                else
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "LocalID", LocalID, "int");
                }
            }
        }

        public ParcelDataBlock ParcelData;

        public override int Length
        {
            get
            {
                // With both blocks present this gives 10 + 32 + 8 = 50. Acks are not counted here,
                // unlike in ToBytes.
                int length = 10;
                if (AgentData != null) { length += AgentData.Length; }
                if (ParcelData != null) { length += ParcelData.Length; }
                return length;
            }
        }

        /// <summary>
        /// The header is fixed as low frequency, ID 197, reliable and zerocoded. Both blocks are
        /// allocated, so a freshly built packet serializes with zeroed fields instead of skipping
        /// blocks.
        /// </summary>
        public ParcelPropertiesRequestByIDPacket()
        {
            HasVariableBlocks = false;
            Type = PacketType.ParcelPropertiesRequestByID;
            Header = new Header
            {
                Frequency = PacketFrequency.Low,
                ID = 197,
                Reliable = true,
                Zerocoded = true
            };
            AgentData = new AgentDataBlock();
            ParcelData = new ParcelDataBlock();
        }
        public ParcelPropertiesRequestByIDPacket(byte[] bytes, ref int i)
            : this()
        {
            // packetEnd starts as the last index of the buffer. A null zeroBuffer is passed, so
            // zero decoding is skipped even when the header is marked zerocoded.
            int packetEnd = bytes.Length - 1;
            FromBytes(bytes, ref i, ref packetEnd, null);
        }
        public ParcelPropertiesRequestByIDPacket(Header head, byte[] bytes, ref int i)
            : this()
        {
            int packetEnd = bytes.Length - 1;
            // The header is passed in ready-made, so i must already point at the first byte of
            // AgentData.
            FromBytes(head, bytes, ref i, ref packetEnd);
        }

        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
        {
            Header.FromBytes(bytes, ref i, ref packetEnd);
            // Decoding happens only when the header is zerocoded and the caller gave a buffer. The
            // returned count minus one becomes the new packetEnd, and the block reads then come
            // from zeroBuffer at the unchanged offset i.
            if (Header.Zerocoded && zeroBuffer != null)
            {
                packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;
                bytes = zeroBuffer;
            }
            if (AgentData == null) AgentData = new AgentDataBlock(); AgentData.FromBytes(bytes, ref i);
            if (ParcelData == null) ParcelData = new ParcelDataBlock(); ParcelData.FromBytes(bytes, ref i);
        }
        /// <summary>
        /// Neither packetEnd nor zero decoding is used here, so bytes must already hold plain block
        /// data starting at i.
        /// </summary>
        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            Header = header;
            if (AgentData == null) AgentData = new AgentDataBlock(); AgentData.FromBytes(bytes, ref i);
            if (ParcelData == null) ParcelData = new ParcelDataBlock(); ParcelData.FromBytes(bytes, ref i);
        }

        public override byte[] ToBytes()
        {
            int length = 10;
            if (AgentData != null) { length += AgentData.Length; }
            if (ParcelData != null) { length += ParcelData.Length; }
            // Each ack adds 4 bytes, plus one extra byte once any ack is present. For example, 3
            // acks add 13 bytes, giving a total of 63. The acks are written last, after both
            // blocks.
            if (Header.AckList != null && Header.AckList.Length > 0) { length += Header.AckList.Length * 4 + 1; }
            byte[] bytes = new byte[length];
            int i = 0;
            Header.ToBytes(bytes, ref i);
            if (AgentData != null) { AgentData.ToBytes(bytes, ref i); }
            if (ParcelData != null) { ParcelData.ToBytes(bytes, ref i); }
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        /// <summary>
        /// This packet has no variable blocks, so it always fits in a single array.
        /// </summary>
        public override byte[][] ToBytesMultiple()
        {
            return new[] { ToBytes() };
        }

        public override bool UsesBufferPooling => true;

        /// <summary>
        /// Same layout as ToBytes, but the array is leased from the pool. size receives the
        /// computed length, and callers should use it rather than the leased array's length.
        /// </summary>
        public override byte[] ToBytes(LibreMetaverse.Interfaces.IByteBufferPool pool, ref int size)
        {
            int length = 10;
            if (AgentData != null) { length += AgentData.Length; }
            if (ParcelData != null) { length += ParcelData.Length; }
            if (Header.AckList != null && Header.AckList.Length > 0) { length += Header.AckList.Length * 4 + 1; }
            size = length;
            byte[] bytes = pool.LeaseBytes(length);
            int i = 0;
            Header.ToBytes(bytes, ref i);
            if (AgentData != null) { AgentData.ToBytes(bytes, ref i); }
            if (ParcelData != null) { ParcelData.ToBytes(bytes, ref i); }
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        /// <summary>
        /// The pool is not used here. Arrays come from the plain ToBytes, and each size equals its
        /// array's length.
        /// </summary>
        public override byte[][] ToBytesMultiple(LibreMetaverse.Interfaces.IByteBufferPool pool, out int[] sizes)
        {
            var dataList = ToBytesMultiple();
            sizes = new int[dataList.Length];
            for (int i = 0; i < dataList.Length; i++) { sizes[i] = dataList[i].Length; }
            return dataList;
        }

        /// <summary>
        /// Each block is wrapped as a one-element array under its name. A null block is written as
        /// an empty map, so both keys are always present.
        /// </summary>
        public override LibreMetaverse.StructuredData.OSDMap PacketToOSD()
        {
            LibreMetaverse.StructuredData.OSDMap _body = new LibreMetaverse.StructuredData.OSDMap();
            // AgentData (AgentDataBlock)
            {
                var arr = new LibreMetaverse.StructuredData.OSDArray(1);
                arr.Add(AgentData != null ? AgentData.ToOSD() : new LibreMetaverse.StructuredData.OSDMap());
                _body["AgentData"] = arr;
            }
            // ParcelData (ParcelDataBlock)
            {
                var arr = new LibreMetaverse.StructuredData.OSDArray(1);
                arr.Add(ParcelData != null ? ParcelData.ToOSD() : new LibreMetaverse.StructuredData.OSDMap());
                _body["ParcelData"] = arr;
            }
            return _body;
        }

        /// <summary>
        /// Only the first array element is read. A value that is not an array, an empty array or a
        /// first element that is not a map is ignored, which leaves that block as it was.
        /// </summary>
        public override void PacketFromOSD(LibreMetaverse.StructuredData.OSDMap _body)
        {
            // AgentData (AgentDataBlock)
            if (_body.TryGetValue("AgentData", out var _o))
            {
                if (_o is LibreMetaverse.StructuredData.OSDArray arr && arr.Count > 0)
                {
                    if (arr[0] is LibreMetaverse.StructuredData.OSDMap bm)
                    {
                        if (AgentData == null) AgentData = new AgentDataBlock();
                        AgentData.FromOSD(bm);
                    }
                }
            }
            // ParcelData (ParcelDataBlock)
            if (_body.TryGetValue("ParcelData", out _o))
            {
                if (_o is LibreMetaverse.StructuredData.OSDArray arr && arr.Count > 0)
                {
                    if (arr[0] is LibreMetaverse.StructuredData.OSDMap bm)
                    {
                        if (ParcelData == null) ParcelData = new ParcelDataBlock();
                        ParcelData.FromOSD(bm);
                    }
                }
            }
        }

        /// <summary>
        /// The section headings are printed even when a block is null. The packet type's name forms
        /// the prefix of the special-decode keys.
        /// </summary>
        internal override void DecodePayload(ref System.Text.StringBuilder _result)
        {
            string _pktName = Type.ToString();
            _result.AppendFormat("{0,30}\n", "-- AgentData --");
            if (AgentData != null) { AgentData.DecodeBlock(_pktName, "AgentData", ref _result); }
            _result.AppendFormat("{0,30}\n", "-- ParcelData --");
            if (ParcelData != null) { ParcelData.DecodeBlock(_pktName, "ParcelData", ref _result); }
        }
    }
}
