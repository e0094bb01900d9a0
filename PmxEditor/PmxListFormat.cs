using System;
using System.Collections.Generic;
using System.Globalization;
using PmxLib;
using SlimDX;

namespace PmxEditor
{
    /// <summary>
    /// 各リストの項目の表示文字列.<br/>
    /// どれも "インデックス : 内容" の形で、参照先は "番号 名前"(範囲外なら番号だけ)
    /// </summary>
    static class PmxListFormat
    {
        private static string F(float v)
        {
            // Always three decimals in the invariant culture, so 1.23456 shows as "1.235" and the
            // separator is always '.'.
            return v.ToString("0.000", CultureInfo.InvariantCulture);
        }

        private static string V3(Vector3 v)
        {
            return F(v.X) + ", " + F(v.Y) + ", " + F(v.Z);
        }

        private static string V4(Vector4 v)
        {
            return F(v.X) + ", " + F(v.Y) + ", " + F(v.Z) + ", " + F(v.W);
        }

        /// <summary>
        /// 参照先の "番号 名前".範囲外(-1など)は番号だけ
        /// </summary>
        private static string Ref<T>(List<T> list, int index) where T : INXName
        {
            // For example, index 3 whose name is "Arm" gives "3 Arm". An index of -1, an index
            // past the end, or a null list gives the bare number.
            if (list != null && 0 <= index && index < list.Count)
                return index.ToString() + " " + list[index].NXName;
            return index.ToString();
        }

        /// <summary>
        /// 名前を持つ物(材質・ボーンなど)
        /// </summary>
        public static string NXName(INXName obj, int ix)
        {
            return ix.ToString() + " : " + obj.NXName;
        }

        public static string Vertex(PmxVertex v, int ix)
        {
            return ix.ToString() + " : " + V3(v.Position);
        }

        public static string Face(int v0, int v1, int v2, int ix)
        {
            return ix.ToString() + " : " + v0.ToString() + ", " + v1.ToString() + ", " + v2.ToString();
        }

        public static string Morph(PmxMorph m, int ix)
        {
            return ix.ToString() + " : [" + m.Kind.ToString() + "] " + m.Name;
        }

        /// <summary>
        /// 表情のix番目のオフセット(表情の種類で書式を選ぶ)
        /// </summary>
        public static string MorphOffset(PmxMorph morph, Pmx pmx, int ix)
        {
            // ix must be a valid offset index, because the list indexer throws otherwise.
            PmxBaseMorph o = morph.OffsetList[ix];
            switch (morph.Kind)
            {
                case PmxMorph.OffsetKind.Vertex: return MorphOffset_Vertex(o, ix);
                case PmxMorph.OffsetKind.Bone: return MorphOffset_Bone(o, pmx.BoneList, ix);
                case PmxMorph.OffsetKind.Impulse: return MorphOffset_Impulse(o, pmx.BodyList, ix);
                case PmxMorph.OffsetKind.Material: return MorphOffset_Material(o, pmx.MaterialList, ix);
                case PmxMorph.OffsetKind.Group:
                // Flip offsets share the group layout, so they are cast to PmxGroupMorph just like
                // group offsets.
                case PmxMorph.OffsetKind.Flip: return MorphOffset_Group(o, pmx.MorphList, ix);
                case PmxMorph.OffsetKind.UV: return MorphOffset_UV(o, ix);
                // Every kind not listed above is formatted as an extended UV offset with four
                // components.
                default: return MorphOffset_UVA(o, ix);
            }
        }

        public static string MorphOffset_Vertex(PmxBaseMorph o, int ix)
        {
            // Each offset formatter casts to the type its morph kind implies, so passing an offset
            // of another kind throws InvalidCastException.
            PmxVertexMorph m = (PmxVertexMorph)o;
            return ix.ToString() + " : " + m.Index.ToString() + " (" + V3(m.Offset) + ")";
        }

        public static string MorphOffset_Bone(PmxBaseMorph o, List<PmxBone> bones, int ix)
        {
            PmxBoneMorph m = (PmxBoneMorph)o;
            return ix.ToString() + " : " + Ref(bones, m.Index);
        }

        public static string MorphOffset_Impulse(PmxBaseMorph o, List<PmxBody> bodies, int ix)
        {
            PmxImpulseMorph m = (PmxImpulseMorph)o;
            return ix.ToString() + " : " + Ref(bodies, m.Index);
        }

        /// <summary>
        /// Index -1 is the material morph that applies to every material.
        /// </summary>
        public static string MorphOffset_Material(PmxBaseMorph o, List<PmxMaterial> materials, int ix)
        {
            PmxMaterialMorph m = (PmxMaterialMorph)o;
            // Any negative index, not only -1, shows the all-materials label instead of a number.
            string target = (m.Index < 0) ? "(全材质)" : Ref(materials, m.Index);
            return ix.ToString() + " : " + target + " [" + m.Op.ToString() + "]";
        }

        public static string MorphOffset_Group(PmxBaseMorph o, List<PmxMorph> morphs, int ix)
        {
            PmxGroupMorph m = (PmxGroupMorph)o;
            return ix.ToString() + " : " + Ref(morphs, m.Index) + " (" + F(m.Ratio) + ")";
        }

        public static string MorphOffset_UV(PmxBaseMorph o, int ix)
        {
            PmxUVMorph m = (PmxUVMorph)o;
            // Only X and Y of the offset are shown here, while the UVA form below shows all four
            // components.
            return ix.ToString() + " : " + m.Index.ToString() + " (" + F(m.Offset.X) + ", " + F(m.Offset.Y) + ")";
        }

        public static string MorphOffset_UVA(PmxBaseMorph o, int ix)
        {
            PmxUVMorph m = (PmxUVMorph)o;
            return ix.ToString() + " : " + m.Index.ToString() + " (" + V4(m.Offset) + ")";
        }

        public static string Node(PmxNode n, int ix)
        {
            return ix.ToString() + " : " + n.Name;
        }

        public static string NodeElement(PmxNode.NodeElement el, List<PmxBone> bones, List<PmxMorph> morphs, int ix)
        {
            if (el.ElementType == PmxNode.ElementType.Bone)
                return ix.ToString() + " : [B] " + Ref(bones, el.Index);
            return ix.ToString() + " : [M] " + Ref(morphs, el.Index);
        }

        public static string IKLink(PmxIK.IKLink link, List<PmxBone> bones, int ix)
        {
            // The trailing "*" marks links that have an angle limit.
            return ix.ToString() + " : " + Ref(bones, link.Bone) + (link.IsLimit ? " *" : "");
        }

        public static string Body(PmxBody b, List<PmxBone> bones, int ix)
        {
            // Unlike Ref, this shows only the name and falls back to NullBoneName when the index
            // is out of range. It also requires bones to be non-null.
            string bone = (0 <= b.Bone && b.Bone < bones.Count) ? bones[b.Bone].Name : PmxBody.NullBoneName;
            return ix.ToString() + " : " + b.Name + " (" + bone + ")";
        }

        public static string Joint(PmxJoint j, List<PmxBody> bodies, int ix)
        {
            return ix.ToString() + " : " + j.Name + " [" + Ref(bodies, j.BodyA) + " - " + Ref(bodies, j.BodyB) + "]";
        }

        public static string SoftBody(PmxSoftBody sb, List<PmxMaterial> materials, int ix)
        {
            return ix.ToString() + " : " + sb.Name + " (" + Ref(materials, sb.Material) + ")";
        }

        public static string SoftBody_AnchorBody(PmxSoftBody.BodyAnchor ac, List<PmxBody> bodies, int ix)
        {
            return ix.ToString() + " : " + Ref(bodies, ac.Body) + " - " + ac.Vertex.ToString() + (ac.IsNear ? " (Near)" : "");
        }
    }
}
