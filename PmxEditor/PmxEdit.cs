using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using PmxLib;

namespace PmxEditor
{
    /// <summary>
    /// モデル編集処理 (Undo登録付き)
    /// 各処理は参照(Ref)を張ってからリストを編集し、インデックスを張り直す。
    /// undo が null の時は Undo を登録しない。updateProc は編集後に呼ばれる。
    /// </summary>
    internal static partial class PmxEdit
    {
        #region Undo 反映

        public static void UpdateAll(PmxS pmx, PmxS data)
        {
            if (data == null) return;
            pmx.FromPmxS(data);
        }

        public static void UpdateHeader(PmxS pmx, PmxHeader header)
        {
            if (header == null) return;
            pmx.Header.FromHeader(header);
        }

        public static void UpdateModelInfo(PmxS pmx, PmxModelInfo info)
        {
            if (info == null) return;
            pmx.ModelInfo.FromModelInfo(info);
        }

        /// <summary>
        /// A null src leaves dst unchanged, while an empty src clears it.
        /// </summary>
        private static void UpdateList<T>(List<T> dst, List<T> src)
        {
            if (src == null) return;
            dst.Clear();
            dst.AddRange(src);
        }

        public static void UpdateVertexList(PmxS pmx, List<PmxVertex> list)
        {
            UpdateList(pmx.VertexList, list);
        }

        public static void UpdateFaceList(PmxS pmx, List<int> list)
        {
            UpdateList(pmx.FaceList, list);
            // 面の参照は材質側にもあるので破棄して作り直させる
            pmx.ClearMaterialFace();
        }

        public static void UpdateMaterialList(PmxS pmx, List<PmxMaterial> list)
        {
            UpdateList(pmx.MaterialList, list);
        }

        public static void UpdateBoneList(PmxS pmx, List<PmxBone> list)
        {
            UpdateList(pmx.BoneList, list);
        }

        public static void UpdateMorphList(PmxS pmx, List<PmxMorph> list)
        {
            UpdateList(pmx.MorphList, list);
        }

        public static void UpdateNodeList(PmxS pmx, List<PmxNode> list)
        {
            UpdateList(pmx.NodeList, list);
        }

        public static void UpdateBodyList(PmxS pmx, List<PmxBody> list)
        {
            UpdateList(pmx.BodyList, list);
        }

        public static void UpdateJointList(PmxS pmx, List<PmxJoint> list)
        {
            UpdateList(pmx.JointList, list);
        }

        public static void UpdateSoftBodyList(PmxS pmx, List<PmxSoftBody> list)
        {
            UpdateList(pmx.SoftBodyList, list);
        }

        /// <summary>
        /// Nothing happens without a skeleton or with a null list. Positions are recomputed only on
        /// request, after the anchors are replaced.
        /// </summary>
        public static void UpdateAnchorList(PmxS pmx, List<Anchor> list, bool update)
        {
            if (pmx.Skeleton == null || list == null) return;
            UpdateList(pmx.Skeleton.AnchorManager.AnchorList, list);
            if (update)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    list[i].UpdatePosition();
                }
            }
        }

        #endregion

        #region 共通処理

        // 全体Undoを登録する(編集前に呼ぶ)
        private static void SetUndoAll(LegacyUndoManager undo)
        {
            // -1 goes with the whole-model undo type, not with a single element.
            if (undo != null)
                undo.SetUndo(LegacyUndoType.All, -1);
        }

        // 参照を張って編集し、インデックスを張り直す (消えた要素への参照は解除される)
        private static void EditRef(PmxS pmx, Action<PmxS> editProc)
        {
            // Order matters. References must be resolved before the list changes, so objects keep
            // pointing at the same targets after indices shift. Material faces must exist so face
            // edits inside editProc have something to work on. NormalizeFromRef then rewrites
            // every index from the references.
            pmx.UpdateRef(PmxObjectIndexManager.ObjectType.All);
            pmx.CreateMaterialFace();
            editProc(pmx);
            pmx.NormalizeFromRef();
        }

        private static void CallUpdate(PmxS pmx, Action<PmxS> updateProc)
        {
            if (updateProc != null)
                updateProc(pmx);
        }

        // 有効なインデックスだけを降順(重複なし)で返す
        private static int[] ValidDescIndices<T>(List<T> list, int[] ix)
        {
            // Null gives an empty array, so callers return false without registering undo.
            // Descending order lets RemoveAt run one index at a time without shifting the ones
            // still to be removed. Example: [3,1,3,7] with Count 5 gives [3,1].
            if (ix == null) return new int[0];
            return ix.Where(i => 0 <= i && i < list.Count).Distinct().OrderByDescending(i => i).ToArray();
        }

        private static bool InsertItem<T>(PmxS pmx, List<T> list, Func<PmxS, List<T>> getList, T item, int index, LegacyUndoManager undo, Action<PmxS> updateProc)
        {
            if (item == null) return false;
            // An index that is negative or past the end appends the item instead of failing.
            if (index < 0 || list.Count < index) index = list.Count;
            SetUndoAll(undo);
            EditRef(pmx, p => getList(p).Insert(index, item));
            CallUpdate(pmx, updateProc);
            return true;
        }

        private static bool RemoveItems<T>(PmxS pmx, Func<PmxS, List<T>> getList, int[] ix, LegacyUndoManager undo, Action<PmxS> updateProc)
        {
            int[] rix = ValidDescIndices(getList(pmx), ix);
            if (rix.Length <= 0) return false;
            SetUndoAll(undo);
            EditRef(pmx, p =>
            {
                var list = getList(p);
                for (int i = 0; i < rix.Length; i++)
                    list.RemoveAt(rix[i]);
            });
            CallUpdate(pmx, updateProc);
            return true;
        }

        private static bool SwapItem<T>(PmxS pmx, Func<PmxS, List<T>> getList, int ix1, int ix2, LegacyUndoManager undo, Action<PmxS> updateProc)
        {
            var list = getList(pmx);
            // Equal or out-of-range indices return false before any undo is registered.
            if (ix1 == ix2) return false;
            if (ix1 < 0 || list.Count <= ix1 || ix2 < 0 || list.Count <= ix2) return false;
            SetUndoAll(undo);
            EditRef(pmx, p =>
            {
                var l = getList(p);
                T t = l[ix1];
                l[ix1] = l[ix2];
                l[ix2] = t;
            });
            CallUpdate(pmx, updateProc);
            return true;
        }

        // 選択要素を一つ上下(edge:端まで)に移動する。移動後の先頭位置を返す(移動できない時は-1)
        private static int SwapRangeList<T>(List<T> list, int[] ix, bool up, bool edge)
        {
            // Out-of-range and duplicate indices are dropped, and the selection is sorted so the
            // moved block keeps its relative order. Example with 6 items, sel [1,3], up, not edge:
            // start 0, rest [0,2,4,5], result [1,3,0,2,4,5]. A scattered selection always ends up
            // contiguous.
            int[] sel = ix.Where(i => 0 <= i && i < list.Count).Distinct().OrderBy(i => i).ToArray();
            if (sel.Length <= 0) return -1;

            int start;
            if (edge)
                start = up ? 0 : list.Count - sel.Length;
            else
                start = sel[0] + (up ? -1 : 1);
            // start must leave room for the whole block in a list of Count items. With 6 items and
            // 2 selected, valid starts are 0..4, so an edge move down gives 4.
            if (start < 0 || list.Count - sel.Length < start) return -1;

            // 移動なし
            bool same = true;
            // If the selection is already the contiguous block at start, the list would not
            // change, so -1 is returned and callers skip undo registration.
            for (int i = 0; i < sel.Length; i++)
            {
                if (sel[i] != start + i) { same = false; break; }
            }
            if (same) return -1;

            var selTable = new HashSet<int>(sel);
            List<T> moved = sel.Select(i => list[i]).ToList();
            List<T> rest = new List<T>(list.Count);
            for (int i = 0; i < list.Count; i++)
            {
                if (!selTable.Contains(i)) rest.Add(list[i]);
            }
            // rest holds Count - sel.Length items, so the check above keeps start within
            // InsertRange's valid range.
            rest.InsertRange(start, moved);
            list.Clear();
            list.AddRange(rest);
            return start;
        }

        private static int SwapRangeItems<T>(PmxS pmx, Func<PmxS, List<T>> getList, int[] ix, bool up, bool edge, LegacyUndoManager undo, Action<PmxS> updateProc)
        {
            // 移動可能か先に試す
            var test = new List<T>(getList(pmx));
            if (SwapRangeList(test, ix, up, edge) < 0) return -1;

            SetUndoAll(undo);
            int ret = -1;
            // EditRef runs the lambda synchronously, so ret holds the real start position when it
            // is returned.
            EditRef(pmx, p => ret = SwapRangeList(getList(p), ix, up, edge));
            CallUpdate(pmx, updateProc);
            return ret;
        }

        #endregion

        #region 材質

        public static bool RemoveMaterials(PmxS pmx, int[] ix, bool removeVertex, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            int[] rix = ValidDescIndices(pmx.MaterialList, ix);
            if (rix.Length <= 0) return false;
            SetUndoAll(undo);
            EditRef(pmx, p =>
            {
                for (int i = 0; i < rix.Length; i++)
                    p.MaterialList.RemoveAt(rix[i]);
                if (removeVertex)
                    RemoveNonFaceVertex(p);
            });
            CallUpdate(pmx, updateProc);
            return true;
        }

        // 材質の面から参照されていない頂点を削除する (Ref状態で呼ぶこと)
        private static void RemoveNonFaceVertex(PmxS pmx)
        {
            var used = new HashSet<PmxVertex>();
            for (int i = 0; i < pmx.MaterialList.Count; i++)
            {
                var faces = pmx.MaterialList[i].FaceList;
                if (faces == null) continue;
                for (int f = 0; f < faces.Count; f++)
                {
                    used.Add(faces[f].V0);
                    used.Add(faces[f].V1);
                    used.Add(faces[f].V2);
                }
            }
            pmx.VertexList.RemoveAll(v => !used.Contains(v));
        }

        public static bool SwapMaterial(PmxS pmx, int ix1, int ix2, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            return SwapItem(pmx, p => p.MaterialList, ix1, ix2, undo, updateProc);
        }

        public static int SwapRangeMaterial(PmxS pmx, int[] ix, bool up, bool edge, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            return SwapRangeItems(pmx, p => p.MaterialList, ix, up, edge, undo, updateProc);
        }

        /// <summary>
        /// 材質の結合 (ix の先頭(最小位置)の材質に面をまとめる)
        /// </summary>
        public static bool JoinMaterials(PmxS pmx, int[] ix, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            // Reversing the descending result gives ascending order, so the smallest selected
            // index becomes the join target. At least two valid materials are needed.
            int[] sel = ValidDescIndices(pmx.MaterialList, ix).Reverse().ToArray();
            if (sel.Length <= 1) return false;
            SetUndoAll(undo);
            EditRef(pmx, p => JoinMaterialFaces(p, sel));
            CallUpdate(pmx, updateProc);
            return true;
        }

        // sel(昇順)の先頭材質に残りの材質の面を移し、残りの材質を削除する (Ref状態で呼ぶこと)
        private static void JoinMaterialFaces(PmxS pmx, int[] sel)
        {
            PmxMaterial dst = pmx.MaterialList[sel[0]];
            for (int i = 1; i < sel.Length; i++)
            {
                PmxMaterial src = pmx.MaterialList[sel[i]];
                dst.FaceList.AddRange(src.FaceList);
                // 削除される材質を参照するソフトボディは結合先へ
                for (int s = 0; s < pmx.SoftBodyList.Count; s++)
                {
                    if (pmx.SoftBodyList[s].RefMaterial == src)
                        pmx.SoftBodyList[s].RefMaterial = dst;
                }
            }
            // Set once after all faces are appended; each face holds three vertex indices, so 10
            // faces give 30.
            dst.FaceCount = dst.FaceList.Count * 3;
            // Removal goes from the highest index down, so the indices still to be removed stay
            // valid.
            for (int i = sel.Length - 1; i >= 1; i--)
            {
                pmx.MaterialList.RemoveAt(sel[i]);
            }
        }

        /// <summary>
        /// The tolerance is inclusive, so col 0 requires exact equality.
        /// </summary>
        private static bool NearColor(float a, float b, float col)
        {
            return Math.Abs(a - b) <= col;
        }

        // 同一とみなせる材質か
        private static bool IsSameMaterial(PmxMaterial a, PmxMaterial b, float col)
        {
            if (!NearColor(a.Diffuse.Red, b.Diffuse.Red, col) || !NearColor(a.Diffuse.Green, b.Diffuse.Green, col)
                || !NearColor(a.Diffuse.Blue, b.Diffuse.Blue, col) || !NearColor(a.Diffuse.Alpha, b.Diffuse.Alpha, col))
                return false;
            // Specular and ambient have no alpha compared, unlike diffuse and edge color.
            if (!NearColor(a.Specular.Red, b.Specular.Red, col) || !NearColor(a.Specular.Green, b.Specular.Green, col)
                || !NearColor(a.Specular.Blue, b.Specular.Blue, col))
                return false;
            if (!NearColor(a.Ambient.Red, b.Ambient.Red, col) || !NearColor(a.Ambient.Green, b.Ambient.Green, col)
                || !NearColor(a.Ambient.Blue, b.Ambient.Blue, col))
                return false;
            if (!NearColor(a.EdgeColor.Red, b.EdgeColor.Red, col) || !NearColor(a.EdgeColor.Green, b.EdgeColor.Green, col)
                || !NearColor(a.EdgeColor.Blue, b.EdgeColor.Blue, col) || !NearColor(a.EdgeColor.Alpha, b.EdgeColor.Alpha, col))
                return false;
            // Power and edge size are compared exactly, not within col.
            if (a.Power != b.Power || a.EdgeSize != b.EdgeSize) return false;
            if (a.Tex != b.Tex || a.Sphere != b.Sphere || a.Toon != b.Toon) return false;
            if (a.SphereMode != b.SphereMode) return false;
            // Every defined flag must match, so materials that differ only by a flag are kept
            // apart.
            foreach (PmxMaterial.MaterialFlags f in Enum.GetValues(typeof(PmxMaterial.MaterialFlags)))
            {
                if (a.GetFlag(f) != b.GetFlag(f)) return false;
            }
            return true;
        }

        /// <summary>
        /// 同一材質の結合
        /// </summary>
        /// <param name="col">同一とみなす色差</param>
        /// <param name="msg">結果メッセージを表示する</param>
        public static bool JoinSameMaterial(PmxS pmx, float col, bool msg, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            // 結合グループを作る
            int count = pmx.MaterialList.Count;
            // -1 marks a material not yet in a group. Each material is compared only with the
            // group's first member, so the match is not transitive. With col 0.1 and red values
            // 0.00, 0.08 and 0.16, the second joins the first, but the third starts its own group
            // even though it is within 0.1 of the second.
            int[] group = Enumerable.Repeat(-1, count).ToArray();
            var groups = new List<List<int>>();
            for (int i = 0; i < count; i++)
            {
                if (group[i] >= 0) continue;
                var g = new List<int> { i };
                group[i] = groups.Count;
                for (int j = i + 1; j < count; j++)
                {
                    if (group[j] >= 0) continue;
                    if (IsSameMaterial(pmx.MaterialList[i], pmx.MaterialList[j], col))
                    {
                        group[j] = groups.Count;
                        g.Add(j);
                    }
                }
                groups.Add(g);
            }

            // Counts the materials that will disappear: a group of 3 adds 2, and single groups add
            // nothing. Zero means nothing is joined and no undo is registered.
            int joined = groups.Where(g => g.Count > 1).Sum(g => g.Count - 1);
            if (joined <= 0)
            {
                if (msg)
                    MessageBox.Show("没有可结合的材质.", "结果", MessageBoxButtons.OK);
                return false;
            }

            SetUndoAll(undo);
            EditRef(pmx, p =>
            {
                // 結合先は各グループ先頭。後ろのグループから処理して位置ずれを防ぐ
                var mats = p.MaterialList.ToArray();
                for (int gi = groups.Count - 1; gi >= 0; gi--)
                {
                    var g = groups[gi];
                    if (g.Count <= 1) continue;
                    int[] sel = g.Select(i => p.MaterialList.IndexOf(mats[i])).ToArray();
                    JoinMaterialFaces(p, sel);
                }
            });
            CallUpdate(pmx, updateProc);

            if (msg)
                MessageBox.Show(joined.ToString() + " 个材质结合完毕了.", "结果", MessageBoxButtons.OK);
            return true;
        }

        /// <summary>
        /// 材質の複製 (面・頂点・モーフを含めて)
        /// </summary>
        public static void DuplicateMaterialParts(PmxS pmx, int[] mx, bool vertex, bool morph, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            // Ascending order appends the copies in the same order as the source materials.
            int[] sel = ValidDescIndices(pmx.MaterialList, mx).Reverse().ToArray();
            if (sel.Length <= 0) return;
            SetUndoAll(undo);
            EditRef(pmx, p =>
            {
                // The sources are taken before any Add, so materials appended in this loop are
                // never duplicated again.
                var srcMats = sel.Select(i => p.MaterialList[i]).ToArray();
                // One map is shared across all selected materials, so a vertex used by two
                // duplicated materials is cloned once and the copies still share it.
                var vxMap = new Dictionary<PmxVertex, PmxVertex>();
                for (int m = 0; m < srcMats.Length; m++)
                {
                    PmxMaterial src = srcMats[m];
                    PmxMaterial dst = src.Clone();
                    // The clone gets a fresh face list rebuilt face by face, so the new material
                    // never shares face objects with the source.
                    dst.FaceList = new List<PmxFace>(src.FaceList.Count);
                    for (int f = 0; f < src.FaceList.Count; f++)
                    {
                        PmxFace sf = src.FaceList[f];
                        PmxFace df = new PmxFace();
                        // When vertex is false, the new faces reuse the original vertices.
                        df.V0 = vertex ? DupVertex(p, vxMap, sf.V0) : sf.V0;
                        df.V1 = vertex ? DupVertex(p, vxMap, sf.V1) : sf.V1;
                        df.V2 = vertex ? DupVertex(p, vxMap, sf.V2) : sf.V2;
                        dst.FaceList.Add(df);
                    }
                    dst.FaceCount = dst.FaceList.Count * 3;
                    p.MaterialList.Add(dst);
                }

                // 複製頂点にもモーフを付ける
                if (vertex && morph)
                {
                    for (int i = 0; i < p.MorphList.Count; i++)
                    {
                        PmxMorph mp = p.MorphList[i];
                        if (!(mp.IsVertex || mp.IsUV)) continue;
                        // The count is read before the loop, so offsets appended for copies are
                        // not visited again.
                        int n = mp.OffsetList.Count;
                        for (int o = 0; o < n; o++)
                        {
                            if (mp.IsVertex)
                            {
                                var of = mp.OffsetList[o] as PmxVertexMorph;
                                if (of != null && of.RefVertex != null && vxMap.ContainsKey(of.RefVertex))
                                {
                                    var add = of.Clone();
                                    add.RefVertex = vxMap[of.RefVertex];
                                    mp.OffsetList.Add(add);
                                }
                            }
                            else
                            {
                                var of = mp.OffsetList[o] as PmxUVMorph;
                                if (of != null && of.RefVertex != null && vxMap.ContainsKey(of.RefVertex))
                                {
                                    var add = of.Clone();
                                    add.RefVertex = vxMap[of.RefVertex];
                                    mp.OffsetList.Add(add);
                                }
                            }
                        }
                    }
                }
            });
            CallUpdate(pmx, updateProc);
        }

        /// <summary>
        /// Each source vertex is cloned and appended to VertexList only once; later calls return
        /// the same copy.
        /// </summary>
        private static PmxVertex DupVertex(PmxS pmx, Dictionary<PmxVertex, PmxVertex> map, PmxVertex v)
        {
            PmxVertex d;
            if (!map.TryGetValue(v, out d))
            {
                d = v.Clone();
                pmx.VertexList.Add(d);
                map.Add(v, d);
            }
            return d;
        }

        #endregion

        #region ボーン

        public static bool InsertBone(PmxS pmx, PmxBone bone, int index, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            if (bone == null) return false;
            if (index < 0 || pmx.BoneList.Count < index) index = pmx.BoneList.Count;
            SetUndoAll(undo);
            // 挿入するボーンのインデックス参照は挿入後のリストでの位置として張る
            pmx.UpdateRef(PmxObjectIndexManager.ObjectType.All);
            pmx.CreateMaterialFace();
            var after = new List<PmxBone>(pmx.BoneList);
            after.Insert(index, bone);
            bone.RefParent = (0 <= bone.Parent && bone.Parent < after.Count) ? after[bone.Parent] : null;
            bone.RefTo_Bone = (0 <= bone.To_Bone && bone.To_Bone < after.Count) ? after[bone.To_Bone] : null;
            bone.RefAppendParent = (0 <= bone.AppendParent && bone.AppendParent < after.Count) ? after[bone.AppendParent] : null;
            bone.IK.RefTarget = (0 <= bone.IK.Target && bone.IK.Target < after.Count) ? after[bone.IK.Target] : null;
            for (int i = 0; i < bone.IK.LinkList.Count; i++)
            {
                var link = bone.IK.LinkList[i];
                link.RefBone = (0 <= link.Bone && link.Bone < after.Count) ? after[link.Bone] : null;
            }
            // The bone is inserted only after its references are set, and NormalizeFromRef then
            // writes indices for every bone at its new position.
            pmx.BoneList.Insert(index, bone);
            pmx.NormalizeFromRef();
            CallUpdate(pmx, updateProc);
            return true;
        }

        /// <summary>
        /// ボーン削除
        /// </summary>
        /// <param name="transWeight">削除ボーンのウェイトを親ボーンへ移す</param>
        public static bool RemoveBones(PmxS pmx, int[] ix, bool transWeight, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            int[] rix = ValidDescIndices(pmx.BoneList, ix);
            if (rix.Length <= 0) return false;
            SetUndoAll(undo);
            EditRef(pmx, p =>
            {
                // The removed bones are captured as objects before any RemoveAt, so lookups stay
                // right while indices change.
                var removed = new HashSet<PmxBone>(rix.Select(i => p.BoneList[i]));
                // 削除されない親を探す
                Func<PmxBone, PmxBone> aliveParent = b =>
                {
                    var cur = b.RefParent;
                    int guard = 0;
                    while (cur != null && removed.Contains(cur) && guard++ < p.BoneList.Count)
                        cur = cur.RefParent;
                    return (cur != null && removed.Contains(cur)) ? null : cur;
                };

                // Weights on removed bones go to the nearest surviving ancestor, or to null when
                // there is none.
                if (transWeight)
                {
                    for (int vi = 0; vi < p.VertexList.Count; vi++)
                    {
                        var v = p.VertexList[vi];
                        for (int w = 0; w < v.Weight.Length; w++)
                        {
                            var rb = v.Weight[w].RefBone;
                            if (rb != null && removed.Contains(rb))
                                v.Weight[w].RefBone = aliveParent(rb);
                        }
                    }
                }
                // 子ボーンの親を付け替える
                for (int bi = 0; bi < p.BoneList.Count; bi++)
                {
                    var b = p.BoneList[bi];
                    if (removed.Contains(b)) continue;
                    if (b.RefParent != null && removed.Contains(b.RefParent))
                        b.RefParent = aliveParent(b);
                }
                // rix is descending, so each RemoveAt leaves the remaining indices valid.
                for (int i = 0; i < rix.Length; i++)
                    p.BoneList.RemoveAt(rix[i]);
            });
            CallUpdate(pmx, updateProc);
            return true;
        }

        public static bool SwapBone(PmxS pmx, int ix1, int ix2, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            return SwapItem(pmx, p => p.BoneList, ix1, ix2, undo, updateProc);
        }

        public static int SwapRangeBone(PmxS pmx, int[] ix, bool up, bool edge, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            return SwapRangeItems(pmx, p => p.BoneList, ix, up, edge, undo, updateProc);
        }

        /// <summary>
        /// PMD のボーン種別としてフラグを設定する (付与の対象と率は現在の値を引き継ぐ)
        /// </summary>
        public static bool SetFromPmdBoneKind(PmxS pmx, int[] ix, PMD_Bone.KindType kind, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            int[] sel = ValidDescIndices(pmx.BoneList, ix).Reverse().ToArray();
            if (sel.Length <= 0) return false;
            // Only the selected bones' fields change and the list order does not, so a per-bone
            // undo is used instead of a full-model one.
            if (undo != null) undo.SetUndo(LegacyUndoType.Bone, sel);
            for (int i = 0; i < sel.Length; i++)
            {
                PmxBone bone = pmx.BoneList[sel[i]];
                int to, ikNum;
                PmxConvert.GetPmdBonePara(bone, kind, out to, out ikNum);
                // The current IK flag is passed through, so converting the kind keeps whether the
                // bone is an IK bone.
                PmxConvert.SetPmxBoneFromKind(bone, kind, to, ikNum, bone.GetFlag(PmxBone.BoneFlags.IK));
            }
            CallUpdate(pmx, updateProc);
            return true;
        }

        public static bool RemoveIKLinks(PmxS pmx, int boneIx, int[] ix, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            if (!CP.InRange(pmx.BoneList, boneIx)) return false;
            var links = pmx.BoneList[boneIx].IK.LinkList;
            int[] rix = ValidDescIndices(links, ix);
            if (rix.Length <= 0) return false;
            // Only this bone's link list changes, so undo covers just this bone.
            if (undo != null) undo.SetUndo(LegacyUndoType.Bone, boneIx);
            for (int i = 0; i < rix.Length; i++)
                links.RemoveAt(rix[i]);
            CallUpdate(pmx, updateProc);
            return true;
        }

        public static bool SwapIKLink(PmxS pmx, int boneIx, int ix1, int ix2, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            if (!CP.InRange(pmx.BoneList, boneIx)) return false;
            var links = pmx.BoneList[boneIx].IK.LinkList;
            if (ix1 == ix2 || !CP.InRange(links, ix1) || !CP.InRange(links, ix2)) return false;
            if (undo != null) undo.SetUndo(LegacyUndoType.Bone, boneIx);
            var t = links[ix1];
            links[ix1] = links[ix2];
            links[ix2] = t;
            CallUpdate(pmx, updateProc);
            return true;
        }

        public static int SwapRangeIKLink(PmxS pmx, int boneIx, int[] ix, bool up, bool edge, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            if (!CP.InRange(pmx.BoneList, boneIx)) return -1;
            var links = pmx.BoneList[boneIx].IK.LinkList;
            if (SwapRangeList(new List<PmxIK.IKLink>(links), ix, up, edge) < 0) return -1;
            if (undo != null) undo.SetUndo(LegacyUndoType.Bone, boneIx);
            int ret = SwapRangeList(links, ix, up, edge);
            CallUpdate(pmx, updateProc);
            return ret;
        }

        /// <summary>
        /// 指定ボーンをIKリンクとして追加
        /// </summary>
        public static bool AddIKLinkFromIndex(PmxS pmx, int boneIx, int[] ix, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            if (!CP.InRange(pmx.BoneList, boneIx) || ix == null) return false;
            // The IK bone itself is excluded. Duplicates and bones that are already links are not
            // filtered.
            int[] add = ix.Where(i => CP.InRange(pmx.BoneList, i) && i != boneIx).ToArray();
            if (add.Length <= 0) return false;
            if (undo != null) undo.SetUndo(LegacyUndoType.Bone, boneIx);
            var ik = pmx.BoneList[boneIx].IK;
            for (int i = 0; i < add.Length; i++)
            {
                var link = new PmxIK.IKLink();
                link.Bone = add[i];
                ik.LinkList.Add(link);
            }
            CallUpdate(pmx, updateProc);
            return true;
        }

        #endregion

        #region モーフ

        public static bool InsertMorph(PmxS pmx, PmxMorph morph, int index, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            return InsertItem(pmx, pmx.MorphList, p => p.MorphList, morph, index, undo, updateProc);
        }

        public static bool RemoveMorphs(PmxS pmx, int[] ix, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            return RemoveItems(pmx, p => p.MorphList, ix, undo, updateProc);
        }

        public static bool SwapMorph(PmxS pmx, int ix1, int ix2, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            return SwapItem(pmx, p => p.MorphList, ix1, ix2, undo, updateProc);
        }

        public static int SwapRangeMorph(PmxS pmx, int[] ix, bool up, bool edge, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            return SwapRangeItems(pmx, p => p.MorphList, ix, up, edge, undo, updateProc);
        }

        public static bool DuplicateMorph(PmxS pmx, int ix, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            return DuplicateMorph(pmx, new int[] { ix }, undo, updateProc);
        }

        /// <summary>
        /// モーフの複製 (末尾に追加)
        /// </summary>
        public static bool DuplicateMorph(PmxS pmx, int[] ix, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            // Copies are appended at the end, so existing morph indices do not shift and no
            // reference rebuild is needed. The growing list is passed in, so earlier copies are
            // part of what GetNewMorphName sees.
            int[] sel = ValidDescIndices(pmx.MorphList, ix).Reverse().ToArray();
            if (sel.Length <= 0) return false;
            if (undo != null) undo.SetUndo(LegacyUndoType.MorphList, -1);
            for (int i = 0; i < sel.Length; i++)
            {
                PmxMorph m = pmx.MorphList[sel[i]].Clone();
                m.Name = CE.GetNewMorphName(pmx.MorphList, m.Name);
                pmx.MorphList.Add(m);
            }
            CallUpdate(pmx, updateProc);
            return true;
        }

        /// <summary>
        /// 複数モーフをグループモーフにまとめる (末尾に追加)
        /// </summary>
        /// <param name="table">反転モーフにする(false:グループモーフ)</param>
        public static bool JoinToGroupMorph(PmxS pmx, int[] ix, bool table, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            // The group morph is appended at the end, so BaseIndex values taken from sel stay
            // valid without a reference rebuild.
            int[] sel = ValidDescIndices(pmx.MorphList, ix).Reverse().ToArray();
            if (sel.Length <= 0) return false;
            if (undo != null) undo.SetUndo(LegacyUndoType.MorphList, -1);
            PmxMorph g = new PmxMorph();
            g.Name = CE.GetNewMorphName(pmx.MorphList, "Group");
            g.Kind = table ? PmxMorph.OffsetKind.Flip : PmxMorph.OffsetKind.Group;
            // The panel is taken from the lowest selected morph.
            g.Panel = pmx.MorphList[sel[0]].Panel;
            for (int i = 0; i < sel.Length; i++)
            {
                var of = new PmxGroupMorph();
                of.BaseIndex = sel[i];
                of.Ratio = 1.0f;
                g.OffsetList.Add(of);
            }
            pmx.MorphList.Add(g);
            CallUpdate(pmx, updateProc);
            return true;
        }

        /// <summary>
        /// 同種モーフの結合 (ix[0] に残りを結合し、add == true で残りを削除)
        /// </summary>
        /// <returns>結合したモーフ数</returns>
        public static int JoinMorph(PmxS pmx, int[] ix, bool add, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            // Fewer than two indices give nothing to join; 0 is returned without registering undo.
            if (ix == null || ix.Length <= 1) return 0;
            SetUndoAll(undo);
            int n = 0;
            n = CE.JoinMorph(pmx, ix, add);
            CallUpdate(pmx, updateProc);
            return n;
        }

        public static bool AddMorphOffsets(PmxS pmx, int morphIx, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            if (!CP.InRange(pmx.MorphList, morphIx)) return false;
            PmxMorph m = pmx.MorphList[morphIx];
            if (undo != null) undo.SetUndo(LegacyUndoType.Morph, morphIx);
            m.OffsetList.Add(PmxBaseMorph.CreateOffsetObject(m.Kind));
            CallUpdate(pmx, updateProc);
            return true;
        }

        public static bool DuplicateMorphOffsets(PmxS pmx, int morphIx, int[] ix, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            if (!CP.InRange(pmx.MorphList, morphIx)) return false;
            PmxMorph m = pmx.MorphList[morphIx];
            int[] sel = ValidDescIndices(m.OffsetList, ix).Reverse().ToArray();
            if (sel.Length <= 0) return false;
            if (undo != null) undo.SetUndo(LegacyUndoType.Morph, morphIx);
            for (int i = 0; i < sel.Length; i++)
                m.OffsetList.Add(m.OffsetList[sel[i]].Clone());
            CallUpdate(pmx, updateProc);
            return true;
        }

        public static bool RemoveMorphOffsets(PmxS pmx, int morphIx, int[] ix, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            if (!CP.InRange(pmx.MorphList, morphIx)) return false;
            PmxMorph m = pmx.MorphList[morphIx];
            int[] rix = ValidDescIndices(m.OffsetList, ix);
            if (rix.Length <= 0) return false;
            if (undo != null) undo.SetUndo(LegacyUndoType.Morph, morphIx);
            for (int i = 0; i < rix.Length; i++)
                m.OffsetList.RemoveAt(rix[i]);
            CallUpdate(pmx, updateProc);
            return true;
        }

        public static bool SwapMorphOffset(PmxS pmx, int morphIx, int ix1, int ix2, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            if (!CP.InRange(pmx.MorphList, morphIx)) return false;
            var list = pmx.MorphList[morphIx].OffsetList;
            if (ix1 == ix2 || !CP.InRange(list, ix1) || !CP.InRange(list, ix2)) return false;
            if (undo != null) undo.SetUndo(LegacyUndoType.Morph, morphIx);
            var t = list[ix1];
            list[ix1] = list[ix2];
            list[ix2] = t;
            CallUpdate(pmx, updateProc);
            return true;
        }

        public static int SwapRangeMorphOffset(PmxS pmx, int morphIx, int[] ix, bool up, bool edge, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            if (!CP.InRange(pmx.MorphList, morphIx)) return -1;
            var list = pmx.MorphList[morphIx].OffsetList;
            if (SwapRangeList(new List<PmxBaseMorph>(list), ix, up, edge) < 0) return -1;
            if (undo != null) undo.SetUndo(LegacyUndoType.Morph, morphIx);
            int ret = SwapRangeList(list, ix, up, edge);
            CallUpdate(pmx, updateProc);
            return ret;
        }

        /// <summary>
        /// 指定インデックスをオフセットとして追加 (オフセットの種類はモーフの種類)
        /// </summary>
        /// <param name="kind">ix の種類 0:頂点 1:頂点(UV) 2:ボーン 3:モーフ 4:材質 5:剛体</param>
        public static bool AddMorphOffsetFromIndex(PmxS pmx, int morphIx, int[] ix, int kind, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            if (!CP.InRange(pmx.MorphList, morphIx) || ix == null) return false;
            int count;
            switch (kind)
            {
                case 0:
                case 1: count = pmx.VertexList.Count; break;
                case 2: count = pmx.BoneList.Count; break;
                case 3: count = pmx.MorphList.Count; break;
                case 4: count = pmx.MaterialList.Count; break;
                case 5: count = pmx.BodyList.Count; break;
                default: return false;
            }
            // Kinds 0 and 1 both index vertices. Duplicate indices are not removed, so each one
            // becomes its own offset.
            int[] add = ix.Where(i => 0 <= i && i < count).ToArray();
            if (add.Length <= 0) return false;

            PmxMorph m = pmx.MorphList[morphIx];
            if (undo != null) undo.SetUndo(LegacyUndoType.Morph, morphIx);
            for (int i = 0; i < add.Length; i++)
            {
                // The offset type follows the morph's kind, not the kind argument, which only
                // selects the range check.
                var of = PmxBaseMorph.CreateOffsetObject(m.Kind);
                of.BaseIndex = add[i];
                m.OffsetList.Add(of);
            }
            CallUpdate(pmx, updateProc);
            return true;
        }

        #endregion

        #region 表示枠

        public static bool InsertNode(PmxS pmx, PmxNode node, int index, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            return InsertItem(pmx, pmx.NodeList, p => p.NodeList, node, index, undo, updateProc);
        }

        /// <param name="system">システム枠も削除する</param>
        public static bool RemoveNodes(PmxS pmx, int[] ix, bool system, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            int[] rix = ValidDescIndices(pmx.NodeList, ix);
            // System nodes are filtered after the range check, so deleting only system nodes with
            // system false returns false.
            if (!system)
                rix = rix.Where(i => !pmx.NodeList[i].SystemNode).ToArray();
            if (rix.Length <= 0) return false;
            if (undo != null) undo.SetUndo(LegacyUndoType.NodeList, -1);
            for (int i = 0; i < rix.Length; i++)
                pmx.NodeList.RemoveAt(rix[i]);
            CallUpdate(pmx, updateProc);
            return true;
        }

        public static bool SwapNode(PmxS pmx, int ix1, int ix2, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            var list = pmx.NodeList;
            if (ix1 == ix2 || !CP.InRange(list, ix1) || !CP.InRange(list, ix2)) return false;
            if (undo != null) undo.SetUndo(LegacyUndoType.NodeList, -1);
            var t = list[ix1];
            list[ix1] = list[ix2];
            list[ix2] = t;
            CallUpdate(pmx, updateProc);
            return true;
        }

        public static int SwapRangeNode(PmxS pmx, int[] ix, bool up, bool edge, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            if (SwapRangeList(new List<PmxNode>(pmx.NodeList), ix, up, edge) < 0) return -1;
            if (undo != null) undo.SetUndo(LegacyUndoType.NodeList, -1);
            int ret = SwapRangeList(pmx.NodeList, ix, up, edge);
            CallUpdate(pmx, updateProc);
            return ret;
        }

        public static bool AddNodeElements(PmxS pmx, int nodeIx, int[] ix, PmxNode.ElementType elType, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            // Element indices are stored exactly as given, with no range check or deduplication.
            if (!CP.InRange(pmx.NodeList, nodeIx) || ix == null || ix.Length <= 0) return false;
            if (undo != null) undo.SetUndo(LegacyUndoType.Node, nodeIx);
            var node = pmx.NodeList[nodeIx];
            for (int i = 0; i < ix.Length; i++)
            {
                node.ElementList.Add(new PmxNode.NodeElement() { ElementType = elType, Index = ix[i] });
            }
            CallUpdate(pmx, updateProc);
            return true;
        }

        public static bool RemoveNodeElements(PmxS pmx, int nodeIx, int[] ix, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            if (!CP.InRange(pmx.NodeList, nodeIx)) return false;
            var list = pmx.NodeList[nodeIx].ElementList;
            int[] rix = ValidDescIndices(list, ix);
            if (rix.Length <= 0) return false;
            if (undo != null) undo.SetUndo(LegacyUndoType.Node, nodeIx);
            for (int i = 0; i < rix.Length; i++)
                list.RemoveAt(rix[i]);
            CallUpdate(pmx, updateProc);
            return true;
        }

        public static bool SwapNodeElement(PmxS pmx, int nodeIx, int ix1, int ix2, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            if (!CP.InRange(pmx.NodeList, nodeIx)) return false;
            var list = pmx.NodeList[nodeIx].ElementList;
            if (ix1 == ix2 || !CP.InRange(list, ix1) || !CP.InRange(list, ix2)) return false;
            if (undo != null) undo.SetUndo(LegacyUndoType.Node, nodeIx);
            var t = list[ix1];
            list[ix1] = list[ix2];
            list[ix2] = t;
            CallUpdate(pmx, updateProc);
            return true;
        }

        public static int SwapRangeNodeElement(PmxS pmx, int nodeIx, int[] ix, bool up, bool edge, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            if (!CP.InRange(pmx.NodeList, nodeIx)) return -1;
            var list = pmx.NodeList[nodeIx].ElementList;
            if (SwapRangeList(new List<PmxNode.NodeElement>(list), ix, up, edge) < 0) return -1;
            if (undo != null) undo.SetUndo(LegacyUndoType.Node, nodeIx);
            int ret = SwapRangeList(list, ix, up, edge);
            CallUpdate(pmx, updateProc);
            return ret;
        }

        #endregion

        #region 剛体・ジョイント・ソフトボディ

        public static bool InsertBody(PmxS pmx, PmxBody body, int index, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            return InsertItem(pmx, pmx.BodyList, p => p.BodyList, body, index, undo, updateProc);
        }

        public static bool RemoveBodys(PmxS pmx, int[] ix, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            return RemoveItems(pmx, p => p.BodyList, ix, undo, updateProc);
        }

        public static bool SwapBody(PmxS pmx, int ix1, int ix2, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            return SwapItem(pmx, p => p.BodyList, ix1, ix2, undo, updateProc);
        }

        public static int SwapRangeBody(PmxS pmx, int[] ix, bool up, bool edge, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            return SwapRangeItems(pmx, p => p.BodyList, ix, up, edge, undo, updateProc);
        }

        public static bool InsertJoint(PmxS pmx, PmxJoint joint, int index, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            if (joint == null) return false;
            if (index < 0 || pmx.JointList.Count < index) index = pmx.JointList.Count;
            // ジョイントを参照するものは無いので位置に挿入するだけ
            if (undo != null) undo.SetUndo(LegacyUndoType.JointList, -1);
            pmx.JointList.Insert(index, joint);
            CallUpdate(pmx, updateProc);
            return true;
        }

        public static bool RemoveJoints(PmxS pmx, int[] ix, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            int[] rix = ValidDescIndices(pmx.JointList, ix);
            if (rix.Length <= 0) return false;
            if (undo != null) undo.SetUndo(LegacyUndoType.JointList, -1);
            for (int i = 0; i < rix.Length; i++)
                pmx.JointList.RemoveAt(rix[i]);
            CallUpdate(pmx, updateProc);
            return true;
        }

        public static bool SwapJoint(PmxS pmx, int ix1, int ix2, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            var list = pmx.JointList;
            if (ix1 == ix2 || !CP.InRange(list, ix1) || !CP.InRange(list, ix2)) return false;
            if (undo != null) undo.SetUndo(LegacyUndoType.JointList, -1);
            var t = list[ix1];
            list[ix1] = list[ix2];
            list[ix2] = t;
            CallUpdate(pmx, updateProc);
            return true;
        }

        public static int SwapRangeJoint(PmxS pmx, int[] ix, bool up, bool edge, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            if (SwapRangeList(new List<PmxJoint>(pmx.JointList), ix, up, edge) < 0) return -1;
            if (undo != null) undo.SetUndo(LegacyUndoType.JointList, -1);
            int ret = SwapRangeList(pmx.JointList, ix, up, edge);
            CallUpdate(pmx, updateProc);
            return ret;
        }

        public static bool InsertSoftBody(PmxS pmx, PmxSoftBody sbody, int index, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            if (sbody == null) return false;
            if (index < 0 || pmx.SoftBodyList.Count < index) index = pmx.SoftBodyList.Count;
            // Soft bodies are inserted without a reference rebuild, so existing indices into this
            // list are not adjusted.
            if (undo != null) undo.SetUndo(LegacyUndoType.SoftBodyList, -1);
            pmx.SoftBodyList.Insert(index, sbody);
            CallUpdate(pmx, updateProc);
            return true;
        }

        public static bool RemoveSoftBodys(PmxS pmx, int[] ix, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            int[] rix = ValidDescIndices(pmx.SoftBodyList, ix);
            if (rix.Length <= 0) return false;
            if (undo != null) undo.SetUndo(LegacyUndoType.SoftBodyList, -1);
            for (int i = 0; i < rix.Length; i++)
                pmx.SoftBodyList.RemoveAt(rix[i]);
            CallUpdate(pmx, updateProc);
            return true;
        }

        public static bool SwapSoftBody(PmxS pmx, int ix1, int ix2, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            var list = pmx.SoftBodyList;
            if (ix1 == ix2 || !CP.InRange(list, ix1) || !CP.InRange(list, ix2)) return false;
            if (undo != null) undo.SetUndo(LegacyUndoType.SoftBodyList, -1);
            var t = list[ix1];
            list[ix1] = list[ix2];
            list[ix2] = t;
            CallUpdate(pmx, updateProc);
            return true;
        }

        public static int SwapRangeSoftBody(PmxS pmx, int[] ix, bool up, bool edge, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            if (SwapRangeList(new List<PmxSoftBody>(pmx.SoftBodyList), ix, up, edge) < 0) return -1;
            if (undo != null) undo.SetUndo(LegacyUndoType.SoftBodyList, -1);
            int ret = SwapRangeList(pmx.SoftBodyList, ix, up, edge);
            CallUpdate(pmx, updateProc);
            return ret;
        }

        public static bool AddSoftBody_AnchorBody(PmxS pmx, int sbodyIx, PmxSoftBody.BodyAnchor[] ac, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            if (!CP.InRange(pmx.SoftBodyList, sbodyIx) || ac == null || ac.Length <= 0) return false;
            if (undo != null) undo.SetUndo(LegacyUndoType.SoftBody, sbodyIx);
            pmx.SoftBodyList[sbodyIx].BodyAnchorList.AddRange(ac);
            CallUpdate(pmx, updateProc);
            return true;
        }

        public static bool RemoveSoftBody_AnchorBody(PmxS pmx, int sbodyIx, int[] ix, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            if (!CP.InRange(pmx.SoftBodyList, sbodyIx)) return false;
            var list = pmx.SoftBodyList[sbodyIx].BodyAnchorList;
            int[] rix = ValidDescIndices(list, ix);
            if (rix.Length <= 0) return false;
            if (undo != null) undo.SetUndo(LegacyUndoType.SoftBody, sbodyIx);
            for (int i = 0; i < rix.Length; i++)
                list.RemoveAt(rix[i]);
            CallUpdate(pmx, updateProc);
            return true;
        }

        public static bool SwapSoftBody_AnchorBody(PmxS pmx, int sbodyIx, int ix1, int ix2, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            if (!CP.InRange(pmx.SoftBodyList, sbodyIx)) return false;
            var list = pmx.SoftBodyList[sbodyIx].BodyAnchorList;
            if (ix1 == ix2 || !CP.InRange(list, ix1) || !CP.InRange(list, ix2)) return false;
            if (undo != null) undo.SetUndo(LegacyUndoType.SoftBody, sbodyIx);
            var t = list[ix1];
            list[ix1] = list[ix2];
            list[ix2] = t;
            CallUpdate(pmx, updateProc);
            return true;
        }

        public static int SwapRangeSoftBody_AnchorBody(PmxS pmx, int sbodyIx, int[] ix, bool up, bool edge, LegacyUndoManager undo, Action<PmxS> updateProc = null)
        {
            if (!CP.InRange(pmx.SoftBodyList, sbodyIx)) return -1;
            var list = pmx.SoftBodyList[sbodyIx].BodyAnchorList;
            if (SwapRangeList(new List<PmxSoftBody.BodyAnchor>(list), ix, up, edge) < 0) return -1;
            if (undo != null) undo.SetUndo(LegacyUndoType.SoftBody, sbodyIx);
            int ret = SwapRangeList(list, ix, up, edge);
            CallUpdate(pmx, updateProc);
            return ret;
        }

        #endregion
    }
}
