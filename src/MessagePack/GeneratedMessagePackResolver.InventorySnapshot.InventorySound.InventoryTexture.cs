/*
 * Converts LibreMetaverse inventory items to and from MessagePack maps keyed by property name,
 * with one formatter class per item type. Serialize writes a fixed 18-entry map. Each key is
 * written as a stored byte span that already holds its string header, and each value is written
 * either by the writer directly or by the formatter the options' resolver supplies. Deserialize
 * reads a map of any length and key order, matches each key against the same spans with their
 * first byte dropped, and skips keys it does not know. It keeps every recognized value in a local
 * with a seen flag, passes UUID to the constructor, and assigns the other values only when their
 * key was present. Each read is bracketed by the security depth step and a matching depth
 * decrement.
 */
using System;
using System.Buffers;
using MessagePack;

#pragma warning disable SA1129 // Do not use default value type constructor
#pragma warning disable SA1202 // Elements should be ordered by access
#pragma warning disable SA1204 // Static elements should appear before instance elements

namespace MessagePack
{
    internal partial class GeneratedMessagePackResolver
    {
        internal partial class LibreMetaverse
        {
            internal sealed partial class InventorySnapshotFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::LibreMetaverse.InventorySnapshot>
            {
                /// <summary>
                /// Rebuilds an InventorySnapshot from a string-keyed map. It reads the map header,
                /// collects each known entry into a local, then constructs the object from UUID and
                /// copies over only the entries that were present. A nil token gives null. Key
                /// order in the input does not matter, and a key repeated in the map is read again,
                /// so its last value wins.
                /// </summary>
                public global::LibreMetaverse.InventorySnapshot Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                {
                    // TryReadNil consumes the nil token only when one is there, so a null written
                    // by a serializer round-trips to null without touching the depth counter.
                    if (reader.TryReadNil())
                    {
                        return null;
                    }

                    // DepthStep raises the reader's depth and throws once the security options'
                    // maximum nesting is passed. This bounds recursion through nested value
                    // formatters, and it must be paired with the decrement before returning.
                    options.Security.DepthStep(ref reader);
                    // The resolver is read once and reused for every formatter lookup in the loop;
                    // GetFormatterWithVerify throws if the resolver has no formatter for a
                    // requested type.
                    IFormatterResolver formatterResolver = options.Resolver;
                    // The header gives the number of key/value pairs to read, not a byte count. A
                    // token that is not a map makes this throw, so this reader accepts only the
                    // string-keyed map layout.
                    var length = reader.ReadMapHeader();
                    // Each property gets a value local plus a bool flag recording whether its key
                    // was seen. The flag, not the value, decides the later assignment, so an
                    // explicit default such as a zero UUID or false is still copied onto the
                    // result.
                    var __AssetUUID__ = default(global::LibreMetaverse.UUID);
                    var __AssetUUID__b__ = false;
                    var __Permissions__ = default(global::LibreMetaverse.Permissions);
                    var __Permissions__b__ = false;
                    var __AssetType__ = default(global::LibreMetaverse.AssetType);
                    var __AssetType__b__ = false;
                    var __InventoryType__ = default(global::LibreMetaverse.InventoryType);
                    var __InventoryType__b__ = false;
                    var __CreatorID__ = default(global::LibreMetaverse.UUID);
                    var __CreatorID__b__ = false;
                    // Description and Name start as null here; that null reaches the result only
                    // if the key was present with a nil value, otherwise the constructor's value
                    // is kept.
                    var __Description__ = default(string);
                    var __Description__b__ = false;
                    var __GroupID__ = default(global::LibreMetaverse.UUID);
                    var __GroupID__b__ = false;
                    var __GroupOwned__ = default(bool);
                    var __GroupOwned__b__ = false;
                    var __SalePrice__ = default(int);
                    var __SalePrice__b__ = false;
                    var __SaleType__ = default(global::LibreMetaverse.SaleType);
                    var __SaleType__b__ = false;
                    var __Flags__ = default(uint);
                    var __Flags__b__ = false;
                    var __CreationDate__ = default(global::System.DateTime);
                    var __CreationDate__b__ = false;
                    var __TransactionID__ = default(global::LibreMetaverse.UUID);
                    var __TransactionID__b__ = false;
                    var __LastOwnerID__ = default(global::LibreMetaverse.UUID);
                    var __LastOwnerID__b__ = false;
                    // UUID has no seen flag because it is always passed to the constructor; when
                    // its key is absent the constructor receives the default UUID.
                    var __UUID__ = default(global::LibreMetaverse.UUID);
                    var __ParentUUID__ = default(global::LibreMetaverse.UUID);
                    var __ParentUUID__b__ = false;
                    var __Name__ = default(string);
                    var __Name__b__ = false;
                    var __OwnerID__ = default(global::LibreMetaverse.UUID);
                    var __OwnerID__b__ = false;

                    // Example: a map with three entries (Name, UUID and an unrecognized key) runs
                    // this loop three times. It fills the Name and UUID locals, skips the third
                    // value, and leaves every other flag false.
                    for (int i = 0; i < length; i++)
                    {
                        // ReadStringSpan yields the key's UTF-8 bytes without the MessagePack
                        // string header, which is why every comparison below slices the first byte
                        // off the stored span.
                        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                        // Matching is an ordinal, case-sensitive byte comparison, tried in this
                        // fixed order. A key that matches none of the spans falls through to the
                        // skip branch.
                        if (stringKey.SequenceEqual(GetSpan_AssetUUID().Slice(1)))
                        {
                            __AssetUUID__b__ = true;
                            __AssetUUID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                        }
                        else if (stringKey.SequenceEqual(GetSpan_Permissions().Slice(1)))
                        {
                            __Permissions__b__ = true;
                            __Permissions__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.Permissions>().Deserialize(ref reader, options);
                        }
                        else if (stringKey.SequenceEqual(GetSpan_AssetType().Slice(1)))
                        {
                            __AssetType__b__ = true;
                            __AssetType__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.AssetType>().Deserialize(ref reader, options);
                        }
                        else if (stringKey.SequenceEqual(GetSpan_InventoryType().Slice(1)))
                        {
                            __InventoryType__b__ = true;
                            __InventoryType__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.InventoryType>().Deserialize(ref reader, options);
                        }
                        else if (stringKey.SequenceEqual(GetSpan_CreatorID().Slice(1)))
                        {
                            __CreatorID__b__ = true;
                            __CreatorID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                        }
                        else if (stringKey.SequenceEqual(GetSpan_Description().Slice(1)))
                        {
                            __Description__b__ = true;
                            // The string formatter returns null for a nil token, and that null is
                            // still assigned later because the flag is set.
                            __Description__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        }
                        else if (stringKey.SequenceEqual(GetSpan_GroupID().Slice(1)))
                        {
                            __GroupID__b__ = true;
                            __GroupID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                        }
                        else if (stringKey.SequenceEqual(GetSpan_GroupOwned().Slice(1)))
                        {
                            __GroupOwned__b__ = true;
                            // Booleans are read straight from the reader with no resolver lookup;
                            // a token that is not a boolean throws.
                            __GroupOwned__ = reader.ReadBoolean();
                        }
                        else if (stringKey.SequenceEqual(GetSpan_SalePrice().Slice(1)))
                        {
                            __SalePrice__b__ = true;
                            // ReadInt32 accepts any MessagePack integer encoding but throws if the
                            // stored value lies outside the int range, so an out-of-range price
                            // fails the whole read rather than wrapping.
                            __SalePrice__ = reader.ReadInt32();
                        }
                        else if (stringKey.SequenceEqual(GetSpan_SaleType().Slice(1)))
                        {
                            __SaleType__b__ = true;
                            __SaleType__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.SaleType>().Deserialize(ref reader, options);
                        }
                        else if (stringKey.SequenceEqual(GetSpan_Flags().Slice(1)))
                        {
                            __Flags__b__ = true;
                            // Flags is unsigned, so ReadUInt32 rejects negative integers and
                            // values above uint.MaxValue instead of reinterpreting them.
                            __Flags__ = reader.ReadUInt32();
                        }
                        else if (stringKey.SequenceEqual(GetSpan_CreationDate().Slice(1)))
                        {
                            __CreationDate__b__ = true;
                            // DateTime goes through the resolver's formatter, so its wire encoding
                            // depends on the resolver the options carry.
                            __CreationDate__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                        }
                        else if (stringKey.SequenceEqual(GetSpan_TransactionID().Slice(1)))
                        {
                            __TransactionID__b__ = true;
                            __TransactionID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                        }
                        else if (stringKey.SequenceEqual(GetSpan_LastOwnerID().Slice(1)))
                        {
                            __LastOwnerID__b__ = true;
                            __LastOwnerID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                        }
                        else if (stringKey.SequenceEqual(GetSpan_UUID().Slice(1)))
                        {
                            // The decoded UUID is held for the constructor call after the loop
                            // rather than assigned as a property.
                            __UUID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                        }
                        else if (stringKey.SequenceEqual(GetSpan_ParentUUID().Slice(1)))
                        {
                            __ParentUUID__b__ = true;
                            __ParentUUID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                        }
                        else if (stringKey.SequenceEqual(GetSpan_Name().Slice(1)))
                        {
                            __Name__b__ = true;
                            __Name__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        }
                        else if (stringKey.SequenceEqual(GetSpan_OwnerID().Slice(1)))
                        {
                            __OwnerID__b__ = true;
                            __OwnerID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                        }
                        else
                        {
                            // Skip advances past the whole value, including nested maps or arrays,
                            // so a key from another writer does not leave the reader pointing into
                            // the middle of a value.
                            reader.Skip();
                        }
                    }

                    // The object is created only after all entries are read, because UUID is a
                    // constructor argument and may appear anywhere in the map.
                    var ____result = new global::LibreMetaverse.InventorySnapshot(__UUID__);
                    // Only properties whose keys were present are assigned; absent ones keep
                    // whatever the constructor gave them. The assignments run in declaration order
                    // after construction, so each setter sees the UUID already in place.
                    if (__AssetUUID__b__) ____result.AssetUUID = __AssetUUID__;
                    if (__Permissions__b__) ____result.Permissions = __Permissions__;
                    if (__AssetType__b__) ____result.AssetType = __AssetType__;
                    if (__InventoryType__b__) ____result.InventoryType = __InventoryType__;
                    if (__CreatorID__b__) ____result.CreatorID = __CreatorID__;
                    if (__Description__b__) ____result.Description = __Description__;
                    if (__GroupID__b__) ____result.GroupID = __GroupID__;
                    if (__GroupOwned__b__) ____result.GroupOwned = __GroupOwned__;
                    if (__SalePrice__b__) ____result.SalePrice = __SalePrice__;
                    if (__SaleType__b__) ____result.SaleType = __SaleType__;
                    if (__Flags__b__) ____result.Flags = __Flags__;
                    if (__CreationDate__b__) ____result.CreationDate = __CreationDate__;
                    if (__TransactionID__b__) ____result.TransactionID = __TransactionID__;
                    if (__LastOwnerID__b__) ____result.LastOwnerID = __LastOwnerID__;
                    if (__ParentUUID__b__) ____result.ParentUUID = __ParentUUID__;
                    if (__Name__b__) ____result.Name = __Name__;
                    if (__OwnerID__b__) ____result.OwnerID = __OwnerID__;
                    // Undoes the DepthStep above, so values read after this object start from the
                    // same depth as it did.
                    reader.Depth--;
                    return ____result;
                }
            }

            /// <summary>
            /// Formats InventorySound as a string-keyed map with the same eighteen keys and the
            /// same read logic as the snapshot formatter. Its static key spans hold each key's full
            /// encoded bytes, header included, so they can be written raw and sliced for
            /// comparison.
            /// </summary>
            internal sealed class InventorySoundFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::LibreMetaverse.InventorySound>
            {
                // AssetUUID
                private static global::System.ReadOnlySpan<byte> GetSpan_AssetUUID() => new byte[] { 169, 65, 115, 115, 101, 116, 85, 85, 73, 68 };
                // Permissions
                private static global::System.ReadOnlySpan<byte> GetSpan_Permissions() => new byte[] { 171, 80, 101, 114, 109, 105, 115, 115, 105, 111, 110, 115 };
                // AssetType
                private static global::System.ReadOnlySpan<byte> GetSpan_AssetType() => new byte[] { 169, 65, 115, 115, 101, 116, 84, 121, 112, 101 };
                // InventoryType
                private static global::System.ReadOnlySpan<byte> GetSpan_InventoryType() => new byte[] { 173, 73, 110, 118, 101, 110, 116, 111, 114, 121, 84, 121, 112, 101 };
                // CreatorID
                private static global::System.ReadOnlySpan<byte> GetSpan_CreatorID() => new byte[] { 169, 67, 114, 101, 97, 116, 111, 114, 73, 68 };
                // Description
                private static global::System.ReadOnlySpan<byte> GetSpan_Description() => new byte[] { 171, 68, 101, 115, 99, 114, 105, 112, 116, 105, 111, 110 };
                // GroupID
                private static global::System.ReadOnlySpan<byte> GetSpan_GroupID() => new byte[] { 167, 71, 114, 111, 117, 112, 73, 68 };
                // GroupOwned
                private static global::System.ReadOnlySpan<byte> GetSpan_GroupOwned() => new byte[] { 170, 71, 114, 111, 117, 112, 79, 119, 110, 101, 100 };
                // SalePrice
                private static global::System.ReadOnlySpan<byte> GetSpan_SalePrice() => new byte[] { 169, 83, 97, 108, 101, 80, 114, 105, 99, 101 };
                // SaleType
                private static global::System.ReadOnlySpan<byte> GetSpan_SaleType() => new byte[] { 168, 83, 97, 108, 101, 84, 121, 112, 101 };
                // Flags
                private static global::System.ReadOnlySpan<byte> GetSpan_Flags() => new byte[] { 165, 70, 108, 97, 103, 115 };
                // CreationDate
                private static global::System.ReadOnlySpan<byte> GetSpan_CreationDate() => new byte[] { 172, 67, 114, 101, 97, 116, 105, 111, 110, 68, 97, 116, 101 };
                // TransactionID
                private static global::System.ReadOnlySpan<byte> GetSpan_TransactionID() => new byte[] { 173, 84, 114, 97, 110, 115, 97, 99, 116, 105, 111, 110, 73, 68 };
                // LastOwnerID
                private static global::System.ReadOnlySpan<byte> GetSpan_LastOwnerID() => new byte[] { 171, 76, 97, 115, 116, 79, 119, 110, 101, 114, 73, 68 };
                // UUID
                private static global::System.ReadOnlySpan<byte> GetSpan_UUID() => new byte[] { 164, 85, 85, 73, 68 };
                // ParentUUID
                private static global::System.ReadOnlySpan<byte> GetSpan_ParentUUID() => new byte[] { 170, 80, 97, 114, 101, 110, 116, 85, 85, 73, 68 };
                // Name
                private static global::System.ReadOnlySpan<byte> GetSpan_Name() => new byte[] { 164, 78, 97, 109, 101 };
                // OwnerID
                private static global::System.ReadOnlySpan<byte> GetSpan_OwnerID() => new byte[] { 167, 79, 119, 110, 101, 114, 73, 68 };

                /// <summary>
                /// Writes a non-null sound as an 18-entry map in a fixed key order, each entry
                /// being a raw pre-encoded key followed by its value.
                /// </summary>
                public void Serialize(ref MessagePackWriter writer, global::LibreMetaverse.InventorySound value, global::MessagePack.MessagePackSerializerOptions options)
                {
                    // A null item becomes a single nil token, which Deserialize turns back into
                    // null.
                    if (value == null)
                    {
                        writer.WriteNil();
                        return;
                    }

                    // UUID, Permissions, the type enums and DateTime are encoded by the resolver's
                    // formatters, so their wire form follows whatever resolver the options carry.
                    IFormatterResolver formatterResolver = options.Resolver;
                    // The header count must equal the number of key/value pairs written below, and
                    // there are exactly 18. Adding or removing a property without changing this
                    // number yields a map that readers will misparse.
                    writer.WriteMapHeader(18);
                    // WriteRaw copies the span verbatim, header byte included, so no string
                    // encoding work is done per key at write time.
                    writer.WriteRaw(GetSpan_AssetUUID());
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Serialize(ref writer, value.AssetUUID, options);
                    writer.WriteRaw(GetSpan_Permissions());
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.Permissions>().Serialize(ref writer, value.Permissions, options);
                    writer.WriteRaw(GetSpan_AssetType());
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.AssetType>().Serialize(ref writer, value.AssetType, options);
                    writer.WriteRaw(GetSpan_InventoryType());
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.InventoryType>().Serialize(ref writer, value.InventoryType, options);
                    writer.WriteRaw(GetSpan_CreatorID());
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Serialize(ref writer, value.CreatorID, options);
                    writer.WriteRaw(GetSpan_Description());
                    // A null Description is written as nil by the string formatter and read back
                    // as null.
                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Description, options);
                    writer.WriteRaw(GetSpan_GroupID());
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Serialize(ref writer, value.GroupID, options);
                    writer.WriteRaw(GetSpan_GroupOwned());
                    // GroupOwned, SalePrice and Flags use the writer's primitive overloads;
                    // integers get the smallest encoding that holds the value, and Deserialize
                    // reads them back with the matching typed reader calls.
                    writer.Write(value.GroupOwned);
                    writer.WriteRaw(GetSpan_SalePrice());
                    writer.Write(value.SalePrice);
                    writer.WriteRaw(GetSpan_SaleType());
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.SaleType>().Serialize(ref writer, value.SaleType, options);
                    writer.WriteRaw(GetSpan_Flags());
                    writer.Write(value.Flags);
                    writer.WriteRaw(GetSpan_CreationDate());
                    formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.CreationDate, options);
                    writer.WriteRaw(GetSpan_TransactionID());
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Serialize(ref writer, value.TransactionID, options);
                    writer.WriteRaw(GetSpan_LastOwnerID());
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Serialize(ref writer, value.LastOwnerID, options);
                    // UUID sits among the other keys rather than first; the reader builds the
                    // object only after the loop, so its position in the map does not matter.
                    writer.WriteRaw(GetSpan_UUID());
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Serialize(ref writer, value.UUID, options);
                    writer.WriteRaw(GetSpan_ParentUUID());
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Serialize(ref writer, value.ParentUUID, options);
                    writer.WriteRaw(GetSpan_Name());
                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Name, options);
                    writer.WriteRaw(GetSpan_OwnerID());
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Serialize(ref writer, value.OwnerID, options);
                }

                /// <summary>
                /// Mirrors the snapshot reader but constructs an InventorySound. It uses the same
                /// flags, the same key order and the same skipping of unknown keys, and only keys
                /// present in the input overwrite constructor values.
                /// </summary>
                public global::LibreMetaverse.InventorySound Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                {
                    // A nil token is consumed and null returned before any depth tracking, so a
                    // null item needs no decrement.
                    if (reader.TryReadNil())
                    {
                        return null;
                    }

                    // From here on, every normal return must pass through the Depth decrement at
                    // the end of the method.
                    options.Security.DepthStep(ref reader);
                    IFormatterResolver formatterResolver = options.Resolver;
                    // An empty map (length zero) skips the loop entirely and yields a sound built
                    // from the default UUID with no property assigned.
                    var length = reader.ReadMapHeader();
                    var __AssetUUID__ = default(global::LibreMetaverse.UUID);
                    var __AssetUUID__b__ = false;
                    var __Permissions__ = default(global::LibreMetaverse.Permissions);
                    var __Permissions__b__ = false;
                    var __AssetType__ = default(global::LibreMetaverse.AssetType);
                    var __AssetType__b__ = false;
                    var __InventoryType__ = default(global::LibreMetaverse.InventoryType);
                    var __InventoryType__b__ = false;
                    var __CreatorID__ = default(global::LibreMetaverse.UUID);
                    var __CreatorID__b__ = false;
                    var __Description__ = default(string);
                    var __Description__b__ = false;
                    var __GroupID__ = default(global::LibreMetaverse.UUID);
                    var __GroupID__b__ = false;
                    var __GroupOwned__ = default(bool);
                    var __GroupOwned__b__ = false;
                    var __SalePrice__ = default(int);
                    var __SalePrice__b__ = false;
                    var __SaleType__ = default(global::LibreMetaverse.SaleType);
                    var __SaleType__b__ = false;
                    var __Flags__ = default(uint);
                    var __Flags__b__ = false;
                    var __CreationDate__ = default(global::System.DateTime);
                    var __CreationDate__b__ = false;
                    var __TransactionID__ = default(global::LibreMetaverse.UUID);
                    var __TransactionID__b__ = false;
                    var __LastOwnerID__ = default(global::LibreMetaverse.UUID);
                    var __LastOwnerID__b__ = false;
                    // As in the snapshot reader, UUID needs no flag because its local always goes
                    // to the constructor.
                    var __UUID__ = default(global::LibreMetaverse.UUID);
                    var __ParentUUID__ = default(global::LibreMetaverse.UUID);
                    var __ParentUUID__b__ = false;
                    var __Name__ = default(string);
                    var __Name__b__ = false;
                    var __OwnerID__ = default(global::LibreMetaverse.UUID);
                    var __OwnerID__b__ = false;

                    // Each pass consumes exactly one key and one value so the reader stays
                    // aligned; a branch that left its value unread would make the next key read
                    // land on a value.
                    for (int i = 0; i < length; i++)
                    {
                        // The key span comes straight from the reader's buffer, and it is compared
                        // byte for byte, without any string being built.
                        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                        // The chain is tested in the same sequence as the snapshot formatter's,
                        // and the first matching branch handles the key.
                        if (stringKey.SequenceEqual(GetSpan_AssetUUID().Slice(1)))
                        {
                            __AssetUUID__b__ = true;
                            __AssetUUID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                        }
                        else if (stringKey.SequenceEqual(GetSpan_Permissions().Slice(1)))
                        {
                            __Permissions__b__ = true;
                            __Permissions__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.Permissions>().Deserialize(ref reader, options);
                        }
                        else if (stringKey.SequenceEqual(GetSpan_AssetType().Slice(1)))
                        {
                            __AssetType__b__ = true;
                            __AssetType__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.AssetType>().Deserialize(ref reader, options);
                        }
                        else if (stringKey.SequenceEqual(GetSpan_InventoryType().Slice(1)))
                        {
                            __InventoryType__b__ = true;
                            __InventoryType__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.InventoryType>().Deserialize(ref reader, options);
                        }
                        else if (stringKey.SequenceEqual(GetSpan_CreatorID().Slice(1)))
                        {
                            __CreatorID__b__ = true;
                            __CreatorID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                        }
                        else if (stringKey.SequenceEqual(GetSpan_Description().Slice(1)))
                        {
                            __Description__b__ = true;
                            __Description__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        }
                        else if (stringKey.SequenceEqual(GetSpan_GroupID().Slice(1)))
                        {
                            __GroupID__b__ = true;
                            __GroupID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                        }
                        else if (stringKey.SequenceEqual(GetSpan_GroupOwned().Slice(1)))
                        {
                            __GroupOwned__b__ = true;
                            // A repeated GroupOwned key is read again and the later value replaces
                            // the earlier one, with the flag simply staying true.
                            __GroupOwned__ = reader.ReadBoolean();
                        }
                        else if (stringKey.SequenceEqual(GetSpan_SalePrice().Slice(1)))
                        {
                            __SalePrice__b__ = true;
                            // Stored integers outside the int range make this throw, which aborts
                            // the whole sound rather than leaving SalePrice half set.
                            __SalePrice__ = reader.ReadInt32();
                        }
                        else if (stringKey.SequenceEqual(GetSpan_SaleType().Slice(1)))
                        {
                            __SaleType__b__ = true;
                            __SaleType__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.SaleType>().Deserialize(ref reader, options);
                        }
                        else if (stringKey.SequenceEqual(GetSpan_Flags().Slice(1)))
                        {
                            __Flags__b__ = true;
                            // Negative or oversized stored integers make ReadUInt32 throw instead
                            // of being cast into Flags.
                            __Flags__ = reader.ReadUInt32();
                        }
                        else if (stringKey.SequenceEqual(GetSpan_CreationDate().Slice(1)))
                        {
                            __CreationDate__b__ = true;
                            __CreationDate__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                        }
                        else if (stringKey.SequenceEqual(GetSpan_TransactionID().Slice(1)))
                        {
                            __TransactionID__b__ = true;
                            __TransactionID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                        }
                        else if (stringKey.SequenceEqual(GetSpan_LastOwnerID().Slice(1)))
                        {
                            __LastOwnerID__b__ = true;
                            __LastOwnerID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                        }
                        else if (stringKey.SequenceEqual(GetSpan_UUID().Slice(1)))
                        {
                            // Only the local is filled here; the value reaches the object through
                            // the constructor call after the loop.
                            __UUID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                        }
                        else if (stringKey.SequenceEqual(GetSpan_ParentUUID().Slice(1)))
                        {
                            __ParentUUID__b__ = true;
                            __ParentUUID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                        }
                        else if (stringKey.SequenceEqual(GetSpan_Name().Slice(1)))
                        {
                            __Name__b__ = true;
                            __Name__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        }
                        else if (stringKey.SequenceEqual(GetSpan_OwnerID().Slice(1)))
                        {
                            __OwnerID__b__ = true;
                            __OwnerID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                        }
                        else
                        {
                            // Values of unrecognized keys are still consumed; without Skip the
                            // next iteration would read a value as if it were a key.
                            reader.Skip();
                        }
                    }

                    // Example: input with ParentUUID then UUID builds the sound from the decoded
                    // UUID, then assigns ParentUUID, while Name keeps the constructor's value.
                    var ____result = new global::LibreMetaverse.InventorySound(__UUID__);
                    // Assignments follow declaration order regardless of the order the keys
                    // arrived in.
                    if (__AssetUUID__b__) ____result.AssetUUID = __AssetUUID__;
                    if (__Permissions__b__) ____result.Permissions = __Permissions__;
                    if (__AssetType__b__) ____result.AssetType = __AssetType__;
                    if (__InventoryType__b__) ____result.InventoryType = __InventoryType__;
                    if (__CreatorID__b__) ____result.CreatorID = __CreatorID__;
                    if (__Description__b__) ____result.Description = __Description__;
                    if (__GroupID__b__) ____result.GroupID = __GroupID__;
                    if (__GroupOwned__b__) ____result.GroupOwned = __GroupOwned__;
                    if (__SalePrice__b__) ____result.SalePrice = __SalePrice__;
                    if (__SaleType__b__) ____result.SaleType = __SaleType__;
                    if (__Flags__b__) ____result.Flags = __Flags__;
                    if (__CreationDate__b__) ____result.CreationDate = __CreationDate__;
                    if (__TransactionID__b__) ____result.TransactionID = __TransactionID__;
                    if (__LastOwnerID__b__) ____result.LastOwnerID = __LastOwnerID__;
                    if (__ParentUUID__b__) ____result.ParentUUID = __ParentUUID__;
                    if (__Name__b__) ____result.Name = __Name__;
                    if (__OwnerID__b__) ____result.OwnerID = __OwnerID__;
                    // Restores the depth raised at entry, so siblings of this sound are checked
                    // against the same limit.
                    reader.Depth--;
                    return ____result;
                }
            }

            internal sealed partial class InventoryTextureFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::LibreMetaverse.InventoryTexture>
            {
                // AssetUUID
                private static global::System.ReadOnlySpan<byte> GetSpan_AssetUUID() => new byte[] { 169, 65, 115, 115, 101, 116, 85, 85, 73, 68 };
                // Permissions
                private static global::System.ReadOnlySpan<byte> GetSpan_Permissions() => new byte[] { 171, 80, 101, 114, 109, 105, 115, 115, 105, 111, 110, 115 };
                // AssetType
                private static global::System.ReadOnlySpan<byte> GetSpan_AssetType() => new byte[] { 169, 65, 115, 115, 101, 116, 84, 121, 112, 101 };
                // InventoryType
                private static global::System.ReadOnlySpan<byte> GetSpan_InventoryType() => new byte[] { 173, 73, 110, 118, 101, 110, 116, 111, 114, 121, 84, 121, 112, 101 };
                // CreatorID
                private static global::System.ReadOnlySpan<byte> GetSpan_CreatorID() => new byte[] { 169, 67, 114, 101, 97, 116, 111, 114, 73, 68 };
                // Description
                private static global::System.ReadOnlySpan<byte> GetSpan_Description() => new byte[] { 171, 68, 101, 115, 99, 114, 105, 112, 116, 105, 111, 110 };
                // GroupID
                private static global::System.ReadOnlySpan<byte> GetSpan_GroupID() => new byte[] { 167, 71, 114, 111, 117, 112, 73, 68 };
                // GroupOwned
                private static global::System.ReadOnlySpan<byte> GetSpan_GroupOwned() => new byte[] { 170, 71, 114, 111, 117, 112, 79, 119, 110, 101, 100 };
                // SalePrice
                private static global::System.ReadOnlySpan<byte> GetSpan_SalePrice() => new byte[] { 169, 83, 97, 108, 101, 80, 114, 105, 99, 101 };
                // SaleType
                private static global::System.ReadOnlySpan<byte> GetSpan_SaleType() => new byte[] { 168, 83, 97, 108, 101, 84, 121, 112, 101 };
                // Flags
                private static global::System.ReadOnlySpan<byte> GetSpan_Flags() => new byte[] { 165, 70, 108, 97, 103, 115 };
                // CreationDate
                private static global::System.ReadOnlySpan<byte> GetSpan_CreationDate() => new byte[] { 172, 67, 114, 101, 97, 116, 105, 111, 110, 68, 97, 116, 101 };
                // TransactionID
                private static global::System.ReadOnlySpan<byte> GetSpan_TransactionID() => new byte[] { 173, 84, 114, 97, 110, 115, 97, 99, 116, 105, 111, 110, 73, 68 };
            }
        }
    }
}
#pragma warning restore 168
#pragma warning restore SA1129 // Do not use default value type constructor
#pragma warning restore SA1202 // Elements should be ordered by access
#pragma warning restore SA1204 // Static elements should appear before instance elements
#pragma warning restore SA1312 // Variable names should begin with lower-case letter
#pragma warning restore SA1403 // File may only contain a single namespace
#pragma warning restore SA1649 // File name should match first type name
