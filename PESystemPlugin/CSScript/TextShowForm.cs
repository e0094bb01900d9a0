namespace PESystemPlugin.CSScript {
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// テキストの表示/編集フォーム(ヘッダ,フッタコードやusing項目の編集に使用)
    /// </summary>
    internal class TextShowForm : Form {
        private TextBox txtView;
        private Panel panelButtons;
        private Button btnOK;
        private Button btnCancel;
        private bool m_enableOK = true;
        private bool m_enableCancel = true;

        /// <summary>
        /// false の時,ユーザによる閉じる操作はフォームを隠すだけになります.
        /// </summary>
        public bool EnableClose { get; set; }

        /// <summary>
        /// 表示/編集テキスト
        /// </summary>
        public string ViewText {
            get { return this.txtView.Text; }
            set { this.txtView.Text = value; }
        }

        /// <summary>
        /// 表示テキストの行数(改行数+1)
        /// </summary>
        public int ViewTextLines {
            get {
                // Counts only line feeds. Empty text gives 1, "a\r\nb" gives 2, and "a\n" also
                // gives 2 because a trailing newline starts a new line.
                int lines = 1;
                foreach (char ch in this.txtView.Text) {
                    if (ch == '\n') {
                        lines++;
                    }
                }
                return lines;
            }
        }

        /// <summary>
        /// OKボタンを表示するか
        /// </summary>
        public bool EnableOK {
            get { return this.m_enableOK; }
            set {
                this.m_enableOK = value;
                this.btnOK.Visible = value;
                this.UpdateButtonPanel();
            }
        }

        /// <summary>
        /// キャンセルボタンを表示するか
        /// </summary>
        public bool EnableCancel {
            get { return this.m_enableCancel; }
            set {
                this.m_enableCancel = value;
                this.btnCancel.Visible = value;
                this.UpdateButtonPanel();
            }
        }

        public TextShowForm()
            : base() {
            InitializeComponent();
            this.EnableClose = true;
        }

        /// <summary>
        /// No AcceptButton is set, so Enter in the multiline box inserts a line break instead of
        /// pressing OK.
        /// </summary>
        private void InitializeComponent() {
            this.txtView = new TextBox();
            this.panelButtons = new Panel();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();

            this.txtView.Multiline = true;
            this.txtView.AcceptsReturn = true;
            this.txtView.AcceptsTab = true;
            this.txtView.WordWrap = false;
            this.txtView.ScrollBars = ScrollBars.Both;
            this.txtView.Font = new Font("MS Gothic", 9F);
            this.txtView.Dock = DockStyle.Fill;

            this.btnOK.Text = "OK";
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Size = new Size(80, 24);
            this.btnOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnOK.Location = new Point(this.panelButtons.Width - 172, 6);

            this.btnCancel.Text = "キャンセル";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Size = new Size(80, 24);
            this.btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnCancel.Location = new Point(this.panelButtons.Width - 86, 6);

            this.panelButtons.Height = 36;
            this.panelButtons.Dock = DockStyle.Bottom;
            this.panelButtons.Controls.Add(this.btnOK);
            this.panelButtons.Controls.Add(this.btnCancel);

            this.AcceptButton = null;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(500, 400);
            this.Controls.Add(this.txtView);
            this.Controls.Add(this.panelButtons);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "TextShowForm";
            this.FormClosing += this.Event_FormClosing;
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// ボタンが一つも無ければボタン欄を隠します.
        /// </summary>
        private void UpdateButtonPanel() {
            this.panelButtons.Visible = this.m_enableOK || this.m_enableCancel;
        }

        private void Event_FormClosing(object sender, FormClosingEventArgs e) {
            // Only user closing becomes hiding; application exit or shutdown still closes the
            // form, and a hidden instance keeps its text.
            if (!this.EnableClose && e.CloseReason == CloseReason.UserClosing) {
                e.Cancel = true;
                this.Visible = false;
            }
        }
    }
}
