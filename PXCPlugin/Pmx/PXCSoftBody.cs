/*
 * Holds every setting of one soft body as auto-properties behind the IPXSoftBody interface and
 * supports cloning. The parameterless constructor simply runs Clear, so a new object and a cleared
 * one carry identical defaults. The copy constructor, which both Clone methods use, takes over
 * each setting from the source and assigns the pass-group array and the anchor and pin lists from
 * CP helper results. The interface reaches those three collections through explicit members that
 * return the same array and lists held by the public PX-prefixed properties, so edits through
 * either view land in the same collection.
 */
using System;
using SlimDX;
using PEPlugin.Pmx;
using System.Collections.Generic;
using PmxLib;

namespace PXCPlugin.Pmx
{
    // ソフトボディ
    sealed class PXCSoftBody : IPXSoftBody, ICloneable
    {
        /// <summary>
        /// Defaults are kept in one place by delegating to Clear.
        /// </summary>
        public PXCSoftBody()
        {
            Clear();
        }

        /// <summary>
        /// Clear is not called here, so each property must be assigned explicitly; a property
        /// missing from this list would stay null or zero in clones. Reference members such as
        /// Material are taken over as references, so the original and the copy share the same
        /// material object.
        /// </summary>
        public PXCSoftBody(PXCSoftBody b)
        {
            Name = b.Name;
            NameE = b.NameE;
            Shape = b.Shape;
            Material = b.Material;
            Group = b.Group;
            GenerateBendingLinks = b.GenerateBendingLinks;
            GenerateClusters = b.GenerateClusters;
            RandomizeConstraints = b.RandomizeConstraints;
            BendingLinkDistance = b.BendingLinkDistance;
            ClusterCount = b.ClusterCount;
            TotalMass = b.TotalMass;
            Margin = b.Margin;
            AeroModel = b.AeroModel;
            VCF = b.VCF;
            DP = b.DP;
            DG = b.DG;
            LF = b.LF;
            PR = b.PR;
            VC = b.VC;
            DF = b.DF;
            MT = b.MT;
            CHR = b.CHR;
            KHR = b.KHR;
            SHR = b.SHR;
            AHR = b.AHR;
            SRHR_CL = b.SRHR_CL;
            SKHR_CL = b.SKHR_CL;
            SSHR_CL = b.SSHR_CL;
            SR_SPLT_CL = b.SR_SPLT_CL;
            SK_SPLT_CL = b.SK_SPLT_CL;
            SS_SPLT_CL = b.SS_SPLT_CL;
            V_IT = b.V_IT;
            P_IT = b.P_IT;
            D_IT = b.D_IT;
            C_IT = b.C_IT;
            LST = b.LST;
            AST = b.AST;
            VST = b.VST;

            // Unlike the scalar settings above, the collections are not taken over as b's own
            // references but assigned from the CP helper results.
            PXPassGroup = CP.CloneArray_ValueType(b.PXPassGroup);
            PXAnchors = CP.CloneList<IPXSoftBodyAnchor>(b.PXAnchors);
            PXPins = CP.CloneList<IPXVertex>(b.PXPins);
        }

        /// <summary>
        /// Besides restoring the defaults, Clear replaces all three collections with new ones. Any
        /// array or list a caller fetched earlier is no longer the one this object holds.
        /// </summary>
        public void Clear()
        {
            Name = "";
            NameE = "";
            Shape = SoftBodyShape.TriMesh;
            Material = null;
            Group = 0;
            GenerateBendingLinks = true;
            GenerateClusters = false;
            RandomizeConstraints = true;
            BendingLinkDistance = 2;
            ClusterCount = 0;
            TotalMass = 1f;
            Margin = 0.05f;
            AeroModel = 0;
            VCF = 1f;
            DP = 0f;
            DG = 0f;
            LF = 0f;
            PR = 0f;
            VC = 0f;
            DF = 0.2f;
            MT = 0f;
            CHR = 1f;
            KHR = 0.1f;
            SHR = 1f;
            AHR = 0.7f;
            SRHR_CL = 0.1f;
            SKHR_CL = 1f;
            SSHR_CL = 0.5f;
            SR_SPLT_CL = 0.5f;
            SK_SPLT_CL = 0.5f;
            SS_SPLT_CL = 0.5f;
            V_IT = 0;
            P_IT = 1;
            D_IT = 0;
            C_IT = 4;
            LST = 1.0f;
            AST = 1.0f;
            VST = 1.0f;

            // The length comes from PmxBodyPassGroup.GroupCount, and every element starts false,
            // as in any new bool array.
            PXPassGroup = new bool[PmxBodyPassGroup.GroupCount];
            PXAnchors = new List<IPXSoftBodyAnchor>();
            PXPins = new List<IPXVertex>();
        }

        public string Name { get; set; }
        public string NameE { get; set; }
        public SoftBodyShape Shape { get; set; }
        public IPXMaterial Material { get; set; }
        public int Group { get; set; }
        /// <summary>
        /// The private setter means only Clear and the copy constructor can swap the array; outside
        /// code can change its elements but not its length.
        /// </summary>
        public bool[] PXPassGroup { get; private set; }
        /// <summary>
        /// The interface exposes the very same array, not a separate one, so writes through
        /// IPXSoftBody change PXPassGroup.
        /// </summary>
        bool[] IPXSoftBody.PassGroup { get { return PXPassGroup; } }
        public bool GenerateBendingLinks { get; set; }
        public bool GenerateClusters { get; set; }
        public bool RandomizeConstraints { get; set; }
        public int BendingLinkDistance { get; set; }
        public int ClusterCount { get; set; }
        public float TotalMass { get; set; }
        public float Margin { get; set; }
        public int AeroModel { get; set; }
        public float VCF { get; set; }
        public float DP { get; set; }
        public float DG { get; set; }
        public float LF { get; set; }
        public float PR { get; set; }
        public float VC { get; set; }
        public float DF { get; set; }
        public float MT { get; set; }
        public float CHR { get; set; }
        public float KHR { get; set; }
        public float SHR { get; set; }
        public float AHR { get; set; }
        public float SRHR_CL { get; set; }
        public float SKHR_CL { get; set; }
        public float SSHR_CL { get; set; }
        public float SR_SPLT_CL { get; set; }
        public float SK_SPLT_CL { get; set; }
        public float SS_SPLT_CL { get; set; }
        public int V_IT { get; set; }
        public int P_IT { get; set; }
        public int D_IT { get; set; }
        public int C_IT { get; set; }
        public float LST { get; set; }
        public float AST { get; set; }
        public float VST { get; set; }
        /// <summary>
        /// A List is stored but exposed to the interface as IList over the same instance, so
        /// anchors added through either view are shared.
        /// </summary>
        public List<IPXSoftBodyAnchor> PXAnchors { get; private set; }
        IList<IPXSoftBodyAnchor> IPXSoftBody.Anchors { get { return PXAnchors; } }
        public List<IPXVertex> PXPins { get; private set; }
        IList<IPXVertex> IPXSoftBody.Pins { get { return PXPins; } }

        // IClone

        object ICloneable.Clone()
        {
            return new PXCSoftBody(this);
        }

        /// <summary>
        /// The public Clone returns the concrete type so callers need no cast; both forms build
        /// through the copy constructor.
        /// </summary>
        public PXCSoftBody Clone()
        {
            return new PXCSoftBody(this);
        }
    }
}
