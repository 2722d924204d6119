/*
 * Builds, parses and prints one ObjectAdd message made of two fixed, single-instance blocks: an
 * AgentData block of three UUIDs and an ObjectData block of shape, raycast and placement fields.
 * Incoming wire data goes through FromBytes, which reads the header, can zero-decode the payload
 * into a caller buffer, and then lets each block read its fields in a fixed order from a shared
 * index. Outgoing data goes through ToBytes, which sizes the buffer from the block sizes plus the
 * acknowledgement trailer and writes the header, the blocks and the acks in that order.
 * PacketToOSD and PacketFromOSD map the same two blocks to and from structured-data maps, and
 * DecodePayload renders them as aligned text. Fields carry no tags on the wire, so each block's
 * FromBytes and ToBytes must keep the same field order.
 */
using System;
using System.Text;
using System.Collections.Generic;
using LibreMetaverse;
using LibreMetaverse.StructuredData;
using LibreMetaverse.Interfaces;
namespace LibreMetaverse.Packets
{
    ///<exclude/>
    public sealed class ObjectAddPacket : Packet
    {
        #region Fields
        /// <summary>
        /// Single AgentData block. ToBytes, PacketToOSD and DecodePayload accept it being null,
        /// while the FromBytes and FromOSD paths create it when needed.
        /// </summary>
        public AgentDataBlock AgentData;
        /// <summary>
        /// Single ObjectData block. A null value drops its 96 bytes from both Length and the
        /// ToBytes output.
        /// </summary>
        public ObjectDataBlock ObjectData;
        #endregion
        /// <summary>
        /// Serialized size without the acknowledgement trailer: a fixed 8 bytes counted for the
        /// header plus each present block's fixed size. With both blocks present this is 8 + 48 +
        /// 96 = 152.
        /// </summary>
        public override int Length
        {
            get
            {
                int length = 8;
                if (AgentData != null) { length += AgentData.Length; }
                if (ObjectData != null) { length += ObjectData.Length; }
                return length;
            }

        }
        #region Constructors
        /// <summary>
        /// Sets up a medium-frequency, reliable, zero-coded header with ID 1 and creates both
        /// blocks, so fields can be assigned directly after construction. The parsing constructors
        /// chain here first, so FromBytes finds non-null blocks when called from them.
        /// </summary>
        public ObjectAddPacket()
        {
            // Both blocks appear exactly once, so no per-block count byte is read or written.
            HasVariableBlocks = false;
            Type = PacketType.ObjectAdd;
            Header = new Header();
            Header.Frequency = PacketFrequency.Medium;
            Header.ID = 1;
            Header.Reliable = true;
            Header.Zerocoded = true;

            AgentData = new AgentDataBlock();
            ObjectData = new ObjectDataBlock();
        }

        /// <summary>
        /// Parses a complete packet starting at i, header included. No zero buffer is passed, so a
        /// payload flagged as zero-coded is read without being decoded.
        /// </summary>
        public ObjectAddPacket(byte[] bytes, ref int i)
            : this()
        {
            // bytes.Length - 1 is the last valid index; FromBytes treats packetEnd as an inclusive
            // end.
            int packetEnd = bytes.Length - 1;
            FromBytes(bytes, ref i, ref packetEnd, null);
        }

        /// <summary>
        /// For callers that have already parsed the header: the given header replaces the default
        /// one, and i must point at the first AgentData byte.
        /// </summary>
        public ObjectAddPacket(Header head, byte[] bytes, ref int i)
            : this()
        {
            int packetEnd = bytes.Length - 1;
            FromBytes(head, bytes, ref i, ref packetEnd);
        }

        #endregion Constructors

#region Packing Functions

        #region Bytes to Packet
        /// <summary>
        /// Reads the header and then both blocks in wire order, advancing i past each one. When the
        /// header reports zero coding and a zeroBuffer is supplied, the payload is first expanded
        /// into that buffer, and all block reads come from it.
        /// </summary>
        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
        {
            // Header.FromBytes advances i past the header and receives packetEnd by reference, so
            // it can change it.
            this.Header.FromBytes(bytes, ref i, ref packetEnd);
            if (Header.Zerocoded && zeroBuffer != null)
            {
                // packetEnd + 1 turns the inclusive end index into a length, and the trailing
                // minus one turns ZeroDecode's result back into an inclusive end. For example,
                // packetEnd 99 passes a length of 100, and a decoded length of 180 gives a
                // packetEnd of 179.
                packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;
                // From here on, the local bytes refers to zeroBuffer. i is not reset, so the block
                // reads start in zeroBuffer at the offset the header parse reached.
                bytes = zeroBuffer;
            }
            // Blocks are created only when null, so a reused packet instance keeps its block
            // objects and has their fields overwritten.
            if (AgentData == null) { AgentData = new AgentDataBlock(); }
            AgentData.FromBytes(bytes, ref i);
            if (ObjectData == null) { ObjectData = new ObjectDataBlock(); }
            ObjectData.FromBytes(bytes, ref i);
        }

        /// <summary>
        /// No header parsing or zero decoding happens in this overload, and packetEnd is accepted
        /// but not read. bytes must already hold plain payload starting at i.
        /// </summary>
        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            // Replaces the constructor's default header, so the zero-coding and reliability flags
            // now come from the caller's header.
            Header = header;
            if (AgentData == null) { AgentData = new AgentDataBlock(); }
            AgentData.FromBytes(bytes, ref i);
            if (ObjectData == null) { ObjectData = new ObjectDataBlock(); }
            ObjectData.FromBytes(bytes, ref i);
        }

        #endregion Bytes to Packet

        #region Packet to Bytes
        /// <summary>
        /// Allocates an array of exactly the needed size and writes the header, AgentData,
        /// ObjectData and, when present, the acknowledgement list in that order. With three acks
        /// the array is 152 + 3 * 4 + 1 = 165 bytes.
        /// </summary>
        public override byte[] ToBytes()
        {
            // Repeats the Length arithmetic. Both must agree, or the writes below will run past
            // the array or leave its end unfilled.
            int length = 8;
            if (AgentData != null) { length += AgentData.Length; }
            if (ObjectData != null) { length += ObjectData.Length; }
            // Each ack adds 4 bytes, plus one count byte for the list. A null or empty list adds
            // nothing.
            if (Header.AckList != null && Header.AckList.Length > 0) { length += Header.AckList.Length * 4 + 1; }
            byte[] bytes = new byte[length];
            int i = 0;
            // Header.ToBytes advances i past the header bytes it writes, so the block writes begin
            // right after them.
            Header.ToBytes(bytes, ref i);
            // A null block is skipped entirely, so the following block moves forward and the
            // packet is shorter.
            if (AgentData != null) { AgentData.ToBytes(bytes, ref i); }
            if (ObjectData != null) { ObjectData.ToBytes(bytes, ref i); }
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        /// <summary>
        /// No splitting is done: the result is always a one-element array holding the output of
        /// ToBytes.
        /// </summary>
        public override byte[][] ToBytesMultiple()
        {
            return new byte[][] { ToBytes() };
        }

        /// <summary>
        /// Tells callers that the pooled ToBytes overload below is available for this packet type.
        /// </summary>
        public override bool UsesBufferPooling => true;

        /// <summary>
        /// Pooled form of ToBytes. It computes the same length, reports it through size, leases a
        /// buffer for that length from pool and writes the same layout into it. This method writes
        /// only the first size bytes of the returned array.
        /// </summary>
        public override byte[] ToBytes(IByteBufferPool pool, ref int size)
        {
            int length = 8;
            if (AgentData != null) { length += AgentData.Length; }
            if (ObjectData != null) { length += ObjectData.Length; }
            if (Header.AckList != null && Header.AckList.Length > 0)
            {
                length += Header.AckList.Length * 4 + 1;
            }
            // size is set before leasing, so callers know how many bytes are meaningful whatever
            // the leased array's length.
            size = length;
            byte[] bytes = pool.LeaseBytes(length);
            int i = 0;
            Header.ToBytes(bytes, ref i);
            if (AgentData != null) { AgentData.ToBytes(bytes, ref i); }
            if (ObjectData != null) { ObjectData.ToBytes(bytes, ref i); }
            if (Header.AckList != null && Header.AckList.Length > 0)
            {
                Header.AcksToBytes(bytes, ref i);
            }
            return bytes;
        }

        /// <summary>
        /// The pool parameter is not used here. The array comes from the allocating ToBytes, so
        /// each entry in sizes equals that array's full length, for example 152 with no acks.
        /// </summary>
        public override byte[][] ToBytesMultiple(IByteBufferPool pool, out int[] sizes)
        {
            byte[][] arr = ToBytesMultiple();
            sizes = new int[arr.Length];
            for (int x = 0; x < arr.Length; x++) { sizes[x] = arr[x].Length; }
            return arr;
        }

        /// <summary>
        /// Converts the packet to a map keyed by block name, with each block held in a one-element
        /// array. A null block is written as an empty map rather than left out, so both keys are
        /// always present.
        /// </summary>
        public override OSDMap PacketToOSD()
        {
            OSDMap body = new OSDMap();
            
            OSDArray AgentDataArray = new OSDArray(1);
            AgentDataArray.Add(AgentData != null ? AgentData.ToOSD() : new OSDMap());
            
            body["AgentData"] = AgentDataArray;
            
            OSDArray ObjectDataArray = new OSDArray(1);
            ObjectDataArray.Add(ObjectData != null ? ObjectData.ToOSD() : new OSDMap());
            
            body["ObjectData"] = ObjectDataArray;
            
            return body;
        }

        #endregion Packet to Bytes

#endregion Packing Functions

#region Block Accessors

        /// <summary>
        /// Fills the blocks from a map shaped like the PacketToOSD output. Each block is read only
        /// from the first array element, and only when that element is a map. A missing key, a
        /// non-array value or an empty array leaves the current block unchanged. Null blocks are
        /// created before being filled.
        /// </summary>
        public override void PacketFromOSD(OSDMap _body)
        {
            OSD block;
            if (_body.TryGetValue("AgentData", out block) && block is OSDArray AgentDataArray && AgentDataArray.Count > 0)
                if (AgentDataArray[0] is OSDMap AgentDataItem)
                {
                    if (AgentData == null) { AgentData = new AgentDataBlock(); }
                    AgentData.FromOSD(AgentDataItem);
                }
            if (_body.TryGetValue("ObjectData", out block) && block is OSDArray ObjectDataArray && ObjectDataArray.Count > 0)
                if (ObjectDataArray[0] is OSDMap ObjectDataItem)
                {
                    if (ObjectData == null) { ObjectData = new ObjectDataBlock(); }
                    ObjectData.FromOSD(ObjectDataItem);
                }
        }

        #endregion Block Accessors

        /// <summary>
        /// Appends a readable dump: a right-aligned heading for each block, then one line per
        /// field. The heading is printed even when the block is null, in which case nothing follows
        /// it.
        /// </summary>
        internal override void DecodePayload(ref StringBuilder _result)
        {
            // The packet type name becomes the first part of every special-decode key, for example
            // ObjectAdd.ObjectData.PCode.
            var _pktName = Type.ToString();
    
            // {0,30} pads the heading on the left to 30 characters, so it lines up with the field
            // names printed below it.
            _result.AppendFormat("{0,30}\n", "-- AgentData --");
            if (AgentData != null)
            {
                // nameof keeps the block label in the decode key in step with the field name.
                AgentData.DecodeBlock(_pktName, nameof(AgentData), ref _result);
            }

            _result.AppendFormat("{0,30}\n", "-- ObjectData --");
            if (ObjectData != null)
            {
                ObjectData.DecodeBlock(_pktName, nameof(ObjectData), ref _result);
            }
        }

        #region Subclasses

        #region AgentDataBlock
        /// <summary>
        /// Fixed 48-byte block of three 16-byte UUIDs, read and written in the order AgentID,
        /// SessionID, GroupID.
        /// </summary>
        public sealed class AgentDataBlock : PacketBlock
        {
            #region Fields
            /// <summary>
            /// Each UUID here takes 16 bytes on the wire.
            /// </summary>
            public UUID AgentID;
            public UUID SessionID;
            public UUID GroupID;
            #endregion

            /// <summary>
            /// Constant because every field is a fixed-size UUID: 3 * 16 = 48.
            /// </summary>
            public override int Length
            {
                get
                {
                    return 48;

                }
            }

            #region Constructors
            /// <summary>
            /// Leaves all three UUIDs at their default value until FromBytes or FromOSD fills them.
            /// </summary>
            public AgentDataBlock() { }
            #endregion

            /// <summary>
            /// Builds the block and parses it from bytes at i, advancing i by 48. Parse errors
            /// surface as MalformedDataException from FromBytes.
            /// </summary>
            public AgentDataBlock(byte[] bytes, ref int i)
            {
                FromBytes(bytes, ref i);
            }

#region Packing Functions

            /// <summary>
            /// Reads three UUIDs from consecutive 16-byte slices. Any exception during parsing,
            /// such as running past the end of a short array, is replaced by
            /// MalformedDataException. Fields read before the failure keep their new values, and i
            /// has already moved past them.
            /// </summary>
            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    // The UUID constructor takes i by value, so i is advanced by hand after each
                    // read.
                    AgentID = new UUID(bytes, i); i += 16;
                    SessionID = new UUID(bytes, i); i += 16;
                    GroupID = new UUID(bytes, i); i += 16;
                }
                catch (Exception)
                {
                    // The original exception is dropped, so callers learn only that the block
                    // could not be parsed.
                    throw new MalformedDataException();
                }
            }

            /// <summary>
            /// Writes the three UUIDs in the order FromBytes reads them. Before each write,
            /// EnsureRemaining checks that 16 bytes remain from i and names the field it guards.
            /// </summary>
            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, nameof(AgentID));
                AgentID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, nameof(SessionID));
                SessionID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, nameof(GroupID));
                GroupID.ToBytes(bytes, i); i += 16;
            }
            #endregion Packing Functions

            /// <summary>
            /// Maps each UUID under its field name; FromOSD reads back the same keys.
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
            /// Only keys present in the map overwrite a field. Absent keys leave the current value,
            /// so a partial map updates the block in place.
            /// </summary>
            public void FromOSD(OSDMap _map)
            {
                OSD field;
                if (_map.TryGetValue("AgentID", out field))
                     AgentID = field.AsUUID();
                if (_map.TryGetValue("SessionID", out field))
                     SessionID = field.AsUUID();
                if (_map.TryGetValue("GroupID", out field))
                     GroupID = field.AsUUID();
            }

            /// <summary>
            /// Writes one line per field. PacketDecoder first gets a chance to supply custom text
            /// under the key packet.block.field. Otherwise the fallback line holds the name
            /// right-aligned to 30 characters, the value left-aligned in 40 characters, and the
            /// type name in brackets.
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                // AgentID
                string AgentIDD;
                // On success, TrySpecialDecode supplies the whole line, so no name or type tag is
                // added around it.
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.AgentID", AgentID, out AgentIDD))
                    _result.AppendLine(AgentIDD);
                else
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "AgentID", AgentID, "UUID");

                // SessionID
                string SessionIDD;
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.SessionID", SessionID, out SessionIDD))
                    _result.AppendLine(SessionIDD);
                else
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SessionID", SessionID, "UUID");

                // GroupID
                string GroupIDD;
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.GroupID", GroupID, out GroupIDD))
                    _result.AppendLine(GroupIDD);
                else
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "GroupID", GroupID, "UUID");
            }
        }
        #endregion

        #region ObjectDataBlock
        /// <summary>
        /// Fixed 96-byte block describing the object to create. Its layout is defined only by the
        /// sequence in FromBytes and ToBytes, so reordering or resizing one field shifts every
        /// field after it.
        /// </summary>
        public sealed class ObjectDataBlock : PacketBlock
        {
            #region Fields
            public byte PCode;
            public byte Material;
            /// <summary>
            /// Four-byte flag word kept as uint. It is read low byte first and carried in OSD as
            /// binary.
            /// </summary>
            public uint AddFlags;
            public byte PathCurve;
            public byte ProfileCurve;
            /// <summary>
            /// Two-byte fields such as this one are stored low byte first on the wire.
            /// </summary>
            public ushort PathBegin;
            public ushort PathEnd;
            public byte PathScaleX;
            public byte PathScaleY;
            public byte PathShearX;
            public byte PathShearY;
            /// <summary>
            /// Signed single-byte fields keep their bit pattern through the byte and sbyte casts,
            /// so -1 travels as 0xFF.
            /// </summary>
            public sbyte PathTwist;
            public sbyte PathTwistBegin;
            public sbyte PathRadiusOffset;
            public sbyte PathTaperX;
            public sbyte PathTaperY;
            public byte PathRevolutions;
            public sbyte PathSkew;
            public ushort ProfileBegin;
            public ushort ProfileEnd;
            public ushort ProfileHollow;
            public byte BypassRaycast;
            public Vector3 RayStart;
            public Vector3 RayEnd;
            public UUID RayTargetID;
            public byte RayEndIsIntersection;
            public Vector3 Scale;
            /// <summary>
            /// Takes 12 bytes on the wire, three components' worth, although ToOSD writes all four
            /// components.
            /// </summary>
            public Quaternion Rotation;
            public byte State;
            #endregion

            /// <summary>
            /// Sum of the field sizes in wire order. PCode, Material and AddFlags take 6 bytes, and
            /// the path and profile fields up to ProfileHollow take 23 more, reaching 29.
            /// BypassRaycast adds 1, the two ray vectors add 24, RayTargetID adds 16 and the
            /// intersection flag adds 1, reaching 71. Scale and Rotation add 12 each and State adds
            /// 1, for a total of 96.
            /// </summary>
            public override int Length
            {
                get
                {
                    return 96;

                }
            }

            #region Constructors
            /// <summary>
            /// All fields start at their default values; nothing here supplies shape defaults
            /// before ToBytes.
            /// </summary>
            public ObjectDataBlock() { }
            #endregion

            /// <summary>
            /// Builds the block and parses it in one step, advancing i by 96.
            /// </summary>
            public ObjectDataBlock(byte[] bytes, ref int i)
            {
                FromBytes(bytes, ref i);
            }

#region Packing Functions

            /// <summary>
            /// Reads every field in the fixed wire order, advancing i by 96 in total. Any
            /// exception, such as indexing past the end of a short array, becomes
            /// MalformedDataException, and the fields read so far stay set.
            /// </summary>
            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    PCode = bytes[i++];
                    Material = bytes[i++];
                    // Little-endian assembly: byte k is shifted left by 8 * k. The top byte is
                    // cast to uint before its shift, so a value of 0x80 or more does not land in
                    // the int sign bit. For example, bytes 01 02 00 80 give 0x80000201.
                    AddFlags = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16)) + ((uint)bytes[i++] << 24);
                    PathCurve = bytes[i++];
                    ProfileCurve = bytes[i++];
                    // Two-byte little-endian value: bytes 2C 01 give 0x012C = 300.
                    PathBegin = (ushort)(bytes[i++] + (bytes[i++] << 8));
                    PathEnd = (ushort)(bytes[i++] + (bytes[i++] << 8));
                    PathScaleX = bytes[i++];
                    PathScaleY = bytes[i++];
                    PathShearX = bytes[i++];
                    PathShearY = bytes[i++];
                    // The raw byte is reinterpreted as signed, so 0xFF reads as -1 and 0x80 as
                    // -128.
                    PathTwist = (sbyte)(bytes[i++]);
                    PathTwistBegin = (sbyte)(bytes[i++]);
                    PathRadiusOffset = (sbyte)(bytes[i++]);
                    PathTaperX = (sbyte)(bytes[i++]);
                    PathTaperY = (sbyte)(bytes[i++]);
                    PathRevolutions = bytes[i++];
                    PathSkew = (sbyte)(bytes[i++]);
                    ProfileBegin = (ushort)(bytes[i++] + (bytes[i++] << 8));
                    ProfileEnd = (ushort)(bytes[i++] + (bytes[i++] << 8));
                    ProfileHollow = (ushort)(bytes[i++] + (bytes[i++] << 8));
                    BypassRaycast = bytes[i++];
                    // Each vector takes 12 bytes, three 4-byte components.
                    RayStart = new Vector3(bytes, i); i += 12;
                    RayEnd = new Vector3(bytes, i); i += 12;
                    RayTargetID = new UUID(bytes, i); i += 16;
                    RayEndIsIntersection = bytes[i++];
                    Scale = new Vector3(bytes, i); i += 12;
                    // Only 12 bytes are consumed here; the true argument selects the constructor
                    // form that takes three stored components.
                    Rotation = new Quaternion(bytes, i, true); i += 12;
                    // State is the last byte, ending exactly 96 bytes after the block start.
                    State = bytes[i++];
                }
                catch (Exception)
                {
                    // Callers see only that the block was malformed, not which field failed.
                    throw new MalformedDataException();
                }
            }

            /// <summary>
            /// Writes the fields in exactly the order FromBytes reads them. Each EnsureRemaining
            /// call checks, before the write it guards, that the array has room for that field's
            /// size from i, and names the field.
            /// </summary>
            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, nameof(PCode));
                bytes[i++] = PCode;
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, nameof(Material));
                bytes[i++] = Material;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, nameof(AddFlags));
                // Utils.UIntToBytes fills four bytes at i but does not move i, hence the separate
                // i += 4.
                Utils.UIntToBytes(AddFlags, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, nameof(PathCurve));
                bytes[i++] = PathCurve;
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, nameof(ProfileCurve));
                bytes[i++] = ProfileCurve;
                GeneratedEnsure.EnsureRemaining(bytes, i, 2, nameof(PathBegin));
                // Low byte first, then high byte, matching the reader: 300 is written as 44 and
                // then 1. The % 256 keeps each part within byte range before the cast.
                bytes[i++] = (byte)(PathBegin % 256);
                bytes[i++] = (byte)((PathBegin >> 8) % 256);
                GeneratedEnsure.EnsureRemaining(bytes, i, 2, nameof(PathEnd));
                bytes[i++] = (byte)(PathEnd % 256);
                bytes[i++] = (byte)((PathEnd >> 8) % 256);
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, nameof(PathScaleX));
                bytes[i++] = PathScaleX;
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, nameof(PathScaleY));
                bytes[i++] = PathScaleY;
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, nameof(PathShearX));
                bytes[i++] = PathShearX;
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, nameof(PathShearY));
                bytes[i++] = PathShearY;
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, nameof(PathTwist));
                // Casting sbyte to byte keeps the bit pattern, so -1 is written as 255.
                bytes[i++] = (byte)PathTwist;
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, nameof(PathTwistBegin));
                bytes[i++] = (byte)PathTwistBegin;
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, nameof(PathRadiusOffset));
                bytes[i++] = (byte)PathRadiusOffset;
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, nameof(PathTaperX));
                bytes[i++] = (byte)PathTaperX;
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, nameof(PathTaperY));
                bytes[i++] = (byte)PathTaperY;
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, nameof(PathRevolutions));
                bytes[i++] = PathRevolutions;
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, nameof(PathSkew));
                bytes[i++] = (byte)PathSkew;
                GeneratedEnsure.EnsureRemaining(bytes, i, 2, nameof(ProfileBegin));
                bytes[i++] = (byte)(ProfileBegin % 256);
                bytes[i++] = (byte)((ProfileBegin >> 8) % 256);
                GeneratedEnsure.EnsureRemaining(bytes, i, 2, nameof(ProfileEnd));
                bytes[i++] = (byte)(ProfileEnd % 256);
                bytes[i++] = (byte)((ProfileEnd >> 8) % 256);
                GeneratedEnsure.EnsureRemaining(bytes, i, 2, nameof(ProfileHollow));
                bytes[i++] = (byte)(ProfileHollow % 256);
                bytes[i++] = (byte)((ProfileHollow >> 8) % 256);
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, nameof(BypassRaycast));
                bytes[i++] = BypassRaycast;
                GeneratedEnsure.EnsureRemaining(bytes, i, 12, nameof(RayStart));
                // The struct ToBytes calls write at i without advancing it, so each is followed by
                // an explicit increment of its size.
                RayStart.ToBytes(bytes, i); i += 12;
                GeneratedEnsure.EnsureRemaining(bytes, i, 12, nameof(RayEnd));
                RayEnd.ToBytes(bytes, i); i += 12;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, nameof(RayTargetID));
                RayTargetID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, nameof(RayEndIsIntersection));
                bytes[i++] = RayEndIsIntersection;
                GeneratedEnsure.EnsureRemaining(bytes, i, 12, nameof(Scale));
                Scale.ToBytes(bytes, i); i += 12;
                GeneratedEnsure.EnsureRemaining(bytes, i, 12, nameof(Rotation));
                // Rotation writes 12 bytes, matching the 12 bytes FromBytes consumes.
                Rotation.ToBytes(bytes, i); i += 12;
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, nameof(State));
                bytes[i++] = State;
            }
            #endregion Packing Functions

            /// <summary>
            /// Builds a map keyed by field name. Small integer fields become OSD integers, and
            /// signed ones keep their sign. AddFlags is stored as four bytes of binary, so its full
            /// unsigned range survives. Rotation is stored as an array of X, Y, Z and W reals.
            /// </summary>
            public OSDMap ToOSD()
            {
                return new OSDMap
                {
                    ["PCode"] = OSD.FromInteger(PCode),
                    ["Material"] = OSD.FromInteger(Material),
                    ["AddFlags"] = OSD.FromBinary(Utils.UIntToBytes(AddFlags)),
                    ["PathCurve"] = OSD.FromInteger(PathCurve),
                    ["ProfileCurve"] = OSD.FromInteger(ProfileCurve),
                    ["PathBegin"] = OSD.FromInteger(PathBegin),
                    ["PathEnd"] = OSD.FromInteger(PathEnd),
                    ["PathScaleX"] = OSD.FromInteger(PathScaleX),
                    ["PathScaleY"] = OSD.FromInteger(PathScaleY),
                    ["PathShearX"] = OSD.FromInteger(PathShearX),
                    ["PathShearY"] = OSD.FromInteger(PathShearY),
                    ["PathTwist"] = OSD.FromInteger(PathTwist),
                    ["PathTwistBegin"] = OSD.FromInteger(PathTwistBegin),
                    ["PathRadiusOffset"] = OSD.FromInteger(PathRadiusOffset),
                    ["PathTaperX"] = OSD.FromInteger(PathTaperX),
                    ["PathTaperY"] = OSD.FromInteger(PathTaperY),
                    ["PathRevolutions"] = OSD.FromInteger(PathRevolutions),
                    ["PathSkew"] = OSD.FromInteger(PathSkew),
                    ["ProfileBegin"] = OSD.FromInteger(ProfileBegin),
                    ["ProfileEnd"] = OSD.FromInteger(ProfileEnd),
                    ["ProfileHollow"] = OSD.FromInteger(ProfileHollow),
                    ["BypassRaycast"] = OSD.FromInteger(BypassRaycast),
                    ["RayStart"] = OSD.FromVector3(RayStart),
                    ["RayEnd"] = OSD.FromVector3(RayEnd),
                    ["RayTargetID"] = OSD.FromUUID(RayTargetID),
                    ["RayEndIsIntersection"] = OSD.FromInteger(RayEndIsIntersection),
                    ["Scale"] = OSD.FromVector3(Scale),
                    ["Rotation"] = new OSDArray(new List<OSD>
                    {
                        OSD.FromReal(Rotation.X),
                        OSD.FromReal(Rotation.Y),
                        OSD.FromReal(Rotation.Z),
                        OSD.FromReal(Rotation.W)
                    }),
                    ["State"] = OSD.FromInteger(State)
                };
            }

            /// <summary>
            /// Applies only the keys present in the map. Integer fields are narrowed by casts, and
            /// in the default unchecked context out-of-range input wraps instead of failing: 300
            /// for a byte field becomes 44, and 200 for an sbyte field becomes -56.
            /// </summary>
            public void FromOSD(OSDMap _map)
            {
                OSD field;
                if (_map.TryGetValue("PCode", out field))
                     PCode = (byte)field.AsInteger();
                if (_map.TryGetValue("Material", out field))
                     Material = (byte)field.AsInteger();
                // AddFlags is read back from the binary form ToOSD writes. A null value, or one
                // shorter than four bytes, sets it to 0 instead of throwing.
                if (_map.TryGetValue("AddFlags", out field))
                     { var bytes = field.AsBinary(); AddFlags = bytes != null && bytes.Length >= 4 ? Utils.BytesToUInt(bytes) : 0; }
                if (_map.TryGetValue("PathCurve", out field))
                     PathCurve = (byte)field.AsInteger();
                if (_map.TryGetValue("ProfileCurve", out field))
                     ProfileCurve = (byte)field.AsInteger();
                if (_map.TryGetValue("PathBegin", out field))
                     PathBegin = (ushort)field.AsInteger();
                if (_map.TryGetValue("PathEnd", out field))
                     PathEnd = (ushort)field.AsInteger();
                if (_map.TryGetValue("PathScaleX", out field))
                     PathScaleX = (byte)field.AsInteger();
                if (_map.TryGetValue("PathScaleY", out field))
                     PathScaleY = (byte)field.AsInteger();
                if (_map.TryGetValue("PathShearX", out field))
                     PathShearX = (byte)field.AsInteger();
                if (_map.TryGetValue("PathShearY", out field))
                     PathShearY = (byte)field.AsInteger();
                // Signed fields take negative integers directly, matching the signed values ToOSD
                // writes.
                if (_map.TryGetValue("PathTwist", out field))
                     PathTwist = (sbyte)field.AsInteger();
                if (_map.TryGetValue("PathTwistBegin", out field))
                     PathTwistBegin = (sbyte)field.AsInteger();
                if (_map.TryGetValue("PathRadiusOffset", out field))
                     PathRadiusOffset = (sbyte)field.AsInteger();
                if (_map.TryGetValue("PathTaperX", out field))
                     PathTaperX = (sbyte)field.AsInteger();
                if (_map.TryGetValue("PathTaperY", out field))
                     PathTaperY = (sbyte)field.AsInteger();
                if (_map.TryGetValue("PathRevolutions", out field))
                     PathRevolutions = (byte)field.AsInteger();
                if (_map.TryGetValue("PathSkew", out field))
                     PathSkew = (sbyte)field.AsInteger();
                if (_map.TryGetValue("ProfileBegin", out field))
                     ProfileBegin = (ushort)field.AsInteger();
                if (_map.TryGetValue("ProfileEnd", out field))
                     ProfileEnd = (ushort)field.AsInteger();
                if (_map.TryGetValue("ProfileHollow", out field))
                     ProfileHollow = (ushort)field.AsInteger();
                if (_map.TryGetValue("BypassRaycast", out field))
                     BypassRaycast = (byte)field.AsInteger();
                if (_map.TryGetValue("RayStart", out field))
                     RayStart = field.AsVector3();
                if (_map.TryGetValue("RayEnd", out field))
                     RayEnd = field.AsVector3();
                if (_map.TryGetValue("RayTargetID", out field))
                     RayTargetID = field.AsUUID();
                if (_map.TryGetValue("RayEndIsIntersection", out field))
                     RayEndIsIntersection = (byte)field.AsInteger();
                if (_map.TryGetValue("Scale", out field))
                     Scale = field.AsVector3();
                // AsQuaternion is the counterpart of the four-real array written by ToOSD.
                if (_map.TryGetValue("Rotation", out field))
                     Rotation = field.AsQuaternion();
                if (_map.TryGetValue("State", out field))
                     State = (byte)field.AsInteger();
            }

            /// <summary>
            /// Follows the same per-field pattern as the AgentData dump, in wire order. The
            /// bracketed type names on fallback lines are literal strings, not derived from the
            /// field types.
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                // PCode
                string PCodeD;
                // When called from DecodePayload, the key here is ObjectAdd.ObjectData.PCode.
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.PCode", PCode, out PCodeD))
                    _result.AppendLine(PCodeD);
                else
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "PCode", PCode, "byte");

                // Material
                string MaterialD;
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.Material", Material, out MaterialD))
                    _result.AppendLine(MaterialD);
                else
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Material", Material, "byte");

                // AddFlags
                string AddFlagsD;
                // Unless a special decoder claims ObjectAdd.ObjectData.AddFlags, the flag word
                // prints as a plain unsigned decimal.
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.AddFlags", AddFlags, out AddFlagsD))
                    _result.AppendLine(AddFlagsD);
                else
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "AddFlags", AddFlags, "uint");

                // PathCurve
                string PathCurveD;
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.PathCurve", PathCurve, out PathCurveD))
                    _result.AppendLine(PathCurveD);
                else
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "PathCurve", PathCurve, "byte");

                // ProfileCurve
                string ProfileCurveD;
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.ProfileCurve", ProfileCurve, out ProfileCurveD))
                    _result.AppendLine(ProfileCurveD);
                else
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "ProfileCurve", ProfileCurve, "byte");

                // PathBegin
                string PathBeginD;
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.PathBegin", PathBegin, out PathBeginD))
                    _result.AppendLine(PathBeginD);
                else
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "PathBegin", PathBegin, "ushort");

                // PathEnd
                string PathEndD;
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.PathEnd", PathEnd, out PathEndD))
                    _result.AppendLine(PathEndD);
                else
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "PathEnd", PathEnd, "ushort");

                // PathScaleX
                string PathScaleXD;
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.PathScaleX", PathScaleX, out PathScaleXD))
                    _result.AppendLine(PathScaleXD);
                else
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "PathScaleX", PathScaleX, "byte");

                // PathScaleY
                string PathScaleYD;
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.PathScaleY", PathScaleY, out PathScaleYD))
                    _result.AppendLine(PathScaleYD);
                else
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "PathScaleY", PathScaleY, "byte");

                // PathShearX
                string PathShearXD;
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.PathShearX", PathShearX, out PathShearXD))
                    _result.AppendLine(PathShearXD);
                else
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "PathShearX", PathShearX, "byte");

                // PathShearY
                string PathShearYD;
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.PathShearY", PathShearY, out PathShearYD))
                    _result.AppendLine(PathShearYD);
                else
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "PathShearY", PathShearY, "byte");

                // PathTwist
                string PathTwistD;
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.PathTwist", PathTwist, out PathTwistD))
                    _result.AppendLine(PathTwistD);
                else
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "PathTwist", PathTwist, "sbyte");

                // PathTwistBegin
                string PathTwistBeginD;
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.PathTwistBegin", PathTwistBegin, out PathTwistBeginD))
                    _result.AppendLine(PathTwistBeginD);
                else
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "PathTwistBegin", PathTwistBegin, "sbyte");

                // PathRadiusOffset
                string PathRadiusOffsetD;
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.PathRadiusOffset", PathRadiusOffset, out PathRadiusOffsetD))
                    _result.AppendLine(PathRadiusOffsetD);
                else
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "PathRadiusOffset", PathRadiusOffset, "sbyte");

                // PathTaperX
                string PathTaperXD;
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.PathTaperX", PathTaperX, out PathTaperXD))
                    _result.AppendLine(PathTaperXD);
                else
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "PathTaperX", PathTaperX, "sbyte");

                // PathTaperY
                string PathTaperYD;
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.PathTaperY", PathTaperY, out PathTaperYD))
                    _result.AppendLine(PathTaperYD);
                else
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "PathTaperY", PathTaperY, "sbyte");

                // PathRevolutions
                string PathRevolutionsD;
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.PathRevolutions", PathRevolutions, out PathRevolutionsD))
                    _result.AppendLine(PathRevolutionsD);
                else
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "PathRevolutions", PathRevolutions, "byte");

                // PathSkew
                string PathSkewD;
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.PathSkew", PathSkew, out PathSkewD))
                    _result.AppendLine(PathSkewD);
                else
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "PathSkew", PathSkew, "sbyte");

                // ProfileBegin
                string ProfileBeginD;
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.ProfileBegin", ProfileBegin, out ProfileBeginD))
                    _result.AppendLine(ProfileBeginD);
                else
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "ProfileBegin", ProfileBegin, "ushort");

                // ProfileEnd
                string ProfileEndD;
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.ProfileEnd", ProfileEnd, out ProfileEndD))
                    _result.AppendLine(ProfileEndD);
                else
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "ProfileEnd", ProfileEnd, "ushort");

                // ProfileHollow
                string ProfileHollowD;
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.ProfileHollow", ProfileHollow, out ProfileHollowD))
                    _result.AppendLine(ProfileHollowD);
                else
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "ProfileHollow", ProfileHollow, "ushort");

                // BypassRaycast
                string BypassRaycastD;
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.BypassRaycast", BypassRaycast, out BypassRaycastD))
                    _result.AppendLine(BypassRaycastD);
                else
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "BypassRaycast", BypassRaycast, "byte");

                // RayStart
                string RayStartD;
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.RayStart", RayStart, out RayStartD))
                    _result.AppendLine(RayStartD);
                else
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "RayStart", RayStart, "Vector3");

                // RayEnd
                string RayEndD;
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.RayEnd", RayEnd, out RayEndD))
                    _result.AppendLine(RayEndD);
                else
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "RayEnd", RayEnd, "Vector3");

                // RayTargetID
                string RayTargetIDD;
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.RayTargetID", RayTargetID, out RayTargetIDD))
                    _result.AppendLine(RayTargetIDD);
                else
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "RayTargetID", RayTargetID, "UUID");

                // RayEndIsIntersection
                string RayEndIsIntersectionD;
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.RayEndIsIntersection", RayEndIsIntersection, out RayEndIsIntersectionD))
                    _result.AppendLine(RayEndIsIntersectionD);
                else
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "RayEndIsIntersection", RayEndIsIntersection, "byte");

                // Scale
                string ScaleD;
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.Scale", Scale, out ScaleD))
                    _result.AppendLine(ScaleD);
                else
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Scale", Scale, "Vector3");

                // Rotation
                string RotationD;
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.Rotation", Rotation, out RotationD))
                    _result.AppendLine(RotationD);
                else
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Rotation", Rotation, "Quaternion");

                // State
                string StateD;
                // State closes the dump, as it closes the wire layout.
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.State", State, out StateD))
                    _result.AppendLine(StateD);
                else
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "State", State, "byte");
            }
        }
        #endregion
        #endregion
    }
}
