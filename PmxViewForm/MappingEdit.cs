using System;
using System.Drawing;
using System.Windows.Forms;
using PEPlugin.View;

namespace PmxViewForm
{
    /// <summary>
    /// ウエイト割り当て（ウエイト塗りの設定）
    /// Switches weight mapping on while the window is shown and writes the chosen mode, brush
    /// size and weight values into PMXDraw.Mapping (WeightMapping), which paints them.
    /// </summary>
    internal class MappingEdit : Form, IPEWeightEditConnector
    {
        private PMXDraw m_draw;
        private CheckBox chkEnable;
        private ComboBox cmbMode;
        private NumericUpDown numSize;
        private NumericUpDown numWeight;
        private NumericUpDown numGrad0;
        private NumericUpDown numGrad1;
        private CheckBox chkOnlyWeight;
        private CheckBox chkOnlySelected;
        private bool m_initFlag;

        public MappingEdit()
        {
            // Numbered controls keep their range while the value is set from code, so the handlers
            // are guarded by m_initFlag and m_draw.
            Text = "权重绘制";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            ClientSize = new Size(200, 210);

            int y = 8;
            chkEnable = new CheckBox() { Text = "有效", Location = new Point(8, y), AutoSize = true };
            y += 26;
            cmbMode = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(80, y), Width = 112 };
            cmbMode.Items.AddRange(Enum.GetNames(typeof(WeightMapping.MappingModeType)));
            var l1 = new Label() { Text = "模式", Location = new Point(8, y + 3), AutoSize = true };
            y += 26;
            numSize = new NumericUpDown() { Location = new Point(80, y), Width = 112, Minimum = 1, Maximum = 1000, Value = 20 };
            var l2 = new Label() { Text = "尺寸", Location = new Point(8, y + 3), AutoSize = true };
            y += 26;
            numWeight = Rate(y);
            var l3 = new Label() { Text = "权重", Location = new Point(8, y + 3), AutoSize = true };
            y += 26;
            numGrad0 = Rate(y);
            var l4 = new Label() { Text = "渐变 0", Location = new Point(8, y + 3), AutoSize = true };
            y += 26;
            numGrad1 = Rate(y);
            var l5 = new Label() { Text = "渐变 1", Location = new Point(8, y + 3), AutoSize = true };
            y += 26;
            chkOnlyWeight = new CheckBox() { Text = "仅已有权重", Location = new Point(8, y), AutoSize = true };
            chkOnlySelected = new CheckBox() { Text = "仅选择", Location = new Point(104, y), AutoSize = true };

            Controls.AddRange(new Control[] { chkEnable, l1, cmbMode, l2, numSize, l3, numWeight, l4, numGrad0, l5, numGrad1, chkOnlyWeight, chkOnlySelected });

            // m_draw is null until Initialize, so every handler returns early before that.
            chkEnable.CheckedChanged += delegate(object sender, EventArgs e)
            {
                if (m_initFlag || m_draw == null) return;
                // Painting stays on only while the window is shown and the box is checked.
                SetDrawing(Visible && chkEnable.Checked);
            };
            cmbMode.SelectedIndexChanged += delegate(object sender, EventArgs e)
            {
                if (m_initFlag || m_draw == null || cmbMode.SelectedIndex < 0) return;
                m_draw.Mapping.MappingMode = (WeightMapping.MappingModeType)cmbMode.SelectedIndex;
            };
            EventHandler para = delegate(object sender, EventArgs e)
            {
                if (m_initFlag || m_draw == null) return;
                ApplyParameter();
            };
            numSize.ValueChanged += para;
            numWeight.ValueChanged += para;
            numGrad0.ValueChanged += para;
            numGrad1.ValueChanged += para;
            chkOnlyWeight.CheckedChanged += para;
            chkOnlySelected.CheckedChanged += para;

            // 表示中のみ塗りを有効にする
            VisibleChanged += delegate(object sender, EventArgs e)
            {
                if (m_draw == null) return;
                SetDrawing(Visible && chkEnable.Checked);
                // Mapping can change while hidden (for example through IsGradation), so the
                // controls are reloaded each time the window is shown.
                if (Visible) RefferParameter();
            };
            FormClosing += delegate(object sender, FormClosingEventArgs e)
            {
                // A user close only hides the form, so it can be shown again with its state kept.
                // Other close reasons close it normally.
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = true;
                    Visible = false;
                }
            };
        }

        // ウエイト塗りの操作モードにする／戻す
        private void SetDrawing(bool on)
        {
            // Turning off switches to Select only if WeightMapping is the current mode. If another
            // mode is active, that mode is left in place and only Mapping.Enable is cleared.
            if (on)
            {
                m_draw.OperateMode = PMXDraw.OperateModeType.WeightMapping;
            }
            else if (m_draw.OperateMode == PMXDraw.OperateModeType.WeightMapping)
            {
                m_draw.OperateMode = PMXDraw.OperateModeType.Select;
            }
            else
            {
                m_draw.Mapping.Enable = false;
            }
        }

        /// <summary>
        /// Builds a weight field: 0 to 1, three decimals, step 0.05.
        /// </summary>
        private static NumericUpDown Rate(int y)
        {
            return new NumericUpDown() { Location = new Point(80, y), Width = 112, DecimalPlaces = 3, Minimum = 0, Maximum = 1, Increment = 0.05m };
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize(PMXDraw draw)
        {
            // m_draw is set first so that checking the box below already reaches SetDrawing. While
            // the form is hidden, that call turns painting off.
            m_draw = draw;
            chkEnable.Checked = true;
            RefferParameter();
            // Mirrors Enable back into the checkbox. m_initFlag stops this from calling SetDrawing
            // again and looping through EnableChanged.
            m_draw.Mapping.EnableChanged += delegate(object sender, EventArgs e)
            {
                try
                {
                    m_initFlag = true;
                    if (Visible) chkEnable.Checked = m_draw.Mapping.Enable;
                }
                finally { m_initFlag = false; }
            };
        }

        // WeightMappingの値を表示に反映
        private void RefferParameter()
        {
            var p = m_draw.Mapping.Parameter;
            try
            {
                // NumericUpDown.Value throws when set outside Minimum..Maximum, so each value is
                // clamped first. m_initFlag keeps these assignments from being written back
                // through ApplyParameter.
                m_initFlag = true;
                cmbMode.SelectedIndex = (int)m_draw.Mapping.MappingMode;
                numSize.Value = Math.Max(numSize.Minimum, Math.Min(numSize.Maximum, p.Size));
                numWeight.Value = Clamp01(p.WeightValue);
                numGrad0.Value = Clamp01(p.GradWeight0);
                numGrad1.Value = Clamp01(p.GradWeight1);
                chkOnlyWeight.Checked = p.OnlyWeightVertex;
                chkOnlySelected.Checked = p.OnlySelected;
            }
            finally
            {
                m_initFlag = false;
            }
        }

        private static decimal Clamp01(float v)
        {
            return (decimal)Math.Max(0f, Math.Min(1f, v));
        }

        #region IPEWeightEditConnector
        /// <summary>
        /// 塗りの有効
        /// </summary>
        public bool Drawing
        {
            get { return m_draw != null && m_draw.Mapping.Enable; }
            // The checkbox handler first calls SetDrawing(Visible && value). The direct call after
            // it then applies value, even while the form is hidden.
            set { chkEnable.Checked = value; if (m_draw != null) SetDrawing(value); }
        }
        public void BeginDraw() { Drawing = true; }
        public void EndDraw() { Drawing = false; }
        /// <summary>
        /// 塗りの大きさ(px)
        /// </summary>
        public int DrawSize
        {
            get { return (int)numSize.Value; }
            // Clamped to 1..1000, so 0 becomes 1 and 5000 becomes 1000.
            set { numSize.Value = Math.Max(numSize.Minimum, Math.Min(numSize.Maximum, value)); }
        }
        /// <summary>
        /// グラデーション塗り
        /// </summary>
        public bool IsGradation
        {
            get { return m_draw != null && m_draw.Mapping.MappingMode == WeightMapping.MappingModeType.Gradation; }
            set
            {
                if (m_draw == null) return;
                // false always selects Fill, not the mode that was active before Gradation.
                m_draw.Mapping.MappingMode = value ? WeightMapping.MappingModeType.Gradation : WeightMapping.MappingModeType.Fill;
                RefferParameter();
            }
        }
        /// <summary>
        /// ウエイト値（0～100）
        /// </summary>
        public int WeightValue
        {
            // The 0..1 field is shown as 0..100. Decimal Math.Round rounds halves to even, so
            // 0.125 gives 12 and 0.352 gives 35.
            get { return (int)Math.Round(numWeight.Value * 100); }
            // 35 sets 0.35. Values above 100 become 1 and negative values become 0.
            set { numWeight.Value = Clamp01(value / 100f); }
        }
        /// <summary>
        /// スプレー
        /// </summary>
        public bool Spray
        {
            get { return m_draw != null && m_draw.Mapping.Spray.Enable; }
            set { if (m_draw != null) m_draw.Mapping.Spray.Enable = value; }
        }
        public void SprayOn() { Spray = true; }
        public void SprayOff() { Spray = false; }
        public int SprayPower
        {
            get { return m_draw != null ? m_draw.Mapping.Spray.Time : 0; }
            set { if (m_draw != null) m_draw.Mapping.Spray.Time = value; }
        }
        public int SprayInterval
        {
            get { return m_draw != null ? m_draw.Mapping.Spray.Interval : 0; }
            set { if (m_draw != null) m_draw.Mapping.Spray.Interval = value; }
        }
        public bool SprayOffset
        {
            get { return m_draw != null && m_draw.Mapping.Spray.Mode == WeightMapping.SprayParameter.SprayMode.Minus; }
            // true means the spray subtracts (Minus) and false means it adds (Plus).
            set { if (m_draw != null) m_draw.Mapping.Spray.Mode = value ? WeightMapping.SprayParameter.SprayMode.Minus : WeightMapping.SprayParameter.SprayMode.Plus; }
        }
        #endregion

        // 表示の値をWeightMappingへ設定
        private void ApplyParameter()
        {
            var p = m_draw.Mapping.Parameter;
            p.Size = (int)numSize.Value;
            p.WeightValue = (float)numWeight.Value;
            p.GradWeight0 = (float)numGrad0.Value;
            p.GradWeight1 = (float)numGrad1.Value;
            p.OnlyWeightVertex = chkOnlyWeight.Checked;
            p.OnlySelected = chkOnlySelected.Checked;
            // All fields are set before the parameter is assigned back. The change notice is
            // raised last, so listeners see the complete set.
            m_draw.Mapping.Parameter = p;
            // Keeps the selection circle the same size as the brush.
            m_draw.SelectArcSize = p.Size;
            m_draw.Mapping.OnMappingParameterChanged();
        }
    }
}
