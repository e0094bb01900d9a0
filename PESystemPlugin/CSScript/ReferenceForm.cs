namespace PESystemPlugin.CSScript {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// スクリプトが参照するアセンブリの編集ダイアログ. GACの一覧またはファイルから追加します.
    /// </summary>
    internal class ReferenceForm : Form {
        /// <summary>
        /// true なら表示時にGACの一覧を作ります(GACHelperの読み込み).
        /// </summary>
        public bool EnumAssembly { get; set; }

        /// <summary>
        /// GAC一覧の取得に使うヘルパ
        /// </summary>
        public GACEnumHelper GACHelper { get; set; }

        /// <summary>
        /// 参照アセンブリ(ファイル名またはパス)
        /// </summary>
        public List<string> ReferenceAssemblyList {
            get {
                List<string> list = new List<string>();
                foreach (object item in this.lstReference.Items) {
                    list.Add((string)item);
                }
                return list;
            }
            set {
                this.lstReference.Items.Clear();
                if (value != null) {
                    this.lstReference.Items.AddRange(value.ToArray());
                }
            }
        }

        private ListBox lstReference;
        private ListBox lstGac;
        private Label lblReference;
        private Label lblGac;
        private Button btnRemove;
        private Button btnAdd;
        private Button btnBrowse;
        private Button btnOK;
        private Button btnCancel;
        private ProgressBar progress;

        public ReferenceForm()
            : base() {
            InitializeComponent();
        }

        private void InitializeComponent() {
            this.lstReference = new ListBox();
            this.lstGac = new ListBox();
            this.lblReference = new Label();
            this.lblGac = new Label();
            this.btnRemove = new Button();
            this.btnAdd = new Button();
            this.btnBrowse = new Button();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.progress = new ProgressBar();
            this.SuspendLayout();

            this.lblReference.Text = "参照アセンブリ";
            this.lblReference.Location = new Point(8, 8);
            this.lblReference.AutoSize = true;
            this.lstReference.Location = new Point(8, 28);
            this.lstReference.Size = new Size(260, 300);
            this.lstReference.SelectionMode = SelectionMode.MultiExtended;
            this.lstReference.HorizontalScrollbar = true;
            this.lstReference.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;

            this.btnRemove.Text = "削除";
            this.btnRemove.Location = new Point(8, 336);
            this.btnRemove.Size = new Size(80, 24);
            this.btnRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnRemove.Click += this.btnRemove_Click;

            this.btnBrowse.Text = "参照...";
            this.btnBrowse.Location = new Point(96, 336);
            this.btnBrowse.Size = new Size(80, 24);
            this.btnBrowse.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnBrowse.Click += this.btnBrowse_Click;

            this.lblGac.Text = "GAC";
            this.lblGac.Location = new Point(280, 8);
            this.lblGac.AutoSize = true;
            this.lstGac.Location = new Point(280, 28);
            this.lstGac.Size = new Size(300, 300);
            this.lstGac.SelectionMode = SelectionMode.MultiExtended;
            this.lstGac.HorizontalScrollbar = true;
            this.lstGac.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lstGac.DoubleClick += this.btnAdd_Click;

            this.btnAdd.Text = "← 追加";
            this.btnAdd.Location = new Point(280, 336);
            this.btnAdd.Size = new Size(80, 24);
            this.btnAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnAdd.Click += this.btnAdd_Click;

            this.progress.Location = new Point(8, 372);
            this.progress.Size = new Size(400, 20);
            this.progress.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.progress.Visible = false;

            this.btnOK.Text = "OK";
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(414, 370);
            this.btnOK.Size = new Size(80, 24);
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            this.btnCancel.Text = "キャンセル";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(500, 370);
            this.btnCancel.Size = new Size(80, 24);
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(588, 402);
            this.Controls.AddRange(new Control[] {
                this.lblReference, this.lstReference, this.btnRemove, this.btnBrowse,
                this.lblGac, this.lstGac, this.btnAdd, this.progress, this.btnOK, this.btnCancel });
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "参照アセンブリの追加";
            this.Shown += this.ReferenceForm_Shown;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void ReferenceForm_Shown(object sender, EventArgs e) {
            // Without a helper, the GAC list is left as it was.
            if (this.GACHelper == null) return;
            try {
                if (this.EnumAssembly) {
                    this.Cursor = Cursors.WaitCursor;
                    // A count of 0 still gives a valid maximum of 1.
                    this.progress.Maximum = Math.Max(1, this.GACHelper.CheckAssembly());
                    this.progress.Value = 0;
                    this.progress.Visible = true;
                    this.GACHelper.EnumAssemblies((i) => {
                        // Value is stepped once per call instead of being set from i, because i
                        // restarts for each GAC list. The check keeps Value from passing Maximum,
                        // which ProgressBar rejects with an exception.
                        if (this.progress.Value < this.progress.Maximum) {
                            this.progress.Value++;
                        }
                    });
                }
            }
            catch (Exception) {
                // GACが無い環境ではファイルからの追加のみ
            }
            finally {
                this.progress.Visible = false;
                this.Cursor = Cursors.Default;
            }

            this.lstGac.BeginUpdate();
            this.lstGac.Items.Clear();
            // When EnumAssembly is false, a helper enumerated earlier still fills the list without
            // scanning again.
            if (this.GACHelper.AssemblyData != null) {
                foreach (GACEnumHelper.GACDataType g in this.GACHelper.AssemblyData) {
                    // The structs are stored as items. ToString shows Name, and btnAdd_Click casts
                    // them back.
                    this.lstGac.Items.Add(g);
                }
            }
            this.lstGac.EndUpdate();
        }

        /// <summary>
        /// 既に同じファイル名が登録されていなければ追加します.
        /// </summary>
        private void AddReference(string path) {
            // Duplicates are matched by file name alone, ignoring case. "C:\a\Foo.dll" and
            // "D:\b\foo.dll" count as the same, and the entry already in the list is kept.
            string name = System.IO.Path.GetFileName(path);
            foreach (object item in this.lstReference.Items) {
                if (string.Equals(System.IO.Path.GetFileName((string)item), name, StringComparison.OrdinalIgnoreCase)) {
                    return;
                }
            }
            this.lstReference.Items.Add(path);
        }

        private void btnAdd_Click(object sender, EventArgs e) {
            foreach (object item in this.lstGac.SelectedItems) {
                // The full path from the GAC is added, not just the file name.
                this.AddReference(((GACEnumHelper.GACDataType)item).Location);
            }
        }

        private void btnRemove_Click(object sender, EventArgs e) {
            // Removing from the highest selected index down keeps the lower indices still to be
            // removed valid.
            for (int i = this.lstReference.SelectedIndices.Count - 1; i >= 0; i--) {
                this.lstReference.Items.RemoveAt(this.lstReference.SelectedIndices[i]);
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e) {
            using (OpenFileDialog form = new OpenFileDialog()) {
                form.Filter = "dllファイル (*.dll)|*.dll|exeファイル (*.exe)|*.exe|すべてのファイル (*.*)|*.*";
                form.Multiselect = true;
                if (form.ShowDialog() == DialogResult.OK) {
                    foreach (string path in form.FileNames) {
                        this.AddReference(path);
                    }
                }
            }
        }
    }
}
