/*
 * Holds one shared format string F for showing floating-point values, built from a decimal-place
 * count Order and a padding flag Fix. F is rebuilt only when Order is assigned, so a change to Fix
 * takes effect on the next Order assignment. A negative Order gives an empty string, which
 * ToString(format) treats as general formatting.
 */
namespace PmxEditor
{
    /// <summary>
    /// 浮動小数点数値を表示する定型フォーマット文字列
    /// </summary>
    static class OdFlt
    {
        /// <summary>
        /// 書式化文字列。マジックナンバー注意
        /// </summary>
        public static string F { get; private set; }

        /// <summary>
        /// -1 means full precision, so F starts empty.
        /// </summary>
        static int m_order = -1;

        /// <summary>
        /// 小数以下の桁数。負の値を与えると最大精度で表示する。
        /// プロパティとして使うと書式化文字列が自動でセットされる。
        /// </summary>
        public static int Order
        {
            get { return m_order; }
            set
            {
                m_order = value;
                F = GetOrderFilter(m_order, Fix);
            }
        }

        /// <summary>
        /// trueにすると桁に達しない場合も0を足す
        /// </summary>
        public static bool Fix { get; set; }

        /// <summary>
        /// 指定した精度の書式化文字列を取得する
        /// </summary>
        /// <param name="order">桁数</param>
        /// <param name="fix">trueにすると桁に達しない場合も0を足す</param>
        /// <returns>書式化文字列</returns>
        public static string GetOrderFilter(int order, bool fix = true)
        {
            if (order < 0)
            {
                return "";
            }
            // '0' always prints a digit and '#' drops trailing zeros. Order 3 gives "#0.000" with
            // fix and "#0.###" without, so 1.5 shows as 1.500 or 1.5.
            string ret = "#0.";
            if (fix)
            {
                for (int i = 0; i < order; i++)
                    ret += "0";
            }
            else
            {
                for (int i = 0; i < order; i++)
                    ret += "#";
            }
            return ret;
        }

        static OdFlt()
        {
            // Order is set while Fix is still false, but a negative order ignores Fix. Fix = true
            // then becomes the default for later Order assignments.
            Order = -1;
            Fix = true;
        }
    }
}
