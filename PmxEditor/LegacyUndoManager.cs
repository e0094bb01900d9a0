/*
 * Keeps undo and redo history for one PMX model as stacks of LegacyUndoBuffer snapshots. Before an
 * edit, a caller hands SetUndo either a buffer or an undo type and index. ConvertUndoBuffer folds
 * the type to a base kind and clones the matching part of the model, and SetUndo pushes it and
 * empties the redo stack. Undo pops a buffer, snapshots the same part of the current model through
 * GetRedoBuffer onto the redo stack, and only then writes the popped data back through
 * UpdateModel. Redo runs the same steps in the other direction, Group buffers bundle several
 * snapshots into one step, and RepairUndoSize trims the oldest entries when limits are set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Drawing2D;

using SlimDX;
using SlimDX.Direct3D9;


using PmxLib;



using CommonLib.Index;
using CommonLib.Extension;
using CommonLib;

namespace PmxEditor
{
    /// <summary>
    /// Works on one model at a time, held in m_pmx; every snapshot and every restore reads or
    /// writes that model, so replacing it through SetPMX drops all history.
    /// </summary>
    class LegacyUndoManager
    {
        /// <summary>
        /// Model that snapshots are taken from and written back to; it is set only through SetPMX,
        /// which clears both stacks first.
        /// </summary>
        PmxS m_pmx;

        /// <summary>
        /// 前処理のみ
        /// </summary>
        Stack<LegacyUndoBuffer> m_undo;

        /// <summary>
        /// 後処理のみ
        /// </summary>
        Stack<LegacyUndoBuffer> m_redo;

        /// <summary>
        /// UNDOスタックサイズ
        /// </summary>
        public int UndoCount
        {
            get
            {
                // m_undo is replaced by a new stack instance in RepairUndoSize, so the count is
                // read from the current field each time.
                if (m_undo == null) return 0;
                return m_undo.Count;
            }
        }

        /// <summary>
        /// REDOスタックサイズ
        /// </summary>
        public int RedoCount
        {
            get
            {
                // The redo stack grows by one per Undo, has no size limit, and is emptied by
                // SetUndo and Clear.
                if (m_redo == null) return 0;
                return m_redo.Count;
            }
        }

        /// <summary>
        /// Undoスタック変更イベント
        /// </summary>
        public event EventHandler UndoChanged;

        /// <summary>
        /// Redoスタック変更イベント
        /// </summary>
        public event EventHandler RedoChanged;

        /// <summary>
        /// Undo実行イベント。
        /// </summary>
        public event EventHandler<LegacyUndoEventArgs> UndoProc;

        /// <summary>
        /// Reo実行イベント
        /// </summary>
        public event EventHandler<LegacyUndoEventArgs> RedoProc;

        /// <summary>
        /// ユーザー独自のUndoをモデルに反映させる時に呼ばれる。
        /// </summary>
        public event EventHandler<LegacyUndoEventArgs> UserConvert;

        /// <summary>
        /// Undoバッファ最大個数
        /// </summary>
        public int MaxUndoSize { get; set; }

        /// <summary>
        /// Undoバッファ個数が最大値を超えている
        /// </summary>
        public bool IsCutDown { get; set; }

        /// <summary>
        /// Undoをクリーンアップし、Undoバッファ圧迫を守る（負値で削除無効）
        /// </summary>
        public int CutDownSize { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="pmx">pmxモデルデータ</param>
        public LegacyUndoManager(PmxS pmx)
        {
            // Both stacks must exist before SetPMX below, because it calls Clear on them.
            m_undo = new Stack<LegacyUndoBuffer>();
            m_redo = new Stack<LegacyUndoBuffer>();

            // Together with CutDownSize, a negative value makes RepairUndoSize return at once, so
            // by default history grows without limit.
            MaxUndoSize = -1;   // 無限
            CutDownSize = -1;   // 無効

            IsCutDown = false;

            // No handler can be attached yet during construction, so the Clear inside SetPMX
            // raises no events here.
            SetPMX(pmx);
        }

        /// <summary>
        /// 対象モデルをセット
        /// </summary>
        /// <param name="pmx"></param>
        public void SetPMX(PmxS pmx)
        {
            // Clearing before swapping the model keeps snapshots of the old model from being
            // written into the new one by a later Undo or Redo.
            Clear();
            m_pmx = pmx;
        }

        /// <summary>
        /// UNDOを初期状態にする
        /// </summary>
        public void Clear()
        {
            m_undo.Clear();
            m_redo.Clear();
            // The cut-down flag describes the discarded history, so it is reset together with it.
            IsCutDown = false;
            // Both events fire even when the stacks were already empty.
            if (UndoChanged != null) UndoChanged(this, EventArgs.Empty);
            if (RedoChanged != null) RedoChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// 一回分のundoを設定する。
        /// redoは破棄される
        /// </summary>
        /// <param name="buf">Undoバッファ情報</param>
        public void SetUndo(LegacyUndoBuffer buf)
        {
            // PushUndo may trim old entries first when both size limits are set, then raises
            // UndoChanged.
            PushUndo(buf);
            // A new edit leaves the redo history with nothing to follow, so it is dropped;
            // RedoChanged fires even when it was already empty.
            m_redo.Clear();
            if (RedoChanged != null) RedoChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// 複数undoを設定
        /// </summary>
        /// <param name="buf">undo情報配列</param>
        public void SetUndo(params LegacyUndoBuffer[] buf)
        {
            // An empty array records nothing; a single buffer is pushed as is, since
            // CreateGroupBuffer returns it unwrapped, and two or more become one Group step that
            // is undone together.
            if (buf.Length <= 0) { return; }
            SetUndo(CreateGroupBuffer(buf));
        }

        /// <summary>
        /// 変更点からundo情報を作成してセットする。
        /// 汎用セット関数での配列を基準としたundoのみ作成可能
        /// </summary>
        /// <param name="type">対象の種類</param>
        /// <param name="index">対象の配列位置（mb系は未使用）</param>
        public void SetUndo(LegacyUndoType type, int index = -1)
        {
            // The snapshot has to be taken before the caller changes the model, because Undo
            // writes this data back as the earlier state.
            LegacyUndoBuffer buf = ConvertUndoBuffer(type, index);
            SetUndo(buf);
        }

        /// <summary>
        /// 変更点からundo情報を作成してセットする。
        /// 汎用セット関数での配列を基準としたundoのみ作成可能
        /// </summary>
        /// <param name="type">対象の種類</param>
        /// <param name="index">対象の配列位置配列</param>
        public void SetUndo(LegacyUndoType type, int[] indices)
        {
            // A null array throws on Length here; an empty one records nothing.
            int count = indices.Length;
            if (count <= 0) return;
            // A single index goes through the single-index overload, so no Group wrapper is built.
            if (count <= 1) { SetUndo(type, indices[0]); return; }

            // Each index gets its own snapshot; for example indices {4, 9} with type Bone give two
            // Bone buffers in one Group, and Undo restores bone 9 first, then bone 4.
            List<LegacyUndoBuffer> list = new List<LegacyUndoBuffer>(count);
            for (int i = 0; i < count; i++)
            {
                list.Add(ConvertUndoBuffer(type, indices[i]));
            }
            LegacyUndoBuffer buf = CreateGroupBuffer(list.ToArray());

            SetUndo(buf);
        }

        /// <summary>
        /// Undo情報をUndoBufferに変換
        ///  Undo情報はType,Index,Dataで構成される。
        /// </summary>
        /// <param name="type">UndoType</param>
        /// <param name="index">対象位置</param>
        /// <returns>編集情報</returns>
        public LegacyUndoBuffer ConvertUndoBuffer(LegacyUndoType type, int index = -1)
        {
            // Index is copied even for whole-list types that ignore it, because GetRedoBuffer
            // passes it back here to take the opposite snapshot.
            // 各編集処理が使う別名の種類は、保存する対象の同じ基本の種類として扱う
            type = GetBaseUndoType(type);
            // 要素1つの種類で位置が範囲外(-1 など)の時は、そのリスト全体を保存する
            type = GetListUndoType(type, index);

            // The normalized type is stored rather than the caller's alias, so GetRedoBuffer and
            // UpdateModel switch on the base kind.
            LegacyUndoBuffer buf = new LegacyUndoBuffer();
            buf.Type = type;
            buf.Index = index;

            PmxS pmx;
            switch (type)
            {
                case LegacyUndoType.All:
                    // Every alias that GetBaseUndoType maps to All lands here and keeps a copy of
                    // the whole model, which UpdateModel restores through PmxEdit.UpdateAll.
                    pmx = new PmxS(m_pmx);
                    // The skeleton is cloned separately, and only when the model has one.
                    if (m_pmx.Skeleton != null) pmx.Skeleton = m_pmx.Skeleton.Clone();
                    buf.Data = pmx;
                    break;
                case LegacyUndoType.Header:
                    buf.Data = m_pmx.Header.Clone();
                    break;
                case LegacyUndoType.ModelInfo:
                    buf.Data = m_pmx.ModelInfo.Clone();
                    break;
                case LegacyUndoType.Vertex:
                    // Reached only when GetListUndoType found the index inside VertexList; an
                    // out-of-range index was already turned into VertexList.
                    buf.Data = m_pmx.VertexList[index].Clone();
                    break;
                case LegacyUndoType.VertexList:
                    buf.Data = m_pmx.VertexList.CloneList();
                    break;
                case LegacyUndoType.Face:
                    // FaceList entries are ints (UpdateModel casts the data back to int), so the
                    // value itself is stored and no clone is needed.
                    buf.Data = m_pmx.FaceList[index];
                    break;
                case LegacyUndoType.FaceList:
                // FacePart shares the FaceList case and stores the whole face list, not a part of
                // it.
                case LegacyUndoType.FacePart:
                    buf.Data = m_pmx.FaceList.CloneList_ValueType();
                    break;
                case LegacyUndoType.Material:
                    buf.Data = m_pmx.MaterialList[index].Clone();
                    break;
                case LegacyUndoType.MaterialList:
                    buf.Data = m_pmx.MaterialList.CloneList();
                    break;
                case LegacyUndoType.Bone:
                // IK shares the Bone case: it snapshots one bone by index and is restored the same
                // way.
                case LegacyUndoType.IK:
                    buf.Data = m_pmx.BoneList[index].Clone();
                    break;
                case LegacyUndoType.BoneList:
                    buf.Data = m_pmx.BoneList.CloneList();
                    break;
                case LegacyUndoType.Morph:
                    buf.Data = m_pmx.MorphList[index].Clone();
                    break;
                case LegacyUndoType.MorphList:
                    buf.Data = m_pmx.MorphList.CloneList();
                    break;
                case LegacyUndoType.ExpList:
                    // Without an expression node a plain object is stored; UpdateModel's cast to
                    // PmxNode then gives null and nothing is restored.
                    if (m_pmx.ExpNode != null)
                        buf.Data = m_pmx.ExpNode.Clone();
                    else
                        buf.Data = new object();
                    break;
                case LegacyUndoType.Node:
                    buf.Data = m_pmx.NodeList[index].Clone();
                    break;
                case LegacyUndoType.NodeList:
                    buf.Data = m_pmx.NodeList.CloneList();
                    break;
                case LegacyUndoType.Body:
                    buf.Data = m_pmx.BodyList[index].Clone();
                    break;
                case LegacyUndoType.BodyList:
                    buf.Data = m_pmx.BodyList.CloneList();
                    break;
                case LegacyUndoType.Joint:
                    buf.Data = m_pmx.JointList[index].Clone();
                    break;
                case LegacyUndoType.JointList:
                    buf.Data = m_pmx.JointList.CloneList();
                    break;
                case LegacyUndoType.SoftBody:
                    buf.Data = m_pmx.SoftBodyList[index].Clone();
                    break;
                case LegacyUndoType.SoftBodyList:
                    buf.Data = m_pmx.SoftBodyList.CloneList();
                    break;

                // スケルトン
                case LegacyUndoType.Skeleton:
                    // With no skeleton, Data stays null, and UpdateModel reads null Skeleton data
                    // as releasing the skeleton, so undoing a skeleton load removes it again.
                    if (m_pmx.Skeleton != null)
                        buf.Data = m_pmx.Skeleton.Clone();
                    break;
                case LegacyUndoType.Anchor:
                case LegacyUndoType.AnchorBone:
                case LegacyUndoType.MirrorAnchor:
                    // Anchor kinds get no range fallback in GetListUndoType, so the index has to
                    // point into AnchorList; Data stays null when there is no skeleton.
                    if (m_pmx.Skeleton != null)
                        buf.Data = m_pmx.Skeleton.AnchorManager.AnchorList[index].Clone();
                    break;
                case LegacyUndoType.AnchorWithMirror:
                    if (m_pmx.Skeleton != null)
                    {
                        var list = m_pmx.Skeleton.AnchorManager.AnchorList;
                        var a = list[index];
                        // An anchor without a registered mirror is stored as a single clone, the
                        // same form the Anchor case uses.
                        if (!m_pmx.Skeleton.AnchorManager.ContainsMirrorAnchor(a))
                            buf.Data = a.Clone();
                        else
                        {
                            // MirrorAnchor is used as an index into the same AnchorList.
                            int mindex = a.MirrorAnchor;

                            // Both anchors are stored only when the mirror index is valid, as
                            // {index, mirror index, anchor clone, mirror clone}; for example,
                            // anchor 3 mirrored by anchor 7 stores {3, 7, clone of 3, clone of 7}.
                            // UpdateModel tells the two forms apart by testing for object[].
                            if (list.InRange(mindex))
                            {
                                buf.Data = new object[] { index, mindex, a.Clone(), list[mindex].Clone() };
                            }
                            else
                                buf.Data = a.Clone();
                        }
                    }
                    break;
                case LegacyUndoType.AnchorList:
                    if (m_pmx.Skeleton != null)
                        buf.Data = m_pmx.Skeleton.AnchorManager.AnchorList.CloneList();
                    break;
                case LegacyUndoType.AnchorPosition:
                    if (m_pmx.Skeleton != null)
                    {
                        // Only positions are saved: all anchor points are flattened into one list
                        // in anchor order. For example, anchors with 4 and 3 points give a list of
                        // 7, the first 4 belonging to anchor 0, and UpdateModel walks the anchors
                        // in the same order to hand them back.
                        List<Vector3> plist=new List<Vector3>(m_pmx.Skeleton.AnchorManager.GetAnchorVertexCount());
                        List<Anchor> anchors= m_pmx.Skeleton.AnchorManager.AnchorList;
                        for (int i = 0; i < anchors.Count; i++)
                        {
                            plist.AddRange(anchors[i].Position);
                        }

                        buf.Data = plist;
                    }
                    break;

                case LegacyUndoType.RemapMaterial:
                    // Remap kinds swap in a dedicated buffer subclass built from the current
                    // model; Type and Index are copied over so GetRedoBuffer can rebuild the same
                    // kind later.
                    buf = new PmxRemapMaterialUndoBuffer(m_pmx) { Type = LegacyUndoType.RemapMaterial, Index = buf.Index };
                    break;
                case LegacyUndoType.RemapBone:
                    buf = new PmxRemapBoneUndoBuffer(m_pmx) { Type = LegacyUndoType.RemapBone, Index = buf.Index };
                    break;
                case LegacyUndoType.RemapMorph:
                    buf = new PmxRemapMorphUndoBuffer(m_pmx) { Type = LegacyUndoType.RemapMorph, Index = buf.Index };
                    break;
                case LegacyUndoType.RemapBody:
                    buf = new PmxRemapBodyUndoBuffer(m_pmx) { Type = LegacyUndoType.RemapBody, Index = buf.Index };
                    break;
                    
                case LegacyUndoType.User:
                    // A User buffer gets its Data from the UserConvert handler, which receives
                    // this buffer in the event args; with no handler the buffer carries no data.
                    if (UserConvert != null)
                    {
                        LegacyUndoEventArgs arg = new LegacyUndoEventArgs(buf, null);
                        UserConvert(this, arg);
                    }
                    break;
                // Types without a case here, such as Null, return a buffer carrying only Type and
                // Index.
                default:
                    break;
            }
            return buf;
        }

        /// <summary>
        /// 要素1つの種類で index がリストの範囲外なら、そのリスト全体の種類にする
        /// </summary>
        private LegacyUndoType GetListUndoType(LegacyUndoType type, int index)
        {
            // Only the single-element kinds can widen to their list kind; everything else, anchor
            // kinds included, comes back unchanged.
            switch (type)
            {
                case LegacyUndoType.Vertex:
                    // For example, Vertex with the default index -1 becomes VertexList, and the
                    // whole vertex list is snapshotted.
                    return CP.InRange(m_pmx.VertexList, index) ? type : LegacyUndoType.VertexList;
                case LegacyUndoType.Face:
                    return CP.InRange(m_pmx.FaceList, index) ? type : LegacyUndoType.FaceList;
                case LegacyUndoType.Material:
                    return CP.InRange(m_pmx.MaterialList, index) ? type : LegacyUndoType.MaterialList;
                case LegacyUndoType.Bone:
                case LegacyUndoType.IK:
                    // IK also widens to BoneList, so an out-of-range IK index is stored and
                    // restored as a whole bone list.
                    return CP.InRange(m_pmx.BoneList, index) ? type : LegacyUndoType.BoneList;
                case LegacyUndoType.Morph:
                    return CP.InRange(m_pmx.MorphList, index) ? type : LegacyUndoType.MorphList;
                case LegacyUndoType.Node:
                    return CP.InRange(m_pmx.NodeList, index) ? type : LegacyUndoType.NodeList;
                case LegacyUndoType.Body:
                    return CP.InRange(m_pmx.BodyList, index) ? type : LegacyUndoType.BodyList;
                case LegacyUndoType.Joint:
                    return CP.InRange(m_pmx.JointList, index) ? type : LegacyUndoType.JointList;
                case LegacyUndoType.SoftBody:
                    return CP.InRange(m_pmx.SoftBodyList, index) ? type : LegacyUndoType.SoftBodyList;
            }
            return type;
        }

        /// <summary>
        /// 編集処理ごとの種類(User より後の別名)を、保存・復元する対象の基本の種類にする。
        /// 選択状態だけのものなど、モデルを保存しない種類はそのまま返す。
        /// </summary>
        public static LegacyUndoType GetBaseUndoType(LegacyUndoType type)
        {
            // Aliases fold into the kind whose data they save; a single-element alias such as
            // EditBone keeps the caller's index, while a list alias such as AddBone ignores it and
            // copies the whole list.
            switch (type)
            {
                case LegacyUndoType.Pmx:
                case LegacyUndoType.ResetAll:
                case LegacyUndoType.AllPmx:
                case LegacyUndoType.ModelReplace:
                case LegacyUndoType.FaceVertex:
                case LegacyUndoType.SurfaceMesh_Anchor_Vertex:
                case LegacyUndoType.EditProperty_Partial:
                case LegacyUndoType.BlockStart:
                    // All of these, BlockStart included, store a copy of the whole model.
                    return LegacyUndoType.All;

                case LegacyUndoType.PmxHeader:
                    return LegacyUndoType.Header;
                case LegacyUndoType.PmxModelInfo:
                case LegacyUndoType.ModelComment:
                case LegacyUndoType.Info:
                    return LegacyUndoType.ModelInfo;

                case LegacyUndoType.PmxVertex:
                    return LegacyUndoType.Vertex;
                case LegacyUndoType.EditVertex:
                case LegacyUndoType.EditVertex_All:
                case LegacyUndoType.AddVertex:
                case LegacyUndoType.CreateVertex:
                case LegacyUndoType.PmxVertex_Add:
                case LegacyUndoType.VertexEdit:
                case LegacyUndoType.VertexFugou:
                case LegacyUndoType.WeightAll:
                case LegacyUndoType.Normal:
                case LegacyUndoType.Weight_Bone:
                case LegacyUndoType.VertexWeight:
                case LegacyUndoType.Other:
                    // Every vertex alias here, Other included, saves the entire vertex list rather
                    // than one vertex.
                    return LegacyUndoType.VertexList;

                case LegacyUndoType.PmxFace:
                case LegacyUndoType.PmxFaceUpdate:
                case LegacyUndoType.Face0:
                    // Face aliases stay per entry and still widen to FaceList through
                    // GetListUndoType when the index is out of range.
                    return LegacyUndoType.Face;
                case LegacyUndoType.EditFace_All:
                case LegacyUndoType.AddFace:
                case LegacyUndoType.PmxFace_Add:
                case LegacyUndoType.ModifyFace:
                    return LegacyUndoType.FaceList;

                case LegacyUndoType.EditMaterial:
                case LegacyUndoType.PmxMaterial:
                case LegacyUndoType.PmxMaterial_Set:
                case LegacyUndoType.SetMaterial:
                case LegacyUndoType.MaterialName:
                    return LegacyUndoType.Material;
                case LegacyUndoType.EditMaterial_All:
                case LegacyUndoType.AddMaterial:
                case LegacyUndoType.MaterialAdd:
                case LegacyUndoType.材質追加:
                case LegacyUndoType.MaterialSizingList:
                case LegacyUndoType.SizeMaterialFace:
                case LegacyUndoType.ModifyMaterialFace:
                    return LegacyUndoType.MaterialList;

                case LegacyUndoType.EditBone:
                case LegacyUndoType.PmxBone:
                case LegacyUndoType.PmxBones:
                case LegacyUndoType.PmxBone_Set:
                case LegacyUndoType.BoneLocal:
                    return LegacyUndoType.Bone;
                case LegacyUndoType.EditBone_All:
                case LegacyUndoType.AddBone:
                case LegacyUndoType.CreateBone:
                case LegacyUndoType.PmxBone_Add:
                case LegacyUndoType.骨設定_色:
                    return LegacyUndoType.BoneList;

                case LegacyUndoType.EditMorph:
                case LegacyUndoType.PmxMorph:
                case LegacyUndoType.MorphText:
                    return LegacyUndoType.Morph;
                case LegacyUndoType.EditMorph_All:
                case LegacyUndoType.AddMorph:
                case LegacyUndoType.Morph_Vertex:
                case LegacyUndoType.Morph_Bone:
                case LegacyUndoType.MorphMake:
                    return LegacyUndoType.MorphList;
                case LegacyUndoType.MorphBool:
                    // MorphBool saves the expression node's element list, not the morph list.
                    return LegacyUndoType.ExpList;

                case LegacyUndoType.EditNode:
                case LegacyUndoType.PmxNode:
                    return LegacyUndoType.Node;
                case LegacyUndoType.EditNode_All:
                case LegacyUndoType.AddNode:
                case LegacyUndoType.Morph_Node:
                    // Morph_Node saves the node list, not the morph list.
                    return LegacyUndoType.NodeList;

                case LegacyUndoType.EditBody:
                case LegacyUndoType.PmxBody:
                case LegacyUndoType.PmxBody_Set:
                    return LegacyUndoType.Body;
                case LegacyUndoType.EditBody_All:
                case LegacyUndoType.AddBody:
                case LegacyUndoType.CreateBody:
                case LegacyUndoType.PmxBody_Add:
                case LegacyUndoType.Rigid:
                case LegacyUndoType.刚体変更:
                    return LegacyUndoType.BodyList;

                case LegacyUndoType.EditJoint:
                case LegacyUndoType.PmxJoint:
                case LegacyUndoType.PmxJoints:
                case LegacyUndoType.PmxJoint_Set:
                    return LegacyUndoType.Joint;
                case LegacyUndoType.EditJoint_All:
                case LegacyUndoType.AddJoint:
                case LegacyUndoType.CreateJoint:
                case LegacyUndoType.PmxJoint_Add:
                    return LegacyUndoType.JointList;

                case LegacyUndoType.PmxSoftBody:
                case LegacyUndoType.PmxSoftBodys:
                    return LegacyUndoType.SoftBody;
                case LegacyUndoType.AddSoft:
                    return LegacyUndoType.SoftBodyList;

                case LegacyUndoType.Load_Skeleton:
                case LegacyUndoType.ReferSkeleton:
                    // Both skeleton aliases snapshot the whole skeleton, or null when there is
                    // none.
                    return LegacyUndoType.Skeleton;
                case LegacyUndoType.Anchor_Data:
                case LegacyUndoType.SetAnchorState:
                case LegacyUndoType.SetAnchorExceptState:
                case LegacyUndoType.SetAnchorBoneState:
                    return LegacyUndoType.Anchor;
                case LegacyUndoType.AnchorWithMirror_Data:
                    return LegacyUndoType.AnchorWithMirror;
                case LegacyUndoType.MoveAnchors_2:
                    return LegacyUndoType.AnchorPosition;
                case LegacyUndoType.Create_Anchor:
                case LegacyUndoType.Edit_Anchor:
                case LegacyUndoType.Move_Anchor:
                case LegacyUndoType.AddAnchor:
                case LegacyUndoType.Anchor_Insert:
                case LegacyUndoType.ChangeAnchor:
                case LegacyUndoType.ChangeAnchorShape:
                case LegacyUndoType.AllAnchor_Fix:
                case LegacyUndoType.Anchor_Mask_Change:
                case LegacyUndoType.AnchorAddRemove:
                    return LegacyUndoType.AnchorList;
                // Types that touch anchors and vertices use the whole-model copy, so both are
                // restored together.
                case LegacyUndoType.AnchorAndVertex:
                case LegacyUndoType.AnchorAndVertexAddRemove:
                    return LegacyUndoType.All;

            }
            // Any type not named above, the base kinds included, is returned as given, so applying
            // this twice gives the same result as once.
            return type;
        }

        /// <summary>
        /// Undoグループ作成
        /// </summary>
        /// <param name="bufs">Undoの配列</param>
        /// <returns></returns>
        public LegacyUndoBuffer CreateGroupBuffer(params LegacyUndoBuffer[] bufs)
        {
            // An empty input yields a Null-typed buffer with no data rather than an empty group.
            if (bufs.Length <= 0)
            {
                return new LegacyUndoBuffer(LegacyUndoType.Null, null, 0);
            }
            else if (bufs.Length == 1)
            {
                // A single buffer is returned itself, not wrapped, so a one-member Group is never
                // built here.
                return bufs[0];
            }

            LegacyUndoBuffer buf = new LegacyUndoBuffer();

            int count = bufs.Length;

            List<LegacyUndoBuffer> list = new List<LegacyUndoBuffer>();
            for (int i = 0; i < count; i++)
            {
                list.Add(bufs[i]);
            }

            buf.Type = LegacyUndoType.Group;
            // Index holds the member count; UpdateModel and AppendGroup_UndoBuffer read the count
            // from it.
            buf.Index = count;
            // Members keep the caller's order, and UpdateModel applies them last to first.
            buf.Data = list.ToArray();

            return buf;
        }

        /// <summary>
        /// undoスタックの末尾をundo群に追加する
        /// </summary>
        /// <param name="add">追加先頭</param>
        public void AppendGroup_UndoBuffer(LegacyUndoBuffer add)
        {
            // The undo stack must not be empty, since Stack.Peek throws InvalidOperationException
            // on an empty stack; the redo stack and the size limits are left untouched here.
            LegacyUndoBuffer buf = m_undo.Peek();
            // A Group on top is extended rather than nested; for example a group of 2 becomes a
            // group of 3 with add last, so add is the first to be undone.
            if (buf.Type == LegacyUndoType.Group)
            {
                int index = buf.Index;
                LegacyUndoBuffer[] bufs = (LegacyUndoBuffer[])buf.Data;
                LegacyUndoBuffer[] group = new LegacyUndoBuffer[index + 1];
                for (int i = 0; i < index; i++) group[i] = bufs[i];
                group[index] = add;

                LegacyUndoBuffer after = CreateGroupBuffer(group);

                // Replacing the top entry keeps the stack size the same, so the appended change is
                // undone in the same step as the earlier one.
                m_undo.Pop();
                m_undo.Push(after);
            }
            else
            {
                // A non-group top becomes the two-member group {top, add}; add is again undone
                // first.
                LegacyUndoBuffer newbuf = CreateGroupBuffer(buf, add);
                m_undo.Pop();
                m_undo.Push(newbuf);
            }
            if (UndoChanged != null) UndoChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// 与えられた頂点インデックスを元にUndoRedoバッファを作成
        /// </summary>
        /// <param name="indices">頂点インデックス配列</param>
        /// <returns>UndoRedoバッファ</returns>
        public LegacyUndoBuffer CreateVertexsBuffer(int[] indices, bool weight = false)
        {
            LegacyUndoBuffer buf = new LegacyUndoBuffer();

            // The index array is stored by reference, not copied, and each listed vertex is cloned
            // from the model's VertexList.
            int count = indices.Length;
            LegacyUndoBuffer.IndexArrayData data = new LegacyUndoBuffer.IndexArrayData();
            data.Indexs = indices;

            PmxVertex[] array = new PmxVertex[count];
            for (int i = 0; i < count; i++)
            {
                array[i] = m_pmx.VertexList[indices[i]].Clone();
            }
            data.Array = array;

            // The weight flag only picks the type tag; both tags hold whole-vertex clones and
            // UpdateModel restores them the same way.
            buf.Type = (weight) ? LegacyUndoType.VertexsWeight : LegacyUndoType.Vertexs;
            // Index is unused for these types; the vertex positions live in data.Indexs.
            buf.Index = 0;
            buf.Data = data;

            return buf;
        }

        /// <summary>
        /// 与えられた頂点インデックスを元にUndoRedoバッファを作成
        /// </summary>
        /// <param name="indices">頂点インデックス配列</param>
        /// <returns>UndoRedoバッファ</returns>
        public LegacyUndoBuffer CreateVertexsBuffer(List<PmxVertex> vxList, int[] indices, bool weight = false)
        {
            LegacyUndoBuffer buf = new LegacyUndoBuffer();

            int count = indices.Length;
            LegacyUndoBuffer.IndexArrayData data = new LegacyUndoBuffer.IndexArrayData();
            data.Indexs = indices;

            PmxVertex[] array = new PmxVertex[count];
            for (int i = 0; i < count; i++)
            {
                // The indices refer to vxList here, but UpdateModel writes the clones into the
                // model's VertexList at the same indices, and GetRedoBuffer snapshots from the
                // model's list.
                array[i] = vxList[indices[i]].Clone();
            }
            data.Array = array;

            buf.Type = (weight) ? LegacyUndoType.VertexsWeight : LegacyUndoType.Vertexs;
            buf.Index = 0;
            buf.Data = data;

            return buf;
        }

        /// <summary>
        /// インデックスマップバッファかどうか
        /// </summary>
        /// <param name="buf"></param>
        /// <returns></returns>
        public bool IsIndexMapBuffer(LegacyUndoBuffer buf)
        {
            bool ret=false;
            // Exactly the nine IndexMap types return true; GetRedoBuffer uses this to pick the
            // map-reversing path.
            switch (buf.Type)
            {
                case LegacyUndoType.VertexIndexMap:
                case LegacyUndoType.FaceIndexMap:
                case LegacyUndoType.MaterialIndexMap:
                case LegacyUndoType.BoneIndexMap:
                case LegacyUndoType.MorphIndexMap:
                case LegacyUndoType.NodeIndexMap:
                case LegacyUndoType.BodyIndexMap:
                case LegacyUndoType.JointIndexMap:
                case LegacyUndoType.SoftBodyIndexMap:
                    ret = true;
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// indexmap undoメソッド
        /// </summary>
        /// <param name="t"></param>
        /// <param name="indices"></param>
        /// <returns></returns>
        public LegacyUndoBuffer CreateIndexMapBuffer(LegacyUndoType t, int[] indices)
        {
            LegacyUndoBuffer buf = new LegacyUndoBuffer();
            buf.Type = t;
            buf.Index = -1; // not use
            buf.Data = indices;

            // A type outside the IndexMap kinds yields null instead of a buffer.
            if (!IsIndexMapBuffer(buf))
                return null;

            return buf;
        }

        #region ■private method

        /// <summary>
        /// undoスタックにプッシュする
        /// </summary>
        /// <param name="buf">追加する情報</param>
        private void PushUndo(LegacyUndoBuffer buf)
        {
            // Trimming runs before the push, so the new entry is never the one dropped.
            RepairUndoSize();
            m_undo.Push(buf);
            if (UndoChanged != null) UndoChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Undoバッファが最大サイズを超えた時、
        /// 指定サイズに縮小する。
        /// </summary>
        private void RepairUndoSize()
        {
            // Trimming happens only when both limits are zero or more.
            if (MaxUndoSize < 0) return;
            if (CutDownSize < 0) return;

            int count = m_undo.Count;
            // Trimming starts once the stack already holds MaxUndoSize entries before the new
            // push.
            if (count < MaxUndoSize) return;

            // Stack.ToArray lists entries from top to bottom, so the first size items are the
            // newest.
            LegacyUndoBuffer[] array = m_undo.ToArray();
            int size = Math.Min(array.Length, CutDownSize);

            LegacyUndoBuffer[] subarray = new LegacyUndoBuffer[size];
            Array.Copy(array, 0, subarray, 0, Math.Min(array.Length,size));
            // The Stack constructor pushes items in array order, so the array is reversed to put
            // the newest entry back on top; for example with MaxUndoSize 100 and CutDownSize 80,
            // at 100 entries the oldest 20 go and the push that follows leaves 81.
            Array.Reverse(subarray);

            // A new stack instance replaces m_undo; the redo stack is never trimmed.
            m_undo = new Stack<LegacyUndoBuffer>(subarray);

            // Stays true until Clear resets it.
            IsCutDown = true;
        }

        #endregion

        #region ■モデル更新メソッド

        /// <summary>
        /// モデルを更新
        /// </summary>
        /// <param name="buf">更新に使うundo情報</param>
        private void UpdateModel(LegacyUndoBuffer buf)
        {
            // count starts as buf.Index and is used only by the Vertexs and Group cases, which set
            // it again.
            int count = buf.Index;
            switch (buf.Type)
            {
                case LegacyUndoType.All:
                    PmxEdit.UpdateAll(m_pmx, buf.Data as PmxS);
                    break;
                case LegacyUndoType.Header:
                    PmxEdit.UpdateHeader(m_pmx, buf.Data as PmxHeader);
                    break;
                case LegacyUndoType.ModelInfo:
                    PmxEdit.UpdateModelInfo(m_pmx, buf.Data as PmxModelInfo);
                    break;
                case LegacyUndoType.Vertex:
                    // Single-element cases put the stored clone itself into the model's list, at
                    // the index recorded when the snapshot was taken.
                    m_pmx.VertexList[buf.Index] = (PmxVertex)buf.Data;
                    break;
                case LegacyUndoType.Vertexs:
                case LegacyUndoType.VertexsWeight:
                    LegacyUndoBuffer.IndexArrayData vdata = buf.GetIndexArrayData();
                    // Each stored clone goes back to the vertex index at the same position in
                    // Indexs.
                    count = vdata.Indexs.Length;
                    PmxVertex[] varray = (PmxVertex[])vdata.Array;
                    for (int i = 0; i < count; i++)
                    {
                        m_pmx.VertexList[vdata.Indexs[i]] = varray[i];
                    }
                    break;
                case LegacyUndoType.VertexList:
                    PmxEdit.UpdateVertexList(m_pmx, buf.Data as List<PmxVertex>);
                    break;
                case LegacyUndoType.Face:
                    m_pmx.FaceList[buf.Index] = (int)buf.Data;
                    break;
                case LegacyUndoType.FaceList:
                case LegacyUndoType.FacePart:
                    PmxEdit.UpdateFaceList(m_pmx, buf.Data as List<int>);
                    break;
                case LegacyUndoType.Material:
                    m_pmx.MaterialList[buf.Index] = (PmxMaterial)buf.Data;
                    break;
                case LegacyUndoType.MaterialList:
                    PmxEdit.UpdateMaterialList(m_pmx, buf.Data as List<PmxMaterial>);
                    break;
                case LegacyUndoType.Bone:
                case LegacyUndoType.IK:
                    m_pmx.BoneList[buf.Index] = (PmxBone)buf.Data;
                    break;
                case LegacyUndoType.BoneList:
                    PmxEdit.UpdateBoneList(m_pmx, buf.Data as List<PmxBone>);
                    break;
                case LegacyUndoType.Morph:
                    m_pmx.MorphList[buf.Index] = (PmxMorph)buf.Data;
                    break;
                case LegacyUndoType.MorphList:
                    PmxEdit.UpdateMorphList(m_pmx, buf.Data as List<PmxMorph>);
                    break;
                case LegacyUndoType.ExpList:
                    // Only the element list of the existing expression node is restored; with no
                    // node or with non-PmxNode data nothing changes.
                    if (m_pmx.ExpNode != null)
                    {
                        PmxNode node = buf.Data as PmxNode;
                        if (node != null)
                        {
                            m_pmx.ExpNode.ElementList.Clear();
                            m_pmx.ExpNode.ElementList.AddRange(node.ElementList);
                        }
                    }
                    break;
                case LegacyUndoType.Node:
                    m_pmx.NodeList[buf.Index] = (PmxNode)buf.Data;
                    // Both node cases call UpdateSystemNode after the node list changes.
                    m_pmx.UpdateSystemNode();
                    break;
                case LegacyUndoType.NodeList:
                    PmxEdit.UpdateNodeList(m_pmx, buf.Data as List<PmxNode>);
                    m_pmx.UpdateSystemNode();
                    break;
                case LegacyUndoType.Body:
                    m_pmx.BodyList[buf.Index] = (PmxBody)buf.Data;
                    break;
                case LegacyUndoType.BodyList:
                    PmxEdit.UpdateBodyList(m_pmx, buf.Data as List<PmxBody>);
                    break;
                case LegacyUndoType.Joint:
                    m_pmx.JointList[buf.Index] = (PmxJoint)buf.Data;
                    break;
                case LegacyUndoType.JointList:
                    PmxEdit.UpdateJointList(m_pmx, buf.Data as List<PmxJoint>);
                    break;
                case LegacyUndoType.SoftBody:
                    m_pmx.SoftBodyList[buf.Index] = (PmxSoftBody)buf.Data;
                    break;
                case LegacyUndoType.SoftBodyList:
                    PmxEdit.UpdateSoftBodyList(m_pmx, buf.Data as List<PmxSoftBody>);
                    break;

                // スケルトン
                case LegacyUndoType.Skeleton:
                    // Null data means no skeleton existed when the snapshot was taken, so the
                    // current one is released; otherwise a skeleton is set up and filled from the
                    // stored one.
                    if (buf.Data != null)
                    {
                        m_pmx.InitializeSkeleton();
                        m_pmx.Skeleton.FromPmxSkeleton(buf.Data as PmxSkeleton);
                    }
                    else
                    {
                        m_pmx.ReleaseSkeleton();
                    }
                    break;
                case LegacyUndoType.Anchor:
                case LegacyUndoType.AnchorBone:
                    if (m_pmx.Skeleton != null)
                    {
                        Anchor a = m_pmx.Skeleton.AnchorManager.AnchorList[buf.Index];
                        // The live anchor's Enable flag is read before the swap and put back on
                        // the restored anchor, so these kinds never change whether an anchor is
                        // enabled; MirrorAnchor below restores the stored anchor as is.
                        bool enable = a.Enable;
                        m_pmx.Skeleton.AnchorManager.AnchorList[buf.Index] = (Anchor)buf.Data;
                        m_pmx.Skeleton.AnchorManager.AnchorList[buf.Index].Enable = enable;
                    }
                    break;
                case LegacyUndoType.MirrorAnchor:
                    if (m_pmx.Skeleton != null)
                    {
                        m_pmx.Skeleton.AnchorManager.AnchorList[buf.Index] = (Anchor)buf.Data;
                    }
                    break;
                case LegacyUndoType.AnchorWithMirror:
                    if (m_pmx.Skeleton != null)
                    {
                        var o = buf.Data as object[];
                        // A single anchor was stored; otherwise the array holds both indices and
                        // both clones, written back to their own slots.
                        if (o == null)
                        {
                            m_pmx.Skeleton.AnchorManager.AnchorList[buf.Index] = (Anchor)buf.Data;
                        }
                        else
                            // 様々な編集に使われるインターフェース。
                            // 現在はミラー値変更のみ
                        {
                            int index0 = (int)o[0];
                            int index1=(int)o[1];
                            m_pmx.Skeleton.AnchorManager.AnchorList[index0]  = (Anchor)o[2];
                            m_pmx.Skeleton.AnchorManager.AnchorList[index1] = (Anchor)o[3];
                        }
                    }
                    break;
                case LegacyUndoType.AnchorList:
                    if (m_pmx.Skeleton != null)
                        PmxEdit.UpdateAnchorList(m_pmx, (List<Anchor>)buf.Data, true);
                    break;
                case LegacyUndoType.AnchorPosition:
                    if (m_pmx.Skeleton != null)
                    {
                        var plist = buf.Data as List<Vector3>;
                        if (plist != null)
                        {
                            // pi walks the flat position list across anchors in the order
                            // ConvertUndoBuffer built it.
                            int pi = 0;

                            List<Anchor> anchors = m_pmx.Skeleton.AnchorManager.AnchorList;
                            for (int i = 0; i < anchors.Count; i++)
                            {
                                // The inner loop stops when either the anchor or the stored list
                                // runs out, so a count mismatch leaves later points unchanged
                                // rather than throwing.
                                for(int j=0;j<anchors[i].Position.Length && pi < plist.Count; j++,pi++)
                                {
                                    anchors[i].Position[j]=plist[pi];
                                }
                                // UpdatePosition runs for every anchor that was visited, including
                                // one that was only partly filled.
                                anchors[i].UpdatePosition();
                                // Once the stored positions are used up, the remaining anchors are
                                // not visited.
                                if (pi >= plist.Count) break;
                            }
                        }
                    }
                    break;

                case LegacyUndoType.RemapMaterial:
                    // Remap buffers restore through their own ResetIndex, given the model.
                    PmxRemapMaterialUndoBuffer.ResetIndex((PmxRemapMaterialUndoBuffer)buf, m_pmx);
                    break;
                case LegacyUndoType.RemapBone:
                    PmxRemapBoneUndoBuffer.ResetIndex((PmxRemapBoneUndoBuffer)buf, m_pmx);
                    break;
                case LegacyUndoType.RemapMorph:
                    PmxRemapMorphUndoBuffer.ResetIndex((PmxRemapMorphUndoBuffer)buf, m_pmx);
                    break;
                case LegacyUndoType.RemapBody:
                    PmxRemapBodyUndoBuffer.ResetIndex((PmxRemapBodyUndoBuffer)buf, m_pmx);
                    break;
                case LegacyUndoType.VertexIndexMap:
                    {
                        var rdata = (int[])buf.Data;
                        // The stored map M is passed through ReverseMap before it is applied;
                        // GetRedoBuffer stores ReverseMap(M), so a later Redo applies
                        // ReverseMap(ReverseMap(M)).
                        IndexRemap.RemapListObject(m_pmx.VertexList, IndexRemap.ReverseMap(rdata));
                    }
                    break;
                case LegacyUndoType.FaceIndexMap:
                    {
                        var rdata = (int[])buf.Data;
                        IndexRemap.RemapListObject(m_pmx.FaceList, IndexRemap.ReverseMap(rdata));
                    }
                    break;
                case LegacyUndoType.MaterialIndexMap:
                    {
                        var rdata = (int[])buf.Data;
                        IndexRemap.RemapListObject(m_pmx.MaterialList, IndexRemap.ReverseMap(rdata));
                    }
                    break;
                case LegacyUndoType.BoneIndexMap:
                    {
                        var rdata = (int[])buf.Data;
                        IndexRemap.RemapListObject(m_pmx.BoneList, IndexRemap.ReverseMap(rdata));
                    }
                    break;
                case LegacyUndoType.MorphIndexMap:
                    {
                        var rdata = (int[])buf.Data;
                        IndexRemap.RemapListObject(m_pmx.MorphList, IndexRemap.ReverseMap(rdata));
                    }
                    break;
                case LegacyUndoType.NodeIndexMap:
                    {
                        var rdata = (int[])buf.Data;
                        IndexRemap.RemapListObject(m_pmx.NodeList, IndexRemap.ReverseMap(rdata));
                    }
                    break;
                case LegacyUndoType.BodyIndexMap:
                    {
                        var rdata = (int[])buf.Data;
                        IndexRemap.RemapListObject(m_pmx.BodyList, IndexRemap.ReverseMap(rdata));
                    }
                    break;
                case LegacyUndoType.JointIndexMap:
                    {
                        var rdata = (int[])buf.Data;
                        IndexRemap.RemapListObject(m_pmx.JointList, IndexRemap.ReverseMap(rdata));
                    }
                    break;
                case LegacyUndoType.SoftBodyIndexMap:
                    {
                        var rdata = (int[])buf.Data;
                        IndexRemap.RemapListObject(m_pmx.SoftBodyList, IndexRemap.ReverseMap(rdata));
                    }
                    break;

                case LegacyUndoType.Group:
                    count = buf.Index;
                    LegacyUndoBuffer[] bufs = (LegacyUndoBuffer[])buf.Data;
                    // Members are applied last to first; for example a Group {A, B} restores B,
                    // then A, so where both touched the same data, A's older state wins.
                    for (int i = count - 1; i >= 0; i--)
                    {
                        // Nested groups are handled by the same recursion.
                        UpdateModel(bufs[i]);
                    }
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region ■undo,redo制御メソッド

        /// <summary>
        /// undoバッファを1つ戻す
        /// </summary>
        public void Undo()
        {
            // With an empty undo stack nothing happens and no event fires.
            if (m_undo.Count <= 0) { return; }

            // undoバッファから取り出し
            LegacyUndoBuffer buf = m_undo.Pop();
            // UndoChanged fires before the model has been changed.
            if (UndoChanged != null) UndoChanged(this, EventArgs.Empty);

            // REDOバッファを準備
            LegacyUndoBuffer redo = GetRedoBuffer(buf);
            // The redo snapshot is taken from the model before UpdateModel below; swapping these
            // steps would make the redo buffer hold the restored state, and Redo would change
            // nothing.
            PushRedu(redo);

            // undoバッファの内容からモデルを更新
            UpdateModel(buf);

            if (UndoProc != null)
            {
                // Handlers get the applied undo buffer and the new redo buffer, after the model is
                // already updated.
                LegacyUndoEventArgs args = new LegacyUndoEventArgs(buf, redo);
                UndoProc(this, args);
            }
        }

        /// <summary>
        /// redo用のバッファを生成する
        /// </summary>
        /// <param name="buf">undo情報</param>
        /// <returns>redo用情報</returns>
        private LegacyUndoBuffer GetRedoBuffer(LegacyUndoBuffer buf)
        {
            // With no model there is nothing to snapshot, so null is returned.
            if (m_pmx == null) return null;
            LegacyUndoBuffer redo = null;

            // グループの時は、undo配列ごとにredo情報を追加する
            if (buf.Type == LegacyUndoType.Group)
            {
                int count = buf.Index;
                List<LegacyUndoBuffer> rlist = new List<LegacyUndoBuffer>();

                LegacyUndoBuffer[] ubufs = (LegacyUndoBuffer[])buf.Data;
                // Each member gets its opposite snapshot in the same order, so the redo group
                // lines up with the undo group member by member.
                for (int i = 0; i < ubufs.Length; i++)
                {
                    rlist.Add(GetRedoBuffer(ubufs[i]));
                }
                redo = CreateGroupBuffer(rlist.ToArray());
               
            }
            else if (buf.Type == LegacyUndoType.Vertexs)
            {
                // The same vertex indices are snapshotted again from the current model, keeping
                // the weight tag.
                redo = CreateVertexsBuffer(buf.GetIndexArrayData().Indexs, false);
            }
            else if (buf.Type == LegacyUndoType.VertexsWeight)
            {
                redo = CreateVertexsBuffer(buf.GetIndexArrayData().Indexs, true);
            }
            else if (IsIndexMapBuffer(buf))
            {
                // The opposite of an index map is stored as ReverseMap of it.
                redo = CreateIndexMapBuffer(buf.Type, IndexRemap.ReverseMap((int[])buf.Data));
            }
            else
            {
                // The stored type is already a base kind, so ConvertUndoBuffer snapshots the same
                // target; Remap kinds are rebuilt from the current model and User raises
                // UserConvert again.
                redo = ConvertUndoBuffer(buf.Type, buf.Index);
            }

            return redo;
        }

        /// <summary>
        /// Redoスタックにプッシュする
        /// </summary>
        /// <param name="buf">追加する情報</param>
        private void PushRedu(LegacyUndoBuffer buf)
        {
            // The redo stack has no size limit.
            m_redo.Push(buf);
            if (RedoChanged != null) RedoChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// redoバッファを1つ戻す
        /// </summary>
        public void Redo()
        {
            // With an empty redo stack nothing happens and no event fires.
            if (m_redo.Count <= 0) { return; }

            LegacyUndoBuffer buf = m_redo.Pop();
            if (RedoChanged != null) RedoChanged(this, EventArgs.Empty);

            // GetRedoBuffer works in both directions; here it snapshots the current state to go
            // back on the undo stack.
            LegacyUndoBuffer undo = GetRedoBuffer(buf);
            // PushUndo may trim old undo history; unlike SetUndo, the rest of the redo stack is
            // kept.
            PushUndo(undo);

            UpdateModel(buf);

            if (RedoProc != null)
            {
                // Args keep the (undo, redo) order used by Undo, so buf, the applied redo buffer,
                // comes second.
                LegacyUndoEventArgs args = new LegacyUndoEventArgs(undo, buf);
                RedoProc(this, args);
            }
        }

        #endregion
    }
}
