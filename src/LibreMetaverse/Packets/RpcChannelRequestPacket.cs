/*
 * Converts one fixed-size request message, holding two grid coordinates and two UUIDs, between its
 * wire bytes, a structured OSD map and a readable text dump. The outer packet owns the header and
 * a single DataBlock, and each path handles the header or the map wrapper itself before handing
 * field work to the block. Wire encoding writes the header, then the block, then any appended
 * acknowledgements, sizing the buffer beforehand, so Length and the block writers must agree.
 * Parsing reads the header first, may swap in a zero-decoded buffer, then reads the block from the
 * same index.
 */
using System;
using LibreMetaverse.Interfaces;
using LibreMetaverse.StructuredData;

namespace LibreMetaverse.Packets
{
    public sealed class RpcChannelRequestPacket : Packet
    {
        /// <summary>
        /// The packet's only block. Constructors create it, and the parse and OSD paths recreate it
        /// if it was set to null; serializers skip it when null, leaving only the header.
        /// </summary>
        public DataBlockBlock DataBlock;

        /// <summary>
        /// A fixed 10 header bytes plus the block's 40, giving 50; acknowledgements are not counted
        /// here but are added in ToBytes.
        /// </summary>
        public override int Length
        {
            get
            {
                int length = 10;
                if (DataBlock != null) { length += DataBlock.Length; }
                return length;
            }
        }

        /// <summary>
        /// Sets the header for this message: low frequency, ID 413, reliable and not zero-coded;
        /// parsing may replace or overwrite it afterwards.
        /// </summary>
        public RpcChannelRequestPacket()
        {
            HasVariableBlocks = false;
            Type = PacketType.RpcChannelRequest;
            this.Header = new Header();
            this.Header.Frequency = PacketFrequency.Low;
            this.Header.ID = 413;
            this.Header.Reliable = true;
            this.Header.Zerocoded = false;
            DataBlock = new DataBlockBlock();
        }

        /// <summary>
        /// Treats the whole array as one packet, so packetEnd is its last index, and passes no zero
        /// buffer, so no zero-decoding happens on this path.
        /// </summary>
        public RpcChannelRequestPacket(byte[] bytes, ref int i) : this()
        {
            int packetEnd = bytes.Length - 1;
            FromBytes(bytes, ref i, ref packetEnd, null);
        }

        /// <summary>
        /// Uses a header the caller already parsed, so i must point at the first block byte.
        /// </summary>
        public RpcChannelRequestPacket(Header head, byte[] bytes, ref int i) : this()
        {
            int packetEnd = bytes.Length - 1;
            FromBytes(head, bytes, ref i, ref packetEnd);
        }

        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
        {
            this.Header.FromBytes(bytes, ref i, ref packetEnd);
            // For a zero-coded header with a scratch buffer, the data is expanded into zeroBuffer
            // and reading continues there at the same index i; packetEnd becomes the last index of
            // the decoded data.
            if (this.Header.Zerocoded && zeroBuffer != null)
            {
                packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;
                bytes = zeroBuffer;
            }
            if (DataBlock == null) { DataBlock = new DataBlockBlock(); }
            DataBlock.FromBytes(bytes, ref i);
        }

        /// <summary>
        /// Adopts the given header object and reads no header bytes, so i must already be past the
        /// header.
        /// </summary>
        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            this.Header = header;
            if (DataBlock == null) { DataBlock = new DataBlockBlock(); }
            DataBlock.FromBytes(bytes, ref i);
        }

        public override byte[] ToBytes()
        {
            // Size is fixed before allocating: 10 + 40 for header and block, plus 4 bytes per
            // acknowledgement and one count byte, so three acks give 50 + 13 = 63.
            int length = 10;
            if (DataBlock != null) { length += DataBlock.Length; }
            if (this.Header.AckList != null && this.Header.AckList.Length > 0) { length += this.Header.AckList.Length * 4 + 1; }
            byte[] bytes = new byte[length];
            int i = 0;
            this.Header.ToBytes(bytes, ref i);
            if (DataBlock != null) { DataBlock.ToBytes(bytes, ref i); }
            if (this.Header.AckList != null && this.Header.AckList.Length > 0) { this.Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        public override byte[][] ToBytesMultiple()
        {
            // The message fits in one packet, so the array has a single element.
            return new byte[][] { ToBytes() };
        }

        public override bool UsesBufferPooling => true;

        /// <summary>
        /// Same layout as ToBytes but written into a leased buffer; size reports the number of
        /// bytes written.
        /// </summary>
        public override byte[] ToBytes(IByteBufferPool pool, ref int size)
        {
            int length = 10;
            if (DataBlock != null) { length += DataBlock.Length; }
            if (this.Header.AckList != null && this.Header.AckList.Length > 0) { length += this.Header.AckList.Length * 4 + 1; }
            size = length;
            byte[] bytes = pool.LeaseBytes(length);
            int i = 0;
            this.Header.ToBytes(bytes, ref i);
            if (DataBlock != null) { DataBlock.ToBytes(bytes, ref i); }
            if (this.Header.AckList != null && this.Header.AckList.Length > 0) { this.Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        /// <summary>
        /// Delegates to the unpooled ToBytesMultiple, so the pool is not used here and each
        /// reported size equals its array's length.
        /// </summary>
        public override byte[][] ToBytesMultiple(IByteBufferPool pool, out int[] sizes)
        {
            var parts = ToBytesMultiple();
            sizes = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++) { sizes[i] = parts[i].Length; }
            return parts;
        }

        /// <summary>
        /// Wraps the block in a one-element array under "DataBlock"; a null block becomes an empty
        /// map, so the key is always present.
        /// </summary>
        public override OSDMap PacketToOSD()
        {
            OSDMap body = new OSDMap();
            var __rpcchannelrequestpacket_datablock_arr = new OSDArray(1);
            __rpcchannelrequestpacket_datablock_arr.Add(DataBlock != null ? DataBlock.ToOSD() : new OSDMap());
            body["DataBlock"] = __rpcchannelrequestpacket_datablock_arr;
            return body;
        }

        /// <summary>
        /// Only the first element is read, and only when it is a map; a missing key, a non-array
        /// value or an empty array leaves DataBlock untouched.
        /// </summary>
        public override void PacketFromOSD(OSDMap _body)
        {
            OSD __rpcchannelrequestpacket_datablock_raw;
            if (_body.TryGetValue("DataBlock", out __rpcchannelrequestpacket_datablock_raw))
            {
                if (__rpcchannelrequestpacket_datablock_raw is OSDArray __rpcchannelrequestpacket_datablock_arr && __rpcchannelrequestpacket_datablock_arr.Count > 0)
                {
                    if (__rpcchannelrequestpacket_datablock_arr[0] is OSDMap __rpcchannelrequestpacket_datablock_0)
                    {
                        if (DataBlock == null) { DataBlock = new DataBlockBlock(); }
                        DataBlock.FromOSD(__rpcchannelrequestpacket_datablock_0);
                    }
                }
            }
        }

        internal override void DecodePayload(ref System.Text.StringBuilder _result)
        {
            string pktName = Type.ToString();
            _result.AppendFormat("{0,30}\n", "-- DataBlock --");
            if (DataBlock != null) { DataBlock.DecodeBlock(pktName, "DataBlock", ref _result); }
        }

        /// <summary>
        /// Fixed 40-byte layout: GridX and GridY at 4 bytes each, then TaskID and ItemID at 16
        /// bytes each, in that order.
        /// </summary>
        public sealed class DataBlockBlock : PacketBlock
        {
            public uint GridX;
            public uint GridY;
            public UUID TaskID;
            public UUID ItemID;

            public override int Length
            {
                get
                {
                    int length = 40;
                    return length;
                }
            }

            public DataBlockBlock()
            {
            }

            public DataBlockBlock(byte[] bytes, ref int i)
            {
                FromBytes(bytes, ref i);
            }

            /// <summary>
            /// Integers are assembled low byte first, so bytes 01 02 00 00 give 1 + (2 &lt;&lt; 8)
            /// = 513. Any exception, such as reading past the array, is rethrown as
            /// MalformedDataException, with i possibly already advanced.
            /// </summary>
            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    GridX = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    GridY = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    TaskID = new UUID(bytes, i); i += 16;
                    ItemID = new UUID(bytes, i); i += 16;
                }
                catch (Exception)
                {
                    throw new MalformedDataException();
                }
            }

            /// <summary>
            /// Writes fields in the order FromBytes reads them, checking room before each write so
            /// a short buffer is reported with the field's name.
            /// </summary>
            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "GridX");
                Utils.UIntToBytes(GridX, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "GridY");
                Utils.UIntToBytes(GridY, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "TaskID");
                TaskID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "ItemID");
                ItemID.ToBytes(bytes, i); i += 16;
            }

            /// <summary>
            /// The grid values are stored as 4-byte binary rather than numbers, and FromOSD expects
            /// that form.
            /// </summary>
            public OSDMap ToOSD()
            {
                return new OSDMap
                {
                    ["GridX"] = OSD.FromBinary(Utils.UIntToBytes(GridX)),
                    ["GridY"] = OSD.FromBinary(Utils.UIntToBytes(GridY)),
                    ["TaskID"] = OSD.FromUUID(TaskID),
                    ["ItemID"] = OSD.FromUUID(ItemID)
                };
            }

            /// <summary>
            /// Absent keys leave a field unchanged; a grid value that yields no bytes or fewer than
            /// 4 sets the field to 0.
            /// </summary>
            public void FromOSD(OSDMap _map)
            {
                OSD __datablockblock_gridx_raw;
                if (_map.TryGetValue("GridX", out __datablockblock_gridx_raw))
                {
                    GridX = __datablockblock_gridx_raw.AsBinary() is byte[] __datablockblock_gridx_b && __datablockblock_gridx_b.Length >= 4 ? Utils.BytesToUInt(__datablockblock_gridx_b) : 0;
                }
                OSD __datablockblock_gridy_raw;
                if (_map.TryGetValue("GridY", out __datablockblock_gridy_raw))
                {
                    GridY = __datablockblock_gridy_raw.AsBinary() is byte[] __datablockblock_gridy_b && __datablockblock_gridy_b.Length >= 4 ? Utils.BytesToUInt(__datablockblock_gridy_b) : 0;
                }
                OSD __datablockblock_taskid_raw;
                if (_map.TryGetValue("TaskID", out __datablockblock_taskid_raw))
                {
                    TaskID = __datablockblock_taskid_raw.AsUUID();
                }
                OSD __datablockblock_itemid_raw;
                if (_map.TryGetValue("ItemID", out __datablockblock_itemid_raw))
                {
                    ItemID = __datablockblock_itemid_raw.AsUUID();
                }
            }

            /// <summary>
            /// Each field first goes to TrySpecialDecode under a "Packet.Block.Field" key. Only if
            /// that declines is a default line written, with the name right-aligned in 30
            /// characters, the value left-aligned in 40 and a type tag.
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref System.Text.StringBuilder _result)
            {
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".GridX", GridX, out var __gridx_decoded)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "GridX", GridX, "uint"); }
                else { _result.AppendLine(__gridx_decoded); }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".GridY", GridY, out var __gridy_decoded)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "GridY", GridY, "uint"); }
                else { _result.AppendLine(__gridy_decoded); }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".TaskID", TaskID, out var __taskid_decoded)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "TaskID", TaskID, "UUID"); }
                else { _result.AppendLine(__taskid_decoded); }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".ItemID", ItemID, out var __itemid_decoded)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "ItemID", ItemID, "UUID"); }
                else { _result.AppendLine(__itemid_decoded); }
            }
        }
    }
}
