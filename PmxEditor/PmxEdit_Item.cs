using System;
using System.Collections.Generic;

using PmxLib;
using SlimDX;

namespace PmxEditor
{
    /// <summary>
    /// 項目単位の一括編集: src(編集値の雛形)から item が示す項目だけを dst へ写す。
    /// ベクトル項目は全体(例: Vertex_Position)か成分(例: Vertex_Position_X)を指定できる。
    /// </summary>
    internal static partial class PmxEdit
    {
        #region 共通

        // item がベクトル base(全体) か base+1.. の成分なら true。comp は成分番号(-1:全体)
        private static bool IsVectorItem(PmxEditItem item, PmxEditItem baseItem, int count, out int comp)
        {
            // Relies on the enum layout: each vector item is followed directly by its components.
            // An offset of 0 means the whole vector (comp = -1), and an offset of 1..count gives
            // comp 0..count-1. For example, base+1 (the X item) gives comp 0. Outside that range
            // the method returns false, and comp should not be used.
            int d = (int)item - (int)baseItem;
            comp = d - 1;
            return 0 <= d && d <= count;
        }

        private static Vector2 CopyComp(Vector2 dst, Vector2 src, int comp)
        {
            // comp < 0 returns src whole. Vector and colour types are structs, so the caller must
            // assign the result back; dst here is only a copy.
            if (comp < 0) return src;
            // Any comp other than 0 copies Y. Callers pass comp only within the range that
            // IsVectorItem accepted.
            if (comp == 0) dst.X = src.X; else dst.Y = src.Y;
            return dst;
        }

        private static Vector3 CopyComp(Vector3 dst, Vector3 src, int comp)
        {
            if (comp < 0) return src;
            switch (comp)
            {
                case 0: dst.X = src.X; break;
                case 1: dst.Y = src.Y; break;
                // The default case covers comp 2 and anything above it.
                default: dst.Z = src.Z; break;
            }
            return dst;
        }

        private static Vector4 CopyComp(Vector4 dst, Vector4 src, int comp)
        {
            if (comp < 0) return src;
            switch (comp)
            {
                case 0: dst.X = src.X; break;
                case 1: dst.Y = src.Y; break;
                case 2: dst.Z = src.Z; break;
                default: dst.W = src.W; break;
            }
            return dst;
        }

        private static Color3 CopyComp(Color3 dst, Color3 src, int comp)
        {
            if (comp < 0) return src;
            switch (comp)
            {
                case 0: dst.Red = src.Red; break;
                case 1: dst.Green = src.Green; break;
                default: dst.Blue = src.Blue; break;
            }
            return dst;
        }

        private static Color4 CopyComp(Color4 dst, Color4 src, int comp)
        {
            if (comp < 0) return src;
            switch (comp)
            {
                case 0: dst.Red = src.Red; break;
                case 1: dst.Green = src.Green; break;
                case 2: dst.Blue = src.Blue; break;
                default: dst.Alpha = src.Alpha; break;
            }
            return dst;
        }

        // 通過グループ (_1～_16)
        private static void CopyPassGroup(PmxEditItem item, PmxEditItem baseItem, PmxBodyPassGroup src, PmxBodyPassGroup dst)
        {
            // Offset 0 copies every flag up to the shorter of the two arrays. Offset n (1-based)
            // copies only Flags[n-1]; for example, base+3 copies Flags[2]. Any other offset, or
            // one past either array's length, changes nothing.
            int d = (int)item - (int)baseItem;
            if (d == 0)
            {
                for (int i = 0; i < dst.Flags.Length && i < src.Flags.Length; i++)
                    dst.Flags[i] = src.Flags[i];
            }
            else if (1 <= d && d <= dst.Flags.Length && d <= src.Flags.Length)
            {
                dst.Flags[d - 1] = src.Flags[d - 1];
            }
        }

        #endregion

        /// <summary>
        /// Each vector check returns on a match, so an item is handled by at most one branch. Items
        /// this method does not know leave dst unchanged.
        /// </summary>
        public static void UpdateItem_Vertex(PmxEditItem item, PmxVertex src, PmxVertex dst)
        {
            int c;
            if (IsVectorItem(item, PmxEditItem.Vertex_Position, 3, out c)) { dst.Position = CopyComp(dst.Position, src.Position, c); return; }
            if (IsVectorItem(item, PmxEditItem.Vertex_Normal, 3, out c)) { dst.Normal = CopyComp(dst.Normal, src.Normal, c); return; }
            if (IsVectorItem(item, PmxEditItem.Vertex_UV, 2, out c)) { dst.UV = CopyComp(dst.UV, src.UV, c); return; }
            if (item == PmxEditItem.Vertex_UVA)
            {
                // Elements are copied into dst's existing array up to the shorter length, so
                // dst.UVA keeps its own length.
                for (int i = 0; i < dst.UVA.Length && i < src.UVA.Length; i++) dst.UVA[i] = src.UVA[i];
                return;
            }
            // UVA1..UVA4 map to UVA[0..3]. If either array is too short for that index, the item
            // is still consumed (return), and dst is left unchanged.
            PmxEditItem[] uva = { PmxEditItem.Vertex_UVA1, PmxEditItem.Vertex_UVA2, PmxEditItem.Vertex_UVA3, PmxEditItem.Vertex_UVA4 };
            for (int i = 0; i < uva.Length; i++)
            {
                if (IsVectorItem(item, uva[i], 4, out c))
                {
                    if (i < dst.UVA.Length && i < src.UVA.Length)
                        dst.UVA[i] = CopyComp(dst.UVA[i], src.UVA[i], c);
                    return;
                }
            }
            if (IsVectorItem(item, PmxEditItem.Vertex_SDEF_C, 3, out c)) { dst.C0 = CopyComp(dst.C0, src.C0, c); return; }
            if (IsVectorItem(item, PmxEditItem.Vertex_SDEF_R0, 3, out c)) { dst.R0 = CopyComp(dst.R0, src.R0, c); return; }
            if (IsVectorItem(item, PmxEditItem.Vertex_SDEF_R1, 3, out c)) { dst.R1 = CopyComp(dst.R1, src.R1, c); return; }

            // ウェイト: Vertex_WeightN / _Bone / _Value
            int wd = (int)item - (int)PmxEditItem.Vertex_Weight0;
            if (item == PmxEditItem.Vertex_Weight || (0 <= wd && wd < 12))
            {
                for (int w = 0; w < dst.Weight.Length && w < src.Weight.Length; w++)
                {
                    // For a single-weight item, every other weight is skipped. Vertex_Weight
                    // copies bone and value for every weight up to the shorter array.
                    if (item != PmxEditItem.Vertex_Weight && wd / 3 != w) continue;
                    int part = (item == PmxEditItem.Vertex_Weight) ? 0 : wd % 3;
                    if (part == 0 || part == 1) dst.Weight[w].Bone = src.Weight[w].Bone;
                    if (part == 0 || part == 2) dst.Weight[w].Value = src.Weight[w].Value;
                }
                return;
            }

            switch (item)
            {
                // Deform and the SDEF data are copied together under one item.
                case PmxEditItem.Vertex_DeformType:
                    dst.Deform = src.Deform;
                    dst.SDEF = src.SDEF;
                    break;
                case PmxEditItem.Vertex_EdgeScale:
                    dst.EdgeScale = src.EdgeScale;
                    break;
            }
        }

        /// <summary>
        /// 面の頂点 (num は FaceList 上の先頭位置)
        /// </summary>
        public static void UpdateItem_Face(PmxEditItem item, int v0, int v1, int v2, List<int> faceList, int num)
        {
            // Three slots starting at num must exist. A negative num or a short list leaves
            // faceList unchanged. Only the slot named by item is written, and the other vertex
            // arguments are ignored.
            if (num < 0 || faceList.Count < num + 3) return;
            switch (item)
            {
                case PmxEditItem.Face:
                    faceList[num] = v0;
                    faceList[num + 1] = v1;
                    faceList[num + 2] = v2;
                    break;
                case PmxEditItem.Face_V0: faceList[num] = v0; break;
                case PmxEditItem.Face_V1: faceList[num + 1] = v1; break;
                case PmxEditItem.Face_V2: faceList[num + 2] = v2; break;
            }
        }

        public static void UpdateItem_Material(PmxEditItem item, PmxMaterial src, PmxMaterial dst)
        {
            int c;
            // Diffuse and EdgeColor take four components and Ambient takes three, matching the
            // count given to IsVectorItem.
            if (IsVectorItem(item, PmxEditItem.Material_Diffuse, 4, out c)) { dst.Diffuse = CopyComp(dst.Diffuse, src.Diffuse, c); return; }
            // The fourth Specular component maps to Power rather than to a colour channel. The
            // whole item (c < 0) copies only Specular, so Power changes only through c == 3.
            // Components 0..2 go to CopyComp on the colour.
            if (IsVectorItem(item, PmxEditItem.Material_Specular, 4, out c))
            {
                // 4番目の成分は Power
                if (c < 0) dst.Specular = src.Specular;
                else if (c == 3) dst.Power = src.Power;
                else dst.Specular = CopyComp(dst.Specular, src.Specular, c);
                return;
            }
            if (IsVectorItem(item, PmxEditItem.Material_Ambient, 3, out c)) { dst.Ambient = CopyComp(dst.Ambient, src.Ambient, c); return; }
            if (IsVectorItem(item, PmxEditItem.Material_EdgeColor, 4, out c)) { dst.EdgeColor = CopyComp(dst.EdgeColor, src.EdgeColor, c); return; }

            switch (item)
            {
                case PmxEditItem.Material_Name: dst.Name = src.Name; break;
                case PmxEditItem.Material_NameE: dst.NameE = src.NameE; break;
                // This one item copies both Diffuse and Ambient whole.
                case PmxEditItem.Material_DiffuseAmbient:
                    dst.Diffuse = src.Diffuse;
                    dst.Ambient = src.Ambient;
                    break;
                case PmxEditItem.Material_Flags_DrawBoth: dst.SetFlag(PmxMaterial.MaterialFlags.DrawBoth, src.GetFlag(PmxMaterial.MaterialFlags.DrawBoth)); break;
                case PmxEditItem.Material_Flags_Shadow: dst.SetFlag(PmxMaterial.MaterialFlags.Shadow, src.GetFlag(PmxMaterial.MaterialFlags.Shadow)); break;
                case PmxEditItem.Material_Flags_SelfShadowMap: dst.SetFlag(PmxMaterial.MaterialFlags.SelfShadowMap, src.GetFlag(PmxMaterial.MaterialFlags.SelfShadowMap)); break;
                case PmxEditItem.Material_Flags_SelfShadow: dst.SetFlag(PmxMaterial.MaterialFlags.SelfShadow, src.GetFlag(PmxMaterial.MaterialFlags.SelfShadow)); break;
                case PmxEditItem.Material_Flags_Edge: dst.SetFlag(PmxMaterial.MaterialFlags.Edge, src.GetFlag(PmxMaterial.MaterialFlags.Edge)); break;
                case PmxEditItem.Material_Flags_VertexColor: dst.SetFlag(PmxMaterial.MaterialFlags.VertexColor, src.GetFlag(PmxMaterial.MaterialFlags.VertexColor)); break;
                case PmxEditItem.Material_Flags_ExDraw:
                    // 点描画・線描画は組で一つの選択
                    dst.SetFlag(PmxMaterial.MaterialFlags.PointDraw, src.GetFlag(PmxMaterial.MaterialFlags.PointDraw));
                    dst.SetFlag(PmxMaterial.MaterialFlags.LineDraw, src.GetFlag(PmxMaterial.MaterialFlags.LineDraw));
                    break;
                case PmxEditItem.Material_EdgeSize: dst.EdgeSize = src.EdgeSize; break;
                case PmxEditItem.Material_FaceCount: dst.FaceCount = src.FaceCount; break;
                case PmxEditItem.Material_Tex: dst.Tex = src.Tex; break;
                case PmxEditItem.Material_Sphere: dst.Sphere = src.Sphere; break;
                case PmxEditItem.Material_SphereMode: dst.SphereMode = src.SphereMode; break;
                case PmxEditItem.Material_Toon: dst.Toon = src.Toon; break;
                case PmxEditItem.Material_Memo: dst.Memo = src.Memo; break;
            }
        }

        private static void CopyBoneFlag(PmxBone src, PmxBone dst, PmxBone.BoneFlags f)
        {
            dst.SetFlag(f, src.GetFlag(f));
        }

        public static void UpdateItem_Bone(PmxEditItem item, PmxBone src, PmxBone dst)
        {
            int c;
            if (IsVectorItem(item, PmxEditItem.Bone_Position, 3, out c)) { dst.Position = CopyComp(dst.Position, src.Position, c); return; }
            // The ToBone flag is copied along with To_Offset, whether the whole vector or one
            // component, so dst's flag matches src's for the copied value.
            if (IsVectorItem(item, PmxEditItem.Bone_To_Offset, 3, out c))
            {
                dst.To_Offset = CopyComp(dst.To_Offset, src.To_Offset, c);
                CopyBoneFlag(src, dst, PmxBone.BoneFlags.ToBone);
                return;
            }
            if (IsVectorItem(item, PmxEditItem.Bone_Axis, 3, out c)) { dst.Axis = CopyComp(dst.Axis, src.Axis, c); return; }
            if (IsVectorItem(item, PmxEditItem.Bone_LocalX, 3, out c)) { dst.LocalX = CopyComp(dst.LocalX, src.LocalX, c); return; }
            if (IsVectorItem(item, PmxEditItem.Bone_LocalZ, 3, out c)) { dst.LocalZ = CopyComp(dst.LocalZ, src.LocalZ, c); return; }

            switch (item)
            {
                case PmxEditItem.Bone_Name: dst.Name = src.Name; break;
                case PmxEditItem.Bone_NameE: dst.NameE = src.NameE; break;
                case PmxEditItem.Bone_Flags_ToBone: CopyBoneFlag(src, dst, PmxBone.BoneFlags.ToBone); break;
                case PmxEditItem.Bone_Flags_Rotation: CopyBoneFlag(src, dst, PmxBone.BoneFlags.Rotation); break;
                case PmxEditItem.Bone_Flags_Translation: CopyBoneFlag(src, dst, PmxBone.BoneFlags.Translation); break;
                case PmxEditItem.Bone_Flags_Visible: CopyBoneFlag(src, dst, PmxBone.BoneFlags.Visible); break;
                case PmxEditItem.Bone_Flags_Enable: CopyBoneFlag(src, dst, PmxBone.BoneFlags.Enable); break;
                case PmxEditItem.Bone_Flags_IK: CopyBoneFlag(src, dst, PmxBone.BoneFlags.IK); break;
                case PmxEditItem.Bone_Flags_AppendLocal: CopyBoneFlag(src, dst, PmxBone.BoneFlags.AppendLocal); break;
                case PmxEditItem.Bone_Flags_AppendRotation: CopyBoneFlag(src, dst, PmxBone.BoneFlags.AppendRotation); break;
                case PmxEditItem.Bone_Flags_AppendTranslation: CopyBoneFlag(src, dst, PmxBone.BoneFlags.AppendTranslation); break;
                case PmxEditItem.Bone_Flags_FixAxis: CopyBoneFlag(src, dst, PmxBone.BoneFlags.FixAxis); break;
                case PmxEditItem.Bone_Flags_LocalFrame: CopyBoneFlag(src, dst, PmxBone.BoneFlags.LocalFrame); break;
                case PmxEditItem.Bone_Flags_AfterPhysics: CopyBoneFlag(src, dst, PmxBone.BoneFlags.AfterPhysics); break;
                case PmxEditItem.Bone_Flags_ExtParent: CopyBoneFlag(src, dst, PmxBone.BoneFlags.ExtParent); break;
                case PmxEditItem.Bone_Parent: dst.Parent = src.Parent; break;
                // As with To_Offset, the ToBone flag is copied along with the target bone.
                case PmxEditItem.Bone_To_Bone:
                    dst.To_Bone = src.To_Bone;
                    CopyBoneFlag(src, dst, PmxBone.BoneFlags.ToBone);
                    break;
                case PmxEditItem.Bone_Level: dst.Level = src.Level; break;
                case PmxEditItem.Bone_AppendParent: dst.AppendParent = src.AppendParent; break;
                case PmxEditItem.Bone_AppendRatio: dst.AppendRatio = src.AppendRatio; break;
                case PmxEditItem.Bone_ExtKey: dst.ExtKey = src.ExtKey; break;
                case PmxEditItem.IK_Target: dst.IK.Target = src.IK.Target; break;
                case PmxEditItem.IK_LoopCount: dst.IK.LoopCount = src.IK.LoopCount; break;
                case PmxEditItem.IK_Angle: dst.IK.Angle = src.IK.Angle; break;
            }
        }

        public static void UpdateItem_IKLink(PmxEditItem item, PmxIK.IKLink src, PmxIK.IKLink dst)
        {
            int c;
            // Low and High components copy one bound on one axis. IKLink_X/Y/Z below copy both
            // bounds of one axis.
            if (IsVectorItem(item, PmxEditItem.IKLink_Low, 3, out c)) { dst.Low = CopyComp(dst.Low, src.Low, c); return; }
            if (IsVectorItem(item, PmxEditItem.IKLink_High, 3, out c)) { dst.High = CopyComp(dst.High, src.High, c); return; }
            switch (item)
            {
                case PmxEditItem.IKLink_Bone: dst.Bone = src.Bone; break;
                case PmxEditItem.IKLink_IsLimit: dst.IsLimit = src.IsLimit; break;
                // 軸ごとの制限 (下限と上限の組)
                case PmxEditItem.IKLink_X: dst.Low.X = src.Low.X; dst.High.X = src.High.X; break;
                case PmxEditItem.IKLink_Y: dst.Low.Y = src.Low.Y; dst.High.Y = src.High.Y; break;
                case PmxEditItem.IKLink_Z: dst.Low.Z = src.Low.Z; dst.High.Z = src.High.Z; break;
            }
        }

        public static void UpdateItem_Morph(PmxEditItem item, PmxMorph src, PmxMorph dst)
        {
            // Only the name items and Panel are copied. Other items do nothing.
            switch (item)
            {
                case PmxEditItem.Morph_Name: dst.Name = src.Name; break;
                case PmxEditItem.Morph_NameE: dst.NameE = src.NameE; break;
                case PmxEditItem.Morph_Panel: dst.Panel = src.Panel; break;
            }
        }

        public static void UpdateItem_BaseMorph(PmxEditItem item, PmxBaseMorph src, PmxBaseMorph dst)
        {
            // Only BaseIndex is handled, so any other item leaves dst unchanged.
            if (item == PmxEditItem.BaseMorph_BaseIndex)
                dst.BaseIndex = src.BaseIndex;
        }

        public static void UpdateItem_MorphOffset(PmxEditItem item, PmxMorph.OffsetKind kind, PmxBaseMorph src, PmxBaseMorph dst)
        {
            int c;
            // src and dst must be the same morph class. Mixed types fall through every branch and
            // nothing is copied.
            if (src is PmxVertexMorph && dst is PmxVertexMorph)
            {
                var s = (PmxVertexMorph)src; var d = (PmxVertexMorph)dst;
                if (IsVectorItem(item, PmxEditItem.VertexMorph_Offset, 3, out c)) d.Offset = CopyComp(d.Offset, s.Offset, c);
                else if (item == PmxEditItem.VertexMorph_Index) d.BaseIndex = s.BaseIndex;
            }
            else if (src is PmxUVMorph && dst is PmxUVMorph)
            {
                var s = (PmxUVMorph)src; var d = (PmxUVMorph)dst;
                if (IsVectorItem(item, PmxEditItem.UVMorph_Offset, 4, out c)) d.Offset = CopyComp(d.Offset, s.Offset, c);
                else if (item == PmxEditItem.UVMorph_Index) d.BaseIndex = s.BaseIndex;
            }
            else if (src is PmxBoneMorph && dst is PmxBoneMorph)
            {
                var s = (PmxBoneMorph)src; var d = (PmxBoneMorph)dst;
                if (IsVectorItem(item, PmxEditItem.BoneMorph_Translation, 3, out c)) d.Translation = CopyComp(d.Translation, s.Translation, c);
                else if (IsVectorItem(item, PmxEditItem.BoneMorph_Rotaion, 3, out c))
                {
                    // The whole item copies the rotation value directly. A single component goes
                    // through angles in degrees instead: dst's rotation is converted, one angle is
                    // replaced from src, and the rotation is rebuilt from all three angles.
                    if (c < 0) d.Rotaion = s.Rotaion;
                    else
                    {
                        // 回転は角度(度)の成分で写す
                        var sd = new PEPlugin.SDX.Q(s.Rotaion).ToDeg();
                        var dd = new PEPlugin.SDX.Q(d.Rotaion).ToDeg();
                        switch (c)
                        {
                            case 0: dd.X = sd.X; break;
                            case 1: dd.Y = sd.Y; break;
                            default: dd.Z = sd.Z; break;
                        }
                        d.Rotaion = new PEPlugin.SDX.Q(dd);
                    }
                }
                else if (item == PmxEditItem.BoneMorph_Index) d.BaseIndex = s.BaseIndex;
            }
            else if (src is PmxImpulseMorph && dst is PmxImpulseMorph)
            {
                // The Translation items map to Velocity and the Rotaion items map to Torque.
                var s = (PmxImpulseMorph)src; var d = (PmxImpulseMorph)dst;
                if (IsVectorItem(item, PmxEditItem.ImpulseMorph_Translation, 3, out c)) d.Velocity = CopyComp(d.Velocity, s.Velocity, c);
                else if (IsVectorItem(item, PmxEditItem.ImpulseMorph_Rotaion, 3, out c)) d.Torque = CopyComp(d.Torque, s.Torque, c);
                else if (item == PmxEditItem.ImpulseMorph_Local) d.Local = s.Local;
                else if (item == PmxEditItem.ImpulseMorph_Index) d.BaseIndex = s.BaseIndex;
            }
            else if (src is PmxGroupMorph && dst is PmxGroupMorph)
            {
                var s = (PmxGroupMorph)src; var d = (PmxGroupMorph)dst;
                if (item == PmxEditItem.GroupMorph_Ratio) d.Ratio = s.Ratio;
                else if (item == PmxEditItem.GroupMorph_Index) d.BaseIndex = s.BaseIndex;
            }
            else if (src is PmxMaterialMorph && dst is PmxMaterialMorph)
            {
                var s = (PmxMaterialMorph)src; var d = (PmxMaterialMorph)dst;
                // Data is edited through the local dd and written back once at the end. The
                // write-back runs for every item, including Op and Index, which leave dd
                // unchanged. If Data is a value type, the edits would be lost without it.
                var sd = s.Data;
                var dd = d.Data;
                if (IsVectorItem(item, PmxEditItem.MaterialMorph_Diffuse, 4, out c)) dd.Diffuse = CopyComp(dd.Diffuse, sd.Diffuse, c);
                else if (IsVectorItem(item, PmxEditItem.MaterialMorph_Specular, 4, out c))
                {
                    // Unlike UpdateItem_Material, the whole Specular item here copies Specular and
                    // Power together.
                    if (c < 0) { dd.Specular = sd.Specular; dd.Power = sd.Power; }
                    else if (c == 3) dd.Power = sd.Power;
                    else dd.Specular = CopyComp(dd.Specular, sd.Specular, c);
                }
                else if (IsVectorItem(item, PmxEditItem.MaterialMorph_Ambient, 3, out c)) dd.Ambient = CopyComp(dd.Ambient, sd.Ambient, c);
                else if (IsVectorItem(item, PmxEditItem.MaterialMorph_EdgeColor, 4, out c)) dd.EdgeColor = CopyComp(dd.EdgeColor, sd.EdgeColor, c);
                else if (IsVectorItem(item, PmxEditItem.MaterialMorph_Tex, 4, out c)) dd.Tex = CopyComp(dd.Tex, sd.Tex, c);
                else if (IsVectorItem(item, PmxEditItem.MaterialMorph_Sphere, 4, out c)) dd.Sphere = CopyComp(dd.Sphere, sd.Sphere, c);
                else if (IsVectorItem(item, PmxEditItem.MaterialMorph_Toon, 4, out c)) dd.Toon = CopyComp(dd.Toon, sd.Toon, c);
                else if (item == PmxEditItem.MaterialMorph_EdgeSize) dd.EdgeSize = sd.EdgeSize;
                else if (item == PmxEditItem.MaterialMorph_Op) d.Op = s.Op;
                else if (item == PmxEditItem.MaterialMorph_Index) d.BaseIndex = s.BaseIndex;
                d.Data = dd;
            }
        }

        /// <summary>
        /// Only the two name items are copied.
        /// </summary>
        public static void UpdateItem_Node(PmxEditItem item, PmxNode src, PmxNode dst)
        {
            switch (item)
            {
                case PmxEditItem.Node_Name: dst.Name = src.Name; break;
                case PmxEditItem.Node_NameE: dst.NameE = src.NameE; break;
            }
        }

        public static void UpdateItem_Body(PmxEditItem item, PmxBody src, PmxBody dst)
        {
            int c;
            // Each vector check returns on a match, so the switch below sees only scalar items.
            if (IsVectorItem(item, PmxEditItem.Body_BoxSize, 3, out c)) { dst.BoxSize = CopyComp(dst.BoxSize, src.BoxSize, c); return; }
            if (IsVectorItem(item, PmxEditItem.Body_Position, 3, out c)) { dst.Position = CopyComp(dst.Position, src.Position, c); return; }
            if (IsVectorItem(item, PmxEditItem.Body_Rotation, 3, out c)) { dst.Rotation = CopyComp(dst.Rotation, src.Rotation, c); return; }
            // The component number from IsVectorItem is not used here, because CopyPassGroup works
            // out the offset from item itself.
            if (IsVectorItem(item, PmxEditItem.Body_PassGroup, PmxBodyPassGroup.GroupCount, out c)) { CopyPassGroup(item, PmxEditItem.Body_PassGroup, src.PassGroup, dst.PassGroup); return; }

            switch (item)
            {
                case PmxEditItem.Body_Name: dst.Name = src.Name; break;
                case PmxEditItem.Body_NameE: dst.NameE = src.NameE; break;
                case PmxEditItem.Body_Mode: dst.Mode = src.Mode; break;
                case PmxEditItem.Body_Bone: dst.Bone = src.Bone; break;
                case PmxEditItem.Body_Group: dst.Group = src.Group; break;
                case PmxEditItem.Body_BoxType: dst.BoxType = src.BoxType; break;
                case PmxEditItem.Body_Mass: dst.Mass = src.Mass; break;
                case PmxEditItem.Body_PositionDamping: dst.PositionDamping = src.PositionDamping; break;
                case PmxEditItem.Body_RotationDamping: dst.RotationDamping = src.RotationDamping; break;
                case PmxEditItem.Body_Restitution: dst.Restitution = src.Restitution; break;
                case PmxEditItem.Body_Friction: dst.Friction = src.Friction; break;
            }
        }

        public static void UpdateItem_Joint(PmxEditItem item, PmxJoint src, PmxJoint dst)
        {
            int c;
            // Each vector check returns on a match. Joint_Limit_*X/Y/Z below copy low and high
            // together for one axis. The Low/High items above copy one bound only.
            if (IsVectorItem(item, PmxEditItem.Joint_Position, 3, out c)) { dst.Position = CopyComp(dst.Position, src.Position, c); return; }
            if (IsVectorItem(item, PmxEditItem.Joint_Rotation, 3, out c)) { dst.Rotation = CopyComp(dst.Rotation, src.Rotation, c); return; }
            if (IsVectorItem(item, PmxEditItem.Joint_Limit_MoveLow, 3, out c)) { dst.Limit_MoveLow = CopyComp(dst.Limit_MoveLow, src.Limit_MoveLow, c); return; }
            if (IsVectorItem(item, PmxEditItem.Joint_Limit_MoveHigh, 3, out c)) { dst.Limit_MoveHigh = CopyComp(dst.Limit_MoveHigh, src.Limit_MoveHigh, c); return; }
            if (IsVectorItem(item, PmxEditItem.Joint_Limit_AngleLow, 3, out c)) { dst.Limit_AngleLow = CopyComp(dst.Limit_AngleLow, src.Limit_AngleLow, c); return; }
            if (IsVectorItem(item, PmxEditItem.Joint_Limit_AngleHigh, 3, out c)) { dst.Limit_AngleHigh = CopyComp(dst.Limit_AngleHigh, src.Limit_AngleHigh, c); return; }
            if (IsVectorItem(item, PmxEditItem.Joint_SpConst_Move, 3, out c)) { dst.SpConst_Move = CopyComp(dst.SpConst_Move, src.SpConst_Move, c); return; }
            if (IsVectorItem(item, PmxEditItem.Joint_SpConst_Rotate, 3, out c)) { dst.SpConst_Rotate = CopyComp(dst.SpConst_Rotate, src.SpConst_Rotate, c); return; }

            switch (item)
            {
                case PmxEditItem.Joint_Name: dst.Name = src.Name; break;
                case PmxEditItem.Joint_NameE: dst.NameE = src.NameE; break;
                case PmxEditItem.Joint_Kind: dst.Kind = src.Kind; break;
                case PmxEditItem.Joint_BodyA: dst.BodyA = src.BodyA; break;
                case PmxEditItem.Joint_BodyB: dst.BodyB = src.BodyB; break;
                // 軸ごとの制限 (下限と上限の組)
                case PmxEditItem.Joint_Limit_MoveX: dst.Limit_MoveLow.X = src.Limit_MoveLow.X; dst.Limit_MoveHigh.X = src.Limit_MoveHigh.X; break;
                case PmxEditItem.Joint_Limit_MoveY: dst.Limit_MoveLow.Y = src.Limit_MoveLow.Y; dst.Limit_MoveHigh.Y = src.Limit_MoveHigh.Y; break;
                case PmxEditItem.Joint_Limit_MoveZ: dst.Limit_MoveLow.Z = src.Limit_MoveLow.Z; dst.Limit_MoveHigh.Z = src.Limit_MoveHigh.Z; break;
                case PmxEditItem.Joint_Limit_AngleX: dst.Limit_AngleLow.X = src.Limit_AngleLow.X; dst.Limit_AngleHigh.X = src.Limit_AngleHigh.X; break;
                case PmxEditItem.Joint_Limit_AngleY: dst.Limit_AngleLow.Y = src.Limit_AngleLow.Y; dst.Limit_AngleHigh.Y = src.Limit_AngleHigh.Y; break;
                case PmxEditItem.Joint_Limit_AngleZ: dst.Limit_AngleLow.Z = src.Limit_AngleLow.Z; dst.Limit_AngleHigh.Z = src.Limit_AngleHigh.Z; break;
            }
        }

        public static void UpdateItem_SoftBody(PmxEditItem item, PmxSoftBody src, PmxSoftBody dst)
        {
            int c;
            // As in UpdateItem_Body, the pass-group offset is worked out inside CopyPassGroup.
            if (IsVectorItem(item, PmxEditItem.SoftBody_PassGroup, PmxBodyPassGroup.GroupCount, out c)) { CopyPassGroup(item, PmxEditItem.SoftBody_PassGroup, src.PassGroup, dst.PassGroup); return; }

            var s = src.Config;
            var d = dst.Config;
            switch (item)
            {
                case PmxEditItem.SoftBody_Name: dst.Name = src.Name; break;
                case PmxEditItem.SoftBody_NameE: dst.NameE = src.NameE; break;
                case PmxEditItem.SoftBody_Shape: dst.Shape = src.Shape; break;
                case PmxEditItem.SoftBody_Material: dst.Material = src.Material; break;
                case PmxEditItem.SoftBody_TotalMass: dst.TotalMass = src.TotalMass; break;
                case PmxEditItem.SoftBody_Margin: dst.Margin = src.Margin; break;
                case PmxEditItem.SoftBody_Group: dst.Group = src.Group; break;
                case PmxEditItem.SoftBody_IsGenerateBendingLinks: dst.IsGenerateBendingLinks = src.IsGenerateBendingLinks; break;
                case PmxEditItem.SoftBody_IsGenerateClusters: dst.IsGenerateClusters = src.IsGenerateClusters; break;
                case PmxEditItem.SoftBody_IsRandomizeConstraints: dst.IsRandomizeConstraints = src.IsRandomizeConstraints; break;
                case PmxEditItem.SoftBody_BendingLinkDistance: dst.BendingLinkDistance = src.BendingLinkDistance; break;
                case PmxEditItem.SoftBody_ClusterCount: dst.ClusterCount = src.ClusterCount; break;
                case PmxEditItem.SoftBody_Config_Aero: d.AeroModel = s.AeroModel; break;
                case PmxEditItem.SoftBody_Config_VCF: d.VCF = s.VCF; break;
                case PmxEditItem.SoftBody_Config_DP: d.DP = s.DP; break;
                case PmxEditItem.SoftBody_Config_DG: d.DG = s.DG; break;
                case PmxEditItem.SoftBody_Config_LF: d.LF = s.LF; break;
                case PmxEditItem.SoftBody_Config_PR: d.PR = s.PR; break;
                case PmxEditItem.SoftBody_Config_VC: d.VC = s.VC; break;
                case PmxEditItem.SoftBody_Config_DF: d.DF = s.DF; break;
                case PmxEditItem.SoftBody_Config_MT: d.MT = s.MT; break;
                case PmxEditItem.SoftBody_Config_CHR: d.CHR = s.CHR; break;
                case PmxEditItem.SoftBody_Config_KHR: d.KHR = s.KHR; break;
                case PmxEditItem.SoftBody_Config_SHR: d.SHR = s.SHR; break;
                case PmxEditItem.SoftBody_Config_AHR: d.AHR = s.AHR; break;
                case PmxEditItem.SoftBody_Config_SRHR_CL: d.SRHR_CL = s.SRHR_CL; break;
                case PmxEditItem.SoftBody_Config_SKHR_CL: d.SKHR_CL = s.SKHR_CL; break;
                case PmxEditItem.SoftBody_Config_SSHR_CL: d.SSHR_CL = s.SSHR_CL; break;
                case PmxEditItem.SoftBody_Config_SR_SPLT_CL: d.SR_SPLT_CL = s.SR_SPLT_CL; break;
                case PmxEditItem.SoftBody_Config_SK_SPLT_CL: d.SK_SPLT_CL = s.SK_SPLT_CL; break;
                case PmxEditItem.SoftBody_Config_SS_SPLT_CL: d.SS_SPLT_CL = s.SS_SPLT_CL; break;
                case PmxEditItem.SoftBody_Config_V_IT: d.V_IT = s.V_IT; break;
                case PmxEditItem.SoftBody_Config_P_IT: d.P_IT = s.P_IT; break;
                case PmxEditItem.SoftBody_Config_D_IT: d.D_IT = s.D_IT; break;
                case PmxEditItem.SoftBody_Config_C_IT: d.C_IT = s.C_IT; break;
                case PmxEditItem.SoftBody_MaterialConfig_LST: dst.MaterialConfig.LST = src.MaterialConfig.LST; break;
                case PmxEditItem.SoftBody_MaterialConfig_AST: dst.MaterialConfig.AST = src.MaterialConfig.AST; break;
                case PmxEditItem.SoftBody_MaterialConfig_VST: dst.MaterialConfig.VST = src.MaterialConfig.VST; break;
            }
        }
    }
}
