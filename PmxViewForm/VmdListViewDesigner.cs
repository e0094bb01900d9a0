/*
 * Builds the list window's controls: a multi-select list of entries, a context menu for running,
 * moving and removing rows, a File menu for adding files and loading, saving or reloading lists,
 * and an info panel of labels that the other partial class fills. It wires each control event to
 * its handler and finally lets load_resources apply its resources to the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ldr = PmxViewUI.Localyze.LocalyzeDesignerResource;

namespace PmxViewForm
{
  /// <summary>
  /// VMD一覧ビュー
  /// </summary>
  internal partial class VmdListView : Form
  {
    /// <summary>
    /// 使用しているコンポーネントを破棄します。
    /// </summary>
    /// <param name="disposing">マネージ リソースは破棄される場合 true、破棄されない場合は false です。</param>
    protected override void Dispose(bool disposing)
    {
      // Disposing components releases the context menu, which InitializeComponent created with
      // that container.
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region コンポーネント デザイナーで生成されたコード

    /// <summary>
    /// デザイナー サポートに必要なメソッドです。
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.lstVmd = new System.Windows.Forms.ListBox();
      this.contextVmdList = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.MenuItem_Select = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
      this.MenuItem_Up = new System.Windows.Forms.ToolStripMenuItem();
      this.MenuItem_Down = new System.Windows.Forms.ToolStripMenuItem();
      this.MenuItem_MoveTop = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
      this.MenuItem_Remove = new System.Windows.Forms.ToolStripMenuItem();
      this.MenuItem_RemoveAll = new System.Windows.Forms.ToolStripMenuItem();
      this.menuStrip1 = new System.Windows.Forms.ExtMenuStrip();
      this.MenuItem_File = new System.Windows.Forms.ToolStripMenuItem();
      this.MenuItem_Load = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
      this.MenuItem_SaveList = new System.Windows.Forms.ToolStripMenuItem();
      this.MenuItem_SaveAs = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
      this.MenuItem_Reload = new System.Windows.Forms.ToolStripMenuItem();
      this.MenuItem_LoadAs = new System.Windows.Forms.ToolStripMenuItem();
      this.grpInfo = new System.Windows.Forms.GroupBox();
      this.label6 = new System.Windows.Forms.Label();
      this.lblVmdVer = new System.Windows.Forms.Label();
      this.lblVmdName = new System.Windows.Forms.Label();
      this.lblLastFrame = new System.Windows.Forms.Label();
      this.lblVIKCount = new System.Windows.Forms.Label();
      this.lblLightCount = new System.Windows.Forms.Label();
      this.lblCameraCount = new System.Windows.Forms.Label();
      this.lblMorphCount = new System.Windows.Forms.Label();
      this.lblMotionCount = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.label8 = new System.Windows.Forms.Label();
      this.label5 = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.label7 = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.contextVmdList.SuspendLayout();
      this.menuStrip1.SuspendLayout();
      this.grpInfo.SuspendLayout();
      this.SuspendLayout();
      // 
      // lstVmd
      // 
      this.lstVmd.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.lstVmd.ContextMenuStrip = this.contextVmdList;
      this.lstVmd.FormattingEnabled = true;
      this.lstVmd.ItemHeight = 12;
      this.lstVmd.Location = new System.Drawing.Point(12, 36);
      this.lstVmd.Name = "lstVmd";
      this.lstVmd.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
      this.lstVmd.Size = new System.Drawing.Size(196, 208);
      this.lstVmd.TabIndex = 1;
      this.lstVmd.SelectedIndexChanged += new System.EventHandler(this.lstVmd_SelectedIndexChanged);
      this.lstVmd.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lstVmd_KeyDown);
      this.lstVmd.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lstVmd_MouseDoubleClick);
      // 
      // contextVmdList
      // 
      this.contextVmdList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Select,
            this.toolStripMenuItem1,
            this.MenuItem_Up,
            this.MenuItem_Down,
            this.MenuItem_MoveTop,
            this.toolStripMenuItem2,
            this.MenuItem_Remove,
            this.MenuItem_RemoveAll});
      this.contextVmdList.Name = "contextVmdList";
      this.contextVmdList.Size = new System.Drawing.Size(191, 148);
      this.contextVmdList.Opening += new System.ComponentModel.CancelEventHandler(this.contextVmdList_Opening);
      // 
      // MenuItem_Select
      // 
      this.MenuItem_Select.Name = "MenuItem_Select";
      this.MenuItem_Select.Size = new System.Drawing.Size(190, 22);
      this.MenuItem_Select.Text = "选择(&E)";
      this.MenuItem_Select.Click += new System.EventHandler(this.MenuItem_Select_Click);
      // 
      // toolStripMenuItem1
      // 
      this.toolStripMenuItem1.Name = "toolStripMenuItem1";
      this.toolStripMenuItem1.Size = new System.Drawing.Size(187, 6);
      // 
      // MenuItem_Up
      // 
      this.MenuItem_Up.Name = "MenuItem_Up";
      this.MenuItem_Up.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.MButton)
                  | System.Windows.Forms.Keys.Space)
                  | System.Windows.Forms.Keys.Control)));
      this.MenuItem_Up.Size = new System.Drawing.Size(190, 22);
      this.MenuItem_Up.Text = "往上移动(&U)";
      this.MenuItem_Up.Click += new System.EventHandler(this.MenuItem_Up_Click);
      // 
      // MenuItem_Down
      // 
      this.MenuItem_Down.Name = "MenuItem_Down";
      this.MenuItem_Down.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Back | System.Windows.Forms.Keys.Space) 
            | System.Windows.Forms.Keys.Control)));
      this.MenuItem_Down.Size = new System.Drawing.Size(190, 22);
      this.MenuItem_Down.Text = "往下移动(&D)";
      this.MenuItem_Down.Click += new System.EventHandler(this.MenuItem_Down_Click);
      // 
      // MenuItem_MoveTop
      // 
      this.MenuItem_MoveTop.Name = "MenuItem_MoveTop";
      this.MenuItem_MoveTop.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.T | System.Windows.Forms.Keys.Control)));
      this.MenuItem_MoveTop.Size = new System.Drawing.Size(190, 22);
      this.MenuItem_MoveTop.Text = "往最前头移动(&T)";
      this.MenuItem_MoveTop.Click += new System.EventHandler(this.MenuItem_MoveTop_Click);
      // 
      // toolStripMenuItem2
      // 
      this.toolStripMenuItem2.Name = "toolStripMenuItem2";
      this.toolStripMenuItem2.Size = new System.Drawing.Size(187, 6);
      // 
      // MenuItem_Remove
      // 
      this.MenuItem_Remove.Name = "MenuItem_Remove";
      this.MenuItem_Remove.ShortcutKeys = System.Windows.Forms.Keys.Delete;
      this.MenuItem_Remove.Size = new System.Drawing.Size(190, 22);
      this.MenuItem_Remove.Text = "删除(&R)";
      this.MenuItem_Remove.Click += new System.EventHandler(this.MenuItem_Remove_Click);
      // 
      // MenuItem_RemoveAll
      // 
      this.MenuItem_RemoveAll.Name = "MenuItem_RemoveAll";
      this.MenuItem_RemoveAll.ShortcutKeys = ((System.Windows.Forms.Keys)(((((System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.MButton)
                  | System.Windows.Forms.Keys.Back)
                  | System.Windows.Forms.Keys.Space)
                  | System.Windows.Forms.Keys.Control)));
      this.MenuItem_RemoveAll.Size = new System.Drawing.Size(190, 22);
      this.MenuItem_RemoveAll.Text = "全删除(&G)";
      this.MenuItem_RemoveAll.Click += new System.EventHandler(this.MenuItem_RemoveAll_Click);
      // 
      // menuStrip1
      // 
      this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_File});
      this.menuStrip1.Location = new System.Drawing.Point(0, 0);
      this.menuStrip1.Name = "menuStrip1";
      this.menuStrip1.Size = new System.Drawing.Size(445, 26);
      this.menuStrip1.TabIndex = 0;
      this.menuStrip1.Text = "menuStrip1";
      // 
      // MenuItem_File
      // 
      this.MenuItem_File.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Load,
            this.toolStripMenuItem4,
            this.MenuItem_SaveList,
            this.MenuItem_SaveAs,
            this.toolStripMenuItem3,
            this.MenuItem_Reload,
            this.MenuItem_LoadAs});
      this.MenuItem_File.Name = "MenuItem_File";
      this.MenuItem_File.Size = new System.Drawing.Size(85, 22);
      this.MenuItem_File.Text = "文件&F)";
      // 
      // MenuItem_Load
      // 
      this.MenuItem_Load.Name = "MenuItem_Load";
      this.MenuItem_Load.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control)));
      this.MenuItem_Load.Size = new System.Drawing.Size(273, 22);
      this.MenuItem_Load.Text = "VMD追加(&A)";
      this.MenuItem_Load.Click += new System.EventHandler(this.MenuItem_Load_Click);
      // 
      // toolStripMenuItem4
      // 
      this.toolStripMenuItem4.Name = "toolStripMenuItem4";
      this.toolStripMenuItem4.Size = new System.Drawing.Size(270, 6);
      // 
      // MenuItem_SaveList
      // 
      this.MenuItem_SaveList.Name = "MenuItem_SaveList";
      this.MenuItem_SaveList.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Control)));
      this.MenuItem_SaveList.Size = new System.Drawing.Size(273, 22);
      this.MenuItem_SaveList.Text = "保存到标准列表(&S)";
      this.MenuItem_SaveList.Click += new System.EventHandler(this.MenuItem_SaveList_Click);
      // 
      // MenuItem_SaveAs
      // 
      this.MenuItem_SaveAs.Name = "MenuItem_SaveAs";
      this.MenuItem_SaveAs.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.W | System.Windows.Forms.Keys.Control)));
      this.MenuItem_SaveAs.Size = new System.Drawing.Size(273, 22);
      this.MenuItem_SaveAs.Text = "列表另存为(&W)";
      this.MenuItem_SaveAs.Click += new System.EventHandler(this.MenuItem_SaveAs_Click);
      // 
      // toolStripMenuItem3
      // 
      this.toolStripMenuItem3.Name = "toolStripMenuItem3";
      this.toolStripMenuItem3.Size = new System.Drawing.Size(270, 6);
      // 
      // MenuItem_Reload
      // 
      this.MenuItem_Reload.Name = "MenuItem_Reload";
      this.MenuItem_Reload.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.L | System.Windows.Forms.Keys.Control)));
      this.MenuItem_Reload.Size = new System.Drawing.Size(273, 22);
      this.MenuItem_Reload.Text = "重新载入(&R)";
      this.MenuItem_Reload.Click += new System.EventHandler(this.MenuItem_Reload_Click);
      // 
      // MenuItem_LoadAs
      // 
      this.MenuItem_LoadAs.Name = "MenuItem_LoadAs";
      this.MenuItem_LoadAs.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.O | System.Windows.Forms.Keys.Control)));
      this.MenuItem_LoadAs.Size = new System.Drawing.Size(273, 22);
      this.MenuItem_LoadAs.Text = "从列表当中追加载入(&L)";
      this.MenuItem_LoadAs.Click += new System.EventHandler(this.MenuItem_LoadAs_Click);
      // 
      // grpInfo
      // 
      this.grpInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.grpInfo.Controls.Add(this.label6);
      this.grpInfo.Controls.Add(this.lblVmdVer);
      this.grpInfo.Controls.Add(this.lblVmdName);
      this.grpInfo.Controls.Add(this.lblLastFrame);
      this.grpInfo.Controls.Add(this.lblVIKCount);
      this.grpInfo.Controls.Add(this.lblLightCount);
      this.grpInfo.Controls.Add(this.lblCameraCount);
      this.grpInfo.Controls.Add(this.lblMorphCount);
      this.grpInfo.Controls.Add(this.lblMotionCount);
      this.grpInfo.Controls.Add(this.label3);
      this.grpInfo.Controls.Add(this.label8);
      this.grpInfo.Controls.Add(this.label5);
      this.grpInfo.Controls.Add(this.label4);
      this.grpInfo.Controls.Add(this.label2);
      this.grpInfo.Controls.Add(this.label7);
      this.grpInfo.Controls.Add(this.label1);
      this.grpInfo.Location = new System.Drawing.Point(223, 36);
      this.grpInfo.Name = "grpInfo";
      this.grpInfo.Size = new System.Drawing.Size(210, 213);
      this.grpInfo.TabIndex = 2;
      this.grpInfo.TabStop = false;
      this.grpInfo.Text = "VMD信息";
      // 
      // label6
      // 
      this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.label6.AutoSize = true;
      this.label6.Location = new System.Drawing.Point(10, 192);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(96, 12);
      this.label6.TabIndex = 12;
      this.label6.Text = "最终帧位置 :";
      // 
      // lblVmdVer
      // 
      this.lblVmdVer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.lblVmdVer.Location = new System.Drawing.Point(79, 49);
      this.lblVmdVer.Name = "lblVmdVer";
      this.lblVmdVer.Size = new System.Drawing.Size(101, 12);
      this.lblVmdVer.TabIndex = 3;
      this.lblVmdVer.Text = "-";
      // 
      // lblVmdName
      // 
      this.lblVmdName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.lblVmdName.Location = new System.Drawing.Point(71, 25);
      this.lblVmdName.Name = "lblVmdName";
      this.lblVmdName.Size = new System.Drawing.Size(116, 12);
      this.lblVmdName.TabIndex = 1;
      this.lblVmdName.Text = "-";
      // 
      // lblLastFrame
      // 
      this.lblLastFrame.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.lblLastFrame.AutoSize = true;
      this.lblLastFrame.Location = new System.Drawing.Point(119, 192);
      this.lblLastFrame.Name = "lblLastFrame";
      this.lblLastFrame.Size = new System.Drawing.Size(11, 12);
      this.lblLastFrame.TabIndex = 13;
      this.lblLastFrame.Text = "0";
      // 
      // lblVIKCount
      // 
      this.lblVIKCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.lblVIKCount.AutoSize = true;
      this.lblVIKCount.Location = new System.Drawing.Point(119, 167);
      this.lblVIKCount.Name = "lblVIKCount";
      this.lblVIKCount.Size = new System.Drawing.Size(11, 12);
      this.lblVIKCount.TabIndex = 11;
      this.lblVIKCount.Text = "0";
      // 
      // lblLightCount
      // 
      this.lblLightCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.lblLightCount.AutoSize = true;
      this.lblLightCount.Location = new System.Drawing.Point(119, 144);
      this.lblLightCount.Name = "lblLightCount";
      this.lblLightCount.Size = new System.Drawing.Size(11, 12);
      this.lblLightCount.TabIndex = 11;
      this.lblLightCount.Text = "0";
      // 
      // lblCameraCount
      // 
      this.lblCameraCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.lblCameraCount.AutoSize = true;
      this.lblCameraCount.Location = new System.Drawing.Point(119, 121);
      this.lblCameraCount.Name = "lblCameraCount";
      this.lblCameraCount.Size = new System.Drawing.Size(11, 12);
      this.lblCameraCount.TabIndex = 9;
      this.lblCameraCount.Text = "0";
      // 
      // lblMorphCount
      // 
      this.lblMorphCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.lblMorphCount.AutoSize = true;
      this.lblMorphCount.Location = new System.Drawing.Point(119, 98);
      this.lblMorphCount.Name = "lblMorphCount";
      this.lblMorphCount.Size = new System.Drawing.Size(11, 12);
      this.lblMorphCount.TabIndex = 7;
      this.lblMorphCount.Text = "0";
      // 
      // lblMotionCount
      // 
      this.lblMotionCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.lblMotionCount.AutoSize = true;
      this.lblMotionCount.Location = new System.Drawing.Point(119, 76);
      this.lblMotionCount.Name = "lblMotionCount";
      this.lblMotionCount.Size = new System.Drawing.Size(11, 12);
      this.lblMotionCount.TabIndex = 5;
      this.lblMotionCount.Text = "0";
      // 
      // label3
      // 
      this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(38, 121);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(68, 12);
      this.label3.TabIndex = 8;
      this.label3.Text = "相机键数 :";
      // 
      // label8
      // 
      this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.label8.AutoSize = true;
      this.label8.Location = new System.Drawing.Point(17, 167);
      this.label8.Name = "label8";
      this.label8.Size = new System.Drawing.Size(89, 12);
      this.label8.TabIndex = 10;
      this.label8.Text = "显示／IK键数 :";
      // 
      // label5
      // 
      this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.label5.AutoSize = true;
      this.label5.Location = new System.Drawing.Point(39, 144);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(67, 12);
      this.label5.TabIndex = 10;
      this.label5.Text = "照明键数 :";
      // 
      // label4
      // 
      this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(36, 98);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(70, 12);
      this.label4.TabIndex = 6;
      this.label4.Text = "表情变换键数 :";
      // 
      // label2
      // 
      this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(34, 76);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(72, 12);
      this.label2.TabIndex = 4;
      this.label2.Text = "骨骼键数 :";
      // 
      // label7
      // 
      this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.label7.AutoSize = true;
      this.label7.Location = new System.Drawing.Point(17, 49);
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(56, 12);
      this.label7.TabIndex = 2;
      this.label7.Text = "版本 :";
      // 
      // label1
      // 
      this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(17, 25);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(48, 12);
      this.label1.TabIndex = 0;
      this.label1.Text = "VMD名 :";
      // 
      // VmdListView
      // 
      this.AllowDrop = true;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(445, 261);
      this.Controls.Add(this.lstVmd);
      this.Controls.Add(this.menuStrip1);
      this.Controls.Add(this.grpInfo);
      this.MainMenuStrip = this.menuStrip1;
      this.MinimumSize = new System.Drawing.Size(461, 299);
      this.Name = "VmdListView";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.Text = "VMD列表";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.VmdListView_FormClosing);
      this.DragDrop += new System.Windows.Forms.DragEventHandler(this.Event_DragDrop);
      this.DragEnter += new System.Windows.Forms.DragEventHandler(this.Event_DragEnter);
      this.contextVmdList.ResumeLayout(false);
      this.menuStrip1.ResumeLayout(false);
      this.menuStrip1.PerformLayout();
      this.grpInfo.ResumeLayout(false);
      this.grpInfo.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

      ldr.Instance.load_resources(this);
    }

    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Uses MultiExtended selection, so handlers check SelectedIndices.Count as well as
    /// SelectedIndex.
    /// </summary>
    private System.Windows.Forms.ListBox lstVmd;
    private ExtMenuStrip menuStrip1;
    private System.Windows.Forms.ToolStripMenuItem MenuItem_File;
    /// <summary>
    /// Attached to lstVmd as its ContextMenuStrip; its Opening handler enables items to fit the
    /// current selection.
    /// </summary>
    private System.Windows.Forms.ContextMenuStrip contextVmdList;
    private System.Windows.Forms.ToolStripMenuItem MenuItem_Select;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
    private System.Windows.Forms.ToolStripMenuItem MenuItem_Up;
    private System.Windows.Forms.ToolStripMenuItem MenuItem_Down;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
    private System.Windows.Forms.ToolStripMenuItem MenuItem_Remove;
    private System.Windows.Forms.GroupBox grpInfo;
    private System.Windows.Forms.Label lblVmdName;
    private System.Windows.Forms.Label lblLightCount;
    private System.Windows.Forms.Label lblCameraCount;
    private System.Windows.Forms.Label lblMorphCount;
    private System.Windows.Forms.Label lblMotionCount;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.Label lblLastFrame;
    private System.Windows.Forms.ToolStripMenuItem MenuItem_SaveList;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
    private System.Windows.Forms.ToolStripMenuItem MenuItem_Reload;
    private System.Windows.Forms.ToolStripMenuItem MenuItem_SaveAs;
    private System.Windows.Forms.Label lblVmdVer;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.ToolStripMenuItem MenuItem_MoveTop;
    private System.Windows.Forms.ToolStripMenuItem MenuItem_Load;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
    private System.Windows.Forms.ToolStripMenuItem MenuItem_RemoveAll;
    private System.Windows.Forms.ToolStripMenuItem MenuItem_LoadAs;
    private System.Windows.Forms.Label lblVIKCount;
    private System.Windows.Forms.Label label8;
    #endregion
  }
}
