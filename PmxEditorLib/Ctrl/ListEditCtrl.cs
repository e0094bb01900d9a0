/*
 * A fixed row of six buttons (top, up, down, bottom, add, delete) that edits nothing itself and
 * only raises a matching public event when one of them is clicked. InitializeComponent builds and
 * places the buttons, then the constructor hooks each button's Click to a private handler and sets
 * tooltips. Each handler checks its own delegate field and, if anything has subscribed, calls it
 * with the button as sender. Subscribers attach and detach through the Event_* accessors, which
 * update those same fields.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace PmxEditorLib.Ctrl
{
    class ListEditCtrl : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The buttons are public, so a hosting form can reach them directly, for example to
        /// disable moves that make no sense for the current selection.
        /// </summary>
        public System.Windows.Forms.Button btnTop;
        public System.Windows.Forms.Button btnUp;
        public System.Windows.Forms.Button btnDown;
        public System.Windows.Forms.Button btnBottom;
        public System.Windows.Forms.Button btnAdd;
        public System.Windows.Forms.Button btnDelete;

        /// <summary>
        ///  使用されているリソースに後処理を実行します。
        /// </summary>
        /// <param name="disposing"> マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only when disposing is true, i.e. on an explicit Dispose
            // and not from a finalizer; base.Dispose still runs in both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。
        /// このメソッドの内容をコード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.btnTop = new System.Windows.Forms.Button();
            this.btnUp = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.btnBottom = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnTop
            // 
            this.btnTop.Location = new System.Drawing.Point(2, 0);
            this.btnTop.Margin = new System.Windows.Forms.Padding(0);
            this.btnTop.Name = "btnTop";
            this.btnTop.Size = new System.Drawing.Size(26, 20);
            this.btnTop.TabIndex = 0;
            this.btnTop.Text = "頂";
            this.btnTop.UseVisualStyleBackColor = true;
            // 
            // btnUp
            // 
            this.btnUp.Location = new System.Drawing.Point(28, 0);
            this.btnUp.Margin = new System.Windows.Forms.Padding(0);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(26, 20);
            this.btnUp.TabIndex = 1;
            this.btnUp.Text = "↑";
            this.btnUp.UseVisualStyleBackColor = true;
            // 
            // btnDown
            // 
            this.btnDown.Location = new System.Drawing.Point(54, 0);
            this.btnDown.Margin = new System.Windows.Forms.Padding(0);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(26, 20);
            this.btnDown.TabIndex = 2;
            this.btnDown.Text = "↓";
            this.btnDown.UseVisualStyleBackColor = true;
            // 
            // btnBottom
            // 
            this.btnBottom.Location = new System.Drawing.Point(80, 0);
            this.btnBottom.Margin = new System.Windows.Forms.Padding(0);
            this.btnBottom.Name = "btnBottom";
            this.btnBottom.Size = new System.Drawing.Size(26, 20);
            this.btnBottom.TabIndex = 3;
            this.btnBottom.Text = "底";
            this.btnBottom.UseVisualStyleBackColor = true;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(106, 0);
            this.btnAdd.Margin = new System.Windows.Forms.Padding(0);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(26, 20);
            this.btnAdd.TabIndex = 4;
            this.btnAdd.Text = "+";
            this.btnAdd.UseVisualStyleBackColor = true;
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(132, 0);
            this.btnDelete.Margin = new System.Windows.Forms.Padding(0);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(26, 20);
            this.btnDelete.TabIndex = 5;
            this.btnDelete.Text = "×";
            this.btnDelete.UseVisualStyleBackColor = true;
            // 
            // ListEditCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnBottom);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.btnTop);
            this.Name = "ListEditCtrl";
            this.Size = new System.Drawing.Size(160, 20);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Backing field for Event_Top; the accessors below write it and Event_btnTop_Click reads
        /// it. It stays null until the first handler is added.
        /// </summary>
        private System.EventHandler m_hTop;
        /// <summary>
        /// The add and remove accessors take a snapshot of the field, build the new delegate list,
        /// and CompareExchange stores it only if the field still equals the snapshot; if another
        /// update got in first, the newly read value becomes the snapshot and the loop tries again.
        /// Delegate.Remove yields null once the last handler is gone, which sets the field back to
        /// null. The other five events follow the same pattern on their own fields.
        /// </summary>
        public event System.EventHandler Event_Top { add { System.EventHandler e2, e1 = m_hTop; do { e2 = e1; e1 = System.Threading.Interlocked.CompareExchange(ref m_hTop, System.Delegate.Combine(e2, value) as System.EventHandler, e2); } while (e1 != e2);  } remove { System.EventHandler e2, e1 = m_hTop; do { e2 = e1; e1 = System.Threading.Interlocked.CompareExchange(ref m_hTop, System.Delegate.Remove(e2, value) as System.EventHandler, e2); } while (e1 != e2);  } }
        private System.EventHandler m_hUp;
        public event System.EventHandler Event_Up { add { System.EventHandler e2, e1 = m_hUp; do { e2 = e1; e1 = System.Threading.Interlocked.CompareExchange(ref m_hUp, System.Delegate.Combine(e2, value) as System.EventHandler, e2); } while (e1 != e2);  } remove { System.EventHandler e2, e1 = m_hUp; do { e2 = e1; e1 = System.Threading.Interlocked.CompareExchange(ref m_hUp, System.Delegate.Remove(e2, value) as System.EventHandler, e2); } while (e1 != e2);  } }
        private System.EventHandler m_hBottom;
        public event System.EventHandler Event_Bottom { add { System.EventHandler e2, e1 = m_hBottom; do { e2 = e1; e1 = System.Threading.Interlocked.CompareExchange(ref m_hBottom, System.Delegate.Combine(e2, value) as System.EventHandler, e2); } while (e1 != e2);  } remove { System.EventHandler e2, e1 = m_hBottom; do { e2 = e1; e1 = System.Threading.Interlocked.CompareExchange(ref m_hBottom, System.Delegate.Remove(e2, value) as System.EventHandler, e2); } while (e1 != e2);  } }
        private System.EventHandler m_hDown;
        public event System.EventHandler Event_Down { add { System.EventHandler e2, e1 = m_hDown; do { e2 = e1; e1 = System.Threading.Interlocked.CompareExchange(ref m_hDown, System.Delegate.Combine(e2, value) as System.EventHandler, e2); } while (e1 != e2);  } remove { System.EventHandler e2, e1 = m_hDown; do { e2 = e1; e1 = System.Threading.Interlocked.CompareExchange(ref m_hDown, System.Delegate.Remove(e2, value) as System.EventHandler, e2); } while (e1 != e2);  } }
        private System.EventHandler m_hAdd;
        public event System.EventHandler Event_Add { add { System.EventHandler e2, e1 = m_hAdd; do { e2 = e1; e1 = System.Threading.Interlocked.CompareExchange(ref m_hAdd, System.Delegate.Combine(e2, value) as System.EventHandler, e2); } while (e1 != e2);  } remove { System.EventHandler e2, e1 = m_hAdd; do { e2 = e1; e1 = System.Threading.Interlocked.CompareExchange(ref m_hAdd, System.Delegate.Remove(e2, value) as System.EventHandler, e2); } while (e1 != e2);  } }
        private System.EventHandler m_hDelete;
        public event System.EventHandler Event_Delete { add { System.EventHandler e2, e1 = m_hDelete; do { e2 = e1; e1 = System.Threading.Interlocked.CompareExchange(ref m_hDelete, System.Delegate.Combine(e2, value) as System.EventHandler, e2); } while (e1 != e2);  } remove { System.EventHandler e2, e1 = m_hDelete; do { e2 = e1; e1 = System.Threading.Interlocked.CompareExchange(ref m_hDelete, System.Delegate.Remove(e2, value) as System.EventHandler, e2); } while (e1 != e2);  } }


        public ListEditCtrl()
        {            
            // The buttons must be created here before the Click hookups below, because until then
            // the button fields are null.
            InitializeComponent();

            // Each button gets its own forwarding handler. The order of these lines has no effect,
            // since no two of them share a button or a field.
            btnTop.Click += new EventHandler(Event_btnTop_Click);
            btnUp.Click += new EventHandler(Event_btnUp_Click);
            btnBottom.Click += new EventHandler(Event_btnBottom_Click);
            btnDown.Click += new EventHandler(Event_btnDown_Click);
            btnAdd.Click += new EventHandler(Event_btnAdd_Click);
            btnDelete.Click += new EventHandler(Event_btnDelete_Click);

            // The buttons show only a symbol 26 pixels wide (placed at x = 2, 28, 54, 80, 106,
            // 132, so the last one ends at 158 inside the 160-wide control), so the tooltip
            // supplies the wording. ShowAlways keeps the tips visible even when the form is not
            // active.
            m_tip = new System.Windows.Forms.ToolTip();
            m_tip.ShowAlways = true;
            m_tip.SetToolTip(btnTop, "移动到前头");
            m_tip.SetToolTip(btnUp, "往上移动一个");
            m_tip.SetToolTip(btnBottom, "移动到末尾");
            m_tip.SetToolTip(btnDown, "往下移动一个");
            m_tip.SetToolTip(btnAdd, "新建追加");
            m_tip.SetToolTip(btnDelete, "删除");
        }

        private System.Windows.Forms.ToolTip m_tip;

        /// <summary>
        /// The same shape repeats for all six buttons. The sender passed on is the clicked Button,
        /// not this control, so subscribers that inspect sender get the button.
        /// </summary>
        void Event_btnTop_Click(object sender, EventArgs e)
        {
            // Any exception from a subscriber is caught and dropped here. In a multicast delegate,
            // handlers after the one that threw are not called for that click.
            try
            {
                // The null test skips the call when no handler has been added, or when every
                // handler has been removed again.
                if (m_hTop != null)
                {
                    m_hTop(sender, e);
                }
            }
            catch (Exception)
            {
            }
        }

        void Event_btnUp_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_hUp != null)
                {
                    m_hUp(sender, e);
                }
            }
            catch (Exception)
            {
            }
        }

        void Event_btnBottom_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_hBottom != null)
                {
                    m_hBottom(sender, e);
                }
            }
            catch (Exception)
            {
            }
        }

        void Event_btnDown_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_hDown != null)
                {
                    m_hDown(sender, e);
                }
            }
            catch (Exception)
            {
            }
        }

        void Event_btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_hAdd != null)
                {
                    m_hAdd(sender, e);
                }
            }
            catch (Exception)
            {
            }
        }

        void Event_btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_hDelete != null)
                {
                    m_hDelete(sender, e);
                }
            }
            catch (Exception)
            {
            }
        }
    }

}
