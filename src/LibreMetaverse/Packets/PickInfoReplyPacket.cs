/*
 * Models a reply message that carries one agent UUID block and one block of pick details: IDs,
 * text fields as raw bytes, a global position, a sort order and two flags. It converts that
 * message between three forms: a binary wire layout, an OSD map, and a readable text dump. The
 * constructors set a fixed header and empty blocks, and the byte constructors then fill those
 * blocks in place through FromBytes. Each serializer sizes its buffer from the same sum used by
 * Length, so every block's Length and ToBytes must agree byte for byte or writes run past the
 * buffer.
 */
using System; 
using System.Text;
using LibreMetaverse;
using LibreMetaverse.StructuredData;
namespace LibreMetaverse.Packets
{
    /// <summary>
    /// Both blocks always appear exactly once, so the packet has no variable-count blocks, and its
    /// serialized form always fits in a single buffer.
    /// </summary>
    public sealed class PickInfoReplyPacket : Packet
    {
        public override int Length 
        { 
            get 
            {
                // The 10 counts the header bytes. Acknowledgements are left out here and added
                // only by the serializers, so Length can be smaller than what ToBytes produces.
                int length = 10;
                // A null block adds nothing, and the serializers skip a null block the same way,
                // so the total stays consistent with what is written.
                if (AgentData != null) { length += AgentData.Length; }
                if (Data != null) { length += Data.Length; }
                return length;
            }
        }
        /// <summary>
        /// Holds the single agent UUID that is written first after the header.
        /// </summary>
        public AgentDataBlock AgentData;
        /// <summary>
        /// Holds all the pick fields. It follows AgentData on the wire, and its length varies with
        /// its five byte-array fields.
        /// </summary>
        public DataBlock Data;
        public PickInfoReplyPacket()
        {
        
            // False matches the fixed one-of-each block layout described on the class.
            HasVariableBlocks = false;
            Type = PacketType.PickInfoReply;
            Header = new Header();
            Header.Frequency = PacketFrequency.Low;
            // The header's ID, frequency and reliability are fixed per packet type here and are
            // not read from any field of the blocks.
            Header.ID = 184;
            Header.Reliable = true;
            // Set to false, so this packet is not zero-encoded when sent. When reading,
            // Header.FromBytes can still replace the header values with what arrived on the wire.
            Header.Zerocoded = false;
            // Both blocks are created up front so that the parsing constructors, which chain to
            // this one, can fill existing objects rather than meet nulls.
            AgentData = new AgentDataBlock();
            Data = new DataBlock();
        }

        public PickInfoReplyPacket(byte[] bytes, ref int i) : this()
        {
            // packetEnd is the index of the last byte, not a count. Passing a null zero buffer
            // means this path never zero-decodes, even if the header's flag is set.
            int packetEnd = bytes.Length - 1;
            FromBytes(bytes, ref i, ref packetEnd, null);
        }

        public PickInfoReplyPacket(Header head, byte[] bytes, ref int i) : this()
        {
            // For callers that have already parsed the header, so i must already point at the
            // first AgentData byte.
            int packetEnd = bytes.Length - 1;
            FromBytes(head, bytes, ref i, ref packetEnd);
        }

        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
        {
            // Parses the header and advances i past it, and it may change packetEnd, which is why
            // packetEnd is passed by reference.
            Header.FromBytes(bytes, ref i, ref packetEnd);
            if (Header.Zerocoded && zeroBuffer != null)
            {
                // ZeroDecode is given a count (the last index plus one), and its result is
                // converted back to a last index by subtracting one. Later reads then use
                // zeroBuffer in place of the original array.
                packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;
                bytes = zeroBuffer;
            }
            // A block set to null by a caller is recreated before parsing. Otherwise FromBytes
            // overwrites the existing block's fields in place.
            if (AgentData == null) { AgentData = new AgentDataBlock(); }
            AgentData.FromBytes(bytes, ref i);
            if (Data == null) { Data = new DataBlock(); }
            Data.FromBytes(bytes, ref i);
        }

        /// <summary>
        /// The header is taken as given, and the blocks are read straight from bytes with no
        /// zero-decoding. packetEnd is accepted but not used in this overload.
        /// </summary>
        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            Header = header;
            if (AgentData == null) { AgentData = new AgentDataBlock(); }
            AgentData.FromBytes(bytes, ref i);
            if (Data == null) { Data = new DataBlock(); }
            Data.FromBytes(bytes, ref i);
        }

        /// <summary>
        /// Produces an exactly sized new array laid out as header, AgentData, Data, then any
        /// acknowledgements.
        /// </summary>
        public override byte[] ToBytes()
        {
            int length = 10;
            if (AgentData != null) { length += AgentData.Length; }
            if (Data != null) { length += Data.Length; }
            if (Header.AckList != null && Header.AckList.Length > 0)
            {
                // Each acknowledgement takes 4 bytes, plus 1 byte for the count. For example, 3
                // acks add 13 bytes to the length.
                length += (Header.AckList.Length * 4) + 1;
            }
            byte[] bytes = new byte[length];
            var i = 0;
            Header.ToBytes(bytes, ref i);
            if (AgentData != null) { AgentData.ToBytes(bytes, ref i); }
            if (Data != null) { Data.ToBytes(bytes, ref i); }
            // Acknowledgements go last and only when the list is non-empty, which matches the
            // length added above.
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        public override byte[][] ToBytesMultiple()
        {
            // Because the packet's size is fixed by its two single blocks, it is never split, and
            // the result is always a one-element array.
            var packets = new byte[1][];
            packets[0] = ToBytes();
            return packets;
        }

        #region Packet Buffer Pooling

        /// <summary>
        /// Returns true as message allocates buffers from the pool.
        /// </summary>
        public override bool UsesBufferPooling => true;

        /// <summary>
        /// Serializes this packet to a byte array using buffers from the given pool.
        /// </summary>
        /// <remarks>All buffers leased from the pool should be returned by the caller.</remarks>
        public override byte[] ToBytes(Interfaces.IByteBufferPool pool, ref int size)
        {
            // This length calculation must stay identical to the one in ToBytes(), because the
            // header, both blocks and the acks are written in the same order.
            int length = 10;
            if (AgentData != null) { length += AgentData.Length; }
            if (Data != null) { length += Data.Length; }
            if (Header.AckList != null && Header.AckList.Length > 0)
            {
                length += (Header.AckList.Length * 4) + 1;
            }
            // size reports how many bytes of the leased array hold the packet, so callers should
            // use it rather than the array's own length.
            size = length;
            byte[] bytes = pool.LeaseBytes(length);
            var i = 0;
            Header.ToBytes(bytes, ref i);
            if (AgentData != null) { AgentData.ToBytes(bytes, ref i); }
            if (Data != null) { Data.ToBytes(bytes, ref i); }
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        /// <summary>
        /// Serializes this packet to possibly multiple send buffers using buffers from the given pool.
        /// </summary>
        /// <remarks>All buffers leased from the pool should be returned by the caller.</remarks>
        public override byte[][] ToBytesMultiple(Interfaces.IByteBufferPool pool, out int[] sizes)
        {
            // Forward to non-pooled variant by default
            var buffers = ToBytesMultiple();
            // Because these arrays come from the non-pooled ToBytes, each is exactly sized, so
            // each size is simply that array's length.
            sizes = new int[buffers.Length];
            for (int bi = 0; bi < buffers.Length; bi++)
            {
                sizes[bi] = buffers[bi].Length;
            }
            return buffers;
        }

        #endregion Packet Buffer Pooling

        public override OSDMap PacketToOSD()
        {
            // Each block is wrapped in a one-element OSDArray under its block name. A null block
            // becomes an empty map, so both keys are always present in the result.
            OSDMap body = new OSDMap();
            #region Blocks
            OSDArray AgentData_Array = new OSDArray(1);
            AgentData_Array.Add((AgentData != null) ? AgentData.ToOSD() : new OSDMap());
            body["AgentData"] = AgentData_Array;
            OSDArray Data_Array = new OSDArray(1);
            Data_Array.Add((Data != null) ? Data.ToOSD() : new OSDMap());
            body["Data"] = Data_Array;
            #endregion
            return body;
        }

        public override void PacketFromOSD(OSDMap _body)
        {
            OSD tmp;
            // A key is used only when it holds a non-empty array. Only element 0 is read, and only
            // if it is a map. If any check fails, that block keeps its current values.
            if (_body.TryGetValue("AgentData", out tmp) && tmp is OSDArray && ((OSDArray)tmp).Count > 0)
            {
                OSDArray AgentData_Array = (OSDArray)tmp;
                if (AgentData_Array[0] is OSDMap) {
                    if (AgentData == null) { AgentData = new AgentDataBlock(); }
                    AgentData.FromOSD((OSDMap)AgentData_Array[0]);
                }
            }
            if (_body.TryGetValue("Data", out tmp) && tmp is OSDArray && ((OSDArray)tmp).Count > 0)
            {
                OSDArray Data_Array = (OSDArray)tmp;
                if (Data_Array[0] is OSDMap) {
                    if (Data == null) { Data = new DataBlock(); }
                    Data.FromOSD((OSDMap)Data_Array[0]);
                }
            }
        }

        internal override void DecodePayload(ref StringBuilder _result)
        {
            // pktName becomes the first part of the lookup key that each block passes to
            // PacketDecoder.TrySpecialDecode, for example "PickInfoReply.Data.Name".
            string pktName = Type.ToString();
            // Each block gets a section heading right-aligned in 30 columns. A null block prints
            // only its heading.
            _result.AppendFormat("{0,30}\n", "-- AgentData --");
            if (AgentData != null) { AgentData.DecodeBlock(pktName, "AgentData", ref _result); }
            _result.AppendFormat("{0,30}\n", "-- Data --");
            if (Data != null) { Data.DecodeBlock(pktName, "Data", ref _result); }
        }

        #region Block Dividers

        public sealed class AgentDataBlock : PacketBlock
        {
            /// <summary>
            /// One 16-byte UUID and nothing else, so this size never varies.
            /// </summary>
            public override int Length { get { return 16; } }

            public UUID AgentID;

            public AgentDataBlock() { }
            public AgentDataBlock(byte[] bytes, ref int i)
            {
                FromBytes(bytes, ref i);
            }

            public override void FromBytes(byte[] bytes, ref int i)
            {
                try {
                // Any exception from reading past the end of the array is turned into
                // MalformedDataException, so callers see a single error type for short input.
                AgentID = new UUID(bytes, i); i += 16;
                } catch (System.Exception) { throw new MalformedDataException(); }
            }

            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "AgentID");
                AgentID.ToBytes(bytes, i); i += 16;
            }

            public OSDMap ToOSD()
            {
                return new OSDMap {
                    ["AgentID"] = OSD.FromUUID(AgentID)
                };
            }

            public void FromOSD(OSDMap _map)
            {
                OSD tmp;
                // If the key is missing, AgentID is left as it was rather than cleared.
                if (_map.TryGetValue("AgentID", out tmp))
                {
                    AgentID = tmp.AsUUID();
                }
            }

            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                // A special decoder registered for this key can replace the default line, which
                // shows the name, the value padded to 40 columns, and a type tag.
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.AgentID", AgentID, out var _decoded)) {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "AgentID", AgentID, "UUID");
                } else { _result.AppendLine(_decoded); }
            }

        }

        public sealed class DataBlock : PacketBlock
        {
            public override int Length
            {
                get
                {
                    // The 94 fixed bytes are the four 16-byte UUIDs (64), two 1-byte flags (2),
                    // the 24-byte position and the 4-byte sort order. The additions below are the
                    // length prefixes plus the byte arrays. For example, a 5-byte Name, a 300-byte
                    // Desc and three empty arrays give 94+1+5+2+300+1+1+1 = 405.
                    int length = 94;
                    ++length;
                    if (Name != null) { length += Name.Length; }
                    // Desc alone uses a two-byte length prefix, so it can hold up to 65535 bytes,
                    // while the other arrays have one-byte prefixes.
                    length += 2;
                    if (Desc != null) { length += Desc.Length; }
                    ++length;
                    if (User != null) { length += User.Length; }
                    ++length;
                    if (OriginalName != null) { length += OriginalName.Length; }
                    ++length;
                    if (SimName != null) { length += SimName.Length; }
                    return length;
                }
            }

            public UUID PickID;
            public UUID CreatorID;
            public bool TopPick;
            public UUID ParcelID;
            /// <summary>
            /// Text is kept as raw bytes exactly as carried on the wire. The OSD and text-dump
            /// paths convert it to and from strings.
            /// </summary>
            public byte[] Name;
            public byte[] Desc;
            public UUID SnapshotID;
            public byte[] User;
            public byte[] OriginalName;
            public byte[] SimName;
            public Vector3d PosGlobal;
            public int SortOrder;
            public bool Enabled;

            public DataBlock() { }
            public DataBlock(byte[] bytes, ref int i)
            {
                FromBytes(bytes, ref i);
            }

            public override void FromBytes(byte[] bytes, ref int i)
            {
                try {
                PickID = new UUID(bytes, i); i += 16;
                CreatorID = new UUID(bytes, i); i += 16;
                // Any nonzero byte counts as true.
                TopPick = (bytes[i++] != 0) ? true : false;
                ParcelID = new UUID(bytes, i); i += 16;
                // i is moved past the length byte first, so bytes[i - 1] in the next line is that
                // prefix. A zero prefix gives an empty array, never null.
                i += 1;
                if (bytes[i - 1] > 0) { Name = new byte[bytes[i - 1]]; System.Buffer.BlockCopy(bytes, i, Name, 0, bytes[i - 1]); i += bytes[i - 1]; } else { Name = System.Array.Empty<byte>(); }
                // The two prefix bytes are little-endian. For example, 0x2C then 0x01 gives 44 +
                // 256 = 300 bytes of Desc.
                i += 2;
                if ((bytes[i - 2] + (bytes[i - 1] << 8)) > 0) { Desc = new byte[(bytes[i - 2] + (bytes[i - 1] << 8))]; System.Buffer.BlockCopy(bytes, i, Desc, 0, (bytes[i - 2] + (bytes[i - 1] << 8))); i += (bytes[i - 2] + (bytes[i - 1] << 8)); } else { Desc = System.Array.Empty<byte>(); }
                SnapshotID = new UUID(bytes, i); i += 16;
                i += 1;
                if (bytes[i - 1] > 0) { User = new byte[bytes[i - 1]]; System.Buffer.BlockCopy(bytes, i, User, 0, bytes[i - 1]); i += bytes[i - 1]; } else { User = System.Array.Empty<byte>(); }
                i += 1;
                if (bytes[i - 1] > 0) { OriginalName = new byte[bytes[i - 1]]; System.Buffer.BlockCopy(bytes, i, OriginalName, 0, bytes[i - 1]); i += bytes[i - 1]; } else { OriginalName = System.Array.Empty<byte>(); }
                i += 1;
                if (bytes[i - 1] > 0) { SimName = new byte[bytes[i - 1]]; System.Buffer.BlockCopy(bytes, i, SimName, 0, bytes[i - 1]); i += bytes[i - 1]; } else { SimName = System.Array.Empty<byte>(); }
                // PosGlobal is a struct field, so FromBytes fills this block's copy directly,
                // taking 24 bytes.
                PosGlobal.FromBytes(bytes, i); i += 24;
                // C# evaluates the operands from left to right, so the four i++ read consecutive
                // bytes, lowest first. For example, 01 00 00 00 gives 1, and FF FF FF FF gives -1.
                SortOrder = bytes[i++] + ((bytes[i++]) << 8) + ((bytes[i++]) << 16) + ((bytes[i++]) << 24);
                Enabled = (bytes[i++] != 0) ? true : false;
                } catch (System.Exception) { throw new MalformedDataException(); }
            }

            /// <summary>
            /// Fields are written in the same order and with the same prefixes that FromBytes
            /// reads. The caller's array must already be sized from Length.
            /// </summary>
            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "PickID");
                PickID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "CreatorID");
                CreatorID.ToBytes(bytes, i); i += 16;
                bytes[i++] = (byte)((TopPick) ? 1 : 0);
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "ParcelID");
                ParcelID.ToBytes(bytes, i); i += 16;
                if (Name != null) {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1 + Name.Length, "Name");
                    bytes[i++] = (byte)Name.Length;
                    Buffer.BlockCopy(Name, 0, bytes, i, Name.Length); i += Name.Length;
                } else { GeneratedEnsure.EnsureRemaining(bytes, i, 1, "Name"); bytes[i++] = 0; }
                if (Desc != null) {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 2 + Desc.Length, "Desc");
                    // The low byte goes first, then the high byte. For example, a length of 300 is
                    // written as 44 then 1.
                    bytes[i++] = (byte)(Desc.Length % 256);
                    bytes[i++] = (byte)((Desc.Length >> 8) % 256);
                    Buffer.BlockCopy(Desc, 0, bytes, i, Desc.Length); i += Desc.Length;
                } else { GeneratedEnsure.EnsureRemaining(bytes, i, 2, "Desc"); bytes[i++] = 0; bytes[i++] = 0; }
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "SnapshotID");
                SnapshotID.ToBytes(bytes, i); i += 16;
                if (User != null) {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1 + User.Length, "User");
                    bytes[i++] = (byte)User.Length;
                    Buffer.BlockCopy(User, 0, bytes, i, User.Length); i += User.Length;
                } else { GeneratedEnsure.EnsureRemaining(bytes, i, 1, "User"); bytes[i++] = 0; }
                if (OriginalName != null) {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1 + OriginalName.Length, "OriginalName");
                    bytes[i++] = (byte)OriginalName.Length;
                    Buffer.BlockCopy(OriginalName, 0, bytes, i, OriginalName.Length); i += OriginalName.Length;
                } else { GeneratedEnsure.EnsureRemaining(bytes, i, 1, "OriginalName"); bytes[i++] = 0; }
                if (SimName != null) {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1 + SimName.Length, "SimName");
                    bytes[i++] = (byte)SimName.Length;
                    Buffer.BlockCopy(SimName, 0, bytes, i, SimName.Length); i += SimName.Length;
                } else { GeneratedEnsure.EnsureRemaining(bytes, i, 1, "SimName"); bytes[i++] = 0; }
                GeneratedEnsure.EnsureRemaining(bytes, i, 24, "PosGlobal");
                PosGlobal.ToBytes(bytes, i); i += 24;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "SortOrder");
                // SortOrder is written as 4 bytes. Its byte order must match the little-endian
                // read in FromBytes.
                Utils.IntToBytes(SortOrder, bytes, i); i += 4;
                bytes[i++] = (byte)((Enabled) ? 1 : 0);
            }

            public OSDMap ToOSD()
            {
                // Null byte arrays become empty binary values, so every key is present in the map.
                return new OSDMap {
                    ["PickID"] = OSD.FromUUID(PickID),
                    ["CreatorID"] = OSD.FromUUID(CreatorID),
                    ["TopPick"] = OSD.FromBoolean(TopPick),
                    ["ParcelID"] = OSD.FromUUID(ParcelID),
                    ["Name"] = Name != null ? OSD.FromBinary(Name) : OSD.FromBinary(System.Array.Empty<byte>()),
                    ["Desc"] = Desc != null ? OSD.FromBinary(Desc) : OSD.FromBinary(System.Array.Empty<byte>()),
                    ["SnapshotID"] = OSD.FromUUID(SnapshotID),
                    ["User"] = User != null ? OSD.FromBinary(User) : OSD.FromBinary(System.Array.Empty<byte>()),
                    ["OriginalName"] = OriginalName != null ? OSD.FromBinary(OriginalName) : OSD.FromBinary(System.Array.Empty<byte>()),
                    ["SimName"] = SimName != null ? OSD.FromBinary(SimName) : OSD.FromBinary(System.Array.Empty<byte>()),
                    ["PosGlobal"] = OSD.FromVector3d(PosGlobal),
                    ["SortOrder"] = OSD.FromInteger(SortOrder),
                    ["Enabled"] = OSD.FromBoolean(Enabled)
                };
            }

            public void FromOSD(OSDMap _map)
            {
                OSD tmp;
                if (_map.TryGetValue("PickID", out tmp))
                {
                    PickID = tmp.AsUUID();
                }
                if (_map.TryGetValue("CreatorID", out tmp))
                {
                    CreatorID = tmp.AsUUID();
                }
                if (_map.TryGetValue("TopPick", out tmp))
                {
                    TopPick = tmp.AsBoolean();
                }
                if (_map.TryGetValue("ParcelID", out tmp))
                {
                    ParcelID = tmp.AsUUID();
                }
                if (_map.TryGetValue("Name", out tmp))
                {
                    // A string value is converted to bytes with Utils.StringToBytes. Any other
                    // type is read as binary, with a null result replaced by an empty array. A
                    // missing key leaves the field unchanged.
                    Name = tmp.Type != OSDType.String ? tmp.AsBinary() ?? System.Array.Empty<byte>() : Utils.StringToBytes(tmp.AsString());
                }
                if (_map.TryGetValue("Desc", out tmp))
                {
                    Desc = tmp.Type != OSDType.String ? tmp.AsBinary() ?? System.Array.Empty<byte>() : Utils.StringToBytes(tmp.AsString());
                }
                if (_map.TryGetValue("SnapshotID", out tmp))
                {
                    SnapshotID = tmp.AsUUID();
                }
                if (_map.TryGetValue("User", out tmp))
                {
                    User = tmp.Type != OSDType.String ? tmp.AsBinary() ?? System.Array.Empty<byte>() : Utils.StringToBytes(tmp.AsString());
                }
                if (_map.TryGetValue("OriginalName", out tmp))
                {
                    OriginalName = tmp.Type != OSDType.String ? tmp.AsBinary() ?? System.Array.Empty<byte>() : Utils.StringToBytes(tmp.AsString());
                }
                if (_map.TryGetValue("SimName", out tmp))
                {
                    SimName = tmp.Type != OSDType.String ? tmp.AsBinary() ?? System.Array.Empty<byte>() : Utils.StringToBytes(tmp.AsString());
                }
                // PosGlobal, SortOrder and Enabled, like every field here, change only when their
                // key is present, so a partial map updates only part of the block.
                if (_map.TryGetValue("PosGlobal", out tmp))
                {
                    PosGlobal = tmp.AsVector3d();
                }
                if (_map.TryGetValue("SortOrder", out tmp))
                {
                    SortOrder = tmp.AsInteger();
                }
                if (_map.TryGetValue("Enabled", out tmp))
                {
                    Enabled = tmp.AsBoolean();
                }
            }

            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                // Each field first tries a special decoder keyed by packet, block and field name.
                // Otherwise it prints the default line, and the thirteen fields follow their wire
                // order.
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.PickID", PickID, out var _decoded)) {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "PickID", PickID, "UUID");
                } else { _result.AppendLine(_decoded); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.CreatorID", CreatorID, out var _decoded1)) {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "CreatorID", CreatorID, "UUID");
                } else { _result.AppendLine(_decoded1); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.TopPick", TopPick, out var _decoded2)) {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "TopPick", TopPick, "bool");
                } else { _result.AppendLine(_decoded2); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.ParcelID", ParcelID, out var _decoded3)) {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "ParcelID", ParcelID, "UUID");
                } else { _result.AppendLine(_decoded3); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.Name", Name, out var _decoded4)) {
                    // Byte-array fields are shown as text through Utils.BytesToString, with null
                    // printed as an empty value.
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Name", Utils.BytesToString(Name ?? System.Array.Empty<byte>()), "String");
                } else { _result.AppendLine(_decoded4); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.Desc", Desc, out var _decoded5)) {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Desc", Utils.BytesToString(Desc ?? System.Array.Empty<byte>()), "String");
                } else { _result.AppendLine(_decoded5); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.SnapshotID", SnapshotID, out var _decoded6)) {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SnapshotID", SnapshotID, "UUID");
                } else { _result.AppendLine(_decoded6); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.User", User, out var _decoded7)) {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "User", Utils.BytesToString(User ?? System.Array.Empty<byte>()), "String");
                } else { _result.AppendLine(_decoded7); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.OriginalName", OriginalName, out var _decoded8)) {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "OriginalName", Utils.BytesToString(OriginalName ?? System.Array.Empty<byte>()), "String");
                } else { _result.AppendLine(_decoded8); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.SimName", SimName, out var _decoded9)) {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SimName", Utils.BytesToString(SimName ?? System.Array.Empty<byte>()), "String");
                } else { _result.AppendLine(_decoded9); }
                // The same default format is used for the vector, integer and boolean fields, each
                // with its own type tag.
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.PosGlobal", PosGlobal, out var _decoded10)) {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "PosGlobal", PosGlobal, "Vector3d");
                } else { _result.AppendLine(_decoded10); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.SortOrder", SortOrder, out var _decoded11)) {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SortOrder", SortOrder, "int");
                } else { _result.AppendLine(_decoded11); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.Enabled", Enabled, out var _decoded12)) {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Enabled", Enabled, "bool");
                } else { _result.AppendLine(_decoded12); }
            }

        }
        #endregion Block Dividers
    }
}
