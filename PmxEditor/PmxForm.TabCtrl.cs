/*
 * Rebuilds the item lists of the index-picker combo boxes on the Node, Body, Joint and SoftBody
 * tabs each time the selected tab changes, so they match the current bone, body and material lists
 * of m_pmx. For each combo it saves the selected position, refills the items as "index : name"
 * strings, widens the drop-down and then restores that position. m_initFlag is raised for the
 * whole rebuild and cleared in a finally block. Any exception during a rebuild is swallowed, which
 * leaves the tab partly refreshed rather than failing.
 */
using System;
using System.Collections.Generic;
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
	// NOTE:タブ制御
	partial class PmxForm
	{
		private void SetEvent_TabCtrl()
		{
			// Each entry in a refreshed list is built from the model's current contents at the
			// moment the tab is shown.
			tabPmxData.SelectedIndexChanged += new EventHandler(
				(sender, e) =>
				{
					try
					{
						// 表示の前にイベントを停止してやる
						m_initFlag = true;

						// The tab control's SelectedIndex is cast straight to the TabPage enum, so
						// the page order in the control must match the enum values.
						switch ( (TabPage)tabPmxData.SelectedIndex )
						{
							// The node tab has no fixed lists; it reruns the filtered morph and
							// bone candidate builders defined with the node controls.
							case TabPage.Node:
								UpdateCtrl_cmbNodeMorph();
								UpdateCtrl_cmbNodeBone();
								break;

							case TabPage.Body:
								{
									// The position is saved before Items.Clear() resets it, so the
									// earlier choice can be put back after the refill.
									int ixb = cmbBody_Bone.SelectedIndex;

									string[] boneList = new string[m_pmx.BoneList.Count];
									for ( int ix = 0; ix < m_pmx.BoneList.Count; ix++ )
									{
										boneList[ix] = ix.ToString() + " : " + m_pmx.BoneList[ix].Name;
									}

									cmbBody_Bone.Items.Clear();
									// Position 0 holds the null entry, so bone n sits at position
									// n+1. For example, bone 3 is at position 4.
									cmbBody_Bone.Items.Add( PmxBody.NullBoneName );
									cmbBody_Bone.Items.AddRange( boneList );
									CE.AdjustDropWidth( cmbBody_Bone );

									// Assigning a SelectedIndex outside -1..Count-1 throws in
									// WinForms. If the list has shrunk below the saved position,
									// the catch clears the selection instead.
									try
									{
										cmbBody_Bone.SelectedIndex = ixb;
									}
									catch
									{
										cmbBody_Bone.SelectedIndex = -1;
									}
								}
								break;

							case TabPage.Joint:
								{
									int ixa = cmbJoint_BodyA.SelectedIndex;
									int ixb = cmbJoint_BodyB.SelectedIndex;

									string[] bodyList = new string[m_pmx.BodyList.Count];
									for ( int ix = 0; ix < m_pmx.BodyList.Count; ix++ )
									{
										bodyList[ix] = ix.ToString() + " : " + m_pmx.BodyList[ix].Name;
									}

									cmbJoint_BodyA.Items.Clear();
									// Both body combos start with the null entry, so body n
									// appears at position n+1 in each.
									cmbJoint_BodyA.Items.Add( PmxBody.NullBoneName );
									cmbJoint_BodyA.Items.AddRange( bodyList );
									CE.AdjustDropWidth( cmbJoint_BodyA );
									cmbJoint_BodyB.Items.Clear();
									cmbJoint_BodyB.Items.Add( PmxBody.NullBoneName );
									cmbJoint_BodyB.Items.AddRange( bodyList );
									CE.AdjustDropWidth( cmbJoint_BodyB );

									try
									{
										cmbJoint_BodyA.SelectedIndex = ixa;
									}
									catch
									{
										cmbJoint_BodyA.SelectedIndex = -1;
									}

									try
									{
										cmbJoint_BodyB.SelectedIndex = ixb;
									}
									catch
									{
										cmbJoint_BodyB.SelectedIndex = -1;
									}


									int ixj = cmbJoint_Bone.SelectedIndex;

									string[] boneList = new string[m_pmx.BoneList.Count];
									for ( int ix = 0; ix < m_pmx.BoneList.Count; ix++ )
									{
										boneList[ix] = ix.ToString() + " : " + m_pmx.BoneList[ix].Name;
									}

									// Unlike the other combos, this one has no null entry, so
									// position n is bone n directly.
									cmbJoint_Bone.Items.Clear();
									cmbJoint_Bone.Items.AddRange( boneList );
									CE.AdjustDropWidth( cmbJoint_Bone );

									try
									{
										cmbJoint_Bone.SelectedIndex = ixj;
									}
									catch
									{
										cmbJoint_Bone.SelectedIndex = -1;
									}
								}
								break;

							case TabPage.SoftBody:
								{
									int ixm = cmbSoftBody_Material.SelectedIndex;

									string[] materialList = new string[m_pmx.MaterialList.Count];
									for ( int ix = 0; ix < m_pmx.MaterialList.Count; ix++ )
									{
										materialList[ix] = ix.ToString() + " : " + m_pmx.MaterialList[ix].Name;
									}

									cmbSoftBody_Material.Items.Clear();
									// The material combo also starts with the null label, so
									// material n sits at position n+1.
									cmbSoftBody_Material.Items.Add( PmxBody.NullBoneName );
									cmbSoftBody_Material.Items.AddRange( materialList );
									CE.AdjustDropWidth( cmbSoftBody_Material );

									try
									{
										cmbSoftBody_Material.SelectedIndex = ixm;
									}
									catch
									{
										cmbSoftBody_Material.SelectedIndex = -1;
									}



									int ixb = cmbSoftBody_AnchorBody.SelectedIndex;

									string[] bodyList = new string[m_pmx.BodyList.Count];
									for ( int ix = 0; ix < m_pmx.BodyList.Count; ix++ )
									{
										bodyList[ix] = ix.ToString() + " : " + m_pmx.BodyList[ix].Name;
									}

									cmbSoftBody_AnchorBody.Items.Clear();
									cmbSoftBody_AnchorBody.Items.Add( PmxBody.NullBoneName );
									cmbSoftBody_AnchorBody.Items.AddRange( bodyList );
									CE.AdjustDropWidth( cmbSoftBody_AnchorBody );

									try
									{
										cmbSoftBody_AnchorBody.SelectedIndex = ixb;
									}
									catch
									{
										cmbSoftBody_AnchorBody.SelectedIndex = -1;
									}
								}
								break;
						}
					}
					catch ( Exception )
					{
					} 
					finally
					{
						// The flag is reset here so it cannot stay raised after a failed rebuild.
						m_initFlag = false;
					}
				} );
		}
	}
}
