/*
 * Sets layout, default text and parent containers for the vertex UV and weight, face and material
 * tab controls.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Forms.Integration;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PmxEditor
{
    internal partial class PmxForm : Form, PEPlugin.Pmx.IPXPmxConnector, PEPlugin.Pmd.IPEPmdConnector, PEPlugin.Form.IPEFormConnector
    {
        /// <summary>
        /// Every referenced control must already be constructed, since this method only sets
        /// properties and adds children.
        /// </summary>
        private void InitializeComponentPart3()
		{
			this.grpVertex_UV.Controls.Add(this.txtVertex_UVA_Z);
			this.grpVertex_UV.Controls.Add(this.txtVertex_UV_Y);
			this.grpVertex_UV.Controls.Add(this.txtVertex_UVA_Y);
			this.grpVertex_UV.Controls.Add(this.txtVertex_UV_X);
			this.grpVertex_UV.Controls.Add(this.txtVertex_UVA_X);
			this.grpVertex_UV.Controls.Add(this.lblVertex_UV);
			this.grpVertex_UV.Location = new System.Drawing.Point(186, 96);
			this.grpVertex_UV.Name = "grpVertex_UV";
			this.grpVertex_UV.Size = new System.Drawing.Size(442, 73);
			this.grpVertex_UV.TabIndex = 5;
			this.grpVertex_UV.TabStop = false;
			this.grpVertex_UV.Text = "UV";
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label13.ForeColor = System.Drawing.Color.Blue;
			this.label13.Location = new System.Drawing.Point(266, 25);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(166, 11);
			this.label13.TabIndex = 5;
			this.label13.Text = "※追加UV的有効数設定在[信息]栏";
			// 
			// cmbVertex_UVA
			// 
			this.cmbVertex_UVA.ContextMenuStrip = this.contextValueCopy;
			this.cmbVertex_UVA.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbVertex_UVA.FormattingEnabled = true;
			this.cmbVertex_UVA.Items.AddRange(new object[] {
            "追加UV1",
            "追加UV2",
            "追加UV3",
            "追加UV4"});
			this.cmbVertex_UVA.Location = new System.Drawing.Point(12, 44);
			this.cmbVertex_UVA.Name = "cmbVertex_UVA";
			this.cmbVertex_UVA.Size = new System.Drawing.Size(72, 20);
			this.cmbVertex_UVA.TabIndex = 6;
			// 
			// txtVertex_UVA_W
			// 
			this.txtVertex_UVA_W.Location = new System.Drawing.Point(362, 44);
			this.txtVertex_UVA_W.Name = "txtVertex_UVA_W";
			this.txtVertex_UVA_W.Size = new System.Drawing.Size(70, 19);
			this.txtVertex_UVA_W.TabIndex = 14;
			this.txtVertex_UVA_W.Text = "0";
			this.txtVertex_UVA_W.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label33
			// 
			this.label33.AutoSize = true;
			this.label33.Location = new System.Drawing.Point(348, 47);
			this.label33.Name = "label33";
			this.label33.Size = new System.Drawing.Size(13, 12);
			this.label33.TabIndex = 13;
			this.label33.Text = "w";
			// 
			// label31
			// 
			this.label31.AutoSize = true;
			this.label31.Location = new System.Drawing.Point(263, 47);
			this.label31.Name = "label31";
			this.label31.Size = new System.Drawing.Size(10, 12);
			this.label31.TabIndex = 11;
			this.label31.Text = "z";
			// 
			// label28
			// 
			this.label28.AutoSize = true;
			this.label28.Location = new System.Drawing.Point(176, 47);
			this.label28.Name = "label28";
			this.label28.Size = new System.Drawing.Size(11, 12);
			this.label28.TabIndex = 9;
			this.label28.Text = "y";
			// 
			// label18
			// 
			this.label18.AutoSize = true;
			this.label18.Location = new System.Drawing.Point(90, 47);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(11, 12);
			this.label18.TabIndex = 7;
			this.label18.Text = "x";
			// 
			// label72
			// 
			this.label72.AutoSize = true;
			this.label72.Location = new System.Drawing.Point(151, 20);
			this.label72.Name = "label72";
			this.label72.Size = new System.Drawing.Size(11, 12);
			this.label72.TabIndex = 3;
			this.label72.Text = "v";
			// 
			// label71
			// 
			this.label71.AutoSize = true;
			this.label71.Location = new System.Drawing.Point(62, 20);
			this.label71.Name = "label71";
			this.label71.Size = new System.Drawing.Size(11, 12);
			this.label71.TabIndex = 1;
			this.label71.Text = "u";
			// 
			// txtVertex_UVA_Z
			// 
			this.txtVertex_UVA_Z.Location = new System.Drawing.Point(275, 44);
			this.txtVertex_UVA_Z.Name = "txtVertex_UVA_Z";
			this.txtVertex_UVA_Z.Size = new System.Drawing.Size(70, 19);
			this.txtVertex_UVA_Z.TabIndex = 12;
			this.txtVertex_UVA_Z.Text = "0";
			this.txtVertex_UVA_Z.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtVertex_UV_Y
			// 
			this.txtVertex_UV_Y.Location = new System.Drawing.Point(168, 17);
			this.txtVertex_UV_Y.Name = "txtVertex_UV_Y";
			this.txtVertex_UV_Y.Size = new System.Drawing.Size(70, 19);
			this.txtVertex_UV_Y.TabIndex = 4;
			this.txtVertex_UV_Y.Text = "0";
			this.txtVertex_UV_Y.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtVertex_UVA_Y
			// 
			this.txtVertex_UVA_Y.Location = new System.Drawing.Point(189, 44);
			this.txtVertex_UVA_Y.Name = "txtVertex_UVA_Y";
			this.txtVertex_UVA_Y.Size = new System.Drawing.Size(70, 19);
			this.txtVertex_UVA_Y.TabIndex = 10;
			this.txtVertex_UVA_Y.Text = "0";
			this.txtVertex_UVA_Y.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtVertex_UV_X
			// 
			this.txtVertex_UV_X.Location = new System.Drawing.Point(75, 17);
			this.txtVertex_UV_X.Name = "txtVertex_UV_X";
			this.txtVertex_UV_X.Size = new System.Drawing.Size(70, 19);
			this.txtVertex_UV_X.TabIndex = 2;
			this.txtVertex_UV_X.Text = "0";
			this.txtVertex_UV_X.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtVertex_UVA_X
			// 
			this.txtVertex_UVA_X.Location = new System.Drawing.Point(103, 44);
			this.txtVertex_UVA_X.Name = "txtVertex_UVA_X";
			this.txtVertex_UVA_X.Size = new System.Drawing.Size(70, 19);
			this.txtVertex_UVA_X.TabIndex = 8;
			this.txtVertex_UVA_X.Text = "0";
			this.txtVertex_UVA_X.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lblVertex_UV
			// 
			this.lblVertex_UV.AutoSize = true;
			this.lblVertex_UV.ContextMenuStrip = this.contextValueCopy;
			this.lblVertex_UV.Location = new System.Drawing.Point(29, 20);
			this.lblVertex_UV.Name = "lblVertex_UV";
			this.lblVertex_UV.Size = new System.Drawing.Size(27, 12);
			this.lblVertex_UV.TabIndex = 0;
			this.lblVertex_UV.Text = "UV :";
			// 
			// grpVertex_Weight
			// 
			this.grpVertex_Weight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.grpVertex_Weight.Controls.Add(this.pnlVertex_SDEF);
			this.grpVertex_Weight.Controls.Add(this.label4);
			this.grpVertex_Weight.Controls.Add(this.label3);
			this.grpVertex_Weight.Controls.Add(this.cmbVertex_Deform);
			this.grpVertex_Weight.Controls.Add(this.label2);
			this.grpVertex_Weight.Controls.Add(this.txtVertex_Weight3);
			this.grpVertex_Weight.Controls.Add(this.txtVertex_WeightBone3);
			this.grpVertex_Weight.Controls.Add(this.btnVertex_NormalizeWeight);
			this.grpVertex_Weight.Controls.Add(this.txtVertex_Weight2);
			this.grpVertex_Weight.Controls.Add(this.txtVertex_WeightBone2);
			this.grpVertex_Weight.Controls.Add(this.txtVertex_Weight1);
			this.grpVertex_Weight.Controls.Add(this.txtVertex_WeightBone1);
			this.grpVertex_Weight.Controls.Add(this.txtVertex_Weight0);
			this.grpVertex_Weight.Controls.Add(this.txtVertex_WeightBone0);
			this.grpVertex_Weight.Location = new System.Drawing.Point(186, 175);
			this.grpVertex_Weight.Name = "grpVertex_Weight";
			this.grpVertex_Weight.Size = new System.Drawing.Size(442, 129);
			this.grpVertex_Weight.TabIndex = 6;
			this.grpVertex_Weight.TabStop = false;
			this.grpVertex_Weight.Text = "骨骼权重";
			// 
			// pnlVertex_SDEF
			// 
			this.pnlVertex_SDEF.Controls.Add(this.lblVertex_SDEF_R1);
			this.pnlVertex_SDEF.Controls.Add(this.lblVertex_SDEF_R0);
			this.pnlVertex_SDEF.Controls.Add(this.label42);
			this.pnlVertex_SDEF.Controls.Add(this.lblVertex_SDEF_C0);
			this.pnlVertex_SDEF.Controls.Add(this.label41);
			this.pnlVertex_SDEF.Controls.Add(this.label5);
			this.pnlVertex_SDEF.Controls.Add(this.label40);
			this.pnlVertex_SDEF.Controls.Add(this.txtVertex_SDEF_R1_Z);
			this.pnlVertex_SDEF.Controls.Add(this.txtVertex_SDEF_R0_Z);
			this.pnlVertex_SDEF.Controls.Add(this.txtVertex_SDEF_R1_Y);
			this.pnlVertex_SDEF.Controls.Add(this.txtVertex_SDEF_R0_Y);
			this.pnlVertex_SDEF.Controls.Add(this.txtVertex_SDEF_C_Z);
			this.pnlVertex_SDEF.Controls.Add(this.txtVertex_SDEF_R1_X);
			this.pnlVertex_SDEF.Controls.Add(this.txtVertex_SDEF_C_Y);
			this.pnlVertex_SDEF.Controls.Add(this.txtVertex_SDEF_R0_X);
			this.pnlVertex_SDEF.Controls.Add(this.txtVertex_SDEF_C_X);
			this.pnlVertex_SDEF.Location = new System.Drawing.Point(226, 34);
			this.pnlVertex_SDEF.Name = "pnlVertex_SDEF";
			this.pnlVertex_SDEF.Size = new System.Drawing.Size(210, 90);
			this.pnlVertex_SDEF.TabIndex = 13;
			// 
			// lblVertex_SDEF_R1
			// 
			this.lblVertex_SDEF_R1.AutoSize = true;
			this.lblVertex_SDEF_R1.ContextMenuStrip = this.contextValueCopy;
			this.lblVertex_SDEF_R1.Location = new System.Drawing.Point(5, 69);
			this.lblVertex_SDEF_R1.Name = "lblVertex_SDEF_R1";
			this.lblVertex_SDEF_R1.Size = new System.Drawing.Size(25, 12);
			this.lblVertex_SDEF_R1.TabIndex = 12;
			this.lblVertex_SDEF_R1.Text = "R1 :";
			// 
			// lblVertex_SDEF_R0
			// 
			this.lblVertex_SDEF_R0.AutoSize = true;
			this.lblVertex_SDEF_R0.ContextMenuStrip = this.contextValueCopy;
			this.lblVertex_SDEF_R0.Location = new System.Drawing.Point(5, 48);
			this.lblVertex_SDEF_R0.Name = "lblVertex_SDEF_R0";
			this.lblVertex_SDEF_R0.Size = new System.Drawing.Size(25, 12);
			this.lblVertex_SDEF_R0.TabIndex = 8;
			this.lblVertex_SDEF_R0.Text = "R0 :";
			// 
			// label42
			// 
			this.label42.AutoSize = true;
			this.label42.Location = new System.Drawing.Point(191, 9);
			this.label42.Name = "label42";
			this.label42.Size = new System.Drawing.Size(10, 12);
			this.label42.TabIndex = 3;
			this.label42.Text = "z";
			// 
			// lblVertex_SDEF_C0
			// 
			this.lblVertex_SDEF_C0.AutoSize = true;
			this.lblVertex_SDEF_C0.ContextMenuStrip = this.contextValueCopy;
			this.lblVertex_SDEF_C0.Location = new System.Drawing.Point(9, 27);
			this.lblVertex_SDEF_C0.Name = "lblVertex_SDEF_C0";
			this.lblVertex_SDEF_C0.Size = new System.Drawing.Size(19, 12);
			this.lblVertex_SDEF_C0.TabIndex = 4;
			this.lblVertex_SDEF_C0.Text = "C :";
			// 
			// label41
			// 
			this.label41.AutoSize = true;
			this.label41.Location = new System.Drawing.Point(132, 9);
			this.label41.Name = "label41";
			this.label41.Size = new System.Drawing.Size(11, 12);
			this.label41.TabIndex = 2;
			this.label41.Text = "y";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(3, 9);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(46, 12);
			this.label5.TabIndex = 0;
			this.label5.Text = "-SDEF-";
			// 
			// label40
			// 
			this.label40.AutoSize = true;
			this.label40.Location = new System.Drawing.Point(74, 9);
			this.label40.Name = "label40";
			this.label40.Size = new System.Drawing.Size(11, 12);
			this.label40.TabIndex = 1;
			this.label40.Text = "x";
			// 
			// txtVertex_SDEF_R1_Z
			// 
			this.txtVertex_SDEF_R1_Z.Location = new System.Drawing.Point(148, 66);
			this.txtVertex_SDEF_R1_Z.Name = "txtVertex_SDEF_R1_Z";
			this.txtVertex_SDEF_R1_Z.Size = new System.Drawing.Size(55, 19);
			this.txtVertex_SDEF_R1_Z.TabIndex = 15;
			this.txtVertex_SDEF_R1_Z.Text = "0";
			this.txtVertex_SDEF_R1_Z.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtVertex_SDEF_R0_Z
			// 
			this.txtVertex_SDEF_R0_Z.Location = new System.Drawing.Point(148, 45);
			this.txtVertex_SDEF_R0_Z.Name = "txtVertex_SDEF_R0_Z";
			this.txtVertex_SDEF_R0_Z.Size = new System.Drawing.Size(55, 19);
			this.txtVertex_SDEF_R0_Z.TabIndex = 11;
			this.txtVertex_SDEF_R0_Z.Text = "0";
			this.txtVertex_SDEF_R0_Z.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtVertex_SDEF_R1_Y
			// 
			this.txtVertex_SDEF_R1_Y.Location = new System.Drawing.Point(90, 66);
			this.txtVertex_SDEF_R1_Y.Name = "txtVertex_SDEF_R1_Y";
			this.txtVertex_SDEF_R1_Y.Size = new System.Drawing.Size(55, 19);
			this.txtVertex_SDEF_R1_Y.TabIndex = 14;
			this.txtVertex_SDEF_R1_Y.Text = "0";
			this.txtVertex_SDEF_R1_Y.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtVertex_SDEF_R0_Y
			// 
			this.txtVertex_SDEF_R0_Y.Location = new System.Drawing.Point(90, 45);
			this.txtVertex_SDEF_R0_Y.Name = "txtVertex_SDEF_R0_Y";
			this.txtVertex_SDEF_R0_Y.Size = new System.Drawing.Size(55, 19);
			this.txtVertex_SDEF_R0_Y.TabIndex = 10;
			this.txtVertex_SDEF_R0_Y.Text = "0";
			this.txtVertex_SDEF_R0_Y.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtVertex_SDEF_C_Z
			// 
			this.txtVertex_SDEF_C_Z.Location = new System.Drawing.Point(148, 24);
			this.txtVertex_SDEF_C_Z.Name = "txtVertex_SDEF_C_Z";
			this.txtVertex_SDEF_C_Z.Size = new System.Drawing.Size(55, 19);
			this.txtVertex_SDEF_C_Z.TabIndex = 7;
			this.txtVertex_SDEF_C_Z.Text = "0";
			this.txtVertex_SDEF_C_Z.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtVertex_SDEF_R1_X
			// 
			this.txtVertex_SDEF_R1_X.Location = new System.Drawing.Point(32, 66);
			this.txtVertex_SDEF_R1_X.Name = "txtVertex_SDEF_R1_X";
			this.txtVertex_SDEF_R1_X.Size = new System.Drawing.Size(55, 19);
			this.txtVertex_SDEF_R1_X.TabIndex = 13;
			this.txtVertex_SDEF_R1_X.Text = "0";
			this.txtVertex_SDEF_R1_X.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtVertex_SDEF_C_Y
			// 
			this.txtVertex_SDEF_C_Y.Location = new System.Drawing.Point(90, 24);
			this.txtVertex_SDEF_C_Y.Name = "txtVertex_SDEF_C_Y";
			this.txtVertex_SDEF_C_Y.Size = new System.Drawing.Size(55, 19);
			this.txtVertex_SDEF_C_Y.TabIndex = 6;
			this.txtVertex_SDEF_C_Y.Text = "0";
			this.txtVertex_SDEF_C_Y.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtVertex_SDEF_R0_X
			// 
			this.txtVertex_SDEF_R0_X.Location = new System.Drawing.Point(32, 45);
			this.txtVertex_SDEF_R0_X.Name = "txtVertex_SDEF_R0_X";
			this.txtVertex_SDEF_R0_X.Size = new System.Drawing.Size(55, 19);
			this.txtVertex_SDEF_R0_X.TabIndex = 9;
			this.txtVertex_SDEF_R0_X.Text = "0";
			this.txtVertex_SDEF_R0_X.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtVertex_SDEF_C_X
			// 
			this.txtVertex_SDEF_C_X.Location = new System.Drawing.Point(32, 24);
			this.txtVertex_SDEF_C_X.Name = "txtVertex_SDEF_C_X";
			this.txtVertex_SDEF_C_X.Size = new System.Drawing.Size(55, 19);
			this.txtVertex_SDEF_C_X.TabIndex = 5;
			this.txtVertex_SDEF_C_X.Text = "0";
			this.txtVertex_SDEF_C_X.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(9, 18);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(59, 12);
			this.label4.TabIndex = 0;
			this.label4.Text = "変形方式 :";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(165, 17);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(50, 12);
			this.label3.TabIndex = 4;
			this.label3.Text = "权重值";
			// 
			// cmbVertex_Deform
			// 
			this.cmbVertex_Deform.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbVertex_Deform.FormattingEnabled = true;
			this.cmbVertex_Deform.Items.AddRange(new object[] {
            "BDEF1",
            "BDEF2",
            "BDEF4",
            "SDEF",
            "QDEF"});
			this.cmbVertex_Deform.Location = new System.Drawing.Point(18, 35);
			this.cmbVertex_Deform.Name = "cmbVertex_Deform";
			this.cmbVertex_Deform.Size = new System.Drawing.Size(65, 20);
			this.cmbVertex_Deform.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(117, 17);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(34, 12);
			this.label2.TabIndex = 3;
			this.label2.Text = "骨骼";
			// 
			// txtVertex_Weight3
			// 
			this.txtVertex_Weight3.Location = new System.Drawing.Point(157, 101);
			this.txtVertex_Weight3.Name = "txtVertex_Weight3";
			this.txtVertex_Weight3.Size = new System.Drawing.Size(58, 19);
			this.txtVertex_Weight3.TabIndex = 12;
			this.txtVertex_Weight3.Text = "0";
			this.txtVertex_Weight3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtVertex_WeightBone3
			// 
			this.txtVertex_WeightBone3.Location = new System.Drawing.Point(93, 101);
			this.txtVertex_WeightBone3.Name = "txtVertex_WeightBone3";
			this.txtVertex_WeightBone3.Size = new System.Drawing.Size(58, 19);
			this.txtVertex_WeightBone3.TabIndex = 11;
			this.txtVertex_WeightBone3.Text = "0";
			this.txtVertex_WeightBone3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// btnVertex_NormalizeWeight
			// 
			this.btnVertex_NormalizeWeight.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnVertex_NormalizeWeight.Location = new System.Drawing.Point(25, 82);
			this.btnVertex_NormalizeWeight.Name = "btnVertex_NormalizeWeight";
			this.btnVertex_NormalizeWeight.Size = new System.Drawing.Size(61, 18);
			this.btnVertex_NormalizeWeight.TabIndex = 2;
			this.btnVertex_NormalizeWeight.Text = "标准化";
			this.btnVertex_NormalizeWeight.UseVisualStyleBackColor = true;
			// 
			// txtVertex_Weight2
			// 
			this.txtVertex_Weight2.Location = new System.Drawing.Point(157, 78);
			this.txtVertex_Weight2.Name = "txtVertex_Weight2";
			this.txtVertex_Weight2.Size = new System.Drawing.Size(58, 19);
			this.txtVertex_Weight2.TabIndex = 10;
			this.txtVertex_Weight2.Text = "0";
			this.txtVertex_Weight2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtVertex_WeightBone2
			// 
			this.txtVertex_WeightBone2.Location = new System.Drawing.Point(93, 78);
			this.txtVertex_WeightBone2.Name = "txtVertex_WeightBone2";
			this.txtVertex_WeightBone2.Size = new System.Drawing.Size(58, 19);
			this.txtVertex_WeightBone2.TabIndex = 9;
			this.txtVertex_WeightBone2.Text = "0";
			this.txtVertex_WeightBone2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtVertex_Weight1
			// 
			this.txtVertex_Weight1.Location = new System.Drawing.Point(157, 55);
			this.txtVertex_Weight1.Name = "txtVertex_Weight1";
			this.txtVertex_Weight1.Size = new System.Drawing.Size(58, 19);
			this.txtVertex_Weight1.TabIndex = 8;
			this.txtVertex_Weight1.Text = "0";
			this.txtVertex_Weight1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtVertex_WeightBone1
			// 
			this.txtVertex_WeightBone1.Location = new System.Drawing.Point(93, 55);
			this.txtVertex_WeightBone1.Name = "txtVertex_WeightBone1";
			this.txtVertex_WeightBone1.Size = new System.Drawing.Size(58, 19);
			this.txtVertex_WeightBone1.TabIndex = 7;
			this.txtVertex_WeightBone1.Text = "0";
			this.txtVertex_WeightBone1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtVertex_Weight0
			// 
			this.txtVertex_Weight0.Location = new System.Drawing.Point(157, 32);
			this.txtVertex_Weight0.Name = "txtVertex_Weight0";
			this.txtVertex_Weight0.Size = new System.Drawing.Size(58, 19);
			this.txtVertex_Weight0.TabIndex = 6;
			this.txtVertex_Weight0.Text = "0";
			this.txtVertex_Weight0.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtVertex_WeightBone0
			// 
			this.txtVertex_WeightBone0.Location = new System.Drawing.Point(93, 32);
			this.txtVertex_WeightBone0.Name = "txtVertex_WeightBone0";
			this.txtVertex_WeightBone0.Size = new System.Drawing.Size(58, 19);
			this.txtVertex_WeightBone0.TabIndex = 5;
			this.txtVertex_WeightBone0.Text = "0";
			this.txtVertex_WeightBone0.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lblVertex_Count
			// 
			this.lblVertex_Count.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblVertex_Count.Location = new System.Drawing.Point(70, 15);
			this.lblVertex_Count.Name = "lblVertex_Count";
			this.lblVertex_Count.Size = new System.Drawing.Size(100, 12);
			this.lblVertex_Count.TabIndex = 1;
			this.lblVertex_Count.Text = "0";
			this.lblVertex_Count.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtVertex_Jump
			// 
			this.txtVertex_Jump.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.txtVertex_Jump.Location = new System.Drawing.Point(10, 8);
			this.txtVertex_Jump.Name = "txtVertex_Jump";
			this.txtVertex_Jump.Size = new System.Drawing.Size(54, 19);
			this.txtVertex_Jump.TabIndex = 0;
			this.txtVertex_Jump.Text = "0";
			this.txtVertex_Jump.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// elementHost1
			// 
			this.elementHost1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.elementHost1.ContextMenuStrip = this.contextVertex;
			this.elementHost1.Location = new System.Drawing.Point(10, 30);
			this.elementHost1.Name = "elementHost1";
			this.elementHost1.Size = new System.Drawing.Size(160, 274);
			this.elementHost1.TabIndex = 2;
			this.elementHost1.Text = "elementHost1";
			this.elementHost1.Child = this.lstVertexHost;
			// 
			// contextVertex
			// 
			this.contextVertex.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMenuItem_Vertex_Save,
            this.CMenuItem_Vertex_Load,
            this.toolStripSeparator22,
            this.CMenuItem_Vertex_SaveClip,
            this.CMenuItem_Vertex_LoadClip});
			this.contextVertex.Name = "contextBone2";
			this.contextVertex.Size = new System.Drawing.Size(310, 98);
			// 
			// CMenuItem_Vertex_Save
			// 
			this.CMenuItem_Vertex_Save.Name = "CMenuItem_Vertex_Save";
			this.CMenuItem_Vertex_Save.Size = new System.Drawing.Size(309, 22);
			this.CMenuItem_Vertex_Save.Text = "往CSV文件保存(&S)";
			// 
			// CMenuItem_Vertex_Load
			// 
			this.CMenuItem_Vertex_Load.Name = "CMenuItem_Vertex_Load";
			this.CMenuItem_Vertex_Load.Size = new System.Drawing.Size(309, 22);
			this.CMenuItem_Vertex_Load.Text = "从CSV文件中追加／更新(&O)";
			// 
			// toolStripSeparator22
			// 
			this.toolStripSeparator22.Name = "toolStripSeparator22";
			this.toolStripSeparator22.Size = new System.Drawing.Size(306, 6);
			// 
			// CMenuItem_Vertex_SaveClip
			// 
			this.CMenuItem_Vertex_SaveClip.Name = "CMenuItem_Vertex_SaveClip";
			this.CMenuItem_Vertex_SaveClip.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control)));
			this.CMenuItem_Vertex_SaveClip.Size = new System.Drawing.Size(309, 22);
			this.CMenuItem_Vertex_SaveClip.Text = "徃剪切板复制(&C)";
			// 
			// CMenuItem_Vertex_LoadClip
			// 
			this.CMenuItem_Vertex_LoadClip.Name = "CMenuItem_Vertex_LoadClip";
			this.CMenuItem_Vertex_LoadClip.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control)));
			this.CMenuItem_Vertex_LoadClip.Size = new System.Drawing.Size(309, 22);
			this.CMenuItem_Vertex_LoadClip.Text = "从剪切板中追加／更新(&V)";
			// 
			// tabPage3
			// 
			this.tabPage3.BackColor = System.Drawing.SystemColors.Control;
			this.tabPage3.Controls.Add(this.grpFaceProc);
			this.tabPage3.Controls.Add(this.lblFace_FaceNormal);
			this.tabPage3.Controls.Add(this.lblFace_Normal);
			this.tabPage3.Controls.Add(this.txtFace_V2);
			this.tabPage3.Controls.Add(this.txtFace_V1);
			this.tabPage3.Controls.Add(this.txtFace_V0);
			this.tabPage3.Controls.Add(this.lblFace_Vertex);
			this.tabPage3.Controls.Add(this.lblFace_Count);
			this.tabPage3.Controls.Add(this.txtFace_Jump);
			this.tabPage3.Controls.Add(this.elementHost2);
			this.tabPage3.Location = new System.Drawing.Point(4, 22);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Size = new System.Drawing.Size(636, 310);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = "面";
			// 
			// grpFaceProc
			// 
			this.grpFaceProc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.grpFaceProc.Controls.Add(this.btnFace_NormalVCopy);
			this.grpFaceProc.Controls.Add(this.chkFace_NormalReverse);
			this.grpFaceProc.Controls.Add(this.btnFace_Normalize);
			this.grpFaceProc.Controls.Add(this.btnFace_Reverse);
			this.grpFaceProc.Location = new System.Drawing.Point(201, 109);
			this.grpFaceProc.Name = "grpFaceProc";
			this.grpFaceProc.Size = new System.Drawing.Size(222, 132);
			this.grpFaceProc.TabIndex = 9;
			this.grpFaceProc.TabStop = false;
			this.grpFaceProc.Text = "面处理";
			// 
			// btnFace_NormalVCopy
			// 
			this.btnFace_NormalVCopy.Location = new System.Drawing.Point(12, 95);
			this.btnFace_NormalVCopy.Name = "btnFace_NormalVCopy";
			this.btnFace_NormalVCopy.Size = new System.Drawing.Size(127, 23);
			this.btnFace_NormalVCopy.TabIndex = 10;
			this.btnFace_NormalVCopy.Text = "复制面法线的矢量";
			this.btnFace_NormalVCopy.UseVisualStyleBackColor = true;
			// 
			// chkFace_NormalReverse
			// 
			this.chkFace_NormalReverse.AutoSize = true;
			this.chkFace_NormalReverse.Checked = true;
			this.chkFace_NormalReverse.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkFace_NormalReverse.Location = new System.Drawing.Point(115, 30);
			this.chkFace_NormalReverse.Name = "chkFace_NormalReverse";
			this.chkFace_NormalReverse.Size = new System.Drawing.Size(96, 16);
			this.chkFace_NormalReverse.TabIndex = 2;
			this.chkFace_NormalReverse.Text = "翻转顶点法线";
			this.chkFace_NormalReverse.UseVisualStyleBackColor = true;
			// 
			// btnFace_Normalize
			// 
			this.btnFace_Normalize.Location = new System.Drawing.Point(12, 60);
			this.btnFace_Normalize.Name = "btnFace_Normalize";
			this.btnFace_Normalize.Size = new System.Drawing.Size(118, 23);
			this.btnFace_Normalize.TabIndex = 1;
			this.btnFace_Normalize.Text = "升序化顶点参照";
			this.btnFace_Normalize.UseVisualStyleBackColor = true;
			// 
			// btnFace_Reverse
			// 
			this.btnFace_Reverse.Location = new System.Drawing.Point(12, 25);
			this.btnFace_Reverse.Name = "btnFace_Reverse";
			this.btnFace_Reverse.Size = new System.Drawing.Size(98, 23);
			this.btnFace_Reverse.TabIndex = 0;
			this.btnFace_Reverse.Text = "翻转正反面";
			this.btnFace_Reverse.UseVisualStyleBackColor = true;
			// 
			// lblFace_FaceNormal
			// 
			this.lblFace_FaceNormal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblFace_FaceNormal.Location = new System.Drawing.Point(263, 75);
			this.lblFace_FaceNormal.Name = "lblFace_FaceNormal";
			this.lblFace_FaceNormal.Size = new System.Drawing.Size(349, 12);
			this.lblFace_FaceNormal.TabIndex = 8;
			this.lblFace_FaceNormal.Text = "(0, 0, 0)";
			this.lblFace_FaceNormal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblFace_Normal
			// 
			this.lblFace_Normal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblFace_Normal.AutoSize = true;
			this.lblFace_Normal.Location = new System.Drawing.Point(211, 75);
			this.lblFace_Normal.Name = "lblFace_Normal";
			this.lblFace_Normal.Size = new System.Drawing.Size(47, 12);
			this.lblFace_Normal.TabIndex = 7;
			this.lblFace_Normal.Text = "面法线 :";
			// 
			// txtFace_V2
			// 
			this.txtFace_V2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.txtFace_V2.Location = new System.Drawing.Point(410, 36);
			this.txtFace_V2.Name = "txtFace_V2";
			this.txtFace_V2.Size = new System.Drawing.Size(67, 19);
			this.txtFace_V2.TabIndex = 6;
			this.txtFace_V2.Text = "0";
			this.txtFace_V2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtFace_V1
			// 
			this.txtFace_V1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.txtFace_V1.Location = new System.Drawing.Point(337, 36);
			this.txtFace_V1.Name = "txtFace_V1";
			this.txtFace_V1.Size = new System.Drawing.Size(67, 19);
			this.txtFace_V1.TabIndex = 5;
			this.txtFace_V1.Text = "0";
			this.txtFace_V1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtFace_V0
			// 
			this.txtFace_V0.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.txtFace_V0.Location = new System.Drawing.Point(264, 36);
			this.txtFace_V0.Name = "txtFace_V0";
			this.txtFace_V0.Size = new System.Drawing.Size(67, 19);
			this.txtFace_V0.TabIndex = 4;
			this.txtFace_V0.Text = "0";
			this.txtFace_V0.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lblFace_Vertex
			// 
			this.lblFace_Vertex.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblFace_Vertex.AutoSize = true;
			this.lblFace_Vertex.ContextMenuStrip = this.contextValueCopy;
			this.lblFace_Vertex.Location = new System.Drawing.Point(199, 39);
			this.lblFace_Vertex.Name = "lblFace_Vertex";
			this.lblFace_Vertex.Size = new System.Drawing.Size(59, 12);
			this.lblFace_Vertex.TabIndex = 3;
			this.lblFace_Vertex.Text = "参照顶点 :";
			// 
			// lblFace_Count
			// 
			this.lblFace_Count.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblFace_Count.Location = new System.Drawing.Point(70, 15);
			this.lblFace_Count.Name = "lblFace_Count";
			this.lblFace_Count.Size = new System.Drawing.Size(100, 12);
			this.lblFace_Count.TabIndex = 1;
			this.lblFace_Count.Text = "0";
			this.lblFace_Count.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtFace_Jump
			// 
			this.txtFace_Jump.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.txtFace_Jump.Location = new System.Drawing.Point(10, 8);
			this.txtFace_Jump.Name = "txtFace_Jump";
			this.txtFace_Jump.Size = new System.Drawing.Size(54, 19);
			this.txtFace_Jump.TabIndex = 0;
			this.txtFace_Jump.Text = "0";
			this.txtFace_Jump.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// elementHost2
			// 
			this.elementHost2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.elementHost2.Location = new System.Drawing.Point(10, 30);
			this.elementHost2.Name = "elementHost2";
			this.elementHost2.Size = new System.Drawing.Size(160, 274);
			this.elementHost2.TabIndex = 2;
			this.elementHost2.Text = "elementHost2";
			this.elementHost2.Child = this.lstFaceHost;
			// 
			// tabPage4
			// 
			this.tabPage4.BackColor = System.Drawing.SystemColors.Control;
			this.tabPage4.Controls.Add(this.ledMaterial);
			this.tabPage4.Controls.Add(this.lblMaterial_FaceCount);
			this.tabPage4.Controls.Add(this.label26);
			this.tabPage4.Controls.Add(this.groupBox4);
			this.tabPage4.Controls.Add(this.groupBox3);
			this.tabPage4.Controls.Add(this.groupBox2);
			this.tabPage4.Controls.Add(this.groupBox1);
			this.tabPage4.Controls.Add(this.txtMaterial_Name);
			this.tabPage4.Controls.Add(this.label15);
			this.tabPage4.Controls.Add(this.jeMaterialName);
			this.tabPage4.Controls.Add(this.lstMaterial);
			this.tabPage4.Controls.Add(this.lblMaterial_Count);
			this.tabPage4.Controls.Add(this.txtMaterial_Jump);
			this.tabPage4.Location = new System.Drawing.Point(4, 22);
			this.tabPage4.Name = "tabPage4";
			this.tabPage4.Size = new System.Drawing.Size(636, 310);
			this.tabPage4.TabIndex = 3;
			this.tabPage4.Text = "材质";
			// 
			// ledMaterial
			// 
			((System.Windows.Forms.Control)(this.ledMaterial)).Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			((System.Windows.Forms.Control)(this.ledMaterial)).Location = new System.Drawing.Point(10, 286);
			((System.Windows.Forms.Control)(this.ledMaterial)).Name = "ledMaterial";
			((System.Windows.Forms.Control)(this.ledMaterial)).Size = new System.Drawing.Size(160, 20);
			((System.Windows.Forms.Control)(this.ledMaterial)).TabIndex = 12;
			// 
			// lblMaterial_FaceCount
			// 
			this.lblMaterial_FaceCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblMaterial_FaceCount.Location = new System.Drawing.Point(540, 17);
			this.lblMaterial_FaceCount.Name = "lblMaterial_FaceCount";
			this.lblMaterial_FaceCount.Size = new System.Drawing.Size(88, 12);
			this.lblMaterial_FaceCount.TabIndex = 7;
			this.lblMaterial_FaceCount.Text = "0";
			// 
			// label26
			// 
			this.label26.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label26.AutoSize = true;
			this.label26.Location = new System.Drawing.Point(500, 17);
			this.label26.Name = "label26";
			this.label26.Size = new System.Drawing.Size(35, 12);
			this.label26.TabIndex = 6;
			this.label26.Text = "面数 :";
			// 
			// groupBox4
			// 
			this.groupBox4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox4.Controls.Add(this.cmbMaterial_Flag_ExDraw);
			this.groupBox4.Controls.Add(this.chkMaterial_Flag_VertexColor);
			this.groupBox4.Controls.Add(this.chkMaterial_Flag_Self);
			this.groupBox4.Controls.Add(this.chkMaterial_Flag_SelfMap);
			this.groupBox4.Controls.Add(this.chkMaterial_Flag_Shadow);
			this.groupBox4.Controls.Add(this.chkMaterial_Flag_BothDraw);
			this.groupBox4.Location = new System.Drawing.Point(176, 130);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(223, 68);
			this.groupBox4.TabIndex = 9;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "描绘";
			// 
			// cmbMaterial_Flag_ExDraw
			// 
			this.cmbMaterial_Flag_ExDraw.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbMaterial_Flag_ExDraw.FormattingEnabled = true;
			this.cmbMaterial_Flag_ExDraw.Items.AddRange(new object[] {
            "Tri",
            "Point",
            "Line"});
			this.cmbMaterial_Flag_ExDraw.Location = new System.Drawing.Point(156, 16);
			this.cmbMaterial_Flag_ExDraw.Name = "cmbMaterial_Flag_ExDraw";
			this.cmbMaterial_Flag_ExDraw.Size = new System.Drawing.Size(53, 20);
			this.cmbMaterial_Flag_ExDraw.TabIndex = 4;
			// 
			// chkMaterial_Flag_VertexColor
			// 
			this.chkMaterial_Flag_VertexColor.AutoSize = true;
			this.chkMaterial_Flag_VertexColor.Location = new System.Drawing.Point(160, 42);
			this.chkMaterial_Flag_VertexColor.Name = "chkMaterial_Flag_VertexColor";
			this.chkMaterial_Flag_VertexColor.Size = new System.Drawing.Size(60, 16);
			this.chkMaterial_Flag_VertexColor.TabIndex = 5;
			this.chkMaterial_Flag_VertexColor.Text = "顶点色";
			this.chkMaterial_Flag_VertexColor.UseVisualStyleBackColor = true;
			// 
			// chkMaterial_Flag_Self
			// 
			this.chkMaterial_Flag_Self.AutoSize = true;
			this.chkMaterial_Flag_Self.Location = new System.Drawing.Point(94, 42);
			this.chkMaterial_Flag_Self.Name = "chkMaterial_Flag_Self";
			this.chkMaterial_Flag_Self.Size = new System.Drawing.Size(59, 16);
			this.chkMaterial_Flag_Self.TabIndex = 3;
			this.chkMaterial_Flag_Self.Text = "本影";
			this.chkMaterial_Flag_Self.UseVisualStyleBackColor = true;
			// 
			// chkMaterial_Flag_SelfMap
			// 
			this.chkMaterial_Flag_SelfMap.AutoSize = true;
			this.chkMaterial_Flag_SelfMap.Location = new System.Drawing.Point(10, 42);
			this.chkMaterial_Flag_SelfMap.Name = "chkMaterial_Flag_SelfMap";
			this.chkMaterial_Flag_SelfMap.Size = new System.Drawing.Size(82, 16);
			this.chkMaterial_Flag_SelfMap.TabIndex = 2;
			this.chkMaterial_Flag_SelfMap.Text = "本影标示";
			this.chkMaterial_Flag_SelfMap.UseVisualStyleBackColor = true;
			// 
			// chkMaterial_Flag_Shadow
			// 
			this.chkMaterial_Flag_Shadow.AutoSize = true;
			this.chkMaterial_Flag_Shadow.Location = new System.Drawing.Point(92, 18);
			this.chkMaterial_Flag_Shadow.Name = "chkMaterial_Flag_Shadow";
			this.chkMaterial_Flag_Shadow.Size = new System.Drawing.Size(60, 16);
			this.chkMaterial_Flag_Shadow.TabIndex = 1;
			this.chkMaterial_Flag_Shadow.Text = "地面影";
			this.chkMaterial_Flag_Shadow.UseVisualStyleBackColor = true;
			// 
			// chkMaterial_Flag_BothDraw
			// 
			this.chkMaterial_Flag_BothDraw.AutoSize = true;
			this.chkMaterial_Flag_BothDraw.Location = new System.Drawing.Point(10, 18);
			this.chkMaterial_Flag_BothDraw.Name = "chkMaterial_Flag_BothDraw";
			this.chkMaterial_Flag_BothDraw.Size = new System.Drawing.Size(72, 16);
			this.chkMaterial_Flag_BothDraw.TabIndex = 0;
			this.chkMaterial_Flag_BothDraw.Text = "描绘两面";
			this.chkMaterial_Flag_BothDraw.UseVisualStyleBackColor = true;
			// 
			// groupBox3
			// 
			this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox3.Controls.Add(this.label16);
			this.groupBox3.Controls.Add(this.cmbMaterial_SphMode);
			this.groupBox3.Controls.Add(this.cmbMaterial_SysToon);
			this.groupBox3.Controls.Add(this.pictToon);
			this.groupBox3.Controls.Add(this.pictSph);
			this.groupBox3.Controls.Add(this.pictTex);
			this.groupBox3.Controls.Add(this.txtMaterial_Toon);
			this.groupBox3.Controls.Add(this.txtMaterial_Memo);
			this.groupBox3.Controls.Add(this.txtMaterial_Sph);
			this.groupBox3.Controls.Add(this.label25);
			this.groupBox3.Controls.Add(this.txtMaterial_Tex);
			this.groupBox3.Controls.Add(this.label24);
			this.groupBox3.Controls.Add(this.label23);
			this.groupBox3.Location = new System.Drawing.Point(176, 204);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(452, 98);
			this.groupBox3.TabIndex = 11;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "材质质地／便条";
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.Location = new System.Drawing.Point(18, 76);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(28, 12);
			this.label16.TabIndex = 8;
			this.label16.Text = "便条 :";
			// 
			// cmbMaterial_SphMode
			// 
			this.cmbMaterial_SphMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbMaterial_SphMode.FormattingEnabled = true;
			this.cmbMaterial_SphMode.Items.AddRange(new object[] {
            "- 无效",
            "x 乘法sphere",
            "+ 加法sphere",
            "副Tex"});
			this.cmbMaterial_SphMode.Location = new System.Drawing.Point(243, 44);
			this.cmbMaterial_SphMode.Name = "cmbMaterial_SphMode";
			this.cmbMaterial_SphMode.Size = new System.Drawing.Size(87, 20);
			this.cmbMaterial_SphMode.TabIndex = 7;
			// 
			// cmbMaterial_SysToon
			// 
			this.cmbMaterial_SysToon.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbMaterial_SysToon.DropDownWidth = 110;
			this.cmbMaterial_SysToon.FormattingEnabled = true;
			this.cmbMaterial_SysToon.Items.AddRange(new object[] {
            "-",
            "toon01.bmp",
            "toon02.bmp",
            "toon03.bmp",
            "toon04.bmp",
            "toon05.bmp",
            "toon06.bmp",
            "toon07.bmp",
            "toon08.bmp",
            "toon09.bmp",
            "toon10.bmp"});
			this.cmbMaterial_SysToon.Location = new System.Drawing.Point(336, 39);
			this.cmbMaterial_SysToon.Name = "cmbMaterial_SysToon";
			this.cmbMaterial_SysToon.Size = new System.Drawing.Size(110, 20);
			this.cmbMaterial_SysToon.TabIndex = 7;
			// 
			// pictToon
			// 
			this.pictToon.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.pictToon.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictToon.Location = new System.Drawing.Point(419, 15);
			this.pictToon.Name = "pictToon";
			this.pictToon.Size = new System.Drawing.Size(22, 22);
			this.pictToon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictToon.TabIndex = 19;
			this.pictToon.TabStop = false;
			// 
			// pictSph
			// 
			this.pictSph.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pictSph.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
			this.pictSph.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictSph.Location = new System.Drawing.Point(215, 42);
			this.pictSph.Name = "pictSph";
			this.pictSph.Size = new System.Drawing.Size(22, 22);
			this.pictSph.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictSph.TabIndex = 19;
			this.pictSph.TabStop = false;
			// 
			// pictTex
			// 
			this.pictTex.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pictTex.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.pictTex.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictTex.Location = new System.Drawing.Point(215, 15);
			this.pictTex.Name = "pictTex";
			this.pictTex.Size = new System.Drawing.Size(22, 22);
			this.pictTex.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictTex.TabIndex = 19;
			this.pictTex.TabStop = false;
			// 
			// txtMaterial_Toon
			// 
			this.txtMaterial_Toon.Location = new System.Drawing.Point(283, 18);
			this.txtMaterial_Toon.Name = "txtMaterial_Toon";
			this.txtMaterial_Toon.Size = new System.Drawing.Size(130, 19);
			this.txtMaterial_Toon.TabIndex = 5;
			// 
			// txtMaterial_Memo
			// 
			this.txtMaterial_Memo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.txtMaterial_Memo.Location = new System.Drawing.Point(49, 73);
			this.txtMaterial_Memo.MaxLength = 0;
			this.txtMaterial_Memo.Multiline = true;
			this.txtMaterial_Memo.Name = "txtMaterial_Memo";
			this.txtMaterial_Memo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtMaterial_Memo.Size = new System.Drawing.Size(397, 19);
			this.txtMaterial_Memo.TabIndex = 9;
			// 
			// txtMaterial_Sph
			// 
			this.txtMaterial_Sph.Location = new System.Drawing.Point(49, 45);
			this.txtMaterial_Sph.Name = "txtMaterial_Sph";
			this.txtMaterial_Sph.Size = new System.Drawing.Size(161, 19);
			this.txtMaterial_Sph.TabIndex = 3;
			// 
			// label25
			// 
			this.label25.AutoSize = true;
			this.label25.Location = new System.Drawing.Point(245, 21);
			this.label25.Name = "label25";
			this.label25.Size = new System.Drawing.Size(36, 12);
			this.label25.TabIndex = 4;
			this.label25.Text = "Toon :";
			// 
			// txtMaterial_Tex
			// 
			this.txtMaterial_Tex.Location = new System.Drawing.Point(49, 18);
			this.txtMaterial_Tex.Name = "txtMaterial_Tex";
			this.txtMaterial_Tex.Size = new System.Drawing.Size(161, 19);
			this.txtMaterial_Tex.TabIndex = 1;
			// 
			// label24
			// 
			this.label24.AutoSize = true;
			this.label24.Location = new System.Drawing.Point(8, 47);
			this.label24.Name = "label24";
			this.label24.Size = new System.Drawing.Size(38, 12);
			this.label24.TabIndex = 2;
			this.label24.Text = "高光贴图 :";
			// 
			// label23
			// 
			this.label23.AutoSize = true;
			this.label23.Location = new System.Drawing.Point(16, 21);
			this.label23.Name = "label23";
			this.label23.Size = new System.Drawing.Size(30, 12);
			this.label23.TabIndex = 0;
			this.label23.Text = "Tex :";
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox2.Controls.Add(this.label21);
			this.groupBox2.Controls.Add(this.chkMaterial_Edge);
			this.groupBox2.Controls.Add(this.txtMaterial_EdgeCol_B);
			this.groupBox2.Controls.Add(this.txtMaterial_EdgeSize);
			this.groupBox2.Controls.Add(this.pictMaterial_EdgeCol);
			this.groupBox2.Controls.Add(this.txtMaterial_EdgeCol_A);
			this.groupBox2.Controls.Add(this.txtMaterial_EdgeCol_R);
			this.groupBox2.Controls.Add(this.txtMaterial_EdgeCol_G);
			this.groupBox2.Controls.Add(this.label22);
			this.groupBox2.Location = new System.Drawing.Point(405, 130);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(223, 68);
			this.groupBox2.TabIndex = 10;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "轮廓线(輪郭)";
			// 
			// label21
			// 
			this.label21.AutoSize = true;
			this.label21.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label21.Location = new System.Drawing.Point(207, 27);
			this.label21.Margin = new System.Windows.Forms.Padding(0);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(12, 11);
			this.label21.TabIndex = 7;
			this.label21.Text = "A";
			// 
			// chkMaterial_Edge
			// 
			this.chkMaterial_Edge.AutoSize = true;
			this.chkMaterial_Edge.Location = new System.Drawing.Point(12, 18);
			this.chkMaterial_Edge.Name = "chkMaterial_Edge";
			this.chkMaterial_Edge.Size = new System.Drawing.Size(48, 16);
			this.chkMaterial_Edge.TabIndex = 0;
			this.chkMaterial_Edge.Text = "有効";
			this.chkMaterial_Edge.UseVisualStyleBackColor = true;
			// 
			// txtMaterial_EdgeCol_B
			// 
			this.txtMaterial_EdgeCol_B.Location = new System.Drawing.Point(114, 40);
			this.txtMaterial_EdgeCol_B.Name = "txtMaterial_EdgeCol_B";
			this.txtMaterial_EdgeCol_B.Size = new System.Drawing.Size(49, 19);
			this.txtMaterial_EdgeCol_B.TabIndex = 5;
			this.txtMaterial_EdgeCol_B.Text = "0";
			this.txtMaterial_EdgeCol_B.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtMaterial_EdgeSize
			// 
			this.txtMaterial_EdgeSize.Location = new System.Drawing.Point(152, 15);
			this.txtMaterial_EdgeSize.Name = "txtMaterial_EdgeSize";
			this.txtMaterial_EdgeSize.Size = new System.Drawing.Size(49, 19);
			this.txtMaterial_EdgeSize.TabIndex = 2;
			this.txtMaterial_EdgeSize.Text = "0";
			this.txtMaterial_EdgeSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// pictMaterial_EdgeCol
			// 
			this.pictMaterial_EdgeCol.BackColor = System.Drawing.SystemColors.Control;
			this.pictMaterial_EdgeCol.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictMaterial_EdgeCol.ContextMenuStrip = this.contextValueCopy;
			this.pictMaterial_EdgeCol.Location = new System.Drawing.Point(62, 15);
			this.pictMaterial_EdgeCol.Name = "pictMaterial_EdgeCol";
			this.pictMaterial_EdgeCol.Size = new System.Drawing.Size(37, 19);
			this.pictMaterial_EdgeCol.TabIndex = 21;
			this.pictMaterial_EdgeCol.TabStop = false;
			// 
			// txtMaterial_EdgeCol_A
			// 
			this.txtMaterial_EdgeCol_A.Location = new System.Drawing.Point(166, 40);
			this.txtMaterial_EdgeCol_A.Name = "txtMaterial_EdgeCol_A";
			this.txtMaterial_EdgeCol_A.Size = new System.Drawing.Size(49, 19);
			this.txtMaterial_EdgeCol_A.TabIndex = 6;
			this.txtMaterial_EdgeCol_A.Text = "0";
			this.txtMaterial_EdgeCol_A.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtMaterial_EdgeCol_R
			// 
			this.txtMaterial_EdgeCol_R.Location = new System.Drawing.Point(10, 40);
			this.txtMaterial_EdgeCol_R.Name = "txtMaterial_EdgeCol_R";
			this.txtMaterial_EdgeCol_R.Size = new System.Drawing.Size(49, 19);
			this.txtMaterial_EdgeCol_R.TabIndex = 3;
			this.txtMaterial_EdgeCol_R.Text = "0";
			this.txtMaterial_EdgeCol_R.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtMaterial_EdgeCol_G
			// 
			this.txtMaterial_EdgeCol_G.Location = new System.Drawing.Point(62, 40);
			this.txtMaterial_EdgeCol_G.Name = "txtMaterial_EdgeCol_G";
			this.txtMaterial_EdgeCol_G.Size = new System.Drawing.Size(49, 19);
			this.txtMaterial_EdgeCol_G.TabIndex = 4;
			this.txtMaterial_EdgeCol_G.Text = "0";
			this.txtMaterial_EdgeCol_G.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label22
			// 
			this.label22.AutoSize = true;
			this.label22.Location = new System.Drawing.Point(109, 18);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(40, 12);
			this.label22.TabIndex = 1;
			this.label22.Text = "尺寸 :";
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.label43);
			this.groupBox1.Controls.Add(this.label78);
			this.groupBox1.Controls.Add(this.label77);
			this.groupBox1.Controls.Add(this.label76);
			this.groupBox1.Controls.Add(this.chkMaterial_SyncDiffAmb);
			this.groupBox1.Controls.Add(this.txtMaterial_Spe_Pw);
			this.groupBox1.Controls.Add(this.txtMaterial_Dif_A);
			this.groupBox1.Controls.Add(this.txtMaterial_Amb_B);
			this.groupBox1.Controls.Add(this.txtMaterial_Spe_B);
			this.groupBox1.Controls.Add(this.txtMaterial_Dif_B);
			this.groupBox1.Controls.Add(this.txtMaterial_Amb_G);
			this.groupBox1.Controls.Add(this.txtMaterial_Spe_G);
			this.groupBox1.Controls.Add(this.txtMaterial_Dif_G);
			this.groupBox1.Controls.Add(this.txtMaterial_Amb_R);
			this.groupBox1.Controls.Add(this.txtMaterial_Spe_R);
			this.groupBox1.Controls.Add(this.txtMaterial_Dif_R);
			this.groupBox1.Controls.Add(this.label20);
			this.groupBox1.Controls.Add(this.label19);
			this.groupBox1.Controls.Add(this.lblMaterial_AmbLabel);
			this.groupBox1.Controls.Add(this.pictMaterial_Amb);
			this.groupBox1.Controls.Add(this.lblMaterial_SpeLabel);
			this.groupBox1.Controls.Add(this.pictMaterial_Spe);
			this.groupBox1.Controls.Add(this.lblMaterial_DifLabel);
			this.groupBox1.Controls.Add(this.pictMaterial_Dif);
			this.groupBox1.Location = new System.Drawing.Point(176, 36);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(446, 88);
			this.groupBox1.TabIndex = 8;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "材质色";
			// 
			// label43
			// 
			this.label43.AutoSize = true;
			this.label43.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label43.Location = new System.Drawing.Point(419, 11);
			this.label43.Name = "label43";
			this.label43.Size = new System.Drawing.Size(12, 11);
			this.label43.TabIndex = 22;
			this.label43.Text = "A";
			// 
			// label78
			// 
			this.label78.AutoSize = true;
			this.label78.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label78.Location = new System.Drawing.Point(291, 11);
			this.label78.Name = "label78";
			this.label78.Size = new System.Drawing.Size(12, 11);
			this.label78.TabIndex = 2;
			this.label78.Text = "B";
			// 
			// label77
			// 
			this.label77.AutoSize = true;
			this.label77.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label77.Location = new System.Drawing.Point(229, 11);
			this.label77.Name = "label77";
			this.label77.Size = new System.Drawing.Size(12, 11);
			this.label77.TabIndex = 1;
			this.label77.Text = "G";
			// 
			// label76
			// 
			this.label76.AutoSize = true;
			this.label76.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label76.Location = new System.Drawing.Point(167, 11);
			this.label76.Name = "label76";
			this.label76.Size = new System.Drawing.Size(12, 11);
			this.label76.TabIndex = 0;
			this.label76.Text = "R";
			// 
			// chkMaterial_SyncDiffAmb
			// 
			this.chkMaterial_SyncDiffAmb.AutoSize = true;
			this.chkMaterial_SyncDiffAmb.Location = new System.Drawing.Point(329, 66);
			this.chkMaterial_SyncDiffAmb.Name = "chkMaterial_SyncDiffAmb";
			this.chkMaterial_SyncDiffAmb.Size = new System.Drawing.Size(102, 16);
			this.chkMaterial_SyncDiffAmb.TabIndex = 19;
			this.chkMaterial_SyncDiffAmb.Text = "同步扩散-环境";
			this.chkMaterial_SyncDiffAmb.UseVisualStyleBackColor = true;
			// 
			// txtMaterial_Spe_Pw
			// 
			this.txtMaterial_Spe_Pw.Location = new System.Drawing.Point(382, 43);
			this.txtMaterial_Spe_Pw.Name = "txtMaterial_Spe_Pw";
			this.txtMaterial_Spe_Pw.Size = new System.Drawing.Size(49, 19);
			this.txtMaterial_Spe_Pw.TabIndex = 18;
			this.txtMaterial_Spe_Pw.Text = "0";
			this.txtMaterial_Spe_Pw.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtMaterial_Dif_A
			// 
			this.txtMaterial_Dif_A.Location = new System.Drawing.Point(382, 22);
			this.txtMaterial_Dif_A.Name = "txtMaterial_Dif_A";
			this.txtMaterial_Dif_A.Size = new System.Drawing.Size(49, 19);
			this.txtMaterial_Dif_A.TabIndex = 16;
			this.txtMaterial_Dif_A.Text = "0";
			this.txtMaterial_Dif_A.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtMaterial_Amb_B
			// 
			this.txtMaterial_Amb_B.Location = new System.Drawing.Point(243, 65);
			this.txtMaterial_Amb_B.Name = "txtMaterial_Amb_B";
			this.txtMaterial_Amb_B.Size = new System.Drawing.Size(60, 19);
			this.txtMaterial_Amb_B.TabIndex = 14;
			this.txtMaterial_Amb_B.Text = "0";
			this.txtMaterial_Amb_B.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtMaterial_Spe_B
			// 
			this.txtMaterial_Spe_B.Location = new System.Drawing.Point(243, 43);
			this.txtMaterial_Spe_B.Name = "txtMaterial_Spe_B";
			this.txtMaterial_Spe_B.Size = new System.Drawing.Size(60, 19);
			this.txtMaterial_Spe_B.TabIndex = 10;
			this.txtMaterial_Spe_B.Text = "0";
			this.txtMaterial_Spe_B.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtMaterial_Dif_B
			// 
			this.txtMaterial_Dif_B.Location = new System.Drawing.Point(243, 22);
			this.txtMaterial_Dif_B.Name = "txtMaterial_Dif_B";
			this.txtMaterial_Dif_B.Size = new System.Drawing.Size(60, 19);
			this.txtMaterial_Dif_B.TabIndex = 6;
			this.txtMaterial_Dif_B.Text = "0";
			this.txtMaterial_Dif_B.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtMaterial_Amb_G
			// 
			this.txtMaterial_Amb_G.Location = new System.Drawing.Point(181, 65);
			this.txtMaterial_Amb_G.Name = "txtMaterial_Amb_G";
			this.txtMaterial_Amb_G.Size = new System.Drawing.Size(60, 19);
			this.txtMaterial_Amb_G.TabIndex = 13;
			this.txtMaterial_Amb_G.Text = "0";
			this.txtMaterial_Amb_G.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtMaterial_Spe_G
			// 
			this.txtMaterial_Spe_G.Location = new System.Drawing.Point(181, 43);
			this.txtMaterial_Spe_G.Name = "txtMaterial_Spe_G";
			this.txtMaterial_Spe_G.Size = new System.Drawing.Size(60, 19);
			this.txtMaterial_Spe_G.TabIndex = 9;
			this.txtMaterial_Spe_G.Text = "0";
			this.txtMaterial_Spe_G.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtMaterial_Dif_G
			// 
			this.txtMaterial_Dif_G.Location = new System.Drawing.Point(181, 22);
			this.txtMaterial_Dif_G.Name = "txtMaterial_Dif_G";
			this.txtMaterial_Dif_G.Size = new System.Drawing.Size(60, 19);
			this.txtMaterial_Dif_G.TabIndex = 5;
			this.txtMaterial_Dif_G.Text = "0";
			this.txtMaterial_Dif_G.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtMaterial_Amb_R
			// 
			this.txtMaterial_Amb_R.Location = new System.Drawing.Point(119, 65);
			this.txtMaterial_Amb_R.Name = "txtMaterial_Amb_R";
			this.txtMaterial_Amb_R.Size = new System.Drawing.Size(60, 19);
			this.txtMaterial_Amb_R.TabIndex = 12;
			this.txtMaterial_Amb_R.Text = "0";
			this.txtMaterial_Amb_R.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtMaterial_Spe_R
			// 
			this.txtMaterial_Spe_R.Location = new System.Drawing.Point(119, 43);
			this.txtMaterial_Spe_R.Name = "txtMaterial_Spe_R";
			this.txtMaterial_Spe_R.Size = new System.Drawing.Size(60, 19);
			this.txtMaterial_Spe_R.TabIndex = 8;
			this.txtMaterial_Spe_R.Text = "0";
			this.txtMaterial_Spe_R.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtMaterial_Dif_R
			// 
			this.txtMaterial_Dif_R.Location = new System.Drawing.Point(119, 22);
			this.txtMaterial_Dif_R.Name = "txtMaterial_Dif_R";
			this.txtMaterial_Dif_R.Size = new System.Drawing.Size(60, 19);
			this.txtMaterial_Dif_R.TabIndex = 4;
			this.txtMaterial_Dif_R.Text = "0";
			this.txtMaterial_Dif_R.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label20
			// 
			this.label20.AutoSize = true;
			this.label20.Location = new System.Drawing.Point(320, 25);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(59, 12);
			this.label20.TabIndex = 15;
			this.label20.Text = "非透视率 :";
			// 
			// label19
			// 
			this.label19.AutoSize = true;
			this.label19.Location = new System.Drawing.Point(320, 46);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(59, 12);
			this.label19.TabIndex = 17;
			this.label19.Text = "反射强度 :";
			// 
			// lblMaterial_AmbLabel
			// 
			this.lblMaterial_AmbLabel.AutoSize = true;
			this.lblMaterial_AmbLabel.ContextMenuStrip = this.contextValueCopy;
			this.lblMaterial_AmbLabel.Location = new System.Drawing.Point(17, 68);
			this.lblMaterial_AmbLabel.Name = "lblMaterial_AmbLabel";
			this.lblMaterial_AmbLabel.Size = new System.Drawing.Size(47, 12);
			this.lblMaterial_AmbLabel.TabIndex = 11;
			this.lblMaterial_AmbLabel.Text = "环境色 :";
			// 
			// pictMaterial_Amb
			// 
			this.pictMaterial_Amb.BackColor = System.Drawing.SystemColors.Control;
			this.pictMaterial_Amb.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictMaterial_Amb.Location = new System.Drawing.Point(71, 65);
			this.pictMaterial_Amb.Name = "pictMaterial_Amb";
			this.pictMaterial_Amb.Size = new System.Drawing.Size(37, 19);
			this.pictMaterial_Amb.TabIndex = 21;
			this.pictMaterial_Amb.TabStop = false;
			// 
			// lblMaterial_SpeLabel
			// 
			this.lblMaterial_SpeLabel.AutoSize = true;
			this.lblMaterial_SpeLabel.ContextMenuStrip = this.contextValueCopy;
			this.lblMaterial_SpeLabel.Location = new System.Drawing.Point(17, 46);
		}
    }
}
