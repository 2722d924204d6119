/*
 * Checks that each packet converts to an OSD map keyed by block name and back through
 * PacketFromOSD, comparing every field with PacketSamples. Two further tests cover a byte field
 * that arrives as an OSD string, and a map whose blocks or fields are absent, which must leave the
 * packet's values as they were.
 */
using System;
using System.Linq;
using LibreMetaverse.Packets;
using LibreMetaverse.StructuredData;
using Xunit;

namespace LibreMetaverse.Tests
{
    public class PacketOSDTests
    {
        [Theory]
        [MemberData(nameof(PacketSamples.AllTypes), MemberType = typeof(PacketSamples))]
        public void EveryPacketRoundTripsThroughItsMap(Type type)
        {
            var packet = PacketSamples.Filled(type);
            OSDMap map = packet.PacketToOSD();
            foreach (var f in PacketSamples.BlockMembers(type))
            {
                // Every block member becomes an array of maps, even a single block, which then
                // gives an array of one.
                var array = Assert.IsType<OSDArray>(map[f.Name]);
                Assert.Equal(f.GetValue(packet) is Array blocks ? blocks.Length : 1, array.Count);
                Assert.All(array, block => Assert.IsType<OSDMap>(block));
            }

            // The fresh packet is filled only from the map, so any field the map lacks shows up as
            // a default in the comparison.
            var decoded = (Packet)Activator.CreateInstance(type);
            decoded.PacketFromOSD(map);
            PacketSamples.AssertSameBlocks(packet, decoded);
        }

        [Fact]
        public void TextFieldMayComeAsString()
        {
            var map = new OSDMap
            {
                ["QueryData"] = new OSDArray { new OSDMap { ["QueryText"] = OSD.FromString("Grüße, sandbox") } }
            };
            var packet = new DirPlacesQueryPacket();
            packet.PacketFromOSD(map);
            // The text is stored as its UTF-8 bytes plus a trailing zero, just as StringToBytes
            // produces. The non-ASCII letters take two bytes each, and BytesToString gives the
            // original text back.
            Assert.Equal(Utils.StringToBytes("Grüße, sandbox"), packet.QueryData.QueryText);
            Assert.Equal("Grüße, sandbox", Utils.BytesToString(packet.QueryData.QueryText));
        }

        [Fact]
        public void MissingBlockOrFieldLeavesThePacketAsItWas()
        {
            var packet = (TeleportStartPacket)PacketSamples.Filled(typeof(TeleportStartPacket));
            var expected = (TeleportStartPacket)PacketSamples.Filled(typeof(TeleportStartPacket));
            packet.PacketFromOSD(new OSDMap());
            PacketSamples.AssertSameBlocks(expected, packet);

            // An Info array whose block map has no fields still leaves every field at its earlier
            // value.
            packet.PacketFromOSD(new OSDMap { ["Info"] = new OSDArray { new OSDMap() } });
            PacketSamples.AssertSameBlocks(expected, packet);
        }
    }
}
