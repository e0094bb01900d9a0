/*
 * Sets layout, anchoring, shortcut keys and context menus for the bone, morph and node list
 * controls.
 */
namespace PmxEditor
{
    partial class PmxForm
    {
        private void InitializeComponentPart5()
        {
            // 
            // label17
            // 
            this.label17.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(181, 17);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(52, 12);
            this.label17.TabIndex = 4;
            this.label17.Text = "骨骼名 :";
            // 
            // jeBoneName
            // 
            this.jeBoneName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.jeBoneName.Location = new System.Drawing.Point(389, 13);
            this.jeBoneName.Name = "jeBoneName";
            this.jeBoneName.Size = new System.Drawing.Size(50, 20);
            this.jeBoneName.TabIndex = 6;
            // 
            // lstBone
            // 
            this.lstBone.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstBone.ContextMenuStrip = this.contextBone;
            this.lstBone.FormattingEnabled = true;
            this.lstBone.ItemHeight = 12;
            this.lstBone.Location = new System.Drawing.Point(10, 30);
            this.lstBone.Name = "lstBone";
            this.lstBone.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstBone.Size = new System.Drawing.Size(160, UndoCutDownCount);
            this.lstBone.TabIndex = 2;
            // 
            // contextBone
            // 
            this.contextBone.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMenuItem_Bone_AddNode,
            this.CMenuItem_BoneRemove,
            this.toolStripSeparator3,
            this.CMenuItem_BoneUp,
            this.CMenuItem_BoneDown,
            this.toolStripMenuItem43,
            this.CMenuItem_Bone_SelectAll,
            this.toolStripMenuItem29,
            this.CMenuItem_Bone_IndexCopy,
            this.toolStripMenuItem14,
            this.CMenuItem_Bone_SetFromPmdKind,
            this.toolStripMenuItem22,
            this.CMenuItem_Bone_Save,
            this.CMenuItem_Bone_Load,
            this.toolStripSeparator7,
            this.CMenuItem_Bone_SaveClip,
            this.CMenuItem_Bone_LoadClip});
            this.contextBone.Name = "contextBone2";
            this.contextBone.Size = new System.Drawing.Size(310, 282);
            // 
            // CMenuItem_Bone_AddNode
            // 
            this.CMenuItem_Bone_AddNode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMenuItem_BoneAddTail,
            this.CMenuItem_BoneAdd,
            this.toolStripSeparator2,
            this.CMenuItem_BoneAddCopy,
            this.CMenuItem_BoneAddCopy2,
            this.toolStripMenuItem5,
            this.CMenuItem_BoneAddLink});
            this.CMenuItem_Bone_AddNode.Name = "CMenuItem_Bone_AddNode";
            this.CMenuItem_Bone_AddNode.Size = new System.Drawing.Size(309, 22);
            this.CMenuItem_Bone_AddNode.Text = "追加(&I)";
            // 
            // CMenuItem_BoneAddTail
            // 
            this.CMenuItem_BoneAddTail.Name = "CMenuItem_BoneAddTail";
            this.CMenuItem_BoneAddTail.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.P | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_BoneAddTail.Size = new System.Drawing.Size(250, 22);
            this.CMenuItem_BoneAddTail.Text = "在最末尾追加(&P)";
            // 
            // CMenuItem_BoneAdd
            // 
            this.CMenuItem_BoneAdd.Name = "CMenuItem_BoneAdd";
            this.CMenuItem_BoneAdd.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.I | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_BoneAdd.Size = new System.Drawing.Size(250, 22);
            this.CMenuItem_BoneAdd.Text = "在这个位置追加(&I)";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(247, 6);
            // 
            // CMenuItem_BoneAddCopy
            // 
            this.CMenuItem_BoneAddCopy.Name = "CMenuItem_BoneAddCopy";
            this.CMenuItem_BoneAddCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.D | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_BoneAddCopy.Size = new System.Drawing.Size(250, 22);
            this.CMenuItem_BoneAddCopy.Text = "追加复制(&X)";
            // 
            // CMenuItem_BoneAddCopy2
            // 
            this.CMenuItem_BoneAddCopy2.Name = "CMenuItem_BoneAddCopy2";
            this.CMenuItem_BoneAddCopy2.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.R | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_BoneAddCopy2.Size = new System.Drawing.Size(250, 22);
            this.CMenuItem_BoneAddCopy2.Text = "在最末尾追加复制(&N)";
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(247, 6);
            // 
            // CMenuItem_BoneAddLink
            // 
            this.CMenuItem_BoneAddLink.Name = "CMenuItem_BoneAddLink";
            this.CMenuItem_BoneAddLink.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.L | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_BoneAddLink.Size = new System.Drawing.Size(250, 22);
            this.CMenuItem_BoneAddLink.Text = "追加连接尖(&C)";
            // 
            // CMenuItem_BoneRemove
            // 
            this.CMenuItem_BoneRemove.Name = "CMenuItem_BoneRemove";
            this.CMenuItem_BoneRemove.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.CMenuItem_BoneRemove.Size = new System.Drawing.Size(309, 22);
            this.CMenuItem_BoneRemove.Text = "删除(&R)";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(306, 6);
            // 
            // CMenuItem_BoneUp
            // 
            this.CMenuItem_BoneUp.Name = "CMenuItem_BoneUp";
            this.CMenuItem_BoneUp.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.MButton) 
            | System.Windows.Forms.Keys.Space) 
            | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_BoneUp.Size = new System.Drawing.Size(309, 22);
            this.CMenuItem_BoneUp.Text = "往上移动(&U)";
            // 
            // CMenuItem_BoneDown
            // 
            this.CMenuItem_BoneDown.Name = "CMenuItem_BoneDown";
            this.CMenuItem_BoneDown.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Back | System.Windows.Forms.Keys.Space) 
            | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_BoneDown.Size = new System.Drawing.Size(309, 22);
            this.CMenuItem_BoneDown.Text = "往下移动(&D)";
            // 
            // toolStripMenuItem43
            // 
            this.toolStripMenuItem43.Name = "toolStripMenuItem43";
            this.toolStripMenuItem43.Size = new System.Drawing.Size(306, 6);
            // 
            // CMenuItem_Bone_SelectAll
            // 
            this.CMenuItem_Bone_SelectAll.Name = "CMenuItem_Bone_SelectAll";
            this.CMenuItem_Bone_SelectAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Bone_SelectAll.Size = new System.Drawing.Size(309, 22);
            this.CMenuItem_Bone_SelectAll.Text = "选择全部(&A)";
            // 
            // toolStripMenuItem29
            // 
            this.toolStripMenuItem29.Name = "toolStripMenuItem29";
            this.toolStripMenuItem29.Size = new System.Drawing.Size(306, 6);
            // 
            // CMenuItem_Bone_IndexCopy
            // 
            this.CMenuItem_Bone_IndexCopy.Name = "CMenuItem_Bone_IndexCopy";
            this.CMenuItem_Bone_IndexCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.X | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Bone_IndexCopy.Size = new System.Drawing.Size(309, 22);
            this.CMenuItem_Bone_IndexCopy.Text = "Index复制(&X)";
            // 
            // toolStripMenuItem14
            // 
            this.toolStripMenuItem14.Name = "toolStripMenuItem14";
            this.toolStripMenuItem14.Size = new System.Drawing.Size(306, 6);
            // 
            // CMenuItem_Bone_SetFromPmdKind
            // 
            this.CMenuItem_Bone_SetFromPmdKind.Name = "CMenuItem_Bone_SetFromPmdKind";
            this.CMenuItem_Bone_SetFromPmdKind.Size = new System.Drawing.Size(309, 22);
            this.CMenuItem_Bone_SetFromPmdKind.Text = "设置PMD骨骼类型(&T)";
            // 
            // toolStripMenuItem22
            // 
            this.toolStripMenuItem22.Name = "toolStripMenuItem22";
            this.toolStripMenuItem22.Size = new System.Drawing.Size(306, 6);
            // 
            // CMenuItem_Bone_Save
            // 
            this.CMenuItem_Bone_Save.Name = "CMenuItem_Bone_Save";
            this.CMenuItem_Bone_Save.Size = new System.Drawing.Size(309, 22);
            this.CMenuItem_Bone_Save.Text = "往CSV文件保存(&S)";
            // 
            // CMenuItem_Bone_Load
            // 
            this.CMenuItem_Bone_Load.Name = "CMenuItem_Bone_Load";
            this.CMenuItem_Bone_Load.Size = new System.Drawing.Size(309, 22);
            this.CMenuItem_Bone_Load.Text = "从CSV文件中追加／更新(&O)";
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(306, 6);
            // 
            // CMenuItem_Bone_SaveClip
            // 
            this.CMenuItem_Bone_SaveClip.Name = "CMenuItem_Bone_SaveClip";
            this.CMenuItem_Bone_SaveClip.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Bone_SaveClip.Size = new System.Drawing.Size(309, 22);
            this.CMenuItem_Bone_SaveClip.Text = "徃剪切板复制(&C)";
            // 
            // CMenuItem_Bone_LoadClip
            // 
            this.CMenuItem_Bone_LoadClip.Name = "CMenuItem_Bone_LoadClip";
            this.CMenuItem_Bone_LoadClip.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Bone_LoadClip.Size = new System.Drawing.Size(309, 22);
            this.CMenuItem_Bone_LoadClip.Text = "从剪切板中追加／更新(&V)";
            // 
            // lblBone_Count
            // 
            this.lblBone_Count.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBone_Count.Location = new System.Drawing.Point(70, 15);
            this.lblBone_Count.Name = "lblBone_Count";
            this.lblBone_Count.Size = new System.Drawing.Size(100, 12);
            this.lblBone_Count.TabIndex = 1;
            this.lblBone_Count.Text = "0";
            this.lblBone_Count.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtBone_Jump
            // 
            this.txtBone_Jump.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.txtBone_Jump.Location = new System.Drawing.Point(10, 8);
            this.txtBone_Jump.Name = "txtBone_Jump";
            this.txtBone_Jump.Size = new System.Drawing.Size(54, 19);
            this.txtBone_Jump.TabIndex = 0;
            this.txtBone_Jump.Text = "0";
            this.txtBone_Jump.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tabPage7
            // 
            this.tabPage7.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage7.Controls.Add(this.ledMorphOffset);
            this.tabPage7.Controls.Add(this.ledMorph);
            this.tabPage7.Controls.Add(this.pnlMorph_Index);
            this.tabPage7.Controls.Add(this.lblMorph_Kind);
            this.tabPage7.Controls.Add(this.btnMorph_KindTo);
            this.tabPage7.Controls.Add(this.grpMorph_Offset);
            this.tabPage7.Controls.Add(this.cmbMorph_KindTo);
            this.tabPage7.Controls.Add(this.lblMorphOffset_Count);
            this.tabPage7.Controls.Add(this.cmbMorph_Panel);
            this.tabPage7.Controls.Add(this.txtMorph_Name);
            this.tabPage7.Controls.Add(this.label46);
            this.tabPage7.Controls.Add(this.label48);
            this.tabPage7.Controls.Add(this.label53);
            this.tabPage7.Controls.Add(this.label45);
            this.tabPage7.Controls.Add(this.jeMorphName);
            this.tabPage7.Controls.Add(this.txtMorphOffset_Jump);
            this.tabPage7.Controls.Add(this.elementHost3);
            this.tabPage7.Controls.Add(this.lstMorph);
            this.tabPage7.Controls.Add(this.lblMorph_Count);
            this.tabPage7.Controls.Add(this.txtMorph_Jump);
            this.tabPage7.Location = new System.Drawing.Point(4, 22);
            this.tabPage7.Name = "tabPage7";
            this.tabPage7.Size = new System.Drawing.Size(636, 310);
            this.tabPage7.TabIndex = 6;
            this.tabPage7.Text = "表情变换";
            // 
            // ledMorphOffset
            // 
            this.ledMorphOffset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ledMorphOffset.Location = new System.Drawing.Point(182, 286);
            this.ledMorphOffset.Name = "ledMorphOffset";
            this.ledMorphOffset.Size = new System.Drawing.Size(160, 20);
            this.ledMorphOffset.TabIndex = 22;
            // 
            // ledMorph
            // 
            this.ledMorph.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ledMorph.Location = new System.Drawing.Point(10, 286);
            this.ledMorph.Name = "ledMorph";
            this.ledMorph.Size = new System.Drawing.Size(160, 20);
            this.ledMorph.TabIndex = 22;
            // 
            // pnlMorph_Index
            // 
            this.pnlMorph_Index.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlMorph_Index.Controls.Add(this.lblMorph_Index);
            this.pnlMorph_Index.Controls.Add(this.label51);
            this.pnlMorph_Index.Controls.Add(this.txtMorph_Index);
            this.pnlMorph_Index.Location = new System.Drawing.Point(384, 79);
            this.pnlMorph_Index.Name = "pnlMorph_Index";
            this.pnlMorph_Index.Size = new System.Drawing.Size(242, 54);
            this.pnlMorph_Index.TabIndex = 21;
            // 
            // lblMorph_Index
            // 
            this.lblMorph_Index.Location = new System.Drawing.Point(143, 19);
            this.lblMorph_Index.Name = "lblMorph_Index";
            this.lblMorph_Index.Size = new System.Drawing.Size(98, 12);
            this.lblMorph_Index.TabIndex = 18;
            this.lblMorph_Index.Text = "-";
            // 
            // label51
            // 
            this.label51.AutoSize = true;
            this.label51.Location = new System.Drawing.Point(3, 19);
            this.label51.Name = "label51";
            this.label51.Size = new System.Drawing.Size(62, 12);
            this.label51.TabIndex = 16;
            this.label51.Text = "对象Index :";
            // 
            // txtMorph_Index
            // 
            this.txtMorph_Index.Location = new System.Drawing.Point(71, 16);
            this.txtMorph_Index.Name = "txtMorph_Index";
            this.txtMorph_Index.Size = new System.Drawing.Size(64, 19);
            this.txtMorph_Index.TabIndex = 17;
            this.txtMorph_Index.Text = "0";
            this.txtMorph_Index.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblMorph_Kind
            // 
            this.lblMorph_Kind.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMorph_Kind.Location = new System.Drawing.Point(251, 48);
            this.lblMorph_Kind.Name = "lblMorph_Kind";
            this.lblMorph_Kind.Size = new System.Drawing.Size(125, 12);
            this.lblMorph_Kind.TabIndex = 20;
            this.lblMorph_Kind.Text = "-";
            // 
            // btnMorph_KindTo
            // 
            this.btnMorph_KindTo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMorph_KindTo.Location = new System.Drawing.Point(389, 45);
            this.btnMorph_KindTo.Name = "btnMorph_KindTo";
            this.btnMorph_KindTo.Size = new System.Drawing.Size(63, 23);
            this.btnMorph_KindTo.TabIndex = 10;
            this.btnMorph_KindTo.Text = "<< 改变";
            this.btnMorph_KindTo.UseVisualStyleBackColor = true;
            // 
            // grpMorph_Offset
            // 
            this.grpMorph_Offset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.grpMorph_Offset.Controls.Add(this.chkMorph_Local);
            this.grpMorph_Offset.Controls.Add(this.btnMorph_EditMaterial);
            this.grpMorph_Offset.Controls.Add(this.txtMorph_TW);
            this.grpMorph_Offset.Controls.Add(this.txtMorph_RZ);
            this.grpMorph_Offset.Controls.Add(this.txtMorph_TZ);
            this.grpMorph_Offset.Controls.Add(this.lblMorph_M);
            this.grpMorph_Offset.Controls.Add(this.lblMorph_G);
            this.grpMorph_Offset.Controls.Add(this.lblMorph_R);
            this.grpMorph_Offset.Controls.Add(this.txtMorph_RY);
            this.grpMorph_Offset.Controls.Add(this.txtMorph_Ratio);
            this.grpMorph_Offset.Controls.Add(this.lblMorph_T);
            this.grpMorph_Offset.Controls.Add(this.txtMorph_RX);
            this.grpMorph_Offset.Controls.Add(this.txtMorph_TY);
            this.grpMorph_Offset.Controls.Add(this.txtMorph_TX);
            this.grpMorph_Offset.Location = new System.Drawing.Point(389, 133);
            this.grpMorph_Offset.Name = "grpMorph_Offset";
            this.grpMorph_Offset.Size = new System.Drawing.Size(238, 165);
            this.grpMorph_Offset.TabIndex = 19;
            this.grpMorph_Offset.TabStop = false;
            this.grpMorph_Offset.Text = "偏移量";
            // 
            // chkMorph_Local
            // 
            this.chkMorph_Local.AutoSize = true;
            this.chkMorph_Local.Location = new System.Drawing.Point(174, 82);
            this.chkMorph_Local.Name = "chkMorph_Local";
            this.chkMorph_Local.Size = new System.Drawing.Size(51, 16);
            this.chkMorph_Local.TabIndex = 9;
            this.chkMorph_Local.Text = "Local";
            this.chkMorph_Local.UseVisualStyleBackColor = true;
            // 
            // btnMorph_EditMaterial
            // 
            this.btnMorph_EditMaterial.Location = new System.Drawing.Point(81, 136);
            this.btnMorph_EditMaterial.Name = "btnMorph_EditMaterial";
            this.btnMorph_EditMaterial.Size = new System.Drawing.Size(49, 23);
            this.btnMorph_EditMaterial.TabIndex = 13;
            this.btnMorph_EditMaterial.Text = "编辑";
            this.btnMorph_EditMaterial.UseVisualStyleBackColor = true;
            // 
            // txtMorph_TW
            // 
            this.txtMorph_TW.Location = new System.Drawing.Point(171, 38);
            this.txtMorph_TW.Name = "txtMorph_TW";
            this.txtMorph_TW.Size = new System.Drawing.Size(49, 19);
            this.txtMorph_TW.TabIndex = 4;
            this.txtMorph_TW.Text = "0";
            this.txtMorph_TW.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtMorph_RZ
            // 
            this.txtMorph_RZ.Location = new System.Drawing.Point(119, 80);
            this.txtMorph_RZ.Name = "txtMorph_RZ";
            this.txtMorph_RZ.Size = new System.Drawing.Size(49, 19);
            this.txtMorph_RZ.TabIndex = 8;
            this.txtMorph_RZ.Text = "0";
            this.txtMorph_RZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtMorph_TZ
            // 
            this.txtMorph_TZ.Location = new System.Drawing.Point(119, 38);
            this.txtMorph_TZ.Name = "txtMorph_TZ";
            this.txtMorph_TZ.Size = new System.Drawing.Size(49, 19);
            this.txtMorph_TZ.TabIndex = 3;
            this.txtMorph_TZ.Text = "0";
            this.txtMorph_TZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblMorph_M
            // 
            this.lblMorph_M.AutoSize = true;
            this.lblMorph_M.Location = new System.Drawing.Point(13, 141);
            this.lblMorph_M.Name = "lblMorph_M";
            this.lblMorph_M.Size = new System.Drawing.Size(62, 12);
            this.lblMorph_M.TabIndex = 12;
            this.lblMorph_M.Text = "表情变换材质 :";
            // 
            // lblMorph_G
            // 
            this.lblMorph_G.AutoSize = true;
            this.lblMorph_G.Location = new System.Drawing.Point(13, 111);
            this.lblMorph_G.Name = "lblMorph_G";
            this.lblMorph_G.Size = new System.Drawing.Size(136, 12);
            this.lblMorph_G.TabIndex = 10;
            this.lblMorph_G.Text = "flip／group(影响度) :";
            // 
            // lblMorph_R
            // 
            this.lblMorph_R.AutoSize = true;
            this.lblMorph_R.ContextMenuStrip = this.contextValueCopy;
            this.lblMorph_R.Location = new System.Drawing.Point(13, 65);
            this.lblMorph_R.Name = "lblMorph_R";
            this.lblMorph_R.Size = new System.Drawing.Size(194, 12);
            this.lblMorph_R.TabIndex = 5;
            this.lblMorph_R.Text = "骨骼旋转／冲量扭矩 (X/Y/Z) :";
            // 
            // txtMorph_RY
            // 
            this.txtMorph_RY.Location = new System.Drawing.Point(67, 80);
            this.txtMorph_RY.Name = "txtMorph_RY";
            this.txtMorph_RY.Size = new System.Drawing.Size(49, 19);
            this.txtMorph_RY.TabIndex = 7;
            this.txtMorph_RY.Text = "0";
            this.txtMorph_RY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtMorph_Ratio
            // 
            this.txtMorph_Ratio.Location = new System.Drawing.Point(155, 108);
            this.txtMorph_Ratio.Name = "txtMorph_Ratio";
            this.txtMorph_Ratio.Size = new System.Drawing.Size(49, 19);
            this.txtMorph_Ratio.TabIndex = 11;
            this.txtMorph_Ratio.Text = "0";
            this.txtMorph_Ratio.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblMorph_T
            // 
            this.lblMorph_T.AutoSize = true;
            this.lblMorph_T.ContextMenuStrip = this.contextValueCopy;
            this.lblMorph_T.Location = new System.Drawing.Point(13, 23);
            this.lblMorph_T.Name = "lblMorph_T";
            this.lblMorph_T.Size = new System.Drawing.Size(211, 12);
            this.lblMorph_T.TabIndex = 0;
            this.lblMorph_T.Text = "顶点／骨骼移动／冲量速度／UV :";
            // 
            // txtMorph_RX
            // 
            this.txtMorph_RX.Location = new System.Drawing.Point(15, 80);
            this.txtMorph_RX.Name = "txtMorph_RX";
            this.txtMorph_RX.Size = new System.Drawing.Size(49, 19);
            this.txtMorph_RX.TabIndex = 6;
            this.txtMorph_RX.Text = "0";
            this.txtMorph_RX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtMorph_TY
            // 
            this.txtMorph_TY.Location = new System.Drawing.Point(67, 38);
            this.txtMorph_TY.Name = "txtMorph_TY";
            this.txtMorph_TY.Size = new System.Drawing.Size(49, 19);
            this.txtMorph_TY.TabIndex = 2;
            this.txtMorph_TY.Text = "0";
            this.txtMorph_TY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtMorph_TX
            // 
            this.txtMorph_TX.Location = new System.Drawing.Point(15, 38);
            this.txtMorph_TX.Name = "txtMorph_TX";
            this.txtMorph_TX.Size = new System.Drawing.Size(49, 19);
            this.txtMorph_TX.TabIndex = 1;
            this.txtMorph_TX.Text = "0";
            this.txtMorph_TX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // cmbMorph_KindTo
            // 
            this.cmbMorph_KindTo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbMorph_KindTo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMorph_KindTo.FormattingEnabled = true;
            this.cmbMorph_KindTo.Items.AddRange(new object[] {
            "group",
            "顶点",
            "骨骼",
            "UV",
            "追加UV1",
            "追加UV2",
            "追加UV3",
            "追加UV4",
            "flip"});
            this.cmbMorph_KindTo.Location = new System.Drawing.Point(457, 47);
            this.cmbMorph_KindTo.Name = "cmbMorph_KindTo";
            this.cmbMorph_KindTo.Size = new System.Drawing.Size(123, 20);
            this.cmbMorph_KindTo.TabIndex = 11;
            // 
            // lblMorphOffset_Count
            // 
            this.lblMorphOffset_Count.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMorphOffset_Count.Location = new System.Drawing.Point(274, 102);
            this.lblMorphOffset_Count.Name = "lblMorphOffset_Count";
            this.lblMorphOffset_Count.Size = new System.Drawing.Size(100, 12);
            this.lblMorphOffset_Count.TabIndex = 14;
            this.lblMorphOffset_Count.Text = "0";
            this.lblMorphOffset_Count.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbMorph_Panel
            // 
            this.cmbMorph_Panel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbMorph_Panel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMorph_Panel.FormattingEnabled = true;
            this.cmbMorph_Panel.Items.AddRange(new object[] {
            "左下(眉)",
            "左上(目)",
            "右上(唇)",
            "右下(其它)"});
            this.cmbMorph_Panel.Location = new System.Drawing.Point(502, 14);
            this.cmbMorph_Panel.Name = "cmbMorph_Panel";
            this.cmbMorph_Panel.Size = new System.Drawing.Size(107, 20);
            this.cmbMorph_Panel.TabIndex = 7;
            // 
            // txtMorph_Name
            // 
            this.txtMorph_Name.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMorph_Name.Location = new System.Drawing.Point(237, 14);
            this.txtMorph_Name.Name = "txtMorph_Name";
            this.txtMorph_Name.Size = new System.Drawing.Size(146, 19);
            this.txtMorph_Name.TabIndex = 4;
            // 
            // label46
            // 
            this.label46.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label46.AutoSize = true;
            this.label46.Location = new System.Drawing.Point(455, 17);
            this.label46.Name = "label46";
            this.label46.Size = new System.Drawing.Size(41, 12);
            this.label46.TabIndex = 6;
            this.label46.Text = "panel :";
            // 
            // label48
            // 
            this.label48.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label48.AutoSize = true;
            this.label48.Location = new System.Drawing.Point(180, 80);
            this.label48.Name = "label48";
            this.label48.Size = new System.Drawing.Size(53, 12);
            this.label48.TabIndex = 12;
            this.label48.Text = "偏移 :";
            // 
            // label53
            // 
            this.label53.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label53.AutoSize = true;
            this.label53.Location = new System.Drawing.Point(183, 48);
            this.label53.Name = "label53";
            this.label53.Size = new System.Drawing.Size(62, 12);
            this.label53.TabIndex = 8;
            this.label53.Text = "表情变换类型 :";
            // 
            // label45
            // 
            this.label45.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label45.AutoSize = true;
            this.label45.Location = new System.Drawing.Point(183, 17);
            this.label45.Name = "label45";
            this.label45.Size = new System.Drawing.Size(50, 12);
            this.label45.TabIndex = 3;
            this.label45.Text = "表情变换名 :";
            // 
            // jeMorphName
            // 
            this.jeMorphName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.jeMorphName.Location = new System.Drawing.Point(389, 13);
            this.jeMorphName.Name = "jeMorphName";
            this.jeMorphName.Size = new System.Drawing.Size(50, 20);
            this.jeMorphName.TabIndex = 5;
            // 
            // txtMorphOffset_Jump
            // 
            this.txtMorphOffset_Jump.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMorphOffset_Jump.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.txtMorphOffset_Jump.Location = new System.Drawing.Point(182, 95);
            this.txtMorphOffset_Jump.Name = "txtMorphOffset_Jump";
            this.txtMorphOffset_Jump.Size = new System.Drawing.Size(54, 19);
            this.txtMorphOffset_Jump.TabIndex = 13;
            this.txtMorphOffset_Jump.Text = "0";
            this.txtMorphOffset_Jump.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // elementHost3
            // 
            this.elementHost3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.elementHost3.ContextMenuStrip = this.contextMorphOffset;
            this.elementHost3.Location = new System.Drawing.Point(182, 118);
            this.elementHost3.Name = "elementHost3";
            this.elementHost3.Size = new System.Drawing.Size(192, 168);
            this.elementHost3.TabIndex = 15;
            this.elementHost3.Text = "elementHost3";
            this.elementHost3.Child = this.lstMorphOffsetHost;
            // 
            // contextMorphOffset
            // 
            this.contextMorphOffset.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMenuItem_MorphOffset_Add,
            this.CMenuItem_MorphOffset_Duplicate,
            this.toolStripMenuItem66,
            this.CMenuItem_MorphOffset_Remove,
            this.toolStripSeparator11,
            this.CMenuItem_MorphOffset_Up,
            this.CMenuItem_MorphOffset_Down,
            this.toolStripMenuItem16,
            this.CMenuItem_MorphOffset_SelectAll,
            this.toolStripMenuItem47,
            this.CMenuItem_MorphOffset_IndexCopy,
            this.CMenuItem_MorphOffset_AddFromIndex});
            this.contextMorphOffset.Name = "contextIK";
            this.contextMorphOffset.Size = new System.Drawing.Size(259, 204);
            // 
            // CMenuItem_MorphOffset_Add
            // 
            this.CMenuItem_MorphOffset_Add.Name = "CMenuItem_MorphOffset_Add";
            this.CMenuItem_MorphOffset_Add.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.P | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_MorphOffset_Add.Size = new System.Drawing.Size(258, 22);
            this.CMenuItem_MorphOffset_Add.Text = "追加(&P)";
            // 
            // CMenuItem_MorphOffset_Duplicate
            // 
            this.CMenuItem_MorphOffset_Duplicate.Name = "CMenuItem_MorphOffset_Duplicate";
            this.CMenuItem_MorphOffset_Duplicate.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.D | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_MorphOffset_Duplicate.Size = new System.Drawing.Size(258, 22);
            this.CMenuItem_MorphOffset_Duplicate.Text = "复制(&C)";
            // 
            // toolStripMenuItem66
            // 
            this.toolStripMenuItem66.Name = "toolStripMenuItem66";
            this.toolStripMenuItem66.Size = new System.Drawing.Size(255, 6);
            // 
            // CMenuItem_MorphOffset_Remove
            // 
            this.CMenuItem_MorphOffset_Remove.Name = "CMenuItem_MorphOffset_Remove";
            this.CMenuItem_MorphOffset_Remove.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.CMenuItem_MorphOffset_Remove.Size = new System.Drawing.Size(258, 22);
            this.CMenuItem_MorphOffset_Remove.Text = "删除(&R)";
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(255, 6);
            // 
            // CMenuItem_MorphOffset_Up
            // 
            this.CMenuItem_MorphOffset_Up.Name = "CMenuItem_MorphOffset_Up";
            this.CMenuItem_MorphOffset_Up.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.MButton) 
            | System.Windows.Forms.Keys.Space) 
            | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_MorphOffset_Up.Size = new System.Drawing.Size(258, 22);
            this.CMenuItem_MorphOffset_Up.Text = "往上移动(&U)";
            // 
            // CMenuItem_MorphOffset_Down
            // 
            this.CMenuItem_MorphOffset_Down.Name = "CMenuItem_MorphOffset_Down";
            this.CMenuItem_MorphOffset_Down.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Back | System.Windows.Forms.Keys.Space) 
            | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_MorphOffset_Down.Size = new System.Drawing.Size(258, 22);
            this.CMenuItem_MorphOffset_Down.Text = "往下移动(&D)";
            // 
            // toolStripMenuItem16
            // 
            this.toolStripMenuItem16.Name = "toolStripMenuItem16";
            this.toolStripMenuItem16.Size = new System.Drawing.Size(255, 6);
            // 
            // CMenuItem_MorphOffset_SelectAll
            // 
            this.CMenuItem_MorphOffset_SelectAll.Name = "CMenuItem_MorphOffset_SelectAll";
            this.CMenuItem_MorphOffset_SelectAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_MorphOffset_SelectAll.Size = new System.Drawing.Size(258, 22);
            this.CMenuItem_MorphOffset_SelectAll.Text = "选择全部(&A)";
            // 
            // toolStripMenuItem47
            // 
            this.toolStripMenuItem47.Name = "toolStripMenuItem47";
            this.toolStripMenuItem47.Size = new System.Drawing.Size(255, 6);
            // 
            // CMenuItem_MorphOffset_IndexCopy
            // 
            this.CMenuItem_MorphOffset_IndexCopy.Name = "CMenuItem_MorphOffset_IndexCopy";
            this.CMenuItem_MorphOffset_IndexCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.X | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_MorphOffset_IndexCopy.Size = new System.Drawing.Size(258, 22);
            this.CMenuItem_MorphOffset_IndexCopy.Text = "Index复制(&X)";
            // 
            // CMenuItem_MorphOffset_AddFromIndex
            // 
            this.CMenuItem_MorphOffset_AddFromIndex.Name = "CMenuItem_MorphOffset_AddFromIndex";
            this.CMenuItem_MorphOffset_AddFromIndex.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_MorphOffset_AddFromIndex.Size = new System.Drawing.Size(258, 22);
            this.CMenuItem_MorphOffset_AddFromIndex.Text = "从Index复制当中追加(&V)";
            // 
            // lstMorph
            // 
            this.lstMorph.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstMorph.ContextMenuStrip = this.contextMorph;
            this.lstMorph.FormattingEnabled = true;
            this.lstMorph.ItemHeight = 12;
            this.lstMorph.Location = new System.Drawing.Point(10, 30);
            this.lstMorph.Name = "lstMorph";
            this.lstMorph.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstMorph.Size = new System.Drawing.Size(160, UndoCutDownCount);
            this.lstMorph.TabIndex = 2;
            // 
            // contextMorph
            // 
            this.contextMorph.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMenuItem_Morph_Cerate,
            this.CMenuItem_Morph_Update,
            this.CMenuItem_Morph_Duplicate,
            this.toolStripMenuItem23,
            this.CMenuItem_Morph_JoinToGroup,
            this.CMenuItem_Morph_JoinToFlip,
            this.CMenuItem_Morph_Join,
            this.CMenuItem_Morph_Join2,
            this.toolStripMenuItem11,
            this.CMenuItem_Morph_Remove,
            this.toolStripMenuItem8,
            this.CMenuItem_Morph_Up,
            this.CMenuItem_Morph_Down,
            this.toolStripMenuItem44,
            this.CMenuItem_Morph_SelectAll,
            this.toolStripMenuItem9,
            this.CMenuItem_Morph_IndexCopy,
            this.toolStripMenuItem57,
            this.CMenuItem_Morph_Save,
            this.CMenuItem_Morph_Load,
            this.toolStripSeparator14,
            this.CMenuItem_Morph_SaveClip,
            this.CMenuItem_Morph_LoadClip});
            this.contextMorph.Name = "contextIK_Bone";
            this.contextMorph.Size = new System.Drawing.Size(314, 398);
            // 
            // CMenuItem_Morph_Cerate
            // 
            this.CMenuItem_Morph_Cerate.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMenuItem_Morph_Cerate_VertexUV,
            this.CMenuItem_Morph_Cerate_Bone,
            this.CMenuItem_Morph_Cerate_Impulse,
            this.CMenuItem_Morph_Cerate_Material,
            this.toolStripMenuItem18,
            this.CMenuItem_Morph_Cerate_Flip,
            this.CMenuItem_Morph_Cerate_Group});
            this.CMenuItem_Morph_Cerate.Name = "CMenuItem_Morph_Cerate";
            this.CMenuItem_Morph_Cerate.Size = new System.Drawing.Size(313, 22);
            this.CMenuItem_Morph_Cerate.Text = "新建制作表情变换(&N)";
            // 
            // CMenuItem_Morph_Cerate_VertexUV
            // 
            this.CMenuItem_Morph_Cerate_VertexUV.Name = "CMenuItem_Morph_Cerate_VertexUV";
            this.CMenuItem_Morph_Cerate_VertexUV.Size = new System.Drawing.Size(151, 22);
            this.CMenuItem_Morph_Cerate_VertexUV.Text = "顶点／UV(&V)";
            // 
            // CMenuItem_Morph_Cerate_Bone
            // 
            this.CMenuItem_Morph_Cerate_Bone.Name = "CMenuItem_Morph_Cerate_Bone";
            this.CMenuItem_Morph_Cerate_Bone.Size = new System.Drawing.Size(151, 22);
            this.CMenuItem_Morph_Cerate_Bone.Text = "骨骼(&B)";
            // 
            // CMenuItem_Morph_Cerate_Impulse
            // 
            this.CMenuItem_Morph_Cerate_Impulse.Name = "CMenuItem_Morph_Cerate_Impulse";
            this.CMenuItem_Morph_Cerate_Impulse.Size = new System.Drawing.Size(151, 22);
            this.CMenuItem_Morph_Cerate_Impulse.Text = "冲量(&I)";
            // 
            // CMenuItem_Morph_Cerate_Material
            // 
            this.CMenuItem_Morph_Cerate_Material.Name = "CMenuItem_Morph_Cerate_Material";
            this.CMenuItem_Morph_Cerate_Material.Size = new System.Drawing.Size(151, 22);
            this.CMenuItem_Morph_Cerate_Material.Text = "材质(&M)";
            // 
            // toolStripMenuItem18
            // 
            this.toolStripMenuItem18.Name = "toolStripMenuItem18";
            this.toolStripMenuItem18.Size = new System.Drawing.Size(148, 6);
            // 
            // CMenuItem_Morph_Cerate_Flip
            // 
            this.CMenuItem_Morph_Cerate_Flip.Name = "CMenuItem_Morph_Cerate_Flip";
            this.CMenuItem_Morph_Cerate_Flip.Size = new System.Drawing.Size(151, 22);
            this.CMenuItem_Morph_Cerate_Flip.Text = "flip(&F)";
            // 
            // CMenuItem_Morph_Cerate_Group
            // 
            this.CMenuItem_Morph_Cerate_Group.Name = "CMenuItem_Morph_Cerate_Group";
            this.CMenuItem_Morph_Cerate_Group.Size = new System.Drawing.Size(151, 22);
            this.CMenuItem_Morph_Cerate_Group.Text = "group(&G)";
            // 
            // CMenuItem_Morph_Update
            // 
            this.CMenuItem_Morph_Update.Name = "CMenuItem_Morph_Update";
            this.CMenuItem_Morph_Update.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.E | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Morph_Update.Size = new System.Drawing.Size(313, 22);
            this.CMenuItem_Morph_Update.Text = "编辑顶点／UV表情变换(&E)";
            // 
            // CMenuItem_Morph_Duplicate
            // 
            this.CMenuItem_Morph_Duplicate.Name = "CMenuItem_Morph_Duplicate";
            this.CMenuItem_Morph_Duplicate.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.D | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Morph_Duplicate.Size = new System.Drawing.Size(313, 22);
            this.CMenuItem_Morph_Duplicate.Text = "复制(&C)";
            // 
            // toolStripMenuItem23
            // 
            this.toolStripMenuItem23.Name = "toolStripMenuItem23";
            this.toolStripMenuItem23.Size = new System.Drawing.Size(310, 6);
            // 
            // CMenuItem_Morph_JoinToGroup
            // 
            this.CMenuItem_Morph_JoinToGroup.Name = "CMenuItem_Morph_JoinToGroup";
            this.CMenuItem_Morph_JoinToGroup.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.G | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Morph_JoinToGroup.Size = new System.Drawing.Size(313, 22);
            this.CMenuItem_Morph_JoinToGroup.Text = "归纳表情变换group(&G)";
            // 
            // CMenuItem_Morph_JoinToFlip
            // 
            this.CMenuItem_Morph_JoinToFlip.Name = "CMenuItem_Morph_JoinToFlip";
            this.CMenuItem_Morph_JoinToFlip.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Morph_JoinToFlip.Size = new System.Drawing.Size(313, 22);
            this.CMenuItem_Morph_JoinToFlip.Text = "归纳表情变换flip(&F)";
            // 
            // CMenuItem_Morph_Join
            // 
            this.CMenuItem_Morph_Join.Name = "CMenuItem_Morph_Join";
            this.CMenuItem_Morph_Join.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.J | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Morph_Join.Size = new System.Drawing.Size(313, 22);
            this.CMenuItem_Morph_Join.Text = "结合同一类型表情变换(重复加法运算)(&J)";
            // 
            // CMenuItem_Morph_Join2
            // 
            this.CMenuItem_Morph_Join2.Name = "CMenuItem_Morph_Join2";
            this.CMenuItem_Morph_Join2.Size = new System.Drawing.Size(313, 22);
            this.CMenuItem_Morph_Join2.Text = "结合同一类型表面变换(&K)";
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            this.toolStripMenuItem11.Size = new System.Drawing.Size(310, 6);
            // 
            // CMenuItem_Morph_Remove
            // 
            this.CMenuItem_Morph_Remove.Name = "CMenuItem_Morph_Remove";
            this.CMenuItem_Morph_Remove.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.CMenuItem_Morph_Remove.Size = new System.Drawing.Size(313, 22);
            this.CMenuItem_Morph_Remove.Text = "删除(&R)";
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(310, 6);
            // 
            // CMenuItem_Morph_Up
            // 
            this.CMenuItem_Morph_Up.Name = "CMenuItem_Morph_Up";
            this.CMenuItem_Morph_Up.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.MButton) 
            | System.Windows.Forms.Keys.Space) 
            | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Morph_Up.Size = new System.Drawing.Size(313, 22);
            this.CMenuItem_Morph_Up.Text = "往上移动(&U)";
            // 
            // CMenuItem_Morph_Down
            // 
            this.CMenuItem_Morph_Down.Name = "CMenuItem_Morph_Down";
            this.CMenuItem_Morph_Down.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Back | System.Windows.Forms.Keys.Space) 
            | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Morph_Down.Size = new System.Drawing.Size(313, 22);
            this.CMenuItem_Morph_Down.Text = "往下移动(&D)";
            // 
            // toolStripMenuItem44
            // 
            this.toolStripMenuItem44.Name = "toolStripMenuItem44";
            this.toolStripMenuItem44.Size = new System.Drawing.Size(310, 6);
            // 
            // CMenuItem_Morph_SelectAll
            // 
            this.CMenuItem_Morph_SelectAll.Name = "CMenuItem_Morph_SelectAll";
            this.CMenuItem_Morph_SelectAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Morph_SelectAll.Size = new System.Drawing.Size(313, 22);
            this.CMenuItem_Morph_SelectAll.Text = "选择全部(&A)";
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(310, 6);
            // 
            // CMenuItem_Morph_IndexCopy
            // 
            this.CMenuItem_Morph_IndexCopy.Name = "CMenuItem_Morph_IndexCopy";
            this.CMenuItem_Morph_IndexCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.X | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Morph_IndexCopy.Size = new System.Drawing.Size(313, 22);
            this.CMenuItem_Morph_IndexCopy.Text = "Index复制(&X)";
            // 
            // toolStripMenuItem57
            // 
            this.toolStripMenuItem57.Name = "toolStripMenuItem57";
            this.toolStripMenuItem57.Size = new System.Drawing.Size(310, 6);
            // 
            // CMenuItem_Morph_Save
            // 
            this.CMenuItem_Morph_Save.Name = "CMenuItem_Morph_Save";
            this.CMenuItem_Morph_Save.Size = new System.Drawing.Size(313, 22);
            this.CMenuItem_Morph_Save.Text = "往CSV文件保存(&S)";
            // 
            // CMenuItem_Morph_Load
            // 
            this.CMenuItem_Morph_Load.Name = "CMenuItem_Morph_Load";
            this.CMenuItem_Morph_Load.Size = new System.Drawing.Size(313, 22);
            this.CMenuItem_Morph_Load.Text = "从CSV文件中追加／更新(&O)";
            // 
            // toolStripSeparator14
            // 
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            this.toolStripSeparator14.Size = new System.Drawing.Size(310, 6);
            // 
            // CMenuItem_Morph_SaveClip
            // 
            this.CMenuItem_Morph_SaveClip.Name = "CMenuItem_Morph_SaveClip";
            this.CMenuItem_Morph_SaveClip.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Morph_SaveClip.Size = new System.Drawing.Size(313, 22);
            this.CMenuItem_Morph_SaveClip.Text = "徃剪切板复制(&C)";
            // 
            // CMenuItem_Morph_LoadClip
            // 
            this.CMenuItem_Morph_LoadClip.Name = "CMenuItem_Morph_LoadClip";
            this.CMenuItem_Morph_LoadClip.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Morph_LoadClip.Size = new System.Drawing.Size(313, 22);
            this.CMenuItem_Morph_LoadClip.Text = "从剪切板中追加／更新(&V)";
            // 
            // lblMorph_Count
            // 
            this.lblMorph_Count.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMorph_Count.Location = new System.Drawing.Point(70, 15);
            this.lblMorph_Count.Name = "lblMorph_Count";
            this.lblMorph_Count.Size = new System.Drawing.Size(100, 12);
            this.lblMorph_Count.TabIndex = 1;
            this.lblMorph_Count.Text = "0";
            this.lblMorph_Count.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMorph_Jump
            // 
            this.txtMorph_Jump.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.txtMorph_Jump.Location = new System.Drawing.Point(10, 8);
            this.txtMorph_Jump.Name = "txtMorph_Jump";
            this.txtMorph_Jump.Size = new System.Drawing.Size(54, 19);
            this.txtMorph_Jump.TabIndex = 0;
            this.txtMorph_Jump.Text = "0";
            this.txtMorph_Jump.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tabPage8
            // 
            this.tabPage8.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage8.Controls.Add(this.panel1);
            this.tabPage8.Location = new System.Drawing.Point(4, 22);
            this.tabPage8.Name = "tabPage8";
            this.tabPage8.Size = new System.Drawing.Size(636, 310);
            this.tabPage8.TabIndex = 7;
            this.tabPage8.Text = "表示枠";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.pnlNode_AddBone);
            this.panel1.Controls.Add(this.label63);
            this.panel1.Controls.Add(this.grpNode_MorphMask);
            this.panel1.Controls.Add(this.cmbNode_Morph);
            this.panel1.Controls.Add(this.splitContainer1);
            this.panel1.Controls.Add(this.btnNode_AddMorph);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(636, 310);
            this.panel1.TabIndex = 8;
            // 
            // pnlNode_AddBone
            // 
            this.pnlNode_AddBone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlNode_AddBone.Controls.Add(this.lblNode_AddBone);
            this.pnlNode_AddBone.Controls.Add(this.grpNode_BoneMask);
            this.pnlNode_AddBone.Controls.Add(this.cmbNode_Bone);
            this.pnlNode_AddBone.Controls.Add(this.btnNode_AddBone);
            this.pnlNode_AddBone.Location = new System.Drawing.Point(392, 154);
            this.pnlNode_AddBone.Name = "pnlNode_AddBone";
            this.pnlNode_AddBone.Size = new System.Drawing.Size(243, 108);
            this.pnlNode_AddBone.TabIndex = 8;
            // 
            // lblNode_AddBone
            // 
            this.lblNode_AddBone.AutoSize = true;
            this.lblNode_AddBone.Location = new System.Drawing.Point(3, 19);
            this.lblNode_AddBone.Name = "lblNode_AddBone";
            this.lblNode_AddBone.Size = new System.Drawing.Size(40, 12);
            this.lblNode_AddBone.TabIndex = 4;
            this.lblNode_AddBone.Text = "骨骼 :";
            // 
            // grpNode_BoneMask
            // 
            this.grpNode_BoneMask.Controls.Add(this.chkNodeBone_Disable);
            this.grpNode_BoneMask.Controls.Add(this.chkNodeBone_Invisible);
            this.grpNode_BoneMask.Location = new System.Drawing.Point(5, 42);
            this.grpNode_BoneMask.Name = "grpNode_BoneMask";
            this.grpNode_BoneMask.Size = new System.Drawing.Size(177, 50);
            this.grpNode_BoneMask.TabIndex = 7;
            this.grpNode_BoneMask.TabStop = false;
            this.grpNode_BoneMask.Text = "骨骼屏蔽(追加显示)";
            // 
            // chkNodeBone_Disable
            // 
            this.chkNodeBone_Disable.AutoSize = true;
            this.chkNodeBone_Disable.Location = new System.Drawing.Point(83, 22);
            this.chkNodeBone_Disable.Name = "chkNodeBone_Disable";
            this.chkNodeBone_Disable.Size = new System.Drawing.Size(72, 16);
            this.chkNodeBone_Disable.TabIndex = 1;
            this.chkNodeBone_Disable.Text = "不能操作";
            this.chkNodeBone_Disable.UseVisualStyleBackColor = true;
            // 
            // chkNodeBone_Invisible
            // 
            this.chkNodeBone_Invisible.AutoSize = true;
            this.chkNodeBone_Invisible.Location = new System.Drawing.Point(17, 22);
            this.chkNodeBone_Invisible.Name = "chkNodeBone_Invisible";
            this.chkNodeBone_Invisible.Size = new System.Drawing.Size(60, 16);
            this.chkNodeBone_Invisible.TabIndex = 0;
            this.chkNodeBone_Invisible.Text = "不显示";
            this.chkNodeBone_Invisible.UseVisualStyleBackColor = true;
            // 
            // cmbNode_Bone
            // 
            this.cmbNode_Bone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbNode_Bone.DropDownWidth = 127;
            this.cmbNode_Bone.FormattingEnabled = true;
            this.cmbNode_Bone.Location = new System.Drawing.Point(49, 16);
            this.cmbNode_Bone.Name = "cmbNode_Bone";
            this.cmbNode_Bone.Size = new System.Drawing.Size(127, 20);
            this.cmbNode_Bone.TabIndex = 5;
            // 
            // btnNode_AddBone
            // 
            this.btnNode_AddBone.Location = new System.Drawing.Point(185, 16);
            this.btnNode_AddBone.Name = "btnNode_AddBone";
            this.btnNode_AddBone.Size = new System.Drawing.Size(55, 23);
            this.btnNode_AddBone.TabIndex = 6;
            this.btnNode_AddBone.Text = "+追加";
            this.btnNode_AddBone.UseVisualStyleBackColor = true;
            // 
            // label63
            // 
            this.label63.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label63.AutoSize = true;
            this.label63.Location = new System.Drawing.Point(395, 41);
            this.label63.Name = "label63";
            this.label63.Size = new System.Drawing.Size(38, 12);
            this.label63.TabIndex = 0;
            this.label63.Text = "表情变换 :";
            // 
            // grpNode_MorphMask
            // 
            this.grpNode_MorphMask.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.grpNode_MorphMask.Controls.Add(this.cmbNodeMorph_Panel);
            this.grpNode_MorphMask.Controls.Add(this.cmbNodeMorph_Kind);
            this.grpNode_MorphMask.Controls.Add(this.chkNodeMorph_Panel);
            this.grpNode_MorphMask.Controls.Add(this.chkNodeMorph_Kind);
            this.grpNode_MorphMask.Location = new System.Drawing.Point(393, 67);
            this.grpNode_MorphMask.Name = "grpNode_MorphMask";
            this.grpNode_MorphMask.Size = new System.Drawing.Size(240, 82);
            this.grpNode_MorphMask.TabIndex = 3;
            this.grpNode_MorphMask.TabStop = false;
            this.grpNode_MorphMask.Text = "表情变换屏蔽";
            // 
            // cmbNodeMorph_Panel
            // 
            this.cmbNodeMorph_Panel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbNodeMorph_Panel.FormattingEnabled = true;
            this.cmbNodeMorph_Panel.Items.AddRange(new object[] {
            "左下(眉)",
            "左上(目)",
            "右上(唇)",
            "右下(其它)"});
            this.cmbNodeMorph_Panel.Location = new System.Drawing.Point(97, 50);
            this.cmbNodeMorph_Panel.Name = "cmbNodeMorph_Panel";
            this.cmbNodeMorph_Panel.Size = new System.Drawing.Size(137, 20);
            this.cmbNodeMorph_Panel.TabIndex = 3;
            // 
            // cmbNodeMorph_Kind
            // 
            this.cmbNodeMorph_Kind.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbNodeMorph_Kind.FormattingEnabled = true;
            this.cmbNodeMorph_Kind.Items.AddRange(new object[] {
            "group",
            "顶点",
            "骨骼",
            "UV",
            "追加UV1",
            "追加UV2",
            "追加UV3",
            "追加UV4"});
            this.cmbNodeMorph_Kind.Location = new System.Drawing.Point(97, 21);
            this.cmbNodeMorph_Kind.Name = "cmbNodeMorph_Kind";
            this.cmbNodeMorph_Kind.Size = new System.Drawing.Size(137, 20);
            this.cmbNodeMorph_Kind.TabIndex = 1;
            // 
            // chkNodeMorph_Panel
            // 
            this.chkNodeMorph_Panel.AutoSize = true;
            this.chkNodeMorph_Panel.Location = new System.Drawing.Point(16, 52);
            this.chkNodeMorph_Panel.Name = "chkNodeMorph_Panel";
            this.chkNodeMorph_Panel.Size = new System.Drawing.Size(54, 16);
            this.chkNodeMorph_Panel.TabIndex = 2;
            this.chkNodeMorph_Panel.Text = "panel";
            this.chkNodeMorph_Panel.UseVisualStyleBackColor = true;
            // 
            // chkNodeMorph_Kind
            // 
            this.chkNodeMorph_Kind.AutoSize = true;
            this.chkNodeMorph_Kind.Location = new System.Drawing.Point(16, 23);
            this.chkNodeMorph_Kind.Name = "chkNodeMorph_Kind";
            this.chkNodeMorph_Kind.Size = new System.Drawing.Size(75, 16);
            this.chkNodeMorph_Kind.TabIndex = 0;
            this.chkNodeMorph_Kind.Text = "表情变换类型";
            this.chkNodeMorph_Kind.UseVisualStyleBackColor = true;
            // 
            // cmbNode_Morph
            // 
            this.cmbNode_Morph.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbNode_Morph.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbNode_Morph.DropDownWidth = 127;
            this.cmbNode_Morph.FormattingEnabled = true;
            this.cmbNode_Morph.Location = new System.Drawing.Point(441, 38);
            this.cmbNode_Morph.Name = "cmbNode_Morph";
            this.cmbNode_Morph.Size = new System.Drawing.Size(127, 20);
            this.cmbNode_Morph.TabIndex = 1;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(0, 1);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.panel3);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panel2);
            this.splitContainer1.Size = new System.Drawing.Size(386, 309);
            this.splitContainer1.SplitterDistance = 186;
            this.splitContainer1.TabIndex = 0;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.ledNode);
            this.panel3.Controls.Add(this.label60);
            this.panel3.Controls.Add(this.lstNode);
            this.panel3.Controls.Add(this.lblNode_Count);
            this.panel3.Controls.Add(this.txtNode_Jump);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(186, 309);
            this.panel3.TabIndex = 0;
            // 
            // ledNode
            // 
            this.ledNode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ledNode.Location = new System.Drawing.Point(10, 285);
            this.ledNode.Name = "ledNode";
            this.ledNode.Size = new System.Drawing.Size(160, 20);
            this.ledNode.TabIndex = 4;
            // 
            // label60
            // 
            this.label60.AutoSize = true;
            this.label60.Location = new System.Drawing.Point(10, 14);
            this.label60.Name = "label60";
            this.label60.Size = new System.Drawing.Size(65, 12);
            this.label60.TabIndex = 0;
            this.label60.Text = "共同表示枠";
            // 
            // lstNode
            // 
            this.lstNode.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstNode.ContextMenuStrip = this.contextNode;
            this.lstNode.FormattingEnabled = true;
            this.lstNode.ItemHeight = 12;
            this.lstNode.Location = new System.Drawing.Point(10, 53);
            this.lstNode.MinimumSize = new System.Drawing.Size(160, 232);
            this.lstNode.Name = "lstNode";
            this.lstNode.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstNode.Size = new System.Drawing.Size(160, 232);
            this.lstNode.TabIndex = 3;
            // 
            // contextNode
            // 
            this.contextNode.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMenuItem_Node_Add,
            this.CMenuItem_Node_Remove,
            this.toolStripMenuItem7,
            this.CMenuItem_Node_Up,
            this.CMenuItem_Node_Down,
            this.toolStripMenuItem40,
            this.CMenuItem_Node_SelectAll,
            this.toolStripMenuItem50,
            this.CMenuItem_Node_Save,
            this.CMenuItem_Node_Load,
            this.toolStripMenuItem30,
            this.CMenuItem_Node_SaveClip,
            this.CMenuItem_Node_LoadClip});
            this.contextNode.Name = "contextIK";
            this.contextNode.Size = new System.Drawing.Size(310, 226);
            // 
            // CMenuItem_Node_Add
            // 
            this.CMenuItem_Node_Add.Name = "CMenuItem_Node_Add";
            this.CMenuItem_Node_Add.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.P | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Node_Add.Size = new System.Drawing.Size(309, 22);
            this.CMenuItem_Node_Add.Text = "新建追加(&P)";
            // 
            // CMenuItem_Node_Remove
            // 
            this.CMenuItem_Node_Remove.Name = "CMenuItem_Node_Remove";
            this.CMenuItem_Node_Remove.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.CMenuItem_Node_Remove.Size = new System.Drawing.Size(309, 22);
            this.CMenuItem_Node_Remove.Text = "删除(&R)";
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(306, 6);
            // 
            // CMenuItem_Node_Up
            // 
            this.CMenuItem_Node_Up.Name = "CMenuItem_Node_Up";
            this.CMenuItem_Node_Up.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.MButton) 
            | System.Windows.Forms.Keys.Space) 
            | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Node_Up.Size = new System.Drawing.Size(309, 22);
            this.CMenuItem_Node_Up.Text = "往上移动(&U)";
            // 
            // CMenuItem_Node_Down
            // 
            this.CMenuItem_Node_Down.Name = "CMenuItem_Node_Down";
            this.CMenuItem_Node_Down.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Back | System.Windows.Forms.Keys.Space) 
            | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Node_Down.Size = new System.Drawing.Size(309, 22);
            this.CMenuItem_Node_Down.Text = "往下移动(&D)";
            // 
            // toolStripMenuItem40
            // 
            this.toolStripMenuItem40.Name = "toolStripMenuItem40";
            this.toolStripMenuItem40.Size = new System.Drawing.Size(306, 6);
            // 
            // CMenuItem_Node_SelectAll
            // 
            this.CMenuItem_Node_SelectAll.Name = "CMenuItem_Node_SelectAll";
            this.CMenuItem_Node_SelectAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Node_SelectAll.Size = new System.Drawing.Size(309, 22);
            this.CMenuItem_Node_SelectAll.Text = "选择全部(&A)";
            // 
            // toolStripMenuItem50
            // 
            this.toolStripMenuItem50.Name = "toolStripMenuItem50";
            this.toolStripMenuItem50.Size = new System.Drawing.Size(306, 6);
            // 
            // CMenuItem_Node_Save
            // 
            this.CMenuItem_Node_Save.Name = "CMenuItem_Node_Save";
            this.CMenuItem_Node_Save.Size = new System.Drawing.Size(309, 22);
            this.CMenuItem_Node_Save.Text = "往CSV文件保存(&S)";
            // 
            // CMenuItem_Node_Load
            // 
            this.CMenuItem_Node_Load.Name = "CMenuItem_Node_Load";
            this.CMenuItem_Node_Load.Size = new System.Drawing.Size(309, 22);
            this.CMenuItem_Node_Load.Text = "从CSV文件中追加／更新(&O)";
            // 
            // toolStripMenuItem30
            // 
            this.toolStripMenuItem30.Name = "toolStripMenuItem30";
            this.toolStripMenuItem30.Size = new System.Drawing.Size(306, 6);
            // 
            // CMenuItem_Node_SaveClip
            // 
            this.CMenuItem_Node_SaveClip.Name = "CMenuItem_Node_SaveClip";
            this.CMenuItem_Node_SaveClip.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Node_SaveClip.Size = new System.Drawing.Size(309, 22);
            this.CMenuItem_Node_SaveClip.Text = "徃剪切板复制(&C)";
            // 
            // CMenuItem_Node_LoadClip
            // 
            this.CMenuItem_Node_LoadClip.Name = "CMenuItem_Node_LoadClip";
            this.CMenuItem_Node_LoadClip.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_Node_LoadClip.Size = new System.Drawing.Size(309, 22);
            this.CMenuItem_Node_LoadClip.Text = "从剪切板中追加／更新(&V)";
            // 
            // lblNode_Count
            // 
            this.lblNode_Count.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblNode_Count.Location = new System.Drawing.Point(73, 38);
            this.lblNode_Count.Name = "lblNode_Count";
            this.lblNode_Count.Size = new System.Drawing.Size(100, 12);
            this.lblNode_Count.TabIndex = 2;
            this.lblNode_Count.Text = "0";
            this.lblNode_Count.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtNode_Jump
            // 
            this.txtNode_Jump.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.txtNode_Jump.Location = new System.Drawing.Point(12, 31);
            this.txtNode_Jump.MinimumSize = new System.Drawing.Size(54, 19);
            this.txtNode_Jump.Name = "txtNode_Jump";
            this.txtNode_Jump.Size = new System.Drawing.Size(54, 19);
            this.txtNode_Jump.TabIndex = 1;
            this.txtNode_Jump.Text = "0";
            this.txtNode_Jump.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.ledNodeElement);
            this.panel2.Controls.Add(this.jeNodeName);
            this.panel2.Controls.Add(this.label61);
            this.panel2.Controls.Add(this.label59);
            this.panel2.Controls.Add(this.txtNode_Name);
            this.panel2.Controls.Add(this.lstNodeElement);
            this.panel2.Controls.Add(this.lblNodeElement_Count);
            this.panel2.Controls.Add(this.txtNodeElement_Jump);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(196, 309);
            this.panel2.TabIndex = 0;
            // 
            // ledNodeElement
            // 
            this.ledNodeElement.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ledNodeElement.Location = new System.Drawing.Point(19, 285);
            this.ledNodeElement.Name = "ledNodeElement";
            this.ledNodeElement.Size = new System.Drawing.Size(160, 20);
            this.ledNodeElement.TabIndex = 4;
            // 
            // jeNodeName
            // 
            this.jeNodeName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.jeNodeName.Location = new System.Drawing.Point(129, 16);
            this.jeNodeName.Name = "jeNodeName";
            this.jeNodeName.Size = new System.Drawing.Size(50, 20);
            this.jeNodeName.TabIndex = 1;
            // 
            // label61
            // 
            this.label61.AutoSize = true;
            this.label61.Location = new System.Drawing.Point(14, 14);
            this.label61.Name = "label61";
            this.label61.Size = new System.Drawing.Size(53, 12);
            this.label61.TabIndex = 0;
            this.label61.Text = "范围内要素";
            // 
            // label59
            // 
            this.label59.AutoSize = true;
            this.label59.Location = new System.Drawing.Point(20, 42);
            this.label59.Name = "label59";
            this.label59.Size = new System.Drawing.Size(35, 12);
            this.label59.TabIndex = 2;
            this.label59.Text = "枠名 :";
            // 
            // txtNode_Name
            // 
            this.txtNode_Name.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtNode_Name.Location = new System.Drawing.Point(61, 39);
            this.txtNode_Name.MinimumSize = new System.Drawing.Size(118, 19);
            this.txtNode_Name.Name = "txtNode_Name";
            this.txtNode_Name.Size = new System.Drawing.Size(118, 19);
            this.txtNode_Name.TabIndex = 3;
            // 
            // lstNodeElement
            // 
            this.lstNodeElement.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstNodeElement.ContextMenuStrip = this.contextNodeElement;
            this.lstNodeElement.FormattingEnabled = true;
            this.lstNodeElement.ItemHeight = 12;
            this.lstNodeElement.Location = new System.Drawing.Point(16, 89);
            this.lstNodeElement.MinimumSize = new System.Drawing.Size(163, 196);
            this.lstNodeElement.Name = "lstNodeElement";
            this.lstNodeElement.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstNodeElement.Size = new System.Drawing.Size(163, 196);
            this.lstNodeElement.TabIndex = 6;
            // 
            // contextNodeElement
            // 
            this.contextNodeElement.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMenuItem_NodeElement_Remove,
            this.toolStripSeparator4,
            this.CMenuItem_NodeElement_Up,
            this.CMenuItem_NodeElement_Down,
            this.toolStripMenuItem17,
            this.CMenuItem_NodeElement_SelectAll,
            this.toolStripMenuItem56,
            this.CMenuItem_NodeElement_IndexCopy,
            this.CMenuItem_NodeElement_AddFromIndex});
            this.contextNodeElement.Name = "contextIK";
            this.contextNodeElement.Size = new System.Drawing.Size(259, 154);
            // 
            // CMenuItem_NodeElement_Remove
            // 
            this.CMenuItem_NodeElement_Remove.Name = "CMenuItem_NodeElement_Remove";
            this.CMenuItem_NodeElement_Remove.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.CMenuItem_NodeElement_Remove.Size = new System.Drawing.Size(258, 22);
            this.CMenuItem_NodeElement_Remove.Text = "删除(&R)";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(255, 6);
            // 
            // CMenuItem_NodeElement_Up
            // 
            this.CMenuItem_NodeElement_Up.Name = "CMenuItem_NodeElement_Up";
            this.CMenuItem_NodeElement_Up.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.MButton) 
            | System.Windows.Forms.Keys.Space) 
            | System.Windows.Forms.Keys.Control)));
            this.CMenuItem_NodeElement_Up.Size = new System.Drawing.Size(258, 22);
        }

    }
}
