namespace PmxViewForm {
    partial class CameraCtrl {
        /// <summary> 
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        private DragLabel dlCmIcon1;
        private DragLabel dlCmIcon4;
        private DragLabel dlCmIcon3;
        private DragLabel dlCmIcon2;
        private System.Windows.Forms.ContextMenuStrip ctxMenu;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_InitCamera;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CameraOp;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CameraOp_Lock;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CameraOp_LockRotate;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem56;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CameraOp_Store;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CameraOp_Restore;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CameraInitOp;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CameraInit_Lock;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CameraInit_SetCurrent;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CameraInit_Reset;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を、破棄しない場合は false です。</param>
        protected override void Dispose(bool disposing) {
            if (m_bmp1 != null) {
                m_bmp1.Dispose(); m_bmp1 = null; }
            if (m_bmp2 != null) {
                m_bmp2.Dispose(); m_bmp2 = null; }
            if (m_bmp3 != null) {
                m_bmp3.Dispose(); m_bmp3 = null; }
            if (m_bmp4 != null) {
                m_bmp4.Dispose(); m_bmp4 = null; }
            
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.ctxMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.MenuItem_InitCamera = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CameraOp = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CameraOp_Lock = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CameraOp_LockRotate = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem56 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_CameraOp_Store = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CameraOp_Restore = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CameraInitOp = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CameraInit_Lock = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_CameraInit_SetCurrent = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CameraInit_Reset = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.dlCmIcon1 = new PmxViewForm.DragLabel();
            this.dlCmIcon4 = new PmxViewForm.DragLabel();
            this.dlCmIcon3 = new PmxViewForm.DragLabel();
            this.dlCmIcon2 = new PmxViewForm.DragLabel();
            this.ctxMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctxMenu
            // 
            this.ctxMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_InitCamera,
            this.MenuItem_CameraOp,
            this.MenuItem_CameraInitOp,
            this.toolStripMenuItem1});
            this.ctxMenu.Name = "contextMenuStrip1";
            this.ctxMenu.Size = new System.Drawing.Size(179, 98);
            // 
            // MenuItem_InitCamera
            // 
            this.MenuItem_InitCamera.Name = "MenuItem_InitCamera";
            this.MenuItem_InitCamera.Size = new System.Drawing.Size(178, 22);
            this.MenuItem_InitCamera.Text = "复位相机(&R)";
            this.MenuItem_InitCamera.Click += new System.EventHandler(this.MenuItem_InitCamera_Click);
            // 
            // MenuItem_CameraOp
            // 
            this.MenuItem_CameraOp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_CameraOp_Lock,
            this.MenuItem_CameraOp_LockRotate,
            this.toolStripMenuItem56,
            this.MenuItem_CameraOp_Store,
            this.MenuItem_CameraOp_Restore});
            this.MenuItem_CameraOp.Name = "MenuItem_CameraOp";
            this.MenuItem_CameraOp.Size = new System.Drawing.Size(178, 22);
            this.MenuItem_CameraOp.Text = "相机操作(&V)";
            this.MenuItem_CameraOp.DropDownOpening += new System.EventHandler(this.MenuItem_CameraOp_DropDownOpening);
            // 
            // MenuItem_CameraOp_Lock
            // 
            this.MenuItem_CameraOp_Lock.Name = "MenuItem_CameraOp_Lock";
            this.MenuItem_CameraOp_Lock.Size = new System.Drawing.Size(178, 22);
            this.MenuItem_CameraOp_Lock.Text = "锁定(&L)";
            this.MenuItem_CameraOp_Lock.Click += new System.EventHandler(this.MenuItem_CameraOp_Lock_Click);
            // 
            // MenuItem_CameraOp_LockRotate
            // 
            this.MenuItem_CameraOp_LockRotate.Name = "MenuItem_CameraOp_LockRotate";
            this.MenuItem_CameraOp_LockRotate.Size = new System.Drawing.Size(178, 22);
            this.MenuItem_CameraOp_LockRotate.Text = "仅锁定旋转(&T)";
            this.MenuItem_CameraOp_LockRotate.Click += new System.EventHandler(this.MenuItem_CameraOp_LockRotate_Click);
            // 
            // toolStripMenuItem56
            // 
            this.toolStripMenuItem56.Name = "toolStripMenuItem56";
            this.toolStripMenuItem56.Size = new System.Drawing.Size(175, 6);
            // 
            // MenuItem_CameraOp_Store
            // 
            this.MenuItem_CameraOp_Store.Name = "MenuItem_CameraOp_Store";
            this.MenuItem_CameraOp_Store.Size = new System.Drawing.Size(178, 22);
            this.MenuItem_CameraOp_Store.Text = "状态保存(&S)";
            this.MenuItem_CameraOp_Store.Click += new System.EventHandler(this.MenuItem_CameraOp_Store_Click);
            // 
            // MenuItem_CameraOp_Restore
            // 
            this.MenuItem_CameraOp_Restore.Name = "MenuItem_CameraOp_Restore";
            this.MenuItem_CameraOp_Restore.Size = new System.Drawing.Size(178, 22);
            this.MenuItem_CameraOp_Restore.Text = "复原(&R)";
            this.MenuItem_CameraOp_Restore.Click += new System.EventHandler(this.MenuItem_CameraOp_Restore_Click);
            // 
            // MenuItem_CameraInitOp
            // 
            this.MenuItem_CameraInitOp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_CameraInit_Lock,
            this.toolStripMenuItem2,
            this.MenuItem_CameraInit_SetCurrent,
            this.MenuItem_CameraInit_Reset});
            this.MenuItem_CameraInitOp.Name = "MenuItem_CameraInitOp";
            this.MenuItem_CameraInitOp.Size = new System.Drawing.Size(178, 22);
            this.MenuItem_CameraInitOp.Text = "复位设定(&I)";
            this.MenuItem_CameraInitOp.DropDownOpening += new System.EventHandler(this.MenuItem_CameraInitOp_DropDownOpening);
            // 
            // MenuItem_CameraInit_Lock
            // 
            this.MenuItem_CameraInit_Lock.Name = "MenuItem_CameraInit_Lock";
            this.MenuItem_CameraInit_Lock.Size = new System.Drawing.Size(310, 22);
            this.MenuItem_CameraInit_Lock.Text = "阻止相机复位(&L)";
            this.MenuItem_CameraInit_Lock.Click += new System.EventHandler(this.MenuItem_CameraInit_Lock_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(307, 6);
            // 
            // MenuItem_CameraInit_SetCurrent
            // 
            this.MenuItem_CameraInit_SetCurrent.Name = "MenuItem_CameraInit_SetCurrent";
            this.MenuItem_CameraInit_SetCurrent.Size = new System.Drawing.Size(310, 22);
            this.MenuItem_CameraInit_SetCurrent.Text = "将复位位置改变成现在的相机位置(&S)";
            this.MenuItem_CameraInit_SetCurrent.Click += new System.EventHandler(this.MenuItem_CameraInit_SetCurrent_Click);
            // 
            // MenuItem_CameraInit_Reset
            // 
            this.MenuItem_CameraInit_Reset.Name = "MenuItem_CameraInit_Reset";
            this.MenuItem_CameraInit_Reset.Size = new System.Drawing.Size(310, 22);
            this.MenuItem_CameraInit_Reset.Text = "将复位位置返回初始位置(&R)";
            this.MenuItem_CameraInit_Reset.Click += new System.EventHandler(this.MenuItem_CameraInit_Reset_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(175, 6);
            // 
            // dlCmIcon1
            // 
            this.dlCmIcon1.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.dlCmIcon1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.dlCmIcon1.Location = new System.Drawing.Point(0, 0);
            this.dlCmIcon1.Margin = new System.Windows.Forms.Padding(0);
            this.dlCmIcon1.Name = "dlCmIcon1";
            this.dlCmIcon1.SelectBackColor = System.Drawing.Color.Orange;
            this.dlCmIcon1.SelectForeColor = System.Drawing.Color.Black;
            this.dlCmIcon1.Size = new System.Drawing.Size(24, 24);
            this.dlCmIcon1.TabIndex = 0;
            this.dlCmIcon1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // dlCmIcon4
            // 
            this.dlCmIcon4.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.dlCmIcon4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.dlCmIcon4.Location = new System.Drawing.Point(72, 0);
            this.dlCmIcon4.Margin = new System.Windows.Forms.Padding(0);
            this.dlCmIcon4.Name = "dlCmIcon4";
            this.dlCmIcon4.SelectBackColor = System.Drawing.Color.Orange;
            this.dlCmIcon4.SelectForeColor = System.Drawing.Color.Black;
            this.dlCmIcon4.Size = new System.Drawing.Size(24, 24);
            this.dlCmIcon4.TabIndex = 3;
            this.dlCmIcon4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // dlCmIcon3
            // 
            this.dlCmIcon3.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.dlCmIcon3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.dlCmIcon3.Location = new System.Drawing.Point(48, 0);
            this.dlCmIcon3.Margin = new System.Windows.Forms.Padding(0);
            this.dlCmIcon3.Name = "dlCmIcon3";
            this.dlCmIcon3.SelectBackColor = System.Drawing.Color.Orange;
            this.dlCmIcon3.SelectForeColor = System.Drawing.Color.Black;
            this.dlCmIcon3.Size = new System.Drawing.Size(24, 24);
            this.dlCmIcon3.TabIndex = 2;
            this.dlCmIcon3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // dlCmIcon2
            // 
            this.dlCmIcon2.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.dlCmIcon2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.dlCmIcon2.Location = new System.Drawing.Point(24, 0);
            this.dlCmIcon2.Margin = new System.Windows.Forms.Padding(0);
            this.dlCmIcon2.Name = "dlCmIcon2";
            this.dlCmIcon2.SelectBackColor = System.Drawing.Color.Orange;
            this.dlCmIcon2.SelectForeColor = System.Drawing.Color.Black;
            this.dlCmIcon2.Size = new System.Drawing.Size(24, 24);
            this.dlCmIcon2.TabIndex = 1;
            this.dlCmIcon2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // CameraCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.dlCmIcon1);
            this.Controls.Add(this.dlCmIcon4);
            this.Controls.Add(this.dlCmIcon3);
            this.Controls.Add(this.dlCmIcon2);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "CameraCtrl";
            this.Size = new System.Drawing.Size(96, 24);
            this.ctxMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            ldr.Instance.load_resources(this);

        }

        #endregion
    }
}
