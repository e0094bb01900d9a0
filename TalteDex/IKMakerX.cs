/*
 * Runs as a plugin through the PEPlugin host API. It takes the current model state, passes it to
 * Form1 and shows that form as a modal dialog. If the dialog is not cancelled, it writes the model
 * back and refreshes the host's lists and views. The host form's TopMost setting is cleared while
 * the dialog is open.
 */
using System;
using System.Windows.Forms;

using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.SDX;
using PEPlugin.View;
using PEPlugin.Form;

namespace TalteDex
{
    /// <summary>
    /// IKMakerX
    /// </summary>
    public class IKMakerX : PEPluginClass
    {
        private Form1 mForm1;
        private IPXPmx mPmx;
        private IPEPMDViewConnector mVeiwConnector;

        public override string Description
        {
            get { return "Grips"; }
        }

        public override string Name
        {
            get { return "Grips"; }
        }

        public override string Version
        {
            get { return "0.0.0.4"; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public IKMakerX()
            : base()
        {
            // Name is passed as the option text, so it matches the Name property.
            m_option = new PEPluginOption(
                false,
                true,
                Name);
        }

        /// <summary>
        /// 実行
        /// </summary>
        public override void Run(IPERunArgs iPERunArgs)
        {
            try
            {
                mPmx = iPERunArgs.Host.Connector.Pmx.GetCurrentState();
                mVeiwConnector = iPERunArgs.Host.Connector.View.PMDView;
                mForm1 = new Form1(mPmx);
                // Version is handed to the form, so the number it shows follows the Version
                // property.
                mForm1.initialize(Version);

                IPEFormConnector c = iPERunArgs.Host.Connector.Form;
                bool prevTopMost = c.TopMost;
                // TopMost is saved first so that both the cancel path and the success path can
                // restore it.
                c.TopMost = false;

                // Cancel returns before Pmx.Update, so the host model is left unchanged.
                if( mForm1.ShowDialog() == DialogResult.Cancel )
                {
                    c.TopMost = prevTopMost;
                    return;
                }

                // After the write-back, the bone and morph lists are refreshed, the selected
                // material is reset to index 0, and each view is redrawn.
                iPERunArgs.Host.Connector.Pmx.Update(mPmx);
                iPERunArgs.Host.Connector.View.PMDView.UpdateModel();
                iPERunArgs.Host.Connector.Form.UpdateList(UpdateObject.BoneList);
                iPERunArgs.Host.Connector.Form.UpdateList(UpdateObject.MorphList);
                iPERunArgs.Host.Connector.Form.SelectedMaterialIndex = 0;
                iPERunArgs.Host.Connector.View.PMDView.UpdateView();
                iPERunArgs.Host.Connector.View.PMDViewHelper.SubView.UpdateView();
                iPERunArgs.Host.Connector.View.TransformView.UpdateView();
                c.TopMost = prevTopMost;
            }
            catch (Exception e)
            {
                // Any exception from setup, the dialog or the updates is shown in a message box
                // instead of reaching the host.
                MessageBox.Show(e.Message, "IKMakerX1");
            }
        }
    }
}
