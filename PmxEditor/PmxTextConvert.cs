using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using PmxLib;
using SlimDX;

namespace PmxEditor
{
    /// <summary>
    /// PMXの要素とCSVテキスト(1要素1行)の相互変換.<br/>
    /// 各行の先頭は種類名(Vertex, Material, Face, Bone ...).';'で始まる行と空行は読み飛ばす.<br/>
    /// 頂点・面・ウェイトはインデックスで、他の要素の参照は名前で書く
    /// </summary>
    static class PmxTextConvert
    {
        private const string T_Header = "Header";
        private const string T_ModelInfo = "ModelInfo";
        private const string T_Vertex = "Vertex";
        private const string T_Material = "Material";
        private const string T_Face = "Face";
        private const string T_Bone = "Bone";
        private const string T_IKLink = "IKLink";
        private const string T_Morph = "Morph";
        private const string T_VertexMorph = "VertexMorph";
        private const string T_UVMorph = "UVMorph";
        private const string T_BoneMorph = "BoneMorph";
        private const string T_MaterialMorph = "MaterialMorph";
        private const string T_GroupMorph = "GroupMorph";
        private const string T_ImpulseMorph = "ImpulseMorph";
        private const string T_Node = "Node";
        private const string T_NodeItem = "NodeItem";
        private const string T_Body = "Body";
        private const string T_Joint = "Joint";
        private const string T_SoftBody = "SoftBody";
        private const string T_SoftBodyAnchor = "SoftBodyAnchor";
        private const string T_SoftBodyPin = "SoftBodyPin";

        /// <summary>
        /// Invariant culture keeps '.' as the decimal mark in every locale. A ',' decimal mark
        /// would split one number into two CSV fields.
        /// </summary>
        private static readonly CultureInfo IC = CultureInfo.InvariantCulture;

        #region CSV

        /// <summary>
        /// CSVの1行を項目に分ける("で囲んだ項目の中の , と "" も扱う)
        /// </summary>
        public static string[] SplitCSV(string line)
        {
            List<string> items = new List<string>();
            StringBuilder sb = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quoted)
                {
                    if (c == '"')
                    {
                        // Inside quotes, a doubled quote is one literal quote and a single quote
                        // ends the quoting. For example, "a""b",c gives a"b and c.
                        if (i + 1 < line.Length && line[i + 1] == '"') { sb.Append('"'); i++; }
                        else quoted = false;
                    }
                    else sb.Append(c);
                }
                else if (c == '"') quoted = true;
                else if (c == ',') { items.Add(sb.ToString()); sb.Length = 0; }
                else sb.Append(c);
            }
            // The last field is always added. An empty line therefore gives one empty field, and a
            // trailing comma gives a trailing empty field.
            items.Add(sb.ToString());
            return items.ToArray();
        }

        /// <summary>
        /// 文字列項目.改行は \n に置き換え、常に " で囲む
        /// </summary>
        private static string S(string s)
        {
            // Backslashes are doubled first, so a \n written next cannot be mistaken for an
            // original backslash. CRLF is replaced before LF so that it becomes a single \n. For
            // a\b followed by a line break, the field holds a\\b\n.
            s = (s ?? "").Replace("\\", "\\\\").Replace("\r\n", "\\n").Replace("\n", "\\n");
            return "\"" + s.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// This reverses S after SplitCSV has removed the quotes. \n becomes CRLF, any other
        /// escaped character stands for itself, and a lone final backslash is kept.
        /// </summary>
        private static string UnS(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    i++;
                    sb.Append(s[i] == 'n' ? "\r\n" : s[i].ToString());
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// "R" writes enough digits that parsing gives back the same float.
        /// </summary>
        private static string F(float v) { return v.ToString("R", IC); }
        private static string V2(Vector2 v) { return F(v.X) + "," + F(v.Y); }
        private static string V3(Vector3 v) { return F(v.X) + "," + F(v.Y) + "," + F(v.Z); }
        private static string V4(Vector4 v) { return F(v.X) + "," + F(v.Y) + "," + F(v.Z) + "," + F(v.W); }
        private static string C3(Color3 c) { return F(c.Red) + "," + F(c.Green) + "," + F(c.Blue); }
        private static string C4(Color4 c) { return F(c.Red) + "," + F(c.Green) + "," + F(c.Blue) + "," + F(c.Alpha); }

        /// <summary>
        /// 1行の項目を順に読む
        /// </summary>
        private class Row
        {
            private string[] m_items;
            /// <summary>
            /// Item 0 is the kind name, so reading starts at 1. Each call consumes the next field,
            /// so fields must be read in exactly the order they were written, and a Row can be read
            /// only once.
            /// </summary>
            private int m_pos = 1;
            public string Kind { get; private set; }

            public Row(string[] items)
            {
                m_items = items;
                this.Kind = items[0].Trim();
            }

            public string Str() { return UnS(m_items[m_pos++]); }
            /// <summary>
            /// A missing field throws IndexOutOfRangeException and a non-number throws
            /// FormatException. Neither is caught in this class, so rows applied before the bad one
            /// stay applied.
            /// </summary>
            public int Int() { return int.Parse(m_items[m_pos++].Trim(), IC); }
            /// <summary>
            /// Any non-zero value counts as true.
            /// </summary>
            public bool Bool() { return Int() != 0; }
            public float Float() { return float.Parse(m_items[m_pos++].Trim(), NumberStyles.Float, IC); }
            /// <summary>
            /// C# evaluates arguments left to right, so X is read before Y. The same holds for the
            /// other vector and colour readers.
            /// </summary>
            public Vector2 V2() { return new Vector2(Float(), Float()); }
            public Vector3 V3() { return new Vector3(Float(), Float(), Float()); }
            public Vector4 V4() { return new Vector4(Float(), Float(), Float(), Float()); }
            public Color3 C3() { return new Color3(Float(), Float(), Float()); }
            public Color4 C4()
            {
                // The values are read into locals in the written order red, green, blue, alpha,
                // because the Color4 constructor takes alpha first.
                float r = Float(), g = Float(), b = Float(), a = Float();
                return new Color4(a, r, g, b);
            }
        }

        private static string B(bool b) { return b ? "1" : "0"; }

        /// <summary>
        /// A null or empty name means "none" and gives -1. Comparison is ordinal and
        /// case-sensitive, and with duplicate names the first one wins.
        /// </summary>
        private static int FindName<T>(List<T> list, string name) where T : INXName
        {
            if (string.IsNullOrEmpty(name)) return -1;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].NXName == name) return i;
            }
            return -1;
        }

        /// <summary>
        /// An index out of range, such as -1 for "none", is written as an empty name, which
        /// FindName turns back into -1.
        /// </summary>
        private static string NameOf<T>(List<T> list, int ix) where T : INXName
        {
            return (0 <= ix && ix < list.Count) ? list[ix].NXName : "";
        }

        #endregion

        #region 出力

        /// <summary>
        /// 指定種類の全要素(Basicならモデル全体)
        /// </summary>
        public static List<string> ToLineList(PmxObject obj, Pmx pmx)
        {
            if (obj == PmxObject.Basic)
            {
                List<string> lines = new List<string>();
                // Header fields are the version, the string encoding as an int, and the additional
                // UV count.
                lines.Add(T_Header + "," + F(pmx.Header.Ver) + "," + (int)pmx.Header.ElementFormat.StringEnc + "," + pmx.Header.ElementFormat.UVACount);
                lines.Add(T_ModelInfo + "," + S(pmx.ModelInfo.ModelName) + "," + S(pmx.ModelInfo.ModelNameE) + "," + S(pmx.ModelInfo.Comment) + "," + S(pmx.ModelInfo.CommentE));
                lines.AddRange(ToLineList(PmxObject.VertexList, pmx, Enumerable.Range(0, pmx.VertexList.Count).ToArray()));
                // Only the whole-model output writes Face rows, each after its material row.
                lines.AddRange(ToLineList(PmxObject.MaterialList, pmx, Enumerable.Range(0, pmx.MaterialList.Count).ToArray(), true));
                foreach (PmxObject o in new PmxObject[] { PmxObject.BoneList, PmxObject.MorphList, PmxObject.NodeList, PmxObject.RigidList, PmxObject.JointList, PmxObject.SoftList })
                {
                    lines.AddRange(ToLineList(o, pmx));
                }
                return lines;
            }
            // Kinds that Count does not handle give 0, so they produce no lines.
            return ToLineList(obj, pmx, Enumerable.Range(0, Count(obj, pmx)).ToArray());
        }

        private static int Count(PmxObject obj, Pmx pmx)
        {
            switch (obj)
            {
                case PmxObject.VertexList: return pmx.VertexList.Count;
                case PmxObject.MaterialList: return pmx.MaterialList.Count;
                case PmxObject.BoneList: return pmx.BoneList.Count;
                case PmxObject.MorphList: return pmx.MorphList.Count;
                case PmxObject.NodeList: return pmx.NodeList.Count;
                case PmxObject.RigidList: return pmx.BodyList.Count;
                case PmxObject.JointList: return pmx.JointList.Count;
                case PmxObject.SoftList: return pmx.SoftBodyList.Count;
                default: return 0;
            }
        }

        /// <summary>
        /// 指定種類の指定インデックスの要素.faced なら材質の面も出力する
        /// </summary>
        public static List<string> ToLineList(PmxObject obj, Pmx pmx, int[] ix, bool faced = false)
        {
            List<string> lines = new List<string>();
            foreach (int i in ix)
            {
                switch (obj)
                {
                    case PmxObject.VertexList: lines.Add(VertexLine(pmx.VertexList[i], i)); break;
                    case PmxObject.MaterialList: MaterialLines(pmx, i, faced, lines); break;
                    case PmxObject.BoneList: BoneLines(pmx, pmx.BoneList[i], lines); break;
                    case PmxObject.MorphList: MorphLines(pmx, pmx.MorphList[i], lines); break;
                    case PmxObject.NodeList: NodeLines(pmx, pmx.NodeList[i], lines); break;
                    case PmxObject.RigidList: lines.Add(BodyLine(pmx, pmx.BodyList[i])); break;
                    case PmxObject.JointList: lines.Add(JointLine(pmx, pmx.JointList[i])); break;
                    case PmxObject.SoftList: SoftBodyLines(pmx, pmx.SoftBodyList[i], lines); break;
                }
            }
            return lines;
        }

        private static string VertexLine(PmxVertex v, int ix)
        {
            StringBuilder sb = new StringBuilder();
            // All MaxUVACount extra UVs and all MaxWeightCount weights are written regardless of
            // Deform and UVACount. Every vertex row therefore has the fixed field count that
            // ReadVertices reads.
            sb.Append(T_Vertex + "," + ix + "," + V3(v.Position) + "," + V3(v.Normal) + "," + V2(v.UV));
            for (int i = 0; i < PmxVertex.MaxUVACount; i++) sb.Append("," + V4(v.UVA[i]));
            sb.Append("," + (int)v.Deform);
            for (int i = 0; i < PmxVertex.MaxWeightCount; i++) sb.Append("," + v.Weight[i].Bone + "," + F(v.Weight[i].Value));
            sb.Append("," + V3(v.C0) + "," + V3(v.R0) + "," + V3(v.R1) + "," + F(v.EdgeScale));
            return sb.ToString();
        }

        /// <summary>
        /// 材質ixの面の FaceList 上の開始位置(材質順に並ぶ)
        /// </summary>
        private static int FaceStart(Pmx pmx, int ix)
        {
            int start = 0;
            // Faces lie in FaceList in material order, so the start is the sum of the earlier
            // counts. For example, counts of 300 and 600 put material 2 at 900.
            for (int i = 0; i < ix; i++) start += pmx.MaterialList[i].FaceCount;
            return start;
        }

        private static void MaterialLines(Pmx pmx, int ix, bool faced, List<string> lines)
        {
            PmxMaterial m = pmx.MaterialList[ix];
            lines.Add(T_Material + "," + S(m.Name) + "," + S(m.NameE) + "," + C4(m.Diffuse) + "," + C3(m.Specular) + "," + F(m.Power) + ","
                + C3(m.Ambient) + "," + (int)m.Flags + "," + C4(m.EdgeColor) + "," + F(m.EdgeSize) + ","
                + S(m.Tex) + "," + S(m.Sphere) + "," + (int)m.SphereMode + "," + S(m.Toon) + "," + S(m.Memo));
            if (!faced) return;

            // FaceCount counts indices, three per triangle.
            int start = FaceStart(pmx, ix);
            // Only whole triples are written, so a trailing 1 or 2 indices produce no row.
            for (int i = 0; i + 2 < m.FaceCount; i += 3)
            {
                int f = start + i;
                // The face row names its material rather than its position, because ReadMaterials
                // groups faces by name.
                lines.Add(T_Face + "," + S(m.Name) + "," + pmx.FaceList[f] + "," + pmx.FaceList[f + 1] + "," + pmx.FaceList[f + 2]);
            }
        }

        private static void BoneLines(Pmx pmx, PmxBone b, List<string> lines)
        {
            List<PmxBone> bl = pmx.BoneList;
            // Bone references are written as names through NameOf and resolved again by name on
            // reading, so they do not depend on list positions.
            lines.Add(T_Bone + "," + S(b.Name) + "," + S(b.NameE) + "," + V3(b.Position) + "," + S(NameOf(bl, b.Parent)) + "," + b.Level + ","
                + (int)b.Flags + "," + S(NameOf(bl, b.To_Bone)) + "," + V3(b.To_Offset) + "," + S(NameOf(bl, b.AppendParent)) + "," + F(b.AppendRatio) + ","
                + V3(b.Axis) + "," + V3(b.LocalX) + "," + V3(b.LocalZ) + "," + b.ExtKey + ","
                + S(NameOf(bl, b.IK.Target)) + "," + b.IK.LoopCount + "," + F(b.IK.Angle));
            // IK links are written only for bones with the IK flag. Target, loop count and angle
            // are written for every bone.
            if ((b.Flags & PmxBone.BoneFlags.IK) == 0) return;
            foreach (PmxIK.IKLink link in b.IK.LinkList)
            {
                lines.Add(T_IKLink + "," + S(b.Name) + "," + S(NameOf(bl, link.Bone)) + "," + B(link.IsLimit) + "," + V3(link.Low) + "," + V3(link.High));
            }
        }

        private static void MorphLines(Pmx pmx, PmxMorph m, List<string> lines)
        {
            lines.Add(T_Morph + "," + S(m.Name) + "," + S(m.NameE) + "," + m.Panel + "," + (int)m.Kind);
            string mn = S(m.Name);
            foreach (PmxBaseMorph o in m.OffsetList)
            {
                if (o is PmxVertexMorph)
                {
                    PmxVertexMorph v = (PmxVertexMorph)o;
                    lines.Add(T_VertexMorph + "," + mn + "," + v.Index + "," + V3(v.Offset));
                }
                else if (o is PmxUVMorph)
                {
                    PmxUVMorph v = (PmxUVMorph)o;
                    lines.Add(T_UVMorph + "," + mn + "," + v.Index + "," + V4(v.Offset));
                }
                else if (o is PmxBoneMorph)
                {
                    PmxBoneMorph v = (PmxBoneMorph)o;
                    // The rotation is written as X, Y, Z, W, and ReadMorphs reads the four back as
                    // a Vector4 in the same order.
                    Quaternion q = v.Rotaion;
                    lines.Add(T_BoneMorph + "," + mn + "," + S(NameOf(pmx.BoneList, v.Index)) + "," + V3(v.Translation) + "," + F(q.X) + "," + F(q.Y) + "," + F(q.Z) + "," + F(q.W));
                }
                else if (o is PmxMaterialMorph)
                {
                    PmxMaterialMorph v = (PmxMaterialMorph)o;
                    PmxMaterialMorph.MorphData d = v.Data;
                    // A material index of -1 is written as an empty name, which reads back as -1.
                    lines.Add(T_MaterialMorph + "," + mn + "," + S(NameOf(pmx.MaterialList, v.Index)) + "," + (int)v.Op + "," + V4(d.Diffuse) + "," + V3(d.Specular) + "," + F(d.Power) + ","
                        + V3(d.Ambient) + "," + V4(d.EdgeColor) + "," + F(d.EdgeSize) + "," + V4(d.Tex) + "," + V4(d.Sphere) + "," + V4(d.Toon));
                }
                else if (o is PmxGroupMorph)
                {
                    PmxGroupMorph v = (PmxGroupMorph)o;
                    lines.Add(T_GroupMorph + "," + mn + "," + S(NameOf(pmx.MorphList, v.Index)) + "," + F(v.Ratio));
                }
                else if (o is PmxImpulseMorph)
                {
                    PmxImpulseMorph v = (PmxImpulseMorph)o;
                    lines.Add(T_ImpulseMorph + "," + mn + "," + S(NameOf(pmx.BodyList, v.Index)) + "," + B(v.Local) + "," + V3(v.Velocity) + "," + V3(v.Torque));
                }
            }
        }

        private static void NodeLines(Pmx pmx, PmxNode n, List<string> lines)
        {
            lines.Add(T_Node + "," + S(n.Name) + "," + S(n.NameE) + "," + B(n.SystemNode));
            foreach (PmxNode.NodeElement el in n.ElementList)
            {
                // The element type decides whether Index refers to a bone or a morph, and
                // ReadNodes applies the same rule.
                string target = (el.ElementType == PmxNode.ElementType.Bone) ? NameOf(pmx.BoneList, el.Index) : NameOf(pmx.MorphList, el.Index);
                lines.Add(T_NodeItem + "," + S(n.Name) + "," + (int)el.ElementType + "," + S(target));
            }
        }

        private static string BodyLine(Pmx pmx, PmxBody b)
        {
            // PassGroup is written as one integer of flag bits and read back through a ushort
            // cast.
            return T_Body + "," + S(b.Name) + "," + S(b.NameE) + "," + S(NameOf(pmx.BoneList, b.Bone)) + "," + b.Group + "," + b.PassGroup.ToFlagBits() + ","
                + (int)b.BoxType + "," + V3(b.BoxSize) + "," + V3(b.Position) + "," + V3(b.Rotation) + ","
                + F(b.Mass) + "," + F(b.PositionDamping) + "," + F(b.RotationDamping) + "," + F(b.Restitution) + "," + F(b.Friction) + "," + (int)b.Mode;
        }

        private static string JointLine(Pmx pmx, PmxJoint j)
        {
            return T_Joint + "," + S(j.Name) + "," + S(j.NameE) + "," + (int)j.Kind + "," + S(NameOf(pmx.BodyList, j.BodyA)) + "," + S(NameOf(pmx.BodyList, j.BodyB)) + ","
                + V3(j.Position) + "," + V3(j.Rotation) + "," + V3(j.Limit_MoveLow) + "," + V3(j.Limit_MoveHigh) + ","
                + V3(j.Limit_AngleLow) + "," + V3(j.Limit_AngleHigh) + "," + V3(j.SpConst_Move) + "," + V3(j.SpConst_Rotate);
        }

        /// <summary>
        /// The two config classes are written field by field in declaration order.
        /// </summary>
        private static string ConfigText(object config)
        {
            StringBuilder sb = new StringBuilder();
            foreach (FieldInfo fi in config.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                object v = fi.GetValue(config);
                sb.Append(",");
                // Floats use F so they round-trip. Other fields go through Convert with the
                // invariant culture, and ReadConfig reads every non-float field back as an int.
                sb.Append(v is float ? F((float)v) : Convert.ToString(v, IC));
            }
            return sb.ToString();
        }

        /// <summary>
        /// This must walk the same fields in the same order as ConfigText. The config must be a
        /// class instance, because SetValue on a boxed struct would change only the copy.
        /// </summary>
        private static void ReadConfig(Row r, object config)
        {
            foreach (FieldInfo fi in config.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (fi.FieldType == typeof(float)) fi.SetValue(config, r.Float());
                else fi.SetValue(config, r.Int());
            }
        }

        private static void SoftBodyLines(Pmx pmx, PmxSoftBody sb, List<string> lines)
        {
            // The config fields follow without names, Config first and then MaterialConfig,
            // matching the reading order in ReadSoftBodies.
            lines.Add(T_SoftBody + "," + S(sb.Name) + "," + S(sb.NameE) + "," + (int)sb.Shape + "," + S(NameOf(pmx.MaterialList, sb.Material)) + ","
                + sb.Group + "," + sb.PassGroup.ToFlagBits() + "," + (int)sb.Flags + "," + sb.BendingLinkDistance + "," + sb.ClusterCount + ","
                + F(sb.TotalMass) + "," + F(sb.Margin) + ConfigText(sb.Config) + ConfigText(sb.MaterialConfig));
            foreach (PmxSoftBody.BodyAnchor ac in sb.BodyAnchorList)
            {
                lines.Add(T_SoftBodyAnchor + "," + S(sb.Name) + "," + S(NameOf(pmx.BodyList, ac.Body)) + "," + ac.Vertex + "," + B(ac.IsNear));
            }
            foreach (PmxSoftBody.VertexPin pin in sb.VertexPinList)
            {
                lines.Add(T_SoftBodyPin + "," + S(sb.Name) + "," + pin.Vertex);
            }
        }

        #endregion

        #region 読込

        /// <summary>
        /// CSVの行をモデルへ反映する.obj の種類の行だけを使う(Basicなら全部).<br/>
        /// 同じ名前の要素があれば上書き、無ければ末尾に追加.頂点は番号が範囲内なら上書き、外なら追加
        /// </summary>
        public static void UpdateToPmx(Pmx pmx, string[] lines, PmxObject obj)
        {
            List<Row> rows = new List<Row>();
            foreach (string line in lines)
            {
                // The Trim check comes first, so TrimStart()[0] always has a character to index.
                if (string.IsNullOrEmpty(line) || line.Trim().Length == 0 || line.TrimStart()[0] == ';') continue;
                rows.Add(new Row(SplitCSV(line)));
            }
            bool all = obj == PmxObject.Basic;
            // This filters lazily over rows. Because each Row keeps its read position, each kind
            // must be enumerated only once per call.
            Func<string, IEnumerable<Row>> of = (kind) => rows.Where(r => r.Kind == kind);

            if (all)
            {
                // If several Header or ModelInfo rows are given, the last one wins.
                foreach (Row r in of(T_Header))
                {
                    pmx.Header.Ver = r.Float();
                    pmx.Header.ElementFormat.StringEnc = (PmxElementFormat.StringEncType)r.Int();
                    pmx.Header.ElementFormat.UVACount = r.Int();
                }
                foreach (Row r in of(T_ModelInfo))
                {
                    pmx.ModelInfo.ModelName = r.Str();
                    pmx.ModelInfo.ModelNameE = r.Str();
                    pmx.ModelInfo.Comment = r.Str();
                    pmx.ModelInfo.CommentE = r.Str();
                }
            }
            // The order of these steps matters, not the order of the lines. Bones are read before
            // bodies, bodies before impulse morphs, joints and soft bodies, materials before soft
            // bodies, and bones and morphs before nodes. When a single kind is read, names resolve
            // against the model as it already is.
            if (all || obj == PmxObject.VertexList) ReadVertices(pmx, of(T_Vertex));
            if (all || obj == PmxObject.MaterialList) ReadMaterials(pmx, of(T_Material), of(T_Face).ToList());
            if (all || obj == PmxObject.BoneList) ReadBones(pmx, of(T_Bone).ToList(), of(T_IKLink).ToList());
            if (all || obj == PmxObject.RigidList) ReadBodies(pmx, of(T_Body));
            if (all || obj == PmxObject.MorphList) ReadMorphs(pmx, of(T_Morph).ToList(), rows);
            if (all || obj == PmxObject.NodeList) ReadNodes(pmx, of(T_Node).ToList(), of(T_NodeItem).ToList());
            if (all || obj == PmxObject.JointList) ReadJoints(pmx, of(T_Joint));
            if (all || obj == PmxObject.SoftList) ReadSoftBodies(pmx, of(T_SoftBody).ToList(), of(T_SoftBodyAnchor).ToList(), of(T_SoftBodyPin).ToList());
        }

        /// <summary>
        /// 同名があればその位置、無ければ追加した位置
        /// </summary>
        private static int Place<T>(List<T> list, string name, Func<T> create) where T : INXName
        {
            int ix = FindName(list, name);
            if (ix < 0)
            {
                list.Add(create());
                ix = list.Count - 1;
            }
            return ix;
        }

        private static void ReadVertices(Pmx pmx, IEnumerable<Row> rows)
        {
            foreach (Row r in rows)
            {
                // An index outside the list appends at the end, whatever its value. For example,
                // index 1000 with 10 vertices becomes vertex 10.
                int ix = r.Int();
                // The vertex is built new, so it replaces every field of an existing vertex at
                // that index.
                PmxVertex v = new PmxVertex();
                v.Position = r.V3();
                v.Normal = r.V3();
                v.UV = r.V2();
                for (int i = 0; i < PmxVertex.MaxUVACount; i++) v.UVA[i] = r.V4();
                v.Deform = (PmxVertex.DeformType)r.Int();
                for (int i = 0; i < PmxVertex.MaxWeightCount; i++)
                {
                    v.Weight[i].Bone = r.Int();
                    v.Weight[i].Value = r.Float();
                }
                v.C0 = r.V3();
                v.R0 = r.V3();
                v.R1 = r.V3();
                v.EdgeScale = r.Float();
                // The SDEF flag is not in the row and follows from Deform.
                v.SDEF = v.Deform == PmxVertex.DeformType.SDEF;

                if (0 <= ix && ix < pmx.VertexList.Count) pmx.VertexList[ix] = v;
                else pmx.VertexList.Add(v);
            }
        }

        /// <summary>
        /// Face rows replace the faces of the material they name; a material without face rows
        /// keeps its faces (a new one has none).
        /// </summary>
        private static void ReadMaterials(Pmx pmx, IEnumerable<Row> rows, List<Row> faceRows)
        {
            // Face rows are grouped by material name in row order. Several rows for one name add
            // up, three indices each, taken as written.
            Dictionary<string, List<int>> faces = new Dictionary<string, List<int>>();
            foreach (Row r in faceRows)
            {
                string name = r.Str();
                if (!faces.ContainsKey(name)) faces.Add(name, new List<int>());
                faces[name].Add(r.Int());
                faces[name].Add(r.Int());
                faces[name].Add(r.Int());
            }

            foreach (Row r in rows)
            {
                string name = r.Str();
                // A new material goes last with no faces, so its face start is the end of all
                // earlier materials' faces.
                int ix = Place(pmx.MaterialList, name, () => new PmxMaterial());
                PmxMaterial m = pmx.MaterialList[ix];
                m.Name = name;
                m.NameE = r.Str();
                m.Diffuse = r.C4();
                m.Specular = r.C3();
                m.Power = r.Float();
                m.Ambient = r.C3();
                m.Flags = (PmxMaterial.MaterialFlags)r.Int();
                m.EdgeColor = r.C4();
                m.EdgeSize = r.Float();
                m.Tex = r.Str();
                m.Sphere = r.Str();
                m.SphereMode = (PmxMaterial.SphereModeType)r.Int();
                m.Toon = r.Str();
                m.Memo = r.Str();

                List<int> fl;
                if (faces.TryGetValue(name, out fl))
                {
                    int start = FaceStart(pmx, ix);
                    // The old faces are removed and the new ones inserted at the same place, so
                    // later materials shift by the difference. For example, replacing 6 indices
                    // with 9 moves every later material's start by 3.
                    pmx.FaceList.RemoveRange(start, m.FaceCount);
                    pmx.FaceList.InsertRange(start, fl);
                    m.FaceCount = fl.Count;
                }
            }
        }

        /// <summary>
        /// Bones are placed first and their references (parent, tip, append, IK) resolved after,
        /// so rows may refer to bones that come later.
        /// </summary>
        private static void ReadBones(Pmx pmx, List<Row> rows, List<Row> linkRows)
        {
            List<PmxBone> bl = pmx.BoneList;
            List<Action> resolve = new List<Action>();
            foreach (Row r in rows)
            {
                string name = r.Str();
                // The bone is placed at once so that later rows can find it; its references are
                // set in resolve.
                PmxBone b = bl[Place(bl, name, () => new PmxBone())];
                b.Name = name;
                b.NameE = r.Str();
                b.Position = r.V3();
                string parent = r.Str();
                b.Level = r.Int();
                b.Flags = (PmxBone.BoneFlags)r.Int();
                string to = r.Str();
                b.To_Offset = r.V3();
                string append = r.Str();
                b.AppendRatio = r.Float();
                b.Axis = r.V3();
                b.LocalX = r.V3();
                b.LocalZ = r.V3();
                b.ExtKey = r.Int();
                string target = r.Str();
                b.IK.LoopCount = r.Int();
                b.IK.Angle = r.Float();
                // parent, to, append and target are declared inside the loop, so each closure
                // keeps its own row's names.
                resolve.Add(() =>
                {
                    b.Parent = FindName(bl, parent);
                    b.To_Bone = FindName(bl, to);
                    b.AppendParent = FindName(bl, append);
                    b.IK.Target = FindName(bl, target);
                });
                // An IK bone given here takes exactly the links listed for it.
                if ((b.Flags & PmxBone.BoneFlags.IK) != 0) b.IK.LinkList.Clear();
            }
            foreach (Action a in resolve) a();

            foreach (Row r in linkRows)
            {
                // Link rows naming a bone that is not in the list are skipped. Links for a bone
                // without the IK flag are appended to its existing links.
                int bx = FindName(bl, r.Str());
                if (bx < 0) continue;
                PmxIK.IKLink link = new PmxIK.IKLink();
                // An unknown link bone becomes -1.
                link.Bone = FindName(bl, r.Str());
                link.IsLimit = r.Bool();
                link.Low = r.V3();
                link.High = r.V3();
                bl[bx].IK.LinkList.Add(link);
            }
        }

        private static void ReadMorphs(Pmx pmx, List<Row> rows, List<Row> allRows)
        {
            List<PmxMorph> ml = pmx.MorphList;
            List<PmxMorph> given = new List<PmxMorph>();
            foreach (Row r in rows)
            {
                string name = r.Str();
                PmxMorph m = ml[Place(ml, name, () => new PmxMorph())];
                m.Name = name;
                m.NameE = r.Str();
                m.Panel = r.Int();
                m.Kind = (PmxMorph.OffsetKind)r.Int();
                // The offsets of a given morph are replaced entirely by the offset rows read
                // below.
                m.OffsetList.Clear();
                given.Add(m);
            }

            // Offsets are read after every morph exists, so group offsets may name later morphs.
            foreach (Row r in allRows)
            {
                PmxBaseMorph o = null;
                string morphName;
                switch (r.Kind)
                {
                    case T_VertexMorph:
                        morphName = r.Str();
                        o = new PmxVertexMorph(r.Int(), r.V3());
                        break;
                    case T_UVMorph:
                        morphName = r.Str();
                        o = new PmxUVMorph(r.Int(), r.V4());
                        break;
                    case T_BoneMorph:
                        {
                            morphName = r.Str();
                            // An unknown bone name becomes -1.
                            int bx = FindName(pmx.BoneList, r.Str());
                            Vector3 t = r.V3();
                            Vector4 q = r.V4();
                            o = new PmxBoneMorph(bx, t, new Quaternion(q.X, q.Y, q.Z, q.W));
                        }
                        break;
                    case T_MaterialMorph:
                        {
                            morphName = r.Str();
                            PmxMaterialMorph mm = new PmxMaterialMorph();
                            // An empty material name is the morph on all materials (-1).
                            mm.Index = FindName(pmx.MaterialList, r.Str());
                            mm.Op = (PmxMaterialMorph.OpType)r.Int();
                            PmxMaterialMorph.MorphData d = new PmxMaterialMorph.MorphData();
                            d.Diffuse = r.V4();
                            d.Specular = r.V3();
                            d.Power = r.Float();
                            d.Ambient = r.V3();
                            d.EdgeColor = r.V4();
                            d.EdgeSize = r.Float();
                            d.Tex = r.V4();
                            d.Sphere = r.V4();
                            d.Toon = r.V4();
                            mm.Data = d;
                            o = mm;
                        }
                        break;
                    case T_GroupMorph:
                        morphName = r.Str();
                        o = new PmxGroupMorph(FindName(ml, r.Str()), r.Float());
                        break;
                    case T_ImpulseMorph:
                        {
                            morphName = r.Str();
                            PmxImpulseMorph im = new PmxImpulseMorph();
                            im.Index = FindName(pmx.BodyList, r.Str());
                            im.Local = r.Bool();
                            im.Velocity = r.V3();
                            im.Torque = r.V3();
                            o = im;
                        }
                        break;
                    default:
                        // Rows of other kinds, including the Morph rows themselves, are left
                        // unread here.
                        continue;
                }
                // Only morphs given in these rows take offsets, so other morphs are never changed.
                PmxMorph target = given.FirstOrDefault(m => m.Name == morphName);
                if (target != null) target.OffsetList.Add(o);
            }
        }

        private static void ReadNodes(Pmx pmx, List<Row> rows, List<Row> itemRows)
        {
            List<PmxNode> nl = pmx.NodeList;
            List<PmxNode> given = new List<PmxNode>();
            foreach (Row r in rows)
            {
                string name = r.Str();
                PmxNode n = nl[Place(nl, name, () => new PmxNode())];
                n.Name = name;
                n.NameE = r.Str();
                n.SystemNode = r.Bool();
                // Elements are replaced by the NodeItem rows. Item rows for nodes not given in
                // this call are skipped.
                n.ElementList.Clear();
                given.Add(n);
            }
            foreach (Row r in itemRows)
            {
                string nodeName = r.Str();
                PmxNode n = given.FirstOrDefault(x => x.Name == nodeName);
                if (n == null) continue;
                PmxNode.NodeElement el = new PmxNode.NodeElement();
                el.ElementType = (PmxNode.ElementType)r.Int();
                string target = r.Str();
                // Any type other than Bone is looked up as a morph.
                el.Index = (el.ElementType == PmxNode.ElementType.Bone) ? FindName(pmx.BoneList, target) : FindName(pmx.MorphList, target);
                // An element whose bone or morph is not in the model is dropped.
                if (el.Index >= 0) n.ElementList.Add(el);
            }
        }

        private static void ReadBodies(Pmx pmx, IEnumerable<Row> rows)
        {
            foreach (Row r in rows)
            {
                string name = r.Str();
                PmxBody b = pmx.BodyList[Place(pmx.BodyList, name, () => new PmxBody())];
                b.Name = name;
                b.NameE = r.Str();
                // An unknown bone name becomes -1.
                b.Bone = FindName(pmx.BoneList, r.Str());
                b.Group = r.Int();
                // The flag bits are cut to 16 by the ushort cast.
                b.PassGroup.FromFlagBits((ushort)r.Int());
                b.BoxType = (PmxBody.BoxKind)r.Int();
                b.BoxSize = r.V3();
                b.Position = r.V3();
                b.Rotation = r.V3();
                b.Mass = r.Float();
                b.PositionDamping = r.Float();
                b.RotationDamping = r.Float();
                b.Restitution = r.Float();
                b.Friction = r.Float();
                b.Mode = (PmxBody.ModeType)r.Int();
            }
        }

        private static void ReadJoints(Pmx pmx, IEnumerable<Row> rows)
        {
            foreach (Row r in rows)
            {
                string name = r.Str();
                PmxJoint j = pmx.JointList[Place(pmx.JointList, name, () => new PmxJoint())];
                j.Name = name;
                j.NameE = r.Str();
                j.Kind = (PmxJoint.JointKind)r.Int();
                // Body names are looked up among the bodies as they stand now, and unknown names
                // give -1.
                j.BodyA = FindName(pmx.BodyList, r.Str());
                j.BodyB = FindName(pmx.BodyList, r.Str());
                j.Position = r.V3();
                j.Rotation = r.V3();
                j.Limit_MoveLow = r.V3();
                j.Limit_MoveHigh = r.V3();
                j.Limit_AngleLow = r.V3();
                j.Limit_AngleHigh = r.V3();
                j.SpConst_Move = r.V3();
                j.SpConst_Rotate = r.V3();
            }
        }

        private static void ReadSoftBodies(Pmx pmx, List<Row> rows, List<Row> anchorRows, List<Row> pinRows)
        {
            List<PmxSoftBody> sl = pmx.SoftBodyList;
            List<PmxSoftBody> given = new List<PmxSoftBody>();
            foreach (Row r in rows)
            {
                string name = r.Str();
                PmxSoftBody sb = sl[Place(sl, name, () => new PmxSoftBody())];
                sb.Name = name;
                sb.NameE = r.Str();
                sb.Shape = (PmxSoftBody.ShapeKind)r.Int();
                sb.Material = FindName(pmx.MaterialList, r.Str());
                sb.Group = r.Int();
                sb.PassGroup.FromFlagBits((ushort)r.Int());
                sb.Flags = (PmxSoftBody.SoftBodyFlags)r.Int();
                sb.BendingLinkDistance = r.Int();
                sb.ClusterCount = r.Int();
                sb.TotalMass = r.Float();
                sb.Margin = r.Float();
                // This order must match SoftBodyLines: the Config fields first, then the
                // MaterialConfig fields.
                ReadConfig(r, sb.Config);
                ReadConfig(r, sb.MaterialConfig);
                // Anchors and pins are replaced by the rows below, not merged with the existing
                // ones.
                sb.BodyAnchorList.Clear();
                sb.VertexPinList.Clear();
                given.Add(sb);
            }
            foreach (Row r in anchorRows)
            {
                string sbName = r.Str();
                PmxSoftBody sb = given.FirstOrDefault(x => x.Name == sbName);
                // Anchor and pin rows for soft bodies not given in this call are skipped.
                if (sb == null) continue;
                PmxSoftBody.BodyAnchor ac = new PmxSoftBody.BodyAnchor();
                ac.Body = FindName(pmx.BodyList, r.Str());
                ac.Vertex = r.Int();
                ac.IsNear = r.Bool();
                sb.BodyAnchorList.Add(ac);
            }
            foreach (Row r in pinRows)
            {
                string sbName = r.Str();
                PmxSoftBody sb = given.FirstOrDefault(x => x.Name == sbName);
                if (sb == null) continue;
                PmxSoftBody.VertexPin pin = new PmxSoftBody.VertexPin();
                pin.Vertex = r.Int();
                sb.VertexPinList.Add(pin);
            }
        }

        #endregion
    }
}
