/*
 * Checks PacketDecoder.PacketToString against every packet type. The text must open with the
 * packet type, name each block member, and show each field as its name right-aligned to 30
 * columns, a colon and its value. A second test registers a formatter for one field of one packet
 * and checks that only that line changes.
 */
using System;
using System.Linq;
using LibreMetaverse.Packets;
using Xunit;

namespace LibreMetaverse.Tests
{
    public class PacketDecoderTests
    {
        [Theory]
        [MemberData(nameof(PacketSamples.AllTypes), MemberType = typeof(PacketSamples))]
        public void EveryPacketDumpsEachField(Type type)
        {
            var packet = PacketSamples.Filled(type);
            string text = PacketDecoder.PacketToString(packet);
            Assert.StartsWith($"Packet Type: {packet.Type}\n", text);

            foreach (var member in PacketSamples.BlockMembers(type))
            {
                Assert.Contains($"-- {member.Name} --", text);
                // A single block is wrapped in a one-element array, so single and array members
                // are checked the same way.
                var blocks = member.GetValue(packet) is Array array ? array.Cast<object>() : new[] { member.GetValue(packet) };
                foreach (var block in blocks)
                foreach (var f in PacketSamples.Fields(block.GetType()))
                {
                    object value = f.GetValue(block);
                    // Byte fields are expected as UTF-8 text without their trailing zero, which is
                    // what BytesToString returns.
                    string shown = value is byte[] bytes ? Utils.BytesToString(bytes) : value.ToString();
                    Assert.Contains($"{f.Name,30}: {shown}", text);
                }
            }
        }

        [Fact]
        public void RegisteredDecoderReplacesOneFieldOfOnePacket()
        {
            // The callback is keyed by packet, block and field names and registered on the static
            // decoder, so it stays in effect for later calls.
            PacketDecoder.AddCallback("TeleportCancel.Info.AgentID", (name, value) => $"{name} is agent {value}");
            var cancel = (TeleportCancelPacket)PacketSamples.Filled(typeof(TeleportCancelPacket));
            var start = (TeleportStartPacket)PacketSamples.Filled(typeof(TeleportStartPacket));

            string text = PacketDecoder.PacketToString(cancel);
            Assert.Contains($"AgentID is agent {cancel.Info.AgentID}\n", text);
            // The aligned default line for AgentID is replaced, while SessionID in the same block
            // keeps its default form.
            Assert.DoesNotContain($"{"AgentID",30}:", text);
            Assert.Contains($"{"SessionID",30}: {cancel.Info.SessionID}", text);
            Assert.DoesNotContain("is agent", PacketDecoder.PacketToString(start));
        }
    }
}
