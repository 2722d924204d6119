using System;
using System.Linq;
using LibreMetaverse.Packets;
using Xunit;

namespace LibreMetaverse.Tests
{
    public class PacketWireTests
    {
        [Theory]
        [MemberData(nameof(PacketSamples.AllTypes), MemberType = typeof(PacketSamples))]
        public void EveryPacketRoundTripsThroughItsBytes(Type type)
        {
            var packet = PacketSamples.Filled(type);
            byte[] bytes = packet.ToBytes();
            int i = 0;
            var decoded = (Packet)Activator.CreateInstance(type, bytes, i);
            PacketSamples.AssertSameBlocks(packet, decoded);
            Assert.Equal(bytes.Length, packet.Length);
        }
    }
}
