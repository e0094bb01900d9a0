namespace PmxEditor
{
    partial class HandleContext
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public System.Windows.Forms.ContextMenuStrip DropMenu
        {
            get { return this.cmHandleMode; }
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if ( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cmHandleMode = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.MenuItem_Invisible = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_MRS_Move = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_MRS_Rotate = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_MRS_Scale = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Move = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Rotate = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Rotate_Org = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Scale = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Scale_Org = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_UbMove = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_UbMoveA = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_UbMoveB = new System.Windows.Forms.ToolStripMenuItem();
            this.cmHandleMode.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmHandleMode
            // 
            this.cmHandleMode.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Invisible,
            this.toolStripMenuItem2,
            this.MenuItem_MRS_Move,
            this.MenuItem_MRS_Rotate,
            this.MenuItem_MRS_Scale,
            this.toolStripMenuItem1,
            this.MenuItem_Move,
            this.MenuItem_Rotate,
            this.MenuItem_Rotate_Org,
            this.MenuItem_Scale,
            this.MenuItem_Scale_Org,
            this.toolStripMenuItem3,
            this.MenuItem_UbMove,
            this.MenuItem_UbMoveA,
            this.MenuItem_UbMoveB});
            this.cmHandleMode.Name = "contextMenuStrip1";
            this.cmHandleMode.Size = new System.Drawing.Size(208, 308);
            // 
            // MenuItem_Invisible
            // 
            this.MenuItem_Invisible.Name = "MenuItem_Invisible";
            this.MenuItem_Invisible.Size = new System.Drawing.Size(203, 22);
            this.MenuItem_Invisible.Text = "不显示(&Z)";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(182, 6);
            // 
            // MenuItem_MRS_Move
            // 
            this.MenuItem_MRS_Move.Name = "MenuItem_MRS_Move";
            this.MenuItem_MRS_Move.Size = new System.Drawing.Size(185, 22);
            this.MenuItem_MRS_Move.Text = "复合 - 移動(&1)";
            // 
            // MenuItem_MRS_Rotate
            // 
            this.MenuItem_MRS_Rotate.Name = "MenuItem_MRS_Rotate";
            this.MenuItem_MRS_Rotate.Size = new System.Drawing.Size(185, 22);
            this.MenuItem_MRS_Rotate.Text = "复合 - 旋转(&2)";
            // 
            // MenuItem_MRS_Scale
            // 
            this.MenuItem_MRS_Scale.Name = "MenuItem_MRS_Scale";
            this.MenuItem_MRS_Scale.Size = new System.Drawing.Size(185, 22);
            this.MenuItem_MRS_Scale.Text = "复合 - 尺度(&3)";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(182, 6);
            // 
            // MenuItem_Move
            // 
            this.MenuItem_Move.Name = "MenuItem_Move";
            this.MenuItem_Move.Size = new System.Drawing.Size(185, 22);
            this.MenuItem_Move.Text = "移動(&M)";
            // 
            // MenuItem_Rotate
            // 
            this.MenuItem_Rotate.Name = "MenuItem_Rotate";
            this.MenuItem_Rotate.Size = new System.Drawing.Size(185, 22);
            this.MenuItem_Rotate.Text = "旋转(&R)";
            // 
            // MenuItem_Rotate_Org
            // 
            this.MenuItem_Rotate_Org.Name = "MenuItem_Rotate_Org";
            this.MenuItem_Rotate_Org.Size = new System.Drawing.Size(203, 22);
            this.MenuItem_Rotate_Org.Text = "旋转 - 中心移動(&Q)";
            // 
            // MenuItem_Scale
            // 
            this.MenuItem_Scale.Name = "MenuItem_Scale";
            this.MenuItem_Scale.Size = new System.Drawing.Size(185, 22);
            this.MenuItem_Scale.Text = "尺度(&S)";
            // 
            // MenuItem_Scale_Org
            // 
            this.MenuItem_Scale_Org.Name = "MenuItem_Scale_Org";
            this.MenuItem_Scale_Org.Size = new System.Drawing.Size(207, 22);
            this.MenuItem_Scale_Org.Text = "尺度 - 中心移動(&W)";
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(182, 6);
            // 
            // MenuItem_UbMove
            // 
            this.MenuItem_UbMove.Name = "MenuItem_UbMove";
            this.MenuItem_UbMove.Size = new System.Drawing.Size(185, 22);
            this.MenuItem_UbMove.Text = "拉伸移动(&P)";
            // 
            // MenuItem_UbMoveA
            // 
            this.MenuItem_UbMoveA.Name = "MenuItem_UbMoveA";
            this.MenuItem_UbMoveA.Size = new System.Drawing.Size(185, 22);
            this.MenuItem_UbMoveA.Text = "拉伸移动A(&A)";
            // 
            // MenuItem_UbMoveB
            // 
            this.MenuItem_UbMoveB.Name = "MenuItem_UbMoveB";
            this.MenuItem_UbMoveB.Size = new System.Drawing.Size(185, 22);
            this.MenuItem_UbMoveB.Text = "拉伸移动B(&B)";
            // 
            // HandleContext
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "HandleContext";
            this.cmHandleMode.ResumeLayout(false);
            this.ResumeLayout(false);
            ldr.Instance.load_resources(this);

        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip cmHandleMode;
        public System.Windows.Forms.ToolStripMenuItem MenuItem_MRS_Move;
        public System.Windows.Forms.ToolStripMenuItem MenuItem_MRS_Rotate;
        public System.Windows.Forms.ToolStripMenuItem MenuItem_MRS_Scale;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        public System.Windows.Forms.ToolStripMenuItem MenuItem_Move;
        public System.Windows.Forms.ToolStripMenuItem MenuItem_Rotate;
        public System.Windows.Forms.ToolStripMenuItem MenuItem_Rotate_Org;
        public System.Windows.Forms.ToolStripMenuItem MenuItem_Scale;
        public System.Windows.Forms.ToolStripMenuItem MenuItem_Scale_Org;
        public System.Windows.Forms.ToolStripMenuItem MenuItem_Invisible;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        public System.Windows.Forms.ToolStripMenuItem MenuItem_UbMove;
        public System.Windows.Forms.ToolStripMenuItem MenuItem_UbMoveA;
        public System.Windows.Forms.ToolStripMenuItem MenuItem_UbMoveB;
    }
}
