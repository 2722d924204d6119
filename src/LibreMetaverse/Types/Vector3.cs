using System;
using System.Buffers.Binary;

namespace LibreMetaverse
{
    /// <summary>
    /// A three-dimensional vector of single precision floats, carried on the
    /// wire as three little-endian floats
    /// </summary>
    public struct Vector3 : IEquatable<Vector3>
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>Read 12 bytes from a byte array</summary>
        public Vector3(byte[] byteArray, int pos)
        {
            X = Y = Z = 0f;
            FromBytes(byteArray, pos);
        }

        public void FromBytes(byte[] byteArray, int pos)
        {
            X = BinaryPrimitives.ReadSingleLittleEndian(byteArray.AsSpan(pos));
            Y = BinaryPrimitives.ReadSingleLittleEndian(byteArray.AsSpan(pos + 4));
            Z = BinaryPrimitives.ReadSingleLittleEndian(byteArray.AsSpan(pos + 8));
        }

        /// <summary>Write the 12 bytes of this vector into a byte array</summary>
        public void ToBytes(byte[] dest, int pos)
        {
            BinaryPrimitives.WriteSingleLittleEndian(dest.AsSpan(pos), X);
            BinaryPrimitives.WriteSingleLittleEndian(dest.AsSpan(pos + 4), Y);
            BinaryPrimitives.WriteSingleLittleEndian(dest.AsSpan(pos + 8), Z);
        }

        public bool Equals(Vector3 other) => X == other.X && Y == other.Y && Z == other.Z;
        public override bool Equals(object obj) => obj is Vector3 other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(X, Y, Z);

        public override string ToString() => FormattableString.Invariant($"<{X}, {Y}, {Z}>");
    }
}
