/*
 * Saves the index fields that tie PMX model elements to one another, so that an operation that
 * renumbers bones, materials, morphs or rigid bodies can be undone by writing the saved numbers
 * back. Each Remap buffer's constructor walks the model's lists in order and records, for each
 * element, only the index fields that point at one kind of target. Its static ResetIndex then
 * walks the same lists by position and restores those fields. Restoring is positional: entry i of
 * a buffer array goes back into item i of the current list, so the element order must match the
 * order at capture. Most loops stop at the shorter of the two lengths. The buffers derive from
 * LegacyUndoBuffer, a general undo record, and LegacyUndoEventArgs carries one undo and one redo
 * record.
 */
using System;
using System.Collections.Generic;
using PmxLib;

namespace PmxEditor
{
    /// <summary>
    /// A general undo record. Type tags the step, Data holds an untyped payload and Index an
    /// integer position; this class reads none of them except in GetIndexArrayData.
    /// </summary>
    internal class LegacyUndoBuffer
    {
        public LegacyUndoType Type;
        public object Data;
        public int Index;

        public LegacyUndoBuffer() { }
        /// <summary>
        /// Stores the three values as given, with no checks, so a null data or a negative index is
        /// kept as is.
        /// </summary>
        public LegacyUndoBuffer(LegacyUndoType type, object data, int index)
        {
            this.Type = type;
            this.Data = data;
            this.Index = index;
        }

        /// <summary>
        /// Returns Data only when it holds a boxed IndexArrayData. For anything else, including
        /// null, it returns a default struct whose Indexs and Array are both null, so callers must
        /// test those fields rather than expect an exception.
        /// </summary>
        public IndexArrayData GetIndexArrayData()
        {
            if (this.Data is IndexArrayData)
                return (IndexArrayData)this.Data;
            return new IndexArrayData();
        }

        /// <summary>
        /// Pairs a set of indices with an untyped array object. As a struct it is boxed when stored
        /// in Data, and unboxing returns a copy, so assigning to fields of the returned value
        /// leaves the stored one unchanged.
        /// </summary>
        internal struct IndexArrayData
        {
            public int[] Indexs;
            public object Array;
        }
    }

    internal class LegacyUndoEventArgs : EventArgs
    {
        /// <summary>
        /// モデル上に反映したUndoの変更データ。
        /// </summary>
        public LegacyUndoBuffer Undo;
        /// <summary>
        /// モデル上に反映したRedoの変更データ。
        /// </summary>
        public LegacyUndoBuffer Redo;
        /// <summary>
        /// The parameterless form leaves both Undo and Redo null.
        /// </summary>
        public LegacyUndoEventArgs() { }
        public LegacyUndoEventArgs(LegacyUndoBuffer undo, LegacyUndoBuffer redo)
        {
            this.Undo = undo;
            this.Redo = redo;
        }
    }

    /// <summary>
    /// Holds every material index kept outside the material list: material morph offsets, each soft
    /// body's material, and the mask and except material lists of skeleton anchors.
    /// </summary>
    internal class PmxRemapMaterialUndoBuffer : LegacyUndoBuffer
    {
        public Morph[] Morphs;
        public AnchorMaterial[] Anchors;
        public SoftBody[] SoftBodys;

        /// <summary>
        /// Anchors stays null when the model has no Skeleton. The bone buffer instead starts from
        /// an empty array.
        /// </summary>
        public PmxRemapMaterialUndoBuffer(PmxS pmx)
            : base()
        {
            int len = pmx.MorphList.Count;
            this.Morphs = new Morph[len];
            for (int i = 0; i < len; i++)
            {
                this.Morphs[i] = new Morph(pmx.MorphList[i]);
            }

            len = pmx.SoftBodyList.Count;
            this.SoftBodys = new SoftBody[len];
            for (int i = 0; i < len; i++)
            {
                this.SoftBodys[i] = new SoftBody(pmx.SoftBodyList[i]);
            }

            if (pmx.Skeleton != null)
            {
                this.Anchors = new AnchorMaterial[pmx.Skeleton.AnchorManager.AnchorList.Count];
                for (int i = 0; i < this.Anchors.Length; i++)
                {
                    this.Anchors[i] = new AnchorMaterial(pmx.Skeleton.AnchorManager.AnchorList[i]);
                }
            }
        }

        /// <summary>
        /// Restores by position. Math.Min means list items added after the capture keep their
        /// current values, and saved entries beyond the current count are ignored.
        /// </summary>
        public static void ResetIndex(PmxRemapMaterialUndoBuffer buf, PmxS pmx)
        {
            int n = Math.Min(buf.Morphs.Length, pmx.MorphList.Count);
            for (int i = 0; i < n; i++)
            {
                buf.Morphs[i].ResetIndex(pmx.MorphList[i]);
            }
            n = Math.Min(buf.SoftBodys.Length, pmx.SoftBodyList.Count);
            for (int i = 0; i < n; i++)
            {
                buf.SoftBodys[i].ResetIndex(pmx.SoftBodyList[i]);
            }
            // The Skeleton test covers the case where Anchors was left null at capture. It reads
            // the current model's Skeleton, not the one at capture.
            if (pmx.Skeleton != null)
            {
                n = Math.Min(buf.Anchors.Length, pmx.Skeleton.AnchorManager.AnchorList.Count);
                for (int i = 0; i < n; i++)
                {
                    buf.Anchors[i].ResetIndex(pmx.Skeleton.AnchorManager.AnchorList[i]);
                }
            }
        }

        /// <summary>
        /// Materials is null for any morph that was not a material morph at capture. Every offset
        /// is cast to PmxMaterialMorph, which depends on IsMaterial meaning all of its offsets are
        /// of that type.
        /// </summary>
        internal class Morph
        {
            public int[] Materials;
            public Morph(PmxMorph morph)
            {
                if (morph.IsMaterial)
                {
                    this.Materials = new int[morph.OffsetList.Count];
                    for (int i = 0; i < this.Materials.Length; i++)
                    {
                        this.Materials[i] = ((PmxMaterialMorph)morph.OffsetList[i]).Index;
                    }
                }
                else
                    this.Materials = null;
            }
            /// <summary>
            /// Does nothing unless the morph was a material morph at capture and still is one now.
            /// Otherwise its offsets hold other kinds of index.
            /// </summary>
            public void ResetIndex(PmxMorph morph)
            {
                if (this.Materials == null) return;
                if (!morph.IsMaterial) return;
                int n = Math.Min(this.Materials.Length, morph.OffsetList.Count);
                for (int i = 0; i < n; i++)
                {
                    ((PmxMaterialMorph)morph.OffsetList[i]).Index = this.Materials[i];
                }
            }
        }
        /// <summary>
        /// An empty list is saved as null rather than as an empty array, and ResetIndex reads null
        /// as "leave alone".
        /// </summary>
        internal class AnchorMaterial
        {
            public int[] MaskMaterials;
            public int[] ExceptMaterials;
            public AnchorMaterial(Anchor ac)
            {
                if (ac.MaskMaterialList.Count > 0)
                    this.MaskMaterials = ac.MaskMaterialList.ToArray();
                else
                    this.MaskMaterials = null;
                if (ac.ExceptMaterialList.Count > 0)
                    this.ExceptMaterials = ac.ExceptMaterialList.ToArray();
                else
                    this.ExceptMaterials = null;
            }
            /// <summary>
            /// Because empty lists were saved as null, a list that was empty at capture is not
            /// touched here. For example, a mask that was empty and later became [3] stays [3].
            /// </summary>
            public void ResetIndex(Anchor ac)
            {
                if (this.MaskMaterials != null)
                {
                    // Clearing and then adding replaces the whole list, so its length is restored
                    // as well. The index loops elsewhere only overwrite entries that exist.
                    ac.MaskMaterialList.Clear();
                    ac.MaskMaterialList.AddRange(this.MaskMaterials);
                }
                if (this.ExceptMaterials != null)
                {
                    ac.ExceptMaterialList.Clear();
                    ac.ExceptMaterialList.AddRange(this.ExceptMaterials);
                }
            }
        }
        /// <summary>
        /// The -1 start value is always replaced by the constructor, which copies the soft body's
        /// material index.
        /// </summary>
        internal class SoftBody
        {
            public int Material = -1;
            public SoftBody(PmxSoftBody sbody)
            {
                this.Material = sbody.Material;
            }
            public void ResetIndex(PmxSoftBody sbody)
            {
                sbody.Material = this.Material;
            }
        }
    }

    /// <summary>
    /// Holds every bone index kept outside the bone list: parent, tail, append parent and IK target
    /// and links of bones, vertex weights, bone morph offsets, bone entries in display nodes, rigid
    /// body bones and anchor bones.
    /// </summary>
    internal class PmxRemapBoneUndoBuffer : LegacyUndoBuffer
    {
        public Bone[] Bones;
        public Vertex[] Vertexs;
        public Morph[] Morphs;
        public Node[] Nodes;
        public Body[] Bodys;
        public AnchorBone[] Anchors;

        public PmxRemapBoneUndoBuffer(PmxS pmx)
            : base()
        {
            int len = pmx.BoneList.Count;
            this.Bones = new Bone[len];
            for (int i = 0; i < len; i++)
            {
                this.Bones[i] = new Bone(pmx.BoneList[i]);
            }

            len = pmx.VertexList.Count;
            this.Vertexs = new Vertex[len];
            for (int i = 0; i < len; i++)
            {
                this.Vertexs[i] = new Vertex(pmx.VertexList[i]);
            }

            len = pmx.MorphList.Count;
            this.Morphs = new Morph[len];
            for (int i = 0; i < len; i++)
            {
                this.Morphs[i] = new Morph(pmx.MorphList[i]);
            }

            len = pmx.NodeList.Count;
            this.Nodes = new Node[len];
            for (int i = 0; i < len; i++)
            {
                this.Nodes[i] = new Node(pmx.NodeList[i]);
            }

            len = pmx.BodyList.Count;
            this.Bodys = new Body[len];
            for (int i = 0; i < len; i++)
            {
                this.Bodys[i] = new Body(pmx.BodyList[i]);
            }

            // Starting from an empty array keeps Anchors non-null when there is no Skeleton.
            this.Anchors = new AnchorBone[0];
            if (pmx.Skeleton != null)
            {
                len = pmx.Skeleton.AnchorManager.AnchorList.Count;
                this.Anchors = new AnchorBone[len];
                for (int i = 0; i < len; i++)
                {
                    this.Anchors[i] = new AnchorBone(pmx.Skeleton.AnchorManager.AnchorList[i]);
                }
            }
        }

        /// <summary>
        /// Restores each group in turn by position, up to the shorter of buffer and list. The
        /// anchor step runs only if the model now has a Skeleton.
        /// </summary>
        public static void ResetIndex(PmxRemapBoneUndoBuffer buf, PmxS pmx)
        {
            int n = Math.Min(buf.Bones.Length, pmx.BoneList.Count);
            for (int i = 0; i < n; i++)
            {
                buf.Bones[i].ResetIndex(pmx.BoneList[i]);
            }
            n = Math.Min(buf.Vertexs.Length, pmx.VertexList.Count);
            for (int i = 0; i < n; i++)
            {
                buf.Vertexs[i].ResetIndex(pmx.VertexList[i]);
            }
            n = Math.Min(buf.Morphs.Length, pmx.MorphList.Count);
            for (int i = 0; i < n; i++)
            {
                buf.Morphs[i].ResetIndex(pmx.MorphList[i]);
            }
            n = Math.Min(buf.Nodes.Length, pmx.NodeList.Count);
            for (int i = 0; i < n; i++)
            {
                buf.Nodes[i].ResetIndex(pmx.NodeList[i]);
            }
            n = Math.Min(buf.Bodys.Length, pmx.BodyList.Count);
            for (int i = 0; i < n; i++)
            {
                buf.Bodys[i].ResetIndex(pmx.BodyList[i]);
            }
            if (pmx.Skeleton != null)
            {
                n = Math.Min(buf.Anchors.Length, pmx.Skeleton.AnchorManager.AnchorList.Count);
                for (int i = 0; i < n; i++)
                {
                    buf.Anchors[i].ResetIndex(pmx.Skeleton.AnchorManager.AnchorList[i]);
                }
            }
        }

        /// <summary>
        /// Target is -1 and Links is null for a bone without IK. Parent, To and AppendParent are
        /// copied whether or not they are set.
        /// </summary>
        internal class Bone
        {
            public int[] Links;
            public int Parent = -1;
            public int To = -1;
            public int AppendParent = -1;
            public int Target = -1;

            public Bone(PmxBone bone)
            {
                this.Parent = bone.Parent;
                this.To = bone.To_Bone;
                this.AppendParent = bone.AppendParent;
                if (bone.IK != null)
                {
                    this.Target = bone.IK.Target;
                    this.Links = new int[bone.IK.LinkList.Count];
                    for (int i = 0; i < this.Links.Length; i++)
                    {
                        this.Links[i] = bone.IK.LinkList[i].Bone;
                    }
                }
                else
                {
                    this.Target = -1;
                    this.Links = null;
                }
            }
            /// <summary>
            /// Parent, tail and append parent are always overwritten. IK links are restored by
            /// position up to the smaller of the current link count and the saved link count.
            /// </summary>
            public void ResetIndex(PmxBone bone)
            {
                bone.Parent = this.Parent;
                bone.To_Bone = this.To;
                bone.AppendParent = this.AppendParent;
                if (bone.IK != null)
                {
                    bone.IK.Target = this.Target;
                    int n = Math.Min(bone.IK.LinkList.Count, this.Links.Length);
                    for (int i = 0; i < n; i++)
                    {
                        bone.IK.LinkList[i].Bone = this.Links[i];
                    }
                }
            }
        }
        /// <summary>
        /// Saves the deform type and each weight entry, in an array the same length as the vertex's
        /// Weight array at capture.
        /// </summary>
        internal class Vertex
        {
            public PmxVertex.DeformType Deform;
            public PmxVertex.BoneWeight[] Weight;

            public Vertex(PmxVertex vertex)
            {
                this.Deform = vertex.Deform;
                this.Weight = new PmxVertex.BoneWeight[vertex.Weight.Length];
                for (int i = 0; i < vertex.Weight.Length; i++)
                {
                    this.Weight[i] = vertex.Weight[i];
                }
            }
            /// <summary>
            /// The guard cannot trigger for a buffer built by the constructor, which always
            /// allocates Weight. Deform is restored together with the weights it describes.
            /// </summary>
            public void ResetIndex(PmxVertex vertex)
            {
                if (this.Weight == null) return;
                vertex.Deform = this.Deform;
                // If the vertex's weight array has changed length since capture, only the
                // overlapping slots are written. For example, saved 4 and current 2 writes slots 0
                // and 1.
                int n = Math.Min(this.Weight.Length, vertex.Weight.Length);
                for (int i = 0; i < n; i++)
                {
                    vertex.Weight[i] = this.Weight[i];
                }
            }
        }
        /// <summary>
        /// Bones is null for any morph that was not a bone morph. Each offset is cast to
        /// PmxBoneMorph to read the bone it moves.
        /// </summary>
        internal class Morph
        {
            public int[] Bones;
            public Morph(PmxMorph morph)
            {
                if (morph.IsBone)
                {
                    this.Bones = new int[morph.OffsetList.Count];
                    for (int i = 0; i < this.Bones.Length; i++)
                    {
                        this.Bones[i] = ((PmxBoneMorph)morph.OffsetList[i]).Index;
                    }
                }
                else
                    this.Bones = null;
            }
            /// <summary>
            /// Restores only when the morph's current Kind is Bone. The capture tested IsBone
            /// instead.
            /// </summary>
            public void ResetIndex(PmxMorph morph)
            {
                if (this.Bones == null) return;
                if (morph.Kind != PmxMorph.OffsetKind.Bone) return;
                int n = Math.Min(this.Bones.Length, morph.OffsetList.Count);
                for (int i = 0; i < n; i++)
                {
                    ((PmxBoneMorph)morph.OffsetList[i]).Index = this.Bones[i];
                }
            }
        }
        /// <summary>
        /// Holds one slot per display node element, with -1 marking slots that were not bone
        /// entries. For example, elements [bone 2, morph 5, bone 7] give [2, -1, 7].
        /// </summary>
        internal class Node
        {
            public int[] Bones;
            public Node(PmxNode node)
            {
                int n = node.ElementList.Count;
                this.Bones = new int[n];
                for (int i = 0; i < n; i++)
                {
                    if (node.ElementList[i].ElementType == PmxNode.ElementType.Bone)
                    {
                        this.Bones[i] = node.ElementList[i].Index;
                    }
                    else
                        this.Bones[i] = -1;
                }
            }
            /// <summary>
            /// Writes only slots saved as 0 or more. Morph entries therefore keep whatever index
            /// they have now, and a remap of one kind does not undo the other. In the example
            /// above, elements 0 and 2 are written.
            /// </summary>
            public void ResetIndex(PmxNode node)
            {
                if (this.Bones == null) return;
                int n = Math.Min(this.Bones.Length, node.ElementList.Count);
                for (int i = 0; i < n; i++)
                {
                    if (this.Bones[i] >= 0)
                    {
                        node.ElementList[i].Index = this.Bones[i];
                    }
                }
            }
        }
        /// <summary>
        /// Saves the index of the bone a rigid body follows.
        /// </summary>
        internal class Body
        {
            public int Bone = -1;
            public Body(PmxBody body)
            {
                this.Bone = body.Bone;
            }
            public void ResetIndex(PmxBody body)
            {
                body.Bone = this.Bone;
            }
        }
        /// <summary>
        /// Saves the index of the bone an anchor is bound to.
        /// </summary>
        internal class AnchorBone
        {
            public int Bone = -1;
            public AnchorBone(Anchor anchor)
            {
                this.Bone = anchor.Bone;
            }
            public void ResetIndex(Anchor anchor)
            {
                anchor.Bone = this.Bone;
            }
        }
    }

    /// <summary>
    /// Holds every morph index kept outside the morph list: offsets of group and flip morphs, which
    /// name other morphs, and morph entries in display nodes.
    /// </summary>
    internal class PmxRemapMorphUndoBuffer : LegacyUndoBuffer
    {
        public Morph[] Morphs;
        public Node[] Nodes;

        public PmxRemapMorphUndoBuffer(PmxS pmx)
            : base()
        {
            int len = pmx.MorphList.Count;
            this.Morphs = new Morph[len];
            for (int i = 0; i < len; i++)
            {
                this.Morphs[i] = new Morph(pmx.MorphList[i]);
            }

            len = pmx.NodeList.Count;
            this.Nodes = new Node[len];
            for (int i = 0; i < len; i++)
            {
                this.Nodes[i] = new Node(pmx.NodeList[i]);
            }
        }

        /// <summary>
        /// Restores morph offsets first and then node entries, each by position and each up to the
        /// shorter length.
        /// </summary>
        public static void ResetIndex(PmxRemapMorphUndoBuffer buf, PmxS pmx)
        {
            int n = Math.Min(buf.Morphs.Length, pmx.MorphList.Count);
            for (int i = 0; i < n; i++)
            {
                buf.Morphs[i].ResetIndex(pmx.MorphList[i]);
            }
            n = Math.Min(buf.Nodes.Length, pmx.NodeList.Count);
            for (int i = 0; i < n; i++)
            {
                buf.Nodes[i].ResetIndex(pmx.NodeList[i]);
            }
        }

        /// <summary>
        /// Group and flip morphs are both read as PmxGroupMorph offsets. All other kinds leave
        /// Groups null.
        /// </summary>
        internal class Morph
        {
            public int[] Groups;
            public Morph(PmxMorph morph)
            {
                if (morph.IsGroup || morph.IsFlip)
                {
                    this.Groups = new int[morph.OffsetList.Count];
                    for (int i = 0; i < this.Groups.Length; i++)
                    {
                        this.Groups[i] = ((PmxGroupMorph)morph.OffsetList[i]).Index;
                    }
                }
                else
                    this.Groups = null;
            }
            /// <summary>
            /// Writes back only while the morph is still a group or flip morph. Offsets beyond the
            /// shorter count are left as they are.
            /// </summary>
            public void ResetIndex(PmxMorph morph)
            {
                if (this.Groups == null) return;
                if (morph.IsGroup || morph.IsFlip)
                {
                    int n = Math.Min(this.Groups.Length, morph.OffsetList.Count);
                    for (int i = 0; i < n; i++)
                    {
                        ((PmxGroupMorph)morph.OffsetList[i]).Index = this.Groups[i];
                    }
                }
            }
        }
        /// <summary>
        /// Works like the bone buffer's Node, but saves morph entries and marks bone entries and
        /// other slots with -1.
        /// </summary>
        internal class Node
        {
            public int[] Morphs;
            public Node(PmxNode node)
            {
                int n = node.ElementList.Count;
                this.Morphs = new int[n];
                for (int i = 0; i < n; i++)
                {
                    if (node.ElementList[i].ElementType == PmxNode.ElementType.Morph)
                    {
                        this.Morphs[i] = node.ElementList[i].Index;
                    }
                    else
                        this.Morphs[i] = -1;
                }
            }
            /// <summary>
            /// Restores only the slots that held a morph, leaving bone entries to the bone remap.
            /// </summary>
            public void ResetIndex(PmxNode node)
            {
                if (this.Morphs == null) return;
                int n = Math.Min(this.Morphs.Length, node.ElementList.Count);
                for (int i = 0; i < n; i++)
                {
                    if (this.Morphs[i] >= 0)
                    {
                        node.ElementList[i].Index = this.Morphs[i];
                    }
                }
            }
        }
    }

    /// <summary>
    /// Holds every rigid body index kept outside the body list: the two bodies of each joint,
    /// impulse morph offsets, and the body anchors of soft bodies.
    /// </summary>
    internal class PmxRemapBodyUndoBuffer : LegacyUndoBuffer
    {
        public Joint[] Joints;
        public Morph[] Morphs;
        public SoftBody[] SoftBodys;

        public PmxRemapBodyUndoBuffer(PmxS pmx)
            : base()
        {
            int len = pmx.JointList.Count;
            this.Joints = new Joint[len];
            for (int i = 0; i < len; i++)
            {
                this.Joints[i] = new Joint(pmx.JointList[i]);
            }

            len = pmx.MorphList.Count;
            this.Morphs = new Morph[len];
            for (int i = 0; i < len; i++)
            {
                this.Morphs[i] = new Morph(pmx.MorphList[i]);
            }

            len = pmx.SoftBodyList.Count;
            this.SoftBodys = new SoftBody[len];
            for (int i = 0; i < len; i++)
            {
                this.SoftBodys[i] = new SoftBody(pmx.SoftBodyList[i]);
            }
        }

        /// <summary>
        /// The joint and morph loops run over the full saved length without Math.Min. The current
        /// JointList and MorphList must therefore hold at least as many items as at capture, or the
        /// list indexer throws. Soft bodies are limited to the shorter count.
        /// </summary>
        public static void ResetIndex(PmxRemapBodyUndoBuffer buf, PmxS pmx)
        {
            int n = buf.Joints.Length;
            for (int i = 0; i < n; i++)
            {
                buf.Joints[i].ResetIndex(pmx.JointList[i]);
            }
            n = buf.Morphs.Length;
            for (int i = 0; i < n; i++)
            {
                buf.Morphs[i].ResetIndex(pmx.MorphList[i]);
            }
            n = Math.Min(buf.SoftBodys.Length, pmx.SoftBodyList.Count);
            for (int i = 0; i < n; i++)
            {
                buf.SoftBodys[i].ResetIndex(pmx.SoftBodyList[i]);
            }
        }

        /// <summary>
        /// Saves both ends of a joint. Either may still hold the -1 start value only if the joint
        /// itself stores -1.
        /// </summary>
        internal class Joint
        {
            public int BodyA = -1;
            public int BodyB = -1;
            public Joint(PmxJoint joint)
            {
                this.BodyA = joint.BodyA;
                this.BodyB = joint.BodyB;
            }
            public void ResetIndex(PmxJoint joint)
            {
                joint.BodyA = this.BodyA;
                joint.BodyB = this.BodyB;
            }
        }
        /// <summary>
        /// Impulses is null unless the morph is an impulse morph. Each offset's Index names the
        /// rigid body that receives the impulse.
        /// </summary>
        internal class Morph
        {
            public int[] Impulses;
            public Morph(PmxMorph morph)
            {
                if (morph.IsImpulse)
                {
                    this.Impulses = new int[morph.OffsetList.Count];
                    for (int i = 0; i < this.Impulses.Length; i++)
                    {
                        this.Impulses[i] = ((PmxImpulseMorph)morph.OffsetList[i]).Index;
                    }
                }
                else
                    this.Impulses = null;
            }
            /// <summary>
            /// Needs three things before writing: saved data exists, the current Kind is Impulse,
            /// and IsImpulse is true. Only then does it restore up to the shorter offset count.
            /// </summary>
            public void ResetIndex(PmxMorph morph)
            {
                if (this.Impulses == null) return;
                if (morph.Kind != PmxMorph.OffsetKind.Impulse) return;
                if (morph.IsImpulse)
                {
                    int n = Math.Min(this.Impulses.Length, morph.OffsetList.Count);
                    for (int i = 0; i < n; i++)
                    {
                        ((PmxImpulseMorph)morph.OffsetList[i]).Index = this.Impulses[i];
                    }
                }
            }
        }
        /// <summary>
        /// Saves the rigid body index of each body anchor in order. The array is never null, though
        /// it may be empty.
        /// </summary>
        internal class SoftBody
        {
            public int[] Bodys;
            public SoftBody(PmxSoftBody sbody)
            {
                this.Bodys = new int[sbody.BodyAnchorList.Count];
                for (int i = 0; i < this.Bodys.Length; i++)
                {
                    this.Bodys[i] = sbody.BodyAnchorList[i].Body;
                }
            }
            /// <summary>
            /// Restores body indices by position. Anchors added after the capture keep their
            /// current bodies.
            /// </summary>
            public void ResetIndex(PmxSoftBody sbody)
            {
                int n = Math.Min(sbody.BodyAnchorList.Count, this.Bodys.Length);
                for (int i = 0; i < n; i++)
                {
                    sbody.BodyAnchorList[i].Body = this.Bodys[i];
                }
            }
        }
    }
}
