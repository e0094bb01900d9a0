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
	internal class VmxIKKey : VmxSystemKey, IVmxIKKey
	{
		/// <summary>True:IKを有効化</summary>
		[System.Xml.Serialization.XmlAttribute()]
		public bool Enable { get; set; }

		/// <summary>デフォルト値でデータを初期化します</summary>
		public VmxIKKey()
			: base()
		{
			this.Clear();
		}

		/// <summary>ディープクローン</summary>
		/// <param name="k">複製コピー元</param>
		public VmxIKKey(VmxIKKey k)
			: base(k)
		{
			this.Enable = k.Enable;
		}

		/// <summary>データへデフォルト値を指定します</summary>
		public override void Clear()
		{
			this.Enable = true;
		}

		/// <summary>ストリームからデータを読み込みます</summary>
		/// <param name="s">読み込み元ストリーム</param>
		/// <param name="d">キー記述ヘッダ</param>
		public override void ReadBuffer(Stream s, IVmxKeyDescription d)
		{
			this.Clear();

			this.Enable = PmxStreamHelper.ReadElement_Bool(s);
		}

		/// <summary>ストリームへデータを書き込みます</summary>
		/// <param name="s">書き込み先ストリーム</param>
		/// <param name="d">キー記述ヘッダ</param>
		public override void WriteBuffer(Stream s, IVmxKeyDescription d)
		{
			PmxStreamHelper.WriteElement_Bool(s, this.Enable);
		}

		#region -- ソース生成領域 --
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
		object System.ICloneable.Clone()
		{
			return new VmxIKKey(this);
		}

		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
		public VmxIKKey Clone()
		{
			return new VmxIKKey((VmxIKKey)this);
		}
		#endregion

	}
}
