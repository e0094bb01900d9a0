using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;

namespace PmxEditor
{
    /// <summary>
    /// 色設定ファイルの読み込み
    /// 1行1色 "R,G,B" (0～255、空白・タブ区切りも可)。空行と ; # // で始まる行は読み飛ばす。
    /// </summary>
    static class ColorLoader
    {
        /// <summary>
        /// File.ReadAllLines throws on a missing file, and this method does not catch it.
        /// </summary>
        public static Color[] LoadColors(string path)
        {
            var list = new List<Color>();
            foreach (string raw in File.ReadAllLines(path, Encoding.UTF8))
            {
                string line = raw.Trim();
                if (line.Length <= 0 || line.StartsWith(";") || line.StartsWith("#") || line.StartsWith("//"))
                    continue;

                // Separators may be mixed, so "10, 20 30" parses. Fields past the third are
                // ignored, so alpha always comes out as 255.
                string[] vs = line.Split(new char[] { ',', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                // Lines with fewer than three fields, or a non-integer field such as "1.5", are
                // skipped without error.
                if (vs.Length < 3) continue;

                int r, g, b;
                if (!int.TryParse(vs[0], out r) || !int.TryParse(vs[1], out g) || !int.TryParse(vs[2], out b))
                    continue;
                // Out-of-range values are clamped: 300 becomes 255 and -5 becomes 0.
                list.Add(Color.FromArgb(Clamp(r), Clamp(g), Clamp(b)));
            }
            return list.ToArray();
        }

        static int Clamp(int v)
        {
            return Math.Min(Math.Max(v, 0), 255);
        }
    }
}
