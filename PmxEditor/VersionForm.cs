using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace PmxEditor
{
    /// <summary>
    /// バージョン情報
    /// </summary>
    class VersionForm : Form
    {
        public VersionForm()
        {
            Label lblText = new Label();
            Button btnOK = new Button();

            lblText.Dock = DockStyle.Fill;
            lblText.TextAlign = ContentAlignment.MiddleCenter;
            lblText.Text = "Pmx編集" + Environment.NewLine + Environment.NewLine
                + "Version " + Assembly.GetExecutingAssembly().GetName().Version.ToString();

            btnOK.Dock = DockStyle.Bottom;
            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;

            this.ClientSize = new Size(260, 120);
            // The button is added last, so it is docked first and the filling label takes only the
            // space above it.
            this.Controls.Add(lblText);
            this.Controls.Add(btnOK);
            this.AcceptButton = btnOK;
            // One button serves both keys, so Enter and Esc both close the dialog with OK.
            this.CancelButton = btnOK;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "版本信息";
        }
    }
}
