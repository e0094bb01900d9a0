using System;
using System.Drawing;
using System.Windows.Forms;

namespace PmxEditor
{
    /// <summary>
    /// 名前・コメントの日本語/英語表示の切り替え(JP/EN)
    /// </summary>
    class JESelect : UserControl
    {
        /// <summary>
        /// 日本語
        /// </summary>
        public RadioButton JP { get; private set; }
        /// <summary>
        /// 英語
        /// </summary>
        public RadioButton EN { get; private set; }

        /// <summary>
        /// 日本語表示か
        /// </summary>
        public bool IsJP
        {
            // Only JP is read. Because JP starts checked, IsJP stays true until EN is chosen.
            get { return this.JP.Checked; }
        }

        public JESelect()
        {
            this.JP = new RadioButton();
            this.EN = new RadioButton();
            this.SuspendLayout();

            this.JP.Appearance = Appearance.Button;
            this.JP.Checked = true;
            this.JP.Dock = DockStyle.Left;
            this.JP.FlatStyle = FlatStyle.Popup;
            this.JP.Margin = new Padding(0);
            this.JP.Text = "JP";
            this.JP.TextAlign = ContentAlignment.MiddleCenter;
            this.JP.Width = 25;

            this.EN.Appearance = Appearance.Button;
            this.EN.Dock = DockStyle.Fill;
            this.EN.FlatStyle = FlatStyle.Popup;
            this.EN.Margin = new Padding(0);
            this.EN.Text = "EN";
            this.EN.TextAlign = ContentAlignment.MiddleCenter;

            // Both buttons sit on this control, so checking one clears the other.
            this.Controls.Add(this.EN);
            // EN is added before JP, which keeps the Fill button in front. JP is then docked to
            // the left first and EN takes the remaining width.
            this.Controls.Add(this.JP);
            this.Size = new Size(50, 20);
            // The split follows resizes. At width 51, JP gets 25 and EN fills the other 26.
            this.SizeChanged += (sender, e) => { this.JP.Width = this.Width / 2; };
            this.ResumeLayout(false);
        }
    }
}
