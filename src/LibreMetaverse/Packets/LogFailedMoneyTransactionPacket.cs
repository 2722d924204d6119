/*
 * Holds one fixed 74-byte block of three UUIDs, four-byte integers and single bytes, and converts
 * it between wire bytes, OSD maps and a readable text dump. Parsing reads the header, optionally
 * zero-decodes into a caller buffer, then reads the block from the same index. Serialization
 * allocates or leases a buffer sized from a 10-byte header allowance, the block and any acks, and
 * writes them in that order. In the OSD form, unsigned 32-bit fields are stored as 4-byte binary
 * while signed ones and bytes are stored as integers, and the OSD reader reverses each choice.
 */
using System;
using System.Text;
using LibreMetaverse;
using LibreMetaverse.Interfaces;
using LibreMetaverse.StructuredData;

namespace LibreMetaverse.Packets
{
    public sealed class LogFailedMoneyTransactionPacket : Packet
    {
        public TransactionDataBlock TransactionData;

        #region Properties

        public override int Length
        {
            get
            {
                // With the block fixed at 74 bytes the packet is 84 bytes before acks; a null
                // block drops it to 10.
                int length = 10;
                if (TransactionData != null) length += TransactionData.Length;
                return length;
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Header defaults are Low frequency, ID 20, reliable and not zerocoded. The block starts
        /// out empty so that later reads and writes have a target.
        /// </summary>
        public LogFailedMoneyTransactionPacket()
        {
            this.HasVariableBlocks = false;
            this.Type = PacketType.LogFailedMoneyTransaction;
            this.Header = default(Header);
            this.Header.Frequency = PacketFrequency.Low;
            this.Header.ID = 20;
            this.Header.Reliable = true;
            this.Header.Zerocoded = false;
            
            // Initialize blocks
            this.TransactionData = new TransactionDataBlock();
        }

        public LogFailedMoneyTransactionPacket(byte[] bytes, ref int i) : this()
        {
            // Takes the whole array as the packet and passes no zero buffer, so zerocoded data is
            // not expanded on this path.
            int packetEnd = bytes.Length - 1;
            FromBytes(bytes, ref i, ref packetEnd, null);
        }

        public LogFailedMoneyTransactionPacket(Header head, byte[] bytes, ref int i) : this()
        {
            int packetEnd = bytes.Length - 1;
            // For callers that have already parsed the header; i is expected to point at the
            // block.
            FromBytes(head, bytes, ref i, ref packetEnd);
        }

        #endregion Constructors

        #region Methods

        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[]? zeroBuffer)
        {
            // Reads the header and moves i to the start of the block.
            Header.FromBytes(bytes, ref i, ref packetEnd);
            // When zero decoding runs, the rest is read from zeroBuffer at the unchanged i, and
            // packetEnd becomes the last index of the decoded data.
            if (Header.Zerocoded && zeroBuffer != null)
            {
                packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;
                bytes = zeroBuffer;
            }

            // Recreates a block that was set to null, so the read below has somewhere to go.
            if (TransactionData == null) TransactionData = new TransactionDataBlock();
            TransactionData.FromBytes(bytes, ref i);
        }

        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            // Takes the caller's header as it is; packetEnd and zero decoding play no part here.
            this.Header = header;

            if (TransactionData == null) TransactionData = new TransactionDataBlock();
            TransactionData.FromBytes(bytes, ref i);
        }

        public override byte[] ToBytes()
        {
            int length = 10;
            if (TransactionData != null) length += TransactionData.Length;

            // Acks add 4 bytes each plus 1 more. With 2 acks the 84-byte packet becomes 93 bytes.
            if (Header.AckList != null && Header.AckList.Length > 0)
                length += (Header.AckList.Length * 4) + 1;

            var result = new byte[length];
            int i = 0;
            // Header, block and acks are written in the same order in which their sizes were
            // summed.
            Header.ToBytes(result, ref i);
            if (TransactionData != null) TransactionData.ToBytes(result, ref i);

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
        /// Pooled form of ToBytes. size gets the computed length, so the caller knows how many
        /// bytes of the leased array were filled.
        /// </summary>
        public override byte[] ToBytes(IByteBufferPool pool, ref int size)
        {
            int length = 10;
            if (TransactionData != null) length += TransactionData.Length;

            if (Header.AckList != null && Header.AckList.Length > 0)
                length += (Header.AckList.Length * 4) + 1;

            size = length;
            var result = pool.LeaseBytes(length);
            int i = 0;
            Header.ToBytes(result, ref i);
            if (TransactionData != null) TransactionData.ToBytes(result, ref i);

            if (Header.AckList != null && Header.AckList.Length > 0)
                Header.AcksToBytes(result, ref i);
                
            return result;
        }

        public override byte[][] ToBytesMultiple(IByteBufferPool pool, out int[] sizes)
        {
            // The pool is not used. The single non-pooled array yields a one-entry sizes array
            // holding the packet length.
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
            // A null block is written as an empty map, which keeps the one-element array shape
            // that PacketFromOSD reads.
            array.Add(TransactionData != null ? TransactionData.ToOSD() : new OSDMap());
            body["TransactionData"] = array;
            
            return body;
        }

        public override void PacketFromOSD(OSDMap _body)
        {

            // Reads only element 0. If the key is absent, the value is not an array, or its first
            // element is not a map, the block is left untouched.
            if (_body.TryGetValue("TransactionData", out OSD blockOsd) && blockOsd is OSDArray blockArray)
                if (blockArray.Count > 0 && blockArray[0] is OSDMap blockMap)
                {
                    if (TransactionData == null) TransactionData = new TransactionDataBlock();
                    TransactionData.FromOSD(blockMap);
                }
        }

        internal override void DecodePayload(ref StringBuilder _result)
        {
            string pktName = Type.ToString();

            // Block title right-aligned to 30 characters, then one line per field in wire order.
            _result.AppendFormat("{0,30}\n", "-- TransactionData --");
            if (TransactionData != null) TransactionData.DecodeBlock(pktName, "TransactionData", ref _result);
        }

        #endregion Methods

        #region Blocks

        /// <summary>
        /// Wire layout, 74 bytes: TransactionID 16, TransactionTime 4, TransactionType 4, SourceID
        /// 16, DestID 16, Flags 1, Amount 4, SimulatorIP 4, GridX 4, GridY 4, FailureType 1.
        /// </summary>
        public sealed class TransactionDataBlock : PacketBlock
        {
            public UUID TransactionID;
            public uint TransactionTime;
            public int TransactionType;
            public UUID SourceID;
            public UUID DestID;
            public byte Flags;
            public int Amount;
            public uint SimulatorIP;
            public uint GridX;
            public uint GridY;
            public byte FailureType;

            #region Properties

            public override int Length
            {
                get
                {
                    // Sum of the field sizes, which FromBytes and ToBytes must consume and produce
                    // exactly.
                    return 74; // fixed layout
                }
            }

            #endregion Properties

            #region Constructors

            public TransactionDataBlock() { }

            public TransactionDataBlock(byte[] bytes, ref int i)
            {
                FromBytes(bytes, ref i);
            }

            #endregion Constructors

            #region Methods

            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    // Fields are read back to back with no padding, in the order given for the
                    // block.
                    TransactionID = new UUID(bytes, i); i += 16;
                    // Four bytes form one value, lowest byte first. C# evaluates the operands left
                    // to right, so the i++ reads happen in order. Bytes 10 27 00 00 (hex) give
                    // 0x2710, which is 10000.
                    TransactionTime = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    TransactionType = (int)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    SourceID = new UUID(bytes, i); i += 16;
                    DestID = new UUID(bytes, i); i += 16;
                    Flags = bytes[i++];
                    // The sum is computed as an int, so the top byte's shift can wrap to a
                    // negative value: FF FF FF FF gives 255 + 65280 + 16711680 - 16777216 = -1.
                    Amount = (int)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    // For unsigned fields the same int sum is cast to uint, so FF FF FF FF becomes
                    // 4294967295 in the default unchecked context.
                    SimulatorIP = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    GridX = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    GridY = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    FailureType = bytes[i++];
                }
                catch (Exception)
                {
                    // An out-of-range read anywhere becomes MalformedDataException. Fields read
                    // before the failure keep their new values, and i stays advanced.
                    throw new MalformedDataException();
                }
            }

            public override void ToBytes(byte[] bytes, ref int i)
            {
                // Each field is checked for room for its exact width before it is written.
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "TransactionID");
                TransactionID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "TransactionTime");
                // Integer fields are written through Utils helpers, which must produce the
                // lowest-byte-first order that FromBytes reads for a round trip to hold.
                Utils.UIntToBytes(TransactionTime, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "TransactionType");
                Utils.IntToBytes(TransactionType, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "SourceID");
                SourceID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "DestID");
                DestID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, "Flags");
                // Single-byte fields are copied directly with no conversion.
                bytes[i++] = Flags;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "Amount");
                Utils.IntToBytes(Amount, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "SimulatorIP");
                Utils.UIntToBytes(SimulatorIP, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "GridX");
                Utils.UIntToBytes(GridX, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "GridY");
                Utils.UIntToBytes(GridY, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, "FailureType");
                // The last byte lands at offset 73 of the block, making 74 bytes in all.
                bytes[i++] = FailureType;
            }
            

            public OSDMap ToOSD()
            {
                var _map = new OSDMap();
                    _map["TransactionID"] = OSD.FromUUID(TransactionID);
                    // Unsigned 32-bit fields go into OSD as 4-byte binary from UIntToBytes, while
                    // signed ints and bytes use integer entries; FromOSD decodes each the same
                    // way.
                    _map["TransactionTime"] = OSD.FromBinary(Utils.UIntToBytes(TransactionTime));
                    _map["TransactionType"] = OSD.FromInteger(TransactionType);
                    _map["SourceID"] = OSD.FromUUID(SourceID);
                    _map["DestID"] = OSD.FromUUID(DestID);
                    // Flags and FailureType are widened to integers here and narrowed back with a
                    // byte cast in FromOSD.
                    _map["Flags"] = OSD.FromInteger(Flags);
                    _map["Amount"] = OSD.FromInteger(Amount);
                    _map["SimulatorIP"] = OSD.FromBinary(Utils.UIntToBytes(SimulatorIP));
                    _map["GridX"] = OSD.FromBinary(Utils.UIntToBytes(GridX));
                    _map["GridY"] = OSD.FromBinary(Utils.UIntToBytes(GridY));
                    _map["FailureType"] = OSD.FromInteger(FailureType);
                
                return _map;
            }

            public void FromOSD(OSDMap _map)
            {
                // Every key is optional; an absent key leaves that field as it was.
                if( _map.TryGetValue("TransactionID", out OSD _TransactionID) )
                    TransactionID = _TransactionID.AsUUID();
                if( _map.TryGetValue("TransactionTime", out OSD _TransactionTime) )
{
var _tmpDataBytes = _TransactionTime.AsBinary();
// Fewer than 4 bytes, or no binary form, sets the field to 0 rather than keeping the old value.
TransactionTime = (_tmpDataBytes != null && _tmpDataBytes.Length >= 4) ? LibreMetaverse.Utils.BytesToUInt(_tmpDataBytes) : 0;
}
                if( _map.TryGetValue("TransactionType", out OSD _TransactionType) )
                    TransactionType = _TransactionType.AsInteger();
                if( _map.TryGetValue("SourceID", out OSD _SourceID) )
                    SourceID = _SourceID.AsUUID();
                if( _map.TryGetValue("DestID", out OSD _DestID) )
                    DestID = _DestID.AsUUID();
                // The cast keeps only the low 8 bits, so an integer 300 becomes 44 in the default
                // unchecked context.
                if( _map.TryGetValue("Flags", out OSD _Flags) )
                    Flags = (byte)_Flags.AsInteger();
                if( _map.TryGetValue("Amount", out OSD _Amount) )
                    Amount = _Amount.AsInteger();
                if( _map.TryGetValue("SimulatorIP", out OSD _SimulatorIP) )
{
var _tmpDataBytes = _SimulatorIP.AsBinary();
SimulatorIP = (_tmpDataBytes != null && _tmpDataBytes.Length >= 4) ? LibreMetaverse.Utils.BytesToUInt(_tmpDataBytes) : 0;
}
                if( _map.TryGetValue("GridX", out OSD _GridX) )
{
var _tmpDataBytes = _GridX.AsBinary();
GridX = (_tmpDataBytes != null && _tmpDataBytes.Length >= 4) ? LibreMetaverse.Utils.BytesToUInt(_tmpDataBytes) : 0;
}
                if( _map.TryGetValue("GridY", out OSD _GridY) )
{
var _tmpDataBytes = _GridY.AsBinary();
GridY = (_tmpDataBytes != null && _tmpDataBytes.Length >= 4) ? LibreMetaverse.Utils.BytesToUInt(_tmpDataBytes) : 0;
}
                if( _map.TryGetValue("FailureType", out OSD _FailureType) )
                    FailureType = (byte)_FailureType.AsInteger();
            }

            /// <summary>
            /// Each field, in wire order, offers PacketDecoder a key like
            /// LogFailedMoneyTransaction.TransactionData.Amount. If no replacement text comes back,
            /// the name, value and a type tag are written in padded columns.
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                // Field: TransactionID
                {
                    string replacement;
                    if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.TransactionID", TransactionID, out replacement))
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "TransactionID", TransactionID, "UUID");
                    else _result.AppendLine(replacement);
                }

                // Field: TransactionTime
                {
                    string replacement;
                    // Unsigned values print here as plain decimal numbers, not as the 4-byte
                    // binary used in the OSD form.
                    if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.TransactionTime", TransactionTime, out replacement))
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "TransactionTime", TransactionTime, "uint");
                    else _result.AppendLine(replacement);
                }

                // Field: TransactionType
                {
                    string replacement;
                    if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.TransactionType", TransactionType, out replacement))
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "TransactionType", TransactionType, "int");
                    else _result.AppendLine(replacement);
                }

                // Field: SourceID
                {
                    string replacement;
                    if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.SourceID", SourceID, out replacement))
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SourceID", SourceID, "UUID");
                    else _result.AppendLine(replacement);
                }

                // Field: DestID
                {
                    string replacement;
                    if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.DestID", DestID, out replacement))
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "DestID", DestID, "UUID");
                    else _result.AppendLine(replacement);
                }

                // Field: Flags
                {
                    string replacement;
                    if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.Flags", Flags, out replacement))
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Flags", Flags, "byte");
                    else _result.AppendLine(replacement);
                }

                // Field: Amount
                {
                    string replacement;
                    if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.Amount", Amount, out replacement))
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Amount", Amount, "int");
                    else _result.AppendLine(replacement);
                }

                // Field: SimulatorIP
                {
                    string replacement;
                    // SimulatorIP prints as its raw decimal number unless a special decoder
                    // supplies other text.
                    if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.SimulatorIP", SimulatorIP, out replacement))
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SimulatorIP", SimulatorIP, "uint");
                    else _result.AppendLine(replacement);
                }

                // Field: GridX
                {
                    string replacement;
                    if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.GridX", GridX, out replacement))
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "GridX", GridX, "uint");
                    else _result.AppendLine(replacement);
                }

                // Field: GridY
                {
                    string replacement;
                    if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.GridY", GridY, out replacement))
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "GridY", GridY, "uint");
                    else _result.AppendLine(replacement);
                }

                // Field: FailureType
                {
                    string replacement;
                    // Last field of the block, so this ends the block's part of the dump.
                    if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.FailureType", FailureType, out replacement))
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "FailureType", FailureType, "byte");
                    else _result.AppendLine(replacement);
                }

            }

            #endregion Methods
        }

        #endregion Blocks
    }
}
