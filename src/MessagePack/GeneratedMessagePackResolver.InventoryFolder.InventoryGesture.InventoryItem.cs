/*
 * Converts inventory folders and gestures to MessagePack maps keyed by member name, and back.
 * Serialize writes a map header with a fixed pair count, then each key as a prebuilt byte span via
 * WriteRaw, followed by its value. Primitives go straight to the writer; every other member type
 * goes through the resolver taken from options. Deserialize reads each key and dispatches on its
 * byte length, then on packed 8-byte chunks or a direct byte comparison. It holds each value in a
 * local with a presence flag, then builds the object from its UUID and assigns only the members
 * whose keys appeared.
 */
using MessagePack;
using System;

namespace MessagePack
{
    internal partial class GeneratedMessagePackResolver : global::MessagePack.IFormatterResolver
    {
        internal partial class LibreMetaverse
        {
            internal sealed partial class InventoryFolderFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::LibreMetaverse.InventoryFolder>
            {

                /// <summary>
                /// Writes a folder as a map of seven string keys, each followed immediately by its
                /// value. The keys come from prebuilt spans that already carry their string header,
                /// so no key is encoded per call. The members always go out in the same order, but
                /// Deserialize matches by key and does not depend on that order.
                /// </summary>
                public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::LibreMetaverse.InventoryFolder value, global::MessagePack.MessagePackSerializerOptions options)
                {

                    // A null folder becomes a single nil element, which Deserialize turns back
                    // into null. Returning here also keeps the member reads below from running
                    // against a null value.
                    if (value == null) { writer.WriteNil(); return; }

                    // The resolver is fetched once and reused for every non-primitive member. The
                    // FolderType, UUID and string formatters used here therefore depend on
                    // whatever resolver the caller configured in options.
                    global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
                    // The 7 must equal the number of key/value pairs written below. A reader takes
                    // this count as the number of pairs to consume. Adding or removing a member
                    // without updating it would leave later data in the stream misread.
                    writer.WriteMapHeader(7);
                    writer.WriteRaw(GetSpan_PreferredType());
                    // PreferredType is not written with a direct writer call. Its wire form is
                    // whatever the resolver's FolderType formatter produces, and Deserialize reads
                    // it back through the same lookup.
                    formatterResolver.GetFormatterWithVerify< global::LibreMetaverse.FolderType>().Serialize(ref writer, value.PreferredType, options);
                    writer.WriteRaw(GetSpan_Version());
                    // Version and DescendentCount are ints written directly. The writer chooses
                    // the integer encoding, and Deserialize reads them back with ReadInt32.
                    writer.Write(value.Version);
                    writer.WriteRaw(GetSpan_DescendentCount());
                    writer.Write(value.DescendentCount);
                    writer.WriteRaw(GetSpan_UUID());
                    // UUID, ParentUUID and OwnerID all use the resolver's UUID formatter. UUID is
                    // the value Deserialize later hands to the InventoryFolder constructor.
                    formatterResolver.GetFormatterWithVerify< global::LibreMetaverse.UUID>().Serialize(ref writer, value.UUID, options);
                    writer.WriteRaw(GetSpan_ParentUUID());
                    formatterResolver.GetFormatterWithVerify< global::LibreMetaverse.UUID>().Serialize(ref writer, value.ParentUUID, options);
                    writer.WriteRaw(GetSpan_Name());
                    // Name uses the resolver's string formatter, as Description and Name do in the
                    // gesture formatter.
                    formatterResolver.GetFormatterWithVerify< string>().Serialize(ref writer, value.Name, options);
                    writer.WriteRaw(GetSpan_OwnerID());
                    formatterResolver.GetFormatterWithVerify< global::LibreMetaverse.UUID>().Serialize(ref writer, value.OwnerID, options);
                }

                /// <summary>
                /// Rebuilds a folder from a map whose keys may arrive in any order and may be any
                /// subset of the seven. Values are buffered in locals because the folder can only
                /// be constructed once its UUID is known. The UUID key may come last, or may not
                /// come at all.
                /// </summary>
                public global::LibreMetaverse.InventoryFolder Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                {
                    // A nil where the map should be is consumed and yields null. This exit comes
                    // before DepthStep, so this path owes no Depth decrement.
                    if (reader.TryReadNil())
                    {
                        return null;
                    }

                    // DepthStep raises reader.Depth and checks it against the limit in
                    // options.Security, which bounds how deeply nested input can recurse. The
                    // reader.Depth-- just before the return must stay paired with this call on
                    // every non-nil path.
                    options.Security.DepthStep(ref reader);
                    var formatterResolver = options.Resolver;
                    // length is the number of key/value pairs in the header. If it is zero the
                    // loop never runs, and the result is a folder built from default(UUID) with no
                    // other members assigned.
                    var length = reader.ReadMapHeader();
                    // Each member gets a value local and a b__ flag. The flag is set when the
                    // member's key is seen. The final assignments test it, so an absent key leaves
                    // the property as the constructor set it instead of overwriting it with a
                    // default.
                    var __PreferredType__ = default( global::LibreMetaverse.FolderType);
                    var __PreferredType__b__ = false;
                    var __Version__ = default( int);
                    var __Version__b__ = false;
                    var __DescendentCount__ = default( int);
                    var __DescendentCount__b__ = false;
                    var __UUID__ = default( global::LibreMetaverse.UUID);
                    var __UUID__b__ = false;
                    var __ParentUUID__ = default( global::LibreMetaverse.UUID);
                    var __ParentUUID__b__ = false;
                    var __Name__ = default( string);
                    var __Name__b__ = false;
                    var __OwnerID__ = default( global::LibreMetaverse.UUID);
                    var __OwnerID__b__ = false;

                    // Each iteration reads one key and then consumes exactly one value, either by
                    // decoding it or by skipping it. This keeps the reader positioned at the next
                    // key.
                    for (int i = 0; i < length; i++)
                    {
                        // stringKey holds only the key's content bytes, not its string header.
                        // That is why the comparisons below apply Slice(1) to the prebuilt spans.
                        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                        // Checking length first is cheap and narrows each case to one or two
                        // candidate keys before any byte comparison.
                        switch (stringKey.Length)
                        {
                            // Unknown lengths and every failed match end up here, through goto
                            // FAIL. Skip() discards the value that follows the unrecognised key,
                            // so extra keys are ignored and the read stays aligned.
                            default:
                            FAIL:
                                reader.Skip();
                                continue;
                            case 13:
                                // PreferredType is the only 13-byte key, so one comparison decides
                                // it. Its span is 14 bytes; Slice(1) drops the header byte,
                                // leaving 13 bytes to match stringKey.
                                if(!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_PreferredType().Slice(1))) goto FAIL;
                                // If the same key appears twice in the map, the later value
                                // overwrites the earlier one, and the flag stays true.
                                __PreferredType__b__ = true; __PreferredType__ = formatterResolver.GetFormatterWithVerify< global::LibreMetaverse.FolderType>().Deserialize(ref reader, options);
                                continue;

                            case 7:
                                // GetKey packs up to 8 bytes of the key into a ulong and advances
                                // stringKey past them. A 7-byte key fits in a single chunk, so
                                // matching one constant identifies Version or OwnerID completely.
                                var pattern = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                                switch (pattern)
                                {
                                    default: goto FAIL;
                                    case 31084746137298262UL:  // Version
                                        // ReadInt32 accepts the integer in whatever MessagePack
                                        // integer form Serialize produced for it.
                                        __Version__b__ = true; __Version__ = reader.ReadInt32();
                                        continue;
                                    case 19221054093162319UL:  // OwnerID
                                        __OwnerID__b__ = true; __OwnerID__ = formatterResolver.GetFormatterWithVerify< global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;

                                }

                            // DescendentCount is the only 15-byte key. It is checked by comparing
                            // all 15 bytes that follow the span's header byte.
                            case 15:
                                if(!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_DescendentCount().Slice(1))) goto FAIL;
                                __DescendentCount__b__ = true; __DescendentCount__ = reader.ReadInt32();
                                continue;

                            case 4:
                                // Four-byte keys also fit in one chunk. The pattern variable
                                // declared under case 7 is reused here because all switch sections
                                // share one scope.
                                pattern = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                                switch (pattern)
                                {
                                    default: goto FAIL;
                                    case 1145656661UL:  // UUID
                                        __UUID__b__ = true; __UUID__ = formatterResolver.GetFormatterWithVerify< global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;
                                    case 1701667150UL:  // Name
                                        __Name__b__ = true; __Name__ = formatterResolver.GetFormatterWithVerify< string>().Deserialize(ref reader, options);
                                        continue;

                                }

                            // ParentUUID is the only 10-byte folder key, so a direct comparison
                            // replaces the two-chunk match the gesture formatter needs at this
                            // length.
                            case 10:
                                if(!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_ParentUUID().Slice(1))) goto FAIL;
                                __ParentUUID__b__ = true; __ParentUUID__ = formatterResolver.GetFormatterWithVerify< global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                continue;

                        }
                    }

                    // The object is created only after the loop because the constructor needs the
                    // UUID. If no UUID key arrived, default(UUID) is passed in.
                    var ____result = new global::LibreMetaverse.InventoryFolder(__UUID__);
                    // Each remaining member is assigned only if its key was read. Absent members
                    // keep whatever value the constructor gave them.
                    if (__PreferredType__b__) ____result.PreferredType = __PreferredType__;
                    if (__Version__b__) ____result.Version = __Version__;
                    if (__DescendentCount__b__) ____result.DescendentCount = __DescendentCount__;
                    if (__ParentUUID__b__) ____result.ParentUUID = __ParentUUID__;
                    if (__Name__b__) ____result.Name = __Name__;
                    if (__OwnerID__b__) ____result.OwnerID = __OwnerID__;
                    // This undoes the DepthStep taken on entry, so the next value at the caller's
                    // level is checked against the same depth as this one.
                    reader.Depth--;
                    return ____result;
                }
            }

            /// <summary>
            /// Handles gestures with the same map scheme as folders, but with eighteen keys. It
            /// defines its own key span table because the span helpers are private to each
            /// formatter.
            /// </summary>
            internal sealed class InventoryGestureFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::LibreMetaverse.InventoryGesture>
            {
                /// <summary>
                /// Each span holds a complete encoded key: one header byte followed by the key
                /// bytes, so the array is the key length plus one (9 + 1 here). Serialize writes
                /// the whole span raw, and Deserialize compares only Slice(1) against the key it
                /// read.
                /// </summary>
                private static global::System.ReadOnlySpan<byte> GetSpan_AssetUUID() => new byte[9 + 1] { 169, 65, 115, 115, 101, 116, 85, 85, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_Permissions() => new byte[11 + 1] { 171, 80, 101, 114, 109, 105, 115, 115, 105, 111, 110, 115 };
                private static global::System.ReadOnlySpan<byte> GetSpan_AssetType() => new byte[9 + 1] { 169, 65, 115, 115, 101, 116, 84, 121, 112, 101 };
                private static global::System.ReadOnlySpan<byte> GetSpan_InventoryType() => new byte[13 + 1] { 173, 73, 110, 118, 101, 110, 116, 111, 114, 121, 84, 121, 112, 101 };
                private static global::System.ReadOnlySpan<byte> GetSpan_CreatorID() => new byte[9 + 1] { 169, 67, 114, 101, 97, 116, 111, 114, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_Description() => new byte[11 + 1] { 171, 68, 101, 115, 99, 114, 105, 112, 116, 105, 111, 110 };
                private static global::System.ReadOnlySpan<byte> GetSpan_GroupID() => new byte[7 + 1] { 167, 71, 114, 111, 117, 112, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_GroupOwned() => new byte[10 + 1] { 170, 71, 114, 111, 117, 112, 79, 119, 110, 101, 100 };
                private static global::System.ReadOnlySpan<byte> GetSpan_SalePrice() => new byte[9 + 1] { 169, 83, 97, 108, 101, 80, 114, 105, 99, 101 };
                private static global::System.ReadOnlySpan<byte> GetSpan_SaleType() => new byte[8 + 1] { 168, 83, 97, 108, 101, 84, 121, 112, 101 };
                private static global::System.ReadOnlySpan<byte> GetSpan_Flags() => new byte[5 + 1] { 165, 70, 108, 97, 103, 115 };
                private static global::System.ReadOnlySpan<byte> GetSpan_CreationDate() => new byte[12 + 1] { 172, 67, 114, 101, 97, 116, 105, 111, 110, 68, 97, 116, 101 };
                private static global::System.ReadOnlySpan<byte> GetSpan_TransactionID() => new byte[13 + 1] { 173, 84, 114, 97, 110, 115, 97, 99, 116, 105, 111, 110, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_LastOwnerID() => new byte[11 + 1] { 171, 76, 97, 115, 116, 79, 119, 110, 101, 114, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_UUID() => new byte[4 + 1] { 164, 85, 85, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_ParentUUID() => new byte[10 + 1] { 170, 80, 97, 114, 101, 110, 116, 85, 85, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_Name() => new byte[4 + 1] { 164, 78, 97, 109, 101 };
                private static global::System.ReadOnlySpan<byte> GetSpan_OwnerID() => new byte[7 + 1] { 167, 79, 119, 110, 101, 114, 73, 68 };

                /// <summary>
                /// Writes all eighteen gesture members in a fixed order. The primitives bool, int
                /// and uint go straight to the writer; everything else goes through the resolver.
                /// </summary>
                public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::LibreMetaverse.InventoryGesture value, global::MessagePack.MessagePackSerializerOptions options)
                {

                    // A null gesture is written as one nil element and read back as null.
                    if (value == null) { writer.WriteNil(); return; }

                    global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
                    // The 18 must match the number of WriteRaw/value pairs below, because readers
                    // consume exactly that many pairs.
                    writer.WriteMapHeader(18);
                    writer.WriteRaw(GetSpan_AssetUUID());
                    formatterResolver.GetFormatterWithVerify< global::LibreMetaverse.UUID>().Serialize(ref writer, value.AssetUUID, options);
                    writer.WriteRaw(GetSpan_Permissions());
                    formatterResolver.GetFormatterWithVerify< global::LibreMetaverse.Permissions>().Serialize(ref writer, value.Permissions, options);
                    writer.WriteRaw(GetSpan_AssetType());
                    formatterResolver.GetFormatterWithVerify< global::LibreMetaverse.AssetType>().Serialize(ref writer, value.AssetType, options);
                    writer.WriteRaw(GetSpan_InventoryType());
                    formatterResolver.GetFormatterWithVerify< global::LibreMetaverse.InventoryType>().Serialize(ref writer, value.InventoryType, options);
                    writer.WriteRaw(GetSpan_CreatorID());
                    formatterResolver.GetFormatterWithVerify< global::LibreMetaverse.UUID>().Serialize(ref writer, value.CreatorID, options);
                    writer.WriteRaw(GetSpan_Description());
                    formatterResolver.GetFormatterWithVerify< string>().Serialize(ref writer, value.Description, options);
                    writer.WriteRaw(GetSpan_GroupID());
                    formatterResolver.GetFormatterWithVerify< global::LibreMetaverse.UUID>().Serialize(ref writer, value.GroupID, options);
                    writer.WriteRaw(GetSpan_GroupOwned());
                    // GroupOwned, SalePrice and Flags are written without the resolver.
                    // Deserialize reads them back with ReadBoolean, ReadInt32 and ReadUInt32
                    // respectively.
                    writer.Write(value.GroupOwned);
                    writer.WriteRaw(GetSpan_SalePrice());
                    writer.Write(value.SalePrice);
                    writer.WriteRaw(GetSpan_SaleType());
                    formatterResolver.GetFormatterWithVerify< global::LibreMetaverse.SaleType>().Serialize(ref writer, value.SaleType, options);
                    writer.WriteRaw(GetSpan_Flags());
                    writer.Write(value.Flags);
                    writer.WriteRaw(GetSpan_CreationDate());
                    // CreationDate is encoded by whatever DateTime formatter the resolver
                    // supplies. Deserialize uses the same lookup, so both sides need compatible
                    // resolver options for the value to round-trip.
                    formatterResolver.GetFormatterWithVerify< global::System.DateTime>().Serialize(ref writer, value.CreationDate, options);
                    writer.WriteRaw(GetSpan_TransactionID());
                    formatterResolver.GetFormatterWithVerify< global::LibreMetaverse.UUID>().Serialize(ref writer, value.TransactionID, options);
                    writer.WriteRaw(GetSpan_LastOwnerID());
                    formatterResolver.GetFormatterWithVerify< global::LibreMetaverse.UUID>().Serialize(ref writer, value.LastOwnerID, options);
                    writer.WriteRaw(GetSpan_UUID());
                    // UUID is written like the other IDs, but on reading it is passed to the
                    // constructor rather than assigned afterwards.
                    formatterResolver.GetFormatterWithVerify< global::LibreMetaverse.UUID>().Serialize(ref writer, value.UUID, options);
                    writer.WriteRaw(GetSpan_ParentUUID());
                    formatterResolver.GetFormatterWithVerify< global::LibreMetaverse.UUID>().Serialize(ref writer, value.ParentUUID, options);
                    writer.WriteRaw(GetSpan_Name());
                    formatterResolver.GetFormatterWithVerify< string>().Serialize(ref writer, value.Name, options);
                    writer.WriteRaw(GetSpan_OwnerID());
                    formatterResolver.GetFormatterWithVerify< global::LibreMetaverse.UUID>().Serialize(ref writer, value.OwnerID, options);
                }

                /// <summary>
                /// Rebuilds a gesture from a map with keys in any order and any subset. Values are
                /// buffered in flagged locals, the gesture is constructed from its UUID, and then
                /// only the members that were present are applied.
                /// </summary>
                public global::LibreMetaverse.InventoryGesture Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                {
                    // Nil input yields null before any depth accounting, so there is nothing to
                    // undo on this path.
                    if (reader.TryReadNil())
                    {
                        return null;
                    }

                    // Depth is raised and checked here and lowered again just before the
                    // successful return.
                    options.Security.DepthStep(ref reader);
                    var formatterResolver = options.Resolver;
                    // A map with zero pairs produces a gesture built from default(UUID) with no
                    // other members assigned.
                    var length = reader.ReadMapHeader();
                    // A value local and a presence flag for each member. A flag becomes true only
                    // when its key is matched and its value decoded.
                    var __AssetUUID__ = default( global::LibreMetaverse.UUID);
                    var __AssetUUID__b__ = false;
                    var __Permissions__ = default( global::LibreMetaverse.Permissions);
                    var __Permissions__b__ = false;
                    var __AssetType__ = default( global::LibreMetaverse.AssetType);
                    var __AssetType__b__ = false;
                    var __InventoryType__ = default( global::LibreMetaverse.InventoryType);
                    var __InventoryType__b__ = false;
                    var __CreatorID__ = default( global::LibreMetaverse.UUID);
                    var __CreatorID__b__ = false;
                    var __Description__ = default( string);
                    var __Description__b__ = false;
                    var __GroupID__ = default( global::LibreMetaverse.UUID);
                    var __GroupID__b__ = false;
                    var __GroupOwned__ = default( bool);
                    var __GroupOwned__b__ = false;
                    var __SalePrice__ = default( int);
                    var __SalePrice__b__ = false;
                    var __SaleType__ = default( global::LibreMetaverse.SaleType);
                    var __SaleType__b__ = false;
                    var __Flags__ = default( uint);
                    var __Flags__b__ = false;
                    var __CreationDate__ = default( global::System.DateTime);
                    var __CreationDate__b__ = false;
                    var __TransactionID__ = default( global::LibreMetaverse.UUID);
                    var __TransactionID__b__ = false;
                    var __LastOwnerID__ = default( global::LibreMetaverse.UUID);
                    var __LastOwnerID__b__ = false;
                    var __UUID__ = default( global::LibreMetaverse.UUID);
                    var __UUID__b__ = false;
                    var __ParentUUID__ = default( global::LibreMetaverse.UUID);
                    var __ParentUUID__b__ = false;
                    var __Name__ = default( string);
                    var __Name__b__ = false;
                    var __OwnerID__ = default( global::LibreMetaverse.UUID);
                    var __OwnerID__b__ = false;

                    // One key and exactly one value, decoded or skipped, are consumed per
                    // iteration, for length iterations.
                    for (int i = 0; i < length; i++)
                    {
                        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                        // The key length narrows the candidates to between one and four keys
                        // before any content is examined.
                        switch (stringKey.Length)
                        {
                            default:
                            // The shared fallback for unknown lengths and failed matches. Skip()
                            // moves past the value that belongs to the rejected key.
                            FAIL:
                                reader.Skip();
                                continue;
                            case 9:
                                // For 9-byte keys, GetKey packs the first 8 bytes into pattern and
                                // leaves 1 byte in stringKey. AssetUUID, AssetType, CreatorID and
                                // SalePrice differ within those first 8 bytes, so the switch picks
                                // the candidate and a single-byte check confirms the rest.
                                var pattern = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                                switch (pattern)
                                {
                                    default: goto FAIL;
                                    case 5284223696195777345UL:  // AssetUUI
                                        // After GetKey only the ninth byte remains, at index 0. If
                                        // it differs, the key merely shares the 8-byte prefix and
                                        // is skipped as unknown.
                                        if (stringKey[0] != (byte)68) { goto FAIL; }  // D
                                        __AssetUUID__b__ = true; __AssetUUID__ = formatterResolver.GetFormatterWithVerify< global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;
                                    case 8104601863324922689UL:  // AssetTyp
                                        if (stringKey[0] != (byte)101) { goto FAIL; }  // e
                                        __AssetType__b__ = true; __AssetType__ = formatterResolver.GetFormatterWithVerify< global::LibreMetaverse.AssetType>().Deserialize(ref reader, options);
                                        continue;
                                    case 5292415057754681923UL:  // CreatorI
                                        if (stringKey[0] != (byte)68) { goto FAIL; }  // D
                                        __CreatorID__b__ = true; __CreatorID__ = formatterResolver.GetFormatterWithVerify< global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;
                                    case 7163382371934036307UL:  // SalePric
                                        if (stringKey[0] != (byte)101) { goto FAIL; }  // e
                                        // SalePrice is read as an int, matching
                                        // writer.Write(value.SalePrice) in Serialize.
                                        __SalePrice__b__ = true; __SalePrice__ = reader.ReadInt32();
                                        continue;

                                }

                            case 12:
                                // CreationDate is the only 12-byte key, so a full byte comparison
                                // against the 13-byte span sliced past its header is enough.
                                if(!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_CreationDate().Slice(1))) goto FAIL;
                                __CreationDate__b__ = true; __CreationDate__ = formatterResolver.GetFormatterWithVerify< global::System.DateTime>().Deserialize(ref reader, options);
                                continue;

                            case 10:
                                // Ten-byte keys are split into two chunks, 8 bytes and then 2. The
                                // first chunk tells GroupOwned from ParentUUID.
                                pattern = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                                switch (pattern)
                                {
                                    default: goto FAIL;
                                    case 7959918210825810503UL:  // GroupOwn
                                        // This second GetKey packs the 2 bytes left after the
                                        // first chunk. The key matches only if both chunks match.
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 25701UL) { goto FAIL; }  // ed
                                        // ReadBoolean mirrors the direct bool write in Serialize.
                                        __GroupOwned__b__ = true; __GroupOwned__ = reader.ReadBoolean();
                                        continue;
                                    case 6148948883741499728UL:  // ParentUU
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 17481UL) { goto FAIL; }  // ID
                                        __ParentUUID__b__ = true; __ParentUUID__ = formatterResolver.GetFormatterWithVerify< global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;

                                }

                            case 11:
                                // Eleven-byte keys are read as 8 bytes then 3. The first chunk
                                // separates Permissions, Description and LastOwnerID, and the
                                // second verifies the last 3 bytes.
                                pattern = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                                switch (pattern)
                                {
                                    default: goto FAIL;
                                    case 7598543892949132624UL:  // Permissi
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 7564911UL) { goto FAIL; }  // ons
                                        __Permissions__b__ = true; __Permissions__ = formatterResolver.GetFormatterWithVerify< global::LibreMetaverse.Permissions>().Deserialize(ref reader, options);
                                        continue;
                                    case 8390322045806929220UL:  // Descript
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 7237481UL) { goto FAIL; }  // ion
                                        __Description__b__ = true; __Description__ = formatterResolver.GetFormatterWithVerify< string>().Deserialize(ref reader, options);
                                        continue;
                                    case 7308910428408734028UL:  // LastOwne
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 4475250UL) { goto FAIL; }  // rID
                                        __LastOwnerID__b__ = true; __LastOwnerID__ = formatterResolver.GetFormatterWithVerify< global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;

                                }

                            case 4:
                                // Four-byte keys fit in one chunk, so UUID and Name each need only
                                // one comparison.
                                pattern = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                                switch (pattern)
                                {
                                    default: goto FAIL;
                                    case 1145656661UL:  // UUID
                                        // UUID is buffered here and later goes to the constructor;
                                        // it is never assigned as a property afterwards.
                                        __UUID__b__ = true; __UUID__ = formatterResolver.GetFormatterWithVerify< global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;
                                    case 1701667150UL:  // Name
                                        __Name__b__ = true; __Name__ = formatterResolver.GetFormatterWithVerify< string>().Deserialize(ref reader, options);
                                        continue;

                                }

                            case 5:
                                // Flags is the only 5-byte key. Its span is 6 bytes, and Slice(1)
                                // leaves the 5 that stringKey must equal.
                                if(!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_Flags().Slice(1))) goto FAIL;
                                // ReadUInt32 pairs with the uint write of Flags in Serialize.
                                __Flags__b__ = true; __Flags__ = reader.ReadUInt32();
                                continue;

                            case 8:
                                // SaleType is the only 8-byte key, so one direct comparison
                                // decides it even though the key would fit in a single chunk.
                                if(!global::System.MemoryExtensions.SequenceEqual(stringKey, GetSpan_SaleType().Slice(1))) goto FAIL;
                                __SaleType__b__ = true; __SaleType__ = formatterResolver.GetFormatterWithVerify< global::LibreMetaverse.SaleType>().Deserialize(ref reader, options);
                                continue;

                            case 13:
                                // Thirteen-byte keys are split 8 then 5. InventoryType and
                                // TransactionID differ in the first chunk, and the second GetKey
                                // must match the remaining 5 bytes.
                                pattern = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                                switch (pattern)
                                {
                                    default: goto FAIL;
                                    case 8245937460236152393UL:  // Inventor
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 435678696569UL) { goto FAIL; }  // yType
                                        __InventoryType__b__ = true; __InventoryType__ = formatterResolver.GetFormatterWithVerify< global::LibreMetaverse.InventoryType>().Deserialize(ref reader, options);
                                        continue;
                                    case 8386654079495008852UL:  // Transact
                                        if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 293289750377UL) { goto FAIL; }  // ionID
                                        __TransactionID__b__ = true; __TransactionID__ = formatterResolver.GetFormatterWithVerify< global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;

                                }

                            case 7:
                                // Seven-byte keys fit in one chunk. GroupID and OwnerID are told
                                // apart by that single packed value.
                                pattern = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey);
                                switch (pattern)
                                {
                                    default: goto FAIL;
                                    case 19221045771727431UL:  // GroupID
                                        __GroupID__b__ = true; __GroupID__ = formatterResolver.GetFormatterWithVerify< global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;
                                    case 19221054093162319UL:  // OwnerID
                                        __OwnerID__b__ = true; __OwnerID__ = formatterResolver.GetFormatterWithVerify< global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                        continue;

                                }

                        }
                    }

                    // The gesture is built only after every pair has been read, since its
                    // constructor needs the UUID. A missing UUID key results in default(UUID).
                    var ____result = new global::LibreMetaverse.InventoryGesture(__UUID__);
                    // Members are applied only when their flag is set, so absent keys keep the
                    // constructor's values. The assignments run in a fixed order, regardless of
                    // the order the keys arrived in.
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
                    // Restores the depth raised by DepthStep on entry before handing back the
                    // result.
                    reader.Depth--;
                    return ____result;
                }
            }

            internal sealed partial class InventoryItemFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::LibreMetaverse.InventoryItem>
            {
                /// <summary>
                /// The item formatter's key spans use the same layout as the gesture's: a header
                /// byte, then the key bytes, with length key plus one. Each array here matches the
                /// gesture formatter's span of the same name, byte for byte.
                /// </summary>
                private static global::System.ReadOnlySpan<byte> GetSpan_AssetUUID() => new byte[9 + 1] { 169, 65, 115, 115, 101, 116, 85, 85, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_Permissions() => new byte[11 + 1] { 171, 80, 101, 114, 109, 105, 115, 115, 105, 111, 110, 115 };
                private static global::System.ReadOnlySpan<byte> GetSpan_AssetType() => new byte[9 + 1] { 169, 65, 115, 115, 101, 116, 84, 121, 112, 101 };
                private static global::System.ReadOnlySpan<byte> GetSpan_InventoryType() => new byte[13 + 1] { 173, 73, 110, 118, 101, 110, 116, 111, 114, 121, 84, 121, 112, 101 };
                private static global::System.ReadOnlySpan<byte> GetSpan_CreatorID() => new byte[9 + 1] { 169, 67, 114, 101, 97, 116, 111, 114, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_Description() => new byte[11 + 1] { 171, 68, 101, 115, 99, 114, 105, 112, 116, 105, 111, 110 };
                private static global::System.ReadOnlySpan<byte> GetSpan_GroupID() => new byte[7 + 1] { 167, 71, 114, 111, 117, 112, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_GroupOwned() => new byte[10 + 1] { 170, 71, 114, 111, 117, 112, 79, 119, 110, 101, 100 };
                private static global::System.ReadOnlySpan<byte> GetSpan_SalePrice() => new byte[9 + 1] { 169, 83, 97, 108, 101, 80, 114, 105, 99, 101 };
                private static global::System.ReadOnlySpan<byte> GetSpan_SaleType() => new byte[8 + 1] { 168, 83, 97, 108, 101, 84, 121, 112, 101 };
                private static global::System.ReadOnlySpan<byte> GetSpan_Flags() => new byte[5 + 1] { 165, 70, 108, 97, 103, 115 };
                private static global::System.ReadOnlySpan<byte> GetSpan_CreationDate() => new byte[12 + 1] { 172, 67, 114, 101, 97, 116, 105, 111, 110, 68, 97, 116, 101 };
                private static global::System.ReadOnlySpan<byte> GetSpan_TransactionID() => new byte[13 + 1] { 173, 84, 114, 97, 110, 115, 97, 99, 116, 105, 111, 110, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_LastOwnerID() => new byte[11 + 1] { 171, 76, 97, 115, 116, 79, 119, 110, 101, 114, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_UUID() => new byte[4 + 1] { 164, 85, 85, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_ParentUUID() => new byte[10 + 1] { 170, 80, 97, 114, 101, 110, 116, 85, 85, 73, 68 };
                private static global::System.ReadOnlySpan<byte> GetSpan_Name() => new byte[4 + 1] { 164, 78, 97, 109, 101 };
                private static global::System.ReadOnlySpan<byte> GetSpan_OwnerID() => new byte[7 + 1] { 167, 79, 119, 110, 101, 114, 73, 68 };
            }

        }
    }
}
#pragma warning restore 168, 219, 414
#pragma warning restore SA1129 // Do not use default value type constructor
#pragma warning restore SA1309 // Field names should not begin with underscore
#pragma warning restore SA1312 // Variable names should begin with lower-case letter
#pragma warning restore SA1401 // Fields should be private
#pragma warning restore SA1403 // File may only contain a single namespace
#pragma warning restore SA1649 // File name should match first type name
