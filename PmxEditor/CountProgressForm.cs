/*
 * Shows a fixed-size dialog with a progress bar, a "count/max" label, a state text and a Cancel
 * button. Callers set MaxCount before Count, because Count writes the label from the current
 * maximum and assigns the bar's Value, which a ProgressBar rejects outside its range. Cancel asks
 * for confirmation, raises Canceled with a null sender, then closes the form when CloseOnCalnce is
 * true.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PmxEditor
{
    internal class CountProgressForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label lblState;
        private ProgressBar pgCtrl;
        private Button btnCancel;
        private Label lblCount;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblState = new Label();
            this.pgCtrl = new ProgressBar();
            this.btnCancel = new Button();
            this.lblCount = new Label();
            this.SuspendLayout();
            // 
            // lblState
            // 
            this.lblState.AutoSize = true;
            this.lblState.Location = new Point(21, 49);
            this.lblState.Name = "lblState";
            this.lblState.Size = new Size(11, 12);
            this.lblState.TabIndex = 0;
            this.lblState.Text = "-";
            // 
            // pgCtrl
            // 
            this.pgCtrl.Location = new Point(12, 12);
            this.pgCtrl.Name = "pgCtrl";
            this.pgCtrl.Size = new Size(152, 23);
            this.pgCtrl.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(172, 49);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // lblCount
            // 
            this.lblCount.AutoSize = true;
            this.lblCount.Location = new Point(170, 20);
            this.lblCount.Name = "lblCount";
            this.lblCount.Size = new Size(23, 12);
            this.lblCount.TabIndex = 3;
            this.lblCount.Text = "0/0";
            // 
            // CountProgressForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(251, 83);
            this.ControlBox = false;
            this.Controls.Add(this.lblCount);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.pgCtrl);
            this.Controls.Add(this.lblState);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CountProgressForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "进度状态";
            this.ResumeLayout(false);
            this.PerformLayout();
            ldr.Instance.load_resources(this);
        }

        public String State
        {
            get { return this.lblState.Text; }
            set { this.lblState.Text = value; }
        }

        public int MaxCount
        {
            get { return m_maxCount; }
            set
            {
                // The count label is not refreshed here, so new text appears only on the next
                // Count assignment.
                m_maxCount = value;
                if (this.pgCtrl.Maximum != m_maxCount)
                    this.pgCtrl.Maximum = m_maxCount;
            }
        }
        private int m_maxCount = 0;
        public int Count
        {
            get { return m_count; }
            set
            {
                m_count = value;
                // With MaxCount 10 and Count 3 the label reads "3/10" and the bar sits at 3.
                this.lblCount.Text = m_count.ToString() + "/" + m_maxCount.ToString();
                if (this.pgCtrl.Value != m_count)
                    this.pgCtrl.Value = m_count;
            }
        }
        private int m_count;

        public event EventHandler Canceled;

        /// <summary>
        /// trueの場合は閉じます
        /// </summary>
        public bool CloseOnCalnce = true;

        public CountProgressForm()
        {
            InitializeComponent();
            // The bar maximum becomes zero, so Count must stay zero until MaxCount is raised.
            this.MaxCount = 0;
        }


        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Answering No leaves the form open and raises nothing.
                if (MessageBox.Show("真要取消吗？", "确认",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    if (Canceled != null)
                    {
                        Canceled(null, EventArgs.Empty);
                    }

                    if (this.CloseOnCalnce) this.Close();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
