/*
 * Exports the parent view's current pose as temporary pose or motion files and drops them onto an
 * external process found by name. Send reads the checkboxes, can fold IK rotation into the links
 * of chosen IK bones, writes the files through SendVpd and SendVmd, and then puts the original
 * rotations back. Each dropped file's path is queued in m_tmpPath, and the files are deleted later
 * by a timer-driven worker or at Dispose. SetParentView must run before InitializeList or Send,
 * because both read m_parentView. The receive controls start hidden and disabled.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Threading;

namespace PmxViewForm
{
    using PmxEditor;
    using PmxLib;
    using PEPlugin.Pmx;
    using SlimDX;

    internal class TransSendView : Form
    {
        private System.ComponentModel.IContainer components;
        private Button btnSend;
        private CheckBox chkVmdMorph;
        private CheckBox chkVmdBone;
        private CheckBox chkVmd;
        private CheckBox chkVmdCamera;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private GroupBox groupBox3;
        /// <summary>
        /// Items are listed in the order of CEnum.EnumIKBone, and Send uses each checked index as a
        /// position in that same order. So the list must come from the current model; an index out
        /// of range is skipped by CP.InRange.
        /// </summary>
        private CheckedListBox clNonIK;
        private CheckBox chkNonIK;
        /// <summary>
        /// Milliseconds to sleep after each file drop. Send parses it and falls back to 500 when
        /// the text is not an integer.
        /// </summary>
        private TextBox txtSendWait;
        private Label label1;
        private CheckBox chkVpdBoneAll;
        private CheckBox chkVpdBone;
        private Button btnRecModels;
        private ComboBox cmbModelName;
        private GroupBox grpRec;
        private CheckBox chkGetMorph;
        private CheckBox chkGetBone;
        private Button btnRec;
        private Panel panel1;
        private Label label3;
        private Label label4;
        private Panel panel2;
        private Panel pnlRec;
        private Label label2;

        /// <summary>
        /// 親ビュー
        /// </summary>
        private TransformView m_parentView;
        /// <summary>
        /// 一時ファイルたち
        /// </summary>
        private Queue<string> m_tmpPath;
        /// <summary>
        /// ファイル削除処理用のタイマー
        /// </summary>
        private System.Windows.Forms.Timer m_timer;
        
        /// <summary>
        /// 破棄
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Each queued temp file is deleted in its own try, so one failed delete does not stop
            // the rest. The outer try means base.Dispose still runs if the timer cleanup throws.
            try
            {
                //残ってる一時ファイルを削除しときます
                while (m_tmpPath.Count > 0)
                {
                    try
                    {
                        // The path is dequeued before the delete, so a file that cannot be deleted
                        // here is dropped, not retried.
                        string file = m_tmpPath.Dequeue();
                        if (File.Exists(file)) { File.Delete(file); }
                    }
                    catch (Exception) { }
                }
                if (m_timer != null)
                {
                    m_timer.Stop();
                    m_timer.Dispose();
                    m_timer = null;
                }
            }
            catch (Exception) { }

            if (disposing && (this.components != null)) { this.components.Dispose(); }
            base.Dispose(disposing);
        }

        /// <summary>
        /// コンポーネント
        /// </summary>
        private void InitializeComponent()
        {
            this.btnSend = new System.Windows.Forms.Button();
            this.chkVmdMorph = new System.Windows.Forms.CheckBox();
            this.chkVmdBone = new System.Windows.Forms.CheckBox();
            this.chkVmd = new System.Windows.Forms.CheckBox();
            this.chkVmdCamera = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkVpdBoneAll = new System.Windows.Forms.CheckBox();
            this.chkVpdBone = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.clNonIK = new System.Windows.Forms.CheckedListBox();
            this.chkNonIK = new System.Windows.Forms.CheckBox();
            this.txtSendWait = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnRecModels = new System.Windows.Forms.Button();
            this.cmbModelName = new System.Windows.Forms.ComboBox();
            this.grpRec = new System.Windows.Forms.GroupBox();
            this.chkGetBone = new System.Windows.Forms.CheckBox();
            this.chkGetMorph = new System.Windows.Forms.CheckBox();
            this.btnRec = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pnlRec = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.grpRec.SuspendLayout();
            this.pnlRec.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSend
            // 
            this.btnSend.Location = new System.Drawing.Point(175, 13);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(102, 30);
            this.btnSend.TabIndex = 2;
            this.btnSend.Text = "向外部发送 ->>>";
            this.btnSend.UseVisualStyleBackColor = true;
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // chkVmdMorph
            // 
            this.chkVmdMorph.AutoSize = true;
            this.chkVmdMorph.Location = new System.Drawing.Point(10, 43);
            this.chkVmdMorph.Name = "chkVmdMorph";
            this.chkVmdMorph.Size = new System.Drawing.Size(51, 16);
            this.chkVmdMorph.TabIndex = 1;
            this.chkVmdMorph.Text = "表情变换";
            this.chkVmdMorph.UseVisualStyleBackColor = true;
            // 
            // chkVmdBone
            // 
            this.chkVmdBone.AutoSize = true;
            this.chkVmdBone.Location = new System.Drawing.Point(10, 21);
            this.chkVmdBone.Name = "chkVmdBone";
            this.chkVmdBone.Size = new System.Drawing.Size(53, 16);
            this.chkVmdBone.TabIndex = 0;
            this.chkVmdBone.Text = "骨骼";
            this.chkVmdBone.UseVisualStyleBackColor = true;
            // 
            // chkVmd
            // 
            this.chkVmd.AutoSize = true;
            this.chkVmd.Location = new System.Drawing.Point(10, 65);
            this.chkVmd.Name = "chkVmd";
            this.chkVmd.Size = new System.Drawing.Size(94, 16);
            this.chkVmd.TabIndex = 2;
            this.chkVmd.Text = "骨骼 + 表情变换";
            this.chkVmd.UseVisualStyleBackColor = true;
            this.chkVmd.CheckedChanged += new System.EventHandler(this.chkVmd_CheckedChanged);
            // 
            // chkVmdCamera
            // 
            this.chkVmdCamera.AutoSize = true;
            this.chkVmdCamera.Location = new System.Drawing.Point(10, 90);
            this.chkVmdCamera.Name = "chkVmdCamera";
            this.chkVmdCamera.Size = new System.Drawing.Size(99, 16);
            this.chkVmdCamera.TabIndex = 3;
            this.chkVmdCamera.Text = "相机(±180度)";
            this.chkVmdCamera.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkVpdBoneAll);
            this.groupBox1.Controls.Add(this.chkVpdBone);
            this.groupBox1.Location = new System.Drawing.Point(12, 34);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(136, 66);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "姿势(vpd)";
            // 
            // chkVpdBoneAll
            // 
            this.chkVpdBoneAll.AutoSize = true;
            this.chkVpdBoneAll.Location = new System.Drawing.Point(10, 41);
            this.chkVpdBoneAll.Name = "chkVpdBoneAll";
            this.chkVpdBoneAll.Size = new System.Drawing.Size(82, 16);
            this.chkVpdBoneAll.TabIndex = 1;
            this.chkVpdBoneAll.Text = "骨骼(全部)";
            this.chkVpdBoneAll.UseVisualStyleBackColor = true;
            // 
            // chkVpdBone
            // 
            this.chkVpdBone.AutoSize = true;
            this.chkVpdBone.Checked = true;
            this.chkVpdBone.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkVpdBone.Location = new System.Drawing.Point(10, 19);
            this.chkVpdBone.Name = "chkVpdBone";
            this.chkVpdBone.Size = new System.Drawing.Size(118, 16);
            this.chkVpdBone.TabIndex = 0;
            this.chkVpdBone.Text = "骨骼(仅变形部分)";
            this.chkVpdBone.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.chkVmdCamera);
            this.groupBox2.Controls.Add(this.chkVmdBone);
            this.groupBox2.Controls.Add(this.chkVmd);
            this.groupBox2.Controls.Add(this.chkVmdMorph);
            this.groupBox2.Location = new System.Drawing.Point(12, 106);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(136, 111);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "动作键(vmd)";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.clNonIK);
            this.groupBox3.Controls.Add(this.chkNonIK);
            this.groupBox3.Controls.Add(this.txtSendWait);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Location = new System.Drawing.Point(155, 49);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(122, 168);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "设定";
            // 
            // clNonIK
            // 
            this.clNonIK.CheckOnClick = true;
            this.clNonIK.Enabled = false;
            this.clNonIK.FormattingEnabled = true;
            this.clNonIK.Location = new System.Drawing.Point(8, 59);
            this.clNonIK.Name = "clNonIK";
            this.clNonIK.Size = new System.Drawing.Size(106, 102);
            this.clNonIK.TabIndex = 3;
            // 
            // chkNonIK
            // 
            this.chkNonIK.AutoSize = true;
            this.chkNonIK.Location = new System.Drawing.Point(8, 42);
            this.chkNonIK.Name = "chkNonIK";
            this.chkNonIK.Size = new System.Drawing.Size(58, 16);
            this.chkNonIK.TabIndex = 2;
            this.chkNonIK.Text = "非IK化";
            this.chkNonIK.UseVisualStyleBackColor = true;
            this.chkNonIK.CheckedChanged += new System.EventHandler(this.chkNonIK_CheckedChanged);
            // 
            // txtSendWait
            // 
            this.txtSendWait.Location = new System.Drawing.Point(79, 16);
            this.txtSendWait.Name = "txtSendWait";
            this.txtSendWait.Size = new System.Drawing.Size(37, 19);
            this.txtSendWait.TabIndex = 1;
            this.txtSendWait.Text = "200";
            this.txtSendWait.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(68, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "发送权重 :";
            // 
            // btnRecModels
            // 
            this.btnRecModels.Location = new System.Drawing.Point(8, 257);
            this.btnRecModels.Name = "btnRecModels";
            this.btnRecModels.Size = new System.Drawing.Size(96, 23);
            this.btnRecModels.TabIndex = 4;
            this.btnRecModels.Text = "获得模型信息";
            this.btnRecModels.UseVisualStyleBackColor = true;
            this.btnRecModels.Visible = false;
            this.btnRecModels.Click += new System.EventHandler(this.btnRecModels_Click);
            // 
            // cmbModelName
            // 
            this.cmbModelName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbModelName.FormattingEnabled = true;
            this.cmbModelName.Location = new System.Drawing.Point(110, 259);
            this.cmbModelName.Name = "cmbModelName";
            this.cmbModelName.Size = new System.Drawing.Size(173, 20);
            this.cmbModelName.TabIndex = 5;
            this.cmbModelName.Visible = false;
            // 
            // grpRec
            // 
            this.grpRec.Controls.Add(this.chkGetBone);
            this.grpRec.Controls.Add(this.chkGetMorph);
            this.grpRec.Location = new System.Drawing.Point(4, 5);
            this.grpRec.Name = "grpRec";
            this.grpRec.Size = new System.Drawing.Size(136, 45);
            this.grpRec.TabIndex = 7;
            this.grpRec.TabStop = false;
            this.grpRec.Text = "对象";
            // 
            // chkGetBone
            // 
            this.chkGetBone.AutoSize = true;
            this.chkGetBone.Checked = true;
            this.chkGetBone.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkGetBone.Location = new System.Drawing.Point(17, 19);
            this.chkGetBone.Name = "chkGetBone";
            this.chkGetBone.Size = new System.Drawing.Size(53, 16);
            this.chkGetBone.TabIndex = 0;
            this.chkGetBone.Text = "骨骼";
            this.chkGetBone.UseVisualStyleBackColor = true;
            // 
            // chkGetMorph
            // 
            this.chkGetMorph.AutoSize = true;
            this.chkGetMorph.Checked = true;
            this.chkGetMorph.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkGetMorph.Location = new System.Drawing.Point(77, 19);
            this.chkGetMorph.Name = "chkGetMorph";
            this.chkGetMorph.Size = new System.Drawing.Size(51, 16);
            this.chkGetMorph.TabIndex = 1;
            this.chkGetMorph.Text = "表情变换";
            this.chkGetMorph.UseVisualStyleBackColor = true;
            // 
            // btnRec
            // 
            this.btnRec.Location = new System.Drawing.Point(186, 16);
            this.btnRec.Name = "btnRec";
            this.btnRec.Size = new System.Drawing.Size(83, 30);
            this.btnRec.TabIndex = 2;
            this.btnRec.Text = "->>> 接受";
            this.btnRec.UseVisualStyleBackColor = true;
            this.btnRec.Click += new System.EventHandler(this.btnRec_Click);
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Location = new System.Drawing.Point(6, 231);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(277, 1);
            this.panel1.TabIndex = 8;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 238);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 12);
            this.label3.TabIndex = 9;
            this.label3.Text = "■接受";
            this.label3.Visible = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 13);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(41, 12);
            this.label4.TabIndex = 11;
            this.label4.Text = "■发送";
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Location = new System.Drawing.Point(6, 6);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(277, 1);
            this.panel2.TabIndex = 10;
            // 
            // pnlRec
            // 
            this.pnlRec.Controls.Add(this.btnRec);
            this.pnlRec.Controls.Add(this.grpRec);
            this.pnlRec.Location = new System.Drawing.Point(8, 281);
            this.pnlRec.Name = "pnlRec";
            this.pnlRec.Size = new System.Drawing.Size(274, 60);
            this.pnlRec.TabIndex = 12;
            this.pnlRec.Visible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.Blue;
            this.label2.Location = new System.Drawing.Point(75, 238);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(206, 12);
            this.label2.TabIndex = 13;
            this.label2.Text = "※无法复原同一构造以外的形状.";
            this.label2.Visible = false;
            // 
            // TransSendView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(293, 224);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.pnlRec);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cmbModelName);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnRecModels);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnSend);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TransSendView";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "发送相关";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Event_FormClosing);
            this.Load += new System.EventHandler(this.TransSendView_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TransSendView_KeyDown);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.grpRec.ResumeLayout(false);
            this.grpRec.PerformLayout();
            this.pnlRec.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

            ldr.Instance.load_resources(this);
        }

        /// <summary>
        /// The getter reports only the panel's state, while the setter switches the model combo box
        /// and the receive panel together.
        /// </summary>
        public bool EnableRec
        {
            get { return pnlRec.Enabled; }
            set
            {
                //模型名下拉列表
                cmbModelName.Enabled = value;
                //受信用パネル
                pnlRec.Enabled = value;
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public TransSendView()
        {
            InitializeComponent();
            // Created right after InitializeComponent, because Dispose and both send methods
            // assume the queue is non-null.
            m_tmpPath = new Queue<string>();
            //未使用
            EnableRec = false;

            // This local is captured by both handlers below. When one box is checked, the code
            // unchecks the other, which raises that box's CheckStateChanged. The flag makes that
            // nested call return at once, so the two handlers do not bounce. Unchecking does
            // nothing, so both boxes can be off, and then Send sends no vpd.
            bool eventLock = false;
            //発送：骨 vs すべての骨
            chkVpdBone.CheckStateChanged += (sender, e) =>
            {
                if (eventLock) return;
                eventLock = true;
                try
                {
                    //選択されたらすべての骨は要らないよ
                    if (chkVpdBone.Checked) { chkVpdBoneAll.Checked = !chkVpdBone.Checked; }
                }
                catch (Exception) { }
                finally
                {
                    eventLock = false;
                }
            };
            //すべての骨 vs 発送：骨
            chkVpdBoneAll.CheckStateChanged += (sender, e) =>
            {
                if (eventLock) return;
                eventLock = true;
                try
                {
                    //選択されたら被変形骨は要らないよ
                    if (chkVpdBoneAll.Checked) { chkVpdBone.Checked = !chkVpdBoneAll.Checked; }
                }
                catch (Exception) { }
                finally
                {
                    eventLock = false;
                }
            };
        }

        /// <summary>
        /// フォームロード
        /// </summary>
        private void TransSendView_Load(object sender, EventArgs e)
        {
            try
            {
                //削除が終わっていないファイルへの対策
                m_timer = new System.Windows.Forms.Timer();
                // The timer is only created and wired here; SendVpd and SendVmd start it after
                // queuing a path, and a tick that finds the queue empty stops it.
                m_timer.Interval = 500;
                m_timer.Tick += Event_Tick;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 残ってるファイルと削除がてら
        /// </summary>
        private void Event_Tick(object sender, EventArgs e)
        {
            // Each tick with pending paths hands deletion to a thread-pool worker. The worker uses
            // Peek and deletes before it dequeues, so a path whose delete throws stays at the
            // head; the catch ends the loop, and a later tick retries that path.
            WaitCallback callback = null;
            try
            {
                if (m_tmpPath.Count <= 0)
                {
                    m_timer.Stop();
                    return;
                }
                if (callback == null)
                {
                    callback = (ix) =>
                    {
                        try
                        {
                            while (m_tmpPath.Count > 0)
                            {
                                string file = m_tmpPath.Peek();
                                if (File.Exists(file)) { File.Delete(file); }
                                m_tmpPath.Dequeue();
                            }
                        }
                        catch (Exception) { }
                    };
                }
                //まだあるかも
                ThreadPool.QueueUserWorkItem(callback);
            }
            catch (Exception) { }
        }

        private void Event_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a user close is turned into hiding, so the instance and its settings survive
            // for the next show; other close reasons close the form normally.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Visible = false;
            }
        }

        /// <summary>
        /// 親ビューを設定
        /// </summary>
        /// <param name="parentView">親ビュー</param>
        public void SetParentView(TransformView parentView)
        {
            // Making the parent the Owner keeps this tool window above it and minimises it along
            // with the parent.
            this.Owner = parentView;
            m_parentView = parentView;
        }

        /// <summary>
        /// IK除去リスト
        /// </summary>
        public void InitializeList()
        {
            // Numbering starts at 0 in enumeration order, so the number shown in each item equals
            // the index Send will use.
            PmxS pmx = m_parentView.TransDraw.Pmx;
            clNonIK.Items.Clear();
            int index = 0;
            string name;
            string itemText;
            foreach (var ikBone in CEnum.EnumIKBone(pmx))
            {
                name = ikBone.Name;
                itemText = string.Format("{0} : {1}", index++, name);
                clNonIK.Items.Add(itemText);
            }
        }

        /// <summary>
        /// 送信
        /// </summary>
        public void Send()
        {
            try
            {
                Process p = CE.FindProcess("MikuMikuDance");
                if (p == null)
                {
                    MessageBox.Show("没有发现运行中的MMD.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // These record whether IK was merged and each touched bone's rotation before the
                // merge, so the finally block can restore them.
                bool isNonIK = false;
                Dictionary<int, SlimDX.Quaternion> nonIkTable = null;
                try
                {
                    //IK除去
                    if (chkNonIK.Checked)
                    {
                        int count = clNonIK.CheckedIndices.Count;
                        if (count > 0)
                        {
                            int[] indices = new int[count];
                            clNonIK.CheckedIndices.CopyTo(indices, 0);

                            nonIkTable = new Dictionary<int, SlimDX.Quaternion>();
                            var pmx = m_parentView.TransDraw.Pmx;
                            var trans = m_parentView.TransDraw.TransformModel;
                            //回転を統合
                            Action<int> marge = (index) =>
                            {
                                // For a bone's first visit, the rotation is saved first, and then
                                // IKRotation is multiplied into Rotation. A bone that sits in two
                                // checked chains is merged twice, but it is restored to the value
                                // saved before the first merge.
                                var td = trans[index];
                                //初回のみ
                                if (!nonIkTable.ContainsKey(index))
                                {
                                    nonIkTable.Add(index, td.Rotation);
                                }
                                td.Rotation = td.Rotation * td.IKRotation;
                            };

                            //名前参照テーブル
                            var bl = CP.ListToTable(pmx.BoneList);
                            // For each checked IK bone, its links are merged from the last entry
                            // in LinkList back to the first.
                            var ikBoneArray = CEnum.EnumIKBone(pmx).ToArray();
                            for (int i = 0; i < indices.Length; i++)
                            {
                                if (CP.InRange(ikBoneArray, indices[i]))
                                {
                                    var b = ikBoneArray[indices[i]];
                                    //リンクの末端から
                                    for (int linkIndex = b.IK.LinkList.Count - 1; linkIndex >= 0; linkIndex--)
                                    {
                                        marge(b.IK.LinkList[linkIndex].Bone);
                                    }
                                }
                            }
                            isNonIK = true;
                        }
                    }

                    //ウエイト
                    int WaitMS = 500;
                    // TryParse writes 0 into WaitMS when it fails, so the fallback of 500 has to
                    // be set again.
                    if (!int.TryParse(txtSendWait.Text, out WaitMS)) { WaitMS = 500; }

                    //Vpdの発送
                    if (chkVpdBone.Checked || chkVpdBoneAll.Checked)
                    {

                        // The pose file goes out before the motion file, and each send waits for
                        // the target before the next one starts.
                        SendVpd(p, chkVpdBoneAll.Checked, WaitMS);
                    }

                    //Vmdの発送
                    bool vmd = false;
                    // A motion file is built if any of the four boxes is checked; the combined box
                    // counts as both bone and morph in the call below.
                    if (chkVmdCamera.Checked || chkVmd.Checked)
                    {
                        vmd = true;
                    }
                    else if (chkVmdBone.Checked || chkVmdMorph.Checked)
                    {
                        vmd = true;
                    }
                    if (vmd)
                    {
                        SendVmd(
                            p,
                            chkVmd.Checked || chkVmdBone.Checked,
                            chkVmd.Checked || chkVmdMorph.Checked,
                            chkVmdCamera.Checked,
                            WaitMS
                        );
                    }
                }
                finally
                {
                    // The process handle is released and IK-merged rotations are restored even
                    // when a send throws. The outer catch then hides the error, so the only
                    // message the user sees is the one for a process that is not found.
                    p.Dispose();

                    //IK除去を戻す
                    if (isNonIK && nonIkTable != null)
                    {
                        int[] indices = nonIkTable.Keys.ToArray();
                        var trans = m_parentView.TransDraw.TransformModel;
                        for (int i = 0; i < indices.Length; i++)
                        {
                            var td = trans[indices[i]];
                            td.Rotation = nonIkTable[indices[i]];
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Vpd送信
        /// </summary>
        private void SendVpd(Process p, bool all, int waitMs)
        {
            // GetTempFileName creates an empty .tmp file, and ChangeExtension gives a sibling path
            // ending in .vpd, which is the file actually written. The .tmp file is removed at
            // once. The .vpd path is only queued, because the target may still be reading it, and
            // the timer deletes it later.
            string tmp = "";
            string path = "";
            try
            {
                //一時ファイル
                tmp = Path.GetTempFileName();
                //拡張子変更
                path = Path.ChangeExtension(tmp, ".vpd");

                //現在の姿勢vpd
                Vpd vpd = null;
                if (all) { vpd = m_parentView.TransDraw.GetCurrentPose_All(); }
                else { vpd = m_parentView.TransDraw.GetCurrentPose(); }

                // The pose text is written in Shift_JIS rather than the default UTF-8.
                File.WriteAllText(path, vpd.ToString(), Encoding.GetEncoding("shift_jis"));

                //ファイル発送
                CE.DropFileToProcess(p, path);
                // The fixed sleep gives the target time to take the drop, and WaitForInputIdle
                // then blocks until its message loop is idle.
                Thread.Sleep(waitMs);
                p.WaitForInputIdle();
            }
            finally
            {
                if (File.Exists(tmp)) { File.Delete(tmp); }
                m_tmpPath.Enqueue(path);
                if (!m_timer.Enabled) { m_timer.Start(); }
            }
        }

        /// <summary>
        /// Vmd送信
        /// </summary>
        private void SendVmd(Process p, bool bone, bool morph, bool camera, int waitMs)
        {
            string tmp = "";
            string path = "";
            try
            {
                //一時ファイル
                tmp = Path.GetTempFileName();
                //拡張子変更
                path = Path.ChangeExtension(tmp, ".vmd");

                //現在の姿勢vmd
                Vmd vmd = GetCurrentPose_Vmd(bone, morph, camera);
                // Unlike the text pose file, the motion is written as raw bytes from ToBytes.
                File.WriteAllBytes(path, vmd.ToBytes());

                //ファイル発送
                CE.DropFileToProcess(p, path);
                Thread.Sleep(waitMs);
                p.WaitForInputIdle();
            }
            finally
            {
                if (File.Exists(tmp)) { File.Delete(tmp); }
                m_tmpPath.Enqueue(path);
                if (!m_timer.Enabled) { m_timer.Start(); }
            }
        }

        /// <summary>
        /// 現在の姿勢のvmdを取得する
        /// </summary>
        private Vmd GetCurrentPose_Vmd(bool bone, bool morph, bool camera)
        {
            // Builds a one-frame motion: every key uses frame 0, and only the parts selected by
            // the flags are filled in.
            SlimDX.Vector3 zero = SlimDX.Vector3.Zero;
            PmxS pmx = m_parentView.TransDraw.Pmx;
            PEPlugin.Vmd.PEVmdClass ret = new PEPlugin.Vmd.PEVmdClass();
            //名前セット
            ret.SetNamesFromPmx(pmx);

            //骨
            if (bone)
            {
                //トランスフォーム情報から
                var tb = m_parentView.TransDraw.TransformModel;
                // Taking the smaller length keeps the loop inside both the transform array and the
                // model's bone list if their sizes differ.
                int count = Math.Min(tb.Transform.Length, pmx.BoneList.Count);
                for (int i = 0; i < count; i++)
                {
                    // Only bones moved from rest (rotation not identity or translation not zero)
                    // get a key, so untouched bones stay out of the file.
                    if (tb[i].Rotation != SlimDX.Quaternion.Identity ||
                        tb[i].Translation != zero)
                    {
                        var b = new PEPlugin.Vmd.PEVmdBoneKey();
                        b.BoneIndex = i;
                        b.FrameIndex = 0;
                        b.Translation = new PEPlugin.SDX.V3(tb[i].Translation);
                        b.Rotation = new PEPlugin.SDX.Q(tb[i].Rotation);
                        ret.Bone.Add(b);
                    }
                }
            }
            //モーフ
            if (morph)
            {
                //トランスフォーム情報から
                var mr = m_parentView.TransDraw.MorphRate;
                int count = Math.Min(mr.Length, pmx.MorphList.Count);
                for (int i = 0; i < count; i++)
                {
                    // Morphs at rate 0 are left out, so only active morphs get keys.
                    if (mr[i] != 0)
                    {
                        var mm = new PEPlugin.Vmd.PEVmdMorphKey();
                        mm.MorphIndex = i;
                        mm.FrameIndex = 0;
                        mm.Value = mr[i];
                        ret.Morph.Add(mm);
                    }
                }
            }

            //カメラ
            if (camera)
            {
                // The key stores the target as Position and the negated distance from camera to
                // target as Distance. For example, camera (0,10,-30) and target (0,10,0) give
                // Position (0,10,0) and Distance -30. The FOV is truncated to an int.
                var cam = m_parentView.TransDraw.Manager.Camera;
                //カメラ座標・ターゲット
                SlimDX.Vector3 p = cam.CameraPosition;
                SlimDX.Vector3 t = cam.CameraTarget;
                SlimDX.Vector3 tp = t - p;
                tp.Normalize();

                var key = new PEPlugin.Vmd.PEVmdCameraKey();
                key.FrameIndex = 0;
                key.FOV = (int)cam.FOV;
                key.IsPers = !cam.OrthoProjection;
                var q = PEPlugin.SDX.Q.Dir(tp, cam.CameraUpVector, SlimDX.Vector3.UnitZ, SlimDX.Vector3.UnitY);
                var deg = q.ToRad();
                // The angles from ToRad are negated on every axis before they are stored.
                deg = -1 * deg.ToVector3();
                key.Position = new PEPlugin.SDX.V3(t);
                key.Angle = deg;
                key.Distance = -SlimDX.Vector3.Distance(p, t);
                ret.Camera.Add(key);
            }

            //vmd型に変換
            var fret = ret.ToVmd();
            if (camera)
            {
                // With a camera key present, the model name is replaced by the fixed camera and
                // lighting label.
                fret.ModelName = "相机・照明";
            }
            return fret;
        }

        /// <summary>
        /// 発送
        /// </summary>
        private void btnSend_Click(object sender, EventArgs e)
        {
            try
            {
                // The button is disabled while Send runs, so repeated clicks cannot start a second
                // send. Send runs on the UI thread, sleeps included, so the form does not respond
                // until it returns.
                btnSend.Enabled = false;
                Send();
            }
            catch (Exception) { }
            finally
            {
                btnSend.Enabled = true;
            }
        }

        /// <summary>
        /// ボーン除去
        /// </summary>
        private void chkNonIK_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The list is usable only while the checkbox is ticked. Send checks the checkbox
                // itself, so items left checked are ignored when it is off.
                clNonIK.Enabled = chkNonIK.Checked;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// ボーン/モーフを選択
        /// </summary>
        private void chkVmd_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Disabling the separate boxes leaves their Checked values unchanged. That is
                // harmless, because Send ORs them with the combined box.
                chkVmdBone.Enabled = !chkVmd.Checked;
                chkVmdMorph.Enabled = !chkVmd.Checked;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 互換性： TransformView にわたす
        /// </summary>
        private void TransSendView_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Ctrl+V runs the same send as the button, but without disabling the button.
                if (e.Control && e.KeyCode == Keys.V)
                {
                    Send();
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// モデル情報をMMDから受信します
        /// </summary>
        private void btnRecModels_Click(object sender, EventArgs e)
        {
        }

        private void btnRec_Click(object sender, EventArgs e)
        {
        }
    }
}
