using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace PmxEditor
{
    /// <summary>
    /// プリセット(テンプレート)ファイルの読み込み
    /// </summary>
    static class PmxTemplateManagerS
    {
        /// <summary>
        /// SoftBodyのプリセット(ファイルの順)
        /// </summary>
        public static List<SoftBodyTemplate> SoftBody { get; private set; } = new List<SoftBodyTemplate>();

        /// <summary>
        /// プリセットファイルを読み直す.空行・';'で始まる行・読めない行は飛ばす
        /// </summary>
        public static void Reload()
        {
            List<SoftBodyTemplate> list = new List<SoftBodyTemplate>();
            string path = CommonDataPath.TemplatePath_SoftBody;
            if (File.Exists(path))
            {
                // Presets are read as Shift_JIS text, with one template per line.
                foreach (string line in File.ReadAllLines(path, Encoding.GetEncoding("shift_jis")))
                {
                    string s = line.Trim();
                    if (s.Length == 0 || s[0] == ';') continue;
                    SoftBodyTemplate t = SoftBodyTemplate.FromText(s);
                    if (t != null) list.Add(t);
                }
            }
            // The list is filled completely and then swapped in, so readers of SoftBody never see
            // a half-built list. A missing file leaves it empty.
            SoftBody = list;
        }
    }
}
