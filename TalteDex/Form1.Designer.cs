namespace TalteDex
{
    partial class Form1
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.btnrRun = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lbThumb_L = new System.Windows.Forms.ListBox();
            this.lbRing_L = new System.Windows.Forms.ListBox();
            this.lbIndex_L = new System.Windows.Forms.ListBox();
            this.lbPinky_L = new System.Windows.Forms.ListBox();
            this.lbMiddle_L = new System.Windows.Forms.ListBox();
            this.lbBones = new System.Windows.Forms.ListBox();
            this.label6 = new System.Windows.Forms.Label();
            this.chBoneFrame_L = new System.Windows.Forms.CheckBox();
            this.gbBoneFrame_L = new System.Windows.Forms.GroupBox();
            this.tbNewFrame_L = new System.Windows.Forms.TextBox();
            this.lblSelectedFrame_L = new System.Windows.Forms.Label();
            this.btnSelectFrame_L = new System.Windows.Forms.Button();
            this.rbFrameNew_L = new System.Windows.Forms.RadioButton();
            this.rbFrameExisted_L = new System.Windows.Forms.RadioButton();
            this.btnAddThumb_L = new System.Windows.Forms.Button();
            this.btnClrThumb_L = new System.Windows.Forms.Button();
            this.gbThumb_L = new System.Windows.Forms.GroupBox();
            this.gbIndex_L = new System.Windows.Forms.GroupBox();
            this.btnAddIndex_L = new System.Windows.Forms.Button();
            this.btnClrIndex_L = new System.Windows.Forms.Button();
            this.gbMiddle_L = new System.Windows.Forms.GroupBox();
            this.btnAddMiddle_L = new System.Windows.Forms.Button();
            this.btnClrMiddle_L = new System.Windows.Forms.Button();
            this.gbRing_L = new System.Windows.Forms.GroupBox();
            this.btnAddRing_L = new System.Windows.Forms.Button();
            this.btnClrRing_L = new System.Windows.Forms.Button();
            this.gbPinky_L = new System.Windows.Forms.GroupBox();
            this.btnAddPinky_L = new System.Windows.Forms.Button();
            this.btnClrPinky_L = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.lbVersion = new System.Windows.Forms.Label();
            this.gbThumb_R = new System.Windows.Forms.GroupBox();
            this.btnAddThumb_R = new System.Windows.Forms.Button();
            this.btnClrThumb_R = new System.Windows.Forms.Button();
            this.lbThumb_R = new System.Windows.Forms.ListBox();
            this.gbIndex_R = new System.Windows.Forms.GroupBox();
            this.btnAddIndex_R = new System.Windows.Forms.Button();
            this.btnClrIndex_R = new System.Windows.Forms.Button();
            this.lbIndex_R = new System.Windows.Forms.ListBox();
            this.gbMiddle_R = new System.Windows.Forms.GroupBox();
            this.btnAddMiddle_R = new System.Windows.Forms.Button();
            this.btnClrMiddle_R = new System.Windows.Forms.Button();
            this.lbMiddle_R = new System.Windows.Forms.ListBox();
            this.gbRing_R = new System.Windows.Forms.GroupBox();
            this.btnAddRing_R = new System.Windows.Forms.Button();
            this.btnClrRing_R = new System.Windows.Forms.Button();
            this.lbRing_R = new System.Windows.Forms.ListBox();
            this.gbPinky_R = new System.Windows.Forms.GroupBox();
            this.btnAddPinky_R = new System.Windows.Forms.Button();
            this.btnClrPinky_R = new System.Windows.Forms.Button();
            this.lbPinky_R = new System.Windows.Forms.ListBox();
            this.tbThumb = new System.Windows.Forms.TextBox();
            this.tbIndex = new System.Windows.Forms.TextBox();
            this.tbMiddle = new System.Windows.Forms.TextBox();
            this.tbRing = new System.Windows.Forms.TextBox();
            this.tbPinky = new System.Windows.Forms.TextBox();
            this.label = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lbFrame = new System.Windows.Forms.ListBox();
            this.label7 = new System.Windows.Forms.Label();
            this.rbLeft = new System.Windows.Forms.CheckBox();
            this.rbRight = new System.Windows.Forms.CheckBox();
            this.gbLeft = new System.Windows.Forms.GroupBox();
            this.btnMother_L = new System.Windows.Forms.Button();
            this.lblMother_L = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnPos_L = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.tbPos_L_z = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.tbPos_L_y = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.tbPos_L_x = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.gbRight = new System.Windows.Forms.GroupBox();
            this.btnMother_R = new System.Windows.Forms.Button();
            this.lblMother_R = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnPos_R = new System.Windows.Forms.Button();
            this.label13 = new System.Windows.Forms.Label();
            this.tbPos_R_z = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.tbPos_R_y = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.tbPos_R_x = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.chBoneFrame_R = new System.Windows.Forms.CheckBox();
            this.gbBoneFrame_R = new System.Windows.Forms.GroupBox();
            this.tbNewFrame_R = new System.Windows.Forms.TextBox();
            this.lblSelectedFrame_R = new System.Windows.Forms.Label();
            this.btnSelectFrame_R = new System.Windows.Forms.Button();
            this.rbFrameNew_R = new System.Windows.Forms.RadioButton();
            this.rbFrameExisted_R = new System.Windows.Forms.RadioButton();
            this.cbFinger1 = new System.Windows.Forms.CheckBox();
            this.tbGrabBoneName = new System.Windows.Forms.TextBox();
            this.lblNewBone = new System.Windows.Forms.Label();
            this.tbSpreadBoneName = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.gbBoneFrame_L.SuspendLayout();
            this.gbThumb_L.SuspendLayout();
            this.gbIndex_L.SuspendLayout();
            this.gbMiddle_L.SuspendLayout();
            this.gbRing_L.SuspendLayout();
            this.gbPinky_L.SuspendLayout();
            this.gbThumb_R.SuspendLayout();
            this.gbIndex_R.SuspendLayout();
            this.gbMiddle_R.SuspendLayout();
            this.gbRing_R.SuspendLayout();
            this.gbPinky_R.SuspendLayout();
            this.gbLeft.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gbRight.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.gbBoneFrame_R.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnrRun
            // 
            this.btnrRun.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnrRun.Location = new System.Drawing.Point(493, 452);
            this.btnrRun.Name = "btnrRun";
            this.btnrRun.Size = new System.Drawing.Size(77, 25);
            this.btnrRun.TabIndex = 21;
            this.btnrRun.Text = "Execute (&R)";
            this.btnrRun.UseVisualStyleBackColor = true;
            this.btnrRun.Click += new System.EventHandler(this.btnrRun_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.CausesValidation = false;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(588, 452);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(76, 25);
            this.btnCancel.TabIndex = 22;
            this.btnCancel.Text = "Cancel (&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lbThumb_L
            // 
            this.lbThumb_L.FormattingEnabled = true;
            this.lbThumb_L.Location = new System.Drawing.Point(5, 47);
            this.lbThumb_L.Name = "lbThumb_L";
            this.lbThumb_L.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbThumb_L.Size = new System.Drawing.Size(72, 56);
            this.lbThumb_L.TabIndex = 2;
            // 
            // lbRing_L
            // 
            this.lbRing_L.FormattingEnabled = true;
            this.lbRing_L.Location = new System.Drawing.Point(5, 47);
            this.lbRing_L.Name = "lbRing_L";
            this.lbRing_L.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbRing_L.Size = new System.Drawing.Size(72, 56);
            this.lbRing_L.TabIndex = 2;
            // 
            // lbIndex_L
            // 
            this.lbIndex_L.FormattingEnabled = true;
            this.lbIndex_L.Location = new System.Drawing.Point(5, 47);
            this.lbIndex_L.Name = "lbIndex_L";
            this.lbIndex_L.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbIndex_L.Size = new System.Drawing.Size(72, 56);
            this.lbIndex_L.TabIndex = 2;
            // 
            // lbPinky_L
            // 
            this.lbPinky_L.FormattingEnabled = true;
            this.lbPinky_L.Location = new System.Drawing.Point(5, 47);
            this.lbPinky_L.Name = "lbPinky_L";
            this.lbPinky_L.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbPinky_L.Size = new System.Drawing.Size(72, 56);
            this.lbPinky_L.TabIndex = 2;
            // 
            // lbMiddle_L
            // 
            this.lbMiddle_L.FormattingEnabled = true;
            this.lbMiddle_L.Location = new System.Drawing.Point(5, 47);
            this.lbMiddle_L.Name = "lbMiddle_L";
            this.lbMiddle_L.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbMiddle_L.Size = new System.Drawing.Size(72, 56);
            this.lbMiddle_L.TabIndex = 2;
            // 
            // lbBones
            // 
            this.lbBones.FormattingEnabled = true;
            this.lbBones.Location = new System.Drawing.Point(11, 26);
            this.lbBones.Name = "lbBones";
            this.lbBones.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbBones.Size = new System.Drawing.Size(106, 238);
            this.lbBones.TabIndex = 0;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 9);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(51, 13);
            this.label6.TabIndex = 2;
            this.label6.Text = "Bone List";
            // 
            // chBoneFrame_L
            // 
            this.chBoneFrame_L.AutoSize = true;
            this.chBoneFrame_L.Location = new System.Drawing.Point(23, 132);
            this.chBoneFrame_L.Name = "chBoneFrame_L";
            this.chBoneFrame_L.Size = new System.Drawing.Size(130, 17);
            this.chBoneFrame_L.TabIndex = 6;
            this.chBoneFrame_L.Text = "Add To Display Frame";
            this.chBoneFrame_L.UseVisualStyleBackColor = true;
            this.chBoneFrame_L.CheckedChanged += new System.EventHandler(this.chBoneFrame_CheckedChanged);
            // 
            // gbBoneFrame_L
            // 
            this.gbBoneFrame_L.Controls.Add(this.tbNewFrame_L);
            this.gbBoneFrame_L.Controls.Add(this.lblSelectedFrame_L);
            this.gbBoneFrame_L.Controls.Add(this.btnSelectFrame_L);
            this.gbBoneFrame_L.Controls.Add(this.rbFrameNew_L);
            this.gbBoneFrame_L.Controls.Add(this.rbFrameExisted_L);
            this.gbBoneFrame_L.Enabled = false;
            this.gbBoneFrame_L.Location = new System.Drawing.Point(6, 134);
            this.gbBoneFrame_L.Name = "gbBoneFrame_L";
            this.gbBoneFrame_L.Size = new System.Drawing.Size(320, 54);
            this.gbBoneFrame_L.TabIndex = 7;
            this.gbBoneFrame_L.TabStop = false;
            // 
            // tbNewFrame_L
            // 
            this.tbNewFrame_L.Location = new System.Drawing.Point(66, 22);
            this.tbNewFrame_L.Name = "tbNewFrame_L";
            this.tbNewFrame_L.Size = new System.Drawing.Size(66, 20);
            this.tbNewFrame_L.TabIndex = 1;
            this.tbNewFrame_L.Text = "Grip ・Diff";
            // 
            // lblSelectedFrame_L
            // 
            this.lblSelectedFrame_L.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblSelectedFrame_L.Location = new System.Drawing.Point(230, 23);
            this.lblSelectedFrame_L.Name = "lblSelectedFrame_L";
            this.lblSelectedFrame_L.Size = new System.Drawing.Size(79, 20);
            this.lblSelectedFrame_L.TabIndex = 2;
            this.lblSelectedFrame_L.Text = "Select";
            this.lblSelectedFrame_L.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnSelectFrame_L
            // 
            this.btnSelectFrame_L.Location = new System.Drawing.Point(163, 20);
            this.btnSelectFrame_L.Name = "btnSelectFrame_L";
            this.btnSelectFrame_L.Size = new System.Drawing.Size(64, 25);
            this.btnSelectFrame_L.TabIndex = 3;
            this.btnSelectFrame_L.Text = "Existing";
            this.btnSelectFrame_L.UseVisualStyleBackColor = true;
            this.btnSelectFrame_L.Click += new System.EventHandler(this.btnSelectFrame_L_Click);
            // 
            // rbFrameNew_L
            // 
            this.rbFrameNew_L.AutoSize = true;
            this.rbFrameNew_L.Location = new System.Drawing.Point(8, 23);
            this.rbFrameNew_L.Name = "rbFrameNew_L";
            this.rbFrameNew_L.Size = new System.Drawing.Size(47, 17);
            this.rbFrameNew_L.TabIndex = 0;
            this.rbFrameNew_L.TabStop = true;
            this.rbFrameNew_L.Text = "New";
            this.rbFrameNew_L.UseVisualStyleBackColor = true;
            // 
            // rbFrameExisted_L
            // 
            this.rbFrameExisted_L.AutoSize = true;
            this.rbFrameExisted_L.Location = new System.Drawing.Point(149, 25);
            this.rbFrameExisted_L.Name = "rbFrameExisted_L";
            this.rbFrameExisted_L.Size = new System.Drawing.Size(14, 13);
            this.rbFrameExisted_L.TabIndex = 2;
            this.rbFrameExisted_L.TabStop = true;
            this.rbFrameExisted_L.UseVisualStyleBackColor = true;
            // 
            // btnAddThumb_L
            // 
            this.btnAddThumb_L.Location = new System.Drawing.Point(5, 16);
            this.btnAddThumb_L.Name = "btnAddThumb_L";
            this.btnAddThumb_L.Size = new System.Drawing.Size(33, 25);
            this.btnAddThumb_L.TabIndex = 0;
            this.btnAddThumb_L.Text = "add";
            this.btnAddThumb_L.UseVisualStyleBackColor = true;
            this.btnAddThumb_L.Click += new System.EventHandler(this.btnAddThumb_L_Click);
            // 
            // btnClrThumb_L
            // 
            this.btnClrThumb_L.Location = new System.Drawing.Point(44, 16);
            this.btnClrThumb_L.Name = "btnClrThumb_L";
            this.btnClrThumb_L.Size = new System.Drawing.Size(33, 25);
            this.btnClrThumb_L.TabIndex = 1;
            this.btnClrThumb_L.Text = "rmv";
            this.btnClrThumb_L.UseVisualStyleBackColor = true;
            this.btnClrThumb_L.Click += new System.EventHandler(this.btnClrThumb_L_Click);
            // 
            // gbThumb_L
            // 
            this.gbThumb_L.Controls.Add(this.btnAddThumb_L);
            this.gbThumb_L.Controls.Add(this.btnClrThumb_L);
            this.gbThumb_L.Controls.Add(this.lbThumb_L);
            this.gbThumb_L.Location = new System.Drawing.Point(5, 17);
            this.gbThumb_L.Name = "gbThumb_L";
            this.gbThumb_L.Size = new System.Drawing.Size(84, 108);
            this.gbThumb_L.TabIndex = 0;
            this.gbThumb_L.TabStop = false;
            this.gbThumb_L.Text = "Thumb";
            this.gbThumb_L.Leave += new System.EventHandler(this.gbThumb_L_Leave);
            // 
            // gbIndex_L
            // 
            this.gbIndex_L.Controls.Add(this.btnAddIndex_L);
            this.gbIndex_L.Controls.Add(this.btnClrIndex_L);
            this.gbIndex_L.Controls.Add(this.lbIndex_L);
            this.gbIndex_L.Location = new System.Drawing.Point(89, 17);
            this.gbIndex_L.Name = "gbIndex_L";
            this.gbIndex_L.Size = new System.Drawing.Size(84, 108);
            this.gbIndex_L.TabIndex = 1;
            this.gbIndex_L.TabStop = false;
            this.gbIndex_L.Text = "Index Finger";
            this.gbIndex_L.Leave += new System.EventHandler(this.gbIndex_L_Leave);
            // 
            // btnAddIndex_L
            // 
            this.btnAddIndex_L.Location = new System.Drawing.Point(5, 16);
            this.btnAddIndex_L.Name = "btnAddIndex_L";
            this.btnAddIndex_L.Size = new System.Drawing.Size(33, 25);
            this.btnAddIndex_L.TabIndex = 0;
            this.btnAddIndex_L.Text = "add";
            this.btnAddIndex_L.UseVisualStyleBackColor = true;
            this.btnAddIndex_L.Click += new System.EventHandler(this.btnAddIndex_L_Click);
            // 
            // btnClrIndex_L
            // 
            this.btnClrIndex_L.Location = new System.Drawing.Point(44, 16);
            this.btnClrIndex_L.Name = "btnClrIndex_L";
            this.btnClrIndex_L.Size = new System.Drawing.Size(33, 25);
            this.btnClrIndex_L.TabIndex = 1;
            this.btnClrIndex_L.Text = "rmv";
            this.btnClrIndex_L.UseVisualStyleBackColor = true;
            this.btnClrIndex_L.Click += new System.EventHandler(this.btnClrIndex_L_Click);
            // 
            // gbMiddle_L
            // 
            this.gbMiddle_L.Controls.Add(this.btnAddMiddle_L);
            this.gbMiddle_L.Controls.Add(this.btnClrMiddle_L);
            this.gbMiddle_L.Controls.Add(this.lbMiddle_L);
            this.gbMiddle_L.Location = new System.Drawing.Point(173, 17);
            this.gbMiddle_L.Name = "gbMiddle_L";
            this.gbMiddle_L.Size = new System.Drawing.Size(84, 108);
            this.gbMiddle_L.TabIndex = 2;
            this.gbMiddle_L.TabStop = false;
            this.gbMiddle_L.Text = "Middle Finger";
            this.gbMiddle_L.Leave += new System.EventHandler(this.gbMiddle_L_Leave);
            // 
            // btnAddMiddle_L
            // 
            this.btnAddMiddle_L.Location = new System.Drawing.Point(5, 16);
            this.btnAddMiddle_L.Name = "btnAddMiddle_L";
            this.btnAddMiddle_L.Size = new System.Drawing.Size(33, 25);
            this.btnAddMiddle_L.TabIndex = 0;
            this.btnAddMiddle_L.Text = "add";
            this.btnAddMiddle_L.UseVisualStyleBackColor = true;
            this.btnAddMiddle_L.Click += new System.EventHandler(this.btnAddMiddle_L_Click);
            // 
            // btnClrMiddle_L
            // 
            this.btnClrMiddle_L.Location = new System.Drawing.Point(44, 16);
            this.btnClrMiddle_L.Name = "btnClrMiddle_L";
            this.btnClrMiddle_L.Size = new System.Drawing.Size(33, 25);
            this.btnClrMiddle_L.TabIndex = 1;
            this.btnClrMiddle_L.Text = "rmv";
            this.btnClrMiddle_L.UseVisualStyleBackColor = true;
            this.btnClrMiddle_L.Click += new System.EventHandler(this.btnClrMiddle_L_Click);
            // 
            // gbRing_L
            // 
            this.gbRing_L.Controls.Add(this.btnAddRing_L);
            this.gbRing_L.Controls.Add(this.btnClrRing_L);
            this.gbRing_L.Controls.Add(this.lbRing_L);
            this.gbRing_L.Location = new System.Drawing.Point(257, 17);
            this.gbRing_L.Name = "gbRing_L";
            this.gbRing_L.Size = new System.Drawing.Size(84, 108);
            this.gbRing_L.TabIndex = 3;
            this.gbRing_L.TabStop = false;
            this.gbRing_L.Text = "Ring Finger";
            this.gbRing_L.Leave += new System.EventHandler(this.gbRing_L_Leave);
            // 
            // btnAddRing_L
            // 
            this.btnAddRing_L.Location = new System.Drawing.Point(5, 16);
            this.btnAddRing_L.Name = "btnAddRing_L";
            this.btnAddRing_L.Size = new System.Drawing.Size(33, 25);
            this.btnAddRing_L.TabIndex = 0;
            this.btnAddRing_L.Text = "add";
            this.btnAddRing_L.UseVisualStyleBackColor = true;
            this.btnAddRing_L.Click += new System.EventHandler(this.btnAddRing_L_Click);
            // 
            // btnClrRing_L
            // 
            this.btnClrRing_L.Location = new System.Drawing.Point(44, 16);
            this.btnClrRing_L.Name = "btnClrRing_L";
            this.btnClrRing_L.Size = new System.Drawing.Size(33, 25);
            this.btnClrRing_L.TabIndex = 1;
            this.btnClrRing_L.Text = "rmv";
            this.btnClrRing_L.UseVisualStyleBackColor = true;
            this.btnClrRing_L.Click += new System.EventHandler(this.btnClrRing_L_Click);
            // 
            // gbPinky_L
            // 
            this.gbPinky_L.Controls.Add(this.btnAddPinky_L);
            this.gbPinky_L.Controls.Add(this.btnClrPinky_L);
            this.gbPinky_L.Controls.Add(this.lbPinky_L);
            this.gbPinky_L.Location = new System.Drawing.Point(341, 17);
            this.gbPinky_L.Name = "gbPinky_L";
            this.gbPinky_L.Size = new System.Drawing.Size(84, 108);
            this.gbPinky_L.TabIndex = 4;
            this.gbPinky_L.TabStop = false;
            this.gbPinky_L.Text = "Pinky Finger";
            this.gbPinky_L.Leave += new System.EventHandler(this.gbPinky_L_Leave);
            // 
            // btnAddPinky_L
            // 
            this.btnAddPinky_L.Location = new System.Drawing.Point(5, 16);
            this.btnAddPinky_L.Name = "btnAddPinky_L";
            this.btnAddPinky_L.Size = new System.Drawing.Size(33, 25);
            this.btnAddPinky_L.TabIndex = 0;
            this.btnAddPinky_L.Text = "add";
            this.btnAddPinky_L.UseVisualStyleBackColor = true;
            this.btnAddPinky_L.Click += new System.EventHandler(this.btnAddPinky_L_Click);
            // 
            // btnClrPinky_L
            // 
            this.btnClrPinky_L.Location = new System.Drawing.Point(44, 16);
            this.btnClrPinky_L.Name = "btnClrPinky_L";
            this.btnClrPinky_L.Size = new System.Drawing.Size(33, 25);
            this.btnClrPinky_L.TabIndex = 1;
            this.btnClrPinky_L.Text = "rmv";
            this.btnClrPinky_L.UseVisualStyleBackColor = true;
            this.btnClrPinky_L.Click += new System.EventHandler(this.btnClrPinky_L_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 454);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(110, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "www.dalviro.com";
            // 
            // lbVersion
            // 
            this.lbVersion.AutoSize = true;
            this.lbVersion.Location = new System.Drawing.Point(166, 463);
            this.lbVersion.Name = "lbVersion";
            this.lbVersion.Size = new System.Drawing.Size(41, 13);
            this.lbVersion.TabIndex = 2;
            this.lbVersion.Text = "version";
            // 
            // gbThumb_R
            // 
            this.gbThumb_R.Controls.Add(this.btnAddThumb_R);
            this.gbThumb_R.Controls.Add(this.btnClrThumb_R);
            this.gbThumb_R.Controls.Add(this.lbThumb_R);
            this.gbThumb_R.Location = new System.Drawing.Point(7, 18);
            this.gbThumb_R.Name = "gbThumb_R";
            this.gbThumb_R.Size = new System.Drawing.Size(84, 108);
            this.gbThumb_R.TabIndex = 0;
            this.gbThumb_R.TabStop = false;
            this.gbThumb_R.Text = "Thumb";
            this.gbThumb_R.Leave += new System.EventHandler(this.gbThumb_R_Leave);
            // 
            // btnAddThumb_R
            // 
            this.btnAddThumb_R.Location = new System.Drawing.Point(5, 16);
            this.btnAddThumb_R.Name = "btnAddThumb_R";
            this.btnAddThumb_R.Size = new System.Drawing.Size(33, 25);
            this.btnAddThumb_R.TabIndex = 0;
            this.btnAddThumb_R.Text = "add";
            this.btnAddThumb_R.UseVisualStyleBackColor = true;
            this.btnAddThumb_R.Click += new System.EventHandler(this.btnAddThumb_R_Click);
            // 
            // btnClrThumb_R
            // 
            this.btnClrThumb_R.Location = new System.Drawing.Point(44, 16);
            this.btnClrThumb_R.Name = "btnClrThumb_R";
            this.btnClrThumb_R.Size = new System.Drawing.Size(33, 25);
            this.btnClrThumb_R.TabIndex = 1;
            this.btnClrThumb_R.Text = "rmv";
            this.btnClrThumb_R.UseVisualStyleBackColor = true;
            this.btnClrThumb_R.Click += new System.EventHandler(this.btnClrThumb_R_Click);
            // 
            // lbThumb_R
            // 
            this.lbThumb_R.FormattingEnabled = true;
            this.lbThumb_R.Location = new System.Drawing.Point(5, 47);
            this.lbThumb_R.Name = "lbThumb_R";
            this.lbThumb_R.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbThumb_R.Size = new System.Drawing.Size(72, 56);
            this.lbThumb_R.TabIndex = 2;
            // 
            // gbIndex_R
            // 
            this.gbIndex_R.Controls.Add(this.btnAddIndex_R);
            this.gbIndex_R.Controls.Add(this.btnClrIndex_R);
            this.gbIndex_R.Controls.Add(this.lbIndex_R);
            this.gbIndex_R.Location = new System.Drawing.Point(91, 18);
            this.gbIndex_R.Name = "gbIndex_R";
            this.gbIndex_R.Size = new System.Drawing.Size(84, 108);
            this.gbIndex_R.TabIndex = 1;
            this.gbIndex_R.TabStop = false;
            this.gbIndex_R.Text = "Index Finger";
            this.gbIndex_R.Leave += new System.EventHandler(this.gbIndex_R_Leave);
            // 
            // btnAddIndex_R
            // 
            this.btnAddIndex_R.Location = new System.Drawing.Point(5, 16);
            this.btnAddIndex_R.Name = "btnAddIndex_R";
            this.btnAddIndex_R.Size = new System.Drawing.Size(33, 25);
            this.btnAddIndex_R.TabIndex = 0;
            this.btnAddIndex_R.Text = "add";
            this.btnAddIndex_R.UseVisualStyleBackColor = true;
            this.btnAddIndex_R.Click += new System.EventHandler(this.btnAddIndex_R_Click);
            // 
            // btnClrIndex_R
            // 
            this.btnClrIndex_R.Location = new System.Drawing.Point(44, 16);
            this.btnClrIndex_R.Name = "btnClrIndex_R";
            this.btnClrIndex_R.Size = new System.Drawing.Size(33, 25);
            this.btnClrIndex_R.TabIndex = 1;
            this.btnClrIndex_R.Text = "rmv";
            this.btnClrIndex_R.UseVisualStyleBackColor = true;
            this.btnClrIndex_R.Click += new System.EventHandler(this.btnClrIndex_R_Click);
            // 
            // lbIndex_R
            // 
            this.lbIndex_R.FormattingEnabled = true;
            this.lbIndex_R.Location = new System.Drawing.Point(5, 47);
            this.lbIndex_R.Name = "lbIndex_R";
            this.lbIndex_R.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbIndex_R.Size = new System.Drawing.Size(72, 56);
            this.lbIndex_R.TabIndex = 2;
            // 
            // gbMiddle_R
            // 
            this.gbMiddle_R.Controls.Add(this.btnAddMiddle_R);
            this.gbMiddle_R.Controls.Add(this.btnClrMiddle_R);
            this.gbMiddle_R.Controls.Add(this.lbMiddle_R);
            this.gbMiddle_R.Location = new System.Drawing.Point(175, 18);
            this.gbMiddle_R.Name = "gbMiddle_R";
            this.gbMiddle_R.Size = new System.Drawing.Size(84, 108);
            this.gbMiddle_R.TabIndex = 2;
            this.gbMiddle_R.TabStop = false;
            this.gbMiddle_R.Text = "Middle Finger";
            this.gbMiddle_R.Leave += new System.EventHandler(this.gbMiddle_R_Leave);
            // 
            // btnAddMiddle_R
            // 
            this.btnAddMiddle_R.Location = new System.Drawing.Point(5, 16);
            this.btnAddMiddle_R.Name = "btnAddMiddle_R";
            this.btnAddMiddle_R.Size = new System.Drawing.Size(33, 25);
            this.btnAddMiddle_R.TabIndex = 0;
            this.btnAddMiddle_R.Text = "add";
            this.btnAddMiddle_R.UseVisualStyleBackColor = true;
            this.btnAddMiddle_R.Click += new System.EventHandler(this.btnAddMiddle_R_Click);
            // 
            // btnClrMiddle_R
            // 
            this.btnClrMiddle_R.Location = new System.Drawing.Point(44, 16);
            this.btnClrMiddle_R.Name = "btnClrMiddle_R";
            this.btnClrMiddle_R.Size = new System.Drawing.Size(33, 25);
            this.btnClrMiddle_R.TabIndex = 1;
            this.btnClrMiddle_R.Text = "rmv";
            this.btnClrMiddle_R.UseVisualStyleBackColor = true;
            this.btnClrMiddle_R.Click += new System.EventHandler(this.btnClrMiddle_R_Click);
            // 
            // lbMiddle_R
            // 
            this.lbMiddle_R.FormattingEnabled = true;
            this.lbMiddle_R.Location = new System.Drawing.Point(5, 47);
            this.lbMiddle_R.Name = "lbMiddle_R";
            this.lbMiddle_R.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbMiddle_R.Size = new System.Drawing.Size(72, 56);
            this.lbMiddle_R.TabIndex = 2;
            // 
            // gbRing_R
            // 
            this.gbRing_R.Controls.Add(this.btnAddRing_R);
            this.gbRing_R.Controls.Add(this.btnClrRing_R);
            this.gbRing_R.Controls.Add(this.lbRing_R);
            this.gbRing_R.Location = new System.Drawing.Point(259, 18);
            this.gbRing_R.Name = "gbRing_R";
            this.gbRing_R.Size = new System.Drawing.Size(84, 108);
            this.gbRing_R.TabIndex = 3;
            this.gbRing_R.TabStop = false;
            this.gbRing_R.Text = "Ring Finger";
            this.gbRing_R.Leave += new System.EventHandler(this.gbRing_R_Leave);
            // 
            // btnAddRing_R
            // 
            this.btnAddRing_R.Location = new System.Drawing.Point(5, 16);
            this.btnAddRing_R.Name = "btnAddRing_R";
            this.btnAddRing_R.Size = new System.Drawing.Size(33, 25);
            this.btnAddRing_R.TabIndex = 0;
            this.btnAddRing_R.Text = "add";
            this.btnAddRing_R.UseVisualStyleBackColor = true;
            this.btnAddRing_R.Click += new System.EventHandler(this.btnAddRing_R_Click);
            // 
            // btnClrRing_R
            // 
            this.btnClrRing_R.Location = new System.Drawing.Point(44, 16);
            this.btnClrRing_R.Name = "btnClrRing_R";
            this.btnClrRing_R.Size = new System.Drawing.Size(33, 25);
            this.btnClrRing_R.TabIndex = 1;
            this.btnClrRing_R.Text = "rmv";
            this.btnClrRing_R.UseVisualStyleBackColor = true;
            this.btnClrRing_R.Click += new System.EventHandler(this.btnClrRing_R_Click);
            // 
            // lbRing_R
            // 
            this.lbRing_R.FormattingEnabled = true;
            this.lbRing_R.Location = new System.Drawing.Point(5, 47);
            this.lbRing_R.Name = "lbRing_R";
            this.lbRing_R.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbRing_R.Size = new System.Drawing.Size(72, 56);
            this.lbRing_R.TabIndex = 2;
            // 
            // gbPinky_R
            // 
            this.gbPinky_R.Controls.Add(this.btnAddPinky_R);
            this.gbPinky_R.Controls.Add(this.btnClrPinky_R);
            this.gbPinky_R.Controls.Add(this.lbPinky_R);
            this.gbPinky_R.Location = new System.Drawing.Point(343, 18);
            this.gbPinky_R.Name = "gbPinky_R";
            this.gbPinky_R.Size = new System.Drawing.Size(84, 108);
            this.gbPinky_R.TabIndex = 4;
            this.gbPinky_R.TabStop = false;
            this.gbPinky_R.Text = "Pinky Finger";
            this.gbPinky_R.Leave += new System.EventHandler(this.gbPinky_R_Leave);
            // 
            // btnAddPinky_R
            // 
            this.btnAddPinky_R.Location = new System.Drawing.Point(5, 16);
            this.btnAddPinky_R.Name = "btnAddPinky_R";
            this.btnAddPinky_R.Size = new System.Drawing.Size(33, 25);
            this.btnAddPinky_R.TabIndex = 0;
            this.btnAddPinky_R.Text = "add";
            this.btnAddPinky_R.UseVisualStyleBackColor = true;
            this.btnAddPinky_R.Click += new System.EventHandler(this.btnAddPinky_R_Click);
            // 
            // btnClrPinky_R
            // 
            this.btnClrPinky_R.Location = new System.Drawing.Point(44, 16);
            this.btnClrPinky_R.Name = "btnClrPinky_R";
            this.btnClrPinky_R.Size = new System.Drawing.Size(33, 25);
            this.btnClrPinky_R.TabIndex = 1;
            this.btnClrPinky_R.Text = "rmv";
            this.btnClrPinky_R.UseVisualStyleBackColor = true;
            this.btnClrPinky_R.Click += new System.EventHandler(this.btnClrPinky_R_Click);
            // 
            // lbPinky_R
            // 
            this.lbPinky_R.FormattingEnabled = true;
            this.lbPinky_R.Location = new System.Drawing.Point(5, 47);
            this.lbPinky_R.Name = "lbPinky_R";
            this.lbPinky_R.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbPinky_R.Size = new System.Drawing.Size(72, 56);
            this.lbPinky_R.TabIndex = 2;
            // 
            // tbThumb
            // 
            this.tbThumb.Location = new System.Drawing.Point(179, 425);
            this.tbThumb.Name = "tbThumb";
            this.tbThumb.Size = new System.Drawing.Size(35, 20);
            this.tbThumb.TabIndex = 15;
            this.tbThumb.Text = "0.51";
            this.tbThumb.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tbThumb.Validating += new System.ComponentModel.CancelEventHandler(this.tbThumb_Validating);
            // 
            // tbIndex
            // 
            this.tbIndex.Location = new System.Drawing.Point(261, 425);
            this.tbIndex.Name = "tbIndex";
            this.tbIndex.Size = new System.Drawing.Size(35, 20);
            this.tbIndex.TabIndex = 16;
            this.tbIndex.Text = "0.51";
            this.tbIndex.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tbIndex.Validating += new System.ComponentModel.CancelEventHandler(this.tbIndex_Validating);
            // 
            // tbMiddle
            // 
            this.tbMiddle.Location = new System.Drawing.Point(344, 425);
            this.tbMiddle.Name = "tbMiddle";
            this.tbMiddle.Size = new System.Drawing.Size(35, 20);
            this.tbMiddle.TabIndex = 17;
            this.tbMiddle.Text = "0.11";
            this.tbMiddle.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tbMiddle.Validating += new System.ComponentModel.CancelEventHandler(this.tbMiddle_Validating);
            // 
            // tbRing
            // 
            this.tbRing.Location = new System.Drawing.Point(428, 425);
            this.tbRing.Name = "tbRing";
            this.tbRing.Size = new System.Drawing.Size(35, 20);
            this.tbRing.TabIndex = 18;
            this.tbRing.Text = "-0.25";
            this.tbRing.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tbRing.Validating += new System.ComponentModel.CancelEventHandler(this.tbRing_Validating);
            // 
            // tbPinky
            // 
            this.tbPinky.Location = new System.Drawing.Point(512, 425);
            this.tbPinky.Name = "tbPinky";
            this.tbPinky.Size = new System.Drawing.Size(35, 20);
            this.tbPinky.TabIndex = 19;
            this.tbPinky.Text = "-0.75";
            this.tbPinky.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tbPinky.Validating += new System.ComponentModel.CancelEventHandler(this.tbPinky_Validating);
            // 
            // label
            // 
            this.label.AutoSize = true;
            this.label.Location = new System.Drawing.Point(138, 421);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(40, 26);
            this.label.TabIndex = 9;
            this.label.Text = "Thumb\r\nDiffuse";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(220, 421);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 26);
            this.label2.TabIndex = 9;
            this.label2.Text = "Index\r\nDiffuse";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(303, 418);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(40, 26);
            this.label3.TabIndex = 9;
            this.label3.Text = "Middle\r\nDiffuse";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(387, 421);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(40, 26);
            this.label4.TabIndex = 9;
            this.label4.Text = "Ring\r\nDiffuse";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(471, 421);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(40, 26);
            this.label5.TabIndex = 9;
            this.label5.Text = "Pinky\r\nDiffuse";
            // 
            // lbFrame
            // 
            this.lbFrame.FormattingEnabled = true;
            this.lbFrame.Location = new System.Drawing.Point(11, 283);
            this.lbFrame.Name = "lbFrame";
            this.lbFrame.Size = new System.Drawing.Size(106, 108);
            this.lbFrame.TabIndex = 1;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(11, 267);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(92, 13);
            this.label7.TabIndex = 2;
            this.label7.Text = "Display Frame List";
            // 
            // rbLeft
            // 
            this.rbLeft.AutoSize = true;
            this.rbLeft.Checked = true;
            this.rbLeft.CheckState = System.Windows.Forms.CheckState.Checked;
            this.rbLeft.Location = new System.Drawing.Point(140, 10);
            this.rbLeft.Name = "rbLeft";
            this.rbLeft.Size = new System.Drawing.Size(73, 17);
            this.rbLeft.TabIndex = 4;
            this.rbLeft.Text = "Left Hand";
            this.rbLeft.UseVisualStyleBackColor = true;
            this.rbLeft.CheckedChanged += new System.EventHandler(this.rbLeft_CheckedChanged);
            // 
            // rbRight
            // 
            this.rbRight.AutoSize = true;
            this.rbRight.Checked = true;
            this.rbRight.CheckState = System.Windows.Forms.CheckState.Checked;
            this.rbRight.Location = new System.Drawing.Point(140, 213);
            this.rbRight.Name = "rbRight";
            this.rbRight.Size = new System.Drawing.Size(80, 17);
            this.rbRight.TabIndex = 6;
            this.rbRight.Text = "Right Hand";
            this.rbRight.UseVisualStyleBackColor = true;
            this.rbRight.CheckedChanged += new System.EventHandler(this.rbRight_CheckedChanged);
            // 
            // gbLeft
            // 
            this.gbLeft.Controls.Add(this.btnMother_L);
            this.gbLeft.Controls.Add(this.lblMother_L);
            this.gbLeft.Controls.Add(this.groupBox1);
            this.gbLeft.Controls.Add(this.gbThumb_L);
            this.gbLeft.Controls.Add(this.gbIndex_L);
            this.gbLeft.Controls.Add(this.gbMiddle_L);
            this.gbLeft.Controls.Add(this.chBoneFrame_L);
            this.gbLeft.Controls.Add(this.gbRing_L);
            this.gbLeft.Controls.Add(this.gbPinky_L);
            this.gbLeft.Controls.Add(this.gbBoneFrame_L);
            this.gbLeft.Location = new System.Drawing.Point(123, 16);
            this.gbLeft.Name = "gbLeft";
            this.gbLeft.Size = new System.Drawing.Size(549, 195);
            this.gbLeft.TabIndex = 5;
            this.gbLeft.TabStop = false;
            // 
            // btnMother_L
            // 
            this.btnMother_L.Location = new System.Drawing.Point(341, 134);
            this.btnMother_L.Name = "btnMother_L";
            this.btnMother_L.Size = new System.Drawing.Size(75, 25);
            this.btnMother_L.TabIndex = 8;
            this.btnMother_L.Text = "Grip Parent";
            this.btnMother_L.UseVisualStyleBackColor = true;
            this.btnMother_L.Click += new System.EventHandler(this.btnMother_L_Click);
            // 
            // lblMother_L
            // 
            this.lblMother_L.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblMother_L.Location = new System.Drawing.Point(341, 161);
            this.lblMother_L.Name = "lblMother_L";
            this.lblMother_L.Size = new System.Drawing.Size(82, 20);
            this.lblMother_L.TabIndex = 2;
            this.lblMother_L.Text = "Select";
            this.lblMother_L.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnPos_L);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.tbPos_L_z);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.tbPos_L_y);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.tbPos_L_x);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Location = new System.Drawing.Point(431, 20);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(112, 169);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Bone Grip Position";
            // 
            // btnPos_L
            // 
            this.btnPos_L.Location = new System.Drawing.Point(4, 108);
            this.btnPos_L.Name = "btnPos_L";
            this.btnPos_L.Size = new System.Drawing.Size(91, 25);
            this.btnPos_L.TabIndex = 3;
            this.btnPos_L.Text = "Get Position";
            this.btnPos_L.UseVisualStyleBackColor = true;
            this.btnPos_L.Click += new System.EventHandler(this.btnPos_L_Click);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(5, 47);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(12, 13);
            this.label9.TabIndex = 2;
            this.label9.Text = "x";
            // 
            // tbPos_L_z
            // 
            this.tbPos_L_z.Location = new System.Drawing.Point(22, 83);
            this.tbPos_L_z.Name = "tbPos_L_z";
            this.tbPos_L_z.Size = new System.Drawing.Size(73, 20);
            this.tbPos_L_z.TabIndex = 2;
            this.tbPos_L_z.Text = "0.0";
            this.tbPos_L_z.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tbPos_L_z.Validating += new System.ComponentModel.CancelEventHandler(this.tbPos_L_z_Validating);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(5, 65);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(12, 13);
            this.label10.TabIndex = 2;
            this.label10.Text = "y";
            // 
            // tbPos_L_y
            // 
            this.tbPos_L_y.Location = new System.Drawing.Point(22, 63);
            this.tbPos_L_y.Name = "tbPos_L_y";
            this.tbPos_L_y.Size = new System.Drawing.Size(73, 20);
            this.tbPos_L_y.TabIndex = 1;
            this.tbPos_L_y.Text = "0.0";
            this.tbPos_L_y.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tbPos_L_y.Validating += new System.ComponentModel.CancelEventHandler(this.tbPos_L_y_Validating);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(5, 86);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(12, 13);
            this.label11.TabIndex = 2;
            this.label11.Text = "z";
            // 
            // tbPos_L_x
            // 
            this.tbPos_L_x.Location = new System.Drawing.Point(22, 42);
            this.tbPos_L_x.Name = "tbPos_L_x";
            this.tbPos_L_x.Size = new System.Drawing.Size(73, 20);
            this.tbPos_L_x.TabIndex = 0;
            this.tbPos_L_x.Text = "0.0";
            this.tbPos_L_x.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tbPos_L_x.Validating += new System.ComponentModel.CancelEventHandler(this.tbPos_L_x_Validating);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(6, 14);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(96, 26);
            this.label12.TabIndex = 2;
            this.label12.Text = "In case the middle \r\nfinger is not set...";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(7, 138);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(96, 26);
            this.label8.TabIndex = 2;
            this.label8.Text = "Position calculated\r\nautomatically";
            // 
            // gbRight
            // 
            this.gbRight.Controls.Add(this.btnMother_R);
            this.gbRight.Controls.Add(this.lblMother_R);
            this.gbRight.Controls.Add(this.groupBox2);
            this.gbRight.Controls.Add(this.gbThumb_R);
            this.gbRight.Controls.Add(this.gbIndex_R);
            this.gbRight.Controls.Add(this.gbMiddle_R);
            this.gbRight.Controls.Add(this.chBoneFrame_R);
            this.gbRight.Controls.Add(this.gbRing_R);
            this.gbRight.Controls.Add(this.gbPinky_R);
            this.gbRight.Controls.Add(this.gbBoneFrame_R);
            this.gbRight.Location = new System.Drawing.Point(123, 218);
            this.gbRight.Name = "gbRight";
            this.gbRight.Size = new System.Drawing.Size(549, 195);
            this.gbRight.TabIndex = 7;
            this.gbRight.TabStop = false;
            // 
            // btnMother_R
            // 
            this.btnMother_R.Location = new System.Drawing.Point(341, 135);
            this.btnMother_R.Name = "btnMother_R";
            this.btnMother_R.Size = new System.Drawing.Size(75, 25);
            this.btnMother_R.TabIndex = 8;
            this.btnMother_R.Text = "Grip Parent";
            this.btnMother_R.UseVisualStyleBackColor = true;
            this.btnMother_R.Click += new System.EventHandler(this.btnMother_R_Click);
            // 
            // lblMother_R
            // 
            this.lblMother_R.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblMother_R.Location = new System.Drawing.Point(337, 164);
            this.lblMother_R.Name = "lblMother_R";
            this.lblMother_R.Size = new System.Drawing.Size(86, 20);
            this.lblMother_R.TabIndex = 2;
            this.lblMother_R.Text = "Select";
            this.lblMother_R.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnPos_R);
            this.groupBox2.Controls.Add(this.label13);
            this.groupBox2.Controls.Add(this.tbPos_R_z);
            this.groupBox2.Controls.Add(this.label14);
            this.groupBox2.Controls.Add(this.tbPos_R_y);
            this.groupBox2.Controls.Add(this.label15);
            this.groupBox2.Controls.Add(this.tbPos_R_x);
            this.groupBox2.Controls.Add(this.label16);
            this.groupBox2.Controls.Add(this.label17);
            this.groupBox2.Location = new System.Drawing.Point(431, 15);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(112, 169);
            this.groupBox2.TabIndex = 5;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Bone Grip Position";
            // 
            // btnPos_R
            // 
            this.btnPos_R.Location = new System.Drawing.Point(4, 108);
            this.btnPos_R.Name = "btnPos_R";
            this.btnPos_R.Size = new System.Drawing.Size(91, 25);
            this.btnPos_R.TabIndex = 4;
            this.btnPos_R.Text = "Get Position";
            this.btnPos_R.UseVisualStyleBackColor = true;
            this.btnPos_R.Click += new System.EventHandler(this.btnPos_R_Click);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(5, 47);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(12, 13);
            this.label13.TabIndex = 2;
            this.label13.Text = "x";
            // 
            // tbPos_R_z
            // 
            this.tbPos_R_z.Location = new System.Drawing.Point(22, 83);
            this.tbPos_R_z.Name = "tbPos_R_z";
            this.tbPos_R_z.Size = new System.Drawing.Size(73, 20);
            this.tbPos_R_z.TabIndex = 3;
            this.tbPos_R_z.Text = "0.0";
            this.tbPos_R_z.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tbPos_R_z.Validating += new System.ComponentModel.CancelEventHandler(this.tbPos_L_z_Validating);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(5, 65);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(12, 13);
            this.label14.TabIndex = 2;
            this.label14.Text = "y";
            // 
            // tbPos_R_y
            // 
            this.tbPos_R_y.Location = new System.Drawing.Point(22, 63);
            this.tbPos_R_y.Name = "tbPos_R_y";
            this.tbPos_R_y.Size = new System.Drawing.Size(73, 20);
            this.tbPos_R_y.TabIndex = 2;
            this.tbPos_R_y.Text = "0.0";
            this.tbPos_R_y.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(5, 86);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(12, 13);
            this.label15.TabIndex = 2;
            this.label15.Text = "z";
            // 
            // tbPos_R_x
            // 
            this.tbPos_R_x.Location = new System.Drawing.Point(22, 42);
            this.tbPos_R_x.Name = "tbPos_R_x";
            this.tbPos_R_x.Size = new System.Drawing.Size(73, 20);
            this.tbPos_R_x.TabIndex = 1;
            this.tbPos_R_x.Text = "0.0";
            this.tbPos_R_x.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tbPos_R_x.Validating += new System.ComponentModel.CancelEventHandler(this.tbPos_L_x_Validating);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(6, 14);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(93, 26);
            this.label16.TabIndex = 0;
            this.label16.Text = "In case the middle\r\nfinger is not set...";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(7, 138);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(96, 26);
            this.label17.TabIndex = 2;
            this.label17.Text = "Position calculated\r\nautomatically";
            // 
            // chBoneFrame_R
            // 
            this.chBoneFrame_R.AutoSize = true;
            this.chBoneFrame_R.Location = new System.Drawing.Point(25, 130);
            this.chBoneFrame_R.Name = "chBoneFrame_R";
            this.chBoneFrame_R.Size = new System.Drawing.Size(130, 17);
            this.chBoneFrame_R.TabIndex = 6;
            this.chBoneFrame_R.Text = "Add To Display Frame";
            this.chBoneFrame_R.UseVisualStyleBackColor = true;
            this.chBoneFrame_R.CheckedChanged += new System.EventHandler(this.chBoneFrame_R_CheckedChanged);
            // 
            // gbBoneFrame_R
            // 
            this.gbBoneFrame_R.Controls.Add(this.tbNewFrame_R);
            this.gbBoneFrame_R.Controls.Add(this.lblSelectedFrame_R);
            this.gbBoneFrame_R.Controls.Add(this.btnSelectFrame_R);
            this.gbBoneFrame_R.Controls.Add(this.rbFrameNew_R);
            this.gbBoneFrame_R.Controls.Add(this.rbFrameExisted_R);
            this.gbBoneFrame_R.Enabled = false;
            this.gbBoneFrame_R.Location = new System.Drawing.Point(5, 134);
            this.gbBoneFrame_R.Name = "gbBoneFrame_R";
            this.gbBoneFrame_R.Size = new System.Drawing.Size(320, 54);
            this.gbBoneFrame_R.TabIndex = 7;
            this.gbBoneFrame_R.TabStop = false;
            // 
            // tbNewFrame_R
            // 
            this.tbNewFrame_R.Location = new System.Drawing.Point(67, 18);
            this.tbNewFrame_R.Name = "tbNewFrame_R";
            this.tbNewFrame_R.Size = new System.Drawing.Size(66, 20);
            this.tbNewFrame_R.TabIndex = 1;
            this.tbNewFrame_R.Text = "Grip ・Diff";
            // 
            // lblSelectedFrame_R
            // 
            this.lblSelectedFrame_R.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblSelectedFrame_R.Location = new System.Drawing.Point(231, 20);
            this.lblSelectedFrame_R.Name = "lblSelectedFrame_R";
            this.lblSelectedFrame_R.Size = new System.Drawing.Size(79, 20);
            this.lblSelectedFrame_R.TabIndex = 2;
            this.lblSelectedFrame_R.Text = "Select";
            this.lblSelectedFrame_R.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnSelectFrame_R
            // 
            this.btnSelectFrame_R.Location = new System.Drawing.Point(164, 17);
            this.btnSelectFrame_R.Name = "btnSelectFrame_R";
            this.btnSelectFrame_R.Size = new System.Drawing.Size(64, 25);
            this.btnSelectFrame_R.TabIndex = 3;
            this.btnSelectFrame_R.Text = "Existing";
            this.btnSelectFrame_R.UseVisualStyleBackColor = true;
            this.btnSelectFrame_R.Click += new System.EventHandler(this.btnSelectFrame_R_Click);
            // 
            // rbFrameNew_R
            // 
            this.rbFrameNew_R.AutoSize = true;
            this.rbFrameNew_R.Location = new System.Drawing.Point(9, 21);
            this.rbFrameNew_R.Name = "rbFrameNew_R";
            this.rbFrameNew_R.Size = new System.Drawing.Size(47, 17);
            this.rbFrameNew_R.TabIndex = 0;
            this.rbFrameNew_R.TabStop = true;
            this.rbFrameNew_R.Text = "New";
            this.rbFrameNew_R.UseVisualStyleBackColor = true;
            // 
            // rbFrameExisted_R
            // 
            this.rbFrameExisted_R.AutoSize = true;
            this.rbFrameExisted_R.Location = new System.Drawing.Point(150, 22);
            this.rbFrameExisted_R.Name = "rbFrameExisted_R";
            this.rbFrameExisted_R.Size = new System.Drawing.Size(14, 13);
            this.rbFrameExisted_R.TabIndex = 2;
            this.rbFrameExisted_R.TabStop = true;
            this.rbFrameExisted_R.UseVisualStyleBackColor = true;
            // 
            // cbFinger1
            // 
            this.cbFinger1.AutoSize = true;
            this.cbFinger1.Checked = true;
            this.cbFinger1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbFinger1.Location = new System.Drawing.Point(561, 415);
            this.cbFinger1.Name = "cbFinger1";
            this.cbFinger1.Size = new System.Drawing.Size(113, 30);
            this.cbFinger1.TabIndex = 20;
            this.cbFinger1.Text = "1 bone-finger\r\nbends entire finger";
            this.cbFinger1.UseVisualStyleBackColor = true;
            // 
            // tbGrabBoneName
            // 
            this.tbGrabBoneName.Location = new System.Drawing.Point(53, 411);
            this.tbGrabBoneName.Name = "tbGrabBoneName";
            this.tbGrabBoneName.Size = new System.Drawing.Size(64, 20);
            this.tbGrabBoneName.TabIndex = 2;
            this.tbGrabBoneName.Text = "HandGrip";
            // 
            // lblNewBone
            // 
            this.lblNewBone.AutoSize = true;
            this.lblNewBone.Location = new System.Drawing.Point(12, 394);
            this.lblNewBone.Name = "lblNewBone";
            this.lblNewBone.Size = new System.Drawing.Size(88, 13);
            this.lblNewBone.TabIndex = 2;
            this.lblNewBone.Text = "New Bone Name";
            // 
            // tbSpreadBoneName
            // 
            this.tbSpreadBoneName.Location = new System.Drawing.Point(53, 432);
            this.tbSpreadBoneName.Name = "tbSpreadBoneName";
            this.tbSpreadBoneName.Size = new System.Drawing.Size(64, 20);
            this.tbSpreadBoneName.TabIndex = 3;
            this.tbSpreadBoneName.Text = "HandDiff";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(29, 414);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(42, 13);
            this.label18.TabIndex = 2;
            this.label18.Text = "(左/右)";
            this.label18.Visible = false;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(12, 414);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(32, 13);
            this.label19.TabIndex = 2;
            this.label19.Text = "(L/R)";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(12, 436);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(32, 13);
            this.label20.TabIndex = 2;
            this.label20.Text = "(L/R)";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label21.ForeColor = System.Drawing.SystemColors.ButtonShadow;
            this.label21.Location = new System.Drawing.Point(9, 468);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(123, 12);
            this.label21.TabIndex = 23;
            this.label21.Text = "Translated by SelnoRio";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(684, 485);
            this.Controls.Add(this.label21);
            this.Controls.Add(this.tbSpreadBoneName);
            this.Controls.Add(this.tbGrabBoneName);
            this.Controls.Add(this.rbRight);
            this.Controls.Add(this.gbRight);
            this.Controls.Add(this.rbLeft);
            this.Controls.Add(this.gbLeft);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label);
            this.Controls.Add(this.tbPinky);
            this.Controls.Add(this.tbRing);
            this.Controls.Add(this.tbMiddle);
            this.Controls.Add(this.tbIndex);
            this.Controls.Add(this.tbThumb);
            this.Controls.Add(this.lbFrame);
            this.Controls.Add(this.lbBones);
            this.Controls.Add(this.lbVersion);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label20);
            this.Controls.Add(this.label19);
            this.Controls.Add(this.label18);
            this.Controls.Add(this.lblNewBone);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnrRun);
            this.Controls.Add(this.cbFinger1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Grip Editor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.gbBoneFrame_L.ResumeLayout(false);
            this.gbBoneFrame_L.PerformLayout();
            this.gbThumb_L.ResumeLayout(false);
            this.gbIndex_L.ResumeLayout(false);
            this.gbMiddle_L.ResumeLayout(false);
            this.gbRing_L.ResumeLayout(false);
            this.gbPinky_L.ResumeLayout(false);
            this.gbThumb_R.ResumeLayout(false);
            this.gbIndex_R.ResumeLayout(false);
            this.gbMiddle_R.ResumeLayout(false);
            this.gbRing_R.ResumeLayout(false);
            this.gbPinky_R.ResumeLayout(false);
            this.gbLeft.ResumeLayout(false);
            this.gbLeft.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gbRight.ResumeLayout(false);
            this.gbRight.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.gbBoneFrame_R.ResumeLayout(false);
            this.gbBoneFrame_R.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnrRun;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ListBox lbThumb_L;
        private System.Windows.Forms.ListBox lbRing_L;
        private System.Windows.Forms.ListBox lbIndex_L;
        private System.Windows.Forms.ListBox lbPinky_L;
        private System.Windows.Forms.ListBox lbMiddle_L;
        private System.Windows.Forms.ListBox lbBones;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox chBoneFrame_L;
        private System.Windows.Forms.GroupBox gbBoneFrame_L;
        private System.Windows.Forms.RadioButton rbFrameNew_L;
        private System.Windows.Forms.RadioButton rbFrameExisted_L;
        private System.Windows.Forms.Button btnAddThumb_L;
        private System.Windows.Forms.Button btnClrThumb_L;
        private System.Windows.Forms.GroupBox gbThumb_L;
        private System.Windows.Forms.GroupBox gbIndex_L;
        private System.Windows.Forms.Button btnAddIndex_L;
        private System.Windows.Forms.Button btnClrIndex_L;
        private System.Windows.Forms.GroupBox gbMiddle_L;
        private System.Windows.Forms.Button btnAddMiddle_L;
        private System.Windows.Forms.Button btnClrMiddle_L;
        private System.Windows.Forms.GroupBox gbRing_L;
        private System.Windows.Forms.Button btnAddRing_L;
        private System.Windows.Forms.Button btnClrRing_L;
        private System.Windows.Forms.GroupBox gbPinky_L;
        private System.Windows.Forms.Button btnAddPinky_L;
        private System.Windows.Forms.Button btnClrPinky_L;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lbVersion;
        private System.Windows.Forms.GroupBox gbThumb_R;
        private System.Windows.Forms.Button btnAddThumb_R;
        private System.Windows.Forms.Button btnClrThumb_R;
        private System.Windows.Forms.ListBox lbThumb_R;
        private System.Windows.Forms.GroupBox gbIndex_R;
        private System.Windows.Forms.Button btnAddIndex_R;
        private System.Windows.Forms.Button btnClrIndex_R;
        private System.Windows.Forms.ListBox lbIndex_R;
        private System.Windows.Forms.GroupBox gbMiddle_R;
        private System.Windows.Forms.Button btnAddMiddle_R;
        private System.Windows.Forms.Button btnClrMiddle_R;
        private System.Windows.Forms.ListBox lbMiddle_R;
        private System.Windows.Forms.GroupBox gbRing_R;
        private System.Windows.Forms.Button btnAddRing_R;
        private System.Windows.Forms.Button btnClrRing_R;
        private System.Windows.Forms.ListBox lbRing_R;
        private System.Windows.Forms.GroupBox gbPinky_R;
        private System.Windows.Forms.Button btnAddPinky_R;
        private System.Windows.Forms.Button btnClrPinky_R;
        private System.Windows.Forms.ListBox lbPinky_R;
        private System.Windows.Forms.TextBox tbThumb;
        private System.Windows.Forms.TextBox tbIndex;
        private System.Windows.Forms.TextBox tbMiddle;
        private System.Windows.Forms.TextBox tbRing;
        private System.Windows.Forms.TextBox tbPinky;
        private System.Windows.Forms.Label label;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ListBox lbFrame;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox rbRight;
        private System.Windows.Forms.CheckBox rbLeft;
        private System.Windows.Forms.Label lblSelectedFrame_L;
        private System.Windows.Forms.TextBox tbNewFrame_L;
        private System.Windows.Forms.GroupBox gbLeft;
        private System.Windows.Forms.Button btnSelectFrame_L;
        private System.Windows.Forms.GroupBox gbRight;
        private System.Windows.Forms.CheckBox chBoneFrame_R;
        private System.Windows.Forms.GroupBox gbBoneFrame_R;
        private System.Windows.Forms.TextBox tbNewFrame_R;
        private System.Windows.Forms.Label lblSelectedFrame_R;
        private System.Windows.Forms.Button btnSelectFrame_R;
        private System.Windows.Forms.RadioButton rbFrameNew_R;
        private System.Windows.Forms.RadioButton rbFrameExisted_R;
        private System.Windows.Forms.TextBox tbPos_L_z;
        private System.Windows.Forms.TextBox tbPos_L_y;
        private System.Windows.Forms.TextBox tbPos_L_x;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button btnPos_L;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btnPos_R;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox tbPos_R_z;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox tbPos_R_y;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox tbPos_R_x;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.CheckBox cbFinger1;
        private System.Windows.Forms.Button btnMother_L;
        private System.Windows.Forms.Label lblMother_L;
        private System.Windows.Forms.Button btnMother_R;
        private System.Windows.Forms.Label lblMother_R;

        private System.Windows.Forms.TextBox tbGrabBoneName;
        private System.Windows.Forms.Label lblNewBone;

        private System.Windows.Forms.TextBox tbSpreadBoneName;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label20;
    }
}
