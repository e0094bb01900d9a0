using System;
using System.Drawing;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// 幾何計算の補助
    /// Matrices are row-vector (v * M) as in SlimDX. Euler angles are radians; ZXY is the
    /// inverse of Matrix.RotationYawPitchRoll(y, x, z) (Z first, then X, then Y), XYZ that of
    /// RotationX(x) * RotationY(y) * RotationZ(z) (X first).
    /// </summary>
    internal static class CMath
    {
        /// <summary>
        /// 面の法線（a→b, a→cの外積、正規化）
        /// </summary>
        public static Vector3 GetFaceNormal(Vector3 a, Vector3 b, Vector3 c)
        {
            // The order a, b, c sets the side the normal faces; swapping b and c flips it.
            Vector3 n = Vector3.Cross(b - a, c - a);
            // Collinear points give a zero cross product, which is returned as it is because
            // normalizing it would give NaN.
            if (n.LengthSquared() > 0) n.Normalize();
            return n;
        }

        /// <summary>
        /// 射影後の座標からスクリーン座標への行列（原点左上、Yは下向き）
        /// </summary>
        public static Matrix CreateViewportMatrix(float width, float height)
        {
            Matrix m = Matrix.Identity;
            // Maps x from -1..1 to 0..width and y from 1..-1 to 0..height. With width 800, x = -1
            // gives 0 and x = 1 gives 800.
            m.M11 = width * 0.5f;
            m.M22 = -height * 0.5f;
            m.M41 = width * 0.5f;
            m.M42 = height * 0.5f;
            return m;
        }

        /// <summary>
        /// 半直線と三角形の交差（Möller–Trumbore）
        /// </summary>
        /// <returns>(距離t, 重心座標u, v)。交差しなければXが-1</returns>
        public static Vector3 GetTriangleIntersect(Vector3 org, Vector3 dir, Vector3 v0, Vector3 v1, Vector3 v2)
        {
            var miss = new Vector3(-1, 0, 0);
            Vector3 e1 = v1 - v0;
            Vector3 e2 = v2 - v0;
            Vector3 p = Vector3.Cross(dir, e2);
            float det = Vector3.Dot(e1, p);
            // A determinant near zero means the ray runs parallel to the triangle's plane.
            if (Math.Abs(det) < 1e-10f) return miss;
            float inv = 1.0f / det;
            Vector3 s = org - v0;
            float u = Vector3.Dot(s, p) * inv;
            // u and v are barycentric; the point is inside only when u >= 0, v >= 0 and u + v <=
            // 1.
            if (u < 0 || u > 1) return miss;
            Vector3 q = Vector3.Cross(s, e1);
            float v = Vector3.Dot(dir, q) * inv;
            if (v < 0 || u + v > 1) return miss;
            float t = Vector3.Dot(e2, q) * inv;
            // Hits behind the origin are dropped. t is in lengths of dir, so it is a distance only
            // when dir is normalized.
            if (t < 0) return miss;
            return new Vector3(t, u, v);
        }

        /// <summary>
        /// スクリーン位置が円内にあるか（dは中心からの距離の2乗）
        /// </summary>
        public static bool InArcPosition(Vector3 p, float x, float y, float rr, out float d)
        {
            float dx = p.X - x, dy = p.Y - y;
            d = dx * dx + dy * dy;
            // rr is the squared radius, so no square root is needed: radius 5 means rr = 25.
            return d <= rr;
        }

        /// <summary>
        /// スクリーン位置が矩形内にあるか
        /// </summary>
        public static bool InBoxPosition(Vector3 p, Rectangle r)
        {
            // Right and Bottom are exclusive, as in Rectangle itself.
            return r.Left <= p.X && p.X < r.Right && r.Top <= p.Y && p.Y < r.Bottom;
        }

        /// <summary>
        /// 回転行列をZXY順のオイラー角にする（RotationYawPitchRoll(y, x, z)の逆）
        /// </summary>
        public static Vector3 MatrixToEuler_ZXY(ref Matrix m)
        {
            // -M32 is sin x for this order. It is clamped because rounding can push it just past
            // ±1, where Asin gives NaN.
            float sx = Math.Max(-1f, Math.Min(1f, -m.M32));
            float x = (float)Math.Asin(sx);
            float y, z;
            // Near ±90° about X, y and z cannot be told apart, so z is set to 0 and the whole turn
            // goes into y.
            if (Math.Abs(sx) < 0.99999f)
            {
                y = (float)Math.Atan2(m.M31, m.M33);
                z = (float)Math.Atan2(m.M12, m.M22);
            }
            else
            {
                y = (float)Math.Atan2(-m.M13, m.M11);
                z = 0;
            }
            return new Vector3(x, y, z);
        }

        /// <summary>
        /// 回転行列をXYZ順のオイラー角にする（RotationX * RotationY * RotationZ の逆）
        /// </summary>
        public static Vector3 MatrixToEuler_XYZ(ref Matrix m)
        {
            // -M13 is sin y for this order, clamped for the same reason as in the ZXY case.
            float sy = Math.Max(-1f, Math.Min(1f, -m.M13));
            float y = (float)Math.Asin(sy);
            float x, z;
            // Near ±90° about Y, z is set to 0 and the turn goes into x.
            if (Math.Abs(sy) < 0.99999f)
            {
                x = (float)Math.Atan2(m.M23, m.M33);
                z = (float)Math.Atan2(m.M12, m.M11);
            }
            else
            {
                x = (float)Math.Atan2(-m.M32, m.M22);
                z = 0;
            }
            return new Vector3(x, y, z);
        }
    }
}
