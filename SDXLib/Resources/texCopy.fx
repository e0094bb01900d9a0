// Copies a texture over the whole viewport (TextureCopy). Used for the shadow map and the screen texture.
float2 ViewportSize = float2(1, 1);
texture SrcTex;
sampler SrcSamp = sampler_state
{
    texture = <SrcTex>;
    MinFilter = POINT; MagFilter = POINT; MipFilter = NONE;
    AddressU = CLAMP; AddressV = CLAMP;
};

struct VS_OUT { float4 Pos : POSITION; float2 Tex : TEXCOORD0; };

VS_OUT CopyVS(float4 pos : POSITION, float2 tex : TEXCOORD0)
{
    VS_OUT o;
    o.Pos = pos;
    // Half-pixel shift so texels land on pixel centres.
    o.Tex = tex + 0.5f / ViewportSize;
    return o;
}

float4 CopyPS(VS_OUT i) : COLOR0
{
    return tex2D(SrcSamp, i.Tex);
}

technique TexCopy
{
    pass P0
    {
        ZEnable = false;
        AlphaBlendEnable = false;
        VertexShader = compile vs_2_0 CopyVS();
        PixelShader = compile ps_2_0 CopyPS();
    }
}
