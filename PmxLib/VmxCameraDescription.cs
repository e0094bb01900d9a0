namespace PmxLib
{
	#region -- using --
	using System;
	using System.IO;
	using System.CodeDom;

	using SlimDX;
	#endregion

	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = XmlV.MainNamespace)]
	[System.Xml.Serialization.XmlRootAttribute(Namespace = XmlV.MainNamespace, IsNullable = false)]
	internal class VmxCameraDescription : VmxSystemKeyDescription, IVmxCameraDescription
	{

		/// <summary>デフォルト値でデータを初期化します</summary>
		public VmxCameraDescription()
			: base()
		{
			KeyName = VmxSystemKeyDescription.SystemKeyName(VmxSystemKeyType.Camera);
			KeyType = VmxSystemKeyType.Camera;
			Clear();
		}

		/// <summary>ディープクローン</summary>
		/// <param name="d">複製コピー元</param>
		public VmxCameraDescription(VmxCameraDescription d)
			: base(d)
		{
		}

		/// <summary>ストリームからデータを読み込みます</summary>
		/// <param name="s">読み込み元ストリーム</param>
		/// <param name="h">ヘッダ</param>
		public override void ReadBuffer(Stream s, VmxHeader h)
		{
		}

		/// <summary>ストリームへデータを書き込みます</summary>
		/// <param name="s">書き込み先ストリーム</param>
		/// <param name="h">ヘッダ</param>
		public override void WriteBuffer(Stream s, VmxHeader h)
		{
		}

		#region -- ソース生成領域 --
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
		object System.ICloneable.Clone()
		{
			return new VmxCameraDescription(this);
		}

		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
		public VmxCameraDescription Clone()
		{
			return new VmxCameraDescription((VmxCameraDescription)this);
		}
		#endregion

	}
}
