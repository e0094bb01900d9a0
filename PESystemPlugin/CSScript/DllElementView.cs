namespace PESystemPlugin.CSScript {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// プラグインDLLの要素一覧ビュー. ダブルクリックで要素名をコードへ貼り付けます.
    /// </summary>
    internal class DllElementView : Form {

        /// <summary>
        /// 貼り付けイベント引数
        /// </summary>
        public class PasteEventArgs : EventArgs {
            /// <summary>貼り付けるテキスト</summary>
            public string PasteText { get; private set; }

            public PasteEventArgs(string text) {
                this.PasteText = text;
            }
        }

        /// <summary>型が選ばれた時(型名を貼り付け)</summary>
        public event EventHandler<PasteEventArgs> ElementPasted;

        /// <summary>メンバが選ばれた時(格納変数があれば "変数.メンバ" を貼り付け)</summary>
        public event EventHandler<PasteEventArgs> MemberPasted;

        /// <summary>
        /// false の時,ユーザによる閉じる操作はフォームを隠すだけになります.
        /// </summary>
        public bool CanUserClose { get; set; }

        /// <summary>
        /// 要素の読み込み結果
        /// </summary>
        public DllElementLoader ElementLoader { get; private set; }

        private TreeView treeElements;
        private TextBox txtExplain;
        private Splitter splitter;

        public DllElementView()
            : base() {
            InitializeComponent();
            this.CanUserClose = true;
            this.ElementLoader = new DllElementLoader();
        }

        private void InitializeComponent() {
            this.treeElements = new TreeView();
            this.txtExplain = new TextBox();
            this.splitter = new Splitter();
            this.SuspendLayout();

            this.treeElements.Dock = DockStyle.Fill;
            this.treeElements.HideSelection = false;
            this.treeElements.AfterSelect += this.treeElements_AfterSelect;
            this.treeElements.NodeMouseDoubleClick += this.treeElements_NodeMouseDoubleClick;

            this.txtExplain.Dock = DockStyle.Bottom;
            this.txtExplain.Height = 80;
            this.txtExplain.Multiline = true;
            this.txtExplain.ReadOnly = true;
            this.txtExplain.BackColor = SystemColors.Window;
            this.txtExplain.ScrollBars = ScrollBars.Vertical;

            this.splitter.Dock = DockStyle.Bottom;

            this.ClientSize = new Size(360, 500);
            this.Controls.Add(this.treeElements);
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.txtExplain);
            this.ShowInTaskbar = false;
            this.Text = "DllElementView";
            this.FormClosing += this.Event_FormClosing;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// 指定アセンブリの要素を読み込んで一覧を作ります.
        /// </summary>
        /// <param name="assemblyPath">プラグインアセンブリのパス</param>
        public void Initialize(string assemblyPath) {
            // A fresh loader each time, so nothing from an earlier assembly carries over.
            this.ElementLoader = new DllElementLoader();
            this.ElementLoader.Load(assemblyPath);

            this.treeElements.BeginUpdate();
            this.treeElements.Nodes.Clear();
            Dictionary<string, TreeNode> nsNodes = new Dictionary<string, TreeNode>();
            TreeNode typeNode = null;
            // This relies on Explains listing each type before its members. A member seen before
            // any type has no node to go under and is dropped.
            foreach (DllElementLoader.ElementExplain e in this.ElementLoader.Explains) {
                if (e.Kind == 'T') {
                    string ns = e.DeclaringType.Namespace;
                    TreeNode nsNode;
                    if (!nsNodes.TryGetValue(ns, out nsNode)) {
                        nsNode = this.treeElements.Nodes.Add(ns);
                        nsNodes.Add(ns, nsNode);
                    }
                    typeNode = nsNode.Nodes.Add(e.Name);
                    typeNode.Tag = e;
                }
                else if (typeNode != null) {
                    // Constructors are shown under the type's own name instead of "#ctor".
                    TreeNode memberNode = typeNode.Nodes.Add(e.Name == "#ctor" ? e.DeclaringType.Name : e.Name);
                    memberNode.ToolTipText = e.Signature;
                    memberNode.Tag = e;
                }
            }
            this.treeElements.EndUpdate();
        }

        private void treeElements_AfterSelect(object sender, TreeViewEventArgs e) {
            DllElementLoader.ElementExplain ex = e.Node.Tag as DllElementLoader.ElementExplain;
            if (ex == null) {
                this.txtExplain.Text = "";
                return;
            }
            // The summary gets its own line only when it is not empty.
            this.txtExplain.Text = ex.Signature + (ex.Summary.Length > 0 ? Environment.NewLine + ex.Summary : "");
        }

        private void treeElements_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e) {
            DllElementLoader.ElementExplain ex = e.Node.Tag as DllElementLoader.ElementExplain;
            if (ex == null) return;

            if (ex.Kind == 'T') {
                if (this.ElementPasted != null) {
                    this.ElementPasted(this, new PasteEventArgs(ex.Name));
                }
                return;
            }

            string text;
            if (ex.Name == "#ctor") {
                // Always pastes empty parentheses, whichever constructor overload was chosen.
                text = "new " + ex.DeclaringType.Name + "()";
            }
            else {
                // ヘッダコードに格納変数がある型ならその変数から,静的メンバなら型名から呼び出す形にする
                string args = ElementNameTable.GetArgsName(ex.DeclaringType.FullName);
                if (args != null) {
                    text = args + "." + ex.Name;
                }
                else if (ex.IsStatic) {
                    text = ex.DeclaringType.Name + "." + ex.Name;
                }
                else {
                    // An instance member with no header variable pastes as its bare name.
                    text = ex.Name;
                }
            }
            if (this.MemberPasted != null) {
                this.MemberPasted(this, new PasteEventArgs(text));
            }
        }

        private void Event_FormClosing(object sender, FormClosingEventArgs e) {
            // Only a user close is turned into hiding. Closes for any other reason go ahead.
            if (!this.CanUserClose && e.CloseReason == CloseReason.UserClosing) {
                e.Cancel = true;
                this.Visible = false;
            }
        }
    }
}
