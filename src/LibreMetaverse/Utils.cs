using System;
using System.Buffers.Binary;
using System.Text;

namespace LibreMetaverse
{
    /// <summary>
    /// Conversions between values and the little-endian bytes of the protocol
    /// </summary>
    public static class Utils
    {
        public static byte[] UIntToBytes(uint value)
        {
            byte[] bytes = new byte[4];
            UIntToBytes(value, bytes, 0);
            return bytes;
        }

        public static void UIntToBytes(uint value, byte[] dest, int pos)
        {
            BinaryPrimitives.WriteUInt32LittleEndian(dest.AsSpan(pos, 4), value);
        }

        public static void IntToBytes(int value, byte[] dest, int pos)
        {
            BinaryPrimitives.WriteInt32LittleEndian(dest.AsSpan(pos, 4), value);
        }

        public static void FloatToBytes(float value, byte[] dest, int pos)
        {
            BinaryPrimitives.WriteSingleLittleEndian(dest.AsSpan(pos, 4), value);
        }

        public static void DoubleToBytes(double value, byte[] dest, int pos)
        {
            BinaryPrimitives.WriteDoubleLittleEndian(dest.AsSpan(pos, 8), value);
        }

        /// <summary>The first four bytes as a little-endian uint</summary>
        public static uint BytesToUInt(byte[] bytes)
        {
            return BinaryPrimitives.ReadUInt32LittleEndian(bytes);
        }

        public static float BytesToFloat(byte[] bytes, int pos)
        {
            return BinaryPrimitives.ReadSingleLittleEndian(bytes.AsSpan(pos, 4));
        }

        public static double BytesToDouble(byte[] bytes, int pos)
        {
            return BinaryPrimitives.ReadDoubleLittleEndian(bytes.AsSpan(pos, 8));
        }

        /// <summary>UTF-8 text of the bytes, without the trailing zero a variable field carries</summary>
        public static string BytesToString(byte[] bytes)
        {
            if (bytes == null) return string.Empty;
            int length = bytes.Length;
            if (length > 0 && bytes[length - 1] == 0) length--;
            return Encoding.UTF8.GetString(bytes, 0, length);
        }

        /// <summary>UTF-8 bytes of the text with the trailing zero a variable field carries</summary>
        public static byte[] StringToBytes(string str)
        {
            if (string.IsNullOrEmpty(str)) return Array.Empty<byte>();
            byte[] bytes = new byte[Encoding.UTF8.GetByteCount(str) + 1];
            Encoding.UTF8.GetBytes(str, 0, str.Length, bytes, 0);
            return bytes;
        }
    }
}
