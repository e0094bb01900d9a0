/*
 * Gathers the vertices of one deform type, SDEF by default, into a compact array.
 * CreateIndexConvertTable then builds the reverse map from model vertex index to position in that
 * array. CreateSDEFVertex fills only Index, so Position and Normal start at zero. OffsetClear
 * resets those two fields to zero and leaves Index unchanged.
 */
using System;
using System.Collections.Generic;
using CommonLib;

using PmxLib;
using SlimDX;

namespace PmxEditor
{
    /// <summary>
    /// SDEF計算用の頂点情報
    /// </summary>
    struct SDEFVertexData
    {
        public int Index;
        public Vector3 Position;
        public Vector3 Normal;

        public SDEFVertexData(int index, Vector3 pos, Vector3 normal)
        {
            this.Index = index;
            this.Position = pos;
            this.Normal = normal;
        }

        /// <summary>
        /// Zeroes the position and normal offsets but keeps Index, so the slot stays tied to the
        /// same model vertex.
        /// </summary>
        public void OffsetClear()
        {
            this.Position.X = 0;
            this.Position.Y = 0;
            this.Position.Z = 0;
            this.Normal.X = 0;
            this.Normal.Y = 0;
            this.Normal.Z = 0;
        }

        public static SDEFVertexData[] CreateSDEFVertex(Pmx pmx, PmxVertex.DeformType deform = PmxVertex.DeformType.SDEF)
        {
            List<SDEFVertexData> varr = new List<SDEFVertexData>(pmx.VertexList.Count);
            Dictionary<int, int> dic = new Dictionary<int, int>(pmx.VertexList.Count);
            int n = 0;
            for(int i = 0; i<pmx.VertexList.Count; i++)
            {
                PmxVertex v = pmx.VertexList[i];
                if (v.Deform == deform && !dic.ContainsKey(i))
                {
                    dic.Add(i, n++);
                    // Only Index is set, so Position and Normal keep their default zero vectors.
                    varr.Add(new SDEFVertexData() { Index = i });
                }
            }
            return varr.ToArray();
        }

        public static int[] CreateIndexConvertTable(Pmx pmx, SDEFVertexData[] arr)
        {
            // The table has one entry per model vertex, and -1 marks a vertex with no entry in
            // arr.
            int[] dic = new int[pmx.VertexList.Count];
            for (int i = 0; i < pmx.VertexList.Count; i++)
            {
                dic[i] = -1;
            }

            for (int i = 0; i < arr.Length; i++)
            {
                int m = arr[i].Index;
                if (CP.InRange(dic, m))
                {
                    // If arr holds vertices 3 and 7 in that order, dic[3] becomes 0, dic[7]
                    // becomes 1, and every other entry stays -1.
                    dic[m] = i;
                }
            }
            return dic;
        }
    }
}
