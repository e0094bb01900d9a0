/*
 * Stores and serializes a morph track: a description with the morph name, optional append
 * settings, a normalize flag and an interpolation type, and keys that each hold a float value and
 * one bezier point. Both types read and write through PmxStreamHelper; the description uses the
 * header's string encoding. Key serialization needs the track's description, because its Ipl
 * decides whether a bezier point is stored. Copy constructors back both Clone methods.
 */
using System;
using System.Collections.Generic;
using System.IO;

using SlimDX;

namespace PmxLib
{
    internal class VmxMorphDescription : VmxSystemKeyDescription, IVmxMorphDescription, ICloneable
    {
        public string MorphName { get; set; }
        public bool Append { get; set; }
        public VmxAppendType AppendType { get; set; }
        public string AppendName { get; set; }
        public bool Normalize { get; set; }
        public VmxIplType Ipl { get; set; }

        public VmxMorphDescription()
            : base()
        {
            // The key name and type are set before Clear, and Clear calls base.Clear, so whether
            // they survive depends on the base class.
            KeyName = SystemKeyName(VmxSystemKeyType.Morph);
            KeyType = VmxSystemKeyType.Morph;
            // Resets the morph fields to their defaults: empty names, no append, Add, no normalize
            // and Bezier interpolation.
            Clear();
        }
        public VmxMorphDescription(VmxMorphDescription d)
            : base(d)
        {
            MorphName = d.MorphName;
            Append = d.Append;
            AppendType = d.AppendType;
            AppendName = d.AppendName;
            Normalize = d.Normalize;
            Ipl = d.Ipl;
        }

        public override void Clear()
        {
            base.Clear();
            this.MorphName = "";
            this.Append = false;
            this.AppendType = VmxAppendType.Add;
            this.AppendName = "";
            this.Normalize = false;
            this.Ipl = VmxIplType.Bezier;
        }

        #region IVmxStreamReader メンバ

        /// <summary>
        /// Field order here must match WriteBuffer exactly, since nothing in the stream marks field
        /// boundaries.
        /// </summary>
        public override void ReadBuffer(Stream s, VmxHeader h)
        {
            // Clearing first means that when Append is false, AppendType and AppendName keep their
            // defaults rather than values from an earlier read.
            Clear();

            this.Attribute = (VmxSystemKeyAttribute)PmxStreamHelper.ReadElement_Int32(s, 1, false);
            this.MorphName = PmxStreamHelper.ReadString(s, h.StringEncode);
            this.Append = PmxStreamHelper.ReadElement_Bool(s);
            // The append type and name are stored only when the flag is true, so a false flag
            // skips two fields.
            if (this.Append)
            {
                this.AppendType = (VmxAppendType)PmxStreamHelper.ReadElement_Int32(s, 1, false);
                this.AppendName = PmxStreamHelper.ReadString(s, h.StringEncode);
            }
            this.Normalize = PmxStreamHelper.ReadElement_Bool(s);
            this.Ipl = (VmxIplType)PmxStreamHelper.ReadElement_Int32(s, 1, false);
        }

        #endregion

        #region IVmxStreamWriter メンバ

        public override void WriteBuffer(Stream s, VmxHeader h)
        {
            PmxStreamHelper.WriteElement_Int32(s, (int)this.Attribute, 1, false);
            PmxStreamHelper.WriteString(s, this.MorphName, h.StringEncode);
            PmxStreamHelper.WriteElement_Bool(s, this.Append);
            if (this.Append)
            {
                PmxStreamHelper.WriteElement_Int32(s, (int)this.AppendType, 1, false);
                PmxStreamHelper.WriteString(s, this.AppendName, h.StringEncode);
            }
            PmxStreamHelper.WriteElement_Bool(s, this.Normalize);
            PmxStreamHelper.WriteElement_Int32(s, (int)this.Ipl, 1, false);
        }

        #endregion

        object ICloneable.Clone()
        {
            return new VmxMorphDescription(this);
        }
        public VmxMorphDescription Clone()
        {
            return new VmxMorphDescription(this);
        }
    }
    internal class VmxMorphKey : VmxSystemKey, IVmxMorphKey, ICloneable
    {
        public float Value { get; set; }
        public IVmxBezierPoint BP { get; protected set; }

        public VmxMorphKey()
            : base()
        {
            BP = new VmxBezierPoint();
            Clear();
        }
        public VmxMorphKey(VmxMorphKey k)
            : base(k)
        {
            Value = k.Value;
            // Cloning the bezier point keeps the copy from sharing a mutable point with the source
            // key.
            BP = ((VmxBezierPoint)k.BP).Clone();
        }

        public override void Clear()
        {
            Value = 0;
            BP.Clear();
        }

        #region IVmxStreamReader メンバ

        public override void ReadBuffer(Stream s, IVmxKeyDescription d)
        {
            IVmxMorphDescription m = d as IVmxMorphDescription;
            // With a description of another kind, nothing is read and the stream position stays
            // where it was.
            if (m == null)
                return;

            this.Value = PmxStreamHelper.ReadElement_Float(s);
            // This is the count of bezier points stored for the key.
            int n = PmxStreamHelper.ReadElement_Int32(s, 1, false);

            if (n > 0)
            {
                int i = 0;
                // Reads a point only when the count is positive and the description's Ipl enables
                // points. At most one point is read. In every other case BP keeps its current
                // values.
                if (VmxBezierPoint.BPEnable(m.Ipl))
                    if (i++ < n)
                        ((VmxBezierPoint)BP).ReadStream(s);
            }
        }

        #endregion

        #region IVmxStreamWriter メンバ

        public override void WriteBuffer(Stream s, IVmxKeyDescription d)
        {
            IVmxMorphDescription m = d as IVmxMorphDescription;
            // With a description of another kind, nothing is written, not even Value.
            if (m == null)
                return;

            PmxStreamHelper.WriteElement_Float(s, this.Value);

            List<VmxBezierPoint> bps = new List<VmxBezierPoint>(1);
            if (VmxBezierPoint.BPEnable(m.Ipl))
                bps.Add((VmxBezierPoint)this.BP);
            // The written count is 0 or 1. It matches the count that ReadBuffer reads back under
            // the same Ipl.
            PmxStreamHelper.WriteElement_Int32(s, bps.Count, 1, false);
            for (int i = 0; i < bps.Count; i++)
            {
                bps[i].WriteStream(s);
            }
        }

        #endregion

        object ICloneable.Clone()
        {
            return new VmxMorphKey(this);
        }
        public VmxMorphKey Clone()
        {
            return new VmxMorphKey(this);
        }
    }
}
