/*
 * Describes a user-defined struct track. VmxStructDescription holds a name, an optional append
 * target and an array of VmxValueDescriptionBase entries, each giving one field's name, value type
 * and per-component interpolation types. The header layout is Attribute, name, append flag with
 * its optional fields, then a field count and one record per field as written by
 * VmxValueDescriptionBase.WriteStream. Reading replaces the field array with whatever the stream
 * holds, so the types passed to the constructor only matter until ReadBuffer runs. Copies clone
 * every field entry, so two descriptions do not share one.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace PmxLib
{
    /// <summary>
    /// One field of a struct. Its value type sets how many interpolation bytes are stored: one for
    /// Byte, Int, Float and Quaternion, two for Float2, three for Float3, four for Float4, and none
    /// for any other type.
    /// </summary>
    internal class VmxValueDescriptionBase : MarshalByRefObject, IVmxValueDescriptionBase, ICloneable
    {
        public string ValueName { get; set; }
        public VmxValueType ValueType { get; set; }
        public VmxIplType IplX { get; set; }
        public VmxIplType IplY { get; set; }
        public VmxIplType IplZ { get; set; }
        public VmxIplType IplW { get; set; }

        public VmxValueDescriptionBase(VmxValueType type)
        {
            ValueType = type;
            // Clear leaves ValueType untouched, so the type passed in survives it.
            Clear();
        }
        public VmxValueDescriptionBase(VmxValueDescriptionBase d)
        {
            ValueName = d.ValueName;
            ValueType = d.ValueType;
            IplX = d.IplX;
            IplY = d.IplY;
            IplZ = d.IplZ;
            IplW = d.IplW;
        }
        public void Clear()
        {
            ValueName = "";
            IplX = VmxIplType.Bezier;
            IplY = VmxIplType.Bezier;
            IplZ = VmxIplType.Bezier;
            IplW = VmxIplType.Bezier;
        }
        /// <summary>
        /// ReadStream does not call Clear, so components that the interpolation bytes do not cover
        /// keep their current values.
        /// </summary>
        public void ReadStream(Stream s, VmxHeader h)
        {
            ValueName = PmxStreamHelper.ReadString(s, h.StringEncode);
            ValueType = (VmxValueType)PmxStreamHelper.ReadElement_Int32(s, 1);
            // All l bytes are requested even when the value type uses fewer; for example, Float2
            // with l = 4 takes IplX and IplY from the first two bytes and ignores the rest.
            int l = PmxStreamHelper.ReadElement_Int32(s, 1);
            if (l > 0)
            {
                byte[] txt = new byte[l];
                s.Read(txt, 0, l);
                int n = 0;
                switch (ValueType)
                {
                    case VmxValueType.Byte:
                    case VmxValueType.Int:
                    case VmxValueType.Float:
                    case VmxValueType.Quaternion:
                        if (n < l) IplX = (VmxIplType)txt[n++];
                        break;
                    case VmxValueType.Float2:
                        if (n < l) IplX = (VmxIplType)txt[n++];
                        if (n < l) IplY = (VmxIplType)txt[n++];
                        break;
                    case VmxValueType.Float3:
                        if (n < l) IplX = (VmxIplType)txt[n++];
                        if (n < l) IplY = (VmxIplType)txt[n++];
                        if (n < l) IplZ = (VmxIplType)txt[n++];
                        break;
                    case VmxValueType.Float4:
                        if (n < l) IplX = (VmxIplType)txt[n++];
                        if (n < l) IplY = (VmxIplType)txt[n++];
                        if (n < l) IplZ = (VmxIplType)txt[n++];
                        if (n < l) IplW = (VmxIplType)txt[n++];
                        break;
                    default:
                        break;
                }
            }
        }
        public void WriteStream(Stream s, VmxHeader h)
        {
            PmxStreamHelper.WriteString(s, ValueName, h.StringEncode);
            PmxStreamHelper.WriteElement_Int32(s, (int)ValueType, 1);
            // One byte per component the value type uses; other types write a count of 0 and no
            // bytes.
            var l = new System.Collections.Generic.List<byte>(4);
            switch (ValueType)
            {
                case VmxValueType.Byte:
                case VmxValueType.Int:
                case VmxValueType.Float:
                case VmxValueType.Quaternion:
                    l.Add((byte)IplX);
                    break;
                case VmxValueType.Float2:
                    l.Add((byte)IplX);
                    l.Add((byte)IplY);
                    break;
                case VmxValueType.Float3:
                    l.Add((byte)IplX);
                    l.Add((byte)IplY);
                    l.Add((byte)IplZ);
                    break;
                case VmxValueType.Float4:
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
            return new VmxValueDescriptionBase(this);
        }
        public VmxValueDescriptionBase Clone()
        {
            return new VmxValueDescriptionBase(this);
        }
    }

    internal class VmxStructDescription : VmxSystemKeyDescription, IVmxStructDescription 
    {
        /// <summary>
        /// Each constructor and ReadBuffer assign an array here, possibly empty, which ValueCount
        /// and Clear then read without a null check.
        /// </summary>
        protected VmxValueDescriptionBase[] Values;

        public string StructName { get; set; }
        public bool Append { get; set; }
        public VmxAppendType AppendType { get; set; }
        public string AppendName { get; set; }
        public int ValueCount { get { return Values.Length; } }

        public IVmxValueDescriptionBase GetValueDescription(int index)
        {
            return CP.SafeGet(Values, index);
        }
        public VmxStructDescription()
        {
            // An empty type list gives a struct with no fields until ReadBuffer fills it.
            initValues(new VmxValueType[0]);
            Clear();
        }
        public VmxStructDescription(params VmxValueType[] types)
        {
            // One field entry is created per type, in order, each with an empty name and Bezier
            // interpolation.
            initValues(types);
            Clear();
        }
        void initValues(VmxValueType[] types)
        {
            Values = new VmxValueDescriptionBase[types.Length];
            for (int i = 0; i < Values.Length; i++)
            {
                Values[i] = new VmxValueDescriptionBase(types[i]);
            }
        }
        public VmxStructDescription(VmxStructDescription d) : base(d)
        {
            StructName = d.StructName;
            Append = d.Append;
            AppendType = d.AppendType;
            AppendName = d.AppendName;
            // Each entry is cloned rather than shared, so editing a field of the copy leaves d
            // unchanged.
            Values = new VmxValueDescriptionBase[d.Values.Length];
            for (int i = 0; i < Values.Length; i++)
            {
                Values[i] = d.Values[i].Clone();
            }
        }
        public override void Clear()
        {
            base.Clear();
            StructName = "";
            Append = false;
            AppendType = VmxAppendType.Add;
            AppendName = "";
            // Clear resets each existing entry's name and interpolation but keeps the number of
            // fields and their value types.
            for (int i = 0; i < Values.Length; i++)
            {
                Values[i].Clear();
            }
        }
        //ヘッダをSTREAMから読込む
        public override void ReadBuffer(Stream s, VmxHeader h)
        {
            Clear();
            Attribute = (VmxSystemKeyAttribute)PmxStreamHelper.ReadElement_Int32(s, 1);
            StructName = PmxStreamHelper.ReadString(s, h.StringEncode);
            Append = PmxStreamHelper.ReadElement_Bool(s);
            if (Append)
            {
                AppendType = (VmxAppendType)PmxStreamHelper.ReadElement_Int32(s, 1);
                AppendName = PmxStreamHelper.ReadString(s, h.StringEncode);
            }
            int l = PmxStreamHelper.ReadElement_Int32(s, 4);
            // A negative field count is rejected with InvalidDataException before any field is
            // read.
            if (l < 0)
            {
                throw new InvalidDataException();
            }
            var values = new List<VmxValueDescriptionBase>();
            for (int i = 0; i < l; i++)
            {
                // On a seekable stream, reaching the end before the declared count is satisfied
                // raises EndOfStreamException; non-seekable streams skip this check.
                if (s.CanSeek && s.Position >= s.Length)
                {
                    throw new EndOfStreamException();
                }
                // ReadStream overwrites ValueType with the type from the stream, while the
                // constructor's Clear gives IplX..IplW the Bezier default for components the
                // stream does not cover.
                var v = new VmxValueDescriptionBase(VmxValueType.Byte);
                v.ReadStream(s, h);
                values.Add(v);
            }
            // Values is replaced only after every field has been read, so if reading throws, the
            // previous array stays in place, already reset by the Clear call at the start.
            Values = values.ToArray();
        }
        //ヘッダをSTREAMに書込む
        public override void WriteBuffer(Stream s, VmxHeader h)
        {
            PmxStreamHelper.WriteElement_Int32(s, (int)Attribute, 1);
            PmxStreamHelper.WriteString(s, StructName, h.StringEncode);
            PmxStreamHelper.WriteElement_Bool(s, Append);
            if (Append)
            {
                PmxStreamHelper.WriteElement_Int32(s, (int)AppendType, 1);
                PmxStreamHelper.WriteString(s, AppendName, h.StringEncode);
            }
            // Field count first, then each field record in array order, which is the sequence the
            // loop in ReadBuffer consumes.
            PmxStreamHelper.WriteElement_Int32(s, Values.Length, 4, true);
            for (int i = 0; i < Values.Length; i++)
            {
                Values[i].WriteStream(s, h);
            }
        }
        //Clone用
        object ICloneable.Clone()
        {
            return new VmxStructDescription(this);
        }
        public VmxStructDescription Clone()
        {
            return new VmxStructDescription(this);
        }
    }
}
