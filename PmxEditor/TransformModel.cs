using System;
using System.Collections.Generic;
using System.Linq;
using SlimDX;
using PmxLib;

namespace PmxEditor
{
    /// <summary>
    /// 骨格の変形（ボーン変形→頂点・剛体・ジョイント・アンカーへの反映）
    /// Bones are computed in transform order: bones without AfterPhysics first (OrderA), then the
    /// physics step, then the AfterPhysics bones (OrderB); within each group by Level, then by
    /// index. Append (付与) is resolved in the same order, IK is solved when its IK bone comes up.
    /// </summary>
    class TransformModel
    {
        /// <summary>
        /// ボーンごとの変形情報（ボーン番号順）
        /// </summary>
        public TransformBoneData[] Transform { get; private set; }
        /// <summary>
        /// 物理演算前に変形するボーン（変形順）
        /// </summary>
        public TransformBoneData[] OrderA { get; private set; }
        /// <summary>
        /// 物理演算後に変形するボーン（変形順）
        /// </summary>
        public TransformBoneData[] OrderB { get; private set; }
        /// <summary>
        /// SDEF頂点の変形結果
        /// </summary>
        public SDEFVertexData[] SDEFVertex { get; private set; }
        /// <summary>
        /// QDEF頂点の変形結果
        /// </summary>
        public SDEFVertexData[] QDEFVertex { get; private set; }

        // 全ボーンの変形順とその中の位置
        private TransformBoneData[] m_order = new TransformBoneData[0];
        /// <summary>
        /// m_orderIndex[bone index] gives the position of that bone in m_order.
        /// </summary>
        private int[] m_orderIndex = new int[0];

        /// <summary>
        /// ボーンの変形順（物理前→物理後）での位置
        /// </summary>
        public int OrderIndexOf(int bone)
        {
            // There is no range check, so bone must be within 0..Transform.Length-1.
            return m_orderIndex[bone];
        }

        public TransformModel()
        {
            Transform = new TransformBoneData[0];
            OrderA = new TransformBoneData[0];
            OrderB = new TransformBoneData[0];
            SDEFVertex = new SDEFVertexData[0];
            QDEFVertex = new SDEFVertexData[0];
        }

        public TransformModel(Pmx pmx)
            : this()
        {
            InitializeTransformModel(pmx);
        }

        public TransformBoneData this[int index]
        {
            get { return Transform[index]; }
        }

        /// <summary>
        /// モデルから変形情報を作る
        /// </summary>
        public void InitializeTransformModel(Pmx pmx)
        {
            var bones = pmx.BoneList;
            int n = bones.Count;
            var trans = new TransformBoneData[n];
            for (int i = 0; i < n; i++)
            {
                trans[i] = new TransformBoneData(bones[i], i);
            }
            // Indices outside 0..n-1, such as -1 for none, resolve to null.
            Func<int, TransformBoneData> get = (ix) => (ix >= 0 && ix < n) ? trans[ix] : null;
            for (int i = 0; i < n; i++)
            {
                var b = bones[i];
                var t = trans[i];
                // A bone listed as its own parent is treated as a root, so ParentSpace never reads
                // its own matrix.
                t.Parent = (b.Parent != i) ? get(b.Parent) : null;
                t.IsAppendRotation = b.GetFlag(PmxBone.BoneFlags.AppendRotation);
                t.IsAppendTranslation = b.GetFlag(PmxBone.BoneFlags.AppendTranslation);
                if (t.IsAppendRotation || t.IsAppendTranslation)
                {
                    // An invalid append index leaves AppendParent null, which UpdateAppend treats
                    // as no append.
                    t.AppendParent = get(b.AppendParent);
                    t.AppendRatio = b.AppendRatio;
                }
                if (b.GetFlag(PmxBone.BoneFlags.IK) && b.IK != null)
                {
                    var ik = new TransformBoneData.IKData();
                    ik.Enable = true;
                    ik.Target = get(b.IK.Target);
                    ik.LoopCount = b.IK.LoopCount;
                    ik.Angle = b.IK.Angle;
                    var links = new List<TransformBoneData.IKLinkData>(b.IK.LinkList.Count);
                    for (int k = 0; k < b.IK.LinkList.Count; k++)
                    {
                        var lk = b.IK.LinkList[k];
                        var lb = get(lk.Bone);
                        // Links that name no valid bone are dropped, and the remaining links keep
                        // their order.
                        if (lb == null) continue;
                        links.Add(new TransformBoneData.IKLinkData() { Bone = lb, IsLimit = lk.IsLimit, Low = lk.Low, High = lk.High });
                    }
                    ik.Links = links.ToArray();
                    t.IK = ik;
                }
            }
            Transform = trans;

            // 変形順（物理前/後 → 変形階層 → 番号）
            Func<TransformBoneData, int> level = (t) => t.Bone.Level;
            // Each bone reads its parent's and append parent's matrices as they stand, so those
            // must sort earlier. Example: bones 0 (Level 0), 1 (Level 1), 2 (Level 0,
            // AfterPhysics) and 3 (Level 0) give OrderA [0,3,1], OrderB [2], m_order [0,3,1,2] and
            // m_orderIndex [0,2,3,1].
            OrderA = trans.Where(t => !t.Bone.GetFlag(PmxBone.BoneFlags.AfterPhysics)).OrderBy(level).ThenBy(t => t.Index).ToArray();
            OrderB = trans.Where(t => t.Bone.GetFlag(PmxBone.BoneFlags.AfterPhysics)).OrderBy(level).ThenBy(t => t.Index).ToArray();
            m_order = OrderA.Concat(OrderB).ToArray();
            m_orderIndex = new int[n];
            for (int i = 0; i < m_order.Length; i++)
            {
                m_orderIndex[m_order[i].Index] = i;
            }

            SDEFVertex = SDEFVertexData.CreateSDEFVertex(pmx, PmxVertex.DeformType.SDEF);
            QDEFVertex = SDEFVertexData.CreateSDEFVertex(pmx, PmxVertex.DeformType.QDEF);

            // Must come after m_order is built, because the reset runs over that order.
            ResetTransform();
        }

        /// <summary>
        /// すべての変形をリセットする
        /// </summary>
        public void ResetTransform()
        {
            for (int i = 0; i < m_order.Length; i++)
            {
                m_order[i].ResetTransform();
            }
            // A second pass in transform order is needed because each per-bone reset above used
            // whatever parent matrix was current.
            UpdateRange(0, m_order.Length);
        }

        /// <summary>
        /// 指定ボーンの変形をリセットする
        /// </summary>
        public void ResetTransform(int index)
        {
            if (!CP.InRange(Transform, index)) return;
            Transform[index].ResetTransform();
            // Updates the whole range, since children and append children anywhere later depend on
            // this bone.
            UpdateRange(0, m_order.Length);
        }

        /// <summary>
        /// IKボーンの一覧
        /// </summary>
        public TransformBoneData[] EnumIKBone()
        {
            return Transform.Where(t => t.IK != null).ToArray();
        }

        /// <summary>
        /// ボーンを変形する（付与・IKを含む）
        /// </summary>
        /// <param name="physics">物理演算を挟むか</param>
        /// <param name="physicsProc">物理演算（物理前のボーンの変形後に呼ばれる）</param>
        public void TransformBone(bool physics, Action physicsProc = null)
        {
            // IKの回転は毎回解き直す
            for (int i = 0; i < m_order.Length; i++)
            {
                // Cleared for every bone before any is computed. CCD then starts from the non-IK
                // pose, and append bones do not pick up last frame's IK.
                m_order[i].IKRotation = Quaternion.Identity;
            }
            TransformOrder(0, OrderA.Length);
            if (physics && physicsProc != null)
            {
                // Runs after OrderA only, so OrderB bones build on whatever matrices the physics
                // step left.
                physicsProc();
            }
            TransformOrder(OrderA.Length, m_order.Length);
        }

        // 変形順のst～ed-1を計算する（IKボーンが来たらIKを解く）
        private void TransformOrder(int st, int ed)
        {
            for (int i = st; i < ed; i++)
            {
                var t = m_order[i];
                // Append comes before the matrix because the local matrix includes the append
                // values.
                t.UpdateAppend();
                t.UpdateMatrix();
                if (t.IK != null && t.IK.Enable)
                {
                    // Solved after the IK bone's own matrix, so the goal is its current position.
                    SolveIK(t, i);
                }
            }
        }

        // 変形順のst～ed-1の行列だけを更新する（付与・IKの値はそのまま）
        private void UpdateRange(int st, int ed)
        {
            for (int i = st; i < ed; i++)
            {
                // Append is recomputed too, so bones appended to an IK link follow its new
                // rotation.
                m_order[i].UpdateAppend();
                m_order[i].UpdateMatrix();
            }
        }

        /// <summary>
        /// IKを解く(CCD)
        /// The target bone is brought to the IK bone's position by turning each link in turn
        /// about its own position. The turn is added after the link's other rotation (IKRotation).
        /// </summary>
        private void SolveIK(TransformBoneData ikBone, int orderPos)
        {
            var ik = ikBone.IK;
            var target = ik.Target;
            if (target == null || ik.Links.Length <= 0) return;

            // リンクのうち変形順で最も前のもの以降を、回転のたびに計算し直す
            int first = m_order.Length;
            for (int k = 0; k < ik.Links.Length; k++)
            {
                first = Math.Min(first, m_orderIndex[ik.Links[k].Bone.Index]);
            }
            // The range ends one past the latest of target, IK bone and links. Example: links at
            // order 4 and 6, target at 7 and IK bone at 9 give [4,10), so the IK bone itself is
            // recomputed too.
            int last = Math.Max(m_orderIndex[target.Index], orderPos) + 1;
            for (int k = 0; k < ik.Links.Length; k++)
            {
                last = Math.Max(last, m_orderIndex[ik.Links[k].Bone.Index] + 1);
            }

            // The goal is captured once; recomputing the IK bone in the range does not move it.
            Vector3 goal = ikBone.GetTransformedBonePosition();
            // A LoopCount of 0 or less still runs one pass.
            int loop = Math.Max(1, ik.LoopCount);
            for (int it = 0; it < loop; it++)
            {
                bool moved = false;
                for (int k = 0; k < ik.Links.Length; k++)
                {
                    var link = ik.Links[k];
                    var lb = link.Bone;
                    // Turning the target about its own position would not move it.
                    if (lb == target) continue;

                    Vector3 effector = target.GetTransformedBonePosition();
                    // Stops the whole solve once the effector is within 1e-5 of the goal (1e-10
                    // squared).
                    if ((effector - goal).LengthSquared() < 1e-10f) return;

                    // リンク位置を原点、親の向きの空間（リンク自身の回転の後）で考える
                    Matrix frame = Matrix.Translation(lb.Position + lb.TotalTranslation) * lb.ParentSpace();
                    // The frame has the link's posed position as origin and the parent's axes,
                    // leaving out the link's own rotation and scale. A turn found here is
                    // therefore applied after R, as R·d.
                    Matrix inv = Matrix.Invert(frame);
                    Vector3 e = Vector3.TransformCoordinate(effector, inv);
                    Vector3 g = Vector3.TransformCoordinate(goal, inv);
                    // An effector or goal sitting on the link's position has no direction to turn
                    // toward.
                    if (e.LengthSquared() < 1e-12f || g.LengthSquared() < 1e-12f) continue;
                    e.Normalize();
                    g.Normalize();
                    // Rounding can push the dot product just past ±1, where Acos returns NaN.
                    float dot = Math.Max(-1f, Math.Min(1f, Vector3.Dot(e, g)));
                    float angle = (float)Math.Acos(dot);
                    if (angle < 1e-5f) continue;
                    // An Angle of 0 or less means no per-step limit. Example: with Angle 0.1 and a
                    // needed turn of 0.5, this step turns 0.1.
                    if (ik.Angle > 0 && angle > ik.Angle) angle = ik.Angle;
                    Vector3 axis = Vector3.Cross(e, g);
                    // Parallel or opposite directions give no usable axis, so that link is skipped
                    // this pass.
                    if (axis.LengthSquared() < 1e-12f) continue;
                    axis.Normalize();

                    // 現在の回転(R)の後に回す: R' = R * d
                    Quaternion cur = lb.TotalRotation;
                    Quaternion next = cur * Quaternion.RotationAxis(axis, angle);
                    next.Normalize();
                    if (link.IsLimit)
                    {
                        // The limit applies to the link's whole rotation, user and append parts
                        // included, and not only to the IK turn.
                        next = LimitRotation(next, link.Low, link.High);
                    }
                    // IKRotation = (R_other)^-1 * R'
                    Quaternion other = lb.Rotation * lb.MorphRotation * lb.AppendRotationValue;
                    // With this value, TotalRotation = other · other⁻¹ · next = next.
                    lb.IKRotation = TransformBoneData.Inverse(other) * next;
                    lb.IKRotation.Normalize();
                    moved = true;

                    // Recomputed after each link so the next link sees the moved target.
                    UpdateRange(first, last);
                }
                // A pass in which no link turned ends the loop early.
                if (!moved) break;
            }
        }

        /// <summary>
        /// 回転をオイラー角(XYZ順: X→Y→Zの順に回す)で制限する
        /// </summary>
        private static Quaternion LimitRotation(Quaternion q, Vector3 low, Vector3 high)
        {
            Matrix m = Matrix.RotationQuaternion(q);
            Vector3 e = CMath.MatrixToEuler_XYZ(ref m);
            float x = e.X, y = e.Y, z = e.Z;
            x = Clamp(x, low.X, high.X);
            y = Clamp(y, low.Y, high.Y);
            z = Clamp(z, low.Z, high.Z);
            Quaternion r = Quaternion.RotationAxis(new Vector3(1, 0, 0), x)
                * Quaternion.RotationAxis(new Vector3(0, 1, 0), y)
                * Quaternion.RotationAxis(new Vector3(0, 0, 1), z);
            r.Normalize();
            return r;
        }

        private static float Clamp(float v, float a, float b)
        {
            // The bounds are ordered first, so Low above High still works: Clamp(2, 1, -1) gives
            // 1.
            float lo = Math.Min(a, b), hi = Math.Max(a, b);
            return v < lo ? lo : (v > hi ? hi : v);
        }

        /// <summary>
        /// 頂点変形用の行列を作り直す（BoneMatrixから）
        /// </summary>
        public void GetTransformMatrix()
        {
            for (int i = 0; i < Transform.Length; i++)
            {
                // Use after BoneMatrix has been set directly. The rest position is removed first,
                // so the result maps rest-pose vertices.
                Transform[i].TransformMatrix = Matrix.Translation(-Transform[i].Position) * Transform[i].BoneMatrix;
            }
        }

        private Matrix GetMatrix(int bone)
        {
            // Out-of-range indices such as -1 give identity, so the item stays at rest.
            if (bone >= 0 && bone < Transform.Length) return Transform[bone].TransformMatrix;
            return Matrix.Identity;
        }

        /// <summary>
        /// ボーン位置を変形後の位置にする
        /// </summary>
        public void TransformBonePosition(List<PmxBone> bones)
        {
            int n = Math.Min(bones.Count, Transform.Length);
            for (int i = 0; i < n; i++)
            {
                bones[i].Position = Transform[i].GetTransformedBonePosition();
            }
        }

        /// <summary>
        /// 表示先（オフセット）を変形する
        /// </summary>
        public void TransformBoneTo(List<PmxBone> bones, List<PmxBone> fix)
        {
            int n = Math.Min(Math.Min(bones.Count, fix.Count), Transform.Length);
            for (int i = 0; i < n; i++)
            {
                // The offset is transformed only for bones whose tail is an offset; bones with
                // ToBone set are left untouched.
                if (!fix[i].GetFlag(PmxBone.BoneFlags.ToBone))
                {
                    // TransformNormal drops the translation, so the offset stays a direction while
                    // scale still applies.
                    bones[i].To_Offset = Vector3.TransformNormal(fix[i].To_Offset, Transform[i].TransformMatrix);
                }
            }
        }

        /// <summary>
        /// 軸制限とローカル軸を変形する
        /// </summary>
        public void TransformLocalFixAxis(List<PmxBone> bones, List<PmxBone> fix)
        {
            int n = Math.Min(Math.Min(bones.Count, fix.Count), Transform.Length);
            for (int i = 0; i < n; i++)
            {
                Matrix m = Transform[i].TransformMatrix;
                if (fix[i].GetFlag(PmxBone.BoneFlags.FixAxis))
                {
                    bones[i].Axis = NormalizedNormal(fix[i].Axis, m);
                }
                if (fix[i].GetFlag(PmxBone.BoneFlags.LocalFrame))
                {
                    bones[i].LocalX = NormalizedNormal(fix[i].LocalX, m);
                    bones[i].LocalY = NormalizedNormal(fix[i].LocalY, m);
                    bones[i].LocalZ = NormalizedNormal(fix[i].LocalZ, m);
                }
            }
        }

        private static Vector3 NormalizedNormal(Vector3 v, Matrix m)
        {
            Vector3 r = Vector3.TransformNormal(v, m);
            // A zero result stays zero instead of being normalized to NaN.
            if (r.LengthSquared() > 0) r.Normalize();
            return r;
        }

        /// <summary>
        /// 剛体を関連ボーンに合わせて変形する
        /// </summary>
        public void TransformBodyPose(List<PmxBody> bodies, List<PmxBody> fix)
        {
            int n = Math.Min(bodies.Count, fix.Count);
            for (int i = 0; i < n; i++)
            {
                Matrix m = GetMatrix(fix[i].Bone);
                Vector3 r = fix[i].Rotation;
                // The body's angles go in as yaw Y, pitch X and roll Z, then pass through the bone
                // matrix before being read back as angles.
                Matrix rot = Matrix.RotationYawPitchRoll(r.Y, r.X, r.Z) * m;
                bodies[i].Position = Vector3.TransformCoordinate(fix[i].Position, m);
                bodies[i].Rotation = CMath.MatrixToEuler_ZXY(ref rot);
            }
        }

        /// <summary>
        /// ジョイントを変形する（剛体Aの関連ボーンに従う）
        /// </summary>
        public void TransformJointPose(List<PmxJoint> joints, List<PmxBody> bodies, List<PmxJoint> fix)
        {
            int n = Math.Min(joints.Count, fix.Count);
            for (int i = 0; i < n; i++)
            {
                int bx = fix[i].BodyA;
                // An invalid BodyA falls back to BodyB; if both are invalid, the joint keeps its
                // rest pose.
                if (bx < 0 || bx >= bodies.Count) bx = fix[i].BodyB;
                Matrix m = (bx >= 0 && bx < bodies.Count) ? GetMatrix(bodies[bx].Bone) : Matrix.Identity;
                Vector3 r = fix[i].Rotation;
                Matrix rot = Matrix.RotationYawPitchRoll(r.Y, r.X, r.Z) * m;
                joints[i].Position = Vector3.TransformCoordinate(fix[i].Position, m);
                joints[i].Rotation = CMath.MatrixToEuler_ZXY(ref rot);
            }
        }

        /// <summary>
        /// アンカーを対象ボーンに合わせて変形する
        /// </summary>
        public void TransformAnchorPosition(IList<Anchor> anchors, IList<Anchor> fix)
        {
            int n = Math.Min(anchors.Count, fix.Count);
            for (int i = 0; i < n; i++)
            {
                Matrix m = GetMatrix(fix[i].Bone);
                // Only positions present in both arrays are written.
                int pc = Math.Min(anchors[i].Position.Length, fix[i].Position.Length);
                for (int k = 0; k < pc; k++)
                {
                    anchors[i].Position[k] = Vector3.TransformCoordinate(fix[i].Position[k], m);
                }
                anchors[i].UpdatePosition();
            }
        }

        /// <summary>
        /// 頂点を変形する（BDEF1/2/4はそのまま、SDEF・QDEFはそれぞれの方式で）
        /// </summary>
        /// <param name="dst">変形結果</param>
        /// <param name="src">変形前（dstと同じでもよい）</param>
        /// <param name="normal">法線も変形するか</param>
        public void TransformPosition(List<PmxVertex> dst, List<PmxVertex> src, bool normal)
        {
            int n = Math.Min(dst.Count, src.Count);
            for (int i = 0; i < n; i++)
            {
                Vector3 p, nm;
                DeformVertex(src[i], out p, out nm);
                dst[i].Position = p;
                if (normal) dst[i].Normal = nm;
            }
        }

        /// <summary>
        /// SDEF頂点の変形結果を作る
        /// </summary>
        public void TransformPosition_SDEF(List<PmxVertex> vertex)
        {
            var arr = SDEFVertex;
            for (int i = 0; i < arr.Length; i++)
            {
                int ix = arr[i].Index;
                // Entries whose vertex index is out of range keep their previous result.
                if (ix < 0 || ix >= vertex.Count) continue;
                Vector3 p, nm;
                DeformSDEF(vertex[ix], out p, out nm);
                arr[i].Position = p;
                arr[i].Normal = nm;
            }
        }

        /// <summary>
        /// QDEF頂点の変形結果を作る
        /// </summary>
        public void TransformPosition_QDEF(List<PmxVertex> vertex)
        {
            var arr = QDEFVertex;
            for (int i = 0; i < arr.Length; i++)
            {
                int ix = arr[i].Index;
                if (ix < 0 || ix >= vertex.Count) continue;
                Vector3 p, nm;
                DeformQDEF(vertex[ix], out p, out nm);
                arr[i].Position = p;
                arr[i].Normal = nm;
            }
        }

        /// <summary>
        /// 1頂点の変形
        /// </summary>
        public void DeformVertex(PmxVertex v, out Vector3 pos, out Vector3 normal)
        {
            switch (v.Deform)
            {
                // SDEF and QDEF are handled whole; every other type falls through to linear
                // blending.
                case PmxVertex.DeformType.SDEF:
                    DeformSDEF(v, out pos, out normal);
                    return;
                case PmxVertex.DeformType.QDEF:
                    DeformQDEF(v, out pos, out normal);
                    return;
            }
            int count;
            switch (v.Deform)
            {
                case PmxVertex.DeformType.BDEF1: count = 1; break;
                case PmxVertex.DeformType.BDEF2: count = 2; break;
                // Any other type, BDEF4 included, uses up to four weights.
                default: count = 4; break;
            }
            // A shorter weight array limits the count.
            count = Math.Min(count, v.Weight.Length);
            pos = Vector3.Zero;
            normal = Vector3.Zero;
            float sum = 0;
            for (int k = 0; k < count; k++)
            {
                // BDEF1は重みを1として扱う
                float w = (count == 1) ? 1f : v.Weight[k].Value;
                if (w == 0) continue;
                Matrix m = GetMatrix(v.Weight[k].Bone);
                pos += Vector3.TransformCoordinate(v.Position, m) * w;
                normal += Vector3.TransformNormal(v.Normal, m) * w;
                sum += w;
            }
            // When all weights are zero, the vertex keeps its rest position and normal.
            if (sum == 0)
            {
                pos = v.Position;
                normal = v.Normal;
                return;
            }
            if (sum != 1f)
            {
                // Weights not summing to 1 are rescaled. Example: two bones moving the vertex to
                // (1,0,0) and (3,0,0), each weighted 0.6, give (0.6+1.8)/1.2 = (2,0,0).
                pos /= sum;
                normal /= sum;
            }
            if (normal.LengthSquared() > 0) normal.Normalize();
        }

        // SDEF: 回転は2ボーンの回転の球面補間、中心Cは各ボーンでの変形の重み付き和
        private void DeformSDEF(PmxVertex v, out Vector3 pos, out Vector3 normal)
        {
            // Needs at least two weights. Only the second weight is read, and the first is taken
            // as 1 - w1, so w1 = 0.3 gives w0 = 0.7.
            int b0 = v.Weight[0].Bone, b1 = v.Weight[1].Bone;
            float w1 = v.Weight[1].Value;
            float w0 = 1f - w1;
            Matrix m0 = GetMatrix(b0), m1 = GetMatrix(b1);

            // R0/R1を重み付き平均がCになるよう補正し、C-R0, C-R1の中点を使う
            Vector3 c = v.C0;
            Vector3 rw = v.R0 * w0 + v.R1 * w1;
            // Example: C=(0,0,0), R0=(0,1,0), R1=(0,3,0) and w1=0.25 give rw=(0,1.5,0),
            // r0=(0,-0.5,0) and r1=(0,1.5,0), whose weighted sum is C again. Then cr0=(0,-0.25,0)
            // and cr1=(0,0.75,0).
            Vector3 r0 = c + v.R0 - rw;
            Vector3 r1 = c + v.R1 - rw;
            Vector3 cr0 = (c + r0) * 0.5f;
            Vector3 cr1 = (c + r1) * 0.5f;

            Quaternion q0 = RotationOf(m0), q1 = RotationOf(m1);
            Quaternion q = Quaternion.Slerp(q0, q1, w1);
            Matrix rm = Matrix.RotationQuaternion(q);

            // The offset from C turns with the blended rotation, and the blended transform of the
            // midpoints supplies the center.
            pos = Vector3.TransformNormal(v.Position - c, rm)
                + Vector3.TransformCoordinate(cr0, m0) * w0
                + Vector3.TransformCoordinate(cr1, m1) * w1;
            normal = Vector3.TransformNormal(v.Normal, rm);
            if (normal.LengthSquared() > 0) normal.Normalize();
        }

        // QDEF: デュアルクォータニオンによる変形（最大4ボーン）
        private void DeformQDEF(PmxVertex v, out Vector3 pos, out Vector3 normal)
        {
            Quaternion r0 = Quaternion.Identity;
            // The accumulators start at zero, not identity, so only weighted bone terms are
            // summed.
            Quaternion real = new Quaternion(0, 0, 0, 0);
            Quaternion dual = new Quaternion(0, 0, 0, 0);
            int count = Math.Min(4, v.Weight.Length);
            bool first = true;
            for (int k = 0; k < count; k++)
            {
                float w = v.Weight[k].Value;
                if (w == 0) continue;
                Matrix m = GetMatrix(v.Weight[k].Bone);
                Quaternion r = RotationOf(m);
                Vector3 t = new Vector3(m.M41, m.M42, m.M43);
                // q and -q are the same rotation but would cancel when summed, so each is flipped
                // into the first one's hemisphere.
                if (first) { r0 = r; first = false; }
                else if (Quaternion.Dot(r0, r) < 0) { r = new Quaternion(-r.X, -r.Y, -r.Z, -r.W); }
                // d = 0.5 * t * r（tは純虚四元数、数学上の積）
                Quaternion d = HamiltonProduct(new Quaternion(t.X, t.Y, t.Z, 0), r);
                real = new Quaternion(real.X + r.X * w, real.Y + r.Y * w, real.Z + r.Z * w, real.W + r.W * w);
                // The 0.5 of d = 0.5·t·r is applied here.
                dual = new Quaternion(dual.X + d.X * 0.5f * w, dual.Y + d.Y * 0.5f * w, dual.Z + d.Z * 0.5f * w, dual.W + d.W * 0.5f * w);
            }
            float len = real.Length();
            // With no nonzero weight, or with rotations that cancel out, the vertex stays at rest.
            if (first || len == 0)
            {
                pos = v.Position;
                normal = v.Normal;
                return;
            }
            // Dividing both parts by |real| normalizes the blend, so the weights need not sum to
            // 1.
            real = new Quaternion(real.X / len, real.Y / len, real.Z / len, real.W / len);
            dual = new Quaternion(dual.X / len, dual.Y / len, dual.Z / len, dual.W / len);
            // t = 2 * d * conj(r)
            Quaternion tq = HamiltonProduct(dual, new Quaternion(-real.X, -real.Y, -real.Z, real.W));
            Vector3 trans = new Vector3(tq.X * 2, tq.Y * 2, tq.Z * 2);
            Matrix rm = Matrix.RotationQuaternion(real);
            // Rotation is applied first, then the recovered translation.
            pos = Vector3.TransformNormal(v.Position, rm) + trans;
            normal = Vector3.TransformNormal(v.Normal, rm);
            if (normal.LengthSquared() > 0) normal.Normalize();
        }

        // 数学上の四元数の積 a*b（bを先に回す）
        private static Quaternion HamiltonProduct(Quaternion a, Quaternion b)
        {
            // Written out so the order is the mathematical one regardless of the library's
            // operator.
            return new Quaternion(
                a.W * b.X + a.X * b.W + a.Y * b.Z - a.Z * b.Y,
                a.W * b.Y - a.X * b.Z + a.Y * b.W + a.Z * b.X,
                a.W * b.Z + a.X * b.Y - a.Y * b.X + a.Z * b.W,
                a.W * b.W - a.X * b.X - a.Y * b.Y - a.Z * b.Z);
        }

        // 行列の回転成分（拡大を除く）
        private static Quaternion RotationOf(Matrix m)
        {
            Vector3 s;
            Quaternion q;
            Vector3 t;
            // Scale is stripped, so scaled bones still yield a unit rotation.
            TransformBoneData.DecomposeMatrix(ref m, out s, out q, out t);
            return q;
        }
    }
}
