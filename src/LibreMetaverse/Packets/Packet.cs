using System;
using System.Text;
using LibreMetaverse.Interfaces;
using LibreMetaverse.StructuredData;

namespace LibreMetaverse.Packets
{
    /// <summary>How often a message is sent, which sets the size of its ID on the wire</summary>
    public enum PacketFrequency : byte
    {
        /// <summary>Two bytes of 0xFF, then a two-byte ID</summary>
        Low,
        /// <summary>One byte of 0xFF, then a one-byte ID</summary>
        Medium,
        /// <summary>A one-byte ID</summary>
        High
    }

    /// <summary>Thrown when bytes do not hold the packet or block they are read as</summary>
    public class MalformedDataException : Exception
    {
        public MalformedDataException() : base("Malformed packet data") { }
        public MalformedDataException(string message) : base(message) { }
    }

    /// <summary>Checks that the generated encoders call before they write a field</summary>
    public static class GeneratedEnsure
    {
        /// <summary>Throws unless <paramref name="count"/> bytes fit in the buffer from <paramref name="i"/> on</summary>
        public static void EnsureRemaining(byte[] bytes, int i, int count, string fieldName)
        {
            if (bytes == null || i < 0 || count < 0 || bytes.Length - i < count)
                throw new ArgumentException(
                    $"Buffer too short to write {fieldName}: {count} bytes needed at {i}, buffer holds {bytes?.Length ?? 0}",
                    nameof(bytes));
        }
    }

    /// <summary>A block of fields inside a packet</summary>
    public abstract class PacketBlock
    {
        /// <summary>Count of bytes the block takes on the wire</summary>
        public abstract int Length { get; }

        public abstract void FromBytes(byte[] bytes, ref int i);

        public abstract void ToBytes(byte[] bytes, ref int i);
    }

    /// <summary>A message of the UDP protocol</summary>
    public abstract class Packet
    {
        /// <summary>The largest datagram ToBytesMultiple makes</summary>
        public const int MTU = 1200;

        public Header Header;

        /// <summary>True if the packet holds a block that repeats a variable count of times</summary>
        public bool HasVariableBlocks;

        public PacketType Type;

        /// <summary>Count of bytes ToBytes() gives, without appended acks</summary>
        public abstract int Length { get; }

        /// <summary>True if ToBytes(pool, ref size) encodes into a leased buffer</summary>
        public abstract bool UsesBufferPooling { get; }

        /// <summary>
        /// Read the header and body of a datagram. With a zeroBuffer, a
        /// zero-coded body is decoded into it first.
        /// </summary>
        public abstract void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer);

        /// <summary>Read the body of a datagram whose header is already read</summary>
        public abstract void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd);

        public abstract byte[] ToBytes();

        /// <summary>Encode into datagrams of at most MTU bytes each</summary>
        public abstract byte[][] ToBytesMultiple();

        /// <summary>Encode into a buffer leased from the pool; size is the count of bytes used</summary>
        public abstract byte[] ToBytes(IByteBufferPool pool, ref int size);

        public abstract byte[][] ToBytesMultiple(IByteBufferPool pool, out int[] sizes);

        /// <summary>The packet as an LLSD map, with an array of maps under each block's name</summary>
        public abstract OSDMap PacketToOSD();

        public abstract void PacketFromOSD(OSDMap map);

        internal abstract void DecodePayload(ref StringBuilder result);
    }
}
