/*
 * Draws either a rectangular frame or a single segment from P0 to P1 in screen space with a SlimDX
 * Line, as one DrawOption of the D3DManager. Setting FrameRectangle rebuilds a closed five-point
 * polyline that Draw reuses every frame, and LineMode switches Draw to the P0 to P1 segment
 * instead. The Line depends on the device, so it is disposed on the manager's ResetUnload event
 * and rebuilt on ResetLoad; between those two events Draw returns early because m_line is null.
 */
using System;
using SlimDX.Direct3D9;
using SlimDX;
using SDXLib;
using System.Drawing;
     
namespace PmxViewForm
{
    class DrawFrame : DrawOption, IDisposable
    {
        private static Color DefaultLineColor = Color.FromArgb(127, 127, 127);

        private Line m_line;

        private Vector2[] m_linePos;

        private Rectangle m_rect = new Rectangle();

        private Color m_lineColor = DefaultLineColor;

        public Rectangle FrameRectangle
        {
            get
            {
                return m_rect;
            }
            set
            {
                m_rect = value;
                CreateFrameLine();
            }
        }

        public Color LineColor
        {
            get { return m_lineColor; }
            set { m_lineColor = value; }
        }

        /// <summary>
        /// In multi-render mode the frame draws only on the target whose MultiRenderTarget plus one
        /// equals this value, so it is one-based: 1 selects target 0.
        /// </summary>
        public int DrawTargetInMulti { get; set; }

        public bool LineMode { get; set; }

        public Point P0 { get; set; }

        public Point P1 { get; set; }

        public DrawFrame(D3DManager manager)
            : base(manager)
        {
            // Antialias is set again in Event_ResetLoad so a recreated Line draws the same way.
            m_line = new Line(manager.Direct3DDevice);
            m_line.Antialias = true;
            LineMode = false;

            m_linePos = new Vector2[5];

            //デバイス喪失時の処理
            manager.ResetUnload += new EventHandler(Event_ResetUnload);
            manager.ResetLoad += new EventHandler(Event_ResetLoad);
        }

        private void Event_ResetUnload(object sender, EventArgs e)
        {
            if (m_line != null)
            {
                m_line.Dispose();
                m_line = null;
            }
        }

        private void Event_ResetLoad(object sender, EventArgs e)
        {
            m_line = new Line(m_manager.Direct3DDevice);
            m_line.Antialias = true;
        }

        private void CreateFrameLine()
        {
            // The fifth point repeats the top-left corner so the strip closes; e.g.
            // Rectangle(10,20,30,40) gives (10,20),(40,20),(40,60),(10,60),(10,20).
            m_linePos[0].X = m_rect.Left;
            m_linePos[0].Y = m_rect.Top;
            m_linePos[1].X = m_rect.Right;
            m_linePos[1].Y = m_rect.Top;
            m_linePos[2].X = m_rect.Right;
            m_linePos[2].Y = m_rect.Bottom;
            m_linePos[3].X = m_rect.Left;
            m_linePos[3].Y = m_rect.Bottom;
            m_linePos[4].X = m_rect.Left;
            m_linePos[4].Y = m_rect.Top;
        }

        public void ClearFrame()
        {
            // Goes through the property rather than the field so the polyline points are rebuilt
            // for the empty rectangle as well.
            this.FrameRectangle = new Rectangle(0, 0, 0, 0);
            P0 = new Point(0, 0);
            P1 = new Point(0, 0);
        }

        protected override void Draw(object sender, D3DManager.RenderEventArgs e)
        {
            if (!Enable) return;
            if (m_line == null || m_linePos == null) return;
            if (m_manager.IsMultiRender)
            {
                if (this.DrawTargetInMulti != m_manager.MultiRenderTarget + 1) return;
            }

            try
            {
                // Rectangle mode skips only when both width and height are at most 1, so a
                // rectangle that is thin in one direction still draws as a line.
                if (this.LineMode)
                {
                    int dx = P0.X - P1.X, dy = P0.Y - P1.Y;
                    // With integer points this squared length is below 1 only when P0 equals P1,
                    // so a zero-length segment is not drawn.
                    if (dx * dx + dy * dy < 1) return;
                }
                else if (m_rect.Width <= 1 && m_rect.Height <= 1) return;

                m_line.Begin();
                if (LineMode)
                {
                    var pos = new[]
                    {
                        new Vector2(P0.X, P0.Y),new Vector2(P1.X, P1.Y)
                    };
                    if (pos != null) m_line.Draw(pos, (Color4)m_lineColor);
                }
                else m_line.Draw(m_linePos, (Color4)m_lineColor);
                m_line.End();
            }
            catch (Exception) { }
        }

        public void Dispose()
        {
            try
            {
                if (m_line != null)
                {
                    m_line.Dispose();
                    m_line = null;
                }
            }
            catch (Exception) { }
        }
    }
}
