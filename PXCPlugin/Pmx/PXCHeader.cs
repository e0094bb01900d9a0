/*
 * Provides in-memory implementations of PEPlugin's PMX interfaces for a model's header, model
 * info, vertices, faces and materials. Each class implements its interface properties explicitly
 * as auto-properties, so code inside these classes reads and writes them through casts to the
 * interface. Every class follows the same pattern. The parameterless constructor calls Clear to
 * set defaults, a copy constructor assigns each property from another instance, and both Clone
 * methods build through that copy constructor. The objects link in a chain: a material owns a list
 * of faces, each face points at three vertices, and each vertex points at up to four bones.
 */
namespace PXCPlugin.Pmx
{
    using System;
    using System.Collections.Generic;
    using PEPlugin.Pmx;

    using SDX = PEPlugin.SDX;
    using PMX = PEPlugin.Pmx;
    using PMD = PEPlugin.Pmd;
    using VMD = PEPlugin.Vmd;
    using View = PEPlugin.View;

    /// <summary>
    /// Holds the format version, string encoding code and additional UV count; a new instance
    /// starts at version 2.1 with both counts zero, and unlike the other classes here it is not
    /// sealed.
    /// </summary>
    internal class PXCHeader : PEPlugin.Pmx.IPXHeader, System.ICloneable
    {
        // コンストラクタ
        public PXCHeader()
        {
            // Clear is the only source of the initial values, so any change to the defaults
            // belongs there rather than in the constructor.
            Clear();
        }
        // コピーコンストラクタ
        public PXCHeader(PXCHeader header)
        {
            ((IPXHeader)this).Version = ((IPXHeader)header).Version;
            ((IPXHeader)this).StringEncode = ((IPXHeader)header).StringEncode;
            ((IPXHeader)this).UVACount = ((IPXHeader)header).UVACount;
        }

        /// <summary>
        /// メンバの初期化
        /// </summary>
        public void Clear()
        {
            ((IPXHeader)this).Version = 2.1f;
            ((IPXHeader)this).StringEncode = 0;
            ((IPXHeader)this).UVACount = 0;
        }

        //-------------------------------------------
        // プロパティ
        //-------------------------------------------
        float PMX.IPXHeader.Version { get; set; }
        /// <summary>
        /// Like Version, these are implemented explicitly, so they can only be reached through an
        /// IPXHeader reference, which is why the constructors cast this.
        /// </summary>
        int PMX.IPXHeader.StringEncode { get; set; }
        /// <summary>
        /// UVACount starts at zero and is copied as it stands; nothing in this class ties it to how
        /// many of the vertex UVA1 to UVA4 slots actually carry data.
        /// </summary>
        int PMX.IPXHeader.UVACount { get; set; }
        /// <summary>
        /// The ICloneable form returns object for callers that only know that interface; both Clone
        /// methods create a new instance through the copy constructor.
        /// </summary>
        object System.ICloneable.Clone() { return new PXCHeader(this); }
        /// <summary>
        /// The typed Clone spares callers a cast, and since all three header values are value types
        /// the copy shares nothing with its source.
        /// </summary>
        public PXCHeader Clone() { return new PXCHeader(this); }
    }

    /// <summary>
    /// Holds the model name and comment plus a second E-suffixed pair of each; Clear starts all
    /// four as empty strings rather than null.
    /// </summary>
    internal sealed class PXCModelInfo : PEPlugin.Pmx.IPXModelInfo, System.ICloneable
    {
        // コンストラクタ
        public PXCModelInfo()
        {
            // After construction no string property is null, so code reading these can rely on an
            // empty string for an unset name or comment.
            Clear();
        }
        // コピーコンストラクタ
        public PXCModelInfo(PXCModelInfo info)
        {
            ((IPXModelInfo)this).ModelName = ((IPXModelInfo)info).ModelName;
            ((IPXModelInfo)this).Comment = ((IPXModelInfo)info).Comment;
            ((IPXModelInfo)this).ModelNameE = ((IPXModelInfo)info).ModelNameE;
            ((IPXModelInfo)this).CommentE = ((IPXModelInfo)info).CommentE;
        }

        /// <summary>
        /// メンバの初期化
        /// </summary>
        public void Clear()
        {
            ((IPXModelInfo)this).ModelName = "";
            ((IPXModelInfo)this).Comment = "";
            ((IPXModelInfo)this).ModelNameE = "";
            ((IPXModelInfo)this).CommentE = "";
        }

        //-------------------------------------------
        // プロパティ
        //-------------------------------------------
        string PMX.IPXModelInfo.ModelName { get; set; }
        string PMX.IPXModelInfo.ModelNameE { get; set; }
        string PMX.IPXModelInfo.Comment { get; set; }
        string PMX.IPXModelInfo.CommentE { get; set; }
        /// <summary>
        /// Strings are assigned directly in the copy constructor; because .NET strings are
        /// immutable, sharing them cannot let one copy change the other.
        /// </summary>
        object System.ICloneable.Clone() { return new PXCModelInfo(this); }
        public PXCModelInfo Clone() { return new PXCModelInfo(this); }
    }

    /// <summary>
    /// Holds position, normal, UV, four extra four-component UV vectors, up to four bone references
    /// with matching weights, the QDEF and SDEF flags with their three SDEF vectors, and an edge
    /// scale.
    /// </summary>
    internal sealed class PXCVertex : PEPlugin.Pmx.IPXVertex, System.ICloneable
    {
        // コンストラクタ
        public PXCVertex()
        {
            // After Clear a vertex has no bones, all four weights at zero, every vector set to a
            // new default vector, and EdgeScale at 1.0.
            Clear();
        }
        // コピーコンストラクタ
        public PXCVertex(PXCVertex v)
        {
            ((IPXVertex)this).Position = ((IPXVertex)v).Position.Clone();
            ((IPXVertex)this).Normal = ((IPXVertex)v).Normal.Clone();
            ((IPXVertex)this).UV = ((IPXVertex)v).UV.Clone();
            ((IPXVertex)this).UVA1 = ((IPXVertex)v).UVA1.Clone();
            ((IPXVertex)this).UVA2 = ((IPXVertex)v).UVA2.Clone();
            ((IPXVertex)this).UVA3 = ((IPXVertex)v).UVA3.Clone();
            ((IPXVertex)this).UVA4 = ((IPXVertex)v).UVA4.Clone();
            ((IPXVertex)this).Bone1 = ((IPXVertex)v).Bone1;
            ((IPXVertex)this).Bone2 = ((IPXVertex)v).Bone2;
            ((IPXVertex)this).Bone3 = ((IPXVertex)v).Bone3;
            ((IPXVertex)this).Bone4 = ((IPXVertex)v).Bone4;
            ((IPXVertex)this).Weight1 = ((IPXVertex)v).Weight1;
            ((IPXVertex)this).Weight2 = ((IPXVertex)v).Weight2;
            ((IPXVertex)this).Weight3 = ((IPXVertex)v).Weight3;
            ((IPXVertex)this).Weight4 = ((IPXVertex)v).Weight4;
            ((IPXVertex)this).QDEF = ((IPXVertex)v).QDEF;
            ((IPXVertex)this).SDEF = ((IPXVertex)v).SDEF;
            ((IPXVertex)this).SDEF_C = ((IPXVertex)v).SDEF_C.Clone();
            ((IPXVertex)this).SDEF_R0 = ((IPXVertex)v).SDEF_R0.Clone();
            ((IPXVertex)this).SDEF_R1 = ((IPXVertex)v).SDEF_R1.Clone();
            ((IPXVertex)this).EdgeScale = ((IPXVertex)v).EdgeScale;
        }

        /// <summary>
        /// メンバの初期化
        /// </summary>
        public void Clear()
        {
            ((IPXVertex)this).Position = new SDX.V3();
            ((IPXVertex)this).Normal = new SDX.V3();
            ((IPXVertex)this).UV = new SDX.V2();
            ((IPXVertex)this).UVA1 = new SDX.V4();
            ((IPXVertex)this).UVA2 = new SDX.V4();
            ((IPXVertex)this).UVA3 = new SDX.V4();
            ((IPXVertex)this).UVA4 = new SDX.V4();
            ((IPXVertex)this).Bone1 = null;
            ((IPXVertex)this).Bone2 = null;
            ((IPXVertex)this).Bone3 = null;
            ((IPXVertex)this).Bone4 = null;
            ((IPXVertex)this).Weight1 = 0.0f;
            ((IPXVertex)this).Weight2 = 0.0f;
            ((IPXVertex)this).Weight3 = 0.0f;
            ((IPXVertex)this).Weight4 = 0.0f;
            ((IPXVertex)this).QDEF = false;
            ((IPXVertex)this).SDEF = false;
            ((IPXVertex)this).SDEF_C = new SDX.V3();
            ((IPXVertex)this).SDEF_R0 = new SDX.V3();
            ((IPXVertex)this).SDEF_R1 = new SDX.V3();
            ((IPXVertex)this).EdgeScale = 1.0f;
        }

        //-------------------------------------------
        // プロパティ
        //-------------------------------------------
        SDX.V3 PMX.IPXVertex.Position { get; set; }
        SDX.V3 PMX.IPXVertex.Normal { get; set; }
        SDX.V2 PMX.IPXVertex.UV { get; set; }
        SDX.V4 PMX.IPXVertex.UVA1 { get; set; }
        SDX.V4 PMX.IPXVertex.UVA2 { get; set; }
        SDX.V4 PMX.IPXVertex.UVA3 { get; set; }
        SDX.V4 PMX.IPXVertex.UVA4 { get; set; }
        /// <summary>
        /// The copy constructor assigns the bone references directly, so a cloned vertex still
        /// points at the same bone objects as its source; only the vector members are given their
        /// own Clone.
        /// </summary>
        PMX.IPXBone PMX.IPXVertex.Bone1 { get; set; }
        PMX.IPXBone PMX.IPXVertex.Bone2 { get; set; }
        PMX.IPXBone PMX.IPXVertex.Bone3 { get; set; }
        PMX.IPXBone PMX.IPXVertex.Bone4 { get; set; }
        /// <summary>
        /// The weights are independent floats; nothing here makes them sum to one or checks them
        /// against which bone slots are null.
        /// </summary>
        float PMX.IPXVertex.Weight1 { get; set; }
        float PMX.IPXVertex.Weight2 { get; set; }
        float PMX.IPXVertex.Weight3 { get; set; }
        float PMX.IPXVertex.Weight4 { get; set; }
        /// <summary>
        /// QDEF and SDEF are separate flags that the class does not stop from both being true, and
        /// SDEF_C, SDEF_R0 and SDEF_R1 are kept and copied whether or not SDEF is set.
        /// </summary>
        bool PMX.IPXVertex.QDEF { get; set; }
        bool PMX.IPXVertex.SDEF { get; set; }
        SDX.V3 PMX.IPXVertex.SDEF_C { get; set; }
        SDX.V3 PMX.IPXVertex.SDEF_R0 { get; set; }
        SDX.V3 PMX.IPXVertex.SDEF_R1 { get; set; }
        /// <summary>
        /// EdgeScale defaults to 1.0 in Clear, unlike the weights, which start at zero.
        /// </summary>
        float PMX.IPXVertex.EdgeScale { get; set; }
        object System.ICloneable.Clone() { return new PXCVertex(this); }
        public PXCVertex Clone() { return new PXCVertex(this); }
    }

    /// <summary>
    /// Represents a triangle as three vertex references; the face holds no vertex data of its own.
    /// </summary>
    internal sealed class PXCFace : PEPlugin.Pmx.IPXFace, System.ICloneable
    {
        // コンストラクタ
        public PXCFace()
        {
            // Clear leaves all three vertex slots null, so a new face has no vertices until a
            // caller assigns them.
            Clear();
        }
        // コピーコンストラクタ
        public PXCFace(PXCFace f)
        {
            ((IPXFace)this).Vertex1 = ((IPXFace)f).Vertex1;
            ((IPXFace)this).Vertex2 = ((IPXFace)f).Vertex2;
            ((IPXFace)this).Vertex3 = ((IPXFace)f).Vertex3;
        }

        /// <summary>
        /// メンバの初期化
        /// </summary>
        public void Clear()
        {
            ((IPXFace)this).Vertex1 = null;
            ((IPXFace)this).Vertex2 = null;
            ((IPXFace)this).Vertex3 = null;
        }

        //-------------------------------------------
        // プロパティ
        //-------------------------------------------
        PMX.IPXVertex PMX.IPXFace.Vertex1 { get; set; }
        PMX.IPXVertex PMX.IPXFace.Vertex2 { get; set; }
        /// <summary>
        /// The copy constructor assigns these references directly, so a cloned face points at the
        /// very same vertex objects, and moving a vertex through either face affects both.
        /// </summary>
        PMX.IPXVertex PMX.IPXFace.Vertex3 { get; set; }
        object System.ICloneable.Clone() { return new PXCFace(this); }
        public PXCFace Clone() { return new PXCFace(this); }
    }

    /// <summary>
    /// Material properties plus the faces drawn with it. Scalars and strings are assigned straight
    /// across in the copy constructor, and vector members are cloned as in PXCVertex.
    /// </summary>
    internal sealed class PXCMaterial : PEPlugin.Pmx.IPXMaterial, System.ICloneable
    {
        // コンストラクタ
        public PXCMaterial()
        {
            // Clear also creates the empty face list, so Faces is never null on a newly built
            // material.
            Clear();
        }
        // コピーコンストラクタ
        public PXCMaterial(PXCMaterial m)
        {
            ((IPXMaterial)this).Name = ((IPXMaterial)m).Name;
            ((IPXMaterial)this).NameE = ((IPXMaterial)m).NameE;
            ((IPXMaterial)this).Diffuse = ((IPXMaterial)m).Diffuse.Clone();
            ((IPXMaterial)this).Specular = ((IPXMaterial)m).Specular.Clone();
            ((IPXMaterial)this).Ambient = ((IPXMaterial)m).Ambient.Clone();
            ((IPXMaterial)this).Power = ((IPXMaterial)m).Power;
            ((IPXMaterial)this).BothDraw = ((IPXMaterial)m).BothDraw;
            ((IPXMaterial)this).Shadow = ((IPXMaterial)m).Shadow;
            ((IPXMaterial)this).SelfShadowMap = ((IPXMaterial)m).SelfShadowMap;
            ((IPXMaterial)this).SelfShadow = ((IPXMaterial)m).SelfShadow;
            ((IPXMaterial)this).VertexColor = ((IPXMaterial)m).VertexColor;
            ((IPXMaterial)this).PrimitiveType = ((IPXMaterial)m).PrimitiveType;
            ((IPXMaterial)this).Edge = ((IPXMaterial)m).Edge;
            ((IPXMaterial)this).EdgeSize = ((IPXMaterial)m).EdgeSize;
            ((IPXMaterial)this).EdgeColor = ((IPXMaterial)m).EdgeColor.Clone();
            ((IPXMaterial)this).Tex = ((IPXMaterial)m).Tex;
            ((IPXMaterial)this).Sphere = ((IPXMaterial)m).Sphere;
            ((IPXMaterial)this).SphereMode = ((IPXMaterial)m).SphereMode;
            ((IPXMaterial)this).Toon = ((IPXMaterial)m).Toon;
            ((IPXMaterial)this).Memo = ((IPXMaterial)m).Memo;
            // The face list is the one member not handed over directly. It is built from the
            // source's PXFaces by PmxLib.CP.CloneList, and that call reads the public List
            // property because the interface exposes only IList.
            this.PXFaces = PmxLib.CP.CloneList<PMX.IPXFace>(m.PXFaces);
        }

        /// <summary>
        /// メンバの初期化
        /// </summary>
        public void Clear()
        {
            ((IPXMaterial)this).Name = "";
            ((IPXMaterial)this).NameE = "";
            ((IPXMaterial)this).Diffuse = new SDX.V4(0.0f, 0.0f, 0.0f, 1.0f);
            ((IPXMaterial)this).Specular = new SDX.V3();
            ((IPXMaterial)this).Ambient = new SDX.V3();
            ((IPXMaterial)this).Power = 0.0f;
            ((IPXMaterial)this).BothDraw = false;
            ((IPXMaterial)this).Shadow = false;
            ((IPXMaterial)this).SelfShadowMap = false;
            ((IPXMaterial)this).SelfShadow = false;
            ((IPXMaterial)this).VertexColor = false;
            ((IPXMaterial)this).PrimitiveType = PMX.PrimitiveType.Tri;
            ((IPXMaterial)this).Edge = false;
            ((IPXMaterial)this).EdgeSize = 1.0f;
            ((IPXMaterial)this).EdgeColor = new SDX.V4(0.0f, 0.0f, 0.0f, 1.0f);
            ((IPXMaterial)this).Tex = "";
            ((IPXMaterial)this).Sphere = "";
            ((IPXMaterial)this).SphereMode = PMX.SphereType.Mul;
            ((IPXMaterial)this).Toon = "";
            ((IPXMaterial)this).Memo = "";
            // Clear installs a new empty list rather than emptying the old one. A list obtained
            // earlier from Faces or PXFaces keeps its old faces and is no longer attached to this
            // material.
            this.PXFaces = new List<PMX.IPXFace>();
        }

        //-------------------------------------------
        // プロパティ
        //-------------------------------------------
        string PMX.IPXMaterial.Name { get; set; }
        string PMX.IPXMaterial.NameE { get; set; }
        /// <summary>
        /// Diffuse and EdgeColor are four-component and default to (0, 0, 0, 1), while Specular and
        /// Ambient are three-component default vectors.
        /// </summary>
        SDX.V4 PMX.IPXMaterial.Diffuse { get; set; }
        SDX.V3 PMX.IPXMaterial.Specular { get; set; }
        SDX.V3 PMX.IPXMaterial.Ambient { get; set; }
        float PMX.IPXMaterial.Power { get; set; }
        bool PMX.IPXMaterial.BothDraw { get; set; }
        bool PMX.IPXMaterial.Shadow { get; set; }
        bool PMX.IPXMaterial.SelfShadowMap { get; set; }
        bool PMX.IPXMaterial.SelfShadow { get; set; }
        bool PMX.IPXMaterial.VertexColor { get; set; }
        /// <summary>
        /// PrimitiveType defaults to Tri and SphereMode to Mul, and the copy constructor assigns
        /// both enum values as they stand.
        /// </summary>
        PMX.PrimitiveType PMX.IPXMaterial.PrimitiveType { get; set; }
        bool PMX.IPXMaterial.Edge { get; set; }
        float PMX.IPXMaterial.EdgeSize { get; set; }
        SDX.V4 PMX.IPXMaterial.EdgeColor { get; set; }
        /// <summary>
        /// The texture, sphere and toon references are plain strings that are empty by default and
        /// carried over unchanged by a copy.
        /// </summary>
        string PMX.IPXMaterial.Tex { get; set; }
        string PMX.IPXMaterial.Sphere { get; set; }
        PMX.SphereType PMX.IPXMaterial.SphereMode { get; set; }
        string PMX.IPXMaterial.Toon { get; set; }
        string PMX.IPXMaterial.Memo { get; set; }
        /// <summary>
        /// The private setter means only the constructors and Clear can replace the list, though
        /// callers may still add or remove faces in it.
        /// </summary>
        public List<PMX.IPXFace> PXFaces { get; private set; }
        /// <summary>
        /// Faces returns the same List object as PXFaces, not a copy, so edits made through the
        /// interface show up in PXFaces and in the material itself.
        /// </summary>
        IList<PMX.IPXFace> PMX.IPXMaterial.Faces { get { return this.PXFaces; } }
        object System.ICloneable.Clone() { return new PXCMaterial(this); }
        public PXCMaterial Clone() { return new PXCMaterial(this); }
    }
}
