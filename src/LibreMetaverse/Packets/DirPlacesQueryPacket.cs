/*
 * Models a directory places query packet with two fixed blocks: agent identity, and query
 * parameters that include two variable-length byte strings. It converts between that model and
 * three forms: wire bytes, an OSD map, and a human-readable dump. Serialization writes the header
 * first, then the AgentData block, then the QueryData block, and finally any pending acks.
 * Deserialization reads the same order back, zero-decoding the payload first when the header asks
 * for it and a scratch buffer is supplied. The QueryData block's byte count depends on its two
 * strings, so every length calculation asks the blocks for their sizes rather than using a
 * constant.
 */
#pragma warning disable 1591
using System;
using System.Text;
using LibreMetaverse.StructuredData;
namespace LibreMetaverse.Packets
{
    public sealed class DirPlacesQueryPacket : Packet
    {
        #region Fields

        public AgentDataBlock AgentData;
        public QueryDataBlock QueryData;
        /// <summary>
        /// Starts from a fixed base of 10 bytes and adds each present block's size. It leaves out
        /// acks, which ToBytes adds on its own.
        /// </summary>
        public override int Length
        {
            get
            {
                var length = 10;
                if (AgentData != null) { length += AgentData.Length; }
                if (QueryData != null) { length += QueryData.Length; }
                return length;
            }
        }
        #endregion



        #region Constructors

        /// <summary>
        /// Sets the fixed header settings: low frequency, ID 33, reliable and zerocoded. Both
        /// blocks start non-null, so a freshly built packet serializes without extra setup.
        /// </summary>
        public DirPlacesQueryPacket()
        {
            HasVariableBlocks = false;
            Type = PacketType.DirPlacesQuery;
            Header = default(Header);
            Header.Frequency = PacketFrequency.Low;
            Header.ID = 33;
            Header.Reliable = true;
            Header.Zerocoded = true;
            AgentData = new AgentDataBlock();
            QueryData = new QueryDataBlock();
        }

        /// <summary>
        /// Passes a null zero buffer, so this path never zero-decodes even when the parsed header
        /// says Zerocoded.
        /// </summary>
        public DirPlacesQueryPacket(byte[] bytes, ref int i) : this()
        {
            int packetEnd = bytes.Length - 1;
            FromBytes(bytes, ref i, ref packetEnd, null);
        }

        public DirPlacesQueryPacket(Header head, byte[] bytes, ref int i) : this()
        {
            int packetEnd = bytes.Length - 1;
            FromBytes(head, bytes, ref i, ref packetEnd);
        }

        /// <summary>
        /// Reads the header at i. If the packet is zerocoded and a scratch buffer is given, the
        /// bytes up to packetEnd are expanded into zeroBuffer. The blocks are then read from that
        /// buffer, starting at the same i the header left off.
        /// </summary>
        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
        {
            Header.FromBytes(bytes, ref i, ref packetEnd);
            if (Header.Zerocoded && zeroBuffer != null)
            {
                // ZeroDecode is passed packetEnd + 1 as the count of bytes to expand. One is
                // subtracted from its result so that packetEnd stays an inclusive last index in
                // the new buffer.
                packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;
                bytes = zeroBuffer;
            }
             // Blocks are only created when missing, so a reused packet instance overwrites its
             // existing blocks in place.
             if (AgentData == null) { AgentData = new AgentDataBlock(); }
            AgentData.FromBytes(bytes, ref i);
             if (QueryData == null) { QueryData = new QueryDataBlock(); }
            QueryData.FromBytes(bytes, ref i);
        }

        /// <summary>
        /// Used when the header has already been parsed elsewhere. The bytes are read as-is without
        /// zero decoding, and packetEnd is not consulted.
        /// </summary>
        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            Header = header;
             if (AgentData == null) { AgentData = new AgentDataBlock(); }
            AgentData.FromBytes(bytes, ref i);
             if (QueryData == null) { QueryData = new QueryDataBlock(); }
            QueryData.FromBytes(bytes, ref i);
        }

        /// <summary>
        /// Worked size: AgentData is 32, and QueryData with a 5-byte QueryText and a null SimName
        /// is 25+1+5+1 = 32. That gives 10+32+32 = 74 bytes. Two queued acks add 2*4+1 = 9, for 83.
        /// </summary>
        public override byte[] ToBytes()
        {
            int length = 10;
            if (AgentData != null) { length += AgentData.Length; }
            if (QueryData != null) { length += QueryData.Length; }
            if (Header.AckList != null && Header.AckList.Length > 0) { length += Header.AckList.Length * 4 + 1; }
            byte[] bytes = new byte[length];
            int i = 0;
            // The order of writes must match the order FromBytes reads: header, AgentData,
            // QueryData. Acks always go last.
            Header.ToBytes(bytes, ref i);
            if (AgentData != null) { AgentData.ToBytes(bytes, ref i); }
            if (QueryData != null) { QueryData.ToBytes(bytes, ref i); }
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        public override byte[][] ToBytesMultiple()
        {
            return new byte[][] { ToBytes() };
        }

        public override bool UsesBufferPooling => true;

        /// <summary>
        /// Builds the same layout as ToBytes, but into a buffer leased from the pool. size carries
        /// the computed length, so callers need not rely on the leased array's Length.
        /// </summary>
        public override byte[] ToBytes(LibreMetaverse.Interfaces.IByteBufferPool pool, ref int size)
        {
            int length = 10;
            if (AgentData != null) length += AgentData.Length;
            if (QueryData != null) length += QueryData.Length;
            if (Header.AckList != null && Header.AckList.Length > 0) length += Header.AckList.Length * 4 + 1;
            size = length;
            byte[] bytes = pool.LeaseBytes(length);
            int i = 0;
            Header.ToBytes(bytes, ref i);
            if (AgentData != null) AgentData.ToBytes(bytes, ref i);
            if (QueryData != null) QueryData.ToBytes(bytes, ref i);
            if (Header.AckList != null && Header.AckList.Length > 0) Header.AcksToBytes(bytes, ref i);
            return bytes;
        }

        /// <summary>
        /// Delegates to the plain ToBytesMultiple, so its arrays come from ToBytes rather than the
        /// pool. Each entry in sizes equals that array's length.
        /// </summary>
        public override byte[][] ToBytesMultiple(LibreMetaverse.Interfaces.IByteBufferPool pool, out int[] sizes)
        {
            var arrays = ToBytesMultiple();
            sizes = new int[arrays.Length];
            for (int idx = 0; idx < arrays.Length; idx++) sizes[idx] = arrays[idx].Length;
            return arrays;
        }

        /// <summary>
        /// Each block is wrapped in a one-element array under its block name. A null block becomes
        /// an empty map, so both keys are always present.
        /// </summary>
        public override OSDMap PacketToOSD()
        {
            OSDMap body = new OSDMap();
            OSDArray __AgentData = new OSDArray(1);
            __AgentData.Add(AgentData != null ? AgentData.ToOSD(): new OSDMap());
            body["AgentData"] = __AgentData;
            OSDArray __QueryData = new OSDArray(1);
            __QueryData.Add(QueryData != null ? QueryData.ToOSD(): new OSDMap());
            body["QueryData"] = __QueryData;
            return body;
        }

        /// <summary>
        /// A key is applied only if it holds an array whose first element is a map. Otherwise the
        /// existing block is left as it was. Missing blocks are created before their fields are
        /// filled.
        /// </summary>
        public override void PacketFromOSD(OSDMap _body)
        {
            if (_body.TryGetValue("AgentData", out OSD __AgentDatao))
            {
                if (__AgentDatao is OSDArray __AgentDataa && __AgentDataa.Count > 0 && __AgentDataa[0] is OSDMap)
                {
                     if (AgentData == null) { AgentData = new AgentDataBlock(); }
                    AgentData.FromOSD((OSDMap)__AgentDataa[0]);
                }
            }
            if (_body.TryGetValue("QueryData", out OSD __QueryDatao))
            {
                if (__QueryDatao is OSDArray __QueryDataa && __QueryDataa.Count > 0 && __QueryDataa[0] is OSDMap)
                {
                     if (QueryData == null) { QueryData = new QueryDataBlock(); }
                    QueryData.FromOSD((OSDMap)__QueryDataa[0]);
                }
            }
        }

        /// <summary>
        /// Each block heading is right-aligned in 30 characters. A null block prints its heading
        /// with no field lines under it.
        /// </summary>
        internal override void DecodePayload(ref StringBuilder _result)
        {
            string pktName = Type.ToString();
            _result.AppendFormat("{0,30}\n", "-- AgentData --");
                if (AgentData != null) { AgentData.DecodeBlock(pktName, "AgentData", ref _result); }
            _result.AppendFormat("{0,30}\n", "-- QueryData --");
                if (QueryData != null) { QueryData.DecodeBlock(pktName, "QueryData", ref _result); }
        }
        #endregion
        #region Subclasses

        /// <summary>
        /// Fixed-size block of two UUIDs, 16 bytes each, in the order AgentID then SessionID.
        /// </summary>
        public sealed class AgentDataBlock : PacketBlock
        {
            #region Fields

            public UUID AgentID;
            public UUID SessionID;


            public override int Length
            {
                get
                {
                    return 32;
                }
            }
            #endregion

            public AgentDataBlock() { }

            public AgentDataBlock(byte[] bytes, ref int i)
            {
                FromBytes(bytes, ref i);
            }


            /// <summary>
            /// Any exception during the read is rethrown as MalformedDataException. If the second
            /// UUID fails, i has already moved 16 bytes past the start.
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
                catch (Exception)
                {
                    throw new MalformedDataException();
                }
            }

            /// <summary>
            /// Each write is preceded by a remaining-space check that carries the field name.
            /// </summary>
            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "AgentID");
                AgentID.ToBytes(bytes, i);
                i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "SessionID");
                SessionID.ToBytes(bytes, i);
                i += 16;
            }

            public OSDMap ToOSD()
            {
                var map=new OSDMap();
                map["AgentID"] = OSD.FromUUID(AgentID);
                map["SessionID"] = OSD.FromUUID(SessionID);
                return map;
            }

            public void FromOSD(OSDMap _map)
            {
                if (_map.TryGetValue("AgentID", out OSD __AgentID)) { AgentID = __AgentID.AsUUID(); }
                if (_map.TryGetValue("SessionID", out OSD __SessionID)) { SessionID = __SessionID.AsUUID(); }
            }

            /// <summary>
            /// For each field, TrySpecialDecode is tried first with a "packet.block.field" key and,
            /// if it succeeds, supplies the whole line. Otherwise the name is right-aligned to 30
            /// columns, the value left-aligned to 40, and the type tag follows in brackets.
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.AgentID", AgentID, out string AgentIDExtra))
                {
                    _result.AppendLine(AgentIDExtra);
                }
                else
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "AgentID", AgentID, "UUID");
                }
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.SessionID", SessionID, out string SessionIDExtra))
                {
                    _result.AppendLine(SessionIDExtra);
                }
                else
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SessionID", SessionID, "UUID");
                }
            }
        }
        /// <summary>
        /// Wire layout: QueryID (16), QueryText (1-byte length, then bytes), QueryFlags (4,
        /// little-endian), Category (1), SimName (1-byte length, then bytes), QueryStart (4,
        /// little-endian).
        /// </summary>
        public sealed class QueryDataBlock : PacketBlock
        {
            #region Fields

            public UUID QueryID;
            public byte[] QueryText;
            public uint QueryFlags;
            public sbyte Category;
            public byte[] SimName;
            public int QueryStart;


            /// <summary>
            /// 25 is the fixed part: 16 for the UUID, 4 each for QueryFlags and QueryStart, and 1
            /// for Category. Each string adds one prefix byte even when it is null, matching
            /// ToBytes, which writes a 0 prefix for null.
            /// </summary>
            public override int Length
            {
                get
                {
                    int length = 25;
                    length++;
                    if (QueryText != null) { length += QueryText.Length; }
                    length++;
                    if (SimName != null) { length += SimName.Length; }
                    return length;
                }
            }
            #endregion

            public QueryDataBlock() { }

            public QueryDataBlock(byte[] bytes, ref int i)
            {
                FromBytes(bytes, ref i);
            }


            /// <summary>
            /// A zero length prefix yields an empty array, never null, so a parsed block always has
            /// both strings set. Running past the buffer ends in MalformedDataException.
            /// </summary>
            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    QueryID = new UUID(bytes, i);
                    i += 16;
                    int length;
                    length = bytes[i++];
                    if (length > 0)
                    {
                        QueryText = new byte[length];
                        Buffer.BlockCopy(bytes, i, QueryText, 0, length);
                        i += length;
                    }
                    else { QueryText = Array.Empty<byte>(); }
                    // Assembles the four bytes low byte first. For example, 01 02 00 00 gives
                    // 0x0201 = 513.
                    QueryFlags = (uint)(((bytes[i++] + (bytes[i++] << 8)) + (bytes[i++] << 16))
                    + (bytes[i++] << 24));
                    // A raw byte above 127 wraps to a negative value, so 0xFF reads as -1.
                    Category = (sbyte)bytes[i++];
                    length = bytes[i++];
                    if (length > 0)
                    {
                        SimName = new byte[length];
                        Buffer.BlockCopy(bytes, i, SimName, 0, length);
                        i += length;
                    }
                    else { SimName = Array.Empty<byte>(); }
                    // Read the same way as QueryFlags but kept as a signed int. FF FF FF FF
                    // becomes -1 because the top shift sets the sign bit.
                    QueryStart = ((((bytes[i++] + (bytes[i++] << 8)) + (bytes[i++] << 16))
                    + (bytes[i++] << 24)));
                }
                catch (Exception)
                {
                    throw new MalformedDataException();
                }
            }

            /// <summary>
            /// Field order and prefix handling mirror FromBytes exactly. The single length byte
            /// written before each string is what FromBytes reads back as that string's length.
            /// </summary>
            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "QueryID");
                QueryID.ToBytes(bytes, i);
                i += 16;
                if (QueryText != null)
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1 + QueryText.Length, "QueryText");
                    bytes[i++] = (byte)QueryText.Length;
                    Buffer.BlockCopy(QueryText, 0, bytes, i, QueryText.Length);
                    i += QueryText.Length;
                }
                else { GeneratedEnsure.EnsureRemaining(bytes, i, 1, "QueryText"); bytes[i++] = 0; }
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "QueryFlags");
                Utils.UIntToBytes(QueryFlags, bytes, i);
                i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, "Category");
                bytes[i++] = (byte)Category;
                if (SimName != null)
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1 + SimName.Length, "SimName");
                    bytes[i++] = (byte)SimName.Length;
                    Buffer.BlockCopy(SimName, 0, bytes, i, SimName.Length);
                    i += SimName.Length;
                }
                else { GeneratedEnsure.EnsureRemaining(bytes, i, 1, "SimName"); bytes[i++] = 0; }
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "QueryStart");
                Utils.IntToBytes(QueryStart, bytes, i);
                i += 4;
            }

            /// <summary>
            /// QueryFlags is stored as a 4-byte binary value rather than an integer, and FromOSD
            /// expects that form. Null strings are written as empty binary.
            /// </summary>
            public OSDMap ToOSD()
            {
                var map=new OSDMap();
                map["QueryID"] = OSD.FromUUID(QueryID);
                map["QueryText"] = (QueryText != null) ? OSD.FromBinary(QueryText) : OSD.FromBinary(Array.Empty<byte>());
                map["QueryFlags"] = OSD.FromBinary(Utils.UIntToBytes(QueryFlags));
                map["Category"] = OSD.FromInteger(Category);
                map["SimName"] = (SimName != null) ? OSD.FromBinary(SimName) : OSD.FromBinary(Array.Empty<byte>());
                map["QueryStart"] = OSD.FromInteger(QueryStart);
                return map;
            }

            /// <summary>
            /// Only keys that are present overwrite fields. Strings given as OSD strings are
            /// converted through Utils.StringToBytes, and other types go through AsBinary, with
            /// null falling back to an empty array.
            /// </summary>
            public void FromOSD(OSDMap _map)
            {
                if (_map.TryGetValue("QueryID", out OSD __QueryID)) { QueryID = __QueryID.AsUUID(); }
                if (_map.TryGetValue("QueryText", out OSD __QueryText)) { QueryText = (__QueryText.Type == OSDType.String) ? Utils.StringToBytes(__QueryText.AsString()) : __QueryText.AsBinary() ?? Array.Empty<byte>(); }
                // Binary shorter than 4 bytes, or none at all, sets QueryFlags to 0 instead of
                // throwing.
                if (_map.TryGetValue("QueryFlags", out OSD __QueryFlags)) { { byte[] b = __QueryFlags.AsBinary(); QueryFlags = b != null && b.Length >= 4 ? Utils.BytesToUInt(b) : 0u; } }
                // The integer is narrowed to sbyte, so out-of-range values wrap; for example, 200
                // becomes -56.
                if (_map.TryGetValue("Category", out OSD __Category)) { Category = (sbyte)__Category.AsInteger(); }
                if (_map.TryGetValue("SimName", out OSD __SimName)) { SimName = (__SimName.Type == OSDType.String) ? Utils.StringToBytes(__SimName.AsString()) : __SimName.AsBinary() ?? Array.Empty<byte>(); }
                if (_map.TryGetValue("QueryStart", out OSD __QueryStart)) { QueryStart = __QueryStart.AsInteger(); }
            }

            /// <summary>
            /// Same special-decode-then-format pattern as AgentDataBlock. The byte strings are
            /// shown as text, with null treated as empty.
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.QueryID", QueryID, out string QueryIDExtra))
                {
                    _result.AppendLine(QueryIDExtra);
                }
                else
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "QueryID", QueryID, "UUID");
                }
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.QueryText", QueryText, out string QueryTextExtra))
                {
                    _result.AppendLine(QueryTextExtra);
                }
                else
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "QueryText", Utils.BytesToString(QueryText ?? Array.Empty<byte>()), "String");
                }
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.QueryFlags", QueryFlags, out string QueryFlagsExtra))
                {
                    _result.AppendLine(QueryFlagsExtra);
                }
                else
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "QueryFlags", QueryFlags, "uint");
                }
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.Category", Category, out string CategoryExtra))
                {
                    _result.AppendLine(CategoryExtra);
                }
                else
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Category", Category, "sbyte");
                }
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.SimName", SimName, out string SimNameExtra))
                {
                    _result.AppendLine(SimNameExtra);
                }
                else
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SimName", Utils.BytesToString(SimName ?? Array.Empty<byte>()), "String");
                }
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.QueryStart", QueryStart, out string QueryStartExtra))
                {
                    _result.AppendLine(QueryStartExtra);
                }
                else
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "QueryStart", QueryStart, "int");
                }
            }
        }
        #endregion
    }
}
