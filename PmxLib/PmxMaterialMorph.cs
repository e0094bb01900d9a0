using System;
using System.IO;
using SlimDX;

namespace PmxLib
{
    internal class PmxMaterialMorph : PmxBaseMorph
    {
        public enum OpType
        {
            Mul = 0,
            Add = 1,
        }

        /// <summary>
        /// The material values a material morph multiplies or adds.
        /// </summary>
        public struct MorphData
        {
            public Vector4 Diffuse;
            public Vector3 Specular;
            public float Power;
            public Vector3 Ambient;
            public Vector4 EdgeColor;
            public float EdgeSize;
            public Vector4 Tex;
            public Vector4 Sphere;
            public Vector4 Toon;

            /// <summary>
            /// The neutral value for op: all ones for Mul, all zeros for Add.
            /// </summary>
            public void Clear(OpType op)
            {
                // Example: Mul-cleared data multiplied by any d gives d, and Add-cleared data plus
                // d gives d.
                float v = (op == OpType.Mul) ? 1f : 0f;
                this.Diffuse = new Vector4(v, v, v, v);
                this.Specular = new Vector3(v, v, v);
                this.Power = v;
                this.Ambient = new Vector3(v, v, v);
                this.EdgeColor = new Vector4(v, v, v, v);
                this.EdgeSize = v;
                this.Tex = new Vector4(v, v, v, v);
                this.Sphere = new Vector4(v, v, v, v);
                this.Toon = new Vector4(v, v, v, v);
            }

            public void Mul(MorphData d)
            {
                this.Diffuse = Vector4.Modulate(this.Diffuse, d.Diffuse);
                // Per-component product, as Modulate gives for the Vector4 fields.
                this.Specular = new Vector3(this.Specular.X * d.Specular.X, this.Specular.Y * d.Specular.Y, this.Specular.Z * d.Specular.Z);
                this.Power *= d.Power;
                this.Ambient = new Vector3(this.Ambient.X * d.Ambient.X, this.Ambient.Y * d.Ambient.Y, this.Ambient.Z * d.Ambient.Z);
                this.EdgeColor = Vector4.Modulate(this.EdgeColor, d.EdgeColor);
                this.EdgeSize *= d.EdgeSize;
                this.Tex = Vector4.Modulate(this.Tex, d.Tex);
                this.Sphere = Vector4.Modulate(this.Sphere, d.Sphere);
                this.Toon = Vector4.Modulate(this.Toon, d.Toon);
            }

            public void Add(MorphData d)
            {
                this.Diffuse += d.Diffuse;
                this.Specular += d.Specular;
                this.Power += d.Power;
                this.Ambient += d.Ambient;
                this.EdgeColor += d.EdgeColor;
                this.EdgeSize += d.EdgeSize;
                this.Tex += d.Tex;
                this.Sphere += d.Sphere;
                this.Toon += d.Toon;
            }

            /// <summary>
            /// Linear blend: a at r = 0, b at r = 1.
            /// </summary>
            public static MorphData Inter(MorphData a, MorphData b, float r)
            {
                MorphData d = new MorphData();
                d.Diffuse = Vector4.Lerp(a.Diffuse, b.Diffuse, r);
                d.Specular = Vector3.Lerp(a.Specular, b.Specular, r);
                d.Power = a.Power + (b.Power - a.Power) * r;
                d.Ambient = Vector3.Lerp(a.Ambient, b.Ambient, r);
                d.EdgeColor = Vector4.Lerp(a.EdgeColor, b.EdgeColor, r);
                d.EdgeSize = a.EdgeSize + (b.EdgeSize - a.EdgeSize) * r;
                d.Tex = Vector4.Lerp(a.Tex, b.Tex, r);
                d.Sphere = Vector4.Lerp(a.Sphere, b.Sphere, r);
                d.Toon = Vector4.Lerp(a.Toon, b.Toon, r);
                return d;
            }
        }

        /// <summary>
        /// The reference an offset for all materials (index -1) carries; no material table holds it.
        /// </summary>
        public static readonly PmxMaterial RefAllMaterial = new PmxMaterial();

        public OpType Op;
        /// <summary>
        /// A field, not a property, so Data.Clear and Data.Mul change it in place rather than a
        /// copy.
        /// </summary>
        public MorphData Data;
        public PmxMaterial RefMaterial;

        public override PmxMorph.OffsetKind BaseKind
        {
            get { return PmxMorph.OffsetKind.Material; }
        }

        public PmxMaterialMorph()
        {
            // Index -1 targets all materials; Data is the Mul neutral, so a new offset changes
            // nothing.
            this.Index = -1;
            this.Op = OpType.Mul;
            this.Data.Clear(OpType.Mul);
        }

        public PmxMaterialMorph(PmxMaterialMorph sv)
        {
            this.Index = sv.Index;
            this.Op = sv.Op;
            // MorphData is a struct, so this copies all its values; RefMaterial stays shared.
            this.Data = sv.Data;
            this.RefMaterial = sv.RefMaterial;
        }

        public override void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            // Field order is the stream layout and matches ToStreamEx.
            this.Index = PmxStreamHelper.ReadElement_Int32(s, f.MaterialSize, true);
            // The op byte is kept as read, including values OpType does not name.
            this.Op = (OpType)PmxStreamHelper.ReadElement_Int32(s, 1, false);
            this.Data.Diffuse = V4_BytesConvert.FromStream(s);
            this.Data.Specular = V3_BytesConvert.FromStream(s);
            this.Data.Power = PmxStreamHelper.ReadElement_Float(s);
            this.Data.Ambient = V3_BytesConvert.FromStream(s);
            this.Data.EdgeColor = V4_BytesConvert.FromStream(s);
            this.Data.EdgeSize = PmxStreamHelper.ReadElement_Float(s);
            this.Data.Tex = V4_BytesConvert.FromStream(s);
            this.Data.Sphere = V4_BytesConvert.FromStream(s);
            this.Data.Toon = V4_BytesConvert.FromStream(s);
        }

        public override void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            PmxStreamHelper.WriteElement_Int32(s, this.Index, f.MaterialSize, true);
            PmxStreamHelper.WriteElement_Int32(s, (int)this.Op, 1, false);
            V4_BytesConvert.ToStream(s, this.Data.Diffuse);
            V3_BytesConvert.ToStream(s, this.Data.Specular);
            PmxStreamHelper.WriteElement_Float(s, this.Data.Power);
            V3_BytesConvert.ToStream(s, this.Data.Ambient);
            V4_BytesConvert.ToStream(s, this.Data.EdgeColor);
            PmxStreamHelper.WriteElement_Float(s, this.Data.EdgeSize);
            V4_BytesConvert.ToStream(s, this.Data.Tex);
            V4_BytesConvert.ToStream(s, this.Data.Sphere);
            V4_BytesConvert.ToStream(s, this.Data.Toon);
        }

        public override PmxBaseMorph CloneOffset()
        {
            return new PmxMaterialMorph(this);
        }

        public new PmxMaterialMorph Clone()
        {
            return new PmxMaterialMorph(this);
        }
    }
}
