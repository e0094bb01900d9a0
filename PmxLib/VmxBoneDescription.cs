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
	internal class VmxBoneDescription : VmxSystemKeyDescription, IVmxBoneDescription
	{
		/// <summary>ボーン名</summary>
		[System.Xml.Serialization.XmlAttribute()]
		public string BoneName { get; set; }

		/// <summary>True:付与親を持つ</summary>
		[System.Xml.Serialization.XmlAttribute()]
		public bool Append { get; set; }

		/// <summary>付与モード</summary>
		[System.Xml.Serialization.XmlAttribute()]
		public VmxAppendType AppendType { get; set; }

		/// <summary>付与親ボーン名</summary>
		[System.Xml.Serialization.XmlAttribute()]
		public string AppendName { get; set; }

		/// <summary>True:拡大縮小を有効化</summary>
		[System.Xml.Serialization.XmlAttribute()]
		public bool Scale { get; set; }

		/// <summary>True:回転を有効化</summary>
		[System.Xml.Serialization.XmlAttribute()]
		public bool Rotate { get; set; }

		/// <summary>rotate回転軸タイプ</summary>
		[System.Xml.Serialization.XmlAttribute()]
		public VmxBoneRotateType RotateType { get; set; }

		/// <summary>True:回転角を正規化</summary>
		[System.Xml.Serialization.XmlAttribute()]
		public bool RotateNormalize { get; set; }

		/// <summary>軸座標</summary>
		[System.Xml.Serialization.XmlAttribute()]
		public Vector3 Axis { get; set; }

		/// <summary>True:移動量を有効化</summary>
		[System.Xml.Serialization.XmlAttribute()]
		public bool Translate { get; set; }

		/// <summary>補間形式 拡大縮小 X </summary>
		[System.Xml.Serialization.XmlAttribute()]
		public VmxIplType IplScaleX { get; set; }

		/// <summary>補間形式 拡大縮小 Y </summary>
		[System.Xml.Serialization.XmlAttribute()]
		public VmxIplType IplScaleY { get; set; }

		/// <summary>補間形式 拡大縮小 Z </summary>
		[System.Xml.Serialization.XmlAttribute()]
		public VmxIplType IplScaleZ { get; set; }

		/// <summary>補間形式 回転 X </summary>
		[System.Xml.Serialization.XmlAttribute()]
		public VmxIplType IplRotateX { get; set; }

		/// <summary>補間形式 回転 Y </summary>
		[System.Xml.Serialization.XmlAttribute()]
		public VmxIplType IplRotateY { get; set; }

		/// <summary>補間形式 回転 Z </summary>
		[System.Xml.Serialization.XmlAttribute()]
		public VmxIplType IplRotateZ { get; set; }

		/// <summary>補間形式 回転 R </summary>
		[System.Xml.Serialization.XmlAttribute()]
		public VmxIplType IplRotateR { get; set; }

		/// <summary>補間形式 移動 X </summary>
		[System.Xml.Serialization.XmlAttribute()]
		public VmxIplType IplTranslateX { get; set; }

		/// <summary>補間形式 移動 Y </summary>
		[System.Xml.Serialization.XmlAttribute()]
		public VmxIplType IplTranslateY { get; set; }

		/// <summary>補間形式 移動 Z </summary>
		[System.Xml.Serialization.XmlAttribute()]
		public VmxIplType IplTranslateZ { get; set; }

		/// <summary>デフォルト値でデータを初期化します</summary>
		public VmxBoneDescription()
			: base()
		{
			KeyName = VmxSystemKeyDescription.SystemKeyName(VmxSystemKeyType.Bone);
			KeyType = VmxSystemKeyType.Bone;
			Clear();
		}

		/// <summary>ディープクローン</summary>
		/// <param name="d">複製コピー元</param>
		public VmxBoneDescription(VmxBoneDescription d)
			: base(d)
		{
			this.BoneName = d.BoneName;
			this.Append = d.Append;
			this.AppendType = d.AppendType;
			this.AppendName = d.AppendName;
			this.Scale = d.Scale;
			this.Rotate = d.Rotate;
			this.RotateType = d.RotateType;
			this.RotateNormalize = d.RotateNormalize;
			this.Axis = d.Axis;
			this.Translate = d.Translate;
			this.IplScaleX = d.IplScaleX;
			this.IplScaleY = d.IplScaleY;
			this.IplScaleZ = d.IplScaleZ;
			this.IplRotateX = d.IplRotateX;
			this.IplRotateY = d.IplRotateY;
			this.IplRotateZ = d.IplRotateZ;
			this.IplRotateR = d.IplRotateR;
			this.IplTranslateX = d.IplTranslateX;
			this.IplTranslateY = d.IplTranslateY;
			this.IplTranslateZ = d.IplTranslateZ;
		}

		/// <summary>データへデフォルト値を指定します</summary>
		public override void Clear()
		{
			base.Clear();
			BoneName = "";
			Append = false;
			AppendType = VmxAppendType.Add;
			AppendName = "";
			Scale = false;
			Rotate = true;
			RotateType = VmxBoneRotateType.Quaternion;
			RotateNormalize = false;
			Axis = Vector3.Zero;
			Translate = true;
			IplScaleX = VmxIplType.Bezier;
			IplScaleY = VmxIplType.Bezier;
			IplScaleZ = VmxIplType.Bezier;
			IplRotateX = VmxIplType.Bezier;
			IplRotateY = VmxIplType.Bezier;
			IplRotateZ = VmxIplType.Bezier;
			IplRotateR = VmxIplType.Bezier;
			IplTranslateX = VmxIplType.Bezier;
			IplTranslateY = VmxIplType.Bezier;
			IplTranslateZ = VmxIplType.Bezier;
		}

		/// <summary>ストリームからデータを読み込みます</summary>
		/// <param name="s">読み込み元ストリーム</param>
		/// <param name="h">ヘッダ</param>
		public override void ReadBuffer(Stream s, VmxHeader h)
		{
			this.Clear();

			this.Attribute = (VmxSystemKeyAttribute)PmxStreamHelper.ReadElement_Int32(s, 1, false);
			this.BoneName = PmxStreamHelper.ReadString(s, h.StringEncode);
			this.Append = PmxStreamHelper.ReadElement_Bool(s);
			if (this.Append)
			{
				this.AppendType = (VmxAppendType)PmxStreamHelper.ReadElement_Int32(s, 1, false);
				this.AppendName = PmxStreamHelper.ReadString(s, h.StringEncode);
			}
			this.Scale = PmxStreamHelper.ReadElement_Bool(s);
			this.Rotate = PmxStreamHelper.ReadElement_Bool(s);
			if (this.Rotate)
			{
				this.RotateType = (VmxBoneRotateType)PmxStreamHelper.ReadElement_Int32(s, 1, false);
				this.RotateNormalize = PmxStreamHelper.ReadElement_Bool(s);
				if (this.RotateType == VmxBoneRotateType.FixedAxis)
				{
					this.Axis = PmxStreamHelper.ReadElement_Vector3(s);
				}
			}
			this.Translate = PmxStreamHelper.ReadElement_Bool(s);

			int count = PmxStreamHelper.ReadElement_Int32(s, 1, false);
			if (count > 0)
			{
				byte[] data = new byte[count];
				s.Read(data, 0, count);
				int read = 0;
				if (this.Scale)
				{
					if (read < count) { this.IplScaleX = (VmxIplType)data[read++]; }
					if (read < count) { this.IplScaleY = (VmxIplType)data[read++]; }
					if (read < count) { this.IplScaleZ = (VmxIplType)data[read++]; }
				}
				if (this.Rotate)
				{
					switch (this.RotateType)
					{
						case VmxBoneRotateType.Quaternion:
							if (read < count) { this.IplRotateR = (VmxIplType)data[read++]; }
							break;
						case VmxBoneRotateType.ZXY:
						case VmxBoneRotateType.XYZ:
							if (read < count) { this.IplRotateX = (VmxIplType)data[read++]; }
							if (read < count) { this.IplRotateY = (VmxIplType)data[read++]; }
							if (read < count) { this.IplRotateZ = (VmxIplType)data[read++]; }
							break;
						case VmxBoneRotateType.Axis:
							if (read < count) { this.IplRotateX = (VmxIplType)data[read++]; }
							if (read < count) { this.IplRotateY = (VmxIplType)data[read++]; }
							if (read < count) { this.IplRotateZ = (VmxIplType)data[read++]; }
							if (read < count) { this.IplRotateR = (VmxIplType)data[read++]; }
							break;
						case VmxBoneRotateType.FixedAxis:
							if (read < count) { this.IplRotateR = (VmxIplType)data[read++]; }
							break;
					}
				}
				if (this.Translate)
				{
					if (read < count) { this.IplTranslateX = (VmxIplType)data[read++]; }
					if (read < count) { this.IplTranslateY = (VmxIplType)data[read++]; }
					if (read < count) { this.IplTranslateZ = (VmxIplType)data[read++]; }
				}
			}
		}

		/// <summary>ストリームへデータを書き込みます</summary>
		/// <param name="s">書き込み先ストリーム</param>
		/// <param name="h">ヘッダ</param>
		public override void WriteBuffer(Stream s, VmxHeader h)
		{
			PmxStreamHelper.WriteElement_Int32(s, (int)this.Attribute, 1, false);
			PmxStreamHelper.WriteString(s, this.BoneName, h.StringEncode);
			PmxStreamHelper.WriteElement_Bool(s, this.Append);
			if (this.Append)
			{
				PmxStreamHelper.WriteElement_Int32(s, (int)this.AppendType, 1, false);
				PmxStreamHelper.WriteString(s, this.AppendName, h.StringEncode);
			}
			PmxStreamHelper.WriteElement_Bool(s, this.Scale);
			PmxStreamHelper.WriteElement_Bool(s, this.Rotate);
			if (this.Rotate)
			{
				PmxStreamHelper.WriteElement_Int32(s, (int)this.RotateType, 1, false);
				PmxStreamHelper.WriteElement_Bool(s, this.RotateNormalize);
				if (this.RotateType == VmxBoneRotateType.FixedAxis)
				{
					PmxStreamHelper.WriteElement_Vector3(s, this.Axis);
				}
			}
			PmxStreamHelper.WriteElement_Bool(s, this.Translate);

			List<byte> vals = new List<byte>(10);

			if (this.Scale)
			{
				vals.Add((byte)this.IplScaleX);
				vals.Add((byte)this.IplScaleY);
				vals.Add((byte)this.IplScaleZ);
			}
			if (this.Rotate)
			{
				switch (this.RotateType)
				{
					case VmxBoneRotateType.Quaternion:
						vals.Add((byte)this.IplRotateR);
						break;
					case VmxBoneRotateType.ZXY:
					case VmxBoneRotateType.XYZ:
						vals.Add((byte)this.IplRotateX);
						vals.Add((byte)this.IplRotateY);
						vals.Add((byte)this.IplRotateZ);
						break;
					case VmxBoneRotateType.Axis:
						vals.Add((byte)this.IplRotateX);
						vals.Add((byte)this.IplRotateY);
						vals.Add((byte)this.IplRotateZ);
						vals.Add((byte)this.IplRotateR);
						break;
					case VmxBoneRotateType.FixedAxis:
						vals.Add((byte)this.IplRotateR);
						break;
				}
			}
			if (this.Translate)
			{
				vals.Add((byte)this.IplTranslateX);
				vals.Add((byte)this.IplTranslateY);
				vals.Add((byte)this.IplTranslateZ);
			}
			PmxStreamHelper.WriteElement_Int32(s, vals.Count, 1, false);
			s.Write(vals.ToArray(), 0, vals.Count);
		}

		#region -- ソース生成領域 --
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
		object System.ICloneable.Clone()
		{
			return new VmxBoneDescription((VmxBoneDescription)this);
		}
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
		public VmxBoneDescription Clone()
		{
			return new VmxBoneDescription((VmxBoneDescription)this);
		}
		#endregion

	}
}
