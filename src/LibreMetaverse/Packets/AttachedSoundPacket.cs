/*
 * Encodes and decodes a fixed-size message naming a sound, the object playing it, that object's
 * owner, a gain and a flag byte, across binary UDP bytes, OSD maps and a text dump. Parsing reads
 * or adopts the header, optionally switches to a zero-decoded copy of the body, and then lets the
 * one nested block consume its 53 bytes from the running offset. Serializing computes the exact
 * length, then writes the header, the block and any acks, either into a fresh array or into one
 * leased from a pool. The constructor always creates the block, so code that reads into an
 * existing instance normally has a block to fill.
 */
using LibreMetaverse.StructuredData;

namespace LibreMetaverse.Packets
{
    public sealed class AttachedSoundPacket : Packet
    {
        /// <summary>
        /// The one block in this message. Writers skip it when null, and readers create it on
        /// demand.
        /// </summary>
        public AttachedSoundPacket.DataBlockBlock DataBlock;
        /// <summary>
        /// Header plus block with no acks: 8 + 53 = 61 bytes.
        /// </summary>
        public override int Length
        {
            get{int length = 8;
                if (DataBlock != null) { length += DataBlock.Length; }
            return length;
        }
        }
        /// <summary>
        /// Prepares an outgoing reliable medium-frequency message with ID 13, not zerocoded, with
        /// an all-zero block whose fields the caller sets before sending.
        /// </summary>
        public AttachedSoundPacket()
        {
            HasVariableBlocks = false;
            Type = PacketType.AttachedSound;
            Header = new Header();
            Header.Frequency = PacketFrequency.Medium;
            Header.ID = 13;
            Header.Reliable = true;
            Header.Zerocoded = false;
            DataBlock = new AttachedSoundPacket.DataBlockBlock();
        }
        /// <summary>
        /// Treats the entire array from offset i as one datagram. Without a zero buffer, a body
        /// flagged as zerocoded is still parsed as raw bytes.
        /// </summary>
        public AttachedSoundPacket(byte[] bytes, ref int i) : this()
        {
            int packetEnd = bytes.Length - 1;
            FromBytes(bytes, ref i, ref packetEnd, null);
        }

        /// <summary>
        /// Takes a header already parsed by the caller and reads only the block from i.
        /// </summary>
        public AttachedSoundPacket(Header head, byte[] bytes, ref int i) : this()
        {
            int packetEnd=bytes.Length - 1; FromBytes(head, bytes, ref i, ref packetEnd);
        }
        /// <summary>
        /// The header is parsed first, because its Zerocoded flag decides whether the rest is read
        /// from the original bytes or from the expanded copy in zeroBuffer. The offset i carries
        /// over unchanged into whichever array is used.
        /// </summary>
        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
        {
            Header.FromBytes(bytes, ref i, ref packetEnd);
            if (Header.Zerocoded && zeroBuffer != null)
            {
                packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;
                bytes = zeroBuffer;
            }
            // Recreates the block if a caller cleared it, so FromBytes works on any instance.
            if (DataBlock == null) { DataBlock = new AttachedSoundPacket.DataBlockBlock(); }
            DataBlock.FromBytes(bytes, ref i);
        }

        /// <summary>
        /// Adopts the given header object directly. packetEnd is not consulted, and the body must
        /// not be zerocoded.
        /// </summary>
        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            Header = header;
            if (DataBlock == null) { DataBlock = new AttachedSoundPacket.DataBlockBlock(); }
            DataBlock.FromBytes(bytes, ref i);
        }

        /// <summary>
        /// Two appended acks make the array 61 + (2 × 4 + 1) = 70 bytes. The ack section goes at
        /// the end, after the block.
        /// </summary>
        public override byte[] ToBytes()
        {
            int length = 8;
            if (DataBlock != null) { length += DataBlock.Length; }
            if ((null != Header.AckList) && (Header.AckList.Length > 0)) { length += (Header.AckList.Length * 4) + 1; }
            byte[] array = new byte[length];
            int j = 0;
            Header.ToBytes(array, ref j);
            if (DataBlock != null) { DataBlock.ToBytes(array, ref j); }
            if ((null != Header.AckList) && (Header.AckList.Length > 0)) { Header.AcksToBytes(array, ref j); }
            return array;
        }

        /// <summary>
        /// The block has a fixed size, so the message is always sent as a single datagram.
        /// </summary>
        public override byte[][] ToBytesMultiple()
        {
            return new[] { ToBytes() };
        }

        /// <summary>
        /// This message can be written into one pooled array, as done by the overload below.
        /// </summary>
        public override bool UsesBufferPooling => true;

        // Pooled conversion for UDP hot path.
        public override byte[] ToBytes(LibreMetaverse.Interfaces.IByteBufferPool pool, ref int size)
        {
            // Compute length (8-byte fixed header + payload + optional acks)
            int length = 8;
            if (this.DataBlock != null) { length += this.DataBlock.Length; }
            if ((null != Header.AckList) && (Header.AckList.Length > 0)) { length += (Header.AckList.Length * 4) + 1; }
            // Reported to the caller because the returned leased array is only known to be filled
            // up to this count.
            size = length;

            // Lease from pool and write into the leased array
            var leased = pool.LeaseBytes(length);
            int offset = 0;
            this.Header.ToBytes(leased, ref offset);
            if (this.DataBlock != null) { this.DataBlock.ToBytes(leased, ref offset); }
            if ((null != Header.AckList) && (Header.AckList.Length > 0)) { this.Header.AcksToBytes(leased, ref offset); }
            return leased;
        }

        /// <summary>
        /// Builds plain arrays without touching the pool and sets each size to its array's length.
        /// </summary>
        public override byte[][] ToBytesMultiple(LibreMetaverse.Interfaces.IByteBufferPool pool, out int[] sizes)
        {
            var arrs = ToBytesMultiple();
            sizes = new int[arrs.Length];
            for (int i = 0; i < arrs.Length; i++) { sizes[i] = arrs[i].Length; }
            return arrs;
        }

        /// <summary>
        /// Produces {"DataBlock": [block map]}. A missing block still contributes an empty map,
        /// keeping one element in the array.
        /// </summary>
        public override OSDMap PacketToOSD()
        {
            OSDMap body = new OSDMap();
            OSDArray dataBlock = new OSDArray(1);
            dataBlock.Add(DataBlock != null ? DataBlock.ToOSD() : new OSDMap());
            body["DataBlock"] = dataBlock;
            return body;
        }

        /// <summary>
        /// Reads only the first array element, and only when it is a map. Otherwise the current
        /// block keeps its values.
        /// </summary>
        public override void PacketFromOSD(OSDMap _body)
        {
            OSD tmp;
            if (_body.TryGetValue("DataBlock", out tmp))
            {
                OSDArray array = tmp as OSDArray;
                if (array != null && array.Count > 0)
                {
                    OSDMap map0 = array[0] as OSDMap;
                    if (map0 != null)
                    {
                        if (DataBlock == null) { DataBlock = new AttachedSoundPacket.DataBlockBlock(); }
                        DataBlock.FromOSD(map0);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the section heading, then delegates each field line to the block when present.
        /// </summary>
        internal override void DecodePayload(ref System.Text.StringBuilder _result)
        {
            string pktName = Type.ToString();
            _result.AppendFormat("{0,30}\n", "-- DataBlock --");
            if (DataBlock != null)
            {
                DataBlock.DecodeBlock(pktName, "DataBlock", ref _result);
            }
        }

        public sealed class DataBlockBlock : PacketBlock
        {
            public UUID SoundID;
            public UUID ObjectID;
            public UUID OwnerID;
            public float Gain;
            public byte Flags;
            /// <summary>
            /// Three 16-byte UUIDs, a 4-byte float and one flag byte: 48 + 4 + 1 = 53.
            /// </summary>
            public override int Length { get { return 53; } }
            public DataBlockBlock() { }
            public DataBlockBlock(byte[] bytes, ref int i) { FromBytes(bytes, ref i); }

            /// <summary>
            /// Reads the fields in wire order: sound, object, owner, gain, flags. Any exception,
            /// for example from a truncated array, becomes MalformedDataException, with i left
            /// after the last field that was read successfully.
            /// </summary>
            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    SoundID = new UUID(bytes, i); i += 16;
                    ObjectID = new UUID(bytes, i); i += 16;
                    OwnerID = new UUID(bytes, i); i += 16;
                    Gain = Utils.BytesToFloat(bytes, i); i += 4;
                    Flags = bytes[i++];
                }
                catch (System.Exception)
                {
                    throw new MalformedDataException();
                }
            }
            /// <summary>
            /// Writes in the same order FromBytes reads, checking remaining room before each field
            /// so that a too-small buffer is caught at the first field that does not fit.
            /// </summary>
            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "SoundID");
                SoundID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "ObjectID");
                ObjectID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "OwnerID");
                OwnerID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "Gain");
                Utils.FloatToBytes(Gain, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, "Flags");
                bytes[i++] = Flags;
            }

            /// <summary>
            /// Flags goes out as an OSD integer and Gain as an OSD real.
            /// </summary>
            public OSDMap ToOSD()
            {
                OSDMap map = new OSDMap();
                map["SoundID"] = OSD.FromUUID(SoundID);
                map["ObjectID"] = OSD.FromUUID(ObjectID);
                map["OwnerID"] = OSD.FromUUID(OwnerID);
                map["Gain"] = OSD.FromReal(Gain);
                map["Flags"] = OSD.FromInteger(Flags);
                return map;
            }
            /// <summary>
            /// Only keys present in the map overwrite fields. Flags is cast to byte, keeping just
            /// the low 8 bits, so an integer of 300 becomes 44.
            /// </summary>
            public void FromOSD(OSDMap _map)
            {
                OSD tmp;
                if (_map.TryGetValue("SoundID", out tmp)) { SoundID = tmp.AsUUID(); }
                if (_map.TryGetValue("ObjectID", out tmp)) { ObjectID = tmp.AsUUID(); }
                if (_map.TryGetValue("OwnerID", out tmp)) { OwnerID = tmp.AsUUID(); }
                if (_map.TryGetValue("Gain", out tmp)) { Gain = (float)tmp.AsReal(); }
                if (_map.TryGetValue("Flags", out tmp)) { Flags = (byte)tmp.AsInteger(); }
            }

            /// <summary>
            /// For each field, a special decoder registered for a path such as
            /// "AttachedSound.DataBlock.Flags" may supply the whole line. Otherwise a default line
            /// is formatted as name, padded value and type label.
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref System.Text.StringBuilder _result)
            {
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
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".Gain", Gain, out decoded))
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Gain", Gain, "float");
                }
                else
                {
                    _result.AppendLine(decoded);
                }
            }
            {
                string decoded;
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".Flags", Flags, out decoded))
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Flags", Flags, "byte");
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
