/*
 * Converts LibreMetaverse inventory and permission values to and from MessagePack. The wearable
 * and Permissions formatters read string-keyed maps and match each key by its raw UTF-8 bytes.
 * Permissions is also written as a five-entry map, with each mask handed to the PermissionMask
 * formatter. The enum formatters store each value as a single integer. InventoryBase values are
 * written as a two-element array of a subtype key and the value in that subtype's own format.
 * Every nested value is fetched through options.Resolver, so that resolver must supply a formatter
 * for each type used here. Every reader that takes a DepthStep pairs it with a Depth-- before
 * returning.
 */
#pragma warning disable 618
#pragma warning disable 612
#pragma warning disable 414
#pragma warning disable 219
#pragma warning disable 168
#nullable enable
#pragma warning disable CS1591

namespace MessagePack
{
    using System;
    using MessagePack;

    internal partial class GeneratedMessagePackResolver : global::MessagePack.IFormatterResolver
    {
        internal partial class LibreMetaverse
        {
            internal sealed partial class InventoryWearableFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::LibreMetaverse.InventoryWearable>
            {

                /// <summary>
                /// Rebuilds a wearable from a map keyed by property name. Key order in the input
                /// does not matter, and the map header's count fixes how many key/value pairs are
                /// consumed.
                /// </summary>
                public global::LibreMetaverse.InventoryWearable Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                {
                    // A nil in the stream yields a null wearable and consumes nothing more, so no
                    // depth step is taken and no Depth-- is needed on this path.
                    if (reader.TryReadNil())
                    {
                        return null;
                    }

                    // DepthStep raises reader.Depth and throws once the nesting limit in
                    // options.Security is exceeded. The Depth-- before the normal return undoes
                    // it, so any new early return added after this point must also decrement.
                    options.Security.DepthStep(ref reader);
                    // Nested values such as UUIDs, strings, enums, Permissions and DateTime are
                    // all read through this resolver. GetFormatterWithVerify throws if the
                    // resolver has no formatter for the requested type.
                    var formatterResolver = options.Resolver;
                    // Throws if the next value is not a map. For an empty map the length is 0 and
                    // the loop never runs, so the result is a wearable built from default(UUID)
                    // with no properties assigned.
                    var length = reader.ReadMapHeader();
                    // Each property gets a holding local plus a bool flag that records whether its
                    // key appeared. The flags keep properties that are missing from the input from
                    // being overwritten with defaults later.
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
                    // UUID has no flag because it is always passed to the constructor. An absent
                    // UUID key therefore means the constructor receives default(UUID).
                    var __UUID__ = default(global::LibreMetaverse.UUID);
                    var __ParentUUID__ = default(global::LibreMetaverse.UUID);
                    var __ParentUUID__b__ = false;
                    var __Name__ = default(string);
                    var __Name__b__ = false;
                    var __OwnerID__ = default(global::LibreMetaverse.UUID);
                    var __OwnerID__b__ = false;

                    // If a key appears twice, both values are read and the later one wins, since
                    // the holding local is simply overwritten.
                    for (int i = 0; i < length; i++)
                    {
                        // The key comes back as a span of its UTF-8 bytes. All matching below is
                        // done on these bytes, so keys must match exactly, including case.
                        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                        ulong key;
                        // Dispatches on the key's byte length first, so only names of that length
                        // are compared. A length with no case leaves the switch and reaches the
                        // Skip below.
                        switch (stringKey.Length)
                        {
                            // GetKey packs up to eight leading bytes of the span into a ulong and
                            // advances the span past them. A four-byte name is therefore matched
                            // with a single number comparison.
                            case 4:
                                key = MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                                if (key == 1145656661UL)
                                {
                                    __UUID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                    continue;
                                }

                                if (key == 1701667150UL)
                                {
                                    __Name__b__ = true;
                                    __Name__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                                }

                                // A four-byte key that matches neither name breaks out of the
                                // switch instead of continuing. Control then reaches reader.Skip,
                                // which consumes the unknown value.
                                break;

                            case 5:
                                // Lengths with only one known name use an inverted test. A
                                // mismatch breaks to the skip, while a match reads the value and
                                // continues with the next key.
                                if (MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 495655676998UL) { break; }
                                __Flags__b__ = true;
                                // Flags is read directly as a uint rather than through the
                                // resolver. A stored integer outside the uint range makes
                                // ReadUInt32 throw instead of wrapping.
                                __Flags__ = reader.ReadUInt32();
                                continue;

                            case 7:
                                key = MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                                if (key == 19221045771727431UL)
                                {
                                    __GroupID__b__ = true;
                                    __GroupID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                    continue;
                                }

                                if (key == 19221054093162319UL)
                                {
                                    __OwnerID__b__ = true;
                                    __OwnerID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                    continue;
                                }

                                break;

                            case 8:
                                if (MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 7309475598608130387UL) { break; }
                                __SaleType__b__ = true;
                                // SaleType goes through the resolver rather than a direct read, so
                                // the resolver's SaleType formatter decides the encoding expected
                                // here.
                                __SaleType__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.SaleType>().Deserialize(ref reader, options);
                                continue;

                            case 9:
                                key = MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                                // GetKey has already consumed eight bytes, leaving one byte in
                                // stringKey, so both the packed number and that last byte must
                                // match. Nine-byte names that share their first eight bytes would
                                // share a key and differ only in this byte check.
                                if (key == 5284223696195777345UL && stringKey[0] == 68)
                                {
                                    __AssetUUID__b__ = true;
                                    __AssetUUID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                    continue;
                                }

                                if (key == 5292415057754681923UL && stringKey[0] == 68)
                                {
                                    __CreatorID__b__ = true;
                                    __CreatorID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                    continue;
                                }

                                if (key == 7163382371934036307UL && stringKey[0] == 101)
                                {
                                    __SalePrice__b__ = true;
                                    // SalePrice is read straight as an Int32. A stored value
                                    // outside the int range makes ReadInt32 throw.
                                    __SalePrice__ = reader.ReadInt32();
                                    continue;
                                }

                                if (key == 8104601863324922689UL && stringKey[0] == 101)
                                {
                                    __AssetType__b__ = true;
                                    __AssetType__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.AssetType>().Deserialize(ref reader, options);
                                    continue;
                                }

                                break;

                            case 10:
                                key = MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                                // Ten-byte names take two GetKey calls: the first packs eight
                                // bytes, the second the remaining two. Because key is computed
                                // once and && short-circuits, the second call runs only after the
                                // first eight bytes matched. When they did not, the two tail bytes
                                // stay in place for the next comparison.
                                if (key == 6148948883741499728UL && MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 17481UL)
                                {
                                    __ParentUUID__b__ = true;
                                    __ParentUUID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                    continue;
                                }

                                if (key == 7959918210825810503UL && MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 25701UL)
                                {
                                    __GroupOwned__b__ = true;
                                    // GroupOwned must be stored as a MessagePack boolean, since
                                    // ReadBoolean throws on any other type.
                                    __GroupOwned__ = reader.ReadBoolean();
                                    continue;
                                }

                                break;

                            case 11:
                                key = MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                                // Eleven-byte names are matched in the same two steps: eight
                                // bytes, then the three remaining bytes as a second number. Each
                                // candidate's tail is read only if its first eight bytes matched.
                                if (key == 7308910428408734028UL && MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 4475250UL)
                                {
                                    __LastOwnerID__b__ = true;
                                    __LastOwnerID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                    continue;
                                }

                                if (key == 7598543892949132624UL && MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 7564911UL)
                                {
                                    __Permissions__b__ = true;
                                    __Permissions__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.Permissions>().Deserialize(ref reader, options);
                                    continue;
                                }

                                if (key == 8390322045806929220UL && MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 7237481UL)
                                {
                                    __Description__b__ = true;
                                    __Description__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                                }

                                break;

                            case 12:
                                // The key is compared byte for byte with the stored CreationDate
                                // span. Slice(1) drops that span's leading header byte, so only
                                // the name bytes take part in the comparison.
                                if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_CreationDate().Slice(1))) { break; }
                                __CreationDate__b__ = true;
                                // CreationDate is read by the resolver's DateTime formatter, which
                                // alone decides the DateTime encoding accepted here.
                                __CreationDate__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                                continue;

                            case 13:
                                key = MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                                // Thirteen-byte names are packed in two parts, eight bytes and
                                // then five, and both numbers must match the expected values.
                                if (key == 8245937460236152393UL && MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 435678696569UL)
                                {
                                    __InventoryType__b__ = true;
                                    __InventoryType__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.InventoryType>().Deserialize(ref reader, options);
                                    continue;
                                }

                                if (key == 8386654079495008852UL && MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 293289750377UL)
                                {
                                    __TransactionID__b__ = true;
                                    __TransactionID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                    continue;
                                }

                                break;
                        }

                        // Reached only through a break, which means the key was not recognised.
                        // Skip consumes the whole value, including any nested structure, so
                        // unknown keys are ignored and the reader stays aligned on the next key.
                        reader.Skip();
                    }

                    // The object can be created only after the whole map has been read, because
                    // UUID is a constructor argument and may appear anywhere in the map.
                    var ____result = new global::LibreMetaverse.InventoryWearable(__UUID__);
                    // Only properties whose keys were present are assigned. A property whose key
                    // was absent keeps whatever value the constructor gave it.
                    if (__AssetUUID__b__) ____result.AssetUUID = __AssetUUID__;
                    if (__Permissions__b__) ____result.Permissions = __Permissions__;
                    if (__AssetType__b__) ____result.AssetType = __AssetType__;
                    if (__InventoryType__b__) ____result.InventoryType = __InventoryType__;
                    if (__CreatorID__b__) ____result.CreatorID = __CreatorID__;
                    // The null-forgiving operator only silences the nullable warning. A nil
                    // Description in the input is still assigned as null.
                    if (__Description__b__) ____result.Description = __Description__!;
                    if (__GroupID__b__) ____result.GroupID = __GroupID__;
                    if (__GroupOwned__b__) ____result.GroupOwned = __GroupOwned__;
                    if (__SalePrice__b__) ____result.SalePrice = __SalePrice__;
                    if (__SaleType__b__) ____result.SaleType = __SaleType__;
                    if (__Flags__b__) ____result.Flags = __Flags__;
                    if (__CreationDate__b__) ____result.CreationDate = __CreationDate__;
                    if (__TransactionID__b__) ____result.TransactionID = __TransactionID__;
                    if (__LastOwnerID__b__) ____result.LastOwnerID = __LastOwnerID__;
                    if (__ParentUUID__b__) ____result.ParentUUID = __ParentUUID__;
                    if (__Name__b__) ____result.Name = __Name__!;
                    if (__OwnerID__b__) ____result.OwnerID = __OwnerID__;
                    // Balances the DepthStep taken before the map was read.
                    reader.Depth--;
                    return ____result;
                }
            }


            /// <summary>
            /// Writes and reads the Permissions struct as a map with one entry per mask, keyed by
            /// mask name. A nil in the stream cannot become a struct, so reading one throws.
            /// </summary>
            internal sealed class PermissionsFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::LibreMetaverse.Permissions>
            {
                /// <summary>
                /// Each GetSpan_ returns a key already encoded as a MessagePack string, header byte
                /// included. Serialize copies it with WriteRaw, and Deserialize compares against it
                /// after dropping that header.
                /// </summary>
                static global::System.ReadOnlySpan<byte> GetSpan_BaseMask() { return new byte[9] { 168, 66, 97, 115, 101, 77, 97, 115, 107 }; }

                static global::System.ReadOnlySpan<byte> GetSpan_EveryoneMask() { return new byte[13] { 172, 69, 118, 101, 114, 121, 111, 110, 101, 77, 97, 115, 107 }; }

                static global::System.ReadOnlySpan<byte> GetSpan_GroupMask() { return new byte[10] { 169, 71, 114, 111, 117, 112, 77, 97, 115, 107 }; }

                static global::System.ReadOnlySpan<byte> GetSpan_NextOwnerMask() { return new byte[14] { 173, 78, 101, 120, 116, 79, 119, 110, 101, 114, 77, 97, 115, 107 }; }

                static global::System.ReadOnlySpan<byte> GetSpan_OwnerMask() { return new byte[10] { 169, 79, 119, 110, 101, 114, 77, 97, 115, 107 }; }

                /// <summary>
                /// No null check is needed because Permissions is a value type.
                /// </summary>
                public void Serialize(ref MessagePackWriter writer, global::LibreMetaverse.Permissions value, global::MessagePack.MessagePackSerializerOptions options)
                {
                    var formatterResolver = options.Resolver;
                    // The count 5 must equal the number of key/value pairs written below. If a
                    // mask is added or removed without updating it, the map is written with a
                    // wrong entry count.
                    writer.WriteMapHeader(5);
                    // WriteRaw copies the pre-encoded key bytes unchanged. The header byte inside
                    // the span must therefore agree with the length of the name that follows it.
                    writer.WriteRaw(GetSpan_BaseMask());
                    // Each mask value follows its key and is written by the resolver's
                    // PermissionMask formatter.
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.PermissionMask>().Serialize(ref writer, value.BaseMask, options);
                    writer.WriteRaw(GetSpan_EveryoneMask());
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.PermissionMask>().Serialize(ref writer, value.EveryoneMask, options);
                    writer.WriteRaw(GetSpan_GroupMask());
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.PermissionMask>().Serialize(ref writer, value.GroupMask, options);
                    writer.WriteRaw(GetSpan_NextOwnerMask());
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.PermissionMask>().Serialize(ref writer, value.NextOwnerMask, options);
                    writer.WriteRaw(GetSpan_OwnerMask());
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.PermissionMask>().Serialize(ref writer, value.OwnerMask, options);
                }

                /// <summary>
                /// Starts from a zeroed struct and fills masks as their keys arrive. Key order does
                /// not matter and unknown keys are skipped.
                /// </summary>
                public global::LibreMetaverse.Permissions Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                {
                    // Unlike the class formatter above, nil is an error here because a struct has
                    // no null to return.
                    if (reader.TryReadNil()) { throw new global::System.InvalidOperationException("typecode is null, struct not supported"); }
                    options.Security.DepthStep(ref reader);
                    var formatterResolver = options.Resolver;
                    var length = reader.ReadMapHeader();
                    // Masks missing from the input stay at zero. If a key is repeated, the later
                    // value overwrites the earlier one.
                    var ____result = default(global::LibreMetaverse.Permissions);
                    for (int i = 0; i < length; i++)
                    {
                        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                        switch (stringKey.Length)
                        {
                            case 8:
                                // The eight-byte key is matched as one packed number. A match
                                // assigns BaseMask, and any other eight-byte key breaks to the
                                // skip.
                                if (MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 7742639169422451010UL) { break; }
                                ____result.BaseMask = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.PermissionMask>().Deserialize(ref reader, options);
                                continue;

                            case 9:
                                var key = MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                                // GroupMask and OwnerMask are both nine bytes long. The packed
                                // first eight bytes tell them apart, and the single remaining byte
                                // is checked against the same value for both.
                                if (key == 8314011532504560199UL && stringKey[0] == 107)
                                {
                                    ____result.GroupMask = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.PermissionMask>().Deserialize(ref reader, options);
                                    continue;
                                }

                                if (key == 8314011540825995087UL && stringKey[0] == 107)
                                {
                                    ____result.OwnerMask = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.PermissionMask>().Deserialize(ref reader, options);
                                    continue;
                                }

                                break;

                            // EveryoneMask is the only twelve-byte name, so one sequence
                            // comparison against its encoded span decides the match, and a
                            // mismatch breaks to the skip.
                            case 12:
                                // slice the length and compare
                                if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_EveryoneMask().Slice(1))) { break; }
                                ____result.EveryoneMask = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.PermissionMask>().Deserialize(ref reader, options);
                                continue;

                            // NextOwnerMask is the only thirteen-byte name and is matched the same
                            // way, by comparing against its stored span.
                            case 13:
                                // slice the length and compare
                                if (!global::System.MemoryExtensions.SequenceEqual<byte>(stringKey, GetSpan_NextOwnerMask().Slice(1))) { break; }
                                ____result.NextOwnerMask = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.PermissionMask>().Deserialize(ref reader, options);
                                continue;
                        }

                        // Unknown keys and keys that match no name land here, and their values are
                        // skipped whole, so maps carrying extra keys can still be read.
                        reader.Skip();
                    }

                    reader.Depth--;
                    return ____result;
                }
            }


            /// <summary>
            /// AssetType is stored as one integer. Serialize casts it to sbyte, and Deserialize
            /// reads it back with ReadSByte, which throws when the stored integer does not fit in
            /// -128 to 127.
            /// </summary>
            internal sealed class AssetTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::LibreMetaverse.AssetType>
            {

                public void Serialize(ref MessagePackWriter writer, global::LibreMetaverse.AssetType value, global::MessagePack.MessagePackSerializerOptions options)
                {
                    writer.Write((sbyte)value);
                }

                public global::LibreMetaverse.AssetType Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                {
                    return (global::LibreMetaverse.AssetType)reader.ReadSByte();
                }
            }


            /// <summary>
            /// FolderType uses the same signed-byte form as AssetType and follows the same range
            /// rule when read back.
            /// </summary>
            internal sealed class FolderTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::LibreMetaverse.FolderType>
            {

                public void Serialize(ref MessagePackWriter writer, global::LibreMetaverse.FolderType value, global::MessagePack.MessagePackSerializerOptions options)
                {
                    writer.Write((sbyte)value);
                }

                public global::LibreMetaverse.FolderType Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                {
                    return (global::LibreMetaverse.FolderType)reader.ReadSByte();
                }
            }


            /// <summary>
            /// InventoryType is also stored as one signed byte, so on reading the stored integer
            /// must fit in the sbyte range.
            /// </summary>
            internal sealed class InventoryTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::LibreMetaverse.InventoryType>
            {

                public void Serialize(ref MessagePackWriter writer, global::LibreMetaverse.InventoryType value, global::MessagePack.MessagePackSerializerOptions options)
                {
                    writer.Write((sbyte)value);
                }

                public global::LibreMetaverse.InventoryType Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                {
                    return (global::LibreMetaverse.InventoryType)reader.ReadSByte();
                }
            }

            /// <summary>
            /// PermissionMask is written as an unsigned 32-bit integer, so any combination of flags
            /// round-trips as its numeric value. Reading a negative number or one above the uint
            /// range throws.
            /// </summary>
            internal sealed class PermissionMaskFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::LibreMetaverse.PermissionMask>
            {

                public void Serialize(ref MessagePackWriter writer, global::LibreMetaverse.PermissionMask value, global::MessagePack.MessagePackSerializerOptions options)
                {
                    writer.Write((uint)value);
                }

                public global::LibreMetaverse.PermissionMask Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                {
                    return (global::LibreMetaverse.PermissionMask)reader.ReadUInt32();
                }
            }


            /// <summary>
            /// SaleType is stored as an unsigned byte. On reading, a value above 255 or below zero
            /// makes ReadByte throw.
            /// </summary>
            internal sealed class SaleTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::LibreMetaverse.SaleType>
            {

                public void Serialize(ref MessagePackWriter writer, global::LibreMetaverse.SaleType value, global::MessagePack.MessagePackSerializerOptions options)
                {
                    writer.Write((byte)value);
                }

                public global::LibreMetaverse.SaleType Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                {
                    return (global::LibreMetaverse.SaleType)reader.ReadByte();
                }
            }


            internal sealed partial class InventoryBaseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::LibreMetaverse.InventoryBase>
            {
                /// <summary>
                /// Maps the exact runtime type of a value to a pair: the union key written to the
                /// stream and the jump index used by Serialize's switch. Because lookup uses the
                /// exact type handle, a derived class not listed here has no entry even if its base
                /// class is listed.
                /// </summary>
                private readonly global::System.Collections.Generic.Dictionary<global::System.RuntimeTypeHandle, global::System.Collections.Generic.KeyValuePair<int, int>> typeToKeyAndJumpMap;
                /// <summary>
                /// Maps a union key to its jump index. In this table each key equals its jump
                /// index, from 0 through 16.
                /// </summary>
                private readonly global::System.Collections.Generic.Dictionary<int, int> keyToJumpMap;

                /// <summary>
                /// Both tables are filled once per formatter instance and are only read after that.
                /// </summary>
                public InventoryBaseFormatter()
                {
                    // Capacity 17 matches the seventeen subtypes listed. The first number of each
                    // pair is written to the stream, so changing it changes the wire format. The
                    // second number must stay aligned with the matching case in Serialize.
                    this.typeToKeyAndJumpMap = new global::System.Collections.Generic.Dictionary<global::System.RuntimeTypeHandle, global::System.Collections.Generic.KeyValuePair<int, int>>(17, MessagePack.Internal.RuntimeTypeHandleEqualityComparer.Default)
                    {
                        { typeof(global::LibreMetaverse.InventoryFolder).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(0, 0) },
                        { typeof(global::LibreMetaverse.InventoryItem).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(1, 1) },
                        { typeof(global::LibreMetaverse.InventoryAnimation).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(2, 2) },
                        { typeof(global::LibreMetaverse.InventoryAttachment).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(3, 3) },
                        { typeof(global::LibreMetaverse.InventoryCallingCard).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(4, 4) },
                        { typeof(global::LibreMetaverse.InventoryCategory).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(5, 5) },
                        { typeof(global::LibreMetaverse.InventoryGesture).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(6, 6) },
                        { typeof(global::LibreMetaverse.InventoryLSL).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(7, 7) },
                        { typeof(global::LibreMetaverse.InventoryLandmark).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(8, 8) },
                        { typeof(global::LibreMetaverse.InventoryMaterial).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(9, 9) },
                        { typeof(global::LibreMetaverse.InventoryNotecard).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(10, 10) },
                        { typeof(global::LibreMetaverse.InventoryObject).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(11, 11) },
                        { typeof(global::LibreMetaverse.InventorySettings).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(12, 12) },
                        { typeof(global::LibreMetaverse.InventorySnapshot).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(13, 13) },
                        { typeof(global::LibreMetaverse.InventorySound).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(14, 14) },
                        { typeof(global::LibreMetaverse.InventoryTexture).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(15, 15) },
                        { typeof(global::LibreMetaverse.InventoryWearable).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(16, 16) },
                    };
                    // Must hold the same keys as the first values in the type table, each pointing
                    // at the same jump index that Serialize uses for that key's type.
                    this.keyToJumpMap = new global::System.Collections.Generic.Dictionary<int, int>(17)
                    {
                        { 0, 0 },
                        { 1, 1 },
                        { 2, 2 },
                        { 3, 3 },
                        { 4, 4 },
                        { 5, 5 },
                        { 6, 6 },
                        { 7, 7 },
                        { 8, 8 },
                        { 9, 9 },
                        { 10, 10 },
                        { 11, 11 },
                        { 12, 12 },
                        { 13, 13 },
                        { 14, 14 },
                        { 15, 15 },
                        { 16, 16 },
                    };
                }

                /// <summary>
                /// Writes a tagged union: a two-element array holding the subtype key, then the
                /// value in that subtype's own format. For example, an InventoryWearable looks up
                /// to pair (16, 16), so the output is the integer 16 followed by the wearable's own
                /// encoding.
                /// </summary>
                public void Serialize(ref MessagePackWriter writer, global::LibreMetaverse.InventoryBase value, global::MessagePack.MessagePackSerializerOptions options)
                {
                    global::System.Collections.Generic.KeyValuePair<int, int> keyValuePair;
                    // The lookup uses GetType(), the exact runtime type. A null value or a type
                    // with no entry skips the array and falls through to WriteNil.
                    if (value != null && this.typeToKeyAndJumpMap.TryGetValue(value.GetType().TypeHandle, out keyValuePair))
                    {
                        // The header promises exactly two elements. Every jump value in the table,
                        // 0 to 16, hits a case below, so the key and the payload are both written.
                        writer.WriteArrayHeader(2);
                        writer.Write(keyValuePair.Key);
                        // The jump index selects the formatter. Each case asks the resolver for
                        // the concrete type's formatter, so the resolver must supply all seventeen
                        // of them.
                        switch (keyValuePair.Value)
                        {
                            case 0:
                                // The table lookup already guarantees that value's runtime type is
                                // exactly InventoryFolder, so this cast cannot fail. The same
                                // holds for each case below with its own type.
                                options.Resolver.GetFormatterWithVerify<global::LibreMetaverse.InventoryFolder>().Serialize(ref writer, (global::LibreMetaverse.InventoryFolder)(object)value, options);
                                break;
                            case 1:
                                options.Resolver.GetFormatterWithVerify<global::LibreMetaverse.InventoryItem>().Serialize(ref writer, (global::LibreMetaverse.InventoryItem)(object)value, options);
                                break;
                            case 2:
                                options.Resolver.GetFormatterWithVerify<global::LibreMetaverse.InventoryAnimation>().Serialize(ref writer, (global::LibreMetaverse.InventoryAnimation)(object)value, options);
                                break;
                            case 3:
                                options.Resolver.GetFormatterWithVerify<global::LibreMetaverse.InventoryAttachment>().Serialize(ref writer, (global::LibreMetaverse.InventoryAttachment)(object)value, options);
                                break;
                            case 4:
                                options.Resolver.GetFormatterWithVerify<global::LibreMetaverse.InventoryCallingCard>().Serialize(ref writer, (global::LibreMetaverse.InventoryCallingCard)(object)value, options);
                                break;
                            case 5:
                                options.Resolver.GetFormatterWithVerify<global::LibreMetaverse.InventoryCategory>().Serialize(ref writer, (global::LibreMetaverse.InventoryCategory)(object)value, options);
                                break;
                            case 6:
                                options.Resolver.GetFormatterWithVerify<global::LibreMetaverse.InventoryGesture>().Serialize(ref writer, (global::LibreMetaverse.InventoryGesture)(object)value, options);
                                break;
                            case 7:
                                options.Resolver.GetFormatterWithVerify<global::LibreMetaverse.InventoryLSL>().Serialize(ref writer, (global::LibreMetaverse.InventoryLSL)(object)value, options);
                                break;
                            case 8:
                                options.Resolver.GetFormatterWithVerify<global::LibreMetaverse.InventoryLandmark>().Serialize(ref writer, (global::LibreMetaverse.InventoryLandmark)(object)value, options);
                                break;
                            case 9:
                                options.Resolver.GetFormatterWithVerify<global::LibreMetaverse.InventoryMaterial>().Serialize(ref writer, (global::LibreMetaverse.InventoryMaterial)(object)value, options);
                                break;
                            case 10:
                                options.Resolver.GetFormatterWithVerify<global::LibreMetaverse.InventoryNotecard>().Serialize(ref writer, (global::LibreMetaverse.InventoryNotecard)(object)value, options);
                                break;
                            case 11:
                                options.Resolver.GetFormatterWithVerify<global::LibreMetaverse.InventoryObject>().Serialize(ref writer, (global::LibreMetaverse.InventoryObject)(object)value, options);
                                break;
                            case 12:
                                options.Resolver.GetFormatterWithVerify<global::LibreMetaverse.InventorySettings>().Serialize(ref writer, (global::LibreMetaverse.InventorySettings)(object)value, options);
                                break;
                            case 13:
                                options.Resolver.GetFormatterWithVerify<global::LibreMetaverse.InventorySnapshot>().Serialize(ref writer, (global::LibreMetaverse.InventorySnapshot)(object)value, options);
                                break;
                            case 14:
                                options.Resolver.GetFormatterWithVerify<global::LibreMetaverse.InventorySound>().Serialize(ref writer, (global::LibreMetaverse.InventorySound)(object)value, options);
                                break;
                            case 15:
                                options.Resolver.GetFormatterWithVerify<global::LibreMetaverse.InventoryTexture>().Serialize(ref writer, (global::LibreMetaverse.InventoryTexture)(object)value, options);
                                break;
                            case 16:
                                // Case 16 is the wearable type, whose values are written by that
                                // type's formatter from the resolver.
                                options.Resolver.GetFormatterWithVerify<global::LibreMetaverse.InventoryWearable>().Serialize(ref writer, (global::LibreMetaverse.InventoryWearable)(object)value, options);
                                break;
                        }
                        // Returning here keeps the WriteNil below from adding a third value after
                        // the two-element array.
                        return;
                    }
                    // A null or unlisted value is written as a single nil instead of an array, so
                    // an unlisted subclass is written as nil and none of its contents are written.
                    writer.WriteNil();
                }
            }

        }
    }
}

#pragma warning restore 168
#pragma warning restore 219
#pragma warning restore 414
#pragma warning restore 618
#pragma warning restore 612
#pragma warning restore CS1591
