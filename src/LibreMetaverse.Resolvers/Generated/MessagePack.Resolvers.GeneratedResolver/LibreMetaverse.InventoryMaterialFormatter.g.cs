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
            internal sealed partial class InventoryMaterialFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::LibreMetaverse.InventoryMaterial>
            {
                private static global::System.ReadOnlySpan<byte> GetSpan_AssetUUID() => new byte[]{169, 65, 115, 115, 101, 116, 85, 85, 73, 68};

                private static global::System.ReadOnlySpan<byte> GetSpan_Permissions() => new byte[]{171, 80, 101, 114, 109, 105, 115, 115, 105, 111, 110, 115};

                private static global::System.ReadOnlySpan<byte> GetSpan_AssetType() => new byte[]{169, 65, 115, 115, 101, 116, 84, 121, 112, 101};

                private static global::System.ReadOnlySpan<byte> GetSpan_InventoryType() => new byte[]{173, 73, 110, 118, 101, 110, 116, 111, 114, 121, 84, 121, 112, 101};

                private static global::System.ReadOnlySpan<byte> GetSpan_CreatorID() => new byte[]{169, 67, 114, 101, 97, 116, 111, 114, 73, 68};

                private static global::System.ReadOnlySpan<byte> GetSpan_Description() => new byte[]{171, 68, 101, 115, 99, 114, 105, 112, 116, 105, 111, 110};

                private static global::System.ReadOnlySpan<byte> GetSpan_GroupID() => new byte[]{167, 71, 114, 111, 117, 112, 73, 68};

                private static global::System.ReadOnlySpan<byte> GetSpan_GroupOwned() => new byte[]{170, 71, 114, 111, 117, 112, 79, 119, 110, 101, 100};

                private static global::System.ReadOnlySpan<byte> GetSpan_SalePrice() => new byte[]{169, 83, 97, 108, 101, 80, 114, 105, 99, 101};

                private static global::System.ReadOnlySpan<byte> GetSpan_SaleType() => new byte[]{168, 83, 97, 108, 101, 84, 121, 112, 101};

                private static global::System.ReadOnlySpan<byte> GetSpan_Flags() => new byte[]{165, 70, 108, 97, 103, 115};

                private static global::System.ReadOnlySpan<byte> GetSpan_CreationDate() => new byte[]{172, 67, 114, 101, 97, 116, 105, 111, 110, 68, 97, 116, 101};
            }
        }
    }
}
