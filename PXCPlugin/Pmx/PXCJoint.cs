/*
 * Stores a joint's settings behind IPXJoint: the two bodies it links, its kind, its placement, its
 * move and angle limits, and its spring constants. The default constructor calls Clear, which sets
 * the kind to Sp6DOF, nulls both bodies and zeroes every vector. The copy constructor, used by
 * both Clone methods, passes each vector through its Clone but shares the BodyA and BodyB
 * references with the source.
 */
using System;

using PEPlugin;
using PEPlugin.SDX;
using PEPlugin.Pmd;
using PEPlugin.Pmx;

namespace PXCPlugin.Pmx
{
    /// <summary>
    /// Jointを表すクラス
    /// </summary>
    internal sealed class PXCJoint : IPXJoint
    {
        public PXCJoint()
        {
            this.Clear();
        }
        /// <summary>
        /// BodyA and BodyB are assigned by reference, so a cloned joint links the same body objects
        /// as its source.
        /// </summary>
        public PXCJoint(PXCJoint j)
        {
            ((IPXJoint)this).Name = ((IPXJoint)j).Name;
            ((IPXJoint)this).NameE = ((IPXJoint)j).NameE;
            ((IPXJoint)this).BodyA = ((IPXJoint)j).BodyA;
            ((IPXJoint)this).BodyB = ((IPXJoint)j).BodyB;
            ((IPXJoint)this).Kind = ((IPXJoint)j).Kind;
            ((IPXJoint)this).Position = ((IPXJoint)j).Position.Clone();
            ((IPXJoint)this).Rotation = ((IPXJoint)j).Rotation.Clone();
            ((IPXJoint)this).Limit_MoveLow = ((IPXJoint)j).Limit_MoveLow.Clone();
            ((IPXJoint)this).Limit_MoveHigh = ((IPXJoint)j).Limit_MoveHigh.Clone();
            ((IPXJoint)this).Limit_AngleLow = ((IPXJoint)j).Limit_AngleLow.Clone();
            ((IPXJoint)this).Limit_AngleHigh = ((IPXJoint)j).Limit_AngleHigh.Clone();
            ((IPXJoint)this).SpringConst_Move = ((IPXJoint)j).SpringConst_Move.Clone();
            ((IPXJoint)this).SpringConst_Rotate = ((IPXJoint)j).SpringConst_Rotate.Clone();
        }

        /// <summary>
        /// Lows and highs are both zero after Clear, which leaves an empty range on every axis
        /// until limits are set.
        /// </summary>
        public void Clear()
        {
            ((IPXJoint)this).Name = "";
            ((IPXJoint)this).NameE = "";
            ((IPXJoint)this).BodyA = null;
            ((IPXJoint)this).BodyB = null;
            ((IPXJoint)this).Kind = JointKind.Sp6DOF;
            ((IPXJoint)this).Position = new V3();
            ((IPXJoint)this).Rotation = new V3();
            ((IPXJoint)this).Limit_MoveLow = new V3();
            ((IPXJoint)this).Limit_MoveHigh = new V3();
            ((IPXJoint)this).Limit_AngleLow = new V3();
            ((IPXJoint)this).Limit_AngleHigh = new V3();
            ((IPXJoint)this).SpringConst_Move = new V3();
            ((IPXJoint)this).SpringConst_Rotate = new V3();
        }

        #region IPXJoint メンバ

        string IPXJoint.Name { get; set; }
        string IPXJoint.NameE { get; set; }
        IPXBody IPXJoint.BodyA { get; set; }
        IPXBody IPXJoint.BodyB { get; set; }
        JointKind IPXJoint.Kind { get; set; }
        V3 IPXJoint.Position { get; set; }
        V3 IPXJoint.Rotation { get; set; }
        V3 IPXJoint.Limit_MoveLow { get; set; }
        V3 IPXJoint.Limit_MoveHigh { get; set; }
        V3 IPXJoint.Limit_AngleLow { get; set; }
        V3 IPXJoint.Limit_AngleHigh { get; set; }
        V3 IPXJoint.SpringConst_Move { get; set; }
        V3 IPXJoint.SpringConst_Rotate { get; set; }

        #endregion

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            return new PXCJoint(this);
        }

        public PXCJoint Clone()
        {
            return new PXCJoint(this);
        }

        #endregion
    }
}
