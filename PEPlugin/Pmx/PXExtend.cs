/*
 * Lets plugin interfaces work with node frames, node elements, rigid bodies, joints, soft bodies
 * and anchors through object references instead of the integer indices kept by the PmxLib base
 * types. Each wrapper holds two views. One is the inherited index fields and SlimDX vectors. The
 * other is interface-side references and vector properties. UpdateFromBase fills the reference
 * view by looking indices up in the model's collections, storing null where the range test fails;
 * ConvertToBase writes back, turning each reference into an index through a lookup table and
 * storing -1 for null or unlisted objects. Edits to the converted members on one view reach the
 * other only when the matching call runs, so UpdateFromBase needs the model's collections already
 * filled, and ConvertToBase needs tables built from the final element order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PmxLib;
using PEPlugin.SDX;

namespace PEPlugin.Pmx
{
	// ノードフレーム
	internal class PXNode : PmxNode, IPXNode, ICloneable
	{
		public PXNode()
		{
			this.PXItems = new List<IPXNodeItem>();
		}

		/// <summary>
		/// Starts with an empty item list even though the copied base node may hold elements;
		/// UpdateFromBase must run to build the items.
		/// </summary>
		public PXNode(PmxNode n) : base(n, false)
		{
			this.PXItems = new List<IPXNodeItem>();
		}

		/// <summary>
		/// Builds the item list from the source's items rather than sharing the source's list
		/// object.
		/// </summary>
		public PXNode(PXNode n) : base(n, false)
		{
			this.PXItems = CP.CloneList(n.PXItems);
		}

		/// <summary>
		/// Rebuilds PXItems from ElementList, making a bone wrapper for bone elements and a morph
		/// wrapper for morph elements, each resolving its own index against px. For example,
		/// elements [Bone 5, Morph 2] give item 0 referring to px.Bone[5] and item 1 to
		/// px.Morph[2], or null for either index that fails the range test.
		/// </summary>
		public void UpdateFromBase(PXPmx px)
		{
			// Clearing first makes a repeated call replace the items instead of appending a second
			// set.
			this.PXItems.Clear();
			this.PXItems.Capacity = this.ElementList.Count;
			for(int i=0;i<this.ElementList.Count;i++)
			{
				if(this.ElementList[i].ElementType == ElementType.Bone)
				{
					this.PXItems.Add(new PXBoneNodeItem(this.ElementList[i]));
					(this.PXItems[i] as PXBoneNodeItem).UpdateFromBase(px);
				}
				else if(this.ElementList[i].ElementType == ElementType.Morph)
				{
					this.PXItems.Add(new PXMorphNodeItem(this.ElementList[i]));
					(this.PXItems[i] as PXMorphNodeItem).UpdateFromBase(px);
				}
			}
		}

		/// <summary>
		/// Rebuilds ElementList from PXItems. Each item first rewrites its own Index from the
		/// matching table, and then the item object itself is added, so afterwards the base list
		/// and PXItems hold the same instances. Items that report neither bone nor morph are left
		/// out.
		/// </summary>
		public void ConvertToBase(Dictionary<IPXBone, int> bxTable, Dictionary<IPXMorph, int> mxTable)
		{
			this.ElementList.Clear();
			this.ElementList.Capacity = this.PXItems.Count;
			for(int i=0;i<this.PXItems.Count;i++)
			{
				if(this.PXItems[i].IsBone)
				{
					(this.PXItems[i] as PXBoneNodeItem).ConvertToBase(bxTable);
					this.ElementList.Add(this.PXItems[i] as PXBoneNodeItem);
				}
				else if(this.PXItems[i].IsMorph)
				{
					(this.PXItems[i] as PXMorphNodeItem).ConvertToBase(mxTable);
					this.ElementList.Add(this.PXItems[i] as PXMorphNodeItem);
				}
			}
		}

		/// <summary>
		/// Name and NameE read and write the inherited fields directly, so they need no conversion
		/// step.
		/// </summary>
		string IPXNode.Name
		{
			get { return base.Name; }
			set { base.Name = value; }
		}

		string IPXNode.NameE
		{
			get { return base.NameE; }
			set { base.NameE = value; }
		}

		/// <summary>
		/// The list object is assigned only in constructors; UpdateFromBase clears and refills the
		/// same list. Callers editing it through Items change PXItems directly, and those edits
		/// reach ElementList only through ConvertToBase.
		/// </summary>
		public List<IPXNodeItem> PXItems { get; private set; }
		IList<IPXNodeItem> IPXNode.Items { get { return this.PXItems; } }
		object ICloneable.Clone()
		{
			return new PXNode(this);
		}
		public PXNode Clone()
		{
			return new PXNode(this);
		}
	}

	// ノードフレーム要素(ボーン)
	internal class PXBoneNodeItem : PmxNode.NodeElement, IPXBoneNodeItem, ICloneable
	{
		public PXBoneNodeItem()
		{
			base.ElementType = PmxNode.ElementType.Bone;
		}

		/// <summary>
		/// ElementType is forced to Bone even if the source element had another kind.
		/// </summary>
		public PXBoneNodeItem(PmxNode.NodeElement n)
			: base(n)
		{
			base.ElementType = PmxNode.ElementType.Bone;
		}

		/// <summary>
		/// The copy shares the source's bone object instead of duplicating it.
		/// </summary>
		public PXBoneNodeItem(PXBoneNodeItem item) : base(item)
		{
			(this as IPXBoneNodeItem).Bone = (item as IPXBoneNodeItem).Bone;
			base.ElementType = PmxNode.ElementType.Bone;
		}

		/// <summary>
		/// If Index passes the range test against px.Bone, the bone at that position is taken;
		/// otherwise the reference becomes null, as it would for an Index of -1.
		/// </summary>
		public void UpdateFromBase(IPXPmx px)
		{
			(this as IPXBoneNodeItem).Bone = CP.InRange(px.Bone, this.Index) ? px.Bone[this.Index] : null;
		}

		/// <summary>
		/// A null table leaves Index unchanged. With a table {boneA: 0, boneB: 3}, a reference to
		/// boneB gives Index 3, while a null reference or a bone not in the table gives -1.
		/// </summary>
		public void ConvertToBase(Dictionary<IPXBone, int> bxTable)
		{
			if(bxTable != null)
			{
				var bone = (this as IPXBoneNodeItem).Bone;
				this.Index = bone == null || !bxTable.ContainsKey(bone) ? -1 : bxTable[bone];
			}
		}

		/// <summary>
		/// The reference is stored apart from the inherited Index, and the two agree only right
		/// after UpdateFromBase or ConvertToBase.
		/// </summary>
		IPXBone IPXBoneNodeItem.Bone { get; set; }
		/// <summary>
		/// These fixed flags let PXNode.ConvertToBase pick the matching cast without a type test.
		/// </summary>
		bool IPXNodeItem.IsBone { get { return true; } }
		bool IPXNodeItem.IsMorph { get { return false; } }
		IPXBoneNodeItem IPXNodeItem.BoneItem { get { return this; } }
		IPXMorphNodeItem IPXNodeItem.MorphItem { get { return null; } }
		object ICloneable.Clone()
		{
			return new PXBoneNodeItem(this);
		}
		public PXBoneNodeItem Clone()
		{
			return new PXBoneNodeItem(this);
		}
	}

	// ノードフレーム要素(モーフ)
	internal class PXMorphNodeItem : PmxNode.NodeElement, IPXMorphNodeItem, ICloneable
	{
		public PXMorphNodeItem()
		{
			base.ElementType = PmxNode.ElementType.Morph;
		}

		/// <summary>
		/// ElementType is forced to Morph whatever the source element's kind was.
		/// </summary>
		public PXMorphNodeItem(PmxNode.NodeElement n)
			: base(n)
		{
			base.ElementType = PmxNode.ElementType.Morph;
		}

		/// <summary>
		/// The copy shares the source's morph object.
		/// </summary>
		public PXMorphNodeItem(PXMorphNodeItem item)
			: base(item)
		{
			(this as IPXMorphNodeItem).Morph = (item as IPXMorphNodeItem).Morph;
			base.ElementType = PmxNode.ElementType.Morph;
		}

		/// <summary>
		/// Same lookup as the bone item, but against px.Morph; an index that fails the test gives
		/// null.
		/// </summary>
		public void UpdateFromBase(IPXPmx px)
		{
			(this as IPXMorphNodeItem).Morph = CP.InRange(px.Morph, this.Index) ? px.Morph[this.Index] : null;
		}

		/// <summary>
		/// Mapping rule matches the bone item: a null table keeps Index, and a null or unlisted
		/// morph gives -1.
		/// </summary>
		public void ConvertToBase(Dictionary<IPXMorph, int> mxTable)
		{
			if(mxTable != null)
			{
				var morph = (this as IPXMorphNodeItem).Morph;
				this.Index = morph == null || !mxTable.ContainsKey(morph) ? -1 : mxTable[morph];
			}
		}

		IPXMorph IPXMorphNodeItem.Morph { get; set; }
		bool IPXNodeItem.IsBone { get { return false; } }
		bool IPXNodeItem.IsMorph { get { return true; } }
		IPXBoneNodeItem IPXNodeItem.BoneItem { get { return null; } }
		IPXMorphNodeItem IPXNodeItem.MorphItem { get { return this; } }
		object ICloneable.Clone()
		{
			return new PXMorphNodeItem(this);
		}
		public PXMorphNodeItem Clone()
		{
			return new PXMorphNodeItem(this);
		}
	}

	// 剛体
	internal class PXBody : PmxBody, IPXBody, ICloneable
	{
		/// <summary>
		/// Each vector property gets its own object, so none is null before the first
		/// UpdateFromBase.
		/// </summary>
		public PXBody()
		{
			(this as IPXBody).Position = new V3();
			(this as IPXBody).Rotation = new V3();
			(this as IPXBody).BoxSize = new V3();
		}

		/// <summary>
		/// The vectors start fresh rather than from b's values; UpdateFromBase copies the inherited
		/// position, rotation and box size into them.
		/// </summary>
		public PXBody(PmxBody b)
			: base(b, false)
		{
			(this as IPXBody).Position = new V3();
			(this as IPXBody).Rotation = new V3();
			(this as IPXBody).BoxSize = new V3();
		}

		/// <summary>
		/// The bone reference is shared, while each vector goes through its Clone call instead of
		/// sharing the source's object.
		/// </summary>
		public PXBody(PXBody b)
			: base(b, false)
		{
			(this as IPXBody).Bone = (b as IPXBody).Bone;

			(this as IPXBody).Position = (b as IPXBody).Position.Clone();
			(this as IPXBody).Rotation = (b as IPXBody).Rotation.Clone();
			(this as IPXBody).BoxSize = (b as IPXBody).BoxSize.Clone();
		}

		/// <summary>
		/// Takes the three inherited SlimDX vectors into the interface vectors, then resolves the
		/// bone index against px.Bone, giving null when it fails the range test.
		/// </summary>
		public void UpdateFromBase(IPXPmx px)
		{
			(this as IPXBody).Position = (V3)this.Position;
			(this as IPXBody).Rotation = (V3)this.Rotation;
			(this as IPXBody).BoxSize = (V3)this.BoxSize;

			(this as IPXBody).Bone = CP.InRange(px.Bone, this.Bone) ? px.Bone[this.Bone] : null;
		}

		public void ConvertToBase(Dictionary<IPXBone, int> bxTable)
		{
			// The vectors are written back even when bxTable is null; only the bone index depends
			// on the table.
			this.Position = (SlimDX.Vector3)(this as IPXBody).Position;
			this.Rotation = (SlimDX.Vector3)(this as IPXBody).Rotation;
			this.BoxSize = (SlimDX.Vector3)(this as IPXBody).BoxSize;

			// With no table the inherited bone index stays as it was; otherwise a null or unlisted
			// bone becomes -1.
			if(bxTable != null)
			{
				var bone = (this as IPXBody).Bone;
				this.Bone = bone == null || !bxTable.ContainsKey(bone) ? -1 : bxTable[bone];
			}
		}

		string IPXBody.Name
		{
			get { return base.Name; }
			set { base.Name = value; }
		}

		string IPXBody.NameE
		{
			get { return base.NameE; }
			set { base.NameE = value; }
		}

		/// <summary>
		/// The enum casts map by underlying value, so the plugin and PmxLib enums must keep
		/// matching numeric values; the same holds for BoxKind.
		/// </summary>
		PEPlugin.Pmd.BodyMode IPXBody.Mode
		{
			get { return (PEPlugin.Pmd.BodyMode)base.Mode; }
			set { base.Mode = (PmxBody.ModeType)value; }
		}

		IPXBone IPXBody.Bone { get; set; }

		int IPXBody.Group
		{
			get { return base.Group; }
			set { base.Group = value; }
		}

		bool[] IPXBody.PassGroup { get { return base.PassGroup.Flags; } }

		PEPlugin.Pmd.BodyBoxKind IPXBody.BoxKind
		{
			get { return (PEPlugin.Pmd.BodyBoxKind)base.BoxType; }
			set { base.BoxType = (PmxBody.BoxKind)value; }
		}

		/// <summary>
		/// These vectors are separate storage from the inherited Position, Rotation and BoxSize,
		/// and are copied across only by UpdateFromBase and ConvertToBase.
		/// </summary>
		V3 IPXBody.BoxSize { get; set; }
		V3 IPXBody.Position { get; set; }
		V3 IPXBody.Rotation { get; set; }

		float IPXBody.Mass
		{
			get { return base.Mass; }
			set { base.Mass = value; }
		}

		float IPXBody.PositionDamping
		{
			get { return base.PositionDamping; }
			set { base.PositionDamping = value; }
		}

		float IPXBody.RotationDamping
		{
			get { return base.RotationDamping; }
			set { base.RotationDamping = value; }
		}

		float IPXBody.Restitution
		{
			get { return base.Restitution; }
			set { base.Restitution = value; }
		}

		float IPXBody.Friction
		{
			get { return base.Friction; }
			set { base.Friction = value; }
		}
		object ICloneable.Clone()
		{
			return new PXBody(this);
		}
		public PXBody Clone()
		{
			return new PXBody(this);
		}
	}

	// ジョイント
	internal class PXJoint : PmxJoint, IPXJoint, ICloneable
	{
		/// <summary>
		/// All eight vector properties get objects so they are not null before UpdateFromBase.
		/// </summary>
		public PXJoint()
		{
			(this as IPXJoint).Position = new V3();
			(this as IPXJoint).Rotation = new V3();
			(this as IPXJoint).Limit_MoveLow = new V3();
			(this as IPXJoint).Limit_MoveHigh = new V3();
			(this as IPXJoint).Limit_AngleLow = new V3();
			(this as IPXJoint).Limit_AngleHigh = new V3();
			(this as IPXJoint).SpringConst_Move = new V3();
			(this as IPXJoint).SpringConst_Rotate = new V3();
		}

		public PXJoint(PmxJoint j)
			: base(j, false)
		{
			(this as IPXJoint).Position = new V3();
			(this as IPXJoint).Rotation = new V3();
			(this as IPXJoint).Limit_MoveLow = new V3();
			(this as IPXJoint).Limit_MoveHigh = new V3();
			(this as IPXJoint).Limit_AngleLow = new V3();
			(this as IPXJoint).Limit_AngleHigh = new V3();
			(this as IPXJoint).SpringConst_Move = new V3();
			(this as IPXJoint).SpringConst_Rotate = new V3();
		}

		/// <summary>
		/// Both body references are shared with the source, and the eight vectors go through their
		/// Clone calls.
		/// </summary>
		public PXJoint(PXJoint j)
			: base(j, false)
		{
			(this as IPXJoint).BodyA = (j as IPXJoint).BodyA;
			(this as IPXJoint).BodyB = (j as IPXJoint).BodyB;

			(this as IPXJoint).Position = (j as IPXJoint).Position.Clone();
			(this as IPXJoint).Rotation = (j as IPXJoint).Rotation.Clone();
			(this as IPXJoint).Limit_MoveLow = (j as IPXJoint).Limit_MoveLow.Clone();
			(this as IPXJoint).Limit_MoveHigh = (j as IPXJoint).Limit_MoveHigh.Clone();
			(this as IPXJoint).Limit_AngleLow = (j as IPXJoint).Limit_AngleLow.Clone();
			(this as IPXJoint).Limit_AngleHigh = (j as IPXJoint).Limit_AngleHigh.Clone();
			(this as IPXJoint).SpringConst_Move = (j as IPXJoint).SpringConst_Move.Clone();
			(this as IPXJoint).SpringConst_Rotate = (j as IPXJoint).SpringConst_Rotate.Clone();
		}

		/// <summary>
		/// Copies the eight inherited vectors into the interface ones; the inherited spring values
		/// are named SpConst_Move and SpConst_Rotate. Each end body is then resolved on its own
		/// against px.Body, so one end can be null while the other is set.
		/// </summary>
		public void UpdateFromBase(IPXPmx px)
		{
			(this as IPXJoint).Position = (V3)this.Position;
			(this as IPXJoint).Rotation = (V3)this.Rotation;
			(this as IPXJoint).Limit_MoveLow = (V3)this.Limit_MoveLow;
			(this as IPXJoint).Limit_MoveHigh = (V3)this.Limit_MoveHigh;
			(this as IPXJoint).Limit_AngleLow = (V3)this.Limit_AngleLow;
			(this as IPXJoint).Limit_AngleHigh = (V3)this.Limit_AngleHigh;
			(this as IPXJoint).SpringConst_Move = (V3)this.SpConst_Move;
			(this as IPXJoint).SpringConst_Rotate = (V3)this.SpConst_Rotate;

			(this as IPXJoint).BodyA = CP.InRange(px.Body, this.BodyA) ? px.Body[this.BodyA] : null;
			(this as IPXJoint).BodyB = CP.InRange(px.Body, this.BodyB) ? px.Body[this.BodyB] : null;
		}

		/// <summary>
		/// The table maps bodies, not bones. With {bodyP: 2}, a joint whose BodyA is bodyP and
		/// whose BodyB is unlisted gets BodyA 2 and BodyB -1. The vectors are written back even
		/// when the table is null.
		/// </summary>
		public void ConvertToBase(Dictionary<IPXBody, int> bxTable)
		{
			this.Position = (SlimDX.Vector3)(this as IPXJoint).Position;
			this.Rotation = (SlimDX.Vector3)(this as IPXJoint).Rotation;
			this.Limit_MoveLow = (SlimDX.Vector3)(this as IPXJoint).Limit_MoveLow;
			this.Limit_MoveHigh = (SlimDX.Vector3)(this as IPXJoint).Limit_MoveHigh;
			this.Limit_AngleLow = (SlimDX.Vector3)(this as IPXJoint).Limit_AngleLow;
			this.Limit_AngleHigh = (SlimDX.Vector3)(this as IPXJoint).Limit_AngleHigh;
			this.SpConst_Move = (SlimDX.Vector3)(this as IPXJoint).SpringConst_Move;
			this.SpConst_Rotate = (SlimDX.Vector3)(this as IPXJoint).SpringConst_Rotate;

			if(bxTable != null)
			{
				var bodyA = (this as IPXJoint).BodyA;
				this.BodyA = bodyA == null || !bxTable.ContainsKey(bodyA) ? -1 : bxTable[bodyA];
				var bodyB = (this as IPXJoint).BodyB;
				this.BodyB = bodyB == null || !bxTable.ContainsKey(bodyB) ? -1 : bxTable[bodyB];
			}
		}

		string IPXJoint.Name
		{
			get { return base.Name; }
			set { base.Name = value; }
		}

		string IPXJoint.NameE
		{
			get { return base.NameE; }
			set { base.NameE = value; }
		}

		IPXBody IPXJoint.BodyA { get; set; }
		IPXBody IPXJoint.BodyB { get; set; }

		/// <summary>
		/// Kind is cast by numeric value between the two enums, which must stay in step.
		/// </summary>
		PEPlugin.Pmx.JointKind IPXJoint.Kind { get { return (PEPlugin.Pmx.JointKind)base.Kind; } set { base.Kind = (PmxJoint.JointKind)value; } }
		/// <summary>
		/// These eight vectors are stored apart from the inherited fields and sync only through
		/// UpdateFromBase and ConvertToBase.
		/// </summary>
		V3 IPXJoint.Position { get; set; }
		V3 IPXJoint.Rotation { get; set; }
		V3 IPXJoint.Limit_MoveLow { get; set; }
		V3 IPXJoint.Limit_MoveHigh { get; set; }
		V3 IPXJoint.Limit_AngleLow { get; set; }
		V3 IPXJoint.Limit_AngleHigh { get; set; }
		V3 IPXJoint.SpringConst_Move { get; set; }
		V3 IPXJoint.SpringConst_Rotate { get; set; }
		object ICloneable.Clone()
		{
			return new PXJoint(this);
		}
		public PXJoint Clone()
		{
			return new PXJoint(this);
		}
	}

	// ソフトボディ
	internal class PXSoftBody : PmxSoftBody, IPXSoftBody, ICloneable
	{
		public PXSoftBody()
		{
			this.PXAnchors = new List<IPXSoftBodyAnchor>();
			this.PXPins = new List<IPXVertex>();
		}

		/// <summary>
		/// Anchor and pin lists start empty even when b holds some; UpdateFromBase builds them.
		/// </summary>
		public PXSoftBody(PmxSoftBody b)
			: base(b, false)
		{
			this.PXAnchors = new List<IPXSoftBodyAnchor>();
			this.PXPins = new List<IPXVertex>();
		}

		/// <summary>
		/// The material reference is shared, and the anchor and pin lists are built from the
		/// source's lists.
		/// </summary>
		public PXSoftBody(PXSoftBody b)
			: base(b, false)
		{
			(this as IPXSoftBody).Material = (b as IPXSoftBody).Material;

			this.PXAnchors = CP.CloneList(b.PXAnchors);
			this.PXPins = CP.CloneList(b.PXPins);
		}

		/// <summary>
		/// Resolves the material index, then rebuilds the anchor wrappers, then the pin list, all
		/// against px.
		/// </summary>
		public void UpdateFromBase(IPXPmx px)
		{
			(this as IPXSoftBody).Material = CP.InRange(px.Material, this.Material) ? px.Material[this.Material] : null;

			// Each call replaces the anchors with new wrappers, one per base anchor, each
			// resolving its own body and vertex.
			this.PXAnchors.Clear();
			this.PXAnchors.Capacity = this.BodyAnchorList.Count;
			for(int i=0;i<this.BodyAnchorList.Count;i++)
			{
				this.PXAnchors.Add(new PXSoftBodyAnchor(this.BodyAnchorList[i]));
				(this.PXAnchors[i] as PXSoftBodyAnchor).UpdateFromBase(px);
			}

			// One entry per base pin, null where the vertex index fails the range test, so pin
			// positions stay aligned with VertexPinList.
			this.PXPins.Clear();
			this.PXPins.Capacity = this.VertexPinList.Count;
			for(int i=0;i<this.VertexPinList.Count;i++)
			{
				var v = CP.InRange(px.Vertex, this.VertexPinList[i].Vertex) ? px.Vertex[this.VertexPinList[i].Vertex] : null;
				this.PXPins.Add(v);
			}
		}

		/// <summary>
		/// Each table guards its own part: the material needs mxTable, the anchors need both
		/// vxTable and bxTable, and the pins need vxTable. For example, with vxTable null the
		/// material index is still updated, but both base lists keep their previous contents.
		/// </summary>
		public void ConvertToBase(Dictionary<IPXVertex, int> vxTable, Dictionary<IPXMaterial, int> mxTable, Dictionary<IPXBody, int> bxTable)
		{
			if(mxTable != null)
			{
				var mat = (this as IPXSoftBody).Material;
				this.Material = mat == null || !mxTable.ContainsKey(mat) ? -1 : mxTable[mat];
			}
			if(vxTable != null && bxTable != null)
			{
				this.BodyAnchorList.Clear();
				this.BodyAnchorList.Capacity = this.PXAnchors.Count;
				for(int i=0;i<this.PXAnchors.Count;i++)
				{
					(this.PXAnchors[i] as PXSoftBodyAnchor).ConvertToBase(vxTable, bxTable);
					// The anchor wrappers themselves are stored into BodyAnchorList, so the base
					// list and PXAnchors then share instances.
					this.BodyAnchorList.Add(this.PXAnchors[i] as PXSoftBodyAnchor);
				}
			}
			if(vxTable != null)
			{
				this.VertexPinList.Clear();
				this.VertexPinList.Capacity = this.PXPins.Count;
				for(int i=0;i<this.PXPins.Count;i++)
				{
					// A fresh VertexPin is made for every entry, carrying only the vertex index.
					var pin = new VertexPin();
					var v = this.PXPins[i];
					// A null pin, or a vertex missing from vxTable, becomes -1; a vertex mapped to
					// 7 gives index 7.
					pin.Vertex = v == null || !vxTable.ContainsKey(v) ? -1 : vxTable[v];
					this.VertexPinList.Add(pin);
				}
			}
		}

		string IPXSoftBody.Name
		{
			get { return base.Name; }
			set { base.Name = value; }
		}

		string IPXSoftBody.NameE
		{
			get { return base.NameE; }
			set { base.NameE = value; }
		}

		/// <summary>
		/// Shape is cast by numeric value between the two enums.
		/// </summary>
		SoftBodyShape IPXSoftBody.Shape { get { return (SoftBodyShape)base.Shape; } set { base.Shape = (PmxSoftBody.ShapeKind)value; } }
		IPXMaterial IPXSoftBody.Material { get; set; }

		int IPXSoftBody.Group { get { return base.Group; } set { base.Group = value; } }
		bool[] IPXSoftBody.PassGroup { get { return base.PassGroup.Flags; } }

		bool IPXSoftBody.GenerateBendingLinks { get { return base.IsGenerateBendingLinks; } set { base.IsGenerateBendingLinks = value; } }
		bool IPXSoftBody.GenerateClusters { get { return base.IsGenerateClusters; } set { base.IsGenerateClusters = value; } }
		bool IPXSoftBody.RandomizeConstraints { get { return base.IsRandomizeConstraints; } set { base.IsRandomizeConstraints = value; } }

		int IPXSoftBody.BendingLinkDistance { get { return base.BendingLinkDistance; } set { base.BendingLinkDistance = value; } }
		int IPXSoftBody.ClusterCount { get { return base.ClusterCount; } set { base.ClusterCount = value; } }
		float IPXSoftBody.TotalMass { get { return base.TotalMass; } set { base.TotalMass = value; } }
		float IPXSoftBody.Margin { get { return base.Margin; } set { base.Margin = value; } }
		/// <summary>
		/// The configuration values pass straight through to base.Config and base.MaterialConfig,
		/// so they need no conversion step.
		/// </summary>
		int IPXSoftBody.AeroModel { get { return base.Config.AeroModel; } set { base.Config.AeroModel = value; } }
		float IPXSoftBody.VCF { get { return base.Config.VCF; } set { base.Config.VCF = value; } }
		float IPXSoftBody.DP { get { return base.Config.DP; } set { base.Config.DP = value; } }
		float IPXSoftBody.DG { get { return base.Config.DG; } set { base.Config.DG = value; } }
		float IPXSoftBody.LF { get { return base.Config.LF; } set { base.Config.LF = value; } }
		float IPXSoftBody.PR { get { return base.Config.PR; } set { base.Config.PR = value; } }
		float IPXSoftBody.VC { get { return base.Config.VC; } set { base.Config.VC = value; } }
		float IPXSoftBody.DF { get { return base.Config.DF; } set { base.Config.DF = value; } }
		float IPXSoftBody.MT { get { return base.Config.MT; } set { base.Config.MT = value; } }
		float IPXSoftBody.CHR { get { return base.Config.CHR; } set { base.Config.CHR = value; } }
		float IPXSoftBody.KHR { get { return base.Config.KHR; } set { base.Config.KHR = value; } }
		float IPXSoftBody.SHR { get { return base.Config.SHR; } set { base.Config.SHR = value; } }
		float IPXSoftBody.AHR { get { return base.Config.AHR; } set { base.Config.AHR = value; } }
		float IPXSoftBody.SRHR_CL { get { return base.Config.SRHR_CL; } set { base.Config.SRHR_CL = value; } }
		float IPXSoftBody.SKHR_CL { get { return base.Config.SKHR_CL; } set { base.Config.SKHR_CL = value; } }
		float IPXSoftBody.SSHR_CL { get { return base.Config.SSHR_CL; } set { base.Config.SSHR_CL = value; } }
		float IPXSoftBody.SR_SPLT_CL { get { return base.Config.SR_SPLT_CL; } set { base.Config.SR_SPLT_CL = value; } }
		float IPXSoftBody.SK_SPLT_CL { get { return base.Config.SK_SPLT_CL; } set { base.Config.SK_SPLT_CL = value; } }
		float IPXSoftBody.SS_SPLT_CL { get { return base.Config.SS_SPLT_CL; } set { base.Config.SS_SPLT_CL = value; } }
		int IPXSoftBody.V_IT { get { return base.Config.V_IT; } set { base.Config.V_IT = value; } }
		int IPXSoftBody.P_IT { get { return base.Config.P_IT; } set { base.Config.P_IT = value; } }
		int IPXSoftBody.D_IT { get { return base.Config.D_IT; } set { base.Config.D_IT = value; } }
		int IPXSoftBody.C_IT { get { return base.Config.C_IT; } set { base.Config.C_IT = value; } }
		float IPXSoftBody.LST { get { return base.MaterialConfig.LST; } set { base.MaterialConfig.LST = value; } }
		float IPXSoftBody.AST { get { return base.MaterialConfig.AST; } set { base.MaterialConfig.AST = value; } }
		float IPXSoftBody.VST { get { return base.MaterialConfig.VST; } set { base.MaterialConfig.VST = value; } }

		/// <summary>
		/// Anchors returns this same list, so caller edits land here and reach BodyAnchorList only
		/// through ConvertToBase.
		/// </summary>
		public List<IPXSoftBodyAnchor> PXAnchors { get; private set; }
		IList<IPXSoftBodyAnchor> IPXSoftBody.Anchors { get { return this.PXAnchors; } }

		/// <summary>
		/// Entries can be null where a pin's vertex was not resolved.
		/// </summary>
		public List<IPXVertex> PXPins { get; private set; }
		IList<IPXVertex> IPXSoftBody.Pins { get { return this.PXPins; } }
		object ICloneable.Clone()
		{
			return new PXSoftBody(this);
		}
		public PXSoftBody Clone()
		{
			return new PXSoftBody(this);
		}
	}

	// アンカー
	internal class PXSoftBodyAnchor : PmxSoftBody.BodyAnchor, IPXSoftBodyAnchor, ICloneable
	{
		public PXSoftBodyAnchor()
		{
		}

		public PXSoftBodyAnchor(PmxSoftBody.BodyAnchor ac)
			: base(ac)
		{
		}

		/// <summary>
		/// Copies both the inherited integer indices and the interface references, so both views
		/// match the source.
		/// </summary>
		public PXSoftBodyAnchor(PXSoftBodyAnchor ac)
			: base(ac)
		{
			this.Body = ac.Body;
			this.Vertex = ac.Vertex;
			(this as IPXSoftBodyAnchor).Body = (ac as IPXSoftBodyAnchor).Body;
			(this as IPXSoftBodyAnchor).Vertex = (ac as IPXSoftBodyAnchor).Vertex;
		}

		/// <summary>
		/// Body and vertex are resolved independently against px.Body and px.Vertex, either
		/// becoming null when its index fails the range test.
		/// </summary>
		public void UpdateFromBase(IPXPmx px)
		{
			(this as IPXSoftBodyAnchor).Body = CP.InRange(px.Body, this.Body) ? px.Body[this.Body] : null;
			(this as IPXSoftBodyAnchor).Vertex = CP.InRange(px.Vertex, this.Vertex) ? px.Vertex[this.Vertex] : null;
			(this as IPXSoftBodyAnchor).Near = this.IsNear;
		}

		/// <summary>
		/// A null table leaves the matching index unchanged; a null or unlisted object gives -1.
		/// IsNear is written whatever tables are given.
		/// </summary>
		public void ConvertToBase(Dictionary<IPXVertex, int> vxTable, Dictionary<IPXBody, int> bxTable)
		{
			if(bxTable != null)
			{
				var body = (this as IPXSoftBodyAnchor).Body;
				this.Body = body == null || !bxTable.ContainsKey(body) ? -1 : bxTable[body];
			}
			if(vxTable != null)
			{
				var v = (this as IPXSoftBodyAnchor).Vertex;
				this.Vertex = v == null || !vxTable.ContainsKey(v) ? -1 : vxTable[v];
			}
			this.IsNear = (this as IPXSoftBodyAnchor).Near;
		}

		/// <summary>
		/// The body and vertex references are stored apart from the inherited integer fields, but
		/// Near is not: it reads and writes IsNear directly.
		/// </summary>
		IPXBody IPXSoftBodyAnchor.Body { get; set; }
		IPXVertex IPXSoftBodyAnchor.Vertex { get; set; }
		bool IPXSoftBodyAnchor.Near { get { return this.IsNear; } set { this.IsNear = value; } }
		object ICloneable.Clone()
		{
			return new PXSoftBodyAnchor(this);
		}
		public PXSoftBodyAnchor Clone()
		{
			return new PXSoftBodyAnchor(this);
		}
	}
}
