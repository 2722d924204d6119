using MessagePack;

namespace LibreMetaverse
{
    /// <summary>Reference to an Animation item in an avatar's inventory</summary>
    [MessagePackObject(true)]
    public class InventoryAnimation : InventoryItem
    {
        public InventoryAnimation(UUID uuid) : base(InventoryType.Animation, uuid) { }
    }

    /// <summary>Reference to an Attachment item in an avatar's inventory</summary>
    [MessagePackObject(true)]
    public class InventoryAttachment : InventoryItem
    {
        public InventoryAttachment(UUID uuid) : base(InventoryType.Attachment, uuid) { }
    }

    /// <summary>Reference to a CallingCard item in an avatar's inventory</summary>
    [MessagePackObject(true)]
    public class InventoryCallingCard : InventoryItem
    {
        public InventoryCallingCard(UUID uuid) : base(InventoryType.CallingCard, uuid) { }
    }

    /// <summary>Reference to a Category item in an avatar's inventory</summary>
    [MessagePackObject(true)]
    public class InventoryCategory : InventoryItem
    {
        public InventoryCategory(UUID uuid) : base(InventoryType.Category, uuid) { }
    }

    /// <summary>Reference to a Gesture item in an avatar's inventory</summary>
    [MessagePackObject(true)]
    public class InventoryGesture : InventoryItem
    {
        public InventoryGesture(UUID uuid) : base(InventoryType.Gesture, uuid) { }
    }

    /// <summary>Reference to an LSL script item in an avatar's inventory</summary>
    [MessagePackObject(true)]
    public class InventoryLSL : InventoryItem
    {
        public InventoryLSL(UUID uuid) : base(InventoryType.LSL, uuid) { }
    }

    /// <summary>Reference to a Landmark item in an avatar's inventory</summary>
    [MessagePackObject(true)]
    public class InventoryLandmark : InventoryItem
    {
        public InventoryLandmark(UUID uuid) : base(InventoryType.Landmark, uuid) { }
    }

    /// <summary>Reference to an Object item in an avatar's inventory</summary>
    [MessagePackObject(true)]
    public class InventoryObject : InventoryItem
    {
        public InventoryObject(UUID uuid) : base(InventoryType.Object, uuid) { }
    }

    /// <summary>Reference to a Settings item in an avatar's inventory</summary>
    [MessagePackObject(true)]
    public class InventorySettings : InventoryItem
    {
        public InventorySettings(UUID uuid) : base(InventoryType.Settings, uuid) { }
    }

    /// <summary>Reference to a Snapshot item in an avatar's inventory</summary>
    [MessagePackObject(true)]
    public class InventorySnapshot : InventoryItem
    {
        public InventorySnapshot(UUID uuid) : base(InventoryType.Snapshot, uuid) { }
    }

    /// <summary>Reference to a Sound item in an avatar's inventory</summary>
    [MessagePackObject(true)]
    public class InventorySound : InventoryItem
    {
        public InventorySound(UUID uuid) : base(InventoryType.Sound, uuid) { }
    }

    /// <summary>Reference to a Texture item in an avatar's inventory</summary>
    [MessagePackObject(true)]
    public class InventoryTexture : InventoryItem
    {
        public InventoryTexture(UUID uuid) : base(InventoryType.Texture, uuid) { }
    }

    /// <summary>Reference to a Wearable item in an avatar's inventory</summary>
    [MessagePackObject(true)]
    public class InventoryWearable : InventoryItem
    {
        public InventoryWearable(UUID uuid) : base(InventoryType.Wearable, uuid) { }
    }
}
