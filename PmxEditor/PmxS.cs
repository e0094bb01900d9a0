/*
 * Extends the Pmx model with an object index manager and an optional skeleton, and adds loading,
 * face bookkeeping and reference cleanup for editing. Loading reads the header first and sends
 * data of version 1.0 or lower through the PMD reader and converter; all other data goes to the
 * base reader. Faces are kept in two forms: the model's flat FaceList of vertex indices, where
 * each material owns a consecutive run of FaceCount entries, and per-material lists of PmxFace
 * objects that hold vertex references. CreateMaterialFace builds the second form from the first,
 * and NormalizeFace writes the first back from the second. Edits run between
 * ObjectIndexManager.UpdateRef and UpdateIndex, and NormalizeFromRef also prunes links to objects
 * no longer in the lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;

using PmxLib;
using SlimDX;

namespace PmxEditor
{
    // PmxEditor用に拡張されたPmxのラッパクラス
    internal class PmxS : Pmx, ICloneable
    {
        /// <summary>
        /// Assigned only by the parameterless constructor, which every other constructor chains to,
        /// and never replaced afterwards; Clear and the Ref methods only clear or rebuild its
        /// tables.
        /// </summary>
        public PmxObjectIndexManager ObjectIndexManager
        {
            get;
            private set;
        }

        /// <summary>
        /// May be null; Clear, ReleaseSkeleton and the parameterless constructor set it to null,
        /// and FromPmxS copies the source's reference, so two models can hold the same skeleton
        /// object.
        /// </summary>
        public PmxSkeleton Skeleton
        {
            get;
            set;
        }

        /// <summary>
        /// Replaces any existing skeleton with one built from this model as it is now, so call it
        /// again after structural edits if the skeleton must follow them.
        /// </summary>
        public void InitializeSkeleton()
        {
            this.Skeleton = new PmxSkeleton(this);
        }

        /// <summary>
        /// Dropping the reference is all that release does here; no other state is touched.
        /// </summary>
        public void ReleaseSkeleton()
        {
            this.Skeleton = null;
        }

        /// <summary>
        /// Every other constructor chains here, so this is where the index manager is created.
        /// </summary>
        public PmxS()
        {
            // When IsLocked returns true, construction stops before the manager is created, and
            // ObjectIndexManager stays null.
            if (PmxEditorLibClass.IsLocked())
            {
                return;
            }

            this.ObjectIndexManager = new PmxObjectIndexManager();
            this.Skeleton = null;
        }

        /// <summary>
        /// Copies the model through FromPmxS, so the new model shares pmx's Skeleton object instead
        /// of getting a copy.
        /// </summary>
        public PmxS(PmxS pmx) : this()
        {
            this.FromPmxS(pmx);
        }

        /// <summary>
        /// FromFile is inherited; the data is read here through the FromStreamEx override below,
        /// which is what lets PMD data be accepted as well.
        /// </summary>
        public PmxS(String path)
            : this()
        {
            this.FromFile(path);
        }

        /// <summary>
        /// Index tables are cleared along with the model data because table entries would otherwise
        /// point at objects that are no longer in the lists.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            this.ObjectIndexManager.ClearTable();
            this.Skeleton = null;
        }

        /// <summary>
        /// Base model data comes from FromPmx; the skeleton is then shared by reference, not
        /// cloned.
        /// </summary>
        public void FromPmxS(PmxS pmx)
        {
            base.FromPmx(pmx);
            this.Skeleton = pmx.Skeleton;
        }

        /// <summary>
        /// The stream must support seeking, since the header is read and then the stream is rewound
        /// to offset 0 on both paths.
        /// </summary>
        public override void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            // Reading the header only gives its version number; the 2.1 passed in is overwritten
            // by whatever FromStreamEx reads.
            PmxHeader headerCheck = new PmxHeader(2.1f);
            headerCheck.FromStreamEx(s);

            // A version of 1.0 or lower is handled as PMD data even when the header says Pmx, as
            // the comment below notes; f is not used on this path.
            if (headerCheck.Ver <= 1.0f)
            {
                // (ヘッダにPmxと記載されてるものの中にpmdが記録されていることがある。)

                // Pmdとして読み込み
                MMD_Pmd pmd = new MMD_Pmd();
                // Rewinds past the header bytes just consumed so the PMD reader sees the whole
                // file.
                s.Seek(0, SeekOrigin.Begin);
                pmd.FromStreamEx(s, null);

                // PmdToPmx's result is passed to FromPmxS, so its Skeleton reference is taken over
                // as well as the model data.
                this.FromPmxS(PmxConvert.PmdToPmx(pmd));
            }
            else
            {
                // Same rewind as the PMD path, so the base reader starts at the header again.
                s.Position = 0;
                base.FromStreamEx(s, f);
            }
        }

        #region Ref

        /// <summary>
        /// インデックスを再作成します。
        /// </summary>
        public void UpdateRef(PmxObjectIndexManager.ObjectType obj = PmxObjectIndexManager.ObjectType.All)
        {
            // Tables are cleared before they are rebuilt, so entries for objects removed since the
            // last call do not survive.
            this.ObjectIndexManager.ClearTable();
            this.ObjectIndexManager.CreateTable_IxToRef(this, obj);
            this.ObjectIndexManager.UpdateRef(this, obj);
        }

        // UpdateRefして、編集して、UpdateIndexする。
        // 編集形骸
        public void EditWithRefIndex(Action<PmxS> editProc, PmxObjectIndexManager.ObjectType obj = PmxObjectIndexManager.ObjectType.All)
        {
            EditWithRefIndex(this, editProc, obj);
        }

        // UpdateRefして、編集して、UpdateIndexする。
        // 編集形骸
        public static void EditWithRefIndex(PmxS pmx, Action<PmxS> editProc, PmxObjectIndexManager.ObjectType obj = PmxObjectIndexManager.ObjectType.All)
        {
            // References are brought up to date before editProc runs, so the edit can work with
            // objects instead of indices.
            pmx.UpdateRef(obj);

            if (editProc != null)
            {
                editProc(pmx);
            }

            // The table is rebuilt after editProc (without ClearTable) so UpdateIndex works from
            // the lists as the edit left them, including any items that were added, removed or
            // reordered.
            pmx.ObjectIndexManager.CreateTable_IxToRef(pmx, obj);
            pmx.ObjectIndexManager.UpdateIndex(pmx, obj);
        }
        #endregion

        // 描画用にマテリアルと面の対応付けを行います。
        public void CreateMaterialFace()
        {
            CreateMaterialFace(this);
        }

        // 描画用にマテリアルと面の対応付けを行います。
        public static void CreateMaterialFace(PmxS pmx)
        {
            // With no materials there is nothing to attach faces to, and FaceList is left as it
            // is.
            if (pmx.MaterialList.Count <= 0)
            {
                return;
            }

            // Every material still gets an empty, non-null list, which matters to NormalizeFace
            // because it rebuilds whenever a material's list is null.
            if (pmx.FaceList.Count <= 0)
            {
                for (int i = 0; i < pmx.MaterialList.Count; i++)
                {
                    pmx.MaterialList[i].FaceList = new List<PmxFace>();
                }
                return;
            }

            // offset is where the current material's run begins in the flat index list. For
            // example, with FaceCount values 6 and 3, material 0 reads indices 0 to 5 as two
            // triangles and material 1 reads 6 to 8 as one.
            int offset = 0;
            for (int mi = 0; mi < pmx.MaterialList.Count; mi++)
            {
                PmxMaterial mat = pmx.MaterialList[mi];
                // FaceCount counts indices, not triangles, so the capacity is FaceCount / 3.
                mat.FaceList = new List<PmxFace>(mat.FaceCount / 3);
                // Each step takes three consecutive indices as one triangle and resolves them to
                // vertex objects, so the faces still point at the right vertices after the vertex
                // list is reordered.
                for (int fi = offset; fi < offset + mat.FaceCount; fi += 3)
                {
                    PmxFace face = new PmxFace();
                    face.V0 = pmx.VertexList[pmx.FaceList[fi + 0]];
                    face.V1 = pmx.VertexList[pmx.FaceList[fi + 1]];
                    face.V2 = pmx.VertexList[pmx.FaceList[fi + 2]];
                    mat.FaceList.Add(face);
                }
                // Runs are consecutive in material order, so the sum of FaceCount values so far is
                // where the next material starts.
                offset += mat.FaceCount;
            }
        }

        // マテリアルに登録した面情報を破棄する
        public void ClearMaterialFace()
        {
            // A null FaceList is the state NormalizeFace checks for before it rebuilds the
            // per-material faces from the flat list.
            for (int i = 0; i < this.MaterialList.Count; i++)
            {
                PmxMaterial mat = this.MaterialList[i];

                if (mat.FaceList != null)
                {
                    mat.FaceList = null;
                }
            }
        }


        // 面情報の整理
        public void NormalizeFace(Dictionary<PmxVertex, int> vxTable = null)
        {
            NormalizeFace(this, vxTable);
        }

        /// <summary>
        /// Works from the per-material PmxFace lists as the source and rewrites the flat FaceList
        /// and each FaceCount from them, dropping triangles whose vertices are no longer in the
        /// model.
        /// </summary>
        public static void NormalizeFace(PmxS pmx, Dictionary<PmxVertex, int> vxTable = null)
        {
            if (pmx.MaterialList.Count <= 0)
            {
                return;
            }

            // If even one material has no face list, all of them are rebuilt from the flat list,
            // which replaces any per-material lists that were already present.
            bool exist = false;
            for (int i = 0; i < pmx.MaterialList.Count; i++)
            {
                if (pmx.MaterialList[i].FaceList == null)
                {
                    exist = true;
                    break;
                }
            }

            if (exist)
            {
                pmx.CreateMaterialFace();
            }


            // A given table is reused only when its key count matches the vertex count; otherwise
            // each vertex is mapped to its current position. Add throws if the same vertex object
            // appears twice in VertexList.
            if (vxTable == null || vxTable.Keys.Count != pmx.VertexList.Count)
            {
                vxTable = new Dictionary<PmxVertex, int>(pmx.VertexList.Count);
                for (int vi = 0; vi < pmx.VertexList.Count; vi++)
                {
                    vxTable.Add(pmx.VertexList[vi], vi);
                }
            }

            int faceCount = 0;
            for (int i = 0; i < pmx.MaterialList.Count; i++)
            {
                PmxMaterial mat = pmx.MaterialList[i];
                // Walks backwards so RemoveAt does not shift triangles that have not been checked
                // yet; a triangle goes if any one of its three corners is not in the table.
                for (int fi = mat.FaceList.Count - 1; fi >= 0; fi--)
                {
                    if (!vxTable.ContainsKey(mat.FaceList[fi].V0) ||
                        !vxTable.ContainsKey(mat.FaceList[fi].V1) ||
                        !vxTable.ContainsKey(mat.FaceList[fi].V2))
                    {
                        mat.FaceList.RemoveAt(fi);
                    }
                }
                // FaceCount is stored as an index count, three per remaining triangle, which keeps
                // the runs that CreateMaterialFace reads consistent with the flat list written
                // below.
                mat.FaceCount = mat.FaceList.Count * 3;

                faceCount += mat.FaceList.Count;
            }

            // The flat list is rebuilt in material order using each vertex's current position. For
            // example, if vertex 1 was deleted, a triangle on the object that was at position 3 is
            // now written with index 2.
            pmx.FaceList.Clear();
            pmx.FaceList.Capacity = faceCount;
            for (int i = 0; i < pmx.MaterialList.Count; i++)
            {
                PmxMaterial mat = pmx.MaterialList[i];
                for (int fi = 0; fi < mat.FaceList.Count; fi++)
                {
                    pmx.FaceList.Add(vxTable[mat.FaceList[fi].V0]);
                    pmx.FaceList.Add(vxTable[mat.FaceList[fi].V1]);
                    pmx.FaceList.Add(vxTable[mat.FaceList[fi].V2]);
                }
            }
        }


        #region 整合性を維持するためにIndexとRefを行き来する

        // インデックスの方を有効とし、RefからIndexを更新する。
        // rv == true の場合は、マテリアル、モーフが一つも参照されてなかった場合は削除する。
        public void NormalizeFromRef(bool rv = false)
        {
            NormalizeFromRef(this, rv);
        }

        /// <summary>
        /// Builds the index tables, normalizes faces, and then clears or removes every reference to
        /// an object missing from those tables. A cleared single reference has its index set to -1,
        /// while list entries are removed. With rv set, empty materials and morphs are also
        /// removed.
        /// </summary>
        public static void NormalizeFromRef(PmxS pmx, bool rv = false)
        {
            // Tables must describe the current lists before any ContainsKey check below;
            // VertexIxTable is passed to NormalizeFace so it is not built a second time.
            pmx.ObjectIndexManager.ClearTable();
            pmx.ObjectIndexManager.CreateTable_IxToRef(pmx, PmxObjectIndexManager.ObjectType.All);


            // 面情報は正規化しておく
            pmx.NormalizeFace(pmx.ObjectIndexManager.VertexIxTable);


            // マテリアルから参照がない場合は削除する
            if (rv)
            {
                // FaceCount is up to date here because NormalizeFace has just recomputed it.
                bool changed = false;
                for (int i = pmx.MaterialList.Count - 1; i >= 0; i--)
                {
                    if (pmx.MaterialList[i].FaceCount <= 0)
                    {
                        pmx.MaterialList.RemoveAt(i);
                        changed = true;
                    }
                }

                if (changed)
                {
                    // The material table is rebuilt after removals so the soft body and material
                    // morph checks below test against the remaining materials only.
                    pmx.ObjectIndexManager.CreateTable_IxToRef(pmx, PmxObjectIndexManager.ObjectType.Material);
                }
            }


            // 頂点
            for (int vi = 0; vi < pmx.VertexList.Count; vi++)
            {
                PmxVertex vx = pmx.VertexList[vi];
                for (int wi = 0; wi < vx.Weight.Length; wi++)
                {
                    // A weight whose bone is gone loses its bone link, index and value together; a
                    // weight with no bone reference is left untouched.
                    if (vx.Weight[wi].RefBone != null && !pmx.ObjectIndexManager.BoneIxTable.ContainsKey(vx.Weight[wi].RefBone))
                    {
                        vx.Weight[wi].RefBone = null;
                        vx.Weight[wi].Bone = -1;
                        vx.Weight[wi].Value = 0.0f;
                    }
                }
            }


            // ボーン
            for (int bi = 0; bi < pmx.BoneList.Count; bi++)
            {
                PmxBone bone = pmx.BoneList[bi];

                // Parent, tail bone, append parent and IK target each fall back to -1
                // independently when their bone is not in the table.
                if (bone.RefParent != null && !pmx.ObjectIndexManager.BoneIxTable.ContainsKey(bone.RefParent))
                {
                    bone.RefParent = null;
                    bone.Parent = -1;
                }

                if (bone.RefTo_Bone != null && !pmx.ObjectIndexManager.BoneIxTable.ContainsKey(bone.RefTo_Bone))
                {
                    bone.RefTo_Bone = null;
                    bone.To_Bone = -1;
                }

                if (bone.RefAppendParent != null && !pmx.ObjectIndexManager.BoneIxTable.ContainsKey(bone.RefAppendParent))
                {
                    bone.RefAppendParent = null;
                    bone.AppendParent = -1;
                }

                if (bone.IK.RefTarget != null && !pmx.ObjectIndexManager.BoneIxTable.ContainsKey(bone.IK.RefTarget))
                {
                    bone.IK.RefTarget = null;
                    bone.IK.Target = -1;
                }

                for (int li = bone.IK.LinkList.Count - 1; li >= 0; li--)
                {
                    PmxIK.IKLink link = bone.IK.LinkList[li];
                    // Unlike the fields above, an IK link with a null bone reference is removed as
                    // well, not only one whose bone is missing.
                    if (link.RefBone == null || !pmx.ObjectIndexManager.BoneIxTable.ContainsKey(link.RefBone))
                    {
                        bone.IK.LinkList.RemoveAt(li);
                        continue;
                    }
                }
            }


            // 剛体
            for (int bi = 0; bi < pmx.BodyList.Count; bi++)
            {
                PmxBody body = pmx.BodyList[bi];
                // A body whose bone is gone keeps existing but is detached (index -1).
                if (body.RefBone != null && !pmx.ObjectIndexManager.BoneIxTable.ContainsKey(body.RefBone))
                {
                    body.RefBone = null;
                    body.Bone = -1;
                }
            }


            // ジョイント
            for (int ji = 0; ji < pmx.JointList.Count; ji++)
            {
                PmxJoint joint = pmx.JointList[ji];
                // Each side of a joint is detached separately, so a joint can end up linked to
                // only one body.
                if (joint.RefBodyA != null && !pmx.ObjectIndexManager.BodyIxTable.ContainsKey(joint.RefBodyA))
                {
                    joint.RefBodyA = null;
                    joint.BodyA = -1;
                }

                if (joint.RefBodyB != null && !pmx.ObjectIndexManager.BodyIxTable.ContainsKey(joint.RefBodyB))
                {
                    joint.RefBodyB = null;
                    joint.BodyB = -1;
                }
            }


            // ソフト剛体
            for (int si = pmx.SoftBodyList.Count - 1; si >= 0; si--)
            {
                PmxSoftBody soft = pmx.SoftBodyList[si];

                // A soft body whose material is gone is removed whole, because it is tied to that
                // material; this uses the material table rebuilt above when rv removed materials.
                if (soft.RefMaterial != null && !pmx.ObjectIndexManager.MaterialIxTable.ContainsKey(soft.RefMaterial))
                {
                    pmx.SoftBodyList.RemoveAt(si);
                    continue;
                }
                else
                {

                    for (int ai = soft.BodyAnchorList.Count - 1; ai >= 0; ai--)
                    {
                        PmxSoftBody.BodyAnchor anc = soft.BodyAnchorList[ai];

                        bool invalid = false;
                        // An anchor goes if either its body or its vertex is missing; a null
                        // reference on either side does not by itself remove it.
                        if (anc.RefBody != null && !pmx.ObjectIndexManager.BodyIxTable.ContainsKey(anc.RefBody))
                        {
                            invalid = true;
                        }
                        if (anc.RefVertex != null && !pmx.ObjectIndexManager.VertexIxTable.ContainsKey(anc.RefVertex))
                        {
                            invalid = true;
                        }

                        if (invalid)
                        {
                            soft.BodyAnchorList.RemoveAt(ai);
                        }
                    }

                    for (int pi = soft.VertexPinList.Count - 1; pi >= 0; pi--)
                    {
                        PmxSoftBody.VertexPin pin = soft.VertexPinList[pi];

                        // Pins with a null vertex reference are kept; only pins whose vertex is
                        // missing are removed.
                        if (pin.RefVertex != null && !pmx.ObjectIndexManager.VertexIxTable.ContainsKey(pin.RefVertex))
                        {
                            soft.VertexPinList.RemoveAt(pi);
                        }
                    }
                }
            }

            // モーフ
            bool changed_morph = false;
            // Runs backwards because morphs may be removed inside the loop. Each kind checks its
            // offsets against the table for the object type it targets, and offsets with null
            // references are dropped too.
            for (int mi = pmx.MorphList.Count - 1; mi >= 0; mi--)
            {
                PmxMorph morph = pmx.MorphList[mi];
                switch (morph.Kind)
                {
                    case PmxMorph.OffsetKind.VERTEX:
                        for (int oi = morph.OffsetList.Count - 1; oi >= 0; oi--)
                        {
                            PmxVertexMorph offset = morph.OffsetList[oi] as PmxVertexMorph;
                            if ((offset.RefVertex == null || !pmx.ObjectIndexManager.VertexIxTable.ContainsKey(offset.RefVertex)))
                            {
                                morph.OffsetList.RemoveAt(oi);
                                continue;
                            }
                        }
                        break;

                    case PmxMorph.OffsetKind.UV:
                    case PmxMorph.OffsetKind.ADDUV1:
                    case PmxMorph.OffsetKind.ADDUV2:
                    case PmxMorph.OffsetKind.ADDUV3:
                    case PmxMorph.OffsetKind.ADDUV4:
                        for (int oi = morph.OffsetList.Count - 1; oi >= 0; oi--)
                        {
                            PmxUVMorph offset = morph.OffsetList[oi] as PmxUVMorph;
                            if ((offset.RefVertex == null || !pmx.ObjectIndexManager.VertexIxTable.ContainsKey(offset.RefVertex)))
                            {
                                morph.OffsetList.RemoveAt(oi);
                                continue;
                            }
                        }
                        break;

                    case PmxMorph.OffsetKind.BONE:
                        for (int oi = morph.OffsetList.Count - 1; oi >= 0; oi--)
                        {
                            PmxBoneMorph offset = morph.OffsetList[oi] as PmxBoneMorph;
                            if ((offset.RefBone == null || !pmx.ObjectIndexManager.BoneIxTable.ContainsKey(offset.RefBone)))
                            {
                                morph.OffsetList.RemoveAt(oi);
                                continue;
                            }
                        }
                        break;

                    case PmxMorph.OffsetKind.IMPULSE:
                        for (int oi = morph.OffsetList.Count - 1; oi >= 0; oi--)
                        {
                            PmxImpulseMorph offset = morph.OffsetList[oi] as PmxImpulseMorph;
                            if ((offset.RefBody == null || !pmx.ObjectIndexManager.BodyIxTable.ContainsKey(offset.RefBody)))
                            {
                                morph.OffsetList.RemoveAt(oi);
                                continue;
                            }
                        }
                        break;

                    case PmxMorph.OffsetKind.MATERIAL:
                        for (int oi = morph.OffsetList.Count - 1; oi >= 0; oi--)
                        {
                            PmxMaterialMorph offset = morph.OffsetList[oi] as PmxMaterialMorph;
                            if ((offset.RefMaterial == null || !pmx.ObjectIndexManager.MaterialIxTable.ContainsKey(offset.RefMaterial)))
                            {
                                // An offset whose reference is the RefAllMaterial value is kept
                                // even though that value is not an entry in the material table.
                                if (offset.RefMaterial != PmxMaterialMorph.RefAllMaterial)
                                {
                                    morph.OffsetList.RemoveAt(oi);
                                    continue;
                                }
                            }
                        }
                        break;
                }

                // Group and flip morphs have no case above, so in this pass they are removed only
                // when they are already empty and rv is set.
                if (rv && morph.OffsetList.Count <= 0)
                {
                    pmx.MorphList.RemoveAt(mi);
                    changed_morph = true;
                    continue;
                }
            }

            // The morph table is rebuilt before group offsets are checked, so offsets pointing at
            // morphs just removed are found and dropped.
            if (changed_morph)
            {
                pmx.ObjectIndexManager.CreateTable_IxToRef(pmx, PmxObjectIndexManager.ObjectType.Morph);
            }


            // Runs as a separate second pass because group and flip offsets point at other morphs,
            // whose survival is known only after the first pass.
            bool changed_group = false;
            for (int mi = pmx.MorphList.Count - 1; mi >= 0; mi--)
            {
                PmxMorph morph = pmx.MorphList[mi];
                // Removing an empty group here can leave other groups pointing at it. Those links
                // are checked against the table as it was before this pass, and only nodes see the
                // rebuilt table.
                if (morph.IsGroup || morph.IsFlip)
                {
                    for (int oi = morph.OffsetList.Count - 1; oi >= 0; oi--)
                    {
                        PmxGroupMorph offset = morph.OffsetList[oi] as PmxGroupMorph;
                        if (offset.RefMorph == null || !pmx.ObjectIndexManager.MorphIxTable.ContainsKey(offset.RefMorph))
                        {
                            morph.OffsetList.RemoveAt(oi);
                            continue;
                        }
                    }

                    if (rv && morph.OffsetList.Count <= 0)
                    {
                        pmx.MorphList.RemoveAt(mi);
                        changed_group = true;
                        continue;
                    }
                }
            }

            // Rebuilt again so display node morph elements are checked against the morphs that
            // remain after group removal.
            if (changed_group)
            {
                pmx.ObjectIndexManager.CreateTable_IxToRef(pmx, PmxObjectIndexManager.ObjectType.Morph);
            }


            // 表示枠
            for (int ni = 0; ni < pmx.NodeList.Count; ni++)
            {
                PmxNode node = pmx.NodeList[ni];

                // Elements are removed from the end backwards; kinds other than bone and morph are
                // left as they are.
                for (int ei = node.ElementList.Count - 1; ei >= 0; ei--)
                {
                    PmxNode.NodeElement elem = node.ElementList[ei];
                    switch (elem.ElementType)
                    {
                        case PmxNode.ElementType.BONE:
                            if (elem.RefBone == null || !pmx.ObjectIndexManager.BoneIxTable.ContainsKey(elem.RefBone))
                            {
                                node.ElementList.RemoveAt(ei);
                            }
                            continue;

                        case PmxNode.ElementType.MORPH:
                            if (elem.RefMorph == null || !pmx.ObjectIndexManager.MorphIxTable.ContainsKey(elem.RefMorph))
                            {
                                node.ElementList.RemoveAt(ei);
                            }
                            continue;
                    }
                }
            }

            // 表示Rootに何もない場合はボーンrootを入れておく。
            if (pmx.RootNode.ElementList.Count <= 0)
            {
                // Index 0 is the first entry in the bone list, so the root node never ends up
                // empty after pruning.
                pmx.RootNode.ElementList.Add(new PmxNode.NodeElement() { ElementType = PmxNode.ElementType.BONE, Index = 0 });
            }

            // Runs last, after every list has been pruned and the tables rebuilt, so all stored
            // indices are computed from the final positions of the objects that remain.
            pmx.ObjectIndexManager.UpdateIndex(pmx, PmxObjectIndexManager.ObjectType.All);
        }
        #endregion

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        public PmxS Clone()
        {
            // A shallow clone with respect to the skeleton: the copy shares this model's Skeleton
            // object through FromPmxS.
            return new PmxS(this);
        }

        public PmxS CloneWithSkeleton()
        {
            // The constructor first shares the skeleton reference, which is then replaced by a
            // separate copy when one exists; with a null skeleton the result matches Clone.
            PmxS result = new PmxS(this);
            if (this.Skeleton != null)
            {
                result.Skeleton = this.Skeleton.Clone();
            }
            return result;
        }

        #endregion
    }
}
