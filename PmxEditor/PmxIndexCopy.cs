using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace PmxEditor
{
    /// <summary>
    /// インデックスのコピー(種類付き).<br/>
    /// クリップボードにも "PmxIndex:種類:i0,i1,..." の1行で置くので、別のウィンドウからも貼り付けられる
    /// </summary>
    static class PmxIndexCopy
    {
        private const string Header = "PmxIndex:";

        private static PmxIndexKind m_kind = PmxIndexKind.Vertex;
        private static int[] m_indices = new int[0];

        /// <summary>
        /// リストの選択項目のインデックスをコピー
        /// </summary>
        public static void Copy(PmxIndexKind kind, ListBox lstCtrl)
        {
            int[] indices = lstCtrl.SelectedIndices.Cast<int>().OrderBy(i => i).ToArray();
            Copy(kind, indices);
        }

        /// <summary>
        /// インデックスをコピー(空ならコピーしない)
        /// </summary>
        public static void Copy(PmxIndexKind kind, int[] indices)
        {
            if (indices == null || indices.Length <= 0) return;

            m_kind = kind;
            m_indices = (int[])indices.Clone();
            try
            {
                Clipboard.SetText(Header + kind.ToString() + ":" + string.Join(",", m_indices));
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 指定種類のインデックスがコピーされているか.<br/>
        /// clip が true ならクリップボードの内容を先に読み込む
        /// </summary>
        public static bool IsCopy(PmxIndexKind kind, bool clip)
        {
            if (clip) LoadFromClipboard();
            return m_kind == kind && m_indices.Length > 0;
        }

        /// <summary>
        /// コピーされたインデックス(複製)
        /// </summary>
        public static int[] GetIndices()
        {
            return (int[])m_indices.Clone();
        }

        /// <summary>
        /// The clipboard only replaces the copy when it holds a line in this class's own format;
        /// any other clipboard content leaves the last copy as it is.
        /// </summary>
        private static void LoadFromClipboard()
        {
            try
            {
                if (!Clipboard.ContainsText()) return;
                string text = Clipboard.GetText().Trim();
                if (!text.StartsWith(Header)) return;

                string[] part = text.Substring(Header.Length).Split(':');
                if (part.Length != 2) return;
                PmxIndexKind kind = (PmxIndexKind)Enum.Parse(typeof(PmxIndexKind), part[0]);
                List<int> list = new List<int>();
                foreach (string s in part[1].Split(','))
                {
                    int ix;
                    if (!int.TryParse(s, out ix)) return;
                    list.Add(ix);
                }
                if (list.Count <= 0) return;

                m_kind = kind;
                m_indices = list.ToArray();
            }
            catch (Exception) { }
        }
    }
}
