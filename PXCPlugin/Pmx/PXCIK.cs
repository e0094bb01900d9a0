/*
 * Holds the IK settings of one bone: the target bone, loop count, per-step angle limit and the
 * list of links in the chain. A new object starts from Clear, and both Clone methods run the copy
 * constructor.
 */
using System;
using System.Collections.Generic;
using PEPlugin;
using PEPlugin.Pmx;

using PXCIKLink = PXCPlugin.Pmx.PXCIKLink;
using PmxLib;

namespace PXCPlugin.Pmx
{
    /// <summary>
    /// IPXIK の実装
    /// </summary>
    sealed class PXCIK : IPXIK
    {
        /// <summary>
        /// 初期化を行います
        /// </summary>
        public PXCIK()
        {
            this.Clear();
        }

        /// <summary>
        /// ディープコピーして初期化を行います
        /// </summary>
        /// <param name="ik">コピー元</param>
        public PXCIK(PXCIK ik)
        {
            ((IPXIK)this).Target = ((IPXIK)ik).Target;
            ((IPXIK)this).LoopCount = ((IPXIK)ik).LoopCount;
            ((IPXIK)this).Angle = ((IPXIK)ik).Angle;
            // Target is copied as a reference, so the copy still aims at the source's target bone;
            // the links go through CP.CloneList.
            this.PXLinkList = PmxLib.CP.CloneList(ik.PXLinkList);
        }

        #region IPXIK メンバ

        /// <summary>
        /// 初期化を行います
        /// </summary>
        public void Clear()
        {
            ((IPXIK)this).Target = null;
            ((IPXIK)this).LoopCount = 0;
            ((IPXIK)this).Angle = 1.0f;
            // Clear assigns a new empty list instead of emptying the old one, so earlier
            // references to Links keep the old entries.
            this.PXLinkList = new List<IPXIKLink>();
        }

        /// <summary>
        /// インバースキネマチクス対象のボーンを取得・設定します
        /// </summary>
        IPXBone IPXIK.Target
        {
            get;
            set;
        }

        /// <summary>
        /// ループ回数を取得・設定します
        /// </summary>
        int IPXIK.LoopCount
        {
            get;
            set;
        }

        /// <summary>
        /// 1回の補正における回転限界角度を取得・設定します
        /// </summary>
        float IPXIK.Angle
        {
            get;
            set;
        }

        public List<IPXIKLink> PXLinkList
        {
            get;
            private set;
        }

        IList<IPXIKLink> IPXIK.Links
        {
            // Links returns PXLinkList itself, so entries added or removed through the interface
            // change this object's list.
            get { return this.PXLinkList; }
        }

        #endregion

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            return new PXCIK(this);
        }

        public PXCIK Clone()
        {
            return new PXCIK(this);
        }

        #endregion

    }
}
