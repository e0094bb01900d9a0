/*
 * Accumulates the effects of a PMX model's morphs into offset buffers and writes those offsets
 * onto vertices and bone data. SetPMX sizes every buffer from the model's vertex, bone, material,
 * morph and rigid-body lists. The caller sets weights with UpdateMorphValue and then calls
 * Transform, which clears the buffers, lets flip morphs rewrite entries of MorphValue, and adds
 * each morph's weighted offsets by kind. UpdateVertex and UpdateBone copy the results out, and the
 * material and impulse buffers are read through their public properties. All buffers are indexed
 * in step with the Pmx lists as they were when SetPMX last ran.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SlimDX;
using PmxLib;

namespace PmxEditor
{
    /// <summary>
    /// モーフによる表情の変化のスレッドセーフ部分を格納するクラス
    /// </summary>
    class TransformMorphing
    {
        /// <summary>
        /// The model whose lists size every buffer; Transform reads its MorphList on each call.
        /// </summary>
        public Pmx Pmx { get; private set; } // 参照元
        //表情変化用
        public float[] MorphValue { get; private set; }

        /// <summary>
        /// Offset buffer built by VertexOffsetData.CreateVertexOffsets. Each entry's Index names
        /// the model vertex it updates (see UpdateVertex), and its Offset collects the summed
        /// displacement for the current pass.
        /// </summary>
        public VertexOffsetData[] VertexOffset { get; private set; }
        /// <summary>
        /// Maps a model vertex index to its slot in VertexOffset. A negative entry means the vertex
        /// has no slot, and vertex morph offsets for it are skipped.
        /// </summary>
        public int[] VertexToOffsetTable { get; private set; }
        /// <summary>
        /// Holds the UV and additional-UV offset buffers with their own index tables; SetPMX builds
        /// a new one.
        /// </summary>
        public UVMorphOffset UVOffset { get; private set; }

        /// <summary>
        /// Per-bone translation sum, indexed like Pmx.BoneList and zeroed by Clear.
        /// </summary>
        public Vector3[] TranslateOffset { get; private set; }
        /// <summary>
        /// Per-bone rotation product, indexed like Pmx.BoneList. Clear resets each entry to the
        /// identity quaternion so that composing morph rotations starts from no rotation.
        /// </summary>
        public Quaternion[] RotateOffset { get; private set; }
        /// <summary>
        /// Set only when at least one bone morph offset is applied in the current Transform pass.
        /// </summary>
        public bool IsTransformedBone { get; private set; }

        // n番目がデータ無いならnull
        public PmxMaterialMorph.MorphData[] MaterialMulOffset { get; private set; }
        /// <summary>
        /// Additive material buffer. Clear resets it with OpType.Add, while MaterialMulOffset is
        /// reset with OpType.Mul, so each starts from its own neutral value.
        /// </summary>
        public PmxMaterialMorph.MorphData[] MaterialAddOffset { get; private set; }
        /// <summary>
        /// Set by any material morph reached in the pass, including one whose weight is zero.
        /// </summary>
        public bool IsTransformedMaterial { get; private set; }

        /// <summary>
        /// Per-rigid-body force accumulator, indexed like Pmx.BodyList.
        /// </summary>
        public ImpulseInfo[] ImpulseOffset { get; private set; }

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// pmxは未設定状態
        /// </summary>
        public TransformMorphing()
        {
            // Throws when PmxEditorLibClass.IsLocked() returns true. This constructor leaves Pmx
            // and every buffer except MorphValue null, so SetPMX must run before Clear or
            // Transform.
            if (PmxEditorLibClass.IsLocked()) throw new Exception("");
            // 内部保持しているデータ以外を使われないように
            // 全部privateにして参照用の関数を用意する
            MorphValue = new float[0];
        }
        /// <summary>
        /// コンストラクタ
        /// <param name="pmx">参照元Pmx</param>
        /// </summary>
        public TransformMorphing(Pmx pmx)
        {
            // Same lock check as the parameterless constructor; SetPMX then builds every buffer at
            // once.
            if (PmxEditorLibClass.IsLocked()) throw new Exception("");
            SetPMX(pmx);
        }
        #endregion


        #region 初期化

        /// <summary>
        /// PMX指定
        /// </summary>
        /// <param name="pmx"></param>
        public void SetPMX(Pmx pmx)
        {
            //内部保持クリア
            Pmx = null;

            //参照更新
            Pmx = pmx;
            // Each array below is sized from the matching model list, so an Index stored in a
            // morph offset addresses it directly. MorphValue is rebuilt as all zeros, which drops
            // any earlier weights.
            CreateVertexOffset(pmx);
            CreateUVOffset(pmx);
            TranslateOffset = new Vector3[pmx.BoneList.Count];
            RotateOffset = new Quaternion[pmx.BoneList.Count];
            MaterialMulOffset = new PmxMaterialMorph.MorphData[pmx.MaterialList.Count];
            MaterialAddOffset = new PmxMaterialMorph.MorphData[pmx.MaterialList.Count];
            MorphValue = new float[pmx.MorphList.Count];
            ImpulseOffset = new ImpulseInfo[pmx.BodyList.Count];

            // zeroFlagの更新
            foreach (var morph in pmx.MorphList)
            {
                // Only impulse morphs need preparation. UpdateZeroFlag is called on each impulse
                // offset once per SetPMX, before UpdateOffset_Impulse reads ZeroFlag during
                // Transform.
                if (!morph.IsImpulse) continue;

                foreach (var offset in morph.OffsetList)
                {
                    PmxImpulseMorph mo = offset as PmxImpulseMorph;
                    if (mo == null) continue;

                    mo.UpdateZeroFlag();
                }
            }
        }

        /// <summary>
        /// 頂点モーフ用
        /// </summary>
        /// <param name="pmx"></param>
        private void CreateVertexOffset(Pmx pmx)
        {
            // The conversion table is derived from the offsets just created, so the two must be
            // built in this order.
            VertexOffset = VertexOffsetData.CreateVertexOffsets(pmx);
            VertexToOffsetTable = VertexOffsetData.CreateIndexConvertTable(pmx, VertexOffset);

        }
        /// <summary>
        /// UVモーフ
        /// </summary>
        /// <param name="pmx"></param>
        private void CreateUVOffset(Pmx pmx)
        {
            // デフォルト値
            UVOffset = new UVMorphOffset(pmx);
        }

        #endregion

        #region 初期化用

        /// <summary>
        /// 変化クリア
        /// </summary>
        public void Clear()
        {
            //頂点
            for (int j = 0; j < VertexOffset.Length; j++)
            {
                // Resets every accumulator so that Transform sums from scratch. Vertex and UV
                // entries are cleared through their own OffsetClear.
                VertexOffset[j].OffsetClear();
            }
            UVOffset.OffsetClear();

            //ボーン
            for (int j = 0; j < TranslateOffset.Length; j++)
            {
                // Vector3 and Quaternion are structs, so writing fields of array elements changes
                // the stored values in place.
                TranslateOffset[j].X = 0.0f;
                TranslateOffset[j].Y = 0.0f;
                TranslateOffset[j].Z = 0.0f;

                // (0,0,0,1) is the identity rotation, the neutral start for the products built in
                // UpdateOffset_Bone.
                RotateOffset[j].X = 0.0f;
                RotateOffset[j].Y = 0.0f;
                RotateOffset[j].Z = 0.0f;
                RotateOffset[j].W = 1.0f;
            }
            IsTransformedBone = false;

            //material
            for (int i = 0; i < MaterialMulOffset.Length; i++)
            {
                // Each Mul entry is cleared with the Mul op so that later Mul calls start from a
                // neutral factor; the Add entries below use the Add op.
                MaterialMulOffset[i].Clear(PmxMaterialMorph.OpType.Mul);
            }
            for (int i = 0; i < MaterialAddOffset.Length; i++)
            {
                MaterialAddOffset[i].Clear(PmxMaterialMorph.OpType.Add);
            }
            IsTransformedMaterial = false;

            //剛体
            for (int i = 0; i < ImpulseOffset.Length; i++)
            {
                // ImpulseInfo is a struct, so calling Clear on the array element resets the stored
                // value itself.
                ImpulseOffset[i].Clear();
            }
        }
        /// <summary>
        /// モーフの値を指定する
        /// </summary>
        /// <param name="val"></param>
        public void UpdateMorphValue(float[] val, Dictionary<int, int> extTable = null)
        {
            // Only the overlapping prefix is copied: extra entries in val are ignored, and entries
            // of MorphValue past val.Length keep their old weights. Example: with 10 morphs and 4
            // values, only indices 0 to 3 are written.
            int min = Math.Min(MorphValue.Length, val.Length);
            for (int i = 0; i < min; i++)
            {
                // extTableの指定があったらそれを参照して書き込まないように
                if (extTable != null && extTable.ContainsKey(i) && extTable[i] == 0) continue;

                // An index found in extTable with value 0 is skipped and keeps its old weight; a
                // missing key or any other value lets the write happen.
                MorphValue[i] = val[i];
            }
        }

        /// <summary>
        /// Zeroes every weight without resizing the array.
        /// </summary>
        public void ClearMorphValue()
        {
            for (int i = 0; i < MorphValue.Length; i++)
            {
                MorphValue[i] = 0.0f;
            }
        }
        #endregion





        #region 変形処理

        /// <summary>
        /// 設定された頂点モーフで、頂点を変形する
        /// </summary>
        public void Transform()
        {
            //変化クリア
            Clear();

            // Clear has already run, so the results depend only on the current MorphValue. Only
            // indices present in both MorphValue and Pmx.MorphList are processed.
            int pmx_morph = Pmx.MorphList.Count;
            if (Pmx == null || pmx_morph <= 0) return;

            // 変更が被りうるのでグループを先に

            int val_num = Math.Min(MorphValue.Length, pmx_morph);
            // First pass: flip morphs, including flips reached through a group, overwrite weights
            // of their targets in MorphValue before any offset is added, so the second pass uses
            // the selected weights. Because this loop reads MorphValue[i] as it goes, a target at
            // a later index is also read with its rewritten weight within this pass.
            for (int i = 0; i < val_num; i++)
            {
                float val = MorphValue[i];
                PmxMorph morph = Pmx.MorphList[i];

                if (morph.IsFlip) UpdateOffset_Flip(morph, val);
                if (morph.IsGroup)
                {
                    for (int j = 0; j < morph.OffsetList.Count; j++)
                    {
                        var os = morph.OffsetList[j] as PmxGroupMorph;
                        if (os == null) continue;

                        int gIndex = os.Index;
                        if (!Pmx.MorphList.InRange(gIndex)) continue;

                        var gm = Pmx.MorphList[gIndex];
                        // A flip inside a group is evaluated at the group weight times the
                        // member's Ratio. Example: a group weight of 0.5 with Ratio 0.8 evaluates
                        // the flip at 0.4.
                        if (gm.IsFlip) UpdateOffset_Flip(gm, val * os.Ratio);
                    }
                }
            }

            // Second pass: each morph goes to one handler, the first whose kind flag matches, in
            // the order vertex, UV, bone, impulse, material, group. A morph that is used directly
            // and also inside a group is therefore applied twice: once here with its own weight
            // and once through the group.
            for (int i = 0; i < val_num; i++)
            {
                float val = MorphValue[i];
                PmxMorph morph = Pmx.MorphList[i];

                //個々の頂点変化量
                if (morph.IsVertex)
                {
                    UpdateOffset_Vertex(morph, val);
                    continue;
                }

                if (morph.IsUV)
                {
                    // Zero-weight UV morphs add nothing and are skipped before the handler is
                    // called.
                    if (val == 0.0f) continue; // UVはvalが0以外でも動作していなかったみたい
                    UpdateOffset_UV(morph, val);
                    continue;
                }

                //個々のボーン変化量
                if (morph.IsBone)
                {
                    UpdateOffset_Bone(morph, val);
                    continue;
                }

                if (morph.IsImpulse)
                {
                    UpdateOffset_Impulse(morph, val);
                    continue;
                }

                if (morph.IsMaterial)
                {
                    UpdateOffset_Material(morph, val);
                    continue;
                }

                if (morph.IsGroup)
                {
                    UpdateOffset_Group(morph, val);
                    continue;
                }
            }

        }


        #region モーフ種類ごと

        /// <summary>
        /// 頂点モーフ
        /// </summary>
        /// <param name="morph"></param>
        private void UpdateOffset_Vertex(PmxMorph morph, float val)
        {
            // A zero weight adds nothing. Weight 1 adds the offsets unscaled; any other weight
            // scales each offset, with no clamping. Example: val 0.5 with offset (0,2,0) adds
            // (0,1,0), and val -1 subtracts it.
            if (val == 0.0f) return;

            if (val == 1.0f)
            {
                for (int j = 0; j < morph.OffsetList.Count; j++)
                {
                    PmxVertexMorph offset = morph.OffsetList[j] as PmxVertexMorph;
                    if (offset == null) continue;
                    int id = offset.Index;
                    // offset.Index indexes the table directly. Vertices with a negative table
                    // entry have no buffer slot and are skipped.
                    if (VertexToOffsetTable[id] < 0) continue;
                    VertexOffset[VertexToOffsetTable[id]].Offset += offset.Offset;
                }
            }
            else
            {
                for (int j = 0; j < morph.OffsetList.Count; j++)
                {
                    PmxVertexMorph offset = morph.OffsetList[j] as PmxVertexMorph;
                    if (offset == null) continue;
                    int id = offset.Index;
                    if (VertexToOffsetTable[id] < 0) continue;
                    VertexOffset[VertexToOffsetTable[id]].Offset += val * offset.Offset;
                }
            }
        }
        /// <summary>
        /// Kind selects one of five buffers and its index table. Each offset's Index is mapped
        /// through that table, and a negative result is skipped. A kind outside Uv and Uva1 to Uva4
        /// changes nothing.
        /// </summary>
        private void UpdateOffset_UV(PmxMorph morph, float val)
        {
            if (val == 0.0f) return;

            switch (morph.Kind)
            {
                case PmxMorph.OffsetKind.Uv:
                    if (val == 1.0f)
                    {
                        for (int j = 0; j < morph.OffsetList.Count; j++)
                        {
                            PmxUVMorph offset = morph.OffsetList[j] as PmxUVMorph;
                            if (offset == null) continue;
                            int id = UVOffset.UVToTable[offset.Index];
                            if (id < 0) continue;
                            UVOffset.UV[id].Offset += offset.Offset;
                        }
                    }
                    else
                    {
                        for (int j = 0; j < morph.OffsetList.Count; j++)
                        {
                            PmxUVMorph offset = morph.OffsetList[j] as PmxUVMorph;
                            if (offset == null) continue;
                            int id = UVOffset.UVToTable[offset.Index];
                            if (id < 0) continue;
                            UVOffset.UV[id].Offset += val * offset.Offset;
                        }
                    }
                    break;
                // Uva1 through Uva4 repeat the same pattern as Uv, each against its own UVA buffer
                // and table.
                case PmxMorph.OffsetKind.Uva1:
                    if (val == 1.0f)
                    {
                        for (int j = 0; j < morph.OffsetList.Count; j++)
                        {
                            PmxUVMorph offset = morph.OffsetList[j] as PmxUVMorph;
                            if (offset == null) continue;
                            int id = UVOffset.UVA1ToTable[offset.Index];
                            if (id < 0) continue;
                            UVOffset.UVA1[id].Offset += offset.Offset;
                        }
                    }
                    else
                    {
                        for (int j = 0; j < morph.OffsetList.Count; j++)
                        {
                            PmxUVMorph offset = morph.OffsetList[j] as PmxUVMorph;
                            if (offset == null) continue;
                            int id = UVOffset.UVA1ToTable[offset.Index];
                            if (id < 0) continue;
                            UVOffset.UVA1[id].Offset += val * offset.Offset;
                        }
                    }
                    break;
                case PmxMorph.OffsetKind.Uva2:
                    if (val == 1.0f)
                    {
                        for (int j = 0; j < morph.OffsetList.Count; j++)
                        {
                            PmxUVMorph offset = morph.OffsetList[j] as PmxUVMorph;
                            if (offset == null) continue;
                            int id = UVOffset.UVA2ToTable[offset.Index];
                            if (id < 0) continue;
                            UVOffset.UVA2[id].Offset += offset.Offset;
                        }
                    }
                    else
                    {
                        for (int j = 0; j < morph.OffsetList.Count; j++)
                        {
                            PmxUVMorph offset = morph.OffsetList[j] as PmxUVMorph;
                            if (offset == null) continue;
                            int id = UVOffset.UVA2ToTable[offset.Index];
                            if (id < 0) continue;
                            UVOffset.UVA2[id].Offset += val * offset.Offset;
                        }
                    }
                    break;
                case PmxMorph.OffsetKind.Uva3:
                    if (val == 1.0f)
                    {
                        for (int j = 0; j < morph.OffsetList.Count; j++)
                        {
                            PmxUVMorph offset = morph.OffsetList[j] as PmxUVMorph;
                            if (offset == null) continue;
                            int id = UVOffset.UVA3ToTable[offset.Index];
                            if (id < 0) continue;
                            UVOffset.UVA3[id].Offset += offset.Offset;
                        }
                    }
                    else
                    {
                        for (int j = 0; j < morph.OffsetList.Count; j++)
                        {
                            PmxUVMorph offset = morph.OffsetList[j] as PmxUVMorph;
                            if (offset == null) continue;
                            int id = UVOffset.UVA3ToTable[offset.Index];
                            if (id < 0) continue;
                            UVOffset.UVA3[id].Offset += val * offset.Offset;
                        }
                    }
                    break;


                case PmxMorph.OffsetKind.Uva4:
                    if (val == 1.0f)
                    {
                        for (int j = 0; j < morph.OffsetList.Count; j++)
                        {
                            PmxUVMorph offset = morph.OffsetList[j] as PmxUVMorph;
                            if (offset == null) continue;
                            int id = UVOffset.UVA4ToTable[offset.Index];
                            if (id < 0) continue;
                            UVOffset.UVA4[id].Offset += offset.Offset;
                        }
                    }
                    else
                    {
                        for (int j = 0; j < morph.OffsetList.Count; j++)
                        {
                            PmxUVMorph offset = morph.OffsetList[j] as PmxUVMorph;
                            if (offset == null) continue;
                            int id = UVOffset.UVA4ToTable[offset.Index];
                            if (id < 0) continue;
                            UVOffset.UVA4[id].Offset += val * offset.Offset;
                        }
                    }
                    break;
            }

        }
        /// <summary>
        /// Translations are summed with the weight applied. Rotations are composed by
        /// right-multiplication, so with several morphs on one bone the list order matters, because
        /// quaternion products do not commute. offset.Index is used directly, so it must be a valid
        /// bone index.
        /// </summary>
        private void UpdateOffset_Bone(PmxMorph morph, float val)
        {
            if (val == 0.0f) return;

            if (val == 1.0f)
            {
                for (int j = 0; j < morph.OffsetList.Count; j++)
                {
                    PmxBoneMorph offset = morph.OffsetList[j] as PmxBoneMorph;
                    if (offset == null) continue;

                    //移動
                    TranslateOffset[offset.Index] += offset.Translation;

                    //回転
                    RotateOffset[offset.Index] = RotateOffset[offset.Index] * offset.Rotaion;

                    IsTransformedBone = true;
                }
            }
            else
            {
                // A partial weight scales the translation and slerps from identity toward the
                // offset rotation by val. The product is normalized to keep a unit quaternion.
                // Example: val 0.5 on a 90 degree turn about Y contributes 45 degrees.
                for (int j = 0; j < morph.OffsetList.Count; j++)
                {
                    PmxBoneMorph offset = morph.OffsetList[j] as PmxBoneMorph;
                    if (offset == null) continue;

                    //移動
                    TranslateOffset[offset.Index] += val * offset.Translation;

                    //回転
                    RotateOffset[offset.Index] = Quaternion.Normalize(
                        RotateOffset[offset.Index] * Quaternion.Slerp(Quaternion.Identity, offset.Rotaion, val));

                    IsTransformedBone = true;
                }
            }

            // ボーンの形は TransformBone で管理するので展開終了後 ver5.cs で展開する
        }
        /// <summary>
        /// A zero weight returns before any buffer changes but still marks materials as
        /// transformed.
        /// </summary>
        private void UpdateOffset_Material(PmxMorph morph, float val)
        {
            if (val == 0.0f)
            {
                // 0.1.3 val = 0の場合はオフセット0として常に有効になるように
                // alpha*1.0 の場合は、isTransformedMaterialの時にマテリアルアルファ値が変わる
                // vertex_shader.txtのPS_OUTPUTのMorphMaterial.AX
                IsTransformedMaterial = true;
                return;
            }
            // Builds a neutral MorphData for the op (Mul cleared, Add cleared) and passes it with
            // the morph's data and val to Inter. The result is combined into the Mul or Add
            // buffer.
            Action<PmxMaterialMorph> a = (dm) =>
            {
                switch (dm.Op)
                {
                    case PmxMaterialMorph.OpType.Mul: // 乗算
                        PmxMaterialMorph.MorphData resultM = new PmxMaterialMorph.MorphData();
                        resultM.Clear(PmxMaterialMorph.OpType.Mul); // 初期化で1倍になるように
                        PmxMaterialMorph.MorphData inter = PmxMaterialMorph.MorphData.Inter(resultM, dm.Data, val);
                        // Index -1 applies the result to every material. Any other out-of-range
                        // index is ignored, and an in-range index changes only that material's
                        // slot.
                        if (dm.Index == -1) // 全体
                        {
                            for (int i = 0; i < MaterialMulOffset.Length; i++)
                            {
                                MaterialMulOffset[i].Mul(inter);
                            }
                            IsTransformedMaterial = true;
                        }
                        else if (MaterialMulOffset.InRange(dm.Index))
                        {
                            MaterialMulOffset[dm.Index].Mul(inter);
                            IsTransformedMaterial = true;
                        }
                        break;
                    case PmxMaterialMorph.OpType.Add: // 加算
                        PmxMaterialMorph.MorphData resultA = new PmxMaterialMorph.MorphData();
                        resultA.Clear(PmxMaterialMorph.OpType.Add);
                        PmxMaterialMorph.MorphData interA = 
                            PmxMaterialMorph.MorphData.Inter(resultA, dm.Data, val);
                        if (dm.Index == -1) // 全体
                        {
                            for (int i = 0; i < MaterialAddOffset.Length; i++)
                            {
                                MaterialAddOffset[i].Add(interA);
                            }
                            IsTransformedMaterial = true;
                        }
                        else if (MaterialAddOffset.InRange(dm.Index))
                        {
                            MaterialAddOffset[dm.Index].Add(interA);
                            IsTransformedMaterial = true;
                        }
                        break;
                }
                IsTransformedMaterial = true;
            };
            for (int j = 0; j < morph.OffsetList.Count; j++)
            {
                var offset = morph.OffsetList[j] as PmxMaterialMorph;
                if (offset == null) continue;
                a(offset);
            }
        }

        /// <summary>
        /// グループモーフ
        /// </summary>
        /// <param name="morph"></param>
        /// <param name="val"></param>
        private void UpdateOffset_Group(PmxMorph morph, float val)
        {
            // Each member with a valid morph index is sent to its kind's handler with weight val
            // times Ratio. Group and flip members match none of the branches, so only one level of
            // grouping is expanded here.
            for (int j = 0; j < morph.OffsetList.Count; j++)
            {
                PmxGroupMorph offset = morph.OffsetList[j] as PmxGroupMorph;
                if (offset == null) continue;

                int gj = offset.Index;
                if (!Pmx.MorphList.InRange(gj)) continue;

                PmxMorph gMorph = Pmx.MorphList[gj];

                if (gMorph.IsVertex) UpdateOffset_Vertex(gMorph, val * offset.Ratio);
                else if (gMorph.IsUV) UpdateOffset_UV(gMorph, val * offset.Ratio);
                else if (gMorph.IsBone) UpdateOffset_Bone(gMorph, val * offset.Ratio);
                else if (gMorph.IsImpulse) UpdateOffset_Impulse(gMorph, val * offset.Ratio);
                else if (gMorph.IsMaterial) UpdateOffset_Material(gMorph, val * offset.Ratio);
            }
        }
        /// <summary>
        /// フリップ
        /// </summary>
        /// <param name="morph"></param>
        /// <param name="val"></param>
        private void UpdateOffset_Flip(PmxMorph morph, float val)
        {
            // The weight range 0 to 1 is split into Count+1 bands: the lowest band selects
            // nothing, and band k selects offset k-1. Example with 3 offsets: length is 4, val 0.2
            // gives (int)0.8 - 1 = -1 (none), val 0.3 gives (int)1.2 - 1 = 0 (first), and val 1 or
            // more selects the last.
            if (morph.OffsetList.Count <= 0) return;
            var length = morph.OffsetList.Count + 1; // ここでは全部の数
            int index = (int)(length * val) - 1; // -1ならゼロ、0以上なら1個以上適用値なので
            // 0以下を切り離すとあかんのか？ClipValの有るやつでは0以下を切るんだからええやろ…
            if (val <= 0f)
            {
                index = -1; // 0.0以下の場合は無効に
            }
            else if (val >= 1f)
            {
                index = morph.OffsetList.Count - 1; // 1.0以上の場合はmaxに固定
            }

            // 該当するフリップを適用するようにする
            if (morph.OffsetList.InRange(index))
            {
                var os = morph.OffsetList[index] as PmxGroupMorph;
                if (os != null && MorphValue.InRange(os.Index))
                {
                    // The target weight is replaced with the member's Ratio, not added to.
                    // MorphValue is not reset by Transform, so this value stays until the caller
                    // sets weights again.
                    MorphValue[os.Index] = os.Ratio;
                }
            }
        }
        /// <summary>
        /// Offsets with an out-of-range body index are skipped. An offset whose ZeroFlag is false
        /// adds its weighted Velocity and Torque to the local or non-local fields according to
        /// Local. An offset with ZeroFlag true adds nothing but sets ClearForce.
        /// </summary>
        private void UpdateOffset_Impulse(PmxMorph morph, float val)
        {
            if (val == 0.0f) return;

            if (val == 1.0f)
            {
                for (int j = 0; j < morph.OffsetList.Count; j++)
                {
                    PmxImpulseMorph offset = morph.OffsetList[j] as PmxImpulseMorph;
                    if (offset == null) continue;
                    if (!ImpulseOffset.InRange(offset.Index)) continue;

                    if (!offset.ZeroFlag)
                    {
                        if (offset.Local)
                        {
                            ImpulseOffset[offset.Index].LocalImpulse += offset.Velocity;
                            ImpulseOffset[offset.Index].LocalTorque += offset.Torque;
                        }
                        else
                        {
                            ImpulseOffset[offset.Index].Impulse += offset.Velocity;
                            ImpulseOffset[offset.Index].Torque += offset.Torque;
                        }
                    }
                    // ClearForce is OR-ed, so once any offset in the pass sets it, it stays set
                    // until Clear. Enable marks the body as touched even when nothing was added.
                    ImpulseOffset[offset.Index].ClearForce |= offset.ZeroFlag;
                    ImpulseOffset[offset.Index].Enable = true;
                }
            }
            else
            {
                for (int j = 0; j < morph.OffsetList.Count; j++)
                {
                    PmxImpulseMorph offset = morph.OffsetList[j] as PmxImpulseMorph;
                    if (offset == null) continue;
                    if (!ImpulseOffset.InRange(offset.Index)) continue;

                    if (!offset.ZeroFlag)
                    {
                        if (offset.Local)
                        {
                            ImpulseOffset[offset.Index].LocalImpulse += val * offset.Velocity;
                            ImpulseOffset[offset.Index].LocalTorque += val * offset.Torque;
                        }
                        else
                        {
                            ImpulseOffset[offset.Index].Impulse += val * offset.Velocity;
                            ImpulseOffset[offset.Index].Torque += val * offset.Torque;
                        }
                    }
                    ImpulseOffset[offset.Index].ClearForce |= offset.ZeroFlag;
                    ImpulseOffset[offset.Index].Enable = true;
                }
            }
        }

        #endregion



        #region 結果反映


        /// <summary>
        /// 変化した座標を反映する
        /// </summary>
        public void UpdateVertex(List<PmxVertex> vertexList, List<PmxVertex> orgList, bool onlyVertex = false)
        {
            //頂点
            for (int j = 0; j < this.VertexOffset.Length; j++)
            {
                // Each slot writes the orgList value plus its offset, so slots with a zero offset
                // are returned to the orgList position. Vertices without a slot are left as they
                // are. Both lists must cover every Index in the buffers.
                int vj = this.VertexOffset[j].Index;

                vertexList[vj].Position = orgList[vj].Position + VertexOffset[j].Offset;
            }

            // With onlyVertex set, UV and additional UV values are left unchanged.
            if (onlyVertex) return;

            for (int i = 0; i < this.UVOffset.UV.Length; i++)
            {
                // Only the X and Y components of UV are rewritten, each from orgList plus the
                // summed offset.
                vertexList[UVOffset.UV[i].Index].UV.X = orgList[UVOffset.UV[i].Index].UV.X + UVOffset.UV[i].Offset.X;
                vertexList[UVOffset.UV[i].Index].UV.Y = orgList[UVOffset.UV[i].Index].UV.Y +UVOffset.UV[i].Offset.Y;
            }
            for (int i = 0; i < this.UVOffset.UVA1.Length; i++)
            {
                int index = UVOffset.UVA1[i].Index;
                // UVA[0] to UVA[3] receive the UVA1 to UVA4 buffers, each from the orgList value
                // plus its offset.
                vertexList[index].UVA[0] = orgList[index].UVA[0] + UVOffset.UVA1[i].Offset;
            }
            for (int i = 0; i < this.UVOffset.UVA2.Length; i++)
            {
                int index = UVOffset.UVA2[i].Index;
                vertexList[index].UVA[1] = orgList[index].UVA[1] + UVOffset.UVA2[i].Offset;
            }
            for (int i = 0; i < this.UVOffset.UVA3.Length; i++)
            {
                int index = UVOffset.UVA3[i].Index;
                vertexList[index].UVA[2] = orgList[index].UVA[2] + UVOffset.UVA3[i].Offset;
            }
            for (int i = 0; i < this.UVOffset.UVA4.Length; i++)
            {
                int index = UVOffset.UVA4[i].Index;
                vertexList[index].UVA[3] = orgList[index].UVA[3] + UVOffset.UVA4[i].Offset;
            }
        }
        /// <summary>
        /// 変化したボーンを反映する
        /// </summary>
        /// <param name="bone"></param>
        public void UpdateBone(TransformBoneData[] bone)
        {
            // Copies up to the shorter of the two lengths and replaces the morph fields rather
            // than adding to them. Bones no morph touched receive a zero translation and the
            // identity rotation.
            int bLength = Math.Min(bone.Length, this.TranslateOffset.Length);
            for (int i = 0; i < bLength; i++)
            {
                bone[i].MorphTranslation = TranslateOffset[i];
                bone[i].MorphRotation = RotateOffset[i];
            }
        }
        #endregion



        #endregion

        #region 格納用クラス
        /// <summary>
        /// Holds five offset buffers (UV and UVA1 to UVA4), each paired with a table that maps a
        /// vertex index to a slot or a negative value. The parameterless constructor leaves every
        /// array empty, so OffsetClear and the loops in UpdateVertex do nothing until CreateTable
        /// runs.
        /// </summary>
        public class UVMorphOffset
        {
            public UVOffsetData[] UV { get; set; }
            public int[] UVToTable { get; set; }
            public UVOffsetData[] UVA1 { get; set; }
            public UVOffsetData[] UVA2 { get; set; }
            public UVOffsetData[] UVA3 { get; set; }
            public UVOffsetData[] UVA4 { get; set; }
            public int[] UVA1ToTable { get; set; }
            public int[] UVA2ToTable { get; set; }
            public int[] UVA3ToTable { get; set; }
            public int[] UVA4ToTable { get; set; }

            public UVMorphOffset()
            {
                UV = new UVOffsetData[0];
                UVA1 = new UVOffsetData[0];
                UVA2 = new UVOffsetData[0];
                UVA3 = new UVOffsetData[0];
                UVA4 = new UVOffsetData[0];
                UVToTable = new int[0];
                UVA1ToTable = new int[0];
                UVA2ToTable = new int[0];
                UVA3ToTable = new int[0];
                UVA4ToTable = new int[0];
            }
            public UVMorphOffset(Pmx pmx) : this()
            {
                CreateTable(pmx);
            }
            public void CreateTable(Pmx pmx)
            {
                // vmd割り当ての粒度が頂点なのでこうしてみる
                UV = UVOffsetData.CreateUVOffsets(pmx, PmxMorph.OffsetKind.Uv); // 0だけkind=3
                // Each table is derived from the buffer created just before it, so every pair must
                // be built in this order.
                UVToTable = UVOffsetData.CreateIndexConvertTable(pmx, UV);
                UVA1 = UVOffsetData.CreateUVOffsets(pmx, PmxMorph.OffsetKind.Uva1);
                UVA1ToTable = UVOffsetData.CreateIndexConvertTable(pmx, UVA1);
                UVA2 = UVOffsetData.CreateUVOffsets(pmx, PmxMorph.OffsetKind.Uva2);
                UVA2ToTable = UVOffsetData.CreateIndexConvertTable(pmx, UVA2);
                UVA3 = UVOffsetData.CreateUVOffsets(pmx, PmxMorph.OffsetKind.Uva3);
                UVA3ToTable = UVOffsetData.CreateIndexConvertTable(pmx, UVA3);
                UVA4 = UVOffsetData.CreateUVOffsets(pmx, PmxMorph.OffsetKind.Uva4);
                UVA4ToTable = UVOffsetData.CreateIndexConvertTable(pmx, UVA4);
            }
            /// <summary>
            /// Clears the offsets of all five buffers before a pass, leaving each entry's Index and
            /// the tables unchanged.
            /// </summary>
            public void OffsetClear()
            {
                for (int j = 0; j < this.UV.Length; j++)
                {
                    UV[j].OffsetClear();
                }
                for (int j = 0; j < this.UVA1.Length; j++)
                {
                    UVA1[j].OffsetClear();
                }
                for (int j = 0; j < this.UVA2.Length; j++)
                {
                    UVA2[j].OffsetClear();
                }
                for (int j = 0; j < this.UVA3.Length; j++)
                {
                    UVA3[j].OffsetClear();
                }
                for (int j = 0; j < this.UVA4.Length; j++)
                {
                    UVA4[j].OffsetClear();
                }
            }

        }

        // 剛体フォース
        public struct ImpulseInfo
        {
            /// <summary>
            /// Set by UpdateOffset_Impulse for each body that an impulse offset reached in the
            /// pass.
            /// </summary>
            public bool Enable; //セットされたかのフラグ
            /// <summary>
            /// Set when any offset with ZeroFlag reached this body; such offsets add no force
            /// themselves.
            /// </summary>
            public bool ClearForce; //直前のフォース値を無視して、加算をしない
            /// <summary>
            /// Offsets with Local set go into LocalImpulse and LocalTorque; the others go into
            /// Impulse and Torque.
            /// </summary>
            public Vector3 Impulse;
            public Vector3 Torque;
            public Vector3 LocalImpulse;
            public Vector3 LocalTorque;
            /// <summary>
            /// Returns the entry to the untouched state that Transform starts from through Clear.
            /// </summary>
            public void Clear()
            {
                Enable = false;
                ClearForce = false;
                Impulse = Vector3.Zero;
                Torque = Vector3.Zero;
                LocalImpulse = Vector3.Zero;
                LocalTorque = Vector3.Zero;
            }
        }
        #endregion
    }
}
