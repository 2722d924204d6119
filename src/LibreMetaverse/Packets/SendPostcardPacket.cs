/*
 * Converts a postcard-style message between wire bytes, an OSD map and a readable dump. Its one
 * AgentDataBlock holds three UUIDs, a double-precision global position, five length-prefixed byte
 * strings and two flags. The outer packet handles the header, acknowledgements and the OSD
 * wrapper, and passes field work to the block. Buffer sizes come from Length before any write, so
 * Length, FromBytes and ToBytes must keep the same field order and prefix widths. Parsing reads
 * the header, may switch to a zero-decoded buffer, then reads the block from the current index.
 */
using System;
using LibreMetaverse.Interfaces;
using LibreMetaverse.StructuredData;

namespace LibreMetaverse.Packets
{
    public sealed class SendPostcardPacket : Packet
    {
        /// <summary>
        /// The only block. Parse and OSD paths recreate it when null, and serializers skip it when
        /// null, leaving only the header.
        /// </summary>
        public AgentDataBlock AgentData;

        /// <summary>
        /// Fixed 10 header bytes plus the block's variable length; acknowledgements are excluded
        /// here and added in ToBytes.
        /// </summary>
        public override int Length
        {
            get
            {
                int length = 10;
                if (AgentData != null) { length += AgentData.Length; }
                return length;
            }
        }

        /// <summary>
        /// Header defaults for this message are low frequency, ID 412, reliable and not zero-coded;
        /// parsing may replace or overwrite them.
        /// </summary>
        public SendPostcardPacket()
        {
            HasVariableBlocks = false;
            Type = PacketType.SendPostcard;
            this.Header = new Header();
            this.Header.Frequency = PacketFrequency.Low;
            this.Header.ID = 412;
            this.Header.Reliable = true;
            this.Header.Zerocoded = false;
            AgentData = new AgentDataBlock();
        }

        /// <summary>
        /// The whole array is treated as one packet ending at its last index, and no zero buffer is
        /// passed, so this path does no zero-decoding.
        /// </summary>
        public SendPostcardPacket(byte[] bytes, ref int i) : this()
        {
            int packetEnd = bytes.Length - 1;
            FromBytes(bytes, ref i, ref packetEnd, null);
        }

        /// <summary>
        /// The header is already parsed by the caller, so i must point at the first block byte.
        /// </summary>
        public SendPostcardPacket(Header head, byte[] bytes, ref int i) : this()
        {
            int packetEnd = bytes.Length - 1;
            FromBytes(head, bytes, ref i, ref packetEnd);
        }

        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
        {
            this.Header.FromBytes(bytes, ref i, ref packetEnd);
            // For a zero-coded header with a scratch buffer, the payload is expanded into
            // zeroBuffer and the block is read from there at the same index i; packetEnd becomes
            // the last decoded index.
            if (this.Header.Zerocoded && zeroBuffer != null)
            {
                packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;
                bytes = zeroBuffer;
            }
            if (AgentData == null) { AgentData = new AgentDataBlock(); }
            AgentData.FromBytes(bytes, ref i);
        }

        /// <summary>
        /// Takes the header object as given and reads no header bytes, so i must already be past
        /// it.
        /// </summary>
        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            this.Header = header;
            if (AgentData == null) { AgentData = new AgentDataBlock(); }
            AgentData.FromBytes(bytes, ref i);
        }

        public override byte[] ToBytes()
        {
            // The total is fixed before allocating. For example, a 5-byte To, other strings null,
            // a 300-byte Msg and two acks give 10 + 385 + (2 × 4 + 1) = 404 bytes.
            int length = 10;
            if (AgentData != null) { length += AgentData.Length; }
            if (this.Header.AckList != null && this.Header.AckList.Length > 0) { length += this.Header.AckList.Length * 4 + 1; }
            byte[] bytes = new byte[length];
            int i = 0;
            this.Header.ToBytes(bytes, ref i);
            if (AgentData != null) { AgentData.ToBytes(bytes, ref i); }
            // Acknowledgements are appended after the block, each 4 bytes plus one count byte.
            if (this.Header.AckList != null && this.Header.AckList.Length > 0) { this.Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        /// <summary>
        /// The message is never split, so the array has exactly one element.
        /// </summary>
        public override byte[][] ToBytesMultiple()
        {
            return new byte[][] { ToBytes() };
        }

        public override bool UsesBufferPooling => true;

        /// <summary>
        /// Same layout as ToBytes but into a leased buffer; size carries the number of bytes
        /// written.
        /// </summary>
        public override byte[] ToBytes(IByteBufferPool pool, ref int size)
        {
            int length = 10;
            if (AgentData != null) { length += AgentData.Length; }
            if (this.Header.AckList != null && this.Header.AckList.Length > 0) { length += this.Header.AckList.Length * 4 + 1; }
            size = length;
            byte[] bytes = pool.LeaseBytes(length);
            int i = 0;
            this.Header.ToBytes(bytes, ref i);
            if (AgentData != null) { AgentData.ToBytes(bytes, ref i); }
            if (this.Header.AckList != null && this.Header.AckList.Length > 0) { this.Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        /// <summary>
        /// Delegates to the unpooled ToBytesMultiple, so the pool goes unused and each size equals
        /// its array's length.
        /// </summary>
        public override byte[][] ToBytesMultiple(IByteBufferPool pool, out int[] sizes)
        {
            var parts = ToBytesMultiple();
            sizes = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++) { sizes[i] = parts[i].Length; }
            return parts;
        }

        /// <summary>
        /// A null block becomes an empty map, so the "AgentData" key is always present as a
        /// one-element array.
        /// </summary>
        public override OSDMap PacketToOSD()
        {
            OSDMap body = new OSDMap();
            var __sendpostcardpacket_agentdata_arr = new OSDArray(1);
            __sendpostcardpacket_agentdata_arr.Add(AgentData != null ? AgentData.ToOSD() : new OSDMap());
            body["AgentData"] = __sendpostcardpacket_agentdata_arr;
            return body;
        }

        /// <summary>
        /// Reads only the first element and only when it is a map; any other shape leaves AgentData
        /// as it was.
        /// </summary>
        public override void PacketFromOSD(OSDMap _body)
        {
            OSD __sendpostcardpacket_agentdata_raw;
            if (_body.TryGetValue("AgentData", out __sendpostcardpacket_agentdata_raw))
            {
                if (__sendpostcardpacket_agentdata_raw is OSDArray __sendpostcardpacket_agentdata_arr && __sendpostcardpacket_agentdata_arr.Count > 0)
                {
                    if (__sendpostcardpacket_agentdata_arr[0] is OSDMap __sendpostcardpacket_agentdata_0)
                    {
                        if (AgentData == null) { AgentData = new AgentDataBlock(); }
                        AgentData.FromOSD(__sendpostcardpacket_agentdata_0);
                    }
                }
            }
        }

        /// <summary>
        /// Writes a heading right-aligned to 30 characters, then the block's fields keyed by the
        /// packet type name.
        /// </summary>
        internal override void DecodePayload(ref System.Text.StringBuilder _result)
        {
            string pktName = Type.ToString();
            _result.AppendFormat("{0,30}\n", "-- AgentData --");
            if (AgentData != null) { AgentData.DecodeBlock(pktName, "AgentData", ref _result); }
        }

        /// <summary>
        /// Wire order: AgentID, SessionID and AssetID at 16 bytes each, PosGlobal at 24, To, From,
        /// Name and Subject with 1-byte length prefixes, Msg with a 2-byte prefix, then
        /// AllowPublish and MaturePublish at one byte each.
        /// </summary>
        public sealed class AgentDataBlock : PacketBlock
        {
            public UUID AgentID;
            public UUID SessionID;
            public UUID AssetID;
            public Vector3d PosGlobal;
            /// <summary>
            /// Held as raw byte arrays without their length prefixes; the prefix is rebuilt from
            /// the array length on write.
            /// </summary>
            public byte[] To;
            public byte[] From;
            public byte[] Name;
            public byte[] Subject;
            public byte[] Msg;
            public bool AllowPublish;
            public bool MaturePublish;

            /// <summary>
            /// The fixed 74 bytes are three 16-byte UUIDs, the 24-byte position and two flag bytes.
            /// Each string adds its prefix (1 byte, or 2 for Msg) even when null, plus its content,
            /// so with all strings null the length is 74 + 4 + 2 = 80.
            /// </summary>
            public override int Length
            {
                get
                {
                    int length = 74;
                    length++; if (To != null) { length += To.Length; }
                    length++; if (From != null) { length += From.Length; }
                    length++; if (Name != null) { length += Name.Length; }
                    length++; if (Subject != null) { length += Subject.Length; }
                    length += 2; if (Msg != null) { length += Msg.Length; }
                    return length;
                }
            }

            public AgentDataBlock()
            {
            }

            public AgentDataBlock(byte[] bytes, ref int i)
            {
                FromBytes(bytes, ref i);
            }

            /// <summary>
            /// Any exception from a short array is rethrown as MalformedDataException, by which
            /// time i may be partly advanced and earlier fields already overwritten.
            /// </summary>
            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    AgentID = new UUID(bytes, i); i += 16;
                    SessionID = new UUID(bytes, i); i += 16;
                    AssetID = new UUID(bytes, i); i += 16;
                    PosGlobal.FromBytes(bytes, i); i += 24;
                    {
                        // A single prefix byte limits each of these strings to 0–255 bytes. A zero
                        // prefix yields an empty array rather than null, so after a successful
                        // parse these fields are not null.
                        int length = bytes[i++];
                        if (length > 0)
                        {
                            To = new byte[length];
                            Buffer.BlockCopy(bytes, i, To, 0, length); i += length;
                        }
                        else
                        {
                            To = Array.Empty<byte>();
                        }
                    }
                    {
                        int length = bytes[i++];
                        if (length > 0)
                        {
                            From = new byte[length];
                            Buffer.BlockCopy(bytes, i, From, 0, length); i += length;
                        }
                        else
                        {
                            From = Array.Empty<byte>();
                        }
                    }
                    {
                        int length = bytes[i++];
                        if (length > 0)
                        {
                            Name = new byte[length];
                            Buffer.BlockCopy(bytes, i, Name, 0, length); i += length;
                        }
                        else
                        {
                            Name = Array.Empty<byte>();
                        }
                    }
                    {
                        int length = bytes[i++];
                        if (length > 0)
                        {
                            Subject = new byte[length];
                            Buffer.BlockCopy(bytes, i, Subject, 0, length); i += length;
                        }
                        else
                        {
                            Subject = Array.Empty<byte>();
                        }
                    }
                    {
                        // Msg's prefix is two bytes, low byte first, so 2C 01 gives 44 + (1 << 8)
                        // = 300, allowing up to 65535 bytes.
                        int length = bytes[i++] + (bytes[i++] << 8);
                        if (length > 0)
                        {
                            Msg = new byte[length];
                            Buffer.BlockCopy(bytes, i, Msg, 0, length); i += length;
                        }
                        else
                        {
                            Msg = Array.Empty<byte>();
                        }
                    }
                    // Any non-zero byte reads as true.
                    AllowPublish = (bytes[i++] != 0);
                    MaturePublish = (bytes[i++] != 0);
                }
                catch (Exception)
                {
                    throw new MalformedDataException();
                }
            }

            /// <summary>
            /// Fields are written in the same order FromBytes reads them, with a room check naming
            /// the field before each write.
            /// </summary>
            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "AgentID");
                AgentID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "SessionID");
                SessionID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "AssetID");
                AssetID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 24, "PosGlobal");
                PosGlobal.ToBytes(bytes, i); i += 24;
                // A null string is written as a zero length prefix with no content, which
                // FromBytes reads back as an empty array.
                if (To != null)
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1 + To.Length, "To");
                    bytes[i++] = (byte)To.Length;
                    Buffer.BlockCopy(To, 0, bytes, i, To.Length); i += To.Length;
                }
                else
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1, "To");
                    bytes[i++] = 0;
                }
                if (From != null)
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1 + From.Length, "From");
                    bytes[i++] = (byte)From.Length;
                    Buffer.BlockCopy(From, 0, bytes, i, From.Length); i += From.Length;
                }
                else
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1, "From");
                    bytes[i++] = 0;
                }
                if (Name != null)
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1 + Name.Length, "Name");
                    bytes[i++] = (byte)Name.Length;
                    Buffer.BlockCopy(Name, 0, bytes, i, Name.Length); i += Name.Length;
                }
                else
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1, "Name");
                    bytes[i++] = 0;
                }
                if (Subject != null)
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1 + Subject.Length, "Subject");
                    bytes[i++] = (byte)Subject.Length;
                    Buffer.BlockCopy(Subject, 0, bytes, i, Subject.Length); i += Subject.Length;
                }
                else
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1, "Subject");
                    bytes[i++] = 0;
                }
                if (Msg != null)
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 2 + Msg.Length, "Msg");
                    // The length is split low byte first, so 300 gives 44 then 1, matching how
                    // FromBytes rebuilds it.
                    bytes[i++] = (byte)(Msg.Length % 256);
                    bytes[i++] = (byte)((Msg.Length >> 8) % 256);
                    Buffer.BlockCopy(Msg, 0, bytes, i, Msg.Length); i += Msg.Length;
                }
                else
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 2, "Msg");
                    bytes[i++] = 0;
                    bytes[i++] = 0;
                }
                // Flags are written as exactly 1 or 0.
                bytes[i++] = (byte)((AllowPublish == false) ? 0 : 1);
                bytes[i++] = (byte)((MaturePublish == false) ? 0 : 1);
            }

            /// <summary>
            /// Null strings are stored as empty binary, so a round trip through OSD turns null into
            /// an empty array.
            /// </summary>
            public OSDMap ToOSD()
            {
                return new OSDMap
                {
                    ["AgentID"] = OSD.FromUUID(AgentID),
                    ["SessionID"] = OSD.FromUUID(SessionID),
                    ["AssetID"] = OSD.FromUUID(AssetID),
                    ["PosGlobal"] = OSD.FromVector3d(PosGlobal),
                    ["To"] = To != null ? OSD.FromBinary(To) : OSD.FromBinary(Array.Empty<byte>()),
                    ["From"] = From != null ? OSD.FromBinary(From) : OSD.FromBinary(Array.Empty<byte>()),
                    ["Name"] = Name != null ? OSD.FromBinary(Name) : OSD.FromBinary(Array.Empty<byte>()),
                    ["Subject"] = Subject != null ? OSD.FromBinary(Subject) : OSD.FromBinary(Array.Empty<byte>()),
                    ["Msg"] = Msg != null ? OSD.FromBinary(Msg) : OSD.FromBinary(Array.Empty<byte>()),
                    ["AllowPublish"] = OSD.FromBoolean(AllowPublish),
                    ["MaturePublish"] = OSD.FromBoolean(MaturePublish)
                };
            }

            /// <summary>
            /// Absent keys leave fields unchanged. String fields accept an OSD string, converted
            /// with Utils.StringToBytes, or binary, where a null result becomes an empty array.
            /// </summary>
            public void FromOSD(OSDMap _map)
            {
                OSD __agentdatablock_agentid_raw;
                if (_map.TryGetValue("AgentID", out __agentdatablock_agentid_raw))
                {
                    AgentID = __agentdatablock_agentid_raw.AsUUID();
                }
                OSD __agentdatablock_sessionid_raw;
                if (_map.TryGetValue("SessionID", out __agentdatablock_sessionid_raw))
                {
                    SessionID = __agentdatablock_sessionid_raw.AsUUID();
                }
                OSD __agentdatablock_assetid_raw;
                if (_map.TryGetValue("AssetID", out __agentdatablock_assetid_raw))
                {
                    AssetID = __agentdatablock_assetid_raw.AsUUID();
                }
                OSD __agentdatablock_posglobal_raw;
                if (_map.TryGetValue("PosGlobal", out __agentdatablock_posglobal_raw))
                {
                    PosGlobal = __agentdatablock_posglobal_raw.AsVector3d();
                }
                OSD __agentdatablock_to_raw;
                if (_map.TryGetValue("To", out __agentdatablock_to_raw))
                {
                    To = __agentdatablock_to_raw.Type == OSDType.String ? Utils.StringToBytes(__agentdatablock_to_raw.AsString()) : (__agentdatablock_to_raw.AsBinary() ?? Array.Empty<byte>());
                }
                OSD __agentdatablock_from_raw;
                if (_map.TryGetValue("From", out __agentdatablock_from_raw))
                {
                    From = __agentdatablock_from_raw.Type == OSDType.String ? Utils.StringToBytes(__agentdatablock_from_raw.AsString()) : (__agentdatablock_from_raw.AsBinary() ?? Array.Empty<byte>());
                }
                OSD __agentdatablock_name_raw;
                if (_map.TryGetValue("Name", out __agentdatablock_name_raw))
                {
                    Name = __agentdatablock_name_raw.Type == OSDType.String ? Utils.StringToBytes(__agentdatablock_name_raw.AsString()) : (__agentdatablock_name_raw.AsBinary() ?? Array.Empty<byte>());
                }
                OSD __agentdatablock_subject_raw;
                if (_map.TryGetValue("Subject", out __agentdatablock_subject_raw))
                {
                    Subject = __agentdatablock_subject_raw.Type == OSDType.String ? Utils.StringToBytes(__agentdatablock_subject_raw.AsString()) : (__agentdatablock_subject_raw.AsBinary() ?? Array.Empty<byte>());
                }
                OSD __agentdatablock_msg_raw;
                if (_map.TryGetValue("Msg", out __agentdatablock_msg_raw))
                {
                    Msg = __agentdatablock_msg_raw.Type == OSDType.String ? Utils.StringToBytes(__agentdatablock_msg_raw.AsString()) : (__agentdatablock_msg_raw.AsBinary() ?? Array.Empty<byte>());
                }
                OSD __agentdatablock_allowpublish_raw;
                if (_map.TryGetValue("AllowPublish", out __agentdatablock_allowpublish_raw))
                {
                    AllowPublish = __agentdatablock_allowpublish_raw.AsBoolean();
                }
                OSD __agentdatablock_maturepublish_raw;
                if (_map.TryGetValue("MaturePublish", out __agentdatablock_maturepublish_raw))
                {
                    MaturePublish = __agentdatablock_maturepublish_raw.AsBoolean();
                }
            }

            /// <summary>
            /// Byte-string fields are shown as text through Utils.BytesToString, with null treated
            /// as empty, and other fields print their values directly. Whenever TrySpecialDecode
            /// succeeds for a "Packet.Block.Field" key, its output line is used instead of the
            /// default one.
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref System.Text.StringBuilder _result)
            {
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".AgentID", AgentID, out var __agentid_decoded)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "AgentID", AgentID, "UUID"); }
                else { _result.AppendLine(__agentid_decoded); }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".SessionID", SessionID, out var __sessionid_decoded)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SessionID", SessionID, "UUID"); }
                else { _result.AppendLine(__sessionid_decoded); }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".AssetID", AssetID, out var __assetid_decoded)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "AssetID", AssetID, "UUID"); }
                else { _result.AppendLine(__assetid_decoded); }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".PosGlobal", PosGlobal, out var __posglobal_decoded)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "PosGlobal", PosGlobal, "Vector3d"); }
                else { _result.AppendLine(__posglobal_decoded); }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".To", To, out var __to_decoded)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "To", Utils.BytesToString(To ?? Array.Empty<byte>()), "String"); }
                else { _result.AppendLine(__to_decoded); }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".From", From, out var __from_decoded)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "From", Utils.BytesToString(From ?? Array.Empty<byte>()), "String"); }
                else { _result.AppendLine(__from_decoded); }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".Name", Name, out var __name_decoded)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Name", Utils.BytesToString(Name ?? Array.Empty<byte>()), "String"); }
                else { _result.AppendLine(__name_decoded); }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".Subject", Subject, out var __subject_decoded)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Subject", Utils.BytesToString(Subject ?? Array.Empty<byte>()), "String"); }
                else { _result.AppendLine(__subject_decoded); }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".Msg", Msg, out var __msg_decoded)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Msg", Utils.BytesToString(Msg ?? Array.Empty<byte>()), "String"); }
                else { _result.AppendLine(__msg_decoded); }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".AllowPublish", AllowPublish, out var __allowpublish_decoded)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "AllowPublish", AllowPublish, "bool"); }
                else { _result.AppendLine(__allowpublish_decoded); }
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".MaturePublish", MaturePublish, out var __maturepublish_decoded)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "MaturePublish", MaturePublish, "bool"); }
                else { _result.AppendLine(__maturepublish_decoded); }
            }
        }
    }
}
