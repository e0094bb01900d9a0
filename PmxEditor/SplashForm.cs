using System;
using System.Drawing;
using System.Windows.Forms;

namespace PmxEditor
{
    /// <summary>
    /// 起動中の表示.メインフォームが表示されたら閉じる
    /// </summary>
    class SplashForm : Form
    {
        private Label lblTitle;
        private Label lblState;

        private static SplashForm m_splash = null;

        public SplashForm()
        {
            this.lblTitle = new Label();
            this.lblState = new Label();
            this.SuspendLayout();

            this.lblTitle.Dock = DockStyle.Fill;
            this.lblTitle.Font = new Font(this.Font.FontFamily, 16F, FontStyle.Bold);
            this.lblTitle.Text = "Pmx編集";
            this.lblTitle.TextAlign = ContentAlignment.MiddleCenter;

            this.lblState.Dock = DockStyle.Bottom;
            this.lblState.Height = 24;
            this.lblState.Text = "起動中...";
            this.lblState.TextAlign = ContentAlignment.MiddleCenter;

            this.ClientSize = new Size(320, 120);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblState);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.ControlBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            // TopMost keeps the splash above the main form while that form is first being shown,
            // until the Idle handler closes it.
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// スプラッシュを表示する.<br/>
        /// メッセージループが始まってメインフォームが見えた後のアイドル時に閉じる
        /// </summary>
        public static void ShowSplashForm()
        {
            // A second call neither makes a second splash nor adds a second Idle handler.
            if (m_splash != null) return;

            m_splash = new SplashForm();
            m_splash.Show();
            // Paints once now: the message loop does not run until Application.Run.
            m_splash.Refresh();
            // Application.Idle runs only once the message loop is going, so the close check waits
            // until after Application.Run has started.
            Application.Idle += Event_Idle;
        }

        private static void Event_Idle(object sender, EventArgs e)
        {
            if (m_splash == null) return;

            // Closes only once another form than the splash is on screen.
            foreach (Form form in Application.OpenForms)
            {
                if (form != m_splash && form.Visible)
                {
                    // The handler is removed before closing, so it stops running on every idle and
                    // the static event no longer keeps it referenced.
                    Application.Idle -= Event_Idle;
                    m_splash.Close();
                    m_splash.Dispose();
                    // Clearing the field lets ShowSplashForm show a splash again, and makes any
                    // late Idle call return at the top.
                    m_splash = null;
                    return;
                }
            }
        }
    }
}
