/*
 * Handles the bone, selection and weight menu items of the PMX view. Most handlers follow one
 * path: read the selection from PmxDraw, return when it is too small, ask the user to confirm,
 * record undo, change PmxDraw.Pmx directly or through CE, then call UpdateModel, raise update
 * flags and often redraw. The handlers store undo at different times. Some push an entry before
 * the edit in every case. The local-axis and fix-axis handlers take a snapshot first and push it
 * only when the returned change count is nonzero. Each handler catches and ignores exceptions, so
 * no error reaches the user.
 */
using System;
using System.Windows.Forms;

using PmxLib;
using PmxEditor;
using SlimDX;


namespace PmxViewForm
{
    partial class PMXView : PEPlugin.View.IPXPmxViewConnector, PEPlugin.View.IPEPMDViewConnector, PEPlugin.View.IPESizableWindowConnector, PEPlugin.View.IPEBaseWindowConnector, PEPlugin.View.IPXBodyJointVisibleChange
    {

        #region ボーン編集メニュー
        /// <summary>
        /// ボーン2子分割
        /// </summary>
        private void MenuItem_Bone_Middle_Click(object sender, EventArgs e)
        {
            try
            {
                int[] index = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);
                // An intermediate bone needs at least two selected bones; with zero or one the
                // handler returns without a prompt or an undo entry.
                if (index.Length <= 1)
                {
                    return;
                }

                string message = "将制作中间骨骼.可以吗？";
                // Any answer but Yes leaves the model and the undo history untouched.
                if (MessageBox.Show(message, "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }

                // The undo entry is stored before CE.CreateInterBone runs, so it is in place
                // before PmxDraw.Pmx is changed.
                m_undoManager.SetUndo(LegacyUndoType.FaceVertex, -1);

                CE.CreateInterBone(PmxDraw.Pmx, index);

                // UpdateModel comes first, then every update category is flagged through
                // UpdateType.All, then UpdateDraw repaints; the duplicate and link handlers below
                // use the same sequence.
                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.All, true);
                PmxDraw.UpdateDraw();

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ボーン多段化
        /// </summary>
        private void DuplicateBone(bool parent)
        {
            // Shared by the duplicate and duplicate-child items, which pass parent as true and
            // false; it has no try block of its own, so its callers catch anything it throws.
            int[] index = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);
            // One selected bone is enough here, unlike the intermediate-bone item, which needs
            // two.
            if (index.Length <= 0)
            {
                return;
            }

            // DlgProc.AskYN returns false for a negative answer, which ends the operation before
            // undo is recorded.
            if (DlgProc.AskYN("将选择骨骼多段化.可以吗？") == false)
            {
                return;
            }

            m_undoManager.SetUndo(LegacyUndoType.FaceVertex, -1);

            // parent is passed on unchanged; only the two menu handlers decide its value.
            CE.DuplicateBone(PmxDraw.Pmx, index, parent);

            PmxDraw.UpdateModel();
            PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.All, true);
            PmxDraw.UpdateDraw();
        }

        /// <summary>
        /// ボーン多段化
        /// </summary>
        private void MenuItem_Bone_Duplicate_Click(object sender, EventArgs e)
        {
            try
            {
                // true selects the parent variant of CE.DuplicateBone.
                DuplicateBone(true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ボーン多段化(子)
        /// </summary>
        private void MenuItem_Bone_DuplicateChild_Click(object sender, EventArgs e)
        {
            try
            {
                // Passing false is the only difference from the plain duplicate item.
                DuplicateBone(false);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ボーン操作連結
        /// </summary>
        private void MenuItem_Bone_LinkOp_Click(object sender, EventArgs e)
        {
            try
            {
                int[] index = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);
                if (index.Length <= 0)
                {
                    return;
                }

                // The second line of the prompt tells the user that bones that already have an
                // append (付与) link get no new one.
                string message = "在选择骨骼上追加操作(付与)骨骼.可以吗？" + Environment.NewLine + "※在已经被付与连接的情况下无法追加は追加されません.";
                if (DlgProc.AskYN(message) == false)
                {
                    return;
                }
                m_undoManager.SetUndo(LegacyUndoType.FaceVertex, -1);

                // All selected indices go to CE.LinkOpBone in one call; this handler does not
                // filter out bones that already have a link.
                CE.LinkOpBone(PmxDraw.Pmx, index);

                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.All, true);
                PmxDraw.UpdateDraw();
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// ローカル軸の設定
        /// </summary>
        private void MenuItem_Bone_SetLocal_Click(object sender, EventArgs e)
        {
            try
            {
                int[] index = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);
                if (index.Length <= 0)
                {
                    return;
                }

                if (DlgProc.AskYN("简单设定选择骨骼的Local轴.可以吗？") == false)
                {
                    return;
                }
                // A snapshot is taken before the change but pushed only when bones actually
                // changed, so a call that changes nothing leaves the undo history as it was.
                LegacyUndoBuffer buf = m_undoManager.ConvertUndoBuffer(LegacyUndoType.Bone, -1);

                // c is the count of changed bones: c = 3 shows "3 个骨骼已经改变了" and stores buf, while
                // c = 0 reports that the target bones are no longer present and drops buf.
                int c = CE.SetBoneLocalAxis(PmxDraw.Pmx, index);
                if (c == 0)
                {
                    MessageBox.Show("对象的骨骼已经不在了.", "结果");
                }
                else
                {
                    m_undoManager.SetUndo(buf);
                    MessageBox.Show(c.ToString() + " 个骨骼已经改变了.", "结果");
                }

                // The refresh runs in both branches and flags only the bone category.
                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Bone, true);
                PmxDraw.UpdateDraw();
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// ローカル軸の初期化
        /// </summary>
        private void MenuItem_Bone_ResetLocal_Click(object sender, EventArgs e)
        {
            try
            {
                int[] index = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);
                if (index.Length <= 0)
                {
                    return;
                }

                if (DlgProc.AskYN("初始化选择骨骼的Local轴.可以吗？") == false)
                {
                    return;
                }

                // Same snapshot-then-conditional-push pattern as the local-axis setting item
                // above.
                LegacyUndoBuffer buf = m_undoManager.ConvertUndoBuffer(LegacyUndoType.Bone, -1);

                // A zero count reports that no target bones were found, and buf is then never
                // pushed.
                int c = CE.ResetBoneLocalAxis(PmxDraw.Pmx, index);
                if (c == 0)
                {
                    MessageBox.Show("对象的骨骼已经不在了.", "结果");
                }
                else
                {
                    m_undoManager.SetUndo(buf);
                    MessageBox.Show(c.ToString() + " 个骨骼已经改变了.", "结果");
                }

                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Bone, true);
                PmxDraw.UpdateDraw();
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// 軸固定
        /// </summary>
        private void MenuItem_Bone_FixAxis_Click(object sender, EventArgs e)
        {
            try
            {
                int[] index = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);
                if (index.Length <= 0)
                {
                    return;
                }

                if (DlgProc.AskYN("将选择骨骼以表示先方向来限制轴.可以吗？") == false)
                {
                    return;
                }

                // Snapshot of the bone state, pushed below only if CE.SetBoneFixAxis reports at
                // least one changed bone.
                LegacyUndoBuffer buf = m_undoManager.ConvertUndoBuffer(LegacyUndoType.Bone, -1);

                int c = CE.SetBoneFixAxis(PmxDraw.Pmx, index);
                if (c == 0)
                {
                    MessageBox.Show("对象的骨骼已经不在了.", "结果");
                }
                else
                {
                    m_undoManager.SetUndo(buf);
                    MessageBox.Show(c.ToString() + " 个骨骼已经改变了.", "结果");
                }

                // The redraw follows in either case, including c = 0.
                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Bone, true);
                PmxDraw.UpdateDraw();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ボーンの先方向取得
        /// </summary>
        private void MenuItem_Bone_ToDirCopy_Click(object sender, EventArgs e)
        {
            try
            {
                // Only one bone is read here, unlike the other bone items, which take the whole
                // selection.
                int index = PmxDraw.GetSelectedIndex(PMXDraw.SelectObjectType.Bone);
                Vector3 vector =  CE.GetBoneToAxis(PmxDraw.Pmx.BoneList, index);
                // A zero vector has no direction, so it is copied as zero instead of being
                // normalized; any other vector is scaled to length 1, e.g. (0, 2, 0) becomes (0,
                // 1, 0).
                if(vector != Vector3.Zero)
                    vector.Normalize();
                // The vector goes into PmxValueCopy, the same store that the set-position handlers
                // read back through PmxValueCopy.State.
                PmxValueCopy.Copy(new PmxValueData(vector));
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region 選択オブジェクト拡張メニュー
        /// <summary>
        /// 選択オブジェクトの鏡像作成
        /// </summary>
        private void MenuItem_CreateMirrorObject_Click(object sender, EventArgs e)
        {
            try
            {
                // The handler returns only when all five object types have nothing selected; one
                // selected joint alone is enough to continue.
                if ((PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Vertex) <= 0)
                    && (PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Face) <= 0)
                    && (PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Bone) <= 0)
                    && (PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Body) <= 0)
                    && (PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Joint) <= 0)
                    )
                {
                    return;
                }

                string message = "制作选择对象的镜像物体.可以吗？";
                if (MessageBox.Show(message, "确认",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }

                // No indices are passed; PmxDraw.CreateSelectedMirrorObject is called on its own
                // with the current selection.
                PmxDraw.CreateSelectedMirrorObject();

                // This handler raises the update flags without calling UpdateDraw.
                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.All, true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 次の中心からの最大選択モード
        /// </summary>
        private void MenuItem_SelectMostNear_Click(object sender, EventArgs e)
        {
            try
            {
                // true is the maximum-from-center mode named in the summary;
                // MenuItem_SelectNear_Click passes false for the minimum mode, and both redraw at
                // once.
                PmxDraw.SelectNearObject(true);
                PmxDraw.UpdateDraw();
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// 次の中心からの最小選択モード
        /// </summary>
        private void MenuItem_SelectNear_Click(object sender, EventArgs e)
        {
            try
            {
                PmxDraw.SelectNearObject(false);
                PmxDraw.UpdateDraw();
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region ウェイト編集
        /// <summary>
        /// ウェイトのSDEF化
        /// </summary>
        private void MenuItem_Weight_SDEF_Click(object sender, EventArgs e)
        {
            try
            {
                // Only vertex selection counts; an empty selection returns before the prompt.
                int[] indices = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                if (indices.Length <= 0)
                {
                    return;
                }

                // The second line tells the user that vertices outside the selection are not
                // changed.
                string message = "将选择顶点的变形方式进行SDEF设定.可以吗？"
                    +  Environment.NewLine + "(无法改变对象以外的顶点)";
                if (MessageBox.Show(message, "确认",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }
                // Undo goes through PmxDraw.UndoManager with type Normal here, not through
                // m_undoManager as in the bone handlers.
                PmxDraw.UndoManager.SetUndo(LegacyUndoType.Normal, -1);

                CE.SetSDEF(PmxDraw.Pmx, indices);

                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.All, true);

                // The completion message appears after the update flags are set; no explicit
                // UpdateDraw is called.
                MessageBox.Show("改变完成了.", "结果", MessageBoxButtons.OK);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ウェイトのQDEF化
        /// </summary>
        private void MenuItem_Weight_QDEF_Click(object sender, EventArgs e)
        {
            try
            {
                int[] indices = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                if (indices.Length <= 0)
                {
                    return;
                }

                string message = "对选择顶点的变形方式进行QDEF设定.可以吗？"
                    + Environment.NewLine + "(无法改变对象以外的顶点)";

                if (MessageBox.Show(message, "确认",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }

                // Same order as the SDEF item: undo, the CE call, the model update, then the
                // message.
                PmxDraw.UndoManager.SetUndo(LegacyUndoType.Normal, -1);

                CE.SetQDEF(PmxDraw.Pmx, indices);

                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.All, true);

                MessageBox.Show("改变完成了.", "结果", MessageBoxButtons.OK);
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// ウェイトのBDEF化
        /// </summary>
        private void MenuItem_Weight_BDEF_Click(object sender, EventArgs e)
        {
            try
            {
                int[] indices = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                if (indices.Length <= 0)
                {
                    return;
                }

                string message = "对选择顶点的变形方式进行BDEF设定.可以吗？";

                if (MessageBox.Show(message, "确认",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }

                // 変形方式変更
                PmxS pmx = PmxDraw.Pmx;

                // Undo is recorded once before the loop and covers the whole selected set.
                PmxDraw.UndoManager.SetUndo(LegacyUndoType.Normal, -1);
                for (int i = 0; i < indices.Length; i++)
                {
                    PmxVertex v = pmx.VertexList[indices[i]];

                    // SDEF is checked first, so a vertex with SDEF set only has that flag cleared
                    // and keeps its Deform value. Only a vertex without SDEF whose Deform is QDEF
                    // becomes BDEF4, and other types stay as they are.
                    if (v.SDEF)
                    {
                        v.SDEF = false;
                    }
                    else if (v.Deform == PmxVertex.DeformType.QDEF)
                    {
                        v.Deform = PmxVertex.DeformType.BDEF4;
                    }

                    // Weights are normalized for every selected vertex, whichever branch ran,
                    // including vertices whose type did not change.
                    v.NormalizeWeight(false);
                }

                PmxDraw.UpdateModel();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.All, true);

                MessageBox.Show("改变完成了.", "结果", MessageBoxButtons.OK);

            }
            catch (Exception)
            {
            }
        }
        #endregion

    }
}
