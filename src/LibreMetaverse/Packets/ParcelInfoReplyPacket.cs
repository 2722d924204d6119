/*
 * Holds a reply packet made of two fixed blocks, an agent identifier and one record of parcel
 * details, and converts it between wire bytes, OSD maps and a readable text dump. Incoming bytes
 * go through FromBytes, which parses the header, optionally zero-decodes the rest into a
 * caller-supplied buffer, then reads AgentData and then Data. Outgoing bytes are written in the
 * same order: header, AgentData, Data, then any appended acks, into an array sized from the Length
 * properties. Reading and writing must keep that block order and the field order inside DataBlock,
 * or the two sides stop lining up.
 */
using System;
using System.Text;
using LibreMetaverse;
using LibreMetaverse.StructuredData;

namespace LibreMetaverse.Packets
{
    /// <summary>
    /// Every instance carries exactly one AgentData block and one Data block, so it never splits
    /// into several messages.
    /// </summary>
    public sealed class ParcelInfoReplyPacket : Packet
    {
        /// <summary>
        /// Recreated by FromBytes or PacketFromOSD if a caller has set it to null; the serializers
        /// skip it while it is null.
        /// </summary>
        public AgentDataBlock AgentData;
        /// <summary>
        /// Treated like AgentData: skipped by ToBytes and Length while null, recreated when
        /// parsing.
        /// </summary>
        public DataBlock Data;

        #region Constructors
        /// <summary>
        /// Sets the header to Low frequency, ID 55, reliable and zero-coded; the Zerocoded flag is
        /// what lets FromBytes expand a compressed body when it is given a buffer.
        /// </summary>
        public ParcelInfoReplyPacket() {
            HasVariableBlocks = false;
            Type = PacketType.ParcelInfoReply;
            Header = new Header();
            Header.Frequency = PacketFrequency.Low;
            Header.ID = 55;
            Header.Reliable = true;
            Header.Zerocoded = true;

            AgentData = new AgentDataBlock();
            Data = new DataBlock();
        }
        /// <summary>
        /// Passes a null zeroBuffer, so no zero decoding happens here even though Zerocoded is set;
        /// the bytes must already be plain, with the header at offset i.
        /// </summary>
        public ParcelInfoReplyPacket(byte[] bytes, ref int i) : this() { int packetEnd = bytes.Length - 1; FromBytes(bytes, ref i, ref packetEnd, null); }

        /// <summary>
        /// Takes a header that was already parsed, so i must point just past it in bytes.
        /// </summary>
        public ParcelInfoReplyPacket(Header head, byte[] bytes, ref int i) : this() { int packetEnd = bytes.Length - 1; FromBytes(head, bytes, ref i, ref packetEnd); }

        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
        {
            // Advances i past the header and may adjust packetEnd, which the zero decoding below
            // relies on.
            Header.FromBytes(bytes, ref i, ref packetEnd);
            if (Header.Zerocoded && zeroBuffer != null) {
                // packetEnd + 1 is passed as the encoded length; the decoded length comes back and
                // packetEnd becomes the last index in zeroBuffer. i is not changed, so block reads
                // continue at the same offset inside zeroBuffer.
                packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;
                bytes = zeroBuffer;
            }
            // A block nulled by the caller is rebuilt, so parsing never fails on a missing block
            // object.
            if (AgentData == null) { AgentData = new AgentDataBlock(); }
            AgentData.FromBytes(bytes, ref i);
            if (Data == null) { Data = new DataBlock(); }
            Data.FromBytes(bytes, ref i);
        }
        #endregion Constructors

        #region Blocks
        
        /// <summary>
        /// Fixed 16-byte block holding one UUID.
        /// </summary>
        public sealed class AgentDataBlock : PacketBlock
        {
            public UUID AgentID;

            public override int Length { get { return 16; } }
            public AgentDataBlock() { }
            public AgentDataBlock(byte[] bytes, ref int i) { FromBytes(bytes, ref i); }
            /// <summary>
            /// Any exception while reading, such as running past the end of bytes, is rethrown as
            /// MalformedDataException; i only moves after the UUID is built.
            /// </summary>
            public override void FromBytes(byte[] bytes, ref int i) {
            try{
            AgentID = new UUID(bytes, i); i += 16;
            } catch (Exception) { throw new MalformedDataException(); }
            }

            /// <summary>
            /// Checks that 16 bytes remain before writing, then advances i by 16.
            /// </summary>
            public override void ToBytes(byte[] bytes, ref int i) {
            GeneratedEnsure.EnsureRemaining(bytes, i, 16, "AgentID");
            AgentID.ToBytes(bytes, i); i += 16;
            }

            public OSDMap ToOSD()
            {
                var map = new OSDMap();
                map["AgentID"] = OSD.FromUUID(AgentID);
                return map;
            }

            /// <summary>
            /// A missing key leaves AgentID unchanged rather than resetting it.
            /// </summary>
            public void FromOSD(OSDMap _map)
            {
                OSD osd;
                if (_map.TryGetValue("AgentID", out osd)) { AgentID = osd.AsUUID(); }
            }

            /// <summary>
            /// PacketDecoder gets the first chance through a key such as
            /// "ParcelInfoReply.AgentData.AgentID"; otherwise the line shows the name right-aligned
            /// in 30 columns, the value left-aligned in 40 and the type in brackets.
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                string formatted;
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".AgentID", AgentID, out formatted)) {
                _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "AgentID", AgentID, "UUID");
                } else { _result.AppendLine(formatted); }
            }
        }

        /// <summary>
        /// Variable-size block: three byte arrays each carry a one-byte length prefix, and the rest
        /// are fixed-width fields read and written in declaration order.
        /// </summary>
        public sealed class DataBlock : PacketBlock
        {
            public UUID ParcelID;
            public UUID OwnerID;
            /// <summary>
            /// Raw bytes, not a string; after FromBytes it is never null, because a zero prefix
            /// yields an empty array.
            /// </summary>
            public byte[] Name;
            public byte[] Desc;
            public int ActualArea;
            public int BillableArea;
            /// <summary>
            /// Single byte kept as is; ToOSD exposes it as an integer.
            /// </summary>
            public byte    Flags;
            public float GlobalX;
            public float GlobalY;
            public float GlobalZ;
            public byte[] SimName;
            public UUID SnapshotID;
            public float Dwell;
            public int SalePrice;
            public int AuctionID;

            public override int Length
            {
                get
                {
                    // 81 is the sum of the fixed fields: four UUIDs at 16 each, four ints, Dwell
                    // and three coordinates at 4 each, and Flags at 1. Each increment below adds
                    // one prefix byte. With Name 5 bytes, Desc empty and SimName 8 bytes, Length
                    // is 81 + 3 + 5 + 0 + 8 = 97.
                    int length = 81;
                    length++;
                    if (Name != null) { length += Name.Length; }
                    length++;
                    if (Desc != null) { length += Desc.Length; }
                    length++;
                    if (SimName != null) { length += SimName.Length; }
                    return length;
                }
            }

            public DataBlock() { }
            public DataBlock(byte[] bytes, ref int i) { FromBytes(bytes, ref i); }
            public override void FromBytes(byte[] bytes, ref int i) {
            try{
            ParcelID = new UUID(bytes, i); i += 16;
            OwnerID = new UUID(bytes, i); i += 16;
            // The prefix byte limits each array to 0–255 bytes; when it is zero the field becomes
            // an empty array instead of null.
            int nameLength = bytes[i++];
            if (nameLength > 0) {
                Name = new byte[nameLength];
                Buffer.BlockCopy(bytes, i, Name, 0, nameLength);
                i += nameLength;
            } else { Name = Array.Empty<byte>(); }
            int descLength = bytes[i++];
            if (descLength > 0) {
                Desc = new byte[descLength];
                Buffer.BlockCopy(bytes, i, Desc, 0, descLength);
                i += descLength;
            } else { Desc = Array.Empty<byte>(); }
            // Assembles a little-endian int. Bytes 10 27 00 00 give 0x10 + 0x27 << 8 = 16 + 9984 =
            // 10000. A fourth byte of 0x80 or more lands in the sign bit and gives a negative
            // value.
            ActualArea = (int)((bytes[i++]) + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
            BillableArea = (int)((bytes[i++]) + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
            Flags = bytes[i++];
            // Utils.BytesToFloat reads the 4 bytes at i; the index is advanced separately.
            GlobalX = Utils.BytesToFloat(bytes, i); i += 4;
            GlobalY = Utils.BytesToFloat(bytes, i); i += 4;
            GlobalZ = Utils.BytesToFloat(bytes, i); i += 4;
            // SimName sits between the coordinates and SnapshotID, so its prefix must be read
            // before the remaining fixed fields can be located.
            int simNameLength = bytes[i++];
            if (simNameLength > 0) {
                SimName = new byte[simNameLength];
                Buffer.BlockCopy(bytes, i, SimName, 0, simNameLength);
                i += simNameLength;
            } else { SimName = Array.Empty<byte>(); }
            // If an exception is thrown part way through, i has already moved past the fields that
            // were read, and the block holds a mix of new and old values.
            SnapshotID = new UUID(bytes, i); i += 16;
            Dwell = Utils.BytesToFloat(bytes, i); i += 4;
            SalePrice = (int)((bytes[i++]) + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
            AuctionID = (int)((bytes[i++]) + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
            } catch (Exception) { throw new MalformedDataException(); }
            }

            /// <summary>
            /// Writes fields in exactly the order FromBytes reads them. A null array is written as
            /// a single zero prefix, so after a round trip it comes back as an empty array, not
            /// null.
            /// </summary>
            public override void ToBytes(byte[] bytes, ref int i) {
            GeneratedEnsure.EnsureRemaining(bytes, i, 16, "ParcelID");
            ParcelID.ToBytes(bytes, i); i += 16;
            GeneratedEnsure.EnsureRemaining(bytes, i, 16, "OwnerID");
            OwnerID.ToBytes(bytes, i); i += 16;
            if (Name != null) {
                GeneratedEnsure.EnsureRemaining(bytes, i, 1 + Name.Length, "Name");
                // The prefix is the array length as one byte, followed directly by the array's
                // bytes.
                bytes[i++] = (byte)Name.Length;
                Buffer.BlockCopy(Name, 0, bytes, i, Name.Length); i += Name.Length;
            } else { GeneratedEnsure.EnsureRemaining(bytes, i, 1, "Name"); bytes[i++] = 0; }
            if (Desc != null) {
                GeneratedEnsure.EnsureRemaining(bytes, i, 1 + Desc.Length, "Desc");
                bytes[i++] = (byte)Desc.Length;
                Buffer.BlockCopy(Desc, 0, bytes, i, Desc.Length); i += Desc.Length;
            } else { GeneratedEnsure.EnsureRemaining(bytes, i, 1, "Desc"); bytes[i++] = 0; }
            // Each fixed field is preceded by a remaining-space check sized to its width, so a
            // short buffer is reported by field name before anything is written past it.
            GeneratedEnsure.EnsureRemaining(bytes, i, 4, "ActualArea");
            Utils.IntToBytes(ActualArea, bytes, i); i += 4;
            GeneratedEnsure.EnsureRemaining(bytes, i, 4, "BillableArea");
            Utils.IntToBytes(BillableArea, bytes, i); i += 4;
            GeneratedEnsure.EnsureRemaining(bytes, i, 1, "Flags");
            bytes[i++] = Flags;
            GeneratedEnsure.EnsureRemaining(bytes, i, 4, "GlobalX");
            Utils.FloatToBytes(GlobalX, bytes, i); i += 4;
            GeneratedEnsure.EnsureRemaining(bytes, i, 4, "GlobalY");
            Utils.FloatToBytes(GlobalY, bytes, i); i += 4;
            GeneratedEnsure.EnsureRemaining(bytes, i, 4, "GlobalZ");
            Utils.FloatToBytes(GlobalZ, bytes, i); i += 4;
            if (SimName != null) {
                GeneratedEnsure.EnsureRemaining(bytes, i, 1 + SimName.Length, "SimName");
                bytes[i++] = (byte)SimName.Length;
                Buffer.BlockCopy(SimName, 0, bytes, i, SimName.Length); i += SimName.Length;
            } else { GeneratedEnsure.EnsureRemaining(bytes, i, 1, "SimName"); bytes[i++] = 0; }
            GeneratedEnsure.EnsureRemaining(bytes, i, 16, "SnapshotID");
            SnapshotID.ToBytes(bytes, i); i += 16;
            GeneratedEnsure.EnsureRemaining(bytes, i, 4, "Dwell");
            Utils.FloatToBytes(Dwell, bytes, i); i += 4;
            GeneratedEnsure.EnsureRemaining(bytes, i, 4, "SalePrice");
            Utils.IntToBytes(SalePrice, bytes, i); i += 4;
            GeneratedEnsure.EnsureRemaining(bytes, i, 4, "AuctionID");
            Utils.IntToBytes(AuctionID, bytes, i); i += 4;
            }

            /// <summary>
            /// Null arrays become empty binary values, so every one of the fifteen keys is always
            /// present in the map.
            /// </summary>
            public OSDMap ToOSD()
            {
                var map = new OSDMap();
                map["ParcelID"] = OSD.FromUUID(ParcelID);
                map["OwnerID"] = OSD.FromUUID(OwnerID);
                map["Name"] = Name != null ? OSD.FromBinary(Name) : OSD.FromBinary(Array.Empty<byte>());
                map["Desc"] = Desc != null ? OSD.FromBinary(Desc) : OSD.FromBinary(Array.Empty<byte>());
                map["ActualArea"] = OSD.FromInteger(ActualArea);
                map["BillableArea"] = OSD.FromInteger(BillableArea);
                map["Flags"] = OSD.FromInteger(Flags);
                map["GlobalX"] = OSD.FromReal(GlobalX);
                map["GlobalY"] = OSD.FromReal(GlobalY);
                map["GlobalZ"] = OSD.FromReal(GlobalZ);
                map["SimName"] = SimName != null ? OSD.FromBinary(SimName) : OSD.FromBinary(Array.Empty<byte>());
                map["SnapshotID"] = OSD.FromUUID(SnapshotID);
                map["Dwell"] = OSD.FromReal(Dwell);
                map["SalePrice"] = OSD.FromInteger(SalePrice);
                map["AuctionID"] = OSD.FromInteger(AuctionID);
                return map;
            }

            /// <summary>
            /// Keys that are absent leave their fields untouched, so a partial map only updates
            /// what it contains.
            /// </summary>
            public void FromOSD(OSDMap _map)
            {
                OSD osd;
                if (_map.TryGetValue("ParcelID", out osd)) { ParcelID = osd.AsUUID(); }
                if (_map.TryGetValue("OwnerID", out osd)) { OwnerID = osd.AsUUID(); }
                // A string value is converted to bytes with Utils.StringToBytes; any other type is
                // read as binary, and a null result becomes an empty array.
                if (_map.TryGetValue("Name", out osd)) { Name = (osd.Type == OSDType.String) ? Utils.StringToBytes(osd.AsString()) : (osd.AsBinary() ?? Array.Empty<byte>()); }
                if (_map.TryGetValue("Desc", out osd)) { Desc = (osd.Type == OSDType.String) ? Utils.StringToBytes(osd.AsString()) : (osd.AsBinary() ?? Array.Empty<byte>()); }
                if (_map.TryGetValue("ActualArea", out osd)) { ActualArea = osd.AsInteger(); }
                if (_map.TryGetValue("BillableArea", out osd)) { BillableArea = osd.AsInteger(); }
                // The integer is cast to a byte, keeping only its low 8 bits; 300 becomes 44.
                if (_map.TryGetValue("Flags", out osd)) { Flags = (byte)osd.AsInteger(); }
                // The OSD real is a double and is narrowed to float, so precision beyond float can
                // be lost.
                if (_map.TryGetValue("GlobalX", out osd)) { GlobalX = (float)osd.AsReal(); }
                if (_map.TryGetValue("GlobalY", out osd)) { GlobalY = (float)osd.AsReal(); }
                if (_map.TryGetValue("GlobalZ", out osd)) { GlobalZ = (float)osd.AsReal(); }
                if (_map.TryGetValue("SimName", out osd)) { SimName = (osd.Type == OSDType.String) ? Utils.StringToBytes(osd.AsString()) : (osd.AsBinary() ?? Array.Empty<byte>()); }
                if (_map.TryGetValue("SnapshotID", out osd)) { SnapshotID = osd.AsUUID(); }
                if (_map.TryGetValue("Dwell", out osd)) { Dwell = (float)osd.AsReal(); }
                if (_map.TryGetValue("SalePrice", out osd)) { SalePrice = osd.AsInteger(); }
                if (_map.TryGetValue("AuctionID", out osd)) { AuctionID = osd.AsInteger(); }
            }

            /// <summary>
            /// Byte-array fields are shown as text via Utils.BytesToString, with null treated as
            /// empty; every other field prints its value with a type label.
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                string formatted;
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".ParcelID", ParcelID, out formatted)) {
                _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "ParcelID", ParcelID, "UUID");
                } else { _result.AppendLine(formatted); }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".OwnerID", OwnerID, out formatted)) {
                _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "OwnerID", OwnerID, "UUID");
                } else { _result.AppendLine(formatted); }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".Name", Name, out formatted)) {
                _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Name", Utils.BytesToString(Name ?? Array.Empty<byte>()), "String");
                } else { _result.AppendLine(formatted); }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".Desc", Desc, out formatted)) {
                _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Desc", Utils.BytesToString(Desc ?? Array.Empty<byte>()), "String");
                } else { _result.AppendLine(formatted); }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".ActualArea", ActualArea, out formatted)) {
                _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "ActualArea", ActualArea, "int");
                } else { _result.AppendLine(formatted); }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".BillableArea", BillableArea, out formatted)) {
                _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "BillableArea", BillableArea, "int");
                } else { _result.AppendLine(formatted); }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".Flags", Flags, out formatted)) {
                _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Flags", Flags, "byte");
                } else { _result.AppendLine(formatted); }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".GlobalX", GlobalX, out formatted)) {
                _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "GlobalX", GlobalX, "float");
                } else { _result.AppendLine(formatted); }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".GlobalY", GlobalY, out formatted)) {
                _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "GlobalY", GlobalY, "float");
                } else { _result.AppendLine(formatted); }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".GlobalZ", GlobalZ, out formatted)) {
                _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "GlobalZ", GlobalZ, "float");
                } else { _result.AppendLine(formatted); }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".SimName", SimName, out formatted)) {
                _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SimName", Utils.BytesToString(SimName ?? Array.Empty<byte>()), "String");
                } else { _result.AppendLine(formatted); }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".SnapshotID", SnapshotID, out formatted)) {
                _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SnapshotID", SnapshotID, "UUID");
                } else { _result.AppendLine(formatted); }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".Dwell", Dwell, out formatted)) {
                _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Dwell", Dwell, "float");
                } else { _result.AppendLine(formatted); }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".SalePrice", SalePrice, out formatted)) {
                _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SalePrice", SalePrice, "int");
                } else { _result.AppendLine(formatted); }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".AuctionID", AuctionID, out formatted)) {
                _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "AuctionID", AuctionID, "int");
                } else { _result.AppendLine(formatted); }
            }
        }

        #endregion Blocks

        #region Packet Accessors

        public override int Length {
            get {
                // Starts from a base of 10 and adds each present block. With AgentData at 16 and a
                // Data block of 97, the result is 123.
                int length = 10;
                if (AgentData != null) length += AgentData.Length;
                if (Data != null) length += Data.Length;
                return length;
            }
        }
        /// <summary>
        /// The header has already been parsed and no zero decoding is done here; packetEnd is
        /// accepted but not used.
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
        /// The array is sized exactly. Acks add 4 bytes each plus one count byte, so three acks
        /// turn 123 into 123 + 13 = 136.
        /// </summary>
        public override byte[] ToBytes()
        {
            int length = 10;
            if (AgentData != null) length += AgentData.Length;
            if (Data != null) length += Data.Length;
            if (Header.AckList != null && Header.AckList.Length > 0) length += Header.AckList.Length * 4 + 1;
            byte[] bytes = new byte[length];
            int i = 0;
            // The header goes first, the blocks follow in parse order, and the acks go last.
            Header.ToBytes(bytes, ref i);
            if (AgentData != null) AgentData.ToBytes(bytes, ref i);
            if (Data != null) Data.ToBytes(bytes, ref i);
            if (Header.AckList != null && Header.AckList.Length > 0) Header.AcksToBytes(bytes, ref i);
            return bytes;
        }

        /// <summary>
        /// The packet has no variable blocks, so it always becomes a single array.
        /// </summary>
        public override byte[][] ToBytesMultiple()
        {
            return new byte[][] { ToBytes() };
        }

        /// <summary>
        /// Tells callers that the pooled overload below leases its output buffer from the pool
        /// instead of allocating one.
        /// </summary>
        public override bool UsesBufferPooling { get { return true; } }

        public override byte[] ToBytes(LibreMetaverse.Interfaces.IByteBufferPool pool, ref int size)
        {
            int length = 10;
            if (AgentData != null) length += AgentData.Length;
            if (Data != null) length += Data.Length;
            if (Header.AckList != null && Header.AckList.Length > 0) length += Header.AckList.Length * 4 + 1;

            // size is set to the computed length before leasing, so it matches the count of bytes
            // the writes below fill.
            size = length;
            // The bytes come from the pool, so the returned array is leased from it rather than
            // newly allocated.
            byte[] bytes = pool.LeaseBytes(length);
            int i = 0;
            Header.ToBytes(bytes, ref i);
            if (AgentData != null) AgentData.ToBytes(bytes, ref i);
            if (Data != null) Data.ToBytes(bytes, ref i);
            if (Header.AckList != null && Header.AckList.Length > 0) Header.AcksToBytes(bytes, ref i);
            return bytes;
        }

        public override byte[][] ToBytesMultiple(LibreMetaverse.Interfaces.IByteBufferPool pool, out int[] sizes)
        {
            // Ignores the pool and builds fresh arrays; each entry in sizes is simply that array's
            // length.
            var arrays = ToBytesMultiple();
            sizes = new int[arrays.Length];
            for (int ii = 0; ii < arrays.Length; ii++) sizes[ii] = arrays[ii].Length;
            return arrays;
        }

        #endregion Packet Accessors
        // SERIALIZATION SUPPORT

        public override OSDMap PacketToOSD()
        {
            var map = new OSDMap();

            // Each block is wrapped in a one-element array, and a null block becomes an empty map,
            // so both keys are always present.
            var agentDataArray = new OSDArray(1);
            agentDataArray.Add(AgentData != null ? AgentData.ToOSD() : new OSDMap());
            map["AgentData"] = agentDataArray;

            var DataArray = new OSDArray(1);
            DataArray.Add(Data != null ? Data.ToOSD() : new OSDMap());
            map["Data"] = DataArray;


            return map;
        }

        public override void PacketFromOSD(OSDMap _body)
        {
            // For each block, only the first element of its array is used, and only if that
            // element is a map. A missing key, wrong type or empty array leaves the existing block
            // unchanged.
            OSD osdCarrier;

            // AgentData
            if (_body.TryGetValue("AgentData", out osdCarrier)
                && osdCarrier is OSDArray agentDataArray
                && agentDataArray.Count > 0
                && agentDataArray[0] is OSDMap agentDataMap)
            {
                // A nulled block is recreated before filling, so PacketToOSD output can be read
                // back into a fresh packet.
                if (AgentData == null) { AgentData = new AgentDataBlock(); }
                AgentData.FromOSD(agentDataMap);
            }

            // Data
            if (_body.TryGetValue("Data", out osdCarrier)
                && osdCarrier is OSDArray DataArray
                && DataArray.Count > 0
                && DataArray[0] is OSDMap DataMap)
            {
                if (Data == null) { Data = new DataBlock(); }
                Data.FromOSD(DataMap);
            }

        }

        internal override void DecodePayload(ref StringBuilder _result)
        {
            // The packet type name becomes the prefix of the lookup keys that each DecodeBlock
            // passes to PacketDecoder.
            string pktName = Type.ToString();
            // The section heading is printed even when the block is null, so the dump always shows
            // both sections.
            _result.AppendFormat("{0,30}\n", "-- AgentData --");
            if (AgentData != null) { AgentData.DecodeBlock(pktName, "AgentData", ref _result); }

            _result.AppendFormat("{0,30}\n", "-- Data --");
            if (Data != null) { Data.DecodeBlock(pktName, "Data", ref _result); }
        }
    }
}
