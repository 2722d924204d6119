using System;
using System.Text;
using LibreMetaverse;
using LibreMetaverse.Interfaces;
using LibreMetaverse.StructuredData;

namespace LibreMetaverse.Packets
{
    /// <summary>
    /// Generated file do not edit. 
    /// Edit message_template.msg instead
    /// </summary>
    public sealed class CompletePingCheckPacket : Packet
    {
        public sealed class PingIDBlock : PacketBlock
        {
            public byte PingID;

            public override int Length { get { return 1; } }

            public PingIDBlock() { }

            public PingIDBlock(byte[] bytes, ref int i)
            {
                FromBytes(bytes, ref i);
            }

            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    PingID = bytes[i++];
                }
                catch (Exception)
                {
                    throw new MalformedDataException();
                }
            }

            /// <summary>
            /// Encode this block into the supplied buffer without allocating any array.
            /// </summary>
            public override void ToBytes(byte[] bytes, ref int i)
            {

                GeneratedEnsure.EnsureRemaining(bytes, i, 1, "PingID");
                bytes[i++] = PingID;

            }

            #region OSD Functions
            public OSDMap ToOSD()
            {
                OSDMap map = new OSDMap();
                map["PingID"] = OSD.FromInteger(PingID);
                return map;
            }

            public void FromOSD(OSDMap _map)
            {
                if (_map.TryGetValue("PingID", out OSD _osdPingID))
                {
                    PingID = (byte)_osdPingID.AsInteger();
                }
            }
            #endregion OSD Functions

            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".PingID", PingID, out var _specPingID)) {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "PingID", PingID, "byte");
                } else {
                    _result.AppendLine(_specPingID);
                }
            }
        }

        public PingIDBlock PingID;

        public override int Length { get { int length = 7;if (PingID != null) { length += PingID.Length; } return length; } }

        public CompletePingCheckPacket()
        {
            HasVariableBlocks = false;
            Type = PacketType.CompletePingCheck;
            Header = new Header();
            Header.Frequency = PacketFrequency.High;
            Header.ID = 2;
            Header.Reliable = true;
            Header.Zerocoded = false;

            PingID = new PingIDBlock();
        }

        public CompletePingCheckPacket(byte[] bytes, ref int i) : this()
        {
            int packetEnd = bytes.Length - 1;
            FromBytes(bytes, ref i, ref packetEnd, null);
        }

        public CompletePingCheckPacket(Header head, byte[] bytes, ref int i) : this()
        {
            int packetEnd = bytes.Length - 1;
            FromBytes(head, bytes, ref i, ref packetEnd);
        }

        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
        {
            Header.FromBytes(bytes, ref i, ref packetEnd);

            if (Header.Zerocoded && zeroBuffer != null)
            {
                packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;
                bytes = zeroBuffer;
            }

            if (PingID == null)
            {
                PingID = new PingIDBlock();
            }
            PingID.FromBytes(bytes, ref i);
        }

        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            Header = header;

            if (PingID == null)
            {
                PingID = new PingIDBlock();
            }
            PingID.FromBytes(bytes, ref i);
        }

        public override byte[] ToBytes()
        {
            int length = 7;
            if (PingID != null) { length += PingID.Length; }
            if (Header.AckList != null && Header.AckList.Length > 0) { length += Header.AckList.Length * 4 + 1; }
            byte[] bytes = new byte[length];
            int i = 0;
            Header.ToBytes(bytes, ref i);
            if (PingID != null) { PingID.ToBytes(bytes, ref i); }
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        public override byte[][] ToBytesMultiple()
        {
            return new byte[][] { ToBytes() };
        }

        public override bool UsesBufferPooling => true;

        public override byte[] ToBytes(IByteBufferPool pool, ref int size)
        {
            int length = 7;
            if (PingID != null) { length += PingID.Length; }
            if (Header.AckList != null && Header.AckList.Length > 0) { length += Header.AckList.Length * 4 + 1; }
            size = length;
            byte[] bytes = pool.LeaseBytes(length);
            int i = 0;
            Header.ToBytes(bytes, ref i);
            if (PingID != null) { PingID.ToBytes(bytes, ref i); }
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        public override byte[][] ToBytesMultiple(IByteBufferPool pool, out int[] sizes)
        {
            var _multi = ToBytesMultiple();
            sizes = new int[_multi.Length];
            for (int mi = 0; mi < _multi.Length; mi++) { sizes[mi] = _multi[mi].Length; }
            return _multi;
        }

        #region OSD Functions
        public override OSDMap PacketToOSD()
        {
            OSDMap map = new OSDMap();
            OSDArray _arrPingID = new OSDArray { (PingID != null ? PingID.ToOSD() : new OSDMap()) };
            map["PingID"] = _arrPingID;
            return map;
        }
        public override void PacketFromOSD(OSDMap _body)
        {
            if (_body.TryGetValue("PingID", out OSD _osdPingID) && _osdPingID is OSDArray _arrPingID && _arrPingID.Count > 0 && _arrPingID[0] is OSDMap _mapPingID) {
                if (PingID == null) { PingID = new PingIDBlock(); }
                PingID.FromOSD(_mapPingID);
            }
        }
        #endregion OSD Functions

        #region Packet Decoding
        internal override void DecodePayload(ref StringBuilder _result)
        {
            string _pktName = Type.ToString();
            _result.AppendFormat("{0,30}\n", "-- PingID --");
            if (PingID != null) { PingID.DecodeBlock(_pktName, "PingID", ref _result); }
        }
        #endregion Packet Decoding
    }
} // End namespace LibreMetaverse.Packets
