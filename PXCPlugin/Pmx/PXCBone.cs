/*
 * Holds one bone of a model behind IPXBone, with each interface member an explicit auto-property
 * that callers reach only through the interface. The constructor starts from the defaults in
 * Clear, the copy constructor copies member by member, and both Clone methods use it.
 * SetPMDBoneKind resets a set of flags and then turns on the ones a PMD bone kind needs. LocalX
 * and LocalZ store the local axes; NormalizeLocal derives Y from them and rewrites Z, and both
 * SetLocalAxis and GetLocalAxis run it.
 */
using System;
using PEPlugin;
using PEPlugin.Pmx;

using PXCIK = PXCPlugin.Pmx.PXCIK;
using PXCIKLink = PXCPlugin.Pmx.PXCIKLink;
using PmxLib;
using PEPlugin.SDX;
using SlimDX;

namespace PXCPlugin.Pmx
{
    /// <summary>
    /// PXBone の実装
    /// </summary>
    class PXCBone : IPXBone
    {
        public PXCBone()
        {
            // Running Clear guarantees that LocalX, LocalZ and PXIK are set on a new bone; the
            // copy constructor calls Clone on all three of the source's members.
            this.Clear();
        }

        /// <summary>
        /// Copy constructor. Parent, ToBone, AppendParent and the IK target stay shared references
        /// to the same bones, so a copied bone still points into the source model. The vectors and
        /// the IK data get their own copies.
        /// </summary>
        public PXCBone(PXCBone b)
        {
            ((IPXBone)this).Name = ((IPXBone)b).Name;
            ((IPXBone)this).NameE = ((IPXBone)b).NameE;
            ((IPXBone)this).Position = ((IPXBone)b).Position.Clone();
            ((IPXBone)this).Parent = ((IPXBone)b).Parent;
            ((IPXBone)this).ToBone = ((IPXBone)b).ToBone;
            ((IPXBone)this).ToOffset = ((IPXBone)b).ToOffset.Clone();
            ((IPXBone)this).IsRotation = ((IPXBone)b).IsRotation;
            ((IPXBone)this).IsTranslation = ((IPXBone)b).IsTranslation;
            ((IPXBone)this).Visible = ((IPXBone)b).Visible;
            ((IPXBone)this).Controllable = ((IPXBone)b).Controllable;
            ((IPXBone)this).IsAppendLocal = ((IPXBone)b).IsAppendLocal;
            ((IPXBone)this).IsAppendRotation = ((IPXBone)b).IsAppendRotation;
            ((IPXBone)this).IsAppendTranslation = ((IPXBone)b).IsAppendTranslation;
            ((IPXBone)this).IsFixAxis = ((IPXBone)b).IsFixAxis;
            ((IPXBone)this).IsLocalFrame = ((IPXBone)b).IsLocalFrame;
            ((IPXBone)this).IsAfterPhysics = ((IPXBone)b).IsAfterPhysics;
            ((IPXBone)this).IsExternal = ((IPXBone)b).IsExternal;
            ((IPXBone)this).Level = ((IPXBone)b).Level;
            ((IPXBone)this).AppendParent = ((IPXBone)b).AppendParent;
            ((IPXBone)this).AppendRatio = ((IPXBone)b).AppendRatio;
            ((IPXBone)this).FixAxis = ((IPXBone)b).FixAxis.Clone();
            ((IPXBone)this).ExternalKey = ((IPXBone)b).ExternalKey;
            ((IPXBone)this).IsIK = ((IPXBone)b).IsIK;
            // The axes are copied as stored and are not passed through NormalizeLocal, so axes
            // that were never normalized stay that way.
            this.LocalX = b.LocalX.Clone();
            this.LocalZ = b.LocalZ.Clone();
            // Copying PXIK runs PXCIK's copy constructor, so the new bone gets a separate IK
            // object, but that object's Target is still the bone the source IK aimed at.
            this.PXIK = b.PXIK.Clone();
        }

        /// <summary>
        /// Resets to a rotatable, visible, controllable bone with no parent, tip bone or append
        /// link, AppendRatio 1.0 and Level 0. LocalX, LocalZ and PXIK are replaced with new
        /// objects, so an IK object held elsewhere is detached from this bone.
        /// </summary>
        public void Clear()
        {
            ((IPXBone)this).Name = "";
            ((IPXBone)this).NameE = "";
            ((IPXBone)this).Position = new V3();
            ((IPXBone)this).Parent = null;
            ((IPXBone)this).ToBone = null;
            ((IPXBone)this).ToOffset = new V3();
            ((IPXBone)this).IsRotation = true;
            ((IPXBone)this).IsTranslation = false;
            ((IPXBone)this).Visible = true;
            ((IPXBone)this).Controllable = true;
            ((IPXBone)this).IsAppendLocal = false;
            ((IPXBone)this).IsAppendRotation = false;
            ((IPXBone)this).IsAppendTranslation = false;
            ((IPXBone)this).IsFixAxis = false;
            ((IPXBone)this).IsLocalFrame = false;
            ((IPXBone)this).IsAfterPhysics = false;
            ((IPXBone)this).IsExternal = false;
            ((IPXBone)this).Level = 0;
            ((IPXBone)this).AppendParent = null;
            ((IPXBone)this).AppendRatio = 1.0f;
            ((IPXBone)this).FixAxis = new V3();
            ((IPXBone)this).ExternalKey = 0;
            ((IPXBone)this).IsIK = false;
            this.LocalX = new V3();
            this.LocalZ = new V3();
            this.PXIK = new PXCIK();
        }

        #region IPXBone メンバ

        string IPXBone.Name
        {
            get;
            set;
        }

        string IPXBone.NameE
        {
            get;
            set;
        }

        V3 IPXBone.Position
        {
            get;
            set;
        }

        IPXBone IPXBone.Parent
        {
            get;
            set;
        }

        IPXBone IPXBone.ToBone
        {
            get;
            set;
        }

        V3 IPXBone.ToOffset
        {
            get;
            set;
        }

        bool IPXBone.IsRotation
        {
            get;
            set;
        }

        bool IPXBone.IsTranslation
        {
            get;
            set;
        }

        bool IPXBone.Visible
        {
            get;
            set;
        }

        bool IPXBone.Controllable
        {
            get;
            set;
        }

        bool IPXBone.IsAppendLocal
        {
            get;
            set;
        }

        bool IPXBone.IsAppendRotation
        {
            get;
            set;
        }

        bool IPXBone.IsAppendTranslation
        {
            get;
            set;
        }

        bool IPXBone.IsFixAxis
        {
            get;
            set;
        }

        bool IPXBone.IsLocalFrame
        {
            get;
            set;
        }

        bool IPXBone.IsAfterPhysics
        {
            get;
            set;
        }

        bool IPXBone.IsExternal
        {
            get;
            set;
        }

        /// <summary>
        /// Resets rotation, visibility and control to on and translation, IK, append rotation and
        /// fixed axis to off, then turns on what the kind needs. Level, AppendParent,
        /// IsAppendTranslation and the other flags keep their earlier values unless a case sets
        /// them: a Level 2 bone set to RotateMove keeps Level 2 and ends with IsTranslation true.
        /// </summary>
        void IPXBone.SetPMDBoneKind(PEPlugin.Pmd.BoneKind kind)
        {
            ((IPXBone)this).IsRotation = true;
            ((IPXBone)this).Visible = true;
            ((IPXBone)this).Controllable = true;
            ((IPXBone)this).IsTranslation = false;
            ((IPXBone)this).IsIK = false;
            ((IPXBone)this).IsAppendRotation = false;
            ((IPXBone)this).IsFixAxis = false;

            // A kind without a case here keeps the reset state, a visible bone that can only
            // rotate.
            switch (kind)
            {
                case PEPlugin.Pmd.BoneKind.RotateMove:
                    ((IPXBone)this).IsTranslation = true;
                    break;

                case PEPlugin.Pmd.BoneKind.IK:
                    ((IPXBone)this).IsTranslation = true;
                    ((IPXBone)this).IsIK = true;
                    ((IPXBone)this).Level = 1;
                    break;

                // AppendParent and AppendRatio are left as they were.
                case PEPlugin.Pmd.BoneKind.RotateEffect:
                    ((IPXBone)this).IsAppendRotation = true;
                    ((IPXBone)this).Level = 2;
                    break;

                case PEPlugin.Pmd.BoneKind.IKTo:
                case PEPlugin.Pmd.BoneKind.Unvisible:
                    ((IPXBone)this).Visible = false;
                    break;

                case PEPlugin.Pmd.BoneKind.Twist:
                    ((IPXBone)this).IsFixAxis = true;
                    break;

                // RotateRatio also clears ToBone and hides the bone; unlike RotateEffect it leaves
                // Level unchanged.
                case PEPlugin.Pmd.BoneKind.RotateRatio:
                    ((IPXBone)this).IsAppendRotation = true;
                    ((IPXBone)this).ToBone = null;
                    ((IPXBone)this).Visible = false;
                    break;
            }
        }

        /// <summary>
        /// Apart from copying, Level is written only by Clear (0) and SetPMDBoneKind (1 for IK, 2
        /// for RotateEffect).
        /// </summary>
        int IPXBone.Level
        {
            get;
            set;
        }

        IPXBone IPXBone.AppendParent
        {
            get;
            set;
        }

        float IPXBone.AppendRatio
        {
            get;
            set;
        }

        PEPlugin.SDX.V3 IPXBone.FixAxis
        {
            get;
            set;
        }

        #endregion

        #region ローカル軸操作

        /// <summary>
        /// ローカルXを取得・設定します
        /// </summary>
        public PEPlugin.SDX.V3 LocalX
        {
            get;
            set;
        }

        /// <summary>
        /// ローカルZを取得・設定します
        /// </summary>
        public PEPlugin.SDX.V3 LocalZ
        {
            get;
            set;
        }

        /// <summary>
        /// ローカルZをローカルXに直交させ、ローカルYを返します
        /// </summary>
        /// <returns>ローカルY</returns>
        public Vector3 NormalizeLocal()
        {
            // Y is Z cross X: with X=(1,0,0) and Z=(1,0,1) it is (0,1,0). If Z is zero or parallel
            // to X, Y is zero.
            var ly = Vector3.Cross((Vector3)LocalZ, (Vector3)LocalX);
            // Z becomes X cross Y, which drops the part of Z along X, so the example turns
            // Z=(1,0,1) into (0,0,1). X is never changed and nothing is scaled to unit length:
            // X=(2,0,0) and Z=(0,0,3) give Y=(0,6,0) and Z=(0,0,12).
            LocalZ = (V3)Vector3.Cross((Vector3)LocalX, ly);
            return ly;
        }

        /// <summary>
        /// ローカル軸を設定します
        /// </summary>
        /// <param name="x">ローカルX</param>
        /// <param name="z">ローカルZ</param>
        void IPXBone.SetLocalAxis(V3 x, V3 z)
        {
            // NormalizeLocal runs after both axes are stored, so LocalZ read back later can differ
            // from z; the Y it returns is discarded here.
            this.LocalX = x;
            this.LocalZ = z;
            NormalizeLocal();
        }

        /// <summary>
        /// ローカル軸を取得します
        /// </summary>
        /// <param name="x">ローカルX</param>
        /// <param name="y">ローカルY</param>
        /// <param name="z">ローカルZ</param>
        void IPXBone.GetLocalAxis(out V3 x, out V3 y, out V3 z)
        {
            // Reading the axes also rewrites LocalZ, and x and z are read after that, so all three
            // come from the same pass.
            y = (V3)NormalizeLocal();
            x = LocalX;
            z = LocalZ;
        }

        #endregion

        #region PXBone2 メンバ

        int IPXBone.ExternalKey
        {
            get;
            set;
        }

        bool IPXBone.IsIK
        {
            get;
            set;
        }

        public PXCIK PXIK
        {
            get;
            // With a private setter, outside code can edit the IK object but cannot replace it;
            // only Clear and the copy constructor assign one.
            private set;
        }

        IPXIK IPXBone.IK
        {
            // This is the same object as PXIK, so changes made through IPXIK land on this bone.
            get { return PXIK; }
        }

        #endregion

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            // Both Clone methods build the copy through the copy constructor; the typed one spares
            // callers a cast.
            return new PXCBone(this);
        }

        public PXCBone Clone()
        {
            return new PXCBone(this);
        }

        #endregion
    }

}
