using System;
using System.Drawing;
using System.Windows.Forms;
using PmxEditor;

namespace PmxViewForm
{
    /// <summary>
    /// ウエイトの左右対称コピー
    /// The selected vertices on the chosen target side (+X or -X) take the weights of their
    /// nearest vertices on the other side, with bones swapped for their mirror partners
    /// (MirrorWeight.Weighting).
    /// </summary>
    internal class MirrorWeightView : Form
    {
        public enum CloseStateType
        {
            Cancel,
            Exec,
        }

        private PmxS m_pmx;
        /// <summary>
        /// Starts empty so Exec works even if InitializeView is never called.
        /// </summary>
        private int[] m_index = new int[0];
        private NumericUpDown numCount;
        private RadioButton rdPlus;
        private RadioButton rdMinus;
        private ProgressBar progress;
        private Button btnExec;
        private Button btnCancel;
        private bool m_running;
        private bool m_cancel;

        /// <summary>
        /// 閉じたときの状態
        /// </summary>
        public CloseStateType CloseState { get; private set; }
        /// <summary>
        /// 参照する近傍頂点数
        /// </summary>
        public int EffectCount { get { return (int)numCount.Value; } }

        public MirrorWeightView()
        {
            Text = "权重镜像";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(240, 136);

            var lbl = new Label() { Text = "影响顶点数", Location = new Point(8, 11), AutoSize = true };
            numCount = new NumericUpDown() { Location = new Point(100, 8), Width = 60, Minimum = 1, Maximum = 100, Value = 1 };
            rdPlus = new RadioButton() { Text = "+X侧 ← -X侧", Location = new Point(8, 36), AutoSize = true, Checked = true };
            rdMinus = new RadioButton() { Text = "-X侧 ← +X侧", Location = new Point(120, 36), AutoSize = true };
            progress = new ProgressBar() { Location = new Point(8, 66), Size = new Size(224, 16) };
            btnExec = new Button() { Text = "执行", Location = new Point(92, 102), Size = new Size(66, 23) };
            btnCancel = new Button() { Text = "取消", Location = new Point(166, 102), Size = new Size(66, 23) };
            // An exception from Exec shows a message and leaves the dialog open.
            btnExec.Click += (sender, e) => { try { Exec(); } catch (Exception ex) { MessageBox.Show(ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning); } };
            btnCancel.Click += (sender, e) =>
            {
                // While Weighting runs, Cancel (and Esc, through CancelButton) only requests a
                // stop.
                if (m_running) m_cancel = true;
                else Close();
            };
            Controls.AddRange(new Control[] { lbl, numCount, rdPlus, rdMinus, progress, btnExec, btnCancel });
            CancelButton = btnCancel;
            // Stays Cancel unless Weighting returns true.
            CloseState = CloseStateType.Cancel;
        }

        /// <summary>
        /// 対象を設定する
        /// </summary>
        public void InitializeView(PmxS pmx, int[] index, int effectCount)
        {
            m_pmx = pmx;
            m_index = index ?? new int[0];
            // Clamped to 1..100, so 0 becomes 1 and 250 becomes 100.
            numCount.Value = Math.Max(numCount.Minimum, Math.Min(numCount.Maximum, effectCount));
        }

        private void Exec()
        {
            if (m_pmx == null) return;
            // rdPlus checked takes the +X vertices of the selection as targets. An empty result
            // does nothing and keeps the dialog open.
            int[] target = MirrorWeight.GetHalfModel_VertexIndex(m_pmx, m_index, rdPlus.Checked);
            if (target.Length <= 0) return;
            var mw = new MirrorWeight(m_pmx);
            mw.WeightLoop += (sender, e) =>
            {
                // Maximum is at least 1. Value is the 1-based step, capped at Maximum.
                progress.Maximum = Math.Max(1, e.MaxCount);
                progress.Value = Math.Min(progress.Maximum, e.LoopIndex + 1);
                // DoEvents lets a Cancel click run during the loop, and m_cancel is handed over on
                // each step.
                Application.DoEvents();
                e.Cancel = m_cancel;
            };
            m_running = true;
            m_cancel = false;
            // Disabled so DoEvents cannot start a second run.
            btnExec.Enabled = false;
            bool done;
            try
            {
                done = mw.Weighting(target, EffectCount);
            }
            finally
            {
                // Reset even when Weighting throws.
                m_running = false;
                btnExec.Enabled = true;
            }
            // When Weighting returns false, the dialog stays open and CloseState stays Cancel.
            if (done)
            {
                CloseState = CloseStateType.Exec;
                Close();
            }
        }
    }
}
