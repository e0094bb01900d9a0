/*
 * Keeps an undo and redo history for the bone offsets (translation, rotation, scale) and morph
 * ratios that a PMXDrawTransform applies to a model. m_curState holds the last recorded value of
 * every bone and morph; each SetUndo_* method compares it with the live values in ParentDraw,
 * wraps the differences in an UndoItem subclass inside a TransUndoBuffer, registers that buffer,
 * and then brings m_curState up to date. Each item stores a value before the change (Pre*) and a
 * value after it. Event_AfterUndoRedo writes only the Pre* values back into the model and into
 * m_curState. GetRedoBuffer clones an item and swaps the two values, so the same handler moves the
 * model forward again when it is given that buffer.
 */
using CommonLib.Manager;
using SlimDX;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PmxViewForm {
    using PmxEditor;
    using CP = PmxLib.CP;


    /// <summary>
    /// ボーン・モーフの補正値変更のためのアンドゥー管理
    /// </summary>
    class TransformUndoManager : UndoManager<TransformUndoManager.TransUndoBuffer> {

        /// <summary>
        /// アンドゥー内容の種類
        /// </summary>
        public enum UndoItemType {
            /// <summary>
            /// リセット
            /// </summary>
            Reset,

            /// <summary>
            /// ボーンリセット
            /// </summary>
            BoneReset,

            /// <summary>
            /// モーフリセット
            /// </summary>
            MorphReset,

            /// <summary>
            /// 変化情報
            /// </summary>
            Changed,

            /// <summary>
            /// ボーン変化情報
            /// </summary>
            ChangedBones,

            /// <summary>
            /// モーフ変化情報
            /// </summary>
            ChangedMorphs,

            /// <summary>
            /// ボーン情報
            /// </summary>
            Bone,

            /// <summary>
            /// ボーン移動情報
            /// </summary>
            BoneTranslation,

            /// <summary>
            /// ボーン回転
            /// </summary>
            BoneRotation,

            /// <summary>
            /// ボーンスケール
            /// </summary>
            BoneScale,

            /// <summary>
            /// モーフ
            /// </summary>
            Morph,
        }

        /// <summary>
        /// アンドゥー・リドゥー内容の基本管理クラス
        /// </summary>
        public abstract class UndoItem : ICloneable {

            /// <summary>
            /// 項目の指定番号
            /// </summary>
            public int Index;

            /// <summary>
            /// 項目の種類
            /// </summary>
            public abstract UndoItemType ItemType { get; }

            /// <summary>
            /// アンドゥー・リドゥー情報を入れ替えする
            /// </summary>
            public abstract void Swap();

            /// <summary>
            /// 複製
            /// </summary>
            /// <returns></returns>
            public abstract object Clone();
        }

        /// <summary>
        /// リセットのアンドゥー管理
        /// </summary>
        public class ResetUndoItem : UndoItem {
            /// <summary>
            /// ボーンリセット
            /// </summary>
            public BoneResetUndoItem Bone;

            /// <summary>
            /// モーフリセット
            /// </summary>
            public MorphResetUndoItem Morph;

            /// <summary>
            /// 種類を取得
            /// </summary>
            public override UndoItemType ItemType { get { return UndoItemType.Reset; } }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public ResetUndoItem() {
                // Both halves are created here, so a fresh reset item collects and restores bones
                // and morphs together. The copy constructor can leave either half null, and every
                // method below checks for that.
                Bone = new BoneResetUndoItem();
                Morph = new MorphResetUndoItem();
            }

            /// <summary>
            /// コピーするコンストラクタ
            /// </summary>
            /// <param name="item">コピー元</param>
            public ResetUndoItem(ResetUndoItem item) {
                // Deep copy: each half is cloned rather than shared. Swapping the clone in
                // GetRedoBuffer therefore cannot change the item that is already held in the undo
                // history. A half that is null in the source stays null in the copy.
                Index = item.Index;
                if (item.Bone != null) {
                    Bone = (BoneResetUndoItem)item.Bone.Clone();
                }
                if (item.Morph != null) {
                    Morph = (MorphResetUndoItem)item.Morph.Clone();
                }
            }

            /// <summary>
            /// アンドゥー・リドゥー情報を入れ替えする
            /// </summary>
            public override void Swap() {
                // Swaps both halves in place, so after this call every Pre field holds the value
                // the reset produced. For a reset item that value is the default one.
                if (Bone != null) {
                    Bone.Swap();
                }
                if (Morph != null) {
                    Morph.Swap();
                }
            }

            /// <summary>
            /// 複製
            /// </summary>
            /// <returns></returns>
            public override object Clone() {
                return new ResetUndoItem(this);
            }

            /// <summary>
            /// 状態を設定
            /// </summary>
            /// <param name="state"></param>
            /// <returns></returns>
            public bool Collect(PMXDrawTransform.BackupParameter state) {
                // The operator is `|=` and not `||`, so Morph.Collect runs even when Bone.Collect
                // has already returned true. Both halves are always filled. The result is true
                // when either half found a bone or morph that differs from its default.
                bool changed = false;
                if (Bone != null) {
                    changed = Bone.Collect(state);
                }
                if (Morph != null) {
                    changed |= Morph.Collect(state);
                }
                return changed;
            }

            /// <summary>
            /// 補正値をアンドゥー位置へ更新
            /// </summary>
            /// <param name="trans"></param>
            /// <param name="rate"></param>
            /// <param name="state"></param>
            public void UpdateTransform(TransformModel trans, float[] rate, PMXDrawTransform.BackupParameter state) {
                // Bones are restored before morphs. The two halves touch separate arrays, so the
                // order does not change the result. A null half is skipped, and only the other
                // half is restored.
                if (Bone != null) {
                    Bone.UpdateTransform(trans, state);
                }
                if (Morph != null) {
                    Morph.UpdateTransform(rate, state);
                }
            }
        }

        /// <summary>
        /// ボーンリセットのアンドゥー管理
        /// </summary>
        public class BoneResetUndoItem : UndoItem {
            /// <summary>
            /// ボーン設定
            /// </summary>
            public BoneUndoItem[] Transform;

            /// <summary>
            /// 種類を取得
            /// </summary>
            public override UndoItemType ItemType { get { return UndoItemType.BoneReset; } }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public BoneResetUndoItem() {
            }

            /// <summary>
            /// コピーするコンストラクタ
            /// </summary>
            /// <param name="item">コピー元</param>
            public BoneResetUndoItem(BoneResetUndoItem item) {
                // CP.CloneArray copies the BoneUndoItem array, so a swap on the copy acts on
                // separate entries. A null Transform in the source stays null.
                Index = item.Index;
                if (item.Transform != null) {
                    Transform = CP.CloneArray(item.Transform);
                }
            }

            /// <summary>
            /// アンドゥー・リドゥー情報を入れ替えする
            /// </summary>
            public override void Swap() {
                // Transform is null until Collect runs. Swap on a never-collected item does
                // nothing.
                if(Transform == null) {
                    return;
                }
                for (int i = 0; i < Transform.Length; i++) {
                    Transform[i].Swap();
                }
            }

            /// <summary>
            /// 複製
            /// </summary>
            /// <returns></returns>
            public override object Clone() {
                return new BoneResetUndoItem(this);
            }

            /// <summary>
            /// 状態を設定
            /// </summary>
            /// <param name="state"></param>
            /// <returns></returns>
            public bool Collect(PMXDrawTransform.BackupParameter state) {
                // Only bones whose recorded state differs from the rest pose are captured. The
                // loop runs over the length of state.Translations and reads Rotations and Scales
                // at the same index. Example: with three bones where only bone 1 has translation
                // (0,2,0), Transform ends up as one entry. That entry has Index 1, PreTranslation
                // (0,2,0), and post values of zero translation, identity rotation and unit scale.
                int count = state.Translations.Length;
                List<BoneUndoItem> list = new List<BoneUndoItem>(count);
                // Unit scale (1,1,1), the rest value for scale. A bone counts as unchanged only
                // when it has zero translation, identity rotation and this scale.
                Vector3 dummy = new Vector3(1, 1, 1);
                for (int i = 0; i < count; i++) {
                    if (state.Translations[i] != Vector3.Zero || state.Rotations[i] != Quaternion.Identity || state.Scales[i] != dummy) {
                        BoneUndoItem bitem = new BoneUndoItem();
                        // ClearValue sets the post-change values to the rest pose. Pre then
                        // receives the current offsets. Undoing writes back the offsets, and the
                        // swapped redo copy writes the rest pose again.
                        bitem.ClearValue();
                        bitem.Index = i;
                        // 状態に現在の補正値を設定。
                        bitem.PreTranslation = state.Translations[i];
                        bitem.PreRotation = state.Rotations[i];
                        bitem.PreScale = state.Scales[i];
                        // 値が変化している項目をアンドゥー管理対象とする。
                        list.Add(bitem);
                    }
                }
                // Any earlier contents are replaced. When no bone differs from rest, Transform
                // becomes an empty array, not null, and the method returns false so the caller can
                // skip registration.
                Transform = list.ToArray();
                return Transform.Length > 0;
            }

            /// <summary>
            /// 補正値をアンドゥー位置へ更新
            /// </summary>
            /// <param name="trans"></param>
            /// <param name="state"></param>
            public void UpdateTransform(TransformModel trans, PMXDrawTransform.BackupParameter state) {
                // Writes each entry's Pre values into the live bone data and into the tracked
                // state. Entries whose index is outside either array are skipped for that array
                // only.
                if (Transform == null) {
                    return;
                }
                for (int i = 0; i < Transform.Length; i++) {
                    BoneUndoItem item = Transform[i];
                    int index = item.Index;
                    // 逆変換した値で補正値を更新
                    if (CP.InRange(trans.Transform, index)) {
                        TransformBoneData t = trans.Transform[index];
                        // The Pre values are passed by reference in the order scale, translation,
                        // rotation, matching the SetTransform signature used here and in
                        // ChangedBonesUndoItem.
                        t.SetTransform(ref item.PreScale, ref item.PreTranslation, ref item.PreRotation);
                    }
                    // 管理状態も更新
                    if (CP.InRange(state.Translations, index)) {
                        // The tracked state is kept equal to what was just written into the model.
                        // The next Changed comparison will then not see the undo itself as a new
                        // edit. Only Translations is range-checked, and Rotations and Scales are
                        // indexed at the same position.
                        state.Translations[index] = item.PreTranslation;
                        state.Rotations[index] = item.PreRotation;
                        state.Scales[index] = item.PreScale;
                    }
                }
            }
        }

        /// <summary>
        /// モーフリセットのアンドゥー管理
        /// </summary>
        public class MorphResetUndoItem : UndoItem {
            /// <summary>
            /// モーフの値
            /// </summary>
            public MorphUndoItem[] Values;

            /// <summary>
            /// 種類を取得
            /// </summary>
            public override UndoItemType ItemType { get { return UndoItemType.MorphReset; } }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public MorphResetUndoItem() {
            }

            /// <summary>
            /// コピーするコンストラクタ
            /// </summary>
            /// <param name="item">コピー元</param>
            public MorphResetUndoItem(MorphResetUndoItem item) {
                // Same deep copy as the bone reset: the MorphUndoItem array is cloned, and null
                // stays null.
                Index = item.Index;
                if (item.Values != null) {
                    Values = CP.CloneArray(item.Values);
                }
            }

            /// <summary>
            /// アンドゥー・リドゥー情報を入れ替えする
            /// </summary>
            public override void Swap() {
                // Nothing to swap before Collect has filled Values.
                if (Values == null) {
                    return;
                }
                for (int i = 0; i < Values.Length; i++) {
                    Values[i].Swap();
                }
            }

            /// <summary>
            /// 複製
            /// </summary>
            /// <returns></returns>
            public override object Clone() {
                return new MorphResetUndoItem(this);
            }

            /// <summary>
            /// 状態を設定
            /// </summary>
            /// <param name="state"></param>
            /// <returns></returns>
            public bool Collect(PMXDrawTransform.BackupParameter state) {
                // Captures every morph whose recorded ratio is not zero. Example: ratios {0, 0.5,
                // 0, 1} give two entries, index 1 with PreValue 0.5 and index 3 with PreValue 1.
                // Both get a post value of 0 from ClearValue.
                int count = state.MorphRatios.Length;
                List<MorphUndoItem> list = new List<MorphUndoItem>(count);
                for (int i = 0; i < count; i++) {
                    // An exact float comparison. Any non-zero ratio, however small, is recorded.
                    if (state.MorphRatios[i] != 0f) {
                        MorphUndoItem mitem = new MorphUndoItem();
                        mitem.ClearValue();
                        mitem.Index = i;
                        // 状態に現在の値を設定。
                        mitem.PreValue = state.MorphRatios[i];
                        // 値が変化している項目をアンドゥー管理対象とする。
                        list.Add(mitem);
                    }
                }
                // An empty array, not null, when every ratio is zero. The false result tells the
                // caller there is nothing to register.
                Values = list.ToArray();
                return Values.Length > 0;
            }

            /// <summary>
            /// モーフの値を更新
            /// </summary>
            /// <param name="rate"></param>
            /// <param name="state"></param>
            public void UpdateTransform(float[] rate, PMXDrawTransform.BackupParameter state) {
                if (Values == null) {
                    return;
                }
                int count = Math.Min(Values.Length, rate.Length);
                for (int i = 0; i < count; i++) {
                    MorphUndoItem item = Values[i];
                    int index = item.Index;
                    // 値を状態へ更新
                    if (CP.InRange(rate, index)) {
                        // The live morph rate array receives the Pre value, and the tracked state
                        // receives the same value on the next line. Each array is range-checked on
                        // its own.
                        rate[index] = item.PreValue;
                    }
                    if (CP.InRange(state.MorphRatios, index)) {
                        state.MorphRatios[index] = item.PreValue;
                    }
                }
            }
        }

        /// <summary>
        /// 変化情報のアンドゥー管理
        /// </summary>
        public class ChangedUndoItem : UndoItem {
            /// <summary>
            /// ボーン変化のアンドゥー情報
            /// </summary>
            public ChangedBonesUndoItem Bone;

            /// <summary>
            /// モーフ変化のアンドゥー情報
            /// </summary>
            public ChangedMorphsUndoItem Morph;

            /// <summary>
            /// 種類を取得
            /// </summary>
            public override UndoItemType ItemType { get { return UndoItemType.Changed; } }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public ChangedUndoItem() {
                // As with ResetUndoItem, both halves exist from the start so one Changed entry can
                // cover bones and morphs at once.
                Bone = new ChangedBonesUndoItem();
                Morph = new ChangedMorphsUndoItem();
            }

            /// <summary>
            /// コピーするコンストラクタ
            /// </summary>
            /// <param name="item">コピー元</param>
            public ChangedUndoItem(ChangedUndoItem item) {
                // Deep copy of both halves through their Clone methods. Swapping a redo copy
                // therefore leaves the stored undo entry intact.
                Index = item.Index;
                if (item.Bone != null) {
                    Bone = (ChangedBonesUndoItem)item.Bone.Clone();
                }
                if (item.Morph != null) {
                    Morph = (ChangedMorphsUndoItem)item.Morph.Clone();
                }
            }

            /// <summary>
            /// アンドゥー・リドゥー情報を入れ替えする
            /// </summary>
            public override void Swap() {
                // Exchanges Pre and post values in both halves, turning an undo entry into its
                // redo counterpart.
                if (Bone != null) {
                    Bone.Swap();
                }
                if (Morph != null) {
                    Morph.Swap();
                }
            }

            /// <summary>
            /// 複製
            /// </summary>
            /// <returns></returns>
            public override object Clone() {
                return new ChangedUndoItem(this);
            }

            /// <summary>
            /// 変化点を収集
            /// </summary>
            /// <param name="trans"></param>
            /// <param name="rate"></param>
            /// <param name="state"></param>
            /// <param name="stateUpdate">アンドゥー管理対象への反映する場合はtrue</param>
            /// <returns></returns>
            public bool Collect(TransformModel trans, float[] rate, PMXDrawTransform.BackupParameter state, bool stateUpdate = true) {
                // stateUpdate is passed to both halves. With false, the differences are collected
                // but m_curState keeps its old values. As in ResetUndoItem, `|=` makes sure the
                // morph half is collected even when the bone half already reported a change.
                bool changed = false;
                if (Bone != null) {
                    // ボーンの変化情報を収集
                    changed = Bone.Collect(trans, state, stateUpdate);
                }
                if (Morph != null) {
                    // モーフの変化情報を収集
                    changed |= Morph.Collect(rate, state, stateUpdate);
                }
                return changed;
            }

            /// <summary>
            /// 補正値をアンドゥー位置へ更新
            /// </summary>
            /// <param name="trans"></param>
            /// <param name="rate"></param>
            /// <param name="state"></param>
            public void UpdateTransform(TransformModel trans, float[] rate, PMXDrawTransform.BackupParameter state) {
                // Each half writes its Pre values into the live data and the tracked state. A half
                // whose Collect found nothing holds an empty array and writes nothing.
                if (Bone != null) {
                    // ボーンの補正値を更新
                    Bone.UpdateTransform(trans, state);
                }
                if (Morph != null) {
                    // モーフの補正値を更新
                    Morph.UpdateTransform(rate, state);
                }
            }
        }

        /// <summary>
        /// ボーン変化のアンドゥー管理
        /// </summary>
        public class ChangedBonesUndoItem : UndoItem {
            /// <summary>
            /// ボーン設定
            /// </summary>
            public BoneUndoItem[] Transform;

            /// <summary>
            /// 種類を取得
            /// </summary>
            public override UndoItemType ItemType { get { return UndoItemType.ChangedBones; } }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public ChangedBonesUndoItem() {
            }

            /// <summary>
            /// コピーするコンストラクタ
            /// </summary>
            /// <param name="item">コピー元</param>
            public ChangedBonesUndoItem(ChangedBonesUndoItem item) {
                // Clones the BoneUndoItem array so redo swaps do not alter the original entries.
                Index = item.Index;
                if (item.Transform != null) {
                    Transform = CP.CloneArray(item.Transform);
                }
            }

            /// <summary>
            /// アンドゥー・リドゥー情報を入れ替えする
            /// </summary>
            public override void Swap() {
                // Guards against a never-collected item whose Transform is still null.
                if (Transform == null) {
                    return;
                }
                for (int i = 0; i < Transform.Length; i++) {
                    Transform[i].Swap();
                }
            }

            /// <summary>
            /// 複製
            /// </summary>
            /// <returns></returns>
            public override object Clone() {
                return new ChangedBonesUndoItem(this);
            }

            /// <summary>
            /// 状態を設定
            /// </summary>
            /// <param name="state"></param>
            /// <returns></returns>
            public bool Collect(TransformModel trans, PMXDrawTransform.BackupParameter state, bool stateUpdate = true) {
                // The shorter of the tracked state and the live model sets the range, so a size
                // mismatch never reads past either array. Example: state with 10 bones and a model
                // with 8 compares bones 0 to 7 only.
                int count = Math.Min(state.Translations.Length, trans.Transform.Length);
                List<BoneUndoItem> list = new List<BoneUndoItem>(count);
                for (int i = 0; i < count; i++) {
                    TransformBoneData f = trans.Transform[i];
                    // A bone is recorded when any of its three components differs from the
                    // recorded state. Unlike the reset collectors, the reference is the last
                    // recorded value, not the rest pose.
                    if (state.Translations[i] != f.Translation || state.Rotations[i] != f.Rotation || state.Scales[i] != f.Scale) {
                        BoneUndoItem titem = new BoneUndoItem();
                        titem.Index = i;
                        // 状態に現在の補正値を設定。
                        titem.PreTranslation = state.Translations[i];
                        titem.PreRotation = state.Rotations[i];
                        titem.PreScale = state.Scales[i];
                        // Both sides are set explicitly, so ClearValue is not needed here.
                        // Example: recorded rotation identity and live rotation q give an entry
                        // with PreRotation identity and Rotation q.
                        titem.Translation = f.Translation;
                        titem.Rotation = f.Rotation;
                        titem.Scale = f.Scale;
                        // 値が変化している項目をアンドゥー管理対象とする。
                        list.Add(titem);
                        // 管理状態を更新
                        if (stateUpdate) {
                            // When stateUpdate is true, the recorded state moves to the live value
                            // right away. A second Collect without further edits then finds
                            // nothing and returns false.
                            state.Translations[i] = f.Translation;
                            state.Rotations[i] = f.Rotation;
                            state.Scales[i] = f.Scale;
                        }
                    }
                }
                // Replaces any earlier contents. An empty array means no bone changed since the
                // last record.
                Transform = list.ToArray();
                return Transform.Length > 0;
            }

            /// <summary>
            /// 補正値をアンドゥー位置へ更新
            /// </summary>
            /// <param name="trans"></param>
            /// <param name="state"></param>
            public void UpdateTransform(TransformModel trans, PMXDrawTransform.BackupParameter state) {
                // Restores the Pre values of each recorded bone. Bones without an entry are left
                // untouched.
                if (Transform == null) {
                    return;
                }
                for (int i = 0; i < Transform.Length; i++) {
                    BoneUndoItem item = Transform[i];
                    int index = item.Index;
                    // 逆変換した値で補正値を更新
                    if (CP.InRange(trans.Transform, index)) {
                        TransformBoneData t = trans.Transform[index];
                        // Writes the before-change offsets into the live bone. Indices outside the
                        // model are skipped.
                        t.SetTransform(ref item.PreScale, ref item.PreTranslation, ref item.PreRotation);
                    }
                    // 管理状態も更新
                    if (CP.InRange(state.Translations, index)) {
                        // Mirrors the restored values into the tracked state so the next Changed
                        // collection compares against what the model now shows.
                        state.Translations[index] = item.PreTranslation;
                        state.Rotations[index] = item.PreRotation;
                        state.Scales[index] = item.PreScale;
                    }
                }
            }
        }

        /// <summary>
        /// モーフ変化のアンドゥー管理
        /// </summary>
        public class ChangedMorphsUndoItem : UndoItem {
            /// <summary>
            /// モーフ値
            /// </summary>
            public MorphUndoItem[] Values;

            /// <summary>
            /// 種類を取得
            /// </summary>
            public override UndoItemType ItemType { get { return UndoItemType.ChangedMorphs; } }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public ChangedMorphsUndoItem() {
            }

            /// <summary>
            /// コピーするコンストラクタ
            /// </summary>
            /// <param name="item">コピー元</param>
            public ChangedMorphsUndoItem(ChangedMorphsUndoItem item) {
                // Clones the MorphUndoItem array so redo swaps act on a separate copy.
                Index = item.Index;
                if (item.Values != null) {
                    Values = CP.CloneArray(item.Values);
                }
            }

            /// <summary>
            /// アンドゥー・リドゥー情報を入れ替えする
            /// </summary>
            public override void Swap() {
                // No values yet means nothing to swap.
                if (Values == null) {
                    return;
                }
                for (int i = 0; i < Values.Length; i++) {
                    Values[i].Swap();
                }
            }

            /// <summary>
            /// 複製
            /// </summary>
            /// <returns></returns>
            public override object Clone() {
                return new ChangedMorphsUndoItem(this);
            }

            /// <summary>
            /// 状態を設定
            /// </summary>
            /// <param name="state"></param>
            /// <returns></returns>
            public bool Collect(float[] rate, PMXDrawTransform.BackupParameter state, bool stateUpdate = true) {
                // Compares up to the shorter of the tracked ratios and the live rate array.
                // Example: recorded 0 and live 0.5 at index 2 produce an entry with PreValue 0 and
                // Value 0.5, and the recorded ratio becomes 0.5 when stateUpdate is true.
                int count = Math.Min(state.MorphRatios.Length, rate.Length);
                List<MorphUndoItem> list = new List<MorphUndoItem>(count);
                for (int i = 0; i < count; i++) {
                    // An exact float comparison: any difference at all counts as a change.
                    if (state.MorphRatios[i] != rate[i]) {
                        MorphUndoItem mitem = new MorphUndoItem();
                        mitem.Index = i;
                        // 状態に現在の値を設定。
                        mitem.PreValue = state.MorphRatios[i];
                        mitem.Value = rate[i];
                        // 値が変化している項目をアンドゥー管理対象とする。
                        list.Add(mitem);
                        // 管理状態を更新
                        if (stateUpdate) {
                            // Commits the live ratio to the tracked state so later collections
                            // only see newer edits.
                            state.MorphRatios[i] = rate[i];
                        }
                    }
                }
                // An empty array and a false result when no morph ratio moved.
                Values = list.ToArray();
                return Values.Length > 0;
            }

            /// <summary>
            /// 補正値をアンドゥー位置へ更新
            /// </summary>
            /// <param name="rate"></param>
            /// <param name="state"></param>
            public void UpdateTransform(float[] rate, PMXDrawTransform.BackupParameter state) {
                // Values is null only when Collect was never called.
                if (Values == null) {
                    return;
                }
                int count = Math.Min(Values.Length, rate.Length);
                for (int i = 0; i < count; i++) {
                    MorphUndoItem item = Values[i];
                    int index = item.Index;
                    // 逆変換した値で補正値を更新
                    if (CP.InRange(rate, index)) {
                        // Puts the before-change ratio back into the live array the drawing code
                        // reads from.
                        rate[index] = item.PreValue;
                    }
                    // 管理状態も更新
                    if (CP.InRange(state.MorphRatios, index)) {
                        // Keeps the tracked ratio equal to the restored one.
                        state.MorphRatios[index] = item.PreValue;
                    }
                }
            }
        }

        /// <summary>
        /// ボーンのアンドゥー管理
        /// </summary>
        public class BoneUndoItem : UndoItem {
            /// <summary>
            /// 補正後の回転情報
            /// </summary>
            public Quaternion Rotation;

            /// <summary>
            /// 補正前の回転情報
            /// </summary>
            public Quaternion PreRotation;

            /// <summary>
            /// 補正後の移動の値
            /// </summary>
            public Vector3 Translation;

            /// <summary>
            /// 補正前の移動の値
            /// </summary>
            public Vector3 PreTranslation;

            /// <summary>
            /// 補正後のスケールの値
            /// </summary>
            public Vector3 Scale;

            /// <summary>
            /// 補正前のスケールの値
            /// </summary>
            public Vector3 PreScale;

            /// <summary>
            /// 種類を取得
            /// </summary>
            public override UndoItemType ItemType { get { return UndoItemType.Bone; } }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public BoneUndoItem() {
            }

            /// <summary>
            /// コピーするコンストラクタ
            /// </summary>
            /// <param name="item">コピー元</param>
            public BoneUndoItem(BoneUndoItem item) {
                // A field-by-field copy. Quaternion and Vector3 are value types, so the copy
                // shares nothing with the source.
                Index = item.Index;
                Rotation = item.Rotation;
                PreRotation = item.PreRotation;
                Translation = item.Translation;
                PreTranslation = item.PreTranslation;
                Scale = item.Scale;
                PreScale = item.PreScale;
            }

            /// <summary>
            /// 値を初期化
            /// </summary>
            public void ClearValue() {
                // The rest pose: identity rotation, zero translation and unit scale on both sides.
                // The reset collectors call this so the post-change side describes a reset bone.
                Rotation = Quaternion.Identity;
                PreRotation = Quaternion.Identity;
                Translation = Vector3.Zero;
                PreTranslation = Vector3.Zero;
                Scale = new Vector3(1, 1, 1);
                PreScale = Scale;
            }

            /// <summary>
            /// アンドゥー・リドゥー情報を入れ替えする
            /// </summary>
            public override void Swap() {
                // Exchanges each pair. Applied to a clone, it makes the Pre fields carry the
                // after-change pose for the redo path.
                CP.Swap(ref Rotation, ref PreRotation);
                CP.Swap(ref Translation, ref PreTranslation);
                CP.Swap(ref Scale, ref PreScale);
            }

            /// <summary>
            /// 複製
            /// </summary>
            /// <returns></returns>
            public override object Clone() {
                return new BoneUndoItem(this);
            }
        }

        /// <summary>
        /// ボーン回転のアンドゥー管理
        /// </summary>
        public class BoneRotationUndoItem : UndoItem {
            /// <summary>
            /// 補正後の回転情報
            /// </summary>
            public Quaternion Rotation;

            /// <summary>
            /// 補正前の回転情報
            /// </summary>
            public Quaternion PreRotation;

            /// <summary>
            /// 種類を取得
            /// </summary>
            public override UndoItemType ItemType { get { return UndoItemType.BoneRotation; } }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public BoneRotationUndoItem() {
            }

            /// <summary>
            /// コピーするコンストラクタ
            /// </summary>
            /// <param name="item">コピー元</param>
            public BoneRotationUndoItem(BoneRotationUndoItem item) {
                // Copies index and both rotations. Value semantics make this a full copy.
                Index = item.Index;
                Rotation = item.Rotation;
                PreRotation = item.PreRotation;
            }

            /// <summary>
            /// 値を初期化
            /// </summary>
            public void ClearValue() {
                // Identity on both sides. After this call, Swap has no visible effect until one
                // side is changed.
                Rotation = Quaternion.Identity;
                PreRotation = Quaternion.Identity;
            }

            /// <summary>
            /// アンドゥー・リドゥー情報を入れ替えする
            /// </summary>
            public override void Swap() {
                // After the swap, PreRotation holds the rotation that the edit produced, which is
                // what the handler reapplies on redo.
                CP.Swap(ref Rotation, ref PreRotation);
            }

            /// <summary>
            /// 複製
            /// </summary>
            /// <returns></returns>
            public override object Clone() {
                return new BoneRotationUndoItem(this);
            }
        }

        /// <summary>
        /// ボーン移動のアンドゥー管理
        /// </summary>
        public class BoneTranslationUndoItem : UndoItem {
            /// <summary>
            /// 補正後の移動の値
            /// </summary>
            public Vector3 Translation;

            /// <summary>
            /// 補正前の移動の値
            /// </summary>
            public Vector3 PreTranslation;

            /// <summary>
            /// 種類を取得
            /// </summary>
            public override UndoItemType ItemType { get { return UndoItemType.BoneTranslation; } }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public BoneTranslationUndoItem() {
            }

            /// <summary>
            /// コピーするコンストラクタ
            /// </summary>
            /// <param name="item">コピー元</param>
            public BoneTranslationUndoItem(BoneTranslationUndoItem item) {
                // Copies index and both translations by value.
                Index = item.Index;
                Translation = item.Translation;
                PreTranslation = item.PreTranslation;
            }

            /// <summary>
            /// 値を初期化
            /// </summary>
            public void ClearValue() {
                // Zero translation on both sides, the rest value.
                Translation = Vector3.Zero;
                PreTranslation = Vector3.Zero;
            }

            /// <summary>
            /// アンドゥー・リドゥー情報を入れ替えする
            /// </summary>
            public override void Swap() {
                // Exchanges before and after translations for the redo copy.
                CP.Swap(ref Translation, ref PreTranslation);
            }

            /// <summary>
            /// 複製
            /// </summary>
            /// <returns></returns>
            public override object Clone() {
                return new BoneTranslationUndoItem(this);
            }
        }

        /// <summary>
        /// ボーンスケールのアンドゥー管理
        /// </summary>
        public class BoneScaleUndoItem : UndoItem {
            /// <summary>
            /// 補正後のスケールの値
            /// </summary>
            public Vector3 Scale;

            /// <summary>
            /// 補正前のスケールの値
            /// </summary>
            public Vector3 PreScale;

            /// <summary>
            /// 種類を取得
            /// </summary>
            public override UndoItemType ItemType { get { return UndoItemType.BoneScale; } }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public BoneScaleUndoItem() {
            }

            /// <summary>
            /// コピーするコンストラクタ
            /// </summary>
            /// <param name="item">コピー元</param>
            public BoneScaleUndoItem(BoneScaleUndoItem item) {
                // Copies index and both scale vectors by value.
                Index = item.Index;
                Scale = item.Scale;
                PreScale = item.PreScale;
            }

            /// <summary>
            /// 値を初期化
            /// </summary>
            public void ClearValue() {
                // Both sides are set to unit scale, the rest value for scale.
                Scale = new Vector3(1, 1, 1);
                PreScale = Scale;
            }

            /// <summary>
            /// アンドゥー・リドゥー情報を入れ替えする
            /// </summary>
            public override void Swap() {
                // Exchanges before and after scales for the redo copy.
                CP.Swap(ref Scale, ref PreScale);
            }

            /// <summary>
            /// 複製
            /// </summary>
            /// <returns></returns>
            public override object Clone() {
                return new BoneScaleUndoItem(this);
            }
        }

        /// <summary>
        /// モーフのアンドゥー管理
        /// </summary>
        public class MorphUndoItem : UndoItem {
            /// <summary>
            /// モーフのパーセント
            /// </summary>
            public float Value;

            /// <summary>
            /// 補正前のパーセント
            /// </summary>
            public float PreValue;

            /// <summary>
            /// 種類を取得
            /// </summary>
            public override UndoItemType ItemType { get { return UndoItemType.Morph; } }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public MorphUndoItem() {
            }

            /// <summary>
            /// コピーするコンストラクタ
            /// </summary>
            /// <param name="item">コピー元</param>
            public MorphUndoItem(MorphUndoItem item) {
                // Copies index and both ratios.
                Index = item.Index;
                Value = item.Value;
                PreValue = item.PreValue;
            }

            /// <summary>
            /// 値を初期化
            /// </summary>
            public void ClearValue() {
                // Zero is the rest ratio. The morph reset collector relies on it so the
                // post-change side means the morph is switched off.
                PreValue = 0f;
                Value = 0f;
            }

            /// <summary>
            /// アンドゥー・リドゥー情報を入れ替えする
            /// </summary>
            public override void Swap() {
                // After the swap, PreValue holds the ratio the edit set, so the handler reapplies
                // it on redo.
                CP.Swap(ref Value, ref PreValue);
            }

            /// <summary>
            /// 複製
            /// </summary>
            /// <returns></returns>
            public override object Clone() {
                return new MorphUndoItem(this);
            }
        }

        /// <summary>
        /// アンドゥー情報
        /// </summary>
        public class TransUndoBuffer : IUndoBuffer {
            /// <summary>
            /// アンドゥー内容
            /// </summary>
            private UndoItem m_item;
            /// <summary>
            /// 次アンドゥー情報へのリンク
            /// </summary>
            private TransUndoBuffer m_next;

            /// <summary>
            /// アンドゥー内容
            /// </summary>
            public object Item {
                // Returned as object to satisfy IUndoBuffer. Event_AfterUndoRedo casts it back to
                // UndoItem.
                get { return m_item; }
                // The cast throws InvalidCastException when the value is not an UndoItem.
                // Assigning null is allowed.
                set { m_item = (UndoItem)value; }
            }

            /// <summary>
            /// 次アンドゥー情報へのリンク
            /// </summary>
            public IUndoBuffer Next {
                // Link to the next buffer, exposed as IUndoBuffer for the base manager.
                get { return m_next; }
                // Only TransUndoBuffer instances or null can be stored. Any other IUndoBuffer
                // makes the cast throw.
                set { m_next = (TransUndoBuffer)value; }
            }

            /// <summary>
            /// リドゥー情報の取得
            /// </summary>
            /// <param name="redo">undoFlagにfalseを設定したアンドゥー作成時はtrue</param>
            /// <returns></returns>
            public IUndoBuffer GetRedoBuffer(bool redo) {
                // Builds the opposite entry: the item is cloned and then swapped, so Pre fields
                // hold the after-change values. Example: a BoneTranslationUndoItem with
                // PreTranslation (0,0,0) and Translation (0,2,0) becomes one with PreTranslation
                // (0,2,0), and the handler writes (0,2,0) back. The new buffer has no Next link,
                // and the redo argument does not affect the result.
                TransUndoBuffer buf = new TransUndoBuffer();
                // アンドゥー内容の参照を複製する
                buf.m_item = m_item.Clone() as UndoItem;
                // 複製した内容を入れ替えする
                buf.m_item.Swap();
                // The original buffer and its item are left unchanged because only the clone was
                // swapped.
                return buf;
            }

            /// <summary>
            /// 生成子
            /// </summary>
            private TransUndoBuffer() {
            }

            /// <summary>
            /// リセットのアンドゥー情報を生成
            /// </summary>
            /// <returns></returns>
            public static TransUndoBuffer ResetUndoBuffer() {
                // The constructor is private, so buffers come only from these factories, each
                // holding one freshly built item of the matching type. A reset item still has to
                // be filled by Collect before it is registered.
                TransUndoBuffer us = new TransUndoBuffer();
                us.m_item = new ResetUndoItem();
                return us;
            }

            /// <summary>
            /// ボーンリセットのアンドゥー情報を生成
            /// </summary>
            /// <returns></returns>
            public static TransUndoBuffer BoneResetUndoBuffer() {
                TransUndoBuffer us = new TransUndoBuffer();
                us.m_item = new BoneResetUndoItem();
                return us;
            }

            /// <summary>
            /// モーフリセットのアンドゥー情報を生成
            /// </summary>
            /// <returns></returns>
            public static TransUndoBuffer MorphResetUndoBuffer() {
                TransUndoBuffer us = new TransUndoBuffer();
                us.m_item = new MorphResetUndoItem();
                return us;
            }

            /// <summary>
            /// 変化点のアンドゥー情報を生成
            /// </summary>
            /// <returns></returns>
            public static TransUndoBuffer ChangedUndoBuffer() {
                TransUndoBuffer us = new TransUndoBuffer();
                us.m_item = new ChangedUndoItem();
                return us;
            }

            /// <summary>
            /// ボーン変化のアンドゥー情報を生成
            /// </summary>
            /// <returns></returns>
            public static TransUndoBuffer ChangedBonesUndoBuffer() {
                TransUndoBuffer us = new TransUndoBuffer();
                us.m_item = new ChangedBonesUndoItem();
                return us;
            }

            /// <summary>
            /// モーフ変化のアンドゥー情報を生成
            /// </summary>
            /// <returns></returns>
            public static TransUndoBuffer ChangedMorphsUndoBuffer() {
                TransUndoBuffer us = new TransUndoBuffer();
                us.m_item = new ChangedMorphsUndoItem();
                return us;
            }

            /// <summary>
            /// ボーン変化のアンドゥー情報を生成
            /// </summary>
            /// <returns></returns>
            public static TransUndoBuffer BoneUndoBuffer() {
                // The single-bone item starts with default struct fields. SetUndo_Bone fills every
                // field before registering it.
                TransUndoBuffer us = new TransUndoBuffer();
                us.m_item = new BoneUndoItem();
                return us;
            }

            /// <summary>
            /// ボーン回転のアンドゥー情報を生成
            /// </summary>
            /// <returns></returns>
            public static TransUndoBuffer BoneRotationUndoBuffer() {
                TransUndoBuffer us = new TransUndoBuffer();
                us.m_item = new BoneRotationUndoItem();
                return us;
            }

            /// <summary>
            /// ボーン移動のアンドゥー情報を生成
            /// </summary>
            /// <returns></returns>
            public static TransUndoBuffer BoneTranslationUndoBuffer() {
                TransUndoBuffer us = new TransUndoBuffer();
                us.m_item = new BoneTranslationUndoItem();
                return us;
            }

            /// <summary>
            /// ボーンスケールのアンドゥー情報を生成
            /// </summary>
            /// <returns></returns>
            public static TransUndoBuffer BoneScaleUndoBuffer() {
                TransUndoBuffer us = new TransUndoBuffer();
                us.m_item = new BoneScaleUndoItem();
                return us;
            }

            /// <summary>
            /// モーフのアンドゥー情報を生成
            /// </summary>
            /// <returns></returns>
            public static TransUndoBuffer MorphUndoBuffer() {
                // The single-morph item starts with zero ratios. SetUndo_Morph sets both values
                // before comparing them.
                TransUndoBuffer us = new TransUndoBuffer();
                us.m_item = new MorphUndoItem();
                return us;
            }
        }

        /// <summary>
        /// PMXインスタンスを持つパーツクラス
        /// </summary>
        public PMXDrawTransform ParentDraw { get; private set; }

        /// <summary>
        /// 最後の状態保存用
        /// </summary>
        private PMXDrawTransform.BackupParameter m_curState;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="parent">変化情報を持つモデルの描画情報</param>
        public TransformUndoManager(PMXDrawTransform parent) {
            // The drawing object whose TransformModel and MorphRate are compared, and restored on
            // undo and redo.
            ParentDraw = parent;
            // A zero-sized state so m_curState is never null. Until SetPmx sizes it, every range
            // check in the SetUndo_* methods fails and nothing is recorded.
            m_curState = new PMXDrawTransform.BackupParameter(0, 0);
            // One handler serves both directions. It always applies Pre values, and the redo
            // buffer's swapped contents make that work forward.
            this.AfterUndo += Event_AfterUndoRedo;
            this.AfterRedo += Event_AfterUndoRedo;
        }

        /// <summary>
        /// PMX情報を変更
        /// </summary>
        /// <param name="pmx"></param>
        public void SetPmx(PmxEditor.PmxS pmx) {
            // Recorded history refers to bones and morphs by index. When either count differs from
            // the new model, the history is cleared. Example: a state sized for 0 bones compared
            // with a model of 120 bones triggers Clear on the first call.
            if(m_curState.Translations.Length != pmx.BoneList.Count || m_curState.MorphRatios.Length != pmx.MorphList.Count) {
                // ボーン及びモーフ件数が変ならアンドゥー情報はクリアする。
                this.Clear();
            }
            // The tracked state is replaced in every case, sized to the new bone and morph counts,
            // even when the counts matched and the history was kept.
            m_curState = new PMXDrawTransform.BackupParameter(pmx.BoneList.Count, pmx.MorphList.Count);
        }

        /// <summary>
        /// アンドゥー情報の設定（リセット）
        /// </summary>
        public void SetUndo_Reset() {
            // Records the whole current pose as one entry before a full reset. Nothing is
            // registered when every bone and morph is already at rest.
            TransUndoBuffer buf = TransUndoBuffer.ResetUndoBuffer();
            var nitem = buf.Item as ResetUndoItem;
            // 状態をアンドゥー管理に設定
            if (!nitem.Collect(m_curState)) {
                // 変化がない場合はアンドゥー管理設定不要。
                return;
            }
            // アンドゥー管理を登録
            SetUndo(buf);
            // Cleared only after Collect has copied the recorded values into the item and the
            // buffer has been registered. Clearing first would leave nothing to capture.
            m_curState.Clear();
        }

        /// <summary>
        /// アンドゥー情報の設定（ボーンリセット）
        /// </summary>
        public void SetUndo_BoneReset() {
            // Like SetUndo_Reset, but only bones are captured. Morph state is left alone.
            TransUndoBuffer buf = TransUndoBuffer.BoneResetUndoBuffer();
            var nitem = buf.Item as BoneResetUndoItem;
            // 状態をアンドゥー管理に設定
            if (!nitem.Collect(m_curState)) {
                // 変化がない場合はアンドゥー管理設定不要。
                return;
            }
            // アンドゥー管理を登録
            SetUndo(buf);
            // Only the bone part of the tracked state is cleared, after its values were copied
            // into the item.
            m_curState.ClearBone();
        }

        /// <summary>
        /// アンドゥー情報の設定（モーフリセット）
        /// </summary>
        public void SetUndo_MorphReset() {
            // Captures only the non-zero morph ratios before a morph reset.
            TransUndoBuffer buf = TransUndoBuffer.MorphResetUndoBuffer();
            var nitem = buf.Item as MorphResetUndoItem;
            // 状態をアンドゥー管理に設定
            if (!nitem.Collect(m_curState)) {
                // 変化がない場合はアンドゥー管理設定不要。
                return;
            }
            // アンドゥー管理を登録
            SetUndo(buf);
            // Only the morph part of the tracked state is cleared, after registration.
            m_curState.ClearMorph();
        }

        /// <summary>
        /// アンドゥー情報の設定（変化情報）
        /// </summary>
        public void SetUndo_Changed() {
            // Collects every bone and morph that differs from the recorded state and commits the
            // new values to m_curState in the same pass. Calling it twice without edits in between
            // registers nothing the second time.
            TransUndoBuffer buf = TransUndoBuffer.ChangedUndoBuffer();
            var nitem = buf.Item as ChangedUndoItem;
            // 変化値から状態を更新
            if (!nitem.Collect(ParentDraw.TransformModel, ParentDraw.MorphRate, m_curState)) {
                // 変化がない場合はアンドゥー管理設定不要。
                return;
            }
            // アンドゥー管理を登録
            SetUndo(buf);
        }

        /// <summary>
        /// アンドゥー情報の設定（ボーン変化情報）
        /// </summary>
        public void SetUndo_ChangedBones() {
            // The bone-only form of SetUndo_Changed. Morph ratios are neither compared nor
            // committed.
            TransUndoBuffer buf = TransUndoBuffer.ChangedBonesUndoBuffer();
            var nitem = buf.Item as ChangedBonesUndoItem;
            // 変化値から状態を更新
            if (!nitem.Collect(ParentDraw.TransformModel, m_curState)) {
                // 変化がない場合はアンドゥー管理設定不要。
                return;
            }
            // アンドゥー管理を登録
            SetUndo(buf);
        }

        /// <summary>
        /// アンドゥー情報の設定（モーフ値情報）
        /// </summary>
        public void SetUndo_ChangedMorphs() {
            // The morph-only form of SetUndo_Changed.
            TransUndoBuffer buf = TransUndoBuffer.ChangedMorphsUndoBuffer();
            var nitem = buf.Item as ChangedMorphsUndoItem;
            // 変化値から状態を更新
            if (!nitem.Collect(ParentDraw.MorphRate, m_curState)) {
                // 変化がない場合はアンドゥー管理設定不要。
                return;
            }
            // アンドゥー管理を登録
            SetUndo(buf);
        }

        /// <summary>
        /// アンドゥー情報の設定（ボーン情報）
        /// </summary>
        /// <param name="bx">ボーンの指定番号</param>
        public void SetUndo_Bone(int bx) {
            // The index must fall within the tracked state. A negative or too-large bx returns
            // before anything is read.
            if (!CP.InRange(m_curState.Translations, bx)) {
                // 追跡対象外の場合は何もしない。
                return;
            }
            TransUndoBuffer buf = TransUndoBuffer.BoneUndoBuffer();
            var nitem = buf.Item as BoneUndoItem;
            nitem.Index = bx;
            // The live bone supplies the after-change values, and the recorded state supplies the
            // before-change values.
            TransformBoneData t = ParentDraw.TransformModel[bx];
            nitem.PreRotation = m_curState.Rotations[bx];
            nitem.PreTranslation = m_curState.Translations[bx];
            nitem.PreScale = m_curState.Scales[bx];
            nitem.Rotation = t.Rotation;
            nitem.Translation = t.Translation;
            nitem.Scale = t.Scale;
            // Vector3 and Quaternion equality are exact, so no entry is made when all three
            // components match the record.
            if(nitem.PreRotation == nitem.Rotation && nitem.PreTranslation == nitem.Translation && nitem.PreScale == nitem.Scale) {
                // 変化がない場合はアンドゥー管理設定不要。
                return;
            }
            // アンドゥー登録
            SetUndo(buf);
            // 補正値を状態に記録
            m_curState.Rotations[bx] = t.Rotation;
            // The state is updated after registration so that the next single-bone edit is
            // measured from this pose. Example: recorded translation (0,0,0) and live (0,1,0)
            // register one entry, and the record becomes (0,1,0).
            m_curState.Translations[bx] = t.Translation;
            m_curState.Scales[bx] = t.Scale;
        }

        /// <summary>
        /// アンドゥー情報の設定（ボーン情報）
        /// </summary>
        /// <param name="bx">ボーンの指定番号</param>
        public void SetUndo_BoneRotation(int bx) {
            // The range check uses Rotations, the only array this method touches in the tracked
            // state.
            if (!CP.InRange(m_curState.Rotations, bx)) {
                // 追跡対象外の場合は何もしない。
                return;
            }
            TransUndoBuffer buf = TransUndoBuffer.BoneRotationUndoBuffer();
            var nitem = buf.Item as BoneRotationUndoItem;
            nitem.Index = bx;
            TransformBoneData t = ParentDraw.TransformModel[bx];
            nitem.PreRotation = m_curState.Rotations[bx];
            nitem.Rotation = t.Rotation;
            // No entry is made when the rotation is unchanged. Translation and scale are not
            // looked at here.
            if (nitem.PreRotation == nitem.Rotation) {
                // 変化がない場合はアンドゥー管理設定不要。
                return;
            }
            // アンドゥー登録
            SetUndo(buf);
            // 補正値を状態に記録
            m_curState.Rotations[bx] = t.Rotation;
        }

        /// <summary>
        /// アンドゥー情報の設定（ボーン情報）
        /// </summary>
        /// <param name="bx">ボーンの指定番号</param>
        public void SetUndo_BoneTranslation(int bx) {
            // The range check uses Translations, the array this method reads and writes.
            if (!CP.InRange(m_curState.Translations, bx)) {
                // 追跡対象外の場合は何もしない。
                return;
            }
            TransUndoBuffer buf = TransUndoBuffer.BoneTranslationUndoBuffer();
            var nitem = buf.Item as BoneTranslationUndoItem;
            nitem.Index = bx;
            TransformBoneData t = ParentDraw.TransformModel[bx];
            nitem.PreTranslation = m_curState.Translations[bx];
            nitem.Translation = t.Translation;
            // The entry is skipped when the translation equals the record, even if rotation or
            // scale changed.
            if (nitem.PreTranslation == nitem.Translation) {
                // 変化がない場合はアンドゥー管理設定不要。
                return;
            }
            // アンドゥー登録
            SetUndo(buf);
            // 補正値を状態に記録
            m_curState.Translations[bx] = t.Translation;
        }

        /// <summary>
        /// アンドゥー情報の設定（ボーン情報）
        /// </summary>
        /// <param name="bx">ボーンの指定番号</param>
        public void SetUndo_BoneScale(int bx) {
            // The range check uses Scales, the array this method reads and writes.
            if (!CP.InRange(m_curState.Scales, bx)) {
                // 追跡対象外の場合は何もしない。
                return;
            }
            TransUndoBuffer buf = TransUndoBuffer.BoneScaleUndoBuffer();
            var nitem = buf.Item as BoneScaleUndoItem;
            nitem.Index = bx;
            TransformBoneData t = ParentDraw.TransformModel[bx];
            nitem.PreScale = m_curState.Scales[bx];
            nitem.Scale = t.Scale;
            // The entry is skipped when the scale equals the record.
            if (nitem.PreScale == nitem.Scale) {
                // 変化がない場合はアンドゥー管理設定不要。
                return;
            }
            // アンドゥー登録
            SetUndo(buf);
            // 補正値を状態に記録
            m_curState.Scales[bx] = t.Scale;
        }

        /// <summary>
        /// アンドゥー情報の設定（モーフ情報）
        /// </summary>
        /// <param name="mx">モーフの指定番号</param>
        public void SetUndo_Morph(int mx) {
            // The morph index has to be valid in the tracked ratios.
            if (!CP.InRange(m_curState.MorphRatios, mx)) {
                // 追跡対象外の場合は何もしない。
                return;
            }
            // The index is also checked against the live rate array, since its length can differ
            // from the tracked state.
            if (!CP.InRange(ParentDraw.MorphRate, mx)) {
                // 追跡対象外の場合は何もしない。
                return;
            }
            TransUndoBuffer buf = TransUndoBuffer.MorphUndoBuffer();
            var nitem = buf.Item as MorphUndoItem;
            nitem.Index = mx;
            nitem.PreValue = m_curState.MorphRatios[mx];
            // The live ratio is the after-change value. Example: record 0 and live 0.8 give
            // PreValue 0 and Value 0.8, after which the record becomes 0.8.
            nitem.Value = ParentDraw.MorphRate[mx];
            // An exact float comparison: an identical ratio registers nothing.
            if (nitem.PreValue == nitem.Value) {
                // 変化がない場合はアンドゥー管理設定不要。
                return;
            }
            // アンドゥー登録
            SetUndo(buf);
            // 補正値を状態に記録
            m_curState.MorphRatios[mx] = ParentDraw.MorphRate[mx];
        }

        /// <summary>
        /// ユーザー操作でアンドゥー・リドゥーを行った後
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Event_AfterUndoRedo(object sender, UndoEventArgs e) {
            // Any exception raised while restoring is caught and discarded. The undo or redo call
            // still returns normally, but ParentDraw.UpdateTransform is skipped for that call.
            try {
                // The constructor always assigns m_curState, so this return covers only a state
                // set to null elsewhere in the class.
                if (m_curState == null) {
                    // 状態情報保持欄がない場合は何もしない。
                    return;
                }

                TransUndoBuffer us;
                // CallUndo selects which buffer holds the entry to apply. In both cases the Pre
                // values of that entry are what get written.
                if (e.CallUndo) {
                    // アンドゥーを実行した場合はUndo項目を取得。
                    us = e.Undo;
                } else {
                    // リドゥーを実行した場合はRedo項目を取得。
                    us = e.Redo;
                }

                // Stays true unless the entry touched only morphs. In that case the
                // transformed-bone display list is not rebuilt.
                bool updateBone = true;
                var undo = us.Item as UndoItem;
                // Each UndoItemType value matches exactly one item class, so the cast in every
                // case matches the object's runtime type.
                switch (undo.ItemType) {
                    case UndoItemType.Reset: {
                            // Bones and morphs are both restored, and the tracked state is updated
                            // by the item itself.
                            var item = undo as ResetUndoItem;
                            // 補正情報を項目に設定して状態情報を更新。
                            item.UpdateTransform(ParentDraw.TransformModel, ParentDraw.MorphRate, m_curState);
                        }
                        break;
                    case UndoItemType.BoneReset: {
                            var item = undo as BoneResetUndoItem;
                            // 補正情報を項目に設定して状態情報を更新。
                            item.UpdateTransform(ParentDraw.TransformModel, m_curState);
                        }
                        break;
                    case UndoItemType.MorphReset: {
                            var item = undo as MorphResetUndoItem;
                            // 補正情報を項目に設定して状態情報を更新。
                            item.UpdateTransform(ParentDraw.MorphRate, m_curState);
                            // A morph-only reset leaves bone offsets unchanged, so the bone
                            // display refresh is skipped.
                            updateBone = false;
                        }
                        break;
                    case UndoItemType.Changed: {
                            var item = undo as ChangedUndoItem;
                            // 補正情報を項目に設定して状態情報を更新。
                            item.UpdateTransform(ParentDraw.TransformModel, ParentDraw.MorphRate, m_curState);
                        }
                        break;
                    case UndoItemType.ChangedBones: {
                            var item = undo as ChangedBonesUndoItem;
                            // 補正情報を項目に設定して状態情報を更新。
                            item.UpdateTransform(ParentDraw.TransformModel, m_curState);
                        }
                        break;
                    case UndoItemType.ChangedMorphs: {
                            var item = undo as ChangedMorphsUndoItem;
                            // 補正情報を項目に設定して状態情報を更新。
                            item.UpdateTransform(ParentDraw.MorphRate, m_curState);
                            // Morph-only change: the bone display refresh is skipped.
                            updateBone = false;
                        }
                        break;
                    case UndoItemType.Bone: {
                            var item = undo as BoneUndoItem;
                            // The bone's fields are assigned directly instead of through
                            // SetTransform or the ParentDraw.Transform* methods used elsewhere.
                            TransformBoneData t = ParentDraw.TransformModel[item.Index];
                            // ボーン補正値を項目に設定して状態情報を更新。
                            t.Rotation = item.PreRotation;
                            t.Translation = item.PreTranslation;
                            t.Scale = item.PreScale;
                            // The recorded state copies what was just written to the bone, keeping
                            // later comparisons in step with the model.
                            m_curState.Rotations[item.Index] = t.Rotation;
                            m_curState.Translations[item.Index] = t.Translation;
                            m_curState.Scales[item.Index] = t.Scale;
                        }
                        break;
                    case UndoItemType.BoneTranslation: {
                            var item = undo as BoneTranslationUndoItem;
                            // ボーン補正値を項目に設定して状態情報を更新。
                            ParentDraw.TransformTranslate(item.PreTranslation, item.Index);
                            m_curState.Translations[item.Index] = item.PreTranslation;
                        }
                        break;
                    case UndoItemType.BoneRotation: {
                            var item = undo as BoneRotationUndoItem;
                            // ボーン補正値を項目に設定して状態情報を更新。
                            ParentDraw.TransformRotate(item.PreRotation, item.Index);
                            m_curState.Rotations[item.Index] = item.PreRotation;
                        }
                        break;
                    case UndoItemType.BoneScale: {
                            var item = undo as BoneScaleUndoItem;
                            // ボーン補正値を項目に設定して状態情報を更新。
                            ParentDraw.TransformScale(item.PreScale, item.Index);
                            m_curState.Scales[item.Index] = item.PreScale;
                        }
                        break;
                    case UndoItemType.Morph: {
                            var item = undo as MorphUndoItem;
                            // The ratio is written straight into the live array and the tracked
                            // state. Only this index changes.
                            ParentDraw.MorphRate[item.Index] = item.PreValue;
                            m_curState.MorphRatios[item.Index] = item.PreValue;
                            updateBone = false;
                        }
                        break;
                }
                // 表示位置を更新する。
                if (updateBone) {
                    // Rebuilds the list of bones shown as transformed from the tracked state,
                    // which the cases above have just updated.
                    UpdateTransformedBoneShow();
                }
                // Always called, including for morph-only entries, so the model is recomputed
                // after every undo or redo.
                ParentDraw.UpdateTransform();
            } catch (Exception) {
            }
        }

        /// <summary>
        /// 表示位置を更新する。
        /// </summary>
        void UpdateTransformedBoneShow() {
            // 変化しているもののみ表示を更新する。
            int count = m_curState.Translations.Length;
            // Capacity is the bone count, the largest number of indices the list can hold.
            List<int> changed = new List<int>(count);
            Vector3 dummy = new Vector3(1, 1, 1);
            for (int i = 0; i < count; i++) {
                // A bone is listed when it differs from the rest pose in any component. Example: a
                // bone with translation (0,1,0) and default rotation and scale is listed, and a
                // bone with all defaults is not.
                if (m_curState.Translations[i] != Vector3.Zero || m_curState.Rotations[i] != Quaternion.Identity || m_curState.Scales[i] != dummy) {
                    changed.Add(i);
                }
            }
            // The display list is emptied first, so bones that returned to rest are no longer
            // shown as transformed.
            ParentDraw.ClearTransformedBone();
            // 変化しているものを表示する。
            if (changed.Count > 0) {
                // Only the bones found above are added back. When none differ, the list stays
                // empty.
                foreach (int i in changed) {
                    ParentDraw.AddTransformedBone(i);
                }
            }
        }
    }
}
