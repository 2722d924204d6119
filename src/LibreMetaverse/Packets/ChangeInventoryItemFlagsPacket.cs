/*
 * Holds a packet made of one agent block (two 16-byte UUIDs) and a variable list of inventory
 * entries, each a 16-byte item UUID with a 32-bit flags value, and converts it between wire bytes,
 * OSD maps and readable text. Reading goes: header, optional zero decoding, AgentData, one count
 * byte, then that many 20-byte entries. ToBytes writes the same order and appends any acks.
 * ToBytesMultiple instead spreads the entries over several packets that each repeat the header and
 * AgentData and are kept within MTU. Length and ToBytes size the payload by the same rules, so
 * they differ only by the appended acks.
 */
#pragma warning disable 1591
using LibreMetaverse.Interfaces;
using LibreMetaverse.StructuredData;
using System;
using System.Collections.Generic;
using System.Text;

namespace LibreMetaverse.Packets
{
    public sealed class ChangeInventoryItemFlagsPacket : Packet
    {
        /// <summary>
        /// Size in bytes without acks: 10 for the header, AgentData's 32, one count byte and 20 per
        /// non-null entry; three entries give 10 + 32 + 1 + 60 = 103.
        /// </summary>
        public override int Length
        {
            get
            {
                int length = 10;
                if (AgentData != null) { length += AgentData.Length; }
                // The count byte is counted even when InventoryData is null, because ToBytes then
                // still writes a zero count.
                if (InventoryData != null)
                {
                    length++;
                    for (int j = 0; j < InventoryData.Length; j++)
                    {
                        if (InventoryData[j] != null) { length += InventoryData[j].Length; }
                    }
                }
                else { length++; }
                return length;
            }
        }
        /// <summary>
        /// A null AgentData adds nothing to Length and is skipped by ToBytes, but ToBytesMultiple
        /// reads it directly.
        /// </summary>
        public AgentDataBlock AgentData;
        public InventoryDataBlock[] InventoryData;
        /// <summary>
        /// Starts with a fresh AgentData and an empty entry array, so the packet can be serialized
        /// at once; HasVariableBlocks is set because the entry count varies.
        /// </summary>
        public ChangeInventoryItemFlagsPacket()
        {
            HasVariableBlocks = true;
            Type = PacketType.ChangeInventoryItemFlags;
            Header = new Header
            {
                Frequency = PacketFrequency.Low,
                ID = 271,
                Reliable = true,
                Zerocoded = false
            };
            AgentData = new AgentDataBlock();
            InventoryData = Array.Empty<InventoryDataBlock>();
        }

        /// <summary>
        /// Creates new new instance of the ChangeInventoryItemFlagsPacket
        /// ready to populate from an array of bytes
        /// </summary>
        /// <param name="bytes">Raw bytes containing the packet</param>
        /// <param name="i">Position to start reading at</param>
        public ChangeInventoryItemFlagsPacket(byte[] bytes, ref int i) : this()
        {
            // packetEnd is the last valid index, not the length, which is why FromBytes adds 1
            // before zero decoding.
            var packetEnd = (bytes.Length - 1);
            FromBytes(bytes, ref i, ref packetEnd, null);
        }

        /// <summary>
        /// Creates new new instance of the ChangeInventoryItemFlagsPacket
        /// ready to populate from an array of bytes
        /// </summary>
        /// <param name="head">Packet header</param>
        /// <param name="bytes">Raw bytes containing the packet</param>
        /// <param name="i">Position to start reading at</param>
        public ChangeInventoryItemFlagsPacket(Header head, byte[] bytes, ref int i) : this()
        {
            var packetEnd = (bytes.Length - 1);
            FromBytes(head, bytes, ref i, ref packetEnd);
        }

        /// <summary>
        /// Populate the properties from an array of bytes
        /// </summary>
        /// <param name="bytes">Byte array containing the packet</param>
        /// <param name="i">Beginning position to start reading</param>
        /// <param name="packetEnd">Ending position of the packet</param>
        /// <param name="zeroBuffer">Zerocode decoding buffer, or null</param>
        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
        {
            // The header is read first because it decides whether the rest is zero coded. Decoding
            // happens only when a zeroBuffer is also given; then bytes is swapped for that buffer,
            // so later reads and i work on the expanded data, and packetEnd becomes its last
            // index.
            Header.FromBytes(bytes, ref i, ref packetEnd);
            if (Header.Zerocoded && zeroBuffer != null)
            {
                packetEnd = Helpers.ZeroDecode(bytes, (packetEnd + 1), zeroBuffer) - 1;
                bytes = zeroBuffer;
            }
            if (AgentData == null) { AgentData = new AgentDataBlock(); }
            AgentData.FromBytes(bytes, ref i);
            // The entry count is a single byte, so there are at most 255 entries; a missing count
            // byte raises MalformedDataException instead of an index error.
            var count = i < bytes.Length ? bytes[i++] : throw new MalformedDataException();
            // When the count matches, the existing array and its blocks are reused and overwritten
            // in place; otherwise a new array of fresh blocks replaces it. A count of zero gives
            // an empty array.
            if (InventoryData == null || InventoryData.Length != count)
            {
                InventoryData = new InventoryDataBlock[count];
                for (int j = 0; j < count; j++)
                {  InventoryData[j] = new InventoryDataBlock(); }
            }
            for (var j = 0; j < count; j++)
            {  InventoryData[j].FromBytes(bytes, ref i); }
        }

        /// <summary>
        /// Populate the properties from the packet payload, using an already decoded header
        /// </summary>
        /// <param name="header">Packet header</param>
        /// <param name="bytes">Byte array containing the packet payload</param>
        /// <param name="i">Beginning position to start reading</param>
        /// <param name="packetEnd">Starting position of the ack appended to the packet</param>
        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            // Takes the given header as is and does no zero decoding, so bytes must already hold
            // the plain payload from i onward; packetEnd is not read here.
            Header = header;
            if (AgentData == null) { AgentData = new AgentDataBlock(); }
            AgentData.FromBytes(bytes, ref i);
            var count = i < bytes.Length ? bytes[i++] : throw new MalformedDataException();
            if (InventoryData == null || InventoryData.Length != count)
            {
                InventoryData = new InventoryDataBlock[count];
                for (int j = 0; j < count; j++)
                { InventoryData[j] = new InventoryDataBlock(); }
            }
            for (var j = 0; j < count; j++)
            { InventoryData[j].FromBytes(bytes, ref i); }
        }

        /// <summary>
        /// Serialize this packet to an array of bytes suitable for writing to the
        /// wire
        /// </summary>
        public override byte[] ToBytes()
        {
            // Same sum as Length, plus four bytes per ack and one extra byte when any acks exist,
            // so two acks add 9 bytes.
            int length = 10;
            if (AgentData != null) { length += AgentData.Length; }
            if (InventoryData != null)
            {
                length++;
                for (int j = 0; j < InventoryData.Length; j++)
                {
                    if (InventoryData[j] != null) { length += InventoryData[j].Length; }
                }
            }
            else { length++; }
            length += Header.AckList is { Length: > 0 } ? Header.AckList.Length * 4 + 1 : 0;
            var bytes = new byte[length];
            int i = 0;
            Header.ToBytes(bytes, ref i);
            // The write order mirrors FromBytes: header, AgentData, count byte, entries, then acks
            // last so they follow the payload.
            if (AgentData != null) { AgentData.ToBytes(bytes, ref i); }
            if (InventoryData != null)
            {
                bytes[i++] = (byte)InventoryData.Length;
                for (int j = 0; j < InventoryData.Length; j++)
                {
                    if (InventoryData[j] != null) { InventoryData[j].ToBytes(bytes, ref i); }
                }
            }
            else { bytes[i++] = 0; }
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        /// <summary>
        /// Requires AgentData and every entry to be non-null, because their Length and ToBytes are
        /// called directly. Setting AppendedAcks before Header.ToBytes puts the flag into the
        /// shared fixed bytes, and later packets clear it again.
        /// </summary>
        public override byte[][] ToBytesMultiple()
        {
            var datas = new List<byte[]>();
            var fixedLength = 10;
            byte[] acks = null;
            var acksLength = 0;

            // Acks are serialized once into their own buffer. acksLength ends as the byte count
            // written and is added to the first packet only.
            if (Header.AckList != null && Header.AckList.Length > 0)
            {
                Header.AppendedAcks = true;
                acks = new byte[Header.AckList.Length * 4 + 1];
                Header.AcksToBytes(acks, ref acksLength);
            }

            fixedLength += AgentData.Length;

            var fixedData = new byte[fixedLength];
            var i = 0;
            Header.ToBytes(fixedData, ref i);
            AgentData.ToBytes(fixedData, ref i);
            // fixedData already holds the header and AgentData. fixedLength grows by one only
            // after that allocation, so every packet reserves the count byte, but each packet
            // writes its own value.
            fixedLength++; // Account for the total number of InventoryData blocks

            var blockCount = 0;

            // An empty entry array still runs the body once, producing a single packet with a
            // count of zero.
            do
            {
                var blockData = 0;
                var fullCount = 0;
                // i restarts at the first entry not yet placed in a packet.
                i = blockCount;

                // Entries are added while the packet stays within MTU. An entry that would exceed
                // MTU ends this packet, unless it is the first one here, so each packet takes at
                // least one entry whenever the fixed bytes and acks are below MTU. With 43 fixed
                // bytes and no acks, a packet holds (MTU - 43) / 20 entries, rounded down.
                for (; fixedLength + blockData + acksLength < MTU && i < InventoryData.Length; i++)
                {
                    var blockLength = InventoryData[i].Length;
                    if (fixedLength + blockData + blockLength + acksLength > MTU && i != blockCount)
                    {
                        break;
                    }
                    blockData += blockLength;
                    ++fullCount;
                }

                // The buffer is sized exactly for the fixed bytes, count byte and chosen entries,
                // plus the acks in the first packet only.
                var packetData = new byte[fixedLength + blockData + acksLength];
                var offset = fixedData.Length;
                Buffer.BlockCopy(fixedData, 0, packetData, 0, offset);

                // Only the first packet carries the appended acks, clear the flag on the rest
                if (datas.Count > 0)
                { packetData[0] = (byte)(packetData[0] & ~Helpers.MSG_APPENDED_ACKS); }

                // Each packet records only the number of entries it carries, not the overall
                // total.
                packetData[offset++] = (byte)fullCount;

                for (i = blockCount; i < blockCount + fullCount; i++)
                { InventoryData[i].ToBytes(packetData, ref offset); }

                blockCount += fullCount;

                // Acks follow the entries of the first packet only. Zeroing acksLength keeps them
                // out of the size and content of later packets.
                if (acksLength > 0)
                {
                    Buffer.BlockCopy(acks, 0, packetData, offset, acksLength);
                    acksLength = 0;
                }

                datas.Add(packetData);
            } while (blockCount < InventoryData.Length);

            return datas.ToArray();
        }

        public override bool UsesBufferPooling => false;

        /// <summary>
        /// Ignores the pool and leaves size unchanged, returning a newly allocated array from
        /// ToBytes.
        /// </summary>
        public override byte[] ToBytes(IByteBufferPool pool, ref int size)
        {
            return ToBytes(); // No pooling
        }

        /// <summary>
        /// The pool is ignored. Each size is the full length of its segment, since ToBytesMultiple
        /// allocates every array at its exact size.
        /// </summary>
        public override byte[][] ToBytesMultiple(IByteBufferPool pool, out int[] sizes)
        {
            // No pooling
            var segments = ToBytesMultiple();
            sizes = new int[segments.Length];

            for (var i = 0; i < segments.Length; ++i)
            { sizes[i] = segments[i].Length; }

            return segments;
        }

        /// <summary>
        /// AgentData is wrapped in a one-element array, like the entry list, and null blocks become
        /// empty maps so entry positions are kept.
        /// </summary>
        public override OSDMap PacketToOSD()
        {
            OSDMap body = new OSDMap();
            OSDArray AgentData_Array = new OSDArray(1);
            AgentData_Array.Add(AgentData != null ? AgentData.ToOSD() : new OSDMap());
            body["AgentData"] = AgentData_Array;
            OSDArray InventoryData_Array = new OSDArray(InventoryData?.Length ?? 0);
            if (InventoryData != null)
            {
                for (var j = 0; j < InventoryData.Length; j++)
                {
                    InventoryData_Array.Add(InventoryData[j] != null ? InventoryData[j].ToOSD() : new OSDMap());
                }
            }
            body["InventoryData"] = InventoryData_Array;
            return body;
        }

        /// <summary>
        /// Process an OSD object containing the data for deserialization
        /// </summary>
        /// <param name="_body">OSD containing the deserialized data</param>
        public override void PacketFromOSD(OSDMap _body)
        {
            // Missing keys, or values that are not arrays, leave the current fields untouched. A
            // present InventoryData array always rebuilds the entries, and its non-map elements
            // become default blocks. AgentData changes only when the first element is a map.
            OSD block;
            if (_body.TryGetValue("AgentData", out block))
            {
                if (block is OSDArray array)
                {
                    if (array.Count > 0 && array[0] is OSDMap blockMap)
                    {
                        if (AgentData == null)
                        {
                            AgentData = new AgentDataBlock();
                        }
                        AgentData.FromOSD(blockMap);
                    }
                }
            }
            if (_body.TryGetValue("InventoryData", out block))
            {
                if (block is OSDArray array)
                {
                    var count = array.Count;
                    InventoryData = new InventoryDataBlock[count];
                    for (var j = 0; j < count; j++)
                    {
                        InventoryData[j] = new InventoryDataBlock();
                        if (array[j] is OSDMap blockMap)
                        {
                            InventoryData[j].FromOSD(blockMap);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes a right-aligned heading per block, then each field through its block's
        /// DecodeBlock, with a "***" line after every entry.
        /// </summary>
        internal override void DecodePayload(ref StringBuilder _result)
        {
            string _pktName = Type.ToString();
            _result.AppendFormat("{0,30}\n", "-- AgentData --");
            if (AgentData != null) { AgentData.DecodeBlock(_pktName, "AgentData", ref _result); }
            _result.AppendFormat("{0,30} []\n", "-- InventoryData --");
            if (InventoryData != null)
            {
                foreach (var block in InventoryData)
                {
                    block.DecodeBlock(_pktName, "InventoryData", ref _result);
                    _result.AppendFormat("{0,32}\n", "***");
                }
            }
        }

        /// <summary>AgentData</summary>
        public sealed class AgentDataBlock : PacketBlock
        {
            /// <summary>
            /// Two 16-byte UUIDs.
            /// </summary>
            public override int Length
            {
                get
                {
                    return 32;
                }
            }
            public UUID AgentID;
            public UUID SessionID;

            public AgentDataBlock()
            {
            }
            public AgentDataBlock(byte[] bytes, ref int i)
            {
                FromBytes(bytes, ref i);
            }

            public override void FromBytes(byte[] bytes, ref int i)
            {
                // Any exception while reading, such as too few bytes, becomes
                // MalformedDataException; i may already have moved 16 bytes if only the second
                // UUID failed.
                try
                {
                    AgentID = new UUID(bytes, i); i += 16;
                    SessionID = new UUID(bytes, i); i += 16;
                }
                catch (Exception)
                {
                    throw new MalformedDataException();
                }
            }

            public override void ToBytes(byte[] bytes, ref int i)
            {
                // Each write is preceded by GeneratedEnsure.EnsureRemaining with the field's width
                // and name.
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "AgentID"); AgentID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "SessionID"); SessionID.ToBytes(bytes, i); i += 16;
            }

            public OSDMap ToOSD()
            {
                OSDMap map = new OSDMap();
                map["AgentID"] = OSD.FromUUID(AgentID);
                map["SessionID"] = OSD.FromUUID(SessionID);
                return map;
            }

            public void FromOSD(OSDMap _map)
            {
                OSD sd;
                if (_map.TryGetValue("AgentID", out sd))
                { AgentID = sd.AsUUID(); }
                if (_map.TryGetValue("SessionID", out sd))
                { SessionID = sd.AsUUID(); }
            }

            /// <summary>
            /// PacketDecoder may supply a custom line keyed by packet, block and field, such as
            /// "ChangeInventoryItemFlags.AgentData.AgentID". Otherwise the name is right-aligned in
            /// 30 columns, the value left-aligned in 40, and the type follows in brackets.
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                string _value;
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.AgentID", AgentID, out _value))
                { _result.AppendLine(_value); }
                else
                { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "AgentID", AgentID, "UUID"); }
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.SessionID", SessionID, out _value))
                { _result.AppendLine(_value); }
                else
                { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SessionID", SessionID, "UUID"); }
            }
        }

        /// <summary>InventoryData</summary>
        public sealed class InventoryDataBlock : PacketBlock
        {
            public override int Length
            {
                get
                {
                    // A 16-byte UUID plus a 4-byte Flags value.
                    return 20;
                }
            }
            public UUID ItemID;
            public uint Flags;

            public InventoryDataBlock()
            {
            }
            public InventoryDataBlock(byte[] bytes, ref int i)
            {
                FromBytes(bytes, ref i);
            }

            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    ItemID = new UUID(bytes, i); i += 16;
                    // Flags is assembled low byte first, so bytes 01 02 00 00 give 0x0201 = 513.
                    // The top byte is cast to uint before its shift, so that term stays unsigned
                    // and the sum remains a uint.
                    Flags = (uint)(
                        bytes[i++] +
                        (bytes[i++] << 8) +
                        (bytes[i++] << 16)
                        ) + ((uint)bytes[i++] << 24);
                }
                catch (Exception)
                {
                    throw new MalformedDataException();
                }
            }

            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "ItemID"); ItemID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "Flags"); Utils.UIntToBytes(Flags, bytes, i); i += 4;
            }

            public OSDMap ToOSD()
            {
                OSDMap map = new OSDMap();
                map["ItemID"] = OSD.FromUUID(ItemID);
                // Flags travels in OSD as 4 bytes from Utils.UIntToBytes, which FromOSD turns back
                // with Utils.BytesToUInt.
                map["Flags"] = OSD.FromBinary(Utils.UIntToBytes(Flags));
                return map;
            }

            public void FromOSD(OSDMap _map)
            {
                OSD sd;
                if (_map.TryGetValue("ItemID", out sd))
                { ItemID = sd.AsUUID(); }
                if (_map.TryGetValue("Flags", out sd))
                { 
                    var __bin = sd.AsBinary();
                    // A missing binary value, or one shorter than 4 bytes, sets Flags to 0 rather
                    // than failing.
                    Flags = __bin != null && __bin.Length >= 4 ? Utils.BytesToUInt(__bin) : 0;
                }
            }

            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                string _value;
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.ItemID", ItemID, out _value))
                { _result.AppendLine(_value); }
                else
                { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "ItemID", ItemID, "UUID"); }
                // Flags can get a special rendering like the UUID fields; the default prints it as
                // a decimal uint.
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.Flags", Flags, out _value))
                { _result.AppendLine(_value); }
                else
                { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Flags", Flags, "uint"); }
            }
        }
    }
}
