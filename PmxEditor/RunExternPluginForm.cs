/*
 * Provides a window that loads a plug-in DLL and runs the plug-ins found in it. The path can be
 * typed followed by Enter, picked in a file dialog, or dropped on the window. OpenPluginDll first
 * looks for CPluginInfo plug-ins and only searches for IPEPlugin ones when none are found. The
 * combo box is filled with display names, and m_itemIndex maps each entry back to its array slot.
 * Running goes through the PluginManager set by Initialize. C plug-ins are disposed on release, on
 * a new load and when the form is disposed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using PEPlugin.Info;
using PXCPlugin;

namespace PmxEditor
{
    internal class RunExternPluginForm : Form
    {
        /// <summary>
        /// The button's text doubles as its state: btnReload_Click compares the text with
        /// ReleaseName to choose between releasing and reloading.
        /// </summary>
        private const string ReleaseName = "破棄";
        private const string ReloadName = "リロード";
        /// <summary>
        /// Captured after InitializeComponent; the SizeChanged handler restores it, so only the
        /// width can change.
        /// </summary>
        private int m_defaultHeight;
        // For each cmbPlugins entry, its index in Plugins or CPlugins.
        private List<int> m_itemIndex = new List<int>();
        public PluginManager Manager { get; private set; }


        public PEPlugin.Info.PluginInfo<PEPlugin.IPEPlugin> [] Plugins { get; private set; }
        public CPluginInfo[] CPlugins { get; private set; }
        /// <summary>
        /// Selects which array cmbPlugins indexes into, through m_itemIndex.
        /// </summary>
        public bool IsCPlugin { get; private set; }



        public RunExternPluginForm()
        {
            InitializeComponent();
            FormClosing += Event_FormClosing;
            IsCPlugin = false;
            btnReload.Text = ReleaseName;

            btnReload.Enabled = false;
            m_defaultHeight = Height;
        }


        private void Event_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A user close is cancelled and the form is hidden, so the instance and its loaded
            // plug-ins survive. Other close reasons proceed normally.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Visible = false;
            }
        }


        /// <summary>
        /// Must be called before running anything, because btnRun_Click calls Manager directly. A
        /// null Manager would throw inside that handler's try and be swallowed.
        /// </summary>
        public void Initialize(PluginManager manager)
        {
            Manager = manager;
        }



        #region PluginOpen

        private void txtDllPath_KeyDown(object sender, KeyEventArgs e)//DLL使用するKeyDown
        {
            try
            {
                // Only Enter triggers a load, and an empty box is ignored.
                if (e.KeyCode == Keys.Return)
                {
                    string filepath = txtDllPath.Text;
                    if (String.IsNullOrEmpty(filepath))
                        return;

                    OpenPluginDll(filepath);
                }
            }
            catch (Exception)
            {

            }
        }
        private void btnOpen_Click(object sender, EventArgs e)//DLL使用するのFileDialog
        {
            try
            {
                using (OpenFileDialog ofd = new OpenFileDialog())
                {
                    ofd.Filter = "dll文件 (*.dll)|*.dll|所有文件 (*.*)|*.*";
                    // Pre-fills the dialog from the current path. The file name is set only if the
                    // file exists, but the initial directory is set either way.
                    if (!String.IsNullOrEmpty(txtDllPath.Text))
                    {
                        string filepath = txtDllPath.Text;
                        if (File.Exists(filepath))
                            ofd.FileName = filepath;

                        ofd.InitialDirectory = Path.GetDirectoryName(filepath);
                    }

                    if (ofd.ShowDialog() == DialogResult.OK)
                    {
                        txtDllPath.Text = ofd.FileName;
                        OpenPluginDll(ofd.FileName);
                    }
                }

            }
            catch (Exception)
            {

            }
        }
        private void Event_DragEnter(object sender, DragEventArgs e)
        {
            // Accepts only file drops, shown as a copy.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None;
        }

        private void Event_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                // Uses only the first dropped file, and anything without a .dll extension is
                // ignored.
                string[] paths = (string[])e.Data.GetData(DataFormats.FileDrop, false);
                string path = paths[0];
                string ext = Path.GetExtension(path);
                if (ext.ToLower() != ".dll")
                    return;

                txtDllPath.Text = path;
                OpenPluginDll(path);
            }
            catch (Exception)
            {
            }
        }
        private void OpenPluginDll(string dllPath)
        {
            // The extension test is case-insensitive through ToLower, so "X.DLL" passes.
            if (Path.GetExtension(dllPath).ToLower() != ".dll")
                return;

            // Previous C plug-ins are disposed first. The panel stays disabled until a list is
            // filled, and the reload button goes back to its release label, disabled.
            ReleaseCPlugin();
            btnReload.Text = ReleaseName;
            btnReload.Enabled = false;
            pnlPlugin.Enabled = false;

            chkRunBootTo.Enabled = true;
            

            string dir = Path.GetDirectoryName(dllPath);

            IsCPlugin = false;
            // C plug-ins are searched first. Plugins is only reassigned when this search finds
            // none.
            CPlugins = CPluginInfo.FindPlugin(dllPath, dir);
            if (CPlugins == null || CPlugins.Length <= 0)
            {
                Plugins = PluginInfo<PEPlugin.IPEPlugin>.FindPlugin(dllPath, dir, typeof(PEPlugin.IPEPlugin).FullName, true);
            }
            else
            {
                // A C plug-in load enables release/reload and disables the boot option, because
                // the C run path does not use it.
                IsCPlugin = true;
                btnReload.Enabled = true;
                
                chkRunBootTo.Enabled = false;
            }
            
            if (Plugins == null || Plugins.Length <= 0)
            {
                if (CPlugins == null || CPlugins.Length <= 0)
                {
                    // Shown only when both searches came up empty.
                    MessageBox.Show("没有可以执行的插件.", "错误",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }

            if (!IsCPlugin)
                InitPluginInfo();
            else
                InitCPluginInfo();

            // 起動時実行
            if (chkRunAtLoad.Checked && cmbPlugins.Items.Count > 0)
                btnRun_Click(this, EventArgs.Empty);
        }
        private void InitPluginInfo()
        {
            cmbPlugins.Items.Clear();
            m_itemIndex.Clear();
            if (Plugins == null || Plugins.Length <= 0)
                return;

            for (int i = 0; i < Plugins.Length; i++)
            {
                string pluginName = "";
                
                // Plug-ins with a null Module are skipped without leaving a placeholder; m_itemIndex
                // keeps each entry's index in Plugins.
                PEPlugin.IPEPlugin plugin = Plugins[i].Module;
                if (plugin != null)
                {
                    // The menu text is preferred when menu registration is on and the text is
                    // non-empty; otherwise Name is used.
                    if (plugin.Option.RegisterMenu && !String.IsNullOrEmpty(plugin.Option.RegisterMenuText))
                        pluginName = plugin.Option.RegisterMenuText;
                    else
                        pluginName = plugin.Name;
                    
                    cmbPlugins.Items.Add(pluginName);
                    m_itemIndex.Add(i);
                }
            }

            // If nothing was listed, the panel keeps the disabled state set in OpenPluginDll.
            if (cmbPlugins.Items.Count > 0)
            {
                cmbPlugins.SelectedIndex = 0;
                pnlPlugin.Enabled = true;
            }
        }
        private void InitCPluginInfo()
        {
            cmbPlugins.Items.Clear();
            m_itemIndex.Clear();
            if (CPlugins == null || CPlugins.Length <= 0)
                return;

            for (int i = 0; i < CPlugins.Length; i++)
            {
                string pluginName = "";
                PXCPlugin.IPXCPlugin plugin = CPlugins[i].Module;
                if (plugin != null)
                {
                    // The MenuText is preferred and Name is the fallback.
                    if (String.IsNullOrEmpty(plugin.MenuText))
                        pluginName = plugin.Name;
                    else
                        pluginName = plugin.MenuText;

                    cmbPlugins.Items.Add(pluginName);
                    m_itemIndex.Add(i);
                }
            }

            if (cmbPlugins.Items.Count > 0)
            {
                cmbPlugins.SelectedIndex = 0;
                pnlPlugin.Enabled = true;
            }
        }

        private void btnRun_Click(object sender, EventArgs e)
        {
            try
            {
                if (cmbPlugins.Items.Count <= 0)
                    return;

                int index = cmbPlugins.SelectedIndex;
                if (index < 0)
                    return;

                if (!IsCPlugin)
                {
                    if (Plugins == null || Plugins.Length <= 0)
                        return;

                    // The combo index goes through m_itemIndex because entries with a null Module
                    // were skipped.
                    PEPlugin.IPEPlugin plugin = Plugins[m_itemIndex[index]].Module;
                    if (plugin == null)
                        return;

                    bool registerMenu = plugin.Option.RegisterMenu;
                    // A Bootup plug-in runs with the flag true first, and its menu run follows
                    // only if chkRunBootTo is checked. For example, Bootup and RegisterMenu both
                    // true with the box unchecked give one call with true. With both false,
                    // nothing runs.
                    if (plugin.Option.Bootup)
                    {
                        Manager.RunPlugin(plugin, txtDllPath.Text, true);
                        if (!chkRunBootTo.Checked)
                        {
                            registerMenu = false;
                        }
                    }

                    if (registerMenu) 
                        Manager.RunPlugin(plugin, txtDllPath.Text, false);
                }
                else
                {
                    if (CPlugins == null || CPlugins.Length <= 0)
                        return;
                    CPluginInfo plugin = CPlugins[m_itemIndex[index]];
                    if (plugin == null)
                        return;

                    Manager.RunCPlugin(plugin, txtDllPath.Text);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Toggles for C plug-ins only: the first click disposes them and relabels the button. The
        /// next click reopens the textbox path, and OpenPluginDll restores the release label.
        /// </summary>
        private void btnReload_Click(object sender, EventArgs e)
        {
            try
            {
                if (!IsCPlugin)
                    return;

                if (btnReload.Text == ReleaseName)
                {
                    // 解放する
                    ReleaseCPlugin();

                    btnReload.Text = "重新载入";
                    pnlPlugin.Enabled = false;
                }
                else
                {
                    OpenPluginDll(txtDllPath.Text);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Each Dispose failure is ignored so the rest are still released. The array is then nulled
        /// and a collection is requested.
        /// </summary>
        private void ReleaseCPlugin()
        {
            if (CPlugins == null || CPlugins.Length <= 0)
                return;

            foreach (CPluginInfo plugin in CPlugins)
            {
                try
                {
                    plugin.Dispose();
                }
                catch (Exception)
                {
                }
            }
            CPlugins = null;

            GC.Collect();
        }



        #endregion


        private void RunExternPluginForm_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                // Locks the height to the value captured in the constructor.
                Height = m_defaultHeight;
            }
            catch (Exception)
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Plug-ins are released before the designer components and the base form are disposed.
            ReleaseCPlugin();

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            label1 = new System.Windows.Forms.Label();
            txtDllPath = new System.Windows.Forms.TextBox();
            btnOpen = new System.Windows.Forms.Button();
            pnlPlugin = new System.Windows.Forms.Panel();
            chkRunAtLoad = new System.Windows.Forms.CheckBox();
            label2 = new System.Windows.Forms.Label();
            chkRunBootTo = new System.Windows.Forms.CheckBox();
            btnRun = new System.Windows.Forms.Button();
            cmbPlugins = new System.Windows.Forms.ComboBox();
            btnReload = new System.Windows.Forms.Button();
            pnlPlugin.SuspendLayout();
            SuspendLayout();
            //  
            // label1
            //  
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(15, 15);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(31, 12);
            label1.TabIndex = 0;
            label1.Text = "DLL :";
            //  
            // txtDllPath
            //  
            txtDllPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            txtDllPath.Location = new System.Drawing.Point(52, 12);
            txtDllPath.Name = "txtDllPath";
            txtDllPath.Size = new System.Drawing.Size(325, 19);
            txtDllPath.TabIndex = 1;
            txtDllPath.KeyDown += new System.Windows.Forms.KeyEventHandler(txtDllPath_KeyDown);
            //  
            // btnOpen
            //  
            btnOpen.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            btnOpen.Location = new System.Drawing.Point(378, 10);
            btnOpen.Name = "btnOpen";
            btnOpen.Size = new System.Drawing.Size(25, 23);
            btnOpen.TabIndex = 2;
            btnOpen.Text = "..";
            btnOpen.UseVisualStyleBackColor = true;
            btnOpen.Click += new System.EventHandler(btnOpen_Click);
            //  
            // pnlPlugin
            //  
            pnlPlugin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            pnlPlugin.Controls.Add(chkRunAtLoad);
            pnlPlugin.Controls.Add(label2);
            pnlPlugin.Controls.Add(chkRunBootTo);
            pnlPlugin.Controls.Add(btnRun);
            pnlPlugin.Controls.Add(cmbPlugins);
            pnlPlugin.Location = new System.Drawing.Point(10, 37);
            pnlPlugin.Name = "pnlPlugin";
            pnlPlugin.Size = new System.Drawing.Size(456, 67);
            pnlPlugin.TabIndex = 3;
            //  
            // chkRunAtLoad
            //  
            chkRunAtLoad.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            chkRunAtLoad.AutoSize = true;
            chkRunAtLoad.Checked = true;
            chkRunAtLoad.CheckState = System.Windows.Forms.CheckState.Checked;
            chkRunAtLoad.Location = new System.Drawing.Point(279, 14);
            chkRunAtLoad.Name = "chkRunAtLoad";
            chkRunAtLoad.Size = new System.Drawing.Size(88, 16);
            chkRunAtLoad.TabIndex = 4;
            chkRunAtLoad.Text = "加载就执行";
            chkRunAtLoad.UseVisualStyleBackColor = true;
            //  
            // label2
            //  
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(4, 15);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(158, 12);
            label2.TabIndex = 3;
            label2.Text = "対象插件(菜单注册名) :";
            //  
            // chkRunBootTo
            //  
            chkRunBootTo.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            chkRunBootTo.AutoSize = true;
            chkRunBootTo.Checked = true;
            chkRunBootTo.CheckState = System.Windows.Forms.CheckState.Checked;
            chkRunBootTo.Location = new System.Drawing.Point(373, 14);
            chkRunBootTo.Name = "chkRunBootTo";
            chkRunBootTo.Size = new System.Drawing.Size(70, 16);
            chkRunBootTo.TabIndex = 2;
            chkRunBootTo.Text = "boot继续";
            chkRunBootTo.UseVisualStyleBackColor = true;
            //  
            // btnRun
            //  
            btnRun.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            btnRun.Location = new System.Drawing.Point(395, 33);
            btnRun.Name = "btnRun";
            btnRun.Size = new System.Drawing.Size(57, 23);
            btnRun.TabIndex = 1;
            btnRun.Text = "执行";
            btnRun.UseVisualStyleBackColor = true;
            btnRun.Click += new System.EventHandler(btnRun_Click);
            //  
            // cmbPlugins
            //  
            cmbPlugins.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            cmbPlugins.FormattingEnabled = true;
            cmbPlugins.Location = new System.Drawing.Point(9, 35);
            cmbPlugins.Name = "cmbPlugins";
            cmbPlugins.Size = new System.Drawing.Size(380, 20);
            cmbPlugins.TabIndex = 0;
            //  
            // btnReload
            //  
            btnReload.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            btnReload.Enabled = false;
            btnReload.Location = new System.Drawing.Point(409, 10);
            btnReload.Name = "btnReload";
            btnReload.Size = new System.Drawing.Size(57, 23);
            btnReload.TabIndex = 1;
            btnReload.Text = "破棄";
            btnReload.UseVisualStyleBackColor = true;
            btnReload.Click += new System.EventHandler(btnReload_Click);
            //  
            // RunExternPluginForm
            //  
            AllowDrop = true;
            AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 12.0f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(474, 107);
            Controls.Add(pnlPlugin);
            Controls.Add(btnOpen);
            Controls.Add(btnReload);
            Controls.Add(txtDllPath);
            Controls.Add(label1);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(490, 145);
            Name = "RunExternPluginForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            Text = "外部插件执行";
            SizeChanged += new System.EventHandler(RunExternPluginForm_SizeChanged);
            DragDrop += new System.Windows.Forms.DragEventHandler(Event_DragDrop);
            DragEnter += new System.Windows.Forms.DragEventHandler(Event_DragEnter);
            pnlPlugin.ResumeLayout(false);
            pnlPlugin.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
            ldr.Instance.load_resources(this);

        }

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtDllPath;
        private System.Windows.Forms.Button btnOpen;
        private System.Windows.Forms.Panel pnlPlugin;
        private System.Windows.Forms.Button btnRun;
        private System.Windows.Forms.ComboBox cmbPlugins;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox chkRunBootTo;
        private System.Windows.Forms.Button btnReload;
        private System.Windows.Forms.CheckBox chkRunAtLoad;
    }
}
