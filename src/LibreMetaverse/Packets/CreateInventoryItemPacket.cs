/*
 * Converts one message between three forms: raw wire bytes, an OSD map, and a readable text dump.
 * The message holds two blocks: a fixed 32-byte block of two UUIDs, and a block of numbers, UUIDs,
 * three one-byte codes and two length-prefixed byte strings. The packet class owns the Header and
 * both blocks and hands each step to them in a fixed order: header, AgentData, InventoryBlock,
 * then any trailing acks. Decoding fills blocks in place, creating any that are null, so a block
 * read by FromBytes or PacketFromOSD replaces the existing block's field values.
 */
using System;

namespace LibreMetaverse.Packets
{

    /// <summary>Packet CreateInventoryItem</summary>
    public sealed class CreateInventoryItemPacket : Packet
    {
        public override int Length
        {
            get
            {
                // A fixed base of 10 bytes is counted, then each non-null block's own Length; acks
                // are not included here, unlike in ToBytes.
                int length = 10;
                if (AgentData != null) { length += AgentData.Length; }
                if (InventoryBlock != null) { length += InventoryBlock.Length; }
                return length;
            }
        }
        /// <summary>
        /// Public and settable to null; every method below checks for null and skips the block
        /// (serializers) or recreates it (deserializers).
        /// </summary>
        public AgentDataBlock AgentData;
        public InventoryBlockBlock InventoryBlock;

        /// <summary>Default constructor</summary>
        public CreateInventoryItemPacket()
        {
            // Both blocks occur exactly once, so the packet has no variable-count blocks.
            HasVariableBlocks = false;
            Type = PacketType.CreateInventoryItem;
            Header = new Header();
            Header.Frequency = PacketFrequency.Low;
            Header.ID = 305;
            Header.Reliable = true;
            // Marks the packet as zero-coded; FromBytes only undoes this when it is given a zero
            // buffer, and ToBytes here writes plain bytes.
            Header.Zerocoded = true;
            AgentData = new AgentDataBlock();
            InventoryBlock = new InventoryBlockBlock();
        }

        /// <summary>Packet constructor</summary>
        /// <param name="bytes">Bytes to decode into a packet</param>
        /// <param name="i">Position in the byte array to start reading</param>
        public CreateInventoryItemPacket(byte[] bytes, ref int i) : this()
        {
            // packetEnd is an inclusive index of the last byte, hence Length - 1; for a 60-byte
            // array it is 59.
            var end = bytes.Length - 1;
            // Passing a null zero buffer means no zero-decoding happens, so the array must already
            // hold plain bytes even if the header says zero-coded.
            FromBytes(bytes, ref i, ref end, null);
        }

        public CreateInventoryItemPacket(Header head, byte[] bytes, ref int i) : this()
        {
            // The header is supplied already parsed, so i must point at the first block byte, not
            // at the header.
            var end = bytes.Length - 1;
            FromBytes(head, bytes, ref i, ref end);
        }

        /// <summary>
        /// Reads the header first, which advances i and may adjust packetEnd, then reads the blocks
        /// from i onward.
        /// </summary>
        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
        {
            Header.FromBytes(bytes, ref i, ref packetEnd);
            // Decoding only happens when both the header flag is set and a buffer is supplied;
            // otherwise the blocks are read straight from the input.
            if (Header.Zerocoded && zeroBuffer != null)
            {
                // ZeroDecode is handed the count of input bytes (inclusive end plus one) and its
                // returned length is turned back into an inclusive end; from here on all reads use
                // the decoded buffer at the same i.
                packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;
                bytes = zeroBuffer;
            }
            // Recreates a block that a caller set to null, so decoding always leaves both blocks
            // non-null.
            if (AgentData == null) { AgentData = new AgentDataBlock(); }
            AgentData.FromBytes(bytes, ref i);
            if (InventoryBlock == null) { InventoryBlock = new InventoryBlockBlock(); }
            InventoryBlock.FromBytes(bytes, ref i);
        }

        /// <summary>
        /// Unlike the other overload, this never zero-decodes and does not read a header; it adopts
        /// the given header object and reads only the block bytes.
        /// </summary>
        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            Header = header;
            if (AgentData == null) { AgentData = new AgentDataBlock(); }
            AgentData.FromBytes(bytes, ref i);
            if (InventoryBlock == null) { InventoryBlock = new InventoryBlockBlock(); }
            InventoryBlock.FromBytes(bytes, ref i);
        }

        public override byte[] ToBytes()
        {
            // Sum matches the Length property, then room for acks is added: four bytes per ack
            // plus one count byte, so two acks add 9 bytes.
            int length = 10;
            if (AgentData != null) { length += AgentData.Length; }
            if (InventoryBlock != null) { length += InventoryBlock.Length; }
            if (Header.AckList != null && Header.AckList.Length > 0) { length += Header.AckList.Length * 4 + 1; }
            var bytes = new byte[length];
            int i = 0;
            // Write order is fixed: header, AgentData, InventoryBlock, then acks at the end; each
            // writer advances i by exactly what it wrote.
            Header.ToBytes(bytes, ref i);
            if (AgentData != null) { AgentData.ToBytes(bytes, ref i); }
            if (InventoryBlock != null) { InventoryBlock.ToBytes(bytes, ref i); }
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        public override byte[][] ToBytesMultiple()
        {
            // The packet never splits, so the multiple form is always a single array.
            return new[] { ToBytes() };
        }

        /// <summary>
        /// Signals that the pooled ToBytes overload below can be used instead of allocating a new
        /// array.
        /// </summary>
        public override bool UsesBufferPooling => true;

        public override byte[] ToBytes(LibreMetaverse.Interfaces.IByteBufferPool pool, ref int size)
        {
            int length = 10;
            if (AgentData != null) { length += AgentData.Length; }
            if (InventoryBlock != null) { length += InventoryBlock.Length; }
            if (Header.AckList != null && Header.AckList.Length > 0) { length += Header.AckList.Length * 4 + 1; }
            // size tells the caller how many bytes of the leased array are packet data; only that
            // many bytes are written, whatever length the lease returns.
            size = length;
            // The caller receives the leased array and is the one that must return it to the pool.
            var bytes = pool.LeaseBytes(length);
            int i = 0;
            Header.ToBytes(bytes, ref i);
            if (AgentData != null) { AgentData.ToBytes(bytes, ref i); }
            if (InventoryBlock != null) { InventoryBlock.ToBytes(bytes, ref i); }
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        public override byte[][] ToBytesMultiple(LibreMetaverse.Interfaces.IByteBufferPool pool, out int[] sizes)
        {
            // This overload does not lease from the pool; it reuses the plain allocation path and
            // reports each array's full length as its size.
            var arrays = ToBytesMultiple();
            sizes = new int[arrays.Length];
            for (int i = 0; i < arrays.Length; i++) sizes[i] = arrays[i].Length;
            return arrays;
        }

        /// <summary>
        /// Convert a packet to OSD
        /// </summary>
        /// <returns>OSDMap with the data</returns>
        public override LibreMetaverse.StructuredData.OSDMap PacketToOSD()
        {
            // Each block is stored under its name as a one-element OSDArray, the same shape
            // PacketFromOSD expects back.
            var body = new LibreMetaverse.StructuredData.OSDMap();
            
            var arr0 = new LibreMetaverse.StructuredData.OSDArray(1);
            // A null block is still emitted as an empty map, so the key and array are always
            // present.
            arr0.Add(AgentData != null ? AgentData.ToOSD() : new LibreMetaverse.StructuredData.OSDMap());
            body["AgentData"] = arr0;
            
            var arr1 = new LibreMetaverse.StructuredData.OSDArray(1);
            arr1.Add(InventoryBlock != null ? InventoryBlock.ToOSD() : new LibreMetaverse.StructuredData.OSDMap());
            body["InventoryBlock"] = arr1;

            return body;
        }

        /// <summary>
        /// Initialize a packet from OSD
        /// </summary>
        /// <param name="_body">OSDMap with the data</param>
        public override void PacketFromOSD(LibreMetaverse.StructuredData.OSDMap _body)
        {
            // The block is read only if the key exists, holds an array, the array is non-empty and
            // its first element is a map; any other shape leaves AgentData untouched, and elements
            // after the first are ignored.
            if (_body.TryGetValue("AgentData", out var tmp_AgentData) &&
                tmp_AgentData is LibreMetaverse.StructuredData.OSDArray arr_AgentData &&
                arr_AgentData.Count > 0 &&
                arr_AgentData[0] is LibreMetaverse.StructuredData.OSDMap block_AgentData)
            {
                // Missing fields inside the map keep their current values, since FromOSD only
                // assigns keys it finds.
                if (AgentData == null) { AgentData = new AgentDataBlock(); }
                AgentData.FromOSD(block_AgentData);
            }
            if (_body.TryGetValue("InventoryBlock", out var tmp_InventoryBlock) &&
                tmp_InventoryBlock is LibreMetaverse.StructuredData.OSDArray arr_InventoryBlock &&
                arr_InventoryBlock.Count > 0 &&
                arr_InventoryBlock[0] is LibreMetaverse.StructuredData.OSDMap block_InventoryBlock)
            {
                if (InventoryBlock == null) { InventoryBlock = new InventoryBlockBlock(); }
                InventoryBlock.FromOSD(block_InventoryBlock);
            }
        }

        /// <summary>
        /// The packet type name is used as the prefix of each field path given to the special
        /// decoders.
        /// </summary>
        internal override void DecodePayload(ref System.Text.StringBuilder _result)
        {
            var pktName = Type.ToString();
            // Headings are right-aligned in a 30-character column; a null block produces the
            // heading with no field lines under it.
            _result.AppendFormat("{0,30}\n", "-- AgentData --");
            if (AgentData != null) { AgentData.DecodeBlock(pktName, "AgentData", ref _result); }
            _result.AppendFormat("{0,30}\n", "-- InventoryBlock --");
            if (InventoryBlock != null) { InventoryBlock.DecodeBlock(pktName, "InventoryBlock", ref _result); }
        }

        #region Nested Classes

        /// <summary>Size: 32 bytes</summary>
        public sealed class AgentDataBlock : PacketBlock
        {
            /// <summary>
            /// Two 16-byte UUIDs, so the size never varies.
            /// </summary>
            public override int Length { get { return 32; } }
            public UUID AgentID;
            public UUID SessionID;

            /// <summary>Default constructor</summary>
            public AgentDataBlock() { }

            /// <summary>Constructor that takes a byte array of the block</summary>
            /// <param name="bytes">Byte array containing the description block</param>
            /// <param name="i">Starting position of the block in the byte array</param>
            public AgentDataBlock(byte[] bytes, ref int i) { FromBytes(bytes, ref i); }

            /// <summary>
            /// Reads 32 bytes from i; i ends 32 bytes further on.
            /// </summary>
            public override void FromBytes(byte[] bytes, ref int i)
            {
                // Any failure, such as running past the end of the array, becomes
                // MalformedDataException; AgentID and i may already be updated if only the second
                // UUID fails.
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
            /// Each UUID is preceded by a room check naming the field, so a short buffer is
            /// reported against the field that did not fit.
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
            /// <summary>
            /// Convert a AgentDataBlock to OSD
            /// </summary>
            /// <returns>OSDMap with the serialized data</returns>
            public LibreMetaverse.StructuredData.OSDMap ToOSD()
            {
                // Both UUIDs are stored as OSD UUID values under their field names.
                return new LibreMetaverse.StructuredData.OSDMap { { "AgentID", LibreMetaverse.StructuredData.OSD.FromUUID(AgentID ) }, { "SessionID", LibreMetaverse.StructuredData.OSD.FromUUID(SessionID ) }};
            }
            /// <summary>
            /// Initialize a AgentDataBlock from OSD
            /// </summary>
            /// <param name="_map">OSDMap with the serialized data</param>
            public void FromOSD(LibreMetaverse.StructuredData.OSDMap _map)
            {
                // A missing key keeps the current value, so a partial map updates only the fields
                // it has.
                if (_map.TryGetValue("AgentID", out var tmp_AgentID))
                {
                    AgentID = tmp_AgentID.AsUUID();
                }
                if (_map.TryGetValue("SessionID", out var tmp_SessionID))
                {
                    SessionID = tmp_SessionID.AsUUID();
                }
            }

            /// <summary>
            /// For each field, a registered special decoder for its dotted path gets first chance;
            /// otherwise a line of name, value padded to 40 characters and type tag is written.
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref System.Text.StringBuilder _result)
            {
                // The key has the form "CreateInventoryItem.AgentData.AgentID" when the packet
                // type name is used as the prefix.
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".AgentID", AgentID, out var _dec0))
                { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "AgentID", AgentID, "UUID"); }
                else { _result.AppendLine(_dec0); }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".SessionID", SessionID, out var _dec1))
                { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SessionID", SessionID, "UUID"); }
                else { _result.AppendLine(_dec1); }
            }
        }


        /// <summary>Size: 43 bytes + 2-variable data</summary>
        public sealed class InventoryBlockBlock : PacketBlock
        {
            /// <summary>
            /// 43 fixed bytes plus one length byte and the contents for each of the two strings.
            /// </summary>
            public override int Length
            {
                get
                {
                    // Fixed part traced from ToBytes: 4 + 16 + 16 + 4 + 1 + 1 + 1 = 43.
                    int length = 43;
                    // The length byte is counted even when Name is null, because ToBytes then
                    // writes a single zero byte; with a 5-byte Name and null Description the total
                    // is 43 + 1 + 5 + 1 = 50.
                    length++;
                    if (Name != null) { length += Name.Length; }
                    length++;
                    if (Description != null) { length += Description.Length; }
                    return length;
                }
            }
            public uint CallbackID;
            public UUID FolderID;
            public UUID TransactionID;
            public uint NextOwnerMask;
            public sbyte Type;
            public sbyte InvType;
            public byte WearableType;
            /// <summary>
            /// Raw bytes, not a string; each is written with a one-byte length prefix, so a decoded
            /// value holds at most 255 bytes.
            /// </summary>
            public byte[] Name;
            public byte[] Description;

            /// <summary>Default constructor</summary>
            public InventoryBlockBlock() { }

            /// <summary>Constructor that takes a byte array of the block</summary>
            /// <param name="bytes">Byte array containing the description block</param>
            /// <param name="i">Starting position of the block in the byte array</param>
            public InventoryBlockBlock(byte[] bytes, ref int i) { FromBytes(bytes, ref i); }

            /// <summary>
            /// Field order here must match ToBytes exactly, since nothing in the bytes marks where
            /// a field starts.
            /// </summary>
            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    // Little-endian: C# evaluates the operands left to right, so the lowest byte
                    // comes first; bytes 01 02 00 00 give 513.
                    CallbackID = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    FolderID = new UUID(bytes, i); i += 16;
                    TransactionID = new UUID(bytes, i); i += 16;
                    NextOwnerMask = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    Type = (sbyte)bytes[i++];
                    InvType = (sbyte)bytes[i++];
                    WearableType = bytes[i++];
                    // A single length byte is read; zero gives an empty array rather than null, so
                    // after decoding neither string is null.
                    int len = bytes[i++];
                    if (len > 0) { Name = new byte[len]; Buffer.BlockCopy(bytes, i, Name, 0, len); i += len; }
                    else { Name = Array.Empty<byte>(); }
                    // The Description length byte sits directly after the Name bytes, so a wrong
                    // Name length shifts every following read.
                    len = bytes[i++];
                    if (len > 0) { Description = new byte[len]; Buffer.BlockCopy(bytes, i, Description, 0, len); i += len; }
                    else { Description = Array.Empty<byte>(); }
                }
                catch (System.Exception)
                {
                    throw new MalformedDataException();
                }
            }

            /// <summary>
            /// Writes the same layout FromBytes reads, advancing i by the block's Length; each
            /// field is preceded by a room check naming it.
            /// </summary>
            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "CallbackID");
                Utils.UIntToBytes(CallbackID, bytes, i);
                i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "FolderID");
                FolderID.ToBytes(bytes, i);
                i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "TransactionID");
                TransactionID.ToBytes(bytes, i);
                i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "NextOwnerMask");
                Utils.UIntToBytes(NextOwnerMask, bytes, i);
                i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, "Type");
                bytes[i++] = (byte)Type;
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, "InvType");
                bytes[i++] = (byte)InvType;
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, "WearableType");
                bytes[i++] = WearableType;
                // A null Name is written as a zero length byte, which reads back as an empty
                // array.
                if (Name != null)
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1 + (Name.Length), "Name");
                    bytes[i++] = (byte)Name.Length;
                    Buffer.BlockCopy(Name, 0, bytes, i, Name.Length);
                    i += Name.Length;
                }
                else
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1, "Name");
                    bytes[i++] = 0;
                }
                // Handled the same way as Name: length byte, then the bytes, or a lone zero byte
                // for null.
                if (Description != null)
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1 + (Description.Length), "Description");
                    bytes[i++] = (byte)Description.Length;
                    Buffer.BlockCopy(Description, 0, bytes, i, Description.Length);
                    i += Description.Length;
                }
                else
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1, "Description");
                    bytes[i++] = 0;
                }
            }
            /// <summary>
            /// Convert a InventoryBlockBlock to OSD
            /// </summary>
            /// <returns>OSDMap with the serialized data</returns>
            public LibreMetaverse.StructuredData.OSDMap ToOSD()
            {
                // The two uint fields are stored as binary from UIntToBytes, the type codes as
                // integers, and null strings as empty binary, so every key is always present.
                return new LibreMetaverse.StructuredData.OSDMap { { "CallbackID", LibreMetaverse.StructuredData.OSD.FromBinary(Utils.UIntToBytes(CallbackID )) }, { "FolderID", LibreMetaverse.StructuredData.OSD.FromUUID(FolderID ) }, { "TransactionID", LibreMetaverse.StructuredData.OSD.FromUUID(TransactionID ) }, { "NextOwnerMask", LibreMetaverse.StructuredData.OSD.FromBinary(Utils.UIntToBytes(NextOwnerMask )) }, { "Type", LibreMetaverse.StructuredData.OSD.FromInteger(Type ) }, { "InvType", LibreMetaverse.StructuredData.OSD.FromInteger(InvType ) }, { "WearableType", LibreMetaverse.StructuredData.OSD.FromInteger(WearableType ) }, { "Name", Name != null ? LibreMetaverse.StructuredData.OSD.FromBinary(Name) : LibreMetaverse.StructuredData.OSD.FromBinary(System.Array.Empty<byte>()) }, { "Description", Description != null ? LibreMetaverse.StructuredData.OSD.FromBinary(Description) : LibreMetaverse.StructuredData.OSD.FromBinary(System.Array.Empty<byte>()) }};
            }
            /// <summary>
            /// Initialize a InventoryBlockBlock from OSD
            /// </summary>
            /// <param name="_map">OSDMap with the serialized data</param>
            public void FromOSD(LibreMetaverse.StructuredData.OSDMap _map)
            {
                if (_map.TryGetValue("CallbackID", out var tmp_CallbackID))
                {
                    // Binary that is null or shorter than 4 bytes sets the field to 0 rather than
                    // keeping the old value.
                    var tmp_bin = tmp_CallbackID.AsBinary();
                    CallbackID = tmp_bin != null && tmp_bin.Length >= 4 ? Utils.BytesToUInt(tmp_bin) : 0;
                }
                if (_map.TryGetValue("FolderID", out var tmp_FolderID))
                {
                    FolderID = tmp_FolderID.AsUUID();
                }
                if (_map.TryGetValue("TransactionID", out var tmp_TransactionID))
                {
                    TransactionID = tmp_TransactionID.AsUUID();
                }
                if (_map.TryGetValue("NextOwnerMask", out var tmp_NextOwnerMask))
                {
                    var tmp_bin = tmp_NextOwnerMask.AsBinary();
                    NextOwnerMask = tmp_bin != null && tmp_bin.Length >= 4 ? Utils.BytesToUInt(tmp_bin) : 0;
                }
                if (_map.TryGetValue("Type", out var tmp_Type))
                {
                    // Unless the build enables overflow checking, an integer outside -128..127
                    // keeps only its low 8 bits, so 200 becomes -56.
                    Type = (sbyte)tmp_Type.AsInteger();
                }
                if (_map.TryGetValue("InvType", out var tmp_InvType))
                {
                    InvType = (sbyte)tmp_InvType.AsInteger();
                }
                if (_map.TryGetValue("WearableType", out var tmp_WearableType))
                {
                    // The same narrowing applies here to the byte range, so 256 becomes 0.
                    WearableType = (byte)tmp_WearableType.AsInteger();
                }
                if (_map.TryGetValue("Name", out var tmp_Name))
                {
                    // A string value is turned into bytes with StringToBytes; any other type is
                    // read as binary, and a null result becomes an empty array.
                    Name = (tmp_Name.Type == LibreMetaverse.StructuredData.OSDType.String) ? Utils.StringToBytes(tmp_Name.AsString()) : tmp_Name.AsBinary() ?? System.Array.Empty<byte>();
                }
                if (_map.TryGetValue("Description", out var tmp_Description))
                {
                    Description = (tmp_Description.Type == LibreMetaverse.StructuredData.OSDType.String) ? Utils.StringToBytes(tmp_Description.AsString()) : tmp_Description.AsBinary() ?? System.Array.Empty<byte>();
                }
            }

            /// <summary>
            /// Same pattern as AgentDataBlock.DecodeBlock: special decoder first, padded line as
            /// fallback, one entry per field in wire order.
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref System.Text.StringBuilder _result)
            {
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".CallbackID", CallbackID, out var _dec0))
                { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "CallbackID", CallbackID, "uint"); }
                else { _result.AppendLine(_dec0); }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".FolderID", FolderID, out var _dec1))
                { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "FolderID", FolderID, "UUID"); }
                else { _result.AppendLine(_dec1); }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".TransactionID", TransactionID, out var _dec2))
                { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "TransactionID", TransactionID, "UUID"); }
                else { _result.AppendLine(_dec2); }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".NextOwnerMask", NextOwnerMask, out var _dec3))
                { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "NextOwnerMask", NextOwnerMask, "uint"); }
                else { _result.AppendLine(_dec3); }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".Type", Type, out var _dec4))
                { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Type", Type, "sbyte"); }
                else { _result.AppendLine(_dec4); }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".InvType", InvType, out var _dec5))
                { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "InvType", InvType, "sbyte"); }
                else { _result.AppendLine(_dec5); }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".WearableType", WearableType, out var _dec6))
                { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "WearableType", WearableType, "byte"); }
                else { _result.AppendLine(_dec6); }
                // The special decoder gets the raw bytes; the fallback line shows them through
                // BytesToString, treating null as empty.
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".Name", Name, out var _dec7))
                { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Name", Utils.BytesToString(Name ?? Array.Empty<byte>()), "String"); }
                else { _result.AppendLine(_dec7); }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".Description", Description, out var _dec8))
                { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Description", Utils.BytesToString(Description ?? Array.Empty<byte>()), "String"); }
                else { _result.AppendLine(_dec8); }
            }
        }


        #endregion Nested Classes
    }
}
