using System.Drawing;

namespace PmxLib
{
    /// <summary>
    /// VMDの補間曲線1本分. ベジエの2つの制御点をbyte型の0～127で持つ
    /// </summary>
    class VmdIplData
    {
        public Point P1;
        public Point P2;

        /// <summary>
        /// 初期値は直線(20,20)-(107,107)
        /// </summary>
        public VmdIplData()
        {
            P1 = new Point(20, 20);
            P2 = new Point(107, 107);
        }

        /// <summary>
        /// Point is a struct, so this copy stays independent of ipl afterwards.
        /// </summary>
        public VmdIplData(VmdIplData ipl)
        {
            P1 = ipl.P1;
            P2 = ipl.P2;
        }
    }
}
