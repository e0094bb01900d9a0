/*
 * Finishes building the form: sets up the soft-body controls and their context menus, hooks the
 * form's events, then resumes layout on the containers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace PmxEditor
{
	#region PmxForm
	internal partial class PmxForm : Form, PEPlugin.Pmx.IPXPmxConnector, PEPlugin.Pmd.IPEPmdConnector, PEPlugin.Form.IPEFormConnector
	{
		/// <summary>
		/// Layout is resumed and performed before the finished form is handed to
		/// ldr.Instance.load_resources.
		/// </summary>
		void InitializeComponentPart8()
		{
			this.cmbSoftBody_Shape.TabIndex = 8;
			// cmbSoftBody_Preset
			this.cmbSoftBody_Preset.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.cmbSoftBody_Preset.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbSoftBody_Preset.DropDownWidth = 131;
			this.cmbSoftBody_Preset.FormattingEnabled = true;
			this.cmbSoftBody_Preset.Location = new System.Drawing.Point(416, 274);
			this.cmbSoftBody_Preset.Name = "cmbSoftBody_Preset";
			this.cmbSoftBody_Preset.Size = new System.Drawing.Size(131, 20);
			this.cmbSoftBody_Preset.TabIndex = 22;

			// cmbSoftBody_Material
			this.cmbSoftBody_Material.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.cmbSoftBody_Material.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbSoftBody_Material.DropDownWidth = 186;
			this.cmbSoftBody_Material.FormattingEnabled = true;
			this.cmbSoftBody_Material.Location = new System.Drawing.Point(262, 43);
			this.cmbSoftBody_Material.Name = "cmbSoftBody_Material";
			this.cmbSoftBody_Material.Size = new System.Drawing.Size(186, 20);
			this.cmbSoftBody_Material.TabIndex = 10;

			// cmbSoftBody_Group
			this.cmbSoftBody_Group.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.cmbSoftBody_Group.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbSoftBody_Group.FormattingEnabled = true;
			this.cmbSoftBody_Group.Items.AddRange(new object[] {
				"1","2","3","4","5","6","7","8","9","10","11","12","13","14","15","16"});
			this.cmbSoftBody_Group.Location = new System.Drawing.Point(242, 153);
			this.cmbSoftBody_Group.Name = "cmbSoftBody_Group";
			this.cmbSoftBody_Group.Size = new System.Drawing.Size(61, 20);
			this.cmbSoftBody_Group.TabIndex = 17;
			// label75
			this.label75.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.label75.AutoSize = true;
			this.label75.Location = new System.Drawing.Point(190, 156);
			this.label75.Name = "label75";
			this.label75.Size = new System.Drawing.Size(49, 12);
			this.label75.TabIndex = 16;
			this.label75.Text = "group :";

			// label27
			this.label27.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.label27.AutoSize = true;
			this.label27.Location = new System.Drawing.Point(469, 17);
			this.label27.Name = "label27";
			this.label27.Size = new System.Drawing.Size(35, 12);
			this.label27.TabIndex = 7;
			this.label27.Text = "形状 :";
			// lblSoftBody_Preset
			this.lblSoftBody_Preset.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.lblSoftBody_Preset.AutoSize = true;
			this.lblSoftBody_Preset.ContextMenuStrip = this.contextSoftBodyPreset;
			this.lblSoftBody_Preset.Location = new System.Drawing.Point(334, 277);
			this.lblSoftBody_Preset.Name = "lblSoftBody_Preset";
			this.lblSoftBody_Preset.Size = new System.Drawing.Size(76, 12);
			this.lblSoftBody_Preset.TabIndex = 21;
			this.lblSoftBody_Preset.Text = "预置性能 :";
			// contextSoftBodyPreset
			this.contextSoftBodyPreset.Items.AddRange(new ToolStripItem[] {
				this.CMenuItem_SoftBodyPreset_Copy,
				this.toolStripMenuItem70,
				this.CMenuItem_SoftBodyPreset_Open,
				this.CMenuItem_SoftBodyPreset_Reload});
			this.contextSoftBodyPreset.Name = "contextSoftBodyPreset";
			this.contextSoftBodyPreset.Size = new System.Drawing.Size(252, 76);
			// CMenuItem_SoftBodyPreset_Copy
			this.CMenuItem_SoftBodyPreset_Copy.Name = "CMenuItem_SoftBodyPreset_Copy";
			this.CMenuItem_SoftBodyPreset_Copy.Size = new System.Drawing.Size(251, 22);
			this.CMenuItem_SoftBodyPreset_Copy.Text = "复制模板(&C)";
			// toolStripMenuItem70
			this.toolStripMenuItem70.Name = "toolStripMenuItem70";
			this.toolStripMenuItem70.Size = new System.Drawing.Size(248, 6);
			// CMenuItem_SoftBodyPreset_Open
			this.CMenuItem_SoftBodyPreset_Open.Name = "CMenuItem_SoftBodyPreset_Open";
			this.CMenuItem_SoftBodyPreset_Open.Size = new System.Drawing.Size(251, 22);
			this.CMenuItem_SoftBodyPreset_Open.Text = "打开模板文件(&O)";
			// CMenuItem_SoftBodyPreset_Reload
			this.CMenuItem_SoftBodyPreset_Reload.Name = "CMenuItem_SoftBodyPreset_Reload";
			this.CMenuItem_SoftBodyPreset_Reload.Size = new System.Drawing.Size(251, 22);
			this.CMenuItem_SoftBodyPreset_Reload.Text = "重新读取(&L)";


			// txtSoftBody_Mass
			this.txtSoftBody_Mass.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.txtSoftBody_Mass.Location = new System.Drawing.Point(262, 87);
			this.txtSoftBody_Mass.Name = "txtSoftBody_Mass";
			this.txtSoftBody_Mass.Size = new System.Drawing.Size(61, 19);
			this.txtSoftBody_Mass.TabIndex = 13;
			this.txtSoftBody_Mass.TextAlign = HorizontalAlignment.Right;
			// label79
			this.label79.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.label79.AutoSize = true;
			this.label79.Location = new System.Drawing.Point(196, 46);
			this.label79.Name = "label79";
			this.label79.Size = new System.Drawing.Size(59, 12);
			this.label79.TabIndex = 9;
			this.label79.Text = "关联材质 :";
			// txtSoftBody_Name
			this.txtSoftBody_Name.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.txtSoftBody_Name.Location = new System.Drawing.Point(262, 14);
			this.txtSoftBody_Name.Name = "txtSoftBody_Name";
			this.txtSoftBody_Name.Size = new System.Drawing.Size(121, 19);
			this.txtSoftBody_Name.TabIndex = 5;
			// label80
			this.label80.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.label80.AutoSize = true;
			this.label80.Location = new System.Drawing.Point(186, 17);
			this.label80.Name = "label80";
			this.label80.Size = new System.Drawing.Size(70, 12);
			this.label80.TabIndex = 4;
			this.label80.Text = "柔体名 :";
			// jeSoftBodyName
			this.jeSoftBodyName.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.jeSoftBodyName.Location = new System.Drawing.Point(389, 13);
			this.jeSoftBodyName.Name = "jeSoftBodyName";
			this.jeSoftBodyName.Size = new System.Drawing.Size(50, 20);
			this.jeSoftBodyName.TabIndex = 6;

			// lstSoftBody
			this.lstSoftBody.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
			this.lstSoftBody.ContextMenuStrip = this.contextSoftBody;
			this.lstSoftBody.FormattingEnabled = true;
			this.lstSoftBody.ItemHeight = 12;
			this.lstSoftBody.Location = new System.Drawing.Point(10, 30);
			this.lstSoftBody.Name = "lstSoftBody";
			this.lstSoftBody.SelectionMode = SelectionMode.MultiExtended;
			this.lstSoftBody.Size = new System.Drawing.Size(160, UndoCutDownCount);
			this.lstSoftBody.TabIndex = 2;
			// contextSoftBody
			this.contextSoftBody.Items.AddRange(new ToolStripItem[] {
				this.CMenuItem_SoftBody_Add,
				this.CMenuItem_SoftBody_AddTail,
				this.toolStripSeparator15,
				this.CMenuItem_SoftBody_Remove,
				this.toolStripSeparator16,
				this.CMenuItem_SoftBody_Up,
				this.CMenuItem_SoftBody_Down,
				this.toolStripSeparator17,
				this.CMenuItem_SoftBody_SelectAll,
				this.toolStripSeparator18,
				this.CMenuItem_SoftBody_Save,
				this.CMenuItem_SoftBody_Load,
				this.toolStripSeparator19,
				this.CMenuItem_SoftBody_SaveClip,
				this.CMenuItem_SoftBody_LoadClip});
			this.contextSoftBody.Name = "contextBone2";
			this.contextSoftBody.Size = new System.Drawing.Size(305, 254);
			// CMenuItem_SoftBody_Add
			this.CMenuItem_SoftBody_Add.Name = "CMenuItem_SoftBody_Add";
			this.CMenuItem_SoftBody_Add.ShortcutKeys = ((Keys)((Keys.Control | Keys.I)));
			this.CMenuItem_SoftBody_Add.Size = new System.Drawing.Size(304, 22);
			this.CMenuItem_SoftBody_Add.Text = "在这个位置追加(&I)";
			// CMenuItem_SoftBody_AddTail
			this.CMenuItem_SoftBody_AddTail.Name = "CMenuItem_SoftBody_AddTail";
			this.CMenuItem_SoftBody_AddTail.ShortcutKeys = ((Keys)((Keys.Control | Keys.P)));
			this.CMenuItem_SoftBody_AddTail.Size = new System.Drawing.Size(304, 22);
			this.CMenuItem_SoftBody_AddTail.Text = "在最末尾追加(&P)";
			// toolStripSeparator15
			this.toolStripSeparator15.Name = "toolStripSeparator15";
			this.toolStripSeparator15.Size = new System.Drawing.Size(301, 6);
			// CMenuItem_SoftBody_Remove
			this.CMenuItem_SoftBody_Remove.Name = "CMenuItem_SoftBody_Remove";
			this.CMenuItem_SoftBody_Remove.ShortcutKeys = Keys.Delete;
			this.CMenuItem_SoftBody_Remove.Size = new System.Drawing.Size(304, 22);
			this.CMenuItem_SoftBody_Remove.Text = "删除(&R)";
			// toolStripSeparator16
			this.toolStripSeparator16.Name = "toolStripSeparator16";
			this.toolStripSeparator16.Size = new System.Drawing.Size(301, 6);
			// CMenuItem_SoftBody_Up
			this.CMenuItem_SoftBody_Up.Name = "CMenuItem_SoftBody_Up";
			this.CMenuItem_SoftBody_Up.ShortcutKeys = ((Keys)((((Keys.RButton | Keys.MButton) | Keys.Space) | Keys.Control)));
			this.CMenuItem_SoftBody_Up.Size = new System.Drawing.Size(304, 22);
			this.CMenuItem_SoftBody_Up.Text = "往上移动(&U)";
			// CMenuItem_SoftBody_Down
			this.CMenuItem_SoftBody_Down.Name = "CMenuItem_SoftBody_Down";
			this.CMenuItem_SoftBody_Down.ShortcutKeys = ((Keys)((((Keys.Back | Keys.Space) | Keys.Control))));
			this.CMenuItem_SoftBody_Down.Size = new System.Drawing.Size(304, 22);
			this.CMenuItem_SoftBody_Down.Text = "往下移动(&D)";
			// toolStripSeparator17
			this.toolStripSeparator17.Name = "toolStripSeparator17";
			this.toolStripSeparator17.Size = new System.Drawing.Size(301, 6);
			// CMenuItem_SoftBody_SelectAll
			this.CMenuItem_SoftBody_SelectAll.Name = "CMenuItem_SoftBody_SelectAll";
			this.CMenuItem_SoftBody_SelectAll.ShortcutKeys = ((Keys)((Keys.A | Keys.Control)));
			this.CMenuItem_SoftBody_SelectAll.Size = new System.Drawing.Size(304, 22);
			this.CMenuItem_SoftBody_SelectAll.Text = "选择全部(&A)";
			// toolStripSeparator18
			this.toolStripSeparator18.Name = "toolStripSeparator18";
			this.toolStripSeparator18.Size = new System.Drawing.Size(301, 6);
			// CMenuItem_SoftBody_Save
			this.CMenuItem_SoftBody_Save.Name = "CMenuItem_SoftBody_Save";
			this.CMenuItem_SoftBody_Save.Size = new System.Drawing.Size(304, 22);
			this.CMenuItem_SoftBody_Save.Text = "往CSV文件保存(&S)";
			// CMenuItem_SoftBody_Load
			this.CMenuItem_SoftBody_Load.Name = "CMenuItem_SoftBody_Load";
			this.CMenuItem_SoftBody_Load.Size = new System.Drawing.Size(304, 22);
			this.CMenuItem_SoftBody_Load.Text = "从CSV文件中追加／更新(&O)";
			// toolStripSeparator19
			this.toolStripSeparator19.Name = "toolStripSeparator19";
			this.toolStripSeparator19.Size = new System.Drawing.Size(301, 6);
			// CMenuItem_SoftBody_SaveClip
			this.CMenuItem_SoftBody_SaveClip.Name = "CMenuItem_SoftBody_SaveClip";
			this.CMenuItem_SoftBody_SaveClip.ShortcutKeys = ((Keys)((Keys.C | Keys.Control)));
			this.CMenuItem_SoftBody_SaveClip.Size = new System.Drawing.Size(304, 22);
			this.CMenuItem_SoftBody_SaveClip.Text = "徃剪切板复制(&C)";
			// CMenuItem_SoftBody_LoadClip
			this.CMenuItem_SoftBody_LoadClip.Name = "CMenuItem_SoftBody_LoadClip";
			this.CMenuItem_SoftBody_LoadClip.ShortcutKeys = ((Keys)((Keys.V | Keys.Control)));
			this.CMenuItem_SoftBody_LoadClip.Size = new System.Drawing.Size(304, 22);
			this.CMenuItem_SoftBody_LoadClip.Text = "从剪切板追加／更新&V)";

			// lblSoftBody_Count
			this.lblSoftBody_Count.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.lblSoftBody_Count.Location = new System.Drawing.Point(70, 15);
			this.lblSoftBody_Count.Name = "lblSoftBody_Count";
			this.lblSoftBody_Count.Size = new System.Drawing.Size(100, 12);
			this.lblSoftBody_Count.TabIndex = 1;
			this.lblSoftBody_Count.Text = "0";
			this.lblSoftBody_Count.TextAlign = ContentAlignment.MiddleRight;
			// txtSoftBody_Jump
			this.txtSoftBody_Jump.Font = new System.Drawing.Font("MS UI Gothic", 9f, FontStyle.Regular, GraphicsUnit.Point, 128);
			this.txtSoftBody_Jump.Location = new System.Drawing.Point(10, 8);
			this.txtSoftBody_Jump.Name = "txtSoftBody_Jump";
			this.txtSoftBody_Jump.Size = new System.Drawing.Size(54, 19);
			this.txtSoftBody_Jump.TabIndex = 0;
			this.txtSoftBody_Jump.Text = "0";
			this.txtSoftBody_Jump.TextAlign = HorizontalAlignment.Right;
			// PmxForm
			this.AllowDrop = true;
			this.AutoScaleMode = AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(644, 362);

			this.Controls.Add(this.tabPmxData);
			this.Controls.Add(this.menuStrip1);
			this.Icon = global::PmxEditorLib.Properties.Resources.PmxForm_Icon;
			this.MainMenuStrip = this.menuStrip1;
			this.MinimumSize = new System.Drawing.Size(660, 400);
			this.Name = "PmxForm";
			this.Text = "Pmx编辑";
			this.Activated += new EventHandler(this.PmxForm_Activated);
			this.FormClosing += new FormClosingEventHandler(this.Event_FormClosing);
			this.Load += new EventHandler(this.PmxForm_Load);
			this.Shown += new EventHandler(this.PmxForm_Shown);
			this.DragDrop += new DragEventHandler(this.Event_DragDrop);
			this.DragEnter += new DragEventHandler(this.Event_DragEnter);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.tabPmxData.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			this.grpInfo.ResumeLayout(false);
			this.grpInfo.PerformLayout();
			this.tabPage2.ResumeLayout(false);
			this.tabPage2.PerformLayout();
			this.grpVertex_Edge.ResumeLayout(false);
			this.grpVertex_Edge.PerformLayout();
			this.grpVertex_Common.ResumeLayout(false);
			this.grpVertex_Common.PerformLayout();
			this.contextValueCopy.ResumeLayout(false);
			this.grpVertex_UV.ResumeLayout(false);
			this.grpVertex_UV.PerformLayout();
			this.grpVertex_Weight.ResumeLayout(false);
			this.grpVertex_Weight.PerformLayout();
			this.pnlVertex_SDEF.ResumeLayout(false);
			this.pnlVertex_SDEF.PerformLayout();
			this.contextVertex.ResumeLayout(false);
			this.tabPage3.ResumeLayout(false);
			this.tabPage3.PerformLayout();
			this.grpFaceProc.ResumeLayout(false);
			this.grpFaceProc.PerformLayout();
			this.tabPage4.ResumeLayout(false);
			this.tabPage4.PerformLayout();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			((ISupportInitialize)(this.pictToon)).EndInit();
			((ISupportInitialize)(this.pictSph)).EndInit();
			((ISupportInitialize)(this.pictTex)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			((ISupportInitialize)(this.pictMaterial_EdgeCol)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((ISupportInitialize)(this.pictMaterial_Amb)).EndInit();
			((ISupportInitialize)(this.pictMaterial_Spe)).EndInit();
			((ISupportInitialize)(this.pictMaterial_Dif)).EndInit();
			this.contextMaterial.ResumeLayout(false);
			this.tabPage5.ResumeLayout(false);
			this.tabPage5.PerformLayout();
			this.grpBone_IK.ResumeLayout(false);
			this.grpBone_IK.PerformLayout();
			this.pnlIKLink.ResumeLayout(false);
			this.pnlIKLink.PerformLayout();
			this.contextIKLink.ResumeLayout(false);
			this.grpBone_To.ResumeLayout(false);
			this.grpBone_To.PerformLayout();
			this.contextBone.ResumeLayout(false);
			this.tabPage7.ResumeLayout(false);
			this.tabPage7.PerformLayout();
			this.pnlMorph_Index.ResumeLayout(false);
			this.pnlMorph_Index.PerformLayout();
			this.grpMorph_Offset.ResumeLayout(false);
			this.grpMorph_Offset.PerformLayout();
			this.contextMorphOffset.ResumeLayout(false);
			this.contextMorph.ResumeLayout(false);
			this.tabPage8.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.pnlNode_AddBone.ResumeLayout(false);
			this.pnlNode_AddBone.PerformLayout();
			this.grpNode_BoneMask.ResumeLayout(false);
			this.grpNode_BoneMask.PerformLayout();
			this.grpNode_MorphMask.ResumeLayout(false);
			this.grpNode_MorphMask.PerformLayout();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			this.contextNode.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.contextNodeElement.ResumeLayout(false);
			this.tabPage9.ResumeLayout(false);
			this.tabPage9.PerformLayout();
			this.groupBox18.ResumeLayout(false);
			this.groupBox18.PerformLayout();
			this.groupBox17.ResumeLayout(false);
			this.groupBox17.PerformLayout();
			this.pnlBody_BodyType.ResumeLayout(false);
			this.pnlBody_BodyType.PerformLayout();
			((ISupportInitialize)(this.pictBodyMode3)).EndInit();
			((ISupportInitialize)(this.pictBodyMode2)).EndInit();
			((ISupportInitialize)(this.pictBodyMode1)).EndInit();
			this.groupBox16.ResumeLayout(false);
			this.groupBox16.PerformLayout();
			this.groupBox15.ResumeLayout(false);
			this.groupBox15.PerformLayout();
			this.contextBody.ResumeLayout(false);
			this.tabPage10.ResumeLayout(false);
			this.tabPage10.PerformLayout();
			this.grpJoint_Limit.ResumeLayout(false);
			this.grpJoint_Limit.PerformLayout();
			this.grpJoint_Sp.ResumeLayout(false);
			this.grpJoint_Sp.PerformLayout();
			this.grpJoint_PosRot.ResumeLayout(false);
			this.grpJoint_PosRot.PerformLayout();
			this.contextJoint.ResumeLayout(false);
			this.tabPage11.ResumeLayout(false);
			this.tabPage11.PerformLayout();
			this.groupBox8.ResumeLayout(false);
			this.groupBox8.PerformLayout();
			this.groupBox7.ResumeLayout(false);
			this.groupBox7.PerformLayout();
			this.contextSoftBodyAnchor.ResumeLayout(false);
			this.groupBox6.ResumeLayout(false);
			this.groupBox6.PerformLayout();
			this.contextSoftBodyPreset.ResumeLayout(false);
			this.contextSoftBody.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
			ldr.Instance.load_resources(this);
		}
	}
	#endregion
}
