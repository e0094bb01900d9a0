using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using SlimDX;

namespace PmxEditor
{
    /// <summary>
    /// コピーされた値(1～4個の数値)
    /// </summary>
    class PmxValueData
    {
        /// <summary>
        /// 値の種類
        /// </summary>
        public PmxValueKind Kind { get; private set; }

        private float[] m_values;

        public PmxValueData(Vector3 v)
            : this(new float[] { v.X, v.Y, v.Z })
        {
        }

        /// <summary>
        /// 1個はFloat、2～4個はVector2～4
        /// </summary>
        public PmxValueData(float[] values)
        {
            // Copies the array so later writes to the caller's array do not change the stored
            // value.
            m_values = (float[])values.Clone();
            switch (m_values.Length)
            {
                case 1: Kind = PmxValueKind.Float; break;
                case 2: Kind = PmxValueKind.Vector2; break;
                case 3: Kind = PmxValueKind.Vector3; break;
                // Any count other than 1 to 3 is tagged Vector4, including an empty array and more
                // than four values.
                default: Kind = PmxValueKind.Vector4; break;
            }
        }

        /// <summary>
        /// 値の個数
        /// </summary>
        public int Count { get { return m_values.Length; } }

        /// <summary>
        /// i番目の値
        /// </summary>
        public float this[int i] { get { return m_values[i]; } }

        /// <summary>
        /// Vector3として取得(足りない成分は0)
        /// </summary>
        public Vector3 GetValue_Vector3()
        {
            // Components past the third are dropped, so a four-value copy keeps only X, Y and Z.
            return new Vector3(
                m_values.Length > 0 ? m_values[0] : 0,
                m_values.Length > 1 ? m_values[1] : 0,
                m_values.Length > 2 ? m_values[2] : 0);
        }

        /// <summary>
        /// "x, y, z" の形の文字列
        /// </summary>
        public override string ToString()
        {
            string[] s = new string[m_values.Length];
            // Invariant culture keeps "." as the decimal mark, so the ", " separator stays
            // unambiguous and CopyFromClipboard can read the text back. For example, {1.5, -2}
            // gives "1.5, -2".
            for (int i = 0; i < s.Length; i++) s[i] = m_values[i].ToString(CultureInfo.InvariantCulture);
            return string.Join(", ", s);
        }
    }

    /// <summary>
    /// 値のコピー＆ペースト(テキストボックスの組 ⇔ コピー値 ⇔ クリップボード)
    /// </summary>
    static class PmxValueCopy
    {
        /// <summary>
        /// 現在のコピー値(まだ無ければnull)
        /// </summary>
        public static PmxValueData State { get; private set; }

        /// <summary>
        /// 値をコピー(クリップボードにも置く)
        /// </summary>
        public static void Copy(PmxValueData data)
        {
            // State is set first, so a clipboard failure still leaves the value available for
            // pasting.
            State = data;
            try
            {
                Clipboard.SetText(data.ToString());
            }
            catch (Exception) { }
        }

        /// <summary>
        /// テキストボックスの組の値をコピー.数値でない物があればコピーしない
        /// </summary>
        public static void CopyFromTextCtrl(TextBox[] boxes)
        {
            float[] values = new float[boxes.Length];
            for (int i = 0; i < boxes.Length; i++)
            {
                // One unparseable box cancels the whole copy, and State keeps its previous value.
                if (!float.TryParse(boxes[i].Text, NumberStyles.Float, CultureInfo.InvariantCulture, out values[i])) return;
            }
            // Unlike CopyFromClipboard, there is no upper limit here, so five boxes produce a
            // five-value copy.
            if (values.Length <= 0) return;
            Copy(new PmxValueData(values));
        }

        /// <summary>
        /// クリップボードの文字列(区切りは , タブ 空白 改行)から1～4個の数値を読んでコピー値にする
        /// </summary>
        public static bool CopyFromClipboard()
        {
            try
            {
                if (!Clipboard.ContainsText()) return false;
                // Empty entries are removed, so "1.5, 2\r\n3" yields three parts.
                string[] parts = Clipboard.GetText().Split(new char[] { ',', '\t', ' ', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length <= 0 || parts.Length > 4) return false;

                float[] values = new float[parts.Length];
                for (int i = 0; i < parts.Length; i++)
                {
                    if (!float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i])) return false;
                }
                // Only State is set here; the clipboard is not rewritten.
                State = new PmxValueData(values);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// コピー値をテキストボックスの組へ貼り付ける.<br/>
        /// reset が true なら、コピー値に無い成分のボックスは 0 にする(false ならそのまま)
        /// </summary>
        public static void PasteToTextCtrl(TextBox[] boxes, bool reset)
        {
            if (State == null) return;

            for (int i = 0; i < boxes.Length; i++)
            {
                // Copied values beyond the box count are ignored. A two-value copy into three
                // boxes with reset sets the third box to "0".
                if (i < State.Count)
                    boxes[i].Text = State[i].ToString(CultureInfo.InvariantCulture);
                else if (reset)
                    boxes[i].Text = "0";
            }
        }
    }
}
