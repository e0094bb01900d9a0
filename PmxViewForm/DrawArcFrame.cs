/*
 * Draws a grey circular outline with a small cross at its centre as a screen-space sprite centred
 * on Position, with radius Size. Setting Size or LineColor renders the circle into a GDI+ bitmap
 * and turns it into a Direct3D texture. Draw puts that texture on screen each frame. On device
 * reset the texture and sprite are released; the sprite is rebuilt when the device is restored,
 * and the texture is rebuilt lazily at the next Draw.
 */
using System;
using SlimDX;
using SlimDX.Direct3D9;
using SDXLib;
using System.Drawing;

namespace PmxViewForm
{
    /// <summary>円形の枠線を描画するオプション</summary>
    class DrawArcFrame : DrawOption, IDisposable
    {
        /// <summary>中心位置</summary>
        Point m_pos;
        /// <summary>半径</summary>
        int m_size;

        static Color DefaultLineColor = System.Drawing.Color.FromArgb(127, 127, 127);
        Color m_lineColor = DefaultLineColor;

        public Point Position { get { return m_pos; } set { m_pos = value; } }
        /// <summary>
        /// Changing the size or the colour rebuilds the texture at once. Position needs no rebuild
        /// because it is only read when drawing.
        /// </summary>
        public int Size { get { return m_size; } set { m_size = value; CreateFrameLine(); } }
        public Color LineColor { get { return m_lineColor; } set { m_lineColor = value; CreateFrameLine(); } }

        /// <summary>FrameBufferが複数あるときに表示するかどうかを決定する数値</summary>
        public int DrawTargetInMulti { get; set; }

        /// <summary>表示するテクスチャ</summary>
        Texture m_tex;
        /// <summary>表示するスプライト</summary>
        Sprite m_sprite;
        /// <summary>円のBitmap対するプライベートメンバ</summary>
        Rectangle m_bmpRect;

        /// <summary>コンストラクタ</summary>
        /// <param name="manager"></param>
        public DrawArcFrame(D3DManager manager) : base(manager)
        {
            m_sprite = new Sprite(m_manager.Direct3DDevice);
            manager.ResetUnload += new EventHandler(Event_ResetUnload);
            manager.ResetLoad += new EventHandler(Event_ResetLoad);
        }

        /// <summary>デバイスの開放前処理</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_ResetUnload(object sender, EventArgs e)
        {
            if (m_tex != null)
            {
                m_tex.Dispose();
                m_tex = null;
            }
            if (m_sprite != null)
            {
                m_sprite.Dispose();
                m_sprite = null;
            }
        }

        /// <summary>デバイスの復元時処理</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_ResetLoad(object sender, EventArgs e)
        {
            m_sprite = new Sprite(m_manager.Direct3DDevice);
        }

        /// <summary>設定をもとにテクスチャを作り直す</summary>
        private void CreateFrameLine()
        {
            // The bitmap is the circle's diameter square. For example, Size 10 gives a 20x20
            // bitmap. A size of zero or less leaves the current texture as it is.
            int width = m_size * 2;
            if (width <= 0) { return; }

            var size = new Size(width, width);
            var bmp = new Bitmap(size.Width, size.Height);

            using (Graphics g = Graphics.FromImage(bmp))
            {
                // The rectangle is one pixel smaller than the bitmap so the circle's right and
                // bottom edges land inside the 20x20 bitmap (0..19).
                var rect = new Rectangle(0, 0, size.Width - 1, size.Height - 1);
                var pen = new Pen(m_lineColor);
                g.DrawArc(pen, rect, 0, 360);
                const int cornerSpace = 2;
                // The centre cross spans two pixels on each side of the centre. With Size 10, the
                // lines run from 8 to 12 through point (10,10).
                int x1 = m_size - cornerSpace;
                int x2 = m_size + cornerSpace;
                g.DrawLine(pen, new Point(x1, m_size), new Point(x2, m_size));
                g.DrawLine(pen, new Point(m_size, x1), new Point(m_size, x2));
            }
            if (m_tex != null)
            {
                m_tex.Dispose();
                m_tex = null;
            }
            m_tex = TextureManager.CreateFromBitmap(m_manager.Direct3DDevice, bmp);
            m_bmpRect = new Rectangle(0, 0, size.Width, size.Height);
        }

        /// <summary>描画する</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void Draw(object sender, D3DManager.RenderEventArgs e)
        {
            if (!Enable) { return; }
            // In multi-target rendering, DrawTargetInMulti is compared with MultiRenderTarget plus
            // one. A value of 1 draws only when MultiRenderTarget is 0.
            if (m_manager.IsMultiRender && this.DrawTargetInMulti != m_manager.MultiRenderTarget + 1)
            { return; }

            if (m_tex == null)
            {
                // Rebuilds the texture after a device reset has released it.
                this.CreateFrameLine();
            }
            try
            {
                
                m_sprite.Begin(SpriteFlags.None);
                Point pos = m_pos;
                // The sprite is drawn from its top-left corner, so it is shifted by the radius to
                // put m_pos at the circle's centre.
                pos.X -= m_size;
                pos.Y -= m_size;
                // White modulation leaves the texture's own colours unchanged. Any exception from
                // the sprite calls, such as a missing texture when Size is not positive, is caught
                // and discarded.
                m_sprite.Draw(m_tex, m_bmpRect, new Vector3(0, 0, 0), new Vector3(pos.X, pos.Y, 0), new SlimDX.Color4(System.Drawing.Color.White));
                m_sprite.End();
            }
            catch (Exception)
            { }
        }


        public void Dispose()
        {
            try
            {
                if (m_tex != null)
                {
                    m_tex.Dispose();
                    m_tex = null;
                }
                if (m_sprite != null)
                {
                    m_sprite.Dispose();
                    m_sprite = null;
                }
            }
            catch (Exception)
            { }
        }
    }
}
