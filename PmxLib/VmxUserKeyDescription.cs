/*
 * Description whose bytes are produced and consumed by delegates that receive the header, set
 * through SetFunc as VmxBuilder.UserDescription does. Without them, ToBytes gives an empty array
 * and FromBytes does nothing. The copy constructor shares the delegates and the key name.
 */
using System;
using SlimDX;

namespace PmxLib
{
	// VMXのユーザーキー定義.

	class VmxUserKeyDescription : VmxKeyDescription, ICloneable
	{
		// ICloneable インターフェース.
		object ICloneable.Clone() {
			return new VmxUserKeyDescription( this );
		}

		public VmxUserKeyDescription Clone() {
			return new VmxUserKeyDescription( this );
		}


		protected Func<IVmxHeader,byte[]> m_toBytes;
		protected Action<byte[],IVmxHeader> m_fromBytes;

		
		public VmxUserKeyDescription()
		{
			// KeyName stays null until set, as VmxBuilder.UserDescription does.
			KeyName = null;
		}

		public VmxUserKeyDescription( VmxUserKeyDescription d )
			: base( d )
		{
			KeyName = d.KeyName;

			// デリゲートのコピーは浅め.
			m_toBytes = d.m_toBytes;
			m_fromBytes = d.m_fromBytes;
		}

		public override byte[] ToBytes( IVmxHeader h )
		{
			if ( m_toBytes != null ) return m_toBytes( h );

			return new byte[ 0 ];
		}

		public override void FromBytes( byte[] buf, IVmxHeader h )
		{
			if ( m_fromBytes != null ) m_fromBytes( buf, h );
		}

		// VmxUserKeyDescription.
		public void SetFunc( Func<IVmxHeader, byte[]> toBytes, Action<byte[], IVmxHeader> fromBytes )
		{
			m_toBytes = toBytes;
			m_fromBytes = fromBytes;
		}
	}

}
