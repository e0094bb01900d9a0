using System.Windows.Forms;

namespace PmxEditor
{
    /// <summary>
    /// スライダ配置用のスクロールパネル（ちらつき防止のダブルバッファ）
    /// </summary>
    class SlidePanel : Panel
    {
        public SlidePanel()
        {
            this.DoubleBuffered = true;
            // Scroll bars appear once child controls extend past the panel's bounds.
            this.AutoScroll = true;
        }
    }
}
