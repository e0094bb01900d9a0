using System;
using System.Linq;
using System.Windows.Forms;
using PmxLib;

namespace PmxEditor {
	internal partial class PmxForm : Form {
		/// <summary>
		/// 우클릭으로 선택행 이동.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Event_ListBoxRightClickSelected(object sender, MouseEventArgs e) {
			// Right-clicking a ListBox does not change its selection by itself, so this handler
			// moves the selection to the row under the cursor before any context menu reads
			// SelectedIndex.
			try {
				ListBox lb = sender as ListBox;
				if (lb == null)
					return;

				if (e.Button == MouseButtons.Right) {
					// 우클릭으로 선택이면, ListBox의 선택 행도 이동.
					// 이대로는 SelectedIndex .= -1 이 발생하지 않으므로 직접 돌림.
					int ix = lb.IndexFromPoint(e.Location);
					// IndexFromPoint returns a negative value when the click is below the last
					// item, and the selection is then left unchanged.
					if (ix >= 0) {
						// With at most one row selected, the selection is cleared first so that
						// SelectedIndexChanged fires even when the clicked row is already
						// selected. With a multi-selection the clear is skipped, so the other
						// selected rows stay selected.
						if (lb.SelectedIndices.Count <= 1) {
							lb.SelectedIndex = -1;
						}
						lb.SelectedIndex = ix;
					}
				}
			}
			catch (Exception) {
				// 모르는 예외
			}
		}

		/// <summary>
		/// 오른쪽 클릭 메뉴 설정.
		/// </summary>
		private void SetEvent_ListRightClick() {
			// Each list that has a right-click menu is hooked here. lstVertex, lstFace and
			// lstMorphOffset are not hooked, so right-clicking them leaves the selection as it is.
			lstMaterial.MouseDown += Event_ListBoxRightClickSelected;
			lstBone.MouseDown += Event_ListBoxRightClickSelected;
			lstMorph.MouseDown += Event_ListBoxRightClickSelected;
			lstNode.MouseDown += Event_ListBoxRightClickSelected;
			lstNodeElement.MouseDown += Event_ListBoxRightClickSelected;
			lstBody.MouseDown += Event_ListBoxRightClickSelected;
			lstJoint.MouseDown += Event_ListBoxRightClickSelected;
			lstSoftBody.MouseDown += Event_ListBoxRightClickSelected;
		}

		/// <summary>
		/// 폼 GUI요소 활성화/비활성화 변경 설정.
		/// </summary>
		private void SetEvent_EnableSetCtrl() {
			// 정점
			// 추가 UV 개수 지정
			cmbInfo_UVA_Count.SelectedIndexChanged += (sender, e) => {
				try {
					// A negative index appears while the header is being loaded with a UVA count
					// outside the combo range. In that case the per-vertex UVA controls are left
					// unchanged.
					if (cmbInfo_UVA_Count.SelectedIndex < 0)
						return;

					bool f = true;
					// Index 0 means no additional UV, so the UVA selector is emptied and its
					// inputs are disabled.
					if (cmbInfo_UVA_Count.SelectedIndex == 0) {
						cmbVertex_UVA.Items.Clear();
						f = false;
					}
					else {
						cmbVertex_UVA.Items.Clear();
						// The selector gets one entry per additional UV. For example, index 3
						// gives the entries 追加UV1 to 追加UV3.
						for (int i = 0; i < cmbInfo_UVA_Count.SelectedIndex; i++) {
							cmbVertex_UVA.Items.Add("追加UV" + (i + 1));
						}
						cmbVertex_UVA.SelectedIndex = 0;
					}
					SetCtrlEnable_UVCount(f);
				}
				catch (Exception) {
					// 모르는 예외
				}
			};
			// 가중치 변형 방식
			cmbVertex_Deform.SelectedIndexChanged += (sender, e) => {
				try {
					// Index i in these arrays controls bone field i and weight field i, so both
					// arrays must keep length 4 to match SetCtrlEnable_VertexWeight.
					bool[] bone_f = new bool[4];
					bool[] weight_f = new bool[4];
					bool sdef_f = false;
					// The cases follow the item order of cmbVertex_Deform, from BDEF1 to QDEF. An
					// index outside 0 to 4 leaves every field disabled.
					switch (cmbVertex_Deform.SelectedIndex) {
						case 0:
							// BDEF1 : 1개만 본.
							bone_f[0] = true;
							break;

						case 1:
							// BDEF2 : 2개 본, 가중치 0 유효. 1 무효.
							for (int i = 0; i < 2; i++) {
								bone_f[i] = true;
								weight_f[i] = true;
							}
							// For two-bone types only the first weight can be edited. The second
							// weight field is disabled; it is taken to be the complement of the
							// first.
							weight_f[1] = false;
							break;

						case 2:
							// BDEF4 : 4개 본, 가중치 유효.
							for (int i = 0; i < bone_f.Length; i++) {
								bone_f[i] = true;
								weight_f[i] = true;
							}
							break;

						case 3:
							// SDEF : 2개 본, 가중치0 유효. 1 무효. SDEF 유효.
							for (int i = 0; i < 2; i++) {
								bone_f[i] = true;
								weight_f[i] = true;
							}
							weight_f[1] = false;
							sdef_f = true;
							break;

						case 4:
							// QDEF : 4개 본, 가중치 유효.
							for (int i = 0; i < bone_f.Length; i++) {
								bone_f[i] = true;
								weight_f[i] = true;
							}
							break;
					}
					SetCtrlEnable_VertexWeight(bone_f, weight_f, sdef_f);
				}
				catch (Exception) {
					// 모르는 예외
				}
				return;
			};

			// 재질
			// Diffuse, Ambient 색 동기화 체크시 Ambient 비활성화.
			chkMaterial_SyncDiffAmb.CheckedChanged += (sender, e) => {
				try {
					SetCtrlEnable_SyncDifAmb(!chkMaterial_SyncDiffAmb.Checked);
				}
				catch (Exception) {
					// 모르는 예외
				}
				return;
			};

			// 본
			// IK체크시 IK설정 패널 활성화.
			chkBone_Flag_IK.CheckedChanged += (sender, e) => {
				try {
					SetCtrlEnable_IK(chkBone_Flag_IK.Checked);
				}
				catch (Exception) {
					// 모르는 예외
				}
				return;
			};
			// 본 대상에 따라 변위 방식의 유효/무효
			rdBone_ToBone.CheckedChanged += (sender, e) => {
				try {
					bool f = rdBone_ToBone.Checked;
					SetCtrlEnable_ToBone(f);
					// The bone target and the fixed offset exclude each other, so exactly one of
					// the two input groups is enabled.
					SetCtrlEnable_ToOffset(!f);
				}
				catch (Exception) {
					// 모르는 예외
				}
				return;
			};
			// 회전/변위 부여가 ON이면, 읽음 확인 부여 항목을 활성화.
			EventHandler check_changed_append = (sender, e) => {
				try {
					bool f = chkBone_AppendRot.Checked || chkBone_AppendTrans.Checked;
					SetCtrlEnable_BoneAppend(f);
				}
				catch (Exception) {
					// 모르는 예외
				}
				return;
			};
			chkBone_AppendRot.CheckedChanged += check_changed_append;
			chkBone_AppendTrans.CheckedChanged += check_changed_append;
			// 축 고정 체크가 변경되면, 축고정 방향을 변경.
			chkBone_Axis.CheckedChanged += (sender, e) => {
				try {
					bool f = chkBone_Axis.Checked;
					SetCtrlEnable_BoneAxis(f);
				}
				catch (Exception) {
					// 모르는 예외
				}
				return;
			};
			// 로컬축이 변경되면, 로컬축 설정을 변경.
			chkBone_Local.CheckedChanged += (sender, e) => {
				try {
					bool f = chkBone_Local.Checked;
					SetCtrlEnable_BoneLocal(f);
				}
				catch (Exception) {
					// 모르는 예외
				}
				return;
			};
			// 외부 부모가 변경되면, 외부 부모 설정을 변경.
			chkBone_ExtKey.CheckedChanged += (sender, e) => {
				try {
					bool f = chkBone_ExtKey.Checked;
					SetCtrlEnable_BoneExtKey(f);
				}
				catch (Exception) {
					// 모르는 예외
				}
				return;
			};

			// 드레스
			// 드레스 형식이 변경되면 제한 설정 UI를 변경.
			cmbJoint_Mode.SelectedIndexChanged += (sender, e) => {
				try {
					// The cast assumes that the item order of cmbJoint_Mode matches the JointKind
					// values. An index of -1 gives a value that matches no case, which leaves the
					// defaults in place.
					SetCtrlEnable_JointKind((PmxJoint.JointKind)cmbJoint_Mode.SelectedIndex);
				}
				catch (Exception) {
					// 모르는 예외
				}
				return;
			};

			// 소프트 바디
			// 설정 버튼 체크되면 설정 패널 표시, 아니면 숨기기.
			btnSoftBody_ShowConfigPanel.Click += (sender, e) => {
				try {
					// The enabled state of sbConfig serves as the open/closed flag. The form
					// height is always derived from FormStartSize, so toggling repeatedly never
					// makes the form grow or shrink step by step.
					if (sbConfig.Enabled) {
						Height = FormStartSize.Height;
						sbConfig.Visible = false;
						sbConfig.Enabled = false;
						btnSoftBody_ShowConfigPanel.Text = "↓详细设定";
					}
					else {
						sbConfig.Enabled = true;
						sbConfig.Visible = true;
						Height = FormStartSize.Height + sbConfig.Height;
						btnSoftBody_ShowConfigPanel.Text = "↑关闭";
					}
				}
				catch (Exception) {
					// 모르는 예외
				}
				return;
			};
		}

		private void SetCtrlEnable_UVCount(bool f) {
			cmbVertex_UVA.Enabled = f;
			txtVertex_UVA_X.Enabled = f;
			txtVertex_UVA_Y.Enabled = f;
			txtVertex_UVA_Z.Enabled = f;
			txtVertex_UVA_W.Enabled = f;
			return;
		}

		/// <summary>
		/// The b and w arrays must have at least 4 entries each; b[0] to b[3] and w[0] to w[3] are
		/// read without a length check.
		/// </summary>
		private void SetCtrlEnable_VertexWeight(bool[] b , bool[] w, bool sdef) {
			txtVertex_WeightBone0.Enabled = b[0];
			txtVertex_WeightBone1.Enabled = b[1];
			txtVertex_WeightBone2.Enabled = b[2];
			txtVertex_WeightBone3.Enabled = b[3];
			
			txtVertex_Weight0.Enabled = w[0];
			txtVertex_Weight1.Enabled = w[1];
			txtVertex_Weight2.Enabled = w[2];
			txtVertex_Weight3.Enabled = w[3];

			pnlVertex_SDEF.Enabled = sdef;
			return;
		}

		/// <summary>
		/// Diffuse와 Ambient의 색을 동기화하지 않을 때, 색 입력 활성화.
		/// </summary>
		/// <param name="f"></param>
		private void SetCtrlEnable_SyncDifAmb(bool f) {
			txtMaterial_Dif_R.Enabled = f;
			txtMaterial_Dif_G.Enabled = f;
			txtMaterial_Dif_B.Enabled = f;
			pictMaterial_Amb.Enabled = f;
			txtMaterial_Amb_R.Enabled = f;
			txtMaterial_Amb_G.Enabled = f;
			txtMaterial_Amb_B.Enabled = f;
			return;
		}

		/// <summary>
		/// IK 본일 때, IK 패널 활성화.
		/// </summary>
		/// <param name="f"></param>
		private void SetCtrlEnable_IK(bool f) {
			grpBone_IK.Enabled = f;
			return;
		}

		/// <summary>
		/// 본을 대상으로 하는 연결 설정 소스 활성화.
		/// </summary>
		/// <param name="f"></param>
		private void SetCtrlEnable_ToBone(bool f) {
			txtBone_ToBone.Enabled = f;
			lblBone_ToBone.Enabled = f;
			return;
		}

		/// <summary>
		/// 고정 변위를 대상으로 하는 연결 설정 소스 활성화.
		/// </summary>
		/// <param name="f"></param>
		private void SetCtrlEnable_ToOffset(bool f) {
			txtBone_ToOffsetX.Enabled = f;
			txtBone_ToOffsetY.Enabled = f;
			txtBone_ToOffsetZ.Enabled = f;
			return;
		}

		/// <summary>
		/// 회전/변위 읽음 설정을 활성화. ON/OFF.
		/// </summary>
		/// <param name="f"></param>
		private void SetCtrlEnable_BoneAppend(bool f) {
			chkBone_AppendLocal.Enabled = f;
			lblBone_AppendRatio.Enabled = f;
			txtBone_AppendRatio.Enabled = f;
			lblBone_AppendParent.Enabled = f;
			txtBone_AppendParent.Enabled = f;
			lblBone_AppendParentName.Enabled = f;
			return;
		}

		/// <summary>
		/// 본의 축 고정 설정 활성화. ON/OFF.
		/// </summary>
		/// <param name="f"></param>
		private void SetCtrlEnable_BoneAxis(bool f) {
			txtBone_AxisX.Enabled = f;
			txtBone_AxisY.Enabled = f;
			txtBone_AxisZ.Enabled = f;
			return;
		}

		/// <summary>
		/// 본의 로컬 축 설정 활성화. ON/OFF.
		/// </summary>
		/// <param name="f"></param>
		private void SetCtrlEnable_BoneLocal(bool f) {
			lblBone_LocalX.Enabled = f;
			txtBone_LocalX_X.Enabled = f;
			txtBone_LocalX_Y.Enabled = f;
			txtBone_LocalX_Z.Enabled = f;
			
			lblBone_LocalZ.Enabled = f;
			txtBone_LocalZ_X.Enabled = f;
			txtBone_LocalZ_Y.Enabled = f;
			txtBone_LocalZ_Z.Enabled = f;
			return;
		}

		/// <summary>
		/// 본의 외부 부모 설정 활성화. ON/OFF.
		/// </summary>
		/// <param name="f"></param>
		private void SetCtrlEnable_BoneExtKey(bool f) {
			lblBone_ExtKey.Enabled = f;
			txtBone_ExtKey.Enabled = f;
			return;
		}

		/// <summary>
		/// 모프의 종류별 UI 변경.
		/// </summary>
		/// <param name="kind"></param>
		private void SetCtrlEnable_MorphKind(PmxMorph.OffsetKind kind) {
			// 기본값(비활성
			bool ena_T = false;
			// Every group starts disabled. A kind that no case handles ends up with all offset
			// inputs off.
			bool ena_R = false;
			bool ena_G = false;
			bool ena_TZ = false;
			bool ena_TW = false;
			bool ena_M = false;

			// 종류로 활성/비활성 결정
			switch (kind) {
				case PmxMorph.OffsetKind.Vertex:
					ena_T = true;
					ena_TZ = true;
					break;

				case PmxMorph.OffsetKind.Bone:
					ena_T = true;
					ena_R = true;
					ena_TZ = true;
					break;

				case PmxMorph.OffsetKind.Material:
					ena_M = true;
					break;

				case PmxMorph.OffsetKind.UV:
					ena_T = true;
					break;

				case PmxMorph.OffsetKind.UVA1:
				case PmxMorph.OffsetKind.UVA2:
				case PmxMorph.OffsetKind.UVA3:
				case PmxMorph.OffsetKind.UVA4:
					ena_T = true;
					ena_TZ = true;
					ena_TW = true;
					break;

				case PmxMorph.OffsetKind.Group:
				case PmxMorph.OffsetKind.Flip:
					ena_G = true;
					break;

				case PmxMorph.OffsetKind.Impulse:
					ena_T = true;
					ena_R = true;
					ena_TZ = true;
					break;
			}

			// 선택된 종류에 따라 하나씩 활성화
			lblMorph_T.Enabled = ena_T;
			txtMorph_TX.Enabled = ena_T;
			txtMorph_TY.Enabled = ena_T;
			txtMorph_TZ.Enabled = ena_TZ;
			txtMorph_TW.Enabled = ena_TW;

			lblMorph_R.Enabled = ena_R;
			txtMorph_RX.Enabled = ena_R;
			txtMorph_RY.Enabled = ena_R;
			txtMorph_RZ.Enabled = ena_R;

			lblMorph_G.Enabled = ena_G;
			txtMorph_Ratio.Enabled = ena_G;

			lblMorph_M.Enabled = ena_M;
			btnMorph_EditMaterial.Enabled = ena_M;

			// The local checkbox is only used by Impulse offsets.
			chkMorph_Local.Enabled = (kind == PmxMorph.OffsetKind.Impulse);


			// 섞기 가능: 기본값으로 전부 섞기 가능.
			bool enableMerge_TO = true;
			// Slot 0 is UV and slots 1 to 4 are UVA1 to UVA4. A morph cannot be converted to its
			// own kind, so its own slot is cleared below.
			bool[] enableMergeSelf_TO = new bool[/* OffsetKind.UVA */5];
			for (int i = 0; i < enableMergeSelf_TO.Length; i++) {
				enableMergeSelf_TO[i] = true;
			}

			cmbMorph_KindTo.Enabled = true;
			btnMorph_KindTo.Enabled = true;
			// 종류별로 섞기 가능 여부 판정.
			switch (kind) {
				case PmxMorph.OffsetKind.Vertex:
					enableMerge_TO = false;
					break;
				case PmxMorph.OffsetKind.UV:
					enableMergeSelf_TO[0] = false;
					break;
				case PmxMorph.OffsetKind.UVA1:
					enableMergeSelf_TO[1] = false;
					break;
				case PmxMorph.OffsetKind.UVA2:
					enableMergeSelf_TO[2] = false;
					break;
				case PmxMorph.OffsetKind.UVA3:
					enableMergeSelf_TO[3] = false;
					break;
				case PmxMorph.OffsetKind.UVA4:
					enableMergeSelf_TO[4] = false;
					break;
				// Only Vertex, UV and UVA morphs can be converted. For every other kind the
				// convert controls are disabled, but the list below is still filled with all six
				// targets.
				default:
					cmbMorph_KindTo.Enabled = false;
					btnMorph_KindTo.Enabled = false;
					break;

			}

			// 일단 리스트를 비우고.
			MorphKindToList.Clear();
			cmbMorph_KindTo.Items.Clear();
			// 가능성 있음의 항목을 리스트에 추가.
			if (enableMerge_TO) {
				cmbMorph_KindTo.Items.Add("V:顶点");
				MorphKindToList.Add(PmxMorph.OffsetKind.Vertex);
			}
			if (enableMergeSelf_TO[0]) {
				cmbMorph_KindTo.Items.Add("UV:UV");
				MorphKindToList.Add(PmxMorph.OffsetKind.UV);
			}			
			if (enableMergeSelf_TO[1]) {
				cmbMorph_KindTo.Items.Add("U1:追加UV1");
				MorphKindToList.Add(PmxMorph.OffsetKind.UVA1);
			}			
			if (enableMergeSelf_TO[2]) {
				cmbMorph_KindTo.Items.Add("U2:追加UV2");
				MorphKindToList.Add(PmxMorph.OffsetKind.UVA2);
			}			
			if (enableMergeSelf_TO[3]) {
				cmbMorph_KindTo.Items.Add("U3:追加UV3");
				MorphKindToList.Add(PmxMorph.OffsetKind.UVA3);
			}			
			if (enableMergeSelf_TO[4]) {
				cmbMorph_KindTo.Items.Add("U4:追加UV4");
				MorphKindToList.Add(PmxMorph.OffsetKind.UVA4);
			}

			// OffsetKind 대응표에서 순서를 조작해놨으므로 주의.
			// 0:Group, 9:Flip
			// 1:Vertex
			// 2:Bone
			// 3:UV, 4:UVA1, 5:UVA2, 6:UVA3, 7:UVA4
			// 8:Material
			// 10:Impulse

		}

		/// <summary>
		/// 드레스 형식별 UI 변경.
		/// </summary>
		/// <param name="kind"></param>
		private void SetCtrlEnable_JointKind(PmxJoint.JointKind kind) {
			// 전부 활성화
			grpJoint_Limit.Enabled = true;
			grpJoint_Sp.Enabled = true;

			Action<bool,bool,bool> set_lim_mov = (label, low, high) => {
				lblJoint_Limit_Mov.Enabled = label;
				lblJoint_Limit_MovX.Enabled = label;
				lblJoint_Limit_MovY.Enabled = label;
				lblJoint_Limit_MovZ.Enabled = label;
				txtJoint_Limit_MovX_L.Enabled = low;
				txtJoint_Limit_MovY_L.Enabled = low;
				txtJoint_Limit_MovZ_L.Enabled = low;
				txtJoint_Limit_MovX_H.Enabled = high;
				txtJoint_Limit_MovY_H.Enabled = high;
				txtJoint_Limit_MovZ_H.Enabled = high;
				return;
			};
			set_lim_mov(true, true, true);
			Action<bool,bool,bool> set_lim_rot = (label, low, high) => {
				lblJoint_Limit_Rot.Enabled = label;
				lblJoint_Limit_RotX.Enabled = label;
				lblJoint_Limit_RotY.Enabled = label;
				lblJoint_Limit_RotZ.Enabled = label;
				txtJoint_Limit_RotX_L.Enabled = low;
				txtJoint_Limit_RotY_L.Enabled = low;
				txtJoint_Limit_RotZ_L.Enabled = low;
				txtJoint_Limit_RotX_H.Enabled = high;
				txtJoint_Limit_RotY_H.Enabled = high;
				txtJoint_Limit_RotZ_H.Enabled = high;
				return;
			};
			set_lim_rot(true, true, true);
			Action<bool, bool> set_cf_mov = (label, text) => {
				lblJoint_SpCf_Mov.Enabled = label;
				lblJoint_SpCf_MovX.Enabled = label;
				lblJoint_SpCf_MovY.Enabled = label;
				lblJoint_SpCf_MovZ.Enabled = label;
				txtJoint_Cf_MovX.Enabled = text;
				txtJoint_Cf_MovY.Enabled = text;
				txtJoint_Cf_MovZ.Enabled = text;
				return;
			};
			set_cf_mov(true, true);
			Action<bool, bool> set_cf_rot = (label, text) => {
				lblJoint_SpCf_Rot.Enabled = label;
				lblJoint_SpCf_RotX.Enabled = label;
				lblJoint_SpCf_RotY.Enabled = label;
				lblJoint_SpCf_RotZ.Enabled = label;
				txtJoint_Cf_RotX.Enabled = text;
				txtJoint_Cf_RotY.Enabled = text;
				txtJoint_Cf_RotZ.Enabled = text;
				return;
			};
			set_cf_rot(true, true);
			lblJoint_SpCf_Mov.Text = "移動 :";
			lblJoint_SpCf_Rot.Text = "旋转 :";
			lblJoint_Limit_Mov.Text = "移動 :";
			grpJoint_Sp.Text = "弹力";

			Action<bool> set_axis = (axf) => {
				lblJoint_AxisDir.Enabled = axf;
				cmbJoint_AxisDir.Enabled = axf;
				return;
			};
			set_axis(false);

			switch (kind) {
				case PmxJoint.JointKind.Spring6DOF:
					// 모두 기본값.
					break;

				case PmxJoint.JointKind.SixDof:
					// 弾性 사용할 수 없음.
					grpJoint_Sp.Enabled = false;
					break;

				case PmxJoint.JointKind.P2P:
					// 제한, 탄성 모두 사용할 수 없음.
					grpJoint_Limit.Enabled = false;
					grpJoint_Sp.Enabled = false;
					break;

				case PmxJoint.JointKind.ConeTwist:
					// 회전 범위 기반 이동 범위 비활성화.
					set_lim_mov(true, true, true);
					txtJoint_Limit_MovY_L.Enabled = false;
					txtJoint_Limit_MovY_H.Enabled = false;

					// 회전은 하한만.
					set_lim_rot(true, true, false);

					// 이름 변경.
					lblJoint_Limit_Mov.Text = "dp :";
					lblJoint_SpCf_Mov.Text = "fc :";
					lblJoint_SpCf_Rot.Text = "MtA :";
					grpJoint_Sp.Text = "界限／Mortar角";

					// 모두 축 고정. 축 설정이 필요.
					set_axis(true);
					break;

				case PmxJoint.JointKind.Slider:
					// 이동, 회전 모두 사용 못함.
					set_lim_mov(true, false, false);
					set_lim_rot(true, false, false);
					// x이동만 사용.
					lblJoint_Limit_Mov.Enabled = true;
					lblJoint_Limit_MovX.Enabled = true;
					txtJoint_Limit_MovX_L.Enabled = true;
					txtJoint_Limit_MovX_H.Enabled = true;
					// x회전만 사용.
					lblJoint_Limit_Rot.Enabled = true;
					lblJoint_Limit_RotX.Enabled = true;
					txtJoint_Limit_RotX_L.Enabled = true;
					txtJoint_Limit_RotX_H.Enabled = true;
					// 이름 변경.
					grpJoint_Sp.Text = "Mortar";

					// 모두 축 고정. 축 설정이 필요.
					set_axis(true);
					break;

				case PmxJoint.JointKind.Hinge:
					// Hinge has no movement limits at all; only the X rotation limit stays
					// enabled.
					set_lim_mov(false, false, false);
					set_lim_rot(true, false, false);
					// x회전만 사용.
					lblJoint_Limit_Rot.Enabled = true;
					lblJoint_Limit_RotX.Enabled = true;
					txtJoint_Limit_RotX_L.Enabled = true;
					txtJoint_Limit_RotX_H.Enabled = true;
					// 이름 변경.
					lblJoint_SpCf_Rot.Text = "MtA :";
					lblJoint_SpCf_Mov.Text = "fc :";
					grpJoint_Sp.Text = "界限／Mortar";

					// 모두 축 고정. 축 설정이 필요.
					set_axis(true);
					break;
			}
			return;
		}
	}
}
