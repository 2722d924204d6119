/*
 * Represents a message whose single block holds just a 16-byte endpoint UUID, so a serialized
 * instance is 10 header bytes plus 16 plus any appended acks. Parsing goes through a FromBytes
 * overload, which fills the DataBlock created by the constructor. Serialization writes header,
 * block and acks in that order, into either a new array or one leased from a pool. PacketToOSD and
 * PacketFromOSD move the same UUID through an OSD map holding a one-element "DataBlock" array, and
 * DecodePayload prints it for logging.
 */
using System;
using System.Text;
using LibreMetaverse.Interfaces;
using LibreMetaverse.StructuredData;


namespace LibreMetaverse.Packets
{
    public sealed class DenyTrustedCircuitPacket : Packet
    {
        #region Blocks

        /// <summary>
        /// The block size is constant at 16 bytes, which is why the packet reports no variable
        /// blocks and produces a single part.
        /// </summary>
        public sealed class DataBlockBlock : PacketBlock
        {
            public UUID EndPointID;

            public override int Length
            {
                get
                {
                    int length = 16;
                    return length;
                }
            }

            public DataBlockBlock() { }
            public DataBlockBlock(byte[] bytes, ref int i) { FromBytes(bytes, ref i); }
            public override void FromBytes(byte[] bytes, ref int i)
            {
                // A buffer too short for the UUID is reported as MalformedDataException rather
                // than the underlying exception.
                try
                {
                    EndPointID = new UUID(bytes, i); i += 16;
                }
                catch (Exception)
                {
                    throw new MalformedDataException();
                }
            }

            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, nameof(EndPointID));
                EndPointID.ToBytes(bytes, i); i += 16;
            }

            public OSDMap ToOSD()
            {
                return new OSDMap
                {
                    ["EndPointID"] = OSD.FromUUID(EndPointID)
                };
            }

            public void FromOSD(OSDMap _map)
            {
                // A missing "EndPointID" key leaves the current value untouched.
                if (_map.TryGetValue("EndPointID", out var osd)) { EndPointID = osd.AsUUID(); }
            }

            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                // If PacketDecoder has a special formatter for "Packet.Block.EndPointID", its text
                // is appended instead of the default aligned "name: value [UUID]" line.
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.EndPointID", EndPointID, out string specialEndPointID)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "EndPointID", EndPointID, "UUID"); } else { _result.AppendLine(specialEndPointID); }
            }
        }

        #endregion Blocks

        #region Packet Members

        public DataBlockBlock DataBlock;

        public override int Length
        {
            get
            {
                // The header is counted as 10 bytes, so with the block present the packet length
                // is 26.
                int length = 10;
                if (DataBlock != null) { length += DataBlock.Length; }
                return length;
            }
        }

        /// <summary>
        /// Low frequency, reliable and not zero-coded. The block is created up front so the parse
        /// overloads normally fill an existing instance.
        /// </summary>
        public DenyTrustedCircuitPacket()
        {
            HasVariableBlocks = false;
            Type = PacketType.DenyTrustedCircuit;
            Header = new Header();
            Header.Frequency = PacketFrequency.Low;
            Header.ID = 393;
            Header.Reliable = true;
            Header.Zerocoded = false;
            DataBlock = new DataBlockBlock();
        }

        public DenyTrustedCircuitPacket(byte[] bytes, ref int i) : this()
        {
            // The whole array is treated as this packet, ending at its last index, and
            // zero-decoding is skipped by passing null.
            int packetEnd = bytes.Length - 1;
            FromBytes(bytes, ref i, ref packetEnd, null);
        }

        public DenyTrustedCircuitPacket(Header head, byte[] bytes, ref int i) : this()
        {
            int packetEnd = bytes.Length - 1;
            FromBytes(head, bytes, ref i, ref packetEnd);
        }

        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
        {
            Header.FromBytes(bytes, ref i, ref packetEnd);
            // Zero-decoding happens only when the parsed header is flagged and a scratch buffer is
            // supplied. After that, bytes refers to zeroBuffer and packetEnd to the decoded end.
            if (Header.Zerocoded && zeroBuffer != null) { packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1; bytes = zeroBuffer; }
            if (DataBlock == null) { DataBlock = new DataBlockBlock(); }
            DataBlock.FromBytes(bytes, ref i);
        }

        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            // The given header replaces the one built by the constructor, and the block is read
            // from the current position i.
            Header = header;
            if (DataBlock == null) { DataBlock = new DataBlockBlock(); }
            DataBlock.FromBytes(bytes, ref i);
        }

        public override byte[] ToBytes()
        {
            int length = 10;
            if (DataBlock != null) { length += DataBlock.Length; }
            // Each appended ack takes 4 bytes, plus one count byte overall: two acks make 10 + 16
            // + 9 = 35 bytes.
            if (Header.AckList != null && Header.AckList.Length > 0) { length += (Header.AckList.Length * 4) + 1; }

            byte[] bytes = new byte[length];
            int i = 0;
            Header.ToBytes(bytes, ref i);
            if (DataBlock != null) { DataBlock.ToBytes(bytes, ref i); }
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        /// <summary>
        /// Always one part, since a header plus one 16-byte block needs no splitting.
        /// </summary>
        public override byte[][] ToBytesMultiple()
        {
            return new[] { ToBytes() };
        }

        public override bool UsesBufferPooling => true;

        public override byte[] ToBytes(IByteBufferPool pool, ref int size)
        {
            int length = 10;
            if (DataBlock != null) { length += DataBlock.Length; }
            if (Header.AckList != null && Header.AckList.Length > 0) { length += (Header.AckList.Length * 4) + 1; }

            // The computed length goes to size so the caller knows the valid extent of the leased
            // buffer.
            size = length;
            byte[] bytes = pool.LeaseBytes(length);
            int i = 0;
            Header.ToBytes(bytes, ref i);
            if (DataBlock != null) { DataBlock.ToBytes(bytes, ref i); }
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        /// <summary>
        /// Does not lease from the pool; parts come from ToBytesMultiple, and each size is that
        /// part's array length.
        /// </summary>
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
            var dataArr = new OSDArray(1);
            dataArr.Add(DataBlock != null ? DataBlock.ToOSD() : new OSDMap());
            body["DataBlock"] = dataArr;
            return body;
        }

        public override void PacketFromOSD(OSDMap _body)
        {
            if (_body.TryGetValue("DataBlock", out var tmp))
            {
                // Only a non-empty array whose first element is a map is applied; anything else
                // leaves DataBlock unchanged.
                if (tmp is OSDArray arr && arr.Count > 0 && arr[0] is OSDMap map)
                {
                    if (DataBlock == null)
                        DataBlock = new DataBlockBlock();
                    DataBlock.FromOSD(map);
                }
            }
        }

        internal override void DecodePayload(ref StringBuilder _result)
        {
            string _packetName = Type.ToString();
            // A heading line is always written, even when DataBlock is null and no field lines
            // follow.
            _result.AppendFormat("{0,30}\n", "-- DataBlock --");
            if (DataBlock != null) { DataBlock.DecodeBlock(_packetName, "DataBlock", ref _result); }
        }
        #endregion Packet Members
    }
}
