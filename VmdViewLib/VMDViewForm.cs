using System;
using System.Drawing;
using System.Windows.Forms;
using PmxEditor;
using PmxLib;
using PmxViewForm;

namespace VmdViewLib
{
    /// <summary>
    /// モーション再生ビュー
    /// Shows a model in its own view and plays a VMD on it with the transform drawer's realtime
    /// motion playback (frame range, loop, physics as set there).
    /// </summary>
    internal class VMDViewForm : Form
    {
        private SDXLib.SingleBufferedPictureBox pict;
        private ToolStrip tool;
        private ToolStripButton tbPlay;
        private ToolStripButton tbStop;
        private ToolStripLabel tbFrame;
        private Timer m_timer;
        private string[] m_devicePara;

        /// <summary>
        /// 描画
        /// </summary>
        public PMXDrawTransform Draw { get; private set; }

        /// <param name="devicePara">デバイスの起動パラメータ（PMXView.GetDevicePara）</param>
        /// <param name="sub">ビューから起動された</param>
        public VMDViewForm(string[] devicePara, bool sub)
        {
            m_devicePara = devicePara;
            Text = "VMD View";
            ClientSize = new Size(480, 520);
            // When the form is opened from a view it gets no taskbar entry of its own.
            ShowInTaskbar = !sub;

            pict = new SDXLib.SingleBufferedPictureBox();
            pict.Dock = DockStyle.Fill;
            pict.BackColor = Color.White;
            tool = new ToolStrip();
            tool.Dock = DockStyle.Top;
            tbPlay = new ToolStripButton("▶");
            tbStop = new ToolStripButton("■");
            tbFrame = new ToolStripLabel("0");
            tool.Items.AddRange(new ToolStripItem[] { tbPlay, tbStop, new ToolStripSeparator(), tbFrame });
            // The toolbar is added after pict so it is docked first and takes the top strip,
            // leaving pict the rest. In the other order pict would fill the whole client area
            // under the toolbar.
            Controls.Add(pict);
            Controls.Add(tool);

            tbPlay.Click += delegate(object sender, EventArgs e) { try { Play(); } catch (Exception) { } };
            tbStop.Click += delegate(object sender, EventArgs e) { try { PlayStop(); } catch (Exception) { } };

            // Draw must exist before the timer starts, since each tick reads Draw.CurrentFrame.
            Draw = new PMXDrawTransform(this, pict);
            Draw.InitializeDevice();

            m_timer = new Timer();
            m_timer.Interval = 100;
            m_timer.Tick += delegate(object sender, EventArgs e)
            {
                // Draw's frame is twice the frame shown here (see SetFrameRange). Integer
                // division, so CurrentFrame 61 shows 30.
                tbFrame.Text = (Draw.CurrentFrame / 2).ToString();
            };
            m_timer.Start();

            FormClosed += delegate(object sender, FormClosedEventArgs e)
            {
                // The timer stops before Draw is disposed, so no tick reads a disposed Draw.
                m_timer.Stop();
                PlayStop();
                Draw.Dispose();
            };
        }

        /// <summary>
        /// モデルを開く
        /// </summary>
        public void OpenPMX(PmxS pmx)
        {
            Draw.SetPMX(pmx);
            Text = "VMD View - " + pmx.ModelInfo.ModelName;
            Draw.UpdateTransform();
        }

        /// <summary>
        /// モーションを設定する
        /// </summary>
        public void SetBuf(Vmd vmd, string path)
        {
            // A null path is passed on as an empty string. Resetting to frame 0 shows the new
            // motion's first pose before playing.
            Draw.SetVmd(vmd, path ?? "", true);
            Draw.CurrentFrame = 0;
            Draw.UpdateTransform();
        }

        /// <summary>
        /// 再生中
        /// </summary>
        public bool IsPlaying
        {
            get { return Draw.EnableMotion && Draw.RealtimeUpdate; }
        }

        /// <summary>
        /// 再生
        /// </summary>
        public void Play()
        {
            Draw.EnableMotion = true;
            Draw.RealtimeUpdate = true;
        }

        /// <summary>
        /// 停止
        /// </summary>
        public void PlayStop()
        {
            Draw.RealtimeUpdate = false;
            Draw.EnableMotion = false;
        }

        /// <summary>
        /// ボーン表示
        /// </summary>
        public bool ShowBone
        {
            get { return Draw.Option_Bone.Enable; }
            // Redraws at once, so the change shows even while stopped.
            set { Draw.Option_Bone.Enable = value; Draw.UpdateDraw(); }
        }

        /// <summary>
        /// カメラモーションを使う（このビューはモデルのモーションのみ再生する）
        /// </summary>
        public bool EnableCamera { get; set; }

        /// <summary>
        /// 再生範囲
        /// </summary>
        public void SetFrameRange(int begin, int end)
        {
            // begin and end are VMD frames, doubled for Draw: (10, 120) sets 20 to 240.
            Draw.MotionRangeSt = begin * 2;
            Draw.MotionRangeEd = end * 2;
        }
    }
}
