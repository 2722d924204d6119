/*
 * Round-trips every inventory kind through MessagePack with the default options, once through the
 * InventoryBase formatter and once through the kind's own type. It checks that the concrete type
 * and every public field come back unchanged. Make fills each field with a distinct non-default
 * value, so a dropped or swapped field shows as a mismatch. Further tests cover lists of
 * InventoryNode wrappers, nil entries, and how a node tree counts, removes and prints children.
 */
using System;
using System.Collections.Generic;
using MessagePack;
using Xunit;

namespace LibreMetaverse.Tests
{
    public class InventoryTests
    {
        private static readonly MessagePackSerializerOptions Options = MessagePackOptions.Default;

        /// <summary>
        /// A kind missing from this list goes untested. Each listed kind needs a public constructor
        /// that takes a UUID, because Make relies on it.
        /// </summary>
        public static TheoryData<Type> Kinds => new TheoryData<Type>
        {
            typeof(InventoryFolder), typeof(InventoryItem), typeof(InventoryAnimation), typeof(InventoryAttachment),
            typeof(InventoryCallingCard), typeof(InventoryCategory), typeof(InventoryGesture), typeof(InventoryLSL),
            typeof(InventoryLandmark), typeof(InventoryMaterial), typeof(InventoryNotecard), typeof(InventoryObject),
            typeof(InventorySettings), typeof(InventorySnapshot), typeof(InventorySound), typeof(InventoryTexture),
            typeof(InventoryWearable),
        };

        private static UUID Id() => new UUID { Guid = Guid.NewGuid() };

        /// <summary>An entry of the given kind with a distinct, non-default value in every member</summary>
        private static InventoryBase Make(Type kind)
        {
            // Activator looks for a constructor taking one UUID. A kind without one throws
            // MissingMethodException here.
            var entry = (InventoryBase)Activator.CreateInstance(kind, Id());
            entry.ParentUUID = Id();
            entry.Name = kind.Name + " name";
            entry.OwnerID = Id();
            if (entry is InventoryFolder folder)
            {
                folder.PreferredType = FolderType.Trash;
                folder.Version = 7;
                folder.DescendentCount = 3;
            }
            else if (entry is InventoryItem item)
            {
                item.AssetUUID = Id();
                item.Permissions = new Permissions { BaseMask = PermissionMask.All, EveryoneMask = PermissionMask.Copy,
                    GroupMask = PermissionMask.Modify, NextOwnerMask = PermissionMask.Transfer, OwnerMask = PermissionMask.Move };
                item.AssetType = AssetType.Notecard;
                // unlike what the constructor sets, so a lost key shows
                item.InventoryType = item.InventoryType == InventoryType.Object ? InventoryType.Sound : InventoryType.Object;
                item.CreatorID = Id();
                item.Description = kind.Name + " description";
                item.GroupID = Id();
                item.GroupOwned = true;
                item.SalePrice = 42;
                item.SaleType = SaleType.Copy;
                // The value lies above int.MaxValue, so it only survives if the full unsigned
                // range is kept.
                item.Flags = 0x80000001;
                // AddTicks(1234567) adds 0.1234567 s. A round trip that keeps only whole seconds
                // or milliseconds therefore fails the comparison.
                item.CreationDate = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc).AddTicks(1234567);
                item.TransactionID = Id();
                item.LastOwnerID = Id();
            }
            return entry;
        }

        private static void AssertSame(InventoryBase expected, InventoryBase actual)
        {
            // Checking the type first means every field of expected also exists on actual, so
            // GetValue cannot throw on a foreign type. Pairing each value with its name makes a
            // failure report which field differed.
            Assert.IsType(expected.GetType(), actual);
            foreach (var field in expected.GetType().GetFields())
                Assert.Equal((field.Name, field.GetValue(expected)), (field.Name, field.GetValue(actual)));
            Assert.Equal(expected.InventoryType, actual.InventoryType);
        }

        [Theory]
        [MemberData(nameof(Kinds))]
        public void EveryKindRoundTripsAsBaseAndAsItself(Type kind)
        {
            var entry = Make(kind);
            // The first call declares InventoryBase, so the base formatter must record and restore
            // the concrete kind. The second call passes the runtime type to the non-generic
            // overload.
            AssertSame(entry, MessagePackSerializer.Deserialize<InventoryBase>(MessagePackSerializer.Serialize(entry, Options), Options));
            AssertSame(entry, (InventoryBase)MessagePackSerializer.Deserialize(kind, MessagePackSerializer.Serialize(kind, entry, Options), Options));
        }

        [Fact]
        public void NodeListRoundTrips()
        {
            var nodes = new List<InventoryNode>();
            foreach (var kind in new[] { typeof(InventoryFolder), typeof(InventoryNotecard), typeof(InventoryMaterial), typeof(InventoryLSL) })
                nodes.Add(new InventoryNode(Make(kind)));

            // The node formatter writes only Data, so the nodes read back start without children.
            var back = MessagePackSerializer.Deserialize<List<InventoryNode>>(MessagePackSerializer.Serialize(nodes, Options), Options);

            Assert.Equal(nodes.Count, back.Count);
            for (var i = 0; i < nodes.Count; i++)
                AssertSame(nodes[i].Data, back[i].Data);
            // A node wrapping a folder reports the Category directory type.
            Assert.Equal(InventoryType.Category, back[0].DirectoryType);
            // Adding one child by hand makes the folder print its name followed by the child
            // count, (1).
            back[0].Nodes.Add(back[1]);
            Assert.Equal("InventoryFolder name (1)", back[0].ToString());
        }

        [Fact]
        public void NilReadsBackAsNull()
        {
            // The null element is written as nil and must stay in place, so the list keeps two
            // entries.
            var list = new List<InventoryBase> { Make(typeof(InventoryNotecard)), null };
            var back = MessagePackSerializer.Deserialize<List<InventoryBase>>(MessagePackSerializer.Serialize(list, Options), Options);
            Assert.Equal(2, back.Count);
            AssertSame(list[0], back[0]);
            Assert.Null(back[1]);
            // A null InventoryNode takes the formatter's nil branch in both directions.
            Assert.Null(MessagePackSerializer.Deserialize<InventoryNode>(MessagePackSerializer.Serialize<InventoryNode>(null, Options), Options));
        }

        [Fact]
        public void NodeTreeRemovesAndPrints()
        {
            var folder = new InventoryNode(new InventoryFolder(Id()) { Name = "Notes" });
            var first = new InventoryNode(new InventoryNotecard(Id()) { Name = "First" });
            var second = new InventoryNode(new InventoryNotecard(Id()) { Name = "Second" });
            folder.Nodes.Add(first);
            folder.Nodes.Add(second);
            Assert.Equal("Notes (2)", folder.ToString());

            // Remove leaves only second in Nodes, and the folder's printed count drops from 2 to
            // 1. A notecard node prints its bare name with no count.
            folder.Remove(first);
            Assert.Equal(new[] { second }, folder.Nodes);
            Assert.Equal("Notes (1)", folder.ToString());
            Assert.Equal("Second", second.ToString());
        }
    }
}
