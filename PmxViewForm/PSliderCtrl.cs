using System;
using System.Drawing;
using System.Windows.Forms;

namespace PmxViewForm
{
    /// <summary>
    /// 名前・チェック・スライダ・数値入力を並べた値設定コントロール
    /// The track bar runs in 1000 steps between SliderMinValue and SliderMaxValue; in IntegerMode
    /// the track bar positions are the values themselves (Slider.Minimum..Maximum). The text box
    /// shows the value and takes typed values (Enter or leaving it applies them). ValueChanged is
    /// raised on every change, ValueUpdated when a change is finished (mouse or key released,
    /// text applied, SetValue).
    /// </summary>
    class PSliderCtrl : UserControl
    {
        private const int Steps = 1000;

        private CheckBox m_check;
        private Label m_name;
        private TrackBar m_bar;
        private TextBox m_text;

        private double m_min = 0.0;
        private double m_max = 1.0;
        private double m_value = 0.0;
        private bool m_integerMode = false;
        private bool m_checkMode = true;
        private bool m_checkOnEnable = true;
        private int m_nameWidth = 0;
        private int m_significant = 3;
        private bool m_inner = false;

        /// <summary>
        /// 値の変化
        /// </summary>
        public event EventHandler ValueChanged;
        /// <summary>
        /// 値の確定
        /// </summary>
        public event EventHandler ValueUpdated;

        public PSliderCtrl()
        {
            m_check = new CheckBox();
            m_name = new Label();
            m_bar = new TrackBar();
            m_text = new TextBox();
            SuspendLayout();

            m_check.AutoSize = false;
            m_check.Size = new Size(16, 20);
            m_check.CheckedChanged += (sender, e) => { UpdateEnable(); };

            m_name.AutoSize = false;
            m_name.AutoEllipsis = true;
            m_name.TextAlign = ContentAlignment.MiddleLeft;
            m_name.Text = "-";

            m_bar.AutoSize = false;
            m_bar.TickStyle = TickStyle.None;
            m_bar.Minimum = 0;
            m_bar.Maximum = Steps;
            m_bar.SmallChange = 10;
            m_bar.LargeChange = 100;
            m_bar.Height = 20;
            m_bar.ValueChanged += Event_BarValueChanged;
            // Raised on every release, even when the value did not move.
            m_bar.MouseUp += (sender, e) => { OnValueUpdated(); };
            m_bar.KeyUp += (sender, e) => { OnValueUpdated(); };

            m_text.Size = new Size(44, 20);
            m_text.TextAlign = HorizontalAlignment.Right;
            m_text.KeyDown += (sender, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                {
                    ApplyText();
                    // Stops Enter from going on as a key press after it has been applied.
                    e.SuppressKeyPress = true;
                }
            };
            m_text.Leave += (sender, e) => { ApplyText(); };

            Controls.Add(m_check);
            Controls.Add(m_name);
            Controls.Add(m_bar);
            Controls.Add(m_text);
            Size = new Size(150, 20);
            ResumeLayout(false);

            UpdateText();
            LayoutParts();
        }

        /// <summary>
        /// 選択用チェック
        /// </summary>
        public CheckBox EnableCheck { get { return m_check; } }
        /// <summary>
        /// 名前表示
        /// </summary>
        public Label NameLabel { get { return m_name; } }
        /// <summary>
        /// スライダ本体
        /// </summary>
        public TrackBar Slider { get { return m_bar; } }
        /// <summary>
        /// 名前表示の文字列
        /// </summary>
        public string NameLabelText
        {
            get { return m_name.Text; }
            set { m_name.Text = value; }
        }
        /// <summary>
        /// 名前表示の幅
        /// </summary>
        public int NameWidth
        {
            get { return m_nameWidth; }
            set { m_nameWidth = Math.Max(0, value); LayoutParts(); }
        }
        /// <summary>
        /// チェックを表示する
        /// </summary>
        public bool CheckMode
        {
            get { return m_checkMode; }
            set { m_checkMode = value; LayoutParts(); UpdateEnable(); }
        }
        /// <summary>
        /// チェック中のみ操作できる（CheckMode時）
        /// </summary>
        public bool CheckOnEnable
        {
            get { return m_checkOnEnable; }
            set { m_checkOnEnable = value; UpdateEnable(); }
        }
        /// <summary>
        /// 整数値のみ
        /// </summary>
        public bool IntegerMode
        {
            get { return m_integerMode; }
            set
            {
                if (m_integerMode == value) return;
                m_integerMode = value;
                if (value)
                {
                    m_bar.Minimum = (int)Math.Round(m_min);
                    // Keeps Maximum at least Minimum when m_max rounds below m_min.
                    m_bar.Maximum = Math.Max(m_bar.Minimum, (int)Math.Round(m_max));
                }
                else
                {
                    m_bar.Minimum = 0;
                    m_bar.Maximum = Steps;
                }
                // Rounds the stored value for the new mode and moves the bar without raising
                // ValueChanged.
                SetValueInner(m_value, false);
            }
        }
        /// <summary>
        /// スライダ最小値
        /// </summary>
        public double SliderMinValue
        {
            get { return m_min; }
            // Range changes move the bar to the kept value without raising ValueChanged.
            set { m_min = value; SetValueInner(m_value, false); }
        }
        /// <summary>
        /// スライダ最大値
        /// </summary>
        public double SliderMaxValue
        {
            get { return m_max; }
            set { m_max = value; SetValueInner(m_value, false); }
        }
        /// <summary>
        /// スライダ位置（0～1000）
        /// </summary>
        public int SliderValue
        {
            get { return m_bar.Value; }
            // Clamped because TrackBar.Value throws outside Minimum..Maximum; the bar's own event
            // then updates the value and raises ValueChanged but not ValueUpdated.
            set { m_bar.Value = Math.Max(m_bar.Minimum, Math.Min(m_bar.Maximum, value)); }
        }

        /// <summary>
        /// 値の取得
        /// </summary>
        public double GetValue()
        {
            return m_value;
        }

        /// <summary>
        /// 整数値の取得
        /// </summary>
        public int GetValue_Integer()
        {
            // Math.Round rounds halves to even, so 2.5 gives 2 and 3.5 gives 4.
            return (int)Math.Round(m_value);
        }

        /// <summary>
        /// 整数値の設定
        /// </summary>
        public void SetValue_Integer(int v)
        {
            SetValue(v);
        }

        /// <summary>
        /// 表示する小数点以下の桁数
        /// </summary>
        public void SetSignificantLength(int length)
        {
            m_significant = Math.Max(0, length);
            UpdateText();
        }

        /// <summary>
        /// 値の設定（範囲外の値も保持し、スライダは端に置く）
        /// </summary>
        public void SetValue(double v)
        {
            SetValueInner(v, true);
            OnValueUpdated();
        }

        private void SetValueInner(double v, bool raise)
        {
            // In IntegerMode m_value only ever holds whole numbers.
            if (m_integerMode) v = Math.Round(v);
            // ValueChanged is raised only on a real change; SetValue still raises ValueUpdated
            // every time.
            bool changed = v != m_value;
            m_value = v;
            try
            {
                // The bar raises its own ValueChanged when Value is set here; m_inner makes
                // Event_BarValueChanged ignore it, and finally clears it even if the set throws.
                m_inner = true;
                m_bar.Value = ToBar(v);
            }
            finally
            {
                m_inner = false;
            }
            UpdateText();
            if (raise && changed) OnValueChanged();
        }

        private int ToBar(double v)
        {
            if (m_integerMode)
            {
                return (int)Math.Max(m_bar.Minimum, Math.Min(m_bar.Maximum, Math.Round(v)));
            }
            // With min 0 and max 2, v 0.5 gives position 250; values outside the range clamp to 0
            // or 1000, while m_value keeps the exact value.
            double w = m_max - m_min;
            // An empty range would divide by zero, so the bar sits at 0.
            if (w == 0) return 0;
            int p = (int)Math.Round((v - m_min) / w * Steps);
            return Math.Max(0, Math.Min(Steps, p));
        }

        private void Event_BarValueChanged(object sender, EventArgs e)
        {
            // Without this guard, moving the bar from SetValueInner would overwrite m_value with
            // the bar position, losing values outside the range or finer than one step.
            if (m_inner) return;
            // Maps the position back linearly, e.g. min 0, max 2, position 250 gives 0.5; in
            // IntegerMode the position is the value itself.
            double v = m_integerMode ? m_bar.Value : m_min + (m_max - m_min) * m_bar.Value / Steps;
            if (v == m_value) return;
            m_value = v;
            UpdateText();
            OnValueChanged();
        }

        private void ApplyText()
        {
            double v;
            if (double.TryParse(m_text.Text, out v))
            {
                // An equal value raises no event; text that does not parse leaves the value as is.
                if (v != m_value)
                {
                    SetValueInner(v, true);
                    OnValueUpdated();
                }
            }
            // Always rewrites the text, which puts back the current value after bad input and
            // normalizes the format.
            UpdateText();
        }

        private void UpdateText()
        {
            // With 3 digits, 0.5 shows as "0.500".
            m_text.Text = m_integerMode ? m_value.ToString("0") : m_value.ToString("F" + m_significant.ToString());
        }

        private void UpdateEnable()
        {
            // Disabled only when CheckMode and CheckOnEnable are both on and the box is unchecked.
            bool en = !m_checkMode || !m_checkOnEnable || m_check.Checked;
            m_bar.Enabled = en;
            m_text.Enabled = en;
        }

        private void LayoutParts()
        {
            // Layout can be requested before the child controls are created.
            if (m_check == null) return;
            int x = 0;
            int h = ClientSize.Height;
            m_check.Visible = m_checkMode;
            if (m_checkMode)
            {
                m_check.SetBounds(x, 0, 16, h);
                x += 16;
            }
            m_name.Visible = m_nameWidth > 0;
            if (m_nameWidth > 0)
            {
                m_name.SetBounds(x, 0, m_nameWidth, h);
                x += m_nameWidth;
            }
            int tw = m_text.Width;
            // The text box keeps its width and the bar takes the rest, e.g. 150 − 16 − 0 − 44 =
            // 90; never below 0.
            int bw = Math.Max(0, ClientSize.Width - x - tw);
            m_bar.SetBounds(x, 0, bw, h);
            m_text.SetBounds(x + bw, 0, tw, h);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            LayoutParts();
        }

        protected virtual void OnValueChanged()
        {
            if (ValueChanged != null) ValueChanged(this, EventArgs.Empty);
        }

        protected virtual void OnValueUpdated()
        {
            if (ValueUpdated != null) ValueUpdated(this, EventArgs.Empty);
        }
    }
}
