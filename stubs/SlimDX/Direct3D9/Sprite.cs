// Stands in for SlimDX.Direct3D9.Sprite, Font and Line (SlimDX, the managed DirectX wrapper, can't be had
// here): they take their calls and draw nothing.
using System;
using System.Drawing;

namespace SlimDX.Direct3D9
{
    public class Sprite : Resource
    {
        public Sprite(Device device)
            : base(device)
        {
        }

        public Result Begin(SpriteFlags flags)
        {
            return new Result(0);
        }

        public Result Draw(Texture texture, Rectangle sourceRectangle, Vector3 center, Vector3 position, Color4 color)
        {
            return new Result(0);
        }

        public Result End()
        {
            return new Result(0);
        }
    }

    public class Font : Resource
    {
        private readonly System.Drawing.Font m_font;

        public Font(Device device, System.Drawing.Font font)
            : base(device)
        {
            m_font = (System.Drawing.Font)font.Clone();
        }

        // Returns the height of the text, as Direct3D does; nothing is drawn.
        public int DrawString(Sprite sprite, string text, int x, int y, Color4 color)
        {
            return MeasureHeight(text);
        }

        /// <summary>
        /// The rectangle and format are ignored here, so word wrapping never adds lines to the
        /// height, unlike Direct3D, which wraps.
        /// </summary>
        public int DrawString(Sprite sprite, string text, Rectangle rect, DrawTextFormat format, Color4 color)
        {
            return MeasureHeight(text);
        }

        private int MeasureHeight(string text)
        {
            int lines = string.IsNullOrEmpty(text) ? 0 : text.Split('\n').Length;
            return m_font.Height * lines;
        }

        public override void Dispose()
        {
            m_font.Dispose();
            base.Dispose();
        }
    }

    public class Line : Resource
    {
        public Line(Device device)
            : base(device)
        {
        }

        public bool Antialias { get; set; }

        public Result Begin()
        {
            return new Result(0);
        }

        public Result Draw(Vector2[] vertexList, Color4 color)
        {
            return new Result(0);
        }

        public Result End()
        {
            return new Result(0);
        }
    }
}
