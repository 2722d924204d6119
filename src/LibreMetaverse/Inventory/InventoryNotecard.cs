using MessagePack;

namespace LibreMetaverse
{
    /// <summary>
    /// Reference to a Notecard object in an avatars inventory
    /// </summary>
    [MessagePackObject(true)]
    public class InventoryNotecard : InventoryItem
    {
        /// <summary>
        /// Construct an InventoryNotecard object
        /// </summary>
        /// <param name="uuid">The UUID of the item</param>
        public InventoryNotecard(UUID uuid)
            :
                base(InventoryType.Notecard, uuid)
        {
        }
    }
}
