using System;
using System.Drawing;
using System.Windows.Forms;

using PmxLib;

namespace PmxEditor.Tool
{
    /// <summary>
    /// 表情変換編集の操作ウィンドウ (名前・パネル・差分しきい値・確認値・作成)
    /// </summary>
    internal class MorphEditControl : Form
    {
        private MorphEditForm m_parent;
        private bool m_initFlag;

        private TextBox txtName;
        private ComboBox cmbCategory;
        private ComboBox cmbKind;
        private TextBox txtLimit;
        private Label lblDiff;
        private TrackBar trkValue;
        private Button btnCreate;

        /// <summary>
        /// 表情名
        /// </summary>
        public string MorphName
        {
            get { return txtName.Text; }
            set { txtName.Text = value; }
        }

        /// <summary>
        /// 表情パネル(0:システム 1:眉 2:目 3:口 4:その他)
        /// </summary>
        public int Category
        {
            // SelectedIndex is -1 with no selection, and that reads as 0.
            get { return Math.Max(cmbCategory.SelectedIndex, 0); }
            // Clamped into the five panel items: 7 becomes 4 and -1 becomes 0.
            set { cmbCategory.SelectedIndex = Math.Min(Math.Max(value, 0), cmbCategory.Items.Count - 1); }
        }

        /// <summary>
        /// 差分とみなすしきい値 (読めない時は0)
        /// </summary>
        public float LimitValue
        {
            get
            {
                float v;
                // Parsed with the current culture, as the setter writes it. Unreadable text and
                // negatives both give 0: "abc" and "-0.5" read as 0.
                if (!float.TryParse(txtLimit.Text, out v)) v = 0;
                return Math.Max(v, 0);
            }
            set { txtLimit.Text = value.ToString(); }
        }

        /// <summary>
        /// 差分頂点数の表示
        /// </summary>
        public string DiffVertexCountText
        {
            get { return lblDiff.Text; }
            set { lblDiff.Text = value; }
        }

        public MorphEditControl()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.txtName = new TextBox();
            this.cmbCategory = new ComboBox();
            this.cmbKind = new ComboBox();
            this.txtLimit = new TextBox();
            this.lblDiff = new Label();
            this.trkValue = new TrackBar();
            this.btnCreate = new Button();

            this.SuspendLayout();

            Label l1 = new Label() { Text = "名称", Location = new Point(8, 11), AutoSize = true };
            this.txtName.Location = new Point(70, 8);
            this.txtName.Size = new Size(160, 19);

            Label l2 = new Label() { Text = "面板", Location = new Point(8, 37), AutoSize = true };
            this.cmbCategory.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbCategory.Items.AddRange(new object[] { "系统", "眉", "目", "口", "其他" });
            this.cmbCategory.Location = new Point(70, 34);
            this.cmbCategory.Size = new Size(80, 20);

            Label l3 = new Label() { Text = "种类", Location = new Point(8, 63), AutoSize = true };
            this.cmbKind.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbKind.Items.AddRange(new object[] { "顶点", "UV", "追加UV1", "追加UV2", "追加UV3", "追加UV4" });
            this.cmbKind.Location = new Point(70, 60);
            this.cmbKind.Size = new Size(80, 20);
            this.cmbKind.SelectedIndexChanged += cmbKind_SelectedIndexChanged;

            Label l4 = new Label() { Text = "差分阈值", Location = new Point(8, 89), AutoSize = true };
            this.txtLimit.Location = new Point(70, 86);
            this.txtLimit.Size = new Size(80, 19);
            this.txtLimit.Text = "0";
            this.txtLimit.Leave += txtLimit_Leave;
            this.txtLimit.KeyDown += txtLimit_KeyDown;

            Label l5 = new Label() { Text = "差分顶点数", Location = new Point(8, 115), AutoSize = true };
            this.lblDiff.Location = new Point(70, 115);
            this.lblDiff.AutoSize = true;
            this.lblDiff.Text = "0";

            this.trkValue.Location = new Point(4, 136);
            this.trkValue.Size = new Size(230, 45);
            this.trkValue.Minimum = 0;
            this.trkValue.Maximum = 100;
            this.trkValue.TickFrequency = 10;
            this.trkValue.Value = 100;
            this.trkValue.ValueChanged += trkValue_ValueChanged;

            this.btnCreate.Location = new Point(150, 184);
            this.btnCreate.Size = new Size(80, 23);
            this.btnCreate.Text = "生成";
            this.btnCreate.Click += btnCreate_Click;

            this.ClientSize = new Size(240, 214);
            this.Controls.AddRange(new Control[] { l1, txtName, l2, cmbCategory, l3, cmbKind, l4, txtLimit, l5, lblDiff, trkValue, btnCreate });
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "表情变换";
            this.FormClosing += MorphEditControl_FormClosing;

            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// 親フォームを設定する (親の表示に合わせて表示される)
        /// </summary>
        public void SetParentForm(MorphEditForm parent)
        {
            m_parent = parent;
            // As owner, the parent keeps this window above it and closes it when the parent
            // closes.
            this.Owner = parent;
        }

        /// <summary>
        /// 編集対象の表情から初期化する (ix &lt; 0 は新規)
        /// </summary>
        public void Initialize(PmxS pmx, int ix)
        {
            // Set while the fields below are assigned, so the kind and slider handlers do not call
            // the parent mid-initialization. The finally block clears it even on failure.
            m_initFlag = true;
            try
            {
                PmxMorph morph = (pmx != null) ? CP.SafeGet(pmx.MorphList, ix) : null;
                if (morph != null)
                {
                    this.MorphName = morph.Name;
                    this.Category = morph.Panel;
                }
                else
                {
                    this.MorphName = (pmx != null) ? CE.GetNewMorphName(pmx.MorphList) : "";
                    this.Category = 4;
                }
                if (m_parent != null)
                    this.LimitValue = m_parent.LimitValue;
                // The kind items must stay in the order of EditMorphKind's values, because the
                // index is cast both ways.
                cmbKind.SelectedIndex = (m_parent != null) ? (int)m_parent.MorphKind : 0;
                // 既存表情の UV 系は種類を変えられない
                cmbKind.Enabled = (morph == null);
                // A full slider, 100 of 100, shows the morph at 1.0.
                trkValue.Value = trkValue.Maximum;
            }
            finally
            {
                m_initFlag = false;
            }
        }

        /// <summary>
        /// 表情を作成(更新)する
        /// </summary>
        public void UpdateMorph()
        {
            if (m_parent != null)
                m_parent.CreateMorph();
        }

        // しきい値で差分を取り直す
        private void UpdateDiff()
        {
            if (m_parent == null) return;
            int diff = m_parent.UpdateMorphState(this.LimitValue);
            this.DiffVertexCountText = diff.ToString();
        }

        private void cmbKind_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_initFlag || m_parent == null) return;
            try
            {
                m_parent.SetMorphKind((MorphEditForm.EditMorphKind)cmbKind.SelectedIndex);
                UpdateDiff();
            }
            catch (Exception) { }
        }

        private void txtLimit_Leave(object sender, EventArgs e)
        {
            if (m_initFlag) return;
            try
            {
                UpdateDiff();
            }
            catch (Exception) { }
        }

        private void txtLimit_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter recomputes here; other keys just edit the text until focus leaves.
            if (e.KeyCode != Keys.Return) return;
            txtLimit_Leave(sender, e);
        }

        private void trkValue_ValueChanged(object sender, EventArgs e)
        {
            if (m_initFlag || m_parent == null) return;
            try
            {
                // Slider values 0..100 become 0..1, so 35 gives 0.35.
                m_parent.DrawMoprhValue(trkValue.Value / (float)trkValue.Maximum);
            }
            catch (Exception) { }
        }

        private void btnCreate_Click(object sender, EventArgs e)
        {
            try
            {
                UpdateMorph();
            }
            catch (Exception) { }
        }

        // 閉じずに隠す (親が閉じるまで使い回す)
        private void MorphEditControl_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a user close is turned into a hide. An owner closing or an application exit
            // still closes the window.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }
    }
}
