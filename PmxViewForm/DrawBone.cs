using System;
using System.Collections.Generic;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;
using PmxLib;
using PmxEditor;
using SDXLib;

namespace PmxViewForm
{
    /// <summary>
    /// ボーンを「位置の点＋表示先への線」で描く。選択はスクリーンへ射影した位置で行う
    /// </summary>
    class DrawBone : DrawOption, IDisposable
    {
        /// <summary>
        /// 点の大きさ（ピクセル）。クリック判定の半径にも使う
        /// </summary>
        public float PointSize = 7f;

        /// <summary>
        /// Colour precedence is fixed in GetBoneColor: selected first, then hidden, then IK, then
        /// this default.
        /// </summary>
        public Color BoneColor = Color.Blue;
        public Color IKColor = Color.Orange;
        public Color UnVisibleColor = Color.Gray;
        public Color SelectedColor = Color.Red;

        /// <summary>
        /// Holds the selection as given, duplicates included; m_selectedTable holds each index once
        /// for constant-time lookups during drawing.
        /// </summary>
        private int[] m_selectedIndex = new int[0];
        private Dictionary<int, int> m_selectedTable = new Dictionary<int, int>();

        /// <summary>
        /// 選択中のボーン
        /// </summary>
        public int[] SelectedIndices
        {
            get { return m_selectedIndex; }
            set { SetSelectedBone(value); }
        }
        /// <summary>
        /// 非表示ボーンも描画・選択するか
        /// </summary>
        public bool ShowUnVisibleBone { get; set; }
        /// <summary>
        /// 変形で登録されたボーン（モーション更新から除くものなど）
        /// </summary>
        public Dictionary<int, int> TransformedIndexTable { get; private set; }

        public DrawBone(D3DManager manager)
            : base(manager)
        {
            ShowUnVisibleBone = false;
            TransformedIndexTable = new Dictionary<int, int>();
        }

        public override void SetPMX(PmxS pmx)
        {
            base.SetPMX(pmx);
            // Indices beyond the new bone count are dropped from the selection.
            var sel = new List<int>();
            foreach (int i in m_selectedIndex)
                if (0 <= i && i < pmx.BoneList.Count) sel.Add(i);
            SetSelectedBone(sel.ToArray());
        }

        public void SetSelectedBone(int[] indices)
        {
            // A null selection becomes an empty array, so SelectedIndices never returns null.
            m_selectedIndex = indices ?? new int[0];
            m_selectedTable.Clear();
            foreach (int i in m_selectedIndex)
                if (!m_selectedTable.ContainsKey(i)) m_selectedTable.Add(i, 0);
        }

        /// <summary>
        /// 各ボーンのワールド座標
        /// </summary>
        public Vector3[] BonePositions
        {
            get
            {
                if (m_pmx == null)
                    return new Vector3[0];
                // Copies each bone's Position into a new array on every call. Index i matches
                // BoneList index i.
                var res = new Vector3[m_pmx.BoneList.Count];
                for (int i = 0; i < res.Length; i++)
                    res[i] = m_pmx.BoneList[i].Position;
                return res;
            }
        }

        private bool IsVisibleBone(int i)
        {
            // ShowUnVisibleBone overrides the Visible flag for drawing only; GetIndexList takes
            // its own showUnVisible argument.
            return ShowUnVisibleBone || m_pmx.BoneList[i].GetFlag(PmxBone.BoneFlags.Visible);
        }

        /// <summary>
        /// 表示先の座標（接続先ボーンまたはオフセット）
        /// </summary>
        private Vector3 GetTailPosition(int i)
        {
            var bone = m_pmx.BoneList[i];
            if (bone.GetFlag(PmxBone.BoneFlags.ToBone))
            {
                // A missing or out-of-range target such as -1 makes the tail equal the head, so
                // Draw adds no line for that bone.
                if (0 <= bone.To_Bone && bone.To_Bone < m_pmx.BoneList.Count)
                    return m_pmx.BoneList[bone.To_Bone].Position;
                return bone.Position;
            }
            // Without the ToBone flag, To_Offset is relative to the bone's own position.
            return bone.Position + bone.To_Offset;
        }

        private Color GetBoneColor(int i)
        {
            if (m_selectedTable.ContainsKey(i))
                return SelectedColor;
            var bone = m_pmx.BoneList[i];
            if (!bone.GetFlag(PmxBone.BoneFlags.Visible))
                return UnVisibleColor;
            if (bone.GetFlag(PmxBone.BoneFlags.IK))
                return IKColor;
            return BoneColor;
        }

        protected override void Draw(object sender, D3DManager.RenderEventArgs e)
        {
            if (!Enable || m_pmx == null || m_pmx.BoneList.Count <= 0)
                return;
            try
            {
                int n = m_pmx.BoneList.Count;
                var points = new List<CustomVertex.PositionColored>(n);
                var lines = new List<CustomVertex.PositionColored>(n * 2);
                for (int i = 0; i < n; i++)
                {
                    if (!IsVisibleBone(i))
                        continue;
                    int c = GetBoneColor(i).ToArgb();
                    Vector3 p = m_pmx.BoneList[i].Position;
                    points.Add(new CustomVertex.PositionColored(p, c));
                    Vector3 t = GetTailPosition(i);
                    // Zero-length lines are skipped. Vertices are always added in pairs, so
                    // lines.Count / 2 is exact.
                    if (t != p)
                    {
                        lines.Add(new CustomVertex.PositionColored(p, c));
                        lines.Add(new CustomVertex.PositionColored(t, c));
                    }
                }

                Device d = m_manager.Direct3DDevice;
                // Bones are drawn over the model, so depth is cleared first.
                d.Clear(ClearFlags.ZBuffer, 0, 1.0f, 0);
                // PositionColored vertices carry no normals, so lighting is switched off and the
                // earlier value is restored afterwards.
                bool lighting = d.GetRenderState<bool>(RenderState.Lighting);
                d.SetRenderState(RenderState.Lighting, false);
                d.SetTexture(0, null);
                d.VertexFormat = CustomVertex.PositionColored.Format;
                if (lines.Count > 0)
                    d.DrawUserPrimitives(PrimitiveType.LineList, lines.Count / 2, lines.ToArray());
                if (points.Count > 0)
                {
                    d.SetRenderState(RenderState.PointSize, PointSize);
                    d.DrawUserPrimitives(PrimitiveType.PointList, points.Count, points.ToArray());
                }
                d.SetRenderState(RenderState.Lighting, lighting);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 射影した位置 pos のうち範囲 r にあるボーンを返す。
        /// r が1点（クリック）のときは点の大きさの分だけ広げて判定する。
        /// single なら一つだけ返し、重なっていれば startIndex の次のものを選んで順に切り替える
        /// </summary>
        public List<int> GetIndexList(Vector3[] pos, Rectangle r, bool single, int startIndex, bool showUnVisible)
        {
            var res = new List<int>();
            if (m_pmx == null)
                return res;
            // A click is widened by half the point size, rounded up. For example, PointSize 7
            // gives h = 4 and a 9×9 box centred on the click.
            if (r.Width <= 1 && r.Height <= 1)
            {
                int h = (int)Math.Ceiling(PointSize / 2);
                r = new Rectangle(r.X - h, r.Y - h, h * 2 + 1, h * 2 + 1);
            }
            // A pos array shorter or longer than the bone list is tolerated; only indices present
            // in both are tested.
            int n = Math.Min(pos.Length, m_pmx.BoneList.Count);
            for (int i = 0; i < n; i++)
            {
                if (!showUnVisible && !m_pmx.BoneList[i].GetFlag(PmxBone.BoneFlags.Visible))
                    continue;
                // Positions behind the camera or past the far plane are not selectable.
                if (pos[i].Z < 0 || pos[i].Z > 1)
                    continue;
                // Adding 0.5 before truncating rounds non-negative coordinates to the nearest
                // pixel.
                if (r.Contains((int)(pos[i].X + 0.5f), (int)(pos[i].Y + 0.5f)))
                    res.Add(i);
            }
            if (single && res.Count > 1)
            {
                // Clicking again on overlapping bones steps to the one after the current pick.
                int k = res.IndexOf(startIndex);
                // If startIndex is not among the hits or is the last one, the pick wraps to the
                // first. For example, hits [2, 5, 8] with start 5 give 8, and with start 8 give 2.
                int pick = (k >= 0 && k + 1 < res.Count) ? res[k + 1] : res[0];
                res = new List<int> { pick };
            }
            return res;
        }

        public void Dispose()
        {
        }
    }
}
