using System;
using System.Drawing;
using System.Windows.Forms;

namespace PmxEditor
{
    /// <summary>
    /// モデル情報(名前・コメントの日本語/英語)を並べて編集する
    /// </summary>
    class TagEditForm : Form
    {
        /// <summary>
        /// 編集をモデルへ反映した
        /// </summary>
        public event EventHandler Event_ChangedPmx;

        private Func<PmxS> m_getPmx;
        private LegacyUndoManager m_undo;

        private TextBox txtName;
        private TextBox txtNameE;
        private TextBox txtComment;
        private TextBox txtCommentE;
        private Button btnApply;
        private Button btnReload;

        /// <summary>
        /// getPmx is read on every load and apply, so the editor follows a model that was
        /// reopened in the meantime.
        /// </summary>
        public TagEditForm(Func<PmxS> getPmx, LegacyUndoManager undo)
        {
            m_getPmx = getPmx;
            m_undo = undo;

            this.txtName = new TextBox();
            this.txtNameE = new TextBox();
            this.txtComment = new TextBox();
            this.txtCommentE = new TextBox();
            this.btnApply = new Button();
            this.btnReload = new Button();

            TableLayoutPanel table = new TableLayoutPanel();
            table.Dock = DockStyle.Fill;
            table.ColumnCount = 2;
            table.RowCount = 3;
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            // Fixed 20 px label row and 26 px name row; the comment row takes all the remaining
            // height.
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            table.Controls.Add(new Label() { Text = "日本語", Dock = DockStyle.Fill, TextAlign = ContentAlignment.BottomLeft }, 0, 0);
            table.Controls.Add(new Label() { Text = "English", Dock = DockStyle.Fill, TextAlign = ContentAlignment.BottomLeft }, 1, 0);

            this.txtName.Dock = DockStyle.Fill;
            this.txtNameE.Dock = DockStyle.Fill;
            foreach (TextBox txt in new TextBox[] { this.txtComment, this.txtCommentE })
            {
                txt.Dock = DockStyle.Fill;
                txt.Multiline = true;
                // With AcceptsReturn set, Enter inserts a line break in the comment boxes.
                txt.AcceptsReturn = true;
                txt.ScrollBars = ScrollBars.Both;
                txt.WordWrap = false;
            }
            table.Controls.Add(this.txtName, 0, 1);
            table.Controls.Add(this.txtNameE, 1, 1);
            table.Controls.Add(this.txtComment, 0, 2);
            table.Controls.Add(this.txtCommentE, 1, 2);

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Height = 30;
            this.btnApply.Text = "应用";
            this.btnApply.Click += new EventHandler(btnApply_Click);
            this.btnReload.Text = "重新读取";
            this.btnReload.Click += (sender, e) => LoadFromPmx();
            buttons.Controls.Add(this.btnApply);
            buttons.Controls.Add(this.btnReload);

            this.ClientSize = new Size(520, 320);
            this.Controls.Add(table);
            // Added after the table so its bottom dock is laid out first. The table's fill then
            // takes only the space left above the buttons.
            this.Controls.Add(buttons);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Tag编辑";

            // Shows the model's current texts each time the editor is opened.
            this.VisibleChanged += (sender, e) =>
            {
                // VisibleChanged also fires on hide. Only showing reloads, so hiding never touches
                // the boxes.
                if (this.Visible) LoadFromPmx();
            };
        }

        /// <summary>
        /// モデルの値を読み込む
        /// </summary>
        private void LoadFromPmx()
        {
            PmxS pmx = m_getPmx();
            // With no model open, the boxes keep whatever they held.
            if (pmx == null) return;

            this.txtName.Text = pmx.ModelInfo.ModelName;
            this.txtNameE.Text = pmx.ModelInfo.ModelNameE;
            this.txtComment.Text = pmx.ModelInfo.Comment;
            this.txtCommentE.Text = pmx.ModelInfo.CommentE;
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            try
            {
                PmxS pmx = m_getPmx();
                // With no model, nothing is written, no undo entry is recorded and no event is
                // raised.
                if (pmx == null) return;

                // The undo snapshot is taken before the texts change.
                m_undo.SetUndo(LegacyUndoType.ModelInfo, 0);
                pmx.ModelInfo.ModelName = this.txtName.Text;
                pmx.ModelInfo.ModelNameE = this.txtNameE.Text;
                pmx.ModelInfo.Comment = this.txtComment.Text;
                pmx.ModelInfo.CommentE = this.txtCommentE.Text;

                // Raised only after all four fields are written. If anything above throws, the
                // event is skipped and fields already assigned stay assigned.
                if (Event_ChangedPmx != null) Event_ChangedPmx(this, EventArgs.Empty);
            }
            catch (Exception)
            {
                // Failures from the getter, the undo manager or an event listener all end in this
                // message.
                MessageBox.Show("应用失败了.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
