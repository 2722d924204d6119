/*
 * Holds one block made of a length-prefixed message and two UUIDs, and converts it between wire
 * bytes, OSD maps and a readable text dump. Byte parsing reads the header first, optionally
 * zero-decodes into a caller buffer, then hands the same index to the block. Serialization sizes
 * the buffer from a 10-byte header allowance, the block length and any acks, then writes header,
 * block and acks in that order. The OSD form wraps the block in a one-element array under its
 * name, and the text dump hands field formatting to the block.
 */
using System;
using System.Text;
using LibreMetaverse;
using LibreMetaverse.Interfaces;
using LibreMetaverse.StructuredData;

namespace LibreMetaverse.Packets
{
    public sealed class FeatureDisabledPacket : Packet
    {
        public FailureInfoBlock FailureInfo;

        #region Properties

        public override int Length
        {
            get
            {
                // Ten bytes are reserved ahead of the block for what Header.ToBytes writes; acks
                // are not counted here, only in ToBytes. A 12-byte ErrorMessage makes the block 45
                // bytes and the packet 55.
                int length = 10;
                if (FailureInfo != null) length += FailureInfo.Length;
                return length;
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Sets the fixed header defaults and creates an empty block, so a new packet already has a
        /// block to fill or serialize.
        /// </summary>
        public FeatureDisabledPacket()
        {
            this.HasVariableBlocks = false;
            this.Type = PacketType.FeatureDisabled;
            this.Header = default(Header);
            this.Header.Frequency = PacketFrequency.Low;
            this.Header.ID = 19;
            this.Header.Reliable = true;
            this.Header.Zerocoded = false;
            
            // Initialize blocks
            this.FailureInfo = new FailureInfoBlock();
        }

        public FeatureDisabledPacket(byte[] bytes, ref int i) : this()
        {
            // Takes the whole array as the packet and passes no zero buffer, so a zerocoded body
            // is read as it is, not expanded.
            int packetEnd = bytes.Length - 1;
            FromBytes(bytes, ref i, ref packetEnd, null);
        }

        public FeatureDisabledPacket(Header head, byte[] bytes, ref int i) : this()
        {
            // Used when the caller has already parsed the header; i must already point at the
            // block.
            int packetEnd = bytes.Length - 1;
            FromBytes(head, bytes, ref i, ref packetEnd);
        }

        #endregion Constructors

        #region Methods

        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[]? zeroBuffer)
        {
            // The header is read first and advances i, and the block read below continues from
            // there.
            Header.FromBytes(bytes, ref i, ref packetEnd);
            // Decoding runs only when the header is flagged and a buffer is supplied. bytes is
            // then replaced by zeroBuffer and packetEnd by its last index, while i keeps its value
            // as the position in the decoded data.
            if (Header.Zerocoded && zeroBuffer != null)
            {
                packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;
                bytes = zeroBuffer;
            }

            // A block that was set to null after construction is recreated so the read has a
            // target.
            if (FailureInfo == null) FailureInfo = new FailureInfoBlock();
            FailureInfo.FromBytes(bytes, ref i);
        }

        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            // The supplied header replaces the default one; packetEnd is not used and no zero
            // decoding is done on this path.
            this.Header = header;

            if (FailureInfo == null) FailureInfo = new FailureInfoBlock();
            FailureInfo.FromBytes(bytes, ref i);
        }

        public override byte[] ToBytes()
        {
            int length = 10;
            if (FailureInfo != null) length += FailureInfo.Length;

            // Acks go after the block and take 4 bytes each plus 1 more. Three acks add 13 bytes,
            // so a 55-byte packet grows to 68.
            if (Header.AckList != null && Header.AckList.Length > 0)
                length += (Header.AckList.Length * 4) + 1;

            var result = new byte[length];
            int i = 0;
            // Writes header, then block, then acks, the same order in which the length was summed.
            Header.ToBytes(result, ref i);
            if (FailureInfo != null) FailureInfo.ToBytes(result, ref i);

            if (Header.AckList != null && Header.AckList.Length > 0)
                Header.AcksToBytes(result, ref i);

            return result;
        }

        public override byte[][] ToBytesMultiple()
        {
            return new byte[][] { ToBytes() };
        }

        public override bool UsesBufferPooling => true;

        /// <summary>
        /// Same layout as ToBytes, but the array comes from the pool. size receives the computed
        /// length before leasing, so the caller knows how many bytes were filled.
        /// </summary>
        public override byte[] ToBytes(IByteBufferPool pool, ref int size)
        {
            int length = 10;
            if (FailureInfo != null) length += FailureInfo.Length;

            if (Header.AckList != null && Header.AckList.Length > 0)
                length += (Header.AckList.Length * 4) + 1;

            size = length;
            var result = pool.LeaseBytes(length);
            int i = 0;
            Header.ToBytes(result, ref i);
            if (FailureInfo != null) FailureInfo.ToBytes(result, ref i);

            if (Header.AckList != null && Header.AckList.Length > 0)
                Header.AcksToBytes(result, ref i);
                
            return result;
        }

        public override byte[][] ToBytesMultiple(IByteBufferPool pool, out int[] sizes)
        {
            // The pool is not used here; sizes come from the freshly allocated arrays, and there
            // is one packet.
            var arr = ToBytesMultiple();
            // sizes equals each array length
            sizes = new int[arr.Length];
            for (int j = 0; j < arr.Length; j++) sizes[j] = arr[j].Length;
            return arr;
        }

        public override OSDMap PacketToOSD()
        {
            var body = new OSDMap();
            var array = new OSDArray(1);
            // A null block is written as an empty map, so the array holds its single element in
            // either case.
            array.Add(FailureInfo != null ? FailureInfo.ToOSD() : new OSDMap());
            body["FailureInfo"] = array;
            
            return body;
        }

        public override void PacketFromOSD(OSDMap _body)
        {

            // Only the first element is read. A missing key, a value that is not an array, or a
            // first element that is not a map leaves the block as it was.
            if (_body.TryGetValue("FailureInfo", out OSD blockOsd) && blockOsd is OSDArray blockArray)
                if (blockArray.Count > 0 && blockArray[0] is OSDMap blockMap)
                {
                    if (FailureInfo == null) FailureInfo = new FailureInfoBlock();
                    FailureInfo.FromOSD(blockMap);
                }
        }

        internal override void DecodePayload(ref StringBuilder _result)
        {
            string pktName = Type.ToString();

            // Writes the block name right-aligned to 30 characters, followed by one line per field
            // from DecodeBlock.
            _result.AppendFormat("{0,30}\n", "-- FailureInfo --");
            if (FailureInfo != null) FailureInfo.DecodeBlock(pktName, "FailureInfo", ref _result);
        }

        #endregion Methods

        #region Blocks

        /// <summary>
        /// Wire layout: a one-byte length, that many message bytes, then AgentID and TransactionID
        /// at 16 bytes each.
        /// </summary>
        public sealed class FailureInfoBlock : PacketBlock
        {
            public byte[] ErrorMessage;
            public UUID AgentID;
            public UUID TransactionID;

            #region Properties

            public override int Length
            {
                get
                {
                    int length = 32; // AgentID(16) + TransactionID(16)
                    length += 1; // ErrorMessage length byte
                    if (ErrorMessage != null) length += ErrorMessage.Length;
                    return length;
                }
            }

            #endregion Properties

            #region Constructors

            public FailureInfoBlock() { }

            public FailureInfoBlock(byte[] bytes, ref int i)
            {
                FromBytes(bytes, ref i);
            }

            #endregion Constructors

            #region Methods

            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    // The prefix is a single byte, so a message of 0 to 255 bytes can be read. A
                    // length of 0 gives an empty array rather than null.
                    int len = bytes[i++];
                    if (len > 0)
                    {
                        ErrorMessage = new byte[len];
                        Buffer.BlockCopy(bytes, i, ErrorMessage, 0, len);
                        i += len;
                    }
                    else { ErrorMessage = Array.Empty<byte>(); }
                    AgentID = new UUID(bytes, i); i += 16;
                    TransactionID = new UUID(bytes, i); i += 16;
                }
                catch (Exception)
                {
                    // Any failure, such as a read past the end, becomes MalformedDataException. i
                    // may already be past the bytes read before the failure.
                    throw new MalformedDataException();
                }
            }

            public override void ToBytes(byte[] bytes, ref int i)
            {
                // The length byte and the message bytes are checked for room together before
                // either is written.
                if (ErrorMessage != null)
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1 + ErrorMessage.Length, "ErrorMessage");
                    bytes[i++] = (byte)ErrorMessage.Length;
                    Buffer.BlockCopy(ErrorMessage, 0, bytes, i, ErrorMessage.Length); i += ErrorMessage.Length;
                }
                else
                {
                    // A null message is written as length zero, which FromBytes reads back as an
                    // empty array.
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1, "ErrorMessage");
                    bytes[i++] = 0;
                }
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "AgentID");
                AgentID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "TransactionID");
                TransactionID.ToBytes(bytes, i); i += 16;
            }
            

            public OSDMap ToOSD()
            {
                var _map = new OSDMap();
                    // A null message becomes empty binary, so every map has the key.
                    _map["ErrorMessage"] = ErrorMessage != null ? OSD.FromBinary(ErrorMessage) : OSD.FromBinary(Array.Empty<byte>());
                    _map["AgentID"] = OSD.FromUUID(AgentID);
                    _map["TransactionID"] = OSD.FromUUID(TransactionID);
                
                return _map;
            }

            public void FromOSD(OSDMap _map)
            {
                if( _map.TryGetValue("ErrorMessage", out OSD _ErrorMessage) )
                {
// A string value is converted with StringToBytes; otherwise the binary form is used, falling back
// to empty when it is null. Missing keys leave the field unchanged.
ErrorMessage = _ErrorMessage.Type == OSDType.String ? LibreMetaverse.Utils.StringToBytes(_ErrorMessage.AsString()) : (_ErrorMessage.AsBinary() ?? Array.Empty<byte>());
}
                if( _map.TryGetValue("AgentID", out OSD _AgentID) )
                    AgentID = _AgentID.AsUUID();
                if( _map.TryGetValue("TransactionID", out OSD _TransactionID) )
                    TransactionID = _TransactionID.AsUUID();
            }

            /// <summary>
            /// Each field first offers PacketDecoder a key such as
            /// FeatureDisabled.FailureInfo.ErrorMessage. If it supplies no replacement, a line is
            /// written with the name right-aligned to 30, the value left-aligned to 40 and a type
            /// tag.
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                // Field: ErrorMessage
                {
                    string replacement;
                    // The message bytes are shown as text through BytesToString, with null treated
                    // as empty.
                    if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.ErrorMessage", ErrorMessage, out replacement))
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "ErrorMessage", Utils.BytesToString(ErrorMessage ?? Array.Empty<byte>()), "String");
                    else _result.AppendLine(replacement);
                }

                // Field: AgentID
                {
                    string replacement;
                    if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.AgentID", AgentID, out replacement))
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "AgentID", AgentID, "UUID");
                    else _result.AppendLine(replacement);
                }

                // Field: TransactionID
                {
                    string replacement;
                    if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.TransactionID", TransactionID, out replacement))
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "TransactionID", TransactionID, "UUID");
                    else _result.AppendLine(replacement);
                }

            }

            #endregion Methods
        }

        #endregion Blocks
    }
}
