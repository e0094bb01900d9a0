namespace ikmakerx
{
    partial class IKXForm1
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        private void InitializeComponent()
        {
            this.runBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.bones = new System.Windows.Forms.ListBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.armL = new System.Windows.Forms.TextBox();
            this.elbowL = new System.Windows.Forms.TextBox();
            this.handL = new System.Windows.Forms.TextBox();
            this.armR = new System.Windows.Forms.TextBox();
            this.elbowR = new System.Windows.Forms.TextBox();
            this.handR = new System.Windows.Forms.TextBox();
            this.armLBtn = new System.Windows.Forms.Button();
            this.elbowLBtn = new System.Windows.Forms.Button();
            this.handLBtn = new System.Windows.Forms.Button();
            this.armRBtn = new System.Windows.Forms.Button();
            this.elbowRBtn = new System.Windows.Forms.Button();
            this.handRBtn = new System.Windows.Forms.Button();
            this.uBodyLCBox = new System.Windows.Forms.ComboBox();
            this.uBodyRCBox = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tBoxAngleL = new System.Windows.Forms.TextBox();
            this.tBoxAngleR = new System.Windows.Forms.TextBox();
            this.gbL = new System.Windows.Forms.GroupBox();
            this.cbParentOfWrist_L = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbIKNameL = new System.Windows.Forms.TextBox();
            this.cbShldrL = new System.Windows.Forms.CheckBox();
            this.shoulderLBtn = new System.Windows.Forms.Button();
            this.shoulderL = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblTargetL = new System.Windows.Forms.Label();
            this.loopL = new System.Windows.Forms.TextBox();
            this.gbR = new System.Windows.Forms.GroupBox();
            this.cbParentOfWrist_R = new System.Windows.Forms.CheckBox();
            this.label11 = new System.Windows.Forms.Label();
            this.tbIKNameR = new System.Windows.Forms.TextBox();
            this.cbShldrR = new System.Windows.Forms.CheckBox();
            this.shoulderRBtn = new System.Windows.Forms.Button();
            this.shoulderR = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.lblTargetR = new System.Windows.Forms.Label();
            this.loopR = new System.Windows.Forms.TextBox();
            this.cbLIK = new System.Windows.Forms.CheckBox();
            this.cbRIK = new System.Windows.Forms.CheckBox();
            this.tbVersion = new System.Windows.Forms.Label();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.chShiftName = new System.Windows.Forms.CheckBox();
            this.chEXName = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.gbL.SuspendLayout();
            this.gbR.SuspendLayout();
            this.SuspendLayout();
            // 
            // runBtn
            // 
            this.runBtn.Location = new System.Drawing.Point(287, 352);
            this.runBtn.Name = "runBtn";
            this.runBtn.Size = new System.Drawing.Size(88, 25);
            this.runBtn.TabIndex = 6;
            this.runBtn.Text = "Run (&R)";
            this.runBtn.UseVisualStyleBackColor = true;
            this.runBtn.Click += new System.EventHandler(this.runBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.CausesValidation = false;
            this.cancelBtn.Location = new System.Drawing.Point(379, 352);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(84, 25);
            this.cancelBtn.TabIndex = 7;
            this.cancelBtn.Text = "Cancel (&C)";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // bones
            // 
            this.bones.FormattingEnabled = true;
            this.bones.Location = new System.Drawing.Point(12, 31);
            this.bones.Name = "bones";
            this.bones.Size = new System.Drawing.Size(153, 277);
            this.bones.TabIndex = 1;
            this.bones.SelectedIndexChanged += new System.EventHandler(this.bones_SelectedIndexChanged);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(12, 393);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBox1.Size = new System.Drawing.Size(451, 83);
            this.textBox1.TabIndex = 0;
            this.textBox1.TabStop = false;
            // 
            // armL
            // 
            this.armL.Location = new System.Drawing.Point(80, 59);
            this.armL.Name = "armL";
            this.armL.ReadOnly = true;
            this.armL.Size = new System.Drawing.Size(79, 20);
            this.armL.TabIndex = 4;
            this.armL.TabStop = false;
            // 
            // elbowL
            // 
            this.elbowL.Location = new System.Drawing.Point(80, 83);
            this.elbowL.Name = "elbowL";
            this.elbowL.ReadOnly = true;
            this.elbowL.Size = new System.Drawing.Size(79, 20);
            this.elbowL.TabIndex = 5;
            this.elbowL.TabStop = false;
            // 
            // handL
            // 
            this.handL.Location = new System.Drawing.Point(80, 108);
            this.handL.Name = "handL";
            this.handL.ReadOnly = true;
            this.handL.Size = new System.Drawing.Size(79, 20);
            this.handL.TabIndex = 6;
            this.handL.TabStop = false;
            // 
            // armR
            // 
            this.armR.Location = new System.Drawing.Point(80, 56);
            this.armR.Name = "armR";
            this.armR.ReadOnly = true;
            this.armR.Size = new System.Drawing.Size(79, 20);
            this.armR.TabIndex = 7;
            this.armR.TabStop = false;
            // 
            // elbowR
            // 
            this.elbowR.Location = new System.Drawing.Point(80, 81);
            this.elbowR.Name = "elbowR";
            this.elbowR.ReadOnly = true;
            this.elbowR.Size = new System.Drawing.Size(79, 20);
            this.elbowR.TabIndex = 8;
            this.elbowR.TabStop = false;
            // 
            // handR
            // 
            this.handR.Location = new System.Drawing.Point(80, 106);
            this.handR.Name = "handR";
            this.handR.ReadOnly = true;
            this.handR.Size = new System.Drawing.Size(79, 20);
            this.handR.TabIndex = 9;
            this.handR.TabStop = false;
            // 
            // armLBtn
            // 
            this.armLBtn.Location = new System.Drawing.Point(13, 56);
            this.armLBtn.Name = "armLBtn";
            this.armLBtn.Size = new System.Drawing.Size(61, 25);
            this.armLBtn.TabIndex = 1;
            this.armLBtn.Text = "Arm";
            this.armLBtn.UseVisualStyleBackColor = true;
            this.armLBtn.Click += new System.EventHandler(this.armLBtn_Click);
            // 
            // elbowLBtn
            // 
            this.elbowLBtn.Location = new System.Drawing.Point(13, 81);
            this.elbowLBtn.Name = "elbowLBtn";
            this.elbowLBtn.Size = new System.Drawing.Size(61, 25);
            this.elbowLBtn.TabIndex = 2;
            this.elbowLBtn.Text = "Elbow";
            this.elbowLBtn.UseVisualStyleBackColor = true;
            this.elbowLBtn.Click += new System.EventHandler(this.elbowLBtn_Click);
            // 
            // handLBtn
            // 
            this.handLBtn.Location = new System.Drawing.Point(13, 106);
            this.handLBtn.Name = "handLBtn";
            this.handLBtn.Size = new System.Drawing.Size(61, 25);
            this.handLBtn.TabIndex = 3;
            this.handLBtn.Text = "Wrist";
            this.handLBtn.UseVisualStyleBackColor = true;
            this.handLBtn.Click += new System.EventHandler(this.handLBtn_Click);
            // 
            // armRBtn
            // 
            this.armRBtn.Location = new System.Drawing.Point(13, 54);
            this.armRBtn.Name = "armRBtn";
            this.armRBtn.Size = new System.Drawing.Size(61, 25);
            this.armRBtn.TabIndex = 1;
            this.armRBtn.Text = "Arm";
            this.armRBtn.UseVisualStyleBackColor = true;
            this.armRBtn.Click += new System.EventHandler(this.armRBtn_Click);
            // 
            // elbowRBtn
            // 
            this.elbowRBtn.Location = new System.Drawing.Point(13, 79);
            this.elbowRBtn.Name = "elbowRBtn";
            this.elbowRBtn.Size = new System.Drawing.Size(61, 25);
            this.elbowRBtn.TabIndex = 2;
            this.elbowRBtn.Text = "Elbow";
            this.elbowRBtn.UseVisualStyleBackColor = true;
            this.elbowRBtn.Click += new System.EventHandler(this.elbowRBtn_Click);
            // 
            // handRBtn
            // 
            this.handRBtn.Location = new System.Drawing.Point(13, 104);
            this.handRBtn.Name = "handRBtn";
            this.handRBtn.Size = new System.Drawing.Size(61, 25);
            this.handRBtn.TabIndex = 3;
            this.handRBtn.Text = "Wrist";
            this.handRBtn.UseVisualStyleBackColor = true;
            this.handRBtn.Click += new System.EventHandler(this.handRBtn_Click);
            // 
            // uBodyLCBox
            // 
            this.uBodyLCBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uBodyLCBox.FormattingEnabled = true;
            this.uBodyLCBox.Location = new System.Drawing.Point(80, 132);
            this.uBodyLCBox.Name = "uBodyLCBox";
            this.uBodyLCBox.Size = new System.Drawing.Size(79, 21);
            this.uBodyLCBox.TabIndex = 4;
            // 
            // uBodyRCBox
            // 
            this.uBodyRCBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uBodyRCBox.FormattingEnabled = true;
            this.uBodyRCBox.Location = new System.Drawing.Point(80, 131);
            this.uBodyRCBox.Name = "uBodyRCBox";
            this.uBodyRCBox.Size = new System.Drawing.Size(79, 21);
            this.uBodyRCBox.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(24, 134);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(51, 13);
            this.label1.TabIndex = 19;
            this.label1.Text = "IK Parent";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(24, 135);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(51, 13);
            this.label2.TabIndex = 19;
            this.label2.Text = "IK Parent";
            // 
            // tBoxAngleL
            // 
            this.tBoxAngleL.Location = new System.Drawing.Point(220, 132);
            this.tBoxAngleL.Name = "tBoxAngleL";
            this.tBoxAngleL.Size = new System.Drawing.Size(62, 20);
            this.tBoxAngleL.TabIndex = 7;
            this.tBoxAngleL.Text = "57.29578";
            this.tBoxAngleL.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tBoxAngleL.Validating += new System.ComponentModel.CancelEventHandler(this.tBoxAngleL_Validating);
            // 
            // tBoxAngleR
            // 
            this.tBoxAngleR.Location = new System.Drawing.Point(219, 126);
            this.tBoxAngleR.Name = "tBoxAngleR";
            this.tBoxAngleR.Size = new System.Drawing.Size(62, 20);
            this.tBoxAngleR.TabIndex = 7;
            this.tBoxAngleR.Text = "57.29578";
            this.tBoxAngleR.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tBoxAngleR.Validating += new System.ComponentModel.CancelEventHandler(this.tBoxAngleL_Validating);
            // 
            // gbL
            // 
            this.gbL.Controls.Add(this.cbParentOfWrist_L);
            this.gbL.Controls.Add(this.label4);
            this.gbL.Controls.Add(this.tbIKNameL);
            this.gbL.Controls.Add(this.cbShldrL);
            this.gbL.Controls.Add(this.shoulderLBtn);
            this.gbL.Controls.Add(this.shoulderL);
            this.gbL.Controls.Add(this.label9);
            this.gbL.Controls.Add(this.label6);
            this.gbL.Controls.Add(this.label5);
            this.gbL.Controls.Add(this.lblTargetL);
            this.gbL.Controls.Add(this.loopL);
            this.gbL.Controls.Add(this.armLBtn);
            this.gbL.Controls.Add(this.armL);
            this.gbL.Controls.Add(this.elbowL);
            this.gbL.Controls.Add(this.handL);
            this.gbL.Controls.Add(this.elbowLBtn);
            this.gbL.Controls.Add(this.handLBtn);
            this.gbL.Controls.Add(this.tBoxAngleL);
            this.gbL.Controls.Add(this.uBodyLCBox);
            this.gbL.Controls.Add(this.label2);
            this.gbL.Location = new System.Drawing.Point(171, 13);
            this.gbL.Name = "gbL";
            this.gbL.Size = new System.Drawing.Size(293, 163);
            this.gbL.TabIndex = 3;
            this.gbL.TabStop = false;
            // 
            // cbParentOfWrist_L
            // 
            this.cbParentOfWrist_L.AutoSize = true;
            this.cbParentOfWrist_L.Location = new System.Drawing.Point(165, 62);
            this.cbParentOfWrist_L.Name = "cbParentOfWrist_L";
            this.cbParentOfWrist_L.Size = new System.Drawing.Size(63, 17);
            this.cbParentOfWrist_L.TabIndex = 36;
            this.cbParentOfWrist_L.Text = "IK Wrist";
            this.cbParentOfWrist_L.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(171, 13);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(41, 13);
            this.label4.TabIndex = 35;
            this.label4.Text = "Name :";
            // 
            // tbIKNameL
            // 
            this.tbIKNameL.Location = new System.Drawing.Point(218, 10);
            this.tbIKNameL.Name = "tbIKNameL";
            this.tbIKNameL.Size = new System.Drawing.Size(69, 20);
            this.tbIKNameL.TabIndex = 5;
            this.tbIKNameL.Text = "IKLeftArm";
            // 
            // cbShldrL
            // 
            this.cbShldrL.AutoSize = true;
            this.cbShldrL.Location = new System.Drawing.Point(165, 37);
            this.cbShldrL.Name = "cbShldrL";
            this.cbShldrL.Size = new System.Drawing.Size(81, 17);
            this.cbShldrL.TabIndex = 4;
            this.cbShldrL.Text = "IK Shoulder";
            this.cbShldrL.UseVisualStyleBackColor = true;
            this.cbShldrL.CheckedChanged += new System.EventHandler(this.cbShldrL_CheckedChanged_1);
            // 
            // shoulderLBtn
            // 
            this.shoulderLBtn.Location = new System.Drawing.Point(13, 31);
            this.shoulderLBtn.Name = "shoulderLBtn";
            this.shoulderLBtn.Size = new System.Drawing.Size(61, 25);
            this.shoulderLBtn.TabIndex = 0;
            this.shoulderLBtn.Text = "Shoulder";
            this.shoulderLBtn.UseVisualStyleBackColor = true;
            this.shoulderLBtn.Click += new System.EventHandler(this.shoulderLBtn_Click);
            // 
            // shoulderL
            // 
            this.shoulderL.Location = new System.Drawing.Point(80, 34);
            this.shoulderL.Name = "shoulderL";
            this.shoulderL.ReadOnly = true;
            this.shoulderL.Size = new System.Drawing.Size(79, 20);
            this.shoulderL.TabIndex = 33;
            this.shoulderL.TabStop = false;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(96, 17);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(70, 13);
            this.label9.TabIndex = 32;
            this.label9.Text = "Original Bone";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(170, 135);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(34, 13);
            this.label6.TabIndex = 31;
            this.label6.Text = "Angle";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(170, 111);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(31, 13);
            this.label5.TabIndex = 30;
            this.label5.Text = "Loop";
            // 
            // lblTargetL
            // 
            this.lblTargetL.AutoSize = true;
            this.lblTargetL.Location = new System.Drawing.Point(170, 90);
            this.lblTargetL.Name = "lblTargetL";
            this.lblTargetL.Size = new System.Drawing.Size(38, 13);
            this.lblTargetL.TabIndex = 29;
            this.lblTargetL.Text = "Target";
            // 
            // loopL
            // 
            this.loopL.Location = new System.Drawing.Point(220, 107);
            this.loopL.Name = "loopL";
            this.loopL.Size = new System.Drawing.Size(62, 20);
            this.loopL.TabIndex = 6;
            this.loopL.Text = "20";
            this.loopL.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.loopL.Validating += new System.ComponentModel.CancelEventHandler(this.loopL_Validating);
            // 
            // gbR
            // 
            this.gbR.Controls.Add(this.cbParentOfWrist_R);
            this.gbR.Controls.Add(this.label11);
            this.gbR.Controls.Add(this.tbIKNameR);
            this.gbR.Controls.Add(this.cbShldrR);
            this.gbR.Controls.Add(this.shoulderRBtn);
            this.gbR.Controls.Add(this.shoulderR);
            this.gbR.Controls.Add(this.label10);
            this.gbR.Controls.Add(this.label7);
            this.gbR.Controls.Add(this.label8);
            this.gbR.Controls.Add(this.lblTargetR);
            this.gbR.Controls.Add(this.loopR);
            this.gbR.Controls.Add(this.armRBtn);
            this.gbR.Controls.Add(this.armR);
            this.gbR.Controls.Add(this.elbowR);
            this.gbR.Controls.Add(this.handR);
            this.gbR.Controls.Add(this.tBoxAngleR);
            this.gbR.Controls.Add(this.elbowRBtn);
            this.gbR.Controls.Add(this.label1);
            this.gbR.Controls.Add(this.handRBtn);
            this.gbR.Controls.Add(this.uBodyRCBox);
            this.gbR.Location = new System.Drawing.Point(171, 182);
            this.gbR.Name = "gbR";
            this.gbR.Size = new System.Drawing.Size(293, 163);
            this.gbR.TabIndex = 5;
            this.gbR.TabStop = false;
            // 
            // cbParentOfWrist_R
            // 
            this.cbParentOfWrist_R.AutoSize = true;
            this.cbParentOfWrist_R.Location = new System.Drawing.Point(165, 59);
            this.cbParentOfWrist_R.Name = "cbParentOfWrist_R";
            this.cbParentOfWrist_R.Size = new System.Drawing.Size(63, 17);
            this.cbParentOfWrist_R.TabIndex = 36;
            this.cbParentOfWrist_R.Text = "IK Wrist";
            this.cbParentOfWrist_R.UseVisualStyleBackColor = true;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(171, 16);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(41, 13);
            this.label11.TabIndex = 37;
            this.label11.Text = "Name :";
            // 
            // tbIKNameR
            // 
            this.tbIKNameR.Location = new System.Drawing.Point(218, 13);
            this.tbIKNameR.Name = "tbIKNameR";
            this.tbIKNameR.Size = new System.Drawing.Size(69, 20);
            this.tbIKNameR.TabIndex = 5;
            this.tbIKNameR.Text = "IKRightArm";
            // 
            // cbShldrR
            // 
            this.cbShldrR.AutoSize = true;
            this.cbShldrR.Location = new System.Drawing.Point(165, 35);
            this.cbShldrR.Name = "cbShldrR";
            this.cbShldrR.Size = new System.Drawing.Size(81, 17);
            this.cbShldrR.TabIndex = 13;
            this.cbShldrR.Text = "IK Shoulder";
            this.cbShldrR.UseVisualStyleBackColor = true;
            this.cbShldrR.CheckedChanged += new System.EventHandler(this.cbShldrR_CheckedChanged_1);
            // 
            // shoulderRBtn
            // 
            this.shoulderRBtn.Location = new System.Drawing.Point(14, 29);
            this.shoulderRBtn.Name = "shoulderRBtn";
            this.shoulderRBtn.Size = new System.Drawing.Size(61, 25);
            this.shoulderRBtn.TabIndex = 0;
            this.shoulderRBtn.Text = "Shoulder";
            this.shoulderRBtn.UseVisualStyleBackColor = true;
            this.shoulderRBtn.Click += new System.EventHandler(this.shoulderRBtn_Click);
            // 
            // shoulderR
            // 
            this.shoulderR.Location = new System.Drawing.Point(81, 31);
            this.shoulderR.Name = "shoulderR";
            this.shoulderR.ReadOnly = true;
            this.shoulderR.Size = new System.Drawing.Size(79, 20);
            this.shoulderR.TabIndex = 35;
            this.shoulderR.TabStop = false;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(96, 16);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(70, 13);
            this.label10.TabIndex = 34;
            this.label10.Text = "Original Bone";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(175, 129);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(34, 13);
            this.label7.TabIndex = 33;
            this.label7.Text = "Angle";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(176, 107);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(31, 13);
            this.label8.TabIndex = 32;
            this.label8.Text = "Loop";
            // 
            // lblTargetR
            // 
            this.lblTargetR.AutoSize = true;
            this.lblTargetR.Location = new System.Drawing.Point(171, 85);
            this.lblTargetR.Name = "lblTargetR";
            this.lblTargetR.Size = new System.Drawing.Size(38, 13);
            this.lblTargetR.TabIndex = 28;
            this.lblTargetR.Text = "Target";
            // 
            // loopR
            // 
            this.loopR.Location = new System.Drawing.Point(220, 104);
            this.loopR.Name = "loopR";
            this.loopR.Size = new System.Drawing.Size(62, 20);
            this.loopR.TabIndex = 6;
            this.loopR.Text = "20";
            this.loopR.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.loopR.Validating += new System.ComponentModel.CancelEventHandler(this.loopR_Validating);
            // 
            // cbLIK
            // 
            this.cbLIK.AutoSize = true;
            this.cbLIK.Location = new System.Drawing.Point(185, 13);
            this.cbLIK.Name = "cbLIK";
            this.cbLIK.Size = new System.Drawing.Size(74, 17);
            this.cbLIK.TabIndex = 2;
            this.cbLIK.Text = "IK left Arm";
            this.cbLIK.UseVisualStyleBackColor = true;
            this.cbLIK.CheckStateChanged += new System.EventHandler(this.cbLIK_CheckStateChanged);
            // 
            // cbRIK
            // 
            this.cbRIK.AutoSize = true;
            this.cbRIK.Location = new System.Drawing.Point(185, 182);
            this.cbRIK.Name = "cbRIK";
            this.cbRIK.Size = new System.Drawing.Size(85, 17);
            this.cbRIK.TabIndex = 4;
            this.cbRIK.Text = "IK Right Arm";
            this.cbRIK.UseVisualStyleBackColor = true;
            this.cbRIK.CheckedChanged += new System.EventHandler(this.cbRIK_CheckedChanged);
            // 
            // tbVersion
            // 
            this.tbVersion.AutoSize = true;
            this.tbVersion.Location = new System.Drawing.Point(129, 358);
            this.tbVersion.Name = "tbVersion";
            this.tbVersion.Size = new System.Drawing.Size(41, 13);
            this.tbVersion.TabIndex = 34;
            this.tbVersion.Text = "version";
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(12, 358);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(110, 13);
            this.linkLabel1.TabIndex = 35;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "www.plugin-author.example";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // chShiftName
            // 
            this.chShiftName.AutoSize = true;
            this.chShiftName.Location = new System.Drawing.Point(12, 320);
            this.chShiftName.Name = "chShiftName";
            this.chShiftName.Size = new System.Drawing.Size(185, 17);
            this.chShiftName.TabIndex = 36;
            this.chShiftName.Text = "Bone name same as old IK Maker";
            this.chShiftName.UseVisualStyleBackColor = true;
            // 
            // chEXName
            // 
            this.chEXName.AutoSize = true;
            this.chEXName.Location = new System.Drawing.Point(12, 337);
            this.chEXName.Name = "chEXName";
            this.chEXName.Size = new System.Drawing.Size(144, 17);
            this.chEXName.TabIndex = 36;
            this.chEXName.Text = "(Em in check) + Suffix (?)";
            this.chEXName.UseVisualStyleBackColor = true;
            this.chEXName.CheckedChanged += new System.EventHandler(this.chEXName_CheckedChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 13);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(51, 13);
            this.label3.TabIndex = 34;
            this.label3.Text = "Bone List";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label12.ForeColor = System.Drawing.SystemColors.ButtonShadow;
            this.label12.Location = new System.Drawing.Point(12, 375);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(123, 12);
            this.label12.TabIndex = 37;
            this.label12.Text = "Translated by J. Example";
            // 
            // IKXForm1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(472, 490);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.chEXName);
            this.Controls.Add(this.chShiftName);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbVersion);
            this.Controls.Add(this.cbRIK);
            this.Controls.Add(this.cbLIK);
            this.Controls.Add(this.gbR);
            this.Controls.Add(this.gbL);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.bones);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.runBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IKXForm1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "IK Maker";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.IKXForm1_FormClosing);
            this.gbL.ResumeLayout(false);
            this.gbL.PerformLayout();
            this.gbR.ResumeLayout(false);
            this.gbR.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button runBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.ListBox bones;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.TextBox armL;
        private System.Windows.Forms.TextBox elbowL;
        private System.Windows.Forms.TextBox handL;
        private System.Windows.Forms.TextBox armR;
        private System.Windows.Forms.TextBox elbowR;
        private System.Windows.Forms.TextBox handR;
        private System.Windows.Forms.Button armLBtn;
        private System.Windows.Forms.Button elbowLBtn;
        private System.Windows.Forms.Button handLBtn;
        private System.Windows.Forms.Button armRBtn;
        private System.Windows.Forms.Button elbowRBtn;
        private System.Windows.Forms.Button handRBtn;
        private System.Windows.Forms.ComboBox uBodyLCBox;
        private System.Windows.Forms.ComboBox uBodyRCBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tBoxAngleL;
        private System.Windows.Forms.TextBox tBoxAngleR;
        private System.Windows.Forms.GroupBox gbL;
        private System.Windows.Forms.GroupBox gbR;
        private System.Windows.Forms.TextBox loopL;
        private System.Windows.Forms.TextBox loopR;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lblTargetL;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label lblTargetR;
        private System.Windows.Forms.CheckBox cbLIK;
        private System.Windows.Forms.CheckBox cbRIK;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button shoulderLBtn;
        private System.Windows.Forms.TextBox shoulderL;
        private System.Windows.Forms.Button shoulderRBtn;
        private System.Windows.Forms.TextBox shoulderR;
        private System.Windows.Forms.CheckBox cbShldrL;
        private System.Windows.Forms.CheckBox cbShldrR;
        private System.Windows.Forms.Label tbVersion;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbIKNameL;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox tbIKNameR;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.CheckBox chShiftName;
        private System.Windows.Forms.CheckBox chEXName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox cbParentOfWrist_L;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.CheckBox cbParentOfWrist_R;
    }
}
