using System;
using System.Buffers.Binary;

namespace LibreMetaverse
{
    /// <summary>
    /// A three-dimensional vector of double precision floats, carried on the
    /// wire as three little-endian doubles
    /// </summary>
    public struct Vector3d : IEquatable<Vector3d>
    {
        public double X;
        public double Y;
        public double Z;

        public Vector3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>Read 24 bytes from a byte array</summary>
        public void FromBytes(byte[] byteArray, int pos)
        {
            X = BinaryPrimitives.ReadDoubleLittleEndian(byteArray.AsSpan(pos));
            Y = BinaryPrimitives.ReadDoubleLittleEndian(byteArray.AsSpan(pos + 8));
            Z = BinaryPrimitives.ReadDoubleLittleEndian(byteArray.AsSpan(pos + 16));
        }

        /// <summary>Write the 24 bytes of this vector into a byte array</summary>
        public void ToBytes(byte[] dest, int pos)
        {
            BinaryPrimitives.WriteDoubleLittleEndian(dest.AsSpan(pos), X);
            BinaryPrimitives.WriteDoubleLittleEndian(dest.AsSpan(pos + 8), Y);
            BinaryPrimitives.WriteDoubleLittleEndian(dest.AsSpan(pos + 16), Z);
        }

        public bool Equals(Vector3d other) => X == other.X && Y == other.Y && Z == other.Z;
        public override bool Equals(object obj) => obj is Vector3d other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(X, Y, Z);

        public override string ToString() => FormattableString.Invariant($"<{X}, {Y}, {Z}>");
    }
}
