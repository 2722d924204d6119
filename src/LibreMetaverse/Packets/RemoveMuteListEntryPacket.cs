/*
 * Builds, parses and converts a fixed-size message that carries two identity UUIDs and one mute
 * entry, which is a UUID plus a name with a one-byte length prefix. Each nested block reads and
 * writes its own fields at a shared cursor passed by ref. The packet therefore processes the
 * header, then the agent block, then the mute block, in that fixed order, and appends any
 * acknowledgement list last. The blocks also map to and from OSD maps and can print a readable
 * dump. The Length getters must agree with what ToBytes writes, because output buffers are sized
 * from them before any write.
 */
using System;

namespace LibreMetaverse.Packets
{
    public sealed class RemoveMuteListEntryPacket : Packet
    {
        /// <summary>
        /// Holds two UUIDs and has no length prefixes, so its wire size is always 32 bytes.
        /// </summary>
        public sealed class AgentDataBlock : PacketBlock
        {
            public UUID AgentID;
            public UUID SessionID;

            public override int Length
            {
                get { return 16 + 16; }
            }


            public AgentDataBlock()
            {
            }

            /// <summary>
            /// Parses at once, so on success the shared cursor i has moved 32 bytes past the block.
            /// </summary>
            public AgentDataBlock(byte[] bytes, ref int i)
            {
                FromBytes(bytes, ref i);
            }

            /// <summary>
            /// Any read failure, such as fewer than 16 bytes left at i, is rethrown as
            /// MalformedDataException. If the second UUID fails, i has already moved 16 bytes for
            /// the first.
            /// </summary>
            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    AgentID = new UUID(bytes, i); i += 16;
                    SessionID = new UUID(bytes, i); i += 16;
                }
                catch (System.Exception)
                {
                    throw new MalformedDataException();
                }
            }

            public override void ToBytes(byte[] bytes, ref int i)
            {
                // Each write checks the space remaining at i against the field's width, tagged
                // with the field name, before copying the UUID.
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "AgentID");
                AgentID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "SessionID");
                SessionID.ToBytes(bytes, i); i += 16;
            }
            public LibreMetaverse.StructuredData.OSDMap ToOSD()
            {
                var _map = new LibreMetaverse.StructuredData.OSDMap();
                _map["AgentID"] = LibreMetaverse.StructuredData.OSD.FromUUID(AgentID);
                _map["SessionID"] = LibreMetaverse.StructuredData.OSD.FromUUID(SessionID);
                return _map;
            }

            /// <summary>
            /// Keys missing from the map leave the current values in place, so this merges into the
            /// block rather than resetting it.
            /// </summary>
            public void FromOSD(LibreMetaverse.StructuredData.OSDMap _map)
            {
                LibreMetaverse.StructuredData.OSD tmp;

                if (_map.TryGetValue("AgentID", out tmp))
                {
                    AgentID = tmp.AsUUID();
                }
                if (_map.TryGetValue("SessionID", out tmp))
                {
                    SessionID = tmp.AsUUID();
                }
            }

            /// <summary>
            /// Each field is printed either as a 30-wide name, a 40-wide left-aligned value and a
            /// type tag, or as one line from a special decoder found by the key
            /// "PacketName.BlockName.FieldName".
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref System.Text.StringBuilder _result)
            {
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".AgentID", AgentID, out string _specialAgentID))
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "AgentID", AgentID, "UUID");
                }
                else
                {
                    _result.AppendLine(_specialAgentID);
                }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".SessionID", SessionID, out string _specialSessionID))
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SessionID", SessionID, "UUID");
                }
                else
                {
                    _result.AppendLine(_specialSessionID);
                }
            }
        }

        /// <summary>
        /// The name's length prefix is one byte, so the wire form can describe at most 255 name
        /// bytes.
        /// </summary>
        public sealed class MuteDataBlock : PacketBlock
        {
            public UUID MuteID;
            public byte[] MuteName;

            public override int Length
            {
                // Counts 16 for the UUID, 1 for the prefix and the name bytes, with a null name
                // counted as empty. For example, a 5-byte name gives 16 + 1 + 5 = 22.
                get { int length = 16;length+=1;if(MuteName != null){ length += MuteName.Length;}return length; }
            }


            public MuteDataBlock()
            {
            }

            public MuteDataBlock(byte[] bytes, ref int i)
            {
                FromBytes(bytes, ref i);
            }

            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    MuteID = new UUID(bytes, i); i += 16;
                    // The prefix byte gives a length from 0 to 255. Reading a name past the end of
                    // the array throws, which the catch below turns into MalformedDataException.
                    int length = bytes[i++];
                    if (length > 0)
                    {
                        MuteName = new byte[length];
                        Buffer.BlockCopy(bytes, i, MuteName, 0, length);
                        i += length;
                    }
                    else
                    {
                        // A zero prefix yields an empty array rather than null, so MuteName is
                        // never null after a successful parse.
                        MuteName = Array.Empty<byte>();
                    }
                }
                catch (System.Exception)
                {
                    throw new MalformedDataException();
                }
            }

            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "MuteID");
                MuteID.ToBytes(bytes, i); i += 16;
                if (MuteName != null)
                {
                    // The prefix and the name bytes are checked together as one span of 1 + length
                    // before either is written.
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1 + MuteName.Length, "MuteName");
                    bytes[i++] = (byte)MuteName.Length;
                    Buffer.BlockCopy(MuteName, 0, bytes, i, MuteName.Length); i += MuteName.Length;
                }
                else
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1, "MuteName");
                    // A null name is written as a lone zero prefix. This is the same wire form as
                    // an empty name, and FromBytes reads it back as an empty array.
                    bytes[i++] = 0;
                }
            }
            public LibreMetaverse.StructuredData.OSDMap ToOSD()
            {
                var _map = new LibreMetaverse.StructuredData.OSDMap();
                _map["MuteID"] = LibreMetaverse.StructuredData.OSD.FromUUID(MuteID);
                // A null name is stored as empty binary, so the map always has a MuteName key.
                _map["MuteName"] = MuteName != null ? LibreMetaverse.StructuredData.OSD.FromBinary(MuteName) : LibreMetaverse.StructuredData.OSD.FromBinary(System.Array.Empty<byte>());
                return _map;
            }

            public void FromOSD(LibreMetaverse.StructuredData.OSDMap _map)
            {
                LibreMetaverse.StructuredData.OSD tmp;

                if (_map.TryGetValue("MuteID", out tmp))
                {
                    MuteID = tmp.AsUUID();
                }
                // Values of any type other than String are taken as raw bytes, and a null result
                // becomes empty. String values are turned into bytes by Utils.StringToBytes.
                if (_map.TryGetValue("MuteName", out tmp))
                {
                    /* if binary-encoded - OpenSimulator encoding bug - but we need [potentially] mixed behaviour
                     * https://opensimulator.org/mantis/view.php?id=9289
                     */
                    MuteName = tmp.Type != LibreMetaverse.StructuredData.OSDType.String ? 
                        tmp.AsBinary() ?? Array.Empty<byte>() : Utils.StringToBytes(tmp.AsString());
                }
            }

            internal void DecodeBlock(string _pktName, string _blockName, ref System.Text.StringBuilder _result)
            {
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".MuteID", MuteID, out string _specialMuteID))
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "MuteID", MuteID, "UUID");
                }
                else
                {
                    _result.AppendLine(_specialMuteID);
                }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".MuteName", MuteName, out string _specialMuteName))
                {
                    // A null name prints as an empty string instead of going to the formatter as
                    // null.
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "MuteName", Utils.BytesToString(MuteName ?? Array.Empty<byte>()), "String");
                }
                else
                {
                    _result.AppendLine(_specialMuteName);
                }
            }
        }

        /// <summary>
        /// The constructor fills both blocks. If a caller sets one to null, Length and both ToBytes
        /// overloads skip it.
        /// </summary>
        public AgentDataBlock AgentData;
        public MuteDataBlock MuteData;

        public override int Length
        {
            get
            {
                // The same base of 10 is counted before the blocks in both ToBytes overloads, so
                // all three must stay in step. With a 5-byte name the total is 10 + 32 + 22 = 64.
                int length = 10;
                if (AgentData != null)
                {
                    length += AgentData.Length;
                }
                if (MuteData != null)
                {
                    length += MuteData.Length;
                }
                return length;
            }
        }

        public RemoveMuteListEntryPacket()
        {
            HasVariableBlocks = false;
            Type = PacketType.RemoveMuteListEntry;
            // Resetting the header to its default first means a new packet starts with no
            // acknowledgement list.
            Header = default(Header);
            Header.Frequency = PacketFrequency.Low;
            Header.ID = 264;
            Header.Reliable = true;
            Header.Zerocoded = false;
            // Both blocks exist from the start, so a new packet serializes as zero UUIDs and an
            // empty name.
            AgentData = new AgentDataBlock();
            MuteData = new MuteDataBlock();
        }

        public RemoveMuteListEntryPacket(byte[] bytes, ref int i)
            : this()
        {
            // packetEnd is the index of the last byte, not a count.
            int packetEnd = bytes.Length - 1;
            // A null zero buffer means this path never expands zero-coded data.
            FromBytes(bytes, ref i, ref packetEnd, null);
        }

        public RemoveMuteListEntryPacket(Header head, byte[] bytes, ref int i)
            : this()
        {
            int packetEnd = bytes.Length - 1;
            FromBytes(head, bytes, ref i, ref packetEnd);
        }

        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
        {
            Header.FromBytes(bytes, ref i, ref packetEnd);
            // When the data is zero-coded and a buffer is supplied, packetEnd + 1 is passed as the
            // byte count. The returned value minus one becomes the new last index, and the block
            // reads go on at the same i, but inside zeroBuffer.
            if (Header.Zerocoded && zeroBuffer != null)
            {
                packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;
                bytes = zeroBuffer;
            }
            // Blocks that a caller set to null are recreated, while existing instances are reused
            // and overwritten in place.
            if (AgentData == null) 
            { 
                AgentData = new AgentDataBlock(); 
            }
            AgentData.FromBytes(bytes, ref i);
            if (MuteData == null) 
            { 
                MuteData = new MuteDataBlock(); 
            }
            MuteData.FromBytes(bytes, ref i);
        }

        /// <summary>
        /// The caller has already parsed the header, so no zero decoding happens here and packetEnd
        /// is not used. The block bytes must already be plain.
        /// </summary>
        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            Header = header;
            if (AgentData == null) 
            { 
                AgentData = new AgentDataBlock(); 
            }
            AgentData.FromBytes(bytes, ref i);
            if (MuteData == null) 
            { 
                MuteData = new MuteDataBlock(); 
            }
            MuteData.FromBytes(bytes, ref i);
        }

        public override byte[] ToBytes()
        {
            int length = 10;
            if (AgentData != null) { length += AgentData.Length; }
            if (MuteData != null) { length += MuteData.Length; }
            // Each acknowledgement takes 4 bytes, plus one count byte for the list. For example, 3
            // acks add 3 * 4 + 1 = 13.
            if (Header.AckList != null && Header.AckList.Length > 0) { length += Header.AckList.Length * 4 + 1; }
            // The array has exactly the computed size. The header is written first, then the
            // blocks in declaration order, then the acks.
            byte[] bytes = new byte[length];
            int i = 0;
            Header.ToBytes(bytes, ref i);
            if (AgentData != null) { AgentData.ToBytes(bytes, ref i); }
            if (MuteData != null) { MuteData.ToBytes(bytes, ref i); }
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        /// <summary>
        /// The packet has no variable blocks, so it is never split and always yields a single
        /// array.
        /// </summary>
        public override byte[][] ToBytesMultiple()
        {
            return new[] { ToBytes() };
        }

        public override bool UsesBufferPooling => true;

        /// <summary>
        /// Follows the same layout as ToBytes but writes into a leased buffer. size reports how
        /// many bytes are payload, so callers should use it rather than the array's length.
        /// </summary>
        public override byte[] ToBytes(LibreMetaverse.Interfaces.IByteBufferPool pool, ref int size)
        {
            int length = 10;
            if (AgentData != null) 
            { 
                length += AgentData.Length; 
            }
            if (MuteData != null) 
            { 
                length += MuteData.Length; 
            }
            if (Header.AckList != null && Header.AckList.Length > 0) 
            { 
                length += Header.AckList.Length * 4 + 1; 
            }

            size = length;
            byte[] bytes = pool.LeaseBytes(length);
            int i = 0;
            Header.ToBytes(bytes, ref i);
            if (AgentData != null) 
            { 
                AgentData.ToBytes(bytes, ref i); 
            }
            if (MuteData != null) 
            { 
                MuteData.ToBytes(bytes, ref i); 
            }
            if (Header.AckList != null && Header.AckList.Length > 0) 
            { 
                Header.AcksToBytes(bytes, ref i); 
            }
            return bytes;
        }

        /// <summary>
        /// Does not use the pool. It delegates to the unpooled version, so each size equals its
        /// array's length.
        /// </summary>
        public override byte[][] ToBytesMultiple(LibreMetaverse.Interfaces.IByteBufferPool pool, out int[] sizes)
        {
            var arr = ToBytesMultiple();
            sizes = new int[arr.Length];
            for (int k = 0; k < arr.Length; k++) 
            { 
                sizes[k] = arr[k].Length; 
            }
            return arr;
        }

        /// <summary>
        /// Each block is wrapped in a one-element array under its block name. A null block becomes
        /// an empty map.
        /// </summary>
        public override LibreMetaverse.StructuredData.OSDMap PacketToOSD()
        {
            LibreMetaverse.StructuredData.OSDMap _map = new LibreMetaverse.StructuredData.OSDMap();
            { LibreMetaverse.StructuredData.OSDArray _AgentData = new LibreMetaverse.StructuredData.OSDArray(1); _AgentData.Add((AgentData != null)?AgentData.ToOSD():new LibreMetaverse.StructuredData.OSDMap()); _map["AgentData"] = _AgentData; }
            { LibreMetaverse.StructuredData.OSDArray _MuteData = new LibreMetaverse.StructuredData.OSDArray(1); _MuteData.Add((MuteData != null)?MuteData.ToOSD():new LibreMetaverse.StructuredData.OSDMap()); _map["MuteData"] = _MuteData; }
            return _map;
        }

        /// <summary>
        /// Only the first element of each array is read. A missing key, a value that is not an
        /// array, an empty array or a first element that is not a map leaves that block unchanged.
        /// </summary>
        public override void PacketFromOSD(LibreMetaverse.StructuredData.OSDMap _body)
        {
            LibreMetaverse.StructuredData.OSD tmp;
            
            if (_body.TryGetValue("AgentData", out tmp))
            {
                LibreMetaverse.StructuredData.OSDArray _AgentData = tmp as LibreMetaverse.StructuredData.OSDArray;
                if (_AgentData != null && _AgentData.Count > 0)
                {
                    LibreMetaverse.StructuredData.OSDMap _map = _AgentData[0] as LibreMetaverse.StructuredData.OSDMap;
                    if (_map != null)
                    {
                        if (AgentData == null) { AgentData = new AgentDataBlock(); }
                        AgentData.FromOSD(_map);
                    }
                }
            }
            if (_body.TryGetValue("MuteData", out tmp))
            {
                LibreMetaverse.StructuredData.OSDArray _MuteData = tmp as LibreMetaverse.StructuredData.OSDArray;
                if (_MuteData != null && _MuteData.Count > 0)
                {
                    LibreMetaverse.StructuredData.OSDMap _map = _MuteData[0] as LibreMetaverse.StructuredData.OSDMap;
                    if (_map != null)
                    {
                        if (MuteData == null) { MuteData = new MuteDataBlock(); }
                        MuteData.FromOSD(_map);
                    }
                }
            }
        }
        /// <summary>
        /// The section headings are printed even when a block is null. Only the field lines are
        /// skipped.
        /// </summary>
        internal override void DecodePayload(ref System.Text.StringBuilder _result)
        {
            string _pktName = Type.ToString();
            _result.AppendFormat("{0,30}\n", "-- AgentData --");
            if (AgentData != null)
                AgentData.DecodeBlock(_pktName, "AgentData", ref _result);
            _result.AppendFormat("{0,30}\n", "-- MuteData --");
            if (MuteData != null)
                MuteData.DecodeBlock(_pktName, "MuteData", ref _result);
        }
    }
}
