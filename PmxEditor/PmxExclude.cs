/*
 * Detaches a set of selected faces from the rest of the mesh and joins the two parts with a strip
 * of new side faces. Exclude turns the faces into edges with PmxEdgeInfo.GetEdges and drops the
 * edges that two selected faces share, which leaves the selection's outline. It clones each
 * outline vertex, points the unselected faces at the clones, and adds two triangles per outline
 * edge between the old and new vertices. The work runs between CreateMaterialFace/UpdateRef and
 * NormalizeFromRef/ClearMaterialFace. PmxEdgeInfo also carries share-parent and crossing data and
 * a vertex interpolation helper, none of which Exclude uses.
 */
using System;
using System.Collections.Generic;
using SlimDX;
using PMXPE = PmxLib.Pmx;
using PmxEditor;
using PmxLib;

namespace PmxEditor
{
    static class PmxExclude
    {
        public static void Exclude(PmxS pmx, int[] faces)
        {
            // The material and reference setup must come before any face or edge lookup, and it is
            // undone at the end of the method after new vertices and faces have been added.
            pmx.CreateMaterialFace();
            pmx.UpdateRef(PmxObjectIndexManager.ObjectType.All);

            PmxFace[] exFaces = CE.EnumSelectedMaterialFaces(pmx, faces);
            PmxEdgeInfo[] edges = PmxEdgeInfo.GetEdges(pmx, exFaces);
            // Nothing is changed when the selection yields no edges.
            if (edges.Length <= 0) { return; }

            // Used as a set of edge indices. It marks every edge whose vertex pair also belongs to
            // another selected edge, so the edges left over form the selection's outline.
            Dictionary<int, int> excludeEdgeIndices = new Dictionary<int, int>(edges.Length);
            for (int i = 0; i < edges.Length; i++)
            {
                // An edge already marked as a partner of an earlier edge is skipped, so each group
                // of matching edges is scanned only once.
                if (excludeEdgeIndices.ContainsKey(i)) { continue; }

                for (int j = 0; j < edges.Length; j++)
                {
                    if (i == j) { continue; }
                    if (excludeEdgeIndices.ContainsKey(j)) { continue; }

                    if (edges[i].IsShareEdge(edges[j]))
                    {
                        // The guard stops a second Add of i when i matches more than one j.
                        if (!excludeEdgeIndices.ContainsKey(i)) { excludeEdgeIndices.Add(i, 0); }
                        excludeEdgeIndices.Add(j, 0);
                    }
                }
            }

            // Maps each outline vertex to its clone. Values stay null until the next loop fills
            // them. A vertex shared by several outline edges is entered once.
            Dictionary<PmxLib.PmxVertex, PmxLib.PmxVertex> dupliVertexTable = new Dictionary<PmxVertex, PmxVertex>(edges.Length);
            for (int i = 0; i < edges.Length; i++)
            {
                if (excludeEdgeIndices.ContainsKey(i)) { continue; }
                PmxLib.PmxVertex v0 = edges[i].Vertex0;
                if (!dupliVertexTable.ContainsKey(v0))
                {
                    dupliVertexTable.Add(v0, null);
                }
                PmxLib.PmxVertex v1 = edges[i].Vertex1;
                if (!dupliVertexTable.ContainsKey(v1))
                {
                    dupliVertexTable.Add(v1, null);
                }
            }

            int vCount = dupliVertexTable.Keys.Count;
            PmxVertex[] keys = new PmxVertex[vCount];
            // The keys are copied to an array first, so the loop can write the table's values
            // without enumerating the collection it changes.
            dupliVertexTable.Keys.CopyTo(keys, 0);
            for (int i = 0; i < vCount; i++)
            {
                PmxLib.PmxVertex v = keys[i].Clone();
                pmx.VertexList.Add(v);
                dupliVertexTable[keys[i]] = v;
            }

            // A lookup of the selected faces. They keep their original vertices, and every other
            // face is moved onto the clones.
            Dictionary<PmxFace, int> exFacesDic = new Dictionary<PmxFace, int>(exFaces.Length);
            for (int i = 0; i < exFaces.Length; i++) { exFacesDic.Add(exFaces[i], 0); }
            for (int i = 0; i < pmx.MaterialList.Count; i++)
            {
                PmxLib.PmxMaterial m = pmx.MaterialList[i];
                for (int j = 0; j < m.FaceList.Count; j++)
                {
                    PmxLib.PmxFace f = m.FaceList[j];
                    if (exFacesDic.ContainsKey(f)) { continue; }

                    // For example, if unselected face (A, C, D) touches outline vertex A, it
                    // becomes (A', C, D), which cuts it loose from the selected faces.
                    if (dupliVertexTable.ContainsKey(f.V0)) f.V0 = dupliVertexTable[f.V0];
                    if (dupliVertexTable.ContainsKey(f.V1)) f.V1 = dupliVertexTable[f.V1];
                    if (dupliVertexTable.ContainsKey(f.V2)) f.V2 = dupliVertexTable[f.V2];
                }
            }

            for (int i = 0; i < edges.Length; i++)
            {
                if (excludeEdgeIndices.ContainsKey(i)) { continue; }
                // Interior edges get no side faces. Only outline edges do.
                ExcludeEdge(edges[i], dupliVertexTable);
            }

            pmx.NormalizeFromRef(true);
            pmx.ClearMaterialFace();
        }

        /// <summary>
        /// Fills the gap between an outline edge (Vertex0, Vertex1) and its cloned edge with two
        /// triangles added to the edge's material. For edge A→B with clones A', B', the triangles
        /// are (A, B', B) and (B', A, A'), which together cover the quad A, B, B', A'. Both
        /// vertices must have entries in dupliVertexTable, or the lookup throws.
        /// </summary>
        static void ExcludeEdge(PmxEdgeInfo edge, Dictionary<PmxVertex, PmxVertex> dupliVertexTable)
        {
            PmxFace f0 = new PmxFace();
            f0.V0 = edge.Vertex0;
            f0.V1 = dupliVertexTable[edge.Vertex1];
            f0.V2 = edge.Vertex1;

            PmxFace f1 = new PmxFace();
            f1.V0 = dupliVertexTable[edge.Vertex1];
            f1.V1 = edge.Vertex0;
            f1.V2 = dupliVertexTable[edge.Vertex0];

            edge.Material.FaceList.Add(f0);
            edge.Material.FaceList.Add(f1);
        }
    }

    /// <summary>
    /// One directed edge of a face, with the material that owns the face. The share and cross
    /// fields hold extra state for edge-splitting work.
    /// </summary>
    class PmxEdgeInfo
    {
        public PmxFace Face;
        public PmxVertex Vertex0;
        public PmxVertex Vertex1;
        public PmxMaterial Material;

        public PmxEdgeInfo ShareParent;
        public PmxVertex CrossVertex;
        public float CrossRate;

        /// <summary>
        /// True when this edge, or the first edge it shares a vertex pair with, has a crossing
        /// vertex.
        /// </summary>
        public bool IsCrossEdge
        {
            get
            {
                return (this.CrossVertex != null || (this.ShareParent != null && this.ShareParent.CrossVertex != null));
            }
        }

        /// <summary>
        /// Returns the edge's own crossing vertex first, then its share parent's, and null when
        /// neither has one.
        /// </summary>
        public PmxVertex TrueCrossVertex
        {
            get
            {
                if (this.CrossVertex != null) { return this.CrossVertex; }
                if (this.ShareParent != null && this.ShareParent.CrossVertex != null) { return this.ShareParent.CrossVertex; }
                return null;
            }
        }

        public PmxEdgeInfo() { }
        public PmxEdgeInfo(PmxFace face, PmxVertex v0, PmxVertex v1, PmxMaterial material)
        {
            this.Face = face;
            this.Vertex0 = v0;
            this.Vertex1 = v1;
            this.Material = material;
        }

        /// <summary>
        /// Compares the vertex pairs in either direction, so A→B matches both A→B and B→A.
        /// </summary>
        public bool IsShareEdge(PmxEdgeInfo data)
        {
            if (this.Vertex0 == data.Vertex0 && this.Vertex1 == data.Vertex1) { return true; }
            if (this.Vertex0 == data.Vertex1 && this.Vertex1 == data.Vertex0) { return true; }
            return false;
        }

        /// <summary>
        /// Adds three edges per face in winding order V0→V1, V1→V2, V2→V0, so n faces give 3n
        /// edges. Each face must belong to some material, or the table lookup throws.
        /// </summary>
        public static PmxEdgeInfo[] GetEdges(PmxS pmx, PmxFace[] faces)
        {
            Dictionary<PmxFace, PmxMaterial> faceToMaterialTable = CreateTable_FaceToMaterial(pmx);

            List<PmxEdgeInfo> result = new List<PmxEdgeInfo>(faces.Length);
            for (int i = 0; i < faces.Length; i++)
            {
                PmxFace f = faces[i];
                result.Add(new PmxEdgeInfo(f, f.V0, f.V1, faceToMaterialTable[f]));
                result.Add(new PmxEdgeInfo(f, f.V1, f.V2, faceToMaterialTable[f]));
                result.Add(new PmxEdgeInfo(f, f.V2, f.V0, faceToMaterialTable[f]));
            }

            return result.ToArray();
        }

        /// <summary>
        /// The Add throws if the same face is listed under two materials or twice in one.
        /// </summary>
        static Dictionary<PmxFace, PmxMaterial> CreateTable_FaceToMaterial(PMXPE pmx)
        {
            Dictionary<PmxFace, PmxMaterial> table = new Dictionary<PmxFace, PmxMaterial>(pmx.MaterialList.Count);
            for (int i = 0; i < pmx.MaterialList.Count; i++)
            {
                PmxMaterial m = pmx.MaterialList[i];
                for (int j = 0; j < m.FaceList.Count; j++)
                {
                    PmxFace f = m.FaceList[j];
                    table.Add(f, m);
                }
            }

            return table;
        }

        /// <summary>
        /// Links each later edge to the lowest-indexed earlier edge with the same vertex pair.
        /// Because a matching edge is claimed by the first i that reaches it, every parent is the
        /// first edge of its group and has no parent of its own.
        /// </summary>
        public static void SetShareParent(PmxEdgeInfo[] edges)
        {
            for (int i = 0; i < edges.Length; i++)
            {
                edges[i].ShareParent = null;
            }

            for (int i = 0; i < edges.Length; i++)
            {
                for (int j = i + 1; j < edges.Length; j++)
                {
                    if (edges[j].ShareParent == null && edges[i].IsShareEdge(edges[j]))
                    {
                        edges[j].ShareParent = edges[i];
                    }
                }
            }
        }

        /// <summary>
        /// Interpolates linearly from v0 (rate 0) to v1 (rate 1). For example, at rate 0.25 the
        /// position is v0 + 0.25·(v1 − v0). Fields not set here keep the defaults of a new
        /// PmxVertex.
        /// </summary>
        public static PmxVertex GetInterVertex(PmxVertex v0, PmxVertex v1, float rate)
        {
            Vector3 dp = v1.Position - v0.Position;
            Vector3 dn = v1.Normal - v0.Normal;
            Vector2 duv = v1.UV - v0.UV;
            Vector4 duva0 = v1.UVA[0] - v0.UVA[0];
            Vector4 duva1 = v1.UVA[1] - v0.UVA[1];
            Vector4 duva2 = v1.UVA[2] - v0.UVA[2];
            Vector4 duva3 = v1.UVA[3] - v0.UVA[3];
            float dse = v1.EdgeScale - v0.EdgeScale;

            PmxVertex vi = new PmxVertex();
            vi.Position = v0.Position + rate * dp;
            vi.Normal = v0.Normal + rate * dn;
            vi.UV = v0.UV + rate * duv;
            vi.UVA[0] = v0.UVA[0] + rate * duva0;
            vi.UVA[1] = v0.UVA[1] + rate * duva1;
            vi.UVA[2] = v0.UVA[2] + rate * duva2;
            vi.UVA[3] = v0.UVA[3] + rate * duva3;
            vi.EdgeScale = v0.EdgeScale + rate * dse;

            List<PmxVertex.BoneWeight> weightList = new List<PmxVertex.BoneWeight>(8);
            Dictionary<int, int> weightDic = new Dictionary<int, int>();
            // Scales v0's nonzero weights by (1 − rate) and merges them by bone index, with
            // weightDic holding each bone's slot in weightList.
            for (int i = 0; i < v0.Weight.Length; i++)
            {
                PmxVertex.BoneWeight bw = v0.Weight[i];
                if (bw.Value == 0) { continue; }
                bw.Value = bw.Value * (1 - rate);
                if (weightDic.ContainsKey(bw.Bone))
                {
                    PmxVertex.BoneWeight bwx = weightList[weightDic[bw.Bone]];
                    bwx.Value += bw.Value;
                    weightList[weightDic[bw.Bone]] = bwx;
                }
                else
                {
                    weightList.Add(bw);
                    weightDic.Add(bw.Bone, weightList.Count - 1);
                }
            }

            // Adds v1's weights scaled by rate. At rate 0.25, if v0 has bone 3 at 1.0 and v1 has
            // bones 3 and 5 at 0.5 each, the result is bone 3 at 0.875 and bone 5 at 0.125.
            for (int i = 0; i < v1.Weight.Length; i++)
            {
                PmxVertex.BoneWeight bw = v1.Weight[i];
                if (bw.Value == 0f) { continue; }
                bw.Value = bw.Value * rate;
                if (weightDic.ContainsKey(bw.Bone))
                {
                    PmxVertex.BoneWeight bwx = weightList[weightDic[bw.Bone]];
                    bwx.Value += bw.Value;
                    weightList[weightDic[bw.Bone]] = bwx;
                }
                else
                {
                    weightList.Add(bw);
                    weightDic.Add(bw.Bone, weightList.Count - 1);
                }
            }

            {
                PmxVertex.BoneWeight[] weight = PmxVertex.BoneWeight.Sort(weightList.ToArray());
                // Only the first four sorted weights are kept, and the rest are dropped before the
                // weights are normalized.
                int length = Math.Min(4, weight.Length);
                for (int i = 0; i < length; i++)
                {
                    vi.Weight[i] = weight[i];
                }
            }

            vi.NormalizeWeight(true);

            return vi;
        }
    }
}
