/*
 * Carries an agent and session UUID pair plus a variable list of object local IDs, each with a
 * one-byte click action, and converts it between wire bytes, OSD maps and a readable text dump.
 * The constructors set fixed header values, then hand parsing to FromBytes, which reads the agent
 * block, a count byte and that many object blocks in sequence. ToBytes sizes one buffer the same
 * way Length does and writes the parts in that same order. ToBytesMultiple splits the object
 * blocks across several buffers bounded by MTU. Each buffer repeats the header and agent bytes,
 * and only the first one carries appended acks.
 */
using System;
using System.Text;
using System.Collections.Generic;
using LibreMetaverse.Interfaces;
using LibreMetaverse.StructuredData;

namespace LibreMetaverse.Packets
{
    public sealed class ObjectClickActionPacket : Packet
    {
        public AgentDataBlock AgentData;
        public ObjectDataBlock[] ObjectData;
        public override int Length
        {
            get
            {
                // Size starts from a 10-byte header base, adds 32 for AgentData and 5 per object
                // block. For example, three blocks give 10 + 32 + 1 + 15 = 58.
                int length = 10;
                if (AgentData != null) { length += AgentData.Length; }
                if (ObjectData != null)
                {
                    // One byte for the block count. It is counted even when ObjectData is null,
                    // because ToBytes then writes a zero count.
                    length++;
                    for (int i = 0; i < ObjectData.Length; i++) { if (ObjectData[i] != null) { length += ObjectData[i].Length; } }
                } else { length++; }
                return length;
            }
        }
        public ObjectClickActionPacket()
        {
            HasVariableBlocks = true;
            Type = PacketType.ObjectClickAction;
            this.Header = new Header();
            // The Zerocoded flag set below is what makes FromBytes run the incoming payload
            // through zero-decoding when a buffer is supplied.
            this.Header.Frequency = PacketFrequency.Low;
            this.Header.ID = 95;
            this.Header.Reliable = true;
            this.Header.Zerocoded = true;
            AgentData = new AgentDataBlock();
            // An empty array rather than null, so a fresh packet serializes with a zero block
            // count.
            ObjectData = Array.Empty<ObjectDataBlock>();
        }
        public ObjectClickActionPacket(byte[] bytes, ref int i) : this()
        {
            // packetEnd is the index of the last byte. Passing a null zero buffer means the bytes
            // are parsed as they are, with no zero-decoding.
            int packetEnd = bytes.Length - 1;
            FromBytes(bytes, ref i, ref packetEnd, null);
        }
        public ObjectClickActionPacket(Header head, byte[] bytes, ref int i) : this()
        {
            int packetEnd = bytes.Length - 1;
            FromBytes(head, bytes, ref i, ref packetEnd);
        }
        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
        {
            this.Header.FromBytes(bytes, ref i, ref packetEnd);
            if (this.Header.Zerocoded && zeroBuffer != null)
            {
                // ZeroDecode fills zeroBuffer and returns the decoded length. Subtracting one
                // keeps packetEnd as a last index, and later reads continue at i in the decoded
                // buffer.
                packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;
                bytes = zeroBuffer;
            }
            if (AgentData == null) { AgentData = new AgentDataBlock(); }
            AgentData.FromBytes(bytes, ref i);
            // A buffer that ends right after the agent block raises MalformedDataException instead
            // of an index error. Because the count is one byte, it is at most 255.
            byte blockCount = i < bytes.Length ? bytes[i++] : throw new MalformedDataException();
            // When the existing array already has the right length, its blocks are reused and
            // overwritten in place. This avoids new allocations when one instance decodes many
            // packets.
            if ((ObjectData == null) || (ObjectData.Length != blockCount))
            {
                ObjectData = new ObjectDataBlock[blockCount];
                for (int j = 0; j < blockCount; j++) { ObjectData[j] = new ObjectDataBlock(); }
            }
            for (int j = 0; j < blockCount; j++) { ObjectData[j].FromBytes(bytes, ref i); }
        }
        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            // The header arrives already parsed, so this overload does no zero-decoding and reads
            // the bytes as given.
            this.Header = header;
            if (AgentData == null) { AgentData = new AgentDataBlock(); }
            AgentData.FromBytes(bytes, ref i);
            byte blockCount = i < bytes.Length ? bytes[i++] : throw new MalformedDataException();
            if ((ObjectData == null) || (ObjectData.Length != blockCount))
            {
                ObjectData = new ObjectDataBlock[blockCount];
                for (int j = 0; j < blockCount; j++) { ObjectData[j] = new ObjectDataBlock(); }
            }
            for (int j = 0; j < blockCount; j++) { ObjectData[j].FromBytes(bytes, ref i); }
        }
        public override byte[] ToBytes()
        {
            int length = 10;
            if (AgentData != null) { length += AgentData.Length; }
            if (ObjectData != null)
            {
                length++;
                for (int j = 0; j < ObjectData.Length; j++) { if (ObjectData[j] != null) { length += ObjectData[j].Length; } }
            } else { length++; }
            // Appended acks take 4 bytes each plus one count byte, so two acks add 9.
            if (this.Header.AckList != null && this.Header.AckList.Length > 0) { length += this.Header.AckList.Length * 4 + 1; }
            byte[] bytes = new byte[length];
            int i = 0;
            this.Header.ToBytes(bytes, ref i);
            if (AgentData != null) { AgentData.ToBytes(bytes, ref i); } 
            if (ObjectData != null)
            {
                bytes[i++] = (byte)ObjectData.Length;
                for (int j = 0; j < ObjectData.Length; j++) { if (ObjectData[j] != null) { ObjectData[j].ToBytes(bytes, ref i); } }
            }
            else
            {
                bytes[i++] = 0;
            }
            if (this.Header.AckList != null && this.Header.AckList.Length > 0) { this.Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }
        public override byte[][] ToBytesMultiple()
        {
            List<byte[]> datas = new List<byte[]>();
            int i = 0;
            int fixedLength = 10;
            byte[] acksData = null;
            int acksLength = 0;
            if (this.Header.AckList != null && this.Header.AckList.Length > 0)
            {
                // The flag is set before the header is written into fixedData, so every copy of
                // the header starts with it. Packets after the first clear it again further down.
                this.Header.AppendedAcks = true;
                acksData = new byte[this.Header.AckList.Length * 4 + 1];
                this.Header.AcksToBytes(acksData, ref acksLength);
            }
            fixedLength += AgentData.Length;
            byte[] fixedData = new byte[fixedLength];
            this.Header.ToBytes(fixedData, ref i); AgentData.ToBytes(fixedData, ref i);
            // The count byte is added only after fixedData is allocated. As a result fixedData
            // holds just header and agent bytes, while packet sizes still include the count.
            fixedLength++;
            int objectsSent = 0;
            do
            {
                int haveVarLength = 0, objectCount = 0, objectsStart = objectsSent;
                // Count the blocks that fit in this packet
                for (i = objectsStart; (fixedLength + haveVarLength + acksLength) < MTU && i < ObjectData.Length; i++)
                {
                    int packetObjectDataLength = ObjectData[i].Length;
                    // The first block of each packet is always taken, even if it alone exceeds
                    // MTU. This guarantees the do loop makes progress on every pass.
                    if ((fixedLength + haveVarLength + packetObjectDataLength + acksLength) > MTU && i != objectsStart) { break; }
                    haveVarLength += packetObjectDataLength;
                    objectCount++;
                }
                // The buffer is sized exactly to its contents, so its length is also its wire
                // size.
                byte[] packet = new byte[fixedLength + haveVarLength + acksLength];
                int length = fixedData.Length;
                System.Buffer.BlockCopy(fixedData, 0, packet, 0, length);
                // Clears the appended-acks bit on every packet after the first, because the acks
                // are only copied once.
                if (datas.Count > 0) { packet[0] &= unchecked((byte)~Helpers.MSG_APPENDED_ACKS); }
                packet[length++] = (byte)objectCount;
                for (i = objectsStart; i < objectsStart + objectCount; i++)
                {
                    ObjectData[i].ToBytes(packet, ref length);
                }
                objectsSent += objectCount;
                // Acks go onto the first packet only. Zeroing acksLength stops later packets from
                // reserving space for them or copying them.
                if (acksLength > 0) { System.Buffer.BlockCopy(acksData, 0, packet, length, acksLength); acksLength = 0; }
                datas.Add(packet);
            } while (objectsSent < ObjectData.Length);
            return datas.ToArray();
        }
        public override bool UsesBufferPooling => false;
        /// <summary>
        /// The pool is not used here. A fresh array comes from ToBytes, since UsesBufferPooling is
        /// false.
        /// </summary>
        public override byte[] ToBytes(IByteBufferPool pool, ref int size)
        {
            return ToBytes();
        }
        public override byte[][] ToBytesMultiple(IByteBufferPool pool, out int[] sizes)
        {
            var arrays = ToBytesMultiple();
            // Each size equals its array's full length, because ToBytesMultiple allocates
            // exact-size buffers.
            sizes = new int[arrays.Length];
            for (int i = 0; i < arrays.Length; i++)
            {
                sizes[i] = arrays[i].Length;
            }
            return arrays;
        }

        #region Packet Structure OSD Serialization/Deserialization

        #region OSD Serialization
        public override OSDMap PacketToOSD()
        {
            var body = new OSDMap();
            var AgentData_arr = new OSDArray(1);
            // AgentData is wrapped in a one-element array. A null block becomes an empty map, so
            // the key is always present.
            AgentData_arr.Add(AgentData != null ? AgentData.ToOSD() : new OSDMap());
            body["AgentData"] = AgentData_arr;
            var ObjectData_arr = new OSDArray(ObjectData != null ? ObjectData.Length : 0);
            if (ObjectData != null)
            {
                for (int i = 0; i < ObjectData.Length; i++)
                {
                    // Null entries become empty maps, so array positions still match block
                    // positions.
                    ObjectData_arr.Add(ObjectData[i] != null ? ObjectData[i].ToOSD() : new OSDMap());
                }
            }
            body["ObjectData"] = ObjectData_arr;
            return body;
        }
        #endregion OSD Serialization

        #region OSD Deserialization
        public override void PacketFromOSD(OSDMap _body)
        {
            OSD tmp;
            // A missing or non-array key leaves the current field untouched instead of clearing
            // it.
            if (_body.TryGetValue("AgentData", out tmp))
            {
                OSDArray arr_AgentData = tmp as OSDArray;
                if (arr_AgentData != null && arr_AgentData.Count > 0)
                {
                    // Only a map in the first position is applied. Any other element type leaves
                    // AgentData as it was.
                    if (arr_AgentData[0] is OSDMap o0_AgentData)
                    {
                        if (AgentData == null) AgentData = new AgentDataBlock();
                        AgentData.FromOSD(o0_AgentData);
                    }
                }
            }
            if (_body.TryGetValue("ObjectData", out tmp))
            {
                OSDArray arr_ObjectData = tmp as OSDArray;
                if (arr_ObjectData != null)
                {
                    // The object list is rebuilt to the OSD array's length. Entries that are not
                    // maps stay as default blocks with zero ID and zero action.
                    ObjectData = new ObjectDataBlock[arr_ObjectData.Count];
                    for (int i = 0; i < arr_ObjectData.Count; i++)
                    {
                        ObjectData[i] = new ObjectDataBlock();
                        if (arr_ObjectData[i] is OSDMap o_ObjectData) { ObjectData[i].FromOSD(o_ObjectData); }
                    }
                }
            }
        }
        #endregion OSD Deserialization

        #endregion Packet Structure OSD Serialization/Deserialization

        internal override void DecodePayload(ref StringBuilder _result)
        {
            string tPktName = Type.ToString();
            // Section titles are right-aligned to width 30, and every object block is followed by
            // a "***" separator line.
            _result.AppendFormat("{0,30}\n", "-- AgentData --");
            if (AgentData != null) { AgentData.DecodeBlock(tPktName, "AgentData", ref _result); }
            _result.AppendFormat("{0,30} []\n", "-- ObjectData --");
            if (ObjectData != null)
            {
                foreach (ObjectDataBlock tBlk in ObjectData)
                {
                    tBlk.DecodeBlock(tPktName, "ObjectData", ref _result);
                    _result.AppendFormat("{0,32}\n", "***");
                }
            }
        }
        public sealed class AgentDataBlock : PacketBlock
        {
            public UUID AgentID;
            public UUID SessionID;
            /// <summary>
            /// Two 16-byte UUIDs, read and written back to back.
            /// </summary>
            public override int Length { get { return 32; } }
            public AgentDataBlock() { }
            public AgentDataBlock(byte[] bytes, ref int i) { FromBytes(bytes, ref i); }
            public override void FromBytes(byte[] bytes, ref int i)
            {
                // Any failure while reading, such as a short buffer, is turned into
                // MalformedDataException.
                try
                {
                AgentID = new UUID(bytes, i); i += 16;
                SessionID = new UUID(bytes, i); i += 16;
                }
                catch (Exception) { throw new MalformedDataException(); }
            }
            public override void ToBytes(byte[] bytes, ref int i)
            {
                // Each write is preceded by a space check that names the field, so an undersized
                // buffer is reported against a specific field.
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "AgentID");
                AgentID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "SessionID");
                SessionID.ToBytes(bytes, i); i += 16;
            }
            #region OSD Serialization
            public OSDMap ToOSD()
            {
                var body = new OSDMap();
                body["AgentID"] = OSD.FromUUID(AgentID);
                body["SessionID"] = OSD.FromUUID(SessionID);
                return body;
            }
            #endregion OSD Serialization

            #region OSD Deserialization
            public void FromOSD(OSDMap _map)
            {
                if (_map.TryGetValue("AgentID", out var tmp))
                {
                    AgentID = tmp.AsUUID();
                }
                if (_map.TryGetValue("SessionID", out tmp))
                {
                    SessionID = tmp.AsUUID();
                }
            }
            #endregion OSD Deserialization
            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                string tResult;
                // TrySpecialDecode is keyed by packet, block and field name, for example
                // "ObjectClickAction.AgentData.AgentID". If it declines, a fixed-width line tagged
                // with the type is written instead.
                if (PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".AgentID", AgentID, out tResult)) { _result.AppendLine(tResult); }
                else { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "AgentID", AgentID, "UUID"); }
                if (PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".SessionID", SessionID, out tResult)) { _result.AppendLine(tResult); }
                else { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SessionID", SessionID, "UUID"); }
            }
        }
        public sealed class ObjectDataBlock : PacketBlock
        {
            public uint ObjectLocalID;
            public byte ClickAction;
            /// <summary>
            /// A 4-byte local ID plus a 1-byte click action.
            /// </summary>
            public override int Length { get { return 5; } }
            public ObjectDataBlock() { }
            public ObjectDataBlock(byte[] bytes, ref int i) { FromBytes(bytes, ref i); }
            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                // The ID is assembled least significant byte first. For example, bytes 01 02 00 00
                // give 0x0201 = 513.
                ObjectLocalID = bytes[i++] + ((uint)bytes[i++] << 8) + ((uint)bytes[i++] << 16) + ((uint)bytes[i++] << 24);
                ClickAction = bytes[i++];
                }
                catch (Exception) { throw new MalformedDataException(); }
            }
            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "ObjectLocalID");
                Utils.UIntToBytes(ObjectLocalID, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, "ClickAction");
                bytes[i++] = ClickAction;
            }
            #region OSD Serialization
            public OSDMap ToOSD()
            {
                var body = new OSDMap();
                // The local ID is stored as 4 raw bytes instead of an integer. FromOSD reads it
                // back with BytesToUInt.
                body["ObjectLocalID"] = OSD.FromBinary(Utils.UIntToBytes(ObjectLocalID));
                body["ClickAction"] = OSD.FromInteger(ClickAction);
                return body;
            }
            #endregion OSD Serialization

            #region OSD Deserialization
            public void FromOSD(OSDMap _map)
            {
                if (_map.TryGetValue("ObjectLocalID", out var tmp))
                {
                    var tmpBin = tmp.AsBinary();
                    // A null value or one shorter than 4 bytes yields ID 0 rather than an
                    // exception.
                    ObjectLocalID = tmpBin != null && tmpBin.Length >= 4 ? Utils.BytesToUInt(tmpBin) : 0;
                }
                if (_map.TryGetValue("ClickAction", out tmp))
                {
                    // The integer is narrowed to a byte, so a value of 257 becomes 1.
                    ClickAction = (byte)tmp.AsInteger();
                }
            }
            #endregion OSD Deserialization
            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                string tResult;
                // Uses the same lookup-then-fallback pattern as the agent block. The key here ends
                // in ".ObjectData.ObjectLocalID".
                if (PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".ObjectLocalID", ObjectLocalID, out tResult)) { _result.AppendLine(tResult); }
                else { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "ObjectLocalID", ObjectLocalID, "uint"); }
                if (PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".ClickAction", ClickAction, out tResult)) { _result.AppendLine(tResult); }
                else { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "ClickAction", ClickAction, "byte"); }
            }
        }
    }
}
