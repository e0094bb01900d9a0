using System;
using System.Collections.Generic;
using System.Linq;

using PmxLib;
using SlimDX;

namespace PmxEditor
{
    /// <summary>
    /// 共通編集処理 (面・頂点・法線・ボーン・左右対称)
    /// 面の指定は FaceList 上の位置 (1面につき3つ) で行う。
    /// </summary>
    internal static partial class CE
    {
        #region 面

        // 材質ごとの FaceList 上の開始位置 (末尾に総数)
        private static int[] GetFaceOffsets(List<PmxMaterial> list)
        {
            // FaceCount is counted in FaceList positions, three per face. Counts of 6 and 9 give
            // {0, 6, 15}, and the last entry is the total.
            int[] offsets = new int[list.Count + 1];
            for (int i = 0; i < list.Count; i++)
                offsets[i + 1] = offsets[i] + list[i].FaceCount;
            return offsets;
        }

        // 面番号(3つ単位)の集合
        private static HashSet<int> ToFaceNumbers(int[] flat)
        {
            // The filter must run before dividing, because C# division truncates toward zero and
            // -1 / 3 is 0, which would otherwise select face 0.
            return new HashSet<int>(flat.Where(i => i >= 0).Select(i => i / 3));
        }

        /// <summary>
        /// 材質の面範囲 (FaceList 上の開始位置と数)
        /// </summary>
        public static void GetFaceRange_Material(List<PmxMaterial> list, int mi, out int start, out int count)
        {
            int[] offsets = GetFaceOffsets(list);
            if (mi < 0 || list.Count <= mi)
            {
                // An out-of-range material gives an empty range at the end of all material faces.
                start = offsets[list.Count];
                count = 0;
                return;
            }
            start = offsets[mi];
            count = list[mi].FaceCount;
        }

        /// <summary>
        /// 材質の面 (FaceList 上の位置)
        /// </summary>
        public static List<int> GetFaceIndex_Material(List<PmxMaterial> list, int mi)
        {
            int start, count;
            GetFaceRange_Material(list, mi, out start, out count);
            return Enumerable.Range(start, count).ToList();
        }

        /// <summary>
        /// FaceList の各位置が属する材質 (属さない位置は -1)
        /// </summary>
        public static int[] GetFaceMaterialMap(Pmx pmx)
        {
            int[] map = Enumerable.Repeat(-1, pmx.FaceList.Count).ToArray();
            int offset = 0;
            for (int m = 0; m < pmx.MaterialList.Count; m++)
            {
                // If the materials claim more positions than FaceList holds, the extra is clipped.
                // Positions past the materials' total stay -1.
                int end = Math.Min(offset + pmx.MaterialList[m].FaceCount, map.Length);
                for (int f = offset; f < end; f++) map[f] = m;
                offset += pmx.MaterialList[m].FaceCount;
            }
            return map;
        }

        /// <summary>
        /// 面の属する材質 (重複なし・昇順)
        /// </summary>
        public static int[] GetMaterialIndexFromFaces(Pmx pmx, int[] faces)
        {
            int[] map = GetFaceMaterialMap(pmx);
            return faces.Where(f => 0 <= f && f < map.Length && map[f] >= 0).Select(f => map[f]).Distinct().OrderBy(m => m).ToArray();
        }

        // 面(3つ単位)のうち vertices を含むもの。all == true は3頂点とも含むもの
        private static int[] GetFaceIndex_VertexCore(Pmx pmx, int[] vertices, bool all)
        {
            var table = new HashSet<int>(vertices);
            var ret = new List<int>();
            // A trailing partial triple is never tested. Each matching face adds all three of its
            // positions.
            for (int f = 0; f + 2 < pmx.FaceList.Count; f += 3)
            {
                int n = 0;
                for (int j = 0; j < 3; j++)
                    if (table.Contains(pmx.FaceList[f + j])) n++;
                if (all ? (n == 3) : (n > 0))
                {
                    ret.Add(f);
                    ret.Add(f + 1);
                    ret.Add(f + 2);
                }
            }
            return ret.ToArray();
        }

        /// <summary>
        /// 3頂点とも指定頂点である面 (FaceList 上の位置)
        /// </summary>
        public static int[] GetFaceIndex_Vertex(Pmx pmx, int[] vertices)
        {
            return GetFaceIndex_VertexCore(pmx, vertices, true);
        }

        /// <summary>
        /// 指定頂点を一つでも含む面 (FaceList 上の位置)
        /// </summary>
        public static int[] GetFaceIndex_VertexFragment(Pmx pmx, int[] vertices)
        {
            return GetFaceIndex_VertexCore(pmx, vertices, false);
        }

        // 材質の面オブジェクトを破棄する (FaceList から作り直させる)
        private static void ClearMaterialFaces(Pmx pmx)
        {
            for (int i = 0; i < pmx.MaterialList.Count; i++)
                pmx.MaterialList[i].FaceList = null;
        }

        /// <summary>
        /// 面を削除する (材質の面数も合わせる)
        /// </summary>
        public static void RemoveFaces(Pmx pmx, int[] faces)
        {
            var remove = ToFaceNumbers(faces);
            int[] map = GetFaceMaterialMap(pmx);
            var newList = new List<int>(pmx.FaceList.Count);
            int[] counts = new int[pmx.MaterialList.Count];
            for (int f = 0; f + 2 < pmx.FaceList.Count; f += 3)
            {
                // Trailing entries past the last full triple are never copied. Faces outside every
                // material stay in the list but are not counted.
                if (remove.Contains(f / 3)) continue;
                newList.Add(pmx.FaceList[f]);
                newList.Add(pmx.FaceList[f + 1]);
                newList.Add(pmx.FaceList[f + 2]);
                if (map[f] >= 0) counts[map[f]] += 3;
            }
            pmx.FaceList.Clear();
            pmx.FaceList.AddRange(newList);
            for (int m = 0; m < counts.Length; m++)
                pmx.MaterialList[m].FaceCount = counts[m];
            // Material face objects are cleared after FaceList is rewritten, so they are rebuilt
            // from the new indices.
            ClearMaterialFaces(pmx);
        }

        /// <summary>
        /// 各面の頂点順を、並び(表裏)を変えずに最小の頂点が先頭になるよう回す
        /// </summary>
        public static void NormalizeFaceList(Pmx pmx)
        {
            var fl = pmx.FaceList;
            for (int f = 0; f + 2 < fl.Count; f += 3)
            {
                int a = fl[f], b = fl[f + 1], c = fl[f + 2];
                // Rotating the three entries keeps their cyclic order, so the winding and the
                // front side are kept. For example, (7,3,5) becomes (3,5,7), and (7,5,3) becomes
                // (3,7,5), not (3,5,7).
                if (b < a && b <= c) { fl[f] = b; fl[f + 1] = c; fl[f + 2] = a; }
                else if (c < a && c < b) { fl[f] = c; fl[f + 1] = a; fl[f + 2] = b; }
            }
            ClearMaterialFaces(pmx);
        }

        /// <summary>
        /// 同じ材質内の重複面 (FaceList 上の位置、1面につき3つ)
        /// </summary>
        public static int[] GetDuplicateFaceIndices_SameMaterial(PmxS pmx, int[] faces)
        {
            int[] map = GetFaceMaterialMap(pmx);
            var ret = new List<int>();
            var table = new HashSet<Tuple<int, int, int, int>>();
            foreach (int f in EnumFaceIndices(pmx, faces))
            {
                int[] v = new int[] { pmx.FaceList[f * 3], pmx.FaceList[f * 3 + 1], pmx.FaceList[f * 3 + 2] };
                // Sorting ignores winding, so two faces with the same three vertices in opposite
                // order count as duplicates. The material is part of the key, so the same triangle
                // in two materials is kept.
                Array.Sort(v);
                if (!table.Add(Tuple.Create(map[f * 3], v[0], v[1], v[2])))
                    ret.Add(f);
            }
            return ToFaceListIndices(ret);
        }

        /// <summary>
        /// 選択面を新しい材質 (先頭の選択面の材質の複製) として末尾に分ける
        /// </summary>
        public static void TruncateFaces(Pmx pmx, int[] faces, string name)
        {
            var sel = ToFaceNumbers(faces);
            int[] map = GetFaceMaterialMap(pmx);
            // The smallest selected face number inside the list decides which material is cloned,
            // even when the selection spans several materials.
            int first = sel.Where(f => f * 3 < map.Length).DefaultIfEmpty(-1).Min();
            if (first < 0 || map[first * 3] < 0) return;

            var newList = new List<int>(pmx.FaceList.Count);
            var moved = new List<int>();
            int[] counts = new int[pmx.MaterialList.Count];
            for (int f = 0; f + 2 < pmx.FaceList.Count; f += 3)
            {
                var target = sel.Contains(f / 3) ? moved : newList;
                target.Add(pmx.FaceList[f]);
                target.Add(pmx.FaceList[f + 1]);
                target.Add(pmx.FaceList[f + 2]);
                if (target == newList && map[f] >= 0) counts[map[f]] += 3;
            }
            PmxMaterial mat = pmx.MaterialList[map[first * 3]].Clone();
            mat.Name = name;
            mat.FaceCount = moved.Count;
            for (int m = 0; m < counts.Length; m++)
                pmx.MaterialList[m].FaceCount = counts[m];
            pmx.MaterialList.Add(mat);
            // Moved faces go after all the others, matching the new material being appended last,
            // so the material ranges and FaceList stay in step.
            newList.AddRange(moved);
            pmx.FaceList.Clear();
            pmx.FaceList.AddRange(newList);
            ClearMaterialFaces(pmx);
        }

        // 頂点 v の複製を末尾に追加し、頂点/UVモーフも複製する
        private static int DuplicateVertex(Pmx pmx, int v, bool morph)
        {
            // The copy's index is the old vertex count, because it is appended.
            int nv = pmx.VertexList.Count;
            pmx.VertexList.Add(pmx.VertexList[v].Clone());
            if (!morph) return nv;
            for (int m = 0; m < pmx.MorphList.Count; m++)
            {
                var mp = pmx.MorphList[m];
                if (!(mp.IsVertex || mp.IsUV)) continue;
                // The count is taken before the loop, so the offsets appended below are not
                // scanned again in the same pass.
                int n = mp.OffsetList.Count;
                for (int o = 0; o < n; o++)
                {
                    if (mp.OffsetList[o].BaseIndex != v) continue;
                    var add = mp.OffsetList[o].Clone();
                    add.BaseIndex = nv;
                    mp.OffsetList.Add(add);
                }
            }
            return nv;
        }

        /// <summary>
        /// 選択面と他の面で共有している頂点を複製し、選択面を複製側につなぎ替える
        /// </summary>
        /// <param name="morph">頂点/UVモーフも複製する</param>
        public static void SeparateShareVertex(Pmx pmx, int[] faces, bool morph)
        {
            var sel = ToFaceNumbers(faces);
            var inSel = new HashSet<int>();
            var outSel = new HashSet<int>();
            for (int f = 0; f + 2 < pmx.FaceList.Count; f += 3)
            {
                var t = sel.Contains(f / 3) ? inSel : outSel;
                t.Add(pmx.FaceList[f]);
                t.Add(pmx.FaceList[f + 1]);
                t.Add(pmx.FaceList[f + 2]);
            }
            var map = new Dictionary<int, int>();
            // Only vertices used both inside and outside the selection are copied. Ascending order
            // makes the new indices follow the original order.
            foreach (int v in inSel.Where(v => outSel.Contains(v) && CP.InRange(pmx.VertexList, v)).OrderBy(v => v))
                map.Add(v, DuplicateVertex(pmx, v, morph));

            foreach (int fn in sel)
            {
                for (int j = 0; j < 3; j++)
                {
                    int ix = fn * 3 + j;
                    // Face numbers past the end of FaceList are skipped, not thrown on.
                    if (ix >= pmx.FaceList.Count) continue;
                    int nv;
                    if (map.TryGetValue(pmx.FaceList[ix], out nv)) pmx.FaceList[ix] = nv;
                }
            }
            ClearMaterialFaces(pmx);
        }

        #endregion

        #region 頂点

        /// <summary>
        /// 頂点を削除する (その頂点を使う面・モーフオフセットも削除)
        /// </summary>
        public static void RemoveVertex(PmxS pmx, int[] vertices)
        {
            // Out-of-range and duplicate indices are dropped, and an empty result leaves the model
            // untouched.
            int[] rix = vertices.Where(i => CP.InRange(pmx.VertexList, i)).Distinct().OrderByDescending(i => i).ToArray();
            if (rix.Length <= 0) return;
            // UpdateRef and CreateMaterialFace are called before the list changes and
            // NormalizeFromRef after it, the same bracket every structural edit here uses.
            pmx.UpdateRef(PmxObjectIndexManager.ObjectType.All);
            pmx.CreateMaterialFace();
            // Descending order keeps earlier removals from shifting the indices still to be
            // removed.
            for (int i = 0; i < rix.Length; i++)
                pmx.VertexList.RemoveAt(rix[i]);
            pmx.NormalizeFromRef();
        }

        // groups の各組の先頭頂点に残りを統合する (位置は平均、avgNormal で法線も平均)
        private static int JoinVertexGroups(PmxS pmx, List<List<int>> groups, bool avgNormal)
        {
            // Groups of one vertex have nothing to join and are dropped before any reference work
            // starts.
            groups = groups.Where(g => g.Count > 1).ToList();
            if (groups.Count <= 0) return 0;

            pmx.UpdateRef(PmxObjectIndexManager.ObjectType.All);
            pmx.CreateMaterialFace();

            var map = new Dictionary<PmxVertex, PmxVertex>();
            int joined = 0;
            foreach (var g in groups)
            {
                PmxVertex dst = pmx.VertexList[g[0]];
                Vector3 pos = Vector3.Zero, nor = Vector3.Zero;
                foreach (int i in g)
                {
                    pos += pmx.VertexList[i].Position;
                    nor += pmx.VertexList[i].Normal;
                }
                // The position is the plain mean, so (0,0,0) and (2,0,0) join at (1,0,0). The
                // normal changes only when the summed normals don't cancel out.
                dst.Position = pos / g.Count;
                if (avgNormal && nor.Length() > 1e-6f) dst.Normal = Vector3.Normalize(nor);
                for (int k = 1; k < g.Count; k++)
                {
                    map[pmx.VertexList[g[k]]] = dst;
                    joined++;
                }
            }

            Func<PmxVertex, PmxVertex> conv = v => (v != null && map.ContainsKey(v)) ? map[v] : v;
            for (int m = 0; m < pmx.MaterialList.Count; m++)
            {
                var fl = pmx.MaterialList[m].FaceList;
                // Walking backwards lets RemoveAt drop a collapsed face without skipping the next
                // one. Collapse is tested by object identity after remapping.
                for (int f = fl.Count - 1; f >= 0; f--)
                {
                    var face = fl[f];
                    face.V0 = conv(face.V0);
                    face.V1 = conv(face.V1);
                    face.V2 = conv(face.V2);
                    // つぶれた面は削除
                    if (face.V0 == face.V1 || face.V1 == face.V2 || face.V2 == face.V0)
                        fl.RemoveAt(f);
                }
            }
            // Vertices are removed by object, so this runs after every face has been remapped to
            // the kept vertex.
            pmx.VertexList.RemoveAll(v => map.ContainsKey(v));
            pmx.NormalizeFromRef();
            return joined;
        }

        /// <summary>
        /// 選択頂点を一つ(先頭の頂点)に統合する
        /// </summary>
        public static void JoinVertex(PmxS pmx, int[] vertices, bool avgNormal)
        {
            var g = vertices.Where(i => CP.InRange(pmx.VertexList, i)).Distinct().ToList();
            JoinVertexGroups(pmx, new List<List<int>> { g }, avgNormal);
        }

        /// <summary>
        /// 選択頂点のうち距離 len 以内のものを統合する
        /// </summary>
        /// <returns>統合で減った頂点数</returns>
        public static int JoinNearVertex(PmxS pmx, int[] vertices, float len, bool avgNormal)
        {
            var sel = vertices.Where(i => CP.InRange(pmx.VertexList, i)).Distinct().ToList();
            var finder = new FindNearVertex(sel.Select(i => pmx.VertexList[i].Position).ToList());
            var used = new bool[sel.Count];
            var groups = new List<List<int>>();
            for (int i = 0; i < sel.Count; i++)
            {
                if (used[i]) continue;
                used[i] = true;
                var g = new List<int> { sel[i] };
                Vector3 p = pmx.VertexList[sel[i]].Position;
                for (int j = i + 1; j < sel.Count; j++)
                {
                    // Distance is always measured from the group's first vertex, not chained. With
                    // A–B and B–C each within len but A–C beyond it, C is not added to A's group.
                    if (!used[j] && Vector3.Distance(p, pmx.VertexList[sel[j]].Position) <= len)
                    {
                        used[j] = true;
                        g.Add(sel[j]);
                    }
                }
                groups.Add(g);
            }
            return JoinVertexGroups(pmx, groups, avgNormal);
        }

        #endregion

        #region 法線

        /// <summary>
        /// 頂点法線を、その頂点を含む面の法線の平均にする
        /// </summary>
        public static void SetVertexNormal_FaceNormal(Pmx pmx, int[] vertices)
        {
            foreach (var pair in SumFaceNormals(pmx, vertices))
            {
                float len = pair.Value.Length();
                // Near-zero sums, from a vertex with no faces or opposing faces, leave the normal
                // unchanged.
                if (len > 1e-6f) pmx.VertexList[pair.Key].Normal = pair.Value / len;
            }
        }

        /// <summary>
        /// 頂点ごとに、その頂点を含む面の法線（面積の重み付き）の和を求める（範囲外の頂点は除く）
        /// </summary>
        static Dictionary<int, Vector3> SumFaceNormals(Pmx pmx, IEnumerable<int> vertices)
        {
            var table = new Dictionary<int, Vector3>();
            foreach (int v in vertices)
                if (CP.InRange(pmx.VertexList, v) && !table.ContainsKey(v)) table.Add(v, Vector3.Zero);

            var vl = pmx.VertexList;
            var fl = pmx.FaceList;
            for (int f = 0; f + 2 < fl.Count; f += 3)
            {
                int v0 = fl[f], v1 = fl[f + 1], v2 = fl[f + 2];
                if (!(table.ContainsKey(v0) || table.ContainsKey(v1) || table.ContainsKey(v2))) continue;
                // Faces pointing at missing vertices are skipped, not thrown on.
                if (!CP.InRange(vl, v0) || !CP.InRange(vl, v1) || !CP.InRange(vl, v2)) continue;
                // The cross product's length is twice the triangle's area, so larger faces weigh
                // more. Its sign follows the winding order. The scale does not matter because
                // callers normalize the sum.
                Vector3 fn = Vector3.Cross(vl[v1].Position - vl[v0].Position, vl[v2].Position - vl[v0].Position);
                if (table.ContainsKey(v0)) table[v0] += fn;
                if (table.ContainsKey(v1)) table[v1] += fn;
                if (table.ContainsKey(v2)) table[v2] += fn;
            }
            return table;
        }

        /// <summary>
        /// 面法線から頂点法線を求める
        /// </summary>
        public static void AverageNormals_FaceNromal(Pmx pmx, int[] vertices)
        {
            SetVertexNormal_FaceNormal(pmx, vertices);
        }

        /// <summary>
        /// 選択頂点の法線をすべてその平均にする
        /// </summary>
        public static void AverageNormals(List<PmxVertex> list, int[] index)
        {
            var sel = index.Where(i => CP.InRange(list, i)).Distinct().ToArray();
            Vector3 sum = Vector3.Zero;
            foreach (int i in sel) sum += list[i].Normal;
            // If the normals cancel out, every normal is left unchanged.
            if (sum.Length() < 1e-6f) return;
            Vector3 n = Vector3.Normalize(sum);
            foreach (int i in sel) list[i].Normal = n;
        }

        /// <summary>
        /// 選択頂点のうち位置が near 以内で重なる頂点の法線をそれぞれ平均する
        /// </summary>
        /// <returns>法線を変えた頂点数</returns>
        public static int AverageNormals_NearVertex(List<PmxVertex> list, int[] index, float near)
        {
            var sel = index.Where(i => CP.InRange(list, i)).Distinct().ToList();
            var used = new bool[sel.Count];
            int count = 0;
            for (int i = 0; i < sel.Count; i++)
            {
                if (used[i]) continue;
                used[i] = true;
                var g = new List<int> { sel[i] };
                for (int j = i + 1; j < sel.Count; j++)
                {
                    if (!used[j] && Vector3.Distance(list[sel[i]].Position, list[sel[j]].Position) <= near)
                    {
                        used[j] = true;
                        g.Add(sel[j]);
                    }
                }
                if (g.Count <= 1) continue;
                AverageNormals(list, g.ToArray());
                // The count includes every member of each group of two or more, the first vertex
                // too.
                count += g.Count;
            }
            return count;
        }

        #endregion

        #region 変形方式

        /// <summary>
        /// 2ボーンの頂点を SDEF にする (C はボーンを結ぶ線上の最近点、R0/R1 は C)
        /// </summary>
        public static void SetSDEF(Pmx pmx, int[] vertices)
        {
            foreach (int i in vertices.Distinct())
            {
                PmxVertex v = CP.SafeGet(pmx.VertexList, i);
                if (v == null) continue;
                if (v.Deform != PmxVertex.DeformType.BDEF2 && v.Deform != PmxVertex.DeformType.SDEF) continue;
                if (!CP.InRange(pmx.BoneList, v.Weight[0].Bone) || !CP.InRange(pmx.BoneList, v.Weight[1].Bone)) continue;
                // Two weights on the same bone have no axis to build SDEF parameters from.
                if (v.Weight[0].Bone == v.Weight[1].Bone) continue;
                v.Deform = PmxVertex.DeformType.SDEF;
                v.SDEF = true;
                Vector3 b0 = pmx.BoneList[v.Weight[0].Bone].Position;
                Vector3 d = pmx.BoneList[v.Weight[1].Bone].Position - b0;
                float len2 = d.LengthSquared();
                // C0 is the vertex projected onto the infinite line through the two bones, not
                // clamped to the segment. With bones at (0,0,0) and (0,2,0) and the vertex at
                // (1,1,0), C0 is (0,1,0). If both bones share a position, C0 falls back to the
                // first bone.
                v.C0 = (len2 > 0) ? b0 + d * (Vector3.Dot(v.Position - b0, d) / len2) : b0;
                v.R0 = v.C0;
                v.R1 = v.C0;
            }
        }

        /// <summary>
        /// 複数ボーンの頂点 (BDEF2/BDEF4/SDEF) を QDEF にする
        /// </summary>
        public static void SetQDEF(Pmx pmx, int[] vertices)
        {
            foreach (int i in vertices.Distinct())
            {
                PmxVertex v = CP.SafeGet(pmx.VertexList, i);
                if (v == null) continue;
                // BDEF1 and other deform types are left as they are.
                if (v.Deform != PmxVertex.DeformType.BDEF2 && v.Deform != PmxVertex.DeformType.BDEF4 && v.Deform != PmxVertex.DeformType.SDEF) continue;
                v.Deform = PmxVertex.DeformType.QDEF;
                v.SDEF = false;
            }
        }

        #endregion

        #region 数値テキスト

        /// <summary>
        /// 数値リストをカンマ区切りにする (連続する数は "a-b")
        /// </summary>
        public static string NumToSeparateText(List<int> list)
        {
            // Duplicates are merged and the list is sorted, so [5,1,2,3,3] gives "1-3,5". An empty
            // list gives an empty string.
            var sorted = list.Distinct().OrderBy(i => i).ToList();
            var parts = new List<string>();
            for (int i = 0; i < sorted.Count; i++)
            {
                int st = sorted[i];
                int ed = st;
                while (i + 1 < sorted.Count && sorted[i + 1] == ed + 1) { ed++; i++; }
                parts.Add(st == ed ? st.ToString() : (st.ToString() + "-" + ed.ToString()));
            }
            return string.Join(",", parts);
        }

        /// <summary>
        /// カンマ区切り (範囲 "a-b" 可) の数値テキストを数値リストにする (読めない項目は無視)
        /// </summary>
        public static List<int> SeparateTextToNum(string text)
        {
            var ret = new List<int>();
            if (string.IsNullOrEmpty(text)) return ret;
            // Spaces also split items, so "1 - 3" gives 1 and 3, and the lone "-" is dropped
            // because it neither has a hyphen past index 0 nor parses as a number.
            foreach (string raw in text.Split(new char[] { ',', ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string s = raw.Trim();
                int n;
                // The hyphen search starts at index 1, so a leading minus stays a sign. "-3" reads
                // as -3, "-3-2" as -3 through 2, and "5-2" as 2 through 5.
                int h = s.IndexOf('-', 1 < s.Length ? 1 : 0);
                if (h > 0)
                {
                    int a, b;
                    if (int.TryParse(s.Substring(0, h), out a) && int.TryParse(s.Substring(h + 1), out b))
                    {
                        int st = Math.Min(a, b), ed = Math.Max(a, b);
                        for (int i = st; i <= ed; i++) ret.Add(i);
                    }
                }
                else if (int.TryParse(s, out n))
                {
                    ret.Add(n);
                }
            }
            return ret;
        }

        /// <summary>
        /// 重複しない注目点名 (number == true で名前に番号を付ける)
        /// </summary>
        public static string GetNewAnchorName(List<Anchor> list, string name, bool number)
        {
            var names = new HashSet<string>(list.Select(a => a.Name));
            string baseName = string.IsNullOrEmpty(name) ? "Anchor" : name;
            // With number set, a suffix is added even when the base name is free.
            if (!number && !names.Contains(baseName)) return baseName;
            return GetNewName(names, baseName + "_");
        }

        /// <summary>
        /// ボーン名から注目点名を作る
        /// </summary>
        public static string GetNewAnchorNameFromBone(List<Anchor> list, string boneName)
        {
            return GetNewAnchorName(list, boneName, false);
        }

        #endregion

        #region ボーン

        /// <summary>
        /// ボーンの向き (単位ベクトル、向きが無い時は0)
        /// </summary>
        public static Vector3 GetBoneToAxis(List<PmxBone> list, int ix)
        {
            PmxBone b = CP.SafeGet(list, ix);
            if (b == null) return Vector3.Zero;
            // With the ToBone flag, the direction comes from the target bone's position, and a
            // missing target gives zero. Otherwise it comes from the offset.
            Vector3 d = b.GetFlag(PmxBone.BoneFlags.ToBone)
                ? (CP.InRange(list, b.To_Bone) ? list[b.To_Bone].Position - b.Position : Vector3.Zero)
                : b.To_Offset;
            return (d.Length() > 1e-6f) ? Vector3.Normalize(d) : Vector3.Zero;
        }

        /// <summary>
        /// ボーンの向き (軸固定ボーンは固定軸)
        /// </summary>
        public static Vector3 GetBoneToAxisWithTwist(List<PmxBone> list, int ix)
        {
            PmxBone b = CP.SafeGet(list, ix);
            if (b != null && b.GetFlag(PmxBone.BoneFlags.FixAxis) && b.Axis.Length() > 1e-6f)
                return Vector3.Normalize(b.Axis);
            return GetBoneToAxis(list, ix);
        }

        /// <summary>
        /// ローカル軸を初期化する
        /// </summary>
        /// <returns>変更したボーン数</returns>
        public static int ResetBoneLocalAxis(Pmx pmx, int[] ix)
        {
            int count = 0;
            // Every distinct existing bone is counted, even one already at the default axes.
            foreach (int i in ix.Distinct())
            {
                PmxBone b = CP.SafeGet(pmx.BoneList, i);
                if (b == null) continue;
                b.LocalX = Vector3.UnitX;
                b.LocalZ = Vector3.UnitZ;
                b.SetFlag(PmxBone.BoneFlags.LocalFrame, false);
                count++;
            }
            return count;
        }

        /// <summary>
        /// 名前の左右を入れ替えたボーン (無い時は -1)
        /// </summary>
        public static int GetMirrorBoneFromName(List<PmxBone> list, int index)
        {
            PmxBone b = CP.SafeGet(list, index);
            if (b == null) return -1;
            string mname = GetMirrorName(b.Name);
            if (mname == null) return -1;
            for (int i = 0; i < list.Count; i++)
                if (list[i].Name == mname) return i;
            return -1;
        }

        /// <summary>
        /// 名前の左右対称ボーンの位置を、このボーンの位置の左右反転にする
        /// </summary>
        /// <returns>対称ボーン (無い時は -1)</returns>
        public static int SetBoneValue_MirrorPosition(List<PmxBone> list, int index)
        {
            int mi = GetMirrorBoneFromName(list, index);
            if (mi < 0) return -1;
            PmxBone src = list[index], dst = list[mi];
            // Only the position and tail offset are mirrored. Other settings of the opposite bone
            // keep their values.
            dst.Position = new Vector3(-src.Position.X, src.Position.Y, src.Position.Z);
            dst.To_Offset = new Vector3(-src.To_Offset.X, src.To_Offset.Y, src.To_Offset.Z);
            return mi;
        }

        // ボーンを index の位置に挿入する (参照を保つ)
        private static void InsertBoneRef(PmxS pmx, int index, PmxBone bone)
        {
            pmx.BoneList.Insert(index, bone);
        }

        /// <summary>
        /// 選択ボーンと親の中間にボーンを挿入する
        /// </summary>
        public static void CreateInterBone(PmxS pmx, int[] ix)
        {
            // Targets are held as objects, because each insertion shifts the indices of later
            // bones.
            var targets = ix.Where(i => CP.InRange(pmx.BoneList, i)).Distinct().Select(i => pmx.BoneList[i]).ToList();
            pmx.UpdateRef(PmxObjectIndexManager.ObjectType.All);
            pmx.CreateMaterialFace();
            foreach (PmxBone b in targets)
            {
                PmxBone p = b.RefParent;
                if (p == null) continue;
                var inter = new PmxBone();
                inter.Name = GetNewName(pmx.BoneList.Select(x => x.Name), b.Name + "_");
                inter.Position = (p.Position + b.Position) * 0.5f;
                inter.SetFlag(PmxBone.BoneFlags.Rotation | PmxBone.BoneFlags.Visible | PmxBone.BoneFlags.Enable, true);
                inter.SetFlag(PmxBone.BoneFlags.ToBone, true);
                inter.RefParent = p;
                inter.RefTo_Bone = b;
                inter.Level = b.Level;
                b.RefParent = inter;
                // The new bone goes just before its child, so its index is lower than the child's.
                InsertBoneRef(pmx, pmx.BoneList.IndexOf(b), inter);
            }
            pmx.NormalizeFromRef();
        }

        /// <summary>
        /// 選択ボーンを多段化する (同じ位置の複製ボーンを親子の間に挟む)
        /// </summary>
        /// <param name="parent">true: 複製を元の親側に入れる / false: 複製を元の子側に入れる</param>
        public static void DuplicateBone(PmxS pmx, int[] ix, bool parent)
        {
            var targets = ix.Where(i => CP.InRange(pmx.BoneList, i)).Distinct().Select(i => pmx.BoneList[i]).ToList();
            pmx.UpdateRef(PmxObjectIndexManager.ObjectType.All);
            pmx.CreateMaterialFace();
            foreach (PmxBone b in targets)
            {
                PmxBone d = b.Clone();
                d.Name = GetNewName(pmx.BoneList.Select(x => x.Name), b.Name + "_");
                // 複製は IK を持たない
                d.SetFlag(PmxBone.BoneFlags.IK, false);
                d.IK.RefTarget = null;
                d.IK.LinkList.Clear();
                if (parent)
                {
                    d.RefParent = b.RefParent;
                    d.SetFlag(PmxBone.BoneFlags.ToBone, true);
                    d.RefTo_Bone = b;
                    b.RefParent = d;
                    // In parent mode the copy goes before the original. In child mode it goes
                    // right after and takes over the original's children.
                    InsertBoneRef(pmx, pmx.BoneList.IndexOf(b), d);
                }
                else
                {
                    foreach (PmxBone c in pmx.BoneList)
                        if (c.RefParent == b) c.RefParent = d;
                    d.RefParent = b;
                    b.SetFlag(PmxBone.BoneFlags.ToBone, true);
                    b.RefTo_Bone = d;
                    InsertBoneRef(pmx, pmx.BoneList.IndexOf(b) + 1, d);
                }
            }
            pmx.NormalizeFromRef();
        }

        /// <summary>
        /// 選択ボーンに操作(付与親)ボーンを追加する (付与が既にあるボーンは対象外)
        /// </summary>
        public static void LinkOpBone(PmxS pmx, int[] ix)
        {
            var targets = ix.Where(i => CP.InRange(pmx.BoneList, i)).Distinct().Select(i => pmx.BoneList[i])
                .Where(b => !b.GetFlag(PmxBone.BoneFlags.AppendRotation) && !b.GetFlag(PmxBone.BoneFlags.AppendTranslation)).ToList();
            if (targets.Count <= 0) return;
            pmx.UpdateRef(PmxObjectIndexManager.ObjectType.All);
            pmx.CreateMaterialFace();
            foreach (PmxBone b in targets)
            {
                var op = new PmxBone();
                op.Name = GetNewName(pmx.BoneList.Select(x => x.Name), b.Name + "+");
                op.Position = b.Position;
                op.RefParent = b.RefParent;
                op.SetFlag(PmxBone.BoneFlags.Rotation | PmxBone.BoneFlags.Visible | PmxBone.BoneFlags.Enable, true);
                op.SetFlag(PmxBone.BoneFlags.Translation, b.GetFlag(PmxBone.BoneFlags.Translation));
                // The control bone's tail offset is the unit direction of the target bone, or zero
                // if it has none.
                op.To_Offset = GetBoneToAxis(pmx.BoneList, pmx.BoneList.IndexOf(b));

                b.SetFlag(PmxBone.BoneFlags.AppendRotation, true);
                b.SetFlag(PmxBone.BoneFlags.AppendTranslation, b.GetFlag(PmxBone.BoneFlags.Translation));
                b.RefAppendParent = op;
                b.AppendRatio = 1.0f;
                // 付与親が先に計算されるよう前に置く
                InsertBoneRef(pmx, pmx.BoneList.IndexOf(b), op);
            }
            pmx.NormalizeFromRef();
        }

        #endregion

        #region 左右対称

        // 名前 → インデックスの左右対称表 (range >= 0 は位置でも探す)。見つからない中央の要素は自身
        private static int[] GetMirrorIndex<T>(List<T> list, Func<T, string> name, Func<T, Vector3> pos, float range)
        {
            var names = new Dictionary<string, int>(list.Count);
            for (int i = 0; i < list.Count; i++)
            {
                string n = name(list[i]);
                // With duplicate names, the first index wins.
                if (n != null && !names.ContainsKey(n)) names.Add(n, i);
            }
            int[] ret = new int[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                ret[i] = i;
                string mname = GetMirrorName(name(list[i]));
                if (mname != null && names.ContainsKey(mname)) { ret[i] = names[mname]; continue; }
                // The position search runs only when range is non-negative and the name has no
                // left/right form. Elements within range of X = 0 are treated as centred and map
                // to themselves.
                if (range < 0 || mname != null) continue;
                Vector3 p = pos(list[i]);
                if (Math.Abs(p.X) <= range) continue;
                Vector3 mp = new Vector3(-p.X, p.Y, p.Z);
                float min = float.MaxValue;
                for (int j = 0; j < list.Count; j++)
                {
                    if (j == i) continue;
                    float d = Vector3.Distance(mp, pos(list[j]));
                    if (d <= range && d < min) { min = d; ret[i] = j; }
                }
            }
            return ret;
        }

        public static int[] GetMirrorBodyIndex(List<PmxBody> list, float range)
        {
            return GetMirrorIndex(list, x => x.Name, x => x.Position, range);
        }

        public static int[] GetMirrorJointIndex(List<PmxJoint> list, float range)
        {
            return GetMirrorIndex(list, x => x.Name, x => x.Position, range);
        }

        /// <summary>
        /// 各頂点の左右対称位置にある頂点 (range 以内で最も近いもの、無い時は -1)
        /// </summary>
        public static int[] GetMirrorVertexIndex(List<PmxVertex> list, float range)
        {
            var finder = new FindNearVertex(list.Select(v => v.Position).ToList());
            int[] ret = new int[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                Vector3 p = list[i].Position;
                // A negative range is clamped to 0, so only exact mirror positions match then.
                ret[i] = finder.GetNearIndex(new Vector3(-p.X, p.Y, p.Z), Math.Max(range, 0f));
            }
            return ret;
        }

        private static Vector3 MirrorX(Vector3 v) { return new Vector3(-v.X, v.Y, v.Z); }

        // 回転(オイラー角)の左右反転
        private static Vector3 MirrorRotation(Vector3 r) { return new Vector3(r.X, -r.Y, -r.Z); }

        /// <summary>
        /// 選択頂点の左右反転した複製を追加する
        /// </summary>
        /// <param name="morph">頂点/UVモーフも複製する</param>
        /// <returns>元頂点 → 複製頂点</returns>
        public static Dictionary<PmxVertex, PmxVertex> AddMirrorVertex(PmxS pmx, int[] vertices, bool morph)
        {
            var table = new Dictionary<PmxVertex, PmxVertex>();
            // A range of 0 limits the position fallback to exactly centred bones, so weights move
            // to a bone only through a name match or an exact mirror position.
            int[] mbone = GetMirrorBoneIndex(pmx.BoneList, 0f);
            foreach (int i in vertices.Where(v => CP.InRange(pmx.VertexList, v)).Distinct().OrderBy(v => v).ToArray())
            {
                int ni = DuplicateVertex(pmx, i, morph);
                PmxVertex v = pmx.VertexList[ni];
                v.Position = MirrorX(v.Position);
                v.Normal = MirrorX(v.Normal);
                v.C0 = MirrorX(v.C0);
                v.R0 = MirrorX(v.R0);
                v.R1 = MirrorX(v.R1);
                for (int w = 0; w < v.Weight.Length; w++)
                {
                    int b = v.Weight[w].Bone;
                    if (0 <= b && b < mbone.Length) v.Weight[w].Bone = mbone[b];
                }
                if (morph)
                {
                    // 複製した頂点モーフの移動量も反転
                    for (int m = 0; m < pmx.MorphList.Count; m++)
                    {
                        if (!pmx.MorphList[m].IsVertex) continue;
                        foreach (var of in pmx.MorphList[m].OffsetList.OfType<PmxVertexMorph>())
                            if (of.Index == ni) of.Offset = MirrorX(of.Offset);
                    }
                }
                table.Add(pmx.VertexList[i], v);
            }
            return table;
        }

        /// <summary>
        /// 材質の面の左右反転した面を同じ材質に追加する (複製頂点があればそれを使う)
        /// CreateMaterialFace 済みで呼び、後で NormalizeFace すること
        /// </summary>
        public static void AddMirrorFace(PmxS pmx, Dictionary<PmxVertex, PmxVertex> table, PmxFace[] faces)
        {
            if (table == null) table = new Dictionary<PmxVertex, PmxVertex>();
            var owner = new Dictionary<PmxFace, PmxMaterial>();
            foreach (var m in pmx.MaterialList)
            {
                if (m.FaceList == null) continue;
                foreach (var f in m.FaceList) owner[f] = m;
            }
            Func<PmxVertex, PmxVertex> conv = v => (v != null && table.ContainsKey(v)) ? table[v] : v;
            foreach (PmxFace f in faces)
            {
                PmxMaterial m;
                // Faces not held by any material's FaceList are skipped, because there is no
                // material to add the mirror to.
                if (f == null || !owner.TryGetValue(f, out m)) continue;
                var face = new PmxFace();
                // 反転すると表裏が逆になるので頂点順も逆にする
                face.V0 = conv(f.V0);
                face.V1 = conv(f.V2);
                face.V2 = conv(f.V1);
                m.FaceList.Add(face);
            }
        }

        /// <summary>
        /// 選択ボーンの左右反転した複製を追加する (名前の左右も入れ替え)
        /// </summary>
        /// <returns>元ボーン → 複製ボーン</returns>
        public static Dictionary<PmxBone, PmxBone> AddMirrorBone(PmxS pmx, int[] ix)
        {
            var table = new Dictionary<PmxBone, PmxBone>();
            var targets = ix.Where(i => CP.InRange(pmx.BoneList, i)).Distinct().OrderBy(i => i).Select(i => pmx.BoneList[i]).ToList();
            pmx.UpdateRef(PmxObjectIndexManager.ObjectType.All);
            pmx.CreateMaterialFace();
            foreach (PmxBone b in targets)
            {
                PmxBone d = b.Clone();
                // If the name has no left/right form, a new name is generated from the original
                // plus "_".
                d.Name = GetMirrorName(b.Name) ?? GetNewName(pmx.BoneList.Select(x => x.Name), b.Name + "_");
                d.Position = MirrorX(b.Position);
                d.To_Offset = MirrorX(b.To_Offset);
                d.Axis = MirrorX(b.Axis);
                d.LocalX = MirrorX(b.LocalX);
                d.LocalZ = MirrorX(b.LocalZ);
                d.IK.LinkList.Clear();
                d.IK.RefTarget = null;
                d.SetFlag(PmxBone.BoneFlags.IK, false);
                table.Add(b, d);
            }
            // 親・表示先・付与親は対になるボーンへ
            foreach (var pair in table)
            {
                PmxBone s = pair.Key, d = pair.Value;
                d.RefParent = (s.RefParent != null && table.ContainsKey(s.RefParent)) ? table[s.RefParent] : s.RefParent;
                d.RefTo_Bone = (s.RefTo_Bone != null && table.ContainsKey(s.RefTo_Bone)) ? table[s.RefTo_Bone] : s.RefTo_Bone;
                d.RefAppendParent = (s.RefAppendParent != null && table.ContainsKey(s.RefAppendParent)) ? table[s.RefAppendParent] : s.RefAppendParent;
                pmx.BoneList.Add(d);
            }
            pmx.NormalizeFromRef();
            return table;
        }

        /// <summary>
        /// 選択剛体の左右反転した複製を追加する
        /// </summary>
        /// <returns>元剛体 → 複製剛体</returns>
        public static Dictionary<PmxBody, PmxBody> AddMirrorBody(PmxS pmx, Dictionary<PmxBone, PmxBone> boneTable, int[] ix)
        {
            var table = new Dictionary<PmxBody, PmxBody>();
            foreach (int i in ix.Where(i => CP.InRange(pmx.BodyList, i)).Distinct().OrderBy(i => i).ToArray())
            {
                PmxBody s = pmx.BodyList[i];
                PmxBody d = s.Clone();
                d.Name = GetMirrorName(s.Name) ?? (s.Name + "_");
                d.Position = MirrorX(s.Position);
                d.Rotation = MirrorRotation(s.Rotation);
                PmxBone sb = CP.SafeGet(pmx.BoneList, s.Bone);
                if (sb != null && boneTable != null && boneTable.ContainsKey(sb))
                    d.Bone = pmx.BoneList.IndexOf(boneTable[sb]);
                pmx.BodyList.Add(d);
                table.Add(s, d);
            }
            return table;
        }

        /// <summary>
        /// 選択ジョイントの左右反転した複製を追加する
        /// </summary>
        public static void AddMirrorJoint(PmxS pmx, Dictionary<PmxBody, PmxBody> bodyTable, int[] ix)
        {
            foreach (int i in ix.Where(i => CP.InRange(pmx.JointList, i)).Distinct().OrderBy(i => i).ToArray())
            {
                PmxJoint s = pmx.JointList[i];
                PmxJoint d = s.Clone();
                d.Name = GetMirrorName(s.Name) ?? (s.Name + "_");
                d.Position = MirrorX(s.Position);
                d.Rotation = MirrorRotation(s.Rotation);
                // X移動、Y/Z回転の制限は符号が反転するので上下を入れ替える
                d.Limit_MoveLow.X = -s.Limit_MoveHigh.X;
                d.Limit_MoveHigh.X = -s.Limit_MoveLow.X;
                d.Limit_AngleLow.Y = -s.Limit_AngleHigh.Y;
                d.Limit_AngleHigh.Y = -s.Limit_AngleLow.Y;
                d.Limit_AngleLow.Z = -s.Limit_AngleHigh.Z;
                d.Limit_AngleHigh.Z = -s.Limit_AngleLow.Z;
                PmxBody a = CP.SafeGet(pmx.BodyList, s.BodyA), b = CP.SafeGet(pmx.BodyList, s.BodyB);
                if (a != null && bodyTable != null && bodyTable.ContainsKey(a)) d.BodyA = pmx.BodyList.IndexOf(bodyTable[a]);
                if (b != null && bodyTable != null && bodyTable.ContainsKey(b)) d.BodyB = pmx.BodyList.IndexOf(bodyTable[b]);
                pmx.JointList.Add(d);
            }
        }

        #endregion
    }
}
