/*
 * Holds one material-morph entry behind IPXMaterialMorphOffset: a target material, an Op value,
 * and per-field color, edge and texture values. The default constructor runs the parameterless
 * Clear, which nulls Material, sets Op to 0 and zeroes the other fields. The copy constructor,
 * used by both Clone methods, passes each vector through its Clone but keeps the same Material
 * reference. The interface Clear(float) sets all numeric fields to a single value but leaves
 * Material and Op untouched.
 */
using System;

using PEPlugin;
using PEPlugin.SDX;
using PEPlugin.Pmd;
using PEPlugin.Pmx;

namespace PXCPlugin.Pmx
{
    /// <summary>
    /// 材質モーフのオフセットを表すクラス
    /// </summary>
    internal sealed class PXCMaterialMorphOffset : IPXMaterialMorphOffset
    {
        public PXCMaterialMorphOffset()
        {
            this.Clear();
        }
        /// <summary>
        /// Material is shared by reference with the source; the vector fields go through their
        /// Clone, and the floats copy by value.
        /// </summary>
        public PXCMaterialMorphOffset(PXCMaterialMorphOffset m)
        {
            ((IPXMaterialMorphOffset)this).Material = ((IPXMaterialMorphOffset)m).Material;
            ((IPXMaterialMorphOffset)this).Op = ((IPXMaterialMorphOffset)m).Op;
            ((IPXMaterialMorphOffset)this).Diffuse = ((IPXMaterialMorphOffset)m).Diffuse.Clone();
            ((IPXMaterialMorphOffset)this).Specular = ((IPXMaterialMorphOffset)m).Specular.Clone();
            ((IPXMaterialMorphOffset)this).Ambient = ((IPXMaterialMorphOffset)m).Ambient.Clone();
            ((IPXMaterialMorphOffset)this).Power = ((IPXMaterialMorphOffset)m).Power;
            ((IPXMaterialMorphOffset)this).EdgeSize = ((IPXMaterialMorphOffset)m).EdgeSize;
            ((IPXMaterialMorphOffset)this).EdgeColor = ((IPXMaterialMorphOffset)m).EdgeColor.Clone();
            ((IPXMaterialMorphOffset)this).Tex = ((IPXMaterialMorphOffset)m).Tex.Clone();
            ((IPXMaterialMorphOffset)this).Sphere = ((IPXMaterialMorphOffset)m).Sphere.Clone();
            ((IPXMaterialMorphOffset)this).Toon = ((IPXMaterialMorphOffset)m).Toon.Clone();
        }

        /// <summary>
        /// Unlike the interface Clear(float), this overload also resets Material to null and Op to
        /// 0.
        /// </summary>
        public void Clear()
        {
            ((IPXMaterialMorphOffset)this).Material = null;
            ((IPXMaterialMorphOffset)this).Op = 0;
            ((IPXMaterialMorphOffset)this).Diffuse = new V4();
            ((IPXMaterialMorphOffset)this).Specular = new V3();
            ((IPXMaterialMorphOffset)this).Ambient = new V3();
            ((IPXMaterialMorphOffset)this).Power = 0;
            ((IPXMaterialMorphOffset)this).EdgeSize = 0;
            ((IPXMaterialMorphOffset)this).EdgeColor = new V4();
            ((IPXMaterialMorphOffset)this).Tex = new V4();
            ((IPXMaterialMorphOffset)this).Sphere = new V4();
            ((IPXMaterialMorphOffset)this).Toon = new V4();
        }

        #region IPXMaterialMorphOffset メンバ

        IPXMaterial IPXMaterialMorphOffset.Material { get; set; }
        int IPXMaterialMorphOffset.Op { get; set; }
        V4 IPXMaterialMorphOffset.Diffuse { get; set; }
        V3 IPXMaterialMorphOffset.Specular { get; set; }
        V3 IPXMaterialMorphOffset.Ambient { get; set; }
        float IPXMaterialMorphOffset.Power { get; set; }
        float IPXMaterialMorphOffset.EdgeSize { get; set; }
        V4 IPXMaterialMorphOffset.EdgeColor { get; set; }
        V4 IPXMaterialMorphOffset.Tex { get; set; }
        V4 IPXMaterialMorphOffset.Sphere { get; set; }
        V4 IPXMaterialMorphOffset.Toon { get; set; }

        /// <summary>
        /// Every component of each vector and both floats get v; Material and Op keep their current
        /// values. Example: Clear(1) gives Diffuse (1,1,1,1), Specular (1,1,1), Power 1 and
        /// EdgeSize 1, while a set Op and Material survive.
        /// </summary>
        void IPXMaterialMorphOffset.Clear(float v)
        {
            ((IPXMaterialMorphOffset)this).Diffuse = new V4(v, v, v, v);
            ((IPXMaterialMorphOffset)this).Specular = new V3(v, v, v);
            ((IPXMaterialMorphOffset)this).Power = v;
            ((IPXMaterialMorphOffset)this).Ambient = new V3(v, v, v);
            ((IPXMaterialMorphOffset)this).EdgeColor = new V4(v, v, v, v);
            ((IPXMaterialMorphOffset)this).Tex = new V4(v, v, v, v);
            ((IPXMaterialMorphOffset)this).Sphere = new V4(v, v, v, v);
            ((IPXMaterialMorphOffset)this).Toon = new V4(v, v, v, v);
            ((IPXMaterialMorphOffset)this).EdgeSize = v;
        }

        #endregion

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            return new PXCMaterialMorphOffset(this);
        }

        public PXCMaterialMorphOffset Clone()
        {
            return new PXCMaterialMorphOffset(this);
        }

        #endregion
    }
}
