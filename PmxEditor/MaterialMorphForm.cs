using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using PmxLib;
using SlimDX;

namespace PmxEditor
{
    /// <summary>
    /// 材質モーフのオフセット値(演算の種類と各値)の編集
    /// </summary>
    class MaterialMorphForm : Form
    {
        private ComboBox cmbOp;
        private TextBox[] txtDiffuse, txtSpecular, txtPower, txtAmbient, txtEdgeColor, txtEdgeSize, txtTex, txtSphere, txtToon;
        private TableLayoutPanel table;

        public MaterialMorphForm()
        {
            this.table = new TableLayoutPanel();
            this.table.Dock = DockStyle.Fill;
            this.table.ColumnCount = 5;
            this.table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80F));
            for (int i = 0; i < 4; i++) this.table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));

            this.cmbOp = new ComboBox();
            this.cmbOp.DropDownStyle = ComboBoxStyle.DropDownList;
            // The item order matters: Set and Read both treat index 1 as Add and every other index
            // as Mul.
            this.cmbOp.Items.AddRange(new object[] { "乘法(Mul)", "加法(Add)" });
            this.cmbOp.SelectedIndex = 0;
            this.table.Controls.Add(new Label() { Text = "演算", TextAlign = ContentAlignment.MiddleLeft }, 0, 0);
            this.table.Controls.Add(this.cmbOp, 1, 0);
            this.table.SetColumnSpan(this.cmbOp, 2);

            int row = 1;
            // The box count on each row sets how many values Take reads back. V4 uses four, V3
            // uses three, and Power and EdgeSize use element 0 only.
            this.txtDiffuse = AddRow("扩散色", 4, ref row);
            this.txtSpecular = AddRow("反射色", 3, ref row);
            this.txtPower = AddRow("反射强度", 1, ref row);
            this.txtAmbient = AddRow("环境色", 3, ref row);
            this.txtEdgeColor = AddRow("轮廓色", 4, ref row);
            this.txtEdgeSize = AddRow("轮廓尺寸", 1, ref row);
            this.txtTex = AddRow("Tex", 4, ref row);
            this.txtSphere = AddRow("Sphere", 4, ref row);
            this.txtToon = AddRow("Toon", 4, ref row);

            Button btnOK = new Button() { Text = "OK", DialogResult = DialogResult.OK };
            Button btnCancel = new Button() { Text = "取消", DialogResult = DialogResult.Cancel };
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Height = 30;
            // With RightToLeft flow, the first control added sits at the right edge, so Cancel is
            // on the right and OK is to its left.
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOK);
            // A value that is not a number keeps the dialog open.
            btnOK.Click += (sender, e) =>
            {
                // Read assigns m_data and m_op only after every box has parsed. A failed parse
                // leaves the earlier values in place.
                try { Read(); }
                catch (FormatException)
                {
                    MessageBox.Show("数值不正确.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Clearing DialogResult cancels the close that the OK button's own
                    // DialogResult would otherwise cause.
                    this.DialogResult = DialogResult.None;
                }
            };

            this.ClientSize = new Size(380, 300);
            // The Fill table is added before the Bottom panel. Docking is laid out in reverse
            // order, so the table fills only the space above the buttons.
            this.Controls.Add(this.table);
            this.Controls.Add(buttons);
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "材质变形";
        }

        private TextBox[] AddRow(string label, int count, ref int row)
        {
            this.table.Controls.Add(new Label() { Text = label, TextAlign = ContentAlignment.MiddleLeft }, 0, row);
            TextBox[] boxes = new TextBox[count];
            for (int i = 0; i < count; i++)
            {
                boxes[i] = new TextBox() { Dock = DockStyle.Fill, TextAlign = HorizontalAlignment.Right };
                this.table.Controls.Add(boxes[i], i + 1, row);
            }
            row++;
            return boxes;
        }

        private static void Put(TextBox[] boxes, params float[] v)
        {
            // InvariantCulture always writes '.' as the decimal point, which matches the parse in
            // Take. v must hold at least as many values as there are boxes.
            for (int i = 0; i < boxes.Length; i++) boxes[i].Text = v[i].ToString(CultureInfo.InvariantCulture);
        }

        private static float[] Take(TextBox[] boxes)
        {
            float[] v = new float[boxes.Length];
            // NumberStyles.Float accepts surrounding white space, a sign, a decimal point and an
            // exponent, but no thousands separators.
            for (int i = 0; i < boxes.Length; i++) v[i] = float.Parse(boxes[i].Text, NumberStyles.Float, CultureInfo.InvariantCulture);
            return v;
        }

        private static Vector4 V4(TextBox[] boxes) { float[] v = Take(boxes); return new Vector4(v[0], v[1], v[2], v[3]); }
        private static Vector3 V3(TextBox[] boxes) { float[] v = Take(boxes); return new Vector3(v[0], v[1], v[2]); }

        /// <summary>
        /// These keep their default values until Read succeeds, so Get is meaningful only after the
        /// dialog closes with OK.
        /// </summary>
        private PmxMaterialMorph.OpType m_op;
        private PmxMaterialMorph.MorphData m_data;

        /// <summary>
        /// 表示する値
        /// </summary>
        public void Set(PmxMaterialMorph.OpType op, PmxMaterialMorph.MorphData data)
        {
            this.cmbOp.SelectedIndex = (op == PmxMaterialMorph.OpType.Add) ? 1 : 0;
            Put(this.txtDiffuse, data.Diffuse.X, data.Diffuse.Y, data.Diffuse.Z, data.Diffuse.W);
            Put(this.txtSpecular, data.Specular.X, data.Specular.Y, data.Specular.Z);
            Put(this.txtPower, data.Power);
            Put(this.txtAmbient, data.Ambient.X, data.Ambient.Y, data.Ambient.Z);
            Put(this.txtEdgeColor, data.EdgeColor.X, data.EdgeColor.Y, data.EdgeColor.Z, data.EdgeColor.W);
            Put(this.txtEdgeSize, data.EdgeSize);
            Put(this.txtTex, data.Tex.X, data.Tex.Y, data.Tex.Z, data.Tex.W);
            Put(this.txtSphere, data.Sphere.X, data.Sphere.Y, data.Sphere.Z, data.Sphere.W);
            Put(this.txtToon, data.Toon.X, data.Toon.Y, data.Toon.Z, data.Toon.W);
        }

        private void Read()
        {
            // Every field is set below, so nothing from an earlier Set carries over.
            PmxMaterialMorph.MorphData d = new PmxMaterialMorph.MorphData();
            d.Diffuse = V4(this.txtDiffuse);
            d.Specular = V3(this.txtSpecular);
            d.Power = Take(this.txtPower)[0];
            d.Ambient = V3(this.txtAmbient);
            d.EdgeColor = V4(this.txtEdgeColor);
            d.EdgeSize = Take(this.txtEdgeSize)[0];
            d.Tex = V4(this.txtTex);
            d.Sphere = V4(this.txtSphere);
            d.Toon = V4(this.txtToon);
            m_data = d;
            m_op = (this.cmbOp.SelectedIndex == 1) ? PmxMaterialMorph.OpType.Add : PmxMaterialMorph.OpType.Mul;
        }

        /// <summary>
        /// OKで閉じた時の値
        /// </summary>
        public PmxMaterialMorph.MorphData Get(out PmxMaterialMorph.OpType op)
        {
            op = m_op;
            return m_data;
        }
    }
}
