using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using PmxLib;
using SlimDX;
using SlimDX.Direct3D9;

namespace PmxEditor
{
    /// <summary>
    /// 共通編集処理 (画面座標・ウェイト・剛体/ジョイント作成・分割・左右反転モデル)
    /// </summary>
    internal static partial class CE
    {
        #region 画面座標

        /// <summary>
        /// 画面上の点を通る視線の手前(MinZ)と奥(MaxZ)の位置 (デバイスの World*View*Projection と Viewport による)
        /// </summary>
        public static void GetScreenZRayPosition(Device dev, Point p, out Vector3 near, out Vector3 far)
        {
            // The ray is unprojected through the same World*View*Projection the device draws with,
            // so a picked point matches what is on screen.
            Matrix wvp = dev.GetTransform(TransformState.World) * dev.GetTransform(TransformState.View) * dev.GetTransform(TransformState.Projection);
            Matrix inv = Matrix.Invert(wvp);
            Viewport vp = dev.Viewport;
            // Pixel to normalized device coordinates. x runs from -1 at the left edge to +1 at the
            // right, and y is flipped because screen Y grows downward. Example: X 0, Width 800,
            // p.X 600 gives 0.5. A zero-size viewport maps to the centre instead of dividing by
            // zero.
            float x = (vp.Width > 0) ? ((p.X - vp.X) / (float)vp.Width * 2f - 1f) : 0f;
            float y = (vp.Height > 0) ? (1f - (p.Y - vp.Y) / (float)vp.Height * 2f) : 0f;
            // Depth 0 and 1 are the near and far clip planes in Direct3D clip space.
            near = Vector3.TransformCoordinate(new Vector3(x, y, 0f), inv);
            far = Vector3.TransformCoordinate(new Vector3(x, y, 1f), inv);
        }

        /// <summary>
        /// 画面上の点を通る視線 (始点と単位方向)
        /// </summary>
        public static void GetScreenZRay(Device dev, Point p, out Vector3 org, out Vector3 dir)
        {
            Vector3 far;
            GetScreenZRayPosition(dev, p, out org, out far);
            Vector3 d = far - org;
            // If near and far coincide, the direction falls back to +Z, so callers always get a
            // unit vector.
            dir = (d.Length() > 0) ? Vector3.Normalize(d) : Vector3.UnitZ;
        }

        /// <summary>
        /// 位置を画面座標にする (Z は深度)
        /// </summary>
        public static Vector3[] GetProjectedPosition(Vector3[] pos, Device dev)
        {
            Matrix wvp = dev.GetTransform(TransformState.World) * dev.GetTransform(TransformState.View) * dev.GetTransform(TransformState.Projection);
            Viewport vp = dev.Viewport;
            var ret = new Vector3[pos.Length];
            for (int i = 0; i < pos.Length; i++)
                ret[i] = Vector3.Project(pos[i], vp.X, vp.Y, vp.Width, vp.Height, vp.MinZ, vp.MaxZ, wvp);
            return ret;
        }

        /// <summary>
        /// 画面座標 (x, y) に最も近い表示中の位置 (無い時は -1)
        /// </summary>
        public static int GetMostNearIndex(Vector3[] pos, bool[] visible, float x, float y)
        {
            int ret = -1;
            float min = float.MaxValue;
            for (int i = 0; i < pos.Length; i++)
            {
                // A null visible array means all are visible. Positions past the end of a shorter
                // array are also treated as visible.
                if (visible != null && i < visible.Length && !visible[i]) continue;
                float dx = pos[i].X - x, dy = pos[i].Y - y;
                // Squared distance is enough for comparing. Only a strictly smaller value
                // replaces, so on a tie the lower index wins.
                float d = dx * dx + dy * dy;
                if (d < min)
                {
                    min = d;
                    ret = i;
                }
            }
            return ret;
        }

        /// <summary>
        /// p0 から見た p1 を、水平・垂直・斜め45度のうち近い向きに揃える
        /// </summary>
        public static Point GetFixDictionalPoint(Point p0, Point p1)
        {
            // Example: dx 10, dy 3 snaps horizontal (3 < 4.14). dx 10, dy 6 snaps to the diagonal
            // at (+10, +10) from p0. When p1 equals p0, p0 is returned.
            int dx = p1.X - p0.X, dy = p1.Y - p0.Y;
            int ax = Math.Abs(dx), ay = Math.Abs(dy);
            // tan(22.5度) ≒ 0.4142
            if (ay < ax * 0.4142f) return new Point(p1.X, p0.Y);
            if (ax < ay * 0.4142f) return new Point(p0.X, p1.Y);
            int l = Math.Max(ax, ay);
            // The diagonal uses the larger component, so the point moves outward rather than
            // inward.
            return new Point(p0.X + Math.Sign(dx) * l, p0.Y + Math.Sign(dy) * l);
        }

        /// <summary>
        /// org を通り視線方向に垂直な仮想平面
        /// </summary>
        public static Plane GetImageScreenPlane(SDXLib.CameraControler cc, Vector3 org)
        {
            Vector3 ax, ay, az;
            cc.GetImaginaryAxis(out ax, out ay, out az);
            // Only the view-depth axis az is used, as the plane normal.
            return new Plane(org, az);
        }

        /// <summary>
        /// 2点を通る直線と仮想平面の交点 (平行な時は false)
        /// </summary>
        public static bool GetOnImagScreenPoint(Vector3 v0, Vector3 v1, Plane plane, out Vector3 ret)
        {
            return Plane.Intersects(plane, v0, v1, out ret);
        }

        /// <summary>
        /// 視線と交わる最も手前の面 (FaceList 上の位置、無い時は -1)
        /// </summary>
        public static int GetRayCrossFace(Pmx pmx, Vector3 org, Vector3 dir, out float dist)
        {
            int ret = -1;
            dist = float.MaxValue;
            var vl = pmx.VertexList;
            var fl = pmx.FaceList;
            // Faces are index triples, and a trailing partial triple is ignored. Triangles with an
            // out-of-range index are skipped rather than throwing.
            for (int f = 0; f + 2 < fl.Count; f += 3)
            {
                if (!CP.InRange(vl, fl[f]) || !CP.InRange(vl, fl[f + 1]) || !CP.InRange(vl, fl[f + 2])) continue;
                float t;
                // On equal distance the earlier face is kept. The result is the offset of the
                // face's first index in FaceList, so the face number is ret / 3.
                if (RayTriangle(org, dir, vl[fl[f]].Position, vl[fl[f + 1]].Position, vl[fl[f + 2]].Position, out t) && t < dist)
                {
                    dist = t;
                    ret = f;
                }
            }
            return ret;
        }

        public static int GetRayCrossFace(Pmx pmx, Vector3 org, Vector3 dir)
        {
            float dist;
            return GetRayCrossFace(pmx, org, dir, out dist);
        }

        // 視線と三角形の交差 (両面、t >= 0)
        private static bool RayTriangle(Vector3 org, Vector3 dir, Vector3 v0, Vector3 v1, Vector3 v2, out float t)
        {
            t = 0;
            Vector3 e1 = v1 - v0, e2 = v2 - v0;
            Vector3 pv = Vector3.Cross(dir, e2);
            float det = Vector3.Dot(e1, pv);
            // A near-zero det means the ray is parallel to the triangle. Either sign of det is
            // accepted, so back faces are hit too.
            if (Math.Abs(det) < 1e-8f) return false;
            float inv = 1f / det;
            Vector3 tv = org - v0;
            float u = Vector3.Dot(tv, pv) * inv;
            // u and v are barycentric coordinates; outside 0..1 (or u + v > 1) the hit lies off
            // the triangle.
            if (u < 0 || u > 1) return false;
            Vector3 qv = Vector3.Cross(tv, e1);
            float v = Vector3.Dot(dir, qv) * inv;
            if (v < 0 || u + v > 1) return false;
            t = Vector3.Dot(e2, qv) * inv;
            // t is measured in units of dir's length, so it is a world distance only when dir is
            // unit length, as GetScreenZRay gives. Hits behind org are rejected.
            return t >= 0;
        }

        #endregion

        #region ウェイト

        // 頂点のボーン b のウェイトを value にし、他のウェイトを残りで按分する
        private static void SetBoneWeight(PmxVertex v, int b, float value)
        {
            // value is clamped to 0..1. The remaining 1 - value is shared among the other bones in
            // their existing proportions.
            value = Math.Min(Math.Max(value, 0f), 1f);
            int slot = -1;
            float other = 0f;
            for (int i = 0; i < v.Weight.Length; i++)
            {
                // Only the first slot holding b becomes the target. A later slot with the same
                // bone counts as "other" and is rescaled.
                if (v.Weight[i].Bone == b && slot < 0) slot = i;
                else if (v.Weight[i].Bone >= 0) other += v.Weight[i].Value;
            }
            if (slot < 0)
            {
                // 空き、無ければ最小の枠を使う
                for (int i = 0; i < v.Weight.Length; i++)
                {
                    // An empty slot (negative bone) or a zero-weight slot is reused first.
                    if (v.Weight[i].Bone < 0 || v.Weight[i].Value <= 0f) { slot = i; break; }
                }
                if (slot < 0)
                {
                    // Otherwise the smallest weight is evicted. Its value is removed from "other"
                    // below, so it takes no part in the rescale.
                    slot = 0;
                    for (int i = 1; i < v.Weight.Length; i++)
                        if (v.Weight[i].Value < v.Weight[slot].Value) slot = i;
                }
                other -= Math.Max(v.Weight[slot].Bone >= 0 ? v.Weight[slot].Value : 0f, 0f);
            }
            // Example: others 0.2 and 0.2 with value 0.4 give scale 1.5, so each becomes 0.3. With
            // no other weight the scale is 0 and only value remains.
            float scale = (other > 0f) ? (1f - value) / other : 0f;
            for (int i = 0; i < v.Weight.Length; i++)
            {
                if (i == slot) continue;
                if (v.Weight[i].Bone >= 0) v.Weight[i].Value *= scale;
            }
            v.Weight[slot].Bone = b;
            v.Weight[slot].Value = value;
            // The deform type is recomputed because the number of bones in use can change.
            v.UpdateDeformType();
        }

        /// <summary>
        /// 頂点群のボーン boneIndex のウェイトを、平均に向けて係数 cf (0～1) だけならす
        /// </summary>
        public static void WeightSmoothing(List<PmxVertex> list, int boneIndex, float cf)
        {
            // An empty list returns early because Average would throw on it.
            if (list.Count <= 0) return;
            Func<PmxVertex, float> get = v =>
            {
                float w = 0f;
                for (int i = 0; i < v.Weight.Length; i++)
                    if (v.Weight[i].Bone == boneIndex) w += v.Weight[i].Value;
                return w;
            };
            // The average is taken once before any change, so vertex order does not affect the
            // result.
            float avg = list.Average(v => get(v));
            foreach (var v in list)
            {
                float w = get(v);
                // cf 0 leaves the weight as it is and cf 1 sets it to the average. Example: w 0.2,
                // avg 0.6, cf 0.5 gives 0.4.
                SetBoneWeight(v, boneIndex, w + (avg - w) * cf);
            }
        }

        /// <summary>
        /// 位置に最も近いボーン (boneList が空なら全ボーンから)
        /// </summary>
        public static int GetNearBone(List<PmxBone> list, Vector3 pos, int[] boneList)
        {
            // Out-of-range entries in boneList are skipped. A null or empty boneList means every
            // bone. The result is -1 when there is no candidate, and on a tie the first bone wins.
            IEnumerable<int> cand = (boneList != null && boneList.Length > 0) ? boneList.Where(b => CP.InRange(list, b)) : Enumerable.Range(0, list.Count);
            int ret = -1;
            float min = float.MaxValue;
            foreach (int b in cand)
            {
                float d = Vector3.Distance(pos, list[b].Position);
                if (d < min) { min = d; ret = b; }
            }
            return ret;
        }

        // 頂点を含む面のうち range 以内の面の重心の平均 (面が無ければ頂点の位置)
        private static Vector3[] GetFaceCenterPositions(Pmx pmx, int[] vertices, float range)
        {
            // Duplicate vertex indices map to their first position. Later duplicates collect no
            // faces and fall back to the vertex position.
            var index = new Dictionary<int, int>();
            for (int i = 0; i < vertices.Length; i++)
                if (!index.ContainsKey(vertices[i])) index.Add(vertices[i], i);
            var sum = new Vector3[vertices.Length];
            var cnt = new int[vertices.Length];
            var vl = pmx.VertexList;
            var fl = pmx.FaceList;
            for (int f = 0; f + 2 < fl.Count; f += 3)
            {
                if (!CP.InRange(vl, fl[f]) || !CP.InRange(vl, fl[f + 1]) || !CP.InRange(vl, fl[f + 2])) continue;
                Vector3 c = (vl[fl[f]].Position + vl[fl[f + 1]].Position + vl[fl[f + 2]].Position) / 3f;
                for (int j = 0; j < 3; j++)
                {
                    int k;
                    if (!index.TryGetValue(fl[f + j], out k)) continue;
                    // A face counts for a vertex only if its centroid lies within range of that
                    // vertex.
                    if (Vector3.Distance(c, vl[fl[f + j]].Position) > range) continue;
                    sum[k] += c;
                    cnt[k]++;
                }
            }
            var ret = new Vector3[vertices.Length];
            for (int i = 0; i < vertices.Length; i++)
            {
                PmxVertex v = CP.SafeGet(vl, vertices[i]);
                // An invalid vertex index yields Vector3.Zero.
                ret[i] = (cnt[i] > 0) ? sum[i] / cnt[i] : (v != null ? v.Position : Vector3.Zero);
            }
            return ret;
        }

        /// <summary>
        /// 各頂点について、その頂点の面(range 以内)の中心に最も近いボーン
        /// </summary>
        public static int[] GetNearBoneAtFace(Pmx pmx, int[] vertices, int[] boneList, float range)
        {
            Vector3[] pos = GetFaceCenterPositions(pmx, vertices, range);
            return pos.Select(p => GetNearBone(pmx.BoneList, p, boneList)).ToArray();
        }

        /// <summary>
        /// ボーンの軸 (ボーン位置から表示先までの線分)
        /// </summary>
        public class BoneAxis
        {
            public int Bone;
            public Vector3 Start;
            public Vector3 End;

            public static List<BoneAxis> FromPmx(Pmx pmx, int[] boneList)
            {
                IEnumerable<int> cand = (boneList != null && boneList.Length > 0) ? boneList.Where(b => CP.InRange(pmx.BoneList, b)) : Enumerable.Range(0, pmx.BoneList.Count);
                var ret = new List<BoneAxis>();
                foreach (int b in cand)
                {
                    PmxBone bone = pmx.BoneList[b];
                    // With ToBone set, the end is the target bone's position. An invalid target
                    // gives a zero-length axis at the bone itself.
                    Vector3 end = bone.GetFlag(PmxBone.BoneFlags.ToBone)
                        ? (CP.InRange(pmx.BoneList, bone.To_Bone) ? pmx.BoneList[bone.To_Bone].Position : bone.Position)
                        : bone.Position + bone.To_Offset;
                    ret.Add(new BoneAxis { Bone = b, Start = bone.Position, End = end });
                }
                return ret;
            }

            /// <summary>
            /// 線分までの距離
            /// </summary>
            public float Distance(Vector3 p)
            {
                Vector3 d = End - Start;
                float len2 = d.LengthSquared();
                if (len2 <= 0) return Vector3.Distance(p, Start);
                // t is clamped to 0..1, so the distance is to the segment, not the infinite line.
                // Example: Start (0,0,0), End (0,10,0), p (3,15,0) gives t 1.5, clamped to 1, and
                // distance √34 ≈ 5.83.
                float t = Math.Min(Math.Max(Vector3.Dot(p - Start, d) / len2, 0f), 1f);
                return Vector3.Distance(p, Start + d * t);
            }
        }

        /// <summary>
        /// 位置に最も近い軸のボーン (無い時は -1)
        /// </summary>
        public static int GetNearBoneAxis(List<BoneAxis> axisList, Vector3 pos)
        {
            int ret = -1;
            float min = float.MaxValue;
            foreach (var a in axisList)
            {
                float d = a.Distance(pos);
                // The result is the bone index, not a position in axisList. On a tie the first
                // axis wins.
                if (d < min) { min = d; ret = a.Bone; }
            }
            return ret;
        }

        public static int[] GetNearBoneAxisAtFace(Pmx pmx, int[] vertices, List<BoneAxis> axisList, float range)
        {
            Vector3[] pos = GetFaceCenterPositions(pmx, vertices, range);
            return pos.Select(p => GetNearBoneAxis(axisList, p)).ToArray();
        }

        #endregion

        #region 剛体・ジョイント

        // ボーンに沿った剛体 (カプセル、表示先の無いボーンは球)
        private static PmxBody CreateBaseBody(Pmx pmx, int b, PmxBody.ModeType mode, int group)
        {
            PmxBone bone = pmx.BoneList[b];
            Vector3 dir = GetBoneToAxis(pmx.BoneList, b);
            Vector3 end = bone.GetFlag(PmxBone.BoneFlags.ToBone)
                ? (CP.InRange(pmx.BoneList, bone.To_Bone) ? pmx.BoneList[bone.To_Bone].Position : bone.Position)
                : bone.Position + bone.To_Offset;
            float len = Vector3.Distance(bone.Position, end);

            var body = new PmxBody();
            body.Name = bone.Name;
            body.NameE = bone.NameE;
            body.Bone = b;
            body.Mode = mode;
            body.Group = group;
            // Bones shorter than 1e-4 get a fixed sphere of radius 0.5 instead of a capsule.
            if (len > 1e-4f)
            {
                body.BoxType = PmxBody.BoxKind.Capsule;
                // The radius is 20% of the bone length, for example length 5 gives radius 1.
                float r = len * 0.2f;
                body.BoxSize = new Vector3(r, len, 0f);
                body.Position = (bone.Position + end) * 0.5f;
                // カプセルの軸(Y)をボーンの向きに合わせる (回転は X, Y, Z のオイラー角)
                float pitch = (float)Math.Asin(Math.Max(-1f, Math.Min(1f, -dir.Z)));
                // Clamping -dir.Z before Asin keeps a slightly non-unit dir from giving NaN. Roll
                // turns the capsule's Y axis toward dir: dir (0,1,0) gives no rotation, and dir
                // (1,0,0) gives roll -90°.
                float roll = (float)Math.Atan2(-dir.X, dir.Y);
                body.Rotation = new Vector3(pitch, 0f, roll);
            }
            else
            {
                body.BoxType = PmxBody.BoxKind.Sphere;
                body.BoxSize = new Vector3(0.5f, 0f, 0f);
                body.Position = bone.Position;
            }
            return body;
        }

        private static IEnumerable<int> BaseTargets(Pmx pmx, int[] bones, bool notInvisible)
        {
            // Invalid indices are dropped. Distinct gives a repeated bone only one body or joint.
            // With notInvisible, only bones with the Visible flag are kept.
            return bones.Where(b => CP.InRange(pmx.BoneList, b)).Distinct()
                .Where(b => !notInvisible || pmx.BoneList[b].GetFlag(PmxBone.BoneFlags.Visible));
        }

        /// <summary>
        /// 選択ボーンに基本剛体を追加する
        /// </summary>
        /// <param name="notInvisible">非表示ボーンには追加しない</param>
        public static void AddBaseBody(Pmx pmx, int[] bones, PmxBody.ModeType mode, int group, bool notInvisible)
        {
            foreach (int b in BaseTargets(pmx, bones, notInvisible).ToArray())
                pmx.BodyList.Add(CreateBaseBody(pmx, b, mode, group));
        }

        // ボーンの剛体 (最初に見つかったもの)
        private static int BodyOfBone(Pmx pmx, int b)
        {
            // When several bodies share the bone, the lowest body index is used.
            for (int i = 0; i < pmx.BodyList.Count; i++)
                if (pmx.BodyList[i].Bone == b) return i;
            return -1;
        }

        /// <summary>
        /// 選択ボーンの剛体と親ボーンの剛体をつなぐジョイントを追加する
        /// </summary>
        public static void AddBaseJoint(Pmx pmx, int[] bones, bool notInvisible)
        {
            foreach (int b in BaseTargets(pmx, bones, notInvisible).ToArray())
            {
                int bodyB = BodyOfBone(pmx, b);
                // 親をたどって剛体のあるボーンを探す
                int p = pmx.BoneList[b].Parent;
                int bodyA = -1;
                // guard caps the walk at the bone count, so a parent cycle cannot loop forever.
                for (int guard = 0; CP.InRange(pmx.BoneList, p) && guard < pmx.BoneList.Count; guard++)
                {
                    bodyA = BodyOfBone(pmx, p);
                    if (bodyA >= 0) break;
                    p = pmx.BoneList[p].Parent;
                }
                // No joint is made when the bone has no body or no ancestor has one.
                if (bodyA < 0 || bodyB < 0) continue;
                var j = new PmxJoint();
                j.Name = pmx.BoneList[b].Name;
                j.NameE = pmx.BoneList[b].NameE;
                j.BodyA = bodyA;
                j.BodyB = bodyB;
                j.Position = pmx.BoneList[b].Position;
                pmx.JointList.Add(j);
            }
        }

        /// <summary>
        /// 選択ボーンに基本剛体とジョイントを追加する
        /// </summary>
        public static void AddBaseBodyWithJoint(Pmx pmx, int[] bones, PmxBody.ModeType mode, int group, bool notInvisible)
        {
            // Bodies are added first so the joints can find the bodies just created.
            AddBaseBody(pmx, bones, mode, group, notInvisible);
            AddBaseJoint(pmx, bones, notInvisible);
        }

        #endregion

        #region 分割・削除

        /// <summary>
        /// 材質 mi の面のうち3頂点とも選択頂点の面を、mi の直後に挿入した新しい材質に分ける
        /// (材質を参照するモーフ等は呼び出し側で mi+1 への挿入として調整済みであること)
        /// </summary>
        public static bool SplitMaterial(Pmx pmx, int mi, int[] vertices)
        {
            if (!CP.InRange(pmx.MaterialList, mi)) return false;
            var table = new HashSet<int>(vertices);
            int start, count;
            GetFaceRange_Material(pmx.MaterialList, mi, out start, out count);
            var keep = new List<int>();
            var split = new List<int>();
            for (int f = start; f + 2 < start + count && f + 2 < pmx.FaceList.Count; f += 3)
            {
                // A face moves to the new material only when all three of its vertices are
                // selected.
                bool all = table.Contains(pmx.FaceList[f]) && table.Contains(pmx.FaceList[f + 1]) && table.Contains(pmx.FaceList[f + 2]);
                var t = all ? split : keep;
                t.Add(pmx.FaceList[f]);
                t.Add(pmx.FaceList[f + 1]);
                t.Add(pmx.FaceList[f + 2]);
            }
            PmxMaterial mat = pmx.MaterialList[mi].Clone();
            mat.FaceCount = split.Count;
            pmx.MaterialList[mi].FaceCount = keep.Count;
            // Inserting at mi + 1 shifts every later material index by one.
            pmx.MaterialList.Insert(mi + 1, mat);
            pmx.FaceList.RemoveRange(start, keep.Count + split.Count);
            // Kept faces come first, then split faces, matching the order mi then mi + 1. The
            // total count in the range stays the same.
            pmx.FaceList.InsertRange(start, keep.Concat(split));
            ClearMaterialFaces(pmx);
            // Returns false when no face moved, but the material is still inserted, with FaceCount
            // 0.
            return split.Count > 0;
        }

        /// <summary>
        /// 頂点/UVモーフのうち選択頂点のオフセットを新しいモーフ (末尾) に分ける
        /// </summary>
        public static bool SplitMorphFromVertex(Pmx pmx, int morphIndex, int[] vertices)
        {
            PmxMorph m = CP.SafeGet(pmx.MorphList, morphIndex);
            if (m == null || !(m.IsVertex || m.IsUV)) return false;
            var table = new HashSet<int>(vertices);
            // The offsets are moved, not copied: the original morph loses them below.
            var moved = m.OffsetList.Where(o => table.Contains(o.BaseIndex)).ToList();
            if (moved.Count <= 0) return false;
            PmxMorph add = m.Clone();
            add.Name = GetNewMorphName(pmx.MorphList, m.Name);
            add.OffsetList.Clear();
            add.OffsetList.AddRange(moved);
            m.OffsetList.RemoveAll(o => table.Contains(o.BaseIndex));
            // The new morph is appended, so existing morph indices do not shift.
            pmx.MorphList.Add(add);
            return true;
        }

        /// <summary>
        /// 材質とその頂点(他の材質で使われないもの)を削除する
        /// </summary>
        /// <param name="removedVertexMorphCount">空になって削除した頂点モーフ数</param>
        public static void RemoveParts(PmxS pmx, int[] materials, out int removedVertexMorphCount)
        {
            removedVertexMorphCount = 0;
            // Indices are removed in descending order, so each RemoveAt leaves the pending lower
            // indices valid.
            int[] rix = materials.Where(i => CP.InRange(pmx.MaterialList, i)).Distinct().OrderByDescending(i => i).ToArray();
            if (rix.Length <= 0) return;
            int before = pmx.MorphList.Count(m => m.IsVertex || m.IsUV);

            // Each material's face list is read below as vertex objects (V0..V2), so it must be
            // built before any material is removed.
            pmx.UpdateRef(PmxObjectIndexManager.ObjectType.All);
            pmx.CreateMaterialFace();
            foreach (int i in rix) pmx.MaterialList.RemoveAt(i);
            var used = new HashSet<PmxVertex>();
            foreach (var mat in pmx.MaterialList)
                foreach (var f in mat.FaceList) { used.Add(f.V0); used.Add(f.V1); used.Add(f.V2); }
            // A vertex survives if any remaining material's face uses it, so shared vertices are
            // kept.
            pmx.VertexList.RemoveAll(v => !used.Contains(v));
            // 参照の無くなった頂点モーフは削除
            var vmorph = pmx.MorphList.Where(m => m.IsVertex || m.IsUV).ToList();
            // Emptiness of the captured morphs is checked only after this call.
            pmx.NormalizeFromRef();
            foreach (var m in vmorph)
            {
                if (m.OffsetList.Count <= 0) pmx.MorphList.Remove(m);
            }
            pmx.UpdateRef(PmxObjectIndexManager.ObjectType.All);
            pmx.CreateMaterialFace();
            pmx.NormalizeFromRef();
            // Vertex and UV morphs are counted together.
            removedVertexMorphCount = before - pmx.MorphList.Count(m => m.IsVertex || m.IsUV);
        }

        #endregion

        #region UV・画像・外部プロセス

        /// <summary>
        /// 頂点を画面に投影した位置を UV にする (ビューポート全体が st～ed に対応)
        /// </summary>
        public static void DecalUVMapping(Pmx pmx, int[] vertices, Matrix wvp, Viewport vp, Vector2 st, Vector2 ed)
        {
            if (vp.Width <= 0 || vp.Height <= 0) return;
            foreach (int i in vertices.Distinct())
            {
                PmxVertex v = CP.SafeGet(pmx.VertexList, i);
                if (v == null) continue;
                Vector3 sp = Vector3.Project(v.Position, vp.X, vp.Y, vp.Width, vp.Height, vp.MinZ, vp.MaxZ, wvp);
                // On-screen vertices give fractions 0..1, and off-screen ones map outside st..ed.
                // Y is not flipped, so the viewport top maps to st.Y. Example: st (0,0), ed (1,1),
                // a vertex at the centre gets UV (0.5,0.5).
                float x = (sp.X - vp.X) / vp.Width;
                float y = (sp.Y - vp.Y) / vp.Height;
                v.UV = new Vector2(st.X + (ed.X - st.X) * x, st.Y + (ed.Y - st.Y) * y);
            }
        }

        /// <summary>
        /// 画像ファイルを Bitmap として読み込む (読めない時は null)
        /// </summary>
        public static Bitmap LoadBitmapFromDX(Device dev, string path)
        {
            try
            {
                if (!System.IO.File.Exists(path)) return null;
                // ファイルを掴んだままにしないよう複製を返す
                using (var img = Image.FromFile(path))
                {
                    // Any failure while reading the file, such as an unsupported format, yields
                    // null below.
                    return new Bitmap(img);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 名前で実行中のプロセスを探す (無い時は null)
        /// </summary>
        public static System.Diagnostics.Process FindProcess(string name)
        {
            try
            {
                // Only processes with a main window qualify, since the drop is posted to that
                // window. The first such process is returned.
                return System.Diagnostics.Process.GetProcessesByName(name).FirstOrDefault(p => p.MainWindowHandle != IntPtr.Zero);
            }
            catch (Exception)
            {
                return null;
            }
        }

        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        static extern IntPtr GlobalAlloc(uint uFlags, UIntPtr dwBytes);

        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        static extern IntPtr GlobalLock(IntPtr hMem);

        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        static extern bool GlobalUnlock(IntPtr hMem);

        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        static extern IntPtr GlobalFree(IntPtr hMem);

        const uint GMEM_MOVEABLE = 0x0002;
        const uint GMEM_ZEROINIT = 0x0040;
        const int WM_DROPFILES = 0x0233;

        /// <summary>
        /// プロセスのメインウィンドウにファイルをドロップする (WM_DROPFILES)
        /// </summary>
        public static bool DropFileToProcess(System.Diagnostics.Process p, string path)
        {
            if (p == null || p.MainWindowHandle == IntPtr.Zero) return false;
            // DROPFILES (20バイト) の後に UTF-16 のパス、終端は 0 が2つ
            byte[] name = System.Text.Encoding.Unicode.GetBytes(path + "\0\0");
            const int headerSize = 20;
            // GMEM_ZEROINIT leaves the DROPFILES pt and fNC fields zero. The allocation is exactly
            // the header plus the path bytes.
            IntPtr h = GlobalAlloc(GMEM_MOVEABLE | GMEM_ZEROINIT, (UIntPtr)(uint)(headerSize + name.Length));
            if (h == IntPtr.Zero) return false;
            IntPtr ptr = GlobalLock(h);
            System.Runtime.InteropServices.Marshal.WriteInt32(ptr, 0, headerSize);  // pFiles
            System.Runtime.InteropServices.Marshal.WriteInt32(ptr, 16, 1);          // fWide
            System.Runtime.InteropServices.Marshal.Copy(name, 0, IntPtr.Add(ptr, headerSize), name.Length);
            GlobalUnlock(h);
            // 受け取った側が解放する
            if (CommonLib.Common.Win32.PostMessage(p.MainWindowHandle, WM_DROPFILES, h, IntPtr.Zero) == 0)
            {
                // The handle is freed only when posting failed. After a successful post the memory
                // belongs to the receiver.
                GlobalFree(h);
                return false;
            }
            return true;
        }

        #endregion

        #region 左右反転モデル

        /// <summary>
        /// モデル全体を左右反転した複製を作る (名前の左右も入れ替える)
        /// </summary>
        public static PmxS CreateMirrorModel(PmxS pmx)
        {
            PmxS ret = new PmxS(pmx);
            // Names without a mirrored counterpart are kept unchanged.
            Func<string, string> mn = s => GetMirrorName(s) ?? s;
            foreach (var v in ret.VertexList)
            {
                // Every vector is mirrored by X, including C0, R0 and R1.
                v.Position = MirrorX(v.Position);
                v.Normal = MirrorX(v.Normal);
                v.C0 = MirrorX(v.C0);
                v.R0 = MirrorX(v.R0);
                v.R1 = MirrorX(v.R1);
            }
            // 反転で表裏が逆になるので面の頂点順も逆にする
            for (int f = 0; f + 2 < ret.FaceList.Count; f += 3)
            {
                // The second and third indices are swapped, so the first vertex of each face stays
                // put.
                int t = ret.FaceList[f + 1];
                ret.FaceList[f + 1] = ret.FaceList[f + 2];
                ret.FaceList[f + 2] = t;
            }
            ClearMaterialFaces(ret);
            foreach (var m in ret.MaterialList) m.Name = mn(m.Name);
            foreach (var b in ret.BoneList)
            {
                b.Name = mn(b.Name);
                b.Position = MirrorX(b.Position);
                b.To_Offset = MirrorX(b.To_Offset);
                b.Axis = MirrorX(b.Axis);
                b.LocalX = MirrorX(b.LocalX);
                b.LocalZ = MirrorX(b.LocalZ);
                foreach (var link in b.IK.LinkList)
                {
                    // Y/Z 回転の制限は符号が反転する
                    Vector3 lo = link.Low, hi = link.High;
                    // Mirroring across X negates Y and Z rotation, so low and high swap. Example:
                    // a Y limit of [-10°, 30°] becomes [-30°, 10°]. X limits are unchanged.
                    link.Low = new Vector3(lo.X, -hi.Y, -hi.Z);
                    link.High = new Vector3(hi.X, -lo.Y, -lo.Z);
                }
            }
            foreach (var m in ret.MorphList)
            {
                m.Name = mn(m.Name);
                foreach (var of in m.OffsetList)
                {
                    var vm = of as PmxVertexMorph;
                    if (vm != null) vm.Offset = MirrorX(vm.Offset);
                    var bm = of as PmxBoneMorph;
                    if (bm != null)
                    {
                        bm.Translation = MirrorX(bm.Translation);
                        // Negating the quaternion's Y and Z mirrors the rotation across the YZ
                        // plane.
                        bm.Rotaion = new Quaternion(bm.Rotaion.X, -bm.Rotaion.Y, -bm.Rotaion.Z, bm.Rotaion.W);
                    }
                }
            }
            foreach (var n in ret.NodeList) n.Name = mn(n.Name);
            foreach (var b in ret.BodyList)
            {
                b.Name = mn(b.Name);
                b.Position = MirrorX(b.Position);
                b.Rotation = MirrorRotation(b.Rotation);
            }
            foreach (var j in ret.JointList)
            {
                j.Name = mn(j.Name);
                j.Position = MirrorX(j.Position);
                j.Rotation = MirrorRotation(j.Rotation);
                Vector3 ml = j.Limit_MoveLow, mh = j.Limit_MoveHigh, al = j.Limit_AngleLow, ah = j.Limit_AngleHigh;
                // The X move range is negated and swapped: [-1, 2] becomes [-2, 1]. The angle
                // limits below follow the IK rule, with Y and Z swapped and negated.
                j.Limit_MoveLow = new Vector3(-mh.X, ml.Y, ml.Z);
                j.Limit_MoveHigh = new Vector3(-ml.X, mh.Y, mh.Z);
                j.Limit_AngleLow = new Vector3(al.X, -ah.Y, -ah.Z);
                j.Limit_AngleHigh = new Vector3(ah.X, -al.Y, -al.Z);
            }
            // Soft bodies are only renamed; no geometry is changed here.
            foreach (var s in ret.SoftBodyList) s.Name = mn(s.Name);
            return ret;
        }

        #endregion
    }
}
