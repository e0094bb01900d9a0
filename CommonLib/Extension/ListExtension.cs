using System.Collections.Generic;

namespace CommonLib.Extension
{
    /// <summary>
    /// リスト複製の拡張メソッド (list.CloneList())
    /// </summary>
    static class ListExtension
    {
        /// <summary>
        /// ICloneable な要素は複製し、それ以外は共有した新しいリストを返す
        /// </summary>
        public static List<T> CloneList<T>(this List<T> list)
        {
            // Both methods only forward to PmxLib.CP, so the copying rules are those of that
            // class.
            return PmxLib.CP.CloneList(list);
        }

        /// <summary>
        /// 値型要素のリストの複製
        /// </summary>
        public static List<T> CloneList_ValueType<T>(this List<T> list)
        {
            return PmxLib.CP.CloneList_ValueType(list);
        }
    }
}
