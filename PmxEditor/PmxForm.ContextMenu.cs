/*
 * Wires the right-click menus of the model editor's lists (materials, bones, IK links, morphs,
 * morph offsets, display nodes and their elements, bodies, joints, soft bodies and anchors) and
 * builds the shared click handlers behind them. Each menu gets one or two Opening handlers that
 * run in subscription order, so a later handler can override items the first one set from the
 * current list selection. Click handlers are made by small factories that read the selected
 * indices at click time and pass them to editing methods such as SwapMaterial or RemoveMaterials.
 * Every generated handler swallows exceptions, so a failure only leaves the menu or model as it
 * stood.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Windows;
using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.Pmd;
using PEPlugin.Form;
using PmxLib;
using SlimDX;
using SlimDX.Direct3D9;

namespace PmxEditor
{
    internal partial class PmxForm : Form, IPXPmxConnector, IPEPmdConnector, IPEFormConnector
    {
        /// <summary>
        /// Must run before the menus are used. For each list it first attaches the
        /// up/down/remove/add enablement handler, then any list-specific handler, then the
        /// SetCMenuEvent_* call that hooks the Click events.
        /// </summary>
        void InitializeCMenu()
        {
            #region Material
            // This overload passes no add item, so material menus have no add entry to enable.
            contextMaterial.Opening += CMenuOpeningProc(
                lstMaterial,
                CMenuItem_Material_Up,
                CMenuItem_Material_Down,
                CMenuItem_Material_Remove);

            // The first action (pre) offers the two copy items and hides Connect; the last action
            // (multi) reverses that, so Connect is available only when the multi action runs.
            contextMaterial.Opening += CMenuOpeningProc(lstMaterial,
                // 非選択
                () =>
                {
                    CMenuItem_MaterialConnect.Enabled = false;
                    CMenuItem_Material_Copy.Enabled = true;
                    CMenuItem_Material_Copy_Node.Enabled = true;
                },
                null,
                null,
                () =>
                {
                    CMenuItem_MaterialConnect.Enabled = true;
                    CMenuItem_Material_Copy.Enabled = false;
                    CMenuItem_Material_Copy_Node.Enabled = false;
                });

            SetCMenuEvent_Material();
            #endregion


            #region Bone
            // Unlike materials, bones pass an add item as well.
            contextBone.Opening += CMenuOpeningProc(
                lstBone,
                CMenuItem_BoneUp,
                CMenuItem_BoneDown,
                CMenuItem_BoneRemove,
                CMenuItem_Bone_AddNode);

            // Here pre turns the add and index-copy items on and non turns them off; no single- or
            // multi-selection action is given.
            contextBone.Opening += CMenuOpeningProc(lstBone,
                // 非選択
                () =>
                {
                    CMenuItem_Bone_IndexCopy.Enabled = true;
                    CMenuItem_Bone_SetFromPmdKind.Enabled = true;

                    CMenuItem_BoneAdd.Enabled = true;
                    CMenuItem_BoneAddCopy.Enabled = true;
                    CMenuItem_BoneAddCopy2.Enabled = true;
                    CMenuItem_BoneAddLink.Enabled = true;
                },
                // !非選択
                () =>
                {
                    CMenuItem_BoneAdd.Enabled = false;
                    CMenuItem_BoneAddCopy.Enabled = false;
                    CMenuItem_BoneAddCopy2.Enabled = false;
                    CMenuItem_BoneAddLink.Enabled = false;

                    CMenuItem_Bone_IndexCopy.Enabled = false;
                    CMenuItem_Bone_SetFromPmdKind.Enabled = false;
                },
                null,
                null);

            SetCMenuEvent_Bone();
            #endregion


            #region IKLink
            // IK links reorder within the bone selected in lstBone, so only the IK link list's own
            // items are set here.
            contextIKLink.Opening += CMenuOpeningProc(
                lstIKLink,
                CMenuItem_IKLink_Up,
                CMenuItem_IKLink_Down,
                CMenuItem_IKLink_Remove);

            // Enables adding IK links from copied indices only when the selected bone has the IK
            // flag and PmxIndexCopy.IsCopy reports bone indices.
            contextIKLink.Opening += (object sender, CancelEventArgs e) =>
                {
                    try
                    {
                        // Disabled first so that every early return and any caught exception
                        // leaves the item off.
                        CMenuItem_IKLink_AddFromIndex.Enabled = false;
                        int ixb = lstBone.SelectedIndex;
                        // No bone selected gives -1, which fails this check and returns.
                        if (!CP.InRange(m_pmx.BoneList, ixb)) return;
                        var bone = m_pmx.BoneList[ixb];
                        if (!bone.GetFlag(PmxBone.BoneFlags.IK)) return;

                        CMenuItem_IKLink_AddFromIndex.Enabled = PmxIndexCopy.IsCopy(PmxIndexKind.Bone, true);
                    }
                    catch (Exception) { }
                };

            SetCMenuEvent_IKLink();
            #endregion


            #region Morph
            // Morphs pass the create item as the add argument of the enablement handler.
            contextMorph.Opening += CMenuOpeningProc(
                lstMorph,
                CMenuItem_Morph_Up,
                CMenuItem_Morph_Down,
                CMenuItem_Morph_Remove,
                CMenuItem_Morph_Cerate);

            // pre disables the update, duplicate and join items and enables index copy; the single
            // and multi actions then re-enable what fits the selection.
            contextMorph.Opening += CMenuOpeningProc(lstMorph,
                // 非選択
                () =>
                {
                    CMenuItem_Morph_Update.Enabled = false;
                    CMenuItem_Morph_Duplicate.Enabled = false;
                    CMenuItem_Morph_JoinToGroup.Enabled = false;
                    CMenuItem_Morph_Join.Enabled = false;
                    CMenuItem_Morph_Join2.Enabled = false;
                    CMenuItem_Morph_IndexCopy.Enabled = true;
                },
                // !非選択
                () =>
                {
                    CMenuItem_Morph_IndexCopy.Enabled = false;
                },
                (int ix) =>
                {
                    // A single morph can always be duplicated; the other items depend on the morph
                    // found at that index.
                    CMenuItem_Morph_Duplicate.Enabled = true;
                    if (CP.InRange(m_pmx.MorphList, ix))
                    {
                        var morph = m_pmx.MorphList[ix];
                        // Update is offered only for vertex or UV morphs.
                        if (morph.IsVertex || morph.IsUV)
                            CMenuItem_Morph_Update.Enabled = true;
                        if (!morph.IsGroup)
                            CMenuItem_Morph_JoinToGroup.Enabled = true;
                    }
                },
                () =>
                {
                    // same stays true while every in-range selected morph has the first one's
                    // Kind; kind is null until the first morph is seen.
                    bool same = true;
                    int groupCount = 0;
                    PmxMorph.OffsetKind? kind = null;
                    // Out-of-range indices are skipped, so they neither break sameness nor add to
                    // the count.
                    foreach (int ix in lstMorph.SelectedIndices)
                    {
                        if (CP.InRange(m_pmx.MorphList, ix))
                        {
                            var morph = m_pmx.MorphList[ix];
                            if (!kind.HasValue)
                                kind = morph.Kind;
                            else if (!(kind == morph.Kind))
                                same = false;
                            // Counts morphs that are not group morphs, despite the variable's
                            // name.
                            if (!morph.IsGroup)
                                groupCount++;
                        }
                    }
                    // Example: selecting two morphs of one Kind and a third of another sets same
                    // to false, so neither join item is enabled.
                    if (same)
                    {
                        CMenuItem_Morph_Join.Enabled = true;
                        CMenuItem_Morph_Join2.Enabled = true;
                    }
                    // At least two non-group morphs must be selected to join them to a group; with
                    // one, the item stays as pre left it.
                    if (groupCount >= 2)
                        CMenuItem_Morph_JoinToGroup.Enabled = true;
                    CMenuItem_Morph_Duplicate.Enabled = true;
                });

            SetCMenuEvent_Morph();
            #endregion


            #region MorphOffset
            // The offset list belongs to the morph selected in lstMorph.
            contextMorphOffset.Opening += CMenuOpeningProc(
                lstMorphOffset,
                CMenuItem_MorphOffset_Up,
                CMenuItem_MorphOffset_Down,
                CMenuItem_MorphOffset_Remove);

            // Which copied index kind is accepted depends on the selected morph: group and flip
            // morphs take morph indices, bone morphs bone indices, impulse morphs body indices,
            // material morphs material indices.
            contextMorphOffset.Opening += (object sender, CancelEventArgs e) =>
                {
                    try
                    {
                        // Off by default; a morph of any other kind, or any exception, keeps it
                        // off.
                        CMenuItem_MorphOffset_AddFromIndex.Enabled = false;
                        int ixm = lstMorph.SelectedIndex;
                        // -1 means no morph is selected in the parent list.
                        if (ixm < 0) return;

                        var morph = m_pmx.MorphList[ixm];
                        if (morph.IsGroup || morph.IsFlip)
                            CMenuItem_MorphOffset_AddFromIndex.Enabled = PmxIndexCopy.IsCopy(PmxIndexKind.Morph, true);
                        else if (morph.IsBone)
                            CMenuItem_MorphOffset_AddFromIndex.Enabled = PmxIndexCopy.IsCopy(PmxIndexKind.Bone, true);
                        else if (morph.IsImpulse)
                            CMenuItem_MorphOffset_AddFromIndex.Enabled = PmxIndexCopy.IsCopy(PmxIndexKind.Body, true);
                        else if (morph.IsMaterial)
                            CMenuItem_MorphOffset_AddFromIndex.Enabled = PmxIndexCopy.IsCopy(PmxIndexKind.Material, true);
                    }
                    catch (Exception) { }
                };
            SetCMenuEvent_MorphOffset();
            #endregion


            #region Node
            // Node menus pass no up or remove item, so this handler sets only down and add; up and
            // remove are handled below.
            contextNode.Opening += CMenuOpeningProc(
                lstNode,
                null,
                CMenuItem_Node_Down,
                null,
                CMenuItem_Node_Add);

            // Runs after the handler above, so its rules on down override the generic setting.
            contextNode.Opening += CMenuOpeningProc(
                lstNode,
                // 非選択
                () =>
                {
                    // pre turns remove and up off; only the single or multi action can turn them
                    // back on.
                    CMenuItem_Node_Remove.Enabled = false;
                    CMenuItem_Node_Up.Enabled = false;
                },
                null,
                (int ix) =>
                {
                    // A system node cannot be moved down; any other node may be removed.
                    if (CP.InRange(m_pmx.NodeList, ix))
                    {
                        var node = m_pmx.NodeList[ix];
                        if (node.SystemNode)
                            CMenuItem_Node_Down.Enabled = false;
                        else
                            CMenuItem_Node_Remove.Enabled = true;
                    }
                    // Up needs a previous node that is not a system node. Example: with index 0,
                    // index -1 is out of range and Up stays off.
                    if (CP.InRange(m_pmx.NodeList, ix - 1))
                    {
                        var node = m_pmx.NodeList[ix - 1];
                        if (!node.SystemNode)
                            CMenuItem_Node_Up.Enabled = true;
                    }
                },
                () =>
                {
                    // For a multi-selection all three start on, then one system node among the
                    // selection turns all three off.
                    CMenuItem_Node_Up.Enabled = true;
                    CMenuItem_Node_Down.Enabled = true;
                    CMenuItem_Node_Remove.Enabled = true;

                    // break stops at the first system node found, since the outcome can no longer
                    // change.
                    foreach (int ix in lstNode.SelectedIndices)
                    {
                        if (CP.InRange(m_pmx.NodeList, ix))
                        {
                            var node = m_pmx.NodeList[ix];
                            if (node.SystemNode)
                            {
                                CMenuItem_Node_Up.Enabled = false;
                                CMenuItem_Node_Down.Enabled = false;
                                CMenuItem_Node_Remove.Enabled = false;
                                break;
                            }
                        }
                    }
                });

            SetCMenuEvent_Node();
            #endregion


            #region NodeElement
            // Elements belong to the node selected in lstNode.
            contextNodeElement.Opening += CMenuOpeningProc(
                lstNodeElement,
                CMenuItem_NodeElement_Up,
                CMenuItem_NodeElement_Down,
                CMenuItem_NodeElement_Remove);

            // Adding elements from copied indices needs copied bone or morph indices and a valid
            // selected node.
            contextNodeElement.Opening += (object sender, CancelEventArgs e) =>
                {
                    try
                    {
                        // Off by default, so the early returns and caught exceptions leave it
                        // disabled.
                        CMenuItem_NodeElement_AddFromIndex.Enabled = false;
                        int ixn = lstNode.SelectedIndex;
                        if (ixn < 0) return;
                        if (!CP.InRange(m_pmx.NodeList, ixn)) return;
                        var node = m_pmx.NodeList[ixn];
                        // If bone indices are copied and the node is ExpNode, the item stays off
                        // even when morph indices are also copied.
                        if (PmxIndexCopy.IsCopy(PmxIndexKind.Bone, true) && m_pmx.ExpNode == node)
                            CMenuItem_NodeElement_AddFromIndex.Enabled = false;
                        else
                            CMenuItem_NodeElement_AddFromIndex.Enabled =
                                (PmxIndexCopy.IsCopy(PmxIndexKind.Bone, true) ||
                                PmxIndexCopy.IsCopy(PmxIndexKind.Morph, true));
                    }
                    catch (Exception) { }
                };
            SetCMenuEvent_NodeElement();
            #endregion


            #region Body
            // Bodies, joints and soft bodies follow one pattern: the enablement handler with an
            // add item, then AddTail toggled by pre and multi.
            contextBody.Opening += CMenuOpeningProc(
                lstBody,
                CMenuItem_Body_Up,
                CMenuItem_Body_Down,
                CMenuItem_Body_Remove,
                CMenuItem_Body_Add);

            // pre turns AddTail on and multi turns it off.
            contextBody.Opening += CMenuOpeningProc(lstBody,
                // 非選択
                () =>
                {
                    CMenuItem_Body_AddTail.Enabled = true;
                },
                // !非選択
                null,
                null,
                () =>
                {
                    CMenuItem_Body_AddTail.Enabled = false;
                });

            SetCMenuEvent_Body();
            #endregion


            #region Joint
            contextJoint.Opening += CMenuOpeningProc(
                lstJoint,
                CMenuItem_Joint_Up,
                CMenuItem_Joint_Down,
                CMenuItem_Joint_Remove,
                CMenuItem_Joint_Add);

            // Same as the body menu: AddTail on by pre, off by multi.
            contextJoint.Opening += CMenuOpeningProc(lstJoint,
                // 非選択
                () =>
                {
                    CMenuItem_Joint_AddTail.Enabled = true;
                },
                // !非選択
                null,
                null,
                () =>
                {
                    CMenuItem_Joint_AddTail.Enabled = false;
                });

            SetCMenuEvent_Joint();
            #endregion


            #region SoftBody
            contextSoftBody.Opening += CMenuOpeningProc(
                lstSoftBody,
                CMenuItem_SoftBody_Up,
                CMenuItem_SoftBody_Down,
                CMenuItem_SoftBody_Remove,
                CMenuItem_SoftBody_Add);

            // Same as the body menu: AddTail on by pre, off by multi.
            contextSoftBody.Opening += CMenuOpeningProc(lstSoftBody,
                // 非選択
                () =>
                {
                    CMenuItem_SoftBody_AddTail.Enabled = true;
                },
                // !非選択
                null,
                null,
                () =>
                {
                    CMenuItem_SoftBody_AddTail.Enabled = false;
                });

            SetCMenuEvent_SoftBody();
            #endregion


            #region SoftBodyAnchor
            // Anchors have only reorder and remove items, with no add and no second handler.
            contextSoftBodyAnchor.Opening += CMenuOpeningProc(
                lstSoftBody_AnchorBody,
                CMenuItem_SoftBodyAnchor_Up,
                CMenuItem_SoftBodyAnchor_Down,
                CMenuItem_SoftBodyAnchor_Remove);

            SetCMenuEvent_SoftBodyAnchor();
            #endregion
        }


        #region CMenu_ItemOpening
        /// <summary>
        /// Wraps ListSelected_ProcSelector in an Opening handler. list is dynamic so either a
        /// WinForms or a WPF ListBox can be passed, and the call is bound at runtime; any null
        /// action is handed on unchanged.
        /// </summary>
        CancelEventHandler CMenuOpeningProc(
            dynamic list,// ListBox / System.Windows.Controls.ListBox
            Action pre, Action non, Action<int> uni, Action multi)
        {
            return (object sender, CancelEventArgs e) =>
                {
                    try
                    {
                        // Any exception, including a runtime binding failure, is discarded and the
                        // menu still opens.
                        ListSelected_ProcSelector(list, pre, non, uni, multi);
                    }
                    catch (Exception) { }
                };
        }
        /// <summary>
        /// Builds the common Opening handler that sets up, down, remove and optional add items from
        /// the list's selection via SetMenuEnableAtListSelected.
        /// </summary>
        CancelEventHandler CMenuOpeningProc(
            dynamic list, // ListBox / System.Windows.Controls.ListBox
            ToolStripMenuItem up, ToolStripMenuItem down, ToolStripMenuItem remove,
            ToolStripMenuItem add = null)
        {
            return (object sender, CancelEventArgs e) =>
                {
                    try
                    {
                        SetMenuEnableAtListSelected(list, up, down, remove, add);
                    }
                    catch (Exception) { }
                };
        }



        #endregion


        #region Remove
        /// <summary>
        /// Builds a Click handler that hands the list's selected indices to rvProc, which skips the
        /// call when nothing is selected. It is not limited to removal: materials use it for
        /// JoinMaterials.
        /// </summary>
        EventHandler CMenuRemoveProc(ListBox lstCtrl, Action<int[]> rvProc)
        {
            return (object sender, EventArgs e) =>
                {
                    try
                    {
                        // The indices are read at click time, not when the handler is built.
                        int[] ix = GetSelectedIndices(lstCtrl, true);
                        if (ix.Length > 0)
                            rvProc(ix);
                    }
                    catch (Exception) { }
                };
        }
        /// <summary>
        /// Variant for a child list: rvProc gets the parent list's selected index and the child
        /// list's selected indices.
        /// </summary>
        EventHandler CMenuRemoveProc(ListBox lstCtrl1, ListBox lstCtrl2, Action<int, int[]> rvProc)
        {
            return (object sender, EventArgs e) =>
            {
                try
                {
                    // With no parent item selected, the child list has no owner to act on, so
                    // nothing happens.
                    int ix1 = lstCtrl1.SelectedIndex;
                    if (ix1 < 0) return;
                    int sc2 = lstCtrl2.SelectedIndices.Count;
                    // Checked before GetSelectedIndices so an empty child selection returns at
                    // once.
                    if (sc2 <= 0) return;
                    int[] ix2 = GetSelectedIndices(lstCtrl2, true);
                    if (ix2.Length > 0)
                        rvProc(ix1, ix2);
                }
                catch (Exception) { }
            };
        }


        #endregion


        #region SwapRange
        /// <summary>
        /// Builds a move handler. up picks direction and edge picks a move to the top or bottom end
        /// instead of one step.
        /// </summary>
        EventHandler CMenuSwapRangeProc(
            ListBox lstCtrl, Action<int, int> swapProc, Action<int[], bool, bool> swapRangeProc,
            bool up, bool edge)
        {
            return (object sender, EventArgs e) =>
                {
                    try
                    {
                        int[] ix = GetSelectedIndices(lstCtrl, true);
                        if (ix.Length > 0)
                        {
                            // A single item moved one step is a plain swap with its neighbour;
                            // multiple items or an edge move go through swapRangeProc.
                            if (ix.Length == 1 && !edge)
                            {
                                // Example: selected index 3 moved up calls swapProc(3, 2). At
                                // index 0 this gives -1, so any bounds check is left to swapProc.
                                if (up)
                                    swapProc(ix[0], ix[0] - 1);
                                else
                                    swapProc(ix[0], ix[0] + 1);
                            }
                            else
                                swapRangeProc(ix, up, edge);
                        }
                    }
                    catch (Exception) { }
                };
        }
        /// <summary>
        /// Two-list variant for child lists such as IK links or morph offsets: the parent's
        /// selected index is passed first to both procs.
        /// </summary>
        EventHandler CMenuSwapRangeProc(
            dynamic lstCtrl1, // ListBox / System.Windows.Controls.ListBox
            dynamic lstCtrl2, // ListBox / System.Windows.Controls.ListBox
            Action<int, int, int> swapProc, Action<int, int[], bool, bool> swapRangeProc, 
            bool up, bool edge)
        {
            return (object sender, EventArgs e) =>
            {
                try
                {
                    // No parent selection means there is no child list to reorder.
                    int ix1 = lstCtrl1.SelectedIndex;
                    if (ix1 < 0) return;
                    int[] ix2 = GetSelectedIndices(lstCtrl2);
                    if (ix2.Length > 0)
                    {
                        if (ix2.Length == 1 && !edge)
                        {
                            if (up)
                                swapProc(ix1, ix2[0], ix2[0] - 1);
                            else
                                swapProc(ix1, ix2[0], ix2[0] + 1);
                        }
                        else
                            swapRangeProc(ix1, ix2, up, edge);
                    }
                }
                catch (Exception) { }
            };
        }


        #endregion


        #region IndexCopy
        /// <summary>
        /// Passes the list and kind to PmxIndexCopy.Copy; the Opening handlers above query
        /// PmxIndexCopy.IsCopy with a kind to decide whether their AddFromIndex items are enabled.
        /// </summary>
        EventHandler CMenuItemIndexCopyProc(ListBox lstCtrl, PmxIndexKind kind)
        {
            return (object sender, EventArgs e) =>
            {
                try
                {
                    PmxIndexCopy.Copy(kind, lstCtrl);
                }
                catch (Exception) { }
            };
        }


        #endregion


        #region SelectAll
        /// <summary>
        /// Selects every row of a WinForms ListBox one at a time.
        /// </summary>
        EventHandler CMenuSelectAllProc(ListBox lstCtrl)
        {
            return (object sender, EventArgs e) =>
            {
                try
                {
                    int cnt = lstCtrl.Items.Count;
                    // BeginUpdate and EndUpdate hold off repainting, so the list redraws once
                    // instead of once per row.
                    lstCtrl.BeginUpdate();
                    for (int ix = 0; ix < cnt; ix++)
                        lstCtrl.SetSelected(ix, true);
                    lstCtrl.EndUpdate();
                }
                catch (Exception) { }
            };
        }
        /// <summary>
        /// The WPF ListBox overload delegates to its own SelectAll.
        /// </summary>
        EventHandler CMenuSelectAllProc(System.Windows.Controls.ListBox lstCtrl)
        {
            return (object sender, EventArgs e) =>
            {
                try
                {
                    lstCtrl.SelectAll();
                }
                catch (Exception) { }
            };
        }


        #endregion

        /// <summary>
        /// Hooks the material menu items and the ledMaterial control to the same handlers, so the
        /// menu and that control's buttons act identically.
        /// </summary>
        void SetCMenuEvent_Material()
        {
            // 材質結合
            CMenuItem_MaterialConnect.Click += CMenuRemoveProc(lstMaterial, JoinMaterials);

            // 材質リスト
            EventHandler swapMaterialUp_Event
                = CMenuSwapRangeProc(lstMaterial, SwapMaterial, SwapRangeMaterial, true, false);
            // One handler object is shared by the menu item and Event_Up, so both do the same
            // one-step move.
            CMenuItem_Material_Up.Click += swapMaterialUp_Event;
            ledMaterial.Event_Up += swapMaterialUp_Event;
            // Top and Bottom use edge = true, so they always go through SwapRangeMaterial even for
            // a single item.
            ledMaterial.Event_Top += CMenuSwapRangeProc(lstMaterial, SwapMaterial, SwapRangeMaterial, true, true);
            EventHandler swapMaterialDown_Event
                = CMenuSwapRangeProc(lstMaterial, SwapMaterial, SwapRangeMaterial, false, false);
            CMenuItem_Material_Down.Click += swapMaterialDown_Event;
            ledMaterial.Event_Down += swapMaterialDown_Event;
            ledMaterial.Event_Bottom += CMenuSwapRangeProc(lstMaterial, SwapMaterial, SwapRangeMaterial, false, true);
            // Removal asks for confirmation first, since the message warns that linked vertices,
            // faces and morphs are deleted too.
            EventHandler removeMaterial_Event = ((object sender, EventArgs e) =>
            {
                try
                {
                    int scmr = lstMaterial.SelectedIndices.Count;
                    if (scmr <= 0) return;
                    // The message asks whether to delete the selected materials and warns that
                    // linked vertices, faces and morph data go with them.
                    string str = "要删除选择材质吗？" + Environment.NewLine + "※关联了的顶点／面／表情变换等等也会被删除.";
                    if (DlgProc.AskYN(str))
                    {
                        int[] ix = new int[scmr];
                        // The indices are copied into an array before RemoveMaterials runs, so it
                        // works from that array rather than the live selection.
                        lstMaterial.SelectedIndices.CopyTo(ix, 0);
                        RemoveMaterials(ix);
                    }
                }
                catch (Exception) { }
            });
            CMenuItem_Material_Remove.Click += removeMaterial_Event;
            ledMaterial.Event_Delete += removeMaterial_Event;

            // The material list offers no add action from this control.
            ledMaterial.btnAdd.Enabled = false;
            CMenuItem_Material_SelectAll.Click += CMenuSelectAllProc(lstMaterial);
            CMenuItem_Material_IndexCopy.Click += CMenuItemIndexCopyProc(lstMaterial, PmxIndexKind.Material);

            // Factory for partial-duplicate handlers; vertex and morph choose what is copied along
            // with the faces and which warning text is shown.
            Func<bool, bool, EventHandler> duplicateMaterialParts_Event = new Func<bool,bool, EventHandler>((bool vertex, bool morph) => 
            { 
                return (object sender, EventArgs e) =>
                {
                    try
                    {
                        // 複製
                        int[] ix = GetSelectedIndices(lstMaterial, true);
                        if (ix.Length <= 0) return;

                        // 確認
                        string str = "要部分复制选择材质吗？";
                        // morph takes precedence: with morph set, the message names vertices,
                        // faces and morphs whatever vertex is.
                        if (morph)
                            str += Environment.NewLine + "※关联了的顶点／面／表情变换也会被复制.";
                        else if (vertex)
                            str += Environment.NewLine + "※关联了的顶点／面也会被复制.";
                        else
                            str += Environment.NewLine + "※关联了的面也会被复制.";
                        if (DlgProc.AskYN(str))
                        {
                            // The item count before duplication marks where the new materials
                            // start.
                            int newIndex = lstMaterial.Items.Count;

                            DuplicateMaterialParts(ix, vertex, morph);

                            // Selects whatever was appended past the old count. Example: 5
                            // materials, 2 duplicated, count becomes 7, so indices 5 and 6 are
                            // selected.
                            int[] newIndices = Enumerable.Range(newIndex, lstMaterial.Items.Count - newIndex).ToArray();
                            SetSelectedIndices(lstMaterial, newIndices);
                        }
                    }
                    catch (Exception) { }
                };});
            // Face copies only faces, VertexFace adds vertices, and Parts adds vertices and
            // morphs.
            CMenuItem_Material_Duplicate_Face.Click       += duplicateMaterialParts_Event(false, false);
            CMenuItem_Material_Duplicate_VertexFace.Click += duplicateMaterialParts_Event(true, false);
            CMenuItem_Material_Duplicate_Parts.Click      += duplicateMaterialParts_Event(true, true);
        }
    }
}
