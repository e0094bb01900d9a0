using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PmxLib
{
    /// <summary>
    /// Small list, array and index helpers shared by the model classes and the editor.
    /// The range, get, table and clone helpers also serve as extension methods (list.InRange(ix),
    /// 0.InRange(max, ix), list.ListToTable()); list cloning as an extension is CommonLib.Extension.
    /// </summary>
    internal static class CP
    {
        public static bool InRange<T>(this IList<T> list, int ix)
        {
            return list != null && 0 <= ix && ix < list.Count;
        }

        /// <summary>
        /// min and max are both inclusive.
        /// </summary>
        public static bool InRange(this int min, int max, int val)
        {
            return min <= val && val <= max;
        }

        public static bool InRange_Count(this ICollection c, int ix)
        {
            return c != null && 0 <= ix && ix < c.Count;
        }

        /// <summary>
        /// The item at ix, or default(T) (null for classes) when ix is outside the list.
        /// </summary>
        public static T SafeGet<T>(this IList<T> list, int ix)
        {
            return InRange(list, ix) ? list[ix] : default(T);
        }

        public static T SafeGetV<T>(IList<T> list, int ix) where T : struct
        {
            return InRange(list, ix) ? list[ix] : default(T);
        }

        public static void Swap<T>(ref T a, ref T b)
        {
            T tmp = a;
            a = b;
            b = tmp;
        }

        public static void Swap<T>(IList<T> list, int a, int b)
        {
            T tmp = list[a];
            list[a] = list[b];
            list[b] = tmp;
        }

        /// <summary>
        /// Stable sort (items that compare equal keep their order), unlike List.Sort.
        /// </summary>
        public static void SSort<T>(List<T> list, Comparison<T> comparison)
        {
            var sorted = list.Select((v, i) => new KeyValuePair<int, T>(i, v)).ToList();
            sorted.Sort((x, y) =>
            {
                int r = comparison(x.Value, y.Value);
                return (r != 0) ? r : x.Key.CompareTo(y.Key);
            });
            for (int i = 0; i < list.Count; i++)
            {
                list[i] = sorted[i].Value;
            }
        }

        /// <summary>
        /// Maps each item to its first position.
        /// </summary>
        public static Dictionary<T, int> ListToTable<T>(this IList<T> list)
        {
            var table = new Dictionary<T, int>(list.Count);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null && !table.ContainsKey(list[i]))
                {
                    table.Add(list[i], i);
                }
            }
            return table;
        }

        /// <summary>
        /// Maps the key made from each position to the first position that gives it.
        /// </summary>
        public static Dictionary<TKey, int> ListToTable<T, TKey>(this IList<T> list, Func<int, TKey> key)
        {
            var table = new Dictionary<TKey, int>(list.Count);
            for (int i = 0; i < list.Count; i++)
            {
                TKey k = key(i);
                if (k != null && !table.ContainsKey(k))
                {
                    table.Add(k, i);
                }
            }
            return table;
        }

        public static Dictionary<T, int> ArrayToTable<T>(this T[] array)
        {
            return ListToTable<T>(array);
        }

        public static T[] CloneArray<T>(this T[] array) where T : ICloneable
        {
            if (array == null)
            {
                return null;
            }
            T[] ret = new T[array.Length];
            for (int i = 0; i < array.Length; i++)
            {
                ret[i] = (array[i] != null) ? (T)array[i].Clone() : array[i];
            }
            return ret;
        }

        public static T[] CloneArray_ValueType<T>(this T[] array)
        {
            if (array == null)
            {
                return null;
            }
            return (T[])array.Clone();
        }

        /// <summary>
        /// Items that are ICloneable are cloned; others are shared.
        /// </summary>
        public static List<T> CloneList<T>(List<T> list)
        {
            if (list == null)
            {
                return null;
            }
            List<T> ret = new List<T>(list.Count);
            for (int i = 0; i < list.Count; i++)
            {
                ICloneable c = list[i] as ICloneable;
                ret.Add((c != null) ? (T)c.Clone() : list[i]);
            }
            return ret;
        }

        public static List<T> CloneList_ValueType<T>(List<T> list)
        {
            if (list == null)
            {
                return null;
            }
            return new List<T>(list);
        }

        /// <summary>
        /// The indices of both arrays, each once, in ascending order.
        /// </summary>
        public static int[] ComposeIndices(int[] a, int[] b)
        {
            return (a ?? new int[0]).Concat(b ?? new int[0]).Distinct().OrderBy(i => i).ToArray();
        }

        /// <summary>
        /// The indices of a that are not in b, in ascending order.
        /// </summary>
        public static int[] RemoveIndices(int[] a, int[] b)
        {
            var remove = new HashSet<int>(b ?? new int[0]);
            return (a ?? new int[0]).Where(i => !remove.Contains(i)).Distinct().OrderBy(i => i).ToArray();
        }

        /// <summary>
        /// The indices each once, highest first, so removing them in this order leaves the
        /// positions still to be removed in place.
        /// </summary>
        public static int[] SortIndexForRemove(int[] indices)
        {
            return indices.Distinct().OrderByDescending(i => i).ToArray();
        }
    }
}
