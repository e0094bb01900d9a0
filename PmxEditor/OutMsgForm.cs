using System;
using System.Drawing;
using System.Windows.Forms;

namespace PmxEditor
{
    /// <summary>
    /// 処理中の表示
    /// </summary>
    class OutMsgForm : Form
    {
        /// <summary>
        /// 表示するメッセージ
        /// </summary>
        public Label TextLabel { get; private set; }

        public OutMsgForm()
        {
            this.TextLabel = new Label();
            this.SuspendLayout();

            this.TextLabel.Dock = DockStyle.Fill;
            this.TextLabel.Text = "处理中...";
            this.TextLabel.TextAlign = ContentAlignment.MiddleCenter;

            this.ClientSize = new Size(171, 95);
            this.Controls.Add(this.TextLabel);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.ControlBox = false;
            this.ShowInTaskbar = false;
            // Manual keeps the Location from SetPosition when the form is shown.
            this.StartPosition = FormStartPosition.Manual;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// 親フォームの中央に置く
        /// </summary>
        public void SetPosition(Form owner)
        {
            // The division truncates: owner Left 100 and Width 800 with a form 171 wide give X =
            // 100 + 314 = 414.
            this.Location = new Point(
                owner.Left + (owner.Width - this.Width) / 2,
                owner.Top + (owner.Height - this.Height) / 2);
        }

        /// <summary>
        /// 処理中の表示を出して処理を行う.<br/>
        /// 処理が例外で抜けても表示は閉じる(例外はそのまま呼び出し元へ)
        /// </summary>
        public static void ShowProc(Form owner, Action proc, string msg = null)
        {
            OutMsgForm form = null;
            // Captured first so the finally block restores it even if construction or proc throws.
            Cursor cursor = owner.Cursor;
            try
            {
                owner.Cursor = Cursors.WaitCursor;
                form = new OutMsgForm();
                if (msg != null) form.TextLabel.Text = msg;
                // Set before SetPosition, which centres by Width and Height. This replaces the
                // constructor's client size with an outer size of the same numbers.
                form.Size = new Size(171, 95);
                form.SetPosition(owner);
                form.Cursor = Cursors.WaitCursor;
                form.Show(owner);
                // Lets the form paint before proc blocks the UI thread.
                Application.DoEvents();

                proc();
            }
            finally
            {
                owner.Cursor = cursor;
                if (form != null)
                {
                    form.Close();
                    form.Dispose();
                }
            }
        }
    }
}
