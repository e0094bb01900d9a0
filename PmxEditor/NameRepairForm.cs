/*
 * Renames, in bulk, one kind of object in a PMX model held by PmxS: materials, bones, morphs,
 * display frames, rigid bodies, joints or soft bodies, using either their Japanese or their
 * English names. SetPMX must run before anything else. It stores the live model that every later
 * step reads and edits in place, plus a second PmxS used to restore it. Four mode fields, set by
 * the radio-button handlers, drive SetCurrentState, which enables the matching controls and
 * rewrites the explanation label. Listing buttons and menu items fill txtList; btnRepair_Click
 * turns its lines into one name per object through GetReplacedNames, and NameRepair writes the
 * non-empty ones back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;


using PEPlugin.Pmx;
using PEPlugin.Pmd;
using PEPlugin.Vmd;
using PEPlugin.Form;


using PmxLib;
using System.Drawing;


namespace PmxEditor
{
    /// <summary>
    /// A fixed dialog whose handlers mostly catch and discard every exception. A missing model or a
    /// failed step therefore has no visible effect beyond what already ran. UpdateFlag tells the
    /// caller whether btnRepair_Click has changed the model since SetPMX or the last restore.
    /// </summary>
    internal class NameRepairForm : Form
    {
        private System.ComponentModel.IContainer components;
        #region デザイナ

        private Button btnRepair;
        private Button btnEnumName;
        /// <summary>
        /// The shared work area. In Set mode each line stands for one object by position; in
        /// Replace mode each line holds an old-name, new-name pair. Every listing action overwrites
        /// its whole content, and btnRepair_Click reads its Lines.
        /// </summary>
        private TextBox txtList;
        /// <summary>
        /// rdType_Replace and rdType_Set share grpType, so exactly one is checked at a time. The
        /// name-from-link menu handlers read rdType_Replace.Checked directly instead of
        /// m_repairType.
        /// </summary>
        private RadioButton rdType_Set;
        private RadioButton rdType_Replace;
        private Label lblExplain;
        private GroupBox groupBox1;
        /// <summary>
        /// The seven object radios share groupBox1, so checking one clears the others.
        /// rdObjcet_Skin selects RepairObject.Morph and rdObjcet_Node selects RepairObject.Node.
        /// </summary>
        private RadioButton rdObjcet_Node;
        private RadioButton rdObjcet_Skin;
        private RadioButton rdObjcet_Bone;
        private GroupBox grpType;
        private GroupBox grpReplace;
        /// <summary>
        /// Replace directions: JJ matches and writes Japanese names, JE matches Japanese names and
        /// writes English ones, and EE matches and writes English names.
        /// </summary>
        private RadioButton rdReplace_JE;
        private RadioButton rdReplace_JJ;
        private RadioButton rdReplace_EE;
        private GroupBox grpSet;
        /// <summary>
        /// Set target: the name, Japanese or English, that the lines of txtList are written into.
        /// </summary>
        private RadioButton rdSet_EN;
        private RadioButton rdSet_JP;
        /// <summary>
        /// Fills txtList from a Japanese-to-English dictionary. It sits in pnlEnTable, so it can be
        /// clicked only while English names are the target (Replace with JE, or Set with EN).
        /// </summary>
        private Button btnCreateFromEnTable;
        /// <summary>
        /// When checked, a Japanese name missing from the dictionary is carried over unchanged as
        /// its English name. When clear, it gets an empty string, and the repair step skips empty
        /// entries.
        /// </summary>
        private CheckBox chkNameCopy;
        /// <summary>
        /// When checked, the default dictionary at CommonDataPath.EnTableFilePath is used after a
        /// yes/no prompt. When clear, the file is chosen in an open dialog that starts from that
        /// path.
        /// </summary>
        private CheckBox chkNormalConvert;
        private Panel pnlEnTable;
        private Button button1;
        private ExtMenuStrip menuStrip1;
        private ToolStripMenuItem MenuItem_Edit;
        private ToolStripMenuItem MenuItem_Initialize;
        private RadioButton rdObjcet_Body;
        private RadioButton rdObjcet_Joint;
        private ToolStripSeparator toolStripMenuItem1;
        /// <summary>
        /// SetCurrentState enables these three menu items only while the matching object type is
        /// selected: Body for the first, Joint for the other two.
        /// </summary>
        private ToolStripMenuItem MenuItem_GetBodyName_Bone;
        private ToolStripMenuItem MenuItem_GetJointName_BodyA;
        private ToolStripMenuItem MenuItem_GetJointName_BodyB;
        private RadioButton rdObjcet_Material;
        private RadioButton rdObjcet_SoftBody;

        /// <summary>
        /// Frees the designer container only on an explicit dispose (disposing true), then lets
        /// Form release everything else.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout and event wiring. Because the CheckedChanged handlers are attached here,
        /// every Checked assignment the constructor makes afterwards runs its handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnRepair = new System.Windows.Forms.Button();
            this.btnEnumName = new System.Windows.Forms.Button();
            this.txtList = new System.Windows.Forms.TextBox();
            this.rdType_Set = new System.Windows.Forms.RadioButton();
            this.rdType_Replace = new System.Windows.Forms.RadioButton();
            this.lblExplain = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rdObjcet_Joint = new System.Windows.Forms.RadioButton();
            this.rdObjcet_Body = new System.Windows.Forms.RadioButton();
            this.rdObjcet_Node = new System.Windows.Forms.RadioButton();
            this.rdObjcet_Skin = new System.Windows.Forms.RadioButton();
            this.rdObjcet_Material = new System.Windows.Forms.RadioButton();
            this.rdObjcet_Bone = new System.Windows.Forms.RadioButton();
            this.grpType = new System.Windows.Forms.GroupBox();
            this.grpReplace = new System.Windows.Forms.GroupBox();
            this.rdReplace_EE = new System.Windows.Forms.RadioButton();
            this.rdReplace_JE = new System.Windows.Forms.RadioButton();
            this.rdReplace_JJ = new System.Windows.Forms.RadioButton();
            this.grpSet = new System.Windows.Forms.GroupBox();
            this.rdSet_EN = new System.Windows.Forms.RadioButton();
            this.rdSet_JP = new System.Windows.Forms.RadioButton();
            this.btnCreateFromEnTable = new System.Windows.Forms.Button();
            this.chkNameCopy = new System.Windows.Forms.CheckBox();
            this.chkNormalConvert = new System.Windows.Forms.CheckBox();
            this.pnlEnTable = new System.Windows.Forms.Panel();
            this.button1 = new System.Windows.Forms.Button();
            this.menuStrip1 = new System.Windows.Forms.ExtMenuStrip();
            this.MenuItem_Edit = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Initialize = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_GetBodyName_Bone = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_GetJointName_BodyA = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_GetJointName_BodyB = new System.Windows.Forms.ToolStripMenuItem();
            this.rdObjcet_SoftBody = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.grpType.SuspendLayout();
            this.grpReplace.SuspendLayout();
            this.grpSet.SuspendLayout();
            this.pnlEnTable.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnRepair
            // 
            this.btnRepair.Location = new System.Drawing.Point(288, 457);
            this.btnRepair.Name = "btnRepair";
            this.btnRepair.Size = new System.Drawing.Size(75, 23);
            this.btnRepair.TabIndex = 9;
            this.btnRepair.Text = "修正";
            this.btnRepair.UseVisualStyleBackColor = true;
            this.btnRepair.Click += new System.EventHandler(this.btnRepair_Click);
            // 
            // btnEnumName
            // 
            this.btnEnumName.Location = new System.Drawing.Point(288, 135);
            this.btnEnumName.Name = "btnEnumName";
            this.btnEnumName.Size = new System.Drawing.Size(75, 23);
            this.btnEnumName.TabIndex = 7;
            this.btnEnumName.Text = "名称列举";
            this.btnEnumName.UseVisualStyleBackColor = true;
            this.btnEnumName.Click += new System.EventHandler(this.btnEnumName_Click);
            // 
            // txtList
            // 
            this.txtList.AcceptsReturn = true;
            this.txtList.Location = new System.Drawing.Point(7, 264);
            this.txtList.MaxLength = 0;
            this.txtList.Multiline = true;
            this.txtList.Name = "txtList";
            this.txtList.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtList.Size = new System.Drawing.Size(356, 178);
            this.txtList.TabIndex = 6;
            this.txtList.WordWrap = false;
            // 
            // rdType_Set
            // 
            this.rdType_Set.AutoSize = true;
            this.rdType_Set.Location = new System.Drawing.Point(16, 44);
            this.rdType_Set.Name = "rdType_Set";
            this.rdType_Set.Size = new System.Drawing.Size(71, 16);
            this.rdType_Set.TabIndex = 1;
            this.rdType_Set.TabStop = true;
            this.rdType_Set.Text = "順次設定";
            this.rdType_Set.UseVisualStyleBackColor = true;
            this.rdType_Set.CheckedChanged += new System.EventHandler(this.rdType_Set_CheckedChanged);
            // 
            // rdType_Replace
            // 
            this.rdType_Replace.AutoSize = true;
            this.rdType_Replace.Location = new System.Drawing.Point(16, 21);
            this.rdType_Replace.Name = "rdType_Replace";
            this.rdType_Replace.Size = new System.Drawing.Size(47, 16);
            this.rdType_Replace.TabIndex = 0;
            this.rdType_Replace.TabStop = true;
            this.rdType_Replace.Text = "置换";
            this.rdType_Replace.UseVisualStyleBackColor = true;
            this.rdType_Replace.CheckedChanged += new System.EventHandler(this.rdType_Replace_CheckedChanged);
            // 
            // lblExplain
            // 
            this.lblExplain.Location = new System.Drawing.Point(13, 36);
            this.lblExplain.Name = "lblExplain";
            this.lblExplain.Size = new System.Drawing.Size(350, 72);
            this.lblExplain.TabIndex = 1;
            this.lblExplain.Text = "说明";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdObjcet_Joint);
            this.groupBox1.Controls.Add(this.rdObjcet_SoftBody);
            this.groupBox1.Controls.Add(this.rdObjcet_Body);
            this.groupBox1.Controls.Add(this.rdObjcet_Node);
            this.groupBox1.Controls.Add(this.rdObjcet_Skin);
            this.groupBox1.Controls.Add(this.rdObjcet_Material);
            this.groupBox1.Controls.Add(this.rdObjcet_Bone);
            this.groupBox1.Location = new System.Drawing.Point(7, 117);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(261, 64);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "对象";
            // 
            // rdObjcet_Joint
            // 
            this.rdObjcet_Joint.AutoSize = true;
            this.rdObjcet_Joint.Location = new System.Drawing.Point(69, 43);
            this.rdObjcet_Joint.Name = "rdObjcet_Joint";
            this.rdObjcet_Joint.Size = new System.Drawing.Size(49, 16);
            this.rdObjcet_Joint.TabIndex = 5;
            this.rdObjcet_Joint.TabStop = true;
            this.rdObjcet_Joint.Text = "Joint";
            this.rdObjcet_Joint.UseVisualStyleBackColor = true;
            this.rdObjcet_Joint.CheckedChanged += new System.EventHandler(this.rdObjcet_Joint_CheckedChanged);
            // 
            // rdObjcet_Body
            // 
            this.rdObjcet_Body.AutoSize = true;
            this.rdObjcet_Body.Location = new System.Drawing.Point(16, 43);
            this.rdObjcet_Body.Name = "rdObjcet_Body";
            this.rdObjcet_Body.Size = new System.Drawing.Size(47, 16);
            this.rdObjcet_Body.TabIndex = 4;
            this.rdObjcet_Body.TabStop = true;
            this.rdObjcet_Body.Text = "刚体";
            this.rdObjcet_Body.UseVisualStyleBackColor = true;
            this.rdObjcet_Body.CheckedChanged += new System.EventHandler(this.rdObjcet_Body_CheckedChanged);
            // 
            // rdObjcet_Node
            // 
            this.rdObjcet_Node.AutoSize = true;
            this.rdObjcet_Node.Location = new System.Drawing.Point(183, 20);
            this.rdObjcet_Node.Name = "rdObjcet_Node";
            this.rdObjcet_Node.Size = new System.Drawing.Size(59, 16);
            this.rdObjcet_Node.TabIndex = 3;
            this.rdObjcet_Node.TabStop = true;
            this.rdObjcet_Node.Text = "表示枠";
            this.rdObjcet_Node.UseVisualStyleBackColor = true;
            this.rdObjcet_Node.CheckedChanged += new System.EventHandler(this.rdObjcet_Node_CheckedChanged);
            // 
            // rdObjcet_Skin
            // 
            this.rdObjcet_Skin.AutoSize = true;
            this.rdObjcet_Skin.Location = new System.Drawing.Point(127, 20);
            this.rdObjcet_Skin.Name = "rdObjcet_Skin";
            this.rdObjcet_Skin.Size = new System.Drawing.Size(50, 16);
            this.rdObjcet_Skin.TabIndex = 2;
            this.rdObjcet_Skin.TabStop = true;
            this.rdObjcet_Skin.Text = "表情变换";
            this.rdObjcet_Skin.UseVisualStyleBackColor = true;
            this.rdObjcet_Skin.CheckedChanged += new System.EventHandler(this.rdObjcet_Skin_CheckedChanged);
            // 
            // rdObjcet_Material
            // 
            this.rdObjcet_Material.AutoSize = true;
            this.rdObjcet_Material.Location = new System.Drawing.Point(16, 20);
            this.rdObjcet_Material.Name = "rdObjcet_Material";
            this.rdObjcet_Material.Size = new System.Drawing.Size(47, 16);
            this.rdObjcet_Material.TabIndex = 0;
            this.rdObjcet_Material.TabStop = true;
            this.rdObjcet_Material.Text = "材质";
            this.rdObjcet_Material.UseVisualStyleBackColor = true;
            this.rdObjcet_Material.CheckedChanged += new System.EventHandler(this.rdObjcet_Material_CheckedChanged);
            // 
            // rdObjcet_Bone
            // 
            this.rdObjcet_Bone.AutoSize = true;
            this.rdObjcet_Bone.Location = new System.Drawing.Point(69, 20);
            this.rdObjcet_Bone.Name = "rdObjcet_Bone";
            this.rdObjcet_Bone.Size = new System.Drawing.Size(52, 16);
            this.rdObjcet_Bone.TabIndex = 1;
            this.rdObjcet_Bone.TabStop = true;
            this.rdObjcet_Bone.Text = "骨骼";
            this.rdObjcet_Bone.UseVisualStyleBackColor = true;
            this.rdObjcet_Bone.CheckedChanged += new System.EventHandler(this.rdObjcet_Bone_CheckedChanged);
            // 
            // grpType
            // 
            this.grpType.Controls.Add(this.rdType_Set);
            this.grpType.Controls.Add(this.rdType_Replace);
            this.grpType.Location = new System.Drawing.Point(7, 187);
            this.grpType.Name = "grpType";
            this.grpType.Size = new System.Drawing.Size(94, 71);
            this.grpType.TabIndex = 3;
            this.grpType.TabStop = false;
            this.grpType.Text = "变更方法";
            // 
            // grpReplace
            // 
            this.grpReplace.Controls.Add(this.rdReplace_EE);
            this.grpReplace.Controls.Add(this.rdReplace_JE);
            this.grpReplace.Controls.Add(this.rdReplace_JJ);
            this.grpReplace.Location = new System.Drawing.Point(107, 187);
            this.grpReplace.Name = "grpReplace";
            this.grpReplace.Size = new System.Drawing.Size(150, 71);
            this.grpReplace.TabIndex = 4;
            this.grpReplace.TabStop = false;
            this.grpReplace.Text = "置换対象";
            // 
            // rdReplace_EE
            // 
            this.rdReplace_EE.AutoSize = true;
            this.rdReplace_EE.Location = new System.Drawing.Point(11, 51);
            this.rdReplace_EE.Name = "rdReplace_EE";
            this.rdReplace_EE.Size = new System.Drawing.Size(129, 16);
            this.rdReplace_EE.TabIndex = 2;
            this.rdReplace_EE.TabStop = true;
            this.rdReplace_EE.Text = "英名(EN)→英名(EN)";
            this.rdReplace_EE.UseVisualStyleBackColor = true;
            this.rdReplace_EE.CheckedChanged += new System.EventHandler(this.rdReplace_EE_CheckedChanged);
            // 
            // rdReplace_JE
            // 
            this.rdReplace_JE.AutoSize = true;
            this.rdReplace_JE.Location = new System.Drawing.Point(11, 34);
            this.rdReplace_JE.Name = "rdReplace_JE";
            this.rdReplace_JE.Size = new System.Drawing.Size(128, 16);
            this.rdReplace_JE.TabIndex = 1;
            this.rdReplace_JE.TabStop = true;
            this.rdReplace_JE.Text = "和名(JP)→英名(EN)";
            this.rdReplace_JE.UseVisualStyleBackColor = true;
            this.rdReplace_JE.CheckedChanged += new System.EventHandler(this.rdReplace_JE_CheckedChanged);
            // 
            // rdReplace_JJ
            // 
            this.rdReplace_JJ.AutoSize = true;
            this.rdReplace_JJ.Location = new System.Drawing.Point(11, 15);
            this.rdReplace_JJ.Name = "rdReplace_JJ";
            this.rdReplace_JJ.Size = new System.Drawing.Size(127, 16);
            this.rdReplace_JJ.TabIndex = 0;
            this.rdReplace_JJ.TabStop = true;
            this.rdReplace_JJ.Text = "和名(JP)→和名(JP)";
            this.rdReplace_JJ.UseVisualStyleBackColor = true;
            this.rdReplace_JJ.CheckedChanged += new System.EventHandler(this.rdReplace_JJ_CheckedChanged);
            // 
            // grpSet
            // 
            this.grpSet.Controls.Add(this.rdSet_EN);
            this.grpSet.Controls.Add(this.rdSet_JP);
            this.grpSet.Location = new System.Drawing.Point(263, 187);
            this.grpSet.Name = "grpSet";
            this.grpSet.Size = new System.Drawing.Size(100, 71);
            this.grpSet.TabIndex = 5;
            this.grpSet.TabStop = false;
            this.grpSet.Text = "顺次对象";
            // 
            // rdSet_EN
            // 
            this.rdSet_EN.AutoSize = true;
            this.rdSet_EN.Location = new System.Drawing.Point(9, 44);
            this.rdSet_EN.Name = "rdSet_EN";
            this.rdSet_EN.Size = new System.Drawing.Size(70, 16);
            this.rdSet_EN.TabIndex = 1;
            this.rdSet_EN.TabStop = true;
            this.rdSet_EN.Text = "英名(EN)";
            this.rdSet_EN.UseVisualStyleBackColor = true;
            this.rdSet_EN.CheckedChanged += new System.EventHandler(this.rdSet_EN_CheckedChanged);
            // 
            // rdSet_JP
            // 
            this.rdSet_JP.AutoSize = true;
            this.rdSet_JP.Location = new System.Drawing.Point(9, 21);
            this.rdSet_JP.Name = "rdSet_JP";
            this.rdSet_JP.Size = new System.Drawing.Size(69, 16);
            this.rdSet_JP.TabIndex = 0;
            this.rdSet_JP.TabStop = true;
            this.rdSet_JP.Text = "和名(JP)";
            this.rdSet_JP.UseVisualStyleBackColor = true;
            this.rdSet_JP.CheckedChanged += new System.EventHandler(this.rdSet_JP_CheckedChanged);
            // 
            // btnCreateFromEnTable
            // 
            this.btnCreateFromEnTable.Location = new System.Drawing.Point(7, 2);
            this.btnCreateFromEnTable.Name = "btnCreateFromEnTable";
            this.btnCreateFromEnTable.Size = new System.Drawing.Size(106, 23);
            this.btnCreateFromEnTable.TabIndex = 0;
            this.btnCreateFromEnTable.Text = "从词典当中生成英名";
            this.btnCreateFromEnTable.UseVisualStyleBackColor = true;
            this.btnCreateFromEnTable.Click += new System.EventHandler(this.btnCreateFromEnTable_Click);
            // 
            // chkNameCopy
            // 
            this.chkNameCopy.AutoSize = true;
            this.chkNameCopy.Checked = true;
            this.chkNameCopy.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkNameCopy.Location = new System.Drawing.Point(7, 29);
            this.chkNameCopy.Name = "chkNameCopy";
            this.chkNameCopy.Size = new System.Drawing.Size(159, 16);
            this.chkNameCopy.TabIndex = 1;
            this.chkNameCopy.Text = "当词典当中没有的时候复制和名";
            this.chkNameCopy.UseVisualStyleBackColor = true;
            // 
            // chkNormalConvert
            // 
            this.chkNormalConvert.AutoSize = true;
            this.chkNormalConvert.Checked = true;
            this.chkNormalConvert.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkNormalConvert.Location = new System.Drawing.Point(7, 47);
            this.chkNormalConvert.Name = "chkNormalConvert";
            this.chkNormalConvert.Size = new System.Drawing.Size(105, 16);
            this.chkNormalConvert.TabIndex = 2;
            this.chkNormalConvert.Text = "使用标准变换";
            this.chkNormalConvert.UseVisualStyleBackColor = true;
            // 
            // pnlEnTable
            // 
            this.pnlEnTable.Controls.Add(this.chkNormalConvert);
            this.pnlEnTable.Controls.Add(this.chkNameCopy);
            this.pnlEnTable.Controls.Add(this.btnCreateFromEnTable);
            this.pnlEnTable.Location = new System.Drawing.Point(8, 446);
            this.pnlEnTable.Name = "pnlEnTable";
            this.pnlEnTable.Size = new System.Drawing.Size(185, 69);
            this.pnlEnTable.TabIndex = 8;
            // 
            // button1
            // 
            this.button1.Enabled = false;
            this.button1.Location = new System.Drawing.Point(285, 546);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 12;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Edit});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(372, 26);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // MenuItem_Edit
            // 
            this.MenuItem_Edit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Initialize,
            this.toolStripMenuItem1,
            this.MenuItem_GetBodyName_Bone,
            this.MenuItem_GetJointName_BodyA,
            this.MenuItem_GetJointName_BodyB});
            this.MenuItem_Edit.Name = "MenuItem_Edit";
            this.MenuItem_Edit.Size = new System.Drawing.Size(61, 22);
            this.MenuItem_Edit.Text = "编辑(&E)";
            // 
            // MenuItem_Initialize
            // 
            this.MenuItem_Initialize.Name = "MenuItem_Initialize";
            this.MenuItem_Initialize.Size = new System.Drawing.Size(239, 22);
            this.MenuItem_Initialize.Text = "返回初始状态(&I)";
            this.MenuItem_Initialize.Click += new System.EventHandler(this.MenuItem_Initialize_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(236, 6);
            // 
            // MenuItem_GetBodyName_Bone
            // 
            this.MenuItem_GetBodyName_Bone.Name = "MenuItem_GetBodyName_Bone";
            this.MenuItem_GetBodyName_Bone.Size = new System.Drawing.Size(239, 22);
            this.MenuItem_GetBodyName_Bone.Text = "从刚体 - 关联骨骼中取得(&R)";
            this.MenuItem_GetBodyName_Bone.Click += new System.EventHandler(this.MenuItem_GetBodyName_Bone_Click);
            // 
            // MenuItem_GetJointName_BodyA
            // 
            this.MenuItem_GetJointName_BodyA.Name = "MenuItem_GetJointName_BodyA";
            this.MenuItem_GetJointName_BodyA.Size = new System.Drawing.Size(239, 22);
            this.MenuItem_GetJointName_BodyA.Text = "从Joint - 刚体A中取得(&A)";
            this.MenuItem_GetJointName_BodyA.Click += new System.EventHandler(this.MenuItem_GetJointName_BodyA_Click);
            // 
            // MenuItem_GetJointName_BodyB
            // 
            this.MenuItem_GetJointName_BodyB.Name = "MenuItem_GetJointName_BodyB";
            this.MenuItem_GetJointName_BodyB.Size = new System.Drawing.Size(239, 22);
            this.MenuItem_GetJointName_BodyB.Text = "从Joint - 刚体B取得(&B)";
            this.MenuItem_GetJointName_BodyB.Click += new System.EventHandler(this.MenuItem_GetJointName_BodyB_Click);
            // 
            // rdObjcet_SoftBody
            // 
            this.rdObjcet_SoftBody.AutoSize = true;
            this.rdObjcet_SoftBody.Location = new System.Drawing.Point(127, 43);
            this.rdObjcet_SoftBody.Name = "rdObjcet_SoftBody";
            this.rdObjcet_SoftBody.Size = new System.Drawing.Size(70, 16);
            this.rdObjcet_SoftBody.TabIndex = 6;
            this.rdObjcet_SoftBody.TabStop = true;
            this.rdObjcet_SoftBody.Text = "SoftBody";
            this.rdObjcet_SoftBody.UseVisualStyleBackColor = true;
            this.rdObjcet_SoftBody.CheckedChanged += new System.EventHandler(this.rdObjcet_SoftBody_CheckedChanged);
            // 
            // NameRepairForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(372, 521);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.pnlEnTable);
            this.Controls.Add(this.grpSet);
            this.Controls.Add(this.grpReplace);
            this.Controls.Add(this.grpType);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnRepair);
            this.Controls.Add(this.btnEnumName);
            this.Controls.Add(this.txtList);
            this.Controls.Add(this.lblExplain);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NameRepairForm";
            this.ShowInTaskbar = false;
            this.Text = "名称修正";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.grpType.ResumeLayout(false);
            this.grpType.PerformLayout();
            this.grpReplace.ResumeLayout(false);
            this.grpReplace.PerformLayout();
            this.grpSet.ResumeLayout(false);
            this.grpSet.PerformLayout();
            this.pnlEnTable.ResumeLayout(false);
            this.pnlEnTable.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
            ldr.Instance.load_resources(this);

        }

        #endregion



        // 修正对象
        public enum RepairObject { Material, Bone, Morph, Node, Body, Joint, SoftBody }
        // 修正タイプ
        public enum RepairType { Replace, Set }
        // 置换对象
        public enum ReplaceType { JJ, JE, EE }
        // 顺次对象
        public enum SetType { JP, EN }

        // 修正对象
        private RepairObject m_repairObjcet;
        // 修正タイプ
        private RepairType m_repairType;
        // 置换对象
        private ReplaceType m_replaceType;
        // 顺次对象
        private SetType m_setType;
        // 事件的无视
        private bool m_eventSkip = false;

        // PMX表本体
        private PmxS m_pmx;
        // 生成时的PMX
        private PmxS m_initPmx;

        // 显示更新对象
        private bool m_updateFlag;
        // 显示更新
        public bool UpdateFlag { get { return m_updateFlag; } }


        /// <summary>
        /// constructor
        /// </summary>
        public NameRepairForm()
        {
            // Has to come first: the controls and their handlers exist only after this call.
            InitializeComponent();

            // 选择项目设定
            rdObjcet_Bone.Checked = true;
            // Like the assignment just above, each of these raises its CheckedChanged handler,
            // which stores the mode and calls SetCurrentState. Until the first one runs, the
            // fields hold their enum defaults (Material, Replace, JJ, JP). When the constructor
            // finishes, the label describes Bone with the JJ replace layout.
            rdType_Replace.Checked = true;
            rdReplace_JJ.Checked = true;
            // grpSet stays disabled while Replace is active. Presetting JP here means that
            // switching to Set already shows a selection that agrees with m_setType.
            rdSet_JP.Checked = true;
        }


        /// <summary>
        /// PMX对象设定
        /// </summary>
        /// <param name="pmx">PMX表对象</param>
        public void SetPMX(PmxS pmx)
        {
            // The caller's own object is kept, not a copy. NameRepair and
            // MenuItem_Initialize_Click change this instance, so the caller sees every edit.
            m_pmx = pmx;
            // Snapshot that MenuItem_Initialize_Click passes to FromPmxS to put the live model
            // back. It is rebuilt on every SetPMX call, so a restore returns to the state at the
            // most recent call.
            m_initPmx = new PmxS(pmx);
            // A newly set model counts as unchanged until a repair succeeds.
            m_updateFlag = false;
        }

        /// <summary>
        /// 根据当前状态、设定控件的状态
        /// </summary>
        private void SetCurrentState()
        {
            // Every optional control is first disabled, then only what the current mode needs is
            // enabled again. The result therefore depends only on the mode fields, not on earlier
            // calls.
            pnlEnTable.Enabled = false;
            grpReplace.Enabled = false;
            grpSet.Enabled = false;

            MenuItem_GetBodyName_Bone.Enabled = false;
            MenuItem_GetJointName_BodyA.Enabled = false;
            MenuItem_GetJointName_BodyB.Enabled = false;

            // The name-from-link menu items apply only to bodies (their linked bone) and to joints
            // (their bodies A and B).
            if (m_repairObjcet == RepairObject.Body)
            {
                MenuItem_GetBodyName_Bone.Enabled = true;
            }
            else if (m_repairObjcet == RepairObject.Joint)
            {
                MenuItem_GetJointName_BodyA.Enabled = true;
                MenuItem_GetJointName_BodyB.Enabled = true;
            }

            // Worked cases: Replace with JE enables grpReplace and the dictionary panel; Replace
            // with JJ or EE enables grpReplace alone; Set with EN enables grpSet and the panel;
            // Set with JP enables grpSet alone.
            if (m_repairType == RepairType.Replace)
            {
                grpReplace.Enabled = true;
                if (m_replaceType == ReplaceType.JE) pnlEnTable.Enabled = true;
            }
            else if (m_repairType == RepairType.Set)
            {
                grpSet.Enabled = true;
                if (m_setType == SetType.EN) pnlEnTable.Enabled = true;
            }
            // Refreshes the label so that its object name and line layout match the new mode.
            SetExplainText();
        }

        /// <summary>
        /// 说明栏目文字列设定
        /// </summary>
        private void SetExplainText()
        {
            // The label text is a header naming the target type, a blank line, and then a sample
            // of the line format for the current mode.
            StringBuilder sb = new StringBuilder();

            string objcet = "";
            // These display names mirror the radio-button texts, so the header reads the same as
            // the selected option.
            switch (m_repairObjcet)
            {
                case RepairObject.Material: objcet = "材质"; break;
                case RepairObject.Bone: objcet = "骨骼"; break;
                case RepairObject.Morph: objcet = "表情变换"; break;
                case RepairObject.Node: objcet = "表示枠"; break;
                case RepairObject.Body: objcet = "刚体"; break;
                case RepairObject.Joint: objcet = "Joint"; break;
                case RepairObject.SoftBody: objcet = "SoftBody"; break;
            }
            sb.AppendLine("○说明 | 修正対象 : " + objcet);

            string txt = "";
            switch (m_repairType)
            {
                case RepairType.Replace:
                    // JE shows Japanese/English pairs. JJ and EE share the generic before/after
                    // sample, which states that the first of several lines with the same key wins,
                    // as GetReplacedNames enforces.
                    if (m_replaceType == ReplaceType.JE)
                    {
                        txt = "■改变成对应的英名..." + Environment.NewLine +
                        "[和名0], [英名0]   ※没有文字的情况下除外" + Environment.NewLine +
                        "[和名1], [英名1]" + Environment.NewLine +
                        "...";
                    }
                    else
                    {
                        txt = "■以指定的形式来替换...(同名的情况下、优先先行指定的)" + Environment.NewLine +
                        "[修正前0], [修正後0]   ※没有文字的情况下除外" + Environment.NewLine +
                        "[修正前1], [修正後1]" + Environment.NewLine +
                        "...";
                    }
                    break;
                // Set mode shows one name per line, each applying to the object at the same
                // position.
                case RepairType.Set:
                    txt = "■一起变更..." + Environment.NewLine +
                    "[対象0]   ※没有文字的情况下除外" + Environment.NewLine +
                    "[対象1]" + Environment.NewLine +
                    "...";
                    break;
            }
            sb.AppendLine("");
            sb.AppendLine(txt);


            lblExplain.Text = sb.ToString();
        }

        /// <summary>
        /// Radio Button : Material
        /// </summary>
        private void rdObjcet_Material_CheckedChanged(object sender, EventArgs e)
        {
            // When m_eventSkip is true, every radio handler returns at once and leaves the mode
            // fields and controls untouched.
            if (m_eventSkip) return;
            // Any exception from SetCurrentState is caught and discarded here, as in every radio
            // handler.
            try
            {
                // The handler also runs when this button is cleared, and it does not read Checked.
                // The field still ends at the new choice, because WinForms clears the sibling
                // (raising its event) before it raises the event of the newly checked button.
                m_repairObjcet = RepairObject.Material;
                SetCurrentState();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Radio Button : Bone
        /// </summary>
        private void rdObjcet_Bone_CheckedChanged(object sender, EventArgs e)
        {
            if (m_eventSkip) return;
            try
            {
                // Bone, the constructor's default, reads and writes BoneList in the listing and
                // repair steps.
                m_repairObjcet = RepairObject.Bone;
                SetCurrentState();
            }
            catch (Exception) { }
        }
        
        /// <summary>
        /// Radio Button : Skin
        /// </summary>
        private void rdObjcet_Skin_CheckedChanged(object sender, EventArgs e)
        {
            if (m_eventSkip) return;
            try
            {
                // The Skin radio maps to RepairObject.Morph, so listing and repair use MorphList.
                m_repairObjcet = RepairObject.Morph;
                SetCurrentState();
            }
            catch (Exception) { }
        }


        /// <summary>
        /// Radio Button : Node
        /// </summary>
        private void rdObjcet_Node_CheckedChanged(object sender, EventArgs e)
        {
            if (m_eventSkip) return;
            try
            {
                // Node targets NodeList; NameRepair later skips the system frames in it.
                m_repairObjcet = RepairObject.Node;
                SetCurrentState();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Radio Button : Body
        /// </summary>
        private void rdObjcet_Body_CheckedChanged(object sender, EventArgs e)
        {
            if (m_eventSkip) return;
            try
            {
                m_repairObjcet = RepairObject.Body;
                // Choosing Body also enables the linked-bone menu item through SetCurrentState.
                SetCurrentState();
            }
            catch (Exception) { }
        }


        /// <summary>
        /// Radio Button : Joint
        /// </summary>
        private void rdObjcet_Joint_CheckedChanged(object sender, EventArgs e)
        {
            if (m_eventSkip) return;
            try
            {
                // Choosing Joint enables both linked-body menu items.
                m_repairObjcet = RepairObject.Joint;
                SetCurrentState();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Radio Button : SoftBody
        /// </summary>
        private void rdObjcet_SoftBody_CheckedChanged(object sender, EventArgs e)
        {
            if (m_eventSkip) return;
            try
            {
                // SoftBody targets SoftBodyList; no menu item applies to it.
                m_repairObjcet = RepairObject.SoftBody;
                SetCurrentState();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Radio Button : Replace
        /// </summary>
        private void rdType_Replace_CheckedChanged(object sender, EventArgs e)
        {
            if (m_eventSkip) return;
            try
            {
                // Replace enables grpReplace and disables grpSet. m_setType is kept for when Set
                // is chosen again.
                m_repairType = RepairType.Replace;
                SetCurrentState();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Radio Button : Set
        /// </summary>
        private void rdType_Set_CheckedChanged(object sender, EventArgs e)
        {
            if (m_eventSkip) return;
            try
            {
                // Set enables grpSet and disables grpReplace; m_replaceType is kept.
                m_repairType = RepairType.Set;
                SetCurrentState();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Radio Button : JJ
        /// </summary>
        private void rdReplace_JJ_CheckedChanged(object sender, EventArgs e)
        {
            if (m_eventSkip) return;
            try
            {
                // JJ keeps the dictionary panel disabled, since no English name is written.
                m_replaceType = ReplaceType.JJ;
                SetCurrentState();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Radio Button : JE
        /// </summary>
        private void rdReplace_JE_CheckedChanged(object sender, EventArgs e)
        {
            if (m_eventSkip) return;
            try
            {
                // JE is the only replace direction that enables the dictionary panel.
                m_replaceType = ReplaceType.JE;
                SetCurrentState();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Radio Button : EE
        /// </summary>
        private void rdReplace_EE_CheckedChanged(object sender, EventArgs e)
        {
            if (m_eventSkip) return;
            try
            {
                // EE matches and writes English names; the dictionary panel stays off because it
                // produces Japanese/English pairs.
                m_replaceType = ReplaceType.EE;
                SetCurrentState();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Radio Button : JP
        /// </summary>
        private void rdSet_JP_CheckedChanged(object sender, EventArgs e)
        {
            if (m_eventSkip) return;
            try
            {
                // Setting Japanese names leaves the dictionary panel disabled.
                m_setType = SetType.JP;
                SetCurrentState();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Radio Button : EN
        /// </summary>
        private void rdSet_EN_CheckedChanged(object sender, EventArgs e)
        {
            if (m_eventSkip) return;
            try
            {
                // Setting English names enables the dictionary panel, whose Set output is one
                // English name per line.
                m_setType = SetType.EN;
                SetCurrentState();
            }
            catch (Exception) { }
        }



        /// <summary>
        /// 按钮 : 名称列举
        /// </summary>
        private void btnEnumName_Click(object sender, EventArgs e)
        {
            try
            {
                // lang1 is the left, or key, column and lang2 the right, or value, column. Both
                // start as JP.
                SetType lang1 = SetType.JP;
                SetType lang2 = SetType.JP;
                if (m_repairType == RepairType.Replace)
                {
                    // The left column uses the same language that btnRepair_Click matches against
                    // for this direction. A listing can therefore be edited in its right column
                    // and applied as it is. Example: for JE, the left side holds current Japanese
                    // names and the right side current English names.
                    switch (m_replaceType)
                    {
                        case ReplaceType.JJ: lang1=SetType.JP; lang2 = SetType.JP; break;
                        case ReplaceType.JE: lang1=SetType.JP; lang2 = SetType.EN; break;
                        case ReplaceType.EE: lang1=SetType.EN; lang2 = SetType.EN; break;
                    }
                }
                else if (m_repairType == RepairType.Set)
                {
                    // Set mode lists a single column in the chosen target language; lang2 stays JP
                    // and names2 is not printed.
                    lang1 = m_setType;
                }

                // Both arrays come from the same object list, so they have equal length and are
                // aligned by index, which lets names2[i] be read below.
                string[] names1 = EnumObjectNames(m_repairObjcet, lang1);
                string[] names2 = EnumObjectNames(m_repairObjcet, lang2);

                StringBuilder sb = new StringBuilder();
                int count = names1.Length;
                if (m_repairType == RepairType.Replace)
                {
                    for (int i = 0; i < count; i++)
                    {
                        // Each Replace line quotes both names: a bone named a with English name b
                        // gives "a", "b" including the quotes. btnCreateFromEnTable writes its
                        // pairs without quotes, and both forms are read back through
                        // PmxTextConvert.SplitCSV.
                        sb.AppendLine("\"" + names1[i] + "\", \"" + names2[i] + "\"");
                    }
                }
                else
                {
                    for (int i = 0; i < count; i++)
                    {
                        // Set lines are bare names, one per object in list order, so line i later
                        // renames object i.
                        sb.AppendLine(names1[i]);
                    }
                }

                // Replaces the whole content of the text box, discarding any edits.
                txtList.Text = sb.ToString();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 对象名称一览取得
        /// </summary>
        private string[] EnumObjectNames(RepairObject obj, SetType lang)
        {
            // Collects names in list order, so entry i belongs to object i. Set mode,
            // GetReplacedNames and NameRepair all rely on this index alignment.
            List<string> nameList = new List<string>();
            int count = 0;
            // lang selects Name (JP) or NameE (EN). An empty object list gives an empty array, and
            // a SetType outside both branches does the same.
            if (lang == SetType.JP)
            {
                switch (obj)
                {
                    case RepairObject.Material:
                        count = m_pmx.MaterialList.Count;
                        for (int i = 0; i < count; i++)
                        {
                            nameList.Add(m_pmx.MaterialList[i].Name);
                        }
                        break;

                    case RepairObject.Bone:
                        count = m_pmx.BoneList.Count;
                        for (int i = 0; i < count; i++)
                        {
                            nameList.Add(m_pmx.BoneList[i].Name);
                        }
                        break;

                    case RepairObject.Morph:
                        count = m_pmx.MorphList.Count;
                        for (int i = 0; i < count; i++)
                        {
                            nameList.Add(m_pmx.MorphList[i].Name);
                        }
                        break;

                    case RepairObject.Node:
                        count = m_pmx.NodeList.Count;
                        for (int i = 0; i < count; i++)
                        {
                            nameList.Add(m_pmx.NodeList[i].Name);
                        }
                        break;

                    case RepairObject.Body:
                        count = m_pmx.BodyList.Count;
                        for (int i = 0; i < count; i++)
                        {
                            nameList.Add(m_pmx.BodyList[i].Name);
                        }
                        break;

                    case RepairObject.Joint:
                        count = m_pmx.JointList.Count;
                        for (int i = 0; i < count; i++)
                        {
                            nameList.Add(m_pmx.JointList[i].Name);
                        }
                        break;

                    case RepairObject.SoftBody:
                        count = m_pmx.SoftBodyList.Count;
                        for (int i = 0; i < count; i++)
                        {
                            nameList.Add(m_pmx.SoftBodyList[i].Name);
                        }
                        break;
                }
            }
            else if (lang == SetType.EN)
            {
                // Same walk as the Japanese branch, but reading NameE.
                switch (obj)
                {
                    case RepairObject.Material:
                        count = m_pmx.MaterialList.Count;
                        for (int i = 0; i < count; i++)
                        {
                            nameList.Add(m_pmx.MaterialList[i].NameE);
                        }
                        break;

                    case RepairObject.Bone:
                        count = m_pmx.BoneList.Count;
                        for (int i = 0; i < count; i++)
                        {
                            nameList.Add(m_pmx.BoneList[i].NameE);
                        }
                        break;

                    case RepairObject.Morph:
                        count = m_pmx.MorphList.Count;
                        for (int i = 0; i < count; i++)
                        {
                            nameList.Add(m_pmx.MorphList[i].NameE);
                        }
                        break;

                    case RepairObject.Node:
                        count = m_pmx.NodeList.Count;
                        for (int i = 0; i < count; i++)
                        {
                            nameList.Add(m_pmx.NodeList[i].NameE);
                        }
                        break;

                    case RepairObject.Body:
                        count = m_pmx.BodyList.Count;
                        for (int i = 0; i < count; i++)
                        {
                            nameList.Add(m_pmx.BodyList[i].NameE);
                        }
                        break;

                    case RepairObject.Joint:
                        count = m_pmx.JointList.Count;
                        for (int i = 0; i < count; i++)
                        {
                            nameList.Add(m_pmx.JointList[i].NameE);
                        }
                        break;

                    case RepairObject.SoftBody:
                        count = m_pmx.SoftBodyList.Count;
                        for (int i = 0; i < count; i++)
                        {
                            nameList.Add(m_pmx.SoftBodyList[i].NameE);
                        }
                        break;
                }
            }
            // The array length equals the object count, which later loops use as their bound.
            return nameList.ToArray();
        }


        /// <summary>
        /// 英名变换表一览
        /// </summary>
        private void btnCreateFromEnTable_Click(object sender, EventArgs e)
        {
            try
            {
                // Default dictionary path. Normal-convert mode uses it directly; otherwise it is
                // the dialog's starting file.
                string currentFile = CommonDataPath.EnTableFilePath;

                // chkNormalConvert chooses the source. Unchecked asks for a file; checked asks for
                // confirmation and uses the default path.
                if (!chkNormalConvert.Checked)
                {
                    // 选择变换表文件
                    using (OpenFileDialog dialog = new OpenFileDialog())
                    {
                        dialog.FileName = currentFile;
                        dialog.AddExtension = true;
                        dialog.Filter = "txt文件 (*.txt)|*.txt|所有文件 (*.*)|*.*";

                        // Cancelling the dialog returns before anything is read, leaving txtList
                        // as it was.
                        if (dialog.ShowDialog(this) == DialogResult.OK)
                            currentFile = dialog.FileName;
                        else
                            return;

                    }
                }
                else
                {
                    // 从和名来自动设定英名
                    string msg = "从和名当中自动设定英名. 可以吗？";
                    // Answering anything but Yes leaves txtList as it was.
                    if ( MessageBox.Show(msg, "确认",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
                }


                // 取得里面的词典
                Dictionary<string, string> convertTable = GetEnConvertTable(currentFile);
                // null means the file does not exist. A file that exists but cannot be read throws
                // instead, and the outer catch discards that exception without a message.
                if (convertTable == null)
                {
                    MessageBox.Show("取得变换词典失败了.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // The checkbox is read once, so the whole list uses one fallback rule.
                bool chk = chkNameCopy.Checked;

                // Lookups always use Japanese names, whatever the Replace or Set sub-mode.
                string[] jpNames = EnumObjectNames(m_repairObjcet, SetType.JP);
                int count = jpNames.Length;
                string[] enNames = new string[count];
                for (int i = 0; i < count; i++)
                {
                    string jpname = jpNames[i];
                    string enname = "";
                    // Exact key match against the trimmed dictionary keys. Example: with table {a:
                    // head} and names [a, b], the result is [head, b] when name copy is checked,
                    // or [head, ""] when it is not.
                    if( convertTable.ContainsKey(jpname))
                    {
                        enname = convertTable[jpname];
                    }
                    else if (chk)
                    {
                        enname = jpname;
                    }

                    enNames[i] = enname;
                }


                // Replace output uses the JE layout, pairing Japanese with English; Set output
                // uses the EN layout, listing English names only.
                StringBuilder sb = new StringBuilder();
                if (m_repairType == RepairType.Replace)
                {
                    for (int i = 0; i < count; i++)
                    {
                        // A pair with no English name becomes "b, ". GetReplacedNames drops it
                        // because its value is empty, so that object keeps its English name.
                        sb.AppendLine(jpNames[i] + ", " + enNames[i]);
                    }
                }
                else if (m_repairType == RepairType.Set)
                {
                    for (int i = 0; i < count; i++)
                    {
                        // An empty entry becomes a blank line, which NameRepair skips, keeping
                        // that object's current English name.
                        sb.AppendLine(enNames[i]);
                    }
                }

                txtList.Text = sb.ToString();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 英名变换表读入
        /// </summary>
        private Dictionary<string, string> GetEnConvertTable(string path)
        {
            // 文件存在确认
            if (!File.Exists(path)) return null;
            // Maps trimmed Japanese names to trimmed English names.
            Dictionary<string, string> table = new Dictionary<string, string>();

            // Read as Shift_JIS, so Japanese keys match model names only if the file uses that
            // encoding.
            string[] lines = File.ReadAllLines(path, Encoding.GetEncoding("shift_jis"));
            int count = lines.Length;
            for (int i = 0; i < count; i++)
            {
                // Empty lines and lines whose very first character is ';' are ignored. A ';' after
                // leading spaces does not make the line a comment.
                string line = lines[i];
                // 空行跳过
                if (line.Length > 0 && line[0] != ';')
                {
                    string[] words = line.Split(',');
                    // Only lines with exactly one comma are used: "a, head" gives a -> head, while
                    // "a,b,c" or a line with no comma is skipped.
                    if (words.Length == 2)
                    {
                        string jpname = words[0].Trim();
                        string enname = words[1].Trim();
                        // The first entry for a key wins. Later duplicates are ignored instead of
                        // making Add throw.
                        if (!table.ContainsKey(jpname))
                        {
                            table.Add(jpname, enname);
                        }
                    }
                }
            }

            // A file with no usable lines gives an empty table, not null, so every name then falls
            // back to the copy rule.
            return table;
        }



        /// <summary>
        /// 名称修正按钮
        /// </summary>
        private void btnRepair_Click(object sender, EventArgs e)
        {
            try
            {
                string msg = "修正现在的设定. 可以吗？";
                // Nothing is changed unless the user answers Yes.
                if (MessageBox.Show(msg, "确认",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

                // lang1 is the name GetReplacedNames matches against; lang2 is the name NameRepair
                // overwrites.
                SetType lang1 = SetType.JP;
                SetType lang2 = SetType.JP;
                if (m_repairType == RepairType.Replace)
                {
                    switch (m_replaceType)
                    {
                        case ReplaceType.JJ: lang1=SetType.JP; lang2 = SetType.JP; break;
                        case ReplaceType.JE: lang1=SetType.JP; lang2 = SetType.EN; break;
                        case ReplaceType.EE: lang1 = SetType.EN; lang2 = SetType.EN; break;
                    }
                }
                else if (m_repairType == RepairType.Set)
                {
                    // In Set mode both equal the chosen target. lang1 then has no effect, because
                    // Set passes the lines through as they are.
                    switch (m_setType)
                    {
                        case SetType.JP: lang1 = SetType.JP; lang2 = SetType.JP; break;
                        case SetType.EN: lang1 = SetType.EN; lang2 = SetType.EN; break;
                    }
                }

                // Returns one entry per object in Replace mode, or one per text line in Set mode.
                // An empty entry means leave that object alone.
                string[] repNames = GetReplacedNames(m_pmx, m_repairObjcet, m_repairType, lang1, txtList.Lines);

                // Writes into m_pmx directly, the same object the caller passed to SetPMX.
                NameRepair(m_pmx, m_repairObjcet, lang2, repNames);
                // Set even when no name actually changed, for example when no line matched any
                // object.
                m_updateFlag = true;
                MessageBox.Show("修正完毕了.", "结果", MessageBoxButtons.OK);
            }
            catch (Exception)
            {
                // Any exception reports failure and leaves UpdateFlag unchanged. Names NameRepair
                // had already written before the exception stay written.
                MessageBox.Show("变换失败了.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// 置换后的名称一览取得
        /// </summary>
        private string[] GetReplacedNames(PmxS pmx, RepairObject obj, RepairType type, SetType lang, string[] lines)
        {
            List<string> repList = new List<string>();
            int count = 0;

            if (type == RepairType.Replace)
            {
                // Maps old name to new name, built from the text lines.
                Dictionary<string, string> replaceTable = new Dictionary<string, string>();
                count = lines.Length;
                for (int i = 0; i < count; i++)
                {
                    // Blank lines are skipped; other lines must split into exactly two fields.
                    if (!string.IsNullOrEmpty(lines[i]))
                    {
                        string[] prename = PmxTextConvert.SplitCSV(lines[i]);
                        if (prename.Length == 2)
                        {
                            string key = prename[0].Trim();
                            string value = prename[1].Trim();

                            // Pairs with an empty side are dropped, and the first mapping for a
                            // key wins. Example: the lines "a, x", "a, y" and "b, " give {a: x}.
                            if (key != "" && value != "" && !replaceTable.ContainsKey(key))
                            {
                                replaceTable.Add(key, value);
                            }
                        }
                    }
                }

                // Each object's current name in lang is looked up. Unmatched objects get "", so
                // the result has exactly one entry per object in list order. Example: bones [a, c]
                // with {a: x} give [x, ""].
                switch (obj)
                {
                    case RepairObject.Material:
                        count = pmx.MaterialList.Count;
                        for (int i = 0; i < count; i++)
                        {
                            string name = "";
                            if (lang == SetType.JP)
                                name = pmx.MaterialList[i].Name;
                            else if (lang == SetType.EN)
                                name = pmx.MaterialList[i].NameE;

                            // Every case uses this same lookup, differing only in which list and
                            // name field it reads.
                            if (replaceTable.ContainsKey(name))
                                repList.Add(replaceTable[name]);
                            else
                                repList.Add("");
                        }
                        break;

                    case RepairObject.Bone:
                        count = pmx.BoneList.Count;
                        for (int i = 0; i < count; i++)
                        {
                            string name = "";
                            if (lang == SetType.JP)
                                name = pmx.BoneList[i].Name;
                            else if (lang == SetType.EN)
                                name = pmx.BoneList[i].NameE;

                            if (replaceTable.ContainsKey(name))
                                repList.Add(replaceTable[name]);
                            else
                                repList.Add("");
                        }
                        break;

                    case RepairObject.Morph:
                        count = pmx.MorphList.Count;
                        for (int i = 0; i < count; i++)
                        {
                            string name = "";
                            if (lang == SetType.JP)
                                name = pmx.MorphList[i].Name;
                            else if (lang == SetType.EN)
                                name = pmx.MorphList[i].NameE;

                            if (replaceTable.ContainsKey(name))
                                repList.Add(replaceTable[name]);
                            else
                                repList.Add("");
                        }
                        break;

                    case RepairObject.Node:
                        count = pmx.NodeList.Count;
                        for (int i = 0; i < count; i++)
                        {
                            string name = "";
                            if (lang == SetType.JP)
                                name = pmx.NodeList[i].Name;
                            else if (lang == SetType.EN)
                                name = pmx.NodeList[i].NameE;

                            if (replaceTable.ContainsKey(name))
                                repList.Add(replaceTable[name]);
                            else
                                repList.Add("");
                        }
                        break;

                    case RepairObject.Body:
                        count = pmx.BodyList.Count;
                        for (int i = 0; i < count; i++)
                        {
                            string name = "";
                            if (lang == SetType.JP)
                                name = pmx.BodyList[i].Name;
                            else if (lang == SetType.EN)
                                name = pmx.BodyList[i].NameE;

                            if (replaceTable.ContainsKey(name))
                                repList.Add(replaceTable[name]);
                            else
                                repList.Add("");
                        }
                        break;

                    case RepairObject.Joint:
                        count = pmx.JointList.Count;
                        for (int i = 0; i < count; i++)
                        {
                            string name = "";
                            if (lang == SetType.JP)
                                name = pmx.JointList[i].Name;
                            else if (lang == SetType.EN)
                                name = pmx.JointList[i].NameE;

                            if (replaceTable.ContainsKey(name))
                                repList.Add(replaceTable[name]);
                            else
                                repList.Add("");
                        }
                        break;

                    case RepairObject.SoftBody:
                        count = pmx.SoftBodyList.Count;
                        for (int i = 0; i < count; i++)
                        {
                            string name = "";
                            if (lang == SetType.JP)
                                name = pmx.SoftBodyList[i].Name;
                            else if (lang == SetType.EN)
                                name = pmx.SoftBodyList[i].NameE;

                            if (replaceTable.ContainsKey(name))
                                repList.Add(replaceTable[name]);
                            else
                                repList.Add("");
                        }
                        break;
                }
            }
            else if (type == RepairType.Set)
            {
                // Set mode passes the lines through untrimmed and unvalidated: line i names object
                // i. Only a completely empty line is skipped later, and a line of spaces becomes a
                // name made of spaces.
                repList.AddRange(lines);
            }

            // Its length may differ from the object count in Set mode; NameRepair bounds its loops
            // accordingly.
            return repList.ToArray();
        }

        /// <summary>
        /// 名称修正执行
        /// </summary>
        private void NameRepair(PmxS pmx, RepairObject obj, SetType lang, string[] names)
        {
            // Only the first min(names, objects) entries are applied. With 3 names and 5 bones,
            // bones 3 and 4 keep their names; names beyond the object count are ignored.
            int count = names.Length;

            switch (obj)
            {
                case RepairObject.Material:
                    count = Math.Min(count, pmx.MaterialList.Count);
                    // lang selects Name or NameE. Entries equal to "" are skipped, so this step
                    // never clears a name.
                    if (lang == SetType.JP)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            if (names[i] == "") continue;
                            pmx.MaterialList[i].Name = names[i];
                        }
                    }
                    else if (lang == SetType.EN)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            if (names[i] == "") continue;
                            pmx.MaterialList[i].NameE = names[i];
                        }
                    }
                    break;

                case RepairObject.Bone:
                    // Bones follow the same rule: the index pairs line and bone, and empty entries
                    // keep the current name.
                    count = Math.Min(count, pmx.BoneList.Count);
                    if (lang == SetType.JP)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            if (names[i] == "") continue;
                            pmx.BoneList[i].Name = names[i];
                        }
                    }
                    else if (lang == SetType.EN)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            if (names[i] == "") continue;
                            pmx.BoneList[i].NameE = names[i];
                        }
                    }
                    break;

                case RepairObject.Morph:
                    // Morphs follow the same index pairing and empty-skip rule.
                    count = Math.Min(count, pmx.MorphList.Count);
                    if (lang == SetType.JP)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            if (names[i] == "") continue;
                            pmx.MorphList[i].Name = names[i];
                        }
                    }
                    else if (lang == SetType.EN)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            if (names[i] == "") continue;
                            pmx.MorphList[i].NameE = names[i];
                        }
                    }
                    break;

                case RepairObject.Node:
                    count = Math.Min(count, pmx.NodeList.Count);
                    // System frames keep their names even when an entry is given for them, yet
                    // each one still uses up its index in names.
                    if (lang == SetType.JP)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            if (names[i] == "") continue;
                            // 系统枠跳过
                            if (pmx.NodeList[i].SystemNode) continue;

                            pmx.NodeList[i].Name = names[i];
                        }
                    }
                    else if (lang == SetType.EN)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            if (names[i] == "") continue;

                            // 系统枠跳过
                            if (pmx.NodeList[i].SystemNode) continue;

                            pmx.NodeList[i].NameE = names[i];
                        }
                    }
                    break;

                case RepairObject.Body:
                    // Bodies follow the same index pairing and empty-skip rule.
                    count = Math.Min(count, pmx.BodyList.Count);
                    if (lang == SetType.JP)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            if (names[i] == "") continue;

                            pmx.BodyList[i].Name = names[i];
                        }
                    }
                    else if (lang == SetType.EN)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            if (names[i] == "") continue;
                            pmx.BodyList[i].NameE = names[i];
                        }
                    }
                    break;

                case RepairObject.Joint:
                    // Joints follow the same index pairing and empty-skip rule.
                    count = Math.Min(count, pmx.JointList.Count);
                    if (lang == SetType.JP)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            if (names[i] == "") continue;
                            pmx.JointList[i].Name = names[i];
                        }
                    }
                    else if (lang == SetType.EN)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            if (names[i] == "") continue;
                            pmx.JointList[i].NameE = names[i];
                        }
                    }
                    break;

                case RepairObject.SoftBody:
                    // Soft bodies follow the same index pairing and empty-skip rule.
                    count = Math.Min(count, pmx.SoftBodyList.Count);
                    if (lang == SetType.JP)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            if (names[i] == "") continue;
                            pmx.SoftBodyList[i].Name = names[i];
                        }
                    }
                    else if (lang == SetType.EN)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            if (names[i] == "") continue;
                            pmx.SoftBodyList[i].NameE = names[i];
                        }
                    }
                    break;
            }
        }


        /// <summary>
        /// 菜单：初始状态
        /// </summary>
        private void MenuItem_Initialize_Click(object sender, EventArgs e)
        {
            try
            {
                string msg = "可以将一切都恢复初始状态吗？";
                // Nothing is restored unless the user answers Yes.
                if (MessageBox.Show(msg, "确认",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;


                // Restores the live model from the snapshot taken in SetPMX, in place, so the
                // caller's reference shows the original names again.
                m_pmx.FromPmxS(m_initPmx);
                // Clears the list, since it may describe names that no longer exist.
                txtList.Text = "";
                // Back to unchanged, so the caller sees no pending update.
                m_updateFlag = false;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 菜单：从刚体 - 关联骨骼中取得
        /// </summary>
        private void MenuItem_GetBodyName_Bone_Click(object sender, EventArgs e)
        {
            try
            {
                // Lists each body's linked bone name. In Replace mode the left side is the body's
                // Japanese name, so the lines fit the JJ and JE directions and rename a body after
                // its bone.
                string[] jpNames = EnumObjectNames(RepairObject.Body, SetType.JP);
                // Reads the radio directly instead of m_repairType; each radio handler sets
                // m_repairType from these same radios.
                bool toReplace = rdType_Replace.Checked;

                StringBuilder sb = new StringBuilder();
                int count = jpNames.Length;
                for (int i = 0; i < count; i++)
                {
                    // A failing entry, such as a bone index past the end of the list, is caught
                    // and adds no line.
                    try
                    {
                        PmxBody body = m_pmx.BodyList[i];
                        string boneName = "";
                        // A negative index means no linked bone and gives an empty name. In Set
                        // mode this becomes a blank line, which NameRepair skips.
                        if (body.Bone >= 0)
                        {
                            boneName = m_pmx.BoneList[body.Bone].Name;
                        }
                        if (toReplace)
                        {
                            sb.AppendLine( jpNames[i] + ", " + boneName);
                        }
                        else
                        {
                            sb.AppendLine(boneName);
                        }
                    }
                    catch {}
                }

                txtList.Text = sb.ToString();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 菜单：从Joint - 刚体A中取得
        /// </summary>
        private void MenuItem_GetJointName_BodyA_Click(object sender, EventArgs e)
        {
            try
            {
                // Lists each joint's body A name, paired with the joint's Japanese name in Replace
                // mode, so the joints can be renamed after their first body.
                string[] jpNames = EnumObjectNames(RepairObject.Joint, SetType.JP);
                bool toReplace = rdType_Replace.Checked;

                StringBuilder sb = new StringBuilder();
                int count = jpNames.Length;
                for (int i = 0; i < count; i++)
                {
                    try
                    {
                        // A failing entry, such as a body index past the end of the list, is
                        // caught and adds no line.
                        PmxJoint joint = m_pmx.JointList[i];
                        string bodyName = "";
                        // A negative body index gives an empty name, which GetReplacedNames drops
                        // as a pair and NameRepair skips as a Set line.
                        if (joint.BodyA >= 0)
                        {
                            bodyName = m_pmx.BodyList[joint.BodyA].Name;
                        }
                        if (toReplace)
                        {
                            sb.AppendLine(jpNames[i] + ", " + bodyName);
                        }
                        else
                        {
                            sb.AppendLine(bodyName);
                        }
                    }
                    catch { }
                }

                txtList.Text = sb.ToString();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 菜单：从Joint - 刚体B中取得
        /// </summary>
        private void MenuItem_GetJointName_BodyB_Click(object sender, EventArgs e)
        {
            try
            {
                // Same listing as the body A item, but taking the name from body B.
                string[] jpNames = EnumObjectNames(RepairObject.Joint, SetType.JP);
                bool toReplace = rdType_Replace.Checked;

                StringBuilder sb = new StringBuilder();
                int count = jpNames.Length;
                for (int i = 0; i < count; i++)
                {
                    try
                    {
                        PmxJoint joint = m_pmx.JointList[i];
                        string bodyName = "";
                        // A negative index gives an empty name and leaves that joint unchanged on
                        // repair.
                        if (joint.BodyB >= 0)
                        {
                            bodyName = m_pmx.BodyList[joint.BodyB].Name;
                        }
                        if (toReplace)
                        {
                            sb.AppendLine(jpNames[i] + ", " + bodyName);
                        }
                        else
                        {
                            sb.AppendLine(bodyName);
                        }
                    }
                    catch { }
                }

                // Overwrites the whole list, like the other listing actions.
                txtList.Text = sb.ToString();
            }
            catch (Exception) { }
        }

        private void button1_Click(object sender, EventArgs e)
        {
        }
    }
}
