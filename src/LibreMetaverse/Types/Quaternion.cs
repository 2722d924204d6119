using System;
using System.Buffers.Binary;

namespace LibreMetaverse
{
    /// <summary>
    /// A rotation. The wire carries a normalised rotation as three
    /// little-endian floats, X, Y and Z, from which W is derived
    /// </summary>
    public struct Quaternion : IEquatable<Quaternion>
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public Quaternion(float x, float y, float z, float w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }

        /// <summary>
        /// Read a rotation from a byte array
        /// </summary>
        /// <param name="byteArray">Source</param>
        /// <param name="pos">Position of the first byte</param>
        /// <param name="normalized">True if the source holds the 12 bytes of
        /// a normalised rotation, false if it holds all four floats</param>
        public Quaternion(byte[] byteArray, int pos, bool normalized)
        {
            X = BinaryPrimitives.ReadSingleLittleEndian(byteArray.AsSpan(pos));
            Y = BinaryPrimitives.ReadSingleLittleEndian(byteArray.AsSpan(pos + 4));
            Z = BinaryPrimitives.ReadSingleLittleEndian(byteArray.AsSpan(pos + 8));
            if (normalized)
            {
                float xyzsum = 1f - X * X - Y * Y - Z * Z;
                W = xyzsum > 0f ? MathF.Sqrt(xyzsum) : 0f;
            }
            else
            {
                W = BinaryPrimitives.ReadSingleLittleEndian(byteArray.AsSpan(pos + 12));
            }
        }

        /// <summary>
        /// Write the normalised rotation as 12 bytes, X, Y and Z, with the
        /// sign chosen so that W is positive
        /// </summary>
        public void ToBytes(byte[] dest, int pos)
        {
            float mag = MathF.Sqrt(X * X + Y * Y + Z * Z + W * W);
            float norm = mag > 0f ? 1f / mag : 0f;
            if (W < 0f) norm = -norm;
            BinaryPrimitives.WriteSingleLittleEndian(dest.AsSpan(pos), X * norm);
            BinaryPrimitives.WriteSingleLittleEndian(dest.AsSpan(pos + 4), Y * norm);
            BinaryPrimitives.WriteSingleLittleEndian(dest.AsSpan(pos + 8), Z * norm);
        }

        public bool Equals(Quaternion other) => X == other.X && Y == other.Y && Z == other.Z && W == other.W;
        public override bool Equals(object obj) => obj is Quaternion other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(X, Y, Z, W);

        public override string ToString() => FormattableString.Invariant($"<{X}, {Y}, {Z}, {W}>");
    }
}
