/*
 * Reads a polymorphic inventory value stored as a MessagePack union: either nil, or a two-element
 * array holding an integer key followed by the payload. The key is translated through keyToJumpMap
 * into a case index, and that index picks the concrete inventory type whose formatter, fetched
 * from the resolver in the options, reads the payload. Unknown keys cause the payload to be
 * skipped and null to be returned. Nesting depth is raised before the payload is read and lowered
 * afterwards.
 */
using MessagePack;
using MessagePack.Formatters;
using System;
using System.Buffers;

#pragma warning disable SA1403

namespace MessagePack
{
    internal partial class GeneratedMessagePackResolver : global::MessagePack.IFormatterResolver
    {
        internal partial class LibreMetaverse
        {
            internal sealed partial class InventoryBaseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::LibreMetaverse.InventoryBase>
            {
                /// <summary>
                /// Returns null in two cases: when the stream holds nil, and when the key matches
                /// no known case.
                /// </summary>
                public global::LibreMetaverse.InventoryBase? Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                {
                    // Nil has to be tested first, because a nil token is not an array header and
                    // ReadArrayHeader would fail on it.
                    if (reader.TryReadNil())
                    {
                        return null;
                    }

                    // The union envelope must have exactly two elements, the key and then the
                    // payload. Any other count, such as a three-element array, throws.
                    if (reader.ReadArrayHeader() != 2)
                    {
                        throw new InvalidOperationException("Invalid Union data was detected. Type:global::LibreMetaverse.InventoryBase");
                    }

                    // DepthStep raises the reader's depth and throws once the options' maximum
                    // depth is exceeded. The Depth decrement before returning balances it.
                    options.Security.DepthStep(ref reader);
                    // Reading the key consumes the first array element, so the reader now sits at
                    // the start of the payload.
                    var key = reader.ReadInt32();
                    // The key is both the lookup input and the out target. When the lookup misses,
                    // the out parameter sets key to 0. Without the reset to -1, an unknown key
                    // would fall into case 0 and be read as a folder.
                    if (!keyToJumpMap.TryGetValue(key, out key))
                    {
                        key = -1;
                    }

                    // Stays null unless a case assigns it, which is what gives the skipped-payload
                    // path its null result.
                    global::LibreMetaverse.InventoryBase? result = default;
                    // The case labels are the jump indexes that come out of keyToJumpMap, which
                    // need not equal the raw key on the wire. GetFormatterWithVerify throws if the
                    // resolver has no formatter for the chosen type.
                    switch (key)
                    {
                        case 0:
                            // For example, a wire key that keyToJumpMap maps to 0 is read by the
                            // InventoryFolder formatter and returned as InventoryBase.
                            result = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::LibreMetaverse.InventoryFolder>(options.Resolver).Deserialize(ref reader, options);
                            break;
                        case 1:
                            result = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::LibreMetaverse.InventoryItem>(options.Resolver).Deserialize(ref reader, options);
                            break;
                        case 2:
                            result = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::LibreMetaverse.InventoryAnimation>(options.Resolver).Deserialize(ref reader, options);
                            break;
                        case 3:
                            result = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::LibreMetaverse.InventoryAttachment>(options.Resolver).Deserialize(ref reader, options);
                            break;
                        case 4:
                            result = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::LibreMetaverse.InventoryCallingCard>(options.Resolver).Deserialize(ref reader, options);
                            break;
                        case 5:
                            result = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::LibreMetaverse.InventoryCategory>(options.Resolver).Deserialize(ref reader, options);
                            break;
                        case 6:
                            result = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::LibreMetaverse.InventoryGesture>(options.Resolver).Deserialize(ref reader, options);
                            break;
                        case 7:
                            result = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::LibreMetaverse.InventoryLSL>(options.Resolver).Deserialize(ref reader, options);
                            break;
                        case 8:
                            result = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::LibreMetaverse.InventoryLandmark>(options.Resolver).Deserialize(ref reader, options);
                            break;
                        case 9:
                            result = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::LibreMetaverse.InventoryMaterial>(options.Resolver).Deserialize(ref reader, options);
                            break;
                        case 10:
                            result = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::LibreMetaverse.InventoryNotecard>(options.Resolver).Deserialize(ref reader, options);
                            break;
                        case 11:
                            result = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::LibreMetaverse.InventoryObject>(options.Resolver).Deserialize(ref reader, options);
                            break;
                        case 12:
                            result = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::LibreMetaverse.InventorySettings>(options.Resolver).Deserialize(ref reader, options);
                            break;
                        case 13:
                            result = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::LibreMetaverse.InventorySnapshot>(options.Resolver).Deserialize(ref reader, options);
                            break;
                        case 14:
                            result = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::LibreMetaverse.InventorySound>(options.Resolver).Deserialize(ref reader, options);
                            break;
                        case 15:
                            result = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::LibreMetaverse.InventoryTexture>(options.Resolver).Deserialize(ref reader, options);
                            break;
                        case 16:
                            result = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::LibreMetaverse.InventoryWearable>(options.Resolver).Deserialize(ref reader, options);
                            break;
                        default:
                            // Skip consumes the whole payload, however deeply nested, so the
                            // reader ends just past the union and the caller can keep reading.
                            reader.Skip();
                            break;
                    }

                    // Restores the depth raised by DepthStep, so sibling values read after this
                    // one are not counted as nested inside it.
                    reader.Depth--;
                    return result;
                }
            }
        }
    }
}
