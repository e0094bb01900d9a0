using System;
using System.Windows.Forms;

namespace PmxEditor
{
    /// <summary>
    /// 確認ダイアログ
    /// </summary>
    static class DlgProc
    {
        /// <summary>
        /// はい/いいえ の確認.はいならtrue
        /// </summary>
        public static bool AskYN(string msg)
        {
            return AskYN(msg, "确认");
        }

        /// <summary>
        /// はい/いいえ の確認(タイトル指定).はいならtrue
        /// </summary>
        public static bool AskYN(string msg, string caption)
        {
            return MessageBox.Show(msg, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }
    }
}
