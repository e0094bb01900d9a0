/*
 * A modal dialog for choosing how a model is imported: an open mode (four radio buttons), a scale
 * factor and four adjustment check boxes. Callers set FileType and Mode, or call FixOpenMode, then
 * show the dialog and read ModelScale, Mode and the check properties. Each mode radio's
 * CheckedChanged handler disables every option and then re-enables the set for the newly checked
 * mode. FileType is read at that moment, so it must be set before the mode changes. After
 * construction, ModelScale changes only in btnOK_Click.
 */
using System;
using System.Windows.Forms;

namespace PmxEditor
{
    internal class ImportForm : Form
    {
        /// <summary>
        /// Caption used while all modes are selectable; FormText2 replaces it while FixOpenMode has
        /// locked the mode.
        /// </summary>
        private string FormText1 = "追加选择／尺寸调整";
        private string FormText2 = "尺寸调整";

        public ImportForm()
        {
            InitializeComponent();
            // Checks the free-input radio and writes "1" (1.0f.ToString()) into txtScale,
            // overriding the designer's "1.0".
            SetModelScaleType(0, 1.0f);
            ModelScale = 1.0f;
            this.Text = FormText1;
        }

        public float ModelScale { get; private set; }
        /// <summary>
        /// Type 0 selects free input and shows the scale; 1 selects the 10x radio; 2 selects the
        /// 1/10 radio; any other value changes nothing. The scale argument is used only for type 0.
        /// The three radios share gpScale, so checking one unchecks the others.
        /// </summary>
        public void SetModelScaleType(int type, float scale = 1.0f)
        {
            switch(type)
            {
                case 0:
                    rdSize_Input.Checked = true;
                    txtScale.Text = scale.ToString();
                    break;
                case 1:
                    rdSize_Scale10.Checked = true;
                    break;
                case 2:
                    rdSize_Scale01.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// Disabling the gpScale group box also disables every scale control inside it.
        /// </summary>
        public bool EnableScale { get { return gpScale.Enabled; } set { gpScale.Enabled = value; } }

        /// <summary>
        /// Read by SetEnableCtrl_New and SetEnableCtrl_Add. It defaults to X, the enum's zero
        /// value.
        /// </summary>
        public FileTypeKind FileType { get; set; }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Maps the selected scale radio to ModelScale: typed text, 10, 0.1, or 1.0 when none is
        /// checked. No range check is done, so "0" or "-2" passes through unchanged.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (rdSize_Input.Checked)
                {
                    float temp = 1.0f;
                    // On failure, TryParse sets temp to 0, so it is reset to 1.0. For example,
                    // "abc" gives 1.0 and "2.5" gives 2.5 under the current culture.
                    if (!float.TryParse(txtScale.Text, out temp))
                        temp = 1.0f;
                    ModelScale = temp;
                }
                else if (rdSize_Scale10.Checked)
                    ModelScale = 10;
                else if (rdSize_Scale01.Checked)
                    ModelScale = 0.1f;
                else
                    ModelScale = 1.0f;
            }
            catch (Exception)
            {
            }
        }


        public OpenMode Mode
        {
            get
            {
                // Falls back to New when no mode radio is checked.
                if (rdMode_New.Checked)
                    return OpenMode.New;
                else if (rdMode_Add.Checked)
                    return OpenMode.Add;
                else if (rdMode_VertexPN.Checked)
                    return OpenMode.VertexPN;
                else if (rdMode_VertexUV.Checked)
                    return OpenMode.VertexUV;
                else
                    return OpenMode.New;
            }
            set
            {
                if (value == OpenMode.New)
                {
                    // Checked is assigned only on a change, so setting the current mode raises no
                    // CheckedChanged and leaves control enablement as it is. Values outside the
                    // four cases are ignored.
                    if (rdMode_New.Checked != true)
                        rdMode_New.Checked = true;
                }
                else if (value == OpenMode.Add)
                {
                    if (rdMode_Add.Checked != true)
                        rdMode_Add.Checked = true;
                }
                else if (value == OpenMode.VertexPN)
                {
                    if (rdMode_VertexPN.Checked != true)
                        rdMode_VertexPN.Checked = true;
                }
                else if (value == OpenMode.VertexUV)
                {
                    if (rdMode_VertexUV.Checked != true)
                        rdMode_VertexUV.Checked = true;
                }
            }
        }


        public enum OpenMode
        {
            New,
            Add,
            VertexPN,
            VertexUV,
        }
        /// <summary>
        /// Leaves the two vertex radios enabled, so only New and Add are locked out.
        /// </summary>
        public void FixOpenMode(OpenMode mode)
        {
            Mode = mode;

            rdMode_New.Enabled = false;
            rdMode_Add.Enabled = false;
            this.Text = FormText2;
        }
        /// <summary>
        /// Restores the caption and the New and Add radios but keeps the current mode.
        /// </summary>
        public void DefixOpenMode()
        {
            rdMode_New.Enabled = true;
            rdMode_Add.Enabled = true;
            this.Text = FormText1;
        }

        public enum FileTypeKind
        {
            X,
            PMX,
        }

        /// <summary>
        /// Each Enable* property toggles a check box's Enabled state, and its partner reads or
        /// writes that box's Checked state.
        /// </summary>
        public bool EnableAutoBoneName { get { return chkAutoBoneName.Enabled; } set { chkAutoBoneName.Enabled = value; } }
        public bool AutoBoneName { get { return chkAutoBoneName.Checked; } set { chkAutoBoneName.Checked = value; } }

        public bool EnableBonePosition { get { return chkBonePosition.Enabled; } set { chkBonePosition.Enabled = value; } }
        public bool BonePosition { get { return chkBonePosition.Checked; } set { chkBonePosition.Checked = value; } }

        public bool EnableMergeBone { get { return chkMergeBone.Enabled; } set { chkMergeBone.Enabled = value; } }
        public bool MergeBone { get { return chkMergeBone.Checked; } set { chkMergeBone.Checked = value; } }

        public bool EnableEmissiveAmbient { get { return chkEmiAmb.Enabled; } set { chkEmiAmb.Enabled = value; } }
        public bool EmissiveAmbient { get { return chkEmiAmb.Checked; } set { chkEmiAmb.Checked = value; } }

        /// <summary>
        /// Each SetEnableCtrl_* starts from everything disabled. New enables scale; Add adds the
        /// three bone options; VertexPN enables only scale; VertexUV enables nothing. New and Add
        /// also enable the emissive option for X files.
        /// </summary>
        public void SetEnableCtrl_New()
        {
            SetEnableCtrl(false);
            EnableScale = true;
            if (FileType == FileTypeKind.X)
            {
                EnableEmissiveAmbient = true;
            }
        }
        public void SetEnableCtrl_Add()
        {
            SetEnableCtrl(false);
            EnableAutoBoneName = true;
            EnableBonePosition = true;
            EnableMergeBone = true;
            EnableScale = true;
            if (FileType == FileTypeKind.X)
            {
                EnableEmissiveAmbient = true;
            }
        }
        public void SetEnableCtrl_VertexPN()
        {
            SetEnableCtrl(false);
            EnableScale = true;
        }
        public void SetEnableCtrl_VertexUV()
        {
            SetEnableCtrl(false);
        }

        /// <summary>
        /// The handler also runs for the radio losing its check; then only the disable step runs.
        /// </summary>
        private void rdMode_New_CheckedChanged(object sender, EventArgs e)
        {
            SetEnableCtrl(false);
            if (rdMode_New.Checked)
                SetEnableCtrl_New();
        }

        private void rdMode_Add_CheckedChanged(object sender, EventArgs e)
        {
            SetEnableCtrl(false);
            if (rdMode_Add.Checked)
                SetEnableCtrl_Add();
        }

        private void rdMode_VertexPN_CheckedChanged(object sender, EventArgs e)
        {
            SetEnableCtrl(false);
            if (rdMode_VertexPN.Checked)
                SetEnableCtrl_VertexPN();
        }

        private void rdMode_VertexUV_CheckedChanged(object sender, EventArgs e)
        {
            SetEnableCtrl(false);
            if (rdMode_VertexUV.Checked)
                SetEnableCtrl_VertexUV();
        }

        /// <summary>
        /// Sets only Enabled on the four check boxes and the scale group, never their checked
        /// state.
        /// </summary>
        public void SetEnableCtrl(bool flag)
        {
            EnableAutoBoneName = flag;
            EnableBonePosition = flag;
            EnableMergeBone = flag;
            EnableEmissiveAmbient = flag;
            EnableScale = flag;
        }
        /// <summary>
        /// Sets Checked on the four check boxes only; the scale choice is untouched.
        /// </summary>
        public void SetCheckCtrl(bool flag)
        {
            AutoBoneName = flag;
            BonePosition = flag;
            MergeBone = flag;
            EmissiveAmbient = flag;
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Designer layout: rdMode_New starts checked and the four check boxes start checked and
        /// disabled. Mode handlers are attached after Checked is set, so no CheckedChanged fires
        /// during construction.
        /// </summary>
        private void InitializeComponent()
        {
            this.gpScale = new System.Windows.Forms.GroupBox();
            this.txtScale = new System.Windows.Forms.TextBox();
            this.rdSize_Scale01 = new System.Windows.Forms.RadioButton();
            this.rdSize_Scale10 = new System.Windows.Forms.RadioButton();
            this.rdSize_Input = new System.Windows.Forms.RadioButton();
            this.btnOK = new System.Windows.Forms.Button();
            this.rdMode_New = new System.Windows.Forms.RadioButton();
            this.rdMode_Add = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.rdMode_VertexUV = new System.Windows.Forms.RadioButton();
            this.rdMode_VertexPN = new System.Windows.Forms.RadioButton();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chkAutoBoneName = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.chkEmiAmb = new System.Windows.Forms.CheckBox();
            this.chkMergeBone = new System.Windows.Forms.CheckBox();
            this.chkBonePosition = new System.Windows.Forms.CheckBox();
            this.gpScale.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // gpScale
            // 
            this.gpScale.Controls.Add(this.txtScale);
            this.gpScale.Controls.Add(this.rdSize_Scale01);
            this.gpScale.Controls.Add(this.rdSize_Scale10);
            this.gpScale.Controls.Add(this.rdSize_Input);
            this.gpScale.Location = new System.Drawing.Point(8, 106);
            this.gpScale.Name = "gpScale";
            this.gpScale.Size = new System.Drawing.Size(205, 65);
            this.gpScale.TabIndex = 2;
            this.gpScale.TabStop = false;
            this.gpScale.Text = "尺寸";
            // 
            // txtScale
            // 
            this.txtScale.Location = new System.Drawing.Point(65, 18);
            this.txtScale.Name = "txtScale";
            this.txtScale.Size = new System.Drawing.Size(49, 19);
            this.txtScale.TabIndex = 1;
            this.txtScale.Text = "1.0";
            this.txtScale.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // rdSize_Scale01
            // 
            this.rdSize_Scale01.AutoSize = true;
            this.rdSize_Scale01.Location = new System.Drawing.Point(79, 41);
            this.rdSize_Scale01.Name = "rdSize_Scale01";
            this.rdSize_Scale01.Size = new System.Drawing.Size(69, 16);
            this.rdSize_Scale01.TabIndex = 3;
            this.rdSize_Scale01.Text = "1／10 倍";
            this.rdSize_Scale01.UseVisualStyleBackColor = true;
            // 
            // rdSize_Scale10
            // 
            this.rdSize_Scale10.AutoSize = true;
            this.rdSize_Scale10.Location = new System.Drawing.Point(12, 41);
            this.rdSize_Scale10.Name = "rdSize_Scale10";
            this.rdSize_Scale10.Size = new System.Drawing.Size(47, 16);
            this.rdSize_Scale10.TabIndex = 2;
            this.rdSize_Scale10.Text = "10倍";
            this.rdSize_Scale10.UseVisualStyleBackColor = true;
            // 
            // rdSize_Input
            // 
            this.rdSize_Input.AutoSize = true;
            this.rdSize_Input.Checked = true;
            this.rdSize_Input.Location = new System.Drawing.Point(12, 19);
            this.rdSize_Input.Name = "rdSize_Input";
            this.rdSize_Input.Size = new System.Drawing.Size(47, 16);
            this.rdSize_Input.TabIndex = 0;
            this.rdSize_Input.TabStop = true;
            this.rdSize_Input.Text = "任意";
            this.rdSize_Input.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(211, 195);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // rdMode_New
            // 
            this.rdMode_New.AutoSize = true;
            this.rdMode_New.Checked = true;
            this.rdMode_New.Location = new System.Drawing.Point(16, 20);
            this.rdMode_New.Name = "rdMode_New";
            this.rdMode_New.Size = new System.Drawing.Size(47, 16);
            this.rdMode_New.TabIndex = 0;
            this.rdMode_New.TabStop = true;
            this.rdMode_New.Text = "新規";
            this.rdMode_New.UseVisualStyleBackColor = true;
            this.rdMode_New.CheckedChanged += new System.EventHandler(this.rdMode_New_CheckedChanged);
            // 
            // rdMode_Add
            // 
            this.rdMode_Add.AutoSize = true;
            this.rdMode_Add.Location = new System.Drawing.Point(16, 42);
            this.rdMode_Add.Name = "rdMode_Add";
            this.rdMode_Add.Size = new System.Drawing.Size(47, 16);
            this.rdMode_Add.TabIndex = 1;
            this.rdMode_Add.Text = "追加";
            this.rdMode_Add.UseVisualStyleBackColor = true;
            this.rdMode_Add.CheckedChanged += new System.EventHandler(this.rdMode_Add_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.rdMode_VertexUV);
            this.groupBox1.Controls.Add(this.rdMode_VertexPN);
            this.groupBox1.Controls.Add(this.rdMode_Add);
            this.groupBox1.Controls.Add(this.rdMode_New);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(130, 143);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "输出方式";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 72);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(61, 12);
            this.label1.TabIndex = 3;
            this.label1.Text = "-替换-";
            // 
            // rdMode_VertexUV
            // 
            this.rdMode_VertexUV.AutoSize = true;
            this.rdMode_VertexUV.Location = new System.Drawing.Point(16, 114);
            this.rdMode_VertexUV.Name = "rdMode_VertexUV";
            this.rdMode_VertexUV.Size = new System.Drawing.Size(63, 16);
            this.rdMode_VertexUV.TabIndex = 2;
            this.rdMode_VertexUV.Text = "顶点UV";
            this.rdMode_VertexUV.UseVisualStyleBackColor = true;
            this.rdMode_VertexUV.CheckedChanged += new System.EventHandler(this.rdMode_VertexUV_CheckedChanged);
            // 
            // rdMode_VertexPN
            // 
            this.rdMode_VertexPN.AutoSize = true;
            this.rdMode_VertexPN.Location = new System.Drawing.Point(16, 92);
            this.rdMode_VertexPN.Name = "rdMode_VertexPN";
            this.rdMode_VertexPN.Size = new System.Drawing.Size(107, 16);
            this.rdMode_VertexPN.TabIndex = 2;
            this.rdMode_VertexPN.Text = "顶点位置／法线";
            this.rdMode_VertexPN.UseVisualStyleBackColor = true;
            this.rdMode_VertexPN.CheckedChanged += new System.EventHandler(this.rdMode_VertexPN_CheckedChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(292, 195);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // chkAutoBoneName
            // 
            this.chkAutoBoneName.AutoSize = true;
            this.chkAutoBoneName.Checked = true;
            this.chkAutoBoneName.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAutoBoneName.Enabled = false;
            this.chkAutoBoneName.Location = new System.Drawing.Point(18, 18);
            this.chkAutoBoneName.Name = "chkAutoBoneName";
            this.chkAutoBoneName.Size = new System.Drawing.Size(113, 16);
            this.chkAutoBoneName.TabIndex = 0;
            this.chkAutoBoneName.Text = "自動ボーン名設定";
            this.chkAutoBoneName.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.chkEmiAmb);
            this.groupBox2.Controls.Add(this.chkMergeBone);
            this.groupBox2.Controls.Add(this.chkBonePosition);
            this.groupBox2.Controls.Add(this.chkAutoBoneName);
            this.groupBox2.Controls.Add(this.gpScale);
            this.groupBox2.Location = new System.Drawing.Point(148, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(219, 177);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "模型调整";
            // 
            // chkEmiAmb
            // 
            this.chkEmiAmb.AutoSize = true;
            this.chkEmiAmb.Checked = true;
            this.chkEmiAmb.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEmiAmb.Enabled = false;
            this.chkEmiAmb.Location = new System.Drawing.Point(18, 84);
            this.chkEmiAmb.Name = "chkEmiAmb";
            this.chkEmiAmb.Size = new System.Drawing.Size(132, 16);
            this.chkEmiAmb.TabIndex = 3;
            this.chkEmiAmb.Text = "Emissive -> Ambient";
            this.chkEmiAmb.UseVisualStyleBackColor = true;
            // 
            // chkMergeBone
            // 
            this.chkMergeBone.AutoSize = true;
            this.chkMergeBone.Checked = true;
            this.chkMergeBone.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkMergeBone.Enabled = false;
            this.chkMergeBone.Location = new System.Drawing.Point(18, 62);
            this.chkMergeBone.Name = "chkMergeBone";
            this.chkMergeBone.Size = new System.Drawing.Size(116, 16);
            this.chkMergeBone.TabIndex = 3;
            this.chkMergeBone.Text = "合并同名模型";
            this.chkMergeBone.UseVisualStyleBackColor = true;
            // 
            // chkBonePosition
            // 
            this.chkBonePosition.AutoSize = true;
            this.chkBonePosition.Checked = true;
            this.chkBonePosition.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBonePosition.Enabled = false;
            this.chkBonePosition.Location = new System.Drawing.Point(18, 40);
            this.chkBonePosition.Name = "chkBonePosition";
            this.chkBonePosition.Size = new System.Drawing.Size(167, 16);
            this.chkBonePosition.TabIndex = 1;
            this.chkBonePosition.Text = "调整骨骼位置(重心坐标)";
            this.chkBonePosition.UseVisualStyleBackColor = true;
            // 
            // ImportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(379, 230);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "尺寸调整";
            this.gpScale.ResumeLayout(false);
            this.gpScale.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            ldr.Instance.load_resources(this);


        }

        #endregion

        /// <summary>
        /// Dispose releases this container only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gpScale;
        private System.Windows.Forms.TextBox txtScale;
        private System.Windows.Forms.RadioButton rdSize_Scale01;
        private System.Windows.Forms.RadioButton rdSize_Scale10;
        private System.Windows.Forms.RadioButton rdSize_Input;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.RadioButton rdMode_Add;
        private System.Windows.Forms.RadioButton rdMode_New;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox chkAutoBoneName;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox chkBonePosition;
        private System.Windows.Forms.RadioButton rdMode_VertexPN;
        private System.Windows.Forms.CheckBox chkMergeBone;
        private System.Windows.Forms.CheckBox chkEmiAmb;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton rdMode_VertexUV;
    }
}
