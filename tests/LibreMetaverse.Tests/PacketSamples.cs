/*
 * Supplies the sample packets shared by the wire, OSD and decoder tests. AllTypes yields every
 * concrete Packet subclass as theory data, Filled builds a packet of a type with every block field
 * set, and AssertSameBlocks compares two packets block by block and field by field. Blocks and
 * fields are found by reflection over public instance fields, so new packet classes and fields are
 * picked up here. Filled draws values from one running seed, so numeric, vector, UUID and byte
 * fields each get their own value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LibreMetaverse.Packets;
using Xunit;

namespace LibreMetaverse.Tests
{
    /// <summary>Every packet class, filled with a non-default value in every field</summary>
    internal static class PacketSamples
    {
        /// <summary>
        /// Sorting by name gives the theory cases the same order on every run.
        /// </summary>
        public static IEnumerable<object[]> AllTypes =>
            typeof(Packet).Assembly.GetTypes()
                .Where(t => t.IsSubclassOf(typeof(Packet)) && !t.IsAbstract)
                .OrderBy(t => t.Name)
                .Select(t => new object[] { t });

        /// <summary>A packet of the type with each block filled, and each variable block given the count</summary>
        public static Packet Filled(Type type, int count = 3)
        {
            var packet = (Packet)Activator.CreateInstance(type);
            int seed = 1;
            foreach (var f in BlockMembers(type))
            {
                // A single block member gets one filled block. An array member gets n blocks, with
                // n decided below.
                if (f.FieldType.IsArray)
                {
                    // A block of fixed count comes with its count of blocks; a variable one, empty
                    int n = f.GetValue(packet) is Array { Length: > 0 } fixedBlocks ? fixedBlocks.Length : count;
                    var blocks = Array.CreateInstance(f.FieldType.GetElementType(), n);
                    for (int b = 0; b < n; b++)
                        blocks.SetValue(FilledBlock(f.FieldType.GetElementType(), ref seed), b);
                    f.SetValue(packet, blocks);
                }
                else
                {
                    f.SetValue(packet, FilledBlock(f.FieldType, ref seed));
                }
            }
            return packet;
        }

        /// <summary>The packet's fields that hold a block or an array of blocks</summary>
        public static IEnumerable<FieldInfo> BlockMembers(Type type) =>
            type.GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Where(f => typeof(PacketBlock).IsAssignableFrom(f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType));

        public static IEnumerable<FieldInfo> Fields(Type blockType) =>
            blockType.GetFields(BindingFlags.Public | BindingFlags.Instance);

        /// <summary>
        /// Each field takes the next seed as k. Starting from seed 1, the first field gets k = 1
        /// and the second k = 2, and the counter carries on into the next block.
        /// </summary>
        public static PacketBlock FilledBlock(Type blockType, ref int seed)
        {
            var block = (PacketBlock)Activator.CreateInstance(blockType);
            // A fixed-size byte field reads back at its size from zeros; a variable one, empty
            var probe = (PacketBlock)Activator.CreateInstance(blockType);
            int at = 0;
            // The probe reads zeros only to learn each fixed byte field's length. At k = 5, a
            // fixed field of length 4 gets bytes 5, 6, 7, 8, and a variable field gets its name
            // and k as zero-terminated text.
            probe.FromBytes(new byte[4096], ref at);
            foreach (var f in Fields(blockType))
            {
                int k = seed++;
                // Values sit away from zero and use sign and top bits. For k = 5 a uint gets
                // 0x80000005, an int -100005 and a float 5.5, so a dropped field, a lost sign or a
                // narrowed width reads back differently. The quaternion has unit length: 0.01 +
                // 0.04 + 0.09 = 0.14, so W = √0.86 ≈ 0.927. A field type not listed throws, so it
                // cannot go unfilled.
                object value = f.FieldType switch
                {
                    var t when t == typeof(bool) => true,
                    var t when t == typeof(byte) => (byte)(k % 250 + 1),
                    var t when t == typeof(sbyte) => (sbyte)-(k % 120 + 1),
                    var t when t == typeof(ushort) => (ushort)(1000 + k),
                    var t when t == typeof(short) => (short)-(1000 + k),
                    var t when t == typeof(uint) => 0x80000000u + (uint)k,
                    var t when t == typeof(int) => -100000 - k,
                    var t when t == typeof(ulong) => 0x8000000000000000ul + (ulong)k,
                    var t when t == typeof(long) => -10000000000L - k,
                    var t when t == typeof(float) => k + 0.5f,
                    var t when t == typeof(double) => k + 0.25,
                    var t when t == typeof(UUID) => new UUID(Enumerable.Range(k, 16).Select(x => (byte)x).ToArray(), 0),
                    var t when t == typeof(Vector3) => new Vector3(k, k + 1.5f, -k),
                    var t when t == typeof(Vector3d) => new Vector3d(k * 1000.5, k + 0.125, -k),
                    var t when t == typeof(Quaternion) => new Quaternion(0.1f, 0.2f, 0.3f, MathF.Sqrt(1f - 0.14f)),
                    var t when t == typeof(byte[]) => f.GetValue(probe) is byte[] fixedBytes && fixedBytes.Length > 0
                        ? Enumerable.Range(k, fixedBytes.Length).Select(x => (byte)x).ToArray()
                        : Utils.StringToBytes($"{f.Name} text {k}"),
                    _ => throw new NotSupportedException($"{blockType.Name}.{f.Name}: {f.FieldType}")
                };
                f.SetValue(block, value);
            }
            return block;
        }

        /// <summary>Asserts that every block field of the two packets holds the same value</summary>
        public static void AssertSameBlocks(Packet expected, Packet actual)
        {
            foreach (var f in BlockMembers(expected.GetType()))
            {
                object e = f.GetValue(expected), a = f.GetValue(actual);
                if (f.FieldType.IsArray)
                {
                    var ea = (Array)e;
                    var aa = (Array)a;
                    // Counts are compared first, so a mismatch reports both counts instead of
                    // failing on an index.
                    Assert.True(ea.Length == aa.Length, $"{f.Name}: {aa.Length} blocks, {ea.Length} expected");
                    for (int b = 0; b < ea.Length; b++)
                        AssertSameBlock(f.Name, ea.GetValue(b), aa.GetValue(b));
                }
                else
                {
                    AssertSameBlock(f.Name, e, a);
                }
            }
        }

        private static void AssertSameBlock(string name, object expected, object actual)
        {
            // A missing block fails with its member name before any of its fields are read.
            Assert.True(actual != null, $"{name} missing");
            foreach (var f in Fields(expected.GetType()))
            {
                object e = f.GetValue(expected), a = f.GetValue(actual);
                string where = $"{name}.{f.Name}";
                if (e is byte[] eb)
                    Assert.True(a is byte[] ab && eb.SequenceEqual(ab), $"{where}: [{(a == null ? "null" : string.Join(",", (byte[])a))}], [{string.Join(",", eb)}] expected");
                else if (e is Quaternion eq)
                {
                    var aq = (Quaternion)a;
                    // Quaternions are allowed a difference of 1e-5 per component.
                    Assert.True(MathF.Abs(eq.X - aq.X) < 1e-5f && MathF.Abs(eq.Y - aq.Y) < 1e-5f && MathF.Abs(eq.Z - aq.Z) < 1e-5f && MathF.Abs(eq.W - aq.W) < 1e-5f,
                        $"{where}: {aq}, {eq} expected");
                }
                else
                    Assert.True(Equals(e, a), $"{where}: {a}, {e} expected");
            }
        }
    }
}
