/*
 * Encodes and decodes a fixed-layout message made of two blocks, and converts it between three
 * forms: wire bytes, OSD maps and a readable text dump. The first block holds two UUIDs; the
 * second holds three UUIDs, five length-prefixed byte fields and a 32-bit flags value. The
 * constructor fills the header and creates both blocks. FromBytes reads the header, optionally
 * zero-decodes into a caller buffer, then parses AgentData and then PropertiesData through one
 * shared index. ToBytes sizes a buffer from the blocks' Length plus any acks, then writes the
 * header, the blocks and finally the acks, so block order must match on both paths.
 */
using System;

using LibreMetaverse;
using LibreMetaverse.Interfaces;
using LibreMetaverse.StructuredData;

namespace LibreMetaverse.Packets
{
    /// <summary>
    /// Never has variable blocks, so an encoded instance always fits in a single buffer and
    /// ToBytesMultiple never splits it.
    /// </summary>
    public sealed class AvatarPropertiesReplyPacket : Packet
    {
        public override int Length
        {
            get
            {
                // Starts from a fixed base of 10 and adds the Length of each block that is
                // present; unlike ToBytes, ack bytes are not counted. With every text field empty,
                // PropertiesData is 58 and AgentData is 32, so this returns 100.
                int length = 10;
                if (AgentData != null)
                {
                    length += AgentData.Length;
                }
                if (PropertiesData != null)
                {
                    length += PropertiesData.Length;
                }
                return length;
            }
        }
        /// <summary>
        /// Either block may be set to null by a caller; Length and ToBytes then skip it, while
        /// FromBytes and PacketFromOSD create a fresh block before filling it.
        /// </summary>
        public AgentDataBlock AgentData;
        public PropertiesDataBlock PropertiesData;


        /// <summary>
        /// Any new instance can be serialized at once, because the header and both blocks exist;
        /// the block fields keep their default values until filled.
        /// </summary>
        public AvatarPropertiesReplyPacket()
        {
            HasVariableBlocks = false;
            Type = PacketType.AvatarPropertiesReply;
            Header = new Header();
            Header.Frequency = PacketFrequency.Low;
            Header.ID = 171;
            Header.Reliable = true;
            Header.Zerocoded = true;

            AgentData = new AgentDataBlock();
            PropertiesData = new PropertiesDataBlock();
        }

        /// <summary>
        /// packetEnd starts as the last index of the whole array, and a null zeroBuffer means no
        /// zero-decoding happens even when the header is marked zerocoded.
        /// </summary>
        public AvatarPropertiesReplyPacket(byte[] bytes, ref int i) : this()
        {
            int packetEnd = bytes.Length - 1;
            FromBytes(bytes, ref i, ref packetEnd, null);
        }

        /// <summary>
        /// The caller has already parsed the header, so i must point just past it in bytes.
        /// </summary>
        public AvatarPropertiesReplyPacket(Header head, byte[] bytes, ref int i) : this()
        {
            int packetEnd = bytes.Length - 1;
            FromBytes(head, bytes, ref i, ref packetEnd);
        }


        /// <summary>
        /// Reads the header first, because its Zerocoded flag decides whether the rest must be
        /// expanded before the blocks are parsed.
        /// </summary>
        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
        {
            Header.FromBytes(bytes, ref i, ref packetEnd);
            if (Header.Zerocoded && zeroBuffer != null)
            {
                // ZeroDecode expands the packet into zeroBuffer and returns a length; subtracting
                // one keeps packetEnd as an inclusive last index. Rebinding bytes makes the block
                // reads below use the decoded data, while i is not reset, so parsing continues at
                // the same offset.
                packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;
                bytes = zeroBuffer;
            }

            // Blocks are read in the same order ToBytes writes them; a block nulled by a caller is
            // recreated first so the read has a target.
            if (AgentData == null)
            {
                AgentData = new AgentDataBlock();
            }
            AgentData.FromBytes(bytes, ref i);
            if (PropertiesData == null)
            {
                PropertiesData = new PropertiesDataBlock();
            }
            PropertiesData.FromBytes(bytes, ref i);
        }

        /// <summary>
        /// Replaces Header wholesale, so the flags set in the constructor are lost. No
        /// zero-decoding happens here, so bytes must already be decoded, and packetEnd is not used.
        /// </summary>
        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            Header = header;

            if (AgentData == null)
            {
                AgentData = new AgentDataBlock();
            }
            AgentData.FromBytes(bytes, ref i);
            if (PropertiesData == null)
            {
                PropertiesData = new PropertiesDataBlock();
            }
            PropertiesData.FromBytes(bytes, ref i);
        }

        /// <summary>
        /// Builds an exactly sized array. Each ack adds 4 bytes plus one count byte for the list,
        /// so three acks add 13. If a block's Length disagreed with what its ToBytes writes, the
        /// EnsureRemaining checks inside the block would fail.
        /// </summary>
        public override byte[] ToBytes()
        {
            int length = 10;
            if (AgentData != null)
            {
                length += AgentData.Length;
            }
            if (PropertiesData != null)
            {
                length += PropertiesData.Length;
            }
            if (Header.AckList != null && Header.AckList.Length > 0)
            {
                length += Header.AckList.Length * 4 + 1;
            }

            byte[] bytes = new byte[length];
            int i = 0;
            // The header goes first, then the blocks in parse order, and the acks last, after the
            // payload.
            Header.ToBytes(bytes, ref i);
            if (AgentData != null)
            {
                AgentData.ToBytes(bytes, ref i);
            }
            if (PropertiesData != null)
            {
                PropertiesData.ToBytes(bytes, ref i);
            }
            if (Header.AckList != null && Header.AckList.Length > 0)
            {
                Header.AcksToBytes(bytes, ref i);
            }

            return bytes;
        }

        /// <summary>
        /// Encode the current packet as an array of byte arrays that is ready to be sent over the wire
        /// </summary>
        /// <returns>Byte array containing the encoded packet data</returns>
        public override byte[][] ToBytesMultiple()
        {
            // Wraps the single ToBytes result, since this message never needs more than one
            // buffer.
            return new byte[][] { this.ToBytes() };
        }

        // Object pool aware methods
        public override bool UsesBufferPooling => true;

        /// <summary>
        /// Encode the current packet as a byte array ready to be sent over the wire making use of a object pool
        /// </summary>
        /// <returns>Buffer of encoded data</returns>
        public override byte[] ToBytes(IByteBufferPool pool, ref int size)
        {
            // Same sizing as ToBytes, but the buffer is leased from the pool, and size receives
            // the encoded byte count, so callers need not rely on the leased array's Length.
            int length = 10;
            if (AgentData != null)
            {
                length += AgentData.Length;
            }
            if (PropertiesData != null)
            {
                length += PropertiesData.Length;
            }
            if (Header.AckList != null && Header.AckList.Length > 0)
            {
                length += Header.AckList.Length * 4 + 1;
            }

            size = length;
            byte[] data = pool.LeaseBytes(length);

            int i = 0;
            Header.ToBytes(data, ref i);
            if (AgentData != null)
            {
                AgentData.ToBytes(data, ref i);
            }
            if (PropertiesData != null)
            {
                PropertiesData.ToBytes(data, ref i);
            }
            if (Header.AckList != null && Header.AckList.Length > 0)
            {
                Header.AcksToBytes(data, ref i);
            }

            return data;
        }

        /// <summary>
        /// Does not lease from the pool; it builds fresh arrays through ToBytesMultiple and reports
        /// each array's full Length as its size.
        /// </summary>
        public override byte[][] ToBytesMultiple(IByteBufferPool pool, out int[] sizes)
        {
            var encoded = this.ToBytesMultiple();
            sizes = new int[encoded.Length];
            for (int i = 0; i < encoded.Length; ++i)
                sizes[i] = encoded[i].Length;
            return encoded;
        }

        /// <summary>
        /// Each block is wrapped in a one-element array under its block name; a null block becomes
        /// an empty map, so both keys are always present.
        /// </summary>
        public override OSDMap PacketToOSD()
        {
            var _map = new OSDMap();
            var _AgentData = new OSDArray(1);
            _AgentData.Add((AgentData != null) ? AgentData.ToOSD() : new OSDMap());
            _map["AgentData"] = _AgentData;
            var _PropertiesData = new OSDArray(1);
            _PropertiesData.Add((PropertiesData != null) ? PropertiesData.ToOSD() : new OSDMap());
            _map["PropertiesData"] = _PropertiesData;
            return _map;
        }

        /// <summary>
        /// Only the first element of each array is read. A missing key, a non-array value, an empty
        /// array or a first element that is not a map leaves that block unchanged rather than
        /// clearing it.
        /// </summary>
        public override void PacketFromOSD(OSDMap _body)
        {
            OSD _AgentDataOSD;
            if (_body.TryGetValue("AgentData", out _AgentDataOSD))
            {
                var _AgentData = _AgentDataOSD as OSDArray;
                if (_AgentData != null && _AgentData.Count > 0)
                {
                    var block = _AgentData[0] as OSDMap;
                    if (block != null)
                    {
                        if (AgentData == null)
                        {
                            AgentData = new AgentDataBlock();
                        }
                        AgentData.FromOSD(block);
                    }
                }
            }
            OSD _PropertiesDataOSD;
            if (_body.TryGetValue("PropertiesData", out _PropertiesDataOSD))
            {
                var _PropertiesData = _PropertiesDataOSD as OSDArray;
                if (_PropertiesData != null && _PropertiesData.Count > 0)
                {
                    var block = _PropertiesData[0] as OSDMap;
                    if (block != null)
                    {
                        if (PropertiesData == null)
                        {
                            PropertiesData = new PropertiesDataBlock();
                        }
                        PropertiesData.FromOSD(block);
                    }
                }
            }
        }

        /// <summary>
        /// Each block's heading is always written, even when the block is null and no field lines
        /// follow.
        /// </summary>
        internal override void DecodePayload(ref System.Text.StringBuilder _result)
        {
            var _pktName = Type.ToString();
            _result.AppendFormat("{0,30}\n", "-- AgentData --");
            if (AgentData != null)
            {
                AgentData.DecodeBlock(_pktName, "AgentData", ref _result);
            }
            _result.AppendFormat("{0,30}\n", "-- PropertiesData --");
            if (PropertiesData != null)
            {
                PropertiesData.DecodeBlock(_pktName, "PropertiesData", ref _result);
            }
        }
        /// <summary>
        /// Two 16-byte UUIDs in a fixed order, giving a constant 32-byte Length.
        /// </summary>
        public sealed class AgentDataBlock : PacketBlock
        {
            public UUID AgentID;
            public UUID AvatarID;
            public override int Length
            {
                get
                {
                    return 32;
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
            /// Any exception while reading, such as running past the end of bytes, is turned into
            /// MalformedDataException. i has already advanced by 16 if only the second UUID fails.
            /// </summary>
            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    AgentID = new UUID(bytes, i); i += 16;
                    AvatarID = new UUID(bytes, i); i += 16;
                }
                catch (Exception)
                {
                    throw new MalformedDataException();
                }
            }

            /// <summary>
            /// Each EnsureRemaining check runs before the matching write and is given the field
            /// name, so a too-small buffer is caught at that field.
            /// </summary>
            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "AgentID");
                AgentID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "AvatarID");
                AvatarID.ToBytes(bytes, i); i += 16;
            }

            public OSDMap ToOSD()
            {
                return new OSDMap {
                    ["AgentID"] = OSD.FromUUID(AgentID),
                    ["AvatarID"] = OSD.FromUUID(AvatarID),
                };
            }

            /// <summary>
            /// Fields whose key is absent keep their current values, so a partial map updates only
            /// the fields it names.
            /// </summary>
            public void FromOSD(OSDMap _map)
            {
                OSD _tmp;
                if (_map.TryGetValue("AgentID", out _tmp)) { AgentID = _tmp.AsUUID(); }
                if (_map.TryGetValue("AvatarID", out _tmp)) { AvatarID = _tmp.AsUUID(); }
            }

            /// <summary>
            /// For each field, TrySpecialDecode is asked first with a dotted id such as
            /// "AvatarPropertiesReply.AgentData.AgentID"; its text replaces the default line when
            /// it returns true. Otherwise the line has the name right-aligned in 30 characters, the
            /// value left-aligned in 40, and the type in brackets.
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref System.Text.StringBuilder _result)
            {
                {
                    string _special;
                    var _id = $"{_pktName}.{_blockName}.AgentID";
                    if (!PacketDecoder.TrySpecialDecode(_id, AgentID, out _special))
                    {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "AgentID", AgentID, "UUID");
                    }
                    else
                    {
                        _result.AppendLine(_special);
                    }
                }
                {
                    string _special;
                    var _id = $"{_pktName}.{_blockName}.AvatarID";
                    if (!PacketDecoder.TrySpecialDecode(_id, AvatarID, out _special))
                    {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "AvatarID", AvatarID, "UUID");
                    }
                    else
                    {
                        _result.AppendLine(_special);
                    }
                }
            }
        }
        /// <summary>
        /// Wire order is three UUIDs, AboutText with a two-byte length prefix, four fields with
        /// one-byte prefixes, then four bytes of Flags.
        /// </summary>
        public sealed class PropertiesDataBlock : PacketBlock
        {
            public UUID ImageID;
            public UUID FLImageID;
            public UUID PartnerID;
            public byte[] AboutText;
            public byte[] FLAboutText;
            public byte[] BornOn;
            public byte[] ProfileURL;
            public byte[] CharterMember;
            public uint Flags;
            public override int Length
            {
                get
                {
                    // 52 covers the three 16-byte UUIDs plus the four Flags bytes; each prefix
                    // byte is added even when its field is null. With a 300-byte AboutText, a
                    // 10-byte FLAboutText and the rest empty, the result is 52+2+300+1+10+1+1+1 =
                    // 368.
                    int length = 52;
                    length += 2;
                    if (AboutText != null)
                    {
                        length += AboutText.Length;
                    }
                    length += 1;
                    if (FLAboutText != null)
                    {
                        length += FLAboutText.Length;
                    }
                    length += 1;
                    if (BornOn != null)
                    {
                        length += BornOn.Length;
                    }
                    length += 1;
                    if (ProfileURL != null)
                    {
                        length += ProfileURL.Length;
                    }
                    length += 1;
                    if (CharterMember != null)
                    {
                        length += CharterMember.Length;
                    }
                    return length;
                }
            }


            public PropertiesDataBlock()
            {
            }

            public PropertiesDataBlock(byte[] bytes, ref int i)
            {
                FromBytes(bytes, ref i);
            }

            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    ImageID = new UUID(bytes, i); i += 16;
                    FLImageID = new UUID(bytes, i); i += 16;
                    PartnerID = new UUID(bytes, i); i += 16;
                    // The two-byte prefix is little-endian: bytes 44 and 1 give 44 + 1×256 = 300.
                    // A zero length stores an empty array, never null, so a parsed block always
                    // has all five fields set.
                    int varlen = bytes[i++] + (bytes[i++] << 8);
                    if (varlen > 0)
                    {
                        AboutText = new byte[varlen];
                        Buffer.BlockCopy(bytes, i, AboutText, 0, varlen);
                        i += varlen;
                    }
                    else { AboutText = Array.Empty<byte>(); }
                    // The remaining text fields use a single prefix byte, so each holds at most
                    // 255 bytes on the wire.
                    varlen = bytes[i++];
                    if (varlen > 0)
                    {
                        FLAboutText = new byte[varlen];
                        Buffer.BlockCopy(bytes, i, FLAboutText, 0, varlen);
                        i += varlen;
                    }
                    else { FLAboutText = Array.Empty<byte>(); }
                    varlen = bytes[i++];
                    if (varlen > 0)
                    {
                        BornOn = new byte[varlen];
                        Buffer.BlockCopy(bytes, i, BornOn, 0, varlen);
                        i += varlen;
                    }
                    else { BornOn = Array.Empty<byte>(); }
                    varlen = bytes[i++];
                    if (varlen > 0)
                    {
                        ProfileURL = new byte[varlen];
                        Buffer.BlockCopy(bytes, i, ProfileURL, 0, varlen);
                        i += varlen;
                    }
                    else { ProfileURL = Array.Empty<byte>(); }
                    varlen = bytes[i++];
                    if (varlen > 0)
                    {
                        CharterMember = new byte[varlen];
                        Buffer.BlockCopy(bytes, i, CharterMember, 0, varlen);
                        i += varlen;
                    }
                    else { CharterMember = Array.Empty<byte>(); }
                    // Flags is assembled little-endian from four consecutive bytes, lowest byte
                    // first.
                    Flags = ((uint)bytes[i++] << 0) + ((uint)bytes[i++] << 8) + ((uint)bytes[i++] << 16) + ((uint)bytes[i++] << 24);
                }
                catch (Exception)
                {
                    // Any out-of-range read becomes MalformedDataException; fields parsed before
                    // the failure keep their new values, and i is left wherever reading stopped.
                    throw new MalformedDataException();
                }
            }

            /// <summary>
            /// A null field is written as a zero-length prefix with no data, which reads back as an
            /// empty array rather than null.
            /// </summary>
            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "ImageID");
                ImageID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "FLImageID");
                FLImageID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "PartnerID");
                PartnerID.ToBytes(bytes, i); i += 16;
                if (AboutText != null)
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, (2 + AboutText.Length), "AboutText");
                    // The length is split into low and high bytes to match the two-byte read; a
                    // length of 300 is written as 44 then 1.
                    bytes[i++] = (byte)(AboutText.Length % 256);
                    bytes[i++] = (byte)((AboutText.Length >> 8) % 256);
                    Buffer.BlockCopy(AboutText, 0, bytes, i, AboutText.Length); i += AboutText.Length;
                }
                else
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 2, "AboutText");
                    bytes[i++] = 0;
                    bytes[i++] = 0;
                }
                if (FLAboutText != null)
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, (1 + FLAboutText.Length), "FLAboutText");
                    // Single-byte prefix, read back by the one-byte length read in FromBytes.
                    bytes[i++] = (byte)FLAboutText.Length;
                    Buffer.BlockCopy(FLAboutText, 0, bytes, i, FLAboutText.Length); i += FLAboutText.Length;
                }
                else
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1, "FLAboutText");
                    bytes[i++] = 0;
                }
                if (BornOn != null)
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, (1 + BornOn.Length), "BornOn");
                    bytes[i++] = (byte)BornOn.Length;
                    Buffer.BlockCopy(BornOn, 0, bytes, i, BornOn.Length); i += BornOn.Length;
                }
                else
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1, "BornOn");
                    bytes[i++] = 0;
                }
                if (ProfileURL != null)
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, (1 + ProfileURL.Length), "ProfileURL");
                    bytes[i++] = (byte)ProfileURL.Length;
                    Buffer.BlockCopy(ProfileURL, 0, bytes, i, ProfileURL.Length); i += ProfileURL.Length;
                }
                else
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1, "ProfileURL");
                    bytes[i++] = 0;
                }
                if (CharterMember != null)
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, (1 + CharterMember.Length), "CharterMember");
                    bytes[i++] = (byte)CharterMember.Length;
                    Buffer.BlockCopy(CharterMember, 0, bytes, i, CharterMember.Length); i += CharterMember.Length;
                }
                else
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1, "CharterMember");
                    bytes[i++] = 0;
                }
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "Flags");
                // Four bytes, matching the four Flags bytes read at the end of FromBytes.
                Utils.UIntToBytes(Flags, bytes, i); i += 4;
            }

            /// <summary>
            /// Null byte fields become empty binary values, so every key is always present. Flags
            /// is stored as binary from UIntToBytes rather than as an OSD integer, and FromOSD
            /// expects that binary form.
            /// </summary>
            public OSDMap ToOSD()
            {
                return new OSDMap {
                    ["ImageID"] = OSD.FromUUID(ImageID),
                    ["FLImageID"] = OSD.FromUUID(FLImageID),
                    ["PartnerID"] = OSD.FromUUID(PartnerID),
                    ["AboutText"] = AboutText != null ? OSD.FromBinary(AboutText) : OSD.FromBinary(Array.Empty<byte>()),
                    ["FLAboutText"] = FLAboutText != null ? OSD.FromBinary(FLAboutText) : OSD.FromBinary(Array.Empty<byte>()),
                    ["BornOn"] = BornOn != null ? OSD.FromBinary(BornOn) : OSD.FromBinary(Array.Empty<byte>()),
                    ["ProfileURL"] = ProfileURL != null ? OSD.FromBinary(ProfileURL) : OSD.FromBinary(Array.Empty<byte>()),
                    ["CharterMember"] = CharterMember != null ? OSD.FromBinary(CharterMember) : OSD.FromBinary(Array.Empty<byte>()),
                    ["Flags"] = OSD.FromBinary(Utils.UIntToBytes(Flags)),
                };
            }

            public void FromOSD(OSDMap _map)
            {
                OSD _tmp;
                if (_map.TryGetValue("ImageID", out _tmp)) { ImageID = _tmp.AsUUID(); }
                if (_map.TryGetValue("FLImageID", out _tmp)) { FLImageID = _tmp.AsUUID(); }
                if (_map.TryGetValue("PartnerID", out _tmp)) { PartnerID = _tmp.AsUUID(); }
                // A text field may arrive as an OSD string, which is converted through
                // Utils.StringToBytes, or as binary; a null binary becomes an empty array.
                if (_map.TryGetValue("AboutText", out _tmp)) { AboutText = _tmp.Type == OSDType.String ? Utils.StringToBytes(_tmp.AsString()) : (_tmp.AsBinary() ?? Array.Empty<byte>()); }
                if (_map.TryGetValue("FLAboutText", out _tmp)) { FLAboutText = _tmp.Type == OSDType.String ? Utils.StringToBytes(_tmp.AsString()) : (_tmp.AsBinary() ?? Array.Empty<byte>()); }
                if (_map.TryGetValue("BornOn", out _tmp)) { BornOn = _tmp.Type == OSDType.String ? Utils.StringToBytes(_tmp.AsString()) : (_tmp.AsBinary() ?? Array.Empty<byte>()); }
                if (_map.TryGetValue("ProfileURL", out _tmp)) { ProfileURL = _tmp.Type == OSDType.String ? Utils.StringToBytes(_tmp.AsString()) : (_tmp.AsBinary() ?? Array.Empty<byte>()); }
                if (_map.TryGetValue("CharterMember", out _tmp)) { CharterMember = _tmp.Type == OSDType.String ? Utils.StringToBytes(_tmp.AsString()) : (_tmp.AsBinary() ?? Array.Empty<byte>()); }
                // Unlike the other fields, a present Flags key whose binary is missing or shorter
                // than four bytes resets Flags to 0 instead of keeping its old value.
                if (_map.TryGetValue("Flags", out _tmp)) { var _bytes = _tmp.AsBinary(); Flags = (_bytes != null && _bytes.Length >= 4) ? Utils.BytesToUInt(_bytes) : 0U; }
            }

            /// <summary>
            /// Byte fields are shown as text through Utils.BytesToString, with a null field treated
            /// as empty. Flags prints as an unsigned number unless TrySpecialDecode provides its
            /// own line.
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref System.Text.StringBuilder _result)
            {
                {
                    string _special;
                    var _id = $"{_pktName}.{_blockName}.ImageID";
                    if (!PacketDecoder.TrySpecialDecode(_id, ImageID, out _special))
                    {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "ImageID", ImageID, "UUID");
                    }
                    else
                    {
                        _result.AppendLine(_special);
                    }
                }
                {
                    string _special;
                    var _id = $"{_pktName}.{_blockName}.FLImageID";
                    if (!PacketDecoder.TrySpecialDecode(_id, FLImageID, out _special))
                    {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "FLImageID", FLImageID, "UUID");
                    }
                    else
                    {
                        _result.AppendLine(_special);
                    }
                }
                {
                    string _special;
                    var _id = $"{_pktName}.{_blockName}.PartnerID";
                    if (!PacketDecoder.TrySpecialDecode(_id, PartnerID, out _special))
                    {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "PartnerID", PartnerID, "UUID");
                    }
                    else
                    {
                        _result.AppendLine(_special);
                    }
                }
                {
                    string _special;
                    var _id = $"{_pktName}.{_blockName}.AboutText";
                    if (!PacketDecoder.TrySpecialDecode(_id, AboutText, out _special))
                    {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "AboutText", Utils.BytesToString(AboutText ?? Array.Empty<byte>()), "String");
                    }
                    else
                    {
                        _result.AppendLine(_special);
                    }
                }
                {
                    string _special;
                    var _id = $"{_pktName}.{_blockName}.FLAboutText";
                    if (!PacketDecoder.TrySpecialDecode(_id, FLAboutText, out _special))
                    {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "FLAboutText", Utils.BytesToString(FLAboutText ?? Array.Empty<byte>()), "String");
                    }
                    else
                    {
                        _result.AppendLine(_special);
                    }
                }
                {
                    string _special;
                    var _id = $"{_pktName}.{_blockName}.BornOn";
                    if (!PacketDecoder.TrySpecialDecode(_id, BornOn, out _special))
                    {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "BornOn", Utils.BytesToString(BornOn ?? Array.Empty<byte>()), "String");
                    }
                    else
                    {
                        _result.AppendLine(_special);
                    }
                }
                {
                    string _special;
                    var _id = $"{_pktName}.{_blockName}.ProfileURL";
                    if (!PacketDecoder.TrySpecialDecode(_id, ProfileURL, out _special))
                    {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "ProfileURL", Utils.BytesToString(ProfileURL ?? Array.Empty<byte>()), "String");
                    }
                    else
                    {
                        _result.AppendLine(_special);
                    }
                }
                {
                    string _special;
                    var _id = $"{_pktName}.{_blockName}.CharterMember";
                    if (!PacketDecoder.TrySpecialDecode(_id, CharterMember, out _special))
                    {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "CharterMember", Utils.BytesToString(CharterMember ?? Array.Empty<byte>()), "String");
                    }
                    else
                    {
                        _result.AppendLine(_special);
                    }
                }
                {
                    string _special;
                    var _id = $"{_pktName}.{_blockName}.Flags";
                    if (!PacketDecoder.TrySpecialDecode(_id, Flags, out _special))
                    {
                        _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Flags", Flags, "uint");
                    }
                    else
                    {
                        _result.AppendLine(_special);
                    }
                }
            }
        }
    }
}
