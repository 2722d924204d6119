/*
 * Builds, parses and converts a fixed-layout message that carries one agent block holding a single
 * UUID and one user block holding a flag plus two length-prefixed byte strings. Binary input goes
 * through a constructor into FromBytes, which fills the header and then lets each nested block
 * read its fields in order while advancing the shared index i. ToBytes and its pooled overload
 * size the buffer from the block Length values plus any acks, then write header, blocks and acks
 * in that order. PacketToOSD and PacketFromOSD mirror each block as a one-element array of maps,
 * and DecodePayload writes a text dump.
 */
using System;
using LibreMetaverse.StructuredData;
using LibreMetaverse.Interfaces;

namespace LibreMetaverse.Packets
{
    /// <summary>
    /// The two block fields are public and may be set to null; every method below either skips a
    /// null block or recreates it before use.
    /// </summary>
    public sealed class UserInfoReplyPacket : Packet
    {
        public AgentDataBlock AgentData;
        public UserDataBlock UserData;

        public override int Length
        {
            get
            {
                // Starts from a fixed 10 and adds each block's Length; acks appended at send time
                // are not counted here, only in ToBytes.
                int length = 10;
                if (AgentData != null) { length += AgentData.Length; }
                if (UserData != null) { length += UserData.Length; }
                return length;
            }
        }
        public UserInfoReplyPacket()
        {
            HasVariableBlocks = false;
            Type = PacketType.UserInfoReply;
            Header = new Header();
            Header.Reliable = true;
            Header.Zerocoded = false;
            Header.Frequency = PacketFrequency.Low;
            Header.ID = 400;
            AgentData = new AgentDataBlock();
            UserData = new UserDataBlock();
        }

        /// <summary>
        /// Takes the last index of the array as packetEnd and passes a null zeroBuffer, so no
        /// zero-decoding happens on this path even if the header is flagged Zerocoded.
        /// </summary>
        public UserInfoReplyPacket(byte[] bytes, ref int i)
            : this()
        {
            int packetEnd = bytes.Length - 1;
            FromBytes(bytes, ref i, ref packetEnd, null);
        }

        /// <summary>
        /// For callers that have already parsed the header; i must already point at the first byte
        /// of AgentData.
        /// </summary>
        public UserInfoReplyPacket(Header head, byte[] bytes, ref int i)
            : this()
        {
            int packetEnd = bytes.Length - 1;
            FromBytes(head, bytes, ref i, ref packetEnd);
        }

        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
        {
            // The header read advances i past the header and may pull packetEnd back, so the
            // blocks start reading where it stops.
            this.Header.FromBytes(bytes, ref i, ref packetEnd);
            if (Header.Zerocoded && zeroBuffer != null)
            {
                // The result of ZeroDecode minus one becomes the new last index, and every later
                // read comes from zeroBuffer instead of the original bytes.
                packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;
                bytes = zeroBuffer;
            }
            // Order matters: AgentData is read before UserData because both share the running
            // index i.
            if(AgentData == null) { AgentData = new AgentDataBlock(); }
            AgentData.FromBytes(bytes, ref i);
            if(UserData == null) { UserData = new UserDataBlock(); }
            UserData.FromBytes(bytes, ref i);
        }

        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            // The given header replaces the one made by the constructor; packetEnd is not used on
            // this path.
            this.Header = header;
            if(AgentData == null) { AgentData = new AgentDataBlock(); }
            AgentData.FromBytes(bytes, ref i);
            if(UserData == null) { UserData = new UserDataBlock(); }
            UserData.FromBytes(bytes, ref i);
        }

        public override byte[] ToBytes()
        {
            int length = 10;
            if (AgentData != null) { length += AgentData.Length; }
            if (UserData != null) { length += UserData.Length; }
            // Each ack adds 4 bytes plus one extra byte, so 3 acks add 3 * 4 + 1 = 13 bytes.
            if (Header.AckList != null && Header.AckList.Length > 0) { length += Header.AckList.Length * 4 + 1; }
            byte[] bytes = new byte[length];
            int i = 0;
            Header.ToBytes(bytes, ref i);
            if(AgentData != null) { AgentData.ToBytes(bytes, ref i); }
            if(UserData != null) { UserData.ToBytes(bytes, ref i); }
            // Acks are written after the blocks, matching the length computed above.
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        public override byte[][] ToBytesMultiple()
        {
            return new[] { ToBytes() };
        }

        public override bool UsesBufferPooling => true;

        /// <summary>
        /// The leased array may be longer than needed, so size reports how many leading bytes are
        /// the packet; the write order matches ToBytes.
        /// </summary>
        public override byte[] ToBytes(IByteBufferPool pool, ref int size)
        {
            int length = 10;
            if (AgentData != null) { length += AgentData.Length; }
            if (UserData != null) { length += UserData.Length; }
            if (Header.AckList != null && Header.AckList.Length > 0) { length += Header.AckList.Length * 4 + 1; }
            size = length;
            byte[] bytes = pool.LeaseBytes(length);
            int i = 0;
            Header.ToBytes(bytes, ref i);
            if(AgentData != null) { AgentData.ToBytes(bytes, ref i); }
            if(UserData != null) { UserData.ToBytes(bytes, ref i); }
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        /// <summary>
        /// Wraps the single ToBytes result, so sizes has one entry equal to that array's full
        /// length.
        /// </summary>
        public override byte[][] ToBytesMultiple(IByteBufferPool pool, out int[] sizes)
        {
            byte[][] single = ToBytesMultiple();
            sizes = new int[single.Length];
            for (int idx = 0; idx < single.Length; idx++)
            {
                sizes[idx] = single[idx].Length;
            }
            return single;
        }
        
        public override OSDMap PacketToOSD()
        {
            var body = new OSDMap();
		    var agentDataPacked = new OSDArray(1); // regular block
		    // A null block is emitted as an empty map, so the array always holds exactly one
		    // element.
		    agentDataPacked.Add(AgentData == null ? new OSDMap() : AgentData.ToOSD());
		    body["AgentData"] = agentDataPacked;
		    var userDataPacked = new OSDArray(1); // regular block
		    userDataPacked.Add(UserData == null ? new OSDMap() : UserData.ToOSD());
		    body["UserData"] = userDataPacked;
            return body;
        }

        /// <summary>
        /// Keys that are missing, not arrays, empty, or whose first element is not a map leave the
        /// current block untouched; only element 0 is read.
        /// </summary>
        public override void PacketFromOSD(OSDMap _body)
        {
            OSD _tmp;
            if (_body.TryGetValue("AgentData", out _tmp)) {
		        var _agentDataArray = _tmp as OSDArray;
		        if (_agentDataArray != null && _agentDataArray.Count > 0) {
		            var _AgentDataBlock = _agentDataArray[0] as OSDMap; //we only have 1 in the array cuz non-variable.
                    if (_AgentDataBlock != null) {
					    if(AgentData == null) { AgentData = new AgentDataBlock(); }
					    AgentData.FromOSD(_AgentDataBlock);
                    }
                }
            }
            if (_body.TryGetValue("UserData", out _tmp)) {
		        var _userDataArray = _tmp as OSDArray;
		        if (_userDataArray != null && _userDataArray.Count > 0) {
		            var _UserDataBlock = _userDataArray[0] as OSDMap; //we only have 1 in the array cuz non-variable.
                    if (_UserDataBlock != null) {
					    if(UserData == null) { UserData = new UserDataBlock(); }
					    UserData.FromOSD(_UserDataBlock);
                    }
                }
            }
        }

        /// <summary>
        /// Each section heading is right-aligned to 30 characters and is written even when its
        /// block is null.
        /// </summary>
        internal override void DecodePayload(ref System.Text.StringBuilder _result)
        {
            string _pktName = this.Type.ToString();
            _result.AppendFormat("{0,30}\n", "-- AgentData --");
            if (AgentData != null) {
                AgentData.DecodeBlock(_pktName, "AgentData", ref _result);
            }
            _result.AppendFormat("{0,30}\n", "-- UserData --");
            if (UserData != null) {
                UserData.DecodeBlock(_pktName, "UserData", ref _result);
            }
        }

        //Block types
        public sealed class AgentDataBlock : PacketBlock
        {
            /// <summary>
            /// Read and written as exactly 16 bytes, which is the whole of this block's fixed
            /// Length.
            /// </summary>
            public UUID AgentID;

            public override int Length
            {
                get
                {
                    return 16;
                }
            }
             
            public AgentDataBlock() { }
            public AgentDataBlock(byte[] bytes, ref int i) { FromBytes(bytes, ref i); }
            /// <summary>
            /// Any failure while reading, such as a buffer too short for 16 bytes, is rethrown as
            /// MalformedDataException.
            /// </summary>
            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    AgentID = new UUID(bytes, i); i += 16;
                }
                catch (System.Exception)
                {
                    throw new MalformedDataException();
                }
            }
            
            public override void ToBytes(byte[] bytes, ref int i)
            {
				GeneratedEnsure.EnsureRemaining(bytes, i, 16, "AgentID");
                AgentID.ToBytes(bytes, i); i += 16;
            }
            
            public OSDMap ToOSD()
            {
                var _map = new OSDMap();
                _map["AgentID"] = OSD.FromUUID(AgentID);
                return _map;
            }

            public void FromOSD(OSDMap _map)
            {
                OSD tmp;
                if(_map.TryGetValue("AgentID", out tmp)) {
                    AgentID = tmp.AsUUID();
                }
            }

            internal void DecodeBlock(string _pktName, string _blockName, ref System.Text.StringBuilder _result)
            {
                // The special-decode key joins packet, block and field names, for example
                // "UserInfoReply.AgentData.AgentID"; if no special decoder applies, a padded
                // "name: value [type]" line is written.
                if(PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.AgentID", this.AgentID, out string _specialDecode_1)) {
                    _result.AppendLine(_specialDecode_1);
                }
                else {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "AgentID", this.AgentID, "UUID");
                }
            }
        }
        public sealed class UserDataBlock : PacketBlock
        {
            public bool IMViaEMail;
            public byte[] DirectoryVisibility;
            public byte[] EMail;

            public override int Length
            {
                get
                {
                    // One byte for the flag, one length byte for DirectoryVisibility, then two
                    // length bytes for EMail; with a 7-byte visibility and a 12-byte email the
                    // total is 1 + 1 + 7 + 2 + 12 = 23.
                    int length = 1;
                    length++;
                    if (DirectoryVisibility != null) { length += DirectoryVisibility.Length; }
                    length += 2;
                    if (EMail != null) { length += EMail.Length; }
                    return length;
                }
            }
             
            public UserDataBlock() { }
            public UserDataBlock(byte[] bytes, ref int i) { FromBytes(bytes, ref i); }
            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    // The flag is true for any nonzero byte; the next byte gives
                    // DirectoryVisibility's length, from 0 to 255.
                    IMViaEMail = (bytes[i++] != 0); int DirectoryVisibilityLength = (bytes[i++]);
                    if (DirectoryVisibilityLength > 0) {
                        DirectoryVisibility = new byte[DirectoryVisibilityLength];
                        Buffer.BlockCopy(bytes, i, DirectoryVisibility, 0, DirectoryVisibilityLength);  i += DirectoryVisibilityLength;
                    }
                    else { DirectoryVisibility = Array.Empty<byte>(); }
                    // Two-byte little-endian length: bytes 0x2C and 0x01 give 44 + 256 = 300.
                    int EMailLength = (bytes[i++] + (bytes[i++] << 8));
                    if (EMailLength > 0) {
                        EMail = new byte[EMailLength];
                        Buffer.BlockCopy(bytes, i, EMail, 0, EMailLength); i += EMailLength;
                    }
                    else { EMail = Array.Empty<byte>(); }
                }
                catch (System.Exception)
                {
                    throw new MalformedDataException();
                }
            }
            
            public override void ToBytes(byte[] bytes, ref int i)
            {
                bytes[i++] = (IMViaEMail ? (byte)1 : (byte)0);
                if (DirectoryVisibility != null) {
					GeneratedEnsure.EnsureRemaining(bytes, i, 1 + DirectoryVisibility.Length, "DirectoryVisibility");
                    // The prefix is one byte, matching the single length byte that FromBytes
                    // reads.
                    bytes[i++] = (byte)DirectoryVisibility.Length;
                    Buffer.BlockCopy(DirectoryVisibility, 0, bytes, i, DirectoryVisibility.Length); i += DirectoryVisibility.Length;
                }
                else {
					GeneratedEnsure.EnsureRemaining(bytes, i, 1, "DirectoryVisibility");
                    bytes[i++] = 0;
                }
                if (EMail != null) {
					GeneratedEnsure.EnsureRemaining(bytes, i, 2 + EMail.Length, "EMail");
                    // Low byte first, then high byte: a length of 300 is written as 44 then 1, the
                    // reverse of the read in FromBytes.
                    bytes[i++] = (byte)(EMail.Length % 256);
                    bytes[i++] = (byte)((EMail.Length >> 8) % 256);
                    Buffer.BlockCopy(EMail, 0, bytes, i, EMail.Length); i += EMail.Length;
                }
                else {
					// A null array is written as a zero length with no data, which FromBytes reads
					// back as an empty array.
					GeneratedEnsure.EnsureRemaining(bytes, i, 2, "EMail");
                    bytes[i++] = 0;
                    bytes[i++] = 0;
                }
            }
            
            public OSDMap ToOSD()
            {
                var _map = new OSDMap();
                _map["IMViaEMail"] = OSD.FromBoolean(IMViaEMail);
                // Null byte fields are emitted as empty binary values, so both keys are always
                // present.
                _map["DirectoryVisibility"] = (DirectoryVisibility != null) ? OSD.FromBinary(DirectoryVisibility) : OSD.FromBinary(Array.Empty<byte>());
                _map["EMail"] = (EMail != null) ? OSD.FromBinary(EMail) : OSD.FromBinary(Array.Empty<byte>());
                return _map;
            }

            public void FromOSD(OSDMap _map)
            {
                OSD tmp;
                if(_map.TryGetValue("IMViaEMail", out tmp)) {
                    IMViaEMail = tmp.AsBoolean();
                }
                if(_map.TryGetValue("DirectoryVisibility", out tmp)) {
                    // A string-typed value is turned into bytes with Utils.StringToBytes;
                    // otherwise the binary form is used, and a null result becomes an empty array.
                    DirectoryVisibility = (tmp.Type == OSDType.String) ? Utils.StringToBytes(tmp.AsString()) : tmp.AsBinary() ?? Array.Empty<byte>();
                }
                if(_map.TryGetValue("EMail", out tmp)) {
                    EMail = (tmp.Type == OSDType.String) ? Utils.StringToBytes(tmp.AsString()) : tmp.AsBinary() ?? Array.Empty<byte>();
                }
            }

            internal void DecodeBlock(string _pktName, string _blockName, ref System.Text.StringBuilder _result)
            {
                if(PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.IMViaEMail", this.IMViaEMail, out string _specialDecode_1)) {
                    _result.AppendLine(_specialDecode_1);
                }
                else {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "IMViaEMail", this.IMViaEMail, "bool");
                }
                if(PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.DirectoryVisibility", this.DirectoryVisibility, out string _specialDecode_2)) {
                    _result.AppendLine(_specialDecode_2);
                }
                else {
                    // Without a special decoder, the bytes are shown as text through
                    // Utils.BytesToString, and null prints as empty.
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "DirectoryVisibility", Utils.BytesToString(this.DirectoryVisibility ?? Array.Empty<byte>()), "String");
                }
                if(PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.EMail", this.EMail, out string _specialDecode_3)) {
                    _result.AppendLine(_specialDecode_3);
                }
                else {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "EMail", Utils.BytesToString(this.EMail ?? Array.Empty<byte>()), "String");
                }
            }
        }
    }
}
