using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PEPlugin.Pmd;
using PEPlugin.SDX;
using PEPlugin.View;
using PmxEditor;
using SlimDX;

namespace PmxViewForm
{
    /// <summary>
    /// 編集ツール（選択物の数値による移動・回転・拡大、編集ハンドルの種類と表示状態）
    /// Every edit goes through the draw's edit sequence (BeginSeq / Seq... / EndSeq) around the
    /// selection, with one undo entry per edit. Rotation values are in degrees; the rotation and
    /// scale turn about the selection's center (CenterOrigin) or about CenterValue.
    /// </summary>
    internal class PmxViewEdit : Form, IPEVertexEditConnector
    {
        private PMXDraw m_draw;
        private LegacyUndoManager m_undoManager;
        private ComboBox cmbHandle;
        private ComboBox cmbShowState;
        private CheckBox chkHideHandle;
        private TextBox[] txtMove, txtRotate, txtScale;
        private bool m_initFlag;
        private Dictionary<int, int[]> m_memory = new Dictionary<int, int[]>();

        /// <summary>
        /// 表示状態（ShowState）が変わった
        /// </summary>
        public event EventHandler ShowStateChanged;

        public PmxViewEdit()
        {
            Text = "编辑";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            ClientSize = new Size(240, 184);

            var lbl1 = new Label() { Text = "操作", Location = new Point(8, 11), AutoSize = true };
            cmbHandle = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(64, 8), Width = 168 };
            cmbHandle.Items.AddRange(Enum.GetNames(typeof(PMXDraw.HandleModeType)));
            var lbl2 = new Label() { Text = "表示", Location = new Point(8, 39), AutoSize = true };
            cmbShowState = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(64, 36), Width = 168 };
            cmbShowState.Items.AddRange(Enum.GetNames(typeof(PMXDraw.ShowStateType)));
            chkHideHandle = new CheckBox() { Text = "编辑中隐藏手柄", Location = new Point(8, 64), AutoSize = true };
            Controls.AddRange(new Control[] { lbl1, cmbHandle, lbl2, cmbShowState, chkHideHandle });

            txtMove = AddRow("移动", 92, "0", () => Move());
            txtRotate = AddRow("旋转", 120, "0", () => Rotate());
            txtScale = AddRow("缩放", 148, "1", () => Scaling());

            cmbHandle.SelectedIndexChanged += Event_HandleChanged;
            cmbShowState.SelectedIndexChanged += Event_ShowStateChanged;
            chkHideHandle.CheckedChanged += delegate(object sender, EventArgs e)
            {
                if (m_initFlag || m_draw == null) return;
                m_draw.HideHandle_OnEdit = chkHideHandle.Checked;
            };

            // By default, edits use the selection's center as the origin.
            CenterOrigin = true;
            // 閉じても破棄せずに隠す
            FormClosing += delegate(object sender, FormClosingEventArgs e)
            {
                // Only a close by the user is turned into hiding. Other close reasons go ahead, so
                // the form can still be disposed.
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = true;
                    Visible = false;
                }
            };
            // The controls are refreshed each time the form is shown, because the draw's state may
            // have changed while it was hidden.
            VisibleChanged += delegate(object sender, EventArgs e) { if (Visible) RefferState(); };
        }

        // X,Y,Z入力欄と実行ボタンの1行
        private TextBox[] AddRow(string name, int y, string init, Action exec)
        {
            var lbl = new Label() { Text = name, Location = new Point(8, y + 3), AutoSize = true };
            var t = new TextBox[3];
            for (int i = 0; i < 3; i++)
            {
                t[i] = new TextBox() { Location = new Point(48 + i * 48, y), Width = 44, Text = init };
            }
            var btn = new Button() { Text = "执行", Location = new Point(192, y - 1), Size = new Size(40, 23) };
            // Any exception from the edit is swallowed here, so a failed edit never reaches the
            // user as an error.
            btn.Click += delegate(object sender, EventArgs e) { try { exec(); } catch (Exception) { } };
            Controls.Add(lbl);
            Controls.AddRange(t);
            Controls.Add(btn);
            return t;
        }

        private static Vector3 ReadVector(TextBox[] t, float def)
        {
            float x, y, z;
            // A field that does not parse (using the current culture) falls back to def. That is 0
            // for move and rotate and 1 for scale, so a blank scale field leaves that axis
            // unchanged.
            if (!float.TryParse(t[0].Text, out x)) x = def;
            if (!float.TryParse(t[1].Text, out y)) y = def;
            if (!float.TryParse(t[2].Text, out z)) z = def;
            return new Vector3(x, y, z);
        }

        private static void WriteVector(TextBox[] t, Vector3 v)
        {
            t[0].Text = v.X.ToString();
            t[1].Text = v.Y.ToString();
            t[2].Text = v.Z.ToString();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize(PMXDraw draw)
        {
            m_draw = draw;
            RefferState();
        }

        /// <summary>
        /// Undo管理の設定
        /// </summary>
        public void SetUndoManager(LegacyUndoManager manager)
        {
            m_undoManager = manager;
        }

        /// <summary>
        /// 元に戻す
        /// </summary>
        public void Undo()
        {
            if (m_undoManager != null) m_undoManager.Undo();
        }

        /// <summary>
        /// やり直し
        /// </summary>
        public void Redo()
        {
            if (m_undoManager != null) m_undoManager.Redo();
        }

        // 現在の状態を表示に反映
        private void RefferState()
        {
            if (m_draw == null) return;
            try
            {
                // m_initFlag stops the change handlers from writing back to the draw while the
                // controls are being synced. The finally block clears it even if an assignment
                // throws.
                m_initFlag = true;
                // This cast relies on the enum values matching their order in Enum.GetNames, which
                // is the order used to fill the combo box.
                cmbHandle.SelectedIndex = (int)m_draw.HandleMode;
                cmbShowState.SelectedIndex = (int)m_draw.ShowState;
                chkHideHandle.Checked = m_draw.HideHandle_OnEdit;
            }
            finally
            {
                m_initFlag = false;
            }
        }

        void Event_HandleChanged(object sender, EventArgs e)
        {
            // A SelectedIndex of -1 (no selection) is ignored rather than cast to the enum.
            if (m_initFlag || m_draw == null || cmbHandle.SelectedIndex < 0) return;
            m_draw.HandleMode = (PMXDraw.HandleModeType)cmbHandle.SelectedIndex;
            m_draw.UpdateDraw();
        }

        void Event_ShowStateChanged(object sender, EventArgs e)
        {
            if (m_initFlag || m_draw == null || cmbShowState.SelectedIndex < 0) return;
            m_draw.ShowState = (PMXDraw.ShowStateType)cmbShowState.SelectedIndex;
            // Listeners are told about the change before the redraw.
            if (ShowStateChanged != null) ShowStateChanged(this, EventArgs.Empty);
            m_draw.UpdateDraw();
        }

        #region 編集
        // 編集シーケンスで1回の編集を行う（Undoは1件）
        private void RunSeq(Action<PMXDraw> proc)
        {
            if (m_draw == null || m_draw.Pmx == null) return;
            // The draw's mirror setting is saved here and put back in finally, so MirrorMode
            // applies to this edit only.
            bool mirror = m_draw.EnableMirrorSequence;
            m_draw.EnableMirrorSequence = MirrorMode;
            // The finally block only restores the mirror flag. If proc throws, SetPreUndoBuffer
            // and EndSeq are not reached.
            try
            {
                m_draw.BeginSeq();
                // The origin is set after BeginSeq and before the undo buffer is taken, so the
                // edit turns and scales about the selection's own center when CenterOrigin is on,
                // and about CenterValue otherwise.
                m_draw.SequenceOrigin.SetOrigin(CenterOrigin ? m_draw.GetSeqSelectedCenter() : (Vector3)new V3(CenterValue));
                // The undo buffer is taken before proc runs and stored after it, so the whole edit
                // becomes one undo entry.
                m_draw.CreatePreUndoBuffer();
                proc(m_draw);
                m_draw.SetPreUndoBuffer();
                m_draw.EndSeq();
            }
            finally
            {
                m_draw.EnableMirrorSequence = mirror;
            }
            // The handle is shown again after the edit only when it exists and is enabled.
            if (m_draw.HandleObject != null && m_draw.HandleObject.Enable) m_draw.ShowHandle(true);
            m_draw.UpdateDraw();
        }

        private static Matrix RotationDegree(Vector3 deg)
        {
            float r = (float)(Math.PI / 180.0);
            // The yaw, pitch and roll order maps Y, X and Z. Degrees become radians first; for
            // example, 90 becomes about 1.5708.
            return Matrix.RotationYawPitchRoll(deg.Y * r, deg.X * r, deg.Z * r);
        }

        public VertexEditObject EditObject { get; set; }
        public float MoveOffset { get; set; }
        public float RotateOffset { get; set; }
        public float ScaleOffset { get; set; }
        public float RotateNormalOffset { get; set; }
        public float NormalAxisMoveOffset { get; set; }
        public bool ControlYDirection { get; set; }
        public bool NormalControlXDirection { get; set; }
        public bool CenterOrigin { get; set; }
        public bool MirrorMode { get; set; }

        public IPEVector3 MoveValue
        {
            get { return new V3(ReadVector(txtMove, 0)); }
            set { WriteVector(txtMove, new V3(value)); }
        }
        public IPEVector3 RotateValue
        {
            get { return new V3(ReadVector(txtRotate, 0)); }
            set { WriteVector(txtRotate, new V3(value)); }
        }
        public IPEVector3 ScaleValue
        {
            get { return new V3(ReadVector(txtScale, 1)); }
            set { WriteVector(txtScale, new V3(value)); }
        }
        private V3 m_center = new V3();
        public IPEVector3 CenterValue
        {
            get { return m_center; }
            set { m_center = new V3(value); }
        }
        private V3 m_rotNormal = new V3();
        public IPEVector3 RotateNormalValue
        {
            get { return m_rotNormal; }
            set { m_rotNormal = new V3(value); }
        }
        public float MoveNormalAxisValue { get; set; }

        public void Move() { Move(MoveValue); }
        public void Move(IPEVector3 val)
        {
            Vector3 v = new V3(val);
            RunSeq(d => d.SeqTranslatePosition(v, true));
        }
        public void Rotate() { Rotate(RotateValue); }
        public void Rotate(IPEVector3 rot)
        {
            Matrix m = RotationDegree(new V3(rot));
            RunSeq(d => d.SeqRotatePosition(m, true));
        }
        public void Scaling() { Scaling(ScaleValue); }
        public void Scaling(IPEVector3 val)
        {
            Matrix m = Matrix.Scaling(new V3(val));
            RunSeq(d => d.SeqScalingPosition(m, true));
        }
        public void RotateNormal() { RotateNormal(RotateNormalValue); }
        public void RotateNormal(IPEVector3 rot)
        {
            Matrix m = RotationDegree(new V3(rot));
            RunSeq(d => d.SeqRotateNormal(m, true));
        }
        public void MoveNormalAxis() { MoveNormalAxis(MoveNormalAxisValue); }
        public void MoveNormalAxis(float val)
        {
            RunSeq(d => d.SeqMoveNAxis(val, false, true));
        }

        public int[] GetVertexMemory(int num)
        {
            int[] ix;
            // A copy is returned so callers cannot change the stored slot. An unknown slot yields
            // an empty array.
            return m_memory.TryGetValue(num, out ix) ? (int[])ix.Clone() : new int[0];
        }
        public void SetVertexMemory(int num, int[] indices)
        {
            // A null argument is stored as an empty array, and an existing slot is overwritten.
            m_memory[num] = indices != null ? (int[])indices.Clone() : new int[0];
        }
        #endregion
    }
}
