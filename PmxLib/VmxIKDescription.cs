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
	internal class VmxIKDescription : VmxSystemKeyDescription, IVmxIKDescription
	{
		/// <summary>名称</summary>
		[System.Xml.Serialization.XmlAttribute()]
		public string IKName { get; set; }

		/// <summary>デフォルト値でデータを初期化します</summary>
		public VmxIKDescription()
			: base()
		{
			KeyName = VmxSystemKeyDescription.SystemKeyName(VmxSystemKeyType.IK);
			KeyType = VmxSystemKeyType.IK;
			Clear();
		}

		/// <summary>ディープクローン</summary>
		/// <param name="d">複製コピー元</param>
		public VmxIKDescription(VmxIKDescription d)
			: base(d)
		{
			this.IKName = d.IKName;
		}

		/// <summary>データへデフォルト値を指定します</summary>
		public override void Clear()
		{
			base.Clear();

			IKName = "";
		}

		/// <summary>ストリームからデータを読み込みます</summary>
		/// <param name="s">読み込み元ストリーム</param>
		/// <param name="h">ヘッダ</param>
		public override void ReadBuffer(Stream s, VmxHeader h)
		{
			this.Clear();

			this.Attribute = (VmxSystemKeyAttribute)PmxStreamHelper.ReadElement_Int32(s, 1, false);
			IKName = PmxStreamHelper.ReadString(s, h.StringEncode);
		}

		/// <summary>ストリームへデータを書き込みます</summary>
		/// <param name="s">書き込み先ストリーム</param>
		/// <param name="h">ヘッダ</param>
		public override void WriteBuffer(Stream s, VmxHeader h)
		{
			PmxStreamHelper.WriteElement_Int32(s, (int)this.Attribute, 1, false);
			PmxStreamHelper.WriteString(s, IKName, h.StringEncode);
		}

		#region -- ソース生成領域 --
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
		object System.ICloneable.Clone()
		{
			return new VmxIKDescription(this);
		}

		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
		public VmxIKDescription Clone()
		{
			return new VmxIKDescription((VmxIKDescription)this);
		}
		#endregion

	}
}
