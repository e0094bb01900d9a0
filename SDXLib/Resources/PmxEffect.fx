// Model effect of the view (PmxEffectManager / PmxModelEf): optional skinning from the bone-matrix texture
// (4 texels per matrix) with vertex/UV morph offsets and SDEF results from per-vertex data textures,
// lambert + toon + sphere lighting, self shadow from a light-space depth map, edges, floor shadow, and
// the weight / UV display techniques.

float4x4 WorldViewProj;
float4x4 World;
float4x4 View;
float4x4 WorldView_NonScale;
float4x4 WVP_Light;

float4 Material_Diffuse = float4(1, 1, 1, 1);
float4 Material_Ambient = float4(0, 0, 0, 1);
float4 Material_Specular = float4(0, 0, 0, 1);
float Material_Shininess = 5;
float4 LightDirect = float4(-0.5, -1, 0.5, 1);
float4 LightColor = float4(0.6, 0.6, 0.6, 1);
bool FlatLighting = false;
float4 CameraPosition;
float4 AmbientColor = float4(1, 1, 1, 1);

bool EnableTexture = false;
bool ToonMode = false;
int SphereMode = 0;            // 0 none, 1 multiply, 2 add, 3 sub texture
bool EnableSelfShadow = false;
float EdgeValue = 1;
float4 EdgeColor = float4(0, 0, 0, 1);

float4 OffsetMul_EdgeSize = float4(1, 1, 1, 1);
float4 OffsetAdd_EdgeSize = float4(0, 0, 0, 0);
float4 OffsetMul_Tex = float4(1, 1, 1, 1);
float4 OffsetAdd_Tex = float4(0, 0, 0, 0);
float4 OffsetMul_Sph = float4(1, 1, 1, 1);
float4 OffsetAdd_Sph = float4(0, 0, 0, 0);
float4 OffsetMul_Toon = float4(1, 1, 1, 1);
float4 OffsetAdd_Toon = float4(0, 0, 0, 0);

bool EnableTransform = false;
bool EnableSoftBody = false;
float MatrixTexSize = 4;
float4 VertexMorphTexSize = float4(1, 1, 1, 2);   // texture width, height, data row width, units
float4 UVMorphTexSize = float4(1, 1, 1, 1);
float4 SDEFTexSize = float4(1, 1, 1, 2);

float SwOffset = 0;
float g_offsetSizeCf = 30;
bool g_enableBlur = true;
float g_shadowMargin = 0.003;
float g_selfStrength = 0.3;
float g_floorStrength = 0.3;
bool DrawZ_View = false;

float4 WeightBaseColor = float4(0.2, 0.2, 0.2, 1);
float WeightBone1 = -1;
float WeightBone2 = -1;
float WeightBone3 = -1;
float4 WeightColor1 = float4(1, 0, 0, 1);
float4 WeightColor2 = float4(0, 1, 0, 1);
float4 WeightColor3 = float4(0, 0, 1, 1);
int UVAObject = 1;
bool UVAWFix1 = false;

#define LINEAR_SAMPLER(name, tex, addr) sampler name = sampler_state { texture = <tex>; MinFilter = LINEAR; MagFilter = LINEAR; MipFilter = LINEAR; AddressU = addr; AddressV = addr; }
#define POINT_SAMPLER(name, tex) sampler name = sampler_state { texture = <tex>; MinFilter = POINT; MagFilter = POINT; MipFilter = NONE; AddressU = CLAMP; AddressV = CLAMP; }
texture Tex1;           LINEAR_SAMPLER(TexSamp, Tex1, WRAP);
texture Sphere;         LINEAR_SAMPLER(SphereSamp, Sphere, CLAMP);
texture ToonTex;        LINEAR_SAMPLER(ToonSamp, ToonTex, CLAMP);
texture ZTex;           POINT_SAMPLER(ZSamp, ZTex);
texture ShadowTex;      POINT_SAMPLER(ShadowSamp, ShadowTex);
texture MatrixTex;      POINT_SAMPLER(MatrixSamp, MatrixTex);
texture VertexMorphTex; POINT_SAMPLER(VMorphSamp, VertexMorphTex);
texture UVMorphTex;     POINT_SAMPLER(UVMorphSamp, UVMorphTex);
texture SDEFTex;        POINT_SAMPLER(SDEFSamp, SDEFTex);

struct VS_IN
{
    float3 Pos : POSITION;
    float3 Normal : NORMAL;
    float2 Tex : TEXCOORD0;
    float4 Bone : TEXCOORD1;
    float4 Weight : TEXCOORD2;
    float4 Extra : TEXCOORD3;     // x: vertex index, y: edge scale, z: deform type
    float4 UVA1 : TEXCOORD4;
};
struct VS_OUT
{
    float4 Pos : POSITION;
    float2 Tex : TEXCOORD0;
    float3 Normal : TEXCOORD1;
    float3 Eye : TEXCOORD2;
    float4 LightPos : TEXCOORD3;
    float4 Color : COLOR0;
};

float4 Fetch(sampler s, float2 uv) { return tex2Dlod(s, float4(uv, 0, 0)); }

// Unit u of vertex i in a data texture of the given size (SDXLib.DataBufferTexture layout).
float4 FetchVertex(sampler s, float4 size, float i, float u)
{
    float x = fmod(i, size.z);
    float y = floor(i / size.z);
    return Fetch(s, float2((x + u * size.z + 0.5) / size.x, (y + 0.5) / size.y));
}

float4x4 BoneMatrix(float b)
{
    float t = b * 4;
    float4x4 m;
    for (int r = 0; r < 4; r++)
    {
        float k = t + r;
        float2 uv = float2((fmod(k, MatrixTexSize) + 0.5) / MatrixTexSize, (floor(k / MatrixTexSize) + 0.5) / MatrixTexSize);
        m[r] = Fetch(MatrixSamp, uv);
    }
    return m;
}

void Transform(VS_IN i, out float4 pos, out float3 normal, out float2 uv)
{
    pos = float4(i.Pos, 1);
    normal = i.Normal;
    uv = i.Tex;
    if (!EnableTransform) return;

    float4 morph = FetchVertex(VMorphSamp, VertexMorphTexSize, i.Extra.x, 0);
    float4 soft = FetchVertex(VMorphSamp, VertexMorphTexSize, i.Extra.x, 1);
    uv += FetchVertex(UVMorphSamp, UVMorphTexSize, i.Extra.x, 0).xy;
    if (EnableSoftBody && morph.w > 0.5)
    {
        // Soft body: the position is already in world space.
        pos = float4(morph.xyz, 1);
        normal = normalize(normal + soft.xyz);
        return;
    }
    pos.xyz += morph.xyz;

    float4 sdefPos = FetchVertex(SDEFSamp, SDEFTexSize, i.Extra.x, 0);
    if (sdefPos.w > 0.5)
    {
        pos = float4(sdefPos.xyz, 1);
        normal = FetchVertex(SDEFSamp, SDEFTexSize, i.Extra.x, 1).xyz;
        return;
    }

    float4 p = 0;
    float3 n = 0;
    for (int k = 0; k < 4; k++)
    {
        float w = i.Weight[k];
        if (w > 0)
        {
            float4x4 m = BoneMatrix(i.Bone[k]);
            p += mul(pos, m) * w;
            n += mul(normal, (float3x3)m) * w;
        }
    }
    pos = float4(p.xyz, 1);
    normal = normalize(n);
}

VS_OUT ModelVS(VS_IN i)
{
    VS_OUT o;
    float4 pos; float3 normal; float2 uv;
    Transform(i, pos, normal, uv);
    o.Pos = mul(pos, WorldViewProj);
    o.Normal = normalize(mul(normal, (float3x3)World));
    o.Eye = CameraPosition.xyz - mul(pos, World).xyz;
    o.Tex = uv;
    o.LightPos = mul(pos, WVP_Light);
    o.Color = saturate(Material_Diffuse * LightColor + Material_Ambient * AmbientColor);
    o.Color.a = Material_Diffuse.a;
    return o;
}

float SelfShadow(float4 lp)
{
    if (!EnableSelfShadow) return 1;
    lp /= lp.w;
    float2 t = float2(lp.x * 0.5 + 0.5, 0.5 - lp.y * 0.5);
    if (any(t < 0) || any(t > 1)) return 1;
    float z = Fetch(ZSamp, t).x;
    return (lp.z - g_shadowMargin > z) ? 1 - g_selfStrength : 1;
}

float4 ModelPS(VS_OUT i) : COLOR0
{
    float3 n = normalize(i.Normal);
    float3 l = normalize(-LightDirect.xyz);
    float d = dot(n, l);
    float4 color = i.Color;
    if (EnableTexture)
        color *= tex2D(TexSamp, i.Tex) * OffsetMul_Tex + OffsetAdd_Tex;
    if (SphereMode > 0)
    {
        float2 sp = mul(n, (float3x3)View).xy * float2(0.5, -0.5) + 0.5;
        float4 s = tex2D(SphereSamp, sp) * OffsetMul_Sph + OffsetAdd_Sph;
        color.rgb = (SphereMode == 2) ? color.rgb + s.rgb : color.rgb * s.rgb;
    }
    float shade = min(SelfShadow(i.LightPos), saturate(d * 0.5 + 0.5));
    if (ToonMode)
        color.rgb *= (tex2D(ToonSamp, float2(0, 0.5 - d * 0.5)) * OffsetMul_Toon + OffsetAdd_Toon).rgb;
    else
        color.rgb *= FlatLighting ? 1 : lerp(0.7, 1, shade);
    float3 h = normalize(normalize(i.Eye) + l);
    color.rgb += Material_Specular.rgb * LightColor.rgb * pow(max(0, dot(h, n)), Material_Shininess);
    return color;
}

VS_OUT EdgeVS(VS_IN i)
{
    VS_OUT o;
    float4 pos; float3 normal; float2 uv;
    Transform(i, pos, normal, uv);
    float dist = length(CameraPosition.xyz - mul(pos, World).xyz);
    float size = (EdgeValue * OffsetMul_EdgeSize.x + OffsetAdd_EdgeSize.x) * i.Extra.y;
    pos.xyz += normal * size * dist * 0.0015;
    o.Pos = mul(pos, WorldViewProj);
    o.Tex = uv; o.Normal = normal; o.Eye = 0; o.LightPos = 0;
    o.Color = EdgeColor;
    return o;
}
float4 ColorPS(VS_OUT i) : COLOR0 { return i.Color; }

VS_OUT VColVS(VS_IN i)
{
    VS_OUT o = ModelVS(i);
    o.Color = i.UVA1;
    return o;
}

// Depth from the light (shadow map) or from the camera (DrawZ_View).
struct Z_OUT { float4 Pos : POSITION; float4 Z : TEXCOORD0; };
Z_OUT ZVS(VS_IN i)
{
    Z_OUT o;
    float4 pos; float3 normal; float2 uv;
    Transform(i, pos, normal, uv);
    o.Pos = DrawZ_View ? mul(pos, WorldViewProj) : mul(pos, WVP_Light);
    o.Z = o.Pos;
    return o;
}
float4 ZPS(Z_OUT i) : COLOR0 { return float4(i.Z.z / i.Z.w, 0, 0, 1); }

VS_OUT FloorShadowVS(VS_IN i)
{
    VS_OUT o;
    float4 pos; float3 normal; float2 uv;
    Transform(i, pos, normal, uv);
    // Projects the vertex onto the floor (y = 0 of the model) along the light; the model's world
    // matrix is taken to keep the floor level.
    float3 l = normalize(mul(LightDirect.xyz, transpose((float3x3)World)));
    float t = (l.y < -0.001) ? pos.y / -l.y : 0;
    pos.xyz += l * t;
    pos.y = 0.01;
    o.Pos = mul(pos, WorldViewProj);
    o.Tex = uv; o.Normal = normal; o.Eye = 0; o.LightPos = 0;
    o.Color = float4(0, 0, 0, g_floorStrength);
    return o;
}

VS_OUT WeightVS(VS_IN i)
{
    VS_OUT o = ModelVS(i);
    float4 c = WeightBaseColor;
    for (int k = 0; k < 4; k++)
    {
        float w = i.Weight[k];
        if (i.Bone[k] == WeightBone1) c = lerp(c, WeightColor1, w);
        if (i.Bone[k] == WeightBone2) c = lerp(c, WeightColor2, w);
        if (i.Bone[k] == WeightBone3) c = lerp(c, WeightColor3, w);
    }
    o.Color = c;
    return o;
}

VS_OUT WeightTypeVS(VS_IN i)
{
    VS_OUT o = ModelVS(i);
    // BDEF1, BDEF2, BDEF4, SDEF, QDEF
    float4 colors[5] = { float4(0.5, 0.5, 0.5, 1), float4(0, 0.6, 1, 1), float4(1, 0.6, 0, 1), float4(1, 0, 0.6, 1), float4(0.6, 1, 0, 1) };
    o.Color = colors[clamp((int)i.Extra.z, 0, 4)];
    return o;
}

VS_OUT UVVS(VS_IN i)
{
    VS_OUT o = ModelVS(i);
    o.Color = float4(frac(o.Tex), 0, 1);
    return o;
}

VS_OUT UVAVS(VS_IN i)
{
    VS_OUT o = ModelVS(i);
    o.Color = UVAWFix1 ? float4(i.UVA1.xyz, 1) : i.UVA1;
    return o;
}

float4 LitColorPS(VS_OUT i) : COLOR0
{
    float d = dot(normalize(i.Normal), normalize(-LightDirect.xyz));
    return float4(i.Color.rgb * lerp(0.6, 1, saturate(d)), i.Color.a);
}

technique tec_model       { pass P0 { VertexShader = compile vs_3_0 ModelVS(); PixelShader = compile ps_3_0 ModelPS(); } }
technique tec_edge        { pass P0 { VertexShader = compile vs_3_0 EdgeVS(); PixelShader = compile ps_3_0 ColorPS(); } }
technique tec_vcol        { pass P0 { VertexShader = compile vs_3_0 VColVS(); PixelShader = compile ps_3_0 ColorPS(); } }
technique tec_z           { pass P0 { AlphaBlendEnable = false; VertexShader = compile vs_3_0 ZVS(); PixelShader = compile ps_3_0 ZPS(); } }
technique tec_z_vcol      { pass P0 { AlphaBlendEnable = false; VertexShader = compile vs_3_0 ZVS(); PixelShader = compile ps_3_0 ZPS(); } }
technique tec_selfShadow  { pass P0 { VertexShader = compile vs_3_0 ModelVS(); PixelShader = compile ps_3_0 ModelPS(); } }
technique tec_floorShadow { pass P0 { ZWriteEnable = false; CullMode = NONE; VertexShader = compile vs_3_0 FloorShadowVS(); PixelShader = compile ps_3_0 ColorPS(); } }
technique tec_weight      { pass P0 { VertexShader = compile vs_3_0 WeightVS(); PixelShader = compile ps_3_0 LitColorPS(); } }
technique tec_weight_type { pass P0 { VertexShader = compile vs_3_0 WeightTypeVS(); PixelShader = compile ps_3_0 LitColorPS(); } }
technique tec_uv          { pass P0 { VertexShader = compile vs_3_0 UVVS(); PixelShader = compile ps_3_0 LitColorPS(); } }
technique tec_uva         { pass P0 { VertexShader = compile vs_3_0 UVAVS(); PixelShader = compile ps_3_0 LitColorPS(); } }
