/*
 * A label that highlights itself during a drag. The constructor creates a DragEventManager for
 * this label. On its down event the label saves its current colors and switches to the selection
 * colors. On its up event it puts the saved colors back.
 */
using System.Windows.Forms;
using System.Drawing;
using PmxEditor;

namespace PmxViewForm
{
    class DragLabel : Label
    {
        /// <summary>
        /// 選択時の背景色
        /// </summary>
        public Color m_selectBackColor = Color.Orange;
        /// <summary>
        /// 選択時の文字列色
        /// </summary>
        public Color m_selectForeColor = Color.Black;

        /// <summary>
        /// 内部保存用
        /// </summary>
        private Color m_backColor;

        /// <summary>
        /// 内部保存用
        /// </summary>
        private Color m_foreColor;

        /// <summary>
        /// 選択時の背景色を設定します
        /// </summary>
        public Color SelectBackColor
        {
            get { return m_selectBackColor; }
            set { m_selectBackColor = value; }
        }

        /// <summary>
        /// 選択時の文字列色を設定します
        /// </summary>
        public Color SelectForeColor
        {
            get { return m_selectForeColor; }
            set { m_selectForeColor = value; }
        }

        /// <summary>
        /// ドラッグイベントを操作します
        /// </summary>
        public DragEventManager EventManager { get; private set; }

        public DragLabel()
        {
            // With AutoSize off, the label keeps the size it is given rather than resizing to fit
            // its text.
            AutoSize = false;
            BorderStyle = BorderStyle.FixedSingle;
            TextAlign = ContentAlignment.MiddleCenter;

            EventManager = new DragEventManager(this);
            EventManager.Event_Down += Event_Down;
            EventManager.Event_Up += Event_Up;
        }

        void Event_Down(object sender, PmxEditor.DragEventManager.DragEventArgs e)
        {
            // Event_Up restores these saved values. If a second down arrives before an up, the
            // selection colors are saved over the originals, which are then lost.
            m_backColor = this.BackColor;
            m_foreColor = this.ForeColor;
            this.BackColor = SelectBackColor;
            this.ForeColor = SelectForeColor;
        }

        void Event_Up(object sender, PmxEditor.DragEventManager.DragEventArgs e)
        {
            // If no down has happened, both fields still hold default Color values.
            this.BackColor = m_backColor;
            this.ForeColor = m_foreColor;
        }
    }
}
