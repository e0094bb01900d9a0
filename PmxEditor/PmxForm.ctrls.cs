/*
 * Connects the form's edit buttons, combo boxes, list double-clicks and a key handler to code that
 * changes the loaded model m_pmx in place. Most handlers read the current selection from a list
 * control, record an undo entry through UndoManager, and then change vertices, faces, bones, IK
 * links, morphs, joints or soft bodies. They finish by calling ReSelectListCtrl on the list and
 * refreshing the view. Every handler body sits in a try/catch that discards exceptions, so an edit
 * that fails partway keeps the changes made before the throw. The handlers share only the form's
 * fields. Calling SetEvent_EditCtrl again adds a second subscription to every event, so each edit
 * would then run twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Form;
using PEPlugin.Pmx;
using PEPlugin.Pmd;
using PEPlugin.SDX;
using SlimDX;
using PmxLib;

namespace PmxEditor
{
    /// <summary>
    /// PMXファイル編集画面
    /// </summary>
    internal partial class PmxForm
    {
        /// <summary>
        /// 編集コントロールにイベント登録
        /// </summary>
        private void SetEvent_EditCtrl()
        {
            #region 頂点

            {
                // Normalizes the weights of each selected vertex. The undo buffer is built from
                // the same index list before any vertex changes, so Undo restores exactly the
                // vertices this loop may touch.
                btnVertex_NormalizeWeight.Click += (sender, e) =>
                {
                    try
                    {
                        //選択行
                        int[] indexs = GetSelectedIndices(lstVertex, true);
                        // An empty selection returns before any undo entry is recorded, so
                        // clicking with nothing selected leaves the undo history unchanged.
                        if(indexs.Length <= 0) return;

                        // The menu item's check state is read once and passed to NormalizeWeight
                        // as its FullFill argument, so every selected vertex in this click uses
                        // the same setting.
                        bool FullFill = MenuItem_Vertex_Normalize_WeightSum.Checked;
                        
                        //Undo
                        UndoManager.SetUndo(UndoManager.CreateVertexsBuffer(indexs, true));
                        
                        //頂点の変更
                        foreach(int ix in indexs)
                        {
                            // Indices that CP.InRange rejects are skipped without ending the loop,
                            // so the remaining vertices are still processed.
                            if(!CP.InRange(m_pmx.VertexList, ix)) continue;

                            m_pmx.VertexList[ix].NormalizeWeight(FullFill);
                        }

                        //リスト再描画
                        ReSelectListCtrl(lstVertex);

                        // Uses RegisterViewUpdate rather than the direct UpdateView call that the
                        // face handlers use.
                        this.RegisterViewUpdate();
                    }
                    catch (Exception) { }
                };
            }
            #endregion

            #region 面

            //反転
            btnFace_Reverse.Click += (sender, e) =>
            {
                // Reverses the winding of each selected face by swapping its second and third
                // indices. FaceList is a flat index list with three entries per face, so list row
                // r covers FaceList[r*3] to FaceList[r*3+2]. For example, row 2 holding (10, 11,
                // 12) in slots 6 to 8 becomes (10, 12, 11).
                try
                {
                    // When this box is checked, the vertices used by the reversed faces also get
                    // their normals negated, so their direction follows the flipped winding.
                    bool with_set_vertex_normal = chkFace_NormalReverse.Checked;


                    // Undo buffers are gathered in this list and committed as one SetUndo call at
                    // the end, so a single Undo reverts both the index swap and any normal flip.
                    List<LegacyUndoBuffer> undos = new List<LegacyUndoBuffer>();

                    //選択行
                    int count = this.lstFace.SelectedItems.Count;
                    if(count <= 0) return;

                    //Undo
                    if(count == 1)
                    {
                        // For a single selected face, only its three index slots are saved as
                        // PmxFaceUpdate entries. SelectedIndex times three gives the first slot,
                        // so row 4 saves slots 12, 13 and 14. With several faces selected, the
                        // whole face list is saved as one PmxFace entry instead.
                        int ix = lstFace.SelectedIndex * 3;
                        // Only the first slot of the face is checked with CP.InRange before the
                        // undo entries are built.
                        if(!CP.InRange(m_pmx.FaceList, ix)) return;

                        undos.Add(UndoManager.ConvertUndoBuffer(LegacyUndoType.PmxFaceUpdate, ix));
                        undos.Add(UndoManager.ConvertUndoBuffer(LegacyUndoType.PmxFaceUpdate, ix + 1));
                        undos.Add(UndoManager.ConvertUndoBuffer(LegacyUndoType.PmxFaceUpdate, ix + 2));
                    }
                    else undos.Add(UndoManager.ConvertUndoBuffer(LegacyUndoType.PmxFace, 0));

                    // vxTable stays null when normals are not to be flipped. The closure below
                    // tests it for null, so this one variable carries the option into the closure.
                    Dictionary<int, int> vxTable = null;
                    if (with_set_vertex_normal)
                    {
                        vxTable = new Dictionary<int, int>();
                    }

                    //反転処理クロージャ
                    Action<int> reverse = ixc => 
                    {
                        // The dictionary acts as a set: every value is 0 and only the keys matter.
                        // A vertex shared by several reversed faces is therefore recorded once,
                        // and its normal is negated once rather than once per face.
                        if (vxTable != null)
                        {
                            int ix0 = m_pmx.FaceList[ixc];
                            int ix1 = m_pmx.FaceList[ixc + 1];
                            int ix2 = m_pmx.FaceList[ixc + 2];
                            if (!vxTable.ContainsKey(ix0)) vxTable.Add(ix0, 0);
                            if (!vxTable.ContainsKey(ix1)) vxTable.Add(ix1, 0);
                            if (!vxTable.ContainsKey(ix2)) vxTable.Add(ix2, 0);
                        }
                        // Only slots 1 and 2 are exchanged. Slot 0 keeps its vertex while the
                        // orientation of the triangle flips.
                        var tmp = m_pmx.FaceList[ixc + 1];
                        m_pmx.FaceList[ixc + 1] = m_pmx.FaceList[ixc + 2];
                        m_pmx.FaceList[ixc + 2] = tmp;
                    };

                    //選択行
                    int[] indexs = GetSelectedIndices(lstFace, true);
                    // Each selected row index is multiplied by three to reach the first slot of
                    // that face in FaceList.
                    for(int i = 0; i < indexs.Length; i++ )
                    {
                        reverse(indexs[i] * 3);
                    }
                    // vxTable is non-null here because it was created under this same condition.
                    if (with_set_vertex_normal)
                    {
                        // The vertex keys are copied into an array, and the vertex undo buffer is
                        // built from it before any normal is changed. The buffer therefore holds
                        // the normals as they were before the flip.
                        int[] keys = new int[vxTable.Keys.Count];
                        vxTable.Keys.CopyTo(keys, 0);
                        undos.Add(UndoManager.CreateVertexsBuffer(keys, false));
                        foreach(int v in vxTable.Keys)
                        {
                            // Negation reverses the normal. Keys outside VertexList are skipped
                            // here, although they were already passed to the undo buffer above.
                            if (m_pmx.VertexList.InRange(v)) m_pmx.VertexList[v].Normal = -(m_pmx.VertexList[v].Normal);
                        }
                    }

                    //Undo
                    if(undos.Count > 0) UndoManager.SetUndo(undos.ToArray());

                    //リスト更新
                    ReSelectListCtrl(lstFace, this.UpdateList_Face);

                    //画面更新
                    this.UpdateView();

                }
                catch(Exception) { }
            };

            //法線0-1-2に法線方向を揃える
            btnFace_Normalize.Click += (sender, e) =>
            {
                // Rotates each selected face's three indices so that the smallest vertex index
                // comes first. The cyclic order is kept, so the triangle's winding does not
                // change. Undo follows the same split as face reversal: per-slot entries for one
                // face, and the whole face list for several.
                try
                {
                    //選択行
                    int count = this.lstFace.SelectedItems.Count;
                    if(count <= 0) return;

                    //Undo
                    if(count == 1)
                    {
                        // SelectedIndex times three gives the face's first slot in the flat
                        // FaceList, for example row 7 maps to slots 21, 22 and 23.
                        int ix = lstFace.SelectedIndex * 3;
                        if(!CP.InRange(m_pmx.FaceList, ix)) return;

                        // The three per-slot PmxFaceUpdate buffers are committed together as one
                        // undo step.
                        UndoManager.SetUndo(new LegacyUndoBuffer[] {
                            UndoManager.ConvertUndoBuffer(LegacyUndoType.PmxFaceUpdate, ix),
                            UndoManager.ConvertUndoBuffer(LegacyUndoType.PmxFaceUpdate, ix+1),
                            UndoManager.ConvertUndoBuffer(LegacyUndoType.PmxFaceUpdate, ix+2),
                        });
                    }
                    else UndoManager.SetUndo(LegacyUndoType.PmxFace);

                    // Each case moves the entries by rotation rather than by a swap. The order
                    // 0-1-2 therefore stays cyclically the same, and the face's facing direction
                    // is kept.
                    Action<int> normalize = ixc => 
                    {
                        int ix0 = m_pmx.FaceList[ixc];
                        int ix1 = m_pmx.FaceList[ixc + 1];
                        int ix2 = m_pmx.FaceList[ixc + 2];

                        // The face is left as it is when slot 0 already holds a strict minimum.
                        // With a tie such as (5, 5, 7), this test fails and the rotation below
                        // still runs.
                        if(ix0 < ix1 && ix0 < ix2) return;

                        // If ix1 < ix2, ix1 is the smallest and the order becomes (ix1, ix2, ix0);
                        // otherwise it becomes (ix2, ix0, ix1). For example, (7, 3, 5) becomes (3,
                        // 5, 7), and (7, 5, 3) becomes (3, 7, 5).
                        if(ix1 < ix2)
                        {
                            m_pmx.FaceList[ixc] = ix1;
                            m_pmx.FaceList[ixc + 1] = ix2;
                            m_pmx.FaceList[ixc + 2] = ix0;
                        }
                        else
                        {
                            m_pmx.FaceList[ixc] = ix2;
                            m_pmx.FaceList[ixc + 1] = ix0;
                            m_pmx.FaceList[ixc + 2] = ix1;
                        }
                    };

                    //選択行
                    int[] indexs = GetSelectedIndices(lstFace, true);
                    // The row indices come from GetSelectedIndices. Each is scaled by three before
                    // being passed to the closure.
                    for(int i = 0; i < indexs.Length; i++)
                    {
                        normalize(indexs[i] * 3);
                    }

                    //リスト更新
                    ReSelectListCtrl(lstFace, this.UpdateList_Face);

                    //画面更新
                    this.UpdateView();

                }
                catch(Exception) { }
            };

            //選択面の法線を参照先に
            btnFace_NormalVCopy.Click += (sender, e) =>
            {
                // Computes the normal of the face at lstFace.SelectedIndex and puts it in
                // PmxValueCopy for pasting elsewhere. With several rows selected, only that one
                // row is used. No model data changes, so no undo entry is recorded.
                try
                {
                    //選択行
                    int count = this.lstFace.SelectedItems.Count;
                    if(count <= 0) return;

                    int ix_base = lstFace.SelectedIndex * 3;
                    int ix0 = m_pmx.FaceList[ix_base];
                    int ix1 = m_pmx.FaceList[ix_base + 1];
                    int ix2 = m_pmx.FaceList[ix_base + 2];

                    // All three vertex indices must lie inside VertexList; otherwise nothing is
                    // copied.
                    if(m_pmx.VertexList.InRange(ix0) &&
                        m_pmx.VertexList.InRange(ix1) &&
                        m_pmx.VertexList.InRange(ix2))
                    {
                        // The three positions are passed in face order 0, 1, 2.
                        Vector3 normal = CMath.GetFaceNormal(m_pmx.VertexList[ix0].Position, m_pmx.VertexList[ix1].Position, m_pmx.VertexList[ix2].Position);
                        PmxValueCopy.Copy(new PmxValueData(normal));
                    }
                }
                catch(Exception) { }
            };

            #endregion

            #region 骨

            //追加ボーンへのリンクを付与
            btnBone_SetToFromParent.Click += (sender, e) =>
            {
                // For each selected bone, this counts the bones whose Parent is that bone. When
                // there is exactly one such child, the bone's display target is set to that child
                // through the ToBone flag and To_Bone.
                try
                {
                    //選択行
                    int count = lstBone.SelectedItems.Count;
                    if(count <= 0) return;

                    // With several bones selected, the user must answer Yes. Any other answer
                    // returns before undo is recorded or any bone changes.
                    if (count > 1 && MessageBox.Show("将选择骨骼的表示先从所有亲参照（仅单一）当中设定.可以吗?", "确认", MessageBoxButtons.YesNo , MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                    {
                        return;
                    }

                    int[] indexs = GetSelectedIndices(lstBone, true);

                    // One bone is saved as a PmxBone entry with its index; several bones are saved
                    // as a PmxBones entry with the whole index array.
                    if (indexs.Length == 1)
                    {
                        UndoManager.SetUndo(LegacyUndoType.PmxBone, indexs[0]);
                    }
                    else
                    {
                        UndoManager.SetUndo(LegacyUndoType.PmxBones, indexs);
                    }

                    // Records whether any bone had more than one child, so that one warning
                    // appears after the loop rather than one per bone.
                    bool has_plural = false;
                    for (int s = 0; s < indexs.Length; s++)
                    {
                        int ix = indexs[s];

                        if(!CP.InRange(m_pmx.BoneList, ix)) continue;

                        // to keeps the last matching child and c counts the matches. Only c == 1
                        // leads to a change, so "last" and "only" are then the same bone.
                        int to = -1;
                        int c = 0;
                        // The whole BoneList is scanned for every selected bone, so the work grows
                        // with the selection size times the bone count.
                        for(int i = 0; i < m_pmx.BoneList.Count; i++ )
                        {
                            // The bone itself is skipped, so a bone whose Parent is its own index
                            // is not counted as its own child.
                            if(ix == i) continue;

                            // Entries for which CP.SafeGet returns null are skipped.
                            var bn = CP.SafeGet(m_pmx.BoneList, i);
                            if(bn == null) continue;

                            if(bn.Parent == ix)
                            {
                                to = i;
                                c++;
                            }
                        }

                        // For example, if bone 5 has only bone 6 as a child, bone 5 gets the
                        // ToBone flag and To_Bone = 6. A bone with no children has c == 0; it is
                        // left unchanged and causes no warning.
                        if(c == 1 && CP.InRange(m_pmx.BoneList, to))//ボーンリンクが１つの場合にリンク先設定
                        {
                            m_pmx.BoneList[ix].SetFlag(PmxBone.BoneFlags.ToBone, true);
                            m_pmx.BoneList[ix].To_Bone = to;
                        }
                        else if(c > 1)//ボーンリンクが複数らしいのでエラー表示
                        {
                            // Bones with several children keep their current display target.
                            has_plural = true;
                        }
                    }

                    if (has_plural)
                    {
                        string mess = "";
                        // The warning text differs depending on whether one bone or several were
                        // selected.
                        if(count > 1) mess = "复数的骨骼当中包含被亲参照的对象.";
                        else          mess = "复数的骨骼当中被亲参照中.";
                        MessageBox.Show(mess, "错误", MessageBoxButtons.OK , MessageBoxIcon.Warning);
                    }

                    //リスト更新
                    ReSelectListCtrl(lstBone);

                    //画面更新
                    this.UpdateView_Bone();

                }
                catch(Exception) { }
            };

            //追加回軸を 回軸[M] へのベクトルに設定
            btnBone_SetAxisTo.Click += (sender, e) =>
            {
                // Sets the fixed axis of the selected bones. A multi-bone selection needs
                // confirmation first. The undo entry is then recorded, and CE.SetBoneFixAxis
                // receives the whole index array.
                try
                {
                    //選択行
                    int count = lstBone.SelectedItems.Count;
                    if(count <= 0) return;

                    if(count > 1 && MessageBox.Show("将选择的固定轴向所有表示先方向设定.可以吗?", "确认", MessageBoxButtons.YesNo , MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                    {
                        return;
                    }

                    int[] indexs = GetSelectedIndices(lstBone, true);

                    if (indexs.Length == 1)
                    {
                        UndoManager.SetUndo(LegacyUndoType.PmxBone, indexs[0]);
                    }
                    else
                    {
                        UndoManager.SetUndo(LegacyUndoType.PmxBones, indexs);
                    }

                    // The undo entry above covers the same indices passed here, so Undo restores
                    // every bone this call may change.
                    CE.SetBoneFixAxis(m_pmx, indexs);

                    //リスト更新
                    ReSelectListCtrl(lstBone);

                    //画面更新
                    this.UpdateView_Bone();

                }
                catch(Exception) { }
            };

            //ローカル軸設定 localX=X方向,localZ=Z方向
            btnBone_SetLocalTo.Click += (sender, e) =>
            {
                // Follows the same confirm, undo, apply and refresh sequence as the fixed-axis
                // button, but calls CE.SetBoneLocalAxis.
                try
                {
                    //選択行
                    int count = lstBone.SelectedItems.Count;
                    if(count <= 0) return;

                    if (count > 1 && MessageBox.Show("将选择的Local轴向所有表示先方向设定.可以吗?", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                    {
                        return;
                    }

                    int[] indexs = GetSelectedIndices(lstBone, true);

                    if (indexs.Length == 1)
                    {
                        UndoManager.SetUndo(LegacyUndoType.PmxBone, indexs[0]);
                    }
                    else
                    {
                        UndoManager.SetUndo(LegacyUndoType.PmxBones, indexs);
                    }


                    // The whole selected index array is handed over in one call, so any per-bone
                    // handling happens inside CE.SetBoneLocalAxis.
                    CE.SetBoneLocalAxis(m_pmx, indexs);

                    //リスト更新
                    ReSelectListCtrl(lstBone);

                    //画面更新
                    this.UpdateView_Bone();

                }
                catch(Exception) { }
            };

            #endregion

            #region IKリンク

            //選択IKの制限角度クリア
            btnIK_LimitClear.Click += (sender, e) =>
            {
                // Clears the rotation limits of the selected IK links on the first selected bone
                // by setting High and Low to zero vectors. Both the bone list and the IK link list
                // must have a selection.
                try
                {
                    //選択行
                    int count_bn = lstBone.SelectedItems.Count;
                    if(count_bn <= 0) return;

                    int count_ik = lstIKLink.SelectedItems.Count;
                    if(count_ik <= 0) return;

                    // Only indexs_bn[0] is used; any other selected bones are ignored.
                    int[] indexs_bn = GetSelectedIndices(lstBone, true);
                    if(indexs_bn.Length <= 0) return;

                    int[] indexs_ik = GetSelectedIndices(lstIKLink, true);
                    if(indexs_ik.Length <= 0) return;

                    PmxBone bone = m_pmx.BoneList[indexs_bn[0]];
                    // Returns only when the bone lacks the IK flag and also has no links. A bone
                    // with either the flag or at least one link continues.
                    if(!bone.GetFlag(PmxBone.BoneFlags.IK) && bone.IK.LinkList.Count <= 0) return;

                    // The undo entry covers the whole bone, because the link list is stored inside
                    // the bone.
                    UndoManager.SetUndo(LegacyUndoType.PmxBone, indexs_bn[0]);

                    for(int i = 0; i < indexs_ik.Length; i++ )
                    {
                        int ix_ik = indexs_ik[i];

                        //リンクの回転制限クリア
                        if(!CP.InRange(bone.IK.LinkList, ix_ik)) continue;
                        // High and Low both become zero; link indices outside LinkList were
                        // skipped above.
                        bone.IK.LinkList[ix_ik].High = Vector3.Zero;
                        bone.IK.LinkList[ix_ik].Low = Vector3.Zero;
                    }

                    //リスト更新
                    ReSelectListCtrl(lstIKLink);

                    //画面更新
                    this.UpdateView_Bone();

                }
                catch(Exception) { }
            };

            #endregion

            #region モーフ

            //モーフ種類更新
            btnMorph_KindTo.Click += (sender, e) =>
            {
                // Changes the selected morph's kind between Vertex and the UV kinds listed in the
                // combo. Each offset is rebuilt as the other offset type with the same Index.
                try
                {
                    int ix_m = lstMorph.SelectedIndex;
                    if(!CP.InRange(m_pmx.MorphList, ix_m)) return;

                    // The combo position is translated through MorphKindToList, so combo item 0 is
                    // the first entry of that list and not a raw enum value.
                    int ixc = cmbMorph_KindTo.SelectedIndex;
                    if(!CP.InRange(MorphKindToList, ixc)) return;

                    PmxMorph.OffsetKind kind = MorphKindToList[ixc];

                    PmxMorph mor = m_pmx.MorphList[ix_m];

                    // Choosing the morph's current kind returns before any undo entry is recorded.
                    if(mor.Kind == kind) return;

                    // Only vertex and UV morphs are converted; every other morph kind returns
                    // here.
                    if(!mor.IsVertex && !mor.IsUV) return;

                    UndoManager.SetUndo(LegacyUndoType.PmxMorph, ix_m);

                    // The branch tests the morph's old Kind. Vertex offsets become four-component
                    // UV offsets through ToV4, and W is then forced to 0 whatever ToV4 produced.
                    if(mor.Kind == PmxMorph.OffsetKind.Vertex)//頂点->UV
                    {
                        for(int i = 0; i < mor.OffsetList.Count; i++ )
                        {
                            var bs = mor.OffsetList[i] as PmxVertexMorph;
                            var v = (new V3(bs.Offset)).ToV4();
                            v.W = 0;

                            mor.OffsetList[i] = new PmxUVMorph() { Index = bs.Index, Offset = v };
                        }
                    }
                    else if(kind == PmxMorph.OffsetKind.Vertex)//UV->頂点
                    {
                        // This branch is reached when the old kind is not Vertex and the target is
                        // Vertex, and ToV3 builds the three-component offset. When both kinds are
                        // UV kinds, neither branch runs and only Kind changes below, so the
                        // offsets stay PmxUVMorph objects.
                        for(int i = 0; i < mor.OffsetList.Count; i++ )
                        {
                            var bs = mor.OffsetList[i] as PmxUVMorph;
                            var v = (new V4(bs.Offset)).ToV3();

                            mor.OffsetList[i] = new PmxVertexMorph() { Index = bs.Index, Offset = v };
                        }
                    }

                    // Kind is assigned after the conversion because the first branch test reads
                    // the old mor.Kind. Assigning it earlier would send a Vertex-to-UV change into
                    // the wrong branch.
                    mor.Kind = kind;

                    //リスト更新
                    ReSelectListCtrl(lstMorph);

                    //画面更新
                    this.RegisterViewUpdate();

                }
                catch(Exception) { }
            };

            // One handler shared by the edit button and the offset list double-click. With one
            // offset selected, it edits that PmxMaterialMorph directly. With several, it edits a
            // new PmxMaterialMorph and then writes a clone carrying its Op and Data into each
            // selected slot, keeping each slot's own Index.
            var editMaterialMorph = new EventHandler(
            (sender, e) => {
                try
                {
                    int ix_m = lstMorph.SelectedIndex;
                    if(!CP.InRange(m_pmx.MorphList, ix_m)) return;
    
                    var mor = m_pmx.MorphList[ix_m];
                    if(!mor.IsMaterial) return;
    
                    int[] indexs = GetSelectedIndices(lstMorphOffset, true);
                    PmxMaterialMorph base_mat = null;
                    bool multi = false;
    
                    // With no offset selected, base_mat stays null and the handler returns at the
                    // null check below.
                    if(indexs.Length == 1)
                    {
                        // The single-edit path uses SelectedIndex rather than indexs[0].
                        int ix_ofst = lstMorphOffset.SelectedIndex;
                        if(!CP.InRange(mor.OffsetList, ix_ofst)) return;
    
                        // The as-cast gives null for an offset that is not a PmxMaterialMorph,
                        // which ends the handler at the null check.
                        base_mat = mor.OffsetList[ix_ofst] as PmxMaterialMorph;
                    }
                    else if(indexs.Length > 1)
                    {
                        base_mat = new PmxMaterialMorph();
                        multi = true;
                    }
    
                    if(base_mat == null) return;
    
                    // The dialog is disposed by the using block whatever the result.
                    using(var mf = new MaterialMorphForm())
                    {
                        // In multi mode the dialog starts from a fresh PmxMaterialMorph's values,
                        // not from any selected offset.
                        mf.Set(base_mat.Op, base_mat.Data);
                        if(multi) mf.Text += "- 复数设定";
                        // Undo is recorded only after OK. Cancel leaves both the model and the
                        // undo history unchanged.
                        if(mf.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                        {
                            UndoManager.SetUndo(LegacyUndoType.PmxMorph, ix_m);
    
                            PmxMaterialMorph.OpType op;
                            // In single mode base_mat is the object stored in the morph, so these
                            // two assignments change the model directly and need no copy back.
                            base_mat.Data = mf.Get(out op);
                            base_mat.Op = op;
    
                            // Only the single-edit path re-selects lstMorph; both paths register a
                            // view update.
                            if(multi)
                            {
                                // base_mat is reused on each pass: its Index is replaced with the
                                // target slot's index and a Clone is stored. Storing base_mat
                                // itself would leave every slot sharing one object that ends with
                                // the last Index.
                                for(int i = 0; i < indexs.Length; i++ )
                                {
                                    base_mat.Index = (mor.OffsetList[indexs[i]] as PmxMaterialMorph).Index;
                                    mor.OffsetList[indexs[i]] = base_mat.Clone();
                                }
                            }
                            else
                            {
                                //リスト更新
                                ReSelectListCtrl(lstMorph);
                            }
    
                            //画面更新
                            this.RegisterViewUpdate();
                        }
                    }
                }
                catch(Exception) { }
            });

            //材質編集
            btnMorph_EditMaterial.Click += editMaterialMorph;
            // The double-click runs the same handler with EventArgs.Empty, so it behaves exactly
            // like the button.
            lstMorphOffset.MouseDoubleClick += (sender, e) =>
            {
                try
                {
                    editMaterialMorph(sender, EventArgs.Empty);
                }
                catch(Exception) { }
            };

            #endregion

            #region ジョイント

            //位置を選択ボーンの位置に
            btnJoint_SetBonePos.Click += (sender, e) =>
            {
                // Moves each selected joint to the position of the bone chosen in cmbJoint_Bone.
                // The combo index is used directly as the BoneList index.
                try
                {
                    //選択行
                    int[] indexs = GetSelectedIndices(lstJoint, true);
                    if(indexs.Length <= 0) return;

                    int ix_bn = cmbJoint_Bone.SelectedIndex;
                    // An invalid bone choice returns before undo is recorded.
                    if(!CP.InRange(m_pmx.BoneList, ix_bn)) return;

                    if(indexs.Length == 1)
                    {
                        UndoManager.SetUndo(LegacyUndoType.PmxJoint, indexs[0]);
                    }
                    else
                    {
                        UndoManager.SetUndo(LegacyUndoType.PmxJoints, indexs);
                    }

                    for(int i = 0; i < indexs.Length; i++ )
                    {
                        if(!CP.InRange(m_pmx.JointList, indexs[i])) continue;

                        // SlimDX Vector3 is a struct, so each joint receives its own copy of the
                        // bone's position rather than a link to it.
                        m_pmx.JointList[indexs[i]].Position = m_pmx.BoneList[ix_bn].Position;
                    }

                    //リスト更新
                    ReSelectListCtrl(lstJoint);

                    //画面更新
                    this.UpdateView_Joint();

                }
                catch(Exception) { }
            };

            //制限角度初期化
            btnJoint_InitLimit.Click += (sender, e) =>
            {
                // Calls ClearLimit on every selected joint that CP.InRange accepts, after saving a
                // single-joint or multi-joint undo entry.
                try
                {
                    //選択行
                    int[] indexs = GetSelectedIndices(lstJoint, true);
                    if(indexs.Length <= 0) return;

                    if(indexs.Length == 1)
                    {
                        UndoManager.SetUndo(LegacyUndoType.PmxJoint, indexs[0]);
                    }
                    else
                    {
                        UndoManager.SetUndo(LegacyUndoType.PmxJoints, indexs);
                    }

                    foreach(int ix in indexs)
                    {
                        if(CP.InRange(m_pmx.JointList, ix)) m_pmx.JointList[ix].ClearLimit();
                    }

                    //リスト更新
                    ReSelectListCtrl(lstJoint);

                    //画面更新
                    this.UpdateView_Joint();

                }
                catch(Exception) { }
            };

            //調整パラメータ初期化
            btnJoint_InitPara.Click += (sender, e) =>
            {
                // Calls ClearParameter on every selected joint that CP.InRange accepts, using the
                // same undo split as the limit reset.
                try
                {
                    //選択行
                    int[] indexs = GetSelectedIndices(lstJoint, true);
                    if(indexs.Length <= 0) return;

                    if(indexs.Length == 1)
                    {
                        UndoManager.SetUndo(LegacyUndoType.PmxJoint, indexs[0]);
                    }
                    else
                    {
                        UndoManager.SetUndo(LegacyUndoType.PmxJoints, indexs);
                    }

                    foreach(int ix in indexs)
                    {
                        if(CP.InRange(m_pmx.JointList, ix)) m_pmx.JointList[ix].ClearParameter();
                    }

                    //リスト更新
                    ReSelectListCtrl(lstJoint);

                    //画面更新
                    this.UpdateView_Joint();

                }
                catch(Exception) { }
            };

            //回転の方向設定
            cmbJoint_AxisDir.SelectedIndexChanged += (sender, e) =>
            {
                // Sets each selected joint's Rotation from the direction chosen in
                // cmbJoint_AxisDir. Setting the combo's SelectedIndex in code also raises this
                // event and rewrites the rotations.
                try
                {
                    //選択行
                    int[] indexs = GetSelectedIndices(lstJoint, true);
                    if(indexs.Length <= 0) return;

                    int ix_dir = cmbJoint_AxisDir.SelectedIndex;
                    // Item 0, or -1 when nothing is chosen, counts as no direction and returns
                    // before undo.
                    if(ix_dir <= 0) return;

                    if(indexs.Length == 1)
                    {
                        UndoManager.SetUndo(LegacyUndoType.PmxJoint, indexs[0]);
                    }
                    else
                    {
                        UndoManager.SetUndo(LegacyUndoType.PmxJoints, indexs);
                    }

                    for(int i = 0; i < indexs.Length; i++ )
                    {
                        var j = CP.SafeGet(m_pmx.JointList, indexs[i]);
                        if(j == null) continue;

                        // defRot starts at zero. Any kind or index not matched below, including
                        // joint kinds outside these branches, therefore resets Rotation to zero.
                        Vector3 defRot = Vector3.Zero;
                        // For ConeTwist and Slider: item 1 keeps zero, 2 gives Q.D2R(180) on Y, 3
                        // and 4 give Q.D2R(90) and Q.D2R(-90) on Z, and 5 and 6 give Q.D2R(90) and
                        // Q.D2R(-90) on Y.
                        if((j.Kind == PmxJoint.JointKind.ConeTwist) || (j.Kind == PmxJoint.JointKind.Slider))
                        {
                            switch(ix_dir)
                            {
                                case 1:                                                      break;
                                case 2: defRot.Y = Q.D2R(180);                               break;
                                case 3: defRot.Z = Q.D2R( 90);                               break;
                                case 4: defRot.Z = Q.D2R(-90);                               break;
                                case 5: defRot.Y = Q.D2R( 90);                               break;
                                case 6: defRot.Y = Q.D2R(-90);                               break;
                            }
                        }
                        else if (j.Kind == PmxJoint.JointKind.Hinge)
                        {
                            // For Hinge: items 1 and 2 give Q.D2R(-90) and Q.D2R(90) on Y, 3 and 4
                            // give Q.D2R(90) and Q.D2R(-90) on X, and 6 gives Q.D2R(180) on Y.
                            // Item 5 has no case and leaves zero.
                            switch (ix_dir)
                            {
                                case 1: defRot.Y = Q.D2R(-90); break;
                                case 2: defRot.Y = Q.D2R(90); break;
                                case 3: defRot.X = Q.D2R(90); break;
                                case 4: defRot.X = Q.D2R(-90); break;
                                case 6: defRot.Y = Q.D2R(180); break;

                            }
                        }

                        // The whole Rotation is replaced rather than combined with the joint's
                        // existing rotation.
                        j.Rotation = defRot;
                    }

                    //リスト更新
                    ReSelectListCtrl(lstJoint);

                    //画面更新
                    this.UpdateView_Joint();

                }
                catch(Exception) { }
            };

            #endregion

            #region 剛体

            #endregion

            #region ソフトボディ

            //アンカー剛体追加
            btnSoftBody_AddAnchorBody.Click += (sender, e) =>
            {
                // Appends one anchor, made from the chosen rigid body, the vertex in the text box
                // and the near flag, to every selected soft body.
                try
                {
                    //選択行
                    int[] indexs = GetSelectedIndices(lstSoftBody, true);
                    if(indexs.Length <= 0) return;

                    // The combo index is shifted down by one to reach BodyList, so item 1 maps to
                    // body 0 and item 0 gives -1.
                    int rb = cmbSoftBody_AnchorBody.SelectedIndex - 1;
                    if(!CP.InRange(m_pmx.BodyList, rb)) return;

                    int vx;
                    // Text that does not parse as an integer returns silently, before any undo
                    // entry is recorded.
                    if(!int.TryParse(txtSoftBody_AnchorBody_Vertex.Text, out vx)) return;
                    if(!CP.InRange(m_pmx.VertexList, vx)) return;


                    if(indexs.Length == 1)
                    {
                        UndoManager.SetUndo(LegacyUndoType.PmxSoftBody, indexs[0]);
                    }
                    else
                    {
                        UndoManager.SetUndo(LegacyUndoType.PmxSoftBodys, indexs);
                    }

                    //リスト更新
                    foreach(int ix in indexs)
                    {
                        if(CP.InRange(m_pmx.SoftBodyList, ix))
                        {
                            // IsNear takes the check box state at click time; the same anchor
                            // values go to every selected soft body.
                            m_pmx.SoftBodyList[ix].BodyAnchorList.Add(new PmxSoftBody.BodyAnchor() { Body = rb, Vertex = vx, IsNear = chkSoftBody_AnchorBodyNear.Checked });
                        }

                        //アンカー剛体の昇順にソート
                        m_pmx.SoftBodyList[ix].NormalizeBodyAnchorList();
                    }

                    //リスト更新
                    ReSelectListCtrl(lstSoftBody);

                    //画面更新
                    this.UpdateView_SoftBody();

                }
                catch(Exception) { }
            };

            //アンカー剛体更新
            btnSoftBody_UpdateAnchorBody.Click += (sender, e) =>
            {
                // Overwrites the selected anchor rows of the first selected soft body with the
                // chosen body, vertex and near flag. Other selected soft bodies get undo entries
                // but no change.
                try
                {
                    //選択行
                    int[] indexs = GetSelectedIndices(lstSoftBody, true);
                    if(indexs.Length <= 0) return;

                    int rb = cmbSoftBody_AnchorBody.SelectedIndex - 1;
                    if(!CP.InRange(m_pmx.BodyList, rb)) return;

                    int vx;
                    if(!int.TryParse(txtSoftBody_AnchorBody_Vertex.Text, out vx)) return;
                    if(!CP.InRange(m_pmx.VertexList, vx)) return;


                    // At least one anchor row must be selected; otherwise the handler returns
                    // before undo.
                    int[] indexs_abn = GetSelectedIndices(lstSoftBody_AnchorBody, true);
                    if(indexs_abn.Length <= 0) return;


                    if(indexs.Length == 1)
                    {
                        UndoManager.SetUndo(LegacyUndoType.PmxSoftBody, indexs[0]);
                    }
                    else
                    {
                        UndoManager.SetUndo(LegacyUndoType.PmxSoftBodys, indexs);
                    }


                    //リスト更新
                    int ix = indexs[0];
                    if(CP.InRange(m_pmx.SoftBodyList, ix))
                    {
                        for(int i = 0; i < indexs_abn.Length; i++ )
                        {
                            // The anchor list's row number is used directly as the position in
                            // BodyAnchorList.
                            var ab = m_pmx.SoftBodyList[ix].BodyAnchorList[indexs_abn[i]];

                            ab.Body = rb;
                            ab.Vertex = vx;
                            ab.IsNear = chkSoftBody_AnchorBodyNear.Checked;
                        }
                    }

                    // Sorting runs only after all rows are edited, so the edit loop above uses the
                    // positions from before the sort.
                    m_pmx.SoftBodyList[ix].NormalizeBodyAnchorList();

                    GetSelectedIndices(lstSoftBody_AnchorBody, true);

                    //リスト更新
                    ReSelectListCtrl(lstSoftBody);
                    // After ReSelectListCtrl refreshes the soft body list, the anchor rows are
                    // selected again by their earlier row numbers.
                    SetSelectedIndices(lstSoftBody_AnchorBody, indexs_abn);

                    //画面更新
                    this.UpdateView_SoftBody();

                }
                catch(Exception) { }
            };

            //アンカー剛体選択頂点ボタン(ツール用)
            btnSoftBody_SetSelectedVertex.Click += (sender, e) =>
            {
                // Copies the first vertex selected in the 3D view into the anchor vertex text box.
                // A soft body must be selected, but the model does not change, so no undo entry is
                // recorded.
                try
                {
                    int[] indexs_sb = GetSelectedIndices(lstSoftBody, true);
                    if(indexs_sb.Length <= 0) return;

                    int[] indexs_vx = this.PmxView.PmxDraw.GetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Vertex, true);
                    if(indexs_vx.Length > 0) this.txtSoftBody_AnchorBody_Vertex.Text = indexs_vx[0].ToString();
                }
                catch(Exception) { }
            };

            //ピン頂点追加(選択)
            btnSoftBody_AddSelectedPinVertex.Click += (sender, e) =>
            {
                // Adds every vertex selected in the 3D view as a pin on each selected soft body.
                // Each soft body's pins are then sorted, and CE.RemoveNonRefferPinVertex is called
                // for it, with its non-negative results added up in removed.
                try
                {
                    int[] indexs_sb = GetSelectedIndices(lstSoftBody, true);
                    if(indexs_sb.Length <= 0) return;

                    int[] indexs_vx = this.PmxView.PmxDraw.GetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Vertex, true);
                    if(indexs_vx.Length <= 0) return;

                    if(indexs_sb.Length == 1)
                    {
                        UndoManager.SetUndo(LegacyUndoType.PmxSoftBody, indexs_sb[0]);
                    }
                    else
                    {
                        UndoManager.SetUndo(LegacyUndoType.PmxSoftBodys, indexs_sb);
                    }

                    int removed = 0;
                    foreach(int ix in indexs_sb)
                    {
                        if(!CP.InRange(m_pmx.SoftBodyList, ix)) continue;
                        // A soft body whose Material index is not accepted for MaterialList is
                        // skipped entirely: no pins, no sorting and no removal.
                        if(!CP.InRange(m_pmx.MaterialList, m_pmx.SoftBodyList[ix].Material)) continue;

                        for(int i = 0; i < indexs_vx.Length; i++ )
                        {
                            if(CP.InRange(m_pmx.VertexList, indexs_vx[i]))
                            {
                                m_pmx.SoftBodyList[ix].VertexPinList.Add(new PmxSoftBody.VertexPin() { Vertex = indexs_vx[i] });
                            }
                        }

                        //頂点Pinの昇順にソート
                        m_pmx.SoftBodyList[ix].NormalizeVertexPinList();
                        
                        //材質範囲外のピン頂点を削除
                        int removed_c = CE.RemoveNonRefferPinVertex(m_pmx, ix);
                        // Negative return values are not added, so only non-negative counts make
                        // up the total.
                        if(removed_c >= 0) removed += removed_c;
                    }

                    // One message reports the combined count for all selected soft bodies and
                    // appears only when it is above zero.
                    if(removed > 0)
                    {
                        MessageBox.Show("将参照外顶点 " + removed + " 件除去.", "确认", MessageBoxButtons.OK );
                    }

                    //リスト更新
                    ReSelectListCtrl(lstSoftBody);

                    //画面更新
                    this.UpdateView_SoftBody();
                }
                catch(Exception) { }
            };

            //ピン頂点初期化
            btnSoftBody_InitPinVertex.Click += (sender, e) =>
            {
                // Empties VertexPinList on each selected soft body after saving undo for all of
                // them.
                try
                {
                    int[] indexs = GetSelectedIndices(lstSoftBody, true);
                    if(indexs.Length <= 0) return;

                    if(indexs.Length == 1)
                    {
                        UndoManager.SetUndo(LegacyUndoType.PmxSoftBody, indexs[0]);
                    }
                    else
                    {
                        UndoManager.SetUndo(LegacyUndoType.PmxSoftBodys, indexs);
                    }

                    foreach(int ix in indexs)
                    {
                        if(CP.InRange(m_pmx.SoftBodyList, ix))
                        {
                            m_pmx.SoftBodyList[ix].VertexPinList.Clear();
                        }
                    }

                    //リスト更新
                    ReSelectListCtrl(lstSoftBody);

                    //画面更新
                    this.UpdateView_SoftBody();
                }
                catch(Exception) { }
            };

            //ピン頂点有効化
            txtSoftBody_PinVertex.KeyDown += (sender, e) =>
            {
                // Applies the pin text on Enter: each selected soft body gets its pins from
                // SetVertexPinFromText and then has them sorted.
                try
                {
                    // The selection is read on every key press, but only Enter goes on to record
                    // undo and change pins.
                    int[] indexs = GetSelectedIndices(lstSoftBody, true);
                    if(indexs.Length <= 0) return;

                    // Any key other than Enter returns here, so typing in the box changes nothing
                    // until Enter is pressed.
                    if(e.KeyCode != Keys.Enter) return;

                    if(indexs.Length == 1)
                    {
                        UndoManager.SetUndo(LegacyUndoType.PmxSoftBody, indexs[0]);
                    }
                    else
                    {
                        UndoManager.SetUndo(LegacyUndoType.PmxSoftBodys, indexs);
                    }

                    foreach(int ix in indexs)
                    {
                        if(CP.InRange(m_pmx.SoftBodyList, ix))
                        {
                            m_pmx.SoftBodyList[ix].SetVertexPinFromText(this.txtSoftBody_PinVertex.Text);

                            //頂点Pinの昇順にソート
                            m_pmx.SoftBodyList[ix].NormalizeVertexPinList();
                        }
                    }

                    //リスト更新
                    ReSelectListCtrl(lstSoftBody);

                    //画面更新
                    this.UpdateView_SoftBody();
                }
                catch(Exception) { }
            };

            //ピン頂点を見る
            btnSoftBody_SelectPinVertex.Click += (sender, e) =>
            {
                // Selects the pins of the first selected soft body as vertices in the 3D view and
                // redraws it. The model is not changed, so no undo entry is recorded.
                try
                {
                    int[] indexs_sb = GetSelectedIndices(lstSoftBody, true);
                    if(indexs_sb.Length <= 0) return;

                    //ソフトボディ
                    int ix = indexs_sb[0];
                    if(!CP.InRange(m_pmx.SoftBodyList, ix)) return;

                    //ピン頂点
                    var sb = m_pmx.SoftBodyList[ix];
                    // A soft body with no pins returns here, leaving the current vertex selection
                    // in the view as it is.
                    if(sb.VertexPinList.Count <= 0) return;
                    
                    // Each pin is reduced to its Vertex index, and the resulting array is passed
                    // to the view's selection.
                    this.PmxView.PmxDraw.SetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Vertex, 
                        sb.VertexPinList.Select(vp => vp.Vertex).ToArray(), true);

                    this.PmxView.PmxDraw.UpdateDraw();
                }
                catch(Exception) { }
            };

            //ソフトボディプリセット
            sbConfig.btnSoftBody_InitConfig.Click += (sender, e) =>
            {
                // Resets each selected soft body by calling ClearGenerate and then clearing both
                // Config and MaterialConfig.
                try
                {
                    int[] indexs = GetSelectedIndices(lstSoftBody, true);
                    if(indexs.Length <= 0) return;

                    if(indexs.Length == 1)
                    {
                        UndoManager.SetUndo(LegacyUndoType.PmxSoftBody, indexs[0]);
                    }
                    else
                    {
                        UndoManager.SetUndo(LegacyUndoType.PmxSoftBodys, indexs);
                    }

                    foreach(int ix in indexs)
                    {
                        if(CP.InRange(m_pmx.SoftBodyList, ix))
                        {
                            var sb = m_pmx.SoftBodyList[ix];
                            sb.ClearGenerate();
                            sb.Config.Clear();
                            sb.MaterialConfig.Clear();
                        }
                    }

                    //リスト更新
                    ReSelectListCtrl(lstSoftBody);

                    //画面更新
                    this.UpdateView_SoftBody();
                }
                catch(Exception) { }
            };

            //対象材質指定 (材質ビューワ)
            chkSoftBody_MaterialSelector.CheckedChanged += (sender, e) =>
            {
                try
                {

                    // The check box state sets the view mode: checked shows vertices by material
                    // and enables part selection; unchecked shows all vertices and disables it.
                    bool state = chkSoftBody_MaterialSelector.Checked;

                    if(state) PmxView.SelectView.ShowState = PmxViewForm.PmxViewSelector.VertexShowType.Material;
                    else PmxView.SelectView.ShowState = PmxViewForm.PmxViewSelector.VertexShowType.All;

                    PmxView.SelectView.EnableSelectParts = state;

                    // SetSoftBody_SelectMaterial runs after the view mode is set, so it sees the
                    // new ShowState and EnableSelectParts.
                    SetSoftBody_SelectMaterial();
                }
                catch(Exception) { }
            };

            //プリセット反映
            cmbSoftBody_Preset.SelectedIndexChanged += (sender, e) =>
            {
                // Applies a template preset. Combo item 0 is a placeholder, so item n maps to
                // PmxTemplateManagerS.SoftBody[n-1]; for example, item 3 uses preset 2.
                try
                {
                    int i_preset = cmbSoftBody_Preset.SelectedIndex;
                    // Item 0, or -1 when nothing is selected, returns before any soft body is
                    // checked or undo is recorded.
                    if(i_preset <= 0) return;
                    i_preset--;

                    if(!CP.InRange(PmxTemplateManagerS.SoftBody, i_preset)) return;

                    int[] indexs = GetSelectedIndices(lstSoftBody, true);
                    if(indexs.Length <= 0) return;

                    if(indexs.Length == 1)
                    {
                        UndoManager.SetUndo(LegacyUndoType.PmxSoftBody, indexs[0]);
                    }
                    else
                    {
                        UndoManager.SetUndo(LegacyUndoType.PmxSoftBodys, indexs);
                    }

                    foreach(int ix in indexs)
                    {
                        if(CP.InRange(m_pmx.SoftBodyList, ix))
                        {
                            // The same preset object writes its values into each selected soft
                            // body in turn.
                            PmxTemplateManagerS.SoftBody[i_preset].SetValue(m_pmx.SoftBodyList[ix]);
                        }
                    }

                    //リスト更新
                    ReSelectListCtrl(lstSoftBody);

                    //画面更新
                    this.UpdateView_SoftBody();
                }
                catch(Exception) { }
            };

            #endregion


        }

    }
}
