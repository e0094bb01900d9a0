using System;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Drawing;
using System.Collections.Generic;

using PmxEditor;
using PmxLib;

namespace PmxViewForm
{
    partial class TransSlider
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            ClearApSliders();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.MenuItem_File = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Open = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_LoadVpd_PoseA = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_LoadVpd_PoseB = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Edit = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Init = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Undo = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Redo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_SetPoseA = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SetPoseB = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_ReverseAB = new System.Windows.Forms.ToolStripMenuItem();
            this.lblPoseA = new System.Windows.Forms.Label();
            this.lblPoseB = new System.Windows.Forms.Label();
            this.pnlAp = new PmxEditor.SlidePanel();
            this.pSlider = new PmxViewForm.PSliderCtrl();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_File,
            this.MenuItem_Edit});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(284, 26);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // MenuItem_File
            // 
            this.MenuItem_File.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Open,
            this.MenuItem_Save,
            this.toolStripMenuItem2,
            this.MenuItem_LoadVpd_PoseA,
            this.MenuItem_LoadVpd_PoseB});
            this.MenuItem_File.Name = "MenuItem_File";
            this.MenuItem_File.Size = new System.Drawing.Size(85, 22);
            this.MenuItem_File.Text = "文件(&F)";
            // 
            // MenuItem_Open
            // 
            this.MenuItem_Open.Name = "MenuItem_Open";
            this.MenuItem_Open.Size = new System.Drawing.Size(293, 22);
            this.MenuItem_Open.Text = "载入滑块变形(&O)";
            this.MenuItem_Open.Click += new System.EventHandler(this.MenuItem_Open_Click);
            // 
            // MenuItem_Save
            // 
            this.MenuItem_Save.Name = "MenuItem_Save";
            this.MenuItem_Save.Size = new System.Drawing.Size(293, 22);
            this.MenuItem_Save.Text = "保存滑块变形(&S)";
            this.MenuItem_Save.Click += new System.EventHandler(this.MenuItem_Save_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(290, 6);
            // 
            // MenuItem_LoadVpd_PoseA
            // 
            this.MenuItem_LoadVpd_PoseA.Name = "MenuItem_LoadVpd_PoseA";
            this.MenuItem_LoadVpd_PoseA.Size = new System.Drawing.Size(293, 22);
            this.MenuItem_LoadVpd_PoseA.Text = "从Vpd文件获得 - 姿势A(&A)";
            this.MenuItem_LoadVpd_PoseA.Click += new System.EventHandler(this.MenuItem_LoadVpd_PoseA_Click);
            // 
            // MenuItem_LoadVpd_PoseB
            // 
            this.MenuItem_LoadVpd_PoseB.Name = "MenuItem_LoadVpd_PoseB";
            this.MenuItem_LoadVpd_PoseB.Size = new System.Drawing.Size(293, 22);
            this.MenuItem_LoadVpd_PoseB.Text = "从Vpd文件获得 - 姿势B(&B)";
            this.MenuItem_LoadVpd_PoseB.Click += new System.EventHandler(this.MenuItem_LoadVpd_PoseB_Click);
            // 
            // MenuItem_Edit
            // 
            this.MenuItem_Edit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Init,
            this.toolStripMenuItem1,
            this.MenuItem_Undo,
            this.MenuItem_Redo,
            this.toolStripMenuItem3,
            this.MenuItem_SetPoseA,
            this.MenuItem_SetPoseB,
            this.toolStripMenuItem4,
            this.MenuItem_ReverseAB});
            this.MenuItem_Edit.Name = "MenuItem_Edit";
            this.MenuItem_Edit.Size = new System.Drawing.Size(61, 22);
            this.MenuItem_Edit.Text = "编辑(&E)";
            // 
            // MenuItem_Init
            // 
            this.MenuItem_Init.Name = "MenuItem_Init";
            this.MenuItem_Init.Size = new System.Drawing.Size(237, 22);
            this.MenuItem_Init.Text = "初始化(&I)";
            this.MenuItem_Init.Click += new System.EventHandler(this.MenuItem_Init_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(234, 6);
            // 
            // MenuItem_Undo
            // 
            this.MenuItem_Undo.Enabled = false;
            this.MenuItem_Undo.Name = "MenuItem_Undo";
            this.MenuItem_Undo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
            this.MenuItem_Undo.Size = new System.Drawing.Size(237, 22);
            this.MenuItem_Undo.Text = "返回变形状态(&U)";
            this.MenuItem_Undo.Click += new System.EventHandler(this.MenuItem_Undo_Click);
            // 
            // MenuItem_Redo
            // 
            this.MenuItem_Redo.Enabled = false;
            this.MenuItem_Redo.Name = "MenuItem_Redo";
            this.MenuItem_Redo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y)));
            this.MenuItem_Redo.Size = new System.Drawing.Size(237, 22);
            this.MenuItem_Redo.Text = "前进变形状态(&R)";
            this.MenuItem_Redo.Click += new System.EventHandler(this.MenuItem_Redo_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(234, 6);
            // 
            // MenuItem_SetPoseA
            // 
            this.MenuItem_SetPoseA.Name = "MenuItem_SetPoseA";
            this.MenuItem_SetPoseA.Size = new System.Drawing.Size(237, 22);
            this.MenuItem_SetPoseA.Text = "获得现在的形状 - A(&A)";
            this.MenuItem_SetPoseA.Click += new System.EventHandler(this.MenuItem_SetPoseA_Click);
            // 
            // MenuItem_SetPoseB
            // 
            this.MenuItem_SetPoseB.Name = "MenuItem_SetPoseB";
            this.MenuItem_SetPoseB.Size = new System.Drawing.Size(237, 22);
            this.MenuItem_SetPoseB.Text = "获得现在的形状 - B(&B)";
            this.MenuItem_SetPoseB.Click += new System.EventHandler(this.MenuItem_SetPoseB_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(234, 6);
            // 
            // MenuItem_ReverseAB
            // 
            this.MenuItem_ReverseAB.Name = "MenuItem_ReverseAB";
            this.MenuItem_ReverseAB.Size = new System.Drawing.Size(237, 22);
            this.MenuItem_ReverseAB.Text = "AB反转(&R)";
            this.MenuItem_ReverseAB.Click += new System.EventHandler(this.MenuItem_ReverseAB_Click);
            // 
            // lblPoseA
            // 
            this.lblPoseA.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblPoseA.Location = new System.Drawing.Point(12, 35);
            this.lblPoseA.Name = "lblPoseA";
            this.lblPoseA.Size = new System.Drawing.Size(49, 31);
            this.lblPoseA.TabIndex = 1;
            this.lblPoseA.Text = "Pose A";
            this.lblPoseA.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblPoseB
            // 
            this.lblPoseB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPoseB.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblPoseB.Location = new System.Drawing.Point(223, 35);
            this.lblPoseB.Name = "lblPoseB";
            this.lblPoseB.Size = new System.Drawing.Size(49, 31);
            this.lblPoseB.TabIndex = 1;
            this.lblPoseB.Text = "Pose B";
            this.lblPoseB.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pnlAp
            // 
            this.pnlAp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlAp.AutoScroll = true;
            this.pnlAp.Location = new System.Drawing.Point(12, 81);
            this.pnlAp.Name = "pnlAp";
            this.pnlAp.Size = new System.Drawing.Size(260, 286);
            this.pnlAp.TabIndex = 5;
            // 
            // pSlider
            // 
            this.pSlider.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pSlider.CheckMode = false;
            this.pSlider.CheckOnEnable = true;
            this.pSlider.IntegerMode = false;
            this.pSlider.Location = new System.Drawing.Point(67, 41);
            this.pSlider.Name = "pSlider";
            this.pSlider.NameLabelText = "-";
            this.pSlider.NameWidth = 0;
            this.pSlider.Size = new System.Drawing.Size(150, 20);
            this.pSlider.SliderMaxValue = 1D;
            this.pSlider.SliderMinValue = 0D;
            this.pSlider.SliderValue = 0;
            this.pSlider.TabIndex = 2;
            // 
            // TransSlider
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 378);
            this.Controls.Add(this.pnlAp);
            this.Controls.Add(this.pSlider);
            this.Controls.Add(this.lblPoseB);
            this.Controls.Add(this.lblPoseA);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 200);
            this.Name = "TransSlider";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "PoseSlider";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

            ldr.Instance.load_resources(this);
        }
        #endregion

        private MenuStrip menuStrip1;
        private ToolStripMenuItem MenuItem_File;
        private ToolStripMenuItem MenuItem_Edit;
        private Label lblPoseA;
        private Label lblPoseB;
        private PSliderCtrl pSlider;
        private SlidePanel pnlAp;
        private ToolStripMenuItem MenuItem_SetPoseA;
        private ToolStripMenuItem MenuItem_SetPoseB;
        private ToolStripMenuItem MenuItem_Init;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem MenuItem_LoadVpd_PoseA;
        private ToolStripMenuItem MenuItem_Open;
        private ToolStripMenuItem MenuItem_Save;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem MenuItem_LoadVpd_PoseB;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem MenuItem_ReverseAB;
        private ToolStripMenuItem MenuItem_Undo;
        private ToolStripMenuItem MenuItem_Redo;
        private ToolStripSeparator toolStripMenuItem3;
    }
}
