/*
 * Converts the two inventory item types to and from MessagePack maps keyed by property-name
 * strings. Serialize writes nil for a null object. Otherwise it writes an 18-entry map header and
 * then, for each property in a fixed order, copies a pre-encoded key with WriteRaw and writes the
 * value. Bools and integers are written directly; every other value goes through the formatter
 * that options.Resolver supplies for its type. The texture Deserialize reads the pairs in any
 * order and picks each key by its length and packed bytes. It builds the object from UUID, then
 * assigns only the properties whose keys appeared.
 */
using System;
using MessagePack;

namespace MessagePack
{
    internal partial class GeneratedMessagePackResolver : global::MessagePack.IFormatterResolver
    {
        internal partial class LibreMetaverse
        {
            internal sealed partial class InventoryTextureFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::LibreMetaverse.InventoryTexture>
            {
                /// <summary>
                /// Returns the complete encoded key that Serialize copies verbatim with WriteRaw.
                /// WriteRaw adds no framing, so these bytes must already be a valid MessagePack
                /// key, and changing them changes the key on the wire that Deserialize has to
                /// match.
                /// </summary>
                private static global::System.ReadOnlySpan<byte> GetSpan_LastOwnerID() => new byte[] { 171, 76, 97, 115, 116, 79, 119, 110, 101, 114, 73, 68 };
                /// <summary>
                /// Encoded key for UUID, the one property that Deserialize passes to the
                /// constructor instead of assigning through a setter.
                /// </summary>
                private static global::System.ReadOnlySpan<byte> GetSpan_UUID() => new byte[] { 164, 85, 85, 73, 68 };
                /// <summary>
                /// Encoded key for ParentUUID, which Deserialize matches in its ten-byte branch
                /// together with GroupOwned.
                /// </summary>
                private static global::System.ReadOnlySpan<byte> GetSpan_ParentUUID() => new byte[] { 170, 80, 97, 114, 101, 110, 116, 85, 85, 73, 68 };
                /// <summary>
                /// Encoded key for Name, which Deserialize matches in its four-byte branch next to
                /// UUID.
                /// </summary>
                private static global::System.ReadOnlySpan<byte> GetSpan_Name() => new byte[] { 164, 78, 97, 109, 101 };
                /// <summary>
                /// Encoded key for OwnerID, which Deserialize matches in the seven-byte branch
                /// alongside GroupID.
                /// </summary>
                private static global::System.ReadOnlySpan<byte> GetSpan_OwnerID() => new byte[] { 167, 79, 119, 110, 101, 114, 73, 68 };

                /// <summary>
                /// Writes the object as a map of 18 string keys in a fixed order. Deserialize
                /// matches by key, so order does not matter to it, but the header count must equal
                /// the number of key/value pairs actually written or the rest of the stream is
                /// misread.
                /// </summary>
                public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::LibreMetaverse.InventoryTexture value, global::MessagePack.MessagePackSerializerOptions options)
                {
                    // A null object becomes a single MessagePack nil, which Deserialize turns back
                    // into null through TryReadNil.
                    if (value == null)
                    {
                        writer.WriteNil();
                        return;
                    }

                    // The resolver is read once and reused, so every nested value (UUIDs, enums,
                    // strings, DateTime) uses the formatter the caller's options provide.
                    // GetFormatterWithVerify throws if the resolver has none for a type.
                    var formatterResolver = options.Resolver;
                    // 18 is the number of pairs written below. Adding a property without raising
                    // it means, for example, 19 pairs under a header of 18, and a reader would
                    // then take the last key as the start of whatever follows the map.
                    writer.WriteMapHeader(18);
                    // Each raw key is followed immediately by its value; keys and values must
                    // alternate in exactly this order.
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
                    // bool, int and uint use the writer's own Write overloads rather than the
                    // resolver, so no custom formatter in options affects their encoding.
                    writer.Write(value.GroupOwned);
                    writer.WriteRaw(GetSpan_SalePrice());
                    writer.Write(value.SalePrice);
                    writer.WriteRaw(GetSpan_SaleType());
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.SaleType>().Serialize(ref writer, value.SaleType, options);
                    writer.WriteRaw(GetSpan_Flags());
                    writer.Write(value.Flags);
                    writer.WriteRaw(GetSpan_CreationDate());
                    // DateTime goes through the resolver, so its wire form depends on which
                    // DateTime formatter the options supply.
                    formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.CreationDate, options);
                    writer.WriteRaw(GetSpan_TransactionID());
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Serialize(ref writer, value.TransactionID, options);
                    writer.WriteRaw(GetSpan_LastOwnerID());
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Serialize(ref writer, value.LastOwnerID, options);
                    // UUID is written like any other property even though the reader feeds it to
                    // the constructor.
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
                /// Rebuilds an InventoryTexture from a map whose keys may come in any order. Each
                /// recognised key fills a local and sets its flag, and any other key has its value
                /// skipped. After the loop the object is constructed from UUID and only the flagged
                /// properties are assigned.
                /// </summary>
                public global::LibreMetaverse.InventoryTexture Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                {
                    // A nil token is consumed and yields null, mirroring Serialize's WriteNil.
                    if (reader.TryReadNil())
                    {
                        return null;
                    }

                    // DepthStep increments reader.Depth and throws when the depth exceeds the
                    // limit in options.Security, which bounds how deeply nested input may go. The
                    // matching decrement is reader.Depth-- just before the return.
                    options.Security.DepthStep(ref reader);
                    var formatterResolver = options.Resolver;
                    // length counts key/value pairs, not bytes. An empty map (0) skips the loop
                    // and yields an object built from default(UUID) with no setters called.
                    var length = reader.ReadMapHeader();
                    // Every property except UUID gets both a value and an IsInitialized flag. A
                    // key absent from the input therefore leaves whatever the constructor set,
                    // instead of overwriting it with a default.
                    var __AssetUUID__IsInitialized = false;
                    var __AssetUUID__ = default(global::LibreMetaverse.UUID);
                    var __Permissions__IsInitialized = false;
                    var __Permissions__ = default(global::LibreMetaverse.Permissions);
                    var __AssetType__IsInitialized = false;
                    var __AssetType__ = default(global::LibreMetaverse.AssetType);
                    var __InventoryType__IsInitialized = false;
                    var __InventoryType__ = default(global::LibreMetaverse.InventoryType);
                    var __CreatorID__IsInitialized = false;
                    var __CreatorID__ = default(global::LibreMetaverse.UUID);
                    var __Description__IsInitialized = false;
                    var __Description__ = default(string);
                    var __GroupID__IsInitialized = false;
                    var __GroupID__ = default(global::LibreMetaverse.UUID);
                    var __GroupOwned__IsInitialized = false;
                    var __GroupOwned__ = default(bool);
                    var __SalePrice__IsInitialized = false;
                    var __SalePrice__ = default(int);
                    var __SaleType__IsInitialized = false;
                    var __SaleType__ = default(global::LibreMetaverse.SaleType);
                    var __Flags__IsInitialized = false;
                    var __Flags__ = default(uint);
                    var __CreationDate__IsInitialized = false;
                    var __CreationDate__ = default(global::System.DateTime);
                    var __TransactionID__IsInitialized = false;
                    var __TransactionID__ = default(global::LibreMetaverse.UUID);
                    var __LastOwnerID__IsInitialized = false;
                    var __LastOwnerID__ = default(global::LibreMetaverse.UUID);
                    // UUID needs no flag because it is always passed to the constructor; if its
                    // key never appears, the constructor receives default(UUID).
                    var __UUID__ = default(global::LibreMetaverse.UUID);
                    var __ParentUUID__IsInitialized = false;
                    var __ParentUUID__ = default(global::LibreMetaverse.UUID);
                    var __Name__IsInitialized = false;
                    var __Name__ = default(string);
                    var __OwnerID__IsInitialized = false;
                    var __OwnerID__ = default(global::LibreMetaverse.UUID);

                    // Each iteration consumes one key and one value. Every handled branch ends in
                    // continue, and every other path reaches reader.Skip, so the reader is always
                    // positioned on the next key.
                    for (int i = 0; i < length; i++)
                    {
                        // ReadStringSpan yields the key's UTF-8 bytes without the string header,
                        // so its Length is the key length used for the first level of dispatch.
                        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                        // Dispatch is by key length first, then by packed byte chunks, so no
                        // string object is created for the key. Keys of equal length are told
                        // apart by the packed values.
                        switch (stringKey.Length)
                        {
                            case 9:
                                // GetKey packs up to eight leading bytes into a ulong and advances
                                // stringKey past them through the ref parameter. For a nine-byte
                                // key exactly one byte is left afterwards.
                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                {
                                    case 5284223696195777345UL:
                                        // The leftover ninth byte is checked directly. On a
                                        // mismatch, break leaves the inner switch, the outer break
                                        // follows, and the value is skipped.
                                        if (stringKey[0] != 68) break;
                                        __AssetUUID__IsInitialized = true;
                                        __AssetUUID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        // continue bypasses the reader.Skip at the bottom of the
                                        // loop, because the value has just been consumed.
                                        continue;
                                    case 8104601863324922689UL:
                                        if (stringKey[0] != 101) break;
                                        __AssetType__IsInitialized = true;
                                        __AssetType__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.AssetType>().Deserialize(ref reader, options);
                                        continue;
                                    case 5292415057754681923UL:
                                        if (stringKey[0] != 68) break;
                                        __CreatorID__IsInitialized = true;
                                        __CreatorID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;
                                    case 7163382371934036307UL:
                                        if (stringKey[0] != 101) break;
                                        __SalePrice__IsInitialized = true;
                                        // ReadInt32 accepts any MessagePack integer that fits in
                                        // an int and throws if the stored number is out of range.
                                        __SalePrice__ = reader.ReadInt32();
                                        continue;
                                }
                                break;

                            case 11:
                                // For eleven-byte keys the switch value covers the first eight
                                // bytes. The second GetKey then packs the remaining three, and
                                // both must match.
                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                {
                                    case 7598543892949132624UL:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 7564911UL) break;
                                        __Permissions__IsInitialized = true;
                                        __Permissions__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.Permissions>().Deserialize(ref reader, options);
                                        continue;
                                    case 8390322045806929220UL:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 7237481UL) break;
                                        __Description__IsInitialized = true;
                                        __Description__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                        continue;
                                    case 7308910428408734028UL:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 4475250UL) break;
                                        __LastOwnerID__IsInitialized = true;
                                        __LastOwnerID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;
                                }
                                // Reached when the first chunk matched none of the three
                                // eleven-byte keys.
                                break;

                            case 13:
                                // Thirteen-byte keys are split eight plus five across two GetKey
                                // calls.
                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                {
                                    case 8245937460236152393UL:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 435678696569UL) break;
                                        __InventoryType__IsInitialized = true;
                                        __InventoryType__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.InventoryType>().Deserialize(ref reader, options);
                                        continue;
                                    case 8386654079495008852UL:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 293289750377UL) break;
                                        __TransactionID__IsInitialized = true;
                                        __TransactionID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;
                                }
                                break;

                            // Seven bytes fit in one GetKey, so a case match alone identifies
                            // GroupID or OwnerID and no second check follows.
                            case 7:
                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                {
                                    case 19221045771727431UL:
                                        __GroupID__IsInitialized = true;
                                        __GroupID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;
                                    case 19221054093162319UL:
                                        __OwnerID__IsInitialized = true;
                                        __OwnerID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;
                                }
                                break;

                            case 10:
                                // Ten-byte keys are split eight plus two across the switch value
                                // and the second GetKey.
                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                {
                                    case 7959918210825810503UL:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25701UL) break;
                                        __GroupOwned__IsInitialized = true;
                                        // ReadBoolean throws if the value is not a MessagePack
                                        // boolean, so a mistyped value stops deserialization
                                        // rather than being skipped.
                                        __GroupOwned__ = reader.ReadBoolean();
                                        continue;
                                    case 6148948883741499728UL:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 17481UL) break;
                                        __ParentUUID__IsInitialized = true;
                                        __ParentUUID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;
                                }
                                break;

                            case 8:
                                // Only one property has an eight-byte key, so a single packed
                                // comparison replaces a switch.
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 7309475598608130387UL) break;
                                __SaleType__IsInitialized = true;
                                __SaleType__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.SaleType>().Deserialize(ref reader, options);
                                continue;

                            case 5:
                                // Five bytes fit in one GetKey, so one comparison is enough.
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 495655676998UL) break;
                                __Flags__IsInitialized = true;
                                // ReadUInt32 throws when the stored integer is negative or too
                                // large for a uint.
                                __Flags__ = reader.ReadUInt32();
                                continue;

                            case 12:
                                // This key is compared byte by byte. Slice(1) drops the leading
                                // byte of the stored encoding so that only the key's text is
                                // compared with stringKey.
                                if (!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_CreationDate().Slice(1))) break;
                                __CreationDate__IsInitialized = true;
                                __CreationDate__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                                continue;

                            case 4:
                                // Four-byte keys (UUID and Name) each fit in one GetKey. The UUID
                                // case sets no flag because its local is always used.
                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                {
                                    case 1145656661UL:
                                        __UUID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;
                                    case 1701667150UL:
                                        __Name__IsInitialized = true;
                                        __Name__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                        continue;
                                }
                                break;
                        }

                        // Runs for unknown keys and for keys that matched on length or first chunk
                        // but not on the rest. Skip discards the whole value, including nested
                        // maps or arrays, so input carrying extra keys still reads.
                        reader.Skip();
                    }

                    // The object is built only after every entry has been read, because UUID is a
                    // constructor argument. A key repeated in the input overwrites the earlier
                    // local, so its last occurrence wins.
                    var ____result = new global::LibreMetaverse.InventoryTexture(__UUID__);
                    // Setters run only for keys that were present, always in this fixed order
                    // regardless of the order in the input.
                    if (__AssetUUID__IsInitialized) ____result.AssetUUID = __AssetUUID__;
                    if (__Permissions__IsInitialized) ____result.Permissions = __Permissions__;
                    if (__AssetType__IsInitialized) ____result.AssetType = __AssetType__;
                    if (__InventoryType__IsInitialized) ____result.InventoryType = __InventoryType__;
                    if (__CreatorID__IsInitialized) ____result.CreatorID = __CreatorID__;
                    if (__Description__IsInitialized) ____result.Description = __Description__;
                    if (__GroupID__IsInitialized) ____result.GroupID = __GroupID__;
                    if (__GroupOwned__IsInitialized) ____result.GroupOwned = __GroupOwned__;
                    if (__SalePrice__IsInitialized) ____result.SalePrice = __SalePrice__;
                    if (__SaleType__IsInitialized) ____result.SaleType = __SaleType__;
                    if (__Flags__IsInitialized) ____result.Flags = __Flags__;
                    if (__CreationDate__IsInitialized) ____result.CreationDate = __CreationDate__;
                    if (__TransactionID__IsInitialized) ____result.TransactionID = __TransactionID__;
                    if (__LastOwnerID__IsInitialized) ____result.LastOwnerID = __LastOwnerID__;
                    if (__ParentUUID__IsInitialized) ____result.ParentUUID = __ParentUUID__;
                    if (__Name__IsInitialized) ____result.Name = __Name__;
                    if (__OwnerID__IsInitialized) ____result.OwnerID = __OwnerID__;
                    // Restores the depth raised by DepthStep, so sibling values read later by the
                    // caller are measured from the right level.
                    reader.Depth--;
                    return ____result;
                }
            }

            internal sealed partial class InventoryWearableFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::LibreMetaverse.InventoryWearable>
            {
                /// <summary>
                /// Full key encoding for AssetUUID as copied by WriteRaw. Editing these bytes
                /// changes the key on the wire and what any reader must match.
                /// </summary>
                private static global::System.ReadOnlySpan<byte> GetSpan_AssetUUID() => new byte[] { 169, 65, 115, 115, 101, 116, 85, 85, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_Permissions() => new byte[] { 171, 80, 101, 114, 109, 105, 115, 115, 105, 111, 110, 115 };
                private static global::System.ReadOnlySpan<byte> GetSpan_AssetType() => new byte[] { 169, 65, 115, 115, 101, 116, 84, 121, 112, 101 };
                private static global::System.ReadOnlySpan<byte> GetSpan_InventoryType() => new byte[] { 173, 73, 110, 118, 101, 110, 116, 111, 114, 121, 84, 121, 112, 101 };
                private static global::System.ReadOnlySpan<byte> GetSpan_CreatorID() => new byte[] { 169, 67, 114, 101, 97, 116, 111, 114, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_Description() => new byte[] { 171, 68, 101, 115, 99, 114, 105, 112, 116, 105, 111, 110 };
                private static global::System.ReadOnlySpan<byte> GetSpan_GroupID() => new byte[] { 167, 71, 114, 111, 117, 112, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_GroupOwned() => new byte[] { 170, 71, 114, 111, 117, 112, 79, 119, 110, 101, 100 };
                private static global::System.ReadOnlySpan<byte> GetSpan_SalePrice() => new byte[] { 169, 83, 97, 108, 101, 80, 114, 105, 99, 101 };
                private static global::System.ReadOnlySpan<byte> GetSpan_SaleType() => new byte[] { 168, 83, 97, 108, 101, 84, 121, 112, 101 };
                private static global::System.ReadOnlySpan<byte> GetSpan_Flags() => new byte[] { 165, 70, 108, 97, 103, 115 };
                /// <summary>
                /// Full key encoding for CreationDate. Its first byte is not part of the key text,
                /// as the reader's Slice(1) comparison relies on.
                /// </summary>
                private static global::System.ReadOnlySpan<byte> GetSpan_CreationDate() => new byte[] { 172, 67, 114, 101, 97, 116, 105, 111, 110, 68, 97, 116, 101 };
                private static global::System.ReadOnlySpan<byte> GetSpan_TransactionID() => new byte[] { 173, 84, 114, 97, 110, 115, 97, 99, 116, 105, 111, 110, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_LastOwnerID() => new byte[] { 171, 76, 97, 115, 116, 79, 119, 110, 101, 114, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_UUID() => new byte[] { 164, 85, 85, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_ParentUUID() => new byte[] { 170, 80, 97, 114, 101, 110, 116, 85, 85, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_Name() => new byte[] { 164, 78, 97, 109, 101 };
                private static global::System.ReadOnlySpan<byte> GetSpan_OwnerID() => new byte[] { 167, 79, 119, 110, 101, 114, 73, 68 };

                /// <summary>
                /// Writes an InventoryWearable with the same 18 keys in the same order as the
                /// texture Serialize, so both types produce maps of identical shape.
                /// </summary>
                public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::LibreMetaverse.InventoryWearable value, global::MessagePack.MessagePackSerializerOptions options)
                {
                    // A null object is written as a single nil token and nothing else.
                    if (value == null)
                    {
                        writer.WriteNil();
                        return;
                    }

                    // One resolver lookup serves all nested values. A type with no formatter in
                    // options makes GetFormatterWithVerify throw partway through, after some bytes
                    // have already been written.
                    var formatterResolver = options.Resolver;
                    // 18 must stay equal to the number of key/value pairs below; it is kept in
                    // step with the texture formatter's header.
                    writer.WriteMapHeader(18);
                    // Raw key, then its value; this alternation must not be broken, or every later
                    // key is read as a value.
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
                    // bool, int and uint bypass the resolver and use MessagePackWriter's own
                    // compact encodings.
                    writer.Write(value.GroupOwned);
                    writer.WriteRaw(GetSpan_SalePrice());
                    writer.Write(value.SalePrice);
                    writer.WriteRaw(GetSpan_SaleType());
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.SaleType>().Serialize(ref writer, value.SaleType, options);
                    writer.WriteRaw(GetSpan_Flags());
                    writer.Write(value.Flags);
                    writer.WriteRaw(GetSpan_CreationDate());
                    // CreationDate uses whichever DateTime formatter the options resolver
                    // provides.
                    formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.CreationDate, options);
                    writer.WriteRaw(GetSpan_TransactionID());
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Serialize(ref writer, value.TransactionID, options);
                    writer.WriteRaw(GetSpan_LastOwnerID());
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Serialize(ref writer, value.LastOwnerID, options);
                    writer.WriteRaw(GetSpan_UUID());
                    // UUID is written as an ordinary entry; a reader that builds the object
                    // through a constructor argument needs this key present to avoid
                    // default(UUID).
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Serialize(ref writer, value.UUID, options);
                    writer.WriteRaw(GetSpan_ParentUUID());
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Serialize(ref writer, value.ParentUUID, options);
                    writer.WriteRaw(GetSpan_Name());
                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Name, options);
                    writer.WriteRaw(GetSpan_OwnerID());
                    // OwnerID is the eighteenth and last pair, so the header count is fully used;
                    // any further value here would fall outside the map.
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Serialize(ref writer, value.OwnerID, options);
                }
            }

        }

    }
}
