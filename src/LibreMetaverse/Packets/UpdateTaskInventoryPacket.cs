/*
 * Models one UpdateTaskInventory message as a reliable, zerocoded, low-frequency packet with three
 * single blocks: agent and session IDs, a local ID plus a key byte, and a full inventory item
 * record. Incoming bytes go through FromBytes, which reads the header, optionally zero-decodes the
 * body into a caller buffer, and then reads each block in wire order. ToBytes adds up the block
 * lengths, allocates or leases a buffer, and writes the header, the blocks and any acks in that
 * same order. Each block also converts to and from an OSDMap and can print its fields as text,
 * which PacketToOSD, PacketFromOSD and DecodePayload build on. Every path uses the block order
 * AgentData, UpdateData, InventoryData, and all of them must keep it.
 */
using System;
using System.Text;
using LibreMetaverse;
using LibreMetaverse.Interfaces;
using LibreMetaverse.StructuredData;

namespace LibreMetaverse.Packets
{

    /// <summary>
    /// This class models the UpdateTaskInventory network message.
    /// </summary>
    public sealed class UpdateTaskInventoryPacket : Packet
    {

        #region Block Classes

        /// <summary>
        /// Fixed 32-byte block of two UUIDs for the sending agent and its session; it is the first
        /// block read and written.
        /// </summary>
        public sealed class AgentDataBlock : PacketBlock {
            /// <summary>Agent ID of the Agent sending the update</summary>
            public UUID AgentID;
            /// <summary>Session ID of the Agent sending the update</summary>
            public UUID SessionID;
            /// <summary>
            /// Two 16-byte UUIDs give 32; the packet's Length and ToBytes rely on this value
            /// matching what ToBytes here actually writes.
            /// </summary>
            public override int Length { 
                get { 
                    { return 32; }
                }
            }
            public AgentDataBlock() { }
            /// <summary>
            /// Builds the block and reads it straight from bytes at i, leaving i just past the
            /// block.
            /// </summary>
            public AgentDataBlock(byte[] bytes, ref int i) { FromBytes(bytes, ref i); }
            /// <summary>
            /// Reads the two UUIDs in order and moves i past each one. Any read past the end of
            /// bytes is rethrown as MalformedDataException, so a field already read keeps its new
            /// value and i stays where the failure stopped it.
            /// </summary>
            public override void FromBytes(byte[] bytes, ref int i)
            {
                try {
                    AgentID = new UUID(bytes, i); i += 16;
                    SessionID = new UUID(bytes, i); i += 16;
                } catch (Exception) {
                    throw new MalformedDataException();
                }

            }
            /// <summary>
            /// Writes the same 32 bytes in the order FromBytes reads them, checking through
            /// GeneratedEnsure that 16 bytes remain before each UUID.
            /// </summary>
            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "AgentID");
                AgentID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "SessionID");
                SessionID.ToBytes(bytes, i); i += 16;

            }
            /// <summary>
            /// Stores each field under its own name so FromOSD can read it back by the same key.
            /// </summary>
            public OSDMap ToOSD() {
                return new OSDMap {
                    ["AgentID"] = OSD.FromUUID(this.AgentID),
                    ["SessionID"] = OSD.FromUUID(this.SessionID),
                };
            }
            /// <summary>
            /// A key missing from the map leaves its field as it was, so a partial map updates only
            /// the fields it names.
            /// </summary>
            public void FromOSD(OSDMap _map) {
                OSD tmp;
                if (_map.TryGetValue("AgentID", out tmp)) { AgentID = tmp.AsUUID();}
                if (_map.TryGetValue("SessionID", out tmp)) { SessionID = tmp.AsUUID();}
            }
            /// <summary>Writes the fields as readable text</summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result) {
                string _v;
                // Each field is first offered to PacketDecoder.TrySpecialDecode under a dotted key
                // such as UpdateTaskInventory.AgentData.AgentID. Only when that returns false is
                // the default line written: name right-aligned in 30 columns, value left-aligned
                // in 40, and the type tag in brackets.
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.AgentID", this.AgentID, out _v)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "AgentID", this.AgentID, "UUID"); } else { _result.AppendLine(_v); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.SessionID", this.SessionID, out _v)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SessionID", this.SessionID, "UUID"); } else { _result.AppendLine(_v); }
            }

        }
        /// <summary>
        /// Fixed 5-byte block holding a 32-bit local ID and one key byte; it is read and written
        /// between AgentData and InventoryData.
        /// </summary>
        public sealed class UpdateDataBlock : PacketBlock {
            public uint LocalID;
            public byte Key;
            /// <summary>
            /// 4 bytes for LocalID plus 1 for Key.
            /// </summary>
            public override int Length { 
                get { 
                    { return 5; }
                }
            }
            public UpdateDataBlock() { }
            public UpdateDataBlock(byte[] bytes, ref int i) { FromBytes(bytes, ref i); }
            /// <summary>
            /// Reads LocalID, then Key, and advances i by 5; an index past the end of bytes becomes
            /// MalformedDataException.
            /// </summary>
            public override void FromBytes(byte[] bytes, ref int i)
            {
                try {
                    // Assembles the uint with the least significant byte first: the bytes 0x2A
                    // 0x01 0x00 0x00 give 42 + 256 = 298.
                    LocalID = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    Key = bytes[i++];
                } catch (Exception) {
                    throw new MalformedDataException();
                }

            }
            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "LocalID");
                // Utils.UIntToBytes must produce the same byte order that FromBytes reassembles,
                // or a written packet will not read back to the same LocalID.
                Utils.UIntToBytes(LocalID, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, "Key");
                bytes[i++] = Key;

            }
            /// <summary>
            /// LocalID is stored as 4 raw binary bytes rather than as an integer, while Key is
            /// stored as an integer.
            /// </summary>
            public OSDMap ToOSD() {
                return new OSDMap {
                    ["LocalID"] = OSD.FromBinary(Utils.UIntToBytes(this.LocalID)),
                    ["Key"] = OSD.FromInteger(this.Key),
                };
            }
            public void FromOSD(OSDMap _map) {
                OSD tmp;
                // A LocalID value that is not binary, or is shorter than 4 bytes, yields 0 rather
                // than an exception, so a key that is present always overwrites the field.
                if (_map.TryGetValue("LocalID", out tmp)) { var b = tmp.AsBinary(); LocalID = b != null && b.Length >= 4 ? Utils.BytesToUInt(b) : 0;}
                if (_map.TryGetValue("Key", out tmp)) { Key = (byte)tmp.AsInteger();}
            }
            /// <summary>Writes the fields as readable text</summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result) {
                string _v;
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.LocalID", this.LocalID, out _v)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "LocalID", this.LocalID, "uint"); } else { _result.AppendLine(_v); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.Key", this.Key, out _v)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Key", this.Key, "byte"); } else { _result.AppendLine(_v); }
            }

        }
        /// <summary>
        /// Variable-length item record: 136 fixed bytes plus Name and Description, each preceded by
        /// a one-byte length. It is the last block on the wire.
        /// </summary>
        public sealed class InventoryDataBlock : PacketBlock {
            /// <summary>UUID of item to update or replace</summary>
            public UUID ItemID;
            /// <summary>Parent folder of item</summary>
            public UUID FolderID;
            /// <summary>Creator of the item</summary>
            public UUID CreatorID;
            /// <summary>Owner of the item</summary>
            public UUID OwnerID;
            /// <summary>Group of the item</summary>
            public UUID GroupID;
            /// <summary>Item base permission mask</summary>
            public uint BaseMask;
            /// <summary>Item owner permission mask</summary>
            public uint OwnerMask;
            /// <summary>Item group permission mask</summary>
            public uint GroupMask;
            /// <summary>Item everyone permission mask</summary>
            public uint EveryoneMask;
            /// <summary>Item next owner permission mask</summary>
            public uint NextOwnerMask;
            /// <summary>Whether or not the group owns the item</summary>
            public bool GroupOwned;
            /// <summary>UUID of the transaction for the current item state</summary>
            public UUID TransactionID;
            /// <summary>
            /// Type and InvType each travel as one byte reinterpreted as signed, so a wire byte
            /// 0xFF reads as -1 and -1 is written back as 0xFF.
            /// </summary>
            public sbyte Type;
            public sbyte InvType;
            /// <summary>Item flags</summary>
            public uint Flags;
            /// <summary>Sale type field</summary>
            public byte SaleType;
            /// <summary>Current item sale price</summary>
            public int SalePrice;
            /// <summary>Name of item</summary>
            public byte[] Name;
            /// <summary>Item description</summary>
            public byte[] Description;
            /// <summary>Creation date of the item</summary>
            public int CreationDate;
            /// <summary>CRC for the item</summary>
            public uint CRC;
            /// <summary>
            /// The 136 fixed bytes are six UUIDs (96), five masks (20), GroupOwned (1), Type and
            /// InvType (2), Flags (4), SaleType (1), SalePrice (4), CreationDate (4) and CRC (4). A
            /// null Name or Description still costs its length byte, so a 5-byte Name with a null
            /// Description gives 136 + 1 + 5 + 1 = 143.
            /// </summary>
            public override int Length { 
                get { 
                    {
                        int length = 136;
                        length++;
                        if (Name != null)
                        { length += Name.Length;}
                        length++;
                        if (Description != null)
                        { length += Description.Length;}
                        return length;
                    }
                }
            }
            public InventoryDataBlock() { }
            public InventoryDataBlock(byte[] bytes, ref int i) { FromBytes(bytes, ref i); }
            /// <summary>
            /// Reads the fields strictly in declaration order and advances i by 138 plus the two
            /// string lengths. Any read past the end of bytes, including a length byte that claims
            /// more data than remains, is rethrown as MalformedDataException.
            /// </summary>
            public override void FromBytes(byte[] bytes, ref int i)
            {
                try {
                    ItemID = new UUID(bytes, i); i += 16;
                    FolderID = new UUID(bytes, i); i += 16;
                    CreatorID = new UUID(bytes, i); i += 16;
                    OwnerID = new UUID(bytes, i); i += 16;
                    GroupID = new UUID(bytes, i); i += 16;
                    BaseMask = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    OwnerMask = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    GroupMask = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    EveryoneMask = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    NextOwnerMask = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    // Any nonzero byte counts as true, while ToBytes only ever writes 1 or 0.
                    GroupOwned = (bytes[i++] != 0);
                    TransactionID = new UUID(bytes, i); i += 16;
                    Type = (sbyte)bytes[i++];
                    InvType = (sbyte)bytes[i++];
                    Flags = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                    SaleType = bytes[i++];
                    // SalePrice and CreationDate skip the uint cast, so the top byte carries the
                    // sign: FF FF FF FF adds up to 255 + 65280 + 16711680 - 16777216 = -1.
                    SalePrice = bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24);
                    // Each string has a single length byte, so at most 255 bytes are read. A zero
                    // length gives an empty array, so after FromBytes Name and Description are
                    // never null.
                    int length = bytes[i++];
                    if (length > 0) {
                        Name = new byte[length];
                        Buffer.BlockCopy(bytes, i, Name, 0, length); i += length;
                    }
                    else { Name = Array.Empty<byte>(); }

                    // Description starts right after Name's bytes and follows the same length-byte
                    // rule.
                    length = bytes[i++];
                    if (length > 0) {
                        Description = new byte[length];
                        Buffer.BlockCopy(bytes, i, Description, 0, length); i += length;
                    }
                    else { Description = Array.Empty<byte>(); }

                    CreationDate = bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24);
                    CRC = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
                } catch (Exception) {
                    throw new MalformedDataException();
                }

            }
            /// <summary>
            /// Writes the layout FromBytes reads, in the same order, checking room through
            /// GeneratedEnsure before the writes. The caller must size the buffer from Length
            /// beforehand.
            /// </summary>
            public override void ToBytes(byte[] bytes, ref int i)
            {
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "ItemID");
                ItemID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "FolderID");
                FolderID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "CreatorID");
                CreatorID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "OwnerID");
                OwnerID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "GroupID");
                GroupID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "BaseMask");
                Utils.UIntToBytes(BaseMask, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "OwnerMask");
                Utils.UIntToBytes(OwnerMask, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "GroupMask");
                Utils.UIntToBytes(GroupMask, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "EveryoneMask");
                Utils.UIntToBytes(EveryoneMask, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "NextOwnerMask");
                Utils.UIntToBytes(NextOwnerMask, bytes, i); i += 4;
                bytes[i++] = (byte)((GroupOwned ? 1 : 0));
                GeneratedEnsure.EnsureRemaining(bytes, i, 16, "TransactionID");
                TransactionID.ToBytes(bytes, i); i += 16;
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, "Type");
                bytes[i++] = (byte)Type;
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, "InvType");
                bytes[i++] = (byte)InvType;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "Flags");
                Utils.UIntToBytes(Flags, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 1, "SaleType");
                bytes[i++] = SaleType;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "SalePrice");
                Utils.IntToBytes(SalePrice, bytes, i); i += 4;
                // A null Name is written as a single zero length byte, which FromBytes reads back
                // as an empty array rather than null; Description below is handled the same way.
                if (Name != null) {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1 + Name.Length, "Name");
                    bytes[i++] = (byte)Name.Length;
                    Buffer.BlockCopy(Name, 0, bytes, i, Name.Length); i += Name.Length;
                } else {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1, "Name");
                    bytes[i++] = 0;
                }
                if (Description != null) {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1 + Description.Length, "Description");
                    bytes[i++] = (byte)Description.Length;
                    Buffer.BlockCopy(Description, 0, bytes, i, Description.Length); i += Description.Length;
                } else {
                    GeneratedEnsure.EnsureRemaining(bytes, i, 1, "Description");
                    bytes[i++] = 0;
                }
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "CreationDate");
                Utils.IntToBytes(CreationDate, bytes, i); i += 4;
                GeneratedEnsure.EnsureRemaining(bytes, i, 4, "CRC");
                Utils.UIntToBytes(CRC, bytes, i); i += 4;

            }
            /// <summary>
            /// The masks, Flags and CRC are stored as 4-byte binary values, Name and Description as
            /// raw bytes, and a null array becomes empty binary.
            /// </summary>
            public OSDMap ToOSD() {
                return new OSDMap {
                    ["ItemID"] = OSD.FromUUID(this.ItemID),
                    ["FolderID"] = OSD.FromUUID(this.FolderID),
                    ["CreatorID"] = OSD.FromUUID(this.CreatorID),
                    ["OwnerID"] = OSD.FromUUID(this.OwnerID),
                    ["GroupID"] = OSD.FromUUID(this.GroupID),
                    ["BaseMask"] = OSD.FromBinary(Utils.UIntToBytes(this.BaseMask)),
                    ["OwnerMask"] = OSD.FromBinary(Utils.UIntToBytes(this.OwnerMask)),
                    ["GroupMask"] = OSD.FromBinary(Utils.UIntToBytes(this.GroupMask)),
                    ["EveryoneMask"] = OSD.FromBinary(Utils.UIntToBytes(this.EveryoneMask)),
                    ["NextOwnerMask"] = OSD.FromBinary(Utils.UIntToBytes(this.NextOwnerMask)),
                    ["GroupOwned"] = OSD.FromBoolean(this.GroupOwned),
                    ["TransactionID"] = OSD.FromUUID(this.TransactionID),
                    ["Type"] = OSD.FromInteger(this.Type),
                    ["InvType"] = OSD.FromInteger(this.InvType),
                    ["Flags"] = OSD.FromBinary(Utils.UIntToBytes(this.Flags)),
                    ["SaleType"] = OSD.FromInteger(this.SaleType),
                    ["SalePrice"] = OSD.FromInteger(this.SalePrice),
                    ["Name"] = this.Name != null ? OSD.FromBinary(this.Name) : OSD.FromBinary(Array.Empty<byte>()),
                    ["Description"] = this.Description != null ? OSD.FromBinary(this.Description) : OSD.FromBinary(Array.Empty<byte>()),
                    ["CreationDate"] = OSD.FromInteger(this.CreationDate),
                    ["CRC"] = OSD.FromBinary(Utils.UIntToBytes(this.CRC)),
                };
            }
            /// <summary>
            /// Each key that is present overwrites its field and each absent key leaves its field
            /// alone; malformed binary for a uint field becomes 0.
            /// </summary>
            public void FromOSD(OSDMap _map) {
                OSD tmp;
                if (_map.TryGetValue("ItemID", out tmp)) { ItemID = tmp.AsUUID();}
                if (_map.TryGetValue("FolderID", out tmp)) { FolderID = tmp.AsUUID();}
                if (_map.TryGetValue("CreatorID", out tmp)) { CreatorID = tmp.AsUUID();}
                if (_map.TryGetValue("OwnerID", out tmp)) { OwnerID = tmp.AsUUID();}
                if (_map.TryGetValue("GroupID", out tmp)) { GroupID = tmp.AsUUID();}
                if (_map.TryGetValue("BaseMask", out tmp)) { var b = tmp.AsBinary(); BaseMask = b != null && b.Length >= 4 ? Utils.BytesToUInt(b) : 0;}
                if (_map.TryGetValue("OwnerMask", out tmp)) { var b = tmp.AsBinary(); OwnerMask = b != null && b.Length >= 4 ? Utils.BytesToUInt(b) : 0;}
                if (_map.TryGetValue("GroupMask", out tmp)) { var b = tmp.AsBinary(); GroupMask = b != null && b.Length >= 4 ? Utils.BytesToUInt(b) : 0;}
                if (_map.TryGetValue("EveryoneMask", out tmp)) { var b = tmp.AsBinary(); EveryoneMask = b != null && b.Length >= 4 ? Utils.BytesToUInt(b) : 0;}
                if (_map.TryGetValue("NextOwnerMask", out tmp)) { var b = tmp.AsBinary(); NextOwnerMask = b != null && b.Length >= 4 ? Utils.BytesToUInt(b) : 0;}
                if (_map.TryGetValue("GroupOwned", out tmp)) { GroupOwned = tmp.AsBoolean();}
                if (_map.TryGetValue("TransactionID", out tmp)) { TransactionID = tmp.AsUUID();}
                if (_map.TryGetValue("Type", out tmp)) { Type = (sbyte)tmp.AsInteger();}
                if (_map.TryGetValue("InvType", out tmp)) { InvType = (sbyte)tmp.AsInteger();}
                if (_map.TryGetValue("Flags", out tmp)) { var b = tmp.AsBinary(); Flags = b != null && b.Length >= 4 ? Utils.BytesToUInt(b) : 0;}
                if (_map.TryGetValue("SaleType", out tmp)) { SaleType = (byte)tmp.AsInteger();}
                if (_map.TryGetValue("SalePrice", out tmp)) { SalePrice = tmp.AsInteger();}
                // Name and Description accept either a string, converted with Utils.StringToBytes,
                // or binary; a null binary result is stored as an empty array.
                if (_map.TryGetValue("Name", out tmp)) { Name = tmp.Type == OSDType.String ? Utils.StringToBytes(tmp.AsString()) : tmp.AsBinary() ?? Array.Empty<byte>();}
                if (_map.TryGetValue("Description", out tmp)) { Description = tmp.Type == OSDType.String ? Utils.StringToBytes(tmp.AsString()) : tmp.AsBinary() ?? Array.Empty<byte>();}
                if (_map.TryGetValue("CreationDate", out tmp)) { CreationDate = tmp.AsInteger();}
                if (_map.TryGetValue("CRC", out tmp)) { var b = tmp.AsBinary(); CRC = b != null && b.Length >= 4 ? Utils.BytesToUInt(b) : 0;}
            }
            /// <summary>Writes the fields as readable text</summary>
            internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result) {
                string _v;
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.ItemID", this.ItemID, out _v)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "ItemID", this.ItemID, "UUID"); } else { _result.AppendLine(_v); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.FolderID", this.FolderID, out _v)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "FolderID", this.FolderID, "UUID"); } else { _result.AppendLine(_v); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.CreatorID", this.CreatorID, out _v)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "CreatorID", this.CreatorID, "UUID"); } else { _result.AppendLine(_v); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.OwnerID", this.OwnerID, out _v)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "OwnerID", this.OwnerID, "UUID"); } else { _result.AppendLine(_v); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.GroupID", this.GroupID, out _v)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "GroupID", this.GroupID, "UUID"); } else { _result.AppendLine(_v); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.BaseMask", this.BaseMask, out _v)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "BaseMask", this.BaseMask, "uint"); } else { _result.AppendLine(_v); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.OwnerMask", this.OwnerMask, out _v)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "OwnerMask", this.OwnerMask, "uint"); } else { _result.AppendLine(_v); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.GroupMask", this.GroupMask, out _v)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "GroupMask", this.GroupMask, "uint"); } else { _result.AppendLine(_v); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.EveryoneMask", this.EveryoneMask, out _v)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "EveryoneMask", this.EveryoneMask, "uint"); } else { _result.AppendLine(_v); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.NextOwnerMask", this.NextOwnerMask, out _v)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "NextOwnerMask", this.NextOwnerMask, "uint"); } else { _result.AppendLine(_v); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.GroupOwned", this.GroupOwned, out _v)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "GroupOwned", this.GroupOwned, "bool"); } else { _result.AppendLine(_v); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.TransactionID", this.TransactionID, out _v)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "TransactionID", this.TransactionID, "UUID"); } else { _result.AppendLine(_v); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.Type", this.Type, out _v)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Type", this.Type, "sbyte"); } else { _result.AppendLine(_v); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.InvType", this.InvType, out _v)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "InvType", this.InvType, "sbyte"); } else { _result.AppendLine(_v); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.Flags", this.Flags, out _v)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Flags", this.Flags, "uint"); } else { _result.AppendLine(_v); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.SaleType", this.SaleType, out _v)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SaleType", this.SaleType, "byte"); } else { _result.AppendLine(_v); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.SalePrice", this.SalePrice, out _v)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SalePrice", this.SalePrice, "int"); } else { _result.AppendLine(_v); }
                // Name and Description are shown as text through Utils.BytesToString, and null is
                // shown as an empty string.
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.Name", this.Name, out _v)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Name", Utils.BytesToString(this.Name ?? Array.Empty<byte>()), "String"); } else { _result.AppendLine(_v); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.Description", this.Description, out _v)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Description", Utils.BytesToString(this.Description ?? Array.Empty<byte>()), "String"); } else { _result.AppendLine(_v); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.CreationDate", this.CreationDate, out _v)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "CreationDate", this.CreationDate, "int"); } else { _result.AppendLine(_v); }
                if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.CRC", this.CRC, out _v)) { _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "CRC", this.CRC, "uint"); } else { _result.AppendLine(_v); }
            }

        }

        #endregion Block Classes
        #region Packet Data Members
        /// <summary>
        /// Each block appears exactly once. A null block is skipped by Length and ToBytes, becomes
        /// an empty map in PacketToOSD, and shows as an empty section in DecodePayload.
        /// </summary>
        public AgentDataBlock AgentData;
        public UpdateDataBlock UpdateData;
        public InventoryDataBlock InventoryData;
        /// <summary>
        /// Starts from a base of 10 and adds the Length of each non-null block. This matches the
        /// sum ToBytes uses to size its buffer, except that ToBytes also counts the ack list.
        /// </summary>
        public override int Length { 
            get { 
                {
                    int length = 10;
                    if (AgentData != null)
                    { length += AgentData.Length;}
                    if (UpdateData != null)
                    { length += UpdateData.Length;}
                    if (InventoryData != null)
                    { length += InventoryData.Length;}
                    return length;
                }
            }
        }
        #endregion Packet Data Members
        #region Constructors & Factory
        /// <summary>Initializes a new instance of the UpdateTaskInventoryPacket class</summary>
        public UpdateTaskInventoryPacket()
        {
            this.HasVariableBlocks = false;
            // Fixes the header flags once per instance; both FromBytes overloads later replace
            // them with the header they read or are given.
            this.Type = PacketType.UpdateTaskInventory;
            this.Header = default(Header);
            this.Header.Frequency = PacketFrequency.Low;
            this.Header.ID = 286;
            this.Header.Reliable = true;
            this.Header.Zerocoded = true;
			// Creating all three blocks up front means a new packet serializes as full blocks with
			// zero-valued fields and zero length bytes for Name and Description.
			AgentData = new AgentDataBlock();
			UpdateData = new UpdateDataBlock();
			InventoryData = new InventoryDataBlock();

        }

        /// <summary>
        /// Constructor, takes a byte array of the packet data, 
        /// Handles Zerocoding after the Header is decoded and before the rest 
        /// of the packet body is decoded
        /// </summary>
        /// <param name="bytes">Raw, single packet buffer</param>
        /// <param name="i">Position with in the buffer to start decoding</param>
        public UpdateTaskInventoryPacket(byte[] bytes, ref int i) : this()
        {
            // packetEnd is set to the last valid index. Because zeroBuffer is null, no
            // zero-decoding happens here, so bytes must already hold an unencoded body.
            int packetEnd = bytes.Length - 1;
            this.FromBytes(bytes, ref i, ref packetEnd, null);
        }


        /// <summary>
        /// Constructor, assumes the header and body of the packet are in the same buffer,
        /// but the buffer has already been advanced past the header
        /// </summary>
        /// <param name="head">Packet header</param>
        /// <param name="bytes">Raw packet buffer</param>
        /// <param name="i">Buffer position</param>
        public UpdateTaskInventoryPacket(Header head, byte[] bytes, ref int i) : this()
        {
            // Takes an already decoded header and reads the body from bytes starting at i, with no
            // zero-decoding.
            int packetEnd = bytes.Length - 1;
            this.FromBytes(head, bytes, ref i, ref packetEnd);
        }

        #endregion Constructors & Factory
        #region FromBytes

        /// <summary>
        /// Reads the header first, which advances i and may update packetEnd, and then reads the
        /// blocks in the fixed order.
        /// </summary>
        public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
        {
            this.Header.FromBytes(bytes, ref i, ref packetEnd);
            if (Header.Zerocoded && zeroBuffer != null)
            {
                // When the header is zerocoded and a buffer is supplied, the first packetEnd + 1
                // bytes are passed to Helpers.ZeroDecode. packetEnd then becomes the last index of
                // the decoded data, and every block read below uses zeroBuffer at the same offset
                // i.
                packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;
                bytes = zeroBuffer;
            }
			// Blocks set to null since construction are recreated so all three can be filled. A
			// MalformedDataException from any block stops reading and leaves the later blocks
			// unchanged.
			if (AgentData == null) { AgentData = new AgentDataBlock(); }
			AgentData.FromBytes(bytes, ref i);

			if (UpdateData == null) { UpdateData = new UpdateDataBlock(); }
			UpdateData.FromBytes(bytes, ref i);

			if (InventoryData == null) { InventoryData = new InventoryDataBlock(); }
			InventoryData.FromBytes(bytes, ref i);


        }
        #endregion FromBytes
        #region ToBytes
        /// <summary>
        /// Stores the given header as is and reads the blocks from i; packetEnd is not used.
        /// </summary>
        public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
        {
            this.Header = header;
			if (AgentData == null) { AgentData = new AgentDataBlock(); }
			AgentData.FromBytes(bytes, ref i);
			if (UpdateData == null) { UpdateData = new UpdateDataBlock(); }
			UpdateData.FromBytes(bytes, ref i);
			if (InventoryData == null) { InventoryData = new InventoryDataBlock(); }
			InventoryData.FromBytes(bytes, ref i);
        }


        /// <summary>
        /// Sizes the array exactly: the base of 10, plus each non-null block, plus 4 bytes per ack
        /// and one more byte when any acks exist, so three acks add 13. The writes below must
        /// follow the same order and conditions or the array is too short.
        /// </summary>
        public override byte[] ToBytes()
        {
            int length = 10;
            if (AgentData != null) { length += AgentData.Length; }
            if (UpdateData != null) { length += UpdateData.Length; }
            if (InventoryData != null) { length += InventoryData.Length; }
            if (Header.AckList != null && Header.AckList.Length > 0)
            { length += Header.AckList.Length * 4 + 1; }
            byte[] bytes = new byte[length];
            int i = 0;
            // The header goes first, then the blocks in wire order, and the acks last.
            Header.ToBytes(bytes, ref i);
            if (AgentData != null) { AgentData.ToBytes(bytes, ref i); }
            if (UpdateData != null) { UpdateData.ToBytes(bytes, ref i); }
            if (InventoryData != null) { InventoryData.ToBytes(bytes, ref i); }
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        /// <summary>
        /// This packet always fits in one buffer, so this returns a single-element array.
        /// </summary>
        public override byte[][] ToBytesMultiple()
        {
            return new[] { this.ToBytes() };
        }

        public override bool UsesBufferPooling => true;

        /// <summary>
        /// Same layout as ToBytes, but the buffer is leased from pool. size receives the computed
        /// length so callers know how many leading bytes of the leased array form the packet.
        /// </summary>
        public override byte[] ToBytes(IByteBufferPool pool, ref int size)
        {
            int length = 10;
            if (AgentData != null)
            { length += AgentData.Length; }
            if (UpdateData != null)
            { length += UpdateData.Length; }
            if (InventoryData != null)
            { length += InventoryData.Length; }
            if (Header.AckList != null && Header.AckList.Length > 0)
            { length += Header.AckList.Length * 4 + 1; }
            size = length;
            byte[] bytes = pool.LeaseBytes(length);
            int i = 0;
            Header.ToBytes(bytes, ref i);
            if (AgentData != null) { AgentData.ToBytes(bytes, ref i); }
            if (UpdateData != null) { UpdateData.ToBytes(bytes, ref i); }
            if (InventoryData != null) { InventoryData.ToBytes(bytes, ref i); }
            if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
            return bytes;
        }

        /// <summary>
        /// Ignores pool and builds unpooled arrays through ToBytesMultiple, so each size equals its
        /// array's Length.
        /// </summary>
        public override byte[][] ToBytesMultiple(IByteBufferPool pool, out int[] sizes)
        {
            byte[][] bufs = ToBytesMultiple();
            sizes = new int[bufs.Length];
            for (int n = 0; n < bufs.Length; n++)
            {
                sizes[n] = bufs[n].Length;
            }

            return bufs;
        }
        #endregion ToBytes

        /// <summary>
        /// Convert this packet to an OSD representation
        /// </summary>
        /// <returns>Serialized packet as OSD</returns>
        public override LibreMetaverse.StructuredData.OSDMap PacketToOSD()
        {
            // Each block is wrapped in a one-element OSDArray under its block name, and a null
            // block becomes an empty map so the key is still present.
            var _map = new LibreMetaverse.StructuredData.OSDMap();
            var _AgentData = new LibreMetaverse.StructuredData.OSDArray(1);
            _AgentData.Add(AgentData != null ? AgentData.ToOSD() : new OSDMap());
            _map["AgentData"] = _AgentData;
            var _UpdateData = new LibreMetaverse.StructuredData.OSDArray(1);
            _UpdateData.Add(UpdateData != null ? UpdateData.ToOSD() : new OSDMap());
            _map["UpdateData"] = _UpdateData;
            var _InventoryData = new LibreMetaverse.StructuredData.OSDArray(1);
            _InventoryData.Add(InventoryData != null ? InventoryData.ToOSD() : new OSDMap());
            _map["InventoryData"] = _InventoryData;
            return _map;
        }


        /// <summary>
        /// Create Packet from OSD 
        /// </summary>
        /// <param name="_map">OSDMap with deserialized data </param>
        public override void PacketFromOSD(LibreMetaverse.StructuredData.OSDMap _map)
        {
            OSD tmp;
            // A block is updated only when its key holds an OSDArray whose first element is an
            // OSDMap, and a null block is created first. Extra elements are ignored, and a missing
            // or mismatched key leaves the block unchanged.
            if (_map.TryGetValue("AgentData", out tmp) && tmp is LibreMetaverse.StructuredData.OSDArray _AgentData && _AgentData.Count > 0 && _AgentData[0] is OSDMap) { if (AgentData == null) { AgentData = new AgentDataBlock();} AgentData.FromOSD((OSDMap)_AgentData[0]);}
            if (_map.TryGetValue("UpdateData", out tmp) && tmp is LibreMetaverse.StructuredData.OSDArray _UpdateData && _UpdateData.Count > 0 && _UpdateData[0] is OSDMap) { if (UpdateData == null) { UpdateData = new UpdateDataBlock();} UpdateData.FromOSD((OSDMap)_UpdateData[0]);}
            if (_map.TryGetValue("InventoryData", out tmp) && tmp is LibreMetaverse.StructuredData.OSDArray _InventoryData && _InventoryData.Count > 0 && _InventoryData[0] is OSDMap) { if (InventoryData == null) { InventoryData = new InventoryDataBlock();} InventoryData.FromOSD((OSDMap)_InventoryData[0]);}
        }
        #region Helpers

        /// <summary>
        /// Pretty print the message payload
        /// </summary>
        /// <param name="_result">string builder</param>
        internal override void DecodePayload(ref StringBuilder _result) {
            // The enum name of the packet type, set by the constructor, is the first part of every
            // field key passed to TrySpecialDecode.
            var _pktName = Type.ToString();
            // Each section heading is written even when its block is null, so an absent block
            // shows as an empty section.
            _result.AppendFormat("{0,30}\n", "-- AgentData --");
            if (AgentData != null) { AgentData.DecodeBlock(_pktName, "AgentData", ref _result);}
            _result.AppendFormat("{0,30}\n", "-- UpdateData --");
            if (UpdateData != null) { UpdateData.DecodeBlock(_pktName, "UpdateData", ref _result);}
            _result.AppendFormat("{0,30}\n", "-- InventoryData --");
            if (InventoryData != null) { InventoryData.DecodeBlock(_pktName, "InventoryData", ref _result);}
        }

        #endregion

    }

}
