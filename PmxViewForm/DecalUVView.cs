/*
 * Shows a picture in a box where the user drags a rectangle with the left mouse button to pick a
 * UV range. The range lives in four text boxes, which the UMin, UMax, VMin and VMax properties
 * read and write. Mouse down records the start, mouse move redraws a reversible frame on screen,
 * and mouse up converts the final rectangle to 0–1 coordinates through GetSelectedRange and
 * GetUVRange. The picture comes from a dropped file or from LoadImage, and SetDXDevice must be
 * called before either.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using SlimDX;
using SlimDX.Direct3D9;

namespace PmxViewForm
{
    internal class DecalUVView : Form
    {
        /// <summary>
        /// Set only through SetDXDevice. While it is null, LoadImage clears the picture instead of
        /// loading one.
        /// </summary>
        private SlimDX.Direct3D9.Device m_device = null;

        /// <summary>
        /// True between a left-button press and release on pict1. MouseMove draws nothing while it
        /// is false.
        /// </summary>
        private bool m_dragFlag = false;
        private Point m_stPos;
        /// <summary>
        /// The frame currently on screen, in screen coordinates. A reversible frame is erased by
        /// drawing the same rectangle again, so this must match exactly what was drawn last. An
        /// empty rectangle means nothing is drawn.
        /// </summary>
        private Rectangle m_preRect;

        /// <summary>
        /// float.Parse throws on text that is not a number and uses the current culture, the same
        /// culture the setters and MouseUp use when they write with ToString.
        /// </summary>
        public float UMin { get { return float.Parse(txtUMin.Text); } set { txtUMin.Text = value.ToString(); } }
        public float UMax { get { return float.Parse(txtUMax.Text); } set { txtUMax.Text = value.ToString(); } }
        public float VMin { get { return float.Parse(txtVMin.Text); } set { txtVMin.Text = value.ToString(); } }
        public float VMax { get { return float.Parse(txtVMax.Text); } set { txtVMax.Text = value.ToString(); } }

        public string LoadImagePath { get; private set; }

        public DecalUVView()
        {
            this.InitializeComponent();

            this.DragEnter += this.Event_DragEnter;
            this.DragDrop += this.Event_DragDrop;
            this.AllowDrop = true;

            this.LoadImagePath = "";
        }

        public void SetDXDevice(SlimDX.Direct3D9.Device d)
        {
            m_device = d;
        }

        /// <summary>
        /// Resets the range to the whole texture, 0 to 1 on both axes.
        /// </summary>
        private void btnInit_Click(object sender, EventArgs e)
        {
            try
            {
                this.UMin = 0.0f;
                this.VMin = 0.0f;
                this.UMax = 1.0f;
                this.VMax = 1.0f;
            }
            catch(Exception ex)
            {
            }
        }

        /// <summary>
        /// Disposes the old image before replacing it. LoadImagePath is set after the bitmap is
        /// assigned, so a load that throws keeps the earlier path. With no device, the image
        /// becomes null but the path is still recorded.
        /// </summary>
        public void LoadImage(string path)
        {
            try
            {
                if (this.pict1.Image != null)
                {
                    try
                    {
                        this.pict1.Image.Dispose();
                        this.pict1.Image = null;
                    }
                    catch (Exception ex)
                    {
                    }
                }

                Bitmap bmp = null;
                if (m_device != null)
                {
                    bmp = PmxEditor.CE.LoadBitmapFromDX(m_device, path);
                }
                this.pict1.Image = bmp;
                this.LoadImagePath = path;
            }
            catch (Exception ex)
            {
            }
        }

        private void Event_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void Event_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
                // Only the first dropped file is loaded.
                string path = files[0];
                string ext = Path.GetExtension(path);

                LoadImage(path);
            }
            catch (Exception ex)
            {
            }
        }

        private void pict1_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                m_dragFlag = true;
                m_stPos = e.Location;
                // An empty rectangle makes the first erase in MouseMove draw nothing.
                m_preRect = new Rectangle(0, 0, 0, 0);
            }
        }

        private void pict1_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // Erases the last frame, which would otherwise stay on screen.
                ControlPaint.DrawReversibleFrame(m_preRect, Color.White, FrameStyle.Thick);
                this.m_dragFlag = false;

                // A click without movement gives a zero-size rectangle, so UMin equals UMax and
                // VMin equals VMax.
                Rectangle range = this.GetSelectedRange(m_stPos, e.Location);
                Vector3 uv0, uv1;
                this.GetUVRange(range, out uv0, out uv1);
                this.txtUMin.Text = uv0.X.ToString();
                this.txtVMin.Text = uv0.Y.ToString();
                this.txtUMax.Text = uv1.X.ToString();
                this.txtVMax.Text = uv1.Y.ToString();

                m_preRect = new Rectangle(0, 0, 0, 0);
            }
        }

        private void pict1_MouseMove(object sender, MouseEventArgs e)
        {
            if (!m_dragFlag)
            {
                return;
            }

            // Erases the old frame, then draws the new one. The new frame is converted from pict1
            // client coordinates to the screen coordinates that DrawReversibleFrame expects.
            ControlPaint.DrawReversibleFrame(m_preRect, Color.White, FrameStyle.Thick);

            Rectangle rect = this.GetSelectedRange(this.m_stPos, e.Location);
            Point p0 = this.pict1.PointToScreen(new Point(rect.X, rect.Y));
            m_preRect = new Rectangle(p0.X, p0.Y, rect.Width, rect.Height);
            ControlPaint.DrawReversibleFrame(m_preRect, Color.White, FrameStyle.Thick);
        }

        /// <summary>
        /// Orders two corners, clamps the origin at 0 and caps the size to the client area.
        /// Example: start (50,40) and end (10,-5) give x0 10, x1 50, and y0 clamped from -5 to 0,
        /// so the result is (10,0,40,40). The width is capped at client width minus x0 plus 1.
        /// </summary>
        private Rectangle GetSelectedRange(Point st, Point ed)
        {
            int x0 = Math.Min(st.X, ed.X);
            int x1 = Math.Max(st.X, ed.X);
            int y0 = Math.Min(st.Y, ed.Y);
            int y1 = Math.Max(st.Y, ed.Y);
            x0 = Math.Max(x0, 0);
            y0 = Math.Max(y0, 0);
            int w = x1 - x0;
            int h = y1 - y0;
            w = Math.Min(w, this.pict1.ClientRectangle.Width - x0 + 1);
            h = Math.Min(h, this.pict1.ClientRectangle.Height - y0 + 1);

            return new Rectangle(x0, y0, w, h);
        }

        /// <summary>
        /// Divides pixel edges by client size plus one, matching the +1 cap in GetSelectedRange, so
        /// a selection reaching the capped right edge maps to exactly 1. Example: client width 319,
        /// X 80 and Width 160 give U from 80/320 = 0.25 to 240/320 = 0.75.
        /// </summary>
        private void GetUVRange(Rectangle r, out Vector3 uv0, out Vector3 uv1)
        {
            float width, height;
            Rectangle clientRect = this.pict1.ClientRectangle;
            width = clientRect.Width+1;
            height = this.pict1.ClientRectangle.Height+1;

            uv0 = new Vector3((float)r.X / width, (float)r.Y / height, 0.0f);
            uv1 = new Vector3((float)(r.X+r.Width) / width, (float)(r.Y+r.Height) / height, 0.0f);
        }

        /// <summary>
        /// Releases the shown bitmap before the designer components. Exceptions from that step are
        /// caught, so base disposal still runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (pict1.Image != null)
                {
                    pict1.Image.Dispose();
                    pict1.Image = null;
                }
            }
            catch
            {
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.pict1 = new System.Windows.Forms.PictureBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.txtVMin = new System.Windows.Forms.TextBox();
            this.txtUMin = new System.Windows.Forms.TextBox();
            this.txtVMax = new System.Windows.Forms.TextBox();
            this.txtUMax = new System.Windows.Forms.TextBox();
            this.btnUVInit = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pict1)).BeginInit();
            this.SuspendLayout();
            // 
            // pict1
            // 
            this.pict1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pict1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pict1.Location = new System.Drawing.Point(12, 37);
            this.pict1.Name = "pict1";
            this.pict1.Size = new System.Drawing.Size(321, 199);
            this.pict1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pict1.TabIndex = 0;
            this.pict1.TabStop = false;
            this.pict1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pict1_MouseDown);
            this.pict1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pict1_MouseMove);
            this.pict1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pict1_MouseUp);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(174, 278);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 10;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(258, 278);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // txtVMin
            // 
            this.txtVMin.Location = new System.Drawing.Point(98, 12);
            this.txtVMin.Name = "txtVMin";
            this.txtVMin.Size = new System.Drawing.Size(59, 19);
            this.txtVMin.TabIndex = 3;
            this.txtVMin.Text = "0.00";
            this.txtVMin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtUMin
            // 
            this.txtUMin.Location = new System.Drawing.Point(33, 12);
            this.txtUMin.Name = "txtUMin";
            this.txtUMin.Size = new System.Drawing.Size(59, 19);
            this.txtUMin.TabIndex = 2;
            this.txtUMin.Text = "0.00";
            this.txtUMin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtVMax
            // 
            this.txtVMax.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtVMax.Location = new System.Drawing.Point(274, 242);
            this.txtVMax.Name = "txtVMax";
            this.txtVMax.Size = new System.Drawing.Size(59, 19);
            this.txtVMax.TabIndex = 5;
            this.txtVMax.Text = "0.00";
            this.txtVMax.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtUMax
            // 
            this.txtUMax.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtUMax.Location = new System.Drawing.Point(209, 242);
            this.txtUMax.Name = "txtUMax";
            this.txtUMax.Size = new System.Drawing.Size(59, 19);
            this.txtUMax.TabIndex = 4;
            this.txtUMax.Text = "0.00";
            this.txtUMax.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // btnUVInit
            // 
            this.btnUVInit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUVInit.Location = new System.Drawing.Point(253, 8);
            this.btnUVInit.Name = "btnUVInit";
            this.btnUVInit.Size = new System.Drawing.Size(80, 23);
            this.btnUVInit.TabIndex = 9;
            this.btnUVInit.Text = "UV初始化";
            this.btnUVInit.UseVisualStyleBackColor = true;
            this.btnUVInit.Click += new System.EventHandler(this.btnInit_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(19, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "U-";
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(184, 243);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(19, 12);
            this.label2.TabIndex = 6;
            this.label2.Text = "U+";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 20);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(19, 12);
            this.label3.TabIndex = 1;
            this.label3.Text = "V-";
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(184, 255);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(19, 12);
            this.label4.TabIndex = 7;
            this.label4.Text = "V+";
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(10, 255);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(124, 12);
            this.label5.TabIndex = 8;
            this.label5.Text = "※无法拖入图像.";
            // 
            // DecalUVView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(345, 313);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnUVInit);
            this.Controls.Add(this.txtUMax);
            this.Controls.Add(this.txtVMax);
            this.Controls.Add(this.txtUMin);
            this.Controls.Add(this.txtVMin);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.pict1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(361, 351);
            this.Name = "DecalUVView";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "UV范围";
            ((System.ComponentModel.ISupportInitialize)(this.pict1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

            ldr.Instance.load_resources(this);
        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox pict1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TextBox txtVMin;
        private System.Windows.Forms.TextBox txtUMin;
        private System.Windows.Forms.TextBox txtVMax;
        private System.Windows.Forms.TextBox txtUMax;
        private System.Windows.Forms.Button btnUVInit;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
    }
}
