/*
 * Serializes and parses a fixed-size reply message that carries an agent UUID plus a parcel's
 * integer local ID, parcel UUID and a float Dwell value. Two nested blocks each report their byte
 * size, read and write themselves at a cursor shared by reference, and convert to and from OSD
 * maps and a text dump. The packet class parses its header, then AgentData, then Data, and
 * serializes in that same order with any acks appended last. The field order must stay identical
 * across FromBytes, ToBytes, the Length values and the OSD methods.
 */
using System;
using System.Text;
using LibreMetaverse;
using LibreMetaverse.Interfaces;
using LibreMetaverse.StructuredData;

namespace LibreMetaverse.Packets
{
    #region Packets

    /// <summary>
    /// The constructor creates both blocks, but they are public fields, so every method still
    /// handles a null block by skipping it or substituting an empty map.
    /// </summary>
    public sealed class ParcelDwellReplyPacket : Packet
    {
        #region Blocks

        // Block: AgentData
        public sealed class AgentDataBlock : PacketBlock
        {
            public UUID AgentID;

            /// <summary>
            /// Equals the single 16-byte UUID that FromBytes and ToBytes move the cursor past; the
            /// packet's Length and the buffer sizing in ToBytes rely on this value.
            /// </summary>
            public override int Length { get { return 16; } }

            public AgentDataBlock() { }
            public AgentDataBlock(byte[] bytes, ref int i) { FromBytes(bytes, ref i); }

            /// <summary>
            /// Reads at the caller's cursor i and advances it by 16; any failure, such as too few
            /// bytes after i, surfaces as MalformedDataException in place of the original
            /// exception.
            /// </summary>
            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    AgentID = new UUID(bytes, i); i += 16;
                }
                catch (Exception) 
                {
                    throw new MalformedDataException();
                }
            }

            /// <summary>
            /// Writes at i and advances it, so the caller's cursor ends just past this block, ready
            /// for the next block.
            /// </summary>
            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, nameof(AgentID));
                AgentID.ToBytes(bytes, i); i += 16;
            }

            /// <summary>Packet to OSD</summary>
            public OSDMap ToOSD()
            {
                OSDMap map = new OSDMap();
                map["AgentID"] = OSD.FromUUID(AgentID);
                return map;
            }

            /// <summary>OSD to packet</summary>
            public void FromOSD(OSDMap _map)
            {
                {
                    OSD tmp;
                    // An absent key leaves AgentID unchanged, so a partial map overwrites only the
                    // fields it names.
                    if (_map.TryGetValue("AgentID", out tmp)) { AgentID = tmp.AsUUID(); }
                }
            }

            /// <summary>
            /// Each field first goes to PacketDecoder under a key such as
            /// ParcelDwellReply.AgentData.AgentID. The generic line is written only if no special
            /// decoding applies: name right-aligned in 30 columns, value left-aligned in 40, type
            /// in brackets.
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                if (PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".AgentID", AgentID, out string _decoded0))
                {
                    _result.AppendLine(_decoded0);
                }
                else
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "AgentID", AgentID, "UUID");
                }
            }
        }


        // Block: Data
        public sealed class DataBlock : PacketBlock
        {
            public int LocalID;
            public UUID ParcelID;
            public float Dwell;

            /// <summary>
            /// 4 bytes of LocalID plus 16 of ParcelID plus 4 of Dwell gives 24, which must agree
            /// with the offsets FromBytes and ToBytes advance.
            /// </summary>
            public override int Length { get { return 24; } }

            public DataBlock() { }
            public DataBlock(byte[] bytes, ref int i) { FromBytes(bytes, ref i); }

            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    // Assembles a little-endian int. Bytes 01 02 00 00 give 1 + 2*256 = 513, and a
                    // last byte of 0x80 or more gives a negative value. Each i++ moves the cursor,
                    // so on a short buffer i may already have advanced partway when the exception
                    // is converted.
                    LocalID = (int)((bytes[i++]) + ((bytes[i++] << 8) )
                        + ((bytes[i++] << 16) ) + ((bytes[i++] << 24) ));
                    ParcelID = new UUID(bytes, i); i += 16;
                    Dwell = Utils.BytesToFloat(bytes, i); i += 4;
                }
                catch (Exception) 
                {
                    throw new MalformedDataException();
                }
            }

            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, nameof(LocalID));
                // The write order must mirror FromBytes exactly (LocalID, ParcelID, Dwell), or the
                // two sides read each other's fields at the wrong offsets.
                Utils.IntToBytes(LocalID, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, nameof(ParcelID));
                ParcelID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, nameof(Dwell));
                Utils.FloatToBytes(Dwell, bytes, i); i += 4;
            }

            /// <summary>Packet to OSD</summary>
            public OSDMap ToOSD()
            {
                OSDMap map = new OSDMap();
                map["LocalID"] = OSD.FromInteger(LocalID);
                map["ParcelID"] = OSD.FromUUID(ParcelID);
                map["Dwell"] = OSD.FromReal(Dwell);
                return map;
            }

            /// <summary>OSD to packet</summary>
            public void FromOSD(OSDMap _map)
            {
                {
                    OSD tmp;
                    if (_map.TryGetValue("LocalID", out tmp)) { LocalID = tmp.AsInteger(); }
                }
                {
                    OSD tmp;
                    if (_map.TryGetValue("ParcelID", out tmp)) { ParcelID = tmp.AsUUID(); }
                }
                {
                    OSD tmp;
                    // The OSD real is narrowed to float, so any precision beyond float is lost on
                    // this conversion.
                    if (_map.TryGetValue("Dwell", out tmp)) { Dwell = (float)tmp.AsReal(); }
                }
            }

            /// <summary>
            /// Follows the same special-decode-or-generic-line pattern as the AgentData block,
            /// emitting one line per field in wire order.
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                if (PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".LocalID", LocalID, out string _decoded0))
                {
                    _result.AppendLine(_decoded0);
                }
                else
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "LocalID", LocalID, "int");
                }

                if (PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".ParcelID", ParcelID, out string _decoded1))
                {
                    _result.AppendLine(_decoded1);
                }
                else
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "ParcelID", ParcelID, "UUID");
                }

                if (PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".Dwell", Dwell, out string _decoded2))
                {
                    _result.AppendLine(_decoded2);
                }
                else
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Dwell", Dwell, "float");
                }
            }
        }
        #endregion Blocks

        /// <summary>
        /// Blocks can be replaced or set to null by callers. A null block is left out of Length and
        /// ToBytes, and becomes an empty map in PacketToOSD.
        /// </summary>
        public AgentDataBlock AgentData;
        public DataBlock Data;

        public override int Length
        {
            get
            {
                // Starts from a fixed 10 bytes and adds each non-null block, so with both blocks
                // the result is 10 + 16 + 24 = 50. Ack bytes are not counted here; ToBytes adds
                // them separately.
                int length = 10;
                if (AgentData != null) { length += AgentData.Length; }
                if (Data != null) { length += Data.Length; }
                return length;
            }
        }

        /// <summary>
        /// Allocates both blocks up front so the parsing constructors, which chain here, can fill
        /// them in place.
        /// </summary>
        public ParcelDwellReplyPacket()
        {
            HasVariableBlocks = false;
            Type = PacketType.ParcelDwellReply;
            Header = new Header();
            Header.Frequency = PacketFrequency.Low;
            Header.ID = 219;
            Header.Reliable = true;
            Header.Zerocoded = false;
            AgentData = new AgentDataBlock();
            Data = new DataBlock();
        }

        /// <summary>
        /// Parses the header from bytes itself. zeroBuffer is passed as null, so this path never
        /// runs zero decoding and reads the blocks from bytes as given.
        /// </summary>
        public ParcelDwellReplyPacket(byte[] bytes, ref int i) : this()
        {
            int packetEnd = bytes.Length - 1;
            FromBytes(bytes, ref i, ref packetEnd, null);
        }

        /// <summary>
        /// Takes a header the caller has already parsed and does not read one, so i must point at
        /// the first byte of AgentData.
        /// </summary>
        public ParcelDwellReplyPacket(Header head, byte[] bytes, ref int i) : this()
        {
            int packetEnd = bytes.Length - 1;
            FromBytes(head, bytes, ref i, ref packetEnd);
        }

        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
        {
            Header.FromBytes(bytes, ref i, ref packetEnd);
            // When the header is zero-coded and a scratch buffer is supplied, the packet is
            // expanded into zeroBuffer. All later reads use that buffer at the same i, and
            // packetEnd becomes its last valid index.
            if (Header.Zerocoded && zeroBuffer != null) 
            { 
                packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;
                bytes = zeroBuffer;
            }

            // Blocks are read strictly as AgentData then Data, and a block a caller set to null is
            // recreated before reading.
            if (AgentData == null) { AgentData = new AgentDataBlock(); }
            AgentData.FromBytes(bytes, ref i);
            if (Data == null) { Data = new DataBlock(); }
            Data.FromBytes(bytes, ref i);
        }

        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            Header = header;
            if (AgentData == null) { AgentData = new AgentDataBlock(); }
            AgentData.FromBytes(bytes, ref i);
            if (Data == null) { Data = new DataBlock(); }
            Data.FromBytes(bytes, ref i);
        }

        public override byte[] ToBytes()
        {
            int length = 10;
            if (AgentData != null) { length += AgentData.Length; }
            if (Data != null) { length += Data.Length; }
            // Each ack adds 4 bytes, and one extra byte is added once for the list: 3 acks add 13,
            // giving 63 with both blocks.
            if (Header.AckList != null && Header.AckList.Length > 0) 
            { 
                length += Header.AckList.Length * 4 + 1;
            }
            byte[] bytes = new byte[length];
            int i = 0;
            // The header goes first, then the blocks in wire order, then the acks, matching the
            // exact size computed above.
            Header.ToBytes(bytes, ref i);
            if (AgentData != null) { AgentData.ToBytes(bytes, ref i); }
            if (Data != null) { Data.ToBytes(bytes, ref i); }
            if (Header.AckList != null && Header.AckList.Length > 0) 
            { 
                Header.AcksToBytes(bytes, ref i);
            }
            return bytes;
        }

        public override byte[][] ToBytesMultiple()
        {
            // The packet always fits in one buffer, so the multi-buffer form just wraps the single
            // ToBytes result.
            return new byte[][] { ToBytes() };
        }

        public override bool UsesBufferPooling => true;

        /// <summary>
        /// Uses the same layout as ToBytes but writes into a buffer leased from pool. size is set
        /// to the computed length so callers know how many bytes of the leased array belong to the
        /// packet.
        /// </summary>
        public override byte[] ToBytes(IByteBufferPool pool, ref int size)
        {
            int length = 10;
            if (AgentData != null) { length += AgentData.Length; }
            if (Data != null) { length += Data.Length; }
            if (Header.AckList != null && Header.AckList.Length > 0) 
            { 
                length += Header.AckList.Length * 4 + 1;
            }
            size = length;
            byte[] bytes = pool.LeaseBytes(length);
            int i = 0;
            Header.ToBytes(bytes, ref i);
            if (AgentData != null) { AgentData.ToBytes(bytes, ref i); }
            if (Data != null) { Data.ToBytes(bytes, ref i); }
            if (Header.AckList != null && Header.AckList.Length > 0) 
            { 
                Header.AcksToBytes(bytes, ref i);
            }
            return bytes;
        }

        public override byte[][] ToBytesMultiple(IByteBufferPool pool, out int[] sizes)
        {
            // The pool is not used here: buffers come from the allocating ToBytesMultiple, so each
            // size is simply that array's length.
            var buffers = ToBytesMultiple();
            sizes = new int[buffers.Length];
            for (int i = 0; i < buffers.Length; i++)
            {
                sizes[i] = buffers[i].Length;
            }
            return buffers;
        }

        /// <summary>Packet to OSD</summary>
        public override OSDMap PacketToOSD()
        {
            // Wraps each block as a one-element array under its block name. A null block becomes
            // an empty map, so the key is still present.
            OSDMap map = new OSDMap();
            {
                OSDArray arr = new OSDArray(1);
                arr.Add(AgentData != null ? AgentData.ToOSD() : new OSDMap());
                map["AgentData"] = arr;
            }
            {
                OSDArray arr = new OSDArray(1);
                arr.Add(Data != null ? Data.ToOSD() : new OSDMap());
                map["Data"] = arr;
            }
            return map;
        }

        /// <summary>OSD to Packet</summary>
        public override void PacketFromOSD(OSDMap _body)
        {
            {
                // Reads only the first array element, and only when it is a map. A missing key or
                // any other shape leaves the current block untouched.
                if (_body.TryGetValue("AgentData", out OSD _tmp) && _tmp is OSDArray _arr && _arr.Count > 0 && _arr[0] is OSDMap _blockMap)
                {
                    if (AgentData == null) { AgentData = new AgentDataBlock(); }
                    AgentData.FromOSD(_blockMap);
                }
            }
            {
                if (_body.TryGetValue("Data", out OSD _tmp) && _tmp is OSDArray _arr && _arr.Count > 0 && _arr[0] is OSDMap _blockMap)
                {
                    if (Data == null) { Data = new DataBlock(); }
                    Data.FromOSD(_blockMap);
                }
            }
        }

        /// <summary>
        /// Writes a heading line for each block even when the block is null. Field lines come from
        /// each block's DecodeBlock, with the enum name of Type used as the packet name.
        /// </summary>
        internal override void DecodePayload(ref StringBuilder _result)
        {
            string _pktName = Type.ToString();
            _result.AppendFormat("{0,30}\n", "-- AgentData --");
            if (AgentData != null) { AgentData.DecodeBlock(_pktName, "AgentData", ref _result); }
            _result.AppendFormat("{0,30}\n", "-- Data --");
            if (Data != null) { Data.DecodeBlock(_pktName, "Data", ref _result); }
        }
    }
    #endregion Packets
}
