using MessagePack;

namespace LibreMetaverse
{
    /// <summary>
    /// Reference to a Material object in an avatars inventory
    /// </summary>
    [MessagePackObject(true)]
    public class InventoryMaterial : InventoryItem
    {
        /// <summary>
        /// Construct an InventoryMaterial object
        /// </summary>
        /// <param name="uuid">The UUID of the item</param>
        public InventoryMaterial(UUID uuid)
            :
                base(InventoryType.Material, uuid)
        {
        }
    }
}
