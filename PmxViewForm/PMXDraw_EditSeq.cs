/*
 * Drives interactive edit sequences on the loaded PMX model held in m_pmx. BeginSeq prepares
 * m_seq, and m_seqMirror when mirroring is on, and the Seq* methods read the start positions,
 * normals and rotations stored in them. Each Seq* step recomputes model values from those start
 * values plus the current offset or matrix, so it does not add to the previous step. Each Seq*
 * method sends every selected element kind to a low-level helper, records in an UpdatedEventArgs
 * which kinds were handled, and can call UpdateModel_Group. CreatePreUndoBuffer and
 * SetPreUndoBuffer capture a before-edit snapshot in m_undoBuffer and register it. SequenceFlags
 * records which kinds actually moved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PmxLib;
using PmxEditor;
using SlimDX;

namespace PmxViewForm
{
    // Pmxモデル編集関係
    partial class PMXDraw 
    {
        // メンバ変数
        #region Member

        // プロパティ
        #region Property

        // カレントUV
        public Vector2 GetCurUV(int vx)
        {
            // Picks the 2D channel named by UVAObject: the base UV, or the XY or ZW half of one of
            // UVA[0] to UVA[3]. For example, UVA2ZW with UVA[1] = (0.1, 0.2, 0.3, 0.4) returns
            // (0.3, 0.4).
            switch (UVAObject)
            {
                // An unlisted selection returns zero and never reads the vertex, so vx is not
                // checked in this case.
                default:
                    return Vector2.Zero;

                case UVObjectType.UV:
                    return m_pmx.VertexList[vx].UV;

                case UVObjectType.UVA1XY:
                    return new Vector2(m_pmx.VertexList[vx].UVA[0].X, m_pmx.VertexList[vx].UVA[0].Y);

                case UVObjectType.UVA1ZW:
                    return new Vector2(m_pmx.VertexList[vx].UVA[0].Z, m_pmx.VertexList[vx].UVA[0].W);

                case UVObjectType.UVA2XY:
                    return new Vector2(m_pmx.VertexList[vx].UVA[1].X, m_pmx.VertexList[vx].UVA[1].Y);

                case UVObjectType.UVA2ZW:
                    return new Vector2(m_pmx.VertexList[vx].UVA[1].Z, m_pmx.VertexList[vx].UVA[1].W);

                case UVObjectType.UVA3XY:
                    return new Vector2(m_pmx.VertexList[vx].UVA[2].X, m_pmx.VertexList[vx].UVA[2].Y);

                case UVObjectType.UVA3ZW:
                    return new Vector2(m_pmx.VertexList[vx].UVA[2].Z, m_pmx.VertexList[vx].UVA[2].W);

                case UVObjectType.UVA4XY:
                    return new Vector2(m_pmx.VertexList[vx].UVA[3].X, m_pmx.VertexList[vx].UVA[3].Y);

                case UVObjectType.UVA4ZW:
                    return new Vector2(m_pmx.VertexList[vx].UVA[3].Z, m_pmx.VertexList[vx].UVA[3].W);
            }
        }
        public void SetCurUV(int vx, Vector2 val)
        {
            // Inverse of GetCurUV: val.X goes into the first component of the selected pair and
            // val.Y into the second. With the same UVAObject, GetCurUV(vx) then returns val.
            switch (UVAObject)
            {
                // An unlisted selection leaves the vertex unchanged, with no error.
                default:
                    break;

                case UVObjectType.UV:
                    m_pmx.VertexList[vx].UV = val;
                    break;

                case UVObjectType.UVA1XY:
                    m_pmx.VertexList[vx].UVA[0].X = val.X;
                    m_pmx.VertexList[vx].UVA[0].Y = val.Y;
                    break;

                case UVObjectType.UVA1ZW:
                    m_pmx.VertexList[vx].UVA[0].Z = val.X;
                    m_pmx.VertexList[vx].UVA[0].W = val.Y;
                    break;

                case UVObjectType.UVA2XY:
                    m_pmx.VertexList[vx].UVA[1].X = val.X;
                    m_pmx.VertexList[vx].UVA[1].Y = val.Y;
                    break;

                case UVObjectType.UVA2ZW:
                    m_pmx.VertexList[vx].UVA[1].Z = val.X;
                    m_pmx.VertexList[vx].UVA[1].W = val.Y;
                    break;

                case UVObjectType.UVA3XY:
                    m_pmx.VertexList[vx].UVA[2].X = val.X;
                    m_pmx.VertexList[vx].UVA[2].Y = val.Y;
                    break;

                case UVObjectType.UVA3ZW:
                    m_pmx.VertexList[vx].UVA[2].Z = val.X;
                    m_pmx.VertexList[vx].UVA[2].W = val.Y;
                    break;

                case UVObjectType.UVA4XY:
                    m_pmx.VertexList[vx].UVA[3].X = val.X;
                    m_pmx.VertexList[vx].UVA[3].Y = val.Y;
                    break;

                case UVObjectType.UVA4ZW:
                    m_pmx.VertexList[vx].UVA[3].Z = val.X;
                    m_pmx.VertexList[vx].UVA[3].W = val.Y;
                    break;
            }
        }

        /// <summary>
        /// Undoマネージャのインスタンス
        /// </summary>
        public LegacyUndoManager UndoManager
        {
            get { return this.m_undoManager; }

            set 
            { 
                // The undo handler below is attached only to the new, non-null manager, and a null
                // assignment attaches nothing.
                m_undoManager = value;

                if (m_undoManager != null)
                {
                    // After each undo, ShowHandle(false) is called, but only while
                    // EnableHandleEdit is set.
                    m_undoManager.UndoProc += (object sender, LegacyUndoEventArgs e) =>
                    {
                        // Any exception from the handle call is caught and dropped, so it never
                        // escapes from the UndoProc event into the undo manager's own code.
                        try
                        {
                            if (EnableHandleEdit)
                            {
                                this.ShowHandle(false);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    };
                }
            }
        }

        /// <summary>
        /// カレントシーケンス情報
        /// </summary>
        public SequenceOriginData SequenceOrigin { get; private set; }

        /// <summary>
        /// 法線回転時の軸を強制的に作用点法線にする
        /// </summary>
        public Vector3 FixNAxis { get; set; }

        #endregion

        #endregion

        #region Method


        /// <summary>
        /// sequence 開始前に、開始前の状態を保存するように undo バッファを作成しておく
        /// </summary>
        public void CreatePreUndoBuffer()
        {
            // With no undo manager no snapshot is taken, and m_undoBuffer keeps whatever it held
            // before.
            if (this.m_undoManager == null)
                return;
            // Collects one buffer for each element kind that has selected indices, then joins them
            // into one group buffer so that a single undo entry covers every kind.
            var buffers = new List<LegacyUndoBuffer>();
            var sparam = SequenceParameter;

            if (sparam.VertexIndices.Length > 0)
            {
                // Vertices are captured by the selected indices only.
                var b = m_undoManager.CreateVertexsBuffer(sparam.VertexIndices, false);
                buffers.Add(b);
            }

            if (sparam.BoneIndices.Length > 0)
            {
                // Bones, and below them bodies, joints and anchor vertices, are captured with
                // ConvertUndoBuffer and index -1 rather than from the selected index arrays.
                var b = m_undoManager.ConvertUndoBuffer(LegacyUndoType.BoneList, -1);
                buffers.Add(b);
            }

            if (sparam.BodyIndices.Length > 0)
            {
                var b = m_undoManager.ConvertUndoBuffer(LegacyUndoType.Body, -1);
                buffers.Add(b);
            }

            if (sparam.JointIndices.Length > 0)
            {
                var b = m_undoManager.ConvertUndoBuffer(LegacyUndoType.Joint, -1);
                buffers.Add(b);                
            }

            if (sparam.AnchorVertexIndices.Length > 0)
            {
                var b = m_undoManager.ConvertUndoBuffer(LegacyUndoType.SurfaceMesh_Anchor_Vertex, -1);
                buffers.Add(b);                
            }

            // On the mirrored side only the vertex indices get their own buffer.
            if (this.EnableMirrorSequence)
            {
                var sparamm = this.SequenceParameterMirror;
                if (sparamm.VertexIndices.Length > 0)
                {
                    var b = m_undoManager.CreateVertexsBuffer(sparamm.VertexIndices, false);
                    buffers.Add(b);
                }
            }

            // An empty selection still leaves a non-null buffer of type None, so SetPreUndoBuffer
            // has something to register after any CreatePreUndoBuffer call made with a manager
            // present.
            if (buffers.Count > 0)
            {
                this.m_undoBuffer = m_undoManager.CreateGroupBuffer(buffers.ToArray());
            }
            else
            {
                this.m_undoBuffer = new LegacyUndoBuffer(LegacyUndoType.None, null, 0);
            }
        }

        /// <summary>
        /// sequenceで保存した undobuffer 情報を登録する
        /// </summary>
        public void SetPreUndoBuffer()
        {
            if (this.m_undoManager == null)
                return;

            // Registers the snapshot taken earlier. m_undoBuffer is left set after registration.
            if (this.m_undoBuffer != null)
            {
                this.m_undoManager.SetUndo(m_undoBuffer);
            }
        }

        /// <summary>
        /// 編集シーケンスの種類
        /// </summary>
        public UpdateSequenceFlags SequenceFlags { get; private set; }

        /// <summary>
        /// 編集開始
        /// </summary>
        public void BeginSeq()
        {
            // Clears the change flags first, so SequenceFlags reflects only this sequence, and
            // then calls m_seq.BeginSelected for this view.
            this.SequenceFlags.Clear();
            m_seq.BeginSelected(this, true);

            if (this.EnableMirrorSequence == true)
            {
                // The mirror index table is built when it has never been built, or rebuilt when
                // IsChanged reports a change for m_pmx. Otherwise the cached table is reused.
                if (this.MirrorIndex.Created == false)
                {
                    this.MirrorIndex.Create(m_pmx);
                }
                else if (this.MirrorIndex.IsChanged(m_pmx) == true)
                {
                    this.MirrorIndex.Create(m_pmx);
                }

                // If no mirror parameter can be made, mirroring is switched off. It stays off for
                // later sequences until EnableMirrorSequence is set again, and every Seq* method
                // checks that flag before touching m_seqMirror.
                this.m_seqMirror = EditSequenceParameter.CreateMirror(this, m_seq, this.MirrorIndex);
                if (this.m_seqMirror == null)
                {
                    this.EnableMirrorSequence = false;
                    return;
                }
            }
            else
            {
                // Drops the previous mirror data, so no earlier sequence leaks into this one.
                this.m_seqMirror = null;
            }
        }

        /// <summary>
        /// 編集開始(影響度畳み込み)
        /// </summary>
        public void BeginSeq_UbMove(Vector3 origin, float weight)
        {
            // 通常処理
            this.m_seq.CreateUbMove(origin, weight);

            // The mirror side gets the origin reflected by negating X. For example, (2, 1, 0)
            // becomes (-2, 1, 0). origin is a by-value struct, so the caller's vector is
            // unchanged. This relies on m_seqMirror being set, which BeginSeq ensures whenever
            // EnableMirrorSequence is still true.
            if (this.EnableMirrorSequence == true)
            {
                origin.X = -origin.X;
                this.m_seqMirror.CreateUbMove(origin, weight);
            }
        }

        /// <summary>
        /// 編集終了
        /// </summary>
        public void EndSeq()
        {
            // Only m_seq's flags are cleared. m_seqMirror and SequenceFlags are left as they are,
            // so SequenceFlags can still be read after the sequence ends.
            m_seq.ClearFlag();
        }

        /// <summary>
        /// Takes the minimum of each axis separately. For example, min (1, 5, 2) with p (3, 0, 2)
        /// gives (1, 0, 2). SwapMax below does the same with the maximum.
        /// </summary>
        SlimDX.Vector3 SwapMin(SlimDX.Vector3 min, SlimDX.Vector3 p)
        {
            return new Vector3(Math.Min(min.X, p.X), Math.Min(min.Y, p.Y), Math.Min(min.Z, p.Z));
        }
        SlimDX.Vector3 SwapMax(SlimDX.Vector3 max, SlimDX.Vector3 p)
        {
            return new Vector3(Math.Max(max.X, p.X), Math.Max(max.Y, p.Y), Math.Max(max.Z, p.Z));
        }

        /// <summary>
        /// 編集対象の中央の位置(3次元)に対する中心位置を求める
        /// </summary>
        /// <returns></returns>
        public Vector3 GetSeqSelectedCenter()
        {
            // Starts the bounds at the opposite extremes so the first point replaces both on every
            // axis. The result is the centre of the axis-aligned box around the start positions
            // held in m_seq, not the current model positions. For example, (0, 0, 0) and (4, 2,
            // -2) give (2, 1, -1).
            var min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            var max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            int n = 0;

            for (int i = 0; i < m_seq.VertexPosition.Length; i++)
            {
                min = SwapMin(min, m_seq.VertexPosition[i]);
                max = SwapMax(max, m_seq.VertexPosition[i]);
                n++;
            }

            for (int i = 0; i < m_seq.BonePosition.Length; i++)
            {
                min = SwapMin(min, m_seq.BonePosition[i]);
                max = SwapMax(max, m_seq.BonePosition[i]);
                n++;
            }

            for (int i = 0; i < m_seq.BodyPosition.Length; i++)
            {
                min = SwapMin(min, m_seq.BodyPosition[i]);
                max = SwapMax(max, m_seq.BodyPosition[i]);
                n++;
            }

            for (int i = 0; i < m_seq.JointPosition.Length; i++)
            {
                min = SwapMin(min, m_seq.JointPosition[i]);
                max = SwapMax(max, m_seq.JointPosition[i]);
                n++;
            }

            for (int i = 0; i < m_seq.AnchorVertexPosition.Length; i++)
            {
                min = SwapMin(min, m_seq.AnchorVertexPosition[i]);
                max = SwapMax(max, m_seq.AnchorVertexPosition[i]);
                n++;
            }

            // With nothing selected the bounds are still at their starting extremes, so the zero
            // vector is returned instead of their midpoint.
            if (n == 0)
                return new Vector3(0f, 0f, 0f);
            else
                return new Vector3((min.X + max.X) * 0.5f, (min.Y + max.Y) * 0.5f, (min.Z + max.Z) * 0.5f);
        }

        /// <summary>
        /// 編集対象の COG (重心)に対する中心位置を求める
        /// </summary>
        /// <returns></returns>
        public Vector3 GetSeqSelectedCenter_Gravity()
        {
            // Takes the plain average of the start positions, with each element of every kind
            // counting once. A cluster of points therefore pulls the result toward it. For
            // example, (0, 0, 0), (0, 0, 0) and (3, 0, 0) give (1, 0, 0), while the box centre
            // would be (1.5, 0, 0).
            var center = new Vector3(0f, 0f, 0f);
            int n = 0;

            for (int i = 0; i < m_seq.VertexPosition.Length; i++)
            {
                center += m_seq.VertexPosition[i];
                n++;
            }

            for (int i = 0; i < m_seq.BonePosition.Length; i++)
            {
                center += m_seq.BonePosition[i];
                n++;
            }

            for (int i = 0; i < m_seq.BodyPosition.Length; i++)
            {
                center += m_seq.BodyPosition[i];
                n++;
            }

            for (int i = 0; i < m_seq.JointPosition.Length; i++)
            {
                center += m_seq.JointPosition[i];
                n++;
            }

            for (int i = 0; i < m_seq.AnchorVertexPosition.Length; i++)
            {
                center += m_seq.AnchorVertexPosition[i];
                n++;
            }

            // Checking n for zero avoids dividing by zero when nothing is selected.
            if (n == 0)
                return new Vector3(0f, 0f, 0f);
            else
                return center / (float)n;
        }

        /// <summary>
        /// 編集対象の中央のUV値(2次元)に対する中心位置を求める
        /// (ただし、2次元であることを除けば GetSeqSelectedCenter と同じ)
        /// </summary>
        /// <returns></returns>
        public Vector2 GetSeqSelectedCenter_UV()
        {
            // Reuses the 3D min and max helpers with Z fixed at 0. Only vertices are counted here.
            var min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            var max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            int n = 0;

            // The loop length comes from VertexPosition but VertexUV is indexed, so VertexUV must
            // have at least as many entries.
            for (int i = 0; i < m_seq.VertexPosition.Length; i++)
            {
                var uv = m_seq.VertexUV[i];
                var p = new Vector3(uv.X, uv.Y, 0f);
                min = SwapMin(min, p);
                max = SwapMax(max, p);
                n++;
            }

            if (n == 0)
                return new Vector2(0f, 0f);
            else
                return new Vector2((min.X + max.X) * 0.5f, (min.Y + max.Y) * 0.5f);
        }

        // 編集ロジック(通常版)

        #region Translate

        /// <summary>
        /// 平行移動駆動
        /// </summary>
        /// <param name="offset"></param>
        public UpdatedEventArgs SeqTranslatePosition(Vector3 offset, bool update = true)
        {
            // The mirror offset negates X. For example, (1, 2, 3) becomes (-1, 2, 3), so when the
            // primary side moves toward +X the mirrored side moves toward -X.
            Vector3 mirrorOffset = offset;
            mirrorOffset.X = -mirrorOffset.X;

            var e = new UpdatedEventArgs(); // 更新情報

            // Each helper returns false when m_seq has not begun that kind, so e.Vertex can be
            // false even when indices exist.
            if (m_seq.VertexIndices.Length > 0)
            {
                e.Vertex = this.TranslateVertex(offset);
            }

            if (m_seq.BoneIndices.Length > 0)
            {
                e.Bone = this.TranslateBone(offset);
            }

            if (m_seq.BodyIndices.Length > 0)
            {
                e.Body = this.TranslateBody(offset);
            }

            if (m_seq.JointIndices.Length > 0)
            {
                e.Joint = this.TranslateJoint(offset);
            }

            if (m_seq.AnchorVertexIndices.Length > 0)
            {
                e.Anchor = this.TranslateAnchorVertex(offset);
            }

            // Results from the mirror side are not stored in e. Anchor vertices have no mirror
            // call here because TranslateAnchorVertex moves the mirrored anchors itself.
            if (this.EnableMirrorSequence == true)
            {
                if (m_seqMirror.VertexIndices.Length > 0)
                {
                    this.TranslateVertex_Mirror(mirrorOffset);
                }

                if (m_seqMirror.BoneIndices.Length > 0)
                {
                    this.TranslateBone_Mirror(mirrorOffset);
                }

                if (m_seqMirror.BodyIndices.Length > 0)
                {
                    this.TranslateBody_Mirror(mirrorOffset);
                }

                if (m_seqMirror.JointIndices.Length > 0)
                {
                    this.TranslateJoint_Mirror(mirrorOffset);
                }
            }

            // With update set to false, the caller receives e and can pass it to UpdateModel_Group
            // later, for example once after several steps.
            if (update == true)
            {
                UpdateModel_Group(e);
            }

            return e;
        }

        #endregion

        #region Rotate

        /// <summary>
        /// 回転移動駆動
        /// </summary>
        /// <param name="m"></param>
        public UpdatedEventArgs SeqRotatePosition(Matrix r, bool update = true)
        {
            // GetTransformWithOrigin turns r into the matrix m applied below to positions and
            // normals. The raw r is also passed to the anchor helper alongside m.
            Matrix m = this.SequenceOrigin.GetTransformWithOrigin(r);
            var e = new UpdatedEventArgs();

            if (m_seq.VertexIndices.Length > 0)
            {
                e.Vertex = RotateVertex(m);
            }

            if (m_seq.BoneIndices.Length > 0)
            {
                e.Bone = RotateBone(m);
            }

            if (m_seq.BodyIndices.Length > 0)
            {
                e.Body = RotateBody(m);
            }

            if (m_seq.JointIndices.Length > 0)
            {
                e.Joint = RotateJoint(m);
            }

            if (m_seq.AnchorVertexIndices.Length > 0)
            {
                e.Anchor = RotateAnchorVertex(m, r);
            }

            if (this.EnableMirrorSequence == true)
            {
                // Negating the entries of row 1 and column 1, except M11, gives S·r·S with S =
                // diag(-1, 1, 1, 1), which is r reflected across the X = 0 plane. For example, a
                // 30° turn about Y becomes -30° on the mirror side, while a turn about X keeps its
                // angle because M23 and M32 are unchanged.
                var r2 = r;
                r2.M12 = -r2.M12;
                r2.M13 = -r2.M13;
                r2.M14 = -r2.M14;

                r2.M21 = -r2.M21;
                r2.M31 = -r2.M31;
                r2.M41 = -r2.M41;

                // The mirror side takes its origin matrix from GetTransformWithOrigin_Mirror, not
                // the primary one.
                Matrix mm = this.SequenceOrigin.GetTransformWithOrigin_Mirror(r2);

                if (m_seqMirror.VertexIndices.Length > 0)
                {
                    this.RotateVertex_Mirror(mm);
                }

                if (m_seqMirror.BoneIndices.Length > 0)
                {
                    this.RotateBone_Mirror(mm);
                }

                if (m_seqMirror.BodyIndices.Length > 0)
                {
                    this.RotateBody_Mirror(mm);
                }

                if (m_seqMirror.JointIndices.Length > 0)
                {
                    this.RotateJoint_Mirror(mm);
                }
            }

            if (update == true)
            {
                UpdateModel_Group(e);
            }

            return e;
        }

        #endregion

        #region Scaling

        /// <summary>
        /// 拡大縮小駆動
        /// </summary>
        /// <param name="m"></param>
        public UpdatedEventArgs SeqScalingPosition(Matrix s, bool update = true)
        {
            // Scaling is applied through the same origin wrapping as rotation. Anchors again
            // receive both m and the raw s.
            Matrix m = this.SequenceOrigin.GetTransformWithOrigin(s);
            var e = new UpdatedEventArgs();

            if (m_seq.VertexIndices.Length > 0)
            {
                e.Vertex = ScalingVertex(m);
            }

            if (m_seq.BoneIndices.Length > 0)
            {
                e.Bone = ScalingBone(m);
            }

            if (m_seq.BodyIndices.Length > 0)
            {
                e.Body = ScalingBody(m);
            }

            if (m_seq.JointIndices.Length > 0)
            {
                e.Joint = ScalingJoint(m);
            }

            if (m_seq.AnchorVertexIndices.Length > 0)
            {
                e.Anchor = ScalingAnchorVertex(m, s);
            }

            if (this.EnableMirrorSequence == true)
            {
                // The same S·s·S reflection is used as for rotation. For a pure diagonal scale
                // every negated entry is zero, so s2 equals s. Only off-diagonal terms, such as a
                // translation in M41, change sign.
                var s2 = s;
                s2.M12 = -s2.M12;
                s2.M13 = -s2.M13;
                s2.M14 = -s2.M14;

                s2.M21 = -s2.M21;
                s2.M31 = -s2.M31;
                s2.M41 = -s2.M41;

                Matrix mm = this.SequenceOrigin.GetTransformWithOrigin_Mirror(s2);

                if (m_seqMirror.VertexIndices.Length > 0)
                {
                    this.ScalingVertex_Mirror(mm);
                }

                if (m_seqMirror.BoneIndices.Length > 0)
                {
                    this.ScalingBone_Mirror(mm);
                }

                if (m_seqMirror.BodyIndices.Length > 0)
                {
                    this.ScalingBody_Mirror(mm);
                }

                if (m_seqMirror.JointIndices.Length > 0)
                {
                    this.ScalingJoint_Mirror(mm);
                }
            }

            if (update == true)
            {
                UpdateModel_Group(e);
            }

            return e;
        }

        #endregion

        #region Normal rotation

        /// <summary>
        /// 法線回転駆動
        /// </summary>
        /// <param name="r"></param>
        public UpdatedEventArgs SeqRotateNormal(Matrix r, bool update = true)
        {
            // 回転中心をセットしないで回転させる
            var e = new UpdatedEventArgs();

            // Only vertices are handled, and e.Vertex is the only field filled.
            if (m_seq.VertexIndices.Length > 0)
            {
                e.Vertex = RotateNormal(r);
            }

            if (this.EnableMirrorSequence == true)
            {
                // Unlike the rotate and scale paths, M41 is not negated here, and r2 is passed
                // straight to the mirror helper without an origin matrix.
                var r2 = r;
                r2.M12 = -r2.M12;
                r2.M13 = -r2.M13;
                r2.M14 = -r2.M14;

                r2.M21 = -r2.M21;
                r2.M31 = -r2.M31;


                if (m_seqMirror.VertexIndices.Length > 0)
                {
                    this.RotateNormal_Mirror(r2);
                }
            }

            if (update == true)
            {
                UpdateModel_Group(e);
            }

            return e;
        }

        #endregion

        #region Normal translate (fix n axis a or b)

        /// <summary>
        /// 法線軸移動駆動
        /// </summary>
        public UpdatedEventArgs SeqMoveNAxis(float dv, bool fix, bool update = true)
        {
            // dv and fix reach the mirror helpers unchanged, without the X negation used for
            // translation. Anchor vertices are not handled in this path.
            var e = new UpdatedEventArgs();

            if (m_seq.VertexIndices.Length > 0)
            {
                e.Vertex = this.NAxisTranslateVertex(dv, fix);
            }

            if (m_seq.BoneIndices.Length > 0)
            {
                e.Bone = this.NAxisTranslateBone(dv, fix);
            }

            if (m_seq.BodyIndices.Length > 0)
            {
                e.Body = this.NAxisTranslateBody(dv, fix);
            }

            if (m_seq.JointIndices.Length > 0)
            {
                e.Joint = this.NAxisTranslateJoint(dv, fix);
            }

            if (this.EnableMirrorSequence == true)
            {
                if (m_seqMirror.VertexIndices.Length > 0)
                {
                    this.NAxisTranslateVertex_Mirror(dv, fix);
                }

                if (m_seqMirror.BoneIndices.Length > 0)
                {
                    this.NAxisTranslateBone_Mirror(dv, fix);
                }

                if (m_seqMirror.BodyIndices.Length > 0)
                {
                    this.NAxisTranslateBody_Mirror(dv, fix);
                }

                if (m_seqMirror.JointIndices.Length > 0)
                {
                    this.NAxisTranslateJoint_Mirror(dv, fix);
                }
            }

            if (update == true)
            {
                UpdateModel_Group(e);
            }

            return e;
        }

        #endregion

        #region UV

        /// <summary>
        /// UV移動量
        /// </summary>
        /// <param name="dv"></param>
        public UpdatedEventArgs SeqMoveUV(Vector2 dv, bool update = true)
        {
            // The UV offset is passed to the mirror side unchanged. No X negation is applied to
            // UVs.
            var e = new UpdatedEventArgs(); // 更新情報

            if (m_seq.VertexIndices.Length > 0)
            {
                e.Vertex = this.TranslateUV(dv);
            }

            if (this.EnableMirrorSequence == true)
            {
                if (m_seqMirror.VertexIndices.Length > 0)
                {
                    this.TranslateUV_Mirror(dv);
                }
            }

            if (update == true)
            {
                UpdateModel_Group(e);
            }

            return e;
        }

        /// <summary>
        /// UV回転量
        /// </summary>
        /// <param name="r"></param>
        /// <param name="org"></param>
        public UpdatedEventArgs SeqRotateUV(float r, Vector2 org, bool update = true)
        {
            // The angle and centre go to both sides unchanged. org is supplied by the caller, for
            // example from GetSeqSelectedCenter_UV.
            var e = new UpdatedEventArgs(); // 更新情報

            if (m_seq.VertexIndices.Length > 0)
            {
                e.Vertex = this.RotateUV(r, org);
            }

            if (this.EnableMirrorSequence == true)
            {
                if (m_seqMirror.VertexIndices.Length > 0)
                {
                    this.RotateUV_Mirror(r, org);
                }
            }

            if (update == true)
            {
                UpdateModel_Group(e);
            }

            return e;
        }

        /// <summary>
        /// UVスケーリング
        /// </summary>
        /// <param name="s"></param>
        public UpdatedEventArgs SeqScalingUV(Vector2 s, Vector2 org, bool update = true)
        {
            // The scale factors and centre are passed to both sides unchanged.
            var e = new UpdatedEventArgs(); // 更新情報

            if (m_seq.VertexIndices.Length > 0)
            {
                e.Vertex = this.ScalingUV(s, org);
            }

            if (this.EnableMirrorSequence == true)
            {
                if (m_seqMirror.VertexIndices.Length > 0)
                {
                    this.ScalingUV_Mirror(s, org);
                }
            }

            if (update == true)
            {
                UpdateModel_Group(e);
            }

            return e;
        }

        #endregion

        #region Ffd mode by influence

        /// <summary>
        /// 影響度畳み込み移動駆動
        /// </summary>
        /// <param name="offset"></param>
        public UpdatedEventArgs SeqUbMovePosition(Vector3 offset, bool update = true)
        {
            // Uses the same dispatch and mirror X negation as SeqTranslatePosition, but goes
            // through the UbMove helpers. Anchor vertices have no path here, so selected anchors
            // do not move.
            Vector3 mirrorOffset = offset;
            mirrorOffset.X = -mirrorOffset.X;

            var e = new UpdatedEventArgs(); // 更新情報

            if (m_seq.VertexIndices.Length > 0)
            {
                e.Vertex = this.UbMoveVertex(offset);
            }

            if (m_seq.BoneIndices.Length > 0)
            {
                e.Bone = this.UbMoveBone(offset);
            }

            if (m_seq.BodyIndices.Length > 0)
            {
                e.Body = this.UbMoveBody(offset);
            }

            if (m_seq.JointIndices.Length > 0)
            {
                e.Joint = this.UbMoveJoint(offset);
            }

            if (this.EnableMirrorSequence == true)
            {
                if (m_seqMirror.VertexIndices.Length > 0)
                {
                    this.UbMoveVertex_Mirror(mirrorOffset);
                }

                if (m_seqMirror.BoneIndices.Length > 0)
                {
                    this.UbMoveBone_Mirror(mirrorOffset);
                }

                if (m_seqMirror.BodyIndices.Length > 0)
                {
                    this.UbMoveBody_Mirror(mirrorOffset);
                }

                if (m_seqMirror.JointIndices.Length > 0)
                {
                    this.UbMoveJoint_Mirror(mirrorOffset);
                }
            }

            if (update == true)
            {
                UpdateModel_Group(e);
            }

            return e;
        }

        #endregion


        #endregion


        #region low-level


        // 編集項目ごとに分けた編集ロジック


        #region Vertex


        // 平行移動
        public void TranslateVertex(Vector3 dv, Vector3[] beginPos, int[] index)
        {
            // Positions are set to start plus dv rather than moved by dv. Repeated calls with the
            // growing total drag offset therefore do not add up, and dv = 0 restores the start.
            // beginPos[i] pairs with index[i], so beginPos needs at least index.Length entries.
            for (int i = 0; i < index.Length; i++)
            {
                m_pmx.VertexList[index[i]].Position = beginPos[i] + dv;
            }
        }
        public bool TranslateVertex(Vector3 dv)
        {
            // Returns false without touching the model when m_seq has not begun vertices. The
            // result becomes e.Vertex in the Seq* callers.
            if (!m_seq.BeginVertex)
                return false;
            
            this.TranslateVertex(dv, m_seq.VertexPosition, m_seq.VertexIndices);

            // The flag is set only for a nonzero offset, so a click without a drag does not mark
            // vertices changed. Once set, it stays true until BeginSeq clears it, even if the
            // offset later returns to zero.
            if (dv.X != 0.0 || dv.Y != 0.0 || dv.Z != 0.0)
            {
                this.SequenceFlags.Vertex = true;
            }

            return true;
        }
        /// <summary>
        /// The mirror variant never sets SequenceFlags or returns a result, so the primary flags
        /// stand for both sides.
        /// </summary>
        public void TranslateVertex_Mirror(Vector3 dv)
        {
            if (!m_seqMirror.BeginVertex)
                return;

            this.TranslateVertex(dv, m_seqMirror.VertexPosition, m_seqMirror.VertexIndices);
        }

        // 回転移動
        public void RotateVertex(Matrix m, Vector3[] beginPos, Vector3[] beginNorm, int[] index)
        {
            // Positions use TransformCoordinate, which includes the translation from the origin
            // wrapping. Normals use TransformNormal, which ignores translation. Normals are not
            // renormalised here.
            for (int i = 0; i < index.Length; i++)
            {
                var vx = index[i];

                m_pmx.VertexList[vx].Position = Vector3.TransformCoordinate(beginPos[i], m);
                m_pmx.VertexList[vx].Normal = Vector3.TransformNormal(beginNorm[i], m);
            }
        }
        public bool RotateVertex(Matrix m)
        {
            if (!m_seq.BeginVertex)
                return false;

            this.RotateVertex(m, m_seq.VertexPosition, m_seq.VertexNormal, m_seq.VertexIndices);

            // The flag is set whenever m differs exactly from the identity matrix.
            if (m != SlimDX.Matrix.Identity)
            {
                this.SequenceFlags.Vertex = true;
            }

            return true;
        }
        public void RotateVertex_Mirror(Matrix m)
        {
            if (!m_seqMirror.BeginVertex)
                return;

            this.RotateVertex(m, m_seqMirror.VertexPosition, m_seqMirror.VertexNormal, m_seqMirror.VertexIndices);
        }

        #endregion

        #region Bone座標

        // 平行移動
        public void TranslateBone(Vector3 dv, Vector3[] beginPos, int[] index)
        {
            // Bones follow the same start-plus-offset rule. Only Position is written.
            for (int i = 0; i < index.Length; i++)
            {
                m_pmx.BoneList[index[i]].Position = beginPos[i] + dv;
            }
        }
        public bool TranslateBone(Vector3 dv)
        {
            if (!m_seq.BeginBone)
                return false;

            this.TranslateBone(dv, m_seq.BonePosition, m_seq.BoneIndices);

            if (dv.X != 0.0 || dv.Y != 0.0 || dv.Z != 0.0)
            {
                this.SequenceFlags.Bone = true;
            }

            return true;
        }
        public void TranslateBone_Mirror(Vector3 dv)
        {
            if (!m_seqMirror.BeginBone)
                return;

            this.TranslateBone(dv, m_seqMirror.BonePosition, m_seqMirror.BoneIndices);            
        }

        // 回転移動
        public void RotateBone(Matrix m, Vector3[] beginPos, int[] index)
        {
            // Only bone positions are transformed. Nothing else on the bone is changed.
            for (int i = 0; i < index.Length; i++)
            {
                m_pmx.BoneList[index[i]].Position = Vector3.TransformCoordinate(beginPos[i], m);
            }
        }
        public bool RotateBone(Matrix m)
        {
            if (!m_seq.BeginBone)
                return false;

            this.RotateBone(m, m_seq.BonePosition, m_seq.BoneIndices);

            if (m != SlimDX.Matrix.Identity)
            {
                this.SequenceFlags.Bone = true;
            }

            return true;
        }
        public void RotateBone_Mirror(Matrix m)
        {
            if (!m_seqMirror.BeginBone)
                return;

            this.RotateBone(m, m_seqMirror.BonePosition, m_seqMirror.BoneIndices);
        }

        #endregion

        #region Body

        // 平行移動
        public void TranslateBody(Vector3 dv, Vector3[] beginPos, int[] index)
        {
            for (int i = 0; i < index.Length; i++)
            {
                m_pmx.BodyList[index[i]].Position = beginPos[i] + dv;
            }
        }
        public bool TranslateBody(Vector3 dv)
        {
            if (!m_seq.BeginBody)
                return false;

            this.TranslateBody(dv, m_seq.BodyPosition, m_seq.BodyIndices);

            if (dv.X != 0.0 || dv.Y != 0.0 || dv.Z != 0.0)
            {
                this.SequenceFlags.Body = true;
            }

            return true;
        }
        public void TranslateBody_Mirror(Vector3 dv)
        {
            if (!m_seqMirror.BeginBody)
                return;

            this.TranslateBody(dv, m_seqMirror.BodyPosition, m_seqMirror.BodyIndices);
        }

        // 回転移動
        public void RotateBody(Matrix m, Vector3[] beginPos, Matrix[] beginRot, int[] index)
        {
            for (int i = 0; i < index.Length; i++)
            {
                int bx = index[i];
                // Writes go through the PmxBody reference taken from BodyList.
                PmxBody body = m_pmx.BodyList[bx];

                body.Position = Vector3.TransformCoordinate(beginPos[i], m);

                // In SlimDX's row-vector order, the start rotation applies first and m after it.
                // The product is converted back to ZXY Euler angles for Body.Rotation.
                var rot = beginRot[i] * m;
                body.Rotation = CMath.MatrixToEuler_ZXY(ref rot);
            }
        }
        public bool RotateBody(Matrix m)
        {
            if (!m_seq.BeginBody)
                return false;

            this.RotateBody(m, m_seq.BodyPosition, m_seq.BodyRotation, m_seq.BodyIndices);

            if (m != SlimDX.Matrix.Identity)
            {
                this.SequenceFlags.Body = true;
            }

            return true;
        }
        public void RotateBody_Mirror(Matrix m)
        {
            if (!m_seqMirror.BeginBody)
                return;

            this.RotateBody(m, m_seqMirror.BodyPosition, m_seqMirror.BodyRotation, m_seqMirror.BodyIndices);
        }

        #endregion

        #region Joint

        // 平行移動
        public void TranslateJoint(Vector3 dv, Vector3[] beginPos, int[] index)
        {
            for (int i = 0; i < index.Length; i++)
            {
                // Joints follow the same start-plus-offset rule, and only Position is written.
                m_pmx.JointList[index[i]].Position = beginPos[i] + dv;
            }
        }
        public bool TranslateJoint(Vector3 dv)
        {
            if (!m_seq.BeginJoint)
                return false;

            this.TranslateJoint(dv, m_seq.JointPosition, m_seq.JointIndices);

            if (dv.X != 0.0 || dv.Y != 0.0 || dv.Z != 0.0)
            {
                this.SequenceFlags.Joint = true;
            }

            return true;
        }
        public void TranslateJoint_Mirror(Vector3 dv)
        {
            if (!m_seqMirror.BeginJoint)
                return;

            this.TranslateJoint(dv, m_seqMirror.JointPosition, m_seqMirror.JointIndices);
        }

        #endregion

        #region Anchor Vertex


        // 座標移動

        public void TranslateAnchorVertex(Vector3 dv, Vector3[] beginPos, int[] index,
            Vector3[] beginPos_m, int[] index_m)
        {
            // Each anchor-vertex index is split by FromAnchorVertexIndex into an anchor number ai
            // and a vertex slot iv within that anchor. Negative entries are skipped.
            int ai, iv;
            for (int i = 0; i < index.Length; i++)
            {
                if (index[i] < 0)
                    continue; // 無効な値チェック

                PmxEditor.WeightAnchorManager.FromAnchorVertexIndex(index[i], out ai, out iv);
                m_pmx.Skeleton.AnchorManager.AnchorList[ai].Position[iv] = beginPos[i] + dv;
                // UpdatePosition runs after every primary write. The mirrored writes below do not
                // call it.
                m_pmx.Skeleton.AnchorManager.AnchorList[ai].UpdatePosition();
            }

            // Mirrored anchors are moved whenever MirrorVertexTable has entries, regardless of
            // EnableMirrorSequence. Their offset negates X, so (0.5, 1, 0) becomes (-0.5, 1, 0).
            bool isMirrorValid = (m_pmx.Skeleton.AnchorManager.MirrorVertexTable.Keys.Count > 0);
            if (isMirrorValid == true)
            {
                var dx = dv;
                dx.X = -dx.X;

                // index_m and beginPos_m are parallel arrays, and they also use start plus offset.
                for (int i = 0; i < index_m.Length; i++)
                {
                    if (index_m[i] < 0)
                        continue; // 無効な値チェック

                    PmxEditor.WeightAnchorManager.FromAnchorVertexIndex(index_m[i], out ai, out iv);
                    m_pmx.Skeleton.AnchorManager.AnchorList[ai].Position[iv] = beginPos_m[i] + dx;
                }
            }
        }
        public bool TranslateAnchorVertex(Vector3 dv)
        {
            // Returns false and changes nothing when m_seq has not begun anchor vertices.
            if (!m_seq.BeginAnchorVertex)
                return false;

            // Passes both the primary and mirrored anchor arrays from m_seq, not from m_seqMirror.
            this.TranslateAnchorVertex(dv, 
                m_seq.AnchorVertexPosition, m_seq.AnchorVertexIndices, 
                m_seq.MirrorAnchorVertexPosition, m_seq.MirrorAnchorVertexIndices);

            // Like the other kinds, the anchor flag is set only for a nonzero offset and stays set
            // until the next BeginSeq.
            if (dv.X != 0.0 || dv.Y != 0.0 || dv.Z != 0.0)
            {
                this.SequenceFlags.AnchorVertex = true;
            }

            return true;
        }

        #endregion



        #endregion
    }
}
