/*
 * Wraps a Direct3D9 font and an optional sprite to draw strings at a stored or given position and
 * colour. The font is rebuilt through CreateFont whenever family or size changes, disposing the
 * previous one, and name and size are read back from the created System.Drawing font. Drawing is
 * skipped while disabled or before a device and font exist, and Dispose releases font and sprite.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

namespace SDXLib
{
    internal class Text : IDisposable
    {
        private Device m_d3d;

        /// <summary>
        /// Replaced by each CreateFont call; the previous font is disposed first.
        /// </summary>
        public SlimDX.Direct3D9.Font Font;
        /// <summary>
        /// Passed unchanged to every DrawString call; it starts null and is disposed with this
        /// object.
        /// </summary>
        public Sprite Sprite;

        public int X;
        public int Y;
        public Color Color = Color.Black;

        private string m_fontName; public string FontName
        {
            get{ return m_fontName; }
            // Rebuilds the font with the new family at the current size; m_fontName is then taken
            // from the created font, so it may read back a substituted family.
            set
            {
                CreateFont(m_d3d, value, m_size);
            }
        }
        private int m_size; public int Size
        {
            get{ return m_size;}
            // Rebuilds at the new size with the current family, so Size = 16 gives a 16-point font
            // of the same family.
            set
            {
                CreateFont(m_d3d, m_fontName, value);
            }
        }
        public string DefaultFont
        {
            get { return "ＭＳ 哥特体字"; }
        }
        public int DefaultSize
        {
            get { return 12; }
        }

        public bool Enable = true;

        
        public Text(Device d3d)
        {
            CreateFont(d3d, this.DefaultFont, this.DefaultSize);
        }
        public Text(Device d3d, string fontName, int fontSize)
        {
            CreateFont(d3d, fontName, fontSize);
        }
        public Text(Device d3d, System.Drawing.Font f)
        {
            CreateFont(d3d, f);
        }
        public void CreateFont(Device d3d, System.Drawing.Font f)
        {
            if (Font != null)
            {
                Font.Dispose();
                Font = null;
            }
            Font = new SlimDX.Direct3D9.Font(d3d, f);
            m_d3d = d3d;
            // The size stored here is the font's size in points, rounded to a whole number, so
            // reading Size and writing it back keeps the same font size.
            m_size = (int)Math.Round(f.SizeInPoints);
            m_fontName = f.FontFamily.Name;
        }
        public void CreateFont(Device d3d, string fontName, int fontSize)
        {
            System.Drawing.Font f = new System.Drawing.Font(fontName, fontSize);
            CreateFont(d3d, f);
        }

        public void DrawText(String text)
        {
            DrawText(text, X, Y, Color);
        }
        public void DrawText(String text, int x, int y)
        {
            DrawText(text, x, y, Color);
        }
        public void DrawText(String text, int x, int y, System.Drawing.Color color)
        {
            // Each guard silently skips drawing: disabled, no device yet, or no font.
            if (!Enable)
            {
                return;
            }
            if (m_d3d == null)
            {
                return;
            }
            if (Font == null)
            {
                return;
            }
            Font.DrawString(Sprite, text, x, y, (Color4)color);
        }
        public void DrawText(String text, Rectangle rect, DrawTextFormat format, System.Drawing.Color color)
        {
            if (!Enable)
            {
                return;
            }
            if (m_d3d == null)
            {
                return;
            }
            if (Font == null)
            {
                return;
            }
            Font.DrawString(Sprite, text, rect, format, (Color4)color);
        }

        /// <summary>
        /// The device is not disposed; this class only receives it from the caller.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (Font != null)
                {
                    Font.Dispose();
                    Font = null;
                }
                if (Sprite != null)
                {
                    Sprite.Dispose();
                    Sprite = null;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
