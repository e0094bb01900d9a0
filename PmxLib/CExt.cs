using System;
using System.Collections.Generic;
using System.IO;

namespace PmxLib
{
    /// <summary>
    /// File extension checks (case-insensitive), also as extension methods (path.IsPmxPath()).
    /// </summary>
    internal static class CExt
    {
        /// <summary>
        /// Extensions of files that run as programs or scripts when opened.
        /// </summary>
        public static readonly Dictionary<string, int> ScriptExtTable = CreateScriptExtTable();

        static Dictionary<string, int> CreateScriptExtTable()
        {
            string[] exts = new string[] { ".exe", ".com", ".bat", ".cmd", ".scr", ".pif", ".msi", ".vbs", ".vbe", ".js", ".jse", ".wsf", ".wsh", ".hta", ".ps1", ".lnk", ".url", ".jar", ".reg", ".dll", ".cpl" };
            // Keys match whatever their case, so ".EXE" finds ".exe". The values are only list
            // positions, and Add would throw on a duplicate entry.
            var table = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < exts.Length; i++)
            {
                table.Add(exts[i], i);
            }
            return table;
        }

        /// <summary>
        /// ext with its dot (".txt").
        /// </summary>
        public static bool IsExtPath(this string path, string ext)
        {
            // A null or empty path never matches, so callers need no check of their own.
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            // Only the last dot part counts: "a.tar.pmx" gives ".pmx", so it is a PMX path.
            return string.Compare(Path.GetExtension(path), ext, StringComparison.OrdinalIgnoreCase) == 0;
        }

        public static bool IsPmxPath(this string path)
        {
            return IsExtPath(path, ".pmx");
        }

        public static bool IsPmdPath(this string path)
        {
            return IsExtPath(path, ".pmd");
        }

        public static bool IsXPath(this string path)
        {
            return IsExtPath(path, ".x");
        }

        public static bool IsCSVPath(this string path)
        {
            return IsExtPath(path, ".csv");
        }
    }
}
