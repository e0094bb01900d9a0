/*
 * Sets up colour-coded owner drawing for the model's list boxes and two combo boxes, and drives
 * the candidate pickers used to add bones and morphs to display nodes. Each list gets a callback
 * that maps an item position to one or two colours, taken from the matching m_pmx entry. Generic
 * handlers wrap these callbacks and draw the item text with colour boxes. The node pickers filter
 * morphs and bones by checkbox and combo criteria into MaskedNodeMorphList and MaskedNodeBoneList,
 * which map each combo position back to a model index. The add buttons then read those lists.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using System.Runtime;

using PEPlugin;
using PEPlugin.Form;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.SDX;

using PmxLib;
using CommonLib.Control;
using PMX = PmxLib.Pmx;

namespace PmxEditor
{
	// NOTE:コントロールイベント
	partial class PmxForm
	{
		#region OwnerDraw

		/// <summary>
		/// The handlers attached here look up m_pmx each time an item is drawn, so they follow
		/// later edits to the model without being re-attached.
		/// </summary>
		private void SetEvent_OwnerDraw()
		{
			// 材質リスト
			lstMaterial.DrawItem += OwnerDrawProc( ( ix ) =>
			{
				// Positions with no matching material, such as a list briefly longer than the
				// model, are drawn white.
				if ( !m_pmx.MaterialList.InRange( ix ) ) return Color.White;

				PmxMaterial mtrl = m_pmx.MaterialList[ix];

				V4 clA = (V4)mtrl.Diffuse;
				V4 clB = new V3( (V3)mtrl.Ambient ).ToV4();

				// The swatch is the component-wise mean of diffuse and ambient. For example, a red
				// channel of 0.8 in diffuse and 0.2 in ambient gives 0.5.
				V4 clX = 0.50f * ( clA + clB );	// こうでいいのか・・・？

				return ( clX.ToColor4().ToColorSafe() );
			} );
			lstMaterial.DrawMode = DrawMode.OwnerDrawFixed;


			// ボーンリスト
			lstBone.DrawItem += OwnerDrawProc( ( ix ) =>
			{
				if ( !m_pmx.BoneList.InRange( ix ) ) return Color.White;

				PmxBone bone = m_pmx.BoneList[ix];
				// Bone colour depends on the PMD bone kind closest to this PMX bone.
				int kind = (int)PmxConvert.GetNearPmdBoneKind( bone );

				return ( ListItemColor_Bone.GetColor( kind ) );
			} );
			lstBone.DrawMode = DrawMode.OwnerDrawFixed;


			// モーフリスト
			lstMorph.DrawItem += OwnerDrawProc( ( ix ) =>
			{
				// Morph items get two colours: one for the offset kind and one for the panel.
				if ( !m_pmx.MorphList.InRange( ix ) ) return new Color[] { Color.White, Color.White };

				PmxMorph morph = m_pmx.MorphList[ix];

				Color clrKind  = ListItemColor_MorphKind .GetColor( (int)morph.Kind );
				Color clrPanel = ListItemColor_MorphPanel.GetColor( morph.Panel );

				return new Color[] { clrKind, clrPanel };
			} );
			lstMorph.DrawMode = DrawMode.OwnerDrawFixed;

			// モーフパネル
			cmbMorph_Panel.DrawItem += OwnerDrawProc_cmbCtrl( ( ix ) =>
			{
				// The panel combo has no entry for panel 0, so position 0 is coloured as panel 1.
				return ListItemColor_MorphPanel.GetColor( ix + 1 );
			} );
			cmbMorph_Panel.DrawMode = DrawMode.OwnerDrawFixed;


			// ノード-パーツ
			lstNodeElement.DrawItem += OwnerDrawProc( ( ix ) =>
			{
				// This lambda returns Color[], so it binds to the multi-colour overload. Its
				// one-element results take the single-box path there.
				Color[] clrDefault = new Color[] { Color.White };

				// ノード項目が選択されていなければ処理しない
				int node_ix = lstNode.SelectedIndex;
				// Element colours depend on which node is selected in lstNode. With no selection,
				// every element is drawn with the default colour.
				if ( node_ix < 0 ) return clrDefault;
				if ( !m_pmx.NodeList.InRange( node_ix ) ) return clrDefault;

				// ノードパーツが範囲ないなら処理しない
				PmxNode node = m_pmx.NodeList[node_ix];
				if ( !node.ElementList.InRange( ix ) ) return clrDefault;
				var elm = node.ElementList[ix];

				// A bone element is coloured like the bone list and a morph element like the morph
				// list. An element whose Index is out of range for its list is drawn with the
				// default colour.
				if ( elm.ElementType == PmxNode.ElementType.Bone )
				{
					// ボーンノードパーツの場合
					if ( !m_pmx.BoneList.InRange( elm.Index ) ) return clrDefault;
					PmxBone bone = m_pmx.BoneList[elm.Index];
					int kind = (int)PmxConvert.GetNearPmdBoneKind( bone );
					return new Color[] { ListItemColor_Bone.GetColor( kind ) };
				}
				else if ( elm.ElementType == PmxNode.ElementType.Morph )
				{
					// モーフノードパーツの場合
					if ( !m_pmx.MorphList.InRange( elm.Index ) ) return clrDefault;

					PmxMorph morph = m_pmx.MorphList[elm.Index];

					return new Color[] { ListItemColor_MorphKind .GetColor( (int)morph.Kind ), 
										 ListItemColor_MorphPanel.GetColor( morph.Panel ) };
				}

				// Any other element type gets the default colour.
				return clrDefault;
			} );
			lstNodeElement.DrawMode = DrawMode.OwnerDrawFixed;


			// 剛体リスト
			lstBody.DrawItem += OwnerDrawProc( ( ix ) =>
			{
				if ( !m_pmx.BodyList.InRange( ix ) ) return new Color[] { Color.White, Color.White };

				PmxBody body = m_pmx.BodyList[ix];

				// Body items use the mode colour first and the group colour second.
				return new Color[]{ ListItemColor_BodyMode .GetColor( (int)body.Mode ), 
									ListItemColor_BodyGroup.GetColor( body.Group ) };
			} );
			lstBody.DrawMode = DrawMode.OwnerDrawFixed;


			// ジョイントリスト
			lstJoint.DrawItem += OwnerDrawProc( ( ix ) =>
			{
				if ( !m_pmx.JointList.InRange( ix ) ) return Color.White;

				PmxJoint joint = m_pmx.JointList[ix];

				return ( ListItemColor_JointKind.GetColor( (int)joint.Kind ) );
			} );
			lstJoint.DrawMode = DrawMode.OwnerDrawFixed;

			cmbJoint_Mode.DrawItem += OwnerDrawProc_cmbCtrl( ( ix ) =>
			{
				return ListItemColor_JointKind.GetColor( ix );
			} );
			cmbJoint_Mode.DrawMode = DrawMode.OwnerDrawFixed;
		}


		// リスト項目の色指定：単色
		private DrawItemEventHandler OwnerDrawProc( Func<int, Color> colProc )
		{
			// Negative indexes (drawn when the list is empty) and positions beyond the item count
			// are skipped. Any exception, including a sender that is not a ListBox, is swallowed
			// so that painting never throws.
			return new DrawItemEventHandler( ( sender, e ) =>
			{
				try
				{
					if ( e.Index < 0 ) return;

					ListBox lst = sender as ListBox;
					if ( !CP.InRange_Count( lst.Items, e.Index ) ) return;

					string txt = lst.Items[e.Index].ToString();
					ListDrawItem.ColBox( txt, e, colProc( e.Index ) );
				}
				catch ( Exception ) { }
			} );
		}

		// リスト項目の色指定：単色(コンボボックス)
		private DrawItemEventHandler OwnerDrawProc_cmbCtrl( Func<int, Color> colProc )
		{
			// This handler matches the ListBox version, but it casts the sender to ComboBox.
			return new DrawItemEventHandler( ( sender, e ) =>
			{
				try
				{
					if ( e.Index < 0 ) return;

					ComboBox cmb = sender as ComboBox;
					if ( !CP.InRange_Count( cmb.Items, e.Index ) ) return;

					string txt = cmb.Items[e.Index].ToString();
					ListDrawItem.ColBox( txt, e, colProc( e.Index ) );
				}
				catch ( Exception ) { }
			} );
		}

		// リスト項目の色指定：複数色
		private DrawItemEventHandler OwnerDrawProc( Func<int, Color[]> colProc )
		{
			return new DrawItemEventHandler( ( sender, e ) =>
			{
				try
				{
					if ( e.Index < 0 ) return;

					ListBox lst = sender as ListBox;
					if ( !CP.InRange_Count( lst.Items, e.Index ) ) return;

					string txt = lst.Items[e.Index].ToString();
					Color[] col = colProc( e.Index );

					// Arrays of length 2 draw two colour boxes and length 1 draws one. Any other
					// length draws nothing for that item.
					if ( col.Length == 2 )			ListDrawItem.ColBox( txt, e, col[0], col[1] );
					else if ( col.Length == 1 )		ListDrawItem.ColBox( txt, e, col[0] );
				}
				catch ( Exception ) { }
			} );
		}
		#endregion


		#region NodeEvent
		// ノード制御イベントセッター
		private void SetEvent_NodeElementCtrl()
		{
			// NOTE:ノード後補コントロールイベント

			// モーフ後補制御
			EventHandler handler_cmbNodeMorph = new EventHandler(
				( sender, e ) =>
				{
					try
					{
						UpdateCtrl_cmbNodeMorph();
					}
					catch ( Exception ) { }
				} );

			// A change to either filter checkbox or either filter combo rebuilds the morph
			// candidate list with the current criteria.
			chkNodeMorph_Kind .CheckedChanged += handler_cmbNodeMorph;
			chkNodeMorph_Panel.CheckedChanged += handler_cmbNodeMorph;
			cmbNodeMorph_Kind .SelectedIndexChanged += handler_cmbNodeMorph;
			cmbNodeMorph_Panel.SelectedIndexChanged += handler_cmbNodeMorph;

			// ボーン後補制御
			EventHandler handler_cmbNodeBone = new EventHandler(
				( sender, e ) =>
				{
					try
					{
						UpdateCtrl_cmbNodeBone();
					}
					catch ( Exception ) { }
				} );

			// Toggling either bone filter checkbox rebuilds the bone candidate list.
			chkNodeBone_Invisible.CheckedChanged += handler_cmbNodeBone;
			chkNodeBone_Disable .CheckedChanged += handler_cmbNodeBone;
		



			// ノードコントロール制御
			btnNode_AddMorph.Click += new EventHandler( ( sender, e ) =>
			{
				try
				{
					int ixn = lstNode.SelectedIndex;
					if ( !m_pmx.NodeList.InRange( ixn ) ) return;

					int ixm = cmbNode_Morph.SelectedIndex;
					// ixm is a position in the filtered combo. MaskedNodeMorphList turns that
					// position into the model's morph index.
					if ( !MaskedNodeMorphList.InRange( ixm ) ) return;

					// Holding Ctrl adds every current candidate after a yes/no prompt. Declining
					// the prompt adds nothing.
					if ( ( ModifierKeys & Keys.Control ) == Keys.Control )
					{
						// Ctrl+クリックなら全後補を加えにいく
						if ( !DlgProc.AskYN( "要追加所有后补吗？", "确认" ) ) return;
						AddNodeElements( ixn, MaskedNodeMorphList.ToArray(), PmxNode.ElementType.Morph );
					}
					else
					{
						AddNodeElements( ixn, new int[] { MaskedNodeMorphList[ixm] }, PmxNode.ElementType.Morph );
					}

					// The candidates are rebuilt after adding, then the old position is restored.
					// That position may now name a different morph, or fall back to -1 if the list
					// shrank.
					UpdateCtrl_cmbNodeMorph();
					try
					{
						cmbNode_Morph.SelectedIndex = ixm;
					}
					catch
					{
						cmbNode_Morph.SelectedIndex = -1;
					}
				}
				catch ( Exception ) { }
			} );

			btnNode_AddBone.Click += new EventHandler( ( sender, e ) =>
			{
				try
				{
					int ixn = lstNode.SelectedIndex;
					if ( !m_pmx.NodeList.InRange( ixn ) ) return;
					// Bones cannot be added to the node held in m_pmx.ExpNode. Morphs have no such
					// check.
					if ( m_pmx.NodeList[ixn] == m_pmx.ExpNode ) return;

					int ixb = cmbNode_Bone.SelectedIndex;
					if ( !MaskedNodeBoneList.InRange( ixb ) ) return;

					if ( ( ModifierKeys & Keys.Control ) == Keys.Control )
					{
						// Ctrl+クリックなら全後補を加えにいく
						if ( !DlgProc.AskYN( "要追加所有后补吗？", "确认" ) ) return;
						AddNodeElements( ixn, MaskedNodeBoneList.ToArray(), PmxNode.ElementType.Bone );
					}
					else
					{
						AddNodeElements( ixn, new int[] { MaskedNodeBoneList[ixb] }, PmxNode.ElementType.Bone );
					}

					UpdateCtrl_cmbNodeBone();
					try
					{
						cmbNode_Bone.SelectedIndex = ixb;
					}
					catch
					{
						cmbNode_Bone.SelectedIndex = -1;
					}
				}
				catch ( Exception ) { }
			} );
		}
		#endregion

		#region Node

		// NOTE:ノード-後補モーフコントロール

		// コントロール後補リスト[ノードモーフ]の更新
		private void UpdateCtrl_cmbNodeMorph()
		{
			try
			{
				// The mask is rebuilt in step with the combo items, so mask position k always
				// describes combo item k.
				MaskedNodeMorphList.Clear();

				int ix = cmbNode_Morph.SelectedIndex;
				cmbNode_Morph.Items.Clear();

				// Morphs whose index is a key in this table are left out of the candidates. Each
				// accepted index is also added to the table as the loop runs.
				var exMorphList = CEnum.EnumTable_MorphIndices( m_pmx );

				bool useKind  = chkNodeMorph_Kind.Checked;
				bool useFrame = chkNodeMorph_Panel.Checked;
			
				var kind  = PmxMorph.OffsetKind.Vertex;
				if ( useKind )
				{
					// A checked filter with nothing selected in its combo is treated as unchecked.
					// Otherwise the combo position is cast directly to OffsetKind.
					if ( cmbNodeMorph_Kind.SelectedIndex < 0 ) useKind = false;
					else kind = (PmxMorph.OffsetKind)cmbNodeMorph_Kind.SelectedIndex;
				}
				int panel = 0;	// 0panelは存在しない
				if ( useFrame )
				{
					// Panel numbers start at 1, so combo position 2 filters on panel 3.
					if ( cmbNodeMorph_Panel.SelectedIndex < 0 ) useFrame = false;
					else panel = cmbNodeMorph_Panel.SelectedIndex + 1;	// 0パネルが無いので+1
				}

				for ( int im = 0; im < m_pmx.MorphList.Count; im++ )
				{
					if ( exMorphList.ContainsKey( im ) ) continue;

					PmxMorph morph = m_pmx.MorphList[im];

					if ( useKind  && morph.Kind  != kind )  continue;
					if ( useFrame && morph.Panel != panel ) continue;

					MaskedNodeMorphList.Add( im );
					cmbNode_Morph.Items.Add( im.ToString() + " : " + morph.Name );

					exMorphList.Add( im, 0 );
				}

				CE.AdjustDropWidth( cmbNode_Morph );


				try
				{
					// As in the tab rebuild, a saved position past the new item count makes the
					// setter throw, and the selection is cleared.
					cmbNode_Morph.SelectedIndex = ix;
				}
				catch
				{
					cmbNode_Morph.SelectedIndex = -1;
				}
			}
			catch ( Exception ) { }
		}

		// コントロール後補リスト[ボーン]の更新
		private void UpdateCtrl_cmbNodeBone()
		{
			try
			{
				MaskedNodeBoneList.Clear();

				int ix = cmbNode_Bone.SelectedIndex;
				cmbNode_Bone.Items.Clear();

				var exBoneList = CEnum.EnumTable_BoneIndices( m_pmx );

				bool invisible = chkNodeBone_Invisible.Checked;
				bool disable   = chkNodeBone_Disable.Checked;

				for ( int ib = 0; ib < m_pmx.BoneList.Count; ib++ )
				{
					if ( exBoneList.ContainsKey( ib ) ) continue;

					PmxBone bone = m_pmx.BoneList[ib];
					// A bone is kept only if (the Skin flag is set or invisible bones are allowed)
					// and (the Op flag is set or disabled bones are allowed). With both boxes
					// unchecked, only bones with both flags set are listed.
					if ( !bone.GetFlag( PmxBone.BoneFlags.Skin ) && !invisible )	continue;	// 表示フラグがオフかつ非表示可で無いときはスキップ
					if ( !bone.GetFlag( PmxBone.BoneFlags.Op   ) && !disable   )	continue;	// 操作フラグがオフかつ操作不可可で無いときはスキップ

					MaskedNodeBoneList.Add( ib );
					cmbNode_Bone.Items.Add( ib.ToString() + " : " + bone.Name );

					exBoneList.Add( ib, 0 );
				}

				CE.AdjustDropWidth( cmbNode_Bone );

				try
				{
					cmbNode_Bone.SelectedIndex = ix;
				}
				catch
				{
					cmbNode_Bone.SelectedIndex = -1;
				}
			}
			catch ( Exception ) { }
		}
		#endregion
	}
}
