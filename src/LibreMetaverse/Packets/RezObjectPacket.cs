/*
 * Represents one RezObject message as three single blocks and converts it between the binary wire
 * form, an OSD map and a readable text dump. The packet owns the AgentData, RezData and
 * InventoryData blocks and hands each field read or write to them, always in that order. Length,
 * ToBytes and both FromBytes overloads walk the blocks in that same order, so a reordering in one
 * place would misalign the others. Binary reading moves one shared ref offset through the blocks
 * in turn. Writing first adds up the block lengths to size the buffer, then writes the header, the
 * blocks and any pending acks. Only InventoryData varies in size, through its two length-prefixed
 * byte fields.
 */
using System;
using System.Text;
using LibreMetaverse;
using LibreMetaverse.Interfaces;
using LibreMetaverse.StructuredData;
namespace LibreMetaverse.Packets
{
    /// <summary>
    /// Each block occurs exactly once, so HasVariableBlocks is false and the unpooled
    /// ToBytesMultiple always returns a single buffer.
    /// </summary>
    public sealed class RezObjectPacket : Packet
    {
        /// <summary>
        /// The blocks are public and can be replaced or set to null; a null block is left out of
        /// Length, ToBytes and DecodePayload, while both FromBytes overloads and PacketFromOSD
        /// create a new one before filling it.
        /// </summary>
        public AgentDataBlock AgentData;
        public RezDataBlock RezData;
        public InventoryDataBlock InventoryData;
        /// <summary>
        /// Starts from a fixed 10 and adds each non-null block; for example, with a 5-byte Name and
        /// an empty Description this is 10 + 48 + 76 + (136 + 1 + 5 + 1) = 277. Pending acks are
        /// not counted here, only in ToBytes.
        /// </summary>
        public override int Length {
            get {
                int length = 10;
                if (AgentData != null) { length += AgentData.Length; }
                if (RezData != null) { length += RezData.Length; }
                if (InventoryData != null) { length += InventoryData.Length; }
                return length;
            }
        }
        /// <summary>
        /// Sets the header values that identify this message and allocates all three blocks, so a
        /// new packet serializes at once with every field at its default (zero UUIDs, zero masks,
        /// null Name and Description).
        /// </summary>
        public RezObjectPacket()
        {
            this.HasVariableBlocks = false;
            this.Type = PacketType.RezObject;
            this.Header = new Header();
            this.Header.Frequency = PacketFrequency.Low;
            // The ID, together with the Low frequency set above, is what the header carries for
            // this message and stays paired with PacketType.RezObject; changing one without the
            // other would mislabel the packet.
            this.Header.ID = 293;
            this.Header.Reliable = true;
            // Zerocoded only marks the header; FromBytes expands zero-coded input only when it is
            // given a zeroBuffer.
            this.Header.Zerocoded = true;
            this.AgentData = new AgentDataBlock();
            this.RezData = new RezDataBlock();
            this.InventoryData = new InventoryDataBlock();
        }
        /// <summary>
        /// packetEnd is the index of the last byte, not a count. A null zeroBuffer is passed, so
        /// the bytes are parsed exactly as given even when the header is marked zerocoded.
        /// </summary>
        public RezObjectPacket(byte[] bytes, ref int i) : this()
        {
            int packetEnd = bytes.Length - 1;
            FromBytes(bytes, ref i, ref packetEnd, null);
        }
        /// <summary>
        /// For a header the caller has already parsed; i must point at the first byte after that
        /// header, because this overload reads the blocks straight away.
        /// </summary>
        public RezObjectPacket(Header head, byte[] bytes, ref int i) : this()
        {
            int packetEnd = bytes.Length - 1;
            FromBytes(head, bytes, ref i, ref packetEnd);
        }
        /// <summary>
        /// Parses the header from the raw bytes, optionally expands a zero-coded body into
        /// zeroBuffer, then reads the three blocks in wire order, each advancing i by its own size.
        /// A short or corrupt buffer ends in MalformedDataException from the block that runs out of
        /// data.
        /// </summary>
        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
        {
            // Must run before zero decoding: the header is read from the original array and leaves
            // i at the start of the body.
            this.Header.FromBytes(bytes, ref i, ref packetEnd);
            if (this.Header.Zerocoded && zeroBuffer != null)
            {
                // ZeroDecode fills zeroBuffer from the raw bytes up to packetEnd + 1 and returns
                // the decoded length; packetEnd becomes the last decoded index, and from here on
                // the blocks read from zeroBuffer using the same i.
                packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;
                bytes = zeroBuffer;
            }
            // Replaces a block the caller set to null so the read can continue; an existing block
            // instance is reused and overwritten.
            if (AgentData == null) { AgentData = new AgentDataBlock(); }
            this.AgentData.FromBytes(bytes, ref i);
            if (RezData == null) { RezData = new RezDataBlock(); }
            this.RezData.FromBytes(bytes, ref i);
            if (InventoryData == null) { InventoryData = new InventoryDataBlock(); }
            this.InventoryData.FromBytes(bytes, ref i);
        }
        /// <summary>
        /// Adopts the given header as is and reads the blocks from i. packetEnd is not used, and no
        /// zero decoding is done, so bytes must already be plain.
        /// </summary>
        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            this.Header = header;
            if (AgentData == null) { AgentData = new AgentDataBlock(); }
            this.AgentData.FromBytes(bytes, ref i);
            if (RezData == null) { RezData = new RezDataBlock(); }
            this.RezData.FromBytes(bytes, ref i);
            if (InventoryData == null) { InventoryData = new InventoryDataBlock(); }
            this.InventoryData.FromBytes(bytes, ref i);
        }
        /// <summary>
        /// Builds a new array of exactly the computed size and fills it with the header, each
        /// non-null block and the acks, in that order; a null block takes no bytes at all.
        /// </summary>
        public override byte[] ToBytes()
        {
            int length = 10;
            if (AgentData != null) { length += AgentData.Length; }
            if (RezData != null) { length += RezData.Length; }
            if (InventoryData != null) { length += InventoryData.Length; }
            // Acks take 4 bytes each plus one count byte, so 3 pending acks add 13 bytes. The same
            // test guards the write below, which keeps the length and the write in step.
            if (Header.AckList != null && Header.AckList.Length > 0) { length += Header.AckList.Length * 4 + 1; }
            byte[] bytes = new byte[length];
            int i = 0;
            // The header goes first and moves i to the body offset that the block writes rely on.
            Header.ToBytes(bytes, ref i);
            if (AgentData != null) { AgentData.ToBytes(bytes, ref i); }
            if (RezData != null) { RezData.ToBytes(bytes, ref i); }
            if (InventoryData != null) { InventoryData.ToBytes(bytes, ref i); }
            // Acks go after the body, which is why their bytes were added last to the length.
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }
        /// <summary>
        /// Wraps the single ToBytes result, since this packet has no repeated blocks to split
        /// across several buffers.
        /// </summary>
        public override byte[][] ToBytesMultiple()
        {
            return new byte[][] { ToBytes() };
        }
        /// <summary>
        /// Returns true, so this packet offers the pooled ToBytes overload below.
        /// </summary>
        public override bool UsesBufferPooling
        {
            get { return true; }
        }
        /// <summary>
        /// Same length rule and write order as ToBytes, but the buffer comes from pool.LeaseBytes
        /// instead of a new array.
        /// </summary>
        public override byte[] ToBytes(IByteBufferPool pool, ref int size)
        {
            int length = 10;
            if (AgentData != null) { length += AgentData.Length; }
            if (RezData != null) { length += RezData.Length; }
            if (InventoryData != null) { length += InventoryData.Length; }
            if (Header.AckList != null && Header.AckList.Length > 0) { length += Header.AckList.Length * 4 + 1; }
            // size reports the number of bytes this call writes, so callers can use it instead of
            // the length of the leased array.
            size = length;
            byte[] bytes = pool.LeaseBytes(length);
            int i = 0;
            Header.ToBytes(bytes, ref i);
            if (AgentData != null) { AgentData.ToBytes(bytes, ref i); }
            if (RezData != null) { RezData.ToBytes(bytes, ref i); }
            if (InventoryData != null) { InventoryData.ToBytes(bytes, ref i); }
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }
        /// <summary>
        /// Does not use the pool: it serializes through the unpooled ToBytesMultiple and reports
        /// each array's own length, so here sizes[0] always equals packets[0].Length.
        /// </summary>
        public override byte[][] ToBytesMultiple(IByteBufferPool pool, out int[] sizes)
        {
            var packets = ToBytesMultiple();
            sizes = new int[packets.Length];
            for (int i = 0; i < packets.Length; i ++)
            {
                sizes[i] = packets[i].Length;
            }
            return packets;
        }
        /// <summary>
        /// Builds a map with one key per block, each holding a one-element array with that block's
        /// field map, the same shape PacketFromOSD reads back.
        /// </summary>
        public override OSDMap PacketToOSD()
        {
            var _body = new OSDMap();
            var AgentDataBin = new OSDArray(1);
            // A null block still produces its key, as an array holding an empty map, so the map
            // always has all three keys.
            AgentDataBin.Add(AgentData != null ? AgentData.ToOSD() : new OSDMap());
            _body["AgentData"] = AgentDataBin;
            var RezDataBin = new OSDArray(1);
            RezDataBin.Add(RezData != null ? RezData.ToOSD() : new OSDMap());
            _body["RezData"] = RezDataBin;
            var InventoryDataBin = new OSDArray(1);
            InventoryDataBin.Add(InventoryData != null ? InventoryData.ToOSD() : new OSDMap());
            _body["InventoryData"] = InventoryDataBin;
            return _body;
        }
        /// <summary>
        /// Reads each block key independently and fills only the blocks it finds; missing keys
        /// leave the current block and its values unchanged.
        /// </summary>
        public override void PacketFromOSD(OSDMap _body)
        {
            OSD tmp;
            if(_body.TryGetValue("AgentData", out tmp))
            {
                // Skips the block when the value is not an array or is empty, instead of throwing.
                if (tmp is OSDArray __tmp1 && __tmp1.Count > 0)
                {
                    if (__tmp1[0] is OSDMap __tmp2)
                    {
                        // Only element 0 is used, and only if it is a map; further elements are
                        // ignored. A null block is created first, and FromOSD then overwrites only
                        // the fields present in the map.
                        if (AgentData == null) { AgentData = new AgentDataBlock(); }
                        AgentData.FromOSD(__tmp2);
                    }
                }
            }
            if(_body.TryGetValue("RezData", out tmp))
            {
                if (tmp is OSDArray __tmp3 && __tmp3.Count > 0)
                {
                    if (__tmp3[0] is OSDMap __tmp4)
                    {
                        if (RezData == null) { RezData = new RezDataBlock(); }
                        RezData.FromOSD(__tmp4);
                    }
                }
            }
            if(_body.TryGetValue("InventoryData", out tmp))
            {
                if (tmp is OSDArray __tmp5 && __tmp5.Count > 0)
                {
                    if (__tmp5[0] is OSDMap __tmp6)
                    {
                        if (InventoryData == null) { InventoryData = new InventoryDataBlock(); }
                        InventoryData.FromOSD(__tmp6);
                    }
                }
            }
        }
        /// <summary>
        /// Appends a right-aligned title line for each block, followed by that block's field lines;
        /// a null block still gets its title line but no fields.
        /// </summary>
        internal override void DecodePayload(ref System.Text.StringBuilder _result)
        {
            // The enum name, here "RezObject", forms the first part of the lookup keys each block
            // passes to PacketDecoder.TrySpecialDecode.
            var pktName = Type.ToString();
            _result.AppendFormat("{0,30}\n", "-- AgentData --");
            if(AgentData != null) { AgentData.DecodeBlock(pktName, "AgentData", ref _result); }
            _result.AppendFormat("{0,30}\n", "-- RezData --");
            if(RezData != null) { RezData.DecodeBlock(pktName, "RezData", ref _result); }
            _result.AppendFormat("{0,30}\n", "-- InventoryData --");
            if(InventoryData != null) { InventoryData.DecodeBlock(pktName, "InventoryData", ref _result); }
        }
        /// <summary>
        /// Three UUIDs of 16 bytes each, so the wire size is fixed at 48.
        /// </summary>
        public sealed class AgentDataBlock : PacketBlock
        {
            public UUID AgentID;
            public UUID SessionID;
            public UUID GroupID;
            public override int Length { get { return 48; } }
            public AgentDataBlock() { }
            public AgentDataBlock(byte[] bytes, ref int i) { FromBytes(bytes, ref i); }
            /// <summary>
            /// Reads the three UUIDs back to back. Any exception, such as running past the end of a
            /// short buffer, becomes MalformedDataException; i may already have been advanced past
            /// the fields read before the failure.
            /// </summary>
            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    AgentID.FromBytes(bytes, i); i += 16;
                    SessionID.FromBytes(bytes, i); i += 16;
                    GroupID.FromBytes(bytes, i); i += 16;
                }
                catch (Exception) { throw new MalformedDataException(); }
            }

            /// <summary>
            /// Writes the fields in the same order FromBytes reads them, each after an
            /// EnsureRemaining call given the offset, the 16 bytes about to be written and the
            /// field name.
            /// </summary>
            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "AgentID");
                AgentID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "SessionID");
                SessionID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "GroupID");
                GroupID.ToBytes(bytes, i); i += 16;
            }
            /// <summary>
            /// Field names become map keys, matching the keys FromOSD looks up.
            /// </summary>
            public OSDMap ToOSD()
            {
                return new OSDMap
                {
                    ["AgentID"] = OSD.FromUUID(AgentID),
                    ["SessionID"] = OSD.FromUUID(SessionID),
                    ["GroupID"] = OSD.FromUUID(GroupID)
                };
            }
            /// <summary>
            /// Updates only the keys present, so a partial map merges into the current values
            /// rather than resetting the others.
            /// </summary>
            public void FromOSD(OSDMap _map)
            {
                OSD tmp;
                if (_map.TryGetValue("AgentID", out tmp)) { AgentID = tmp.AsUUID(); }
                if (_map.TryGetValue("SessionID", out tmp)) { SessionID = tmp.AsUUID(); }
                if (_map.TryGetValue("GroupID", out tmp)) { GroupID = tmp.AsUUID(); }
            }
            /// <summary>
            /// For each field, builds a key such as "RezObject.AgentData.AgentID" and lets
            /// PacketDecoder.TrySpecialDecode render it. Otherwise it writes the field name
            /// right-aligned in 30 columns, the value left-aligned in 40 columns and the type name
            /// in brackets.
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                {
                    string _s1;
                    if(!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "AgentID", AgentID, out _s1)) {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "AgentID", AgentID, "UUID");
                    } else { _result.AppendLine(_s1); }
                }
                {
                    string _s1;
                    if(!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "SessionID", SessionID, out _s1)) {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SessionID", SessionID, "UUID");
                    } else { _result.AppendLine(_s1); }
                }
                {
                    string _s1;
                    if(!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "GroupID", GroupID, out _s1)) {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "GroupID", GroupID, "UUID");
                    } else { _result.AppendLine(_s1); }
                }
            }
        }
        /// <summary>
        /// Fixed 76 bytes: two UUIDs (32), two Vector3 values (24), four one-byte fields (4) and
        /// four 32-bit values (16).
        /// </summary>
        public sealed class RezDataBlock : PacketBlock
        {
            public UUID FromTaskID;
            public byte BypassRaycast;
            public Vector3 RayStart;
            public Vector3 RayEnd;
            public UUID RayTargetID;
            public bool RayEndIsIntersection;
            public bool RezSelected;
            public bool RemoveItem;
            public uint ItemFlags;
            public uint GroupMask;
            public uint EveryoneMask;
            public uint NextOwnerMask;
            public override int Length { get { return 76; } }
            public RezDataBlock() { }
            public RezDataBlock(byte[] bytes, ref int i) { FromBytes(bytes, ref i); }
            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    FromTaskID.FromBytes(bytes, i); i += 16;
                    // BypassRaycast is copied as a raw byte, while the three flags below are
                    // reduced to bools.
                    BypassRaycast = bytes[i++];
                    // Each Vector3 takes 12 bytes on the wire.
                    RayStart.FromBytes(bytes, i); i += 12;
                    RayEnd.FromBytes(bytes, i); i += 12;
                    RayTargetID.FromBytes(bytes, i); i += 16;
                    // Any non-zero byte reads as true, so a stored 2 becomes true and is written
                    // back as 1.
                    RayEndIsIntersection = (bytes[i++] != 0);
                    RezSelected = (bytes[i++] != 0);
                    RemoveItem = (bytes[i++] != 0);
                    // Little-endian: bytes 0x01 0x02 0x00 0x00 give 1 + (2 << 8) = 513. The sum is
                    // built as an int, and the cast keeps the 32-bit pattern.
                    ItemFlags = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    GroupMask = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    EveryoneMask = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    NextOwnerMask = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                }
                catch (Exception) { throw new MalformedDataException(); }
            }

            /// <summary>
            /// Mirrors FromBytes field for field, so the block always writes exactly the 76 bytes
            /// Length reports.
            /// </summary>
            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "FromTaskID");
                FromTaskID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, "BypassRaycast");
                bytes[i++] = BypassRaycast;
                GeneratedEnsure.EnsureRemaining(bytes, i, 12, "RayStart");
                RayStart.ToBytes(bytes, i); i += 12;
                GeneratedEnsure.EnsureRemaining(bytes, i, 12, "RayEnd");
                RayEnd.ToBytes(bytes, i); i += 12;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "RayTargetID");
                RayTargetID.ToBytes(bytes, i); i += 16;
                // Each bool takes one byte, 1 for true and 0 for false.
                bytes[i++] = (byte)(RayEndIsIntersection ? 1 : 0);
                bytes[i++] = (byte)(RezSelected ? 1 : 0);
                bytes[i++] = (byte)(RemoveItem ? 1 : 0);
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "ItemFlags");
                Utils.UIntToBytes(ItemFlags, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "GroupMask");
                Utils.UIntToBytes(GroupMask, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "EveryoneMask");
                Utils.UIntToBytes(EveryoneMask, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "NextOwnerMask");
                Utils.UIntToBytes(NextOwnerMask, bytes, i); i += 4;
            }
            /// <summary>
            /// The byte field is stored as an integer, while the flag and mask fields are stored as
            /// 4-byte binary from Utils.UIntToBytes, which is the form FromOSD decodes.
            /// </summary>
            public OSDMap ToOSD()
            {
                return new OSDMap
                {
                    ["FromTaskID"] = OSD.FromUUID(FromTaskID),
                    ["BypassRaycast"] = OSD.FromInteger(BypassRaycast),
                    ["RayStart"] = OSD.FromVector3(RayStart),
                    ["RayEnd"] = OSD.FromVector3(RayEnd),
                    ["RayTargetID"] = OSD.FromUUID(RayTargetID),
                    ["RayEndIsIntersection"] = OSD.FromBoolean(RayEndIsIntersection),
                    ["RezSelected"] = OSD.FromBoolean(RezSelected),
                    ["RemoveItem"] = OSD.FromBoolean(RemoveItem),
                    ["ItemFlags"] = OSD.FromBinary(Utils.UIntToBytes(ItemFlags)),
                    ["GroupMask"] = OSD.FromBinary(Utils.UIntToBytes(GroupMask)),
                    ["EveryoneMask"] = OSD.FromBinary(Utils.UIntToBytes(EveryoneMask)),
                    ["NextOwnerMask"] = OSD.FromBinary(Utils.UIntToBytes(NextOwnerMask))
                };
            }
            public void FromOSD(OSDMap _map)
            {
                OSD tmp;
                if (_map.TryGetValue("FromTaskID", out tmp)) { FromTaskID = tmp.AsUUID(); }
                // The integer is cut to its low 8 bits, so 300 becomes 44.
                if (_map.TryGetValue("BypassRaycast", out tmp)) { BypassRaycast = (byte)tmp.AsInteger(); }
                if (_map.TryGetValue("RayStart", out tmp)) { RayStart = tmp.AsVector3(); }
                if (_map.TryGetValue("RayEnd", out tmp)) { RayEnd = tmp.AsVector3(); }
                if (_map.TryGetValue("RayTargetID", out tmp)) { RayTargetID = tmp.AsUUID(); }
                if (_map.TryGetValue("RayEndIsIntersection", out tmp)) { RayEndIsIntersection = tmp.AsBoolean(); }
                if (_map.TryGetValue("RezSelected", out tmp)) { RezSelected = tmp.AsBoolean(); }
                if (_map.TryGetValue("RemoveItem", out tmp)) { RemoveItem = tmp.AsBoolean(); }
                // A present key whose binary is null or shorter than 4 bytes sets the field to 0,
                // unlike a missing key, which leaves it unchanged.
                if (_map.TryGetValue("ItemFlags", out tmp))
                {
                    var _b1 = tmp.AsBinary();
                    ItemFlags = _b1 != null && _b1.Length >= 4 ? Utils.BytesToUInt(_b1) : 0;
                }
                if (_map.TryGetValue("GroupMask", out tmp))
                {
                    var _b1 = tmp.AsBinary();
                    GroupMask = _b1 != null && _b1.Length >= 4 ? Utils.BytesToUInt(_b1) : 0;
                }
                if (_map.TryGetValue("EveryoneMask", out tmp))
                {
                    var _b1 = tmp.AsBinary();
                    EveryoneMask = _b1 != null && _b1.Length >= 4 ? Utils.BytesToUInt(_b1) : 0;
                }
                if (_map.TryGetValue("NextOwnerMask", out tmp))
                {
                    var _b1 = tmp.AsBinary();
                    NextOwnerMask = _b1 != null && _b1.Length >= 4 ? Utils.BytesToUInt(_b1) : 0;
                }
            }
            /// <summary>
            /// Same per-field pattern as the other blocks, with keys such as
            /// "RezObject.RezData.RayStart". Vectors and bools are formatted through their default
            /// string form.
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                {
                    string _s1;
                    if(!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "FromTaskID", FromTaskID, out _s1)) {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "FromTaskID", FromTaskID, "UUID");
                    } else { _result.AppendLine(_s1); }
                }
                {
                    string _s1;
                    if(!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "BypassRaycast", BypassRaycast, out _s1)) {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "BypassRaycast", BypassRaycast, "byte");
                    } else { _result.AppendLine(_s1); }
                }
                {
                    string _s1;
                    if(!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "RayStart", RayStart, out _s1)) {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "RayStart", RayStart, "Vector3");
                    } else { _result.AppendLine(_s1); }
                }
                {
                    string _s1;
                    if(!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "RayEnd", RayEnd, out _s1)) {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "RayEnd", RayEnd, "Vector3");
                    } else { _result.AppendLine(_s1); }
                }
                {
                    string _s1;
                    if(!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "RayTargetID", RayTargetID, out _s1)) {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "RayTargetID", RayTargetID, "UUID");
                    } else { _result.AppendLine(_s1); }
                }
                {
                    string _s1;
                    if(!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "RayEndIsIntersection", RayEndIsIntersection, out _s1)) {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "RayEndIsIntersection", RayEndIsIntersection, "bool");
                    } else { _result.AppendLine(_s1); }
                }
                {
                    string _s1;
                    if(!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "RezSelected", RezSelected, out _s1)) {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "RezSelected", RezSelected, "bool");
                    } else { _result.AppendLine(_s1); }
                }
                {
                    string _s1;
                    if(!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "RemoveItem", RemoveItem, out _s1)) {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "RemoveItem", RemoveItem, "bool");
                    } else { _result.AppendLine(_s1); }
                }
                {
                    string _s1;
                    if(!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "ItemFlags", ItemFlags, out _s1)) {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "ItemFlags", ItemFlags, "uint");
                    } else { _result.AppendLine(_s1); }
                }
                {
                    string _s1;
                    if(!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "GroupMask", GroupMask, out _s1)) {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "GroupMask", GroupMask, "uint");
                    } else { _result.AppendLine(_s1); }
                }
                {
                    string _s1;
                    if(!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "EveryoneMask", EveryoneMask, out _s1)) {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "EveryoneMask", EveryoneMask, "uint");
                    } else { _result.AppendLine(_s1); }
                }
                {
                    string _s1;
                    if(!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "NextOwnerMask", NextOwnerMask, out _s1)) {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "NextOwnerMask", NextOwnerMask, "uint");
                    } else { _result.AppendLine(_s1); }
                }
            }
        }
        /// <summary>
        /// A fixed 136-byte part (five UUIDs, five masks, group flag, transaction UUID, two type
        /// bytes, flags, sale type and price, date and CRC) plus the Name and Description byte
        /// fields, each with a one-byte length prefix.
        /// </summary>
        public sealed class InventoryDataBlock : PacketBlock
        {
            public UUID ItemID;
            public UUID FolderID;
            public UUID CreatorID;
            public UUID OwnerID;
            public UUID GroupID;
            public uint BaseMask;
            public uint OwnerMask;
            public uint GroupMask;
            public uint EveryoneMask;
            public uint NextOwnerMask;
            public bool GroupOwned;
            public UUID TransactionID;
            public sbyte Type;
            public sbyte InvType;
            public uint Flags;
            public byte SaleType;
            public int SalePrice;
            public byte[] Name;
            public byte[] Description;
            public int CreationDate;
            public uint CRC;
            /// <summary>
            /// For example, a 5-byte Name and a null Description give 136 + 1 + 5 + 1 + 0 = 143. A
            /// null field still counts its length byte, because ToBytes writes a 0 for it.
            /// </summary>
            public override int Length {
                get {
                    int length = 136;
                    length++;
                    if (Name != null) { length += Name.Length; }
                    length++;
                    if (Description != null) { length += Description.Length; }
                    return length;
                }
            }
            public InventoryDataBlock() { }
            public InventoryDataBlock(byte[] bytes, ref int i) { FromBytes(bytes, ref i); }
            /// <summary>
            /// Reads in the fixed wire order. Because Name and Description sit in the middle, the
            /// offsets of CreationDate and CRC depend on their lengths.
            /// </summary>
            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    ItemID.FromBytes(bytes, i); i += 16;
                    FolderID.FromBytes(bytes, i); i += 16;
                    CreatorID.FromBytes(bytes, i); i += 16;
                    OwnerID.FromBytes(bytes, i); i += 16;
                    GroupID.FromBytes(bytes, i); i += 16;
                    BaseMask = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    OwnerMask = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    GroupMask = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    EveryoneMask = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    NextOwnerMask = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    GroupOwned = (bytes[i++] != 0);
                    TransactionID.FromBytes(bytes, i); i += 16;
                    // The raw byte is reinterpreted as signed, so 0xFF reads as -1.
                    Type = (sbyte)bytes[i++];
                    InvType = (sbyte)bytes[i++];
                    Flags = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    SaleType = bytes[i++];
                    // Same little-endian assembly as the unsigned fields, cast to int, so a top
                    // byte of 0x80 or more gives a negative price.
                    SalePrice = (int)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    int fieldLength;
                    // A single length byte limits each field to 0–255 bytes. With a length byte of
                    // 3, three bytes are copied and i advances 4 in total.
                    fieldLength = bytes[i++];
                    if (fieldLength > 0)
                    {
                        Name = new byte[fieldLength];
                        Buffer.BlockCopy(bytes, i, Name, 0, fieldLength);
                        i += fieldLength;
                    }
                    else { Name = Array.Empty<byte>(); }
                    fieldLength = bytes[i++];
                    if (fieldLength > 0)
                    {
                        Description = new byte[fieldLength];
                        Buffer.BlockCopy(bytes, i, Description, 0, fieldLength);
                        i += fieldLength;
                    }
                    else { Description = Array.Empty<byte>(); }
                    // Read only after both variable fields, so its position shifts with the Name
                    // and Description lengths.
                    CreationDate = (int)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    CRC = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                }
                catch (Exception) { throw new MalformedDataException(); }
            }

            /// <summary>
            /// Writes in the same order FromBytes reads. Each multi-byte value goes through Utils
            /// helpers, and the EnsureRemaining calls receive the offset, the byte count and the
            /// field name.
            /// </summary>
            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "ItemID");
                ItemID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "FolderID");
                FolderID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "CreatorID");
                CreatorID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "OwnerID");
                OwnerID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "GroupID");
                GroupID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "BaseMask");
                Utils.UIntToBytes(BaseMask, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "OwnerMask");
                Utils.UIntToBytes(OwnerMask, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "GroupMask");
                Utils.UIntToBytes(GroupMask, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "EveryoneMask");
                Utils.UIntToBytes(EveryoneMask, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "NextOwnerMask");
                Utils.UIntToBytes(NextOwnerMask, bytes, i); i += 4;
                bytes[i++] = (byte)(GroupOwned ? 1 : 0);
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "TransactionID");
                TransactionID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, "Type");
                bytes[i++] = (byte)Type;
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, "InvType");
                bytes[i++] = (byte)InvType;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "Flags");
                Utils.UIntToBytes(Flags, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, "SaleType");
                bytes[i++] = SaleType;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "SalePrice");
                // SalePrice and CreationDate are signed and go through IntToBytes; the unsigned
                // masks use UIntToBytes.
                Utils.IntToBytes(SalePrice, bytes, i); i += 4;
                // A null Name is written as a single 0 length byte, so reading it back gives an
                // empty array rather than null.
                if (Name != null)
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1 + Name.Length, "Name");
                    // The prefix is the low byte of the array length, matching the one-byte length
                    // that FromBytes reads.
                    bytes[i++] = (byte)Name.Length;
                    Buffer.BlockCopy(Name, 0, bytes, i, Name.Length);
                    i += Name.Length;
                }
                else
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1, "Name");
                    bytes[i++] = 0;
                }
                if (Description != null)
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1 + Description.Length, "Description");
                    bytes[i++] = (byte)Description.Length;
                    Buffer.BlockCopy(Description, 0, bytes, i, Description.Length);
                    i += Description.Length;
                }
                else
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1, "Description");
                    bytes[i++] = 0;
                }
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "CreationDate");
                Utils.IntToBytes(CreationDate, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "CRC");
                Utils.UIntToBytes(CRC, bytes, i); i += 4;
            }
            /// <summary>
            /// Masks, Flags and CRC are stored as 4-byte binary, and the type bytes and price as
            /// integers. Name and Description are always binary, empty when null.
            /// </summary>
            public OSDMap ToOSD()
            {
                return new OSDMap
                {
                    ["ItemID"] = OSD.FromUUID(ItemID),
                    ["FolderID"] = OSD.FromUUID(FolderID),
                    ["CreatorID"] = OSD.FromUUID(CreatorID),
                    ["OwnerID"] = OSD.FromUUID(OwnerID),
                    ["GroupID"] = OSD.FromUUID(GroupID),
                    ["BaseMask"] = OSD.FromBinary(Utils.UIntToBytes(BaseMask)),
                    ["OwnerMask"] = OSD.FromBinary(Utils.UIntToBytes(OwnerMask)),
                    ["GroupMask"] = OSD.FromBinary(Utils.UIntToBytes(GroupMask)),
                    ["EveryoneMask"] = OSD.FromBinary(Utils.UIntToBytes(EveryoneMask)),
                    ["NextOwnerMask"] = OSD.FromBinary(Utils.UIntToBytes(NextOwnerMask)),
                    ["GroupOwned"] = OSD.FromBoolean(GroupOwned),
                    ["TransactionID"] = OSD.FromUUID(TransactionID),
                    ["Type"] = OSD.FromInteger(Type),
                    ["InvType"] = OSD.FromInteger(InvType),
                    ["Flags"] = OSD.FromBinary(Utils.UIntToBytes(Flags)),
                    ["SaleType"] = OSD.FromInteger(SaleType),
                    ["SalePrice"] = OSD.FromInteger(SalePrice),
                    ["Name"] = Name != null ? OSD.FromBinary(Name) : OSD.FromBinary(Array.Empty<byte>()),
                    ["Description"] = Description != null ? OSD.FromBinary(Description) : OSD.FromBinary(Array.Empty<byte>()),
                    ["CreationDate"] = OSD.FromInteger(CreationDate),
                    ["CRC"] = OSD.FromBinary(Utils.UIntToBytes(CRC))
                };
            }
            /// <summary>
            /// Only present keys are applied. Binary masks shorter than 4 bytes become 0, and
            /// integer fields are narrowed by casting.
            /// </summary>
            public void FromOSD(OSDMap _map)
            {
                OSD tmp;
                if (_map.TryGetValue("ItemID", out tmp)) { ItemID = tmp.AsUUID(); }
                if (_map.TryGetValue("FolderID", out tmp)) { FolderID = tmp.AsUUID(); }
                if (_map.TryGetValue("CreatorID", out tmp)) { CreatorID = tmp.AsUUID(); }
                if (_map.TryGetValue("OwnerID", out tmp)) { OwnerID = tmp.AsUUID(); }
                if (_map.TryGetValue("GroupID", out tmp)) { GroupID = tmp.AsUUID(); }
                if (_map.TryGetValue("BaseMask", out tmp))
                {
                    var _b1 = tmp.AsBinary();
                    BaseMask = _b1 != null && _b1.Length >= 4 ? Utils.BytesToUInt(_b1) : 0;
                }
                if (_map.TryGetValue("OwnerMask", out tmp))
                {
                    var _b1 = tmp.AsBinary();
                    OwnerMask = _b1 != null && _b1.Length >= 4 ? Utils.BytesToUInt(_b1) : 0;
                }
                if (_map.TryGetValue("GroupMask", out tmp))
                {
                    var _b1 = tmp.AsBinary();
                    GroupMask = _b1 != null && _b1.Length >= 4 ? Utils.BytesToUInt(_b1) : 0;
                }
                if (_map.TryGetValue("EveryoneMask", out tmp))
                {
                    var _b1 = tmp.AsBinary();
                    EveryoneMask = _b1 != null && _b1.Length >= 4 ? Utils.BytesToUInt(_b1) : 0;
                }
                if (_map.TryGetValue("NextOwnerMask", out tmp))
                {
                    var _b1 = tmp.AsBinary();
                    NextOwnerMask = _b1 != null && _b1.Length >= 4 ? Utils.BytesToUInt(_b1) : 0;
                }
                if (_map.TryGetValue("GroupOwned", out tmp)) { GroupOwned = tmp.AsBoolean(); }
                if (_map.TryGetValue("TransactionID", out tmp)) { TransactionID = tmp.AsUUID(); }
                // Narrowing to sbyte keeps the low 8 bits, so 200 becomes -56.
                if (_map.TryGetValue("Type", out tmp)) { Type = (sbyte)tmp.AsInteger(); }
                if (_map.TryGetValue("InvType", out tmp)) { InvType = (sbyte)tmp.AsInteger(); }
                if (_map.TryGetValue("Flags", out tmp))
                {
                    var _b1 = tmp.AsBinary();
                    Flags = _b1 != null && _b1.Length >= 4 ? Utils.BytesToUInt(_b1) : 0;
                }
                // SaleType keeps only the low 8 bits, so 256 becomes 0.
                if (_map.TryGetValue("SaleType", out tmp)) { SaleType = (byte)tmp.AsInteger(); }
                if (_map.TryGetValue("SalePrice", out tmp)) { SalePrice = tmp.AsInteger(); }
                // Accepts either form: a string value is converted with Utils.StringToBytes, and
                // anything else is read as binary, with null turned into an empty array.
                if (_map.TryGetValue("Name", out tmp))
                {
                    Name = tmp.Type != OSDType.String
                        ? tmp.AsBinary() ?? Array.Empty<byte>()
                        : Utils.StringToBytes(tmp.AsString());
                }
                if (_map.TryGetValue("Description", out tmp))
                {
                    Description = tmp.Type != OSDType.String
                        ? tmp.AsBinary() ?? Array.Empty<byte>()
                        : Utils.StringToBytes(tmp.AsString());
                }
                if (_map.TryGetValue("CreationDate", out tmp)) { CreationDate = tmp.AsInteger(); }
                if (_map.TryGetValue("CRC", out tmp))
                {
                    var _b1 = tmp.AsBinary();
                    CRC = _b1 != null && _b1.Length >= 4 ? Utils.BytesToUInt(_b1) : 0;
                }
            }
            /// <summary>
            /// Same pattern as the other blocks, but Name and Description are shown as text through
            /// Utils.BytesToString, with null treated as empty, while the raw arrays are what
            /// TrySpecialDecode receives.
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                {
                    string _s1;
                    if(!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "ItemID", ItemID, out _s1)) {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "ItemID", ItemID, "UUID");
                    } else { _result.AppendLine(_s1); }
                }
                {
                    string _s1;
                    if(!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "FolderID", FolderID, out _s1)) {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "FolderID", FolderID, "UUID");
                    } else { _result.AppendLine(_s1); }
                }
                {
                    string _s1;
                    if(!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "CreatorID", CreatorID, out _s1)) {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "CreatorID", CreatorID, "UUID");
                    } else { _result.AppendLine(_s1); }
                }
                {
                    string _s1;
                    if(!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "OwnerID", OwnerID, out _s1)) {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "OwnerID", OwnerID, "UUID");
                    } else { _result.AppendLine(_s1); }
                }
                {
                    string _s1;
                    if(!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "GroupID", GroupID, out _s1)) {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "GroupID", GroupID, "UUID");
                    } else { _result.AppendLine(_s1); }
                }
                {
                    string _s1;
                    if(!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "BaseMask", BaseMask, out _s1)) {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "BaseMask", BaseMask, "uint");
                    } else { _result.AppendLine(_s1); }
                }
                {
                    string _s1;
                    if(!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "OwnerMask", OwnerMask, out _s1)) {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "OwnerMask", OwnerMask, "uint");
                    } else { _result.AppendLine(_s1); }
                }
                {
                    string _s1;
                    if(!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "GroupMask", GroupMask, out _s1)) {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "GroupMask", GroupMask, "uint");
                    } else { _result.AppendLine(_s1); }
                }
                {
                    string _s1;
                    if(!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "EveryoneMask", EveryoneMask, out _s1)) {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "EveryoneMask", EveryoneMask, "uint");
                    } else { _result.AppendLine(_s1); }
                }
                {
                    string _s1;
                    if(!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "NextOwnerMask", NextOwnerMask, out _s1)) {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "NextOwnerMask", NextOwnerMask, "uint");
                    } else { _result.AppendLine(_s1); }
                }
                {
                    string _s1;
                    if(!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "GroupOwned", GroupOwned, out _s1)) {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "GroupOwned", GroupOwned, "bool");
                    } else { _result.AppendLine(_s1); }
                }
                {
                    string _s1;
                    if(!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "TransactionID", TransactionID, out _s1)) {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "TransactionID", TransactionID, "UUID");
                    } else { _result.AppendLine(_s1); }
                }
                {
                    string _s1;
                    if(!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "Type", Type, out _s1)) {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Type", Type, "sbyte");
                    } else { _result.AppendLine(_s1); }
                }
                {
                    string _s1;
                    if(!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "InvType", InvType, out _s1)) {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "InvType", InvType, "sbyte");
                    } else { _result.AppendLine(_s1); }
                }
                {
                    string _s1;
                    if(!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "Flags", Flags, out _s1)) {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Flags", Flags, "uint");
                    } else { _result.AppendLine(_s1); }
                }
                {
                    string _s1;
                    if(!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "SaleType", SaleType, out _s1)) {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SaleType", SaleType, "byte");
                    } else { _result.AppendLine(_s1); }
                }
                {
                    string _s1;
                    if(!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "SalePrice", SalePrice, out _s1)) {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SalePrice", SalePrice, "int");
                    } else { _result.AppendLine(_s1); }
                }
                {
                    string _s1;
                    // The key passed is "RezObject.InventoryData.Name" with the raw byte array;
                    // the text form below is only the fallback.
                    if(!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "Name", Name, out _s1)) {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Name", Utils.BytesToString(Name ?? Array.Empty<byte>()), "String");
                    } else { _result.AppendLine(_s1); }
                }
                {
                    string _s1;
                    if(!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "Description", Description, out _s1)) {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Description", Utils.BytesToString(Description ?? Array.Empty<byte>()), "String");
                    } else { _result.AppendLine(_s1); }
                }
                {
                    string _s1;
                    if(!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "CreationDate", CreationDate, out _s1)) {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "CreationDate", CreationDate, "int");
                    } else { _result.AppendLine(_s1); }
                }
                {
                    string _s1;
                    // CRC is printed as a plain unsigned number; nothing here checks it against
                    // the block's contents.
                    if(!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + "." + "CRC", CRC, out _s1)) {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "CRC", CRC, "uint");
                    } else { _result.AppendLine(_s1); }
                }
            }
        }
    }
}
