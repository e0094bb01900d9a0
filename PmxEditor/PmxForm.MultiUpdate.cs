/*
 * Applies one edited field from the editor controls to many selected PMX items at once. Each
 * MultiUpdate method first looks up the sent control in CtrlToEditSelectTable or CtrlToEditTable
 * to get the edit kind. It then fills a template item from the controls and passes the template,
 * the kind and each selected item to a PmxEdit update call. It records undo buffers, rewrites list
 * rows while m_listEventSkip is raised, and then either refreshes the view at once or defers it
 * with RegisterViewUpdate. The material colour boxes open a shared colour dialog and send
 * multi-selections through MultiUpdate_Common.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using PEPlugin.Form;
using PmxLib;
using SDXLib;
using SlimDX;
using Color = System.Drawing.Color;
using ListBox = System.Windows.Forms.ListBox;

namespace PmxEditor
{
    internal partial class PmxForm : Form, PEPlugin.Pmx.IPXPmxConnector, PEPlugin.Pmd.IPEPmdConnector, IPEFormConnector
    {
        /// <summary>
        /// Applies the one edited field, chosen by the control ctrl, to every selected vertex index
        /// in ix. Undo records for all of them are pushed as one batch, so a single undo reverts
        /// the whole multi-edit.
        /// </summary>
        private void MultiUpdate_Vertex(Control ctrl, int[] ix)
        {
            // A null control or an empty selection returns before anything is touched, so no undo
            // entry is pushed.
            if (ctrl == null)
                return;
            if (ix == null || ix.Length <= 0)
                return;

            // Example: a selection of 49 vertices rewrites all 49 list rows and refreshes the view
            // at once. A selection of 50 rewrites no rows and only registers a deferred view
            // update.
            const int lsupdt = 50;          // リストアイテムを再生成するしきい値 (選択項目数)

            // どのコントロールを元に更新するか判定して action 式を取得しておく
            PmxEditItem itemKindCurMatch = PmxEditItem.None;
            // A control listed in CtrlToEditSelectTable resolves its edit kind at call time
            // through a delegate, while CtrlToEditTable holds a fixed kind. A control in neither
            // table, or one resolving to None, makes this a no-op.
            if (CtrlToEditSelectTable.ContainsKey(ctrl))
            {
                itemKindCurMatch = CtrlToEditSelectTable[ctrl]();
            }
            else if (CtrlToEditTable.ContainsKey(ctrl))
            {
                itemKindCurMatch = CtrlToEditTable[ctrl];
            }
            if (itemKindCurMatch == PmxEditItem.None)
                return;


            // Capacity is one undo record per selected vertex.
            List<LegacyUndoBuffer> us = new List<LegacyUndoBuffer>(ix.Length);

            // The template vertex is filled from the controls once, before the loop.
            // UpdateItem_Vertex then receives it along with the edit kind for every target.
            var vtx = new PmxVertex();
            UpdateFromCtrl_Vertex(vtx);

            try
            {
                // The flag stays raised for the whole loop and is cleared in the finally block, so
                // an exception on one index cannot leave it set.
                m_listEventSkip = true;
                for (int i = 0; i < ix.Length; i++)
                {
                    int index = ix[i];
                    // The undo buffer is made before UpdateItem_Vertex changes this vertex.
                    us.Add(UndoManager.ConvertUndoBuffer(LegacyUndoType.Vertex, index));

                    PmxEdit.UpdateItem_Vertex(itemKindCurMatch, vtx, m_pmx.VertexList[index]);

                    // Rows are rewritten only below the threshold, so large selections avoid
                    // reformatting each row.
                    if (ix.Length < lsupdt)
                        lstVertex.Items[index] = PmxListFormat.Vertex(m_pmx.VertexList[index], index);
                }
            }
            finally
            {
                m_listEventSkip = false;
            }
            // All the per-vertex buffers go to SetUndo together as one array after the loop.
            UndoManager.SetUndo(us.ToArray());

            // Either view sync is off or the selection is at the threshold or larger. In both
            // cases the refresh is deferred and the method returns without restoring the list
            // selection.
            if (!MenuItem_UpdateViewSync.Checked || ix.Length >= lsupdt)
            {
                RegisterViewUpdate();
                return;
            }

            UpdateView_Vertex();
            // The edited vertices are selected again in lstVertex after the vertex view has been
            // rebuilt.
            SetSelectedIndices(lstVertex, ix);
        }

        /// <summary>
        /// Works like MultiUpdate_Vertex, but ix holds face numbers. Each face takes three
        /// consecutive entries of FaceList, and the new corner values are read from the three face
        /// text boxes.
        /// </summary>
        private void MultiUpdate_Face(Control ctrl, int[] ix)
        {
            if (ctrl == null)
                return;
            if (ix == null || ix.Length <= 0)
                return;

            const int lsupdt = 50;          // リストアイテムを再生成するしきい値 (選択項目数)

            // どのコントロールを元に更新するか判定して action 式を取得しておく
            PmxEditItem itemKindCurMatch = PmxEditItem.None;
            if (CtrlToEditSelectTable.ContainsKey(ctrl))
            {
                itemKindCurMatch = CtrlToEditSelectTable[ctrl]();
            }
            else if (CtrlToEditTable.ContainsKey(ctrl))
            {
                itemKindCurMatch = CtrlToEditTable[ctrl];
            }
            if (itemKindCurMatch == PmxEditItem.None)
                return;


            // Three undo records are made per face, one per corner entry. For example, face 4
            // gives flat entries 12, 13 and 14.
            List<LegacyUndoBuffer> us = new List<LegacyUndoBuffer>(ix.Length * 3);

            try
            {
                m_listEventSkip = true;
                for (int i = 0; i < ix.Length; i++)
                {
                    // corner0 is the flat index of the first corner, while ix[i] stays the face number
                    // used for the list row.
                    int corner0 = ix[i] * 3;
                    
                    // All three corners use LegacyUndoType.Face0 and are told apart only by their
                    // flat index.
                    us.Add(UndoManager.ConvertUndoBuffer(LegacyUndoType.Face0, corner0));
                    us.Add(UndoManager.ConvertUndoBuffer(LegacyUndoType.Face0, corner0 + 1));
                    us.Add(UndoManager.ConvertUndoBuffer(LegacyUndoType.Face0, corner0 + 2));

                    int v0, v1, v2;
                    // A text box that does not parse leaves its value at 0. The texts do not
                    // change during the loop, so every face gets the same three values.
                    int.TryParse(txtFace_V0.Text, out v0);
                    int.TryParse(txtFace_V1.Text, out v1);
                    int.TryParse(txtFace_V2.Text, out v2);

                    // UpdateItem_Face gets the whole FaceList and the first corner's flat index,
                    // so it can write all three corner entries.
                    PmxEdit.UpdateItem_Face(itemKindCurMatch, v0, v1, v2, m_pmx.FaceList, corner0);

                    if (ix.Length < lsupdt)
                    {
                        int n = ix[i];
                        // The row is keyed by face number n and shows the three corner entries of
                        // that face.
                        lstFace.Items[n] = PmxListFormat.Face(m_pmx.FaceList[corner0], m_pmx.FaceList[corner0 + 1], m_pmx.FaceList[corner0 + 2], n);
                    }
                }
            }
            finally
            {
                m_listEventSkip = false;
            }
            UndoManager.SetUndo(us.ToArray());


            if (!MenuItem_UpdateViewSync.Checked || ix.Length >= lsupdt)
            {
                RegisterViewUpdate();
                return;
            }

            UpdateView_Vertex();        // 頂点は面が変わると色が変わるので
            // The face selection is restored after the vertex view refresh.
            SetSelectedIndices(lstFace, ix);
        }

        /// <summary>
        /// This is the shared multi-edit path for the list-based item types. getProc fills a
        /// template T from the controls, update copies the selected field from the template onto
        /// list[index], listText rewrites one list row, and viewUpdate runs only when view sync is
        /// on.
        /// </summary>
        private void MultiUpdate_Common<T>(Control ctrl, int[] ix, LegacyUndoType undo,
            Func<T, bool> getProc,
            Action<PmxEditItem, T, T> update, List<T> list,
            Action<int> listText, Action viewUpdate)
            where T : new()
        {
            if (ctrl == null)
                return;
            if (ix == null || ix.Length <= 0)
                return;

            // どのコントロールを元に更新するか判定して action 式を取得しておく
            PmxEditItem itemKindCurMatch = PmxEditItem.None;
            if (CtrlToEditSelectTable.ContainsKey(ctrl))
            {
                itemKindCurMatch = CtrlToEditSelectTable[ctrl]();
            }
            else if (CtrlToEditTable.ContainsKey(ctrl))
            {
                itemKindCurMatch = CtrlToEditTable[ctrl];
            }
            if (itemKindCurMatch == PmxEditItem.None)
                return;


            // One undo record per selected item.
            var items = new List<LegacyUndoBuffer>(ix.Length);

            // 共通アイテムを取得
            var mat = new T();
            // The bool that getProc returns is ignored. The template is filled once and shared by
            // every target.
            getProc(mat);
            

            try
            {
                m_listEventSkip = true;
                
                for (int i = 0; i < ix.Length; i++)
                {
                    int index = ix[i];
                    items.Add(UndoManager.ConvertUndoBuffer(undo, index));

                    // 編集
                    update(itemKindCurMatch, mat, list[index]);

                    // Unlike the vertex and face paths, there is no size threshold here. Every
                    // selected row is rewritten.
                    listText(index);
                }
            }
            finally
            {
                m_listEventSkip = false;
            }
            UndoManager.SetUndo(items.ToArray());


            // RegisterViewUpdate is always called here. viewUpdate runs on top of it when sync is
            // on, which differs from the vertex path that returns after registering.
            RegisterViewUpdate();
            if (MenuItem_UpdateViewSync.Checked)
            {
                viewUpdate();
            }
        }

        private void MultiUpdate_Material(Control ctrl, int[] ix)
        {
            // The template comes from UpdateFromCtrl_Material, and each row is rewritten in the
            // NXName format.
            MultiUpdate_Common(ctrl, ix, LegacyUndoType.Material,
                UpdateFromCtrl_Material,
                PmxEdit.UpdateItem_Material, m_pmx.MaterialList,
                n => lstMaterial.Items[n] = PmxListFormat.NXName(m_pmx.MaterialList[n], n),
                () =>
                {
                    try
                    {
                        UpdateView();                   // カラーコントロールを更新するためにまずUpdateView()
                        // The flag is raised only around the reselection, after UpdateView has run
                        // without it.
                        m_listEventSkip = true;
                        SetSelectedIndices(lstMaterial, ix);
                    }
                    finally
                    {
                        m_listEventSkip = false;
                    }

                    // カラー系を更新する
                    if (ix.Length > 0 && CP.InRange(m_pmx.MaterialList, ix[0]))
                    {
                        var mt = m_pmx.MaterialList[ix[0]];
                        SetCtrl_MaterialColor(mt);
                    }
                });
        }

        private void MultiUpdate_Bone(Control ctrl, int[] ix)
        {
            // Bone rows use the NXName format. The view callback rebuilds the bone view and then
            // restores the selection.
            MultiUpdate_Common(ctrl, ix, LegacyUndoType.Bone,
                UpdateFromCtrl_Bone,
                PmxEdit.UpdateItem_Bone, m_pmx.BoneList,
                n => lstBone.Items[n] = PmxListFormat.NXName(m_pmx.BoneList[n], n),
                () =>
                {
                    try
                    {
                        UpdateView_Bone();
                        m_listEventSkip = true;
                        SetSelectedIndices(lstBone, ix);
                    }
                    finally
                    {
                        m_listEventSkip = false;
                    }
                });
        }

        private void MultiUpdate_Morph(Control ctrl, int[] ix)
        {
            // For morphs the view callback only restores the list selection and does not rebuild
            // any view.
            MultiUpdate_Common(ctrl, ix, LegacyUndoType.Morph,
                UpdateFromCtrl_Morph,
                PmxEdit.UpdateItem_Morph, m_pmx.MorphList,
                n => lstMorph.Items[n] = PmxListFormat.Morph(m_pmx.MorphList[n], n),
                () =>
                {
                    try
                    {
                        m_listEventSkip = true;
                        SetSelectedIndices(lstMorph, ix);
                    }
                    finally
                    {
                        m_listEventSkip = false;
                    }
                });
        }

        /// <summary>
        /// Nodes follow the same pattern as morphs: rows are rewritten, and only the selection is
        /// restored on sync.
        /// </summary>
        private void MultiUpdate_Node(Control ctrl, int[] ix)
        {
            MultiUpdate_Common(ctrl, ix, LegacyUndoType.Node,
                UpdateFromCtrl_Node,
                PmxEdit.UpdateItem_Node, m_pmx.NodeList,
                n => lstNode.Items[n] = PmxListFormat.Node(m_pmx.NodeList[n], n),
                () =>
                {
                    try
                    {
                        m_listEventSkip = true;
                        SetSelectedIndices(lstNode, ix);
                    }
                    finally
                    {
                        m_listEventSkip = false;
                    }
                });
        }

        private void MultiUpdate_Body(Control ctrl, int[] ix)
        {
            // listText also calls SetCtrl_BodyStateType for each body, so the state controls end
            // up showing the last index in ix.
            MultiUpdate_Common(ctrl, ix, LegacyUndoType.Body,
                UpdateFromCtrl_Body,
                PmxEdit.UpdateItem_Body, m_pmx.BodyList,
                n =>
                {
                    lstBody.Items[n] = PmxListFormat.Body(m_pmx.BodyList[n], m_pmx.BoneList, n);
                    SetCtrl_BodyStateType(m_pmx.BodyList[n]);
                },
                () =>
                {
                    try
                    {
                        UpdateView_Body();
                        m_listEventSkip = true;
                        SetSelectedIndices(lstBody, ix);
                    }
                    finally
                    {
                        m_listEventSkip = false;
                    }
                });
        }

        private void MultiUpdate_Joint(Control ctrl, int[] ix)
        {
            // Joint rows are formatted with BodyList passed in next to each joint.
            MultiUpdate_Common(ctrl, ix, LegacyUndoType.Joint,
                UpdateFromCtrl_Joint,
                PmxEdit.UpdateItem_Joint, m_pmx.JointList,
                n => lstJoint.Items[n] = PmxListFormat.Joint(m_pmx.JointList[n], m_pmx.BodyList, n),
                () =>
                {
                    try
                    {
                        UpdateView_Joint();
                        m_listEventSkip = true;
                        SetSelectedIndices(lstJoint, ix);
                    }
                    finally
                    {
                        m_listEventSkip = false;
                    }
                });
        }

        private void MultiUpdate_SoftBody(Control ctrl, int[] ix)
        {
            // Soft-body rows are formatted with MaterialList passed in next to each soft body.
            MultiUpdate_Common(ctrl, ix, LegacyUndoType.SoftBody,
                UpdateFromCtrl_SoftBody,
                PmxEdit.UpdateItem_SoftBody, m_pmx.SoftBodyList,
                n => lstSoftBody.Items[n] = PmxListFormat.SoftBody(m_pmx.SoftBodyList[n], m_pmx.MaterialList, n),
                () =>
                {
                    try
                    {
                        UpdateView_SoftBody();
                        m_listEventSkip = true;
                        SetSelectedIndices(lstSoftBody, ix);
                    }
                    finally
                    {
                        m_listEventSkip = false;
                    }
                });
        }

        /// <summary>
        /// Edits the links in bone.IK.LinkList of one bone. Undo is recorded once for the whole
        /// bone bx instead of per link.
        /// </summary>
        private void MultiUpdate_IKLink(Control ctrl, PmxBone bone, int bx, int[] ix)
        {
            if (ctrl == null)
                return;
            if (ix == null || ix.Length <= 0)
                return;

            // どのコントロールを元に更新するか判定して action 式を取得しておく
            PmxEditItem itemKindCurMatch = PmxEditItem.None;
            if (CtrlToEditSelectTable.ContainsKey(ctrl))
            {
                itemKindCurMatch = CtrlToEditSelectTable[ctrl]();
            }
            else if (CtrlToEditTable.ContainsKey(ctrl))
            {
                itemKindCurMatch = CtrlToEditTable[ctrl];
            }
            if (itemKindCurMatch == PmxEditItem.None)
                return;
            
            // The bone's undo entry is pushed before any link changes. It is pushed even if every
            // index in ix later turns out to be out of range.
            UndoManager.SetUndo(LegacyUndoType.Bone, bx);

            var ikLink = new PmxIK.IKLink();
            // The link template is filled once from the controls and applied to each valid link.
            UpdateFromCtrl_IKLink(ikLink);


            try
            {
                m_listEventSkip = true;

                for (int i = 0; i < ix.Length; i++)
                {
                    int index = ix[i];

                    // Indices outside the link list are skipped silently instead of throwing.
                    if (!CP.InRange(bone.IK.LinkList, index))
                        continue;


                    PmxEdit.UpdateItem_IKLink(itemKindCurMatch, ikLink, bone.IK.LinkList[index]);
                }
            }
            finally
            {
                m_listEventSkip = false;
            }


            // With view sync off, the refresh is deferred and the IK link list keeps its current
            // state.
            if (!MenuItem_UpdateViewSync.Checked)
            {
                RegisterViewUpdate();
                return;
            }

            try
            {
                // ボーンはビューを更新する。
                UpdateView_Bone();
                // The bone view is rebuilt and the bone list reselected before the IK link
                // selection is restored, all while the event flag is raised.
                ReSelectListCtrl(lstBone);


                m_listEventSkip = true;
                SetSelectedIndices(lstIKLink, ix);
            }
            finally
            {
                m_listEventSkip = false;
            }
        }

        /// <summary>
        /// Edits the offsets of one morph. The template offset object is built for morph.Kind, so
        /// it matches the type of the offsets it is copied into.
        /// </summary>
        private void MultiUpdate_MorphOffset(Control ctrl, PmxMorph morph, int mx, int[] ix)
        {
            if (ctrl == null)
                return;
            if (ix == null || ix.Length <= 0)
                return;

            // どのコントロールを元に更新するか判定して action 式を取得しておく
            PmxEditItem itemKindCurMatch = PmxEditItem.None;
            if (CtrlToEditSelectTable.ContainsKey(ctrl))
            {
                itemKindCurMatch = CtrlToEditSelectTable[ctrl]();
            }
            else if (CtrlToEditTable.ContainsKey(ctrl))
            {
                itemKindCurMatch = CtrlToEditTable[ctrl];
            }
            if (itemKindCurMatch == PmxEditItem.None)
                return;
            
            // One undo record covers the whole morph mx and is pushed before any offset changes.
            UndoManager.SetUndo(LegacyUndoType.Morph, mx);

            var offsetKind = morph.Kind;
            var offset = PmxBaseMorph.CreateOffsetObject(offsetKind);
            UpdateFromCtrl_MorphOffset(offset, offsetKind);


            try
            {
                m_listEventSkip = true;

                for (int i = 0; i < ix.Length; i++)
                {
                    int index = ix[i];

                    if (!CP.InRange(morph.OffsetList, index))
                        continue;


                    // The BaseIndex field is updated through UpdateItem_BaseMorph without the
                    // kind. Every other field goes through UpdateItem_MorphOffset, which also
                    // receives offsetKind.
                    if (itemKindCurMatch == PmxEditItem.BaseMorph_BaseIndex)
                    {
                        PmxEdit.UpdateItem_BaseMorph(itemKindCurMatch, offset, morph.OffsetList[index]);
                    }
                    else
                    {
                        PmxEdit.UpdateItem_MorphOffset(itemKindCurMatch, offsetKind, offset, morph.OffsetList[index]);
                    }
                }
            }
            finally
            {
                m_listEventSkip = false;
            }


            if (!MenuItem_UpdateViewSync.Checked)
            {
                RegisterViewUpdate();
                return;
            }

            try
            {
                // モーフはビューを更新する。
                ReSelectListCtrl(lstMorph);


                m_listEventSkip = true;
                SetSelectedIndices(lstMorphOffset, ix);
            }
            finally
            {
                m_listEventSkip = false;
            }
        }
        
        /// <summary>
        /// The single dialog instance is created in SetEvent_Color. ShowColorDialog uses it, so
        /// SetEvent_Color must run before any colour box can be clicked.
        /// </summary>
        public ColorDialog ColorDlg { get; private set; }
        
        private void SetEvent_Color()
        {
            ColorDlg = new System.Windows.Forms.ColorDialog();

            // The shared refresh either defers the update when view sync is off or runs a full
            // UpdateView.
            var update = new Action(() =>
            {
                if (!MenuItem_UpdateViewSync.Checked)
                {
                    RegisterViewUpdate();
                    return;
                }
                UpdateView();
            });

            // Each of the four colour boxes gets its handler from PictClicked. The lambdas passed
            // in only call update.
            pictMaterial_Dif.Click += PictClicked(pictMaterial_Dif, () =>
            {
                update();
            });
            pictMaterial_Spe.Click += PictClicked(pictMaterial_Spe, () =>
            {
                update();
            });
            pictMaterial_Amb.Click += PictClicked(pictMaterial_Amb, () =>
            {
                update();
            });
            pictMaterial_EdgeCol.Click += PictClicked(pictMaterial_EdgeCol, () =>
            {
                update();
            });
        }

        private EventHandler PictClicked(PictureBox pict, Action update)
        {
            return new EventHandler((sender, e) =>
            {
                // Any exception inside the handler is caught and discarded, so the click then ends
                // with no message.
                try
                {
                    var ix = GetSelectedIndices(lstMaterial, true);
                    if (ix.Length <= 0)
                        return;

                    // The first selected material supplies the colour that the dialog opens with.
                    int index = ix[0];
                    if (!CP.InRange(m_pmx.MaterialList, index))
                        return;

                    var mat = m_pmx.MaterialList[index];

                    // ダイアログを表示


                    Color4 col;

                    // Specular and ambient are stored as three components and are wrapped in
                    // Color4 for the dialog. A box that matches none of the four returns without
                    // doing anything.
                    if (pict == pictMaterial_Dif)
                        col = mat.Diffuse;
                    else if (pict == pictMaterial_Spe)
                        col = new Color4(mat.Specular);
                    else if (pict == pictMaterial_Amb)
                        col = new Color4(mat.Ambient);
                    else if (pict == pictMaterial_EdgeCol)
                        col = mat.EdgeColor;
                    else
                        return;

                    // ToColorSafe turns the Color4 into the System.Drawing.Color that the dialog
                    // takes.
                    var smpCol = ExColor4.ToColorSafe(col);

                    bool syncAmb = false;
                    // newCol keeps White only if the dialog is cancelled, and in that case it is
                    // not used.
                    var newCol = Color.White;


                    // Cancelling the dialog leaves every material unchanged and pushes no undo.
                    if (ShowColorDialog(smpCol, ref newCol))
                    {
                        // 選択変更
                        if (ix.Length == 1)
                        {
                            // With one material selected, its undo is recorded here and the list's
                            // own material object is edited in place.
                            UndoManager.SetUndo(LegacyUndoType.Material, index);
                        }
                        else
                        {
                            // With several selected, a blank template is edited instead.
                            // MultiUpdate_Common later records undo for each material and copies
                            // the field into each one.
                            mat = new PmxMaterial();
                        }

                        if (pict == pictMaterial_Dif)
                        {
                            // The existing alpha is kept, so the opaque alpha of the dialog colour
                            // does not overwrite it.
                            float alp = mat.Diffuse.Alpha;
                            mat.Diffuse = new Color4(newCol);
                            mat.Diffuse.Alpha = alp;

                            // When the sync box is checked, ambient is set to the same colour.
                            // syncAmb then makes the multi path key on the checkbox instead of the
                            // picture box.
                            if (chkMaterial_SyncDiffAmb.Checked)
                            {
                                mat.Ambient = new Color4(newCol).ToColor3();
                                syncAmb = true;
                            }
                        }
                        else if (pict == pictMaterial_Spe)
                        {
                            // Only RGB is kept for specular, through ToColor3.
                            mat.Specular = new Color4(newCol).ToColor3();
                        }
                        else if (pict == pictMaterial_Amb)
                        {
                            mat.Ambient = new Color4(newCol).ToColor3();
                        }
                        else if (pict == pictMaterial_EdgeCol)
                        {
                            // The edge colour also keeps its previous alpha.
                            float alp = mat.EdgeColor.Alpha;
                            mat.EdgeColor = new Color4(newCol);
                            mat.EdgeColor.Alpha = alp;
                        }


                        if (ix.Length == 1)
                        {
                            // 単数選択の場合はシンプルに更新
                            SetCtrl_Material(mat, index);
                            // The single-selection path refills the material controls first, then
                            // runs the shared refresh.
                            update();
                        }
                        else
                        {
                            // 複数選択の場合は、マルチ編集のリストビュー更新機構を利用して単一更新する。
                            // ディフューズのボタンをオブジェクトにして以下の処理はMultiUpdate_Commonに投げる

                            Control ctrl = syncAmb ? (Control)chkMaterial_SyncDiffAmb : pict;
                            // The chosen control's table entry decides which edit kind
                            // MultiUpdate_Common applies. It is the checkbox when ambient was
                            // synced, and otherwise the clicked picture box.
                            MultiUpdate_Common(ctrl, ix, LegacyUndoType.Material,
                                mat0 =>
                                {
                                    // getProc copies the edited template into the fresh T that
                                    // MultiUpdate_Common creates. The captured mat serves as the
                                    // source for every selected material.
                                    mat0.FromPmxMaterial(mat);
                                    return true;
                                },
                                PmxEdit.UpdateItem_Material, m_pmx.MaterialList,
                                num0 => lstMaterial.Items[num0] = PmxListFormat.NXName(m_pmx.MaterialList[num0], num0),
                                () =>
                                {
                                    // This callback does not raise m_listEventSkip around
                                    // SetSelectedIndices, unlike MultiUpdate_Material.
                                    UpdateView();
                                    SetSelectedIndices(lstMaterial, ix);
                                });

                        }
                    }
                }
                catch (Exception)
                {
                }
            });
        }

        /// <summary>
        /// 色の設定ダイアログを表示する
        /// </summary>
        /// <param name="col"></param>
        /// <param name="newColor"></param>
        /// <returns></returns>
        private bool ShowColorDialog(Color col, ref Color newColor)
        {
            // The dialog opens on the current colour, with the custom colour panel expanded.
            ColorDlg.Color = col;
            ColorDlg.FullOpen = true;

            // newColor is written only on OK. On any other result the caller's value stays as it
            // was.
            if (ColorDlg.ShowDialog(this) == DialogResult.OK)
            {
                newColor = ColorDlg.Color;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Holds per-type view flags. Vertex and Face default to false, and Bone, Body and Joint to
        /// true. The constructor sets the same values as the field initialisers.
        /// </summary>
        public class ViewMultiSelectFlags
        {
            public bool Vertex = false;
            public bool Face = false;
            public bool Bone = true;
            public bool Body = true;
            public bool Joint = true;

            public ViewMultiSelectFlags()
            {
                Vertex = false;
                Face = false;
                Bone = true;
                Body = true;
                Joint = true;
            }
        }
        
        //######################################################################
        // タブページ
        //######################################################################
        public enum TabPage
        {
            /// <summary>
            /// Null is -1 and means no page.
            /// </summary>
            Null = -1,
            Info = 0,
            Vertex = 1,
            Face = 2,
            Material = 3,
            Bone = 4,
            Morph = 5,
            Node = 6,
            Body = 7,
            Joint = 8,
            SoftBody = 9,
            /// <summary>
            /// IKLink and MorphOffset use 104 and 105, outside the 0 to 9 range of the other pages.
            /// </summary>
            IKLink = 104,
            MorphOffset = 105,
        }
    }
}
