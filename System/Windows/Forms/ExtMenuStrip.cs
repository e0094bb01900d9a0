/*
 * Menu strip that turns a mouse-activation reply of "activate and discard the click" into plain
 * "activate". A first click on an inactive window therefore reaches the menu and is not swallowed.
 */
using System;
using System.Windows.Forms;

namespace System.Windows.Forms
{
    internal class ExtMenuStrip : MenuStrip
    {
        const uint WM_MOUSEACTIVATE = 0x21;
        const uint MA_ACTIVATE = 1;
        const uint MA_ACTIVATEANDEAT = 2;
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);

            // メニュー以外をクリックしても前面に移動しないようにする
            if (m.Msg == WM_MOUSEACTIVATE && m.Result == (IntPtr)MA_ACTIVATEANDEAT)
            {
                m.Result = (IntPtr)MA_ACTIVATE;
            }
        }


    }
}
