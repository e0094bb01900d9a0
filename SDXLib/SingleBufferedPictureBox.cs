using System.Windows.Forms;

namespace SDXLib
{
    /// <summary>
    /// Direct3D が直接描き込む描画先。GDI+ のダブルバッファと背景消去を止めて、ちらつきを抑える
    /// </summary>
    internal class SingleBufferedPictureBox : PictureBox
    {
        public SingleBufferedPictureBox()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.DoubleBuffer, false);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.Opaque | ControlStyles.UserPaint, true);
        }

        /// <summary>
        /// Left empty so no background fill runs before Direct3D draws, which would show as a flash
        /// between frames.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }
    }
}
