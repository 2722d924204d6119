/*
 * Models one message that pairs an image identifier and a 16-bit Packet number with a
 * length-prefixed byte payload, and moves it between raw wire bytes, OSD maps and readable debug
 * text. The outer packet owns one ImageIDBlock and one ImageDataBlock and handles them in that
 * order, because the wire layout puts the 18-byte ID block before the variable-length data block.
 * Parsing reads the header, optionally zero-decodes the rest, and then reads each block from a
 * shared position index. Serializing sizes the buffer from the blocks' Length values, then writes
 * the header, the blocks and any pending acks.
 */
using System;
using System.Text;
using LibreMetaverse;
using LibreMetaverse.StructuredData;

namespace LibreMetaverse.Packets
{
    /// <summary>
    /// Packet sent in response to &lt; /br &gt;
    /// RequestImagePacket, contains JPEG2000 &lt; /br &gt;
    /// texture.Discarded: 1 UnknownFlags: 0 &lt; /br &gt;
    /// </summary>
    public sealed class ImagePacketPacket : Packet
    {
        /// <exclude/>
        public ImageIDBlock ImageID;
        /// <exclude/>
        public ImageDataBlock ImageData;

        /// <exclude/>
        public override int Length
        {
            get
            {
                // Starts from the fixed 7 counted for the header and adds each present block's
                // size; acks are not included here, unlike in ToBytes. Example: 600 data bytes
                // give 7 + 18 + (2 + 600) = 627.
                int length = 7;
                if (this.ImageID != null) { length += this.ImageID.Length; }
                if (this.ImageData != null) { length += this.ImageData.Length; }
                return length;
            }
        }

        /// <summary>Constructor, builds empty Packet object</summary>
        public ImagePacketPacket()
        {
            // Both blocks occur exactly once, so the packet has no variable-count blocks and
            // ToBytesMultiple returns a single array.
            HasVariableBlocks = false;
            Type = PacketType.ImagePacket;
            Header = new Header();
            Header.Frequency = PacketFrequency.High;
            // Marks the header as message 10 in the High frequency, sent reliably and without
            // zero-coding; both blocks are created so a fresh packet can be serialized or filled
            // field by field without null checks.
            Header.ID = 10;
            Header.Reliable = true;
            Header.Zerocoded = false;
            ImageID = new ImageIDBlock();
            ImageData = new ImageDataBlock();
        }

        /// <summary>Constructor, builds Packet object from byte array</summary>
        /// <param name="bytes">Raw bytes</param>
        /// <param name="i">Position in byte array</param>
        public ImagePacketPacket(byte[] bytes, ref int i)
            : this()
        {
            // packetEnd is the last valid index; passing a null zeroBuffer means a zero-coded
            // payload is read as it stands rather than decoded.
            int packetEnd = bytes.Length - 1;
            FromBytes(bytes, ref i, ref packetEnd, null);
        }

        /// <summary>Constructor, builds Packet object from byte array</summary>
        /// <param name="head">Packet header</param>
        /// <param name="bytes">Raw bytes</param>
        /// <param name="i">Position in byte array</param>
        public ImagePacketPacket(Header head, byte[] bytes, ref int i)
            : this()
        {
            // The caller has already parsed the header, so only the blocks are read, starting at
            // i.
            int packetEnd = bytes.Length - 1;
            FromBytes(head, bytes, ref i, ref packetEnd);
        }

        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
        {
            Header.FromBytes(bytes, ref i, ref packetEnd);
            // Decoding happens only when the header says zero-coded and a scratch buffer was
            // supplied; packetEnd then becomes the last index of the decoded data, and the blocks
            // are read from zeroBuffer at the same offset i.
            if (Header.Zerocoded && zeroBuffer != null)
            {
                packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;
                bytes = zeroBuffer;
            }
            // Blocks are recreated if a caller set them to null; the ID block must be read first
            // since it precedes the data in the byte stream.
            if (ImageID == null) { ImageID = new ImageIDBlock(); }
            ImageID.FromBytes(bytes, ref i);
            if (ImageData == null) { ImageData = new ImageDataBlock(); }
            ImageData.FromBytes(bytes, ref i);
        }

        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            // The supplied header replaces the one built by the constructor; packetEnd is not
            // consulted and no zero-decoding is done here.
            Header = header;
            if (ImageID == null) { ImageID = new ImageIDBlock(); }
            ImageID.FromBytes(bytes, ref i);
            if (ImageData == null) { ImageData = new ImageDataBlock(); }
            ImageData.FromBytes(bytes, ref i);
        }

        public override byte[] ToBytes()
        {
            int length = 7;
            if (ImageID != null) { length += ImageID.Length; }
            if (ImageData != null) { length += ImageData.Length; }
            // Each ack adds four bytes plus one more byte, so three acks add 13 and the 627-byte
            // example becomes 640.
            if (Header.AckList != null && Header.AckList.Length > 0) { length += Header.AckList.Length * 4 + 1; }
            byte[] bytes = new byte[length];
            int i = 0;
            // Write order must match the read order in FromBytes: header, ID block, data block,
            // then acks last.
            Header.ToBytes(bytes, ref i);
            if (ImageID != null) { ImageID.ToBytes(bytes, ref i); }
            if (ImageData != null) { ImageData.ToBytes(bytes, ref i); }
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
        /// Same layout as ToBytes, but the buffer is leased from the pool and size reports the
        /// computed byte count, so the number of written bytes is known even if the leased array is
        /// larger.
        /// </summary>
        public override byte[] ToBytes(LibreMetaverse.Interfaces.IByteBufferPool pool, ref int size)
        {
            int length = 7;
            if (this.ImageID != null) { length += this.ImageID.Length; }
            if (this.ImageData != null) { length += this.ImageData.Length; }
            if (Header.AckList != null && Header.AckList.Length > 0) { length += Header.AckList.Length * 4 + 1; }
            size = length;
            byte[] bytes = pool.LeaseBytes(length);
            int i = 0;
            Header.ToBytes(bytes, ref i);
            if (ImageID != null) { ImageID.ToBytes(bytes, ref i); }
            if (ImageData != null) { ImageData.ToBytes(bytes, ref i); }
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        public override byte[][] ToBytesMultiple(LibreMetaverse.Interfaces.IByteBufferPool pool, out int[] sizes)
        {
            // The pool is not used here; each sizes entry is simply the length of the matching
            // array from ToBytesMultiple.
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
                // Each block is wrapped in a one-element array under its own key, and a null block
                // becomes an empty map so both keys are always present.
                array.Add(ImageID != null ? ImageID.ToOSD() : new OSDMap());
                body["ImageID"] = array;
            }
            {
                OSDArray array = new OSDArray(1);
                array.Add(ImageData != null ? ImageData.ToOSD() : new OSDMap());
                body["ImageData"] = array;
            }
            return body;
        }

        public override void PacketFromOSD(OSDMap _body)
        {
            OSD tmp;
            // A missing key, a non-array value, an empty array or a first element that is not a
            // map leaves the current block untouched; only the first element is read.
            if (_body.TryGetValue("ImageID", out tmp))
            {
                OSDArray array = tmp as OSDArray;
                if (array != null && array.Count > 0)
                {
                    OSDMap map = array[0] as OSDMap;
                    if (map != null)
                    {
                        if (ImageID == null) { ImageID = new ImageIDBlock(); }
                        ImageID.FromOSD(map);
                    }
                }
            }
            if (_body.TryGetValue("ImageData", out tmp))
            {
                OSDArray array = tmp as OSDArray;
                if (array != null && array.Count > 0)
                {
                    OSDMap map = array[0] as OSDMap;
                    if (map != null)
                    {
                        if (ImageData == null) { ImageData = new ImageDataBlock(); }
                        ImageData.FromOSD(map);
                    }
                }
            }
        }

        internal override void DecodePayload(ref StringBuilder _result)
        {
            var pktName = Type.ToString();
            // Section labels are written even when the block is null, in which case no fields
            // follow.
            _result.AppendFormat("{0,30}\n", "-- ImageID --");
            if (ImageID != null) ImageID.DecodeBlock(pktName, "ImageID", ref _result);
            _result.AppendFormat("{0,30}\n", "-- ImageData --");
            if (ImageData != null) ImageData.DecodeBlock(pktName, "ImageData", ref _result);
        }

        #region Packet Blocks

        /// <summary>
        /// Fixed 18-byte block: a 16-byte UUID followed by a 16-bit unsigned Packet value.
        /// </summary>
        public sealed class ImageIDBlock : PacketBlock
        {
            /// <exclude/>
            public UUID ID;
            /// <exclude/>
            public ushort Packet;

            /// <exclude/>
            public override int Length
            {
                get { return 18; }
            }

            public ImageIDBlock() { }

            public ImageIDBlock(byte[] bytes, ref int i) { FromBytes(bytes, ref i); }

            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    ID = new UUID(bytes, i); i += 16;
                    // Low byte first, so bytes 0x34 then 0x12 give 0x1234, which is 4660; any read
                    // past the array end surfaces as MalformedDataException.
                    Packet = (ushort)(bytes[i++] + (bytes[i++] << 8));
                }
                catch (Exception)
                {
                    throw new MalformedDataException();
                }
            }

            public override void ToBytes(byte[] bytes, ref int i)
            {
                // Room is checked before each field is written, and the Packet value is split back
                // into a low byte then a high byte to match FromBytes.
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "ID");
                ID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 2, "Packet");
                bytes[i++] = (byte)(Packet % 256);
                bytes[i++] = (byte)((Packet >> 8) % 256);
            }

            public OSDMap ToOSD()
            {
                return new OSDMap {
                    ["ID"] = OSD.FromUUID(ID),
                    ["Packet"] = OSD.FromInteger(Packet)
                };
            }

            public void FromOSD(OSDMap _map)
            {
                OSD tmp;
                if (_map.TryGetValue("ID", out tmp))
                    ID = tmp.AsUUID();
                // The integer is cast to ushort unchecked, so 70000 becomes 4464.
                if (_map.TryGetValue("Packet", out tmp))
                    Packet = (ushort)tmp.AsInteger();
            }

            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                // The lookup key joins the packet type, block and field names, as in
                // "ImagePacket.ImageID.ID"; a special decoder's text replaces the default padded
                // name, value and type line.
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".ID", ID, out var special))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "ID", ID, "UUID");
                else
                    _result.AppendLine(special);

                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".Packet", Packet, out special))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Packet", Packet, "ushort");
                else
                    _result.AppendLine(special);
            }
        }

        /// <summary>
        /// Variable-size block whose Length is two prefix bytes plus the payload, so a null or
        /// empty Data still occupies 2 bytes.
        /// </summary>
        public sealed class ImageDataBlock : PacketBlock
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

            public ImageDataBlock() { }

            public ImageDataBlock(byte[] bytes, ref int i) { FromBytes(bytes, ref i); }

            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    // The two-byte little-endian prefix gives the payload size, so 0x58 0x02 means
                    // 600 bytes are copied; zero yields an empty array rather than null, and a
                    // prefix larger than the remaining bytes raises MalformedDataException.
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
                // A null payload is written as a zero length prefix with no bytes after it, which
                // reads back as an empty array.
                if (Data == null)
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 2, "Data");
                    bytes[i++] = 0; bytes[i++] = 0;
                    return;
                }
                GeneratedEnsure.EnsureRemaining(bytes, i, 2 + Data.Length, "Data");
                // The length is written low byte first to mirror FromBytes.
                bytes[i++] = (byte)(Data.Length % 256); bytes[i++] = (byte)((Data.Length >> 8) % 256);
                Buffer.BlockCopy(Data, 0, bytes, i, Data.Length); i += Data.Length;
            }

            public OSDMap ToOSD()
            {
                // A null payload is exported as empty binary, so the "Data" key is always present.
                return new OSDMap {
                    ["Data"] = Data != null ? OSD.FromBinary(Data) : OSD.FromBinary(Array.Empty<byte>())
                };
            }

            public void FromOSD(OSDMap _map)
            {
                OSD tmp;
                // A string value is turned into bytes with Utils.StringToBytes; other types go
                // through AsBinary, with null replaced by an empty array.
                if (_map.TryGetValue("Data", out tmp))
                    Data = tmp.Type != OSDType.String ? (tmp.AsBinary() ?? Array.Empty<byte>()) : Utils.StringToBytes(tmp.AsString());
            }

            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                // Without a special decoder the payload is shown as text through
                // Utils.BytesToString, with null treated as empty.
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".Data", Data, out var special))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Data", Utils.BytesToString(Data ?? Array.Empty<byte>()), "String");
                else
                    _result.AppendLine(special);
            }
        }
        #endregion Packet Blocks
    }
}
