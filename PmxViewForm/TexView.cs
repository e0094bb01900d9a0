using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using SlimDX.Direct3D9;

namespace PmxViewForm
{
    /// <summary>
    /// 材質のテクスチャ(スフィア/Toon)のプレビュー
    /// </summary>
    class TexView : Form
    {
        /// <summary>
        /// テクスチャ変更の要求
        /// </summary>
        public class TexChangeEventArgs : EventArgs
        {
            /// <summary>
            /// 新しいテクスチャのパス
            /// </summary>
            public string TexPath { get; set; }
        }

        /// <summary>
        /// テクスチャ変更の要求(ファイル選択またはドロップ)
        /// </summary>
        public event EventHandler<TexChangeEventArgs> TexChangeEvent;

        private PictureBox pictTex;
        private TextBox txtPath;
        private Button btnChange;
        private Button btnEdit;
        private Panel pnlBottom;

        /// <summary>
        /// 表示中のテクスチャのパス
        /// </summary>
        private string m_texPath = null;

        /// <summary>
        /// テクスチャ編集アプリ("" なら関連付けで開く)
        /// </summary>
        private string m_editAppPath = "";

        /// <summary>
        /// 外部アプリでの編集を許可
        /// </summary>
        public bool EnableEditTex
        {
            get { return m_enableEditTex; }
            set
            {
                m_enableEditTex = value;
                UpdateButtons();
            }
        }
        private bool m_enableEditTex = true;

        /// <summary>
        /// テクスチャの変更を許可
        /// </summary>
        public bool EnableChangeTex
        {
            get { return m_enableChangeTex; }
            set
            {
                m_enableChangeTex = value;
                UpdateButtons();
            }
        }
        private bool m_enableChangeTex = true;

        /// <summary>
        /// The device is the one the previewed textures were created on; the preview itself reads
        /// the image file, or the texture's own data where the file can't be read as an image.
        /// </summary>
        public TexView(Device device)
        {
            this.pictTex = new PictureBox();
            this.txtPath = new TextBox();
            this.btnChange = new Button();
            this.btnEdit = new Button();
            this.pnlBottom = new Panel();
            this.SuspendLayout();

            this.pictTex.BackColor = Color.Gray;
            this.pictTex.Dock = DockStyle.Fill;
            this.pictTex.SizeMode = PictureBoxSizeMode.Zoom;

            this.txtPath.Dock = DockStyle.Fill;
            this.txtPath.ReadOnly = true;

            this.btnChange.Dock = DockStyle.Right;
            this.btnChange.Text = "变更";
            this.btnChange.Width = 50;
            this.btnChange.Click += new EventHandler(btnChange_Click);

            this.btnEdit.Dock = DockStyle.Right;
            this.btnEdit.Text = "编辑";
            this.btnEdit.Width = 50;
            this.btnEdit.Click += new EventHandler(btnEdit_Click);

            this.pnlBottom.Dock = DockStyle.Bottom;
            this.pnlBottom.Height = 22;
            this.pnlBottom.Controls.Add(this.txtPath);
            // Docking is laid out from the last added control. btnEdit takes the right edge first,
            // btnChange sits to its left, and txtPath fills the rest.
            this.pnlBottom.Controls.Add(this.btnChange);
            this.pnlBottom.Controls.Add(this.btnEdit);

            // 256 + 22 = 278, so the picture area starts 256 pixels high above the 22-pixel bottom
            // panel.
            this.ClientSize = new Size(256, 278);
            this.Controls.Add(this.pictTex);
            // Added after pictTex so the panel claims the bottom edge before the picture fills
            // what remains.
            this.Controls.Add(this.pnlBottom);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.ShowInTaskbar = false;
            this.Text = "Texture";
            this.AllowDrop = true;
            this.DragEnter += new DragEventHandler(TexView_DragEnter);
            this.DragDrop += new DragEventHandler(TexView_DragDrop);
            this.ResumeLayout(false);

            // No texture is set yet, so Edit starts disabled and Change follows EnableChangeTex.
            UpdateButtons();
        }

        /// <summary>
        /// テクスチャ編集アプリの指定ファイルを読む.<br/>
        /// 空行と ';' で始まる行を除いた最初の行がアプリのパス(相対なら実行ファイルのフォルダから)
        /// </summary>
        public void LoadEditAppPathConfig(string path)
        {
            // Reset first so a missing, empty or unreadable config falls back to opening the
            // texture through its file association.
            m_editAppPath = "";
            try
            {
                if (!File.Exists(path)) return;

                // The config is read as Shift_JIS. Text saved in another encoding may give a wrong
                // path, which then fails the existence check in btnEdit_Click.
                string[] lines = File.ReadAllLines(path, Encoding.GetEncoding("shift_jis"));
                for (int i = 0; i < lines.Length; i++)
                {
                    string line = lines[i].Trim();
                    if (line.Length > 0 && line[0] != ';')
                    {
                        // A relative path is resolved against the executable's folder, not the
                        // current directory.
                        if (!Path.IsPathRooted(line))
                            line = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, line);
                        m_editAppPath = line;
                        break;
                    }
                }
            }
            catch (Exception)
            {
                m_editAppPath = "";
            }
        }

        /// <summary>
        /// 表示するテクスチャを設定(texture, path とも null なら消去)
        /// </summary>
        public void SetTex(Texture texture, string path)
        {
            // The path is kept even when the file does not exist. UpdateButtons decides from the
            // file's presence whether Edit is enabled.
            m_texPath = path;
            this.txtPath.Text = path ?? "";

            // The old image is disposed only after the new one is assigned, so the PictureBox
            // never paints a disposed image.
            Image old = this.pictTex.Image;
            this.pictTex.Image = LoadImage(texture, path);
            if (old != null) old.Dispose();

            UpdateButtons();
        }

        /// <summary>
        /// 画像として読めるファイルはそのまま、読めなければテクスチャの内容から
        /// </summary>
        private static Image LoadImage(Texture texture, string path)
        {
            // A readable image file wins over the texture, so the preview shows what is on disk.
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
            {
                try
                {
                    // Copied into memory so the file stays free for an outside editor.
                    using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    using (var img = Image.FromStream(fs))
                    {
                        // Image.FromStream needs its stream for the image's lifetime. The Bitmap
                        // copy is what stays valid once fs is closed.
                        return new Bitmap(img);
                    }
                }
                catch (Exception) { }
            }
            // Fallback for files GDI+ cannot decode, such as TGA or DDS, or for a path that no
            // longer exists.
            if (texture != null)
            {
                try
                {
                    // Direct3D re-encodes the texture as PNG in memory so GDI+ can read it.
                    using (Stream st = BaseTexture.ToStream(texture, ImageFileFormat.Png))
                    using (var img = Image.FromStream(st))
                    {
                        return new Bitmap(img);
                    }
                }
                catch (Exception) { }
            }
            // Both sources failed or were absent, so the preview is cleared. Failures raise no
            // message.
            return null;
        }

        private void UpdateButtons()
        {
            // File existence is checked on every call. A file deleted after SetTex keeps Edit
            // enabled until the next update, and btnEdit_Click checks again.
            bool hasTex = !string.IsNullOrEmpty(m_texPath) && File.Exists(m_texPath);
            this.btnEdit.Enabled = m_enableEditTex && hasTex;
            this.btnChange.Enabled = m_enableChangeTex;
        }

        private void RaiseTexChange(string path)
        {
            // The dialog and a drop both end here. Disabling changes while the dialog is open
            // discards the chosen file.
            if (!m_enableChangeTex) return;
            if (TexChangeEvent != null)
                TexChangeEvent(this, new TexChangeEventArgs() { TexPath = path });
        }

        private void btnChange_Click(object sender, EventArgs e)
        {
            try
            {
                using (OpenFileDialog dlg = new OpenFileDialog())
                {
                    dlg.Filter = "图像文件 (*.bmp;*.png;*.jpg;*.tga;*.dds;*.spa;*.sph)|*.bmp;*.png;*.jpg;*.jpeg;*.tga;*.dds;*.spa;*.sph|所有文件 (*.*)|*.*";
                    if (!string.IsNullOrEmpty(m_texPath))
                    {
                        string dir = Path.GetDirectoryName(m_texPath);
                        // A directory that no longer exists is skipped, so the dialog opens at its
                        // default location.
                        if (Directory.Exists(dir)) dlg.InitialDirectory = dir;
                    }
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        RaiseTexChange(dlg.FileName);
                    }
                }
            }
            catch (Exception) { }
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(m_texPath) || !File.Exists(m_texPath)) return;

                if (!string.IsNullOrEmpty(m_editAppPath) && File.Exists(m_editAppPath))
                    Process.Start(m_editAppPath, "\"" + m_texPath + "\"");
                else
                    Process.Start(m_texPath);
            }
            catch (Exception)
            {
                MessageBox.Show("编辑程序不能起动.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void TexView_DragEnter(object sender, DragEventArgs e)
        {
            // Copy is shown only when changes are allowed. Otherwise the cursor shows that a drop
            // is refused.
            e.Effect = (m_enableChangeTex && e.Data.GetDataPresent(DataFormats.FileDrop)) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void TexView_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
                if (files != null && files.Length > 0)
                {
                    // Only the first file is used and it is not checked to be an image. Listeners
                    // decide what to accept.
                    RaiseTexChange(files[0]);
                }
            }
            catch (Exception) { }
        }
    }
}
