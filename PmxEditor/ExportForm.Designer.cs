namespace PmxEditor
{
    partial class ExportForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox gpScale;
        private System.Windows.Forms.TextBox txtScale;
        private System.Windows.Forms.RadioButton rdSize_Scale01;
        private System.Windows.Forms.RadioButton rdSize_Scale10;
        private System.Windows.Forms.RadioButton rdSize_Input;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox chkEmiAmb;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.gpScale = new System.Windows.Forms.GroupBox();
            this.txtScale = new System.Windows.Forms.TextBox();
            this.rdSize_Scale01 = new System.Windows.Forms.RadioButton();
            this.rdSize_Scale10 = new System.Windows.Forms.RadioButton();
            this.rdSize_Input = new System.Windows.Forms.RadioButton();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chkEmiAmb = new System.Windows.Forms.CheckBox();
            this.gpScale.SuspendLayout();
            this.SuspendLayout();
            // 
            // gpScale
            // 
            this.gpScale.Controls.Add(this.txtScale);
            this.gpScale.Controls.Add(this.rdSize_Scale01);
            this.gpScale.Controls.Add(this.rdSize_Scale10);
            this.gpScale.Controls.Add(this.rdSize_Input);
            this.gpScale.Location = new System.Drawing.Point(14, 43);
            this.gpScale.Name = "gpScale";
            this.gpScale.Size = new System.Drawing.Size(192, 65);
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
            this.btnOK.Location = new System.Drawing.Point(86, 124);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(167, 124);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // chkEmiAmb
            // 
            this.chkEmiAmb.AutoSize = true;
            this.chkEmiAmb.Checked = true;
            this.chkEmiAmb.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEmiAmb.Enabled = false;
            this.chkEmiAmb.Location = new System.Drawing.Point(14, 16);
            this.chkEmiAmb.Name = "chkEmiAmb";
            this.chkEmiAmb.Size = new System.Drawing.Size(226, 16);
            this.chkEmiAmb.TabIndex = 3;
            this.chkEmiAmb.Text = "Emissive <- Ambient (仅导出X)";
            this.chkEmiAmb.UseVisualStyleBackColor = true;
            // 
            // ExportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(254, 159);
            this.Controls.Add(this.chkEmiAmb);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.gpScale);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "尺寸调整";
            this.gpScale.ResumeLayout(false);
            this.gpScale.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

			ldr.Instance.load_resources(this);
        }

        #endregion
    }
}
