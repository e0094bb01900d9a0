namespace PESystemPlugin.CSScript {
    using System;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// サンプルスクリプトの一覧ビュー. ダブルクリックでスクリプトを開きます.
    /// </summary>
    internal class SampleView : Form {

        /// <summary>
        /// スクリプトを開くイベント引数
        /// </summary>
        public class ScriptOpenEventArgs : EventArgs {
            /// <summary>スクリプトファイルのパス</summary>
            public string Path { get; private set; }

            public ScriptOpenEventArgs(string path) {
                this.Path = path;
            }
        }

        /// <summary>スクリプトが選ばれた時</summary>
        public event EventHandler<ScriptOpenEventArgs> OpenScript;

        /// <summary>
        /// false の時,ユーザによる閉じる操作はフォームを隠すだけになります.
        /// </summary>
        public bool CanUserClose { get; set; }

        private TreeView treeSamples;

        public SampleView()
            : base() {
            InitializeComponent();
            // Closing really closes by default; an owner that wants to reuse the window sets this
            // to false.
            this.CanUserClose = true;
        }

        private void InitializeComponent() {
            this.treeSamples = new TreeView();
            this.SuspendLayout();

            this.treeSamples.Dock = DockStyle.Fill;
            this.treeSamples.HideSelection = false;
            this.treeSamples.NodeMouseDoubleClick += this.treeSamples_NodeMouseDoubleClick;

            this.ClientSize = new Size(300, 400);
            this.Controls.Add(this.treeSamples);
            this.ShowInTaskbar = false;
            this.Text = "SampleView";
            this.FormClosing += this.Event_FormClosing;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// サンプルフォルダを設定し,その中のスクリプト(*.cx, *.xml, *.txt)をフォルダごとに一覧します.
        /// </summary>
        /// <param name="folder">サンプルフォルダ</param>
        public void SetSamplesFolder(string folder) {
            this.treeSamples.BeginUpdate();
            // Clearing first makes a second call replace the list instead of adding to it.
            this.treeSamples.Nodes.Clear();
            AddFolder(this.treeSamples.Nodes, folder);
            this.treeSamples.ExpandAll();
            this.treeSamples.EndUpdate();
        }

        /// <summary>
        /// Recursion runs before the emptiness check, so a branch is dropped whenever nothing below
        /// it at any depth is a script.
        /// </summary>
        private static void AddFolder(TreeNodeCollection nodes, string folder) {
            string[] dirs = Directory.GetDirectories(folder);
            // Sorting gives a fixed, case-blind order, since the file system does not promise one.
            Array.Sort(dirs, StringComparer.OrdinalIgnoreCase);
            foreach (string dir in dirs) {
                TreeNode node = new TreeNode(Path.GetFileName(dir));
                AddFolder(node.Nodes, dir);
                // スクリプトを含まないフォルダは載せない
                if (node.Nodes.Count > 0) {
                    nodes.Add(node);
                }
            }

            string[] files = Directory.GetFiles(folder);
            Array.Sort(files, StringComparer.OrdinalIgnoreCase);
            foreach (string file in files) {
                string ext = Path.GetExtension(file).ToLower();
                if (ext == ".cx" || ext == ".xml" || ext == ".txt") {
                    // The label drops the extension, so a.cx and a.txt both show as "a"; the
                    // tooltip's full path tells them apart.
                    TreeNode node = nodes.Add(Path.GetFileNameWithoutExtension(file));
                    node.Tag = file;
                    node.ToolTipText = file;
                }
            }
        }

        private void treeSamples_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e) {
            // Folder nodes carry no Tag, so double-clicking one raises no event.
            string path = e.Node.Tag as string;
            if (path != null && this.OpenScript != null) {
                this.OpenScript(this, new ScriptOpenEventArgs(path));
            }
        }

        private void Event_FormClosing(object sender, FormClosingEventArgs e) {
            // Only user closing becomes hiding; application exit or shutdown still closes the
            // form.
            if (!this.CanUserClose && e.CloseReason == CloseReason.UserClosing) {
                e.Cancel = true;
                this.Visible = false;
            }
        }
    }
}
