using System;
using System.Drawing;
using System.Windows.Forms;

namespace PmxViewForm
{
    /// <summary>
    /// プリミティブ描画（材質単位の表示切り替え）
    /// Lists the model's materials; unchecking one hides it in the view, checking shows it.
    /// </summary>
    internal class PrimitiveForm : Form
    {
        private PMXView m_view;
        private CheckedListBox clMaterial;
        /// <summary>
        /// Raised while the list is rebuilt so that Items.Add with a check state is not sent to the
        /// model.
        /// </summary>
        private bool m_initFlag;

        public PrimitiveForm()
        {
            Text = "材质显示";
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            ClientSize = new Size(200, 240);
            clMaterial = new CheckedListBox() { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };
            clMaterial.ItemCheck += Event_ItemCheck;
            Controls.Add(clMaterial);
            // A user close only hides the form. Other close reasons let it close.
            FormClosing += delegate(object sender, FormClosingEventArgs e)
            {
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = true;
                    Visible = false;
                }
            };
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize(PMXView view)
        {
            m_view = view;
        }

        /// <summary>
        /// 材質リストを作り直す
        /// </summary>
        public void InitializeMaterialList()
        {
            try
            {
                // The flag is raised before Clear, and the finally block lowers it even on the
                // early return.
                m_initFlag = true;
                clMaterial.Items.Clear();
                var draw = m_view.PmxDraw;
                // With no draw or no model, the list stays empty.
                if (draw == null || draw.Pmx == null) return;
                var mats = draw.Pmx.MaterialList;
                bool[] visible = draw.PmxModel.GetMaterialVisible();
                for (int i = 0; i < mats.Count; i++)
                {
                    // A material with no visibility entry is shown as visible.
                    bool v = (visible != null && i < visible.Length) ? visible[i] : true;
                    // Items are added in material order, so a list index is the material index.
                    clMaterial.Items.Add(i.ToString() + " : " + mats[i].Name, v);
                }
            }
            finally
            {
                m_initFlag = false;
            }
        }

        void Event_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (m_initFlag) return;
            try
            {
                var draw = m_view.PmxDraw;
                // ItemCheck fires before the check changes, so NewValue is the state to apply.
                // Failures are ignored, and the list keeps the new check.
                draw.PmxModel.SetMaterialVisible(e.Index, e.NewValue == CheckState.Checked);
                draw.UpdateDraw();
            }
            catch (Exception) { }
        }
    }
}
