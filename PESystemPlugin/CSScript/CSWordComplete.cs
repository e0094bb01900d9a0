namespace PESystemPlugin.CSScript {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// 入力補完. 挿入点の前の語を登録語から補い,候補が複数ならドロップリストで選ばせます.
    /// </summary>
    internal class CSWordComplete {
        /// <summary>ドロップリストに出す候補の最大数</summary>
        private const int MaxDropItems = 30;

        private List<string> m_words = new List<string>();
        private ContextMenuStrip m_dropList;
        private TextBox m_target;
        private int m_wordStart;
        private int m_wordLength;

        /// <summary>
        /// 補完語を登録します. savePath のファイルがあれば,その各行(ユーザ登録語)も加えます.
        /// </summary>
        /// <param name="savePath">ユーザ登録語ファイル(1行1語)</param>
        /// <param name="words">補完語</param>
        public void InitializeWord(string savePath, string[] words) {
            Dictionary<string, int> table = new Dictionary<string, int>();
            List<string> list = new List<string>();
            Action<string> add = (w) => {
                w = w.Trim();
                // Words are trimmed first. Empty words are skipped, and only the first copy of a
                // repeated word is kept.
                if (w.Length == 0 || table.ContainsKey(w)) return;
                table.Add(w, 0);
                list.Add(w);
            };
            foreach (string w in words) {
                add(w);
            }
            if (File.Exists(savePath)) {
                // User words are read as UTF-8 after the given words, so a user word equal to a
                // given word is ignored.
                foreach (string w in File.ReadAllLines(savePath, Encoding.UTF8)) {
                    add(w);
                }
            }
            // Ordinal order puts uppercase before lowercase. The drop list shows candidates in
            // this order.
            list.Sort(StringComparer.Ordinal);
            this.m_words = list;
        }

        /// <summary>
        /// 候補のドロップリストを作ります.
        /// </summary>
        public void InitializeDropList() {
            if (this.m_dropList != null) {
                this.m_dropList.Dispose();
            }
            this.m_dropList = new ContextMenuStrip();
            this.m_dropList.ShowImageMargin = false;
            this.m_dropList.ItemClicked += this.DropList_ItemClicked;
        }

        /// <summary>
        /// 挿入点の前の語を補完します.
        /// </summary>
        /// <param name="text">対象TextBox</param>
        public void CompleteText(TextBox text) {
            int end = text.SelectionStart;
            int start = end;
            string src = text.Text;
            // Scans back over letters, digits and '_'. With "foo.ba" before the caret, the prefix
            // is "ba".
            while (start > 0 && IsWordChar(src[start - 1])) {
                start--;
            }
            // There is nothing to complete at position 0 or right after a non-word character.
            if (start == end) return;
            string prefix = src.Substring(start, end - start);

            List<string> candidates = new List<string>();
            foreach (string w in this.m_words) {
                // Matching is case-sensitive. A word equal to the prefix is skipped because it
                // adds nothing.
                if (w.StartsWith(prefix, StringComparison.Ordinal) && w.Length > prefix.Length) {
                    candidates.Add(w);
                }
            }
            if (candidates.Count == 0) return;

            this.m_target = text;
            this.m_wordStart = start;
            this.m_wordLength = prefix.Length;
            if (candidates.Count == 1) {
                this.ReplaceWord(candidates[0]);
                return;
            }

            // 候補に共通する部分までは先に補う
            string common = candidates[0];
            foreach (string w in candidates) {
                // With candidates "SetEvent" and "SetBone" and prefix "Se", common ends as "Set".
                int n = 0;
                while (n < common.Length && n < w.Length && common[n] == w[n]) n++;
                common = common.Substring(0, n);
            }
            if (common.Length > prefix.Length) {
                // ReplaceWord updates m_wordLength, so a later pick from the list replaces the
                // extended word whole.
                this.ReplaceWord(common);
            }

            if (this.m_dropList == null) {
                this.InitializeDropList();
            }
            this.m_dropList.Items.Clear();
            // Only the first 30 in sorted order are listed.
            for (int i = 0; i < candidates.Count && i < MaxDropItems; i++) {
                this.m_dropList.Items.Add(candidates[i]);
            }
            Point pos = text.GetPositionFromCharIndex(Math.Max(0, text.SelectionStart - 1));
            // Moved down one line height so the list does not cover the text being typed.
            pos.Y += text.Font.Height;
            this.m_dropList.Show(text, pos);
        }

        private void DropList_ItemClicked(object sender, ToolStripItemClickedEventArgs e) {
            // m_target is set only once CompleteText has found candidates.
            if (this.m_target != null) {
                this.ReplaceWord(e.ClickedItem.Text);
            }
        }

        /// <summary>
        /// 補完中の語を指定の語で置き換えます.
        /// </summary>
        private void ReplaceWord(string word) {
            // The typed part is selected and overwritten, so the prefix is not entered twice.
            this.m_target.Select(this.m_wordStart, this.m_wordLength);
            this.m_target.SelectedText = word;
            // The word length is kept so that a later replacement covers the whole inserted word.
            this.m_wordLength = word.Length;
            this.m_target.SelectionStart = this.m_wordStart + word.Length;
            this.m_target.SelectionLength = 0;
        }

        private static bool IsWordChar(char ch) {
            return char.IsLetterOrDigit(ch) || ch == '_';
        }
    }
}
