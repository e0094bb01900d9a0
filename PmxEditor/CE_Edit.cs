using System;
using System.Collections.Generic;
using System.Linq;

using PmxLib;
using SlimDX;

namespace PmxEditor
{
    /// <summary>
    /// 共通編集処理 (修正・チェック・モーフ差分)
    /// </summary>
    internal static partial class CE
    {
        #region 名前

        /// <summary>
        /// 名前 → インデックス のテーブルを作る (同名は先頭を優先)
        /// </summary>
        public static Dictionary<string, int> CreateNXNameTable<T>(List<T> list) where T : INXName
        {
            // Null names are skipped, and only the first index of a repeated name is stored.
            var dic = new Dictionary<string, int>(list.Count);
            for (int i = 0; i < list.Count; i++)
            {
                string name = list[i].NXName;
                if (name == null) continue;
                if (!dic.ContainsKey(name))
                    dic.Add(name, i);
            }
            return dic;
        }

        /// <summary>
        /// 重複しないモーフ名を作る
        /// </summary>
        public static string GetNewMorphName(List<PmxMorph> list, string name = null)
        {
            var names = new HashSet<string>(list.Select(m => m.Name));
            string baseName = string.IsNullOrEmpty(name) ? "新規モーフ" : name;
            // A free non-empty name is returned as is. Otherwise a number from 1 is appended, e.g.
            // "a", "a1" taken gives "a2". The default base is always numbered.
            if (!string.IsNullOrEmpty(name) && !names.Contains(name))
                return name;
            for (int n = 1; ; n++)
            {
                string s = baseName + n.ToString();
                if (!names.Contains(s))
                    return s;
            }
        }

        // 名前リストに無い "baseName + 番号" を作る
        private static string GetNewName(IEnumerable<string> names, string baseName)
        {
            // The bare baseName is never returned. Numbering starts at 1, and the loop ends
            // because the set is finite.
            var table = new HashSet<string>(names);
            for (int n = 1; ; n++)
            {
                string s = baseName + n.ToString();
                if (!table.Contains(s))
                    return s;
            }
        }

        public static string GetNewBoneName(List<PmxBone> list)
        {
            return GetNewName(list.Select(x => x.Name), "新規ボーン");
        }

        public static string GetNewMaterialName(List<PmxMaterial> list)
        {
            return GetNewName(list.Select(x => x.Name), "新規材質");
        }

        public static string GetNewBodyName(List<PmxBody> list)
        {
            return GetNewName(list.Select(x => x.Name), "新規剛体");
        }

        public static string GetNewJointName(List<PmxJoint> list)
        {
            return GetNewName(list.Select(x => x.Name), "新規Joint");
        }

        public static string GetNewSoftBodyName(List<PmxSoftBody> list)
        {
            return GetNewName(list.Select(x => x.Name), "新規SoftBody");
        }

        /// <summary>
        /// root 以下のパスは root からの相対パスにする (それ以外はそのまま)
        /// </summary>
        public static string GetPathNameFromRoot(string path, string root)
        {
            // An empty path or root returns path unchanged.
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(root)) return path;
            // GetFullPath resolves relative paths against the current directory.
            string full = System.IO.Path.GetFullPath(path);
            // Trimming then adding exactly one separator stops "C:\ab\x" from matching root
            // "C:\a".
            string r = System.IO.Path.GetFullPath(root).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar)
                + System.IO.Path.DirectorySeparatorChar;
            // The match ignores case. A match returns the relative part of the full path, while a
            // non-match returns the caller's original string.
            if (full.StartsWith(r, StringComparison.OrdinalIgnoreCase))
                return full.Substring(r.Length);
            return path;
        }

        /// <summary>
        /// コンボボックスのドロップダウン幅を項目の最大幅に合わせる
        /// </summary>
        public static void AdjustDropWidth(System.Windows.Forms.ComboBox cmb)
        {
            // The drop-down is never narrower than the box itself.
            int width = cmb.Width;
            using (var g = cmb.CreateGraphics())
            {
                foreach (object o in cmb.Items)
                {
                    string s = cmb.GetItemText(o);
                    int w = (int)Math.Ceiling(g.MeasureString(s, cmb.Font).Width);
                    width = Math.Max(width, w);
                }
            }
            // Once the list scrolls, the scroll bar takes up part of the width.
            if (cmb.Items.Count > cmb.MaxDropDownItems)
                width += System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;
            cmb.DropDownWidth = width;
        }

        #endregion

        #region 頂点・法線

        /// <summary>
        /// 不正な法線(長さ0や非数)の頂点インデックスを返す。長さが1でない法線はここで正規化する。
        /// </summary>
        public static List<int> CheckInvalidVertexNormal(List<PmxVertex> list)
        {
            // This also rewrites the normals in the list; only the ones it cannot fix are
            // returned.
            var err = new List<int>();
            for (int i = 0; i < list.Count; i++)
            {
                Vector3 n = list[i].Normal;
                // NaN and infinity are checked first because NaN fails every comparison below and
                // would slip past the length test.
                if (float.IsNaN(n.X) || float.IsNaN(n.Y) || float.IsNaN(n.Z)
                    || float.IsInfinity(n.X) || float.IsInfinity(n.Y) || float.IsInfinity(n.Z))
                {
                    err.Add(i);
                    continue;
                }
                float len = n.Length();
                if (len < 1e-6f)
                {
                    err.Add(i);
                    continue;
                }
                // The tolerance leaves nearly unit normals untouched.
                if (Math.Abs(len - 1.0f) > 1e-4f)
                {
                    list[i].Normal = n / len;
                }
            }
            return err;
        }

        /// <summary>
        /// 不正な法線を、その頂点を含む面の法線の平均で置き換える
        /// </summary>
        public static void RepairInvalidVertexNormal(PmxS pmx, List<int> err)
        {
            // Each pair holds a vertex index and the summed normal of the faces around it.
            foreach (var pair in SumFaceNormals(pmx, err))
            {
                Vector3 n = pair.Value;
                float len = n.Length();
                // 面が無い・面積0の時は正面向き
                pmx.VertexList[pair.Key].Normal = (len > 1e-6f) ? n / len : new Vector3(0, 0, -1);
            }
        }

        /// <summary>
        /// 面から参照されていない頂点のインデックス
        /// </summary>
        public static int[] GetNonRefferFaceVertex(PmxS pmx)
        {
            bool[] used = new bool[pmx.VertexList.Count];
            for (int i = 0; i < pmx.FaceList.Count; i++)
            {
                int v = pmx.FaceList[i];
                // Out-of-range face entries are ignored rather than throwing.
                if (0 <= v && v < used.Length) used[v] = true;
            }
            var ret = new List<int>();
            for (int i = 0; i < used.Length; i++)
            {
                if (!used[i]) ret.Add(i);
            }
            return ret.ToArray();
        }

        /// <summary>
        /// ボーン参照が不正なSDEF頂点 (ボーン範囲外・同一ボーン)
        /// </summary>
        public static List<int> GetSDEFVertex_BadBoneReffer(PmxS pmx)
        {
            var ret = new List<int>();
            for (int i = 0; i < pmx.VertexList.Count; i++)
            {
                var v = pmx.VertexList[i];
                if (v.Deform != PmxVertex.DeformType.SDEF) continue;
                // Only the first two weights are checked, and -1 counts as bad here.
                int b0 = v.Weight[0].Bone;
                int b1 = v.Weight[1].Bone;
                if (!CP.InRange(pmx.BoneList, b0) || !CP.InRange(pmx.BoneList, b1) || b0 == b1)
                    ret.Add(i);
            }
            return ret;
        }

        /// <summary>
        /// 面インデックス(FaceList 上の位置)が指す頂点インデックス (重複なし)
        /// </summary>
        public static List<int> GetVertexIndex_Face(List<int> faceList, List<int> faceIndex)
        {
            var table = new HashSet<int>();
            var ret = new List<int>();
            for (int i = 0; i < faceIndex.Count; i++)
            {
                int f = faceIndex[i];
                // Invalid positions are skipped. The vertex values are not range-checked, and
                // order of first appearance is kept.
                if (f < 0 || faceList.Count <= f) continue;
                int v = faceList[f];
                if (table.Add(v)) ret.Add(v);
            }
            return ret;
        }

        // 材質ごとの面範囲(FaceList上の開始位置)
        private static int[] GetMaterialFaceOffsets(PmxS pmx)
        {
            // offsets[m] is where material m starts in FaceList. FaceCount counts indices, so
            // counts 6 and 3 give 0, 6, 9.
            int[] offsets = new int[pmx.MaterialList.Count + 1];
            for (int i = 0; i < pmx.MaterialList.Count; i++)
                offsets[i + 1] = offsets[i] + pmx.MaterialList[i].FaceCount;
            return offsets;
        }

        /// <summary>
        /// 材質ごとの使用頂点テーブル
        /// </summary>
        public static Dictionary<int, int>[] GetMaterialToVertexIndexTables(PmxS pmx)
        {
            int[] offsets = GetMaterialFaceOffsets(pmx);
            var ret = new Dictionary<int, int>[pmx.MaterialList.Count];
            for (int m = 0; m < ret.Length; m++)
            {
                var table = new Dictionary<int, int>();
                // Clamping to FaceList stops an oversized FaceCount from overrunning.
                int end = Math.Min(offsets[m + 1], pmx.FaceList.Count);
                for (int f = offsets[m]; f < end; f++)
                {
                    int v = pmx.FaceList[f];
                    if (!table.ContainsKey(v)) table.Add(v, m);
                }
                ret[m] = table;
            }
            return ret;
        }

        /// <summary>
        /// 指定材質の使用頂点テーブル (範囲外の材質は無視)
        /// </summary>
        public static Dictionary<int, int> GetMaterialToVertexIndexTable(PmxS pmx, int[] materials)
        {
            int[] offsets = GetMaterialFaceOffsets(pmx);
            var table = new Dictionary<int, int>();
            for (int i = 0; i < materials.Length; i++)
            {
                int m = materials[i];
                // When materials share a vertex, the value is the first listed material that uses
                // it.
                if (!CP.InRange(pmx.MaterialList, m)) continue;
                int end = Math.Min(offsets[m + 1], pmx.FaceList.Count);
                for (int f = offsets[m]; f < end; f++)
                {
                    int v = pmx.FaceList[f];
                    if (!table.ContainsKey(v)) table.Add(v, m);
                }
            }
            return table;
        }

        // 対象の面番号(3インデックス単位)。faces は FaceList 上の位置 (null で全面)
        private static IEnumerable<int> EnumFaceIndices(Pmx pmx, int[] faces)
        {
            // Trailing indices that do not make a whole triangle are ignored.
            int faceCount = pmx.FaceList.Count / 3;
            if (faces == null)
            {
                for (int f = 0; f < faceCount; f++) yield return f;
                yield break;
            }
            // Positions become ascending, distinct triangle numbers, and those past the end are
            // dropped. Example: 4, 5, 9 give triangles 1 and 3.
            foreach (int f in faces.Where(i => i >= 0).Select(i => i / 3).Distinct().OrderBy(f => f))
            {
                if (f < faceCount) yield return f;
            }
        }

        // 面番号を FaceList 上の位置(1面3つ)にする
        private static int[] ToFaceListIndices(List<int> faces)
        {
            // Triangle 2 becomes positions 6, 7, 8.
            var ret = new int[faces.Count * 3];
            for (int i = 0; i < faces.Count; i++)
            {
                ret[i * 3] = faces[i] * 3;
                ret[i * 3 + 1] = faces[i] * 3 + 1;
                ret[i * 3 + 2] = faces[i] * 3 + 2;
            }
            return ret;
        }

        /// <summary>
        /// 不正な面 (頂点範囲外・同一頂点を含む) の FaceList 上の位置 (1面につき3つ)
        /// </summary>
        /// <param name="faces">対象の面 (FaceList 上の位置、null で全面)</param>
        public static int[] GetBadFaceIndices(PmxS pmx, int[] faces)
        {
            var ret = new List<int>();
            int vc = pmx.VertexList.Count;
            foreach (int f in EnumFaceIndices(pmx, faces))
            {
                int v0 = pmx.FaceList[f * 3], v1 = pmx.FaceList[f * 3 + 1], v2 = pmx.FaceList[f * 3 + 2];
                if (v0 < 0 || vc <= v0 || v1 < 0 || vc <= v1 || v2 < 0 || vc <= v2
                    || v0 == v1 || v1 == v2 || v2 == v0)
                    ret.Add(f);
            }
            return ToFaceListIndices(ret);
        }

        /// <summary>
        /// 重複面 (同じ頂点の組の面が先にある面) の FaceList 上の位置 (1面につき3つ)
        /// </summary>
        /// <param name="faces">対象の面 (FaceList 上の位置、null で全面)</param>
        public static int[] GetDuplicateFaceIndices(PmxS pmx, int[] faces)
        {
            var ret = new List<int>();
            var table = new HashSet<Tuple<int, int, int>>();
            foreach (int f in EnumFaceIndices(pmx, faces))
            {
                int[] v = new int[] { pmx.FaceList[f * 3], pmx.FaceList[f * 3 + 1], pmx.FaceList[f * 3 + 2] };
                // Sorting makes any rotation or reversed winding of the same three vertices a
                // duplicate. The first face is kept and only later ones are reported.
                Array.Sort(v);
                if (!table.Add(Tuple.Create(v[0], v[1], v[2])))
                    ret.Add(f);
            }
            return ToFaceListIndices(ret);
        }

        #endregion

        #region ボーン

        /// <summary>
        /// 変形順序として parent が child より先に計算されるか (範囲外は正しいとみなす)
        /// </summary>
        public static bool IsCorrectOrderBone(List<PmxBone> list, int parent, int child)
        {
            // Out-of-range indices are treated as correct, so bad references are left to other
            // checks.
            if (!CP.InRange(list, parent) || !CP.InRange(list, child)) return true;
            PmxBone p = list[parent];
            PmxBone c = list[child];
            bool pa = p.GetFlag(PmxBone.BoneFlags.AfterPhysics);
            bool ca = c.GetFlag(PmxBone.BoneFlags.AfterPhysics);
            // Bones deformed after physics come after those that are not. Ties fall to Level, then
            // to list index.
            if (pa != ca) return !pa;
            if (p.Level != c.Level) return p.Level < c.Level;
            return parent < child;
        }

        /// <summary>
        /// 参照が不正なボーン (範囲外・自己参照)
        /// </summary>
        public static List<int> GetIllegalBoneReffer(List<PmxBone> list)
        {
            var ret = new List<int>();
            // -1 means "none" and is allowed, while self-reference counts as illegal.
            Func<int, int, bool> bad = (ix, self) => ix != -1 && (!CP.InRange(list, ix) || ix == self);
            for (int i = 0; i < list.Count; i++)
            {
                PmxBone b = list[i];
                bool illegal = bad(b.Parent, i);
                if (b.GetFlag(PmxBone.BoneFlags.To_Bone) && bad(b.To_Bone, i)) illegal = true;
                if ((b.GetFlag(PmxBone.BoneFlags.AppendRotation) || b.GetFlag(PmxBone.BoneFlags.AppendTranslation))
                    && bad(b.AppendParent, i)) illegal = true;
                if (b.GetFlag(PmxBone.BoneFlags.IK))
                {
                    if (bad(b.IK.Target, i)) illegal = true;
                    for (int l = 0; l < b.IK.LinkList.Count; l++)
                    {
                        // IK links must be in range; unlike the other references, -1 counts as
                        // illegal here.
                        if (!CP.InRange(list, b.IK.LinkList[l].Bone)) illegal = true;
                    }
                }
                if (illegal) ret.Add(i);
            }
            return ret;
        }

        // 左右名の入れ替え
        private static string GetMirrorName(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            // Every 左 becomes 右 and any 右 in the same name stays as it is.
            if (name.Contains("左")) return name.Replace("左", "右");
            if (name.Contains("右")) return name.Replace("右", "左");
            return null;
        }

        /// <summary>
        /// 各ボーンの左右対称ボーンのインデックス (対称が無いものは自身)
        /// range &gt;= 0 の時、名前で見つからないボーンは位置(X反転)が range 以内のボーンを探す
        /// </summary>
        public static int[] GetMirrorBoneIndex(List<PmxBone> list, float range)
        {
            // Bone names must be non-null, because Dictionary throws on a null key. The first bone
            // of a name wins.
            var names = new Dictionary<string, int>(list.Count);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Name != null && !names.ContainsKey(list[i].Name))
                    names.Add(list[i].Name, i);
            }

            int[] ret = new int[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                ret[i] = i;
                string mname = GetMirrorName(list[i].Name);
                if (mname != null && names.ContainsKey(mname))
                {
                    ret[i] = names[mname];
                    continue;
                }
                // The position search runs only when range >= 0 and the name has neither side
                // mark. A marked name with no partner keeps itself.
                if (range < 0 || mname != null) continue;

                Vector3 p = list[i].Position;
                // Bones within range of the X=0 plane count as their own mirror.
                if (Math.Abs(p.X) <= range) continue;
                Vector3 mp = new Vector3(-p.X, p.Y, p.Z);
                float min = float.MaxValue;
                for (int j = 0; j < list.Count; j++)
                {
                    if (j == i) continue;
                    float d = Vector3.Distance(mp, list[j].Position);
                    // The nearest bone within range wins, and on a tie the strict < keeps the
                    // earlier index.
                    if (d <= range && d < min)
                    {
                        min = d;
                        ret[i] = j;
                    }
                }
            }
            return ret;
        }

        // ボーンの向き (表示先ボーンまたはオフセット)
        private static Vector3 GetBoneDirection(Pmx pmx, PmxBone b)
        {
            if (b.GetFlag(PmxBone.BoneFlags.ToBone))
            {
                if (CP.InRange(pmx.BoneList, b.To_Bone))
                    return pmx.BoneList[b.To_Bone].Position - b.Position;
                // An out-of-range target gives a zero direction, which makes callers skip the
                // bone.
                return Vector3.Zero;
            }
            return b.To_Offset;
        }

        /// <summary>
        /// 軸固定を表示先方向に設定する
        /// </summary>
        /// <returns>設定したボーン数</returns>
        public static int SetBoneFixAxis(Pmx pmx, int[] ix)
        {
            int count = 0;
            for (int i = 0; i < ix.Length; i++)
            {
                PmxBone b = CP.SafeGet(pmx.BoneList, ix[i]);
                if (b == null) continue;
                Vector3 d = GetBoneDirection(pmx, b);
                // Zero-length directions are skipped and not counted.
                if (d.Length() < 1e-6f) continue;
                b.Axis = Vector3.Normalize(d);
                b.SetFlag(PmxBone.BoneFlags.FixAxis, true);
                count++;
            }
            return count;
        }

        /// <summary>
        /// ローカル軸を設定する (X軸 = 表示先方向、Z軸 = X軸と上方向に垂直な向き)
        /// </summary>
        /// <returns>設定したボーン数</returns>
        public static int SetBoneLocalAxis(Pmx pmx, int[] ix)
        {
            int count = 0;
            for (int i = 0; i < ix.Length; i++)
            {
                PmxBone b = CP.SafeGet(pmx.BoneList, ix[i]);
                if (b == null) continue;
                Vector3 d = GetBoneDirection(pmx, b);
                if (d.Length() < 1e-6f) continue;
                Vector3 x = Vector3.Normalize(d);
                // 上方向とほぼ平行な時は奥方向を基準にする
                Vector3 up = (Math.Abs(Vector3.Dot(x, Vector3.UnitY)) < 0.99f) ? Vector3.UnitY : -Vector3.UnitZ;
                // Example: x = +X with up = +Y gives z = +Z.
                Vector3 z = Vector3.Normalize(Vector3.Cross(x, up));
                b.LocalX = x;
                b.LocalZ = z;
                b.SetFlag(PmxBone.BoneFlags.LocalFrame, true);
                count++;
            }
            return count;
        }

        /// <summary>
        /// 同名ボーンを探す
        /// </summary>
        /// <param name="dic">名前 → 最初のボーンのインデックス</param>
        /// <param name="list">後から出てきた同名ボーンのインデックス</param>
        public static bool FindSameNameBone(PmxS pmx, out Dictionary<string, int> dic, out List<int> list)
        {
            dic = new Dictionary<string, int>(pmx.BoneList.Count);
            list = new List<int>();
            for (int i = 0; i < pmx.BoneList.Count; i++)
            {
                string name = pmx.BoneList[i].Name;
                // Names must be non-null here, since Dictionary throws on a null key.
                if (!dic.ContainsKey(name))
                    dic.Add(name, i);
                else
                    list.Add(i);
            }
            return list.Count > 0;
        }

        /// <summary>
        /// 同名ボーンの統合 (list のボーンへの参照を同名の最初のボーンに付け替えて削除)
        /// </summary>
        public static void MergeSameNameBones(PmxS pmx, Dictionary<string, int> dic, List<int> list)
        {
            if (list == null || list.Count <= 0) return;
            int count = pmx.BoneList.Count;
            // The map starts as identity, so only listed duplicates are redirected.
            int[] map = Enumerable.Range(0, count).ToArray();
            for (int i = 0; i < list.Count; i++)
            {
                int ix = list[i];
                if (!CP.InRange(pmx.BoneList, ix)) continue;
                int to;
                // The to != ix check keeps the first bone of each name mapped to itself.
                if (dic.TryGetValue(pmx.BoneList[ix].Name, out to) && to != ix)
                    map[ix] = to;
            }
            // -1 and out-of-range indices pass through unchanged.
            Func<int, int> conv = b => (0 <= b && b < count) ? map[b] : b;

            // インデックスで付け替え
            for (int i = 0; i < pmx.VertexList.Count; i++)
            {
                var w = pmx.VertexList[i].Weight;
                for (int j = 0; j < w.Length; j++)
                    w[j].Bone = conv(w[j].Bone);
            }
            for (int i = 0; i < count; i++)
            {
                PmxBone b = pmx.BoneList[i];
                b.Parent = conv(b.Parent);
                // Every reference field is remapped whatever the bone's flags are.
                b.To_Bone = conv(b.To_Bone);
                b.AppendParent = conv(b.AppendParent);
                b.IK.Target = conv(b.IK.Target);
                for (int l = 0; l < b.IK.LinkList.Count; l++)
                    b.IK.LinkList[l].Bone = conv(b.IK.LinkList[l].Bone);
                // 自分自身が親になった場合は外す
                if (b.Parent == i) b.Parent = -1;
            }
            for (int i = 0; i < pmx.BodyList.Count; i++)
                pmx.BodyList[i].Bone = conv(pmx.BodyList[i].Bone);
            for (int i = 0; i < pmx.MorphList.Count; i++)
            {
                PmxMorph m = pmx.MorphList[i];
                if (!m.IsBone) continue;
                for (int o = 0; o < m.OffsetList.Count; o++)
                {
                    var of = m.OffsetList[o] as PmxBoneMorph;
                    if (of != null) of.Index = conv(of.Index);
                }
            }
            // Indices are remapped in one pass and de-duplicated in the next, so the first element
            // of each bone stays in place.
            for (int i = 0; i < pmx.NodeList.Count; i++)
            {
                var el = pmx.NodeList[i].ElementList;
                var seen = new HashSet<int>();
                for (int e = 0; e < el.Count; e++)
                {
                    if (el[e].ElementType != PmxNode.ElementType.Bone) continue;
                    el[e].Index = conv(el[e].Index);
                }
                // 付け替えで重複した枠要素は削除
                for (int e = 0; e < el.Count; e++)
                {
                    if (el[e].ElementType != PmxNode.ElementType.Bone) continue;
                    // e-- revisits the element that moved into the removed slot.
                    if (!seen.Add(el[e].Index)) { el.RemoveAt(e); e--; }
                }
            }

            // 参照の無くなった同名ボーンを削除
            int[] rix = list.Where(i => CP.InRange(pmx.BoneList, i) && map[i] != i).Distinct().OrderByDescending(i => i).ToArray();
            pmx.EditWithRefIndex(p =>
            {
                for (int i = 0; i < rix.Length; i++)
                    p.BoneList.RemoveAt(rix[i]);
            });
            pmx.NormalizeFromRef();
        }

        #endregion

        #region モーフ

        /// <summary>
        /// 同種モーフの結合 (ix[0] に同種の残りのモーフのオフセットを移し、残りを削除する)
        /// </summary>
        /// <param name="add">同じ対象へのオフセットを加算して一つにする</param>
        /// <returns>結合したモーフ数</returns>
        public static int JoinMorph(PmxS pmx, int[] ix, bool add)
        {
            if (ix == null || ix.Length <= 1) return 0;
            // Distinct keeps first-appearance order, so the first valid index in ix is the
            // destination.
            int[] sel = ix.Where(i => CP.InRange(pmx.MorphList, i)).Distinct().ToArray();
            if (sel.Length <= 1) return 0;
            PmxMorph dst = pmx.MorphList[sel[0]];
            // Morphs of another kind are left untouched and are not removed.
            int[] src = sel.Skip(1).Where(i => pmx.MorphList[i].Kind == dst.Kind).ToArray();
            if (src.Length <= 0) return 0;

            for (int i = 0; i < src.Length; i++)
            {
                var list = pmx.MorphList[src[i]].OffsetList;
                for (int o = 0; o < list.Count; o++)
                    dst.OffsetList.Add(list[o].Clone());
            }

            // Only vertex and UV offsets are merged; other kinds are just concatenated. Example:
            // two offsets on vertex 5, (1,0,0) and (0,2,0), become one (1,2,0).
            if (add)
            {
                if (dst.IsVertex)
                {
                    var table = new Dictionary<int, PmxVertexMorph>();
                    for (int o = 0; o < dst.OffsetList.Count; o++)
                    {
                        var of = (PmxVertexMorph)dst.OffsetList[o];
                        PmxVertexMorph first;
                        if (table.TryGetValue(of.Index, out first))
                        {
                            first.Offset += of.Offset;
                            // o-- re-reads the slot that the removal shifted down.
                            dst.OffsetList.RemoveAt(o--);
                        }
                        else
                            table.Add(of.Index, of);
                    }
                }
                else if (dst.IsUV)
                {
                    var table = new Dictionary<int, PmxUVMorph>();
                    for (int o = 0; o < dst.OffsetList.Count; o++)
                    {
                        var of = (PmxUVMorph)dst.OffsetList[o];
                        PmxUVMorph first;
                        if (table.TryGetValue(of.Index, out first))
                        {
                            first.Offset += of.Offset;
                            dst.OffsetList.RemoveAt(o--);
                        }
                        else
                            table.Add(of.Index, of);
                    }
                }
            }

            // 結合元を削除 (参照を保ったまま)
            int[] rix = src.OrderByDescending(i => i).ToArray();
            pmx.UpdateRef(PmxObjectIndexManager.ObjectType.All);
            pmx.CreateMaterialFace();
            for (int i = 0; i < rix.Length; i++)
                pmx.MorphList.RemoveAt(rix[i]);
            pmx.NormalizeFromRef();
            // The count excludes the destination morph.
            return src.Length;
        }

        /// <summary>
        /// 2つの頂点リストの位置差分を頂点モーフとして返す (差が limitValue 以下の頂点は除く)
        /// </summary>
        public static List<PmxVertexMorph> GetVertexMorph_DifferVertex(List<PmxVertex> baseList, List<PmxVertex> list, float limitValue)
        {
            var ret = new List<PmxVertexMorph>();
            // Only the common leading vertices are compared.
            int count = Math.Min(baseList.Count, list.Count);
            for (int i = 0; i < count; i++)
            {
                Vector3 d = list[i].Position - baseList[i].Position;
                // A vertex is kept when any one axis exceeds the limit. Example: limit 0.01 keeps
                // (0.005, 0, 0.02).
                if (Math.Abs(d.X) > limitValue || Math.Abs(d.Y) > limitValue || Math.Abs(d.Z) > limitValue)
                {
                    var of = new PmxVertexMorph();
                    of.Index = i;
                    of.Offset = d;
                    ret.Add(of);
                }
            }
            return ret;
        }

        // uvki: 0=UV 1～4=追加UV1～4
        private static Vector4 GetUV(PmxVertex v, int uvki)
        {
            // The base UV fills only X and Y. uvki 1 reads UVA[0].
            if (uvki <= 0) return new Vector4(v.UV.X, v.UV.Y, 0, 0);
            return v.UVA[uvki - 1];
        }

        /// <summary>
        /// 2つの頂点リストのUV差分をUVモーフとして返す
        /// </summary>
        public static List<PmxUVMorph> GetUVMorph_DifferVertex(List<PmxVertex> baseList, List<PmxVertex> list, int uvki, float limitValue)
        {
            var ret = new List<PmxUVMorph>();
            int count = Math.Min(baseList.Count, list.Count);
            for (int i = 0; i < count; i++)
            {
                Vector4 d = GetUV(list[i], uvki) - GetUV(baseList[i], uvki);
                if (Math.Abs(d.X) > limitValue || Math.Abs(d.Y) > limitValue || Math.Abs(d.Z) > limitValue || Math.Abs(d.W) > limitValue)
                {
                    var of = new PmxUVMorph();
                    of.Index = i;
                    of.Offset = d;
                    ret.Add(of);
                }
            }
            return ret;
        }

        /// <summary>
        /// モーフを頂点に適用する
        /// </summary>
        /// <param name="group">グループモーフの場合は子モーフを適用する</param>
        public static void UpdateVertex_MorphState(PmxS pmx, int ix, float rate, bool group)
        {
            UpdateVertex_MorphState(pmx, ix, rate, group, 0);
        }

        private static void UpdateVertex_MorphState(PmxS pmx, int ix, float rate, bool group, int depth)
        {
            // The depth limit stops group cycles such as a -> b -> a from recursing forever.
            if (!CP.InRange(pmx.MorphList, ix) || depth > pmx.MorphList.Count) return;
            PmxMorph m = pmx.MorphList[ix];
            var vl = pmx.VertexList;
            if (m.IsVertex)
            {
                for (int o = 0; o < m.OffsetList.Count; o++)
                {
                    var of = m.OffsetList[o] as PmxVertexMorph;
                    if (of == null || !CP.InRange(vl, of.Index)) continue;
                    vl[of.Index].Position += of.Offset * rate;
                }
            }
            else if (m.IsUV)
            {
                // 0 is the base UV and n is append UV n, matching GetUV.
                int uvki = (int)m.Kind - (int)PmxMorph.OffsetKind.UV;
                for (int o = 0; o < m.OffsetList.Count; o++)
                {
                    var of = m.OffsetList[o] as PmxUVMorph;
                    if (of == null || !CP.InRange(vl, of.Index)) continue;
                    var v = vl[of.Index];
                    if (uvki <= 0)
                        v.UV = new Vector2(v.UV.X + of.Offset.X * rate, v.UV.Y + of.Offset.Y * rate);
                    else
                        v.UVA[uvki - 1] += of.Offset * rate;
                }
            }
            else if (group && m.IsGroup)
            {
                for (int o = 0; o < m.OffsetList.Count; o++)
                {
                    var of = m.OffsetList[o] as PmxGroupMorph;
                    if (of == null || of.Index == ix) continue;
                    // Ratios compound: rate 0.5 through ratio 0.8 applies 0.4.
                    UpdateVertex_MorphState(pmx, of.Index, rate * of.Ratio, group, depth + 1);
                }
            }
        }

        #endregion
        #region 面・材質

        /// <summary>
        /// 面(FaceList 上の位置)に対応する材質の面オブジェクト (CreateMaterialFace 済みであること)
        /// </summary>
        public static PmxFace[] EnumSelectedMaterialFaces(Pmx pmx, int[] faces)
        {
            // Positions become triangle numbers in first-appearance order, unsorted unlike
            // EnumFaceIndices.
            faces = faces.Where(i => i >= 0).Select(i => i / 3).Distinct().ToArray();
            // 材質ごとの先頭面番号
            int[] start = new int[pmx.MaterialList.Count + 1];
            for (int i = 0; i < pmx.MaterialList.Count; i++)
                start[i + 1] = start[i] + pmx.MaterialList[i].FaceCount / 3;

            var ret = new List<PmxFace>(faces.Length);
            for (int i = 0; i < faces.Length; i++)
            {
                int f = faces[i];
                for (int m = 0; m < pmx.MaterialList.Count; m++)
                {
                    if (f < start[m] || start[m + 1] <= f) continue;
                    var list = pmx.MaterialList[m].FaceList;
                    int local = f - start[m];
                    // A missing or shorter material face list skips the face.
                    if (list != null && local < list.Count)
                        ret.Add(list[local]);
                    break;
                }
            }
            return ret.ToArray();
        }

        /// <summary>
        /// ソフトボディの物理頂点 (対象材質の面が使う頂点)
        /// </summary>
        /// <param name="index">頂点インデックス (重複なし・面での出現順)</param>
        /// <param name="list">index の各頂点の位置</param>
        /// <param name="rendvertlist">面の各頂点 → index 上の位置</param>
        /// <param name="weld">同じ位置の頂点を一つの物理頂点として扱う</param>
        public static void CreateSoftBodyPhysicsVertex(Pmx pmx, int softIndex, out int[] index, out List<Vector3> list, out List<int> rendvertlist, bool weld)
        {
            var ixList = new List<int>();
            list = new List<Vector3>();
            rendvertlist = new List<int>();

            PmxSoftBody sb = CP.SafeGet(pmx.SoftBodyList, softIndex);
            if (sb == null || !CP.InRange(pmx.MaterialList, sb.Material))
            {
                index = ixList.ToArray();
                return;
            }

            int offset = 0;
            // The start of this material's range is the sum of the preceding FaceCount values.
            for (int i = 0; i < sb.Material; i++)
                offset += pmx.MaterialList[i].FaceCount;
            int end = Math.Min(offset + pmx.MaterialList[sb.Material].FaceCount, pmx.FaceList.Count);

            var vxTable = new Dictionary<int, int>();
            // Welding merges only positions that are equal as Vector3 keys, not ones that are
            // merely close.
            var posTable = new Dictionary<Vector3, int>();
            for (int f = offset; f < end; f++)
            {
                int v = pmx.FaceList[f];
                if (!CP.InRange(pmx.VertexList, v)) continue;
                int local;
                if (!vxTable.TryGetValue(v, out local))
                {
                    Vector3 pos = pmx.VertexList[v].Position;
                    local = ixList.Count;
                    ixList.Add(v);
                    list.Add(pos);
                    if (weld)
                    {
                        int same;
                        // A welded vertex is still appended to index and list, but its faces point
                        // at the first entry with the same position.
                        if (posTable.TryGetValue(pos, out same)) local = same;
                        else posTable.Add(pos, local);
                    }
                    vxTable.Add(v, local);
                }
                // Out-of-range vertices are skipped, so rendvertlist can then be shorter than the
                // face range.
                rendvertlist.Add(local);
            }
            index = ixList.ToArray();
        }

        #endregion

        #region モデル

        /// <summary>
        /// ソフトボディの材質から参照されていないピン頂点を削除する
        /// </summary>
        /// <returns>削除数 (ソフトボディが無い時は -1)</returns>
        public static int RemoveNonRefferPinVertex(PmxS pmx, int softIndex)
        {
            PmxSoftBody sb = CP.SafeGet(pmx.SoftBodyList, softIndex);
            // -1 tells a missing soft body apart from zero removals.
            if (sb == null) return -1;
            // An out-of-range material yields an empty table, so every pin is then removed.
            var table = GetMaterialToVertexIndexTable(pmx, new int[] { sb.Material });
            int before = sb.VertexPinList.Count;
            sb.VertexPinList.RemoveAll(p => !table.ContainsKey(p.Vertex));
            return before - sb.VertexPinList.Count;
        }

        /// <summary>
        /// 2つのモデルを結合した新しいモデルを作る (add の要素を後ろに追加する)
        /// システム表示枠(Root・表情)の要素は base 側のシステム枠へまとめる。
        /// </summary>
        public static PmxS JoinPmxModel(PmxS basePmx, PmxS add)
        {
            PmxS ret = new PmxS(basePmx);
            PmxS ad = new PmxS(add);
            ret.Skeleton = basePmx.Skeleton;

            // Both models are prepared before the lists are concatenated and normalized only
            // after.
            ret.UpdateRef(PmxObjectIndexManager.ObjectType.All);
            ret.CreateMaterialFace();
            ad.UpdateRef(PmxObjectIndexManager.ObjectType.All);
            ad.CreateMaterialFace();

            ret.VertexList.AddRange(ad.VertexList);
            ret.MaterialList.AddRange(ad.MaterialList);
            ret.BoneList.AddRange(ad.BoneList);
            ret.MorphList.AddRange(ad.MorphList);
            ret.BodyList.AddRange(ad.BodyList);
            ret.JointList.AddRange(ad.JointList);
            ret.SoftBodyList.AddRange(ad.SoftBodyList);

            PmxNode root = ret.RootNode, exp = ret.ExpNode;
            PmxNode addRoot = ad.RootNode, addExp = ad.ExpNode;
            for (int i = 0; i < ad.NodeList.Count; i++)
            {
                PmxNode n = ad.NodeList[i];
                // System-node elements from add join the base's system nodes when those exist.
                // Otherwise the node is appended like any other.
                if (n == addRoot && root != null) root.ElementList.AddRange(n.ElementList);
                else if (n == addExp && exp != null) exp.ElementList.AddRange(n.ElementList);
                else ret.NodeList.Add(n);
            }

            // The append-UV count becomes the larger of the two.
            ret.Header.ElementFormat.UVACount = Math.Max(ret.Header.ElementFormat.UVACount, ad.Header.ElementFormat.UVACount);

            ret.NormalizeFromRef();
            return ret;
        }

        /// <summary>
        /// モデルの大きさを変える
        /// </summary>
        /// <param name="meshOnly">頂点(と頂点モーフ)のみ変える</param>
        public static void ChangeModelSize(Pmx pmx, float scale, bool meshOnly)
        {
            for (int i = 0; i < pmx.VertexList.Count; i++)
            {
                var v = pmx.VertexList[i];
                v.Position *= scale;
                // SDEF parameters are scaled along with the position.
                v.C0 *= scale;
                v.R0 *= scale;
                v.R1 *= scale;
            }
            for (int i = 0; i < pmx.MorphList.Count; i++)
            {
                var m = pmx.MorphList[i];
                for (int o = 0; o < m.OffsetList.Count; o++)
                {
                    var vm = m.OffsetList[o] as PmxVertexMorph;
                    if (vm != null) vm.Offset *= scale;
                    // meshOnly leaves bone morph translations alone, and bone morph rotations are
                    // never scaled.
                    if (meshOnly) continue;
                    var bm = m.OffsetList[o] as PmxBoneMorph;
                    if (bm != null) bm.Translation *= scale;
                }
            }
            if (meshOnly) return;

            for (int i = 0; i < pmx.BoneList.Count; i++)
            {
                var b = pmx.BoneList[i];
                b.Position *= scale;
                // Rotation limits of joints are not scaled; only the movement limits are.
                b.To_Offset *= scale;
            }
            for (int i = 0; i < pmx.BodyList.Count; i++)
            {
                var b = pmx.BodyList[i];
                b.Position *= scale;
                b.BoxSize *= scale;
            }
            for (int i = 0; i < pmx.JointList.Count; i++)
            {
                var j = pmx.JointList[i];
                j.Position *= scale;
                j.Limit_MoveLow *= scale;
                j.Limit_MoveHigh *= scale;
            }
        }

        /// <summary>
        /// 位置リストから近い頂点を探す (X 座標で整列して範囲を絞る)
        /// </summary>
        public class FindNearVertex
        {
            List<Vector3> m_pos;
            int[] m_order;
            float[] m_x;

            public FindNearVertex(List<Vector3> pos)
            {
                m_pos = pos;
                // The sorted X values are captured once, so positions must not change after
                // construction.
                m_order = Enumerable.Range(0, pos.Count).OrderBy(i => pos[i].X).ToArray();
                m_x = m_order.Select(i => pos[i].X).ToArray();
            }

            /// <summary>
            /// pos から len 以内で最も近い位置のインデックス (無ければ -1)
            /// </summary>
            public int GetNearIndex(Vector3 pos, float len)
            {
                // Only candidates with X in [pos.X-len, pos.X+len] are examined.
                int lo = LowerBound(pos.X - len);
                int ret = -1;
                // Starting at len keeps farther points out, and distance exactly len still counts.
                float min = len;
                for (int k = lo; k < m_x.Length && m_x[k] <= pos.X + len; k++)
                {
                    int i = m_order[k];
                    float d = Vector3.Distance(pos, m_pos[i]);
                    if (d <= min)
                    {
                        // Equal distances go to the lowest index, whatever the X order.
                        if (ret < 0 || d < min || i < ret) ret = i;
                        min = d;
                    }
                }
                return ret;
            }

            int LowerBound(float x)
            {
                // This returns the first k with m_x[k] >= x, or Length if there is none. Example:
                // {1,3,5} with x=2 gives 1.
                int lo = 0, hi = m_x.Length;
                while (lo < hi)
                {
                    int mid = (lo + hi) / 2;
                    if (m_x[mid] < x) lo = mid + 1;
                    else hi = mid;
                }
                return lo;
            }
        }

        #endregion
    }
}
