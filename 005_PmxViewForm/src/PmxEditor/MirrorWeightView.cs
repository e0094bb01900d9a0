using System;
using System.Drawing;
using System.Windows.Forms;

namespace PmxEditor
{
    /// <summary>
    /// 選択頂点のウェイトを反対側の近傍頂点から写す (MirrorWeight) ダイアログ
    /// </summary>
    internal class MirrorWeightView : Form
    {
        public enum CloseStateType
        {
            Cancel,
            Exec,
        }

        /// <summary>
        /// 閉じた理由 (実行して閉じた時のみ Exec)
        /// </summary>
        public CloseStateType CloseState { get; private set; }

        /// <summary>
        /// ウェイトの参照にする近傍頂点数
        /// </summary>
        public int EffectCount
        {
            get { return (int)numEffect.Value; }
            set { numEffect.Value = Math.Min(Math.Max(value, numEffect.Minimum), numEffect.Maximum); }
        }

        private PmxS m_pmx;
        private int[] m_index = new int[0];
        private bool m_running;
        private bool m_cancel;

        private NumericUpDown numEffect;
        private ProgressBar progress;
        private Button btnExec;
        private Button btnCancel;

        public MirrorWeightView()
        {
            InitializeComponent();
            this.CloseState = CloseStateType.Cancel;
        }

        private void InitializeComponent()
        {
            this.numEffect = new NumericUpDown();
            this.progress = new ProgressBar();
            this.btnExec = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            Label lbl = new Label() { Text = "影响顶点数", Location = new Point(10, 14), AutoSize = true };
            this.numEffect.Location = new Point(100, 10);
            this.numEffect.Size = new Size(70, 19);
            this.numEffect.Minimum = 1;
            this.numEffect.Maximum = 100;
            this.numEffect.Value = 3;

            this.progress.Location = new Point(10, 42);
            this.progress.Size = new Size(250, 16);

            this.btnExec.Location = new Point(104, 68);
            this.btnExec.Size = new Size(75, 23);
            this.btnExec.Text = "执行";
            this.btnExec.Click += btnExec_Click;

            this.btnCancel.Location = new Point(185, 68);
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Text = "取消";
            this.btnCancel.Click += btnCancel_Click;

            this.AcceptButton = this.btnExec;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(270, 100);
            this.Controls.AddRange(new Control[] { lbl, numEffect, progress, btnExec, btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "权重镜像";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// 対象モデルと頂点を設定する
        /// </summary>
        public void InitializeView(PmxS pmx, int[] index, int effectCount)
        {
            m_pmx = pmx;
            m_index = index ?? new int[0];
            this.EffectCount = effectCount;
            this.progress.Maximum = Math.Max(m_index.Length, 1);
            this.progress.Value = 0;
        }

        /// <summary>
        /// ウェイトの反転処理を実行する
        /// </summary>
        /// <returns>最後まで処理した時 true (中断は false)</returns>
        public bool Exec()
        {
            if (m_pmx == null || m_index.Length <= 0) return false;
            var mw = new MirrorWeight(m_pmx);
            mw.WeightLoop += (s, e) =>
            {
                progress.Value = Math.Min(e.LoopIndex + 1, progress.Maximum);
                Application.DoEvents();
                e.Cancel = m_cancel;
            };
            return mw.Weighting(m_index, this.EffectCount);
        }

        private void btnExec_Click(object sender, EventArgs e)
        {
            if (m_running) return;
            try
            {
                m_running = true;
                m_cancel = false;
                btnExec.Enabled = false;
                numEffect.Enabled = false;
                if (Exec())
                {
                    this.CloseState = CloseStateType.Exec;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                m_running = false;
                btnExec.Enabled = true;
                numEffect.Enabled = true;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // 実行中は中断のみ
            if (m_running)
            {
                m_cancel = true;
                return;
            }
            this.CloseState = CloseStateType.Cancel;
            this.Close();
        }
    }
}
