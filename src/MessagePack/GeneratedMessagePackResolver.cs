/*
 * Maps a fixed set of 25 types to MessagePack formatters, and serializes inventory records as maps
 * with string keys. GetFormatter<T> reads a static cache built per type. The cache's static
 * constructor asks the helper once per T. The helper looks the type up in a dictionary of indices
 * and builds the matching formatter, or gives null so the type stays unhandled here. The
 * InventoryAnimation formatter writes 18 pre-encoded keys, each followed by its value. It reads a
 * map back by branching on key length and packed key bytes, and skips unknown entries. Nested
 * values such as UUID, Permissions and the enums go through options.Resolver, so that resolver
 * must supply their formatters.
 */
using System;
using MessagePack;
using MessagePack.Formatters;
using System.Buffers;
using System.Collections.Generic;

namespace MessagePack
{
    internal partial class GeneratedMessagePackResolver : global::MessagePack.IFormatterResolver
    {
        /// <summary>
        /// The single shared instance. The constructor is private, so callers use this field. The
        /// resolver keeps no state of its own because every lookup goes through the static caches
        /// below.
        /// </summary>
        public static readonly global::MessagePack.IFormatterResolver Instance = new GeneratedMessagePackResolver();

        private GeneratedMessagePackResolver()
        {

        }

        /// <summary>
        /// Returns the cached formatter for T, or null when T is not in the lookup table. A null
        /// result lets a composite resolver fall through to its next resolver.
        /// </summary>
        public global::MessagePack.Formatters.IMessagePackFormatter<T> GetFormatter<T>()
        {
            return FormatterCache<T>.Formatter;
        }

        /// <summary>
        /// There is one closed generic class per T, so the static constructor runs at most once per
        /// type. The runtime runs it under its type-initialization lock, so concurrent first calls
        /// see one result. Later calls only read the field, with no dictionary lookup.
        /// </summary>
        private static class FormatterCache<T>
        {
            /// <summary>
            /// Stays null for types the helper does not know, because the static constructor
            /// assigns it only on a non-null result.
            /// </summary>
            internal static readonly global::MessagePack.Formatters.IMessagePackFormatter<T> Formatter;

            static FormatterCache()
            {
                // Passes the runtime Type because the helper works from a non-generic table. The
                // object it returns is cast back to the typed interface below.
                var f = GeneratedMessagePackResolverGetFormatterHelper.GetFormatter(typeof(T));
                if (f != null)
                {
                    // The cast relies on the index mapping to a formatter for the same type. For
                    // example, typeof(InventoryAnimation) maps to 6, which creates an
                    // InventoryAnimationFormatter implementing
                    // IMessagePackFormatter<InventoryAnimation>. A mismatch would throw
                    // InvalidCastException inside the static constructor, which surfaces as a
                    // TypeInitializationException.
                    Formatter = (global::MessagePack.Formatters.IMessagePackFormatter<T>)f;
                }
            }
        }

        /// <summary>
        /// Turns a Type into a new formatter in two steps: a dictionary hit gives a small integer,
        /// and a switch on that integer constructs the formatter. Adding a type therefore means
        /// adding a matching entry in both the table and the switch.
        /// </summary>
        private static class GeneratedMessagePackResolverGetFormatterHelper
        {
            /// <summary>
            /// Keys are exact closed types, so a derived type that is not listed misses and gets no
            /// formatter here. The capacity of 25 matches the entry count. The indices must stay in
            /// step with the case labels in GetFormatter.
            /// </summary>
            private static readonly global::System.Collections.Generic.Dictionary<global::System.Type, int> closedTypeLookup = new global::System.Collections.Generic.Dictionary<global::System.Type, int>(25)
            {
                    {typeof(global::LibreMetaverse.AssetType), 0 },
                    {typeof(global::LibreMetaverse.FolderType), 1 },
                    {typeof(global::LibreMetaverse.InventoryType), 2 },
                    {typeof(global::LibreMetaverse.PermissionMask), 3 },
                    {typeof(global::LibreMetaverse.SaleType), 4 },
                    {typeof(global::LibreMetaverse.InventoryBase), 5 },
                    {typeof(global::LibreMetaverse.InventoryAnimation), 6 },
                    {typeof(global::LibreMetaverse.InventoryAttachment), 7 },
                    {typeof(global::LibreMetaverse.InventoryCallingCard), 8 },
                    {typeof(global::LibreMetaverse.InventoryCategory), 9 },
                    {typeof(global::LibreMetaverse.InventoryFolder), 10 },
                    {typeof(global::LibreMetaverse.InventoryGesture), 11 },
                    {typeof(global::LibreMetaverse.InventoryItem), 12 },
                    {typeof(global::LibreMetaverse.InventoryLSL), 13 },
                    {typeof(global::LibreMetaverse.InventoryLandmark), 14 },
                    {typeof(global::LibreMetaverse.InventoryMaterial), 15 },
                    {typeof(global::LibreMetaverse.InventoryNode), 16 },
                    {typeof(global::LibreMetaverse.InventoryNotecard), 17 },
                    {typeof(global::LibreMetaverse.InventoryObject), 18 },
                    {typeof(global::LibreMetaverse.InventorySettings), 19 },
                    {typeof(global::LibreMetaverse.InventorySnapshot), 20 },
                    {typeof(global::LibreMetaverse.InventorySound), 21 },
                    {typeof(global::LibreMetaverse.InventoryTexture), 22 },
                    {typeof(global::LibreMetaverse.InventoryWearable), 23 },
                    {typeof(global::LibreMetaverse.Permissions), 24 },
            };

            /// <summary>
            /// Creates a fresh formatter on each call. Callers going through FormatterCache call it
            /// once per type, so each formatter ends up shared. Returns null for a type that is not
            /// listed.
            /// </summary>
            internal static object GetFormatter(Type t)
            {
                int key;
                // A miss returns before the switch. For example, typeof(string) is not a key, so
                // null comes back.
                if (!closedTypeLookup.TryGetValue(t, out key)) { return null; }

                // Each case label must equal the index the table gives that type. A swapped pair
                // would build a formatter for the wrong type and fail the cast in FormatterCache.
                // An index with no label falls to default and returns null, like a missing type.
                switch (key)
                {
                    case 0: return new LibreMetaverse.AssetTypeFormatter();
                    case 1: return new LibreMetaverse.FolderTypeFormatter();
                    case 2: return new LibreMetaverse.InventoryTypeFormatter();
                    case 3: return new LibreMetaverse.PermissionMaskFormatter();
                    case 4: return new LibreMetaverse.SaleTypeFormatter();
                    case 5: return new LibreMetaverse.InventoryBaseFormatter();
                    case 6: return new LibreMetaverse.InventoryAnimationFormatter();
                    case 7: return new LibreMetaverse.InventoryAttachmentFormatter();
                    case 8: return new LibreMetaverse.InventoryCallingCardFormatter();
                    case 9: return new LibreMetaverse.InventoryCategoryFormatter();
                    case 10: return new LibreMetaverse.InventoryFolderFormatter();
                    case 11: return new LibreMetaverse.InventoryGestureFormatter();
                    case 12: return new LibreMetaverse.InventoryItemFormatter();
                    case 13: return new LibreMetaverse.InventoryLSLFormatter();
                    case 14: return new LibreMetaverse.InventoryLandmarkFormatter();
                    case 15: return new LibreMetaverse.InventoryMaterialFormatter();
                    case 16: return new LibreMetaverse.InventoryNodeFormatter();
                    case 17: return new LibreMetaverse.InventoryNotecardFormatter();
                    case 18: return new LibreMetaverse.InventoryObjectFormatter();
                    case 19: return new LibreMetaverse.InventorySettingsFormatter();
                    case 20: return new LibreMetaverse.InventorySnapshotFormatter();
                    case 21: return new LibreMetaverse.InventorySoundFormatter();
                    case 22: return new LibreMetaverse.InventoryTextureFormatter();
                    case 23: return new LibreMetaverse.InventoryWearableFormatter();
                    case 24: return new LibreMetaverse.PermissionsFormatter();
                    default: return null;
                }
            }
        }

        internal partial class LibreMetaverse
        {
            /// <summary>
            /// Writes and reads an InventoryAnimation as a MessagePack map keyed by property-name
            /// strings, with nil standing for a null reference.
            /// </summary>
            internal sealed class InventoryAnimationFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::LibreMetaverse.InventoryAnimation>
            {
                /// <summary>
                /// Each GetSpan method returns one map key already encoded as a MessagePack string,
                /// with its leading header byte included. Serialize copies these with WriteRaw
                /// instead of encoding each name every time. The CreationDate match in Deserialize
                /// compares the key against its span minus that first byte.
                /// </summary>
                private static global::System.ReadOnlySpan<byte> GetSpan_AssetUUID() { return new byte[] { 169, 65, 115, 115, 101, 116, 85, 85, 73, 68 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_Permissions() { return new byte[] { 171, 80, 101, 114, 109, 105, 115, 115, 105, 111, 110, 115 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_AssetType() { return new byte[] { 169, 65, 115, 115, 101, 116, 84, 121, 112, 101 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_InventoryType() { return new byte[] { 173, 73, 110, 118, 101, 110, 116, 111, 114, 121, 84, 121, 112, 101 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_CreatorID() { return new byte[] { 169, 67, 114, 101, 97, 116, 111, 114, 73, 68 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_Description() { return new byte[] { 171, 68, 101, 115, 99, 114, 105, 112, 116, 105, 111, 110 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_GroupID() { return new byte[] { 167, 71, 114, 111, 117, 112, 73, 68 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_GroupOwned() { return new byte[] { 170, 71, 114, 111, 117, 112, 79, 119, 110, 101, 100 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_SalePrice() { return new byte[] { 169, 83, 97, 108, 101, 80, 114, 105, 99, 101 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_SaleType() { return new byte[] { 168, 83, 97, 108, 101, 84, 121, 112, 101 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_Flags() { return new byte[] { 165, 70, 108, 97, 103, 115 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_CreationDate() { return new byte[] { 172, 67, 114, 101, 97, 116, 105, 111, 110, 68, 97, 116, 101 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_TransactionID() { return new byte[] { 173, 84, 114, 97, 110, 115, 97, 99, 116, 105, 111, 110, 73, 68 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_LastOwnerID() { return new byte[] { 171, 76, 97, 115, 116, 79, 119, 110, 101, 114, 73, 68 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_UUID() { return new byte[] { 164, 85, 85, 73, 68 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_ParentUUID() { return new byte[] { 170, 80, 97, 114, 101, 110, 116, 85, 85, 73, 68 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_Name() { return new byte[] { 164, 78, 97, 109, 101 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_OwnerID() { return new byte[] { 167, 79, 119, 110, 101, 114, 73, 68 }; }

                /// <summary>
                /// Writes a map header with a count of 18, then exactly 18 key/value pairs. The
                /// count must match the pairs written or readers lose their place in the data that
                /// follows, so adding or removing a property means changing both.
                /// </summary>
                public void Serialize(ref MessagePackWriter writer, global::LibreMetaverse.InventoryAnimation value, global::MessagePack.MessagePackSerializerOptions options)
                {
                    // A null instance becomes a single nil token, which Deserialize turns back
                    // into null through TryReadNil.
                    if (value == null)
                    {
                        writer.WriteNil();
                        return;
                    }

                    // Nested values use options.Resolver, not this resolver directly.
                    // GetFormatterWithVerify throws if that resolver has no formatter for the
                    // requested type, for example UUID.
                    IFormatterResolver formatterResolver = options.Resolver;
                    writer.WriteMapHeader(18);
                    // Keys and values alternate: each WriteRaw emits a pre-encoded key and the
                    // next call emits its value. The pair order here is the order on the wire,
                    // though the reader matches by key and does not depend on it.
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
                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Description, options);
                    writer.WriteRaw(GetSpan_GroupID());
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Serialize(ref writer, value.GroupID, options);
                    writer.WriteRaw(GetSpan_GroupOwned());
                    // The bool, int and uint values use the writer's own primitive methods rather
                    // than the resolver. These match the ReadBoolean, ReadInt32 and ReadUInt32
                    // calls in Deserialize.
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
                    // UUID is written like the other properties, but on reading it is passed to
                    // the constructor instead of being assigned.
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
                /// Reads a map whose entries may come in any order, and may be missing or extra.
                /// Absent keys leave the constructed object's own values in place, and unknown keys
                /// are skipped.
                /// </summary>
                public global::LibreMetaverse.InventoryAnimation Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                {
                    // A nil token is consumed and yields null, mirroring the WriteNil branch of
                    // Serialize.
                    if (reader.TryReadNil())
                    {
                        return null;
                    }

                    // DepthStep raises the reader's nesting depth and throws when the configured
                    // maximum is exceeded. The matching reader.Depth-- sits just before the
                    // return.
                    options.Security.DepthStep(ref reader);
                    IFormatterResolver formatterResolver = options.Resolver;
                    // ReadMapHeader throws if the next token is not a map, so an array or a scalar
                    // here is rejected before any field is read.
                    var length = reader.ReadMapHeader();
                    // Each property gets a local holding its value and a flag recording whether
                    // its key was seen. The flags decide which properties are assigned after the
                    // loop, so a missing key never overwrites a value the constructor set.
                    var assetUUID = default(global::LibreMetaverse.UUID);
                    var __AssetUUID__ = false;
                    var permissions = default(global::LibreMetaverse.Permissions);
                    var __Permissions__ = false;
                    var assetType = default(global::LibreMetaverse.AssetType);
                    var __AssetType__ = false;
                    var inventoryType = default(global::LibreMetaverse.InventoryType);
                    var __InventoryType__ = false;
                    var creatorID = default(global::LibreMetaverse.UUID);
                    var __CreatorID__ = false;
                    var description = default(string);
                    var __Description__ = false;
                    var groupID = default(global::LibreMetaverse.UUID);
                    var __GroupID__ = false;
                    var groupOwned = default(bool);
                    var __GroupOwned__ = false;
                    var salePrice = default(int);
                    var __SalePrice__ = false;
                    var saleType = default(global::LibreMetaverse.SaleType);
                    var __SaleType__ = false;
                    var flags = default(uint);
                    var __Flags__ = false;
                    var creationDate = default(DateTime);
                    var __CreationDate__ = false;
                    var transactionID = default(global::LibreMetaverse.UUID);
                    var __TransactionID__ = false;
                    var lastOwnerID = default(global::LibreMetaverse.UUID);
                    var __LastOwnerID__ = false;
                    // uuid has no flag because it always goes to the constructor. Input without
                    // this key therefore constructs with default(UUID).
                    var uuid = default(global::LibreMetaverse.UUID);
                    var parentUUID = default(global::LibreMetaverse.UUID);
                    var __ParentUUID__ = false;
                    var name = default(string);
                    var __Name__ = false;
                    var ownerID = default(global::LibreMetaverse.UUID);
                    var __OwnerID__ = false;

                    // Runs once per map entry: it reads the key, then either reads the value into
                    // a local and continues, or falls out of the switch to reader.Skip(). Skip
                    // discards the value so the reader stays lined up on the next key.
                    for (int i = 0; i < length; i++)
                    {
                        // ReadStringSpan returns the key's UTF-8 content without its header, so
                        // the lengths below count content bytes only.
                        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                        // Dispatches first on key length, then on the key bytes packed into
                        // integers by AutomataKeyGen.GetKey. GetKey takes up to eight bytes from
                        // the front of the span and advances the span past them. Keys of up to
                        // eight bytes are matched by one GetKey call; longer keys also need the
                        // remainder checked.
                        switch (stringKey.Length)
                        {
                            case 4:
                                // Two keys share length 4, so the packed value picks between them.
                                // Any other 4-byte key breaks out to Skip.
                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                {
                                    case 1145656661UL:
                                        // A repeated key overwrites the earlier value, so the last
                                        // occurrence wins. The same holds for every field in this
                                        // loop.
                                        uuid = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;
                                    case 1701667150UL:
                                        __Name__ = true;
                                        name = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                        continue;
                                }
                                break;

                            case 5:
                                // Only one 5-byte key is accepted; a mismatch breaks out of the
                                // switch to Skip.
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 495655676998UL) break;
                                __Flags__ = true;
                                // ReadUInt32 throws if the stored integer is negative or too large
                                // for uint.
                                flags = reader.ReadUInt32();
                                continue;

                            case 7:
                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                {
                                    case 19221045771727431UL:
                                        __GroupID__ = true;
                                        groupID = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;
                                    case 19221054093162319UL:
                                        __OwnerID__ = true;
                                        ownerID = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;
                                }
                                break;

                            case 8:
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 7309475598608130387UL) break;
                                __SaleType__ = true;
                                saleType = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.SaleType>().Deserialize(ref reader, options);
                                continue;

                            case 9:
                                // For nine-byte keys, GetKey consumes the first eight bytes and
                                // leaves one, which the stringKey[0] test checks. A key whose
                                // first eight bytes match but whose ninth byte differs breaks to
                                // Skip instead of being read.
                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                {
                                    case 5284223696195777345UL:
                                        // The two prefixes in this pair require the same final
                                        // byte, so both the packed prefix and that last byte must
                                        // match before the value is read.
                                        if (stringKey[0] != (byte)68) break;
                                        __AssetUUID__ = true;
                                        assetUUID = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;
                                    case 5292415057754681923UL:
                                        if (stringKey[0] != (byte)68) break;
                                        __CreatorID__ = true;
                                        creatorID = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;
                                    case 7163382371934036307UL:
                                        if (stringKey[0] != (byte)101) break;
                                        __SalePrice__ = true;
                                        // ReadInt32 throws on stored values outside the int range.
                                        salePrice = reader.ReadInt32();
                                        continue;
                                    case 8104601863324922689UL:
                                        if (stringKey[0] != (byte)101) break;
                                        __AssetType__ = true;
                                        assetType = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.AssetType>().Deserialize(ref reader, options);
                                        continue;
                                }
                                break;

                            case 10:
                                // Ten-byte keys are checked as eight bytes, then a second GetKey
                                // over the remaining two; both parts must match.
                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                {
                                    case 6148948883741499728UL:
                                        // This second GetKey reads the two bytes left after the
                                        // first call advanced the span. Comparing it rules out
                                        // keys that share only the first eight bytes.
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 17481UL) break;
                                        __ParentUUID__ = true;
                                        parentUUID = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;
                                    case 7959918210825810503UL:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25701UL) break;
                                        __GroupOwned__ = true;
                                        groupOwned = reader.ReadBoolean();
                                        continue;
                                }
                                break;

                            case 11:
                                // Eleven-byte keys are checked as eight bytes, then the remaining
                                // three through a second GetKey.
                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                {
                                    case 7308910428408734028UL:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 4475250UL) break;
                                        __LastOwnerID__ = true;
                                        lastOwnerID = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;
                                    case 7598543892949132624UL:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 7564911UL) break;
                                        __Permissions__ = true;
                                        permissions = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.Permissions>().Deserialize(ref reader, options);
                                        continue;
                                    case 8390322045806929220UL:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 7237481UL) break;
                                        __Description__ = true;
                                        description = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                        continue;
                                }
                                break;

                            case 12:
                                // Only one key has length 12, so it is compared byte for byte
                                // against its span with the header byte sliced off.
                                if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_CreationDate().Slice(1))) break;
                                __CreationDate__ = true;
                                creationDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                                continue;

                            case 13:
                                // Thirteen-byte keys are checked as eight bytes, then the
                                // remaining five, each compared in turn.
                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                {
                                    case 8245937460236152393UL:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 435678696569UL) break;
                                        __InventoryType__ = true;
                                        inventoryType = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.InventoryType>().Deserialize(ref reader, options);
                                        continue;
                                    case 8386654079495008852UL:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 293289750377UL) break;
                                        __TransactionID__ = true;
                                        transactionID = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;
                                }
                                break;
                        }

                        // Reached by every key that matched no case, including a key of the right
                        // length with the wrong tail. Skip steps over one whole value, nested maps
                        // or arrays included, so unknown properties are ignored rather than
                        // failing the read.
                        reader.Skip();
                    }

                    // Constructs the object from the decoded uuid, then assigns only the flagged
                    // properties. With an empty map every flag stays false, and only uuid, as
                    // default(UUID), comes from the input.
                    var ____result = new global::LibreMetaverse.InventoryAnimation(uuid);
                    if (__AssetUUID__) ____result.AssetUUID = assetUUID;
                    if (__Permissions__) ____result.Permissions = permissions;
                    if (__AssetType__) ____result.AssetType = assetType;
                    if (__InventoryType__) ____result.InventoryType = inventoryType;
                    if (__CreatorID__) ____result.CreatorID = creatorID;
                    if (__Description__) ____result.Description = description;
                    if (__GroupID__) ____result.GroupID = groupID;
                    if (__GroupOwned__) ____result.GroupOwned = groupOwned;
                    if (__SalePrice__) ____result.SalePrice = salePrice;
                    if (__SaleType__) ____result.SaleType = saleType;
                    if (__Flags__) ____result.Flags = flags;
                    if (__CreationDate__) ____result.CreationDate = creationDate;
                    if (__TransactionID__) ____result.TransactionID = transactionID;
                    if (__LastOwnerID__) ____result.LastOwnerID = lastOwnerID;
                    if (__ParentUUID__) ____result.ParentUUID = parentUUID;
                    if (__Name__) ____result.Name = name;
                    if (__OwnerID__) ____result.OwnerID = ownerID;
                    // Undoes the DepthStep above so that sibling values are counted at the same
                    // depth.
                    reader.Depth--;
                    return ____result;
                }
            }

            internal sealed partial class InventoryAttachmentFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::LibreMetaverse.InventoryAttachment>
            {
                /// <summary>
                /// These are the same pre-encoded key spans, byte for byte, as the
                /// InventoryAnimation formatter's, one per property name. They serve for writing
                /// with WriteRaw and for matching keys on read.
                /// </summary>
                private static global::System.ReadOnlySpan<byte> GetSpan_AssetUUID() { return new byte[] { 169, 65, 115, 115, 101, 116, 85, 85, 73, 68 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_Permissions() { return new byte[] { 171, 80, 101, 114, 109, 105, 115, 115, 105, 111, 110, 115 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_AssetType() { return new byte[] { 169, 65, 115, 115, 101, 116, 84, 121, 112, 101 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_InventoryType() { return new byte[] { 173, 73, 110, 118, 101, 110, 116, 111, 114, 121, 84, 121, 112, 101 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_CreatorID() { return new byte[] { 169, 67, 114, 101, 97, 116, 111, 114, 73, 68 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_Description() { return new byte[] { 171, 68, 101, 115, 99, 114, 105, 112, 116, 105, 111, 110 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_GroupID() { return new byte[] { 167, 71, 114, 111, 117, 112, 73, 68 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_GroupOwned() { return new byte[] { 170, 71, 114, 111, 117, 112, 79, 119, 110, 101, 100 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_SalePrice() { return new byte[] { 169, 83, 97, 108, 101, 80, 114, 105, 99, 101 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_SaleType() { return new byte[] { 168, 83, 97, 108, 101, 84, 121, 112, 101 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_Flags() { return new byte[] { 165, 70, 108, 97, 103, 115 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_CreationDate() { return new byte[] { 172, 67, 114, 101, 97, 116, 105, 111, 110, 68, 97, 116, 101 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_TransactionID() { return new byte[] { 173, 84, 114, 97, 110, 115, 97, 99, 116, 105, 111, 110, 73, 68 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_LastOwnerID() { return new byte[] { 171, 76, 97, 115, 116, 79, 119, 110, 101, 114, 73, 68 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_UUID() { return new byte[] { 164, 85, 85, 73, 68 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_ParentUUID() { return new byte[] { 170, 80, 97, 114, 101, 110, 116, 85, 85, 73, 68 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_Name() { return new byte[] { 164, 78, 97, 109, 101 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_OwnerID() { return new byte[] { 167, 79, 119, 110, 101, 114, 73, 68 }; }
            }
        }
    }
}
