/*
 * Implements a host plugin that opens a C# script window. The first Run builds the window with the
 * host arguments, later runs toggle it, and Dispose closes it.
 */
namespace PESystemPlugin.CSScript {
    using System;
    using PEPlugin;
    using System.Windows.Forms;

    /// <summary>
    /// スクリプトプラグイン
    /// </summary>
    public class CSScript : PEPluginClass {
        private CSScriptForm m_form;

        public CSScript()
            : base() {
            m_option = new PEPluginOption(false, true, "C#スクリプト(&S)");
        }

        public override void Dispose() {
            if (this.m_form != null) {
                this.m_form.Close();
                this.m_form = null;
            }
        }

        public override void Run(IPERunArgs args) {
            try {
                // Host arguments reach the window only when it is created here, so later runs
                // reuse those from the first call until Dispose sets the field back to null.
                if (m_form == null) {
                    m_form = new CSScriptForm();
                    m_form.SetHostArgs(args);
                    m_form.Visible = true;
                } else {
                    m_form.Visible = !m_form.Visible;
                }
            } catch (Exception) {
                MessageBox.Show("動作に失敗しました.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
