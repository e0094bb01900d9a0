using System.Drawing;
using System.Drawing.Text;

namespace PmxEditorLib.Properties
{
    /// <summary>
    /// 表示ツールバー・カメラ操作のアイコン (16x16、白は透過色として使われる)
    /// 画像ファイルは無いので、記号を描いて作る。
    /// </summary>
    internal partial class Resources
    {
        /// <summary>
        /// Each property read draws and returns a new Bitmap. The caller owns it, and repeated
        /// reads allocate again.
        /// </summary>
        internal static Bitmap ic01_bone { get { return CreateToolIcon("B", Color.RoyalBlue); } }
        internal static Bitmap ic02_vertex { get { return CreateToolIcon("V", Color.DarkGreen); } }
        internal static Bitmap ic03_vertexS { get { return CreateToolIcon("Vs", Color.DarkGreen); } }
        internal static Bitmap ic04_boneI { get { return CreateToolIcon("IK", Color.DarkOrange); } }
        internal static Bitmap ic05_faceS { get { return CreateToolIcon("Fs", Color.Purple); } }
        internal static Bitmap ic06_normal { get { return CreateToolIcon("N", Color.Teal); } }
        internal static Bitmap ic07_normalS { get { return CreateToolIcon("Ns", Color.Teal); } }
        internal static Bitmap ic08_body { get { return CreateToolIcon("R", Color.Firebrick); } }
        internal static Bitmap ic09_solidBody { get { return CreateToolIcon("Rs", Color.Firebrick); } }
        internal static Bitmap ic10_joint { get { return CreateToolIcon("J", Color.SaddleBrown); } }
        internal static Bitmap ic11_weight { get { return CreateToolIcon("W", Color.Crimson); } }
        internal static Bitmap ic13_mmd { get { return CreateToolIcon("M", Color.DimGray); } }
        internal static Bitmap ic14_handle { get { return CreateToolIcon("H", Color.Navy); } }
        internal static Bitmap ic15_4g { get { return CreateToolIcon("4", Color.DarkSlateGray); } }
        // カメラ操作
        internal static Bitmap cic1_rot { get { return CreateToolIcon("R", Color.SteelBlue); } }
        internal static Bitmap cic2_mov { get { return CreateToolIcon("M", Color.SteelBlue); } }
        internal static Bitmap cic3_z { get { return CreateToolIcon("Z", Color.SteelBlue); } }
        internal static Bitmap cic4_rz { get { return CreateToolIcon("RZ", Color.SteelBlue); } }

        // 表情編集・表示ツールのボタン
        internal static Bitmap tbObj1_Vertex { get { return CreateToolIcon("V", Color.DarkGreen); } }
        internal static Bitmap tbObj2_Face { get { return CreateToolIcon("F", Color.Purple); } }
        internal static Bitmap tbObj3_Bone { get { return CreateToolIcon("B", Color.RoyalBlue); } }
        internal static Bitmap tbObj4_Body { get { return CreateToolIcon("R", Color.Firebrick); } }
        internal static Bitmap tbObj5_Joint { get { return CreateToolIcon("J", Color.SaddleBrown); } }
        internal static Bitmap tbRegion0_Point { get { return CreateToolIcon("・", Color.Black); } }
        internal static Bitmap tbRegion1_Box { get { return CreateToolIcon("□", Color.Black); } }
        internal static Bitmap tbRegion5_Free { get { return CreateToolIcon("Fr", Color.Black); } }
        internal static Bitmap tbRegion2_Arc { get { return CreateToolIcon("○", Color.Black); } }
        internal static Bitmap tbRegion3_Face { get { return CreateToolIcon("Fs", Color.Black); } }
        internal static Bitmap tbRegion4_Phi { get { return CreateToolIcon("φ", Color.Black); } }
        internal static Bitmap tbOp1_Setting { get { return CreateToolIcon("S", Color.DimGray); } }
        internal static Bitmap tbOp2_Object { get { return CreateToolIcon("O", Color.DimGray); } }
        internal static Bitmap tbOp3_Mask { get { return CreateToolIcon("Mk", Color.DimGray); } }
        internal static Bitmap tbOp4_Edit { get { return CreateToolIcon("E", Color.DimGray); } }
        internal static Bitmap tbOp6_Guide { get { return CreateToolIcon("G", Color.DimGray); } }
        internal static Bitmap tbOp7_Sub { get { return CreateToolIcon("Sb", Color.DimGray); } }
        internal static Bitmap tbOpC1_Handle { get { return CreateToolIcon("H", Color.Navy); } }
        internal static Bitmap tb20_FrontVertex { get { return CreateToolIcon("FV", Color.DarkGreen); } }
        internal static Bitmap tb12_WeightOnly { get { return CreateToolIcon("Wo", Color.Crimson); } }
        internal static Bitmap tb19_Axis { get { return CreateToolIcon("Ax", Color.Teal); } }
        internal static Bitmap tb15_Edge { get { return CreateToolIcon("Ed", Color.Black); } }
        internal static Bitmap tb14_ShowMode { get { return CreateToolIcon("Sm", Color.DimGray); } }
        internal static Bitmap tb17_FloorShadow { get { return CreateToolIcon("Fs", Color.Gray); } }
        internal static Bitmap tb18_SelfShadow { get { return CreateToolIcon("Ss", Color.Gray); } }
        internal static Bitmap tb16_PerseOff { get { return CreateToolIcon("P", Color.DimGray); } }
        internal static Bitmap tbOp5_Weight { get { return CreateToolIcon("W", Color.Crimson); } }
        internal static Bitmap tbOp8_Transform { get { return CreateToolIcon("T", Color.DimGray); } }
        internal static Bitmap tbOp9_EditExtension { get { return CreateToolIcon("Ex", Color.DimGray); } }
        internal static Bitmap tbOpC2_MultiView { get { return CreateToolIcon("4", Color.DarkSlateGray); } }
        internal static Bitmap tbOpC3_EffectDraw { get { return CreateToolIcon("Fx", Color.DarkSlateGray); } }
        internal static Bitmap tbAnchorVisible { get { return CreateToolIcon("Av", Color.DarkOrange); } }
        internal static Bitmap tbAnchorSelect { get { return CreateToolIcon("As", Color.DarkOrange); } }
        internal static Bitmap tbSetWeight_Visible { get { return CreateToolIcon("Wv", Color.Crimson); } }
        internal static Bitmap tbSetWeight_All { get { return CreateToolIcon("Wa", Color.Crimson); } }
        /// <summary>
        /// These icons are drawn from the same 16x16 bitmaps as the toolbar images.
        /// </summary>
        internal static Icon PmxForm_Icon { get { return Icon.FromHandle(CreateToolIcon("P", Color.Navy).GetHicon()); } }
        internal static Icon PMXView_Icon { get { return Icon.FromHandle(CreateToolIcon("V", Color.Navy).GetHicon()); } }
        internal static Icon PmxSkeletonView_Icon { get { return Icon.FromHandle(CreateToolIcon("T", Color.Navy).GetHicon()); } }
        internal static Icon MorphEditForm_Icon { get { return Icon.FromHandle(CreateToolIcon("Mo", Color.Crimson).GetHicon()); } }

        static Bitmap CreateToolIcon(string label, Color color)
        {
            // Icons are always 16x16 to match the toolbar image size.
            Bitmap bmp = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bmp))
            using (Font font = new Font(FontFamily.GenericSansSerif, label.Length > 1 ? 6.5f : 8.5f, FontStyle.Bold, GraphicsUnit.Point))
            using (Brush brush = new SolidBrush(color))
            using (StringFormat sf = new StringFormat())
            {
                // White fills the background because white is the color treated as transparent.
                g.Clear(Color.White);
                // Without anti-aliasing, edge pixels are either the label color or pure white.
                // Blended edges would leave near-white pixels that are not transparent.
                g.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
                // Both alignments center the label in the 16x16 cell.
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                // The default StringFormat clips, so wide labels are cut at the icon edge rather
                // than drawn outside it.
                g.DrawString(label, font, brush, new RectangleF(0, 0, 16, 16), sf);
            }
            // The Graphics is disposed before returning, so the drawing is complete in the
            // returned bitmap.
            return bmp;
        }
    }
}
