/*
 * Builds, parses and converts a fixed-layout request that carries a single agent block of two
 * UUIDs. It follows the same flow as the reply message: a constructor hands bytes to FromBytes,
 * which fills the header, may zero-decode, then lets the block read from the shared index i. The
 * serializers size the buffer from the block Length plus acks and write header, block and acks in
 * that order, while PacketToOSD and PacketFromOSD map the block to a one-element array holding a
 * map.
 */
using LibreMetaverse.StructuredData;
using LibreMetaverse.Interfaces;

namespace LibreMetaverse.Packets
{
    public sealed class UserInfoRequestPacket : Packet
    {
        public AgentDataBlock AgentData;

        public override int Length
        {
            get
            {
                // A fixed 10 plus the 32-byte block gives 42 when AgentData is present; acks are
                // added only when serializing.
                int length = 10;
                if (AgentData != null) { length += AgentData.Length; }
                return length;
            }
        }
        public UserInfoRequestPacket()
        {
            HasVariableBlocks = false;
            Type = PacketType.UserInfoRequest;
            Header = new Header();
            Header.Reliable = true;
            Header.Zerocoded = false;
            Header.Frequency = PacketFrequency.Low;
            Header.ID = 399;
            AgentData = new AgentDataBlock();
        }

        /// <summary>
        /// Uses the last array index as packetEnd and a null zeroBuffer, so this path never
        /// zero-decodes.
        /// </summary>
        public UserInfoRequestPacket(byte[] bytes, ref int i)
            : this()
        {
            int packetEnd = bytes.Length - 1;
            FromBytes(bytes, ref i, ref packetEnd, null);
        }

        /// <summary>
        /// The header is already parsed here, so i must point at the start of AgentData.
        /// </summary>
        public UserInfoRequestPacket(Header head, byte[] bytes, ref int i)
            : this()
        {
            int packetEnd = bytes.Length - 1;
            FromBytes(head, bytes, ref i, ref packetEnd);
        }

        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
        {
            this.Header.FromBytes(bytes, ref i, ref packetEnd);
            // Zero-decoding only happens when the header is flagged and a buffer is supplied;
            // afterwards the block reads from zeroBuffer.
            if (Header.Zerocoded && zeroBuffer != null)
            {
                packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;
                bytes = zeroBuffer;
            }
            // Recreates AgentData if a caller nulled it, so the read always has a target.
            if(AgentData == null) { AgentData = new AgentDataBlock(); }
            AgentData.FromBytes(bytes, ref i);
        }

        /// <summary>
        /// The given header replaces the constructor's; packetEnd is not read.
        /// </summary>
        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            this.Header = header;
            if(AgentData == null) { AgentData = new AgentDataBlock(); }
            AgentData.FromBytes(bytes, ref i);
        }

        public override byte[] ToBytes()
        {
            int length = 10;
            if (AgentData != null) { length += AgentData.Length; }
            // With 2 acks this adds 2 * 4 + 1 = 9 bytes, so the array is 42 + 9 = 51 bytes long.
            if (Header.AckList != null && Header.AckList.Length > 0) { length += Header.AckList.Length * 4 + 1; }
            byte[] bytes = new byte[length];
            int i = 0;
            Header.ToBytes(bytes, ref i);
            if(AgentData != null) { AgentData.ToBytes(bytes, ref i); }
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        public override byte[][] ToBytesMultiple()
        {
            return new[] { ToBytes() };
        }

        public override bool UsesBufferPooling => true;

        /// <summary>
        /// size is the number of meaningful bytes, since the leased buffer may be larger than the
        /// packet.
        /// </summary>
        public override byte[] ToBytes(IByteBufferPool pool, ref int size)
        {
            int length = 10;
            if (AgentData != null) { length += AgentData.Length; }
            if (Header.AckList != null && Header.AckList.Length > 0) { length += Header.AckList.Length * 4 + 1; }
            size = length;
            byte[] bytes = pool.LeaseBytes(length);
            int i = 0;
            Header.ToBytes(bytes, ref i);
            if(AgentData != null) { AgentData.ToBytes(bytes, ref i); }
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        /// <summary>
        /// Returns the single ToBytes array, with sizes[0] equal to its length.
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
		    // A null AgentData is emitted as an empty map, so the array always has one element.
		    agentDataPacked.Add(AgentData == null ? new OSDMap() : AgentData.ToOSD());
		    body["AgentData"] = agentDataPacked;
            return body;
        }

        public override void PacketFromOSD(OSDMap _body)
        {
            OSD _tmp;
            if (_body.TryGetValue("AgentData", out _tmp)) {
		        var _agentDataArray = _tmp as OSDArray;
		        // Only the first array element is read, and only if it is a map; otherwise
		        // AgentData keeps its values.
		        if (_agentDataArray != null && _agentDataArray.Count > 0) {
		            var _AgentDataBlock = _agentDataArray[0] as OSDMap; //we only have 1 in the array cuz non-variable.
                    if (_AgentDataBlock != null) {
					    if(AgentData == null) { AgentData = new AgentDataBlock(); }
					    AgentData.FromOSD(_AgentDataBlock);
                    }
                }
            }
        }

        /// <summary>
        /// The heading is written even when AgentData is null, followed by the block's lines if it
        /// exists.
        /// </summary>
        internal override void DecodePayload(ref System.Text.StringBuilder _result)
        {
            string _pktName = this.Type.ToString();
            _result.AppendFormat("{0,30}\n", "-- AgentData --");
            if (AgentData != null) {
                AgentData.DecodeBlock(_pktName, "AgentData", ref _result);
            }
        }

        //Block types
        public sealed class AgentDataBlock : PacketBlock
        {
            public UUID AgentID;
            public UUID SessionID;

            /// <summary>
            /// AgentID then SessionID, 16 bytes each, and this order is used for both reading and
            /// writing.
            /// </summary>
            public override int Length
            {
                get
                {
                    return 32;
                }
            }
             
            public AgentDataBlock() { }
            public AgentDataBlock(byte[] bytes, ref int i) { FromBytes(bytes, ref i); }
            /// <summary>
            /// A buffer with fewer than 32 bytes left from i fails in a UUID read and is rethrown
            /// as MalformedDataException.
            /// </summary>
            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    AgentID = new UUID(bytes, i); i += 16;
                    SessionID = new UUID(bytes, i); i += 16;
                }
                catch (System.Exception)
                {
                    throw new MalformedDataException();
                }
            }
            
            /// <summary>
            /// Room is checked before each 16-byte write, so each field is checked on its own.
            /// </summary>
            public override void ToBytes(byte[] bytes, ref int i)
            {
				GeneratedEnsure.EnsureRemaining(bytes, i, 16, "AgentID");
                AgentID.ToBytes(bytes, i); i += 16;
				GeneratedEnsure.EnsureRemaining(bytes, i, 16, "SessionID");
                SessionID.ToBytes(bytes, i); i += 16;
            }
            
            public OSDMap ToOSD()
            {
                var _map = new OSDMap();
                _map["AgentID"] = OSD.FromUUID(AgentID);
                _map["SessionID"] = OSD.FromUUID(SessionID);
                return _map;
            }

            /// <summary>
            /// Each key is optional; a missing key leaves that UUID unchanged.
            /// </summary>
            public void FromOSD(OSDMap _map)
            {
                OSD tmp;
                if(_map.TryGetValue("AgentID", out tmp)) {
                    AgentID = tmp.AsUUID();
                }
                if(_map.TryGetValue("SessionID", out tmp)) {
                    SessionID = tmp.AsUUID();
                }
            }

            /// <summary>
            /// Each field is first offered to a special decoder under a key such as
            /// "UserInfoRequest.AgentData.SessionID"; otherwise a padded "name: value [UUID]" line
            /// is written.
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref System.Text.StringBuilder _result)
            {
                if(PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.AgentID", this.AgentID, out string _specialDecode_1)) {
                    _result.AppendLine(_specialDecode_1);
                }
                else {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "AgentID", this.AgentID, "UUID");
                }
                if(PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.SessionID", this.SessionID, out string _specialDecode_2)) {
                    _result.AppendLine(_specialDecode_2);
                }
                else {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SessionID", this.SessionID, "UUID");
                }
            }
        }
    }
}
