using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Windows.Forms;

using SlimDX;

using PEPlugin.Pmx;
using PEPlugin.SDX;
using PmxLib;
using StreamHelper = PmxLib.PmxStreamHelper;

namespace PXCPlugin.Pmx
{
	/// <summary>
	/// Model held as object graphs, not indices: vertices, faces, bones, morphs, nodes, bodies and
	/// joints point at each other directly. Indices exist only in the reference tables, which map
	/// each object to its position in its list, and in the file stream.
	/// </summary>
	sealed class PXCPmx : IPXPmx, ICloneable
	{
		const string RootNodeName = "Root";
		const string ExpNodeName = "表情";

		const string PmxKey = "PMX ";

		/// <summary>
		/// The m_*Table maps go stale whenever a list is edited. CreateRefIndexTable or
		/// Normalize(true, ...) must run before any lookup that has to match the current lists.
		/// </summary>
		Dictionary<IPXVertex, int> m_vxTable;
		Dictionary<IPXMaterial, int> m_mtxTable;
		Dictionary<IPXBone, int> m_bxTable;
		Dictionary<IPXMorph, int> m_mxTable;
		Dictionary<IPXBody, int> m_bdxTable;

		/// <summary>
		/// Built lazily by SystemToonTable. Shared by every instance.
		/// </summary>
		static Dictionary<string, int> m_systemToonTable;

		// Constructor

		public PXCPmx()
		{
			// Each list and node must exist before Clear runs below, because Clear fills them in
			// place rather than replacing them.
			this.PXHeader = new PXCHeader();
			this.PXModelInfo = new PXCModelInfo();
			this.PXVertex = new List<IPXVertex>();
			this.PXMaterial = new List<IPXMaterial>();
			this.PXBone = new List<IPXBone>();
			this.PXMorph = new List<IPXMorph>();
			this.PXRootNode = new PXCNode();
			this.PXRootNode.IsSystem = true;
			this.PXExpressionNode = new PXCNode();
			this.PXExpressionNode.IsSystem = true;
			this.PXNode = new List<IPXNode>();
			this.PXBody = new List<IPXBody>();
			this.PXJoint = new List<IPXJoint>();
			this.PXSoftBody = new List<IPXSoftBody>();
			this.Primitive = null;

			(this as IPXPmx).Clear();
		}

		// copy-constructor
		public PXCPmx(PXCPmx pmx)
		{
			// These tables are built from the source model's lists before cloning. They map each
			// source object to its index, and the same index then picks the clone out of the new
			// lists. This relies on CloneList keeping order and length.
			this.m_vxTable = CP.ListToTable(pmx.PXVertex);
			this.m_mtxTable = CP.ListToTable(pmx.PXMaterial);
			this.m_bxTable = CP.ListToTable(pmx.PXBone);
			this.m_mxTable = CP.ListToTable(pmx.PXMorph);
			this.m_bdxTable = CP.ListToTable(pmx.PXBody);

			this.PXHeader = pmx.PXHeader.Clone();
			this.PXModelInfo = pmx.PXModelInfo.Clone();
			this.PXVertex = CP.CloneList(pmx.PXVertex);
			this.PXMaterial = CP.CloneList(pmx.PXMaterial);
			this.PXBone = CP.CloneList(pmx.PXBone);
			this.PXMorph = CP.CloneList(pmx.PXMorph);
			this.PXRootNode = pmx.PXRootNode.Clone();
			this.PXExpressionNode = pmx.PXExpressionNode.Clone();
			this.PXNode = CP.CloneList(pmx.PXNode);
			this.PXBody = CP.CloneList(pmx.PXBody);
			this.PXJoint = CP.CloneList(pmx.PXJoint);
			this.PXSoftBody = CP.CloneList(pmx.PXSoftBody);

			// Each relink pass below swaps a reference to a source object for its clone at the
			// same index. A reference to an object that is not in the source list is left pointing
			// at that outside object.
			for (int vi = 0; vi < this.PXVertex.Count; vi++)
			{
				IPXVertex vx = this.PXVertex[vi];
				if (vx.Bone1 != null)
				{
					if (this.m_bxTable.ContainsKey(vx.Bone1))
					{
						vx.Bone1 = this.PXBone[this.m_bxTable[vx.Bone1]];
					}
				}
				if (vx.Bone2 != null)
				{
					if (this.m_bxTable.ContainsKey(vx.Bone2))
					{
						vx.Bone2 = this.PXBone[this.m_bxTable[vx.Bone2]];
					}
				}
				if (vx.Bone3 != null)
				{
					if (this.m_bxTable.ContainsKey(vx.Bone3))
					{
						vx.Bone3 = this.PXBone[this.m_bxTable[vx.Bone3]];
					}
				}
				if (vx.Bone4 != null)
				{
					if (this.m_bxTable.ContainsKey(vx.Bone4))
					{
						vx.Bone4 = this.PXBone[this.m_bxTable[vx.Bone4]];
					}
				}
			}

			for (int mi = 0; mi < this.PXMaterial.Count; mi++)
			{
				IPXMaterial mat = this.PXMaterial[mi];
				for (int fi = 0; fi < mat.Faces.Count; fi++)
				{
					IPXFace face = mat.Faces[fi];
					if (face.Vertex1 != null)
					{
						if (this.m_vxTable.ContainsKey(face.Vertex1))
						{
							face.Vertex1 = this.PXVertex[this.m_vxTable[face.Vertex1]];
						}
					}
					if (face.Vertex2 != null)
					{
						if (this.m_vxTable.ContainsKey(face.Vertex2))
						{
							face.Vertex2 = this.PXVertex[this.m_vxTable[face.Vertex2]];
						}
					}
					if (face.Vertex3 != null)
					{
						if (this.m_vxTable.ContainsKey(face.Vertex3))
						{
							face.Vertex3 = this.PXVertex[this.m_vxTable[face.Vertex3]];
						}
					}
				}
			}

			for (int bi = 0; bi < this.PXBone.Count; bi++)
			{
				IPXBone bx = this.PXBone[bi];
				if (bx.Parent != null)
				{
					if (this.m_bxTable.ContainsKey(bx.Parent))
					{
						bx.Parent = this.PXBone[this.m_bxTable[bx.Parent]];
					}
				}
				if (bx.ToBone != null)
				{
					if (this.m_bxTable.ContainsKey(bx.ToBone))
					{
						bx.ToBone = this.PXBone[this.m_bxTable[bx.ToBone]];
					}
				}
				if (bx.AppendParent != null)
				{
					if (this.m_bxTable.ContainsKey(bx.AppendParent))
					{
						bx.AppendParent = this.PXBone[this.m_bxTable[bx.AppendParent]];
					}
				}
				// Read without a null check, so every bone is expected to carry an IK object even
				// when IsIK is false.
				IPXIK ik = bx.IK;
				if (ik.Target != null)
				{
					if (this.m_bxTable.ContainsKey(ik.Target))
					{
						ik.Target = this.PXBone[this.m_bxTable[ik.Target]];
					}
				}
				for (int li = 0; li < ik.Links.Count; li++)
				{
					IPXIKLink link = ik.Links[li];
					if (link.Bone != null)
					{
						if (this.m_bxTable.ContainsKey(link.Bone))
						{
							link.Bone = this.PXBone[this.m_bxTable[link.Bone]];
						}
					}
				}
			}

			for (int mi = 0; mi < this.PXMorph.Count; mi++)
			{
				IPXMorph mp = this.PXMorph[mi];
				// Only one kind is relinked per morph, chosen by the first matching Is* flag.
				if (mp.IsGroup)
				{
					for (int oi = 0; oi < mp.Offsets.Count; oi++)
					{
						IPXGroupMorphOffset off = mp.Offsets[oi] as IPXGroupMorphOffset;
						if (off.Morph != null)
						{
							if (this.m_mxTable.ContainsKey(off.Morph))
							{
								off.Morph = this.PXMorph[this.m_mxTable[off.Morph]];
							}
						}
					}
				}
				else if (mp.IsVertex)
				{
					for (int oi = 0; oi < mp.Offsets.Count; oi++)
					{
						IPXVertexMorphOffset off = mp.Offsets[oi] as IPXVertexMorphOffset;
						if (off.Vertex != null)
						{
							if (this.m_vxTable.ContainsKey(off.Vertex))
							{
								off.Vertex = this.PXVertex[this.m_vxTable[off.Vertex]];
							}
						}
					}
				}
				else if (mp.IsBone)
				{
					for (int oi = 0; oi < mp.Offsets.Count; oi++)
					{
						IPXBoneMorphOffset off = mp.Offsets[oi] as IPXBoneMorphOffset;
						if (off.Bone != null)
						{
							if (this.m_bxTable.ContainsKey(off.Bone))
							{
								off.Bone = this.PXBone[this.m_bxTable[off.Bone]];
							}
						}
					}
				}
				else if (mp.IsMaterial)
				{
					for (int oi = 0; oi < mp.Offsets.Count; oi++)
					{
						IPXMaterialMorphOffset off = mp.Offsets[oi] as IPXMaterialMorphOffset;
						if (off.Material != null)
						{
							if (this.m_mtxTable.ContainsKey(off.Material))
							{
								off.Material = this.PXMaterial[this.m_mtxTable[off.Material]];
							}
						}
					}
				}
				else if (mp.IsUV)
				{
					for (int oi = 0; oi < mp.Offsets.Count; oi++)
					{
						IPXUVMorphOffset off = mp.Offsets[oi] as IPXUVMorphOffset;
						if (off.Vertex != null)
						{
							if (this.m_vxTable.ContainsKey(off.Vertex))
							{
								off.Vertex = this.PXVertex[this.m_vxTable[off.Vertex]];
							}
						}
					}
				}
				else if (mp.IsImpulse)
				{
					for (int oi = 0; oi < mp.Offsets.Count; oi++)
					{
						IPXImpulseMorphOffset off = mp.Offsets[oi] as IPXImpulseMorphOffset;
						if (off.Body != null)
						{
							if (this.m_bdxTable.ContainsKey(off.Body))
							{
								off.Body = this.PXBody[this.m_bdxTable[off.Body]];
							}
						}
					}
				}
			}

			// The root and expression nodes are cloned separately from PXNode. Clones of the same
			// source node are distinct objects, so PXNode may not contain the new PXRootNode
			// itself.
			Action<IPXNode> nodeNormalize = delegate(IPXNode node)
			{
				for (int ni = 0; ni < node.Items.Count; ni++)
				{
					if (node.Items[ni].IsBone)
					{
						IPXBoneNodeItem bi = node.Items[ni].BoneItem;
						if (bi.Bone != null)
						{
							if (this.m_bxTable.ContainsKey(bi.Bone))
							{
								bi.Bone = this.PXBone[this.m_bxTable[bi.Bone]];
							}
						}
					}
					else if(node.Items[ni].IsMorph)
					{
						IPXMorphNodeItem ni2 = node.Items[ni].MorphItem;
						if (ni2.Morph != null)
						{
							if (this.m_mxTable.ContainsKey(ni2.Morph))
							{
								ni2.Morph = this.PXMorph[this.m_mxTable[ni2.Morph]];
							}
						}
					}
				}
			};
			nodeNormalize(this.PXRootNode);
			nodeNormalize(this.PXExpressionNode);
			for (int ni = 0; ni < this.PXNode.Count; ni++)
			{
				nodeNormalize(this.PXNode[ni]);
			}

			for (int bi = 0; bi < this.PXBody.Count; bi++)
			{
				IPXBody bd = this.PXBody[bi];
				if (bd.Bone != null)
				{
					if (this.m_bxTable.ContainsKey(bd.Bone))
					{
						bd.Bone = this.PXBone[this.m_bxTable[bd.Bone]];
					}
				}
			}

			for (int ji = 0; ji < this.PXJoint.Count; ji++)
			{
				IPXJoint jt = this.PXJoint[ji];
				if (jt.BodyA != null)
				{
					if (this.m_bdxTable.ContainsKey(jt.BodyA))
					{
						jt.BodyA = this.PXBody[this.m_bdxTable[jt.BodyA]];
					}
				}
				if (jt.BodyB != null)
				{
					if (this.m_bdxTable.ContainsKey(jt.BodyB))
					{
						jt.BodyB = this.PXBody[this.m_bdxTable[jt.BodyB]];
					}
				}
			}

			for (int si = 0; si < this.PXSoftBody.Count; si++)
			{
				IPXSoftBody sb = this.PXSoftBody[si];

				if (sb.Material != null)
				{
					if (this.m_mtxTable.ContainsKey(sb.Material))
					{
						sb.Material = this.PXMaterial[this.m_mtxTable[sb.Material]];
					}
				}

				for (int ai = 0; ai < sb.Anchors.Count; ai++)
				{
					IPXSoftBodyAnchor an = sb.Anchors[ai];

					if (an.Body != null)
					{
						if (this.m_bdxTable.ContainsKey(an.Body))
						{
							an.Body = this.PXBody[this.m_bdxTable[an.Body]];
						}
					}

					if (an.Vertex != null)
					{
						if (this.m_vxTable.ContainsKey(an.Vertex))
						{
							an.Vertex = this.PXVertex[this.m_vxTable[an.Vertex]];
						}
					}
				}

				for (int pi = 0; pi < sb.Pins.Count; pi++)
				{
					IPXVertex pn = sb.Pins[pi];
					if (pn != null)
					{
						if (this.m_vxTable.ContainsKey(pn))
						{
							sb.Pins[pi] = this.PXVertex[this.m_vxTable[pn]];
						}
					}
				}
			}

			// At this point the tables still map source objects. They are rebuilt so that later
			// lookups resolve this clone's own objects.
			this.CreateRefIndexTable();
		}

		// Interface Methods

		void IPXPmx.Clear()
		{
			this.PXHeader.Clear();
			this.PXModelInfo.Clear();
			this.PXVertex.Clear();
			this.PXMaterial.Clear();
			// InitializeBone must run before InitializeSystemNode, because the root node's single
			// item points at PXBone[0].
			this.InitializeBone();
			this.PXMorph.Clear();
			this.PXBody.Clear();
			this.PXJoint.Clear();
			this.PXSoftBody.Clear();
			this.InitializeSystemNode();

			(this as IPXPmx).FilePath = "";
		}

		/// <summary>
		/// Resets the bones to one translatable center bone with no parent. This keeps PXBone[0]
		/// valid for the root node and for vertices that have no bone.
		/// </summary>
		public void InitializeBone()
		{
			this.PXBone.Clear();
			IPXBone bone = new PXCBone();
			bone.Name = "センター";
			bone.NameE = "center";
			bone.Parent = null;
			bone.IsTranslation = true;
			this.PXBone.Add(bone);
		}

		/// <summary>
		/// Makes the root and expression nodes the only entries in PXNode, with the root first. The
		/// names set here are the ones FromStream uses to recognise system nodes on load.
		/// </summary>
		public void InitializeSystemNode()
		{
			IPXPmx pmx = this;
			pmx.RootNode.Name = RootNodeName;
			pmx.RootNode.NameE = RootNodeName;
			pmx.RootNode.Items.Clear();
			IPXBoneNodeItem bi = new PXCBoneNodeItem();
			bi.Bone = this.PXBone[0];
			pmx.RootNode.Items.Add(bi);

			pmx.ExpressionNode.Name = ExpNodeName;
			pmx.ExpressionNode.NameE = "Exp";
			pmx.ExpressionNode.Items.Clear();

			pmx.Node.Clear();
			pmx.Node.Add(pmx.RootNode);
			pmx.Node.Add(pmx.ExpressionNode);
		}

		public void CreateRefIndexTable()
		{
			this.m_vxTable = CP.ListToTable(this.PXVertex);
			this.m_mtxTable = CP.ListToTable(this.PXMaterial);
			this.m_bxTable = CP.ListToTable(this.PXBone);
			this.m_mxTable = CP.ListToTable(this.PXMorph);
			this.m_bdxTable = CP.ListToTable(this.PXBody);
		}

		/// <summary>
		/// Returns -1 for null or for an object that is not in the table. Writers store -1 as "no
		/// reference" in signed index fields.
		/// </summary>
		int SafeGetIndex<T>(Dictionary<T, int> table, T obj)
			 where T : class
		{
			if (obj == null || !table.ContainsKey(obj))
				return -1;

			return table[obj];
		}

		// Properties


		public PXCHeader PXHeader { get; private set; }
		IPXHeader IPXPmx.Header { get { return this.PXHeader; } }

		public PXCModelInfo PXModelInfo { get; private set; }
		IPXModelInfo IPXPmx.ModelInfo { get { return this.PXModelInfo; } }

		public List<IPXVertex> PXVertex { get; private set; }
		IList<IPXVertex> IPXPmx.Vertex { get { return this.PXVertex; } }

		public List<IPXMaterial> PXMaterial { get; private set; }
		IList<IPXMaterial> IPXPmx.Material { get { return this.PXMaterial; } }

		public List<IPXBone> PXBone { get; private set; }
		IList<IPXBone> IPXPmx.Bone { get { return this.PXBone; } }

		public List<IPXMorph> PXMorph { get; private set; }
		IList<IPXMorph> IPXPmx.Morph { get { return this.PXMorph; } }

		public PXCNode PXRootNode { get; private set; }
		IPXNode IPXPmx.RootNode { get { return this.PXRootNode; } }

		public PXCNode PXExpressionNode { get; private set; }
		IPXNode IPXPmx.ExpressionNode { get { return this.PXExpressionNode; } }

		public List<IPXNode> PXNode { get; private set; }
		IList<IPXNode> IPXPmx.Node { get { return this.PXNode; } }

		public List<IPXBody> PXBody { get; private set; }
		IList<IPXBody> IPXPmx.Body { get { return this.PXBody; } }

		public List<IPXJoint> PXJoint { get; private set; }
		IList<IPXJoint> IPXPmx.Joint { get { return this.PXJoint; } }

		public List<IPXSoftBody> PXSoftBody { get; private set; }
		IList<IPXSoftBody> IPXPmx.SoftBody { get { return this.PXSoftBody; } }

		/// <summary>
		/// Drops references to objects no longer in the lists. With createTable false, the caller
		/// must already have refreshed the tables. Passes run in order: faces, IK, morphs, nodes,
		/// soft body pins. Node cleanup comes after morph removal so node items that point at
		/// removed morphs are dropped too.
		/// </summary>
		void Normalize(bool createTable, PmxUpdateObject update)
		{
			if (update == PmxUpdateObject.None)
				return;

			if (createTable) CreateRefIndexTable();

			if (update == PmxUpdateObject.All || update == PmxUpdateObject.Vertex || update == PmxUpdateObject.Face)
			{
				for (int mi = 0; mi < this.PXMaterial.Count; mi++)
				{
					IPXMaterial mat = this.PXMaterial[mi];
					// Loops walk backwards so RemoveAt does not shift entries that have not been
					// visited yet.
					for (int fi = mat.Faces.Count - 1; fi >= 0; fi--)
					{
						IPXFace fc = mat.Faces[fi];
						// A face is kept only if all three vertices are still in the model. There
						// is no partial face.
						if (fc.Vertex1 == null || fc.Vertex2 == null || fc.Vertex3 == null ||
							!this.m_vxTable.ContainsKey(fc.Vertex1) || !this.m_vxTable.ContainsKey(fc.Vertex2) || !this.m_vxTable.ContainsKey(fc.Vertex3))
						{
							mat.Faces.RemoveAt(fi);
						}
					}
				}
			}

			if (update == PmxUpdateObject.All || update == PmxUpdateObject.Bone)
			{
				for (int bi = this.PXBone.Count - 1; bi >= 0; bi--)
				{
					IPXBone bn = this.PXBone[bi];
					if (bn.IsIK)
					{
						// If the IK target is gone, IK is switched off and the links are left as
						// they are. Otherwise only the links whose bone is gone are removed.
						if (bn.IK.Target == null || !this.m_bxTable.ContainsKey(bn.IK.Target))
						{
							bn.IsIK = false;
						}
						else
						{
							for (int li = bn.IK.Links.Count - 1; li >= 0; li--)
							{
								if (bn.IK.Links[li].Bone == null || !this.m_bxTable.ContainsKey(bn.IK.Links[li].Bone))
								{
									bn.IK.Links.RemoveAt(li);
								}
							}
						}
					}
				}
			}

			if (update == PmxUpdateObject.All || update == PmxUpdateObject.Vertex ||
				update == PmxUpdateObject.Bone || update == PmxUpdateObject.Morph)
			{
				List<int> remove = new List<int>();

				for (int mi = 0; mi < this.PXMorph.Count; mi++)
				{
					IPXMorph mp = this.PXMorph[mi];
					if (mp.IsGroup)
					{
						if (mp.Offsets.Count > 0)
						{
							for (int oi = mp.Offsets.Count - 1; oi >= 0; oi--)
							{
								IPXGroupMorphOffset off = mp.Offsets[oi] as IPXGroupMorphOffset;
								if (off != null)
								{
									if (off.Morph == null || !this.m_mxTable.ContainsKey(off.Morph))
									{
										mp.Offsets.RemoveAt(oi);
									}
								}
							}
							// Only a morph that had offsets and lost all of them is queued. A
							// morph that was already empty stays.
							if (mp.Offsets.Count <= 0) remove.Add(mi);
						}
					}
					else if (mp.IsVertex)
					{
						if (mp.Offsets.Count > 0)
						{
							for (int oi = mp.Offsets.Count - 1; oi >= 0; oi--)
							{
								IPXVertexMorphOffset off = mp.Offsets[oi] as IPXVertexMorphOffset;
								if (off != null)
								{
									if (off.Vertex == null || !this.m_vxTable.ContainsKey(off.Vertex))
									{
										mp.Offsets.RemoveAt(oi);
									}
								}
							}
							if (mp.Offsets.Count <= 0) remove.Add(mi);
						}
					}
					else if (mp.IsBone)
					{
						if (mp.Offsets.Count > 0)
						{
							for (int oi = mp.Offsets.Count - 1; oi >= 0; oi--)
							{
								IPXBoneMorphOffset off = mp.Offsets[oi] as IPXBoneMorphOffset;
								if (off != null)
								{
									if (off.Bone == null || !this.m_bxTable.ContainsKey(off.Bone))
									{
										mp.Offsets.RemoveAt(oi);
									}
								}
							}
							if (mp.Offsets.Count <= 0) remove.Add(mi);
						}
					}
					else if (mp.IsMaterial)
					{
						if (mp.Offsets.Count > 0)
						{
							for (int oi = mp.Offsets.Count - 1; oi >= 0; oi--)
							{
								IPXMaterialMorphOffset off = mp.Offsets[oi] as IPXMaterialMorphOffset;
								if (off != null)
								{
									// A null material is the offset for all materials (-1) and stays.
									if (off.Material != null && !this.m_mtxTable.ContainsKey(off.Material))
									{
										mp.Offsets.RemoveAt(oi);
									}
								}
							}
							if (mp.Offsets.Count <= 0) remove.Add(mi);
						}
					}
					else if (mp.IsUV)
					{
						if (mp.Offsets.Count > 0)
						{
							for (int oi = mp.Offsets.Count - 1; oi >= 0; oi--)
							{
								IPXUVMorphOffset off = mp.Offsets[oi] as IPXUVMorphOffset;
								if (off != null)
								{
									if (off.Vertex == null || !this.m_vxTable.ContainsKey(off.Vertex))
									{
										mp.Offsets.RemoveAt(oi);
									}
								}
							}
							if (mp.Offsets.Count <= 0) remove.Add(mi);
						}
					}
				}
				// Indices in remove rise, so removing from the end keeps the earlier indices
				// valid. The morph table is rebuilt so the node pass below sees the new positions.
				if (remove.Count > 0)
				{
					for (int ri = remove.Count - 1; ri >= 0; ri--)
					{
						this.PXMorph.RemoveAt(remove[ri]);
					}
					this.m_mxTable = CP.ListToTable(this.PXMorph);
				}
			}

			// None never reaches this point, because of the early return at the top.
			if (update == PmxUpdateObject.All || update == PmxUpdateObject.Bone || update == PmxUpdateObject.Morph ||
				update == PmxUpdateObject.None)
			{
				Action<IPXNode> nodeNormalize = delegate(IPXNode node)
				{
					for (int ni = node.Items.Count - 1; ni >= 0; ni--)
					{
						IPXNodeItem item = node.Items[ni];

						bool remove = false;
						if (item.IsBone)
						{
							if (item.BoneItem.Bone == null || !this.m_bxTable.ContainsKey(item.BoneItem.Bone))
							{
								remove = true;
							}
						}
						else if (item.IsMorph)
						{
							if (item.MorphItem.Morph == null || !this.m_mxTable.ContainsKey(item.MorphItem.Morph))
							{
								remove = true;
							}
						}

						if (remove)
						{
							node.Items.RemoveAt(ni);
						}
					}
				};
				// PXNode usually holds these same two nodes, so they may be walked twice. A second
				// pass removes nothing.
				if (this.PXRootNode != null)
				{
					nodeNormalize(this.PXRootNode);
				}
				if (this.PXExpressionNode != null)
				{
					nodeNormalize(this.PXExpressionNode);
				}
				for (int ni = 0; ni < this.PXNode.Count; ni++)
				{
					nodeNormalize(this.PXNode[ni]);
				}
			}

			if (update == PmxUpdateObject.All || update == PmxUpdateObject.SoftBody)
			{
				for (int si = this.PXSoftBody.Count - 1; si >= 0; si--)
				{
					IPXSoftBody sb = this.PXSoftBody[si];

					// Pins are filtered but the soft body itself is never removed, even when no
					// pins are left.
					for (int pi = sb.Pins.Count - 1; pi >= 0; pi--)
					{
						if (sb.Pins[pi] == null || !this.m_vxTable.ContainsKey(sb.Pins[pi]))
						{
							sb.Pins.RemoveAt(pi);
						}
					}
				}
			}
		}

		void IPXPmx.Normalize()
		{
			this.Normalize(true, PmxUpdateObject.All);
		}

		public IPXPrimitiveBuilder Primitive { get; private set; }

		string IPXPmx.FilePath { get; set; }
		/// <summary>
		/// The file is read in place. After a failed read, answering Yes keeps whatever was loaded
		/// before the failure and still records the path.
		/// </summary>
		void IPXPmx.FromFile(string path)
		{
			using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
			{
				try
				{
					(this as IPXPmx).FromStream(fs);
				}
				catch
				{
					// Any exception is treated as a load error here, including the format and
					// version checks in FromStream.
					if (MessageBox.Show("読み込み中にエラーが発生しました.無視して継続しますか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
					{
						throw;
					}
				}
			}

			(this as IPXPmx).FilePath = path;
		}
		/// <summary>
		/// FileMode.Create truncates an existing file before writing. If saving fails, the file is
		/// left partly written, and the original exception is replaced by a generic one.
		/// </summary>
		void IPXPmx.ToFile(string path)
		{
			using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
			{
				try
				{
					(this as IPXPmx).ToStream(fs);
				}
				catch
				{
					throw new Exception("保存中にエラーが発生しました.");
				}
			}

			(this as IPXPmx).FilePath = path;
		}

		/// <summary>
		/// File layout is read strictly in sequence: header, model info, vertices, face indices,
		/// textures, materials, bones, morphs, nodes, bodies, joints, and soft bodies for 2.1 only.
		/// Any change here has to keep ToStream in the same order.
		/// </summary>
		void IPXPmx.FromStream(Stream s)
		{
			IPXPmx pmx = this;

			byte[] key = new byte[4];
			s.Read(key, 0, key.Length);
			string keyStr = Encoding.ASCII.GetString(key);

			if (keyStr.Equals(PmxKey))
			{
				this.PXHeader.Clear();
				pmx.Header.Version = StreamHelper.ReadElement_Float(s);
			}
			else
			{
				throw new Exception("ファイル形式が異なります.");
			}

			// Only versions 2.0 through 2.1 are accepted. Later branches test >= 2.1f for the
			// optional sections.
			if (pmx.Header.Version < 2.0f || 2.1f < pmx.Header.Version)
			{
				throw new Exception("未対応のverです.");
			}

			int vertexIndexSize = 0;
			int materialIndexSize = 0;
			int boneIndexSize = 0;
			int morphIndexSize = 0;
			int bodyIndexSize = 0;
			int textureIndexSize = 0;
			int uvaCount = 0;
			// The header block is preceded by its own length byte. At least 8 bytes are required
			// for the fields below, and any extra bytes are read and ignored.
			int headerStrSize = StreamHelper.ReadElement_Int32(s, 1, true);
			if (headerStrSize < 8)
			{
				throw new Exception("ファイル形式が異なります.");
			}
			key = new byte[headerStrSize];
			s.Read(key, 0, key.Length);
			int stringEncode = ((pmx.Header.StringEncode = key[0]));
			uvaCount = ((pmx.Header.UVACount = key[1]));
			vertexIndexSize = key[2];
			textureIndexSize = key[3];
			materialIndexSize = key[4];
			boneIndexSize = key[5];
			morphIndexSize = key[6];
			bodyIndexSize = key[7];

			pmx.ModelInfo.ModelName = StreamHelper.ReadString(s, stringEncode);
			pmx.ModelInfo.ModelNameE = StreamHelper.ReadString(s, stringEncode);
			pmx.ModelInfo.Comment = StreamHelper.ReadString(s, stringEncode);
			pmx.ModelInfo.CommentE = StreamHelper.ReadString(s, stringEncode);

			// Bones, morphs and bodies can point forward to entries not yet read. These readers
			// store the raw index in a placeholder object, which is resolved after everything has
			// been loaded.
			Func<IPXBone> readBone = delegate()
			{
				return new PXCBoneIndex { Index = StreamHelper.ReadElement_Int32(s, boneIndexSize, true) };
			};
			Func<IPXMorph> readMorph = delegate()
			{
				return new PXCMorphIndex { Index = StreamHelper.ReadElement_Int32(s, morphIndexSize, true) };
			};
			Func<IPXBody> readBody = delegate()
			{
				return new PXCBodyIndex { Index = StreamHelper.ReadElement_Int32(s, bodyIndexSize, true) };
			};

			// Vertices, materials and bodies are read before the sections that point at them, so
			// those references are resolved immediately with SafeGet.
			int vCount = ReadCount(s);
			this.PXVertex.Clear();
			this.PXVertex.Capacity = vCount;
			for (int vi = 0; vi < vCount; vi++)
			{
				IPXVertex vx = new PXCVertex();
				vx.Position = StreamHelper.ReadElement_Vector3(s);
				vx.Normal = StreamHelper.ReadElement_Vector3(s);
				vx.UV = StreamHelper.ReadElement_Vector2(s);
				// UVACount decides how many extra Vector4 UV slots each vertex carries. For
				// example, 2 means UVA1 and UVA2 are present.
				if (uvaCount > 0) vx.UVA1 = StreamHelper.ReadElement_Vector4(s);
				if (uvaCount > 1) vx.UVA2 = StreamHelper.ReadElement_Vector4(s);
				if (uvaCount > 2) vx.UVA3 = StreamHelper.ReadElement_Vector4(s);
				if (uvaCount > 3) vx.UVA4 = StreamHelper.ReadElement_Vector4(s);
				int weightType = StreamHelper.ReadElement_Int32(s, 1, true);
				vx.SDEF = false;
				vx.QDEF = false;
				// An unknown weight type reads no bone data and leaves the stream misaligned for
				// all later fields.
				switch (weightType)
				{
					case 0:
						vx.Bone1 = readBone();
						vx.Weight1 = 1.0f;
						break;
					case 1:
						vx.Bone1 = readBone();
						vx.Bone2 = readBone();
						vx.Weight1 = StreamHelper.ReadElement_Float(s);
						// One- and two-bone types store only the first weight, so the rest is
						// derived. For example, 0.7 gives Weight2 = 0.3.
						vx.Weight2 = 1.0f - vx.Weight1;
						break;
					case 2:
					case 4:
						vx.Bone1 = readBone();
						vx.Bone2 = readBone();
						vx.Bone3 = readBone();
						vx.Bone4 = readBone();
						vx.Weight1 = StreamHelper.ReadElement_Float(s);
						vx.Weight2 = StreamHelper.ReadElement_Float(s);
						vx.Weight3 = StreamHelper.ReadElement_Float(s);
						vx.Weight4 = StreamHelper.ReadElement_Float(s);
						if (weightType == 4) vx.QDEF = true;
						break;
					case 3:
						vx.Bone1 = readBone();
						vx.Bone2 = readBone();
						vx.Weight1 = StreamHelper.ReadElement_Float(s);
						vx.Weight2 = 1f - vx.Weight1;
						vx.SDEF_C = StreamHelper.ReadElement_Vector3(s);
						vx.SDEF_R0 = StreamHelper.ReadElement_Vector3(s);
						vx.SDEF_R1 = StreamHelper.ReadElement_Vector3(s);
						vx.SDEF = true;
						break;
				}
				vx.EdgeScale = StreamHelper.ReadElement_Float(s);
				this.PXVertex.Add(vx);
			}

			// Face data is one flat list of vertex indices shared by all materials. Each material
			// then takes its faceCount entries in turn, through fIndex.
			int fCount = ReadCount(s);
			List<int> vertexIndices = new List<int>(fCount);

			for (int fi = 0; fi < fCount; fi++)
			{
				// Vertex indices are unsigned in the face list, so a 1-byte index covers up to
				// 255.
				int vi = StreamHelper.ReadElement_Int32(s, vertexIndexSize, false);
				vertexIndices.Add(vi);
			}

			int fIndex = 0;

			int textureCount = ReadCount(s);
			string[] texture = new string[textureCount];
			for (int ti = 0; ti < textureCount; ti++)
			{
				texture[ti] = StreamHelper.ReadString(s, stringEncode);
			}

			// Gives positions in the system toon list. toon0.bmp sits at 0 and toonNN.bmp at NN,
			// following insertion order in SystemToonTable.
			string[] systemToonName = SystemToonTable.Keys.ToArray();

			int mCount = ReadCount(s);
			this.PXMaterial.Clear();
			this.PXMaterial.Capacity = mCount;
			for (int mi = 0; mi < mCount; mi++)
			{
				IPXMaterial mat = new PXCMaterial();
				mat.Name = StreamHelper.ReadString(s, stringEncode);
				mat.NameE = StreamHelper.ReadString(s, stringEncode);
				mat.Diffuse = StreamHelper.ReadElement_Vector4(s);
				mat.Specular = StreamHelper.ReadElement_Vector3(s);
				mat.Power = StreamHelper.ReadElement_Float(s);
				mat.Ambient = StreamHelper.ReadElement_Vector3(s);
				int flags = StreamHelper.ReadElement_Int32(s, 1, true);
				mat.BothDraw = (flags & 0x01) > 0;
				mat.Shadow = (flags & 0x02) > 0;
				mat.SelfShadowMap = (flags & 0x04) > 0;
				mat.SelfShadow = (flags & 0x08) > 0;
				mat.Edge = (flags & 0x10) > 0;
				mat.VertexColor = (flags & 0x20) > 0;
				bool ptFlag = (flags & 0x40) > 0;
				bool lnFlag = (flags & 0x80) > 0;
				mat.PrimitiveType = PrimitiveType.Tri;
				if (ptFlag) mat.PrimitiveType = PrimitiveType.Point;
				else if (lnFlag) mat.PrimitiveType = PrimitiveType.Line;
				mat.EdgeColor = StreamHelper.ReadElement_Vector4(s);
				mat.EdgeSize = StreamHelper.ReadElement_Float(s);
				// An out-of-range texture index, including -1, becomes an empty name.
				mat.Tex = CP.SafeGet(texture, StreamHelper.ReadElement_Int32(s, textureIndexSize, true)) ?? "";
				mat.Sphere = CP.SafeGet(texture, StreamHelper.ReadElement_Int32(s, textureIndexSize, true)) ?? "";
				mat.SphereMode = (SphereType)StreamHelper.ReadElement_Int32(s, 1, true);
				flags = StreamHelper.ReadElement_Int32(s, 1, true);
				if (flags == 0)
				{
					mat.Toon = CP.SafeGet(texture, StreamHelper.ReadElement_Int32(s, textureIndexSize, true)) ?? "";
				}
				else
				{
					// The stored toon index is shifted by one into systemToonName. For example, -1
					// gives position 0 (toon0.bmp) and 0 gives position 1 (toon01.bmp).
					int toonIndex = StreamHelper.ReadElement_Int32(s, 1, true);
					if (toonIndex < 0)
					{
						toonIndex = 0;
					}
					else
					{
						toonIndex += 1;
					}
					mat.Toon = CP.SafeGet(systemToonName, toonIndex) ?? "";
				}
				mat.Memo = StreamHelper.ReadString(s, stringEncode);

				// This counts vertex indices, not triangles. For example, 9 gives 3 faces. A
				// remainder that is not a multiple of 3 is skipped and not consumed from fIndex.
				int faceCount = StreamHelper.ReadElement_Int32(s, 4, true);
				for (int fi = 0; fi < faceCount / 3; fi++)
				{
					IPXFace face = new PXCFace();
					face.Vertex1 = CP.SafeGet(pmx.Vertex, CP.SafeGetV(vertexIndices, fIndex++));
					face.Vertex2 = CP.SafeGet(pmx.Vertex, CP.SafeGetV(vertexIndices, fIndex++));
					face.Vertex3 = CP.SafeGet(pmx.Vertex, CP.SafeGetV(vertexIndices, fIndex++));
					mat.Faces.Add(face);
				}
				this.PXMaterial.Add(mat);
			}

			int bCount = ReadCount(s);
			this.PXBone.Clear();
			this.PXBone.Capacity = bCount;
			for (int bi = 0; bi < bCount; bi++)
			{
				IPXBone bone = new PXCBone();
				bone.Name = StreamHelper.ReadString(s, stringEncode);
				bone.NameE = StreamHelper.ReadString(s, stringEncode);
				bone.Position = StreamHelper.ReadElement_Vector3(s);
				bone.Parent = readBone();
				bone.Level = StreamHelper.ReadElement_Int32(s, 4, true);
				// Bone flags are a 16-bit field. Bit 0x0040 is not read.
				int boneFlags = StreamHelper.ReadElement_Int32(s, 2, false);
				bool useBoneIndex = (boneFlags & 0x0001) > 0;
				bone.IsRotation = (boneFlags & 0x0002) > 0;
				bone.IsTranslation = (boneFlags & 0x0004) > 0;
				bone.Visible = (boneFlags & 0x0008) > 0;
				bone.Controllable = (boneFlags & 0x0010) > 0;
				bone.IsIK = (boneFlags & 0x0020) > 0;
				bone.IsAppendLocal = (boneFlags & 0x0080) > 0;
				bone.IsAppendRotation = (boneFlags & 0x0100) > 0;
				bone.IsAppendTranslation = (boneFlags & 0x0200) > 0;
				bone.IsFixAxis = (boneFlags & 0x0400) > 0;
				bone.IsLocalFrame = (boneFlags & 0x0800) > 0;
				bone.IsAfterPhysics = (boneFlags & 0x1000) > 0;
				bone.IsExternal = (boneFlags & 0x2000) > 0;

				// The tail is either a bone index or an offset, never both. This depends on bit
				// 0x0001.
				if (useBoneIndex)
				{
					bone.ToBone = readBone();
				}
				else
				{
					bone.ToOffset = StreamHelper.ReadElement_Vector3(s);
				}
				if (bone.IsAppendRotation || bone.IsAppendTranslation)
				{
					bone.AppendParent = readBone();
					bone.AppendRatio = StreamHelper.ReadElement_Float(s);
				}
				if (bone.IsFixAxis)
				{
					bone.FixAxis = StreamHelper.ReadElement_Vector3(s);
				}
				if (bone.IsLocalFrame)
				{
					var ax = StreamHelper.ReadElement_Vector3(s);
					var az = StreamHelper.ReadElement_Vector3(s);
					bone.SetLocalAxis(ax, az);
				}
				if (bone.IsExternal)
				{
					bone.ExternalKey = StreamHelper.ReadElement_Int32(s, 4, true);
				}
				if (bone.IsIK)
				{
					bone.IK.Target = readBone();
					bone.IK.LoopCount = StreamHelper.ReadElement_Int32(s, 4, true);
					bone.IK.Angle = StreamHelper.ReadElement_Float(s);
					int linkCount = StreamHelper.ReadElement_Int32(s, 4, true);
					for (int li = 0; li < linkCount; li++)
					{
						IPXIKLink link = new PXCIKLink();
						link.Bone = readBone();
						link.IsLimit = s.ReadByte() != 0;
						if (link.IsLimit)
						{
							link.Low = StreamHelper.ReadElement_Vector3(s);
							link.High = StreamHelper.ReadElement_Vector3(s);
						}
						bone.IK.Links.Add(link);
					}
				}
				this.PXBone.Add(bone);
			}

			int mmCount = ReadCount(s);
			this.PXMorph.Clear();
			this.PXMorph.Capacity = mmCount;
			for (int mi = 0; mi < mmCount; mi++)
			{
				IPXMorph mp = new PXCMorph();
				mp.Name = StreamHelper.ReadString(s, stringEncode);
				mp.NameE = StreamHelper.ReadString(s, stringEncode);
				// Offset layout depends on the kind byte. An unknown kind builds no offset and
				// reads no bytes, so the stream would lose alignment.
				mp.Panel = StreamHelper.ReadElement_Int32(s, 1, true);
				mp.Kind = (MorphKind)StreamHelper.ReadElement_Int32(s, 1, true);
				int offsetCount = StreamHelper.ReadElement_Int32(s, 4, true);
				for (int oi = 0; oi < offsetCount; oi++)
				{
					IPXMorphOffset off = null;
					switch (mp.Kind)
					{
						case MorphKind.Group:
						case MorphKind.Flip:
							off = new PXCGroupMorphOffset();
							(off as IPXGroupMorphOffset).Morph = readMorph();
							(off as IPXGroupMorphOffset).Ratio = StreamHelper.ReadElement_Float(s);
							break;
						case MorphKind.Vertex:
							off = new PXCVertexMorphOffset();
							(off as IPXVertexMorphOffset).Vertex = CP.SafeGet(pmx.Vertex, StreamHelper.ReadElement_Int32(s, vertexIndexSize, true));
							(off as IPXVertexMorphOffset).Offset = StreamHelper.ReadElement_Vector3(s);
							break;
						case MorphKind.Bone:
							off = new PXCBoneMorphOffset();
							(off as IPXBoneMorphOffset).Bone = CP.SafeGet(pmx.Bone, StreamHelper.ReadElement_Int32(s, boneIndexSize, true));
							(off as IPXBoneMorphOffset).Translation = StreamHelper.ReadElement_Vector3(s);
							(off as IPXBoneMorphOffset).Rotation.FromV4(StreamHelper.ReadElement_Vector4(s));
							break;
						case MorphKind.Impulse:
							off = new PXCImpulseMorphOffset();
							(off as IPXImpulseMorphOffset).Body = readBody();
							(off as IPXImpulseMorphOffset).Local = s.ReadByte() != 0;
							(off as IPXImpulseMorphOffset).Velocity = StreamHelper.ReadElement_Vector3(s);
							(off as IPXImpulseMorphOffset).Torque = StreamHelper.ReadElement_Vector3(s);
							break;
						case MorphKind.Material:
							off = new PXCMaterialMorphOffset();
							(off as IPXMaterialMorphOffset).Material = CP.SafeGet(pmx.Material, StreamHelper.ReadElement_Int32(s, materialIndexSize, true));
							(off as IPXMaterialMorphOffset).Op = StreamHelper.ReadElement_Int32(s, 1, true);
							(off as IPXMaterialMorphOffset).Diffuse = StreamHelper.ReadElement_Vector4(s);
							(off as IPXMaterialMorphOffset).Specular = StreamHelper.ReadElement_Vector3(s);
							(off as IPXMaterialMorphOffset).Power = StreamHelper.ReadElement_Float(s);
							(off as IPXMaterialMorphOffset).Ambient = StreamHelper.ReadElement_Vector3(s);
							(off as IPXMaterialMorphOffset).EdgeColor = StreamHelper.ReadElement_Vector4(s);
							(off as IPXMaterialMorphOffset).EdgeSize = StreamHelper.ReadElement_Float(s);
							(off as IPXMaterialMorphOffset).Tex = StreamHelper.ReadElement_Vector4(s);
							(off as IPXMaterialMorphOffset).Sphere = StreamHelper.ReadElement_Vector4(s);
							(off as IPXMaterialMorphOffset).Toon = StreamHelper.ReadElement_Vector4(s);
							break;
						case MorphKind.UV:
						case MorphKind.UVA1:
						case MorphKind.UVA2:
						case MorphKind.UVA3:
						case MorphKind.UVA4:
							off = new PXCUVMorphOffset();
							(off as IPXUVMorphOffset).Vertex = CP.SafeGet(pmx.Vertex, StreamHelper.ReadElement_Int32(s, vertexIndexSize, true));
							(off as IPXUVMorphOffset).Offset = StreamHelper.ReadElement_Vector4(s);
							break;
					}
					if (off != null)
					{
						mp.Offsets.Add(off);
					}
				}
				this.PXMorph.Add(mp);
			}

			int nmCount = ReadCount(s);
			this.PXNode.Clear();
			this.PXNode.Capacity = nmCount;
			for (int ni = 0; ni < nmCount; ni++)
			{
				IPXNode node = new PXCNode();
				node.Name = StreamHelper.ReadString(s, stringEncode);
				node.NameE = StreamHelper.ReadString(s, stringEncode);
				(node as PXCNode).IsSystem = s.ReadByte() != 0;
				// System nodes named like the constants replace the root and expression nodes.
				// Their items were still empty at this point, but the same objects are filled in
				// below.
				if ((node as PXCNode).IsSystem)
				{
					if (node.Name == RootNodeName) this.PXRootNode = node as PXCNode;
					else if (node.Name == ExpNodeName) this.PXExpressionNode = node as PXCNode;
				}
				int itemCount = StreamHelper.ReadElement_Int32(s, 4, true);
				for (int ii = 0; ii < itemCount; ii++)
				{
					IPXNodeItem item = null;
					// An item type byte of 0 means a bone. Any other value is read as a morph.
					if (s.ReadByte() == 0)
					{
						item = new PXCBoneNodeItem();
						(item as IPXBoneNodeItem).Bone = CP.SafeGet(pmx.Bone, StreamHelper.ReadElement_Int32(s, boneIndexSize, true));
					}
					else
					{
						item = new PXCMorphNodeItem();
						(item as IPXMorphNodeItem).Morph = CP.SafeGet(pmx.Morph, StreamHelper.ReadElement_Int32(s, morphIndexSize, true));
					}
					node.Items.Add(item);
				}
				this.PXNode.Add(node);
			}

			int rgCount = ReadCount(s);
			this.PXBody.Clear();
			this.PXBody.Capacity = rgCount;
			for (int ri = 0; ri < rgCount; ri++)
			{
				IPXBody body = new PXCBody();
				body.Name = StreamHelper.ReadString(s, stringEncode);
				body.NameE = StreamHelper.ReadString(s, stringEncode);
				int boneBit = StreamHelper.ReadElement_Int32(s, boneIndexSize, true);
				body.Bone = CP.SafeGet(pmx.Bone, boneBit);
				body.Group = StreamHelper.ReadElement_Int32(s, 1, true);
				// The 16-bit mask is expanded into per-group flags and copied into the existing
				// PassGroup array.
				bool[] flags = PXCBody.FromFlagBits((ushort)StreamHelper.ReadElement_Int32(s, 2, false));
				Array.Copy(flags, body.PassGroup, flags.Length);
				body.BoxKind = (PEPlugin.Pmd.BodyBoxKind)StreamHelper.ReadElement_Int32(s, 1, true);
				body.BoxSize = StreamHelper.ReadElement_Vector3(s);
				body.Position = StreamHelper.ReadElement_Vector3(s);
				body.Rotation = StreamHelper.ReadElement_Vector3(s);
				body.Mass = StreamHelper.ReadElement_Float(s);
				// Four floats are packed in this order: position damping, rotation damping,
				// restitution, friction. ToStream writes them in the same order.
				Vector4 dmp = StreamHelper.ReadElement_Vector4(s);
				body.PositionDamping = dmp.X;
				body.RotationDamping = dmp.Y;
				body.Restitution = dmp.Z;
				body.Friction = dmp.W;
				body.Mode = (PEPlugin.Pmd.BodyMode)StreamHelper.ReadElement_Int32(s, 1, true);
				this.PXBody.Add(body);
			}
			int jCount = ReadCount(s);
			this.PXJoint.Clear();
			this.PXJoint.Capacity = jCount;
			for (int ji = 0; ji < jCount; ji++)
			{
				IPXJoint joint = new PXCJoint();
				joint.Name = StreamHelper.ReadString(s, stringEncode);
				joint.NameE = StreamHelper.ReadString(s, stringEncode);
				joint.Kind = (JointKind)StreamHelper.ReadElement_Int32(s, 1, true);
				joint.BodyA = CP.SafeGet(pmx.Body, StreamHelper.ReadElement_Int32(s, bodyIndexSize, true));
				joint.BodyB = CP.SafeGet(pmx.Body, StreamHelper.ReadElement_Int32(s, bodyIndexSize, true));
				joint.Position = StreamHelper.ReadElement_Vector3(s);
				joint.Rotation = StreamHelper.ReadElement_Vector3(s);
				joint.Limit_MoveLow = StreamHelper.ReadElement_Vector3(s);
				joint.Limit_MoveHigh = StreamHelper.ReadElement_Vector3(s);
				joint.Limit_AngleLow = StreamHelper.ReadElement_Vector3(s);
				joint.Limit_AngleHigh = StreamHelper.ReadElement_Vector3(s);
				joint.SpringConst_Move = StreamHelper.ReadElement_Vector3(s);
				joint.SpringConst_Rotate = StreamHelper.ReadElement_Vector3(s);
				this.PXJoint.Add(joint);
			}

			// Soft bodies only exist in 2.1. A 2.0 file leaves PXSoftBody unchanged here.
			if (pmx.Header.Version >= 2.1f)
			{
				int sbCount = ReadCount(s);
				this.PXSoftBody.Clear();
				this.PXSoftBody.Capacity = sbCount;
				for (int bi = 0; bi < sbCount; bi++)
				{
					IPXSoftBody body = new PXCSoftBody();

					body.Name = StreamHelper.ReadString(s, stringEncode);
					body.NameE = StreamHelper.ReadString(s, stringEncode);
					body.Shape = (SoftBodyShape)StreamHelper.ReadElement_Int32(s, 1, true);
					body.Material = CP.SafeGet(pmx.Material, StreamHelper.ReadElement_Int32(s, materialIndexSize, true));
					body.Group = StreamHelper.ReadElement_Int32(s, 1, true);
					bool[] flags = PXCBody.FromFlagBits((ushort)StreamHelper.ReadElement_Int32(s, 2, false));
					Array.Copy(flags, body.PassGroup, flags.Length);
					// Anchor and pin vertex indices are read unsigned, like face indices.
					int flag = StreamHelper.ReadElement_Int32(s, 1, false);
					body.GenerateBendingLinks = (flag & 0x01) > 0;
					body.GenerateClusters = (flag & 0x02) > 0;
					body.RandomizeConstraints = (flag & 0x04) > 0;
					body.BendingLinkDistance = StreamHelper.ReadElement_Int32(s, 4, true);
					body.ClusterCount = StreamHelper.ReadElement_Int32(s, 4, true);
					body.TotalMass = StreamHelper.ReadElement_Float(s);
					body.Margin = StreamHelper.ReadElement_Float(s);
					body.AeroModel = StreamHelper.ReadElement_Int32(s, 4, true);
					body.VCF = StreamHelper.ReadElement_Float(s);
					body.DP = StreamHelper.ReadElement_Float(s);
					body.DG = StreamHelper.ReadElement_Float(s);
					body.LF = StreamHelper.ReadElement_Float(s);
					body.PR = StreamHelper.ReadElement_Float(s);
					body.VC = StreamHelper.ReadElement_Float(s);
					body.DF = StreamHelper.ReadElement_Float(s);
					body.MT = StreamHelper.ReadElement_Float(s);
					body.CHR = StreamHelper.ReadElement_Float(s);
					body.KHR = StreamHelper.ReadElement_Float(s);
					body.SHR = StreamHelper.ReadElement_Float(s);
					body.AHR = StreamHelper.ReadElement_Float(s);
					body.SRHR_CL = StreamHelper.ReadElement_Float(s);
					body.SKHR_CL = StreamHelper.ReadElement_Float(s);
					body.SSHR_CL = StreamHelper.ReadElement_Float(s);
					body.SR_SPLT_CL = StreamHelper.ReadElement_Float(s);
					body.SK_SPLT_CL = StreamHelper.ReadElement_Float(s);
					body.SS_SPLT_CL = StreamHelper.ReadElement_Float(s);
					body.V_IT = StreamHelper.ReadElement_Int32(s, 4, true);
					body.P_IT = StreamHelper.ReadElement_Int32(s, 4, true);
					body.D_IT = StreamHelper.ReadElement_Int32(s, 4, true);
					body.C_IT = StreamHelper.ReadElement_Int32(s, 4, true);
					body.LST = StreamHelper.ReadElement_Float(s);
					body.AST = StreamHelper.ReadElement_Float(s);
					body.VST = StreamHelper.ReadElement_Float(s);

					int atCount = StreamHelper.ReadElement_Int32(s, 4, true);
					for (int ai = 0; ai < atCount; ai++)
					{
						IPXSoftBodyAnchor anchor = new PXCSoftBodyAnchor();
						anchor.Body = CP.SafeGet(pmx.Body, StreamHelper.ReadElement_Int32(s, bodyIndexSize, true));
						anchor.Vertex = CP.SafeGet(pmx.Vertex, StreamHelper.ReadElement_Int32(s, vertexIndexSize, false));
						anchor.Near = s.ReadByte() != 0;
						body.Anchors.Add(anchor);
					}
					int pnCount = StreamHelper.ReadElement_Int32(s, 4, true);
					for (int pi = 0; pi < pnCount; pi++)
					{
						IPXVertex pin = CP.SafeGet(pmx.Vertex, StreamHelper.ReadElement_Int32(s, vertexIndexSize, false));
						// Pins with an out-of-range index are dropped rather than stored as null.
						if (pin != null)
							body.Pins.Add(pin);
					}

					this.PXSoftBody.Add(body);
				}
			}

			// Placeholders are resolved now that all bones, morphs and bodies exist. An index out
			// of range becomes null.
			foreach (IPXVertex vx in pmx.Vertex)
			{
				if (vx.Bone1 != null) vx.Bone1 = CP.SafeGet(pmx.Bone, (vx.Bone1 as PXCBoneIndex).Index);
				if (vx.Bone2 != null) vx.Bone2 = CP.SafeGet(pmx.Bone, (vx.Bone2 as PXCBoneIndex).Index);
				if (vx.Bone3 != null) vx.Bone3 = CP.SafeGet(pmx.Bone, (vx.Bone3 as PXCBoneIndex).Index);
				if (vx.Bone4 != null) vx.Bone4 = CP.SafeGet(pmx.Bone, (vx.Bone4 as PXCBoneIndex).Index);
				// A vertex left with no bones at all falls back to bone 0, or to null if the model
				// has no bones.
				if (vx.Bone1 == null && vx.Bone2 == null && vx.Bone3 == null && vx.Bone4 == null)
				{
					vx.Bone1 = CP.SafeGet(pmx.Bone, 0);
				}
			}

			foreach (IPXBone bn in pmx.Bone)
			{
				if (bn.Parent != null) bn.Parent = CP.SafeGet(pmx.Bone, (bn.Parent as PXCBoneIndex).Index);
				if (bn.ToBone != null) bn.ToBone = CP.SafeGet(pmx.Bone, (bn.ToBone as PXCBoneIndex).Index);
				if (bn.AppendParent != null) bn.AppendParent = CP.SafeGet(pmx.Bone, (bn.AppendParent as PXCBoneIndex).Index);
				if (bn.IK.Target != null) bn.IK.Target = CP.SafeGet(pmx.Bone, (bn.IK.Target as PXCBoneIndex).Index);
				foreach (IPXIKLink link in bn.IK.Links)
				{
					if (link.Bone != null) link.Bone = CP.SafeGet(pmx.Bone, (link.Bone as PXCBoneIndex).Index);
				}
			}

			foreach (IPXMorph mp in pmx.Morph)
			{
				// Only group, flip and impulse offsets hold placeholders. The other kinds were
				// resolved while being read.
				foreach (IPXMorphOffset off in mp.Offsets)
				{
					switch (mp.Kind)
					{
						case MorphKind.Group:
						case MorphKind.Flip:
							IPXGroupMorphOffset goff = off as IPXGroupMorphOffset;
							if (goff.Morph != null) goff.Morph = CP.SafeGet(pmx.Morph, (goff.Morph as PXCMorphIndex).Index);
							break;
						case MorphKind.Impulse:
							IPXImpulseMorphOffset ioff = off as IPXImpulseMorphOffset;
							if (ioff.Body != null) ioff.Body = CP.SafeGet(pmx.Body, (ioff.Body as PXCBodyIndex).Index);
							break;
					}
				}
			}
		}

		/// <summary>
		/// Normalize runs first so the tables match the lists and dangling references are dropped.
		/// After that, version and UVA count are chosen from the model's content, before any byte
		/// is written, because the layout depends on both.
		/// </summary>
		void IPXPmx.ToStream(Stream s)
		{
			IPXPmx pmx = this;

			pmx.Normalize();
			this.NormalizeVersion();
			this.NormalizeUVACount();

			// Vertex indices are written unsigned, while the other kinds are signed so that -1 can
			// mean none. Widths come from list sizes. For example, 200 vertices need 1 byte, while
			// 200 bones need 2.
			int vertexSize = GetUnsignedBufSize(pmx.Vertex.Count);
			int materialSize = GetSignedBufSize(pmx.Material.Count);
			int boneSize = GetSignedBufSize(pmx.Bone.Count);
			int morphSize = GetSignedBufSize(pmx.Morph.Count);
			int bodySize = GetSignedBufSize(pmx.Body.Count);

			// Textures are numbered in order of first use by Tex, then Sphere, then Toon. System
			// toon names get no entry. The textureName array below must list names in this same
			// order.
			Dictionary<string, int> texToTable = new Dictionary<string, int>();
			foreach (IPXMaterial mat in pmx.Material)
			{
				if (!string.IsNullOrEmpty(mat.Tex) && !texToTable.ContainsKey(mat.Tex)) texToTable.Add(mat.Tex, texToTable.Keys.Count);
				if (!string.IsNullOrEmpty(mat.Sphere) && !texToTable.ContainsKey(mat.Sphere)) texToTable.Add(mat.Sphere, texToTable.Keys.Count);
				if (!string.IsNullOrEmpty(mat.Toon) && !texToTable.ContainsKey(mat.Toon) && !SystemToonTable.ContainsKey(mat.Toon))
					texToTable.Add(mat.Toon, texToTable.Keys.Count);
			}
			int textureSize = GetSignedBufSize(texToTable.Keys.Count);

			byte[] key = Encoding.ASCII.GetBytes(PmxKey);
			s.Write(key, 0, key.Length);
			// The version float is written in the platform byte order used by BitConverter.
			key = BitConverter.GetBytes(pmx.Header.Version);
			s.Write(key, 0, key.Length);
			// Byte order must match the read side: encoding, UVA count, then index widths for
			// vertex, texture, material, bone, morph and body.
			key = new byte[8];
			for (int i = 0; i < key.Length; i++) { key[i] = 0; }
			key[0] = (byte)pmx.Header.StringEncode;
			key[1] = (byte)pmx.Header.UVACount;
			key[2] = (byte)vertexSize;
			key[3] = (byte)textureSize;
			key[4] = (byte)materialSize;
			key[5] = (byte)boneSize;
			key[6] = (byte)morphSize;
			key[7] = (byte)bodySize;
			StreamHelper.WriteElement_Int32(s, key.Length, 1, true);
			s.Write(key, 0, key.Length);

			int stringEncode = pmx.Header.StringEncode;
			StreamHelper.WriteString(s, pmx.ModelInfo.ModelName, stringEncode);
			StreamHelper.WriteString(s, pmx.ModelInfo.ModelNameE, stringEncode);
			StreamHelper.WriteString(s, pmx.ModelInfo.Comment, stringEncode);
			StreamHelper.WriteString(s, pmx.ModelInfo.CommentE, stringEncode);

			StreamHelper.WriteElement_Int32(s, pmx.Vertex.Count, 4, true);
			foreach (IPXVertex vx in pmx.Vertex)
			{
				StreamHelper.WriteElement_Vector3(s, vx.Position);
				StreamHelper.WriteElement_Vector3(s, vx.Normal);
				StreamHelper.WriteElement_Vector2(s, vx.UV);
				if (pmx.Header.UVACount > 0) StreamHelper.WriteElement_Vector4(s, vx.UVA1);
				if (pmx.Header.UVACount > 1) StreamHelper.WriteElement_Vector4(s, vx.UVA2);
				if (pmx.Header.UVACount > 2) StreamHelper.WriteElement_Vector4(s, vx.UVA3);
				if (pmx.Header.UVACount > 3) StreamHelper.WriteElement_Vector4(s, vx.UVA4);
				// SDEF takes priority over QDEF. Otherwise the smallest type that holds the
				// non-null bones or non-zero weights is used, so a value read back may come from a
				// different type than it was written with.
				int weightType = 0;
				if (vx.SDEF) weightType = 3;
				else if (vx.QDEF) weightType = 4;
				// 同一の値を書いても復元時に別になってしまう問題を回避
				else if (vx.Bone2 == null && vx.Bone3 == null && vx.Bone4 == null || (vx.Weight2 == 0 && vx.Weight3 == 0 && vx.Weight4 == 0)) weightType = 0;
				else if (vx.Bone3 == null && vx.Bone4 == null || (vx.Weight3 == 0 && vx.Weight4 == 0)) weightType = 1;
				else weightType = 2;
				s.WriteByte((byte)weightType);

				int idx1 = this.SafeGetIndex(m_bxTable, vx.Bone1);
				int idx2 = this.SafeGetIndex(m_bxTable, vx.Bone2);
				int idx3 = this.SafeGetIndex(m_bxTable, vx.Bone3);
				int idx4 = this.SafeGetIndex(m_bxTable, vx.Bone4);
				switch (weightType)
				{
					case 0:
						// A vertex whose bones all resolve to none is written against bone 0, so
						// the file does not hold -1 as its only weight.
						if (idx1 < 0) idx1 = 0; // bone index * pmd 対策
						StreamHelper.WriteElement_Int32(s, idx1, boneSize, true);
						break;
					case 1:
						if (idx1 < 0 && idx2 < 0) { idx1 = 0; idx2 = 0; } // bone index * pmd 対策
						StreamHelper.WriteElement_Int32(s, idx1, boneSize, true);
						StreamHelper.WriteElement_Int32(s, idx2, boneSize, true);
						StreamHelper.WriteElement_Float(s, vx.Weight1);
						break;
					case 2:
					case 4:
						if (idx1 < 0 && idx2 < 0 && idx3 < 0 && idx4 < 0) { idx1 = 0; idx2 = 0; idx3 = 0; idx4 = 0; } // bone index * pmd 対策
						StreamHelper.WriteElement_Int32(s, idx1, boneSize, true);
						StreamHelper.WriteElement_Int32(s, idx2, boneSize, true);
						StreamHelper.WriteElement_Int32(s, idx3, boneSize, true);
						StreamHelper.WriteElement_Int32(s, idx4, boneSize, true);
						StreamHelper.WriteElement_Float(s, vx.Weight1);
						StreamHelper.WriteElement_Float(s, vx.Weight2);
						StreamHelper.WriteElement_Float(s, vx.Weight3);
						StreamHelper.WriteElement_Float(s, vx.Weight4);
						break;
					case 3:
						if (idx1 < 0 && idx2 < 0) { idx1 = 0; idx2 = 0; } // bone index * pmd 対策
						StreamHelper.WriteElement_Int32(s, idx1, boneSize, true);
						StreamHelper.WriteElement_Int32(s, idx2, boneSize, true);
						StreamHelper.WriteElement_Float(s, vx.Weight1);
						StreamHelper.WriteElement_Vector3(s, vx.SDEF_C);
						StreamHelper.WriteElement_Vector3(s, vx.SDEF_R0);
						StreamHelper.WriteElement_Vector3(s, vx.SDEF_R1);
						break;
				}
				StreamHelper.WriteElement_Float(s, vx.EdgeScale);
			}

			// Faces are written as one flat list in material order. mfc keeps each material's
			// index count for its own record. Faces with a vertex outside the model are skipped,
			// and those counts exclude them.
			List<int> vertexIndices = new List<int>(pmx.Vertex.Count * 3);

			Dictionary<IPXMaterial, int> mfc = new Dictionary<IPXMaterial, int>(pmx.Material.Count);
			foreach (IPXMaterial mat in pmx.Material)
			{
				int flen = 0;
				foreach (IPXFace fc in mat.Faces)
				{
					if (this.m_vxTable.ContainsKey(fc.Vertex1) && this.m_vxTable.ContainsKey(fc.Vertex2) && this.m_vxTable.ContainsKey(fc.Vertex3))
					{
						vertexIndices.Add(this.m_vxTable[fc.Vertex1]);
						vertexIndices.Add(this.m_vxTable[fc.Vertex2]);
						vertexIndices.Add(this.m_vxTable[fc.Vertex3]);
						flen += 3;
					}
				}
				mfc.Add(mat, flen);
			}

			StreamHelper.WriteElement_Int32(s, vertexIndices.Count, 4, true);
			for (int ii = 0; ii < vertexIndices.Count; ii++)
			{
				StreamHelper.WriteElement_Int32(s, vertexIndices[ii], vertexSize, false);
			}

			string[] textureName = texToTable.Keys.ToArray();
			StreamHelper.WriteElement_Int32(s, textureName.Length, 4, true);
			for (int ti = 0; ti < textureName.Length; ti++)
			{
				StreamHelper.WriteString(s, textureName[ti], stringEncode);
			}

			StreamHelper.WriteElement_Int32(s, pmx.Material.Count, 4, true);
			foreach (IPXMaterial mat in pmx.Material)
			{
				StreamHelper.WriteString(s, mat.Name, stringEncode);
				StreamHelper.WriteString(s, mat.NameE, stringEncode);
				StreamHelper.WriteElement_Vector4(s, mat.Diffuse);
				StreamHelper.WriteElement_Vector3(s, mat.Specular);
				StreamHelper.WriteElement_Float(s, mat.Power);
				StreamHelper.WriteElement_Vector3(s, mat.Ambient);
				int flags = 0;
				if (mat.BothDraw) flags |= 0x01;
				if (mat.Shadow) flags |= 0x02;
				if (mat.SelfShadowMap) flags |= 0x04;
				if (mat.SelfShadow) flags |= 0x08;
				if (mat.Edge) flags |= 0x10;
				if (mat.VertexColor) flags |= 0x20;
				if (mat.PrimitiveType == PrimitiveType.Point) flags |= 0x40;
				else if (mat.PrimitiveType == PrimitiveType.Line) flags |= 0x80;
				s.WriteByte((byte)flags);
				StreamHelper.WriteElement_Vector4(s, mat.EdgeColor);
				StreamHelper.WriteElement_Float(s, mat.EdgeSize);
				StreamHelper.WriteElement_Int32(s, this.SafeGetIndex(texToTable, mat.Tex), textureSize, true);
				StreamHelper.WriteElement_Int32(s, this.SafeGetIndex(texToTable, mat.Sphere), textureSize, true);
				s.WriteByte((byte)mat.SphereMode);

				// A toon name that is in the system list is always written as a system index. An
				// unknown name with no texture entry becomes system index 0.
				if (!SystemToonTable.ContainsKey(mat.Toon) && texToTable.ContainsKey(mat.Toon))
				{
					s.WriteByte(0x00);
					StreamHelper.WriteElement_Int32(s, texToTable[mat.Toon], textureSize, true);
				}
				else
				{
					s.WriteByte(0x01);
					s.WriteByte((byte)(SystemToonTable.ContainsKey(mat.Toon) ? SystemToonTable[mat.Toon] : 0));
				}

				StreamHelper.WriteString(s, mat.Memo, stringEncode);
				StreamHelper.WriteElement_Int32(s, mfc[mat], 4, true);
			}

			StreamHelper.WriteElement_Int32(s, pmx.Bone.Count, 4, true);
			foreach (IPXBone bn in pmx.Bone)
			{
				StreamHelper.WriteString(s, bn.Name, stringEncode);
				StreamHelper.WriteString(s, bn.NameE, stringEncode);
				StreamHelper.WriteElement_Vector3(s, bn.Position);
				StreamHelper.WriteElement_Int32(s, this.SafeGetIndex(m_bxTable, bn.Parent), boneSize, true);
				StreamHelper.WriteElement_Int32(s, bn.Level, 4, true);
				int boneFlags = 0;
				int toBone = this.SafeGetIndex(m_bxTable, bn.ToBone);
				// A zero offset with no target bone is written in index form as -1, which keeps
				// the flag set.
				bool useBoneIndex = toBone >= 0 || Vector3.Zero.Equals(bn.ToOffset);
				if (useBoneIndex) boneFlags |= 0x0001;
				if (bn.IsRotation) boneFlags |= 0x0002;
				if (bn.IsTranslation) boneFlags |= 0x0004;
				if (bn.Visible) boneFlags |= 0x0008;
				if (bn.Controllable) boneFlags |= 0x0010;
				if (bn.IsIK) boneFlags |= 0x0020;
				// The local append flag is written only when there is an append parent to refer
				// to.
				if (bn.IsAppendLocal && bn.AppendParent != null) boneFlags |= 0x0080;
				if (bn.IsAppendRotation) boneFlags |= 0x0100;
				if (bn.IsAppendTranslation) boneFlags |= 0x0200;
				if (bn.IsFixAxis) boneFlags |= 0x0400;
				if (bn.IsLocalFrame) boneFlags |= 0x0800;
				if (bn.IsAfterPhysics) boneFlags |= 0x1000;
				if (bn.IsExternal) boneFlags |= 0x2000;
				StreamHelper.WriteElement_Int32(s, boneFlags, 2, false);

				if (useBoneIndex)
				{
					StreamHelper.WriteElement_Int32(s, toBone, boneSize, true);
				}
				else
				{
					StreamHelper.WriteElement_Vector3(s, bn.ToOffset);
				}
				if (bn.IsAppendRotation || bn.IsAppendTranslation)
				{
					int appIndex = this.SafeGetIndex(m_bxTable, bn.AppendParent);
					StreamHelper.WriteElement_Int32(s, appIndex, boneSize, true);
					StreamHelper.WriteElement_Float(s, bn.AppendRatio);
				}
				if (bn.IsFixAxis)
				{
					StreamHelper.WriteElement_Vector3(s, bn.FixAxis);
				}
				if (bn.IsLocalFrame)
				{
					(bn as PXCBone).NormalizeLocal();
					StreamHelper.WriteElement_Vector3(s, (bn as PXCBone).LocalX);
					StreamHelper.WriteElement_Vector3(s, (bn as PXCBone).LocalZ);
				}
				if (bn.IsExternal)
				{
					StreamHelper.WriteElement_Int32(s, bn.ExternalKey, 4, true);
				}
				if (bn.IsIK)
				{
					StreamHelper.WriteElement_Int32(s, this.SafeGetIndex(m_bxTable, bn.IK.Target), boneSize, true);
					StreamHelper.WriteElement_Int32(s, bn.IK.LoopCount, 4, true);
					StreamHelper.WriteElement_Float(s, bn.IK.Angle);
					StreamHelper.WriteElement_Int32(s, bn.IK.Links.Count, 4, true);
					foreach (IPXIKLink link in bn.IK.Links)
					{
						StreamHelper.WriteElement_Int32(s, this.SafeGetIndex(m_bxTable, link.Bone), boneSize, true);
						s.WriteByte((byte)(link.IsLimit ? 1 : 0));
						if (link.IsLimit)
						{
							StreamHelper.WriteElement_Vector3(s, link.Low);
							StreamHelper.WriteElement_Vector3(s, link.High);
						}
					}
				}
			}

			if (pmx.Header.Version >= 2.1f)
			{
				StreamHelper.WriteElement_Int32(s, pmx.Morph.Count, 4, true);
			}
			else
			{
				// モーフ数はバージョンが落ちてもそのままだが、インパクトタイプで破綻する
				int imCount = pmx.Morph.Where(mp => mp.IsImpulse).Count();
				StreamHelper.WriteElement_Int32(s, pmx.Morph.Count - imCount, 4, true);
			}
			foreach (IPXMorph mp in pmx.Morph)
			{
				StreamHelper.WriteString(s, mp.Name, stringEncode);
				StreamHelper.WriteString(s, mp.NameE, stringEncode);
				StreamHelper.WriteElement_Int32(s, mp.Panel, 1, true);
				MorphKind morphKind = mp.Kind;
				// Flip morphs are written as group morphs for 2.0, because their offsets share the
				// group layout.
				if (pmx.Header.Version < 2.1f && mp.Kind == MorphKind.Flip)
				{
					morphKind = MorphKind.Group;
				}
				StreamHelper.WriteElement_Int32(s, (int)morphKind, 1, true);
				StreamHelper.WriteElement_Int32(s, mp.Offsets.Count, 4, true);
				foreach (IPXMorphOffset off in mp.Offsets)
				{
					// The offset layout follows mp.Kind, not the downgraded kind, which works
					// because flip and group share a layout.
					switch (mp.Kind)
					{
						case MorphKind.Group:
						case MorphKind.Flip:
							IPXGroupMorphOffset goff = off as IPXGroupMorphOffset;
							StreamHelper.WriteElement_Int32(s, this.SafeGetIndex(m_mxTable, goff.Morph), morphSize, true);
							StreamHelper.WriteElement_Float(s, goff.Ratio);
							break;
						case MorphKind.Vertex:
							IPXVertexMorphOffset voff = off as IPXVertexMorphOffset;
							StreamHelper.WriteElement_Int32(s, this.SafeGetIndex(m_vxTable, voff.Vertex), vertexSize, false);
							StreamHelper.WriteElement_Vector3(s, voff.Offset);
							break;
						case MorphKind.Bone:
							IPXBoneMorphOffset boff = off as IPXBoneMorphOffset;
							StreamHelper.WriteElement_Int32(s, this.SafeGetIndex(m_bxTable, boff.Bone), boneSize, true);
							StreamHelper.WriteElement_Vector3(s, boff.Translation);
							StreamHelper.WriteElement_Vector4(s, boff.Rotation.ToV4());
							break;
						case MorphKind.Impulse:
							if (pmx.Header.Version >= 2.1f)
							{
								IPXImpulseMorphOffset ioff = off as IPXImpulseMorphOffset;
								StreamHelper.WriteElement_Int32(s, this.SafeGetIndex(m_bdxTable, ioff.Body), bodySize, true);
								s.WriteByte((byte)(ioff.Local ? 1 : 0));
								StreamHelper.WriteElement_Vector3(s, ioff.Velocity);
								StreamHelper.WriteElement_Vector3(s, ioff.Torque);
							}
							break;
						case MorphKind.Material:
							IPXMaterialMorphOffset foff = off as IPXMaterialMorphOffset;
							StreamHelper.WriteElement_Int32(s, this.SafeGetIndex(m_mtxTable, foff.Material), materialSize, true);
							s.WriteByte((byte)foff.Op);
							StreamHelper.WriteElement_Vector4(s, foff.Diffuse);
							StreamHelper.WriteElement_Vector4(s, new V4(foff.Specular, foff.Power));
							StreamHelper.WriteElement_Vector3(s, foff.Ambient);
							StreamHelper.WriteElement_Vector4(s, foff.EdgeColor);
							StreamHelper.WriteElement_Float(s, foff.EdgeSize);
							StreamHelper.WriteElement_Vector4(s, foff.Tex);
							StreamHelper.WriteElement_Vector4(s, foff.Sphere);
							StreamHelper.WriteElement_Vector4(s, foff.Toon);
							break;
						case MorphKind.UV:
						case MorphKind.UVA1:
						case MorphKind.UVA2:
						case MorphKind.UVA3:
						case MorphKind.UVA4:
							IPXUVMorphOffset uoff = off as IPXUVMorphOffset;
							StreamHelper.WriteElement_Int32(s, this.SafeGetIndex(m_vxTable, uoff.Vertex), vertexSize, false);
							StreamHelper.WriteElement_Vector4(s, uoff.Offset);
							break;
					}
				}
			}

			// The node list is written as it stands, so the root and expression nodes appear only
			// if they are in PXNode.
			StreamHelper.WriteElement_Int32(s, pmx.Node.Count, 4, true);
			foreach (IPXNode node in pmx.Node)
			{
				StreamHelper.WriteString(s, node.Name, stringEncode);
				StreamHelper.WriteString(s, node.NameE, stringEncode);
				s.WriteByte((byte)((node as PXCNode).IsSystem ? 1 : 0));
				StreamHelper.WriteElement_Int32(s, node.Items.Count, 4, true);
				foreach (IPXNodeItem item in node.Items)
				{
					s.WriteByte((byte)(item.IsBone ? 0 : 1));
					if (item.IsBone)
						StreamHelper.WriteElement_Int32(s, this.SafeGetIndex(this.m_bxTable, item.BoneItem.Bone), boneSize, true);
					else
						StreamHelper.WriteElement_Int32(s, this.SafeGetIndex(this.m_mxTable, item.MorphItem.Morph), morphSize, true);
				}
			}

			StreamHelper.WriteElement_Int32(s, pmx.Body.Count, 4, true);
			foreach (IPXBody rg in pmx.Body)
			{
				StreamHelper.WriteString(s, rg.Name, stringEncode);
				StreamHelper.WriteString(s, rg.NameE, stringEncode);
				StreamHelper.WriteElement_Int32(s, this.SafeGetIndex(m_bxTable, rg.Bone), boneSize, true);
				StreamHelper.WriteElement_Int32(s, rg.Group, 1, true);
				StreamHelper.WriteElement_Int32(s, PXCBody.ToFlagBits(rg.PassGroup), 2, false);
				s.WriteByte((byte)rg.BoxKind);
				StreamHelper.WriteElement_Vector3(s, rg.BoxSize);
				StreamHelper.WriteElement_Vector3(s, rg.Position);
				StreamHelper.WriteElement_Vector3(s, rg.Rotation);
				StreamHelper.WriteElement_Float(s, rg.Mass);
				StreamHelper.WriteElement_Vector4(s, new Vector4(rg.PositionDamping, rg.RotationDamping, rg.Restitution, rg.Friction));
				s.WriteByte((byte)rg.Mode);
			}

			StreamHelper.WriteElement_Int32(s, pmx.Joint.Count, 4, true);
			foreach (IPXJoint jt in pmx.Joint)
			{
				StreamHelper.WriteString(s, jt.Name, stringEncode);
				StreamHelper.WriteString(s, jt.NameE, stringEncode);
				JointKind jKind = jt.Kind;
				// Version 2.0 only knows the spring 6DOF joint, so every other kind is written as
				// that.
				if (pmx.Header.Version < 2.1f && jt.Kind != JointKind.Sp6DOF)
				{
					jKind = JointKind.Sp6DOF;
				}
				s.WriteByte((byte)jKind);
				StreamHelper.WriteElement_Int32(s, this.SafeGetIndex(m_bdxTable, jt.BodyA), bodySize, true);
				StreamHelper.WriteElement_Int32(s, this.SafeGetIndex(m_bdxTable, jt.BodyB), bodySize, true);
				StreamHelper.WriteElement_Vector3(s, jt.Position);
				StreamHelper.WriteElement_Vector3(s, jt.Rotation);
				StreamHelper.WriteElement_Vector3(s, jt.Limit_MoveLow);
				StreamHelper.WriteElement_Vector3(s, jt.Limit_MoveHigh);
				StreamHelper.WriteElement_Vector3(s, jt.Limit_AngleLow);
				StreamHelper.WriteElement_Vector3(s, jt.Limit_AngleHigh);
				StreamHelper.WriteElement_Vector3(s, jt.SpringConst_Move);
				StreamHelper.WriteElement_Vector3(s, jt.SpringConst_Rotate);
			}

			if (pmx.Header.Version >= 2.1f)
			{
				StreamHelper.WriteElement_Int32(s, pmx.SoftBody.Count, 4, true);
				foreach (IPXSoftBody body in pmx.SoftBody)
				{
					StreamHelper.WriteString(s, body.Name, stringEncode);
					StreamHelper.WriteString(s, body.NameE, stringEncode);

					StreamHelper.WriteElement_Int32(s, (int)body.Shape, 1, true);
					StreamHelper.WriteElement_Int32(s, this.SafeGetIndex(m_mtxTable, body.Material), materialSize, true);
					StreamHelper.WriteElement_Int32(s, body.Group, 1, true);
					StreamHelper.WriteElement_Int32(s, PXCBody.ToFlagBits(body.PassGroup), 2, false);

					int flags = 0;
					if (body.GenerateBendingLinks) flags |= 0x01;
					if (body.GenerateClusters) flags |= 0x02;
					if (body.RandomizeConstraints) flags |= 0x04;
					StreamHelper.WriteElement_Int32(s, flags, 1, false);

					StreamHelper.WriteElement_Int32(s, body.BendingLinkDistance, 4, true);
					StreamHelper.WriteElement_Int32(s, body.ClusterCount, 4, true);
					StreamHelper.WriteElement_Float(s, body.TotalMass);
					StreamHelper.WriteElement_Float(s, body.Margin);
					StreamHelper.WriteElement_Int32(s, body.AeroModel, 4, true);

					StreamHelper.WriteElement_Float(s, body.VCF);
					StreamHelper.WriteElement_Float(s, body.DP);
					StreamHelper.WriteElement_Float(s, body.DG);
					StreamHelper.WriteElement_Float(s, body.LF);
					StreamHelper.WriteElement_Float(s, body.PR);
					StreamHelper.WriteElement_Float(s, body.VC);
					StreamHelper.WriteElement_Float(s, body.DF);
					StreamHelper.WriteElement_Float(s, body.MT);
					StreamHelper.WriteElement_Float(s, body.CHR);
					StreamHelper.WriteElement_Float(s, body.KHR);
					StreamHelper.WriteElement_Float(s, body.SHR);
					StreamHelper.WriteElement_Float(s, body.AHR);
					StreamHelper.WriteElement_Float(s, body.SRHR_CL);
					StreamHelper.WriteElement_Float(s, body.SKHR_CL);
					StreamHelper.WriteElement_Float(s, body.SSHR_CL);
					StreamHelper.WriteElement_Float(s, body.SR_SPLT_CL);
					StreamHelper.WriteElement_Float(s, body.SK_SPLT_CL);
					StreamHelper.WriteElement_Float(s, body.SS_SPLT_CL);

					StreamHelper.WriteElement_Int32(s, body.V_IT, 4, true);
					StreamHelper.WriteElement_Int32(s, body.P_IT, 4, true);
					StreamHelper.WriteElement_Int32(s, body.D_IT, 4, true);
					StreamHelper.WriteElement_Int32(s, body.C_IT, 4, true);
					StreamHelper.WriteElement_Float(s, body.LST);
					StreamHelper.WriteElement_Float(s, body.AST);
					StreamHelper.WriteElement_Float(s, body.VST);

					StreamHelper.WriteElement_Int32(s, body.Anchors.Count, 4, true);
					foreach (IPXSoftBodyAnchor anchor in body.Anchors)
					{
						StreamHelper.WriteElement_Int32(s, this.SafeGetIndex(m_bdxTable, anchor.Body), bodySize, true);
						StreamHelper.WriteElement_Int32(s, this.SafeGetIndex(m_vxTable, anchor.Vertex), vertexSize, false);
						StreamHelper.WriteElement_Int32(s, anchor.Near ? 1 : 0, 1, true);
					}

					StreamHelper.WriteElement_Int32(s, body.Pins.Count, 4, true);
					foreach (IPXVertex pin in body.Pins)
					{
						StreamHelper.WriteElement_Int32(s, this.SafeGetIndex(m_vxTable, pin), vertexSize, false);
					}
				}
			}
		}

		/// <summary>
		/// Reads a 4-byte count and rejects negative values or counts above the remaining byte
		/// length, because each element takes at least one byte. The length check only applies to
		/// seekable streams.
		/// </summary>
		static int ReadCount(Stream s)
		{
			int count = StreamHelper.ReadElement_Int32(s, 4, true);
			if (count < 0 || (s.CanSeek && count > s.Length - s.Position))
			{
				throw new Exception("ファイル形式が異なります.");
			}
			return count;
		}

		/// <summary>
		/// Returns the smallest width that can hold every index up to count-1. For example, 255
		/// gives 1, 256 gives 2, and 65536 gives 4.
		/// </summary>
		static int GetUnsignedBufSize(int count)
		{
			int size = 0;
			if (count < 256) size = 1;
			else if (count < 65536) size = 2;
			else size = 4;
			return size;
		}

		/// <summary>
		/// This is one step tighter than the unsigned version, because the top half of the range is
		/// reserved for negative values like -1. For example, 127 gives 1 and 128 gives 2.
		/// </summary>
		static int GetSignedBufSize(int count)
		{
			int size = 0;
			if (count < 128) size = 1;
			else if (count < 32768) size = 2;
			else size = 4;
			return size;
		}

		/// <summary>
		/// Maps toon0.bmp to -1 and toon01.bmp through toon10.bmp to 0 through 9. These values are
		/// what ToStream writes as system toon indices.
		/// </summary>
		public static Dictionary<string, int> SystemToonTable
		{
			get
			{
				if (m_systemToonTable == null)
				{
					m_systemToonTable = new Dictionary<string, int>();
					m_systemToonTable.Add("toon0.bmp", -1);
					for (int ti = 0; ti < 10; ti++)
					{
						m_systemToonTable.Add("toon" + (ti + 1).ToString("00") + ".bmp", ti);
					}
				}

				return m_systemToonTable;
			}
		}

		/// <summary>
		/// Picks 2.1 only if the model uses something 2.0 cannot store: QDEF weights, flip or
		/// impulse morphs, non-6DOF joints, or soft bodies. Otherwise it picks 2.0, even if the
		/// header said 2.1.
		/// </summary>
		void NormalizeVersion()
		{
			IPXPmx pmx = this;

			Func<bool> isQDEF = delegate()
			{
				bool result = false;

				for (int i = 0; i < pmx.Vertex.Count; i++)
				{
					IPXVertex vx = pmx.Vertex[i];
					if (vx.QDEF)
					{
						result = true;
						break;
					}
				}

				return result;
			};

			Func<bool> isFlipOrImpuseMorph = delegate()
			{
				bool result = false;

				for (int i = 0; i < pmx.Morph.Count; i++)
				{
					IPXMorph mp = pmx.Morph[i];
					if (mp.IsFlip || mp.IsImpulse)
					{
						result = true;
						break;
					}
				}

				return result;
			};

			Func<bool> isRigJoint = delegate()
			{
				bool result = false;

				for (int i = 0; i < pmx.Joint.Count; i++)
				{
					IPXJoint jt = pmx.Joint[i];
					if (jt.Kind != JointKind.Sp6DOF)
					{
						result = true;
						break;
					}
				}

				return result;
			};

			Func<bool> isSoftBody = delegate()
			{
				return pmx.SoftBody.Count > 0;
			};

			if (isQDEF() || isFlipOrImpuseMorph() || isRigJoint() || isSoftBody())
			{
				pmx.Header.Version = 2.1f;
			}
			else
			{
				pmx.Header.Version = 2.0f;
			}
		}

		/// <summary>
		/// Sets UVACount to the highest UVA slot that is non-zero on any vertex. For example, a
		/// vertex that uses only UVA3 still gives 3, so UVA1 and UVA2 are written as well.
		/// </summary>
		public void NormalizeUVACount()
		{
			IPXPmx pmx = this;

			if (pmx.Vertex.Count <= 0)
			{
				pmx.Header.UVACount = 0;
				return;
			}

			// Despite its name, this returns true when the vector is not zero, meaning any
			// component is above 1e-12.
			Func<Vector4, bool> eqzv = delegate(Vector4 v)
			{
				return Math.Abs(v.X) > 1.0e-12f || Math.Abs(v.Y) > 1.0e-12f || Math.Abs(v.Z) > 1.0e-12f || Math.Abs(v.W) > 1.0e-12f;
			};

			int uvaCount = 0;
			foreach (IPXVertex vx in pmx.Vertex)
			{
				if (eqzv(vx.UVA1) && uvaCount < 1) uvaCount = 1;
				if (eqzv(vx.UVA2) && uvaCount < 2) uvaCount = 2;
				if (eqzv(vx.UVA3) && uvaCount < 3) uvaCount = 3;
				if (eqzv(vx.UVA4) && uvaCount < 4) uvaCount = 4;
			}

			pmx.Header.UVACount = uvaCount;
		}

		object ICloneable.Clone()
		{
			return new PXCPmx(this);
		}

		/// <summary>
		/// A deep copy through the copy constructor. The references in the copy point at its own
		/// clones.
		/// </summary>
		public PXCPmx Clone()
		{
			return new PXCPmx(this);
		}
	}
}
