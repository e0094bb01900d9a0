// Stands in for SlimDX.Direct3D9's enumerations (SlimDX, the managed DirectX wrapper, can't be had here).
// Values as in Direct3D 9.
using System;

namespace SlimDX.Direct3D9
{
    public enum DeviceType
    {
        Hardware = 1,
        Reference = 2,
        Software = 3,
    }

    [Flags]
    public enum CreateFlags
    {
        FpuPreserve = 0x2,
        Multithreaded = 0x4,
        SoftwareVertexProcessing = 0x20,
        HardwareVertexProcessing = 0x40,
        MixedVertexProcessing = 0x80,
    }

    /// <summary>
    /// Only some of Direct3D 9's formats, numbered as there; any other value cast in has no named
    /// member.
    /// </summary>
    public enum Format
    {
        Unknown = 0,
        A8R8G8B8 = 21,
        X8R8G8B8 = 22,
        D24S8 = 75,
        R32F = 114,
        A32B32G32R32F = 116,
    }

    public enum Pool
    {
        Default = 0,
        Managed = 1,
        SystemMemory = 2,
    }

    [Flags]
    public enum Usage
    {
        None = 0,
        RenderTarget = 0x1,
    }

    [Flags]
    public enum LockFlags
    {
        None = 0,
        ReadOnly = 0x10,
    }

    public enum PrimitiveType
    {
        PointList = 1,
        LineList = 2,
        TriangleList = 4,
    }

    /// <summary>
    /// Only some of Direct3D 9's render states, numbered as there, so values cast from int still
    /// mean the same state.
    /// </summary>
    public enum RenderState
    {
        ZEnable = 7,
        FillMode = 8,
        ShadeMode = 9,
        ZWriteEnable = 14,
        AlphaTestEnable = 15,
        SourceBlend = 19,
        DestinationBlend = 20,
        CullMode = 22,
        AlphaRef = 24,
        AlphaFunc = 25,
        AlphaBlendEnable = 27,
        SpecularEnable = 29,
        Lighting = 137,
        Ambient = 139,
        ColorVertex = 141,
        NormalizeNormals = 143,
        PointSize = 154,
        MultisampleAntialias = 161,
    }

    public enum TransformState
    {
        View = 2,
        Projection = 3,
        World = 256,
    }

    public enum SamplerState
    {
        MagFilter = 5,
        MinFilter = 6,
        MipFilter = 7,
        MaxAnisotropy = 10,
    }

    [Flags]
    public enum ClearFlags
    {
        Target = 0x1,
        ZBuffer = 0x2,
    }

    public enum Cull
    {
        None = 1,
        Clockwise = 2,
        Counterclockwise = 3,
    }

    public enum FillMode
    {
        Wireframe = 2,
        Solid = 3,
    }

    public enum ShadeMode
    {
        Flat = 1,
        Gouraud = 2,
    }

    public enum Blend
    {
        Zero = 1,
        One = 2,
        SourceAlpha = 5,
        InverseSourceAlpha = 6,
    }

    public enum Compare
    {
        Greater = 5,
        Always = 8,
    }

    public enum TextureFilter
    {
        Linear = 2,
    }

    public enum MultisampleType
    {
        None = 0,
        TwoSamples = 2,
        FourSamples = 4,
        EightSamples = 8,
    }

    public enum SwapEffect
    {
        Discard = 1,
    }

    [Flags]
    public enum PresentInterval
    {
        Immediate = unchecked((int)0x80000000),
    }

    // Flexible vertex format bits (D3DFVF_*).
    [Flags]
    public enum VertexFormat
    {
        None = 0,
        Position = 0x2,
        Normal = 0x10,
        Diffuse = 0x40,
        Texture1 = 0x100,
    }

    public enum DeclarationType
    {
        Float2 = 1,
        Float3 = 2,
        Float4 = 3,
        Unused = 17,
    }

    public enum DeclarationMethod
    {
        Default = 0,
    }

    public enum DeclarationUsage
    {
        Position = 0,
        Normal = 3,
        TextureCoordinate = 5,
    }

    [Flags]
    public enum ShaderFlags
    {
        None = 0,
        SkipValidation = 0x2,
    }

    // Effect.Begin's flags: the callers pass 0.
    [Flags]
    public enum FX
    {
    }

    [Flags]
    public enum Filter
    {
        Default = -1,
        None = 0x1,
    }

    public enum ImageFileFormat
    {
        Bmp = 0,
        Png = 3,
    }

    [Flags]
    public enum SpriteFlags
    {
        None = 0,
    }

    // Font.DrawString's layout flags: only passed through.
    [Flags]
    public enum DrawTextFormat
    {
    }

    [Flags]
    public enum MeshFlags
    {
        Use32Bit = 0x1,
        SystemMemory = 0x110,
        Managed = 0x220,
    }

    [Flags]
    public enum MeshOptimizeFlags
    {
        AttributeSort = 0x02000000,
    }

    public enum XFileFormat
    {
        Text = 1,
    }

}
