using System;
using MessagePack;

namespace LibreMetaverse
{
    /// <summary>The kind of an asset, as the protocol numbers it</summary>
    public enum AssetType : sbyte
    {
        Unknown = -1,
        Texture = 0,
        Sound = 1,
        CallingCard = 2,
        Landmark = 3,
        Clothing = 5,
        Object = 6,
        Notecard = 7,
        Folder = 8,
        LSLText = 10,
        Bodypart = 13,
        Animation = 20,
        Gesture = 21,
        Settings = 56,
        Material = 57
    }

    /// <summary>The kind of content a folder is meant for, as the protocol numbers it</summary>
    public enum FolderType : sbyte
    {
        None = -1,
        Texture = 0,
        Sound = 1,
        CallingCard = 2,
        Landmark = 3,
        Clothing = 5,
        Object = 6,
        Notecard = 7,
        Root = 8,
        LSLText = 10,
        BodyPart = 13,
        Trash = 14,
        Snapshot = 15,
        LostAndFound = 16,
        Animation = 20,
        Gesture = 21,
        Settings = 56,
        Material = 57
    }

    /// <summary>The kind of an inventory entry, as the protocol numbers it</summary>
    public enum InventoryType : sbyte
    {
        Unknown = -1,
        Texture = 0,
        Sound = 1,
        CallingCard = 2,
        Landmark = 3,
        Object = 6,
        Notecard = 7,
        Category = 8,
        LSL = 10,
        Snapshot = 15,
        Attachment = 17,
        Wearable = 18,
        Animation = 19,
        Gesture = 20,
        Settings = 25,
        Material = 26
    }

    /// <summary>Permission bits of an inventory item</summary>
    [Flags]
    public enum PermissionMask : uint
    {
        None = 0,
        Transfer = 1 << 13,
        Modify = 1 << 14,
        Copy = 1 << 15,
        Move = 1 << 19,
        All = 0x7FFFFFFF
    }

    /// <summary>How an item is for sale</summary>
    public enum SaleType : byte
    {
        Not = 0,
        Original = 1,
        Copy = 2,
        Contents = 3
    }

    /// <summary>The permission masks of an inventory item</summary>
    [MessagePackObject(true)]
    public struct Permissions
    {
        public PermissionMask BaseMask;
        public PermissionMask EveryoneMask;
        public PermissionMask GroupMask;
        public PermissionMask NextOwnerMask;
        public PermissionMask OwnerMask;
    }
}
