/*
 * Carries a single 32-bit teleport flags value and converts it between wire bytes, an OSD map and
 * a readable text dump. Reading goes from header to optional zero-decode into a caller buffer, and
 * then InfoBlock consumes four bytes from the shared index. Writing lays out header, block and
 * acks into one exactly-sized array that is either new or pooled. Info is the one block that all
 * paths share.
 */
#nullable enable
using System.Text;
using LibreMetaverse.StructuredData;
using LibreMetaverse.Interfaces;
namespace LibreMetaverse.Packets
{
    /// <summary>
    /// Agent Teleport has been requested
    /// </summary>
    public sealed class TeleportStartPacket : Packet
    {
        public InfoBlock Info;

        /// <summary>
        /// The header reserve of 10 plus the 4-byte block gives 14. Acks are added only when
        /// serializing.
        /// </summary>
        public override int Length {
            get {
                int length = 10;
                if (Info != null) {
                length += Info.Length;
                }
                return length;
            }
        }

        /// <summary>
        /// Uses the same header setup with ID 73: reliable and not zerocoded.
        /// </summary>
        public TeleportStartPacket()
        {
            HasVariableBlocks = false;
            Type = PacketType.TeleportStart;
            Header = new Header();
            Header.Frequency = PacketFrequency.Low;
            Header.ID = 73;
            Header.Reliable = true;
            Header.Zerocoded = false;
            Info = new InfoBlock();
        }

        /// <summary>
        /// The packet spans the whole array. Since no zero buffer is passed, no zero-decoding
        /// happens on this path.
        /// </summary>
        public TeleportStartPacket(byte[] bytes, ref int i) : this()
        {
            int packetEndIndex = bytes.Length - 1;
            FromBytes(bytes, ref i, ref packetEndIndex, null);
        }

        public TeleportStartPacket(Header head, byte[] bytes, ref int i) : this()
        {
            int packetEndIndex = bytes.Length - 1;
            FromBytes(head, bytes, ref i, ref packetEndIndex);
        }

        /// <summary>
        /// Header parsing leaves i at the block. When the packet is zerocoded and a buffer is
        /// given, later reads come from the decoded copy, with packetEnd moved to its last index.
        /// </summary>
        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
        {
            Header.FromBytes(bytes, ref i, ref packetEnd);
            if (Header.Zerocoded && zeroBuffer != null)
            {
                packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;
                bytes = zeroBuffer;
            }
            if (Info == null) {
            Info = new InfoBlock();
            }
            Info.FromBytes(bytes, ref i);
        }

        /// <summary>
        /// Uses an already-parsed header and reads only the block.
        /// </summary>
        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            Header = header;
            if (Info == null) {
            Info = new InfoBlock();
            }
            Info.FromBytes(bytes, ref i);
        }

        /// <summary>
        /// With no acks the array is 10+4 = 14 bytes, and with one ack it is 14+4+1 = 19. Order
        /// matters because header, block and acks are written back to back from index 0.
        /// </summary>
        public override byte[] ToBytes()
        {
            int length = 10;
            if (Info != null) {
                length += Info.Length;
            }
            if (Header.AckList is { Length: > 0 }) {
                length += Header.AckList.Length * 4 + 1;
            }
            byte[] bytes = new byte[length];
            int i = 0;
            Header.ToBytes(bytes, ref i);
            if (Info != null) {
            Info.ToBytes(bytes, ref i);
            }
            if (Header.AckList is { Length: > 0 }) {
            Header.AcksToBytes(bytes, ref i);
            }
            return bytes;
        }

        public override byte[][] ToBytesMultiple()
        {
            return new[] { ToBytes() };
        }

        public override bool UsesBufferPooling {get { return true; } }

        /// <summary>
        /// Pooled variant of the same layout. size reports the bytes written into the leased array.
        /// </summary>
        public override byte[] ToBytes(IByteBufferPool pool, ref int size)
        {
            int length = 10;
            if (Info != null) {
                length += Info.Length;
            }
            if (Header.AckList is { Length: > 0 }) {
                length += Header.AckList.Length * 4 + 1;
            }
            size = length;
            byte[] bytes = pool.LeaseBytes(length);
            int i = 0;
            Header.ToBytes(bytes, ref i);
            if (Info != null) {
            Info.ToBytes(bytes, ref i);
            }
            if (Header.AckList is { Length: > 0 }) {
            Header.AcksToBytes(bytes, ref i);
            }
            return bytes;
        }

        /// <summary>
        /// Sizes come from arrays made by the non-pooled ToBytes.
        /// </summary>
        public override byte[][] ToBytesMultiple(IByteBufferPool pool, out int[] sizes)
        {
            var packets = ToBytesMultiple();
            sizes = new int[packets.Length];
            for (int i = 0; i < packets.Length; i++) {
                sizes[i] = packets[i].Length;
            }
            return packets;
        }

        public override OSDMap PacketToOSD()
        {
            var body = new OSDMap();
            var infoList = new OSDArray(1);
            infoList.Add(Info != null ? Info.ToOSD() : new OSDMap());
            body["Info"] = infoList;
            return body;
        }

        /// <summary>
        /// Ignores anything but a map in the first element of "Info", and leaves Info unchanged
        /// otherwise.
        /// </summary>
        public override void PacketFromOSD(OSDMap _body)
        {
            OSD infoOsd;
            if (_body.TryGetValue("Info", out infoOsd))
            {
                if (infoOsd is OSDArray infoOsdArray && infoOsdArray.Count > 0)
                {
                    if (infoOsdArray[0] is OSDMap infoOsdMap)
                    {
                        if (Info == null) {
                        Info = new InfoBlock();
                        }
                        Info.FromOSD(infoOsdMap);
                    }
                }
            }
        }

        internal override void DecodePayload(ref StringBuilder _result)
        {
            string packetName = Type.ToString();
            _result.AppendFormat("{0,30}\n", "-- Info --");
            if (Info != null) {
                Info.DecodeBlock(packetName, "Info", ref _result);
            }
        }

        public sealed class InfoBlock : PacketBlock
        {
            public uint TeleportFlags;

            public override int Length { get { return 4; } }

            public InfoBlock()
            {
            }

            public InfoBlock(byte[] bytes, ref int i)
            {
                FromBytes(bytes, ref i);
            }

            /// <summary>
            /// Assembles the flags little-endian, lowest byte first, so bytes 01 00 00 80 give
            /// 0x80000001. A buffer shorter than four bytes from i becomes MalformedDataException,
            /// and i may already have advanced past the bytes that were read.
            /// </summary>
            public override void FromBytes(byte[] bytes, ref int i)
            {
                try {
                    TeleportFlags = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                }
                catch (System.Exception) {
                    throw new MalformedDataException();
                }
            }

            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "TeleportFlags");
                Utils.UIntToBytes(TeleportFlags, bytes, i); i += 4;
            }

            /// <summary>
            /// Stores the flags as binary from Utils.UIntToBytes, the same helper ToBytes uses,
            /// rather than as a number.
            /// </summary>
            public OSDMap ToOSD()
            {
                return new OSDMap {

                    ["TeleportFlags"] = OSD.FromBinary(Utils.UIntToBytes(TeleportFlags))
                };
            }

            /// <summary>
            /// A missing key leaves the flags unchanged. A present value with no binary or with
            /// fewer than four bytes resets them to 0.
            /// </summary>
            public void FromOSD(OSDMap _map)
            {
                OSD tmp;
                if (_map.TryGetValue("TeleportFlags", out tmp)) {
                    byte[] tmpBytes;
                    tmpBytes = tmp.AsBinary();
                    TeleportFlags = (tmpBytes != null && tmpBytes.Length >= 4) ? Utils.BytesToUInt(tmpBytes) : 0;
                }
            }
            /// <summary>
            /// Tries the special decoder first with key "TeleportStart.Info.TeleportFlags".
            /// Otherwise the raw uint is printed in decimal.
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                if (PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".TeleportFlags", TeleportFlags, out var _specialTeleportFlags)) {
                    _result.AppendLine(_specialTeleportFlags);
                } else {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "TeleportFlags", TeleportFlags, "uint");
                }
            }
        }
    }

}
