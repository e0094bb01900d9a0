/*
 * Checks a loaded PMX model for structural problems and exposes the findings as flags, counts and
 * arrays of element indices. The constructor and Update run the same single pass. It walks header
 * data, vertices, faces, materials, bones, morphs, display nodes, rigid bodies, joints and soft
 * bodies in that order. Each section fills local lists and copies them to its properties at the
 * end of that section. Results describe the model as it was at the last Update, so edits made to
 * the model afterwards are not reflected until Update runs again. Duplicate names are found by
 * comparing each element's index with the index held for its name in a table built from its list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

using PEPlugin.Pmx;
using PmxLib;

namespace PmxEditor
{
    #region PMXチェック用
    /// <summary>
    /// Every result property has a private setter and is written only by Update, so callers read a
    /// snapshot of the last analysis; each run assigns new arrays rather than changing the old
    /// ones.
    /// </summary>
    class PmxAnalyzeData
    {
        #region プロパティ
        /// <summary>
        /// 解析対象
        /// </summary>
        public PmxS AnalyzePmx { get; private set; }



        /// <summary>
        /// UV拡張数が範囲外
        /// </summary>
        public bool BadUVACount { get; private set; }

        /// <summary>
        /// モデル名が空
        /// </summary>
        public bool ModelNameEmpty { get; private set; }

        /// <summary>
        /// コメントが空
        /// </summary>
        public bool CommentEmpty { get; private set; }

        /// <summary>
        /// 法線がベクトルとして不正な頂点の数
        /// </summary>
        public int InvalidNormalCount { get; private set; }

        /// <summary>
        /// ウェイト参照ボーンが不正な頂点の数
        /// </summary>
        public int InvalidWeightCount { get; private set; }

        /// <summary>
        /// SDEF頂点でSDEFパラメータが空のものの数
        /// </summary>
        public int SDEFEmptyCount { get; private set; }

        /// <summary>
        /// SDEF頂点で未使用のボーンがウェイト値参照されているものの頂点数
        /// </summary>
        public int SDEFBadBoneRefferCount { get; private set; }

        /// <summary>
        /// 未参照の表面頂点が存在する頂点の数
        /// </summary>
        public int NonRefFaceVertexCount { get; private set; }

        /// <summary>
        /// 三角面が範囲外の頂点を参照している数
        /// </summary>
        public int BadRefFaceCount { get; private set; }

        /// <summary>
        /// 不正な三角面の数
        /// </summary>
        public int BadFaceCount { get; private set; }
        /// <summary>
        /// 重複している三角面の数
        /// </summary>
        public int DupliFaceCount { get; private set; }
        #endregion



        #region プロパティ: 材質
        /// <summary>
        /// 名前が空のマテリアルのIndex
        /// </summary>
        public int[] NameEmptyMaterials { get; private set; }

        /// <summary>
        /// 名前が重複しているマテリアルのIndex
        /// </summary>
        public int[] NameDupliMaterials { get; private set; }

        /// <summary>
        /// 三角面が不足しているマテリアルのIndex
        /// </summary>
        public int[] NonFaceMaterials { get; private set; }

        /// <summary>
        /// テクスチャが存在しないマテリアルのIndex
        /// </summary>
        public int[] NonExistTexMaterials { get; private set; }

        /// <summary>
        /// スフィアが存在しないマテリアルのIndex
        /// </summary>
        public int[] NonExistSphereTexMaterials { get; private set; }

        /// <summary>
        /// トゥーンが存在しないマテリアルのIndex
        /// </summary>
        public int[] NonExistToonTexMaterials { get; private set; }

        /// <summary>
        /// スフィアモードが未使用なのにスフィアが存在するマテリアルのIndex
        /// </summary>
        public int[] NoneSphereModeMaterials { get; private set; }
        #endregion



        #region プロパティ: 材質面数
        /// <summary>
        /// 材質の三角面数の総和
        /// </summary>
        public int MaterialSumFaceCount { get; private set; }

        /// <summary>
        /// 材質の三角面数の総和が三角面の総数と不一致
        /// </summary>
        public bool InvalidMaterialSumFace { get; private set; }
        #endregion



        #region プロパティ: ボーン
        /// <summary>
        /// ボーンの数が0
        /// </summary>
        public bool ZeroBone { get; private set; }

        /// <summary>
        /// 名前が空のボーンのIndex
        /// </summary>
        public int[] NameEmptyBones { get; private set; }

        /// <summary>
        /// 名前が重複しているボーンのIndex
        /// </summary>
        public int[] NameDupliBones { get; private set; }

        /// <summary>
        /// 参照順序が不正なローカル付与親
        /// </summary>
        public int[] IllegalRefferBones { get; private set; }

        /// <summary>
        /// 親の参照順序が不正なボーンのIndex
        /// </summary>
        public int[] IllegalOrderBones { get; private set; }

        /// <summary>
        /// 親参照が不正なボーンのIndex
        /// </summary>
        public int[] NullParentBones { get; private set; }

        /// <summary>
        /// 付与親の参照順序が不正なボーンのIndex
        /// </summary>
        public int[] IllegalOrderAppendBones { get; private set; }

        /// <summary>
        /// 付与親参照が不正なボーンのIndex
        /// </summary>
        public int[] NullParentAppendBones { get; private set; }

        /// <summary>
        /// 表示先参照が不正なボーンのIndex
        /// </summary>
        public int[] NullToBones { get; private set; }

        /// <summary>
        /// 付与親参照が不正なボーンのIndex
        /// </summary>
        public int[] NullAppendParentBones { get; private set; }

        /// <summary>
        /// IKターゲットが不正なボーンのIndex
        /// </summary>
        public int[] NullIKTargetBones { get; private set; }

        /// <summary>
        /// IKリンクが不正なボーンのIndex
        /// </summary>
        public int[] NullIKLinkBones { get; private set; }
        #endregion



        #region プロパティ: モーフ
        /// <summary>
        /// 名前が空のモーフのIndex
        /// </summary>
        public int[] NameEmptyMorphs { get; private set; }

        /// <summary>
        /// 名前が重複しているモーフのIndex
        /// </summary>
        public int[] NameDupliMorphs { get; private set; }

        /// <summary>
        /// 参照が不正なモーフのIndex
        /// </summary>
        public int[] IllegalRefferMorphs { get; private set; }
        #endregion



        #region プロパティ: 表示枠
        /// <summary>
        /// 名前が空の表示枠のIndex
        /// </summary>
        public int[] NameEmptyNodes { get; private set; }

        /// <summary>
        /// 名前が重複している表示枠のIndex
        /// </summary>
        public int[] NameDupliNodes { get; private set; }

        /// <summary>
        /// 表示枠に登録されていないボーンのIndex
        /// </summary>
        public int[] UnregisterNodeBones { get; private set; }

        /// <summary>
        /// 表示枠に登録されていないモーフのIndex
        /// </summary>
        public int[] UnregisterNodeMorphs { get; private set; }

        /// <summary>
        /// 表示枠に重複登録されているボーンのIndex
        /// </summary>
        public int[] DupliRegisterNodeBones { get; private set; }

        /// <summary>
        /// 表示枠に重複登録されているモーフのIndex
        /// </summary>
        public int[] DupliRegisterNodeMorphs { get; private set; }

        /// <summary>
        /// ボーンの参照が不正な表示枠のIndex
        /// </summary>
        public int[] NullRefferNodeBones { get; private set; }

        /// <summary>
        /// モーフの参照が不正な表示枠のIndex
        /// </summary>
        public int[] NullRefferNodeMorphs { get; private set; }

        /// <summary>
        /// 表示枠の表情枠にボーンが含まれている
        /// </summary>
        public bool ContainBoneExpNode { get; private set; }

        /// <summary>
        /// 表示枠のroot枠、または表情枠が存在しない
        /// </summary>
        public bool IllegalSystemNode { get; private set; }
        #endregion



        #region プロパティ: 剛体
        /// <summary>
        /// 名前が空の剛体のIndex
        /// </summary>
        public int[] NameEmptyBodys { get; private set; }

        /// <summary>
        /// 名前が重複している剛体のIndex
        /// </summary>
        public int[] NameDupliBodys { get; private set; }

        /// <summary>
        /// 関連ボーンの参照が不正な剛体のIndex
        /// </summary>
        public int[] NullRefferBoneBodys { get; private set; }
        #endregion



        #region プロパティ: ジョイント
        /// <summary>
        /// 名前が空のジョイントのIndex
        /// </summary>
        public int[] NameEmptyJoints { get; private set; }

        /// <summary>
        /// 名前が重複しているジョイントのIndex
        /// </summary>
        public int[] NameDupliJoints { get; private set; }

        /// <summary>
        /// 剛体Aの参照が不正なジョイントのIndex
        /// </summary>
        public int[] NullRefferBodyAJoints { get; private set; }

        /// <summary>
        /// 剛体Bの参照が不正なジョイントのIndex
        /// </summary>
        public int[] NullRefferBodyBJoints { get; private set; }
        #endregion



        #region プロパティ: ソフトボディ
        /// <summary>
        /// 名前が空のソフトボディのIndex
        /// </summary>
        public int[] NameEmptySoftBodys { get; private set; }

        /// <summary>
        /// 名前が重複しているソフトボディのIndex
        /// </summary>
        public int[] NameDupliSoftBodys { get; private set; }

        /// <summary>
        /// 関連材質の不正なソフトボディのIndex
        /// </summary>
        public int[] NullRefferMaterialSoftBodys { get; private set; }

        /// <summary>
        /// 関連剛体の不正なソフトボディのIndex
        /// </summary>
        public int[] NullRefferBodySoftBodys { get; private set; }

        /// <summary>
        /// 関連頂点の不正なソフトボディのIndex
        /// </summary>
        public int[] NullRefferVertexSoftBodys { get; private set; }

        /// <summary>
        /// 関連頂点が重複しているソフトボディのIndex
        /// </summary>
        public int[] DupliRefferVertexSoftBodys { get; private set; }

        /// <summary>
        /// 面が不正なソフトボディのIndex
        /// </summary>
        public int[] BadFaceMaterialRefferSoftBodys { get; private set; }
        #endregion


        #region メソッド
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="pmx"></param>
        public PmxAnalyzeData(PmxS pmx)
        {
            // Runs the full analysis immediately; a null model leaves every property at its
            // default, with all index arrays null, until Update receives a model.
            Update(pmx);
        }



        /// <summary>
        /// Pmxファイルの解析を行う
        /// </summary>
        public void Update(PmxS pmx = null)
        {
            // A non-null argument replaces the stored model; calling Update with no argument
            // analyzes the stored model again, picking up any edits made to it since.
            if (pmx != null)
                AnalyzePmx = pmx;
            // With no model stored, the method returns before touching any property, so earlier
            // results or defaults remain.
            if (AnalyzePmx == null) return;
            // Local alias used by every section below and captured by the name lambdas passed to
            // the table builders.
            PmxS pmxref = AnalyzePmx;


            // 基本情報
            BadUVACount = pmxref.Header.ElementFormat.UVACount < 0 || PmxVertex.MaxUVACount < pmxref.Header.ElementFormat.UVACount;
            // IsNullOrEmpty treats both null and "" as missing, so a name or comment made only of
            // spaces is not reported.
            ModelNameEmpty = string.IsNullOrEmpty(pmxref.ModelInfo.ModelName);
            CommentEmpty = string.IsNullOrEmpty(pmxref.ModelInfo.Comment);
            // Only the size of the returned collection is kept, not which vertices it holds.
            InvalidNormalCount = CE.CheckInvalidVertexNormal(pmxref.VertexList).Count;



            // 頂点
            InvalidWeightCount = 0;
            // Both vertex counters are reset because the loop below only increments them; without
            // the reset a second Update call would add to the previous totals.
            SDEFEmptyCount = 0;
            for (int i = 0; i < pmxref.VertexList.Count; i++)
            {
                PmxVertex v = pmxref.VertexList[i];
                // Each vertex adds at most 1 to InvalidWeightCount whatever its deform type: the
                // else-if chains and the break stop at the first bad bone reference. Deform types
                // not listed in the switch get no weight check.
                switch (v.Deform)
                {
                    case PmxVertex.DeformType.BDEF1:
                        // BDEF1 checks only the first weight slot; any other slots are ignored.
                        if (!pmxref.BoneList.InRange(v.Weight[0].Bone)) InvalidWeightCount++;
                        break;
                    case PmxVertex.DeformType.BDEF2:
                        // BDEF2 checks slots 0 and 1 only; a vertex with both slots bad still
                        // counts once.
                        if (!pmxref.BoneList.InRange(v.Weight[0].Bone)) InvalidWeightCount++;
                        else if (!pmxref.BoneList.InRange(v.Weight[1].Bone)) InvalidWeightCount++;
                        break;
                    case PmxVertex.DeformType.BDEF4:
                        // BDEF4 walks the whole Weight array, so the number of slots checked
                        // follows its Length.
                        for (int j = 0; j < v.Weight.Length; j++)
                        {
                            if (!pmxref.BoneList.InRange(v.Weight[j].Bone))
                            {
                                InvalidWeightCount++;
                                break;
                            }
                        }
                        break;
                    case PmxVertex.DeformType.SDEF:
                        if (!pmxref.BoneList.InRange(v.Weight[0].Bone)) InvalidWeightCount++;
                        else if (!pmxref.BoneList.InRange(v.Weight[1].Bone)) InvalidWeightCount++;
                        // A vertex counts as SDEF-empty only when C0, R0 and R1 all equal
                        // Vector3.Zero. This test runs even when the weight check above already
                        // counted the vertex, so one SDEF vertex can add to both counters.
                        if (v.C0 == Vector3.Zero && v.R0 == Vector3.Zero && v.R1 == Vector3.Zero) SDEFEmptyCount++;
                        break;
                }
            }
            // Only the sizes of the returned collections are stored; the element indices they hold
            // are discarded.
            NonRefFaceVertexCount = CE.GetNonRefferFaceVertex(pmxref).Length;
            SDEFBadBoneRefferCount = CE.GetSDEFVertex_BadBoneReffer(pmxref).Count;
            BadFaceCount = CE.GetBadFaceIndices(pmxref, null).Length;
            DupliFaceCount = CE.GetDuplicateFaceIndices(pmxref, null).Length;
            // Reset before counting for the same reason as the vertex counters above.
            BadRefFaceCount = 0;
            // Each FaceList entry is tested on its own as a vertex index, so this counts bad
            // entries rather than bad triangles: one triangle with two out-of-range corners adds
            // 2.
            for (int i = 0; i < pmxref.FaceList.Count; i++)
            {
                if (!pmxref.VertexList.InRange(pmxref.FaceList[i]))
                    BadRefFaceCount++;
            }



            // 材質
            List<int> AnalyzeNameEmptyMaterials = new List<int>();
            List<int> AnalyzeNonFaceMaterials = new List<int>();
            List<int> AnalyzeNonExistTexMaterials = new List<int>();
            List<int> AnalyzeNonExistSphereTexMaterials = new List<int>();
            List<int> AnalyzeNonExistToonTexMaterials = new List<int>();
            List<int> AnalyzeNoneSphereModeMaterials = new List<int>();
            // Reset because the material loop accumulates into it.
            MaterialSumFaceCount = 0;
            List<int> AnalyzeNameDupliMaterials = new List<int>();

            // The table maps each material name to one index. A material is reported as a
            // duplicate when its own name maps to a different index, so the index the table keeps
            // is never flagged and every other material with that name is. Example: names A, B, A;
            // if the table keeps 0 for A, only index 2 is reported.
            Dictionary<string, int> matComparer = PmxLib.CP.ListToTable(pmxref.MaterialList, (ix) => { return pmxref.MaterialList[ix].Name; });
            // File names are resolved against the model file's folder, e.g. a model at dir\a.pmx
            // with Tex t.png is looked up as dir\t.png. With FilePath null or empty the prefix is
            // "", and File.Exists resolves the name against the process's current directory.
            string DirPath = (string.IsNullOrEmpty(pmxref.FilePath)) ? "" : Path.GetDirectoryName(pmxref.FilePath) + "\\";
            for (int i = 0; i < pmxref.MaterialList.Count; i++)
            {
                PmxMaterial m = pmxref.MaterialList[i];
                // The sum is compared with the face list length after the loop.
                MaterialSumFaceCount += m.FaceCount;

                if (string.IsNullOrEmpty(m.Name))
                    AnalyzeNameEmptyMaterials.Add(i);
                if (matComparer.ContainsKey(m.Name) && matComparer[m.Name] != i)
                    AnalyzeNameDupliMaterials.Add(i);
                // A FaceCount of zero or below counts as having no faces.
                if (m.FaceCount <= 0)
                    AnalyzeNonFaceMaterials.Add(i);
                // Empty texture names are skipped, so only materials that name a file which is not
                // found are reported.
                if (!string.IsNullOrEmpty(m.Tex) && !File.Exists(DirPath + m.Tex))
                    AnalyzeNonExistTexMaterials.Add(i);
                // Both sphere checks run only when a sphere name is set. A missing file and a set
                // name with SphereMode NoUsed are reported independently, so one material can
                // appear in both arrays.
                if (!string.IsNullOrEmpty(m.Sphere))
                {
                    if (!File.Exists(DirPath + m.Sphere))
                        AnalyzeNonExistSphereTexMaterials.Add(i);
                    if (m.SphereMode == PmxMaterial.SphereModeType.NoUsed)
                        AnalyzeNoneSphereModeMaterials.Add(i);
                }
                // Names accepted by SystemToon.IsSystemToon skip the file check, so only other
                // toon names are looked up beside the model.
                if (!string.IsNullOrEmpty(m.Toon) && !SystemToon.IsSystemToon(m.Toon) && !File.Exists(DirPath + m.Toon))
                    AnalyzeNonExistToonTexMaterials.Add(i);
            }

            // FaceCount is compared in the same units as FaceList entries. Example: two materials
            // with FaceCount 300 and 600 sum to 900, which passes only when FaceList has exactly
            // 900 entries.
            InvalidMaterialSumFace = MaterialSumFaceCount != pmxref.FaceList.Count;
            NameEmptyMaterials = AnalyzeNameEmptyMaterials.ToArray();
            NameDupliMaterials = AnalyzeNameDupliMaterials.ToArray();
            NonFaceMaterials = AnalyzeNonFaceMaterials.ToArray();
            NonExistTexMaterials = AnalyzeNonExistTexMaterials.ToArray();
            NonExistSphereTexMaterials = AnalyzeNonExistSphereTexMaterials.ToArray();
            NonExistToonTexMaterials = AnalyzeNonExistToonTexMaterials.ToArray();
            NoneSphereModeMaterials = AnalyzeNoneSphereModeMaterials.ToArray();


            // ボーン
            List<int> AnalyzeNameEmptyBones = new List<int>();
            List<int> AnalyzeIllegalOrderBones = new List<int>();
            List<int> AnalyzeNullParentBones = new List<int>();
            List<int> AnalyzeIllegalOrderAppendBones = new List<int>();
            List<int> AnalyzeNullParentAppendBones = new List<int>();
            List<int> AnalyzeNullToBones = new List<int>();
            List<int> AnalyzeNullAppendParentBones = new List<int>();
            List<int> AnalyzeNullIKTargetBones = new List<int>();
            List<int> AnalyzeNullIKLinkBones = new List<int>();
            List<int> AnalyzeNameDupliBones = new List<int>();

            // Same duplicate-name rule as for materials, applied to bone names.
            Dictionary<string, int> boneComparer = PmxLib.CP.ListToTable(pmxref.BoneList, (ix) => { return pmxref.BoneList[ix].Name; });
            // Each bone is checked independently, so one bone can appear in several of the arrays
            // below.
            for (int i = 0; i < pmxref.BoneList.Count; i++)
            {
                PmxBone b = pmxref.BoneList[i];

                if (string.IsNullOrEmpty(b.Name))
                    AnalyzeNameEmptyBones.Add(i);
                if (boneComparer.ContainsKey(b.Name) && boneComparer[b.Name] != i)
                    AnalyzeNameDupliBones.Add(i);

                // Parent -1 means no parent and skips both the reference check and the order
                // checks.
                if (b.Parent != -1)
                {
                    // A parent that is out of range or points at the bone itself is reported as a
                    // bad reference, and the order checks are skipped for that bone.
                    if (!pmxref.BoneList.InRange(b.Parent) || b.Parent == i)
                        AnalyzeNullParentBones.Add(i);
                    else
                    {
                        PmxBone par = pmxref.BoneList[b.Parent];
                        // pl and cl are the AfterPhysics flags of parent and child. A parent with
                        // the flag set over a child without it is reported; the reverse pair
                        // passes with no further checks.
                        bool pl = par.GetFlag(PmxBone.BoneFlags.AfterPhysics);
                        bool cl = b.GetFlag(PmxBone.BoneFlags.AfterPhysics);
                        if (pl && !cl)
                            AnalyzeIllegalOrderBones.Add(i);
                        else if (pl == cl)
                        {
                            // With equal flags, a parent on a higher Level than its child is
                            // reported, e.g. parent Level 2 over child Level 1.
                            if (par.Level > b.Level)
                                AnalyzeIllegalOrderBones.Add(i);
                            else if (par.Level == b.Level)
                            {
                                // With equal flags and Level, list index decides: bone 3 with
                                // parent 5 is reported, bone 5 with parent 3 is not.
                                if (b.Parent > i)
                                    AnalyzeIllegalOrderBones.Add(i);
                            }
                        }
                    }
                }

                if (b.AppendParent != -1)
                {
                    // Append-parent checks follow the same rules as the parent checks above but
                    // report into their own arrays; AppendParent -1 skips them.
                    if (!pmxref.BoneList.InRange(b.AppendParent) || b.AppendParent == i)
                        AnalyzeNullParentAppendBones.Add(i);
                    else
                    {
                        PmxBone par = pmxref.BoneList[b.AppendParent];
                        bool pl = par.GetFlag(PmxBone.BoneFlags.AfterPhysics);
                        bool cl = b.GetFlag(PmxBone.BoneFlags.AfterPhysics);
                        if (pl && !cl)
                            AnalyzeIllegalOrderAppendBones.Add(i);
                        else if (pl == cl)
                        {
                            if (par.Level > b.Level)
                                AnalyzeIllegalOrderAppendBones.Add(i);
                            else if (par.Level == b.Level)
                            {
                                // Same index tie-break as for parents, using AppendParent instead
                                // of Parent.
                                if (b.AppendParent > i)
                                    AnalyzeIllegalOrderAppendBones.Add(i);
                            }
                        }
                    }
                }

                // The display-target bone is checked only when UseToBoneIndex is set, and To_Bone
                // -1 is accepted.
                if (b.GetFlag(PmxBone.BoneFlags.UseToBoneIndex) && b.To_Bone != -1 && !pmxref.BoneList.InRange(b.To_Bone))
                    AnalyzeNullToBones.Add(i);

                // Runs whenever either append flag is set and has no -1 exemption, unlike the
                // append-parent block above, which never reaches its range test for -1.
                if (b.GetFlag(PmxBone.BoneFlags.HasAppendMove) || b.GetFlag(PmxBone.BoneFlags.HasAppendRotate))
                {
                    if (!pmxref.BoneList.InRange(b.AppendParent))
                        AnalyzeNullAppendParentBones.Add(i);
                }

                // IK data is checked only when HasIK is set and IK is not null. A bad target and
                // bad links are reported separately, and a bone enters the link array once, at its
                // first bad link.
                if (b.GetFlag(PmxBone.BoneFlags.HasIK) && b.IK != null)
                {
                    if (!pmxref.BoneList.InRange(b.IK.Target))
                        AnalyzeNullIKTargetBones.Add(i);
                    for (int j = 0; j < b.IK.LinkList.Count; j++)
                    {
                        if (!pmxref.BoneList.InRange(b.IK.LinkList[j].Bone))
                        {
                            AnalyzeNullIKLinkBones.Add(i);
                            break;
                        }
                    }
                }
            }


            // Depends only on the list size; an empty bone list also leaves every bone array above
            // empty.
            ZeroBone = pmxref.BoneList.Count == 0;

            // Only this bone array comes from a separate call; the rest are copied from the lists
            // built in the loop.
            IllegalRefferBones = CE.GetIllegalBoneReffer(pmxref.BoneList).ToArray();
            NameEmptyBones = AnalyzeNameEmptyBones.ToArray();
            NameDupliBones = AnalyzeNameDupliBones.ToArray();
            IllegalOrderBones = AnalyzeIllegalOrderBones.ToArray();
            NullParentBones = AnalyzeNullParentBones.ToArray();
            IllegalOrderAppendBones = AnalyzeIllegalOrderAppendBones.ToArray();
            NullParentAppendBones = AnalyzeNullParentAppendBones.ToArray();
            NullToBones = AnalyzeNullToBones.ToArray();
            NullAppendParentBones = AnalyzeNullAppendParentBones.ToArray();
            NullIKTargetBones = AnalyzeNullIKTargetBones.ToArray();
            NullIKLinkBones = AnalyzeNullIKLinkBones.ToArray();



            // モーフ
            List<int> AnalyzeNameEmptyMorphs = new List<int>();
            List<int> AnalyzeIllegalRefferMorphs = new List<int>();
            List<int> AnalyzeNameDupliMorphs = new List<int>();

            // Same duplicate-name rule, applied to morph names.
            Dictionary<string, int> mrphComparer = PmxLib.CP.ListToTable(pmxref.MorphList, (ix) => { return pmxref.MorphList[ix].Name; });
            for (int mi = 0; mi < pmxref.MorphList.Count; mi++)
            {
                PmxMorph m = pmxref.MorphList[mi];

                if (string.IsNullOrEmpty(m.Name))
                    AnalyzeNameEmptyMorphs.Add(mi);
                if (mrphComparer.ContainsKey(m.Name) && mrphComparer[m.Name] != mi)
                    AnalyzeNameDupliMorphs.Add(mi);

                // A morph is reported at most once, at the first offset whose BaseIndex fails the
                // check for its kind. The kind tests run in this order and the first true one
                // decides which list the index is checked against; a morph matching none of them
                // gets no reference check.
                for (int li = 0; li < m.OffsetList.Count; li++)
                {
                    int ix = m.OffsetList[li].BaseIndex;
                    // Vertex and UV morph offsets index vertices.
                    if (m.IsVertex || m.IsUV)
                    {
                        if (!pmxref.VertexList.InRange(ix))
                        {
                            AnalyzeIllegalRefferMorphs.Add(mi);
                            break;
                        }
                    }
                    else if (m.IsBone)
                    {
                        if (!pmxref.BoneList.InRange(ix))
                        {
                            AnalyzeIllegalRefferMorphs.Add(mi);
                            break;
                        }
                    }
                    else if (m.IsImpulse)
                    {
                        // Impulse morph offsets are checked against rigid bodies.
                        if (!pmxref.BodyList.InRange(ix))
                        {
                            AnalyzeIllegalRefferMorphs.Add(mi);
                            break;
                        }
                    }
                    else if (m.IsMaterial)
                    {
                        // Material morph offsets accept -1, which skips the range check.
                        if (ix != -1 && !pmxref.MaterialList.InRange(ix))
                        {
                            AnalyzeIllegalRefferMorphs.Add(mi);
                            break;
                        }
                    }
                    else if (m.IsGroup || m.IsFlip)
                    {
                        // Group and flip morph offsets index other morphs in the same list.
                        if (!pmxref.MorphList.InRange(ix))
                        {
                            AnalyzeIllegalRefferMorphs.Add(mi);
                            break;
                        }
                    }
                }
            }
            NameEmptyMorphs = AnalyzeNameEmptyMorphs.ToArray();
            NameDupliMorphs = AnalyzeNameDupliMorphs.ToArray();
            IllegalRefferMorphs = AnalyzeIllegalRefferMorphs.ToArray();



            // 表示枠
            List<int> AnalyzeNameEmptyNodes = new List<int>();
            List<int> AnalyzeUnregisterNodeBones = new List<int>();
            List<int> AnalyzeUnregisterNodeMorphs = new List<int>();
            List<int> AnalyzeDupliRegisterNodeBones = new List<int>();
            List<int> AnalyzeDupliRegisterNodeMorphs = new List<int>();
            List<int> AnalyzeNullRefferNodeBones = new List<int>();
            List<int> AnalyzeNullRefferNodeMorphs = new List<int>();
            // Keys are element indices as written in the nodes, including out-of-range ones;
            // values record the first node listing each index.
            Dictionary<int, int> RegisteredBones = new Dictionary<int, int>();
            Dictionary<int, int> RegisteredMorphs = new Dictionary<int, int>();
            List<int> AnalyzeNameDupliNodes = new List<int>();

            // Same duplicate-name rule, applied to node names.
            Dictionary<string, int> nodeComparer = PmxLib.CP.ListToTable(pmxref.NodeList, (ix) => { return pmxref.NodeList[ix].Name; });
            for (int i = 0; i < pmxref.NodeList.Count; i++)
            {
                PmxNode n = pmxref.NodeList[i];

                if (string.IsNullOrEmpty(n.Name))
                    AnalyzeNameEmptyNodes.Add(i);
                if (nodeComparer.ContainsKey(n.Name) && nodeComparer[n.Name] != i)
                    AnalyzeNameDupliNodes.Add(i);

                for (int j = 0; j < n.ElementList.Count; j++)
                {
                    PmxNode.NodeElement element = n.ElementList[j];
                    if (element.ElementType == PmxNode.ElementType.Bone)
                    {
                        // A second listing anywhere, in the same node or another, adds the element
                        // index, not a node index, once per extra listing. Example: bone 7 listed
                        // in nodes 0, 2 and 3 is added twice.
                        if (!RegisteredBones.ContainsKey(element.Index))
                            RegisteredBones.Add(element.Index, i);
                        else
                            AnalyzeDupliRegisterNodeBones.Add(element.Index);
                    }
                    else if (element.ElementType == PmxNode.ElementType.Morph)
                    {
                        if (!RegisteredMorphs.ContainsKey(element.Index))
                            RegisteredMorphs.Add(element.Index, i);
                        else
                            AnalyzeDupliRegisterNodeMorphs.Add(element.Index);
                    }
                }

                // A node is reported once, at its first bad element. The break ends the scan for
                // both kinds, so a node whose bad bone element comes before a bad morph element
                // appears only in the bone array.
                for (int j = 0; j < n.ElementList.Count; j++)
                {
                    PmxNode.NodeElement element = n.ElementList[j];
                    if (element.ElementType == PmxNode.ElementType.Bone)
                    {
                        if (!pmxref.BoneList.InRange(element.Index))
                        {
                            AnalyzeNullRefferNodeBones.Add(i);
                            break;
                        }
                    }
                    else if (element.ElementType == PmxNode.ElementType.Morph)
                    {
                        if (!pmxref.MorphList.InRange(element.Index))
                        {
                            AnalyzeNullRefferNodeMorphs.Add(i);
                            break;
                        }
                    }
                }
            }

            // Only bones with the DisplayToTarget flag need a node listing, while every morph
            // does; listings with out-of-range indices do not satisfy either check.
            for (int i = 0; i < pmxref.BoneList.Count; i++)
            {
                if (pmxref.BoneList[i].GetFlag(PmxBone.BoneFlags.DisplayToTarget) && !RegisteredBones.ContainsKey(i))
                    AnalyzeUnregisterNodeBones.Add(i);
            }
            for (int i = 0; i < pmxref.MorphList.Count; i++)
            {
                if (!RegisteredMorphs.ContainsKey(i))
                    AnalyzeUnregisterNodeMorphs.Add(i);
            }

            NameEmptyNodes = AnalyzeNameEmptyNodes.ToArray();
            NameDupliNodes = AnalyzeNameDupliNodes.ToArray();
            UnregisterNodeBones = AnalyzeUnregisterNodeBones.ToArray();
            UnregisterNodeMorphs = AnalyzeUnregisterNodeMorphs.ToArray();
            DupliRegisterNodeBones = AnalyzeDupliRegisterNodeBones.ToArray();
            DupliRegisterNodeMorphs = AnalyzeDupliRegisterNodeMorphs.ToArray();
            NullRefferNodeBones = AnalyzeNullRefferNodeBones.ToArray();
            NullRefferNodeMorphs = AnalyzeNullRefferNodeMorphs.ToArray();

            IllegalSystemNode = false;
            // Either special node being null sets the flag.
            if (pmxref.RootNode == null || pmxref.ExpNode == null) IllegalSystemNode = true;

            // The first element in the expression node that is not a morph sets the flag and ends
            // the loop.
            ContainBoneExpNode = false;
            if (pmxref.ExpNode != null)
            {
                for (int i = 0; i < pmxref.ExpNode.ElementList.Count; i++)
                {
                    if (pmxref.ExpNode.ElementList[i].ElementType != PmxNode.ElementType.Morph)
                    {
                        ContainBoneExpNode = true;
                        break;
                    }
                }
            }



            // 剛体
            List<int> AnalyzeNullRefferBoneBodys = new List<int>();
            List<int> AnalyzeNameEmptyBodys = new List<int>();
            List<int> AnalyzeNameDupliBodys = new List<int>();

            // Same duplicate-name rule, applied to rigid body names.
            Dictionary<string, int> bodyComparer = PmxLib.CP.ListToTable(pmxref.BodyList, (ix) => { return pmxref.BodyList[ix].Name; });
            for (int i = 0; i < pmxref.BodyList.Count; i++)
            {
                PmxBody b = pmxref.BodyList[i];
                if (string.IsNullOrEmpty(b.Name))
                    AnalyzeNameEmptyBodys.Add(i);
                if (bodyComparer.ContainsKey(b.Name) && bodyComparer[b.Name] != i)
                    AnalyzeNameDupliBodys.Add(i);
                // Bone -1 is accepted as having no related bone.
                if (b.Bone != -1 && !pmxref.BoneList.InRange(b.Bone))
                    AnalyzeNullRefferBoneBodys.Add(i);
            }
            NameEmptyBodys = AnalyzeNameEmptyBodys.ToArray();
            NameDupliBodys = AnalyzeNameDupliBodys.ToArray();
            NullRefferBoneBodys = AnalyzeNullRefferBoneBodys.ToArray();



            // ジョイント
            List<int> AnalyzeNullRefferBodyAJoints = new List<int>();
            List<int> AnalyzeNullRefferBodyBJoints = new List<int>();
            List<int> AnalyzeNameEmptyJoints = new List<int>();
            List<int> AnalyzeNameDupliJoints = new List<int>();

            // Same duplicate-name rule, applied to joint names.
            Dictionary<string, int> jointComparer = PmxLib.CP.ListToTable(pmxref.JointList, (ix) => { return pmxref.JointList[ix].Name; });
            for (int i = 0; i < pmxref.JointList.Count; i++)
            {
                PmxJoint j = pmxref.JointList[i];
                if (string.IsNullOrEmpty(j.Name))
                    AnalyzeNameEmptyJoints.Add(i);
                if (jointComparer.ContainsKey(j.Name) && jointComparer[j.Name] != i)
                    AnalyzeNameDupliJoints.Add(i);
                // Both body ends are checked with no -1 exemption, so a joint can land in either
                // array, both or neither.
                if (!pmxref.BodyList.InRange(j.BodyA))
                    AnalyzeNullRefferBodyAJoints.Add(i);
                if (!pmxref.BodyList.InRange(j.BodyB))
                    AnalyzeNullRefferBodyBJoints.Add(i);
            }
            NameEmptyJoints = AnalyzeNameEmptyJoints.ToArray();
            NameDupliJoints = AnalyzeNameDupliJoints.ToArray();
            NullRefferBodyAJoints = AnalyzeNullRefferBodyAJoints.ToArray();
            NullRefferBodyBJoints = AnalyzeNullRefferBodyBJoints.ToArray();



            // ソフトボディ
            List<int> AnalyzeNullRefferMaterialSoftBodys = new List<int>();
            List<int> AnalyzeNullRefferBodySoftBodys = new List<int>();
            List<int> AnalyzeNullRefferVertexSoftBodys = new List<int>();
            List<int> AnalyzeDupliRefferVertexSoftBodys = new List<int>();
            List<int> AnalyzeBadFaceMaterailRefferSoftBodys = new List<int>();
            List<int> AnalyzeNameEmptySoftBodys = new List<int>();
            List<int> AnalyzeNameDupliSoftBodys = new List<int>();

            // Same duplicate-name rule, applied to soft body names.
            Dictionary<string, int> softBodyComparer = PmxLib.CP.ListToTable(pmxref.SoftBodyList, (ix) => { return pmxref.SoftBodyList[ix].Name; });
            for (int i = 0; i < pmxref.SoftBodyList.Count; i++)
            {
                PmxSoftBody sb = pmxref.SoftBodyList[i];

                if (string.IsNullOrEmpty(sb.Name))
                    AnalyzeNameEmptySoftBodys.Add(i);
                if (softBodyComparer.ContainsKey(sb.Name) && softBodyComparer[sb.Name] != i)
                    AnalyzeNameDupliSoftBodys.Add(i);

                // Stays null when Material is -1, which switches off the material membership
                // checks for both anchors and pins.
                Dictionary<int, int> inMaterialVertex = null;
                if (sb.Material != -1)
                {
                    if (!pmxref.MaterialList.InRange(sb.Material))
                        AnalyzeNullRefferMaterialSoftBodys.Add(i);
                    inMaterialVertex = CE.GetMaterialToVertexIndexTable(pmxref, new int[]{ sb.Material });
                }

                // These flags limit the pin loop: once an anchor has produced a material report,
                // pins add none; once an anchor has failed the vertex check, pins skip that check.
                bool badVertex = false;
                bool badFace = false;
                // Holds every non-negative anchor vertex so pins can be compared with anchors;
                // only the keys are used.
                Dictionary<int, int> refVertex = new Dictionary<int,int>(pmxref.VertexList.Count);
                // In this loop every failing anchor adds the soft body index again, so the
                // material, body and vertex arrays can hold the same index several times.
                foreach (PmxSoftBody.BodyAnchor anchor in sb.BodyAnchorList)
                {
                    if (anchor.Vertex >= 0 && !refVertex.ContainsKey(anchor.Vertex))
                        refVertex.Add(anchor.Vertex, 0);
                    if (inMaterialVertex != null && anchor.Vertex >= 0 && !inMaterialVertex.ContainsKey(anchor.Vertex))
                    {
                        AnalyzeBadFaceMaterailRefferSoftBodys.Add(i);
                        badFace = true;
                    }
                    if (!pmxref.BodyList.InRange(anchor.Body))
                        AnalyzeNullRefferBodySoftBodys.Add(i);
                    if (!pmxref.VertexList.InRange(anchor.Vertex))
                    {
                        AnalyzeNullRefferVertexSoftBodys.Add(i);
                        badVertex = true;
                    }
                }
                // Each pin on a vertex that an anchor also uses adds the index again. A pin's
                // material report is added at most once and only if no anchor made one. The pin
                // vertex check is skipped when an anchor already failed it; otherwise each failing
                // pin adds the index.
                foreach (PmxSoftBody.VertexPin pin in sb.VertexPinList)
                {
                    if (pin.Vertex >= 0 && refVertex.ContainsKey(pin.Vertex))
                        AnalyzeDupliRefferVertexSoftBodys.Add(i);
                    if (!badFace && inMaterialVertex != null && pin.Vertex >= 0 && !inMaterialVertex.ContainsKey(pin.Vertex))
                    {
                        AnalyzeBadFaceMaterailRefferSoftBodys.Add(i);
                        badFace = true;
                    }
                    if (!badVertex && !pmxref.VertexList.InRange(pin.Vertex))
                        AnalyzeNullRefferVertexSoftBodys.Add(i);
                }
            }
            NameEmptySoftBodys = AnalyzeNameEmptySoftBodys.ToArray();
            NameDupliSoftBodys = AnalyzeNameDupliSoftBodys.ToArray();
            NullRefferMaterialSoftBodys = AnalyzeNullRefferMaterialSoftBodys.ToArray();
            NullRefferBodySoftBodys = AnalyzeNullRefferBodySoftBodys.ToArray();
            NullRefferVertexSoftBodys = AnalyzeNullRefferVertexSoftBodys.ToArray();
            DupliRefferVertexSoftBodys = AnalyzeDupliRefferVertexSoftBodys.ToArray();
            BadFaceMaterialRefferSoftBodys = AnalyzeBadFaceMaterailRefferSoftBodys.ToArray();
        }
        #endregion
    }
    #endregion
}
