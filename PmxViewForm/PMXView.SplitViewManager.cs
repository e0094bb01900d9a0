/*
 * Lays out four child controls as a 2×2 grid inside a parent control and lets the user drag the
 * shared split point with the left mouse button. The split is stored as a width/height ratio
 * (SizeRate) that UpdateViewSize turns into pixel bounds for the four views and a square CrossArea
 * around the split point. Parent resizes, SplitShow, SetSizeRate and ResetSplit all re-run that
 * layout. The mouse handlers on each view classify the pointer against CrossArea, then track a
 * drag through m_stFlag and m_border until MouseUp. Begin and end drag events bracket each drag.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using PEPlugin;
using PEPlugin.View;

namespace PmxViewForm
{
    internal partial class PMXView : Form,
        IPXPmxViewConnector,
        IPEPMDViewConnector,
        IPESizableWindowConnector,
        IPEBaseWindowConnector,
        IPXBodyJointVisibleChange
    {

        /// <summary>
        /// Viewを4つに分けられるクラス。
        /// 左上を基準(1)とし、右、下、右下がそれぞれ2,3,4となる。
        /// </summary>
        public partial class SplitViewManager
        {
            #region メンバー初期化
            //境界のエリア情報(水平、垂直、交点)
            private enum BorderAreaType { None, Cross, Horizontal, Vertical };

            #endregion

            #region イベント
            /// <summary>
            /// 分割表示の状態変更前のイベント
            /// </summary>
            public event EventHandler SplitShowChanging
            {
                // Subscribers are kept in the m_splitShowChanging backing delegate, which the
                // SplitShow setter invokes.
                add { m_splitShowChanging += value; }
                remove { m_splitShowChanging -= value; }
            }

            /// <summary>
            /// 分割表示の状態変更後のイベント
            /// </summary>
            public event EventHandler SplitShowChanged
            {
                add { m_splitShowChanged += value; }
                remove { m_splitShowChanged -= value; }
            }
            #endregion


            #region コンストラクタ
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="parentForm">親フォーム</param>
            /// <param name="view">UIコントロール配列(4つ必須)</param>
            public SplitViewManager(Control parentForm, params Control[] view)
            {
                // Exactly four views are required, because layout and event wiring index slots 0
                // to 3 directly.
                if( view.Length != 4 ){
                    throw new System.Exception("Split数只能对应4个");
                }

                ParentForm = parentForm;

                // The references are copied into this manager's own array, so later changes to the
                // caller's array do not affect the layout.
                SplitView = new Control[4];
                for (int i = 0; i < 4; i++)
                {
                    SplitView[i] = view[i];
                }

                IsSplit = false;
                // IsSplit is still false here, so UpdateViewSize returns early and only the
                // 0.5/0.5 ratio is stored.
                ResetSplit();
                AutoResize = true;
                ParentForm.Resize += (sender, e) =>
                {
                    // When AutoResize is off, a parent resize leaves the views at their old bounds
                    // and raises neither the resizing nor the resized event.
                    if (!AutoResize) return;

                    if (m_resizing != null)
                        m_resizing(this, EventArgs.Empty);

                    UpdateViewSize();

                    if (m_resized != null)
                        m_resized(this, EventArgs.Empty);
                };
 
                //交差点は10ピクセル固定
                CrossSize = 10;

                // This hooks the drag handlers onto all four views, so a border drag can start
                // from any quadrant.
                RegisterResizeEvent();
            }
            #endregion



            /// <summary>
            /// 現在の分割表示の状態
            /// </summary>
            public bool SplitShow
            {
                get { return IsSplit; }
                set
                {
                    // IsSplit is assigned before SplitShowChanging fires, so handlers of that
                    // event already see the new value.
                    IsSplit = value;
                    if (m_splitShowChanging != null)
                        m_splitShowChanging(this, EventArgs.Empty);

                    // 分割表示状態を更新
                    if (value)
                    {   //分割表示のときは分割インスタンスの0番だけは表示状態にしておく
                        // View 0 is undocked so that UpdateViewSize can give it explicit bounds;
                        // Fill docking would otherwise override its Location and Size.
                        SplitView[0].Dock = DockStyle.None;
                        UpdateViewSize();
                    }
                    else
                    {
                        // Leaving split mode hides views 1 to 3 and docks view 0 to fill the
                        // parent, so view 0 becomes the only view.
                        SplitView[1].Visible = false;
                        SplitView[2].Visible = false;
                        SplitView[3].Visible = false;
                        SplitView[0].Dock = DockStyle.Fill;
                    }

                    if (m_splitShowChanged != null)
                        m_splitShowChanged(this, EventArgs.Empty);
                }
            }

            /// <summary>
            /// サイズ分割比率の設定
            /// </summary>
            /// <param name="wr">水平比率</param>
            /// <param name="hr">垂直比率</param>
            public void SetSizeRate(float wr, float hr)
            {
                // Both ratios are clamped to the range 0 to 1. For example, SetSizeRate(1.5f,
                // -0.2f) stores (1, 0), which gives view 0 the full width and zero height.
                wr = wr < 0 ? 0.0f : wr;wr = wr < 0 ? 0.0f : wr;
                wr = wr < 0 ? 0.0f : wr;wr = wr > 1.0f ? 1.0f : wr;

                hr = hr < 0 ? 0.0f : hr;
                hr = hr > 1.0f ? 1.0f : hr;

                SizeRate = new SizeF(wr, hr);

                //サイズ変更を直接適用
                UpdateViewSize();
            }

            /// <summary>
            /// 分割比率に従って各ビューの位置とサイズを更新する
            /// </summary>
            public void UpdateViewSize()
            {
                // Nothing is laid out outside split mode; in that mode view 0 is handled by Fill
                // docking instead.
                if (!IsSplit)
                    return;

                Rectangle client = new Rectangle();
                // When no ClientRectangle callback is set, the parent's client area is the layout
                // region.
                if (ClientRectangle == null)
                    client = this.ParentForm.ClientRectangle;
                else
                    client = ClientRectangle();

                //各ビューのサイズ
                Size[] viewSize = new Size[4];
                // Sizes are truncated to whole pixels, and views 1 to 3 take the remainders. For
                // example, with an 801×600 area and a 0.5 ratio, view 0 is 400×300, view 1 is
                // 401×300, view 2 is 400×300 and view 3 is 401×300.
                viewSize[0] = new Size((int)(client.Width * SizeRate.Width), (int)(client.Height * SizeRate.Height));
                viewSize[1] = new Size(client.Width - viewSize[0].Width, viewSize[0].Height);
                viewSize[2] = new Size(viewSize[0].Width, client.Height - viewSize[0].Height);
                viewSize[3] = new Size(viewSize[1].Width, viewSize[2].Height);

                //各ビューの位置
                Point[] viewPos = new Point[4];
                // View 1 starts right of view 0, view 2 below it, and view 3 at the split point,
                // which is (400,300) in the example above.
                viewPos[0] = new Point(client.Left, client.Top);
                viewPos[1] = new Point(client.Left + viewSize[0].Width, viewPos[0].Y);
                viewPos[2] = new Point(viewPos[0].X, client.Top + viewSize[0].Height);
                viewPos[3] = new Point(viewPos[1].X, viewPos[2].Y);

                // All views are hidden, moved and resized, and only then shown again, so no view
                // becomes visible before its final bounds are set.
                for (int i = 0; i < 4; i++)
                    SplitView[i].Visible = false;

                for (int i = 0; i < 4; i++)
                {
                    SplitView[i].Location = viewPos[i];
                    SplitView[i].Size = viewSize[i];
                }

                for (int i = 0; i < 4; i++)
                    SplitView[i].Visible = true;

                //交点エリアを更新
                int size = CrossSize;
                // CrossArea is a square of twice CrossSize centred on the split point. With the
                // split at (400,300) and CrossSize 10, it spans (390,290) to (410,310).
                CrossArea = new Rectangle(viewPos[3].X - size, viewPos[3].Y - size, size * 2, size * 2);
            }

            /// <summary>
            /// 交点を設定する。負荷がかかる可能性があるのでキー操作やドラッグ系の
            /// 操作で呼ばないほうがいい可能性が(たぶんある)
            /// あくまで厳格に交点をコントロールしたいときのみ利用すること。
            /// </summary>
            /// <param name="p"></param>
            public void SetCrossPoint(Point p)
            {

                Rectangle client = new Rectangle();
                if (ClientRectangle == null)
                    client = this.ParentForm.ClientRectangle;
                else
                    client = ClientRectangle();
                //平易化する為ローカル変数化
                Size minSize = SplitView[0].MinimumSize;
                // Points outside the layout region are ignored, and the current ratio stays
                // unchanged.
                if (!client.Contains(p))
                    return;

                //最小サイズを超えているか
                int tempx = Math.Max(p.X - client.Left, minSize.Width);
                // The point is turned into an offset from the region's corner and clamped so that
                // neither side gets smaller than view 0's MinimumSize.
                int tempy = Math.Max(p.Y - client.Top, minSize.Height);

                //最大サイズを超えていないか
                Size tempSize = client.Size - minSize;
                tempx = Math.Min(tempx, tempSize.Width);
                tempy = Math.Min(tempy, tempSize.Height);

                // Only SizeRate is set here, so callers must run UpdateViewSize afterwards. For
                // example, with an 800×600 region at the origin, a 50×50 minimum and p=(20,500): x
                // is raised to 50, y stays 500, and the ratio becomes (0.0625, 0.8333).
                SizeRate = new SizeF((float)tempx / client.Width, (float)tempy / client.Height);
            }

            /// <summary>
            /// 交点(比率)をリセットする
            /// </summary>
            public void ResetSplit()
            {
                SizeRate = new SizeF(0.5f, 0.5f);
                UpdateViewSize();
            }

            #region マウスイベント
            /// <summary>
            /// 各画面に対してマウスイベントを登録する
            /// </summary>
            private void RegisterResizeEvent()
            {
                for (int i = 0; i < 4; i++)
                {
                    SplitView[i].MouseDown += new MouseEventHandler(Event_MouseDown);
                    SplitView[i].MouseMove += new MouseEventHandler(Event_MouseMove);
                    SplitView[i].MouseUp += new MouseEventHandler(Event_MouseUp);
                }
            }

            /// <summary>
            /// 指定されたポイントから、どの範囲にいるかを検出する
            /// </summary>
            /// <returns></returns>
            private BorderAreaType GetBorderArea(Point p)
            {
                // CrossArea is tested first. Otherwise a point within CrossArea's horizontal span
                // (the vertical divider) gives Vertical, and a point within its vertical span
                // gives Horizontal.
                BorderAreaType result = BorderAreaType.None;

                if (CrossArea.Contains(p)) //交点エリア
                    result = BorderAreaType.Cross;

                else if (CrossArea.Left <= p.X && p.X <= CrossArea.Right) //水平エリア
                    result = BorderAreaType.Vertical;

                else if (CrossArea.Top <= p.Y && p.Y <= CrossArea.Bottom) //垂直エリア
                    result = BorderAreaType.Horizontal;

                return result;
            }


            //ビューエリア上でのマウスイベント登録
            private void Event_MouseDown(object sender, MouseEventArgs e)
            {
                if (!IsSplit || !EnableBorderChange)
                    return;

                if (e.Button != MouseButtons.Left)
                    return;

                // Coordinates arrive relative to the sending view, so they are mapped through
                // screen space into parent client coordinates before being compared with
                // CrossArea.
                var p = (sender as Control).PointToScreen(e.Location);
                Point formP = ParentForm.PointToClient(p);

                // A drag starts only if none is in progress and the press lands on a border zone;
                // m_border then stays fixed as the drag kind until MouseUp.
                if (!m_stFlag)
                {
                    m_border = GetBorderArea(formP);

                    if (m_border != BorderAreaType.None)
                    {
                        m_stFlag = true;
                        if (m_beginBorderChange != null)
                            m_beginBorderChange(this, EventArgs.Empty);
                    }

                }

            }

            //ビューエリア上でのマウスイベント登録
            private void Event_MouseMove(object sender, MouseEventArgs e)
            {
                if (!IsSplit || !EnableBorderChange)
                    return;

                Point p = (sender as Control).PointToScreen(e.Location);
                Point formP = ParentForm.PointToClient(p);
                if (m_stFlag && m_border != BorderAreaType.None)
                {

                    if (e.Button != MouseButtons.Left)
                        return;

                    // The old ratio is kept so that a one-axis drag can restore the axis it must
                    // not change.
                    var beforeRate = SizeRate;

                    // The pointer is offset 5 pixels on each axis before it becomes the new split
                    // point.
                    Point tP = new Point(formP.X + 5, formP.Y + 5);

                    SetCrossPoint(tP);
                    // A Vertical drag keeps the old height ratio and a Horizontal drag keeps the
                    // old width ratio; a Cross drag keeps both new values.
                    switch (m_border)
                    {
                        case SplitViewManager.BorderAreaType.Vertical:
                            SizeRate = new SizeF(SizeRate.Width, beforeRate.Height);
                            break;
                        case SplitViewManager.BorderAreaType.Horizontal:
                            SizeRate = new SizeF(beforeRate.Width, SizeRate.Height);
                            break;

                    }
                    UpdateViewSize();

                    return;
                }

                // When no drag is active, the move only updates the cursor to show which border
                // zone the pointer is over.
                m_border = GetBorderArea(formP);
                switch (m_border)
                {
                    case SplitViewManager.BorderAreaType.Cross:
                        Cursor.Current = Cursors.SizeAll;
                        break;
                    case SplitViewManager.BorderAreaType.Vertical:
                        Cursor.Current = Cursors.VSplit;
                        break;
                    case SplitViewManager.BorderAreaType.Horizontal:
                        Cursor.Current = Cursors.HSplit;
                        break;

                    default:
                        Cursor.Current = Cursors.Default;
                        break;
                }
            }

            //ビューエリア上でのマウスイベント登録
            private void Event_MouseUp(object sender, MouseEventArgs e)
            {

                if (!IsSplit || !EnableBorderChange)
                    return;

                // Releases that did not start a drag are ignored, so the end event fires only
                // after a begin event.
                if (!m_stFlag)
                    return;


                Point p = (sender as Control).PointToScreen(e.Location);
                Point formP = ParentForm.PointToClient(p);

                // Clearing the flag ends the drag; the next MouseMove goes back to classifying
                // zones and setting the cursor.
                m_stFlag = false;


                if (m_endBorderChange != null)
                    m_endBorderChange(this, EventArgs.Empty);
            }
            #endregion


            #region デリゲート

            /// <summary>
            /// Parameterless callback that returns a Rectangle; its shape matches how
            /// ClientRectangle is invoked to supply the layout region.
            /// </summary>
            public delegate Rectangle GetRectangleDelegate();
            #endregion

        }
    }
}
