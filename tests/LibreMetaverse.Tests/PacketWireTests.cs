/*
 * Checks the byte form of every packet type. ToBytes and the byte-array constructors must
 * round-trip. The header must carry flags, a big-endian sequence, the frequency and the ID, and
 * acks must follow the body. Zero-coded datagrams must decode through a zero buffer the caller
 * passes in. ToBytesMultiple must split large packets within MTU, pooled encoding must match
 * unpooled, and short input or output buffers must be refused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibreMetaverse.Interfaces;
using LibreMetaverse.Packets;
using Xunit;

namespace LibreMetaverse.Tests
{
    public class PacketWireTests
    {
        /// <summary>
        /// The two acks have differing bytes, so a wrong byte order or count shows.
        /// </summary>
        private static readonly uint[] Acks = { 7, 0x01020304 };

        /// <summary>
        /// Activator wraps any exception thrown by the constructor in a TargetInvocationException.
        /// That is why the truncation test inspects InnerException.
        /// </summary>
        private static Packet Decode(Type type, byte[] bytes) => (Packet)Activator.CreateInstance(type, bytes, 0);

        [Theory]
        [MemberData(nameof(PacketSamples.AllTypes), MemberType = typeof(PacketSamples))]
        public void EveryPacketRoundTripsThroughItsBytes(Type type)
        {
            var packet = PacketSamples.Filled(type);
            byte[] bytes = packet.ToBytes();

            var decoded = Decode(type, bytes);
            PacketSamples.AssertSameBlocks(packet, decoded);
            // With no acks, Length is exactly the size ToBytes produces.
            Assert.Equal(bytes.Length, packet.Length);
            Assert.Equal(packet.Header.ID, decoded.Header.ID);
            Assert.Equal(packet.Header.Frequency, decoded.Header.Frequency);

            // The same body, its header read first
            int i = 0, end = bytes.Length - 1;
            var header = new Header();
            // end is the index of the last byte, not a count. After FromBytes, i points at the
            // first body byte, where the constructor that takes a header resumes.
            header.FromBytes(bytes, ref i, ref end);
            PacketSamples.AssertSameBlocks(packet, (Packet)Activator.CreateInstance(type, header, bytes, i));
        }

        [Theory]
        [InlineData(typeof(TeleportCancelPacket), PacketFrequency.Low, 10)]
        [InlineData(typeof(PreloadSoundPacket), PacketFrequency.Medium, 8)]
        [InlineData(typeof(CompletePingCheckPacket), PacketFrequency.High, 7)]
        public void HeaderCarriesFrequencyFlagsAndSequence(Type type, PacketFrequency frequency, int headerLength)
        {
            // A count of 0 leaves the variable blocks empty.
            var packet = PacketSamples.Filled(type, 0);
            packet.Header.Reliable = true;
            packet.Header.Resent = true;
            packet.Header.Zerocoded = false;
            packet.Header.Sequence = 0x0A0B0C0D;
            byte[] bytes = packet.ToBytes();

            Assert.Equal(Helpers.MSG_RELIABLE | Helpers.MSG_RESENT, bytes[0]);
            // The sequence is big-endian, 0x0A first, unlike the little-endian values in the body.
            Assert.Equal(new byte[] { 0x0A, 0x0B, 0x0C, 0x0D }, bytes[1..5]);
            int i = 0, end = bytes.Length - 1;
            var header = new Header();
            header.FromBytes(bytes, ref i, ref end);
            // Header lengths of 7, 8 and 10 for High, Medium and Low frequency show the ID taking
            // more bytes at lower frequency.
            Assert.Equal(headerLength, i);
            Assert.Equal((frequency, packet.Header.ID, 0x0A0B0C0Du), (header.Frequency, header.ID, header.Sequence));
            Assert.True(header.Reliable && header.Resent && !header.Zerocoded && !header.AppendedAcks);
        }

        [Theory]
        [MemberData(nameof(PacketSamples.AllTypes), MemberType = typeof(PacketSamples))]
        public void AppendedAcksFollowTheBody(Type type)
        {
            var packet = PacketSamples.Filled(type);
            packet.Header.AckList = Acks;
            byte[] bytes = packet.ToBytes();
            // The two acks add 2 × 4 bytes plus one count byte, 9 in all, after the packet's
            // Length.
            Assert.Equal(packet.Length + Acks.Length * 4 + 1, bytes.Length);
            Assert.Equal(Helpers.MSG_APPENDED_ACKS, bytes[0] & Helpers.MSG_APPENDED_ACKS);

            var decoded = Decode(type, bytes);
            Assert.Equal(Acks, decoded.Header.AckList);
            PacketSamples.AssertSameBlocks(packet, decoded);
        }

        /// <summary>Zero-codes a datagram from ToBytes: the body after the header, not the appended acks</summary>
        private static byte[] ZeroEncode(byte[] bytes, int acksLength)
        {
            // The first six bytes are copied as they are. After that, each zero run becomes a zero
            // byte followed by the run length, capped at 255, so 00 00 00 07 turns into 00 03 07
            // and a 300-zero run into 00 FF 00 2D. The appended acks and their count are left
            // uncoded.
            var output = new List<byte>(bytes[..6]);
            int bodyEnd = bytes.Length - acksLength;
            for (int i = 6; i < bodyEnd; i++)
            {
                if (bytes[i] != 0) { output.Add(bytes[i]); continue; }
                byte run = 0;
                while (i < bodyEnd && bytes[i] == 0 && run < 255) { run++; i++; }
                // The inner loop stops one past the run. Stepping back lets the for loop's
                // increment land on that byte.
                i--;
                output.Add(0);
                output.Add(run);
            }
            output.AddRange(bytes[bodyEnd..]);
            return output.ToArray();
        }

        [Theory]
        [MemberData(nameof(PacketSamples.AllTypes), MemberType = typeof(PacketSamples))]
        public void ZeroCodedDatagramDecodesThroughZeroBuffer(Type type)
        {
            var packet = PacketSamples.Filled(type);
            packet.Header.Zerocoded = true;
            packet.Header.AckList = Acks;
            // Acks.Length * 4 + 1 covers the two acks and their count byte, which ZeroEncode
            // leaves uncoded.
            byte[] coded = ZeroEncode(packet.ToBytes(), Acks.Length * 4 + 1);

            var decoded = (Packet)Activator.CreateInstance(type);
            int i = 0, end = coded.Length - 1;
            // The 4096-byte array is the zero buffer the body is expanded into.
            decoded.FromBytes(coded, ref i, ref end, new byte[4096]);
            Assert.True(decoded.Header.Zerocoded);
            Assert.Equal(packet.Header.ID, decoded.Header.ID);
            Assert.Equal(Acks, decoded.Header.AckList);
            PacketSamples.AssertSameBlocks(packet, decoded);
        }

        [Fact]
        public void ZeroCodedDatagramWithoutCountOrRoomIsRefused()
        {
            // The body's UUIDs are zeros: it ends with a zero run and its count
            var packet = new TeleportCancelPacket();
            packet.Header.Zerocoded = true;
            packet.Header.AckList = Acks;
            int acksLength = Acks.Length * 4 + 1;
            byte[] coded = ZeroEncode(packet.ToBytes(), acksLength);
            // This drops the last body byte, the length of the trailing zero run, but keeps the
            // acks, so the run has no count.
            byte[] noCount = coded[..(coded.Length - acksLength - 1)].Concat(coded[^acksLength..]).ToArray();

            // The second case keeps the datagram whole but gives a zero buffer one byte shorter
            // than the packet's Length. Both cases must throw MalformedDataException.
            foreach (var (bytes, zeroBuffer) in new[] { (noCount, new byte[4096]), (coded, new byte[packet.Length - 1]) })
            {
                Assert.Throws<MalformedDataException>(() =>
                {
                    int i = 0, end = bytes.Length - 1;
                    new TeleportCancelPacket().FromBytes(bytes, ref i, ref end, zeroBuffer);
                });
            }
        }

        [Theory]
        [MemberData(nameof(PacketSamples.AllTypes), MemberType = typeof(PacketSamples))]
        public void ToBytesMultipleSplitsAtMtu(Type type)
        {
            var small = PacketSamples.Filled(type, 1);
            // With one block per variable array, the packet fits in a single datagram equal to
            // ToBytes.
            Assert.Equal(small.ToBytes(), Assert.Single(small.ToBytesMultiple()));

            var packet = PacketSamples.Filled(type, 250);
            packet.Header.AckList = Acks;
            byte[][] datagrams = packet.ToBytesMultiple();
            // With 250 blocks per variable array, a packet that has no variable blocks, or still
            // fits in MTU, must come back as one datagram equal to ToBytes.
            if (!packet.HasVariableBlocks || packet.ToBytes().Length <= Packet.MTU)
            {
                Assert.Equal(packet.ToBytes(), Assert.Single(datagrams));
                return;
            }
            Assert.True(datagrams.Length > 1, $"{packet.Length} bytes in one datagram");
            var parts = datagrams.Select(d => Decode(type, d)).ToList();
            Assert.All(datagrams, d => Assert.InRange(d.Length, 1, Packet.MTU));
            Assert.Equal(Acks, parts[0].Header.AckList);
            // Only the first datagram carries the acks.
            Assert.All(parts.Skip(1), p => Assert.True(p.Header.AckList == null || p.Header.AckList.Length == 0));

            // The parts' blocks, joined, are the packet's blocks
            var joined = (Packet)Activator.CreateInstance(type);
            foreach (var f in PacketSamples.BlockMembers(type))
            {
                // Arrays that Filled gave 250 blocks are joined in part order. Every other member,
                // whether a fixed array or a single block, must be identical in each part.
                if (f.FieldType.IsArray && ((Array)f.GetValue(packet)).Length == 250)
                {
                    var all = parts.SelectMany(p => ((Array)f.GetValue(p)).Cast<object>()).ToArray();
                    var array = Array.CreateInstance(f.FieldType.GetElementType(), all.Length);
                    Array.Copy(all, array, all.Length);
                    f.SetValue(joined, array);
                }
                else
                {
                    foreach (var p in parts) Assert.Equivalent(f.GetValue(packet), f.GetValue(p), strict: true);
                    f.SetValue(joined, f.GetValue(parts[0]));
                }
            }
            PacketSamples.AssertSameBlocks(packet, joined);
        }

        private sealed class Pool : IByteBufferPool
        {
            /// <summary>
            /// The pool leases 16 bytes more than asked, filled with 0xEE. The encoder must
            /// therefore report how many bytes it used, and any byte it leaves unwritten shows as
            /// 0xEE.
            /// </summary>
            public byte[] LeaseBytes(int minimumLength) => Enumerable.Repeat((byte)0xEE, minimumLength + 16).ToArray();
        }

        [Theory]
        [MemberData(nameof(PacketSamples.AllTypes), MemberType = typeof(PacketSamples))]
        public void PooledEncodingGivesTheSameBytes(Type type)
        {
            var packet = PacketSamples.Filled(type, 200);
            packet.Header.AckList = Acks;
            int size = 0;
            // size receives the number of bytes used in the leased array.
            byte[] pooled = packet.ToBytes(new Pool(), ref size);
            // A packet that does not pool gives its own array, and no size
            Assert.Equal(packet.ToBytes(), packet.UsesBufferPooling ? pooled[..size] : pooled);

            byte[][] multiple = packet.ToBytesMultiple(new Pool(), out int[] sizes);
            byte[][] expected = packet.ToBytesMultiple();
            Assert.Equal(expected.Length, multiple.Length);
            // Each leased datagram is cut to its reported size before comparing.
            for (int d = 0; d < expected.Length; d++)
                Assert.Equal(expected[d], multiple[d][..sizes[d]]);
        }

        [Theory]
        [MemberData(nameof(PacketSamples.AllTypes), MemberType = typeof(PacketSamples))]
        public void TruncatedOrShortBuffersAreRefused(Type type)
        {
            var packet = PacketSamples.Filled(type);
            byte[] bytes = packet.ToBytes();
            // Every prefix, from empty up to one byte short of the whole datagram, must raise
            // MalformedDataException inside the constructor.
            for (int cut = 0; cut < bytes.Length; cut++)
            {
                var ex = Record.Exception(() => Decode(type, bytes[..cut]));
                Assert.True(ex?.InnerException is MalformedDataException, $"{cut} of {bytes.Length} bytes: {ex?.InnerException?.GetType().Name ?? "no error"}");
            }

            foreach (var f in PacketSamples.BlockMembers(type))
            {
                var block = (PacketBlock)(f.GetValue(packet) is Array blocks ? blocks.GetValue(0) : f.GetValue(packet));
                int i = 0;
                // A buffer half the block's Length is too small, so the block's ToBytes must throw
                // ArgumentException. For a one-byte block, the buffer is empty.
                Assert.Throws<ArgumentException>(() => block.ToBytes(new byte[block.Length / 2], ref i));
            }
        }
    }
}
