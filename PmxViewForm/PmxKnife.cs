using System;
using System.Collections.Generic;
using SlimDX;
using PmxEditor;
using PmxLib;

namespace PmxViewForm
{
    /// <summary>
    /// 画面上の線分による面の切断
    /// A triangle whose projected outline is crossed by the screen segment on exactly two edges
    /// is split at the crossings into three triangles. Each crossing gets one new vertex per
    /// edge (shared by the triangles on that edge), interpolated along the edge from its two
    /// vertices (position, normal, UV, additional UVs, edge scale); its weights are those of the
    /// nearer end. The new triangles stay in the split triangle's material, right after it.
    /// </summary>
    static class PmxKnife
    {
        /// <summary>
        /// 面を切断する
        /// </summary>
        /// <param name="pmx">対象モデル</param>
        /// <param name="pos">頂点の画面位置（表示中の頂点のみ）</param>
        /// <param name="p0">切断線の始点（画面座標）</param>
        /// <param name="p1">切断線の終点（画面座標）</param>
        /// <param name="sele">切断する面（FaceListでの先頭位置、nullなら全部）</param>
        /// <param name="onlyFaced">表向きの面だけ切断する</param>
        public static void CutFaces(PmxS pmx, VertexIndexPosition[] pos, Vector2 p0, Vector2 p1, int[] sele, bool onlyFaced)
        {
            // The first entry for each vertex index wins; a face with any vertex missing here is
            // left uncut.
            var screen = new Dictionary<int, Vector3>(pos.Length);
            foreach (var p in pos)
            {
                if (p.Index >= 0 && !screen.ContainsKey(p.Index)) screen.Add(p.Index, p.Position);
            }
            HashSet<int> target = null;
            if (sele != null)
            {
                target = new HashSet<int>();
                foreach (int f in sele) target.Add((f / 3) * 3);
            }

            // 材質ごとの面範囲
            int matCount = pmx.MaterialList.Count;
            // FaceCount counts indices, three per face, so the material ranges are walked in steps
            // of 3.
            var matOfFace = new int[pmx.FaceList.Count / 3];
            int offset = 0;
            for (int m = 0; m < matCount; m++)
            {
                int n = pmx.MaterialList[m].FaceCount;
                for (int k = offset; k < offset + n && k / 3 < matOfFace.Length; k += 3) matOfFace[k / 3] = m;
                offset += n;
            }

            var edgeVertex = new Dictionary<long, int>();
            var addCount = new int[matCount];
            var faces = pmx.FaceList;
            var output = new List<int>(faces.Count * 2);
            // Every face is copied first and rewritten only when it is cut, so uncut faces keep
            // their order and the two new faces follow the face they came from.
            for (int f = 0; f + 2 < faces.Count; f += 3)
            {
                int[] v = { faces[f], faces[f + 1], faces[f + 2] };
                output.Add(v[0]); output.Add(v[1]); output.Add(v[2]);
                if (target != null && !target.Contains(f)) continue;
                Vector3 s0, s1, s2;
                if (!screen.TryGetValue(v[0], out s0) || !screen.TryGetValue(v[1], out s1) || !screen.TryGetValue(v[2], out s2)) continue;
                Vector2[] sp = { new Vector2(s0.X, s0.Y), new Vector2(s1.X, s1.Y), new Vector2(s2.X, s2.Y) };
                // Only a positive signed screen area counts as facing, so degenerate faces are
                // skipped.
                if (onlyFaced && Cross(sp[1] - sp[0], sp[2] - sp[0]) <= 0) continue;

                // 切断される辺（辺k: v[k]→v[k+1]）
                var t = new float[3];
                var hit = new bool[3];
                int hitCount = 0;
                for (int k = 0; k < 3; k++)
                {
                    hit[k] = Intersect(sp[k], sp[(k + 1) % 3], p0, p1, out t[k]);
                    if (hit[k]) hitCount++;
                }
                // Any other count, such as a segment that ends inside the face, leaves the face as
                // it is.
                if (hitCount != 2) continue;

                // 切断されない辺の対頂点aを頂点とする三角形と、残りの四角形(2つの三角形)に分ける
                int free = !hit[0] ? 0 : (!hit[1] ? 1 : 2);
                // Free edge 0 (v0→v1) gives a = 2, eA = 1 (v1→v2) and eB = 2 (v2→v0).
                int a = (free + 2) % 3;        // 自由辺の反対側の頂点
                int eA = (free + 1) % 3;       // c→a の辺
                int eB = (free + 2) % 3;       // a→b の辺
                int va = v[a], vb = v[(a + 1) % 3], vc = v[(a + 2) % 3];
                // t is measured from the edge's first vertex, v[eB] or v[eA], which is the first
                // index passed here.
                int nAB = GetEdgeVertex(pmx, edgeVertex, v[eB], v[(eB + 1) % 3], t[eB]);   // a→b 上
                int nCA = GetEdgeVertex(pmx, edgeVertex, v[eA], v[(eA + 1) % 3], t[eA]);   // c→a 上
                // 元の面を a,nAB,nCA に置き換え、四角形 nAB,b,c,nCA を2つの三角形で追加
                output[output.Count - 3] = va;
                output[output.Count - 2] = nAB;
                output[output.Count - 1] = nCA;
                // All three faces keep the a→b→c winding of the original face.
                output.Add(nAB); output.Add(vb); output.Add(vc);
                output.Add(nAB); output.Add(vc); output.Add(nCA);
                int mat = (f / 3 < matOfFace.Length) ? matOfFace[f / 3] : matCount - 1;
                // Six indices, that is two new faces, per cut face.
                if (mat >= 0) addCount[mat] += 6;
            }
            // No face was cut, so FaceList and the material face counts stay untouched.
            if (edgeVertex.Count <= 0) return;

            faces.Clear();
            faces.AddRange(output);
            for (int m = 0; m < matCount; m++)
            {
                pmx.MaterialList[m].FaceCount += addCount[m];
            }
        }

        private static float Cross(Vector2 a, Vector2 b)
        {
            return a.X * b.Y - a.Y * b.X;
        }

        // 線分abと線分cdの交差（tはab上の位置 0～1）
        private static bool Intersect(Vector2 a, Vector2 b, Vector2 c, Vector2 d, out float t)
        {
            t = 0;
            Vector2 r = b - a, s = d - c;
            float den = Cross(r, s);
            // Parallel or nearly parallel segments count as no crossing.
            if (Math.Abs(den) < 1e-8f) return false;
            Vector2 ac = c - a;
            t = Cross(ac, s) / den;
            float u = Cross(ac, r) / den;
            // t excludes the ends, so a cut exactly through a triangle corner is not a hit on that
            // edge; u includes them, so a segment that ends on an edge still cuts it.
            return t > 0 && t < 1 && u >= 0 && u <= 1;
        }

        // 辺上の新しい頂点（同じ辺は共有）
        private static int GetEdgeVertex(PmxS pmx, Dictionary<long, int> table, int i0, int i1, float t)
        {
            // The smaller index goes in the high bits, so both directions of an edge share one
            // key; (5,3) and (3,5) both give 3<<32|5.
            long key = i0 < i1 ? ((long)i0 << 32) | (uint)i1 : ((long)i1 << 32) | (uint)i0;
            int ix;
            if (table.TryGetValue(key, out ix)) return ix;
            var v0 = pmx.VertexList[i0];
            var v1 = pmx.VertexList[i1];
            // At exactly t = 0.5 the copy comes from v1.
            var nv = new PmxVertex(t < 0.5f ? v0 : v1);
            nv.Position = Vector3.Lerp(v0.Position, v1.Position, t);
            var n = Vector3.Lerp(v0.Normal, v1.Normal, t);
            // A zero-length interpolated normal is kept as zero instead of being normalized.
            if (n.LengthSquared() > 0) n.Normalize();
            nv.Normal = n;
            nv.UV = v0.UV + (v1.UV - v0.UV) * t;
            // Only the additional UVs present in all three vertices are interpolated.
            for (int k = 0; k < nv.UVA.Length && k < v0.UVA.Length && k < v1.UVA.Length; k++)
            {
                nv.UVA[k] = Vector4.Lerp(v0.UVA[k], v1.UVA[k], t);
            }
            nv.EdgeScale = v0.EdgeScale + (v1.EdgeScale - v0.EdgeScale) * t;
            pmx.VertexList.Add(nv);
            ix = pmx.VertexList.Count - 1;
            table.Add(key, ix);
            return ix;
        }
    }
}
