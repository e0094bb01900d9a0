// Vertex display effect of the view (DrawVertexEffect): transformed vertex data is read from data textures
// (SDXLib.DataTexture layout: one texel per datum, unit k of a datum shifted by k * unit offset in U),
// projected, culled against the model's depth, and drawn as points, normals, index and face colours.

float4x4 WVP;
float4x4 World;
float4x4 View;
float4x4 Projection;
float2 Viewport = float2(1, 1);

float2 PNTexOffset = float2(0.5, 0);
float2 ProjTexOffset = float2(0.5, 0);
float2 ZPlotOffset = float2(0, 0);
float2 VxPixelOffset = float2(0, 0);

bool VertexCulling = false;
bool EnableSelect = true;
float4 VertexColor = float4(0, 0, 1, 1);
float4 SVertexColor = float4(1, 0, 0, 1);
bool VertexVisible = true;
bool SVertexVisible = true;

float NormalLength = 1;
float4 NormalColor = float4(0, 0.5, 1, 1);
float4 SNormalColor = float4(1, 0.5, 0, 1);
bool NormalVisible = false;
bool SNormalVisible = false;

bool EnableWeight = false;
int WeightBone = -1;
float4 WeightColorHigh = float4(1, 0, 0, 1);
float4 WeightColorLow = float4(0, 0, 1, 1);
float4 WeightColorNone = float4(0.3, 0.3, 0.3, 1);
bool WeightColorOver = false;

#define POINT_SAMPLER(name, tex) sampler name = sampler_state { texture = <tex>; MinFilter = POINT; MagFilter = POINT; MipFilter = NONE; AddressU = CLAMP; AddressV = CLAMP; }
texture PNTex;     POINT_SAMPLER(PNSamp, PNTex);
texture ZPlot;     POINT_SAMPLER(ZPlotSamp, ZPlot);
texture VxTex;     POINT_SAMPLER(VxSamp, VxTex);
texture FlagTex;   POINT_SAMPLER(FlagSamp, FlagTex);
texture CullTex;   POINT_SAMPLER(CullSamp, CullTex);
texture ProjTex;   POINT_SAMPLER(ProjSamp, ProjTex);
texture WeightTex; POINT_SAMPLER(WeightSamp, WeightTex);

// Input of every data pass: Pos is where this vertex's datum is written in the target data texture
// (one unit wide), UV.xy is its datum in PNTex / ProjTex, UV.zw in FlagTex, Vx its index colour.
struct VS_IN { float3 Pos : POSITION; float4 UV : TEXCOORD0; float4 Vx : TEXCOORD1; };
struct VS_DATA { float4 Pos : POSITION; float4 Data : TEXCOORD0; float PSize : PSIZE; };
struct VS_COLOR { float4 Pos : POSITION; float4 Color : COLOR0; float PSize : PSIZE; };

float4 Sample(sampler s, float2 uv) { return tex2Dlod(s, float4(uv, 0, 0)); }
float3 VertexPos(float4 uv) { return Sample(PNSamp, uv.xy).xyz; }
float3 VertexNormal(float4 uv) { return Sample(PNSamp, uv.xy + PNTexOffset).xyz; }
float4 Flags(float4 uv) { return Sample(FlagSamp, uv.zw); }

// Places the datum in unit u of a target that has n units side by side.
float4 UnitPos(float3 p, float u, float n)
{
    return float4((p.x + 1) / n + 2 * u / n - 1, p.y, 0, 1);
}

bool IsVisible(float4 uv)
{
    if (Flags(uv).x > 0.5) return false;          // masked
    if (VertexCulling && Sample(CullSamp, uv.xy).x < 0.5) return false;
    return true;
}

//---- data passes
VS_DATA ViewVS(VS_IN i)
{
    VS_DATA o;
    o.Pos = UnitPos(i.Pos, 0, 1); o.PSize = 1;
    o.Data = mul(mul(float4(VertexPos(i.UV), 1), World), View);
    return o;
}

VS_DATA ZCullZPlotVS(VS_IN i)
{
    VS_DATA o;
    o.Pos = UnitPos(i.Pos, 0, 1); o.PSize = 1;
    float4 c = mul(float4(VertexPos(i.UV), 1), WVP);
    c /= c.w;
    float2 t = float2(c.x * 0.5 + 0.5, 0.5 - c.y * 0.5) + ZPlotOffset;
    float z = Sample(ZPlotSamp, t).x;
    o.Data = float4(c.z <= z + 0.0005 ? 1 : 0, c.z, z, 1);
    return o;
}

VS_DATA ZCullVxVS(VS_IN i)
{
    VS_DATA o;
    o.Pos = UnitPos(i.Pos, 0, 1); o.PSize = 1;
    float4 c = mul(float4(VertexPos(i.UV), 1), WVP);
    c /= c.w;
    float2 t = float2(c.x * 0.5 + 0.5, 0.5 - c.y * 0.5) + VxPixelOffset;
    float4 v = Sample(VxSamp, t);
    o.Data = float4(all(abs(v - i.Vx) < 0.5 / 255) ? 1 : 0, 0, 0, 1);
    return o;
}

// ProjTex unit 0: clip position of the vertex, unit 1: clip position of its normal's tip.
float4 ProjData(VS_IN i, float unit)
{
    float3 p = VertexPos(i.UV);
    if (unit > 0.5) p += normalize(VertexNormal(i.UV)) * NormalLength;
    float4 c = mul(float4(p, 1), WVP);
    c.w = IsVisible(i.UV) ? c.w : 0;
    return c;
}
VS_DATA Proj1VS(VS_IN i) { VS_DATA o; o.Pos = UnitPos(i.Pos, 0, 2); o.PSize = 1; o.Data = ProjData(i, 0); return o; }
VS_DATA Proj2VS(VS_IN i) { VS_DATA o; o.Pos = UnitPos(i.Pos, 1, 2); o.PSize = 1; o.Data = ProjData(i, 1); return o; }

// Screen position in pixels; W is 0 for vertices that are masked, culled or behind the camera.
VS_DATA ScreenVS(VS_IN i)
{
    VS_DATA o;
    o.Pos = UnitPos(i.Pos, 0, 1); o.PSize = 1;
    float4 c = Sample(ProjSamp, i.UV.xy);
    if (c.w <= 0) { o.Data = float4(0, 0, 0, 0); return o; }
    c /= c.w;
    o.Data = float4((c.x * 0.5 + 0.5) * Viewport.x, (0.5 - c.y * 0.5) * Viewport.y, c.z, 1);
    return o;
}

float4 DataPS(VS_DATA i) : COLOR0 { return i.Data; }

//---- display passes
float4 WeightColor(float4 uv)
{
    float4 bone = Sample(WeightSamp, uv.xy);
    float4 wt = Sample(WeightSamp, uv.xy + PNTexOffset);
    float w = 0;
    w += (bone.x == WeightBone) ? wt.x : 0;
    w += (bone.y == WeightBone) ? wt.y : 0;
    w += (bone.z == WeightBone) ? wt.z : 0;
    w += (bone.w == WeightBone) ? wt.w : 0;
    return (w <= 0) ? WeightColorNone : lerp(WeightColorLow, WeightColorHigh, w);
}

VS_COLOR DrawVertexVS(VS_IN i)
{
    VS_COLOR o;
    o.Pos = Sample(ProjSamp, i.UV.xy);
    o.PSize = 1;
    bool selected = EnableSelect && Flags(i.UV).y > 0.5;
    bool show = selected ? SVertexVisible : VertexVisible;
    if (o.Pos.w <= 0 || !show) { o.Pos = float4(0, 0, -1, 1); o.Color = 0; return o; }
    o.Color = selected ? SVertexColor : VertexColor;
    if (EnableWeight && (!selected || WeightColorOver)) o.Color = WeightColor(i.UV);
    return o;
}

VS_COLOR DrawVertexIndexVS(VS_IN i)
{
    VS_COLOR o;
    o.Pos = Sample(ProjSamp, i.UV.xy);
    o.PSize = 1;
    if (o.Pos.w <= 0) o.Pos = float4(0, 0, -1, 1);
    o.Color = i.Vx;
    return o;
}

VS_COLOR DrawNormalVS(VS_IN i)
{
    VS_COLOR o;
    float4 p0 = Sample(ProjSamp, i.UV.xy);
    float4 p1 = Sample(ProjSamp, i.UV.xy + ProjTexOffset);
    o.Pos = (i.Vx.x > 0.5) ? p1 : p0;
    o.PSize = 1;
    bool selected = EnableSelect && Flags(i.UV).y > 0.5;
    bool show = selected ? SNormalVisible : NormalVisible;
    if (p0.w <= 0 || !show) { o.Pos = float4(0, 0, -1, 1); o.Color = 0; return o; }
    o.Color = selected ? SNormalColor : NormalColor;
    return o;
}

float4 ColorPS(VS_COLOR i) : COLOR0 { return i.Color; }

//---- face passes: vertex id (nearest corner) and face id images
struct VX_IN { float3 Pos : POSITION; float4 UV : TEXCOORD0; float4 Weight : TEXCOORD1; float4 I1 : TEXCOORD2; float4 I2 : TEXCOORD3; float4 I3 : TEXCOORD4; };
struct VX_OUT { float4 Pos : POSITION; float4 Weight : TEXCOORD0; float4 I1 : TEXCOORD1; float4 I2 : TEXCOORD2; float4 I3 : TEXCOORD3; };

VX_OUT VxColVS(VX_IN i)
{
    VX_OUT o;
    o.Pos = mul(float4(Sample(PNSamp, i.UV.xy).xyz, 1), WVP);
    o.Weight = i.Weight; o.I1 = i.I1; o.I2 = i.I2; o.I3 = i.I3;
    return o;
}
float4 VxColPS(VX_OUT i) : COLOR0
{
    float3 w = i.Weight.xyz;
    if (w.x >= w.y && w.x >= w.z) return i.I1;
    if (w.y >= w.z) return i.I2;
    return i.I3;
}

VS_COLOR FaceVS(VS_IN i)
{
    VS_COLOR o;
    o.Pos = mul(float4(VertexPos(i.UV), 1), WVP);
    o.PSize = 1;
    o.Color = i.Vx;
    return o;
}

#define DATA_PASS(vs) ZEnable = false; AlphaBlendEnable = false; VertexShader = compile vs_3_0 vs(); PixelShader = compile ps_3_0 DataPS()
technique ef_view        { pass P0 { DATA_PASS(ViewVS); } }
technique ef_zcull_zplot { pass P0 { DATA_PASS(ZCullZPlotVS); } }
technique ef_zcull_vx    { pass P0 { DATA_PASS(ZCullVxVS); } }
technique efm_proj       { pass P0 { DATA_PASS(Proj1VS); } pass P1 { DATA_PASS(Proj2VS); } }
technique ef1_proj       { pass P0 { DATA_PASS(Proj1VS); } }
technique ef2_proj       { pass P0 { DATA_PASS(Proj2VS); } }
technique ef_screen      { pass P0 { DATA_PASS(ScreenVS); } }

technique ef_draw_vertex       { pass P0 { Lighting = false; VertexShader = compile vs_3_0 DrawVertexVS(); PixelShader = compile ps_3_0 ColorPS(); } }
technique ef_draw_vertex_index { pass P0 { Lighting = false; VertexShader = compile vs_3_0 DrawVertexIndexVS(); PixelShader = compile ps_3_0 ColorPS(); } }
technique ef_draw_normal       { pass P0 { Lighting = false; VertexShader = compile vs_3_0 DrawNormalVS(); PixelShader = compile ps_3_0 ColorPS(); } }
technique ef_vxcol             { pass P0 { Lighting = false; AlphaBlendEnable = false; VertexShader = compile vs_3_0 VxColVS(); PixelShader = compile ps_3_0 VxColPS(); } }
technique ef_face              { pass P0 { Lighting = false; AlphaBlendEnable = false; VertexShader = compile vs_3_0 FaceVS(); PixelShader = compile ps_3_0 ColorPS(); } }
