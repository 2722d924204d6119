/*
 * Converts LibreMetaverse inventory objects to and from MessagePack maps keyed by member name,
 * using formatter classes nested in the resolver. Each Deserialize reads a map header, reads each
 * key as raw bytes, picks a branch by key length, and matches the key against packed 8-byte
 * chunks. A matched key has its value read into a local and its presence flag set; any other key
 * has its value skipped. After the loop the object is built by passing the UUID value to its
 * constructor, and only the members that were seen are assigned. The category Serialize writes
 * eighteen members as pre-encoded key bytes, each followed by its value, and every DepthStep is
 * balanced by a Depth decrement before returning.
 */
namespace MessagePack
{
    using System;

    using System.Buffers;
    using MessagePack;
    using MessagePack.Internal;

    using System.Runtime.CompilerServices;
    using System.Diagnostics.CodeAnalysis;
    #pragma warning disable 168 // variable declared but not used
    #pragma warning disable 219 // variable assigned but not used
    #pragma warning disable 162 // Unreachable code
    internal partial class GeneratedMessagePackResolver : global::MessagePack.IFormatterResolver
    {
        internal partial class LibreMetaverse
        {
            internal sealed partial class InventoryCallingCardFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::LibreMetaverse.InventoryCallingCard>
            {
                /// <summary>
                /// Rebuilds an InventoryCallingCard from a MessagePack map whose keys are member
                /// names. Entries may arrive in any order, and unknown keys are skipped, so a map
                /// holding extra members or only some members still loads. A nil token yields null.
                /// </summary>
                public global::LibreMetaverse.InventoryCallingCard Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                {
                    // TryReadNil consumes the nil token only when one is present. Because this
                    // return comes before DepthStep, no Depth decrement is owed on this path.
                    if (reader.TryReadNil())
                    {
                        return null;
                    }

                    // DepthStep raises reader.Depth and enforces the security options' nesting
                    // limit before any child value is read. The reader.Depth-- just before the
                    // return restores the count for the caller.
                    options.Security.DepthStep(ref reader);
                    // The resolver is taken once, so every nested member lookup below uses the
                    // same one.
                    global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
                    // length counts key/value pairs, not tokens. With zero pairs the loop never
                    // runs, and the result is an object built from default(UUID) with no members
                    // assigned.
                    int length = reader.ReadMapHeader();
                    // Each has* flag records whether its member's key was seen. The paired local
                    // starts at the type's default and is copied onto the object only when the
                    // flag is true.
                    bool hasAssetUUID = false;
                    global::LibreMetaverse.UUID assetUUID = default(global::LibreMetaverse.UUID);
                    bool hasPermissions = false;
                    global::LibreMetaverse.Permissions permissions = default(global::LibreMetaverse.Permissions);
                    bool hasAssetType = false;
                    global::LibreMetaverse.AssetType assetType = default(global::LibreMetaverse.AssetType);
                    bool hasInventoryType = false;
                    global::LibreMetaverse.InventoryType inventoryType = default(global::LibreMetaverse.InventoryType);
                    bool hasCreatorID = false;
                    global::LibreMetaverse.UUID creatorID = default(global::LibreMetaverse.UUID);
                    bool hasDescription = false;
                    string description = null;
                    bool hasGroupID = false;
                    global::LibreMetaverse.UUID groupID = default(global::LibreMetaverse.UUID);
                    bool hasGroupOwned = false;
                    bool groupOwned = false;
                    bool hasSalePrice = false;
                    int salePrice = 0;
                    bool hasSaleType = false;
                    global::LibreMetaverse.SaleType saleType = default(global::LibreMetaverse.SaleType);
                    bool hasFlags = false;
                    uint flags = 0u;
                    bool hasCreationDate = false;
                    global::System.DateTime creationDate = default(global::System.DateTime);
                    bool hasTransactionID = false;
                    global::LibreMetaverse.UUID transactionID = default(global::LibreMetaverse.UUID);
                    bool hasLastOwnerID = false;
                    global::LibreMetaverse.UUID lastOwnerID = default(global::LibreMetaverse.UUID);
                    // uuid has no presence flag because it always goes to the constructor. A map
                    // without this key passes default(UUID).
                    global::LibreMetaverse.UUID uuid = default(global::LibreMetaverse.UUID);
                    bool hasParentUUID = false;
                    global::LibreMetaverse.UUID parentUUID = default(global::LibreMetaverse.UUID);
                    bool hasName = false;
                    string name = null;
                    bool hasOwnerID = false;
                    global::LibreMetaverse.UUID ownerID = default(global::LibreMetaverse.UUID);
                    // Each pass consumes exactly one key and one value. A matched branch reads the
                    // value and uses continue to skip the Skip call at the bottom; every other
                    // path falls out of the switch to Skip.
                    for (int i = 0; i < length; i++)
                    {
                        // The key comes back as its raw UTF-8 bytes, so matching works on bytes
                        // and never builds a string for the key.
                        global::System.ReadOnlySpan<byte> span = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                        // Branching on key length narrows the candidates before any compare.
                        // Lengths with no case here, such as 6 or 14, match no member and go
                        // straight to Skip.
                        switch (span.Length)
                        {
                            case 4:
                            {
                                // For keys of eight bytes or fewer, one GetKey call packs the
                                // whole key into a ulong, so a single integer compare decides the
                                // match. GetKey also advances span past the bytes it consumed.
                                ulong key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref span);
                                if (key == 1145656661UL)
                                {
                                    // Duplicate keys are not rejected. A second entry with the
                                    // same key overwrites the earlier local, so the last
                                    // occurrence wins.
                                    uuid = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                    continue;
                                }

                                if (key == 1701667150UL)
                                {
                                    hasName = true;
                                    name = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                                }

                                // This break leaves only the switch. Control then reaches Skip,
                                // which discards the value that no branch read.
                                break;
                            }

                            case 5:
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref span) == 495655676998UL)
                                {
                                    hasFlags = true;
                                    // Flags, SalePrice and GroupOwned are read straight from the
                                    // reader rather than through the resolver. Their wire values
                                    // must be a MessagePack integer or boolean that fits the
                                    // target type, or the typed read throws.
                                    flags = reader.ReadUInt32();
                                    continue;
                                }

                                break;
                            case 7:
                            {
                                ulong key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref span);
                                if (key == 19221045771727431UL)
                                {
                                    hasGroupID = true;
                                    groupID = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                    continue;
                                }

                                if (key == 19221054093162319UL)
                                {
                                    hasOwnerID = true;
                                    ownerID = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                    continue;
                                }

                                break;
                            }

                            case 8:
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref span) == 7309475598608130387UL)
                                {
                                    hasSaleType = true;
                                    saleType = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.SaleType>().Deserialize(ref reader, options);
                                    continue;
                                }

                                break;
                            case 9:
                            {
                                ulong key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref span);
                                // A 9-byte key is split in two. GetKey packs the first 8 bytes
                                // into key and leaves span holding the last byte, which is
                                // compared directly. Both parts must match, because two branches
                                // share each last-byte value and differ only in the first chunk.
                                if (key == 5284223696195777345UL && span[0] == 68)
                                {
                                    hasAssetUUID = true;
                                    assetUUID = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                    continue;
                                }

                                if (key == 5292415057754681923UL && span[0] == 68)
                                {
                                    hasCreatorID = true;
                                    creatorID = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                    continue;
                                }

                                if (key == 7163382371934036307UL && span[0] == 101)
                                {
                                    hasSalePrice = true;
                                    // ReadInt32 accepts any MessagePack integer encoding whose
                                    // value fits in an int.
                                    salePrice = reader.ReadInt32();
                                    continue;
                                }

                                if (key == 8104601863324922689UL && span[0] == 101)
                                {
                                    hasAssetType = true;
                                    assetType = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.AssetType>().Deserialize(ref reader, options);
                                    continue;
                                }

                                break;
                            }

                            case 10:
                            {
                                ulong key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref span);
                                // Ten-byte keys need two GetKey calls: the first covers bytes 0 to
                                // 7 and the second the remaining 2. && skips the second call when
                                // the first chunk differs. Each branch tests a different
                                // first-chunk value, so a branch that advanced span further cannot
                                // make a later branch match wrongly.
                                if (key == 6148948883741499728UL && global::MessagePack.Internal.AutomataKeyGen.GetKey(ref span) == 17481UL)
                                {
                                    hasParentUUID = true;
                                    parentUUID = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                    continue;
                                }

                                if (key == 7959918210825810503UL && global::MessagePack.Internal.AutomataKeyGen.GetKey(ref span) == 25701UL)
                                {
                                    hasGroupOwned = true;
                                    // ReadBoolean requires a MessagePack true or false token here.
                                    // An integer 0 or 1 is not accepted in its place.
                                    groupOwned = reader.ReadBoolean();
                                    continue;
                                }

                                break;
                            }

                            case 11:
                            {
                                ulong key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref span);
                                // Eleven-byte keys use the same two-chunk check, with the second
                                // GetKey packing the last 3 bytes.
                                if (key == 7308910428408734028UL && global::MessagePack.Internal.AutomataKeyGen.GetKey(ref span) == 4475250UL)
                                {
                                    hasLastOwnerID = true;
                                    lastOwnerID = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                    continue;
                                }

                                if (key == 7598543892949132624UL && global::MessagePack.Internal.AutomataKeyGen.GetKey(ref span) == 7564911UL)
                                {
                                    hasPermissions = true;
                                    permissions = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.Permissions>().Deserialize(ref reader, options);
                                    continue;
                                }

                                if (key == 8390322045806929220UL && global::MessagePack.Internal.AutomataKeyGen.GetKey(ref span) == 7237481UL)
                                {
                                    hasDescription = true;
                                    description = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                                }

                                break;
                            }

                            case 12:
                                // The 12-byte key is compared whole against the stored
                                // CreationDate key bytes. Slice(1) drops the leading byte of that
                                // array, so only the name bytes take part in the compare.
                                if (global::System.MemoryExtensions.SequenceEqual(span, GetSpan_CreationDate().Slice(1)))
                                {
                                    hasCreationDate = true;
                                    creationDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                                    continue;
                                }

                                break;
                            case 13:
                            {
                                ulong key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref span);
                                // Thirteen-byte keys use an 8-byte first chunk, then a second
                                // GetKey over the remaining 5 bytes.
                                if (key == 8245937460236152393UL && global::MessagePack.Internal.AutomataKeyGen.GetKey(ref span) == 435678696569UL)
                                {
                                    hasInventoryType = true;
                                    inventoryType = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.InventoryType>().Deserialize(ref reader, options);
                                    continue;
                                }

                                if (key == 8386654079495008852UL && global::MessagePack.Internal.AutomataKeyGen.GetKey(ref span) == 293289750377UL)
                                {
                                    hasTransactionID = true;
                                    transactionID = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                    continue;
                                }

                                break;
                            }
                        }

                        // Reached for unknown keys and for keys whose length matched a case but
                        // whose bytes matched no branch. Skip reads past the whole value,
                        // including nested maps or arrays, so the next pass starts on a key.
                        reader.Skip();
                    }

                    // The object is built only after every entry has been read, because its UUID
                    // goes to the constructor. The member assignments below then run in a fixed
                    // order, whatever order the keys arrived in.
                    global::LibreMetaverse.InventoryCallingCard inventoryCallingCard = new global::LibreMetaverse.InventoryCallingCard(uuid);
                    // Only members whose key was present are assigned. A missing key leaves the
                    // value the constructor set instead of overwriting it with the type default.
                    if (hasAssetUUID)
                    {
                        inventoryCallingCard.AssetUUID = assetUUID;
                    }

                    if (hasPermissions)
                    {
                        inventoryCallingCard.Permissions = permissions;
                    }

                    if (hasAssetType)
                    {
                        inventoryCallingCard.AssetType = assetType;
                    }

                    if (hasInventoryType)
                    {
                        inventoryCallingCard.InventoryType = inventoryType;
                    }

                    if (hasCreatorID)
                    {
                        inventoryCallingCard.CreatorID = creatorID;
                    }

                    if (hasDescription)
                    {
                        // The key was present, so description is assigned even if the map held a
                        // nil for it.
                        inventoryCallingCard.Description = description;
                    }

                    if (hasGroupID)
                    {
                        inventoryCallingCard.GroupID = groupID;
                    }

                    if (hasGroupOwned)
                    {
                        inventoryCallingCard.GroupOwned = groupOwned;
                    }

                    if (hasSalePrice)
                    {
                        inventoryCallingCard.SalePrice = salePrice;
                    }

                    if (hasSaleType)
                    {
                        inventoryCallingCard.SaleType = saleType;
                    }

                    if (hasFlags)
                    {
                        inventoryCallingCard.Flags = flags;
                    }

                    if (hasCreationDate)
                    {
                        inventoryCallingCard.CreationDate = creationDate;
                    }

                    if (hasTransactionID)
                    {
                        inventoryCallingCard.TransactionID = transactionID;
                    }

                    if (hasLastOwnerID)
                    {
                        inventoryCallingCard.LastOwnerID = lastOwnerID;
                    }

                    if (hasParentUUID)
                    {
                        inventoryCallingCard.ParentUUID = parentUUID;
                    }

                    if (hasName)
                    {
                        inventoryCallingCard.Name = name;
                    }

                    if (hasOwnerID)
                    {
                        inventoryCallingCard.OwnerID = ownerID;
                    }

                    // Undoes the DepthStep at the top. This line must stay after every nested
                    // read.
                    reader.Depth--;
                    return inventoryCallingCard;
                }
            }

            /// <summary>
            /// Reads and writes InventoryCategory. Serialize always writes the same eighteen
            /// members, while Deserialize accepts any subset of them in any order.
            /// </summary>
            internal sealed class InventoryCategoryFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::LibreMetaverse.InventoryCategory>
            {
                /// <summary>
                /// Each GetSpan_* method returns the complete encoded key for one member, which
                /// Serialize passes to WriteRaw so no key strings are encoded at run time. Of
                /// these, Deserialize uses only GetSpan_CreationDate.
                /// </summary>
                private static global::System.ReadOnlySpan<byte> GetSpan_AssetUUID() { return new byte[10] { 169, 65, 115, 115, 101, 116, 85, 85, 73, 68 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_Permissions() { return new byte[12] { 171, 80, 101, 114, 109, 105, 115, 115, 105, 111, 110, 115 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_AssetType() { return new byte[10] { 169, 65, 115, 115, 101, 116, 84, 121, 112, 101 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_InventoryType() { return new byte[14] { 173, 73, 110, 118, 101, 110, 116, 111, 114, 121, 84, 121, 112, 101 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_CreatorID() { return new byte[10] { 169, 67, 114, 101, 97, 116, 111, 114, 73, 68 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_Description() { return new byte[12] { 171, 68, 101, 115, 99, 114, 105, 112, 116, 105, 111, 110 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_GroupID() { return new byte[8] { 167, 71, 114, 111, 117, 112, 73, 68 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_GroupOwned() { return new byte[11] { 170, 71, 114, 111, 117, 112, 79, 119, 110, 101, 100 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_SalePrice() { return new byte[10] { 169, 83, 97, 108, 101, 80, 114, 105, 99, 101 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_SaleType() { return new byte[9] { 168, 83, 97, 108, 101, 84, 121, 112, 101 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_Flags() { return new byte[6] { 165, 70, 108, 97, 103, 115 }; }
                /// <summary>
                /// This array is 13 bytes, but the CreationDate branch in Deserialize compares a
                /// 12-byte key. That is why the compare uses Slice(1) on this span.
                /// </summary>
                private static global::System.ReadOnlySpan<byte> GetSpan_CreationDate() { return new byte[13] { 172, 67, 114, 101, 97, 116, 105, 111, 110, 68, 97, 116, 101 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_TransactionID() { return new byte[14] { 173, 84, 114, 97, 110, 115, 97, 99, 116, 105, 111, 110, 73, 68 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_LastOwnerID() { return new byte[12] { 171, 76, 97, 115, 116, 79, 119, 110, 101, 114, 73, 68 }; }
                /// <summary>
                /// The value that follows this key is the one Deserialize passes to the
                /// InventoryCategory constructor.
                /// </summary>
                private static global::System.ReadOnlySpan<byte> GetSpan_UUID() { return new byte[5] { 164, 85, 85, 73, 68 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_ParentUUID() { return new byte[11] { 170, 80, 97, 114, 101, 110, 116, 85, 85, 73, 68 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_Name() { return new byte[5] { 164, 78, 97, 109, 101 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_OwnerID() { return new byte[8] { 167, 79, 119, 110, 101, 114, 73, 68 }; }

                /// <summary>
                /// Writes the object as an 18-entry map with a fixed key order. A null object
                /// becomes a single nil token.
                /// </summary>
                public void Serialize(ref MessagePackWriter writer, global::LibreMetaverse.InventoryCategory value, MessagePackSerializerOptions options)
                {
                    if (value == null)
                    {
                        // A nil written here is what lets Deserialize's TryReadNil return null on
                        // the way back.
                        writer.WriteNil();
                        return;
                    }

                    // Nested member types such as UUID, Permissions and the enums are written by
                    // formatters from this resolver, so their encoding depends on
                    // options.Resolver.
                    global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
                    // The header count must equal the number of key/value pairs written below,
                    // which is 18. Adding or removing a member means changing both, or a reader
                    // will take a value for a key or stop early.
                    writer.WriteMapHeader(18);
                    // WriteRaw copies the pre-encoded key bytes as they are and adds no header.
                    // Each span must therefore already be a complete MessagePack string.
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
                    // Bool, int and uint members use writer.Write overloads directly. These pair
                    // with the ReadBoolean, ReadInt32 and ReadUInt32 calls in Deserialize.
                    writer.Write(value.GroupOwned);
                    writer.WriteRaw(GetSpan_SalePrice());
                    writer.Write(value.SalePrice);
                    writer.WriteRaw(GetSpan_SaleType());
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.SaleType>().Serialize(ref writer, value.SaleType, options);
                    writer.WriteRaw(GetSpan_Flags());
                    // writer.Write on a uint picks the smallest MessagePack integer form for the
                    // value. For example, 0 takes one byte, while 4294967295 takes five.
                    writer.Write(value.Flags);
                    writer.WriteRaw(GetSpan_CreationDate());
                    formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Serialize(ref writer, value.CreationDate, options);
                    writer.WriteRaw(GetSpan_TransactionID());
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Serialize(ref writer, value.TransactionID, options);
                    writer.WriteRaw(GetSpan_LastOwnerID());
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Serialize(ref writer, value.LastOwnerID, options);
                    // UUID is written like any other member. On the read side it is the only value
                    // routed into the constructor instead of a property.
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
                /// Reads InventoryCategory using the same length-then-chunk key matching as the
                /// calling card reader. A nil token returns null, and unknown keys are skipped.
                /// </summary>
                public global::LibreMetaverse.InventoryCategory Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
                {
                    if (reader.TryReadNil())
                    {
                        return null;
                    }

                    // DepthStep is paired with the reader.Depth-- at the end. Nested Permissions
                    // or UUID reads inside the loop add their own depth steps on top of this one.
                    options.Security.DepthStep(ref reader);
                    global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
                    // A non-map token here makes ReadMapHeader throw, so a category must always be
                    // written as a map, never as an array.
                    int length = reader.ReadMapHeader();
                    bool hasAssetUUID = false;
                    global::LibreMetaverse.UUID assetUUID = default(global::LibreMetaverse.UUID);
                    bool hasPermissions = false;
                    global::LibreMetaverse.Permissions permissions = default(global::LibreMetaverse.Permissions);
                    bool hasAssetType = false;
                    global::LibreMetaverse.AssetType assetType = default(global::LibreMetaverse.AssetType);
                    bool hasInventoryType = false;
                    global::LibreMetaverse.InventoryType inventoryType = default(global::LibreMetaverse.InventoryType);
                    bool hasCreatorID = false;
                    global::LibreMetaverse.UUID creatorID = default(global::LibreMetaverse.UUID);
                    bool hasDescription = false;
                    string description = null;
                    bool hasGroupID = false;
                    global::LibreMetaverse.UUID groupID = default(global::LibreMetaverse.UUID);
                    bool hasGroupOwned = false;
                    bool groupOwned = false;
                    bool hasSalePrice = false;
                    int salePrice = 0;
                    bool hasSaleType = false;
                    global::LibreMetaverse.SaleType saleType = default(global::LibreMetaverse.SaleType);
                    bool hasFlags = false;
                    uint flags = 0u;
                    bool hasCreationDate = false;
                    global::System.DateTime creationDate = default(global::System.DateTime);
                    bool hasTransactionID = false;
                    global::LibreMetaverse.UUID transactionID = default(global::LibreMetaverse.UUID);
                    bool hasLastOwnerID = false;
                    global::LibreMetaverse.UUID lastOwnerID = default(global::LibreMetaverse.UUID);
                    // As in the calling card reader, uuid has no flag and always reaches the
                    // constructor, with default(UUID) when the key is missing.
                    global::LibreMetaverse.UUID uuid = default(global::LibreMetaverse.UUID);
                    bool hasParentUUID = false;
                    global::LibreMetaverse.UUID parentUUID = default(global::LibreMetaverse.UUID);
                    bool hasName = false;
                    string name = null;
                    bool hasOwnerID = false;
                    global::LibreMetaverse.UUID ownerID = default(global::LibreMetaverse.UUID);
                    // The loop reads exactly length pairs. Any trailing data after the map belongs
                    // to the caller and is left unread.
                    for (int i = 0; i < length; i++)
                    {
                        global::System.ReadOnlySpan<byte> span = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                        switch (span.Length)
                        {
                            case 4:
                            {
                                // A 4-byte key fits in one GetKey chunk, so both candidate names
                                // are checked against the same packed value.
                                ulong key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref span);
                                if (key == 1145656661UL)
                                {
                                    uuid = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                    continue;
                                }

                                if (key == 1701667150UL)
                                {
                                    hasName = true;
                                    name = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                                }

                                break;
                            }

                            case 5:
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref span) == 495655676998UL)
                                {
                                    hasFlags = true;
                                    flags = reader.ReadUInt32();
                                    continue;
                                }

                                break;
                            case 7:
                            {
                                ulong key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref span);
                                if (key == 19221045771727431UL)
                                {
                                    hasGroupID = true;
                                    groupID = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                    continue;
                                }

                                if (key == 19221054093162319UL)
                                {
                                    hasOwnerID = true;
                                    ownerID = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                    continue;
                                }

                                break;
                            }

                            case 8:
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref span) == 7309475598608130387UL)
                                {
                                    hasSaleType = true;
                                    saleType = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.SaleType>().Deserialize(ref reader, options);
                                    continue;
                                }

                                break;
                            case 9:
                            {
                                ulong key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref span);
                                // After GetKey takes the first 8 bytes, span holds one byte, so
                                // span[0] is the ninth byte of the key.
                                if (key == 5284223696195777345UL && span[0] == 68)
                                {
                                    hasAssetUUID = true;
                                    assetUUID = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                    continue;
                                }

                                if (key == 5292415057754681923UL && span[0] == 68)
                                {
                                    hasCreatorID = true;
                                    creatorID = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                    continue;
                                }

                                if (key == 7163382371934036307UL && span[0] == 101)
                                {
                                    hasSalePrice = true;
                                    salePrice = reader.ReadInt32();
                                    continue;
                                }

                                if (key == 8104601863324922689UL && span[0] == 101)
                                {
                                    hasAssetType = true;
                                    assetType = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.AssetType>().Deserialize(ref reader, options);
                                    continue;
                                }

                                break;
                            }

                            case 10:
                            {
                                ulong key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref span);
                                // The second GetKey runs only when the first 8 bytes match, and it
                                // packs the remaining 2 bytes of the 10-byte key.
                                if (key == 6148948883741499728UL && global::MessagePack.Internal.AutomataKeyGen.GetKey(ref span) == 17481UL)
                                {
                                    hasParentUUID = true;
                                    parentUUID = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                    continue;
                                }

                                if (key == 7959918210825810503UL && global::MessagePack.Internal.AutomataKeyGen.GetKey(ref span) == 25701UL)
                                {
                                    hasGroupOwned = true;
                                    groupOwned = reader.ReadBoolean();
                                    continue;
                                }

                                break;
                            }

                            case 11:
                            {
                                ulong key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref span);
                                if (key == 7308910428408734028UL && global::MessagePack.Internal.AutomataKeyGen.GetKey(ref span) == 4475250UL)
                                {
                                    hasLastOwnerID = true;
                                    lastOwnerID = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                    continue;
                                }

                                if (key == 7598543892949132624UL && global::MessagePack.Internal.AutomataKeyGen.GetKey(ref span) == 7564911UL)
                                {
                                    hasPermissions = true;
                                    permissions = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.Permissions>().Deserialize(ref reader, options);
                                    continue;
                                }

                                if (key == 8390322045806929220UL && global::MessagePack.Internal.AutomataKeyGen.GetKey(ref span) == 7237481UL)
                                {
                                    hasDescription = true;
                                    description = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                                    continue;
                                }

                                break;
                            }

                            case 12:
                                // The CreationDate key is compared as one byte span, not in packed
                                // chunks.
                                if (global::System.MemoryExtensions.SequenceEqual(span, GetSpan_CreationDate().Slice(1)))
                                {
                                    hasCreationDate = true;
                                    creationDate = formatterResolver.GetFormatterWithVerify<global::System.DateTime>().Deserialize(ref reader, options);
                                    continue;
                                }

                                break;
                            case 13:
                            {
                                ulong key = global::MessagePack.Internal.AutomataKeyGen.GetKey(ref span);
                                if (key == 8245937460236152393UL && global::MessagePack.Internal.AutomataKeyGen.GetKey(ref span) == 435678696569UL)
                                {
                                    hasInventoryType = true;
                                    inventoryType = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.InventoryType>().Deserialize(ref reader, options);
                                    continue;
                                }

                                if (key == 8386654079495008852UL && global::MessagePack.Internal.AutomataKeyGen.GetKey(ref span) == 293289750377UL)
                                {
                                    hasTransactionID = true;
                                    transactionID = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.UUID>().Deserialize(ref reader, options);
                                    continue;
                                }

                                break;
                            }
                        }

                        // Skip keeps the reader aligned for any key this reader does not
                        // recognise, so newer writers that add members do not break older readers.
                        reader.Skip();
                    }

                    // The constructor receives uuid first, and the remaining members are applied
                    // afterwards only when their has* flag is set.
                    global::LibreMetaverse.InventoryCategory inventoryCategory = new global::LibreMetaverse.InventoryCategory(uuid);
                    if (hasAssetUUID)
                    {
                        inventoryCategory.AssetUUID = assetUUID;
                    }

                    if (hasPermissions)
                    {
                        inventoryCategory.Permissions = permissions;
                    }

                    if (hasAssetType)
                    {
                        inventoryCategory.AssetType = assetType;
                    }

                    if (hasInventoryType)
                    {
                        inventoryCategory.InventoryType = inventoryType;
                    }

                    if (hasCreatorID)
                    {
                        inventoryCategory.CreatorID = creatorID;
                    }

                    if (hasDescription)
                    {
                        inventoryCategory.Description = description;
                    }

                    if (hasGroupID)
                    {
                        inventoryCategory.GroupID = groupID;
                    }

                    if (hasGroupOwned)
                    {
                        inventoryCategory.GroupOwned = groupOwned;
                    }

                    if (hasSalePrice)
                    {
                        inventoryCategory.SalePrice = salePrice;
                    }

                    if (hasSaleType)
                    {
                        inventoryCategory.SaleType = saleType;
                    }

                    if (hasFlags)
                    {
                        inventoryCategory.Flags = flags;
                    }

                    if (hasCreationDate)
                    {
                        inventoryCategory.CreationDate = creationDate;
                    }

                    if (hasTransactionID)
                    {
                        inventoryCategory.TransactionID = transactionID;
                    }

                    if (hasLastOwnerID)
                    {
                        inventoryCategory.LastOwnerID = lastOwnerID;
                    }

                    if (hasParentUUID)
                    {
                        inventoryCategory.ParentUUID = parentUUID;
                    }

                    if (hasName)
                    {
                        inventoryCategory.Name = name;
                    }

                    if (hasOwnerID)
                    {
                        inventoryCategory.OwnerID = ownerID;
                    }

                    // Restores the depth raised by DepthStep before the object is handed back.
                    reader.Depth--;
                    return inventoryCategory;
                }
            }

            internal sealed partial class InventoryFolderFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::LibreMetaverse.InventoryFolder>
            {
                /// <summary>
                /// Holds complete encoded keys for folder members, in the same layout as the
                /// category formatter's spans, so each can be written whole with WriteRaw.
                /// </summary>
                private static global::System.ReadOnlySpan<byte> GetSpan_PreferredType() { return new byte[14] { 173, 80, 114, 101, 102, 101, 114, 114, 101, 100, 84, 121, 112, 101 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_Version() { return new byte[8] { 167, 86, 101, 114, 115, 105, 111, 110 }; }
                /// <summary>
                /// At 16 bytes this is the longest key span in this class.
                /// </summary>
                private static global::System.ReadOnlySpan<byte> GetSpan_DescendentCount() { return new byte[16] { 175, 68, 101, 115, 99, 101, 110, 100, 101, 110, 116, 67, 111, 117, 110, 116 }; }
                /// <summary>
                /// The UUID, ParentUUID, Name and OwnerID spans hold the same bytes as the category
                /// formatter's spans of those names. A folder and a category therefore write those
                /// keys identically.
                /// </summary>
                private static global::System.ReadOnlySpan<byte> GetSpan_UUID() { return new byte[5] { 164, 85, 85, 73, 68 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_ParentUUID() { return new byte[11] { 170, 80, 97, 114, 101, 110, 116, 85, 85, 73, 68 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_Name() { return new byte[5] { 164, 78, 97, 109, 101 }; }
                private static global::System.ReadOnlySpan<byte> GetSpan_OwnerID() { return new byte[8] { 167, 79, 119, 110, 101, 114, 73, 68 }; }
            }
        }
    }

    #pragma warning restore 168
    #pragma warning restore 219
    #pragma warning restore 162
}
