namespace PmxEditor
{
    partial class PmxForm
    {
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponentPart2()
        {
            this.lblSoftBodyG16 = new System.Windows.Forms.Label();
            this.lblSoftBodyG8 = new System.Windows.Forms.Label();
            this.lblSoftBodyG15 = new System.Windows.Forms.Label();
            this.lblSoftBodyG7 = new System.Windows.Forms.Label();
            this.txtSoftBody_PassGroups = new System.Windows.Forms.TextBox();
            this.lblSoftBodyG14 = new System.Windows.Forms.Label();
            this.lblSoftBodyG6 = new System.Windows.Forms.Label();
            this.lblSoftBodyG13 = new System.Windows.Forms.Label();
            this.lblSoftBodyG5 = new System.Windows.Forms.Label();
            this.lblSoftBodyG12 = new System.Windows.Forms.Label();
            this.lblSoftBodyG4 = new System.Windows.Forms.Label();
            this.lblSoftBodyG11 = new System.Windows.Forms.Label();
            this.lblSoftBodyG3 = new System.Windows.Forms.Label();
            this.lblSoftBodyG10 = new System.Windows.Forms.Label();
            this.lblSoftBodyG2 = new System.Windows.Forms.Label();
            this.lblSoftBodyG9 = new System.Windows.Forms.Label();
            this.lblSoftBodyG1 = new System.Windows.Forms.Label();
            this.chkSoftBody_PassGroup16 = new System.Windows.Forms.CheckBox();
            this.chkSoftBody_PassGroup8 = new System.Windows.Forms.CheckBox();
            this.chkSoftBody_PassGroup15 = new System.Windows.Forms.CheckBox();
            this.chkSoftBody_PassGroup7 = new System.Windows.Forms.CheckBox();
            this.chkSoftBody_PassGroup14 = new System.Windows.Forms.CheckBox();
            this.chkSoftBody_PassGroup6 = new System.Windows.Forms.CheckBox();
            this.chkSoftBody_PassGroup13 = new System.Windows.Forms.CheckBox();
            this.chkSoftBody_PassGroup5 = new System.Windows.Forms.CheckBox();
            this.chkSoftBody_PassGroup12 = new System.Windows.Forms.CheckBox();
            this.chkSoftBody_PassGroup4 = new System.Windows.Forms.CheckBox();
            this.chkSoftBody_PassGroup11 = new System.Windows.Forms.CheckBox();
            this.chkSoftBody_PassGroup3 = new System.Windows.Forms.CheckBox();
            this.chkSoftBody_PassGroup10 = new System.Windows.Forms.CheckBox();
            this.chkSoftBody_PassGroup2 = new System.Windows.Forms.CheckBox();
            this.chkSoftBody_PassGroup9 = new System.Windows.Forms.CheckBox();
            this.chkSoftBody_PassGroup1 = new System.Windows.Forms.CheckBox();
            this.cmbSoftBody_Shape = new System.Windows.Forms.ComboBox();
            this.cmbSoftBody_Preset = new System.Windows.Forms.ComboBox();
            this.cmbSoftBody_Material = new System.Windows.Forms.ComboBox();
            this.cmbSoftBody_Group = new System.Windows.Forms.ComboBox();
            this.label75 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.lblSoftBody_Preset = new System.Windows.Forms.Label();
            this.contextSoftBodyPreset = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.CMenuItem_SoftBodyPreset_Copy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem70 = new System.Windows.Forms.ToolStripSeparator();
            this.CMenuItem_SoftBodyPreset_Open = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_SoftBodyPreset_Reload = new System.Windows.Forms.ToolStripMenuItem();
            this.txtSoftBody_Mass = new System.Windows.Forms.TextBox();
            this.label79 = new System.Windows.Forms.Label();
            this.txtSoftBody_Name = new System.Windows.Forms.TextBox();
            this.label80 = new System.Windows.Forms.Label();
            this.jeSoftBodyName = new JESelect();
            this.lstSoftBody = new System.Windows.Forms.ListBox();
            this.contextSoftBody = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.CMenuItem_SoftBody_Add = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_SoftBody_AddTail = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.CMenuItem_SoftBody_Remove = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
            this.CMenuItem_SoftBody_Up = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_SoftBody_Down = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
            this.CMenuItem_SoftBody_SelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator18 = new System.Windows.Forms.ToolStripSeparator();
            this.CMenuItem_SoftBody_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_SoftBody_Load = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator19 = new System.Windows.Forms.ToolStripSeparator();
            this.CMenuItem_SoftBody_SaveClip = new System.Windows.Forms.ToolStripMenuItem();
            this.CMenuItem_SoftBody_LoadClip = new System.Windows.Forms.ToolStripMenuItem();
            this.lblSoftBody_Count = new System.Windows.Forms.Label();
            this.txtSoftBody_Jump = new ETextBox();
            this.menuStrip1.SuspendLayout();
            this.tabPmxData.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.grpInfo.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.grpVertex_Edge.SuspendLayout();
            this.grpVertex_Common.SuspendLayout();
            this.contextValueCopy.SuspendLayout();
            this.grpVertex_UV.SuspendLayout();
            this.grpVertex_Weight.SuspendLayout();
            this.pnlVertex_SDEF.SuspendLayout();
            this.contextVertex.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.grpFaceProc.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictToon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictSph)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictTex)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictMaterial_EdgeCol)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictMaterial_Amb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictMaterial_Spe)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictMaterial_Dif)).BeginInit();
            this.contextMaterial.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.grpBone_IK.SuspendLayout();
            this.pnlIKLink.SuspendLayout();
            this.contextIKLink.SuspendLayout();
            this.grpBone_To.SuspendLayout();
            this.contextBone.SuspendLayout();
            this.tabPage7.SuspendLayout();
            this.pnlMorph_Index.SuspendLayout();
            this.grpMorph_Offset.SuspendLayout();
            this.contextMorphOffset.SuspendLayout();
            this.contextMorph.SuspendLayout();
            this.tabPage8.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlNode_AddBone.SuspendLayout();
            this.grpNode_BoneMask.SuspendLayout();
            this.grpNode_MorphMask.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.contextNode.SuspendLayout();
            this.panel2.SuspendLayout();
            this.contextNodeElement.SuspendLayout();
            this.tabPage9.SuspendLayout();
            this.groupBox18.SuspendLayout();
            this.groupBox17.SuspendLayout();
            this.pnlBody_BodyType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictBodyMode3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictBodyMode2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictBodyMode1)).BeginInit();
            this.groupBox16.SuspendLayout();
            this.groupBox15.SuspendLayout();
            this.contextBody.SuspendLayout();
            this.tabPage10.SuspendLayout();
            this.grpJoint_Limit.SuspendLayout();
            this.grpJoint_Sp.SuspendLayout();
            this.grpJoint_PosRot.SuspendLayout();
            this.contextJoint.SuspendLayout();
            this.tabPage11.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.contextSoftBodyAnchor.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.contextSoftBodyPreset.SuspendLayout();
            this.contextSoftBody.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_File,
            this.MenuItem_Edit,
            this.MenuItem_View,
            this.MenuItem_Info});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(644, 26);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // MenuItem_File
            // 
            this.MenuItem_File.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_New,
            this.MenuItem_Open,
            this.toolStripSeparator1,
            this.MenuItem_SaveAs,
            this.MenuItem_Save,
            this.toolStripMenuItem33,
            this.MenuItem_AtSave,
            this.toolStripMenuItem28,
            this.MenuItem_Import,
            this.MenuItem_Export,
            this.toolStripMenuItem54,
            this.MenuItem_AutoAnchorLoadSave,
            this.toolStripMenuItem67,
            this.MenuItem_DuplicateOpen,
            this.toolStripMenuItem74,
            this.MenuItem_TextInOut,
            this.toolStripMenuItem25,
            this.MenuItem_PmxInfo});
            this.MenuItem_File.Name = "MenuItem_File";
            this.MenuItem_File.Size = new System.Drawing.Size(85, 22);
            this.MenuItem_File.Text = "文件(&F)";
            // 
            // MenuItem_New
            // 
            this.MenuItem_New.Name = "MenuItem_New";
            this.MenuItem_New.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
            this.MenuItem_New.Size = new System.Drawing.Size(298, 22);
            this.MenuItem_New.Text = "新建制作(&P)";
            this.MenuItem_New.Click += new System.EventHandler(this.MenuItem_New_Click);
            // 
            // MenuItem_Open
            // 
            this.MenuItem_Open.Name = "MenuItem_Open";
            this.MenuItem_Open.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.MenuItem_Open.Size = new System.Drawing.Size(298, 22);
            this.MenuItem_Open.Text = "打开(&O)";
            this.MenuItem_Open.Click += new System.EventHandler(this.MenuItem_Open_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(295, 6);
            // 
            // MenuItem_SaveAs
            // 
            this.MenuItem_SaveAs.Name = "MenuItem_SaveAs";
            this.MenuItem_SaveAs.Size = new System.Drawing.Size(298, 22);
            this.MenuItem_SaveAs.Text = "另存为(&S)";
            this.MenuItem_SaveAs.Click += new System.EventHandler(this.MenuItem_SaveAs_Click);
            // 
            // MenuItem_Save
            // 
            this.MenuItem_Save.Name = "MenuItem_Save";
            this.MenuItem_Save.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.MenuItem_Save.Size = new System.Drawing.Size(298, 22);
            this.MenuItem_Save.Text = "保存(&U)";
            this.MenuItem_Save.Click += new System.EventHandler(this.MenuItem_Save_Click);
            // 
            // toolStripMenuItem33
            // 
            this.toolStripMenuItem33.Name = "toolStripMenuItem33";
            this.toolStripMenuItem33.Size = new System.Drawing.Size(295, 6);
            // 
            // MenuItem_AtSave
            // 
            this.MenuItem_AtSave.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_SaveVersion,
            this.MenuItem_Save_AutoSelectUVA});
            this.MenuItem_AtSave.Name = "MenuItem_AtSave";
            this.MenuItem_AtSave.Size = new System.Drawing.Size(298, 22);
            this.MenuItem_AtSave.Text = "保存时处理(&M)";
            // 
            // MenuItem_SaveVersion
            // 
            this.MenuItem_SaveVersion.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_SaveVersion_Auto,
            this.toolStripMenuItem68,
            this.MenuItem_SaveVersion_20,
            this.MenuItem_SaveVersion_21});
            this.MenuItem_SaveVersion.Name = "MenuItem_SaveVersion";
            this.MenuItem_SaveVersion.Size = new System.Drawing.Size(203, 22);
            this.MenuItem_SaveVersion.Text = "PMX版本选择(&V)";
            // 
            // MenuItem_SaveVersion_Auto
            // 
            this.MenuItem_SaveVersion_Auto.Checked = true;
            this.MenuItem_SaveVersion_Auto.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_SaveVersion_Auto.Name = "MenuItem_SaveVersion_Auto";
            this.MenuItem_SaveVersion_Auto.Size = new System.Drawing.Size(142, 22);
            this.MenuItem_SaveVersion_Auto.Text = "自动选择(&A)";
            // 
            // toolStripMenuItem68
            // 
            this.toolStripMenuItem68.Name = "toolStripMenuItem68";
            this.toolStripMenuItem68.Size = new System.Drawing.Size(139, 6);
            // 
            // MenuItem_SaveVersion_20
            // 
            this.MenuItem_SaveVersion_20.Name = "MenuItem_SaveVersion_20";
            this.MenuItem_SaveVersion_20.Size = new System.Drawing.Size(142, 22);
            this.MenuItem_SaveVersion_20.Text = "2.0(&L)";
            // 
            // MenuItem_SaveVersion_21
            // 
            this.MenuItem_SaveVersion_21.Name = "MenuItem_SaveVersion_21";
            this.MenuItem_SaveVersion_21.Size = new System.Drawing.Size(142, 22);
            this.MenuItem_SaveVersion_21.Text = "2.1(&N)";
            // 
            // MenuItem_Save_AutoSelectUVA
            // 
            this.MenuItem_Save_AutoSelectUVA.Checked = true;
            this.MenuItem_Save_AutoSelectUVA.CheckOnClick = true;
            this.MenuItem_Save_AutoSelectUVA.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_Save_AutoSelectUVA.Name = "MenuItem_Save_AutoSelectUVA";
            this.MenuItem_Save_AutoSelectUVA.Size = new System.Drawing.Size(203, 22);
            this.MenuItem_Save_AutoSelectUVA.Text = "追加UV数自动设定(&U)";
            // 
            // toolStripMenuItem28
            // 
            this.toolStripMenuItem28.Name = "toolStripMenuItem28";
            this.toolStripMenuItem28.Size = new System.Drawing.Size(295, 6);
            // 
            // MenuItem_Import
            // 
            this.MenuItem_Import.Name = "MenuItem_Import";
            this.MenuItem_Import.Size = new System.Drawing.Size(298, 22);
            this.MenuItem_Import.Text = "输入(&I)";
            this.MenuItem_Import.Click += new System.EventHandler(this.MenuItem_Import_Click);
            // 
            // MenuItem_Export
            // 
            this.MenuItem_Export.Name = "MenuItem_Export";
            this.MenuItem_Export.Size = new System.Drawing.Size(298, 22);
            this.MenuItem_Export.Text = "输出(&X)";
            this.MenuItem_Export.Click += new System.EventHandler(this.MenuItem_Export_Click);
            // 
            // toolStripMenuItem54
            // 
            this.toolStripMenuItem54.Name = "toolStripMenuItem54";
            this.toolStripMenuItem54.Size = new System.Drawing.Size(295, 6);
            // 
            // MenuItem_AutoAnchorLoadSave
            // 
            this.MenuItem_AutoAnchorLoadSave.Checked = true;
            this.MenuItem_AutoAnchorLoadSave.CheckOnClick = true;
            this.MenuItem_AutoAnchorLoadSave.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_AutoAnchorLoadSave.Name = "MenuItem_AutoAnchorLoadSave";
            this.MenuItem_AutoAnchorLoadSave.Size = new System.Drawing.Size(298, 22);
            this.MenuItem_AutoAnchorLoadSave.Text = "锚点数据自动载入／保存(&A)";
            // 
            // toolStripMenuItem67
            // 
            this.toolStripMenuItem67.Name = "toolStripMenuItem67";
            this.toolStripMenuItem67.Size = new System.Drawing.Size(295, 6);
            // 
            // MenuItem_DuplicateOpen
            // 
            this.MenuItem_DuplicateOpen.Name = "MenuItem_DuplicateOpen";
            this.MenuItem_DuplicateOpen.Size = new System.Drawing.Size(298, 22);
            this.MenuItem_DuplicateOpen.Text = "打开其他窗口(&D)";
            this.MenuItem_DuplicateOpen.Click += new System.EventHandler(this.MenuItem_DuplicateOpen_Click);
            // 
            // toolStripMenuItem74
            // 
            this.toolStripMenuItem74.Name = "toolStripMenuItem74";
            this.toolStripMenuItem74.Size = new System.Drawing.Size(295, 6);
            // 
            // MenuItem_TextInOut
            // 
            this.MenuItem_TextInOut.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_TextSave,
            this.MenuItem_TextLoad,
            this.toolStripSeparator12,
            this.MenuItem_TextSaveClip,
            this.MenuItem_TextLoadClip});
            this.MenuItem_TextInOut.Name = "MenuItem_TextInOut";
            this.MenuItem_TextInOut.Size = new System.Drawing.Size(298, 22);
            this.MenuItem_TextInOut.Text = "文本(CSV)変換(&T)";
            // 
            // MenuItem_TextSave
            // 
            this.MenuItem_TextSave.Name = "MenuItem_TextSave";
            this.MenuItem_TextSave.Size = new System.Drawing.Size(262, 22);
            this.MenuItem_TextSave.Text = "往CSV文件导出(&S)";
            // 
            // MenuItem_TextLoad
            // 
            this.MenuItem_TextLoad.Name = "MenuItem_TextLoad";
            this.MenuItem_TextLoad.Size = new System.Drawing.Size(262, 22);
            this.MenuItem_TextLoad.Text = "从CSV文件中追加／更新(&O)";
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(259, 6);
            // 
            // MenuItem_TextSaveClip
            // 
            this.MenuItem_TextSaveClip.Name = "MenuItem_TextSaveClip";
            this.MenuItem_TextSaveClip.Size = new System.Drawing.Size(262, 22);
            this.MenuItem_TextSaveClip.Text = "向剪切板复制CSV(&C)";
            // 
            // MenuItem_TextLoadClip
            // 
            this.MenuItem_TextLoadClip.Name = "MenuItem_TextLoadClip";
            this.MenuItem_TextLoadClip.Size = new System.Drawing.Size(262, 22);
            this.MenuItem_TextLoadClip.Text = "从剪切板中追加／更新(&V)";
            // 
            // toolStripMenuItem25
            // 
            this.toolStripMenuItem25.Name = "toolStripMenuItem25";
            this.toolStripMenuItem25.Size = new System.Drawing.Size(295, 6);
            // 
            // MenuItem_PmxInfo
            // 
            this.MenuItem_PmxInfo.Name = "MenuItem_PmxInfo";
            this.MenuItem_PmxInfo.Size = new System.Drawing.Size(298, 22);
            this.MenuItem_PmxInfo.Text = "验证PMX数据的状态(&F)";
            this.MenuItem_PmxInfo.Click += new System.EventHandler(this.MenuItem_PmxInfo_Click);
            // 
            // MenuItem_Edit
            // 
            this.MenuItem_Edit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_UpdateList,
            this.MenuItem_UpdateViewSync,
            this.toolStripMenuItem20,
            this.MenuItem_EnableMultiListSelect,
            this.MenuItem_MultiSelectFromView,
            this.toolStripMenuItem3,
            this.MenuItem_Undo,
            this.MenuItem_Redo,
            this.toolStripMenuItem1,
            this.MenuItem_ClearUndoBuf,
            this.toolStripMenuItem31,
            this.MenuItem_Archive,
            this.toolStripMenuItem48,
            this.MenuItem_TagEdit,
            this.MenuItem_RepairName,
            this.toolStripMenuItem62,
            this.MenuItem_Vertex,
            this.MenuItem_Face,
            this.MenuItem_Material,
            this.MenuItem_Bone,
            this.MenuItem_Morph,
            this.toolStripMenuItem32,
            this.MenuItem_RunPlugin,
            this.MenuItem_Plugin});
            this.MenuItem_Edit.Name = "MenuItem_Edit";
            this.MenuItem_Edit.Size = new System.Drawing.Size(61, 22);
            this.MenuItem_Edit.Text = "编辑(&E)";
            // 
            // MenuItem_UpdateList
            // 
            this.MenuItem_UpdateList.Name = "MenuItem_UpdateList";
            this.MenuItem_UpdateList.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.U)));
            this.MenuItem_UpdateList.Size = new System.Drawing.Size(323, 22);
            this.MenuItem_UpdateList.Text = "更新列表显示(&U)";
            this.MenuItem_UpdateList.Click += new System.EventHandler(this.MenuItem_UpdateList_Click);
            // 
            // MenuItem_UpdateViewSync
            // 
            this.MenuItem_UpdateViewSync.Checked = true;
            this.MenuItem_UpdateViewSync.CheckOnClick = true;
            this.MenuItem_UpdateViewSync.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_UpdateViewSync.Name = "MenuItem_UpdateViewSync";
            this.MenuItem_UpdateViewSync.Size = new System.Drawing.Size(323, 22);
            this.MenuItem_UpdateViewSync.Text = "PmxView同步更新(&V)";
            // 
            // toolStripMenuItem20
            // 
            this.toolStripMenuItem20.Name = "toolStripMenuItem20";
            this.toolStripMenuItem20.Size = new System.Drawing.Size(320, 6);
            // 
            // MenuItem_EnableMultiListSelect
            // 
            this.MenuItem_EnableMultiListSelect.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_EnableMultiListSelect_Vertex,
            this.MenuItem_EnableMultiListSelect_Face,
            this.toolStripMenuItem69,
            this.MenuItem_EnableMultiListSelect_Bone,
            this.MenuItem_EnableMultiListSelect_Body,
            this.MenuItem_EnableMultiListSelect_Joint});
            this.MenuItem_EnableMultiListSelect.Name = "MenuItem_EnableMultiListSelect";
            this.MenuItem_EnableMultiListSelect.Size = new System.Drawing.Size(323, 22);
            this.MenuItem_EnableMultiListSelect.Text = "选择View选择对象(复数)的列表(&M)";
            // 
            // MenuItem_EnableMultiListSelect_Vertex
            // 
            this.MenuItem_EnableMultiListSelect_Vertex.CheckOnClick = true;
            this.MenuItem_EnableMultiListSelect_Vertex.Name = "MenuItem_EnableMultiListSelect_Vertex";
            this.MenuItem_EnableMultiListSelect_Vertex.Size = new System.Drawing.Size(130, 22);
            this.MenuItem_EnableMultiListSelect_Vertex.Text = "顶点(&V)";
            // 
            // MenuItem_EnableMultiListSelect_Face
            // 
            this.MenuItem_EnableMultiListSelect_Face.CheckOnClick = true;
            this.MenuItem_EnableMultiListSelect_Face.Name = "MenuItem_EnableMultiListSelect_Face";
            this.MenuItem_EnableMultiListSelect_Face.Size = new System.Drawing.Size(130, 22);
            this.MenuItem_EnableMultiListSelect_Face.Text = "面(&F)";
            // 
            // toolStripMenuItem69
            // 
            this.toolStripMenuItem69.Name = "toolStripMenuItem69";
            this.toolStripMenuItem69.Size = new System.Drawing.Size(127, 6);
            // 
            // MenuItem_EnableMultiListSelect_Bone
            // 
            this.MenuItem_EnableMultiListSelect_Bone.Checked = true;
            this.MenuItem_EnableMultiListSelect_Bone.CheckOnClick = true;
            this.MenuItem_EnableMultiListSelect_Bone.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_EnableMultiListSelect_Bone.Name = "MenuItem_EnableMultiListSelect_Bone";
            this.MenuItem_EnableMultiListSelect_Bone.Size = new System.Drawing.Size(130, 22);
            this.MenuItem_EnableMultiListSelect_Bone.Text = "骨骼(&B)";
            // 
            // MenuItem_EnableMultiListSelect_Body
            // 
            this.MenuItem_EnableMultiListSelect_Body.Checked = true;
            this.MenuItem_EnableMultiListSelect_Body.CheckOnClick = true;
            this.MenuItem_EnableMultiListSelect_Body.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_EnableMultiListSelect_Body.Name = "MenuItem_EnableMultiListSelect_Body";
            this.MenuItem_EnableMultiListSelect_Body.Size = new System.Drawing.Size(130, 22);
            this.MenuItem_EnableMultiListSelect_Body.Text = "刚体(&P)";
            // 
            // MenuItem_EnableMultiListSelect_Joint
            // 
            this.MenuItem_EnableMultiListSelect_Joint.Checked = true;
            this.MenuItem_EnableMultiListSelect_Joint.CheckOnClick = true;
            this.MenuItem_EnableMultiListSelect_Joint.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_EnableMultiListSelect_Joint.Name = "MenuItem_EnableMultiListSelect_Joint";
            this.MenuItem_EnableMultiListSelect_Joint.Size = new System.Drawing.Size(130, 22);
            this.MenuItem_EnableMultiListSelect_Joint.Text = "Joint(&J)";
            // 
            // MenuItem_MultiSelectFromView
            // 
            this.MenuItem_MultiSelectFromView.Name = "MenuItem_MultiSelectFromView";
            this.MenuItem_MultiSelectFromView.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.L)));
            this.MenuItem_MultiSelectFromView.Size = new System.Drawing.Size(323, 22);
            this.MenuItem_MultiSelectFromView.Text = "列表选择现在的View选择对象(&L)";
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(320, 6);
            // 
            // MenuItem_Undo
            // 
            this.MenuItem_Undo.Name = "MenuItem_Undo";
            this.MenuItem_Undo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
            this.MenuItem_Undo.Size = new System.Drawing.Size(323, 22);
            this.MenuItem_Undo.Text = "撤销(&U)";
            this.MenuItem_Undo.Click += new System.EventHandler(this.MenuItem_Undo_Click);
            // 
            // MenuItem_Redo
            // 
            this.MenuItem_Redo.Name = "MenuItem_Redo";
            this.MenuItem_Redo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y)));
            this.MenuItem_Redo.Size = new System.Drawing.Size(323, 22);
            this.MenuItem_Redo.Text = "重做(&R)";
            this.MenuItem_Redo.Click += new System.EventHandler(this.MenuItem_Redo_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(320, 6);
            // 
            // MenuItem_ClearUndoBuf
            // 
            this.MenuItem_ClearUndoBuf.Name = "MenuItem_ClearUndoBuf";
            this.MenuItem_ClearUndoBuf.Size = new System.Drawing.Size(323, 22);
            this.MenuItem_ClearUndoBuf.Text = "清除Undo缓存(&C)";
            this.MenuItem_ClearUndoBuf.Click += new System.EventHandler(this.MenuItem_ClearUndoBuf_Click);
            // 
            // toolStripMenuItem31
            // 
            this.toolStripMenuItem31.Name = "toolStripMenuItem31";
            this.toolStripMenuItem31.Size = new System.Drawing.Size(320, 6);
            // 
            // MenuItem_Archive
            // 
            this.MenuItem_Archive.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Archive_Select,
            this.MenuItem_Archive_Push,
            this.toolStripMenuItem49,
            this.MenuItem_Archive_OpenInit,
            this.MenuItem_Archive_AutoPush,
            this.toolStripMenuItem61,
            this.MenuItem_Archive_ResetPath});
            this.MenuItem_Archive.Name = "MenuItem_Archive";
            this.MenuItem_Archive.Size = new System.Drawing.Size(323, 22);
            this.MenuItem_Archive.Text = "管理文档(&A)";
            // 
            // MenuItem_Archive_Select
            // 
            this.MenuItem_Archive_Select.Name = "MenuItem_Archive_Select";
            this.MenuItem_Archive_Select.Size = new System.Drawing.Size(274, 22);
            this.MenuItem_Archive_Select.Text = "从文档中选择(&S)";
            this.MenuItem_Archive_Select.Click += new System.EventHandler(this.MenuItem_Archive_Select_Click);
            // 
            // MenuItem_Archive_Push
            // 
            this.MenuItem_Archive_Push.Name = "MenuItem_Archive_Push";
            this.MenuItem_Archive_Push.Size = new System.Drawing.Size(274, 22);
            this.MenuItem_Archive_Push.Text = "往文档追加保存(&P)";
            this.MenuItem_Archive_Push.Click += new System.EventHandler(this.MenuItem_Archive_Push_Click);
            // 
            // toolStripMenuItem49
            // 
            this.toolStripMenuItem49.Name = "toolStripMenuItem49";
            this.toolStripMenuItem49.Size = new System.Drawing.Size(271, 6);
            // 
            // MenuItem_Archive_OpenInit
            // 
            this.MenuItem_Archive_OpenInit.Checked = true;
            this.MenuItem_Archive_OpenInit.CheckOnClick = true;
            this.MenuItem_Archive_OpenInit.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_Archive_OpenInit.Name = "MenuItem_Archive_OpenInit";
            this.MenuItem_Archive_OpenInit.Size = new System.Drawing.Size(274, 22);
            this.MenuItem_Archive_OpenInit.Text = "打开时初始化(&I)";
            // 
            // MenuItem_Archive_AutoPush
            // 
            this.MenuItem_Archive_AutoPush.Checked = true;
            this.MenuItem_Archive_AutoPush.CheckOnClick = true;
            this.MenuItem_Archive_AutoPush.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_Archive_AutoPush.Name = "MenuItem_Archive_AutoPush";
            this.MenuItem_Archive_AutoPush.Size = new System.Drawing.Size(274, 22);
            this.MenuItem_Archive_AutoPush.Text = "打开时自动保存(&A)";
            // 
            // toolStripMenuItem61
            // 
            this.toolStripMenuItem61.Name = "toolStripMenuItem61";
            this.toolStripMenuItem61.Size = new System.Drawing.Size(271, 6);
            // 
            // MenuItem_Archive_ResetPath
            // 
            this.MenuItem_Archive_ResetPath.Checked = true;
            this.MenuItem_Archive_ResetPath.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_Archive_ResetPath.Name = "MenuItem_Archive_ResetPath";
            this.MenuItem_Archive_ResetPath.Size = new System.Drawing.Size(274, 22);
            this.MenuItem_Archive_ResetPath.Text = "替换时恢复文件路径(&R)";
            // 
            // toolStripMenuItem48
            // 
            this.toolStripMenuItem48.Name = "toolStripMenuItem48";
            this.toolStripMenuItem48.Size = new System.Drawing.Size(320, 6);
            // 
            // MenuItem_TagEdit
            // 
            this.MenuItem_TagEdit.CheckOnClick = true;
            this.MenuItem_TagEdit.Name = "MenuItem_TagEdit";
            this.MenuItem_TagEdit.Size = new System.Drawing.Size(323, 22);
            this.MenuItem_TagEdit.Text = "Tag编辑(&T)";
            this.MenuItem_TagEdit.Click += new System.EventHandler(this.MenuItem_TagEdit_Click);
            // 
            // MenuItem_RepairName
            // 
            this.MenuItem_RepairName.Name = "MenuItem_RepairName";
            this.MenuItem_RepairName.Size = new System.Drawing.Size(323, 22);
            this.MenuItem_RepairName.Text = "一起修正名称(&N)";
            this.MenuItem_RepairName.Click += new System.EventHandler(this.MenuItem_RepairName_Click);
            // 
            // toolStripMenuItem62
            // 
            this.toolStripMenuItem62.Name = "toolStripMenuItem62";
            this.toolStripMenuItem62.Size = new System.Drawing.Size(320, 6);
            // 
            // MenuItem_Vertex
            // 
            this.MenuItem_Vertex.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_VertexRepairBone,
            this.MenuItem_VertexRepairInvalidNormal,
            this.MenuItem_Vertex_SelectNonRefFace,
            this.toolStripMenuItem59,
            this.MenuItem_Vertex_Normalize,
            this.MenuItem_Vertex_Normalize_WeightSum,
            this.toolStripMenuItem63,
            this.MenuItem_Vertex_NormalizeSDEF_C,
            this.MenuItem_Vertex_BadSDEF_To});
            this.MenuItem_Vertex.Name = "MenuItem_Vertex";
            this.MenuItem_Vertex.Size = new System.Drawing.Size(323, 22);
            this.MenuItem_Vertex.Text = "顶点(&V)";
            // 
            // MenuItem_VertexRepairBone
            // 
            this.MenuItem_VertexRepairBone.Name = "MenuItem_VertexRepairBone";
            this.MenuItem_VertexRepairBone.Size = new System.Drawing.Size(249, 22);
            this.MenuItem_VertexRepairBone.Text = "修正无参照的骨骼(&B)";
            this.MenuItem_VertexRepairBone.Click += new System.EventHandler(this.MenuItem_VertexRepairBone_Click);
            // 
            // MenuItem_VertexRepairInvalidNormal
            // 
            this.MenuItem_VertexRepairInvalidNormal.Name = "MenuItem_VertexRepairInvalidNormal";
            this.MenuItem_VertexRepairInvalidNormal.Size = new System.Drawing.Size(249, 22);
            this.MenuItem_VertexRepairInvalidNormal.Text = "修正不正确的法线(&R)";
            this.MenuItem_VertexRepairInvalidNormal.Click += new System.EventHandler(this.MenuItem_VertexRepairInvalidNormal_Click);
            // 
            // MenuItem_Vertex_SelectNonRefFace
            // 
            this.MenuItem_Vertex_SelectNonRefFace.Name = "MenuItem_Vertex_SelectNonRefFace";
            this.MenuItem_Vertex_SelectNonRefFace.Size = new System.Drawing.Size(249, 22);
            this.MenuItem_Vertex_SelectNonRefFace.Text = "选择单独(面无参照)顶点(&F)";
            this.MenuItem_Vertex_SelectNonRefFace.Click += new System.EventHandler(this.MenuItem_Vertex_SelectNonRefFace_Click);
            // 
            // toolStripMenuItem59
            // 
            this.toolStripMenuItem59.Name = "toolStripMenuItem59";
            this.toolStripMenuItem59.Size = new System.Drawing.Size(246, 6);
            // 
            // MenuItem_Vertex_Normalize
            // 
            this.MenuItem_Vertex_Normalize.Name = "MenuItem_Vertex_Normalize";
            this.MenuItem_Vertex_Normalize.Size = new System.Drawing.Size(249, 22);
            this.MenuItem_Vertex_Normalize.Text = "权重标准化(&N)";
            this.MenuItem_Vertex_Normalize.Click += new System.EventHandler(this.MenuItem_Vertex_Normalize_Click);
            // 
            // MenuItem_Vertex_Normalize_WeightSum
            // 
            this.MenuItem_Vertex_Normalize_WeightSum.Checked = true;
            this.MenuItem_Vertex_Normalize_WeightSum.CheckOnClick = true;
            this.MenuItem_Vertex_Normalize_WeightSum.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_Vertex_Normalize_WeightSum.Name = "MenuItem_Vertex_Normalize_WeightSum";
            this.MenuItem_Vertex_Normalize_WeightSum.Size = new System.Drawing.Size(249, 22);
            this.MenuItem_Vertex_Normalize_WeightSum.Text = "标准化时的权重合计1化(&W)";
            // 
            // toolStripMenuItem63
            // 
            this.toolStripMenuItem63.Name = "toolStripMenuItem63";
            this.toolStripMenuItem63.Size = new System.Drawing.Size(246, 6);
            // 
            // MenuItem_Vertex_NormalizeSDEF_C
            // 
            this.MenuItem_Vertex_NormalizeSDEF_C.Name = "MenuItem_Vertex_NormalizeSDEF_C";
            this.MenuItem_Vertex_NormalizeSDEF_C.Size = new System.Drawing.Size(249, 22);
            this.MenuItem_Vertex_NormalizeSDEF_C.Text = "标准化SDEF-C值(&C)";
            this.MenuItem_Vertex_NormalizeSDEF_C.Click += new System.EventHandler(this.MenuItem_Vertex_NormalizeSDEF_C_Click);
            // 
            // MenuItem_Vertex_BadSDEF_To
            // 
            this.MenuItem_Vertex_BadSDEF_To.Name = "MenuItem_Vertex_BadSDEF_To";
            this.MenuItem_Vertex_BadSDEF_To.Size = new System.Drawing.Size(249, 22);
            this.MenuItem_Vertex_BadSDEF_To.Text = "将不正确的SDEF顶点BDEF2化(&D)";
            this.MenuItem_Vertex_BadSDEF_To.Click += new System.EventHandler(this.MenuItem_Vertex_BadSDEF_To_Click);
            // 
            // MenuItem_Face
            // 
            this.MenuItem_Face.Enabled = false;
            this.MenuItem_Face.Name = "MenuItem_Face";
            this.MenuItem_Face.Size = new System.Drawing.Size(323, 22);
            this.MenuItem_Face.Text = "面(&F)";
            // 
            // MenuItem_Material
            // 
            this.MenuItem_Material.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Material_JoinMono,
            this.toolStripMenuItem51,
            this.MenuItem_Material_JoinSame,
            this.MenuItem_Material_JoinSameC,
            this.toolStripMenuItem78,
            this.MenuItem_Material_ColorLimit,
            this.toolStripMenuItem52,
            this.MenuItem_Material_SelectMask,
            this.toolStripMenuItem75,
            this.MenuItem_Material_ShowTexture,
            this.MenuItem_Material_ShowSphereTexture,
            this.MenuItem_Material_ShowToonTexture,
            this.toolStripMenuItem53,
            this.MenuItem_Material_WatchTexFile});
            this.MenuItem_Material.Name = "MenuItem_Material";
            this.MenuItem_Material.Size = new System.Drawing.Size(323, 22);
            this.MenuItem_Material.Text = "材质(&M)";
            // 
            // MenuItem_Material_JoinMono
            // 
            this.MenuItem_Material_JoinMono.Name = "MenuItem_Material_JoinMono";
            this.MenuItem_Material_JoinMono.Size = new System.Drawing.Size(290, 22);
            this.MenuItem_Material_JoinMono.Text = "材质单一化(&M)";
            this.MenuItem_Material_JoinMono.Click += new System.EventHandler(this.MenuItem_Material_JoinMono_Click);
            // 
            // toolStripMenuItem51
            // 
            this.toolStripMenuItem51.Name = "toolStripMenuItem51";
            this.toolStripMenuItem51.Size = new System.Drawing.Size(287, 6);
            // 
            // MenuItem_Material_JoinSame
            // 
            this.MenuItem_Material_JoinSame.Name = "MenuItem_Material_JoinSame";
            this.MenuItem_Material_JoinSame.Size = new System.Drawing.Size(290, 22);
            this.MenuItem_Material_JoinSame.Text = "集合同一材质(&K)";
            this.MenuItem_Material_JoinSame.Click += new System.EventHandler(this.MenuItem_Material_JoinSame_Click);
            // 
            // MenuItem_Material_JoinSameC
            // 
            this.MenuItem_Material_JoinSameC.Name = "MenuItem_Material_JoinSameC";
            this.MenuItem_Material_JoinSameC.Size = new System.Drawing.Size(290, 22);
            this.MenuItem_Material_JoinSameC.Text = "以任意色幅结合同一材质(&L)";
            this.MenuItem_Material_JoinSameC.Click += new System.EventHandler(this.MenuItem_Material_JoinSameC_Click);
            // 
            // toolStripMenuItem78
            // 
            this.toolStripMenuItem78.Name = "toolStripMenuItem78";
            this.toolStripMenuItem78.Size = new System.Drawing.Size(287, 6);
            // 
            // MenuItem_Material_ColorLimit
            // 
            this.MenuItem_Material_ColorLimit.Checked = true;
            this.MenuItem_Material_ColorLimit.CheckOnClick = true;
            this.MenuItem_Material_ColorLimit.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_Material_ColorLimit.Name = "MenuItem_Material_ColorLimit";
            this.MenuItem_Material_ColorLimit.Size = new System.Drawing.Size(290, 22);
            this.MenuItem_Material_ColorLimit.Text = "限制色值[0-1](&Z)";
            // 
            // toolStripMenuItem52
            // 
            this.toolStripMenuItem52.Name = "toolStripMenuItem52";
            this.toolStripMenuItem52.Size = new System.Drawing.Size(287, 6);
            // 
            // MenuItem_Material_SelectMask
            // 
            this.MenuItem_Material_SelectMask.Name = "MenuItem_Material_SelectMask";
            this.MenuItem_Material_SelectMask.Size = new System.Drawing.Size(290, 22);
            this.MenuItem_Material_SelectMask.Text = "选择View压缩对象&P)";
            this.MenuItem_Material_SelectMask.Click += new System.EventHandler(this.MenuItem_Material_SelectMask_Click);
            // 
            // toolStripMenuItem75
            // 
            this.toolStripMenuItem75.Name = "toolStripMenuItem75";
            this.toolStripMenuItem75.Size = new System.Drawing.Size(287, 6);
            // 
            // MenuItem_Material_ShowTexture
            // 
            this.MenuItem_Material_ShowTexture.Name = "MenuItem_Material_ShowTexture";
            this.MenuItem_Material_ShowTexture.Size = new System.Drawing.Size(290, 22);
            this.MenuItem_Material_ShowTexture.Text = "显示材质质地(&X)";
            // 
            // MenuItem_Material_ShowSphereTexture
            // 
            this.MenuItem_Material_ShowSphereTexture.Name = "MenuItem_Material_ShowSphereTexture";
            this.MenuItem_Material_ShowSphereTexture.Size = new System.Drawing.Size(290, 22);
            this.MenuItem_Material_ShowSphereTexture.Text = "显示高光贴图材质质地(&S)";
            // 
            // MenuItem_Material_ShowToonTexture
            // 
            this.MenuItem_Material_ShowToonTexture.Name = "MenuItem_Material_ShowToonTexture";
            this.MenuItem_Material_ShowToonTexture.Size = new System.Drawing.Size(290, 22);
            this.MenuItem_Material_ShowToonTexture.Text = "Toon材质质地显示(&T)";
            // 
            // toolStripMenuItem53
            // 
            this.toolStripMenuItem53.Name = "toolStripMenuItem53";
            this.toolStripMenuItem53.Size = new System.Drawing.Size(287, 6);
            // 
            // MenuItem_Material_WatchTexFile
            // 
            this.MenuItem_Material_WatchTexFile.Name = "MenuItem_Material_WatchTexFile";
            this.MenuItem_Material_WatchTexFile.Size = new System.Drawing.Size(290, 22);
            this.MenuItem_Material_WatchTexFile.Text = "更新监视外部材质质地文件(&W)";
            // 
            // MenuItem_Bone
            // 
            this.MenuItem_Bone.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Bone_Merge,
            this.MenuItem_Bone_UnvisibleSet,
            this.toolStripMenuItem35,
            this.MenuItem_Bone_ToOffset,
            this.MenuItem_Bone_ConvertToOffset,
            this.toolStripMenuItem39,
            this.MenuItem_Bone_OrderCheck,
            this.toolStripMenuItem76,
            this.MenuItem_Bone_LebelSort,
            this.toolStripMenuItem64,
            this.MenuItem_Bone_AddParent});
            this.MenuItem_Bone.Name = "MenuItem_Bone";
            this.MenuItem_Bone.Size = new System.Drawing.Size(323, 22);
            this.MenuItem_Bone.Text = "骨骼(&B)";
            // 
            // MenuItem_Bone_Merge
            // 
            this.MenuItem_Bone_Merge.Name = "MenuItem_Bone_Merge";
            this.MenuItem_Bone_Merge.Size = new System.Drawing.Size(262, 22);
            this.MenuItem_Bone_Merge.Text = "合并同名骨骼(&M)";
            this.MenuItem_Bone_Merge.Click += new System.EventHandler(this.MenuItem_Bone_Merge_Click);
            // 
            // MenuItem_Bone_UnvisibleSet
            // 
            this.MenuItem_Bone_UnvisibleSet.Name = "MenuItem_Bone_UnvisibleSet";
            this.MenuItem_Bone_UnvisibleSet.Size = new System.Drawing.Size(262, 22);
            this.MenuItem_Bone_UnvisibleSet.Text = "不显示化「～先」骨骼(&U)";
            this.MenuItem_Bone_UnvisibleSet.Click += new System.EventHandler(this.MenuItem_Bone_UnvisibleSet_Click);
            // 
            // toolStripMenuItem35
            // 
            this.toolStripMenuItem35.Name = "toolStripMenuItem35";
            this.toolStripMenuItem35.Size = new System.Drawing.Size(259, 6);
            // 
            // MenuItem_Bone_ToOffset
            // 
            this.MenuItem_Bone_ToOffset.Name = "MenuItem_Bone_ToOffset";
            this.MenuItem_Bone_ToOffset.Size = new System.Drawing.Size(262, 22);
            this.MenuItem_Bone_ToOffset.Text = "将「～先」骨骼相対化(&O)";
            this.MenuItem_Bone_ToOffset.Click += new System.EventHandler(this.MenuItem_Bone_ToOffset_Click);
            // 
            // MenuItem_Bone_ConvertToOffset
            // 
            this.MenuItem_Bone_ConvertToOffset.Name = "MenuItem_Bone_ConvertToOffset";
            this.MenuItem_Bone_ConvertToOffset.Size = new System.Drawing.Size(262, 22);
            this.MenuItem_Bone_ConvertToOffset.Text = "将相対表示先的「～先」骨骼化(&R)";
            this.MenuItem_Bone_ConvertToOffset.Click += new System.EventHandler(this.MenuItem_Bone_ConvertToOffset_Click);
            // 
            // toolStripMenuItem39
            // 
            this.toolStripMenuItem39.Name = "toolStripMenuItem39";
            this.toolStripMenuItem39.Size = new System.Drawing.Size(259, 6);
            // 
            // MenuItem_Bone_OrderCheck
            // 
            this.MenuItem_Bone_OrderCheck.Checked = true;
            this.MenuItem_Bone_OrderCheck.CheckOnClick = true;
            this.MenuItem_Bone_OrderCheck.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_Bone_OrderCheck.Name = "MenuItem_Bone_OrderCheck";
            this.MenuItem_Bone_OrderCheck.Size = new System.Drawing.Size(262, 22);
            this.MenuItem_Bone_OrderCheck.Text = "用红色显示顺序不正确的骨骼(&I)";
            this.MenuItem_Bone_OrderCheck.CheckedChanged += new System.EventHandler(this.MenuItem_Bone_OrderCheck_CheckedChanged);
            // 
            // toolStripMenuItem76
            // 
            this.toolStripMenuItem76.Name = "toolStripMenuItem76";
            this.toolStripMenuItem76.Size = new System.Drawing.Size(259, 6);
            // 
            // MenuItem_Bone_LebelSort
            // 
            this.MenuItem_Bone_LebelSort.Name = "MenuItem_Bone_LebelSort";
            this.MenuItem_Bone_LebelSort.Size = new System.Drawing.Size(262, 22);
            this.MenuItem_Bone_LebelSort.Text = "同一阶层&L)";
            this.MenuItem_Bone_LebelSort.Click += new System.EventHandler(this.MenuItem_Bone_LebelSort_Click);
            // 
            // toolStripMenuItem64
            // 
            this.toolStripMenuItem64.Name = "toolStripMenuItem64";
            this.toolStripMenuItem64.Size = new System.Drawing.Size(259, 6);
            // 
            // MenuItem_Bone_AddParent
            // 
            this.MenuItem_Bone_AddParent.Name = "MenuItem_Bone_AddParent";
            this.MenuItem_Bone_AddParent.Size = new System.Drawing.Size(262, 22);
            this.MenuItem_Bone_AddParent.Text = "追加「全ての親」骨骼(&J)";
            this.MenuItem_Bone_AddParent.Click += new System.EventHandler(this.MenuItem_Bone_AddParent_Click);
            // 
            // MenuItem_Morph
            // 
            this.MenuItem_Morph.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Skin_Merge,
            this.toolStripMenuItem27,
            this.MenuItem_NormalizeExpression});
            this.MenuItem_Morph.Name = "MenuItem_Morph";
            this.MenuItem_Morph.Size = new System.Drawing.Size(323, 22);
            this.MenuItem_Morph.Text = "表情变换(&M)";
            // 
            // MenuItem_Skin_Merge
            // 
            this.MenuItem_Skin_Merge.Name = "MenuItem_Skin_Merge";
            this.MenuItem_Skin_Merge.Size = new System.Drawing.Size(204, 22);
            this.MenuItem_Skin_Merge.Text = "合并同名表情变换(&M)";
            this.MenuItem_Skin_Merge.Click += new System.EventHandler(this.MenuItem_Skin_Merge_Click);
            // 
            // toolStripMenuItem27
            // 
            this.toolStripMenuItem27.Name = "toolStripMenuItem27";
            this.toolStripMenuItem27.Size = new System.Drawing.Size(201, 6);
            // 
            // MenuItem_NormalizeExpression
            // 
            this.MenuItem_NormalizeExpression.Name = "MenuItem_NormalizeExpression";
            this.MenuItem_NormalizeExpression.Size = new System.Drawing.Size(204, 22);
            this.MenuItem_NormalizeExpression.Text = "标准化表情枠(&N)";
            this.MenuItem_NormalizeExpression.Click += new System.EventHandler(this.MenuItem_NormalizeExpression_Click);
            // 
            // toolStripMenuItem32
            // 
            this.toolStripMenuItem32.Name = "toolStripMenuItem32";
            this.toolStripMenuItem32.Size = new System.Drawing.Size(320, 6);
            // 
            // MenuItem_RunPlugin
            // 
            this.MenuItem_RunPlugin.Name = "MenuItem_RunPlugin";
            this.MenuItem_RunPlugin.Size = new System.Drawing.Size(323, 22);
            this.MenuItem_RunPlugin.Text = "直接执行插件DLL(&G)";
            // 
            // MenuItem_Plugin
            // 
            this.MenuItem_Plugin.Name = "MenuItem_Plugin";
            this.MenuItem_Plugin.Size = new System.Drawing.Size(323, 22);
            this.MenuItem_Plugin.Text = "插件(&P)";
            // 
            // MenuItem_View
            // 
            this.MenuItem_View.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_View_ShowView,
            this.toolStripMenuItem24,
            this.MenuItem_ChangeJE,
            this.toolStripMenuItem2,
            this.MenuItem_TopMost});
            this.MenuItem_View.Name = "MenuItem_View";
            this.MenuItem_View.Size = new System.Drawing.Size(62, 22);
            this.MenuItem_View.Text = "显示(&V)";
            // 
            // MenuItem_View_ShowView
            // 
            this.MenuItem_View_ShowView.Name = "MenuItem_View_ShowView";
            this.MenuItem_View_ShowView.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.W)));
            this.MenuItem_View_ShowView.Size = new System.Drawing.Size(205, 22);
            this.MenuItem_View_ShowView.Text = "显示模型(&S)";
            // 
            // toolStripMenuItem24
            // 
            this.toolStripMenuItem24.Name = "toolStripMenuItem24";
            this.toolStripMenuItem24.Size = new System.Drawing.Size(202, 6);
            // 
            // MenuItem_ChangeJE
            // 
            this.MenuItem_ChangeJE.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_ChangeJE_J,
            this.MenuItem_ChangeJE_E});
            this.MenuItem_ChangeJE.Name = "MenuItem_ChangeJE";
            this.MenuItem_ChangeJE.Size = new System.Drawing.Size(205, 22);
            this.MenuItem_ChangeJE.Text = "英名一起转换(&C)";
            // 
            // MenuItem_ChangeJE_J
            // 
            this.MenuItem_ChangeJE_J.Name = "MenuItem_ChangeJE_J";
            this.MenuItem_ChangeJE_J.Size = new System.Drawing.Size(117, 22);
            this.MenuItem_ChangeJE_J.Text = "→日(&J)";
            this.MenuItem_ChangeJE_J.Click += new System.EventHandler(this.MenuItem_ChangeJE_J_Click);
            // 
            // MenuItem_ChangeJE_E
            // 
            this.MenuItem_ChangeJE_E.Name = "MenuItem_ChangeJE_E";
            this.MenuItem_ChangeJE_E.Size = new System.Drawing.Size(117, 22);
            this.MenuItem_ChangeJE_E.Text = "→英(&E)";
            this.MenuItem_ChangeJE_E.Click += new System.EventHandler(this.MenuItem_ChangeJE_E_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(202, 6);
            // 
            // MenuItem_TopMost
            // 
            this.MenuItem_TopMost.Name = "MenuItem_TopMost";
            this.MenuItem_TopMost.Size = new System.Drawing.Size(205, 22);
            this.MenuItem_TopMost.Text = "一直显示在最前面(&M)";
            this.MenuItem_TopMost.Click += new System.EventHandler(this.MenuItem_TopMost_Click);
            // 
            // MenuItem_Info
            // 
            this.MenuItem_Info.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Version});
            this.MenuItem_Info.Name = "MenuItem_Info";
            this.MenuItem_Info.Size = new System.Drawing.Size(59, 22);
            this.MenuItem_Info.Text = "信息(&I)";
            // 
            // MenuItem_Version
            // 
            this.MenuItem_Version.Name = "MenuItem_Version";
            this.MenuItem_Version.Size = new System.Drawing.Size(178, 22);
            this.MenuItem_Version.Text = "版本信息(V)";
            this.MenuItem_Version.Click += new System.EventHandler(this.MenuItem_Version_Click);
            // 
            // tabPmxData
            // 
            this.tabPmxData.Controls.Add(this.tabPage1);
            this.tabPmxData.Controls.Add(this.tabPage2);
            this.tabPmxData.Controls.Add(this.tabPage3);
            this.tabPmxData.Controls.Add(this.tabPage4);
            this.tabPmxData.Controls.Add(this.tabPage5);
            this.tabPmxData.Controls.Add(this.tabPage7);
            this.tabPmxData.Controls.Add(this.tabPage8);
            this.tabPmxData.Controls.Add(this.tabPage9);
            this.tabPmxData.Controls.Add(this.tabPage10);
            this.tabPmxData.Controls.Add(this.tabPage11);
            this.tabPmxData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabPmxData.Location = new System.Drawing.Point(0, 26);
            this.tabPmxData.Name = "tabPmxData";
            this.tabPmxData.SelectedIndex = 0;
            this.tabPmxData.Size = new System.Drawing.Size(644, 336);
            this.tabPmxData.TabIndex = 1;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage1.Controls.Add(this.groupBox5);
            this.tabPage1.Controls.Add(this.grpInfo);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(636, 310);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "信息";
            // 
            // groupBox5
            // 
            this.groupBox5.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox5.Controls.Add(this.jeModelInfo);
            this.groupBox5.Controls.Add(this.txtInfo_Comment);
            this.groupBox5.Controls.Add(this.txtInfo_ModelName);
            this.groupBox5.Controls.Add(this.label11);
            this.groupBox5.Controls.Add(this.label12);
            this.groupBox5.Location = new System.Drawing.Point(20, 63);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(528, 213);
            this.groupBox5.TabIndex = 1;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "模型";
            // 
            // jeModelInfo
            // 
            this.jeModelInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.jeModelInfo.Location = new System.Drawing.Point(442, 26);
            this.jeModelInfo.Name = "jeModelInfo";
            this.jeModelInfo.Size = new System.Drawing.Size(50, 20);
            this.jeModelInfo.TabIndex = 4;
            // 
            // txtInfo_Comment
            // 
            this.txtInfo_Comment.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtInfo_Comment.Location = new System.Drawing.Point(73, 52);
            this.txtInfo_Comment.MaxLength = 0;
            this.txtInfo_Comment.Multiline = true;
            this.txtInfo_Comment.Name = "txtInfo_Comment";
            this.txtInfo_Comment.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtInfo_Comment.Size = new System.Drawing.Size(419, 121);
            this.txtInfo_Comment.TabIndex = 3;
            // 
            // txtInfo_ModelName
            // 
            this.txtInfo_ModelName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtInfo_ModelName.Location = new System.Drawing.Point(73, 25);
            this.txtInfo_ModelName.MaxLength = 0;
            this.txtInfo_ModelName.Name = "txtInfo_ModelName";
            this.txtInfo_ModelName.Size = new System.Drawing.Size(316, 19);
            this.txtInfo_ModelName.TabIndex = 1;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(21, 55);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(44, 12);
            this.label11.TabIndex = 2;
            this.label11.Text = "注释 :";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(15, 28);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(52, 12);
            this.label12.TabIndex = 0;
            this.label12.Text = "模型名 :";
            // 
            // grpInfo
            // 
            this.grpInfo.Controls.Add(this.label14);
            this.grpInfo.Controls.Add(this.cmbInfo_TextEnc);
            this.grpInfo.Controls.Add(this.label10);
            this.grpInfo.Controls.Add(this.label9);
            this.grpInfo.Controls.Add(this.lblInfo_PmxVer);
            this.grpInfo.Controls.Add(this.cmbInfo_UVA_Count);
            this.grpInfo.Location = new System.Drawing.Point(20, 11);
            this.grpInfo.Name = "grpInfo";
            this.grpInfo.Size = new System.Drawing.Size(548, 46);
            this.grpInfo.TabIndex = 0;
            this.grpInfo.TabStop = false;
            this.grpInfo.Text = "系统";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(210, 21);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(80, 12);
            this.label14.TabIndex = 2;
            this.label14.Text = "文字编码 :";
            // 
            // cmbInfo_TextEnc
            // 
            this.cmbInfo_TextEnc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbInfo_TextEnc.FormattingEnabled = true;
            this.cmbInfo_TextEnc.Items.AddRange(new object[] {
            "UTF-16(LE)",
            "UTF-8"});
            this.cmbInfo_TextEnc.Location = new System.Drawing.Point(296, 18);
            this.cmbInfo_TextEnc.Name = "cmbInfo_TextEnc";
            this.cmbInfo_TextEnc.Size = new System.Drawing.Size(101, 20);
            this.cmbInfo_TextEnc.TabIndex = 3;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(411, 21);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(63, 12);
            this.label10.TabIndex = 4;
            this.label10.Text = "追加UV数 :";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(16, 21);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(83, 12);
            this.label9.TabIndex = 0;
            this.label9.Text = "PMX 版本 :";
            // 
            // lblInfo_PmxVer
            // 
            this.lblInfo_PmxVer.AutoSize = true;
            this.lblInfo_PmxVer.Location = new System.Drawing.Point(105, 21);
            this.lblInfo_PmxVer.Name = "lblInfo_PmxVer";
            this.lblInfo_PmxVer.Size = new System.Drawing.Size(11, 12);
            this.lblInfo_PmxVer.TabIndex = 1;
            this.lblInfo_PmxVer.Text = "-";
            // 
            // cmbInfo_UVA_Count
            // 
            this.cmbInfo_UVA_Count.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbInfo_UVA_Count.FormattingEnabled = true;
            this.cmbInfo_UVA_Count.Items.AddRange(new object[] {
            "0",
            "1",
            "2",
            "3",
            "4"});
            this.cmbInfo_UVA_Count.Location = new System.Drawing.Point(480, 18);
            this.cmbInfo_UVA_Count.Name = "cmbInfo_UVA_Count";
            this.cmbInfo_UVA_Count.Size = new System.Drawing.Size(48, 20);
            this.cmbInfo_UVA_Count.TabIndex = 5;
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage2.Controls.Add(this.grpVertex_Edge);
            this.tabPage2.Controls.Add(this.grpVertex_Common);
            this.tabPage2.Controls.Add(this.grpVertex_UV);
            this.tabPage2.Controls.Add(this.grpVertex_Weight);
            this.tabPage2.Controls.Add(this.lblVertex_Count);
            this.tabPage2.Controls.Add(this.txtVertex_Jump);
            this.tabPage2.Controls.Add(this.elementHost1);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(636, 310);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "顶点";
            // 
            // grpVertex_Edge
            // 
            this.grpVertex_Edge.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.grpVertex_Edge.Controls.Add(this.txtVertex_EdgeScale);
            this.grpVertex_Edge.Controls.Add(this.label1);
            this.grpVertex_Edge.Location = new System.Drawing.Point(533, 42);
            this.grpVertex_Edge.Name = "grpVertex_Edge";
            this.grpVertex_Edge.Size = new System.Drawing.Size(95, 49);
            this.grpVertex_Edge.TabIndex = 4;
            this.grpVertex_Edge.TabStop = false;
            this.grpVertex_Edge.Text = "轮廓线(輪郭)";
            // 
            // txtVertex_EdgeScale
            // 
            this.txtVertex_EdgeScale.Location = new System.Drawing.Point(42, 20);
            this.txtVertex_EdgeScale.Name = "txtVertex_EdgeScale";
            this.txtVertex_EdgeScale.Size = new System.Drawing.Size(47, 19);
            this.txtVertex_EdgeScale.TabIndex = 1;
            this.txtVertex_EdgeScale.Text = "0";
            this.txtVertex_EdgeScale.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "倍率 :";
            // 
            // grpVertex_Common
            // 
            this.grpVertex_Common.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.grpVertex_Common.Controls.Add(this.label70);
            this.grpVertex_Common.Controls.Add(this.label69);
            this.grpVertex_Common.Controls.Add(this.label67);
            this.grpVertex_Common.Controls.Add(this.label68);
            this.grpVertex_Common.Controls.Add(this.label66);
            this.grpVertex_Common.Controls.Add(this.label65);
            this.grpVertex_Common.Controls.Add(this.txtVertex_NormalZ);
            this.grpVertex_Common.Controls.Add(this.txtVertex_PosZ);
            this.grpVertex_Common.Controls.Add(this.txtVertex_NormalY);
            this.grpVertex_Common.Controls.Add(this.txtVertex_PosY);
            this.grpVertex_Common.Controls.Add(this.txtVertex_NormalX);
            this.grpVertex_Common.Controls.Add(this.txtVertex_PosX);
            this.grpVertex_Common.Controls.Add(this.lblVertex_Normal);
            this.grpVertex_Common.Controls.Add(this.lblVertex_Position);
            this.grpVertex_Common.Location = new System.Drawing.Point(186, 15);
            this.grpVertex_Common.Name = "grpVertex_Common";
            this.grpVertex_Common.Size = new System.Drawing.Size(341, 76);
            this.grpVertex_Common.TabIndex = 3;
            this.grpVertex_Common.TabStop = false;
            this.grpVertex_Common.Text = "顶点位置／法线";
            // 
            // label70
            // 
            this.label70.AutoSize = true;
            this.label70.Location = new System.Drawing.Point(246, 51);
            this.label70.Name = "label70";
            this.label70.Size = new System.Drawing.Size(10, 12);
            this.label70.TabIndex = 12;
            this.label70.Text = "z";
            // 
            // label69
            // 
            this.label69.AutoSize = true;
            this.label69.Location = new System.Drawing.Point(153, 51);
            this.label69.Name = "label69";
            this.label69.Size = new System.Drawing.Size(11, 12);
            this.label69.TabIndex = 10;
            this.label69.Text = "y";
            // 
            // label67
            // 
            this.label67.AutoSize = true;
            this.label67.Location = new System.Drawing.Point(245, 23);
            this.label67.Name = "label67";
            this.label67.Size = new System.Drawing.Size(10, 12);
            this.label67.TabIndex = 5;
            this.label67.Text = "z";
            // 
            // label68
            // 
            this.label68.AutoSize = true;
            this.label68.Location = new System.Drawing.Point(60, 51);
            this.label68.Name = "label68";
            this.label68.Size = new System.Drawing.Size(11, 12);
            this.label68.TabIndex = 8;
            this.label68.Text = "x";
            // 
            // label66
            // 
            this.label66.AutoSize = true;
            this.label66.Location = new System.Drawing.Point(152, 23);
            this.label66.Name = "label66";
            this.label66.Size = new System.Drawing.Size(11, 12);
            this.label66.TabIndex = 3;
            this.label66.Text = "y";
            // 
            // label65
            // 
            this.label65.AutoSize = true;
            this.label65.Location = new System.Drawing.Point(59, 23);
            this.label65.Name = "label65";
            this.label65.Size = new System.Drawing.Size(11, 12);
            this.label65.TabIndex = 1;
            this.label65.Text = "x";
            // 
            // txtVertex_NormalZ
            // 
            this.txtVertex_NormalZ.Location = new System.Drawing.Point(258, 48);
            this.txtVertex_NormalZ.Name = "txtVertex_NormalZ";
            this.txtVertex_NormalZ.Size = new System.Drawing.Size(72, 19);
            this.txtVertex_NormalZ.TabIndex = 13;
            this.txtVertex_NormalZ.Text = "0";
            this.txtVertex_NormalZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtVertex_PosZ
            // 
            this.txtVertex_PosZ.Location = new System.Drawing.Point(258, 20);
            this.txtVertex_PosZ.Name = "txtVertex_PosZ";
            this.txtVertex_PosZ.Size = new System.Drawing.Size(72, 19);
            this.txtVertex_PosZ.TabIndex = 6;
            this.txtVertex_PosZ.Text = "0";
            this.txtVertex_PosZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtVertex_NormalY
            // 
            this.txtVertex_NormalY.Location = new System.Drawing.Point(166, 48);
            this.txtVertex_NormalY.Name = "txtVertex_NormalY";
            this.txtVertex_NormalY.Size = new System.Drawing.Size(72, 19);
            this.txtVertex_NormalY.TabIndex = 11;
            this.txtVertex_NormalY.Text = "0";
            this.txtVertex_NormalY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtVertex_PosY
            // 
            this.txtVertex_PosY.Location = new System.Drawing.Point(166, 20);
            this.txtVertex_PosY.Name = "txtVertex_PosY";
            this.txtVertex_PosY.Size = new System.Drawing.Size(72, 19);
            this.txtVertex_PosY.TabIndex = 4;
            this.txtVertex_PosY.Text = "0";
            this.txtVertex_PosY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtVertex_NormalX
            // 
            this.txtVertex_NormalX.Location = new System.Drawing.Point(73, 48);
            this.txtVertex_NormalX.Name = "txtVertex_NormalX";
            this.txtVertex_NormalX.Size = new System.Drawing.Size(72, 19);
            this.txtVertex_NormalX.TabIndex = 9;
            this.txtVertex_NormalX.Text = "0";
            this.txtVertex_NormalX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtVertex_PosX
            // 
            this.txtVertex_PosX.Location = new System.Drawing.Point(73, 20);
            this.txtVertex_PosX.Name = "txtVertex_PosX";
            this.txtVertex_PosX.Size = new System.Drawing.Size(72, 19);
            this.txtVertex_PosX.TabIndex = 2;
            this.txtVertex_PosX.Text = "0";
            this.txtVertex_PosX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblVertex_Normal
            // 
            this.lblVertex_Normal.AutoSize = true;
            this.lblVertex_Normal.ContextMenuStrip = this.contextValueCopy;
            this.lblVertex_Normal.Location = new System.Drawing.Point(18, 51);
            this.lblVertex_Normal.Name = "lblVertex_Normal";
            this.lblVertex_Normal.Size = new System.Drawing.Size(35, 12);
            this.lblVertex_Normal.TabIndex = 7;
            this.lblVertex_Normal.Text = "法线 :";
            // 
            // contextValueCopy
            // 
            this.contextValueCopy.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMenuItem_ValueCopy,
            this.toolStripMenuItem38,
            this.CMenuItem_ValuePaste,
            this.CMenuItem_ValueResetPaste,
            this.toolStripMenuItem65,
            this.CMenuItem_ValueClipPaste});
            this.contextValueCopy.Name = "contextValueCopy";
            this.contextValueCopy.Size = new System.Drawing.Size(260, 104);
            // 
            // CMenuItem_ValueCopy
            // 
            this.CMenuItem_ValueCopy.Name = "CMenuItem_ValueCopy";
            this.CMenuItem_ValueCopy.Size = new System.Drawing.Size(259, 22);
            this.CMenuItem_ValueCopy.Text = "复制法线(&C)";
            // 
            // toolStripMenuItem38
            // 
            this.toolStripMenuItem38.Name = "toolStripMenuItem38";
            this.toolStripMenuItem38.Size = new System.Drawing.Size(UndoCutDownCount, 6);
            // 
            // CMenuItem_ValuePaste
            // 
            this.CMenuItem_ValuePaste.Name = "CMenuItem_ValuePaste";
            this.CMenuItem_ValuePaste.Size = new System.Drawing.Size(259, 22);
            this.CMenuItem_ValuePaste.Text = "矢量粘贴(仅输入部分)(&P)";
            // 
            // CMenuItem_ValueResetPaste
            // 
            this.CMenuItem_ValueResetPaste.Name = "CMenuItem_ValueResetPaste";
            this.CMenuItem_ValueResetPaste.Size = new System.Drawing.Size(259, 22);
            this.CMenuItem_ValueResetPaste.Text = "矢量粘贴(&V)";
            // 
            // toolStripMenuItem65
            // 
            this.toolStripMenuItem65.Name = "toolStripMenuItem65";
            this.toolStripMenuItem65.Size = new System.Drawing.Size(UndoCutDownCount, 6);
            // 
            // CMenuItem_ValueClipPaste
            // 
            this.CMenuItem_ValueClipPaste.Name = "CMenuItem_ValueClipPaste";
            this.CMenuItem_ValueClipPaste.Size = new System.Drawing.Size(259, 22);
            this.CMenuItem_ValueClipPaste.Text = "从剪切板当中粘贴(&L)";
            // 
            // lblVertex_Position
            // 
            this.lblVertex_Position.AutoSize = true;
            this.lblVertex_Position.ContextMenuStrip = this.contextValueCopy;
            this.lblVertex_Position.Location = new System.Drawing.Point(18, 23);
            this.lblVertex_Position.Name = "lblVertex_Position";
            this.lblVertex_Position.Size = new System.Drawing.Size(35, 12);
            this.lblVertex_Position.TabIndex = 0;
            this.lblVertex_Position.Text = "位置 :";
            // 
            // grpVertex_UV
            // 
            this.grpVertex_UV.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.grpVertex_UV.Controls.Add(this.label13);
            this.grpVertex_UV.Controls.Add(this.cmbVertex_UVA);
            this.grpVertex_UV.Controls.Add(this.txtVertex_UVA_W);
            this.grpVertex_UV.Controls.Add(this.label33);
            this.grpVertex_UV.Controls.Add(this.label31);
            this.grpVertex_UV.Controls.Add(this.label28);
            this.grpVertex_UV.Controls.Add(this.label18);
            this.grpVertex_UV.Controls.Add(this.label72);
            this.grpVertex_UV.Controls.Add(this.label71);
        }
    }
}
