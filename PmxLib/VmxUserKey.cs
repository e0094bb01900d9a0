/*
 * Key whose bytes are produced and consumed by delegates set through SetFunc, as
 * VmxBuilder.UserKey does. Without delegates, ToBytes gives an empty array and FromBytes does
 * nothing. A copy shares the delegates of its source.
 */
using System;
using SlimDX;

namespace PmxLib
{
	// VMXのユーザーキー.

	class VmxUserKey : VmxKey, ICloneable
	{
		// ICloneableインターフェース.
		object ICloneable.Clone() {
			return new VmxUserKey( this );
		}

		public VmxUserKey Clone() {
			return new VmxUserKey( this );
		}


		protected Func<IVmxKeyDescription, byte[]> m_toBytes;
		protected Action<byte[], IVmxKeyDescription> m_fromBytes;


		public VmxUserKey()
		{
			Frame = 0;
		}

		public VmxUserKey( VmxUserKey k )
			: base( k )
		{
			Frame = k.Frame;

			// デリゲートのコピーは浅め.
			m_toBytes = k.m_toBytes;
			m_fromBytes = k.m_fromBytes;
		}

		// IVmxKey.
		public override byte[] ToBytes( IVmxKeyDescription d )
		{
			if ( m_toBytes != null ) return m_toBytes( d );

			return new byte[ 0 ];
		}

		public override void FromBytes( byte[] buf, IVmxKeyDescription d )
		{
			if ( m_fromBytes != null ) m_fromBytes( buf, d );
		}

		// VmxUserKey.
		public void SetFunc( Func<IVmxKeyDescription,byte[]> toBytes, Action<byte[],IVmxKeyDescription> fromBytes )
		{
			// Either delegate may be null; replacing them affects only this key, not copies made
			// earlier.
			m_toBytes = toBytes;
			m_fromBytes = fromBytes;
		}
	}

}
