/*
 * Draws a texture over the current viewport with an effect, using a four-vertex
 * position-and-texture quad drawn as two indexed triangles with the TexCopy technique. The
 * constructor can build the buffers and load the effect from embedded resource data, or either
 * step can be deferred and done later through InitializeBuffer and LoadEffect. The device comes
 * from the loaded effect, so SetBuffer and DrawTexture do nothing until an effect exists. Dispose
 * releases the effect and both buffers.
 */
using PmxEditorLib.Properties;
using SlimDX;
using SlimDX.Direct3D9;


namespace SDXLib
{
    internal class TextureCopy : System.IDisposable
    {
        //For Texture Copy
        public const int VertexCount = 4;
        /// <summary>
        /// Two triangles cover the quad; DrawTexture passes these counts straight to
        /// DrawIndexedPrimitives.
        /// </summary>
        public const int FaceCount = 2;
        public VertexBuffer VB = null;
        public IndexBuffer IB = null;
        public Effect CopyEffect = null;

        //エフェクトハンドル
        EffectHandle m_viewortHandle;
        /// <summary>
        /// Handles are looked up on each effect load and belong to the effect they came from.
        /// </summary>
        EffectHandle m_srcTexHandle;
        EffectHandle m_tecHandle;

        //load
        public void LoadEffect(Device d, byte[] data)
        {
            //前の物は捨てる
            if (CopyEffect != null)
            {
                // The previous effect is released before the new one is created, so a load that
                // returns null leaves CopyEffect null.
                CopyEffect.Dispose();
                CopyEffect = null;
            }

            //作成
            Effect e = Effect.FromMemory(d, data, ShaderFlags.SkipValidation);
            if (e == null)
                return;

            //ハンドルの取得
            m_viewortHandle = e.GetParameter(null, "ViewportSize");
            m_srcTexHandle = e.GetParameter(null, "SrcTex");
            m_tecHandle = e.GetTechnique("TexCopy");

            //登録
            CopyEffect = e;
        }

        //For Texture Copy 初期化
        public TextureCopy(Device d, bool init = true, bool efLoad = true)
        {
            if (init)
                InitializeBuffer(d);
            if (efLoad)
                LoadEffect(d, Resources.texCopy2);
        }

        //For Texture Copy 初期化
        public void InitializeBuffer(Device d)
        {
            // Existing buffers are released first, so calling this again replaces them instead of
            // keeping two sets.
            ReleaseBuffer();

            //頂点バッファ
            CustomVertex.PositionTextured[] verticesPT = new CustomVertex.PositionTextured[VertexCount];

            // Corners span -1 to 1 in x and y, with texture coordinate (0,0) at the top-left and
            // (1,1) at the bottom-right.
            verticesPT[0] = new CustomVertex.PositionTextured(-1, 1, 0, 0, 0);
            verticesPT[1] = new CustomVertex.PositionTextured(1, 1, 0, 1, 0);
            verticesPT[2] = new CustomVertex.PositionTextured(-1, -1, 0, 0, 1);
            verticesPT[3] = new CustomVertex.PositionTextured(1, -1, 0, 1, 1);


            // The managed pool lets Direct3D restore the contents itself after a device reset.
            VB = new VertexBuffer(d,
                CustomVertex.PositionTextured.StrideSize * verticesPT.Length,
                Usage.None,
                CustomVertex.PositionTextured.Format,
                Pool.Managed);

            BufferProc.SetVertexData<CustomVertex.PositionTextured>(VB, verticesPT);

            //インデックスバッファ
            short[] faces = {0,1,2,
					1,3,2};
            // Triangles 0-1-2 and 1-3-2 share the diagonal between vertices 1 and 2; the final
            // true argument makes the buffer 16-bit, matching the short data.
            IB = new IndexBuffer(d,
                sizeof(short) * faces.Length, Usage.None, Pool.Managed, true);
            BufferProc.SetIndexData<short>(IB, faces);
        }

        //For Texture Copy 解放
        public void ReleaseBuffer()
        {
            //VB
            if (VB != null)
            {
                VB.Dispose();
                VB = null;
            }

            //IB
            if (IB != null)
            {
                IB.Dispose();
                IB = null;
            }
        }

        //For Texture Copy
        public void SetBuffer()
        {
            if (CopyEffect == null)
                return;

            // The effect is needed only to reach its device, so without an effect nothing is
            // bound.
            Device d = CopyEffect.Device;
            //Assign the buffers to our device
            d.SetStreamSource(0, VB, 0, CustomVertex.PositionTextured.StrideSize);
            d.VertexFormat = CustomVertex.PositionTextured.Format;
            d.Indices = IB;
        }

        //For Texture Copy
        public void DrawTexture(SlimDX.Direct3D9.Texture tex)
        {
            if (CopyEffect == null)
                return;
            Device d = CopyEffect.Device;
            Effect ef = CopyEffect;
            //ここから描画--->
            try
            {
                //シェーダに値を渡す
                ef.SetTexture(m_srcTexHandle, tex);
                // The viewport is read on every call, so the shader's ViewportSize always gets the
                // current width and height.
                ef.SetValue(m_viewortHandle, new Vector2(d.Viewport.Width, d.Viewport.Height));

                //バッファセット
                d.SetStreamSource(0, VB, 0, CustomVertex.PositionTextured.StrideSize);
                d.VertexFormat = CustomVertex.PositionTextured.Format;
                d.Indices = IB;

                ef.Technique = m_tecHandle;
                // Only the first pass of the technique is drawn.
                ef.Begin(0);
                ef.BeginPass(0);
                d.DrawIndexedPrimitives(
                            PrimitiveType.TriangleList,
                            0,
                            0,
                            VertexCount,
                            0,
                            FaceCount
                            );
            }
            catch (System.Exception)
            {
            }
            finally
            {
                // EndPass and End run whether or not drawing threw, and exceptions from drawing
                // are swallowed by the empty catch.
                ef.EndPass();
                ef.End();
            }
            //ここまで描画--->
        }

        /// <summary>
        /// Releases the effect, then the buffers; a second call finds nulls and does nothing.
        /// </summary>
        public void Dispose()
        {
            if (CopyEffect != null)
            {
                CopyEffect.Dispose();
                CopyEffect = null;
            }
            ReleaseBuffer();
        }
    }
}
