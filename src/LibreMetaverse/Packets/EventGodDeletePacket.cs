/*
 * Defines one packet type made of three single blocks: an agent and session identity pair, a
 * 32-bit event number, and a query record whose text carries a one-byte length prefix. Each block
 * reads and writes its fields in order through a shared ref index, so the packet can parse or
 * build a whole byte buffer by chaining blocks in a fixed order: header, AgentData, EventData,
 * QueryData, then any acks. The same blocks also convert to and from OSD maps, and they write an
 * aligned text dump used by the packet decoder. Length properties add up field sizes so ToBytes
 * can size its buffer exactly before writing.
 */
namespace LibreMetaverse.Packets
{
    public sealed class EventGodDeletePacket : Packet
    {


        /// <summary>
        /// Fixed 32-byte block of two UUIDs, 16 bytes each, read and written in AgentID then
        /// SessionID order.
        /// </summary>
        public sealed class AgentDataBlock : PacketBlock
        {
            public UUID AgentID;
            public UUID SessionID;
            public override int Length
            {
                get
                {
                    return 32;
                }
            }
            public AgentDataBlock() { }
            /// <summary>
            /// Parses in place and moves i past the block, so the caller can read the next block at
            /// the returned position.
            /// </summary>
            public AgentDataBlock(byte[] bytes, ref int i)
            {
                FromBytes(bytes, ref i);
            }


            /// <summary>
            /// Reads 16 bytes per UUID starting at i. Any failure, such as a buffer too short for
            /// 32 bytes, is rethrown as MalformedDataException; i may already have moved by 16 when
            /// the second read fails.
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


            /// <summary>
            /// Writes the same layout FromBytes reads. Before each 16-byte write, EnsureRemaining
            /// checks under the field's name that the array has room past i.
            /// </summary>
            public override void ToBytes(byte[] bytes, ref int i)
            {
                LibreMetaverse.Packets.GeneratedEnsure.EnsureRemaining(bytes, i, 16, "AgentID");
                AgentID.ToBytes(bytes, i); i += 16;
                LibreMetaverse.Packets.GeneratedEnsure.EnsureRemaining(bytes, i, 16, "SessionID");
                SessionID.ToBytes(bytes, i); i += 16;
            }

            /// <summary>
            /// Write block to an OSDMap
            /// </summary>
            public LibreMetaverse.StructuredData.OSDMap ToOSD()
            {
                return new LibreMetaverse.StructuredData.OSDMap {
                    ["AgentID"] = LibreMetaverse.StructuredData.OSD.FromUUID(AgentID),
                    ["SessionID"] = LibreMetaverse.StructuredData.OSD.FromUUID(SessionID),

                };
            }

            /// <summary>
            /// Restore block from an OSDMap
            /// </summary>
            public void FromOSD(LibreMetaverse.StructuredData.OSDMap _map)
            {
                LibreMetaverse.StructuredData.OSD _tmp;
                if (_map.TryGetValue("AgentID", out _tmp)) { AgentID = _tmp.AsUUID(); }
                if (_map.TryGetValue("SessionID", out _tmp)) { SessionID = _tmp.AsUUID(); }

            }
            /// <summary>
            /// Each field is offered to PacketDecoder.TrySpecialDecode under a key of the form
            /// packet.block.field. If no special text comes back, a default line is written
            /// instead: the name right-aligned in 30 characters, the value left-aligned in 40, and
            /// the type in brackets.
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref System.Text.StringBuilder _result) {
                if (!PacketDecoder.TrySpecialDecode(_pktName + '.' + _blockName + '.' + "AgentID", AgentID, out var __specAgentID)) {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "AgentID", AgentID, "UUID");
                } else {
                    _result.AppendLine(__specAgentID);
                }
                if (!PacketDecoder.TrySpecialDecode(_pktName + '.' + _blockName + '.' + "SessionID", SessionID, out var __specSessionID)) {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SessionID", SessionID, "UUID");
                } else {
                    _result.AppendLine(__specSessionID);
                }
            }
        }

        /// <summary>
        /// Block holding one unsigned 32-bit value stored little-endian on the wire.
        /// </summary>
        public sealed class EventDataBlock : PacketBlock
        {
            public uint EventID;
            public override int Length
            {
                get
                {
                    return 4;
                }
            }
            public EventDataBlock() { }
            public EventDataBlock(byte[] bytes, ref int i)
            {
                FromBytes(bytes, ref i);
            }


            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    // Assembles the value low byte first. For example, bytes 01 02 00 00 give 1 +
                    // (2 << 8) = 513. Four bytes are consumed and i ends 4 further on.
                    EventID = (uint)bytes[i++] + ((uint)bytes[i++] << 8) + ((uint)bytes[i++] << 16) + ((uint)bytes[i++] << 24);
                }
                catch (System.Exception)
                {
                    throw new MalformedDataException();
                }
            }


            public override void ToBytes(byte[] bytes, ref int i)
            {
                LibreMetaverse.Packets.GeneratedEnsure.EnsureRemaining(bytes, i, 4, "EventID");
                Utils.UIntToBytes(EventID, bytes, i); i += 4;
            }

            /// <summary>
            /// Write block to an OSDMap
            /// </summary>
            public LibreMetaverse.StructuredData.OSDMap ToOSD()
            {
                return new LibreMetaverse.StructuredData.OSDMap {
                    ["EventID"] = LibreMetaverse.StructuredData.OSD.FromBinary(Utils.UIntToBytes(EventID)),

                };
            }

            /// <summary>
            /// Restore block from an OSDMap
            /// </summary>
            public void FromOSD(LibreMetaverse.StructuredData.OSDMap _map)
            {
                LibreMetaverse.StructuredData.OSD _tmp;
                if (_map.TryGetValue("EventID", out _tmp)) 
                {
                    var _bin = _tmp.AsBinary();
                    // A binary value shorter than 4 bytes, or null, sets EventID to 0 instead of
                    // throwing.
                    EventID = ((_bin != null && _bin.Length >= 4) ? Utils.BytesToUInt(_bin) : 0u);
                }

            }
            internal void DecodeBlock(string _pktName, string _blockName, ref System.Text.StringBuilder _result) {
                if (!PacketDecoder.TrySpecialDecode(_pktName + '.' + _blockName + '.' + "EventID", EventID, out var __specEventID)) {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "EventID", EventID, "uint");
                } else {
                    _result.AppendLine(__specEventID);
                }
            }
        }

        /// <summary>
        /// Variable-length block: a 16-byte UUID, text with a one-byte length prefix, then two
        /// 4-byte values.
        /// </summary>
        public sealed class QueryDataBlock : PacketBlock
        {
            public UUID QueryID;
            public byte[] QueryText;
            public uint QueryFlags;
            public System.Int32 QueryStart;
            public override int Length
            {
                get
                {
                    // The 24 fixed bytes are the UUID (16) plus QueryFlags (4) plus QueryStart
                    // (4). The length byte adds 1, then the text bytes follow, so 5 bytes of text
                    // give 24 + 1 + 5 = 30. Null text counts as zero bytes, which matches ToBytes
                    // writing a lone 0 length byte.
                    int length = 24;
                    length++;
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
                    // The prefix is a single byte, so text read from the wire is between 0 and 255
                    // bytes long.
                    byte fieldLength = bytes[i++];
                    if (fieldLength > 0)
                    {
                        QueryText = new byte[fieldLength];
                        System.Buffer.BlockCopy(bytes, i, QueryText, 0, fieldLength);
                        i += fieldLength;
                    }
                    else { QueryText = System.Array.Empty<byte>(); }
                    QueryFlags = (uint)bytes[i++] + ((uint)bytes[i++] << 8) + ((uint)bytes[i++] << 16) + ((uint)bytes[i++] << 24);
                    // The four bytes are combined as an unsigned value and then cast to Int32.
                    // Bytes FF FF FF FF therefore give -1.
                    QueryStart = (System.Int32)((uint)bytes[i++] + ((uint)bytes[i++] << 8) + ((uint)bytes[i++] << 16) + ((uint)bytes[i++] << 24));
                }
                catch (System.Exception)
                {
                    throw new MalformedDataException();
                }
            }


            public override void ToBytes(byte[] bytes, ref int i)
            {
                LibreMetaverse.Packets.GeneratedEnsure.EnsureRemaining(bytes, i, 16, "QueryID");
                QueryID.ToBytes(bytes, i); i += 16;
                // Null text is written exactly like empty text: a single 0 length byte. Both cases
                // read back as an empty array.
                if (QueryText != null)
                {
                    // Room is checked for the length byte and the text together before either one
                    // is written.
                    LibreMetaverse.Packets.GeneratedEnsure.EnsureRemaining(bytes, i, 1 + QueryText.Length, "QueryText");
                    bytes[i++] = (byte)QueryText.Length;
                    System.Buffer.BlockCopy(QueryText, 0, bytes, i, QueryText.Length); i += QueryText.Length;
                }
                else { LibreMetaverse.Packets.GeneratedEnsure.EnsureRemaining(bytes, i, 1, "QueryText"); bytes[i++] = 0; }
                LibreMetaverse.Packets.GeneratedEnsure.EnsureRemaining(bytes, i, 4, "QueryFlags");
                Utils.UIntToBytes(QueryFlags, bytes, i); i += 4;
                LibreMetaverse.Packets.GeneratedEnsure.EnsureRemaining(bytes, i, 4, "QueryStart");
                // Uses IntToBytes for the signed field, so the four bytes round-trip with the cast
                // in FromBytes.
                Utils.IntToBytes(QueryStart, bytes, i); i += 4;
            }

            /// <summary>
            /// Write block to an OSDMap
            /// </summary>
            public LibreMetaverse.StructuredData.OSDMap ToOSD()
            {
                return new LibreMetaverse.StructuredData.OSDMap {
                    ["QueryID"] = LibreMetaverse.StructuredData.OSD.FromUUID(QueryID),
                    ["QueryText"] = (QueryText != null ? LibreMetaverse.StructuredData.OSD.FromBinary(QueryText) : LibreMetaverse.StructuredData.OSD.FromBinary(System.Array.Empty<byte>())),
                    ["QueryFlags"] = LibreMetaverse.StructuredData.OSD.FromBinary(Utils.UIntToBytes(QueryFlags)),
                    ["QueryStart"] = LibreMetaverse.StructuredData.OSD.FromInteger(QueryStart),

                };
            }

            /// <summary>
            /// Restore block from an OSDMap
            /// </summary>
            public void FromOSD(LibreMetaverse.StructuredData.OSDMap _map)
            {
                LibreMetaverse.StructuredData.OSD _tmp;
                if (_map.TryGetValue("QueryID", out _tmp)) { QueryID = _tmp.AsUUID(); }
                // Accepts either an OSD string, converted through Utils.StringToBytes, or binary
                // data. A binary value that returns null becomes an empty array.
                if (_map.TryGetValue("QueryText", out _tmp)) { QueryText = _tmp.Type == LibreMetaverse.StructuredData.OSDType.String ? LibreMetaverse.Utils.StringToBytes(_tmp.AsString()) : (_tmp.AsBinary() ?? System.Array.Empty<byte>()); }
                if (_map.TryGetValue("QueryFlags", out _tmp)) 
                {
                    var _bin = _tmp.AsBinary();
                    QueryFlags = ((_bin != null && _bin.Length >= 4) ? Utils.BytesToUInt(_bin) : 0u);
                }
                // QueryStart is an OSD integer, unlike QueryFlags, which uses the 4-byte binary
                // form with the same fallback to 0 as EventID.
                if (_map.TryGetValue("QueryStart", out _tmp)) { QueryStart = _tmp.AsInteger(); }

            }
            internal void DecodeBlock(string _pktName, string _blockName, ref System.Text.StringBuilder _result) {
                if (!PacketDecoder.TrySpecialDecode(_pktName + '.' + _blockName + '.' + "QueryID", QueryID, out var __specQueryID)) {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "QueryID", QueryID, "UUID");
                } else {
                    _result.AppendLine(__specQueryID);
                }
                if (!PacketDecoder.TrySpecialDecode(_pktName + '.' + _blockName + '.' + "QueryText", QueryText, out var __specQueryText)) {
                    // Text is shown through Utils.BytesToString, and null is treated as empty so
                    // the dump never fails on a missing value.
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "QueryText", Utils.BytesToString(QueryText ?? System.Array.Empty<byte>()), "String");
                } else {
                    _result.AppendLine(__specQueryText);
                }
                if (!PacketDecoder.TrySpecialDecode(_pktName + '.' + _blockName + '.' + "QueryFlags", QueryFlags, out var __specQueryFlags)) {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "QueryFlags", QueryFlags, "uint");
                } else {
                    _result.AppendLine(__specQueryFlags);
                }
                if (!PacketDecoder.TrySpecialDecode(_pktName + '.' + _blockName + '.' + "QueryStart", QueryStart, out var __specQueryStart)) {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "QueryStart", QueryStart, "int");
                } else {
                    _result.AppendLine(__specQueryStart);
                }
            }
        }
        /// <summary>
        /// These three blocks are created by the default constructor, but they may be set to null
        /// later. Length, ToBytes, the OSD methods and the dump each skip or replace a null block.
        /// </summary>
        public AgentDataBlock AgentData;
        public EventDataBlock EventData;
        public QueryDataBlock QueryData;
        public override int Length {
            get {
                // Starts from a base of 10 bytes and adds each block that is present. Acks are not
                // counted here, unlike in ToBytes.
                int length = 10;
                if (AgentData != null) { length += AgentData.Length; }
                if (EventData != null) { length += EventData.Length; }
                if (QueryData != null) { length += QueryData.Length; }
                return length;
            }
        }
        public EventGodDeletePacket()
        {
            // The packet has only single fixed blocks, so nothing here repeats.
            HasVariableBlocks = false;
            Type = PacketType.EventGodDelete;
            Header = new Header();
            Header.Frequency = PacketFrequency.Low;
            Header.ID = 183;
            Header.Reliable = true;
            Header.Zerocoded = false;
            AgentData = new AgentDataBlock();
            EventData = new EventDataBlock();
            QueryData = new QueryDataBlock();
        }
        /// <summary>
        /// Passes a null zeroBuffer, so this path never zero-decodes, even when the parsed header
        /// has Zerocoded set.
        /// </summary>
        public EventGodDeletePacket(byte[] bytes, ref int i)
        : this()
        {
            // packetEnd is the index of the last byte, not a count.
            int packetEnd = bytes.Length - 1;
            FromBytes(bytes, ref i, ref packetEnd, null);
        }
/// <summary>
/// Takes a header that has already been parsed. Blocks are read from i onward, and the header is
/// not read again from bytes.
/// </summary>
public EventGodDeletePacket(Header head, byte[] bytes, ref int i) : this()
        {
            int packetEnd = bytes.Length - 1;
            FromBytes(head, bytes, ref i, ref packetEnd);
        }


        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
        {
            // Header parsing moves i to the first block byte and may adjust packetEnd. The header
            // is read before the Zerocoded flag is known.
            Header.FromBytes(bytes, ref i, ref packetEnd);
            if (Header.Zerocoded && zeroBuffer != null)
            {
                // Decodes the rest of the packet into zeroBuffer, starting just past packetEnd,
                // and resets packetEnd from the value ZeroDecode returns. Later reads use
                // zeroBuffer with the same i, so index positions carry over into the decoded copy.
                packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;
                bytes = zeroBuffer;
            }
            // Blocks must be read in this order because each one begins where the previous one
            // left i. A null block is created first so parsing always has a target.
            if (AgentData == null) { AgentData = new AgentDataBlock(); }
            AgentData.FromBytes(bytes, ref i);
            if (EventData == null) { EventData = new EventDataBlock(); }
            EventData.FromBytes(bytes, ref i);
            if (QueryData == null) { QueryData = new QueryDataBlock(); }
            QueryData.FromBytes(bytes, ref i);
        }


        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            // Stores the given header object as it is and then parses the blocks the same way as
            // the other overload.
            Header = header;
            if (AgentData == null) { AgentData = new AgentDataBlock(); }
            AgentData.FromBytes(bytes, ref i);
            if (EventData == null) { EventData = new EventDataBlock(); }
            EventData.FromBytes(bytes, ref i);
            if (QueryData == null) { QueryData = new QueryDataBlock(); }
            QueryData.FromBytes(bytes, ref i);
        }


        public override byte[] ToBytes()
        {
            // Recomputes the same total as Length and, when there are acks, adds four bytes per
            // ack plus one more byte. The array is then exactly the size the writes below fill.
            int length = 10;
            if (AgentData != null) { length += AgentData.Length; }
            if (EventData != null) { length += EventData.Length; }
            if (QueryData != null) { length += QueryData.Length; }
            if (Header.AckList != null && Header.AckList.Length > 0) { length += Header.AckList.Length * 4 + 1; }
            var bytes = new byte[length];
            int i = 0;
            // The header goes first, blocks follow in parse order, and acks come last. Changing
            // this order would break FromBytes on the receiving side.
            Header.ToBytes(bytes, ref i);
            if (AgentData != null) { AgentData.ToBytes(bytes, ref i); }
            if (EventData != null) { EventData.ToBytes(bytes, ref i); }
            if (QueryData != null) { QueryData.ToBytes(bytes, ref i); }
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }
        public override byte[][] ToBytesMultiple()
        {
            // The packet always fits in a single buffer, so the result has exactly one element.
            return new byte[][] { ToBytes() };
        }
        public override bool UsesBufferPooling { get { return true; } }

        /// <summary>
        /// Same layout as ToBytes, but written into an array leased from the pool.
        /// </summary>
        public override byte[] ToBytes(LibreMetaverse.Interfaces.IByteBufferPool pool, ref int size)
        {
            int length = 10;
            if (AgentData != null) { length += AgentData.Length; }
            if (EventData != null) { length += EventData.Length; }
            if (QueryData != null) { length += QueryData.Length; }
            if (Header.AckList != null && Header.AckList.Length > 0) { length += Header.AckList.Length * 4 + 1; }
            // size receives the computed byte count, so the caller knows how many leading bytes of
            // the leased array hold the packet.
            size = length;
            var bytes = pool.LeaseBytes(length);
            int i = 0;
            Header.ToBytes(bytes, ref i);
            if (AgentData != null) { AgentData.ToBytes(bytes, ref i); }
            if (EventData != null) { EventData.ToBytes(bytes, ref i); }
            if (QueryData != null) { QueryData.ToBytes(bytes, ref i); }
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        public override byte[][] ToBytesMultiple(LibreMetaverse.Interfaces.IByteBufferPool pool, out int[] sizes)
        {
            // Builds through the non-pooled ToBytesMultiple, so each entry in sizes equals that
            // array's full length.
            var arrays = ToBytesMultiple();
            sizes = new int[arrays.Length];
            for (int ai = 0; ai < arrays.Length; ai++) { sizes[ai] = arrays[ai].Length; }
            return arrays;
        }

        #region OSDIntegration
        /// <summary>
        /// Each block is wrapped in a one-element OSD array under its block name. A null block is
        /// written as an empty map, so all three keys are always present.
        /// </summary>
        public override LibreMetaverse.StructuredData.OSDMap PacketToOSD() {
            var _body = new LibreMetaverse.StructuredData.OSDMap();
            var __AgentData = new LibreMetaverse.StructuredData.OSDArray(1);
            __AgentData.Add(AgentData != null ? AgentData.ToOSD() : new LibreMetaverse.StructuredData.OSDMap());
            _body["AgentData"] = __AgentData;
            var __EventData = new LibreMetaverse.StructuredData.OSDArray(1);
            __EventData.Add(EventData != null ? EventData.ToOSD() : new LibreMetaverse.StructuredData.OSDMap());
            _body["EventData"] = __EventData;
            var __QueryData = new LibreMetaverse.StructuredData.OSDArray(1);
            __QueryData.Add(QueryData != null ? QueryData.ToOSD() : new LibreMetaverse.StructuredData.OSDMap());
            _body["QueryData"] = __QueryData;
            return _body;
        }

        /// <summary>
        /// For each block, only the first array element is read, and only when it is an OSD map. A
        /// missing key, a non-array value, an empty array or a non-map element leaves that block as
        /// it was. A null block is created before FromOSD fills it.
        /// </summary>
        public override void PacketFromOSD(LibreMetaverse.StructuredData.OSDMap _body) {
            LibreMetaverse.StructuredData.OSD _blockOsd;
            LibreMetaverse.StructuredData.OSDArray __AgentDataArr;
            if (_body.TryGetValue("AgentData", out _blockOsd) && _blockOsd is LibreMetaverse.StructuredData.OSDArray && (__AgentDataArr = (LibreMetaverse.StructuredData.OSDArray)_blockOsd).Count > 0) 
            {
                var __AgentDataMap = __AgentDataArr[0] as LibreMetaverse.StructuredData.OSDMap;
                if (__AgentDataMap != null) {
                    if (AgentData == null) { AgentData = new AgentDataBlock(); }
                    AgentData.FromOSD(__AgentDataMap);
                }
            }
            LibreMetaverse.StructuredData.OSDArray __EventDataArr;
            if (_body.TryGetValue("EventData", out _blockOsd) && _blockOsd is LibreMetaverse.StructuredData.OSDArray && (__EventDataArr = (LibreMetaverse.StructuredData.OSDArray)_blockOsd).Count > 0) 
            {
                var __EventDataMap = __EventDataArr[0] as LibreMetaverse.StructuredData.OSDMap;
                if (__EventDataMap != null) {
                    if (EventData == null) { EventData = new EventDataBlock(); }
                    EventData.FromOSD(__EventDataMap);
                }
            }
            LibreMetaverse.StructuredData.OSDArray __QueryDataArr;
            if (_body.TryGetValue("QueryData", out _blockOsd) && _blockOsd is LibreMetaverse.StructuredData.OSDArray && (__QueryDataArr = (LibreMetaverse.StructuredData.OSDArray)_blockOsd).Count > 0) 
            {
                var __QueryDataMap = __QueryDataArr[0] as LibreMetaverse.StructuredData.OSDMap;
                if (__QueryDataMap != null) {
                    if (QueryData == null) { QueryData = new QueryDataBlock(); }
                    QueryData.FromOSD(__QueryDataMap);
                }
            }
        }
        #endregion OSDIntegration

        internal override void DecodePayload(ref System.Text.StringBuilder _result)
        {
            // The packet type name is the first part of every TrySpecialDecode key used by the
            // blocks.
            string pktName = this.Type.ToString();
            // Section headings are printed even when a block is null, and in that case no field
            // lines follow.
            _result.AppendFormat("{0,30}\n", "-- AgentData --");
            if (AgentData != null) { AgentData.DecodeBlock(pktName, "AgentData", ref _result); }
            _result.AppendFormat("{0,30}\n", "-- EventData --");
            if (EventData != null) { EventData.DecodeBlock(pktName, "EventData", ref _result); }
            _result.AppendFormat("{0,30}\n", "-- QueryData --");
            if (QueryData != null) { QueryData.DecodeBlock(pktName, "QueryData", ref _result); }
        }
    }
}
