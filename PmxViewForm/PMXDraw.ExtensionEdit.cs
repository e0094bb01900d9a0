/*
 * Turns mouse input on the model view into direct model edits: placing vertices, faces, bones,
 * rigid bodies and joints, and linking them. A left press starts one edit step for the current
 * m_extensionMode, dragging moves the item held in m_exPara.EditIndex to VCursorLocation, and the
 * release finishes steps that need two ends, such as a face or a joint. Moving the mouse with no
 * button held only pre-selects what is under the cursor, and several modes act on that selection
 * at the next press. The m_exPara lists hold a half-built face, bone chain or body chain across
 * clicks. Each change is recorded for undo as a buffer captured before the model is changed.
 */
using System;
using System.Linq;

using System.Windows.Forms;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using PmxLib;

using PmxEditor;

using SlimDX;

namespace PmxViewForm
{
	/// <summary>
	/// モデル描画用クラス
	/// </summary>
	partial class PMXDraw : IDisposable
	{
		#region ExtensionEdit

		#region イベントハンドラ
		/// <summary>
		/// Left press handler; it runs only while no edit step is open, and it sets
		/// m_exPara.IsEditStart so that MouseMove drags and MouseUp finishes. A right press resets
		/// instead.
		/// </summary>
		void Event_ExtensionEdit_MouseDown(object sender, MouseEventArgs e)
		{
			if(EnableExtensionEdit == false)	return;
			if(m_exPara.IsEditStart == false && e.Button == MouseButtons.Left)
			{
				m_exPara.StartPos = e.Location;
				// NoMove is cleared for each new press; branches that pick an existing item set it
				// again so a drag cannot move that item.
				m_exPara.NoMove = false;

				bool updateDrawFlag = true;	// 最後にDaraw()を呼ぶかどうか
				UpdatedEventArgs updateType = new UpdatedEventArgs();
				LegacyUndoBuffer buf = null;
				switch(m_extensionMode)
				{
					#region 頂点+面
					// A click on empty space creates a vertex that can be dragged, and its undo
					// buffer is kept in m_exPara.UndoBuffer so MouseUp can merge it with the face
					// undo. A click on exactly one vertex reuses it without moving it.
					case ExtensionModeType.VertexFace:
						PointSelect_Vertex(e.Location, AppendObject.New);
						if(GetSelectedCount(SelectObjectType.Vertex) == 0)
						{
							m_exPara.UndoBuffer = m_undoManager.ConvertUndoBuffer(LegacyUndoType.PmxVertex_Add, -1);
							ExtensionEdit_AddVertex();
							updateType.Vertex = true;
						}
						else if(GetSelectedCount(SelectObjectType.Vertex) == 1)
						{
							m_exPara.EditIndex = GetSelectedIndex(SelectObjectType.Vertex);
							m_exPara.UndoBuffer = null;
							m_exPara.NoMove = true;
						}
						break;
					#endregion
					#region 頂点
					// No point-selection here: the hover selection made by MouseMove decides. With
					// nothing under the cursor a vertex is added; otherwise EditIndex is -1, so
					// the drag in MouseMove moves nothing.
					case ExtensionModeType.Vertex:
						if(GetSelectedCount(SelectObjectType.Vertex) == 0)
						{
							buf = m_undoManager.ConvertUndoBuffer(LegacyUndoType.PmxVertex_Add, -1);
							ExtensionEdit_AddVertex();
							updateType.Vertex = true;
						}
						else
						{
							m_exPara.EditIndex = -1;
						}
						break;
					#endregion
					#region 面
					case ExtensionModeType.Face:
						PointSelect_Vertex(e.Location, AppendObject.New);
						if(GetSelectedCount(SelectObjectType.Vertex) == 1)
						{
							// The picked vertex joins the face being built, and buf is set only
							// when this click completes a triangle.
							if(ExtensionEdit_AddFaceVertex(GetSelectedIndex(SelectObjectType.Vertex), out buf))
							{
								updateType.Face = true;
							}
						}
						// The collected face vertices are selected again so the half-built face
						// stays highlighted after the point-select replaced the selection.
						if(m_exPara.VertexList.Count > 0)
						{
							SetSelectedIndices(SelectObjectType.Vertex, m_exPara.VertexList.ToArray(), true);
						}
						break;
					#endregion
					#region ボーン 連続
					case ExtensionModeType.BoneSeries:
						PointSelect_Bone(e.Location, AppendObject.New);
						// The bone undo buffer is taken before either branch, because
						// AddBoneSeries below changes the model in both paths and updateType.Bone
						// is always set.
						buf = m_undoManager.ConvertUndoBuffer(LegacyUndoType.PmxBone_Add, -1);
						if(GetSelectedCount(SelectObjectType.Bone) == 0)
						{
							ExtensionEdit_AddBone();
						}
						else if(GetSelectedCount(SelectObjectType.Bone) == 1)
						{
							// Clicking an existing bone continues the chain from it without
							// letting the drag move it.
							m_exPara.EditIndex = this.GetSelectedIndex(SelectObjectType.Bone);
							m_exPara.NoMove = true;
						}
						ExtensionEdit_AddBoneSeries(m_exPara.EditIndex);
						updateType.Bone = true;
						break;
					#endregion
					#region ボーン
					case ExtensionModeType.Bone:
						if(GetSelectedCount(SelectObjectType.Bone) == 0)
						{
							buf = m_undoManager.ConvertUndoBuffer(LegacyUndoType.PmxBone_Add, -1);
							ExtensionEdit_AddBone();
							updateType.Bone = true;
						}
						else
						{
							m_exPara.EditIndex = -1;
						}
						break;
					#endregion
					#region ボーン関係
					// Clicking one existing bone adds it to the chain without creating a new bone.
					case ExtensionModeType.BoneRelation:
						PointSelect_Bone(e.Location, AppendObject.New);
						if(GetSelectedCount(SelectObjectType.Bone) == 1)
						{
							buf = m_undoManager.ConvertUndoBuffer(LegacyUndoType.PmxBone_Add, -1);
							ExtensionEdit_AddBoneSeries(GetSelectedIndex(SelectObjectType.Bone));
							updateType.Bone = true;
						}
						break;
					#endregion
					#region ボーン種類
					case ExtensionModeType.BoneType:
						// This acts on the bone pre-selected by hover in MouseMove, and only when
						// exactly one bone is selected.
						if(GetSelectedCount(SelectObjectType.Bone) == 1)
						{
							int cc = GetSelectedIndex(SelectObjectType.Bone);
							buf = m_undoManager.ConvertUndoBuffer(LegacyUndoType.PmxBone_Set, cc);
							ExtensionEdit_SetBoneKind(cc);
							updateType.Bone = true;
						}
						break;
					#endregion
					#region 剛体+ジョイント
					case ExtensionModeType.BodyJoint:
						// The body-chain undo lives in m_exPara.UndoBuffer, and MouseUp merges it
						// with the joint it may create. It is reset here so an older press cannot
						// leak into this step.
						m_exPara.UndoBuffer = null;
						PointSelect_Body(e.Location, AppendObject.New);
						// A click on empty space adds a body to the chain. A click on an existing
						// body starts the chain only while the chain is empty.
						if(GetSelectedCount(SelectObjectType.Body) <= 0)
						{
							m_exPara.UndoBuffer = m_undoManager.ConvertUndoBuffer(LegacyUndoType.PmxBody_Add, -1);
							ExtensionEdit_AddBody(true);
							updateType.Body = true;
							m_exPara.BodyList.Add(m_exPara.EditIndex);
						}
						else if(m_exPara.BodyList.Count <= 0)
						{
							int f = GetSelectedIndex(SelectObjectType.Body);
							if(f >= 0)
							{
								m_exPara.EditIndex = f;
								m_exPara.NoMove = true;
								m_exPara.BodyList.Add(m_exPara.EditIndex);
							}
							else
							{
								m_exPara.EditIndex = -1;
							}
						}
						if(m_exPara.BodyList.Count > 0)
						{
							// Only the newest body of the chain is kept selected, because MouseUp
							// joins the last two entries.
							SetSelectedIndex(SelectObjectType.Body, m_exPara.BodyList[m_exPara.BodyList.Count-1], true);
						}
						break;
					#endregion
					#region 剛体
					case ExtensionModeType.Body:
						if(GetSelectedCount(SelectObjectType.Body) == 0)
						{
							buf = m_undoManager.ConvertUndoBuffer(LegacyUndoType.PmxBody_Add, -1);
							ExtensionEdit_AddBody(false);
							updateType.Body = true;
						}
						else
						{
							m_exPara.EditIndex = -1;
						}
						break;
					#endregion
					#region 剛体をボーンへ
					case ExtensionModeType.BodyToBone:
						// This takes two clicks. The first stores a body in BodyList[0]. The
						// second picks a bone and sets it as that body's Bone, then ends the step.
						if(m_exPara.BodyList.Count <= 0)
						{
							PointSelect_Body(e.Location, AppendObject.New);
							if(GetSelectedCount(SelectObjectType.Body) == 1)
							{
								m_exPara.BodyList.Add(GetSelectedIndex(SelectObjectType.Body));
							}
						}
						else
						{
							PointSelect_Bone(e.Location, AppendObject.New);
							if(GetSelectedCount(SelectObjectType.Bone) == 1)
							{
								int bix = m_exPara.BodyList[0];
								buf = m_undoManager.ConvertUndoBuffer(LegacyUndoType.PmxBody_Set, bix);
								Pmx.BodyList[bix].Bone = GetSelectedIndex(SelectObjectType.Bone);
								updateType.Body = true;
								m_exPara.BodyList.Clear();
								ClearSelected();
							}
						}
						break;
					#endregion
					#region 剛体の対象となるボーンに合わせて位置と大きさを再計算
					// This works on the one body pre-selected by hover, with an undo taken for
					// that index before it is changed.
					case ExtensionModeType.BodyMode:
						if(GetSelectedCount(SelectObjectType.Body) == 1)
						{
							int ix = GetSelectedIndex(SelectObjectType.Body);
							buf = m_undoManager.ConvertUndoBuffer(LegacyUndoType.PmxBody_Set, ix);
							ExtensionEdit_SetBodyMode(ix);
							updateType.Body = true;
						}
						break;
					#endregion
					#region 剛体の接触判定グループを設定
					case ExtensionModeType.BodyKind:
						if(GetSelectedCount(SelectObjectType.Body) == 1)
						{
							int bx = GetSelectedIndex(SelectObjectType.Body);
							buf = m_undoManager.ConvertUndoBuffer(LegacyUndoType.PmxBody_Set, bx);
							ExtensionEdit_SetBodyKind(bx);
							updateType.Body = true;
						}
						break;
					#endregion
					#region 選択している剛体を、現在選んでいるグループの所属・判定対象グループにする
					case ExtensionModeType.BodyGroup:
						if(GetSelectedCount(SelectObjectType.Body) == 1)
						{
							int bx = GetSelectedIndex(SelectObjectType.Body);
							buf = m_undoManager.ConvertUndoBuffer(LegacyUndoType.PmxBody_Set, bx);
							ExtensionEdit_SetBodyGroup(bx);
							updateType.Body = true;
						}
						break;
					#endregion
					#region ジョイント
					case ExtensionModeType.Joint:
						if(GetSelectedCount(SelectObjectType.Joint) == 0)
						{
							buf = m_undoManager.ConvertUndoBuffer(LegacyUndoType.PmxJoint_Add, -1);
							ExtensionEdit_AddJoint();
							updateType.Joint = true;
						}
						else
						{
							m_exPara.EditIndex = -1;
						}
						break;
					#endregion
					#region ジョイントを結ぶ剛体
					// This takes three clicks: a joint, then body A, then body B. EditIndex holds
					// the joint between clicks and BodyList collects the bodies. Both are reset
					// once BodyB is written.
					case ExtensionModeType.JointToBody:
						if(m_exPara.EditIndex < 0)
						{
							PointSelect_Joint(e.Location, AppendObject.New);
							if(GetSelectedCount(SelectObjectType.Joint) == 1)
							{
								m_exPara.EditIndex = this.GetSelectedIndex(SelectObjectType.Joint);
							}
						}
						else
						{
							if(m_exPara.BodyList.Count < 2)
							{
								PointSelect_Body(e.Location, AppendObject.New);
								if(GetSelectedCount(SelectObjectType.Body) == 1)
								{
									m_exPara.BodyList.Add(GetSelectedIndex(SelectObjectType.Body));
									if(m_exPara.BodyList.Count >= 2)
									{
										buf = m_undoManager.ConvertUndoBuffer(LegacyUndoType.PmxJoint_Set, m_exPara.EditIndex);
										Pmx.JointList[m_exPara.EditIndex].BodyA = m_exPara.BodyList[0];
										Pmx.JointList[m_exPara.EditIndex].BodyB = m_exPara.BodyList[1];
										updateType.Joint = true;
										m_exPara.EditIndex = -1;
										m_exPara.BodyList.Clear();
										ClearSelected();
									}
								}
							}
						}
						break;
					#endregion
				}
				#region 後処理
				// 描画の更新
				if(updateType.IsFalse == false)
				{
					// The undo is pushed only when something changed, so buffers captured on paths
					// with no change are dropped.
					if(buf != null) m_undoManager.SetUndo(buf);
					UpdateModel_Group(updateType);
					// The group model update may change the selection, so the in-progress face
					// vertices or bone chain are selected again afterwards.
					switch(m_extensionMode)
					{
						case ExtensionModeType.Face:
							if(m_exPara.VertexList.Count > 0)
							{
								SetSelectedIndices(SelectObjectType.Vertex, m_exPara.VertexList.ToArray(), true);
							}
							break;
						case ExtensionModeType.BoneRelation:
							if(m_exPara.BoneList.Count > 0)
							{
								SetSelectedIndices(SelectObjectType.Bone, m_exPara.BoneList.ToArray(), true);
							}
							break;
					}
				}
				else
				{
					// そのほかの項目は外から更新できないので,
					if(updateDrawFlag)
					{
						UpdateDraw();
					}
				}
				#endregion
				m_exPara.IsEditStart = true;
				return;
			}
			// 右クリックしたらリセット
			if(e.Button == MouseButtons.Right)
			{
				// A right press during an open step clears the whole edit for the mode. Without an
				// open step, Alt plus right press drops only the pending face vertices or body and
				// joint picks.
				if(m_exPara.IsEditStart)
				{
					ClearExtensionEdit(m_extensionMode);
				}
				else
				{
					switch(m_extensionMode)
					{
						case ExtensionModeType.VertexFace:
						case ExtensionModeType.Face:
							if((Control.ModifierKeys & Keys.Alt) == Keys.Alt)
							{
								ClearExtensionEdit(m_extensionMode);
							}
							break;
						case ExtensionModeType.BodyJoint:
						case ExtensionModeType.BodyToBone:
							if((Control.ModifierKeys & Keys.Alt) == Keys.Alt)
							{
								ExtensionEdit_CancelBodyEdit();
							}
							break;
						case ExtensionModeType.JointToBody:
							if((Control.ModifierKeys & Keys.Alt) == Keys.Alt)
							{
								ExtensionEdit_CancelBodyEdit();
							}
							break;
					}
				}
				// The step is closed in every right-press path, so the next left press starts a
				// new step.
				m_exPara.IsEditStart = false;
				UpdateDraw();
			}
		}
		/// <summary>
		/// Mouse move handler. With a step open it drags the edited item; with none open it updates
		/// the hover selection that the next press uses.
		/// </summary>
		void Event_ExtensionEdit_MouseMove(object sender, MouseEventArgs e)
		{
			if(EnableExtensionEdit == false)
			{
				return;
			}
			if(m_exPara.IsEditStart)
			{
				// 左を押しながらの移動
				// 移動処理
				bool updateDrawFlag = true;	// 最後にDaraw()を呼ぶかどうか
				UpdatedEventArgs updateType = new UpdatedEventArgs();
				switch(m_extensionMode)
				{
					#region 編集中
					case ExtensionModeType.VertexFace:
					case ExtensionModeType.Vertex:
						// The range check skips the drag when EditIndex is -1 or out of range, as
						// when the press picked an existing item in plain Vertex mode.
						if(0 <= m_exPara.EditIndex && m_exPara.EditIndex < Pmx.VertexList.Count)
						{
							if(!m_exPara.NoMove)
							{
								// Each move event sets the absolute position to the cursor point;
								// no offset from StartPos is used.
								Pmx.VertexList[m_exPara.EditIndex].Position = VCursorLocation;
								updateType.Vertex = true;
							}
						}
						break;
					case ExtensionModeType.BoneSeries:
					case ExtensionModeType.Bone:
						if(0 <= m_exPara.EditIndex && m_exPara.EditIndex < Pmx.BoneList.Count)
						{
							if(!m_exPara.NoMove)
							{
								Pmx.BoneList[m_exPara.EditIndex].Position = VCursorLocation;
								updateType.Bone = true;
							}
						}
						break;
					case ExtensionModeType.BodyJoint:
					case ExtensionModeType.Body:
						if(0 <= m_exPara.EditIndex && m_exPara.EditIndex < Pmx.BodyList.Count)
						{
							if(!m_exPara.NoMove)
							{
								Pmx.BodyList[m_exPara.EditIndex].Position = VCursorLocation;
								updateType.Body = true;
							}
						}
						break;
					case ExtensionModeType.Joint:
						if(0 <= m_exPara.EditIndex && m_exPara.EditIndex < Pmx.JointList.Count)
						{
							if(!m_exPara.NoMove)
							{
								Pmx.JointList[m_exPara.EditIndex].Position = VCursorLocation;
								updateType.Joint = true;
							}
						}
						break;
					case ExtensionModeType.JointToBody:
						break;
					#endregion
				}
				if(updateType.IsFalse == false)
				{
					UpdateModel_Group(updateType);
				}
				else
				{
					if(updateDrawFlag) UpdateDraw();
				}
			}
			else
			{
				// クリックまでの事前選択
				// 選択処理
				switch(m_extensionMode)
				{
					#region 選択中
					case ExtensionModeType.VertexFace:
					case ExtensionModeType.Vertex:
					case ExtensionModeType.Face:
						// とりあえず点選択で下の点を見つけておく
						PointSelect_Vertex(e.Location, AppendObject.New);
						int s_v_count = GetSelectedCount(SelectObjectType.Vertex);
						if(m_exPara.VertexList.Count > 0)
						{
							// 現在登録している面
							var lv = new List<int>(m_exPara.VertexList);
							if(s_v_count > 0)
							{
								lv.AddRange(GetSelectedIndices(SelectObjectType.Vertex, true));
							}
							SetSelectedIndices(SelectObjectType.Vertex, lv.ToArray(), true);
						}
						break;
					case ExtensionModeType.BoneSeries:
					case ExtensionModeType.BoneRelation:
						PointSelect_Bone(e.Location, AppendObject.New);
						// ExtensionEdit_SelectedBone is tested against >= 0 below, so a negative
						// value stands for no hovered bone. Listeners are told about every hover
						// change.
						ExtensionEdit_SelectedBone = GetSelectedIndex(SelectObjectType.Bone);
						if(m_exPara.BoneList.Count > 0)
						{
							// 現在登録しているボーン列
							var lb = new List<int>(m_exPara.BoneList);
							if(ExtensionEdit_SelectedBone >= 0) lb.Add(ExtensionEdit_SelectedBone);
							SetSelectedIndices(SelectObjectType.Bone, lb.ToArray(), true);
						}
						if(ExtensionEdit_SelectBoneChanged != null) ExtensionEdit_SelectBoneChanged(this, EventArgs.Empty);
						break;
					case ExtensionModeType.Bone:
					case ExtensionModeType.BoneType:
						PointSelect_Bone(e.Location, AppendObject.New);
						ExtensionEdit_SelectedBone = GetSelectedIndex(SelectObjectType.Bone);
						if(ExtensionEdit_SelectBoneChanged != null) ExtensionEdit_SelectBoneChanged(this, EventArgs.Empty);
						break;
					case ExtensionModeType.BodyJoint:
						PointSelect_Body(e.Location, AppendObject.New);
						if(m_exPara.BodyList.Count > 0)
						{
							// 現在登録している剛体列
							int n = GetSelectedCount(SelectObjectType.Body);
							// Only the last body of the chain is shown with the hovered one,
							// because that pair is the one a joint would link.
							var lb = new List<int>(new int[] { m_exPara.BodyList[m_exPara.BodyList.Count - 1] });
							if(n > 0)
							{
								lb.AddRange(GetSelectedIndices(SelectObjectType.Body, true));
							}
							SetSelectedIndices(SelectObjectType.Body, lb.ToArray(), true);
						}
						break;
					case ExtensionModeType.Body:
					case ExtensionModeType.BodyMode:
					case ExtensionModeType.BodyKind:
					case ExtensionModeType.BodyGroup:
						PointSelect_Body(e.Location, AppendObject.New);
						break;
					case ExtensionModeType.BodyToBone:
						// This follows the two-click order of the BodyToBone press: bodies are
						// hovered until one is stored, then bones.
						if(m_exPara.BodyList.Count <= 0)
						{
							PointSelect_Body(e.Location, AppendObject.New);
						}
						else
						{
							PointSelect_Bone(e.Location, AppendObject.New);
						}
						break;
					case ExtensionModeType.Joint:
						PointSelect_Joint(e.Location, AppendObject.New);
						break;
					case ExtensionModeType.JointToBody:
						// Before a joint is chosen only joints are hovered; after that, bodies are
						// hovered along with any bodies already picked.
						if(m_exPara.EditIndex < 0)
						{
							PointSelect_Joint(e.Location, AppendObject.New);
						}
						else
						{
							PointSelect_Body(e.Location, AppendObject.New);
							if(m_exPara.BodyList.Count > 0)
							{
								// 現在登録している剛体列
								int n = GetSelectedCount(SelectObjectType.Body);
								var lb = new List<int>(m_exPara.BodyList);
								if(n > 0)
								{
									lb.AddRange(GetSelectedIndices(SelectObjectType.Body, true));
								}
								SetSelectedIndices(SelectObjectType.Body, lb.ToArray(), true);
							}
						}
						break;
					#endregion
				}
				UpdateDraw();
			}
		}
		/// <summary>
		/// Left release handler; it finishes the open step. Face creation in VertexFace and joint
		/// creation in BodyJoint happen here, so a press and drag places the item before it is
		/// linked.
		/// </summary>
		void Event_ExtensionEdit_MouseUp(object sender, MouseEventArgs e)
		{
			if(EnableExtensionEdit == false)	return;
			if(m_exPara.IsEditStart == false)	return;
			if(e.Button != MouseButtons.Left)	return;

			bool updateDrawFlag = true;	// 最後にDaraw()を呼ぶかどうか
			UpdatedEventArgs updateType = new UpdatedEventArgs();
			LegacyUndoBuffer buf = null;
			switch(m_extensionMode)
			{
				#region 頂点+面
				case ExtensionModeType.VertexFace:
					// The vertex that was clicked or created is offered as a face vertex. If it
					// makes a triangle, the vertex-add undo from the press is grouped with the
					// face undo so one undo removes both.
					if(ExtensionEdit_AddFaceVertex(m_exPara.EditIndex, out buf))
					{
						updateType.Face = true;
						if(m_exPara.UndoBuffer != null)
						{
							buf = m_undoManager.CreateGroupBuffer(m_exPara.UndoBuffer, buf);
						}
					}
					else
					{
						// No face was made, so only the new vertex, if any, is recorded.
						if(m_exPara.UndoBuffer != null)
						{
							updateType.Vertex = true;
							buf = m_exPara.UndoBuffer;
						}
					}
					m_exPara.UndoBuffer = null;
					break;
				#endregion
				#region 面
				case ExtensionModeType.Face:
					// Face mode did its work on press; skipping the redraw here avoids a second
					// redraw.
					updateDrawFlag = false;
					break;
				#endregion
				#region 剛体+ジョイント
				case ExtensionModeType.BodyJoint:
					// Each release with two or more chain bodies adds a joint between the last two
					// entries, placed at their midpoint. For example, bodies at (0,0,0) and
					// (2,4,0) give a joint at (1,2,0).
					if(m_exPara.BodyList.Count >= 2)
					{
						int ixA = m_exPara.BodyList.Count - 2;
						int ixB = m_exPara.BodyList.Count - 1;
						buf = m_undoManager.ConvertUndoBuffer(LegacyUndoType.PmxJoint_Add, -1);
						if(m_exPara.UndoBuffer != null)
						{
							buf = m_undoManager.CreateGroupBuffer(m_exPara.UndoBuffer, buf);
						}
						ExtensionEdit_AddJoint();
						// This relies on ExtensionEdit_AddJoint leaving the new joint's index in
						// EditIndex. EditIndex is set to -1 afterwards so a following move drags
						// nothing.
						PmxJoint mj = Pmx.JointList[m_exPara.EditIndex];
						mj.BodyA = m_exPara.BodyList[ixA];
						mj.BodyB = m_exPara.BodyList[ixB];
						mj.Position = 0.5f * (Pmx.BodyList[mj.BodyA].Position + Pmx.BodyList[mj.BodyB].Position);
						updateType.Joint = true;
						m_exPara.EditIndex = -1;
					}
					else
					{
						// A single body so far: only its creation is recorded and shown.
						if(m_exPara.UndoBuffer != null)
						{
							buf = m_exPara.UndoBuffer;
						}
						updateType.Body = true;
					}
					#endregion
					break;
			}
			#region 後処理
			if(updateType.IsFalse == false)
			{
				if(buf != null) m_undoManager.SetUndo(buf);
				UpdateModel_Group(updateType);
				switch(m_extensionMode)
				{
					case ExtensionModeType.VertexFace:
						if(m_exPara.VertexList.Count > 0)
						{
							SetSelectedIndices(SelectObjectType.Vertex, m_exPara.VertexList.ToArray(), true);
						}
						break;
				}
			}
			else
			{
				// そのほかの項目は外から更新できないので,
				if(updateDrawFlag)
				{
					UpdateDraw();
				}
			}
			#endregion
			// All update categories are flagged after every finished left release, whichever mode
			// ran.
			SetUpdateTypeFlag(UpdateType.Vertex, true);
			SetUpdateTypeFlag(UpdateType.Face, true);
			SetUpdateTypeFlag(UpdateType.Matetial, true);
			SetUpdateTypeFlag(UpdateType.Bone, true);
			SetUpdateTypeFlag(UpdateType.Body, true);
			SetUpdateTypeFlag(UpdateType.Joint, true);

			m_exPara.IsEditStart = false;
		}
		#endregion

		#region 個別処理
		/// <summary>
		/// Appends a vertex at the 3D cursor with an upward normal (0,1,0) and makes it the edited
		/// and selected item. The transformed vertex data and the vertex effect option are rebuilt
		/// from m_pmx so the new vertex can be drawn and picked, and the vertex is added to the
		/// masking set.
		/// </summary>
		void ExtensionEdit_AddVertex()
		{
			PmxVertex v = new PmxVertex();
			v.Position = this.VCursorLocation;
			v.Normal = new Vector3(0f, 1f, 0f);
			Pmx.VertexList.Add(v);
			m_exPara.EditIndex = Pmx.VertexList.Count - 1;
			SetSelectedIndex(SelectObjectType.Vertex, m_exPara.EditIndex, true);
			TransformedVertex.SetFromPmx(m_pmx, true);
			Option_VertexEf.SetPMX(m_pmx, TransformedVertex, false);
			AddMaskingVertex(new int[] { m_exPara.EditIndex });
		}
		/// <summary>
		/// Empties the pending face vertices and tells listeners the list is now empty.
		/// </summary>
		void ExtensionEdit_ClearFaceVertex()
		{ 
			m_exPara.VertexList.Clear();
			if(ExtensionEdit_EditFaceVertexChanged != null)
			{
				ExtensionEdit_EditFaceVertexChanged(this, new ExtensionEditEventArgs() { Indeices = m_exPara.VertexList.ToArray() });
			}
		}
		public void ExtensionEdit_CancelCreateFace()
		{
			ExtensionEdit_ClearFaceVertex();
		}
		/// <summary>
		/// Adds vertex vx to the pending face and returns true only when a triangle was inserted;
		/// buf then holds the grouped undo taken before the change. A vertex already in the list is
		/// ignored with no event. When three vertices are pending, the triangle goes into the
		/// material ExtensionEdit_MaterialIndex, clamped to the last material. For example, an
		/// index of 5 with 3 materials uses material 2. A negative index fails the InRange check
		/// and no face is made.
		/// </summary>
		bool ExtensionEdit_AddFaceVertex(int vx, out LegacyUndoBuffer buf)
		{
			bool r = false;
			buf = null;
			if(m_exPara.VertexList.Contains(vx))
			{
				return r;
			}
			m_exPara.VertexList.Add(vx);
			if(m_exPara.VertexList.Count >= 3)
			{
				if(Pmx.MaterialList.Count <= 0)
				{
					return r;
				}
				int mix = System.Math.Min(ExtensionEdit_MaterialIndex, Pmx.MaterialList.Count - 1);
				if(!CP.InRange(Pmx.MaterialList, mix))
				{
					return r;
				}
				int v1 = m_exPara.VertexList[0];
				int v2 = m_exPara.VertexList[1];
				int v3 = m_exPara.VertexList[2];
				buf = m_undoManager.CreateGroupBuffer(
					m_undoManager.ConvertUndoBuffer(LegacyUndoType.PmxVertex_Add, -1),
					m_undoManager.ConvertUndoBuffer(LegacyUndoType.PmxFace_Add, -1),
					m_undoManager.ConvertUndoBuffer(LegacyUndoType.PmxMaterial_Set, mix)
				);
				// 面を作る
				Vector3 n = CMath.GetFaceNormal(Pmx.VertexList[v1].Position, Pmx.VertexList[v2].Position, Pmx.VertexList[v3].Position);
				// The flat face normal overwrites any normal the three vertices already had.
				Pmx.VertexList[v1].Normal = n;
				Pmx.VertexList[v2].Normal = n;
				Pmx.VertexList[v3].Normal = n;
				int mst, mct;
				// The triangle is inserted right after the material's current face range, so it
				// belongs to that material. For example, a start of 30 and a count of 12 give
				// inserts at 42, 43 and 44, and FaceCount grows by 3 to match.
				CE.GetFaceRange_Material(Pmx.MaterialList, mix, out mst, out mct);
				mst += mct;
				Pmx.FaceList.Insert(mst, v1);
				Pmx.FaceList.Insert(mst + 1, v2);
				Pmx.FaceList.Insert(mst + 2, v3);
				Pmx.MaterialList[mix].FaceCount += 3;
				// For continuous creation, removing index 1 keeps [v1, v3], so the next vertex v4
				// makes the fan triangle v1, v3, v4.
				if(ExtensionEdit_RunCreateFace)
				{
					// 順次作る場合は先頭面を保持して残りを削除
					m_exPara.VertexList.RemoveAt(1);
				}
				else
				{
					// やり直しが必要な場合はすべて消す
					m_exPara.VertexList.Clear();
				}
				r = true;
			}
			if(ExtensionEdit_EditFaceVertexChanged != null)
			{
				ExtensionEdit_EditFaceVertexChanged(this, new ExtensionEditEventArgs() { Indeices = m_exPara.VertexList.ToArray() });
			}
			return r;
		}
		/// <summary>
		/// Ends the bone chain by emptying the list. The links already written to the bones are
		/// kept.
		/// </summary>
		public void ExtensionEdit_SetBoneSeries()
		{
			m_exPara.BoneList.Clear();
			if(ExtensionEdit_EditBoneSeriesChanged != null)
			{
				ExtensionEdit_EditBoneSeriesChanged(this, new ExtensionEditEventArgs() { Indeices = m_exPara.BoneList.ToArray() });
			}
		}
		/// <summary>
		/// Undoes the chain's links by restoring each chained bone's Parent and To_Bone from
		/// BoneBackup. Indices outside the backup are skipped, so bones created after the backup
		/// keep their links.
		/// </summary>
		public void ExtensionEdit_CancelBoneSeries()
		{
			if(m_exPara.BoneList.Count > 0)
			{
				for(int i = 0; i < m_exPara.BoneList.Count; i++)
				{
					int bx = m_exPara.BoneList[i];
					if(0 <= bx && bx < m_exPara.BoneBackup.Length)
					{
						Pmx.BoneList[bx].Parent = m_exPara.BoneBackup[bx].Parent;
						Pmx.BoneList[bx].To_Bone = m_exPara.BoneBackup[bx].To_Bone;
					}
				}
			}
			m_exPara.BoneList.Clear();
			if(ExtensionEdit_EditBoneSeriesChanged != null)
			{
				ExtensionEdit_EditBoneSeriesChanged(this, new ExtensionEditEventArgs() { Indeices = m_exPara.BoneList.ToArray() });
			}
		}
		/// <summary>
		/// Drops the last bone of the chain and restores its links. Only the To_Bone of the
		/// previous bone is restored, because that is the link pointing to the removed tail; its
		/// Parent stays as it was.
		/// </summary>
		public void ExtensionEdit_BoneSeries_RemoveTail()
		{
			if(m_exPara.BoneList.Count <= 0) return;
			int bx = m_exPara.BoneList[m_exPara.BoneList.Count - 1];
			if(0 <= bx && bx < m_exPara.BoneBackup.Length)
			{
				Pmx.BoneList[bx].Parent = m_exPara.BoneBackup[bx].Parent;
				Pmx.BoneList[bx].To_Bone = m_exPara.BoneBackup[bx].To_Bone;
			}
			if(m_exPara.BoneList.Count >= 2)
			{
				int nbx = m_exPara.BoneList[m_exPara.BoneList.Count - 2];
				if(0 <= nbx && nbx < m_exPara.BoneBackup.Length)
				{
					Pmx.BoneList[nbx].To_Bone = m_exPara.BoneBackup[nbx].To_Bone;
				}
			}
			m_exPara.BoneList.RemoveAt(m_exPara.BoneList.Count - 1);
			if(ExtensionEdit_EditBoneSeriesChanged != null)
			{
				ExtensionEdit_EditBoneSeriesChanged(this, new ExtensionEditEventArgs() { Indeices = m_exPara.BoneList.ToArray() });
			}
		}
		/// <summary>
		/// Creates a root bone (Parent -1) at the 3D cursor. Its name is generated from the current
		/// bone list and its flags come from the kind in ExtensionEdit_BoneType. The new index is
		/// placed in EditIndex so the press can drag it.
		/// </summary>
		void ExtensionEdit_AddBone()
		{
			PmxBone bo = new PmxBone();
			bo.Name = CE.GetNewBoneName(Pmx.BoneList);
			bo.Position = this.VCursorLocation;
			bo.Parent = -1;
			PmxConvert.SetPmxBoneFromKind(bo, (PMD_Bone.KindType)ExtensionEdit_BoneType);
			Pmx.BoneList.Add(bo);
			m_exPara.EditIndex = Pmx.BoneList.Count - 1;

			SetSelectedIndex(SelectObjectType.Bone, m_exPara.EditIndex, true);
		}
		/// <summary>
		/// Re-applies the flags of the chosen bone kind to an existing bone and makes that bone the
		/// edited and selected one.
		/// </summary>
		void ExtensionEdit_SetBoneKind(int bx)
		{
			PmxConvert.SetPmxBoneFromKind(Pmx.BoneList[bx], (PMD_Bone.KindType)ExtensionEdit_BoneType);
			m_exPara.EditIndex = bx;
			SetSelectedIndex(SelectObjectType.Bone, m_exPara.EditIndex, true);
		}
		#endregion
		#endregion
	}

}
