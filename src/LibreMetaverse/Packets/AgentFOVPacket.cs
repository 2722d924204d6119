/*
 * Represents one fixed-layout message made of an agent identity block and a field-of-view block,
 * and moves it between a raw byte buffer, an OSD map tree and a readable text dump. The outer
 * packet owns one instance of each nested block class, creates both in its constructor and
 * recreates either one only if it was set to null before decoding. Byte decoding reads the header
 * first, may switch to a zero-decoded buffer, then reads AgentData before FOVBlock. Encoding
 * writes the header, the two blocks in that same order and finally any acknowledgement list,
 * sizing the buffer from each block's fixed Length.
 */
using System;
using System.Text;
using LibreMetaverse.StructuredData;

namespace LibreMetaverse.Packets
{
    public sealed class AgentFOVPacket : Packet
    {
        /// <summary>
        /// Fixed 36-byte block: two 16-byte UUIDs followed by a 4-byte unsigned integer, read and
        /// written in that order.
        /// </summary>
        public sealed class AgentDataBlock : PacketBlock
        {
            public UUID AgentID;
            public UUID SessionID;
            public uint CircuitCode;

            
            public override int Length
            {
                get
                {
                    // 16 + 16 + 4; no field has variable size, so the result never depends on the
                    // contents.
                    int length = 36;
                    return length;
                }
            }
            
            public AgentDataBlock() {}

            /// <summary>
            /// Parses at once, leaving i just past the 36 bytes consumed.
            /// </summary>
            public AgentDataBlock(byte[] bytes, ref int i)
            { 
                FromBytes(bytes, ref i);
            }

            
            
            /// <summary>
            /// Reads fields in wire order from i and leaves i after the last byte read; on a short
            /// buffer the index error is turned into MalformedDataException, and fields already
            /// assigned and the advanced i stay as they were.
            /// </summary>
            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    AgentID = new UUID(bytes, i); i += 16;
                    SessionID = new UUID(bytes, i); i += 16;
                    // Assembles the value little-endian: bytes 01 02 00 00 give 1 + 2*256 = 513.
                    // The top byte is cast to uint before its shift so that a value of 128 or more
                    // there does not pass through a signed int.
                    CircuitCode = (uint)((bytes[i++] + (bytes[i++] << 8)) + (bytes[i++] << 16)) + ((uint)bytes[i++] << 24);
                }
                catch (Exception)
                {
                    throw new MalformedDataException();
                }
            }

            
            
            /// <summary>
            /// Writes the same layout FromBytes reads, checking before each field that the buffer
            /// has room for it, and advances i by 36 in total.
            /// </summary>
            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "AgentID");
                AgentID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "SessionID");
                SessionID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "CircuitCode");
                Utils.UIntToBytes(CircuitCode, bytes, i); i += 4;
            }
            
            /// <summary>
            /// Stores each field under its own name; CircuitCode goes in as its 4 raw bytes from
            /// Utils.UIntToBytes rather than as an integer, and FromOSD reads it back the same way.
            /// </summary>
            public OSDMap ToOSD()
            {
                OSDMap returnmap = new OSDMap();
                returnmap["AgentID"] = OSD.FromUUID(AgentID);
returnmap["SessionID"] = OSD.FromUUID(SessionID);
returnmap["CircuitCode"] = OSD.FromBinary(Utils.UIntToBytes(CircuitCode));
                return returnmap;
            }
            /// <summary>
            /// Only keys present in the map overwrite fields, so absent keys keep the current
            /// values; a CircuitCode entry whose binary form is null or shorter than 4 bytes sets
            /// the field to 0.
            /// </summary>
            public void FromOSD(OSDMap _map)
            {
                OSD tmp;
                if(_map.TryGetValue("AgentID", out tmp))
                    AgentID = tmp.AsUUID();
                if(_map.TryGetValue("SessionID", out tmp))
                    SessionID = tmp.AsUUID();
                if(_map.TryGetValue("CircuitCode", out tmp))
                { byte[] b = tmp.AsBinary(); CircuitCode = (b != null && b.Length >= 4) ? Utils.BytesToUInt(b) : 0; }
            }internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                // Appends one line per field; for each it first asks
                // PacketDecoder.TrySpecialDecode, with a key such as AgentFOV.AgentData.AgentID,
                // for a custom rendering, and otherwise writes the name right-aligned in 30
                // columns, the value left-aligned in 40 and the type name in brackets.
                string formatted;
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".AgentID", AgentID, out formatted))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "AgentID", AgentID, "UUID");
                else
                    _result.AppendLine(formatted);
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".SessionID", SessionID, out formatted))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SessionID", SessionID, "UUID");
                else
                    _result.AppendLine(formatted);
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".CircuitCode", CircuitCode, out formatted))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "CircuitCode", CircuitCode, "uint");
                else
                    _result.AppendLine(formatted);
            }
        }
        /// <summary>
        /// Fixed 8-byte block: a 4-byte unsigned counter followed by a 4-byte float.
        /// </summary>
        public sealed class FOVBlockBlock : PacketBlock
        {
            public uint GenCounter;
            public float VerticalAngle;

            
            public override int Length
            {
                get
                {
                    // 4 + 4, independent of the field values.
                    int length = 8;
                    return length;
                }
            }
            
            public FOVBlockBlock() {}

            public FOVBlockBlock(byte[] bytes, ref int i)
            { 
                FromBytes(bytes, ref i);
            }

            
            
            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    // Same little-endian assembly as CircuitCode, consuming 4 bytes; BytesToFloat
                    // gets i without ref, so the next line moves i past the float by hand.
                    GenCounter = (uint)((bytes[i++] + (bytes[i++] << 8)) + (bytes[i++] << 16)) + ((uint)bytes[i++] << 24);
                    VerticalAngle = Utils.BytesToFloat(bytes, i); i += 4;
                }
                catch (Exception)
                {
                    throw new MalformedDataException();
                }
            }

            
            
            /// <summary>
            /// Mirrors FromBytes: counter then float, 4 bytes each, with a room check before each
            /// write.
            /// </summary>
            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "GenCounter");
                Utils.UIntToBytes(GenCounter, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "VerticalAngle");
                Utils.FloatToBytes(VerticalAngle, bytes, i); i += 4;
            }
            
            /// <summary>
            /// GenCounter is stored as raw bytes while VerticalAngle becomes an OSD real, so the
            /// two fields travel through different OSD types.
            /// </summary>
            public OSDMap ToOSD()
            {
                OSDMap returnmap = new OSDMap();
                returnmap["GenCounter"] = OSD.FromBinary(Utils.UIntToBytes(GenCounter));
returnmap["VerticalAngle"] = OSD.FromReal(VerticalAngle);
                return returnmap;
            }
            /// <summary>
            /// The angle comes back as a double and is narrowed to float; a short or missing
            /// counter entry gives 0.
            /// </summary>
            public void FromOSD(OSDMap _map)
            {
                OSD tmp;
                if(_map.TryGetValue("GenCounter", out tmp))
                { byte[] b = tmp.AsBinary(); GenCounter = (b != null && b.Length >= 4) ? Utils.BytesToUInt(b) : 0; }
                if(_map.TryGetValue("VerticalAngle", out tmp))
                    VerticalAngle = (float)tmp.AsReal();
            }internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                string formatted;
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".GenCounter", GenCounter, out formatted))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "GenCounter", GenCounter, "uint");
                else
                    _result.AppendLine(formatted);
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".VerticalAngle", VerticalAngle, out formatted))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "VerticalAngle", VerticalAngle, "float");
                else
                    _result.AppendLine(formatted);
            }
        }
        /// <summary>
        /// Adds both block sizes to a base of 10, so with both blocks present the result is 10 + 36
        /// + 8 = 54; a null block adds nothing.
        /// </summary>
        public override int Length
        {
            get
            {
                int length = 10;
                if (AgentData != null) { length += AgentData.Length; }
if (FOVBlock != null) { length += FOVBlock.Length; }
                return length;
            }
        }

        /// <summary>
        /// Both blocks are public and may be set to null; byte output then skips that block and OSD
        /// export writes an empty map in its place.
        /// </summary>
        public AgentDataBlock AgentData;
public FOVBlockBlock FOVBlock;

        
        /// <summary>
        /// Presets the header for this message type: low frequency, ID 82, reliable, not zerocoded;
        /// both blocks start with default field values.
        /// </summary>
        public AgentFOVPacket()
        {
            HasVariableBlocks = false;
            Type = PacketType.AgentFOV;
            Header = new Header();
            Header.Frequency = PacketFrequency.Low;
            Header.ID = 82;
            Header.Reliable = true;
            Header.Zerocoded = false;
            AgentData = new AgentDataBlock();
FOVBlock = new FOVBlockBlock();
        }
                
        /// <summary>
        /// Reads header and blocks from i; packetEnd starts at the array's last index and no zero
        /// buffer is passed, so a zerocoded header is not expanded on this path.
        /// </summary>
        public AgentFOVPacket(byte[] bytes, ref int i) : this()
        { 
            int packetEnd = bytes.Length - 1;
            FromBytes(bytes, ref i, ref packetEnd, null);
        }

        /// <summary>
        /// For a header parsed elsewhere; i must already point past that header.
        /// </summary>
        public AgentFOVPacket(Header head, byte[] bytes, ref int i) : this()
        { 
            int packetEnd = bytes.Length - 1;
            FromBytes(head, bytes, ref i, ref packetEnd);
        }

        /// <summary>
        /// The header is read first because its Zerocoded flag decides whether the blocks come from
        /// bytes or from zeroBuffer. ZeroDecode expands the data into zeroBuffer and returns a
        /// length, from which packetEnd is set to the last valid index; i is not changed and serves
        /// as the offset into the new buffer.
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
if (FOVBlock == null) { FOVBlock = new FOVBlockBlock(); }
            FOVBlock.FromBytes(bytes, ref i);
        }
        
        /// <summary>
        /// Adopts the given header object as it is and reads both blocks from i; this path does no
        /// zero decoding and does not use packetEnd.
        /// </summary>
        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            Header = header;            
            if (AgentData == null) { AgentData = new AgentDataBlock(); }
            AgentData.FromBytes(bytes, ref i);
if (FOVBlock == null) { FOVBlock = new FOVBlockBlock(); }
            FOVBlock.FromBytes(bytes, ref i);
        }

        /// <summary>
        /// Sizes the array exactly: base, blocks and, when acks are pending, 4 bytes per ack plus
        /// one more byte. Two acks on a full packet give 54 + 2*4 + 1 = 63 bytes, with the acks
        /// written after the blocks.
        /// </summary>
        public override byte[] ToBytes()
        {
            int length = 10;
            if (AgentData != null) { length += AgentData.Length; }
if (FOVBlock != null) { length += FOVBlock.Length; }
            if (Header.AckList != null && Header.AckList.Length > 0)
            {
                length += (Header.AckList.Length * 4) + 1;
            }

            byte[] bytes = new byte[length];
            int i = 0;
            Header.ToBytes(bytes, ref i);
            if (AgentData != null) { AgentData.ToBytes(bytes, ref i); }
if (FOVBlock != null) { FOVBlock.ToBytes(bytes, ref i); }
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        /// <summary>
        /// The message is never split, so the single array from ToBytes is the only element.
        /// </summary>
        public override byte[][] ToBytesMultiple()
        {
            return new byte[][] { ToBytes() };
        }

        public override bool UsesBufferPooling => true;

        /// <summary>
        /// Same layout and size rule as ToBytes, but the array is leased from the pool, and the
        /// computed length is reported through size before any bytes are written.
        /// </summary>
        public override byte[] ToBytes(LibreMetaverse.Interfaces.IByteBufferPool pool, ref int size)
        {
            int length = 10;
            if (AgentData != null) { length += AgentData.Length; }
if (FOVBlock != null) { length += FOVBlock.Length; }
            if (Header.AckList != null && Header.AckList.Length > 0)
            {
                length += (Header.AckList.Length * 4) + 1;
            }
            size = length;
            byte[] bytes = pool.LeaseBytes(length);
            int i = 0;
            Header.ToBytes(bytes, ref i);
            if (AgentData != null) { AgentData.ToBytes(bytes, ref i); }
if (FOVBlock != null) { FOVBlock.ToBytes(bytes, ref i); }
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        /// <summary>
        /// Does not lease from the pool: it calls the unpooled ToBytesMultiple and reports each
        /// array's full length in sizes.
        /// </summary>
        public override byte[][] ToBytesMultiple(LibreMetaverse.Interfaces.IByteBufferPool pool, out int[] sizes)
        {
            byte[][] arr = ToBytesMultiple();
            sizes = new int[arr.Length];
            for (int k = 0; k < arr.Length; k++) sizes[k] = arr[k].Length;
            return arr;
        }

        /// <summary>
        /// Wraps each block in a one-element OSD array under the block's name, the form
        /// PacketFromOSD reads back.
        /// </summary>
        public override OSDMap PacketToOSD()
        {
            OSDMap returnmap = new OSDMap();
            OSDArray AgentDataArray = new OSDArray(1);
            AgentDataArray.Add(AgentData != null ? AgentData.ToOSD() : new OSDMap());
            returnmap["AgentData"] = AgentDataArray;
OSDArray FOVBlockArray = new OSDArray(1);
            FOVBlockArray.Add(FOVBlock != null ? FOVBlock.ToOSD() : new OSDMap());
            returnmap["FOVBlock"] = FOVBlockArray;
            return returnmap;
        }

        /// <summary>
        /// A block is updated only when its key holds an array whose first element is a map; a
        /// missing key, another OSD type or an empty array leaves that block as it was, and a null
        /// block is created before being filled.
        /// </summary>
        public override void PacketFromOSD(OSDMap _body)
        {
            OSD tmp;
            if(_body.TryGetValue("AgentData", out tmp))
            { if(tmp is OSDArray AgentDataArray) { if(AgentDataArray.Count > 0) { if(AgentDataArray[0] is OSDMap AgentDataMap) { if (AgentData == null) { AgentData = new AgentDataBlock(); } AgentData.FromOSD(AgentDataMap); } } } }
if(_body.TryGetValue("FOVBlock", out tmp))
            { if(tmp is OSDArray FOVBlockArray) { if(FOVBlockArray.Count > 0) { if(FOVBlockArray[0] is OSDMap FOVBlockMap) { if (FOVBlock == null) { FOVBlock = new FOVBlockBlock(); } FOVBlock.FromOSD(FOVBlockMap); } } } }
        }

        /// <summary>
        /// Writes a heading per block and passes the packet type name on as the prefix of the
        /// special-decode keys; a null block keeps its heading but adds no field lines.
        /// </summary>
        internal override void DecodePayload(ref StringBuilder _result)
        {
            string pktName = Type.ToString();
            _result.AppendFormat("{0,30}\n", "-- AgentData --");
            if (AgentData != null) AgentData.DecodeBlock(pktName, "AgentData", ref _result);
            _result.AppendFormat("{0,30}\n", "-- FOVBlock --");
            if (FOVBlock != null) FOVBlock.DecodeBlock(pktName, "FOVBlock", ref _result);
        }
    }
}
