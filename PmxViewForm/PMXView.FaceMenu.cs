/*
 * Implements the face, vertex-visibility, edge-scale and undo/redo menu commands of the PMX view
 * form, plus a few form events. Most editing handlers follow one sequence: read the current
 * selection from PmxDraw, record an undo entry in m_undoManager before touching PmxDraw.Pmx,
 * change the model directly or through CE helpers, then call UpdateModel, set the matching update
 * flags, write selections back and call UpdateDraw. Face selections here are indices into
 * FaceList, so each triangle occupies three consecutive slots. Every event handler discards any
 * exception it meets. RegisterUpdate and the Activated handler share m_updateFlag so that a
 * pending rebuild runs when the form next becomes active.
 */
namespace PmxViewForm
{
    using System;
    using System.Collections.Generic;
    using System.Drawing.Imaging;
    using System.Windows.Forms;
    using PEPlugin;
    using PEPlugin.View;
    using PmxLib;
    using PmxEditor;

    internal partial class PMXView : System.Windows.Forms.Form, PEPlugin.View.IPXPmxViewConnector, PEPlugin.View.IPEPMDViewConnector, PEPlugin.View.IPESizableWindowConnector, PEPlugin.View.IPEBaseWindowConnector, PEPlugin.View.IPXBodyJointVisibleChange
    {
        /// <summary>
        /// Opens the texture-joining dialog modally. Initialize must run before ShowDialog so the
        /// dialog is bound to this view, and the using block disposes the dialog once it closes.
        /// </summary>
        private void MenuItem_UVSkin_JoinTex_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                using (var frm = new UVSkinTexForm())
                {
                    frm.Initialize(this);
                    frm.ShowDialog(this);
                }
            }
            catch (Exception)
            {
            }
        }
		
		/// <summary>
		/// Only hiding is propagated. When this form becomes invisible every tool window is hidden
		/// too, but showing the form again does not bring them back.
		/// </summary>
		private void PMXView_VisibleChanged(System.Object sender, System.EventArgs e)
		{
			try
            {
                if (!this.Visible)
                {
					// Inside this branch Visible is false, so v is always false and every window
					// below gets hidden.
					var v = this.Visible;
					SettingView.Visible = v;
					ObjectSelect.Visible = v;
					SelectView.Visible = v;
					EditView.Visible = v;
					EditExtensionView.Visible = v;
					SubView.Visible = v;
					MappingView.Visible = v;
					GuideView.Visible = v;
					PrimitiveView.Visible = v;
					UVSkinView.Visible = v;
                }
			}
			catch (Exception)
            {
			}
		}

        /// <summary>
        /// A left double-click toggles the settings window. It is ignored while any object is
        /// selected, and in weight-mapping mode it is also ignored while Shift or Ctrl is held.
        /// </summary>
        private void Event_MouseDoubleClick(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    if (PmxDraw.ExistSelectedObject())
                    {
                        return;
                    }
                    if (PmxDraw.IsWeightMapping)
                    {
                        if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                        {
                            return;
                        }
                        if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                        {
                            return;
                        }
                    }
                    if ((SettingView != null))
                    {
                        SettingView.Visible = !SettingView.Visible;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void MenuItem_SelectAllObject_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                PmxDraw.SelectAllObject();
            }
            catch (Exception)
            {
            }
        }
		
		private void MenuItem_SelectFace_Click(System.Object sender, System.EventArgs e)
		{
            try
            {
                PmxDraw.SelectFace_SelectVertex();
            }
			catch (Exception)
            {
			}
		}

        /// <summary>
        /// Reverses the winding of each selected triangle by swapping its second and third vertex
        /// slots. The whole FaceList is recorded as a single undo step before any swap.
        /// </summary>
        private void MenuItem_SelectFace_Reverse_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                int[] ix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);
                if (ix.Length <= 0)
                {
                    return;
                }
                // Holds every FaceList slot of triangles already flipped, so a triangle whose
                // three slots are all in ix is flipped once, not three times.
                var chance = new System.Collections.Generic.Dictionary<int, int>();
                m_undoManager.SetUndo(LegacyUndoType.FaceList, -1);
                for(int i=0; i<ix.Length; i++) {
                    // Rounds a slot down to the first slot of its triangle. For example, slots 6,
                    // 7 and 8 all give n = 6.
                    int n = (ix[i]/3)*3;
                    if(!chance.ContainsKey(n) && !chance.ContainsKey(n+1) && !chance.ContainsKey(n+2)) {
                        int s = PmxDraw.Pmx.FaceList[n+1];
                        PmxDraw.Pmx.FaceList[n+1] = PmxDraw.Pmx.FaceList[n+2];
                        PmxDraw.Pmx.FaceList[n+2] = s;
                        if(!chance.ContainsKey(n)) {
                            chance.Add(n, 0);
                        }
                        if(!chance.ContainsKey(n+1)) {
                            chance.Add(n+1, 0);
                        }
                        if(!chance.ContainsKey(n+2)) {
                            chance.Add(n+2, 0);
                        }
                    }
                }
                // The vertex selection is read before UpdateModel, and both selections are written
                // back afterwards so the user's selection is the same after the rebuild.
                var selvix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Face, true);
                PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, selvix, true);
                PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Face, ix, true);
                PmxDraw.UpdateDraw();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Turns two triangles that share an edge into two triangles across the other diagonal of
        /// the quad they form. The selection must be exactly six FaceList slots, meaning two
        /// triangles, whose vertices share exactly two indices.
        /// </summary>
        private void MenuItem_SelectFace_SwapDiag_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                int[] ix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);
                if (ix.Length <= 0)
                {
                    return;
                }

                Pmx pmx = PmxDraw.Pmx;
                if (ix.Length != 6)
                {
                    MessageBox.Show("请选择两个邻接面.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // Maps each vertex index of the first triangle to its position 0 to 2. A repeated
                // vertex inside that triangle is treated as an error.
                var dic = new Dictionary<int, int>(3);
                // vx holds the vertex index stored in each of the six selected slots. Positions 0
                // to 2 belong to the first triangle and positions 3 to 5 to the second.
                int[] vx = new int[ix.Length];
                for (int i = 0; i < ix.Length; i++)
                {
                    if (CP.InRange(pmx.FaceList, ix[i]))
                    {
                        vx[i] = pmx.FaceList[ix[i]];
                    }
                    else
                    {
                        vx[i] = -1;
                        MessageBox.Show("面的数据不正确.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                var anchor1 = new System.Collections.Generic.List<int>(2);
                var anchor2 = new System.Collections.Generic.List<int>(2);
                bool err = false;
                for (int i = 0; i < 3; i++)
                {
                    if (!dic.ContainsKey(vx[i]))
                    {
                        dic.Add(vx[i], i);
                    }
                    else
                    {
                        err = true;
                        break;
                    }
                }
                int n = 0;
                // For each vertex of the second triangle that also occurs in the first, anchor1
                // records its position in the first triangle and anchor2 its position in the
                // second. Exactly two matches mean a shared edge.
                for (int i = 3; i < 6; i++)
                {
                    if (dic.ContainsKey(vx[i]))
                    {
                        n++;
                        anchor1.Add(dic[vx[i]]);
                        anchor2.Add(i);
                    }
                }
                if (n != 2)
                {
                    err = true;
                }
                if (err)
                {
                    MessageBox.Show("选择面没有邻接.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // Appends the one unshared position of each triangle, so anchor1[2] and anchor2[2]
                // are the two opposite corners of the quad.
                for (int i = 0; i < 3; i++)
                {
                    if (!anchor1.Contains(i))
                    {
                        anchor1.Add(i);
                        break;
                    }
                }
                for (int i = 3; i < 6; i++)
                {
                    if (!anchor2.Contains(i))
                    {
                        anchor2.Add(i);
                        break;
                    }
                }
                // Worked example: the first triangle is A,B,C and the second is C,B,D. anchor1
                // ends as [2,1,0] and anchor2 as [3,4,5]. Then tx = {0 (A), 1 (B), 5 (D), 2 (C)},
                // and the faces become A,B,D and D,C,A. The shared edge B–C is replaced by A–D,
                // and the first triangle's winding order is kept.
                int[] tx = new int[4];
                tx[0] = anchor1[2];
                tx[1] = (tx[0] + 1) % 3;
                tx[2] = anchor2[2];
                tx[3] = (tx[1] + 1) % 3;
                // One undo buffer per rewritten slot, pushed together as a single step before any
                // slot changes.
                var buffer = new System.Collections.Generic.List<LegacyUndoBuffer>(6);
                for (int i = 0; i < 6; i++)
                {
                    buffer.Add(m_undoManager.ConvertUndoBuffer(LegacyUndoType.Face, ix[i]));
                }
                m_undoManager.SetUndo(buffer.ToArray());
                pmx.FaceList[ix[0]] = vx[tx[0]];
                pmx.FaceList[ix[1]] = vx[tx[1]];
                pmx.FaceList[ix[2]] = vx[tx[2]];
                pmx.FaceList[ix[3]] = vx[tx[2]];
                pmx.FaceList[ix[4]] = vx[tx[3]];
                pmx.FaceList[ix[5]] = vx[tx[0]];
                var selvix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Face, true);
                PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, selvix, true);
                PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Face, ix, true);
                PmxDraw.UpdateDraw();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Deletes the selected triangles after confirmation but keeps their vertices. Face list,
        /// material list and VertexFugou are grouped into one undo step before removal.
        /// </summary>
        private void MenuItem_SelectFace_Delete_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                int[] ix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);
                if(ix.Length <= 0) {
                    return;
                }
                if(MessageBox.Show("真的要删除选择面吗？(会留下顶点)", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                    return;
                m_undoManager.SetUndo(
                    m_undoManager.CreateGroupBuffer(
                    m_undoManager.ConvertUndoBuffer(LegacyUndoType.FaceList, -1),
                    m_undoManager.ConvertUndoBuffer(LegacyUndoType.MaterialList, 0),
                    m_undoManager.ConvertUndoBuffer(LegacyUndoType.VertexFugou, -1)));

                CE.RemoveFaces(PmxDraw.Pmx, ix);

                var selvix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Face, true);
                PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, selvix, true);
                // Face selection is cleared because the removed slots no longer refer to the
                // deleted triangles.
                PmxDraw.SetSelectedIndex(PMXDraw.SelectObjectType.Face, -1, true);
                PmxDraw.UpdateDraw();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Removes the selected triangles that CE.GetBadFaceIndices reports as invalid. The undo
        /// group is built first, but it is only registered once there is something to delete, so a
        /// search with no results leaves no undo entry.
        /// </summary>
        private void MenuItem_SelectFace_DeleteNG_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                int[] ix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);
                if (ix.Length <= 0)
                {
                    return;
                }
                if (MessageBox.Show("要删除不正确的面吗？", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                    return;
                var undo = m_undoManager.CreateGroupBuffer(
                    m_undoManager.ConvertUndoBuffer(LegacyUndoType.FaceList, -1),
                    m_undoManager.ConvertUndoBuffer(LegacyUndoType.MaterialList, 0),
                    m_undoManager.ConvertUndoBuffer(LegacyUndoType.VertexFugou, -1));

                int[] faces = CE.GetBadFaceIndices(PmxDraw.Pmx, ix);
                if (faces.Length <= 0)
                {
                    MessageBox.Show("找不到不正确的面.", "结果", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                m_undoManager.SetUndo(undo);
                CE.RemoveFaces(PmxDraw.Pmx, faces);

                var selvix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Face, true);
                PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, selvix, true);
                PmxDraw.SetSelectedIndex(PMXDraw.SelectObjectType.Face, -1, true);
                PmxDraw.UpdateDraw();
                // faces holds FaceList slots, so dividing by 3 gives triangles. For example, 9
                // slots are reported as 3.
                MessageBox.Show((faces.Length / 3).ToString() + " 部分面已经删除了.", "结果", MessageBoxButtons.OK);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Removes duplicated triangles among the selection. NormalizeFaceList runs before the
        /// duplicate search.
        /// </summary>
        private void MenuItem_SelectFace_DeleteSame_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                int[] ix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);
                if (ix.Length <= 0)
                {
                    return;
                }
                if(MessageBox.Show("要删除重复面吗？", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                    return;
                // Captured before NormalizeFaceList, so undoing the deletion restores the face
                // list as it was before normalization as well.
                var undo = m_undoManager.CreateGroupBuffer(
                    m_undoManager.ConvertUndoBuffer(LegacyUndoType.FaceList, -1),
                    m_undoManager.ConvertUndoBuffer(LegacyUndoType.MaterialList, 0),
                    m_undoManager.ConvertUndoBuffer(LegacyUndoType.VertexFugou, -1));

                CE.NormalizeFaceList(PmxDraw.Pmx);
                int[] faces = CE.GetDuplicateFaceIndices(PmxDraw.Pmx, ix);
                if (faces.Length <= 0)
                {
                    MessageBox.Show("找不到重复面.", "结果", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                m_undoManager.SetUndo(undo);

                CE.RemoveFaces(PmxDraw.Pmx, faces);

                var selvix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Face, true);
                PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, selvix, true);
                PmxDraw.SetSelectedIndex(PMXDraw.SelectObjectType.Face, -1, true);
                PmxDraw.UpdateDraw();
                MessageBox.Show((faces.Length / 3).ToString() + " 部分面已经删除了.", "结果", MessageBoxButtons.OK);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same flow as the duplicate removal above, except that
        /// CE.GetDuplicateFaceIndices_SameMaterial does the duplicate search.
        /// </summary>
        private void MenuItem_SelectFace_DeleteSame_Material_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                int[] ix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);
                if (ix.Length <= 0)
                {
                    return;
                }
                if (MessageBox.Show("要以材质单位删除重复面吗？", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                    return;
                var undo = m_undoManager.CreateGroupBuffer(
                    m_undoManager.ConvertUndoBuffer(LegacyUndoType.FaceList, -1),
                    m_undoManager.ConvertUndoBuffer(LegacyUndoType.MaterialList, 0),
                    m_undoManager.ConvertUndoBuffer(LegacyUndoType.VertexFugou, -1));

                CE.NormalizeFaceList(PmxDraw.Pmx);
                int[] faces = CE.GetDuplicateFaceIndices_SameMaterial(PmxDraw.Pmx, ix);
                if (faces.Length <= 0)
                {
                    MessageBox.Show("找不到重复面.", "结果", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                m_undoManager.SetUndo(undo);
                CE.RemoveFaces(PmxDraw.Pmx, faces);

                var selvix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Face, true);
                PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, selvix, true);
                PmxDraw.SetSelectedIndex(PMXDraw.SelectObjectType.Face, -1, true);
                PmxDraw.UpdateDraw();
                MessageBox.Show((faces.Length / 3).ToString() + " 部分面已经删除了.", "结果", MessageBoxButtons.OK);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Moves the selected triangles into a new material named by CE.GetNewMaterialName. Only
        /// the face and material update flags are set afterwards; the selection is not restored and
        /// no explicit redraw is requested.
        /// </summary>
        private void MenuItem_SelectFace_Truncate_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                int[] ix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);
                if (ix.Length <= 0)
                {
                    return;
                }
                if (MessageBox.Show("要将选择面抽出成新建材质吗？", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                    return;
                m_undoManager.SetUndo(
                    m_undoManager.CreateGroupBuffer(
                    m_undoManager.ConvertUndoBuffer(LegacyUndoType.FaceList, -1),
                    m_undoManager.ConvertUndoBuffer(LegacyUndoType.MaterialList, 0),
                    m_undoManager.ConvertUndoBuffer(LegacyUndoType.VertexFugou, -1)));

                string s = CE.GetNewMaterialName(PmxDraw.Pmx.MaterialList);
                CE.TruncateFaces(PmxDraw.Pmx, ix, s);

                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Face, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Matetial, true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Like the plain extraction, but the extracted triangles also get their own vertices.
        /// Because vertices are added, the entire model is recorded as one undo step.
        /// </summary>
        private void MenuItem_SelectFace_Truncate_SeparateVertex_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Fewer than three selected slots cannot make up a triangle, so nothing is done.
                if(PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Face) < 3) {
                    return;
                }
                if (MessageBox.Show("要将选择面(与頂点)抽出成新建材质吗？", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                    return;
                m_undoManager.SetUndo(LegacyUndoType.All, -1);

                int[] ix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);
                string s = CE.GetNewMaterialName(PmxDraw.Pmx.MaterialList);
                CE.TruncateFaces(PmxDraw.Pmx, ix, s);
                // The new material is taken to be the last entry of MaterialList. Its faces'
                // vertices are then split off with SeparateShareVertex, so vertices are no longer
                // shared with the rest of the mesh.
                var vix = CE.GetFaceIndex_Material(PmxDraw.Pmx.MaterialList, PmxDraw.Pmx.MaterialList.Count - 1);
                CE.SeparateShareVertex(PmxDraw.Pmx, vix.ToArray(), true);

                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Vertex, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Face, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Matetial, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Morph, true);
            }
            catch (Exception)
            {
            }
        }
		
		/// <summary>
		/// Replaces the vertex selection with every vertex used by the selected triangles, then
		/// redraws.
		/// </summary>
		private void MenuItem_SelectFace_SelectVertex_Click(System.Object sender, System.EventArgs e)
		{
			try
            {
                var efix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);
                var vix = CE.GetVertexIndex_Face(PmxDraw.Pmx.FaceList, new List<int>(efix));
                PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, vix.ToArray(), true);
                PmxDraw.UpdateDraw();
			}
			catch (Exception)
            {
			}
		}

		/// <summary>
		/// Runs PmxExclude.Exclude on the selected triangles, then rebuilds and reselects.
		/// </summary>
		private void MenuItem_SelectFace_Exclude_Click(System.Object sender, System.EventArgs e)
		{
			try
			{
                var efix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);
                if (efix.Length <= 0)
                {
                    return;
                }
                // The vertex indices are collected before Exclude runs, because afterwards the
                // FaceList slots in efix no longer describe the same triangles. Faces are
                // reselected from these vertices later on.
                var vix = CE.GetVertexIndex_Face(PmxDraw.Pmx.FaceList, new List<int>(efix)).ToArray() ;
                m_undoManager.SetUndo(
                    m_undoManager.CreateGroupBuffer(
                    m_undoManager.ConvertUndoBuffer(LegacyUndoType.MaterialSizingList, 0),
                    m_undoManager.ConvertUndoBuffer(LegacyUndoType.FaceList, 0),
                    m_undoManager.ConvertUndoBuffer(LegacyUndoType.VertexFugou, 0)));
                PmxExclude.Exclude(PmxDraw.Pmx, efix);
                PmxDraw.UpdateModel();
                PmxDraw.UpdateDraw();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Vertex, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Face, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Matetial, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Morph, true);

                // Each selection is restored only when its kind of selection is enabled. Faces are
                // found again through the saved vertex indices.
                if (PmxDraw.EnableSelect_Vertex) {
                    PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, vix, true);
				}
                if (PmxDraw.EnableSelect_Face) {
                    var eefix = CE.GetFaceIndex_Vertex(PmxDraw.Pmx, vix);
                    PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Face, eefix, true);
				}
			}
			catch (Exception)
            {
            }
		}

		/// <summary>
		/// Grows the face selection to the faces that PmxFaceCluster.GetSharedFaces returns for it.
		/// Faces rejected by IsEnableFace are dropped. When vertex selection is enabled, it is
		/// resynced to the new face set.
		/// </summary>
		private void MenuItem_SelectFace_ExpandSharedFaces_Click(System.Object sender, System.EventArgs e)
		{
			try
            {
                int[] ix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);
                if (ix.Length <= 0)
                {
                    return;
                }
                int[] nix = PmxFaceCluster.GetSharedFaces(PmxDraw.Pmx, ix);
                var nnix = new List<int>(nix.Length);
                for (int i = 0; i < nix.Length; i++)
                {
                    if (PmxDraw.IsEnableFace(PmxDraw.Pmx, nix[i]))
                    {
                        nnix.Add(nix[i]);
                    }
                }
                PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Face, nnix.ToArray(), true);
                if (PmxDraw.EnableSelect_Vertex) {
                    var enix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);
                    var vix = CE.GetVertexIndex_Face(PmxDraw.Pmx.FaceList, new List<int>(enix));
                    PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, vix.ToArray(), true);
				}
                PmxDraw.UpdateDraw();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Undo and redo do nothing when no undo manager exists.
		/// </summary>
		private void MenuItem_Undo_Click(object sender, System.EventArgs e)
		{
			try
            {
                if (m_undoManager != null)
                {
					m_undoManager.Undo();
				}
			}
            catch (Exception)
            {
			}
		}
		
		private void MenuItem_Redo_Click(object sender, System.EventArgs e)
		{
			try
            {
                if (m_undoManager != null)
                {
					m_undoManager.Redo();
				}
			}
            catch (Exception)
            {
			}
		}

        /// <summary>
        /// Delegates entirely to SelectView.UpdateState.
        /// </summary>
        private void MenuItem_ShowAllVertex_Click(System.Object sender, System.EventArgs e)
		{
			try
			{
                SelectView.UpdateState();
            }
			catch (Exception)
			{
			}
		}

        /// <summary>
        /// Passes the selected vertex indices to SetMaskingVertexIndex and redraws. An empty
        /// selection leaves the masking state unchanged.
        /// </summary>
        private void MenuItem_CollectVertex_Click(System.Object sender, System.EventArgs e)
		{
			try
			{
                int[] ix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                if (ix.Length <= 0)
                {
                    return;
                }
                PmxDraw.SetMaskingVertexIndex(ix);
                PmxDraw.UpdateDraw();
            }
            catch (Exception)
            {
            }
        }

		/// <summary>
		/// ExtractMaskingVertex reports whether anything changed, and the view is redrawn only in
		/// that case.
		/// </summary>
		private void MenuItem_UnvisibleVertex_Click(System.Object sender, System.EventArgs e)
		{
			try
			{
                int[] ix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                if (ix.Length <= 0)
                {
                    return;
                }
                if (PmxDraw.ExtractMaskingVertex(ix, true))
                {
                    PmxDraw.UpdateDraw();
                }
            }
            catch (Exception)
            {
            }
        }

		/// <summary>
		/// Gathers the vertices whose EdgeScale is not exactly 1 and makes them the masking set.
		/// The comparison is exact, so a value such as 0.999 counts. A model with no such vertices
		/// passes an empty array.
		/// </summary>
		private void MenuItem_ShowNonEdge_Click(System.Object sender, System.EventArgs e)
		{
			try {
                if (PmxDraw.Pmx == null)
                {
                    return;
                }
				List<int> ix = new List<int>();
                for (int i = 0, loopTo = PmxDraw.Pmx.VertexList.Count; i < loopTo; i++)
                {
                    if (PmxDraw.Pmx.VertexList[i].EdgeScale != 1)
                    {
						ix.Add(i);
					}
				}
                PmxDraw.SetMaskingVertexIndex(ix.ToArray());
                PmxDraw.UpdateDraw();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shared by the three edge-scale commands. The selected vertices are recorded for undo
        /// before any write, then only a vertex update is signalled. Every index in ix must be a
        /// valid VertexList position.
        /// </summary>
        private void SetEdgeScale(int[] ix, float s) {
            m_undoManager.SetUndo(
                m_undoManager.CreateVertexsBuffer(ix, false));
            for (int i = 0; i < ix.Length; i++) {
                PmxDraw.Pmx.VertexList[ix[i]].EdgeScale = s;
            }
            PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Vertex = true, });
            PmxDraw.UpdateDraw();
        }

        private void MenuItem_EdgeScale_Set0_Click(object sender, EventArgs e) {
            try {
                if (PmxDraw.Pmx == null) {
                    return;
                }
                int[] ix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                if (ix.Length <= 0) {
                    return;
                }
                SetEdgeScale(ix, 0.0f);
            }
            catch (System.Exception) {
            }
        }

        private void MenuItem_EdgeScale_Set1_Click(object sender, EventArgs e) {
            try {
                if (PmxDraw.Pmx == null) {
                    return;
                }
                int[] ix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                if (ix.Length <= 0) {
                    return;
                }
                SetEdgeScale(ix, 1.0f);
            }
            catch (System.Exception) {
            }
        }

        /// <summary>
        /// Asks for a scale, prefilled with 1.0. Cancel or text that float.TryParse rejects under
        /// the current culture leaves the vertices untouched.
        /// </summary>
        private void MenuItem_EdgeScale_Set_Click(object sender, EventArgs e) {
            try {
                if (PmxDraw.Pmx == null) {
                    return;
                }
                int[] ix = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                if (ix.Length <= 0) {
                    return;
                }
                using (var ipd = new InputDialog()) {
                    ipd.Text = "边缘倍率)";
                    ipd.Width = 170;
                    ipd.TextMessage.Text = "1.0";
                    float s;
                    if (ipd.ShowDialog(this) == System.Windows.Forms.DialogResult.OK
                        && float.TryParse(ipd.TextString, out s)) {
                        SetEdgeScale(ix, s);
                    }
                }
            }
            catch (System.Exception) {
            }
        }

		/// <summary>
		/// Performs a model rebuild deferred by RegisterUpdate. PmxDraw is locked during the
		/// rebuild.
		/// </summary>
		private void PMXView_Activated(object sender, System.EventArgs e)
		{
			try
			{
                if (m_updateFlag)
                {
                    lock (PmxDraw)
                    {
                        PmxDraw.UpdateModel();
                    }
                }
			}
            catch (Exception) {
            }
            finally
            {
                // Cleared in finally, so a failed rebuild is not retried on every later
                // activation.
                m_updateFlag = false;
            }
		}

        /// <summary>
        /// Marks a rebuild as pending for the next activation and forwards the request to
        /// TransView.
        /// </summary>
        public void RegisterUpdate()
		{
			m_updateFlag = true;
			TransView.RegisterUpdate();
		}
    }
}
