/*
 * Restricts which vertices a PMXDraw view shows: the user picks one of five modes (all, a vertex
 * index range, checked materials, checked bones or checked morphs), and ChangeValueProc turns that
 * choice into a vertex index list for SetMaskingVertexIndex, keeping the earlier vertex selection
 * only where it lies inside the new mask. The ItemCheck handlers keep m_checkedMaterial,
 * m_checkedBone and m_checkedMorph in step with the lists, and these lists feed the filtering and
 * the edit commands. Clearing m_eventFlag lets batch updates change many controls without
 * re-filtering each time. Initialize must run before model events arrive, and SaveState and
 * LoadState carry choices across reloads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PmxLib;
using PmxEditor;
using PEPlugin.View;

namespace PmxViewForm
{
	/// <summary>
	/// Implements both plugin connector interfaces explicitly, so plugin code reads and writes the
	/// same controls and state the user changes. A user close only hides the form, so one instance
	/// lives across show and hide cycles.
	/// </summary>
	internal class PmxViewSelector : Form, IPEPartsSelectConnector, IPEBaseWindowConnector
	{
		#region フィールド

		// 表示モード(メモリ用)
		public enum VertexShowType
		{
			/// <summary>
			/// The plugin SelectObject property converts to and from PartsSelectObject by numeric
			/// cast, so the order of these members fixes that mapping.
			/// </summary>
			All,		// 全て
			Manual,		// 手動
			Material,	// 材料
			Bone,
			Morph,
		}

		// モデルファイルのPMXデータ
		private PMXDraw m_pmxDraw;
		// イベントの動作だけを抑止
		private bool m_eventFlag = true;
		// 初期化処理中だけ
		private bool m_initFlag;
		// 材質編集を有効にする
		private bool m_enableMaterial = true;
		// アンドゥ管理
		private LegacyUndoManager m_undoManager;

		// 選択面の材質番号
		private List<int> m_checkedMaterial = new List<int>();
		// 選択ボーン番号
		private List<int> m_checkedBone = new List<int>();		private List<int> m_checkedMorph = new List<int>();
		// 関連頂点インデックスリスト
		private List<int>[] m_boneVertexLists;
		// 影響度0.5以下を含めるかどうか
		private bool m_containaWeak;

		#endregion

		// 材質が変更されているかもしれない場合のイベント通知
		public event EventHandler MaterialChanged;

		#region プロパティ

		// 影響度0.5以下を含めるかどうか
		public bool ContainaWeak
		{
			get { return m_containaWeak; }
			set
			{
				// Only stores the flag and mirrors it to the menu check; the bone vertex lists
				// keep their old contents until CreateBoneVertexLists runs again.
				if (m_containaWeak == value) return;
				m_containaWeak = value;
				MenuItem_Bone_ContainWeak.Checked = m_containaWeak;
			}
		}
		// 表示状態
		public VertexShowType ShowState
		{
			get
			{
				// Falls back to All when no mode radio button is checked.
				VertexShowType type = VertexShowType.All;
				if (rdSelect_All.Checked)		type = VertexShowType.All;
				else if (rdSelect_Manual.Checked)	type = VertexShowType.Manual;
				else if (rdSelect_Material.Checked)	type = VertexShowType.Material;
				else if (rdSelect_Bone.Checked)		type = VertexShowType.Bone;
				else if (rdSelect_VertexMorph.Checked) type = VertexShowType.Morph;
				return type;
			}
			set
			{
				VertexShowType type = value;
				// Checking a radio button raises its CheckedChanged handler, which updates control
				// enabling and re-filters unless m_eventFlag is cleared.
				switch (type)
				{
					case VertexShowType.All:
						rdSelect_All.Checked = true;
						break;
					case VertexShowType.Manual:
						rdSelect_Manual.Checked = true;
						break;
					case VertexShowType.Material:
						rdSelect_Material.Checked = true;
						break;
					case VertexShowType.Bone:
						rdSelect_Bone.Checked = true;
						break;
					case VertexShowType.Morph:
						rdSelect_VertexMorph.Checked = true;
						break;
				}
			}
		}
		/// <summary>
		/// Sets the mode and its parameters in one step with events suppressed, then re-filters
		/// once when update is true. For Manual, check holds begin and end; for the list modes it
		/// holds item indices to check, and every other item is unchecked first. Example: type Bone
		/// with check {2, 5} unchecks all bones, then checks 2 and 5.
		/// </summary>
		public void SetShowState(VertexShowType type, int[] check, bool update = true)
		{
			try
			{
				m_eventFlag = false;
				// A null check array gives a count of 0, so list modes end with nothing checked;
				// Manual then throws inside its own try and keeps the old range text.
				int checkCount = (check != null) ? check.Length : 0;
				switch (type)
				{
					case VertexShowType.All:
						rdSelect_All.Checked = true;
						break;
					case VertexShowType.Manual:
						rdSelect_Manual.Checked = true;
						try
						{
							txtIndexBegin.Text = check[0].ToString();
							txtIndexEnd.Text = check[1].ToString();
						}
						catch { }
						break;
					case VertexShowType.Material:
						rdSelect_Material.Checked = true;
						try
						{
							int materialCount = clMaterial.Items.Count;
							for (int i = 0; i < materialCount; i++)
								clMaterial.SetItemChecked(i, false);
							// Only the first materialCount entries are used; an entry that is
							// itself out of range throws, the catch ends the loop and later
							// entries are skipped.
							checkCount = Math.Min(checkCount, materialCount);
							for (int i = 0; i < checkCount; i++)
								clMaterial.SetItemChecked(check[i], true);
						}
						catch { }
						break;
					case VertexShowType.Bone:
						rdSelect_Bone.Checked = true;
						try
						{
							int boneCount = clBone.Items.Count;
							for (int i = 0; i < boneCount; i++)
								clBone.SetItemChecked(i, false);
							checkCount = Math.Min(checkCount, boneCount);
							for (int i = 0; i < checkCount; i++)
								clBone.SetItemChecked(check[i], true);
						}
						catch { }
						break;
					case VertexShowType.Morph:
						rdSelect_VertexMorph.Checked = true;
						try
						{
							int morphCount = clMorph.Items.Count;
							for (int i = 0; i < morphCount; i++)
								clMorph.SetItemChecked(i, false);
							checkCount = Math.Min(checkCount, morphCount);
							for (int i = 0; i < checkCount; i++)
								clMorph.SetItemChecked(check[i], true);
						}
						catch { }
						break;
				}
			}
			finally
			{
				// Restored in finally so that an exception in a branch cannot leave change events
				// suppressed.
				m_eventFlag = true;
				if (update)
					ChangeValueProc();
			}
		}
		/// <summary>
		/// 表示状態の指定内容（SetShowStateの逆: Manualは開始・終了番号、Material/Bone/Morphはチェック中の番号）
		/// </summary>
		public int[] GetShowState(VertexShowType type)
		{
			var list = new List<int>();
			switch (type)
			{
				case VertexShowType.Manual:
					int st, ed;
					// Manual returns nothing unless both range texts parse; All and any unlisted
					// mode fall through to an empty array.
					if (int.TryParse(txtIndexBegin.Text, out st) && int.TryParse(txtIndexEnd.Text, out ed))
					{
						list.Add(st);
						list.Add(ed);
					}
					break;
				case VertexShowType.Material:
					foreach (int i in clMaterial.CheckedIndices) list.Add(i);
					break;
				case VertexShowType.Bone:
					foreach (int i in clBone.CheckedIndices) list.Add(i);
					break;
				case VertexShowType.Morph:
					foreach (int i in clMorph.CheckedIndices) list.Add(i);
					break;
			}
			return list.ToArray();
		}
		// 材質操作の有効状態
		public bool EnableMaterial
		{
			get { return m_enableMaterial; }
			set
			{
				try
				{
					// Only the undo and redo menu items are toggled here; the material context
					// menu reads EnableMaterial each time it opens to turn off its editing
					// entries.
					m_enableMaterial = value;
					if (m_enableMaterial)
					{
						MenuItem_Undo.Enabled = true;
						MenuItem_Redo.Enabled = true;
					}
					else
					{
						MenuItem_Undo.Enabled = false;
						MenuItem_Redo.Enabled = false;
					}
				}
				catch { }
			}
		}
		// 材質分割の有効状態
		public bool EnableSelectParts
		{
			// Reflects chkSelectParts directly; setting it raises the checkbox's CheckedChanged
			// handler, which re-filters and redraws.
			get { return chkSelectParts.Checked; }
			set { chkSelectParts.Checked = value; }
		}

		#endregion

		// 変更時の動作
		public event EventHandler ValueChanged;

		#region 初期化

		// 初期化

		//------------------------------------------------------------
		// 表示状態選択フォーム
		//------------------------------------------------------------
		public PmxViewSelector()
		{
			// フォームデザイナ管理の初期化
			InitializeComponent();

			ContainaWeak = false;

			// 追加の初期化
			btnPartsAll.Click += new EventHandler(MenuItem_Matetial_CheckAll_Click);
			// The three small buttons reuse the material context menu handlers, so they behave
			// exactly like check all, reverse, and exclude the selected faces' materials.
			btnPartsRev.Click += new EventHandler(MenuItem_Matetial_CheckReverse_Click);
			btnPartsExt.Click += new EventHandler(MenuItem_SelectFaceMaterialExt_Click);
		}
		//------------------------------------------------------------
		// モデル参照の初期化
		//------------------------------------------------------------
		public void Initialize(PMXDraw pmxDraw)
		{
			m_pmxDraw = pmxDraw;
			// These subscriptions tie model reloads, model edits and face selection changes in the
			// viewer back to this form.
			pmxDraw.InitializedModel += Event_InitializedModel;
			pmxDraw.UpdatedModel += Event_UpdatedModel;
			pmxDraw.SelectedChanged += Event_SelectedFaceChanged;
			// Checking Material fires its CheckedChanged handler, whose ChangeValueProc returns at
			// once while no model is loaded.
			rdSelect_Material.Checked = true;
			SetCtrlEnable();
		}
		//------------------------------------------------------------
		// 選択変化時の動作
		//------------------------------------------------------------
		private void Event_SelectedFaceChanged(object sender, PMXDraw.SelectedChangedEventArgs e)
		{
			// Mirrors a face pick in the viewer into the material list, but only while the form is
			// visible, auto-select is on, Material mode is active and face selection is enabled.
			try
			{
				// フォーム非表示なら何もしない
				if (!Visible) return;
				// 自動選択しないなら何もしない
				if (!MenuItem_AutoSelectFaceMaterial.Checked) return;
				if (ShowState != VertexShowType.Material) return;
				if (!m_pmxDraw.EnableSelect_Face) return;

				if (e.SelectObject == PMXDraw.SelectObjectType.Face) // 面選択の場合だけ
				{
					// 選択面を取得
					int[] selectFaces = m_pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);
					// With no picked faces nothing changes. Otherwise only the first material of
					// the picked faces becomes the highlighted item; check states are left as they
					// are, so the vertex mask does not change.
					if (selectFaces.Length <= 0) return;
					// 面から材質を取得
					int[] matIndices = CE.GetMaterialIndexFromFaces(m_pmxDraw.Pmx, selectFaces);
					// 現在の選択状態を解除
					clMaterial.SelectedItems.Clear();
					// 選択する
					if (matIndices.Length > 0) clMaterial.SelectedIndex = matIndices[0];
				}
			}
			catch (Exception)
			{
			}
		}
		// 表示更新
		public void InitializeView()
		{
			// Captures the current mode and checks before the lists are rebuilt, since clearing
			// Items discards their check states; LoadState reapplies them at the end.
			SaveState();
			PmxS model = m_pmxDraw.Pmx;

			// 材質情報を設定
			int materialCount = model.MaterialList.Count;
			clMaterial.Items.Clear();
			for (int i = 0; i < materialCount; i++)
			{
				string materialName = i.ToString() + ": " + model.MaterialList[i].Name;
				clMaterial.Items.Add(materialName);
			}
			// 初期状態で全部チェック状態にする
			m_eventFlag = false;
			// Events are off while every material is checked, so the rebuild does not re-filter
			// once per item; ItemCheck still keeps m_checkedMaterial updated.
			try
			{
				for (int i = 0; i < clMaterial.Items.Count; i++)
					clMaterial.SetItemChecked(i, true);
			}
			finally
			{
				m_eventFlag = true;
			}

			// The bone vertex lists are sized by the rebuilt bone list, so they are recreated on
			// every view rebuild.
			InitializeBoneList();
			CreateBoneVertexLists();

			// 表情情報を設定
			int morphCount = model.MorphList.Count;
			clMorph.Items.Clear();
			for (int i = 0; i < morphCount; i++)
			{
				string itemName = i.ToString() + ": " + model.MorphList[i].Name;
				clMorph.Items.Add(itemName);
			}
			
			// 状態復帰
			LoadState();
		}
		// ボーンリストを設定
		private void InitializeBoneList()
		{
			PmxS model = m_pmxDraw.Pmx;

			// ボーンリストを設定
			int boneCount = model.BoneList.Count;
			clBone.Items.Clear();
			for (int i = 0; i < boneCount; i++)
			{
				string itemName = i.ToString() + ": " + model.BoneList[i].Name;
				clBone.Items.Add(itemName);
			}
		}
		// ボーンから頂点リストを作成
		private void CreateBoneVertexLists()
		{
			// リスト枠を作る
			int boneCount = m_pmxDraw.Pmx.BoneList.Count;
			// m_boneVertexLists[b] collects the vertices bone b influences: for each of the four
			// weight slots of a vertex, a weight of at least 0.5 always records it, and a smaller
			// weight records it only when m_containaWeak is set. Example: vertex 7 weighted 0.7 to
			// bone 2 and 0.3 to bone 5 goes into bone 2's list, and into bone 5's list only when
			// weak weights are included.
			m_boneVertexLists = new List<int>[boneCount];
			for (int i = 0; i < boneCount; i++)
				m_boneVertexLists[i] = new List<int>();
			
			// 頂点リストを作る
			int vertexCount = m_pmxDraw.Pmx.VertexList.Count;
			for (int i = 0; i < vertexCount; i++)
			{
				PmxVertex vertex = m_pmxDraw.Pmx.VertexList[i];
				for (int j = 0; j < 4; j++)
				{
					int boneIndex = vertex.Weight[j].Bone;
					// Slots whose bone index is outside the bone list are ignored. A vertex can
					// enter the same list twice through two slots; GetVertexIndexList_Bone removes
					// such repeats.
					if (CP.InRange(m_pmxDraw.Pmx.BoneList, boneIndex))
					{
						// 確実に影響を受けている時は常に登録する。
						if (vertex.Weight[j].Value >= 0.5f)
						{
							m_boneVertexLists[boneIndex].Add(i);
						}
						// 弱影響下も含める場合は登録する。
						else if (m_containaWeak)
						{
							m_boneVertexLists[boneIndex].Add(i);
						}
					}
				}
			}
		}
		// モデル初期化後の動作
		private void Event_InitializedModel(object sender, PMXDraw.PmxEventArgs e)
		{
			try
			{
				m_eventFlag = false;
				// Reset false means the model itself was loaded again, so the lists are rebuilt;
				// Reset true only re-applies the current filter.
				if (!e.Reset)	// モデル再読み込み時
				{
					if (m_pmxDraw == null || m_pmxDraw.Pmx == null)
					{
						// With no model the form falls back to All and empties the material and
						// morph lists; the bone list keeps its items.
						rdSelect_All.Checked = true;
						clMaterial.Items.Clear();
						clMorph.Items.Clear();
					}
					else
						InitializeView();
				}
				else	// 面選択のリセット時
				{
					// 関連頂点状態を変更
					ChangeValueProc();
				}
			}
			catch (Exception) { }
			finally
			{
				m_eventFlag = true;
			}

		}
		// 更新時の動作
		private void Event_UpdatedModel(object sender, PMXDraw.UpdatedEventArgs e)
		{
			// 条件により再描画の必要があるかないか
			if (e.Bone || e.Weight || e.Body || e.Joint) return;
			// Edits flagged as bone, weight, body or joint changes, and vertex edits without face
			// changes, return without a rebuild; any other update rebuilds the whole view.
			if (e.Vertex && !e.Face) return;
			InitializeView();
		}
		// アンドゥ管理層を設定
		public void SetUndoManager(LegacyUndoManager manager)
		{
			m_undoManager = manager;
			try
			{
				// Removing before adding keeps the handler from being attached twice when the same
				// manager is set again; removing a handler that is not attached does nothing.
				m_undoManager.UndoChanged -= Event_UndoChanged;
			}
			catch { }
			m_undoManager.UndoChanged += Event_UndoChanged;

			try
			{
				m_undoManager.RedoChanged -= Event_RedoChanged;
			}
			catch { }
			m_undoManager.RedoChanged += Event_RedoChanged;
			// Syncs the undo and redo menu items with the new manager's counts right away instead
			// of waiting for its next change event.
			Event_UndoChanged(this, EventArgs.Empty);
			Event_RedoChanged(this, EventArgs.Empty);
		}
		// アンドゥ情報が変わった時のメニュー動作
		private void Event_UndoChanged(object sender, EventArgs e)
		{
			MenuItem_Undo.Enabled = (m_undoManager.UndoCount > 0);
		}
		// リドゥ情報が変わった時のメニュー動作
		private void Event_RedoChanged(object sender, EventArgs e)
		{
			MenuItem_Redo.Enabled = (m_undoManager.RedoCount > 0);
		}
		// UIコントロールの有効無効状態を初期化
		private void SetCtrlEnable()
		{
			// Disables everything first, then enables only the controls of the checked mode. The
			// three checked lists share one position and size, so only the list for the current
			// mode is made visible; All and Manual show the material list but leave it disabled.
			txtIndexBegin.Enabled = false;
			txtIndexEnd.Enabled = false;
			clMaterial.Enabled = false;
			clBone.Enabled = false;
			clMorph.Enabled = false;
			chkSelectParts.Enabled = false;
			btnPartsAll.Enabled = false;
			btnPartsRev.Enabled = false;
			btnPartsExt.Enabled = false;

			// 表示不可キー
			clMaterial.Visible = false;
			clBone.Visible = false;
			clMorph.Visible = false;

			// 表示キー
			if (rdSelect_All.Checked)
			{
				clMaterial.Visible = true;
			}
			else if (rdSelect_Manual.Checked)
			{
				txtIndexBegin.Enabled = true;
				txtIndexEnd.Enabled = true;
				clMaterial.Visible = true;
			}
			else if (rdSelect_Material.Checked)
			{
				clMaterial.Enabled = true;
				clMaterial.Visible = true;
				chkSelectParts.Enabled = true;
				btnPartsAll.Enabled = true;
				btnPartsRev.Enabled = true;
				btnPartsExt.Enabled = true;
			}
			else if (rdSelect_Bone.Checked)
			{
				clBone.Enabled = true;
				clBone.Visible = true;
			}
			else if (rdSelect_VertexMorph.Checked)
			{
				clMorph.Enabled = true;
				clMorph.Visible = true;
			}
		}
		// 全表示状態が変更された時
		private void rdSelect_All_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				// CheckedChanged fires both for the radio button being cleared and for the one
				// being set, so only the newly checked button acts.
				if (rdSelect_All.Checked == true)
				{
					SetCtrlEnable();
					if (m_eventFlag)
						ChangeValueProc();
				}
			}
			catch (Exception) { }
		}
		// マニュアル選択状態が変更された時
		private void rdSelect_Manual_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if (rdSelect_Manual.Checked == true)
				{
					SetCtrlEnable();
					if (m_eventFlag)
						ChangeValueProc();
				}
			}
			catch (Exception) { }
		}
		// 材料選択状態が変更された時
		private void rdSelect_Material_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if (rdSelect_Material.Checked == true)
				{
					SetCtrlEnable();
					if (m_eventFlag)
						ChangeValueProc();
				}
			}
			catch (Exception) { }
		}
		// 骨骼選択状態が変更された時
		private void rdSelect_Bone_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if (rdSelect_Bone.Checked == true)
				{
					SetCtrlEnable();
					if (m_eventFlag)
						ChangeValueProc();
				}
			}
			catch (Exception) { }
		}
		// 表情選択状態が変更された時
		private void rdSelect_VertexMorph_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if (rdSelect_VertexMorph.Checked == true)
				{
					SetCtrlEnable();
					if (m_eventFlag)
						ChangeValueProc();
				}
			}
			catch (Exception) { }
		}
		// 状態更新
		public void UpdateState()
		{
			// Unlike the radio handlers, this ignores m_eventFlag and always re-filters.
			SetCtrlEnable();
			ChangeValueProc();
		}
		// 状態が変更された時
		private void ChangeValueProc()
		{
			// Central refresh: it re-enables every material part, builds targetList for the
			// current mode, masks the viewer to it and finally raises ValueChanged. All clears the
			// mask directly by passing null; a null targetList in other modes leaves the mask
			// unchanged.
			if ((m_pmxDraw == null) || m_pmxDraw.Pmx == null) return;

			// 材質表示状態を初期化
			m_pmxDraw.PmxModel.SetAllEnableParts(true);

			// 設定する頂点インデックスリスト
			List<int> targetList = null;

			if (rdSelect_All.Checked)			// 全表示
			{
				m_pmxDraw.SetMaskingVertexIndex(null);
				m_pmxDraw.UpdateDraw();
			}
			else if (rdSelect_Manual.Checked)	// マニュアル表示
			{
				// 入力テキストの整理
				try
				{
					// int.Parse throws on empty or non-numeric text; the catch leaves targetList
					// null, so the existing mask stays in place.
					int beginIndex = int.Parse(txtIndexBegin.Text);
					int endIndex = int.Parse(txtIndexEnd.Text);
					// Example: begin 10 and end 3 are swapped to 3..10; with 100 vertices an end
					// of 500 is clamped to 99 and a begin of -4 to 0. If the clamped begin still
					// exceeds the end, the list stays empty.
					if (beginIndex > endIndex)
					{
						int swapValue = beginIndex;
						beginIndex = endIndex;
						endIndex = swapValue;
					}
					beginIndex = Math.Max(0, beginIndex);
					endIndex = Math.Min(m_pmxDraw.Pmx.VertexList.Count - 1, endIndex);

					// 指定範囲の頂点インデックスリストを作図
					targetList = new List<int>();
					for (int i = beginIndex; i <= endIndex; i++)
						targetList.Add(i);
				}
				catch
				{
					// 失敗
					targetList = null;
				}
			}
			else if (rdSelect_Material.Checked)	// 材質表示
			{
				// 選択材質に関連する面インデックスリストを取得し
				List<int> faceList = GetFaceIndexList_Material();
				// 関連頂点インデックスリストを取得。
				targetList = CE.GetVertexIndex_Face(m_pmxDraw.Pmx.FaceList, faceList);
				// With per-part display on, all parts are hidden and only the checked materials
				// are re-enabled, so unchecked materials disappear on top of the vertex mask.
				if (chkSelectParts.Checked)
				{
					// 全材質を隠す
					m_pmxDraw.PmxModel.SetAllEnableParts(false);
					// 選択材質に関連する頂点リストに関連する材質分解表示フラグを設定する
					int count = Math.Min(m_checkedMaterial.Count, m_pmxDraw.PmxModel.EnableParts.Length);
					for (int i = 0; i < count; i++)
					{
						int materialIndex = m_checkedMaterial[i];
						m_pmxDraw.PmxModel.EnableParts[materialIndex] = true;
					}
				}
			}
			else if (rdSelect_Bone.Checked)		// 骨骼表示
			{
				// 選択骨骼に関連する頂点インデックスリストを取得。
				targetList = GetVertexIndexList_Bone();
			}
			else if (rdSelect_VertexMorph.Checked)		// 表情表示
			{
				// 選択表情に関連する頂点インデックスリストを取得。
				targetList = GetVertexIndexList_Morph();
			}

			// Vertex and face selections are read before the mask changes and written back
			// afterwards, so the new mask does not wipe the user's selection.
			if (targetList != null)
			{
				// 選択状態を先に退避
				int[] selectVertex = m_pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
				int[] selectFace = m_pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Face, true);

				int[] targets = targetList.ToArray();
				m_pmxDraw.SetMaskingVertexIndex(targets);

				// 選択状態を復帰
				if (selectVertex != null && selectVertex.Length >= 0)
				{
					// 現在の選択状態と共通部分を抽出して復帰
					int[] resultVertex = selectVertex.Intersect(targets).ToArray();
					// Keeps only selected vertices inside the new target set. Example: selected
					// {1, 4, 9} with targets {4, 5, 9} restores {4, 9}.
					m_pmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, resultVertex, true);
				}
				if (selectFace != null && selectFace.Length >= 0)
				{
					int[] resultFace = selectFace;	// SetSelectedIndices drops the faces the mask hides
					m_pmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Face, resultFace, true);
				}
				// Redraws only when a mask was applied here; the All branch has already redrawn.
				m_pmxDraw.UpdateDraw();
			}

			// 変更時の動作呼び出し
			if (ValueChanged != null)
				ValueChanged(this, EventArgs.Empty);
		}
		// 現在選択されている材質に含まれる面インデックスリストを作成
		private List<int> GetFaceIndexList_Material()
		{
			// Concatenates the face ranges of every checked material, in the order the materials
			// were checked.
			List<int> faceList = new List<int>();
			int checkCount = m_checkedMaterial.Count;
			for (int i = 0; i < checkCount; i++)
			{
				int index = m_checkedMaterial[i];

				// 材質に関連する面インデックスリストを取得
				faceList.AddRange(CE.GetFaceIndex_Material(m_pmxDraw.Pmx.MaterialList, index));
			}
			return faceList;
		}
		// 現在選択されている骨骼から頂点インデックスリストを作成
		private List<int> GetVertexIndexList_Bone()
		{
			List<int> vertexList = new List<int>();
			// The dictionary serves as a set: it remembers which vertices are already in
			// vertexList, so each vertex appears once while vertexList keeps first-seen order.
			Dictionary<int, int> addIndex = new Dictionary<int, int>();
			int checkCount = m_checkedBone.Count;
			for (int i = 0; i < checkCount; i++)
			{
				// Indices in m_checkedBone come from clBone, so they must stay within
				// m_boneVertexLists, which is rebuilt together with the bone list.
				List<int> boneLinkVertexList = m_boneVertexLists[m_checkedBone[i]];
				if (boneLinkVertexList != null)
				{
					int linkCount = boneLinkVertexList.Count;
					for (int j = 0; j < linkCount; j++)
					{
						int index = boneLinkVertexList[j];
						if (!addIndex.ContainsKey(index))
						{
							vertexList.Add(index);
							addIndex.Add(index, 0);
						}
					}
				}
			}
			return vertexList;
		}
		// 現在選択されている表情から頂点インデックスリストを作成
		private List<int> GetVertexIndexList_Morph()
		{
			List<int> vertexList = new List<int>();
			Dictionary<int, int> addIndex = new Dictionary<int, int>();
			int checkCount = m_checkedMorph.Count;
			for (int i = 0; i < checkCount; i++)
			{
				// Only vertex and UV morphs yield vertices, both through their offset Index; other
				// morph kinds contribute nothing.
				PmxMorph morph = m_pmxDraw.Pmx.MorphList[m_checkedMorph[i]];
				int Offsetlen = morph.OffsetList.Count;
				if (morph.IsVertex)
				{
					for (int j = 0; j < Offsetlen; j++)
					{
						// 頂点表情のオフセットを取得
						int index = (morph.OffsetList[j] as PmxVertexMorph).Index;
						if (!addIndex.ContainsKey(index))
						{
							vertexList.Add(index);
							addIndex.Add(index, 0);
						}
					}
				}
				else if (morph.IsUV)
				{
					for (int j = 0; j < Offsetlen; j++)
					{
						// UV表情のオフセットを取得
						int index = (morph.OffsetList[j] as PmxUVMorph).Index;
						if (!addIndex.ContainsKey(index))
						{
							vertexList.Add(index);
							addIndex.Add(index, 0);
						}
					}
				}
			}
			return vertexList;
		}

		// 指定CheckedListBoxのアイテムすべてにチェックを入れる
		private void SetAllChecked(CheckedListBox cl, bool check)
		{
			// Each SetItemChecked call raises ItemCheck, so callers clear m_eventFlag around this
			// to avoid re-filtering per item.
			int clCount = cl.Items.Count;
			for (int i = 0; i < clCount; i++)
				cl.SetItemChecked(i, check);
		}

		// 材料番号リストを取得
		public int[] GetCheckedMaterial()
		{
			// Returns new arrays, so callers cannot change the tracked check lists.
			return m_checkedMaterial.ToArray();
		}
		// 骨骼番号リストを取得
		public int[] GetCheckedBone()
		{
			return m_checkedBone.ToArray();
		}
		// 表情番号リストを取得
		public int[] GetCheckedMorph()
		{
			return m_checkedMorph.ToArray();
		}
		// 状態保存
		VertexShowType m_showType;
		/// <summary>
		/// Snapshot written by SaveState and read by LoadState; the arrays stay null until the
		/// first SaveState, and m_paraManual keeps its last value when the range texts do not
		/// parse.
		/// </summary>
		int[] m_paraManual;
		int[] m_paraMaterial;
		int[] m_paraBone;
		int[] m_paraMorph;
		public void SaveState()
		{
			// 表示状態を保存
			if (rdSelect_All.Checked) m_showType = VertexShowType.All;
			else if (rdSelect_Manual.Checked) m_showType = VertexShowType.Manual;
			else if (rdSelect_Material.Checked) m_showType = VertexShowType.Material;
			else if (rdSelect_Bone.Checked) m_showType = VertexShowType.Bone;
			else if (rdSelect_VertexMorph.Checked) m_showType = VertexShowType.Morph;

			// マニュアル範囲を保存
			try
			{
				// A parse failure is ignored so a bad range text does not stop the check states
				// from being saved.
				int[] manual = new int[2];
				manual[0] = int.Parse(txtIndexBegin.Text);
				manual[1] = int.Parse(txtIndexEnd.Text);
				m_paraManual = manual;
			}
			catch { }

			// チェック状態を保存
			int checkCount;
			List<int> checkList = new List<int>();

			// チェック状態にチェックして、保存
			Dictionary<int, int> checkTable = new Dictionary<int, int>();
			// Materials are saved inverted: m_paraMaterial lists the unchecked indices. LoadState
			// checks everything and unchecks only these, so materials added since the save come
			// back checked. Example: four materials with only 1 unchecked save {1}.
			foreach (int checkIndex in clMaterial.CheckedIndices)
				checkTable.Add(checkIndex, 0);
			int materialCount = clMaterial.Items.Count;
			for (int i = 0; i < materialCount; i++)
			{
				if (!checkTable.ContainsKey(i))
					checkList.Add(i);
			}
			m_paraMaterial = checkList.ToArray();

			checkList = new List<int>();
			// Bones and morphs are saved as their checked indices and restored onto a fully
			// unchecked list.
			checkCount = clBone.CheckedIndices.Count;
			for (int i = 0; i < checkCount; i++)
				checkList.Add(clBone.CheckedIndices[i]);
			m_paraBone = checkList.ToArray();

			checkList = new List<int>();
			checkCount = clMorph.CheckedIndices.Count;
			for (int i = 0; i < checkCount; i++)
				checkList.Add(clMorph.CheckedIndices[i]);
			m_paraMorph = checkList.ToArray();
		}
		// 状態復帰
		public void LoadState()
		{
			// Restores the snapshot with events suppressed, then re-filters once. An index that no
			// longer fits its list sets checkOk false; if m_paraManual or another saved array is
			// still null, the outer catch skips the rest of the restore.
			bool checkOk = true;
			try
			{
				m_eventFlag = false;
				// マニュアル範囲を復帰
				int checkCount = 0;
				txtIndexBegin.Text = m_paraManual[0].ToString();
				txtIndexEnd.Text = m_paraManual[1].ToString();

				// チェック状態を復帰
				SetAllChecked(clMaterial, true);
				// Entries past the list length are not tried; an entry within the count but out of
				// range throws and is caught for that item alone.
				checkCount = Math.Min(m_paraMaterial.Length, clMaterial.Items.Count);
				for (int i = 0; i < checkCount; i++)
				{
					try
					{
						clMaterial.SetItemChecked(m_paraMaterial[i], false);
					}
					catch { checkOk = false; }
				}
				SetAllChecked(clBone, false);
				checkCount = Math.Min(m_paraBone.Length, clBone.Items.Count);
				for (int i = 0; i < checkCount; i++)
				{
					try
					{
						clBone.SetItemChecked(m_paraBone[i], true);
					}
					catch { checkOk = false; }
				}
				SetAllChecked(clMorph, false);
				checkCount = Math.Min(m_paraMorph.Length, clMorph.Items.Count);
				for (int i = 0; i < checkCount; i++)
				{
					try
					{
						clMorph.SetItemChecked(m_paraMorph[i], true);
					}
					catch { checkOk = false; }
				}

				// 表示状態を復帰
				switch (m_showType)
				{
					case VertexShowType.All:
						rdSelect_All.Checked = true;
						break;
					case VertexShowType.Manual:
						rdSelect_Manual.Checked = true;
						break;
					case VertexShowType.Material:
						rdSelect_Material.Checked = true;
						break;
					case VertexShowType.Bone:
						rdSelect_Bone.Checked = true;
						break;
					case VertexShowType.Morph:
						rdSelect_VertexMorph.Checked = true;
						break;
				}
			}
			catch { }
			finally
			{
				m_eventFlag = true;
				if (checkOk)
				{
					// 状態反映
					ChangeValueProc();
				}
				else // チェック状態が崩れた(材質数が変わった)場合に初期化する
				{
					// When a saved index no longer fits, the form falls back to All with events
					// off, so the radio handler still runs SetCtrlEnable but the mask is not
					// recomputed here.
					m_eventFlag = false;
					rdSelect_All.Checked = true;
					m_eventFlag = true;
				}
			}
		}

		// フォーム閉じる時の処理
		private void PmxViewSelector_FormClosing(object sender, FormClosingEventArgs e)
		{
			// ウィンドウが閉じる時は隠す動作にする
			if (e.CloseReason == CloseReason.UserClosing)
			{
				// Cancelling the user close and hiding keeps the instance, its event subscriptions
				// and its state for the next show.
				e.Cancel = true;
				Visible = false;
			}
		}

		// チェックされている材料のインデックスリストを取得
		private void GetCheckedIndex(List<int> checkedList, CheckedListBox cl, ItemCheckEventArgs e)
		{
			// ItemCheck fires before the list applies the change, so CheckedIndices still holds
			// the old state; the pending item is added or removed by hand to give the new set.
			// Example: with {0, 2} checked, unchecking item 2 gives {0}, and checking item 3 gives
			// {0, 2, 3}.
			try
			{
				checkedList.Clear();
				int prevCount = cl.CheckedIndices.Count;
				checkedList.Capacity = prevCount;
				for (int i = 0; i < prevCount; i++)
					checkedList.Add(cl.CheckedIndices[i]);
				if (e.NewValue == CheckState.Checked)
				{
					checkedList.Add(e.Index);
				}
				else if (e.NewValue == CheckState.Unchecked)
				{
					checkedList.Remove(e.Index);
				}
			}
			catch (Exception) { }
		}
		// マテリアルリストのチェックを操作した時
		private void clMaterial_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			try
			{
				// The tracked list is updated even while events are suppressed, so batch updates
				// still leave it correct for their final ChangeValueProc.
				if (m_initFlag) return;
				GetCheckedIndex(m_checkedMaterial, clMaterial, e);
				if (m_eventFlag)
					ChangeValueProc();
			}
			catch (Exception) { }
		}
		// ボーンリストのチェックを操作した時
		private void clBone_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			try
			{
				if (m_initFlag) return;
				GetCheckedIndex(m_checkedBone, clBone, e);
				if (m_eventFlag)
					ChangeValueProc();
			}
			catch (Exception) { }
		}
		// 表情リストのチェックを操作した時
		private void clSkin_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			try
			{
				if (m_initFlag) return;
				GetCheckedIndex(m_checkedMorph, clMorph, e);
				if (m_eventFlag)
					ChangeValueProc();
			}
			catch (Exception) { }
		}
		// インデックス開始値テキストを変更した時
		private void txtIndexBegin_TextChanged(object sender, EventArgs e)
		{
			try
			{
				if (m_initFlag) return;
				if (m_eventFlag)
					ChangeValueProc();
			}
			catch (Exception) { }

		}
		// インデックス終端値テキストを変更した時
		private void txtIndexEnd_TextChanged(object sender, EventArgs e)
		{
			try
			{
				if (m_initFlag) return;
				if (m_eventFlag)
					ChangeValueProc();
			}
			catch (Exception) { }
		}

		// コンテキストメニュー表示時
		private void contextMaterial_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Menu states are recomputed each time the menu opens. Split needs exactly one checked
			// material and at least one selected vertex; face select and erase need any checked
			// material; erasing hidden parts needs per-part display and at least one unchecked
			// material.
			int selectedCount = m_pmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Vertex);
			// 材質分割メニュー
			if (m_checkedMaterial.Count == 1 && selectedCount > 0)
			{
				MenuItem_Split.Enabled = true;
			}
			else
			{
				MenuItem_Split.Enabled = false;
			}
			// 面表示メニュー
			if (m_checkedMaterial.Count > 0)
			{
				MenuItem_FaceSelect.Enabled = true;
				MenuItem_EraseParts.Enabled = true;
			}
			else
			{
				MenuItem_FaceSelect.Enabled = false;
				MenuItem_EraseParts.Enabled = false;
			}
			// 不可視除去メニュー
			MenuItem_EraseParts_UnVisible.Enabled = false;
			if (chkSelectParts.Checked && m_checkedMaterial.Count < clMaterial.Items.Count)
			{
				MenuItem_EraseParts_UnVisible.Enabled = true;
			}
			// 上下移動メニュー
			if (clMaterial.SelectedIndex >= 0)
			{
				// Up needs a selected item below the first one, Down a selected item above the
				// last one.
				if (clMaterial.SelectedIndex > 0)
				{
					MenuItem_Up.Enabled = true;
				}
				else
				{
					MenuItem_Up.Enabled = false;
				}
				if (clMaterial.SelectedIndex < clMaterial.Items.Count - 1)
				{
					MenuItem_Down.Enabled = true;
				}
				else
				{
					MenuItem_Down.Enabled = false;
				}
			}
			else
			{
				MenuItem_Up.Enabled = false;
				MenuItem_Down.Enabled = false;
			}
			// 材質操作が無効のとき
			if (EnableMaterial == false)
			{
				// Overrides the rules above so the editing entries stay off whenever material
				// editing is disabled.
				MenuItem_Split.Enabled = false;
				MenuItem_Up.Enabled = false;
				MenuItem_Down.Enabled = false;
				MenuItem_EraseParts.Enabled = false;
				MenuItem_EraseParts_UnVisible.Enabled = false;
			}
		}
		private void MenuItem_FaceSelect_Click(object sender, EventArgs e)
		{
			// Stores every face of the checked materials as the viewer's selected faces and
			// redraws.
			List<int> faceList = GetFaceIndexList_Material();
			m_pmxDraw.Option_SelectedFace.SetFaceIndex(faceList.ToArray());
			m_pmxDraw.UpdateDraw();
		}
		private void MenuItem_FaceClear_Click(object sender, EventArgs e)
		{
			m_pmxDraw.Option_SelectedFace.ClearFaceIndex();
			m_pmxDraw.UpdateDraw();
		}

		// 材質分割
		private void MenuItem_Split_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show("用新建材质分割选择范围. 可以吗？",
				"确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				SplitMaterial();
			}
		}
		private void SplitMaterial()
		{
			// Splits the selected vertices of the only checked material into a new material placed
			// right after it. The undo buffers for the material add and rename are taken before
			// the change and committed only when the split succeeds.
			int materialIndex = m_checkedMaterial[0];

			// 材質追加を操作
			LegacyUndoBuffer addUndo = m_undoManager.ConvertUndoBuffer(LegacyUndoType.MaterialAdd, 0);
			// 材質名変更を操作
			LegacyUndoBuffer nameUndo = m_undoManager.ConvertUndoBuffer(LegacyUndoType.MaterialName, 0);
			bool result = false;
			
			// 選択範囲の頂点インデックス列を取得する
			int[] selectVertex = m_pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
			// Returns before any model change when no vertex is selected.
			if (selectVertex.Length <= 0)
				return;
			
			// 材料の調整
			if (m_pmxDraw.Pmx.BoneList.Count > 0)
			{
				// Called with Insert at materialIndex + 1 before the split itself, and only when
				// the model has bones.
				MaterialIndexAdjust.AutoAdjustMaterialIndex(m_pmxDraw.Pmx, MaterialEditType.Insert, (materialIndex + 1));
			}

			// 材質分割
			result = CE.SplitMaterial(m_pmxDraw.Pmx, materialIndex, selectVertex);

			// 成功
			if (result == true)
			{
				// 操作を記録
				m_undoManager.SetUndo(new LegacyUndoBuffer[] { addUndo, nameUndo });
				// 追加した材質の名称を決める
				m_pmxDraw.Pmx.MaterialList[materialIndex + 1].Name = "新規";

				// モデル更新
				m_pmxDraw.UpdateModel();

				// 材質状態を更新
				m_pmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Matetial, true);

				// 材質が変更されている可能性があるので通知
				if (MaterialChanged != null)
					MaterialChanged(this, EventArgs.Empty);
			}
		}

		// マテリアルリストの右クリック
		private void clMaterial_MouseDown(object sender, MouseEventArgs e)
		{
			try
			{
				CheckedListBox sender2 = (CheckedListBox)sender;
				if (e.Button == System.Windows.Forms.MouseButtons.Right)
				{
					// クリックした位置のアイテムインデックスを取得
					int index = sender2.IndexFromPoint(e.Location);
					// A right click selects the item under the pointer first, so the context
					// menu's Up and Down act on that item; a click on empty space leaves the
					// selection alone.
					if (index >= 0)
					{
						// アイテム選択
						sender2.SelectedIndex = index;
					}
				}
			}
			catch (Exception) { }
		}

		// 材質を上下移動
		private void MenuItem_Up_Click(object sender, EventArgs e)
		{
			try
			{
				int materialIndex = clMaterial.SelectedIndex;
				// Index 0 cannot move up. The swap goes through the undo manager, then the moved
				// material is reselected at its new position.
				if (materialIndex <= 0 || materialIndex > clMaterial.Items.Count) return;
				PmxEdit.SwapMaterial(m_pmxDraw.Pmx, materialIndex, materialIndex - 1, m_undoManager, null);
				m_pmxDraw.UpdateModel();
				m_pmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Matetial, true);
				clMaterial.SelectedIndex = materialIndex - 1;

				// 材質が変更されているかもしれない場合のイベント通知
				if (MaterialChanged != null)
					MaterialChanged(this, EventArgs.Empty);

			}
			catch (Exception) { }
		}
		private void MenuItem_Down_Click(object sender, EventArgs e)
		{
			try
			{
				int materialIndex = clMaterial.SelectedIndex;
				// The last item cannot move down.
				if (materialIndex < 0 || materialIndex >= clMaterial.Items.Count - 1) return;
				PmxEdit.SwapMaterial(m_pmxDraw.Pmx, materialIndex, materialIndex + 1, m_undoManager, null);
				m_pmxDraw.UpdateModel();
				m_pmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Matetial, true);
				clMaterial.SelectedIndex = materialIndex + 1;
				// 材質が変更されているかもしれない場合のイベント通知
				if (MaterialChanged != null)
					MaterialChanged(this, EventArgs.Empty);
			}
			catch (Exception) { }
		}

		// コンテキストメニュー表示時
		private void contextMorph_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// With no morphs the split entry is disabled; otherwise it needs exactly one checked
			// morph and at least one selected vertex.
			if (m_pmxDraw.Pmx.MorphList.Count <= 0)
			{
				MenuItem_SplitMorph.Enabled = false;
				return;
			}
			
			int selectedCount = m_pmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Vertex);
			if (m_checkedMorph.Count == 1 && selectedCount > 0)
			{
				MenuItem_SplitMorph.Enabled = true;
			}
			else
			{
				MenuItem_SplitMorph.Enabled = false;
			}
		}
		// 表情分割
		private void MenuItem_SplitMorph_Click(object sender, EventArgs e)
		{
			try
			{
				// 選択範囲の頂点インデックス列を取得する
				int[] selectVertex = m_pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
				// The selection is read before the confirmation dialog, and an empty selection
				// returns without asking.
				if (selectVertex.Length <= 0)
					return;
				if (MessageBox.Show("用新建顶点表情变换分割选择范围. 可以吗？",
					"确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					SplitMorph(selectVertex);
				}
			}
			catch (Exception) { }
		}
		void SplitMorph(int[] vx)
		{
			// Splits the selected vertices of the only checked morph into a new morph; the undo
			// buffer is taken before the change and recorded only when the split succeeds.
			int morphIndex = m_checkedMorph[0];
			bool result = false;

			// 新しい表情の作成を操作
			LegacyUndoBuffer addUndo = m_undoManager.ConvertUndoBuffer(LegacyUndoType.MorphMake, 0);
			
			// 表情分割
			result = CE.SplitMorphFromVertex(m_pmxDraw.Pmx, morphIndex, vx);


			// 成功
			if (result == true)
			{
				// 操作を記録
				m_undoManager.SetUndo(addUndo);

				// モデル更新
				m_pmxDraw.UpdateModel();

				// 状態を更新
				m_pmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Morph, true);
			}
		}

		// 材質除去
		private void RemoveParts(int[] indexs)
		{
			// Empty input does nothing. Otherwise a full-model undo snapshot is stored before
			// removal, which can also delete morphs; the count of morphs removed with the parts is
			// reported to the user.
			if (indexs.Length > 0)
			{
				// 状態記録
				m_undoManager.SetUndo(LegacyUndoType.All, -1);

				// 材質除去
				int removedVertexMorphCount = 0;
				CE.RemoveParts(m_pmxDraw.Pmx, indexs, out removedVertexMorphCount);

				// モデル再描画のきっかけにする
				m_pmxDraw.FirstOpenFlag = true;
				m_pmxDraw.UpdateModel();

				// フレーム類以外の状態を更新
				m_pmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.ExceptFace, true);

				// 余計な表情も削除した。
				if (removedVertexMorphCount > 0)
				{
					string message = removedVertexMorphCount.ToString() + " 个表情变换也被删除了.";
					MessageBox.Show(message, "结果", MessageBoxButtons.OK);
				}
			}
		}

		// 選択された材質を削除
		private void MenuItem_EraseParts_Click(object sender, EventArgs e)
		{
			try
			{
				if (MessageBox.Show("删除选择材质部分. 可以吗？",
					"确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
					return;
				// Removes the checked materials, then unchecks the whole list with events off;
				// m_checkedMaterial follows through ItemCheck.
				int[] indexs = m_checkedMaterial.ToArray();
				RemoveParts(indexs);
				m_eventFlag = false;
				SetAllChecked(clMaterial, false);
			}
			catch (Exception) { }
			finally { m_eventFlag = true; }
		}
		// 不可視の材質を削除
		private void MenuItem_EraseParts_UnVisible_Click(object sender, EventArgs e)
		{
			try
			{
				if (MessageBox.Show("删除没有在显示中的材质部分. 可以吗？",
					"确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
					return;
				// Collects the unchecked materials, removes them, checks every remaining material
				// and switches to Material mode; if Material mode is already checked, setting it
				// again raises no CheckedChanged.
				List<int> indexs = new List<int>();
				int materialCount = clMaterial.Items.Count;
				for (int i = 0; i < materialCount; i++)
				{
					if (!clMaterial.GetItemChecked(i))
						indexs.Add(i);
				}
				RemoveParts(indexs.ToArray());
				m_eventFlag = false;
				SetAllChecked(clMaterial, true);
				m_eventFlag = true;
				rdSelect_Material.Checked = true;
			}
			catch (Exception) { }
			finally { m_eventFlag = true; }
		}

		// アンドゥ
		public void Undo()
		{
			try
			{
				// Without an undo manager this does nothing; after an undo the model is rebuilt
				// and redrawn, and any error is swallowed.
				if (m_undoManager != null)
				{
					m_undoManager.Undo();
					m_pmxDraw.UpdateModel();
					m_pmxDraw.UpdateDraw();
				}
			}
			catch { }
		}
		// リドゥ
		public void Redo()
		{
			try
			{
				if (m_undoManager != null)
				{
					m_undoManager.Redo();
					m_pmxDraw.UpdateModel();
					m_pmxDraw.UpdateDraw();
				}
			}
			catch { }
		}
		private void MenuItem_Undo_Click(object sender, EventArgs e)
		{
			Undo();
		}
		private void MenuItem_Redo_Click(object sender, EventArgs e)
		{
			Redo();
		}
		// ボーンリストの選択状態を動かした時
		private void clBone_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				// Only while bone selection is enabled does highlighting a bone in the list select
				// it in the viewer.
				if (!MenuItem_Bone_SelectBone.Checked) return;
				m_pmxDraw.SetSelectedIndex(PMXDraw.SelectObjectType.Bone, clBone.SelectedIndex, true);
				m_pmxDraw.UpdateDraw();
			}
			catch (Exception) { }
		}
		// ボーンの情報を更新する
		private void MenuItem_Bone_Update_Click(object sender, EventArgs e)
		{
			try
			{
				// Rebuilds the bone names and the bone vertex lists from the current model without
				// touching the material or morph lists.
				InitializeBoneList();
				CreateBoneVertexLists();
				m_pmxDraw.UpdateDraw();
			}
			catch (Exception) { }
		}
		// 影響度0.5を含むようにする
		private void MenuItem_Bone_ContainWeak_Click(object sender, EventArgs e)
		{
			try
			{
				// Flips the weak-weight option, rebuilds the bone vertex lists with it and
				// re-filters, so Bone mode shows the new vertex set at once.
				ContainaWeak = !ContainaWeak;
				CreateBoneVertexLists();
				ChangeValueProc();
				m_pmxDraw.UpdateDraw();
			}
			catch (Exception) { }
		}
		// 骨骼選択を生かす
		private void MenuItem_Bone_SelectBone_Click(object sender, EventArgs e)
		{
			try
			{
				// The menu item has no CheckOnClick, so its check is toggled here by hand.
				MenuItem_Bone_SelectBone.Checked = !MenuItem_Bone_SelectBone.Checked;
				m_pmxDraw.UpdateDraw();
			}
			catch (Exception) { }
		}
		// 材質分割を生かす
		private void chkSelectParts_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				// This handler ignores m_eventFlag, so any change of the checkbox re-filters and
				// redraws.
				ChangeValueProc();
				m_pmxDraw.UpdateDraw();
			}
			catch (Exception) { }
		}

		// 材質リストの表示状態にチェックを全て入れる
		private void MenuItem_Matetial_CheckAll_Click(object sender, EventArgs e)
		{
			try
			{
				// Events are off while the items change, and the finally block re-filters once
				// even when the loop throws.
				m_eventFlag = false;
				int materialCount = clMaterial.Items.Count;
				for (int i = 0; i < materialCount; i++)
					clMaterial.SetItemChecked(i, true);
			}
			catch (Exception) { }
			finally
			{
				m_eventFlag = true;
				ChangeValueProc();
			}
		}
		// 材質リストの表示状態にのチェックをすべて無しにする
		private void MenuItem_Matetial_NonCheckAll_Click(object sender, EventArgs e)
		{
			try
			{
				m_eventFlag = false;
				int materialCount = clMaterial.Items.Count;
				for (int i = 0; i < materialCount; i++)
					clMaterial.SetItemChecked(i, false);
			}
			catch (Exception) { }
			finally
			{
				m_eventFlag = true;
				ChangeValueProc();
			}
		}
		// 材質リストの表示状態のチェックを反転する
		private void MenuItem_Matetial_CheckReverse_Click(object sender, EventArgs e)
		{
			try
			{
				m_eventFlag = false;
				int materialCount = clMaterial.Items.Count;
				// Each item is flipped from its own current state. Example: checked {0, 2} out of
				// four becomes {1, 3}.
				for (int i = 0; i < materialCount; i++)
					clMaterial.SetItemChecked(i, !clMaterial.GetItemChecked(i));
			}
			catch (Exception) { }
			finally
			{
				m_eventFlag = true;
				ChangeValueProc();
			}
		}

		// 面インデックスリストから材料を表示する
		private void SelectFaceMaterial(int[] faces, bool ext = false)
		{
			// 面が所属する材料のインデックス列を取得
			int[] matInds = CE.GetMaterialIndexFromFaces(m_pmxDraw.Pmx, faces);
			// With ext set, the result is the currently checked materials minus those owning the
			// given faces. Example: checked {0, 2, 3} and faces all in material 2 give {0, 3}.
			if (ext) // 除く場合
			{
				// 現在チェックしてある材料を取得
				int[] matInds_now = GetCheckedIndices(clMaterial);
				// 今注目している面が所属する材料が入っているか？
				List<int> matInds2 = new List<int>(matInds_now.Length);
				Dictionary<int, int> matTable = CP.ArrayToTable(matInds);
				// 注目していない面に所属する材料が入っているか？
				for (int i = 0; i < matInds_now.Length; i++)
				{
					if (!matTable.ContainsKey(matInds_now[i])) matInds2.Add(matInds_now[i]);
				}
				matInds = matInds2.ToArray();
			}
			// 面が所属する材料をチェック状態にする
			SetCheckedIndices(clMaterial, matInds);
			// 表示状態を材料にする
			ShowState = VertexShowType.Material;
			// Setting ShowState to Material re-filters through the radio handler only if the mode
			// actually changes; SetCheckedIndices above has already re-filtered.
			m_pmxDraw.UpdateDraw();
		}
		// 仅包含选择顶点的材质
		private void MenuItem_SelectVertexMaterial_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_pmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Vertex) <= 0) return;
				// 選択頂点インデックス列を取得
				int[] verInds = m_pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
				// 頂点がどの面に所属しているか調べる
				int[] faceInds = CE.GetFaceIndex_VertexFragment(m_pmxDraw.Pmx, verInds);
				// When the selected vertices yield no face indices, the checks are left unchanged.
				if (faceInds.Length <= 0) return;
				// そこから材料を選択状態にする
				SelectFaceMaterial(faceInds, false);
			}
			catch (Exception) { }
		}

		// 仅包含选择面的材质
		private void MenuItem_SelectFaceMaterial_Click(object sender, EventArgs e)
		{
			try
			{
				// Uses the face list held in Option_SelectedFace; with none stored nothing
				// happens.
				if (m_pmxDraw.Option_SelectedFace.FaceIndex.Length <= 0) return;
				// 面から材料を表示する
				SelectFaceMaterial(m_pmxDraw.Option_SelectedFace.FaceIndex, false);
			}
			catch (Exception) { }
		}

		// 除去包含选择面的材质
		private void MenuItem_SelectFaceMaterialExt_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_pmxDraw.Option_SelectedFace.FaceIndex.Length <= 0) return;
				// 面から材料を表示する(除外する)
				SelectFaceMaterial(m_pmxDraw.Option_SelectedFace.FaceIndex, true);
			}
			catch (Exception) { }
		}

		// 編集側に非表示モードを設定する
		public void SetNonEditMode()
		{
			// Disables each editing menu entry and attaches a handler that turns it off again
			// whenever anything enables it, so later calls from EnableMaterial, the undo manager
			// events or the context menu rules cannot re-enable it.
			Action<ToolStripMenuItem> MenuDisable = (menu) =>
			{
				menu.Enabled = false;
				menu.EnabledChanged += (sender, e) =>
				{
					try
					{
						if (menu.Enabled)
						{
							menu.Enabled = false;
						}
					}
					catch { }
				};
			};
			MenuDisable(MenuItem_Undo);
			MenuDisable(MenuItem_Redo);
			MenuDisable(MenuItem_SplitMorph);
			MenuDisable(MenuItem_Split);
			MenuDisable(MenuItem_Up);
			MenuDisable(MenuItem_Down);
			MenuDisable(MenuItem_EraseParts);
			MenuDisable(MenuItem_EraseParts_UnVisible);
		}

		// プラグイン用インターフェイス
		PEPlugin.View.PartsSelectObject IPEPartsSelectConnector.SelectObject
		{
			// Numeric casts between the two enums; they agree only while both list their members
			// in the same order.
			get { return (PartsSelectObject)ShowState; }
			set { ShowState = (VertexShowType)value; }
		}

		int IPEPartsSelectConnector.RangeBegin
		{
			get
			{
				int value = -1;
				int.TryParse(txtIndexBegin.Text, out value);
				return value;
			}
			// Setting the text raises TextChanged, which re-filters when events are on.
			set { txtIndexBegin.Text = value.ToString(); }
		}

		int IPEPartsSelectConnector.RangeEnd
		{
			get
			{
				int value = -1;
				int.TryParse(txtIndexEnd.Text, out value);
				return value;
			}
			set { txtIndexEnd.Text = value.ToString(); }
		}

		/// <summary>
		/// The counts come from the list controls, so they match the model as of the last view
		/// rebuild.
		/// </summary>
		int IPEPartsSelectConnector.MaterialItemsCount
		{
			get { return clMaterial.Items.Count; }
		}

		int IPEPartsSelectConnector.BoneItemsCount
		{
			get { return clBone.Items.Count; }
		}

		int IPEPartsSelectConnector.ExpressionItemsCount
		{
			get { return clMorph.Items.Count; }
		}

		int IPEPartsSelectConnector.SelectedMaterialIndex
		{
			get { return clMaterial.SelectedIndex; }
			set { clMaterial.SelectedIndex = value; }
		}

		int IPEPartsSelectConnector.SelectedBoneIndex
		{
			get { return clBone.SelectedIndex; }
			set { clBone.SelectedIndex = value; }
		}

		int IPEPartsSelectConnector.SelectedExpressionIndex
		{
			get { return clMorph.SelectedIndex; }
			set { clMorph.SelectedIndex = value; }
		}

		// 返回checkdlistbox中被选中项index的数组
		int[] GetCheckedIndices(CheckedListBox cl)
		{
			// Copies the checked indices into a plain array in ascending item order.
			var checkd = cl.CheckedIndices;
			int count = checkd.Count;
			int[] inds = new int[count];
			for (int i = 0; i < count; i++)
				inds[i] = checkd[i];
			return inds;
		}
		// 将checkdlistbox的选中项设置为indices
		// 其中indices中包含的项将被置为选中，
		// 否则选中项将被设置为不选中。
		void SetCheckedIndices(CheckedListBox cl, int[] indices)
		{
			// Replaces the whole check set: all items are unchecked, then each given index is
			// checked, with one re-filter in finally. An out-of-range index throws, the catch
			// skips the remaining ones, and the filter still runs.
			try
			{
				m_eventFlag = false;
				SetAllChecked(cl, false);
				for (int i = 0; i < indices.Length; i++)
					cl.SetItemChecked(indices[i], true);
			}
			catch { }
			finally
			{
				m_eventFlag = true;
				ChangeValueProc();
			}
		}

		// プラグイン用インターフェイス
		int[] IPEPartsSelectConnector.GetCheckedMaterialIndices()
		{
			return GetCheckedIndices(clMaterial);
		}

		void IPEPartsSelectConnector.SetCheckedMaterialIndices(int[] indices)
		{
			SetCheckedIndices(clMaterial, indices);
		}

		int[] IPEPartsSelectConnector.GetCheckedBoneIndices()
		{
			return GetCheckedIndices(clBone);
		}

		void IPEPartsSelectConnector.SetCheckedBoneIndices(int[] indices)
		{
			SetCheckedIndices(clBone, indices);
		}

		int[] IPEPartsSelectConnector.GetCheckedExpressionIndices()
		{
			return GetCheckedIndices(clMorph);
		}

		void IPEPartsSelectConnector.SetCheckedExpressionIndices(int[] indices)
		{
			SetCheckedIndices(clMorph, indices);
		}

		bool IPEPartsSelectConnector.SelectedPartsVisible
		{
			get { return chkSelectParts.Checked; }
			// Setting the checkbox re-filters through its handler only when the value changes; the
			// explicit call here re-filters even when it does not.
			set { chkSelectParts.Checked = value; ChangeValueProc(); }
		}

		bool IPEPartsSelectConnector.BoneSelected
		{
			get { return MenuItem_Bone_SelectBone.Checked; }
			set { MenuItem_Bone_SelectBone.Checked = value; }
		}

		bool IPEBaseWindowConnector.Visible
		{
			get { return Visible; }
			set { Visible = value; }
		}

		Point IPEBaseWindowConnector.Location
		{
			get { return Location; }
			set { Location = value; }
		}

		bool IPEBaseWindowConnector.Focus()
		{
			return base.Focus();
		}

		#endregion

		#region フォームデザイナ

		/// <summary>
		/// components owns the two context menus, which are created with it, so Dispose releases
		/// them.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private RadioButton rdSelect_All;
		private RadioButton rdSelect_Manual;
		private RadioButton rdSelect_Material;
		private RadioButton rdSelect_VertexMorph;
		private TextBox txtIndexBegin;
		private TextBox txtIndexEnd;
		private Label label1;
		private CheckedListBox clMaterial;
		private CheckedListBox clMorph;
		private ContextMenuStrip contextMaterial;
		private ToolStripMenuItem MenuItem_FaceSelect;
		private ToolStripMenuItem MenuItem_FaceClear;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripMenuItem MenuItem_Split;
		private ToolStripSeparator toolStripMenuItem2;
		private ToolStripMenuItem MenuItem_Up;
		private ToolStripMenuItem MenuItem_Down;
		private ToolStripSeparator toolStripMenuItem3;
		private ToolStripMenuItem MenuItem_EraseParts;
		private ExtMenuStrip menuStrip1;
		private ToolStripMenuItem MenuItem_Edit;
		private ToolStripMenuItem MenuItem_Undo;
		private ToolStripMenuItem MenuItem_Redo;
		private CheckedListBox clBone;
		private RadioButton rdSelect_Bone;
		private ToolStripMenuItem MenuItem_Bone;
		private ToolStripMenuItem MenuItem_Bone_Update;
		private ToolStripMenuItem MenuItem_Bone_ContainWeak;
		private ToolStripSeparator toolStripMenuItem5;
		private ToolStripMenuItem MenuItem_Bone_SelectBone;
		private ContextMenuStrip contextMorph;
		private ToolStripMenuItem MenuItem_SplitMorph;
		private ToolStripSeparator toolStripMenuItem6;
		private ToolStripMenuItem MenuItem_Matetial_CheckAll;
		private ToolStripMenuItem MenuItem_Matetial_NonCheckAll;
		private ToolStripMenuItem MenuItem_Matetial_CheckReverse;
		private ToolStripSeparator toolStripMenuItem7;
		private ToolStripMenuItem MenuItem_EraseParts_UnVisible;
		private ToolStripMenuItem MenuItem_SelectFaceMaterial;
		private ToolStripMenuItem MenuItem_SelectVertexMaterial;
		private CheckBox chkSelectParts;
		private ToolStripSeparator toolStripMenuItem4;
		private ToolStripMenuItem MenuItem_SelectFaceMaterialExt;
		private Button btnPartsAll;
		private Button btnPartsRev;
		private Button btnPartsExt;
		private ToolStripMenuItem MenuItem_AutoSelectFaceMaterial;

		/// <summary>
		/// Disposing components releases the context menus; the base Form handles its child
		/// controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds and wires the controls; the handlers attached here run for every change, so code
		/// elsewhere that sets Checked, Text or item checks goes through them. The three buttons
		/// get their Click handlers in the constructor instead, and the finished form is passed to
		/// ldr.Instance.load_resources at the end.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.rdSelect_All = new RadioButton();
			this.rdSelect_Manual = new RadioButton();
			this.rdSelect_Material = new RadioButton();
			this.rdSelect_VertexMorph = new RadioButton();
			this.txtIndexBegin = new TextBox();
			this.txtIndexEnd = new TextBox();
			this.label1 = new Label();
			this.clMaterial = new CheckedListBox();
			this.contextMaterial = new ContextMenuStrip(this.components);
			this.MenuItem_FaceSelect = new ToolStripMenuItem();
			this.MenuItem_FaceClear = new ToolStripMenuItem();
			this.toolStripMenuItem1 = new ToolStripSeparator();
			this.MenuItem_Split = new ToolStripMenuItem();
			this.toolStripMenuItem2 = new ToolStripSeparator();
			this.MenuItem_Up = new ToolStripMenuItem();
			this.MenuItem_Down = new ToolStripMenuItem();
			this.toolStripMenuItem3 = new ToolStripSeparator();
			this.MenuItem_Matetial_CheckAll = new ToolStripMenuItem();
			this.MenuItem_Matetial_NonCheckAll = new ToolStripMenuItem();
			this.MenuItem_Matetial_CheckReverse = new ToolStripMenuItem();
			this.toolStripMenuItem7 = new ToolStripSeparator();
			this.MenuItem_EraseParts = new ToolStripMenuItem();
			this.MenuItem_EraseParts_UnVisible = new ToolStripMenuItem();
			this.clMorph = new CheckedListBox();
			this.contextMorph = new ContextMenuStrip(this.components);
			this.MenuItem_SplitMorph = new ToolStripMenuItem();
			this.menuStrip1 = new ExtMenuStrip();
			this.MenuItem_Edit = new ToolStripMenuItem();
			this.MenuItem_Undo = new ToolStripMenuItem();
			this.MenuItem_Redo = new ToolStripMenuItem();
			this.toolStripMenuItem6 = new ToolStripSeparator();
			this.MenuItem_SelectVertexMaterial = new ToolStripMenuItem();
			this.MenuItem_SelectFaceMaterial = new ToolStripMenuItem();
			this.toolStripMenuItem4 = new ToolStripSeparator();
			this.MenuItem_SelectFaceMaterialExt = new ToolStripMenuItem();
			this.MenuItem_AutoSelectFaceMaterial = new ToolStripMenuItem();
			this.MenuItem_Bone = new ToolStripMenuItem();
			this.MenuItem_Bone_Update = new ToolStripMenuItem();
			this.MenuItem_Bone_ContainWeak = new ToolStripMenuItem();
			this.toolStripMenuItem5 = new ToolStripSeparator();
			this.MenuItem_Bone_SelectBone = new ToolStripMenuItem();
			this.clBone = new CheckedListBox();
			this.rdSelect_Bone = new RadioButton();
			this.chkSelectParts = new CheckBox();
			this.btnPartsAll = new Button();
			this.btnPartsRev = new Button();
			this.btnPartsExt = new Button();
			this.contextMaterial.SuspendLayout();
			this.contextMorph.SuspendLayout();
			this.menuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// rdSelect_All
			// 
			this.rdSelect_All.AutoSize = true;
			this.rdSelect_All.Location = new Point(13, 29);
			this.rdSelect_All.Name = "rdSelect_All";
			this.rdSelect_All.Size = new Size(59, 16);
			this.rdSelect_All.TabIndex = 1;
			this.rdSelect_All.Text = "全显示";
			this.rdSelect_All.UseVisualStyleBackColor = true;
			this.rdSelect_All.CheckedChanged += new EventHandler(this.rdSelect_All_CheckedChanged);
			// 
			// rdSelect_Manual
			// 
			this.rdSelect_Manual.AutoSize = true;
			this.rdSelect_Manual.Location = new Point(13, 51);
			this.rdSelect_Manual.Name = "rdSelect_Manual";
			this.rdSelect_Manual.Size = new Size(47, 16);
			this.rdSelect_Manual.TabIndex = 2;
			this.rdSelect_Manual.Text = "任意";
			this.rdSelect_Manual.UseVisualStyleBackColor = true;
			this.rdSelect_Manual.CheckedChanged += new EventHandler(this.rdSelect_Manual_CheckedChanged);
			// 
			// rdSelect_Material
			// 
			this.rdSelect_Material.AutoSize = true;
			this.rdSelect_Material.Location = new Point(13, 95);
			this.rdSelect_Material.Name = "rdSelect_Material";
			this.rdSelect_Material.Size = new Size(47, 16);
			this.rdSelect_Material.TabIndex = 8;
			this.rdSelect_Material.Text = "材质";
			this.rdSelect_Material.UseVisualStyleBackColor = true;
			this.rdSelect_Material.CheckedChanged += new EventHandler(this.rdSelect_Material_CheckedChanged);
			// 
			// rdSelect_VertexMorph
			// 
			this.rdSelect_VertexMorph.AutoSize = true;
			this.rdSelect_VertexMorph.Location = new Point(126, 73);
			this.rdSelect_VertexMorph.Name = "rdSelect_VertexMorph";
			this.rdSelect_VertexMorph.Size = new Size(74, 16);
			this.rdSelect_VertexMorph.TabIndex = 7;
			this.rdSelect_VertexMorph.Text = "顶点表情变换";
			this.rdSelect_VertexMorph.UseVisualStyleBackColor = true;
			this.rdSelect_VertexMorph.CheckedChanged += new EventHandler(this.rdSelect_VertexMorph_CheckedChanged);
			// 
			// txtIndexBegin
			// 
			this.txtIndexBegin.Location = new Point(66, 50);
			this.txtIndexBegin.Name = "txtIndexBegin";
			this.txtIndexBegin.Size = new Size(53, 19);
			this.txtIndexBegin.TabIndex = 3;
			this.txtIndexBegin.Text = "0";
			this.txtIndexBegin.TextAlign = HorizontalAlignment.Right;
			this.txtIndexBegin.TextChanged += new EventHandler(this.txtIndexBegin_TextChanged);
			// 
			// txtIndexEnd
			// 
			this.txtIndexEnd.Location = new Point(146, 50);
			this.txtIndexEnd.Name = "txtIndexEnd";
			this.txtIndexEnd.Size = new Size(53, 19);
			this.txtIndexEnd.TabIndex = 5;
			this.txtIndexEnd.Text = "0";
			this.txtIndexEnd.TextAlign = HorizontalAlignment.Right;
			this.txtIndexEnd.TextChanged += new EventHandler(this.txtIndexEnd_TextChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new Point(125, 53);
			this.label1.Name = "label1";
			this.label1.Size = new Size(17, 12);
			this.label1.TabIndex = 4;
			this.label1.Text = "～";
			// 
			// clMaterial
			// 
			this.clMaterial.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.clMaterial.CheckOnClick = true;
			this.clMaterial.ContextMenuStrip = this.contextMaterial;
			this.clMaterial.FormattingEnabled = true;
			this.clMaterial.Location = new Point(13, 118);
			this.clMaterial.Name = "clMaterial";
			this.clMaterial.Size = new Size(185, 214);
			this.clMaterial.TabIndex = 3;
			this.clMaterial.ItemCheck += new ItemCheckEventHandler(this.clMaterial_ItemCheck);
			this.clMaterial.MouseDown += new MouseEventHandler(this.clMaterial_MouseDown);
			// 
			// contextMaterial
			// 
			this.contextMaterial.Items.AddRange(new ToolStripItem[] {
				this.MenuItem_FaceSelect,
				this.MenuItem_FaceClear,
				this.toolStripMenuItem1,
				this.MenuItem_Split,
				this.toolStripMenuItem2,
				this.MenuItem_Up,
				this.MenuItem_Down,
				this.toolStripMenuItem3,
				this.MenuItem_Matetial_CheckAll,
				this.MenuItem_Matetial_NonCheckAll,
				this.MenuItem_Matetial_CheckReverse,
				this.toolStripMenuItem7,
				this.MenuItem_EraseParts,
				this.MenuItem_EraseParts_UnVisible});
			this.contextMaterial.Name = "contextMaterial";
			this.contextMaterial.Size = new Size(286, 248);
			this.contextMaterial.Opening += new CancelEventHandler(this.contextMaterial_Opening);
			// 
			// MenuItem_FaceSelect
			// 
			this.MenuItem_FaceSelect.Name = "MenuItem_FaceSelect";
			this.MenuItem_FaceSelect.ShortcutKeys = Keys.Control | Keys.F;
			this.MenuItem_FaceSelect.Size = new Size(285, 22);
			this.MenuItem_FaceSelect.Text = "显示选择材质面(&F)";
			this.MenuItem_FaceSelect.Click += new EventHandler(this.MenuItem_FaceSelect_Click);
			// 
			// MenuItem_FaceClear
			// 
			this.MenuItem_FaceClear.Name = "MenuItem_FaceClear";
			this.MenuItem_FaceClear.ShortcutKeys = Keys.Control | Keys.Q;
			this.MenuItem_FaceClear.Size = new Size(285, 22);
			this.MenuItem_FaceClear.Text = "初始化选择面(&I)";
			this.MenuItem_FaceClear.Click += new EventHandler(this.MenuItem_FaceClear_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new Size(282, 6);
			// 
			// MenuItem_Split
			// 
			this.MenuItem_Split.Name = "MenuItem_Split";
			this.MenuItem_Split.ShortcutKeys = Keys.Control | Keys.S;
			this.MenuItem_Split.Size = new Size(285, 22);
			this.MenuItem_Split.Text = "新建材质分离选择顶点(&S)";
			this.MenuItem_Split.Click += new EventHandler(this.MenuItem_Split_Click);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new Size(282, 6);
			// 
			// MenuItem_Up
			// 
			this.MenuItem_Up.Name = "MenuItem_Up";
			this.MenuItem_Up.ShortcutKeys = Keys.Control | Keys.Up;
			this.MenuItem_Up.Size = new Size(285, 22);
			this.MenuItem_Up.Text = "往上移动(&U)";
			this.MenuItem_Up.Click += new EventHandler(this.MenuItem_Up_Click);
			// 
			// MenuItem_Down
			// 
			this.MenuItem_Down.Name = "MenuItem_Down";
			this.MenuItem_Down.ShortcutKeys = Keys.Control | Keys.Down;
			this.MenuItem_Down.Size = new Size(285, 22);
			this.MenuItem_Down.Text = "往下移动(&D)";
			this.MenuItem_Down.Click += new EventHandler(this.MenuItem_Down_Click);
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.Size = new Size(282, 6);
			// 
			// MenuItem_Matetial_CheckAll
			// 
			this.MenuItem_Matetial_CheckAll.Name = "MenuItem_Matetial_CheckAll";
			this.MenuItem_Matetial_CheckAll.ShortcutKeys = Keys.Control | Keys.A;
			this.MenuItem_Matetial_CheckAll.Size = new Size(285, 22);
			this.MenuItem_Matetial_CheckAll.Text = "标记全部(&A)";
			this.MenuItem_Matetial_CheckAll.Click += new EventHandler(this.MenuItem_Matetial_CheckAll_Click);
			// 
			// MenuItem_Matetial_NonCheckAll
			// 
			this.MenuItem_Matetial_NonCheckAll.Name = "MenuItem_Matetial_NonCheckAll";
			this.MenuItem_Matetial_NonCheckAll.ShortcutKeys = Keys.Control | Keys.C;
			this.MenuItem_Matetial_NonCheckAll.Size = new Size(285, 22);
			this.MenuItem_Matetial_NonCheckAll.Text = "不标记全部(&B)";
			this.MenuItem_Matetial_NonCheckAll.Click += new EventHandler(this.MenuItem_Matetial_NonCheckAll_Click);
			// 
			// MenuItem_Matetial_CheckReverse
			// 
			this.MenuItem_Matetial_CheckReverse.Name = "MenuItem_Matetial_CheckReverse";
			this.MenuItem_Matetial_CheckReverse.ShortcutKeys = Keys.Control | Keys.R;
			this.MenuItem_Matetial_CheckReverse.Size = new Size(285, 22);
			this.MenuItem_Matetial_CheckReverse.Text = "反转标记状态(&R)";
			this.MenuItem_Matetial_CheckReverse.Click += new EventHandler(this.MenuItem_Matetial_CheckReverse_Click);
			// 
			// toolStripMenuItem7
			// 
			this.toolStripMenuItem7.Name = "toolStripMenuItem7";
			this.toolStripMenuItem7.Size = new Size(282, 6);
			// 
			// MenuItem_EraseParts
			// 
			this.MenuItem_EraseParts.Name = "MenuItem_EraseParts";
			this.MenuItem_EraseParts.ShortcutKeys = Keys.Control | Keys.P;
			this.MenuItem_EraseParts.Size = new Size(285, 22);
			this.MenuItem_EraseParts.Text = "删除选择材质的部分(&P)";
			this.MenuItem_EraseParts.Click += new EventHandler(this.MenuItem_EraseParts_Click);
			// 
			// MenuItem_EraseParts_UnVisible
			// 
			this.MenuItem_EraseParts_UnVisible.Name = "MenuItem_EraseParts_UnVisible";
			this.MenuItem_EraseParts_UnVisible.ShortcutKeys = Keys.Control | Keys.U;
			this.MenuItem_EraseParts_UnVisible.Size = new Size(285, 22);
			this.MenuItem_EraseParts_UnVisible.Text = "删除不显示材质的部分(&V)";
			this.MenuItem_EraseParts_UnVisible.Click += new EventHandler(this.MenuItem_EraseParts_UnVisible_Click);
			// 
			// clMorph
			// 
			this.clMorph.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.clMorph.CheckOnClick = true;
			this.clMorph.ContextMenuStrip = this.contextMorph;
			this.clMorph.FormattingEnabled = true;
			this.clMorph.Location = new Point(13, 118);
			this.clMorph.Name = "clMorph";
			this.clMorph.Size = new Size(185, 214);
			this.clMorph.TabIndex = 9;
			this.clMorph.ItemCheck += new ItemCheckEventHandler(this.clSkin_ItemCheck);
			// 
			// contextMorph
			// 
			this.contextMorph.Items.AddRange(new ToolStripItem[] {
				this.MenuItem_SplitMorph});
			this.contextMorph.Name = "contextSkin";
			this.contextMorph.Size = new Size(298, 48);
			this.contextMorph.Opening += new CancelEventHandler(this.contextMorph_Opening);
			// 
			// MenuItem_SplitMorph
			// 
			this.MenuItem_SplitMorph.Enabled = false;
			this.MenuItem_SplitMorph.Name = "MenuItem_SplitMorph";
			this.MenuItem_SplitMorph.ShortcutKeys = Keys.Control | Keys.S;
			this.MenuItem_SplitMorph.Size = new Size(297, 22);
			this.MenuItem_SplitMorph.Text = "新建表情变换分离选择顶点(&S)";
			this.MenuItem_SplitMorph.Click += new EventHandler(this.MenuItem_SplitMorph_Click);
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new ToolStripItem[] {
				this.MenuItem_Edit,
				this.MenuItem_Bone});
			this.menuStrip1.Location = new Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new Size(209, 26);
			this.menuStrip1.TabIndex = 0;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// MenuItem_Edit
			// 
			this.MenuItem_Edit.DropDownItems.AddRange(new ToolStripItem[] {
				this.MenuItem_Undo,
				this.MenuItem_Redo,
				this.toolStripMenuItem6,
				this.MenuItem_SelectVertexMaterial,
				this.MenuItem_SelectFaceMaterial,
				this.toolStripMenuItem4,
				this.MenuItem_SelectFaceMaterialExt,
				this.MenuItem_AutoSelectFaceMaterial});
			this.MenuItem_Edit.Name = "MenuItem_Edit";
			this.MenuItem_Edit.Size = new Size(61, 22);
			this.MenuItem_Edit.Text = "编辑(&E)";
			// 
			// MenuItem_Undo
			// 
			this.MenuItem_Undo.Name = "MenuItem_Undo";
			this.MenuItem_Undo.ShortcutKeys = Keys.Control | Keys.Z;
			this.MenuItem_Undo.Size = new Size(301, 22);
			this.MenuItem_Undo.Text = "撤销(&U)";
			this.MenuItem_Undo.Click += new EventHandler(this.MenuItem_Undo_Click);
			// 
			// MenuItem_Redo
			// 
			this.MenuItem_Redo.Name = "MenuItem_Redo";
			this.MenuItem_Redo.ShortcutKeys = Keys.Control | Keys.Y;
			this.MenuItem_Redo.Size = new Size(301, 22);
			this.MenuItem_Redo.Text = "重做(&R)";
			this.MenuItem_Redo.Click += new EventHandler(this.MenuItem_Redo_Click);
			// 
			// toolStripMenuItem6
			// 
			this.toolStripMenuItem6.Name = "toolStripMenuItem6";
			this.toolStripMenuItem6.Size = new Size(298, 6);
			// 
			// MenuItem_SelectVertexMaterial
			// 
			this.MenuItem_SelectVertexMaterial.Name = "MenuItem_SelectVertexMaterial";
			this.MenuItem_SelectVertexMaterial.ShortcutKeys = Keys.Control | Keys.W;
			this.MenuItem_SelectVertexMaterial.Size = new Size(301, 22);
			this.MenuItem_SelectVertexMaterial.Text = "仅包含选择顶点的材质(&V)";
			this.MenuItem_SelectVertexMaterial.Click += new EventHandler(this.MenuItem_SelectVertexMaterial_Click);
			// 
			// MenuItem_SelectFaceMaterial
			// 
			this.MenuItem_SelectFaceMaterial.Name = "MenuItem_SelectFaceMaterial";
			this.MenuItem_SelectFaceMaterial.ShortcutKeys = Keys.Control | Keys.Q;
			this.MenuItem_SelectFaceMaterial.Size = new Size(301, 22);
			this.MenuItem_SelectFaceMaterial.Text = "仅包含选择面的材质(&F)";
			this.MenuItem_SelectFaceMaterial.Click += new EventHandler(this.MenuItem_SelectFaceMaterial_Click);
			// 
			// toolStripMenuItem4
			// 
			this.toolStripMenuItem4.Name = "toolStripMenuItem4";
			this.toolStripMenuItem4.Size = new Size(298, 6);
			// 
			// MenuItem_SelectFaceMaterialExt
			// 
			this.MenuItem_SelectFaceMaterialExt.Name = "MenuItem_SelectFaceMaterialExt";
			this.MenuItem_SelectFaceMaterialExt.ShortcutKeys = Keys.Control | Keys.X;
			this.MenuItem_SelectFaceMaterialExt.Size = new Size(301, 22);
			this.MenuItem_SelectFaceMaterialExt.Text = "除去包含选择面的材质(&E)";
			this.MenuItem_SelectFaceMaterialExt.Click += new EventHandler(this.MenuItem_SelectFaceMaterialExt_Click);
			// 
			// MenuItem_AutoSelectFaceMaterial
			// 
			this.MenuItem_AutoSelectFaceMaterial.Checked = true;
			this.MenuItem_AutoSelectFaceMaterial.CheckOnClick = true;
			this.MenuItem_AutoSelectFaceMaterial.CheckState = CheckState.Checked;
			this.MenuItem_AutoSelectFaceMaterial.Name = "MenuItem_AutoSelectFaceMaterial";
			this.MenuItem_AutoSelectFaceMaterial.ShortcutKeys = Keys.Control | Keys.F;
			this.MenuItem_AutoSelectFaceMaterial.Size = new Size(301, 22);
			this.MenuItem_AutoSelectFaceMaterial.Text = "自动选择选择面的关联材质(&S)";
			// 
			// MenuItem_Bone
			// 
			this.MenuItem_Bone.DropDownItems.AddRange(new ToolStripItem[] {
				this.MenuItem_Bone_Update,
				this.MenuItem_Bone_ContainWeak,
				this.toolStripMenuItem5,
				this.MenuItem_Bone_SelectBone});
			this.MenuItem_Bone.Name = "MenuItem_Bone";
			this.MenuItem_Bone.Size = new Size(98, 22);
			this.MenuItem_Bone.Text = "骨骼关联(&B)";
			// 
			// MenuItem_Bone_Update
			// 
			this.MenuItem_Bone_Update.Name = "MenuItem_Bone_Update";
			this.MenuItem_Bone_Update.ShortcutKeys = Keys.Control | Keys.U;
			this.MenuItem_Bone_Update.Size = new Size(203, 22);
			this.MenuItem_Bone_Update.Text = "更新列表(&U)";
			this.MenuItem_Bone_Update.Click += new EventHandler(this.MenuItem_Bone_Update_Click);
			// 
			// MenuItem_Bone_ContainWeak
			// 
			this.MenuItem_Bone_ContainWeak.Name = "MenuItem_Bone_ContainWeak";
			this.MenuItem_Bone_ContainWeak.Size = new Size(203, 22);
			this.MenuItem_Bone_ContainWeak.Text = "弱影响下也包含(&W)";
			this.MenuItem_Bone_ContainWeak.Click += new EventHandler(this.MenuItem_Bone_ContainWeak_Click);
			// 
			// toolStripMenuItem5
			// 
			this.toolStripMenuItem5.Name = "toolStripMenuItem5";
			this.toolStripMenuItem5.Size = new Size(200, 6);
			// 
			// MenuItem_Bone_SelectBone
			// 
			this.MenuItem_Bone_SelectBone.Name = "MenuItem_Bone_SelectBone";
			this.MenuItem_Bone_SelectBone.Size = new Size(203, 22);
			this.MenuItem_Bone_SelectBone.Text = "同时选择骨骼(&S)";
			this.MenuItem_Bone_SelectBone.Click += new EventHandler(this.MenuItem_Bone_SelectBone_Click);
			// 
			// clBone
			// 
			this.clBone.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.clBone.CheckOnClick = true;
			this.clBone.FormattingEnabled = true;
			this.clBone.Location = new Point(13, 118);
			this.clBone.Name = "clBone";
			this.clBone.Size = new Size(185, 214);
			this.clBone.TabIndex = 10;
			this.clBone.ItemCheck += new ItemCheckEventHandler(this.clBone_ItemCheck);
			this.clBone.SelectedIndexChanged += new EventHandler(this.clBone_SelectedIndexChanged);
			// 
			// rdSelect_Bone
			// 
			this.rdSelect_Bone.AutoSize = true;
			this.rdSelect_Bone.Location = new Point(13, 73);
			this.rdSelect_Bone.Name = "rdSelect_Bone";
			this.rdSelect_Bone.Size = new Size(109, 16);
			this.rdSelect_Bone.TabIndex = 6;
			this.rdSelect_Bone.Text = "权重关联骨骼";
			this.rdSelect_Bone.UseVisualStyleBackColor = true;
			this.rdSelect_Bone.CheckedChanged += new EventHandler(this.rdSelect_Bone_CheckedChanged);
			// 
			// chkSelectParts
			// 
			this.chkSelectParts.Appearance = Appearance.Button;
			this.chkSelectParts.AutoSize = true;
			this.chkSelectParts.Checked = true;
			this.chkSelectParts.CheckState = CheckState.Checked;
			this.chkSelectParts.Location = new Point(66, 92);
			this.chkSelectParts.Name = "chkSelectParts";
			this.chkSelectParts.Size = new Size(53, 22);
			this.chkSelectParts.TabIndex = 9;
			this.chkSelectParts.Text = "每部分";
			this.chkSelectParts.UseVisualStyleBackColor = true;
			this.chkSelectParts.CheckedChanged += new EventHandler(this.chkSelectParts_CheckedChanged);
			// 
			// btnPartsAll
			// 
			this.btnPartsAll.Location = new Point(123, 92);
			this.btnPartsAll.Name = "btnPartsAll";
			this.btnPartsAll.Size = new Size(26, 23);
			this.btnPartsAll.TabIndex = 11;
			this.btnPartsAll.Text = "全";
			this.btnPartsAll.UseVisualStyleBackColor = true;
			// 
			// btnPartsRev
			// 
			this.btnPartsRev.Location = new Point(150, 92);
			this.btnPartsRev.Name = "btnPartsRev";
			this.btnPartsRev.Size = new Size(26, 23);
			this.btnPartsRev.TabIndex = 11;
			this.btnPartsRev.Text = "反";
			this.btnPartsRev.UseVisualStyleBackColor = true;
			// 
			// btnPartsExt
			// 
			this.btnPartsExt.Location = new Point(177, 92);
			this.btnPartsExt.Name = "btnPartsExt";
			this.btnPartsExt.Size = new Size(26, 23);
			this.btnPartsExt.TabIndex = 11;
			this.btnPartsExt.Text = "除";
			this.btnPartsExt.UseVisualStyleBackColor = true;
			// 
			// PmxViewSelector
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.ClientSize = new Size(209, 341);
			this.Controls.Add(this.menuStrip1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnPartsRev);
			this.Controls.Add(this.txtIndexEnd);
			this.Controls.Add(this.txtIndexBegin);
			this.Controls.Add(this.btnPartsAll);
			this.Controls.Add(this.btnPartsExt);
			this.Controls.Add(this.clBone);
			this.Controls.Add(this.rdSelect_All);
			this.Controls.Add(this.chkSelectParts);
			this.Controls.Add(this.rdSelect_Manual);
			this.Controls.Add(this.clMorph);
			this.Controls.Add(this.rdSelect_Material);
			this.Controls.Add(this.clMaterial);
			this.Controls.Add(this.rdSelect_Bone);
			this.Controls.Add(this.rdSelect_VertexMorph);
			this.MainMenuStrip = this.menuStrip1;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new Size(225, 379);
			this.Name = "PmxViewSelector";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = SizeGripStyle.Hide;
			this.Text = "屏蔽顶点／材质";
			this.FormClosing += new FormClosingEventHandler(this.PmxViewSelector_FormClosing);
			this.contextMaterial.ResumeLayout(false);
			this.contextMorph.ResumeLayout(false);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
			ldr.Instance.load_resources(this);
		}

		#endregion
	}
}
