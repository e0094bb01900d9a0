/*
 * Describes the visibility key track and names it after the Visible system key. Its only
 * serialized state is the attribute. WriteBuffer writes it, and ReadBuffer clears the description
 * before reading it back with the same element arguments. The copy constructor adds nothing to
 * what the base constructor copies, and both Clone methods go through it.
 */
using System;

using System.IO;
using SlimDX;
using System.Windows.Forms;

namespace PmxLib
{
    // VMDのモデル表示状態フレームのクラス
    internal class VmxVisibleDescription :
        VmxSystemKeyDescription,
        IVmxVisibleDescription
    {
        #region コンストラクタ

        public VmxVisibleDescription()
        {
            KeyName = SystemKeyName(VmxSystemKeyType.Visible);
            KeyType = VmxSystemKeyType.Visible;
                
            Clear();
        }

        // コピーコンストラクタ
        public VmxVisibleDescription(VmxVisibleDescription d)
            : base(d)
        {
        }

        #endregion

        #region サブクラスが実装
        /**
         *----------------------------------------------------------------------
         * サブクラスでメソッドを実装
         *----------------------------------------------------------------------
        **/

        public override void ReadBuffer(Stream s, VmxHeader h)
        {
            Clear();
            // The attribute is cast straight to the enum without a range check.
            Attribute = (VmxSystemKeyAttribute)PmxStreamHelper.ReadElement_Int32(s, 1, false);
        }

        public override void WriteBuffer(Stream s, VmxHeader h)
        {
            PmxStreamHelper.WriteElement_Int32(s, (int)Attribute, 1, false);
        }

        #endregion

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            return new VmxVisibleDescription(this);
        }

        public new VmxVisibleDescription Clone()
        {
            return new VmxVisibleDescription(this);
        }

        #endregion
    }
}
