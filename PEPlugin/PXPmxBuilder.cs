/*
 * Creates new, empty PMX model elements and hands them back through their interfaces: the model
 * itself, vertices, faces, materials, bones, IK links, morphs with their offset kinds, display
 * nodes and their items, rigid bodies, joints and soft bodies. Each parameterless method returns a
 * freshly constructed object. Each overload builds the same object and then assigns its arguments
 * to the matching properties. The builder keeps no state, so its methods can be called in any
 * order and every call yields a distinct instance. It never inserts what it creates into a model,
 * so the caller must attach each element.
 */
using System.Windows.Forms;
using PEPlugin.Form;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.SDX;
using PEPlugin.View;
using SlimDX;

namespace PEPlugin
{
    /// <summary>
    /// IPXPmxBuilderの実装クラス。
    /// </summary>
    internal class PXPmxBuilder : IPXPmxBuilder
    {
        /// <summary>
        /// The returned model is independent of every other element this builder creates.
        /// </summary>
        public IPXPmx Pmx()
        {
            return new PXPmx();
        }

        public IPXVertex Vertex()
        {
            return new PXVertex();
        }

        public IPXFace Face()
        {
            return new PXFace();
        }

        public IPXMaterial Material()
        {
            return new PXMaterial();
        }

        public IPXBone Bone()
        {
            return new PXBone();
        }

        public IPXIKLink IKLink()
        {
            return new PXIKLink();
        }

        /// <summary>
        /// Only Bone is assigned; IsLimit, Low and High keep whatever the PXIKLink constructor
        /// gives them.
        /// </summary>
        public IPXIKLink IKLink(IPXBone bone)
        {
            IPXIKLink ikLink = new PXIKLink();
            ikLink.Bone = bone;
            return ikLink;
        }

        /// <summary>
        /// Sets IsLimit to true together with both bounds, so a limited link comes out in one call.
        /// low and high are stored exactly as passed, with no ordering or range check.
        /// </summary>
        public IPXIKLink IKLink(IPXBone bone, V3 low, V3 high)
        {
            IPXIKLink ikLink = new PXIKLink();
            ikLink.Bone = bone;
            ikLink.IsLimit = true;
            ikLink.Low = low;
            ikLink.High = high;
            return ikLink;
        }

        public IPXMorph Morph()
        {
            return new PXMorph();
        }

        public IPXVertexMorphOffset VertexMorphOffset()
        {
            return new PXVertexMorphOffset();
        }

        /// <summary>
        /// Pairs a vertex with a V3 offset. A morph's offsets list is separate, so adding the
        /// result to a morph is left to the caller.
        /// </summary>
        public IPXVertexMorphOffset VertexMorphOffset(IPXVertex vertex, V3 offset)
        {
            IPXVertexMorphOffset vertexMorphOffset = new PXVertexMorphOffset();
            vertexMorphOffset.Vertex = vertex;
            vertexMorphOffset.Offset = offset;
            return vertexMorphOffset;
        }

        public IPXUVMorphOffset UVMorphOffset()
        {
            return new PXUVMorphOffset();
        }

        /// <summary>
        /// The offset is a V4, four components per vertex, unlike the V3 used by vertex offsets.
        /// </summary>
        public IPXUVMorphOffset UVMorphOffset(IPXVertex vertex, V4 offset)
        {
            IPXUVMorphOffset uvMorphOffset = new PXUVMorphOffset();
            uvMorphOffset.Vertex = vertex;
            uvMorphOffset.Offset = offset;
            return uvMorphOffset;
        }

        public IPXBoneMorphOffset BoneMorphOffset()
        {
            return new PXBoneMorphOffset();
        }

        /// <summary>
        /// Translation and rotation are stored as given; the Q is not normalized here.
        /// </summary>
        public IPXBoneMorphOffset BoneMorphOffset(IPXBone bone, V3 translation, Q rotation)
        {
            IPXBoneMorphOffset boneMorphOffset = new PXBoneMorphOffset();
            boneMorphOffset.Bone = bone;
            boneMorphOffset.Translation = translation;
            boneMorphOffset.Rotation = rotation;
            return boneMorphOffset;
        }

        public IPXMaterialMorphOffset MaterialMorphOffset()
        {
            return new PXMaterialMorphOffset();
        }

        public IPXGroupMorphOffset GroupMorphOffset()
        {
            return new PXGroupMorphOffset();
        }

        /// <summary>
        /// ratio is stored unchanged, so values outside 0 to 1 pass through as they are.
        /// </summary>
        public IPXGroupMorphOffset GroupMorphOffset(IPXMorph morph, float ratio)
        {
            IPXGroupMorphOffset groupMorphOffset = new PXGroupMorphOffset();
            groupMorphOffset.Morph = morph;
            groupMorphOffset.Ratio = ratio;
            return groupMorphOffset;
        }

        public IPXImpulseMorphOffset ImpulseMorphOffset()
        {
            return new PXImpulseMorphOffset();
        }

        /// <summary>
        /// Stores the local flag with velocity and torque, and adds no check that they match.
        /// </summary>
        public IPXImpulseMorphOffset ImpulseMorphOffset(IPXBody body, bool local, V3 velocity, V3 torque)
        {
            IPXImpulseMorphOffset impulseMorphOffset = new PXImpulseMorphOffset();
            impulseMorphOffset.Body = body;
            impulseMorphOffset.Local = local;
            impulseMorphOffset.Velocity = velocity;
            impulseMorphOffset.Torque = torque;
            return impulseMorphOffset;
        }

        public IPXNode Node()
        {
            return new PXNode();
        }

        public IPXBoneNodeItem BoneNodeItem()
        {
            return new PXBoneNodeItem();
        }

        /// <summary>
        /// Wraps a bone so it can go into a display node's item list.
        /// </summary>
        public IPXBoneNodeItem BoneNodeItem(IPXBone bone)
        {
            IPXBoneNodeItem boneNodeItem = new PXBoneNodeItem();
            boneNodeItem.Bone = bone;
            return boneNodeItem;
        }

        public IPXMorphNodeItem MorphNodeItem()
        {
            return new PXMorphNodeItem();
        }

        /// <summary>
        /// Same as the bone item, but refers to a morph.
        /// </summary>
        public IPXMorphNodeItem MorphNodeItem(IPXMorph morph)
        {
            IPXMorphNodeItem morphNodeItem = new PXMorphNodeItem();
            morphNodeItem.Morph = morph;
            return morphNodeItem;
        }

        public IPXBody Body()
        {
            return new PXBody();
        }

        public IPXJoint Joint()
        {
            return new PXJoint();
        }

        public IPXSoftBody SoftBody()
        {
            return new PXSoftBody();
        }
    }
}
