/*
 * Base for built-in key descriptions; it carries the key type and attribute flags and turns a
 * VmxSystemKeyType into its bracketed name and back. The two lookup tables are built from the enum
 * names on first use and kept in static fields shared by all instances. ToBytes and FromBytes
 * route through WriteBuffer and ReadBuffer, which subclasses override.
 */
using System;
using System.IO;
using System.Collections.Generic;
using SlimDX;

namespace PmxLib
{
	// VMXのシステムキー定義.

	abstract class VmxSystemKeyDescription : VmxKeyDescription, IVmxSystemKeyDescription, ICloneable
	{
		static private Dictionary<VmxSystemKeyType, string> m_typeNameTable;
		static private Dictionary<string, VmxSystemKeyType> m_nameTypeTable;


		// プロパティ.

		// キーの区分.
		public VmxSystemKeyType KeyType { get; protected set; }

		// 付加属性.
		public VmxSystemKeyAttribute Attribute { get; set; }


		// システムキーの名称.
		// 設定や記録で使われる名前. 書き換え不可.
		public static string SystemKeyName( VmxSystemKeyType type )
		{
			// For example Bone gives "[Bone]", the same form the tables use.
			return "[" + Enum.GetName( typeof( VmxSystemKeyType ), type ) + "]";
		}

		// システム属性を持つかどうか.
		public bool IsSystemAttribute()
		{
			// True when the System bit is set in Attribute, whatever other bits are set.
			return ( ( Attribute & VmxSystemKeyAttribute.System ) > 0 );
		}

		// システムキー区分から名称を取得する.
		public static
		Dictionary<VmxSystemKeyType, string> TypeToName
		{
			get
			{
				// Built once on first read; later reads return the same dictionary, so changes
				// made through it persist for every caller.
				if ( m_typeNameTable == null ) {
					string[] type_names = Enum.GetNames( typeof( VmxSystemKeyType ) );
					m_typeNameTable =
						new Dictionary<VmxSystemKeyType, string>( type_names.Length );
					for ( int i = 0; i < type_names.Length; i++ ) {
						VmxSystemKeyType type;
						if ( Enum.TryParse<VmxSystemKeyType>( type_names[ i ], out type ) ) {
							m_typeNameTable.Add( type, "[" + type_names[ i ] + "]" );
						}
					}
				}

				return m_typeNameTable;
			}
		}

		// システムキー名称から区分を取得する.
		public static
		Dictionary<string, VmxSystemKeyType> NameToType
		{
			get
			{
				if ( m_nameTypeTable == null ) {
					string[] type_names = Enum.GetNames( typeof( VmxSystemKeyType ) );
					m_nameTypeTable =
						new Dictionary<string, VmxSystemKeyType>( type_names.Length );
					for ( int i = 0; i < type_names.Length; i++ ) {
						VmxSystemKeyType type;
						if ( Enum.TryParse<VmxSystemKeyType>( type_names[ i ], out type ) ) {
							m_nameTypeTable.Add( "[" + type_names[ i ] + "]", type );
						}
					}
				}

				return m_nameTypeTable;
			}
		}


		public VmxSystemKeyDescription()
		{
			// Clear is virtual, so a subclass override runs here before the subclass constructor
			// body.
			KeyType = VmxSystemKeyType.Null;

			Clear();
		}

		public VmxSystemKeyDescription( VmxSystemKeyDescription d )
			: base( d )
		{
			// The copy keeps the source attribute and does not call Clear.
			KeyType = d.KeyType;
			Attribute = d.Attribute;
		}

		// IVmxKey.
		public override byte[] ToBytes( IVmxHeader h )
		{
			MemoryStream ms = new MemoryStream();
			// A header that is not a VmxHeader reaches WriteBuffer as null.
			WriteBuffer( ms, h as VmxHeader );
			return ms.ToArray();
		}

		public override void FromBytes( byte[] buf, IVmxHeader h )
		{
			MemoryStream ms = new MemoryStream( buf );
			ReadBuffer( ms, h as VmxHeader );
		}

		// 初期内容に戻す.
		public virtual void Clear()
		{
			Attribute = VmxSystemKeyAttribute.None;
		}

		// バッファから読む.
		public virtual void ReadBuffer( Stream s, VmxHeader h )
		{
		}

		// バッファに出力する.
		public virtual void WriteBuffer( Stream s, VmxHeader h )
		{
		}
	}

}
