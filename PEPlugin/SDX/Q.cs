using System;

using SlimDX;

using PEPlugin.Pmd;

namespace PEPlugin.SDX
{
    /// <summary>
    /// SlimDX.Quaternion を参照型で扱うクラス。オイラー角は Y(ヨー)・X(ピッチ)・Z(ロール) の順で扱う。
    /// </summary>
    public sealed class Q : PEPlugin.Pmd.IPEQuaternion, ICloneable
    {
        private Quaternion m_q;

        /// <summary>
        /// 単位クォータニオン（回転なし）で初期化します。
        /// </summary>
        public Q()
        {
            m_q = Quaternion.Identity;
        }

        public Q(float x, float y, float z, float w)
        {
            m_q = new Quaternion(x, y, z, w);
        }

        public Q(Q q)
        {
            // Quaternion is a struct, so the new Q does not share state with q.
            m_q = q.m_q;
        }

        public Q(PEPlugin.Pmd.IPEQuaternion q)
        {
            m_q = new Quaternion(q.X, q.Y, q.Z, q.W);
        }

        public Q(SlimDX.Quaternion q)
        {
            m_q = q;
        }

        /// <summary>
        /// 角度(度)のオイラー角から作ります。
        /// </summary>
        public Q(V3 deg)
        {
            FromDeg(deg);
        }

        public SlimDX.Quaternion ToQuaternion()
        {
            return m_q;
        }

        /// <summary>
        /// X, Y, Z, W をそのまま V4 から設定します。
        /// </summary>
        public void FromV4(V4 v)
        {
            m_q = new Quaternion(v.X, v.Y, v.Z, v.W);
        }

        /// <summary>
        /// X, Y, Z, W をそのまま V4 にして返します。
        /// </summary>
        public V4 ToV4()
        {
            return new V4(m_q.X, m_q.Y, m_q.Z, m_q.W);
        }

        /// <summary>
        /// 度→ラジアン
        /// </summary>
        public static float D2R(float deg)
        {
            // For example, 180 becomes π.
            return deg * (float)(Math.PI / 180.0);
        }

        /// <summary>
        /// ラジアン→度
        /// </summary>
        public static float R2D(float rad)
        {
            return rad * (float)(180.0 / Math.PI);
        }

        /// <summary>
        /// オイラー角(ラジアン)を設定します。
        /// </summary>
        public void FromRad(V3 rad)
        {
            // SlimDX takes yaw, pitch, roll in that order, so Y is yaw, X is pitch and Z is roll.
            m_q = Quaternion.RotationYawPitchRoll(rad.Y, rad.X, rad.Z);
        }

        /// <summary>
        /// オイラー角(度)を設定します。
        /// </summary>
        public void FromDeg(V3 deg)
        {
            m_q = Quaternion.RotationYawPitchRoll(D2R(deg.Y), D2R(deg.X), D2R(deg.Z));
        }

        /// <summary>
        /// オイラー角(ラジアン)を返します。FromRad の逆。
        /// </summary>
        public V3 ToRad()
        {
            // RotationYawPitchRoll の回転行列は Rz * Rx * Ry なので、
            // M32 = -sin(x), M31 = cos(x)sin(y), M33 = cos(x)cos(y), M12 = sin(z)cos(x), M22 = cos(z)cos(x)
            Matrix m = Matrix.RotationQuaternion(m_q);
            // Rounding can push |M32| slightly past 1, and Asin would then return NaN.
            float sx = -m.M32;
            if (sx > 1.0f) sx = 1.0f;
            if (sx < -1.0f) sx = -1.0f;
            // x stays within ±90°. Near ±90°, cos(x) is about 0, so both atan2 pairs go to 0 and
            // the split between y and z becomes arbitrary.
            float x = (float)Math.Asin(sx);
            float y = (float)Math.Atan2(m.M31, m.M33);
            float z = (float)Math.Atan2(m.M12, m.M22);
            return new V3(x, y, z);
        }

        /// <summary>
        /// オイラー角(度)を返します。
        /// </summary>
        public V3 ToDeg()
        {
            V3 r = ToRad();
            return new V3(R2D(r.X), R2D(r.Y), R2D(r.Z));
        }

        /// <summary>
        /// 基準方向 baseDir を dir へ向ける回転を設定します。
        /// </summary>
        public void FromMonoDirection(Vector3 dir, Vector3 baseDir)
        {
            m_q = MonoDirection(dir, baseDir);
        }

        static Quaternion MonoDirection(Vector3 dir, Vector3 baseDir)
        {
            Vector3 d = Vector3.Normalize(dir);
            Vector3 b = Vector3.Normalize(baseDir);
            float dot = Vector3.Dot(b, d);
            // The clamp keeps Acos from returning NaN when rounding puts dot just outside ±1.
            if (dot > 1.0f) dot = 1.0f;
            if (dot < -1.0f) dot = -1.0f;
            Vector3 axis = Vector3.Cross(b, d);
            // Parallel vectors give a near-zero cross product. Same direction means no rotation.
            // Opposite direction needs any perpendicular axis, turned by Acos(-1)=π.
            if (axis.LengthSquared() < 1e-12f)
            {
                if (dot > 0.0f)
                {
                    return Quaternion.Identity;
                }
                // 逆向き: 基準方向に垂直な軸で半回転
                axis = Vector3.Cross(b, Vector3.UnitX);
                if (axis.LengthSquared() < 1e-12f)
                {
                    // If b lies along X, its cross product with X is zero, so Y is used instead.
                    axis = Vector3.Cross(b, Vector3.UnitY);
                }
            }
            axis.Normalize();
            return Quaternion.RotationAxis(axis, (float)Math.Acos(dot));
        }

        /// <summary>
        /// 基準の前方 baseFront・上方 baseUp を、前方 front・上方 up へ向ける回転を返します。
        /// </summary>
        public static Q Dir(Vector3 front, Vector3 up, Vector3 baseFront, Vector3 baseUp)
        {
            // 正規直交なので逆行列は転置。行ベクトルの基準軸 * R = 目標軸
            Matrix r = Basis(baseFront, baseUp, true) * Basis(front, up, false);
            Quaternion q = Quaternion.RotationMatrix(r);
            // Normalizing removes drift left by the matrix conversion.
            q.Normalize();
            return new Q(q);
        }

        // 行に (右, 上, 前) を並べた正規直交基底（transpose なら列に並べる）
        static Matrix Basis(Vector3 front, Vector3 up, bool transpose)
        {
            Vector3 f = Vector3.Normalize(front);
            // up only needs to be non-parallel to front; u is rebuilt so all three axes are
            // orthonormal. If up is parallel to front, the cross product is zero.
            Vector3 r = Vector3.Normalize(Vector3.Cross(up, f));
            Vector3 u = Vector3.Cross(f, r);
            Matrix m = Matrix.Identity;
            m.M11 = r.X; m.M12 = r.Y; m.M13 = r.Z;
            m.M21 = u.X; m.M22 = u.Y; m.M23 = u.Z;
            m.M31 = f.X; m.M32 = f.Y; m.M33 = f.Z;
            if (transpose)
            {
                // All nine entries are written again, replacing the row layout above.
                m.M11 = r.X; m.M21 = r.Y; m.M31 = r.Z;
                m.M12 = u.X; m.M22 = u.Y; m.M32 = u.Z;
                m.M13 = f.X; m.M23 = f.Y; m.M33 = f.Z;
            }
            return m;
        }

        public static implicit operator SlimDX.Quaternion(Q q)
        {
            return q.ToQuaternion();
        }

        public static implicit operator Q(SlimDX.Quaternion q)
        {
            return new Q(q);
        }

        /// <summary>
        /// q1 の回転の後に q2 の回転を行うクォータニオンを返します。
        /// </summary>
        public static Q operator *(Q q1, Q q2)
        {
            return new Q(q1.m_q * q2.m_q);
        }

        public float X
        {
            get { return m_q.X; }
            // Setting one component does not renormalize the quaternion.
            set { m_q.X = value; }
        }

        public float Y
        {
            get { return m_q.Y; }
            set { m_q.Y = value; }
        }

        public float Z
        {
            get { return m_q.Z; }
            set { m_q.Z = value; }
        }

        public float W
        {
            get { return m_q.W; }
            set { m_q.W = value; }
        }

        object ICloneable.Clone()
        {
            return new Q(this);
        }

        public Q Clone()
        {
            return new Q(this);
        }
    }

    /// <summary>
    /// SlimDX.Matrix を参照型で扱うクラス。
    /// </summary>
    public sealed class M : ICloneable
    {
        private Matrix m_m;

        public M()
        {
            m_m = Matrix.Identity;
        }

        public M(M m)
        {
            m_m = m.m_m;
        }

        public M(SlimDX.Matrix m)
        {
            m_m = m;
        }

        public SlimDX.Matrix ToMatrix()
        {
            return m_m;
        }

        /// <summary>
        /// 回転部分（左上 3x3）だけを取り出した行列を返します。平行移動は 0 になります。
        /// </summary>
        public static Matrix SubRotate(Matrix m)
        {
            Matrix r = m;
            // Translation and the fourth column are cleared. Any scale in the upper 3×3 is kept.
            r.M14 = 0.0f; r.M24 = 0.0f; r.M34 = 0.0f;
            r.M41 = 0.0f; r.M42 = 0.0f; r.M43 = 0.0f;
            r.M44 = 1.0f;
            return r;
        }

        public static void SubRotate(ref Matrix m, out Matrix r)
        {
            r = SubRotate(m);
        }

        public static implicit operator SlimDX.Matrix(M m)
        {
            return m.ToMatrix();
        }

        public static implicit operator M(SlimDX.Matrix m)
        {
            return new M(m);
        }

        object ICloneable.Clone()
        {
            return new M(this);
        }

        public M Clone()
        {
            return new M(this);
        }
    }
}
