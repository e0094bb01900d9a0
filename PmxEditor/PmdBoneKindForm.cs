using System;
using System.Drawing;
using System.Windows.Forms;

namespace PmxEditor
{
    /// <summary>
    /// PMDのボーン種類の選択
    /// </summary>
    class PmdBoneKindForm : Form
    {
        private ComboBox cmbKind;

        public PmdBoneKindForm()
        {
            this.cmbKind = new ComboBox();
            Button btnOK = new Button();
            Button btnCancel = new Button();

            this.cmbKind.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbKind.Location = new Point(8, 8);
            this.cmbKind.Width = 184;
            // The items are the enum values themselves, in declaration order. This lets
            // SetBoneKind select by value and GetBoneKind cast the selection back.
            foreach (PMD_Bone.KindType kind in Enum.GetValues(typeof(PMD_Bone.KindType)))
            {
                this.cmbKind.Items.Add(kind);
            }
            // Selecting the first kind up front gives GetBoneKind an item to cast even when
            // SetBoneKind is never called.
            this.cmbKind.SelectedIndex = 0;

            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(36, 38);
            btnCancel.Text = "取消";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(117, 38);

            this.ClientSize = new Size(200, 70);
            this.Controls.Add(this.cmbKind);
            this.Controls.Add(btnOK);
            this.Controls.Add(btnCancel);
            // Enter and Esc close the dialog through the buttons' DialogResult values.
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.ShowInTaskbar = false;
            this.Text = "PMD骨骼种类";
        }

        /// <summary>
        /// 選択を設定
        /// </summary>
        public void SetBoneKind(PMD_Bone.KindType kind)
        {
            this.cmbKind.SelectedItem = kind;
        }

        /// <summary>
        /// 選択された種類
        /// </summary>
        public PMD_Bone.KindType GetBoneKind()
        {
            // The cast unboxes the selected enum value, so the selection must be one of the items
            // added above.
            return (PMD_Bone.KindType)this.cmbKind.SelectedItem;
        }
    }
}
