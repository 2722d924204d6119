/*
 * Reads and writes a low-frequency, reliable packet whose body is one counted list of six-byte
 * blocks, each holding a take-controls flag, a 32-bit control mask and a pass-to-agent flag.
 * Parsing reads the header and, when the header says the body is zerocoded and a buffer is given,
 * zero-decodes into that buffer. It then reads a one-byte count and fills the blocks, reusing the
 * existing array when the count matches. Writing either builds one buffer with any appended acks,
 * or splits the blocks across MTU-bounded buffers with the acks placed only in the first. OSD
 * conversion and text dumping walk the same Data array.
 */
using System;
using System.Text;
using System.Collections.Generic;
using LibreMetaverse.StructuredData;

namespace LibreMetaverse.Packets
{
    public sealed class ScriptControlChangePacket : Packet
    {
            /// <summary>
            /// Gets or sets Data
            /// </summary>
            public DataBlock[] Data;
        public override int Length
        {
            get
            {
                // Ten bytes of header plus one count byte, written whether or not Data is null,
                // plus each non-null block's size; for two blocks this gives 10 + 1 + 12 = 23.
                // Acks are not counted here, unlike in ToBytes.
                int length = 10;
                if (Data != null)
                {
                    length++;
                    for (int j = 0; j < Data.Length;j++)
                    {
                        if (Data[j] != null) { length += Data[j].Length; }
                    }
                }
                else { length++; }
                return length;
            }
        }

        public ScriptControlChangePacket()
        {
            HasVariableBlocks = true;
            Type = PacketType.ScriptControlChange;
            Header = new Header();
            Header.Frequency = PacketFrequency.Low;
            Header.ID = 189;
            Header.Reliable = true;
            Header.Zerocoded = false;
                // Starting with an empty array lets Length and ToBytes run before any parse,
                // encoding a zero block count.
                Data = Array.Empty<DataBlock>();
            }

        public ScriptControlChangePacket(byte[] bytes, ref int i) : this()
        {
            // packetEnd is the index of the last byte, not a count, matching how FromBytes adjusts
            // it after zero-decoding.
            var packetEnd = bytes.Length - 1;
            FromBytes(bytes, ref i, ref packetEnd, null);
        }

        public ScriptControlChangePacket(Header head, byte[] bytes, ref int i) : this()
        {
            var packetEnd = bytes.Length - 1;
            FromBytes(head, bytes, ref i, ref packetEnd);
        }

        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
        {
            Header.FromBytes(bytes, ref i, ref packetEnd);
            if (Header.Zerocoded && zeroBuffer != null)
            {
                // After decoding into zeroBuffer, the returned value minus one becomes the new
                // last index, and the rest of the method reads from the decoded copy instead of
                // the wire bytes.
                packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;
                bytes = zeroBuffer;
            }
        // The count is a single byte, so at most 255 blocks can be read; running out of bytes
        // before the count throws MalformedDataException.
        int count = i < bytes.Length ? bytes[i++] : throw new MalformedDataException();
        // When the count matches the current array, the existing block objects are reused and
        // overwritten field by field rather than reallocated.
        if (Data == null || Data.Length != count)
        {
            Data = new DataBlock[count];
            for (int j = 0; j < count; j++) { Data[j] = new DataBlock(); }
        }
        for (int j = 0; j < count; j++) { Data[j].FromBytes(bytes, ref i); }
        }

        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            // The header has already been parsed by the caller, so no zero-decoding happens here
            // and bytes must already hold the plain body starting at i.
            Header = header; int count = i < bytes.Length ? bytes[i++] : throw new MalformedDataException();
            if (Data == null || Data.Length != count)
            {
                Data = new DataBlock[count];
                for (int j = 0; j < count; j++) { Data[j] = new DataBlock(); }
            }
            for (int j = 0; j < count; j++) { Data[j].FromBytes(bytes, ref i); }
        }

        public override byte[] ToBytes()
        {
            int length = 10;
            if (Data != null) {
            length++;
            for (int j = 0; j < Data.Length; j++)
            {
                if (Data[j] != null) { length += Data[j].Length; }
            } }
            else { length++; }
            // Appended acks take four bytes each plus one trailing count byte, so three acks add
            // 13 bytes.
            if (Header.AckList != null && Header.AckList.Length > 0) { length += Header.AckList.Length * 4 + 1; }
            byte[] bytes = new byte[length];
            int i = 0;
            Header.ToBytes(bytes, ref i);
            if (Data != null) { bytes[i++] = (byte)Data.Length; for (int j = 0; j < Data.Length; j++) { if (Data[j] != null) { Data[j].ToBytes(bytes, ref i); } } } else { bytes[i++] = 0; }
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        public override byte[][] ToBytesMultiple()
        {
            List<byte[]> datas = new List<byte[]>(); int i = 0; int HeaderLen = 10; byte[] acksBytes = null; int acksLen = 0;
            // AppendedAcks is set before the header is serialized so the header bytes carry the
            // flag; the acks are encoded once into acksBytes and copied later.
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AppendedAcks = true; acksBytes = new byte[Header.AckList.Length * 4 + 1]; Header.AcksToBytes(acksBytes, ref acksLen); }
            // bytes holds only the ten header bytes; HeaderLen is then bumped by one to reserve
            // the block-count byte in each output buffer.
            byte[] bytes = new byte[HeaderLen]; Header.ToBytes(bytes, ref i); HeaderLen++;

            int blocksSent = 0;
            // A do-while runs at least once, so an empty Data array still yields one buffer whose
            // count byte is zero.
            do
            {
                int variableLength = 0;
                int blockCount = 0;
                // Each pass restarts scanning at the first block not yet sent.
                i = blocksSent;
                // Count the number of instances we can fit in this packet
                while (HeaderLen + variableLength + acksLen < Packet.MTU && i < Data.Length)
                {
                    // Get the byte count for this Data
                    int DataLength = Data[i].Length;

                    // The first block of each buffer is always taken even if it alone overflows
                    // the MTU, so every pass sends at least one block and the outer loop always
                    // advances.
                    if (HeaderLen + variableLength + DataLength + acksLen > Packet.MTU && i != blocksSent)
                        break; // If it can't fit, we break out

                    // include this field
                    variableLength += DataLength;
                    blockCount++;
                    i++;
                }
                // acksLen is nonzero only on the first pass, so only the first buffer has room for
                // the acks.
                byte[] data = new byte[HeaderLen + variableLength + acksLen];
                int length = bytes.Length;
                Buffer.BlockCopy(bytes, 0, data, 0, length);
                // Buffers after the first carry no acks, so the appended-acks bit copied from the
                // shared header bytes is cleared in their first byte.
                if (datas.Count > 0) data[0] &= unchecked((byte)~Helpers.MSG_APPENDED_ACKS);
                data[length++] = (byte)blockCount;
                for (i = blocksSent; i < blocksSent + blockCount; i++)
                {
                    Data[i].ToBytes(data, ref length);
                }
                blocksSent += blockCount;

                if (acksLen > 0)
                {
                    Buffer.BlockCopy(acksBytes, 0, data, length, acksLen);
                    acksLen = 0;
                }
                datas.Add(data);
            }
            while (blocksSent < Data.Length);
            return datas.ToArray();
        }


        #region Packet Utility Methods

        /// <summary>
        /// ScriptControlChangePacket packets do not use buffer pooling.
        /// </summary>
        public override bool UsesBufferPooling => false;

        /// <summary>
        /// Default ToBytes variant.
        /// </summary>
        /// <param name="pool">Not used.</param>
        /// <param name="size">Not used.</param>
        /// <returns>The header and body encoded into a byte array.</returns>
        public override byte[] ToBytes(LibreMetaverse.Interfaces.IByteBufferPool pool, ref int size)
            => ToBytes();

        /// <summary>
        /// Default ToBytesMultiple variant.
        /// </summary>
        /// <param name="pool">Not used.</param>
        /// <param name="sizes">Receives the size of each encoded packet.</param>
        /// <returns></returns>
        public override byte[][] ToBytesMultiple(LibreMetaverse.Interfaces.IByteBufferPool pool, out int[] sizes)
        {
            // No pooling is used, so each reported size is simply the full length of its freshly
            // allocated buffer.
            byte[][] b = ToBytesMultiple();
            sizes = new int[b.Length];
            for (int i = 0; i < b.Length; i++)
                sizes[i] = b[i].Length;
            return b;
        }

        /// <summary>
        /// Converts the Packet payload to a <c>OSDMap</c>
        /// </summary>
        /// <returns></returns>
        public override OSDMap PacketToOSD()
        {
            OSDMap body = new OSDMap();
        // Null blocks are emitted as empty maps so array positions still line up with the Data
        // indices.
        OSDArray DataArray = new OSDArray(Data?.Length ?? 0);
        if (Data != null)
        {
            foreach (var block in Data)
                DataArray.Add(block != null ? block.ToOSD() : new OSDMap());
        }

        body["Data"] = DataArray;

        return body;
    }

    /// <summary>
    /// Takes the body of an OSDMap and assigns the values to the
    /// appropriate variables in this packet
    /// </summary>
    /// <param name="_body">OSDMap to try and pull data from for variables</param>
    public override void PacketFromOSD(OSDMap _body)
    {
        OSD array;
        // A missing or non-array "Data" entry leaves Data untouched; array elements that are not
        // maps become default blocks.
        if (_body.TryGetValue("Data", out array) && array is OSDArray DataArray)
        {
            Data = new DataBlock[DataArray.Count];
            for (int i = 0; i < DataArray.Count; i++)
            {
                Data[i] = new DataBlock();
                if (DataArray[i] is OSDMap dataMap)
                    Data[i].FromOSD(dataMap);
            }
        }
    }

        #endregion Packet Utility Methods

        internal override void DecodePayload(ref StringBuilder _result)
        {
            string pktName = Type.ToString();
            // Prints a section heading, then each block's fields followed by a separator line.
            _result.AppendFormat("{0,30} []\n","-- Data --");
            if (Data != null)
            {
                foreach (DataBlock block in Data)
                {
                    block.DecodeBlock(pktName, "Data", ref _result);
                    _result.AppendFormat("{0,32}\n","***");
                }
            }

        }

    /// <summary>
    /// One six-byte block: a flag byte, a four-byte control mask and a second flag byte.
    /// </summary>
    public sealed class DataBlock : PacketBlock
    {
        #region Block accessors

            public override int Length
            {
                get
                {
                    // One byte for TakeControls, four for Controls, one for PassToAgent.
                    return 6;
                }
            }

            public DataBlock()
            {
            }

            public DataBlock(byte[] bytes, ref int i)
            {
                FromBytes(bytes, ref i);
            }

        public override void FromBytes(byte[] bytes, ref int i)
        {
            try
            {
                // Any nonzero byte reads as true, while ToBytes writes only 0 or 1.
                TakeControls = (bytes[i++] !=0);
                // The mask is assembled least significant byte first; bytes 01 02 00 00 give
                // 0x0201, or 513. The top byte is shifted as an int and cast separately so values
                // above 0x7F end up in the high bits of the uint.
                Controls = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16)) + (uint)(bytes[i++] << 24);
                PassToAgent = (bytes[i++] != 0);
            }
            catch (System.Exception)
            {
                // Any exception, such as running past the end of the array, becomes
                // MalformedDataException, and i may already have moved past some of the block's
                // bytes.
                throw new MalformedDataException();
            }
        }

        public override void ToBytes(byte[] bytes, ref int i)
        {
            bytes[i++] = (byte)(TakeControls ? 1 : 0);
            GeneratedEnsure.EnsureRemaining(bytes, i, 4, "Controls");
            Utils.UIntToBytes(Controls, bytes, i); i += 4;
            bytes[i++] = (byte)(PassToAgent ? 1 : 0);
        }

        public OSDMap ToOSD()
        {
            return new OSDMap
            {
                ["TakeControls"] = OSD.FromBoolean(TakeControls),
                ["Controls"] = OSD.FromBinary(Utils.UIntToBytes(Controls)),
                ["PassToAgent"] = OSD.FromBoolean(PassToAgent)
            };
        }

        public void FromOSD(OSDMap _map)
        {
            OSD value;
            if (_map.TryGetValue("TakeControls", out value)) { TakeControls = value.AsBoolean(); }
            // A null or shorter-than-four-byte binary value sets Controls to zero instead of
            // failing.
            if (_map.TryGetValue("Controls", out value)) { byte[] b = value.AsBinary(); Controls = b != null && b.Length >= 4 ? Utils.BytesToUInt(b) : 0; }
            if (_map.TryGetValue("PassToAgent", out value)) { PassToAgent = value.AsBoolean(); }
        }

        internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
        {
            string _special;
            // Each field is first offered to the special decoder under a key such as
            // "ScriptControlChange.Data.Controls"; only if it declines is the default line written
            // with the field's type name.
            if (PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".TakeControls", TakeControls, out _special)) { _result.AppendLine(_special); }
            else { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n","TakeControls", TakeControls,"bool"); }
            if (PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".Controls", Controls, out _special)) { _result.AppendLine(_special); }
            else { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n","Controls", Controls,"uint"); }
            if (PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".PassToAgent", PassToAgent, out _special)) { _result.AppendLine(_special); }
            else { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n","PassToAgent", PassToAgent,"bool"); }
        }

        public bool TakeControls;

        public uint Controls;

        public bool PassToAgent;

        #endregion Block accessors
    }
}
}
