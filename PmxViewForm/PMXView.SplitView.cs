using System;
using System.Drawing;
using System.Windows.Forms;

namespace PmxViewForm
{
    internal partial class PMXView
    {
        public partial class SplitViewManager
        {
            // イベントの保持
            private EventHandler m_resizing;
            /// <summary>
            /// Each backing delegate stays null until a handler is added, so it has to be checked
            /// for null before it is invoked.
            /// </summary>
            private EventHandler m_resized;
            private EventHandler m_beginBorderChange;
            private EventHandler m_endBorderChange;
            private EventHandler m_splitShowChanging;
            private EventHandler m_splitShowChanged;

            // 境界ドラッグの状態
            private BorderAreaType m_border = BorderAreaType.None;
            private bool m_stFlag;

            /// <summary>
            /// 親フォーム
            /// </summary>
            public Control ParentForm { get; private set; }
            /// <summary>
            /// 分割するビュー（左上・右上・左下・右下）
            /// </summary>
            public Control[] SplitView { get; private set; }
            /// <summary>
            /// 分割表示中
            /// </summary>
            public bool IsSplit { get; private set; }
            /// <summary>
            /// 親のサイズ変更に追従する
            /// </summary>
            public bool AutoResize { get; set; }
            /// <summary>
            /// 交点エリアの半径(px)
            /// </summary>
            public int CrossSize { get; set; }
            /// <summary>
            /// 交点エリア
            /// </summary>
            public Rectangle CrossArea { get; private set; }
            /// <summary>
            /// 左上ビューの幅・高さの割合
            /// </summary>
            public SizeF SizeRate { get; private set; }
            /// <summary>
            /// 境界のドラッグで分割位置を変えられる
            /// </summary>
            public bool EnableBorderChange { get; set; }

            /// <summary>
            /// ビューを配置する領域（未設定なら親のクライアント領域）
            /// </summary>
            public event GetRectangleDelegate ClientRectangle;

            /// <summary>
            /// 親のサイズ変更でビューを配置し直す前
            /// </summary>
            public event EventHandler Resizing
            {
                // Adding the same handler twice makes it run twice. Each removal takes off only
                // the last matching entry.
                add { m_resizing += value; }
                // Removing a handler that was never added does nothing. Removing the last handler
                // sets the field back to null.
                remove { m_resizing -= value; }
            }
            /// <summary>
            /// 親のサイズ変更でビューを配置し直した後
            /// </summary>
            public event EventHandler Resized
            {
                add { m_resized += value; }
                remove { m_resized -= value; }
            }
            /// <summary>
            /// 境界のドラッグ開始
            /// </summary>
            public event EventHandler BeginBorderChange
            {
                add { m_beginBorderChange += value; }
                remove { m_beginBorderChange -= value; }
            }
            /// <summary>
            /// 境界のドラッグ終了
            /// </summary>
            public event EventHandler EndBorderChange
            {
                add { m_endBorderChange += value; }
                remove { m_endBorderChange -= value; }
            }
        }
    }
}
