/*
 * Carries an agent's identity plus a list of object local IDs, each paired with a one-byte
 * material, and converts that data between the datagram form, OSD maps and a readable dump. On the
 * wire the body is the 32-byte AgentData block, a one-byte count, then that many 5-byte ObjectData
 * blocks. The body sits behind the ten-byte Low-frequency header and ahead of any appended acks.
 * FromBytes parses the header first, or takes one already parsed, then reads the blocks in order.
 * ToBytes and ToBytesMultiple write in the same order; ToBytesMultiple splits ObjectData across
 * several datagrams to keep each near MTU. Each block class encodes its own fields, and the packet
 * only sequences them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LibreMetaverse.StructuredData;

namespace LibreMetaverse.Packets
{
    public sealed class ObjectMaterialPacket : Packet
    {
        #region Block Definitions
        /// <summary>
        /// Holds the two 16-byte UUIDs that open the body, for a fixed 32 bytes.
        /// </summary>
        public sealed class AgentDataBlock : PacketBlock
        {
            /// <summary>Agent ID.</summary>
            public UUID AgentID;
            /// <summary>Session ID for the agent's current login session.</summary>
            public UUID SessionID;

            public override int Length => 32;
            public AgentDataBlock() { }
            public AgentDataBlock(byte[] bytes, ref int i) => FromBytes(bytes, ref i);
            /// <summary>
            /// Reads AgentID then SessionID, advancing i by 16 each time; any failure, such as
            /// running off the end of bytes, surfaces as MalformedDataException.
            /// </summary>
            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    AgentID = new UUID(bytes, i); i += 16;
                    SessionID = new UUID(bytes, i); i += 16;
                }
                catch (Exception) { throw new MalformedDataException(); }
            }
            /// <summary>
            /// Writes the two UUIDs in the order FromBytes reads them, checking for 16 bytes of
            /// room before each one.
            /// </summary>
            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, nameof(AgentID)); AgentID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, nameof(SessionID)); SessionID.ToBytes(bytes, i); i += 16;
            }

            public OSDMap ToOSD() => new OSDMap
            {
                ["AgentID"] = OSD.FromUUID(AgentID),
                ["SessionID"] = OSD.FromUUID(SessionID)
            };

            /// <summary>
            /// A key missing from the map leaves the current value of that field unchanged.
            /// </summary>
            public void FromOSD(OSDMap _map)
            {
                if (_map.TryGetValue("AgentID", out var o)) { AgentID = o.AsUUID(); }
                if (_map.TryGetValue("SessionID", out o)) { SessionID = o.AsUUID(); }
            }

            /// <summary>
            /// For each field, TrySpecialDecode is asked first, with a key made of the packet name,
            /// block name and field name joined by dots; only when it declines is the plain line of
            /// name, value and type written.
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.AgentID", AgentID, out string s))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "AgentID", AgentID.ToString(), "UUID");
                else
                    _result.AppendLine(s);
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.SessionID", SessionID, out s))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SessionID", SessionID.ToString(), "UUID");
                else
                    _result.AppendLine(s);
            }
        }

        /// <summary>Contains the local ID and material of the object the change applies to.</summary>
        public sealed class ObjectDataBlock : PacketBlock
        {
            /// <summary>Local ID of the object affected.</summary>
            public uint ObjectLocalID;
            /// <summary>Material of the object.</summary>
            public byte Material;

            /// <summary>
            /// Four bytes of ObjectLocalID plus one byte of Material.
            /// </summary>
            public override int Length => 5;
            public ObjectDataBlock() { }
            public ObjectDataBlock(byte[] bytes, ref int i) => FromBytes(bytes, ref i);
            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    // Little-endian: bytes 01 02 00 00 give 1 + 2*256 = 513. This relies on C#
                    // evaluating the i++ operands left to right.
                    ObjectLocalID = bytes[i++] + ((uint)bytes[i++] << 8) + ((uint)bytes[i++] << 16) + ((uint)bytes[i++] << 24);
                    Material = bytes[i++];
                }
                catch (Exception) { throw new MalformedDataException(); }
            }
            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, nameof(ObjectLocalID)); Utils.UIntToBytes(ObjectLocalID, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, nameof(Material)); bytes[i++] = Material;
            }

            /// <summary>
            /// ObjectLocalID travels in OSD as a 4-byte binary value from Utils.UIntToBytes, not as
            /// an integer, and FromOSD reads it back the same way.
            /// </summary>
            public OSDMap ToOSD() => new OSDMap
            {
                ["ObjectLocalID"] = OSD.FromBinary(Utils.UIntToBytes(ObjectLocalID)),
                ["Material"] = OSD.FromInteger(Material)
            };

            public void FromOSD(OSDMap _map)
            {
                // A missing, null or shorter-than-four-byte binary value sets ObjectLocalID to 0
                // rather than throwing.
                if (_map.TryGetValue("ObjectLocalID", out var o)) { var b = o.AsBinary(); this.ObjectLocalID = b != null && b.Length >= 4 ? Utils.BytesToUInt(b) : 0; }
                // The integer is cut to its low byte, so 300 becomes 44.
                if (_map.TryGetValue("Material", out o)) { Material = (byte)o.AsInteger(); }
            }

            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.ObjectLocalID", this.ObjectLocalID, out string s))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "ObjectLocalID", this.ObjectLocalID, "uint");
                else
                    _result.AppendLine(s);
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.Material", Material, out s))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Material", Material, "byte");
                else
                    _result.AppendLine(s);
            }
        }
        #endregion Block Definitions

        #region Packet Data members
        public AgentDataBlock AgentData;
        public ObjectDataBlock[] ObjectData;
        #endregion

        /// <summary>
        /// Example: two blocks give 10 header bytes + 32 AgentData + 1 count + 2*5 = 53 bytes;
        /// appended acks are not counted here.
        /// </summary>
        public override int Length
        {
            get
            {
                int length = 10;
                if (AgentData != null) { length += AgentData.Length; }
                if (ObjectData != null)
                {
                    length++;
                    for (int j = 0; j < ObjectData.Length; j++) { if (ObjectData[j] != null) { length += ObjectData[j].Length; } }
                }
                else { length++; }
                return length;
            }
        }

        #region Constructors
        /// <summary>
        /// ID 97 is set at Low frequency, so Header.ToBytes writes FF FF and then the two-byte ID,
        /// ten header bytes in all, matching the 10 used by Length and ToBytes. A new packet starts
        /// with an empty ObjectData array.
        /// </summary>
        public ObjectMaterialPacket()
        {
            HasVariableBlocks = true;
            Type = PacketType.ObjectMaterial;
            Header = new Header
            {
                Frequency = PacketFrequency.Low,
                ID = 97,
                Reliable = true,
                Zerocoded = true
            };
            AgentData = new AgentDataBlock();
            ObjectData = Array.Empty<ObjectDataBlock>();
        }
        /// <summary>
        /// Treats the datagram as ending at the last byte of bytes and passes no zero buffer, so
        /// the body is parsed as it lies.
        /// </summary>
        public ObjectMaterialPacket(byte[] bytes, ref int i) : this()
        {
            int packetEnd = bytes.Length - 1;
            FromBytes(bytes, ref i, ref packetEnd, null);
        }
        public ObjectMaterialPacket(Header head, byte[] bytes, ref int i) : this()
        {
            int packetEnd = bytes.Length - 1;
            FromBytes(head, bytes, ref i, ref packetEnd);
        }
        /// <summary>
        /// Header.FromBytes leaves i at the body start and strips appended acks off the end by
        /// lowering packetEnd. When the header is zero-coded and a buffer is given, the decoded
        /// copy in zeroBuffer replaces bytes, and packetEnd is reset from the length ZeroDecode
        /// returns; i keeps its value and indexes into the new buffer.
        /// </summary>
        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
        {
            Header.FromBytes(bytes, ref i, ref packetEnd);
            if (Header.Zerocoded && zeroBuffer != null)
            {
                packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;
                bytes = zeroBuffer;
            }
            if (AgentData == null) { AgentData = new AgentDataBlock(); }
            AgentData.FromBytes(bytes, ref i);
            // The block count is a single byte, so at most 255 blocks; having no byte left for it
            // means the packet is truncated.
            int count = i < bytes.Length ? bytes[i++] : throw new MalformedDataException();
            // An existing array of the same size is reused, and its blocks are overwritten in
            // place.
            if (ObjectData == null || ObjectData.Length != count)
            {
                ObjectData = new ObjectDataBlock[count];
                for (int j = 0; j < count; j++) { ObjectData[j] = new ObjectDataBlock(); }
            }
            for (int j = 0; j < count; j++) { ObjectData[j].FromBytes(bytes, ref i); }
        }
        /// <summary>
        /// Takes a header the caller already parsed and does no zero-decoding, so i must already
        /// point at AgentData in a body that needs none.
        /// </summary>
        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            Header = header;
            if (AgentData == null) { AgentData = new AgentDataBlock(); }
            AgentData.FromBytes(bytes, ref i);
            int count = i < bytes.Length ? bytes[i++] : throw new MalformedDataException();
            if (ObjectData == null || ObjectData.Length != count)
            {
                ObjectData = new ObjectDataBlock[count];
                for (int j = 0; j < count; j++) { ObjectData[j] = new ObjectDataBlock(); }
            }
            for (int j = 0; j < count; j++) { ObjectData[j].FromBytes(bytes, ref i); }
        }
        /// <summary>
        /// Sizes the buffer exactly: header, AgentData, count byte and blocks, and, when AckList
        /// holds any, four bytes per ack plus their count byte; Header.ToBytes sets the
        /// appended-acks flag to match.
        /// </summary>
        public override byte[] ToBytes()
        {
            int length = 10;
            if (AgentData != null) { length += AgentData.Length; }
            if (ObjectData != null)
            {
                length++;
                for (int j = 0; j < ObjectData.Length; j++) { if (ObjectData[j] != null) { length += ObjectData[j].Length; } }
            }
            else { length++; }
            if (Header.AckList != null && Header.AckList.Length > 0) { length += Header.AckList.Length * 4 + 1; }
            byte[] bytes = new byte[length];
            int i = 0;
            Header.ToBytes(bytes, ref i);
            if (AgentData != null) { AgentData.ToBytes(bytes, ref i); }
            if (ObjectData != null)
            {
                bytes[i++] = (byte)ObjectData.Length;
                for (int j = 0; j < ObjectData.Length; j++) { if (ObjectData[j] != null) { ObjectData[j].ToBytes(bytes, ref i); } }
            }
            else { bytes[i++] = 0; }
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }
        /// <summary>
        /// AgentData and ObjectData must both be non-null here, as neither is checked. This also
        /// sets Header.AppendedAcks on the packet itself when acks exist.
        /// </summary>
        public override byte[][] ToBytesMultiple()
        {
            List<byte[]> packets = new List<byte[]>();
            int i = 0;
            int fixedLength = 10;
            // Acks are encoded once, up front, and appended only to the first datagram.
            byte[] acksBytes = null;
            int acksLength = 0;
            if (Header.AckList != null && Header.AckList.Length > 0)
            {
                Header.AppendedAcks = true;
                acksBytes = new byte[Header.AckList.Length * 4 + 1];
                Header.AcksToBytes(acksBytes, ref acksLength);
            }
            fixedLength += AgentData.Length;
            byte[] fixedBytes = new byte[fixedLength];
            Header.ToBytes(fixedBytes, ref i);
            AgentData.ToBytes(fixedBytes, ref i);
            // Reserves the count byte, which fixedBytes leaves out: fixedLength is 10 + 32 = 42
            // for fixedBytes, then 43 for each datagram.
            fixedLength++;

            int k = 0;
            do
            {
                int variableLength = 0;
                int blockCount = 0;
                i = k;
                // Adds blocks while the total stays within MTU. The first block of each datagram
                // is always taken, even if it alone goes past MTU, so k always advances and the
                // loop ends.
                while ((fixedLength + variableLength + acksLength < MTU) && i < ObjectData.Length)
                {
                    int blockLength = ObjectData[i].Length;
                    if (fixedLength + variableLength + blockLength + acksLength > MTU && i != k) { break; }
                    variableLength += blockLength; ++blockCount;
                    i++;
                }
                byte[] packetBytes = new byte[fixedLength + variableLength + acksLength];
                int length = fixedBytes.Length;
                Buffer.BlockCopy(fixedBytes, 0, packetBytes, 0, length);
                // fixedBytes carries the appended-acks flag set by Header.ToBytes, so each
                // datagram after the first clears it, since only the first holds the acks.
                if (packets.Count > 0) { packetBytes[0] = (byte)(packetBytes[0] & ~Helpers.MSG_APPENDED_ACKS); }
                packetBytes[length++] = (byte)blockCount;
                i = k;
                while (i < k + blockCount) { ObjectData[i++].ToBytes(packetBytes, ref length); }
                k += blockCount;
                if (acksLength > 0) { Buffer.BlockCopy(acksBytes, 0, packetBytes, length, acksLength); acksLength = 0; }
                packets.Add(packetBytes);
            } while (k < ObjectData.Length);
            return packets.ToArray();
        }
        /// <summary>
        /// The pool is ignored and freshly allocated arrays come back; size is left as passed.
        /// </summary>
        public override bool UsesBufferPooling => false;
        public override byte[] ToBytes(LibreMetaverse.Interfaces.IByteBufferPool pool, ref int size)
        {
            return ToBytes();
        }
        /// <summary>
        /// Each size equals its array's length, since every datagram array is allocated at its
        /// exact size.
        /// </summary>
        public override byte[][] ToBytesMultiple(LibreMetaverse.Interfaces.IByteBufferPool pool, out int[] sizes)
        {
            byte[][] packets = ToBytesMultiple();
            sizes = new int[packets.Length];
            for (int i = 0; i < packets.Length; i++) { sizes[i] = packets[i].Length; }
            return packets;
        }

        /// <summary>
        /// AgentData is stored as a one-element array, and null blocks become empty maps so array
        /// positions still match block indexes.
        /// </summary>
        public override OSDMap PacketToOSD()
        {
            OSDMap map = new OSDMap();
            var array0 = new OSDArray(1);
            array0.Add(AgentData != null ? AgentData.ToOSD() : new OSDMap());
            map["AgentData"] = array0;
            var array1 = new OSDArray(ObjectData != null ? ObjectData.Length : 0);
            if (ObjectData != null)
                for (int j = 0; j < ObjectData.Length; j++) { array1.Add(ObjectData[j] != null ? ObjectData[j].ToOSD() : new OSDMap()); }
            map["ObjectData"] = array1;
            return map;
        }
        /// <summary>
        /// A missing key leaves that member as it was. A present ObjectData array replaces the
        /// whole list, and any entry that is not a map becomes a block of zeros.
        /// </summary>
        public override void PacketFromOSD(OSDMap _body)
        {
            OSD tmp;
            if (_body.TryGetValue("AgentData", out tmp))
            {
                if (tmp is OSDArray a && a.Count > 0 && a[0] is OSDMap map0)
                {
                    if (AgentData == null) AgentData = new AgentDataBlock();
                    AgentData.FromOSD(map0);
                }
            }
            if (_body.TryGetValue("ObjectData", out tmp))
            {
                if (tmp is OSDArray arr)
                {
                    ObjectData = new ObjectDataBlock[arr.Count];
                    for (int j = 0; j < arr.Count; j++)
                    {
                        ObjectData[j] = new ObjectDataBlock();
                        if (arr[j] is OSDMap map) { ObjectData[j].FromOSD(map); }
                    }
                }
            }
        }
        /// <summary>
        /// Writes each block's fields, adding a "***" separator line after every ObjectData block.
        /// </summary>
        internal override void DecodePayload(ref StringBuilder _result)
        {
            string _pktName = Type.ToString();
            _result.AppendFormat("{0,30}\n", "-- AgentData --");
            if (AgentData != null) { AgentData.DecodeBlock(_pktName, "AgentData", ref _result); }
            _result.AppendFormat("{0,30} []\n", "-- ObjectData --");
            if (ObjectData != null)
            {
                foreach (var block in ObjectData)
                {
                    block.DecodeBlock(_pktName, "ObjectData", ref _result);
                    _result.AppendFormat("{0,32}\n", "***");
                }
            }
        }
        #endregion Constructors
    }
}
