using System;
using System.Collections.Generic;
using System.IO;
using PmxLib;

namespace PmxEditor
{
    /// <summary>
    /// モデルのコメント中の readme 指定.<br/>
    /// "&lt;readme&gt;ファイル&lt;/readme&gt;" (閉じタグが無ければ行末まで)、1つのコメントに幾つでも書ける
    /// </summary>
    static class PmxReadmeTag
    {
        private const string TagOpen = "<readme>";
        private const string TagClose = "</readme>";

        /// <summary>
        /// readme の指定があるか
        /// </summary>
        public static bool ExistReadme(Pmx pmx)
        {
            return GetNames(pmx).Count > 0;
        }

        /// <summary>
        /// readme のパス.相対パスは root (モデルのフォルダ)から
        /// </summary>
        public static string[] GetReadme(Pmx pmx, string root)
        {
            List<string> names = GetNames(pmx);
            string[] paths = new string[names.Count];
            for (int i = 0; i < names.Count; i++)
            {
                string name = names[i];
                // Rooted names, and every name when root is null or empty, are returned exactly as
                // written in the comment.
                paths[i] = (Path.IsPathRooted(name) || string.IsNullOrEmpty(root)) ? name : Path.Combine(root, name);
            }
            return paths;
        }

        /// <summary>
        /// 日本語・英語の両コメントから(同じ名前は1つ)
        /// </summary>
        private static List<string> GetNames(Pmx pmx)
        {
            List<string> names = new List<string>();
            foreach (string comment in new string[] { pmx.ModelInfo.Comment, pmx.ModelInfo.CommentE })
            {
                if (string.IsNullOrEmpty(comment)) continue;
                int pos = 0;
                while ((pos = comment.IndexOf(TagOpen, pos, StringComparison.OrdinalIgnoreCase)) >= 0)
                {
                    pos += TagOpen.Length;
                    int end = comment.IndexOf(TagClose, pos, StringComparison.OrdinalIgnoreCase);
                    int eol = comment.IndexOfAny(new char[] { '\r', '\n' }, pos);
                    // If the closing tag is missing, or a line break comes before it, the name
                    // ends at that line break or at the end of the comment. For example,
                    // "<readme>a.txt\r\n</readme>" yields "a.txt".
                    if (end < 0 || (eol >= 0 && eol < end)) end = (eol >= 0) ? eol : comment.Length;
                    string name = comment.Substring(pos, end - pos).Trim();
                    // Blank names are skipped. Duplicates are compared case-sensitively, and the
                    // first occurrence keeps its place, with the Japanese comment coming before
                    // the English one.
                    if (name.Length > 0 && !names.Contains(name)) names.Add(name);
                    // Scanning resumes where the name ended. A closing tag left there cannot match
                    // the opening tag, so the next search moves past it.
                    pos = end;
                }
            }
            return names;
        }
    }
}
