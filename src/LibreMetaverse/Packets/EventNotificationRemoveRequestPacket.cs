/*
 * Carries an agent ID, a session ID and one 32-bit event ID in a packet with header ID 182, and
 * moves it between binary bytes, an OSD map and a text dump. The packet class keeps the Header and
 * one of each nested block, and each block reads and writes only its own fields. Parsing consumes
 * the header, then AgentData, then EventData from a shared offset i, and serializing writes them
 * in that order before any acknowledgements. The length arithmetic is repeated in Length and both
 * ToBytes methods, so the three must stay in step with the blocks' sizes.
 */
#pragma warning disable 0108
#pragma warning disable 0162
#pragma warning disable 0219
#pragma warning disable 0414

using System;
using System.Text;
using LibreMetaverse;
using LibreMetaverse.StructuredData;
using LibreMetaverse.Interfaces;

namespace LibreMetaverse.Packets
{
    /// <summary>
    /// Each block appears exactly once, so HasVariableBlocks is false and only acknowledgements
    /// change the encoded size.
    /// </summary>
    public sealed class EventNotificationRemoveRequestPacket : Packet
    {
        public EventNotificationRemoveRequestPacket.AgentDataBlock AgentData;
        public EventNotificationRemoveRequestPacket.EventDataBlock EventData;
        /// <summary>
        /// Adds each present block's size to a base of 10. With both present: 10 + 32 + 4 = 46.
        /// Acknowledgement bytes are left out here.
        /// </summary>
        public override int Length
        {
            get
            {
                int length = 10;
                if (this.AgentData != null) { length += this.AgentData.Length; }
                if (this.EventData != null) { length += this.EventData.Length; }
                return length;
            }
        }
        /// <summary>
        /// Fixes the header values for this packet type (ID 182, low frequency, reliable, not
        /// zero-coded). It also creates both blocks, so every later read or write finds them
        /// present.
        /// </summary>
        public EventNotificationRemoveRequestPacket()
        {
            this.HasVariableBlocks = false;
            this.Type = PacketType.EventNotificationRemoveRequest;
            this.Header = new Header();
            this.Header.Frequency = PacketFrequency.Low;
            this.Header.ID = 182;
            this.Header.Reliable = true;
            this.Header.Zerocoded = false;
            this.AgentData = new EventNotificationRemoveRequestPacket.AgentDataBlock();
            this.EventData = new EventNotificationRemoveRequestPacket.EventDataBlock();
        }
        public EventNotificationRemoveRequestPacket(byte[] bytes, ref int i) : this()
        {
			// Set to the last valid index rather than the length, so a 46-byte array gives 45.
			int packetEnd = bytes.Length - 1;
			FromBytes(bytes,ref i,ref packetEnd,null);
        }
        public EventNotificationRemoveRequestPacket(Header head, byte[] bytes, ref int i) : this()
        {
			int packetEnd = bytes.Length - 1;
			FromBytes(head,bytes,ref i,ref packetEnd);
        }
        /// <summary>
        /// Parses the header first, which advances i and may adjust packetEnd, then parses
        /// AgentData and EventData from the following bytes in that order.
        /// </summary>
        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
        {
            this.Header.FromBytes(bytes, ref i, ref packetEnd);
            // Decodes only if the parsed header is marked zero-coded and a scratch buffer was
            // passed. packetEnd + 1 serves as the input length, and one is subtracted from the
            // decoded length to get the new last index.
            if (this.Header.Zerocoded && zeroBuffer != null)
            {
                packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;
                // The blocks below read from the decoded buffer, starting at the offset i reached
                // after the header.
                bytes = zeroBuffer;
            }
            // A block set to null by a caller is recreated, since parsing fills an existing
            // instance.
            if (this.AgentData == null) { this.AgentData = new EventNotificationRemoveRequestPacket.AgentDataBlock(); }
            this.AgentData.FromBytes(bytes, ref i);
            if (this.EventData == null) { this.EventData = new EventNotificationRemoveRequestPacket.EventDataBlock(); }
            this.EventData.FromBytes(bytes, ref i);
        }
        /// <summary>
        /// Adopts a header parsed elsewhere and reads blocks from i onward. Zero-coding is not
        /// handled here and packetEnd goes unused.
        /// </summary>
        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            this.Header = header;
            if (this.AgentData == null) { this.AgentData = new EventNotificationRemoveRequestPacket.AgentDataBlock(); }
            this.AgentData.FromBytes(bytes, ref i);
            if (this.EventData == null) { this.EventData = new EventNotificationRemoveRequestPacket.EventDataBlock(); }
            this.EventData.FromBytes(bytes, ref i);
        }
        public override byte[] ToBytes()
        {
            // Same base and block sizes as Length, with acknowledgement space added below.
            int length = 10;
            if (this.AgentData != null) { length += this.AgentData.Length; }
            if (this.EventData != null) { length += this.EventData.Length; }
            // Four bytes per ack plus one count byte, so 2 acks add 9 and a full packet becomes 55
            // bytes.
            if ((this.Header.AckList != null) && (this.Header.AckList.Length > 0)) { length += this.Header.AckList.Length * 4 + 1; }
            byte[] bytes = new byte[length];
            int i = 0;
            this.Header.ToBytes(bytes, ref i);
            // Skipping a null block keeps the writes within the length that left it out.
            if (this.AgentData != null) { this.AgentData.ToBytes(bytes, ref i); }
            if (this.EventData != null) { this.EventData.ToBytes(bytes, ref i); }
            // Acknowledgements are written last, after both blocks.
            if ((this.Header.AckList != null) && (this.Header.AckList.Length > 0)) { this.Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }
        public override byte[][] ToBytesMultiple()
        {
            // One buffer always holds the whole packet.
            return new[] { this.ToBytes() };
        }
        public override bool UsesBufferPooling { get { return true; } }

        /// <summary>
        /// Builds the same bytes as ToBytes into an array leased from the pool. size receives the
        /// computed length first, telling the caller how much of the leased array holds the packet.
        /// </summary>
        public override byte[] ToBytes(IByteBufferPool pool, ref int size)
        {
            int length = 10;
            if (this.AgentData != null) { length += this.AgentData.Length; }
            if (this.EventData != null) { length += this.EventData.Length; }
            if ((this.Header.AckList != null) && (this.Header.AckList.Length > 0)) { length += this.Header.AckList.Length * 4 + 1; }
            size = length;
            byte[] bytes = pool.LeaseBytes(length);
            int i = 0;
            this.Header.ToBytes(bytes, ref i);
            if (this.AgentData != null) { this.AgentData.ToBytes(bytes, ref i); }
            if (this.EventData != null) { this.EventData.ToBytes(bytes, ref i); }
            if ((this.Header.AckList != null) && (this.Header.AckList.Length > 0)) { this.Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }
        public override byte[][] ToBytesMultiple(IByteBufferPool pool, out int[] sizes)
        {
            // Return as single buffer for simplicity.
            var buffers = this.ToBytesMultiple();
            // Each size is taken from a newly allocated buffer, so it equals that array's length.
            sizes = new int[buffers.Length];
            for (int i = 0; i < buffers.Length; i++) { sizes[i] = buffers[i].Length; }
            return buffers;
        }
        /// <summary>
        /// Puts each block's map inside a one-element array keyed by the block name, the form
        /// PacketFromOSD expects. A null block yields an empty map.
        /// </summary>
        public override OSDMap PacketToOSD()
        {
            var map = new OSDMap();
            var ArrayAgentData = new OSDArray(1);
            ArrayAgentData.Add(this.AgentData != null ? this.AgentData.ToOSD() : new OSDMap());
            map["AgentData"] = ArrayAgentData;
            var ArrayEventData = new OSDArray(1);
            ArrayEventData.Add(this.EventData != null ? this.EventData.ToOSD() : new OSDMap());
            map["EventData"] = ArrayEventData;
            return map;
        }
        /// <summary>
        /// Reads only element 0 of each block array. If the key is missing, the value is not an
        /// array, or element 0 is not a map, that block is left as it was.
        /// </summary>
        public override void PacketFromOSD(OSDMap _body)
        {
            OSD tmp;
            if (_body.TryGetValue("AgentData", out tmp) && tmp is OSDArray)
            {
                OSDArray arr = (OSDArray)tmp;
                if (arr.Count > 0 && arr[0] is OSDMap)
                {
                    if (this.AgentData == null) { this.AgentData = new EventNotificationRemoveRequestPacket.AgentDataBlock(); }
                    this.AgentData.FromOSD((OSDMap)arr[0]);
                }
            }
            if (_body.TryGetValue("EventData", out tmp) && tmp is OSDArray)
            {
                OSDArray arr = (OSDArray)tmp;
                if (arr.Count > 0 && arr[0] is OSDMap)
                {
                    if (this.EventData == null) { this.EventData = new EventNotificationRemoveRequestPacket.EventDataBlock(); }
                    this.EventData.FromOSD((OSDMap)arr[0]);
                }
            }
        }
        /// <summary>
        /// Emits a heading per block, right-aligned in 30 characters, followed by its fields. A
        /// null block leaves just the heading.
        /// </summary>
        internal override void DecodePayload(ref StringBuilder _result)
        {
            string _typeName = this.Type.ToString();
            _result.AppendFormat("{0,30}\n", "-- AgentData --");
            if (this.AgentData != null) { this.AgentData.DecodeBlock(_typeName, "AgentData", ref _result); }
            _result.AppendFormat("{0,30}\n", "-- EventData --");
            if (this.EventData != null) { this.EventData.DecodeBlock(_typeName, "EventData", ref _result); }
        }
        /// <summary>
        /// AgentID then SessionID, 16 bytes each, 32 in total.
        /// </summary>
        public sealed class AgentDataBlock : PacketBlock
        {
            public UUID AgentID;
            public UUID SessionID;
            public override int Length
            {
                get
                {
                    int length = 32;
                    return length;
                }
            }
            public AgentDataBlock()
            {
            }
            public AgentDataBlock(byte[] bytes, ref int i)
            {
                this.FromBytes(bytes, ref i);
            }

            /// <summary>
            /// Any exception during the read, for instance an index past the array end, becomes
            /// MalformedDataException. i stays advanced past whatever fields were already read.
            /// </summary>
            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    this.AgentID = new UUID(bytes, i); i += 16;
                    this.SessionID = new UUID(bytes, i); i += 16;
                }
                catch (Exception)
                {
                    throw new MalformedDataException();
                }
            }
            /// <summary>
            /// Before each 16-byte write the buffer is checked for room, with the field's name
            /// passed to the check.
            /// </summary>
            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "AgentID");
                this.AgentID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "SessionID");
                this.SessionID.ToBytes(bytes, i); i += 16;
            }
            public OSDMap ToOSD()
            {
                var map = new OSDMap();
                map["AgentID"] = OSD.FromUUID(this.AgentID);
                map["SessionID"] = OSD.FromUUID(this.SessionID);
                return map;
            }
            /// <summary>
            /// Fields whose keys are absent keep their current values.
            /// </summary>
            public void FromOSD(OSDMap _map)
            {
                OSD tmp;
                if (_map.TryGetValue("AgentID", out tmp)) { this.AgentID = tmp.AsUUID(); }
                if (_map.TryGetValue("SessionID", out tmp)) { this.SessionID = tmp.AsUUID(); }
            }
            /// <summary>
            /// The key passed to TrySpecialDecode has the form type.block.field, for example
            /// EventNotificationRemoveRequest.AgentData.SessionID. When it returns true its text is
            /// the whole line. Otherwise the name is padded right to 30, the value left to 40,
            /// followed by the type in brackets.
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                string displayStr;
                if (PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".AgentID", this.AgentID, out displayStr))
                {
                    _result.AppendLine(displayStr);
                }
                else
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "AgentID", this.AgentID.ToString(), "UUID");
                }
                if (PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".SessionID", this.SessionID, out displayStr))
                {
                    _result.AppendLine(displayStr);
                }
                else
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SessionID", this.SessionID.ToString(), "UUID");
                }
            }
        }
        /// <summary>
        /// One 32-bit event ID, always 4 bytes on the wire.
        /// </summary>
        public sealed class EventDataBlock : PacketBlock
        {
            public uint EventID;
            public override int Length
            {
                get
                {
                    int length = 4;
                    return length;
                }
            }
            public EventDataBlock()
            {
            }
            public EventDataBlock(byte[] bytes, ref int i)
            {
                this.FromBytes(bytes, ref i);
            }

            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    // Assembled little-endian, lowest byte first: bytes 10 00 00 00 give 16. The
                    // four i++ steps leave i just past the field.
                    this.EventID = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                }
                catch (Exception)
                {
                    throw new MalformedDataException();
                }
            }
            /// <summary>
            /// Room for 4 bytes is checked before Utils.UIntToBytes writes them.
            /// </summary>
            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "EventID");
                Utils.UIntToBytes(this.EventID, bytes, i); i += 4;
            }
            public OSDMap ToOSD()
            {
                var map = new OSDMap();
                // The ID is stored in OSD as a 4-byte binary value, not a number, and FromOSD
                // expects that form back.
                map["EventID"] = OSD.FromBinary(Utils.UIntToBytes(this.EventID));
                return map;
            }
            public void FromOSD(OSDMap _map)
            {
                OSD tmp;
                if (_map.TryGetValue("EventID", out tmp))
                {
                    var binary = tmp.AsBinary();
                    // If the key exists but its value gives null or fewer than 4 bytes, EventID
                    // becomes 0. If the key is missing, EventID is untouched.
                    this.EventID = binary != null && binary.Length >= 4 ? Utils.BytesToUInt(binary) : 0;
                }
            }
            /// <summary>
            /// Same formatting rule as the agent block, with the type tag uint.
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                string displayStr;
                if (PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".EventID", this.EventID, out displayStr))
                {
                    _result.AppendLine(displayStr);
                }
                else
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "EventID", this.EventID.ToString(), "uint");
                }
            }
        }
    }
}
