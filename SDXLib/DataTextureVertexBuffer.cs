/*
 * Holds one Direct3D 9 managed-pool vertex buffer with its count, stride and either a declaration
 * or a fixed format; callers initialize it, fill it with SetVertexData, then call Set before
 * drawing.
 */
using System;

using SlimDX.Direct3D9;

namespace SDXLib
{
	/// <summary>
	/// 汎用バッファ
	/// ※動的バッファではない
	/// </summary>
	class DataTextureVertexBuffer : IDisposable
	{
		//頂点数
		public int Count { get; private set; }

		//モデル用バーテックスバッファオブジェクト
		public VertexBuffer Buffer { get; private set; }

		//１頂点あたりの大きさ
		public int Stride { get; private set; }

		/// <summary>
		/// 頂点宣言
		/// </summary>
		public VertexDeclaration Decl { get; private set; }

		/// <summary>
		/// 頂点フォーマット
		/// </summary>
		public VertexFormat Format { get; private set; }


		public DataTextureVertexBuffer()
		{

		}
		public DataTextureVertexBuffer(Device d, int c, int stride, VertexDeclaration decl = null, VertexFormat format = VertexFormat.None)
		{
			InitializeBuffer(d, c, stride, decl, format);
		}

		public void InitializeBuffer(Device d, int c, int stride, VertexDeclaration decl = null, VertexFormat format = VertexFormat.None)
		{
			// Frees any earlier buffer and declaration, so reinitializing replaces them.
			ReleaseBuffer();
			Count = c;
			// A zero or negative count leaves Buffer null, so SetVertexData then does nothing.
			if (c <= 0)
				return;

			// Byte size is stride times count, e.g. 32-byte vertices times 4 gives 128.
			Buffer = new VertexBuffer(d, stride * c, Usage.None, format, Pool.Managed);
			Stride = stride;
			Format = format;
			Decl = decl;

		}

		public void ReleaseBuffer()
		{
			if (Buffer != null)
			{
				Buffer.Dispose();
				Buffer = null;
			}

			// The declaration passed in is disposed here, so this object owns it.
			if (Decl != null)
			{
				Decl.Dispose();
				Decl = null;
			}

		}

		/// <summary>
		/// 各バッファを設定
		/// </summary>
		/// <param name="d"></param>
		public void Set(Device d)
		{
			d.SetStreamSource(0, Buffer, 0, this.Stride);
			// A declaration takes precedence over the format; with neither, the device's current
			// layout stays.
			if (Decl != null)
			{
				d.VertexDeclaration = Decl;
			}
			else
			{
				if (Format != VertexFormat.None)
				{
					d.VertexFormat = Format;
				}
			}
		}

		/// <summary>
		/// バッファにデータセット
		/// </summary>
		public void SetVertexData<T>(T[] data) where T : struct
		{
			if (Buffer == null)
				return;
			BufferProc.SetVertexData(Buffer, data);
		}

		#region IDisposable メンバ

		public void Dispose()
		{
			ReleaseBuffer();
		}

		#endregion
	}
}
