/*
 * Converts between Direct3D 9 meshes loaded through SlimDX and the PMX model type, in both
 * directions. FromX reads vertices, indices and per-attribute materials from an XModel mesh, and
 * FromSkinX adds a bone hierarchy and per-vertex weights for skinned models. ToMesh builds a
 * PositionNormalTextured mesh from a PmxS by filling the vertex, index, material and attribute
 * buffers. ToXModel, UpdateXModel and SaveToXFile wrap ToMesh. The static IsEmissiveAsAmbient flag
 * is read on both paths, so it must be set before converting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SlimDX;
using SlimDX.Direct3D9;
using SDXLib;
using PmxLib;

namespace PmxEditor
{
    internal static class DXPmxConvert
    {
        /// <summary>
        /// When true, an import fills the PMX ambient colour from the X material's emissive colour,
        /// and ToMesh copies each material's ambient colour into emissive.
        /// </summary>
        public static bool IsEmissiveAsAmbient { get; set; }

        public static PmxS FromSkinX(SkinXModel xmodex)
        {
            // FromX must run first, because ImportBoneWeight indexes pmx.VertexList by the mesh's
            // vertex numbers. Bones and weights are added only when the model mode is SkinX.
            var pmx = DXPmxConvert.FromX(xmodex);
            if (pmx != null)
            {
                if (xmodex.ModelMode == SkinXModel.ModelModeType.SkinX)
                {
                    var boneList = CreateBoneFromSkinX(xmodex);
                    ImportBoneWeight(pmx, xmodex);
                    PmxEdit.UpdateBoneList(pmx, boneList);
                }
            }
            return pmx;
        }

        public static PmxS FromX(XModel xmodel)
        {
            PmxS pmx = new PmxS();
            pmx.Initialize();

            int vSize = CustomVertex.PositionNormalTextured.StrideSize;

            var vfmt = xmodel.Mesh.VertexBuffer.Description.FVF;
            // Meshes in any other vertex format are cloned as PositionNormalTextured and swapped
            // into the model, so the buffer read below can treat every vertex as that struct.
            if (vfmt != CustomVertex.PositionNormalTextured.Format)
            {
                var conv_mesh = xmodel.Mesh.Clone(xmodel.Direct3DDevice, MeshFlags.Managed, CustomVertex.PositionNormalTextured.Format);
                xmodel.ChangeMesh(conv_mesh);
            }

            var attributeTable = xmodel.Mesh.GetAttributeTable();
            int skinInfoLength = 0;
            // A missing table, or an empty one while the model has materials, is rebuilt by
            // sorting faces by attribute. Afterwards each table entry covers a contiguous face
            // range, which is how PMX materials address faces.
            if (attributeTable == null || (attributeTable.Length == 0 && xmodel.Materials.Length > 0))
            {
                xmodel.Mesh.OptimizeInPlace(MeshOptimizeFlags.AttributeSort);
                attributeTable = xmodel.Mesh.GetAttributeTable();
                skinInfoLength = attributeTable.Length;
            }
            else
            {
                skinInfoLength = attributeTable.Length;
            }

            int vertexCount = xmodel.Mesh.VertexCount;
            // Lock(0, 0) maps the whole vertex buffer read-only. It stays locked until the Unlock
            // after the copy.
            var vertexStream = xmodel.Mesh.VertexBuffer.Lock(0, 0, LockFlags.ReadOnly);
            var vertexArray = new CustomVertex.PositionNormalTextured[vertexCount];

            vertexStream.ReadRange(vertexArray, 0, vertexCount);
            pmx.VertexList.Capacity = vertexArray.Length;
            for (int i = 0; i < vertexArray.Length; i++)
            {
                var vertex = Convert_PmxVertex(vertexArray[i]);
                pmx.VertexList.Add(vertex);
            }
            xmodel.Mesh.VertexBuffer.Unlock();

            //Index
            vertexCount = xmodel.Mesh.FaceCount * 3;
            // vertexCount now holds the index count, three per face: 500 faces give 1500 indices.
            // The mesh's Use32Bit flag chooses between int and ushort reads, and both are widened
            // to int in FaceList.
            if (vertexCount > 0)
            {
                vertexStream = xmodel.Mesh.IndexBuffer.Lock(0, 0, LockFlags.ReadOnly);
                if ((xmodel.Mesh.CreationOptions & MeshFlags.Use32Bit) > 0)
                {
                    var indexArray = new int[vertexCount];
                    vertexStream.ReadRange(indexArray, 0, vertexCount);
                    pmx.FaceList.Capacity = indexArray.Length;
                    for (int i = 0; i < indexArray.Length; i++)
                    {
                        pmx.FaceList.Add(indexArray[i]);
                    }
                }
                else
                {
                    var indexArray = new ushort[vertexCount];
                    vertexStream.ReadRange(indexArray, 0, vertexCount);
                    pmx.FaceList.Capacity = indexArray.Length;
                    for (int i = 0; i < indexArray.Length; i++)
                    {
                        pmx.FaceList.Add(indexArray[i]);
                    }
                }
                xmodel.Mesh.IndexBuffer.Unlock();
            }

            // Materials.
            pmx.MaterialList.Capacity = skinInfoLength;
            // Each attribute table entry becomes one PMX material, in table order. Entries whose
            // AttribId falls outside the material array are skipped, so there can be fewer
            // materials than entries.
            for (int i = 0; i < skinInfoLength; i++)
            {
                int attribId = attributeTable[i].AttribId;

                if (CP.InRange(xmodel.Materials, attribId) == false)
                    continue;

                // The source material's ambient is overwritten with its diffuse first. Unless
                // IsEmissiveAsAmbient takes emissive instead, the imported ambient therefore
                // equals the diffuse colour.
                xmodel.Materials[attribId].Ambient = xmodel.Materials[attribId].Diffuse;
                var mat = Convert_PmxMaterial(xmodel.Materials[attribId], attributeTable[i].FaceCount, xmodel.TextureNames[attribId]);
                pmx.MaterialList.Add(mat);
            }
            return pmx;
        }

        /// <summary>
        /// Returns null when there is no bone frame list. Otherwise it returns one PmxBone per
        /// frame entry in list order, so bone indices equal positions in BoneFrameList.
        /// </summary>
        public static List<PmxBone> CreateBoneFromSkinX(SkinXModel xmodel)
        {
            if (xmodel.BoneFrameList == null)
            {
                return null;
            }

            int boneall = xmodel.BoneFrameList.Count;

            // Maps each frame to the first index holding it. Null frames and repeats are left out,
            // so a repeated frame resolves to its earliest index.
            Dictionary<Frame, int> boneIndexTable = new Dictionary<Frame, int>();
            for (int i = 0; i < boneall; i++)
            {
                var bone = xmodel.BoneFrameList[i].Bone;
                if (bone != null && !boneIndexTable.ContainsKey(bone))
                {
                    boneIndexTable.Add(bone, i);
                }
            }

            List<PmxBone> pBone = new List<PmxBone>();
            List<Matrix> boneToRootMat = new List<Matrix>();

            for (int i = 0; i < boneall; i++)
            {
                var b = xmodel.BoneFrameList[i];
                var pb = new PmxBone();
                pb.Name = b.Bone.Name;
                if (b.Parent == null)
                {
                    pb.Parent = -1;
                }
                else
                {
                    pb.Parent = boneIndexTable[b.Parent];
                }
                pb.To_Bone = -1;
                boneToRootMat.Add(b.Bone.TransformationMatrix);
                pBone.Add(pb);
            }
            // Points each parent's To_Bone at a child. When siblings share a parent, the last one
            // in list order wins, because later iterations overwrite. Bones without children keep
            // -1.
            for (int i = 0; i < boneall; i++)
            {
                int pidx = pBone[i].Parent;
                if (CP.InRange(pBone, pidx))
                {
                    pBone[pidx].To_Bone = i;
                    pBone[pidx].SetFlag(PmxBone.BoneFlags.ToBone, true);
                }
            }
            // Each local matrix is multiplied by its parent's accumulated matrix, and the
            // translation row (M41 to M43) becomes the position. Accumulation is complete only if
            // the parent comes earlier in the list, since a parent's entry is replaced on its own
            // turn. Bone 0 is skipped and keeps its default position.
            for (int i = 1; i < boneall; i++)
            {
                int pidx = pBone[i].Parent;
                if (CP.InRange(boneToRootMat, pidx))
                {
                    var mat = boneToRootMat[i] * boneToRootMat[pidx];
                    pBone[i].Position.X = mat.M41;
                    pBone[i].Position.Y = mat.M42;
                    pBone[i].Position.Z = mat.M43;
                    boneToRootMat[i] = mat;
                }
            }
            if (pBone.Count > 0)
            {
                // Only the first bone gets the translation flag.
                pBone[0].SetFlag(PmxBone.BoneFlags.Translation, true);
            }

            return pBone;
        }

        public static void ImportBoneWeight(PmxS pmx, SkinXModel xmodel)
        {
            if (xmodel.BoneFrameList == null || xmodel.BoneWeightList == null)
            {
                return;
            }

            int boneall = xmodel.BoneFrameList.Count;
            // Built the same way as in CreateBoneFromSkinX, so the weight bone indices line up
            // with the bone list that method returns.
            Dictionary<Frame, int> boneIndexTable = new Dictionary<Frame, int>();
            for (int i = 0; i < boneall; i++)
            {
                var bone = xmodel.BoneFrameList[i].Bone;
                if (bone != null && !boneIndexTable.ContainsKey(bone))
                {
                    boneIndexTable.Add(bone, i);
                }
            }

            // create.
            int vertCount = xmodel.Mesh.VertexCount;
            // One list per mesh vertex. This count is also used below to walk pmx.VertexList,
            // which must hold at least that many vertices.
            var boneWeightList = new List<VertexWeight>[vertCount];
            for (int i = 0; i < vertCount; i++)
            {
                boneWeightList[i] = new List<VertexWeight>();
            }

            // create data.
            boneall = xmodel.BoneWeightList.Count;
            for (int bi = 0; bi < boneall; bi++)
            {
                // Entries that are null, whose bone is not in the table, or whose vertex index is
                // out of range are dropped.
                var bw = xmodel.BoneWeightList[bi];
                if (bw == null)
                {
                    continue;
                }
                if (!boneIndexTable.ContainsKey(bw.Bone))
                {
                    continue;
                }
                int index = boneIndexTable[bw.Bone];
                for (int vi = 0, vl = bw.WeightList.Count; vi < vl; vi++)
                {
                    int vertexIndex = bw.WeightList[vi].VertexIndex;
                    if (CP.InRange(boneWeightList, vertexIndex))
                    {
                        VertexWeight wt;
                        wt.BoneIndex = index;
                        wt.Weight = bw.WeightList[vi].Value;
                        boneWeightList[vertexIndex].Add(wt);
                    }
                }
            }

            // import.
            for (int vi = 0; vi < vertCount; vi++)
            {
                var v = pmx.VertexList[vi];
                v.ClearWeight();

                // At most four weights per vertex are kept, in gathered order rather than by size.
                // A vertex reached from six bones keeps the first four in weight-list order.
                // NormalizeWeight(true) is then applied to what was kept.
                for (int wi = 0, wl = Math.Min(4, boneWeightList[vi].Count); wi < wl; wi++)
                {
                    v.Weight[wi].Bone = boneWeightList[vi][wi].BoneIndex;
                    v.Weight[wi].Value = boneWeightList[vi][wi].Weight;
                }
                v.NormalizeWeight(true);
            }
        }

        /// <summary>
        /// A bone index paired with one weight, collected per vertex before being copied into a PMX
        /// vertex.
        /// </summary>
        private struct VertexWeight
        {
            public int BoneIndex;
            public float Weight;
        }





        public static Mesh ToMesh(PmxS pmx, Device device)
        {
            return ToMesh(pmx, device, false);
        }

        /// <summary>
        /// With sphere false, only the main texture name is kept. With sphere true, Tex and Sphere
        /// are combined through GetTextureText, which SaveToXFile relies on. Any exception ends the
        /// build, and the method returns the mesh made so far, or null if creation failed.
        /// </summary>
        public static Mesh ToMesh(PmxS pmx, Device device, bool sphere)
        {
            Mesh mesh = null;

            try
            {
                int vertcount = pmx.VertexList.Count;
                int facecount = pmx.FaceList.Count / 3;
                // More than 65535 vertices selects 32-bit indices. At 65535 or fewer, the ushort
                // path is used.
                bool iscount32 = pmx.VertexList.Count > ushort.MaxValue;

                try
                {
                    // Creation is tried in the managed pool first and retried in system memory if
                    // that throws. A second failure reaches the outer catch.
                    var option = MeshFlags.Managed;
                    if (iscount32)
                    {
                        option |= MeshFlags.Use32Bit;
                    }
                    mesh = new Mesh(device, facecount, vertcount, option, CustomVertex.PositionNormalTextured.Format);
                }
                catch
                {
                    var option = MeshFlags.SystemMemory;
                    if (iscount32)
                    {
                        option |= MeshFlags.Use32Bit;
                    }
                    mesh = new Mesh(device, facecount, vertcount, option, CustomVertex.PositionNormalTextured.Format);
                }

                // Copy vertices.
                var vertexArray = new CustomVertex.PositionNormalTextured[vertcount];
                for (int i = 0; i < vertcount; i++)
                {
                    vertexArray[i] = Convert_DXVertex(pmx.VertexList[i]);
                }
                BufferProc.SetVertexData(mesh.VertexBuffer, vertexArray);

                // Copy indices.
                int facecountt = pmx.FaceList.Count;
                if (iscount32)
                {
                    var indexArray = new int[facecountt];
                    for (int i = 0; i < facecountt; i++)
                    {
                        indexArray[i] = pmx.FaceList[i];
                    }
                    BufferProc.SetIndexData(mesh.IndexBuffer, indexArray);
                }
                else
                {
                    var indexArray = new ushort[facecountt];
                    for (int i = 0; i < facecountt; i++)
                    {
                        // On this path there are at most 65535 vertices, so any index that names
                        // an existing vertex fits in a ushort.
                        indexArray[i] = (ushort)pmx.FaceList[i];
                    }
                    BufferProc.SetIndexData(mesh.IndexBuffer, indexArray);
                }

                // Materials.
                int matCount = pmx.MaterialList.Count;

                var matArray = new ExtendedMaterial[matCount];
                // Holds one attribute per triangle, and each material claims the next FaceCount/3
                // triangles. Materials with 300 and 600 indices mark triangles 0 to 99 with 0 and
                // triangles 100 to 299 with 1.
                var attrArray = new int[facecountt / 3];

                int attri = 0;
                for (int i = 0; i < matCount; i++)
                {
                    int attriCount;
                    string texturePath;

                    Material mat;
                    if (sphere)
                    {
                        mat = Convert_DXMaterial_Sphere(pmx.MaterialList[i], out attriCount, out texturePath);
                    }
                    else
                    {
                        mat = Convert_DXMaterial(pmx.MaterialList[i], out attriCount, out texturePath);
                    }
                    if (IsEmissiveAsAmbient)
                    {
                        // Mirrors the import side, where ambient was read from emissive under the
                        // same flag.
                        mat.Emissive = mat.Ambient;
                    }

                    matArray[i].TextureFileName = texturePath;
                    matArray[i].MaterialD3D = mat;

                    // Set attribute number.
                    for (int a = attri; a < attri + attriCount; a++)
                    {
                        attrArray[a] = i;
                    }

                    attri += attriCount;
                }

                // Copy material properties.
                mesh.SetMaterials(matArray);

                // Copy attribute.
                var stream = mesh.LockAttributeBuffer(LockFlags.None);
                // Attributes are written before the AttributeSort optimisation, which reorders
                // faces by these ids.
                stream.WriteRange(attrArray);
                mesh.UnlockAttributeBuffer();

                // We must optimize.
                mesh.OptimizeInPlace(MeshOptimizeFlags.AttributeSort);
            }
            catch (Exception)
            {

            }
            return mesh;
        }

        public static XModel ToXModel(PmxS pmx, Device device)
        {
            // Builds the mesh without sphere texture names and wraps it in a new XModel.
            // UpdateXModel puts the same kind of mesh into an existing model instead.
            var mesh = ToMesh(pmx, device);

            var xmodel = new XModel(device);
            xmodel.Create(mesh);

            return xmodel;
        }

        public static void UpdateXModel(PmxS pmx, XModel xmodel, Device device)
        {
            var mesh = ToMesh(pmx, device);
            xmodel.ChangeMesh(mesh);
        }

        public static PmxVertex Convert_PmxVertex(CustomVertex.PositionNormalTextured vertex)
        {
            PmxVertex pmxv = new PmxVertex();
            pmxv.Position.X = vertex.X;
            pmxv.Position.Y = vertex.Y;
            pmxv.Position.Z = vertex.Z;
            pmxv.Normal.X = vertex.Nx;
            pmxv.Normal.Y = vertex.Ny;
            pmxv.Normal.Z = vertex.Nz;
            pmxv.UV.X = vertex.Tu;
            pmxv.UV.Y = vertex.Tv;

            return pmxv;
        }

        public static CustomVertex.PositionNormalTextured Convert_DXVertex(PmxVertex v)
        {
            var vertex = new CustomVertex.PositionNormalTextured();

            vertex.X = v.Position.X;
            vertex.Y = v.Position.Y;
            vertex.Z = v.Position.Z;
            vertex.Nx = v.Normal.X;
            vertex.Ny = v.Normal.Y;
            vertex.Nz = v.Normal.Z;
            vertex.Tu = v.UV.X;
            vertex.Tv = v.UV.Y;

            return vertex;
        }

        public static PmxMaterial Convert_PmxMaterial(Material material, int faceCount, string texture)
        {
            PmxMaterial mat = new PmxMaterial();
            mat.Diffuse.Red = material.Diffuse.Red;
            mat.Diffuse.Green = material.Diffuse.Green;
            mat.Diffuse.Blue = material.Diffuse.Blue;
            mat.Diffuse.Alpha = material.Diffuse.Alpha;
            mat.Power = material.Power;
            mat.Specular.Red = material.Specular.Red;
            mat.Specular.Green = material.Specular.Green;
            mat.Specular.Blue = material.Specular.Blue;
            if (IsEmissiveAsAmbient)
            {
                mat.Ambient.Red = material.Emissive.Red;
                mat.Ambient.Green = material.Emissive.Green;
                mat.Ambient.Blue = material.Emissive.Blue;
            }
            else
            {
                mat.Ambient.Red = material.Ambient.Red;
                mat.Ambient.Green = material.Ambient.Green;
                mat.Ambient.Blue = material.Ambient.Blue;
            }
            // PMX face counts are stored as index counts: 100 triangles become 300. The DX
            // converters divide by 3 on the way back.
            mat.FaceCount = faceCount * 3;

            if (texture != null)
            {
                string tex = "";
                string sph = "";
                // Splits the X texture name into main and sphere parts. The reported blend maps
                // Mul and Add to their PMX modes, and anything else becomes None. A null texture
                // leaves these fields at their PmxMaterial defaults.
                var mode = PMD_Material.GetMultiTexture(texture, ref tex, ref sph);
                mat.Tex = tex;
                mat.Sphere = sph;
                if (mode == PMD_Material.SphereModeType.Mul)
                {
                    mat.SphereMode = PmxMaterial.SphereModeType.SphereMul;
                }
                else if (mode == PMD_Material.SphereModeType.Add)
                {
                    mat.SphereMode = PmxMaterial.SphereModeType.SphereAdd;
                }
                else
                {
                    mat.SphereMode = PmxMaterial.SphereModeType.None;
                }
            }
            return mat;
        }

        public static Material Convert_DXMaterial(PmxMaterial m, out int faceCount, out string texture)
        {
            var mat = new Material();
            mat.Diffuse = m.Diffuse;
            mat.Power = m.Power;
            mat.Specular = new Color4(m.Specular);
            mat.Ambient = new Color4(m.Ambient);
            // Returned as a triangle count, so 300 indices give 100. ToMesh uses it to fill the
            // attribute array.
            faceCount = m.FaceCount / 3;
            texture = m.Tex;

            return mat;
        }
        public static Material Convert_DXMaterial_Sphere(PmxMaterial m, out int faceCount, out string texture)
        {
            var mat = new Material();
            mat.Diffuse = m.Diffuse;
            mat.Power = m.Power;
            mat.Specular = new Color4(m.Specular);
            mat.Ambient = new Color4(m.Ambient);
            faceCount = m.FaceCount / 3;
            // Differs from Convert_DXMaterial only here, where the sphere map is carried along in
            // the texture string.
            texture = PMD_Material.GetTextureText(m.Tex, m.Sphere);

            return mat;
        }
        public static void SaveToXFile(Device d, PmxS pmx, string path)
        {
            var mesh = DXPmxConvert.ToMesh(pmx, d, true);
            // Writes a text-format X file with sphere texture names, then disposes the mesh.
            Mesh.ToXFile(mesh, path, XFileFormat.Text);
            mesh.Dispose();
        }
    }
}
