/*
 * Handles the skeleton view's control events for anchors: selecting a tree node, toggling anchor
 * check boxes, and editing the selected anchor through check boxes, combo boxes, a color dialog
 * and text boxes. Most editing handlers follow the same path. They skip while m_initFlag is set or
 * PmxDraw or the skeleton is missing, and fetch the anchor tied to the selected tree node through
 * GetNodeSelectedAnchor. They then record undo state before changing the anchor, apply the change
 * (in some handlers to the mirror anchor as well), and ask PmxDraw to refresh anchors. Setting
 * tvBoneAnchor.SelectedNode to null and back forces AfterSelect to run again, which refills the
 * panel and re-syncs the bone, vertex and material selections. Every event handler catches and
 * discards exceptions, so a failure ends it silently.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using PmxLib;
using PmxEditor;

namespace PmxViewForm
{
    partial class PmxSkeletonView : Form
    {
        #region Selectイベント

        /// <summary>
        /// ボーン、もしくは、アンカーが選択された時に発生する。
        /// </summary>
        private void tvBoneAnchor_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                // Anchor nodes are tested first through m_nodeToAnchorTable. Bone nodes fall to
                // the second branch, and any other node, or no node, only disables the panel.
                if (e.Node != null && m_nodeToAnchorTable.ContainsKey(e.Node))
                {// アンカー
                    pnlCtrl.Enabled = true;
                    // index is the anchor's position in AnchorList. It stays the clicked anchor's
                    // own index even when ac is swapped for its parent further down.
                    int index = m_nodeToAnchorTable[e.Node];
                    Anchor ac = Pmx.Skeleton.AnchorManager.AnchorList[index];

                    SetCtrl_Anchor(ac);

                    if(m_anchorToViewSelect)
                    {// ビュー側がアンカー、ツリーはボーンを選択しているので、ビュー側に三角錐を強制設定する
                        // Counts the anchor vertices to highlight in the view; for example, four
                        // positions with FixR set give a count of 3 for ToAnchorVertexIndices.
                        int count = ac.Position.Length;
                        if (ac is IRAnchor && (ac as IRAnchor).FixR)
                            count--;

                        PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.AnchorVertex, WeightAnchorManager.ToAnchorVertexIndices(index, count)
                                                                                                                    , true);
                    }

                    // After this swap, bone sync and automatic masking use the parent's bone and
                    // lists, while vertex sync below still passes the clicked anchor's own index.
                    if (Pmx.Skeleton.AnchorManager.IsChildAnchor(ac))
                    {// 子アンカーならば親アンカーを参照する
                        // If the parent lookup yields null, ac stays the child anchor.
                        Anchor pAnchor = CP.SafeGet<Anchor>(Pmx.Skeleton.AnchorManager.AnchorList, ac.ParentAnchor);
                        if (pAnchor != null)
                            ac = pAnchor;
                    }

                    // The InRange check keeps an unset or out-of-range bone index from reaching
                    // the view's selection.
                    if (MenuItem_SyncSelectBone.Checked && Pmx.BoneList.InRange(ac.Bone))
                    {// ボーン連動
                        PmxDraw.SetSelectedIndex(
                            PMXDraw.SelectObjectType.Bone,
                            ac.Bone,
                            true);
                    }

                    if (MenuItem_SyncSelectVertex.Checked)
                    {// 頂点連動
                        // Builds vertex data for this single anchor only; an empty result clears
                        // the vertex selection by passing -1.
                        WeightAnchorManager.VertexAnchorData[] vaList = Pmx.Skeleton.AnchorManager.CreateVertexAnchorData(new int[] { index }, true);
                        
                        if(vaList.Length <= 0)
                        {
                            PmxDraw.SetSelectedIndex(PMXDraw.SelectObjectType.Vertex, -1, true);
                        }
                        else
                        {
                            int[] indices = new int[vaList.Length];
                            for (int i = 0; i < vaList.Length; i++)
                                indices[i] = vaList[i].Index;

                            PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, indices, true);
                        }
                    }

                    // Runs after vertex sync, and its vertex step always sets the vertex selection
                    // again, replacing what vertex sync chose whenever this menu is checked.
                    if (MenuItem_AutoMaskSelect.Checked)
                    {// マスク材質 or 除外材質、マスク頂点 or 除外頂点の自動探索
                        PmxViewSelector selectView = ParentView.SelectView;

                        // Material masking only applies when the anchor has a mask or an exclude
                        // list; the table's keys become the material indices shown in the
                        // selector.
                        if (ac.MaskMaterialList.Count > 0 || ac.ExceptMaterialList.Count > 0)
                        {
                            if (selectView.ShowState != PmxViewSelector.VertexShowType.Material)
                                selectView.ShowState = PmxViewSelector.VertexShowType.Material;

                            selectView.EnableSelectParts = true;    // 全部メニューは無視する

                            Dictionary<int, int> indicesTable = null;
                            if (ac.MaskMaterialList.Count > 0)
                            {
                                indicesTable = ac.MaskMaterialList.ListToTable();
                            }
                            else
                            {// マスクは空配列だから全選択状態
                                // An empty mask means every material. For example, with 5
                                // materials and an exclude list of [1, 3], the table starts as
                                // 0..4 and ends as 0, 2, 4.
                                indicesTable = new Dictionary<int, int>(Pmx.MaterialList.Count);
                                for (int i = 0; i < Pmx.MaterialList.Count; i++)
                                    indicesTable.Add(i, 0);
                            }

                            // 除外材質を削除する
                            if (ac.ExceptMaterialList.Count > 0)
                            {
                                // Excluded indices missing from the table are skipped, so
                                // out-of-range or repeated entries cause no error.
                                foreach (int i in ac.ExceptMaterialList)
                                {
                                    if (indicesTable.ContainsKey(i))
                                        indicesTable.Remove(i);
                                }
                            }

                            // 選択する
                            selectView.SetShowState(PmxViewSelector.VertexShowType.Material,
                                indicesTable.Keys.ToArray()
                                , true);
                        }
                        else
                        {// マスク、除外を使っていない

                            // The selector is reset to all materials only when it is in Material
                            // mode with part selection on; other display modes are left untouched.
                            if (selectView.ShowState == PmxViewSelector.VertexShowType.Material)
                            {
                                if (selectView.EnableSelectParts)
                                {// マスク、除外材質を使っているならば、現在いずれかで適応されているならば全選択に戻す
                                    // For example, 4 materials give the indices 0, 1, 2, 3.
                                    int[] indices = Enumerable.Range(0, Pmx.MaterialList.Count).ToArray();
                                    selectView.SetShowState(PmxViewSelector.VertexShowType.Material, indices, true);
                                }
                            }
                        }

                        // 頂点、除外マスク頂点の処理
                        {

                            // Vertex masking follows the material logic, but the result goes to
                            // PmxDraw's vertex selection instead of the selector.
                            if (ac.MaskVertexList.Count > 0 || ac.ExceptVertexList.Count > 0)
                            {
                                Dictionary<int, int> indicesTable = null;
                                if (ac.MaskVertexList.Count > 0)
                                {
                                    indicesTable = ac.MaskVertexList.ListToTable();
                                }
                                else
                                {// マスクは空配列だから全選択状態
                                    // An empty vertex mask means every vertex of the model;
                                    // excluded vertices are then removed from that full set.
                                    indicesTable = new Dictionary<int, int>(Pmx.VertexList.Count);
                                    for (int i = 0; i < Pmx.VertexList.Count; i++)
                                        indicesTable.Add(i, 0);
                                }

                                // 除外頂点を削除する
                                if (ac.ExceptVertexList.Count > 0)
                                {
                                    foreach (int i in ac.ExceptVertexList)
                                    {
                                        if (indicesTable.ContainsKey(i))
                                            indicesTable.Remove(i);
                                    }
                                }

                                // 選択する
                                PmxDraw.SetSelectedIndices(
                                    PMXDraw.SelectObjectType.Vertex,
                                    indicesTable.Keys.ToArray(),
                                    true);
                            }
                            else
                            {// マスク、除外を使っていない
                                // Passing -1 clears the vertex selection when the anchor uses no
                                // vertex mask or exclude list, even if vertex sync selected
                                // vertices above.
                                PmxDraw.SetSelectedIndex(PMXDraw.SelectObjectType.Vertex, -1, true);
                            }
                        }
                    }

                    // A single redraw follows all the selection changes. The handle is shown only
                    // while handle editing is enabled.
                    PmxDraw.UpdateDraw();
                    if(PmxDraw.EnableHandleEdit)
                        PmxDraw.ShowHandle(true);
                }
                else if (e.Node != null && m_nodeToBoneTable.ContainsKey(e.Node))
                {// ボーン
                    // Bone nodes are not editable here, so the panel is disabled and the color
                    // swatch is reset to the neutral control color.
                    pnlCtrl.Enabled = false;
                    pictColor.BackColor = SystemColors.Control;

                    if (MenuItem_SyncSelectBone.Checked)
                    {// ボーン連動
                        PmxDraw.SetSelectedIndex(
                            PMXDraw.SelectObjectType.Bone,
                            m_nodeToBoneTable[e.Node],
                            true);
                        // Redraws only when the bone selection was synced; otherwise nothing in
                        // the view changed.
                        PmxDraw.UpdateDraw();
                        if (PmxDraw.EnableHandleEdit)
                            PmxDraw.ShowHandle(true);
                    }
                }
                else
                {
                    pnlCtrl.Enabled = false;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shows the chosen anchor vertex's coordinates in the position text boxes and selects that
        /// single anchor vertex in the view.
        /// </summary>
        private void cmbVertexIndex_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag)
                    return;

                if (PmxDraw == null || Pmx.Skeleton == null)
                    return;

                int index = cmbVertexIndex.SelectedIndex;
                if (index < 0)
                    return;

                int acIndex;
                Anchor ac = GetNodeSelectedAnchor(out acIndex);
                if (ac == null)
                    return;

                // The text boxes are filled only for a valid position index, but the view
                // selection below still targets the chosen index.
                if(ac.Position.InRange(index))
                {
                    txtVertex_PosX.Text = ac.Position[index].X.ToString();
                    txtVertex_PosY.Text = ac.Position[index].Y.ToString();
                    txtVertex_PosZ.Text = ac.Position[index].Z.ToString();
                }
                // ToAnchorVertexIndex combines the anchor index and the vertex slot into one
                // selectable index for the view.
                PmxDraw.SetSelectedIndex(PMXDraw.SelectObjectType.AnchorVertex,
                                            PmxEditor.WeightAnchorManager.ToAnchorVertexIndex(acIndex, index)
                                            , true);

                PmxDraw.UpdateDraw();
                if (PmxDraw.EnableHandleEdit)
                    PmxDraw.ShowHandle(false);
            }
            catch (Exception)
            {
            }
        }

        #endregion  // -------------------------------------------------------------------------------------------- //

        #region チェックイベント

        /// <summary>
        /// Mirrors every anchor's Enable flag from its tree node's check state, not just the node
        /// that raised the event.
        /// </summary>
        private void tvBoneAnchor_AfterCheck(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (m_initFlag)
                    return;

                if (PmxDraw == null || Pmx.Skeleton == null)
                    return;

                // changeIndex counts anchors whose flag differed. For example, toggling one of
                // three nodes gives 1 and triggers a single refresh, and a count of 0 skips the
                // redraw.
                int changeIndex = 0;
                foreach (TreeNode node in m_nodeToAnchorTable.Keys)
                {
                    int index = m_nodeToAnchorTable[node];
                    Anchor anchor = Pmx.Skeleton.AnchorManager.AnchorList[index];
                    if (anchor.Enable != node.Checked)
                        changeIndex++;

                    anchor.Enable = node.Checked;
                }
                if (changeIndex > 0)
                    PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs { Anchor = true });


            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Toggles EditFix on the selected anchor, and on its mirror when one exists.
        /// </summary>
        private void chkEditFix_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag)
                    return;

                if (PmxDraw == null || Pmx.Skeleton == null)
                    return;

                int acIndex;
                Anchor ac = GetNodeSelectedAnchor(out acIndex);
                if (ac == null)
                    return;

                // Returning when the value already matches keeps programmatic check changes from
                // adding an undo entry.
                if (ac.EditFix == chkEditFix.Checked)
                    return;

                // The undo type depends only on whether a mirror exists. The mirror's EditFix is
                // copied without checking MenuItem_MirrorEditSync.
                bool mirrorEnable = Pmx.Skeleton.AnchorManager.ContainsMirrorAnchor(ac);
                if (mirrorEnable)
                    UndoManager.SetUndo(LegacyUndoType.SetAnchorExceptState, acIndex);
                else
                    UndoManager.SetUndo(LegacyUndoType.SetAnchorState, acIndex);

                ac.EditFix = chkEditFix.Checked;
                if (mirrorEnable)
                {
                    int mirrorAcIndex;
                    Anchor mirrorAc = Pmx.Skeleton.AnchorManager.GetMirrorAnchor(ac, out mirrorAcIndex);
                    if (mirrorAc != null)
                        mirrorAc.EditFix = ac.EditFix;
                }

                PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs { Anchor = true });

                // Clearing and then restoring the selection raises AfterSelect again, so the panel
                // shows the new state.
                if (m_acToNodeTable.ContainsKey(acIndex))
                {// 一旦アクティブを解除して、改めてアクティブにしている
                    tvBoneAnchor.SelectedNode = null;
                    tvBoneAnchor.SelectedNode = m_acToNodeTable[acIndex];
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Lets the user pick a new anchor color through ColorDlg.
        /// </summary>
        private void Event_pictColor_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (PmxDraw == null || Pmx.Skeleton == null)
                    return;

                int acIndex;
                Anchor ac = GetNodeSelectedAnchor(out acIndex);
                if (ac == null)
                    return;

                // The undo buffer is captured before the dialog opens so it holds the old color.
                // It is only committed on OK; Cancel discards it without an undo entry.
                LegacyUndoBuffer buffer = UndoManager.ConvertUndoBuffer(LegacyUndoType.SetAnchorState, acIndex);

                Color color = ac.Color.ToColor();
                ColorDlg.Color = color;
                ColorDlg.FullOpen = true;

                if (ColorDlg.ShowDialog(this) == DialogResult.OK)
                {
                    ac.Color = new SlimDX.Color4(ColorDlg.Color);
                    UndoManager.SetUndo(buffer);
                    PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs { Anchor = true });
                    // Refreshes the tree node's image so it shows the new color.
                    UpdateAnchorNodeImage(acIndex);

                    // 一旦アクティブを解除して、改めてアクティブにしている
                    tvBoneAnchor.SelectedNode = null;
                    tvBoneAnchor.SelectedNode = m_acToNodeTable[acIndex];

                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// ウエイト方式による、アンカー表示の線を切り替える
        /// </summary>
        private void UpdateAnchorLineColor(Anchor ac)
        {
            // Deform types other than the four listed leave LineColor unchanged.
            switch (ac.WeightMode)
            {
                case PmxVertex.DeformType.BDEF1:
                    ac.LineColor = new SlimDX.Color4(PmxDraw.Option_Anchor.LineColor_BDEF1);
                    break;
                case PmxVertex.DeformType.BDEF2:
                    ac.LineColor = new SlimDX.Color4(PmxDraw.Option_Anchor.LineColor_BDEF2);
                    break;
                case PmxVertex.DeformType.BDEF4:
                    ac.LineColor = new SlimDX.Color4(PmxDraw.Option_Anchor.LineColor_BDEF4);
                    break;
                case PmxVertex.DeformType.SDEF:
                    ac.LineColor = new SlimDX.Color4(PmxDraw.Option_Anchor.LineColor_SDEF);
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Sets whether the selected anchor takes part in weighting and relabels its node.
        /// </summary>
        private void chkEnableWeight_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag)
                    return;

                if (PmxDraw == null || Pmx.Skeleton == null)
                    return;

                // Does nothing until a weight mode is selected.
                if (cmbWeightMode.SelectedIndex < 0)
                    return;

                int acIndex;
                Anchor ac = GetNodeSelectedAnchor(out acIndex);
                if (ac == null)
                    return;

                UndoManager.SetUndo(LegacyUndoType.SetAnchorState, acIndex);
                ac.EnableWeight = chkEnableWeight.Checked ;
                TreeNode node = tvBoneAnchor.SelectedNode;
                // The node label is rebuilt from the anchor, so it shows the new EnableWeight
                // state.
                if (node != null)
                    SetNodeName_AnchorList(node, ac, acIndex);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ウエイト計算方式を変更する
        /// </summary>
        private void cmbWeightMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag)
                    return;

                if (PmxDraw == null || Pmx.Skeleton == null)
                    return;

                if (cmbWeightMode.SelectedIndex < 0)
                    return;

                int acIndex;
                Anchor ac = GetNodeSelectedAnchor(out acIndex);
                if (ac == null)
                    return;

                // The mirror is edited only when a mirror anchor exists and mirror sync is checked
                // in the menu.
                bool isMirrorEdit = Pmx.Skeleton.AnchorManager.ContainsMirrorAnchor(ac) && MenuItem_MirrorEditSync.Checked;

                // The buffer is captured before any change but committed only when the mode really
                // differs, so choosing the same mode records no undo.
                LegacyUndoBuffer buffer = null;
                if (isMirrorEdit)
                    buffer = UndoManager.ConvertUndoBuffer(LegacyUndoType.SetAnchorExceptState, acIndex);
                else
                    buffer = UndoManager.ConvertUndoBuffer(LegacyUndoType.SetAnchorState, acIndex);

                // The cast ties the combo's item order to the DeformType values: item n becomes
                // the enum value n.
                PmxVertex.DeformType type = (PmxVertex.DeformType)cmbWeightMode.SelectedIndex;
                if (ac.WeightMode != type)
                {
                    UndoManager.SetUndo(buffer);
                    ac.WeightMode = type;

                    int mirrorIndex;
                    Anchor mirrorAnchor = Pmx.Skeleton.AnchorManager.GetMirrorAnchor(ac, out mirrorIndex);
                    if (isMirrorEdit)
                        mirrorAnchor.WeightMode = type;

                    // The line color follows the new mode and is then copied to the mirror, so
                    // both anchors draw alike.
                    UpdateAnchorLineColor(ac);
                    if (isMirrorEdit)
                        mirrorAnchor.LineColor = ac.LineColor;

                    TreeNode node = tvBoneAnchor.SelectedNode;
                    if (node != null)
                    {
                        SetNodeName_AnchorList(node, ac, acIndex);
                        // The mirror's node is relabeled only if it is in the tree's index table.
                        if (isMirrorEdit && m_acToNodeTable.ContainsKey(mirrorIndex))
                        {
                            TreeNode mirrorNode = m_acToNodeTable[mirrorIndex];
                            SetNodeName_AnchorList(mirrorNode, mirrorAnchor, mirrorIndex);
                        }
                    }

                    // The model refresh happens only when the mode changed.
                    PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs { Anchor = true });
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// アンカー、保持ボーンの関連付けを行う
        /// </summary>
        private void btnSetBone_Click(object sender, EventArgs e)
        {
            // Assigns the bone chosen in cmbBone as the bone the anchor is attached to.
            try
            {
                if (m_initFlag)
                    return;

                if (PmxDraw == null || Pmx.Skeleton == null)
                    return;

                int acIndex;
                Anchor ac = GetNodeSelectedAnchor(out acIndex);
                if (ac == null)
                    return;

                // The combo's selected index is used directly as a BoneList index, so the combo
                // items must follow BoneList order.
                int index = cmbBone.SelectedIndex;
                if (!Pmx.BoneList.InRange(index))
                    return;

                // Choosing the bone the anchor already has returns before any undo entry is
                // recorded.
                if (ac.Bone == index)
                    return;

                UndoManager.SetUndo(LegacyUndoType.SetAnchorBoneState, acIndex);

                ac.Bone = index;

                PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs { Anchor = true });
                // After UpdateAnchorList, the node is looked up again through m_acToNodeTable
                // instead of reusing the old selected node.
                UpdateAnchorList();

                if (m_acToNodeTable.ContainsKey(acIndex))
                    tvBoneAnchor.SelectedNode = m_acToNodeTable[acIndex];

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ウエイトを補助として使う条件を変更する
        /// </summary>
        private void cmbWeightGuide_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Sets how the anchor uses weights as a guide, on the mirror too when mirror sync
            // applies.
            try
            {
                if (m_initFlag)
                    return;

                if (PmxDraw == null || Pmx.Skeleton == null)
                    return;

                int acIndex;
                Anchor ac = GetNodeSelectedAnchor(out acIndex);
                if (ac == null)
                    return;

                bool isMirrorEdit = Pmx.Skeleton.AnchorManager.ContainsMirrorAnchor(ac) && MenuItem_MirrorEditSync.Checked;
                if (isMirrorEdit)
                    UndoManager.SetUndo(LegacyUndoType.SetAnchorExceptState, acIndex);
                else
                    UndoManager.SetUndo(LegacyUndoType.SetAnchorState, acIndex);

                int mirrorAcIndex;
                // The mirror is looked up before the change; its GuideType is only written when
                // isMirrorEdit is true.
                Anchor mirrorAc = Pmx.Skeleton.AnchorManager.GetMirrorAnchor(ac, out mirrorAcIndex);

                // As with the weight mode, the combo's item order must match the AnchorGuideType
                // values.
                ac.GuideType = (AnchorGuideType)cmbWeightGuide.SelectedIndex;
                if(isMirrorEdit)
                    mirrorAc.GuideType= (AnchorGuideType)cmbWeightGuide.SelectedIndex;

                TreeNode node = tvBoneAnchor.SelectedNode;
                if (node != null)
                {
                    SetNodeName_AnchorList(node, ac, acIndex);
                    if (isMirrorEdit && m_acToNodeTable.ContainsKey(mirrorAcIndex))
                    {
                        TreeNode mirrorNode = m_acToNodeTable[mirrorAcIndex];
                        SetNodeName_AnchorList(mirrorNode, mirrorAc, mirrorAcIndex);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// アンカー頂点Index「０」を、アンカーの座標として固定するかどうか
        /// </summary>
        private void chkFixR_CheckedChanged(object sender, EventArgs e)
        {
            // Sets FixR on IRAnchor anchors; other anchor kinds return without a model update.
            try
            {
                if (m_initFlag)
                    return;

                if (PmxDraw == null || Pmx.Skeleton == null)
                    return;

                int acIndex;
                Anchor ac = GetNodeSelectedAnchor(out acIndex);
                if (ac == null)
                    return;

                UndoManager.SetUndo(LegacyUndoType.SetAnchorState, acIndex);

                // The stored FixR is the negation of the check box state: checked sets FixR to
                // false.
                if (ac is IRAnchor)
                {
                    (ac as IRAnchor).FixR = !chkFixR.Checked;
                }
                else
                {
                    return;
                }

                PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs { Anchor = true });
                TreeNode node = tvBoneAnchor.SelectedNode;
                // Reselecting the node raises AfterSelect, which refreshes the description and the
                // anchor vertex count used for view selection.
                tvBoneAnchor.SelectedNode = null;   // 説明の表示を更新するため、再選択する
                tvBoneAnchor.SelectedNode = node;
            }
            catch (Exception)
            {
            }
        }

        #endregion  // -------------------------------------------------------------------------------------------- //

        #region TextBoxイベント

        /// <summary>
        /// TextBoxの初期イベント化
        /// </summary>
        private void InitializeTextEvent()
        {
            // All nine boxes share one handler, which works out the field from the sender. Each
            // call adds another subscription, so this runs once per form.
            txtAnchorName.KeyDown += new KeyEventHandler(Event_Text_KeyDown);
            txtVertex_PosX.KeyDown += new KeyEventHandler(Event_Text_KeyDown);
            txtVertex_PosY.KeyDown += new KeyEventHandler(Event_Text_KeyDown);
            txtVertex_PosZ.KeyDown += new KeyEventHandler(Event_Text_KeyDown);
            txtVertex_R.KeyDown += new KeyEventHandler(Event_Text_KeyDown);
            txtMaskMaterial.KeyDown += new KeyEventHandler(Event_Text_KeyDown);
            txtExceptMaterial.KeyDown += new KeyEventHandler(Event_Text_KeyDown);
            txtMaskVertex.KeyDown += new KeyEventHandler(Event_Text_KeyDown);
            txtExceptVertex.KeyDown += new KeyEventHandler(Event_Text_KeyDown);
        }

        /// <summary>
        /// 名前や値を変更するイベント
        /// </summary>
        private void Event_Text_KeyDown(object sender, KeyEventArgs e)
        {
            // Commits a text box's value to the selected anchor when Enter is pressed.
            try
            {
                if (PmxDraw == null || Pmx.Skeleton == null)
                    return;

                // Only Enter commits a value; any other key leaves the anchor as it is while the
                // user types.
                if (e.KeyCode != Keys.Return)
                    return;

                TextBox txt = sender as TextBox;
                if (txt == null)
                    return;

                int acIndex;
                Anchor ac = GetNodeSelectedAnchor(out acIndex);
                if (ac == null)
                    return;

                // The buffer is taken before any edit and committed only if enableEdit ends up
                // true, so rejected or unparsable input leaves no undo entry.
                LegacyUndoBuffer buffer = UndoManager.ConvertUndoBuffer(LegacyUndoType.SetAnchorState, acIndex);

                bool enableEdit = false;
                bool nodeReset = false;

                if(txt == txtAnchorName)
                {
                    string newName = txtAnchorName.Text;
                    if(string.IsNullOrEmpty(newName))
                    {
                        // Empty names are rejected and the box is restored to the current name.
                        MessageBox.Show("无法设定空名.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        txtAnchorName.Text = ac.Name;
                        return;
                    }

                    // The table is built from every anchor's name. A matching key rejects the new
                    // name and restores the old one.
                    var nameTable = Pmx.Skeleton.AnchorManager.AnchorList.ListToTable((int index) => Pmx.Skeleton.AnchorManager.AnchorList[index].Name);
                    if (nameTable.ContainsKey(newName))
                    {
                        MessageBox.Show("无法设定成和其他锚点同名.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        txtAnchorName.Text = ac.Name;
                        return;
                    }

                    // nodeReset is set only for a rename, since only the name appears in the node
                    // label here.
                    ac.Name = newName;
                    enableEdit = true;
                    nodeReset = true;
                }
                else if (txt == txtVertex_PosX || txt == txtVertex_PosY || txt == txtVertex_PosZ)
                {
                    // All three coordinate boxes are parsed, whichever box received Enter. For
                    // example, with X "1.5", Y "abc" and Z "2", X and Z are updated and Y keeps
                    // its old value.
                    int index = cmbVertexIndex.SelectedIndex;
                    if (ac.Position.InRange(index))
                    {
                        float value;
                        if (float.TryParse(txtVertex_PosX.Text, out value))
                        {
                            ac.Position[index].X = value;
                            enableEdit = true;
                        }
                        if (float.TryParse(txtVertex_PosY.Text, out value))
                        {
                            ac.Position[index].Y = value;
                            enableEdit = true;
                        }
                        if (float.TryParse(txtVertex_PosZ.Text, out value))
                        {
                            ac.Position[index].Z = value;
                            enableEdit = true;
                        }
                    }
                }
                else if (txt == txtVertex_R)
                {
                    float value;
                    // Radius input applies only to IRAnchor anchors and goes through SetR.
                    // Unparsable text changes nothing.
                    if ((ac is IRAnchor) && float.TryParse(txtVertex_R.Text, out value ))
                    {
                        (ac as IRAnchor).SetR(value);
                        enableEdit = true;
                    }
                }
                else if (txt == txtMaskMaterial)
                {
                    // The list is cleared first, so empty text leaves no mask, which AfterSelect
                    // treats as all materials.
                    ac.MaskMaterialList.Clear();
                    if (txtMaskMaterial.Text.Length > 0)
                        ac.MaskMaterialList.AddRange(PmxEditor.CE.SeparateTextToNum(txtMaskMaterial.Text));
                    enableEdit = true;
                }
                else if (txt == txtExceptMaterial)
                {
                    // An empty exclude list excludes nothing.
                    ac.ExceptMaterialList.Clear();
                    if (txtExceptMaterial.Text.Length > 0)
                        ac.ExceptMaterialList.AddRange(PmxEditor.CE.SeparateTextToNum(txtExceptMaterial.Text));
                    enableEdit = true;
                }
                else if (txt == txtMaskVertex)
                {
                    // Empty text leaves the vertex mask empty, meaning all vertices during
                    // automatic mask selection.
                    ac.MaskVertexList.Clear();
                    if (txtMaskVertex.Text.Length > 0)
                        ac.MaskVertexList.AddRange(PmxEditor.CE.SeparateTextToNum(txtMaskVertex.Text));
                    enableEdit = true;
                }
                else if (txt == txtExceptVertex)
                {
                    // The exclude list is rebuilt from the text, replacing the earlier entries.
                    ac.ExceptVertexList.Clear();
                    if (txtExceptVertex.Text.Length > 0)
                        ac.ExceptVertexList.AddRange(PmxEditor.CE.SeparateTextToNum(txtExceptVertex.Text));
                    enableEdit = true;
                }

                if (enableEdit)
                {
                    UndoManager.SetUndo(buffer);
                    // The tree label is refreshed only after a rename; other edits only need the
                    // model refresh below.
                    if (nodeReset)
                    {
                        TreeNode node = tvBoneAnchor.SelectedNode;
                        if (node != null)
                            SetNodeName_AnchorList(node, ac, acIndex);
                    }
                    PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs { Anchor = true });
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion  // -------------------------------------------------------------------------------------------- //

    }
}
