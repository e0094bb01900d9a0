using System;
using System.Drawing;
using System.Windows.Forms;

namespace PmxViewForm
{
    /// <summary>
    /// UVのコピー元・コピー先の選択（0:UV 1～4:追加UV1～4）
    /// </summary>
    internal class UVCopyForm : Form
    {
        private ComboBox cmbFrom;
        private ComboBox cmbTo;

        /// <summary>
        /// コピー元
        /// </summary>
        public int UVFrom { get { return cmbFrom.SelectedIndex; } }
        /// <summary>
        /// コピー先
        /// </summary>
        public int UVTo { get { return cmbTo.SelectedIndex; } }

        public UVCopyForm()
        {
            Text = "UV复制";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(220, 96);
            // The order of these items defines the index returned by UVFrom and UVTo: 0 is UV, 1
            // to 4 are UVA1 to UVA4.
            var items = new object[] { "UV", "UVA1", "UVA2", "UVA3", "UVA4" };
            var l1 = new Label() { Text = "复制源", Location = new Point(8, 11), AutoSize = true };
            // DropDownList blocks typed text, so once an index is set it always points into items.
            cmbFrom = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(80, 8), Width = 132 };
            cmbFrom.Items.AddRange(items);
            cmbFrom.SelectedIndex = 0;
            var l2 = new Label() { Text = "复制对象", Location = new Point(8, 39), AutoSize = true };
            cmbTo = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(80, 36), Width = 132 };
            cmbTo.Items.AddRange(items);
            // Defaults to UVA1 so the initial source and target differ.
            cmbTo.SelectedIndex = 1;
            var btnOK = new Button() { Text = "OK", Location = new Point(72, 66), Size = new Size(66, 23), DialogResult = DialogResult.OK };
            var btnCancel = new Button() { Text = "取消", Location = new Point(146, 66), Size = new Size(66, 23), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { l1, cmbFrom, l2, cmbTo, btnOK, btnCancel });
            // Enter and Esc return OK or Cancel through the buttons' DialogResult.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }
    }
}
