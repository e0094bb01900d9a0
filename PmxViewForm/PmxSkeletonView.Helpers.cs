using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PmxViewForm
{
    internal partial class PmxSkeletonView
    {
        /// <summary>
        /// srcの番号をdstに（重複なしで）加え、srcがリストなら空にする（一方のリストから他方へ移す）
        /// </summary>
        private static void addClear(IList<int> src, List<int> dst)
        {
            // Numbers already in dst, or repeated in src, are skipped, so dst never gains a
            // duplicate and keeps the order in which numbers first appear.
            foreach (int i in src)
            {
                if (!dst.Contains(i)) dst.Add(i);
            }
            var list = src as List<int>;
            // Only a List<int> other than dst is emptied; an array or other IList source is left
            // as it is, and passing the same list as both leaves it unchanged.
            if (list != null && !ReferenceEquals(list, dst)) list.Clear();
        }

        /// <summary>
        /// メニュー項目を開いたコンテキストメニューの表示元コントロール（コンテキストメニュー以外ならnull）
        /// </summary>
        private static Control getCMenuSrcCtrl(object sender)
        {
            var item = sender as ToolStripItem;
            // This climbs through OwnerItem so that an item in a nested submenu still reaches the
            // ContextMenuStrip at the top.
            while (item != null)
            {
                var cms = item.Owner as ContextMenuStrip;
                if (cms != null) return cms.SourceControl;
                item = item.OwnerItem;
            }
            var menu = sender as ContextMenuStrip;
            return menu != null ? menu.SourceControl : null;
        }

        /// <summary>
        /// ツリーで選択中のアンカー（msgなら未選択時に知らせる）
        /// </summary>
        private PmxEditor.Anchor GetNodeSelectedAnchor(out int ix, bool msg)
        {
            var ac = GetNodeSelectedAnchor(out ix);
            if (ac == null && msg)
            {
                MessageBox.Show("请选择锚点.", "确认", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return ac;
        }

        /// <summary>
        /// 処理内容の通知（タイトルに表示）
        /// </summary>
        private void MessageText(string text)
        {
            if (m_defaultText == null) m_defaultText = this.Text;
            this.Text = string.IsNullOrEmpty(text) ? m_defaultText : m_defaultText + " - " + text;
        }
        private string m_defaultText;
    }
}
