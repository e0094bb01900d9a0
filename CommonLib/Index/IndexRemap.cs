using System;
using System.Collections.Generic;

namespace CommonLib.Index
{
    /// <summary>
    /// インデックスマップによるリストの並べ替え
    /// map[旧位置] = 新位置
    /// </summary>
    static class IndexRemap
    {
        /// <summary>
        /// 逆マップを作成する (rev[map[i]] = i)
        /// </summary>
        public static int[] ReverseMap(int[] map)
        {
            int[] rev = new int[map.Length];
            for (int i = 0; i < map.Length; i++)
            {
                // With map {2,0,1} this gives {1,2,0}; a repeated target leaves another slot at
                // zero.
                rev[map[i]] = i;
            }
            return rev;
        }

        /// <summary>
        /// リストの要素をマップに従って並べ替える (新[map[i]] = 旧[i])
        /// </summary>
        public static void RemapListObject<T>(List<T> list, int[] map)
        {
            int count = Math.Min(list.Count, map.Length);
            // Copied first, so every element is read from the old order and not from a slot
            // already overwritten.
            T[] org = list.ToArray();
            for (int i = 0; i < count; i++)
            {
                list[map[i]] = org[i];
            }
        }
    }
}
