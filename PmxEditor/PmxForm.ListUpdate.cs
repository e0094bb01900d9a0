/*
 * Refreshes the form's list boxes, count labels and header/model-info controls from the loaded PMX
 * model. UpdateList_All runs its lambdas through Parallel.Invoke, but each lambda only queues a
 * method onto the UI thread with BeginInvoke, so every control update runs on the UI thread and
 * the order among them is not fixed. Each refresh sets the shared m_initFlag while it fills
 * controls and clears it in finally, even when formatting throws. Most lists go through the
 * generic UpdateList_BaseData with a PmxListFormat formatter per item, and the bone and morph
 * refreshes also update their node combo boxes afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using PmxLib;

namespace PmxEditor {
	partial class PmxForm : Form {
		/// <summary>
		/// *폼 모든 리스트를 갱신.
		/// (주의: 비동기 메소드 외 에서 호출할 것.)
		/// </summary>
		private void UpdateList_All() {
			// 비동기 호출.
			Parallel.Invoke(
				() => {
					// 헤더
					BeginInvoke(new Action(SetCtrl_Header));
				},
				() => {
					// 모델정보
					BeginInvoke(new Action(SetCtrl_ModelInfo));
				},
				() => {
					// 정점
					BeginInvoke(new Action(UpdateList_Vertex));
				},
				() => {
					// 면
					BeginInvoke(new Action(UpdateList_Face));
				},
				() => {
					// 재질
					BeginInvoke(new Action(UpdateList_Material));
				},
				() => {
					// 본
					BeginInvoke(new Action(UpdateList_Bone));
				},
				() => {
					// 모프
					BeginInvoke(new Action(UpdateList_Morph));
				},
				() => {
					// 노드
					BeginInvoke(new Action(UpdateList_Node));
				},
				() => {
					// 바디
					BeginInvoke(new Action(UpdateList_Body));
				},

				() => {
					// 드레스
					BeginInvoke(new Action(UpdateList_Joint));
				},

				() => {
					// 소프트바디
					BeginInvoke(new Action(UpdateList_SoftBody));
				}
			);
		}

		/// <summary>
		/// 현재 모델의 헤더 정보를 컨트롤에 반영.
		/// </summary>
		private void SetCtrl_Header() {
			// Delegates to the overload with the current model's header.
			SetCtrl_Header(m_pmx.Header);
		}

		/// <summary>
		/// 입력 헤더 정보를 컨트롤에 반영.
		/// </summary>
		/// <param name="header"></param>
		private void SetCtrl_Header(PmxHeader header) {
			try {
				m_initFlag = true;

				// Pmx 버전.
				lblInfo_PmxVer.Text = m_pmx.Header.Ver.ToString("#0.00");

				// 텍스트 인코딩
				if (header.ElementFormat.StringEnc == PmxElementFormat.StringEncType.Utf16) {
					// Index 0 stands for UTF-16 and 1 for UTF-8; any other encoding leaves the
					// combo with no selection (-1).
					cmbInfo_TextEnc.SelectedIndex = 0;
				}
				else if (header.ElementFormat.StringEnc == PmxElementFormat.StringEncType.Utf8) {
					cmbInfo_TextEnc.SelectedIndex = 1;
				}
				else {
					// 알수없음
					cmbInfo_TextEnc.SelectedIndex = -1;
				}

				// 추가UV개수.
				int uvacount = header.ElementFormat.UVACount;
				// The UV count is used directly as the combo index, so a count of 2 selects the
				// third item; a count outside the item range clears the selection instead of
				// throwing. Setting the index raises the SelectedIndexChanged handler that
				// rebuilds the per-vertex extra-UV choices.
				if (0 <= uvacount && uvacount < cmbInfo_UVA_Count.Items.Count) {
					cmbInfo_UVA_Count.SelectedIndex = uvacount;
				}
				else {
					// 유효하지 않음
					cmbInfo_UVA_Count.SelectedIndex = -1;
				}
			}
			catch (Exception) {
				// 모르는 예외
			}
			finally {
				// Cleared in finally so the flag never stays raised after an exception.
				m_initFlag = false;
			}
			return;
		}

		/// <summary>
		/// 현재 모델 정보를 컨트롤에 반영.
		/// </summary>
		private void SetCtrl_ModelInfo() {
			SetCtrl_ModelInfo(m_pmx.ModelInfo);
		}

		/// <summary>
		/// 입력 모델 정보를 컨트롤에 반영.
		/// </summary>
		/// <param name="info"></param>
		private void SetCtrl_ModelInfo(PmxModelInfo info) {
			try {
				m_initFlag = true;

				// jeModelInfo.IsJP chooses whether the primary or the E variant of the name and
				// comment is shown.
				bool jp = jeModelInfo.IsJP;

				// 모델 이름
				txtInfo_ModelName.Text = jp ? info.ModelName : info.ModelNameE;
				// 모델 코멘트
				txtInfo_Comment.Text = jp ? info.Comment : info.CommentE;
			}
			catch (Exception) {
				// 모르는 예외
			}
			finally {
				m_initFlag = false;
			}
			return;
		}

		/// <summary>
		/// 정점 정보 목록(컨트롤)을 갱신.
		/// </summary>
		private void UpdateList_Vertex() {
			try {
				m_initFlag = true;

				int count = m_pmx.VertexList.Count;
				lblVertex_Count.Text = count.ToString();
				// Items are added one at a time without BeginUpdate, unlike UpdateList_BaseData.
				lstVertex.Items.Clear();
				for (int i = 0; i < count; i++) {
					lstVertex.Items.Add(PmxListFormat.Vertex(m_pmx.VertexList[i], i));
				}
			}
			catch (Exception) {
				// 모르는 예외
			}
			finally {
				m_initFlag = false;
			}
			return;
		}

		/// <summary>
		/// 면 정보 목록(컨트롤)을 갱신.
		/// </summary>
		private void UpdateList_Face() {
			try {
				m_initFlag = true;

				// FaceList is a flat index list with three entries per triangle; integer division
				// means 10 entries give 3 faces and the trailing index is not listed.
				int count = m_pmx.FaceList.Count / 3;
				lblFace_Count.Text = count.ToString();
				lstFace.Items.Clear();
				for (int i = 0; i < count; i++) {
					// Face i reads entries i*3 to i*3+2, so face 2 uses entries 6, 7 and 8.
					int offset = i * 3;
					lstFace.Items.Add(
						PmxListFormat.Face(
							m_pmx.FaceList[offset],
							m_pmx.FaceList[offset + 1],
							m_pmx.FaceList[offset + 2],
							i
						)
					);
				}
			}
			catch (Exception) {
				// 모르는 예외
			}
			finally {
				m_initFlag = false;
			}
			return;
		}

		/// <summary>
		/// 모프 오프셋 정보 목록(컨트롤)을 갱신.
		/// </summary>
		/// <param name="sel">갱신 후 인덱스를 선두에 있게 할지.</param>
		private void UpdateList_MorphOffset(PmxMorph m, bool sel = false) {
			try {
				m_initFlag = true;

				int count = m.OffsetList.Count;
				lblMorphOffset_Count.Text = count.ToString();
				lstMorphOffset.Items.Clear();
				// The formatter depends on the morph kind; bone, impulse, material and group/flip
				// offsets are formatted together with the model list they index. A kind not in
				// this switch leaves the list empty while the label still shows the offset count.
				switch (m.Kind) {
					case PmxMorph.OffsetKind.Vertex:
						for (int i = 0; i < count; i++) {
							lstMorphOffset.Items.Add(PmxListFormat.MorphOffset_Vertex(m.OffsetList[i], i));
						}
						break;

					case PmxMorph.OffsetKind.Bone:
						for (int i = 0; i < count; i++) {
							lstMorphOffset.Items.Add(PmxListFormat.MorphOffset_Bone(m.OffsetList[i], m_pmx.BoneList, i));
						}
						break;

					case PmxMorph.OffsetKind.Impulse:
						for (int i = 0; i < count; i++) {
							lstMorphOffset.Items.Add(PmxListFormat.MorphOffset_Impulse(m.OffsetList[i], m_pmx.BodyList, i));
						}
						break;

					case PmxMorph.OffsetKind.Material:
						for (int i = 0; i < count; i++) {
							lstMorphOffset.Items.Add(PmxListFormat.MorphOffset_Material(m.OffsetList[i], m_pmx.MaterialList, i));
						}
						break;

					case PmxMorph.OffsetKind.Group:
					case PmxMorph.OffsetKind.Flip:
						for (int i = 0; i < count; i++) {
							lstMorphOffset.Items.Add(PmxListFormat.MorphOffset_Group(m.OffsetList[i], m_pmx.MorphList, i));
						}
						break;

					case PmxMorph.OffsetKind.UV:
						for (int i = 0; i < count; i++) {
							lstMorphOffset.Items.Add(PmxListFormat.MorphOffset_UV(m.OffsetList[i], i));
						}
						break;

					case PmxMorph.OffsetKind.UVA1:
					case PmxMorph.OffsetKind.UVA2:
					case PmxMorph.OffsetKind.UVA3:
					case PmxMorph.OffsetKind.UVA4:
						for (int i = 0; i < count; i++) {
							lstMorphOffset.Items.Add(PmxListFormat.MorphOffset_UVA(m.OffsetList[i], i));
						}
						break;
				}
			}
			catch (Exception) {
				// 모르는 예외
			}
			finally {
				m_initFlag = false;

				// Runs after m_initFlag is cleared, so the selection change is made with the flag
				// off; it has its own try because an exception thrown inside finally would
				// otherwise escape the method.
				if (sel && lstMorphOffset.Items.Count > 0) {
					try {
						lstMorphOffset.SelectedIndex = 0;
					}
					catch(Exception){
						// 모르는 예외
					}
				}
			}
		}

		/// <summary>
		/// Shared refresh for one list: writes the count to lbl_count when it is not null, then
		/// fills lst_ctrl with format(item, index) for each item in order.
		/// </summary>
		private void UpdateList_BaseData<T>(List<T> list, ListBox lst_ctrl, Label lbl_count, Func<T, int, string> format) {
			try {
				m_initFlag = true;

				int count = list.Count;
				if (lbl_count != null) {
					lbl_count.Text = count.ToString();
				}
				// Items are cleared before BeginUpdate; EndUpdate in finally pairs with it so the
				// control resumes drawing even if a formatter throws.
				lst_ctrl.Items.Clear();
				lst_ctrl.BeginUpdate();
				for (int i = 0; i < count; i++) {
					lst_ctrl.Items.Add(format(list[i], i));
				}
			}
			catch (Exception) {
				// 모르는 예외
			}
			finally {
				lst_ctrl.EndUpdate();
				m_initFlag = false;
			}
			return;
		}

		private void UpdateList_Material() {
			UpdateList_BaseData(
				Pmx.MaterialList,
				lstMaterial,
				lblMaterial_Count,
				(m, ix) => PmxListFormat.NXName(m, ix)
			);
		}

		/// <summary>
		/// 본 정보 목록(컨트롤)을 갱신.
		/// </summary>
		private void UpdateList_Bone() {
			// Rebuilds the bone list first, then calls UpdateCtrl_cmbNodeBone, so the combo
			// refresh comes after the list refresh.
			UpdateList_BaseData(
				Pmx.BoneList,
				lstBone,
				lblBone_Count,
				(b, ix) => PmxListFormat.NXName(b, ix)
			);

			// 본 대상 콤보박스도 갱신.
			UpdateCtrl_cmbNodeBone();
			return;
		}

		private void UpdateList_IKLink(PmxBone b) {
			// The IK link list has no count label, so null is passed and the label step is
			// skipped.
			UpdateList_BaseData(
				b.IK.LinkList,
				lstIKLink,
				null,
				(link, ix) => PmxListFormat.IKLink(link, Pmx.BoneList, ix)
			);
			return;
		}

		/// <summary>
		/// 모프 정보 목록(컨트롤)을 갱신.
		/// </summary>
		private void UpdateList_Morph() {
			// As with bones, UpdateCtrl_cmbNodeMorph is called only after the morph list is
			// rebuilt.
			UpdateList_BaseData(Pmx.MorphList, lstMorph,
				lblMorph_Count,
				(m, ix) => PmxListFormat.Morph(m, ix)
			);

			// 모프 대상 콤보박스도 갱신.
			UpdateCtrl_cmbNodeMorph();
			return;
		}

		/// <summary>
		/// 노드 목록(컨트롤)을 갱신.
		/// </summary>
		private void UpdateList_Node() {
			UpdateList_BaseData(
				Pmx.NodeList,
				lstNode, 
				lblNode_Count,
				(n, ix) => PmxListFormat.Node(n, ix)
			);
			return;
		}

		/// <summary>
		/// 노드 항목 목록(컨트롤)을 갱신.
		/// </summary>
		private void UpdateList_NodeElement(PmxNode n) {
			// The formatter receives both the bone and morph lists along with each element.
			UpdateList_BaseData(
				n.ElementList,
				lstNodeElement,
				lblNodeElement_Count,
				(el, ix) => PmxListFormat.NodeElement(el, Pmx.BoneList, Pmx.MorphList, ix)
			);
			return;
		}

		/// <summary>
		/// 바디 목록(컨트롤)을 갱신.
		/// </summary>
		private void UpdateList_Body() {
			// Bodies are formatted with the bone list, joints with the body list and soft bodies
			// with the material list.
			UpdateList_BaseData(
				Pmx.BodyList,
				lstBody,
				lblBody_Count,
				(b, ix) => PmxListFormat.Body(b, Pmx.BoneList, ix)
			);
			return;
		}

		/// <summary>
		/// 드레스 목록(컨트롤)을 갱신.
		/// </summary>
		private void UpdateList_Joint() {
			UpdateList_BaseData(
				Pmx.JointList,
				lstJoint,
				lblJoint_Count,
				(j, ix) => PmxListFormat.Joint(j, Pmx.BodyList, ix)
			);
			return;
		}

		/// <summary>
		/// 소프트 바디 목록(컨트롤)을 갱신.
		/// </summary>
		private void UpdateList_SoftBody() {
			UpdateList_BaseData(
				Pmx.SoftBodyList,
				lstSoftBody,
				lblSoftBody_Count,
				(s, ix) => PmxListFormat.SoftBody(s, Pmx.MaterialList, ix)
			);
		}
	}
}
