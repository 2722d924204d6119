/*
 * Holds a fixed-size request message whose single QueryDataBlock carries four UUIDs, and moves it
 * between binary packets, OSD maps and a text dump. Parsing reads the header, zero-decodes the
 * rest into a caller buffer when both the header flag and the buffer allow it, then fills the
 * block. Serializing computes the size from a base of 10, the 64-byte block and any acks, and
 * writes the header, the block and the acks in that order into a new or pooled array. PacketToOSD
 * and PacketFromOSD pass the block as the first entry of a "QueryData" array, and DecodePayload
 * prints each field unless PacketDecoder supplies its own text.
 */
using System.Text;
using LibreMetaverse.StructuredData;
using LibreMetaverse;

namespace LibreMetaverse.Packets
{
    public sealed class RequestInventoryAssetPacket : Packet
    {
        /// <summary>
        /// The one fixed block of the packet; the constructors create it, the readers rebuild it if
        /// it was nulled, and the writers skip it when it is null.
        /// </summary>
        public QueryDataBlock QueryData;
        public override int Length
        {
            get
            {
                // A base of 10 plus the block's 64 bytes gives 74; this figure leaves out acks,
                // which only ToBytes adds.
                int length = 10;
                if (this.QueryData != null) { length += this.QueryData.Length; }
                return length;
            }
        }

        public RequestInventoryAssetPacket()
        {
            // With only fixed blocks, the packet always fits in one buffer and ToBytesMultiple
            // never splits it.
            this.HasVariableBlocks = false;
            this.Type = PacketType.RequestInventoryAsset;
            this.Header = new Header();
            this.Header.Frequency = PacketFrequency.Low;
            this.Header.ID = 282;
            this.Header.Reliable = true;
            // The packet is built as not zero-coded, and nothing below zero-encodes on output.
            this.Header.Zerocoded = false;
            this.QueryData = new QueryDataBlock();

        }

        public RequestInventoryAssetPacket(byte[] bytes, ref int i) : this()
        {
            // packetEnd starts as the last valid index, so a 74-byte array yields 73; passing null
            // for zeroBuffer turns off zero-decoding on this path.
            int packetEnd = bytes.Length - 1;
            FromBytes(bytes, ref i, ref packetEnd, null);
        }

        public RequestInventoryAssetPacket(Header head, byte[] bytes, ref int i) : this()
        {
            // Used when the header has already been parsed elsewhere, so i must point at the first
            // byte of QueryID.
            int packetEnd = bytes.Length - 1;
            FromBytes(head, bytes, ref i, ref packetEnd);
        }

        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
        {
            this.Header.FromBytes(bytes, ref i, ref packetEnd);
            // Both a zero-coded header and a non-null scratch buffer are needed; with either
            // missing, the block is read straight from the input.
            if (this.Header.Zerocoded && zeroBuffer != null)
            {
                // The decoded data replaces the input: ZeroDecode takes packetEnd + 1 as a length,
                // its result is turned back into a last index, and bytes is rebound to zeroBuffer
                // while i keeps its offset.
                packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer);
                packetEnd -= 1;
                bytes = zeroBuffer;
            }
            // A block set to null by a caller is rebuilt first, so the block read below has a
            // target.
            if (this.QueryData == null)
            {
                this.QueryData = new QueryDataBlock();
            }
            // Consumes 64 bytes, four UUIDs of 16 each, and leaves i right after ItemID.
            this.QueryData.FromBytes(bytes, ref i);

        }

        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            // The given header object is stored as it is, replacing the one from the constructor;
            // packetEnd goes unused and no zero-decoding is tried.
            this.Header = header;
            if (this.QueryData == null)
            {
                this.QueryData = new QueryDataBlock();
            }
            this.QueryData.FromBytes(bytes, ref i);

        }




        public override byte[] ToBytes()
        {
            int length = 10;
            if (this.QueryData != null) { length += this.QueryData.Length; }
            // Each ack adds four bytes, plus one byte for the ack section: three acks make 74 +
            // 3*4 + 1 = 87.
            if (this.Header.AckList != null && this.Header.AckList.Length > 0) { length += this.Header.AckList.Length * 4 + 1; }
            byte[] bytes = new byte[length];
            int i = 0;
            // The write order is the header, then QueryData, then the acks, with the shared index
            // i moving forward after each step.
            this.Header.ToBytes(bytes, ref i);
            if (this.QueryData != null)
            {
                this.QueryData.ToBytes(bytes, ref i);
            }
            if (this.Header.AckList != null && this.Header.AckList.Length > 0)
            {
                this.Header.AcksToBytes(bytes, ref i);
            }
            return bytes;
        }

        public override byte[][] ToBytesMultiple()
        {
            // One packet in, one array out; nothing is split.
            return new byte[][] { ToBytes() };
        }
        public override bool UsesBufferPooling => true;

        public override byte[] ToBytes(LibreMetaverse.Interfaces.IByteBufferPool pool, ref int size)
        {
            int length = 10;
            if (this.QueryData != null) { length += this.QueryData.Length; }
            if (this.Header.AckList != null && this.Header.AckList.Length > 0) { length += this.Header.AckList.Length * 4 + 1; }
            // size is set before leasing so the caller knows how many bytes are valid, and it
            // should not rely on the leased array's Length.
            size = length;
            // The leased buffer belongs to the pool, so returning it there is left to whoever
            // receives it.
            byte[] bytes = pool.LeaseBytes(length);
            int i = 0;
            this.Header.ToBytes(bytes, ref i);
            if (this.QueryData != null)
            {
                this.QueryData.ToBytes(bytes, ref i);
            }
            if (this.Header.AckList != null && this.Header.AckList.Length > 0)
            {
                this.Header.AcksToBytes(bytes, ref i);
            }
            return bytes;
        }

        public override byte[][] ToBytesMultiple(LibreMetaverse.Interfaces.IByteBufferPool pool, out int[] sizes)
        {
            // This overload ignores the pool: it builds a fresh array through the plain ToBytes
            // and reports that array's full length as its size.
            var arr = ToBytesMultiple();
            sizes = new int[arr.Length];
            for (int k = 0; k < arr.Length; k++) { sizes[k] = arr[k].Length; }
            return arr;
        }




        public override OSDMap PacketToOSD()
        {
            OSDMap body = new OSDMap();
            OSDArray QueryDataArray = new OSDArray(1);
            // An empty map stands in for a null block, so the "QueryData" array always holds one
            // entry.
            QueryDataArray.Add(this.QueryData != null ? this.QueryData.ToOSD() : new OSDMap());
            body["QueryData"] = QueryDataArray;
            return body;
        }

        public override void PacketFromOSD(OSDMap _body)
        {
            OSD tmp;
            if (_body.TryGetValue("QueryData", out tmp))
            {
                {
                    OSDArray array = tmp as OSDArray;
                    // Only entry zero is used, and any other shape, such as a missing array, an
                    // empty array or a first entry that is not a map, is ignored without error and
                    // changes nothing.
                    if (array != null && array.Count > 0 && array[0] is OSDMap)
                    {
                        if (this.QueryData == null)
                        {
                            this.QueryData = new QueryDataBlock();
                        }
                        this.QueryData.FromOSD((OSDMap)array[0]);
                    }
                }
            }
        }

        internal override void DecodePayload(ref StringBuilder _result)
        {
            string _pktName = this.Type.ToString();

            // The heading is written even with no block, so the dump shows the section even when
            // it is empty.
            _result.AppendFormat("{0,30}\n", "-- QueryData --");
            if (this.QueryData != null)
            {
                this.QueryData.DecodeBlock(_pktName, "QueryData", ref _result);
            }

        }



        /// <summary>
        /// The wire layout is QueryID, AgentID, OwnerID and ItemID, each a 16-byte UUID, 64 bytes
        /// in all.
        /// </summary>
        public sealed class QueryDataBlock : PacketBlock
        {

            public UUID QueryID;
            public UUID AgentID;
            public UUID OwnerID;
            public UUID ItemID;

            public override int Length
            {
                get
                {
                    return 64;
                }
            }




            public QueryDataBlock() { }
            public QueryDataBlock(byte[] bytes, ref int i) { FromBytes(bytes, ref i); }
            public override void FromBytes(byte[] bytes, ref int i)
            {
                // An out-of-range read or any other error becomes MalformedDataException; fields
                // read before the failure keep their new values and i is left advanced past them.
                try
                {
                    this.QueryID = new UUID(bytes, i); i += 16;
                    this.AgentID = new UUID(bytes, i); i += 16;
                    this.OwnerID = new UUID(bytes, i); i += 16;
                    this.ItemID = new UUID(bytes, i); i += 16;
                }
                catch (System.Exception)
                {
                    throw new MalformedDataException();
                }
            }

            public override void ToBytes(byte[] bytes, ref int i)
            {
                // Before each 16-byte copy, EnsureRemaining checks that the target buffer still
                // has room from offset i.
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "QueryID"); this.QueryID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "AgentID"); this.AgentID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "OwnerID"); this.OwnerID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "ItemID"); this.ItemID.ToBytes(bytes, i); i += 16;
            }


            public OSDMap ToOSD()
            {
                OSDMap map = new OSDMap();
                map["QueryID"] = OSD.FromUUID(this.QueryID);
                map["AgentID"] = OSD.FromUUID(this.AgentID);
                map["OwnerID"] = OSD.FromUUID(this.OwnerID);
                map["ItemID"] = OSD.FromUUID(this.ItemID);
                return map;
            }

            /// <summary>
            /// Each field changes only if its key is present, so a map naming just ItemID leaves
            /// the other three UUIDs as they were.
            /// </summary>
            public void FromOSD(OSDMap _map)
            {
                OSD tmp;
                if (_map.TryGetValue("QueryID", out tmp))
                {
                    this.QueryID = tmp.AsUUID();
                }
                if (_map.TryGetValue("AgentID", out tmp))
                {
                    this.AgentID = tmp.AsUUID();
                }
                if (_map.TryGetValue("OwnerID", out tmp))
                {
                    this.OwnerID = tmp.AsUUID();
                }
                if (_map.TryGetValue("ItemID", out tmp))
                {
                    this.ItemID = tmp.AsUUID();
                }
            }

            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                string val;
                // Each field's dotted path, such as RequestInventoryAsset.QueryData.QueryID, is
                // offered to PacketDecoder first; when it returns false, a standard line with a
                // 30-column name, a 40-column value and the "UUID" tag is written instead.
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.QueryID", this.QueryID, out val))
                {
                    _result.AppendLine(val);
                }
                else
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "QueryID", this.QueryID, "UUID");
                }
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.AgentID", this.AgentID, out val))
                {
                    _result.AppendLine(val);
                }
                else
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "AgentID", this.AgentID, "UUID");
                }
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.OwnerID", this.OwnerID, out val))
                {
                    _result.AppendLine(val);
                }
                else
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "OwnerID", this.OwnerID, "UUID");
                }
                if (PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.ItemID", this.ItemID, out val))
                {
                    _result.AppendLine(val);
                }
                else
                {
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "ItemID", this.ItemID, "UUID");
                }
            }

        }

    }
}
