/*
 * A right-aligned TextBox that starts as "0", selects all its text on a left click, and raises
 * KeyDown_Enter when Return is pressed. TextCount reads the text as an integer, and IsMultiText
 * tells whether the box holds the MultiSelectText marker.
 */
using System;
using System.Windows.Forms;

namespace PmxEditor
{
    class ETextBox : TextBox
    {
        /// <summary>
        /// IsMultiText compares the whole text against this marker.
        /// </summary>
        public const string MultiSelectText = "-";
        public event EventHandler<KeyEventArgs> KeyDown_Enter;

        public int TextCount
        {
            get
            {
                int i;
                // Any text that is not an integer gives -1, so a typed "-1" and invalid text
                // return the same value.
                if(!int.TryParse(this.Text, out i))
                    return -1;
                return i;
            }
        }

        public bool IsMultiText
        {
            get { return this.Text == MultiSelectText; }
        }

        public ETextBox()
        {
            this.TextAlign = HorizontalAlignment.Right;
            this.Text = "0";
            this.KeyDown += new KeyEventHandler(Event_KeyDown);
            this.MouseDown += new MouseEventHandler(Event_MouseDown);
        }

        void Event_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    this.SelectAll();
                }
            }
            catch (Exception)
            {
            }
        }

        void Event_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Only raised when a handler is attached; exceptions from handlers are swallowed
                // by the empty catch.
                if (e.KeyCode == Keys.Return && this.KeyDown_Enter != null)
                {
                    this.KeyDown_Enter(sender, e);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
