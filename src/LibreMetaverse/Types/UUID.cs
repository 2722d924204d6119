using System;
using MessagePack;

namespace LibreMetaverse
{
    /// <summary>
    /// A 128-bit universally unique identifier, kept as the 16 bytes the
    /// protocol carries, in order
    /// </summary>
    [MessagePackFormatter(typeof(UUIDFormatter))]
    public struct UUID : IEquatable<UUID>
    {
        /// <summary>The identifier, whose bytes in big-endian order are the wire bytes</summary>
        public Guid Guid;

        /// <summary>Read 16 bytes from a byte array</summary>
        public UUID(byte[] source, int pos)
        {
            Guid = new Guid(source.AsSpan(pos, 16), true);
        }

        public void FromBytes(byte[] source, int pos)
        {
            Guid = new Guid(source.AsSpan(pos, 16), true);
        }

        /// <summary>Write the 16 bytes of this identifier into a byte array</summary>
        public void ToBytes(byte[] dest, int pos)
        {
            Guid.TryWriteBytes(dest.AsSpan(pos, 16), true, out _);
        }

        public bool Equals(UUID other) => Guid == other.Guid;
        public override bool Equals(object obj) => obj is UUID other && Equals(other);
        public override int GetHashCode() => Guid.GetHashCode();

        /// <summary>The 8-4-4-4-12 hex form of the bytes, in order</summary>
        public override string ToString() => Guid.ToString();

        public static bool operator ==(UUID lhs, UUID rhs) => lhs.Guid == rhs.Guid;
        public static bool operator !=(UUID lhs, UUID rhs) => lhs.Guid != rhs.Guid;
    }
}
