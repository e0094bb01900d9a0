/*
 * Paints owner-drawn list items. Each ColBox overload clears the item background and fills one or
 * two solid colour swatches at the left edge of e.Bounds, sized from the item height. It then
 * draws the text in the item's fore colour to the right of the swatches. Brushes are created on
 * each call and disposed at the end.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CommonLib.Control
{
    static class ListDrawItem
    {
        /// <summary>
        /// Convenience form with no outline, no left offset and a one-pixel trim, which gives a
        /// square swatch one pixel shorter than the row.
        /// </summary>
        public static void ColBox(string txt, DrawItemEventArgs e, Color col)
        {
            ColBox(txt, e, col, false, 0, 1);
        }

        public static void ColBox(string txt, DrawItemEventArgs e, Color col,
            bool edge, int offsetL, int offsetR, int offsetU = 0)
        {
            // backgound
            e.DrawBackground();

            // forcol
            Brush b = new SolidBrush(e.ForeColor);

            // draw mini box
            int sz = e.Bounds.Height - offsetR;
            Brush minib = new SolidBrush(col);
            // The swatch is square, sz wide and sz tall. With a 16-pixel row and offsetR 1, sz is
            // 15. offsetU moves the swatch down without shrinking it.
            e.Graphics.FillRectangle(minib, e.Bounds.X + offsetL, e.Bounds.Y + offsetU,
                sz, e.Bounds.Height - offsetR);

            // boxの外線をつける
            if (edge)
            {
                e.Graphics.DrawRectangle(Pens.Gray, e.Bounds.X + offsetL, e.Bounds.Y + offsetU,
                    sz, e.Bounds.Height - offsetR);
            }

            // draw string
            Rectangle strtxt = e.Bounds;
            // Text starts past the swatch plus a gap of offsetR. With offsetL 0, sz 15 and offsetR
            // 1, the text starts at X + 16.
            strtxt.X += offsetL + sz + offsetR;
            strtxt.Y += offsetU;
            e.Graphics.DrawString(txt, e.Font, b, strtxt);

            // dispose

            b.Dispose();
            minib.Dispose();
        }

        /// <summary>
        /// Two swatches, each two thirds of (Height - 1) wide, one pixel apart. For a 16-pixel row,
        /// sz is 15 * 2 / 3 = 10, the second swatch starts at X + 11 and the text at X + 22.
        /// </summary>
        public static void ColBox(string txt, DrawItemEventArgs e, Color col1, Color col2)
        {
            // background
            e.DrawBackground();

            // forcol
            Brush b = new SolidBrush(e.ForeColor);

            // draw mini box
            int sz = (e.Bounds.Height - 1) * 2 / 3;
            Brush minib1 = new SolidBrush(col1);
            e.Graphics.FillRectangle(minib1, e.Bounds.X, e.Bounds.Y, sz, e.Bounds.Height - 1);
            Brush minib2 = new SolidBrush(col2);
            e.Graphics.FillRectangle(minib2, e.Bounds.X + sz + 1, e.Bounds.Y, sz, e.Bounds.Height - 1);

            // draw string
            Rectangle strtxt = e.Bounds;
            strtxt.X += (sz + 1) * 2;
            e.Graphics.DrawString(txt, e.Font, b, strtxt);

            // dispose
            b.Dispose();
            minib1.Dispose();
            minib2.Dispose();
        }
    }
}
