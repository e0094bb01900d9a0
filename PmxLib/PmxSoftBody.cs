using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PmxLib
{
    /// <summary>
    /// Soft body (2.1).
    /// </summary>
    internal class PmxSoftBody : IPmxObjectKey, IPmxStreamIO, ICloneable, INXName
    {
        /// <summary>
        /// Stored as one unsigned byte.
        /// </summary>
        public enum ShapeKind
        {
            TriMesh = 0,
            Rope = 1,
        }

        /// <summary>
        /// Bit values of the one-byte flags field. They can be combined.
        /// </summary>
        [Flags]
        public enum SoftBodyFlags
        {
            None = 0x00,
            GenerateBendingLinks = 0x01,
            GenerateClusters = 0x02,
            RandomizeConstraints = 0x04,
        }

        /// <summary>
        /// Solver parameters. The stream methods go through them in declaration order: AeroModel
        /// and the four *_IT values as signed 4-byte ints, all others as floats. A new field must
        /// go into both methods at the same place.
        /// </summary>
        public class SoftBodyConfig : ICloneable
        {
            public int AeroModel;
            public float VCF;
            public float DP;
            public float DG;
            public float LF;
            public float PR;
            public float VC;
            public float DF;
            public float MT;
            public float CHR;
            public float KHR;
            public float SHR;
            public float AHR;
            public float SRHR_CL;
            public float SKHR_CL;
            public float SSHR_CL;
            public float SR_SPLT_CL;
            public float SK_SPLT_CL;
            public float SS_SPLT_CL;
            public int V_IT;
            public int P_IT;
            public int D_IT;
            public int C_IT;

            public SoftBodyConfig()
            {
                this.Clear();
            }

            public SoftBodyConfig(SoftBodyConfig c)
            {
                this.FromConfig(c);
            }

            /// <summary>
            /// Defaults for a new soft body. FromStreamEx overwrites every field.
            /// </summary>
            public void Clear()
            {
                this.AeroModel = 0;
                this.VCF = 1f;
                this.DP = 0f;
                this.DG = 0f;
                this.LF = 0f;
                this.PR = 0f;
                this.VC = 0f;
                this.DF = 0.2f;
                this.MT = 0f;
                this.CHR = 1f;
                this.KHR = 0.1f;
                this.SHR = 1f;
                this.AHR = 0.7f;
                this.SRHR_CL = 0.1f;
                this.SKHR_CL = 1f;
                this.SSHR_CL = 0.5f;
                this.SR_SPLT_CL = 0.5f;
                this.SK_SPLT_CL = 0.5f;
                this.SS_SPLT_CL = 0.5f;
                this.V_IT = 0;
                this.P_IT = 1;
                this.D_IT = 0;
                this.C_IT = 4;
            }

            public void FromConfig(SoftBodyConfig c)
            {
                this.AeroModel = c.AeroModel;
                this.VCF = c.VCF;
                this.DP = c.DP;
                this.DG = c.DG;
                this.LF = c.LF;
                this.PR = c.PR;
                this.VC = c.VC;
                this.DF = c.DF;
                this.MT = c.MT;
                this.CHR = c.CHR;
                this.KHR = c.KHR;
                this.SHR = c.SHR;
                this.AHR = c.AHR;
                this.SRHR_CL = c.SRHR_CL;
                this.SKHR_CL = c.SKHR_CL;
                this.SSHR_CL = c.SSHR_CL;
                this.SR_SPLT_CL = c.SR_SPLT_CL;
                this.SK_SPLT_CL = c.SK_SPLT_CL;
                this.SS_SPLT_CL = c.SS_SPLT_CL;
                this.V_IT = c.V_IT;
                this.P_IT = c.P_IT;
                this.D_IT = c.D_IT;
                this.C_IT = c.C_IT;
            }

            object ICloneable.Clone()
            {
                return new SoftBodyConfig(this);
            }

            public SoftBodyConfig Clone()
            {
                return new SoftBodyConfig(this);
            }
        }

        /// <summary>
        /// Three floats, each defaulting to 1. In the file they come right after the solver
        /// parameters.
        /// </summary>
        public class SoftBodyMaterialConfig : ICloneable
        {
            public float LST;
            public float AST;
            public float VST;

            public SoftBodyMaterialConfig()
            {
                this.Clear();
            }

            public void Clear()
            {
                this.LST = 1f;
                this.AST = 1f;
                this.VST = 1f;
            }

            public SoftBodyMaterialConfig(SoftBodyMaterialConfig c)
            {
                this.LST = c.LST;
                this.AST = c.AST;
                this.VST = c.VST;
            }

            object ICloneable.Clone()
            {
                return new SoftBodyMaterialConfig(this);
            }

            public SoftBodyMaterialConfig Clone()
            {
                return new SoftBodyMaterialConfig(this);
            }
        }

        /// <summary>
        /// Ties a vertex index to a body index, with -1 meaning not set. The stream methods do not
        /// read or write RefBody and RefVertex, and the copy constructor shares them.
        /// </summary>
        public class BodyAnchor : ICloneable
        {
            public int Body;
            public PmxBody RefBody;
            public int Vertex;
            public PmxVertex RefVertex;
            public bool IsNear;

            public BodyAnchor()
            {
                this.Body = -1;
                this.Vertex = -1;
            }

            public BodyAnchor(BodyAnchor a)
            {
                this.Body = a.Body;
                this.RefBody = a.RefBody;
                this.Vertex = a.Vertex;
                this.RefVertex = a.RefVertex;
                this.IsNear = a.IsNear;
            }

            object ICloneable.Clone()
            {
                return new BodyAnchor(this);
            }

            public BodyAnchor Clone()
            {
                return new BodyAnchor(this);
            }
        }

        /// <summary>
        /// A pinned vertex index, -1 until set. RefVertex is not stored in the file, and a copy
        /// shares it.
        /// </summary>
        public class VertexPin : ICloneable
        {
            public int Vertex;
            public PmxVertex RefVertex;

            public VertexPin()
            {
                this.Vertex = -1;
            }

            public VertexPin(VertexPin p)
            {
                this.Vertex = p.Vertex;
                this.RefVertex = p.RefVertex;
            }

            object ICloneable.Clone()
            {
                return new VertexPin(this);
            }

            public VertexPin Clone()
            {
                return new VertexPin(this);
            }
        }

        public string Name { get; set; }
        public string NameE { get; set; }
        public ShapeKind Shape;
        public int Material;
        public PmxMaterial RefMaterial;
        public int Group;
        public PmxBodyPassGroup PassGroup;
        public SoftBodyFlags Flags;
        public int BendingLinkDistance;
        public int ClusterCount;
        public float TotalMass;
        public float Margin;
        public SoftBodyConfig Config;
        public SoftBodyMaterialConfig MaterialConfig;
        public List<BodyAnchor> BodyAnchorList;
        public List<VertexPin> VertexPinList;

        PmxObject IPmxObjectKey.ObjectKey
        {
            get { return PmxObject.SoftList; }
        }

        public string NXName
        {
            get { return this.Name; }
            set { this.Name = value; }
        }

        public bool IsGenerateBendingLinks
        {
            get { return this.GetFlag(SoftBodyFlags.GenerateBendingLinks); }
            set { this.SetFlag(SoftBodyFlags.GenerateBendingLinks, value); }
        }

        public bool IsGenerateClusters
        {
            get { return this.GetFlag(SoftBodyFlags.GenerateClusters); }
            set { this.SetFlag(SoftBodyFlags.GenerateClusters, value); }
        }

        public bool IsRandomizeConstraints
        {
            get { return this.GetFlag(SoftBodyFlags.RandomizeConstraints); }
            set { this.SetFlag(SoftBodyFlags.RandomizeConstraints, value); }
        }

        public PmxSoftBody()
        {
            this.Name = "";
            this.NameE = "";
            this.Shape = ShapeKind.TriMesh;
            // -1 means no material is set.
            this.Material = -1;
            this.Group = 0;
            this.PassGroup = new PmxBodyPassGroup();
            // Generation defaults: Flags holds only GenerateBendingLinks, link distance 2, no
            // clusters, mass 1, margin 0.05.
            this.ClearGenerate();
            this.Config = new SoftBodyConfig();
            this.MaterialConfig = new SoftBodyMaterialConfig();
            this.BodyAnchorList = new List<BodyAnchor>();
            this.VertexPinList = new List<VertexPin>();
        }

        /// <summary>
        /// this() runs first, so with nonStr the names stay "".
        /// </summary>
        public PmxSoftBody(PmxSoftBody sb, bool nonStr = false)
            : this()
        {
            this.FromPmxSoftBody(sb, nonStr);
        }

        /// <summary>
        /// Sets the generation settings (flags, bending link distance, cluster count, total mass,
        /// margin) back to their defaults.
        /// </summary>
        public void ClearGenerate()
        {
            this.Flags = SoftBodyFlags.GenerateBendingLinks;
            this.BendingLinkDistance = 2;
            this.ClusterCount = 0;
            this.TotalMass = 1f;
            this.Margin = 0.05f;
        }

        /// <summary>
        /// Sorts the anchors by body, then vertex, and drops repeats of the same pair.
        /// </summary>
        public void NormalizeBodyAnchorList()
        {
            // Works on a copy because BodyAnchorList is cleared and refilled from it.
            List<BodyAnchor> list = new List<BodyAnchor>(this.BodyAnchorList);
            // Sorting puts equal pairs next to each other, so the loop below only has to compare
            // neighbours. Example: (2,5),(1,7),(2,5) becomes (1,7),(2,5).
            CP.SSort(list, (x, y) => (x.Body != y.Body) ? x.Body.CompareTo(y.Body) : x.Vertex.CompareTo(y.Vertex));
            this.BodyAnchorList.Clear();
            for (int i = 0; i < list.Count; i++)
            {
                // IsNear is not compared. Two anchors that differ only in IsNear become one, and
                // which IsNear is kept depends on how the sort orders them.
                if (i > 0 && list[i].Body == list[i - 1].Body && list[i].Vertex == list[i - 1].Vertex)
                {
                    continue;
                }
                this.BodyAnchorList.Add(list[i]);
            }
        }

        /// <summary>
        /// Sorts the pins by vertex and drops repeats.
        /// </summary>
        public void NormalizeVertexPinList()
        {
            // Uses the same copy, sort and drop steps as the anchors. Pins 8,3,8 become 3,8.
            List<VertexPin> list = new List<VertexPin>(this.VertexPinList);
            CP.SSort(list, (x, y) => x.Vertex.CompareTo(y.Vertex));
            this.VertexPinList.Clear();
            for (int i = 0; i < list.Count; i++)
            {
                if (i > 0 && list[i].Vertex == list[i - 1].Vertex)
                {
                    continue;
                }
                this.VertexPinList.Add(list[i]);
            }
        }

        /// <summary>
        /// The pinned vertex indices, comma separated ("3,5,8").
        /// </summary>
        public string VertexPinText()
        {
            // An empty list gives an empty string. The indices come out in list order, and nothing
            // here sorts them.
            return string.Join(",", this.VertexPinList.Select(p => p.Vertex.ToString()).ToArray());
        }

        /// <summary>
        /// Replaces the pins with the indices in text (separated by commas or spaces); tokens
        /// that are not non-negative integers are skipped.
        /// </summary>
        public void SetVertexPinFromText(string text)
        {
            this.VertexPinList.Clear();
            // Null is treated as empty text, and empty tokens are dropped. Example: "3, 5 x -1\n8"
            // gives 3, 5, 8, because "x" and "-1" fail the test below. So does a number too large
            // for int. Repeats and order are kept.
            string[] vals = (text ?? "").Split(new char[] { ',', ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < vals.Length; i++)
            {
                int v;
                if (int.TryParse(vals[i], out v) && v >= 0)
                {
                    this.VertexPinList.Add(new VertexPin() { Vertex = v });
                }
            }
        }

        /// <summary>
        /// True only when every bit of f is set. For SoftBodyFlags.None it is always true.
        /// </summary>
        public bool GetFlag(SoftBodyFlags f)
        {
            return (this.Flags & f) == f;
        }

        /// <summary>
        /// Changes only the bits of f. Other flags keep their values.
        /// </summary>
        public void SetFlag(SoftBodyFlags f, bool val)
        {
            if (val)
            {
                this.Flags |= f;
            }
            else
            {
                this.Flags &= ~f;
            }
        }

        public void FromPmxSoftBody(PmxSoftBody sb, bool nonStr = false)
        {
            if (!nonStr)
            {
                this.Name = sb.Name;
                this.NameE = sb.NameE;
            }
            this.Shape = sb.Shape;
            this.Material = sb.Material;
            // RefMaterial is shared with sb, while PassGroup, Config and MaterialConfig get new
            // copies.
            this.RefMaterial = sb.RefMaterial;
            this.Group = sb.Group;
            this.PassGroup = new PmxBodyPassGroup(sb.PassGroup);
            this.Flags = sb.Flags;
            this.BendingLinkDistance = sb.BendingLinkDistance;
            this.ClusterCount = sb.ClusterCount;
            this.TotalMass = sb.TotalMass;
            this.Margin = sb.Margin;
            this.Config = new SoftBodyConfig(sb.Config);
            this.MaterialConfig = new SoftBodyMaterialConfig(sb.MaterialConfig);
            this.BodyAnchorList = CP.CloneList(sb.BodyAnchorList);
            this.VertexPinList = CP.CloneList(sb.VertexPinList);
        }

        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            int enc = (int)f.StringEnc;
            this.Name = PmxStreamHelper.ReadString(s, enc);
            this.NameE = PmxStreamHelper.ReadString(s, enc);
            this.Shape = (ShapeKind)PmxStreamHelper.ReadElement_Int32(s, 1, false);
            // Read as signed with f.MaterialSize bytes. ToStreamEx must use the same width and
            // sign.
            this.Material = PmxStreamHelper.ReadElement_Int32(s, f.MaterialSize, true);
            this.Group = PmxStreamHelper.ReadElement_Int32(s, 1, false);
            // The sixteen pass group bits, stored as a 2-byte unsigned value.
            this.PassGroup.FromFlagBits((ushort)PmxStreamHelper.ReadElement_Int32(s, 2, false));
            this.Flags = (SoftBodyFlags)PmxStreamHelper.ReadElement_Int32(s, 1, false);
            this.BendingLinkDistance = PmxStreamHelper.ReadElement_Int32(s, 4, true);
            this.ClusterCount = PmxStreamHelper.ReadElement_Int32(s, 4, true);
            this.TotalMass = PmxStreamHelper.ReadElement_Float(s);
            this.Margin = PmxStreamHelper.ReadElement_Float(s);

            // Fills the existing Config in place, so anything else holding this Config object sees
            // the new values.
            SoftBodyConfig c = this.Config;
            c.AeroModel = PmxStreamHelper.ReadElement_Int32(s, 4, true);
            c.VCF = PmxStreamHelper.ReadElement_Float(s);
            c.DP = PmxStreamHelper.ReadElement_Float(s);
            c.DG = PmxStreamHelper.ReadElement_Float(s);
            c.LF = PmxStreamHelper.ReadElement_Float(s);
            c.PR = PmxStreamHelper.ReadElement_Float(s);
            c.VC = PmxStreamHelper.ReadElement_Float(s);
            c.DF = PmxStreamHelper.ReadElement_Float(s);
            c.MT = PmxStreamHelper.ReadElement_Float(s);
            c.CHR = PmxStreamHelper.ReadElement_Float(s);
            c.KHR = PmxStreamHelper.ReadElement_Float(s);
            c.SHR = PmxStreamHelper.ReadElement_Float(s);
            c.AHR = PmxStreamHelper.ReadElement_Float(s);
            c.SRHR_CL = PmxStreamHelper.ReadElement_Float(s);
            c.SKHR_CL = PmxStreamHelper.ReadElement_Float(s);
            c.SSHR_CL = PmxStreamHelper.ReadElement_Float(s);
            c.SR_SPLT_CL = PmxStreamHelper.ReadElement_Float(s);
            c.SK_SPLT_CL = PmxStreamHelper.ReadElement_Float(s);
            c.SS_SPLT_CL = PmxStreamHelper.ReadElement_Float(s);
            c.V_IT = PmxStreamHelper.ReadElement_Int32(s, 4, true);
            c.P_IT = PmxStreamHelper.ReadElement_Int32(s, 4, true);
            c.D_IT = PmxStreamHelper.ReadElement_Int32(s, 4, true);
            c.C_IT = PmxStreamHelper.ReadElement_Int32(s, 4, true);

            this.MaterialConfig.LST = PmxStreamHelper.ReadElement_Float(s);
            this.MaterialConfig.AST = PmxStreamHelper.ReadElement_Float(s);
            this.MaterialConfig.VST = PmxStreamHelper.ReadElement_Float(s);

            // No Capacity is set here, so a negative count reads no anchors rather than throwing.
            int count = PmxStreamHelper.ReadElement_Int32(s, 4, true);
            this.BodyAnchorList.Clear();
            for (int i = 0; i < count; i++)
            {
                BodyAnchor a = new BodyAnchor();
                // Body is read signed and vertex unsigned. ToStreamEx uses the same sizes and
                // signs.
                a.Body = PmxStreamHelper.ReadElement_Int32(s, f.BodySize, true);
                a.Vertex = PmxStreamHelper.ReadElement_Int32(s, f.VertexSize, false);
                a.IsNear = PmxStreamHelper.ReadElement_Bool(s);
                this.BodyAnchorList.Add(a);
            }
            // The pin count follows the last anchor directly.
            count = PmxStreamHelper.ReadElement_Int32(s, 4, true);
            this.VertexPinList.Clear();
            for (int i = 0; i < count; i++)
            {
                VertexPin p = new VertexPin();
                p.Vertex = PmxStreamHelper.ReadElement_Int32(s, f.VertexSize, false);
                this.VertexPinList.Add(p);
            }
        }

        /// <summary>
        /// Writes field for field in the order FromStreamEx reads. Changing one side alone shifts
        /// every later field.
        /// </summary>
        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            int enc = (int)f.StringEnc;
            PmxStreamHelper.WriteString(s, this.Name, enc);
            PmxStreamHelper.WriteString(s, this.NameE, enc);
            PmxStreamHelper.WriteElement_Int32(s, (int)this.Shape, 1, false);
            PmxStreamHelper.WriteElement_Int32(s, this.Material, f.MaterialSize, true);
            PmxStreamHelper.WriteElement_Int32(s, this.Group, 1, false);
            PmxStreamHelper.WriteElement_Int32(s, this.PassGroup.ToFlagBits(), 2, false);
            PmxStreamHelper.WriteElement_Int32(s, (int)this.Flags, 1, false);
            PmxStreamHelper.WriteElement_Int32(s, this.BendingLinkDistance, 4, true);
            PmxStreamHelper.WriteElement_Int32(s, this.ClusterCount, 4, true);
            PmxStreamHelper.WriteElement_Float(s, this.TotalMass);
            PmxStreamHelper.WriteElement_Float(s, this.Margin);

            SoftBodyConfig c = this.Config;
            PmxStreamHelper.WriteElement_Int32(s, c.AeroModel, 4, true);
            PmxStreamHelper.WriteElement_Float(s, c.VCF);
            PmxStreamHelper.WriteElement_Float(s, c.DP);
            PmxStreamHelper.WriteElement_Float(s, c.DG);
            PmxStreamHelper.WriteElement_Float(s, c.LF);
            PmxStreamHelper.WriteElement_Float(s, c.PR);
            PmxStreamHelper.WriteElement_Float(s, c.VC);
            PmxStreamHelper.WriteElement_Float(s, c.DF);
            PmxStreamHelper.WriteElement_Float(s, c.MT);
            PmxStreamHelper.WriteElement_Float(s, c.CHR);
            PmxStreamHelper.WriteElement_Float(s, c.KHR);
            PmxStreamHelper.WriteElement_Float(s, c.SHR);
            PmxStreamHelper.WriteElement_Float(s, c.AHR);
            PmxStreamHelper.WriteElement_Float(s, c.SRHR_CL);
            PmxStreamHelper.WriteElement_Float(s, c.SKHR_CL);
            PmxStreamHelper.WriteElement_Float(s, c.SSHR_CL);
            PmxStreamHelper.WriteElement_Float(s, c.SR_SPLT_CL);
            PmxStreamHelper.WriteElement_Float(s, c.SK_SPLT_CL);
            PmxStreamHelper.WriteElement_Float(s, c.SS_SPLT_CL);
            PmxStreamHelper.WriteElement_Int32(s, c.V_IT, 4, true);
            PmxStreamHelper.WriteElement_Int32(s, c.P_IT, 4, true);
            PmxStreamHelper.WriteElement_Int32(s, c.D_IT, 4, true);
            PmxStreamHelper.WriteElement_Int32(s, c.C_IT, 4, true);

            PmxStreamHelper.WriteElement_Float(s, this.MaterialConfig.LST);
            PmxStreamHelper.WriteElement_Float(s, this.MaterialConfig.AST);
            PmxStreamHelper.WriteElement_Float(s, this.MaterialConfig.VST);

            PmxStreamHelper.WriteElement_Int32(s, this.BodyAnchorList.Count, 4, true);
            for (int i = 0; i < this.BodyAnchorList.Count; i++)
            {
                BodyAnchor a = this.BodyAnchorList[i];
                PmxStreamHelper.WriteElement_Int32(s, a.Body, f.BodySize, true);
                PmxStreamHelper.WriteElement_Int32(s, a.Vertex, f.VertexSize, false);
                PmxStreamHelper.WriteElement_Bool(s, a.IsNear);
            }
            PmxStreamHelper.WriteElement_Int32(s, this.VertexPinList.Count, 4, true);
            for (int i = 0; i < this.VertexPinList.Count; i++)
            {
                // Pins are written in list order. Nothing here sorts them or drops repeats.
                PmxStreamHelper.WriteElement_Int32(s, this.VertexPinList[i].Vertex, f.VertexSize, false);
            }
        }

        object ICloneable.Clone()
        {
            return new PmxSoftBody(this);
        }

        public PmxSoftBody Clone()
        {
            return new PmxSoftBody(this);
        }
    }
}
