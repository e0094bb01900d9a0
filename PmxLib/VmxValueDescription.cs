/*
 * Describes one typed value track and serializes it. The constructors name the key after the Value
 * system key and reset the rest through Clear, which leaves an empty name, no append target and
 * Bezier interpolation on all four components. ReadBuffer and WriteBuffer mirror each other. The
 * order is the attribute, the value name, the append flag (with the append type and name only when
 * the flag is set), the value type, and then a count followed by one interpolation byte per
 * component the value type uses. VmxValueKey decides which Bezier points to read and write from
 * these interpolation types.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.IO;
using SlimDX;
using System.Windows.Forms;

namespace PmxLib
{
    internal class VmxValueDescription :
        VmxSystemKeyDescription,
        IVmxValueDescription
    {
        #region IVmxValueDescription

        #region IVmxValueDescriptionBase メンバ

        public string ValueName { get; set; }

        #endregion

        // 追加する
        public bool Append { get; set; }
        public VmxAppendType AppendType { get; set; }
        public string AppendName { get; set; }
        // 値の型
        public VmxValueType ValueType { get; set; }
        // 補完
        public VmxIplType IplX { get; set; }
        public VmxIplType IplY { get; set; }
        public VmxIplType IplZ { get; set; }
        public VmxIplType IplW { get; set; }

        #endregion

        #region コンストラクタ

        public VmxValueDescription()
        {
            // Byte is the default type, so a default description carries a single interpolation
            // component.
            ValueType = VmxValueType.Byte;
            KeyName = SystemKeyName(VmxSystemKeyType.Value);
            KeyType =VmxSystemKeyType.Value;
                
            // Clear does not touch ValueType, so the type chosen above survives the reset.
            Clear();
        }

        public VmxValueDescription(VmxValueType type)
        {
            ValueType = type;
            KeyName = SystemKeyName(VmxSystemKeyType.Value);
            KeyType =VmxSystemKeyType.Value;
                
            Clear();
        }

        // コピーコンストラクタ
        public VmxValueDescription(VmxValueDescription d)
            : base(d)
        {
            // Strings are immutable, so copying the references is enough for an independent copy.
            ValueName = d.ValueName;
            Append = d.Append;
            AppendType = d.AppendType;
            AppendName = d.AppendName;
            ValueType = d.ValueType; // 値の型
            IplX = d.IplX;
            IplY = d.IplY;
            IplZ = d.IplZ;
            IplW = d.IplW;
        }

        #endregion

        #region オーバーライド

        /// <summary>
        /// Resets the name and append settings and puts all four interpolation types back to
        /// Bezier. ValueType is left as it is.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            ValueName = "";
            Append = false;
            AppendType = VmxAppendType.Add;
            AppendName = "";
            IplX = VmxIplType.Bezier;
            IplY = VmxIplType.Bezier;
            IplZ = VmxIplType.Bezier;
            IplW = VmxIplType.Bezier;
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
            // Clearing first means the append type and name read back as their defaults when the
            // stream's append flag is false. Any interpolation component the stream does not list
            // also stays Bezier.
            Clear();
            // The attribute and the value type use the same element arguments as in WriteBuffer,
            // so the two methods stay byte-compatible.
            Attribute = (VmxSystemKeyAttribute)PmxStreamHelper.ReadElement_Int32(s, 1, false);
            ValueName = PmxStreamHelper.ReadString(s, h.StringEncode);
            Append = PmxStreamHelper.ReadElement_Bool(s);
            // The append type and name are present in the stream only when the flag is set.
            if (Append)
            {
                AppendType = (VmxAppendType)PmxStreamHelper.ReadElement_Int32(s, 1, false);
                AppendName = PmxStreamHelper.ReadString(s, h.StringEncode);
            }
            ValueType = (VmxValueType)PmxStreamHelper.ReadElement_Int32(s, 1, false);

            // size is the number of interpolation bytes that follow; a size of 0 skips the block
            // entirely.
            int size = PmxStreamHelper.ReadElement_Int32(s, 1, false);
            if (size > 0)
            {
                // ベジェタイプ取得
                var bz = new byte[size];
                // All size bytes are requested even if the value type uses fewer, so the block is
                // passed over as a whole before whatever follows in the stream.
                s.Read(bz, 0, size);
                int i = 0;
                // Example: a Float3 with size 2 sets IplX from bz[0] and IplY from bz[1], while
                // IplZ keeps Bezier from Clear. With size 5, bz[0] to bz[2] fill X, Y and Z, and
                // bz[3] and bz[4] are ignored.
                switch (ValueType)
                {
                    case VmxValueType.Byte:
                    case VmxValueType.Int:
                    case VmxValueType.Float:
                    // Quaternion takes one interpolation type, like the scalar kinds, not four.
                    case VmxValueType.Quaternion:
                        if (i < size)
                            IplX = (VmxIplType)bz[i++];
                        break;
                    case VmxValueType.Float2:
                        if (i < size)
                            IplX = (VmxIplType)bz[i++];
                        if (i < size)
                            IplY = (VmxIplType)bz[i++];
                        break;
                    case VmxValueType.Float3:
                        if (i < size)
                            IplX = (VmxIplType)bz[i++];
                        if (i < size)
                            IplY = (VmxIplType)bz[i++];
                        if (i < size)
                            IplZ = (VmxIplType)bz[i++];
                        break;
                    case VmxValueType.Float4:
                        if (i < size)
                            IplX = (VmxIplType)bz[i++];
                        if (i < size)
                            IplY = (VmxIplType)bz[i++];
                        if (i < size)
                            IplZ = (VmxIplType)bz[i++];
                        if (i < size)
                            IplW = (VmxIplType)bz[i++];
                        break;
                    // An unknown value type consumes the bytes but sets nothing.
                    default:
                        break;
                }
            }
        }

        public override void WriteBuffer(Stream s, VmxHeader h)
        {
            PmxStreamHelper.WriteElement_Int32(s, (int)Attribute, 1, false);
            PmxStreamHelper.WriteString(s, ValueName, h.StringEncode);
            PmxStreamHelper.WriteElement_Bool(s, Append);
            if (Append)
            {
                PmxStreamHelper.WriteElement_Int32(s, (int)AppendType, 1, false);
                PmxStreamHelper.WriteString(s, AppendName, h.StringEncode);
            }
            // Writes one interpolation byte per component the value type uses: one for Byte, Int,
            // Float and Quaternion, two to four for Float2 to Float4, and none for any other type.
            PmxStreamHelper.WriteElement_Int32(s, (int)ValueType, 1, false);

            // ベジェタイプ取得
            var bz = new List<byte>(4);
            switch (ValueType)
            {
                case VmxValueType.Byte:
                case VmxValueType.Int:
                case VmxValueType.Float:
                case VmxValueType.Quaternion:
                    bz.Add((byte)IplX);
                    break;
                case VmxValueType.Float2:
                    bz.Add((byte)IplX);
                    bz.Add((byte)IplY);
                    break;
                case VmxValueType.Float3:
                    bz.Add((byte)IplX);
                    bz.Add((byte)IplY);
                    bz.Add((byte)IplZ);
                    break;
                case VmxValueType.Float4:
                    bz.Add((byte)IplX);
                    bz.Add((byte)IplY);
                    bz.Add((byte)IplZ);
                    bz.Add((byte)IplW);
                    break;
                default:
                    break;
            }

            // The count goes before the bytes so ReadBuffer can consume the block even when it
            // expects a different number of components.
            PmxStreamHelper.WriteElement_Int32(s, bz.Count, 1, false);
            s.Write(bz.ToArray(), 0, bz.Count);
        }


        #endregion

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            return new VmxValueDescription(this);
        }

        /// <summary>
        /// Hides the base Clone with a typed copy, built through the same copy constructor as the
        /// explicit ICloneable.Clone above.
        /// </summary>
        public new VmxValueDescription Clone()
        {
            return new VmxValueDescription(this);
        }

        #endregion
    }
}
