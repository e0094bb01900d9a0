/*
 * Shows a dialog for choosing an export scale factor and an Emissive-from-Ambient option. Callers
 * preset it with SetModelScaleType and the Enable properties, show it, then read ModelScale and
 * EmissiveAmbient. ModelScale is recomputed from the radio buttons only when btnOK_Click runs.
 */
using System;
using System.Windows.Forms;

namespace PmxEditor
{
    internal partial class ExportForm : Form
    {
        public float ModelScale { get; private set; }
        /// <summary>
        /// Type 0 selects free input and writes scale into the text box, 1 selects 10x, and 2
        /// selects 1/10x. Any other type returns without touching the controls. ModelScale itself
        /// is not changed here.
        /// </summary>
        public void SetModelScaleType(int type, float scale = 1.0f)
        {
            switch (type)
            {
                default: return;
                case 0:
                    rdSize_Input.Checked = true;
                    txtScale.Text = scale.ToString();
                    break;
                case 1:
                    rdSize_Scale10.Checked = true;
                    break;
                case 2:
                    rdSize_Scale01.Checked = true;
                    break;
            }
        }
        public bool EnableScale { get { return gpScale.Enabled; } set { gpScale.Enabled = value; } }
        public bool EnableEmissiveAmbient { get { return chkEmiAmb.Enabled; } set { chkEmiAmb.Enabled = value; } }
        public bool EmissiveAmbient { get { return chkEmiAmb.Checked; } set { chkEmiAmb.Checked = value; } }

        public ExportForm()
        {
            InitializeComponent();
            SetModelScaleType(0, 1.0f);
            this.ModelScale = 1.0f;
        }

        /// <summary>
        /// Both the OK and Cancel buttons are wired to this handler. Free-input text that fails to
        /// parse, such as "abc", yields a scale of 1.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (rdSize_Input.Checked)
                {
                    float s = 1f;
                    if (!float.TryParse(txtScale.Text, out s)) s = 1f;
                    this.ModelScale = s;
                }
                else if (rdSize_Scale10.Checked)
                {
                    this.ModelScale = 10f;
                }
                else if (rdSize_Scale01.Checked)
                {
                    this.ModelScale = 0.1f;
                }
                else
                {
                    this.ModelScale = 1.0f;
                }
            }
            catch (Exception) { }
        }
    }
}
