/*
 * Provides a factory method for each PMX element: model, vertex, face, material, bone, IK link,
 * morph and its offset kinds, display node items, rigid body, joint and soft body. Each method
 * creates a new object from the PXCPlugin.Pmx classes and returns it as the matching interface.
 * The only shared state is the Enable flag, which every method checks first; while it is false the
 * method returns null, so a caller must set Enable to true before building anything. Overloads
 * with arguments create the same object as their parameterless sibling and then fill in the given
 * fields before returning it.
 */
using SlimDX;
using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.SDX;

namespace PXCPlugin
{
    /// <summary>
    /// Each call builds a fresh object, so no two calls ever hand back the same instance; Enable is
    /// the only state kept between calls.
    /// </summary>
    class PXCBuilder : IPXPmxBuilder
    {
        public bool Enable { get; set; }

        public PXCBuilder()
        {
            // Because Enable starts false, a new builder returns null from every method until a
            // caller switches it on.
            Enable = false;
        }

        public IPXPmx Pmx()
        {
            // The parameterless factories all follow this pattern. When disabled, the caller gets
            // null rather than a blank object, so results must be checked before use.
            return Enable ? (new PXCPlugin.Pmx.PXCPmx() as IPXPmx) : null;
        }

        public IPXVertex Vertex()
        {
            return Enable ? (new PXCPlugin.Pmx.PXCVertex() as IPXVertex) : null;
        }

        public IPXFace Face()
        {
            return Enable ? (new PXCPlugin.Pmx.PXCFace() as IPXFace) : null;
        }

        public IPXMaterial Material()
        {
            return Enable ? (new PXCPlugin.Pmx.PXCMaterial() as IPXMaterial) : null;
        }

        public IPXBone Bone()
        {
            return Enable ? (new PXCPlugin.Pmx.PXCBone() as IPXBone) : null;
        }

        public IPXIKLink IKLink()
        {
            return Enable ? (new PXCPlugin.Pmx.PXCIKLink() as IPXIKLink) : null;
        }

        public IPXIKLink IKLink(IPXBone bone)
        {
            if (!Enable)
            {
                return null;
            }
            // Only Bone is assigned here; IsLimit, Low and High keep whatever values a new
            // PXCIKLink starts with.
            IPXIKLink ikl = new PXCPlugin.Pmx.PXCIKLink();
            ikl.Bone = bone;
            return ikl;
        }

        public IPXIKLink IKLink(IPXBone bone, V3 low, V3 high)
        {
            if (!Enable)
            {
                return null;
            }
            IPXIKLink ikl = new PXCPlugin.Pmx.PXCIKLink();
            ikl.Bone = bone;
            // IsLimit is set together with the bounds, and the other IKLink overloads never assign
            // it. For example, IKLink(b, (-1,0,0), (1,0,0)) gives a link on b with IsLimit true,
            // Low (-1,0,0) and High (1,0,0).
            ikl.IsLimit = true;
            ikl.Low = low;
            ikl.High = high;
            return ikl;
        }

        public IPXMorph Morph()
        {
            return Enable ? (new PXCPlugin.Pmx.PXCMorph() as IPXMorph) : null;
        }

        public IPXVertexMorphOffset VertexMorphOffset()
        {
            return Enable ? (new PXCPlugin.Pmx.PXCVertexMorphOffset() as IPXVertexMorphOffset) : null;
        }

        public IPXVertexMorphOffset VertexMorphOffset(IPXVertex vertex, V3 offset)
        {
            if (!Enable)
            {
                return null;
            }
            // The argument overloads all work this way: create the blank object, then store the
            // arguments on it. The UV variant below differs only in taking a V4 offset.
            IPXVertexMorphOffset o = new PXCPlugin.Pmx.PXCVertexMorphOffset();
            o.Vertex = vertex;
            o.Offset = offset;
            return o;
        }

        public IPXUVMorphOffset UVMorphOffset()
        {
            return Enable ? (new PXCPlugin.Pmx.PXCUVMorphOffset() as IPXUVMorphOffset) : null;
        }

        public IPXUVMorphOffset UVMorphOffset(IPXVertex vertex, V4 offset)
        {
            if (!Enable)
            {
                return null;
            }
            IPXUVMorphOffset o = new PXCPlugin.Pmx.PXCUVMorphOffset();
            o.Vertex = vertex;
            o.Offset = offset;
            return o;
        }

        public IPXBoneMorphOffset BoneMorphOffset()
        {
            return Enable ? (new PXCPlugin.Pmx.PXCBoneMorphOffset() as IPXBoneMorphOffset) : null;
        }

        public IPXBoneMorphOffset BoneMorphOffset(IPXBone bone, V3 translation, Q rotation)
        {
            if (!Enable)
            {
                return null;
            }
            // Translation and rotation are stored exactly as passed; nothing here combines them or
            // checks the bone.
            IPXBoneMorphOffset o = new PXCPlugin.Pmx.PXCBoneMorphOffset();
            o.Bone = bone;
            o.Translation = translation;
            o.Rotation = rotation;
            return o;
        }

        public IPXMaterialMorphOffset MaterialMorphOffset()
        {
            return Enable ? (new PXCPlugin.Pmx.PXCMaterialMorphOffset() as IPXMaterialMorphOffset) : null;
        }

        public IPXGroupMorphOffset GroupMorphOffset()
        {
            return Enable ? (new PXCPlugin.Pmx.PXCGroupMorphOffset() as IPXGroupMorphOffset) : null;
        }

        public IPXGroupMorphOffset GroupMorphOffset(IPXMorph morph, float ratio)
        {
            if (!Enable)
            {
                return null;
            }
            // Ratio is stored with no range check, so values below 0 or above 1 reach the offset
            // unchanged.
            IPXGroupMorphOffset o = new PXCPlugin.Pmx.PXCGroupMorphOffset();
            o.Morph = morph;
            o.Ratio = ratio;
            return o;
        }

        public IPXImpulseMorphOffset ImpulseMorphOffset()
        {
            return Enable ? (new PXCPlugin.Pmx.PXCImpulseMorphOffset() as IPXImpulseMorphOffset) : null;
        }

        public IPXImpulseMorphOffset ImpulseMorphOffset(IPXBody body, bool local, V3 velocity, V3 torque)
        {
            if (!Enable)
            {
                return null;
            }
            // The four arguments go straight onto the new offset; the local flag is stored only
            // and does not alter velocity or torque here.
            IPXImpulseMorphOffset o = new PXCPlugin.Pmx.PXCImpulseMorphOffset();
            o.Body = body;
            o.Local = local;
            o.Velocity = velocity;
            o.Torque = torque;
            return o;
        }

        public IPXNode Node()
        {
            return Enable ? (new PXCPlugin.Pmx.PXCNode() as IPXNode) : null;
        }

        public IPXBoneNodeItem BoneNodeItem()
        {
            return Enable ? (new PXCPlugin.Pmx.PXCBoneNodeItem() as IPXBoneNodeItem) : null;
        }

        public IPXBoneNodeItem BoneNodeItem(IPXBone bone)
        {
            if (!Enable)
            {
                return null;
            }
            IPXBoneNodeItem n = new PXCPlugin.Pmx.PXCBoneNodeItem();
            n.Bone = bone;
            return n;
        }

        public IPXMorphNodeItem MorphNodeItem()
        {
            return Enable ? (new PXCPlugin.Pmx.PXCMorphNodeItem() as IPXMorphNodeItem) : null;
        }

        public IPXMorphNodeItem MorphNodeItem(IPXMorph morph)
        {
            if (!Enable)
            {
                return null;
            }
            IPXMorphNodeItem n = new PXCPlugin.Pmx.PXCMorphNodeItem();
            n.Morph = morph;
            return n;
        }

        // Rigidp

        public IPXBody Body()
        {
            return Enable ? (new PXCPlugin.Pmx.PXCBody() as IPXBody) : null;
        }

        public IPXJoint Joint()
        {
            return Enable ? (new PXCPlugin.Pmx.PXCJoint() as IPXJoint) : null;
        }

        // Softp

        public IPXSoftBody SoftBody()
        {
            // The new soft body comes out of its constructor already reset by Clear, so its
            // settings start at the defaults listed there.
            return Enable ? (new PXCPlugin.Pmx.PXCSoftBody() as IPXSoftBody) : null;
        }
    }
}
