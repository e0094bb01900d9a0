/*
 * Models a display frame and the two kinds of items it can list. PXCNode keeps a name pair, an
 * IsSystem flag and a List of IPXNodeItem. The interface Items returns that same list, so edits
 * through either view affect the node. PXCBoneNodeItem and PXCMorphNodeItem each wrap one
 * reference, to a bone or to a morph. Both answer IsBone and IsMorph with constants and return
 * themselves or null from BoneItem and MorphItem, so callers can test the kind before casting.
 * Every class has a copy constructor that its two Clone methods use.
 */
using System;
using System.Collections.Generic;

using PEPlugin;
using PEPlugin.SDX;
using PEPlugin.Pmd;
using PEPlugin.Pmx;

namespace PXCPlugin.Pmx
{
    /// <summary>
    /// 表示枠を表すクラス
    /// </summary>
    internal sealed class PXCNode : IPXNode
    {
        public PXCNode()
        {
            this.Clear();
        }
        /// <summary>
        /// The item list is rebuilt through PmxLib.CP.CloneList, so the copy gets its own List
        /// object rather than the source's instance.
        /// </summary>
        public PXCNode(PXCNode n)
        {
            ((IPXNode)this).Name = ((IPXNode)n).Name;
            ((IPXNode)this).NameE = ((IPXNode)n).NameE;
            this.IsSystem = n.IsSystem;
            this.PXItems = PmxLib.CP.CloneList<IPXNodeItem>(n.PXItems);
        }

        public void Clear()
        {
            ((IPXNode)this).Name = "";
            ((IPXNode)this).NameE = "";
            this.IsSystem = false;
            // A new empty list is assigned instead of clearing the old one, so a list obtained
            // earlier through Items keeps its contents.
            this.PXItems = new List<IPXNodeItem>();
        }

        #region IPXNode メンバ

        string IPXNode.Name { get; set; }
        string IPXNode.NameE { get; set; }

        /// <summary>
        /// The setter is private, so the list instance changes only through Clear or the copy
        /// constructor.
        /// </summary>
        public List<IPXNodeItem> PXItems { get; private set; }
        IList<IPXNodeItem> IPXNode.Items { get { return this.PXItems; } }

        public bool IsSystem { get; set; }

        #endregion

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            return new PXCNode(this);
        }

        public PXCNode Clone()
        {
            return new PXCNode(this);
        }

        #endregion
    }
    /// <summary>
    /// ボーン表示枠に格納したアイテムを表すクラス
    /// </summary>
    internal sealed class PXCBoneNodeItem : IPXBoneNodeItem
    {
        public PXCBoneNodeItem()
        {
            this.Clear();
        }
        /// <summary>
        /// Only the Bone reference is copied; the clone names the same bone object.
        /// </summary>
        public PXCBoneNodeItem(PXCBoneNodeItem item)
        {
            ((IPXBoneNodeItem)this).Bone = ((IPXBoneNodeItem)item).Bone;
        }

        public void Clear()
        {
            ((IPXBoneNodeItem)this).Bone = null;
        }

        #region IPXBoneNodeItem メンバ

        IPXBone IPXBoneNodeItem.Bone { get; set; }

        #endregion

        #region IPXNodeItem メンバ

        /// <summary>
        /// The flags are constants, and BoneItem returns this object while MorphItem is null, so
        /// code that checks IsBone first can use BoneItem without a null check.
        /// </summary>
        bool IPXNodeItem.IsBone { get { return true; } }
        bool IPXNodeItem.IsMorph { get { return false; } }

        IPXBoneNodeItem IPXNodeItem.BoneItem { get { return this; } }
        IPXMorphNodeItem IPXNodeItem.MorphItem { get { return null; } }

        #endregion

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            return new PXCBoneNodeItem(this);
        }

        public PXCBoneNodeItem Clone()
        {
            return new PXCBoneNodeItem(this);
        }

        #endregion
    }
    /// <summary>
    /// モーフ表示枠に格納したアイテムを表すクラス
    /// </summary>
    internal sealed class PXCMorphNodeItem : IPXMorphNodeItem
    {
        public PXCMorphNodeItem()
        {
            this.Clear();
        }
        /// <summary>
        /// Only the Morph reference is copied; the clone names the same morph object.
        /// </summary>
        public PXCMorphNodeItem(PXCMorphNodeItem item)
        {
            ((IPXMorphNodeItem)this).Morph = ((IPXMorphNodeItem)item).Morph;
        }

        public void Clear()
        {
            ((IPXMorphNodeItem)this).Morph = null;
        }

        #region IPXMorphNodeItem メンバ

        IPXMorph IPXMorphNodeItem.Morph { get; set; }

        #endregion

        #region IPXNodeItem メンバ

        /// <summary>
        /// Mirror of the bone item: IsMorph is always true and MorphItem returns this object, while
        /// BoneItem is null.
        /// </summary>
        bool IPXNodeItem.IsBone { get { return false; } }
        bool IPXNodeItem.IsMorph { get { return true; } }

        IPXBoneNodeItem IPXNodeItem.BoneItem { get { return null; } }
        IPXMorphNodeItem IPXNodeItem.MorphItem { get { return this; } }

        #endregion

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            return new PXCMorphNodeItem(this);
        }

        public PXCMorphNodeItem Clone()
        {
            return new PXCMorphNodeItem(this);
        }

        #endregion
    }
}
