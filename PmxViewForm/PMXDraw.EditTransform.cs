/*
 * Applies interactive edits to the loaded model's vertices, bones, rigid bodies, joints and anchor
 * vertices: rotation, scaling, movement along a normal or fixed axis, UV translation, rotation and
 * scaling, and per-element weighted moves. Most edits come as a pair. A public wrapper checks the
 * matching Begin flag of the m_seq snapshot and calls an array-based worker, which rewrites each
 * indexed element from its snapshot value, so every argument is the total change since the
 * snapshot and not a step. Wrappers return false when no snapshot exists and raise the matching
 * SequenceFlags entry only for a non-neutral argument; the _Mirror variants feed m_seqMirror's
 * snapshot to the same worker and touch no flags. The remaining members mirror the selection into
 * new objects with undo records, add a bone morph, and expose a handle-edit switch that raises an
 * event on change.
 */
using System;
using System.Collections.Generic;
using SlimDX;
using System.Windows.Forms;

using PmxLib;
using PmxEditor;

namespace PmxViewForm
{
    partial class PMXDraw : IDisposable
    {
        #region 編集
        #region ボーン
        /// <summary>
        /// Applies the total transform m to each joint listed in index, reading the snapshot arrays
        /// by position, so beginPos[i] and beginRot[i] belong to index[i]. The position goes
        /// through TransformCoordinate. The orientation is the snapshot rotation followed by m,
        /// converted back to Z-X-Y Euler angles. Because every call starts from the snapshot,
        /// calling it twice with the same m gives the same pose instead of rotating twice.
        /// </summary>
        public void RotateJoint(Matrix m, Vector3[] beginPos, Matrix[] beginRot, int[] index)
        {
            for (int i = 0; i < index.Length; i++)
            {
                int jind = index[i];
                PmxJoint jo = m_pmx.JointList[jind];

                jo.Position = Vector3.TransformCoordinate(beginPos[i], m);
                // The operand order matters: the joint's own starting rotation comes first and the
                // edit second, and swapping them gives a different orientation whenever the two
                // rotations do not commute.
                Matrix mm = beginRot[i] * m;
                jo.Rotation = CMath.MatrixToEuler_ZXY(ref mm);
            }
        }
        /// <summary>
        /// ジョイントを回転させる
        /// </summary>
        public bool RotateJoint(Matrix m)
        {
            // Without a joint snapshot in m_seq nothing is edited, and false tells the caller the
            // edit was not applied.
            if (m_seq.BeginJoint == false)
            {
                return false;
            }
            RotateJoint(m, m_seq.JointPosition, m_seq.JointRotation, m_seq.JointIndices);

            // An identity transform leaves the joints at their snapshot state, so the change flag
            // is raised only for a real transform. It is never cleared here, so a later identity
            // call keeps an earlier true.
            if (m != Matrix.Identity)
                SequenceFlags.Joint = true;
            return true;
        }
        /// <summary>
        /// Mirror counterpart: runs the same worker on m_seqMirror's joint snapshot, returns no
        /// result and leaves SequenceFlags unchanged.
        /// </summary>
        public void RotateJoint_Mirror(Matrix m)
        {
            if (m_seqMirror.BeginJoint == false)
            {
                return;
            }
            RotateJoint(m, m_seqMirror.JointPosition, m_seqMirror.JointRotation, m_seqMirror.JointIndices);
        }
        /// <summary>
        /// Each entry of index is a packed anchor-vertex index, which FromAnchorVertexIndex splits
        /// into an anchor number fi and a slot vi. That slot gets the snapshot position transformed
        /// by m, and then UpdatePosition runs on that anchor. A second pass moves the mirror-side
        /// anchor vertices with a reflected copy of rm.
        /// </summary>
        public void RotateAnchorVertex(Matrix m, Matrix rm,
            Vector3[] beginPos, int[] index, Vector3[] beginPos_m, int[] index_m)
        {
            int fi, vi;
            for (int i = 0; i < index.Length; i++)
            {
                // A negative entry means that slot has nothing to move; skipping it keeps the
                // index array aligned with beginPos.
                if (index[i] < 0) continue;
                WeightAnchorManager.FromAnchorVertexIndex(index[i], out fi, out vi);
                m_pmx.Skeleton.AnchorManager.AnchorList[fi].Position[vi] = Vector3.TransformCoordinate(beginPos[i], m);
                m_pmx.Skeleton.AnchorManager.AnchorList[fi].UpdatePosition();
            }
            // The mirror pass runs only when the anchor manager holds at least one mirror-vertex
            // pairing.
            if (m_pmx.Skeleton.AnchorManager.MirrorVertexTable.Keys.Count > 0)
            {
                // Negating exactly the entries that have the first row or the first column, but
                // not both, equals S·rm·S with S = diag(-1,1,1,1), which is the same transform
                // reflected across the YZ plane. Example: for a rotation about Y, M13 = -sin a
                // becomes sin a and M31 flips too, so the mirror side turns by -a.
                rm.M12 = -rm.M12;
                rm.M13 = -rm.M13;
                rm.M14 = -rm.M14;
                rm.M21 = -rm.M21;
                rm.M31 = -rm.M31;
                rm.M41 = -rm.M41;
                // The reflected matrix is handed to SequenceOrigin.GetTransformWithOrigin_Mirror,
                // and its result mm, not m, moves the mirror-side positions.
                var mm = SequenceOrigin.GetTransformWithOrigin_Mirror(rm);
                // The loop is bounded by index.Length but reads index_m and beginPos_m, so those
                // arrays must be at least as long as index.
                for (int i = 0; i < index.Length; i++)
                {
                    if (index_m[i] < 0) continue;
                    WeightAnchorManager.FromAnchorVertexIndex(index_m[i], out fi, out vi);
                    m_pmx.Skeleton.AnchorManager.AnchorList[fi].Position[vi] = Vector3.TransformCoordinate(beginPos_m[i], mm);
                    m_pmx.Skeleton.AnchorManager.AnchorList[fi].UpdatePosition();
                }
            }
        }
        /// <summary>
        /// アンカー頂点を回転させる
        /// </summary>
        public bool RotateAnchorVertex(Matrix m, Matrix r)
        {
            // m moves the primary anchor vertices, and r is passed on as the matrix that gets
            // reflected for the mirror side. Only m decides the change flag.
            if (m_seq.BeginAnchorVertex == false) return false;

            RotateAnchorVertex(m, r, m_seq.AnchorVertexPosition, m_seq.AnchorVertexIndices,
                m_seq.MirrorAnchorVertexPosition, m_seq.MirrorAnchorVertexIndices);

            if (m != Matrix.Identity) SequenceFlags.AnchorVertex = true;
            return true;
        }
        #endregion

        #region スケーリング
        #region 頂点
        /// <summary>
        /// Sets each vertex position to its snapshot position transformed by m. Any affine m works
        /// here, including its translation part.
        /// </summary>
        public void ScalingVertex(Matrix m, Vector3[] beginPos, int[] index)
        {
            for (int i = 0; i < index.Length; i++)
            {
                Vector3 pos = Vector3.TransformCoordinate(beginPos[i], m);
                m_pmx.VertexList[index[i]].Position = pos;
            }
        }
        /// <summary>
        /// 絞った頂点をスケーリングする
        /// </summary>
        public bool ScalingVertex(Matrix m)
        {
            if (m_seq.BeginVertex == false)
            {
                return false;
            }
            ScalingVertex(m, m_seq.VertexPosition, m_seq.VertexIndices);
            if (m != Matrix.Identity) SequenceFlags.Vertex = true;
            return true;
        }
        /// <summary>
        /// Mirror counterpart for vertices: it uses the m_seqMirror snapshot, returns no result and
        /// sets no flag.
        /// </summary>
        public void ScalingVertex_Mirror(Matrix m)
        {
            if (m_seqMirror.BeginVertex == false)
            {
                return;
            }
            ScalingVertex(m, m_seqMirror.VertexPosition, m_seqMirror.VertexIndices);
        }
        #endregion

        #region ボーン
        /// <summary>
        /// Bone scaling reuses RotateBone with the same matrix and snapshot arrays, so bones
        /// receive exactly what RotateBone does with m.
        /// </summary>
        public void ScalingBone(Matrix m, Vector3[] beginPos, int[] index)
        {
            RotateBone(m, beginPos, index);
        }
        /// <summary>
        /// ボーンをスケーリングする
        /// </summary>
        public bool ScalingBone(Matrix m)
        {
            if (m_seq.BeginBone == false)
            {
                return false;
            }
            ScalingBone(m, m_seq.BonePosition, m_seq.BoneIndices);

            if (m != Matrix.Identity)
                SequenceFlags.Bone = true;
            return true;
        }
        /// <summary>
        /// Runs the bone worker on m_seqMirror's snapshot; silent when no mirror bone snapshot
        /// exists.
        /// </summary>
        public void ScalingBone_Mirror(Matrix m)
        {
            if (m_seqMirror.BeginBone == false)
            {
                return;
            }
            ScalingBone(m, m_seqMirror.BonePosition, m_seqMirror.BoneIndices);
        }
        #endregion

        #region 剛体
        /// <summary>
        /// Moves each body's position by m. The box size is multiplied only when m's three diagonal
        /// entries are equal. Example: a diagonal of 2,2,2 turns size (1,2,3) into (2,4,6). With a
        /// diagonal of 2,1,1, onlys stays identity and the size stays (1,2,3), while the position
        /// is still scaled unevenly.
        /// </summary>
        public void ScalingBody(Matrix m, Vector3[] beginPos, Vector3[] beginSize, int[] index)
        {
            Matrix onlys = Matrix.Identity;
            if (m.M11 == m.M22 && m.M22 == m.M33)//x,y,z共通のスケーリング
            {
                onlys.M11 = m.M11;
            }

            for (int i = 0; i < index.Length; i++)
            {
                Vector3 pos = Vector3.TransformCoordinate(beginPos[i], m);
                m_pmx.BodyList[index[i]].Position = pos;

                Vector3 sz = beginSize[i];
                // Each size component is placed on X, so TransformCoordinate with onlys yields
                // component·M11, with W staying 1. All three sizes therefore get the same factor,
                // and no rotation or translation from m reaches them.
                Vector3 vx = new Vector3(sz.X, 0f, 0f);
                Vector3 vy = new Vector3(sz.Y, 0f, 0f);
                Vector3 vz = new Vector3(sz.Z, 0f, 0f);
                Vector3 final = new Vector3(Vector3.TransformCoordinate(vx, onlys).X,
                    Vector3.TransformCoordinate(vy, onlys).X, Vector3.TransformCoordinate(vz, onlys).X);
                m_pmx.BodyList[index[i]].BoxSize = final;
            }
        }
        /// <summary>
        /// 剛体をスケーリングする
        /// </summary>
        public bool ScalingBody(Matrix m)
        {
            if (m_seq.BeginBody == false)
            {
                return false;
            }
            ScalingBody(m, m_seq.BodyPosition, m_seq.BodySize, m_seq.BodyIndices);

            if (m != Matrix.Identity)
                SequenceFlags.Body = true;
            return true;
        }
        public void ScalingBody_Mirror(Matrix m)
        {
            if (m_seqMirror.BeginBody == false)
            {
                return;
            }
            ScalingBody(m, m_seqMirror.BodyPosition, m_seqMirror.BodySize, m_seqMirror.BodyIndices);
        }
        #endregion

        #region ジョイント
        /// <summary>
        /// Joint scaling changes positions only; the joint rotation is not written.
        /// </summary>
        public void ScalingJoint(Matrix m, Vector3[] beginPos, int[] index)
        {
            for (int i = 0; i < index.Length; i++)
            {
                Vector3 pos = Vector3.TransformCoordinate(beginPos[i], m);
                m_pmx.JointList[index[i]].Position = pos;
            }
        }
        /// <summary>
        /// ジョイントをスケーリングする
        /// </summary>
        public bool ScalingJoint(Matrix m)
        {
            if (m_seq.BeginJoint == false)
            {
                return false;
            }
            ScalingJoint(m, m_seq.JointPosition, m_seq.JointIndices);

            if (m != Matrix.Identity)
                SequenceFlags.Joint = true;
            return true;
        }
        public void ScalingJoint_Mirror(Matrix m)
        {
            if (m_seqMirror.BeginJoint == false)
            {
                return;
            }
            ScalingJoint(m, m_seqMirror.JointPosition, m_seqMirror.JointIndices);
        }
        #endregion

        #region アンカー頂点
        /// <summary>
        /// Same structure as RotateAnchorVertex, but with a scaling pair. Here the mirror loop is
        /// bounded by index_m.Length, and negative packed indices are skipped on both sides.
        /// </summary>
        public void ScalingAnchorVertex(Matrix m, Matrix sm,
            Vector3[] beginPos, int[] index, Vector3[] beginPos_m, int[] index_m)
        {
            int fi, vi;
            for (int i = 0; i < index.Length; i++)
            {
                if (index[i] < 0) continue;
                WeightAnchorManager.FromAnchorVertexIndex(index[i], out fi, out vi);
                var pos = Vector3.TransformCoordinate(beginPos[i], m);
                m_pmx.Skeleton.AnchorManager.AnchorList[fi].Position[vi] = pos;
                m_pmx.Skeleton.AnchorManager.AnchorList[fi].UpdatePosition();
            }
            if (m_pmx.Skeleton.AnchorManager.MirrorVertexTable.Keys.Count > 0)
            {
                // As in the rotation case, these flips reflect sm across the YZ plane. For a pure
                // diagonal scale all six entries are zero, so the reflection leaves sm unchanged.
                sm.M12 = -sm.M12;
                sm.M13 = -sm.M13;
                sm.M14 = -sm.M14;
                sm.M21 = -sm.M21;
                sm.M31 = -sm.M31;
                sm.M41 = -sm.M41;
                var mm = SequenceOrigin.GetTransformWithOrigin_Mirror(sm);
                for (int i = 0; i < index_m.Length; i++)
                {
                    if (index_m[i] < 0) continue;
                    WeightAnchorManager.FromAnchorVertexIndex(index_m[i], out fi, out vi);
                    var pos = Vector3.TransformCoordinate(beginPos_m[i], mm);
                    m_pmx.Skeleton.AnchorManager.AnchorList[fi].Position[vi] = pos;
                    m_pmx.Skeleton.AnchorManager.AnchorList[fi].UpdatePosition();
                }
            }
        }
        /// <summary>
        /// アンカー頂点をスケーリングする
        /// </summary>
        public bool ScalingAnchorVertex(Matrix m, Matrix sm)
        {
            if (m_seq.BeginAnchorVertex == false)
            {
                return false;
            }
            ScalingAnchorVertex(m, sm, m_seq.AnchorVertexPosition, m_seq.AnchorVertexIndices,
                m_seq.MirrorAnchorVertexPosition, m_seq.MirrorAnchorVertexIndices);

            if (m != Matrix.Identity)
                SequenceFlags.AnchorVertex = true;
            return true;
        }
        #endregion
        #endregion

        #region 対象面回転
        /// <summary>
        /// TransformNormal applies m without its translation row, so only the linear part of m
        /// reaches the normals. The result is stored exactly as returned.
        /// </summary>
        public void RotateNormal(Matrix m, Vector3[] beginNorm, int[] index)
        {
            for (int i = 0; i < index.Length; i++)
            {
                int ind = index[i];
                m_pmx.VertexList[ind].Normal = Vector3.TransformNormal(beginNorm[i], m);
            }
        }
        /// <summary>
        /// Normal edits share the vertex change flag with position and UV edits.
        /// </summary>
        public bool RotateNormal(Matrix m)
        {
            if (m_seq.BeginVertex == false)
            {
                return false;
            }
            RotateNormal(m, m_seq.VertexNormal, m_seq.VertexIndices);
            if (m != Matrix.Identity) SequenceFlags.Vertex = true;
            return true;
        }
        public void RotateNormal_Mirror(Matrix m)
        {
            if (m_seqMirror.BeginVertex == false)
            {
                return;
            }
            RotateNormal(m, m_seqMirror.VertexNormal, m_seqMirror.VertexIndices);
        }
        #endregion

        #region N軸移動
        /// <summary>
        /// Moves each vertex along its own snapshot normal: position = begin + dv·normal. Example:
        /// begin (1,1,1), normal (0,1,0) and dv 2 give (1,3,1). The normal is used as stored, so
        /// its length scales the distance.
        /// </summary>
        public void NAxisTranslateVertex(float dv, Vector3[] beginPos, Vector3[] beginNorm, int[] index)
        {
            for (int i = 0; i < index.Length; i++)
            {
                int ind = index[i];
                m_pmx.VertexList[ind].Position = beginPos[i] + dv * beginNorm[i];
            }
        }
        /// <summary>
        /// Fixed-direction variant: every vertex moves by dv along the same dir, so the selection
        /// keeps its shape.
        /// </summary>
        public void NAxisTranslateVertexFix(float dv, Vector3[] beginPos, Vector3 dir, int[] index)
        {
            for (int i = 0; i < index.Length; i++)
            {
                int ind = index[i];
                m_pmx.VertexList[ind].Position = beginPos[i] + dv * dir;
            }
        }
        /// <summary>
        /// 法線方向に頂点を動かす
        /// </summary>
        public bool NAxisTranslateVertex(float dv, bool fix)
        {
            if (m_seq.BeginVertex == false)
            {
                return false;
            }
            // fix chooses between the shared FixNAxis direction and each vertex's snapshot normal.
            if (fix)
            {
                NAxisTranslateVertexFix(dv, m_seq.VertexPosition, FixNAxis, m_seq.VertexIndices);
            }
            else
            {
                NAxisTranslateVertex(dv, m_seq.VertexPosition, m_seq.VertexNormal, m_seq.VertexIndices);
            }
            if (dv != 0) SequenceFlags.Vertex = true;
            return true;
        }
        /// <summary>
        /// On the mirror side, the fixed axis is reflected and the per-vertex normals are used as
        /// stored in the mirror snapshot.
        /// </summary>
        public void NAxisTranslateVertex_Mirror(float dv, bool fix)
        {
            if (m_seqMirror.BeginVertex == false)
            {
                return;
            }
            if (fix)
            {
                Vector3 vf = FixNAxis;
                // Negating X reflects the axis across the YZ plane: (0.6,0.8,0) becomes
                // (-0.6,0.8,0).
                vf.X = -vf.X;
                NAxisTranslateVertexFix(dv, m_seqMirror.VertexPosition, vf, m_seqMirror.VertexIndices);
            }
            else
            {
                NAxisTranslateVertex(dv, m_seqMirror.VertexPosition, m_seqMirror.VertexNormal, m_seqMirror.VertexIndices);
            }
        }

        /// <summary>
        /// ボーンをN軸移動する
        /// </summary>
        public bool NAxisTranslateBone(float dv, bool fix)
        {
            if (m_seq.BeginBone == false)
            {
                return false;
            }
            // Only the fixed-axis mode is handled for bones; without fix nothing moves and false
            // is returned. The body and joint versions below follow the same rule.
            if (fix == false) return false;

            int[] ind = m_seq.BoneIndices;
            for (int i = 0; i < ind.Length; i++)
            {
                int ii = ind[i];
                // The snapshot position at i pairs with bone ind[i], and dv is measured from that
                // position, not from the current one.
                m_pmx.BoneList[ii].Position = m_seq.BonePosition[i] + dv * FixNAxis;
            }
            if (dv != 0) SequenceFlags.Bone = true;
            return true;
        }
        /// <summary>
        /// Mirror bones move along FixNAxis with X negated. A non-fixed request returns without
        /// moving anything.
        /// </summary>
        public void NAxisTranslateBone_Mirror(float dv, bool fix)
        {
            if (m_seqMirror.BeginBone == false)
            {
                return;
            }
            if (fix == false) return;

            var ind = m_seqMirror.BoneIndices;
            Vector3 vf = FixNAxis;
            vf.X = -vf.X;
            for (int i = 0; i < ind.Length; i++)
            {
                int ii = ind[i];
                m_pmx.BoneList[ii].Position = m_seqMirror.BonePosition[i] + dv * vf;
            }
        }

        /// <summary>
        /// 剛体を法線方向に移動する
        /// </summary>
        public bool NAxisTranslateBody(float dv, bool fix)
        {
            if (m_seq.BeginBody == false)
            {
                return false;
            }
            // The non-fixed mode is rejected for bodies, just as it is for bones.
            if (fix == false) return false;

            int[] ind = m_seq.BodyIndices;
            for (int i = 0; i < ind.Length; i++)
            {
                int ii = ind[i];
                m_pmx.BodyList[ii].Position = m_seq.BodyPosition[i] + dv * FixNAxis;
            }
            if (dv != 0) SequenceFlags.Body = true;
            return true;
        }
        /// <summary>
        /// Mirror bodies use the X-negated fixed axis and m_seqMirror's snapshot positions.
        /// </summary>
        public void NAxisTranslateBody_Mirror(float dv, bool fix)
        {
            if (m_seqMirror.BeginBody == false)
            {
                return;
            }
            if (fix == false) return;

            int[] ind = m_seqMirror.BodyIndices;
            Vector3 vf = FixNAxis;
            vf.X = -vf.X;
            for (int i = 0; i < ind.Length; i++)
            {
                int ii = ind[i];
                m_pmx.BodyList[ii].Position = m_seqMirror.BodyPosition[i] + dv * vf;
            }
        }

        /// <summary>
        /// ジョイントを法線方向に移動する
        /// </summary>
        public bool NAxisTranslateJoint(float dv, bool fix)
        {
            if (m_seq.BeginJoint == false)
            {
                return false;
            }
            // The non-fixed mode is rejected for joints as well.
            if (fix == false) return false;

            int[] ind = m_seq.JointIndices;
            for (int i = 0; i < ind.Length; i++)
            {
                int ii = ind[i];
                m_pmx.JointList[ii].Position = m_seq.JointPosition[i] + dv * FixNAxis;
            }
            if (dv != 0) SequenceFlags.Joint = true;
            return true;
        }
        /// <summary>
        /// Mirror joints use the X-negated fixed axis, and only when fix is set.
        /// </summary>
        public void NAxisTranslateJoint_Mirror(float dv, bool fix)
        {
            if (m_seqMirror.BeginJoint == false)
            {
                return;
            }
            if (fix == false) return;

            int[] ind = m_seqMirror.JointIndices;
            Vector3 vf = FixNAxis;
            vf.X = -vf.X;
            for (int i = 0; i < ind.Length; i++)
            {
                int ii = ind[i];
                m_pmx.JointList[ii].Position = m_seqMirror.JointPosition[i] + dv * vf;
            }
        }
        #endregion

        #region UV変更
        #region UV頂点移動
        /// <summary>
        /// 頂点なら絞った頂点のUV座標を移動する
        /// 移動距離はUVの割合で指定、絞った頂点の範囲は0～1に制限
        /// </summary>
        public void TranslateUV(Vector2 dv, Vector2[] begin, int[] index)
        {
            // The lower UV bound is -1 when UVRangeExpand is set and 0 otherwise; the upper bound
            // is always 1.
            float mine = UVRangeExpand ? -1 : 0;
            int pcount = index.Length;
            float[] xx = new float[pcount], yy = new float[pcount];
            float maxx = float.MinValue, minx = float.MaxValue, maxy = float.MinValue, miny = float.MaxValue;
            for (int i = 0; i < pcount; i++)
            {
                // Each UV moves by dv from its snapshot. With UVLoop false, each coordinate is
                // then clamped into [mine, 1].
                xx[i] = begin[i].X + dv.X;
                yy[i] = begin[i].Y + dv.Y;
                if (UVLoop == false)
                {
                    xx[i] = Math.Max(xx[i], mine);
                    xx[i] = Math.Min(xx[i], 1f);
                    yy[i] = Math.Max(yy[i], mine);
                    yy[i] = Math.Min(yy[i], 1f);
                }
                // The extents are taken after clamping, so with UVLoop false they never leave
                // [mine, 1].
                maxx = Math.Max(maxx, xx[i]);
                minx = Math.Min(minx, xx[i]);
                maxy = Math.Max(maxy, yy[i]);
                miny = Math.Min(miny, yy[i]);
            }
            //端で広がってしまう場合は、UV座標値-1にして内側に持ってくるようにする
            if (0 < dv.X && 1 < maxx)
            {
                // Because clamping keeps values within range, this wrap can only trigger when
                // UVLoop is true. The whole selection shifts by one unit so it stays together.
                // Example: snapshot x values 0.8 and 0.5 with dv.X 0.3 give 1.1 and 0.8; since
                // maxx 1.1 > 1, they become 0.1 and -0.2.
                for (int i = 0; i < pcount; i++)
                    xx[i]--;
            }
            // Leftward counterpart. With mine 0, x values of -0.1 and 0.4 both gain 1 and become
            // 0.9 and 1.4.
            if (dv.X < 0 && minx < mine)
            {
                for (int i = 0; i < pcount; i++)
                    xx[i]++;
            }
            // The same one-unit wrap is applied to V when moving up past 1.
            if (0 < dv.Y && 1 < maxy)
            {
                for (int i = 0; i < pcount; i++)
                    yy[i]--;
            }
            // The same wrap is applied to V when moving down below mine.
            if (dv.Y < 0 && miny < mine)
            {
                for (int i = 0; i < pcount; i++)
                    yy[i]++;
            }
            // The final UVs are written through SetCurUV by vertex index.
            for (int i = 0; i < pcount; i++)
            {
                int pi = index[i];
                SetCurUV(pi, new Vector2(xx[i], yy[i]));
            }
        }
        /// <summary>
        /// Returns false without a vertex snapshot. Any nonzero component of dv raises the vertex
        /// change flag.
        /// </summary>
        public bool TranslateUV(Vector2 dv)
        {
            if (m_seq.BeginVertex == false)
            {
                return false;
            }
            TranslateUV(dv, m_seq.VertexUV, m_seq.VertexIndices);
            if (dv.X != 0 || dv.Y != 0) SequenceFlags.Vertex = true;
            return true;
        }
        public void TranslateUV_Mirror(Vector2 dv)
        {
            if (m_seqMirror.BeginVertex == false)
            {
                return;
            }
            TranslateUV(dv, m_seqMirror.VertexUV, m_seqMirror.VertexIndices);
        }
        #endregion

        #region UV面回転
        /// <summary>
        /// 絞った頂点のUV座標を回転移動する
        /// 移動距離はUVの割合で指定、絞った頂点の範囲は0～1に制限
        /// </summary>
        public void RotateUV(float r, Vector2 org, Vector2[] begin, int[] index)
        {
            float mine = UVRangeExpand ? -1 : 0;
            int pcount = index.Length;
            float[] xx = new float[pcount], yy = new float[pcount];
            float maxx = float.MinValue, minx = float.MaxValue, maxy = float.MinValue, miny = float.MaxValue;
            // The cosine and sine are computed once and shared by every vertex.
            float c = (float)Math.Cos(r), s = (float)Math.Sin(r);
            for (int i = 0; i < pcount; i++)
            {
                // Rotates around org: shift to org, apply a standard 2D rotation, then shift back.
                // Example: r = π/2, org (0.5,0.5) and begin (1,0.5) give px 0.5, py 0, c 0, s 1,
                // so the result is (0.5, 1.0).
                float px = begin[i].X - org.X, py = begin[i].Y - org.Y;
                xx[i] = px * c - py * s + org.X;
                yy[i] = px * s + py * c + org.Y;
                // Clamping is done per coordinate after rotating. Unlike TranslateUV, there is no
                // whole-selection shift afterwards, so with UVLoop false points past an edge are
                // pinned to it.
                if (UVLoop == false)
                {
                    xx[i] = Math.Max(xx[i], mine);
                    xx[i] = Math.Min(xx[i], 1f);
                    yy[i] = Math.Max(yy[i], mine);
                    yy[i] = Math.Min(yy[i], 1f);
                }
                maxx = Math.Max(maxx, xx[i]);
                minx = Math.Min(minx, xx[i]);
                maxy = Math.Max(maxy, yy[i]);
                miny = Math.Min(miny, yy[i]);
            }
            for (int i = 0; i < pcount; i++)
            {
                int pi = index[i];
                SetCurUV(pi, new Vector2(xx[i], yy[i]));
            }
        }
        /// <summary>
        /// Any nonzero angle raises the vertex change flag.
        /// </summary>
        public bool RotateUV(float r, Vector2 org)
        {
            if (m_seq.BeginVertex == false)
            {
                return false;
            }
            RotateUV(r, org, m_seq.VertexUV, m_seq.VertexIndices);
            if (r != 0) SequenceFlags.Vertex = true;
            return true;
        }
        public void RotateUV_Mirror(float r, Vector2 org)
        {
            if (m_seqMirror.BeginVertex == false)
            {
                return;
            }
            RotateUV(r, org, m_seqMirror.VertexUV, m_seqMirror.VertexIndices);
        }
        #endregion

        #region UV面スケーリング
        /// <summary>
        /// 絞った頂点のUV座標を拡大縮小する
        /// 移動距離はUVの割合で指定、絞った頂点の範囲は0～1に制限
        /// </summary>
        public void ScalingUV(Vector2 s, Vector2 org, Vector2[] begin, int[] index)
        {
            float mine = UVRangeExpand ? -1 : 0;
            int pcount = index.Length;
            float[] xx = new float[pcount], yy = new float[pcount];
            float maxx = float.MinValue, minx = float.MaxValue, maxy = float.MinValue, miny = float.MaxValue;
            for (int i = 0; i < pcount; i++)
            {
                // Scales around org as (begin - org)·s + org. Example: s (2,2), org (0.5,0.5) and
                // begin (0.75,0.5) give (1.0,0.5). A begin of (0.9,0.5) would reach 1.3 and be
                // clamped to 1 unless UVLoop is set.
                xx[i] = ((begin[i].X - org.X) * s.X) + org.X;
                yy[i] = ((begin[i].Y - org.Y) * s.Y) + org.Y;
                if (UVLoop == false)
                {
                    xx[i] = Math.Max(xx[i], mine);
                    xx[i] = Math.Min(xx[i], 1f);
                    yy[i] = Math.Max(yy[i], mine);
                    yy[i] = Math.Min(yy[i], 1f);
                }
                maxx = Math.Max(maxx, xx[i]);
                minx = Math.Min(minx, xx[i]);
                maxy = Math.Max(maxy, yy[i]);
                miny = Math.Min(miny, yy[i]);
            }
            for (int i = 0; i < pcount; i++)
            {
                int pi = index[i];
                SetCurUV(pi, new Vector2(xx[i], yy[i]));
            }
        }
        public bool ScalingUV(Vector2 s, Vector2 org)
        {
            if (m_seq.BeginVertex == false)
            {
                return false;
            }
            ScalingUV(s, org, m_seq.VertexUV, m_seq.VertexIndices);
            // A factor of (1,1) leaves every UV at its snapshot, so the flag is raised only when
            // either factor differs from 1.
            if (s.X != 1 || s.Y != 1) SequenceFlags.Vertex = true;
            return true;
        }
        public void ScalingUV_Mirror(Vector2 s, Vector2 org)
        {
            if (m_seqMirror.BeginVertex == false)
            {
                return;
            }
            ScalingUV(s, org, m_seqMirror.VertexUV, m_seqMirror.VertexIndices);
        }
        #endregion
        #endregion

        #region ウェイト付き移動
        #region 頂点ウェイト付移動
        /// <summary>
        /// cf holds one coefficient per entry of index. Each vertex moves by dv scaled by its
        /// coefficient, measured from its snapshot. Example: begin (0,0,0), dv (2,0,0) and cf 0.5
        /// give (1,0,0), while a coefficient of 0 keeps the vertex fixed.
        /// </summary>
        public void UbMoveVertex(Vector3 dv, Vector3[] beginPos, int[] index, float[] cf)
        {
            for (int i = 0; i < index.Length; i++)
            {
                int ind = index[i];
                m_pmx.VertexList[ind].Position = beginPos[i] + dv * cf[i];
            }
        }
        /// <summary>
        /// ウェイト付きで頂点を移動する
        /// </summary>
        public bool UbMoveVertex(Vector3 dv)
        {
            if (m_seq.BeginVertex == false)
            {
                return false;
            }
            // The coefficients come from the same m_seq snapshot as the positions, so all three
            // arrays stay aligned.
            UbMoveVertex(dv, m_seq.VertexPosition, m_seq.VertexIndices, m_seq.UbMoveCf_Vertex);
            if (dv.X != 0 || dv.Y != 0 || dv.Z != 0) SequenceFlags.Vertex = true;
            return true;
        }
        /// <summary>
        /// The mirror side uses its own positions, indices and coefficients from m_seqMirror, so
        /// the weights can differ from the primary side.
        /// </summary>
        public void UbMoveVertex_Mirror(Vector3 dv)
        {
            if (m_seqMirror.BeginVertex == false)
            {
                return;
            }
            UbMoveVertex(dv, m_seqMirror.VertexPosition, m_seqMirror.VertexIndices, m_seqMirror.UbMoveCf_Vertex);
        }
        #endregion
        #region ボーンウェイト付移動
        /// <summary>
        /// The same weighted formula is applied to bone positions.
        /// </summary>
        public void UbMoveBone(Vector3 dv, Vector3[] beginPos, int[] index, float[] cf)
        {
            for (int i = 0; i < index.Length; i++)
            {
                int ind = index[i];
                m_pmx.BoneList[ind].Position = beginPos[i] + dv * cf[i];
            }
        }
        /// <summary>
        /// ウェイト付きでボーンを移動する
        /// </summary>
        public bool UbMoveBone(Vector3 dv)
        {
            if (m_seq.BeginBone == false)
            {
                return false;
            }
            UbMoveBone(dv, m_seq.BonePosition, m_seq.BoneIndices, m_seq.UbMoveCf_Bone);
            if (dv.X != 0 || dv.Y != 0 || dv.Z != 0) SequenceFlags.Bone = true;
            return true;
        }
        public void UbMoveBone_Mirror(Vector3 dv)
        {
            if (m_seqMirror.BeginBone == false)
            {
                return;
            }
            UbMoveBone(dv, m_seqMirror.BonePosition, m_seqMirror.BoneIndices, m_seqMirror.UbMoveCf_Bone);
        }
        #endregion
        #region 剛体ウェイト付移動
        /// <summary>
        /// The same weighted formula is applied to rigid body positions.
        /// </summary>
        public void UbMoveBody(Vector3 dv, Vector3[] beginPos, int[] index, float[] cf)
        {
            for (int i = 0; i < index.Length; i++)
            {
                int ind = index[i];
                m_pmx.BodyList[ind].Position = beginPos[i] + dv * cf[i];
            }
        }
        /// <summary>
        /// ウェイト付きで剛体を移動する
        /// </summary>
        public bool UbMoveBody(Vector3 dv)
        {
            if (m_seq.BeginBody == false)
            {
                return false;
            }
            UbMoveBody(dv, m_seq.BodyPosition, m_seq.BodyIndices, m_seq.UbMoveCf_Body);
            if (dv.X != 0 || dv.Y != 0 || dv.Z != 0) SequenceFlags.Body = true;
            return true;
        }
        public void UbMoveBody_Mirror(Vector3 dv)
        {
            if (m_seqMirror.BeginBody == false)
            {
                return;
            }
            UbMoveBody(dv, m_seqMirror.BodyPosition, m_seqMirror.BodyIndices, m_seqMirror.UbMoveCf_Body);
        }
        #endregion
        #region ジョイントウェイト付移動
        /// <summary>
        /// The same weighted formula is applied to joint positions.
        /// </summary>
        public void UbMoveJoint(Vector3 dv, Vector3[] beginPos, int[] index, float[] cf)
        {
            for (int i = 0; i < index.Length; i++)
            {
                int ind = index[i];
                m_pmx.JointList[ind].Position = beginPos[i] + dv * cf[i];
            }
        }
        /// <summary>
        /// ウェイト付きでジョイントを移動する
        /// </summary>
        public bool UbMoveJoint(Vector3 dv)
        {
            if (m_seq.BeginJoint == false)
            {
                return false;
            }
            UbMoveJoint(dv, m_seq.JointPosition, m_seq.JointIndices, m_seq.UbMoveCf_Joint);
            if (dv.X != 0 || dv.Y != 0 || dv.Z != 0) SequenceFlags.Joint = true;
            return true;
        }
        public void UbMoveJoint_Mirror(Vector3 dv)
        {
            if (m_seqMirror.BeginJoint == false)
            {
                return;
            }
            UbMoveJoint(dv, m_seqMirror.JointPosition, m_seqMirror.JointIndices, m_seqMirror.UbMoveCf_Joint);
        }
        #endregion
        #endregion
        #endregion

        #region Mirror
        /// <summary>
        /// Mirrors the selected vertices, faces, bones, bodies and joints inside a single
        /// EditWithRefIndex call. Each category that has a selection first appends its undo buffer
        /// to bufList, then calls its CE.AddMirror... method. Tables returned by earlier steps link
        /// the later ones: vertex pairs feed face mirroring, bone pairs feed body mirroring, and
        /// body pairs feed joint mirroring. When bones or bodies were not mirrored in this call,
        /// the pairing is rebuilt from the model's existing lists.
        /// </summary>
        public void CreateSelectedMirrorObject()
        {
            // The lambda fills bufList, and it is read after EditWithRefIndex returns.
            var bufList = new List<LegacyUndoBuffer>();
            // Each table stays null until its category runs; later steps test for null.
            Dictionary<PmxVertex, PmxVertex> mvTable = null;
            Dictionary<PmxBone, PmxBone> mbTable = null;
            Dictionary<PmxBody, PmxBody> mbdTable = null;

            m_pmx.EditWithRefIndex((pmx) =>
            {
                //頂点
                if (EnableSelect_Vertex)
                {
                    var inds = GetSelectedIndices(SelectObjectType.Vertex, true);
                    if (inds.Length > 0)
                    {
                        // The undo group is built before AddMirrorVertex runs, so it is created
                        // from the model as it stands before the new vertices exist.
                        bufList.Add(m_undoManager.CreateGroupBuffer(
                            m_undoManager.ConvertUndoBuffer(LegacyUndoType.CreateVertex, -1),//新規頂点を記録
                            m_undoManager.ConvertUndoBuffer(LegacyUndoType.AddMorph, -1)
                        ));
                        mvTable = CE.AddMirrorVertex(pmx, inds, true);
                    }

                    //面 表示面を対象にする
                    if (EnableSelect_Face)
                    {
                        inds = GetSelectedIndices(SelectObjectType.Face, true);
                        // Faces are mirrored only when vertices were mirrored in this same call,
                        // because AddMirrorFace needs mvTable. A face selection with no selected
                        // vertices adds nothing.
                        if (inds.Length > 0 && mvTable != null)
                        {
                            bufList.Add(m_undoManager.CreateGroupBuffer(
                                m_undoManager.ConvertUndoBuffer(LegacyUndoType.ModifyFace, -1),
                                m_undoManager.ConvertUndoBuffer(LegacyUndoType.SizeMaterialFace, 0),
                                m_undoManager.ConvertUndoBuffer(LegacyUndoType.ModifyMaterialFace, -1)
                            ));
                            pmx.CreateMaterialFace();
                            var faces = CE.EnumSelectedMaterialFaces(pmx, inds);
                            CE.AddMirrorFace(pmx, mvTable, faces);//面ミラー追加。ただし特殊UV,SDEFは考慮しない
                            pmx.NormalizeFace(null);
                        }
                    }
                }

                //ボーン
                if (EnableSelect_Bone)
                {
                    var inds = GetSelectedIndices(SelectObjectType.Bone, true);
                    if (inds.Length > 0)
                    {
                        bufList.Add(m_undoManager.ConvertUndoBuffer(LegacyUndoType.CreateBone, -1));
                        // mbTable pairs each selected bone with the bone AddMirrorBone created for
                        // it, and the body step uses this pairing.
                        mbTable = CE.AddMirrorBone(pmx, inds);
                    }
                }

                //剛体 ボーンへの関連付けが不要なら関数内で自動で追加すること
                if (EnableSelect_Body)
                {
                    var inds = GetSelectedIndices(SelectObjectType.Body, true);
                    if (inds.Length > 0)
                    {
                        bufList.Add(m_undoManager.ConvertUndoBuffer(LegacyUndoType.CreateBody, -1));
                        //ボーンのミラーを参照していなければ新規作成
                        if (mbTable == null)
                        {
                            // GetMirrorBoneIndex returns one entry per bone. A non-negative entry
                            // is taken as that bone's partner index, and negative ones are
                            // skipped. Example: [2,-1,0] maps bone 0 to 2 and bone 2 to 0, and
                            // adds nothing for bone 1. Each i is a distinct key, so Add never
                            // meets a duplicate.
                            var mboneIndex = CE.GetMirrorBoneIndex(pmx.BoneList, 0f);
                            mbTable = new Dictionary<PmxBone, PmxBone>();
                            for (int i = 0; i < mboneIndex.Length; i++)
                                if (mboneIndex[i] >= 0)
                                    mbTable.Add(pmx.BoneList[i], pmx.BoneList[mboneIndex[i]]);
                        }
                        mbdTable = CE.AddMirrorBody(pmx, mbTable, inds);
                    }
                }

                //ジョイント 剛体へ
                if (EnableSelect_Joint)
                {
                    var inds = GetSelectedIndices(SelectObjectType.Joint, true);
                    if (inds.Length > 0)
                    {
                        bufList.Add(m_undoManager.ConvertUndoBuffer(LegacyUndoType.CreateJoint, -1));
                        if (mbdTable == null)
                        {
                            // The body pairing is rebuilt the same way from GetMirrorBodyIndex
                            // when no bodies were mirrored in this call.
                            var mBodyIndex = CE.GetMirrorBodyIndex(pmx.BodyList, 0f);
                            mbdTable = new Dictionary<PmxBody, PmxBody>();
                            for (int i = 0; i < mBodyIndex.Length; i++)
                                if (mBodyIndex[i] >= 0)
                                    mbdTable.Add(pmx.BodyList[i], pmx.BodyList[mBodyIndex[i]]);
                        }
                        // AddMirrorJoint receives the body pairing, either from this call's body
                        // step or from the rebuilt table above.
                        CE.AddMirrorJoint(pmx, mbdTable, inds);
                    }
                }
            }, PmxEditor.PmxObjectIndexManager.ObjectType.Vertex);//反転で上を向く頂点があるのでボーン結果もあわせて更新する

            // When no category acted, neither the IK refresh nor any undo entry happens. Otherwise
            // every collected buffer goes to SetUndo in a single call.
            if (bufList.Count > 0)
            {
                Pmx.UpdateBoneIKKind();
                m_undoManager.SetUndo(bufList.ToArray());
            }
        }
        #endregion

        #region Create
        /// <summary>
        /// ボーンモーフを追加する。
        /// </summary>
        /// <param name="m">ボーンモーフの値。このインスタンスがmorphListに入る。</param>
        public void AddBoneMorph(PmxMorph m)
        {
            // Returns quietly when there is no undo manager or no morph, so a morph is never added
            // without an undo record.
            if (m_undoManager == null || m == null) return;
            // The undo entry is recorded before the morph list changes.
            m_undoManager.SetUndo(LegacyUndoType.AddMorph, -1);

            Pmx.MorphList.Add(m);
            // The model is refreshed after the list changes, so the new morph takes part in the
            // update.
            UpdateModel();
        }
        #endregion

        #region 操作モードイベント
        /// <summary>
        /// 物理ハンドルを編集可能か
        /// </summary>
        public bool EnableHandleEdit
        {
            // The property is backed by m_enableHandleEdit.
            get { return m_enableHandleEdit; }
            set
            {
                // Assigning the current value returns early, so the event fires only on a real
                // change. It fires after the field is updated, so handlers reading the property
                // see the new value.
                if (m_enableHandleEdit == value) return;
                m_enableHandleEdit = value;
                if (m_enableHandleEditChanged != null) m_enableHandleEditChanged(this, EventArgs.Empty);//値が変更されたイベント
            }
        }
        #endregion
    }
}
