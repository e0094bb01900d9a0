/*
 * Describes one link in an IK chain: the bone it moves, whether its rotation is limited, and the
 * lower and upper limit vectors. The constructor starts from Clear, and both Clone methods run the
 * copy constructor.
 */
using System;
using PEPlugin;
using PEPlugin.Pmx;

namespace PXCPlugin.Pmx
{
    /// <summary>
    /// IPXIKLink の実装
    /// </summary>
    sealed class PXCIKLink : IPXIKLink
    {
        public PXCIKLink()
        {
            // Clear turns IsLimit off and gives Low and High new V3 objects, so a new link starts
            // unlimited with both limits set; the copy constructor calls Clone on both of them.
            this.Clear();
        }

        /// <summary>
        /// ディープコピーして初期化を行います
        /// </summary>
        /// <param name="link">コピー元</param>
        public PXCIKLink(PXCIKLink link)
        {
            ((IPXIKLink)this).Bone = ((IPXIKLink)link).Bone;
            ((IPXIKLink)this).IsLimit = ((IPXIKLink)link).IsLimit;
            ((IPXIKLink)this).Low = ((IPXIKLink)link).Low.Clone();
            ((IPXIKLink)this).High = ((IPXIKLink)link).High.Clone();
        }

        #region IPXIKLink メンバ

        /// <summary>
        /// 初期化を行います
        /// </summary>
        public void Clear()
        {
            ((IPXIKLink)this).Bone = null;
            ((IPXIKLink)this).IsLimit = false;
            ((IPXIKLink)this).Low = new PEPlugin.SDX.V3();
            ((IPXIKLink)this).High = new PEPlugin.SDX.V3();
        }

        /// <summary>
        /// 対象のボーンを取得・設定します
        /// </summary>
        IPXBone IPXIKLink.Bone
        {
            get;
            set;
        }

        /// <summary>
        /// 回転の制限が有効か取得・設定します
        /// </summary>
        bool IPXIKLink.IsLimit
        {
            get;
            set;
        }

        /// <summary>
        /// 下限を取得・設定します
        /// </summary>
        PEPlugin.SDX.V3 IPXIKLink.Low
        {
            get;
            set;
        }

        /// <summary>
        /// 上限を取得・設定します
        /// </summary>
        PEPlugin.SDX.V3 IPXIKLink.High
        {
            get;
            set;
        }

        #endregion

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            // A cloned link keeps Bone pointing at the same bone as the source, while Low and High
            // come from their Clone calls.
            return new PXCIKLink(this);
        }

        public PXCIKLink Clone()
        {
            return new PXCIKLink(this);
        }

        #endregion
    }
}
