using System;
using System.Drawing;
using System.Windows.Forms;

namespace PmxEditor
{
    /// <summary>
    /// マウスドラッグの管理
    /// Turns the mouse down/move/up of a control into drag events that carry the start point and
    /// the distance dragged (in total and since the last event). With FixPosition the cursor is
    /// put back to the start point after every move, so a drag can go on past the screen edge.
    /// </summary>
    class DragEventManager
    {
        /// <summary>
        /// ドラッグイベントの情報
        /// </summary>
        public class DragEventArgs : EventArgs
        {
            /// <summary>
            /// 元のマウスイベント
            /// </summary>
            public MouseEventArgs EventArgs { get; private set; }
            /// <summary>
            /// ドラッグ開始位置（クライアント座標）
            /// </summary>
            public Point Start { get; private set; }
            /// <summary>
            /// 開始位置からの移動量
            /// </summary>
            public Point Gap { get; private set; }
            /// <summary>
            /// 前回イベントからの移動量
            /// </summary>
            public Point GapOnce { get; private set; }

            public DragEventArgs(MouseEventArgs e, Point start, Point gap, Point gapOnce)
            {
                EventArgs = e;
                Start = start;
                Gap = gap;
                GapOnce = gapOnce;
            }
        }

        /// <summary>
        /// 移動量を実数で持つドラッグイベントの情報
        /// </summary>
        public class DragEventArgsF : DragEventArgs
        {
            /// <summary>
            /// 開始位置からの移動量
            /// </summary>
            public PointF GapF { get; private set; }
            /// <summary>
            /// 前回イベントからの移動量
            /// </summary>
            public PointF GapOnceF { get; private set; }

            /// <summary>
            /// イベント時にShiftが押されていた（精密操作用）
            /// </summary>
            public bool Shift { get; private set; }

            public DragEventArgsF(MouseEventArgs e, Point start, Point gap, Point gapOnce)
                : base(e, start, gap, gapOnce)
            {
                GapF = new PointF(gap.X, gap.Y);
                GapOnceF = new PointF(gapOnce.X, gapOnce.Y);
                Shift = (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
            }
        }

        /// <summary>
        /// クライアント座標からスクリーン座標を求める
        /// </summary>
        public delegate Point CalcCursorPositionHandler(Point p);

        /// <summary>
        /// カーソル固定時の座標変換（未設定時はParent.PointToScreen）
        /// </summary>
        public event CalcCursorPositionHandler CalcCursorPosition;

        public event EventHandler<DragEventArgs> Event_Down;
        public event EventHandler<DragEventArgs> Event_Drag;
        public event EventHandler<DragEventArgs> Event_Up;

        /// <summary>
        /// 対象のコントロール
        /// </summary>
        public Control Parent { get; private set; }
        /// <summary>
        /// ドラッグ中はカーソルを開始位置に固定する
        /// </summary>
        public bool FixPosition { get; set; }
        /// <summary>
        /// ドラッグ中はカーソルを隠す
        /// </summary>
        public bool HideCursor { get; set; }
        /// <summary>
        /// ドラッグ中
        /// </summary>
        public bool IsDrag { get; private set; }

        private Point m_start;
        private Point m_pre;
        private Point m_gap;
        private bool m_hidden;

        public DragEventManager(Control parent)
            : this(parent, true)
        {
        }

        /// <param name="parent">対象のコントロール</param>
        /// <param name="attach">trueならコントロールのマウスイベントを直接受け取る（falseなら呼び出し側がOnMouseXXXを呼ぶ）</param>
        public DragEventManager(Control parent, bool attach)
        {
            Parent = parent;
            FixPosition = true;
            HideCursor = true;
            if (attach && parent != null)
            {
                parent.MouseDown += OnMouseDown;
                parent.MouseMove += OnMouseMove;
                parent.MouseUp += OnMouseUp;
            }
        }

        public void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (IsDrag) return;
            IsDrag = true;
            m_start = e.Location;
            m_pre = e.Location;
            m_gap = Point.Empty;
            if (HideCursor && !m_hidden)
            {
                Cursor.Hide();
                m_hidden = true;
            }
            if (Event_Down != null)
                Event_Down(this, new DragEventArgsF(e, m_start, Point.Empty, Point.Empty));
        }

        public void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (!IsDrag) return;
            Point once = new Point(e.X - m_pre.X, e.Y - m_pre.Y);
            if (once.X == 0 && once.Y == 0) return;
            m_gap = new Point(m_gap.X + once.X, m_gap.Y + once.Y);
            if (FixPosition)
            {
                // 開始位置に戻す（戻した分のMoveは移動量0で読み飛ばされる）
                Cursor.Position = ToScreen(m_start);
                m_pre = m_start;
            }
            else
            {
                m_pre = e.Location;
            }
            if (Event_Drag != null)
                Event_Drag(this, new DragEventArgsF(e, m_start, m_gap, once));
        }

        public void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (!IsDrag) return;
            IsDrag = false;
            if (m_hidden)
            {
                Cursor.Show();
                m_hidden = false;
            }
            if (Event_Up != null)
                Event_Up(this, new DragEventArgsF(e, m_start, m_gap, Point.Empty));
        }

        private Point ToScreen(Point p)
        {
            if (CalcCursorPosition != null) return CalcCursorPosition(p);
            return Parent.PointToScreen(p);
        }
    }
}
