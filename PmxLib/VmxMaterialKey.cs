/*
 * Defines the material system key. VmxMaterialDescription records the target material, an optional
 * append target, the material property being animated (MaterialType) and one interpolation type
 * per component. VmxMaterialKey holds a Vector4 value plus four Bezier curve objects. MaterialType
 * decides the layout: one component for Alpha, SpecularPower and EdgeSize, three for Specular and
 * Ambient, four for the color and texture types, and a bool in the key for Visible. The key's
 * ReadBuffer and WriteBuffer take the description as a parameter and use its MaterialType and Ipl
 * values to pick the value width and which curves are present, so a key must be read with the
 * description it was written with.
 */
using System;
using System.IO;
using SlimDX;

namespace PmxLib
{
    internal class VmxMaterialDescription : VmxSystemKeyDescription, IVmxMaterialDescription 
    {
        /// <summary>
        /// Name of the material this track applies to, stored as a string in the header's
        /// StringEncode.
        /// </summary>
        public string MaterialName { get; set; }
        /// <summary>
        /// When true, AppendType and AppendName follow in the stream; when false they are neither
        /// read nor written and keep their cleared values.
        /// </summary>
        public bool Append { get; set; }
        public VmxAppendType AppendType { get; set; }
        public string AppendName { get; set; }
        /// <summary>
        /// Selects the animated property, and with it how many of IplX..IplW are serialized and how
        /// wide VmxMaterialKey.Value is in the stream.
        /// </summary>
        public VmxMaterialType MaterialType { get; set; }
        /// <summary>
        /// Per-component interpolation types X through W; Clear sets all four to Bezier, and only
        /// the first one, three or four are written, depending on MaterialType.
        /// </summary>
        public VmxIplType IplX { get; set; }
        public VmxIplType IplY { get; set; }
        public VmxIplType IplZ { get; set; }
        public VmxIplType IplW { get; set; }

        public VmxMaterialDescription()
        {
            KeyName = SystemKeyName(VmxSystemKeyType.Material);
            KeyType = VmxSystemKeyType.Material;
            Clear();
        }
        /// <summary>
        /// All members copied here are enums, bools or strings, so member-wise assignment gives a
        /// copy that can be changed without affecting d.
        /// </summary>
        public VmxMaterialDescription(VmxMaterialDescription d) : base(d)
        {
            MaterialName = d.MaterialName;
            Append = d.Append;
            AppendType = d.AppendType;
            AppendName = d.AppendName;
            MaterialType = d.MaterialType;
            IplX = d.IplX;
            IplY = d.IplY;
            IplZ = d.IplZ;
            IplW = d.IplW;
        }
        public override void Clear()
        {
            base.Clear();
            MaterialName = "";
            Append = false;
            AppendType = VmxAppendType.Add;
            AppendName = "";
            MaterialType = VmxMaterialType.Visible;
            IplX = VmxIplType.Bezier;
            IplY = VmxIplType.Bezier;
            IplZ = VmxIplType.Bezier;
            IplW = VmxIplType.Bezier;
        }
        //ヘッダをSTREAMから読込む
        public override void ReadBuffer(Stream s, VmxHeader h)
        {
            Clear();
            // The read order is Attribute, MaterialName, the Append flag, the optional append
            // fields, MaterialType, an interpolation byte count, then the bytes; it must match
            // WriteBuffer exactly.
            Attribute = (VmxSystemKeyAttribute)PmxStreamHelper.ReadElement_Int32(s, 1);
            MaterialName = PmxStreamHelper.ReadString(s, h.StringEncode);
            Append = PmxStreamHelper.ReadElement_Bool(s);
            if (Append)
            {
                AppendType = (VmxAppendType)PmxStreamHelper.ReadElement_Int32(s, 1);
                AppendName = PmxStreamHelper.ReadString(s, h.StringEncode);
            }
            MaterialType = (VmxMaterialType)PmxStreamHelper.ReadElement_Int32(s, 1);
            // l is the number of interpolation bytes that follow; all l bytes are requested from
            // the stream even when MaterialType uses fewer of them.
            int l = PmxStreamHelper.ReadElement_Int32(s, 1);
            if (l > 0)
            {
                byte[] txt = new byte[l];
                s.Read(txt, 0, l);
                int n = 0;
                // Each n < l check stops at the end of the block, so a short block fills only the
                // leading components and the rest keep the Bezier default from Clear. Example:
                // Diffuse with l = 2 sets IplX and IplY, while IplZ and IplW stay Bezier. Visible,
                // and any type not listed, takes nothing from the block.
                switch (MaterialType)
                {
                    case VmxMaterialType.Alpha:
                    case VmxMaterialType.SpecularPower:
                    case VmxMaterialType.EdgeSize:
                        if (n < l) IplX = (VmxIplType)txt[n++];
                        break;
                    case VmxMaterialType.Specular:
                    case VmxMaterialType.Ambient:
                        if (n < l) IplX = (VmxIplType)txt[n++];
                        if (n < l) IplY = (VmxIplType)txt[n++];
                        if (n < l) IplZ = (VmxIplType)txt[n++];
                        break;
                    case VmxMaterialType.Diffuse:
                    case VmxMaterialType.EdgeColor:
                    case VmxMaterialType.TexMul:
                    case VmxMaterialType.TexAdd:
                    case VmxMaterialType.SphereMul:
                    case VmxMaterialType.SphereAdd:
                    case VmxMaterialType.ToonMul:
                    case VmxMaterialType.ToonAdd:
                        if (n < l) IplX = (VmxIplType)txt[n++];
                        if (n < l) IplY = (VmxIplType)txt[n++];
                        if (n < l) IplZ = (VmxIplType)txt[n++];
                        if (n < l) IplW = (VmxIplType)txt[n++];
                        break;
                }
            }
        }
        //ヘッダをSTREAMに書込む
        public override void WriteBuffer(Stream s, VmxHeader h)
        {
            // Writes the layout that ReadBuffer expects, field for field in the same order.
            PmxStreamHelper.WriteElement_Int32(s, (int)Attribute, 1);
            PmxStreamHelper.WriteString(s, MaterialName, h.StringEncode);
            PmxStreamHelper.WriteElement_Bool(s, Append);
            if (Append)
            {
                PmxStreamHelper.WriteElement_Int32(s, (int)AppendType, 1);
                PmxStreamHelper.WriteString(s, AppendName, h.StringEncode);
            }
            PmxStreamHelper.WriteElement_Int32(s, (int)MaterialType, 1);
            // Collects one byte per serialized component, cast from the enum, so the count written
            // below equals the number of bytes that follow; Visible yields an empty list and a
            // count of 0.
            var l = new System.Collections.Generic.List<byte>(4);
            switch (MaterialType)
            {
                case VmxMaterialType.Alpha:
                case VmxMaterialType.SpecularPower:
                case VmxMaterialType.EdgeSize:
                    l.Add((byte)IplX);
                    break;
                case VmxMaterialType.Specular:
                case VmxMaterialType.Ambient:
                    l.Add((byte)IplX);
                    l.Add((byte)IplY);
                    l.Add((byte)IplZ);
                    break;
                case VmxMaterialType.Diffuse:
                case VmxMaterialType.EdgeColor:
                case VmxMaterialType.TexMul:
                case VmxMaterialType.TexAdd:
                case VmxMaterialType.SphereMul:
                case VmxMaterialType.SphereAdd:
                case VmxMaterialType.ToonMul:
                case VmxMaterialType.ToonAdd:
                    l.Add((byte)IplX);
                    l.Add((byte)IplY);
                    l.Add((byte)IplZ);
                    l.Add((byte)IplW);
                    break;
            }
            PmxStreamHelper.WriteElement_Int32(s, l.Count, 1);
            s.Write(l.ToArray(), 0, l.Count);
        }
        //Clone用
        object ICloneable.Clone()
        {
            return new VmxMaterialDescription(this);
        }
        public VmxMaterialDescription Clone()
        {
            return new VmxMaterialDescription(this);
        }
    }
    internal class VmxMaterialKey : VmxSystemKey, IVmxMaterialKey 
    {
        /// <summary>
        /// Holds as many components as MaterialType uses; the unused ones are 0 after ReadBuffer,
        /// and for Visible X is 1 or 0.
        /// </summary>
        public Vector4 Value { get; set; }
        /// <summary>
        /// One curve per component; outside code can change a curve's contents but cannot replace
        /// the object.
        /// </summary>
        public IVmxBezierPoint BP_X { get; protected set; }
        public IVmxBezierPoint BP_Y { get; protected set; }
        public IVmxBezierPoint BP_Z { get; protected set; }
        public IVmxBezierPoint BP_W { get; protected set; }

        public VmxMaterialKey() 
        {
            // The curve objects must exist before Clear runs, because Clear calls Clear on each of
            // them.
            BP_X = new VmxBezierPoint();
            BP_Y = new VmxBezierPoint();
            BP_Z = new VmxBezierPoint();
            BP_W = new VmxBezierPoint();
            Clear();
        }
        //------------------
        //Clone用
        public VmxMaterialKey(VmxMaterialKey k)
            : base(k)
        {
            // Vector4 is a struct, so Value is copied by this assignment.
            Value = k.Value;
            // The clone holds its own copies of the curve objects, so the two keys stay
            // independent.
            BP_X = (k.BP_X as VmxBezierPoint).Clone();
            BP_Y = (k.BP_Y as VmxBezierPoint).Clone();
            BP_Z = (k.BP_Z as VmxBezierPoint).Clone();
            BP_W = (k.BP_W as VmxBezierPoint).Clone();
        }
        //------------------
        //初期化
        public override void Clear()
        {
            // The existing curve objects are reset in place rather than replaced, so references
            // already taken from BP_X..BP_W stay attached to this key.
            Value = Vector4.Zero;
            BP_X.Clear();
            BP_Y.Clear();
            BP_Z.Clear();
            BP_W.Clear();
        }
        //バッファを読み込んで（されて）値を初期化
        public override void ReadBuffer(Stream s, IVmxKeyDescription d)
        {
            // Clear resets Value and the curve objects before reading.
            Clear();
            // Without a material description nothing is read from the stream, and the key is left
            // in its cleared state.
            var kd = d as IVmxMaterialDescription;
            if (kd == null)
            {
                return;
            }
            bool b;
            int l, c;
            // The value width follows the description's MaterialType: a bool for Visible, one
            // float, a Vector3 padded with W = 0, or a full Vector4. Any other type reads no
            // value.
            switch (kd.MaterialType)
            {
                case VmxMaterialType.Visible:
                    b = PmxStreamHelper.ReadElement_Bool(s);
                    // Visible is stored as a bool and widened here to X = 1 or 0.
                    Value = new Vector4(b ? 1 : 0, 0, 0, 0);
                    break;
                case VmxMaterialType.Alpha:
                case VmxMaterialType.SpecularPower:
                case VmxMaterialType.EdgeSize:
                    Value = new Vector4(PmxStreamHelper.ReadElement_Float(s), 0, 0, 0);
                    break;
                case VmxMaterialType.Specular:
                case VmxMaterialType.Ambient:
                    Value = new Vector4(PmxStreamHelper.ReadElement_Vector3(s), 0);
                    break;
                case VmxMaterialType.Diffuse:
                case VmxMaterialType.EdgeColor:
                case VmxMaterialType.TexMul:
                case VmxMaterialType.TexAdd:
                case VmxMaterialType.SphereMul:
                case VmxMaterialType.SphereAdd:
                case VmxMaterialType.ToonMul:
                case VmxMaterialType.ToonAdd:
                    Value = PmxStreamHelper.ReadElement_Vector4(s);
                    break;
                default:
                    break;
            }
            // l is the number of curve records after the value; this count is read for every
            // MaterialType, Visible included.
            l = PmxStreamHelper.ReadElement_Int32(s, 1);
            if (l > 0)
            {
                // c counts the enabled components visited so far and is compared with l before
                // each curve read, so at most l curves are read and any later components keep
                // their cleared curves.
                c = 0;
                switch (kd.MaterialType)
                {
                    case VmxMaterialType.Alpha:
                    case VmxMaterialType.SpecularPower:
                    case VmxMaterialType.EdgeSize:
                        // A component's curve is in the stream only when BPEnable accepts its
                        // interpolation type, and disabled components do not advance c. Example:
                        // Specular with BPEnable true for IplX and IplZ only and l = 2: X is read
                        // as c goes from 0 to 1, Y is skipped, and Z is read as c goes from 1 to
                        // 2.
                        if (VmxBezierPoint.BPEnable(kd.IplX) == true)
                        {
                            if (c++ < l)
                            {
                                (BP_X as VmxBezierPoint).ReadStream(s);
                            }
                        }
                        break;
                    case VmxMaterialType.Specular:
                    case VmxMaterialType.Ambient:
                        if (VmxBezierPoint.BPEnable(kd.IplX) == true)
                        {
                            if (c++ < l)
                            {
                                (BP_X as VmxBezierPoint).ReadStream(s);
                            }
                        }
                        if (VmxBezierPoint.BPEnable(kd.IplY) == true)
                        {
                            if (c++ < l)
                            {
                                (BP_Y as VmxBezierPoint).ReadStream(s);
                            }
                        }
                        if (VmxBezierPoint.BPEnable(kd.IplZ) == true)
                        {
                            if (c++ < l)
                            {
                                (BP_Z as VmxBezierPoint).ReadStream(s);
                            }
                        }
                        break;
                    case VmxMaterialType.Diffuse:
                    case VmxMaterialType.EdgeColor:
                    case VmxMaterialType.TexMul:
                    case VmxMaterialType.TexAdd:
                    case VmxMaterialType.SphereMul:
                    case VmxMaterialType.SphereAdd:
                    case VmxMaterialType.ToonMul:
                    case VmxMaterialType.ToonAdd:
                        if (VmxBezierPoint.BPEnable(kd.IplX) == true)
                        {
                            if (c++ < l)
                            {
                                (BP_X as VmxBezierPoint).ReadStream(s);
                            }
                        }
                        if (VmxBezierPoint.BPEnable(kd.IplY) == true)
                        {
                            if (c++ < l)
                            {
                                (BP_Y as VmxBezierPoint).ReadStream(s);
                            }
                        }
                        if (VmxBezierPoint.BPEnable(kd.IplZ) == true)
                        {
                            if (c++ < l)
                            {
                                (BP_Z as VmxBezierPoint).ReadStream(s);
                            }
                        }
                        if (VmxBezierPoint.BPEnable(kd.IplW) == true)
                        {
                            if (c++ < l)
                            {
                                (BP_W as VmxBezierPoint).ReadStream(s);
                            }
                        }
                        break;
                }
            }
        }
        //バッファに書き出し
        public override void WriteBuffer(Stream s, IVmxKeyDescription d)
        {
            // As in ReadBuffer, a missing material description means nothing is written for this
            // key, not even the curve count.
            var kd = d as IVmxMaterialDescription;
            if (kd == null)
            {
                return;
            }
            // Collects the curves of enabled components in X, Y, Z, W order, the same order
            // ReadBuffer walks them, so the count and records written below line up with its c
            // counter.
            var bps = new System.Collections.Generic.List<VmxBezierPoint>(4);
            switch (kd.MaterialType)
            {
                case VmxMaterialType.Visible:
                    // Any nonzero X is written as true; for example, X = 0.5 is written as true
                    // and reads back as 1.
                    PmxStreamHelper.WriteElement_Bool(s, Value.X != 0);
                    break;
                case VmxMaterialType.Alpha:
                case VmxMaterialType.SpecularPower:
                case VmxMaterialType.EdgeSize:
                    PmxStreamHelper.WriteElement_Float(s, Value.X);
                    if (VmxBezierPoint.BPEnable(kd.IplX) == true)
                    {
                        bps.Add(BP_X as VmxBezierPoint);
                    }
                    break;
                case VmxMaterialType.Specular:
                case VmxMaterialType.Ambient:
                    // W is dropped here, matching the Vector3 that ReadBuffer reads and pads with
                    // 0.
                    PmxStreamHelper.WriteElement_Vector3(s, new Vector3(Value.X, Value.Y, Value.Z));
                    if (VmxBezierPoint.BPEnable(kd.IplX) == true)
                    {
                        bps.Add(BP_X as VmxBezierPoint);
                    }
                    if (VmxBezierPoint.BPEnable(kd.IplY) == true)
                    {
                        bps.Add(BP_Y as VmxBezierPoint);
                    }
                    if (VmxBezierPoint.BPEnable(kd.IplZ) == true)
                    {
                        bps.Add(BP_Z as VmxBezierPoint);
                    }
                    break;
                case VmxMaterialType.Diffuse:
                case VmxMaterialType.EdgeColor:
                case VmxMaterialType.TexMul:
                case VmxMaterialType.TexAdd:
                case VmxMaterialType.SphereMul:
                case VmxMaterialType.SphereAdd:
                case VmxMaterialType.ToonMul:
                case VmxMaterialType.ToonAdd:
                    PmxStreamHelper.WriteElement_Vector4(s, Value);
                    if (VmxBezierPoint.BPEnable(kd.IplX) == true)
                    {
                        bps.Add(BP_X as VmxBezierPoint);
                    }
                    if (VmxBezierPoint.BPEnable(kd.IplY) == true)
                    {
                        bps.Add(BP_Y as VmxBezierPoint);
                    }
                    if (VmxBezierPoint.BPEnable(kd.IplZ) == true)
                    {
                        bps.Add(BP_Z as VmxBezierPoint);
                    }
                    if (VmxBezierPoint.BPEnable(kd.IplW) == true)
                    {
                        bps.Add(BP_W as VmxBezierPoint);
                    }
                    break;
            }
            // The count is written even when the list is empty, as it is for Visible, because
            // ReadBuffer reads it for every type.
            PmxStreamHelper.WriteElement_Int32(s, bps.Count, 1);
            for (int i = 0; i < bps.Count; i++)
            {
                bps[i].WriteStream(s);
            }
        }
        //Clone用
        object ICloneable.Clone()
        {
            return new VmxMaterialKey(this);
        }
        public VmxMaterialKey Clone()
        {
            return new VmxMaterialKey(this);
        }
    }
}
