/*
 * Shows the model's skeleton anchors as a tree grouped under bones, and keeps the tree, the anchor
 * edit panel and the 3D view's anchor selection in step. Initialize must be called once with the
 * parent PMXView before the form is used, because every other method reaches the model through
 * PmxDraw and returns early while it is null. Model events, undo and redo callbacks, drag-and-drop
 * and window activation all end in UpdateAnchorList, UpdateBoneBox, RefferParameter or
 * SetCtrl_Anchor. m_initFlag is raised while code sets controls so that handlers checking it skip
 * the change, and m_editFlag defers a rebuild until the form is next activated. m_acToNodeTable
 * and m_nodeToAnchorTable map anchor indices to tree nodes and back, and are valid only until the
 * next UpdateAnchorList.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Media.Media3D;

using PmxLib;
using CommonLib.Control;

namespace PmxViewForm
{
	internal partial class PmxSkeletonView : Form
	{
		#region プロパティ
		/// <summary>PmxDraw</summary>
		public PMXDraw PmxDraw { get; private set; }
		/// <summary>PMXビュー</summary>
		public PMXView ParentView { get; private set; }
		/// <summary>Undo管理</summary>
		public PmxEditor.LegacyUndoManager UndoManager { get { return (this.PmxDraw != null) ? this.PmxDraw.UndoManager : null; } }
		/// <summary>モデル</summary>
		public PmxEditor.PmxS Pmx { get { return this.PmxDraw.Pmx; } }
		/// <summary>カラーダイアログ</summary>
		public ColorDialog ColorDlg { get; private set; }
		#endregion

		#region フィールド
		/// <summary>PKSファイル場所</summary>
		private string m_pskPath = "";
		/// <summary>アンカーにアクティブ時の同期処理が走るのを防止するフラグ</summary>
		private bool m_anchorToViewSelect = true;
		#endregion


		#region 初期化
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PmxSkeletonView()
		{
			InitializeComponent();

			// Each of the three position labels gets its own entry pointing at the same X/Y/Z text
			// boxes, so a right-click on any of them copies or pastes the whole position.
			m_cmenu = new PmxEditor.ValueCopyContextMenu();
			m_cmenu.AddCtrlTable(this.lblVertex_PosX, this.txtVertex_PosX, this.txtVertex_PosY, this.txtVertex_PosZ);
			m_cmenu.RegisterContextMenu(this.lblVertex_PosX);
			m_cmenu.AddCtrlTable(this.lblVertex_PosY, this.txtVertex_PosX, this.txtVertex_PosY, this.txtVertex_PosZ);
			m_cmenu.RegisterContextMenu(this.lblVertex_PosY);
			m_cmenu.AddCtrlTable(this.lblVertex_PosZ, this.txtVertex_PosX, this.txtVertex_PosY, this.txtVertex_PosZ);
			m_cmenu.RegisterContextMenu(this.lblVertex_PosZ);

			//
			// m_nodeToBoneTable
			//
			this.m_nodeToBoneTable = new Dictionary<TreeNode, int>();
			//
			// m_boneToNodeTable
			//
			this.m_boneToNodeTable = new Dictionary<int, TreeNode>();
			//
			// m_nodeToAnchorTable
			//
			this.m_nodeToAnchorTable = new Dictionary<TreeNode, int>();
			//
			// m_acToNodeTable
			//
			this.m_acToNodeTable = new Dictionary<int, TreeNode>();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="view"></param>
		public void Initialize(PMXView view)
		{
			//
			// this.ParentView
			//
			this.ParentView = view;
			//
			// this.PmxDraw
			//
			this.PmxDraw = this.ParentView.PmxDraw;
			// モデル変更時の処理
			this.PmxDraw.InitializedModel += this.Event_InitializedModel;
			// 更新時の処理
			this.PmxDraw.UpdatedModel += this.Event_UpdatedModel;
			//
			// m_imagList
			//
			this.m_imagList = NodeSelector.CreateNodeImag();
			{
				// This single icon is filled with one anchor palette colour and appended after the
				// node images. m_acImageIndex is read after the Add, so this icon sits at
				// m_acImageIndex - 1 and is the shared anchor icon. Per-anchor colour icons follow
				// from m_acImageIndex, e.g. anchor 2 uses m_acImageIndex + 2.
				Bitmap bh = new Bitmap(16, 16);
				NodeSelector.FillNodeImag(bh, PmxEditor.ItemColor_Anchor.Col[11]);

				this.m_imagList.Images.Add(bh);
				this.m_acImageIndex = this.m_imagList.Images.Count;
			}
			//
			// tvBoneAnchor
			//
			this.tvBoneAnchor.ImageList = this.m_imagList;

			#region ドラッグアンドドロップの場面
			//
			// trvBone
			//
			this.DragEnter += this.Event_DragEnter;
			this.DragDrop += this.Event_DragDrop;
			//
			// this
			//
			this.AllowDrop = true;
			#endregion

			//--------------------------------

			#region DrawItemイベントの処理
			//
			// cmbWeightMode
			//
			this.cmbWeightMode.DrawItem += (object sender, DrawItemEventArgs e) =>
				{
					try
					{
						// Owner-draw handler. A negative index (nothing to draw) or an index
						// outside the item list draws nothing. Exceptions are swallowed so a paint
						// failure cannot break the combo.
						if (e.Index < 0) return;

						ComboBox box = sender as ComboBox;
						if (CP.InRange_Count(box.Items, e.Index) == false) return;

						string text = box.Items[e.Index].ToString();
						Color col = this.PmxDraw.Option_Anchor.LineColor_BDEF1;
						// The item index picks the matching line colour, so this switch, the Items
						// order added below and GetWeightModeIndex must all use the same BDEF1,
						// BDEF2, BDEF4, SDEF, QDEF order. Any other index keeps the BDEF1 colour.
						switch (e.Index)
						{
							case 0: col = this.PmxDraw.Option_Anchor.LineColor_BDEF1; break;
							case 1: col = this.PmxDraw.Option_Anchor.LineColor_BDEF2; break;
							case 2: col = this.PmxDraw.Option_Anchor.LineColor_BDEF4; break;
							case 3: col = this.PmxDraw.Option_Anchor.LineColor_SDEF; break;
							case 4: col = this.PmxDraw.Option_Anchor.LineColor_QDEF; break;
						}
						ListDrawItem.ColBox(text, e, col);
					}
					catch (Exception) { }
				};
			// Without OwnerDrawFixed the DrawItem handler above is never raised.
			this.cmbWeightMode.DrawMode = DrawMode.OwnerDrawFixed;
			#endregion

			// This order defines the index contract used by the DrawItem switch and
			// GetWeightModeIndex.
			this.cmbWeightMode.Items.AddRange(new string[] { "BDEF1", "BDEF2", "BDEF4", "SDEF", "QDEF" });

			//-----------------------

			// カラーボタンイベント
			this.SetEvent_Color();

			// テキストボックスイベント
			this.InitializeTextEvent();
			// メニューイベント
			this.InitializeMenuEvent();
			// アンカーとコンテキストのイベント
			this.InitializeCMenuEvent();
			// 重みセットコンボボックスイベント
			this.InitializeWeightSetEvent();
			this.InitializeVSButtonEvent();

			//----------------------
			// PMXフォームのアンカー選択時
			view.PmxDraw.AnchorSelected += (object sender, PMXDraw.AnchorSelectedEventArgs e) =>
				{
					try
					{
						if (this.PmxDraw == null || this.Pmx.Skeleton == null)
							return;

						// Only anchors already placed in the tree can be selected. An anchor index
						// that is unknown since the last UpdateAnchorList is ignored.
						if (this.m_acToNodeTable.ContainsKey(e.Anchor))
						{
							// Cleared just while the selection is pushed from the 3D view, so code
							// reading the flag can avoid echoing the choice back. The finally
							// block restores it even after the early return or an exception.
							this.m_anchorToViewSelect = false;
							this.tvBoneAnchor.SelectedNode = this.m_acToNodeTable[e.Anchor];
						}
					}
					catch (Exception)
					{
					}
					finally
					{
						this.m_anchorToViewSelect = true;
					}
				};
			// PMXフォームで選択オブジェクトが変更されたとき
			view.PmxDraw.SelectedChanged += (object sender, PMXDraw.SelectedChangedEventArgs e) =>
				{
					try
					{
						// Reacts only when a bone is selected and no anchor is, so an anchor
						// selection in the view is not overridden by its bone.
						if (this.PmxDraw == null || this.Pmx.Skeleton == null)
							return;

						// ボーン選択で、かつアンカー選択がない場合
						if (e.SelectObject == PMXDraw.SelectObjectType.Bone &&
							view.PmxDraw.GetSelectedAnchorIndices(true).Length <= 0)
						{
							// int変換
							int b = view.PmxDraw.GetSelectedIndex(PMXDraw.SelectObjectType.Bone);
							// 参照ハッシュに含まれるなら
							if (this.m_boneToNodeTable.ContainsKey(b))
							{
								// ノードリストに加える
								TreeNode node = this.m_boneToNodeTable[b];
								// Skips the assignment when the node is already selected, avoiding
								// a redundant selection change.
								if (tvBoneAnchor.SelectedNode != node)
								{
									this.tvBoneAnchor.SelectedNode = node;
								}
							}
						}
					}
					catch (Exception)
					{
					}
				};
		}

		/// <summary>
		/// PMXモデルが初期化された
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Event_InitializedModel(object sender, PMXDraw.PmxEventArgs e)
		{
			try
			{
				// Pmx dereferences PmxDraw without a check, so PmxDraw must be tested first; the
				// || short-circuit keeps that order safe.
				if (this.PmxDraw == null || this.Pmx == null || this.Pmx.Skeleton == null)
					return;

				// 表示されているなら
				if (this.Visible) {
					// A visible form refreshes at once. A hidden one only sets m_editFlag, which
					// Event_Activated consumes to rebuild the list and bone box later.
					this.RefferParameter();

					this.UpdateAnchorList();
					this.UpdateBoneBox();
				}
				else
				{
					// 更新フラグON
					this.m_editFlag = true;
				}

				// Only a freshly opened model forgets the skeleton file path. Re-initialisations
				// of the same model keep it.
				if (e.FirstOpen)
				{
					//
					// m_pskPath
					//
					this.m_pskPath = "";
				}
			}
			catch (Exception) { }
		}

		/// <summary>
		/// 更新時
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Event_UpdatedModel(object sender, PMXDraw.UpdatedEventArgs e)
		{
			try
			{
				if (this.PmxDraw == null || this.Pmx == null || this.Pmx.Skeleton == null)
					return;

				// Updates arriving while the form is hidden are not recorded here.
				if (this.Visible == false) return;

				// ボーン追加
				if (e.Bone)
				{
					this.m_editFlag = true;
				}
			}
			catch (Exception) { }
		}
		#endregion

		#region 更新関係
		/// <summary>
		/// 指定ボーン変換ボックスの更新
		/// </summary>
		private void UpdateBoneBox()
		{
			if (this.PmxDraw == null || this.Pmx == null)
				return;

			// Remembers the selected bone so that the rebuilt list can restore it. Items read
			// "index : name", e.g. "0 : センター" for bone 0.
			int ix = this.cmbBone.SelectedIndex;

			string[] text = new string[this.Pmx.BoneList.Count];

			for (int i = 0; i < this.Pmx.BoneList.Count; i++)
			{
				text[i] = i.ToString() + " : " + this.Pmx.BoneList[i].Name;
			}

			this.cmbBone.Items.Clear();
			this.cmbBone.Items.AddRange(text);

			// The old index is restored only if it still fits the new bone count. After bones are
			// removed so that it falls outside, the combo is left with no selection.
			if (CP.InRange(0, this.cmbBone.Items.Count - 1, ix))
			{
				try
				{
					// Raised around the programmatic selection so that handlers checking
					// m_initFlag treat it as a refresh rather than a user choice.
					this.m_initFlag = true;
					this.cmbBone.SelectedIndex = ix;
				}
				finally 
				{
					this.m_initFlag = false;
				}
			}
		}

		/// <summary>
		/// アンカーのイメージを更新
		/// </summary>
		/// <param name="ax"></param>
		private void UpdateAnchorNodeImage(int ax = -1)
		{
			// Does nothing unless the colour-icon menu item is checked. ax = -1 asks for a full
			// rebuild of all per-anchor icons.
			if (this.PmxDraw == null || this.Pmx.Skeleton == null)
				return;

			if (MenuItem_ColorIcon.Checked == false)
				return;

			Func<Color, Bitmap> func = (Color col) =>
				{
					Bitmap b = new Bitmap(16, 16);
					NodeSelector.FillNodeImag(b, col);
					return b;
				};

			List<PmxEditor.Anchor> list = this.Pmx.Skeleton.AnchorManager.AnchorList;
			// A full rebuild also happens whenever the number of icons after m_acImageIndex
			// differs from the anchor count. For example, with 3 icons and 4 anchors, all 4 are
			// regenerated even if only one index was asked for.
			if (this.m_imagList.Images.Count - this.m_acImageIndex != list.Count ||
				ax == -1)
			{
				// Removes from the end down to m_acImageIndex, so node images and the shared
				// anchor icon before it survive. Each removed Bitmap is disposed first.
				for (int i = this.m_imagList.Images.Count - 1; i >= this.m_acImageIndex; i--)
				{
					this.m_imagList.Images[i].Dispose();
					this.m_imagList.Images.RemoveAt(i);
				}

				for (int i = 0; i < list.Count; i++)
				{
					this.m_imagList.Images.Add(func(list[i].Color.ToColor()));
				}

				return;
			}

			// Single-anchor path: the icon for anchor ax lives at m_acImageIndex + ax and is
			// replaced only when both that image slot and the anchor index exist.
			int ix = this.m_acImageIndex + ax;
			if (CP.InRange(0, this.m_imagList.Images.Count - 1, ix) &&
				CP.InRange(list, ax))
			{
				this.m_imagList.Images[ix].Dispose();
				this.m_imagList.Images[ix] = func(list[ax].Color.ToColor());
			}
		}

		/// <summary>
		/// パラメータを反映する
		/// </summary>
		public void RefferParameter()
		{
			if (this.PmxDraw == null)
				return;

			try
			{
				// With no skeleton, the tree and its root and null nodes are dropped. Anchor
				// drawing and selection in the 3D view are turned off, and all editing and saving
				// controls are disabled.
				if (this.Pmx.Skeleton == null)
				{
					//
					// tvBoneAnchor
					//
					this.tvBoneAnchor.Nodes.Clear();
					//
					// m_rootNode
					//
					this.m_rootNode = null;
					//
					// m_nullNode
					//
					this.m_nullNode = null;
					//
					// PmxDraw.Option_Anchor
					//
					this.PmxDraw.Option_Anchor.Enable = false;
					//
					// PmxDraw.EnableSelect_Anchor
					//
					this.PmxDraw.EnableSelect_Anchor = false;
					//
					// pnlBase
					//
					this.pnlBase.Enabled = false;
					//
					// toolStrip1
					//
					this.toolStrip1.Enabled = false;
					//
					// MenuItem_Edit
					//
					this.MenuItem_Edit.Enabled = false;
					//
					// MenuItem_View
					//
					this.MenuItem_View.Enabled = false;
					//
					// MenuItem_SaveSkeleton
					//
					this.MenuItem_SaveSkeleton.Enabled = false;
					//
					// MenuItem_SaveSkeletonAll
					//
					this.MenuItem_SaveSkeletonAll.Enabled = false;
				}
				else
				{
					// The toggle buttons are set from the draw options under m_initFlag, so their
					// CheckedChanged handlers do not write the same values back and redraw.
					this.m_initFlag = true;
					//
					// tbAnchorVisible
					//
					this.tbAnchorVisible.Checked = this.PmxDraw.Option_Anchor.Enable;
					//
					// tbAnchorSelect
					//
					this.tbAnchorSelect.Checked = this.PmxDraw.EnableSelect_Anchor;
					//
					// pnlBase
					//
					this.pnlBase.Enabled = true;
					//
					// toolStrip1
					//
					this.toolStrip1.Enabled = true;
					//
					// MenuItem_Edit
					//
					this.MenuItem_Edit.Enabled = true;
					//
					// MenuItem_View
					//
					this.MenuItem_View.Enabled = true;
					//
					// MenuItem_SaveSkeleton
					//
					this.MenuItem_SaveSkeleton.Enabled = true;
					//
					// MenuItem_SaveSkeletonAll
					//
					this.MenuItem_SaveSkeletonAll.Enabled = true;
				}
			}
			finally
			{
				// Cleared in every case, including the no-skeleton branch that never raised it.
				this.m_initFlag = false;
			}
		}
		#endregion

		#region カラーイベント
		/// <summary>
		/// Creates the colour dialog once and reuses it. Clicking the colour swatch opens it
		/// through Event_pictColor_Clicked.
		/// </summary>
		private void SetEvent_Color()
		{
			//
			// ColorDlg
			//
			this.ColorDlg = new ColorDialog();
			//
			// pictColor
			//
			this.pictColor.Click += this.Event_pictColor_Clicked;

		}
		#endregion

		#region Undo関係のイベント
		/// <summary>
		/// アンドゥイベントをセットする
		/// </summary>
		public void InitializeUndoEvent()
		{
			try
			{
				// Each handler is removed before being added, so calling this method again does
				// not register it twice.
				this.UndoManager.UndoChanged -= this.Event_UndoChanged;
			}
			catch { }
			this.UndoManager.UndoChanged += this.Event_UndoChanged;
			try
			{
				this.UndoManager.RedoChanged -= this.Event_RedoChanged;
			}
			catch { }
			this.UndoManager.RedoChanged += this.Event_RedoChanged;
			//--
			this.UndoManager.UndoProc += (object sender, PmxEditor.LegacyUndoEventArgs e) =>
				{
					// Undo passes the buffer being undone and redo the buffer being redone to the
					// same UndoProc. UndoProc only refreshes this form's display for the restored
					// state.
					this.UndoProc(e.Undo);
				};
			this.UndoManager.RedoProc += (object sender, PmxEditor.LegacyUndoEventArgs e) =>
				{
					this.UndoProc(e.Redo);
				};
			//--
			this.Event_UndoChanged(this, EventArgs.Empty);
			// Invoked once by hand so that the Undo and Redo menu items match the current stack
			// counts immediately.
			this.Event_RedoChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Undoのイベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Event_UndoChanged(object sender, EventArgs e)
		{
			// Enabled only while there is at least one step to undo.
			this.MenuItem_Undo.Enabled = (UndoManager.UndoCount > 0);
		}

		/// <summary>
		/// Redoのイベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Event_RedoChanged(object sender, EventArgs e)
		{
			this.MenuItem_Redo.Enabled = (UndoManager.RedoCount > 0);
		}

		/// <summary>
		/// Undo実行
		/// </summary>
		/// <param name="buf"></param>
		private void UndoProc(PmxEditor.LegacyUndoBuffer buf)
		{
			try
			{
				// Handles only display refresh per undo type. Unlisted types are ignored, and any
				// exception is swallowed so an undo never fails because of this view.
				switch (buf.Type)
				{
					#region PKSロード系
					// PKSロード
					case PmxEditor.LegacyUndoType.Load_Skeleton:
						// スケルトンが作成されているなら
						if (this.Pmx.Skeleton != null)
						{
							// ノード一覧更新
							this.UpdateAnchorList();
							//
							// PmxDraw.Option_Anchor
							//
							this.PmxDraw.Option_Anchor.Enable = true;
							//
							// PmxDraw.EnableSelect_Anchor
							//
							this.PmxDraw.EnableSelect_Anchor = true;
							// ボーン更新
							this.UpdateBoneBox();
						}
						// Runs whether or not a skeleton exists after the load is undone or
						// redone, so the controls are re-enabled or disabled to match.
						this.RefferParameter();
						break;
					// アンカーの追加
					case PmxEditor.LegacyUndoType.Create_Anchor:
						// リストも更新
						this.UpdateAnchorList();
						// 編集ボーンに関わらず選択を変更する
						if (this.m_acToNodeTable.ContainsKey(buf.Index))
						{
							// The list is rebuilt first so that buf.Index is found in the new
							// table, and the restored anchor becomes selected.
							this.tvBoneAnchor.SelectedNode = this.m_acToNodeTable[buf.Index];
						}
						break;
					#endregion
					#region アンカー値変更
					// アンカーの編集
					case PmxEditor.LegacyUndoType.Edit_Anchor:
					// アンカーの選択状態の変更
					case PmxEditor.LegacyUndoType.SelectAnchor_SelectState:
						// アンカーの編集
						PmxEditor.Anchor ac = buf.Data as PmxEditor.Anchor;
						// buf.Data is expected to be the anchor itself. Any other payload leaves
						// the view untouched.
						if (ac != null)
						{
							// コントロール類を更新
							this.SetCtrl_Anchor(ac);
							if (this.m_acToNodeTable != null)
							{
								if (this.m_acToNodeTable.ContainsKey(buf.Index))
								{
									this.UpdateAnchorNodeImage(buf.Index);
									// リストの表示も更新
									this.SetNodeName_AnchorList(this.m_acToNodeTable[buf.Index], ac, buf.Index);
								}
							}
						}
						break;
					// アンカーの移動
					case PmxEditor.LegacyUndoType.Move_Anchor:
						// アンカーの操作
						// アンカーの編集
						{
							// Move_Anchor carries either a single anchor or a four-element array:
							// the index and anchor shown in the controls, then a second index and
							// anchor whose tree label also changed.
							object[] obj = buf.Data as object[];
							if (obj == null)
							{
								ac = buf.Data as PmxEditor.Anchor;
								if (ac != null)
								{
									// コントロール類を更新
									this.SetCtrl_Anchor(ac);

									if (this.m_acToNodeTable != null)
									{
										if (this.m_acToNodeTable.ContainsKey(buf.Index))
										{
											this.UpdateAnchorNodeImage(buf.Index);
											// リストの表示も更新
											this.SetNodeName_AnchorList(this.m_acToNodeTable[buf.Index], ac, buf.Index);
										}
									}
								}
							}
							else
							{
								// Only bufAc is loaded into the edit controls. unEditAc just has
								// its tree label renamed.
								int bufIx = (int)obj[0];
								int unEditIx = (int)obj[1];
								PmxEditor.Anchor bufAc = (PmxEditor.Anchor)obj[2];
								PmxEditor.Anchor unEditAc = (PmxEditor.Anchor)obj[3];

								// コントロール類を更新
								if (bufAc != null)
								{
									this.SetCtrl_Anchor(bufAc);

									if (this.m_acToNodeTable != null)
									{
										if (this.m_acToNodeTable.ContainsKey(bufIx))
										{
											// リストの表示も更新
											this.SetNodeName_AnchorList(this.m_acToNodeTable[bufIx], bufAc, bufIx);
										}
									}
								}
								if (unEditAc != null)
								{
									if (this.m_acToNodeTable != null)
									{
										if (this.m_acToNodeTable.ContainsKey(unEditIx))
										{
											// リストの表示も更新
											this.SetNodeName_AnchorList(this.m_acToNodeTable[unEditIx], unEditAc, unEditIx);
										}
									}
								}
							}
						}
						break;
					#endregion
					#region アンカー表示/非表示
					// Deleting a selection index only needs the tree rebuilt from the current
					// anchor list.
					case PmxEditor.LegacyUndoType.SelectAnchor_SelectDeleteIndex:
						// 再参照のみ
						this.UpdateAnchorList();
						break;
					case PmxEditor.LegacyUndoType.SelectAnchor_SelectClear:
						break;
					#endregion
					// 他は無視
					default: break;
				}
			}
			catch (Exception) { }
		}
		#endregion

		#region メニューイベント
		/// <summary>
		/// スケルトンビューを更新
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MenuItem_Update_Click(object sender, EventArgs e)
		{
			try
			{
				// Full manual refresh. Controls are enabled first, then the tree and the bone box
				// are rebuilt.
				this.RefferParameter();
				this.UpdateAnchorList();
				this.UpdateBoneBox();
			}
			catch (Exception) { }
		}

		/// <summary>
		/// アンドゥ
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MenuItem_Undo_Click(object sender, EventArgs e)
		{
			try
			{
				if (this.UndoManager != null)
					this.UndoManager.Undo();
			}
			catch (Exception) { }
		}

		/// <summary>
		/// リドゥ
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MenuItem_Redo_Click(object sender, EventArgs e)
		{
			try
			{
				if (this.UndoManager != null)
					this.UndoManager.Redo();
			}
			catch (Exception) { }
		}
		#endregion

		#region フォームイベント
		// フォームクローズ
		private void Event_FormClosing(object sender, FormClosingEventArgs e)
		{
			// A user close only hides the form, so the same instance, its subscriptions and its
			// tables stay alive for the next show. Other close reasons proceed normally.
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				this.Visible = false;
			}
		}
		#endregion

		#region ドラッグアンドドロップの場面
		/// <summary>
		/// ドラッグ挿入
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Event_DragEnter(object sender, DragEventArgs e)
		{
			// Accepts only file drops; the extension is checked on drop.
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				e.Effect = DragDropEffects.Copy;
			}
			else e.Effect = DragDropEffects.None;
		}

		/// <summary>
		/// ドロップ
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Event_DragDrop(object sender, DragEventArgs e)
		{
			// Only the first dropped file is used, and only if its extension is .psk in any letter
			// case. Other files are ignored silently.
			try
			{
				//ファイル名をすべて取得
				string[] buf = (string[])e.Data.GetData(DataFormats.FileDrop, false);

				//最初の一つを取得
				string path = buf[0];

				// 拡張子が.pskなら
				if (System.IO.Path.GetExtension(path).ToLower() == ".psk")
				{
					// あれば
					if (this.Pmx.Skeleton != null && this.Pmx.Skeleton.AnchorManager.AnchorCount > 0)
					{
						// 確認
						if (MessageBox.Show("将初始化已经存在的锚点.可以吗？",
							"确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
						{
							return;
						}
					}

					//
					// UndoManager
					//
					PmxEditor.LegacyUndoBuffer ub = this.UndoManager.ConvertUndoBuffer(PmxEditor.LegacyUndoType.Load_Skeleton, 0);

					// The undo buffer is created before LoadSkeleton runs and registered only if
					// the load returns true. The stored path is updated under the same condition.
					if (LoadSkeleton(path, false))
					{
						//
						// m_pskPath
						//
						this.m_pskPath = path;

						this.UndoManager.SetUndo(ub);
					}
				}
			}
			catch (Exception) { }
		}
		#endregion

		#region フォームイベント(アクティブ化など)
		/// <summary>
		/// ビューがアクティブになった場合
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Event_Activated(object sender, EventArgs e)
		{
			try
			{
				// Skipped while controls are being set programmatically, since activation can
				// arrive in the middle of such an update.
				if (this.m_initFlag)
					return;

				if (this.Visible == false) return;

				this.RefferParameter();

				// A pending m_editFlag forces a full rebuild and is then cleared.
				if (this.m_editFlag)
				{
					this.UpdateAnchorList();
					this.UpdateBoneBox();
					//
					// m_editFlag
					//
					this.m_editFlag = false;
				}
				else if (Pmx.Skeleton != null)
				{
					bool up = false;
					// Without a pending flag, the view is rebuilt only when anchors exist but the
					// panel is disabled, or when the tree holds a different anchor count than the
					// model. For example, 4 tree entries and 5 anchors trigger a rebuild.
					if (Pmx.Skeleton.AnchorManager.AnchorList.Count > 0 &&
						this.pnlBase.Enabled == false)
					{
						up = true;
					}
					else if (this.m_acToNodeTable.Keys.Count != this.Pmx.Skeleton.AnchorManager.AnchorList.Count)
					{
						up = true;
					}
					if (up)
					{
						this.UpdateAnchorList();
						this.UpdateBoneBox();
					}
				}
			}
			catch (Exception) { }
		}

		/// <summary>
		/// 表示切り替え
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Event_VisibleChanged(object sender, EventArgs e)
		{
			try
			{
				// 非表示時は抜ける
				if (this.Visible == false) return;
				// 初期化
				this.RefferParameter();

				// Showing the form refreshes enablement and the anchor tree, but not the bone
				// combo.
				this.UpdateAnchorList();
			}
			catch (Exception) { }
		}

		/// <summary>
		/// アンカー表示切り替え
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void tbAnchorVisible_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				// Ignores the change made by RefferParameter under m_initFlag. A user click
				// updates the draw option and redraws at once.
				if (this.m_initFlag) return;
				//
				// PmxDraw.Option_Anchor
				//
				this.PmxDraw.Option_Anchor.Enable = tbAnchorVisible.Checked;
				this.PmxDraw.UpdateDraw();
			}
			catch (Exception) { }
		}

		/// <summary>
		/// アンカー選択切り替え
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void tbAnchorSelect_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if (this.m_initFlag) return;
				//
				// PmxDraw.EnableSelect_Anchor
				//
				this.PmxDraw.EnableSelect_Anchor = tbAnchorSelect.Checked;
				this.PmxDraw.UpdateDraw();
			}
			catch (Exception) { }
		}
		#endregion

		#region ノードイベント
		/// <summary>
		/// ビューにアンカー一覧を更新する
		/// </summary>
		private void UpdateAnchorList()
		{
			// Rebuilds the whole tree. Every TreeNode held in the lookup tables from earlier calls
			// becomes stale after this runs.
			if (this.PmxDraw == null || this.Pmx.Skeleton == null)
			{
				this.tvBoneAnchor.Nodes.Clear();
				return;
			}
			//
			// nodeToBoneTable
			//
			this.m_nodeToBoneTable.Clear();
			//
			// boneToNodeTable
			//
			this.m_boneToNodeTable.Clear();
			//
			// m_rootNode
			//
			this.m_rootNode = NodeSelector.CreateBoneTreeNode(this.Pmx,
				this.m_nodeToBoneTable, this.m_boneToNodeTable);
			// The bone tree from NodeSelector fills m_nodeToBoneTable and m_boneToNodeTable. Each
			// top-level bone node gets the bone context menu.
			this.tvBoneAnchor.Nodes.Clear();
			this.tvBoneAnchor.Nodes.Add(this.m_rootNode);
			foreach (TreeNode b in this.m_rootNode.Nodes)
			{
				b.ContextMenuStrip = this.cmBone;
			}

			// Icons are regenerated before anchor nodes are named, so each node's image index
			// points at an existing icon.
			bool img = MenuItem_ColorIcon.Checked;

			if (img)
			{
				this.UpdateAnchorNodeImage(-1);
			}

			// nullノード
			this.m_nullNode = new TreeNode("[未参照]");
			// Image 0 marks the holder for anchors that cannot be placed. It is added to the tree
			// only if it ends up with children.
			this.m_nullNode.SelectedImageIndex = this.m_nullNode.ImageIndex = 0;

			if (this.Pmx.Skeleton != null)
			{
				List<PmxEditor.Anchor> acs = this.Pmx.Skeleton.AnchorManager.AnchorList;

				//--------------------------------
				// ボーンを経由しないビューアンカーの編集
				#region コード
				//
				// m_nodeToAnchorTable
				//
				this.m_nodeToAnchorTable.Clear();
				this.m_acToNodeTable.Clear();
				// BeginUpdate and EndUpdate avoid repainting the tree once per added anchor.
				this.tvBoneAnchor.BeginUpdate();
				for (int i = 0; i < acs.Count; i++)
				{
					PmxEditor.Anchor ac = acs[i];
					TreeNode n = new TreeNode(ac.Name);
					n.Checked = ac.Enable;
					SetNodeName_AnchorList(n, ac, i);
					n.ContextMenuStrip = this.cmAnchorNode;

					// Placement rule. An anchor goes under the root child at index ac.Bone when
					// that index is valid both as a bone and as a child of the root. Otherwise, a
					// child anchor goes under its parent's node. All others go under the null
					// node.
					int b = ac.Bone;
					// 変換ボーンがあり、
					// 参照可能なルートノードまでも達しているなら
					if (CP.InRange(this.Pmx.BoneList, b) &&
						CP.InRange(0, this.m_rootNode.Nodes.Count - 1, b))
					{
						this.m_rootNode.Nodes[b].Nodes.Add(n);
					}
					// もし変換ボーンが無ければ
					else
					{
						// インデックスを参照し、ビューアンカーならば
						if (this.Pmx.Skeleton.AnchorManager.IsChildAnchor(i) &&
							this.m_acToNodeTable.ContainsKey(ac.ParentAnchor))
						{
							// 親のビューアンカーに降らせる
							this.m_acToNodeTable[ac.ParentAnchor].Nodes.Add(n);
						}
						else
						{
							// どこにも降ることが出来なければnullノードに振る
							this.m_nullNode.Nodes.Add(n);
						}
					}
					//----------------
					// tableに記録
					this.m_nodeToAnchorTable.Add(n, i);
					// The table is filled in list order, so a child anchor can be parented only to
					// an anchor with a lower index. A parent that appears later sends the child to
					// the null node.
					this.m_acToNodeTable.Add(i, n);
				}
				this.tvBoneAnchor.EndUpdate();
				#endregion
			}

			// null追加
			if (this.m_nullNode.Nodes.Count > 0)
			{
				this.tvBoneAnchor.Nodes.Add(this.m_nullNode);
			}

			// Everything is expanded so that nested anchors are visible after each rebuild.
			this.tvBoneAnchor.ExpandAll();
		}

		/// <summary>
		/// ノードの名前をセットする
		/// </summary>
		/// <param name="node"></param>
		/// <param name="ac"></param>
		/// <param name="index"></param>
		private void SetNodeName_AnchorList(TreeNode node, PmxEditor.Anchor ac, int index)
		{
			// ウェイト設定
			string w = "";
			// Short tags for the deform type. An unlisted type leaves the tag empty.
			switch (ac.WeightMode)
			{
				case PmxVertex.DeformType.BDEF1: w = "B1"; break;
				case PmxVertex.DeformType.BDEF2: w = "B2"; break;
				case PmxVertex.DeformType.BDEF4: w = "B4"; break;
				case PmxVertex.DeformType.SDEF: w = "SD"; break;
				case PmxVertex.DeformType.QDEF: w = "QD"; break;
			}

			// 誘導線チェック
			string guide = "";
			switch (ac.GuideType)
			{
				case PmxEditor.AnchorGuideType.None: guide = "无"; break;
				case PmxEditor.AnchorGuideType.Wheel: guide = "轮轴"; break;
				case PmxEditor.AnchorGuideType.Distance: guide = "距離"; break;
			}

			// ビューアンカーチェック
			string isVA = "";
			// [C] for a child anchor takes precedence over [M] for a mirror anchor; an anchor that
			// is both shows only [C].
			if (this.Pmx.Skeleton.AnchorManager.IsChildAnchor(index))
			{
				isVA = "[C] ";
			}
			else if (ac.IsMirror)
			{
				isVA = "[M] ";
			}

			// The label is prefix, name, bracketed weight tag, guide and the disabled-weight note.
			// For example, a child anchor "Arm" with BDEF2, no guide and weight enabled reads "[C]
			// Arm [B2] 无 ".
			string eng = "";
			if (!ac.EnableWeight)
			{
				eng = "(权重无效)";
			}

			//
			// Text
			//
			node.Text = string.Format("{4}{0} [{1}] {2} {3}", ac.Name, w, guide, eng, isVA);
			bool img = MenuItem_ColorIcon.Checked;
			if (img)
			{
				// With colour icons, anchor i uses m_acImageIndex + i. Otherwise every anchor
				// shares the single icon at m_acImageIndex - 1 created in Initialize.
				node.SelectedImageIndex = node.ImageIndex = m_acImageIndex + index;
			}
			else
			{
				node.SelectedImageIndex = node.ImageIndex = m_acImageIndex - 1;
			}
		}

		/// <summary>
		/// ウェイト変形のインデックスを変形方式から取得
		/// </summary>
		/// <param name="dt"></param>
		/// <returns></returns>
		private static int GetWeightModeIndex(PmxVertex.DeformType dt)
		{
			// Returns -1 for any type outside the five listed. Assigning that to SelectedIndex
			// clears the combo selection.
			int wx = -1;
			switch (dt)
			{
				case PmxVertex.DeformType.BDEF1: wx = 0; break;
				case PmxVertex.DeformType.BDEF2: wx = 1; break;
				case PmxVertex.DeformType.BDEF4: wx = 2; break;
				case PmxVertex.DeformType.SDEF: wx = 3; break;
				case PmxVertex.DeformType.QDEF: wx = 4; break;
			}
			return wx;
		}

		/// <summary>
		/// 選択ノードのアンカーを参照する
		/// </summary>
		/// <param name="ix"></param>
		/// <returns></returns>
		private PmxEditor.Anchor GetNodeSelectedAnchor(out int ix)
		{
			// ix is -1 whenever null is returned, including when a bone node or the null node is
			// selected, since those are not keys of m_nodeToAnchorTable.
			ix = -1;
			if (this.PmxDraw == null || this.Pmx.Skeleton == null)
				return null;

			TreeNode node = this.tvBoneAnchor.SelectedNode;
			if (node != null && this.m_nodeToAnchorTable.ContainsKey(node))
			{
				ix = this.m_nodeToAnchorTable[node];
				return this.Pmx.Skeleton.AnchorManager.AnchorList[this.m_nodeToAnchorTable[node]];
			}
			return null;
		}

		/// <summary>
		/// アンカーコントロール類のセット
		/// </summary>
		/// <param name="ac"></param>
		private void SetCtrl_Anchor(PmxEditor.Anchor ac)
		{
			try
			{
				if (this.PmxDraw == null || this.Pmx.Skeleton == null)
					return;

				// Raised for the whole fill so that handlers checking m_initFlag treat the control
				// changes as display only. The finally block clears it even on an early exception.
				this.m_initFlag = true;

				//
				// chkEditFix
				//
				this.chkEditFix.Checked = ac.EditFix;
				//
				// pictColor
				//
				this.pictColor.BackColor = ac.Color.ToColor();

				// ミラーアンカー
				string mText = "-";
				// The arrow shows direction: "←" when this anchor is the mirror of the other, and
				// "→" when the other mirrors this one. "-" means there is no pair.
				int ix;
				PmxEditor.Anchor mirAc = this.Pmx.Skeleton.AnchorManager.GetMirrorAnchor(ac, out ix);
				if (mirAc != null)
				{
					mText = (ac.IsMirror) ? "← " + mirAc.Name : "→ " + mirAc.Name;
				}
				this.lblMirrorAnchor.Text = mText;
				//
				// grpVertex				
				//
				if (ac.EditFix || ac.IsMirror)
				{
					// Fixed anchors and mirror anchors cannot have their vertices edited here.
					this.grpVertex.Enabled = false;
				}
				else
				{
					this.grpVertex.Enabled = true;
				}

				#region ビューアンカーに対する制限
				// ビューアンカーに対しての制限
				bool isPa = (!this.Pmx.Skeleton.AnchorManager.IsChildAnchor(ac));

				// ビューアンカーではないなら
				this.lblBone.Enabled = isPa;
				// Child anchors cannot set bone, weight mode, weight guide or masks. Those
				// controls are enabled only for anchors that are not children.
				this.cmbBone.Enabled = isPa;
				this.btnSetBone.Enabled = isPa;
				this.lblWeightMode.Enabled = isPa;
				this.cmbWeightMode.Enabled = isPa;
				this.lblWeightGuide.Enabled = isPa;
				this.cmbWeightGuide.Enabled = isPa;
				this.grpMask.Enabled = isPa;
				#endregion

				//
				// textAnchorName
				//
				this.txtAnchorName.Text = ac.Name;

				// タイプ名
				bool ve = false;
				// ve marks a Box shape. rv and r come from IRAnchor's FixR and R, and stay false
				// and 0 for other anchors.
				bool rv = false;
				float r = 0f;

				string type = "-";
				switch (ac.Shape)
				{
					case PmxEditor.AnchorShape.Box: type = "箱"; ve = true; break;
					case PmxEditor.AnchorShape.Sphere: type = "球"; break;
					case PmxEditor.AnchorShape.Cylinder: type = "圆柱"; break;
					case PmxEditor.AnchorShape.Rigidbody: type = "胶囊型刚体"; break;
				}
				// 球体
				if (ac is PmxEditor.IRAnchor)
				{
					rv = ((PmxEditor.IRAnchor)ac).FixR;
					r = ((PmxEditor.IRAnchor)ac).R;
				}

				//
				// lblAnchorType
				//
				this.lblAnchorType.Text = type;


				// コンボボックスのボーン表示
				if (CP.InRange(0, this.cmbBone.Items.Count - 1, ac.Bone))
				{
					// A bone index outside the combo's items shows no bone rather than throwing.
					this.cmbBone.SelectedIndex = ac.Bone;
				}
				else
				{
					this.cmbBone.SelectedIndex = -1;
				}

				//
				// checkEnableWeight
				//
				this.chkEnableWeight.Checked = ac.EnableWeight;

				// ウェイト変形
				this.cmbWeightMode.SelectedIndex = GetWeightModeIndex(ac.WeightMode);
				// 誘導線
				this.cmbWeightGuide.SelectedIndex = (int)ac.GuideType;

				// 編集アンカー数のセット
				int nVer = ac.Position.Length - ((rv) ? 1 : 0);

				// With FixR the last position is excluded from the vertex list. For example, 3
				// positions with FixR list "1" and "2". No vertex is selected, so the coordinate
				// boxes show "-".
				this.cmbVertexIndex.Items.Clear();
				for (int i = 0; i < nVer; i++)
				{
					this.cmbVertexIndex.Items.Add((i + 1).ToString());
				}
				this.cmbVertexIndex.SelectedIndex = -1;
				//
				// txtVertex_PosX
				//
				this.txtVertex_PosX.Text = "-";
				this.txtVertex_PosY.Text = "-";
				this.txtVertex_PosZ.Text = "-";

				//
				// chkFixR
				//
				this.chkFixR.Enabled = (ve) ? false : true;
				// The radius box is editable only for a non-Box anchor with FixR. chkFixR is
				// checked only when the shape is not Box and FixR is false.
				this.lblVertex_R.Enabled = !ve && rv;
				this.txtVertex_R.Enabled = !ve && rv;
				this.chkFixR.Checked = !ve && !rv;
				this.txtVertex_R.Text = r.ToString();

				// Buttons S3 to S6 are available only for Box anchors, and S2 only when FixR is
				// false.
				this.btnVertex_S3.Enabled = ve;
				this.btnVertex_S4.Enabled = ve;
				this.btnVertex_S5.Enabled = ve;
				this.btnVertex_S6.Enabled = ve;
				this.btnVertex_S2.Enabled = (!rv);

				// マスク
				this.txtMaskMaterial.Text = (ac.MaskMaterialList.Count <= 0) ?
					"" : PmxEditor.CE.NumToSeparateText(ac.MaskMaterialList);
				// Each mask or exclusion list is shown as text from CE.NumToSeparateText. An empty
				// list shows an empty box.
				this.txtMaskVertex.Text = (ac.MaskVertexList.Count <= 0) ?
					"" : PmxEditor.CE.NumToSeparateText(ac.MaskVertexList);
				// 除外
				this.txtExceptMaterial.Text = (ac.ExceptMaterialList.Count <= 0) ?
					"" : PmxEditor.CE.NumToSeparateText(ac.ExceptMaterialList);
				this.txtExceptVertex.Text = (ac.ExceptVertexList.Count <= 0) ?
					"" : PmxEditor.CE.NumToSeparateText(ac.ExceptVertexList);
			}
			finally
			{
				// Cleared even if filling failed partway, so later user edits are not ignored.
				this.m_initFlag = false;
			}
		}
		#endregion
	}
}
