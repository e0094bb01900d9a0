using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace PmxViewForm
{
    /// <summary>
    /// UVスキン用の合成画像の作成
    /// Joins several images into one, left to right and top to bottom in the given number of
    /// columns (each cell the size of the largest image), so UV morphs can switch between them.
    /// </summary>
    internal class UVSkinTexForm : Form
    {
        private ListBox lstImage;
        private NumericUpDown numColumn;
        private string m_folder = "";

        public UVSkinTexForm()
        {
            Text = "制作合成图像";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 240);
            lstImage = new ListBox() { Location = new Point(8, 8), Size = new Size(230, 190), IntegralHeight = false, HorizontalScrollbar = true };
            var btnAdd = new Button() { Text = "追加", Location = new Point(246, 8), Size = new Size(66, 23) };
            var btnRemove = new Button() { Text = "删除", Location = new Point(246, 36), Size = new Size(66, 23) };
            var lbl = new Label() { Text = "列数", Location = new Point(8, 211), AutoSize = true };
            numColumn = new NumericUpDown() { Location = new Point(48, 208), Width = 50, Minimum = 1, Maximum = 16, Value = 2 };
            var btnSave = new Button() { Text = "保存", Location = new Point(172, 208), Size = new Size(66, 23) };
            var btnClose = new Button() { Text = "关闭", Location = new Point(246, 208), Size = new Size(66, 23), DialogResult = DialogResult.Cancel };
            btnAdd.Click += (sender, e) =>
            {
                using (var dlg = new OpenFileDialog())
                {
                    dlg.Multiselect = true;
                    dlg.InitialDirectory = m_folder;
                    dlg.Filter = "图像 (*.png;*.bmp;*.jpg)|*.png;*.bmp;*.jpg|所有文件 (*.*)|*.*";
                    // Duplicates are not filtered, so a file added twice fills two cells.
                    if (dlg.ShowDialog(this) == DialogResult.OK) lstImage.Items.AddRange(dlg.FileNames);
                }
            };
            // Nothing is removed when no item is selected.
            btnRemove.Click += (sender, e) => { if (lstImage.SelectedIndex >= 0) lstImage.Items.RemoveAt(lstImage.SelectedIndex); };
            btnSave.Click += (sender, e) =>
            {
                try
                {
                    // An empty list saves nothing and shows no message. JoinImages cannot build an
                    // image with zero rows.
                    if (lstImage.Items.Count <= 0) return;
                    using (var dlg = new SaveFileDialog())
                    {
                        dlg.InitialDirectory = m_folder;
                        dlg.Filter = "PNG (*.png)|*.png";
                        dlg.DefaultExt = "png";
                        if (dlg.ShowDialog(this) != DialogResult.OK) return;
                        var files = new string[lstImage.Items.Count];
                        lstImage.Items.CopyTo(files, 0);
                        // Any load or save error from JoinImages reaches the catch below and is
                        // shown as a warning.
                        JoinImages(files, (int)numColumn.Value, dlg.FileName);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            };
            Controls.AddRange(new Control[] { lstImage, btnAdd, btnRemove, lbl, numColumn, btnSave, btnClose });
            CancelButton = btnClose;
        }

        /// <summary>
        /// 初期化（モデルのフォルダを既定にする）
        /// </summary>
        public void Initialize(PMXView view)
        {
            // With no model or an unsaved one, the folder stays empty and the dialogs open in
            // their default folders.
            var path = view.PmxDraw.Pmx != null ? view.PmxDraw.Pmx.FilePath : "";
            m_folder = string.IsNullOrEmpty(path) ? "" : Path.GetDirectoryName(path);
        }

        /// <summary>
        /// 画像を格子状に並べて1枚にする
        /// </summary>
        public static void JoinImages(string[] files, int columns, string outPath)
        {
            // The array exists before loading starts, so the finally block can release whatever
            // images loaded before a failure.
            var images = new Image[files.Length];
            try
            {
                // The cell size is the largest width and the largest height over all images, which
                // may come from different images.
                int w = 1, h = 1;
                for (int i = 0; i < files.Length; i++)
                {
                    images[i] = Image.FromFile(files[i]);
                    w = Math.Max(w, images[i].Width);
                    h = Math.Max(h, images[i].Height);
                }
                // The column count is clamped to 1 through the image count. Example: 5 images of
                // at most 256x128 in 2 columns give 3 rows and a 512x384 image.
                int cols = Math.Max(1, Math.Min(columns, files.Length));
                int rows = (files.Length + cols - 1) / cols;
                using (var bmp = new Bitmap(w * cols, h * rows, PixelFormat.Format32bppArgb))
                {
                    using (var g = Graphics.FromImage(bmp))
                    {
                        g.Clear(Color.Transparent);
                        for (int i = 0; i < images.Length; i++)
                        {
                            // Each image is stretched to the full cell rather than centred.
                            // Unfilled cells stay transparent.
                            g.DrawImage(images[i], new Rectangle((i % cols) * w, (i / cols) * h, w, h));
                        }
                    }
                    // Always written as PNG, whatever extension the path has.
                    bmp.Save(outPath, ImageFormat.Png);
                }
            }
            finally
            {
                foreach (var img in images) if (img != null) img.Dispose();
            }
        }
    }
}
