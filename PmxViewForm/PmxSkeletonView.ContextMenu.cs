/*
 * Wires the skeleton view's context menus and vertex-axis buttons to editing the anchors of the
 * loaded PMX model's skeleton. Most handlers first find the anchor behind the selected tree node,
 * through GetNodeSelectedAnchor or m_nodeToAnchorTable. They then change that anchor or its lists
 * and push the change to PmxDraw with UpdateModel_Group or UpdateDraw. Edits that reorder or add
 * anchors record an undo entry first and run inside Pmx.EditWithRefIndex. They then call
 * UpdateAnchorList and look the tree node up again by index through m_acToNodeTable. Menu Opening
 * handlers set which items are enabled from the current selection, and each handler defined here
 * swallows exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Interop;
using Microsoft.Win32;
using SlimDX;
using VmdViewLib;
using PmxLib;

namespace PmxViewForm
{
	internal partial class PmxSkeletonView : Form
	{
		// ****************************************************

		#region 右クリックメニュー関連

		/// <summary>
		/// 右クリックメニューの処理を初期化します。
		/// </summary>
		private void InitializeCMenuEvent()
		{
			// ***************************************

			#region 右クリックメニュー-ボーンノード

			// アンカー追加
			this.CMenuItem_Bone_AddAnchor_Cube.Click += this.Event_AddAnchor_Click(PmxEditor.AnchorShape.Cube);
			this.CMenuItem_Bone_AddAnchor_Sphere.Click += this.Event_AddAnchor_Click(PmxEditor.AnchorShape.Sphere);
			this.CMenuItem_Bone_AddAnchor_Cylinder.Click += this.Event_AddAnchor_Click(PmxEditor.AnchorShape.Cylinder);
			this.CMenuItem_Bone_AddAnchor_Capsule.Click += this.Event_AddAnchor_Click(PmxEditor.AnchorShape.Capsule);
			// ***************************************

			#endregion

			#region 右クリックメニュー-アンカーノード

			// イベント追加

			// アンカー追加
			this.CMenuItem_Node_AddAnchor_Cube.Click += this.Event_AddAnchor_Click(PmxEditor.AnchorShape.Cube);
			// The anchor-node menu reuses the same shape-parameterised factories as the bone menu,
			// so each item gets its own handler bound to one shape.
			this.CMenuItem_Node_AddAnchor_Sphere.Click += this.Event_AddAnchor_Click(PmxEditor.AnchorShape.Sphere);
			this.CMenuItem_Node_AddAnchor_Cylinder.Click += this.Event_AddAnchor_Click(PmxEditor.AnchorShape.Cylinder);
			this.CMenuItem_Node_AddAnchor_Capsule.Click += this.Event_AddAnchor_Click(PmxEditor.AnchorShape.Capsule);

			// アンカー複製
			this.CMenuItem_Node_DupliAnchor.Click += this.Event_DupliAnchor_Click;
			// 変更
			this.CMenuItem_Anchor_ChangeShape_Cube.Click += this.Event_ChangeAnchorShape_Cube;
			this.CMenuItem_Anchor_ChangeShape_Sphere.Click += this.Event_ChangeAnchorShape_Sphere;
			this.CMenuItem_Anchor_ChangeShape_Cylinder.Click += this.Event_ChangeAnchorShape_Cylinder;
			this.CMenuItem_Anchor_ChangeShape_Capsule.Click += this.Event_ChangeAnchorShape_Capsule;
			// アンカー子ノード追加
			this.CMenuItem_Node_AddChildAnchor_Cube.Click += this.Event_AddChildAnchor_Click(PmxEditor.AnchorShape.Cube);
			this.CMenuItem_Node_AddChildAnchor_Sphere.Click += this.Event_AddChildAnchor_Click(PmxEditor.AnchorShape.Sphere);
			this.CMenuItem_Node_AddChildAnchor_Cylinder.Click += this.Event_AddChildAnchor_Click(PmxEditor.AnchorShape.Cylinder);
			this.CMenuItem_Node_AddChildAnchor_Capsule.Click += this.Event_AddChildAnchor_Click(PmxEditor.AnchorShape.Capsule);
			// アンカー削除
			this.CMenuItem_Node_RemoveAnchor.Click += this.Event_RemoveAnchor_Click;

			#endregion

			// ***************************************

			// ●右クリック用
			// TreeViewCtrlのマウスダウンで右クリックされたらNodeを制御する

			#region ●右クリック-アンカーノード-マウスダウン

			this.tvBoneAnchor.MouseDown += delegate(object sender, MouseEventArgs e)
				{
					// A right click selects the node under the pointer before the menu opens, so
					// handlers that read tvBoneAnchor.SelectedNode act on the clicked node; a
					// click on empty space keeps the previous selection.
					try
					{
						TreeView tv = sender as TreeView;
						if (tv == null) return;

						if (e.Button == MouseButtons.Right)
						{
							// 右クリックされたノードをNodeAt(座標)で取得
							TreeNode targetNode = tv.GetNodeAt(e.Location);

							// 次ノードが存在すれば選択状態にする
							if (targetNode != null) tv.SelectedNode = targetNode;
						}

					}
					catch (System.Exception) { }
				};

			#endregion ●右クリック用

			// ***************************************

			#region 右クリックメニュー-アンカーノード-メニー開く前

			this.cmAnchorNode.Opening += delegate(object sender, CancelEventArgs e)
				{
					try
					{
						// Without a drawer or a skeleton the menu opens with whatever enabled
						// states it had the last time.
						if (this.PmxDraw == null || this.Pmx.Skeleton == null) return;

						// 開始時に前後移動メニューを使用可能にしておく
						TreeNode tn = this.tvBoneAnchor.SelectedNode;
						// With no selection only the two move items are turned off; the shape,
						// mirror and duplicate items keep their previous states.
						if (tn == null)
						{
							this.CMenuItem_Node_Up.Enabled = false;
							this.CMenuItem_Node_Down.Enabled = false;
							return;
						}

						// Up and Down start enabled and are then turned off at the ends of the
						// sibling list; e.g. the first child has no PrevNode, so only Down stays
						// enabled.
						this.CMenuItem_Node_Up.Enabled = true;
						this.CMenuItem_Node_Down.Enabled = true;

						if (tn.PrevNode == null) this.CMenuItem_Node_Up.Enabled = false;
						if (tn.NextNode == null) this.CMenuItem_Node_Down.Enabled = false;

						// 対応付けがあるか
						if (!this.m_nodeToAnchorTable.ContainsKey(tn)) return;

						// From here the node is known to stand for an anchor, and the table value
						// is that anchor's index in the AnchorManager list.
						int anchorIndex = this.m_nodeToAnchorTable[tn];

						// アンカー取得
						PmxEditor.Anchor ac = this.Pmx.Skeleton.AnchorManager[anchorIndex];

						// All four change-shape items are enabled and then the one matching the
						// current shape is disabled, so a change to the same shape is never
						// offered; e.g. a Sphere anchor leaves Cube, Cylinder and Capsule enabled.
						if (ac != null)
						{
							// 元の形状と変更先の形状が被らないように
							// メニューを使用不可状態にしておく
							this.CMenuItem_Anchor_ChangeShape_Cube.Enabled = true;
							this.CMenuItem_Anchor_ChangeShape_Sphere.Enabled = true;
							this.CMenuItem_Anchor_ChangeShape_Cylinder.Enabled = true;
							this.CMenuItem_Anchor_ChangeShape_Capsule.Enabled = true;

							switch (ac.Shape)
							{
								case PmxEditor.AnchorShape.Cube: this.CMenuItem_Anchor_ChangeShape_Cube.Enabled = false; break;
								case PmxEditor.AnchorShape.Sphere: this.CMenuItem_Anchor_ChangeShape_Sphere.Enabled = false; break;
								case PmxEditor.AnchorShape.Cylinder: this.CMenuItem_Anchor_ChangeShape_Cylinder.Enabled = false; break;
								case PmxEditor.AnchorShape.Capsule: this.CMenuItem_Anchor_ChangeShape_Capsule.Enabled = false; break;
							}
						}

						// いったん可能にしておく
						this.CMenuItem_Node_AddAnchor.Enabled = true;
						// Add and add-child are re-enabled on every opening because the
						// child-anchor branch below turns them off and nothing else in this
						// handler turns them back on.
						this.CMenuItem_Node_AddChildAnchor.Enabled = true;

						bool isChildAnchor = this.Pmx.Skeleton.AnchorManager.IsChildAnchor(anchorIndex);

						// Three exclusive cases: a mirror anchor may only be converted to a plain
						// anchor; a child anchor may change shape or be duplicated, but not be
						// mirrored or gain new anchors; any other anchor may be mirrored, reshaped
						// or duplicated.
						if (ac.IsMirror)
						{
							// ミラー追加は使用不可に
							// ミラー変換は使用可に
							this.CMenuItem_Anchor_AddMirror.Enabled = false;
							this.CMenuItem_Anchor_MirrorTo.Enabled = true;
							this.CMenuItem_Anchor_ChangeShape.Enabled = false;

							this.CMenuItem_Node_DupliAnchor.Enabled = false;
						}
						else if (isChildAnchor)
						{
							// ミラー追加は使用不可
							// ミラー変換は使用不可

							// 形状変更のみ使用可能
							this.CMenuItem_Anchor_AddMirror.Enabled = false;
							this.CMenuItem_Anchor_MirrorTo.Enabled = false;
							this.CMenuItem_Anchor_ChangeShape.Enabled = true;

							this.CMenuItem_Node_DupliAnchor.Enabled = true;

							this.CMenuItem_Node_AddAnchor.Enabled = false;
							this.CMenuItem_Node_AddChildAnchor.Enabled = false;

						}
						else
						{
							// いずれも使用可
							this.CMenuItem_Anchor_AddMirror.Enabled = true;
							this.CMenuItem_Anchor_MirrorTo.Enabled = false;
							this.CMenuItem_Anchor_ChangeShape.Enabled = true;

							this.CMenuItem_Node_DupliAnchor.Enabled = true;
						}
					}
					catch (System.Exception) { }
				};

			#endregion

			// ***************************************

			#region 右クリックメニュー-アンカーノード-前後移動

			// 一つ上へ移動
			this.CMenuItem_Node_Up.Click += delegate(object sender, EventArgs e)
				{
					try
					{
						// The anchor is swapped with the anchor of its previous sibling node in
						// AnchorList; nothing happens at the top of the list or when the neighbour
						// node has no anchor.
						if (this.PmxDraw == null || this.Pmx.Skeleton == null) return;

						TreeNode tn = this.tvBoneAnchor.SelectedNode;
						if (tn != null)
						{
							// リストに存在しているか？
							if (this.m_nodeToAnchorTable.ContainsKey(tn))
							{
								if (tn.PrevNode != null)
								{
									if (this.m_nodeToAnchorTable.ContainsKey(tn.PrevNode))
									{
										// インデックス値
										int i0 = this.m_nodeToAnchorTable[tn];
										int i1 = this.m_nodeToAnchorTable[tn.PrevNode];

										// The undo entry is recorded before the swap, and the swap
										// runs inside EditWithRefIndex for anchor objects, the
										// same wrapper the other anchor-list edits here use.
										UndoManager.SetUndo(PmxEditor.LegacyUndoType.MoveAnchors_2, -1);
										this.Pmx.EditWithRefIndex((pmx) =>
											{
												List<PmxEditor.Anchor> lst = this.Pmx.Skeleton.AnchorManager.AnchorList;
												PmxEditor.Anchor tmp = lst[i0];
												lst[i0] = lst[i1];
												lst[i1] = tmp;
											}, PmxEditor.PmxObjectIndexManager.ObjectType.Anchor);
										this.PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });

										// The tree is rebuilt in the new order, so the moved
										// anchor is found by its new index i1; e.g. moving the
										// anchor at 3 up swaps it with 2 and then selects the node
										// for index 2.
										this.UpdateAnchorList();

										// 再設定
										if (this.m_acToNodeTable.ContainsKey(i1)) this.tvBoneAnchor.SelectedNode = this.m_acToNodeTable[i1];
									}
								}
							}
						}
					}
					catch (System.Exception) { }
				};

			// 一つ下へ移動
			this.CMenuItem_Node_Down.Click += delegate(object sender, EventArgs e)
				{
					try
					{
						// This works like the Up handler but uses NextNode; e.g. moving the anchor
						// at 3 down swaps it with 4 and reselects index 4.
						if (this.PmxDraw == null || this.Pmx.Skeleton == null) return;

						TreeNode tn = this.tvBoneAnchor.SelectedNode;
						if (tn != null)
						{
							// null でなく、リストに存在しているか？
							if (this.m_nodeToAnchorTable.ContainsKey(tn))
							{
								if (tn.NextNode != null)
								{
									if (this.m_nodeToAnchorTable.ContainsKey(tn.NextNode))
									{
										// インデックス値
										int i0 = this.m_nodeToAnchorTable[tn];
										int i1 = this.m_nodeToAnchorTable[tn.NextNode];

										UndoManager.SetUndo(PmxEditor.LegacyUndoType.MoveAnchors_2, -1);
										this.Pmx.EditWithRefIndex((pmx) =>
											{
												List<PmxEditor.Anchor> lst = this.Pmx.Skeleton.AnchorManager.AnchorList;
												PmxEditor.Anchor tmp = lst[i0];
												lst[i0] = lst[i1];
												lst[i1] = tmp;
											}, PmxEditor.PmxObjectIndexManager.ObjectType.Anchor);
										this.PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });

										this.UpdateAnchorList();

										// 再設定
										if (this.m_acToNodeTable.ContainsKey(i1)) this.tvBoneAnchor.SelectedNode = this.m_acToNodeTable[i1];
									}
								}
							}
						}
					}
					catch (System.Exception) { }
				};

			#endregion

			// ***************************************

			#region 右クリックメニュー-アンカーノード-ミラー制御

			// ミラー追加
			this.CMenuItem_Anchor_AddMirror.Click += delegate(object sender, EventArgs e)
				{
					// 追加箇所
					int addIndex;

					try
					{
						// The checks run in this order: an anchor is selected, it is not itself a
						// mirror, it is not a child anchor, it has no linked mirror yet, and
						// ToMirrorAnchor succeeds; each failure shows a warning and changes
						// nothing.
						if (this.PmxDraw == null || this.Pmx.Skeleton == null) return;

						// 選択ノードから逆引き
						PmxEditor.Anchor anchor = this.GetNodeSelectedAnchor(out addIndex);

						if (anchor == null) return;

						// ミラー状態なら処理できない
						if (anchor.IsMirror)
						{
							MessageBox.Show("无法镜像锚点.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
							return;
						}
						else if (this.Pmx.Skeleton.AnchorManager.IsChildAnchor(anchor))
						{
							// 子ノードでも処理しない
							MessageBox.Show("无法镜像子锚点.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
							return;
						}

						// 対応锚点を取得
						int mirrorIndex;
						PmxEditor.Anchor old_mirrorAnchor = this.Pmx.Skeleton.AnchorManager.GetMirrorAnchor(anchor, out mirrorIndex);

						// 存在していれば追加しない
						if (old_mirrorAnchor != null)
						{
							MessageBox.Show("已经存在镜像锚点.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
							return;
						}

						PmxEditor.Anchor mirrorAnchor = this.Pmx.Skeleton.AnchorManager.ToMirrorAnchor(addIndex);
						if (mirrorAnchor == null)
						{
							MessageBox.Show("镜像锚点制作失败了.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
							return;
						}

						// GetNewAnchorName derives the mirror's final name from its proposed name
						// and the current anchor list, before the mirror is inserted into that
						// list.
						mirrorAnchor.Name = PmxEditor.CE.GetNewAnchorName(this.Pmx.Skeleton.AnchorManager.AnchorList, mirrorAnchor.Name, true);

						// アンドゥ対応はしないと駄目だよねー

						UndoManager.SetUndo(PmxEditor.LegacyUndoType.MoveAnchors_2, -1);
						// The two anchors are linked to each other inside the edit, and the mirror
						// is inserted right after its source; e.g. a source at index 4 puts the
						// mirror at 5 and shifts the later anchors up by one.
						this.Pmx.EditWithRefIndex((pmx) =>
							{
								// ミラー情報を設定
								mirrorAnchor.RefMirrorAnchor = anchor;
								anchor.RefMirrorAnchor = mirrorAnchor;

								this.Pmx.Skeleton.AnchorManager.AnchorList.Insert(addIndex + 1, mirrorAnchor);
							}, PmxEditor.PmxObjectIndexManager.ObjectType.Anchor);
						this.PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });

						this.UpdateAnchorList();

						// 再設定
						if (this.m_acToNodeTable.ContainsKey(addIndex + 1))
						{
							// Clearing the selection first makes the next assignment a change from
							// null, even if the node found was already selected.
							this.tvBoneAnchor.SelectedNode = null;
							this.tvBoneAnchor.SelectedNode = this.m_acToNodeTable[addIndex + 1];
						}
					}
					catch (System.Exception) { }
				};

			// 任意ミラーを外す
			this.CMenuItem_Anchor_MirrorTo.Click += delegate(object sender, EventArgs e)
				{
					try
					{
						// Turns the selected mirror anchor into a plain one after a Yes/No prompt;
						// a No answer or a non-mirror anchor returns before any undo entry is
						// recorded.
						if (this.PmxDraw == null || this.Pmx.Skeleton == null) return;

						// 変更箇所
						int modifyIndex;

						// 選択ノードから逆引き
						PmxEditor.Anchor anchor = this.GetNodeSelectedAnchor(out modifyIndex);

						if (anchor == null) return;

						// ミラー状態でなければ処理できない
						if (!anchor.IsMirror)
						{
							MessageBox.Show("没有镜像锚点.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
							return;
						}

						if (MessageBox.Show("要变换成普通锚点吗？(无法再次镜像化).", "确认",
							MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

						// アンドゥ対応はしないと駄目だよねー
						UndoManager.SetUndo(PmxEditor.LegacyUndoType.ChangeAnchorShape, modifyIndex);
						// Unlike the list edits above, this records a ChangeAnchorShape undo for
						// the single index and calls MirrorTo directly, without EditWithRefIndex.
						this.Pmx.Skeleton.AnchorManager.MirrorTo(modifyIndex);
						this.PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });

						this.UpdateAnchorList();

						// 再設定
						if (this.m_acToNodeTable.ContainsKey(modifyIndex))
						{
							this.tvBoneAnchor.SelectedNode = null;
							this.tvBoneAnchor.SelectedNode = this.m_acToNodeTable[modifyIndex];
						}
					}
					catch (System.Exception) { }
				};

			#endregion

			// ***************************************

			#region アンカー表示状態

			// 可視状態
			Func<bool, EventHandler> f = (check) =>
			{
				// Builds a handler that sets Enable on every anchor to check and copies the value
				// into each anchor's tree check box; the context-menu items and the main-menu
				// items share this factory.
				return new EventHandler((sender, e) =>
				{
					try
					{
						if (this.PmxDraw == null || this.Pmx.Skeleton == null) return;

						// フラグを変更
						try
						{
							// m_initFlag stays raised while the check boxes are set and is lowered
							// in finally, so it does not stay set if a step throws.
							this.m_initFlag = true;
							for (int i = 0; i < this.Pmx.Skeleton.AnchorManager.AnchorCount; i++)
							{
								PmxEditor.Anchor ac = this.Pmx.Skeleton.AnchorManager.AnchorList[i];
								ac.Enable = check;

								// ツリーのノードがあれば反映
								if (this.m_acToNodeTable.ContainsKey(i)) this.m_acToNodeTable[i].Checked = ac.Enable;
							}
						}
						finally { this.m_initFlag = false; }

						// 表示を更新
						this.PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });
					}
					catch (System.Exception) { }
				});
			};

			this.CMenuItem_Anchor_AllVisible.Click += f(true);
			this.CMenuItem_Anchor_AllUnvisible.Click += f(false);

			this.MenuItem_Anchor_AllVisible.Click += f(true);
			this.MenuItem_Anchor_AllUnvisible.Click += f(false);

			// 選択のみ可視
			this.CMenuItem_Anchor_OnlyVisible.Click += delegate(object sender, EventArgs e)
				{
					try
					{
						// Enables only the selected anchor and disables all others; e.g. with 5
						// anchors and index 2, anchors 0, 1, 3 and 4 get Enable false and their
						// nodes are unchecked.
						if (this.PmxDraw == null || this.Pmx.Skeleton == null) return;

						int index;

						// 選択ノードから逆引き
						PmxEditor.Anchor ac = this.GetNodeSelectedAnchor(out index);

						if (ac == null) return;

						// フラグを変更
						try
						{
							this.m_initFlag = true;
							for (int i = 0; i < this.Pmx.Skeleton.AnchorManager.AnchorCount; i++)
							{
								// ac is reused as the loop variable, so the selected anchor is
								// identified by index and not by reference.
								ac = this.Pmx.Skeleton.AnchorManager.AnchorList[i];
								if (i == index)
								{
									ac.Enable = true;
								}
								else
								{
									ac.Enable = false;
								}

								// ツリーのノードがあれば反映
								if (this.m_acToNodeTable.ContainsKey(i)) this.m_acToNodeTable[i].Checked = ac.Enable;
							}
						}
						finally { this.m_initFlag = false; }

						// 表示を更新
						this.PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });
					}
					catch (System.Exception) { }
				};
			// ***************************************

			#endregion

			#region 锚点关联顶点

			// すべての関連頭点を選択
			this.CMenuItem_Anchor_SelectVertex.Click += delegate(object sender, EventArgs e)
				{
					try
					{
						if (this.PmxDraw == null || this.Pmx.Skeleton == null) return;

						// 対応する锚点
						int index;
						PmxEditor.Anchor ac = this.GetNodeSelectedAnchor(out index);
						if (ac == null) return;

						// 頂点取得
						PmxEditor.WeightAnchorManager.VertexAnchorData[] v_data = this.Pmx.Skeleton.AnchorManager.CreateVertexAnchorData(new int[] { index }, true);
						// When no vertex is found, the vertex selection is set with index -1
						// instead of passing an empty array.
						if (v_data.Length <= 0)
						{
							this.PmxDraw.SetSelectedIndex(PMXDraw.SelectObjectType.Vertex, -1, true);
						}
						else
						{
							// Only the vertex indices are taken from the anchor data, in the order
							// CreateVertexAnchorData returned them.
							int[] v_indices = new int[v_data.Length];
							for (int i = 0; i < v_data.Length; i++) v_indices[i] = v_data[i].Index;

							this.PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, v_indices, true);
						}

						// 更新して再描画
						this.PmxDraw.UpdateDraw();
					}
					catch (System.Exception) { }
				};

			// すべての锚点リストに含まれる全ての頂点を選択
			this.CMenuItem_Anchor_SelectVertexAll.Click += delegate(object sender, EventArgs e)
				{
					try
					{
						// The selected anchor only has to exist; the vertices gathered come from
						// every enabled anchor whose Bone index lies within BoneList.
						if (this.PmxDraw == null || this.Pmx.Skeleton == null) return;

						// 対応する锚点
						int index;
						PmxEditor.Anchor ac = this.GetNodeSelectedAnchor(out index);
						if (ac == null) return;

						List<PmxEditor.Anchor> l_anchor = this.Pmx.Skeleton.AnchorManager.AnchorList;
						if (l_anchor.Count <= 0) return;

						List<int> l_index = new List<int>(l_anchor.Count);
						// e.g. anchors 0 to 3, where 1 is disabled and 3 has a bone index outside
						// BoneList, give l_index {0, 2}.
						for (int i = 0; i < l_anchor.Count; i++)
						{
							if (l_anchor[i].Enable && CP.InRange(this.Pmx.BoneList, l_anchor[i].Bone))
							{
								l_index.Add(i);
							}
						}

						// 頂点取得
						PmxEditor.WeightAnchorManager.VertexAnchorData[] v_data = this.Pmx.Skeleton.AnchorManager.CreateVertexAnchorData(l_index.ToArray(), true);
						if (v_data.Length <= 0)
						{
							this.PmxDraw.SetSelectedIndex(PMXDraw.SelectObjectType.Vertex, -1, true);
						}
						else
						{
							int[] v_indices = new int[v_data.Length];
							for (int i = 0; i < v_data.Length; i++) v_indices[i] = v_data[i].Index;

							this.PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, v_indices, true);
						}

						// 更新して再描画
						this.PmxDraw.UpdateDraw();
					}
					catch (System.Exception) { }
				};

			#endregion

			// ***************************************

			#region 材質リスト表示非/同期

			this.cmMaterial.Opening += delegate(object sender, CancelEventArgs e)
				{
					try
					{
						// ビューの状態を反映させる
						bool showsMaterials = true;
						// The set and add items for both lists are usable only while the selector
						// shows materials, because their handler registers the shown materials.
						var v = this.ParentView.SelectView;
						if (v.ShowState != PmxViewSelector.VertexShowType.Material) showsMaterials = false;

						this.CMenuItem_Material_Set.Enabled = showsMaterials;
						this.CMenuItem_Material_Add.Enabled = showsMaterials;
						this.CMenuItem_MaterialEx_Set.Enabled = showsMaterials;
						this.CMenuItem_MaterialEx_Add.Enabled = showsMaterials;

						// 锚点取得に失敗したらダメ
						int index;
						PmxEditor.Anchor ac = this.GetNodeSelectedAnchor(out index);
						// Without a resolved anchor the Show item keeps the state it had before;
						// with an anchor it is enabled only when the mask or except list has
						// entries.
						if (ac == null) return;

						// 登録があれば使用可能
						if (ac.MaskMaterialList.Count > 0 || ac.ExceptMaterialList.Count > 0)
						{
							this.CMenuItem_Material_Show.Enabled = true;
						}
						else
						{
							this.CMenuItem_Material_Show.Enabled = false;
						}
					}
					catch (System.Exception) { }
				};


			// Returns the control the context menu was opened on. It returns null when the sender
			// is not a menu item owned directly by a ContextMenuStrip, such as a main-menu item or
			// an item in a submenu's drop-down. scf and hf treat null as the button path.
			Func<object, Control> getCMenuSrcCtrl = (sender) =>
				{
					if (sender == null) return null;

					// 先にメニューとして取得できるかチェック
					var tmi = sender as ToolStripMenuItem;
					if (tmi == null) return null;

					// 親をメニュー取得
					var cms = tmi.Owner as ContextMenuStrip;
					if (cms == null) return null;

					return cms.SourceControl;
				};

			// replace clears the target list first (Set) or appends to it (Add). toMask picks the mask
			// list (true) or the except list (false).
			Func<bool, bool, EventHandler> scf = (replace, toMask) =>
				{
					return new EventHandler(delegate(object sender, EventArgs e)
					{
						try
						{
							// アンカーを登録
							if (this.PmxDraw == null || this.Pmx.Skeleton == null) return;

							// シェイプ表示の材質インデックスを格納
							int[] indices = null;

							// Materials are taken only from the selector's Material show state; in
							// any other state, or with no materials shown, nothing is registered.
							PmxViewSelector vs = this.ParentView.SelectView;
							if (vs.ShowState == PmxViewSelector.VertexShowType.Material)
							{
								indices = vs.GetShowState(PmxViewSelector.VertexShowType.Material);
							}
							else
							{
								return;
							}

							// 材質が選択状態でなければ不可
							if (indices == null || indices.Length <= 0) return;

							// 登録対象の锚点を特定
							int index;
							PmxEditor.Anchor ac = this.GetNodeSelectedAnchor(out index, true);
							if (ac == null) return;

							// コンテキストメニュー動作中なら呼び出し
							Control c = getCMenuSrcCtrl(sender);
							// From a context menu, replace clears both lists so that only the
							// chosen list ends up filled; an add leaves the other list untouched.
							if (c != null)
							{
								if (toMask)
								{
									if (replace) { ac.MaskMaterialList.Clear(); ac.ExceptMaterialList.Clear(); }
									addClear(indices, ac.MaskMaterialList);
								}
								else
								{
									if (replace) { ac.ExceptMaterialList.Clear(); ac.MaskMaterialList.Clear(); }
									addClear(indices, ac.ExceptMaterialList);
								}

							}
							else
							{
								// 通常のボタン動作なら直接切り替え

								if (toMask)
								{
									// From a button, replace clears only the target. A non-empty
									// opposite list is then passed into the target through
									// addClear with a status message, before the shown materials
									// are added.
									if (replace) ac.MaskMaterialList.Clear();
									if (ac.ExceptMaterialList.Count > 0)
									{
										this.MessageText("剔除下材质数");
										addClear(ac.ExceptMaterialList, ac.MaskMaterialList);
									}
									addClear(indices, ac.MaskMaterialList);
								}
								else
								{
									if (replace) ac.ExceptMaterialList.Clear();
									if (ac.MaskMaterialList.Count > 0)
									{
										this.MessageText("选择下剔除数");
										addClear(ac.MaskMaterialList, ac.ExceptMaterialList);
									}
									addClear(indices, ac.ExceptMaterialList);
								}

							}

							// 更新して再描画
							this.PmxDraw.UpdateDraw();
						}
						catch (System.Exception) { }
					});
				};
			// Set replaces and Add appends; the Material items target the mask list and the
			// MaterialEx items target the except list.
			CMenuItem_Material_Set.Click += scf(true, true);
			CMenuItem_Material_Add.Click += scf(false, true);

			CMenuItem_MaterialEx_Set.Click += scf(true, false);
			CMenuItem_MaterialEx_Add.Click += scf(false, false);

			// 登録解除
			this.CMenuItem_Material_Clear.Click += delegate(object sender, EventArgs e)
				{
					try
					{
						// Clears both material lists of the selected anchor; Refresh only repaints
						// the menu, and the enabled states are computed again at the next Opening.
						int index;
						PmxEditor.Anchor ac = this.GetNodeSelectedAnchor(out index);
						if (ac == null) return;

						// 登録削除
						ac.MaskMaterialList.Clear();
						ac.ExceptMaterialList.Clear();

						// メニューの可用性更新
						this.cmMaterial.Refresh();
					}
					catch (System.Exception) { }
				};

			this.CMenuItem_Material_Show.Click += delegate(object sender, EventArgs e)
				{
					try
					{
						if (this.PmxDraw == null || this.Pmx.Skeleton == null) return;

						int index;
						PmxEditor.Anchor ac = this.GetNodeSelectedAnchor(out index);
						if (ac == null) return;

						if (ac.MaskMaterialList.Count > 0 || ac.ExceptMaterialList.Count > 0)
						{
							var vs = this.ParentView.SelectView;
							if (vs.ShowState != PmxViewSelector.VertexShowType.Material) vs.ShowState = PmxViewSelector.VertexShowType.Material;

							vs.EnableSelectParts = true;

							// The shown set is the mask list if it has entries, otherwise every
							// material index, with the except list removed; e.g. 5 materials, an
							// empty mask and except {1, 3} show {0, 2, 4}.
							Dictionary<int, int> vs_lst = null;
							if (ac.MaskMaterialList.Count > 0)
							{
								vs_lst = CP.ListToTable(ac.MaskMaterialList);
							}
							else
							{
								vs_lst = new Dictionary<int, int>(this.Pmx.MaterialList.Count);
								for (int i = 0; i < this.Pmx.MaterialList.Count; i++) vs_lst.Add(i, 0);
							}

							// ***************************************

							// 除外しないものだけを追加
							foreach (int i in ac.ExceptMaterialList)
							{
								if (vs_lst.ContainsKey(i)) vs_lst.Remove(i);
							}

							// 材質表示状態に切り替える
							vs.SetShowState(PmxViewSelector.VertexShowType.Material, vs_lst.Keys.ToArray(), true);
						}
					}
					catch (System.Exception) { }
				};

			#endregion

			// ***************************************

			#region 头点列表

			// コンテキストメニューオープン前の処理
			cmVertex.Opening += delegate(object sender, CancelEventArgs e)
				{
					try
					{
						// 頂点列表操作可能チェック
						bool hasSelectedVertex = this.PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Vertex) > 0;

						this.CMenuItem_Vertex_Set.Enabled = hasSelectedVertex;
						this.CMenuItem_Vertex_Add.Enabled = hasSelectedVertex;

						// 锚点取得に失敗したらダメ
						int index;
						PmxEditor.Anchor ac = this.GetNodeSelectedAnchor(out index);
						if (ac == null) return;

						// 登録があれば使用可能
						if (ac.MaskVertexList.Count > 0 || ac.ExceptVertexList.Count > 0)
						{
							this.CMenuItem_Vertex_Select.Enabled = true;
						}
						else
						{
							this.CMenuItem_Vertex_Select.Enabled = false;
						}
					}
					catch (System.Exception) { }
				};

			// 頂点選択でアンカーを設定
			Func<bool, EventHandler> hf = (replace) =>
				{
					return new EventHandler(delegate(object sender, EventArgs e)
					{
						try
						{
							// アンカーを登録
							if (this.PmxDraw == null || this.Pmx.Skeleton == null) return;

							// 選択された頂点がなければ不可
							int[] vertices = this.PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex);
							if (vertices == null || vertices.Length <= 0) return;

							// 登録対象の锚点を特定
							int index;
							PmxEditor.Anchor ac = this.GetNodeSelectedAnchor(out index, true);
							if (ac == null) return;

							// コンテキストメニュー動作中なら呼び出し
							Control c = getCMenuSrcCtrl(sender);
							if (c != null)
							{
								// Context menu and button paths do the same thing here. replace
								// replaces the mask list, otherwise the new vertices are appended
								// to it.
								if (replace) ac.MaskVertexList.Clear();
								addClear(vertices, ac.MaskVertexList);
							}
							else
							{
								// 通常のボタン動作なら直接切り替え
								if (replace) ac.MaskVertexList.Clear();
								addClear(vertices, ac.MaskVertexList);
							}

							// 更新して再描画
							this.PmxDraw.UpdateDraw();
						}
						catch (System.Exception) { }
					});
				};
			// Set replaces the mask vertex list, and Add appends to it.
			CMenuItem_Vertex_Set.Click += hf(true);
			CMenuItem_Vertex_Add.Click += hf(false);

			// 頂点リストを消す
			this.CMenuItem_Vertex_Clear.Click += delegate(object sender, EventArgs e)
				{
					try
					{
						// Only MaskVertexList is cleared, so an anchor with ExceptVertexList
						// entries still gets Select enabled at the next opening.
						int index;
						PmxEditor.Anchor ac = this.GetNodeSelectedAnchor(out index);
						if (ac == null) return;

						// 登録削除
						ac.MaskVertexList.Clear();

						// メニューの可用性更新
						this.cmVertex.Refresh();
					}
					catch (System.Exception) { }
				};

			// 頂点リストから頂点を選択する
			this.CMenuItem_Vertex_Select.Click += delegate(object sender, EventArgs e)
				{
					try
					{
						if (this.PmxDraw == null || this.Pmx.Skeleton == null) return;

						int index;
						PmxEditor.Anchor ac = this.GetNodeSelectedAnchor(out index);
						if (ac == null) return;

						if (ac.MaskVertexList.Count > 0 || ac.ExceptVertexList.Count > 0)
						{
							// The selection is built the same way as the material Show set, over
							// vertex indices; e.g. 4 vertices, an empty mask and except {0} select
							// {1, 2, 3}.
							Dictionary<int, int> vs_lst = null;
							if (ac.MaskVertexList.Count > 0)
							{
								vs_lst = CP.ListToTable(ac.MaskVertexList);
							}
							else
							{
								vs_lst = new Dictionary<int, int>(this.Pmx.VertexList.Count);
								for (int i = 0; i < this.Pmx.VertexList.Count; i++) vs_lst.Add(i, 0);
							}

							// ***************************************

							// 除外しないものだけを追加
							foreach (int i in ac.ExceptVertexList)
							{
								if (vs_lst.ContainsKey(i)) vs_lst.Remove(i);
							}

							// 頂点を選択状態にする
							this.PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, vs_lst.Keys.ToArray(), true);

							// 更新して再描画
							this.PmxDraw.UpdateDraw();
						}
					}
					catch (System.Exception) { }
				};

			#endregion

			// ***************************************

			#region ボーン関連

			// 全てにチェックを入れる
			Func<bool, EventHandler> cf = (flag) =>
				{
					return new EventHandler(delegate(System.Object sender, System.EventArgs e)
						{
							try
							{
								// Sets Checked on every tree node that is a key of
								// m_nodeToBoneTable, whatever bone it maps to.
								foreach (var item in this.m_nodeToBoneTable.Keys)
								{
									item.Checked = flag;
								}
							}
							catch (System.Exception) { }
						});
				};
			CMenuItem_Bone_CheckAll.Click += cf(true);
			CMenuItem_Bone_NonCheckAll.Click += cf(false);

			#endregion
		}

		#endregion

		// ****************************************************

		#region ボタンイベント関連

		/// <summary>
		/// スキンボタンのイベントを初期化します。
		/// </summary>
		private void InitializeVSButtonEvent()
		{
			#region スキンーボタン-イベント

			// 頂点軸ボタン 
			Func<int, EventHandler> f = (n) =>
				{
					return new EventHandler(delegate(System.Object sender, System.EventArgs e)
						{
							try
							{
								// Each of the six buttons passes its own n, 0 to 5, which picks a
								// group of the anchor's handle vertices to select.
								if (this.PmxDraw == null || this.Pmx.Skeleton == null) return;

								// 選択ノードから逆引き
								int index;
								PmxEditor.Anchor ac = this.GetNodeSelectedAnchor(out index);
								if (ac == null) return;

								// 鏡像の場合は取得しなおす
								if (ac.IsMirror)
								{
									// For a mirror anchor, its linked counterpart and that
									// counterpart's index are used instead, so the handles of the
									// counterpart are selected.
									ac = this.Pmx.Skeleton.AnchorManager.GetMirrorAnchor(ac, out index);
									if (ac == null) return;
								}

								bool fixVal = false;
								// FixR is read only from anchors that implement IRAnchor; for
								// other anchors fixVal stays false, so the n == 1 groups below
								// stay available.
								if (ac is PmxEditor.IRAnchor) fixVal = (ac as PmxEditor.IRAnchor).FixR;

								// ***************************************

								PmxEditor.WeightAnchorManager wm = this.Pmx.Skeleton.AnchorManager;
								// e_indices holds the anchor's handle vertex indices, and the
								// cases below index it directly; e.g. a cube uses entries 0 to 7.
								int[] e_indices = wm.GetAnchorVertexIndices(index);

								// 形状ごとに軸インデックスを取得
								int[] axis_indices = null;
								switch (ac.Shape)
								{
									// A cube has six faces of four vertices each; n picks front,
									// back, left, right, top or bottom as marked.
									case PmxEditor.AnchorShape.Cube:
										switch (n)
										{
											case 0: axis_indices = new int[] { e_indices[0], e_indices[1], e_indices[2], e_indices[3] }; break;	// F
											case 1: axis_indices = new int[] { e_indices[4], e_indices[5], e_indices[6], e_indices[7] }; break;	// B
											case 2: axis_indices = new int[] { e_indices[2], e_indices[3], e_indices[6], e_indices[7] }; break;	// L
											case 3: axis_indices = new int[] { e_indices[0], e_indices[1], e_indices[4], e_indices[5] }; break;	// R
											case 4: axis_indices = new int[] { e_indices[1], e_indices[2], e_indices[5], e_indices[6] }; break;	// T
											case 5: axis_indices = new int[] { e_indices[0], e_indices[3], e_indices[4], e_indices[7] }; break;	// D
										}
										break;

									case PmxEditor.AnchorShape.Sphere:
										// For a sphere, button 0 selects handle 0 and button 1
										// selects handle 1 unless FixR is set; every other button
										// selects nothing.
										if ((n == 0) || (n == 1 && fixVal == false)) axis_indices = new int[] { e_indices[n] };
										break;

									case PmxEditor.AnchorShape.Cylinder:
									case PmxEditor.AnchorShape.Capsule:
										// For a cylinder or capsule, button 0 selects handles 0
										// and 1, and button 1 selects handle 2 unless FixR is set.
										if (n == 0) axis_indices = new int[] { e_indices[0], e_indices[1] };
										else if (n == 1 && fixVal == false) axis_indices = new int[] { e_indices[2] };
										break;

									case PmxEditor.AnchorShape.None: break;
								}

								// With no match an empty array is still passed on, and because its
								// length is 0 the handle is hidden below.
								if (axis_indices == null) axis_indices = new int[0];

								// ***************************************

								this.PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.AnchorVertex, axis_indices, true);	// 頂点のみ変更

								// ハンドル操作可能なら操作ハンドル更新
								if (this.PmxDraw.EnableHandleEdit && axis_indices.Length > 0)
									this.PmxDraw.ShowHandle(false);		// ハンドル表示更新
								else
									this.PmxDraw.HideHandle(false);

								// 更新して再描画
								this.PmxDraw.UpdateDraw();
							}
							catch (System.Exception) { }
						});
				};

			try
			{
				this.btnVertex_S1.Click += f(0);
				this.btnVertex_S2.Click += f(1);
				this.btnVertex_S3.Click += f(2);
				this.btnVertex_S4.Click += f(3);
				this.btnVertex_S5.Click += f(4);
				this.btnVertex_S6.Click += f(5);
			}
			catch (System.Exception) { }

			#endregion
		}

		#endregion

		// ****************************************************


		/// <summary>
		/// 渡したアンカーを全て登録します。
		/// </summary>
		/// <param name="ac"></param>
		private void AddAnchor(PmxEditor.Anchor[] ac)
		{
			// Appends the anchors to the end of AnchorList inside EditWithRefIndex after an undo
			// entry, refreshes the drawing and the tree, then selects the last anchor. E.g. adding
			// two anchors to a list of 5 selects index 6; an empty array selects the anchor that
			// was already last.
			if (this.PmxDraw == null || this.Pmx.Skeleton == null) return;

			UndoManager.SetUndo(PmxEditor.LegacyUndoType.MoveAnchors_2, -1);
			this.Pmx.EditWithRefIndex((pmx) =>
				{
					this.Pmx.Skeleton.AnchorManager.AnchorList.AddRange(ac);
				}, PmxEditor.PmxObjectIndexManager.ObjectType.Anchor);

			this.PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });

			this.UpdateAnchorList();

			// 再設定
			int lastIndex = this.Pmx.Skeleton.AnchorManager.AnchorCount - 1;
			if (this.m_acToNodeTable.ContainsKey(lastIndex)) this.tvBoneAnchor.SelectedNode = this.m_acToNodeTable[lastIndex];
		}
	}
}
