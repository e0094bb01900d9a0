/*
 * Stores one value of a typed value track in two fields, plus four Bezier points for per-component
 * interpolation. IntValue holds Byte and Int, and a Vector4 FloatValue holds the float and
 * quaternion kinds. The As and Set methods map each type onto those fields, but the description's
 * ValueType decides which field and components count. ReadStream and WriteStream serialize the
 * value, then a count-prefixed list of Bezier points. A component gets a point only when its
 * interpolation type in the description passes VmxBezierPoint.BPEnable. VmxStructKey calls these
 * two methods for each struct member, while ReadBuffer and WriteBuffer serve standalone value
 * keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.IO;
using SlimDX;
using System.Windows.Forms;

namespace PmxLib
{
    internal class VmxValueKey :
        VmxSystemKey,
        IVmxValueKey
    {
        #region IVmxValueKey メンバ

        /// <summary>
        /// The cast keeps only the low 8 bits in an unchecked context; for example, an IntValue of
        /// 300 comes back as 44.
        /// </summary>
        public byte AsByte()
        {
            return (byte)IntValue;
        }
        public int AsInt()
        {
            return IntValue;
        }
        /// <summary>
        /// A scalar float lives in FloatValue.X, and Y, Z and W are ignored here.
        /// </summary>
        public float AsFloat()
        {
            return FloatValue.X;
        }
        public Vector2 AsFloat2()
        {
            return new Vector2(FloatValue.X, FloatValue.Y);
        }
        public Vector3 AsFloat3()
        {
            return new Vector3(FloatValue.X, FloatValue.Y, FloatValue.Z);
        }
        public Vector4 AsFloat4()
        {
            return FloatValue;
        }
        /// <summary>
        /// Quaternion shares FloatValue with Float4, mapping X, Y, Z and W onto the same named
        /// parts.
        /// </summary>
        public Quaternion AsQuaternion()
        {
            return new Quaternion(FloatValue.X, FloatValue.Y, FloatValue.Z, FloatValue.W);
        }

        /// <summary>
        /// Byte and Int share IntValue, so Set((byte)200) followed by AsInt returns 200.
        /// </summary>
        public void Set(byte v)
        {
            IntValue = v;
        }
        public void Set(int v)
        {
            IntValue = v;
        }
        /// <summary>
        /// Writes X only; the other components keep whatever earlier Set calls or reads left there.
        /// </summary>
        public void Set(float v)
        {
            FloatValue.X = v;
        }
        public void Set(Vector2 v)
        {
            FloatValue.X = v.X;
            FloatValue.Y = v.Y;
        }
        public void Set(Vector3 v)
        {
            FloatValue.X = v.X;
            FloatValue.Y = v.Y;
            FloatValue.Z = v.Z;
        }
        public void Set(Vector4 v)
        {
                // Replaces all four components at once, unlike the narrower overloads.
                FloatValue = v;
        }
        public void Set(Quaternion v)
        {
            FloatValue.X = v.X;
            FloatValue.Y = v.Y;
            FloatValue.Z = v.Z;
            FloatValue.W = v.W;
        }

        // intとしても扱える
        public int IntValue = 0;
        /// <summary>
        /// FloatValue is a public field rather than a property, so the partial setters can assign
        /// single components in place. A Vector4 property would hand back a copy.
        /// </summary>
        public Vector4 FloatValue = Vector4.Zero;

        // ベジエパラメータ
        public IVmxBezierPoint BP_X { get; protected set; }
        public IVmxBezierPoint BP_Y { get; protected set; }
        public IVmxBezierPoint BP_Z { get; protected set; }
        public IVmxBezierPoint BP_W { get; protected set; }

        #endregion

        #region コンストラクタ

        public VmxValueKey()
        {
            BP_X = new VmxBezierPoint();
            BP_Y = new VmxBezierPoint();
            BP_Z = new VmxBezierPoint();
            BP_W = new VmxBezierPoint();
            // The Bezier points are created first because Clear resets them.
            Clear();
        }


        public VmxValueKey(VmxValueKey k) : base (k)
        {
            IntValue = k.IntValue;
            FloatValue = k.FloatValue;
            // Each Bezier point is cloned, so the copy's curves are independent of the source. The
            // casts require the source points to be VmxBezierPoint.
            BP_X = (k.BP_X as VmxBezierPoint).Clone();
            BP_Y = (k.BP_Y as VmxBezierPoint).Clone();
            BP_Z = (k.BP_Z as VmxBezierPoint).Clone();
            BP_W = (k.BP_W as VmxBezierPoint).Clone();
        }

        #endregion

        #region VmxSystemKey オーバーライド

        /// <summary>
        /// Zeros both value fields and resets all four Bezier points, whatever the value type.
        /// </summary>
        public override void Clear()
        {
            IntValue = 0;
            FloatValue = Vector4.Zero;
            BP_X.Clear();
            BP_Y.Clear();
            BP_Z.Clear();
            BP_W.Clear();
        }

        #endregion

        #region サブクラスが実装
        /**
         *----------------------------------------------------------------------
         * サブクラスでメソッドを実装
         *----------------------------------------------------------------------
        **/

        public override void ReadBuffer(Stream s, IVmxKeyDescription d)
        {
            // 読込用ディスクリプション
            var desc = d as IVmxValueDescription;
            // Only a standalone value description is accepted; any other leaves the key unchanged
            // and reads nothing.
            if (desc == null)
                return;
            ReadStream(s, desc);
        }

        public void ReadStream(Stream s, IVmxValueDescriptionBase desc)
        {
            // Clearing first makes components the type does not read come back as zero, and Bezier
            // points absent from the stream stay in their reset state.
            Clear();
            switch (desc.ValueType)
            {
                case VmxValueType.Byte:
                    // Byte and Int both end up in IntValue but use different element arguments,
                    // matching WriteStream.
                    IntValue = PmxStreamHelper.ReadElement_Int32(s, 1, false);
                    break;
                case VmxValueType.Int:
                    IntValue = PmxStreamHelper.ReadElement_Int32(s, 4, true);
                    break;
                case VmxValueType.Float:
                    FloatValue.X = PmxStreamHelper.ReadElement_Float(s);
                    break;
                case VmxValueType.Float2:
                    FloatValue.X = PmxStreamHelper.ReadElement_Float(s);
                    FloatValue.Y = PmxStreamHelper.ReadElement_Float(s);
                    break;
                case VmxValueType.Float3:
                    FloatValue.X = PmxStreamHelper.ReadElement_Float(s);
                    FloatValue.Y = PmxStreamHelper.ReadElement_Float(s);
                    FloatValue.Z = PmxStreamHelper.ReadElement_Float(s);
                    break;
                case VmxValueType.Float4:
                // Float4 and Quaternion both read four floats into FloatValue in one call.
                case VmxValueType.Quaternion:
                    FloatValue = PmxStreamHelper.ReadElement_Vector4(s);
                    break;
                default:
                    break;
            }

            // ベジエパラメータ
            int size = PmxStreamHelper.ReadElement_Int32(s, 1, false);
            // size is the count of Bezier points that follow; a size of 0 skips them all.
            if (size > 0)
            {
                int i = 0;
                switch (desc.ValueType)
                {
                    case VmxValueType.Byte:
                    case VmxValueType.Int:
                    case VmxValueType.Float:
                    case VmxValueType.Quaternion:
                        // A component takes a stream slot only when its interpolation type passes
                        // BPEnable; a disabled component neither reads a point nor advances i.
                        if (VmxBezierPoint.BPEnable(desc.IplX))
                        {
                            // i++ < size compares before incrementing. Example: with size 1 on a
                            // Float2 whose X and Y both pass BPEnable, only BP_X is read and BP_Y
                            // keeps its cleared value.
                            if (i++ < size)
                                (BP_X as VmxBezierPoint).ReadStream(s);
                        }
                        break;
                    case VmxValueType.Float2:
                        if (VmxBezierPoint.BPEnable(desc.IplX))
                        {
                            if (i++ < size)
                                (BP_X as VmxBezierPoint).ReadStream(s);
                        }
                        if (VmxBezierPoint.BPEnable(desc.IplY))
                        {
                            if (i++ < size)
                                (BP_Y as VmxBezierPoint).ReadStream(s);
                        }
                        break;
                    case VmxValueType.Float3:
                        if (VmxBezierPoint.BPEnable(desc.IplX))
                        {
                            if (i++ < size)
                                (BP_X as VmxBezierPoint).ReadStream(s);
                        }
                        if (VmxBezierPoint.BPEnable(desc.IplY))
                        {
                            if (i++ < size)
                                (BP_Y as VmxBezierPoint).ReadStream(s);
                        }
                        if (VmxBezierPoint.BPEnable(desc.IplZ))
                        {
                            if (i++ < size)
                                (BP_Z as VmxBezierPoint).ReadStream(s);
                        }
                        break;
                    case VmxValueType.Float4:
                        if (VmxBezierPoint.BPEnable(desc.IplX))
                        {
                            if (i++ < size)
                                (BP_X as VmxBezierPoint).ReadStream(s);
                        }
                        if (VmxBezierPoint.BPEnable(desc.IplY))
                        {
                            if (i++ < size)
                                (BP_Y as VmxBezierPoint).ReadStream(s);
                        }
                        if (VmxBezierPoint.BPEnable(desc.IplZ))
                        {
                            if (i++ < size)
                                (BP_Z as VmxBezierPoint).ReadStream(s);
                        }
                        if (VmxBezierPoint.BPEnable(desc.IplW))
                        {
                            if (i++ < size)
                                (BP_W as VmxBezierPoint).ReadStream(s);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        public override void WriteBuffer(Stream s, IVmxKeyDescription d)
        {
            // 書込用ディスクリプション
            var desc = d as IVmxValueDescription;
            // Only a standalone value description is accepted; any other writes nothing.
            if (desc == null)
                return;
            WriteStream(s, desc);
        }

        public void WriteStream(Stream s, IVmxValueDescriptionBase desc)
        {
            // Writes through the As accessors, so Byte stores only the low 8 bits of IntValue and
            // FloatValue components the type does not use are not written.
            switch (desc.ValueType)
            {
                case VmxValueType.Byte:
                    PmxStreamHelper.WriteElement_Int32(s, AsByte(), 1, false);
                    break;
                case VmxValueType.Int:
                    PmxStreamHelper.WriteElement_Int32(s, AsInt(), 4, true);
                    break;
                case VmxValueType.Float:
                    PmxStreamHelper.WriteElement_Float(s, AsFloat());
                    break;
                case VmxValueType.Float2:
                    PmxStreamHelper.WriteElement_Vector2(s, AsFloat2());
                    break;
                case VmxValueType.Float3:
                    PmxStreamHelper.WriteElement_Vector3(s, AsFloat3());
                    break;
                case VmxValueType.Float4:
                    PmxStreamHelper.WriteElement_Vector4(s, AsFloat4());
                    break;
                // Quaternion is written as the same Vector4 as Float4, matching ReadStream.
                case VmxValueType.Quaternion:
                    PmxStreamHelper.WriteElement_Vector4(s, AsFloat4());
                    break;
                default:
                    break;
            }
            // Enabled points are collected in X to W order, so the count written first equals the
            // number of points that follow, in the order ReadStream expects.
            var p = new List<VmxBezierPoint>(4);
            switch (desc.ValueType)
            {
                case VmxValueType.Byte:
                case VmxValueType.Int:
                case VmxValueType.Float:
                case VmxValueType.Quaternion:
                    if (VmxBezierPoint.BPEnable(desc.IplX))
                        p.Add(BP_X as VmxBezierPoint);
                    break;
                case VmxValueType.Float2:
                    if (VmxBezierPoint.BPEnable(desc.IplX))
                        p.Add(BP_X as VmxBezierPoint);
                    if (VmxBezierPoint.BPEnable(desc.IplY))
                        p.Add(BP_Y as VmxBezierPoint);
                    break;
                case VmxValueType.Float3:
                    if (VmxBezierPoint.BPEnable(desc.IplX))
                        p.Add(BP_X as VmxBezierPoint);
                    if (VmxBezierPoint.BPEnable(desc.IplY))
                        p.Add(BP_Y as VmxBezierPoint);
                    if (VmxBezierPoint.BPEnable(desc.IplZ))
                        p.Add(BP_Z as VmxBezierPoint);
                    break;
                case VmxValueType.Float4:
                    if (VmxBezierPoint.BPEnable(desc.IplX))
                        p.Add(BP_X as VmxBezierPoint);
                    if (VmxBezierPoint.BPEnable(desc.IplY))
                        p.Add(BP_Y as VmxBezierPoint);
                    if (VmxBezierPoint.BPEnable(desc.IplZ))
                        p.Add(BP_Z as VmxBezierPoint);
                    if (VmxBezierPoint.BPEnable(desc.IplW))
                        p.Add(BP_W as VmxBezierPoint);
                    break;
                default:
                    break;
            }
            // Example: for a Float3 whose IplX and IplZ pass BPEnable and IplY does not, this
            // writes a count of 2, then BP_X and then BP_Z.
            PmxStreamHelper.WriteElement_Int32(s, p.Count, 1, false);
            for (int i = 0; i < p.Count; i++)
                p[i].WriteStream(s);
        }

        #endregion

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            return new VmxValueKey(this);
        }

        /// <summary>
        /// Hides the base Clone with a typed copy, made through the copy constructor like the
        /// explicit ICloneable.Clone above.
        /// </summary>
        public new VmxValueKey Clone()
        {
            return new VmxValueKey(this);
        }

        #endregion
    }
}
