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
	internal class VmxBoneKey : VmxSystemKey, IVmxBoneKey
	{
		/// <summary>拡縮率</summary>
		[System.Xml.Serialization.XmlAttribute()]
		public Vector3 Scale { get; set; }

		/// <summary>回転角度</summary>
		[System.Xml.Serialization.XmlAttribute()]
		public Vector4 Rotate { get; set; }

		/// <summary>移動座標</summary>
		[System.Xml.Serialization.XmlAttribute()]
		public Vector3 Translate { get; set; }

		/// <summary>ベジェ補間データ 拡縮 X</summary>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		[System.Xml.Serialization.XmlAttribute()]
		public IVmxBezierPoint BP_ScaleX { get; protected set; }

		/// <summary>ベジェ補間データ 拡縮 Y</summary>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		[System.Xml.Serialization.XmlAttribute()]
		public IVmxBezierPoint BP_ScaleY { get; protected set; }

		/// <summary>ベジェ補間データ 拡縮 Z</summary>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		[System.Xml.Serialization.XmlAttribute()]
		public IVmxBezierPoint BP_ScaleZ { get; protected set; }

		/// <summary>ベジェ補間データ 回転 X</summary>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		[System.Xml.Serialization.XmlAttribute()]
		public IVmxBezierPoint BP_RotateX { get; protected set; }

		/// <summary>ベジェ補間データ 回転 Y</summary>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		[System.Xml.Serialization.XmlAttribute()]
		public IVmxBezierPoint BP_RotateY { get; protected set; }

		/// <summary>ベジェ補間データ 回転 Z</summary>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		[System.Xml.Serialization.XmlAttribute()]
		public IVmxBezierPoint BP_RotateZ { get; protected set; }

		/// <summary>ベジェ補間データ 回転 角度</summary>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		[System.Xml.Serialization.XmlAttribute()]
		public IVmxBezierPoint BP_RotateR { get; protected set; }

		/// <summary>ベジェ補間データ 移動 X</summary>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		[System.Xml.Serialization.XmlAttribute()]
		public IVmxBezierPoint BP_TranslateX { get; protected set; }

		/// <summary>ベジェ補間データ 移動 Y</summary>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		[System.Xml.Serialization.XmlAttribute()]
		public IVmxBezierPoint BP_TranslateY { get; protected set; }

		/// <summary>ベジェ補間データ 移動 Z</summary>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		[System.Xml.Serialization.XmlAttribute()]
		public IVmxBezierPoint BP_TranslateZ { get; protected set; }

		/// <summary>VMX記述情報から姿勢情報を取り出します</summary>
		/// <param name="desc">VMX記述情報</param>
		/// <returns>姿勢情報</returns>
		public SlimDX.Quaternion GetQuaternion(IVmxBoneDescription desc)
		{
			switch (desc.RotateType)
			{
				//クォータニオン(XYZW)
				case VmxBoneRotateType.Quaternion:
					return new Quaternion(this.Rotate.X, this.Rotate.Y, this.Rotate.Z, this.Rotate.W);

				//オイラー(ZXY)
				case VmxBoneRotateType.ZXY:
					return Quaternion.RotationYawPitchRoll(this.Rotate.Y, this.Rotate.X, this.Rotate.Z);

				//オイラー(XYZ)
				case VmxBoneRotateType.XYZ:
					return Quaternion.RotationAxis(Vector3.UnitX, this.Rotate.X)
						* Quaternion.RotationAxis(Vector3.UnitY, this.Rotate.Y)
						* Quaternion.RotationAxis(Vector3.UnitZ, this.Rotate.Z);

				//AxisAngle(XYZR)
				case VmxBoneRotateType.Axis:
					return Quaternion.RotationAxis(new Vector3(this.Rotate.X, this.Rotate.Y, this.Rotate.Z), this.Rotate.W);

				//AxisAngle(XYZR)
				case VmxBoneRotateType.FixedAxis:
					return Quaternion.RotationAxis(desc.Axis, this.Rotate.W);
			}
			return Quaternion.Identity;
		}

		/// <summary>VMX記述情報へ姿勢情報を格納します</summary>
		/// <param name="q">姿勢情報</param>
		/// <param name="desc">VMX記述情報</param>
		public void SetQuaternion(SlimDX.Quaternion q, IVmxBoneDescription desc)
		{
			switch (desc.RotateType)
			{
				//クォータニオン(XYZW)
				case VmxBoneRotateType.Quaternion:
					this.Rotate = new Vector4(q.X, q.Y, q.Z, q.W);
					break;

				//オイラー(ZXY)
				case VmxBoneRotateType.ZXY:
					{
						Matrix m = Matrix.RotationQuaternion(q);
						Vector3 euler = CMath.MatrixToEuler_ZXY(ref m);
						this.Rotate = new Vector4(euler.X, euler.Y, euler.Z, 0);
					}
					break;

				//オイラー(XYZ)
				case VmxBoneRotateType.XYZ:
					{
						Matrix m = Matrix.RotationQuaternion(q);
						Vector3 euler = CMath.MatrixToEuler_XYZ(ref m);
						this.Rotate = new Vector4(euler.X, euler.Y, euler.Z, 0);
					}
					break;

				//AxisAngle(XYZR)
				case VmxBoneRotateType.Axis:
					{
						Vector3 euler = q.Axis;
						this.Rotate = new Vector4(euler.X, euler.Y, euler.Z, q.Angle);
					}
					break;

				//AxisAngle(XYZR)
				case VmxBoneRotateType.FixedAxis:
					this.Rotate = new Vector4(0, 0, 0, q.Angle);
					break;
			}
		}

		/// <summary>デフォルト値でデータを初期化します</summary>
		public VmxBoneKey()
			: base()
		{
			this.BP_ScaleX = new VmxBezierPoint();
			this.BP_ScaleY = new VmxBezierPoint();
			this.BP_ScaleZ = new VmxBezierPoint();
			this.BP_RotateX = new VmxBezierPoint();
			this.BP_RotateY = new VmxBezierPoint();
			this.BP_RotateZ = new VmxBezierPoint();
			this.BP_RotateR = new VmxBezierPoint();
			this.BP_TranslateX = new VmxBezierPoint();
			this.BP_TranslateY = new VmxBezierPoint();
			this.BP_TranslateZ = new VmxBezierPoint();
			this.Clear();
		}

		/// <summary>ディープクローン</summary>
		/// <param name="k">複製コピー元</param>
		public VmxBoneKey(VmxBoneKey k)
			: base(k)
		{
			this.Scale = k.Scale;
			this.Rotate = k.Rotate;
			this.Translate = k.Translate;

			this.BP_ScaleX = (k.BP_ScaleX as VmxBezierPoint).Clone();
			this.BP_ScaleY = (k.BP_ScaleY as VmxBezierPoint).Clone();
			this.BP_ScaleZ = (k.BP_ScaleZ as VmxBezierPoint).Clone();
			this.BP_RotateX = (k.BP_RotateX as VmxBezierPoint).Clone();
			this.BP_RotateY = (k.BP_RotateY as VmxBezierPoint).Clone();
			this.BP_RotateZ = (k.BP_RotateZ as VmxBezierPoint).Clone();
			this.BP_RotateR = (k.BP_RotateR as VmxBezierPoint).Clone();
			this.BP_TranslateX = (k.BP_TranslateX as VmxBezierPoint).Clone();
			this.BP_TranslateY = (k.BP_TranslateY as VmxBezierPoint).Clone();
			this.BP_TranslateZ = (k.BP_TranslateZ as VmxBezierPoint).Clone();
		}

		/// <summary>データへデフォルト値を指定します</summary>
		public override void Clear()
		{
			this.Scale = new Vector3(1, 1, 1);
			this.Rotate = new Vector4(0, 0, 0, 1);
			this.Translate = Vector3.Zero;
			this.BP_ScaleX.Clear();
			this.BP_ScaleY.Clear();
			this.BP_ScaleZ.Clear();
			this.BP_RotateX.Clear();
			this.BP_RotateY.Clear();
			this.BP_RotateZ.Clear();
			this.BP_RotateR.Clear();
			this.BP_TranslateX.Clear();
			this.BP_TranslateY.Clear();
			this.BP_TranslateZ.Clear();
		}

		/// <summary>ストリームからデータを読み込みます</summary>
		/// <param name="s">読み込み元ストリーム</param>
		/// <param name="d">キー記述ヘッダ</param>
		public override void ReadBuffer(Stream s, IVmxKeyDescription d)
		{
			this.Clear();

			IVmxBoneDescription desc = d as IVmxBoneDescription;
			if (desc == null) { return; }

			if (desc.Scale)
			{
				this.Scale = PmxStreamHelper.ReadElement_Vector3(s);
			}
			if (desc.Rotate)
			{
				switch (desc.RotateType)
				{
					case VmxBoneRotateType.Quaternion:
					case VmxBoneRotateType.Axis:
						this.Rotate = PmxStreamHelper.ReadElement_Vector4(s);
						break;
					case VmxBoneRotateType.XYZ:
					case VmxBoneRotateType.ZXY:
						this.Rotate = new Vector4(PmxStreamHelper.ReadElement_Vector3(s), 0);
						break;
					case VmxBoneRotateType.FixedAxis:
						this.Rotate = new Vector4(0, 0, 0, PmxStreamHelper.ReadElement_Float(s));
						break;
				}
			}
			if (desc.Translate)
			{
				this.Translate = PmxStreamHelper.ReadElement_Vector3(s);
			}
			int count = PmxStreamHelper.ReadElement_Int32(s, 1, false);
			if (count > 0)
			{
				int read = 0;
				if (desc.Scale)
				{
					if (VmxBezierPoint.BPEnable(desc.IplScaleX)) { if (read++ < count) { (this.BP_ScaleX as VmxBezierPoint).ReadStream(s); } }
					if (VmxBezierPoint.BPEnable(desc.IplScaleY)) { if (read++ < count) { (this.BP_ScaleY as VmxBezierPoint).ReadStream(s); } }
					if (VmxBezierPoint.BPEnable(desc.IplScaleZ)) { if (read++ < count) { (this.BP_ScaleZ as VmxBezierPoint).ReadStream(s); } }
				}
				if (desc.Rotate)
				{
					switch (desc.RotateType)
					{
						case VmxBoneRotateType.Quaternion:
						case VmxBoneRotateType.FixedAxis:
							if (VmxBezierPoint.BPEnable(desc.IplRotateR)) { if (read++ < count) { (this.BP_RotateR as VmxBezierPoint).ReadStream(s); } }
							break;
						case VmxBoneRotateType.ZXY:
						case VmxBoneRotateType.XYZ:
						case VmxBoneRotateType.Axis:
							if (VmxBezierPoint.BPEnable(desc.IplRotateX)) { if (read++ < count) { (this.BP_RotateX as VmxBezierPoint).ReadStream(s); } }
							if (VmxBezierPoint.BPEnable(desc.IplRotateY)) { if (read++ < count) { (this.BP_RotateY as VmxBezierPoint).ReadStream(s); } }
							if (VmxBezierPoint.BPEnable(desc.IplRotateZ)) { if (read++ < count) { (this.BP_RotateZ as VmxBezierPoint).ReadStream(s); } }
							if (desc.RotateType == VmxBoneRotateType.Axis && VmxBezierPoint.BPEnable(desc.IplRotateR)) { if (read++ < count) { (this.BP_RotateR as VmxBezierPoint).ReadStream(s); } }
							break;
					}
				}
				if (desc.Translate)
				{
					if (VmxBezierPoint.BPEnable(desc.IplTranslateX)) { if (read++ < count) { (this.BP_TranslateX as VmxBezierPoint).ReadStream(s); } }
					if (VmxBezierPoint.BPEnable(desc.IplTranslateY)) { if (read++ < count) { (this.BP_TranslateY as VmxBezierPoint).ReadStream(s); } }
					if (VmxBezierPoint.BPEnable(desc.IplTranslateZ)) { if (read++ < count) { (this.BP_TranslateZ as VmxBezierPoint).ReadStream(s); } }
				}
			}
		}

		/// <summary>ストリームへデータを書き込みます</summary>
		/// <param name="s">書き込み先ストリーム</param>
		/// <param name="d">キー記述ヘッダ</param>
		public override void WriteBuffer(Stream s, IVmxKeyDescription d)
		{
			IVmxBoneDescription desc = d as IVmxBoneDescription;
			if (desc == null) { return; }

			if (desc.Scale)
			{
				PmxStreamHelper.WriteElement_Vector3(s, this.Scale);
			}
			if (desc.Rotate)
			{
				switch (desc.RotateType)
				{
					case VmxBoneRotateType.Quaternion:
					case VmxBoneRotateType.Axis:
						PmxStreamHelper.WriteElement_Vector4(s, this.Rotate);
						break;
					case VmxBoneRotateType.XYZ:
					case VmxBoneRotateType.ZXY:
						PmxStreamHelper.WriteElement_Vector3(s, new Vector3(this.Rotate.X, this.Rotate.Y, this.Rotate.Z));
						break;
					case VmxBoneRotateType.FixedAxis:
						PmxStreamHelper.WriteElement_Float(s, this.Rotate.W);
						break;
				}
			}
			if (desc.Translate)
			{
				PmxStreamHelper.WriteElement_Vector3(s, this.Translate);
			}

			List<VmxBezierPoint> datas = new List<VmxBezierPoint>(10);

			if (desc.Scale)
			{
				if (VmxBezierPoint.BPEnable(desc.IplScaleX)) { datas.Add(this.BP_ScaleX as VmxBezierPoint); }
				if (VmxBezierPoint.BPEnable(desc.IplScaleY)) { datas.Add(this.BP_ScaleY as VmxBezierPoint); }
				if (VmxBezierPoint.BPEnable(desc.IplScaleZ)) { datas.Add(this.BP_ScaleZ as VmxBezierPoint); }
			}
			if (desc.Rotate)
			{
				switch (desc.RotateType)
				{
					case VmxBoneRotateType.Quaternion:
					case VmxBoneRotateType.FixedAxis:
						if (VmxBezierPoint.BPEnable(desc.IplRotateR)) { datas.Add(this.BP_RotateR as VmxBezierPoint); }
						break;
					case VmxBoneRotateType.ZXY:
					case VmxBoneRotateType.XYZ:
					case VmxBoneRotateType.Axis:
						if (VmxBezierPoint.BPEnable(desc.IplRotateX)) { datas.Add(this.BP_RotateX as VmxBezierPoint); }
						if (VmxBezierPoint.BPEnable(desc.IplRotateY)) { datas.Add(this.BP_RotateY as VmxBezierPoint); }
						if (VmxBezierPoint.BPEnable(desc.IplRotateZ)) { datas.Add(this.BP_RotateZ as VmxBezierPoint); }
						if (desc.RotateType == VmxBoneRotateType.Axis && VmxBezierPoint.BPEnable(desc.IplRotateR)) { datas.Add(this.BP_RotateR as VmxBezierPoint); }
						break;
				}
			}
			if (desc.Translate)
			{
				if (VmxBezierPoint.BPEnable(desc.IplTranslateX)) { datas.Add(this.BP_TranslateX as VmxBezierPoint); }
				if (VmxBezierPoint.BPEnable(desc.IplTranslateY)) { datas.Add(this.BP_TranslateY as VmxBezierPoint); }
				if (VmxBezierPoint.BPEnable(desc.IplTranslateZ)) { datas.Add(this.BP_TranslateZ as VmxBezierPoint); }
			}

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
			return new VmxBoneKey(this);
		}

		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30106.25")]
		public VmxBoneKey Clone()
		{
			return new VmxBoneKey((VmxBoneKey)this);
		}
		#endregion

	}
}
