using System.Runtime.InteropServices;
using SlimDX;
using SlimDX.Direct3D9;

namespace SDXLib
{
    /// <summary>
    /// 固定機能パイプライン用の頂点構造体
    /// </summary>
    internal static class CustomVertex
    {
        /// <summary>
        /// Sequential layout keeps the fields in the order the flexible vertex format declares them
        /// (position, then diffuse). Reordering the fields makes the device read the wrong bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct PositionColored
        {
            public Vector3 Position;
            /// <summary>
            /// Packed 32-bit ARGB value, matching the DWORD that the Diffuse format flag expects.
            /// </summary>
            public int Color;

            public static readonly VertexFormat Format = VertexFormat.Position | VertexFormat.Diffuse;
            /// <summary>
            /// Computed from the field layout only; static fields do not count. Here it is 12 bytes
            /// of position plus 4 of color, which makes 16 bytes.
            /// </summary>
            public static readonly int StrideSize = Marshal.SizeOf(typeof(PositionColored));

            public PositionColored(Vector3 pos, int color)
            {
                Position = pos;
                Color = color;
            }
            public PositionColored(float x, float y, float z, int color)
            {
                Position = new Vector3(x, y, z);
                Color = color;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct PositionNormalColored
        {
            public Vector3 Position;
            public Vector3 Normal;
            public int Color;

            public static readonly VertexFormat Format = VertexFormat.Position | VertexFormat.Normal | VertexFormat.Diffuse;
            /// <summary>
            /// 12 bytes of position, 12 of normal and 4 of color, which makes 28 bytes per vertex.
            /// </summary>
            public static readonly int StrideSize = Marshal.SizeOf(typeof(PositionNormalColored));

            public PositionNormalColored(float x, float y, float z, float nx, float ny, float nz, int color)
            {
                Position = new Vector3(x, y, z);
                Normal = new Vector3(nx, ny, nz);
                Color = color;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct PositionTextured
        {
            public Vector3 Position;
            public float Tu;
            public float Tv;

            public static readonly VertexFormat Format = VertexFormat.Position | VertexFormat.Texture1;
            /// <summary>
            /// 12 bytes of position plus two 4-byte texture coordinates, which makes 20 bytes.
            /// </summary>
            public static readonly int StrideSize = Marshal.SizeOf(typeof(PositionTextured));

            public PositionTextured(float x, float y, float z, float u, float v)
            {
                Position = new Vector3(x, y, z);
                Tu = u;
                Tv = v;
            }
        }

        /// <summary>
        /// Plain float fields give the same byte order as position, normal, then texture
        /// coordinates. The stride is 8 floats, which is 32 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct PositionNormalTextured
        {
            public float X;
            public float Y;
            public float Z;
            public float Nx;
            public float Ny;
            public float Nz;
            public float Tu;
            public float Tv;

            public static readonly VertexFormat Format = VertexFormat.Position | VertexFormat.Normal | VertexFormat.Texture1;
            public static readonly int StrideSize = Marshal.SizeOf(typeof(PositionNormalTextured));

            /// <summary>
            /// A property, so it adds nothing to the layout. It returns a new Vector3, so changes
            /// must be written back through the setter as a whole vector.
            /// </summary>
            public Vector3 Position
            {
                get { return new Vector3(X, Y, Z); }
                set { X = value.X; Y = value.Y; Z = value.Z; }
            }
            public Vector3 Normal
            {
                get { return new Vector3(Nx, Ny, Nz); }
                set { Nx = value.X; Ny = value.Y; Nz = value.Z; }
            }
        }
    }

    /// <summary>
    /// 頂点・インデックスバッファへの書き込み
    /// </summary>
    internal static class BufferProc
    {
        public static void SetVertexData<T>(VertexBuffer vb, T[] data) where T : struct
        {
            // Offset 0 and size 0 lock the whole buffer. The data is written from the start of the
            // buffer.
            DataStream ds = vb.Lock(0, 0, LockFlags.None);
            ds.WriteRange(data);
            vb.Unlock();
        }

        public static void SetIndexData<T>(IndexBuffer ib, T[] data) where T : struct
        {
            DataStream ds = ib.Lock(0, 0, LockFlags.None);
            ds.WriteRange(data);
            ib.Unlock();
        }

        /// <summary>
        /// count is a number of T elements, not bytes. The read-only lock means nothing is written
        /// back.
        /// </summary>
        public static T[] GetVertexData<T>(VertexBuffer vb, int count) where T : struct
        {
            DataStream ds = vb.Lock(0, 0, LockFlags.ReadOnly);
            T[] res = ds.ReadRange<T>(count);
            vb.Unlock();
            return res;
        }

        public static T[] GetIndexData<T>(IndexBuffer ib, int count) where T : struct
        {
            DataStream ds = ib.Lock(0, 0, LockFlags.ReadOnly);
            T[] res = ds.ReadRange<T>(count);
            ib.Unlock();
            return res;
        }
    }

    /// <summary>
    /// バッファへの書き込みを拡張メソッドで呼ぶ
    /// </summary>
    internal static class BufferExtend
    {
        public static void SetVertexData<T>(this VertexBuffer vb, T[] data) where T : struct
        {
            BufferProc.SetVertexData(vb, data);
        }
        public static void SetIndexData<T>(this IndexBuffer ib, T[] data) where T : struct
        {
            BufferProc.SetIndexData(ib, data);
        }
    }

    /// <summary>
    /// 角度の変換
    /// </summary>
    internal static class Geometry
    {
        public static float DegreeToRadian(float degree)
        {
            // For example, 90 degrees gives about 1.5708 radians.
            return degree * (float)System.Math.PI / 180.0f;
        }
        public static float RadianToDegree(float radian)
        {
            return radian * 180.0f / (float)System.Math.PI;
        }
    }
}
