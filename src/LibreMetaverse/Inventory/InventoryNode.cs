/*
 * Wraps one inventory entry as a tree node, with Data as the entry, Nodes as its children and
 * Parent as the parent's id. Parent, Nodes and DirectoryType are skipped by MessagePack, so a
 * serialized node keeps only Data.
 */
using System.Collections.Generic;
using MessagePack;

namespace LibreMetaverse
{
    [MessagePackObject(true)]
    public class InventoryNode
    {
        [IgnoreMember]
        public UUID Parent;

        [IgnoreMember]
        public InventoryType DirectoryType
        {
            // Reads Unknown when Data is null, and the setter then does nothing.
            get => Data == null ? InventoryType.Unknown : Data.InventoryType;
            set
            {
                if (Data != null) Data.InventoryType = value;
            }
        }

        [IgnoreMember]
        public List<InventoryNode> Nodes = new List<InventoryNode>();

        public InventoryNode(InventoryBase data)
        {
            Data = data;
        }

        public void Remove(InventoryNode node)
        {
            Nodes.Remove(node);
        }

        public InventoryBase Data { get; set; }

        public override string ToString()
        {
            if (DirectoryType == InventoryType.Category)
            {
                // Categories print their child count, so a category "Notes" with three children
                // prints "Notes (3)".
                if (Nodes.Count == 0) return Data.Name;
                return Data.Name + " (" + Nodes.Count + ")";
            }
            return Data.ToString();
        }
    }
}
