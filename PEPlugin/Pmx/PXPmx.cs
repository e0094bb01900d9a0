using System;
using System.Collections.Generic;
using System.Linq;

using PmxLib;
using PEPlugin.SDX;

namespace PEPlugin.Pmx
{
	// ヘッダ
	internal class PXHeader : IPXHeader, ICloneable
	{
		/// <summary>
		/// The wrapped header is the model's own, so changes go straight into the model.
		/// </summary>
		public PXHeader(PmxHeader h)
		{
			this.Base = h;
		}

		public PmxHeader Base { get; private set; }

		float IPXHeader.Version
		{
			get { return this.Base.Ver; }
			set { this.Base.Ver = value; }
		}

		int IPXHeader.StringEncode
		{
			get { return (int)this.Base.ElementFormat.StringEnc; }
			set { this.Base.ElementFormat.StringEnc = (PmxElementFormat.StringEncType)value; }
		}

		int IPXHeader.UVACount
		{
			get { return this.Base.ElementFormat.UVACount; }
			set { this.Base.ElementFormat.UVACount = value; }
		}

		object ICloneable.Clone()
		{
			// The clone wraps a copy of the header, so changes to it do not reach this model.
			return new PXHeader(this.Base.Clone());
		}
	}

	// モデル情報
	internal class PXModelInfo : IPXModelInfo, ICloneable
	{
		public PXModelInfo(PmxModelInfo info)
		{
			this.Base = info;
		}

		public PmxModelInfo Base { get; private set; }

		string IPXModelInfo.ModelName
		{
			get { return this.Base.ModelName; }
			set { this.Base.ModelName = value; }
		}

		string IPXModelInfo.ModelNameE
		{
			get { return this.Base.ModelNameE; }
			set { this.Base.ModelNameE = value; }
		}

		string IPXModelInfo.Comment
		{
			get { return this.Base.Comment; }
			set { this.Base.Comment = value; }
		}

		string IPXModelInfo.CommentE
		{
			get { return this.Base.CommentE; }
			set { this.Base.CommentE = value; }
		}

		object ICloneable.Clone()
		{
			return new PXModelInfo(this.Base.Clone());
		}
	}

	// 頂点
	internal class PXVertex : PmxVertex, IPXVertex, ICloneable
	{
		public PXVertex()
		{
			// The interface-side vectors start at zero and are filled from the base only by
			// UpdateFromBase.
			this.InitVectors();
		}

		public PXVertex(PmxVertex v)
			: base(v)
		{
			this.InitVectors();
		}

		/// <summary>
		/// The bone references are shared with the source vertex; the vectors are cloned.
		/// </summary>
		public PXVertex(PXVertex v)
			: base(v)
		{
			// The interface-side members are explicit auto-properties, not base fields, so base(v)
			// does not copy them.
			IPXVertex s = v;
			IPXVertex d = this;
			d.Position = s.Position.Clone();
			d.Normal = s.Normal.Clone();
			d.UV = s.UV.Clone();
			d.UVA1 = s.UVA1.Clone();
			d.UVA2 = s.UVA2.Clone();
			d.UVA3 = s.UVA3.Clone();
			d.UVA4 = s.UVA4.Clone();
			d.Bone1 = s.Bone1; d.Bone2 = s.Bone2; d.Bone3 = s.Bone3; d.Bone4 = s.Bone4;
			d.Weight1 = s.Weight1; d.Weight2 = s.Weight2; d.Weight3 = s.Weight3; d.Weight4 = s.Weight4;
			d.QDEF = s.QDEF;
			d.SDEF = s.SDEF;
			d.SDEF_C = s.SDEF_C.Clone();
			d.SDEF_R0 = s.SDEF_R0.Clone();
			d.SDEF_R1 = s.SDEF_R1.Clone();
			d.EdgeScale = s.EdgeScale;
		}

		void InitVectors()
		{
			IPXVertex d = this;
			d.Position = new V3();
			d.Normal = new V3();
			d.UV = new V2();
			d.UVA1 = new V4();
			d.UVA2 = new V4();
			d.UVA3 = new V4();
			d.UVA4 = new V4();
			d.SDEF_C = new V3();
			d.SDEF_R0 = new V3();
			d.SDEF_R1 = new V3();
			// The interface-side EdgeScale is a separate member from the base EdgeScale, so the
			// base value is copied in here.
			d.EdgeScale = this.EdgeScale;
		}

		/// <summary>
		/// Copies the base values into the interface-side members and resolves the bone indices
		/// against px. An out-of-range index gives a null bone.
		/// </summary>
		public void UpdateFromBase(IPXPmx px)
		{
			IPXVertex d = this;
			d.Position = (V3)this.Position;
			d.Normal = (V3)this.Normal;
			d.UV = (V2)this.UV;
			d.UVA1 = (V4)this.UVA[0];
			d.UVA2 = (V4)this.UVA[1];
			d.UVA3 = (V4)this.UVA[2];
			d.UVA4 = (V4)this.UVA[3];
			// bones[0..3] are read below, so this relies on MaxWeightCount being at least four.
			IPXBone[] bones = new IPXBone[MaxWeightCount];
			for (int i = 0; i < MaxWeightCount; i++)
			{
				bones[i] = CP.InRange(px.Bone, this.Weight[i].Bone) ? px.Bone[this.Weight[i].Bone] : null;
			}
			d.Bone1 = bones[0]; d.Bone2 = bones[1]; d.Bone3 = bones[2]; d.Bone4 = bones[3];
			d.Weight1 = this.Weight[0].Value;
			d.Weight2 = this.Weight[1].Value;
			d.Weight3 = this.Weight[2].Value;
			d.Weight4 = this.Weight[3].Value;
			d.QDEF = this.Deform == DeformType.QDEF;
			// The plugin-side SDEF flag is set when either the base SDEF flag or the deform type
			// says SDEF. QDEF follows the deform type only.
			d.SDEF = this.SDEF || this.Deform == DeformType.SDEF;
			d.SDEF_C = (V3)this.C0;
			d.SDEF_R0 = (V3)this.R0;
			d.SDEF_R1 = (V3)this.R1;
			d.EdgeScale = this.EdgeScale;
		}

		/// <summary>
		/// Writes the interface-side members back. A bone that is null or not in the table gives
		/// index -1 and weight 0, so the deform type follows the bones that remain.
		/// </summary>
		public void ConvertToBase(Dictionary<IPXBone, int> bxTable)
		{
			IPXVertex d = this;
			this.Position = (SlimDX.Vector3)d.Position;
			this.Normal = (SlimDX.Vector3)d.Normal;
			this.UV = (SlimDX.Vector2)d.UV;
			this.UVA[0] = (SlimDX.Vector4)d.UVA1;
			this.UVA[1] = (SlimDX.Vector4)d.UVA2;
			this.UVA[2] = (SlimDX.Vector4)d.UVA3;
			this.UVA[3] = (SlimDX.Vector4)d.UVA4;
			this.C0 = (SlimDX.Vector3)d.SDEF_C;
			this.R0 = (SlimDX.Vector3)d.SDEF_R0;
			this.R1 = (SlimDX.Vector3)d.SDEF_R1;
			this.EdgeScale = d.EdgeScale;

			// A null table leaves the bone indices and weights as they were.
			if (bxTable != null)
			{
				IPXBone[] bones = { d.Bone1, d.Bone2, d.Bone3, d.Bone4 };
				float[] weights = { d.Weight1, d.Weight2, d.Weight3, d.Weight4 };
				// The weights are cleared first so that no index or value from before remains.
				this.ClearWeight();
				for (int i = 0; i < MaxWeightCount; i++)
				{
					// A null bone and a bone missing from the table are treated the same way.
					int ix = bones[i] == null || !bxTable.ContainsKey(bones[i]) ? -1 : bxTable[bones[i]];
					this.Weight[i].Bone = ix;
					this.Weight[i].Value = ix < 0 ? 0f : weights[i];
				}
			}

			// The base SDEF flag is written as it is, even when the deform type below becomes
			// QDEF.
			this.SDEF = d.SDEF;
			if (d.QDEF)
			{
				this.Deform = DeformType.QDEF;
			}
			else
			{
				// UpdateDeformType keeps QDEF as it is, so a former QDEF vertex is reset first.
				this.Deform = d.SDEF ? DeformType.SDEF : DeformType.BDEF4;
				this.UpdateDeformType();
			}
		}

		V3 IPXVertex.Position { get; set; }
		V3 IPXVertex.Normal { get; set; }
		V2 IPXVertex.UV { get; set; }
		V4 IPXVertex.UVA1 { get; set; }
		V4 IPXVertex.UVA2 { get; set; }
		V4 IPXVertex.UVA3 { get; set; }
		V4 IPXVertex.UVA4 { get; set; }
		IPXBone IPXVertex.Bone1 { get; set; }
		IPXBone IPXVertex.Bone2 { get; set; }
		IPXBone IPXVertex.Bone3 { get; set; }
		IPXBone IPXVertex.Bone4 { get; set; }
		float IPXVertex.Weight1 { get; set; }
		float IPXVertex.Weight2 { get; set; }
		float IPXVertex.Weight3 { get; set; }
		float IPXVertex.Weight4 { get; set; }
		bool IPXVertex.QDEF { get; set; }
		bool IPXVertex.SDEF { get; set; }
		V3 IPXVertex.SDEF_C { get; set; }
		V3 IPXVertex.SDEF_R0 { get; set; }
		V3 IPXVertex.SDEF_R1 { get; set; }
		float IPXVertex.EdgeScale { get; set; }

		object ICloneable.Clone()
		{
			return new PXVertex(this);
		}
	}

	// 面（材質が持つ）
	internal class PXFace : IPXFace, ICloneable
	{
		public PXFace()
		{
		}

		public PXFace(IPXVertex v1, IPXVertex v2, IPXVertex v3)
		{
			this.Vertex1 = v1;
			this.Vertex2 = v2;
			this.Vertex3 = v3;
		}

		public IPXVertex Vertex1 { get; set; }
		public IPXVertex Vertex2 { get; set; }
		public IPXVertex Vertex3 { get; set; }

		object ICloneable.Clone()
		{
			// The clone refers to the same three vertices as the source face.
			return new PXFace(this.Vertex1, this.Vertex2, this.Vertex3);
		}
	}

	// 材質
	internal class PXMaterial : PmxMaterial, IPXMaterial, ICloneable
	{
		public PXMaterial()
		{
			this.PXFaces = new List<IPXFace>();
			this.InitVectors();
		}

		/// <summary>
		/// The per-material face list of the base points at the source model's vertices, so it is
		/// dropped; the model rebuilds it from the flat index list when it needs it.
		/// </summary>
		public PXMaterial(PmxMaterial m)
			: base(m, false)
		{
			this.FaceList = null;
			this.PXFaces = new List<IPXFace>();
			this.InitVectors();
		}

		/// <summary>
		/// The face list is cloned; the faces still point at the same vertices.
		/// </summary>
		public PXMaterial(PXMaterial m)
			: base(m, false)
		{
			IPXMaterial s = m;
			IPXMaterial d = this;
			d.Diffuse = s.Diffuse.Clone();
			d.Specular = s.Specular.Clone();
			d.Ambient = s.Ambient.Clone();
			d.EdgeColor = s.EdgeColor.Clone();
			// The copied base colors are not used here; the interface-side colors are cloned from
			// the source instead.
			this.PXFaces = CP.CloneList(m.PXFaces);
		}

		void InitVectors()
		{
			IPXMaterial d = this;
			// Unlike the vertex, the material takes its interface-side colors from the base, so a
			// wrapped material starts with the base colors.
			d.Diffuse = (V4)this.Diffuse;
			d.Specular = (V3)this.Specular;
			d.Ambient = (V3)this.Ambient;
			d.EdgeColor = (V4)this.EdgeColor;
		}

		/// <summary>
		/// Builds the face list from the model's flat index list. start is the position of this
		/// material's first index there; FaceCount indices follow, three per face.
		/// </summary>
		public void UpdateFromBase(IPXPmx px, List<int> faceList, int start)
		{
			this.InitVectors();
			this.PXFaces.Clear();
			// FaceCount counts indices, so this loop stops before a trailing index that does not
			// make a whole triangle. For example, start 6 and FaceCount 7 give i = 6 and 9, which
			// is two faces, and index 12 is ignored. The loop also stops at the end of faceList.
			for (int i = start; i + 2 < start + this.FaceCount && i + 2 < faceList.Count; i += 3)
			{
				// An index outside the vertex list gives a null vertex, and ConvertToBase later
				// leaves that face out.
				var v1 = CP.InRange(px.Vertex, faceList[i]) ? px.Vertex[faceList[i]] : null;
				var v2 = CP.InRange(px.Vertex, faceList[i + 1]) ? px.Vertex[faceList[i + 1]] : null;
				var v3 = CP.InRange(px.Vertex, faceList[i + 2]) ? px.Vertex[faceList[i + 2]] : null;
				this.PXFaces.Add(new PXFace(v1, v2, v3));
			}
		}

		/// <summary>
		/// Appends this material's faces to the flat index list and sets FaceCount. A face with a
		/// vertex that is not in the table is left out.
		/// </summary>
		public void ConvertToBase(Dictionary<IPXVertex, int> vxTable, List<int> faceList)
		{
			IPXMaterial d = this;
			this.Diffuse = (SlimDX.Color4)d.Diffuse;
			this.Specular = (SlimDX.Color3)d.Specular;
			this.Ambient = (SlimDX.Color3)d.Ambient;
			this.EdgeColor = (SlimDX.Color4)d.EdgeColor;

			int count = 0;
			foreach (var f in this.PXFaces)
			{
				if (f == null || f.Vertex1 == null || f.Vertex2 == null || f.Vertex3 == null) continue;
				if (!vxTable.ContainsKey(f.Vertex1) || !vxTable.ContainsKey(f.Vertex2) || !vxTable.ContainsKey(f.Vertex3)) continue;
				faceList.Add(vxTable[f.Vertex1]);
				faceList.Add(vxTable[f.Vertex2]);
				faceList.Add(vxTable[f.Vertex3]);
				// FaceCount is kept as the number of indices, three per face, to match how
				// UpdateFromBase reads it.
				count += 3;
			}
			this.FaceCount = count;
			// The per-material face list is cleared so that only the flat index list describes
			// this material's faces.
			this.FaceList = null;
		}

		string IPXMaterial.Name
		{
			get { return base.Name; }
			set { base.Name = value; }
		}

		string IPXMaterial.NameE
		{
			get { return base.NameE; }
			set { base.NameE = value; }
		}

		V4 IPXMaterial.Diffuse { get; set; }
		V3 IPXMaterial.Specular { get; set; }
		V3 IPXMaterial.Ambient { get; set; }

		float IPXMaterial.Power
		{
			get { return base.Power; }
			set { base.Power = value; }
		}

		bool IPXMaterial.BothDraw
		{
			get { return GetFlag(MaterialFlags.DrawBoth); }
			set { SetFlag(MaterialFlags.DrawBoth, value); }
		}

		bool IPXMaterial.Shadow
		{
			get { return GetFlag(MaterialFlags.Shadow); }
			set { SetFlag(MaterialFlags.Shadow, value); }
		}

		bool IPXMaterial.SelfShadowMap
		{
			get { return GetFlag(MaterialFlags.SelfShadowMap); }
			set { SetFlag(MaterialFlags.SelfShadowMap, value); }
		}

		bool IPXMaterial.SelfShadow
		{
			get { return GetFlag(MaterialFlags.SelfShadow); }
			set { SetFlag(MaterialFlags.SelfShadow, value); }
		}

		bool IPXMaterial.VertexColor
		{
			get { return GetFlag(MaterialFlags.VertexColor); }
			set { SetFlag(MaterialFlags.VertexColor, value); }
		}

		/// <summary>
		/// Point and line drawing are flag bits in the base; neither bit set means triangles.
		/// </summary>
		PrimitiveType IPXMaterial.PrimitiveType
		{
			get
			{
				// When both bits are set, Point wins.
				if (GetFlag(MaterialFlags.PointDraw)) return PrimitiveType.Point;
				if (GetFlag(MaterialFlags.LineDraw)) return PrimitiveType.Line;
				return PrimitiveType.Tri;
			}
			set
			{
				// Both bits are written every time, so setting Tri clears them both.
				SetFlag(MaterialFlags.PointDraw, value == PrimitiveType.Point);
				SetFlag(MaterialFlags.LineDraw, value == PrimitiveType.Line);
			}
		}

		bool IPXMaterial.Edge
		{
			get { return GetFlag(MaterialFlags.Edge); }
			set { SetFlag(MaterialFlags.Edge, value); }
		}

		V4 IPXMaterial.EdgeColor { get; set; }

		float IPXMaterial.EdgeSize
		{
			get { return base.EdgeSize; }
			set { base.EdgeSize = value; }
		}

		string IPXMaterial.Tex
		{
			get { return base.Tex; }
			set { base.Tex = value; }
		}

		string IPXMaterial.Sphere
		{
			get { return base.Sphere; }
			set { base.Sphere = value; }
		}

		SphereType IPXMaterial.SphereMode
		{
			get { return (SphereType)base.SphereMode; }
			set { base.SphereMode = (SphereModeType)value; }
		}

		string IPXMaterial.Toon
		{
			get { return base.Toon; }
			set { base.Toon = value; }
		}

		string IPXMaterial.Memo
		{
			get { return base.Memo; }
			set { base.Memo = value; }
		}

		public List<IPXFace> PXFaces { get; private set; }
		IList<IPXFace> IPXMaterial.Faces { get { return this.PXFaces; } }

		object ICloneable.Clone()
		{
			return new PXMaterial(this);
		}
	}

	// IK リンク
	internal class PXIKLink : PmxIK.IKLink, IPXIKLink, ICloneable
	{
		public PXIKLink()
		{
			(this as IPXIKLink).Low = new V3();
			(this as IPXIKLink).High = new V3();
		}

		public PXIKLink(PmxIK.IKLink link)
			: base(link)
		{
			(this as IPXIKLink).Low = new V3();
			(this as IPXIKLink).High = new V3();
		}

		/// <summary>
		/// The bone reference is shared with the source link; the limits are cloned.
		/// </summary>
		public PXIKLink(PXIKLink link)
			: base(link)
		{
			(this as IPXIKLink).Bone = (link as IPXIKLink).Bone;
			(this as IPXIKLink).Low = (link as IPXIKLink).Low.Clone();
			(this as IPXIKLink).High = (link as IPXIKLink).High.Clone();
		}

		public void UpdateFromBase(IPXPmx px)
		{
			(this as IPXIKLink).Low = (V3)this.Low;
			(this as IPXIKLink).High = (V3)this.High;
			(this as IPXIKLink).Bone = CP.InRange(px.Bone, this.Bone) ? px.Bone[this.Bone] : null;
		}

		public void ConvertToBase(Dictionary<IPXBone, int> bxTable)
		{
			this.Low = (SlimDX.Vector3)(this as IPXIKLink).Low;
			this.High = (SlimDX.Vector3)(this as IPXIKLink).High;
			if (bxTable != null)
			{
				var bone = (this as IPXIKLink).Bone;
				// A null or unknown bone is written as -1. A null table keeps the old index.
				this.Bone = bone == null || !bxTable.ContainsKey(bone) ? -1 : bxTable[bone];
			}
		}

		IPXBone IPXIKLink.Bone { get; set; }

		bool IPXIKLink.IsLimit
		{
			get { return base.IsLimit; }
			set { base.IsLimit = value; }
		}

		V3 IPXIKLink.Low { get; set; }
		V3 IPXIKLink.High { get; set; }

		object ICloneable.Clone()
		{
			return new PXIKLink(this);
		}
	}

	// IK（ボーンが持つ）
	internal class PXIK : IPXIK, ICloneable
	{
		public PXIK()
		{
			this.PXLinks = new List<IPXIKLink>();
			this.LoopCount = 0;
			// A new IK has no target, no links and zero loops.
			this.Angle = 1.0f;
		}

		/// <summary>
		/// The target is shared with the source; the links are cloned.
		/// </summary>
		public PXIK(PXIK ik)
		{
			this.Target = ik.Target;
			this.LoopCount = ik.LoopCount;
			this.Angle = ik.Angle;
			// The cloned links keep references to the same bones.
			this.PXLinks = CP.CloneList(ik.PXLinks);
		}

		public void UpdateFromBase(PmxIK ik, IPXPmx px)
		{
			this.Target = CP.InRange(px.Bone, ik.Target) ? px.Bone[ik.Target] : null;
			this.LoopCount = ik.LoopCount;
			this.Angle = ik.Angle;
			this.PXLinks.Clear();
			foreach (var link in ik.LinkList)
			{
				var l = new PXIKLink(link);
				l.UpdateFromBase(px);
				this.PXLinks.Add(l);
			}
		}

		/// <summary>
		/// Writes target, loop count, angle and links into ik. Links of another implementation are
		/// copied into new base links.
		/// </summary>
		public void ConvertToBase(PmxIK ik, Dictionary<IPXBone, int> bxTable)
		{
			if (bxTable != null)
			{
				ik.Target = this.Target == null || !bxTable.ContainsKey(this.Target) ? -1 : bxTable[this.Target];
			}
			ik.LoopCount = this.LoopCount;
			ik.Angle = this.Angle;
			// The base link list is rebuilt whole, and the PXIKLink objects themselves become its
			// entries.
			ik.LinkList.Clear();
			foreach (var link in this.PXLinks)
			{
				var l = link as PXIKLink;
				if (l == null)
				{
					// The copied link shares the Low and High objects of the foreign link.
					l = new PXIKLink();
					(l as IPXIKLink).Bone = link.Bone;
					(l as IPXIKLink).IsLimit = link.IsLimit;
					(l as IPXIKLink).Low = link.Low;
					(l as IPXIKLink).High = link.High;
				}
				l.ConvertToBase(bxTable);
				ik.LinkList.Add(l);
			}
		}

		public IPXBone Target { get; set; }
		public int LoopCount { get; set; }
		public float Angle { get; set; }
		public List<IPXIKLink> PXLinks { get; private set; }
		IList<IPXIKLink> IPXIK.Links { get { return this.PXLinks; } }

		object ICloneable.Clone()
		{
			return new PXIK(this);
		}
	}

	// ボーン
	internal class PXBone : PmxBone, IPXBone, ICloneable
	{
		public PXBone()
		{
			this.PXIK = new PXIK();
			this.InitVectors();
		}

		public PXBone(PmxBone b)
			: base(b, false)
		{
			// The IK stays empty until UpdateFromBase fills it from the base IK.
			this.PXIK = new PXIK();
			this.InitVectors();
		}

		/// <summary>
		/// Parent, tail, append parent and the IK target stay shared references; the vectors and
		/// the IK links are copied.
		/// </summary>
		public PXBone(PXBone b)
			: base(b, false)
		{
			IPXBone s = b;
			IPXBone d = this;
			d.Position = s.Position.Clone();
			d.ToOffset = s.ToOffset.Clone();
			d.FixAxis = s.FixAxis.Clone();
			d.Parent = s.Parent;
			d.ToBone = s.ToBone;
			d.AppendParent = s.AppendParent;
			// This copies the IK from the plugin-side PXIK of the source, not from its base IK.
			this.PXIK = new PXIK(b.PXIK);
		}

		void InitVectors()
		{
			IPXBone d = this;
			d.Position = (V3)this.Position;
			d.ToOffset = (V3)this.To_Offset;
			d.FixAxis = (V3)this.Axis;
		}

		public PXIK PXIK { get; private set; }

		public void UpdateFromBase(IPXPmx px)
		{
			IPXBone d = this;
			this.InitVectors();
			d.Parent = CP.InRange(px.Bone, this.Parent) ? px.Bone[this.Parent] : null;
			// When the ToBone flag is clear, the stored tail index is ignored and the tail comes
			// from ToOffset.
			d.ToBone = GetFlag(BoneFlags.ToBone) && CP.InRange(px.Bone, this.To_Bone) ? px.Bone[this.To_Bone] : null;
			d.AppendParent = CP.InRange(px.Bone, this.AppendParent) ? px.Bone[this.AppendParent] : null;
			this.PXIK.UpdateFromBase(this.IK, px);
		}

		/// <summary>
		/// A null tail bone means the tail is given by ToOffset.
		/// </summary>
		public void ConvertToBase(Dictionary<IPXBone, int> bxTable)
		{
			IPXBone d = this;
			this.Position = (SlimDX.Vector3)d.Position;
			this.To_Offset = (SlimDX.Vector3)d.ToOffset;
			this.Axis = (SlimDX.Vector3)d.FixAxis;
			if (bxTable != null)
			{
				this.Parent = d.Parent == null || !bxTable.ContainsKey(d.Parent) ? -1 : bxTable[d.Parent];
				// A null tail bone becomes -1, and the line below also clears the ToBone flag.
				this.To_Bone = d.ToBone == null || !bxTable.ContainsKey(d.ToBone) ? -1 : bxTable[d.ToBone];
				this.AppendParent = d.AppendParent == null || !bxTable.ContainsKey(d.AppendParent) ? -1 : bxTable[d.AppendParent];
			}
			// The flag follows the reference, so setting ToBone to null switches the tail to
			// ToOffset.
			SetFlag(BoneFlags.ToBone, d.ToBone != null);
			this.PXIK.ConvertToBase(this.IK, bxTable);
		}

		string IPXBone.Name
		{
			get { return base.Name; }
			set { base.Name = value; }
		}

		string IPXBone.NameE
		{
			get { return base.NameE; }
			set { base.NameE = value; }
		}

		V3 IPXBone.Position { get; set; }
		IPXBone IPXBone.Parent { get; set; }
		IPXBone IPXBone.ToBone { get; set; }
		V3 IPXBone.ToOffset { get; set; }

		bool IPXBone.IsRotation
		{
			get { return GetFlag(BoneFlags.Rotation); }
			set { SetFlag(BoneFlags.Rotation, value); }
		}

		bool IPXBone.IsTranslation
		{
			get { return GetFlag(BoneFlags.Translation); }
			set { SetFlag(BoneFlags.Translation, value); }
		}

		bool IPXBone.Visible
		{
			get { return GetFlag(BoneFlags.Visible); }
			set { SetFlag(BoneFlags.Visible, value); }
		}

		bool IPXBone.Controllable
		{
			get { return GetFlag(BoneFlags.Enable); }
			set { SetFlag(BoneFlags.Enable, value); }
		}

		bool IPXBone.IsIK
		{
			get { return GetFlag(BoneFlags.IK); }
			set { SetFlag(BoneFlags.IK, value); }
		}

		bool IPXBone.IsAppendLocal
		{
			get { return GetFlag(BoneFlags.AppendLocal); }
			set { SetFlag(BoneFlags.AppendLocal, value); }
		}

		bool IPXBone.IsAppendRotation
		{
			get { return GetFlag(BoneFlags.AppendRotation); }
			set { SetFlag(BoneFlags.AppendRotation, value); }
		}

		bool IPXBone.IsAppendTranslation
		{
			get { return GetFlag(BoneFlags.AppendTranslation); }
			set { SetFlag(BoneFlags.AppendTranslation, value); }
		}

		bool IPXBone.IsFixAxis
		{
			get { return GetFlag(BoneFlags.FixAxis); }
			set { SetFlag(BoneFlags.FixAxis, value); }
		}

		bool IPXBone.IsLocalFrame
		{
			get { return GetFlag(BoneFlags.LocalFrame); }
			set { SetFlag(BoneFlags.LocalFrame, value); }
		}

		bool IPXBone.IsAfterPhysics
		{
			get { return GetFlag(BoneFlags.AfterPhysics); }
			set { SetFlag(BoneFlags.AfterPhysics, value); }
		}

		bool IPXBone.IsExternal
		{
			get { return GetFlag(BoneFlags.ExtParent); }
			set { SetFlag(BoneFlags.ExtParent, value); }
		}

		int IPXBone.Level
		{
			get { return base.Level; }
			set { base.Level = value; }
		}

		IPXBone IPXBone.AppendParent { get; set; }

		float IPXBone.AppendRatio
		{
			get { return base.AppendRatio; }
			set { base.AppendRatio = value; }
		}

		V3 IPXBone.FixAxis { get; set; }

		int IPXBone.ExternalKey
		{
			get { return base.ExtKey; }
			set { base.ExtKey = value; }
		}

		IPXIK IPXBone.IK
		{
			get { return this.PXIK; }
		}

		/// <summary>
		/// Same mapping as the CPlugin bone: the flags are reset to a plain bone before the kind is
		/// applied.
		/// </summary>
		void IPXBone.SetPMDBoneKind(PEPlugin.Pmd.BoneKind kind)
		{
			IPXBone d = this;
			// Only these seven flags are reset. The append translation, local, external and other
			// flags keep their values.
			d.IsRotation = true;
			d.Visible = true;
			d.Controllable = true;
			d.IsTranslation = false;
			d.IsIK = false;
			d.IsAppendRotation = false;
			d.IsFixAxis = false;

			switch (kind)
			{
				case PEPlugin.Pmd.BoneKind.RotateMove:
					d.IsTranslation = true;
					break;

				case PEPlugin.Pmd.BoneKind.IK:
					d.IsTranslation = true;
					d.IsIK = true;
					// Level changes only for IK and RotateEffect; every other kind keeps the
					// current Level.
					d.Level = 1;
					break;

				case PEPlugin.Pmd.BoneKind.RotateEffect:
					d.IsAppendRotation = true;
					d.Level = 2;
					break;

				case PEPlugin.Pmd.BoneKind.IKTo:
				case PEPlugin.Pmd.BoneKind.Unvisible:
					d.Visible = false;
					break;

				case PEPlugin.Pmd.BoneKind.Twist:
					d.IsFixAxis = true;
					break;

				case PEPlugin.Pmd.BoneKind.RotateRatio:
					d.IsAppendRotation = true;
					// Clearing the tail bone here also clears the ToBone flag on the next
					// ConvertToBase.
					d.ToBone = null;
					d.Visible = false;
					break;
			}
		}

		/// <summary>
		/// The local Z is made orthogonal to X, so LocalZ may differ from the z passed in.
		/// </summary>
		void IPXBone.SetLocalAxis(V3 x, V3 z)
		{
			this.LocalX = (SlimDX.Vector3)x;
			this.LocalZ = (SlimDX.Vector3)z;
			this.NormalizeLocal();
		}

		void IPXBone.GetLocalAxis(out V3 x, out V3 y, out V3 z)
		{
			// Normalizing changes the stored axes, so reading them also updates the base.
			this.NormalizeLocal();
			x = (V3)this.LocalX;
			y = (V3)this.LocalY;
			z = (V3)this.LocalZ;
		}

		object ICloneable.Clone()
		{
			return new PXBone(this);
		}
	}

	// 頂点モーフ
	internal class PXVertexMorphOffset : PmxVertexMorph, IPXVertexMorphOffset, ICloneable
	{
		public PXVertexMorphOffset()
		{
			(this as IPXVertexMorphOffset).Offset = new V3();
		}

		public PXVertexMorphOffset(PmxVertexMorph m)
			: base(m)
		{
			(this as IPXVertexMorphOffset).Offset = new V3();
		}

		public PXVertexMorphOffset(PXVertexMorphOffset m)
			: base(m)
		{
			(this as IPXVertexMorphOffset).Vertex = (m as IPXVertexMorphOffset).Vertex;
			(this as IPXVertexMorphOffset).Offset = (m as IPXVertexMorphOffset).Offset.Clone();
		}

		public void UpdateFromBase(IPXPmx px)
		{
			(this as IPXVertexMorphOffset).Offset = (V3)this.Offset;
			(this as IPXVertexMorphOffset).Vertex = CP.InRange(px.Vertex, this.Index) ? px.Vertex[this.Index] : null;
		}

		public void ConvertToBase(Dictionary<IPXVertex, int> vxTable)
		{
			this.Offset = (SlimDX.Vector3)(this as IPXVertexMorphOffset).Offset;
			if (vxTable != null)
			{
				var v = (this as IPXVertexMorphOffset).Vertex;
				this.Index = v == null || !vxTable.ContainsKey(v) ? -1 : vxTable[v];
			}
		}

		IPXVertex IPXVertexMorphOffset.Vertex { get; set; }
		V3 IPXVertexMorphOffset.Offset { get; set; }

		object ICloneable.Clone()
		{
			return new PXVertexMorphOffset(this);
		}
	}

	// UVモーフ
	internal class PXUVMorphOffset : PmxUVMorph, IPXUVMorphOffset, ICloneable
	{
		public PXUVMorphOffset()
		{
			(this as IPXUVMorphOffset).Offset = new V4();
		}

		public PXUVMorphOffset(PmxUVMorph m)
			: base(m)
		{
			(this as IPXUVMorphOffset).Offset = new V4();
		}

		public PXUVMorphOffset(PXUVMorphOffset m)
			: base(m)
		{
			(this as IPXUVMorphOffset).Vertex = (m as IPXUVMorphOffset).Vertex;
			(this as IPXUVMorphOffset).Offset = (m as IPXUVMorphOffset).Offset.Clone();
		}

		public void UpdateFromBase(IPXPmx px)
		{
			(this as IPXUVMorphOffset).Offset = (V4)this.Offset;
			(this as IPXUVMorphOffset).Vertex = CP.InRange(px.Vertex, this.Index) ? px.Vertex[this.Index] : null;
		}

		public void ConvertToBase(Dictionary<IPXVertex, int> vxTable)
		{
			this.Offset = (SlimDX.Vector4)(this as IPXUVMorphOffset).Offset;
			if (vxTable != null)
			{
				var v = (this as IPXUVMorphOffset).Vertex;
				this.Index = v == null || !vxTable.ContainsKey(v) ? -1 : vxTable[v];
			}
		}

		IPXVertex IPXUVMorphOffset.Vertex { get; set; }
		V4 IPXUVMorphOffset.Offset { get; set; }

		object ICloneable.Clone()
		{
			return new PXUVMorphOffset(this);
		}
	}

	// ボーンモーフ
	internal class PXBoneMorphOffset : PmxBoneMorph, IPXBoneMorphOffset, ICloneable
	{
		public PXBoneMorphOffset()
		{
			(this as IPXBoneMorphOffset).Translation = new V3();
			(this as IPXBoneMorphOffset).Rotation = new Q();
		}

		public PXBoneMorphOffset(PmxBoneMorph m)
			: base(m)
		{
			(this as IPXBoneMorphOffset).Translation = new V3();
			(this as IPXBoneMorphOffset).Rotation = new Q();
		}

		public PXBoneMorphOffset(PXBoneMorphOffset m)
			: base(m)
		{
			(this as IPXBoneMorphOffset).Bone = (m as IPXBoneMorphOffset).Bone;
			(this as IPXBoneMorphOffset).Translation = (m as IPXBoneMorphOffset).Translation.Clone();
			(this as IPXBoneMorphOffset).Rotation = (m as IPXBoneMorphOffset).Rotation.Clone();
		}

		public void UpdateFromBase(IPXPmx px)
		{
			(this as IPXBoneMorphOffset).Translation = (V3)this.Translation;
			(this as IPXBoneMorphOffset).Rotation = (Q)this.Rotaion;
			(this as IPXBoneMorphOffset).Bone = CP.InRange(px.Bone, this.Index) ? px.Bone[this.Index] : null;
		}

		public void ConvertToBase(Dictionary<IPXBone, int> bxTable)
		{
			this.Translation = (SlimDX.Vector3)(this as IPXBoneMorphOffset).Translation;
			this.Rotaion = (SlimDX.Quaternion)(this as IPXBoneMorphOffset).Rotation;
			if (bxTable != null)
			{
				var b = (this as IPXBoneMorphOffset).Bone;
				this.Index = b == null || !bxTable.ContainsKey(b) ? -1 : bxTable[b];
			}
		}

		IPXBone IPXBoneMorphOffset.Bone { get; set; }
		V3 IPXBoneMorphOffset.Translation { get; set; }
		Q IPXBoneMorphOffset.Rotation { get; set; }

		object ICloneable.Clone()
		{
			return new PXBoneMorphOffset(this);
		}
	}

	// モーフ
	internal class PXMorph : PmxMorph, IPXMorph, ICloneable
	{
		public PXMorph()
		{
			this.PXOffsets = new List<IPXMorphOffset>();
		}

		public PXMorph(PmxMorph m)
			: base(m, false)
		{
			this.PXOffsets = new List<IPXMorphOffset>();
		}

		/// <summary>
		/// The offsets are cloned; what they point at is shared.
		/// </summary>
		public PXMorph(PXMorph m)
			: base(m, false)
		{
			// Each offset is cloned through its own ICloneable, so only the offset classes above
			// are copied as their own types.
			this.PXOffsets = CP.CloneList(m.PXOffsets);
		}

		/// <summary>
		/// Rebuilds the offsets from the base offset list, each resolved against px.
		/// </summary>
		public void UpdateFromBase(IPXPmx px)
		{
			this.PXOffsets.Clear();
			// A base offset of a type not listed below gets no wrapper and is dropped from the
			// plugin side.
			foreach (var o in this.OffsetList)
			{
				if (o is PmxVertexMorph)
				{
					var x = new PXVertexMorphOffset(o as PmxVertexMorph);
					x.UpdateFromBase(px);
					this.PXOffsets.Add(x);
				}
				else if (o is PmxUVMorph)
				{
					var x = new PXUVMorphOffset(o as PmxUVMorph);
					x.UpdateFromBase(px);
					this.PXOffsets.Add(x);
				}
				else if (o is PmxBoneMorph)
				{
					var x = new PXBoneMorphOffset(o as PmxBoneMorph);
					x.UpdateFromBase(px);
					this.PXOffsets.Add(x);
				}
				else if (o is PmxMaterialMorph)
				{
					var x = new PXMaterialMorphOffset(o as PmxMaterialMorph);
					x.UpdateFromBase(px);
					this.PXOffsets.Add(x);
				}
				else if (o is PmxGroupMorph)
				{
					var x = new PXGroupMorphOffset(o as PmxGroupMorph);
					x.UpdateFromBase(px);
					this.PXOffsets.Add(x);
				}
				else if (o is PmxImpulseMorph)
				{
					var x = new PXImpulseMorphOffset(o as PmxImpulseMorph);
					x.UpdateFromBase(px);
					this.PXOffsets.Add(x);
				}
			}
		}

		/// <summary>
		/// Rebuilds the base offset list from the offsets. Offsets of another implementation are
		/// left out.
		/// </summary>
		public void ConvertToBase(Dictionary<IPXVertex, int> vxTable, Dictionary<IPXMaterial, int> mtxTable, Dictionary<IPXBone, int> bxTable,
			Dictionary<IPXMorph, int> mxTable, Dictionary<IPXBody, int> bdxTable)
		{
			// The base offset list is rebuilt whole, and the wrapper objects themselves become its
			// entries.
			this.OffsetList.Clear();
			foreach (var o in this.PXOffsets)
			{
				if (o is PXVertexMorphOffset) { (o as PXVertexMorphOffset).ConvertToBase(vxTable); this.OffsetList.Add(o as PXVertexMorphOffset); }
				else if (o is PXUVMorphOffset) { (o as PXUVMorphOffset).ConvertToBase(vxTable); this.OffsetList.Add(o as PXUVMorphOffset); }
				else if (o is PXBoneMorphOffset) { (o as PXBoneMorphOffset).ConvertToBase(bxTable); this.OffsetList.Add(o as PXBoneMorphOffset); }
				else if (o is PXMaterialMorphOffset) { (o as PXMaterialMorphOffset).ConvertToBase(mtxTable); this.OffsetList.Add(o as PXMaterialMorphOffset); }
				else if (o is PXGroupMorphOffset) { (o as PXGroupMorphOffset).ConvertToBase(mxTable); this.OffsetList.Add(o as PXGroupMorphOffset); }
				else if (o is PXImpulseMorphOffset) { (o as PXImpulseMorphOffset).ConvertToBase(bdxTable); this.OffsetList.Add(o as PXImpulseMorphOffset); }
			}
		}

		string IPXMorph.Name
		{
			get { return base.Name; }
			set { base.Name = value; }
		}

		string IPXMorph.NameE
		{
			get { return base.NameE; }
			set { base.NameE = value; }
		}

		int IPXMorph.Panel
		{
			get { return base.Panel; }
			set { base.Panel = value; }
		}

		MorphKind IPXMorph.Kind
		{
			get
			{
				switch (base.Kind)
				{
					case OffsetKind.Group: return MorphKind.Group;
					case OffsetKind.Bone: return MorphKind.Bone;
					case OffsetKind.UV: return MorphKind.UV;
					case OffsetKind.UVA1: return MorphKind.UVA1;
					case OffsetKind.UVA2: return MorphKind.UVA2;
					case OffsetKind.UVA3: return MorphKind.UVA3;
					case OffsetKind.UVA4: return MorphKind.UVA4;
					case OffsetKind.Material: return MorphKind.Material;
					case OffsetKind.Flip: return MorphKind.Flip;
					case OffsetKind.Impulse: return MorphKind.Impulse;
					// A base kind not listed here is reported as Vertex.
					default: return MorphKind.Vertex;
				}
			}
			set
			{
				switch (value)
				{
					case MorphKind.Group: base.Kind = OffsetKind.Group; break;
					case MorphKind.Bone: base.Kind = OffsetKind.Bone; break;
					case MorphKind.UV: base.Kind = OffsetKind.UV; break;
					case MorphKind.UVA1: base.Kind = OffsetKind.UVA1; break;
					case MorphKind.UVA2: base.Kind = OffsetKind.UVA2; break;
					case MorphKind.UVA3: base.Kind = OffsetKind.UVA3; break;
					case MorphKind.UVA4: base.Kind = OffsetKind.UVA4; break;
					case MorphKind.Material: base.Kind = OffsetKind.Material; break;
					case MorphKind.Flip: base.Kind = OffsetKind.Flip; break;
					case MorphKind.Impulse: base.Kind = OffsetKind.Impulse; break;
					// A kind not listed here is stored as Vertex.
					default: base.Kind = OffsetKind.Vertex; break;
				}
			}
		}

		bool IPXMorph.IsVertex { get { return (this as IPXMorph).Kind == MorphKind.Vertex; } }
		bool IPXMorph.IsBone { get { return (this as IPXMorph).Kind == MorphKind.Bone; } }
		bool IPXMorph.IsMaterial { get { return (this as IPXMorph).Kind == MorphKind.Material; } }
		bool IPXMorph.IsGroup { get { return (this as IPXMorph).Kind == MorphKind.Group; } }
		bool IPXMorph.IsFlip { get { return (this as IPXMorph).Kind == MorphKind.Flip; } }
		bool IPXMorph.IsImpulse { get { return (this as IPXMorph).Kind == MorphKind.Impulse; } }

		bool IPXMorph.IsUV
		{
			get
			{
				var k = (this as IPXMorph).Kind;
				// The four extra UV channels count as UV morphs too.
				return k == MorphKind.UV || k == MorphKind.UVA1 || k == MorphKind.UVA2 || k == MorphKind.UVA3 || k == MorphKind.UVA4;
			}
		}

		public List<IPXMorphOffset> PXOffsets { get; private set; }
		IList<IPXMorphOffset> IPXMorph.Offsets { get { return this.PXOffsets; } }

		object ICloneable.Clone()
		{
			return new PXMorph(this);
		}
	}

	/// <summary>
	/// IPXPmx の実装クラス。PmxLib のモデルを継承し、プラグイン側の参照型リストを持つ。
	/// 基底のリストとプラグイン側のリストは同じ要素オブジェクトを持ち、ConvertToBase でプラグイン側から
	/// 基底（インデックス参照）へ、UpdateFromBase で基底からプラグイン側へ写す。
	/// </summary>
	internal class PXPmx : PmxEditor.PmxS, IPXPmx, ICloneable
	{
		public PXPmx()
		{
			this.PXVertex = new List<IPXVertex>();
			this.PXMaterial = new List<IPXMaterial>();
			this.PXBone = new List<IPXBone>();
			this.PXMorph = new List<IPXMorph>();
			this.PXNode = new List<IPXNode>();
			this.PXBody = new List<IPXBody>();
			this.PXJoint = new List<IPXJoint>();
			this.PXSoftBody = new List<IPXSoftBody>();
			// The base lists are wrapped, and the plugin-side lists and PXHeader are set, before
			// any other constructor body runs.
			this.ReplaceElements(this);
			this.UpdateFromBase();
		}

		/// <summary>
		/// Builds the plugin model from a copy of pmx; pmx itself is not changed.
		/// </summary>
		public PXPmx(PmxLib.Pmx pmx)
			: this()
		{
			// This runs after this() has already wrapped the empty model, so the lists are
			// replaced a second time with wrapped copies of pmx.
			this.ReplaceElements(pmx);
			this.UpdateFromBase();
		}

		/// <summary>
		/// Copy constructor. The source is converted to base form first, so the copy holds the
		/// plugin-side edits of the source.
		/// </summary>
		public PXPmx(PXPmx px)
			: this()
		{
			// This writes into the source's base lists; its plugin-side lists and references are
			// left as they were.
			px.ConvertToBase(PmxUpdateObject.All, null, true);
			this.ReplaceElements(px);
			this.UpdateFromBase();
		}

		/// <summary>
		/// Replaces the base lists with wrapped copies of the elements of src.
		/// </summary>
		void ReplaceElements(PmxLib.Pmx src)
		{
			// All new lists are built before any list is replaced, so src may be this model
			// itself.
			var vertex = src.VertexList.Select(v => (PmxVertex)new PXVertex(v)).ToList();
			var face = new List<int>(src.FaceList);
			var material = src.MaterialList.Select(m => (PmxMaterial)new PXMaterial(m)).ToList();
			var bone = src.BoneList.Select(b => (PmxBone)new PXBone(b)).ToList();
			var morph = src.MorphList.Select(m => (PmxMorph)new PXMorph(m)).ToList();
			var node = src.NodeList.Select(n => (PmxNode)new PXNode(n)).ToList();
			var body = src.BodyList.Select(b => (PmxBody)new PXBody(b)).ToList();
			var joint = src.JointList.Select(j => (PmxJoint)new PXJoint(j)).ToList();
			var softBody = src.SoftBodyList.Select(b => (PmxSoftBody)new PXSoftBody(b)).ToList();

			// When src is this model, the header, model info and path are already in place and are
			// not copied onto themselves.
			if (src != this)
			{
				this.Header.FromHeader(src.Header);
				this.ModelInfo.FromModelInfo(src.ModelInfo);
				this.FilePath = src.FilePath;
			}
			SetList(this.VertexList, vertex);
			SetList(this.FaceList, face);
			SetList(this.MaterialList, material);
			SetList(this.BoneList, bone);
			SetList(this.MorphList, morph);
			SetList(this.NodeList, node);
			SetList(this.BodyList, body);
			SetList(this.JointList, joint);
			SetList(this.SoftBodyList, softBody);
		}

		/// <summary>
		/// Rebuilds the plugin-side lists from the base lists and resolves every index into an
		/// object reference. Plugin-side edits not yet converted are lost.
		/// </summary>
		public void UpdateFromBase()
		{
			this.PXHeader = new PXHeader(this.Header);
			this.PXModelInfo = new PXModelInfo(this.ModelInfo);
			// The plugin-side lists are filled before any element is resolved, because the element
			// UpdateFromBase methods index px.Bone and px.Vertex, which are these lists.
			SetList(this.PXVertex, this.VertexList.Cast<IPXVertex>());
			SetList(this.PXMaterial, this.MaterialList.Cast<IPXMaterial>());
			SetList(this.PXBone, this.BoneList.Cast<IPXBone>());
			SetList(this.PXMorph, this.MorphList.Cast<IPXMorph>());
			SetList(this.PXNode, this.NodeList.Cast<IPXNode>());
			SetList(this.PXBody, this.BodyList.Cast<IPXBody>());
			SetList(this.PXJoint, this.JointList.Cast<IPXJoint>());
			SetList(this.PXSoftBody, this.SoftBodyList.Cast<IPXSoftBody>());

			// Every base element is cast to its wrapper type here, so each base list must hold
			// only wrappers. That is why every load path runs ReplaceElements before this method;
			// a plain base element would throw an InvalidCastException.
			foreach (PXVertex v in this.VertexList) v.UpdateFromBase(this);
			int start = 0;
			foreach (PXMaterial m in this.MaterialList)
			{
				m.UpdateFromBase(this, this.FaceList, start);
				// This advances by the stored FaceCount, not by the faces actually built. A short
				// index list then gives fewer faces but does not shift the start of later
				// materials. With FaceCounts 6 and 3, the first material reads indices 0..5 and
				// the second reads 6..8.
				start += m.FaceCount;
			}
			foreach (PXBone b in this.BoneList) b.UpdateFromBase(this);
			foreach (PXMorph m in this.MorphList) m.UpdateFromBase(this);
			foreach (PXNode n in this.NodeList) n.UpdateFromBase(this);
			foreach (PXBody b in this.BodyList) b.UpdateFromBase(this);
			foreach (PXJoint j in this.JointList) j.UpdateFromBase(this);
			foreach (PXSoftBody b in this.SoftBodyList) b.UpdateFromBase(this);
			// The system nodes are found in the node list by their flag, so they are wrappers too.
			this.PXRootNode = this.RootNode as IPXNode;
			this.PXExpressionNode = this.ExpNode as IPXNode;
		}

		/// <summary>
		/// Writes the plugin-side lists back into the base lists as index data. The base lists are
		/// rebuilt whole whatever part obj names, so every part stays consistent; obj and indices
		/// only say which part the caller reads afterwards. Elements of another implementation
		/// (for example from another model's builder) are copied into this model's element types.
		/// </summary>
		/// <param name="createTable">true to rebuild the object-to-index tables from the current lists</param>
		public void ConvertToBase(PmxUpdateObject obj, int[] indices = null, bool createTable = true)
		{
			// Foreign elements are dropped before the tables are built. References to them then
			// miss the tables and are written as -1.
			this.ToOwnElements();
			// With createTable false, the tables from the previous call are reused, so the
			// plugin-side lists must not have changed since then or the indices will be wrong. The
			// tables are always built on the first call.
			if (createTable || this.m_vxTable == null)
			{
				this.m_vxTable = CP.ListToTable(this.PXVertex);
				this.m_mtxTable = CP.ListToTable(this.PXMaterial);
				this.m_bxTable = CP.ListToTable(this.PXBone);
				this.m_mxTable = CP.ListToTable(this.PXMorph);
				this.m_bdxTable = CP.ListToTable(this.PXBody);
			}

			// The index list is built fresh and appended in material order. Each material's
			// indices therefore start where the previous material's FaceCount ended, which is the
			// layout UpdateFromBase reads back.
			var faces = new List<int>();
			foreach (PXVertex v in this.PXVertex) v.ConvertToBase(this.m_bxTable);
			foreach (PXMaterial m in this.PXMaterial) m.ConvertToBase(this.m_vxTable, faces);
			foreach (PXBone b in this.PXBone) b.ConvertToBase(this.m_bxTable);
			foreach (PXMorph m in this.PXMorph) m.ConvertToBase(this.m_vxTable, this.m_mtxTable, this.m_bxTable, this.m_mxTable, this.m_bdxTable);
			foreach (PXNode n in this.PXNode) n.ConvertToBase(this.m_bxTable, this.m_mxTable);
			foreach (PXBody b in this.PXBody) b.ConvertToBase(this.m_bxTable);
			foreach (PXJoint j in this.PXJoint) j.ConvertToBase(this.m_bdxTable);
			foreach (PXSoftBody b in this.PXSoftBody) b.ConvertToBase(this.m_vxTable, this.m_mtxTable, this.m_bdxTable);

			// The base lists receive the same element objects the plugin side holds, now carrying
			// index data.
			SetList(this.VertexList, this.PXVertex.Cast<PmxVertex>());
			SetList(this.FaceList, faces);
			SetList(this.MaterialList, this.PXMaterial.Cast<PmxMaterial>());
			SetList(this.BoneList, this.PXBone.Cast<PmxBone>());
			SetList(this.MorphList, this.PXMorph.Cast<PmxMorph>());
			SetList(this.NodeList, this.PXNode.Cast<PmxNode>());
			SetList(this.BodyList, this.PXBody.Cast<PmxBody>());
			SetList(this.JointList, this.PXJoint.Cast<PmxJoint>());
			SetList(this.SoftBodyList, this.PXSoftBody.Cast<PmxSoftBody>());
		}

		/// <summary>
		/// Only this model's element types can be written back. An element made by another
		/// implementation's builder is not one of them and is skipped.
		/// </summary>
		void ToOwnElements()
		{
			this.PXVertex.RemoveAll(x => !(x is PXVertex));
			this.PXMaterial.RemoveAll(x => !(x is PXMaterial));
			this.PXBone.RemoveAll(x => !(x is PXBone));
			this.PXMorph.RemoveAll(x => !(x is PXMorph));
			this.PXNode.RemoveAll(x => !(x is PXNode));
			this.PXBody.RemoveAll(x => !(x is PXBody));
			this.PXJoint.RemoveAll(x => !(x is PXJoint));
			this.PXSoftBody.RemoveAll(x => !(x is PXSoftBody));
		}

		/// <summary>
		/// Fills list with items. The items are taken first, so items may be read from list itself.
		/// </summary>
		static void SetList<T>(List<T> list, IEnumerable<T> items)
		{
			// The items are materialized first; clearing list before enumerating would empty a
			// source that reads from list.
			var a = items.ToList();
			list.Clear();
			// Capacity only grows here, so a shorter refill keeps the larger buffer.
			list.Capacity = Math.Max(list.Capacity, a.Count);
			list.AddRange(a);
		}

		Dictionary<IPXVertex, int> m_vxTable;
		Dictionary<IPXMaterial, int> m_mtxTable;
		Dictionary<IPXBone, int> m_bxTable;
		Dictionary<IPXMorph, int> m_mxTable;
		Dictionary<IPXBody, int> m_bdxTable;

		public PXHeader PXHeader { get; private set; }
		public PXModelInfo PXModelInfo { get; private set; }
		public List<IPXVertex> PXVertex { get; private set; }
		public List<IPXMaterial> PXMaterial { get; private set; }
		public List<IPXBone> PXBone { get; private set; }
		public List<IPXMorph> PXMorph { get; private set; }
		public IPXNode PXRootNode { get; private set; }
		public IPXNode PXExpressionNode { get; private set; }
		public List<IPXNode> PXNode { get; private set; }
		public List<IPXBody> PXBody { get; private set; }
		public List<IPXJoint> PXJoint { get; private set; }
		public List<IPXSoftBody> PXSoftBody { get; private set; }

		#region IPXPmx メンバ

		IPXHeader IPXPmx.Header { get { return this.PXHeader; } }
		IPXModelInfo IPXPmx.ModelInfo { get { return this.PXModelInfo; } }
		IList<IPXVertex> IPXPmx.Vertex { get { return this.PXVertex; } }
		IList<IPXMaterial> IPXPmx.Material { get { return this.PXMaterial; } }
		IList<IPXBone> IPXPmx.Bone { get { return this.PXBone; } }
		IList<IPXMorph> IPXPmx.Morph { get { return this.PXMorph; } }
		IPXNode IPXPmx.RootNode { get { return this.PXRootNode; } }
		IPXNode IPXPmx.ExpressionNode { get { return this.PXExpressionNode; } }
		IList<IPXNode> IPXPmx.Node { get { return this.PXNode; } }
		IList<IPXBody> IPXPmx.Body { get { return this.PXBody; } }
		IList<IPXJoint> IPXPmx.Joint { get { return this.PXJoint; } }
		IList<IPXSoftBody> IPXPmx.SoftBody { get { return this.PXSoftBody; } }

		/// <summary>
		/// Drops references to elements that are no longer in the model: they become null.
		/// </summary>
		void IPXPmx.Normalize()
		{
			// The round trip turns a reference to a removed element into index -1, and -1 resolves
			// back to null.
			this.ConvertToBase(PmxUpdateObject.All, null, true);
			this.UpdateFromBase();
		}

		IPXPrimitiveBuilder IPXPmx.Primitive
		{
			get { return new PXPrimitiveBuilder(this); }
		}

		void IPXPmx.Clear()
		{
			this.Clear();
			// The base Clear leaves base elements that are not wrappers, so they are rewrapped
			// before UpdateFromBase casts them.
			this.ReplaceElements(this);
			this.UpdateFromBase();
		}

		string IPXPmx.FilePath
		{
			get { return this.FilePath; }
			set { this.FilePath = value; }
		}

		void IPXPmx.FromFile(string path)
		{
			this.FromFile(path);
			// The base load fills the lists with plain base elements, which must be wrapped before
			// UpdateFromBase.
			this.ReplaceElements(this);
			this.UpdateFromBase();
		}

		void IPXPmx.ToFile(string path)
		{
			// Plugin-side edits reach the file only through this conversion.
			this.ConvertToBase(PmxUpdateObject.All, null, true);
			this.ToFile(path);
		}

		void IPXPmx.FromStream(System.IO.Stream s)
		{
			this.FromStreamEx(s, null);
			this.ReplaceElements(this);
			this.UpdateFromBase();
		}

		void IPXPmx.ToStream(System.IO.Stream s)
		{
			this.ConvertToBase(PmxUpdateObject.All, null, true);
			this.ToStreamEx(s, null);
		}

		#endregion

		object ICloneable.Clone()
		{
			return new PXPmx(this);
		}
	}
}
