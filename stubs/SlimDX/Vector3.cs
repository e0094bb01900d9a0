// Stands in for SlimDX.Vector3 (SlimDX, the managed DirectX wrapper, can't be had here): real math,
// Direct3D's conventions (row vector times matrix, v x M).
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace SlimDX
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct Vector3 : IEquatable<Vector3>
    {
        public float X;
        public float Y;
        public float Z;

        public static Vector3 Zero
        {
            get { return new Vector3(0f, 0f, 0f); }
        }

        public static Vector3 UnitX
        {
            get { return new Vector3(1f, 0f, 0f); }
        }

        public static Vector3 UnitY
        {
            get { return new Vector3(0f, 1f, 0f); }
        }

        public static Vector3 UnitZ
        {
            get { return new Vector3(0f, 0f, 1f); }
        }

        public static int SizeInBytes
        {
            get { return Marshal.SizeOf(typeof(Vector3)); }
        }

        public Vector3(float value)
        {
            X = value;
            Y = value;
            Z = value;
        }

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public float Length()
        {
            return (float)Math.Sqrt(X * X + Y * Y + Z * Z);
        }

        public float LengthSquared()
        {
            return X * X + Y * Y + Z * Z;
        }

        public void Normalize()
        {
            float len = Length();
            if (len != 0f)
            {
                float inv = 1f / len;
                X *= inv;
                Y *= inv;
                Z *= inv;
            }
        }

        public static Vector3 Normalize(Vector3 vector)
        {
            vector.Normalize();
            return vector;
        }

        public static float Dot(Vector3 left, Vector3 right)
        {
            return left.X * right.X + left.Y * right.Y + left.Z * right.Z;
        }

        public static Vector3 Cross(Vector3 left, Vector3 right)
        {
            return new Vector3(left.Y * right.Z - left.Z * right.Y,
                               left.Z * right.X - left.X * right.Z,
                               left.X * right.Y - left.Y * right.X);
        }

        public static float Distance(Vector3 value1, Vector3 value2)
        {
            return (float)Math.Sqrt(DistanceSquared(value1, value2));
        }

        public static float DistanceSquared(Vector3 value1, Vector3 value2)
        {
            float x = value1.X - value2.X;
            float y = value1.Y - value2.Y;
            float z = value1.Z - value2.Z;
            return x * x + y * y + z * z;
        }

        public static Vector3 Lerp(Vector3 start, Vector3 end, float amount)
        {
            return new Vector3(start.X + (end.X - start.X) * amount,
                               start.Y + (end.Y - start.Y) * amount,
                               start.Z + (end.Z - start.Z) * amount);
        }

        public static Vector3 Minimize(Vector3 left, Vector3 right)
        {
            return new Vector3(Math.Min(left.X, right.X), Math.Min(left.Y, right.Y), Math.Min(left.Z, right.Z));
        }

        public static Vector3 Maximize(Vector3 left, Vector3 right)
        {
            return new Vector3(Math.Max(left.X, right.X), Math.Max(left.Y, right.Y), Math.Max(left.Z, right.Z));
        }

        // (x, y, z, 1) x M, divided by the resulting w.
        public static Vector3 TransformCoordinate(Vector3 coord, Matrix transform)
        {
            float x = coord.X * transform.M11 + coord.Y * transform.M21 + coord.Z * transform.M31 + transform.M41;
            float y = coord.X * transform.M12 + coord.Y * transform.M22 + coord.Z * transform.M32 + transform.M42;
            float z = coord.X * transform.M13 + coord.Y * transform.M23 + coord.Z * transform.M33 + transform.M43;
            float w = coord.X * transform.M14 + coord.Y * transform.M24 + coord.Z * transform.M34 + transform.M44;
            float inv = 1f / w;
            return new Vector3(x * inv, y * inv, z * inv);
        }

        // (x, y, z, 0) x M: direction only, no translation.
        public static Vector3 TransformNormal(Vector3 normal, Matrix transform)
        {
            return new Vector3(normal.X * transform.M11 + normal.Y * transform.M21 + normal.Z * transform.M31,
                               normal.X * transform.M12 + normal.Y * transform.M22 + normal.Z * transform.M32,
                               normal.X * transform.M13 + normal.Y * transform.M23 + normal.Z * transform.M33);
        }

        // Object space -> screen: through worldViewProjection, then onto the viewport.
        public static Vector3 Project(Vector3 vector, float x, float y, float width, float height, float minZ, float maxZ, Matrix worldViewProjection)
        {
            Vector3 v = TransformCoordinate(vector, worldViewProjection);
            return new Vector3((1f + v.X) * 0.5f * width + x,
                               (1f - v.Y) * 0.5f * height + y,
                               v.Z * (maxZ - minZ) + minZ);
        }

        public static Vector3 operator +(Vector3 left, Vector3 right)
        {
            return new Vector3(left.X + right.X, left.Y + right.Y, left.Z + right.Z);
        }

        public static Vector3 operator -(Vector3 left, Vector3 right)
        {
            return new Vector3(left.X - right.X, left.Y - right.Y, left.Z - right.Z);
        }

        public static Vector3 operator -(Vector3 value)
        {
            return new Vector3(-value.X, -value.Y, -value.Z);
        }

        public static Vector3 operator *(Vector3 value, float scale)
        {
            return new Vector3(value.X * scale, value.Y * scale, value.Z * scale);
        }

        public static Vector3 operator *(float scale, Vector3 value)
        {
            return new Vector3(value.X * scale, value.Y * scale, value.Z * scale);
        }

        public static Vector3 operator /(Vector3 value, float scale)
        {
            return new Vector3(value.X / scale, value.Y / scale, value.Z / scale);
        }

        public static bool operator ==(Vector3 left, Vector3 right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Vector3 left, Vector3 right)
        {
            return !left.Equals(right);
        }

        public bool Equals(Vector3 other)
        {
            return X == other.X && Y == other.Y && Z == other.Z;
        }

        public override bool Equals(object obj)
        {
            return obj is Vector3 && Equals((Vector3)obj);
        }

        public override int GetHashCode()
        {
            return X.GetHashCode() + Y.GetHashCode() + Z.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "X:{0} Y:{1} Z:{2}", X, Y, Z);
        }
    }
}
