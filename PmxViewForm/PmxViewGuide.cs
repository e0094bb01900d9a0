using System;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using PEPlugin.View;

namespace PmxViewForm
{
    /// <summary>
    /// モデルのガイド（基準にする物体と基準位置）
    /// "Set" keeps the objects selected in the view as the guide objects (SelectedObject) and puts
    /// the position of the first of them into the position fields; GetGuidePosition returns the
    /// position in the fields.
    /// </summary>
    internal class PmxViewGuide : Form, IPEVertexGuideConnector
    {
        private PMXDraw m_draw;
        private NumericUpDown numX, numY, numZ;
        private Label lblObject;

        /// <summary>
        /// ガイドとして保持している物体
        /// </summary>
        public SelectedObjectBuffer SelectedObject { get; private set; }

        /// <summary>
        /// The form is built in code. A user close only hides it (see FormClosing below), so the
        /// guide objects and the position survive until it is shown again.
        /// </summary>
        public PmxViewGuide()
        {
            SelectedObject = new SelectedObjectBuffer();
            Text = "向导";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            ClientSize = new Size(200, 124);

            Func<int, NumericUpDown> num = (y) => new NumericUpDown()
            {
                Location = new Point(40, y), Width = 100, DecimalPlaces = 4,
                Minimum = -100000, Maximum = 100000, Increment = 0.1m,
            };
            numX = num(8); numY = num(34); numZ = num(60);
            var lx = new Label() { Text = "X", Location = new Point(16, 11), AutoSize = true };
            var ly = new Label() { Text = "Y", Location = new Point(16, 37), AutoSize = true };
            var lz = new Label() { Text = "Z", Location = new Point(16, 63), AutoSize = true };
            var btnSet = new Button() { Text = "设定", Location = new Point(146, 8), Size = new Size(48, 22) };
            var btnClear = new Button() { Text = "清除", Location = new Point(146, 34), Size = new Size(48, 22) };
            lblObject = new Label() { Location = new Point(8, 92), Size = new Size(186, 24) };
            // Any exception from SetFromSelected is swallowed. If it throws after CreateSelected,
            // SelectedObject is already replaced while the fields and label can keep their old
            // values.
            btnSet.Click += delegate(object sender, EventArgs e) { try { SetFromSelected(); } catch (Exception) { } };
            btnClear.Click += delegate(object sender, EventArgs e) { SelectedObject.Clear(); UpdateLabel(); };
            Controls.AddRange(new Control[] { lx, ly, lz, numX, numY, numZ, btnSet, btnClear, lblObject });
            UpdateLabel();

            FormClosing += delegate(object sender, FormClosingEventArgs e)
            {
                // Only a user close is turned into hiding. Other close reasons go ahead normally.
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = true;
                    Visible = false;
                }
            };
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize(PMXDraw draw)
        {
            m_draw = draw;
        }

        /// <summary>
        /// ガイド位置
        /// </summary>
        public Vector3 GetGuidePosition()
        {
            return new Vector3((float)numX.Value, (float)numY.Value, (float)numZ.Value);
        }

        /// <summary>
        /// ガイド位置を設定する
        /// </summary>
        public void SetGuidePosition(Vector3 p)
        {
            numX.Value = ToDecimal(numX, p.X);
            numY.Value = ToDecimal(numY, p.Y);
            numZ.Value = ToDecimal(numZ, p.Z);
        }

        /// <summary>
        /// Assigning a Value outside Minimum..Maximum throws, so the float is clamped first.
        /// Example: 250000 becomes 100000, and -3.5 stays -3.5. The cast to decimal itself throws
        /// for NaN, infinity, or magnitudes beyond the decimal range.
        /// </summary>
        private static decimal ToDecimal(NumericUpDown n, float v)
        {
            decimal d = (decimal)v;
            if (d < n.Minimum) d = n.Minimum;
            if (d > n.Maximum) d = n.Maximum;
            return d;
        }

        // 選択中の物体をガイドにする
        private void SetFromSelected()
        {
            if (m_draw == null || m_draw.Pmx == null) return;
            SelectedObject = SelectedObjectBuffer.CreateSelected(m_draw);
            var pmx = m_draw.Pmx;
            // Only the first object of the first non-empty kind moves the fields, checked in the
            // order vertex, bone, body, joint. With nothing selected, the fields keep their values
            // but the buffer is still replaced.
            if (SelectedObject.Vertex.Length > 0) SetGuidePosition(pmx.VertexList[SelectedObject.Vertex[0]].Position);
            else if (SelectedObject.Bone.Length > 0) SetGuidePosition(pmx.BoneList[SelectedObject.Bone[0]].Position);
            else if (SelectedObject.Body.Length > 0) SetGuidePosition(pmx.BodyList[SelectedObject.Body[0]].Position);
            else if (SelectedObject.Joint.Length > 0) SetGuidePosition(pmx.JointList[SelectedObject.Joint[0]].Position);
            UpdateLabel();
        }

        #region IPEVertexGuideConnector
        /// <summary>
        /// 選択中の頂点をガイドにする
        /// </summary>
        public void GetSelectedCurrentVertex()
        {
            if (m_draw == null || m_draw.Pmx == null) return;
            // Only the vertex part is replaced. The bones, bodies and joints held so far stay as
            // they were.
            SelectedObject.Vertex = m_draw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
            if (SelectedObject.Vertex.Length > 0) SetGuidePosition(m_draw.Pmx.VertexList[SelectedObject.Vertex[0]].Position);
            UpdateLabel();
        }

        /// <summary>
        /// ガイドの頂点を選択する
        /// </summary>
        public void SelectVertex()
        {
            if (m_draw == null) return;
            m_draw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, SelectedObject.Vertex, true);
        }

        public int[] GetVertexIndices()
        {
            // A copy is returned, so a caller cannot change the held indices.
            return (int[])SelectedObject.Vertex.Clone();
        }

        public void SetVertexIndices(int[] indices)
        {
            // A null argument becomes an empty array. The copy keeps the caller's array separate
            // from the buffer.
            SelectedObject.Vertex = indices != null ? (int[])indices.Clone() : new int[0];
            UpdateLabel();
        }
        #endregion

        private void UpdateLabel()
        {
            lblObject.Text = string.Format("V:{0} B:{1} R:{2} J:{3}",
                SelectedObject.Vertex.Length, SelectedObject.Bone.Length, SelectedObject.Body.Length, SelectedObject.Joint.Length);
        }
    }
}
