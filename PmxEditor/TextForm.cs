using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace PmxEditor
{
    /// <summary>
    /// テキストファイルの表示(読取専用)
    /// </summary>
    class TextForm : Form
    {
        private TextBox txtText;

        public TextForm()
        {
            this.txtText = new TextBox();
            this.txtText.Dock = DockStyle.Fill;
            this.txtText.Multiline = true;
            this.txtText.ReadOnly = true;
            this.txtText.ScrollBars = ScrollBars.Both;
            this.txtText.WordWrap = false;
            this.txtText.BackColor = SystemColors.Window;

            this.ClientSize = new Size(600, 480);
            this.Controls.Add(this.txtText);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// ファイルを読んで表示する.BOMがあればその符号化、無ければShift_JIS
        /// </summary>
        public void LoadFile(string path)
        {
            // With BOM detection on, a UTF-8 or UTF-16 BOM overrides Shift_JIS, and files without
            // one are read as Shift_JIS. A missing or unreadable file throws to the caller and
            // leaves the old text in place.
            using (StreamReader sr = new StreamReader(path, Encoding.GetEncoding("shift_jis"), true))
            {
                this.txtText.Text = sr.ReadToEnd();
            }
            // Moves the caret to the start so the view opens at the top with nothing selected.
            this.txtText.Select(0, 0);
        }
    }
}
