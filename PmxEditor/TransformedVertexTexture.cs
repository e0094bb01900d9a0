/*
 * Packs each PMX vertex's position, normal, UV and four additional UVs into two GPU data textures
 * by drawing per-vertex buffers through two effects, and reads the results back to the CPU. The
 * constructor creates both effects and registers them with the manager's restore manager.
 * Initailze sizes the textures to a vertex count, and CreateVertexBuffer builds matching vertex
 * buffers. SetFromPmx rebuilds both when needed, fills the vertex data, draws it in one scene and
 * resets the render target. The GetCurrent methods read the textures back, so they need textures
 * allocated by an earlier Initailze.
 */
using System;
using System.Linq;
using SlimDX.Direct3D9;
using SlimDX;
using SDXLib;

namespace PmxEditor
{
    internal class TransformedVertexTexture : IDisposable
    {
        public SDXLib.D3DManager Manager { get; private set; }
        public DataTextureDual PosNormalUV { get; private set; }
        public DataTextureQuad UVA { get; private set; }

        public RenderBuffer PNBuffer
        {
            get
            {
                // Null before Initailze, after a release, or when the last model had no vertices.
                if (PosNormalUV == null) return null;
                return PosNormalUV.Buffer;
            }
        }
        public RenderBuffer UVABuffer
        {
            get
            {
                if (UVA == null) return null;
                return UVA.Buffer;
            }
        }
        DataTextureVertexBuffer m_vbPN, m_vbUVA;
        Effect m_efPN, m_efUVA;

        public TransformedVertexTexture(SDXLib.D3DManager manager)
        {
            this.Manager = manager;

            var d = this.Manager.Direct3DDevice;

            m_efPN = DataTextureDual.Float4x2v.GetEffect(d);
            m_efUVA = DataTextureQuad.Float4x4v.GetEffect(d);
            // Registering both effects here pairs with the RemoveEffect calls in Dispose.
            this.Manager.RestoreManager.AppendEffect(m_efPN);
            this.Manager.RestoreManager.AppendEffect(m_efUVA);
        }

        public TransformedVertexTexture(SDXLib.D3DManager manager, int c)
            :this(manager)
        {
            Initailze(c);
        }

        public void Initailze(int c)
        {
            // ReleaseBuffer also drops the vertex buffers, so CreateVertexBuffer must follow
            // before drawing. With c of zero or less, both textures stay null.
            this.ReleaseBuffer();
            if (c <= 0) return;

            var d = this.Manager.Direct3DDevice;
            this.PosNormalUV = new DataTextureDual(d, c, null, true);
            // With this off, reading back relies on the explicit CopyToDataBuffer calls in the
            // GetCurrent methods.
            this.PosNormalUV.BufCopyAtDraw = false;

            this.UVA = new DataTextureQuad(d, c, null, true);
            this.UVA.BufCopyAtDraw = false;

            // Each registration is undone in ReleaseBuffer before the texture is disposed.
            this.PosNormalUV.RegisterBuffer(this.Manager);
            this.UVA.RegisterBuffer(this.Manager);
        }

        /*
         * 頂点範囲についての Vertex Buffer の作成
         * Index Buffer は不要
         **/
        public void CreateVertexBuffer(int c)
        {
            this.ReleaseVertexBuffer();
            var d = this.Manager.Direct3DDevice;
            m_vbPN = DataTextureDual.Float4x2v.CreateVertexBuffer(d, c);
            m_vbUVA = DataTextureQuad.Float4x4v.CreateVertexBuffer(d, c);
        }

        public void ReleaseVertexBuffer()
        {
            if (m_vbPN != null)
            {
                m_vbPN.Dispose();
                m_vbPN = null;
            }
            if (m_vbUVA != null)
            {
                m_vbUVA.Dispose();
                m_vbUVA = null;
            }
        }

        public void SetFromPmx(PmxS pmx, bool update = true)
        {
            var cnt = pmx.VertexList.Count;
            // An empty model frees everything, so a later GetCurrent call would find PosNormalUV
            // null.
            if (cnt <= 0)
            {
                this.ReleaseBuffer();
                this.ReleaseVertexBuffer();
                return;
            }

            // Existing buffers are reused only when update is true, all four objects exist and the
            // count matches. For example, going from 1000 to 1200 vertices reallocates all of
            // them. UVA is not checked, because it is always allocated together with PosNormalUV.
            if (!update || m_vbPN == null || m_vbUVA == null || PosNormalUV == null
                || PosNormalUV.DataCount != pmx.VertexList.Count)
            {
                this.Initailze(cnt);
                this.CreateVertexBuffer(cnt);
            }

            // バッファの作成
            var stA = DataTextureDual.Float4x2v.CreateArray(PosNormalUV);
            for (int i = 0; i < cnt; i++)
            {
                var src = pmx.VertexList[i];
                // The UV is split across the W components: position (1,2,3) with UV (0.25,0.5)
                // gives F1 = (1,2,3,0.25) and F2 = (normal, 0.5).
                stA[i].F1 = new Vector4(src.Position, src.UV.X);
                stA[i].F2 = new Vector4(src.Normal, src.UV.Y);
            }
            m_vbPN.SetVertexData(stA);

            var stB = DataTextureQuad.Float4x4v.CreateArray(UVA);
            for (int i = 0; i < cnt; i++)
            {
                var src = pmx.VertexList[i];
                // Each vertex must supply at least four UVA entries, indices 0 to 3.
                stB[i].F1 = src.UVA[0];
                stB[i].F2 = src.UVA[1];
                stB[i].F3 = src.UVA[2];
                stB[i].F4 = src.UVA[3];
            }
            m_vbUVA.SetVertexData(stB);

            var d = this.Manager.Direct3DDevice;
            // Both draws share one BeginScene/EndScene pair. ResetRenderTarget afterwards restores
            // the target after drawing into the data textures.
            d.BeginScene();
            DataTextureDual.Float4x2v.Draw(d, PosNormalUV, m_vbPN, m_efPN);
            DataTextureQuad.Float4x4v.Draw(d, UVA, m_vbUVA, m_efUVA);
            d.EndScene();

            this.Manager.ResetRenderTarget(true, true, true);
        }

        /// <summary>
        /// Only XYZ of F1 is kept, so the UV.X stored in W is dropped.
        /// </summary>
        public Vector3[] GetCurrentPostion()
        {
            var arr = GetCurrentPosNormalUV();
            var pos = new Vector3[arr.Length];
            for (int i = 0; i < arr.Length; i++)
            {
                pos[i].X = arr[i].F1.X;
                pos[i].Y = arr[i].F1.Y;
                pos[i].Z = arr[i].F1.Z;
            }
            return pos;
        }
        public Vector3[] GetCurrentNormal()
        {
            var arr = GetCurrentPosNormalUV();
            var nrm = new Vector3[arr.Length];
            for (int i = 0; i < arr.Length; i++)
            {
                nrm[i].X = arr[i].F2.X;
                nrm[i].Y = arr[i].F2.Y;
                nrm[i].Z = arr[i].F2.Z;
            }
            return nrm;
        }

        /// <summary>
        /// Each call copies the current texture contents first, so repeated calls reflect the
        /// latest draw.
        /// </summary>
        public DataTextureDual.Float4x2[] GetCurrentPosNormalUV()
        {
            var d = this.Manager.Direct3DDevice;
            this.PosNormalUV.CopyToDataBuffer(d);
            return this.PosNormalUV.GetData();
        }
        public DataTextureQuad.Float4x4[] GetCurrentUVA()
        {
            var d = this.Manager.Direct3DDevice;
            UVA.CopyToDataBuffer(d);
            return UVA.GetData();
        }
        private void ReleaseBuffer()
        {
            this.ReleaseVertexBuffer();
            if (PosNormalUV != null)
            {
                PosNormalUV.UnRegisterBuffer(this.Manager);
                PosNormalUV.Dispose();
                PosNormalUV = null;
            }
            if (UVA != null)
            {
                UVA.UnRegisterBuffer(this.Manager);
                UVA.Dispose();
                UVA = null;
            }
        }
        /// <summary>
        /// Effects are released only here, so the object cannot be reused after Dispose.
        /// </summary>
        public void Dispose()
        {
            this.ReleaseBuffer();
            if (m_efPN != null)
            {
                this.Manager.RestoreManager.RemoveEffect(m_efPN);
                m_efPN.Dispose();
                m_efPN = null;
            }
            if (m_efUVA != null)
            {
                this.Manager.RestoreManager.RemoveEffect(m_efUVA);
                m_efUVA.Dispose();
                m_efUVA = null;
            }
        }
    }
}
