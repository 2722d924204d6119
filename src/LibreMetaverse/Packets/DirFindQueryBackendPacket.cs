/*
 * Encodes and decodes a directory-search query message that carries an agent ID and a query block
 * holding text, flags, a start offset, an estate ID and a godlike flag. On the wire the packet is
 * the header, then AgentData, then QueryData, then any appended acknowledgements. FromBytes reads
 * the blocks in that order. ToBytes first sizes one buffer from the Length properties and then
 * writes the blocks in the same order. Both blocks also round-trip through OSD maps, where each
 * block is the only element of an array, and DecodePayload renders them as aligned text.
 */
using System;
using System.Text;
using LibreMetaverse;
using LibreMetaverse.Interfaces;
using LibreMetaverse.StructuredData;

namespace LibreMetaverse.Packets
{
    public sealed class DirFindQueryBackendPacket : Packet
    {
        #region Block Classes
        /// <summary>
        /// Fixed 16-byte block holding a single UUID.
        /// </summary>
        public sealed class AgentDataBlock : PacketBlock
        {
            public UUID AgentID;

            public override int Length { get { return 16; } }

            public AgentDataBlock() { }
            public AgentDataBlock(byte[] bytes, ref int i)
            {
                FromBytes(bytes, ref i);
            }
            /// <summary>
            /// Reads 16 bytes at i and advances i. Any exception during the read is rethrown as
            /// MalformedDataException, so a truncated buffer is reported as malformed data.
            /// </summary>
            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    AgentID = new UUID(bytes, i); i += 16;
                }
                catch (Exception)
                {
                    throw new MalformedDataException();
                }
            }

            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "AgentID");
                AgentID.ToBytes(bytes, i); i += 16;
            }

            // OSD Serialization
            public OSDMap ToOSD()
            {
                var map = new OSDMap();
                map["AgentID"] = OSD.FromUUID(AgentID);
                return map;
            }

            // OSD Deserialization
            public void FromOSD(OSDMap _map)
            {
                // A field whose key is missing from the map keeps its current value rather than
                // being reset.
                if (_map.TryGetValue("AgentID", out OSD __AgentID)) { AgentID = __AgentID.AsUUID(); }
            }

            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                // When TrySpecialDecode produces text for the key Packet.Block.Field, that text
                // replaces the default line. Otherwise the field name is right-aligned in 30
                // characters, the value is left-aligned in 40, and a type tag follows in brackets.
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.AgentID", AgentID, out var __oAgentID)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "AgentID", AgentID, "UUID"); } else { _result.AppendLine(__oAgentID); }
            }
        }

        /// <summary>
        /// Variable-length block: fixed-width fields plus QueryText, which goes on the wire behind
        /// a one-byte length prefix.
        /// </summary>
        public sealed class QueryDataBlock : PacketBlock
        {
            public UUID QueryID;
            public byte[] QueryText;
            public uint QueryFlags;
            public int QueryStart;
            public uint EstateID;
            public bool Godlike;

            public override int Length
            {
                get
                {
                    // The 29 fixed bytes are QueryID (16), QueryFlags, QueryStart and EstateID (4
                    // each) and Godlike (1). One more byte holds the text length, then the text
                    // follows, so a 5-byte QueryText gives 29 + 1 + 5 = 35.
                    int length = 29;
                    length++; //length field for QueryText
                    if (QueryText != null) { length += QueryText.Length; }
                    return length;
                }
            }

            public QueryDataBlock() { }
            public QueryDataBlock(byte[] bytes, ref int i)
            {
                FromBytes(bytes, ref i);
            }
            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    QueryID = new UUID(bytes, i); i += 16;
                    // Because the prefix is a single byte, text read here is 0 to 255 bytes long.
                    int QueryTextLength = (bytes[i++]);
                    if (QueryTextLength > 0)
                    {
                        QueryText = new byte[QueryTextLength];
                        Buffer.BlockCopy(bytes, i, QueryText, 0, QueryTextLength); i += QueryTextLength;
                    }
                    else
                    {
                        // A zero length yields an empty array, never null. ToBytes writes a 0
                        // prefix for this case just as it does for null.
                        QueryText = Array.Empty<byte>();
                    }
                    // Each 32-bit field is assembled little-endian, lowest byte first: bytes 01 02
                    // 00 00 give 1 + 2 * 256 = 513. C# evaluates the i++ operands left to right,
                    // which keeps the bytes in the right order.
                    QueryFlags = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    QueryStart = ((int)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24)));
                    EstateID = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    // Any nonzero byte counts as true; ToBytes writes back only 1 or 0.
                    Godlike = (bytes[i++] != 0) ? true : false;
                }
                catch (Exception)
                {
                    // Running past the end of bytes anywhere above, including a length prefix
                    // larger than the data that remains, surfaces as MalformedDataException.
                    throw new MalformedDataException();
                }
            }

            /// <summary>
            /// Writes the fields in the same order and widths that FromBytes reads them, so the two
            /// stay symmetric.
            /// </summary>
            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "QueryID");
                QueryID.ToBytes(bytes, i); i += 16;
                // A null QueryText is written as a zero length byte with no text, which is the
                // same output as an empty array.
                if (QueryText != null)
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1 + QueryText.Length, "QueryText");
                    bytes[i++] = (byte)QueryText.Length;
                    Buffer.BlockCopy(QueryText, 0, bytes, i, QueryText.Length); i += QueryText.Length;
                }
                else
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1, "QueryText");
                    bytes[i++] = 0;
                }
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "QueryFlags");
                Utils.UIntToBytes(QueryFlags, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "QueryStart");
                Utils.IntToBytes(QueryStart, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "EstateID");
                Utils.UIntToBytes(EstateID, bytes, i); i += 4;
                bytes[i++] = (byte)((Godlike) ? 1 : 0);
            }

            // OSD Serialization
            public OSDMap ToOSD()
            {
                var map = new OSDMap();
                map["QueryID"] = OSD.FromUUID(QueryID);
                // Null text becomes empty binary, so the QueryText key is always present in the
                // map.
                map["QueryText"] = QueryText != null ? OSD.FromBinary(QueryText) : OSD.FromBinary(Array.Empty<byte>());
                // QueryFlags and EstateID are stored as 4-byte binary rather than integers, so
                // FromOSD reads them back with AsBinary and BytesToUInt. QueryStart goes in as a
                // plain integer.
                map["QueryFlags"] = OSD.FromBinary(Utils.UIntToBytes(QueryFlags));
                map["QueryStart"] = OSD.FromInteger(QueryStart);
                map["EstateID"] = OSD.FromBinary(Utils.UIntToBytes(EstateID));
                map["Godlike"] = OSD.FromBoolean(Godlike);
                return map;
            }

            // OSD Deserialization
            public void FromOSD(OSDMap _map)
            {
                if (_map.TryGetValue("QueryID", out OSD __QueryID)) { QueryID = __QueryID.AsUUID(); }
                // QueryText accepts either a string, converted through Utils.StringToBytes, or
                // binary. A null binary result falls back to an empty array.
                if (_map.TryGetValue("QueryText", out OSD __QueryText)) { QueryText = __QueryText.Type == OSDType.String ? Utils.StringToBytes(__QueryText.AsString()) : (__QueryText.AsBinary() ?? Array.Empty<byte>()); }
                // A binary value shorter than 4 bytes, or none at all, sets the field to 0 instead
                // of throwing.
                if (_map.TryGetValue("QueryFlags", out OSD __QueryFlags)) { var _buf = __QueryFlags.AsBinary(); QueryFlags = _buf != null && _buf.Length >= 4 ? Utils.BytesToUInt(_buf) : 0; }
                if (_map.TryGetValue("QueryStart", out OSD __QueryStart)) { QueryStart = __QueryStart.AsInteger(); }
                if (_map.TryGetValue("EstateID", out OSD __EstateID)) { var _buf = __EstateID.AsBinary(); EstateID = _buf != null && _buf.Length >= 4 ? Utils.BytesToUInt(_buf) : 0; }
                if (_map.TryGetValue("Godlike", out OSD __Godlike)) { Godlike = __Godlike.AsBoolean(); }
            }

            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.QueryID", QueryID, out var __oQueryID)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "QueryID", QueryID, "UUID"); } else { _result.AppendLine(__oQueryID); }
                // QueryText is shown as a string built from its bytes, with null shown as empty.
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.QueryText", QueryText, out var __oQueryText)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "QueryText", Utils.BytesToString(QueryText ?? Array.Empty<byte>()), "String"); } else { _result.AppendLine(__oQueryText); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.QueryFlags", QueryFlags, out var __oQueryFlags)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "QueryFlags", QueryFlags, "uint"); } else { _result.AppendLine(__oQueryFlags); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.QueryStart", QueryStart, out var __oQueryStart)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "QueryStart", QueryStart, "int"); } else { _result.AppendLine(__oQueryStart); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.EstateID", EstateID, out var __oEstateID)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "EstateID", EstateID, "uint"); } else { _result.AppendLine(__oEstateID); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.Godlike", Godlike, out var __oGodlike)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Godlike", Godlike, "bool"); } else { _result.AppendLine(__oGodlike); }
            }
        }
        #endregion Block Classes
        #region Packet Blocks
        /// <summary>
        /// Both block fields are public and can be replaced or nulled. Length and ToBytes skip a
        /// null block, and the OSD writer puts an empty map in its place.
        /// </summary>
        public AgentDataBlock AgentData;
        public QueryDataBlock QueryData;
        #endregion Packet Blocks


        public override int Length
        {
            get
            {
                // Counts a base of 10 bytes for the header plus each present block. Unlike
                // ToBytes, it does not count appended acknowledgements.
                int length = 10;
                if (AgentData != null) { length += AgentData.Length; }
                if (QueryData != null) { length += QueryData.Length; }
                return length;
            }
        }

        /// <summary>
        /// A new packet has its header preset for this message type and both blocks allocated, so
        /// it serializes with default field values without further setup.
        /// </summary>
        public DirFindQueryBackendPacket()
        {
            HasVariableBlocks = false;
            Type = PacketType.DirFindQueryBackend;
            Header = new Header();
            Header.Frequency = PacketFrequency.Low;
            Header.ID = 32;
            Header.Reliable = true;
            Header.Zerocoded = true;
            AgentData = new AgentDataBlock();
            QueryData = new QueryDataBlock();
        }

        public DirFindQueryBackendPacket(byte[] bytes, ref int i) : this()
        {
            // Treats the whole array as the packet and passes no zero buffer, so no zero-decoding
            // takes place even though the header is marked zero-coded.
            int packetEnd = bytes.Length - 1;
            FromBytes(bytes, ref i, ref packetEnd, null);
        }

        public DirFindQueryBackendPacket(Header head, byte[] bytes, ref int i) : this()
        {
            int packetEnd = bytes.Length - 1;
            FromBytes(head, bytes, ref i, ref packetEnd);
        }

        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
        {
            Header.FromBytes(bytes, ref i, ref packetEnd);
            // Zero-decoding runs only when the header flag is set and the caller supplied
            // zeroBuffer. In that case packetEnd is reset from ZeroDecode's result, and block
            // parsing continues at i inside zeroBuffer rather than in the original bytes.
            if (Header.Zerocoded && zeroBuffer != null)
            {
                packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;
                bytes = zeroBuffer;
            }
            // A block that a caller set to null is recreated before it is filled.
            if (AgentData == null) { AgentData = new AgentDataBlock(); }
            AgentData.FromBytes(bytes, ref i);
            if (QueryData == null) { QueryData = new QueryDataBlock(); }
            QueryData.FromBytes(bytes, ref i);
        }

        /// <summary>
        /// Used when the header is already parsed. The header is adopted as is, no zero-decoding is
        /// attempted, and packetEnd is not consulted.
        /// </summary>
        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            Header = header;
            if (AgentData == null) { AgentData = new AgentDataBlock(); }
            AgentData.FromBytes(bytes, ref i);
            if (QueryData == null) { QueryData = new QueryDataBlock(); }
            QueryData.FromBytes(bytes, ref i);
        }

        public override byte[] ToBytes()
        {
            int length = 10;
            if (AgentData != null) { length += AgentData.Length; }
            if (QueryData != null) { length += QueryData.Length; }
            // Each appended acknowledgement takes 4 bytes, plus one count byte overall: three acks
            // add 3 * 4 + 1 = 13 bytes.
            if (Header.AckList != null && Header.AckList.Length > 0)
            { length += Header.AckList.Length * 4 + 1; }
            byte[] bytes = new byte[length];
            int i = 0;
            // Header, AgentData, QueryData, then acks, which is the order FromBytes expects when
            // reading the blocks back.
            Header.ToBytes(bytes, ref i);
            if (AgentData != null) { AgentData.ToBytes(bytes, ref i); }
            if (QueryData != null) { QueryData.ToBytes(bytes, ref i); }
            if (Header.AckList != null && Header.AckList.Length > 0)
            { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        /// <summary>
        /// The message always fits one packet, so the multi-packet form is a one-element array.
        /// </summary>
        public override byte[][] ToBytesMultiple()
        {
            return new byte[][] { ToBytes() };
        }

        public override bool UsesBufferPooling => true;

        /// <summary>
        /// Same layout as ToBytes, except the buffer is leased from pool and size is set to the
        /// computed length.
        /// </summary>
        public override byte[] ToBytes(IByteBufferPool pool, ref int size)
        {
            int length = 10;
            if (AgentData != null) { length += AgentData.Length; }
            if (QueryData != null) { length += QueryData.Length; }
            if (Header.AckList != null && Header.AckList.Length > 0)
            { length += Header.AckList.Length * 4 + 1; }
            // size is the byte count that the writes below fill, starting at offset 0.
            size = length;
            byte[] bytes = pool.LeaseBytes(length);
            int i = 0;
            Header.ToBytes(bytes, ref i);
            if (AgentData != null) { AgentData.ToBytes(bytes, ref i); }
            if (QueryData != null) { QueryData.ToBytes(bytes, ref i); }
            if (Header.AckList != null && Header.AckList.Length > 0)
            { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        /// <summary>
        /// pool is not used here: the arrays come from the non-pooled ToBytesMultiple, so each size
        /// equals its array's length.
        /// </summary>
        public override byte[][] ToBytesMultiple(IByteBufferPool pool, out int[] sizes)
        {
            var arrays = ToBytesMultiple();
            sizes = new int[arrays.Length];
            for (int idx = 0; idx < arrays.Length; idx++) { sizes[idx] = arrays[idx].Length; }
            return arrays;
        }

        // OSD Serialization

        public override OSDMap PacketToOSD()
        {
            // Each block is wrapped as the only element of an OSDArray. A null block is written as
            // an empty map, so its key is still present.
            OSDMap _map = new OSDMap();
            { var __arr = new OSDArray(1); __arr.Add(AgentData != null ? AgentData.ToOSD() : new OSDMap()); _map["AgentData"] = __arr; }
            { var __arr = new OSDArray(1); __arr.Add(QueryData != null ? QueryData.ToOSD() : new OSDMap()); _map["QueryData"] = __arr; }
            return _map;
        }

        // OSD Deserialization

        public override void PacketFromOSD(OSDMap _body)
        {
            // Reads only the first array element, and only when it is a map. A missing key, a
            // non-array value or an empty array leaves the block untouched.
            if (_body.TryGetValue("AgentData", out OSD __AgentData))
            {
                if (__AgentData is OSDArray __arrAgentData && __arrAgentData.Count > 0) { if (__arrAgentData[0] is OSDMap blkAgentData) { if (AgentData == null) { AgentData = new AgentDataBlock(); } AgentData.FromOSD(blkAgentData); } }
            }
            if (_body.TryGetValue("QueryData", out OSD __QueryData))
            {
                if (__QueryData is OSDArray __arrQueryData && __arrQueryData.Count > 0) { if (__arrQueryData[0] is OSDMap blkQueryData) { if (QueryData == null) { QueryData = new QueryDataBlock(); } QueryData.FromOSD(blkQueryData); } }
            }
        }
        /// <summary>
        /// A section heading is written for each block even when the block is null; the heading
        /// then has no field lines under it.
        /// </summary>
        internal override void DecodePayload(ref StringBuilder _result)
        {
            string pktName = Type.ToString();
            _result.AppendFormat("{0,30}\n", "-- AgentData --"); if (AgentData != null) { AgentData.DecodeBlock(pktName, "AgentData", ref _result); }
            _result.AppendFormat("{0,30}\n", "-- QueryData --"); if (QueryData != null) { QueryData.DecodeBlock(pktName, "QueryData", ref _result); }
        }
    }
}
