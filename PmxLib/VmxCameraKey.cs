namespace PmxLib
{
	#region -- using --
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.CodeDom;

	using SlimDX;
	#endregion

	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = XmlV.MainNamespace)]
	[System.Xml.Serialization.XmlRootAttribute(Namespace = XmlV.MainNamespace, IsNullable = false)]
	internal class VmxCameraKey : VmxSystemKey, IVmxCameraKey
	{
		/// <summary>中心点の位置</summary>
		[System.Xml.Serialization.XmlAttribute()]
		public Vector3 Position { get; set; }

		/// <summary>回転角</summary>
		[System.Xml.Serialization.XmlAttribute()]
		public Vector3 Rotate { get; set; }

		/// <summary>中心点からの距離</summary>
		[System.Xml.Serialization.XmlAttribute()]
		public float Distance { get; set; }

		/// <summary>カメラ視野角(deg)</summary>
		[System.Xml.Serialization.XmlAttribute()]
		public float Angle { get; set; }

		/// <summary>パースの有効化</summary>
		[System.Xml.Serialization.XmlAttribute()]
		public bool Pers { get; set; }

		/// <summary>ベジェ補間データ 移動 X</summary>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		[System.Xml.Serialization.XmlAttribute()]
		public IVmxBezierPoint BP_PositionX { get; protected set; }

		/// <summary>ベジェ補間データ 移動 Y</summary>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		[System.Xml.Serialization.XmlAttribute()]
		public IVmxBezierPoint BP_PositionY { get; protected set; }

		/// <summary>ベジェ補間データ 移動 Z</summary>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		[System.Xml.Serialization.XmlAttribute()]
		public IVmxBezierPoint BP_PositionZ { get; protected set; }

		/// <summary>ベジェ補間データ 回転 角度</summary>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		[System.Xml.Serialization.XmlAttribute()]
		public IVmxBezierPoint BP_RotateR { get; protected set; }

		/// <summary>ベジェ補間データ 距離</summary>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		[System.Xml.Serialization.XmlAttribute()]
		public IVmxBezierPoint BP_Distance { get; protected set; }

		/// <summary>ベジェ補間データ 視野角</summary>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		[System.Xml.Serialization.XmlAttribute()]
		public IVmxBezierPoint BP_Angle { get; protected set; }

		/// <summary>デフォルト値でデータを初期化します</summary>
		public VmxCameraKey()
			: base()
		{
			this.BP_PositionX = new VmxBezierPoint();
			this.BP_PositionY = new VmxBezierPoint();
			this.BP_PositionZ = new VmxBezierPoint();
			this.BP_RotateR = new VmxBezierPoint();
			this.BP_Distance = new VmxBezierPoint();
			this.BP_Angle = new VmxBezierPoint();
			this.Clear();
		}

		/// <summary>ディープクローン</summary>
		/// <param name="k">複製コピー元</param>
		public VmxCameraKey(VmxCameraKey k)
			: base(k)
		{
			this.Position = k.Position;
			this.Rotate = k.Rotate;
			this.Distance = k.Distance;
			this.Angle = k.Angle;
			this.Pers = k.Pers;

			this.BP_PositionX = (k.BP_PositionX as VmxBezierPoint).Clone();
			this.BP_PositionY = (k.BP_PositionY as VmxBezierPoint).Clone();
			this.BP_PositionZ = (k.BP_PositionZ as VmxBezierPoint).Clone();
			this.BP_RotateR = (k.BP_RotateR as VmxBezierPoint).Clone();
			this.BP_Distance = (k.BP_Distance as VmxBezierPoint).Clone();
			this.BP_Angle = (k.BP_Angle as VmxBezierPoint).Clone();
		}

		/// <summary>データへデフォルト値を指定します</summary>
		public override void Clear()
		{
			this.Position = Vector3.Zero;
			this.Rotate = Vector3.Zero;
			this.Distance = 0.0f;
			this.Angle = 45.0f;
			this.Pers = true;

			this.BP_PositionX.Clear();
			this.BP_PositionY.Clear();
			this.BP_PositionZ.Clear();
			this.BP_RotateR.Clear();
			this.BP_Distance.Clear();
			this.BP_Angle.Clear();
		}

		/// <summary>ストリームからデータを読み込みます</summary>
		/// <param name="s">読み込み元ストリーム</param>
		/// <param name="d">キー記述ヘッダ</param>
		public override void ReadBuffer(Stream s, IVmxKeyDescription d)
		{
			this.Clear();

			this.Position = PmxStreamHelper.ReadElement_Vector3(s);
			this.Rotate = PmxStreamHelper.ReadElement_Vector3(s);
			this.Distance = PmxStreamHelper.ReadElement_Float(s);
			this.Angle = PmxStreamHelper.ReadElement_Float(s);
			this.Pers = PmxStreamHelper.ReadElement_Bool(s);
			int count = PmxStreamHelper.ReadElement_Int32(s, 1, false);
			int read = 0;
			if (read++ < count) { (this.BP_PositionX as VmxBezierPoint).ReadStream(s); }
			if (read++ < count) { (this.BP_PositionY as VmxBezierPoint).ReadStream(s); }
			if (read++ < count) { (this.BP_PositionZ as VmxBezierPoint).ReadStream(s); }
			if (read++ < count) { (this.BP_RotateR as VmxBezierPoint).ReadStream(s); }
			if (read++ < count) { (this.BP_Distance as VmxBezierPoint).ReadStream(s); }
			if (read++ < count) { (this.BP_Angle as VmxBezierPoint).ReadStream(s); }
		}

		/// <summary>ストリームへデータを書き込みます</summary>
		/// <param name="s">書き込み先ストリーム</param>
		/// <param name="d">キー記述ヘッダ</param>
		public override void WriteBuffer(Stream s, IVmxKeyDescription d)
		{
			PmxStreamHelper.WriteElement_Vector3(s, this.Position);
			PmxStreamHelper.WriteElement_Vector3(s, this.Rotate);
			PmxStreamHelper.WriteElement_Float(s, this.Distance);
			PmxStreamHelper.WriteElement_Float(s, this.Angle);
			PmxStreamHelper.WriteElement_Bool(s, this.Pers);

			List<VmxBezierPoint> datas = new List<VmxBezierPoint>(6);
			datas.Add(this.BP_PositionX as VmxBezierPoint);
			datas.Add(this.BP_PositionY as VmxBezierPoint);
			datas.Add(this.BP_PositionZ as VmxBezierPoint);
			datas.Add(this.BP_RotateR as VmxBezierPoint);
			datas.Add(this.BP_Distance as VmxBezierPoint);
			datas.Add(this.BP_Angle as VmxBezierPoint);

			PmxStreamHelper.WriteElement_Int32(s, datas.Count, 1, false);
			for (int i = 0; i < datas.Count; i++)
			{
				datas[i].WriteStream(s);
			}
		}

		#region -- ソース生成領域 --
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30106.25")]
		object System.ICloneable.Clone()
		{
			return new VmxCameraKey(this);
		}

		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30106.25")]
		public VmxCameraKey Clone()
		{
			return new VmxCameraKey((VmxCameraKey)this);
		}
		#endregion

	}
}
