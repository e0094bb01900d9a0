/*
 * Runs the editor's menu commands against the model held in m_pmx. The commands cover saving,
 * import and export through file dialogs, undo control and window options, and they repair or
 * restructure vertices, materials, bones and morphs. Each handler wraps its work in a try block
 * whose catch is empty, so any exception ends the command without a message. Commands that change
 * the model ask for confirmation, record an undo entry through UndoManager before mutating, and
 * then refresh the affected lists or register a view update.
 */
using PEPlugin;
using PEPlugin.Form;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.SDX;
using PEPlugin.Vmd;
using PmxLib;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Media.Media3D;

namespace PmxEditor
{
	internal partial class PmxForm : System.Windows.Forms.Form, PEPlugin.Pmx.IPXPmxConnector, PEPlugin.Pmd.IPEPmdConnector, PEPlugin.Form.IPEFormConnector
	{
		/// <summary>
		/// Writes in place only when the model counts as saved and its FilePath is non-empty and
		/// passes IsPmxPath. Otherwise the Save As flow runs, and the return stops a second save to
		/// the old path.
		/// </summary>
		private void MenuItem_Save_Click(object sender, EventArgs e)
		{
			try
			{
				if (!IsSaved
					|| string.IsNullOrEmpty(m_pmx.FilePath)
					|| !m_pmx.FilePath.IsPmxPath())
				{
					this.MenuItem_SaveAs_Click(this, EventArgs.Empty);
					return;
				}
				this.SavePMX(m_pmx.FilePath);
			}
			catch (Exception) { }
		}

		private void MenuItem_Import_Click(object sender, EventArgs e)
		{
			try
			{
				// LoadFromDlg gets a setup callback, the import filter and a completion callback.
				// The setup starts the dialog at the current model's location and allows several
				// files, and the completion passes every chosen name to ImportFiles.
				this.LoadFromDlg((OpenFileDialog dlg) =>
				{
					SetDlgInitialPath(dlg, m_pmx.FilePath, true);
					dlg.Multiselect = true;
				},
				this.PluginManager.DlgFilter_Import,
				(OpenFileDialog dlg) =>
				{
					this.ImportFiles(dlg.FileNames, true);
				});
			}
			catch (Exception) { }
		}

		private void MenuItem_Export_Click(object sender, EventArgs e)
		{
			try
			{
				this.SaveFromDlg((SaveFileDialog dlg) =>
				{
					// The suggested export name is the model path with its extension swapped for
					// ".x", so "a/b/model.pmx" becomes "a/b/model.x".
					string tFileName = Path.ChangeExtension(m_pmx.FilePath, ".x");
					SetDlgInitialPath(dlg, tFileName, false);
				},
				this.PluginManager.DlgFilter_Export,
				(SaveFileDialog dlg) =>
				{
					this.ExportFile(dlg.FileName);
				});
			}
			catch (Exception) { }
		}

		private void MenuItem_UpdateList_Click(object sender, EventArgs e)
		{
			try
			{
				this.UpdateList_All();
			}
			catch (Exception) { }
		}

		private void MenuItem_Undo_Click(object sender, EventArgs e)
		{
			try
			{
				// UndoManager is checked for null here before Undo and Redo are called.
				if (UndoManager != null)
					UndoManager.Undo();
			}
			catch (Exception) { }
		}

		private void MenuItem_Redo_Click(object sender, EventArgs e)
		{
			try
			{
				if (UndoManager != null)
					UndoManager.Redo();
			}
			catch (Exception) { }
		}

		private void MenuItem_ClearUndoBuf_Click(object sender, EventArgs e)
		{
			try
			{
				if (UndoManager != null)
				{
					// The user must answer Yes before the undo history is cleared, because Clear
					// discards every entry and cannot itself be undone.
					string tMsg = "可以清除Undo用的缓存吗？" + Environment.NewLine + "※目前以来的编辑无法Undo／Redo.";
					if (System.Windows.Forms.MessageBox.Show(tMsg, "确认", System.Windows.Forms.MessageBoxButtons.YesNo,
						System.Windows.Forms.MessageBoxIcon.Question) != DialogResult.Yes)
						return;
					UndoManager.Clear();
				}
			}
			catch (Exception) { }
		}

		private void MenuItem_Version_Click(object sender, EventArgs e)
		{
			try
			{
				using (VersionForm dlg = new VersionForm())
				{
					dlg.ShowDialog(this);
				}
			}
			catch (Exception) { }
		}

		private void MenuItem_TopMost_Click(object sender, EventArgs e)
		{
			try
			{
				// The check mark is toggled by hand and then copied to TopMost, so the menu state
				// and the window's always-on-top state stay in step.
				this.MenuItem_TopMost.Checked = !MenuItem_TopMost.Checked;
				this.TopMost = MenuItem_TopMost.Checked;
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Sets the JP/EN pair of each of the eight name editors so exactly one of the two is
		/// checked: true checks JP everywhere, false checks EN everywhere.
		/// </summary>
		private void ChangeJECtrl(bool j)
		{
			this.jeModelInfo.JP.Checked = j;
			this.jeMaterialName.JP.Checked = j;
			this.jeBoneName.JP.Checked = j;
			this.jeMorphName.JP.Checked = j;
			this.jeNodeName.JP.Checked = j;
			this.jeBodyName.JP.Checked = j;
			this.jeJointName.JP.Checked = j;
			this.jeSoftBodyName.JP.Checked = j;
			this.jeModelInfo.EN.Checked = !j;
			this.jeMaterialName.EN.Checked = !j;
			this.jeBoneName.EN.Checked = !j;
			this.jeMorphName.EN.Checked = !j;
			this.jeNodeName.EN.Checked = !j;
			this.jeBodyName.EN.Checked = !j;
			this.jeJointName.EN.Checked = !j;
			this.jeSoftBodyName.EN.Checked = !j;
		}
		private void MenuItem_ChangeJE_J_Click(object sender, EventArgs e)
		{
			try
			{
				this.ChangeJECtrl(true);
			}
			catch (Exception) { }
		}
		private void MenuItem_ChangeJE_E_Click(object sender, EventArgs e)
		{
			try
			{
				this.ChangeJECtrl(false);
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Repoints vertex weights whose bone index is out of range to bone 0 and counts the
		/// changes. For example, with 10 bones tLast is 9, so a non-zero weight on bone 12 or -1
		/// becomes bone 0, while a zero weight on bone 12 is left alone. With no bones tLast is -1,
		/// so every non-zero weight is repointed.
		/// </summary>
		public void MenuItem_VertexRepairBone_Click(object sender, EventArgs e)
		{
			try
			{
				if (!DlgProc.AskYN("要进行不参照骨骼的修正吗？")) return;
				// A snapshot of the whole vertex list is taken before the loop, so one Undo
				// restores every changed slot.
				UndoManager.SetUndo(LegacyUndoType.VertexList, 0);

				int tCnt = 0;
				int tLast = m_pmx.BoneList.Count - 1;
				int tMax = m_pmx.VertexList.Count;
				for (int i = 0; i < tMax; ++i)
				{
					var v = m_pmx.VertexList[i];
					for (int j = 0; j < 4; ++j)
					{
						// A slot with zero weight has no effect on the vertex, so its bone index
						// is not checked or counted.
						if (v.Weight[j].Value == 0) continue;
						int b = v.Weight[j].Bone;
						if (0 > b || tLast < b)
						{
							v.Weight[j].Bone = 0;
							++tCnt;
						}
					}
				}
				PmxView.RegisterUpdate();
				string tMsg = tCnt.ToString() + " 个骨骼权重设定修正完毕了";
				System.Windows.Forms.MessageBox.Show(tMsg, "结果",
					System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
			}
			catch (Exception) { }
		}

		public void MenuItem_VertexRepairInvalidNormal_Click(object sender, EventArgs e)
		{
			try
			{
				if (!DlgProc.AskYN("要检查顶点的法线吗？(检查时会有调整矢量长度的情况)")) return;
				// CE.CheckInvalidVertexNormal returns the indices of the bad normals, and the same
				// list is later passed to CE.RepairInvalidVertexNormal.
				List<int> err = CE.CheckInvalidVertexNormal(m_pmx.VertexList);
				int errCnt = err.Count;
				if (errCnt <= 0)
				{
					System.Windows.Forms.MessageBox.Show("无法确认不正确的法线.", "结果", System.Windows.Forms.MessageBoxButtons.OK);
					return;
				}
				string tMsg = "不正确的法线有 " + errCnt.ToString() + " 个 被确认了.要修正吗？";
				if (!DlgProc.AskYN(tMsg)) return;

				// The undo snapshot is taken only after the second confirmation, so declining the
				// repair leaves no undo entry.
				UndoManager.SetUndo(LegacyUndoType.VertexList, 0);
				CE.RepairInvalidVertexNormal(m_pmx, err);
				System.Windows.Forms.MessageBox.Show("修正完毕了.", "完毕", System.Windows.Forms.MessageBoxButtons.OK);
				PmxView.RegisterUpdate();
			}
			catch (Exception) { }
		}

		private void MenuItem_Vertex_SelectNonRefFace_Click(object sender, EventArgs e)
		{
			try
			{
				// The indices returned by CE.GetNonRefferFaceVertex become the view's vertex
				// selection. An empty result only shows a message and leaves the selection
				// unchanged.
				var tVertex = CE.GetNonRefferFaceVertex(m_pmx);
				if (tVertex.Length <= 0)
				{
					System.Windows.Forms.MessageBox.Show("无法确认单独(面非参照)顶点.", "结果", System.Windows.Forms.MessageBoxButtons.OK);
					return;
				}
				PmxViewForm.PMXDraw.SelectObjectType tObj = PmxViewForm.PMXDraw.SelectObjectType.Vertex;
				this.PmxView.PmxDraw.SetSelectedIndices(tObj, tVertex, true);
				this.PmxView.PmxDraw.UpdateDraw();
			}
			catch (Exception) { }
		}

		private void MenuItem_Vertex_Normalize_Click(object sender, EventArgs e)
		{
			try
			{
				if (!DlgProc.AskYN("要全部标准化顶点的权重信息吗？")) return;

				UndoManager.SetUndo(LegacyUndoType.VertexList, 0);
				// SDEF values are normalized first, and then every vertex's weights are normalized
				// with the checked state of MenuItem_Vertex_Normalize_WeightSum passed to
				// NormalizeWeight.
				m_pmx.NormalizeVertex_SDEF_C0();
				bool tExe0 = MenuItem_Vertex_Normalize_WeightSum.Checked;
				for (int i = 0; i < m_pmx.VertexList.Count; ++i)
				{
					m_pmx.VertexList[i].NormalizeWeight(tExe0);
				}
				System.Windows.Forms.MessageBox.Show("修正完毕了.", "完毕", System.Windows.Forms.MessageBoxButtons.OK);
				// Re-selecting the vertex list makes the edit panel show the normalized weights of
				// the current vertex.
				ReSelectListCtrl(lstVertex);
				PmxView.RegisterUpdate();
			}
			catch (Exception) { }
		}

		private void MenuItem_Vertex_NormalizeSDEF_C_Click(object sender, EventArgs e)
		{
			try
			{
				if (!DlgProc.AskYN("要将SDEF-C值从骨骼位置当中标准化吗？")) return;

				UndoManager.SetUndo(LegacyUndoType.VertexList, 0);
				m_pmx.NormalizeVertex_SDEF_C0();
				System.Windows.Forms.MessageBox.Show("修正完毕了.", "完毕", System.Windows.Forms.MessageBoxButtons.OK);
				PmxView.RegisterUpdate();
			}
			catch (Exception) { }
		}

		private void MenuItem_Vertex_BadSDEF_To_Click(object sender, EventArgs e)
		{
			try
			{
				// CE.GetSDEFVertex_BadBoneReffer lists the SDEF vertices it judges bad. An empty
				// list shows a message and stops the command.
				List<int> err = CE.GetSDEFVertex_BadBoneReffer(m_pmx);
				if (err.Count <= 0)
				{
					System.Windows.Forms.MessageBox.Show("发现了不正确的SDEF顶点.", "结果", System.Windows.Forms.MessageBoxButtons.OK);
					return;
				}
				string tMsg = "不正确的SDEF顶点有 " + err.Count.ToString() + " 个被发现了." + Environment.NewLine + "可以向BDEF2变换吗？";
				if (System.Windows.Forms.MessageBox.Show(tMsg, "确认", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question)
					!= System.Windows.Forms.DialogResult.Yes)
					return;

				// The undo buffer covers only the listed vertices rather than the whole vertex
				// list.
				UndoManager.SetUndo(UndoManager.CreateVertexsBuffer(err.ToArray(), false));

				for (int i = 0; i < err.Count; ++i)
				{
					var v = m_pmx.VertexList[err[i]];
					// Each listed vertex becomes BDEF2, and its SDEF flag is cleared so that no
					// SDEF data remains attached to a BDEF2 vertex.
					v.Deform = PmxVertex.DeformType.BDEF2;
					v.SDEF = false;
				}
				System.Windows.Forms.MessageBox.Show("变换完毕了.", "结果");
			}
			catch (Exception) { }
		}



		private void MenuItem_Material_JoinMono_Click(object sender, EventArgs e)
		{
			try
			{
				// Fewer than two materials leaves nothing to join.
				if (m_pmx.MaterialList.Count <= 1) return;

				if (!DlgProc.AskYN("要将材质归纳成一个吗？")) return;
				// The indices 0 to Count-1 are passed, so every material is merged into one. With
				// 5 materials the array is {0,1,2,3,4}.
				var list = Enumerable.Range(0, m_pmx.MaterialList.Count).ToArray();
				this.JoinMaterials(list);
			}
			catch (Exception) { }
		}

		private void MenuItem_Material_JoinSame_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_pmx.MaterialList.Count <= 1) return;
				if (!DlgProc.AskYN("要结合同一材质吗？")) return;

				// The colour tolerance is 1/256 (0.00390625). It is passed to JoinSameMaterial,
				// which decides which materials count as the same.
				const float c_defVal = 1 / 256f;
				this.JoinSameMaterial(c_defVal, true);
			}
			catch (Exception) { }
		}

		private void MenuItem_Material_JoinSameC_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_pmx.MaterialList.Count <= 1) return;
				const float c_defVal = 1 / 256f;

				float tDefVal = c_defVal;
				using (InputDialog dlg = new InputDialog())
				{
					dlg.Text = "相同时视为色値差";
					dlg.TextString = tDefVal.ToString();
					if (dlg.ShowDialog(this) != System.Windows.Forms.DialogResult.OK) return;
					// If the text does not parse, float.TryParse sets tDefVal to 0, so materials
					// are joined only when their colours match exactly.
					float.TryParse(dlg.TextString, out tDefVal);
				}
				this.JoinSameMaterial(tDefVal, true);
			}
			catch (Exception) { }
		}

		private void MenuItem_Material_SelectMask_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_pmx.MaterialList.Count <= 0) return;
				// This command acts only while the selector view is listing materials. The
				// materials checked there become the selection in the material list.
				if (PmxView.SelectView.ShowState != PmxViewForm.PmxViewSelector.VertexShowType.Material) return;
				int[] sel = PmxView.SelectView.GetCheckedMaterial();
				if (sel.Length <= 0) return;
				SetSelectedIndices(this.lstMaterial, sel);
			}
			catch (Exception) { }
		}

		#region ボーンメニュー
		public void MenuItem_Bone_Merge_Click(object sender, EventArgs e)
		{
			try
			{
				Dictionary<string, int> tDic;
				List<int> tList;
				// FindSameNameBone returns false when it finds no duplicate names, which ends the
				// command silently.
				if (!CE.FindSameNameBone(m_pmx, out tDic, out tList)) return;

				int cnt = tList.Count;
				// The count shown is tList.Count + 1, so 3 entries in tList are reported as 4
				// bones.
				string tMsg = "同名骨骼有 " + (cnt + 1).ToString() + " 个被确认了.要合并吗？";
				if (!DlgProc.AskYN(tMsg)) return;

				// A whole-model snapshot is recorded before CE.MergeSameNameBones, and afterwards
				// every list and the view are refreshed.
				UndoManager.SetUndo(LegacyUndoType.All, -1);
				CE.MergeSameNameBones(m_pmx, tDic, tList);
				UpdateList_All();
				UpdateView();
			}
			catch (Exception) { }
		}

		public void MenuItem_Bone_UnvisibleSet_Click(object sender, EventArgs e)
		{
			try
			{
				// The three names are excluded from hiding. The dictionary serves only as a lookup
				// set, and its values are not used.
				Dictionary<string, int> st = new Dictionary<string, int>();
				string[] ar = new string[] { "脚尖", "左脚尖", "右脚尖" };
				int arc = ar.Length;
				for (int i = 0; i < arc; ++i)
					st.Add(ar[i], i);

				string tMsg = "将骨骼名「～先」全部不显示.可以吗？" + Environment.NewLine + "※同时子接续变成0. 而且「(左右)脚尖」除外.";
				if (System.Windows.Forms.MessageBox.Show(tMsg, "确认", System.Windows.Forms.MessageBoxButtons.YesNo,
					System.Windows.Forms.MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes) return;

				List<int> lst = new List<int>();
				char t = '先';
				arc = m_pmx.BoneList.Count;
				for (int i = 0; i < arc; ++i)
				{
					PmxBone b = m_pmx.BoneList[i];
					// Only bones whose name ends in the character 先 are candidates.
					if (b.Name[b.Name.Length - 1] != t) continue;
					if (st.ContainsKey(b.Name)) continue;
					lst.Add(i);
				}
				if (lst.Count <= 0) return;

				UndoManager.SetUndo(LegacyUndoType.BoneList, 0);

				arc = lst.Count;
				for (int i = 0; i < arc; ++i)
				{
					int cur = lst[i];
					m_pmx.BoneList[cur].SetFlag(PmxBone.BoneFlags.CanVisible, false);
					// A hidden bone that links to a tail bone has its To_Bone set to -1, but its
					// To_Bone flag stays set.
					if (m_pmx.BoneList[cur].GetFlag(PmxBone.BoneFlags.To_Bone))
						m_pmx.BoneList[cur].To_Bone = -1;
				}
				this.UpdateList_Bone();
				this.UpdateView_Bone();
			}
			catch (Exception) { }
		}


		private void MenuItem_Bone_ToOffset_Click(object sender, EventArgs e)
		{
			try
			{
				string tMsg = "可以把「～先」骨骼(+不显示／親,付与親,IK并没有被参照) 相对表示化吗？(该骨骼会被删除)";
				if (!DlgProc.AskYN(tMsg)) return;

				// st stays empty in this command, so the name check further down never excludes a
				// bone.
				Dictionary<string, int> st = new Dictionary<string, int>();
				int arc = m_pmx.BoneList.Count;
				// refs is used as a set of every bone index that another bone references as
				// parent, append parent, IK target or IK link. CP.InRange skips -1 and any index
				// outside the list.
				Dictionary<int, int> refs = new Dictionary<int, int>(arc);
				for (int i = 0; i < arc; ++i)
				{
					PmxBone b = m_pmx.BoneList[i];
					int a = b.Parent;
					if (PmxLib.CP.InRange(m_pmx.BoneList, a) && !refs.ContainsKey(a)) refs.Add(a, 0);

					a = b.AppendParent;
					if (PmxLib.CP.InRange(m_pmx.BoneList, a) && !refs.ContainsKey(a)) refs.Add(a, 0);

					a = b.IK.Target;
					if (PmxLib.CP.InRange(m_pmx.BoneList, a) && !refs.ContainsKey(a)) refs.Add(a, 0);

					for (int j = 0; j < b.IK.LinkList.Count; ++j)
					{
						a = b.IK.LinkList[j].Bone;
						if (PmxLib.CP.InRange(m_pmx.BoneList, a) && !refs.ContainsKey(a)) refs.Add(a, 0);
					}
				}

				List<int> lst = new List<int>(arc);
				for (int i = 0; i < arc; ++i)
				{
					PmxBone b = m_pmx.BoneList[i];
					// A bone is removable only if it is hidden, referenced by nothing in refs, and
					// named with a final 先.
					if (b.GetFlag(PmxBone.BoneFlags.CanVisible)) continue;
					if (refs.ContainsKey(i)) continue;

					char t = '先';
					if (t != b.Name[b.Name.Length - 1]) continue;
					if (st.ContainsKey(b.Name)) continue;
					lst.Add(i);
				}
				if (lst.Count <= 0)
				{
					System.Windows.Forms.MessageBox.Show("对象并不存在.", "结果", System.Windows.Forms.MessageBoxButtons.OK);
					return;
				}
				// The candidate list becomes a lookup table, so each bone's To_Bone can be tested
				// against it in constant time.
				Dictionary<int, int> tList = PmxLib.CP.ListToTable(lst);

				UndoManager.SetUndo(LegacyUndoType.All, 0);

				// Offsets must be computed before RemoveBones, because removal deletes the target
				// bones and shifts later indices. For example, a bone at (0,10,0) whose tail bone
				// is at (0,12,1) gets To_Offset (0,2,1) and stops using the To_Bone link.
				for (int i = 0; i < arc; ++i)
				{
					PmxBone b = m_pmx.BoneList[i];
					if (!b.GetFlag(PmxBone.BoneFlags.To_Bone)) continue;
					if (!tList.ContainsKey(b.To_Bone)) continue;
					if (!PmxLib.CP.InRange(m_pmx.BoneList, b.To_Bone)) continue;
					b.To_Offset = m_pmx.BoneList[b.To_Bone].Position - b.Position;
					b.SetFlag(PmxBone.BoneFlags.To_Bone, false);
				}
				this.RemoveBones(lst.ToArray(), true, false);
				tMsg = lst.Count.ToString() + " 个骨骼已经改变了.";
				System.Windows.Forms.MessageBox.Show(tMsg, "结果", System.Windows.Forms.MessageBoxButtons.OK);
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Does the reverse of the offset conversion. Each bone that uses a non-zero To_Offset gets
		/// a new hidden child bone at Position + To_Offset, and its To_Bone link then points at
		/// that child.
		/// </summary>
		private void MenuItem_Bone_ConvertToOffset_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_pmx.BoneList.Count <= 0) return;

				List<int> sel = new List<int>();
				for (int i = 0; i < m_pmx.BoneList.Count; ++i)
				{
					var me = m_pmx.BoneList[i];
					if (me.GetFlag(PmxBone.BoneFlags.To_Bone)) continue;
					// A zero offset has no tail point to turn into a bone, so such bones are
					// skipped.
					if (me.To_Offset == SlimDX.Vector3.Zero) continue;
					sel.Add(i);
				}
				if (sel.Count <= 0)
				{
					System.Windows.Forms.MessageBox.Show("对象骨骼并不存在.", "结果", System.Windows.Forms.MessageBoxButtons.OK);
					return;
				}
				string tMsg = "将相对表示先返回「～尖」骨骼(不显示).可以吗？";
				if (!DlgProc.AskYN(tMsg)) return;

				UndoManager.SetUndo(LegacyUndoType.BoneList, 0);

				for (int j = 0; j < sel.Count; ++j)
				{
					int i = sel[j];
					PmxBone me = m_pmx.BoneList[i];
					PmxBone add = new PmxBone();
					add.Name = me.Name + "尖";
					add.Parent = i;
					add.Position = me.Position + me.To_Offset;
					add.SetFlag(PmxBone.BoneFlags.CanVisible, false);
					add.SetFlag(PmxBone.BoneFlags.To_Bone, false);

					// New bones are appended, so their index is Count-1 right after Add. With 20
					// bones, the first new child is bone 20 and the next is bone 21.
					m_pmx.BoneList.Add(add);
					me.SetFlag(PmxBone.BoneFlags.To_Bone, true);
					me.To_Bone = m_pmx.BoneList.Count - 1;
				}
				this.UpdateList_Bone();
				this.UpdateView_Bone();

				tMsg = sel.Count.ToString() + " 个骨骼追加完毕了.";
				System.Windows.Forms.MessageBox.Show(tMsg, "结果", System.Windows.Forms.MessageBoxButtons.OK);
			}
			catch (Exception) { }
		}

		private void MenuItem_Bone_OrderCheck_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				// Turning the check off resets the three bone reference labels to the normal text
				// colour. Turning it on while tab index 4 is shown re-applies the current bone
				// selection.
				if (!MenuItem_Bone_OrderCheck.Checked)
				{
					lblBone_Parent.ForeColor = SystemColors.ControlText;
					lblBone_ToBone.ForeColor = SystemColors.ControlText;
					lblBone_AppendParentName.ForeColor = SystemColors.ControlText;
				}
				else if (tabPmxData.SelectedIndex == 4)
				{
					ReSelectListCtrl(lstBone);
				}
			}
			catch (Exception) { }
		}

		private void MenuItem_Bone_LebelSort_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_pmx.BoneList.Count <= 1) return;
				// The dictionary collects the distinct Level values. If only one exists,
				// reordering is refused with a warning.
				Dictionary<int, int> d = new Dictionary<int, int>(m_pmx.BoneList.Count);
				for (int i = 0; i < m_pmx.BoneList.Count; ++i)
				{
					int l = m_pmx.BoneList[i].Level;
					if (!d.ContainsKey(l))
						d.Add(l, 0);
				}
				if (d.Keys.Count <= 1)
				{
					System.Windows.Forms.MessageBox.Show("将所有骨骼变成同一变形层.", "确认",
						System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
					return;
				}

				string tMsg = "变成同一变形阶层时替换骨骼顺序.可以吗？";
				if (System.Windows.Forms.MessageBox.Show(tMsg, "确认", System.Windows.Forms.MessageBoxButtons.YesNo,
					System.Windows.Forms.MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes) return;


				// 物理前後に骨骼の順序を入れ替える
				TransformModel tTransform = new TransformModel(m_pmx);
				// The new bone order is TransformModel's OrderA followed by OrderB.
				List<PmxBone> tNew = new List<PmxBone>(m_pmx.BoneList.Count);
				for (int i = 0; i < tTransform.OrderA.Length; ++i)
				{
					PmxBone b = tTransform.OrderA[i].Bone;
					tNew.Add(b);
				}
				for (int j = 0; j < tTransform.OrderB.Length; ++j)
				{
					PmxBone b = tTransform.OrderB[j].Bone;
					tNew.Add(b);
				}
				// If the combined length differs from the bone count, the command aborts before
				// any undo entry is recorded or the model is changed.
				if (tNew.Count != m_pmx.BoneList.Count)
				{
					System.Windows.Forms.MessageBox.Show("变换失败了.", "错误",
						System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
					return;
				}

				UndoManager.SetUndo(LegacyUndoType.All, 0);
				// EditWithRefIndex is given the Bone object type, and the lambda refills BoneList
				// in the new order with every Level reset to 0.
				m_pmx.EditWithRefIndex((PmxS pmx) =>
				{
					pmx.BoneList.Clear();
					for (int i = 0; i < tNew.Count; ++i)
					{
						tNew[i].Level = 0;
						pmx.BoneList.Add(tNew[i]);
					}
				}, PmxObjectIndexManager.ObjectType.Bone);

				this.UpdateList_All();
				this.UpdateView();
				System.Windows.Forms.MessageBox.Show("变换完毕了.", "结果");
			}
			catch (Exception) { }
		}


		public void MenuItem_Bone_AddParent_Click(object sender, EventArgs e)
		{
			try
			{
				// 親ボーン追加
				const string c_parName = "全ての親";
				string tMsg;

				// If bone 0 already has this name, the user is asked whether to add a second one.
				if (0 < m_pmx.BoneList.Count && m_pmx.BoneList[0].Name == c_parName)
				{
					tMsg = "已经制作完成了还要再追加吗？";
					if (System.Windows.Forms.MessageBox.Show(tMsg, "确认", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes) return;
				}
				else
				{
					tMsg = "要追加全ての親骨骼吗？";
					if (System.Windows.Forms.MessageBox.Show(tMsg, "确认", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes) return;
				}

				PmxBone bone = new PmxBone();
				bone.Name = c_parName;
				bone.Parent = -1;
				bone.SetFlag(PmxBone.BoneFlags.To_Bone, true);
				// The new bone is inserted at index 0, so To_Bone = 1 points at whichever bone was
				// first before the insert.
				bone.To_Bone = 1;
				bone.SetFlag(PmxBone.BoneFlags.Translation, true);

				// InsertBone is given UndoManager, and a false result stops the command with a
				// message before any parent is changed.
				if (!PmxEdit.InsertBone(m_pmx, bone, 0, UndoManager))
				{
					System.Windows.Forms.MessageBox.Show("失败了.", "错误",
						System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
					return;
				}

				int boneCount = m_pmx.BoneList.Count;
				// Every bone from index 1 on that had no parent (-1) becomes a child of the new
				// bone 0. A previous root at index 0 is now bone 1 and gets parent 0.
				for (int i = 1; i < boneCount; ++i)
				{
					if (m_pmx.BoneList[i].Parent == -1)
						m_pmx.BoneList[i].Parent = 0;
				}

				this.UpdateList_Bone();
				lstBone.SelectedIndex = 0;
				this.UpdateView_Bone();
			}
			catch (Exception) { }
		}


		#endregion


		public void MenuItem_Skin_Merge_Click(object sender, EventArgs e)
		{
			try
			{
				// モーフ名重複を探しておく
				Dictionary<string, int> d = new Dictionary<string, int>();
				List<int> r = new List<int>();
				int tCnt = m_pmx.MorphList.Count;
				for (int i = 0; i < tCnt; ++i)
				{
					string e2 = m_pmx.MorphList[i].Name;
					if (!d.ContainsKey(e2))
						d.Add(e2, i);
					else
						r.Add(i);
				}
				tCnt = r.Count;
				if (tCnt <= 0) return;

				string tMsg = "同名表情变换有 " + (tCnt + 1).ToString() + " 个被确认了.要合并吗？(结合对象仅同一种类型)";
				if (System.Windows.Forms.MessageBox.Show(tMsg, "确认", System.Windows.Forms.MessageBoxButtons.YesNo,
					System.Windows.Forms.MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes) return;

				// The morph list and the display frames (which drop and shift the merged morphs)
				// are grouped so one Undo reverses the whole merge.
				LegacyUndoBuffer u0 = UndoManager.ConvertUndoBuffer(LegacyUndoType.Morph_Vertex, -1);
				LegacyUndoBuffer u1 = UndoManager.ConvertUndoBuffer(LegacyUndoType.Morph_Node, -1);
				UndoManager.SetUndo(UndoManager.CreateGroupBuffer(new LegacyUndoBuffer[] { u0, u1 }));

				// Duplicates are joined from the highest index down. Any removal at cur then
				// leaves the earlier entries of r and the first-occurrence indices in d unshifted,
				// since those are all smaller.
				for (int i = tCnt - 1; i >= 0; --i)
				{
					int cur = r[i];
					string a = m_pmx.MorphList[cur].Name;
					int tar = d[a];
					CE.JoinMorph(m_pmx, new int[] { tar, cur }, true);
				}
				this.UpdateList_Morph();
				ReSelectListCtrl(lstNode);
				this.RegisterViewUpdate();
			}
			catch (Exception) { }
		}



		#region 表情メニュー
		// 表情枠の標準化
		public void MenuItem_NormalizeExpression_Click(object sender, EventArgs e)
		{
			try
			{
				if (!DlgProc.AskYN("要进行表情枠的标准化吗？(仅顶点表情变换的对象)")) return;
				// The node undo buffer is captured before NormalizeExpList edits the frames. It is
				// registered only if something was deleted or added; otherwise it is dropped.
				LegacyUndoBuffer tUndoInfo = UndoManager.ConvertUndoBuffer(LegacyUndoType.Morph_Node, -1);

				// 枠変更
				int deleteCount, newCount;
				PmxConvert.NormalizeExpList(m_pmx, out deleteCount, out newCount);

				string tMsg = "";
				if (deleteCount == 0 && newCount == 0)
				{
					tMsg = "没有修正项目.";
				}
				else
				{
					UndoManager.SetUndo(tUndoInfo);
					tMsg = "把不要項目 " + deleteCount.ToString()
						 + " 件, 把不足項目を " + newCount.ToString()
						 + " 件修正完毕了";
				}
				System.Windows.Forms.MessageBox.Show(tMsg, "结果", System.Windows.Forms.MessageBoxButtons.OK);

				// The node list is rebuilt through the callback while its selection is kept. The
				// node morph combo and the view are refreshed after it.
				ReSelectListCtrl(lstNode, () => this.UpdateList_Node());
				this.UpdateCtrl_cmbNodeMorph();
				this.RegisterViewUpdate();
			}
			catch (Exception) { }
		}

		#endregion

		private void MenuItem_Archive_Select_Click(object sender, EventArgs e)
		{
			try
			{
				// All the work happens in SelectFromArchive, and its exceptions are swallowed here
				// like those of the other handlers.
				this.SelectFromArchive();
			}
			catch (Exception) { }
		}
		
	}
}
