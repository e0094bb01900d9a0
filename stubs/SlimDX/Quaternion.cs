// Stands in for SlimDX.Quaternion (SlimDX, the managed DirectX wrapper, can't be had here): real math,
// Direct3D's conventions: a * b rotates by a first, then by b (as RotationQuaternion(a) * RotationQuaternion(b)).
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace SlimDX
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct Quaternion : IEquatable<Quaternion>
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public static Quaternion Identity
        {
            get { return new Quaternion(0f, 0f, 0f, 1f); }
        }

        public Quaternion(float x, float y, float z, float w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }

        // The rotation angle (radians) of a unit quaternion.
        public float Angle
        {
            get
            {
                float len = X * X + Y * Y + Z * Z;
                if (len == 0f)
                {
                    return 0f;
                }
                return 2f * (float)Math.Acos(Math.Max(-1f, Math.Min(1f, W)));
            }
        }

        // The rotation axis (unit length) of a unit quaternion; X for no rotation.
        public Vector3 Axis
        {
            get
            {
                float len = X * X + Y * Y + Z * Z;
                if (len == 0f)
                {
                    return Vector3.UnitX;
                }
                float inv = 1f / (float)Math.Sqrt(len);
                return new Vector3(X * inv, Y * inv, Z * inv);
            }
        }

        public float Length()
        {
            return (float)Math.Sqrt(X * X + Y * Y + Z * Z + W * W);
        }

        /// <summary>
        /// Private in this stub, while SlimDX makes LengthSquared public; outside this struct, use
        /// Length() or Dot(q, q) instead.
        /// </summary>
        private float LengthSquared()
        {
            return X * X + Y * Y + Z * Z + W * W;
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
                W *= inv;
            }
        }

        // In place: the conjugate over the squared length.
        public void Invert()
        {
            float lengthSq = LengthSquared();
            if (lengthSq != 0f)
            {
                float inv = 1f / lengthSq;
                X = -X * inv;
                Y = -Y * inv;
                Z = -Z * inv;
                W = W * inv;
            }
        }

        public static Quaternion Normalize(Quaternion quaternion)
        {
            quaternion.Normalize();
            return quaternion;
        }

        public static Quaternion RotationAxis(Vector3 axis, float angle)
        {
            Vector3 n = Vector3.Normalize(axis);
            float half = angle * 0.5f;
            float s = (float)Math.Sin(half);
            return new Quaternion(n.X * s, n.Y * s, n.Z * s, (float)Math.Cos(half));
        }

        // Roll (about Z) first, then pitch (about X), then yaw (about Y).
        public static Quaternion RotationYawPitchRoll(float yaw, float pitch, float roll)
        {
            return RotationAxis(Vector3.UnitZ, roll) * RotationAxis(Vector3.UnitX, pitch) * RotationAxis(Vector3.UnitY, yaw);
        }

        // The rotation part of a matrix laid out for row vectors (see Matrix.RotationQuaternion).
        public static Quaternion RotationMatrix(Matrix matrix)
        {
            Quaternion q;
            float trace = matrix.M11 + matrix.M22 + matrix.M33;
            if (trace > 0f)
            {
                float s = (float)Math.Sqrt(trace + 1f) * 2f;
                q.W = 0.25f * s;
                q.X = (matrix.M23 - matrix.M32) / s;
                q.Y = (matrix.M31 - matrix.M13) / s;
                q.Z = (matrix.M12 - matrix.M21) / s;
            }
            else if (matrix.M11 >= matrix.M22 && matrix.M11 >= matrix.M33)
            {
                float s = (float)Math.Sqrt(1f + matrix.M11 - matrix.M22 - matrix.M33) * 2f;
                q.X = 0.25f * s;
                q.Y = (matrix.M12 + matrix.M21) / s;
                q.Z = (matrix.M13 + matrix.M31) / s;
                q.W = (matrix.M23 - matrix.M32) / s;
            }
            else if (matrix.M22 > matrix.M33)
            {
                float s = (float)Math.Sqrt(1f + matrix.M22 - matrix.M11 - matrix.M33) * 2f;
                q.X = (matrix.M21 + matrix.M12) / s;
                q.Y = 0.25f * s;
                q.Z = (matrix.M32 + matrix.M23) / s;
                q.W = (matrix.M31 - matrix.M13) / s;
            }
            else
            {
                float s = (float)Math.Sqrt(1f + matrix.M33 - matrix.M11 - matrix.M22) * 2f;
                q.X = (matrix.M31 + matrix.M13) / s;
                q.Y = (matrix.M32 + matrix.M23) / s;
                q.Z = 0.25f * s;
                q.W = (matrix.M12 - matrix.M21) / s;
            }
            return q;
        }

        public static float Dot(Quaternion left, Quaternion right)
        {
            return left.X * right.X + left.Y * right.Y + left.Z * right.Z + left.W * right.W;
        }

        // Spherical interpolation along the shorter arc.
        public static Quaternion Slerp(Quaternion start, Quaternion end, float amount)
        {
            float cos = Dot(start, end);
            float sign = 1f;
            if (cos < 0f)
            {
                cos = -cos;
                sign = -1f;
            }
            float a, b;
            if (cos > 0.999999f)
            {
                a = 1f - amount;
                b = amount * sign;
            }
            else
            {
                float theta = (float)Math.Acos(cos);
                float inv = 1f / (float)Math.Sin(theta);
                a = (float)Math.Sin((1f - amount) * theta) * inv;
                b = (float)Math.Sin(amount * theta) * inv * sign;
            }
            return new Quaternion(start.X * a + end.X * b, start.Y * a + end.Y * b, start.Z * a + end.Z * b, start.W * a + end.W * b);
        }

        // left first, then right: the Hamilton product right (x) left.
        public static Quaternion operator *(Quaternion left, Quaternion right)
        {
            return new Quaternion(
                right.W * left.X + left.W * right.X + (right.Y * left.Z - right.Z * left.Y),
                right.W * left.Y + left.W * right.Y + (right.Z * left.X - right.X * left.Z),
                right.W * left.Z + left.W * right.Z + (right.X * left.Y - right.Y * left.X),
                right.W * left.W - (right.X * left.X + right.Y * left.Y + right.Z * left.Z));
        }

        public static bool operator ==(Quaternion left, Quaternion right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Quaternion left, Quaternion right)
        {
            return !left.Equals(right);
        }

        public bool Equals(Quaternion other)
        {
            return X == other.X && Y == other.Y && Z == other.Z && W == other.W;
        }

        public override bool Equals(object obj)
        {
            return obj is Quaternion && Equals((Quaternion)obj);
        }

        public override int GetHashCode()
        {
            return X.GetHashCode() + Y.GetHashCode() + Z.GetHashCode() + W.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "X:{0} Y:{1} Z:{2} W:{3}", X, Y, Z, W);
        }
    }
}
