using System;
using System.IO;
using SlimDX;
using SlimDX.Direct3D9;
using SDXLib;

namespace PmxEditor
{
    /// <summary>
    /// PMX を頂点・インデックスバッファにして材質ごとに描く（固定機能パイプライン）。
    /// 剛体・ハンドルなどの補助表示にも使う。
    /// </summary>
    internal class PmxModel : IDisposable
    {
        /// <summary>
        /// 更新する部分
        /// </summary>
        public enum UpdateType
        {
            All,
            VbIb,
            MeshVertex,
            MeshFace,
            Material,
            Matrix,
        }

        /// <summary>
        /// 表示に使う材質の色
        /// </summary>
        public enum MaterialColorType
        {
            Diffuse,
            Ambient,
            Specular,
            White,
        }

        /// <summary>
        /// モデル全体の配置
        /// </summary>
        public class ModelParameter
        {
            public Vector3 Position = Vector3.Zero;
            /// <summary>
            /// 回転（ラジアン、X=ピッチ Y=ヨー Z=ロール）。RotateMatrix の後に掛ける
            /// </summary>
            public Vector3 Rotate = Vector3.Zero;
            public Matrix RotateMatrix = Matrix.Identity;
            public Vector3 Scale = new Vector3(1, 1, 1);
        }

        public D3DManager Manager { get; private set; }
        public PmxS Pmx { get; private set; }
        public bool Enable { get; set; }
        public ModelParameter Parameter { get; private set; }
        public Matrix WorldMatrix { get; private set; }
        /// <summary>
        /// true ならデバイスのワールド行列のまま描き、WorldMatrix を使わない
        /// </summary>
        public bool FixedWorldTransform { get; set; }
        /// <summary>
        /// 材質ごとの表示の有無
        /// </summary>
        public bool[] EnableParts { get; private set; }
        public Cull Culling { get; set; }
        /// <summary>
        /// 材質の色・テクスチャを使わずに描く（ワイヤー重ね描き用）
        /// </summary>
        public bool IsNonMaterialDraw { get; set; }
        public MaterialColorType ColorType { get; private set; }

        protected VertexBuffer m_vb;
        protected IndexBuffer m_ib;
        protected int m_vertexCount;
        /// <summary>
        /// 材質ごとのインデックスの開始位置と数
        /// </summary>
        protected int[] m_faceStart = new int[0];
        protected int[] m_faceCount = new int[0];
        private bool m_registered;

        /// <summary>
        /// 材質ごとのテクスチャ・スフィア・トゥーン（読めなければ null）
        /// </summary>
        public TextureManager.TextureInfo[] TexInfos { get; private set; }
        public TextureManager.TextureInfo[] SphInfos { get; private set; }
        public TextureManager.TextureInfo[] ToonInfos { get; private set; }
        /// <summary>
        /// 共有トゥーン（toon01.bmp など）のフォルダ
        /// </summary>
        public string SystemToonFolder { get; set; }

        public PmxModel(D3DManager manager, bool regEvent)
        {
            Manager = manager;
            Enable = true;
            Parameter = new ModelParameter();
            WorldMatrix = Matrix.Identity;
            FixedWorldTransform = true;
            EnableParts = new bool[0];
            Culling = Cull.Counterclockwise;
            ColorType = MaterialColorType.Diffuse;
            TexInfos = new TextureManager.TextureInfo[0];
            SphInfos = new TextureManager.TextureInfo[0];
            ToonInfos = new TextureManager.TextureInfo[0];
            SystemToonFolder = "";
            // Only a model registered here is removed from Manager.Draw in Dispose.
            if (regEvent)
            {
                Manager.Draw += Draw;
                m_registered = true;
            }
        }

        protected Device Device { get { return Manager.Direct3DDevice; } }

        /// <summary>
        /// 描画する PMX を設定してバッファを作る
        /// </summary>
        public virtual void InitializePMX(PmxS pmx)
        {
            Pmx = pmx;
            int mc = pmx.MaterialList.Count;
            // A model with the same number of materials keeps the current visibility flags.
            // Otherwise every material starts visible.
            if (EnableParts.Length != mc)
            {
                EnableParts = new bool[mc];
                SetAllEnableParts(true);
            }
            if (!string.IsNullOrEmpty(pmx.FilePath))
                Manager.TextureManager.FolderPath = Path.GetDirectoryName(pmx.FilePath);
            UpdateModel(UpdateType.All);
        }

        public void SetAllEnableParts(bool flag)
        {
            for (int i = 0; i < EnableParts.Length; i++)
                EnableParts[i] = flag;
        }

        public bool[] GetMaterialVisible()
        {
            // This is the live array, so changes by the caller show on the next draw.
            return EnableParts;
        }
        public void SetMaterialVisible(int index, bool flag)
        {
            // Out-of-range indices are ignored.
            if (0 <= index && index < EnableParts.Length)
                EnableParts[index] = flag;
        }

        public void ChangeMaterialColorType(MaterialColorType type)
        {
            ColorType = type;
        }

        /// <summary>
        /// 変更された部分のバッファを作り直す。index は Matrix のときの対象（未使用なら0）
        /// </summary>
        public virtual void UpdateModel(UpdateType type, int index = 0)
        {
            if (Pmx == null)
                return;
            switch (type)
            {
                case UpdateType.All:
                case UpdateType.VbIb:
                    CreateVertexBuffer();
                    CreateIndexBuffer();
                    LoadTextures();
                    break;
                case UpdateType.MeshVertex:
                    // The buffer is only refilled when its size still fits. A changed vertex count
                    // needs a new buffer.
                    if (m_vb == null || m_vertexCount != Pmx.VertexList.Count)
                        CreateVertexBuffer();
                    else
                        WriteVertexBuffer();
                    break;
                case UpdateType.MeshFace:
                    CreateIndexBuffer();
                    break;
                case UpdateType.Material:
                    if (EnableParts.Length != Pmx.MaterialList.Count)
                    {
                        EnableParts = new bool[Pmx.MaterialList.Count];
                        SetAllEnableParts(true);
                    }
                    // Face ranges come from the materials' face counts, so a material change also
                    // rebuilds the index buffer.
                    CreateIndexBuffer();
                    LoadTextures();
                    break;
                case UpdateType.Matrix:
                    UpdateWorldMatrix();
                    break;
            }
        }

        /// <summary>
        /// 配置から WorldMatrix を作る（拡大→RotateMatrix→Rotate→移動）
        /// </summary>
        public void UpdateWorldMatrix()
        {
            // SlimDX multiplies row vectors, so the leftmost matrix applies first. Example: Scale
            // (2,2,2), no rotation and Position (0,10,0) move the point (1,0,0) to (2,10,0).
            WorldMatrix = Matrix.Scaling(Parameter.Scale)
                * Parameter.RotateMatrix
                * Matrix.RotationYawPitchRoll(Parameter.Rotate.Y, Parameter.Rotate.X, Parameter.Rotate.Z)
                * Matrix.Translation(Parameter.Position);
        }

        #region バッファ
        protected virtual void CreateVertexBuffer()
        {
            if (m_vb != null)
            {
                m_vb.Dispose();
                m_vb = null;
            }
            m_vertexCount = Pmx.VertexList.Count;
            // With no vertices m_vb stays null and Draw returns early.
            if (m_vertexCount <= 0)
                return;
            m_vb = new VertexBuffer(Device, CustomVertex.PositionNormalTextured.StrideSize * m_vertexCount,
                Usage.None, CustomVertex.PositionNormalTextured.Format, Pool.Managed);
            WriteVertexBuffer();
        }
        protected virtual void WriteVertexBuffer()
        {
            var data = new CustomVertex.PositionNormalTextured[m_vertexCount];
            for (int i = 0; i < m_vertexCount; i++)
                data[i] = DXPmxConvert.Convert_DXVertex(Pmx.VertexList[i]);
            BufferProc.SetVertexData(m_vb, data);
        }

        protected void CreateIndexBuffer()
        {
            if (m_ib != null)
            {
                m_ib.Dispose();
                m_ib = null;
            }
            int mc = Pmx.MaterialList.Count;
            m_faceStart = new int[mc];
            m_faceCount = new int[mc];
            int total = Pmx.FaceList.Count;
            int offset = 0;
            for (int i = 0; i < mc; i++)
            {
                // FaceCount counts indices. Each material takes the next run of FaceList, cut to
                // what is left and never negative. Materials past the end get zero triangles.
                // Example: counts 30 and 60 with 84 indices give starts 0 and 30, with 10 and 18
                // triangles.
                int c = Math.Max(0, Math.Min(Pmx.MaterialList[i].FaceCount, total - offset));
                m_faceStart[i] = offset;
                m_faceCount[i] = c / 3;
                offset += c;
            }
            // The ranges are rebuilt even with no faces, so m_faceCount always has one entry per
            // material. m_ib then stays null and Draw does nothing.
            if (total <= 0)
                return;
            var idx = new int[total];
            for (int i = 0; i < total; i++)
                idx[i] = Pmx.FaceList[i];
            // false asks for 32-bit indices, which match the int array, so vertex numbers above
            // 65535 still fit.
            m_ib = new IndexBuffer(Device, total * sizeof(int), Usage.None, Pool.Managed, false);
            BufferProc.SetIndexData(m_ib, idx);
        }

        /// <summary>
        /// 材質のテクスチャ・スフィア・トゥーンを TextureManager から読む（見つからなければ null）
        /// </summary>
        protected virtual void LoadTextures()
        {
            int mc = Pmx.MaterialList.Count;
            TexInfos = new TextureManager.TextureInfo[mc];
            SphInfos = new TextureManager.TextureInfo[mc];
            ToonInfos = new TextureManager.TextureInfo[mc];
            for (int i = 0; i < mc; i++)
            {
                var m = Pmx.MaterialList[i];
                TexInfos[i] = LoadTexture(m.Tex);
                SphInfos[i] = LoadTexture(m.Sphere);
                ToonInfos[i] = LoadTexture(GetToonPath(m.Toon));
            }
        }
        protected TextureManager.TextureInfo LoadTexture(string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            // A texture that fails to load gives null, and the material is drawn without it.
            try
            {
                return Manager.TextureManager.LoadTexture(path);
            }
            catch (Exception)
            {
                return null;
            }
        }
        protected static Texture GetTexture(TextureManager.TextureInfo[] infos, int i)
        {
            return (0 <= i && i < infos.Length && infos[i] != null) ? infos[i].Texture : null;
        }

        /// <summary>
        /// トゥーンのファイルパス。モデルのフォルダに無ければ共有トゥーンのフォルダを見る
        /// </summary>
        protected string GetToonPath(string toon)
        {
            if (string.IsNullOrEmpty(toon))
                return null;
            // A rooted path is returned without checking that the file exists. Otherwise the model
            // folder wins over the shared toon folder, and null comes back if neither has the
            // file.
            if (Path.IsPathRooted(toon))
                return toon;
            string folder = Manager.TextureManager.FolderPath;
            if (!string.IsNullOrEmpty(folder) && File.Exists(Path.Combine(folder, toon)))
                return Path.Combine(folder, toon);
            if (!string.IsNullOrEmpty(SystemToonFolder) && File.Exists(Path.Combine(SystemToonFolder, toon)))
                return Path.Combine(SystemToonFolder, toon);
            return null;
        }
        #endregion

        /// <summary>
        /// 表示する材質色
        /// </summary>
        protected Color4 GetMaterialColor(PmxLib.PmxMaterial m)
        {
            switch (ColorType)
            {
                case MaterialColorType.Ambient:
                    // Color4 takes alpha first. The diffuse alpha is kept in every mode, so
                    // transparency does not change with the colour shown.
                    return new Color4(m.Diffuse.Alpha, m.Ambient.Red, m.Ambient.Green, m.Ambient.Blue);
                case MaterialColorType.Specular:
                    return new Color4(m.Diffuse.Alpha, m.Specular.Red, m.Specular.Green, m.Specular.Blue);
                case MaterialColorType.White:
                    return new Color4(m.Diffuse.Alpha, 1, 1, 1);
                default:
                    return m.Diffuse;
            }
        }

        /// <summary>
        /// 材質ごとに描く
        /// </summary>
        public virtual void Draw(object sender, EventArgs e)
        {
            if (!Enable || Pmx == null || m_vb == null || m_ib == null)
                return;
            Device d = Device;
            // World matrix and cull mode are saved and restored in finally, so later drawers see
            // the same device state even if a draw call throws.
            Matrix world = d.GetTransform(TransformState.World);
            Cull cull = d.GetRenderState<Cull>(RenderState.CullMode);
            try
            {
                if (!FixedWorldTransform)
                    d.SetTransform(TransformState.World, WorldMatrix * world);
                d.SetStreamSource(0, m_vb, 0, CustomVertex.PositionNormalTextured.StrideSize);
                d.VertexFormat = CustomVertex.PositionNormalTextured.Format;
                d.Indices = m_ib;
                int mc = Math.Min(m_faceCount.Length, Pmx.MaterialList.Count);
                for (int i = 0; i < mc; i++)
                {
                    if (m_faceCount[i] <= 0 || (i < EnableParts.Length && !EnableParts[i]))
                        continue;
                    var m = Pmx.MaterialList[i];
                    if (IsNonMaterialDraw)
                    {
                        // Opaque black with no texture, for overlays that ignore the material.
                        Material nm = new Material();
                        nm.Diffuse = new Color4(1, 0, 0, 0);
                        nm.Ambient = new Color4(1, 0, 0, 0);
                        nm.Emissive = new Color4(1, 0, 0, 0);
                        d.Material = nm;
                        d.SetTexture(0, null);
                    }
                    else
                    {
                        // Fully transparent materials are skipped here, but they are still drawn
                        // in non-material mode.
                        if (m.Diffuse.Alpha <= 0)
                            continue;
                        Material dm = new Material();
                        dm.Diffuse = GetMaterialColor(m);
                        dm.Ambient = new Color4(m.Diffuse.Alpha, m.Ambient.Red, m.Ambient.Green, m.Ambient.Blue);
                        dm.Specular = new Color4(1, m.Specular.Red, m.Specular.Green, m.Specular.Blue);
                        dm.Power = m.Power;
                        d.Material = dm;
                        d.SetTexture(0, GetTexture(TexInfos, i));
                    }
                    bool both = m.GetFlag(PmxLib.PmxMaterial.MaterialFlags.DrawBoth);
                    d.SetRenderState(RenderState.CullMode, both ? Cull.None : Culling);
                    d.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, m_vertexCount, m_faceStart[i], m_faceCount[i]);
                }
            }
            finally
            {
                d.SetTexture(0, null);
                d.SetRenderState(RenderState.CullMode, cull);
                d.SetTransform(TransformState.World, world);
            }
        }

        public virtual void Dispose()
        {
            if (m_registered)
            {
                Manager.Draw -= Draw;
                m_registered = false;
            }
            if (m_vb != null)
            {
                m_vb.Dispose();
                m_vb = null;
            }
            if (m_ib != null)
            {
                m_ib.Dispose();
                m_ib = null;
            }
            // Textures belong to the TextureManager and are released by it.
            TexInfos = new TextureManager.TextureInfo[0];
            SphInfos = new TextureManager.TextureInfo[0];
            ToonInfos = new TextureManager.TextureInfo[0];
        }
    }
}
