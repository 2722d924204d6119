/*
 * Writes an InventoryNode to MessagePack as a map with a single entry, whose value is its Data
 * entry, and reads such a map back into a new node. The Data value goes to whatever formatter the
 * options' resolver gives for InventoryBase. A null node is written as nil and read back as null.
 * Reading accepts keys in any order and skips every key it does not match. If the key is absent,
 * the node is still built, with Data left at its default.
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
            internal sealed class InventoryNodeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::LibreMetaverse.InventoryNode>
            {
                private static global::System.ReadOnlySpan<byte> GetSpan_Data() => new byte[]{164, 68, 97, 116, 97};

                public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::LibreMetaverse.InventoryNode? value, global::MessagePack.MessagePackSerializerOptions options)
                {
                    if (value == null)
                    {
                        writer.WriteNil();
                        return;
                    }

                    var formatterResolver = options.Resolver;
                    // The header announces one entry, so nothing may follow the Data value. The
                    // key goes out as pre-encoded raw bytes.
                    writer.WriteMapHeader(1);
                    writer.WriteRaw(GetSpan_Data());
                    formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.InventoryBase>().Serialize(ref writer, value.Data, options);
                }

                public global::LibreMetaverse.InventoryNode? Deserialize(ref MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
                {
                    if (reader.TryReadNil())
                    {
                        return null;
                    }

                    // DepthStep counts this map against the options' nesting limit. The
                    // reader.Depth-- before returning undoes it.
                    options.Security.DepthStep(ref reader);
                    var formatterResolver = options.Resolver;
                    var length = reader.ReadMapHeader();
                    var __Data__ = default(global::LibreMetaverse.InventoryBase);

                    for (int i = 0; i < length; i++)
                    {
                        var stringKey = global::MessagePack.Internal.CodeGenHelpers.ReadStringSpan(ref reader);
                        // Keys are sorted first by length and then by the integer their bytes map
                        // to. Only a four-byte key that equals the expected one reads Data; any
                        // other key breaks out to Skip.
                        switch (stringKey.Length)
                        {
                            case 4:
                                if (global::MessagePack.Internal.AutomataKeyGen.GetKey(ref stringKey) != 1635017028UL) break;
                                __Data__ = formatterResolver.GetFormatterWithVerify<global::LibreMetaverse.InventoryBase>().Deserialize(ref reader, options);
                                continue;
                        }

                        // Skip consumes the value of an unmatched key, which leaves the reader on
                        // the next key.
                        reader.Skip();
                    }

                    var ____result = new global::LibreMetaverse.InventoryNode(__Data__);
                    reader.Depth--;
                    return ____result;
                }
            }
        }
    }
}
