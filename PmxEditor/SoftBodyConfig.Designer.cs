namespace PmxEditor
{
    partial class SoftBodyConfig
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnSoftBody_InitConfig = new System.Windows.Forms.Button();
            this.chkSoftBody_GenerateBendingLinks = new System.Windows.Forms.CheckBox();
            this.txtSoftBody_BendingLinkDistance = new System.Windows.Forms.TextBox();
            this.txtSoftBody_ClusterCount = new System.Windows.Forms.TextBox();
            this.chkSoftBody_GenerateClusters = new System.Windows.Forms.CheckBox();
            this.chkSoftBody_RandomizeConstraints = new System.Windows.Forms.CheckBox();
            this.lblCluster = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.btnClusterEnableRev = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbAeroModel = new System.Windows.Forms.ComboBox();
            this.psCtrl_AST = new PmxViewForm.PSliderCtrl();
            this.psCtrl_AHR = new PmxViewForm.PSliderCtrl();
            this.psCtrl_VST = new PmxViewForm.PSliderCtrl();
            this.psCtrl_SHR = new PmxViewForm.PSliderCtrl();
            this.psCtrl_LST = new PmxViewForm.PSliderCtrl();
            this.psCtrl_KHR = new PmxViewForm.PSliderCtrl();
            this.psCtrl_CHR = new PmxViewForm.PSliderCtrl();
            this.psCtrl_MT = new PmxViewForm.PSliderCtrl();
            this.psCtrl_DF = new PmxViewForm.PSliderCtrl();
            this.psCtrl_VC = new PmxViewForm.PSliderCtrl();
            this.psCtrl_PR = new PmxViewForm.PSliderCtrl();
            this.psCtrl_LF = new PmxViewForm.PSliderCtrl();
            this.psCtrl_DG = new PmxViewForm.PSliderCtrl();
            this.psCtrl_DP = new PmxViewForm.PSliderCtrl();
            this.psCtrl_C_IT = new PmxViewForm.PSliderCtrl();
            this.psCtrl_D_IT = new PmxViewForm.PSliderCtrl();
            this.psCtrl_P_IT = new PmxViewForm.PSliderCtrl();
            this.psCtrl_V_IT = new PmxViewForm.PSliderCtrl();
            this.psCtrl_SS_SPLT_CL = new PmxViewForm.PSliderCtrl();
            this.psCtrl_SK_SPLT_CL = new PmxViewForm.PSliderCtrl();
            this.psCtrl_SR_SPLT_CL = new PmxViewForm.PSliderCtrl();
            this.psCtrl_SSHR_CL = new PmxViewForm.PSliderCtrl();
            this.psCtrl_SKHR_CL = new PmxViewForm.PSliderCtrl();
            this.psCtrl_SRHR_CL = new PmxViewForm.PSliderCtrl();
            this.psCtrl_VCF = new PmxViewForm.PSliderCtrl();
            this.SuspendLayout();
            // 
            // btnSoftBody_InitConfig
            // 
            this.btnSoftBody_InitConfig.Location = new System.Drawing.Point(397, 3);
            this.btnSoftBody_InitConfig.Name = "btnSoftBody_InitConfig";
            this.btnSoftBody_InitConfig.Size = new System.Drawing.Size(55, 23);
            this.btnSoftBody_InitConfig.TabIndex = 36;
            this.btnSoftBody_InitConfig.Text = "初始化";
            this.btnSoftBody_InitConfig.UseVisualStyleBackColor = true;
            // 
            // chkSoftBody_GenerateBendingLinks
            // 
            this.chkSoftBody_GenerateBendingLinks.AutoSize = true;
            this.chkSoftBody_GenerateBendingLinks.Location = new System.Drawing.Point(15, 7);
            this.chkSoftBody_GenerateBendingLinks.Name = "chkSoftBody_GenerateBendingLinks";
            this.chkSoftBody_GenerateBendingLinks.Size = new System.Drawing.Size(59, 16);
            this.chkSoftBody_GenerateBendingLinks.TabIndex = 0;
            this.chkSoftBody_GenerateBendingLinks.Text = "B-Link";
            this.chkSoftBody_GenerateBendingLinks.UseVisualStyleBackColor = true;
            // 
            // txtSoftBody_BendingLinkDistance
            // 
            this.txtSoftBody_BendingLinkDistance.Location = new System.Drawing.Point(80, 4);
            this.txtSoftBody_BendingLinkDistance.Name = "txtSoftBody_BendingLinkDistance";
            this.txtSoftBody_BendingLinkDistance.Size = new System.Drawing.Size(50, 19);
            this.txtSoftBody_BendingLinkDistance.TabIndex = 1;
            this.txtSoftBody_BendingLinkDistance.Text = "2.0";
            this.txtSoftBody_BendingLinkDistance.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtSoftBody_ClusterCount
            // 
            this.txtSoftBody_ClusterCount.Location = new System.Drawing.Point(212, 5);
            this.txtSoftBody_ClusterCount.Name = "txtSoftBody_ClusterCount";
            this.txtSoftBody_ClusterCount.Size = new System.Drawing.Size(40, 19);
            this.txtSoftBody_ClusterCount.TabIndex = 3;
            this.txtSoftBody_ClusterCount.Text = "0";
            this.txtSoftBody_ClusterCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // chkSoftBody_GenerateClusters
            // 
            this.chkSoftBody_GenerateClusters.AutoSize = true;
            this.chkSoftBody_GenerateClusters.Location = new System.Drawing.Point(149, 7);
            this.chkSoftBody_GenerateClusters.Name = "chkSoftBody_GenerateClusters";
            this.chkSoftBody_GenerateClusters.Size = new System.Drawing.Size(57, 16);
            this.chkSoftBody_GenerateClusters.TabIndex = 2;
            this.chkSoftBody_GenerateClusters.Text = "族";
            this.chkSoftBody_GenerateClusters.UseVisualStyleBackColor = true;
            // 
            // chkSoftBody_RandomizeConstraints
            // 
            this.chkSoftBody_RandomizeConstraints.AutoSize = true;
            this.chkSoftBody_RandomizeConstraints.Location = new System.Drawing.Point(15, 26);
            this.chkSoftBody_RandomizeConstraints.Name = "chkSoftBody_RandomizeConstraints";
            this.chkSoftBody_RandomizeConstraints.Size = new System.Drawing.Size(72, 16);
            this.chkSoftBody_RandomizeConstraints.TabIndex = 6;
            this.chkSoftBody_RandomizeConstraints.Text = "连接杂交";
            this.chkSoftBody_RandomizeConstraints.UseVisualStyleBackColor = true;
            // 
            // lblCluster
            // 
            this.lblCluster.AutoSize = true;
            this.lblCluster.Location = new System.Drawing.Point(303, 37);
            this.lblCluster.Name = "lblCluster";
            this.lblCluster.Size = new System.Drawing.Size(60, 12);
            this.lblCluster.TabIndex = 20;
            this.lblCluster.Text = "- cluster -";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(94, 307);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(66, 12);
            this.label2.TabIndex = 32;
            this.label2.Text = "- material -";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(296, 184);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(67, 12);
            this.label3.TabIndex = 27;
            this.label3.Text = "- iteration -";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(94, 37);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(56, 12);
            this.label4.TabIndex = 7;
            this.label4.Text = "- config -";
            // 
            // btnClusterEnableRev
            // 
            this.btnClusterEnableRev.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnClusterEnableRev.Location = new System.Drawing.Point(384, 26);
            this.btnClusterEnableRev.Name = "btnClusterEnableRev";
            this.btnClusterEnableRev.Size = new System.Drawing.Size(68, 19);
            this.btnClusterEnableRev.TabIndex = 37;
            this.btnClusterEnableRev.Text = "族解禁";
            this.btnClusterEnableRev.UseVisualStyleBackColor = true;
            this.btnClusterEnableRev.Click += new System.EventHandler(this.btnClusterEnableRev_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(258, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 12);
            this.label1.TabIndex = 4;
            this.label1.Text = "Aero";
            // 
            // cmbAeroModel
            // 
            this.cmbAeroModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAeroModel.FormattingEnabled = true;
            this.cmbAeroModel.Items.AddRange(new object[] {
            "V_Point",
            "V_TwoSided",
            "V_OneSided",
            "F_TwoSided",
            "F_OneSided"});
            this.cmbAeroModel.Location = new System.Drawing.Point(293, 5);
            this.cmbAeroModel.Name = "cmbAeroModel";
            this.cmbAeroModel.Size = new System.Drawing.Size(92, 20);
            this.cmbAeroModel.TabIndex = 5;
            // 
            // psCtrl_AST
            // 
            this.psCtrl_AST.CheckMode = true;
            this.psCtrl_AST.CheckOnEnable = true;
            this.psCtrl_AST.IntegerMode = false;
            this.psCtrl_AST.Location = new System.Drawing.Point(219, 299);
            this.psCtrl_AST.Margin = new System.Windows.Forms.Padding(0);
            this.psCtrl_AST.Name = "psCtrl_AST";
            this.psCtrl_AST.NameLabelText = "AST";
            this.psCtrl_AST.NameWidth = 60;
            this.psCtrl_AST.Size = new System.Drawing.Size(200, 20);
            this.psCtrl_AST.SliderMaxValue = 1D;
            this.psCtrl_AST.SliderMinValue = 0D;
            this.psCtrl_AST.SliderValue = 0;
            this.psCtrl_AST.TabIndex = 34;
            // 
            // psCtrl_AHR
            // 
            this.psCtrl_AHR.CheckMode = true;
            this.psCtrl_AHR.CheckOnEnable = true;
            this.psCtrl_AHR.IntegerMode = false;
            this.psCtrl_AHR.Location = new System.Drawing.Point(12, 274);
            this.psCtrl_AHR.Margin = new System.Windows.Forms.Padding(0);
            this.psCtrl_AHR.Name = "psCtrl_AHR";
            this.psCtrl_AHR.NameLabelText = "AHR";
            this.psCtrl_AHR.NameWidth = 60;
            this.psCtrl_AHR.Size = new System.Drawing.Size(200, 20);
            this.psCtrl_AHR.SliderMaxValue = 1D;
            this.psCtrl_AHR.SliderMinValue = 0D;
            this.psCtrl_AHR.SliderValue = 0;
            this.psCtrl_AHR.TabIndex = 19;
            // 
            // psCtrl_VST
            // 
            this.psCtrl_VST.CheckMode = true;
            this.psCtrl_VST.CheckOnEnable = true;
            this.psCtrl_VST.IntegerMode = false;
            this.psCtrl_VST.Location = new System.Drawing.Point(219, 319);
            this.psCtrl_VST.Margin = new System.Windows.Forms.Padding(0);
            this.psCtrl_VST.Name = "psCtrl_VST";
            this.psCtrl_VST.NameLabelText = "VST";
            this.psCtrl_VST.NameWidth = 60;
            this.psCtrl_VST.Size = new System.Drawing.Size(200, 20);
            this.psCtrl_VST.SliderMaxValue = 1D;
            this.psCtrl_VST.SliderMinValue = 0D;
            this.psCtrl_VST.SliderValue = 0;
            this.psCtrl_VST.TabIndex = 35;
            // 
            // psCtrl_SHR
            // 
            this.psCtrl_SHR.CheckMode = true;
            this.psCtrl_SHR.CheckOnEnable = true;
            this.psCtrl_SHR.IntegerMode = false;
            this.psCtrl_SHR.Location = new System.Drawing.Point(12, 254);
            this.psCtrl_SHR.Margin = new System.Windows.Forms.Padding(0);
            this.psCtrl_SHR.Name = "psCtrl_SHR";
            this.psCtrl_SHR.NameLabelText = "SHR";
            this.psCtrl_SHR.NameWidth = 60;
            this.psCtrl_SHR.Size = new System.Drawing.Size(200, 20);
            this.psCtrl_SHR.SliderMaxValue = 1D;
            this.psCtrl_SHR.SliderMinValue = 0D;
            this.psCtrl_SHR.SliderValue = 0;
            this.psCtrl_SHR.TabIndex = 18;
            // 
            // psCtrl_LST
            // 
            this.psCtrl_LST.CheckMode = true;
            this.psCtrl_LST.CheckOnEnable = true;
            this.psCtrl_LST.IntegerMode = false;
            this.psCtrl_LST.Location = new System.Drawing.Point(12, 319);
            this.psCtrl_LST.Margin = new System.Windows.Forms.Padding(0);
            this.psCtrl_LST.Name = "psCtrl_LST";
            this.psCtrl_LST.NameLabelText = "LST";
            this.psCtrl_LST.NameWidth = 60;
            this.psCtrl_LST.Size = new System.Drawing.Size(200, 20);
            this.psCtrl_LST.SliderMaxValue = 1D;
            this.psCtrl_LST.SliderMinValue = 0D;
            this.psCtrl_LST.SliderValue = 0;
            this.psCtrl_LST.TabIndex = 33;
            // 
            // psCtrl_KHR
            // 
            this.psCtrl_KHR.CheckMode = true;
            this.psCtrl_KHR.CheckOnEnable = true;
            this.psCtrl_KHR.IntegerMode = false;
            this.psCtrl_KHR.Location = new System.Drawing.Point(12, 234);
            this.psCtrl_KHR.Margin = new System.Windows.Forms.Padding(0);
            this.psCtrl_KHR.Name = "psCtrl_KHR";
            this.psCtrl_KHR.NameLabelText = "KHR";
            this.psCtrl_KHR.NameWidth = 60;
            this.psCtrl_KHR.Size = new System.Drawing.Size(200, 20);
            this.psCtrl_KHR.SliderMaxValue = 1D;
            this.psCtrl_KHR.SliderMinValue = 0D;
            this.psCtrl_KHR.SliderValue = 0;
            this.psCtrl_KHR.TabIndex = 17;
            // 
            // psCtrl_CHR
            // 
            this.psCtrl_CHR.CheckMode = true;
            this.psCtrl_CHR.CheckOnEnable = true;
            this.psCtrl_CHR.IntegerMode = false;
            this.psCtrl_CHR.Location = new System.Drawing.Point(12, 214);
            this.psCtrl_CHR.Margin = new System.Windows.Forms.Padding(0);
            this.psCtrl_CHR.Name = "psCtrl_CHR";
            this.psCtrl_CHR.NameLabelText = "CHR";
            this.psCtrl_CHR.NameWidth = 60;
            this.psCtrl_CHR.Size = new System.Drawing.Size(200, 20);
            this.psCtrl_CHR.SliderMaxValue = 1D;
            this.psCtrl_CHR.SliderMinValue = 0D;
            this.psCtrl_CHR.SliderValue = 0;
            this.psCtrl_CHR.TabIndex = 16;
            // 
            // psCtrl_MT
            // 
            this.psCtrl_MT.CheckMode = true;
            this.psCtrl_MT.CheckOnEnable = true;
            this.psCtrl_MT.IntegerMode = false;
            this.psCtrl_MT.Location = new System.Drawing.Point(12, 194);
            this.psCtrl_MT.Margin = new System.Windows.Forms.Padding(0);
            this.psCtrl_MT.Name = "psCtrl_MT";
            this.psCtrl_MT.NameLabelText = "MT";
            this.psCtrl_MT.NameWidth = 60;
            this.psCtrl_MT.Size = new System.Drawing.Size(200, 20);
            this.psCtrl_MT.SliderMaxValue = 1D;
            this.psCtrl_MT.SliderMinValue = 0D;
            this.psCtrl_MT.SliderValue = 0;
            this.psCtrl_MT.TabIndex = 15;
            // 
            // psCtrl_DF
            // 
            this.psCtrl_DF.CheckMode = true;
            this.psCtrl_DF.CheckOnEnable = true;
            this.psCtrl_DF.IntegerMode = false;
            this.psCtrl_DF.Location = new System.Drawing.Point(12, 174);
            this.psCtrl_DF.Margin = new System.Windows.Forms.Padding(0);
            this.psCtrl_DF.Name = "psCtrl_DF";
            this.psCtrl_DF.NameLabelText = "DF";
            this.psCtrl_DF.NameWidth = 60;
            this.psCtrl_DF.Size = new System.Drawing.Size(200, 20);
            this.psCtrl_DF.SliderMaxValue = 1D;
            this.psCtrl_DF.SliderMinValue = 0D;
            this.psCtrl_DF.SliderValue = 0;
            this.psCtrl_DF.TabIndex = 14;
            // 
            // psCtrl_VC
            // 
            this.psCtrl_VC.CheckMode = true;
            this.psCtrl_VC.CheckOnEnable = true;
            this.psCtrl_VC.IntegerMode = false;
            this.psCtrl_VC.Location = new System.Drawing.Point(12, 153);
            this.psCtrl_VC.Margin = new System.Windows.Forms.Padding(0);
            this.psCtrl_VC.Name = "psCtrl_VC";
            this.psCtrl_VC.NameLabelText = "VC";
            this.psCtrl_VC.NameWidth = 60;
            this.psCtrl_VC.Size = new System.Drawing.Size(200, 20);
            this.psCtrl_VC.SliderMaxValue = 1D;
            this.psCtrl_VC.SliderMinValue = 0D;
            this.psCtrl_VC.SliderValue = 0;
            this.psCtrl_VC.TabIndex = 13;
            // 
            // psCtrl_PR
            // 
            this.psCtrl_PR.CheckMode = true;
            this.psCtrl_PR.CheckOnEnable = true;
            this.psCtrl_PR.IntegerMode = false;
            this.psCtrl_PR.Location = new System.Drawing.Point(12, 133);
            this.psCtrl_PR.Margin = new System.Windows.Forms.Padding(0);
            this.psCtrl_PR.Name = "psCtrl_PR";
            this.psCtrl_PR.NameLabelText = "PR";
            this.psCtrl_PR.NameWidth = 60;
            this.psCtrl_PR.Size = new System.Drawing.Size(200, 20);
            this.psCtrl_PR.SliderMaxValue = 1D;
            this.psCtrl_PR.SliderMinValue = -1D;
            this.psCtrl_PR.SliderValue = 50;
            this.psCtrl_PR.TabIndex = 12;
            // 
            // psCtrl_LF
            // 
            this.psCtrl_LF.CheckMode = true;
            this.psCtrl_LF.CheckOnEnable = true;
            this.psCtrl_LF.IntegerMode = false;
            this.psCtrl_LF.Location = new System.Drawing.Point(12, 113);
            this.psCtrl_LF.Margin = new System.Windows.Forms.Padding(0);
            this.psCtrl_LF.Name = "psCtrl_LF";
            this.psCtrl_LF.NameLabelText = "LF";
            this.psCtrl_LF.NameWidth = 60;
            this.psCtrl_LF.Size = new System.Drawing.Size(200, 20);
            this.psCtrl_LF.SliderMaxValue = 1D;
            this.psCtrl_LF.SliderMinValue = 0D;
            this.psCtrl_LF.SliderValue = 0;
            this.psCtrl_LF.TabIndex = 11;
            // 
            // psCtrl_DG
            // 
            this.psCtrl_DG.CheckMode = true;
            this.psCtrl_DG.CheckOnEnable = true;
            this.psCtrl_DG.IntegerMode = false;
            this.psCtrl_DG.Location = new System.Drawing.Point(12, 93);
            this.psCtrl_DG.Margin = new System.Windows.Forms.Padding(0);
            this.psCtrl_DG.Name = "psCtrl_DG";
            this.psCtrl_DG.NameLabelText = "DG";
            this.psCtrl_DG.NameWidth = 60;
            this.psCtrl_DG.Size = new System.Drawing.Size(200, 20);
            this.psCtrl_DG.SliderMaxValue = 1D;
            this.psCtrl_DG.SliderMinValue = 0D;
            this.psCtrl_DG.SliderValue = 0;
            this.psCtrl_DG.TabIndex = 10;
            // 
            // psCtrl_DP
            // 
            this.psCtrl_DP.CheckMode = true;
            this.psCtrl_DP.CheckOnEnable = true;
            this.psCtrl_DP.IntegerMode = false;
            this.psCtrl_DP.Location = new System.Drawing.Point(12, 73);
            this.psCtrl_DP.Margin = new System.Windows.Forms.Padding(0);
            this.psCtrl_DP.Name = "psCtrl_DP";
            this.psCtrl_DP.NameLabelText = "DP";
            this.psCtrl_DP.NameWidth = 60;
            this.psCtrl_DP.Size = new System.Drawing.Size(200, 20);
            this.psCtrl_DP.SliderMaxValue = 1D;
            this.psCtrl_DP.SliderMinValue = 0D;
            this.psCtrl_DP.SliderValue = 0;
            this.psCtrl_DP.TabIndex = 9;
            // 
            // psCtrl_C_IT
            // 
            this.psCtrl_C_IT.CheckMode = true;
            this.psCtrl_C_IT.CheckOnEnable = true;
            this.psCtrl_C_IT.IntegerMode = false;
            this.psCtrl_C_IT.Location = new System.Drawing.Point(229, 260);
            this.psCtrl_C_IT.Margin = new System.Windows.Forms.Padding(0);
            this.psCtrl_C_IT.Name = "psCtrl_C_IT";
            this.psCtrl_C_IT.NameLabelText = "C_IT";
            this.psCtrl_C_IT.NameWidth = 80;
            this.psCtrl_C_IT.Size = new System.Drawing.Size(220, 20);
            this.psCtrl_C_IT.SliderMaxValue = 10D;
            this.psCtrl_C_IT.SliderMinValue = 0D;
            this.psCtrl_C_IT.SliderValue = 0;
            this.psCtrl_C_IT.TabIndex = 31;
            // 
            // psCtrl_D_IT
            // 
            this.psCtrl_D_IT.CheckMode = true;
            this.psCtrl_D_IT.CheckOnEnable = true;
            this.psCtrl_D_IT.IntegerMode = false;
            this.psCtrl_D_IT.Location = new System.Drawing.Point(229, 240);
            this.psCtrl_D_IT.Margin = new System.Windows.Forms.Padding(0);
            this.psCtrl_D_IT.Name = "psCtrl_D_IT";
            this.psCtrl_D_IT.NameLabelText = "D_IT";
            this.psCtrl_D_IT.NameWidth = 80;
            this.psCtrl_D_IT.Size = new System.Drawing.Size(220, 20);
            this.psCtrl_D_IT.SliderMaxValue = 10D;
            this.psCtrl_D_IT.SliderMinValue = 0D;
            this.psCtrl_D_IT.SliderValue = 0;
            this.psCtrl_D_IT.TabIndex = 30;
            // 
            // psCtrl_P_IT
            // 
            this.psCtrl_P_IT.CheckMode = true;
            this.psCtrl_P_IT.CheckOnEnable = true;
            this.psCtrl_P_IT.IntegerMode = false;
            this.psCtrl_P_IT.Location = new System.Drawing.Point(229, 220);
            this.psCtrl_P_IT.Margin = new System.Windows.Forms.Padding(0);
            this.psCtrl_P_IT.Name = "psCtrl_P_IT";
            this.psCtrl_P_IT.NameLabelText = "P_IT";
            this.psCtrl_P_IT.NameWidth = 80;
            this.psCtrl_P_IT.Size = new System.Drawing.Size(220, 20);
            this.psCtrl_P_IT.SliderMaxValue = 10D;
            this.psCtrl_P_IT.SliderMinValue = 0D;
            this.psCtrl_P_IT.SliderValue = 0;
            this.psCtrl_P_IT.TabIndex = 29;
            // 
            // psCtrl_V_IT
            // 
            this.psCtrl_V_IT.CheckMode = true;
            this.psCtrl_V_IT.CheckOnEnable = true;
            this.psCtrl_V_IT.IntegerMode = false;
            this.psCtrl_V_IT.Location = new System.Drawing.Point(229, 200);
            this.psCtrl_V_IT.Margin = new System.Windows.Forms.Padding(0);
            this.psCtrl_V_IT.Name = "psCtrl_V_IT";
            this.psCtrl_V_IT.NameLabelText = "V_IT";
            this.psCtrl_V_IT.NameWidth = 80;
            this.psCtrl_V_IT.Size = new System.Drawing.Size(220, 20);
            this.psCtrl_V_IT.SliderMaxValue = 10D;
            this.psCtrl_V_IT.SliderMinValue = 0D;
            this.psCtrl_V_IT.SliderValue = 0;
            this.psCtrl_V_IT.TabIndex = 28;
            // 
            // psCtrl_SS_SPLT_CL
            // 
            this.psCtrl_SS_SPLT_CL.CheckMode = true;
            this.psCtrl_SS_SPLT_CL.CheckOnEnable = true;
            this.psCtrl_SS_SPLT_CL.IntegerMode = false;
            this.psCtrl_SS_SPLT_CL.Location = new System.Drawing.Point(229, 153);
            this.psCtrl_SS_SPLT_CL.Margin = new System.Windows.Forms.Padding(0);
            this.psCtrl_SS_SPLT_CL.Name = "psCtrl_SS_SPLT_CL";
            this.psCtrl_SS_SPLT_CL.NameLabelText = "SS_SPLT_CL";
            this.psCtrl_SS_SPLT_CL.NameWidth = 80;
            this.psCtrl_SS_SPLT_CL.Size = new System.Drawing.Size(220, 20);
            this.psCtrl_SS_SPLT_CL.SliderMaxValue = 1D;
            this.psCtrl_SS_SPLT_CL.SliderMinValue = 0D;
            this.psCtrl_SS_SPLT_CL.SliderValue = 0;
            this.psCtrl_SS_SPLT_CL.TabIndex = 26;
            // 
            // psCtrl_SK_SPLT_CL
            // 
            this.psCtrl_SK_SPLT_CL.CheckMode = true;
            this.psCtrl_SK_SPLT_CL.CheckOnEnable = true;
            this.psCtrl_SK_SPLT_CL.IntegerMode = false;
            this.psCtrl_SK_SPLT_CL.Location = new System.Drawing.Point(229, 133);
            this.psCtrl_SK_SPLT_CL.Margin = new System.Windows.Forms.Padding(0);
            this.psCtrl_SK_SPLT_CL.Name = "psCtrl_SK_SPLT_CL";
            this.psCtrl_SK_SPLT_CL.NameLabelText = "SK_SPLT_CL";
            this.psCtrl_SK_SPLT_CL.NameWidth = 80;
            this.psCtrl_SK_SPLT_CL.Size = new System.Drawing.Size(220, 20);
            this.psCtrl_SK_SPLT_CL.SliderMaxValue = 1D;
            this.psCtrl_SK_SPLT_CL.SliderMinValue = 0D;
            this.psCtrl_SK_SPLT_CL.SliderValue = 0;
            this.psCtrl_SK_SPLT_CL.TabIndex = 25;
            // 
            // psCtrl_SR_SPLT_CL
            // 
            this.psCtrl_SR_SPLT_CL.CheckMode = true;
            this.psCtrl_SR_SPLT_CL.CheckOnEnable = true;
            this.psCtrl_SR_SPLT_CL.IntegerMode = false;
            this.psCtrl_SR_SPLT_CL.Location = new System.Drawing.Point(229, 113);
            this.psCtrl_SR_SPLT_CL.Margin = new System.Windows.Forms.Padding(0);
            this.psCtrl_SR_SPLT_CL.Name = "psCtrl_SR_SPLT_CL";
            this.psCtrl_SR_SPLT_CL.NameLabelText = "SR_SPLT_CL";
            this.psCtrl_SR_SPLT_CL.NameWidth = 80;
            this.psCtrl_SR_SPLT_CL.Size = new System.Drawing.Size(220, 20);
            this.psCtrl_SR_SPLT_CL.SliderMaxValue = 1D;
            this.psCtrl_SR_SPLT_CL.SliderMinValue = 0D;
            this.psCtrl_SR_SPLT_CL.SliderValue = 0;
            this.psCtrl_SR_SPLT_CL.TabIndex = 24;
            // 
            // psCtrl_SSHR_CL
            // 
            this.psCtrl_SSHR_CL.CheckMode = true;
            this.psCtrl_SSHR_CL.CheckOnEnable = true;
            this.psCtrl_SSHR_CL.IntegerMode = false;
            this.psCtrl_SSHR_CL.Location = new System.Drawing.Point(229, 93);
            this.psCtrl_SSHR_CL.Margin = new System.Windows.Forms.Padding(0);
            this.psCtrl_SSHR_CL.Name = "psCtrl_SSHR_CL";
            this.psCtrl_SSHR_CL.NameLabelText = "SSHR_CL";
            this.psCtrl_SSHR_CL.NameWidth = 80;
            this.psCtrl_SSHR_CL.Size = new System.Drawing.Size(220, 20);
            this.psCtrl_SSHR_CL.SliderMaxValue = 1D;
            this.psCtrl_SSHR_CL.SliderMinValue = 0D;
            this.psCtrl_SSHR_CL.SliderValue = 0;
            this.psCtrl_SSHR_CL.TabIndex = 23;
            // 
            // psCtrl_SKHR_CL
            // 
            this.psCtrl_SKHR_CL.CheckMode = true;
            this.psCtrl_SKHR_CL.CheckOnEnable = true;
            this.psCtrl_SKHR_CL.IntegerMode = false;
            this.psCtrl_SKHR_CL.Location = new System.Drawing.Point(229, 73);
            this.psCtrl_SKHR_CL.Margin = new System.Windows.Forms.Padding(0);
            this.psCtrl_SKHR_CL.Name = "psCtrl_SKHR_CL";
            this.psCtrl_SKHR_CL.NameLabelText = "SKHR_CL";
            this.psCtrl_SKHR_CL.NameWidth = 80;
            this.psCtrl_SKHR_CL.Size = new System.Drawing.Size(220, 20);
            this.psCtrl_SKHR_CL.SliderMaxValue = 1D;
            this.psCtrl_SKHR_CL.SliderMinValue = 0D;
            this.psCtrl_SKHR_CL.SliderValue = 0;
            this.psCtrl_SKHR_CL.TabIndex = 22;
            // 
            // psCtrl_SRHR_CL
            // 
            this.psCtrl_SRHR_CL.CheckMode = true;
            this.psCtrl_SRHR_CL.CheckOnEnable = true;
            this.psCtrl_SRHR_CL.IntegerMode = false;
            this.psCtrl_SRHR_CL.Location = new System.Drawing.Point(229, 53);
            this.psCtrl_SRHR_CL.Margin = new System.Windows.Forms.Padding(0);
            this.psCtrl_SRHR_CL.Name = "psCtrl_SRHR_CL";
            this.psCtrl_SRHR_CL.NameLabelText = "SRHR_CL";
            this.psCtrl_SRHR_CL.NameWidth = 80;
            this.psCtrl_SRHR_CL.Size = new System.Drawing.Size(220, 20);
            this.psCtrl_SRHR_CL.SliderMaxValue = 1D;
            this.psCtrl_SRHR_CL.SliderMinValue = 0D;
            this.psCtrl_SRHR_CL.SliderValue = 0;
            this.psCtrl_SRHR_CL.TabIndex = 21;
            // 
            // psCtrl_VCF
            // 
            this.psCtrl_VCF.CheckMode = true;
            this.psCtrl_VCF.CheckOnEnable = true;
            this.psCtrl_VCF.IntegerMode = false;
            this.psCtrl_VCF.Location = new System.Drawing.Point(12, 53);
            this.psCtrl_VCF.Margin = new System.Windows.Forms.Padding(0);
            this.psCtrl_VCF.Name = "psCtrl_VCF";
            this.psCtrl_VCF.NameLabelText = "VCF";
            this.psCtrl_VCF.NameWidth = 60;
            this.psCtrl_VCF.Size = new System.Drawing.Size(200, 20);
            this.psCtrl_VCF.SliderMaxValue = 1D;
            this.psCtrl_VCF.SliderMinValue = 0D;
            this.psCtrl_VCF.SliderValue = 0;
            this.psCtrl_VCF.TabIndex = 8;
            // 
            // SoftBodyConfig
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.cmbAeroModel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnClusterEnableRev);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.lblCluster);
            this.Controls.Add(this.btnSoftBody_InitConfig);
            this.Controls.Add(this.psCtrl_AST);
            this.Controls.Add(this.psCtrl_AHR);
            this.Controls.Add(this.psCtrl_VST);
            this.Controls.Add(this.psCtrl_SHR);
            this.Controls.Add(this.psCtrl_LST);
            this.Controls.Add(this.psCtrl_KHR);
            this.Controls.Add(this.psCtrl_CHR);
            this.Controls.Add(this.psCtrl_MT);
            this.Controls.Add(this.psCtrl_DF);
            this.Controls.Add(this.psCtrl_VC);
            this.Controls.Add(this.psCtrl_PR);
            this.Controls.Add(this.psCtrl_LF);
            this.Controls.Add(this.psCtrl_DG);
            this.Controls.Add(this.psCtrl_DP);
            this.Controls.Add(this.psCtrl_C_IT);
            this.Controls.Add(this.psCtrl_D_IT);
            this.Controls.Add(this.psCtrl_P_IT);
            this.Controls.Add(this.psCtrl_V_IT);
            this.Controls.Add(this.psCtrl_SS_SPLT_CL);
            this.Controls.Add(this.psCtrl_SK_SPLT_CL);
            this.Controls.Add(this.psCtrl_SR_SPLT_CL);
            this.Controls.Add(this.psCtrl_SSHR_CL);
            this.Controls.Add(this.psCtrl_SKHR_CL);
            this.Controls.Add(this.psCtrl_SRHR_CL);
            this.Controls.Add(this.psCtrl_VCF);
            this.Controls.Add(this.chkSoftBody_GenerateBendingLinks);
            this.Controls.Add(this.txtSoftBody_BendingLinkDistance);
            this.Controls.Add(this.txtSoftBody_ClusterCount);
            this.Controls.Add(this.chkSoftBody_GenerateClusters);
            this.Controls.Add(this.chkSoftBody_RandomizeConstraints);
            this.Name = "SoftBodyConfig";
            this.Size = new System.Drawing.Size(454, 350);
            this.ResumeLayout(false);
            this.PerformLayout();
            ldr.Instance.load_resources(this);
        }

        internal System.Windows.Forms.Button btnSoftBody_InitConfig;
        internal System.Windows.Forms.CheckBox chkSoftBody_GenerateBendingLinks;
        internal System.Windows.Forms.TextBox txtSoftBody_BendingLinkDistance;
        internal System.Windows.Forms.TextBox txtSoftBody_ClusterCount;
        internal System.Windows.Forms.CheckBox chkSoftBody_GenerateClusters;
        internal System.Windows.Forms.CheckBox chkSoftBody_RandomizeConstraints;
        internal PmxViewForm.PSliderCtrl psCtrl_MT;
        internal PmxViewForm.PSliderCtrl psCtrl_DF;
        internal PmxViewForm.PSliderCtrl psCtrl_VC;
        internal PmxViewForm.PSliderCtrl psCtrl_PR;
        internal PmxViewForm.PSliderCtrl psCtrl_LF;
        internal PmxViewForm.PSliderCtrl psCtrl_DG;
        internal PmxViewForm.PSliderCtrl psCtrl_DP;
        internal PmxViewForm.PSliderCtrl psCtrl_VCF;
        internal PmxViewForm.PSliderCtrl psCtrl_AHR;
        internal PmxViewForm.PSliderCtrl psCtrl_SHR;
        internal PmxViewForm.PSliderCtrl psCtrl_KHR;
        internal PmxViewForm.PSliderCtrl psCtrl_CHR;
        internal PmxViewForm.PSliderCtrl psCtrl_C_IT;
        internal PmxViewForm.PSliderCtrl psCtrl_D_IT;
        internal PmxViewForm.PSliderCtrl psCtrl_P_IT;
        internal PmxViewForm.PSliderCtrl psCtrl_V_IT;
        internal PmxViewForm.PSliderCtrl psCtrl_SS_SPLT_CL;
        internal PmxViewForm.PSliderCtrl psCtrl_SK_SPLT_CL;
        internal PmxViewForm.PSliderCtrl psCtrl_SR_SPLT_CL;
        internal PmxViewForm.PSliderCtrl psCtrl_SSHR_CL;
        internal PmxViewForm.PSliderCtrl psCtrl_SKHR_CL;
        internal PmxViewForm.PSliderCtrl psCtrl_SRHR_CL;
        internal PmxViewForm.PSliderCtrl psCtrl_LST;
        internal PmxViewForm.PSliderCtrl psCtrl_VST;
        internal PmxViewForm.PSliderCtrl psCtrl_AST;
        private System.Windows.Forms.Label lblCluster;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnClusterEnableRev;
        private System.Windows.Forms.Label label1;
        internal System.Windows.Forms.ComboBox cmbAeroModel;
    }
}
