using System;
using System.Collections.Generic;
using System.Linq;

using PmxLib;
using SlimDX;

namespace PmxEditor
{
    /// <summary>
    /// ウェイト用注目点(Anchor)の管理
    /// 注目点の頂点(形状の制御点)は「注目点番号 * Anchor.MaxPositionCount + 制御点番号」の通し番号で表す。
    /// </summary>
    internal partial class WeightAnchorManager
    {
        public PmxS Pmx { get; private set; }

        public List<Anchor> AnchorList { get; private set; }

        public int AnchorCount { get { return AnchorList.Count; } }

        public Anchor this[int index] { get { return AnchorList[index]; } }

        /// <summary>
        /// 注目点頂点の通し番号 → 左右対称の注目点の同じ制御点の通し番号
        /// </summary>
        public Dictionary<int, int> MirrorVertexTable { get; private set; }

        public WeightAnchorManager(PmxS pmx)
        {
            Pmx = pmx;
            AnchorList = new List<Anchor>();
            MirrorVertexTable = new Dictionary<int, int>();
        }

        public WeightAnchorManager(WeightAnchorManager m)
            : this(m.Pmx)
        {
            // Anchors are cloned one by one. The PmxS is shared with the source.
            AnchorList.AddRange(m.AnchorList.Select(a => a.Clone()));
            foreach (var pair in m.MirrorVertexTable)
                MirrorVertexTable.Add(pair.Key, pair.Value);
        }

        public WeightAnchorManager Clone()
        {
            return new WeightAnchorManager(this);
        }

        #region 注目点頂点の通し番号

        public static int ToAnchorVertexIndex(int anchor, int pos)
        {
            // Anchor 2, point 3 gives 2 * MaxPositionCount + 3. pos must be below MaxPositionCount
            // or numbers overlap with the next anchor.
            return anchor * Anchor.MaxPositionCount + pos;
        }

        public static void FromAnchorVertexIndex(int index, out int anchor, out int pos)
        {
            // This is the inverse of ToAnchorVertexIndex for non-negative numbers only.
            anchor = index / Anchor.MaxPositionCount;
            pos = index % Anchor.MaxPositionCount;
        }

        public static int[] ToAnchorVertexIndices(int anchor, int count)
        {
            return Enumerable.Range(0, count).Select(p => ToAnchorVertexIndex(anchor, p)).ToArray();
        }

        /// <summary>
        /// 注目点の制御点の総数
        /// </summary>
        public int GetAnchorVertexCount()
        {
            // This is a count, not the highest number. Serial numbers leave gaps when anchors have
            // fewer than MaxPositionCount points.
            return AnchorList.Sum(a => a.Position.Length);
        }

        /// <summary>
        /// 注目点の制御点の通し番号
        /// </summary>
        public int[] GetAnchorVertexIndices(int anchor)
        {
            Anchor a = CP.SafeGet(AnchorList, anchor);
            // An unknown anchor gives an empty array.
            if (a == null) return new int[0];
            return ToAnchorVertexIndices(anchor, a.Position.Length);
        }

        #endregion

        #region 親子・左右対称

        public bool IsChildAnchor(int index)
        {
            Anchor a = CP.SafeGet(AnchorList, index);
            return a != null && IsChildAnchor(a);
        }

        public bool IsChildAnchor(Anchor a)
        {
            // An anchor whose parent is itself is not a child.
            return CP.InRange(AnchorList, a.ParentAnchor) && AnchorList[a.ParentAnchor] != a;
        }

        /// <summary>
        /// 親が index の注目点
        /// </summary>
        public int[] GetChildAnchorIndices(int index)
        {
            var ret = new List<int>();
            for (int i = 0; i < AnchorList.Count; i++)
                if (i != index && AnchorList[i].ParentAnchor == index) ret.Add(i);
            return ret.ToArray();
        }

        public bool ContainsMirrorAnchor(Anchor a)
        {
            // An anchor naming itself as mirror counts as having none.
            return CP.InRange(AnchorList, a.MirrorAnchor) && AnchorList[a.MirrorAnchor] != a;
        }

        /// <summary>
        /// 左右対称の注目点 (無い時は null、index は -1)
        /// </summary>
        public Anchor GetMirrorAnchor(Anchor a, out int index)
        {
            index = -1;
            if (!ContainsMirrorAnchor(a)) return null;
            index = a.MirrorAnchor;
            return AnchorList[index];
        }

        /// <summary>
        /// 左右対称の注目点の対応表を作り直す
        /// </summary>
        public void UpdateMirrorVertexTable()
        {
            MirrorVertexTable.Clear();
            for (int i = 0; i < AnchorList.Count; i++)
            {
                Anchor a = AnchorList[i];
                if (!ContainsMirrorAnchor(a)) continue;
                Anchor m = AnchorList[a.MirrorAnchor];
                // When point counts differ, only the shared leading points are mapped.
                int n = Math.Min(a.Position.Length, m.Position.Length);
                for (int p = 0; p < n; p++)
                {
                    // Mapping goes one way per anchor. Both directions exist only when both
                    // anchors name each other as mirror.
                    int key = ToAnchorVertexIndex(i, p);
                    if (!MirrorVertexTable.ContainsKey(key))
                        MirrorVertexTable.Add(key, ToAnchorVertexIndex(a.MirrorAnchor, p));
                }
            }
        }

        // 左右の名前入れ替え
        private static string MirrorName(string name)
        {
            if (string.IsNullOrEmpty(name)) return name;
            // 左 is checked first. A name holding both characters only has 左 replaced.
            if (name.Contains("左")) return name.Replace("左", "右");
            if (name.Contains("右")) return name.Replace("右", "左");
            return name;
        }

        // 左右対称のボーン (名前の左右入れ替え、無ければ同じボーン)
        private int MirrorBone(int bone)
        {
            PmxBone b = CP.SafeGet(Pmx.BoneList, bone);
            if (b == null) return bone;
            string name = MirrorName(b.Name);
            for (int i = 0; i < Pmx.BoneList.Count; i++)
                if (Pmx.BoneList[i].Name == name) return i;
            return bone;
        }

        private static void MirrorPosition(Anchor src, Anchor dst)
        {
            // This mirrors across the YZ plane by negating X.
            var pos = src.Position.Select(p => new Vector3(-p.X, p.Y, p.Z)).ToArray();
            dst.SetRegion(pos, true);
            dst.UpdatePosition();
        }

        /// <summary>
        /// 注目点 index を左右反転した複製を作る (リストには加えない)
        /// </summary>
        public Anchor ToMirrorAnchor(int index)
        {
            Anchor a = CP.SafeGet(AnchorList, index);
            if (a == null) return null;
            Anchor m = a.Clone();
            MirrorPosition(a, m);
            m.Name = MirrorName(a.Name);
            m.Bone = MirrorBone(a.Bone);
            m.IsMirror = true;
            // The copy points back to the source, but the source's MirrorAnchor is not changed.
            // The caller links them and adds the copy.
            m.MirrorAnchor = index;
            return m;
        }

        /// <summary>
        /// 注目点 index の形を左右対称の注目点へ写す
        /// </summary>
        public void MirrorTo(int index)
        {
            Anchor a = CP.SafeGet(AnchorList, index);
            if (a == null) return;
            int mi;
            Anchor m = GetMirrorAnchor(a, out mi);
            if (m == null) return;
            // Only the shape is copied. The mirror's name, bone and flags stay as they were.
            MirrorPosition(a, m);
        }

        #endregion

        #region 頂点とウェイト

        /// <summary>
        /// 注目点に含まれる頂点
        /// </summary>
        public class VertexAnchorData
        {
            /// <summary>頂点インデックス</summary>
            public int Index;
            /// <summary>頂点を含む注目点</summary>
            public int[] Anchors;
        }

        /// <summary>
        /// 注目点に含まれる頂点を集める
        /// </summary>
        /// <param name="update">注目点の頂点を調べ直す</param>
        public VertexAnchorData[] CreateVertexAnchorData(int[] anchors, bool update)
        {
            // A sorted table keeps the result in ascending vertex order.
            var table = new SortedDictionary<int, List<int>>();
            Dictionary<int, int>[] matToVx = null;
            // Invalid and duplicate indices are dropped, so no anchor is listed twice for a
            // vertex.
            foreach (int ai in anchors.Where(i => CP.InRange(AnchorList, i)).Distinct())
            {
                Anchor a = AnchorList[ai];
                if (update)
                {
                    // The material tables are built at most once per call, and only when
                    // refreshing.
                    if (matToVx == null) matToVx = CE.GetMaterialToVertexIndexTables(Pmx);
                    a.UpdateVertexState(a.GetMaskingVertexTable(matToVx));
                }
                foreach (int v in a.VertexList)
                {
                    List<int> list;
                    if (!table.TryGetValue(v, out list)) { list = new List<int>(); table.Add(v, list); }
                    list.Add(ai);
                }
            }
            return table.Select(p => new VertexAnchorData { Index = p.Key, Anchors = p.Value.ToArray() }).ToArray();
        }

        /// <summary>
        /// 注目点に含まれる頂点に注目点のボーンのウェイトを設定する
        /// 複数の注目点に含まれる頂点は、各注目点のガイド値(無い時は等分)で分ける (最大4ボーン)
        /// </summary>
        public void WeightToVertex(int[] anchors)
        {
            // Vertex membership is always refreshed before weighting.
            var data = CreateVertexAnchorData(anchors, true);
            foreach (var d in data)
            {
                PmxVertex v = CP.SafeGet(Pmx.VertexList, d.Index);
                if (v == null) continue;
                var weights = new Dictionary<int, float>();
                foreach (int ai in d.Anchors)
                {
                    Anchor a = AnchorList[ai];
                    // Disabled anchors and anchors without a valid bone add nothing. If none
                    // remain, the vertex is left untouched.
                    if (!a.Enable || !a.EnableWeight || !CP.InRange(Pmx.BoneList, a.Bone)) continue;
                    float g = a.CalcWeightGuideValue(v.Position);
                    // A negative guide value means no guide, so the weight is 1. A guide of 0.3
                    // next to an unguided anchor gives 0.3 and 1, later normalized to about 0.23
                    // and 0.77.
                    float w = (g >= 0f) ? g : 1f;
                    float cur;
                    weights.TryGetValue(a.Bone, out cur);
                    // Anchors sharing a bone add their weights together.
                    weights[a.Bone] = cur + w;
                }
                if (weights.Count <= 0) continue;
                // Only the strongest bones that fit in Weight are kept, and the rest are dropped
                // before normalizing. With five bones and four slots, the weakest is lost.
                var top = weights.OrderByDescending(p => p.Value).Take(v.Weight.Length).ToList();
                float sum = top.Sum(p => p.Value);
                v.ClearWeight();
                for (int i = 0; i < top.Count; i++)
                {
                    v.Weight[i].Bone = top[i].Key;
                    // If all kept weights are 0, they are split evenly.
                    v.Weight[i].Value = (sum > 0f) ? top[i].Value / sum : 1f / top.Count;
                }
                // SDEF is turned off for every vertex rewritten here, whatever it used before.
                v.SDEF = false;
                v.UpdateDeformType();
            }
        }

        #endregion
            #region ファイル

        const string FileHeader = "PmxAnchor,1";

        /// <summary>
        /// Round-trip format with the invariant culture keeps '.' as the decimal point. Commas
        /// already separate the components.
        /// </summary>
        private static string F(float f) { return f.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }

        private static float ToF(string s)
        {
            float f;
            // A value that does not parse reads as 0.
            float.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f);
            return f;
        }

        private static int ToI(string s)
        {
            int n;
            // A value that does not parse reads as 0.
            int.TryParse(s, out n);
            return n;
        }

        private static Anchor CreateAnchor(AnchorShape shape, PmxS pmx)
        {
            switch (shape)
            {
                case AnchorShape.Cube: return new CubeAnchor(pmx);
                case AnchorShape.Sphere: return new SphereAnchor(pmx);
                case AnchorShape.Cylinder: return new CylinderAnchor(pmx);
                case AnchorShape.Capsule: return new CapsuleAnchor(pmx);
            }
            // An unknown shape gives null, and that row is skipped on load.
            return null;
        }

        private static string Esc(string s)
        {
            // Tabs and line breaks would split columns and rows.
            return (s ?? "").Replace("\t", " ").Replace("\r", " ").Replace("\n", " ");
        }

        /// <summary>
        /// 注目点をファイル(タブ区切りテキスト)に保存する。ボーンは名前で保存する。
        /// </summary>
        /// <param name="all">無効な注目点も保存する</param>
        public bool ToFile(string path, bool all)
        {
            try
            {
                var sb = new System.Text.StringBuilder();
                sb.AppendLine(FileHeader);
                // 保存しない注目点があると番号がずれるので、親・左右の番号は保存後の番号にする
                var save = AnchorList.Where(a => all || a.Enable).ToList();
                // Parent and mirror references to anchors not saved, or out of range, become -1.
                Func<int, int> conv = i => CP.InRange(AnchorList, i) ? save.IndexOf(AnchorList[i]) : -1;
                foreach (Anchor a in save)
                {
                    var items = new List<string>();
                    items.Add(((int)a.Shape).ToString());
                    items.Add(Esc(a.Name));
                    // Bones are saved by name. An anchor without a valid bone saves an empty name.
                    items.Add(Esc(CP.InRange(Pmx.BoneList, a.Bone) ? Pmx.BoneList[a.Bone].Name : ""));
                    items.Add(conv(a.ParentAnchor).ToString());
                    items.Add(conv(a.MirrorAnchor).ToString());
                    items.Add(a.IsMirror ? "1" : "0");
                    items.Add(a.Enable ? "1" : "0");
                    items.Add(a.EnableWeight ? "1" : "0");
                    items.Add(((int)a.WeightMode).ToString());
                    items.Add(((int)a.GuideType).ToString());
                    var ra = a as IRAnchor;
                    items.Add(F(ra != null ? ra.R : 0f));
                    items.Add((ra != null && ra.FixR) ? "1" : "0");
                    // Color is saved as red, green, blue, alpha. Loading reads the same order.
                    items.Add(F(a.Color.Red) + "," + F(a.Color.Green) + "," + F(a.Color.Blue) + "," + F(a.Color.Alpha));
                    // Points are separated by ';' and components by ','.
                    items.Add(string.Join(";", a.Position.Select(v => F(v.X) + "," + F(v.Y) + "," + F(v.Z))));
                    items.Add(string.Join(",", a.MaskVertexList));
                    items.Add(string.Join(",", a.ExceptVertexList));
                    items.Add(string.Join(",", a.MaskMaterialList));
                    items.Add(string.Join(",", a.ExceptMaterialList));
                    sb.AppendLine(string.Join("\t", items));
                }
                // File.WriteAllText with Encoding.UTF8 writes a byte order mark. ReadAllLines on
                // load accepts it.
                System.IO.File.WriteAllText(path, sb.ToString(), System.Text.Encoding.UTF8);
                return true;
            }
            catch (Exception)
            {
                // Any error while building or writing the file is reported only as false.
                return false;
            }
        }

        private static List<int> ToIntList(string s)
        {
            // An empty field gives an empty list.
            return s.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(ToI).ToList();
        }

        /// <summary>
        /// ファイルから注目点を読み込む
        /// </summary>
        /// <param name="onlyAnchor">形だけ読み込む (マスク・除外の指定は読まない)</param>
        /// <param name="select">読み込む注目点と読み込み方を決める (null なら全て置き換え)</param>
        public bool FromFile(string path, bool onlyAnchor, Func<SkeletonData, SkeletonLoadParameter> select)
        {
            var data = new SkeletonData();
            data.Path = path;
            var parents = new List<int>();
            var mirrors = new List<int>();
            try
            {
                var lines = System.IO.File.ReadAllLines(path, System.Text.Encoding.UTF8);
                if (lines.Length <= 0 || lines[0].Trim() != FileHeader) return false;
                for (int l = 1; l < lines.Length; l++)
                {
                    if (string.IsNullOrEmpty(lines[l].Trim())) continue;
                    string[] it = lines[l].Split('\t');
                    // A row needs all 18 columns. Shorter rows are skipped.
                    if (it.Length < 18) continue;
                    Anchor a = CreateAnchor((AnchorShape)ToI(it[0]), Pmx);
                    if (a == null) continue;
                    a.Name = it[1];
                    a.Bone = -1;
                    // The first bone with the saved name is used. A missing name leaves -1.
                    for (int b = 0; b < Pmx.BoneList.Count; b++)
                        if (Pmx.BoneList[b].Name == it[2]) { a.Bone = b; break; }
                    // parents and mirrors are filled only for rows kept, so they stay aligned with
                    // data.AnchorList.
                    parents.Add(ToI(it[3]));
                    mirrors.Add(ToI(it[4]));
                    a.IsMirror = it[5] == "1";
                    a.Enable = it[6] == "1";
                    a.EnableWeight = it[7] == "1";
                    a.WeightMode = (PmxVertex.DeformType)ToI(it[8]);
                    a.GuideType = (AnchorGuideType)ToI(it[9]);
                    var ra = a as IRAnchor;
                    if (ra != null)
                    {
                        ra.SetR(ToF(it[10]));
                        ra.FixR = it[11] == "1";
                    }
                    var c = it[12].Split(',');
                    // Color4 takes alpha first, so the saved fields are reordered here.
                    if (c.Length >= 4) a.Color = new Color4(ToF(c[3]), ToF(c[0]), ToF(c[1]), ToF(c[2]));
                    // Points with fewer than three components are dropped.
                    var pos = it[13].Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(v => v.Split(',')).Where(v => v.Length >= 3)
                        .Select(v => new Vector3(ToF(v[0]), ToF(v[1]), ToF(v[2]))).ToArray();
                    a.SetRegion(pos, false);
                    if (!onlyAnchor)
                    {
                        a.MaskVertexList.AddRange(ToIntList(it[14]));
                        a.ExceptVertexList.AddRange(ToIntList(it[15]));
                        a.MaskMaterialList.AddRange(ToIntList(it[16]));
                        a.ExceptMaterialList.AddRange(ToIntList(it[17]));
                    }
                    data.AnchorList.Add(a);
                }
            }
            catch (Exception)
            {
                // Parsing is done before AnchorList is touched, so a failed read leaves the
                // current anchors unchanged.
                return false;
            }

            SkeletonLoadParameter param = (select != null) ? select(data) : new SkeletonLoadParameter() { Indices = Enumerable.Range(0, data.AnchorList.Count).ToArray() };
            if (param == null || param.Cancel) return false;

            // Indices are made valid, distinct and ascending, so loaded anchors keep their file
            // order.
            int[] indices = param.Indices.Where(i => CP.InRange(data.AnchorList, i)).Distinct().OrderBy(i => i).ToArray();
            if (param.Replace) AnchorList.Clear();
            // New anchors are appended after the existing ones, or start at 0 after a replace.
            int offset = AnchorList.Count;
            // 読み込んだ注目点の中での親・左右の番号を、追加後の番号に直す (読まなかったものへの参照は外す)
            foreach (int i in indices)
            {
                Anchor a = data.AnchorList[i];
                // For loaded indices {0, 2, 5}, a parent of 5 sits at position 2 and becomes
                // offset + 2. A parent that was not loaded becomes -1.
                int pi = Array.IndexOf(indices, parents[i]);
                int mi = Array.IndexOf(indices, mirrors[i]);
                a.ParentAnchor = (pi >= 0) ? offset + pi : -1;
                a.MirrorAnchor = (mi >= 0) ? offset + mi : -1;
                AnchorList.Add(a);
            }
            // The mirror table is rebuilt for the whole list, since new anchors may be mirrors.
            UpdateMirrorVertexTable();
            return true;
        }

        #endregion
    }
}
