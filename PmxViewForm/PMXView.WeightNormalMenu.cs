/*
 * Handles the view form's single-key shortcuts and its menu commands for the camera origin, model
 * mirroring, vertex weight assignment, weight smoothing, normal editing and the VMD motion viewer.
 * Most handlers follow one sequence: read the vertex or bone selection from PmxDraw, return early
 * when it is empty, optionally ask the user to confirm, record an undo snapshot through
 * m_undoManager, change the model's vertices (often through CE helpers), then call
 * UpdateModel_Group or UpdateDraw so the renderer picks up the change. Each handler swallows every
 * exception, so a failure part way through leaves the model as far as it got, with no message. The
 * motion viewer is a single lazily created window held in m_vmdView, which its close handler
 * clears so the next request builds a new one. RefferToolState copies PmxDraw's current state back
 * into the toolbar buttons while m_initFlag is raised.
 */
using System;
using System.Threading;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using PEPlugin.View;

using PmxEditor;
using PmxLib;

using SlimDX;
using SlimDX.Direct3D9;
using VmdViewLib;

namespace PmxViewForm
{
	/// <summary>
	/// PMX File View Class
	/// </summary>
	partial class PMXView : Form, IPXPmxViewConnector,
		IPEPMDViewConnector,
		IPESizableWindowConnector, IPEBaseWindowConnector, IPXBodyJointVisibleChange
	{
		#region Form Event

		/// <summary>
		/// Single-key shortcuts that toggle toolbar buttons or drawing options. Any held modifier
		/// skips handling entirely, so Ctrl, Shift and Alt combinations are left to other handlers.
		/// Unlisted keys leave through the default branch before the redraw, so only recognized
		/// keys trigger UpdateDraw.
		/// </summary>
		private void PMXView_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.Control || e.Shift || e.Alt)
				{
					return;
				}

				switch (e.KeyCode)
				{
					case Keys.H:
						// The button is checked only while enabled, and RefferToolState disables
						// it in WeightMapping, EditKnife and EditExtension modes, so the shortcut
						// follows the same rule as the toolbar.
						if (tbOpC1_Handle.Enabled)
						{
							tbOpC1_Handle.Checked = !tbOpC1_Handle.Checked;
						}
						break;
					case Keys.E: tbOpC3_EffectDraw.Checked = !tbOpC3_EffectDraw.Checked; break;

					case Keys.D1: if (tbRegion0_Point.Enabled) { PmxDraw.SelectMode = (PMXDraw.SelectModeType.Point); } break;
					case Keys.D2: if (tbRegion1_Box.Enabled) { PmxDraw.SelectMode = (PMXDraw.SelectModeType.Box); } break;
					case Keys.D3: if (tbRegion2_Arc.Enabled) { PmxDraw.SelectMode = (PMXDraw.SelectModeType.Free); } break;
					case Keys.D4: if (tbRegion2_Arc.Enabled) { PmxDraw.SelectMode = (PMXDraw.SelectModeType.Arc); } break;
					case Keys.D5: if (tbRegion3_Face.Enabled) { PmxDraw.SelectMode = (PMXDraw.SelectModeType.Face); } break;
					case Keys.D6: if (tbRegion4_Phi.Enabled) { PmxDraw.SelectMode = (PMXDraw.SelectModeType.Phi); } break;

					case Keys.V: if (tbObj1_Vertex.Enabled) { tbObj1_Vertex.Checked = !tbObj1_Vertex.Checked; } break;
					case Keys.F: if (tbObj2_Face.Enabled) { tbObj2_Face.Checked = !tbObj2_Face.Checked; } break;
					case Keys.B: if (tbObj3_Bone.Enabled) { tbObj3_Bone.Checked = !tbObj3_Bone.Checked; } break;
					case Keys.D: if (tbObj4_Body.Enabled) { tbObj4_Body.Checked = !tbObj4_Body.Checked; } break;
					case Keys.J: if (tbObj5_Joint.Enabled) { tbObj5_Joint.Checked = !tbObj5_Joint.Checked; } break;

					case Keys.X: PmxDraw.Option_VertexEf.EnableVertex = !PmxDraw.Option_VertexEf.EnableVertex; break;
					case Keys.N:
						PmxDraw.Option_VertexEf.EnableNormal = !PmxDraw.Option_VertexEf.EnableNormal;
						// Selected-normal display is slaved to the normal flag, so one key turns
						// both on or both off together.
						PmxDraw.Option_VertexEf.EnableSelectedNormal = PmxDraw.Option_VertexEf.EnableNormal;
						break;

					case Keys.Z: vtCtrl.TB_FrontVertex.Checked = !vtCtrl.TB_FrontVertex.Checked; break;
					case Keys.W:
						if (PmxDraw.ShowState == PMXDraw.ShowStateType.SolidWire)
						{ PmxDraw.ShowState = PMXDraw.ShowStateType.Solid; }
						else
						{ PmxDraw.ShowState = PMXDraw.ShowStateType.SolidWire; }
						// View settings are rebuilt after switching between Solid and SolidWire so
						// the new show state takes effect.
						SettingView.InitializeView();
						break;
					case Keys.O: vtCtrl.TB_PerseOff.Checked = !vtCtrl.TB_PerseOff.Checked; break;

					default: return;
				}

				// Reached only when a listed key was handled.
				PmxDraw.UpdateDraw();
			}
			catch (Exception)
			{
			}
		}
		#endregion

		#region Camera
		private void MenuItem_CameraRotateOrg_Init_Click(object sender, EventArgs e)
		{
			try
			{
				PmxDraw.SetCameraOrigin(PMXDraw.CameraOriginType.Init);
			}
			catch (Exception)
			{
			}
		}

		private void MenuItem_CameraRotateOrg_Vertex_Click(object sender, EventArgs e)
		{
			try
			{
				PmxDraw.SetCameraOrigin(PMXDraw.CameraOriginType.Vertex);
			}
			catch (Exception)
			{
			}
		}

		private void MenuItem_CameraRotateOrg_Bone_Click(object sender, EventArgs e)
		{
			try
			{
				PmxDraw.SetCameraOrigin(PMXDraw.CameraOriginType.Bone);
			}
			catch (Exception)
			{
			}
		}

		private void MenuItem_CameraRotateOrg_Face_Click(object sender, EventArgs e)
		{
			try
			{
				PmxDraw.SetCameraOrigin(PMXDraw.CameraOriginType.Face);

				// Face mode also fits the camera to the selected faces, unlike the other origin
				// choices, which only move the rotation origin.
				PmxDraw.FitCamera_SelectedFace();
			}
			catch (Exception)
			{
			}
		}
		#endregion

		#region Model

		private void MenuItem_MirrorModel_Click(object sender, EventArgs e)
		{
			try
			{
				// The confirmation warns that mirroring also swaps the left and right sides of
				// part names, not only the shape.
				string msg = "镜像化模型." + Environment.NewLine + "不仅仅只有模型形状，连各部分名称的左右两侧都调换." + Environment.NewLine + Environment.NewLine + "可以吗？";
				if (MessageBox.Show(msg, "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) { return; }

				// The mirrored copy is built before the undo entry is recorded, so if
				// CreateMirrorModel throws, no ModelReplace entry is pushed; the snapshot is taken
				// while the current model is still the unmirrored one.
				var buf = CE.CreateMirrorModel(PmxDraw.Pmx);
				m_undoManager.SetUndo(LegacyUndoType.ModelReplace, -1);

				PmxDraw.UpdateModel(buf);

				// The whole model was replaced, so vertices, bones, IK, bodies and joints are all
				// flagged for rebuild.
				PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Vertex);
				PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Bone);
				PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.IK);
				PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Body);
				PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Joint);
			}
			catch (Exception)
			{
			}
		}
		#endregion

		#region Weight

		private void MenuItem_Weight_Init_Click(object sender, EventArgs e)
		{
			try
			{
				if (MessageBox.Show("要初始化全部权重设定吗？", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) { return; }

				// A WeightAll snapshot is taken before any weight is cleared, so one undo restores
				// every vertex.
				m_undoManager.SetUndo(LegacyUndoType.WeightAll, 0);

				for (int i = 0, iLen = PmxDraw.Pmx.VertexList.Count; i < iLen; i++)
				{
					PmxVertex data = PmxDraw.Pmx.VertexList[i];
					data.ClearWeight();
				}
				PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Weight = true });
			}
			catch (Exception)
			{
			}
		}

		private void MenuItem_Weight_SelectedInit_Click(object sender, EventArgs e)
		{
			try
			{
				int[] index = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex);
				// An empty selection returns before the confirmation dialog is shown.
				if (index.Length <= 0) { return; }

				if (MessageBox.Show("要初始化选择范围的权重设定吗？", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) { return; }

				// The undo buffer covers only the selected vertices, matching the set that is
				// cleared below.
				m_undoManager.SetUndo(m_undoManager.CreateVertexsBuffer(index));

				for (int i = 0, iLen = index.Length; i < iLen; i++)
				{
					PmxVertex data = PmxDraw.Pmx.VertexList[index[i]];
					data.ClearWeight();
				}
				PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Weight = true });
			}
			catch (Exception)
			{
			}
		}

		private void MenuItem_SelectHalfModel_Right_Click(object sender, EventArgs e)
		{
			try
			{
				// VertexIndexTable's keys are the candidate vertices; this Right handler passes
				// false and the Left handler passes true.
				int[] drawIndex = MirrorWeight.GetHalfModel_VertexIndex(PmxDraw.Pmx, PmxDraw.VertexIndexTable.Keys.ToArray(), false);
				PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, drawIndex);
				PmxDraw.UpdateDraw();
			}
			catch (Exception)
			{
			}
		}

		private void MenuItem_SelectHalfModel_Left_Click(object sender, EventArgs e)
		{
			try
			{
				int[] drawIndex = MirrorWeight.GetHalfModel_VertexIndex(PmxDraw.Pmx, PmxDraw.VertexIndexTable.Keys.ToArray(), true);
				PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, drawIndex);
				PmxDraw.UpdateDraw();
			}
			catch (Exception)
			{
			}
		}

		private void MenuItem_Weight_MirrorVertex_Click(object sender, EventArgs e)
		{
			try
			{
				int[] index = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex);
				if (index.Length <= 0) { return; }

				// The undo buffer is captured before the dialog opens but pushed only when the
				// dialog closes with Exec, so cancelling leaves the undo history untouched.
				var undoBuf = m_undoManager.ConvertUndoBuffer(LegacyUndoType.WeightAll, -1);

				using (MirrorWeightView dView = new MirrorWeightView())
				{
					dView.InitializeView(PmxDraw.Pmx, index, m_effectCount);
					dView.ShowDialog(this);

					if (dView.CloseState == MirrorWeightView.CloseStateType.Exec)
					{
						m_undoManager.SetUndo(undoBuf);
						// m_effectCount carries the dialog's EffectCount into the next time the
						// dialog is opened.
						m_effectCount = dView.EffectCount;
						PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Weight = true });
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Weight Set To Bone
		/// </summary>
		/// <param name="errMsg">Error Message </param>
		/// <returns>Bone index list (Length = 0 -> Not Selected)</returns>
		private int[] GetWeightSetToBone(bool errMsg = true)
		{
			// With OnlySelectedBone checked, the candidates are the selected bones, and an empty
			// selection shows an error when errMsg is true; otherwise every bone index is a
			// candidate, e.g. three bones give {0, 1, 2}. Callers treat an empty result as a
			// reason to stop.
			bool isSelected = MenuItem_Weight_Set_OnlySelectedBone.Checked;

			int[] boneList = null;
			if (isSelected)
			{
				boneList = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone);
				if (errMsg && (boneList.Length <= 0))
				{
					MessageBox.Show("没有选择骨骼.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
			else
			{
				boneList = Enumerable.Range(0, PmxDraw.Pmx.BoneList.Count).ToArray();
			}

			return boneList;
		}

		private void MenuItem_Weight_SetAtPosition_Click(object sender, EventArgs e)
		{
			try
			{
				int[] index = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex);
				if (index.Length <= 0) { return; }

				// The snapshot is taken before any weight changes and is pushed later even if no
				// vertex ends up reassigned.
				var undoBuf = m_undoManager.CreateVertexsBuffer(index);

				int[] boneList = GetWeightSetToBone(true);
				if ((boneList == null) || boneList.Length <= 0) { return; }

				Pmx pmx = PmxDraw.Pmx;

				int count = 0;
				if(MenuItem_Weight_Set_AtFace.Checked)
				{
					// Face mode asks CE for one bone index per selected vertex, passing 5.0f as a
					// parameter; boneIndex[i] is paired with index[i] by position, and entries
					// outside the bone list are skipped.
					int[] boneIndex = CE.GetNearBoneAtFace(pmx, index, boneList, 5.0f);

					for (int i = 0, iLen = boneIndex.Length; i < iLen; i++)
					{
						if (CP.InRange(pmx.BoneList, boneIndex[i]))
						{
							PmxVertex v = CP.SafeGet(pmx.VertexList, index[i]);
							if (v != null)
							{
								// Each assigned vertex ends with one bone at weight 1.0: weights
								// cleared, slot 0 set, then normalized.
								v.ClearWeight();

								v.Weight[0].Bone = boneIndex[i];
								v.Weight[0].Value = 1.0f;
								v.NormalizeWeight(false);

								count++;
							}
						}
					}
				}
				else 
				{
					for (int i = 0, iLen = index.Length; i < iLen; i++)
					{
						PmxVertex v = CP.SafeGet(pmx.VertexList, index[i]);
						if (v != null)
						{
							// Picks the bone nearest the vertex position, limited to the candidate
							// bones in boneList.
							int b = CE.GetNearBone(pmx.BoneList, v.Position, boneList);

							if (CP.InRange(pmx.BoneList, b))
							{
								v.ClearWeight();

								v.Weight[0].Bone = b;
								v.Weight[0].Value = 1.0f;
								v.NormalizeWeight(false);

								count++;
							}
						}
					}
				}

				m_undoManager.SetUndo(undoBuf);

				PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Weight = true });

				// count is the number of vertices actually reassigned; for example, 10 selected
				// with 2 getting no valid bone reports 8.
				MessageBox.Show(count.ToString() + " 部分顶点的权重设定完毕了.", "结果", MessageBoxButtons.OK);
			}
			catch (Exception)
			{
			}
		}

		private void MenuItem_Weight_SetAtAxis_Click(object sender, EventArgs e)
		{
			try
			{
				int[] index = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex);
				if (index.Length <= 0) { return; }

				var undoBuf = m_undoManager.CreateVertexsBuffer(index);

				int[] boneList = GetWeightSetToBone(true);
				if ((boneList == null) || boneList.Length <= 0) { return; }

				Pmx pmx = PmxDraw.Pmx;

				int count = 0;

				// Same flow as SetAtPosition, except that bones are matched through axes built
				// from the candidate bones instead of through bone positions.
				var axisList = CE.BoneAxis.FromPmx(pmx, boneList);
				if (MenuItem_Weight_Set_AtFace.Checked)
				{
					int[] boneIndex = CE.GetNearBoneAxisAtFace(pmx, index, axisList, 5.0f);

					for (int i = 0, iLen = boneIndex.Length; i < iLen; i++)
					{
						if (CP.InRange(pmx.BoneList, boneIndex[i]))
						{
							PmxVertex v = CP.SafeGet(pmx.VertexList, index[i]);
							if (v != null)
							{
								v.ClearWeight();

								v.Weight[0].Bone = boneIndex[i];
								v.Weight[0].Value = 1.0f;
								v.NormalizeWeight(false);

								count++;
							}
						}
					}
				}
				else
				{
					for (int i = 0, iLen = index.Length; i < iLen; i++)
					{
						PmxVertex v = CP.SafeGet(pmx.VertexList, index[i]);
						if (v != null)
						{
							int b = CE.GetNearBoneAxis(axisList, v.Position);

							if (CP.InRange(pmx.BoneList, b))
							{
								v.ClearWeight();

								v.Weight[0].Bone = b;
								v.Weight[0].Value = 1.0f;
								v.NormalizeWeight(false);

								count++;
							}
						}
					}
				}

				m_undoManager.SetUndo(undoBuf);

				PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Weight = true });

				MessageBox.Show(count.ToString() + " 部分顶点的权重设定完毕了.", "结果", MessageBoxButtons.OK);
			}
			catch (Exception)
			{
			}
		}
		#endregion

		#region VMD-View

		private void MenuItem_ShowVmdView_Click(object sender, EventArgs e)
		{
			try
			{
				ShowVmdView();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Unsubscribes from the closed viewer; the finally block clears m_vmdView even if
		/// unsubscribing throws, so ShowVmdView creates a new window next time.
		/// </summary>
		private void VmdView_FormClosed(object sender, FormClosedEventArgs e)
		{
			try
			{
				try
				{
					m_vmdView.FormClosed -= new FormClosedEventHandler(VmdView_FormClosed);
				}
				catch (Exception)
				{
				}
			}
			finally
			{
				m_vmdView = null;
			}
		}

		public void ShowVmdView()
		{
			// Wraps the current model in PmxS and opens the viewer with no motion.
			ShowVmdView(new PmxS(PmxDraw.Pmx), null, null);
		}
		/// <summary>
		/// The first call creates the viewer from the main device's parameters and subscribes to
		/// its close. Later calls reuse it: re-show it if hidden, stop playback, then load. A null
		/// pmx or vmd leaves that part of the viewer unchanged.
		/// </summary>
		public void ShowVmdView(PmxS pmx, Vmd vmd, string vmdPath)
		{
			if (m_vmdView == null)
			{
				m_vmdView = new VMDViewForm(GetDevicePara(), true);
				m_vmdView.FormClosed += new FormClosedEventHandler(VmdView_FormClosed);

				if(pmx != null)
				{
					m_vmdView.OpenPMX(pmx);
				}

				if(vmd != null)
				{
					m_vmdView.SetBuf(vmd, vmdPath);
				}

				m_vmdView.Show();
				m_vmdView.Focus();
			}
			else
			{
				if (!m_vmdView.Visible)
				{
					m_vmdView.Show();
				}
				m_vmdView.Focus();

				if (m_vmdView.IsPlaying)
				{
					m_vmdView.PlayStop();
					// A short pause after stopping playback, before a new model or motion is
					// loaded.
					Thread.Sleep(100);
				}

				if (pmx != null)
				{
					m_vmdView.OpenPMX(pmx);
				}

				if (vmd != null)
				{
					m_vmdView.SetBuf(vmd, vmdPath);
				}
			}
		}

		#endregion

		/// <summary>
		/// Get VMD-View Start Parameter
		/// </summary>
		/// <returns>Para List</returns>
		private string[] GetDevicePara()
		{
			string devParaType = "";
			string devParaProcess = "";
			string devParaCheck = "";

			#region Device

			// Maps the main renderer's device type to a -d argument; other device types add no
			// argument.
			switch (PmxDraw.Manager.DeviceType)
			{
				case DeviceType.Hardware:
					devParaType = "-d0";
					break;
				case DeviceType.Reference:
					devParaType = "-d1";
					break;
				case DeviceType.Software:
					devParaType = "-d2";
					break;
				default:
					break;
			}

			#endregion

			#region Create

			// The switch compares the whole CreateFlags value, so a value that combines one of
			// these with any other bit matches no case and adds no -v argument.
			switch (PmxDraw.Manager.CreateFlags)
			{
				case CreateFlags.SoftwareVertexProcessing: // 0x20
					devParaProcess = "-v2";
					break;
				case CreateFlags.HardwareVertexProcessing: // 0x40
					devParaProcess = "-v0";
					break;
				case CreateFlags.MixedVertexProcessing: // 0x80
					devParaProcess = "-v1";
					break;
				default:
					break;
			}

			#endregion

			// Only non-empty arguments are kept; e.g. Hardware with HardwareVertexProcessing gives
			// {"-d0", "-v0"}.
			List<string> paraBuf = new List<string>();

			if (devParaType != "") { paraBuf.Add(devParaType); }
			if (devParaProcess != "") { paraBuf.Add(devParaProcess); }
			if (devParaCheck != "") { paraBuf.Add(devParaCheck); }

			return paraBuf.ToArray();
		}

		#region Normal

		/// <summary>
		/// Needs both a vertex and a bone selection; only the first selected bone is used, and
		/// coefficient 1.0 means full averaging.
		/// </summary>
		private void MenuItem_Weight_Average_Click(object sender, EventArgs e)
		{
			try
			{
				int[] index = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex);
				if (index.Length <= 0) { return; }
				int[] boneIndex = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone);
				if (boneIndex.Length <= 0) { return; }
				int bone = boneIndex[0];

				if (MessageBox.Show("将要平均化选择范围的权重值.可以吗？", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) { return; }

				WeightSmooth_SelectedVertex(index, bone, 1.0f);

				PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Vertex = true });
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Same as Average, but with coefficient 0.5.
		/// </summary>
		private void MenuItem_Weight_AverageWeek_Click(object sender, EventArgs e)
		{
			try
			{
				int[] index = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex);
				if (index.Length <= 0) { return; }
				int[] boneIndex = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone);
				if (boneIndex.Length <= 0) { return; }
				int bone = boneIndex[0];

				if (MessageBox.Show("将要平滑化选择范围的权重值.可以吗？", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) { return; }

				WeightSmooth_SelectedVertex(index, bone, 0.5f);

				PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Vertex = true });
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// The user types the coefficient; the prompt describes 0.0 as no change, 0.5 as smoothing
		/// and 1.0 as averaging. Text that doesn't parse as a float does nothing, and the value is
		/// not clamped here.
		/// </summary>
		private void MenuItem_Weight_AverageWeekValue_Click(object sender, EventArgs e)
		{
			try
			{
				int[] index = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex);
				if (index.Length <= 0) { return; }
				int[] boneIndex = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone);
				if (boneIndex.Length <= 0) { return; }
				int bone = boneIndex[0];

				using (var dlg = new InputDialog())
				{
					dlg.SetLabelHeight(40, 40);
					dlg.LabelText = Environment.NewLine + "■平滑化系数 : 0.0～1.0" +
						Environment.NewLine + " 0.0 -> 无变化 | 0.5 -> 同平滑化 | 1.0 -> 同平均化";
					dlg.Text = "平滑化系数設定";

					dlg.TextString = "0.0";
					dlg.Size = new Size(dlg.Width + 30, dlg.Height);

					if (dlg.ShowDialog(this) == DialogResult.OK)
					{
						float cf;
						if (float.TryParse(dlg.TextString, out cf))
						{
							WeightSmooth_SelectedVertex(index, bone, cf);
							PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Vertex = true });
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// An index outside the vertex list throws while the list is gathered, before the undo
		/// entry is recorded, so nothing is pushed in that case. The WeightAll undo is recorded
		/// before CE.WeightSmoothing changes the vertices.
		/// </summary>
		private void WeightSmooth_SelectedVertex(int[] vertexIndex, int boneIndex, float cf)
		{
			List<PmxVertex> vertexList = new List<PmxVertex>();
			for (int i = 0, iLen = vertexIndex.Length; i < iLen; i++)
			{
				vertexList.Add(PmxDraw.Pmx.VertexList[vertexIndex[i]]);
			}

			m_undoManager.SetUndo(LegacyUndoType.WeightAll, -1);

			CE.WeightSmoothing(vertexList, boneIndex, cf);
		}

		#endregion

		private void MenuItem_Normal_Avg_Click(object sender, EventArgs e)
		{
			try
			{
				int[] index = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex);
				if (index.Length <= 0) { return; }

				// Snapshot of the selected vertices is taken before their normals are averaged.
				m_undoManager.SetUndo(m_undoManager.CreateVertexsBuffer(index, false));
				
				CE.AverageNormals(PmxDraw.Pmx.VertexList, index);

				PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Vertex = true });
			}
			catch (Exception)
			{
			}
		}

		private void MenuItem_Normal_NearAvg_Click(object sender, EventArgs e)
		{
			try
			{
				int[] index = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex);
				if (index.Length <= 0) { return; }

				// The default distance 0.001 is shown in the dialog; cancelling returns, and text
				// that doesn't parse shows an error and changes nothing.
				float near = 0.001f;

				bool error = false;
				using (var dlg = new InputDialog())
				{
					dlg.TextString = near.ToString();
					dlg.Text = "邻近顶点距离";
					if (dlg.ShowDialog(this) == DialogResult.OK)
					{
						if (!float.TryParse(dlg.TextString, out near))
						{
							error = true;
						}
					}
					else
					{
						return;
					}
				}
				if (error)
				{
					MessageBox.Show("邻近顶点的指定并不正确.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}

				m_undoManager.SetUndo(LegacyUndoType.WeightAll, -1);

				// Returns how many normals were adjusted; zero is reported as no nearby vertices
				// found.
				int adjustCount = CE.AverageNormals_NearVertex(PmxDraw.Pmx.VertexList, index, near);

				string msg = "";
				if (adjustCount > 0)
				{
					msg = adjustCount.ToString() + " 个法线完成平均化了.";
				}
				else
				{
					msg = "找不到邻近顶点.";
				}

				MessageBox.Show(msg, "结果", MessageBoxButtons.OK);

				PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Vertex = true });
			}
			catch (Exception)
			{
			}
		}

		private void MenuItem_Normal_AvgFaceNormal_Click(object sender, EventArgs e)
		{
			try
			{
				int[] index = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex);
				if (index.Length <= 0) { return; }

				if (!DlgProc.AskYN("将用与选择法线相关联面的面法线来进行平均化设定.可以吗？"))
				{
					return;
				}

				m_undoManager.SetUndo(m_undoManager.CreateVertexsBuffer(index, false));

				// Normals are averaged from the face normals of the faces around the selected
				// vertices.
				CE.AverageNormals_FaceNromal(PmxDraw.Pmx, index);

				PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Vertex = true });
			}
			catch (Exception)
			{
			}
		}

		private void MenuItem_Normal_Reverse_Click(object sender, EventArgs e)
		{
			try
			{
				int[] index = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex);
				if (index.Length <= 0) { return; }

				m_undoManager.SetUndo(LegacyUndoType.WeightAll, -1);

				for (int i = 0; i < index.Length; i++)
				{
					int n = index[i];
					// Vector3 is a value type, so nn is a copy; negating each component reverses
					// the normal's direction, and writing it back is what changes the vertex.
					Vector3 nn = PmxDraw.Pmx.VertexList[n].Normal;
					nn.X = -nn.X;
					nn.Y = -nn.Y;
					nn.Z = -nn.Z;
					PmxDraw.Pmx.VertexList[n].Normal = nn;
				}

				PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Vertex = true });
			}
			catch (Exception)
			{
			}
		}
		/// <summary>
		/// Restores the previous selection and redraws.
		/// </summary>
		private void MenuItem_UndoSelectObject_Click(object sender, EventArgs e)
		{
			try
			{
				PmxDraw.UndoSelected();
				PmxDraw.UpdateDraw();
			}
			catch (Exception)
			{
			}
		}

		#region Draw

		private void MenuItem_OptionVisible_Click(object sender, EventArgs e)
		{
			try
			{
				OptionVisible = !OptionVisible;
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Hides the sub and transform views, drops the models they hold, then forces a garbage
		/// collection.
		/// </summary>
		private void MenuItem_FreeSTView_Click(object sender, EventArgs e)
		{
			try
			{
				SubView.Visible = false;
				TransView.Visible = false;

				SubView.ClearPmx();
				TransView.ClearPmx();

				GC.Collect();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Copies PmxDraw's state into the toolbar buttons. m_initFlag stays raised while the
		/// buttons are set and is cleared in finally, even after a failure.
		/// </summary>
		private void RefferToolState()
		{
			try
			{
				m_initFlag = true;

				tbObj1_Vertex.Checked = (PmxDraw.EnableSelect_Vertex);
				tbObj2_Face.Checked = (PmxDraw.EnableSelect_Face);
				tbObj3_Bone.Checked = (PmxDraw.EnableSelect_Bone);
				tbObj4_Body.Checked = (PmxDraw.EnableSelect_Body);
				tbObj5_Joint.Checked = (PmxDraw.EnableSelect_Joint);

				// Every region button is unchecked first, so exactly the one matching SelectMode
				// ends checked, or none if no case matches.
				tbRegion0_Point.Checked = false;
				tbRegion1_Box.Checked = false;
				tbRegion2_Arc.Checked = false;
				tbRegion3_Face.Checked = false;
				tbRegion4_Phi.Checked = false;
				tbRegion5_Free.Checked = false;
				switch (PmxDraw.SelectMode)
				{
					case PMXDraw.SelectModeType.Point: tbRegion0_Point.Checked = true; break;
					case PMXDraw.SelectModeType.Box: tbRegion1_Box.Checked = true; break;
					case PMXDraw.SelectModeType.Arc: tbRegion2_Arc.Checked = true; break;
					case PMXDraw.SelectModeType.Face: tbRegion3_Face.Checked = true; break;
					case PMXDraw.SelectModeType.Phi: tbRegion4_Phi.Checked = true; break;
					case PMXDraw.SelectModeType.Free: tbRegion5_Free.Checked = true; break;
				}

				tbOpC1_Handle.Checked = (PmxDraw.EnableHandleEdit);
				tbOpC2_MultiView.Checked = (ViewSplitter.SplitShow);

				// Everything is enabled first; the mode switch below then disables what the
				// current mode forbids.
				tbTitle1_Select.Enabled = true;
				tbObj1_Vertex.Enabled = true;
				tbObj2_Face.Enabled = true;
				tbObj3_Bone.Enabled = true;
				tbObj4_Body.Enabled = true;
				tbObj5_Joint.Enabled = true;

				tbTitle2_Region.Enabled = true;
				tbRegion0_Point.Enabled = true;
				tbRegion1_Box.Enabled = true;
				tbRegion2_Arc.Enabled = true;
				tbRegion3_Face.Enabled = true;
				tbRegion4_Phi.Enabled = true;
				tbRegion5_Free.Enabled = true;
				tbOpC1_Handle.Enabled = true;

				switch (PmxDraw.OperateMode)
				{
					// WeightMapping, EditKnife and EditExtension disable the region buttons and
					// the handle button; WeightMapping also disables object selection and both
					// title buttons.
					case PMXDraw.OperateModeType.WeightMapping:
					case PMXDraw.OperateModeType.EditKnife:
					case PMXDraw.OperateModeType.EditExtension:
						tbRegion0_Point.Enabled = false;
						tbRegion1_Box.Enabled = false;
						tbRegion2_Arc.Enabled = false;
						tbRegion3_Face.Enabled = false;
						tbRegion4_Phi.Enabled = false;
						tbRegion5_Free.Enabled = false;
						tbOpC1_Handle.Enabled = false;

						if (PmxDraw.OperateMode == PMXDraw.OperateModeType.WeightMapping)
						{
							tbTitle1_Select.Enabled = false;
							tbObj1_Vertex.Enabled = false;
							tbObj2_Face.Enabled = false;
							tbObj3_Bone.Enabled = false;
							tbObj4_Body.Enabled = false;
							tbObj5_Joint.Enabled = false;

							tbTitle2_Region.Enabled = false;
						}
						break;
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				m_initFlag = false;
			}
		}
		#endregion
	}
}
