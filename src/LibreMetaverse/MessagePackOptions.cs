using MessagePack;
using MessagePack.Resolvers;

namespace LibreMetaverse
{
    /// <summary>
    /// MessagePack options for LibreMetaverse types: the generated inventory formatters first, then the standard ones
    /// </summary>
    public static class MessagePackOptions
    {
        public static readonly MessagePackSerializerOptions Default = MessagePackSerializerOptions.Standard.WithResolver(
            CompositeResolver.Create(global::MessagePack.GeneratedMessagePackResolver.Instance, StandardResolver.Instance));
    }
}
