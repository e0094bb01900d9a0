/*
 * A tool strip that lets the click that activates its window go on to reach the strip, instead of
 * being discarded.
 */
using System;
using System.Windows.Forms;

namespace System.Windows.Forms
{
    class ExtToolStrip : ToolStrip
    {
        const uint WM_MOUSEACTIVATE = 0x0021;
        const uint MA_ACTIVATE = 1;
        const uint MA_ACTIVATEANDEAT = 2;
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == WM_MOUSEACTIVATE)
            {
                // MA_ACTIVATEANDEAT would swallow the click; MA_ACTIVATE activates and still
                // delivers it.
                if ((uint)m.Result == MA_ACTIVATEANDEAT)
                {
                    m.Result = (IntPtr)MA_ACTIVATE;
                }
            }
        }
    }
}
