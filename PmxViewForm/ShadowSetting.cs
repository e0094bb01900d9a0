/*
 * Modeless dialog that shows and edits the shadow settings of a PmxModelEf: shadow texture size,
 * edge blur, self and floor shadow strength, a margin, and automatic or manual shadow region.
 * SetPmxModel must come first, since RefParameter and every handler read PmxModel. RefParameter
 * copies model values into the controls; each control handler writes its value back into the model
 * and raises ValueChanged so the owner can redraw. m_initFlag marks control updates made from
 * code, and handlers that find it set return without touching the model. Exceptions inside the
 * handlers are caught and dropped.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using SlimDX;
using SlimDX.Direct3D9;

namespace PmxViewForm
{
    internal partial class ShadowSetting : Form
    {
        /// <summary>
        /// Model being edited; it stays null until SetPmxModel is called, and RefParameter and the
        /// handlers dereference it without a check.
        /// </summary>
        public PmxEditor.PmxModelEf PmxModel { get; private set; }

        /// <summary>
        /// Texture edge lengths in pixels, in the same order as the cmbZSize items, so combo index
        /// i selects m_zTexSize[i].
        /// </summary>
        private int[] m_zTexSize;
        /// <summary>
        /// Set while controls are being filled from code; handlers that see it set return early
        /// instead of writing to the model or raising ValueChanged.
        /// </summary>
        private bool m_initFlag;

        /// <summary>
        /// Raised after a value has been written into the model, so a subscriber can re-render with
        /// the new settings.
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// Values that btnResetStrength_Click writes back into the model. Blur is in trackbar units
        /// (0 to 100), while the two strengths are fractions. SetInitStrength can replace them.
        /// </summary>
        private float m_initStr_blue = 45;
        private float m_initStr_self = 0.3f;
        private float m_initStr_floor = 0.7f;

        public ShadowSetting()
            : base()
        {
            // InitializeComponent must run first, because InitializeZTexSize fills cmbZSize, which
            // is created there.
            InitializeComponent();
            InitializeZTexSize();

            // The four region boxes share one handler, which reads all four boxes whenever Enter
            // is pressed in any of them.
            txtOrgX.KeyDown += new KeyEventHandler(Event_RegionKeyDown);
            txtOrgY.KeyDown += new KeyEventHandler(Event_RegionKeyDown);
            txtOrgZ.KeyDown += new KeyEventHandler(Event_RegionKeyDown);
            txtRangeSize.KeyDown += new KeyEventHandler(Event_RegionKeyDown);
        }

        public void SetPmxModel(PmxEditor.PmxModelEf model)
        {
            this.PmxModel = model;
        }

        /// <summary>
        /// Changes only what a later reset restores; the model and the controls are left as they
        /// are.
        /// </summary>
        public void SetInitStrength(float blur, float self, float floor)
        {
            m_initStr_blue = blur;
            m_initStr_self = self;
            m_initStr_floor = floor;
        }

        #region Z-Texture size 

        private void InitializeZTexSize()
        {
            // For example 1024 becomes the label "1024x1024". Clearing first keeps a second call
            // from adding the items twice.
            m_zTexSize = new int[] { 512, 1024, 2048, 4096, };
            int size = m_zTexSize.Length;
            string[] sizeText = new string[size];

            for (int i = 0; i < size; i++)
            {
                int s = m_zTexSize[i];
                sizeText[i] = s.ToString() + "x" + s.ToString();
            }

            cmbZSize.Items.Clear();
            cmbZSize.Items.AddRange(sizeText);
        }

        private void ShadowSetting_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a user close, such as the title bar button, is cancelled and turned into
            // hiding, so the form can be shown again with its state kept. Other close reasons go
            // ahead normally.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Visible = false;
            }
        }

        #endregion

        /// <summary>
        /// 設定のリフレッシュ
        /// </summary>
        public void RefParameter()
        {
            // Raised before the controls are assigned, because those assignments fire the
            // controls' change events. The finally clears the flag even if reading a model
            // property throws.
            m_initFlag = true;
            try
            {
                // The ZTexSizeType value is cast straight to an index into the combo items. This
                // is set while the flag is on, so the combo handler returns instead of rebuilding
                // the shadow buffer.
                cmbZSize.SelectedIndex = (int)PmxModel.ZTexSizeType;

                //-- エッジ番
                chkEnableBlur.Checked = PmxModel.EnableShadowBlur;
                float blue_coef = PmxModel.ShadowBlueCf;

                // A trackbar step equals the blur coefficient itself. The value is clipped because
                // assigning TrackBar.Value outside Minimum..Maximum throws.
                trkBlurLevel.Value = ClipTrackValue(blue_coef, trkBlurLevel.Minimum, trkBlurLevel.Maximum);
                txtBlurLevel.Text = blue_coef.ToString("#0");

                //-- 本影の強度 
                float str_self = PmxModel.SelfShadowStrength;
                // The trackbar shows the strength times 100, so 0.7 becomes 70. A strength of 1.5
                // gives 150, which is clipped to 100, while the text still shows "1.50".
                trkSelfStrength.Value = ClipTrackValue(str_self * 100, trkSelfStrength.Minimum, trkSelfStrength.Maximum);
                txtSelfStrength.Text = str_self.ToString("#0.00");

                //-- 床影の強度
                float str_floor = PmxModel.FloorShadowStrength;
                trkFloorStrength.Value = ClipTrackValue(str_floor * 100, trkFloorStrength.Minimum, trkFloorStrength.Maximum);
                txtFloorStrength.Text = str_floor.ToString("#0.00");

                //-- 有効領域判定方法
                string format = "#0.####";
                // The model holds the margin as one thousandth of the shown number: 0.003 is shown
                // as "3". txtMargin_KeyDown applies the reverse scale.
                txtMargin.Text = (PmxModel.ShadowMargin * 1000).ToString(format);

                // The panel's enabled state is set here directly, because the radio handlers
                // return while the flag is set.
                if (PmxModel.AutoShadowRegion)
                {
                    rdRange1_Auto.Checked = true;
                    pnlManualRange.Enabled = false;
                }
                else
                {
                    rdRange2_Manual.Checked = true;
                    pnlManualRange.Enabled = true;
                }

                Vector3 regionOrg = PmxModel.ManualShadowRegion_Origin;
                txtOrgX.Text = regionOrg.X.ToString(format);
                txtOrgY.Text = regionOrg.Y.ToString(format);
                txtOrgZ.Text = regionOrg.Z.ToString(format);
                txtRangeSize.Text = PmxModel.ManualShadowRegion_Size.ToString(format);
            }
            finally
            {
                m_initFlag = false;
            }
        }

        /// <summary>
        /// Truncates toward zero and then clamps. With a range of 0 to 100: 45.9 gives 45, -3 gives
        /// 0, and 120 gives 100.
        /// </summary>
        private int ClipTrackValue(float v, int min, int max)
        {
            int iv = (int)v;
            iv = (iv < min) ? min : iv;
            iv = (iv > max) ? max : iv;

            return iv;
        }

        /// <summary>
        /// Raises the event only when there is at least one subscriber.
        /// </summary>
        protected void OnValueChanged()
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
        }

        private void chkEnableBlur_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag)
                {
                    return;
                }

                PmxModel.EnableShadowBlur = chkEnableBlur.Checked;

                OnValueChanged();
            }
            catch (Exception)
            {
            }
        }

        private void trkBlurLevel_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag)
                {
                    return;
                }

                float v = (float)trkBlurLevel.Value;
                // Raised before the text and model are updated; the finally clears it again on
                // every path.
                m_initFlag = true;
                txtBlurLevel.Text = v.ToString("#0");
                PmxModel.ShadowBlueCf = v;

                OnValueChanged();
            }
            catch (Exception)
            {
            }
            finally
            {
                m_initFlag = false;
            }
        }

        private void txtBlurLevel_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (m_initFlag)
                {
                    return;
                }

                if (e.KeyCode == Keys.Return)
                {
                    // A parsed value goes into the model unclipped, while the trackbar is clamped
                    // to its range. The flag is set before the trackbar moves, so its ValueChanged
                    // handler returns instead of rewriting the text and the model.
                    float v = PmxModel.ShadowBlueCf;
                    if (float.TryParse(txtBlurLevel.Text, out v))
                    {
                        PmxModel.ShadowBlueCf = v;

                        OnValueChanged();

                        m_initFlag = true;
                        trkBlurLevel.Value = ClipTrackValue(v, trkBlurLevel.Minimum, trkBlurLevel.Maximum);
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                m_initFlag = false;
            }
        }

        /// <summary>
        /// 本影の強度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void trkSelfStrength_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag)
                {
                    return;
                }

                // Trackbar steps are hundredths: 70 becomes 0.70, which is shown as "0.70".
                float v = (float)trkSelfStrength.Value * 0.01f;
                m_initFlag = true;
                txtSelfStrength.Text = v.ToString("#0.00");
                PmxModel.SelfShadowStrength = v;

                OnValueChanged();
            }
            catch (Exception)
            {
            }
            finally
            {
                m_initFlag = false;
            }
        }

        private void txtSelfStrength_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (m_initFlag)
                {
                    return;
                }

                if (e.KeyCode == Keys.Return)
                {
                    // Same Enter-to-commit flow as the blur box. The value times 100 is clipped
                    // with trkBlurLevel's range, which is also 0 to 100.
                    float v = PmxModel.SelfShadowStrength;
                    if (float.TryParse(txtSelfStrength.Text, out v))
                    {
                        PmxModel.SelfShadowStrength = v;

                        OnValueChanged();

                        m_initFlag = true;
                        trkSelfStrength.Value = ClipTrackValue(v * 100, trkBlurLevel.Minimum, trkBlurLevel.Maximum);
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                m_initFlag = false;
            }
        }

        private void trkFloorStrength_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag)
                {
                    return;
                }

                // Trackbar steps are hundredths, as for the self strength: 35 becomes 0.35.
                float v = (float)trkFloorStrength.Value * 0.01f;
                m_initFlag = true;
                txtFloorStrength.Text = v.ToString("#0.00");
                PmxModel.FloorShadowStrength = v;

                OnValueChanged();
            }
            catch (Exception)
            {
            }
            finally
            {
                m_initFlag = false;
            }
        }

        private void txtFloorStrength_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (m_initFlag)
                {
                    return;
                }

                if (e.KeyCode == Keys.Return)
                {
                    // Enter commits the typed strength; the trackbar then follows it, clipped to 0
                    // to 100.
                    float v = PmxModel.FloorShadowStrength;
                    if (float.TryParse(txtFloorStrength.Text, out v))
                    {
                        PmxModel.FloorShadowStrength = v;

                        OnValueChanged();

                        m_initFlag = true;
                        trkFloorStrength.Value = ClipTrackValue(v * 100, trkBlurLevel.Minimum, trkBlurLevel.Maximum);
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                m_initFlag = false;
            }
        }

        private void cmbZSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag)
                {
                    return;
                }

                int index = cmbZSize.SelectedIndex;
                // SelectedIndex is -1 when nothing is selected, so the method returns before
                // indexing the array.
                if (index < 0)
                {
                    return;
                }

                // The buffer is always square: index 2 gives 2048x2048. Rebuilding happens only
                // from this handler.
                Size newSize = new Size(m_zTexSize[index], m_zTexSize[index]);
                PmxModel.ReconstructShadowBuffer(newSize);

                OnValueChanged();
            }
            catch (Exception)
            {
            }
        }

        private void btnResetStrength_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag)
                {
                    return;
                }

                // Only blur and the two strengths are reset. RefParameter then reloads every
                // control from the model, so the trackbars and texts match the reset values.
                PmxModel.ShadowBlueCf = m_initStr_blue;
                PmxModel.SelfShadowStrength = m_initStr_self;
                PmxModel.FloorShadowStrength = m_initStr_floor;

                OnValueChanged();

                RefParameter();
            }
            catch (Exception)
            {
            }
        }

        private void txtMargin_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    float v = 0;
                    // The typed number is in thousandths: "3" is stored as 0.003. Nothing is
                    // written if the text does not parse. This handler has no m_initFlag check.
                    if (float.TryParse(txtMargin.Text, out v))
                    {
                        PmxModel.ShadowMargin = v * 0.001f;
                        OnValueChanged();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// AutoShadowRegion
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rdRange1_Auto_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag)
                {
                    return;
                }

                // Disables the manual origin and size inputs and switches the model to automatic
                // region detection.
                pnlManualRange.Enabled = false;
                PmxModel.AutoShadowRegion = true;

                OnValueChanged();
            }
            catch (Exception)
            {
            }
        }

        private void rdRange2_Manual_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag)
                {
                    return;
                }

                // Enables the manual inputs; the values already in them are committed only when
                // Enter is pressed in one of them.
                pnlManualRange.Enabled = true;
                PmxModel.AutoShadowRegion = false;

                OnValueChanged();
            }
            catch (Exception)
            {
            }
        }

        private void UpdateRegionParameter()
        {
            // Each field is parsed on its own, and float.TryParse leaves 0 when parsing fails, so
            // "abc" in txtOrgY gives Y = 0. The origin and size are then written even if some
            // fields failed.
            Vector3 eyePos = Vector3.Zero;
            float.TryParse(txtOrgX.Text, out eyePos.X);
            float.TryParse(txtOrgY.Text, out eyePos.Y);
            float.TryParse(txtOrgZ.Text, out eyePos.Z);

            float rSize = 0;
            float.TryParse(txtRangeSize.Text, out rSize);

            PmxModel.ManualShadowRegion_Origin = eyePos;
            PmxModel.ManualShadowRegion_Size = rSize;

            OnValueChanged();
        }

        private void Event_RegionKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Enter in any of the four region boxes commits all four values at once.
                if (e.KeyCode == Keys.Return)
                {
                    UpdateRegionParameter();
                }
            }
            catch (Exception)
            {
            }
        }

        #region ShadowMap 代替プレビュー

        private void ShadowSetting_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // KeyPreview is on, so the form sees this key before the focused control. Ctrl+F12
                // toggles both Enabled and Visible of the hidden ShadowMap button.
                if (e.KeyCode == Keys.F12 && (Control.ModifierKeys & Keys.Control) == Keys.Control)
                {
                    btnShadowMap.Enabled = !btnShadowMap.Enabled;
                    btnShadowMap.Visible = !btnShadowMap.Visible;
                }
            }
            catch (Exception)
            {
            }
        }

        private void btnShadowMap_Click(object sender, EventArgs e)
        {
            try
            {
                // Flips the model's DrawShadowMap switch on each click and asks the owner to
                // redraw.
                PmxModel.DrawShadowMap = !PmxModel.DrawShadowMap;
                OnValueChanged();
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
