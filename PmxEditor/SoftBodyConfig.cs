/*
 * Sets up a soft-body settings panel: the constructor turns the four iteration sliders into
 * integer sliders from 0 to 10 starting at 0, sets significant lengths on three sliders, and
 * disables each slider's enable check box before greying out the cluster group. The toggle button
 * flips a private flag and passes it to SetClusterCtrlEnable, so cluster controls start disabled
 * and alternate on every click.
 */
using PEPlugin;
using System;
using System.Windows.Forms;

namespace PmxEditor
{
    partial class SoftBodyConfig : UserControl
    {
        public SoftBodyConfig()
        {
            InitializeComponent();
            psCtrl_V_IT.IntegerMode = true;
            psCtrl_V_IT.Slider.Maximum = 10;
            psCtrl_V_IT.Slider.Minimum = 0;
            psCtrl_V_IT.SetValue_Integer(0);
            psCtrl_P_IT.IntegerMode = true;
            psCtrl_P_IT.Slider.Maximum = 10;
            psCtrl_P_IT.Slider.Minimum = 0;
            psCtrl_P_IT.SetValue_Integer(0);
            psCtrl_D_IT.IntegerMode = true;
            psCtrl_D_IT.Slider.Maximum = 10;
            psCtrl_D_IT.Slider.Minimum = 0;
            psCtrl_D_IT.SetValue_Integer(0);
            psCtrl_C_IT.IntegerMode = true;
            psCtrl_C_IT.Slider.Maximum = 10;
            psCtrl_C_IT.Slider.Minimum = 0;
            psCtrl_C_IT.SetValue_Integer(0);
            psCtrl_DP.SetSignificantLength(3);
            psCtrl_DG.SetSignificantLength(4);
            psCtrl_LF.SetSignificantLength(3);       
            // Only direct children are scanned; every slider is added straight to this control, so
            // each one is reached.
            foreach (Control c in this.Controls)
            {
                var psc = c as PmxViewForm.PSliderCtrl;
                if (psc != null)
                {
                    psc.EnableCheck.Enabled = false;
                }
            }
            // Matches m_clusterEnable's default of false, so the first toggle click enables the
            // cluster group.
            SetClusterCtrlEnable(false);
        }


        private void btnClusterEnableRev_Click(object sender, EventArgs e)
        {
            try
            {
                // The flag is flipped before it is applied, so controls and flag stay in step.
                m_clusterEnable = !m_clusterEnable;
                SetClusterCtrlEnable(m_clusterEnable);
            }
            catch (Exception)
            {
            }
        }

        bool m_clusterEnable;

        /// <summary>
        /// The C_IT iteration slider is switched together with the cluster controls.
        /// </summary>
        public void SetClusterCtrlEnable(bool flag)
        {            
            chkSoftBody_GenerateClusters.Enabled = flag;
            txtSoftBody_ClusterCount.Enabled = flag;
            lblCluster.Enabled = flag;
            psCtrl_SRHR_CL.Enabled = flag;
            psCtrl_SKHR_CL.Enabled = flag;
            psCtrl_SSHR_CL.Enabled = flag;
            psCtrl_SR_SPLT_CL.Enabled = flag;
            psCtrl_SK_SPLT_CL.Enabled = flag;
            psCtrl_SS_SPLT_CL.Enabled = flag;
            psCtrl_C_IT.Enabled = flag;
        }
    }
}
