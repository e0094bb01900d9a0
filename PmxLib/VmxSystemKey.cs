/*
 * Base for built-in key types. ToBytes and FromBytes wrap a MemoryStream around WriteBuffer and
 * ReadBuffer, which subclasses override; here those do nothing, so ToBytes gives an empty array.
 */
using System.IO;
using SlimDX;

namespace PmxLib
{
	// VMXのシステムキー.

	abstract class VmxSystemKey : VmxKey
	{
		// IVmxKey.
		public override byte[] ToBytes( IVmxKeyDescription d )
		{
			MemoryStream ms = new MemoryStream();
			WriteBuffer( ms, d );
			return ms.ToArray();
		}

		public override void FromBytes( byte[] buf, IVmxKeyDescription d )
		{
			MemoryStream ms = new MemoryStream( buf );
			ReadBuffer( ms, d );
		}

		// コンストラクタ.
		public VmxSystemKey()
			: base()
		{
		}

		public VmxSystemKey( VmxSystemKey k )
			: base( k )
		{
		}

		// 初期内容に戻す.
		public virtual void Clear()
		{
		}

		// バッファから読む.
		public virtual void ReadBuffer( Stream s, IVmxKeyDescription d )
		{
		}

		// バッファに出力する.
		public virtual void WriteBuffer( Stream s, IVmxKeyDescription d )
		{
		}
	}

}
