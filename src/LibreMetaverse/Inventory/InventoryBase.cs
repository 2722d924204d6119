using System;
using MessagePack;

namespace LibreMetaverse
{
    /// <summary>
    /// An entry of an avatar's inventory, a folder or an item; serialised as a union of its kinds
    /// </summary>
    [Union(0, typeof(InventoryFolder))]
    [Union(1, typeof(InventoryItem))]
    [Union(2, typeof(InventoryAnimation))]
    [Union(3, typeof(InventoryAttachment))]
    [Union(4, typeof(InventoryCallingCard))]
    [Union(5, typeof(InventoryCategory))]
    [Union(6, typeof(InventoryGesture))]
    [Union(7, typeof(InventoryLSL))]
    [Union(8, typeof(InventoryLandmark))]
    [Union(9, typeof(InventoryMaterial))]
    [Union(10, typeof(InventoryNotecard))]
    [Union(11, typeof(InventoryObject))]
    [Union(12, typeof(InventorySettings))]
    [Union(13, typeof(InventorySnapshot))]
    [Union(14, typeof(InventorySound))]
    [Union(15, typeof(InventoryTexture))]
    [Union(16, typeof(InventoryWearable))]
    public abstract class InventoryBase
    {
        public UUID UUID;
        public UUID ParentUUID;
        public string Name;
        public UUID OwnerID;

        /// <summary>A folder does not store it: it is a Category from its constructor on</summary>
        [IgnoreMember]
        public virtual InventoryType InventoryType { get; set; }

        protected InventoryBase(UUID uuid)
        {
            UUID = uuid;
        }

        public override string ToString() => Name;
    }

    /// <summary>
    /// A folder of an avatar's inventory
    /// </summary>
    [MessagePackObject(true)]
    public class InventoryFolder : InventoryBase
    {
        public FolderType PreferredType = FolderType.None;
        public int Version;
        public int DescendentCount;

        public InventoryFolder(UUID uuid)
            : base(uuid)
        {
            InventoryType = InventoryType.Category;
        }
    }

    /// <summary>
    /// An item of an avatar's inventory
    /// </summary>
    [MessagePackObject(true)]
    public class InventoryItem : InventoryBase
    {
        public UUID AssetUUID;
        public Permissions Permissions;
        public AssetType AssetType;
        public override InventoryType InventoryType { get; set; }
        public UUID CreatorID;
        public string Description;
        public UUID GroupID;
        public bool GroupOwned;
        public int SalePrice;
        public SaleType SaleType;
        public uint Flags;
        public DateTime CreationDate;
        public UUID TransactionID;
        public UUID LastOwnerID;

        public InventoryItem(UUID uuid)
            : this(InventoryType.Unknown, uuid)
        {
        }

        public InventoryItem(InventoryType type, UUID uuid)
            : base(uuid)
        {
            InventoryType = type;
        }
    }
}
