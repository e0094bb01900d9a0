using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace PmxViewForm
{
    /// <summary>
    /// フォームの表示文字列の差し替え（ローカライズ）
    /// The designer code sets every text; load_resources then replaces texts with those found in
    /// "Lang/&lt;form type name&gt;.txt" next to the program, one "ControlName=Text" per line, if
    /// that file exists. Without the file the designer texts stay.
    /// </summary>
    class LocalizeResource
    {
        /// <summary>
        /// 文字列ファイルのフォルダ
        /// </summary>
        public string Folder { get; set; }

        public LocalizeResource()
        {
            // The path is resolved against the program folder, not the current directory, so the
            // lookup does not depend on where the program was started.
            Folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Lang");
        }

        /// <summary>
        /// コントロール（子・メニュー項目を含む）の文字列を差し替える
        /// </summary>
        public void load_resources(Control ctrl)
        {
            try
            {
                var table = LoadTable(ctrl.GetType().Name);
                // With no file, or no line that has a key, every text stays unchanged, including
                // the caption.
                if (table.Count <= 0) return;
                string text;
                // "$this" is the key for the form's own caption.
                if (table.TryGetValue("$this", out text)) ctrl.Text = text;
                Apply(ctrl, table);
            }
            catch (Exception) { }
        }

        private Dictionary<string, string> LoadTable(string name)
        {
            var table = new Dictionary<string, string>();
            string path = Path.Combine(Folder, name + ".txt");
            if (!File.Exists(path)) return table;
            foreach (var line in File.ReadAllLines(path))
            {
                int p = line.IndexOf('=');
                // Lines without '=' and lines whose key would be empty are skipped. Only the key
                // is trimmed, and a later duplicate key wins. A literal \n in the value becomes a
                // line break, so "label1=A\nB" gives two lines.
                if (p <= 0) continue;
                table[line.Substring(0, p).Trim()] = line.Substring(p + 1).Replace("\\n", Environment.NewLine);
            }
            return table;
        }

        private static void Apply(Control ctrl, Dictionary<string, string> table)
        {
            string text;
            foreach (Control c in ctrl.Controls)
            {
                if (!string.IsNullOrEmpty(c.Name) && table.TryGetValue(c.Name, out text)) c.Text = text;
                var ts = c as ToolStrip;
                // Menu items are not in Controls, so a ToolStrip's items are walked separately.
                if (ts != null) ApplyItems(ts.Items, table);
                if (c.ContextMenuStrip != null) ApplyItems(c.ContextMenuStrip.Items, table);
                Apply(c, table);
            }
        }

        private static void ApplyItems(ToolStripItemCollection items, Dictionary<string, string> table)
        {
            string text;
            foreach (ToolStripItem item in items)
            {
                if (!string.IsNullOrEmpty(item.Name) && table.TryGetValue(item.Name, out text)) item.Text = text;
                var dd = item as ToolStripDropDownItem;
                if (dd != null) ApplyItems(dd.DropDownItems, table);
            }
        }
    }

    /// <summary>
    /// デザイナから使う文字列差し替え
    /// </summary>
    static class ldr
    {
        /// <summary>
        /// This is the one shared instance. The aliases in the other namespaces return this same
        /// object.
        /// </summary>
        public static readonly LocalizeResource Instance = new LocalizeResource();
    }
}

namespace PmxViewUI.Localyze
{
    /// <summary>
    /// デザイナから使う文字列差し替え
    /// </summary>
    static class LocalyzeDesignerResource
    {
        public static PmxViewForm.LocalizeResource Instance { get { return PmxViewForm.ldr.Instance; } }
    }
}

namespace PmxEditor
{
    /// <summary>
    /// デザイナから使う文字列差し替え
    /// </summary>
    static class ldr
    {
        public static readonly PmxViewForm.LocalizeResource Instance = PmxViewForm.ldr.Instance;
    }
}
