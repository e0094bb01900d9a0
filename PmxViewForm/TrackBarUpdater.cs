using System;
using System.Windows.Forms;

namespace PmxViewForm
{
    /// <summary>
    /// トラックバーの値の確定を通知する
    /// While the bar is dragged with the mouse or moved with held keys, the changes are collected
    /// and the callback runs once when the mouse button or key is released. A change made with
    /// nothing held (a click on a button that sets Value) is reported at once.
    /// </summary>
    class TrackBarUpdater
    {
        private TrackBar m_bar;
        private EventHandler m_updated;
        private bool m_mouseDown;
        private bool m_keyDown;
        private bool m_pending;

        public TrackBarUpdater(TrackBar bar, EventHandler updated)
        {
            m_bar = bar;
            m_updated = updated;
            m_bar.ValueChanged += Event_ValueChanged;
            m_bar.MouseDown += (sender, e) => { m_mouseDown = true; };
            m_bar.MouseUp += (sender, e) => { m_mouseDown = false; Flush(); };
            m_bar.KeyDown += (sender, e) => { m_keyDown = true; };
            m_bar.KeyUp += (sender, e) => { m_keyDown = false; Flush(); };
            m_bar.Leave += (sender, e) => { m_mouseDown = false; m_keyDown = false; Flush(); };
        }

        void Event_ValueChanged(object sender, EventArgs e)
        {
            m_pending = true;
            if (!m_mouseDown && !m_keyDown)
            {
                Flush();
            }
        }

        void Flush()
        {
            if (!m_pending) return;
            m_pending = false;
            if (m_updated != null)
                m_updated(m_bar, EventArgs.Empty);
        }
    }
}
