using System.Windows.Forms;

namespace PmxViewForm
{
	partial class PhysicsSetting : Form
	{
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.menuStrip1 = new System.Windows.Forms.ExtMenuStrip();
			this.MenuItem_Edit = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_ForceInitialize = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItem_BoneFit = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItem_InnerLock = new System.Windows.Forms.ToolStripMenuItem();
			this.btnInit = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.txtDirectZ = new System.Windows.Forms.TextBox();
			this.trkDirectX = new System.Windows.Forms.TrackBar();
			this.txtDirectY = new System.Windows.Forms.TextBox();
			this.trkDirectY = new System.Windows.Forms.TrackBar();
			this.txtGravityScale = new System.Windows.Forms.TextBox();
			this.txtGravity = new System.Windows.Forms.TextBox();
			this.txtDirectX = new System.Windows.Forms.TextBox();
			this.trkDirectZ = new System.Windows.Forms.TrackBar();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.btnInitGravity = new System.Windows.Forms.Button();
			this.menuStrip1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trkDirectX)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trkDirectY)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trkDirectZ)).BeginInit();
			this.SuspendLayout();
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Edit});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(226, 26);
			this.menuStrip1.TabIndex = 0;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// MenuItem_Edit
			// 
			this.MenuItem_Edit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_ForceInitialize,
            this.toolStripMenuItem1,
            this.MenuItem_BoneFit,
            this.MenuItem_InnerLock});
			this.MenuItem_Edit.Name = "MenuItem_Edit";
			this.MenuItem_Edit.Size = new System.Drawing.Size(61, 22);
			this.MenuItem_Edit.Text = "功能(&E)";
			// 
			// MenuItem_ForceInitialize
			// 
			this.MenuItem_ForceInitialize.Name = "MenuItem_ForceInitialize";
			this.MenuItem_ForceInitialize.Size = new System.Drawing.Size(235, 22);
			this.MenuItem_ForceInitialize.Text = "强制初始化物理引擎(&I)";
			this.MenuItem_ForceInitialize.Click += new System.EventHandler(this.MenuItem_ForceInitialize_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(232, 6);
			// 
			// MenuItem_BoneFit
			// 
			this.MenuItem_BoneFit.Checked = true;
			this.MenuItem_BoneFit.CheckOnClick = true;
			this.MenuItem_BoneFit.CheckState = System.Windows.Forms.CheckState.Checked;
			this.MenuItem_BoneFit.Name = "MenuItem_BoneFit";
			this.MenuItem_BoneFit.Size = new System.Drawing.Size(235, 22);
			this.MenuItem_BoneFit.Text = "配合骨骼位置再计算(&F)";
			this.MenuItem_BoneFit.Click += new System.EventHandler(this.MenuItem_BoneFit_CheckedChanged);
			// 
			// MenuItem_InnerLock
			// 
			this.MenuItem_InnerLock.Checked = true;
			this.MenuItem_InnerLock.CheckOnClick = true;
			this.MenuItem_InnerLock.CheckState = System.Windows.Forms.CheckState.Checked;
			this.MenuItem_InnerLock.Name = "MenuItem_InnerLock";
			this.MenuItem_InnerLock.Size = new System.Drawing.Size(235, 22);
			this.MenuItem_InnerLock.Text = "锁定Joint内部演算(&L)";
			this.MenuItem_InnerLock.CheckedChanged += new System.EventHandler(this.MenuItem_InnerLock_CheckedChanged);
			// 
			// btnInit
			// 
			this.btnInit.Location = new System.Drawing.Point(12, 29);
			this.btnInit.Name = "btnInit";
			this.btnInit.Size = new System.Drawing.Size(106, 23);
			this.btnInit.TabIndex = 1;
			this.btnInit.Text = "返回初始状态";
			this.btnInit.UseVisualStyleBackColor = true;
			this.btnInit.Click += new System.EventHandler(this.btnInit_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.txtDirectZ);
			this.groupBox2.Controls.Add(this.trkDirectX);
			this.groupBox2.Controls.Add(this.txtDirectY);
			this.groupBox2.Controls.Add(this.trkDirectY);
			this.groupBox2.Controls.Add(this.txtGravityScale);
			this.groupBox2.Controls.Add(this.txtGravity);
			this.groupBox2.Controls.Add(this.txtDirectX);
			this.groupBox2.Controls.Add(this.trkDirectZ);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Location = new System.Drawing.Point(12, 58);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(196, 125);
			this.groupBox2.TabIndex = 2;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "重力";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(129, 23);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(11, 12);
			this.label2.TabIndex = 12;
			this.label2.Text = "x";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 23);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(71, 12);
			this.label1.TabIndex = 0;
			this.label1.Text = "重力加速度 :";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(17, 50);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(18, 12);
			this.label3.TabIndex = 3;
			this.label3.Text = "X :";
			// 
			// txtDirectZ
			// 
			this.txtDirectZ.Location = new System.Drawing.Point(136, 95);
			this.txtDirectZ.Name = "txtDirectZ";
			this.txtDirectZ.Size = new System.Drawing.Size(47, 19);
			this.txtDirectZ.TabIndex = 11;
			this.txtDirectZ.Text = "0.00";
			this.txtDirectZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// trkDirectX
			// 
			this.trkDirectX.AutoSize = false;
			this.trkDirectX.Location = new System.Drawing.Point(41, 50);
			this.trkDirectX.Maximum = 100;
			this.trkDirectX.Minimum = -100;
			this.trkDirectX.Name = "trkDirectX";
			this.trkDirectX.Size = new System.Drawing.Size(89, 18);
			this.trkDirectX.TabIndex = 4;
			this.trkDirectX.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trkDirectX.ValueChanged += new System.EventHandler(this.trkDirectX_ValueChanged);
			// 
			// txtDirectY
			// 
			this.txtDirectY.Location = new System.Drawing.Point(136, 70);
			this.txtDirectY.Name = "txtDirectY";
			this.txtDirectY.Size = new System.Drawing.Size(47, 19);
			this.txtDirectY.TabIndex = 8;
			this.txtDirectY.Text = "0.00";
			this.txtDirectY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// trkDirectY
			// 
			this.trkDirectY.AutoSize = false;
			this.trkDirectY.Location = new System.Drawing.Point(41, 74);
			this.trkDirectY.Maximum = 100;
			this.trkDirectY.Minimum = -100;
			this.trkDirectY.Name = "trkDirectY";
			this.trkDirectY.Size = new System.Drawing.Size(89, 18);
			this.trkDirectY.TabIndex = 7;
			this.trkDirectY.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trkDirectY.ValueChanged += new System.EventHandler(this.trkDirectY_ValueChanged);
			// 
			// txtGravityScale
			// 
			this.txtGravityScale.Location = new System.Drawing.Point(146, 20);
			this.txtGravityScale.Name = "txtGravityScale";
			this.txtGravityScale.Size = new System.Drawing.Size(37, 19);
			this.txtGravityScale.TabIndex = 1;
			this.txtGravityScale.Text = "10";
			this.txtGravityScale.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtGravity
			// 
			this.txtGravity.Location = new System.Drawing.Point(83, 20);
			this.txtGravity.Name = "txtGravity";
			this.txtGravity.Size = new System.Drawing.Size(40, 19);
			this.txtGravity.TabIndex = 1;
			this.txtGravity.Text = "9.81";
			this.txtGravity.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtDirectX
			// 
			this.txtDirectX.Location = new System.Drawing.Point(136, 47);
			this.txtDirectX.Name = "txtDirectX";
			this.txtDirectX.Size = new System.Drawing.Size(47, 19);
			this.txtDirectX.TabIndex = 5;
			this.txtDirectX.Text = "0.00";
			this.txtDirectX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// trkDirectZ
			// 
			this.trkDirectZ.AutoSize = false;
			this.trkDirectZ.Location = new System.Drawing.Point(41, 98);
			this.trkDirectZ.Maximum = 100;
			this.trkDirectZ.Minimum = -100;
			this.trkDirectZ.Name = "trkDirectZ";
			this.trkDirectZ.Size = new System.Drawing.Size(89, 18);
			this.trkDirectZ.TabIndex = 10;
			this.trkDirectZ.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trkDirectZ.ValueChanged += new System.EventHandler(this.trkDirectZ_ValueChanged);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(17, 98);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(18, 12);
			this.label5.TabIndex = 9;
			this.label5.Text = "Z :";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(17, 74);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(18, 12);
			this.label4.TabIndex = 6;
			this.label4.Text = "Y :";
			// 
			// btnInitGravity
			// 
			this.btnInitGravity.Location = new System.Drawing.Point(133, 38);
			this.btnInitGravity.Name = "btnInitGravity";
			this.btnInitGravity.Size = new System.Drawing.Size(79, 23);
			this.btnInitGravity.TabIndex = 2;
			this.btnInitGravity.Text = "初始化重力";
			this.btnInitGravity.UseVisualStyleBackColor = true;
			this.btnInitGravity.Click += new System.EventHandler(this.btnInitGravity_Click);
			// 
			// PhysicsSetting
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(226, 194);
			this.Controls.Add(this.btnInitGravity);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.btnInit);
			this.Controls.Add(this.menuStrip1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MainMenuStrip = this.menuStrip1;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PhysicsSetting";
			this.ShowIcon = false;
			this.Text = "物理设定";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PhysicSetting_FormClosing);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.trkDirectX)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trkDirectY)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trkDirectZ)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

			ldr.Instance.load_resources(this);
		}


		private ExtMenuStrip menuStrip1;
		private ToolStripMenuItem MenuItem_Edit;
		private ToolStripMenuItem MenuItem_ForceInitialize;
		private Button btnInit;
		private GroupBox groupBox2;
		private Label label1;
		private Label label3;
		private TextBox txtDirectZ;
		private TrackBar trkDirectX;
		private TextBox txtDirectY;
		private TrackBar trkDirectY;
		private TextBox txtGravity;
		private TextBox txtDirectX;
		private TrackBar trkDirectZ;
		private Label label5;
		private Label label4;
		private Button btnInitGravity;
		private TextBox txtGravityScale;
		private Label label2;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripMenuItem MenuItem_InnerLock;
		private ToolStripMenuItem MenuItem_BoneFit;
	}
}
