using System;
using System.Drawing;
using System.Windows.Forms;

namespace PmxViewForm
{
    /// <summary>
    /// 状態(テキスト)の表示窓
    /// </summary>
    class StateView : Form
    {
        private TextBox txtState;

        /// <summary>
        /// 処理ボタン.表示/文字/処理は使う側で設定する
        /// </summary>
        public Button ProcButton { get; private set; }

        /// <summary>
        /// trueならユーザーが閉じても破棄せずに隠す
        /// </summary>
        public bool NonCloseForm { get; set; }

        public StateView()
        {
            this.txtState = new TextBox();
            this.ProcButton = new Button();
            this.SuspendLayout();

            this.txtState.Dock = DockStyle.Fill;
            this.txtState.Multiline = true;
            this.txtState.ReadOnly = true;
            this.txtState.ScrollBars = ScrollBars.Both;
            this.txtState.WordWrap = false;
            this.txtState.BackColor = SystemColors.Window;

            this.ProcButton.Dock = DockStyle.Bottom;
            this.ProcButton.Height = 24;
            // Stays hidden until the owner gives it a caption and a Click handler and shows it.
            this.ProcButton.Visible = false;

            this.ClientSize = new Size(300, 260);
            this.Controls.Add(this.txtState);
            this.Controls.Add(this.ProcButton);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);

            this.FormClosing += (sender, e) =>
            {
                // Only a close started by the user becomes a hide. Closes from the owner, from
                // shutdown or from code still dispose the form even when NonCloseForm is true.
                if (this.NonCloseForm && e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = true;
                    this.Visible = false;
                }
            };
        }

        /// <summary>
        /// 表示するテキストを設定
        /// </summary>
        public void SetStateMessage(string text)
        {
            this.txtState.Text = text;
            // Leaves nothing selected and the caret at the start, so new text is not shown
            // highlighted.
            this.txtState.Select(0, 0);
        }
    }
}
