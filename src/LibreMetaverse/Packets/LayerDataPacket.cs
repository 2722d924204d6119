/*
 * Models one message that carries a one-byte layer Type and a length-prefixed data payload, and
 * converts it between raw wire bytes, OSD maps and readable debug text. The packet owns one
 * LayerIDBlock and one LayerDataBlock and processes them in that fixed order, since the single
 * Type byte precedes the variable-length data on the wire. Parsing reads the header, optionally
 * zero-decodes, then advances a shared index through each block. Serialization sizes a buffer from
 * the blocks' Length values and writes the header, the blocks and any queued acks.
 */
using System;
using System.Text;
using LibreMetaverse;
using LibreMetaverse.StructuredData;

namespace LibreMetaverse.Packets
{
    /// <summary>
    /// Transmits one layer of terrain data. &lt; /br &gt;
    /// Use LayerDataType enum for the meaning of Type field.
    /// </summary>
    public sealed class LayerDataPacket : Packet
    {
        /// <exclude/>
        public LayerIDBlock LayerID;
        /// <exclude/>
        public LayerDataBlock LayerData;

        /// <exclude/>
        public override int Length
        {
            get
            {
                // Fixed 7 for the header plus each present block; acks are added only in the
                // ToBytes methods. Example: 200 data bytes give 7 + 1 + (2 + 200) = 210.
                int length = 7;
                if (this.LayerID != null) { length += this.LayerID.Length; }
                if (this.LayerData != null) { length += this.LayerData.Length; }
                return length;
            }
        }

        /// <summary>Constructor, builds empty Packet object</summary>
        public LayerDataPacket()
        {
            // Each block appears once, so there are no variable-count blocks and ToBytesMultiple
            // produces one array.
            HasVariableBlocks = false;
            Type = PacketType.LayerData;
            Header = new Header();
            Header.Frequency = PacketFrequency.High;
            // Registers as message 11 in the High frequency, reliable and not zero-coded; both
            // blocks start non-null so fields can be set directly.
            Header.ID = 11;
            Header.Reliable = true;
            Header.Zerocoded = false;
            LayerID = new LayerIDBlock();
            LayerData = new LayerDataBlock();
        }

        /// <summary>Constructor, builds Packet object from byte array</summary>
        /// <param name="bytes">Raw bytes</param>
        /// <param name="i">Position in byte array</param>
        public LayerDataPacket(byte[] bytes, ref int i)
            : this()
        {
            // With a null zeroBuffer the header is parsed but a zero-coded body is not expanded;
            // packetEnd starts at the array's last index.
            int packetEnd = bytes.Length - 1;
            FromBytes(bytes, ref i, ref packetEnd, null);
        }

        /// <summary>Constructor, builds Packet object from byte array</summary>
        /// <param name="head">Packet header</param>
        /// <param name="bytes">Raw bytes</param>
        /// <param name="i">Position in byte array</param>
        public LayerDataPacket(Header head, byte[] bytes, ref int i)
            : this()
        {
            // The header is taken as already parsed, so i must point at the first block byte.
            int packetEnd = bytes.Length - 1;
            FromBytes(head, bytes, ref i, ref packetEnd);
        }

        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
        {
            Header.FromBytes(bytes, ref i, ref packetEnd);
            // The body is expanded only when the zero-coded flag is set and a scratch buffer is
            // given; afterwards packetEnd marks the end of the decoded bytes, and reading
            // continues in zeroBuffer at offset i.
            if (Header.Zerocoded && zeroBuffer != null)
            {
                packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;
                bytes = zeroBuffer;
            }
            // Null blocks are replaced before reading; the one-byte ID block has to come first
            // because it precedes the data in the stream.
            if (LayerID == null) { LayerID = new LayerIDBlock(); }
            LayerID.FromBytes(bytes, ref i);
            if (LayerData == null) { LayerData = new LayerDataBlock(); }
            LayerData.FromBytes(bytes, ref i);
        }

        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            // Replaces the constructor's header wholesale; packetEnd is ignored and the bytes are
            // treated as not zero-coded.
            Header = header;
            if (LayerID == null) { LayerID = new LayerIDBlock(); }
            LayerID.FromBytes(bytes, ref i);
            if (LayerData == null) { LayerData = new LayerDataBlock(); }
            LayerData.FromBytes(bytes, ref i);
        }

        public override byte[] ToBytes()
        {
            int length = 7;
            if (LayerID != null) { length += LayerID.Length; }
            if (LayerData != null) { length += LayerData.Length; }
            // Acks cost four bytes each plus one extra byte, so two acks grow the 210-byte example
            // to 219.
            if (Header.AckList != null && Header.AckList.Length > 0) { length += Header.AckList.Length * 4 + 1; }
            byte[] bytes = new byte[length];
            int i = 0;
            // The write sequence mirrors FromBytes exactly; swapping the blocks would misalign
            // every later field when the bytes are read back.
            Header.ToBytes(bytes, ref i);
            if (LayerID != null) { LayerID.ToBytes(bytes, ref i); }
            if (LayerData != null) { LayerData.ToBytes(bytes, ref i); }
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        public override byte[][] ToBytesMultiple()
        {
            return new byte[][] { ToBytes() };
        }

        // Buffer-pooling overrides
        public override bool UsesBufferPooling => true;

        /// <summary>
        /// Identical layout to ToBytes, but the array comes from the pool and size carries the
        /// computed count, so the written span is known even if the lease returns a bigger array.
        /// </summary>
        public override byte[] ToBytes(LibreMetaverse.Interfaces.IByteBufferPool pool, ref int size)
        {
            int length = 7;
            if (this.LayerID != null) { length += this.LayerID.Length; }
            if (this.LayerData != null) { length += this.LayerData.Length; }
            if (Header.AckList != null && Header.AckList.Length > 0) { length += Header.AckList.Length * 4 + 1; }
            size = length;
            byte[] bytes = pool.LeaseBytes(length);
            int i = 0;
            Header.ToBytes(bytes, ref i);
            if (LayerID != null) { LayerID.ToBytes(bytes, ref i); }
            if (LayerData != null) { LayerData.ToBytes(bytes, ref i); }
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        public override byte[][] ToBytesMultiple(LibreMetaverse.Interfaces.IByteBufferPool pool, out int[] sizes)
        {
            // The pool argument goes unused; sizes just mirrors the lengths of the arrays from
            // ToBytesMultiple.
            var arrays = ToBytesMultiple();
            sizes = new int[arrays.Length];
            for (int idx = 0; idx < arrays.Length; idx++) sizes[idx] = arrays[idx].Length;
            return arrays;
        }

        /// <summary>
        /// Convert the packet to OSD
        /// </summary>
        public override OSDMap PacketToOSD()
        {
            var body = new OSDMap();
            {
                OSDArray array = new OSDArray(1);
                // Each block goes into a one-element array keyed by its block name; a null block
                // is exported as an empty map so the key still exists.
                array.Add(LayerID != null ? LayerID.ToOSD() : new OSDMap());
                body["LayerID"] = array;
            }
            {
                OSDArray array = new OSDArray(1);
                array.Add(LayerData != null ? LayerData.ToOSD() : new OSDMap());
                body["LayerData"] = array;
            }
            return body;
        }

        public override void PacketFromOSD(OSDMap _body)
        {
            OSD tmp;
            // Absent keys, non-array values, empty arrays or non-map first entries leave the
            // existing block as it was; extra array entries are ignored.
            if (_body.TryGetValue("LayerID", out tmp))
            {
                OSDArray array = tmp as OSDArray;
                if (array != null && array.Count > 0)
                {
                    OSDMap map = array[0] as OSDMap;
                    if (map != null)
                    {
                        if (LayerID == null) { LayerID = new LayerIDBlock(); }
                        LayerID.FromOSD(map);
                    }
                }
            }
            if (_body.TryGetValue("LayerData", out tmp))
            {
                OSDArray array = tmp as OSDArray;
                if (array != null && array.Count > 0)
                {
                    OSDMap map = array[0] as OSDMap;
                    if (map != null)
                    {
                        if (LayerData == null) { LayerData = new LayerDataBlock(); }
                        LayerData.FromOSD(map);
                    }
                }
            }
        }

        internal override void DecodePayload(ref StringBuilder _result)
        {
            var pktName = Type.ToString();
            // The block heading is appended regardless, so a null block shows as a heading with no
            // fields.
            _result.AppendFormat("{0,30}\n", "-- LayerID --");
            if (LayerID != null) LayerID.DecodeBlock(pktName, "LayerID", ref _result);
            _result.AppendFormat("{0,30}\n", "-- LayerData --");
            if (LayerData != null) LayerData.DecodeBlock(pktName, "LayerData", ref _result);
        }

        #region Packet Blocks

        /// <summary>
        /// One-byte block whose only field is the layer Type.
        /// </summary>
        public sealed class LayerIDBlock : PacketBlock
        {
            /// <exclude/>
            public byte Type;

            /// <exclude/>
            public override int Length
            {
                get { return 1; }
            }

            public LayerIDBlock() { }

            public LayerIDBlock(byte[] bytes, ref int i) { FromBytes(bytes, ref i); }

            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    // Reading past the end of the array throws here, and the exception is
                    // rewrapped as MalformedDataException.
                    Type = bytes[i++];
                }
                catch (Exception)
                {
                    throw new MalformedDataException();
                }
            }

            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, "Type");
                bytes[i++] = Type;
            }

            public OSDMap ToOSD()
            {
                return new OSDMap {
                    ["Type"] = OSD.FromInteger(Type)
                };
            }

            public void FromOSD(OSDMap _map)
            {
                OSD tmp;
                // The integer is truncated to a byte without checking, so 300 becomes 44.
                if (_map.TryGetValue("Type", out tmp))
                    Type = (byte)tmp.AsInteger();
            }

            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                // The key is built from the packet type, block and field, as in
                // "LayerData.LayerID.Type"; a matching special decoder replaces the default line.
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".Type", Type, out var special))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Type", Type, "byte");
                else
                    _result.AppendLine(special);
            }
        }

        /// <summary>
        /// Variable-size block made of a two-byte length prefix followed by the data, so its Length
        /// is never below 2.
        /// </summary>
        public sealed class LayerDataBlock : PacketBlock
        {
            /// <exclude/>
            public byte[] Data;

            /// <exclude/>
            public override int Length
            {
                get
                {
                    int length = 0;
                    length += 2;
                    if (Data != null) { length += Data.Length; }
                    return length;
                }
            }

            public LayerDataBlock() { }

            public LayerDataBlock(byte[] bytes, ref int i) { FromBytes(bytes, ref i); }

            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    // The length prefix is little-endian, so 0xC8 0x00 means 200 bytes; zero gives
                    // an empty array, and a prefix longer than the remaining bytes ends in
                    // MalformedDataException.
                    int length = bytes[i++] + (bytes[i++] << 8);
                    if (length > 0) { Data = new byte[length]; Buffer.BlockCopy(bytes, i, Data, 0, length); i += length; }
                    else { Data = Array.Empty<byte>(); }
                }
                catch (Exception)
                {
                    throw new MalformedDataException();
                }
            }

            public override void ToBytes(byte[] bytes, ref int i)
            {
                // Null data is sent as a bare zero prefix and reads back as an empty array, not
                // null.
                if (Data == null)
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 2, "Data");
                    bytes[i++] = 0; bytes[i++] = 0;
                    return;
                }
                GeneratedEnsure.EnsureRemaining(bytes, i, 2 + Data.Length, "Data");
                // Prefix bytes are written low then high to match FromBytes.
                bytes[i++] = (byte)(Data.Length % 256); bytes[i++] = (byte)((Data.Length >> 8) % 256);
                Buffer.BlockCopy(Data, 0, bytes, i, Data.Length); i += Data.Length;
            }

            public OSDMap ToOSD()
            {
                // Null data exports as empty binary, so "Data" is always present.
                return new OSDMap {
                    ["Data"] = Data != null ? OSD.FromBinary(Data) : OSD.FromBinary(Array.Empty<byte>())
                };
            }

            public void FromOSD(OSDMap _map)
            {
                OSD tmp;
                // String values become bytes through Utils.StringToBytes; anything else uses
                // AsBinary, with null mapped to an empty array.
                if (_map.TryGetValue("Data", out tmp))
                    Data = tmp.Type != OSDType.String ? (tmp.AsBinary() ?? Array.Empty<byte>()) : Utils.StringToBytes(tmp.AsString());
            }

            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                // The fallback shows the bytes as text through Utils.BytesToString, treating null
                // as empty.
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".Data", Data, out var special))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Data", Utils.BytesToString(Data ?? Array.Empty<byte>()), "String");
                else
                    _result.AppendLine(special);
            }
        }
        #endregion Packet Blocks
    }
}
