// Stands in for SlimDX.Direct3D9's buffers, surfaces, textures and vertex declarations (SlimDX, the managed
// DirectX wrapper, can't be had here): each keeps its bytes in a real array, so what is written through
// Lock/LockRectangle is there to read back; nothing is drawn from them.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace SlimDX.Direct3D9
{
    public abstract class Resource : IDisposable
    {
        protected Resource(Device device)
        {
            Device = device;
        }

        public Device Device { get; private set; }

        public virtual void Dispose()
        {
        }

        // A stream over data[offset, offset + size); a size of 0 means up to the end, as Direct3D's Lock.
        internal static DataStream LockBytes(byte[] data, int offset, int size, LockFlags flags)
        {
            if (size == 0)
            {
                size = data.Length - offset;
            }
            return new DataStream(data, offset, size, true, (flags & LockFlags.ReadOnly) == 0);
        }
    }

    public struct VertexBufferDescription
    {
        public VertexFormat FVF;
    }

    public class VertexBuffer : Resource
    {
        private readonly byte[] m_data;

        public VertexBuffer(Device device, int sizeInBytes, Usage usage, VertexFormat format, Pool pool)
            : base(device)
        {
            m_data = new byte[sizeInBytes];
            Description = new VertexBufferDescription { FVF = format };
        }

        public VertexBufferDescription Description { get; private set; }

        internal byte[] Data
        {
            get { return m_data; }
        }

        public DataStream Lock(int offset, int size, LockFlags flags)
        {
            return LockBytes(m_data, offset, size, flags);
        }

        public Result Unlock()
        {
            return new Result(0);
        }
    }

    public class IndexBuffer : Resource
    {
        private readonly byte[] m_data;

        public IndexBuffer(Device device, int sizeInBytes, Usage usage, Pool pool, bool sixteenBit)
            : base(device)
        {
            m_data = new byte[sizeInBytes];
        }

        internal byte[] Data
        {
            get { return m_data; }
        }

        public DataStream Lock(int offset, int size, LockFlags flags)
        {
            return LockBytes(m_data, offset, size, flags);
        }

        public Result Unlock()
        {
            return new Result(0);
        }
    }

    public struct SurfaceDescription
    {
        public Format Format;
        public int Width;
        public int Height;
    }

    public class Surface : Resource
    {
        private byte[] m_data;

        internal Surface(Device device, int width, int height, Format format)
            : base(device)
        {
            Description = new SurfaceDescription { Format = format, Width = width, Height = height };
        }

        public SurfaceDescription Description { get; private set; }

        internal static int BytesPerPixel(Format format)
        {
            switch (format)
            {
                case Format.A32B32G32R32F:
                    return 16;
                default:
                    return 4;
            }
        }

        internal int Pitch
        {
            get { return Description.Width * BytesPerPixel(Description.Format); }
        }

        // The pixels are made on first use: render targets and depth buffers are seldom read.
        internal byte[] Data
        {
            get
            {
                if (m_data == null)
                {
                    m_data = new byte[Pitch * Description.Height];
                }
                return m_data;
            }
        }

        internal void CopyFrom(Surface source)
        {
            byte[] src = source.Data;
            byte[] dst = Data;
            Buffer.BlockCopy(src, 0, dst, 0, Math.Min(src.Length, dst.Length));
        }

        public static Surface CreateDepthStencil(Device device, int width, int height, Format format, MultisampleType multisampleType, int multisampleQuality, bool discard)
        {
            return new Surface(device, width, height, format);
        }

        internal DataRectangle LockRectangle(LockFlags flags)
        {
            return new DataRectangle(Pitch, Resource.LockBytes(Data, 0, 0, flags));
        }

        // The stream starts at the rectangle's top left pixel and runs, pitch by pitch, to the end.
        internal DataRectangle LockRectangle(Rectangle rect, LockFlags flags)
        {
            int offset = rect.Y * Pitch + rect.X * BytesPerPixel(Description.Format);
            return new DataRectangle(Pitch, Resource.LockBytes(Data, offset, 0, flags));
        }

        // 32-bit pixels as a GDI+ bitmap (other formats give an empty bitmap of the same size).
        internal Bitmap ToBitmap()
        {
            int w = Description.Width;
            int h = Description.Height;
            Bitmap bmp = new Bitmap(w, h, PixelFormat.Format32bppArgb);
            if (BytesPerPixel(Description.Format) == 4 && Description.Format != Format.R32F)
            {
                BitmapData bd = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                byte[] data = Data;
                if (Description.Format == Format.X8R8G8B8)
                {
                    data = (byte[])data.Clone();
                    for (int i = 3; i < data.Length; i += 4)
                    {
                        data[i] = 255;
                    }
                }
                for (int y = 0; y < h; y++)
                {
                    Marshal.Copy(data, y * Pitch, IntPtr.Add(bd.Scan0, y * bd.Stride), w * 4);
                }
                bmp.UnlockBits(bd);
            }
            return bmp;
        }

        // Copies a bitmap's pixels in as A8R8G8B8 (the surface is that size).
        internal void FromBitmap(Bitmap bmp)
        {
            int w = Description.Width;
            int h = Description.Height;
            BitmapData bd = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            byte[] data = Data;
            for (int y = 0; y < h; y++)
            {
                Marshal.Copy(IntPtr.Add(bd.Scan0, y * bd.Stride), data, y * Pitch, w * 4);
            }
            bmp.UnlockBits(bd);
        }

        internal static DataStream Encode(Bitmap bmp, ImageFileFormat format)
        {
            ImageFormat imageFormat;
            switch (format)
            {
                case ImageFileFormat.Png:
                    imageFormat = ImageFormat.Png;
                    break;
                default:
                    imageFormat = ImageFormat.Bmp;
                    break;
            }
            using (MemoryStream ms = new MemoryStream())
            {
                bmp.Save(ms, imageFormat);
                byte[] bytes = ms.ToArray();
                return new DataStream(bytes, 0, bytes.Length, true, false);
            }
        }

        public static DataStream ToStream(Surface surface, ImageFileFormat format)
        {
            using (Bitmap bmp = surface.ToBitmap())
            {
                return Encode(bmp, format);
            }
        }
    }

    public abstract class BaseTexture : Resource
    {
        protected BaseTexture(Device device)
            : base(device)
        {
        }

        internal abstract Surface TopSurface { get; }

        public static DataStream ToStream(BaseTexture texture, ImageFileFormat format)
        {
            return Surface.ToStream(texture.TopSurface, format);
        }
    }

    public class Texture : BaseTexture
    {
        private readonly Surface[] m_levels;

        // levelCount 0 makes the whole chain down to 1 x 1.
        public Texture(Device device, int width, int height, int levelCount, Usage usage, Format format, Pool pool)
            : base(device)
        {
            if (levelCount <= 0)
            {
                levelCount = 1;
                for (int s = Math.Max(width, height); s > 1; s >>= 1)
                {
                    levelCount++;
                }
            }
            m_levels = new Surface[levelCount];
            for (int i = 0; i < levelCount; i++)
            {
                m_levels[i] = new Surface(device, Math.Max(width >> i, 1), Math.Max(height >> i, 1), format);
            }
        }

        internal override Surface TopSurface
        {
            get { return m_levels[0]; }
        }

        public Surface GetSurfaceLevel(int level)
        {
            return m_levels[level];
        }

        public DataRectangle LockRectangle(int level, LockFlags flags)
        {
            return m_levels[level].LockRectangle(flags);
        }

        public DataRectangle LockRectangle(int level, Rectangle rect, LockFlags flags)
        {
            return m_levels[level].LockRectangle(rect, flags);
        }

        public Result UnlockRectangle(int level)
        {
            return new Result(0);
        }

        public static Texture FromFile(Device device, string fileName)
        {
            return FromFile(device, fileName, 0, 0, 0, Usage.None, Format.Unknown, Pool.Managed, Filter.Default, Filter.Default, 0);
        }

        // The image is read with GDI+ into an A8R8G8B8 texture; a width or height of 0 (or less) takes the
        // image's own. Files GDI+ can't read (TGA, DDS) give a texture of the size their header tells.
        public static Texture FromFile(Device device, string fileName, int width, int height, int levelCount, Usage usage, Format format, Pool pool, Filter filter, Filter mipFilter, int colorKey)
        {
            if (!File.Exists(fileName))
            {
                throw new Direct3D9Exception("D3DXERR_INVALIDDATA: " + fileName);
            }
            return FromMemory(device, File.ReadAllBytes(fileName), width, height, levelCount, usage, format, pool, filter, mipFilter, colorKey);
        }

        public static Texture FromMemory(Device device, byte[] memory, int width, int height, int levelCount, Usage usage, Format format, Pool pool, Filter filter, Filter mipFilter, int colorKey)
        {
            Bitmap image = null;
            try
            {
                using (MemoryStream ms = new MemoryStream(memory))
                using (Image img = Image.FromStream(ms))
                {
                    int w = width > 0 ? width : img.Width;
                    int h = height > 0 ? height : img.Height;
                    image = new Bitmap(img, w, h);
                }
            }
            catch (ArgumentException)
            {
                image = null;
            }
            catch (OutOfMemoryException)
            {
                // GDI+'s answer to an image format it does not know.
                image = null;
            }
            try
            {
                Size size = image != null ? image.Size : HeaderSize(memory);
                if (size.IsEmpty)
                {
                    throw new Direct3D9Exception("D3DXERR_INVALIDDATA");
                }
                int w = width > 0 ? width : size.Width;
                int h = height > 0 ? height : size.Height;
                Texture tex = new Texture(device, w, h, levelCount, usage, Format.A8R8G8B8, pool);
                if (image != null)
                {
                    tex.m_levels[0].FromBitmap(image);
                }
                return tex;
            }
            finally
            {
                if (image != null)
                {
                    image.Dispose();
                }
            }
        }

        // Width and height from a TGA or DDS header.
        private static Size HeaderSize(byte[] memory)
        {
            if (memory.Length >= 20 && memory[0] == 'D' && memory[1] == 'D' && memory[2] == 'S' && memory[3] == ' ')
            {
                return new Size(BitConverter.ToInt32(memory, 16), BitConverter.ToInt32(memory, 12));
            }
            if (memory.Length >= 18 && (memory[2] == 2 || memory[2] == 3 || memory[2] == 10 || memory[2] == 11))
            {
                return new Size(BitConverter.ToUInt16(memory, 12), BitConverter.ToUInt16(memory, 14));
            }
            return Size.Empty;
        }
    }

    public struct VertexElement
    {
        public static readonly VertexElement VertexDeclarationEnd = new VertexElement(255, 0, DeclarationType.Unused, DeclarationMethod.Default, DeclarationUsage.Position, 0);

        public short Stream;
        public short Offset;
        public DeclarationType Type;
        public DeclarationMethod Method;
        public DeclarationUsage Usage;
        public byte UsageIndex;

        public VertexElement(short stream, short offset, DeclarationType declarationType, DeclarationMethod declarationMethod, DeclarationUsage declarationUsage, byte usageIndex)
        {
            Stream = stream;
            Offset = offset;
            Type = declarationType;
            Method = declarationMethod;
            Usage = declarationUsage;
            UsageIndex = usageIndex;
        }
    }

    public class VertexDeclaration : Resource
    {
        private readonly VertexElement[] m_elements;

        public VertexDeclaration(Device device, VertexElement[] elements)
            : base(device)
        {
            m_elements = (VertexElement[])elements.Clone();
        }
    }
}
