/*
 * Defines a packet made of a fixed TargetBlock holding two unsigned grid values and a DataBlock
 * holding three UUIDs, an unsigned integer and a length-prefixed byte string. It converts the
 * packet between wire bytes, OSD maps and a text dump. Parsing reads the header, optionally
 * zero-decodes, then feeds one shared cursor through TargetBlock and then DataBlock. Every writer
 * emits the header, TargetBlock, DataBlock and then the acks. Because DataBlock ends in a
 * variable-length string, its Length is recomputed from StringValue on each call, and every outer
 * size depends on it.
 */
using System;
using System.Text;
using LibreMetaverse.StructuredData;
using LibreMetaverse.Interfaces;

namespace LibreMetaverse.Packets
{
    public sealed class RpcScriptRequestInboundPacket : Packet
    {
        /// <summary>
        /// The constructor creates both blocks. Serializers skip a null block and parsers recreate
        /// it, so the wire order stays TargetBlock then DataBlock.
        /// </summary>
        public TargetBlockBlock TargetBlock;
        public DataBlockBlock DataBlock;

        public override int Length
        {
            get
            {
                // Sums the 10-byte header allowance, 8 bytes for the grid block and the variable
                // data block. For example, a 5-byte StringValue gives 10 + 8 + 59 = 77.
                int length = 10;
                if (TargetBlock != null) { length += TargetBlock.Length; }
                if (DataBlock != null) { length += DataBlock.Length; }
                return length;
            }
        }

        public RpcScriptRequestInboundPacket()
        {
            HasVariableBlocks = false;
            Type = PacketType.RpcScriptRequestInbound;
            this.Header = new Header();
            this.Header.Frequency = PacketFrequency.Low;
            // The header is fixed for this type: reliable, low frequency and not zero-coded.
            this.Header.ID = 415;
            this.Header.Reliable = true;
            this.Header.Zerocoded = false;
            this.TargetBlock = new TargetBlockBlock();
            this.DataBlock = new DataBlockBlock();
        }

        public RpcScriptRequestInboundPacket(byte[] bytes, ref int i) : this()
        {
            // packetEnd is the inclusive last index of the whole array. The null zero buffer means
            // nothing is zero-decoded on this path.
            int packetEnd = bytes.Length - 1;
            FromBytes(bytes, ref i, ref packetEnd, null);
        }

        public RpcScriptRequestInboundPacket(Header head, byte[] bytes, ref int i) : this()
        {
            int packetEnd = bytes.Length - 1;
            FromBytes(head, bytes, ref i, ref packetEnd);
        }

        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
        {
            // Decode the header; it also advances i past the header.
            this.Header.FromBytes(bytes, ref i, ref packetEnd);

            // Inline zero-decode when sender indicated Zerocoded.
            if (this.Header.Zerocoded && zeroBuffer != null)
            {
                // The decoded count minus one replaces packetEnd, keeping it inclusive. Both
                // blocks then read from zeroBuffer at the unchanged cursor.
                packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;

                bytes = zeroBuffer;
            }
            // TargetBlock must be read before DataBlock. Each one advances i by the bytes it
            // consumed, and DataBlock's string size is known only after its own prefix has been
            // read.
            if (TargetBlock == null) { TargetBlock = new TargetBlockBlock(); }
            TargetBlock.FromBytes(bytes, ref i);
            if (DataBlock == null) { DataBlock = new DataBlockBlock(); }
            DataBlock.FromBytes(bytes, ref i);
        }

        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            // Adopts the pre-parsed header as-is and reads both blocks from i, with no
            // zero-decoding and without consulting packetEnd.
            this.Header = header;
            if (TargetBlock == null) { TargetBlock = new TargetBlockBlock(); }
            TargetBlock.FromBytes(bytes, ref i);
            if (DataBlock == null) { DataBlock = new DataBlockBlock(); }
            DataBlock.FromBytes(bytes, ref i);
        }

        public override byte[] ToBytes()
        {
            int length = 10;
            if (TargetBlock != null) { length += TargetBlock.Length; }
            if (DataBlock != null) { length += DataBlock.Length; }

            if (this.Header.AckList != null && this.Header.AckList.Length > 0)
            {
                // Each ack adds four bytes, plus one extra byte. With 3 acks on the 77-byte
                // example, length is 77 + 13 = 90.
                length += (this.Header.AckList.Length * 4) + 1;
            }

            byte[] bytes = new byte[length];
            int i = 0;
            this.Header.ToBytes(bytes, ref i);
            if (TargetBlock != null) { TargetBlock.ToBytes(bytes, ref i); }
            if (DataBlock != null) { DataBlock.ToBytes(bytes, ref i); }
            if (this.Header.AckList != null && this.Header.AckList.Length > 0)
            {
                this.Header.AcksToBytes(bytes, ref i);
            }

            return bytes;
        }

        public override byte[][] ToBytesMultiple()
        {
            int i = 0;
            byte[] ackBytes = null;
            int acksLength = 0;

            if (this.Header.AckList != null && this.Header.AckList.Length > 0)
            {
                // The acks are rendered into a side buffer first, so their size is known before
                // the packet buffer is allocated.
                ackBytes = new byte[1 + this.Header.AckList.Length * 4];
                this.Header.AcksToBytes(ackBytes, ref i);
                acksLength = ackBytes.Length;
            }

            int length = 10 + acksLength;
            if (TargetBlock != null) { length += TargetBlock.Length; }
            if (DataBlock != null) { length += DataBlock.Length; }

            byte[] bytes = new byte[length];
            i = 0;
            this.Header.ToBytes(bytes, ref i);

            if (TargetBlock != null) { TargetBlock.ToBytes(bytes, ref i); }
            if (DataBlock != null) { DataBlock.ToBytes(bytes, ref i); }
            // The pre-rendered acks are appended after both blocks, matching the ToBytes layout.
            if (ackBytes != null) { Buffer.BlockCopy(ackBytes, 0, bytes, i, ackBytes.Length); }

            // Even a long StringValue does not split the packet, so a single array is returned.
            return new[] { bytes };
        }

        public override bool UsesBufferPooling => true;

        public override byte[] ToBytes(IByteBufferPool pool, ref int size)
        {
            int length = 10;
            if (TargetBlock != null) { length += TargetBlock.Length; }
            if (DataBlock != null) { length += DataBlock.Length; }

            if (this.Header.AckList != null && this.Header.AckList.Length > 0)
            {
                length += (this.Header.AckList.Length * 4) + 1;
            }

            // size returns the computed length to the caller separately from the leased array.
            size = length;

            byte[] bytes = pool.LeaseBytes(length);
            int i = 0;
            this.Header.ToBytes(bytes, ref i);
            if (TargetBlock != null) { TargetBlock.ToBytes(bytes, ref i); }
            if (DataBlock != null) { DataBlock.ToBytes(bytes, ref i); }
            if (this.Header.AckList != null && this.Header.AckList.Length > 0)
            {
                this.Header.AcksToBytes(bytes, ref i);
            }

            return bytes;
        }

        public override byte[][] ToBytesMultiple(IByteBufferPool pool, out int[] sizes)
        {
            // The pool is not used here. The arrays come from ToBytesMultiple, and each size is
            // that array's full length.
            byte[][] tmp = this.ToBytesMultiple();
            sizes = new int[tmp.Length];
            for (int i = 0; i < tmp.Length; i++)
            {
                sizes[i] = tmp[i].Length;
            }
            return tmp;
        }

        public override OSDMap PacketToOSD()
        {
            OSDMap map = new OSDMap();
            OSDArray TargetBlockArray = new OSDArray(1);
            // Each block becomes a one-element array under its name. An empty map replaces a null
            // block, so both keys are always present.
            TargetBlockArray.Add((TargetBlock != null) ? TargetBlock.ToOSD() : new OSDMap());
            map["TargetBlock"] = TargetBlockArray;
            OSDArray DataBlockArray = new OSDArray(1);
            DataBlockArray.Add((DataBlock != null) ? DataBlock.ToOSD() : new OSDMap());
            map["DataBlock"] = DataBlockArray;
            return map;
        }

        public override void PacketFromOSD(OSDMap _body)
        {
            OSD tmp;
            // A block is restored only when its key holds an array whose first element is a map.
            // Otherwise that block keeps its current values.
            if (_body.TryGetValue("TargetBlock", out tmp))
            {
                OSDArray array = tmp as OSDArray;
                if (array != null && array.Count > 0)
                {
                    OSDMap blockMap = array[0] as OSDMap;
                    if (blockMap != null)
                    {
                        if (TargetBlock == null) { TargetBlock = new TargetBlockBlock(); }
                        TargetBlock.FromOSD(blockMap);
                    }
                }
            }
            if (_body.TryGetValue("DataBlock", out tmp))
            {
                OSDArray array = tmp as OSDArray;
                if (array != null && array.Count > 0)
                {
                    OSDMap blockMap = array[0] as OSDMap;
                    if (blockMap != null)
                    {
                        if (DataBlock == null) { DataBlock = new DataBlockBlock(); }
                        DataBlock.FromOSD(blockMap);
                    }
                }
            }
        }

        internal override void DecodePayload(ref StringBuilder _result)
        {
            string _pktName = Type.ToString();
            // Both section headings are written even if a block is null.
            _result.AppendFormat("{0,30}\n", "-- TargetBlock --");
            if (TargetBlock != null) { TargetBlock.DecodeBlock(_pktName, "TargetBlock", ref _result); }
            _result.AppendFormat("{0,30}\n", "-- DataBlock --");
            if (DataBlock != null) { DataBlock.DecodeBlock(_pktName, "DataBlock", ref _result); }
        }


        public sealed class TargetBlockBlock : PacketBlock
        {
            public uint GridX;
            public uint GridY;

            public override int Length
            {
                get
                {
                    // Two 4-byte unsigned integers.
                    return 8;
                }
            }

            public TargetBlockBlock() { }

            public TargetBlockBlock(byte[] bytes, ref int i) { FromBytes(bytes, ref i); }

            public override void FromBytes (byte[] bytes, ref int i)
            {
            try
            {
            // The value is little-endian, with the first byte lowest, so bytes 00 01 00 00 give
            // 256. A short buffer throws inside the try and surfaces as MalformedDataException.
            this.GridX = (uint)((bytes[i++]) + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
            this.GridY = (uint)((bytes[i++]) + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));


            }
            catch (Exception)
            {
            throw new MalformedDataException();
            }
            }
            public override void ToBytes (byte[] bytes, ref int i)
            {
            GeneratedEnsure.EnsureRemaining(bytes, i, 4, "GridX");
            // Each value gets an EnsureRemaining call for its four bytes before Utils.UIntToBytes
            // writes it at i.
            Utils.UIntToBytes(GridX, bytes, i); i += 4;
            GeneratedEnsure.EnsureRemaining(bytes, i, 4, "GridY");
            Utils.UIntToBytes(GridY, bytes, i); i += 4;


            }

            public OSDMap ToOSD()
            {
            OSDMap map = new OSDMap();
            // The integers are stored in OSD as binary byte arrays, not as OSD integers, and
            // FromOSD reads them back the same way.
            map["GridX"] = OSD.FromBinary(Utils.UIntToBytes(GridX));
            map["GridY"] = OSD.FromBinary(Utils.UIntToBytes(GridY));


            return map;
            }

            public void FromOSD(OSDMap _map)
            {
            OSD _tmp;
            if (_map.TryGetValue("GridX", out _tmp))
            {
            var b = _tmp.AsBinary();
            // Missing binary, or binary shorter than four bytes, yields 0 rather than an error.
            this.GridX = (b != null && b.Length >= 4) ? Utils.BytesToUInt(b) : 0;
            }
            if (_map.TryGetValue("GridY", out _tmp))
            {
            var b = _tmp.AsBinary();
            this.GridY = (b != null && b.Length >= 4) ? Utils.BytesToUInt(b) : 0;
            }
            }
            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
            string _special;
            if (PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".GridX", ((this.GridX)), out _special))
            { _result.AppendLine(_special); }
            else
            { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "GridX", ((this.GridX).ToString()), "uint"); }
            if (PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".GridY", ((this.GridY)), out _special))
            { _result.AppendLine(_special); }
            else
            { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "GridY", ((this.GridY).ToString()), "uint"); }

            }
        }

        public sealed class DataBlockBlock : PacketBlock
        {
            public UUID TaskID;
            public UUID ItemID;
            public UUID ChannelID;
            public uint IntValue;
            public byte[] StringValue;

            public override int Length
            {
                get
                {
                    // The base 52 covers three 16-byte UUIDs plus the 4-byte IntValue, and 2 more
                    // bytes hold the string length prefix. A 5-byte StringValue gives 52 + 2 + 5 =
                    // 59. A null one adds nothing.
                    int length = 52;
                    length += 2;
                    if (StringValue != null) { length += StringValue.Length; }
                    return length;
                }
            }

            public DataBlockBlock() { }

            public DataBlockBlock(byte[] bytes, ref int i) { FromBytes(bytes, ref i); }

            public override void FromBytes (byte[] bytes, ref int i)
            {
            try
            {
            this.TaskID = new UUID(bytes, i); i += 16;
            this.ItemID = new UUID(bytes, i); i += 16;
            this.ChannelID = new UUID(bytes, i); i += 16;
            // IntValue uses the same little-endian assembly as the grid values.
            this.IntValue = (uint)((bytes[i++]) + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
            int length;
            // The length is a two-byte little-endian prefix, so at most 65535 bytes are read. For
            // example, bytes 2C 01 mean 300.
            length = bytes[i++] + (bytes[i++] << 8);
            // A zero prefix gives an empty array, never null, so StringValue is non-null after
            // parsing.
            if(length > 0)
            {
            // Copies exactly length bytes. If the buffer is too short, BlockCopy throws and the
            // catch turns the error into MalformedDataException.
            this.StringValue = new byte[length];
            Buffer.BlockCopy(bytes, i, this.StringValue, 0, length);
            i+=length;
            }
            else { this.StringValue = new byte[0]; }

            }
            catch (Exception)
            {
            throw new MalformedDataException();
            }
            }
            public override void ToBytes (byte[] bytes, ref int i)
            {
            GeneratedEnsure.EnsureRemaining(bytes, i, 16, "TaskID");
            TaskID.ToBytes(bytes, i); i += 16;
            GeneratedEnsure.EnsureRemaining(bytes, i, 16, "ItemID");
            ItemID.ToBytes(bytes, i); i += 16;
            GeneratedEnsure.EnsureRemaining(bytes, i, 16, "ChannelID");
            ChannelID.ToBytes(bytes, i); i += 16;
            GeneratedEnsure.EnsureRemaining(bytes, i, 4, "IntValue");
            Utils.UIntToBytes(IntValue, bytes, i); i += 4;
            if (this.StringValue != null)
            {
            // A single check covers the 2-byte prefix and the string together before any byte is
            // written.
            GeneratedEnsure.EnsureRemaining(bytes, i, 2 + this.StringValue.Length, "StringValue");
            // The low byte is written first, then the high byte. A 300-byte value writes 2C then
            // 01, which matches what FromBytes reads.
            bytes[i++] = (byte)(this.StringValue.Length % 256);
            bytes[i++] = (byte)((this.StringValue.Length >> 8) % 256);
            Buffer.BlockCopy(this.StringValue, 0, bytes, i, this.StringValue.Length);
            i += this.StringValue.Length;
            }
            else
            {
            // A null StringValue is written as a zero prefix, which FromBytes reads back as an
            // empty array.
            GeneratedEnsure.EnsureRemaining(bytes, i, 2, "StringValue");
            bytes[i++] = 0;
            bytes[i++] = 0;
            }

            }

            public OSDMap ToOSD()
            {
            OSDMap map = new OSDMap();
            map["TaskID"] = OSD.FromUUID(this.TaskID);
            map["ItemID"] = OSD.FromUUID(this.ItemID);
            map["ChannelID"] = OSD.FromUUID(this.ChannelID);
            map["IntValue"] = OSD.FromBinary(Utils.UIntToBytes(IntValue));
            // StringValue always goes out as binary, with null sent as an empty array.
            map["StringValue"] = (StringValue != null)?OSD.FromBinary(this.StringValue):OSD.FromBinary(new byte[0]);

            return map;
            }

            public void FromOSD(OSDMap _map)
            {
            OSD _tmp;
            if (_map.TryGetValue("TaskID", out _tmp))
            {
            this.TaskID = _tmp.AsUUID();
            }
            if (_map.TryGetValue("ItemID", out _tmp))
            {
            this.ItemID = _tmp.AsUUID();
            }
            if (_map.TryGetValue("ChannelID", out _tmp))
            {
            this.ChannelID = _tmp.AsUUID();
            }
            if (_map.TryGetValue("IntValue", out _tmp))
            {
            var b = _tmp.AsBinary();
            // Follows the same rule as the grid values: missing or short binary gives 0.
            this.IntValue = (b != null && b.Length >= 4) ? Utils.BytesToUInt(b) : 0;
            }
            if (_map.TryGetValue("StringValue", out _tmp))
            {
            // Accepts a string node, converted with Utils.StringToBytes, or binary. A null binary
            // result becomes an empty array, so this never sets StringValue to null.
            this.StringValue = (_tmp.Type == OSDType.String) ? Utils.StringToBytes(_tmp.AsString()) : (_tmp.AsBinary() ?? Array.Empty<byte>());
            }
            }
            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
            string _special;
            if (PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".TaskID", ((this.TaskID)), out _special))
            { _result.AppendLine(_special); }
            else
            { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "TaskID", ((this.TaskID).ToString()), "UUID"); }
            if (PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".ItemID", ((this.ItemID)), out _special))
            { _result.AppendLine(_special); }
            else
            { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "ItemID", ((this.ItemID).ToString()), "UUID"); }
            if (PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".ChannelID", ((this.ChannelID)), out _special))
            { _result.AppendLine(_special); }
            else
            { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "ChannelID", ((this.ChannelID).ToString()), "UUID"); }
            if (PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".IntValue", ((this.IntValue)), out _special))
            { _result.AppendLine(_special); }
            else
            { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "IntValue", ((this.IntValue).ToString()), "uint"); }
            // The special decoder receives the raw bytes. The default line converts them with
            // Utils.BytesToString, treating null as empty.
            if (PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".StringValue", ((this.StringValue)), out _special))
            { _result.AppendLine(_special); }
            else
            { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "StringValue", Utils.BytesToString(this.StringValue ?? Array.Empty<byte>()), "String"); }

            }
        }
    }
}
