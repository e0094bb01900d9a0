/*
 * Lets the user pick an effect file and two options (watch for changes, edge drawing), and moves
 * those settings to and from an FxInfo that can be saved as XML. The combo box's first item stands
 * for the default effect, and every later item is an existing file path added through AddFxPath,
 * which keeps m_fxTable mapping each path to its item index. Paths come from the browse button,
 * Enter in the combo box, a dropped file or a loaded settings file. SetEffectInfo pushes an FxInfo
 * into the controls and GetEffectInfo reads them back, and the menu saves or loads that object
 * from a chosen file or from the default location given by FxSettingPath.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace PmxViewForm
{
    /// <summary>
    /// 効果設定
    /// </summary>
    internal class EffectView : Form
    {
        private System.ComponentModel.IContainer components;
        private Label label1;
        private ComboBox cmbPath;
        private Button btnOpenFile;
        private CheckBox chkCheckFx;
        private CheckBox chkEdgeDraw;
        private ExtMenuStrip menuStrip1;
        private ToolStripMenuItem MenuItem_File;
        private ToolStripMenuItem MenuItem_Load;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem MenuItem_SaveAs;
        private ToolStripMenuItem MenuItem_SaveDefault;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>
        /// Maps each added path to its combo box index, so adding the same path again reselects its
        /// item instead of adding a duplicate; keys use the default case-sensitive string
        /// comparison.
        /// </summary>
        Dictionary<string, int> m_fxTable;
        public string FxSettingFileName = "fx.xml";

        public EffectView()
        {
            InitializeComponent();
            m_fxTable = new Dictionary<string, int>();
            // Index 0 is reserved for the default effect; IsDefaultEffect and SetEffectInfo rely
            // on this item always sitting at index 0.
            cmbPath.Items.Add("[默认效果]");
            cmbPath.SelectedIndex = 0;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The OK and Cancel buttons carry DialogResult values, so clicking them closes the form
        /// when it is shown as a dialog, and AllowDrop enables the drag handlers wired at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.cmbPath = new ComboBox();
            this.btnOpenFile = new Button();
            this.chkCheckFx = new CheckBox();
            this.chkEdgeDraw = new CheckBox();
            this.menuStrip1 = new ExtMenuStrip();
            this.MenuItem_File = new ToolStripMenuItem();
            this.MenuItem_Load = new ToolStripMenuItem();
            this.MenuItem_SaveAs = new ToolStripMenuItem();
            this.toolStripMenuItem1 = new ToolStripSeparator();
            this.MenuItem_SaveDefault = new ToolStripMenuItem();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(109, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "效果文件 (*.fx)";
            // 
            // cmbPath
            // 
            this.cmbPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cmbPath.FormattingEnabled = true;
            this.cmbPath.Location = new System.Drawing.Point(14, 47);
            this.cmbPath.Name = "cmbPath";
            this.cmbPath.Size = new System.Drawing.Size(388, 20);
            this.cmbPath.TabIndex = 1;
            this.cmbPath.KeyDown += new KeyEventHandler(this.cmbPath_KeyDown);
            // 
            // btnOpenFile
            // 
            this.btnOpenFile.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnOpenFile.Location = new System.Drawing.Point(408, 45);
            this.btnOpenFile.Name = "btnOpenFile";
            this.btnOpenFile.Size = new System.Drawing.Size(28, 23);
            this.btnOpenFile.TabIndex = 2;
            this.btnOpenFile.Text = "...";
            this.btnOpenFile.UseVisualStyleBackColor = true;
            this.btnOpenFile.Click += new EventHandler(this.btnOpenFile_Click);
            // 
            // chkCheckFx
            // 
            this.chkCheckFx.AutoSize = true;
            this.chkCheckFx.Checked = true;
            this.chkCheckFx.CheckState = CheckState.Checked;
            this.chkCheckFx.Location = new System.Drawing.Point(14, 77);
            this.chkCheckFx.Name = "chkCheckFx";
            this.chkCheckFx.Size = new System.Drawing.Size(72, 16);
            this.chkCheckFx.TabIndex = 3;
            this.chkCheckFx.Text = "监视改变";
            this.chkCheckFx.UseVisualStyleBackColor = true;
            // 
            // chkEdgeDraw
            // 
            this.chkEdgeDraw.AutoSize = true;
            this.chkEdgeDraw.Checked = true;
            this.chkEdgeDraw.CheckState = CheckState.Checked;
            this.chkEdgeDraw.Location = new System.Drawing.Point(99, 77);
            this.chkEdgeDraw.Name = "chkEdgeDraw";
            this.chkEdgeDraw.Size = new System.Drawing.Size(161, 16);
            this.chkEdgeDraw.TabIndex = 3;
            this.chkEdgeDraw.Text = "轮廓线描绘是在后台处理进行的";
            this.chkEdgeDraw.UseVisualStyleBackColor = true;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new ToolStripItem[] {
                this.MenuItem_File});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(448, 26);
            this.menuStrip1.TabIndex = 4;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // MenuItem_File
            // 
            this.MenuItem_File.DropDownItems.AddRange(new ToolStripItem[] {
                this.MenuItem_Load,
                this.MenuItem_SaveAs,
                this.toolStripMenuItem1,
                this.MenuItem_SaveDefault});
            this.MenuItem_File.Name = "MenuItem_File";
            this.MenuItem_File.Size = new System.Drawing.Size(85, 22);
            this.MenuItem_File.Text = "文件(&F)";
            // 
            // MenuItem_Load
            // 
            this.MenuItem_Load.Name = "MenuItem_Load";
            this.MenuItem_Load.Size = new System.Drawing.Size(179, 22);
            this.MenuItem_Load.Text = "载入设定(&O)";
            this.MenuItem_Load.Click += new EventHandler(this.MenuItem_Load_Click);
            // 
            // MenuItem_SaveAs
            // 
            this.MenuItem_SaveAs.Name = "MenuItem_SaveAs";
            this.MenuItem_SaveAs.Size = new System.Drawing.Size(179, 22);
            this.MenuItem_SaveAs.Text = "设定保存&A)";
            this.MenuItem_SaveAs.Click += new EventHandler(this.MenuItem_SaveAs_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(176, 6);
            // 
            // MenuItem_SaveDefault
            // 
            this.MenuItem_SaveDefault.Name = "MenuItem_SaveDefault";
            this.MenuItem_SaveDefault.Size = new System.Drawing.Size(179, 22);
            this.MenuItem_SaveDefault.Text = "保存标准设定(&S)";
            this.MenuItem_SaveDefault.Click += new EventHandler(this.MenuItem_SaveDefault_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(311, 77);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(60, 23);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(377, 77);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(60, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // EffectView
            // 
            this.AllowDrop = true;
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(448, 106);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.chkEdgeDraw);
            this.Controls.Add(this.chkCheckFx);
            this.Controls.Add(this.btnOpenFile);
            this.Controls.Add(this.cmbPath);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(1080, 144);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(464, 144);
            this.Name = "EffectView";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.Text = "效果设定";
            this.DragDrop += new DragEventHandler(this.Event_DragDrop);
            this.DragEnter += new DragEventHandler(this.Event_DragEnter);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
            ldr.Instance.load_resources(this);
        }

        /// <summary>
        /// 設定の取得
        /// </summary>
        public FxInfo GetEffectInfo()
        {
            FxInfo result = new FxInfo();
            result.Enable = EffectEnable;
            result.IsDefault = IsDefaultEffect;
            result.WatchFx = IsCheckFx;
            result.EdgeDraw = IsEdgeDraw;
            // The path is left empty for the default effect, so a saved default setting carries no
            // file name.
            result.FxPath = result.IsDefault ? "" : EffectPath;
            return result;
        }
        /// <summary>
        /// 設定の反映
        /// </summary>
        public void SetEffectInfo(FxInfo info)
        {
            // EffectEnable has no control on this form; it is only carried from the FxInfo to
            // GetEffectInfo.
            EffectEnable = info.Enable;
            // A non-default path that no longer exists is ignored by AddFxPath, so the previous
            // selection stays in place.
            if (info.IsDefault)
                cmbPath.SelectedIndex = 0;
            else
                AddFxPath(info.FxPath);

            IsCheckFx = info.WatchFx;
            IsEdgeDraw = info.EdgeDraw;
        }

        /// <summary>
        /// デフォルトの効果か
        /// </summary>
        public bool IsDefaultEffect
        {
            get { return cmbPath.SelectedIndex == 0; }
        }
        /// <summary>
        /// 効果ファイルのパス
        /// </summary>
        public string EffectPath
        {
            // Returns the combo box text, which may be typed text that was never confirmed with
            // Enter or checked for existence.
            get { return cmbPath.Text; }
        }

        /// <summary>
        /// 効果を有効にするか
        /// </summary>
        public bool EffectEnable { get; set; }


        /// <summary>
        /// 効果ファイルの変更を監視するか
        /// </summary>
        public bool IsCheckFx
        {
            get { return chkCheckFx.Checked; }
            set { chkCheckFx.Checked = value; }
        }

        /// <summary>
        /// エッジを描画するか
        /// </summary>
        public bool IsEdgeDraw
        {
            get { return chkEdgeDraw.Checked; }
            set { chkEdgeDraw.Checked = value; }
        }

        /// <summary>
        /// デフォルトの設定ファイルへのパス
        /// </summary>
        public string FxSettingPath
        {
            // Joined with a backslash, for example a folder of C:\Settings and the default name
            // gives C:\Settings\fx.xml.
            get { return PmxEditor.CommonDataPath.ViewSettingFolder + @"\" + FxSettingFileName; }
        }
        /// <summary>
        /// デフォルトの設定ファイルが存在するか
        /// </summary>
        public bool ExistDefaultSetting()
        {
            return File.Exists(FxSettingPath);
        }
        /// <summary>
        /// デフォルトの設定ファイルを読み込む
        /// </summary>
        public FxInfo LoadDefaultSetting(bool reg = true)
        {
            // Returns null when the default file is missing; with reg set to false the loaded
            // settings are returned without touching the controls.
            if (ExistDefaultSetting())
            {
                FxInfo info = FxInfo.Load(FxSettingPath);
                if (reg)
                {
                    SetEffectInfo(info);
                }
                return info;
            }

            return null;
        }

        //ファイルパスを追加する
        public void AddFxPath(string fx)
        {
            // Paths that do not exist are dropped silently, which also covers empty text entered
            // in the combo box.
            if (!File.Exists(fx))
                return;

            if (!m_fxTable.ContainsKey(fx))
            {
                // The new item's index is the item count before it is added; the first file added
                // after the default item gets index 1.
                m_fxTable.Add(fx, cmbPath.Items.Count);
                cmbPath.Items.Add(fx);
            }

            cmbPath.SelectedIndex = m_fxTable[fx];
        }

        #region イベント

        private void btnOpenFile_Click(object sender, EventArgs e)
        {
            try
            {
                using (var dlg = new OpenFileDialog())
                {
                    //参照パス
                    if (!this.IsDefaultEffect && !string.IsNullOrEmpty(cmbPath.Text))
                    {
                        string path = cmbPath.Text;
                        // The dialog starts at the current file only if it still exists; otherwise
                        // it opens at its own default location.
                        if (File.Exists(path))
                        {
                            dlg.FileName = path;
                        }
                    }

                    dlg.Filter = "FX文件 (*.fx)|*.fx|所有文件 (*.*)|*.*";
                    dlg.AddExtension = true;
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        AddFxPath(dlg.FileName);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Pressing Enter confirms a typed path; if the file does not exist nothing changes.
        /// </summary>
        private void cmbPath_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                //ret
                if (e.KeyCode == Keys.Return)
                {
                    AddFxPath(cmbPath.Text);
                }
            }
            catch (Exception)
            {
            }
        }

        private void Event_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops are accepted, shown as a copy; anything else is refused.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void Event_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                var files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
                // Only the first dropped file is used, and its extension is compared in lowercase,
                // so .FX and .fx are treated alike.
                string path = files[0];
                string fx = Path.GetExtension(path).ToLower();
                if (fx == ".fx" || fx == ".cfx")
                {
                    AddFxPath(path);
                }
                else if (fx == ".xml")
                {
                    // A dropped XML file is treated as a settings file; files with other
                    // extensions are ignored.
                    LoadSetting(path);
                }
            }
            catch
            {
            }
        }

        private void MenuItem_Load_Click(object sender, EventArgs e)
        {
            try
            {
                using (var dlg = new OpenFileDialog())
                {
                    dlg.Filter = "XML文件 (*.xml)|*.xml|文件 (*.*)|*.*";
                    dlg.AddExtension = true;
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        LoadSetting(dlg.FileName);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Exceptions from FxInfo.Load are not caught here; the menu and drop handlers wrap this
        /// call in their own try blocks.
        /// </summary>
        public void LoadSetting(string path)
        {
            var info = FxInfo.Load(path);
            if (info != null)
            {
                SetEffectInfo(info);
                EffectEnable = info.Enable;
            }
            else
            {
                // A null result from FxInfo.Load is reported to the user, and the current settings
                // stay unchanged.
                MessageBox.Show("载入失败了.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void MenuItem_SaveAs_Click(object sender, EventArgs e)
        {
            try
            {
                using (var dlg = new SaveFileDialog())
                {
                    dlg.Filter = "XML文件 (*.xml)|*.xml|文件 (*.*)|*.*";
                    dlg.AddExtension = true;
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        FxInfo.Save(dlg.FileName, GetEffectInfo());
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void MenuItem_SaveDefault_Click(object sender, EventArgs e)
        {
            try
            {
                // Asks for confirmation first, because this overwrites the file that
                // LoadDefaultSetting reads.
                if (MessageBox.Show("要以标准设定保存吗？", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }
                FxInfo.Save(FxSettingPath, GetEffectInfo());
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
