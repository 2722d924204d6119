/*
 * Represents a message carrying a variable number of log entries. Each entry has sender and
 * recipient UUIDs, two double coordinates, a uint time and a byte message with a two-byte length
 * prefix. On the wire the payload is one count byte followed by that many blocks; the FromBytes
 * overloads read the count, reuse or rebuild the DataBlock array, and parse each block in order.
 * ToBytes writes everything into one array. ToBytesMultiple splits the blocks across packets sized
 * against MTU and carries appended acks only in the first. The same data can also be exported to
 * or imported from an OSD map.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LibreMetaverse.Interfaces;
using LibreMetaverse.StructuredData;


namespace LibreMetaverse.Packets
{
    public sealed class LogTextMessagePacket : Packet
    {
        #region Blocks

        /// <summary>
        /// Block size depends on Message, so the packet reports variable blocks and may need
        /// splitting.
        /// </summary>
        public sealed class DataBlockBlock : PacketBlock
        {
            public UUID FromAgentId;
            public UUID ToAgentId;
            public double GlobalX;
            public double GlobalY;
            public uint Time;
            /// <summary>
            /// Raw bytes sent after a two-byte little-endian length prefix. After a parse it is
            /// never null: it is empty when the prefix is zero.
            /// </summary>
            public byte[] Message;

            public override int Length
            {
                get
                {
                    // 16 + 16 + 8 + 8 + 4 bytes of fixed fields, then 2 for the length prefix,
                    // plus the message bytes: a 10-byte message gives 64.
                    int length = 52;
                    length += 2;
                    if (Message != null) { length += Message.Length; }
                    return length;
                }
            }

            public DataBlockBlock() { }
            public DataBlockBlock(byte[] bytes, ref int i) { FromBytes(bytes, ref i); }
            public override void FromBytes(byte[] bytes, ref int i)
            {
                // Any overrun, from the UUID constructor, BlockCopy or the direct indexing, is
                // rethrown as MalformedDataException; i may have advanced partway by then.
                try
                {
                    FromAgentId = new UUID(bytes, i); i += 16;
                    ToAgentId = new UUID(bytes, i); i += 16;
                    GlobalX = Utils.BytesToDouble(bytes, i); i += 8;
                    GlobalY = Utils.BytesToDouble(bytes, i); i += 8;
                    // Time is assembled little-endian from four bytes; the postfix increments
                    // evaluate left to right, so the byte at the original i is the lowest.
                    Time = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    // Two-byte little-endian length: prefix bytes 0x05, 0x01 give 5 + 256 = 261
                    // message bytes.
                    int length = bytes[i++] + (bytes[i++] << 8);
                    if (length > 0)
                    {
                        Message = new byte[length];
                        Buffer.BlockCopy(bytes, i, Message, 0, length);
                        i += length;
                    }
                    else
                    {
                        // A zero length yields an empty array rather than null, so later reads of
                        // Message.Length need no null check.
                        Message = Array.Empty<byte>();
                    }
                }
                catch (Exception)
                {
                    throw new MalformedDataException();
                }
            }

            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, nameof(FromAgentId));
                FromAgentId.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, nameof(ToAgentId));
                ToAgentId.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 8, nameof(GlobalX));
                Utils.DoubleToBytes(GlobalX, bytes, i); i += 8;
                GeneratedEnsure.EnsureRemaining(bytes, i, 8, nameof(GlobalY));
                Utils.DoubleToBytes(GlobalY, bytes, i); i += 8;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, nameof(Time));
                Utils.UIntToBytes(Time, bytes, i); i += 4;
                if (Message != null)
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 2 + Message.Length, nameof(Message));
                    // Low byte first, then high byte, matching the order FromBytes reads: a
                    // 261-byte message writes 0x05, 0x01.
                    bytes[i++] = (byte)(Message.Length % 256);
                    bytes[i++] = (byte)((Message.Length >> 8) % 256);
                    Buffer.BlockCopy(Message, 0, bytes, i, Message.Length);
                    i += Message.Length;
                }
                else
                {
                    // A null Message is written as a zero length, which FromBytes reads back as an
                    // empty array.
                    GeneratedEnsure.EnsureRemaining(bytes, i, 2, nameof(Message));
                    bytes[i++] = 0;
                    bytes[i++] = 0;
                }
            }

            /// <summary>
            /// Time is exported as the byte form from Utils.UIntToBytes rather than as a number,
            /// and FromOSD expects that form back.
            /// </summary>
            public OSDMap ToOSD()
            {
                return new OSDMap
                {
                    ["FromAgentId"] = OSD.FromUUID(FromAgentId),
                    ["ToAgentId"] = OSD.FromUUID(ToAgentId),
                    ["GlobalX"] = OSD.FromReal(GlobalX),
                    ["GlobalY"] = OSD.FromReal(GlobalY),
                    ["Time"] = OSD.FromBinary(Utils.UIntToBytes(Time)),
                    ["Message"] = Message != null ? OSD.FromBinary(Message) : OSD.FromBinary(Array.Empty<byte>())
                };
            }

            public void FromOSD(OSDMap _map)
            {
                if (_map.TryGetValue("FromAgentId", out var osd)) { FromAgentId = osd.AsUUID(); }
                if (_map.TryGetValue("ToAgentId", out osd)) { ToAgentId = osd.AsUUID(); }
                if (_map.TryGetValue("GlobalX", out osd)) { GlobalX = osd.AsReal(); }
                if (_map.TryGetValue("GlobalY", out osd)) { GlobalY = osd.AsReal(); }
                // Time is restored only from at least 4 bytes; a null or shorter AsBinary result
                // sets it to 0.
                if (_map.TryGetValue("Time", out osd)) { byte[] t = osd.AsBinary(); Time = t != null && t.Length >= 4 ? Utils.BytesToUInt(t) : 0; }
                // String-typed values are converted with Utils.StringToBytes; other types go
                // through AsBinary, a null result becoming an empty array.
                if (_map.TryGetValue("Message", out osd)) { Message = osd.Type != OSDType.String ? osd.AsBinary() ?? Array.Empty<byte>() : Utils.StringToBytes(osd.AsString()); }
            }

            /// <summary>
            /// Each field goes through PacketDecoder.TrySpecialDecode keyed by
            /// "Packet.Block.Field". Without a special formatter it prints a default line aligned
            /// to 30 and 40 columns with a type tag, and Message is shown via Utils.BytesToString.
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.FromAgentId", FromAgentId, out string specialFromAgentId)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "FromAgentId", FromAgentId, "UUID"); } else { _result.AppendLine(specialFromAgentId); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.ToAgentId", ToAgentId, out string specialToAgentId)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "ToAgentId", ToAgentId, "UUID"); } else { _result.AppendLine(specialToAgentId); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.GlobalX", GlobalX, out string specialGlobalX)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "GlobalX", GlobalX, "double"); } else { _result.AppendLine(specialGlobalX); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.GlobalY", GlobalY, out string specialGlobalY)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "GlobalY", GlobalY, "double"); } else { _result.AppendLine(specialGlobalY); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.Time", Time, out string specialTime)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Time", Time, "uint"); } else { _result.AppendLine(specialTime); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.Message", Message, out string specialMessage)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Message", Utils.BytesToString(Message ?? Array.Empty<byte>()), "String"); } else { _result.AppendLine(specialMessage); }
            }
        }

        #endregion Blocks

        #region Packet Members

        /// <summary>
        /// Each element is one log entry. A parse reads the element count from a single byte, so
        /// one read fills at most 255 entries.
        /// </summary>
        public DataBlockBlock[] DataBlock;

        public override int Length
        {
            get
            {
                int length = 10;
                // 10 header bytes plus one count byte, counted even when the array is null, plus
                // each non-null block: two blocks with 10-byte messages give 10 + 1 + 64 + 64 =
                // 139.
                if (DataBlock != null) { length++; for (int j = 0; j < DataBlock.Length; j++) { if (DataBlock[j] != null) { length += DataBlock[j].Length; } } } else { length++; }
                return length;
            }
        }

        public LogTextMessagePacket()
        {
            // Zero-coded and reliable at low frequency. It starts with no blocks, so an unfilled
            // packet serializes with a count of zero.
            HasVariableBlocks = true;
            Type = PacketType.LogTextMessage;
            Header = new Header();
            Header.Frequency = PacketFrequency.Low;
            Header.ID = 391;
            Header.Reliable = true;
            Header.Zerocoded = true;
            DataBlock = Array.Empty<DataBlockBlock>();
        }

        public LogTextMessagePacket(byte[] bytes, ref int i) : this()
        {
            int packetEnd = bytes.Length - 1;
            // A null zeroBuffer means the bytes are parsed as given, with no zero-decoding even if
            // the header is flagged zero-coded.
            FromBytes(bytes, ref i, ref packetEnd, null);
        }

        public LogTextMessagePacket(Header head, byte[] bytes, ref int i) : this()
        {
            int packetEnd = bytes.Length - 1;
            FromBytes(head, bytes, ref i, ref packetEnd);
        }

        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
        {
            Header.FromBytes(bytes, ref i, ref packetEnd);
            // With a scratch buffer, the zero-coded payload is expanded into zeroBuffer and
            // parsing continues there at the same i, with packetEnd moved to the decoded end.
            if (Header.Zerocoded && zeroBuffer != null) { packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1; bytes = zeroBuffer; }
            // The count byte must exist; a missing one raises MalformedDataException directly.
            byte count = i < bytes.Length ? bytes[i++] : throw new MalformedDataException();
            // The existing array is reused only when its length matches the count, and then its
            // blocks are overwritten in place; otherwise a new array of fresh blocks replaces it.
            if (DataBlock == null || DataBlock.Length != count) { DataBlock = new DataBlockBlock[count]; for (int j = 0; j < count; j++) { DataBlock[j] = new DataBlockBlock(); } }
            for (int j = 0; j < count; j++) { DataBlock[j].FromBytes(bytes, ref i); }
        }

        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            // The caller has already parsed the header, so i must point at the count byte.
            Header = header;
            byte count = i < bytes.Length ? bytes[i++] : throw new MalformedDataException();
            if (DataBlock == null || DataBlock.Length != count) { DataBlock = new DataBlockBlock[count]; for (int j = 0; j < count; j++) { DataBlock[j] = new DataBlockBlock(); } }
            for (int j = 0; j < count; j++) { DataBlock[j].FromBytes(bytes, ref i); }
        }

        public override byte[] ToBytes()
        {
            int length = 10;
            byte[] bytes;
            int i;

            if (DataBlock != null) { length++; for (int j = 0; j < DataBlock.Length; j++) { if (DataBlock[j] != null) { length += DataBlock[j].Length; } } } else { length++; }
            // Appended acks add 4 bytes each plus a count byte.
            if (Header.AckList != null && Header.AckList.Length > 0) { length += (Header.AckList.Length * 4) + 1; }

            bytes = new byte[length];
            i = 0;
            Header.ToBytes(bytes, ref i);
            // The count byte precedes the blocks; a null array is written as count 0.
            if (DataBlock != null)
            {
                bytes[i++] = (byte)DataBlock.Length;
                for (int j = 0; j < DataBlock.Length; j++) { if (DataBlock[j] != null) { DataBlock[j].ToBytes(bytes, ref i); } }
            }
            else { bytes[i++] = 0; }
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        /// <summary>
        /// Packs blocks greedily into as many packets as needed. Each packet is a copy of the
        /// shared header, a count byte, its run of blocks, and, in the first packet only, the ack
        /// bytes.
        /// </summary>
        public override byte[][] ToBytesMultiple()
        {
            var packets = new List<byte[]>();
            int i = 0;
            int fixedLength = 10;
            byte[] ackBytes = null;
            int ackLength = 0;

            if (Header.AckList != null && Header.AckList.Length > 0)
            {
                // AppendedAcks is set before the header is serialized, so the header copy used by
                // the first packet flags the appended acks.
                Header.AppendedAcks = true;
                ackBytes = new byte[(Header.AckList.Length * 4) + 1];
                Header.AcksToBytes(ackBytes, ref ackLength);
            }

            var fixedHeader = new byte[fixedLength];
            Header.ToBytes(fixedHeader, ref i);
            // Reserves the count byte that follows the header in every packet.
            fixedLength++;

            int DataBlockStart = 0;
            // The do-while produces at least one packet, with a count of 0 when there are no
            // blocks.
            do
            {
                int dataLength = 0;
                int blockCount = 0;

                i = DataBlockStart;
                while (((fixedLength + dataLength + ackLength) < MTU) && i < DataBlock.Length)
                {
                    var blockLength = DataBlock[i].Length;

                    // A block that would push the packet over MTU is deferred to the next packet,
                    // unless it is the first in this packet, so an oversized block is still sent
                    // alone. Example: with 11 fixed bytes, no acks and 600-byte blocks, a second
                    // block joins only if 1211 does not exceed MTU.
                    if (((fixedLength + dataLength + blockLength + ackLength) > MTU) && (i != DataBlockStart)) { break; }

                    dataLength += blockLength;
                    blockCount++;
                    i++;
                }

                var packet = new byte[fixedLength + dataLength + ackLength];
                var length = fixedHeader.Length;
                Buffer.BlockCopy(fixedHeader, 0, packet, 0, length);

                // Only the first packet carries acks, so later copies of the header have the
                // appended-acks bit cleared in byte 0.
                if (packets.Count > 0) { packet[0] &= unchecked((byte)~Helpers.MSG_APPENDED_ACKS); }

                packet[length++] = (byte)blockCount;
                // Rewinds to the first block of this run to serialize exactly the blocks counted
                // above.
                i = DataBlockStart; 
                while (i < (DataBlockStart + blockCount)) { DataBlock[i].ToBytes(packet, ref length); i++; }
                DataBlockStart += blockCount;

                if (ackLength > 0)
                {
                    Buffer.BlockCopy(ackBytes, 0, packet, length, ackLength);
                    // Clearing ackLength keeps both the size allowance and the ack copy out of
                    // every later packet.
                    ackLength = 0;
                }

                packets.Add(packet);
            }
            while (DataBlockStart < DataBlock.Length);
            return packets.ToArray();
        }

        /// <summary>
        /// Serialization allocates fresh arrays; the pool overloads below delegate to the
        /// allocating methods without leasing.
        /// </summary>
        public override bool UsesBufferPooling => false;

        public override byte[] ToBytes(IByteBufferPool pool, ref int size)
        {
            // Delegates to the allocating ToBytes; the pool is not consulted.
            return ToBytes();
        }

        public override byte[][] ToBytesMultiple(IByteBufferPool pool, out int[] sizes)
        {
            var parts = ToBytesMultiple();
            sizes = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++) { sizes[i] = parts[i].Length; }
            return parts;
        }

        public override OSDMap PacketToOSD()
        {
            var body = new OSDMap();
            // A null array exports as an empty OSD array; null elements export as empty maps so
            // positions are preserved.
            var dataArr = new OSDArray(DataBlock?.Length ?? 0);
            if (DataBlock != null)
            {
                for (int i = 0; i < DataBlock.Length; i++)
                    dataArr.Add(DataBlock[i] != null ? DataBlock[i].ToOSD() : new OSDMap());
            }
            body["DataBlock"] = dataArr;
            return body;
        }

        public override void PacketFromOSD(OSDMap _body)
        {
            if (_body.TryGetValue("DataBlock", out var tmp) && tmp is OSDArray arr)
            {
                // The array is replaced entirely, with one fresh block per element, and elements
                // that are not maps stay default blocks. A missing or non-array "DataBlock" keeps
                // the current blocks.
                DataBlock = new DataBlockBlock[arr.Count];
                for (int i = 0; i < arr.Count; i++)
                {
                    DataBlock[i] = new DataBlockBlock();
                    if (arr[i] is OSDMap map) DataBlock[i].FromOSD(map);
                }
            }
        }

        internal override void DecodePayload(ref StringBuilder _result)
        {
            string _packetName = Type.ToString();
            _result.AppendFormat("{0,30} []\n", "-- DataBlock --");
            // Each block is followed by a "***" separator line, and the "[]" in the heading marks
            // the block as repeating.
            if (DataBlock != null) { foreach (var DataBlock_0 in DataBlock) { DataBlock_0.DecodeBlock(_packetName, "DataBlock", ref _result); _result.AppendFormat("{0,32}\n", "***"); } }
        }
        #endregion Packet Members
    }
}
