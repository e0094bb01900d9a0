/*
 * Holds one rigid body's settings behind the IPXBody interface, using explicitly implemented
 * auto-properties. The default constructor fills defaults through Clear. The copy constructor
 * copies every property, and both Clone methods go through it. Vectors are taken through their
 * Clone and the pass-group array through PmxLib.CP.CloneArray_ValueType, while Bone stays the same
 * reference. Two static helpers convert between a 16-bit mask and the bool pass-group array with
 * inverted sense: a set bit means false.
 */
using System;

using PEPlugin;
using PEPlugin.SDX;
using PEPlugin.Pmd;
using PEPlugin.Pmx;

namespace PXCPlugin.Pmx
{
    /// <summary>
    /// 剛体を表すクラス
    /// </summary>
    internal class PXCBody : IPXBody
    {
        public PXCBody()
        {
            this.Clear();
        }
        /// <summary>
        /// Bone is assigned by reference, so the copy points at the same bone object as the source,
        /// unlike the vectors and pass-group array, which go through a clone call.
        /// </summary>
        public PXCBody(PXCBody b)
        {
            ((IPXBody)this).Name = ((IPXBody)b).Name;
            ((IPXBody)this).NameE = ((IPXBody)b).NameE;
            ((IPXBody)this).Mode = ((IPXBody)b).Mode;
            ((IPXBody)this).Bone = ((IPXBody)b).Bone;
            ((IPXBody)this).Group = ((IPXBody)b).Group;
            ((IPXBody)this).BoxKind = ((IPXBody)b).BoxKind;
            ((IPXBody)this).BoxSize = ((IPXBody)b).BoxSize.Clone();
            ((IPXBody)this).Position = ((IPXBody)b).Position.Clone();
            ((IPXBody)this).Rotation = ((IPXBody)b).Rotation.Clone();
            ((IPXBody)this).Mass = ((IPXBody)b).Mass;
            ((IPXBody)this).PositionDamping = ((IPXBody)b).PositionDamping;
            ((IPXBody)this).RotationDamping = ((IPXBody)b).RotationDamping;
            ((IPXBody)this).Restitution = ((IPXBody)b).Restitution;
            ((IPXBody)this).Friction = ((IPXBody)b).Friction;
            this.PXPassGroup = PmxLib.CP.CloneArray_ValueType(b.PXPassGroup);
        }

        /// <summary>
        /// Resets to defaults: a static box of size 2x2x2 at the origin, mass 1, damping 0.5,
        /// friction 0.5, no bone, group 0, empty names.
        /// </summary>
        public void Clear()
        {
            ((IPXBody)this).Name = "";
            ((IPXBody)this).NameE = "";
            ((IPXBody)this).Mode = BodyMode.Static;
            ((IPXBody)this).Bone = null;
            ((IPXBody)this).Group = 0;
            ((IPXBody)this).BoxKind = BodyBoxKind.Box;
            ((IPXBody)this).BoxSize = new V3(2, 2, 2);
            ((IPXBody)this).Position = new V3();
            ((IPXBody)this).Rotation = new V3();
            ((IPXBody)this).Mass = 1;
            ((IPXBody)this).PositionDamping = 0.5f;
            ((IPXBody)this).RotationDamping = 0.5f;
            ((IPXBody)this).Restitution = 0;
            ((IPXBody)this).Friction = 0.5f;
            // A fresh array has every entry false, which ToFlagBits turns into a mask with all
            // GroupCount low bits set.
            this.PXPassGroup = new bool[PmxLib.PmxBodyPassGroup.GroupCount];
        }

        #region IPXBody メンバ

        string IPXBody.Name { get; set; }
        string IPXBody.NameE { get; set; }
        BodyMode IPXBody.Mode { get; set; }
        IPXBone IPXBody.Bone { get; set; }
        int IPXBody.Group { get; set; }
        /// <summary>
        /// Only Clear and the copy constructor replace this array; the interface PassGroup returns
        /// the same instance, so writes through it change this body's flags in place.
        /// </summary>
        public bool[] PXPassGroup { get; private set; }
        bool[] IPXBody.PassGroup { get { return this.PXPassGroup; } }

        /// <summary>
        /// Entry i is true when bit i of bits is clear; bits at or above GroupCount are never read.
        /// Example: bits = 5 (binary 101) gives r[0] = false, r[1] = true, r[2] = false, and every
        /// later entry true.
        /// </summary>
        public static bool[] FromFlagBits(ushort bits)
        {
            bool[] r = new bool[PmxLib.PmxBodyPassGroup.GroupCount];
            ushort fb = 1;
            for (int i = 0; i < r.Length; i++)
            {
                r[i] = (bits & (fb << i)) <= 0;
            }
            return r;
        }
        /// <summary>
        /// Inverse of FromFlagBits: bit i is set when flags[i] is false, and bits past flags.Length
        /// stay 0. Example: {false, true, false} gives binary 101 = 5.
        /// </summary>
        public static int ToFlagBits(bool[] flags)
        {
            int fb = 1;
            int r = 0;
            for (int i = 0; i < flags.Length; i++)
            {
                if (!flags[i]) r |= fb << i;
            }
            return r;
        }

        BodyBoxKind IPXBody.BoxKind { get; set; }
        V3 IPXBody.BoxSize { get; set; }
        V3 IPXBody.Position { get; set; }
        V3 IPXBody.Rotation { get; set; }
        float IPXBody.Mass { get; set; }
        float IPXBody.PositionDamping { get; set; }
        float IPXBody.RotationDamping { get; set; }
        float IPXBody.Restitution { get; set; }
        float IPXBody.Friction { get; set; }

        #endregion

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            return new PXCBody(this);
        }

        public PXCBody Clone()
        {
            return new PXCBody(this);
        }

        #endregion
    }
}
