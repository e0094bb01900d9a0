/*
 * Handles menu items that move, merge, delete or split selected model elements, copy UV channels
 * and change the split-view layout. Positions pass through a shared value store: the copy-position
 * item writes the selection center into PmxValueCopy, and the two set-position items read a
 * Vector3 from PmxValueCopy.State and hand it to SetObjectPos. One of these first loads that value
 * from the clipboard. SetObjectPos walks each object type whose selection is enabled, nests an
 * undo buffer for each into one group entry, writes the position and refreshes only the touched
 * types. The editing handlers share a pattern of selection check, confirmation, undo, edit and
 * update flags, and each catches and ignores exceptions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using SlimDX;

using PmxLib;
using PmxEditor;
using System.Windows.Forms.Integration;

namespace PmxViewForm
{
    partial class PMXView : PEPlugin.View.IPXPmxViewConnector, PEPlugin.View.IPEPMDViewConnector
    {

        #region 選択中々心点

        /// <summary>
        /// 選択中対象の中心座標を自由に設定する
        /// </summary>
        /// <param name="pos">設定中対象</param>
        private void SetObjectPos(Vector3 pos)
        {
            // Undo starts from a ModelInfo buffer, and each enabled type below wraps the buffer so
            // far together with its own into a new group. With vertices and bones enabled, the
            // result is group(group(ModelInfo, vertices), BoneList).
            LegacyUndoBuffer buffer = m_undoManager.ConvertUndoBuffer(LegacyUndoType.ModelInfo, 0);
            // Becomes true once any type section runs; with no type enabled, no undo entry is
            // pushed, though the model update below still runs.
            bool undoset = false;

            // arg records which types were edited so that UpdateModel_Group refreshes only those.
            PMXDraw.UpdatedEventArgs arg = new PMXDraw.UpdatedEventArgs();
            int[] index = null;

            // 頂点
            if (PmxDraw.EnableSelect_Vertex)
            {
                index = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                // Vertices get a buffer built from the selected indices only, while bones, bodies,
                // joints and anchors pass a whole list type to ConvertUndoBuffer.
                buffer = m_undoManager.CreateGroupBuffer(
                    new LegacyUndoBuffer[] { buffer, m_undoManager.CreateVertexsBuffer(index, false) });
                undoset = true;

                // Each selected vertex is set to pos itself, not shifted by an offset: three
                // vertices at different places all end up at the same point.
                for (int i = 0; i < index.Length; i++)
                {
                    PmxDraw.Pmx.VertexList[index[i]].Position = pos;
                }

                arg.Vertex = true;
            }

            // 骨骼
            if (PmxDraw.EnableSelect_Bone)
            {
                // index is overwritten for each type, so each loop uses only the selection of its
                // own type.
                index = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);
                buffer = m_undoManager.CreateGroupBuffer(
                    new LegacyUndoBuffer[] { buffer, m_undoManager.ConvertUndoBuffer(LegacyUndoType.BoneList, 0) });
                undoset = true;

                for (int i = 0; i < index.Length; i++)
                {
                    PmxDraw.Pmx.BoneList[index[i]].Position = pos;
                }

                arg.Bone = true;
            }

            // 剛体
            if (PmxDraw.EnableSelect_Body)
            {
                index = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Body, true);
                buffer = m_undoManager.CreateGroupBuffer(
                    new LegacyUndoBuffer[] { buffer, m_undoManager.ConvertUndoBuffer(LegacyUndoType.BodyList, 0) });
                undoset = true;

                for (int i = 0; i < index.Length; i++)
                {
                    PmxDraw.Pmx.BodyList[index[i]].Position = pos;
                }

                arg.Body = true;
            }

            // ジョイント
            if (PmxDraw.EnableSelect_Joint)
            {
                index = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Joint, true);
                buffer = m_undoManager.CreateGroupBuffer(
                    new LegacyUndoBuffer[] { buffer, m_undoManager.ConvertUndoBuffer(LegacyUndoType.JointList, 0) });
                undoset = true;

                for (int i = 0; i < index.Length; i++)
                {
                    PmxDraw.Pmx.JointList[index[i]].Position = pos;
                }

                arg.Joint = true;
            }

            // アンカー
            if (PmxDraw.Pmx.Skeleton != null && PmxDraw.EnableSelect_Anchor)
            {
                index = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.AnchorVertex, true);
                buffer = m_undoManager.CreateGroupBuffer(
                    new LegacyUndoBuffer[] { buffer, m_undoManager.ConvertUndoBuffer(LegacyUndoType.AnchorList, 0) });
                undoset = true;

                WeightAnchorManager anchorMgr = PmxDraw.Pmx.Skeleton.AnchorManager;
                for (int i = 0; i < index.Length; i++)
                {
                    int point, vertex;
                    // The combined anchor-vertex index is split into the position in AnchorList
                    // and the vertex slot within that anchor.
                    WeightAnchorManager.FromAnchorVertexIndex(index[i], out point, out vertex);
                    anchorMgr.AnchorList[point].Position[vertex] = pos;
                    // UpdatePosition runs after each single write, once per selected anchor
                    // vertex.
                    anchorMgr.AnchorList[point].UpdatePosition();
                }

                arg.Anchor = true;
            }

            // The grouped buffer is pushed after all writes; each part was built before the
            // positions of its type changed.
            if (undoset)
            {
                m_undoManager.SetUndo(buffer);
            }

            PmxDraw.UpdateModel_Group(arg);
            PmxDraw.UpdateDraw();
        }
        #endregion

        #region 中々心点
        /// <summary>
        /// 選択中対象の中心値の取得
        /// </summary>
        private void MenuItem_Object_CopyPos_Click(object sender, EventArgs e)
        {
            try
            {
                // BeginSeq is called before GetSeqSelectedCenter reads the center of the current
                // selection.
                PmxDraw.BeginSeq();
                Vector3 v = PmxDraw.GetSeqSelectedCenter();
                // This overwrites whatever PmxValueCopy held before, such as a bone direction
                // copied from the bone menu.
                PmxValueCopy.Copy(new PmxValueData(v));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 選択中対象の中心値の設定
        /// </summary>
        private void MenuItem_Object_SetPos_Click(object sender, EventArgs e)
        {
            try
            {
                // The Vector3 last held by PmxValueCopy.State becomes the position of every
                // selected item.
                SetObjectPos(PmxValueCopy.State.GetValue_Vector3());
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 選択中対象の中心値の設定
        /// </summary>
        private void MenuItem_Object_SetPosFromClip_Click(object sender, EventArgs e)
        {
            try
            {
                // The clipboard content is loaded into PmxValueCopy first so that the next read
                // sees it; if loading throws, SetObjectPos is not reached.
                PmxValueCopy.CopyFromClipboard();
                SetObjectPos(PmxValueCopy.State.GetValue_Vector3());
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region 選択頂点/材質操作
        /// <summary>
        /// 選択選択参加減
        /// </summary>
        private void MenuItem_VertexJoin_Click(object sender, EventArgs e)
        {
            try
            {
                // Merging needs at least two selected vertices.
                if (PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Vertex) <= 1)
                {
                    return;
                }
                // Undo is stored before the merge in every case, unlike the near-vertex merge,
                // which pushes only when vertices were joined.
                m_undoManager.SetUndo(LegacyUndoType.FaceVertex, -1);

                int[] indices = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                // The check state of the average-normal menu item is read at click time and passed
                // to CE.JoinVertex.
                CE.JoinVertex(PmxDraw.Pmx, indices, this.MenuItem_VertexJoin_AvgNormal.Checked);

                // Vertex, face, material, morph and frame node categories are flagged; this
                // handler makes no explicit redraw.
                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Vertex, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Face, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Matetial, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Morph, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.FrameNode, true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 選択選択近接参加減
        /// </summary>
        private void MenuItem_NearVertexJoin_Click(object sender, EventArgs e)
        {
            OutMsgForm wm = null;
            try
            {
                if (PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Vertex) <= 1)
                {
                    return;
                }

                // Default distance shown in the input box.
                float len = 0.001f;
                bool okflag = false;
                using (InputDialog sf = new InputDialog())
                {
                    sf.TextString = len.ToString();
                    sf.Text = "对象距离";
                    if (sf.ShowDialog(this) == DialogResult.OK)
                    {
                        okflag = true;
                        // Unparsable text makes TryParse set len to 0 rather than keep 0.001, and
                        // 0 then passes the negative check below; Cancel returns without any
                        // change.
                        float.TryParse(sf.TextString, out len);
                    }
                }
                if (!okflag)
                {
                    return;
                }
                // Only negative distances are rejected, e.g. -0.5 shows the warning, while 0
                // continues.
                if (len < 0)
                {
                    MessageBox.Show("距离设定并不正确","错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // A waiting window is shown while CE.JoinNearVertex runs; the finally block closes
                // it on every exit path.
                wm = new OutMsgForm();
                wm.TextLabel.Text = "处理中";
                wm.SetPosition(this);
                wm.Cursor = Cursors.WaitCursor;
                wm.Size = new Size(171, 95);
                wm.Show(this);

                // Application.DoEvents lets the waiting window paint before the blocking merge
                // starts.
                Application.DoEvents();

                // The snapshot is taken before the merge and pushed only when the returned count
                // is above 0.
                LegacyUndoBuffer buf = m_undoManager.ConvertUndoBuffer(LegacyUndoType.FaceVertex, -1);
                int[] indices = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                if (CE.JoinNearVertex(PmxDraw.Pmx, indices, len, this.MenuItem_VertexJoin_AvgNormal.Checked) > 0)
                {
                    m_undoManager.SetUndo(buf);
                }
                else
                {
                    // Nothing was joined, so the refresh is skipped; finally still closes the
                    // waiting window.
                    return;
                }

                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Vertex, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Face, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Matetial, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Morph, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.FrameNode, true);
            }
            catch (Exception)
            {
            }
            finally
            {
                // wm is null when the handler returned before creating the window, e.g. on Cancel
                // or a negative distance.
                if (wm != null)
                {
                    wm.Cursor = Cursors.Default;
                    wm.Close();
                }
                this.Cursor = Cursors.Default;
            }
        }


        /// <summary>
        /// 削除選択頂点
        /// </summary>
        private void MenuItem_RemoveVertex_Click(object sender, EventArgs e)
        {
            try
            {
                // At least one selected vertex is required.
                if (PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Vertex) <= 0)
                {
                    return;
                }

                string message = "真的要删除选择顶点吗？" + Environment.NewLine + "(关联了的面／材質／表情变换也会自动删除)";
                if (MessageBox.Show(message, "确认",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }

                // Face and vertex undo is stored before the removal; the prompt warns that faces,
                // materials and morph entries tied to the vertices are removed with them.
                m_undoManager.SetUndo(LegacyUndoType.FaceVertex, -1);

                int[] indices = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                CE.RemoveVertex(PmxDraw.Pmx, indices);

                // 面未選択にする
                PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Face, null, true);

                // Here UpdateDraw and HideHandle(false) run before the update flags are raised.
                PmxDraw.UpdateModel();
                PmxDraw.HideHandle(false);
                PmxDraw.UpdateDraw();

                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Vertex, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Face, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Matetial, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Morph, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.FrameNode, true);

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 選択面使用中の頂点分割
        /// </summary>
        private void MenuItem_SeparateShareVertex_Click(object sender, EventArgs e)
        {
            try
            {
                // Returns when GetSelectedCount reports fewer than 3 for faces.
                if (PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Face) < 3)
                {
                    return;
                }

                string message = "要分离选择面的共有顶点吗？";
                if (MessageBox.Show(message, "确认",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }
                m_undoManager.SetUndo(LegacyUndoType.FaceVertex, -1);

                // The face indices are read after the undo entry and passed with false as the last
                // argument.
                int[] indices = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);
                CE.SeparateShareVertex(PmxDraw.Pmx, indices, false);

                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Vertex, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Face, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Morph, true);

                // 面を有効であれば選択しなおす
                if (PmxDraw.EnableSelect_Face)
                {
                    // The same face indices are selected again after the model update.
                    PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Face, indices, true);
                }
                // 追加した頂点があれば選択する
                if (PmxDraw.EnableSelect_Vertex)
                {
                    // The vertex selection is rebuilt from Option_SelectedFace.FaceIndex, which is
                    // read after the face reselection above.
                    List<int> v = CE.GetVertexIndex_Face(PmxDraw.Pmx.FaceList,
                        new List<int>(PmxDraw.Option_SelectedFace.FaceIndex));
                    PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, v.ToArray(), true);
                }

                PmxDraw.UpdateDraw();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 選択面使用中の頂点の法線を面法線
        /// </summary>
        private void MenuItem_SelectFace_SetVertex_FaceNormal_Click(object sender, EventArgs e)
        {
            try
            {
                if (PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Face) < 3)
                {
                    return;
                }

                string message = "要面法线化选择面的顶点法线吗？";
                if (MessageBox.Show(message, "确认",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }
                // Undo uses the Normal type here, where the split handler uses FaceVertex.
                m_undoManager.SetUndo(LegacyUndoType.Normal, -1);

                int[] indices = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);
                // Face indices are turned into vertex indices through CE.GetVertexIndex_Face, and
                // those vertices are passed to CE.SetVertexNormal_FaceNormal.
                CE.SetVertexNormal_FaceNormal(PmxDraw.Pmx, CE.GetVertexIndex_Face(PmxDraw.Pmx.FaceList, new List<int>(indices)).ToArray());

                PmxDraw.UpdateModel();
                // Only the vertex category is flagged; the selection restore that follows matches
                // the split handler.
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Vertex, true);

                // 面を有効であれば選択しなおす
                if (PmxDraw.EnableSelect_Face)
                {
                    PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Face, indices, true);
                }
                // 頂点を有効であれば選択しなおす
                if (PmxDraw.EnableSelect_Vertex)
                {
                    List<int> v = CE.GetVertexIndex_Face(PmxDraw.Pmx.FaceList,
                        new List<int>(PmxDraw.Option_SelectedFace.FaceIndex));
                    PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, v.ToArray(), true);
                }

                PmxDraw.UpdateDraw();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 選択頂点UVコピー
        /// </summary>
        private void MenuItem_VertexUVCopy_Click(object sender, EventArgs e)
        {
            try
            {
                int[] index = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                if (index.Length <= 0)
                {
                    return;
                }

                using (UVCopyForm form = new UVCopyForm())
                {
                    // Nothing happens unless the dialog returns OK; copying a channel onto itself
                    // returns before any undo is stored.
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        int form1 = form.UVFrom;
                        int comb = form.UVTo;
                        if (form1 == comb)
                        {
                            return;
                        }

                        // Undo covers only the selected vertices and is pushed before the loop
                        // writes to them.
                        m_undoManager.SetUndo(m_undoManager.CreateVertexsBuffer(index, false));

                        PmxS pmx = PmxDraw.Pmx;
                        for (int i = 0; i < index.Length; i++)
                        {
                            // v starts at zero, so a source index outside 0 to 4 copies a zero
                            // vector.
                            Vector4 v = Vector4.Zero;
                            int idx = index[i];
                            // Source 0 is the base UV and fills only X and Y; 1 to 4 read the
                            // whole of UVA[0] to UVA[3].
                            switch (form1)
                            {
                                case 0:
                                    v.X = pmx.VertexList[idx].UV.X;
                                    v.Y = pmx.VertexList[idx].UV.Y;
                                    break;
                                case 1:
                                    v = pmx.VertexList[idx].UVA[0];
                                    break;
                                case 2:
                                    v = pmx.VertexList[idx].UVA[1];
                                    break;
                                case 3:
                                    v = pmx.VertexList[idx].UVA[2];
                                    break;
                                case 4:
                                    v = pmx.VertexList[idx].UVA[3];
                                    break;
                            }
                            // Target 0 takes only X and Y and drops Z and W. For example, UV (0.2,
                            // 0.7) copied to target 2 makes UVA[1] = (0.2, 0.7, 0, 0). A target
                            // outside 0 to 4 writes nothing.
                            switch (comb)
                            {
                                case 0:
                                    pmx.VertexList[idx].UV.X = v.X;
                                    pmx.VertexList[idx].UV.Y = v.Y;
                                    break;
                                case 1:
                                    pmx.VertexList[idx].UVA[0] = v;
                                    break;
                                case 2:
                                    pmx.VertexList[idx].UVA[1] = v;
                                    break;
                                case 3:
                                    pmx.VertexList[idx].UVA[2] = v;
                                    break;
                                case 4:
                                    pmx.VertexList[idx].UVA[3] = v;
                                    break;
                            }
                        }
                        // Only the vertex category is flagged, and UpdateModel is not called here.
                        PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Vertex, true);

                        MessageBox.Show("复制完成了.", "结果", MessageBoxButtons.OK);
                    }
                }
            }
            catch (Exception)
            {
            }

        }
        #endregion

        #region ビュー関係
        /// <summary>
        /// 分割設定
        /// </summary>
        private void MenuItem_MultiView_Click(object sender, EventArgs e)
        {
            try
            {
                // SplitShow gets the negation of Checked as read inside the handler, while the
                // ortho sync item assigns Checked directly.
                ViewSplitter.SplitShow = !MenuItem_MultiView.Checked;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 分割を戻すの
        /// </summary>
        private void MenuItem_InitSplit_Click(object sender, EventArgs e)
        {
            try
            {
                // Both splitter size rates are reset to 0.5.
                ViewSplitter.SetSizeRate(0.5f, 0.5f);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 境界線固定
        /// </summary>
        private void MenuItem_FixSplitBorder_Click(object sender, EventArgs e)
        {
            try
            {
                // Border moving is enabled when the item reads unchecked inside the handler.
                ViewSplitter.EnableBorderChange = !MenuItem_FixSplitBorder.Checked;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 正距同期
        /// </summary>
        private void MenuItem_SyncMultiOrtho_Click(object sender, EventArgs e)
        {
            try
            {
                // Unlike the split items, this assigns the Checked state as it is.
                PmxDraw.EnableOrthoSync = this.MenuItem_SyncMultiOrtho.Checked;
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
