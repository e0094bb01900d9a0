using System;
using System.Collections.Generic;
using PmxEditor;

namespace PmxViewForm
{
    /// <summary>
    /// 面のつながり
    /// </summary>
    static class PmxFaceCluster
    {
        /// <summary>
        /// 指定の面と頂点を共有する面（指定の面を含む）。面はFaceListでの先頭位置（3の倍数）で表す
        /// </summary>
        public static int[] GetSharedFaces(PmxS pmx, int[] faces)
        {
            var f = pmx.FaceList;
            var vt = new HashSet<int>();
            foreach (int fx0 in faces)
            {
                // Any index inside a face is rounded down to the face start, so 7 becomes 6.
                int fx = (fx0 / 3) * 3;
                if (fx < 0 || fx + 2 >= f.Count) continue;
                vt.Add(f[fx]);
                vt.Add(f[fx + 1]);
                vt.Add(f[fx + 2]);
            }
            var ret = new List<int>();
            // Each face appears once, in FaceList order, however often it was named; empty input
            // gives an empty array.
            for (int i = 0; i + 2 < f.Count; i += 3)
            {
                if (vt.Contains(f[i]) || vt.Contains(f[i + 1]) || vt.Contains(f[i + 2])) ret.Add(i);
            }
            return ret.ToArray();
        }
    }
}
