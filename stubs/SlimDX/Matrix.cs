// Stands in for SlimDX.Matrix (SlimDX, the managed DirectX wrapper, can't be had here): real math,
// Direct3D's conventions: row vectors (v x M), translation in M41..M43, left-handed, A * B applies A first.
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace SlimDX
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct Matrix : IEquatable<Matrix>
    {
        public float M11;
        public float M12;
        public float M13;
        public float M14;
        public float M21;
        public float M22;
        public float M23;
        public float M24;
        public float M31;
        public float M32;
        public float M33;
        public float M34;
        public float M41;
        public float M42;
        public float M43;
        public float M44;

        public static Matrix Identity
        {
            get
            {
                Matrix m = new Matrix();
                m.M11 = 1f;
                m.M22 = 1f;
                m.M33 = 1f;
                m.M44 = 1f;
                return m;
            }
        }

        /// <summary>
        /// Private in this stub, while SlimDX makes Multiply public; outside this struct, multiply
        /// with the * operator instead.
        /// </summary>
        private static Matrix Multiply(Matrix left, Matrix right)
        {
            Matrix r;
            r.M11 = left.M11 * right.M11 + left.M12 * right.M21 + left.M13 * right.M31 + left.M14 * right.M41;
            r.M12 = left.M11 * right.M12 + left.M12 * right.M22 + left.M13 * right.M32 + left.M14 * right.M42;
            r.M13 = left.M11 * right.M13 + left.M12 * right.M23 + left.M13 * right.M33 + left.M14 * right.M43;
            r.M14 = left.M11 * right.M14 + left.M12 * right.M24 + left.M13 * right.M34 + left.M14 * right.M44;
            r.M21 = left.M21 * right.M11 + left.M22 * right.M21 + left.M23 * right.M31 + left.M24 * right.M41;
            r.M22 = left.M21 * right.M12 + left.M22 * right.M22 + left.M23 * right.M32 + left.M24 * right.M42;
            r.M23 = left.M21 * right.M13 + left.M22 * right.M23 + left.M23 * right.M33 + left.M24 * right.M43;
            r.M24 = left.M21 * right.M14 + left.M22 * right.M24 + left.M23 * right.M34 + left.M24 * right.M44;
            r.M31 = left.M31 * right.M11 + left.M32 * right.M21 + left.M33 * right.M31 + left.M34 * right.M41;
            r.M32 = left.M31 * right.M12 + left.M32 * right.M22 + left.M33 * right.M32 + left.M34 * right.M42;
            r.M33 = left.M31 * right.M13 + left.M32 * right.M23 + left.M33 * right.M33 + left.M34 * right.M43;
            r.M34 = left.M31 * right.M14 + left.M32 * right.M24 + left.M33 * right.M34 + left.M34 * right.M44;
            r.M41 = left.M41 * right.M11 + left.M42 * right.M21 + left.M43 * right.M31 + left.M44 * right.M41;
            r.M42 = left.M41 * right.M12 + left.M42 * right.M22 + left.M43 * right.M32 + left.M44 * right.M42;
            r.M43 = left.M41 * right.M13 + left.M42 * right.M23 + left.M43 * right.M33 + left.M44 * right.M43;
            r.M44 = left.M41 * right.M14 + left.M42 * right.M24 + left.M43 * right.M34 + left.M44 * right.M44;
            return r;
        }

        // Inverse by cofactors; a singular matrix gives a matrix of zeros.
        public static Matrix Invert(Matrix m)
        {
            float s0 = m.M11 * m.M22 - m.M21 * m.M12;
            float s1 = m.M11 * m.M23 - m.M21 * m.M13;
            float s2 = m.M11 * m.M24 - m.M21 * m.M14;
            float s3 = m.M12 * m.M23 - m.M22 * m.M13;
            float s4 = m.M12 * m.M24 - m.M22 * m.M14;
            float s5 = m.M13 * m.M24 - m.M23 * m.M14;
            float c5 = m.M33 * m.M44 - m.M43 * m.M34;
            float c4 = m.M32 * m.M44 - m.M42 * m.M34;
            float c3 = m.M32 * m.M43 - m.M42 * m.M33;
            float c2 = m.M31 * m.M44 - m.M41 * m.M34;
            float c1 = m.M31 * m.M43 - m.M41 * m.M33;
            float c0 = m.M31 * m.M42 - m.M41 * m.M32;
            float det = s0 * c5 - s1 * c4 + s2 * c3 + s3 * c2 - s4 * c1 + s5 * c0;
            Matrix r = new Matrix();
            if (det == 0f)
            {
                return r;
            }
            float inv = 1f / det;
            r.M11 = (m.M22 * c5 - m.M23 * c4 + m.M24 * c3) * inv;
            r.M12 = (-m.M12 * c5 + m.M13 * c4 - m.M14 * c3) * inv;
            r.M13 = (m.M42 * s5 - m.M43 * s4 + m.M44 * s3) * inv;
            r.M14 = (-m.M32 * s5 + m.M33 * s4 - m.M34 * s3) * inv;
            r.M21 = (-m.M21 * c5 + m.M23 * c2 - m.M24 * c1) * inv;
            r.M22 = (m.M11 * c5 - m.M13 * c2 + m.M14 * c1) * inv;
            r.M23 = (-m.M41 * s5 + m.M43 * s2 - m.M44 * s1) * inv;
            r.M24 = (m.M31 * s5 - m.M33 * s2 + m.M34 * s1) * inv;
            r.M31 = (m.M21 * c4 - m.M22 * c2 + m.M24 * c0) * inv;
            r.M32 = (-m.M11 * c4 + m.M12 * c2 - m.M14 * c0) * inv;
            r.M33 = (m.M41 * s4 - m.M42 * s2 + m.M44 * s0) * inv;
            r.M34 = (-m.M31 * s4 + m.M32 * s2 - m.M34 * s0) * inv;
            r.M41 = (-m.M21 * c3 + m.M22 * c1 - m.M23 * c0) * inv;
            r.M42 = (m.M11 * c3 - m.M12 * c1 + m.M13 * c0) * inv;
            r.M43 = (-m.M41 * s3 + m.M42 * s1 - m.M43 * s0) * inv;
            r.M44 = (m.M31 * s3 - m.M32 * s1 + m.M33 * s0) * inv;
            return r;
        }

        public static Matrix Transpose(Matrix m)
        {
            Matrix r;
            r.M11 = m.M11;
            r.M12 = m.M21;
            r.M13 = m.M31;
            r.M14 = m.M41;
            r.M21 = m.M12;
            r.M22 = m.M22;
            r.M23 = m.M32;
            r.M24 = m.M42;
            r.M31 = m.M13;
            r.M32 = m.M23;
            r.M33 = m.M33;
            r.M34 = m.M43;
            r.M41 = m.M14;
            r.M42 = m.M24;
            r.M43 = m.M34;
            r.M44 = m.M44;
            return r;
        }

        // Left-handed view: looking from eye along +Z towards target.
        public static Matrix LookAtLH(Vector3 eye, Vector3 target, Vector3 up)
        {
            Vector3 zaxis = Vector3.Normalize(target - eye);
            Vector3 xaxis = Vector3.Normalize(Vector3.Cross(up, zaxis));
            Vector3 yaxis = Vector3.Cross(zaxis, xaxis);
            Matrix m = Identity;
            m.M11 = xaxis.X;
            m.M21 = xaxis.Y;
            m.M31 = xaxis.Z;
            m.M12 = yaxis.X;
            m.M22 = yaxis.Y;
            m.M32 = yaxis.Z;
            m.M13 = zaxis.X;
            m.M23 = zaxis.Y;
            m.M33 = zaxis.Z;
            m.M41 = -Vector3.Dot(xaxis, eye);
            m.M42 = -Vector3.Dot(yaxis, eye);
            m.M43 = -Vector3.Dot(zaxis, eye);
            return m;
        }

        // Left-handed perspective: depth 0 at znear, 1 at zfar.
        public static Matrix PerspectiveFovLH(float fov, float aspect, float znear, float zfar)
        {
            float yScale = 1f / (float)Math.Tan(fov * 0.5f);
            Matrix m = new Matrix();
            m.M11 = yScale / aspect;
            m.M22 = yScale;
            m.M33 = zfar / (zfar - znear);
            m.M34 = 1f;
            m.M43 = -znear * zfar / (zfar - znear);
            return m;
        }

        // Left-handed orthographic: depth 0 at znear, 1 at zfar.
        public static Matrix OrthoLH(float width, float height, float znear, float zfar)
        {
            Matrix m = Identity;
            m.M11 = 2f / width;
            m.M22 = 2f / height;
            m.M33 = 1f / (zfar - znear);
            m.M43 = znear / (znear - zfar);
            return m;
        }

        public static Matrix Translation(float x, float y, float z)
        {
            Matrix m = Identity;
            m.M41 = x;
            m.M42 = y;
            m.M43 = z;
            return m;
        }

        public static Matrix Translation(Vector3 amount)
        {
            return Translation(amount.X, amount.Y, amount.Z);
        }

        public static Matrix Scaling(float x, float y, float z)
        {
            Matrix m = Identity;
            m.M11 = x;
            m.M22 = y;
            m.M33 = z;
            return m;
        }

        public static Matrix Scaling(Vector3 scale)
        {
            return Scaling(scale.X, scale.Y, scale.Z);
        }

        public static Matrix RotationX(float angle)
        {
            float c = (float)Math.Cos(angle);
            float s = (float)Math.Sin(angle);
            Matrix m = Identity;
            m.M22 = c;
            m.M23 = s;
            m.M32 = -s;
            m.M33 = c;
            return m;
        }

        public static Matrix RotationY(float angle)
        {
            float c = (float)Math.Cos(angle);
            float s = (float)Math.Sin(angle);
            Matrix m = Identity;
            m.M11 = c;
            m.M13 = -s;
            m.M31 = s;
            m.M33 = c;
            return m;
        }

        public static Matrix RotationZ(float angle)
        {
            float c = (float)Math.Cos(angle);
            float s = (float)Math.Sin(angle);
            Matrix m = Identity;
            m.M11 = c;
            m.M12 = s;
            m.M21 = -s;
            m.M22 = c;
            return m;
        }

        public static Matrix RotationAxis(Vector3 axis, float angle)
        {
            Vector3 n = Vector3.Normalize(axis);
            float c = (float)Math.Cos(angle);
            float s = (float)Math.Sin(angle);
            float t = 1f - c;
            Matrix m = Identity;
            m.M11 = t * n.X * n.X + c;
            m.M12 = t * n.X * n.Y + s * n.Z;
            m.M13 = t * n.X * n.Z - s * n.Y;
            m.M21 = t * n.X * n.Y - s * n.Z;
            m.M22 = t * n.Y * n.Y + c;
            m.M23 = t * n.Y * n.Z + s * n.X;
            m.M31 = t * n.X * n.Z + s * n.Y;
            m.M32 = t * n.Y * n.Z - s * n.X;
            m.M33 = t * n.Z * n.Z + c;
            return m;
        }

        public static Matrix RotationQuaternion(Quaternion rotation)
        {
            float xx = rotation.X * rotation.X;
            float yy = rotation.Y * rotation.Y;
            float zz = rotation.Z * rotation.Z;
            float xy = rotation.X * rotation.Y;
            float zw = rotation.Z * rotation.W;
            float zx = rotation.Z * rotation.X;
            float yw = rotation.Y * rotation.W;
            float yz = rotation.Y * rotation.Z;
            float xw = rotation.X * rotation.W;
            Matrix m = Identity;
            m.M11 = 1f - 2f * (yy + zz);
            m.M12 = 2f * (xy + zw);
            m.M13 = 2f * (zx - yw);
            m.M21 = 2f * (xy - zw);
            m.M22 = 1f - 2f * (zz + xx);
            m.M23 = 2f * (yz + xw);
            m.M31 = 2f * (zx + yw);
            m.M32 = 2f * (yz - xw);
            m.M33 = 1f - 2f * (yy + xx);
            return m;
        }

        // Roll (about Z) first, then pitch (about X), then yaw (about Y).
        public static Matrix RotationYawPitchRoll(float yaw, float pitch, float roll)
        {
            return RotationQuaternion(Quaternion.RotationYawPitchRoll(yaw, pitch, roll));
        }

        public static Matrix operator *(Matrix left, Matrix right)
        {
            return Multiply(left, right);
        }

        public static bool operator ==(Matrix left, Matrix right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Matrix left, Matrix right)
        {
            return !left.Equals(right);
        }

        public bool Equals(Matrix other)
        {
            return M11 == other.M11 && M12 == other.M12 && M13 == other.M13 && M14 == other.M14
                && M21 == other.M21 && M22 == other.M22 && M23 == other.M23 && M24 == other.M24
                && M31 == other.M31 && M32 == other.M32 && M33 == other.M33 && M34 == other.M34
                && M41 == other.M41 && M42 == other.M42 && M43 == other.M43 && M44 == other.M44;
        }

        public override bool Equals(object obj)
        {
            return obj is Matrix && Equals((Matrix)obj);
        }

        public override int GetHashCode()
        {
            return M11.GetHashCode() + M12.GetHashCode() + M13.GetHashCode() + M14.GetHashCode()
                + M21.GetHashCode() + M22.GetHashCode() + M23.GetHashCode() + M24.GetHashCode()
                + M31.GetHashCode() + M32.GetHashCode() + M33.GetHashCode() + M34.GetHashCode()
                + M41.GetHashCode() + M42.GetHashCode() + M43.GetHashCode() + M44.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "[M11:{0} M12:{1} M13:{2} M14:{3}] [M21:{4} M22:{5} M23:{6} M24:{7}] [M31:{8} M32:{9} M33:{10} M34:{11}] [M41:{12} M42:{13} M43:{14} M44:{15}]",
                M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44);
        }
    }
}
