/*
 * Converts LibreMetaverse notecards and inventory objects to and from MessagePack maps keyed by
 * property name, using formatters nested inside the resolver. Serialize writes a fixed map of
 * eighteen entries: each key comes from a prebuilt byte span, and each value is either written
 * directly or passed to the formatter that the options' resolver supplies for its type.
 * Deserialize reads entries in any order and routes each key first by its byte length, then by
 * packed key bytes. It keeps each recognised value in a local with a presence flag and skips
 * unknown keys. After the whole map is read, it builds the result from the UUID and copies across
 * the values whose flags were set. The settings formatter declares here the first twelve of the
 * same key spans.
 */
#pragma warning disable 219
#pragma warning disable 162
#pragma warning disable SA1312


namespace MessagePack
{
    using System;
    using System.Buffers;

    using MessagePack;

    internal partial class GeneratedMessagePackResolver : global::MessagePack.IFormatterResolver
    {
        // Disable warnings, if generated "ObsoleteAttribute" and other warnings will be failed.
        #pragma warning disable 618
        #pragma warning disable 612
        #pragma warning disable 414
        #pragma warning disable 168

        internal partial class @LibreMetaverse
        {
            internal sealed partial class @InventoryNotecardFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::LibreMetaverse.InventoryNotecard>
            {
                /// <summary>
                /// Each GetSpan method returns a prebuilt map key: one leading header byte followed
                /// by the key's own bytes, which is why every array length is written as "1 + n".
                /// Serialize hands these spans straight to WriteRaw, so no key text has to be
                /// encoded at write time. The span must therefore be a complete string token as the
                /// reader's ReadStringSpan expects it, and any edit to one of these arrays must
                /// keep the header and the byte count in step.
                /// </summary>
                private static global::System.ReadOnlySpan<byte> GetSpan_AssetUUID() => new byte[1 + 9] { 169, 65, 115, 115, 101, 116, 85, 85, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_Permissions() => new byte[1 + 11] { 171, 80, 101, 114, 109, 105, 115, 115, 105, 111, 110, 115 };
                private static global::System.ReadOnlySpan<byte> GetSpan_AssetType() => new byte[1 + 9] { 169, 65, 115, 115, 101, 116, 84, 121, 112, 101 };
                private static global::System.ReadOnlySpan<byte> GetSpan_InventoryType() => new byte[1 + 13] { 173, 73, 110, 118, 101, 110, 116, 111, 114, 121, 84, 121, 112, 101 };
                private static global::System.ReadOnlySpan<byte> GetSpan_CreatorID() => new byte[1 + 9] { 169, 67, 114, 101, 97, 116, 111, 114, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_Description() => new byte[1 + 11] { 171, 68, 101, 115, 99, 114, 105, 112, 116, 105, 111, 110 };
                private static global::System.ReadOnlySpan<byte> GetSpan_GroupID() => new byte[1 + 7] { 167, 71, 114, 111, 117, 112, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_GroupOwned() => new byte[1 + 10] { 170, 71, 114, 111, 117, 112, 79, 119, 110, 101, 100 };
                private static global::System.ReadOnlySpan<byte> GetSpan_SalePrice() => new byte[1 + 9] { 169, 83, 97, 108, 101, 80, 114, 105, 99, 101 };
                private static global::System.ReadOnlySpan<byte> GetSpan_SaleType() => new byte[1 + 8] { 168, 83, 97, 108, 101, 84, 121, 112, 101 };
                private static global::System.ReadOnlySpan<byte> GetSpan_Flags() => new byte[1 + 5] { 165, 70, 108, 97, 103, 115 };
                /// <summary>
                /// This span is also used by Deserialize in its twelve-byte branch. There, Slice(1)
                /// drops the leading header byte so that the remaining twelve bytes can be compared
                /// directly with the key bytes read from the input.
                /// </summary>
                private static global::System.ReadOnlySpan<byte> GetSpan_CreationDate() => new byte[1 + 12] { 172, 67, 114, 101, 97, 116, 105, 111, 110, 68, 97, 116, 101 };
                private static global::System.ReadOnlySpan<byte> GetSpan_TransactionID() => new byte[1 + 13] { 173, 84, 114, 97, 110, 115, 97, 99, 116, 105, 111, 110, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_LastOwnerID() => new byte[1 + 11] { 171, 76, 97, 115, 116, 79, 119, 110, 101, 114, 73, 68 };
                /// <summary>
                /// The shortest spans, with four key bytes after the header, share a length with
                /// one other key. In Deserialize both land in the same length case and are told
                /// apart by their packed bytes alone.
                /// </summary>
                private static global::System.ReadOnlySpan<byte> GetSpan_UUID() => new byte[1 + 4] { 164, 85, 85, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_ParentUUID() => new byte[1 + 10] { 170, 80, 97, 114, 101, 110, 116, 85, 85, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_Name() => new byte[1 + 4] { 164, 78, 97, 109, 101 };
                private static global::System.ReadOnlySpan<byte> GetSpan_OwnerID() => new byte[1 + 7] { 167, 79, 119, 110, 101, 114, 73, 68 };

                /// <summary>
                /// Writes a null notecard as a single nil token. Otherwise it writes a map of
                /// exactly eighteen key/value pairs in the fixed order below. Every value except
                /// three primitives goes through the resolver's formatter for its declared type, so
                /// the encoding of UUIDs, enums, permissions and dates is decided by whatever
                /// formatters the options carry.
                /// </summary>
                public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::LibreMetaverse.InventoryNotecard value, global::MessagePack.MessagePackSerializerOptions options)
                {
                    // The nil written here is what Deserialize detects with TryReadNil before
                    // touching any map, so a null notecard round-trips back to null rather than to
                    // an empty object.
                    if (value == null)
                    {
                        writer.WriteNil();
                        return;
                    }

                    // The resolver is read once and reused for every property.
                    // GetFormatterWithVerify throws if the resolver has no formatter registered
                    // for the requested type, so a resolver lacking one of these types fails
                    // partway through the map.
                    var formatterResolver = options.Resolver;
                    // The header count must equal the number of pairs that follow, because a
                    // reader uses it to decide how many keys to read. Trace: eighteen WriteRaw
                    // calls follow, each paired with exactly one value write. Adding or removing a
                    // property means changing this number and the pair list together, or every
                    // later token is misread.
                    writer.WriteMapHeader(18);
                    // Each key span is written immediately before its value. Reordering whole
                    // pairs is harmless to Deserialize, which does not depend on order, but
                    // separating a key from its value would misalign the rest of the map.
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
                    // Description and Name are strings passed through the resolver's string
                    // formatter, like the other non-primitive values. The reader hands back
                    // whatever that formatter produces, including null when the stored token is
                    // nil.
                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Description, options);
                    writer.WriteRaw(GetSpan_GroupID());
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Serialize(ref writer, value.GroupID, options);
                    writer.WriteRaw(GetSpan_GroupOwned());
                    // GroupOwned, SalePrice and Flags bypass the resolver and use the writer's own
                    // overloads. Deserialize reads them back with ReadBoolean, ReadInt32 and
                    // ReadUInt32 respectively, so changing the type of one of these properties
                    // requires both sides to change together.
                    writer.Write(value.GroupOwned);
                    writer.WriteRaw(GetSpan_SalePrice());
                    writer.Write(value.SalePrice);
                    writer.WriteRaw(GetSpan_SaleType());
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.SaleType>().Serialize(ref writer, value.SaleType, options);
                    writer.WriteRaw(GetSpan_Flags());
                    writer.Write(value.Flags);
                    writer.WriteRaw(GetSpan_CreationDate());
                    // CreationDate uses the resolver's DateTime formatter. The twelve-byte branch
                    // of Deserialize reads it back with the same resolved formatter, so the two
                    // sides agree as long as they share a resolver.
                    formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.CreationDate, options);
                    writer.WriteRaw(GetSpan_TransactionID());
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Serialize(ref writer, value.TransactionID, options);
                    writer.WriteRaw(GetSpan_LastOwnerID());
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Serialize(ref writer, value.LastOwnerID, options);
                    writer.WriteRaw(GetSpan_UUID());
                    // UUID is written like any other pair, but on reading it is treated
                    // differently: its value feeds the constructor instead of a property setter.
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Serialize(ref writer, value.UUID, options);
                    writer.WriteRaw(GetSpan_ParentUUID());
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Serialize(ref writer, value.ParentUUID, options);
                    writer.WriteRaw(GetSpan_Name());
                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Name, options);
                    writer.WriteRaw(GetSpan_OwnerID());
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Serialize(ref writer, value.OwnerID, options);
                }

                /// <summary>
                /// Returns null for a nil token. Otherwise it reads a map whose entries may come in
                /// any order and may omit known keys or include extra ones. Values are held in
                /// locals and the object is created after the loop, because the constructor needs
                /// the UUID and that entry may appear anywhere in the map, including last.
                /// </summary>
                public global::LibreMetaverse.InventoryNotecard Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                {
                    if (reader.TryReadNil())
                    {
                        return null;
                    }

                    // DepthStep raises the reader's nesting depth and throws if it exceeds the
                    // maximum set in the options' security settings. This bounds how deeply nested
                    // input can recurse through the value formatters called below. The matching
                    // Depth-- sits just before the return.
                    options.Security.DepthStep(ref reader);
                    var formatterResolver = options.Resolver;
                    // The map header gives the number of entries, and the loop runs exactly that
                    // many times, consuming one key and one value per pass. An empty map gives
                    // zero passes and yields an object built from default(UUID) with no setters
                    // run.
                    var length = reader.ReadMapHeader();
                    // Each property gets a pair of locals: a bool recording whether its key was
                    // seen, and a value slot. The flag separates "absent" from "present with a
                    // default value", so a missing key leaves the property as the constructor left
                    // it instead of overwriting it with a default.
                    var __AssetUUID__ = default(bool);
                    var __AssetUUIDInfo__ = default(global::LibreMetaverse.UUID);
                    var __Permissions__ = default(bool);
                    var __PermissionsInfo__ = default(global::LibreMetaverse.Permissions);
                    var __AssetType__ = default(bool);
                    var __AssetTypeInfo__ = default(global::LibreMetaverse.AssetType);
                    var __InventoryType__ = default(bool);
                    var __InventoryTypeInfo__ = default(global::LibreMetaverse.InventoryType);
                    var __CreatorID__ = default(bool);
                    var __CreatorIDInfo__ = default(global::LibreMetaverse.UUID);
                    var __Description__ = default(bool);
                    var __DescriptionInfo__ = default(string);
                    var __GroupID__ = default(bool);
                    var __GroupIDInfo__ = default(global::LibreMetaverse.UUID);
                    var __GroupOwned__ = default(bool);
                    var __GroupOwnedInfo__ = default(bool);
                    var __SalePrice__ = default(bool);
                    var __SalePriceInfo__ = default(int);
                    var __SaleType__ = default(bool);
                    var __SaleTypeInfo__ = default(global::LibreMetaverse.SaleType);
                    var __Flags__ = default(bool);
                    var __FlagsInfo__ = default(uint);
                    var __CreationDate__ = default(bool);
                    var __CreationDateInfo__ = default(global::System.DateTime);
                    var __TransactionID__ = default(bool);
                    var __TransactionIDInfo__ = default(global::LibreMetaverse.UUID);
                    var __LastOwnerID__ = default(bool);
                    var __LastOwnerIDInfo__ = default(global::LibreMetaverse.UUID);
                    // UUID is the one property with no presence flag. Its local starts as
                    // default(UUID) and is passed to the constructor whether or not the key
                    // appeared.
                    var __UUID__ = default(global::LibreMetaverse.UUID);
                    var __ParentUUID__ = default(bool);
                    var __ParentUUIDInfo__ = default(global::LibreMetaverse.UUID);
                    var __Name__ = default(bool);
                    var __NameInfo__ = default(string);
                    var __OwnerID__ = default(bool);
                    var __OwnerIDInfo__ = default(global::LibreMetaverse.UUID);
                    // The result stays default until after the loop; nothing is assigned to it
                    // while entries are still being read.
                    var ____result = default(global::LibreMetaverse.InventoryNotecard);

                    // Each pass either matches the key and reads the value with the right
                    // formatter, then continues, or falls through to reader.Skip(). Either way the
                    // reader ends the pass positioned at the next key.
                    for (int i = 0; i < length; i++)
                    {
                        // ReadStringSpan reads the key token and returns its raw bytes without
                        // allocating a string, so all of the matching below works on bytes.
                        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                        // Switching on byte length first means each case compares only against
                        // keys of that exact length. A key whose length has no case, such as six
                        // bytes, goes straight to Skip.
                        switch (stringKey.Length)
                        {
                            case 4:
                                // GetKey takes up to the first eight bytes of the span, packs them
                                // into a ulong and advances the span past them through the ref
                                // parameter. A four-byte key is consumed in this single call, so
                                // the case constant alone decides between the two four-byte keys.
                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                {
                                    case 1145656661UL:
                                        // This branch stores the UUID without setting any flag. As
                                        // in every other branch, a repeated key simply overwrites
                                        // the earlier value, so the last occurrence in the map
                                        // wins.
                                        __UUID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        // continue jumps past reader.Skip(). The formatter has
                                        // already consumed the value, and skipping again would
                                        // swallow the next key and misalign every entry after it.
                                        continue;
                                    case 1701667150UL:
                                        __Name__ = true;
                                        __NameInfo__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                        continue;
                                }

                                // Reached when the four packed bytes match neither key. The outer
                                // break leads to Skip, which discards this entry's value.
                                break;
                            case 5:
                                // Five bytes fit within one packed word, so a single GetKey call
                                // and one comparison decide the only five-byte key.
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 495655676998UL)
                                {
                                    __Flags__ = true;
                                    // Flags is read as an unsigned 32-bit integer directly from
                                    // the reader rather than through a resolved formatter,
                                    // mirroring the direct write in Serialize.
                                    __FlagsInfo__ = reader.ReadUInt32();
                                    continue;
                                }

                                break;
                            case 7:
                                // Both seven-byte keys fit in one packed word, so a single GetKey
                                // call distinguishes them with no further check.
                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                {
                                    case 19221045771727431UL:
                                        __GroupID__ = true;
                                        __GroupIDInfo__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;
                                    case 19221054093162319UL:
                                        __OwnerID__ = true;
                                        __OwnerIDInfo__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;
                                }

                                break;
                            case 8:
                                // An eight-byte key fills exactly one packed word; after GetKey
                                // the span is empty, and a single comparison confirms the whole
                                // key.
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 7309475598608130387UL)
                                {
                                    __SaleType__ = true;
                                    __SaleTypeInfo__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.SaleType>().Deserialize(ref reader, options);
                                    continue;
                                }

                                break;
                            case 9:
                                // Nine-byte keys need two checks. GetKey consumes eight bytes and
                                // leaves one, the case constant is matched against those eight,
                                // and the inner test reads the remaining ninth byte. Two pairs of
                                // candidates end in the same byte, which is why the same character
                                // test appears twice.
                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                {
                                    case 5284223696195777345UL:
                                        // After GetKey has advanced the span, stringKey[0] is the
                                        // ninth byte of the key, not the first. If that byte does
                                        // not match, the key is treated as unknown.
                                        if (stringKey[0] == 'D')
                                        {
                                            __AssetUUID__ = true;
                                            __AssetUUIDInfo__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                            continue;
                                        }

                                        // This break leaves only the inner switch. The outer break
                                        // that follows then exits the length switch, so a failed
                                        // ninth-byte check still reaches Skip.
                                        break;
                                    case 5292415057754681923UL:
                                        if (stringKey[0] == 'D')
                                        {
                                            __CreatorID__ = true;
                                            __CreatorIDInfo__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                            continue;
                                        }

                                        break;
                                    case 7163382371934036307UL:
                                        if (stringKey[0] == 'e')
                                        {
                                            __SalePrice__ = true;
                                            // SalePrice is read as a signed 32-bit integer
                                            // straight from the reader, the counterpart of the
                                            // direct write in Serialize.
                                            __SalePriceInfo__ = reader.ReadInt32();
                                            continue;
                                        }

                                        break;
                                    case 8104601863324922689UL:
                                        if (stringKey[0] == 'e')
                                        {
                                            __AssetType__ = true;
                                            __AssetTypeInfo__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.AssetType>().Deserialize(ref reader, options);
                                            continue;
                                        }

                                        break;
                                }

                                break;
                            case 10:
                                // Ten-byte keys are matched in two steps (10 = 8 + 2). The first
                                // GetKey selects a candidate from the first eight bytes, and a
                                // second GetKey packs the remaining two bytes, which must equal
                                // the small constant in the inner test.
                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                {
                                    case 6148948883741499728UL:
                                        // The second call sees only the last two bytes because the
                                        // first call already advanced the span. Both the outer
                                        // case and this test must match before the key is
                                        // accepted.
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 17481UL)
                                        {
                                            __ParentUUID__ = true;
                                            __ParentUUIDInfo__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                            continue;
                                        }

                                        break;
                                    case 7959918210825810503UL:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 25701UL)
                                        {
                                            __GroupOwned__ = true;
                                            // GroupOwned is read with ReadBoolean, matching the
                                            // direct boolean write on the Serialize side.
                                            __GroupOwnedInfo__ = reader.ReadBoolean();
                                            continue;
                                        }

                                        break;
                                }

                                break;
                            case 11:
                                // Eleven-byte keys follow the same two-step scheme, split 8 + 3:
                                // the outer constant covers the first eight bytes and the inner
                                // comparison covers the packed final three.
                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                {
                                    case 7308910428408734028UL:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 4475250UL)
                                        {
                                            __LastOwnerID__ = true;
                                            __LastOwnerIDInfo__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                            continue;
                                        }

                                        break;
                                    case 7598543892949132624UL:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 7564911UL)
                                        {
                                            __Permissions__ = true;
                                            __PermissionsInfo__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.Permissions>().Deserialize(ref reader, options);
                                            continue;
                                        }

                                        break;
                                    case 8390322045806929220UL:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 7237481UL)
                                        {
                                            __Description__ = true;
                                            __DescriptionInfo__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        }

                                        break;
                                }

                                break;
                            case 12:
                                // The single twelve-byte key is compared whole with SequenceEqual
                                // against the CreationDate span with its header byte sliced off.
                                // GetKey is not called here, so the span is not advanced before
                                // the comparison.
                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_CreationDate().Slice(1)))
                                {
                                    __CreationDate__ = true;
                                    __CreationDateInfo__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                                    continue;
                                }

                                break;
                            case 13:
                                // Thirteen-byte keys split 8 + 5. Two candidates share the length,
                                // and each needs its outer constant and the packed final five
                                // bytes to match.
                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                {
                                    case 8245937460236152393UL:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 435678696569UL)
                                        {
                                            __InventoryType__ = true;
                                            __InventoryTypeInfo__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.InventoryType>().Deserialize(ref reader, options);
                                            continue;
                                        }

                                        break;
                                    case 8386654079495008852UL:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 293289750377UL)
                                        {
                                            __TransactionID__ = true;
                                            __TransactionIDInfo__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                            continue;
                                        }

                                        break;
                                }

                                break;
                        }

                        // Reached for any unrecognised key: an unhandled length, no matching
                        // constant, or a failed tail check. Skip advances past that entry's value,
                        // however deeply nested, so the next pass starts at a key and unknown
                        // entries are tolerated rather than rejected.
                        reader.Skip();
                    }

                    // The object is created only after every entry has been read, because the
                    // constructor takes the UUID. The setters below then run in this fixed order,
                    // regardless of the order in which the keys arrived.
                    ____result = new global::LibreMetaverse.InventoryNotecard(__UUID__);
                    // Each setter runs only when its key was seen, so input without AssetUUID
                    // leaves that property at whatever the constructor assigned. The same rule
                    // applies to every flagged property below.
                    if (__AssetUUID__)
                    {
                        ____result.AssetUUID = __AssetUUIDInfo__;
                    }

                    if (__Permissions__)
                    {
                        ____result.Permissions = __PermissionsInfo__;
                    }

                    if (__AssetType__)
                    {
                        ____result.AssetType = __AssetTypeInfo__;
                    }

                    if (__InventoryType__)
                    {
                        ____result.InventoryType = __InventoryTypeInfo__;
                    }

                    if (__CreatorID__)
                    {
                        ____result.CreatorID = __CreatorIDInfo__;
                    }

                    if (__Description__)
                    {
                        // If the Description key is present but its value is nil, the flag is
                        // still set and the setter receives whatever the string formatter returned
                        // for nil.
                        ____result.Description = __DescriptionInfo__;
                    }

                    if (__GroupID__)
                    {
                        ____result.GroupID = __GroupIDInfo__;
                    }

                    if (__GroupOwned__)
                    {
                        ____result.GroupOwned = __GroupOwnedInfo__;
                    }

                    if (__SalePrice__)
                    {
                        ____result.SalePrice = __SalePriceInfo__;
                    }

                    if (__SaleType__)
                    {
                        ____result.SaleType = __SaleTypeInfo__;
                    }

                    if (__Flags__)
                    {
                        ____result.Flags = __FlagsInfo__;
                    }

                    if (__CreationDate__)
                    {
                        ____result.CreationDate = __CreationDateInfo__;
                    }

                    if (__TransactionID__)
                    {
                        ____result.TransactionID = __TransactionIDInfo__;
                    }

                    if (__LastOwnerID__)
                    {
                        ____result.LastOwnerID = __LastOwnerIDInfo__;
                    }

                    if (__ParentUUID__)
                    {
                        ____result.ParentUUID = __ParentUUIDInfo__;
                    }

                    if (__Name__)
                    {
                        ____result.Name = __NameInfo__;
                    }

                    if (__OwnerID__)
                    {
                        ____result.OwnerID = __OwnerIDInfo__;
                    }

                    // This decrement balances the DepthStep at the top and is reached on the
                    // normal return path, so a sibling value read after this object starts again
                    // from the caller's depth.
                    reader.Depth--;
                    return ____result;
                }
            }


            /// <summary>
            /// Uses the same eighteen keys, the same map layout and the same
            /// length-then-packed-bytes dispatch as the notecard formatter, but constructs
            /// InventoryObject. Because both formatters write and accept identical keys, a map
            /// written by one has exactly the shape the other's Deserialize reads.
            /// </summary>
            internal sealed class @InventoryObjectFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::LibreMetaverse.InventoryObject>
            {
                /// <summary>
                /// These spans are byte-for-byte the same as the notecard formatter's. Each
                /// combines a header byte with the key bytes, is written raw by Serialize, and has
                /// its header sliced off where Deserialize compares bytes whole.
                /// </summary>
                private static global::System.ReadOnlySpan<byte> GetSpan_AssetUUID() => new byte[1 + 9] { 169, 65, 115, 115, 101, 116, 85, 85, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_Permissions() => new byte[1 + 11] { 171, 80, 101, 114, 109, 105, 115, 115, 105, 111, 110, 115 };
                private static global::System.ReadOnlySpan<byte> GetSpan_AssetType() => new byte[1 + 9] { 169, 65, 115, 115, 101, 116, 84, 121, 112, 101 };
                private static global::System.ReadOnlySpan<byte> GetSpan_InventoryType() => new byte[1 + 13] { 173, 73, 110, 118, 101, 110, 116, 111, 114, 121, 84, 121, 112, 101 };
                private static global::System.ReadOnlySpan<byte> GetSpan_CreatorID() => new byte[1 + 9] { 169, 67, 114, 101, 97, 116, 111, 114, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_Description() => new byte[1 + 11] { 171, 68, 101, 115, 99, 114, 105, 112, 116, 105, 111, 110 };
                private static global::System.ReadOnlySpan<byte> GetSpan_GroupID() => new byte[1 + 7] { 167, 71, 114, 111, 117, 112, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_GroupOwned() => new byte[1 + 10] { 170, 71, 114, 111, 117, 112, 79, 119, 110, 101, 100 };
                private static global::System.ReadOnlySpan<byte> GetSpan_SalePrice() => new byte[1 + 9] { 169, 83, 97, 108, 101, 80, 114, 105, 99, 101 };
                private static global::System.ReadOnlySpan<byte> GetSpan_SaleType() => new byte[1 + 8] { 168, 83, 97, 108, 101, 84, 121, 112, 101 };
                private static global::System.ReadOnlySpan<byte> GetSpan_Flags() => new byte[1 + 5] { 165, 70, 108, 97, 103, 115 };
                private static global::System.ReadOnlySpan<byte> GetSpan_CreationDate() => new byte[1 + 12] { 172, 67, 114, 101, 97, 116, 105, 111, 110, 68, 97, 116, 101 };
                private static global::System.ReadOnlySpan<byte> GetSpan_TransactionID() => new byte[1 + 13] { 173, 84, 114, 97, 110, 115, 97, 99, 116, 105, 111, 110, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_LastOwnerID() => new byte[1 + 11] { 171, 76, 97, 115, 116, 79, 119, 110, 101, 114, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_UUID() => new byte[1 + 4] { 164, 85, 85, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_ParentUUID() => new byte[1 + 10] { 170, 80, 97, 114, 101, 110, 116, 85, 85, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_Name() => new byte[1 + 4] { 164, 78, 97, 109, 101 };
                private static global::System.ReadOnlySpan<byte> GetSpan_OwnerID() => new byte[1 + 7] { 167, 79, 119, 110, 101, 114, 73, 68 };

                /// <summary>
                /// A null object becomes nil; otherwise eighteen pairs follow in a fixed order. As
                /// in the notecard formatter, the value types that are not primitives are resolved
                /// through the options' resolver.
                /// </summary>
                public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::LibreMetaverse.InventoryObject value, global::MessagePack.MessagePackSerializerOptions options)
                {
                    if (value == null)
                    {
                        writer.WriteNil();
                        return;
                    }

                    var formatterResolver = options.Resolver;
                    // The count 18 must match the number of WriteRaw/value pairs below. A mismatch
                    // makes readers of this map misparse every token that follows.
                    writer.WriteMapHeader(18);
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
                    // These three primitives are written directly. Their reader-side calls
                    // (ReadBoolean, ReadInt32, ReadUInt32) define the types both sides must keep
                    // in step.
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
                    writer.WriteRaw(GetSpan_UUID());
                    // Written as an ordinary pair, but on read this value goes to the constructor
                    // rather than a setter.
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Serialize(ref writer, value.UUID, options);
                    writer.WriteRaw(GetSpan_ParentUUID());
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Serialize(ref writer, value.ParentUUID, options);
                    writer.WriteRaw(GetSpan_Name());
                    formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Name, options);
                    writer.WriteRaw(GetSpan_OwnerID());
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Serialize(ref writer, value.OwnerID, options);
                }

                /// <summary>
                /// Nil yields null. Otherwise entries are collected into flagged locals in whatever
                /// order they arrive, unknown ones are skipped, and the InventoryObject is
                /// constructed from the UUID once the map is exhausted.
                /// </summary>
                public global::LibreMetaverse.InventoryObject Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                {
                    if (reader.TryReadNil())
                    {
                        return null;
                    }

                    // Raises the reader's depth and throws past the configured limit; the
                    // decrement before the return restores it.
                    options.Security.DepthStep(ref reader);
                    var formatterResolver = options.Resolver;
                    // The loop runs once for each entry the header declares; a zero-entry map
                    // produces an object from default(UUID) with nothing set.
                    var length = reader.ReadMapHeader();
                    var __AssetUUID__ = default(bool);
                    var __AssetUUIDInfo__ = default(global::LibreMetaverse.UUID);
                    var __Permissions__ = default(bool);
                    var __PermissionsInfo__ = default(global::LibreMetaverse.Permissions);
                    var __AssetType__ = default(bool);
                    var __AssetTypeInfo__ = default(global::LibreMetaverse.AssetType);
                    var __InventoryType__ = default(bool);
                    var __InventoryTypeInfo__ = default(global::LibreMetaverse.InventoryType);
                    var __CreatorID__ = default(bool);
                    var __CreatorIDInfo__ = default(global::LibreMetaverse.UUID);
                    var __Description__ = default(bool);
                    var __DescriptionInfo__ = default(string);
                    var __GroupID__ = default(bool);
                    var __GroupIDInfo__ = default(global::LibreMetaverse.UUID);
                    var __GroupOwned__ = default(bool);
                    var __GroupOwnedInfo__ = default(bool);
                    var __SalePrice__ = default(bool);
                    var __SalePriceInfo__ = default(int);
                    var __SaleType__ = default(bool);
                    var __SaleTypeInfo__ = default(global::LibreMetaverse.SaleType);
                    var __Flags__ = default(bool);
                    var __FlagsInfo__ = default(uint);
                    var __CreationDate__ = default(bool);
                    var __CreationDateInfo__ = default(global::System.DateTime);
                    var __TransactionID__ = default(bool);
                    var __TransactionIDInfo__ = default(global::LibreMetaverse.UUID);
                    var __LastOwnerID__ = default(bool);
                    var __LastOwnerIDInfo__ = default(global::LibreMetaverse.UUID);
                    // As in the notecard formatter, the UUID has a value slot but no presence
                    // flag, because it is always handed to the constructor.
                    var __UUID__ = default(global::LibreMetaverse.UUID);
                    var __ParentUUID__ = default(bool);
                    var __ParentUUIDInfo__ = default(global::LibreMetaverse.UUID);
                    var __Name__ = default(bool);
                    var __NameInfo__ = default(string);
                    var __OwnerID__ = default(bool);
                    var __OwnerIDInfo__ = default(global::LibreMetaverse.UUID);
                    var ____result = default(global::LibreMetaverse.InventoryObject);

                    for (int i = 0; i < length; i++)
                    {
                        // The key arrives as a byte span; every comparison below operates on those
                        // bytes without allocating a string.
                        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                        switch (stringKey.Length)
                        {
                            case 4:
                                // For four-byte keys one packed word covers the whole key, so the
                                // case constant is the complete test.
                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                {
                                    case 1145656661UL:
                                        __UUID__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        // Skipping Skip() is required here: the UUID formatter has
                                        // already consumed the value.
                                        continue;
                                    case 1701667150UL:
                                        __Name__ = true;
                                        __NameInfo__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                        continue;
                                }

                                break;
                            case 5:
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 495655676998UL)
                                {
                                    __Flags__ = true;
                                    // Read directly as an unsigned 32-bit integer, matching the
                                    // writer's own overload used for Flags.
                                    __FlagsInfo__ = reader.ReadUInt32();
                                    continue;
                                }

                                break;
                            case 7:
                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                {
                                    case 19221045771727431UL:
                                        __GroupID__ = true;
                                        __GroupIDInfo__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;
                                    case 19221054093162319UL:
                                        __OwnerID__ = true;
                                        __OwnerIDInfo__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;
                                }

                                break;
                            case 8:
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 7309475598608130387UL)
                                {
                                    __SaleType__ = true;
                                    __SaleTypeInfo__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.SaleType>().Deserialize(ref reader, options);
                                    continue;
                                }

                                break;
                            case 9:
                                // The packed first eight bytes choose a candidate; the one byte
                                // left in the advanced span is then checked through index 0.
                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                {
                                    case 5284223696195777345UL:
                                        if (stringKey[0] == 'D')
                                        {
                                            __AssetUUID__ = true;
                                            __AssetUUIDInfo__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                            continue;
                                        }

                                        break;
                                    case 5292415057754681923UL:
                                        if (stringKey[0] == 'D')
                                        {
                                            __CreatorID__ = true;
                                            __CreatorIDInfo__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                            continue;
                                        }

                                        break;
                                    case 7163382371934036307UL:
                                        if (stringKey[0] == 'e')
                                        {
                                            __SalePrice__ = true;
                                            // Read directly as a signed 32-bit integer, matching
                                            // the SalePrice write.
                                            __SalePriceInfo__ = reader.ReadInt32();
                                            continue;
                                        }

                                        break;
                                    case 8104601863324922689UL:
                                        if (stringKey[0] == 'e')
                                        {
                                            __AssetType__ = true;
                                            __AssetTypeInfo__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.AssetType>().Deserialize(ref reader, options);
                                            continue;
                                        }

                                        break;
                                }

                                break;
                            case 10:
                                // Ten bytes are matched as eight plus two, and the second GetKey
                                // reads only the bytes the first call left behind.
                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                {
                                    case 6148948883741499728UL:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 17481UL)
                                        {
                                            __ParentUUID__ = true;
                                            __ParentUUIDInfo__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                            continue;
                                        }

                                        break;
                                    case 7959918210825810503UL:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 25701UL)
                                        {
                                            __GroupOwned__ = true;
                                            __GroupOwnedInfo__ = reader.ReadBoolean();
                                            continue;
                                        }

                                        break;
                                }

                                break;
                            case 11:
                                // Three candidates share the eleven-byte length. Each needs both
                                // its outer constant and the inner comparison of the last three
                                // bytes to match.
                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                {
                                    case 7308910428408734028UL:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 4475250UL)
                                        {
                                            __LastOwnerID__ = true;
                                            __LastOwnerIDInfo__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                            continue;
                                        }

                                        break;
                                    case 7598543892949132624UL:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 7564911UL)
                                        {
                                            __Permissions__ = true;
                                            __PermissionsInfo__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.Permissions>().Deserialize(ref reader, options);
                                            continue;
                                        }

                                        break;
                                    case 8390322045806929220UL:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 7237481UL)
                                        {
                                            __Description__ = true;
                                            __DescriptionInfo__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                            continue;
                                        }

                                        break;
                                }

                                break;
                            case 12:
                                // The one twelve-byte key is compared whole against its span minus
                                // the header byte.
                                if (global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_CreationDate().Slice(1)))
                                {
                                    __CreationDate__ = true;
                                    __CreationDateInfo__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                                    continue;
                                }

                                break;
                            case 13:
                                // Thirteen-byte keys are checked as eight bytes, then five, with
                                // both parts required to match.
                                switch (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey))
                                {
                                    case 8245937460236152393UL:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 435678696569UL)
                                        {
                                            __InventoryType__ = true;
                                            __InventoryTypeInfo__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.InventoryType>().Deserialize(ref reader, options);
                                            continue;
                                        }

                                        break;
                                    case 8386654079495008852UL:
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) == 293289750377UL)
                                        {
                                            __TransactionID__ = true;
                                            __TransactionIDInfo__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                            continue;
                                        }

                                        break;
                                }

                                break;
                        }

                        // Discards the value of any key that failed a match, keeping the reader
                        // aligned so that extra or renamed keys do not break reading.
                        reader.Skip();
                    }

                    // Construction waits until the loop ends so the UUID can come from anywhere in
                    // the map. Each flagged value is then applied through its setter, in this
                    // order.
                    ____result = new global::LibreMetaverse.InventoryObject(__UUID__);
                    // An absent key leaves its property as the constructor set it; only keys seen
                    // in the input overwrite anything.
                    if (__AssetUUID__)
                    {
                        ____result.AssetUUID = __AssetUUIDInfo__;
                    }

                    if (__Permissions__)
                    {
                        ____result.Permissions = __PermissionsInfo__;
                    }

                    if (__AssetType__)
                    {
                        ____result.AssetType = __AssetTypeInfo__;
                    }

                    if (__InventoryType__)
                    {
                        ____result.InventoryType = __InventoryTypeInfo__;
                    }

                    if (__CreatorID__)
                    {
                        ____result.CreatorID = __CreatorIDInfo__;
                    }

                    if (__Description__)
                    {
                        ____result.Description = __DescriptionInfo__;
                    }

                    if (__GroupID__)
                    {
                        ____result.GroupID = __GroupIDInfo__;
                    }

                    if (__GroupOwned__)
                    {
                        ____result.GroupOwned = __GroupOwnedInfo__;
                    }

                    if (__SalePrice__)
                    {
                        ____result.SalePrice = __SalePriceInfo__;
                    }

                    if (__SaleType__)
                    {
                        ____result.SaleType = __SaleTypeInfo__;
                    }

                    if (__Flags__)
                    {
                        ____result.Flags = __FlagsInfo__;
                    }

                    if (__CreationDate__)
                    {
                        ____result.CreationDate = __CreationDateInfo__;
                    }

                    if (__TransactionID__)
                    {
                        ____result.TransactionID = __TransactionIDInfo__;
                    }

                    if (__LastOwnerID__)
                    {
                        ____result.LastOwnerID = __LastOwnerIDInfo__;
                    }

                    if (__ParentUUID__)
                    {
                        ____result.ParentUUID = __ParentUUIDInfo__;
                    }

                    if (__Name__)
                    {
                        ____result.Name = __NameInfo__;
                    }

                    if (__OwnerID__)
                    {
                        ____result.OwnerID = __OwnerIDInfo__;
                    }

                    // Restores the depth raised by DepthStep before returning the built object.
                    reader.Depth--;
                    return ____result;
                }
            }

            internal sealed partial class @InventorySettingsFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::LibreMetaverse.InventorySettings>
            {
                /// <summary>
                /// These key spans carry the same bytes as the first twelve spans of the other two
                /// formatters, in the same order, so maps written with them use identical keys.
                /// </summary>
                private static global::System.ReadOnlySpan<byte> GetSpan_AssetUUID() => new byte[1 + 9] { 169, 65, 115, 115, 101, 116, 85, 85, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_Permissions() => new byte[1 + 11] { 171, 80, 101, 114, 109, 105, 115, 115, 105, 111, 110, 115 };
                private static global::System.ReadOnlySpan<byte> GetSpan_AssetType() => new byte[1 + 9] { 169, 65, 115, 115, 101, 116, 84, 121, 112, 101 };
                private static global::System.ReadOnlySpan<byte> GetSpan_InventoryType() => new byte[1 + 13] { 173, 73, 110, 118, 101, 110, 116, 111, 114, 121, 84, 121, 112, 101 };
                private static global::System.ReadOnlySpan<byte> GetSpan_CreatorID() => new byte[1 + 9] { 169, 67, 114, 101, 97, 116, 111, 114, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_Description() => new byte[1 + 11] { 171, 68, 101, 115, 99, 114, 105, 112, 116, 105, 111, 110 };
                private static global::System.ReadOnlySpan<byte> GetSpan_GroupID() => new byte[1 + 7] { 167, 71, 114, 111, 117, 112, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_GroupOwned() => new byte[1 + 10] { 170, 71, 114, 111, 117, 112, 79, 119, 110, 101, 100 };
                private static global::System.ReadOnlySpan<byte> GetSpan_SalePrice() => new byte[1 + 9] { 169, 83, 97, 108, 101, 80, 114, 105, 99, 101 };
                private static global::System.ReadOnlySpan<byte> GetSpan_SaleType() => new byte[1 + 8] { 168, 83, 97, 108, 101, 84, 121, 112, 101 };
                private static global::System.ReadOnlySpan<byte> GetSpan_Flags() => new byte[1 + 5] { 165, 70, 108, 97, 103, 115 };
                /// <summary>
                /// As in the other formatters, this span is thirteen bytes long: one header byte
                /// plus twelve key bytes.
                /// </summary>
                private static global::System.ReadOnlySpan<byte> GetSpan_CreationDate() => new byte[1 + 12] { 172, 67, 114, 101, 97, 116, 105, 111, 110, 68, 97, 116, 101 };
            }
        }
    }
}
