using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using PmxLib;
using PmxViewForm;

namespace PmxEditor
{
    partial class PmxStoreForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private SDXLib.SingleBufferedPictureBox pict1;
        private ExtMenuStrip menuStrip1;
        private ToolStripMenuItem MenuItem_Edit;
        private ListBox lstPmx;
        private Button btnOK;
        private Button btnCancel;
        private ToolStripMenuItem MenuItem_InitList;
        private ToolStripMenuItem MenuItem_Join;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem MenuItem_Up;
        private ToolStripMenuItem MenuItem_Down;
        private ToolStripMenuItem MenuItem_Remove;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripSeparator toolStripMenuItem13;
        private CameraCtrl cmCtrl;
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (SettingView != null)
            {
                SettingView.Close();
                SettingView = null;
            }
            if (this.PmxDraw != null)
            {
                this.PmxDraw.Dispose();
                this.PmxDraw = null;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new ExtMenuStrip();
            this.MenuItem_Edit = new ToolStripMenuItem();
            this.MenuItem_InitList = new ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Join = new ToolStripMenuItem();
            this.lstPmx = new System.Windows.Forms.ListBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.MenuItem_Up = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Down = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Remove = new System.Windows.Forms.ToolStripMenuItem();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pict1 = new SDXLib.SingleBufferedPictureBox();
            this.cmCtrl = new PmxViewForm.CameraCtrl();
            this.menuStrip1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pict1)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Edit});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(544, 26);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // MenuItem_Edit
            // 
            this.MenuItem_Edit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_InitList,
            this.toolStripMenuItem1,
            this.MenuItem_Join});
            this.MenuItem_Edit.Name = "MenuItem_Edit";
            this.MenuItem_Edit.Size = new System.Drawing.Size(61, 22);
            this.MenuItem_Edit.Text = "编辑(&E)";
            // 
            // MenuItem_InitList
            // 
            this.MenuItem_InitList.Name = "MenuItem_InitList";
            this.MenuItem_InitList.Size = new System.Drawing.Size(163, 22);
            this.MenuItem_InitList.Text = "初始化列表(&I)";
            this.MenuItem_InitList.Click += new System.EventHandler(this.MenuItem_InitList_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(160, 6);
            // 
            // MenuItem_Join
            // 
            this.MenuItem_Join.Name = "MenuItem_JoinPmd";
            this.MenuItem_Join.Size = new System.Drawing.Size(163, 22);
            this.MenuItem_Join.Text = "追加合成(&S)";
            this.MenuItem_Join.Click += new System.EventHandler(this.MenuItem_Join_Click);
            // 
            // lstPmx
            // 
            this.lstPmx.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstPmx.ContextMenuStrip = this.contextMenuStrip1;
            this.lstPmx.FormattingEnabled = true;
            this.lstPmx.ItemHeight = 12;
            this.lstPmx.Location = new System.Drawing.Point(353, 29);
            this.lstPmx.Name = "lstPmx";
            this.lstPmx.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstPmx.Size = new System.Drawing.Size(191, 292);
            this.lstPmx.TabIndex = 2;
            this.lstPmx.SelectedIndexChanged += new System.EventHandler(this.lstPmx_SelectedIndexChanged);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Up,
            this.MenuItem_Down,
            this.toolStripMenuItem13,
            this.MenuItem_Remove});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(216, 76);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // MenuItem_Up
            // 
            this.MenuItem_Up.Name = "MenuItem_Up";
            this.MenuItem_Up.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.MButton) 
            | System.Windows.Forms.Keys.Space)
            | System.Windows.Forms.Keys.Control)));
            this.MenuItem_Up.Size = new System.Drawing.Size(215, 22);
            this.MenuItem_Up.Text = "往上移动(&U)";
            this.MenuItem_Up.Click += new System.EventHandler(this.MenuItem_Up_Click);
            // 
            // MenuItem_Down
            // 
            this.MenuItem_Down.Name = "MenuItem_Down";
            this.MenuItem_Down.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Back | System.Windows.Forms.Keys.Space) 
            | System.Windows.Forms.Keys.Control)));
            this.MenuItem_Down.Size = new System.Drawing.Size(215, 22);
            this.MenuItem_Down.Text = "往下移动(&D)";
            this.MenuItem_Down.Click += new System.EventHandler(this.MenuItem_Down_Click);
            // 
            // toolStripMenuItem13
            // 
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            this.toolStripMenuItem13.Size = new System.Drawing.Size(212, 6);
            // 
            // MenuItem_Remove
            // 
            this.MenuItem_Remove.Name = "MenuItem_Remove";
            this.MenuItem_Remove.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.MenuItem_Remove.Size = new System.Drawing.Size(215, 22);
            this.MenuItem_Remove.Text = "删除(&R)";
            this.MenuItem_Remove.Click += new System.EventHandler(this.MenuItem_Remove_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(376, 341);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "替换";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(457, 341);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // pict1
            // 
            this.pict1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pict1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pict1.Location = new System.Drawing.Point(0, 29);
            this.pict1.Name = "pict1";
            this.pict1.Size = new System.Drawing.Size(352, 347);
            this.pict1.TabIndex = 1;
            this.pict1.TabStop = false;
            // 
            // cmCtrl
            // 
            this.cmCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmCtrl.EnableOp1 = true;
            this.cmCtrl.EnableOp2 = true;
            this.cmCtrl.EnableOp3 = true;
            this.cmCtrl.EnableOp4 = true;
            this.cmCtrl.Location = new System.Drawing.Point(256, 29);
            this.cmCtrl.Margin = new System.Windows.Forms.Padding(0);
            this.cmCtrl.Name = "cmCtrl";
            this.cmCtrl.Size = new System.Drawing.Size(96, 24);
            this.cmCtrl.TabIndex = 1;
            this.cmCtrl.TargetCameraControler = 0;
            // 
            // PMXStoreForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(544, 376);
            this.Controls.Add(this.cmCtrl);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lstPmx);
            this.Controls.Add(this.pict1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.MinimizeBox = false;
            this.Name = "PMXStoreForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "文档";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pict1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

            ldr.Instance.load_resources(this);
        }

        #endregion
    }
}
