/*
 * Wires the menu, toolbar and keyboard commands for a skeleton of weight anchors attached to a PMX
 * model. These commands load and save anchor files, create anchors from selected bones, mirror
 * anchors, edit per-anchor weight settings and write anchor weights onto vertices. Most handlers
 * follow one pattern: return early when PmxDraw or Pmx.Skeleton is null, read the current
 * selection from PmxDraw, record an undo entry, change anchors through Pmx.Skeleton.AnchorManager,
 * then refresh with PmxDraw.UpdateModel_Group and UpdateAnchorList. Factory methods capture a
 * shape, deform type or flag in a closure, so one method serves several menu items. m_pskPath is
 * shared by load and save to remember the last file. Most handlers swallow exceptions, so a
 * failing step ends the handler silently unless that handler shows a message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PmxLib;
using SlimDX;
using PmxEditor;

using System.IO;

namespace PmxViewForm
{
	internal partial class PmxSkeletonView : Form
	{
		/// <summary>
		/// 加载骨骼
		/// </summary>
		/// <param name="path"></param>
		public bool LoadSkeleton( string path, bool onlyAnchor = true )
		{
			// The skeleton is created lazily on the first load, so FromFile always has an instance
			// to fill.
			if (Pmx.Skeleton == null)
			{
				Pmx.InitializeSkeleton();
			}

			// Event_SelectLoadSkeleton is passed as the callback that shows the load-option
			// dialog. A false result returns here, before any anchor colours or display flags are
			// touched.
			if (!Pmx.Skeleton.FromFile(path, onlyAnchor, Event_SelectLoadSkeleton))
			{
				MessageBox.Show("骨架数据载入失败了.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}

			// Each loaded anchor gets its default line colour before anchor drawing and anchor
			// selection are switched on.
			for (int i = 0; i < Pmx.Skeleton.AnchorManager.AnchorCount; i++)
			{
				PmxDraw.Option_Anchor.SetDefaultLineColor(Pmx.Skeleton.AnchorManager[i]);
			}
			PmxDraw.Option_Anchor.Enable = true;
			PmxDraw.EnableSelect_Anchor = true;

			// The order is: rebuild the model, flag a full redraw, refresh parameters, then
			// rebuild the anchor list and the bone box so the views show the new anchors.
			PmxDraw.UpdateModel();
			PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.All, true);
			RefferParameter();
			UpdateAnchorList();

			UpdateBoneBox();
			return true;
		}

		/// <summary>
		/// 事件-选择骨骼文件
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		private SkeletonLoadParameter Event_SelectLoadSkeleton(SkeletonData data)
		{
			// Stays null when the dialog ends with a result other than OK or Cancel, or when it
			// throws. An explicit Cancel instead yields a non-null parameter with Cancel set, so
			// the two outcomes can be told apart.
			SkeletonLoadParameter _NParam = null;

			try
			{
				// The using block disposes the dialog only after GetLoadParameter has been read
				// from it.
				using (SkeletonLoadSelectView _Form = new SkeletonLoadSelectView(Pmx, data))
				{
					DialogResult _dr = _Form.ShowDialog(this);

					if (_dr == DialogResult.OK)
					{
						_NParam = _Form.GetLoadParameter();
					}
					else if (_dr == DialogResult.Cancel)
					{
						_NParam = new SkeletonLoadParameter();
						_NParam.Cancel = true;
					}
				}
			}
			catch (System.Exception)
			{
			}

			return _NParam;
		}

		private void MenuItem_LoadSkeleton_Click(object sender, EventArgs e)
		{
			try
			{
				if(PmxDraw==null)
				{
					return;
				}

				string _filepath = "";

				m_initFlag = true;
				using (OpenFileDialog _ofd = new OpenFileDialog())
				{
					_ofd.FileName = _filepath;
					_ofd.Filter = "PSK文件 (*.psk)|*.psk|所有文件 (*.*)|*.*";
					_ofd.AddExtension = true;
					// The last used path wins. Otherwise the default is the model path with a .psk
					// extension, and this default is stored in m_pskPath even if the dialog is
					// cancelled.
					if (string.IsNullOrEmpty(m_pskPath))
					{
						// The default path is the model path with a .psk extension. For example, a
						// model at a\b.pmx suggests a\b.psk.
						if (!string.IsNullOrEmpty(Pmx.FilePath))
						{
							m_pskPath = Path.ChangeExtension(Pmx.FilePath, ".psk");
							_ofd.FileName = m_pskPath;
						}
					}
					else
					{
						_ofd.FileName = m_pskPath;
					}

					// Any result other than OK clears the path, so the empty-path check below
					// skips loading.
					if (_ofd.ShowDialog() == DialogResult.OK)
					{
						_filepath = _ofd.FileName;
					}
					else
					{
						_filepath = "";
					}
				}

				if (!string.IsNullOrEmpty(_filepath))
				{
					// A snapshot of the whole PMX is taken before loading, but it is registered
					// only after a successful load, so a failed load adds no undo entry.
					LegacyUndoBuffer _undo = UndoManager.ConvertUndoBuffer(LegacyUndoType.AllPmx, 0);
					// Passes false for onlyAnchor, unlike LoadSkeleton's default of true.
					if (LoadSkeleton(_filepath, false))
					{
						// The path is remembered only when the load succeeds.
						m_pskPath = _filepath;
						UndoManager.SetUndo(_undo);
					}
				}
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// 保存骨骼
		/// </summary>
		/// <param name="all">
		/// true : 标准
		/// false : 仅锚点</param>
		private void Event_SaveSkeleton(bool all)
		{
			if (PmxDraw == null || Pmx.Skeleton == null)
			{
				return;
			}

			// Anchor names are validated before any dialog opens. The first use of each name goes
			// into unique_name, and every later repeat is appended to dic_list. For example, names
			// A, B, A, "", A give noname_count 1 and dic_list [A, A], so a repeated name can
			// appear more than once in the message.
			IList<Anchor> alist = Pmx.Skeleton.AnchorManager.AnchorList;
			List<string> dic_list = new List<string>(alist.Count);
			int noname_count = 0;
			Dictionary<string, int> unique_name = new Dictionary<string, int>(alist.Count);
			for (int i = 0; i < alist.Count; i++)
			{
				string key = alist[i].Name;
				if (string.IsNullOrEmpty(key))
				{
					noname_count++;
				}
				else if (unique_name.ContainsKey(key))
				{
					dic_list.Add(key);
				}
				else
				{
					unique_name.Add(key, i);
				}
			}

			// Both problems are joined on separate lines under one heading, and any problem aborts
			// the save before the file dialog opens.
			string error_text = "";
			if (noname_count > 0)
			{
				error_text = "■未设定名称的锚点有 " + noname_count + " 个.";
			}
			if (dic_list.Count > 0)
			{
				if (error_text.Length > 0)
				{
					error_text += Environment.NewLine;
				}
				error_text += "■与下一个锚点名重复了(" + string.Join(",", dic_list) + ").";
			}
			if (error_text.Length > 0)
			{
				error_text = "请进行锚点名修正." + Environment.NewLine + error_text;
				MessageBox.Show(error_text, "错误", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			using (SaveFileDialog _ofd = new SaveFileDialog())
			{
				_ofd.Filter = "PSK文件 (*.psk)|*.psk|所有文件 (*.*)|*.*";
				_ofd.AddExtension = true;

				// Uses the same default-path rule as loading: the last path, otherwise the model
				// path with a .psk extension.
				if (string.IsNullOrEmpty(m_pskPath))
				{
					if (!string.IsNullOrEmpty(Pmx.FilePath))
					{
						m_pskPath = Path.ChangeExtension(Pmx.FilePath, ".psk");
						_ofd.FileName = m_pskPath;
					}
				}
				else
				{
					_ofd.FileName = m_pskPath;
				}

				if (_ofd.ShowDialog() == DialogResult.OK)
				{
					// Only the full save checks whether the chosen file is the model path with a
					// .psk extension. Answering anything but Yes returns without writing anything.
					if (all)
					{
						string tekito = Path.ChangeExtension(Pmx.FilePath, ".psk");
						if (_ofd.FileName == tekito)
						{
							error_text = "要与标准的锚点骨架相同名字保存吗" + Environment.NewLine + "可以吗？"
								+ Environment.NewLine + Environment.NewLine + "※使用自动保存也可以.";
							if (MessageBox.Show(error_text, "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
							{
								return;
							}
						}
					}

					// The `all` flag is passed through to ToFile. The plain save menu item passes
					// false, and the full save passes true.
					Pmx.Skeleton.ToFile(_ofd.FileName, all);
					// m_pskPath is updated only after ToFile returns. If it throws, the caller
					// shows an error and the remembered path stays the same.
					m_pskPath = _ofd.FileName;
				}
			}
		}

		private void MenuItem_SaveSkeleton_Click(object sender, EventArgs e)
		{
			try
			{
				// Exceptions from Event_SaveSkeleton, including those from ToFile, end up here and
				// produce the failure message.
				Event_SaveSkeleton(false);
			}
			catch (System.Exception)
			{
				MessageBox.Show("骨架数据保存失败了.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		private void MenuItem_SaveSkeletonAll_Click(object sender, EventArgs e)
		{
			try
			{
				Event_SaveSkeleton(true);
			}
			catch (System.Exception)
			{
				MessageBox.Show("骨架数据保存失败了.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		//权重变换
		private int[] GetAnchorFromBone(int[] bx)
		{
			// A null or empty bone list gives an empty result rather than null.
			if (bx == null || bx.Length <= 0)
			{
				return new int[0];
			}

			// The selected bone indices become dictionary keys for constant-time membership tests
			// inside the anchor loop.
			Dictionary<int, int> bx_dic = CP.ArrayToTable(bx);

			WeightAnchorManager manager = Pmx.Skeleton.AnchorManager;
			int ax_count = manager.AnchorCount;
			List<int> ax_list = new List<int>(ax_count);

			for (int i = 0; i < ax_count; i++)
			{
				Anchor ax = manager.AnchorList[i];
				if (ax != null)
				{
					int ax_bone = -1;
					// A child anchor is matched by its parent anchor's bone, one level up only.
					// For example, if anchor 3 is a child of anchor 1 and anchor 1 uses bone 7,
					// selecting bone 7 returns anchors 1 and 3.
					if (manager.IsChildAnchor(i))
					{
						ax_bone = manager.AnchorList[ax.ParentAnchor].Bone;
					}
					else
					{
						ax_bone = ax.Bone;
					}

					if (bx_dic.ContainsKey(ax_bone))
					{
						ax_list.Add(i);
					}
				}
			}

			// Indices are collected in ascending order, and each anchor appears at most once.
			return ax_list.ToArray();
		}

		/// <summary>
		/// 设定权重的事件附加
		/// </summary>
		private void InitializeWeightSetEvent()
		{
			//权重事件制作
			Func<Func<int[]>, string, EventHandler> make_event = new Func<Func<int[]>, string, EventHandler>(
				(axProc, msg) =>
				{
					// make_event pairs an anchor-index provider with a message prefix. The
					// provider runs at click time, so it sees the current selection. A null or
					// empty result ends the handler before the confirmation prompt.
					return new EventHandler( (sender, e) =>
					{
						try
						{
							if (  PmxDraw == null || Pmx.Skeleton == null )
							{
								return;
							}

							int[] abx_list = axProc();
							if ( abx_list == null || abx_list.Length <= 0 )
							{
								return;
							}

							if ( MessageBox.Show(msg + "将要设定骨骼权重.可以吗？", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes )
							{
								return;
							}


							// A vertex undo entry is recorded before WeightToVertex because that
							// call rewrites vertex weights. Only the weight group is then
							// refreshed.
							UndoManager.SetUndo( LegacyUndoType.Vertex, 0 );
							Pmx.Skeleton.AnchorManager.WeightToVertex( abx_list );
							PmxDraw.UpdateModel_Group( new PMXDraw.UpdatedEventArgs() { Weight = true } );
							MessageBox.Show("更新完毕了.", "结果", MessageBoxButtons.OK);

						}
						catch (System.Exception)
						{
							MessageBox.Show("失败了.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						}
					} );
				} );
			// Uses every anchor index from 0 to AnchorCount-1. The same handler instance is
			// attached to both the menu item and the toolbar button.
			EventHandler all_set_event = make_event(
					() =>
					{
						return Enumerable.Range(0, Pmx.Skeleton.AnchorManager.AnchorCount).ToArray();
					},
					"与全部锚点进行对比");

			MenuItem_SetWeight_AllAnchor.Click += all_set_event;
			tbSetWeight_All.Click += all_set_event;

			// Keeps only anchors whose Enable flag is true, the same flag that the
			// selected-visible command sets and the tree checkboxes mirror.
			EventHandler view_set_event = make_event(
					() =>
					{
						int ax_count = Pmx.Skeleton.AnchorManager.AnchorCount;
						List<int> list = new List<int>(ax_count);
						for (int i = 0; i < ax_count; i++)
						{
							if (Pmx.Skeleton.AnchorManager.AnchorList[i].Enable)
							{
								list.Add(i);
							}
						}

						return list.ToArray();
					},
					"与表述状态的锚点进行对比");

			MenuItem_SetWeight_Anchor.Click += view_set_event;
			tbSetWeight_Visible.Click += view_set_event;

			MenuItem_SetWeight_Bone.Click += make_event(
					() =>
					{
						// Selected bones are mapped to anchors through GetAnchorFromBone. With no
						// bone selected, null is returned and the handler ends without a prompt.
						int[] abx = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);

						if (abx == null || abx.Length <= 0)
						{
							return null;
						}

						return GetAnchorFromBone(abx);
					},
					"与选择骨骼对象的锚点进行对比");
		}

		//键盘快捷方式
		private void PmxSkeletonView_KeyDown(object sender, KeyEventArgs e)
		{
			//此页中 >  ctrl+D
			try
			{
				// Only Ctrl combinations are handled. The vertex buttons and the fix checkbox are
				// triggered only while they are enabled.
				if (e.Control)
				{
					switch (e.KeyCode)
					{
						case Keys.D:
							CMenuItem_Node_RemoveAnchor.PerformClick();
							break;

						case Keys.M:
							CMenuItem_Anchor_AddMirror.PerformClick();
							break;

						case Keys.NumPad1:
							if (btnVertex_S1.Enabled)
							{
								btnVertex_S1.PerformClick();
							}
							break;
						case Keys.NumPad2:
							if (btnVertex_S2.Enabled)
							{
								btnVertex_S2.PerformClick();
							}
							break;
						case Keys.NumPad3:
							if (btnVertex_S3.Enabled)
							{
								btnVertex_S3.PerformClick();
							}
							break;
						case Keys.NumPad4:
							if (btnVertex_S4.Enabled)
							{
								btnVertex_S4.PerformClick();
							}
							break;
						case Keys.NumPad5:
							if (btnVertex_S5.Enabled)
							{
								btnVertex_S5.PerformClick();
							}
							break;
						case Keys.NumPad6:
							if (btnVertex_S6.Enabled)
							{
								btnVertex_S6.PerformClick();
							}
							break;
						// Ctrl+Oem5 is accepted but does nothing.
						case Keys.Oem5:
							//ctrl+|
							break;
						case Keys.OemOpenBrackets:
							//ctrl+[
							CMenuItem_Node_Up.PerformClick();
							break;
						case Keys.OemCloseBrackets:
							//ctrl+]
							CMenuItem_Node_Down.PerformClick();
							break;
						case Keys.R:
							//ctrl+R
							//补正
							if (chkFixR.Enabled)
							{
								// Ctrl+R flips the checkbox state, which raises its normal
								// CheckedChanged handling.
								chkFixR.Checked = !chkFixR.Checked;
							}
							break;
						default:
							break;
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// 为项目菜单别批量添加事件
		/// </summary>
		private void InitializeMenuEvent()
		{
			//添加锚点事件
			// 再使用AnchorMenu中的AnchorShape（1开始的） ~ 权重1

			MenuItem_AddAnchor_Cube.Click += Event_AddAnchorFromBone_Click(AnchorShape.Cube);
			MenuItem_AddAnchor_Sphere.Click += Event_AddAnchorFromBone_Click(AnchorShape.Sphere);
			MenuItem_AddAnchor_Cylinder.Click += Event_AddAnchorFromBone_Click(AnchorShape.Cylinder);
			MenuItem_AddAnchor_Capsule.Click += Event_AddAnchorFromBone_Click(AnchorShape.Capsule);

			// Mirroring creates a new mirror anchor for each eligible selected anchor and inserts
			// it directly after its source.
			MenuItem_Anchor_AddMirror.Click += (sender, e) =>
			{
				try
				{
					if (PmxDraw == null || Pmx.Skeleton == null)
					{
						return;
					}

					// The selection is sorted ascending because the insertion loop below relies on
					// allow_index being in ascending order.
					int[] abx_check = PmxDraw.GetSelectedAnchorIndices(true);
					if (abx_check == null || abx_check.Length <= 0)
					{
						return;
					}

					List<int> llist = new List<int>(abx_check);
					llist.Sort();
					abx_check = llist.ToArray();

					WeightAnchorManager manager = Pmx.Skeleton.AnchorManager;
					List<int> allow_index = new List<int>(abx_check.Length);
					List<Anchor> mirror_clone = new List<Anchor>(abx_check.Length);
					List<Anchor> all_pos = CP.CloneList<Anchor>(manager.AnchorList);
					for (int i = 0; i < abx_check.Length; i++)
					{
						Anchor ax = CP.SafeGet<Anchor>(manager.AnchorList, abx_check[i]);
						// Eligible anchors are those that are not mirrors themselves, are not
						// child anchors and have no existing mirror. A null from ToMirrorAnchor
						// also skips the anchor.
						if (ax != null && !ax.IsMirror && !manager.IsChildAnchor(abx_check[i]))
						{
							int index;
							Anchor mirror = manager.GetMirrorAnchor(ax, out index);
							if (mirror == null)
							{
								Anchor to_mirror = manager.ToMirrorAnchor(abx_check[i]);
								if (to_mirror != null)
								{
									mirror_clone.Add(to_mirror);
									allow_index.Add(abx_check[i]);
									all_pos.Add(to_mirror);
								}
							}
						}
					}

					if (mirror_clone.Count <= 0)
					{
						MessageBox.Show("没有可能镜像化的选择对象.", "结果", MessageBoxButtons.OK);
						return;
					}

					if (MessageBox.Show("要镜像化选择对象吗？", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
						!= DialogResult.Yes)
					{
						return;
					}

					// The undo entry is recorded before EditWithRefIndex changes the anchor list.
					UndoManager.SetUndo(LegacyUndoType.AddAnchor, -1);
					Pmx.EditWithRefIndex(pmx =>
					{
						for (int i = 0; i < mirror_clone.Count; i++)
						{
							// Links are set in both directions while the indices in allow_index
							// still point at the original anchors, before anything is inserted.
							Anchor set = manager[allow_index[i]];
							mirror_clone[i].RefMirrorAnchor = set;
							set.RefMirrorAnchor = mirror_clone[i];
						}
						// Inserting from the end keeps the earlier target positions valid. For
						// example, with allow_index [2, 5], the mirror of 5 goes in at 6 first and
						// then the mirror of 2 goes in at 3. Working forward would shift the
						// anchor at 5 to 6 before its mirror is inserted.
						for (int i = mirror_clone.Count-1 ; i >= 0; i--)
						{
							manager.AnchorList.Insert(allow_index[i] + 1, mirror_clone[i]); 
						}
					}, PmxEditor.PmxObjectIndexManager.ObjectType.Anchor);

					PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });
					UpdateAnchorList();

				}
				catch (Exception)
				{
				}
			};

			MenuItem_Anchor_MirrorTo.Click += (sender, e) =>
			{
				//选择的对象变换覚到普通锚点.
				try
				{
					if (PmxDraw == null || Pmx.Skeleton == null)
					{
						return;
					}

					int[] abx_check = PmxDraw.GetSelectedAnchorIndices(true);
					if (abx_check == null || abx_check.Length <= 0)
					{
						return;
					}

					List<int> llist = new List<int>(abx_check);
					llist.Sort();
					abx_check = llist.ToArray();

					WeightAnchorManager manager = Pmx.Skeleton.AnchorManager;

					//收集镜像锚点再处理
					Dictionary<int, int> mirror_convert = new Dictionary<int, int>(abx_check.Length);
					// For a selected non-mirror anchor that has a partner, the partner's index is
					// used. A mirror anchor keeps its own index. Anchors without a partner are
					// skipped, and the dictionary removes duplicates when both partners are
					// selected.
					for (int i = 0; i < abx_check.Length; i++)
					{
						int index = abx_check[i];
						Anchor ax = CP.SafeGet<Anchor>(manager.AnchorList, index);
						if (ax != null)
						{
							if (!ax.IsMirror)
							{
								int master_index;
								Anchor master = manager.GetMirrorAnchor(ax, out master_index);
								if (master == null)
								{
									//不能镜像化的,被无视
									continue;
								}

								//被镜像化的锚点情報
								//master 为原始锚点,index为被镜象化的
								index = master_index;
							}

							//检查重复
							if (!mirror_convert.ContainsKey(index))
							{
								mirror_convert.Add(index, 0);
							}
						}
					}

					if (mirror_convert.Keys.Count <= 0)
					{
						return;
					}

					if (MessageBox.Show("要将选择对象变换成普通锚点吗？(无法再次镜像化).", "确认",
										 MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
					{
						return;
					}

					UndoManager.SetUndo( LegacyUndoType.AddAnchor, -1);
					// MirrorTo runs once per collected index.
					foreach (int item in mirror_convert.Keys)
					{
						Pmx.Skeleton.AnchorManager.MirrorTo(item);
					}

					PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });
					UpdateAnchorList();
				}
				catch (Exception)
				{
				}
			};

			MenuItem_Anchor_SelectedVisible.Click += (sender, e) =>
			{
				try
				{
					if (PmxDraw == null || Pmx.Skeleton == null)
					{
						return;
					}

					int[] abx_check = PmxDraw.GetSelectedAnchorIndices(true);
					if (abx_check == null || abx_check.Length <= 0)
					{
						return;
					}
					// Every anchor's Enable flag is set to whether it is selected, so all
					// unselected anchors are hidden.
					Dictionary<int, int> temp = CP.ArrayToTable(abx_check);

					try
					{
						// m_initFlag is raised while the tree checkboxes are changed and lowered
						// in finally, even if a step throws.
						m_initFlag = true;
						for (int i = 0; i < Pmx.Skeleton.AnchorManager.AnchorCount; i++)
						{
							Anchor ax = Pmx.Skeleton.AnchorManager.AnchorList[i];

							if ( temp.ContainsKey(i) )
							{
								ax.Enable = true;
							}
							else
							{
								ax.Enable = false;
							}

							//同时更新显示列表
							if (m_acToNodeTable.ContainsKey(i))
							{
								m_acToNodeTable[i].Checked = ax.Enable;
							}
						}
					}
					finally
					{
						m_initFlag = false;
					}

					PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });
				}
				catch (Exception)
				{
				}
			};

			// With bs true, only anchors currently in the given bone_deform mode change: B2S turns
			// BDEF2 into SDEF and S2B turns SDEF into BDEF2. The To entries pass bs false, so
			// every selected anchor changes and the third argument has no effect.
			MenuItem_WeightMode_B2S.Click += Event_Anchor_ChangeWeightMode_Click(PmxVertex.DeformType.SDEF, true, PmxVertex.DeformType.BDEF2);
			MenuItem_WeightMode_S2B.Click += Event_Anchor_ChangeWeightMode_Click(PmxVertex.DeformType.BDEF2, true, PmxVertex.DeformType.SDEF);
			MenuItem_WeightMode_ToB1.Click += Event_Anchor_ChangeWeightMode_Click(PmxVertex.DeformType.BDEF1, false, PmxVertex.DeformType.BDEF2);
			MenuItem_WeightMode_ToB2.Click += Event_Anchor_ChangeWeightMode_Click(PmxVertex.DeformType.BDEF2, false, PmxVertex.DeformType.BDEF2);
			MenuItem_WeightMode_ToB4.Click += Event_Anchor_ChangeWeightMode_Click(PmxVertex.DeformType.BDEF4, false, PmxVertex.DeformType.BDEF2);
			MenuItem_WeightMode_ToQ.Click += Event_Anchor_ChangeWeightMode_Click(PmxVertex.DeformType.QDEF, false, PmxVertex.DeformType.BDEF2);
			MenuItem_WeightMode_ToS.Click += Event_Anchor_ChangeWeightMode_Click(PmxVertex.DeformType.SDEF, false, PmxVertex.DeformType.BDEF2);

			MenuItem_Anchor_Weight_Enable.Click += Event_Anchor_Weight_Enable_Click(true);
			MenuItem_Anchor_Weight_Disable.Click += Event_Anchor_Weight_Enable_Click(false);

			MenuItem_Guide_Axis.Click += Event_Anchor_ChangeGuide_Click(AnchorGuideType.Axis);
			MenuItem_Guide_Distance.Click += Event_Anchor_ChangeGuide_Click(AnchorGuideType.Distance);
			MenuItem_Guide_None.Click += Event_Anchor_ChangeGuide_Click(AnchorGuideType.None);

			// The four flags choose which masks are cleared: all four together, or one each for
			// material, material ex, vertex and vertex ex.
			MenuItem_Anchor_ClearMask_All.Click += Event_Anchor_ClearMask_Click(true, true, true, true);
			MenuItem_Anchor_ClearMask_Material.Click += Event_Anchor_ClearMask_Click(true, false, false, false);
			MenuItem_Anchor_ClearMask_MaterialEx.Click += Event_Anchor_ClearMask_Click(false, true, false, false);
			MenuItem_Anchor_ClearMask_Vertex.Click += Event_Anchor_ClearMask_Click(false, false, true, false);
			MenuItem_Anchor_ClearMask_VertexEx.Click += Event_Anchor_ClearMask_Click(false, false, false, true);

			// The same factory serves both items, with true to fix positions and false to cancel
			// the fix.
			MenuItem_Anchor_FixPos.Click += Event_Anchor_FixPos_Click(true);
			MenuItem_Anchor_FixPosCancel.Click += Event_Anchor_FixPos_Click(false);


			#region 主菜单事件

			#region 节点菜单

			// Collects the bone index of every checked bone node in the tree and selects those
			// bones in the parent view. An empty list leaves the selection unchanged.
			MenuItem_SelectCheckedBone.Click += (sender, e) =>
			{
				try
				{
					List<int> bx_list = new List<int>();
					foreach (TreeNode item in m_nodeToBoneTable.Keys)
					{
						if (item.Checked)
						{
							bx_list.Add(m_nodeToBoneTable[item]);
						}
					}

					if (bx_list.Count > 0)
					{
						ParentView.PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Bone, bx_list.ToArray(), true);
						ParentView.PmxDraw.UpdateDraw();
					}
				}
				catch (Exception)
				{
				}
			};

			// The vertex indices of every checked anchor are gathered into one list and set as the
			// AnchorVertex selection. Nothing changes when no anchor node is checked.
			MenuItem_SelectCheckedAnchor.Click += (sender, e) =>
			{
				try
				{
					List<int> ax_list = new List<int>();
					foreach (TreeNode item in m_nodeToAnchorTable.Keys)
					{
						if (item.Checked)
						{
							ax_list.Add(m_nodeToAnchorTable[item]);
						}
					}

					if (ax_list.Count > 0)
					{
						List<int> av_list = new List<int>();
						for (int i = 0; i < ax_list.Count; i++)
						{
							av_list.AddRange(Pmx.Skeleton.AnchorManager.GetAnchorVertexIndices(ax_list[i]));
						}

						PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.AnchorVertex, av_list.ToArray(), true);
						ParentView.PmxDraw.UpdateDraw();
					}
				}
				catch (Exception)
				{
				}
			};

			#endregion


			#endregion


		}

		#region 事件System.EventHandler的制作

		/// <summary>
		/// 从骨骼制作锚点（生成），从意义上可以认为是选择lineTypo
		/// </summary>
		/// <param name="shape"></param>
		/// <returns></returns>
		private EventHandler Event_AddAnchorFromBone_Click( AnchorShape shape)
		{
			return new EventHandler(
				(sender, e) =>
				{
					try
					{
						if (PmxDraw == null || Pmx.Skeleton == null)
						{
							return;
						}

						int[] sel_bones = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);
						if (sel_bones == null || sel_bones.Length <= 0)
						{
							return;
						}

						List<Anchor> add_anchor_list = new List<Anchor>(sel_bones.Length);
						//检查影响体积
						bool default_size_flag = !MenuItem_AddAnchor_NonSize.Checked;
						for (int i = 0; i < sel_bones.Length; i++)
						{
							Anchor ax = null;
							// Mesh and unknown shapes create no anchor, so they add nothing to the
							// list.
							switch (shape)
							{
								case AnchorShape.Cube:
									ax = new CubeAnchor(Pmx);
									break;
								case AnchorShape.Sphere:
									ax = new SphereAnchor(Pmx);
									break;
								case AnchorShape.Cylinder:
									ax = new CylinderAnchor(Pmx);
									break;
								case AnchorShape.Capsule:
									ax = new CapsuleAnchor(Pmx);
									break;
								case AnchorShape.Mesh:
									break;
								default:
									break;
							}

							if (ax != null)
							{
								// Bones outside BoneList are skipped through SafeGet, and anchors
								// for which SetAnchorPara returns false are dropped.
								PmxBone bone = CP.SafeGet<PmxBone>(Pmx.BoneList, sel_bones[i]);
								if (bone != null)
								{
									if (SetAnchorPara(ax, shape, sel_bones[i], bone.Name, default_size_flag))
									{
										add_anchor_list.Add(ax);
									}
								}
							}
						}

						// All new anchors are handed to AddAnchor in a single call. When every
						// bone was skipped, no call is made.
						if (add_anchor_list.Count > 0)
						{
							AddAnchor(add_anchor_list.ToArray());
						}
					}
					catch (Exception)
					{
					}
				});
		}

		/// <summary>
		/// 锚点权重变更执行覚,内部固定为Anchor_UpdateMarkedAnchor（）进入所选择锚点的处理
		/// </summary>
		/// <param name="deform">进行变换的类型.</param>
		/// <param name="bs">true时只进行指定bone_deform权重更变.</param>
		/// <param name="bone_deform">指定bone_deform的权重类型.</param>
		/// <returns></returns>
		private EventHandler Event_Anchor_ChangeWeightMode_Click(PmxVertex.DeformType deform, bool bs = false, PmxVertex.DeformType bone_deform = PmxVertex.DeformType.BDEF2)
		{
			return new EventHandler(
				(sender, e) =>
				{
					try
					{
						if (PmxDraw == null || Pmx.Skeleton == null)
						{
							return;
						}

						int[] abx_check = PmxDraw.GetSelectedAnchorIndices(true);
						if (abx_check == null || abx_check.Length <= 0)
						{
							return;
						}

						// The AddAnchor undo type is recorded before these settings edits. Like
						// the other setting handlers, this one records it before checking whether
						// any anchor will actually change.
						UndoManager.SetUndo( LegacyUndoType.AddAnchor, -1);
						bool mirror = MenuItem_MirrorEditSync.Checked;
						for (int i = 0; i < abx_check.Length; i++)
						{
							Anchor ax = CP.SafeGet<Anchor>(Pmx.Skeleton.AnchorManager.AnchorList, abx_check[i]);
							if ( ax != null )
							{
								bool ok = false;
								// For example, with bs true and bone_deform BDEF2, an anchor in
								// SDEF is left unchanged while one in BDEF2 switches to deform.
								if ( bs )
								{
									if ( ax.WeightMode == bone_deform )
									{
										ok = true;
									}
								}
								else
								{
									ok = true;
								}

								if ( ok )
								{
									ax.WeightMode = deform;
									UpdateAnchorLineColor( ax );
									// The mirror partner follows only when the anchor has one and
									// the mirror-edit-sync item is checked. The partner's line
									// colour is refreshed as well.
									if ( Pmx.Skeleton.AnchorManager.ContainsMirrorAnchor (ax ) )
									{
										if (mirror)
										{
											int index;
											Anchor mirror_anchor = Pmx.Skeleton.AnchorManager.GetMirrorAnchor(ax, out index);
											if (mirror_anchor != null)
											{
												mirror_anchor.WeightMode = deform;
												UpdateAnchorLineColor(mirror_anchor);
											}
										}
									}
								}
							}
						}

						PmxDraw.UpdateModel_Group( new PMXDraw.UpdatedEventArgs() { Anchor = true } );
						UpdateAnchorList();
					}
					catch (Exception)
					{
					}
				});
		}

		/// <summary>
		/// 锚点权重有效无效的变更执行,内部固定为Anchor_UpdateMarkedAnchor（）进入所选择锚点的处理
		/// </summary>
		/// <param name="enable">进行变换的有效无效.</param>
		/// <returns></returns>
		private EventHandler Event_Anchor_Weight_Enable_Click(bool enable)
		{
			return new EventHandler(
			   (sender, e) =>
			   {
				   try
				   {
					   if (PmxDraw == null || Pmx.Skeleton == null)
					   {
						   return;
					   }

					   int[] abx_check = PmxDraw.GetSelectedAnchorIndices(true);
					   if (abx_check == null || abx_check.Length <= 0)
					   {
						   return;
					   }

					   UndoManager.SetUndo(LegacyUndoType.AddAnchor, -1);
					   bool mirror = MenuItem_MirrorEditSync.Checked;
					   for (int i = 0; i < abx_check.Length; i++)
					   {
						   Anchor ax = CP.SafeGet<Anchor>(Pmx.Skeleton.AnchorManager.AnchorList, abx_check[i]);
						   if (ax != null)
						   {
							   // Sets EnableWeight on each valid selected anchor and, under the
							   // same mirror-sync rule, on its partner.
							   ax.EnableWeight = enable;
							   if (Pmx.Skeleton.AnchorManager.ContainsMirrorAnchor(ax))
							   {
								   if (mirror)
								   {
									   int index;
									   Anchor mirror_anchor = Pmx.Skeleton.AnchorManager.GetMirrorAnchor(ax, out index);
									   if (mirror_anchor != null)
									   {
										   mirror_anchor.EnableWeight = enable;
									   }
								   }
							   }
						   }
					   }

					   PmxDraw.UpdateModel_Group( new PMXDraw.UpdatedEventArgs() { Anchor = true } );
					   UpdateAnchorList();
				   }
				   catch (Exception)
				   {
				   }
			   });
		}

		/// <summary>
		/// 锚点权重导引处理变更,内部固定为Anchor_UpdateMarkedAnchor（）进入所选择锚点的处理
		/// </summary>
		/// <param name="guide"></param>
		/// <returns></returns>
		private EventHandler Event_Anchor_ChangeGuide_Click(AnchorGuideType guide)
		{
			return new EventHandler(
				(sender, e) =>
				{
					try
					{
						if (PmxDraw == null || Pmx.Skeleton == null)
						{
							return;
						}

						int[] abx_check = PmxDraw.GetSelectedAnchorIndices(true);
						if (abx_check == null || abx_check.Length <= 0)
						{
							return;
						}

						UndoManager.SetUndo(LegacyUndoType.AddAnchor, -1);
						bool mirror = MenuItem_MirrorEditSync.Checked;
						for (int i = 0; i < abx_check.Length; i++)
						{
							Anchor ax = CP.SafeGet<Anchor>(Pmx.Skeleton.AnchorManager.AnchorList, abx_check[i]);
							if (ax != null)
							{
								// Sets the guide type on each valid selected anchor and, under the
								// same mirror-sync rule, on its partner.
								ax.GuideType = guide;
								if (Pmx.Skeleton.AnchorManager.ContainsMirrorAnchor(ax))
								{
									if (mirror)
									{
										int index;
										Anchor mirror_anchor = Pmx.Skeleton.AnchorManager.GetMirrorAnchor(ax, out index);
										if (mirror_anchor != null)
										{
											mirror_anchor.GuideType = guide;
										}
									}
								}
							}
						}

						PmxDraw.UpdateModel_Group( new PMXDraw.UpdatedEventArgs() { Anchor = true } );
						UpdateAnchorList();
					}
					catch (Exception)
					{
					}
				});
		}



		#endregion
	}
}
