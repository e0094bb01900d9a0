/*
 * A Label that also opens its ContextMenuStrip at the cursor on a left mouse press, after the base
 * handler has run.
 */
using System;
using System.Windows.Forms;

namespace PmxViewForm
{
    /// <summary>
    /// ラベルだけどマウスダウンのタイミングでコンテキストメニューを強制的に出す
    /// </summary>
    class LContextLabel : Label
    {
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            try
            {
                if(e.Button == MouseButtons.Left)
                {
                    // If no ContextMenuStrip is set, the resulting exception is swallowed by the
                    // empty catch.
                    this.ContextMenuStrip.Show(this, e.X, e.Y);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
