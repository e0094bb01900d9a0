using System;
using System.Drawing;
using System.Windows.Forms;

namespace PmxEditor
{
    /// <summary>
    /// 1行の文字列入力ダイアログ（説明ラベル・入力欄・OK/キャンセル）
    /// </summary>
    internal class InputDialog : Form
    {
        private Label lblMessage;
        private TextBox txtMessage;
        private Button btnOK;
        private Button btnCancel;

        public InputDialog()
        {
            lblMessage = new Label();
            txtMessage = new TextBox();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();

            lblMessage.AutoSize = false;
            lblMessage.Location = new Point(8, 4);
            // A height of 0 hides the label until SetLabelHeight gives it room.
            lblMessage.Size = new Size(200, 0);
            lblMessage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            txtMessage.Location = new Point(8, 8);
            txtMessage.Size = new Size(200, 20);
            txtMessage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Size = new Size(66, 23);
            // Bottom and right anchors keep both buttons in the lower right corner when
            // SetLabelHeight enlarges ClientSize.
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.Text = "取消";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Size = new Size(66, 23);
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            ClientSize = new Size(216, 66);
            // In the 216 by 66 client area, OK lands at (72, 37) and Cancel at (142, 37). Each is
            // 66 wide, which leaves a 4 pixel gap between them and 8 on the right.
            btnOK.Location = new Point(ClientSize.Width - 144, ClientSize.Height - 29);
            btnCancel.Location = new Point(ClientSize.Width - 74, ClientSize.Height - 29);
            Controls.AddRange(new Control[] { lblMessage, txtMessage, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "输入";
            ResumeLayout(false);

            // Selecting all the text on show lets typing replace a preset TextString.
            Shown += (sender, e) => { txtMessage.SelectAll(); txtMessage.Focus(); };
        }

        /// <summary>
        /// 入力欄
        /// </summary>
        public TextBox TextMessage { get { return txtMessage; } }

        /// <summary>
        /// 入力された文字列
        /// </summary>
        public string TextString
        {
            get { return txtMessage.Text; }
            set { txtMessage.Text = value; }
        }

        /// <summary>
        /// 説明の文字列
        /// </summary>
        public string LabelText
        {
            get { return lblMessage.Text; }
            set { lblMessage.Text = value; }
        }

        /// <summary>
        /// 説明ラベルの高さを設定し、その分だけ入力欄を下げてダイアログを広げる
        /// </summary>
        /// <param name="height">ラベルの高さ</param>
        /// <param name="expand">ダイアログを広げる高さ</param>
        public void SetLabelHeight(int height, int expand)
        {
            lblMessage.Height = height;
            // The text box sits 4 pixels under the label, which starts at 4. For example, height
            // 30 puts its top at 38, which is 30 below the default 8. Passing expand 30 then keeps
            // the original gap to the buttons.
            txtMessage.Top = lblMessage.Bottom + 4;
            ClientSize = new Size(ClientSize.Width, ClientSize.Height + expand);
        }
    }
}
