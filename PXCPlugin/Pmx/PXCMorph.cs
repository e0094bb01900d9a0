/*
 * Models a morph and the offset entries it can hold. PXCMorph keeps name, panel, kind and a list
 * of IPXMorphOffset, and works out its Is properties from Kind instead of storing them. Four
 * sealed offset classes each pair a reference to the element they change (a vertex, a bone or a
 * rigid body) with the amount of change. Each class starts from Clear, copies through a copy
 * constructor that keeps the element reference and clones the vector or rotation values, and has
 * two Clone methods that both call it.
 */
using System;
using System.Collections.Generic;

using PEPlugin;
using PEPlugin.Pmx;
using System.Collections;
using PmxLib;
using PEPlugin.Pmd;

using PEPlugin.SDX;
using MorphKind = PEPlugin.Pmx.MorphKind;
using BoneKind = PEPlugin.Pmd.BoneKind;

namespace PXCPlugin.Pmx
{
    /// <summary>
    /// Nothing here ties the offset list to Kind: any IPXMorphOffset can be added whatever the
    /// kind, and changing Kind leaves the existing offsets in place.
    /// </summary>
    class PXCMorph : IPXMorph
    {
        public PXCMorph()
        {
            // Starting from Clear ensures PXOffsets is set, which the copy constructor needs when
            // it passes m.PXOffsets to CP.CloneList.
            Clear();
        }

        public PXCMorph(PXCMorph m)
        {
            ((IPXMorph)this).Name = ((IPXMorph)m).Name;
            ((IPXMorph)this).NameE = ((IPXMorph)m).NameE;
            ((IPXMorph)this).Panel = ((IPXMorph)m).Panel;
            ((IPXMorph)this).Kind = ((IPXMorph)m).Kind;
            // Name, panel and kind are copied as values, and the offset list goes through
            // CP.CloneList instead of being assigned as a reference.
            this.PXOffsets = CP.CloneList(m.PXOffsets);
        }

        public void Clear()
        {
            ((IPXMorph)this).Name = "";
            ((IPXMorph)this).NameE = "";
            ((IPXMorph)this).Panel = 4;
            ((IPXMorph)this).Kind = PEPlugin.Pmx.MorphKind.Vertex;
            // A cleared morph is a vertex morph on panel 4 with no offsets; the list is replaced,
            // not emptied, so holders of the previous Offsets list keep its entries.
            this.PXOffsets = new List<IPXMorphOffset>();
        }

        #region IPXMorph メンバ

        string IPXMorph.Name
        {
            get;
            set;
        }

        string IPXMorph.NameE
        {
            get;
            set;
        }

        int IPXMorph.Panel
        {
            get;
            set;
        }

        MorphKind IPXMorph.Kind
        {
            get;
            set;
        }

        bool IPXMorph.IsVertex
        {
            // Each Is property is computed from Kind on every read, so setting Kind is enough to
            // change what they report.
            get { return (((IPXMorph)this).Kind == MorphKind.Vertex); }
        }

        bool IPXMorph.IsBone
        {
            get { return ((IPXMorph)this).Kind == MorphKind.Bone; }
        }

        bool IPXMorph.IsMaterial
        {
            get { return ((IPXMorph)this).Kind == MorphKind.Material; }
        }

        bool IPXMorph.IsGroup
        {
            get { return ((IPXMorph)this).Kind == MorphKind.Group; }
        }

        bool IPXMorph.IsFlip
        {
            get { return ((IPXMorph)this).Kind == MorphKind.Flip; }
        }

        bool IPXMorph.IsImpulse
        {
            get { return ((IPXMorph)this).Kind == MorphKind.Impulse; }
        }

        bool IPXMorph.IsUV
        {
            get
            {
                // IsUV covers five kinds, UV and UVA1 through UVA4, so a morph with Kind UVA2
                // reports IsUV true.
                return
                    ((IPXMorph)this).Kind == MorphKind.UV ||
                    ((IPXMorph)this).Kind == MorphKind.UVA1 ||
                    ((IPXMorph)this).Kind == MorphKind.UVA2 ||
                    ((IPXMorph)this).Kind == MorphKind.UVA3 ||
                    ((IPXMorph)this).Kind == MorphKind.UVA4 ;
            }
        }

        public List<IPXMorphOffset> PXOffsets
        {
            get;
            // Only Clear and the copy constructor replace the list.
            private set;
        }

        IList<IPXMorphOffset> IPXMorph.Offsets
        {
            // Offsets returns PXOffsets itself, so entries added through the interface appear in
            // this morph's list.
            get { return this.PXOffsets; }
        }

        #endregion

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            // Both Clone methods go through the copy constructor and give the same copy.
            return new PXCMorph(this);
        }

        public PXCMorph Clone()
        {
            return new PXCMorph(this);
        }

        #endregion

    }

    /// <summary>
    /// IPXVertexMorphOffset の実装
    /// </summary>
    sealed class PXCVertexMorphOffset : IPXVertexMorphOffset
    {
        public PXCVertexMorphOffset()
        {
            // Vertex stays null until a caller assigns the target vertex; Offset starts as a new
            // V3.
            this.Clear();
        }

        /// <summary>
        /// ディープコピーして初期化を行います
        /// </summary>
        /// <param name="m">コピー元</param>
        public PXCVertexMorphOffset(PXCVertexMorphOffset m)
        {
            ((IPXVertexMorphOffset)this).Vertex = ((IPXVertexMorphOffset)m).Vertex;
            ((IPXVertexMorphOffset)this).Offset = ((IPXVertexMorphOffset)m).Offset.Clone();
        }

        #region IPXVertexMorphOffset メンバ

        /// <summary>
        /// 初期化を行います
        /// </summary>
        public void Clear()
        {
            ((IPXVertexMorphOffset)this).Vertex = null;
            ((IPXVertexMorphOffset)this).Offset = new PEPlugin.SDX.V3();
        }

        /// <summary>
        /// 変化対象の頂点を取得・設定します
        /// </summary>
        IPXVertex IPXVertexMorphOffset.Vertex
        {
            get;
            set;
        }

        /// <summary>
        /// オフセットを取得・設定します
        /// </summary>
        PEPlugin.SDX.V3 IPXVertexMorphOffset.Offset
        {
            get;
            set;
        }

        #endregion

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            // A cloned entry still points at the same IPXVertex as the source, while Offset comes
            // from its Clone call.
            return new PXCVertexMorphOffset(this);
        }

        public PXCVertexMorphOffset Clone()
        {
            return new PXCVertexMorphOffset(this);
        }

        #endregion

    }

    /// <summary>
    /// IPXUVMorphOffset の実装
    /// </summary>
    sealed class PXCUVMorphOffset : IPXUVMorphOffset
    {
        public PXCUVMorphOffset()
        {
            // A new UV entry has no vertex, and its Offset is a V4 rather than the V3 of a vertex
            // offset.
            this.Clear();
        }

        /// <summary>
        /// ディープコピーして初期化を行います
        /// </summary>
        /// <param name="m">コピー元</param>
        public PXCUVMorphOffset(PXCUVMorphOffset m)
        {
            ((IPXUVMorphOffset)this).Vertex = ((IPXUVMorphOffset)m).Vertex;
            ((IPXUVMorphOffset)this).Offset = ((IPXUVMorphOffset)m).Offset.Clone();
        }

        #region IPXUVMorphOffset メンバ

        /// <summary>
        /// 初期化を行います
        /// </summary>
        public void Clear()
        {
            ((IPXUVMorphOffset)this).Vertex = null;
            ((IPXUVMorphOffset)this).Offset = new V4();
        }

        /// <summary>
        /// 変化対象の頂点を取得・設定します
        /// </summary>
        IPXVertex IPXUVMorphOffset.Vertex
        {
            get;
            set;
        }

        /// <summary>
        /// オフセットを取得・設定します
        /// </summary>
        V4 IPXUVMorphOffset.Offset
        {
            get;
            set;
        }

        #endregion

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            // The clone shares Vertex with the source and takes Offset from the V4's Clone call.
            return new PXCUVMorphOffset(this);
        }

        public PXCUVMorphOffset Clone()
        {
            return new PXCUVMorphOffset(this);
        }

        #endregion

    }

    /// <summary>
    /// IPXBoneMorphOffset の実装
    /// </summary>
    sealed class PXCBoneMorphOffset : IPXBoneMorphOffset
    {
        public PXCBoneMorphOffset()
        {
            // A new bone entry has no bone, a new V3 translation and a new Q rotation.
            this.Clear();
        }

        /// <summary>
        /// ディープコピーして初期化を行います
        /// </summary>
        /// <param name="m">コピー元</param>
        public PXCBoneMorphOffset(PXCBoneMorphOffset m)
        {
            ((IPXBoneMorphOffset)this).Bone = ((IPXBoneMorphOffset)m).Bone;
            ((IPXBoneMorphOffset)this).Translation = ((IPXBoneMorphOffset)m).Translation.Clone();
            ((IPXBoneMorphOffset)this).Rotation = ((IPXBoneMorphOffset)m).Rotation.Clone();
        }

        #region IPXBoneMorphOffset メンバ

        /// <summary>
        /// 初期化を行います
        /// </summary>
        public void Clear()
        {
            ((IPXBoneMorphOffset)this).Bone = null;
            ((IPXBoneMorphOffset)this).Translation = new PEPlugin.SDX.V3();
            ((IPXBoneMorphOffset)this).Rotation = new PEPlugin.SDX.Q();
        }

        /// <summary>
        /// 変化対象のボーンを取得・設定します
        /// </summary>
        IPXBone IPXBoneMorphOffset.Bone
        {
            get;
            set;
        }

        /// <summary>
        /// 移動量を取得・設定します
        /// </summary>
        PEPlugin.SDX.V3 IPXBoneMorphOffset.Translation
        {
            get;
            set;
        }

        /// <summary>
        /// 回転量を取得・設定します
        /// </summary>
        PEPlugin.SDX.Q IPXBoneMorphOffset.Rotation
        {
            get;
            set;
        }

        #endregion

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            // Cloning keeps Bone as the same reference, and Translation and Rotation come from
            // their Clone calls.
            return new PXCBoneMorphOffset(this);
        }

        public PXCBoneMorphOffset Clone()
        {
            return new PXCBoneMorphOffset(this);
        }

        #endregion

    }

    /// <summary>
    /// IPXImpulseMorphOffset の実装
    /// </summary>
    sealed class PXCImpulseMorphOffset : IPXImpulseMorphOffset
    {
        public PXCImpulseMorphOffset()
        {
            // A new impulse entry has no rigid body, new Velocity and Torque vectors, and Local
            // off.
            this.Clear();
        }

        /// <summary>
        /// ディープコピーして初期化を行います
        /// </summary>
        /// <param name="m">コピー元</param>
        public PXCImpulseMorphOffset(PXCImpulseMorphOffset m)
        {
            ((IPXImpulseMorphOffset)this).Body = ((IPXImpulseMorphOffset)m).Body;
            ((IPXImpulseMorphOffset)this).Velocity = ((IPXImpulseMorphOffset)m).Velocity.Clone();
            ((IPXImpulseMorphOffset)this).Torque = ((IPXImpulseMorphOffset)m).Torque.Clone();
            ((IPXImpulseMorphOffset)this).Local = ((IPXImpulseMorphOffset)m).Local;
        }

        #region IPXImpulseMorphOffset メンバ

        /// <summary>
        /// 初期化を行います
        /// </summary>
        public void Clear()
        {
            ((IPXImpulseMorphOffset)this).Body = null;
            ((IPXImpulseMorphOffset)this).Velocity = new V3();
            ((IPXImpulseMorphOffset)this).Torque = new V3();
            ((IPXImpulseMorphOffset)this).Local = false;
        }

        /// <summary>
        /// 剛体を取得・設定します
        /// </summary>
        IPXBody IPXImpulseMorphOffset.Body
        {
            get;
            set;
        }

        /// <summary>
        /// 速度を取得・設定します
        /// </summary>
        V3 IPXImpulseMorphOffset.Velocity
        {
            get;
            set;
        }

        /// <summary>
        /// トルクを取得・設定します
        /// </summary>
        V3 IPXImpulseMorphOffset.Torque
        {
            get;
            set;
        }

        /// <summary>
        /// 剛体のローカル基準で速度・トルクを算出するかを制御します
        /// </summary>
        bool IPXImpulseMorphOffset.Local
        {
            get;
            set;
        }

        #endregion

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            // The clone shares Body with the source, takes Velocity and Torque from their Clone
            // calls and copies the Local flag as it is.
            return new PXCImpulseMorphOffset(this);
        }

        public PXCImpulseMorphOffset Clone()
        {
            return new PXCImpulseMorphOffset(this);
        }

        #endregion
    }
}
