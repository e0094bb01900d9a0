/*
 * Rebuilds bone weights for chosen vertices by copying them from the opposite side of the model
 * across the X = 0 plane. Weighting works on a copy of the held PmxS. For each vertex it flips X,
 * and WeightVertex then finds the nearest weighted vertices of the held model around that flipped
 * point (GetNearVertex) and blends their bone weights (NormalizeBoneWeight). Weighting then swaps
 * each bone for its mirror bone and restores X. Progress goes out through WeightLoop, whose
 * handler can cancel; the copy is written back with FromPmxS and WeightLoopEnd is raised only
 * after every index has been visited. The GetHalfModel_VertexIndex helpers split vertex indices by
 * the sign of X.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SlimDX;
using PmxLib;

namespace PmxEditor
{
    /// <summary> 指定顶点与指定对称带权重 </summary>
    class MirrorWeight
    {
        /// <summary>
        /// Raised once for each vertex that Weighting processes, with MaxCount set to the number of
        /// requested indices and LoopIndex to the current position; a handler that sets Cancel to
        /// true stops Weighting before anything is written back.
        /// </summary>
        public event EventHandler<WeightLoopEventArgs> WeightLoop;
        /// <summary>
        /// Raised with default arguments after Weighting has written its result back; not raised
        /// when a WeightLoop handler cancels.
        /// </summary>
        public event EventHandler<WeightLoopEventArgs> WeightLoopEnd;


        /// <summary>
        /// Shared by both events; Cancel is read back after the handler returns, so it acts as the
        /// cancel channel.
        /// </summary>
        public class WeightLoopEventArgs : EventArgs
        {
            public int MaxCount;
            public int LoopIndex;
            public bool Cancel;

            public WeightLoopEventArgs() { }
            public WeightLoopEventArgs(int maxCount, int loopIndex, bool cancel)
            {
                this.MaxCount = maxCount;
                this.LoopIndex = loopIndex;
                this.Cancel = cancel;
            }
        }

        /// <summary>
        /// Pairs a vertex index with its squared distance from a query point, as produced by
        /// GetVertexDistance; Index -1 marks the sentinel entry used in GetNearVertex.
        /// </summary>
        private struct VertexDistance
        {
            public int Index;
            public float Distance;

            public VertexDistance(int index, float distance)
            {
                this.Index = index;
                this.Distance = distance;
            }

            /// <summary>
            /// Orders ascending by Distance, nearest first; equal distances compare as 0.
            /// </summary>
            public static int DistanceCompare(VertexDistance x, VertexDistance y)
            {
                int ret = 0;
                if (x.Distance < y.Distance)
                {
                    ret = -1;
                }
                else if (x.Distance > y.Distance)
                {
                    ret = 1;
                }
                return ret;
            }
        }

        /// <summary>
        /// Accumulator for one bone's total blended weight in NormalizeBoneWeight; the
        /// single-argument constructor starts it at 0 so that contributions can be added to it.
        /// </summary>
        private class BoneWeight
        {
            public int BoneIndex;
            public float Weight;
            public BoneWeight(int index)
            {
                this.BoneIndex = index;
                this.Weight = 0.0f;
            }
            public BoneWeight(int index, float weight)
            {
                this.BoneIndex = index;
                this.Weight = weight;
            }

            /// <summary>
            /// Orders descending by Weight: it returns 1 when x is lighter, so a sort puts the
            /// heaviest bone first.
            /// </summary>
            public static int WeightCompare(BoneWeight x, BoneWeight y)
            {
                int ret = 0;
                if (x.Weight < y.Weight)
                {
                    ret = 1;
                }
                else if (x.Weight > y.Weight)
                {
                    ret = -1;
                }
                return ret;
            }
        }


        /// <summary>
        /// Model that neighbour weights are read from and that Weighting overwrites through
        /// FromPmxS.
        /// </summary>
        private PmxS m_pmx;
        public PmxS Pmx { get { return m_pmx; } }

        public MirrorWeight(PmxS pmx)
        {
            this.m_pmx = pmx;
        }


        /// <summary> 返回1于true, 左于false </summary>
        public static int[] GetHalfModel_VertexIndex(PmxS pmx, bool sign)
        {
            List<int> outIndex = new List<int>();
            int length = pmx.VertexList.Count;
            for (int i = 0; i < length; i++)
            {
                // Sign true keeps strictly positive X and false keeps strictly negative X, so
                // vertices lying exactly on X = 0 are in neither result.
                if (sign == true)
                {
                    if (pmx.VertexList[i].Position.X > 0.0f)
                    {
                        outIndex.Add(i);
                    }
                }
                else
                {
                    if (pmx.VertexList[i].Position.X < 0.0f)
                    {
                        outIndex.Add(i);
                    }
                }
            }
            return outIndex.ToArray();
        }

        /// <summary> 返回1于true, 左于false </summary>
        public static int[] GetHalfModel_VertexIndex(PmxS pmx, int[] vertexIndex, bool sign)
        {
            List<int> outIndex = new List<int>();
            int length = vertexIndex.Length;
            for (int i = 0; i < length; i++)
            {
                int index = vertexIndex[i];
                // Unlike the whole-model overload, sign true uses X >= 0, so vertices on the
                // centre plane go to the true side; only the given indices are tested and their
                // order is kept.
                if (sign == true)
                {
                    if (pmx.VertexList[index].Position.X >= 0.0f)
                    {
                        outIndex.Add(index);
                    }
                }
                else
                {
                    if (pmx.VertexList[index].Position.X < 0.0f)
                    {
                        outIndex.Add(index);
                    }
                }
            }
            return outIndex.ToArray();
        }


        /// <summary> 对称加权 </summary>
        public bool Weighting(int[] vertexIndex, int effectCount)
        {
            // effectCount is the number of neighbours blended per vertex; zero or negative is
            // rejected before any work starts.
            if (effectCount <= 0) { throw new Exception("影响顶点数的值不正确"); }

            // Edits go into pmx while neighbour lookups read m_pmx; FromPmxS copies pmx back only
            // after the loop, and a cancel returns before that call.
            PmxS pmx = new PmxS(this.m_pmx);

            int boneCount = pmx.BoneList.Count;
            int[] mirrorBoneIndex = new int[boneCount];

            // Used as a table indexed by bone index whose entry is the opposite-side bone, or
            // negative when there is none.
            mirrorBoneIndex = CE.GetMirrorBoneIndex(pmx.BoneList, -1.0f);

            int length = vertexIndex.Length;
            for (int i = 0; i < length; i++)
            {
                int index = vertexIndex[i];
                // When SafeGet yields null the index is skipped, and no WeightLoop event is raised
                // for it.
                PmxVertex vertex = pmx.VertexList.SafeGet(index);
                if (vertex != null)
                {
                    // Flipping X puts the vertex at its mirror position, so the neighbours found
                    // lie on the opposite side; a vertex on X = 0 stays where it is and is kept
                    // out of its own neighbour set by its index.
                    vertex.Position.X = -vertex.Position.X;
                    this.WeightVertex(vertex, effectCount, index);

                    // The blended weights name opposite-side bones, so each slot is remapped to
                    // its mirror bone; a slot whose bone is negative or has no mirror entry gets
                    // bone -1 while its Value is left as it was.
                    for (int w = 0; w < 4; w++)
                    {
                        int bi = vertex.Weight[w].Bone;
                        vertex.Weight[w].Bone = -1;
                        if (bi >= 0 && mirrorBoneIndex[bi] >= 0)
                        {
                            vertex.Weight[w].Bone = mirrorBoneIndex[bi];
                        }
                    }

                    // Restores the original X so that only the weights change.
                    vertex.Position.X = -vertex.Position.X;
                    if (this.WeightLoop != null)
                    {
                        WeightLoopEventArgs e = new WeightLoopEventArgs(length, i, false);
                        this.WeightLoop(this, e);
                        // Returning here skips both FromPmxS and WeightLoopEnd.
                        if (e.Cancel == true) { return false; }
                    }
                }
            }
            this.m_pmx.FromPmxS(pmx);
            if (this.WeightLoopEnd != null)
            {
                this.WeightLoopEnd(this, new WeightLoopEventArgs());
            }
            return true;
        }


        /// <summary>
        /// Replaces the vertex's four weight slots and its Deform with the blend of the count
        /// nearest usable vertices to its current position; when no usable neighbour exists the
        /// vertex is left unchanged. SDEF is cleared and NormalizeWeight(true) runs after the copy.
        /// </summary>
        public void WeightVertex(PmxVertex vertex, int count, int vertexIndex)
        {
            List<VertexDistance> distList = this.GetNearVertex(vertex, count, vertexIndex);

            PmxVertex nearVertex = this.NormalizeBoneWeight(distList);
            if (nearVertex != null)
            {
                for (int i = 0; i < 4; i++)
                {
                    vertex.Weight[i] = nearVertex.Weight[i];
                }
                vertex.SDEF = false;
                vertex.Deform = nearVertex.Deform;
                vertex.NormalizeWeight(true);
            }
        }

        /// <summary> 获取指定顶点对指定数量的接近的顶点进行升序排序后的序列 </summary>
        private List<VertexDistance> GetNearVertex(PmxVertex vertex, int count, int vertexIndex)
        {
            List<VertexDistance> distList = new List<VertexDistance>();
            VertexDistance vertexDist;
            // curDist is the distance of the current last entry; a candidate at or beyond it
            // cannot enter the list.
            float curDist = float.MaxValue;

            // The list stays sorted ascending and holds at most count entries; the sentinel with
            // distance float.MaxValue sits at the end until count real neighbours push it out, so
            // every accepted candidate finds an insertion point.
            distList.Add(new VertexDistance(-1, curDist));

            int length = m_pmx.VertexList.Count;
            for (int globalIndex = 0; globalIndex < length; globalIndex++)
            {
                // 自身和初始值的顶点不参与加权
                if (globalIndex != vertexIndex
                    && IsInitWeightVertex(m_pmx.VertexList[globalIndex]) == false)
                {
                    vertexDist = this.GetVertexDistance(globalIndex, vertex.Position);

                    float d = vertexDist.Distance;
                    if (d < curDist)
                    {
                        // Example with count 3 and distances 5, 2, 7, 3 arriving in that order:
                        // [5,S], then [2,5,S], then [2,5,7] after the sentinel S is dropped
                        // (curDist 7), then 3 gives [2,3,5] and curDist becomes 5. A tie goes
                        // after the equal entry because the test is strict.
                        for (int i = 0; i < distList.Count; i++)
                        {
                            if (d < distList[i].Distance)
                            {
                                distList.Insert(i, vertexDist);
                                if (distList.Count > count)
                                {
                                    distList.RemoveAt(distList.Count - 1);
                                }
                                curDist = distList[distList.Count - 1].Distance;
                                break;
                            }
                        }
                    }
                }
            }

            // 删除 -1
            for (int i = distList.Count - 1; i >= 0; i--)
            {
                // The sentinel is still present only when fewer than count vertices qualified.
                if (distList[i].Index < 0)
                {
                    distList.RemoveAt(i);
                }
            }

            // 获取最近的一定数量的顶点
            List<VertexDistance> outDist = new List<VertexDistance>();
            // For count of at least 1 the list already fits; when count is 0, Math.Min trims it to
            // empty.
            length = Math.Min(count, distList.Count);
            for (int i = 0; i < length; i++)
            {
                outDist.Add(distList[i]);
            }

            return outDist;
        }

        /// <summary> 确认权重初始值的顶点 </summary>
        private bool IsInitWeightVertex(PmxVertex vertex)
        {
            // A vertex counts as unweighted when it is BDEF1 and bound fully to bone 0, compared
            // exactly to 1.0; such vertices are never used as sources.
            return vertex.Deform == PmxVertex.DeformType.BDEF1
                && vertex.Weight[0].Bone == 0 && vertex.Weight[0].Value == 1.0f;
        }


        private VertexDistance GetVertexDistance(int index, Vector3 pos)
        {
            PmxVertex v = m_pmx.VertexList[index];
            float x = v.Position.X - pos.X;
            float y = v.Position.Y - pos.Y;
            float z = v.Position.Z - pos.Z;

            // The squared distance is returned without a square root, which keeps the ordering the
            // same.
            return new VertexDistance(index, x * x + y * y + z * z);
        }

        private PmxVertex NormalizeBoneWeight(List<VertexDistance> distList)
        {
            int count = distList.Count;
            // No neighbours yields null, which WeightVertex treats as "leave unchanged".
            if (count <= 0) { return null; }

            // 只有一个的话
            if (count == 1)
            {
                // A single neighbour is copied as is, including its deform type.
                return new PmxVertex(this.m_pmx.VertexList[distList[0].Index]);
            }

            PmxVertex outVertex = new PmxVertex();

            // 影响距离最近的顶点
            float nearDist = distList[0].Distance;
            // distList is sorted, so the first entry is the nearest. At distance 0 that source
            // coincides with the query point and its weights are taken unblended, which also
            // avoids dividing by zero below.
            if (nearDist == 0.0f)
            {
                return new PmxVertex(this.m_pmx.VertexList[distList[0].Index]);
            }

            // 取得加权配分
            List<BoneWeight> weightList = new List<BoneWeight>();
            Dictionary<int, int> boneDic = new Dictionary<int, int>();
            for (int i = 0; i < count; i++)
            {
                VertexDistance vertexDist = distList[i];
                // Each neighbour's weights are scaled by the nearest squared distance over its
                // own, so the nearest gets 1; squared distances 1, 2 and 4 give factors 1, 0.5 and
                // 0.25, an inverse-square falloff.
                float weightDist = nearDist / vertexDist.Distance;
                PmxVertex curVertex = this.m_pmx.VertexList[vertexDist.Index];
                for (int b = 0; b < 4; b++)
                {
                    int bi = curVertex.Weight[b].Bone;
                    if (bi >= 0)
                    {
                        int targetIndex = -1;

                        // boneDic maps a bone index to its slot in weightList, so a bone used by
                        // several neighbours gets one summed total; negative bone indices are
                        // skipped.
                        if (boneDic.ContainsKey(bi))
                        {
                            targetIndex = boneDic[bi];
                        }
                        else
                        {
                            weightList.Add(new BoneWeight(bi));
                            targetIndex = weightList.Count - 1;
                            boneDic.Add(bi, targetIndex);
                        }

                        if (vertexDist.Distance != 0.0f) // 重合了
                        {
                            float nowWeight = curVertex.Weight[b].Value * weightDist;
                            {
                                weightList[targetIndex].Weight += nowWeight;
                            }
                        }
                        else
                        {
                            weightList[targetIndex].Weight += curVertex.Weight[b].Value;
                        }
                    }
                }
            }

            // 降序对齐
            weightList.Sort(new Comparison<BoneWeight>(BoneWeight.WeightCompare));

            // 格式化配分
            outVertex.ClearWeight();
            // If every neighbour slot had a negative bone, weightList is empty and the cleared
            // vertex is returned.
            if (weightList.Count > 0)
            {
                if (weightList.Count == 1)
                {
                    // A single bone takes the full weight.
                    outVertex.Weight[0].Bone = weightList[0].BoneIndex;
                    outVertex.Weight[0].Value = 1.0f;
                    outVertex.UpdateDeformType();
                }
                else if (weightList.Count == 2)
                {
                    outVertex.Weight[0].Bone = weightList[0].BoneIndex;
                    outVertex.Weight[0].Value = weightList[0].Weight;
                    outVertex.Weight[1].Bone = weightList[1].BoneIndex;
                    outVertex.Weight[1].Value = weightList[1].Weight;
                    outVertex.NormalizeWeightSum(false);
                    outVertex.UpdateDeformType();
                }
                else
                {
                    // Only the four heaviest bones fit the slots, and lighter ones are dropped
                    // before NormalizeWeightSum is applied. For example, totals 0.9, 0.6, 0.3,
                    // 0.15 and 0.05 keep the first four.
                    int m = Math.Min(weightList.Count, 4);
                    for (int i = 0; i < m; i++)
                    {
                        outVertex.Weight[i].Bone = weightList[i].BoneIndex;
                        outVertex.Weight[i].Value = weightList[i].Weight;
                    }
                    outVertex.NormalizeWeightSum(false);
                    outVertex.UpdateDeformType();
                }
            }

            return outVertex;
        }
    }
}
