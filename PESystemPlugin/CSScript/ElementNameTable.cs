/*
 * Loads a two-column table from an embedded text resource into a dictionary once, on first use,
 * and lets callers look up the second column by the first.
 */
namespace PESystemPlugin.CSScript {
    using System;
    using System.Collections.Generic;
    /// <summary>
    /// ElementNameTable
    /// </summary>
    internal static class ElementNameTable {

        static ElementNameTable() {
            string tableSource = global::CSScript.Properties.Resources.ElementArgsTable;
            // Each non-empty line is read as "key,value"; lines with no comma or more than one
            // comma fail the length check below and are skipped.
            string[] lines = tableSource.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            m_table = new Dictionary<string, string>();
            string[] r;
            string value;
            foreach (string item in lines) {
                r = item.Split(new char[] { ',' });
                if (r.Length == 2) {
                    value = r[1].Trim();
                    if (string.IsNullOrEmpty(value)) continue;
                    // A key repeated in the resource makes Add throw inside the static
                    // constructor, so the type would fail to initialize.
                    m_table.Add(r[0].Trim(), value);
                }
            }
        }

        /// <summary>
        /// 格納セットを返します
        /// </summary>
        /// <param name="fullName">フルネーム</param>
        public static string GetArgsName(string fullName) {
            // Keys are matched exactly and case-sensitively after trimming at load time; unknown
            // or skipped keys give null.
            if (m_table.ContainsKey(fullName)) {
                return m_table[fullName];
            }
            return null;
        }

        private static Dictionary<string, string> m_table;
    }
}
