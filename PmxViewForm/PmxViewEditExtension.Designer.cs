namespace PmxViewForm {
    partial class PmxViewEditExtension {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent() {
            this.menuStrip1 = new System.Windows.Forms.ExtMenuStrip();
            this.MenuItem_Edit = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Undo = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Redo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Bone = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Bone_SetType = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Body = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Body_SetMode = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Body_SetKind = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Body_SetGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.grpKnife = new System.Windows.Forms.GroupBox();
            this.chkKnife_Faced = new System.Windows.Forms.CheckBox();
            this.chkKnifeStart = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.txtOrgZ = new System.Windows.Forms.TextBox();
            this.txtOrgY = new System.Windows.Forms.TextBox();
            this.txtOrgX = new System.Windows.Forms.TextBox();
            this.lblPosImag = new System.Windows.Forms.Label();
            this.lblImagPosOrg = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tabObjectType = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.btnExVertexReset = new System.Windows.Forms.Button();
            this.chkRunFace = new System.Windows.Forms.CheckBox();
            this.btnAddNewMaterial = new System.Windows.Forms.Button();
            this.lstExVertex = new System.Windows.Forms.ListBox();
            this.label4 = new System.Windows.Forms.Label();
            this.lstMaterial = new System.Windows.Forms.ListBox();
            this.rdEX_VF3 = new System.Windows.Forms.RadioButton();
            this.rdEX_VF2 = new System.Windows.Forms.RadioButton();
            this.rdEX_VF1 = new System.Windows.Forms.RadioButton();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.label6 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblExSelectbone = new System.Windows.Forms.Label();
            this.btnExBoneRemoveTail = new System.Windows.Forms.Button();
            this.btnExBoneSeriesSet = new System.Windows.Forms.Button();
            this.btnExBoneReset = new System.Windows.Forms.Button();
            this.lstExBone = new System.Windows.Forms.ListBox();
            this.cmbBoneType = new System.Windows.Forms.ComboBox();
            this.rdEX_Bone2 = new System.Windows.Forms.RadioButton();
            this.rdEX_Bone4 = new System.Windows.Forms.RadioButton();
            this.rdEX_Bone3 = new System.Windows.Forms.RadioButton();
            this.rdEX_Bone1 = new System.Windows.Forms.RadioButton();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.btnExBodyReset = new System.Windows.Forms.Button();
            this.txtBodySizeZ = new System.Windows.Forms.TextBox();
            this.txtBodySizeY = new System.Windows.Forms.TextBox();
            this.lblBodySize = new System.Windows.Forms.Label();
            this.txtBodySizeX = new System.Windows.Forms.TextBox();
            this.cmbBodyGroup = new System.Windows.Forms.ComboBox();
            this.cmbBodyKind = new System.Windows.Forms.ComboBox();
            this.cmbBodyMode = new System.Windows.Forms.ComboBox();
            this.rdEX_Body2 = new System.Windows.Forms.RadioButton();
            this.rdEX_Body5_Group = new System.Windows.Forms.RadioButton();
            this.rdEX_Body4_Kind = new System.Windows.Forms.RadioButton();
            this.rdEX_Body3_Mode = new System.Windows.Forms.RadioButton();
            this.rdEX_Joint2 = new System.Windows.Forms.RadioButton();
            this.rdEX_Joint1 = new System.Windows.Forms.RadioButton();
            this.rdEX_Body0_ChainBody = new System.Windows.Forms.RadioButton();
            this.rdEX_Body1 = new System.Windows.Forms.RadioButton();
            this.chkExtensionStart = new System.Windows.Forms.CheckBox();
            this.grpExtension = new System.Windows.Forms.GroupBox();
            this.lblExtensionText = new System.Windows.Forms.Label();
            this.menuStrip1.SuspendLayout();
            this.grpKnife.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tabObjectType.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.grpExtension.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Edit});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(262, 26);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // MenuItem_Edit
            // 
            this.MenuItem_Edit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Undo,
            this.MenuItem_Redo,
            this.toolStripMenuItem1,
            this.MenuItem_Bone,
            this.MenuItem_Body});
            this.MenuItem_Edit.Name = "MenuItem_Edit";
            this.MenuItem_Edit.Size = new System.Drawing.Size(61, 22);
            this.MenuItem_Edit.Text = "编辑(&E)";
            // 
            // MenuItem_Undo
            // 
            this.MenuItem_Undo.Name = "MenuItem_Undo";
            this.MenuItem_Undo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
            this.MenuItem_Undo.Size = new System.Drawing.Size(190, 22);
            this.MenuItem_Undo.Text = "撤销(&U)";
            this.MenuItem_Undo.Click += new System.EventHandler(this.MenuItem_Undo_Click);
            // 
            // MenuItem_Redo
            // 
            this.MenuItem_Redo.Name = "MenuItem_Redo";
            this.MenuItem_Redo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y)));
            this.MenuItem_Redo.Size = new System.Drawing.Size(190, 22);
            this.MenuItem_Redo.Text = "重做(&R)";
            this.MenuItem_Redo.Click += new System.EventHandler(this.MenuItem_Redo_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(187, 6);
            // 
            // MenuItem_Bone
            // 
            this.MenuItem_Bone.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Bone_SetType});
            this.MenuItem_Bone.Name = "MenuItem_Bone";
            this.MenuItem_Bone.Size = new System.Drawing.Size(190, 22);
            this.MenuItem_Bone.Text = "选择骨架(&B)";
            // 
            // MenuItem_Bone_SetType
            // 
            this.MenuItem_Bone_SetType.Name = "MenuItem_Bone_SetType";
            this.MenuItem_Bone_SetType.Size = new System.Drawing.Size(252, 22);
            this.MenuItem_Bone_SetType.Text = "一起设定现在的骨骼类型(&M)";
            this.MenuItem_Bone_SetType.Click += new System.EventHandler(this.MenuItem_Bone_SetType_Click);
            // 
            // MenuItem_Body
            // 
            this.MenuItem_Body.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Body_SetMode,
            this.MenuItem_Body_SetKind,
            this.MenuItem_Body_SetGroup});
            this.MenuItem_Body.Name = "MenuItem_Body";
            this.MenuItem_Body.Size = new System.Drawing.Size(190, 22);
            this.MenuItem_Body.Text = "选择刚体(&D)";
            // 
            // MenuItem_Body_SetMode
            // 
            this.MenuItem_Body_SetMode.Name = "MenuItem_Body_SetMode";
            this.MenuItem_Body_SetMode.Size = new System.Drawing.Size(263, 22);
            this.MenuItem_Body_SetMode.Text = "一起设定现在的刚体种类(&M)";
            this.MenuItem_Body_SetMode.Click += new System.EventHandler(this.MenuItem_Body_SetMode_Click);
            // 
            // MenuItem_Body_SetKind
            // 
            this.MenuItem_Body_SetKind.Name = "MenuItem_Body_SetKind";
            this.MenuItem_Body_SetKind.Size = new System.Drawing.Size(263, 22);
            this.MenuItem_Body_SetKind.Text = "一起设定现在的刚体形状(&K)";
            this.MenuItem_Body_SetKind.Click += new System.EventHandler(this.MenuItem_Body_SetKind_Click);
            // 
            // MenuItem_Body_SetGroup
            // 
            this.MenuItem_Body_SetGroup.Name = "MenuItem_Body_SetGroup";
            this.MenuItem_Body_SetGroup.Size = new System.Drawing.Size(263, 22);
            this.MenuItem_Body_SetGroup.Text = "一起设定刚体group(&G)";
            this.MenuItem_Body_SetGroup.Click += new System.EventHandler(this.MenuItem_Body_SetGroup_Click);
            // 
            // grpKnife
            // 
            this.grpKnife.Controls.Add(this.chkKnife_Faced);
            this.grpKnife.Controls.Add(this.chkKnifeStart);
            this.grpKnife.Location = new System.Drawing.Point(6, 29);
            this.grpKnife.Name = "grpKnife";
            this.grpKnife.Size = new System.Drawing.Size(251, 53);
            this.grpKnife.TabIndex = 1;
            this.grpKnife.TabStop = false;
            this.grpKnife.Text = "刀 （※注意很重要）";
            // 
            // chkKnife_Faced
            // 
            this.chkKnife_Faced.AutoSize = true;
            this.chkKnife_Faced.Location = new System.Drawing.Point(89, 23);
            this.chkKnife_Faced.Name = "chkKnife_Faced";
            this.chkKnife_Faced.Size = new System.Drawing.Size(140, 16);
            this.chkKnife_Faced.TabIndex = 1;
            this.chkKnife_Faced.Text = "仅面向正面的面";
            this.chkKnife_Faced.UseVisualStyleBackColor = true;
            this.chkKnife_Faced.CheckedChanged += new System.EventHandler(this.chkKnife_Faced_CheckedChanged);
            // 
            // chkKnifeStart
            // 
            this.chkKnifeStart.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkKnifeStart.Location = new System.Drawing.Point(12, 18);
            this.chkKnifeStart.Name = "chkKnifeStart";
            this.chkKnifeStart.Size = new System.Drawing.Size(65, 24);
            this.chkKnifeStart.TabIndex = 0;
            this.chkKnifeStart.Text = "开始";
            this.chkKnifeStart.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkKnifeStart.UseVisualStyleBackColor = true;
            this.chkKnifeStart.CheckedChanged += new System.EventHandler(this.chkKnifeStart_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.txtOrgZ);
            this.groupBox2.Controls.Add(this.txtOrgY);
            this.groupBox2.Controls.Add(this.txtOrgX);
            this.groupBox2.Controls.Add(this.lblPosImag);
            this.groupBox2.Controls.Add(this.lblImagPosOrg);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Location = new System.Drawing.Point(6, 351);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(251, 74);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "光标位置";
            // 
            // txtOrgZ
            // 
            this.txtOrgZ.Location = new System.Drawing.Point(183, 44);
            this.txtOrgZ.Name = "txtOrgZ";
            this.txtOrgZ.Size = new System.Drawing.Size(48, 19);
            this.txtOrgZ.TabIndex = 5;
            this.txtOrgZ.Text = "0";
            this.txtOrgZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtOrgY
            // 
            this.txtOrgY.Location = new System.Drawing.Point(129, 44);
            this.txtOrgY.Name = "txtOrgY";
            this.txtOrgY.Size = new System.Drawing.Size(48, 19);
            this.txtOrgY.TabIndex = 4;
            this.txtOrgY.Text = "0";
            this.txtOrgY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtOrgX
            // 
            this.txtOrgX.Location = new System.Drawing.Point(75, 44);
            this.txtOrgX.Name = "txtOrgX";
            this.txtOrgX.Size = new System.Drawing.Size(48, 19);
            this.txtOrgX.TabIndex = 3;
            this.txtOrgX.Text = "0";
            this.txtOrgX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblPosImag
            // 
            this.lblPosImag.AutoSize = true;
            this.lblPosImag.Location = new System.Drawing.Point(74, 24);
            this.lblPosImag.Name = "lblPosImag";
            this.lblPosImag.Size = new System.Drawing.Size(51, 12);
            this.lblPosImag.TabIndex = 1;
            this.lblPosImag.Text = "( 0, 0, 0 )";
            // 
            // lblImagPosOrg
            // 
            this.lblImagPosOrg.AutoSize = true;
            this.lblImagPosOrg.Location = new System.Drawing.Point(9, 47);
            this.lblImagPosOrg.Name = "lblImagPosOrg";
            this.lblImagPosOrg.Size = new System.Drawing.Size(59, 12);
            this.lblImagPosOrg.TabIndex = 2;
            this.lblImagPosOrg.Text = "假想中心 :";
            this.lblImagPosOrg.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblImagPosOrg_MouseDown);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "假想坐标 :";
            // 
            // tabObjectType
            // 
            this.tabObjectType.Controls.Add(this.tabPage1);
            this.tabObjectType.Controls.Add(this.tabPage2);
            this.tabObjectType.Controls.Add(this.tabPage3);
            this.tabObjectType.Location = new System.Drawing.Point(6, 49);
            this.tabObjectType.Name = "tabObjectType";
            this.tabObjectType.SelectedIndex = 0;
            this.tabObjectType.Size = new System.Drawing.Size(240, 208);
            this.tabObjectType.TabIndex = 2;
            this.tabObjectType.SelectedIndexChanged += new System.EventHandler(this.tabObjectType_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage1.Controls.Add(this.btnExVertexReset);
            this.tabPage1.Controls.Add(this.chkRunFace);
            this.tabPage1.Controls.Add(this.btnAddNewMaterial);
            this.tabPage1.Controls.Add(this.lstExVertex);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.lstMaterial);
            this.tabPage1.Controls.Add(this.rdEX_VF3);
            this.tabPage1.Controls.Add(this.rdEX_VF2);
            this.tabPage1.Controls.Add(this.rdEX_VF1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(232, 182);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "顶点-面";
            // 
            // btnExVertexReset
            // 
            this.btnExVertexReset.Location = new System.Drawing.Point(173, 4);
            this.btnExVertexReset.Name = "btnExVertexReset";
            this.btnExVertexReset.Size = new System.Drawing.Size(46, 23);
            this.btnExVertexReset.TabIndex = 4;
            this.btnExVertexReset.Text = "Reset";
            this.btnExVertexReset.UseVisualStyleBackColor = true;
            this.btnExVertexReset.Click += new System.EventHandler(this.btnExVertexReset_Click);
            // 
            // chkRunFace
            // 
            this.chkRunFace.AutoSize = true;
            this.chkRunFace.Checked = true;
            this.chkRunFace.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkRunFace.Location = new System.Drawing.Point(69, 55);
            this.chkRunFace.Name = "chkRunFace";
            this.chkRunFace.Size = new System.Drawing.Size(48, 16);
            this.chkRunFace.TabIndex = 3;
            this.chkRunFace.Text = "连接";
            this.chkRunFace.UseVisualStyleBackColor = true;
            this.chkRunFace.CheckedChanged += new System.EventHandler(this.chkRunFace_CheckedChanged);
            // 
            // btnAddNewMaterial
            // 
            this.btnAddNewMaterial.Location = new System.Drawing.Point(163, 76);
            this.btnAddNewMaterial.Name = "btnAddNewMaterial";
            this.btnAddNewMaterial.Size = new System.Drawing.Size(63, 23);
            this.btnAddNewMaterial.TabIndex = 6;
            this.btnAddNewMaterial.Text = "新建材质";
            this.btnAddNewMaterial.UseVisualStyleBackColor = true;
            this.btnAddNewMaterial.Click += new System.EventHandler(this.btnAddNewMaterial_Click);
            // 
            // lstExVertex
            // 
            this.lstExVertex.FormattingEnabled = true;
            this.lstExVertex.ItemHeight = 12;
            this.lstExVertex.Location = new System.Drawing.Point(132, 30);
            this.lstExVertex.Name = "lstExVertex";
            this.lstExVertex.Size = new System.Drawing.Size(87, 40);
            this.lstExVertex.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(4, 86);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(41, 12);
            this.label4.TabIndex = 7;
            this.label4.Text = "追加先";
            // 
            // lstMaterial
            // 
            this.lstMaterial.FormattingEnabled = true;
            this.lstMaterial.ItemHeight = 12;
            this.lstMaterial.Location = new System.Drawing.Point(6, 101);
            this.lstMaterial.Name = "lstMaterial";
            this.lstMaterial.ScrollAlwaysVisible = true;
            this.lstMaterial.Size = new System.Drawing.Size(220, 76);
            this.lstMaterial.TabIndex = 8;
            this.lstMaterial.SelectedIndexChanged += new System.EventHandler(this.lstMaterial_SelectedIndexChanged);
            // 
            // rdEX_VF3
            // 
            this.rdEX_VF3.AutoSize = true;
            this.rdEX_VF3.Location = new System.Drawing.Point(8, 55);
            this.rdEX_VF3.Name = "rdEX_VF3";
            this.rdEX_VF3.Size = new System.Drawing.Size(55, 16);
            this.rdEX_VF3.TabIndex = 2;
            this.rdEX_VF3.Text = "粘面";
            this.rdEX_VF3.UseVisualStyleBackColor = true;
            // 
            // rdEX_VF2
            // 
            this.rdEX_VF2.AutoSize = true;
            this.rdEX_VF2.Location = new System.Drawing.Point(8, 31);
            this.rdEX_VF2.Name = "rdEX_VF2";
            this.rdEX_VF2.Size = new System.Drawing.Size(92, 16);
            this.rdEX_VF2.TabIndex = 1;
            this.rdEX_VF2.Text = "仅追加顶点";
            this.rdEX_VF2.UseVisualStyleBackColor = true;
            // 
            // rdEX_VF1
            // 
            this.rdEX_VF1.AutoSize = true;
            this.rdEX_VF1.Checked = true;
            this.rdEX_VF1.Location = new System.Drawing.Point(8, 7);
            this.rdEX_VF1.Name = "rdEX_VF1";
            this.rdEX_VF1.Size = new System.Drawing.Size(97, 16);
            this.rdEX_VF1.TabIndex = 0;
            this.rdEX_VF1.TabStop = true;
            this.rdEX_VF1.Text = "制作顶点 - 面";
            this.rdEX_VF1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage2.Controls.Add(this.label6);
            this.tabPage2.Controls.Add(this.label1);
            this.tabPage2.Controls.Add(this.label5);
            this.tabPage2.Controls.Add(this.label3);
            this.tabPage2.Controls.Add(this.lblExSelectbone);
            this.tabPage2.Controls.Add(this.btnExBoneRemoveTail);
            this.tabPage2.Controls.Add(this.btnExBoneSeriesSet);
            this.tabPage2.Controls.Add(this.btnExBoneReset);
            this.tabPage2.Controls.Add(this.lstExBone);
            this.tabPage2.Controls.Add(this.cmbBoneType);
            this.tabPage2.Controls.Add(this.rdEX_Bone2);
            this.tabPage2.Controls.Add(this.rdEX_Bone4);
            this.tabPage2.Controls.Add(this.rdEX_Bone3);
            this.tabPage2.Controls.Add(this.rdEX_Bone1);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(232, 182);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "骨骼";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.ForeColor = System.Drawing.Color.Blue;
            this.label6.Location = new System.Drawing.Point(129, 26);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(97, 12);
            this.label6.TabIndex = 7;
            this.label6.Text = "的情况存在.";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.Blue;
            this.label1.Location = new System.Drawing.Point(129, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(87, 12);
            this.label1.TabIndex = 6;
            this.label1.Text = "Index顺序不正确";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ForeColor = System.Drawing.Color.Blue;
            this.label5.Location = new System.Drawing.Point(116, 14);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(17, 12);
            this.label5.TabIndex = 5;
            this.label5.Text = "※";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 102);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(72, 12);
            this.label3.TabIndex = 8;
            this.label3.Text = "[选择骨骼] :";
            // 
            // lblExSelectbone
            // 
            this.lblExSelectbone.Location = new System.Drawing.Point(80, 102);
            this.lblExSelectbone.Name = "lblExSelectbone";
            this.lblExSelectbone.Size = new System.Drawing.Size(149, 12);
            this.lblExSelectbone.TabIndex = 9;
            this.lblExSelectbone.Text = "-";
            // 
            // btnExBoneRemoveTail
            // 
            this.btnExBoneRemoveTail.Location = new System.Drawing.Point(181, 161);
            this.btnExBoneRemoveTail.Name = "btnExBoneRemoveTail";
            this.btnExBoneRemoveTail.Size = new System.Drawing.Size(46, 20);
            this.btnExBoneRemoveTail.TabIndex = 13;
            this.btnExBoneRemoveTail.Text = "↑del";
            this.btnExBoneRemoveTail.UseVisualStyleBackColor = true;
            this.btnExBoneRemoveTail.Click += new System.EventHandler(this.btnExBoneRemoveTail_Click);
            // 
            // btnExBoneSeriesSet
            // 
            this.btnExBoneSeriesSet.Location = new System.Drawing.Point(181, 117);
            this.btnExBoneSeriesSet.Name = "btnExBoneSeriesSet";
            this.btnExBoneSeriesSet.Size = new System.Drawing.Size(46, 20);
            this.btnExBoneSeriesSet.TabIndex = 11;
            this.btnExBoneSeriesSet.Text = "确定";
            this.btnExBoneSeriesSet.UseVisualStyleBackColor = true;
            this.btnExBoneSeriesSet.Click += new System.EventHandler(this.btnExBoneSeriesSet_Click);
            // 
            // btnExBoneReset
            // 
            this.btnExBoneReset.Location = new System.Drawing.Point(181, 139);
            this.btnExBoneReset.Name = "btnExBoneReset";
            this.btnExBoneReset.Size = new System.Drawing.Size(46, 20);
            this.btnExBoneReset.TabIndex = 12;
            this.btnExBoneReset.Text = "Reset";
            this.btnExBoneReset.UseVisualStyleBackColor = true;
            this.btnExBoneReset.Click += new System.EventHandler(this.btnExBoneReset_Click);
            // 
            // lstExBone
            // 
            this.lstExBone.FormattingEnabled = true;
            this.lstExBone.ItemHeight = 12;
            this.lstExBone.Location = new System.Drawing.Point(6, 117);
            this.lstExBone.Name = "lstExBone";
            this.lstExBone.ScrollAlwaysVisible = true;
            this.lstExBone.Size = new System.Drawing.Size(171, 64);
            this.lstExBone.TabIndex = 10;
            // 
            // cmbBoneType
            // 
            this.cmbBoneType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbBoneType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBoneType.FormattingEnabled = true;
            this.cmbBoneType.Location = new System.Drawing.Point(85, 78);
            this.cmbBoneType.Name = "cmbBoneType";
            this.cmbBoneType.Size = new System.Drawing.Size(134, 20);
            this.cmbBoneType.TabIndex = 4;
            this.cmbBoneType.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmbBoneType_DrawItem);
            this.cmbBoneType.SelectedIndexChanged += new System.EventHandler(this.cmbBoneType_SelectedIndexChanged);
            // 
            // rdEX_Bone2
            // 
            this.rdEX_Bone2.AutoSize = true;
            this.rdEX_Bone2.Location = new System.Drawing.Point(8, 31);
            this.rdEX_Bone2.Name = "rdEX_Bone2";
            this.rdEX_Bone2.Size = new System.Drawing.Size(97, 16);
            this.rdEX_Bone2.TabIndex = 1;
            this.rdEX_Bone2.Text = "仅追加骨骼";
            this.rdEX_Bone2.UseVisualStyleBackColor = true;
            // 
            // rdEX_Bone4
            // 
            this.rdEX_Bone4.AutoSize = true;
            this.rdEX_Bone4.Location = new System.Drawing.Point(8, 79);
            this.rdEX_Bone4.Name = "rdEX_Bone4";
            this.rdEX_Bone4.Size = new System.Drawing.Size(71, 16);
            this.rdEX_Bone4.TabIndex = 3;
            this.rdEX_Bone4.Text = "种类设定";
            this.rdEX_Bone4.UseVisualStyleBackColor = true;
            this.rdEX_Bone4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rdEX_Bone4_MouseDown);
            // 
            // rdEX_Bone3
            // 
            this.rdEX_Bone3.AutoSize = true;
            this.rdEX_Bone3.Location = new System.Drawing.Point(8, 55);
            this.rdEX_Bone3.Name = "rdEX_Bone3";
            this.rdEX_Bone3.Size = new System.Drawing.Size(131, 16);
            this.rdEX_Bone3.TabIndex = 2;
            this.rdEX_Bone3.Text = "系列（亲子关系）设定";
            this.rdEX_Bone3.UseVisualStyleBackColor = true;
            // 
            // rdEX_Bone1
            // 
            this.rdEX_Bone1.AutoSize = true;
            this.rdEX_Bone1.Checked = true;
            this.rdEX_Bone1.Location = new System.Drawing.Point(8, 7);
            this.rdEX_Bone1.Name = "rdEX_Bone1";
            this.rdEX_Bone1.Size = new System.Drawing.Size(100, 16);
            this.rdEX_Bone1.TabIndex = 0;
            this.rdEX_Bone1.TabStop = true;
            this.rdEX_Bone1.Text = "追加系列骨骼";
            this.rdEX_Bone1.UseVisualStyleBackColor = true;
            // 
            // tabPage3
            // 
            this.tabPage3.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage3.Controls.Add(this.btnExBodyReset);
            this.tabPage3.Controls.Add(this.txtBodySizeZ);
            this.tabPage3.Controls.Add(this.txtBodySizeY);
            this.tabPage3.Controls.Add(this.lblBodySize);
            this.tabPage3.Controls.Add(this.txtBodySizeX);
            this.tabPage3.Controls.Add(this.cmbBodyGroup);
            this.tabPage3.Controls.Add(this.cmbBodyKind);
            this.tabPage3.Controls.Add(this.cmbBodyMode);
            this.tabPage3.Controls.Add(this.rdEX_Body2);
            this.tabPage3.Controls.Add(this.rdEX_Body5_Group);
            this.tabPage3.Controls.Add(this.rdEX_Body4_Kind);
            this.tabPage3.Controls.Add(this.rdEX_Body3_Mode);
            this.tabPage3.Controls.Add(this.rdEX_Joint2);
            this.tabPage3.Controls.Add(this.rdEX_Joint1);
            this.tabPage3.Controls.Add(this.rdEX_Body0_ChainBody);
            this.tabPage3.Controls.Add(this.rdEX_Body1);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(232, 182);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "刚体／Joint";
            // 
            // btnExBodyReset
            // 
            this.btnExBodyReset.Location = new System.Drawing.Point(179, 4);
            this.btnExBodyReset.Name = "btnExBodyReset";
            this.btnExBodyReset.Size = new System.Drawing.Size(46, 25);
            this.btnExBodyReset.TabIndex = 6;
            this.btnExBodyReset.Text = "Reset";
            this.btnExBodyReset.UseVisualStyleBackColor = true;
            this.btnExBodyReset.Click += new System.EventHandler(this.btnExBodyReset_Click);
            // 
            // txtBodySizeZ
            // 
            this.txtBodySizeZ.Location = new System.Drawing.Point(192, 47);
            this.txtBodySizeZ.Name = "txtBodySizeZ";
            this.txtBodySizeZ.Size = new System.Drawing.Size(35, 19);
            this.txtBodySizeZ.TabIndex = 10;
            this.txtBodySizeZ.Text = "0";
            this.txtBodySizeZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtBodySizeY
            // 
            this.txtBodySizeY.Location = new System.Drawing.Point(154, 47);
            this.txtBodySizeY.Name = "txtBodySizeY";
            this.txtBodySizeY.Size = new System.Drawing.Size(35, 19);
            this.txtBodySizeY.TabIndex = 9;
            this.txtBodySizeY.Text = "0";
            this.txtBodySizeY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblBodySize
            // 
            this.lblBodySize.AutoSize = true;
            this.lblBodySize.Location = new System.Drawing.Point(109, 33);
            this.lblBodySize.Name = "lblBodySize";
            this.lblBodySize.Size = new System.Drawing.Size(70, 12);
            this.lblBodySize.TabIndex = 7;
            this.lblBodySize.Text = "-刚体尺寸-";
            this.lblBodySize.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblBodySize_MouseDown);
            // 
            // txtBodySizeX
            // 
            this.txtBodySizeX.Location = new System.Drawing.Point(116, 47);
            this.txtBodySizeX.Name = "txtBodySizeX";
            this.txtBodySizeX.Size = new System.Drawing.Size(35, 19);
            this.txtBodySizeX.TabIndex = 8;
            this.txtBodySizeX.Text = "0";
            this.txtBodySizeX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // cmbBodyGroup
            // 
            this.cmbBodyGroup.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbBodyGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBodyGroup.FormattingEnabled = true;
            this.cmbBodyGroup.Location = new System.Drawing.Point(126, 126);
            this.cmbBodyGroup.Name = "cmbBodyGroup";
            this.cmbBodyGroup.Size = new System.Drawing.Size(93, 20);
            this.cmbBodyGroup.TabIndex = 13;
            this.cmbBodyGroup.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmbBodyGroup_DrawItem);
            this.cmbBodyGroup.SelectedIndexChanged += new System.EventHandler(this.cmbBodyGroup_SelectedIndexChanged);
            // 
            // cmbBodyKind
            // 
            this.cmbBodyKind.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbBodyKind.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBodyKind.FormattingEnabled = true;
            this.cmbBodyKind.Items.AddRange(new object[] {
            "0 : 球",
            "1 : 箱",
            "2 : 胶囊型刚体"});
            this.cmbBodyKind.Location = new System.Drawing.Point(105, 102);
            this.cmbBodyKind.Name = "cmbBodyKind";
            this.cmbBodyKind.Size = new System.Drawing.Size(114, 20);
            this.cmbBodyKind.TabIndex = 12;
            this.cmbBodyKind.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmbBodyKind_DrawItem);
            this.cmbBodyKind.SelectedIndexChanged += new System.EventHandler(this.cmbBodyKind_SelectedIndexChanged);
            // 
            // cmbBodyMode
            // 
            this.cmbBodyMode.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbBodyMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBodyMode.DropDownWidth = 130;
            this.cmbBodyMode.FormattingEnabled = true;
            this.cmbBodyMode.Items.AddRange(new object[] {
            "0 : 追踪骨骼",
            "1 : 物理演算",
            "2 : +配合骨骼位置"});
            this.cmbBodyMode.Location = new System.Drawing.Point(105, 78);
            this.cmbBodyMode.Name = "cmbBodyMode";
            this.cmbBodyMode.Size = new System.Drawing.Size(114, 20);
            this.cmbBodyMode.TabIndex = 11;
            this.cmbBodyMode.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmbBodyMode_DrawItem);
            this.cmbBodyMode.SelectedIndexChanged += new System.EventHandler(this.cmbBodyMode_SelectedIndexChanged);
            // 
            // rdEX_Body2
            // 
            this.rdEX_Body2.AutoSize = true;
            this.rdEX_Body2.Location = new System.Drawing.Point(8, 55);
            this.rdEX_Body2.Name = "rdEX_Body2";
            this.rdEX_Body2.Size = new System.Drawing.Size(100, 16);
            this.rdEX_Body2.TabIndex = 2;
            this.rdEX_Body2.Text = "连接关联骨骼";
            this.rdEX_Body2.UseVisualStyleBackColor = true;
            // 
            // rdEX_Body5_Group
            // 
            this.rdEX_Body5_Group.AutoSize = true;
            this.rdEX_Body5_Group.Location = new System.Drawing.Point(8, 127);
            this.rdEX_Body5_Group.Name = "rdEX_Body5_Group";
            this.rdEX_Body5_Group.Size = new System.Drawing.Size(109, 16);
            this.rdEX_Body5_Group.TabIndex = 5;
            this.rdEX_Body5_Group.Text = "设定刚体group";
            this.rdEX_Body5_Group.UseVisualStyleBackColor = true;
            this.rdEX_Body5_Group.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rdEX_Body5_Group_MouseDown);
            // 
            // rdEX_Body4_Kind
            // 
            this.rdEX_Body4_Kind.AutoSize = true;
            this.rdEX_Body4_Kind.Location = new System.Drawing.Point(8, 103);
            this.rdEX_Body4_Kind.Name = "rdEX_Body4_Kind";
            this.rdEX_Body4_Kind.Size = new System.Drawing.Size(95, 16);
            this.rdEX_Body4_Kind.TabIndex = 4;
            this.rdEX_Body4_Kind.Text = "设定刚体形状";
            this.rdEX_Body4_Kind.UseVisualStyleBackColor = true;
            this.rdEX_Body4_Kind.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rdEX_Body4_Kind_MouseDown);
            // 
            // rdEX_Body3_Mode
            // 
            this.rdEX_Body3_Mode.AutoSize = true;
            this.rdEX_Body3_Mode.Location = new System.Drawing.Point(8, 79);
            this.rdEX_Body3_Mode.Name = "rdEX_Body3_Mode";
            this.rdEX_Body3_Mode.Size = new System.Drawing.Size(95, 16);
            this.rdEX_Body3_Mode.TabIndex = 3;
            this.rdEX_Body3_Mode.Text = "设定刚体种类";
            this.rdEX_Body3_Mode.UseVisualStyleBackColor = true;
            this.rdEX_Body3_Mode.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rdEX_Body3_Mode_MouseDown);
            // 
            // rdEX_Joint2
            // 
            this.rdEX_Joint2.AutoSize = true;
            this.rdEX_Joint2.Location = new System.Drawing.Point(87, 157);
            this.rdEX_Joint2.Name = "rdEX_Joint2";
            this.rdEX_Joint2.Size = new System.Drawing.Size(121, 16);
            this.rdEX_Joint2.TabIndex = 15;
            this.rdEX_Joint2.Text = "连接Joint关联刚体";
            this.rdEX_Joint2.UseVisualStyleBackColor = true;
            // 
            // rdEX_Joint1
            // 
            this.rdEX_Joint1.AutoSize = true;
            this.rdEX_Joint1.Location = new System.Drawing.Point(8, 157);
            this.rdEX_Joint1.Name = "rdEX_Joint1";
            this.rdEX_Joint1.Size = new System.Drawing.Size(73, 16);
            this.rdEX_Joint1.TabIndex = 14;
            this.rdEX_Joint1.Text = "追加Joint";
            this.rdEX_Joint1.UseVisualStyleBackColor = true;
            // 
            // rdEX_Body0_ChainBody
            // 
            this.rdEX_Body0_ChainBody.AutoSize = true;
            this.rdEX_Body0_ChainBody.Checked = true;
            this.rdEX_Body0_ChainBody.Location = new System.Drawing.Point(8, 7);
            this.rdEX_Body0_ChainBody.Name = "rdEX_Body0_ChainBody";
            this.rdEX_Body0_ChainBody.Size = new System.Drawing.Size(157, 16);
            this.rdEX_Body0_ChainBody.TabIndex = 0;
            this.rdEX_Body0_ChainBody.TabStop = true;
            this.rdEX_Body0_ChainBody.Text = "追加连接物理剛体／Joint";
            this.rdEX_Body0_ChainBody.UseVisualStyleBackColor = true;
            // 
            // rdEX_Body1
            // 
            this.rdEX_Body1.AutoSize = true;
            this.rdEX_Body1.Location = new System.Drawing.Point(8, 31);
            this.rdEX_Body1.Name = "rdEX_Body1";
            this.rdEX_Body1.Size = new System.Drawing.Size(71, 16);
            this.rdEX_Body1.TabIndex = 1;
            this.rdEX_Body1.Text = "追加刚体";
            this.rdEX_Body1.UseVisualStyleBackColor = true;
            // 
            // chkExtensionStart
            // 
            this.chkExtensionStart.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkExtensionStart.Location = new System.Drawing.Point(12, 18);
            this.chkExtensionStart.Name = "chkExtensionStart";
            this.chkExtensionStart.Size = new System.Drawing.Size(65, 24);
            this.chkExtensionStart.TabIndex = 0;
            this.chkExtensionStart.Text = "开始";
            this.chkExtensionStart.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkExtensionStart.UseVisualStyleBackColor = true;
            this.chkExtensionStart.CheckedChanged += new System.EventHandler(this.chkExtensionStart_CheckedChanged);
            // 
            // grpExtension
            // 
            this.grpExtension.Controls.Add(this.lblExtensionText);
            this.grpExtension.Controls.Add(this.tabObjectType);
            this.grpExtension.Controls.Add(this.chkExtensionStart);
            this.grpExtension.Location = new System.Drawing.Point(6, 88);
            this.grpExtension.Name = "grpExtension";
            this.grpExtension.Size = new System.Drawing.Size(251, 257);
            this.grpExtension.TabIndex = 2;
            this.grpExtension.TabStop = false;
            this.grpExtension.Text = "追加／设定";
            // 
            // lblExtensionText
            // 
            this.lblExtensionText.AutoSize = true;
            this.lblExtensionText.Location = new System.Drawing.Point(90, 24);
            this.lblExtensionText.Name = "lblExtensionText";
            this.lblExtensionText.Size = new System.Drawing.Size(11, 12);
            this.lblExtensionText.TabIndex = 1;
            this.lblExtensionText.Text = "-";
            // 
            // PmxViewEditExtension
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(262, 428);
            this.Controls.Add(this.grpExtension);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.grpKnife);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PmxViewEditExtension";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "扩展编辑";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PmxViewEditAddition_FormClosing);
            this.VisibleChanged += new System.EventHandler(this.PmxViewEditExtension_VisibleChanged);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.grpKnife.ResumeLayout(false);
            this.grpKnife.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.tabObjectType.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.grpExtension.ResumeLayout(false);
            this.grpExtension.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
            ldr.Instance.load_resources(this);
        }

        private System.Windows.Forms.ExtMenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Edit;
        private System.Windows.Forms.GroupBox grpKnife;
        private System.Windows.Forms.CheckBox chkKnifeStart;
        private System.Windows.Forms.CheckBox chkKnife_Faced;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox txtOrgZ;
        private System.Windows.Forms.TextBox txtOrgY;
        private System.Windows.Forms.TextBox txtOrgX;
        private System.Windows.Forms.Label lblPosImag;
        private System.Windows.Forms.Label lblImagPosOrg;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TabControl tabObjectType;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.CheckBox chkExtensionStart;
        private System.Windows.Forms.RadioButton rdEX_VF3;
        private System.Windows.Forms.RadioButton rdEX_VF1;
        private System.Windows.Forms.ListBox lstMaterial;
        private System.Windows.Forms.RadioButton rdEX_Bone2;
        private System.Windows.Forms.RadioButton rdEX_Bone4;
        private System.Windows.Forms.RadioButton rdEX_Bone3;
        private System.Windows.Forms.RadioButton rdEX_Bone1;
        private System.Windows.Forms.RadioButton rdEX_Body2;
        private System.Windows.Forms.RadioButton rdEX_Body3_Mode;
        private System.Windows.Forms.RadioButton rdEX_Body1;
        private System.Windows.Forms.RadioButton rdEX_Joint1;
        private System.Windows.Forms.RadioButton rdEX_VF2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ListBox lstExVertex;
        private System.Windows.Forms.ComboBox cmbBoneType;
        private System.Windows.Forms.ComboBox cmbBodyMode;
        private System.Windows.Forms.ComboBox cmbBodyGroup;
        private System.Windows.Forms.ComboBox cmbBodyKind;
        private System.Windows.Forms.RadioButton rdEX_Body5_Group;
        private System.Windows.Forms.RadioButton rdEX_Body4_Kind;
        private System.Windows.Forms.RadioButton rdEX_Joint2;
        private System.Windows.Forms.Button btnAddNewMaterial;
        private System.Windows.Forms.RadioButton rdEX_Body0_ChainBody;
        private System.Windows.Forms.GroupBox grpExtension;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Bone;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Bone_SetType;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Body;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Body_SetMode;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Body_SetKind;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Body_SetGroup;
        private System.Windows.Forms.Label lblExtensionText;
        private System.Windows.Forms.ListBox lstExBone;
        private System.Windows.Forms.CheckBox chkRunFace;
        private System.Windows.Forms.Button btnExVertexReset;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Undo;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Redo;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.Button btnExBoneReset;
        private System.Windows.Forms.Label lblBodySize;
        private System.Windows.Forms.TextBox txtBodySizeZ;
        private System.Windows.Forms.TextBox txtBodySizeY;
        private System.Windows.Forms.TextBox txtBodySizeX;
        private System.Windows.Forms.Button btnExBoneRemoveTail;
        private System.Windows.Forms.Label lblExSelectbone;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnExBoneSeriesSet;
        private System.Windows.Forms.Button btnExBodyReset;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
    }
}
