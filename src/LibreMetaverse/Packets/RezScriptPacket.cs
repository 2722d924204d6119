/*
 * Builds, parses and prints the RezScript message: a header followed by three single-instance
 * blocks. AgentData holds three UUIDs, UpdateBlock holds a local object ID and a flag, and
 * InventoryBlock holds an item record with two length-prefixed byte strings. Each nested block
 * reads and writes its own fields at a shared ref offset, so the packet methods call the blocks in
 * the fixed order AgentData, UpdateBlock, InventoryBlock and the offset carries on from one block
 * to the next. The same blocks also convert to and from OSDMap and render as aligned text for the
 * packet decoder, and the wire size is summed from each block's Length with acknowledgements
 * appended after the body.
 */
using System;
using System.Text;
using LibreMetaverse;
using LibreMetaverse.StructuredData;

namespace LibreMetaverse.Packets
{
    /// <summary>Packet: RezScript</summary>
    public sealed class RezScriptPacket : Packet
    {
        
        #region Block Classes
        
        /// <summary>
        /// AgentData Block
        /// </summary>
        public sealed class AgentDataBlock : PacketBlock
        {
            #region Fields
            /// <summary>
            /// The three IDs are laid out on the wire in this declaration order, 16 bytes each,
            /// with no padding or prefix between them.
            /// </summary>
            public UUID AgentID;
            public UUID SessionID;
            public UUID GroupID;
            #endregion

            /// <summary>
            /// Default constructor
            /// </summary>
            public AgentDataBlock()
            {
            }

            /// <summary>
            /// Constructor that reads the block from a byte array
            /// </summary>
            public AgentDataBlock(byte[] bytes, ref int i)
            {
                // Reads the block starting at index i and leaves i pointing just past it, 48 bytes
                // later, so the next block can be read from there.
                FromBytes(bytes, ref i);
            }

            /// <summary>
            /// Gets the length of this block when serialized.
            /// </summary>
            public override int Length
            {
                // The size is fixed at 48 bytes, three UUIDs of 16 bytes each, whatever the field
                // values are.
                get
                {
                    return 48;
                }
            }

            /// <summary>
            /// Reads AgentID, SessionID and GroupID in that order, moving i forward 16 bytes per
            /// UUID.
            /// </summary>
            public override void FromBytes(byte[] bytes, ref int i)
            {
                // Any exception raised while reading, such as running past the end of the array,
                // is rethrown as MalformedDataException; i and any fields read before the failure
                // keep their new values.
                try
                {
                    AgentID = new UUID(bytes, i); i += 16;
                    SessionID = new UUID(bytes, i); i += 16;
                    GroupID = new UUID(bytes, i); i += 16;
                }
                catch (System.Exception)
                {
                    throw new MalformedDataException();
                }
            }

            /// <summary>
            /// Writes the fields in the same order FromBytes reads them, so a block written here
            /// reads back to the same values; each write is preceded by a
            /// GeneratedEnsure.EnsureRemaining call naming the field and its byte count.
            /// </summary>
            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, nameof(AgentID));
                AgentID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, nameof(SessionID));
                SessionID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, nameof(GroupID));
                GroupID.ToBytes(bytes, i); i += 16;
            }

            #region ToOSD/FromOSD
            /// <summary>
            /// Keys are the field names, so FromOSD can read a map produced here and restore every
            /// field.
            /// </summary>
            public OSDMap ToOSD()
            {
                OSDMap map = new OSDMap();
                map["AgentID"] = OSD.FromUUID(this.AgentID);
                map["SessionID"] = OSD.FromUUID(this.SessionID);
                map["GroupID"] = OSD.FromUUID(this.GroupID);
                return map;
            }
            
            /// <summary>
            /// A key that is absent leaves its field unchanged, so a partial map updates only the
            /// fields it names.
            /// </summary>
            public void FromOSD(OSDMap _map)
            {
                OSD tmp;
                if (_map.TryGetValue("AgentID", out tmp)) { AgentID = tmp.AsUUID(); }
                if (_map.TryGetValue("SessionID", out tmp)) { SessionID = tmp.AsUUID(); }
                if (_map.TryGetValue("GroupID", out tmp)) { GroupID = tmp.AsUUID(); }
            }
            #endregion

            #region Decoding
            /// <summary>
            /// For each field, PacketDecoder.TrySpecialDecode is tried first with a key such as
            /// "RezScript.AgentData.AgentID", and its text is used as the whole line when it
            /// succeeds; otherwise the line has the name right-aligned in 30 columns, the value
            /// left-aligned in 40, and the type in brackets.
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".AgentID", AgentID, out var strAgentID))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "AgentID", AgentID, "UUID");
                else _result.AppendLine(strAgentID);
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".SessionID", SessionID, out var strSessionID))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SessionID", SessionID, "UUID");
                else _result.AppendLine(strSessionID);
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".GroupID", GroupID, out var strGroupID))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "GroupID", GroupID, "UUID");
                else _result.AppendLine(strGroupID);
            }
            #endregion
        }
        
        /// <summary>
        /// UpdateBlock Block
        /// </summary>
        public sealed class UpdateBlockBlock : PacketBlock
        {
            #region Fields
            /// <summary>
            /// Sent on the wire as four little-endian bytes followed by a single byte for Enabled.
            /// </summary>
            public uint ObjectLocalID;
            public bool Enabled;
            #endregion

            /// <summary>
            /// Default constructor
            /// </summary>
            public UpdateBlockBlock()
            {
            }

            /// <summary>
            /// Constructor that reads the block from a byte array
            /// </summary>
            public UpdateBlockBlock(byte[] bytes, ref int i)
            {
                // Reads the 5-byte block at i and leaves i just past it.
                FromBytes(bytes, ref i);
            }

            /// <summary>
            /// Gets the length of this block when serialized.
            /// </summary>
            public override int Length
            {
                get
                {
                    // 4 bytes for ObjectLocalID plus 1 byte for Enabled.
                    return 5;
                }
            }

            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    // Assembles a little-endian value; C# evaluates the four i++ reads left to
                    // right, so bytes 01 02 00 00 give 0x0201 = 513, and a high byte of 128 or
                    // more still gives the right bits after the cast to uint.
                    ObjectLocalID = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    // Any nonzero byte counts as true, not only 1.
                    Enabled = (bytes[i++] != 0) ? true : false;
                }
                catch (System.Exception)
                {
                    throw new MalformedDataException();
                }
            }

            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, nameof(ObjectLocalID));
                Utils.UIntToBytes(ObjectLocalID, bytes, i); i += 4;
                // The flag is always written as 1 or 0, so a value read as true from some other
                // nonzero byte is written back as 1.
                bytes[i++] = Enabled ? (byte)1 : (byte)0;
            }

            #region ToOSD/FromOSD
            public OSDMap ToOSD()
            {
                OSDMap map = new OSDMap();
                // The uint is stored as a 4-byte binary value instead of an OSD integer, and
                // FromOSD reads it back in the same form.
                map["ObjectLocalID"] = OSD.FromBinary(Utils.UIntToBytes(this.ObjectLocalID));
                map["Enabled"] = OSD.FromBoolean(this.Enabled);
                return map;
            }
            
            public void FromOSD(OSDMap _map)
            {
                OSD tmp;
                // A null or shorter-than-4-byte binary value sets ObjectLocalID to 0, while a
                // missing key leaves it unchanged.
                if (_map.TryGetValue("ObjectLocalID", out tmp)) { byte[] b = tmp.AsBinary(); ObjectLocalID = (b != null && b.Length >= 4) ? Utils.BytesToUInt(b) : 0; }
                if (_map.TryGetValue("Enabled", out tmp)) { Enabled = tmp.AsBoolean(); }
            }
            #endregion

            #region Decoding
            /// <summary>
            /// Uses the same override-or-format scheme per field as the AgentData block, keyed by
            /// packet name, block name and field name.
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".ObjectLocalID", ObjectLocalID, out var strObjectLocalID))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "ObjectLocalID", ObjectLocalID, "uint");
                else _result.AppendLine(strObjectLocalID);
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".Enabled", Enabled, out var strEnabled))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Enabled", Enabled, "bool");
                else _result.AppendLine(strEnabled);
            }
            #endregion
        }
        
        /// <summary>
        /// InventoryBlock Block
        /// </summary>
        public sealed class InventoryBlockBlock : PacketBlock
        {
            #region Fields
            /// <summary>
            /// Field order here matches the order FromBytes and ToBytes use on the wire.
            /// </summary>
            public UUID ItemID;
            public UUID FolderID;
            public UUID CreatorID;
            public UUID OwnerID;
            public UUID GroupID;
            public uint BaseMask;
            public uint OwnerMask;
            public uint GroupMask;
            public uint EveryoneMask;
            public uint NextOwnerMask;
            public bool GroupOwned;
            public UUID TransactionID;
            public sbyte Type;
            public sbyte InvType;
            public uint Flags;
            public byte SaleType;
            public int SalePrice;
            /// <summary>
            /// Name and Description are kept as raw bytes; on the wire each is preceded by a single
            /// length byte.
            /// </summary>
            public byte[] Name;
            public byte[] Description;
            public int CreationDate;
            public uint CRC;
            #endregion

            /// <summary>
            /// Default constructor
            /// </summary>
            public InventoryBlockBlock()
            {
            }

            /// <summary>
            /// Constructor that reads the block from a byte array
            /// </summary>
            public InventoryBlockBlock(byte[] bytes, ref int i)
            {
                // Reads a variable-length block at i; because of Name and Description, i ends at
                // least 138 bytes further on.
                FromBytes(bytes, ref i);
            }

            /// <summary>
            /// Gets the length of this block when serialized.
            /// </summary>
            public override int Length
            {
                get
                {
                    // 136 is the fixed part: five UUIDs (80), five permission masks (20),
                    // GroupOwned (1), TransactionID (16), Type and InvType (2), Flags (4),
                    // SaleType (1), SalePrice (4), CreationDate (4) and CRC (4).
                    int length = 136;
                    // Adds the length byte in front of Name, counted even when Name is null,
                    // because ToBytes still writes a zero prefix in that case.
                    ++length;
                    // For example, a 5-byte Name and an empty Description give 136 + 1 + 5 + 1 + 0
                    // = 143.
                    if (Name != null) { length += Name.Length; }
                    ++length;
                    if (Description != null) { length += Description.Length; }
                    return length;
                }
            }

            public override void FromBytes(byte[] bytes, ref int i)
            {
                try
                {
                    // The five UUIDs are read back to back, 80 bytes in all, before the masks.
                    ItemID = new UUID(bytes, i); i += 16;
                    FolderID = new UUID(bytes, i); i += 16;
                    CreatorID = new UUID(bytes, i); i += 16;
                    OwnerID = new UUID(bytes, i); i += 16;
                    GroupID = new UUID(bytes, i); i += 16;
                    // Each mask is read as four little-endian bytes, the same way as
                    // ObjectLocalID.
                    BaseMask = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    OwnerMask = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    GroupMask = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    EveryoneMask = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    NextOwnerMask = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    GroupOwned = (bytes[i++] != 0) ? true : false;
                    TransactionID = new UUID(bytes, i); i += 16;
                    // The cast reinterprets the raw byte, so 0xFF becomes -1.
                    Type = (sbyte)bytes[i++];
                    InvType = (sbyte)bytes[i++];
                    Flags = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    this.SaleType = bytes[i++];
                    // Read as a signed int, so bytes FF FF FF FF give -1.
                    SalePrice = bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24);
                    // A single byte holds the length, so a string read here is at most 255 bytes
                    // long.
                    int length = bytes[i++];
                    if (length > 0)
                    {
                        Name = new byte[length];
                        Buffer.BlockCopy(bytes, i, Name, 0, length);
                        i += length;
                    }
                    else
                    {
                        // A zero length gives an empty array, not null, so Length and ToBytes
                        // treat it like any other empty string.
                        Name = Array.Empty<byte>();
                    }
                    length = bytes[i++];
                    if (length > 0)
                    {
                        Description = new byte[length];
                        Buffer.BlockCopy(bytes, i, Description, 0, length);
                        i += length;
                    }
                    else
                    {
                        Description = Array.Empty<byte>();
                    }
                    // CreationDate is signed and CRC unsigned, but both use the same 4-byte
                    // little-endian layout.
                    CreationDate = bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24);
                    CRC = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                }
                catch (System.Exception)
                {
                    // As in the other blocks, any read failure surfaces as MalformedDataException
                    // with i left wherever the reads stopped.
                    throw new MalformedDataException();
                }
            }

            /// <summary>
            /// Writes every field in exactly the order FromBytes reads them, so the offsets written
            /// here match the layout Length counts.
            /// </summary>
            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, nameof(ItemID));
                ItemID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, nameof(FolderID));
                FolderID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, nameof(CreatorID));
                CreatorID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, nameof(OwnerID));
                OwnerID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, nameof(GroupID));
                GroupID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, nameof(BaseMask));
                Utils.UIntToBytes(BaseMask, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, nameof(OwnerMask));
                Utils.UIntToBytes(OwnerMask, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, nameof(GroupMask));
                Utils.UIntToBytes(GroupMask, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, nameof(EveryoneMask));
                Utils.UIntToBytes(EveryoneMask, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, nameof(NextOwnerMask));
                Utils.UIntToBytes(NextOwnerMask, bytes, i); i += 4;
                bytes[i++] = GroupOwned ? (byte)1 : (byte)0;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, nameof(TransactionID));
                TransactionID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, nameof(Type));
                // The sbyte to byte cast keeps the bit pattern, reversing the cast done in
                // FromBytes.
                bytes[i++] = (byte)Type;
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, nameof(InvType));
                bytes[i++] = (byte)InvType;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, nameof(Flags));
                Utils.UIntToBytes(Flags, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, nameof(SaleType));
                bytes[i++] = this.SaleType;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, nameof(SalePrice));
                Utils.IntToBytes(SalePrice, bytes, i); i += 4;
                // A null Name is written as a lone zero length byte, so it reads back as an empty
                // array rather than null.
                if (Name != null)
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1 + Name.Length, nameof(Name));
                    // The prefix is one byte, matching the single length byte FromBytes reads.
                    bytes[i++] = (byte)((Name.Length % 256));
                    Buffer.BlockCopy(Name, 0, bytes, i, Name.Length);
                    i += Name.Length;
                }
                else
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1, nameof(Name));
                    bytes[i++] = 0;
                }
                // Description follows the same null and length-prefix rules as Name.
                if (Description != null)
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1 + Description.Length, nameof(Description));
                    bytes[i++] = (byte)((Description.Length % 256));
                    Buffer.BlockCopy(Description, 0, bytes, i, Description.Length);
                    i += Description.Length;
                }
                else
                {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1, nameof(Description));
                    bytes[i++] = 0;
                }
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, nameof(CreationDate));
                Utils.IntToBytes(CreationDate, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, nameof(CRC));
                Utils.UIntToBytes(CRC, bytes, i); i += 4;
            }

            #region ToOSD/FromOSD
            /// <summary>
            /// Masks, Flags and CRC go out as 4-byte binary values, while the signed and small
            /// fields go out as OSD integers.
            /// </summary>
            public OSDMap ToOSD()
            {
                OSDMap map = new OSDMap();
                map["ItemID"] = OSD.FromUUID(this.ItemID);
                map["FolderID"] = OSD.FromUUID(this.FolderID);
                map["CreatorID"] = OSD.FromUUID(this.CreatorID);
                map["OwnerID"] = OSD.FromUUID(this.OwnerID);
                map["GroupID"] = OSD.FromUUID(this.GroupID);
                map["BaseMask"] = OSD.FromBinary(Utils.UIntToBytes(this.BaseMask));
                map["OwnerMask"] = OSD.FromBinary(Utils.UIntToBytes(this.OwnerMask));
                map["GroupMask"] = OSD.FromBinary(Utils.UIntToBytes(this.GroupMask));
                map["EveryoneMask"] = OSD.FromBinary(Utils.UIntToBytes(this.EveryoneMask));
                map["NextOwnerMask"] = OSD.FromBinary(Utils.UIntToBytes(this.NextOwnerMask));
                map["GroupOwned"] = OSD.FromBoolean(this.GroupOwned);
                map["TransactionID"] = OSD.FromUUID(this.TransactionID);
                // The signed values are widened to integers, so -1 stays -1 in the map.
                map["Type"] = OSD.FromInteger(this.Type);
                map["InvType"] = OSD.FromInteger(this.InvType);
                map["Flags"] = OSD.FromBinary(Utils.UIntToBytes(this.Flags));
                map["SaleType"] = OSD.FromInteger(this.SaleType);
                map["SalePrice"] = OSD.FromInteger(this.SalePrice);
                // A null Name is stored as an empty binary value, so the map always contains the
                // key.
                map["Name"] = (Name != null) ? OSD.FromBinary(Name) : OSD.FromBinary(Array.Empty<byte>());
                map["Description"] = (Description != null) ? OSD.FromBinary(Description) : OSD.FromBinary(Array.Empty<byte>());
                map["CreationDate"] = OSD.FromInteger(this.CreationDate);
                map["CRC"] = OSD.FromBinary(Utils.UIntToBytes(this.CRC));
                return map;
            }
            
            public void FromOSD(OSDMap _map)
            {
                OSD tmp;
                if (_map.TryGetValue("ItemID", out tmp)) { ItemID = tmp.AsUUID(); }
                if (_map.TryGetValue("FolderID", out tmp)) { FolderID = tmp.AsUUID(); }
                if (_map.TryGetValue("CreatorID", out tmp)) { CreatorID = tmp.AsUUID(); }
                if (_map.TryGetValue("OwnerID", out tmp)) { OwnerID = tmp.AsUUID(); }
                if (_map.TryGetValue("GroupID", out tmp)) { GroupID = tmp.AsUUID(); }
                // For each mask, a null or shorter-than-4-byte binary value sets the field to 0,
                // while a missing key leaves it unchanged.
                if (_map.TryGetValue("BaseMask", out tmp)) { byte[] b = tmp.AsBinary(); BaseMask = (b != null && b.Length >= 4) ? Utils.BytesToUInt(b) : 0; }
                if (_map.TryGetValue("OwnerMask", out tmp)) { byte[] b = tmp.AsBinary(); OwnerMask = (b != null && b.Length >= 4) ? Utils.BytesToUInt(b) : 0; }
                if (_map.TryGetValue("GroupMask", out tmp)) { byte[] b = tmp.AsBinary(); GroupMask = (b != null && b.Length >= 4) ? Utils.BytesToUInt(b) : 0; }
                if (_map.TryGetValue("EveryoneMask", out tmp)) { byte[] b = tmp.AsBinary(); EveryoneMask = (b != null && b.Length >= 4) ? Utils.BytesToUInt(b) : 0; }
                if (_map.TryGetValue("NextOwnerMask", out tmp)) { byte[] b = tmp.AsBinary(); NextOwnerMask = (b != null && b.Length >= 4) ? Utils.BytesToUInt(b) : 0; }
                if (_map.TryGetValue("GroupOwned", out tmp)) { GroupOwned = tmp.AsBoolean(); }
                if (_map.TryGetValue("TransactionID", out tmp)) { TransactionID = tmp.AsUUID(); }
                // The integer is narrowed back to sbyte; in an unchecked context a value outside
                // -128..127 wraps, so 200 becomes -56.
                if (_map.TryGetValue("Type", out tmp)) { Type = (sbyte)tmp.AsInteger(); }
                if (_map.TryGetValue("InvType", out tmp)) { InvType = (sbyte)tmp.AsInteger(); }
                if (_map.TryGetValue("Flags", out tmp)) { byte[] b = tmp.AsBinary(); Flags = (b != null && b.Length >= 4) ? Utils.BytesToUInt(b) : 0; }
                // A SaleType value above 255 is truncated by the byte cast in the same way.
                if (_map.TryGetValue("SaleType", out tmp)) { this.SaleType = (byte)tmp.AsInteger(); }
                if (_map.TryGetValue("SalePrice", out tmp)) { SalePrice = tmp.AsInteger(); }
                // A string value is converted with Utils.StringToBytes and any other type is taken
                // as binary, with a null result replaced by an empty array, so Name is never left
                // null when the key is present.
                if (_map.TryGetValue("Name", out tmp))
                { Name = (tmp.Type != OSDType.String) ? (tmp.AsBinary() ?? Array.Empty<byte>()) : Utils.StringToBytes(tmp.AsString()); }
                if (_map.TryGetValue("Description", out tmp))
                { Description = (tmp.Type != OSDType.String) ? (tmp.AsBinary() ?? Array.Empty<byte>()) : Utils.StringToBytes(tmp.AsString()); }
                if (_map.TryGetValue("CreationDate", out tmp)) { CreationDate = tmp.AsInteger(); }
                if (_map.TryGetValue("CRC", out tmp)) { byte[] b = tmp.AsBinary(); CRC = (b != null && b.Length >= 4) ? Utils.BytesToUInt(b) : 0; }
            }
            #endregion

            #region Decoding
            /// <summary>
            /// Name and Description are printed through Utils.BytesToString, with null treated as
            /// empty; every other field is formatted directly, and each field can be replaced by a
            /// TrySpecialDecode result.
            /// </summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
            {
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".ItemID", ItemID, out var strItemID))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "ItemID", ItemID, "UUID");
                else _result.AppendLine(strItemID);
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".FolderID", FolderID, out var strFolderID))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "FolderID", FolderID, "UUID");
                else _result.AppendLine(strFolderID);
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".CreatorID", CreatorID, out var strCreatorID))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "CreatorID", CreatorID, "UUID");
                else _result.AppendLine(strCreatorID);
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".OwnerID", OwnerID, out var strOwnerID))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "OwnerID", OwnerID, "UUID");
                else _result.AppendLine(strOwnerID);
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".GroupID", GroupID, out var strGroupID))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "GroupID", GroupID, "UUID");
                else _result.AppendLine(strGroupID);
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".BaseMask", BaseMask, out var strBaseMask))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "BaseMask", BaseMask, "uint");
                else _result.AppendLine(strBaseMask);
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".OwnerMask", OwnerMask, out var strOwnerMask))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "OwnerMask", OwnerMask, "uint");
                else _result.AppendLine(strOwnerMask);
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".GroupMask", GroupMask, out var strGroupMask))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "GroupMask", GroupMask, "uint");
                else _result.AppendLine(strGroupMask);
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".EveryoneMask", EveryoneMask, out var strEveryoneMask))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "EveryoneMask", EveryoneMask, "uint");
                else _result.AppendLine(strEveryoneMask);
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".NextOwnerMask", NextOwnerMask, out var strNextOwnerMask))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "NextOwnerMask", NextOwnerMask, "uint");
                else _result.AppendLine(strNextOwnerMask);
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".GroupOwned", GroupOwned, out var strGroupOwned))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "GroupOwned", GroupOwned, "bool");
                else _result.AppendLine(strGroupOwned);
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".TransactionID", TransactionID, out var strTransactionID))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "TransactionID", TransactionID, "UUID");
                else _result.AppendLine(strTransactionID);
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".Type", Type, out var strType))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Type", Type, "sbyte");
                else _result.AppendLine(strType);
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".InvType", InvType, out var strInvType))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "InvType", InvType, "sbyte");
                else _result.AppendLine(strInvType);
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".Flags", Flags, out var strFlags))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Flags", Flags, "uint");
                else _result.AppendLine(strFlags);
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".SaleType", this.SaleType, out var strSaleType))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SaleType", this.SaleType, "byte");
                else _result.AppendLine(strSaleType);
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".SalePrice", SalePrice, out var strSalePrice))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SalePrice", SalePrice, "int");
                else _result.AppendLine(strSalePrice);
                // The raw byte array is passed to TrySpecialDecode, while the fallback line shows
                // it as text.
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".Name", this.Name, out var strName))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Name", Utils.BytesToString(Name ?? Array.Empty<byte>()), "String");
                else _result.AppendLine(strName);
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".Description", this.Description, out var strDescription))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Description", Utils.BytesToString(Description ?? Array.Empty<byte>()), "String");
                else _result.AppendLine(strDescription);
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".CreationDate", CreationDate, out var strCreationDate))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "CreationDate", CreationDate, "int");
                else _result.AppendLine(strCreationDate);
                if (!PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".CRC", CRC, out var strCRC))
                    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "CRC", CRC, "uint");
                else _result.AppendLine(strCRC);
            }
            #endregion
        }
        #endregion Block Classes
        
        #region Fields
        /// <summary>
        /// Each block is created by the constructor, but the fields can be set to null; Length,
        /// ToBytes and DecodePayload skip a null block, and PacketToOSD writes an empty map in its
        /// place.
        /// </summary>
        public AgentDataBlock AgentData;
        public UpdateBlockBlock UpdateBlock;
        public InventoryBlockBlock InventoryBlock;
        #endregion

        /// <summary>
        /// Packet length
        /// </summary>
        public override int Length
        {
            get
            {
                // 10 bytes are counted for the header before the block sizes are added.
                int length = 10;
                if (AgentData != null) { length += AgentData.Length; }
                if (UpdateBlock != null) { length += UpdateBlock.Length; }
                if (InventoryBlock != null) { length += InventoryBlock.Length; }
                return length;
            }
        }

        /// <summary>
        /// Primary constructor
        /// </summary>
        public RezScriptPacket()
        {
            // There is exactly one instance of each block, so the packet never splits across
            // several messages.
            this.HasVariableBlocks = false;
            this.Type = PacketType.RezScript;
            this.Header = new Header();
            this.Header.Frequency = PacketFrequency.Low;
            // ID 304 with Low frequency identifies RezScript in the header.
            this.Header.ID = 304;
            this.Header.Reliable = true;
            // Zerocoded marks the header, and FromBytes expands the body only when it is given a
            // zeroBuffer.
            this.Header.Zerocoded = true;
            this.AgentData = new AgentDataBlock();
            this.UpdateBlock = new UpdateBlockBlock();
            this.InventoryBlock = new InventoryBlockBlock();
        }

        /// <summary>
        /// packetEnd starts as the last valid index, and a null zeroBuffer means the body is read
        /// as-is without zero decoding.
        /// </summary>
        public RezScriptPacket(byte[] bytes, ref int i) : this()
        {
            int packetEnd = bytes.Length - 1;
            FromBytes(bytes, ref i, ref packetEnd, null);
        }

        /// <summary>
        /// Used when the header has already been parsed; packetEnd is computed the same way but the
        /// blocks do not use it.
        /// </summary>
        public RezScriptPacket(Header head, byte[] bytes, ref int i) : this()
        {
            var packetEnd = bytes.Length - 1;
            FromBytes(head, bytes, ref i, ref packetEnd);
        }

        /// <summary>
        /// Parses the header first, which advances i to the start of the body, then reads the three
        /// blocks in order from that offset.
        /// </summary>
        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
        {
            this.Header.FromBytes(bytes, ref i, ref packetEnd);
            // Zero decoding runs only when the header says the body is zerocoded and a scratch
            // buffer was supplied.
            if (this.Header.Zerocoded && zeroBuffer != null)
            {
                // packetEnd is reset from the value ZeroDecode returns, minus one, and reading
                // then switches to zeroBuffer at the same offset i.
                packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;
                bytes = zeroBuffer;
            }
            // A block set to null is recreated before being filled, so the packet holds all three
            // blocks after parsing.
            if (AgentData == null) { AgentData = new AgentDataBlock(); } AgentData.FromBytes(bytes, ref i);
            if (UpdateBlock == null) { UpdateBlock = new UpdateBlockBlock(); } UpdateBlock.FromBytes(bytes, ref i);
            if (InventoryBlock == null) { InventoryBlock = new InventoryBlockBlock(); } InventoryBlock.FromBytes(bytes, ref i);
        }


        /// <summary>
        /// Takes an already parsed header and reads the blocks from bytes at i as given, with no
        /// zero decoding step.
        /// </summary>
        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            this.Header = header;
            if (AgentData == null) { AgentData = new AgentDataBlock(); } AgentData.FromBytes(bytes, ref i);
            if (UpdateBlock == null) { UpdateBlock = new UpdateBlockBlock(); } UpdateBlock.FromBytes(bytes, ref i);
            if (InventoryBlock == null) { InventoryBlock = new InventoryBlockBlock(); } InventoryBlock.FromBytes(bytes, ref i);
        }

        /// <summary>
        /// The buffer is sized exactly: for example, a 143-byte InventoryBlock gives 10 + 48 + 5 +
        /// 143 = 206 bytes, and two acks add 2 × 4 + 1 = 9 more, for 215.
        /// </summary>
        public override byte[] ToBytes()
        {
            int length = 10;
            if (AgentData != null) { length += AgentData.Length; }
            if (UpdateBlock != null) { length += UpdateBlock.Length; }
            if (InventoryBlock != null) { length += InventoryBlock.Length; }
            // Each ack takes 4 bytes, plus one byte for the count.
            if (this.Header.AckList != null && this.Header.AckList.Length > 0) { length += this.Header.AckList.Length * 4 + 1; }
            var bytes = new byte[length];
            var i = 0;
            // Order matters: the header goes first, then the blocks in parse order, and the acks
            // come last, after the body.
            this.Header.ToBytes(bytes, ref i);
            if (AgentData != null) { AgentData.ToBytes(bytes, ref i); }
            if (UpdateBlock != null) { UpdateBlock.ToBytes(bytes, ref i); }
            if (InventoryBlock != null) { InventoryBlock.ToBytes(bytes, ref i); }
            if (this.Header.AckList != null && this.Header.AckList.Length > 0) { this.Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        /// <summary>
        /// With fixed single blocks there is never a need to split, so this is always a one-element
        /// array.
        /// </summary>
        public override byte[][] ToBytesMultiple()
        {
            return new byte[][] { ToBytes() };
        }

        public override bool UsesBufferPooling => true;

        /// <summary>
        /// Same layout and size as ToBytes, but the array is leased from the pool; size is set to
        /// the computed length so the caller knows how many leading bytes of the leased array hold
        /// the packet.
        /// </summary>
        public override byte[] ToBytes(LibreMetaverse.Interfaces.IByteBufferPool pool, ref int size)
        {
            int length = 10;
            if (AgentData != null) { length += AgentData.Length; }
            if (UpdateBlock != null) { length += UpdateBlock.Length; }
            if (InventoryBlock != null) { length += InventoryBlock.Length; }
            if (this.Header.AckList != null && this.Header.AckList.Length > 0) { length += this.Header.AckList.Length * 4 + 1; }
            size = length;
            var bytes = pool.LeaseBytes(length);
            var i = 0;
            this.Header.ToBytes(bytes, ref i);
            if (AgentData != null) { AgentData.ToBytes(bytes, ref i); }
            if (UpdateBlock != null) { UpdateBlock.ToBytes(bytes, ref i); }
            if (InventoryBlock != null) { InventoryBlock.ToBytes(bytes, ref i); }
            if (this.Header.AckList != null && this.Header.AckList.Length > 0) { this.Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        /// <summary>
        /// The pool is not used here: the arrays come from the non-pooled ToBytesMultiple, and each
        /// size is that array's full length.
        /// </summary>
        public override byte[][] ToBytesMultiple(LibreMetaverse.Interfaces.IByteBufferPool pool, out int[] sizes)
        {
            var arr = ToBytesMultiple();
            sizes = new int[arr.Length];
            for (int i = 0; i < arr.Length; i++) { sizes[i] = arr[i].Length; }
            return arr;
        }


        /// <summary>
        /// Each block is wrapped in a one-element OSDArray under its block name, and a null block
        /// becomes an empty map so all three keys are always present.
        /// </summary>
        public override OSDMap PacketToOSD()
        {
            var body = new OSDMap();
            var agentdataArr = new OSDArray(1);
            agentdataArr.Add(AgentData != null ? AgentData.ToOSD() : new OSDMap());
            body["AgentData"] = agentdataArr;
            var updateblockArr = new OSDArray(1);
            updateblockArr.Add(UpdateBlock != null ? UpdateBlock.ToOSD() : new OSDMap());
            body["UpdateBlock"] = updateblockArr;
            var inventoryblockArr = new OSDArray(1);
            inventoryblockArr.Add(InventoryBlock != null ? InventoryBlock.ToOSD() : new OSDMap());
            body["InventoryBlock"] = inventoryblockArr;
            return body;
        }

        /// <summary>
        /// Only the first map in each block's array is read; a missing key, a non-array value, an
        /// empty array or a non-map first element leaves that block unchanged.
        /// </summary>
        public override void PacketFromOSD(OSDMap _body)
        {
            OSD tmp;
            {
                // Each test sits in its own braces because pattern variables declared in an if
                // condition belong to the enclosing block, so reusing the names tmpArray and map
                // needs a separate scope each time.
                if (_body.TryGetValue("AgentData", out tmp) && tmp is OSDArray tmpArray && tmpArray.Count > 0 && tmpArray[0] is OSDMap map) { if (AgentData == null) { AgentData = new AgentDataBlock(); } AgentData.FromOSD(map); }
            }

            {
                if (_body.TryGetValue("UpdateBlock", out tmp) && tmp is OSDArray tmpArray && tmpArray.Count > 0 && tmpArray[0] is OSDMap map) { if (UpdateBlock == null) { UpdateBlock = new UpdateBlockBlock(); } UpdateBlock.FromOSD(map); }
            }

            {
                if (_body.TryGetValue("InventoryBlock", out tmp) && tmp is OSDArray tmpArray && tmpArray.Count > 0 && tmpArray[0] is OSDMap map) { if (InventoryBlock == null) { InventoryBlock = new InventoryBlockBlock(); } InventoryBlock.FromOSD(map); }
            }
        }

        #region Packet Decoder
        /// <summary>
        /// Appends a readable representation of the packet data
        /// </summary>
        internal override void DecodePayload(ref StringBuilder _result)
        {
            // The enum name of the packet type, "RezScript", becomes the first part of every
            // TrySpecialDecode key.
            string pktName = Type.ToString();
            // The section heading is written even when the block is null, in which case no field
            // lines follow it.
            _result.AppendFormat("{0,30}\n", "-- AgentData --");
            if (this.AgentData != null) AgentData.DecodeBlock(pktName, "AgentData", ref _result);
            _result.AppendFormat("{0,30}\n", "-- UpdateBlock --");
            if (this.UpdateBlock != null) UpdateBlock.DecodeBlock(pktName, "UpdateBlock", ref _result);
            _result.AppendFormat("{0,30}\n", "-- InventoryBlock --");
            if (this.InventoryBlock != null) InventoryBlock.DecodeBlock(pktName, "InventoryBlock", ref _result);
        }
        #endregion
    }
}
