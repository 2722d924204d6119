/*
 * Converts a packet with one block to and from wire bytes, an OSD map, and a readable dump. The
 * block holds a length-prefixed byte array, a 16-bit port, a UUID and a 32-bit flags value.
 * Reading runs header parse, optional zero-decode, then the block's FromBytes. Writing sizes the
 * buffer from the block's Length, then emits header, block and trailing acks in that order.
 * Because TargetIP varies in length, both Length and the write-time space checks depend on it, and
 * every reader recreates DataBlock if it is null.
 */
#region Using Directives

using System;
using System.Text;
using LibreMetaverse;
using LibreMetaverse.StructuredData;

#endregion Using Directives

namespace LibreMetaverse.Packets
{
    public sealed class ScriptMailRegistrationPacket : Packet
    {
        #region Block Definitions
        public sealed class DataBlockBlock : PacketBlock
        {
            public Byte[] TargetIP;
            public UInt16 TargetPort;
            public UUID TaskID;
            public UInt32 Flags;
            /// <summary>
            /// Fixed part is 22 bytes (2 port, 16 UUID, 4 flags), plus one length byte and the
            /// TargetIP bytes. A 4-byte TargetIP gives 27.
            /// </summary>
            public override int Length { get { { int length = 22; length++; if (TargetIP != null) { length += TargetIP.Length; } return length; } } }
            public DataBlockBlock() { }

            public DataBlockBlock(Byte[] bytes, ref int i) { FromBytes(bytes, ref i); }
            public override void FromBytes(Byte[] bytes, ref int i)
            {
                try
                {
                    // A single prefix byte gives the array length, so it can only range from 0 to
                    // 255.
                    int fieldLen = bytes[i++];
                    if (fieldLen > 0)
                    {
                        TargetIP = new byte[fieldLen];
                        Buffer.BlockCopy(bytes, i, TargetIP, 0, fieldLen); i += fieldLen;
                    }
                    else
                    {
                        // A zero length yields an empty array rather than null, so after a read
                        // TargetIP is always set.
                        TargetIP = Array.Empty<byte>();
                    }
                    // The port is big-endian, unlike Flags: bytes 0x1F 0x90 give 0x1F90, which is
                    // 8080.
                    TargetPort = (ushort)((bytes[i++] << 8) + bytes[i++]);
                    TaskID = new UUID(bytes, i); i += 16;
                    // Flags is little-endian, low byte first.
                    Flags = (uint)((bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16)) + (bytes[i++] << 24));
                }
                catch (Exception)
                {
                    // Any read error becomes MalformedDataException, including a length prefix
                    // that points past the buffer end.
                    throw new MalformedDataException();
                }
            }

            /// <summary>
            /// The layout written here matches FromBytes field for field. A null TargetIP is
            /// written as a zero length byte, so it reads back as an empty array.
            /// </summary>
            public override void ToBytes(Byte[] bytes, ref int i)
            {
                if (TargetIP != null)
                {
                    // The check covers the prefix byte and the data together before either is
                    // written.
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1 + TargetIP.Length, nameof(TargetIP));
                    bytes[i++] = (Byte)TargetIP.Length;
                    Buffer.BlockCopy(TargetIP, 0, bytes, i, TargetIP.Length); i += TargetIP.Length;
                }
                else
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1, nameof(TargetIP));
                    bytes[i++] = 0;
                }
                GeneratedEnsure.EnsureRemaining(bytes, i, 2, nameof(TargetPort));
                // High byte first, mirroring FromBytes: 8080 becomes 0x1F, then 0x90.
                bytes[i++] = (byte)((TargetPort >> 8) % 256);
                bytes[i++] = (byte)(TargetPort % 256);
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, nameof(TaskID));
                TaskID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, nameof(Flags));
                Utils.UIntToBytes(Flags, bytes, i); i += 4;
            }

            public OSDMap ToOSD()
            {
                OSDMap map = new OSDMap();
                // A null TargetIP is written as empty binary, so the key is always present.
                map["TargetIP"] = TargetIP != null ? OSD.FromBinary(TargetIP) : OSD.FromBinary(Array.Empty<byte>());
                map["TargetPort"] = OSD.FromInteger(TargetPort);
                map["TaskID"] = OSD.FromUUID(TaskID);
                // Flags goes out as 4-byte binary, the form FromOSD reads back.
                map["Flags"] = OSD.FromBinary(Utils.UIntToBytes(Flags));
                return map;
            }
            public void FromOSD(OSDMap _map)
            {
                // Fields whose keys are absent keep their current values.
                if (_map.TryGetValue("TargetIP", out var _tmp))
                {
                    // A string value is converted through Utils.StringToBytes. Any other type is
                    // taken as binary, with null becoming an empty array.
                    TargetIP = _tmp.Type == OSDType.String ? Utils.StringToBytes(_tmp.AsString()) : (_tmp.AsBinary() ?? Array.Empty<byte>());
                }
                if (_map.TryGetValue("TargetPort", out _tmp))
                {
                    // The cast keeps only the low 16 bits of the integer.
                    TargetPort = (ushort)_tmp.AsInteger();
                }
                if (_map.TryGetValue("TaskID", out _tmp))
                {
                    TaskID = _tmp.AsUUID();
                }
                if (_map.TryGetValue("Flags", out _tmp))
                {
                    byte[] _bb = _tmp.AsBinary();
                    // Binary that is null or shorter than four bytes sets Flags to 0.
                    Flags = _bb != null && _bb.Length >= 4 ? Utils.BytesToUInt(_bb) : 0U;
                }
            }

            /// <summary>
            /// TargetIP is printed as text through Utils.BytesToString and labeled String, with
            /// null shown as empty. Each field's line can be replaced by a special decoder keyed
            /// "Packet.Block.Field".
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                string _d0;
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".TargetIP", TargetIP, out _d0))
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "TargetIP", Utils.BytesToString(TargetIP ?? Array.Empty<byte>()), "String");
                }
                else { _result.AppendLine(_d0); }
                string _d1;
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".TargetPort", TargetPort, out _d1))
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "TargetPort", TargetPort, "ushort");
                }
                else { _result.AppendLine(_d1); }
                string _d2;
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".TaskID", TaskID, out _d2))
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "TaskID", TaskID, "UUID");
                }
                else { _result.AppendLine(_d2); }
                string _d3;
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".Flags", Flags, out _d3))
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Flags", Flags, "uint");
                }
                else { _result.AppendLine(_d3); }

            }
        }
        #endregion Block Definitions
        #region Packet Actual
        public DataBlockBlock DataBlock;
        /// <summary>
        /// Ten header bytes plus the block's variable Length. With an empty TargetIP this is 10 +
        /// 23 = 33. Ack bytes are added only in ToBytes.
        /// </summary>
        public override int Length { get { int length = 10; if (DataBlock != null) { length += DataBlock.Length; } return length; } }

        /// <summary>
        /// Sets fixed header settings and starts with an empty block whose TargetIP stays null
        /// until set or read.
        /// </summary>
        public ScriptMailRegistrationPacket()
        {
            HasVariableBlocks = false;
            Type = PacketType.ScriptMailRegistration;
            Header = default(Header);
            Header.Frequency = PacketFrequency.Low;
            Header.ID = 418;
            Header.Reliable = true;
            Header.Zerocoded = false;
            DataBlock = new DataBlockBlock();
        }


        public ScriptMailRegistrationPacket(Byte[] bytes, ref int i) : this()
        {
            // No zero buffer is passed, so the payload is read without zero-decoding, whatever the
            // header flag says.
            int end = bytes.Length - 1; FromBytes(bytes, ref i, ref end, null);
        }

        public ScriptMailRegistrationPacket(Header head, Byte[] bytes, ref int i) : this()
        {
            int end = bytes.Length - 1; FromBytes(head, bytes, ref i, ref end);
        }

        /// <summary>
        /// Header parsing moves i to the block start. If the header is zero-coded and a buffer is
        /// supplied, the block is read from the decoded copy at that same offset.
        /// </summary>
        public override void FromBytes(Byte[] bytes, ref int i, ref int packetEnd, Byte[] zeroBuffer)
        {
            Header.FromBytes(bytes, ref i, ref packetEnd);
            if (Header.Zerocoded && zeroBuffer != null)
            {
                packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;
                bytes = zeroBuffer;
            }
            if (DataBlock == null) { DataBlock = new DataBlockBlock(); }
            DataBlock.FromBytes(bytes, ref i);
        }

        /// <summary>
        /// The caller has already parsed the header, so i must point at the block, and packetEnd is
        /// not consulted.
        /// </summary>
        public override void FromBytes(Header header, Byte[] bytes, ref int i, ref int packetEnd)
        {
            Header = header;
            if (DataBlock == null) { DataBlock = new DataBlockBlock(); }
            DataBlock.FromBytes(bytes, ref i);
        }

        public override Byte[] ToBytes()
        {
            int length = 10;
            if (DataBlock != null) { length += DataBlock.Length; }
            // Acks add four bytes each plus one count byte, so three acks add 13.
            if (Header.AckList != null && Header.AckList.Length > 0) { length += Header.AckList.Length * 4 + 1; }
            byte[] bytes = new byte[length];
            int i = 0;
            Header.ToBytes(bytes, ref i);
            // Writes header, then block, then acks, filling exactly the length computed above. The
            // block checks its remaining space against that length before each field.
            if (DataBlock != null) { DataBlock.ToBytes(bytes, ref i); }
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        public override Byte[][] ToBytesMultiple()
        {
            // The packet always goes out as a single buffer.
            return new byte[][] { ToBytes() };
        }

        public override bool UsesBufferPooling => true;

        /// <summary>
        /// Same as ToBytes but uses a buffer leased from the pool. size holds the computed length
        /// of the data.
        /// </summary>
        public override byte[] ToBytes(LibreMetaverse.Interfaces.IByteBufferPool pool, ref int size)
        {
            int length = 10;
            if (DataBlock != null) { length += DataBlock.Length; }
            if (Header.AckList != null && Header.AckList.Length > 0) { length += Header.AckList.Length * 4 + 1; }
            size = length;
            var bytes = pool.LeaseBytes(length);
            int i = 0;
            Header.ToBytes(bytes, ref i);
            if (DataBlock != null) { DataBlock.ToBytes(bytes, ref i); }
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        /// <summary>
        /// Allocates through ToBytesMultiple(), so each size matches its array's length.
        /// </summary>
        public override Byte[][] ToBytesMultiple(LibreMetaverse.Interfaces.IByteBufferPool pool, out int[] sizes)
        {
            var arr = ToBytesMultiple();
            sizes = new int[arr.Length];
            for (int i = 0; i < arr.Length; i++) sizes[i] = arr[i].Length;
            return arr;
        }

        public override OSDMap PacketToOSD()
        {
            OSDMap map = new OSDMap();
            OSDArray _DataBlock = new OSDArray(1);
            // A null block becomes an empty map, keeping the one-element array shape.
            _DataBlock.Add(DataBlock != null ? DataBlock.ToOSD() : new OSDMap());
            map["DataBlock"] = _DataBlock;
            return map;
        }

        public override void PacketFromOSD(OSDMap _body)
        {
            // Reads only the first element. Any other shape leaves DataBlock as it was.
            if (_body.TryGetValue("DataBlock", out var _dbTmp) && _dbTmp is OSDArray _DataBlock && _DataBlock.Count > 0 && _DataBlock[0] is OSDMap _blk0)
            {
                if (DataBlock == null) { DataBlock = new DataBlockBlock(); }
                DataBlock.FromOSD(_blk0);
            }
        }
        /// <summary>
        /// Writes a heading line, then the block's fields, keyed with the packet type name.
        /// </summary>
        internal override void DecodePayload(ref StringBuilder _result)
        {
            string _pktName = Type.ToString();
            _result.AppendFormat("{0,30}\n", "-- DataBlock --");
            if (DataBlock != null) { DataBlock.DecodeBlock(_pktName, "DataBlock", ref _result); }
        }
        #endregion Packet Actual
    }
}
