using System;
using System.Linq;

using SlimDX;

namespace PmxEditor
{
    /// <summary>
    /// 箱の注目点: 制御点 0～3 が底面、4～7 が上面 (同じ回り順)
    /// </summary>
    internal class CubeAnchor : Anchor
    {
        /// <summary>
        /// 描画用の面 (制御点番号、1面3つ・12面)
        /// </summary>
        public static readonly int[] Faces = new int[]
        {
            0, 2, 1, 0, 3, 2,   // 底面
            4, 5, 6, 4, 6, 7,   // 上面
            0, 1, 5, 0, 5, 4,
            1, 2, 6, 1, 6, 5,
            2, 3, 7, 2, 7, 6,
            3, 0, 4, 3, 4, 7,
        };

        public override AnchorShape Shape { get { return AnchorShape.Cube; } }

        public CubeAnchor(PmxS pmx) : base(pmx)
        {
            // The default box has its axis along +Y from the origin with half-width 0.5, giving a
            // unit cube with y from 0 to 1 and x and z from -0.5 to 0.5.
            Position = GetPosFromAxis(Vector3.UnitY, Vector3.Zero, 0.5f);
            PositionSelected = new bool[8];
            PositionEnable = Enumerable.Repeat(true, 8).ToArray();
        }

        public CubeAnchor(CubeAnchor ac) : base(ac) { }

        public override Anchor Clone()
        {
            return new CubeAnchor(this);
        }

        /// <summary>
        /// p1 から p1 + axis までを軸とし、軸からの幅 r の箱の8点
        /// </summary>
        public static Vector3[] GetPosFromAxis(Vector3 axis, Vector3 p1, float r)
        {
            // A near-zero axis falls back to +Y so Normalize has something to work on, but p2
            // still equals p1, so the box is flat.
            Vector3 n = (axis.Length() > 1e-6f) ? Vector3.Normalize(axis) : Vector3.UnitY;
            // The reference vector must not be nearly parallel to n or the cross product nearly
            // vanishes, so X is used once n is within about 26 degrees of Z.
            Vector3 refv = (Math.Abs(Vector3.Dot(n, Vector3.UnitZ)) < 0.9f) ? Vector3.UnitZ : Vector3.UnitX;
            // u and w are perpendicular to n and to each other, each of length r, so each side is
            // 2r (r = 0.5 gives 1).
            Vector3 u = Vector3.Normalize(Vector3.Cross(n, refv)) * r;
            Vector3 w = Vector3.Normalize(Vector3.Cross(n, u)) * r;
            Vector3 p2 = p1 + axis;
            // Both rings list -u-w, +u-w, +u+w, -u+w in the same order, which the Faces index
            // table relies on.
            return new Vector3[]
            {
                p1 - u - w, p1 + u - w, p1 + u + w, p1 - u + w,
                p2 - u - w, p2 + u - w, p2 + u + w, p2 - u + w,
            };
        }

        public override bool SetRegion(Vector3[] pos, bool bkup = true)
        {
            // This overload leaves the enable flags unchanged.
            return SetRegion(pos, null, bkup);
        }

        /// <summary>
        /// 8点を設定する
        /// </summary>
        /// <param name="enable">各点の有効/無効 (null は変えない)</param>
        public bool SetRegion(Vector3[] pos, bool[] enable, bool bkup)
        {
            // Fewer than 8 points are rejected with nothing changed, and points past the eighth
            // are dropped.
            if (pos == null || pos.Length < 8) return false;
            Position = pos.Take(8).ToArray();
            // An enable array shorter than 8 is ignored, and the positions are still applied.
            if (enable != null && enable.Length >= 8) PositionEnable = enable.Take(8).ToArray();
            UpdatePosition();
            return true;
        }

        public override bool IsContain(Vector3 p)
        {
            // The centroid serves as the inside reference, so the test assumes the eight points
            // form a convex box.
            Vector3 center = Vector3.Zero;
            foreach (var v in Position) center += v;
            center /= Position.Length;
            // 各面の平面の内側にあるか (三角形ごとに判定)
            for (int f = 0; f < Faces.Length; f += 3)
            {
                Vector3 a = Position[Faces[f]], b = Position[Faces[f + 1]], c = Position[Faces[f + 2]];
                Vector3 n = Vector3.Cross(b - a, c - a);
                // Triangles collapsed by coincident points are skipped so they cannot reject every
                // point.
                if (n.LengthSquared() < 1e-12f) continue;
                float side = Vector3.Dot(center - a, n);
                // Opposite signs mean p is across this plane from the centroid, and a point
                // exactly on a plane counts as inside.
                if (side * Vector3.Dot(p - a, n) < 0f) return false;
            }
            return true;
        }

        public override Vector3 GetGuideOriginPos()
        {
            return (Position[0] + Position[1] + Position[2] + Position[3]) * 0.25f;
        }
    }

    /// <summary>
    /// 半径を持つ注目点の共通部分 (制御点 0 と 1 が軸)
    /// </summary>
    internal abstract class RAnchor : Anchor, IRAnchor
    {
        protected float m_r = 1f;

        public float R { get { return m_r; } }

        public float R2 { get { return m_r * m_r; } }

        public bool FixR { get; set; }

        public void SetR(float r)
        {
            // Negative radii clamp to 0.
            m_r = Math.Max(r, 0f);
        }

        protected RAnchor(PmxS pmx, int count) : base(pmx)
        {
            Position = new Vector3[count];
            // Only the last point starts at +Y, so with three points both axis ends start at the
            // origin and the axis has zero length until set.
            Position[count - 1] = Vector3.UnitY;
            PositionSelected = new bool[count];
            PositionEnable = Enumerable.Repeat(true, count).ToArray();
        }

        protected RAnchor(RAnchor ac) : base(ac)
        {
            m_r = ac.m_r;
            FixR = ac.FixR;
        }

        public override bool SetRegion(Vector3[] pos, bool bkup = true)
        {
            // The point count is fixed at construction, so shorter input is rejected and extra
            // points are dropped.
            if (pos == null || pos.Length < Position.Length) return false;
            Position = pos.Take(Position.Length).ToArray();
            UpdatePosition();
            return true;
        }

        public override Vector3 GetGuideOriginPos()
        {
            return Position[0];
        }

        // 軸(制御点 0→1)への射影位置 (0～1 に制限しない)
        protected float AxisParam(Vector3 p)
        {
            Vector3 d = Position[1] - Position[0];
            float len2 = d.LengthSquared();
            // A zero-length axis maps every point to 0. Example: axis (0,0,0) to (0,2,0) and
            // p=(1,1,0) give 2/4 = 0.5.
            return (len2 > 0) ? Vector3.Dot(p - Position[0], d) / len2 : 0f;
        }

        // 軸の線分までの距離
        protected float SegmentDistance(Vector3 p)
        {
            // Clamping to 0..1 gives the distance to the nearest point of the segment, not of the
            // infinite line.
            float t = Math.Min(Math.Max(AxisParam(p), 0f), 1f);
            return Vector3.Distance(p, Position[0] + (Position[1] - Position[0]) * t);
        }
    }

    /// <summary>
    /// 球の注目点: 制御点 0 が中心、1 は向き
    /// </summary>
    internal class SphereAnchor : RAnchor
    {
        public override AnchorShape Shape { get { return AnchorShape.Sphere; } }

        public SphereAnchor(PmxS pmx) : base(pmx, 2) { }

        public SphereAnchor(SphereAnchor ac) : base(ac) { }

        public override Anchor Clone()
        {
            return new SphereAnchor(this);
        }

        public override bool IsContain(Vector3 p)
        {
            return Vector3.Distance(p, Position[0]) <= m_r;
        }

        /// <summary>
        /// 中心で1、表面で0
        /// </summary>
        public override float CalcWeightGuideValue(Vector3 pos)
        {
            // -1 marks a zero radius, which differs from 0 on or outside the surface. Example: r=2
            // at distance 0.5 gives 0.75.
            if (m_r <= 0f) return -1f;
            return Math.Max(0f, 1f - Vector3.Distance(pos, Position[0]) / m_r);
        }
    }

    /// <summary>
    /// 円柱の注目点: 制御点 0→1 が軸
    /// </summary>
    internal class CylinderAnchor : RAnchor
    {
        public override AnchorShape Shape { get { return AnchorShape.Cylinder; } }

        public CylinderAnchor(PmxS pmx) : base(pmx, 3) { }

        public CylinderAnchor(CylinderAnchor ac) : base(ac) { }

        public override Anchor Clone()
        {
            return new CylinderAnchor(this);
        }

        public override bool IsContain(Vector3 p)
        {
            float t = AxisParam(p);
            // Points past either end plane are outside. With a zero-length axis t is always 0, so
            // the test becomes a sphere around point 0.
            if (t < 0f || 1f < t) return false;
            Vector3 onAxis = Position[0] + (Position[1] - Position[0]) * t;
            return Vector3.Distance(p, onAxis) <= m_r;
        }

        /// <summary>
        /// 軸の始点側で1、終点側で0
        /// </summary>
        public override float CalcWeightGuideValue(Vector3 pos)
        {
            // The radius plays no part, and values clamp to 0..1. Example: t=0.25 gives 0.75.
            return 1f - Math.Min(Math.Max(AxisParam(pos), 0f), 1f);
        }
    }

    /// <summary>
    /// カプセルの注目点: 制御点 0→1 が軸、両端は半球
    /// </summary>
    internal class CapsuleAnchor : RAnchor
    {
        public override AnchorShape Shape { get { return AnchorShape.Capsule; } }

        public CapsuleAnchor(PmxS pmx) : base(pmx, 3) { }

        public CapsuleAnchor(CapsuleAnchor ac) : base(ac) { }

        public override Anchor Clone()
        {
            return new CapsuleAnchor(this);
        }

        public override bool IsContain(Vector3 p)
        {
            // Measuring to the segment rounds both ends into hemispheres of radius m_r.
            return SegmentDistance(p) <= m_r;
        }

        /// <summary>
        /// 軸の始点側で1、終点側で0
        /// </summary>
        public override float CalcWeightGuideValue(Vector3 pos)
        {
            return 1f - Math.Min(Math.Max(AxisParam(pos), 0f), 1f);
        }
    }
}
