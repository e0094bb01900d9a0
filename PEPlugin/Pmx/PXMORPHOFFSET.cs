/*
 * Wraps three kinds of PMX morph offset (impulse, material and group) so each can be edited
 * through a plugin interface while keeping its library base object for storage. Each class keeps
 * its own interface-side values (V3/V4 vectors and object references) apart from the base fields.
 * UpdateFromBase copies base values into them and turns the stored Index into a model object.
 * ConvertToBase writes them back and turns the object into an Index through a lookup table. Edits
 * made through the interface reach the base object only after ConvertToBase, and base changes
 * appear only after UpdateFromBase.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PEPlugin.SDX;
using PMXL = PmxLib;
using SD = System.Drawing;
using PLS = PEPlugin.SDX;

namespace PEPlugin.Pmx
{
    // Declared inside the namespace so that it is found before the PEPlugin.SDX namespace.
    using SDX = SlimDX;

    #region PXImpulseMorphOffset
    /// <summary>
    /// The explicit interface members are separate auto-properties, so Velocity and Torque here are
    /// different storage from the base class's SDX.Vector3 members of the same name, which are
    /// reached through this.
    /// </summary>
    class PXImpulseMorphOffset : PMXL.PmxImpulseMorph, IPXImpulseMorphOffset
    {
        public PXImpulseMorphOffset()
            : base()
        {
            ((IPXImpulseMorphOffset)this).Velocity = new V3();
            ((IPXImpulseMorphOffset)this).Torque = new V3();
        }

        /// <summary>
        /// Interface values start as empty vectors with no Body even when the base morph holds
        /// data; call UpdateFromBase to load them.
        /// </summary>
        public PXImpulseMorphOffset(PMXL.PmxImpulseMorph m)
            : base(m)
        {
            ((IPXImpulseMorphOffset)this).Velocity = new V3();
            ((IPXImpulseMorphOffset)this).Torque = new V3();
        }

        /// <summary>
        /// The Body reference is shared with the source, while Velocity and Torque are cloned, so
        /// editing the copy's vectors does not change the source.
        /// </summary>
        public PXImpulseMorphOffset(PXImpulseMorphOffset m)
            : base(m)
        {
            ((IPXImpulseMorphOffset)this).Body = ((IPXImpulseMorphOffset)m).Body;
            ((IPXImpulseMorphOffset)this).Velocity = ((IPXImpulseMorphOffset)m).Velocity.Clone();
            ((IPXImpulseMorphOffset)this).Torque = ((IPXImpulseMorphOffset)m).Torque.Clone();
        }

        /// <summary>
        /// When CP.InRange accepts Index against the model's body list, Body becomes that body;
        /// otherwise it becomes null.
        /// </summary>
        public void UpdateFromBase(IPXPmx px)
        {
            ((IPXImpulseMorphOffset)this).Local = this.Local;
            ((IPXImpulseMorphOffset)this).Velocity = (V3)this.Velocity;
            ((IPXImpulseMorphOffset)this).Torque = (V3)this.Torque;

            ((IPXImpulseMorphOffset)this).Body = PMXL.CP.InRange(px.Body, this.Index) ? px.Body[this.Index] : null;
        }
        /// <summary>
        /// Pushes interface values into the base fields before saving; bdxTable maps each body to
        /// its position in the body list.
        /// </summary>
        public void ConvertToBase(Dictionary<IPXBody, int> bdxTable)
        {
            this.Local = ((IPXImpulseMorphOffset)this).Local;
            this.Velocity = (SDX.Vector3)((IPXImpulseMorphOffset)this).Velocity;
            this.Torque = (SDX.Vector3)((IPXImpulseMorphOffset)this).Torque;
            
            // With a null table only the values are written and Index is left as it was.
            if(bdxTable != null)
            {
                IPXBody v = ((IPXImpulseMorphOffset)this).Body;
                // With a table mapping bodyA to 3, Body = bodyA gives Index 3; a null Body or one
                // missing from the table gives -1.
                this.Index = v == null || !bdxTable.ContainsKey(v) ? -1 : bdxTable[v];
            }
        }

        #region IPXImpulseMorphOffset メンバ

        bool IPXImpulseMorphOffset.Local // Localはデリゲーションに失敗するので
        {
            get { return this.Local; }
            set { this.Local = value; }
        }

        /// <summary>
        /// Body exists only on the interface side; the base keeps just Index, so it is lost unless
        /// ConvertToBase runs.
        /// </summary>
        IPXBody IPXImpulseMorphOffset.Body { get; set; }

        V3 IPXImpulseMorphOffset.Velocity { get; set; }

        V3 IPXImpulseMorphOffset.Torque { get; set; }

        #endregion

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            // Both Clone routes go through the copy constructor, so they produce the same result.
            return new PXImpulseMorphOffset(this);
        }

        #endregion

        #region IClonable<PXImpulseMorphOffset> メンバ

        public PXImpulseMorphOffset Clone()
        {
            return new PXImpulseMorphOffset(this);
        }

        #endregion
    }
    #endregion

    #region PXMaterialMorphOffset
    /// <summary>
    /// Most colour values live in interface-side fields and are synced with base Data only by
    /// UpdateFromBase and ConvertToBase, while Op and EdgeSize pass straight through to the base.
    /// </summary>
    class PXMaterialMorphOffset : PMXL.PmxMaterialMorph, IPXMaterialMorphOffset
    {
        public PXMaterialMorphOffset()
            : base()
        {
            ((IPXMaterialMorphOffset)this).Diffuse = new V4();
            ((IPXMaterialMorphOffset)this).Specular = new V3();
            ((IPXMaterialMorphOffset)this).Power = 0;
            ((IPXMaterialMorphOffset)this).Ambient = new V3();
            ((IPXMaterialMorphOffset)this).EdgeColor = new V4();
            ((IPXMaterialMorphOffset)this).Tex = new V4();
            ((IPXMaterialMorphOffset)this).Sphere = new V4();
            ((IPXMaterialMorphOffset)this).Toon = new V4();

            // Op and EdgeSize are set only in this constructor; the one taking a base morph leaves
            // them as the base holds them.
            this.Op = 0;
            ((IPXMaterialMorphOffset)this).EdgeSize = 0;
        }
        /// <summary>
        /// The vectors start at zero rather than from m's Data; UpdateFromBase must follow to see
        /// the stored offsets.
        /// </summary>
        public PXMaterialMorphOffset(PMXL.PmxMaterialMorph m)
            : base(m)
        {
            ((IPXMaterialMorphOffset)this).Diffuse = new V4();
            ((IPXMaterialMorphOffset)this).Specular = new V3();
            ((IPXMaterialMorphOffset)this).Power = 0;
            ((IPXMaterialMorphOffset)this).Ambient = new V3();
            ((IPXMaterialMorphOffset)this).EdgeColor = new V4();
            ((IPXMaterialMorphOffset)this).Tex = new V4();
            ((IPXMaterialMorphOffset)this).Sphere = new V4();
            ((IPXMaterialMorphOffset)this).Toon = new V4();
        }
        /// <summary>
        /// Unlike the impulse copy, vectors are assigned without Clone, and Op and EdgeSize are not
        /// copied here because they are read from the base.
        /// </summary>
        public PXMaterialMorphOffset(PXMaterialMorphOffset m)
            : base(m)
        {
            IPXMaterialMorphOffset src = m;
            ((IPXMaterialMorphOffset)this).Material = src.Material;
            ((IPXMaterialMorphOffset)this).Diffuse = src.Diffuse;
            ((IPXMaterialMorphOffset)this).Specular = src.Specular;
            ((IPXMaterialMorphOffset)this).Power = src.Power;
            ((IPXMaterialMorphOffset)this).Ambient = src.Ambient;
            ((IPXMaterialMorphOffset)this).EdgeColor = src.EdgeColor;
            ((IPXMaterialMorphOffset)this).Tex = src.Tex;
            ((IPXMaterialMorphOffset)this).Sphere = src.Sphere;
            ((IPXMaterialMorphOffset)this).Toon = src.Toon;
        }


        /// <summary>
        /// The stored specular colour and power are copied into the V3 colour and Power.
        /// </summary>
        public void UpdateFromBase(IPXPmx px)
        {
            ((IPXMaterialMorphOffset)this).Diffuse = (V4)this.Data.Diffuse;

            ((IPXMaterialMorphOffset)this).Specular = (V3)this.Data.Specular;
            ((IPXMaterialMorphOffset)this).Power = this.Data.Power;

            ((IPXMaterialMorphOffset)this).Ambient = (V3)this.Data.Ambient;
            ((IPXMaterialMorphOffset)this).EdgeColor = (V4)this.Data.EdgeColor;
            ((IPXMaterialMorphOffset)this).Tex = (V4)this.Data.Tex;
            ((IPXMaterialMorphOffset)this).Sphere = (V4)this.Data.Sphere;
            ((IPXMaterialMorphOffset)this).Toon = (V4)this.Data.Toon;

            ((IPXMaterialMorphOffset)this).Material = PMXL.CP.InRange(px.Material, this.Index) ? px.Material[this.Index] : null;
        }
        /// <summary>
        /// Writes each interface colour back into Data and, given mxTable, resolves Material to its
        /// index.
        /// </summary>
        public void ConvertToBase(Dictionary<IPXMaterial, int> mxTable)
        {
            IPXMaterialMorphOffset self = this;

            this.Data.Diffuse = (SDX.Vector4)self.Diffuse;

            this.Data.Specular = (SDX.Vector3)self.Specular;
            this.Data.Power = self.Power;

            this.Data.Ambient = (SDX.Vector3)self.Ambient;
            this.Data.EdgeColor = (SDX.Vector4)self.EdgeColor;
            this.Data.Tex = (SDX.Vector4)self.Tex;
            this.Data.Sphere = (SDX.Vector4)self.Sphere;
            this.Data.Toon = (SDX.Vector4)self.Toon;

            // A null table leaves Index untouched so values can be written back without a material
            // list.
            if (mxTable != null)
            {
                IPXMaterial v = self.Material;
                // A null Material or one absent from mxTable gives Index -1; otherwise the table
                // value.
                this.Index = v == null || !mxTable.ContainsKey(v) ? -1 : mxTable[v];
            }
        }

        #region IPXMaterialMorphOffset メンバ

        IPXMaterial IPXMaterialMorphOffset.Material { get; set; }

        /// <summary>
        /// The int is cast to and from the library's OpType enum, so the number must match one of
        /// its values to round-trip meaningfully.
        /// </summary>
        int IPXMaterialMorphOffset.Op
        {
            get { return (int)this.Op; }
            set { this.Op = (PMXL.PmxMaterialMorph.OpType)value; }
        }

        V4 IPXMaterialMorphOffset.Diffuse { get; set; }

        V3 IPXMaterialMorphOffset.Specular { get; set; }

        V3 IPXMaterialMorphOffset.Ambient { get; set; }

        float IPXMaterialMorphOffset.Power { get; set; }

        /// <summary>
        /// Reads and writes Data directly, so unlike the other colour values it needs no sync step.
        /// </summary>
        float IPXMaterialMorphOffset.EdgeSize
        {
            get { return this.Data.EdgeSize; }
            set { this.Data.EdgeSize = value; }
        }

        V4 IPXMaterialMorphOffset.EdgeColor { get; set; }

        V4 IPXMaterialMorphOffset.Tex { get; set; }

        V4 IPXMaterialMorphOffset.Sphere { get; set; }

        V4 IPXMaterialMorphOffset.Toon { get; set; }

        /// <summary>
        /// Sets every offset value and EdgeSize to v, leaving Op unchanged; Clear(1) gives Diffuse
        /// (1,1,1,1) and Power 1.
        /// </summary>
        void IPXMaterialMorphOffset.Clear(float v)
        {
            IPXMaterialMorphOffset self = this;
            self.Diffuse = new V4(v, v, v, v);
            self.Specular = new V3(v, v, v);
            self.Power = v;
            self.Ambient = new V3(v, v, v);
            self.EdgeColor = new V4(v, v, v, v);
            self.Tex = new V4(v, v, v, v);
            self.Sphere = new V4(v, v, v, v);
            self.Toon = new V4(v, v, v, v);
            // This write lands in Data at once, while the other values still need ConvertToBase.
            self.EdgeSize = v;
        }

        #endregion

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            return new PXMaterialMorphOffset(this);
        }

        #endregion

        #region IClonable<PXMaterialMorphOffset> メンバ

        public PXMaterialMorphOffset Clone()
        {
            return new PXMaterialMorphOffset(this);
        }

        #endregion
    }
    #endregion

    #region PXGroupMorphOffset
    /// <summary>
    /// Carries only a reference to the target morph; Ratio is delegated to the base, so it needs no
    /// sync.
    /// </summary>
    class PXGroupMorphOffset : PMXL.PmxGroupMorph, IPXGroupMorphOffset
    {
        public PXGroupMorphOffset()
            : base()
        {
        }
        public PXGroupMorphOffset(PMXL.PmxGroupMorph m)
            : base(m)
        {
        }
        /// <summary>
        /// The target morph reference is shared with the source rather than copied.
        /// </summary>
        public PXGroupMorphOffset(PXGroupMorphOffset m)
            : base(m)
        {
            ((IPXGroupMorphOffset)this).Morph = ((IPXGroupMorphOffset)m).Morph;
        }


        /// <summary>
        /// Turns Index into a morph from the model's list, or null when CP.InRange rejects it.
        /// </summary>
        public void UpdateFromBase(IPXPmx px)
        {
            ((IPXGroupMorphOffset)this).Morph = PMXL.CP.InRange(px.Morph, this.Index) ? px.Morph[this.Index] : null;
        }
        /// <summary>
        /// Given a table, a missing or unmapped Morph gives Index -1; a null table leaves Index as
        /// it was.
        /// </summary>
        public void ConvertToBase(Dictionary<IPXMorph, int> mxTable)
        {
            if (mxTable != null)
            {
                IPXMorph v = ((IPXGroupMorphOffset)this).Morph;
                this.Index = v == null || !mxTable.ContainsKey(v) ? -1 : mxTable[v];
            }
        }

        #region IPXGroupMorphOffset メンバ

        IPXMorph IPXGroupMorphOffset.Morph { get; set; }

        float IPXGroupMorphOffset.Ratio
        {
            get { return this.Ratio; }
            set { this.Ratio = value; }
        }

        #endregion

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            return new PXGroupMorphOffset(this);
        }

        #endregion

        #region IClonable<PXGroupMorphOffset> メンバ

        public PXGroupMorphOffset Clone()
        {
            return new PXGroupMorphOffset(this);
        }

        #endregion
    }
    #endregion
}
