/*
 * Defines the parcel access list request message: an agent block with two UUIDs and a data block
 * with a sequence number, flags and a local ID. It converts between this object and a binary
 * packet, an OSD map, and a readable text dump. On the binary path, the header is read first and
 * may switch reading to a zero-decoded buffer; then each block reads its fixed-size fields in
 * order while advancing a shared offset. Writing follows the same path in reverse: the total
 * length is computed first, then the header, the blocks and any trailing acks are written into one
 * array.
 */
using System.Text;
using LibreMetaverse.StructuredData;
using System;

namespace LibreMetaverse.Packets
{
    public sealed class ParcelAccessListRequestPacket : Packet
    {
        /// <summary>
        /// Fixed 32-byte block holding two 16-byte UUIDs in wire order, AgentID then SessionID.
        /// </summary>
        public sealed class AgentDataBlock : PacketBlock
        {
            public UUID AgentID;
            public UUID SessionID;
            
            public override int Length => 32;

            public AgentDataBlock() { }
            public AgentDataBlock(byte[] bytes, ref int i) { FromBytes(bytes, ref i); }
            /// <summary>
            /// Any read past the end of the array, or any other failure while building the UUIDs,
            /// is rethrown as MalformedDataException, so callers see a single error type for short
            /// input; i has already advanced for the fields read before the failure.
            /// </summary>
            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    AgentID = new UUID(bytes, i); i += 16;
                    SessionID = new UUID(bytes, i); i += 16;
                }
                catch (Exception)
                {
                    throw new MalformedDataException();
                }
            }
            /// <summary>
            /// The free space is checked before each field is written, so a buffer that is too
            /// small fails on the named field rather than partway through a copy.
            /// </summary>
            public override void ToBytes(byte[] bytes, ref int i)
            { GeneratedEnsure.EnsureRemaining(bytes, i, 16, "AgentID");
                AgentID.ToBytes(bytes, i); i += 16; GeneratedEnsure.EnsureRemaining(bytes, i, 16, "SessionID");
                SessionID.ToBytes(bytes, i); i += 16; }

            public OSDMap ToOSD()
            {
                var _map = new OSDMap();
                _map["AgentID"] = OSD.FromUUID(AgentID);
                _map["SessionID"] = OSD.FromUUID(SessionID);
                return _map;
            }

            /// <summary>
            /// Keys missing from the map leave their fields unchanged, so a partial map updates
            /// only the fields it contains.
            /// </summary>
            public void FromOSD(OSDMap _map)
            {
                OSD llsdItem;
                if (_map.TryGetValue("AgentID", out llsdItem)) { AgentID = llsdItem.AsUUID(); }
                if (_map.TryGetValue("SessionID", out llsdItem)) { SessionID = llsdItem.AsUUID(); }
            }

            /// <summary>
            /// A custom decoder is looked up under "PacketName.BlockName.Field"; if none is found,
            /// the line shows the field name right-aligned in 30 columns, the value left-aligned in
            /// 40, and the type in brackets.
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.AgentID", AgentID, out var special))
                    _result.AppendFormat(
                        "{0,30}: {1,-40} [{2}]\n",
                        "AgentID",
                        AgentID,
                        "UUID"); else _result.AppendLine(special);
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.SessionID", SessionID, out special))
                    _result.AppendFormat(
                        "{0,30}: {1,-40} [{2}]\n",
                        "SessionID",
                        SessionID,
                        "UUID"); else { _result.AppendLine(special); }
            }
        }
        /// <summary>
        /// Fixed 12-byte block of three 4-byte little-endian fields.
        /// </summary>
        public sealed class DataBlock : PacketBlock
        {
            public int SequenceID;
            public uint Flags;
            public int LocalID;
            
            public override int Length => 12;

            public DataBlock() { }
            public DataBlock(byte[] bytes, ref int i) { FromBytes(bytes, ref i); }
            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    // The bytes are assembled little-endian; shifting the top byte by 24 into an
                    // int lets a high bit of 1 produce a negative value, as the signed field
                    // requires.
                    SequenceID = bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24);
                    // The top byte is cast to uint before the shift, so a value such as 0x80
                    // yields 0x80000000 as an unsigned number and avoids a negative int sum.
                    Flags = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16)) + ((uint)bytes[i++] << 24);
                    LocalID = bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24);
                }
                catch (Exception)
                {
                    throw new MalformedDataException();
                }
            }
            public override void ToBytes(byte[] bytes, ref int i)
            { GeneratedEnsure.EnsureRemaining(bytes, i, 4, "SequenceID");
                Utils.IntToBytes(SequenceID, bytes, i); i += 4; GeneratedEnsure.EnsureRemaining(bytes, i, 4, "Flags");
                Utils.UIntToBytes(Flags, bytes, i); i += 4; GeneratedEnsure.EnsureRemaining(bytes, i, 4, "LocalID");
                Utils.IntToBytes(LocalID, bytes, i); i += 4; }

            public OSDMap ToOSD()
            {
                var _map = new OSDMap();
                _map["SequenceID"] = OSD.FromInteger(SequenceID);
                // Flags is stored as 4 raw bytes, not as an integer, and FromOSD reads it back the
                // same way.
                _map["Flags"] = OSD.FromBinary(Utils.UIntToBytes(Flags));
                _map["LocalID"] = OSD.FromInteger(LocalID);
                return _map;
            }

            public void FromOSD(OSDMap _map)
            {
                OSD llsdItem;
                if (_map.TryGetValue("SequenceID", out llsdItem)) { SequenceID = llsdItem.AsInteger(); }
                // Null binary, or fewer than 4 bytes, sets Flags to 0 instead of throwing.
                if (_map.TryGetValue("Flags", out llsdItem)) { byte[] __flatData = llsdItem.AsBinary(); Flags = __flatData != null && __flatData.Length >= 4 ? Utils.BytesToUInt(__flatData) : 0; }
                if (_map.TryGetValue("LocalID", out llsdItem)) { LocalID = llsdItem.AsInteger(); }
            }

            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.SequenceID", SequenceID, out var special))
                    _result.AppendFormat(
                        "{0,30}: {1,-40} [{2}]\n",
                        "SequenceID",
                        SequenceID,
                        "int"); else _result.AppendLine(special);
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.Flags", Flags, out special))
                    _result.AppendFormat(
                        "{0,30}: {1,-40} [{2}]\n",
                        "Flags",
                        Flags,
                        "uint"); else _result.AppendLine(special);
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.LocalID", LocalID, out special))
                    _result.AppendFormat(
                        "{0,30}: {1,-40} [{2}]\n",
                        "LocalID",
                        LocalID,
                        "int"); else { _result.AppendLine(special); }
            }
        }
        public AgentDataBlock AgentData;
        public DataBlock Data;

        /// <summary>
        /// The 10 header bytes plus each block that is present; with both blocks this is 10 + 32 +
        /// 12 = 54. Acks are not counted here, unlike in ToBytes.
        /// </summary>
        public override int Length
        {
            get
            {
                var returnLength = 10;
                if (AgentData != null)
                    returnLength += AgentData.Length;
                if (Data != null)
                    returnLength += Data.Length;
                return returnLength;
            }
        }


        /// <summary>
        /// Both blocks are created up front, so a new packet serializes to zeroed fields instead of
        /// skipping blocks. The header marks it as a low-frequency message with ID 215 that is sent
        /// reliably and zero-coded.
        /// </summary>
        public ParcelAccessListRequestPacket()
        {
            HasVariableBlocks = false;
            Type = PacketType.ParcelAccessListRequest;
            Header = new Header();
            Header.Frequency = PacketFrequency.Low;
            Header.ID = 215;
            Header.Reliable = true;
            Header.Zerocoded = true;
             AgentData = new AgentDataBlock();
             Data = new DataBlock();
        }

        /// <summary>
        /// packetEnd starts as the last valid index. Because no zero buffer is passed, a zero-coded
        /// body is read as it stands, without expansion.
        /// </summary>
        public ParcelAccessListRequestPacket(byte[] bytes, ref int i) : this()
        {
            var packetEnd = bytes.Length - 1;
            FromBytes(bytes, ref i, ref packetEnd, null);
        }

        public ParcelAccessListRequestPacket(Header head, byte[] bytes, ref int i) : this()
        {
            var packetEnd = bytes.Length - 1;
            FromBytes(head, bytes, ref i, ref packetEnd);
        }

        /// <summary>
        /// The header is parsed first because it may move packetEnd and sets Zerocoded. When zero
        /// decoding runs, packetEnd + 1 is passed as the length, and the returned length minus one
        /// becomes the new last index. Block reading then continues in zeroBuffer at the same
        /// offset i.
        /// </summary>
        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
        {
            Header.FromBytes(bytes, ref i, ref packetEnd);
            if (Header.Zerocoded && zeroBuffer != null)
            {
                packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;
                bytes = zeroBuffer;
            }

            // A block set to null by a caller is recreated before reading, so parsing always fills
            // both blocks.
            if (AgentData == null) AgentData = new AgentDataBlock();
            AgentData.FromBytes(bytes, ref i);
            if (Data == null) Data = new DataBlock();
            Data.FromBytes(bytes, ref i);
        }
        
        /// <summary>
        /// The header is supplied by the caller, so the data is read as it is, with no zero
        /// decoding, and packetEnd is not used.
        /// </summary>
        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            Header = header;
            if (AgentData == null) AgentData = new AgentDataBlock();
            AgentData.FromBytes(bytes, ref i);
            if (Data == null) Data = new DataBlock();
            Data.FromBytes(bytes, ref i);
        }

        

        
        /// <summary>
        /// The size is computed exactly before allocation. Acks add 4 bytes each plus one count
        /// byte, so two acks on a full packet give 54 + 9 = 63 bytes.
        /// </summary>
        public override byte[] ToBytes()
        {
            var returnLength = 10;
            if (AgentData != null)
                returnLength += AgentData.Length;
            if (Data != null)
                returnLength += Data.Length;
            // acks
            if (Header.AckList != null && Header.AckList.Length > 0)
                returnLength += Header.AckList.Length * 4 + 1;

            var bytes = new byte[returnLength];
            var i = 0;
            // The order matters: the header, then AgentData, then Data, then acks, because readers
            // consume fields in this same sequence.
            Header.ToBytes(bytes, ref i);
            if (AgentData != null)
                AgentData.ToBytes(bytes, ref i);
            if (Data != null)
                Data.ToBytes(bytes, ref i);

            if (Header.AckList != null && Header.AckList.Length > 0)
                Header.AcksToBytes(bytes, ref i);

            return bytes;
        }

        public override byte[][] ToBytesMultiple() { return new byte[][] { ToBytes() }; }
        public override bool UsesBufferPooling => true;

        /// <summary>
        /// Uses the same layout as ToBytes but writes into a leased array. size receives the
        /// computed length so the caller knows how many bytes of that array hold the packet.
        /// </summary>
        public override byte[] ToBytes(LibreMetaverse.Interfaces.IByteBufferPool pool, ref int size)
        {
            var returnLength = 10;
            if (AgentData != null)
                returnLength += AgentData.Length;
            if (Data != null)
                returnLength += Data.Length;
            // acks
            if (Header.AckList != null && Header.AckList.Length > 0)
                returnLength += Header.AckList.Length * 4 + 1;

            size = returnLength;
            var bytes = pool.LeaseBytes(returnLength);
            var i = 0;
            Header.ToBytes(bytes, ref i);
            
            if (AgentData != null)
                AgentData.ToBytes(bytes, ref i);
            if (Data != null)
                Data.ToBytes(bytes, ref i);

            if (Header.AckList != null && Header.AckList.Length > 0)
                Header.AcksToBytes(bytes, ref i);

            return bytes;
        }

        /// <summary>
        /// The pool is not used here. A single array comes from the plain ToBytes, so each size
        /// equals its array length.
        /// </summary>
        public override byte[][] ToBytesMultiple(LibreMetaverse.Interfaces.IByteBufferPool pool, out int[] sizes)
        {
            var multiple = ToBytesMultiple();
            sizes = new int[multiple.Length];
            for (var i = 0; i < multiple.Length; i++) { sizes[i] = multiple[i].Length; }

            return multiple;
        }
        /// <summary>
        /// Each block is wrapped in a one-element array under its name. A null block is written as
        /// an empty map, which keeps the shape fixed for PacketFromOSD.
        /// </summary>
        public override OSDMap PacketToOSD()
        {
            var map = new OSDMap();

            var __AgentData = new OSDArray(1);
            __AgentData.Add(AgentData != null ? AgentData.ToOSD() : new OSDMap());
            map["AgentData"] = __AgentData;
            var __Data = new OSDArray(1);
            __Data.Add(Data != null ? Data.ToOSD() : new OSDMap());
            map["Data"] = __Data;
            return map;
        }

        /// <summary>
        /// Only the first element of each block array is read. Entries that are not arrays or maps
        /// are skipped, leaving the current block as it is.
        /// </summary>
        public override void PacketFromOSD(OSDMap _body)
        {
            OSD llsdItem;

            if (_body.TryGetValue("AgentData", out llsdItem) && llsdItem is OSDArray) {
                var __Array = (OSDArray)llsdItem;
                if (__Array.Count > 0 && __Array[0] is OSDMap) {
                    var __Map = (OSDMap)__Array[0];
                    if (AgentData == null) AgentData = new AgentDataBlock();
                    AgentData.FromOSD(__Map);
                }
            }

            if (_body.TryGetValue("Data", out llsdItem) && llsdItem is OSDArray) {
                var __Array = (OSDArray)llsdItem;
                if (__Array.Count > 0 && __Array[0] is OSDMap) {
                    var __Map = (OSDMap)__Array[0];
                    if (Data == null) Data = new DataBlock();
                    Data.FromOSD(__Map);
                }
            }
        }
        /// <summary>
        /// Section headings are written even when a block is null, so the dump always lists both
        /// sections in wire order.
        /// </summary>
        internal override void DecodePayload(ref StringBuilder _result)
        {
            var pktName = this.Type.ToString();

            _result.AppendFormat("{0,30}\n", "-- AgentData --");
            if (AgentData != null)
                AgentData.DecodeBlock(pktName, "AgentData", ref _result);

            _result.AppendFormat("{0,30}\n", "-- Data --");
            if (Data != null)
                Data.DecodeBlock(pktName, "Data", ref _result);
        }
    }

}
