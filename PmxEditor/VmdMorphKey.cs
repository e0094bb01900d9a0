/*
 * Holds a morph keyframe with a weight and a curve. Only the value and the frame number are copied
 * in either direction of the VmdMorph conversion.
 */
using PmxLib;

namespace PmxEditor
{
    class VmdMorphKey : VmdFrameKey
    {
        public float Value;
        public VmdCustomIpl IplV;

        public VmdMorphKey()
            : base()
        {
            this.Value = 0;
            this.IplV = new VmdCustomIpl();
        }

        public static VmdMorphKey FromVmdMorph(VmdMorph morph)
        {
            VmdMorphKey k = new VmdMorphKey();
            k.Value = morph.Value;
            k.FrameIndex = morph.FrameIndex;
            // IplV is set to a fresh linear curve, because no curve data is read from the morph.
            k.IplV = new VmdCustomIpl();
            return k;
        }

        public static VmdMorph ToVmdMorph(VmdMorphKey key)
        {
            VmdMorph m = new VmdMorph();
            m.Value = key.Value;
            m.FrameIndex = key.FrameIndex;
            return m;
        }
    }
}
