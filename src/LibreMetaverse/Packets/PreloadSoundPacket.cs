/*
 * Handles a message carrying a variable-length list of three-UUID blocks (object, owner and
 * sound), with a one-byte count in front, across binary, OSD and text forms. Parsing reads the
 * header, optionally switches to a zero-decoded copy of the body, reads the count, and then has
 * each block consume 48 bytes from the shared offset. Whole-packet serialization writes header,
 * count, blocks and acks into one array. ToBytesMultiple instead splits the blocks across as many
 * datagrams as needed to stay within MTU, copying the header into each one and appending the acks
 * only to the first. This message does not use the pooled single-array path, so its pooled
 * overloads fall back to the plain ones.
 */
using LibreMetaverse.StructuredData;
using System;

namespace LibreMetaverse.Packets
{
    public sealed class PreloadSoundPacket : Packet
    {
        /// <summary>
        /// Variable-length block list. The constructor starts it empty, and parsing resizes it to
        /// the received count.
        /// </summary>
        public PreloadSoundPacket.DataBlockBlock[] DataBlock;
        /// <summary>
        /// 8 header bytes, one count byte and 48 per non-null block. Three blocks give 8 + 1 + 144
        /// = 153. A null array still counts the count byte.
        /// </summary>
        public override int Length
        {
            get{int length = 8;
                    if (DataBlock != null) { length++; for (int k = 0; k < DataBlock.Length; k++) { if (DataBlock[k] != null) {length += DataBlock[k].Length;}} }
                    else {length++; }
            return length;
        }
        }
        /// <summary>
        /// Sets up an outgoing reliable, non-zerocoded, medium-frequency message with ID 15 and no
        /// blocks. HasVariableBlocks marks the block list as variable-length.
        /// </summary>
        public PreloadSoundPacket()
        {
            HasVariableBlocks = true;
            Type = PacketType.PreloadSound;
            Header = new Header();
            Header.Frequency = PacketFrequency.Medium;
            Header.ID = 15;
            Header.Reliable = true;
            Header.Zerocoded = false;
            DataBlock = Array.Empty<PreloadSoundPacket.DataBlockBlock>();
        }
        /// <summary>
        /// Parses a full datagram from offset i, using the array's last index as the packet end. No
        /// zero buffer is supplied.
        /// </summary>
        public PreloadSoundPacket(byte[] bytes, ref int i) : this()
        {
            int packetEnd = bytes.Length - 1;
            FromBytes(bytes, ref i, ref packetEnd, null);
        }

        /// <summary>
        /// Uses a header the caller has already parsed, then reads the count and blocks from i.
        /// </summary>
        public PreloadSoundPacket(Header head, byte[] bytes, ref int i) : this()
        {
            int packetEnd=bytes.Length - 1; FromBytes(head, bytes, ref i, ref packetEnd);
        }
        /// <summary>
        /// The header's Zerocoded flag, read first, decides whether the count and blocks come from
        /// the original array or from the expanded zeroBuffer. In both cases reading continues at
        /// the same i.
        /// </summary>
        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
        {
            Header.FromBytes(bytes, ref i, ref packetEnd);
            if (Header.Zerocoded && zeroBuffer != null)
            {
                packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;
                bytes = zeroBuffer;
            }
            {
                // The count occupies one byte, so at most 255 blocks can arrive. A missing count
                // byte throws MalformedDataException, and a count of zero yields an empty array.
                int count = i < bytes.Length ? bytes[i++] : throw new MalformedDataException();
                // An array of matching length is reused and its blocks are overwritten in place.
                // Otherwise a new array of fresh blocks replaces it.
                if (DataBlock == null || DataBlock.Length != count)
                {
                    DataBlock = new PreloadSoundPacket.DataBlockBlock[count];
                    for (int k = 0; k < count; k++) { DataBlock[k] = new PreloadSoundPacket.DataBlockBlock(); }
                }
                // Each block advances i by 48, so three blocks consume 144 bytes after the count.
                for (int k = 0; k < count; k++) { DataBlock[k].FromBytes(bytes, ref i); }
            }
        }

        /// <summary>
        /// Same count-then-blocks reading as above, with the header replaced directly. Neither
        /// packetEnd nor zero-decoding is used.
        /// </summary>
        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            Header = header;
            {
                // Throws MalformedDataException when the offset is already past the end, because
                // the count byte cannot be read.
                int count = i < bytes.Length ? bytes[i++] : throw new MalformedDataException();
                if (DataBlock == null || DataBlock.Length != count)
                {
                    DataBlock = new PreloadSoundPacket.DataBlockBlock[count];
                    for (int k = 0; k < count; k++) { DataBlock[k] = new PreloadSoundPacket.DataBlockBlock(); }
                }
                for (int k = 0; k < count; k++) { DataBlock[k].FromBytes(bytes, ref i); }
            }
        }

        /// <summary>
        /// Builds the packet as a single array, whatever its size. ToBytesMultiple is the path that
        /// keeps each datagram within MTU.
        /// </summary>
        public override byte[] ToBytes()
        {
            int length = 8;
            // Reserves the count byte, which is written even when there are no blocks.
            length++;
            if (DataBlock != null) { for (int k = 0; k < DataBlock.Length; k++) { if (DataBlock[k] != null) {length += DataBlock[k].Length;}} }
            if ((null != Header.AckList) && (Header.AckList.Length > 0)) { length += (Header.AckList.Length * 4) + 1; }
            byte[] array = new byte[length];
            int j = 0;
            Header.ToBytes(array, ref j);

            {
                // The count is the array length cast to a byte. A null array is written as a count
                // of 0 with no blocks.
                if (DataBlock != null) { array[j++] = (byte) DataBlock.Length; for (int k = 0; k < DataBlock.Length; k++) { if (DataBlock[k] != null) { DataBlock[k].ToBytes(array, ref j); }} }
                else { array[j++] = 0; }
            }
            // Acks follow the blocks, at the very end of the datagram.
            if ((null != Header.AckList) && (Header.AckList.Length > 0)) { Header.AcksToBytes(array, ref j); }
            return array;
        }

        /// <summary>
        /// Splits the blocks across datagrams whose total size stays within MTU. Each datagram
        /// repeats the same header bytes and its own count byte. The acks are appended only to the
        /// first datagram, so the budget for later datagrams excludes them. An empty block list
        /// still produces one datagram with a count of zero.
        /// </summary>
        public override byte[][] ToBytesMultiple()
        {
            System.Collections.Generic.List<byte[]> datagrams = new System.Collections.Generic.List<byte[]>();
            int i = 0;
            int fixedLength = 8;
            byte[] acksBytes = null;
            // ACKs are designated to fit in a single packet
            int acksLength = 0;
            // AppendedAcks is set on the shared Header before the header bytes are produced, so
            // the flag is part of fixedBytes. The property stays set after this call returns. The
            // acks are serialized once here and copied into the first datagram later.
            if ((null != Header.AckList) && (Header.AckList.Length > 0)) { Header.AppendedAcks = true; acksBytes = new byte[(Header.AckList.Length * 4) + 1]; Header.AcksToBytes(acksBytes, ref acksLength); }
            byte[] fixedBytes = new byte[fixedLength];
            Header.ToBytes(fixedBytes, ref i);
            fixedLength++; // Block count prepended before the blocks
            int blocksSent = 0;
            do
            {
                int datagramLength = 0;
                int blockCount = 0;
                i = blocksSent;
                // Keeps adding blocks while the running total, counting the header, count byte,
                // chosen blocks and any pending acks, is below MTU. With no acks, 9 + 48n must
                // stay within MTU.
                while (fixedLength + datagramLength + acksLength < MTU && i < DataBlock.Length)
                {
                    int blockLength = DataBlock[i].Length;
                    // A block that would push the total past MTU ends this datagram, unless it is
                    // the first block of the datagram. Each datagram therefore takes at least one
                    // block, so the loop always makes progress.
                    if (fixedLength + datagramLength + blockLength + acksLength > MTU && i != blocksSent)
                    { break; }
                    datagramLength += blockLength;
                    blockCount++;
                    i++;
                }
                byte[] datagram = new byte[fixedLength + datagramLength + acksLength];
                int offset = fixedBytes.Length;
                System.Buffer.BlockCopy(fixedBytes, 0, datagram, 0, offset);
                // Later datagrams clear the appended-acks bit in the copied first header byte,
                // because their ack section has been dropped.
                if (datagrams.Count > 0) // Not the first packet
                { datagram[0] &= unchecked((byte)~Helpers.MSG_APPENDED_ACKS); } // Only the first packet should have the ACK flag
                datagram[offset++] = (byte) blockCount;
                i = blocksSent;
                while (i < blocksSent + blockCount)
                { DataBlock[i].ToBytes(datagram, ref offset); i++; }
                blocksSent += blockCount;
                // acksLength is reset after the first copy, which both limits the acks to one
                // datagram and frees their bytes for blocks in the following datagrams.
                if (acksLength > 0) { System.Buffer.BlockCopy(acksBytes, 0, datagram, offset, acksLength); acksLength = 0; }
                datagrams.Add(datagram);
            } while (blocksSent < DataBlock.Length);
            return datagrams.ToArray();
        }

        /// <summary>
        /// This message does not use pooled output, because its size can require several datagrams.
        /// </summary>
        public override bool UsesBufferPooling => false;

        /// <summary>
        /// Ignores the pool and returns a fresh single array. size is not assigned here.
        /// </summary>
        public override byte[] ToBytes(LibreMetaverse.Interfaces.IByteBufferPool pool, ref int size)
        {
            // Multi-datagram packets are not supported by the pooled single-array path.
            return ToBytes();
        }

        /// <summary>
        /// Delegates to the unpooled split and reports each datagram's own length as its size.
        /// </summary>
        public override byte[][] ToBytesMultiple(LibreMetaverse.Interfaces.IByteBufferPool pool, out int[] sizes)
        {
            var arrs = ToBytesMultiple();
            sizes = new int[arrs.Length];
            for (int i = 0; i < arrs.Length; i++) { sizes[i] = arrs[i].Length; }
            return arrs;
        }

        /// <summary>
        /// Emits one map per block in order, with an empty map for any null entry. A null list
        /// yields an empty array.
        /// </summary>
        public override OSDMap PacketToOSD()
        {
            OSDMap body = new OSDMap();
            OSDArray dataBlock = new OSDArray(DataBlock?.Length ?? 0);
            if (DataBlock != null) { for (int i = 0; i < DataBlock.Length; i++) { dataBlock.Add(DataBlock[i] != null ? DataBlock[i].ToOSD() : new OSDMap()); } }
            body["DataBlock"] = dataBlock;
            return body;
        }

        /// <summary>
        /// A present array always replaces the whole list, even when it is empty. Entries that are
        /// not maps become default blocks, so positions stay aligned with the source array.
        /// </summary>
        public override void PacketFromOSD(OSDMap _body)
        {
            OSD tmp;
            if (_body.TryGetValue("DataBlock", out tmp))
            {
                OSDArray array = tmp as OSDArray;
                if (array != null)
                {
                    DataBlock = new PreloadSoundPacket.DataBlockBlock[array.Count];
                    for (int i = 0; i < array.Count; i++)
                    {
                        DataBlock[i] = new PreloadSoundPacket.DataBlockBlock();
                        OSDMap map = array[i] as OSDMap;
                        if (map != null) { DataBlock[i].FromOSD(map); }
                    }
                }
            }
        }

        /// <summary>
        /// The heading is followed by each block's field lines and a "***" separator after every
        /// block.
        /// </summary>
        internal override void DecodePayload(ref System.Text.StringBuilder _result)
        {
            string pktName = Type.ToString();
            _result.AppendFormat("{0,30} []\n", "-- DataBlock --");
            if (DataBlock != null)
            {
                foreach (PreloadSoundPacket.DataBlockBlock blk in DataBlock)
                {
                    blk.DecodeBlock(pktName, "DataBlock", ref _result);
                    _result.AppendFormat("{0,32}\n", "***");
                }
            }
        }

        public sealed class DataBlockBlock : PacketBlock
        {
            public UUID ObjectID;
            public UUID OwnerID;
            public UUID SoundID;
            /// <summary>
            /// Three 16-byte UUIDs.
            /// </summary>
            public override int Length { get { return 48; } }
            public DataBlockBlock() { }
            public DataBlockBlock(byte[] bytes, ref int i) { FromBytes(bytes, ref i); }

            /// <summary>
            /// Reads object, owner and sound IDs in that order. A read past the end of the array
            /// surfaces as MalformedDataException, with i left after the last complete UUID.
            /// </summary>
            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    ObjectID = new UUID(bytes, i); i += 16;
                    OwnerID = new UUID(bytes, i); i += 16;
                    SoundID = new UUID(bytes, i); i += 16;
                }
                catch (System.Exception)
                {
                    throw new MalformedDataException();
                }
            }
            /// <summary>
            /// Writes the three IDs in the same order FromBytes reads them, checking the remaining
            /// room before each 16-byte write.
            /// </summary>
            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "ObjectID");
                ObjectID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "OwnerID");
                OwnerID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "SoundID");
                SoundID.ToBytes(bytes, i); i += 16;
            }

            public OSDMap ToOSD()
            {
                OSDMap map = new OSDMap();
                map["ObjectID"] = OSD.FromUUID(ObjectID);
                map["OwnerID"] = OSD.FromUUID(OwnerID);
                map["SoundID"] = OSD.FromUUID(SoundID);
                return map;
            }
            /// <summary>
            /// Only the keys present in the map overwrite the corresponding IDs. The others keep
            /// their current values.
            /// </summary>
            public void FromOSD(OSDMap _map)
            {
                OSD tmp;
                if (_map.TryGetValue("ObjectID", out tmp)) { ObjectID = tmp.AsUUID(); }
                if (_map.TryGetValue("OwnerID", out tmp)) { OwnerID = tmp.AsUUID(); }
                if (_map.TryGetValue("SoundID", out tmp)) { SoundID = tmp.AsUUID(); }
            }

            /// <summary>
            /// For each ID, a special decoder keyed by a path such as
            /// "PreloadSound.DataBlock.SoundID" may supply the line. Otherwise the default name,
            /// value and type line is written.
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref System.Text.StringBuilder _result)
            {
            {
                string decoded;
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".ObjectID", ObjectID, out decoded))
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "ObjectID", ObjectID, "UUID");
                }
                else
                {
                    _result.AppendLine(decoded);
                }
            }
            {
                string decoded;
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".OwnerID", OwnerID, out decoded))
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "OwnerID", OwnerID, "UUID");
                }
                else
                {
                    _result.AppendLine(decoded);
                }
            }
            {
                string decoded;
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".SoundID", SoundID, out decoded))
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SoundID", SoundID, "UUID");
                }
                else
                {
                    _result.AppendLine(decoded);
                }
            }
            }
        }
    }
}
