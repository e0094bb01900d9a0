/*
 * Holds one visibility key as a single Visible flag that starts as true on construction and
 * returns to true after Clear. ReadBuffer and WriteBuffer store only that flag and never look at
 * the description passed in.
 */
using System;

using System.IO;
using SlimDX;
using System.Windows.Forms;

namespace PmxLib
{
    // VMDのモデル表示状態フレームのクラス
    internal class VmxVisibleKey :
        VmxSystemKey,
        IVmxVisibleKey
    {
        #region IVmxVisibleKey

        public bool Visible
        {
            get;
            set;
        }

        #endregion

        #region コンストラクタ

        public VmxVisibleKey()
        {
            Clear();
        }

        public VmxVisibleKey(VmxVisibleKey k) : base (k)
        {
            Visible = k.Visible;
        }

        #endregion

        #region VmxSystemKey オーバーライド

        public override void Clear()
        {
            // The reset value is true, not false, so a newly built key is visible until it is set
            // or read otherwise.
            this.Visible = true;
        }

        #endregion

        #region サブクラスが実装

        public override void ReadBuffer(Stream s, IVmxKeyDescription d)
        {
            Clear();
            // The flag is the key's whole payload, read in the same element form WriteBuffer uses.
            Visible = PmxStreamHelper.ReadElement_Bool(s);
        }

        public override void WriteBuffer(Stream s, IVmxKeyDescription d)
        {
            PmxStreamHelper.WriteElement_Bool(s, Visible);
        }

        #endregion

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            return new VmxVisibleKey(this);
        }

        public new VmxVisibleKey Clone()
        {
            return new VmxVisibleKey(this);
        }

        #endregion
    }
}
