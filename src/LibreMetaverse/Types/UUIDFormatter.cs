/*
 * Converts a UUID to and from a MessagePack bin of its 16 big-endian wire bytes, using
 * UUID.ToBytes to write and the UUID byte-array constructor to read.
 */
using System.Buffers;
using MessagePack;
using MessagePack.Formatters;

namespace LibreMetaverse
{
    /// <summary>Writes a UUID as a MessagePack bin of its 16 wire bytes</summary>
    internal sealed class UUIDFormatter : IMessagePackFormatter<UUID>
    {
        public void Serialize(ref MessagePackWriter writer, UUID value, MessagePackSerializerOptions options)
        {
            var bytes = new byte[16];
            value.ToBytes(bytes, 0);
            writer.Write(bytes);
        }

        public UUID Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            var bytes = reader.ReadBytes();
            // Rejects a nil bin or any length but 16, since the UUID constructor reads exactly 16
            // bytes.
            if (bytes is not { Length: 16 })
                throw new MessagePackSerializationException("A UUID must be 16 bytes");
            return new UUID(bytes.Value.ToArray(), 0);
        }
    }
}
