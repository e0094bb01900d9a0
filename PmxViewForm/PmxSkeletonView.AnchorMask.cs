/*
 * Runs the skeleton view's anchor commands: fixing every anchor, clearing or filling an anchor's
 * material and vertex mask and except lists, and building one anchor per weighted bone from the
 * model's vertex weights. Each handler first checks that PmxDraw and the skeleton exist. It then
 * records an undo entry through UndoManager before any list is changed and edits the Anchor
 * objects in place. Afterwards it calls PmxDraw.UpdateModel_Group with Anchor set and refreshes
 * the anchor tree or the detail controls. Several handlers are factories that capture flags and
 * return a delegate, so one body serves several menu items, and the context menu's source label
 * picks the mask list or the except list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using SlimDX;
using PEPlugin.Pmx;
using PEPlugin.SDX;

using PEPlugin;

using PmxEditor;
using PmxLib;
using PmxViewForm;


namespace PmxViewForm
{
    //ボーン、アンカー
    internal partial class PmxSkeletonView : Form
    {
        /// <summary>
        /// Returns a handler that writes the captured flag into EditFix of every anchor in the
        /// manager, so one factory backs both the fix and the release menu items.
        /// </summary>
        private EventHandler Event_Anchor_FixPos_Click(bool fix)
        {
            return delegate(object sender, EventArgs e)
            {
                try
                {
                    if (PmxDraw == null || Pmx.Skeleton == null) return;

                    WeightAnchorManager m = Pmx.Skeleton.AnchorManager;

                    if (m.AnchorCount <= 0)
                        return;

                    // One undo entry with index -1 covers the whole batch, and it is recorded
                    // before the loop so the state before any change is kept.
                    UndoManager.SetUndo(LegacyUndoType.AllAnchor_Fix, -1);

                    for (int i = 0; i < m.AnchorCount; i++)
                    {
                        // SafeGet is used per index, and a null result is skipped rather than
                        // stopping the loop.
                        Anchor ac = CP.SafeGet(m.AnchorList, i);
                        if (ac != null)
                            ac.EditFix = fix;
                    }

                    // The drawer is told that anchors changed before the list is rebuilt, so the
                    // list reflects the new EditFix values.
                    PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });

                    UpdateAnchorList();
                }
                catch (Exception){ }
            };
        }

        /// <summary>
        /// The four flags choose which lists are emptied on each selected anchor; for example
        /// (true, false, false, false) clears only MaskMaterialList and leaves the other three
        /// lists as they were.
        /// </summary>
        private EventHandler Event_Anchor_ClearMask_Click(bool m, bool ex_m, bool v, bool ex_v)
        {
            return delegate(object sender, EventArgs e)
            {
                try
                {
                    if (PmxDraw == null || Pmx.Skeleton == null) return;

                    // With no selected anchors the handler returns before an undo entry is
                    // recorded.
                    int[] indList = PmxDraw.GetSelectedAnchorIndices(true);
                    if (indList == null || indList.Length <= 0) return;

                    UndoManager.SetUndo(LegacyUndoType.AllAnchor_Fix, -1);

                    for (int i = 0; i < indList.Length; i++)
                    {
                        // The indices from the drawer are resolved through SafeGet, so an index
                        // with no matching anchor is passed over.
                        Anchor ac = CP.SafeGet(Pmx.Skeleton.AnchorManager.AnchorList, indList[i]);
                        if (ac != null)
                        {
                            if (m) 
                            {
                                ac.MaskMaterialList.Clear();
                            }
                            if (ex_m) 
                            {
                                ac.ExceptMaterialList.Clear();
                            }
                            if (v) 
                            {
                                ac.MaskVertexList.Clear();
                            }
                            if (ex_v) 
                            {
                                ac.ExceptVertexList.Clear();
                            }
                        }
                    }

                    PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });

                    // Setting the selected node to null and then back to the same node makes the
                    // TreeView see a selection change, so its selection handling runs again and
                    // the detail controls reload with the cleared lists.
                    TreeNode tn = tvBoneAnchor.SelectedNode;
                    tvBoneAnchor.SelectedNode = null;
                    tvBoneAnchor.SelectedNode = tn;
                }
                catch (Exception){ }
            };
        }

        
        /// <summary>
        /// Returns a handler that fills the mask or except material list of the anchor selected in
        /// the tree. With set true the list is replaced; otherwise new indices are merged in
        /// without duplicates. The visible flag picks the materials whose EnableParts entry is true
        /// (visible) or false (hidden).
        /// </summary>
        private EventHandler CmItem_Mask_Add_Click(bool set, bool visible)
        {
            return delegate(object sender, EventArgs e)
            {
                try
                {
                    if (PmxDraw == null || Pmx.Skeleton == null) return;

                    if (Pmx.MaterialList.Count <= 0) return;

                    // A menu opened from the mask material label edits MaskMaterialList; any other
                    // source edits ExceptMaterialList.
                    bool mat = getCMenuSrcCtrl(sender) == lblMaskMaterial;

                    PmxViewSelector selectView = ParentView.SelectView;
                    // The handler does nothing unless the selector is in the Material show state,
                    // because EnableParts is read below as one flag per material index.
                    if (selectView.ShowState != PmxViewSelector.VertexShowType.Material) return;

                    int ind;
                    // ind is the anchor's index and is needed for the per-anchor undo entry.
                    Anchor a = GetNodeSelectedAnchor(out ind);
                    if (a == null) return;

                    List<int> matInds = new List<int>(Pmx.MaterialList.Count);

                    // Example: EnableParts = [true, false, true] gives matInds [0, 2] when visible
                    // is true and [1] when it is false.
                    if (visible)
                    {
                        for (int i = 0; i < PmxDraw.PmxModel.EnableParts.Length; i++)
                        {
                            if (PmxDraw.PmxModel.EnableParts[i]) matInds.Add(i);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < PmxDraw.PmxModel.EnableParts.Length; i++)
                        {
                            if (!PmxDraw.PmxModel.EnableParts[i]) matInds.Add(i);
                        }
                    }

                    // An empty selection shows a warning and changes nothing.
                    if (matInds.Count <= 0)
                    {
                        string message = "没有对象材质.";
                        MessageBox.Show(message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    // Only the mask list asks for confirmation, and only when every material of
                    // the model would be added.
                    if (mat && matInds.Count == Pmx.MaterialList.Count)
                    {
                        string message = "所有材质都变成对象.可以吗?";
                        if (MessageBox.Show(message, "确认",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                            return;
                    }

                    UndoManager.SetUndo(LegacyUndoType.Anchor_Mask_Change, ind);

                    if (mat)
                    {
                        if (set)
                        {
                            a.MaskMaterialList.Clear();
                            a.MaskMaterialList.AddRange(matInds);
                        }
                        else
                        {
                            // Merge path: the table gives fast lookups of existing entries.
                            // Example: an existing list [2, 5] with matInds [0, 2] becomes [2, 5,
                            // 0] and is then sorted to [0, 2, 5].
                            Dictionary<int, int> table = CP.ListToTable(a.MaskMaterialList);
                            for (int i = 0; i < matInds.Count; i++)
                            {
                                if (!table.ContainsKey(matInds[i]))
                                    a.MaskMaterialList.Add(matInds[i]);
                            }
                        }
                        // Sorting runs after both the replace and the merge paths, so the list
                        // always ends in ascending order.
                        a.MaskMaterialList.Sort();
                    }
                    else
                    {
                        if (set)
                        {
                            a.ExceptMaterialList.Clear();
                            a.ExceptMaterialList.AddRange(matInds);
                        }
                        else
                        {
                            Dictionary<int, int> table = CP.ListToTable(a.ExceptMaterialList);
                            for (int i = 0; i < matInds.Count; i++)
                            {
                                if (!table.ContainsKey(matInds[i]))
                                    a.ExceptMaterialList.Add(matInds[i]);
                            }
                        }
                        // Same ordering rule for the except list.
                        a.ExceptMaterialList.Sort();
                    }

                    PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });

                    // Reloads the detail controls from the edited anchor so the new list contents
                    // show.
                    SetCtrl_Anchor(a);
                }
                catch (Exception){ }
            };
        }

        /// <summary>
        /// Empties the whole mask or except material list of the anchor selected in the tree,
        /// depending on which label opened the menu.
        /// </summary>
        private void CmItem_Mask_Clear_Click(object sender, EventArgs e)
        {
            try
            {
                if (PmxDraw == null || Pmx.Skeleton == null) return;

                int ind;
                Anchor a = GetNodeSelectedAnchor(out ind);
                if (a == null) return;

                bool mask = getCMenuSrcCtrl(sender) == lblMaskMaterial;

                // An already empty list returns early, so no undo entry is recorded for a change
                // that would do nothing.
                if (mask) { if (a.MaskMaterialList.Count <= 0) return; }
                else { if (a.ExceptMaterialList.Count <= 0) return; }

                UndoManager.SetUndo(LegacyUndoType.Anchor_Mask_Change, ind);

                if (mask)
                    a.MaskMaterialList.Clear();
                else
                    a.ExceptMaterialList.Clear();

                PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });

                SetCtrl_Anchor(a);
            }
            catch (Exception){ }
        }

        /// <summary>
        /// Vertex counterpart of the material handler. The vertices selected in the drawer replace
        /// the chosen list when set is true, or are merged in without duplicates otherwise, and the
        /// list is sorted afterwards.
        /// </summary>
        private EventHandler CmItem_Vertex_Add_Click(bool set)
        {
            return delegate(object sender, EventArgs e)
            {
                try
                {
                    if (PmxDraw == null || Pmx.Skeleton == null) return;

                    bool mask = getCMenuSrcCtrl(sender) == lblMaskVertex;

                    int ind;
                    Anchor a = GetNodeSelectedAnchor(out ind);
                    if (a == null) return;

                    // An empty vertex selection returns before any prompt or undo entry.
                    int[] vertInds = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                    if (vertInds.Length <= 0)
                        return;

                    // Confirmation is asked only for the mask list, and only when the selection
                    // holds as many vertices as the model has.
                    if (mask && vertInds.Length == Pmx.VertexList.Count)
                    {
                        string message = "所有顶点都变成对象.可以吗?";
                        if (MessageBox.Show(message, "确认",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                            return;
                    }

                    UndoManager.SetUndo(LegacyUndoType.Anchor_Mask_Change, ind);

                    if (mask)
                    {
                        if (set)
                        {
                            a.MaskVertexList.Clear();
                            a.MaskVertexList.AddRange(vertInds);
                        }
                        else
                        {
                            // Example: an existing list [7, 3] with a selection of [3, 9] keeps 3
                            // once, appends 9, and sorts to [3, 7, 9].
                            Dictionary<int, int> table = CP.ListToTable(a.MaskVertexList);
                            for (int i = 0; i < vertInds.Length; i++)
                            {
                                if (!table.ContainsKey(vertInds[i]))
                                    a.MaskVertexList.Add(vertInds[i]);
                            }
                        }
                        a.MaskVertexList.Sort();
                    }
                    else
                    {
                        if (set)
                        {
                            a.ExceptVertexList.Clear();
                            a.ExceptVertexList.AddRange(vertInds);
                        }
                        else
                        {
                            Dictionary<int, int> table = CP.ListToTable(a.ExceptVertexList);
                            for (int i = 0; i < vertInds.Length; i++)
                            {
                                if (!table.ContainsKey(vertInds[i]))
                                    a.ExceptVertexList.Add(vertInds[i]);
                            }
                        }
                        // Same ordering rule for the except vertex list.
                        a.ExceptVertexList.Sort();
                    }

                    PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });

                    SetCtrl_Anchor(a);
                }
                catch (Exception){ }
            };
        }

        /// <summary>
        /// Empties the whole mask or except vertex list of the anchor selected in the tree, chosen
        /// by the source label, with the same empty-list early return as the material version.
        /// </summary>
        private void CmItem_Vertex_Clear_Click(object sender, EventArgs e)
        {
            try
            {
                if (PmxDraw == null || Pmx.Skeleton == null) return;

                int ind;
                Anchor a = GetNodeSelectedAnchor(out ind);
                if (a == null) return;

                bool mask = getCMenuSrcCtrl(sender) == lblMaskVertex;

                if (mask) { if (a.MaskVertexList.Count <= 0) return; }
                else { if (a.ExceptVertexList.Count <= 0) return; }

                UndoManager.SetUndo(LegacyUndoType.Anchor_Mask_Change, ind);

                if (mask)
                    a.MaskVertexList.Clear();
                else
                    a.ExceptVertexList.Clear();

                PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });

                SetCtrl_Anchor(a);
            }
            catch (Exception){ }
        }



        /// <summary>
        /// Toggling the color icon option only rebuilds the anchor list, which redraws its icons.
        /// </summary>
        private void MenuItem_ColorIcon_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateAnchorList();
            }
            catch (Exception){ }
        }

        /// <summary>
        /// Replaces all anchors with one per bone that has weighted vertices. A first pass counts
        /// usable bone references, the user confirms, and then a second pass, run through
        /// OutMsgForm.ShowProc, groups vertex positions by bone, fits a cube or sphere region
        /// around each group and stores the result.
        /// </summary>
        private void MenuItem_WeightMapAnchorCreate_Click(object sender, EventArgs e)
        {
            try
            {
                if (PmxDraw == null || Pmx.Skeleton == null) return;

                WeightAnchorManager m = Pmx.Skeleton.AnchorManager;

                PmxS pmx = Pmx;
                int count = 0;
                // First pass: BDEF1 counts its bone whenever the index is in range, while the
                // other deform types count a bone only if it is in range and its weight is above
                // zero.
                for (int i = 0; i < pmx.VertexList.Count; i++)
                {
                    PmxVertex v = pmx.VertexList[i];
                    // Weights are normalized in place on every vertex during this count, before
                    // the user confirms, so the second pass reads the normalized values.
                    v.NormalizeWeight(false);

                    switch (v.Deform)
                    {
                        case PmxVertex.DeformType.BDEF1:
                            {
                                int ind = v.Weight[0].Bone;
                                if (!CP.InRange(pmx.BoneList, ind))
                                    continue;
                                count++;
                            }
                            break;

                        // BDEF2 and SDEF use the first two weights; continue moves on to the next
                        // vertex when the second bone is unusable.
                        case PmxVertex.DeformType.BDEF2:
                        case PmxVertex.DeformType.SDEF:
                            {
                                int ind = v.Weight[0].Bone;
                                if (CP.InRange(pmx.BoneList, ind) && v.Weight[0].Value > 0.0f) count++;

                                int ind1 = v.Weight[1].Bone;
                                if (!CP.InRange(pmx.BoneList, ind1) || v.Weight[1].Value <= 0.0f)
                                    continue;
                                count++;
                            }
                            break;

                        // BDEF4 and QDEF check all four weights independently.
                        case PmxVertex.DeformType.BDEF4:
                        case PmxVertex.DeformType.QDEF:
                            {
                                int ind = v.Weight[0].Bone;
                                if (CP.InRange(pmx.BoneList, ind) && v.Weight[0].Value > 0.0f) count++;
                                int ind1 = v.Weight[1].Bone;
                                if (CP.InRange(pmx.BoneList, ind1) && v.Weight[1].Value > 0.0f) count++;
                                int ind2 = v.Weight[2].Bone;
                                if (CP.InRange(pmx.BoneList, ind2) && v.Weight[2].Value > 0.0f) count++;
                                int ind3 = v.Weight[3].Bone;
                                if (CP.InRange(pmx.BoneList, ind3) && v.Weight[3].Value > 0.0f) count++;
                            }
                            break;
                    }
                }

                // With no usable weights the user is warned and nothing is changed.
                if (count <= 0)
                {
                    MessageBox.Show("没有可以李永来制作锚点的权重信息.", "错误",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                string message = "";
                // The prompt differs depending on whether anchors already exist, since existing
                // anchors are discarded later.
                if (m.AnchorCount > 0)
                {
                    message = "将初始化全部已经存在的锚点.可以吗？";
                }
                else
                {
                    message = "从已经存在的权重当中围绕锚点制作对象领域." + Environment.NewLine +
                              "可以吗？" + Environment.NewLine + Environment.NewLine +
                              "※使用已经制作的锚点使权重设定变成同样分布." + Environment.NewLine +
                              "再次处理会有非常耗费时间的情况.";
                }

                if (MessageBox.Show(message, "确认",
                       MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;

                // Indexed by bone index; each list is created on first use, so bones with no
                // weighted vertices stay null.
                List<VertexIndexPosition>[] vpMap = new List<VertexIndexPosition>[pmx.BoneList.Count];

                // appPos drops any bone index outside vpMap, which has one slot per bone. This is
                // why the BDEF1 case below needs no separate range check.
                Action<int, int, Vector3> appPos = delegate(int bx, int vx, Vector3 pos)
                {
                    if (!CP.InRange(vpMap, bx)) return;
                    if (vpMap[bx] == null) vpMap[bx] = new List<VertexIndexPosition>();
                    vpMap[bx].Add(new VertexIndexPosition(vx, pos, 0));
                };

                OutMsgForm.ShowProc(this, delegate()
                {
                    // Second pass: a vertex is added once for each bone it has a nonzero weight
                    // on, so one vertex can appear in several bone groups.
                    for (int i = 0; i < pmx.VertexList.Count; i++)
                    {
                        PmxVertex v = pmx.VertexList[i];
                        switch (v.Deform)
                        {
                            case PmxVertex.DeformType.BDEF1:
                                {
                                    int ind = v.Weight[0].Bone;
                                    appPos(ind, i, v.Position);
                                }
                                break;

                            case PmxVertex.DeformType.BDEF2:
                            case PmxVertex.DeformType.SDEF:
                                {
                                    int ind = v.Weight[0].Bone;
                                    if (CP.InRange(pmx.BoneList, ind) && v.Weight[0].Value != 0.0f)
                                        appPos(ind, i, v.Position);

                                    int ind1 = v.Weight[1].Bone;
                                    if (!CP.InRange(pmx.BoneList, ind1) || v.Weight[1].Value == 0.0f)
                                        continue;
                                    appPos(ind1, i, v.Position);
                                }
                                break;

                            case PmxVertex.DeformType.BDEF4:
                            case PmxVertex.DeformType.QDEF:
                                {
                                    int ind = v.Weight[0].Bone;
                                    if (CP.InRange(pmx.BoneList, ind) && v.Weight[0].Value != 0.0f) appPos(ind, i, v.Position);
                                    int ind1 = v.Weight[1].Bone;
                                    if (CP.InRange(pmx.BoneList, ind1) && v.Weight[1].Value != 0.0f) appPos(ind1, i, v.Position);
                                    int ind2 = v.Weight[2].Bone;
                                    if (CP.InRange(pmx.BoneList, ind2) && v.Weight[2].Value != 0.0f) appPos(ind2, i, v.Position);
                                    int ind3 = v.Weight[3].Bone;
                                    if (CP.InRange(pmx.BoneList, ind3) && v.Weight[3].Value != 0.0f) appPos(ind3, i, v.Position);
                                }
                                break;
                        }
                    }

                    // acs is also indexed by bone, and an entry stays null for bones with no
                    // vertices.
                    Anchor[] acs = new Anchor[vpMap.Length];

                    for (int i = 0; i < acs.Length; i++)
                    {
                        if (vpMap[i] != null && vpMap[i].Count > 0)
                        {
                            PmxBone bone = CP.SafeGet(pmx.BoneList, i);
                            if (bone != null)
                            {
                                Anchor ac = null;
                                // A bone with a nonzero axis direction gets a cube region aligned
                                // to that axis; a zero direction falls back to a sphere.
                                Vector3 dir = CE.GetBoneToAxisWithTwist(Pmx.BoneList, i);
                                if (dir != Vector3.Zero)
                                {
                                    ac = new CubeAnchor(pmx);
                                }
                                else
                                {
                                    ac = new SphereAnchor(pmx);
                                }
                                // The anchor name is derived from the bone name against the
                                // current list, and the anchor is tied to bone i with BDEF2
                                // weighting and a guide line to the bone.
                                ac.Name = CE.GetNewAnchorNameFromBone(Pmx.Skeleton.AnchorManager.AnchorList, pmx.BoneList[i].Name);
                                ac.Bone = i;
                                ac.WeightMode = PmxVertex.DeformType.BDEF2;
                                ac.GuideType = AnchorGuideType.ConnectToBone;
                                // Each anchor gets a random color with components in 0..1.
                                V3 v = V3.Rand(0, 1);
                                ac.Color = new Color4(v.X, v.Y, v.Z);

                                PmxDraw.Option_Anchor.SetDefaultLineColor(ac);

                                acs[i] = ac;
                            }
                        }
                    }

                    // Caps the number of times a cube region is grown while trying to enclose all
                    // its vertices.
                    const int RETRY_COUNT = 10;

                    for (int i = 0; i < acs.Length; i++)
                    {
                        if (acs[i] != null)
                        {
                            PmxBone bone = CP.SafeGet(pmx.BoneList, i);
                            if (bone != null)
                            {
                                Anchor ac = acs[i];
                                if (ac != null)
                                {
                                    List<VertexIndexPosition> vpList = vpMap[i];

                                    // Cube fit: build an orthonormal frame from the bone axis,
                                    // take the bounds of the vertices in that frame relative to
                                    // the bone position, and turn those bounds into eight corners.
                                    if (ac is CubeAnchor)
                                    {
                                        Vector3 dir = CE.GetBoneToAxisWithTwist(Pmx.BoneList, i);
                                        Vector3 pos = Pmx.BoneList[i].Position;

                                        Vector3 nl = dir;
                                        nl.Normalize();

                                        Vector3 nx, ny, nz;

                                        // The largest component of the axis becomes one frame
                                        // axis, and a world unit axis completes the frame through
                                        // cross products. Example: nl = (1,0,0) gives nx =
                                        // (1,0,0), nz = Cross(nx, UnitY) = (0,0,1) and ny =
                                        // Cross(nz, nx) = (0,1,0).
                                        if ((Math.Abs(nl.X) > Math.Abs(nl.Z)) && (Math.Abs(nl.X) > Math.Abs(nl.Y)))
                                        {
                                            nx = nl;
                                            nz = Vector3.Cross(nx, Vector3.UnitY); nz.Normalize();
                                            ny = Vector3.Cross(nz, nx); ny.Normalize();
                                        }
                                        else if (Math.Abs(nl.Y) > Math.Abs(nl.Z))
                                        {
                                            ny = nl;
                                            nx = Vector3.Cross(ny, Vector3.UnitZ); nx.Normalize();
                                            nz = Vector3.Cross(nx, ny); nz.Normalize();
                                        }
                                        else
                                        {
                                            nz = nl;
                                            ny = Vector3.Cross(nz, Vector3.UnitX); ny.Normalize();
                                            nx = Vector3.Cross(ny, nz); nx.Normalize();
                                        }

                                        // Starts from inverted extremes so the first vertex sets
                                        // both bounds.
                                        V3 max = V3.MinValue;
                                        V3 min = V3.MaxValue;

                                        for (int j = 0; j < vpList.Count; j++)
                                        {
                                            // Dot products project each vertex offset from the
                                            // bone onto the frame axes; for example an offset of
                                            // (2,1,0) in the frame above gives x = 2, y = 1, z =
                                            // 0.
                                            float x = Vector3.Dot(nx, vpList[j].Position - pos);
                                            float y = Vector3.Dot(ny, vpList[j].Position - pos);
                                            float z = Vector3.Dot(nz, vpList[j].Position - pos);
                                            max = V3.Max(max, new V3(x, y, z));
                                            min = V3.Min(min, new V3(x, y, z));
                                        }

                                        // Scaling each frame axis by its min and max gives the
                                        // box's offsets along that axis.
                                        Vector3 xv0 = min.X * nx;
                                        Vector3 xv1 = max.X * nx;
                                        Vector3 yv0 = min.Y * ny;
                                        Vector3 yv1 = max.Y * ny;
                                        Vector3 zv0 = min.Z * nz;
                                        Vector3 zv1 = max.Z * nz;

                                        Vector3[] pos8 = new Vector3[8];
                                        // Corners 0-3 lie on the min Y face and corners 4-7 on the
                                        // max Y face, in the same X/Z order, which is the order
                                        // handed to SetRegion.
                                        pos8[0] = pos + xv0 + yv0 + zv0;
                                        pos8[1] = pos + xv0 + yv0 + zv1;
                                        pos8[2] = pos + xv1 + yv0 + zv1;
                                        pos8[3] = pos + xv1 + yv0 + zv0;

                                        pos8[4] = pos + xv0 + yv1 + zv0;
                                        pos8[5] = pos + xv0 + yv1 + zv1;
                                        pos8[6] = pos + xv1 + yv1 + zv1;
                                        pos8[7] = pos + xv1 + yv1 + zv0;

                                        ac.SetRegion(pos8, true);

                                        // Recomputes the vertices inside the anchor and reports
                                        // whether every vertex weighted to this bone is among
                                        // them.
                                        Func<bool> isInside = () =>
                                        {
                                            ac.UpdateVertexState(null);
                                            Dictionary<int, int> tableInd = CP.ListToTable(ac.VertexList);

                                            for (int j = 0; j < vpList.Count; j++)
                                            {
                                                int v = vpList[j].Index;
                                                if (!tableInd.ContainsKey(v))
                                                    return false;
                                            }
                                            return true;
                                        };

                                        // Scales the original eight corners about their centroid.
                                        // It always starts from pos8, so factors do not compound;
                                        // a factor of 1.05 moves each corner 5% further from the
                                        // centre.
                                        Func<float, Vector3[]> offsetPos = (offset) =>
                                        {
                                            Vector3[] nps = new Vector3[pos8.Length];
                                            Vector3 cm = Vector3.Zero;
                                            for (int p = 0; p < pos8.Length; p++) cm += pos8[p];
                                            cm /= pos8.Length;

                                            for (int p = 0; p < pos8.Length; p++)
                                            {
                                                nps[p] = (pos8[p] - cm) * offset + cm;
                                            }
                                            return nps;
                                        };

                                        // count is reused as the retry counter. The region is
                                        // tested, then regrown at factors 1.05, 1.10 and so on;
                                        // after ten growths the loop stops at factor 1.5, and that
                                        // last region is not tested again.
                                        count = 0;
                                        float of = 1.0f;
                                        while (count < RETRY_COUNT)
                                        {
                                            if (isInside()) break;

                                            of += 0.05f;
                                            ac.SetRegion(offsetPos(of), true);

                                            count++;
                                        }
                                    }
                                    else if (ac is SphereAnchor)
                                    {
                                        // Sphere fit: the centre is the midpoint of the
                                        // axis-aligned bounds of the bone's vertices, and the max
                                        // corner is passed as the second point.
                                        V3 max = V3.MinValue;
                                        V3 min = V3.MaxValue;
                                        List<VertexIndexPosition> fixList = vpMap[i];
                                        for (int m2 = 0; m2 < fixList.Count; m2++)
                                        {
                                            max = V3.Max(max, fixList[m2].Position);
                                            min = V3.Min(min, fixList[m2].Position);
                                        }

                                        // Example: bounds (0,0,0) and (2,4,2) give a centre of
                                        // (1,2,1).
                                        Vector3 pos = 0.5f * (max + min);

                                        ac.SetRegion(new Vector3[] { pos, max }, true);
                                    }

                                    // Maps each vertex weighted to this bone to its first position
                                    // in vpList, ignoring repeats.
                                    Dictionary<int, int> tableVertInd = new Dictionary<int, int>();
                                    for (int j = 0; j < vpList.Count; j++)
                                    {
                                        int vertInd = vpList[j].Index;
                                        if (!tableVertInd.ContainsKey(vertInd))
                                            tableVertInd.Add(vertInd, j);
                                    }

                                    // After refreshing which vertices fall inside the region,
                                    // every inside vertex that is not weighted to this bone is
                                    // added to ExceptVertexList.
                                    ac.UpdateVertexState(null);
                                    for (int j = 0; j < ac.VertexList.Count; j++)
                                    {
                                        int v = ac.VertexList[j];
                                        if (!tableVertInd.ContainsKey(v))
                                            ac.ExceptVertexList.Add(v);
                                    }
                                }
                            }
                        }
                    }

                    // The undo entry is recorded before the list is cleared. The new anchors are
                    // added in bone index order, skipping bones without one.
                    UndoManager.SetUndo(LegacyUndoType.Create_Anchor, 0);
                    m.AnchorList.Clear();
                    for (int i = 0; i < acs.Length; i++)
                    {
                        Anchor ac = acs[i];
                        if (ac != null) m.AnchorList.Add(ac);
                    }
                }, "导出中");


                // Runs after ShowProc returns, and redraws and rebuilds the list from the replaced
                // anchors.
                PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });

                UpdateAnchorList();
            }
            catch (Exception){ }
        }

    }
}
