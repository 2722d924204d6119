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
    public sealed class NeighborListPacket : Packet
    {
        public sealed class NeighborBlockBlock : PacketBlock
        {
            public uint IP;
            public ushort Port;
            public uint PublicIP;
            public ushort PublicPort;
            public UUID RegionID;
            public byte[] Name;
            public byte SimAccess;

            public override int Length
            {
                get
                {
                    int length = 29;
                    length++;
                    if (Name != null) { length += Name.Length; }
                    return length;
                }
            }

            public NeighborBlockBlock() { }

            public NeighborBlockBlock(byte[] bytes, ref int i)
            {
                FromBytes(bytes, ref i);
            }

            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    IP = ((uint)((bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16)) + (bytes[i++] << 24)));
                    Port = (ushort)((bytes[i++] << 8) + bytes[i++]);
                    PublicIP = ((uint)((bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16)) + (bytes[i++] << 24)));
                    PublicPort = (ushort)((bytes[i++] << 8) + bytes[i++]);
                    RegionID = new UUID(bytes, i); i += 16;
                    int nameLength = bytes[i++];
                    if (nameLength > 0) {Name = new byte[nameLength]; Buffer.BlockCopy(bytes, i, Name, 0, nameLength); i += nameLength;} else { Name = Array.Empty<byte>(); }
                    SimAccess = bytes[i++];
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

                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "IP");
                Utils.UIntToBytes(IP, bytes, i); i += 4;

                GeneratedEnsure.EnsureRemaining(bytes, i, 2, "Port");
                bytes[i++] = (byte)((Port >> 8) % 256);
                bytes[i++] = (byte)(Port % 256);

                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "PublicIP");
                Utils.UIntToBytes(PublicIP, bytes, i); i += 4;

                GeneratedEnsure.EnsureRemaining(bytes, i, 2, "PublicPort");
                bytes[i++] = (byte)((PublicPort >> 8) % 256);
                bytes[i++] = (byte)(PublicPort % 256);

                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "RegionID");
                RegionID.ToBytes(bytes, i); i += 16;

                if (Name != null) { GeneratedEnsure.EnsureRemaining(bytes, i, 1 + Name.Length, "Name"); bytes[i++] = (byte)Name.Length; Buffer.BlockCopy(Name, 0, bytes, i, Name.Length); i += Name.Length; } else { GeneratedEnsure.EnsureRemaining(bytes, i, 1, "Name"); bytes[i++] = 0; }
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, "SimAccess");
                bytes[i++] = SimAccess;

            }

            #region OSD Functions
            public OSDMap ToOSD()
            {
                OSDMap map = new OSDMap();
                map["IP"] = OSD.FromBinary(Utils.UIntToBytes(IP));
                map["Port"] = OSD.FromInteger(Port);
                map["PublicIP"] = OSD.FromBinary(Utils.UIntToBytes(PublicIP));
                map["PublicPort"] = OSD.FromInteger(PublicPort);
                map["RegionID"] = OSD.FromUUID(RegionID);
                map["Name"] = (Name != null ? OSD.FromBinary(Name) : OSD.FromBinary(Array.Empty<byte>()));
                map["SimAccess"] = OSD.FromInteger(SimAccess);
                return map;
            }

            public void FromOSD(OSDMap _map)
            {
                if (_map.TryGetValue("IP", out OSD _osdIP))
                {
                    byte[] _binIP = _osdIP.AsBinary();
                    IP = (_binIP is { Length: >= 4 } ? Utils.BytesToUInt(_binIP) : 0);
                }
                if (_map.TryGetValue("Port", out OSD _osdPort))
                {
                    Port = (ushort)_osdPort.AsInteger();
                }
                if (_map.TryGetValue("PublicIP", out OSD _osdPublicIP))
                {
                    byte[] _binPublicIP = _osdPublicIP.AsBinary();
                    PublicIP = (_binPublicIP is { Length: >= 4 } ? Utils.BytesToUInt(_binPublicIP) : 0);
                }
                if (_map.TryGetValue("PublicPort", out OSD _osdPublicPort))
                {
                    PublicPort = (ushort)_osdPublicPort.AsInteger();
                }
                if (_map.TryGetValue("RegionID", out OSD _osdRegionID))
                {
                    RegionID = _osdRegionID.AsUUID();
                }
                if (_map.TryGetValue("Name", out OSD _osdName))
                {
                    Name = (_osdName.Type != OSDType.String ? _osdName.AsBinary() ?? Array.Empty<byte>() : Utils.StringToBytes(_osdName.AsString()));
                }
                if (_map.TryGetValue("SimAccess", out OSD _osdSimAccess))
                {
                    SimAccess = (byte)_osdSimAccess.AsInteger();
                }
            }
            #endregion OSD Functions

            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".IP", IP, out var _specIP)) {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "IP", IP, "uint");
                } else {
                    _result.AppendLine(_specIP);
                }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".Port", Port, out var _specPort)) {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Port", Port, "ushort");
                } else {
                    _result.AppendLine(_specPort);
                }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".PublicIP", PublicIP, out var _specPublicIP)) {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "PublicIP", PublicIP, "uint");
                } else {
                    _result.AppendLine(_specPublicIP);
                }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".PublicPort", PublicPort, out var _specPublicPort)) {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "PublicPort", PublicPort, "ushort");
                } else {
                    _result.AppendLine(_specPublicPort);
                }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".RegionID", RegionID, out var _specRegionID)) {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "RegionID", RegionID, "UUID");
                } else {
                    _result.AppendLine(_specRegionID);
                }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".Name", Name, out var _specName)) {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Name", Utils.BytesToString(Name ?? Array.Empty<byte>()), "String");
                } else {
                    _result.AppendLine(_specName);
                }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".SimAccess", SimAccess, out var _specSimAccess)) {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SimAccess", SimAccess, "byte");
                } else {
                    _result.AppendLine(_specSimAccess);
                }
            }
        }

        public NeighborBlockBlock[] NeighborBlock;

        public override int Length { get { int length = 7;if (NeighborBlock != null) { for (int i = 0; i < NeighborBlock.Length; i++) { if (NeighborBlock[i] != null) { length += NeighborBlock[i].Length; } } } return length; } }

        public NeighborListPacket()
        {
            HasVariableBlocks = false;
            Type = PacketType.NeighborList;
            Header = new Header();
            Header.Frequency = PacketFrequency.High;
            Header.ID = 3;
            Header.Reliable = true;
            Header.Zerocoded = false;

            NeighborBlock = new NeighborBlockBlock[4];
            for (int j = 0; j < 4; j++) { NeighborBlock[j] = new NeighborBlockBlock(); }
        }

        public NeighborListPacket(byte[] bytes, ref int i) : this()
        {
            int packetEnd = bytes.Length - 1;
            FromBytes(bytes, ref i, ref packetEnd, null);
        }

        public NeighborListPacket(Header head, byte[] bytes, ref int i) : this()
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

            if (NeighborBlock == null || NeighborBlock.Length != 4) { NeighborBlock = new NeighborBlockBlock[4]; for (int j = 0; j < 4; j++) { NeighborBlock[j] = new NeighborBlockBlock(); } }
            for (int j = 0; j < 4; j++) { NeighborBlock[j].FromBytes(bytes, ref i); }
        }

        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            Header = header;

            if (NeighborBlock == null || NeighborBlock.Length != 4) { NeighborBlock = new NeighborBlockBlock[4]; for (int j = 0; j < 4; j++) { NeighborBlock[j] = new NeighborBlockBlock(); } }
            for (int j = 0; j < 4; j++) { NeighborBlock[j].FromBytes(bytes, ref i); }
        }

        public override byte[] ToBytes()
        {
            int length = 7;
            if (NeighborBlock != null) { for (int j = 0; j < NeighborBlock.Length; j++) { if (NeighborBlock[j] != null) { length += NeighborBlock[j].Length; } } }
            if (Header.AckList != null && Header.AckList.Length > 0) { length += Header.AckList.Length * 4 + 1; }
            byte[] bytes = new byte[length];
            int i = 0;
            Header.ToBytes(bytes, ref i);
            if (NeighborBlock != null) { for (int j = 0; j < NeighborBlock.Length; j++) { if (NeighborBlock[j] != null) { NeighborBlock[j].ToBytes(bytes, ref i); } } }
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
            if (NeighborBlock != null) { for (int j = 0; j < NeighborBlock.Length; j++) { if (NeighborBlock[j] != null) { length += NeighborBlock[j].Length; } } }
            if (Header.AckList != null && Header.AckList.Length > 0) { length += Header.AckList.Length * 4 + 1; }
            size = length;
            byte[] bytes = pool.LeaseBytes(length);
            int i = 0;
            Header.ToBytes(bytes, ref i);
            if (NeighborBlock != null) { for (int j = 0; j < NeighborBlock.Length; j++) { if (NeighborBlock[j] != null) { NeighborBlock[j].ToBytes(bytes, ref i); } } }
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
            OSDArray _arrNeighborBlock = new OSDArray((NeighborBlock?.Length ?? 0)); if (NeighborBlock != null) { for (int i = 0; i < NeighborBlock.Length; i++) { _arrNeighborBlock.Add((NeighborBlock[i] != null ? NeighborBlock[i].ToOSD() : new OSDMap())); } }
            map["NeighborBlock"] = _arrNeighborBlock;
            return map;
        }
        public override void PacketFromOSD(OSDMap _body)
        {
            if (_body.TryGetValue("NeighborBlock", out OSD _osdNeighborBlock) && _osdNeighborBlock is OSDArray _arrNeighborBlock) {
                int _count = Math.Min(_arrNeighborBlock.Count, 4);
                if (NeighborBlock == null || NeighborBlock.Length != 4) { NeighborBlock = new NeighborBlockBlock[4]; for (int j = 0; j < 4; j++) { NeighborBlock[j] = new NeighborBlockBlock(); } }
                for (int i = 0; i < _count; i++) { if (_arrNeighborBlock[i] is OSDMap _mapNeighborBlock) { NeighborBlock[i].FromOSD(_mapNeighborBlock);} }
            }
        }
        #endregion OSD Functions

        #region Packet Decoding
        internal override void DecodePayload(ref StringBuilder _result)
        {
            string _pktName = Type.ToString();
            _result.AppendFormat("{0,30} []\n", "-- NeighborBlock --");
            if (NeighborBlock != null) { foreach (var _blk in NeighborBlock) { _blk.DecodeBlock(_pktName, "NeighborBlock", ref _result); _result.AppendFormat("{0,32}\n", "***"); } }
        }
        #endregion Packet Decoding
    }
} // End namespace LibreMetaverse.Packets
