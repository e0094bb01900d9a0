using System;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;
using SDXLib;

namespace PmxViewForm
{
    /// <summary>
    /// 平行射影カメラの投影平面
    /// </summary>
    public enum PmxDrawOrthoCameraPlaneType
    {
        None,
        XY,
        YZ,
        XZ,
    }

    /// <summary>
    /// 原点の座標軸（X:赤 Y:緑 Z:青）
    /// </summary>
    class Axis : LineAxis
    {
        private float m_x = 10f;
        private float m_y = 10f;
        private float m_z = 10f;
        /// <summary>
        /// Starts true so the first Draw builds the geometry; each setter sets it again so the next
        /// Draw rebuilds.
        /// </summary>
        private bool m_update = true;

        public Axis(Device d) : base(d)
        {
            Enable = true;
        }

        public float LengthX { get { return m_x; } set { m_x = value; m_update = true; } }
        public float LengthY { get { return m_y; } set { m_y = value; m_update = true; } }
        /// <summary>
        /// LineAxisはZを反転して描くため、負の値で+Z方向になる
        /// </summary>
        public float LengthZ { get { return m_z; } set { m_z = value; m_update = true; } }

        /// <summary>
        /// 描画
        /// </summary>
        public void Draw(object sender, EventArgs e)
        {
            if (!Enable) return;
            if (m_update)
            {
                InitializeAxis(new Vector2(0, m_x), new Vector2(0, m_y), new Vector2(0, m_z));
                m_update = false;
            }
            DrawModel();
        }
    }

    /// <summary>
    /// 原点を中心とするグリッド平面
    /// </summary>
    class AxisPlane : PrimitiveLineModel
    {
        public enum PlaneType
        {
            XZ,
            XY,
            ZY,
        }

        private PlaneType m_region = PlaneType.XZ;
        private float m_planeSize = 50f;
        private float m_gridSize = 5f;
        private bool m_update = true;

        public AxisPlane(Device d) : base(d)
        {
            Enable = true;
        }

        /// <summary>
        /// 平面の向き
        /// </summary>
        public PlaneType PlaneRegion { get { return m_region; } set { if (m_region != value) { m_region = value; m_update = true; } } }
        /// <summary>
        /// 平面の半径（原点から端まで）
        /// </summary>
        public float PlaneSize { get { return m_planeSize; } set { m_planeSize = value; m_update = true; } }
        /// <summary>
        /// グリッド間隔
        /// </summary>
        public float GridSize { get { return m_gridSize; } set { m_gridSize = value; m_update = true; } }

        /// <summary>
        /// 描画
        /// </summary>
        public void Draw(object sender, EventArgs e)
        {
            if (!Enable) return;
            if (m_update)
            {
                CreatePlane();
                m_update = false;
            }
            DrawModel();
        }

        // 平面上の(u, v)を3D座標にする
        private Vector3 ToPos(float u, float v)
        {
            switch (m_region)
            {
                case PlaneType.XY: return new Vector3(u, v, 0);
                // ZY maps u to Z and v to Y; XZ and any other value take the default branch.
                case PlaneType.ZY: return new Vector3(0, v, u);
                default: return new Vector3(u, 0, v);
            }
        }

        private void CreatePlane()
        {
            Dispose();
            // Negative sizes act as their magnitude.
            float s = Math.Abs(m_planeSize);
            float g = Math.Abs(m_gridSize);
            // n lines lie on each side of the centre line. Size 50, grid 5 gives n = 10: 21 lines
            // each way, 42 lines, 84 vertices. The ratio is truncated, so grid 7 stops at 49,
            // short of the edge; a zero size or grid leaves only the two centre lines.
            int n = (g <= 0 || s <= 0) ? 0 : (int)(s / g);
            int col = Color.Gray.ToArgb();
            int lines = (n * 2 + 1) * 2;
            m_vertex = new CustomVertex.PositionColored[lines * 2];
            // 16-bit indices: the 4(2n+1) vertices fit only while n is at most 8191.
            m_index = new ushort[lines * 2];
            int k = 0;
            for (int i = -n; i <= n; i++)
            {
                float t = i * g;
                Vector3 a = ToPos(t, -s), b = ToPos(t, s);
                Vector3 c = ToPos(-s, t), d = ToPos(s, t);
                m_vertex[k] = new CustomVertex.PositionColored(a.X, a.Y, a.Z, col); m_index[k] = (ushort)k; k++;
                m_vertex[k] = new CustomVertex.PositionColored(b.X, b.Y, b.Z, col); m_index[k] = (ushort)k; k++;
                m_vertex[k] = new CustomVertex.PositionColored(c.X, c.Y, c.Z, col); m_index[k] = (ushort)k; k++;
                m_vertex[k] = new CustomVertex.PositionColored(d.X, d.Y, d.Z, col); m_index[k] = (ushort)k; k++;
            }
            CreateVertexBuffer();
            CreateIndexBuffer();
        }
    }
}
