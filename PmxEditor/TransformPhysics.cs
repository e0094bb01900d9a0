using System;
using System.Collections.Generic;
using System.Linq;
using SlimDX;
using PmxLib;
using PmxPhysicsClass;

namespace PmxEditor
{
    /// <summary>
    /// 剛体演算（モデルの剛体・ジョイントから物理シーンを作り、演算結果をボーンへ書き戻す）
    /// Bodies are added in body index order and joints in joint index order, so the engine's
    /// indices are the model's. Matrices follow SlimDX's row-vector order, as TransformModel does:
    ///   body rest  = RotationYawPitchRoll(r.Y, r.X, r.Z) * Translation(p)   (model space)
    ///   body world = body rest * bone.TransformMatrix
    /// so a simulated body gives its bone bone.TransformMatrix = Invert(body rest) * body world.
    /// Soft bodies are not built: the engine offers no call to create them, so the soft-body
    /// offsets stay empty and the vertices keep their skinned positions.
    /// </summary>
    class TransformPhysics : IDisposable
    {
        static int s_id = 0;

        PmxPhysics m_physics;
        Pmx m_pmx;

        // 剛体ごとの初期行列、関連ボーン、モード
        Matrix[] m_bodyRest = new Matrix[0];
        int[] m_bodyBone = new int[0];
        PmxBody.ModeType[] m_bodyMode = new PmxBody.ModeType[0];

        // ジョイントごとの剛体と、剛体に対する初期の相対行列
        int[] m_jointBodyA = new int[0];
        int[] m_jointBodyB = new int[0];
        Matrix[] m_jointOffset = new Matrix[0];

        /// <summary>
        /// 重力の強さ
        /// </summary>
        public float GravityStrength { get; private set; }
        /// <summary>
        /// 重力の方向
        /// </summary>
        public Vector3 GravityDir { get; private set; }
        /// <summary>
        /// 重力の倍率（モデルの単位への換算）
        /// </summary>
        public float GravityBaseScale { get; set; }

        /// <summary>
        /// ジョイントで繋がった剛体が初期の距離より離れないようにする
        /// </summary>
        public bool InnerLock { get; set; }
        /// <summary>
        /// 演算後、剛体をボーンの位置に合わせる
        /// </summary>
        public bool EnableBoneFit { get; set; }

        /// <summary>
        /// ソフトボディによる頂点位置
        /// </summary>
        public VertexOffsetData[] SoftBodyPositionOffset { get; private set; }
        /// <summary>
        /// ソフトボディによる頂点法線
        /// </summary>
        public VertexOffsetData[] SoftBodyNormalOffset { get; private set; }

        public TransformPhysics()
        {
            SoftBodyPositionOffset = new VertexOffsetData[0];
            SoftBodyNormalOffset = new VertexOffsetData[0];
            GravityBaseScale = 10.0f;
            GravityStrength = 9.81f;
            GravityDir = new Vector3(0f, -1f, 0f);
            // 物理設定のメニューの初期状態（どちらもオン）に合わせる
            InnerLock = true;
            EnableBoneFit = true;
            m_physics = new PmxPhysics(s_id++);
            ApplyGravity();
        }

        public void Dispose()
        {
            if (m_physics != null)
            {
                m_physics.Dispose();
                m_physics = null;
            }
        }

        #region 行列変換
        /// <summary>
        /// Row-major element order M11..M44. ToMatrix reads the same order back, so the two
        /// round-trip.
        /// </summary>
        private static float[] ToArray(Matrix m)
        {
            return new float[] {
                m.M11, m.M12, m.M13, m.M14,
                m.M21, m.M22, m.M23, m.M24,
                m.M31, m.M32, m.M33, m.M34,
                m.M41, m.M42, m.M43, m.M44 };
        }

        private static Matrix ToMatrix(float[] a)
        {
            Matrix m = new Matrix();
            m.M11 = a[0]; m.M12 = a[1]; m.M13 = a[2]; m.M14 = a[3];
            m.M21 = a[4]; m.M22 = a[5]; m.M23 = a[6]; m.M24 = a[7];
            m.M31 = a[8]; m.M32 = a[9]; m.M33 = a[10]; m.M34 = a[11];
            m.M41 = a[12]; m.M42 = a[13]; m.M43 = a[14]; m.M44 = a[15];
            return m;
        }

        private static Matrix PoseMatrix(Vector3 position, Vector3 rotation)
        {
            // Yaw is about Y, pitch about X and roll about Z, so rotation.Y, .X and .Z are passed
            // in that order.
            return Matrix.RotationYawPitchRoll(rotation.Y, rotation.X, rotation.Z) * Matrix.Translation(position);
        }

        private static Vector3 GetTranslation(Matrix m)
        {
            return new Vector3(m.M41, m.M42, m.M43);
        }

        /// <summary>
        /// Only the translation row is cleared. The upper 3x3, including any scale, is kept.
        /// </summary>
        private static Matrix GetRotation(Matrix m)
        {
            m.M41 = 0f;
            m.M42 = 0f;
            m.M43 = 0f;
            return m;
        }
        #endregion

        #region 構築
        /// <summary>
        /// 物理エンジンを作り直す（剛体は空になる）
        /// </summary>
        public void ReconstructPhysics()
        {
            // Each new engine gets the next s_id, so no two engines built by this class share an
            // id.
            Dispose();
            m_physics = new PmxPhysics(s_id++);
            ApplyGravity();
            ClearObjectData();
        }

        /// <summary>
        /// 最後に設定したモデルで剛体・ジョイントを作り直す
        /// </summary>
        public void UpdateObject()
        {
            if (m_pmx != null)
            {
                SetObject(m_pmx);
            }
        }

        private void ClearObjectData()
        {
            m_bodyRest = new Matrix[0];
            m_bodyBone = new int[0];
            m_bodyMode = new PmxBody.ModeType[0];
            m_jointBodyA = new int[0];
            m_jointBodyB = new int[0];
            m_jointOffset = new Matrix[0];
            SoftBodyPositionOffset = new VertexOffsetData[0];
            SoftBodyNormalOffset = new VertexOffsetData[0];
        }

        /// <summary>
        /// モデル（変形前）の剛体・ジョイントから物理シーンを作る
        /// </summary>
        public void SetObject(Pmx pmx)
        {
            m_pmx = pmx;
            // Clearing the scene resets gravity, so it is applied again right after.
            m_physics.ClearObjects();
            // シーンを作り直すと重力は既定に戻る
            ApplyGravity();
            ClearObjectData();

            int bodyCount = pmx.BodyList.Count;
            m_bodyRest = new Matrix[bodyCount];
            m_bodyBone = new int[bodyCount];
            m_bodyMode = new PmxBody.ModeType[bodyCount];
            for (int i = 0; i < bodyCount; i++)
            {
                PmxBody body = pmx.BodyList[i];
                m_bodyRest[i] = PoseMatrix(body.Position, body.Rotation);
                // Out-of-range bone indices are stored as -1 so that every later IsBone check
                // skips the body.
                m_bodyBone[i] = (body.Bone >= 0 && body.Bone < pmx.BoneList.Count) ? body.Bone : -1;
                m_bodyMode[i] = body.Mode;
                m_physics.AddBody(ToArray(m_bodyRest[i]), (int)body.Mode);
            }

            int jointCount = pmx.JointList.Count;
            m_jointBodyA = new int[jointCount];
            m_jointBodyB = new int[jointCount];
            m_jointOffset = new Matrix[jointCount];
            for (int i = 0; i < jointCount; i++)
            {
                PmxJoint joint = pmx.JointList[i];
                m_jointBodyA[i] = IsBody(joint.BodyA) ? joint.BodyA : -1;
                m_jointBodyB[i] = IsBody(joint.BodyB) ? joint.BodyB : -1;
                // ジョイントは剛体A（なければB）に付いて動く
                int bx = JointBody(i);
                Matrix rest = PoseMatrix(joint.Position, joint.Rotation);
                // The offset is the joint's rest relative to its body, so offset * body world
                // gives the joint back at rest. With no valid body the offset is just the joint
                // rest, and TransformJointPose skips that joint.
                m_jointOffset[i] = (bx >= 0) ? rest * Matrix.Invert(m_bodyRest[bx]) : rest;
                m_physics.AddJoint(joint.BodyA, joint.BodyB);
            }
        }

        private bool IsBody(int i)
        {
            return (i >= 0 && i < m_bodyRest.Length);
        }

        private int JointBody(int i)
        {
            return (m_jointBodyA[i] >= 0) ? m_jointBodyA[i] : m_jointBodyB[i];
        }

        private static bool IsBone(TransformModel model, int bone)
        {
            return (bone >= 0 && bone < model.Transform.Length);
        }
        #endregion

        #region 重力
        /// <summary>
        /// 重力を設定する（方向は正規化して使う）
        /// </summary>
        public void SetGravity(Vector3 dir, float g)
        {
            GravityDir = dir;
            GravityStrength = g;
            ApplyGravity();
        }

        private void ApplyGravity()
        {
            Vector3 d = GravityDir;
            // A zero direction is left as is, so gravity becomes zero rather than NaN. For
            // example, dir (0,-2,0), strength 9.81 and scale 10 give (0,-98.1,0).
            if (d.LengthSquared() > 0f)
            {
                d.Normalize();
            }
            Vector3 gv = d * (GravityStrength * GravityBaseScale);
            m_physics.SetGravity(gv.X, gv.Y, gv.Z);
        }
        #endregion

        #region 剛体の配置
        /// <summary>
        /// 剛体を関連ボーンの現在の変形に合わせて置く
        /// </summary>
        /// <param name="model">ボーン変形</param>
        /// <param name="onlyBone">ボーン追従の剛体だけを置く（物理演算の剛体はそのまま）</param>
        public void SetBodyTransform(TransformModel model, bool onlyBone)
        {
            for (int i = 0; i < m_bodyRest.Length; i++)
            {
                int b = m_bodyBone[i];
                if (!IsBone(model, b)) continue;
                // With onlyBone set, only Static (bone-following) bodies are placed, and simulated
                // bodies keep their state.
                if (onlyBone && m_bodyMode[i] != PmxBody.ModeType.Static) continue;

                m_physics.SetBodyMatrix(i, ToArray(m_bodyRest[i] * model[b].TransformMatrix));
            }
        }

        /// <summary>
        /// 剛体を初期位置に戻す
        /// </summary>
        public void ResetObjectTransform()
        {
            for (int i = 0; i < m_bodyRest.Length; i++)
            {
                m_physics.SetBodyMatrix(i, ToArray(m_bodyRest[i]));
            }
            // Clears forces accumulated before the reset so they don't act on the reset bodies.
            ClearBodyForces();
        }

        /// <summary>
        /// 物理演算の剛体を関連ボーンの位置に合わせる
        /// </summary>
        public void FitBodyToBone(TransformModel model)
        {
            for (int i = 0; i < m_bodyRest.Length; i++)
            {
                int b = m_bodyBone[i];
                if (!IsBone(model, b)) continue;
                // This is the complement of SetBodyTransform with onlyBone set: only non-Static
                // bodies are snapped to their bones.
                if (m_bodyMode[i] == PmxBody.ModeType.Static) continue;

                m_physics.SetBodyMatrix(i, ToArray(m_bodyRest[i] * model[b].TransformMatrix));
            }
        }

        /// <summary>
        /// ジョイントで繋がった物理演算の剛体が、相手から初期の距離より離れていれば、
        /// その距離まで引き戻す（向きはそのまま）
        /// </summary>
        public void PullFarBodys()
        {
            for (int i = 0; i < m_jointBodyA.Length; i++)
            {
                int a = m_jointBodyA[i];
                int b = m_jointBodyB[i];
                // Joints with a missing body or linking a body to itself have no distance to keep.
                if (a < 0 || b < 0 || a == b) continue;

                // 引き戻すのは物理演算の側（両方ならB）
                int move = b;
                int anchor = a;
                if (m_bodyMode[b] == PmxBody.ModeType.Static)
                {
                    move = a;
                    anchor = b;
                }
                if (m_bodyMode[move] == PmxBody.ModeType.Static) continue;

                // The allowed distance is the bodies' rest distance. For example, with a rest
                // distance of 2 and a current distance of 3, the body is put at 2/3 of the way
                // from its anchor along the same line.
                float rest = (GetTranslation(m_bodyRest[move]) - GetTranslation(m_bodyRest[anchor])).Length();
                Matrix mm = ToMatrix(m_physics.GetBodyMatrix(move));
                Vector3 pa = GetTranslation(ToMatrix(m_physics.GetBodyMatrix(anchor)));
                Vector3 d = GetTranslation(mm) - pa;
                float len = d.Length();
                // len > 0 keeps the rest/len division finite when both bodies are at the same
                // point.
                if (len > rest && len > 0f)
                {
                    Vector3 p = pa + d * (rest / len);
                    mm.M41 = p.X;
                    mm.M42 = p.Y;
                    mm.M43 = p.Z;
                    m_physics.SetBodyMatrix(move, ToArray(mm));
                }
            }
        }

        /// <summary>
        /// ジョイントを初期の状態に戻す
        /// </summary>
        public void NormalizeJoint()
        {
            m_physics.NormalizeJoint();
        }
        #endregion

        #region 力
        public void ClearBodyForce(int i)
        {
            // Out-of-range indices are ignored.
            if (IsBody(i))
            {
                m_physics.ClearForce(i);
            }
        }

        public void ClearBodyForces()
        {
            for (int i = 0; i < m_bodyRest.Length; i++)
            {
                m_physics.ClearForce(i);
            }
        }

        /// <summary>
        /// 剛体に力積とトルクを与える
        /// </summary>
        /// <param name="local">剛体の向きの空間で与える</param>
        public void ApplyBodyImpulse(int i, bool local, ref Vector3 impulse, ref Vector3 torque)
        {
            // Out-of-range indices are ignored and no impulse is applied.
            if (IsBody(i))
            {
                m_physics.ApplyImpulse(i, local, impulse.X, impulse.Y, impulse.Z, torque.X, torque.Y, torque.Z);
            }
        }
        #endregion

        /// <summary>
        /// 演算を進める。失敗したときfalse
        /// </summary>
        public bool Step(int frame)
        {
            return m_physics.Step(frame);
        }

        #region ボーンへの反映
        /// <summary>
        /// 物理演算の剛体の結果を関連ボーンに書き込む
        /// </summary>
        /// <param name="model">ボーン変形</param>
        /// <param name="child">剛体を持たない子孫のボーンも付いて動かす</param>
        public void UpdateBoneTransform(TransformModel model, bool child)
        {
            bool[] moved = new bool[model.Transform.Length];
            // 変形順（親が先）に書き戻す
            foreach (int i in Enumerable.Range(0, m_bodyRest.Length).OrderBy(x => IsBone(model, m_bodyBone[x]) ? model.OrderIndexOf(m_bodyBone[x]) : -1))
            {
                int b = m_bodyBone[i];
                if (!IsBone(model, b)) continue;
                if (m_bodyMode[i] == PmxBody.ModeType.Static) continue;

                TransformBoneData t = model[b];
                Matrix world = ToMatrix(m_physics.GetBodyMatrix(i));
                // Undoes the body's rest pose and applies its simulated pose, giving the same
                // delta as Invert(body rest) * body world in the class summary.
                Matrix trans = Matrix.Invert(m_bodyRest[i]) * world;
                Matrix bone = Matrix.Translation(t.Position) * trans;
                if (m_bodyMode[i] == PmxBody.ModeType.DynamicWithBone)
                {
                    // 位置はボーンのまま（親は演算後のもの）、回転だけを剛体から
                    Vector3 p = Vector3.TransformCoordinate(t.Position + t.TotalTranslation, t.ParentSpace());
                    bone.M41 = p.X;
                    bone.M42 = p.Y;
                    bone.M43 = p.Z;
                }
                t.BoneMatrix = bone;
                // Equals Invert(body rest) * body world for Dynamic bodies. For DynamicWithBone
                // the translation row is the bone position instead.
                t.TransformMatrix = Matrix.Translation(-t.Position) * bone;
                moved[b] = true;
            }

            if (child)
            {
                // 変形順（親が先）に、動いたボーンの下にあるボーンを計算し直す
                var order = model.OrderA;
                for (int k = 0; k < order.Length; k++)
                {
                    TransformBoneData t = order[k];
                    // Bones already written from a body keep their simulated matrix and are not
                    // recomputed.
                    if (moved[t.Index]) continue;
                    // Marking each recomputed bone as moved lets grandchildren follow too, because
                    // OrderA visits parents before children.
                    if (t.Parent != null && moved[t.Parent.Index])
                    {
                        t.UpdateMatrix();
                        moved[t.Index] = true;
                    }
                }
            }
        }
        #endregion

        #region 剛体・ジョイントの表示位置
        /// <summary>
        /// 剛体の位置・回転を演算結果にする
        /// </summary>
        public void TransformBodyPose(List<PmxBody> bodies)
        {
            // The list and the built scene can differ in length after the model is edited. Only
            // the shared range is written.
            int n = Math.Min(bodies.Count, m_bodyRest.Length);
            for (int i = 0; i < n; i++)
            {
                Matrix m = ToMatrix(m_physics.GetBodyMatrix(i));
                Matrix rot = GetRotation(m);
                bodies[i].Position = GetTranslation(m);
                bodies[i].Rotation = CMath.MatrixToEuler_ZXY(ref rot);
            }
        }

        /// <summary>
        /// ジョイントの位置・回転を剛体A（なければB）の演算結果に合わせる
        /// </summary>
        public void TransformJointPose(List<PmxJoint> joints)
        {
            // Same guard as for bodies: only joints present in both are written.
            int n = Math.Min(joints.Count, m_jointOffset.Length);
            for (int i = 0; i < n; i++)
            {
                int bx = JointBody(i);
                if (bx < 0) continue;
                Matrix m = m_jointOffset[i] * ToMatrix(m_physics.GetBodyMatrix(bx));
                Matrix rot = GetRotation(m);
                joints[i].Position = GetTranslation(m);
                joints[i].Rotation = CMath.MatrixToEuler_ZXY(ref rot);
            }
        }
        #endregion

        #region ソフトボディ
        /// <summary>
        /// ソフトボディの固定頂点をボーン変形に合わせる（ソフトボディは作られないので対象はない）
        /// </summary>
        public void TransformPinVertexPositions(TransformModel model, bool update)
        {
        }

        /// <summary>
        /// ソフトボディのアンカーを近い剛体に繋ぐ（ソフトボディは作られないので対象はない）
        /// </summary>
        public void NearSoftBodyAnchors(TransformModel model)
        {
        }

        /// <summary>
        /// ソフトボディの頂点位置・法線を取り出す（ソフトボディは作られないので空のまま）
        /// </summary>
        public void UpdateSoftBodyOffset()
        {
        }
        #endregion
    }
}
