/*
 * Models a message with one fixed-layout block: a 16-byte endpoint UUID followed by a 32-byte
 * digest. Wire bytes come in through the FromBytes overloads, which either parse a Header or
 * accept one and then fill DataBlock. They go out through ToBytes, which writes the header, the
 * block and any queued acks into a buffer sized by the same arithmetic as Length. The same data
 * can also travel as an OSD map holding a one-element "DataBlock" array. DecodePayload renders it
 * as aligned text for logging.
 */
using System;
using System.Text;
using LibreMetaverse.Interfaces;
using LibreMetaverse.StructuredData;


namespace LibreMetaverse.Packets
{
    public sealed class CreateTrustedCircuitPacket : Packet
    {
        #region Blocks

        /// <summary>
        /// The only block of this packet; its serialized size never varies, so the outer packet
        /// declares no variable blocks and is never split.
        /// </summary>
        public sealed class DataBlockBlock : PacketBlock
        {
            public UUID EndPointID;
            /// <summary>
            /// Exactly 32 bytes on the wire; other lengths can exist in memory, for example after
            /// FromOSD, and ToBytes pads or cuts them to 32.
            /// </summary>
            public byte[] Digest;

            public override int Length
            {
                get
                {
                    // 16 bytes of UUID plus 32 bytes of digest, regardless of the Digest array's
                    // actual length, because ToBytes always writes exactly 32 digest bytes.
                    int length = 48;
                    return length;
                }
            }

            public DataBlockBlock() { }
            public DataBlockBlock(byte[] bytes, ref int i) { FromBytes(bytes, ref i); }
            public override void FromBytes(byte[] bytes, ref int i)
            {
                // A read past the end of bytes, in the UUID constructor or in BlockCopy, surfaces
                // as MalformedDataException; if only the digest copy fails, i has already moved
                // past the UUID.
                try
                {
                    EndPointID = new UUID(bytes, i); i += 16;
                    // A new array is allocated on each parse, so a Digest array handed out earlier
                    // is not overwritten.
                    Digest = new byte[32];
                    Buffer.BlockCopy(bytes, i, Digest, 0, 32);
                    i += 32;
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
                GeneratedEnsure.EnsureRemaining(bytes, i, 32, nameof(Digest));
                if (Digest != null)
                {
                    // Copies at most 32 bytes and zero-fills the rest: a 20-byte Digest writes 20
                    // bytes then 12 zeros, while a 40-byte one writes only its first 32.
                    var len = Math.Min(Digest.Length, 32);
                    if (len > 0) { Buffer.BlockCopy(Digest, 0, bytes, i, len); }
                    for (int k = len; k < 32; k++) { bytes[i + k] = 0; }
                }
                else
                {
                    // A null Digest is sent as 32 zero bytes rather than failing.
                    for (int k = 0; k < 32; k++) { bytes[i + k] = 0; }
                }
                // i advances by the fixed 32 whatever Digest's length was, keeping the cursor in
                // step with Length.
                i += 32;
            }

            public OSDMap ToOSD()
            {
                return new OSDMap
                {
                    ["EndPointID"] = OSD.FromUUID(EndPointID),
                    ["Digest"] = Digest != null ? OSD.FromBinary(Digest) : OSD.FromBinary(Array.Empty<byte>())
                };
            }

            public void FromOSD(OSDMap _map)
            {
                if (_map.TryGetValue("EndPointID", out var osd)) { EndPointID = osd.AsUUID(); }
                // A string-typed value is converted with Utils.StringToBytes; any other type is
                // read with AsBinary, a null result becoming an empty array. No length check
                // happens here, since ToBytes normalizes to 32.
                if (_map.TryGetValue("Digest", out osd)) { Digest = osd.Type != OSDType.String ? osd.AsBinary() ?? Array.Empty<byte>() : Utils.StringToBytes(osd.AsString()); }
            }

            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                // TrySpecialDecode is keyed by "Packet.Block.Field". If it supplies text, that
                // text is appended as-is. Otherwise the name is right-aligned in 30 columns, the
                // value left-aligned in 40, and a type tag follows.
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.EndPointID", EndPointID, out string specialEndPointID)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "EndPointID", EndPointID, "UUID"); } else { _result.AppendLine(specialEndPointID); }
                // Digest is shown through Utils.BytesToString, with null treated as empty.
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.Digest", Digest, out string specialDigest)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Digest", Utils.BytesToString(Digest ?? Array.Empty<byte>()), "String"); } else { _result.AppendLine(specialDigest); }
            }
        }

        #endregion Blocks

        #region Packet Members

        public DataBlockBlock DataBlock;

        public override int Length
        {
            get
            {
                // 10 bytes are counted for the header ahead of the block, so a present block gives
                // 58.
                int length = 10;
                if (DataBlock != null) { length += DataBlock.Length; }
                return length;
            }
        }

        /// <summary>
        /// Header values are fixed for this message: low frequency, reliable, not zero-coded.
        /// DataBlock starts as an empty block so ToBytes has something to write before any parse.
        /// </summary>
        public CreateTrustedCircuitPacket()
        {
            HasVariableBlocks = false;
            Type = PacketType.CreateTrustedCircuit;
            Header = new Header();
            Header.Frequency = PacketFrequency.Low;
            Header.ID = 392;
            Header.Reliable = true;
            Header.Zerocoded = false;
            DataBlock = new DataBlockBlock();
        }

        public CreateTrustedCircuitPacket(byte[] bytes, ref int i) : this()
        {
            // packetEnd is the last valid index. Passing a null zeroBuffer means no zero-decoding
            // is attempted.
            int packetEnd = bytes.Length - 1;
            FromBytes(bytes, ref i, ref packetEnd, null);
        }

        public CreateTrustedCircuitPacket(Header head, byte[] bytes, ref int i) : this()
        {
            int packetEnd = bytes.Length - 1;
            FromBytes(head, bytes, ref i, ref packetEnd);
        }

        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
        {
            Header.FromBytes(bytes, ref i, ref packetEnd);
            // When the header is flagged zero-coded and a scratch buffer is supplied, the payload
            // is expanded into zeroBuffer. packetEnd is reset from the decoded length, and parsing
            // continues from that buffer at the same i.
            if (Header.Zerocoded && zeroBuffer != null) { packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1; bytes = zeroBuffer; }
            if (DataBlock == null) { DataBlock = new DataBlockBlock(); }
            DataBlock.FromBytes(bytes, ref i);
        }

        /// <summary>
        /// Used when the caller has already parsed the header; i must already point at the first
        /// byte of the block.
        /// </summary>
        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            Header = header;
            if (DataBlock == null) { DataBlock = new DataBlockBlock(); }
            DataBlock.FromBytes(bytes, ref i);
        }

        public override byte[] ToBytes()
        {
            int length = 10;
            if (DataBlock != null) { length += DataBlock.Length; }
            // Appended acks cost 4 bytes each plus one count byte: three acks add 13, giving 10 +
            // 48 + 13 = 71 bytes.
            if (Header.AckList != null && Header.AckList.Length > 0) { length += (Header.AckList.Length * 4) + 1; }

            byte[] bytes = new byte[length];
            int i = 0;
            Header.ToBytes(bytes, ref i);
            if (DataBlock != null) { DataBlock.ToBytes(bytes, ref i); }
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        /// <summary>
        /// The block has a fixed size, so the message is never split and the single ToBytes result
        /// is returned.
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

            // size reports the computed byte count, so the caller knows how much of the leased
            // array holds the packet.
            size = length;
            byte[] bytes = pool.LeaseBytes(length);
            int i = 0;
            Header.ToBytes(bytes, ref i);
            if (DataBlock != null) { DataBlock.ToBytes(bytes, ref i); }
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        /// <summary>
        /// The pool is not used here: parts come from ToBytesMultiple, and each size is that part's
        /// array length.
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
            // A null block is exported as an empty map, keeping the array at one element.
            dataArr.Add(DataBlock != null ? DataBlock.ToOSD() : new OSDMap());
            body["DataBlock"] = dataArr;
            return body;
        }

        public override void PacketFromOSD(OSDMap _body)
        {
            if (_body.TryGetValue("DataBlock", out var tmp))
            {
                // Only a non-empty array whose first element is a map is applied; a missing key, a
                // non-array value or an empty array leaves DataBlock as it was.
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
            _result.AppendFormat("{0,30}\n", "-- DataBlock --");
            if (DataBlock != null) { DataBlock.DecodeBlock(_packetName, "DataBlock", ref _result); }
        }
        #endregion Packet Members
    }
}
