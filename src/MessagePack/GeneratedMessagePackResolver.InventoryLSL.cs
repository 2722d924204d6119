/*
 * Reads a MessagePack map into a LibreMetaverse.InventoryLSL, as the formatter nested inside the
 * generated resolver. Deserialize reads each key and narrows it by its byte length. It then
 * compares packed 64-bit chunks of the key with constants and keeps the matching value in a local
 * together with a flag saying the key was seen. Values under unknown keys are skipped. After the
 * whole map is read, the object is built from the UUID value alone. Each flagged property is then
 * assigned, so properties whose keys never appeared keep whatever the constructor gave them.
 */
#pragma warning disable CS0105
#nullable enable

using System;
using System.Buffers;
using System.Diagnostics.CodeAnalysis;
using MessagePack;
using MessagePack.Internal;
using MessagePack.Formatters;
using MessagePack.Resolvers;

namespace MessagePack
{
    using System;
    using System.Buffers;
    using System.Diagnostics.CodeAnalysis;
    using MessagePack;

    internal partial class GeneratedMessagePackResolver : global::MessagePack.IFormatterResolver
    {
        internal partial class LibreMetaverse
        {
            internal sealed partial class InventoryLSLFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::LibreMetaverse.InventoryLSL>
            {

                /// <summary>
                /// A nil token returns null. Any other input must be a map, and it always yields a
                /// new InventoryLSL, even when the map is empty; in that case the constructor
                /// receives default(UUID) and no property is assigned.
                /// </summary>
                public global::LibreMetaverse.InventoryLSL? Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                {
                    if (reader.TryReadNil())
                    {
                        return null;
                    }

                    // DepthStep raises the reader's nesting depth and checks it against the
                    // security options' limit. The reader.Depth-- just before the return undoes
                    // it, so the two calls stay paired on the normal path.
                    options.Security.DepthStep(ref reader);
                    var formatterResolver = options.Resolver;
                    // ReadMapHeader throws when the next token is not a map, so input of any other
                    // shape fails here before any field is read.
                    var length = reader.ReadMapHeader();
                    // Every property has a value slot and a bool flag. The flag, not the value,
                    // decides later whether the property is assigned, so a key whose value is the
                    // default (0, false, an empty UUID) still counts as present.
                    var __SaleType__ = default(global::LibreMetaverse.SaleType);
                    var __SaleType__b = false;
                    var __GroupID__ = default(global::LibreMetaverse.UUID);
                    var __GroupID__b = false;
                    var __CreationDate__ = default(global::System.DateTime);
                    var __CreationDate__b = false;
                    var __LastOwnerID__ = default(global::LibreMetaverse.UUID);
                    var __LastOwnerID__b = false;
                    var __Flags__ = default(uint);
                    var __Flags__b = false;
                    var __GroupOwned__ = default(bool);
                    var __GroupOwned__b = false;
                    var __ParentUUID__ = default(global::LibreMetaverse.UUID);
                    var __ParentUUID__b = false;
                    var __TransactionID__ = default(global::LibreMetaverse.UUID);
                    var __TransactionID__b = false;
                    var __AssetUUID__ = default(global::LibreMetaverse.UUID);
                    var __AssetUUID__b = false;
                    var __Description__ = default(string);
                    var __Description__b = false;
                    var __OwnerID__ = default(global::LibreMetaverse.UUID);
                    var __OwnerID__b = false;
                    var __SalePrice__ = default(int);
                    var __SalePrice__b = false;
                    var __CreatorID__ = default(global::LibreMetaverse.UUID);
                    var __CreatorID__b = false;
                    var __Name__ = default(string);
                    var __Name__b = false;
                    var __InventoryType__ = default(global::LibreMetaverse.InventoryType);
                    var __InventoryType__b = false;
                    var __AssetType__ = default(global::LibreMetaverse.AssetType);
                    var __AssetType__b = false;
                    var __Permissions__ = default(global::LibreMetaverse.Permissions);
                    var __Permissions__b = false;
                    // UUID has no flag because it always goes to the constructor; if its key is
                    // missing, the constructor gets default(UUID).
                    var __UUID__ = default(global::LibreMetaverse.UUID);

                    // Keys may arrive in any order. A key repeated in the map is read again, and
                    // the later value overwrites the earlier one, because each case simply
                    // reassigns its slot.
                    for (int i = 0; i < length; i++)
                    {
                        // ReadStringSpan gives the key's raw bytes. Switching on their length
                        // filters candidates cheaply before any content is compared. A key whose
                        // length has no case, such as 6, falls straight through to Skip.
                        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                        switch (stringKey.Length)
                        {
                            case 4:
                                // GetKey takes the span by ref, consumes up to eight leading bytes
                                // and packs them into one ulong. For a 4-byte key that single call
                                // covers the whole key, so one comparison identifies it.
                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                {
                                    case 1145656661UL:
                                        __UUID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;
                                    case 1701667150UL:
                                        __Name__b = true;
                                        __Name__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                        continue;
                                }
                                break;
                            case 5:
                                // The only 5-byte key is matched with one packed value. Any other
                                // 5-byte key breaks out to Skip, so its value is never read into
                                // the Flags slot.
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 495655676998UL) break;
                                __Flags__b = true;
                                __Flags__ = reader.ReadUInt32();
                                continue;
                            case 7:
                                // Both 7-byte keys fit in one chunk. Their packed values differ,
                                // which is all that is needed to choose between the GroupID and
                                // OwnerID slots.
                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                {
                                    case 19221045771727431UL:
                                        __GroupID__b = true;
                                        __GroupID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;
                                    case 19221054093162319UL:
                                        __OwnerID__b = true;
                                        __OwnerID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;
                                }
                                break;
                            case 8:
                                // Eight bytes still fit in a single ulong, so this one comparison
                                // is a full match of the key.
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 7309475598608130387UL) break;
                                __SaleType__b = true;
                                __SaleType__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.SaleType>().Deserialize(ref reader, options);
                                continue;
                            case 9:
                                // For a 9-byte key, the first GetKey consumes eight bytes and
                                // leaves one. Each case therefore checks that last byte through
                                // stringKey[0]. When the first eight bytes match but the ninth
                                // does not, the code breaks to Skip.
                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                {
                                    case 5284223696195777345UL:
                                        if (stringKey[0] != 68) break;
                                        __AssetUUID__b = true;
                                        __AssetUUID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;
                                    case 5292415057754681923UL:
                                        if (stringKey[0] != 68) break;
                                        __CreatorID__b = true;
                                        __CreatorID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;
                                    case 7163382371934036307UL:
                                        if (stringKey[0] != 101) break;
                                        __SalePrice__b = true;
                                        // SalePrice is read directly with ReadInt32 instead of
                                        // through a resolver formatter. A stored integer outside
                                        // the int range makes ReadInt32 throw rather than wrap.
                                        __SalePrice__ = reader.ReadInt32();
                                        continue;
                                    case 8104601863324922689UL:
                                        if (stringKey[0] != 101) break;
                                        __AssetType__b = true;
                                        __AssetType__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.AssetType>().Deserialize(ref reader, options);
                                        continue;
                                }
                                break;
                            case 10:
                                // Ten-byte keys take two GetKey calls. The first consumes eight
                                // bytes and picks the case. The second reads the remaining two
                                // bytes and must equal the given tail value; otherwise the value
                                // is skipped.
                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                {
                                    case 6148948883741499728UL:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 17481UL) break;
                                        __ParentUUID__b = true;
                                        __ParentUUID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;
                                    case 7959918210825810503UL:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25701UL) break;
                                        __GroupOwned__b = true;
                                        // ReadBoolean accepts only a MessagePack boolean token, so
                                        // an integer or string stored under this key throws
                                        // instead of being coerced.
                                        __GroupOwned__ = reader.ReadBoolean();
                                        continue;
                                }
                                break;
                            case 11:
                                // Eleven-byte keys use the same two-step match, with the second
                                // GetKey covering the last three bytes.
                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                {
                                    case 7308910428408734028UL:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 4475250UL) break;
                                        __LastOwnerID__b = true;
                                        __LastOwnerID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;
                                    case 7598543892949132624UL:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 7564911UL) break;
                                        __Permissions__b = true;
                                        __Permissions__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.Permissions>().Deserialize(ref reader, options);
                                        continue;
                                    case 8390322045806929220UL:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 7237481UL) break;
                                        __Description__b = true;
                                        __Description__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                        continue;
                                }
                                break;
                            case 12:
                                // The single 12-byte key is checked whole with SequenceEqual
                                // against the CreationDate key span. Slice(1) drops that span's
                                // first byte, so only the key's content bytes are compared with
                                // what ReadStringSpan returned.
                                if (!MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_CreationDate().Slice(1))) break;
                                __CreationDate__b = true;
                                __CreationDate__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                                continue;
                            case 13:
                                // For thirteen-byte keys, the first eight bytes pick the case and
                                // the second GetKey must match the remaining five.
                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                {
                                    case 8245937460236152393UL:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 435678696569UL) break;
                                        __InventoryType__b = true;
                                        __InventoryType__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.InventoryType>().Deserialize(ref reader, options);
                                        continue;
                                    case 8386654079495008852UL:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 293289750377UL) break;
                                        __TransactionID__b = true;
                                        __TransactionID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;
                                }
                                break;
                        }

                        // Every unrecognised key ends up here, including one whose length or first
                        // chunk matched but whose remainder did not. Skip consumes the entire
                        // value, nested maps and arrays included, so the next pass starts on the
                        // following key.
                        reader.Skip();
                    }

                    // The object is built only after the whole map has been read, because UUID is
                    // a constructor argument while the other fields are properties.
                    var ____result = new global::LibreMetaverse.InventoryLSL(__UUID__);
                    // Properties are assigned in this fixed order, whatever order the keys had in
                    // the input. Each one is set only if its flag is true.
                    if (__AssetUUID__b) ____result.AssetUUID = __AssetUUID__;
                    if (__Permissions__b) ____result.Permissions = __Permissions__;
                    if (__AssetType__b) ____result.AssetType = __AssetType__;
                    if (__InventoryType__b) ____result.InventoryType = __InventoryType__;
                    if (__CreatorID__b) ____result.CreatorID = __CreatorID__;
                    if (__Description__b) ____result.Description = __Description__;
                    if (__GroupID__b) ____result.GroupID = __GroupID__;
                    if (__GroupOwned__b) ____result.GroupOwned = __GroupOwned__;
                    if (__SalePrice__b) ____result.SalePrice = __SalePrice__;
                    if (__SaleType__b) ____result.SaleType = __SaleType__;
                    if (__Flags__b) ____result.Flags = __Flags__;
                    if (__CreationDate__b) ____result.CreationDate = __CreationDate__;
                    if (__TransactionID__b) ____result.TransactionID = __TransactionID__;
                    if (__LastOwnerID__b) ____result.LastOwnerID = __LastOwnerID__;
                    if (__ParentUUID__b) ____result.ParentUUID = __ParentUUID__;
                    if (__Name__b) ____result.Name = __Name__;
                    if (__OwnerID__b) ____result.OwnerID = __OwnerID__;
                    // Undoes the DepthStep taken on entry before the finished object is returned.
                    reader.Depth--;
                    return ____result;
                }
            }
        }
    }
}
