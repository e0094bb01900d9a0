/*
 * Records the starting state of the selected vertices, bones, bodies, joints and weight anchor
 * vertices of a PMXDraw, so an edit can be applied relative to it. BeginSelected fills an index
 * array per category alongside parallel position arrays, plus normals and UVs for vertices and
 * optional rotation and size for bodies and joints. It sets the matching Begin flag only when
 * something was captured. CreateMirror builds a second record for the mirror counterparts of an
 * existing one using a MirrorIndexManager's tables. CreateUbMove adds per-element falloff
 * coefficients from the captured positions. ClearFlag resets everything to empty arrays, so no
 * array property is null after construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SlimDX;

using PmxLib;

namespace PmxViewForm
{
    /// <summary> 编辑可用的序列化参数 </summary>
    class EditSequenceParameter
    {
        /// <summary>
        /// Begin flags say which categories hold data; the arrays of a category whose flag is false
        /// are empty.
        /// </summary>
        public bool BeginVertex { get; set; }
        public bool BeginBone { get; set; }
        public bool BeginBody { get; set; }
        public bool BeginJoint { get; set; }

        public bool BeginAnchorVertex { get; set; }

        /// <summary>
        /// Each data array runs parallel to its category's index array: element i describes the
        /// item whose index sits at position i. BodyRotation, BodySize and JointRotation stay empty
        /// when BeginSelected ran with saveMatrix false.
        /// </summary>
        public Vector3[] VertexPosition { get; private set; }
        public Vector3[] VertexNormal { get; private set; }
        public Vector2[] VertexUV { get; private set; }
        public Vector3[] BonePosition { get; private set; }
        public Vector3[] BodyPosition { get; private set; }
        public Matrix[] BodyRotation { get; private set; }
        public Vector3[] BodySize { get; private set; }
        public Vector3[] JointPosition { get; private set; }
        public Matrix[] JointRotation { get; private set; }

        /// <summary>
        /// Anchor positions are taken from Option_Anchor at capture time; entries whose index is -1
        /// keep the zero vector.
        /// </summary>
        public Vector3[] AnchorVertexPosition { get; private set; }

        /// <summary> 对称的锚点顶点的位置 </summary>
        public Vector3[] MirrorAnchorVertexPosition { get; private set; }

        public int[] VertexIndices { get; private set; }
        public int[] BoneIndices { get; private set; }
        public int[] BodyIndices { get; private set; }
        public int[] JointIndices { get; private set; }
        public int[] AnchorVertexIndices { get; private set; }
        /// <summary>
        /// Lines up with AnchorVertexIndices and holds -1 where a vertex has no mirror entry.
        /// </summary>
        public int[] MirrorAnchorVertexIndices { get; private set; }

        /// <summary>
        /// Coefficients from CreateUbMove, parallel to the matching position arrays; empty until it
        /// has run for that category.
        /// </summary>
        public float[] UbMoveCf_Vertex { get; private set; }
        public float[] UbMoveCf_Bone { get; private set; }
        public float[] UbMoveCf_Body { get; private set; }
        public float[] UbMoveCf_Joint { get; private set; }


        public EditSequenceParameter()
        {
            // Starts in the cleared state, so every array is non-null.
            ClearFlag();
        }


        /// <summary>
        /// Drops any previous record. BeginSelected calls this first, so categories not captured
        /// this time never keep stale data.
        /// </summary>
        public void ClearFlag()
        {
            this.BeginVertex = false;
            this.BeginBone = false;
            this.BeginBody = false;
            this.BeginJoint = false;
            this.BeginAnchorVertex = false;

            this.VertexPosition = new Vector3[0];
            this.VertexNormal = new Vector3[0];
            this.VertexUV = new Vector2[0];
            this.BonePosition = new Vector3[0];
            this.BodyPosition = new Vector3[0];
            this.BodyRotation = new Matrix[0];
            this.BodySize = new Vector3[0];
            this.JointPosition = new Vector3[0];
            this.JointRotation = new Matrix[0];
            this.AnchorVertexPosition = new Vector3[0];
            this.MirrorAnchorVertexPosition = new Vector3[0];

            this.VertexIndices = new int[0];
            this.BoneIndices = new int[0];
            this.BodyIndices = new int[0];
            this.JointIndices = new int[0];
            this.AnchorVertexIndices = new int[0];
            this.MirrorAnchorVertexIndices = new int[0];

            this.UbMoveCf_Vertex = new float[0];
            this.UbMoveCf_Bone = new float[0];
            this.UbMoveCf_Body = new float[0];
            this.UbMoveCf_Joint = new float[0];
        }

        /// <summary> 记录初始选择项目 </summary>
        public void BeginSelected(PMXDraw pmxDraw, bool saveMatrix)
        {
            this.ClearFlag();

            if (pmxDraw.EnableSelect_Vertex == true)
            {
                int count = pmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Vertex);
                if (count > 0)
                {
                    // Arrays are sized by GetSelectedCount but filled over the indices from
                    // GetSelectedIndices, so the two must agree in length.
                    this.VertexPosition = new Vector3[count];
                    this.VertexNormal = new Vector3[count];
                    this.VertexUV = new Vector2[count];
                    VertexIndices = pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                    for (int i = 0; i < this.VertexIndices.Length; i++)
                    {
                        int iv = this.VertexIndices[i];
                        this.VertexPosition[i] = pmxDraw.Pmx.VertexList[iv].Position;
                        this.VertexNormal[i] = pmxDraw.Pmx.VertexList[iv].Normal;
                        // UV is read through GetCurUV rather than from the vertex record.
                        this.VertexUV[i] = pmxDraw.GetCurUV(iv);
                    }
                    this.BeginVertex = true;
                }
            }

            if (pmxDraw.EnableSelect_Bone == true)
            {
                int count = pmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Bone);
                if (count > 0)
                {
                    this.BonePosition = new Vector3[count];
                    this.BoneIndices = pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);
                    for (int i = 0; i < this.BoneIndices.Length; i++)
                    {
                        this.BonePosition[i] = pmxDraw.Pmx.BoneList[this.BoneIndices[i]].Position;
                    }
                    this.BeginBone = true;
                }
            }

            if (pmxDraw.EnableSelect_Body == true)
            {
                int count = pmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Body);
                if (count > 0)
                {
                    this.BodyPosition = new Vector3[count];
                    // Rotation and box size are captured only on request; otherwise BodyRotation
                    // and BodySize remain empty while BodyPosition is filled.
                    if (saveMatrix == true)
                    {
                        this.BodyRotation = new Matrix[count];
                        this.BodySize = new Vector3[count];
                    }
                    this.BodyIndices = pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Body, true);
                    for (int i = 0; i < this.BodyIndices.Length; i++)
                    {
                        this.BodyPosition[i] = pmxDraw.Pmx.BodyList[this.BodyIndices[i]].Position;

                        if (saveMatrix == true) // 镜像之类的操作可编辑) 
                        {
                            PmxBody body = pmxDraw.Pmx.BodyList[this.BodyIndices[i]];
                            // The Euler angles are passed as yaw = Y, pitch = X, roll = Z,
                            // following SlimDX's argument order.
                            this.BodyRotation[i] = Matrix.RotationYawPitchRoll(body.Rotation.Y, body.Rotation.X, body.Rotation.Z);
                            this.BodySize[i] = body.BoxSize;
                        }
                    }
                    this.BeginBody = true;
                }
            }

            if (pmxDraw.EnableSelect_Joint == true)
            {
                int count = pmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Joint);
                if (count > 0)
                {
                    this.JointPosition = new Vector3[count];
                    if (saveMatrix == true)
                    {
                        this.JointRotation = new Matrix[count];
                    }
                    this.JointIndices = pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Joint, true);
                    for (int i = 0; i < this.JointIndices.Length; i++)
                    {
                        this.JointPosition[i] = pmxDraw.Pmx.JointList[this.JointIndices[i]].Position;

                        if (saveMatrix == true) // 镜像之类的操作可编辑) 
                        {
                            PmxJoint joint = pmxDraw.Pmx.JointList[this.JointIndices[i]];
                            this.JointRotation[i] = Matrix.RotationYawPitchRoll(joint.Rotation.Y, joint.Rotation.X, joint.Rotation.Z);
                        }
                    }
                    this.BeginJoint = true;
                }
            }

            // Anchor capture needs the skeleton, since the anchor manager is reached through it.
            if (pmxDraw.EnableSelect_Anchor && pmxDraw.Pmx.Skeleton != null)
            {
                // The keys of anchorTable serve as the selected anchor-vertex indices: they are
                // iterated below, and ContainsKey tests whether a mirror partner is also selected.
                Dictionary<int, int> anchorTable = CP.ArrayToTable(pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.AnchorVertex, true));
                if (anchorTable.Keys.Count > 0)
                {
                    PmxEditor.WeightAnchorManager m = pmxDraw.Pmx.Skeleton.AnchorManager;

                    Dictionary<int, int> anchorVTable = new Dictionary<int, int>(anchorTable.Keys.Count);
                    // MirrorVertexTable is refreshed before the loop below reads it.
                    pmxDraw.Pmx.Skeleton.AnchorManager.UpdateMirrorVertexTable();

                    foreach (int anchorIndex in anchorTable.Keys)
                    {
                        int ai, av;
                        // Each anchor-vertex index is split into ai and av; only ai is used here.
                        PmxEditor.WeightAnchorManager.FromAnchorVertexIndex(anchorIndex, out ai, out av);
                        PmxEditor.Anchor anchor = m.AnchorList.SafeGet(ai);
                        // Only anchors that exist, are enabled and are not EditFix are captured.
                        if (anchor != null && anchor.Enable == true && anchor.EditFix == false)
                        {
                            bool addFlag = true;

                            if (m.MirrorVertexTable.ContainsKey(anchorIndex) == true)
                            {
                                int mi = m.MirrorVertexTable[anchorIndex];
                                // A vertex is left out when its mirror partner is also selected
                                // and its own anchor has IsMirror set; the keys of anchorVTable
                                // then form the captured list without duplicates.
                                if (anchorTable.ContainsKey(mi) == true && anchor.IsMirror == true)
                                {
                                    addFlag = false;
                                }
                            }

                            if (addFlag == true)
                            {
                                anchorVTable.Add(anchorIndex, 0);
                            }
                        }
                    }
                    this.AnchorVertexIndices = anchorVTable.Keys.ToArray();
                    this.AnchorVertexPosition = new Vector3[this.AnchorVertexIndices.Length];
                    for (int i = 0; i < this.AnchorVertexIndices.Length; i++)
                    {
                        int ai, av;
                        PmxEditor.WeightAnchorManager.FromAnchorVertexIndex(this.AnchorVertexIndices[i], out ai, out av);
                        PmxEditor.Anchor anchor = m.AnchorList.SafeGet(ai);
                        if (anchor != null && anchor.EditFix == false)
                        {
                            // 记录初始位置
                            this.AnchorVertexPosition[i] = pmxDraw.Option_Anchor.GetAnchorVertexPosition(this.AnchorVertexIndices[i]);
                        }
                        else
                        {
                            // Entries that fail the check are marked -1 and keep a zero position,
                            // so consumers must skip them.
                            this.AnchorVertexIndices[i] = -1;
                        }
                    }

                    if (pmxDraw.Pmx.Skeleton != null)
                    {
                        // The table is refreshed again before the mirror lookups.
                        pmxDraw.Pmx.Skeleton.AnchorManager.UpdateMirrorVertexTable();
                        this.MirrorAnchorVertexIndices = new int[this.AnchorVertexIndices.Length];
                        this.MirrorAnchorVertexPosition = new Vector3[this.MirrorAnchorVertexIndices.Length];
                        for (int i = 0; i < this.MirrorAnchorVertexIndices.Length; i++)
                        {
                            int index = this.AnchorVertexIndices[i];
                            // A -1 entry is looked up like any other; where no mirror exists, the
                            // mirror index is -1 and its position stays zero.
                            if (pmxDraw.Pmx.Skeleton.AnchorManager.MirrorVertexTable.ContainsKey(index) == true)
                            {
                                this.MirrorAnchorVertexIndices[i] = pmxDraw.Pmx.Skeleton.AnchorManager.MirrorVertexTable[index];
                                this.MirrorAnchorVertexPosition[i] = pmxDraw.Option_Anchor.GetAnchorVertexPosition(this.MirrorAnchorVertexIndices[i]);
                            }
                            else
                            {
                                this.MirrorAnchorVertexIndices[i] = -1;
                            }
                        }
                    }
                    // Set even when every candidate was filtered out, leaving empty arrays.
                    this.BeginAnchorVertex = true;
                }
            }

        }

        /// <summary> 创建对称编辑时的序列 </summary>
        public static EditSequenceParameter CreateMirror(PMXDraw pmxDraw, EditSequenceParameter seq, MirrorIndexManager mirrorIndex)
        {
            // Without built tables there is nothing to map, so null is returned and callers must
            // handle it.
            if (mirrorIndex.Created == false)
            {
                return null;
            }

            EditSequenceParameter outSeq = new EditSequenceParameter();

            if (seq.BeginVertex == true)
            {
                int nowVertexIndexLength = seq.VertexIndices.Length;
                List<int> indices = new List<int>();
                List<Vector3> positions = new List<Vector3>();
                List<Vector3> normals = new List<Vector3>();
                List<Vector2> uvs = new List<Vector2>();
                for (int i = 0; i < nowVertexIndexLength; i++)
                {
                    // Each captured index is looked up in the mirror table, which therefore has to
                    // cover the current model; MirrorIndexManager.IsChanged compares element
                    // counts for this.
                    int mirIndex = mirrorIndex.VertexIndices[seq.VertexIndices[i]];
                    // Items whose entry is negative have no counterpart and are dropped, so the
                    // output arrays can be shorter than seq's and are not aligned with them by
                    // position.
                    if (mirIndex >= 0)
                    {
                        indices.Add(mirIndex);
                        // The counterparts' present state is recorded, not values derived from
                        // seq.
                        positions.Add(pmxDraw.Pmx.VertexList[mirIndex].Position);
                        normals.Add(pmxDraw.Pmx.VertexList[mirIndex].Normal);
                        // Unlike BeginSelected, the UV here is read from the vertex record.
                        uvs.Add(pmxDraw.Pmx.VertexList[mirIndex].UV);
                    }
                }
                outSeq.VertexIndices = indices.ToArray();
                outSeq.VertexPosition = positions.ToArray();
                outSeq.VertexNormal = normals.ToArray();
                outSeq.VertexUV = uvs.ToArray();
                // The flag is set even if no counterpart was found, which gives empty arrays.
                outSeq.BeginVertex = true;
            }

            if (seq.BeginBone == true)
            {
                int nowIndexLength = seq.BoneIndices.Length;
                List<int> indices = new List<int>();
                List<Vector3> positions = new List<Vector3>();
                for (int i = 0; i < nowIndexLength; i++)
                {
                    int mirIndex = mirrorIndex.BoneIndices[seq.BoneIndices[i]];
                    if (mirIndex >= 0)
                    {
                        indices.Add(mirIndex);
                        positions.Add(pmxDraw.Pmx.BoneList[mirIndex].Position);
                    }
                }
                outSeq.BoneIndices = indices.ToArray();
                outSeq.BonePosition = positions.ToArray();
                outSeq.BeginBone = true;
            }

            if (seq.BeginBody == true)
            {
                int nowIndexLength = seq.BodyIndices.Length;
                List<int> indices = new List<int>();
                List<Vector3> positions = new List<Vector3>();
                List<Matrix> matrixs = new List<Matrix>();
                List<Vector3> sizes = new List<Vector3>();
                for (int i = 0; i < nowIndexLength; i++)
                {
                    int mirIndex = mirrorIndex.BodyIndices[seq.BodyIndices[i]];
                    if (mirIndex >= 0)
                    {
                        indices.Add(mirIndex);
                        PmxBody body = pmxDraw.Pmx.BodyList[mirIndex];
                        positions.Add(body.Position);
                        // Rotation and size are always recorded here, whether or not seq captured
                        // them.
                        matrixs.Add(Matrix.RotationYawPitchRoll(body.Rotation.Y, body.Rotation.X, body.Rotation.Z));
                        sizes.Add(body.BoxSize);
                    }
                }
                outSeq.BodyIndices = indices.ToArray();
                outSeq.BodyPosition = positions.ToArray();
                outSeq.BodyRotation = matrixs.ToArray();
                outSeq.BodySize = sizes.ToArray();
                outSeq.BeginBody = true;
            }

            if (seq.BeginJoint == true)
            {
                int nowIndexLength = seq.JointIndices.Length;
                List<int> indices = new List<int>();
                List<Vector3> positions = new List<Vector3>();
                List<Matrix> matrixs = new List<Matrix>();
                for (int i = 0; i < nowIndexLength; i++)
                {
                    int mirIndex = mirrorIndex.JointIndices[seq.JointIndices[i]];
                    if (mirIndex >= 0)
                    {
                        indices.Add(mirIndex);
                        PmxJoint joint = pmxDraw.Pmx.JointList[mirIndex];
                        positions.Add(joint.Position);
                        matrixs.Add(Matrix.RotationYawPitchRoll(joint.Rotation.Y, joint.Rotation.X, joint.Rotation.Z));
                    }
                }
                outSeq.JointIndices = indices.ToArray();
                outSeq.JointPosition = positions.ToArray();
                outSeq.JointRotation = matrixs.ToArray();
                outSeq.BeginJoint = true;
            }

            // Anchor vertices are not mirrored: outSeq keeps empty anchor arrays and
            // BeginAnchorVertex false.
            return outSeq;
        }

        /// <summary> 创建虚拟移动参数 </summary>
        public void CreateUbMove(Vector3 origin, float weight)
        {
            // Only categories with their Begin flag set get coefficients; anchor vertices get
            // none.
            if (this.BeginVertex == true)
            {
                this.UbMoveCf_Vertex = CreateUbMoveCf(this.VertexPosition, origin, weight);
            }

            if (this.BeginBone == true)
            {
                this.UbMoveCf_Bone = CreateUbMoveCf(this.BonePosition, origin, weight);
            }

            if (this.BeginBody == true)
            {
                this.UbMoveCf_Body = CreateUbMoveCf(this.BodyPosition, origin, weight);
            }

            if (this.BeginJoint == true)
            {
                this.UbMoveCf_Joint = CreateUbMoveCf(this.JointPosition, origin, weight);
            }
        }

        /// <summary>
        /// Gives each position the coefficient 1 - (d / dMax)^weight, where d is its distance to
        /// origin and dMax the largest d. Example: distances 0, 1, 2 give 1, 0.75, 0 with weight 2
        /// and 1, 0.5, 0 with weight 1. The farthest point always gets 0, a point at origin gets 1
        /// for positive weight, and weight 0 makes every coefficient 0.
        /// </summary>
        public static float[] CreateUbMoveCf(Vector3[] pos, Vector3 origin, float weight)
        {
            int length = pos.Length;
            float[] cf = new float[length];
            // An empty input returns an empty array; the loop inside never runs.
            if (length <= 0)
            {
                for (int i = 0; i < length; i++)
                {
                    cf[i] = 1.0f;
                }
                return cf;
            }

            float[] dist = new float[length];
            float mxDist = float.MinValue;
            for (int i = 0; i < length; i++)
            {
                dist[i] = (pos[i] - origin).Length();
                mxDist = Math.Max(mxDist, dist[i]);
            }
            // If every point sits at origin, dividing by zero would follow, so every coefficient
            // is set to 1 instead.
            if (mxDist == 0.0f)
            {
                for (int i = 0; i < length; i++)
                {
                    cf[i] = 1.0f;
                }
                return cf;
            }

            float inv = 1.0f / mxDist;
            for (int i = 0; i < length; i++)
            {
                cf[i] = (float)(1.0d - Math.Pow(dist[i] * inv, weight));
            }

            return cf;
        }
    }
}
