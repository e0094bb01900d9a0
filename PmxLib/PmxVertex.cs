using System;
using System.Collections.Generic;
using System.IO;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// One vertex: position, normal, UV, up to four extra UVs, up to four bone weights and the
    /// deform data.
    /// </summary>
    internal class PmxVertex : IPmxObjectKey, IPmxStreamIO, ICloneable
    {
        public enum DeformType
        {
            BDEF1 = 0,
            BDEF2 = 1,
            BDEF4 = 2,
            SDEF = 3,
            QDEF = 4,

            // 4ボーン自由ウェイト
            Weight = BDEF4,
        }

        public struct BoneWeight
        {
            public int Bone;
            public float Value;
            public PmxBone RefBone;

            /// <summary>
            /// The weights ordered by value, highest first; equal values keep their order.
            /// </summary>
            public static BoneWeight[] Sort(BoneWeight[] weights)
            {
                var list = new List<BoneWeight>(weights);
                SortList(list);
                return list.ToArray();
            }

            public static void SortList(List<BoneWeight> list)
            {
                // y is compared to x, which gives descending order.
                CP.SSort(list, (x, y) => y.Value.CompareTo(x.Value));
            }
        }

        public const int MaxUVACount = 4;
        public const int MaxWeightCount = 4;

        public Vector3 Position;
        public Vector3 Normal;
        public Vector2 UV;
        public Vector4[] UVA;
        public BoneWeight[] Weight;
        public DeformType Deform;
        public bool SDEF;
        public Vector3 C0;
        public Vector3 R0;
        public Vector3 R1;
        public float EdgeScale;

        /// <summary>
        /// Work index for the drawing code: the source vertex a copied vertex stands for. Not
        /// stored.
        /// </summary>
        public int VertexMorphIndex;

        PmxObject IPmxObjectKey.ObjectKey
        {
            get { return PmxObject.VertexList; }
        }

        /// <summary>
        /// The first weight as a whole percentage, as the old format stores it.
        /// </summary>
        public int NWeight
        {
            // The cast truncates: a weight of 0.759 gives 75.
            get { return (int)(this.Weight[0].Value * 100f); }
        }

        public PmxVertex()
        {
            // Both arrays always have full length, so slots 0 to 3 exist even when the file stores
            // fewer.
            this.UVA = new Vector4[MaxUVACount];
            this.Weight = new BoneWeight[MaxWeightCount];
            this.ClearWeight();
            this.Deform = DeformType.BDEF4;
            this.EdgeScale = 1f;
        }

        public PmxVertex(PmxVertex vertex)
            : this()
        {
            this.FromPmxVertex(vertex);
        }

        public void FromPmxVertex(PmxVertex vertex)
        {
            this.Position = vertex.Position;
            this.Normal = vertex.Normal;
            this.UV = vertex.UV;
            for (int i = 0; i < MaxUVACount; i++)
            {
                // The arrays are copied slot by slot, so the new vertex has its own arrays;
                // RefBone still points to the same bone.
                this.UVA[i] = vertex.UVA[i];
            }
            for (int i = 0; i < MaxWeightCount; i++)
            {
                this.Weight[i] = vertex.Weight[i];
            }
            this.Deform = vertex.Deform;
            this.SDEF = vertex.SDEF;
            this.C0 = vertex.C0;
            this.R0 = vertex.R0;
            this.R1 = vertex.R1;
            this.EdgeScale = vertex.EdgeScale;
            this.VertexMorphIndex = vertex.VertexMorphIndex;
        }

        public void ClearWeight()
        {
            for (int i = 0; i < this.Weight.Length; i++)
            {
                this.Weight[i].Bone = -1;
                this.Weight[i].Value = 0f;
                this.Weight[i].RefBone = null;
            }
        }

        /// <summary>
        /// Picks the deform type from the weights in use: one bone gives BDEF1, two give BDEF2 (or
        /// SDEF when the SDEF flag is set), more give BDEF4. QDEF is kept as it is.
        /// </summary>
        public void UpdateDeformType()
        {
            // QDEF returns before the weights are counted.
            if (this.Deform == DeformType.QDEF)
            {
                return;
            }
            int count = 0;
            for (int i = 0; i < this.Weight.Length; i++)
            {
                // count is one past the last used slot, not the number of used slots: with slots 0
                // and 2 in use it is 3, giving BDEF4.
                if (this.Weight[i].Bone >= 0 && this.Weight[i].Value != 0f)
                {
                    count = i + 1;
                }
            }
            // The SDEF flag or type wins over the count, and both are set so they agree.
            if (this.SDEF || this.Deform == DeformType.SDEF)
            {
                this.Deform = DeformType.SDEF;
                this.SDEF = true;
            }
            else if (count <= 1)
            {
                // This also covers a vertex with no used slot.
                this.Deform = DeformType.BDEF1;
            }
            else if (count == 2)
            {
                this.Deform = DeformType.BDEF2;
            }
            else
            {
                this.Deform = DeformType.BDEF4;
            }
        }

        /// <summary>
        /// Puts the weights in descending order of value, with unused slots (no bone or zero
        /// weight) at the end as bone -1, weight 0. An SDEF vertex keeps its two bones; they are
        /// only swapped (with R0 and R1) when the second weighs more.
        /// </summary>
        public void NormalizeWeightOrder()
        {
            // The SDEF path neither sorts nor clears the other slots.
            if (this.Deform == DeformType.SDEF)
            {
                if (this.Weight[0].Value < this.Weight[1].Value)
                {
                    BoneWeight tmp = this.Weight[0];
                    this.Weight[0] = this.Weight[1];
                    this.Weight[1] = tmp;
                    // R0 and R1 go with the two bone slots, so they swap together.
                    Vector3 r = this.R0;
                    this.R0 = this.R1;
                    this.R1 = r;
                }
                return;
            }
            var list = new List<BoneWeight>(this.Weight.Length);
            for (int i = 0; i < this.Weight.Length; i++)
            {
                // Negative weights are dropped along with zero ones.
                if (this.Weight[i].Bone >= 0 && this.Weight[i].Value > 0f)
                {
                    list.Add(this.Weight[i]);
                }
            }
            BoneWeight.SortList(list);
            // The list holds struct copies, so clearing here does not touch them.
            this.ClearWeight();
            for (int i = 0; i < list.Count; i++)
            {
                this.Weight[i] = list[i];
            }
        }

        /// <summary>
        /// BDEF2 keeps two slots: the heavier bone goes first. With both slots on the same bone,
        /// the weights are merged into slot 0.
        /// </summary>
        public void NormalizeWeightOrder_BDEF2()
        {
            // This also holds when both slots are -1.
            if (this.Weight[0].Bone == this.Weight[1].Bone)
            {
                // For example, 0.3 and 0.5 on the same bone become 0.8 and 0.
                this.Weight[0].Value = this.Weight[0].Value + this.Weight[1].Value;
                this.Weight[1].Value = 0f;
            }
            // Equal weights are not swapped.
            if (this.Weight[0].Value < this.Weight[1].Value)
            {
                BoneWeight tmp = this.Weight[0];
                this.Weight[0] = this.Weight[1];
                this.Weight[1] = tmp;
            }
        }

        /// <summary>
        /// Scales the weights to sum to 1. With bdef2 only the first two slots are kept. A zero
        /// sum leaves all weight on the first slot.
        /// </summary>
        public void NormalizeWeightSum(bool bdef2)
        {
            int count = bdef2 ? 2 : this.Weight.Length;
            if (bdef2)
            {
                // Slots from 2 on are cleared before summing, so they never count.
                for (int i = 2; i < this.Weight.Length; i++)
                {
                    this.Weight[i].Bone = -1;
                    this.Weight[i].Value = 0f;
                    this.Weight[i].RefBone = null;
                }
            }
            float sum = 0f;
            for (int i = 0; i < count; i++)
            {
                // Negative values count as 0 and are stored as 0.
                if (this.Weight[i].Value > 0f)
                {
                    sum += this.Weight[i].Value;
                }
                else
                {
                    this.Weight[i].Value = 0f;
                }
            }
            if (sum <= 0f)
            {
                // Slot 0 gets weight 1 even when its bone is -1.
                this.Weight[0].Value = 1f;
                for (int i = 1; i < count; i++)
                {
                    this.Weight[i].Value = 0f;
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                // For example, 0.2 and 0.6 sum to 0.8 and become 0.25 and 0.75.
                this.Weight[i].Value /= sum;
            }
        }

        public void NormalizeWeightSum_BDEF2()
        {
            this.NormalizeWeightSum(true);
        }

        /// <summary>
        /// Orders the weights, scales them to sum to 1 when sum is set and updates the deform type.
        /// </summary>
        public void NormalizeWeight(bool sum)
        {
            // Ordering runs first so the used slots sit at the front before they are counted for
            // the deform type.
            this.NormalizeWeightOrder();
            if (sum) this.NormalizeWeightSum(false);
            this.UpdateDeformType();
        }

        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            this.Position = V3_BytesConvert.FromStream(s);
            this.Normal = V3_BytesConvert.FromStream(s);
            this.UV = V2_BytesConvert.FromStream(s);
            // Extra UVs beyond the array are still read, to keep the stream position, and then
            // dropped.
            for (int i = 0; i < f.UVACount; i++)
            {
                Vector4 v = V4_BytesConvert.FromStream(s);
                if (i < this.UVA.Length)
                {
                    this.UVA[i] = v;
                }
            }
            // Slots the record does not fill stay bone -1 and weight 0; SDEF is set only by an
            // SDEF record.
            this.ClearWeight();
            this.SDEF = false;
            // An unknown type byte ends in the throw below.
            this.Deform = (DeformType)PmxStreamHelper.ReadElement_Int32(s, 1, false);
            switch (this.Deform)
            {
                case DeformType.BDEF1:
                    // Bone indices are signed, so -1 means no bone.
                    this.Weight[0].Bone = PmxStreamHelper.ReadElement_Int32(s, f.BoneSize, true);
                    // BDEF1 stores no weight; it is 1.
                    this.Weight[0].Value = 1f;
                    break;

                case DeformType.BDEF2:
                    this.Weight[0].Bone = PmxStreamHelper.ReadElement_Int32(s, f.BoneSize, true);
                    this.Weight[1].Bone = PmxStreamHelper.ReadElement_Int32(s, f.BoneSize, true);
                    this.Weight[0].Value = PmxStreamHelper.ReadElement_Float(s);
                    // Only the first weight is stored: 0.7 gives 0.3 for the second.
                    this.Weight[1].Value = 1f - this.Weight[0].Value;
                    break;

                case DeformType.BDEF4:
                case DeformType.QDEF:
                    // BDEF4 and QDEF share one layout: four bones, then four weights.
                    for (int i = 0; i < 4; i++)
                    {
                        this.Weight[i].Bone = PmxStreamHelper.ReadElement_Int32(s, f.BoneSize, true);
                    }
                    for (int i = 0; i < 4; i++)
                    {
                        this.Weight[i].Value = PmxStreamHelper.ReadElement_Float(s);
                    }
                    break;

                case DeformType.SDEF:
                    this.Weight[0].Bone = PmxStreamHelper.ReadElement_Int32(s, f.BoneSize, true);
                    this.Weight[1].Bone = PmxStreamHelper.ReadElement_Int32(s, f.BoneSize, true);
                    this.Weight[0].Value = PmxStreamHelper.ReadElement_Float(s);
                    this.Weight[1].Value = 1f - this.Weight[0].Value;
                    this.C0 = V3_BytesConvert.FromStream(s);
                    this.R0 = V3_BytesConvert.FromStream(s);
                    this.R1 = V3_BytesConvert.FromStream(s);
                    this.SDEF = true;
                    break;

                default:
                    throw new InvalidDataException("deform type " + (int)this.Deform);
            }
            this.EdgeScale = PmxStreamHelper.ReadElement_Float(s);
        }

        /// <summary>
        /// QDEF exists from 2.1 only; a 2.0 stream gets it as BDEF4.
        /// </summary>
        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            V3_BytesConvert.ToStream(s, this.Position);
            V3_BytesConvert.ToStream(s, this.Normal);
            V2_BytesConvert.ToStream(s, this.UV);
            for (int i = 0; i < f.UVACount; i++)
            {
                // UV slots the array lacks are written as zero vectors.
                V4_BytesConvert.ToStream(s, (i < this.UVA.Length) ? this.UVA[i] : new Vector4());
            }
            DeformType deform = this.Deform;
            if (deform == DeformType.QDEF && f.Ver < 2.1f)
            {
                // The record keeps the BDEF4 layout, so only the type byte changes.
                deform = DeformType.BDEF4;
            }
            PmxStreamHelper.WriteElement_Int32(s, (int)deform, 1, false);
            // The switch uses the local deform, so a downgraded QDEF is written as BDEF4.
            switch (deform)
            {
                case DeformType.BDEF1:
                    // BDEF1 writes only the bone; reading gives it weight 1.
                    PmxStreamHelper.WriteElement_Int32(s, this.Weight[0].Bone, f.BoneSize, true);
                    break;

                case DeformType.BDEF2:
                    PmxStreamHelper.WriteElement_Int32(s, this.Weight[0].Bone, f.BoneSize, true);
                    PmxStreamHelper.WriteElement_Int32(s, this.Weight[1].Bone, f.BoneSize, true);
                    // Only slot 0's weight is written; reading sets slot 1 to 1 minus it.
                    PmxStreamHelper.WriteElement_Float(s, this.Weight[0].Value);
                    break;

                case DeformType.BDEF4:
                case DeformType.QDEF:
                    for (int i = 0; i < 4; i++)
                    {
                        PmxStreamHelper.WriteElement_Int32(s, this.Weight[i].Bone, f.BoneSize, true);
                    }
                    for (int i = 0; i < 4; i++)
                    {
                        PmxStreamHelper.WriteElement_Float(s, this.Weight[i].Value);
                    }
                    break;

                case DeformType.SDEF:
                    PmxStreamHelper.WriteElement_Int32(s, this.Weight[0].Bone, f.BoneSize, true);
                    PmxStreamHelper.WriteElement_Int32(s, this.Weight[1].Bone, f.BoneSize, true);
                    PmxStreamHelper.WriteElement_Float(s, this.Weight[0].Value);
                    V3_BytesConvert.ToStream(s, this.C0);
                    V3_BytesConvert.ToStream(s, this.R0);
                    V3_BytesConvert.ToStream(s, this.R1);
                    break;
            }
            PmxStreamHelper.WriteElement_Float(s, this.EdgeScale);
        }

        object ICloneable.Clone()
        {
            return new PmxVertex(this);
        }

        public PmxVertex Clone()
        {
            return new PmxVertex(this);
        }
    }
}
