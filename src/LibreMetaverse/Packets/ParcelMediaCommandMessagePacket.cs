/*
 * Converts one fixed-size packet with a single block (two unsigned integers and a float) to and
 * from wire bytes, an OSD map, and a readable text dump. Incoming bytes go through the header
 * parser, optional zero-decoding, then the block's FromBytes. Outgoing bytes are written as
 * header, block, then any appended acks, into a buffer sized in advance. The packet and its block
 * share only the CommandBlock reference, which every reader recreates if it is null.
 */
#region Using Directives

using System;
using System.Text;
using LibreMetaverse;
using LibreMetaverse.StructuredData;

#endregion Using Directives

namespace LibreMetaverse.Packets
{
    public sealed class ParcelMediaCommandMessagePacket : Packet
    {
        #region Block Definitions
        /// <summary>
        /// Fixed 12-byte body: Flags and Command take four bytes each, and Time takes four more.
        /// </summary>
        public sealed class CommandBlockBlock : PacketBlock
        {
            public uint Flags;
            public uint Command;
            public float Time;
            public override int Length { get { const int length = 12; return length; } }
            public CommandBlockBlock() { }

            public CommandBlockBlock(Byte[] bytes, ref int i) { FromBytes(bytes, ref i); }
            public override void FromBytes(Byte[] bytes, ref int i)
            {
                try
                {
                    // Little-endian read: bytes 0x01 0x02 0x00 0x00 give 0x0201, which is 513.
                    // Each byte read advances i.
                    Flags = (uint)((bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16)) + (bytes[i++] << 24));
                    Command = (uint)((bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16)) + (bytes[i++] << 24));
                    Time = Utils.BytesToFloat(bytes, i); i += 4;
                }
                catch (Exception)
                {
                    // Any failure, such as reading past the end of a short buffer, surfaces as
                    // MalformedDataException, with i left partway through the block.
                    throw new MalformedDataException();
                }
            }

            /// <summary>
            /// Each 4-byte write is preceded by a check that four bytes remain from i, tagged with
            /// the field being written.
            /// </summary>
            public override void ToBytes(Byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, nameof(Flags));
                Utils.UIntToBytes(Flags, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, nameof(Command));
                Utils.UIntToBytes(Command, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, nameof(Time));
                Utils.FloatToBytes(Time, bytes, i); i += 4;
            }

            /// <summary>
            /// Flags and Command are stored as 4-byte binary values rather than OSD integers, and
            /// FromOSD expects that form back.
            /// </summary>
            public OSDMap ToOSD()
            {
                OSDMap map = new OSDMap();
                map["Flags"] = OSD.FromBinary(Utils.UIntToBytes(Flags));
                map["Command"] = OSD.FromBinary(Utils.UIntToBytes(Command));
                map["Time"] = OSD.FromReal(Time);
                return map;
            }
            /// <summary>
            /// Fields whose keys are absent keep their current values. A binary value that is null
            /// or shorter than four bytes sets the field to 0.
            /// </summary>
            public void FromOSD(OSDMap _map)
            {
                if (_map.TryGetValue("Flags", out var _tmp))
                {
                    byte[] _bb = _tmp.AsBinary();
                    Flags = _bb != null && _bb.Length >= 4 ? Utils.BytesToUInt(_bb) : 0U;
                }
                if (_map.TryGetValue("Command", out _tmp))
                {
                    byte[] _bb = _tmp.AsBinary();
                    Command = _bb != null && _bb.Length >= 4 ? Utils.BytesToUInt(_bb) : 0U;
                }
                if (_map.TryGetValue("Time", out _tmp))
                {
                    // Time travels as an OSD real and is narrowed back to float here.
                    Time = (float)_tmp.AsReal();
                }
            }

            /// <summary>
            /// For each field, a decoder registered under "Packet.Block.Field" may supply the whole
            /// line. Otherwise a default line is written with the name right-aligned in 30 columns,
            /// the value left-aligned in 40, and the type in brackets.
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                string _d0;
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".Flags", Flags, out _d0))
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Flags", Flags, "uint");
                }
                else { _result.AppendLine(_d0); }
                string _d1;
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".Command", Command, out _d1))
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Command", Command, "uint");
                }
                else { _result.AppendLine(_d1); }
                string _d2;
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".Time", Time, out _d2))
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Time", Time, "float");
                }
                else { _result.AppendLine(_d2); }

            }
        }
        #endregion Block Definitions
        #region Packet Actual
        public CommandBlockBlock CommandBlock;
        /// <summary>
        /// Ten header bytes plus the block's 12 give 22 while CommandBlock is set. Acks are not
        /// counted here, unlike in ToBytes.
        /// </summary>
        public override int Length { get { int length = 10; if (CommandBlock != null) { length += CommandBlock.Length; } return length; } }

        /// <summary>
        /// Sets fixed header properties for this packet type and starts with an empty block, so
        /// CommandBlock is non-null after construction.
        /// </summary>
        public ParcelMediaCommandMessagePacket()
        {
            HasVariableBlocks = false;
            Type = PacketType.ParcelMediaCommandMessage;
            Header = default(Header);
            Header.Frequency = PacketFrequency.Low;
            Header.ID = 419;
            Header.Reliable = true;
            Header.Zerocoded = false;
            CommandBlock = new CommandBlockBlock();
        }


        public ParcelMediaCommandMessagePacket(Byte[] bytes, ref int i) : this()
        {
            // The end index is the array's last byte. Because no zero buffer is passed, the
            // payload is read as-is even if the header says it is zero-coded.
            int end = bytes.Length - 1; FromBytes(bytes, ref i, ref end, null);
        }

        public ParcelMediaCommandMessagePacket(Header head, Byte[] bytes, ref int i) : this()
        {
            int end = bytes.Length - 1; FromBytes(head, bytes, ref i, ref end);
        }

        /// <summary>
        /// Header parsing advances i to the block start. The block is then read from that same
        /// offset, in the decoded copy when zero-decoding took place.
        /// </summary>
        public override void FromBytes(Byte[] bytes, ref int i, ref int packetEnd, Byte[] zeroBuffer)
        {
            Header.FromBytes(bytes, ref i, ref packetEnd);
            if (Header.Zerocoded && zeroBuffer != null)
            {
                // The decoded data replaces the source array, and packetEnd becomes one less than
                // the count ZeroDecode returns, so it stays a last-index value.
                packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;
                bytes = zeroBuffer;
            }
            if (CommandBlock == null) { CommandBlock = new CommandBlockBlock(); }
            CommandBlock.FromBytes(bytes, ref i);
        }

        /// <summary>
        /// Takes an already-parsed header, so i must already point at the block. No zero-decoding
        /// is done and packetEnd is not read.
        /// </summary>
        public override void FromBytes(Header header, Byte[] bytes, ref int i, ref int packetEnd)
        {
            Header = header;
            if (CommandBlock == null) { CommandBlock = new CommandBlockBlock(); }
            CommandBlock.FromBytes(bytes, ref i);
        }

        /// <summary>
        /// Buffer size is header plus block plus, when acks are present, four bytes per ack and one
        /// count byte. With two acks that is 10 + 12 + 9 = 31 bytes.
        /// </summary>
        public override Byte[] ToBytes()
        {
            int length = 10;
            if (CommandBlock != null) { length += CommandBlock.Length; }
            if (Header.AckList != null && Header.AckList.Length > 0) { length += Header.AckList.Length * 4 + 1; }
            byte[] bytes = new byte[length];
            int i = 0;
            Header.ToBytes(bytes, ref i);
            if (CommandBlock != null) { CommandBlock.ToBytes(bytes, ref i); }
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        public override Byte[][] ToBytesMultiple()
        {
            // The packet fits in one buffer, so the array holds a single element.
            return new byte[][] { ToBytes() };
        }

        public override bool UsesBufferPooling => true;

        /// <summary>
        /// Same layout as ToBytes but written into a leased buffer. size receives the computed byte
        /// count of the data written.
        /// </summary>
        public override byte[] ToBytes(LibreMetaverse.Interfaces.IByteBufferPool pool, ref int size)
        {
            int length = 10;
            if (CommandBlock != null) { length += CommandBlock.Length; }
            if (Header.AckList != null && Header.AckList.Length > 0) { length += Header.AckList.Length * 4 + 1; }
            size = length;
            var bytes = pool.LeaseBytes(length);
            int i = 0;
            Header.ToBytes(bytes, ref i);
            if (CommandBlock != null) { CommandBlock.ToBytes(bytes, ref i); }
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        /// <summary>
        /// Builds plain arrays through ToBytesMultiple(), so each reported size equals its array's
        /// length.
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
            OSDArray _CommandBlock = new OSDArray(1);
            // A null block is stored as an empty map, keeping the one-element array shape that
            // PacketFromOSD reads.
            _CommandBlock.Add(CommandBlock != null ? CommandBlock.ToOSD() : new OSDMap());
            map["CommandBlock"] = _CommandBlock;
            return map;
        }

        public override void PacketFromOSD(OSDMap _body)
        {
            // Only the first array element is used. A missing key, a non-array value, an empty
            // array or a non-map element leaves CommandBlock untouched.
            if (_body.TryGetValue("CommandBlock", out var _dbTmp) && _dbTmp is OSDArray _CommandBlock && _CommandBlock.Count > 0 && _CommandBlock[0] is OSDMap _blk0)
            {
                if (CommandBlock == null) { CommandBlock = new CommandBlockBlock(); }
                CommandBlock.FromOSD(_blk0);
            }
        }
        /// <summary>
        /// Writes a block heading, then the block's fields, using the packet type name as the
        /// prefix of the special-decoder keys.
        /// </summary>
        internal override void DecodePayload(ref StringBuilder _result)
        {
            string _pktName = Type.ToString();
            _result.AppendFormat("{0,30}\n", "-- CommandBlock --");
            if (CommandBlock != null) { CommandBlock.DecodeBlock(_pktName, "CommandBlock", ref _result); }
        }
        #endregion Packet Actual
    }
}
