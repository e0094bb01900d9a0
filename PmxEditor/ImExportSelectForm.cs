using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Info;

namespace PmxEditor
{
    /// <summary>
    /// 同じ拡張子を扱う入出力プラグインが複数ある時に、使うものを選ぶダイアログ。
    /// </summary>
    internal class ImExportSelectForm : Form
    {
        /// <summary>
        /// 選ばれたプラグインの番号（Initialize に渡したリストの順）
        /// </summary>
        public int SelectedIndex
        {
            // Returns -1 when the list is empty, because Initialize selects the first entry only
            // if there is one.
            get { return lstPlugins.SelectedIndex; }
        }

        public ImExportSelectForm()
        {
            InitializeComponent();
        }

        public void Initialize(List<PluginInfo<IPEImportPlugin>> plugins)
        {
            lstPlugins.Items.Clear();
            foreach (var pi in plugins)
            {
                // The assembly file name is appended so plugins sharing a caption can be told
                // apart.
                lstPlugins.Items.Add(pi.Module.Caption + " (" + Path.GetFileName(pi.AssemblyPath) + ")");
            }
            if (lstPlugins.Items.Count > 0) lstPlugins.SelectedIndex = 0;
        }

        public void Initialize(List<PluginInfo<IPEExportPlugin>> plugins)
        {
            lstPlugins.Items.Clear();
            foreach (var pi in plugins)
            {
                lstPlugins.Items.Add(pi.Module.Caption + " (" + Path.GetFileName(pi.AssemblyPath) + ")");
            }
            if (lstPlugins.Items.Count > 0) lstPlugins.SelectedIndex = 0;
        }

        private void lstPlugins_DoubleClick(object sender, EventArgs e)
        {
            // A double-click that leaves nothing selected is ignored; otherwise the dialog closes
            // as if OK were pressed.
            if (lstPlugins.SelectedIndex >= 0)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void InitializeComponent()
        {
            lstPlugins = new System.Windows.Forms.ListBox();
            btnOK = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            SuspendLayout();
            //
            // lstPlugins
            //
            lstPlugins.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            lstPlugins.FormattingEnabled = true;
            lstPlugins.ItemHeight = 12;
            lstPlugins.Location = new System.Drawing.Point(12, 12);
            lstPlugins.Name = "lstPlugins";
            lstPlugins.Size = new System.Drawing.Size(320, 112);
            lstPlugins.TabIndex = 0;
            lstPlugins.DoubleClick += new System.EventHandler(lstPlugins_DoubleClick);
            //
            // btnOK
            //
            btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(176, 132);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(75, 23);
            btnOK.TabIndex = 1;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            //
            // btnCancel
            //
            btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(257, 132);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 2;
            btnCancel.Text = "取消";
            btnCancel.UseVisualStyleBackColor = true;
            //
            // ImExportSelectForm
            //
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 12.0f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(344, 167);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(lstPlugins);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ImExportSelectForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "选择插件";
            ResumeLayout(false);
        }

        private System.Windows.Forms.ListBox lstPlugins;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
