using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using SlimDX;

using PEPlugin.SDX;
using PmxLib;
using PmxEditor;

namespace PmxViewForm
{
#if (!_DEBUG)
    internal partial class PmxSkeletonView : Form
    {
        /// <summary>
        /// Anchorを削除
        /// </summary>
        /// <param name="ax"></param>
        private void RemoveAnchor(int ax)
        {
            if (PmxDraw == null || Pmx.Skeleton == null)
                return;

            var acList = Pmx.Skeleton.AnchorManager.AnchorList;
            if (!acList.InRange(ax))
                return;

            int bx = Pmx.Skeleton.AnchorManager.AnchorList[ax].Bone;
            var ac = acList[ax];
            UndoManager.SetUndo(LegacyUndoType.Anchor_Insert, -1);

            int ix_m;
            Anchor ac_m = Pmx.Skeleton.AnchorManager.GetMirrorAnchor(ac, out ix_m);

            var childs = Pmx.Skeleton.AnchorManager.GetChildAnchorIndices(ax);

            Pmx.EditWithRefIndex(pmx =>
            {
                List<int> removeList = new List<int>();

                removeList.Add(ax);
                if (ac.IsMirror && ac_m != null)
                    ac_m.MirrorAnchor = -1;
                else if (Pmx.Skeleton.AnchorManager.ContainsMirrorAnchor(ac))
                {
                    removeList.Add(ix_m);
                    var childs_ = Pmx.Skeleton.AnchorManager.GetChildAnchorIndices(ix_m);
                    if (childs_ != null && childs_.Length > 0)
                        removeList.AddRange(childs_);
                }
                if (childs != null && childs.Length > 0)
                    removeList.AddRange(childs);

                removeList.Sort();
                for (int i = removeList.Count - 1; i >= 0; i--)
                    acList.RemoveAt(removeList[i]);
            }, PmxObjectIndexManager.ObjectType.Anchor_Index);
            PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });

            UpdateAnchorList();

            if (0.InRange(m_rootNode.Nodes.Count - 1, bx))
            {
                tvBoneAnchor.SelectedNode = m_rootNode.Nodes[bx];
            }
        }

        /// <summary>
        /// Anchor を削除（複数の anchor index)
        /// </summary>
        /// <param name="axs"></param>
        public void RemoveAnchors(int[] axs, bool updateList=true)
        {
            if (PmxDraw == null || Pmx.Skeleton == null)
                return;

            if (axs == null || axs.Length <= 0)
                return;
            var mgr = Pmx.Skeleton.AnchorManager;

            Dictionary<int, int> axSet = new Dictionary<int, int>(axs.Length);
            for(int i=0; i < axs.Length; i++)
                axSet.Add(axs[i], 0);

            // 子アンカーも削除対象に追加
            Dictionary<int, int> cAxSet = new Dictionary<int, int>();
            foreach(var ax in axSet.Keys)
            {
                var anchor = mgr.AnchorList.SafeGet(ax);
                if (anchor == null)
                    continue;

                int[] cAxs = null;

                // 子anchor
                cAxs = Pmx.Skeleton.AnchorManager.GetChildAnchorIndices(ax);
                for (int i2 = 0; i2 < cAxs.Length; i2++)
                {
                    if (!cAxSet.ContainsKey(cAxs[i2]))
                        cAxSet.Add(cAxs[i2], 0);
                }

                if (!anchor.IsMirror)
                {
                    int ix;
                    var m_anchor = Pmx.Skeleton.AnchorManager.GetMirrorAnchor(anchor, out ix);

                    if (m_anchor != null)
                    {
                        if (!cAxSet.ContainsKey(ix))
                            cAxSet.Add(ix, 0);

                        cAxs = Pmx.Skeleton.AnchorManager.GetChildAnchorIndices(ix);
                        for (int i2 = 0; i2 < cAxs.Length; i2++)
                        {
                            if (!cAxSet.ContainsKey(cAxs[i2]))
                                cAxSet.Add(cAxs[i2], 0);
                        }
                    }
                }
            }
            foreach (var cAx in cAxSet.Keys)
            {
                if (!axSet.ContainsKey(cAx))
                    axSet.Add(cAx, 0);
            }

            List<int> axList = new List<int>(axSet.Keys);
            axList.Sort((x, y) => y - x);

            Pmx.EditWithRefIndex(pmx =>
            {
                for (int i = 0; i < axList.Count; i++)
                {
                    int ax = axList[i];
                    var anchor = mgr.AnchorList.SafeGet(ax);
                    if (anchor == null)
                        continue;

                    if (anchor.IsMirror && anchor.RefMirrorAnchor != null)
                    {
                        anchor.RefMirrorAnchor.RefMirrorAnchor = null;
                        anchor.RefMirrorAnchor.MirrorAnchor = -1;
                    }
                    Pmx.Skeleton.AnchorManager.AnchorList.RemoveAt(ax);
                }
            }, PmxObjectIndexManager.ObjectType.Anchor_Index);

            PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });

            if(updateList)
                UpdateAnchorList();
        }

        /// <summary>
        /// Anchor を追加（子アンカー）
        /// </summary>
        /// <param name="px"></param>
        /// <param name="ac"></param>
        private void AddChildAnchor(int px, Anchor ac)
        {
            if (PmxDraw == null || Pmx.Skeleton == null)
                return;

            UndoManager.SetUndo(LegacyUndoType.Anchor_Insert, -1);

            int b = ac.ParentAnchor;        // editWith による変換を避けるため、表示上の parent index を確保する

            Pmx.EditWithRefIndex(pmx =>
            {
                pmx.Skeleton.AnchorManager.AnchorList.Insert(px + 1, ac);
            }, PmxObjectIndexManager.ObjectType.Anchor_Index);

            ac.ParentAnchor = b;

            PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });

            UpdateAnchorList();

            if (m_acToNodeTable.ContainsKey(px + 1))
                tvBoneAnchor.SelectedNode = m_acToNodeTable[px + 1];
        }

        /// <summary>
        /// ノード選択時の active node に対応するボーンインデックスを返す。
        /// anchornode 選択時は所属するボーンのインデックスを返す。
        /// </summary>
        /// <returns></returns>
        private int GetBoneIndexFromActiveNode()
        {
            int ix;
            var ac = GetNodeSelectedAnchor(out ix);

            if (ac == null)
            {
                var node = tvBoneAnchor.SelectedNode;
                if (node != null)
                {
                    if (m_nodeToBoneTable.ContainsKey(node))
                        return m_nodeToBoneTable[node];
                }
            }
            else
            {
                return ac.Bone;
            }

            return -1;
        }

        /// <summary>
        /// anchor のパラメータをセットする。
        /// anchor にボーンインデックスを約束附け、干渉体サイズを設定する。
        /// </summary>
        /// <param name="ac"></param>
        /// <param name="shape"></param>
        /// <param name="bx"></param>
        /// <param name="boneName"></param>
        /// <returns></returns>
        bool SetAnchorPara(Anchor ac, AnchorShape shape, int bx, string boneName, bool sizeZero=false)
        {
            if (!Pmx.BoneList.InRange(bx))
                return false;

            ac.Name = CE.GetNewAnchorNameFromBone(Pmx.Skeleton.AnchorManager.AnchorList, boneName);

            ac.Bone = bx;
            ac.WeightMode = PmxVertex.DeformType.BDEF2;

            var bone = Pmx.BoneList[bx];
            Vector3 p1 = bone.Position;
            Vector3 p2 = p1;    // 初期値設定でボーン先頭と後尾は基本的に同じ場所とする
            float r = 1f;

            // ボーン軸ベクトルを求める
            Vector3 axis = CE.GetBoneToAxisWithTwist(Pmx.BoneList, bx);

            if (axis != Vector3.Zero)
            {
                Vector3 ofs = axis * 0.1f;
                p2 += axis;
                // offsetで初期値をずらす
                p1 -= ofs;
                p2 += ofs;

                axis *= 1.2f;
                r = axis.Length() * 0.25f;
            }
            else
            {
                if (!sizeZero)
                    return false;

                axis = Vector3.UnitY;
            }

            Vector3[] pos_s = null;

            switch (shape)
            {
                case AnchorShape.Cube:
                    var cube_ac = ac as CubeAnchor;
                    if (cube_ac != null)
                    {
                        pos_s = CubeAnchor.GetPosFromAxis(axis, p1, r);
                        cube_ac.SetRegion(pos_s, null, true);
                    }
                    break;

                case AnchorShape.Sphere:
                    var sph_ac = ac as SphereAnchor;
                    if (sph_ac != null)
                    {
                        pos_s = new Vector3[2];
                        pos_s[0] = (p1 + p2) * 0.5f;
                        pos_s[1] = pos_s[0];
                        sph_ac.SetRegion(pos_s);
                        sph_ac.SetR(axis.Length() * 0.5f);
                    }
                    break;

                case AnchorShape.Cylinder:
                    var cyl_ac = ac as CylinderAnchor;
                    if (cyl_ac != null)
                    {
                        pos_s = new Vector3[3];
                        pos_s[0] = p1;
                        pos_s[1] = p2;
                        pos_s[2] = pos_s[1];
                        cyl_ac.SetRegion(pos_s);
                        cyl_ac.SetR(r);
                    }
                    break;

                case AnchorShape.Capsule:
                    var cap_ac = ac as CapsuleAnchor;
                    if (cap_ac != null)
                    {
                        pos_s = new Vector3[3];
                        pos_s[0] = p1;
                        pos_s[1] = p2;
                        pos_s[2] = pos_s[1];
                        cap_ac.SetRegion(pos_s);
                        cap_ac.SetR(r);
                    }
                    break;
            }

            var rand = PEPlugin.SDX.V3.Rand(0, 1);
            ac.Color = new Color4(rand.X, rand.Y, rand.Z);

            PmxDraw.Option_Anchor.SetDefaultLineColor(ac);

            return true;
        }

        /// <summary>
        /// Anchor(Shape指定)を追加 click event
        /// </summary>
        EventHandler Event_AddAnchor_Click(AnchorShape shape)
        {
            return (sender, e) =>
            {
                try
                {
                    if (PmxDraw == null || Pmx.Skeleton == null)
                        return;

                    int bx = GetBoneIndexFromActiveNode();
                    if (!Pmx.BoneList.InRange(bx))
                        return;

                    Anchor ac = null;

                    switch (shape)
                    {
                        case AnchorShape.Cube:
                            ac = new CubeAnchor(Pmx);
                            break;

                        case AnchorShape.Sphere:
                            ac = new SphereAnchor(Pmx);
                            break;

                        case AnchorShape.Cylinder:
                            ac = new CylinderAnchor(Pmx);
                            break;

                        case AnchorShape.Capsule:
                            ac = new CapsuleAnchor(Pmx);
                            break;
                    }
                    if (ac == null)
                        return;

                    if (SetAnchorPara(ac, shape, bx, Pmx.BoneList[bx].Name, true))
                        AddAnchor(new Anchor[] { ac });
                }
                catch (Exception)
                {
                }
            };
        }

        /// <summary>
        /// 複製したアンカーを追加 click event
        /// </summary>
        /// <returns></returns>
        private void Event_DupliAnchor_Click(object sender, EventArgs e)
        {
            try
            {
                if (PmxDraw == null || Pmx.Skeleton == null)
                    return;

                int ix;
                var ac = GetNodeSelectedAnchor(out ix);
                if (ac == null)
                    return;

                int ix_m;

                if (ac.IsMirror)
                {
                    MessageBox.Show("无法复制镜像锚点.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // ミラー側
                bool mirror = false;
                Anchor ac_m = Pmx.Skeleton.AnchorManager.GetMirrorAnchor(ac, out ix_m);
                if (ac_m != null && MessageBox.Show("镜像侧也要复制吗？", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    mirror = true;

                Anchor dupli = (Anchor)((ICloneable)ac).Clone();
                dupli.Name += "+";

                Anchor dupli_m = null;
                if (mirror)
                {
                    dupli_m = (Anchor)((ICloneable)ac_m).Clone();
                    dupli_m.Name += "+";
                }

                UndoManager.SetUndo(LegacyUndoType.Anchor_Insert, -1);

                Pmx.EditWithRefIndex(pmx =>
                {
                    if (!mirror)
                    {
                        if (Pmx.Skeleton.AnchorManager.IsChildAnchor(dupli))
                            dupli.RefParentAnchor = Pmx.Skeleton.AnchorManager.AnchorList.SafeGet(dupli.ParentAnchor);

                        Pmx.Skeleton.AnchorManager.AnchorList.Insert(ix + 1, dupli);
                    }
                    else
                    {
                        dupli.RefMirrorAnchor = dupli_m;
                        dupli_m.RefMirrorAnchor = dupli;

                        if (ix < ix_m)
                        {
                            Pmx.Skeleton.AnchorManager.AnchorList.Insert(ix_m + 1, dupli_m);
                            Pmx.Skeleton.AnchorManager.AnchorList.Insert(ix + 1, dupli);
                        }
                        else
                        {
                            Pmx.Skeleton.AnchorManager.AnchorList.Insert(ix + 1, dupli);
                            Pmx.Skeleton.AnchorManager.AnchorList.Insert(ix_m + 1, dupli_m);
                        }
                    }
                }, PmxObjectIndexManager.ObjectType.Anchor_Index);

                PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });

                UpdateAnchorList();

                if (m_acToNodeTable.ContainsKey(ix + 1))
                    tvBoneAnchor.SelectedNode = m_acToNodeTable[ix + 1];
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Remove アンカー click event
        /// </summary>
        /// <returns></returns>
        private void Event_RemoveAnchor_Click(object sender, EventArgs e)
        {
            try
            {
                int ix;
                var ac = GetNodeSelectedAnchor(out ix);
                if (ac == null)
                    return;

                RemoveAnchor(ix);
            }
            catch (Exception)
            {
            }
        }

        private void ChangeAnchorShape(Anchor ac, int ax, AnchorShape shape, Vector3[] pos)
        {
            if (ac == null || pos == null)
                return;

            Anchor dupli = null;
            int ix_m;
            Anchor ac_m = Pmx.Skeleton.AnchorManager.GetMirrorAnchor(ac, out ix_m);
            Anchor dupli_m = null;

            switch (shape)
            {
                case AnchorShape.Cube:
                    dupli = new CubeAnchor(ac.Pmx);
                    if (ac_m != null)
                        dupli_m = new CubeAnchor(ac.Pmx);
                    break;

                case AnchorShape.Sphere:
                    dupli = new SphereAnchor(ac.Pmx);
                    if (ac_m != null)
                        dupli_m = new SphereAnchor(ac.Pmx);
                    break;

                case AnchorShape.Cylinder:
                    dupli = new CylinderAnchor(ac.Pmx);
                    if (ac_m != null)
                        dupli_m = new CylinderAnchor(ac.Pmx);
                    break;

                case AnchorShape.Capsule:
                    dupli = new CapsuleAnchor(ac.Pmx);
                    if (ac_m != null)
                        dupli_m = new CapsuleAnchor(ac.Pmx);
                    break;
            }
            if (dupli == null)
                return;

            UndoManager.SetUndo((ac_m == null ?
                LegacyUndoType.Anchor_Data : LegacyUndoType.AnchorWithMirror_Data),
                ax);

            dupli.FromAnchor(ac);
            dupli.SetRegion(pos);
            if (ac_m != null)
            {
                dupli_m.FromAnchor(ac_m);

                Vector3[] mpos = pos.CloneArray_ValueType();
                for (int i = 0; i < mpos.Length; i++)
                    mpos[i].X = -mpos[i].X;

                dupli_m.SetRegion(mpos);
            }

            Pmx.Skeleton.AnchorManager.AnchorList.RemoveAt(ax);
            Pmx.Skeleton.AnchorManager.AnchorList.Insert(ax, dupli);
            if (ac_m != null)
            {
                Pmx.Skeleton.AnchorManager.AnchorList.RemoveAt(ix_m);
                Pmx.Skeleton.AnchorManager.AnchorList.Insert(ix_m, dupli_m);
            }

            PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });

            UpdateAnchorList();

            if (m_acToNodeTable.ContainsKey(ax))
                tvBoneAnchor.SelectedNode = m_acToNodeTable[ax];
        }

        private Vector3[] PosToShape_Cube(Anchor ac)
        {
            Vector3[] pos = null;

            float r = 0;
            if (ac is IRAnchor)
                r = (ac as IRAnchor).R;

            switch (ac.Shape)
            {
                case AnchorShape.None:
                case AnchorShape.Cube:
                    return null;

                case AnchorShape.Sphere:
                    pos = CubeAnchor.GetPosFromAxis(Vector3.UnitY * r * 2,
                        ac.Position[0] - Vector3.UnitY * r, r);
                    break;

                case AnchorShape.Cylinder:
                case AnchorShape.Capsule:
                    pos = CubeAnchor.GetPosFromAxis(ac.Position[1] - ac.Position[0],
                        ac.Position[0], r);
                    break;
            }

            return pos;
        }

        /// <summary>
        /// 立方体への変更click event
        /// </summary>
        /// <returns></returns>
        private void Event_ChangeAnchorShape_Cube(object sender, EventArgs e)
        {
            try
            {
                if (PmxDraw == null || Pmx.Skeleton == null)
                    return;

                int ix;
                var ac = GetNodeSelectedAnchor(out ix);
                if (ac == null)
                    return;

                if (ac.Shape == AnchorShape.Cube)
                    return;

                var pos = PosToShape_Cube(ac);

                if (pos != null)
                    ChangeAnchorShape(ac, ix, AnchorShape.Cube, pos);
            }
            catch (Exception)
            {
            }
        }

        private Vector3[] PosToShape_Sphere(Anchor ac)
        {
            Vector3[] pos = null;
            float r = 0;
            if (ac is IRAnchor)
                r = (ac as IRAnchor).R;

            switch (ac.Shape)
            {
                case AnchorShape.None:
                case AnchorShape.Sphere:
                    return null;

                case AnchorShape.Cube:
                    V3 cmax = new V3(float.MinValue, float.MinValue, float.MinValue);
                    V3 cmin = new V3(float.MaxValue, float.MaxValue, float.MaxValue);
                    for (int i = 0; i < ac.Position.Length; i++)
                    {
                        cmax = V3.Max(cmax, ac.Position[i]);
                        cmin = V3.Min(cmin, ac.Position[i]);
                    }

                    float max_size = float.MinValue;
                    max_size = Math.Max(max_size, Math.Abs(cmax.X - cmin.X));
                    max_size = Math.Max(max_size, Math.Abs(cmax.Y - cmin.Y));
                    max_size = Math.Max(max_size, Math.Abs(cmax.Z - cmin.Z));

                    pos = new Vector3[2];
                    pos[0] = 0.5f * (cmax + cmin);
                    pos[1] = pos[0] + Vector3.UnitY * max_size * 0.5f;
                    break;

                case AnchorShape.Cylinder:
                    pos = new Vector3[2];
                    pos[0] = 0.5f * (ac.Position[0] + ac.Position[1]);
                    pos[1] = ac.Position[1];
                    break;

                case AnchorShape.Capsule:
                    pos = new Vector3[2];
                    pos[0] = 0.5f * (ac.Position[0] + ac.Position[1]);
                    var v = ac.Position[0] - ac.Position[1];
                    var v2 = v;
                    v2.Normalize();
                    pos[1] = pos[0] + 0.5f * v + r * v2;
                    break;
            }

            return pos;
        }

        /// <summary>
        /// 球体への変更click event
        /// </summary>
        /// <returns></returns>
        private void Event_ChangeAnchorShape_Sphere(object sender, EventArgs e)
        {
            try
            {
                if (PmxDraw == null || Pmx.Skeleton == null)
                    return;

                int ix;
                var ac = GetNodeSelectedAnchor(out ix);
                if (ac == null)
                    return;

                if (ac.Shape == AnchorShape.Sphere)
                    return;

                var pos = PosToShape_Sphere(ac);

                if (pos != null)
                    ChangeAnchorShape(ac, ix, AnchorShape.Sphere, pos);
            }
            catch (Exception)
            {
            }
        }


        private Vector3[] PosToShape_CylinderCapsule(Anchor ac)
        {
            Vector3[] pos = null;

            float r = 0;
            if (ac is IRAnchor)
                r = (ac as IRAnchor).R;

            switch (ac.Shape)
            {
                case AnchorShape.None:
                    return null;

                case AnchorShape.Cube:
                    Vector3 c1 = Vector3.Zero;
                    Vector3 c2 = Vector3.Zero;
                    for (int i = 0; i < 4; i++)
                    {
                        c1 += ac.Position[i];
                        c2 += ac.Position[i + 4];
                    }
                    c1 *= 0.25f;
                    c2 *= 0.25f;

                    float max_half_size = float.MinValue;
                    for (int i = 0; i < 4; i++)
                    {
                        max_half_size =
                            Math.Max(max_half_size,
                            Vector3.Distance(c2, ac.Position[i + 4]));
                    }

                    pos = new Vector3[3];
                    pos[0] = c1;
                    pos[1] = c2;
                    var nvec = c1 - c2;
                    nvec.Normalize();
                    pos[2] = c2 + max_half_size * nvec;
                    break;

                case AnchorShape.Sphere:
                    pos = new Vector3[3];
                    pos[0] = ac.Position[0] - Vector3.UnitY * r;
                    pos[1] = ac.Position[0] + Vector3.UnitY * r;
                    pos[2] = pos[1] + Vector3.UnitY * r;
                    break;

                case AnchorShape.Cylinder:
                case AnchorShape.Capsule:
                    pos = new Vector3[3];
                    pos[0] = ac.Position[0];
                    pos[1] = ac.Position[1];
                    pos[2] = ac.Position[2];
                    break;
            }

            return pos;
        }

        /// <summary>
        /// 円柱への変更click event
        /// </summary>
        /// <returns></returns>
        private void Event_ChangeAnchorShape_Cylinder(object sender, EventArgs e)
        {
            try
            {
                if (PmxDraw == null || Pmx.Skeleton == null)
                    return;

                int ix;
                var ac = GetNodeSelectedAnchor(out ix);
                if (ac == null)
                    return;

                if (ac.Shape == AnchorShape.Cylinder)
                    return;

                var pos = PosToShape_CylinderCapsule(ac);
                if (pos != null)
                    ChangeAnchorShape(ac, ix, AnchorShape.Cylinder, pos);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 楕円体への変更click event
        /// </summary>
        /// <returns></returns>
        private void Event_ChangeAnchorShape_Capsule(object sender, EventArgs e)
        {
            try
            {
                if (PmxDraw == null || Pmx.Skeleton == null)
                    return;

                int ix;
                var ac = GetNodeSelectedAnchor(out ix);
                if (ac == null)
                    return;

                if (ac.Shape == AnchorShape.Capsule)
                    return;

                var pos = PosToShape_CylinderCapsule(ac);

                if (pos != null)
                    ChangeAnchorShape(ac, ix, AnchorShape.Capsule, pos);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 選択アンカーの形状を変更して、子インスタンスを返す
        /// 型の変換が出来ない場合は null を返す。
        /// </summary>
        /// <param name="ax"></param>
        private Anchor ToChildAnchor(int ax, AnchorShape shape)
        {
            if (PmxDraw == null || Pmx.Skeleton == null)
                return null;

            var org = Pmx.Skeleton.AnchorManager.AnchorList.SafeGet(ax);
            if (org == null)
                return null;

            var ac = (Anchor)((ICloneable)org).Clone();
            ac.ParentAnchor = ax;
            ac.Name = CE.GetNewAnchorName(Pmx.Skeleton.AnchorManager.AnchorList, ac.Name, true);
            ac.Bone = -1;
            ac.IsMirror = false;        // ミラーは子アンカー化させない
            ac.MirrorAnchor = -1;
            ac.EditFix = false;
            ac.MaskMaterialList.Clear();
            ac.MaskVertexList.Clear();
            ac.ExceptMaterialList.Clear();
            ac.ExceptVertexList.Clear();

            if (ac.Shape != shape)
            {
                Vector3[] pos = null;
                Anchor target = null;

                switch (shape)
                {
                    case AnchorShape.Cube:
                        pos = PosToShape_Cube(ac);
                        if (pos != null)
                            target = new CubeAnchor(org.Pmx);
                        break;

                    case AnchorShape.Sphere:
                        pos = PosToShape_Sphere(ac);
                        if (pos != null)
                            target = new SphereAnchor(org.Pmx);
                        break;

                    case AnchorShape.Cylinder:
                        pos = PosToShape_CylinderCapsule(ac);
                        if (pos != null)
                            target = new CylinderAnchor(org.Pmx);
                        break;

                    case AnchorShape.Capsule:
                        pos = PosToShape_CylinderCapsule(ac);
                        if (pos != null)
                            target = new CapsuleAnchor(org.Pmx);
                        break;
                }

                if (pos != null && target != null)
                {
                    target.FromAnchor(ac);
                    target.SetRegion(pos);
                    ac = target;
                }
                else
                    return null;
            }

            return ac;
        }

        /// <summary>
        /// 子アンカーを追加(Shape指定) click event
        /// </summary>
        /// <returns></returns>
        EventHandler Event_AddChildAnchor_Click(AnchorShape shape)
        {
            return (sender, e) =>
            {
                try
                {
                    if (PmxDraw == null || Pmx.Skeleton == null)
                        return;

                    int ax;
                    var ac = GetNodeSelectedAnchor(out ax);
                    if (ac == null)
                        return;

                    if (Pmx.Skeleton.AnchorManager.IsChildAnchor(ax))
                        return;

                    var ac_c = ToChildAnchor(ax, shape);

                    if (ac_c == null)
                        return;

                    AddChildAnchor(ax, ac_c);
                }
                catch (Exception)
                {
                }
            };
        }

        /// <summary>
        /// ミラーアンカーを探して選択表示
        /// </summary>
        private void lblMirrorAnchor_Click(object sender, EventArgs e)
        {
            try
            {
                if (PmxDraw == null || Pmx.Skeleton == null)
                    return;

                int ax;
                Anchor ac = GetNodeSelectedAnchor(out ax);
                if (ac == null)
                    return;

                int ax_m;
                var ac_m = Pmx.Skeleton.AnchorManager.GetMirrorAnchor(ac, out ax_m);
                if (ac_m == null)
                    return;

                if (m_acToNodeTable.ContainsKey(ax_m))
                    tvBoneAnchor.SelectedNode = m_acToNodeTable[ax_m];
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 骨格データ初期化 menu event
        /// </summary>
        private void MenuItem_InitializeAnchor_Click(object sender, EventArgs e)
        {
            try
            {
                if (Pmx.Skeleton != null)
                {
                    if (MessageBox.Show("将初始化锚点.可以吗?", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        return;
                }

                UndoManager.SetUndo(LegacyUndoType.ReferSkeleton, 0);

                Pmx.InitializeSkeleton();

                PmxDraw.Option_Anchor.Enable = true;
                PmxDraw.EnableSelect_Anchor = true;

                PmxDraw.UpdateModel();

                RefferParameter();
                UpdateAnchorList();
                UpdateBoneBox();

                if (m_rootNode != null)
                    tvBoneAnchor.SelectedNode = m_rootNode;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 骨格データ破棄 menu event
        /// </summary>
        private void MenuItem_ReleaseAnchor_Click(object sender, EventArgs e)
        {
            try
            {
                if (PmxDraw == null || Pmx.Skeleton == null)
                    return;

                if (MessageBox.Show("将撤销全部锚点数据.可以吗?", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;

                UndoManager.SetUndo(LegacyUndoType.ReferSkeleton, 0);

                PmxDraw.SetSelectedIndex(PMXDraw.SelectObjectType.AnchorVertex, -1, true);

                Pmx.ReleaseSkeleton();
                PmxDraw.UpdateModel();

                RefferParameter();
            }
            catch (Exception)
            {
            }
        }
    }
#endif
}
