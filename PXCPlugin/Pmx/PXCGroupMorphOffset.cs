/*
 * Records one entry of a group morph: which morph it drives (Morph) and with what weight (Ratio).
 * Clear sets Morph to null and Ratio to 1. The copy constructor, used by both Clone methods,
 * copies the Morph reference and the ratio, so the copy points at the same morph object.
 */
using System;

using PEPlugin;
using PEPlugin.SDX;
using PEPlugin.Pmd;
using PEPlugin.Pmx;

namespace PXCPlugin.Pmx
{
    /// <summary>
    /// グループモーフのオフセットを表すクラス
    /// </summary>
    internal sealed class PXCGroupMorphOffset : IPXGroupMorphOffset
    {
        public PXCGroupMorphOffset()
        {
            this.Clear();
        }
        public PXCGroupMorphOffset(PXCGroupMorphOffset m)
        {
            ((IPXGroupMorphOffset)this).Morph = ((IPXGroupMorphOffset)m).Morph;
            ((IPXGroupMorphOffset)this).Ratio = ((IPXGroupMorphOffset)m).Ratio;
        }

        /// <summary>
        /// The default Ratio of 1 means the referenced morph is applied at full weight until it is
        /// changed.
        /// </summary>
        public void Clear()
        {
            ((IPXGroupMorphOffset)this).Morph = null;
            ((IPXGroupMorphOffset)this).Ratio = 1;
        }

        #region IPXGroupMorphOffset メンバ

        IPXMorph IPXGroupMorphOffset.Morph { get; set; }
        float IPXGroupMorphOffset.Ratio { get; set; }

        #endregion

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            return new PXCGroupMorphOffset(this);
        }

        public PXCGroupMorphOffset Clone()
        {
            return new PXCGroupMorphOffset(this);
        }

        #endregion
    }
}
