using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SlimDX;
using PmxEditor;
using PmxLib;

namespace PmxViewForm
{
    /// <summary>
    /// 物体の選択状態とマウス操作の振り分け
    /// The selection itself lives in the draw options (Option_VertexEf, Option_SelectedFace,
    /// Option_Bone, Option_Body, Option_Joint, Option_Anchor); this part reads and writes it by
    /// object type, raises SelectedChanged, and turns mouse input on the views into camera moves,
    /// handle edits, weight mapping, knife/extension edits or point/box/arc/free selection.
    /// </summary>
    internal partial class PMXDraw
    {
        #region フィールド
        // 編集シーケンス
        protected EditSequenceParameter m_seq;
        /// <summary>
        /// Exists from construction, unlike m_seq, which is assigned elsewhere.
        /// </summary>
        protected EditSequenceParameter m_seqMirror = new EditSequenceParameter();
        // Undo
        protected LegacyUndoManager m_undoManager;
        protected LegacyUndoBuffer m_undoBuffer;
        private LegacyUndoBuffer m_mappingUndoBuf;
        // 拡張編集
        private ExtensionEditParameter m_exPara;
        private ExtensionModeType m_extensionMode = ExtensionModeType.VertexFace;
        private bool m_enableExtension;
        // 表示・選択状態の退避
        private enum VisibleType
        {
            MappingVertex,
            MappingSelect,
            MappingWeight,
            MappingHandle,
            MappingWindow,
        }
        private bool[] m_preVisible = new bool[16];
        private bool[] m_preSelectEnable = new bool[5];
        private SelectModeType m_preMode = SelectModeType.Point;
        private SelectedObjectBuffer m_preSelectBuf;
        private Color m_lineCol;
        // ハンドル編集
        protected HandleModeType m_handleMode = HandleModeType.MRS_Move;
        private bool m_enableHandleEdit;
        private bool m_editChangeFlag;
        protected Vector3 m_stCrossPos;
        protected Vector3 m_stHandlePos;
        protected Vector3 m_stPosOffset;
        protected Matrix m_stWVP = Matrix.Identity;
        protected Matrix m_stIWVP = Matrix.Identity;
        protected Matrix m_stIVP = Matrix.Identity;
        // ウエイト・ナイフ
        private bool m_enableWeightOnly;
        private bool m_weightMapStart;
        private Point m_dirStartPos;
        private bool m_enableKnife;
        private bool m_knifeStart;
        private Point m_kifeStartPos;
        // カメラ
        private int m_multiCameraTarget;
        /// <summary>
        /// Maps each view control to its camera index. A control missing from the table is treated
        /// as view 0.
        /// </summary>
        private Dictionary<Control, int> m_viewTable = new Dictionary<Control, int>();
        // エフェクト描画中
        private bool m_ef;
        // イベント
        private EventHandler m_enableKnifeEditChanged;
        private EventHandler m_enableEffectDrawChanged;
        private EventHandler m_enableHandleEditChanged;
        private EventHandler<AnchorSelectedEventArgs> m_anchorSelected;

        // マウス選択
        private bool m_selecting;
        private Point m_selectSt;
        private List<Point> m_freePath = new List<Point>();
        private AppendObject m_selectApp = AppendObject.New;
        private int m_mouseTarget;
        #endregion

        #region 選択の設定
        /// <summary>
        /// アンカーが選択された
        /// </summary>
        public event EventHandler<AnchorSelectedEventArgs> AnchorSelected
        {
            add { m_anchorSelected += value; }
            remove { m_anchorSelected -= value; }
        }
        /// <summary>
        /// 拡張編集の面作成を取り消した
        /// </summary>
        public event EventHandler ExtensionEdit_ClearFace;
        /// <summary>
        /// 選択が変わった
        /// </summary>
        public event EventHandler<SelectedChangedEventArgs> SelectedChanged;
        /// <summary>
        /// 選択モードが変わった
        /// </summary>
        public event EventHandler SelectModeChanged;
        /// <summary>
        /// 選択対象の有効が変わった
        /// </summary>
        public event EventHandler EnableSelectChanged;

        private SelectModeType m_selectMode = SelectModeType.Point;
        /// <summary>
        /// 選択方法
        /// </summary>
        public SelectModeType SelectMode
        {
            get { return m_selectMode; }
            set
            {
                // The early return means SelectModeChanged is raised only on a real change. The
                // arc frame is shown only for Arc and Phi.
                if (m_selectMode == value) return;
                m_selectMode = value;
                if (ArcFrame != null) ArcFrame.Enable = (value == SelectModeType.Arc || value == SelectModeType.Phi);
                if (SelectModeChanged != null) SelectModeChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Indexed by (int)SelectObjectType. Adding an object type means growing this array.
        /// </summary>
        private bool[] m_enableSelect = new bool[6];
        private bool GetEnableSelect(SelectObjectType t) { return m_enableSelect[(int)t]; }
        private void SetEnableSelect(SelectObjectType t, bool v)
        {
            // The event fires only on a change, so SetAllEnableSelect raises between zero and six
            // events.
            if (m_enableSelect[(int)t] == v) return;
            m_enableSelect[(int)t] = v;
            if (EnableSelectChanged != null) EnableSelectChanged(this, EventArgs.Empty);
        }
        public bool EnableSelect_Vertex { get { return GetEnableSelect(SelectObjectType.Vertex); } set { SetEnableSelect(SelectObjectType.Vertex, value); } }
        public bool EnableSelect_Face { get { return GetEnableSelect(SelectObjectType.Face); } set { SetEnableSelect(SelectObjectType.Face, value); } }
        public bool EnableSelect_Bone { get { return GetEnableSelect(SelectObjectType.Bone); } set { SetEnableSelect(SelectObjectType.Bone, value); } }
        public bool EnableSelect_Body { get { return GetEnableSelect(SelectObjectType.Body); } set { SetEnableSelect(SelectObjectType.Body, value); } }
        public bool EnableSelect_Joint { get { return GetEnableSelect(SelectObjectType.Joint); } set { SetEnableSelect(SelectObjectType.Joint, value); } }
        public bool EnableSelect_Anchor { get { return GetEnableSelect(SelectObjectType.AnchorVertex); } set { SetEnableSelect(SelectObjectType.AnchorVertex, value); } }

        /// <summary>
        /// すべての選択対象の有効を設定する
        /// </summary>
        public void SetAllEnableSelect(bool flag)
        {
            EnableSelect_Vertex = flag;
            EnableSelect_Face = flag;
            EnableSelect_Bone = flag;
            EnableSelect_Body = flag;
            EnableSelect_Joint = flag;
            EnableSelect_Anchor = flag;
        }

        private bool m_enableSelectObject;
        /// <summary>
        /// マウスによる物体選択を行う
        /// </summary>
        public bool EnableSelectObject
        {
            get { return m_enableSelectObject; }
            set
            {
                if (m_enableSelectObject == value) return;
                m_enableSelectObject = value;
                // Turning selection off during a drag ends it without applying it. EndMouseSelect
                // with no arguments only hides the frame.
                if (!value) EndMouseSelect();
                if (EnableSelectChanged != null) EnableSelectChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// マウス選択の受け付け
        /// </summary>
        public bool EnableMouseSelect { get; set; }
        /// <summary>
        /// 複数選択を許す（falseなら先頭の1件のみ）
        /// </summary>
        public bool MultiSelect { get; set; }
        /// <summary>
        /// 表面のみ選択
        /// </summary>
        public bool OnlyFrontFaceSelect { get; set; }
        /// <summary>
        /// 円選択でボーンを選ぶとき、移動可能ボーンを優先する
        /// </summary>
        public bool PrimaryMoveBoneAtSelect { get; set; }
        /// <summary>
        /// フェイ選択を取り消す
        /// </summary>
        public bool PhiSelectCancel { get; set; }
        /// <summary>
        /// ボーン以外の選択を取り消す（ウエイト塗り中など）
        /// </summary>
        public bool CancelNonBoneSelect { get; set; }
        /// <summary>
        /// 頂点選択に合わせて面を選択する
        /// </summary>
        public bool AutoFace_SelectFace { get; set; }
        /// <summary>
        /// 円選択の半径
        /// </summary>
        public int SelectArcSize
        {
            // Falls back to DefaultArcSize while there is no ArcFrame. Setting the size is then
            // ignored.
            get { return (ArcFrame != null) ? ArcFrame.Size : DefaultArcSize; }
            // Clamped to at least 1. For example, setting it to -1 gives 1.
            set { if (ArcFrame != null) ArcFrame.Size = Math.Max(1, value); }
        }
        #endregion

        #region 選択の取得・設定
        /// <summary>
        /// 選択中のインデックス
        /// </summary>
        /// <param name="sort">昇順にする</param>
        public int[] GetSelectedIndices(SelectObjectType type, bool sort = false)
        {
            int[] ret = null;
            switch (type)
            {
                case SelectObjectType.Vertex:
                    ret = (Option_VertexEf != null) ? Option_VertexEf.EnumSelected(true).ToArray() : null;
                    break;
                case SelectObjectType.Face:
                    ret = (Option_SelectedFace != null) ? Option_SelectedFace.FaceIndex : null;
                    break;
                case SelectObjectType.Bone:
                    ret = (Option_Bone != null) ? Option_Bone.SelectedIndices : null;
                    break;
                case SelectObjectType.Body:
                    ret = (Option_Body != null) ? Option_Body.SelectedIndices : null;
                    break;
                case SelectObjectType.Joint:
                    ret = (Option_Joint != null) ? Option_Joint.SelectedIndices : null;
                    break;
                case SelectObjectType.AnchorVertex:
                    ret = (Option_Anchor != null) ? Option_Anchor.SelectedVertexIndices : null;
                    break;
            }
            // The result is never null. A missing option object gives an empty array.
            if (ret == null) return new int[0];
            // The array is copied so that sorting or changing the result never alters the array
            // held by the option object.
            ret = (int[])ret.Clone();
            if (sort) Array.Sort(ret);
            return ret;
        }

        /// <summary>
        /// 選択中の先頭インデックス（なければ-1）
        /// </summary>
        public int GetSelectedIndex(SelectObjectType type)
        {
            var ix = GetSelectedIndices(type);
            return ix.Length > 0 ? ix[0] : -1;
        }

        /// <summary>
        /// 選択数
        /// </summary>
        public int GetSelectedCount(SelectObjectType type)
        {
            // The vertex count is read directly, so nothing is enumerated or copied.
            if (type == SelectObjectType.Vertex && Option_VertexEf != null) return Option_VertexEf.SelectedCount;
            return GetSelectedIndices(type).Length;
        }

        /// <summary>
        /// 選択中のアンカー（アンカー頂点の属するアンカー）
        /// </summary>
        public int[] GetSelectedAnchorIndices(bool sort = false)
        {
            var list = new List<int>();
            foreach (int avx in GetSelectedIndices(SelectObjectType.AnchorVertex))
            {
                int rIndex, aIndex;
                // Only rIndex is kept. Duplicates are removed and the first-seen order is kept
                // unless sort is set.
                WeightAnchorManager.FromAnchorVertexIndex(avx, out rIndex, out aIndex);
                if (!list.Contains(rIndex)) list.Add(rIndex);
            }
            if (sort) list.Sort();
            return list.ToArray();
        }

        /// <summary>
        /// 1件を選択する（負なら選択解除）
        /// </summary>
        public void SetSelectedIndex(SelectObjectType type, int index, bool update = false)
        {
            // A negative index clears the selection for this type.
            SetSelectedIndices(type, index < 0 ? new int[0] : new int[] { index }, update);
        }

        /// <summary>
        /// 選択を設定する（範囲外・マスクされた頂点・選択できない面は除く）
        /// </summary>
        /// <param name="update">表示も更新する</param>
        public void SetSelectedIndices(SelectObjectType type, int[] indices, bool update = false)
        {
            // With no model, nothing changes and no event is raised.
            if (m_pmx == null) return;
            IEnumerable<int> src = indices ?? new int[0];
            int count = 0;
            switch (type)
            {
                case SelectObjectType.Vertex: count = m_pmx.VertexList.Count; break;
                case SelectObjectType.Face: count = m_pmx.FaceList.Count; break;
                case SelectObjectType.Bone: count = m_pmx.BoneList.Count; break;
                case SelectObjectType.Body: count = m_pmx.BodyList.Count; break;
                case SelectObjectType.Joint: count = m_pmx.JointList.Count; break;
                // Anchor vertices have no upper bound here, so only negative indices are removed.
                case SelectObjectType.AnchorVertex: count = int.MaxValue; break;
            }
            src = src.Where(i => i >= 0 && i < count);
            if (type == SelectObjectType.Vertex && VertexIndexTable != null)
            {
                // Vertices missing from VertexIndexTable are dropped.
                src = src.Where(i => VertexIndexTable.ContainsKey(i));
            }
            if (type == SelectObjectType.Face)
            {
                // 面は1面につき FaceList 上の3つの位置で持つ
                src = src.Select(i => (i / 3) * 3).Where(i => i + 2 < count && IsEnableFace(m_pmx, i)).SelectMany(i => new[] { i, i + 1, i + 2 });
            }
            // Duplicates are removed with first occurrence kept. Passing 7 and 8 yields 6, 7, 8
            // only once.
            int[] ix = src.Distinct().ToArray();
            // Without MultiSelect, only the first remaining entry is kept in input order, not the
            // lowest. For faces, the first three positions make one whole face.
            if (!MultiSelect && ix.Length > 1) ix = ix.Take(type == SelectObjectType.Face ? 3 : 1).ToArray();

            switch (type)
            {
                case SelectObjectType.Vertex:
                    if (Option_VertexEf != null) Option_VertexEf.SetSelected(ix, true, true);
                    break;
                case SelectObjectType.Face:
                    if (Option_SelectedFace != null) Option_SelectedFace.SetFaceIndex(ix);
                    break;
                case SelectObjectType.Bone:
                    if (Option_Bone != null) Option_Bone.SetSelectedBone(ix);
                    break;
                case SelectObjectType.Body:
                    if (Option_Body != null) Option_Body.SetSelectedBody(ix);
                    break;
                case SelectObjectType.Joint:
                    if (Option_Joint != null) Option_Joint.SetSelectedJoint(ix);
                    break;
                case SelectObjectType.AnchorVertex:
                    if (Option_Anchor != null) Option_Anchor.SetSelectedVertexIndex(ix);
                    break;
            }
            // Every cached projected array is rebuilt on its next Create call.
            if (m_pPosManager != null) m_pPosManager.ForceUpdate = true;
            // Raised even when the selection did not change or the option object is null.
            if (SelectedChanged != null) SelectedChanged(this, new SelectedChangedEventArgs(type));
            if (update) UpdateDraw();
        }

        /// <summary>
        /// 面が選択できるか（3頂点とも表示されている）
        /// </summary>
        public bool IsEnableFace(PmxS pmx, int fx)
        {
            // Rounds down to the first position of the face. For example, 5 becomes 3.
            fx = (fx / 3) * 3;
            if (fx < 0 || fx + 2 >= pmx.FaceList.Count) return false;
            // Without a vertex table, every complete face is selectable.
            if (VertexIndexTable == null) return true;
            return VertexIndexTable.ContainsKey(pmx.FaceList[fx])
                && VertexIndexTable.ContainsKey(pmx.FaceList[fx + 1])
                && VertexIndexTable.ContainsKey(pmx.FaceList[fx + 2]);
        }

        /// <summary>
        /// すべての選択を解除する
        /// </summary>
        public void ClearSelected()
        {
            // This raises SelectedChanged six times and does not redraw.
            SetSelectedIndices(SelectObjectType.Vertex, null);
            SetSelectedIndices(SelectObjectType.Face, null);
            SetSelectedIndices(SelectObjectType.Bone, null);
            SetSelectedIndices(SelectObjectType.Body, null);
            SetSelectedIndices(SelectObjectType.Joint, null);
            SetSelectedIndices(SelectObjectType.AnchorVertex, null);
        }

        /// <summary>
        /// 有効な選択対象が選択されているか
        /// </summary>
        public bool ExistSelectedObject()
        {
            return !SelectedObjectBuffer.IsSelectedEmptyForEdit(this);
        }

        /// <summary>
        /// 有効な選択対象をすべて選択する
        /// </summary>
        public void SelectAllObject()
        {
            if (m_pmx == null) return;
            // Saved first so that UndoSelected can return to the selection from before select-all.
            // Anchor vertices are not touched.
            StoreSelected();
            Func<int, int[]> all = (n) => Enumerable.Range(0, n).ToArray();
            if (EnableSelect_Vertex) SetSelectedIndices(SelectObjectType.Vertex, all(m_pmx.VertexList.Count));
            // Faces are passed as the start of each triple. For example, 9 positions give 0, 3, 6.
            if (EnableSelect_Face) SetSelectedIndices(SelectObjectType.Face, Enumerable.Range(0, m_pmx.FaceList.Count / 3).Select(i => i * 3).ToArray());
            if (EnableSelect_Bone) SetSelectedIndices(SelectObjectType.Bone, all(m_pmx.BoneList.Count));
            if (EnableSelect_Body) SetSelectedIndices(SelectObjectType.Body, all(m_pmx.BodyList.Count));
            if (EnableSelect_Joint) SetSelectedIndices(SelectObjectType.Joint, all(m_pmx.JointList.Count));
            UpdateDraw();
        }

        /// <summary>
        /// 選択頂点だけで張られた面を選択する
        /// </summary>
        public void SelectFace_SelectVertex()
        {
            if (m_pmx == null) return;
            var vt = new HashSet<int>(GetSelectedIndices(SelectObjectType.Vertex));
            var list = new List<int>();
            var f = m_pmx.FaceList;
            // A trailing incomplete triple in FaceList is ignored.
            for (int i = 0; i + 2 < f.Count; i += 3)
            {
                if (vt.Contains(f[i]) && vt.Contains(f[i + 1]) && vt.Contains(f[i + 2])) list.Add(i);
            }
            SetSelectedIndices(SelectObjectType.Face, list.ToArray(), true);
        }

        /// <summary>
        /// 選択ボーンの子孫を選択に加える
        /// </summary>
        public void SelectBone_Child()
        {
            if (m_pmx == null) return;
            var sel = new HashSet<int>(GetSelectedIndices(SelectObjectType.Bone));
            var bones = m_pmx.BoneList;
            bool added = true;
            // The loop repeats until a pass adds nothing, so descendants at any depth are found
            // whatever their list order. It always ends because the set only grows.
            while (added)
            {
                added = false;
                for (int i = 0; i < bones.Count; i++)
                {
                    if (!sel.Contains(i) && sel.Contains(bones[i].Parent))
                    {
                        sel.Add(i);
                        added = true;
                    }
                }
            }
            // The result is passed in ascending order.
            SetSelectedIndices(SelectObjectType.Bone, sel.OrderBy(i => i).ToArray(), true);
        }

        // 選択前の状態を保存
        private void StoreSelected()
        {
            m_preSelectBuf = SelectedObjectBuffer.CreateSelected(this, false);
        }

        /// <summary>
        /// 直前の選択状態に戻す（もう一度呼ぶと元に戻る）
        /// </summary>
        public void UndoSelected()
        {
            if (m_preSelectBuf == null) return;
            // The current state is captured before restoring, so a second call swaps back.
            var cur = SelectedObjectBuffer.CreateSelected(this, false);
            m_preSelectBuf.SelectObject(this);
            m_preSelectBuf = cur;
            UpdateDraw();
        }
        #endregion

        #region 点選択
        // 点選択の拾い範囲(px)
        private const int PointSelectRange = 5;

        /// <summary>
        /// 位置に最も近い頂点を選択する
        /// </summary>
        protected void PointSelect_Vertex(Point p, AppendObject app)
        {
            // Positions are refreshed before reading. The cache decides whether any work is done.
            this.m_pPosManager.CreateVertexPosition();
            var pos = this.m_pPosManager.VertexPosition;
            int best = -1;
            // The limit is just over 5 squared, so hits up to 5 px away count. An offset of (3,4)
            // gives 25 and is accepted; (4,4) gives 32 and is rejected.
            float bestD = PointSelectRange * PointSelectRange + 0.5f;
            float bestZ = float.MaxValue;
            for (int i = 0; i < pos.Length; i++)
            {
                float dx = pos[i].Position.X - p.X, dy = pos[i].Position.Y - p.Y;
                float d = dx * dx + dy * dy;
                // 同じ距離なら手前(Zが小さい)を優先
                if (d < bestD || (d == bestD && pos[i].Position.Z < bestZ))
                {
                    // Stores the entry's own vertex index, not its array position.
                    best = pos[i].Index;
                    bestD = d;
                    bestZ = pos[i].Position.Z;
                }
            }
            int[] indx = best >= 0 ? new int[] { best } : new int[0];
            switch (app)
            {
                case AppendObject.Add:
                    indx = CP.ComposeIndices(Option_VertexEf.EnumSelected(true).ToArray(), indx);
                    break;
                case AppendObject.Remove:
                    indx = CP.RemoveIndices(Option_VertexEf.EnumSelected(true).ToArray(), indx);
                    break;
            }
            SetSelectedIndices(SelectObjectType.Vertex, indx);
        }

        /// <summary>
        /// 位置のボーンを選択する（重なっている場合は現在の選択の次）
        /// </summary>
        protected void PointSelect_Bone(Point p, AppendObject app)
        {
            // Returns -1 when no bone is selected. It is passed so that GetIndexList can step past
            // the current bone when several overlap.
            int startindex = this.GetSelectedIndex(SelectObjectType.Bone);
            this.m_pPosManager.CreateBonePosition();
            // This is an 11 by 11 pixel square from p-5 to p+5 inclusive.
            var r = new Rectangle(p.X - PointSelectRange, p.Y - PointSelectRange, PointSelectRange * 2 + 1, PointSelectRange * 2 + 1);
            int[] indx = Option_Bone.GetIndexList(this.m_pPosManager.BonePosition, r, true, startindex, Option_Bone.ShowUnVisibleBone).ToArray();
            switch (app)
            {
                case AppendObject.Add:
                    indx = CP.ComposeIndices(Option_Bone.SelectedIndices, indx);
                    break;
                case AppendObject.Remove:
                    indx = CP.RemoveIndices(Option_Bone.SelectedIndices, indx);
                    break;
            }
            SetSelectedIndices(SelectObjectType.Bone, indx);
        }
        #endregion

        #region マウス操作
        /// <summary>
        /// 修飾キーからの追加・削除（Shift:追加 Ctrl:削除）
        /// </summary>
        protected AppendObject GetAppendState()
        {
            // Shift is tested first, so Shift+Ctrl adds.
            var k = Control.ModifierKeys;
            if ((k & Keys.Shift) == Keys.Shift) return AppendObject.Add;
            if ((k & Keys.Control) == Keys.Control) return AppendObject.Remove;
            return AppendObject.New;
        }

        // マウスイベントのビューを編集対象にする
        private void SetCurrentEditTarget_AtMouseEvent(object sender, bool setCamera)
        {
            var c = sender as Control;
            int target = 0;
            if (c != null && m_viewTable.ContainsKey(c)) target = m_viewTable[c];
            m_mouseTarget = target;
            if (IsMultiCamera)
            {
                MultiEditTarget = target;
                // The camera target changes only when setCamera is true. The edit target always
                // follows the view.
                if (setCamera) MultiCameraTarget = target;
            }
        }

        // マウス操作の振り分けに使う操作モード（ウエイト塗りが直接有効にされた場合も塗りとして扱う）
        private OperateModeType MouseOperateMode
        {
            get
            {
                if (OperateMode == OperateModeType.Select && Mapping.Enable) return OperateModeType.WeightMapping;
                return OperateMode;
            }
        }

        private SDXLib.CameraControler MouseCC
        {
            // The target is clamped into CameraPara's range; for example, 3 with two cameras gives
            // 1. CameraPara must have at least one entry.
            get { return CameraPara[Math.Max(0, Math.Min(CameraPara.Length - 1, m_mouseTarget))].CC; }
        }

        private void Event_MouseDown(object sender, MouseEventArgs e)
        {
            // Any exception during handling is discarded, so the state stays as far as handling
            // got.
            try
            {
                if (m_pmx == null) return;
                SetCurrentEditTarget_AtMouseEvent(sender, true);
                switch (MouseOperateMode)
                {
                    case OperateModeType.EditKnife:
                        // Once a knife cut has started, every button goes to the knife handler.
                        if (e.Button == MouseButtons.Left || m_knifeStart) { Event_KnifeEdit_MouseDown(sender, e); return; }
                        break;
                    case OperateModeType.EditExtension:
                        if (e.Button == MouseButtons.Left) { Event_ExtensionEdit_MouseDown(sender, e); return; }
                        break;
                    case OperateModeType.WeightMapping:
                        if (e.Button == MouseButtons.Left) { MappingProc_MouseDown(e); return; }
                        // A right click during a weight stroke cancels it.
                        if (m_weightMapStart && e.Button == MouseButtons.Right) { MappingProc_MouseDown_Cancel(e); return; }
                        break;
                }

                if (e.Button == MouseButtons.Left)
                {
                    // Handle editing takes priority over selection. The camera gets the left
                    // button only when neither applies.
                    if (HandleEditEvent_MouseDown(sender, e)) return;
                    if (EnableSelectObject && EnableMouseSelect)
                    {
                        BeginMouseSelect(e);
                        return;
                    }
                }
                MouseCC.OnMouseDown(sender, e);
            }
            catch (Exception) { }
        }

        private void Event_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (m_pmx == null) return;
                switch (MouseOperateMode)
                {
                    case OperateModeType.EditKnife:
                        // Knife and handle modes consume every move. Extension mode breaks
                        // instead, so selection, highlighting and the camera still see the move.
                        Event_KnifeEdit_MouseMove(sender, e);
                        return;
                    case OperateModeType.EditExtension:
                        Event_ExtensionEdit_MouseMove(sender, e);
                        break;
                    case OperateModeType.WeightMapping:
                        // Returns true when the mapping code has used the move.
                        if (MappingProc_MouseMove(e)) return;
                        break;
                    case OperateModeType.EditHandle:
                        HandleEditEvent_MouseMove(sender, e);
                        return;
                }

                if (m_selecting)
                {
                    MoveMouseSelect(e);
                    return;
                }

                if (ArcFrame != null && ArcFrame.Enable)
                {
                    ArcFrame.Position = e.Location;
                }
                // 編集ハンドルのハイライト
                if (EnableHandleEdit && HandleObject != null && HandleObject.Enable && e.Button == MouseButtons.None)
                {
                    bool pre = HandleObject.ExistSelected;
                    HandleObject.SelectPoint(e.Location);
                    if (pre != HandleObject.ExistSelected) UpdateDraw();
                }
                if (e.Button != MouseButtons.None)
                {
                    MouseCC.OnMouseMove(sender, e);
                }
                else if (ArcFrame != null && ArcFrame.Enable)
                {
                    // The arc frame follows the cursor, so each move needs a redraw.
                    UpdateDraw();
                }
            }
            catch (Exception) { }
        }

        private void Event_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (m_pmx == null) return;
                switch (MouseOperateMode)
                {
                    case OperateModeType.EditKnife:
                        Event_KnifeEdit_MouseUp(sender, e);
                        return;
                    case OperateModeType.EditExtension:
                        Event_ExtensionEdit_MouseUp(sender, e);
                        return;
                    case OperateModeType.WeightMapping:
                        // Once a stroke has started, any button release ends it.
                        if (e.Button == MouseButtons.Left || m_weightMapStart) { MappingProc_MouseUp(e); return; }
                        break;
                    case OperateModeType.EditHandle:
                        HandleEditEvent_MouseUp(sender, e);
                        UpdateDraw();
                        return;
                }

                if (m_selecting && e.Button == MouseButtons.Left)
                {
                    EndMouseSelect(e);
                    return;
                }
                MouseCC.OnMouseUp(sender, e);
            }
            catch (Exception) { }
        }

        private void Event_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                // ダブルクリックは重なった物体のうち手前のものに絞る
                if (m_pmx == null || OperateMode != OperateModeType.Select) return;
                if (e.Button == MouseButtons.Left && EnableSelectObject && EnableMouseSelect)
                {
                    SelectNearObject(true);
                    UpdateDraw();
                }
            }
            catch (Exception) { }
        }

        private void Event_MouseWheel(object sender, MouseEventArgs e)
        {
            try
            {
                // Ctrl+ホイールで円選択（ウエイト塗り）の大きさを変える
                if ((Control.ModifierKeys & Keys.Control) != Keys.Control) return;
                if (ArcFrame == null) return;
                if (SelectMode == SelectModeType.Arc || SelectMode == SelectModeType.Phi || OperateMode == OperateModeType.WeightMapping)
                {
                    // Steps by 2 per wheel event whatever the delta's size. Shrinking stops at 1
                    // through the setter.
                    SelectArcSize += (e.Delta > 0) ? 2 : -2;
                    UpdateDraw();
                }
            }
            catch (Exception) { }
        }

        // 選択開始
        private void BeginMouseSelect(MouseEventArgs e)
        {
            // Saved before the drag so UndoSelected can undo the whole drag.
            StoreSelected();
            m_selecting = true;
            m_selectSt = e.Location;
            m_selectApp = GetAppendState();
            m_freePath.Clear();
            // The free path starts at the press point.
            m_freePath.Add(e.Location);
            switch (SelectMode)
            {
                case SelectModeType.Box:
                    BoxFrame.LineMode = false;
                    BoxFrame.P0 = e.Location;
                    BoxFrame.P1 = e.Location;
                    BoxFrame.Enable = true;
                    break;
                case SelectModeType.Free:
                    // Free mode reuses BoxFrame in line mode to draw the newest path segment.
                    BoxFrame.LineMode = true;
                    BoxFrame.P0 = e.Location;
                    BoxFrame.P1 = e.Location;
                    BoxFrame.Enable = true;
                    break;
                case SelectModeType.Arc:
                case SelectModeType.Phi:
                    ArcFrame.Position = e.Location;
                    // Arc and Phi select at the press point straight away, not only on release.
                    ArcSelect(e.Location, m_selectApp);
                    // ドラッグ中は追加で塗っていく
                    if (m_selectApp == AppendObject.New) m_selectApp = AppendObject.Add;
                    break;
            }
            UpdateDraw();
        }

        // 選択中の移動
        private void MoveMouseSelect(MouseEventArgs e)
        {
            switch (SelectMode)
            {
                case SelectModeType.Box:
                    BoxFrame.P1 = e.Location;
                    break;
                case SelectModeType.Free:
                    // Only the segment from the previous point to the cursor is drawn. The full
                    // path is kept in m_freePath.
                    BoxFrame.P0 = m_freePath[m_freePath.Count - 1];
                    BoxFrame.P1 = e.Location;
                    m_freePath.Add(e.Location);
                    break;
                case SelectModeType.Arc:
                case SelectModeType.Phi:
                    ArcFrame.Position = e.Location;
                    ArcSelect(e.Location, m_selectApp);
                    break;
            }
            UpdateDraw();
        }

        // 選択終了
        private void EndMouseSelect(MouseEventArgs e = null)
        {
            // Repeated calls are harmless, since the second one does nothing.
            if (!m_selecting) return;
            m_selecting = false;
            if (BoxFrame != null)
            {
                BoxFrame.Enable = false;
                BoxFrame.LineMode = false;
            }
            // Without event args, as when selection is switched off, nothing is applied. Auto face
            // selection and the handle are skipped too.
            if (e == null) return;

            switch (SelectMode)
            {
                case SelectModeType.Point:
                case SelectModeType.Face:
                    // Face mode picks by point, like Point mode.
                    PointSelect(e.Location, m_selectApp);
                    break;
                case SelectModeType.Box:
                    {
                        // The +1 makes both end pixels part of the rectangle. Pressing at (10,10)
                        // and releasing at (11,11) gives 2 by 2, which is treated as a click.
                        var r = Rectangle.FromLTRB(Math.Min(m_selectSt.X, e.X), Math.Min(m_selectSt.Y, e.Y),
                            Math.Max(m_selectSt.X, e.X) + 1, Math.Max(m_selectSt.Y, e.Y) + 1);
                        if (r.Width <= 2 && r.Height <= 2) PointSelect(e.Location, m_selectApp);
                        else BoxSelect(r, m_selectApp);
                        break;
                    }
                case SelectModeType.Free:
                    m_freePath.Add(e.Location);
                    // The path holds the press, each move and the release. With fewer than 3
                    // points there is no area to fill.
                    if (m_freePath.Count < 3) PointSelect(e.Location, m_selectApp);
                    else FreeSelect(m_freePath.ToArray(), m_selectApp);
                    break;
            }
            if (EnableSelect_Face && AutoFace_SelectFace && EnableSelect_Vertex)
            {
                SelectFace_SelectVertex();
            }
            if (EnableHandleEdit)
            {
                ShowHandle(true);
            }
            UpdateDraw();
        }

        private bool SelectTarget(SelectObjectType t)
        {
            // While CancelNonBoneSelect is set, only bones can be picked.
            if (CancelNonBoneSelect && t != SelectObjectType.Bone) return false;
            return GetEnableSelect(t);
        }

        private void PointSelect(Point p, AppendObject app)
        {
            if (SelectTarget(SelectObjectType.Vertex)) PointSelect_Vertex(p, app);
            if (SelectTarget(SelectObjectType.Bone)) PointSelect_Bone(p, app);
            if (SelectTarget(SelectObjectType.Body)) PointSelect_Body(p, app);
            if (SelectTarget(SelectObjectType.Joint)) PointSelect_Joint(p, app);
            // Anchor vertices are picked only when the model has a Skeleton.
            if (SelectTarget(SelectObjectType.AnchorVertex) && m_pmx.Skeleton != null) PointSelect_Anchor(p, app);
        }

        private void BoxSelect(Rectangle r, AppendObject app)
        {
            if (SelectTarget(SelectObjectType.Vertex)) BoxSelect_Vertex(r, app);
            if (SelectTarget(SelectObjectType.Bone)) BoxSelect_Bone(r, app);
            if (SelectTarget(SelectObjectType.Body)) BoxSelect_Body(r, app);
            if (SelectTarget(SelectObjectType.Joint)) BoxSelect_Joint(r, app);
            if (SelectTarget(SelectObjectType.AnchorVertex) && m_pmx.Skeleton != null) BoxSelect_Anchor(r, app);
        }

        private void ArcSelect(Point p, AppendObject app)
        {
            int size = SelectArcSize;
            if (SelectTarget(SelectObjectType.Vertex)) ArcSelect_Vertex(p, size, app, false);
            // Phi mode affects bones only. The other types always get false.
            if (SelectTarget(SelectObjectType.Bone)) ArcSelect_Bone(p, size, app, SelectMode == SelectModeType.Phi);
            if (SelectTarget(SelectObjectType.Body)) ArcSelect_Body(p, size, app, false);
            if (SelectTarget(SelectObjectType.Joint)) ArcSelect_Joint(p, size, app, false);
            if (SelectTarget(SelectObjectType.AnchorVertex) && m_pmx.Skeleton != null) ArcSelect_Anchor(p, size, app, false);
        }

        // 囲んだ領域を黒く塗った画像で自由選択
        private void FreeSelect(Point[] path, AppendObject app)
        {
            // The path is taken to be in CurrentTargetView's client coordinates. The bitmap is
            // white, with the enclosed area filled black.
            Size sz = CurrentTargetView.ClientSize;
            // A zero-sized view cannot hold a bitmap, so nothing is selected.
            if (sz.Width <= 0 || sz.Height <= 0) return;
            using (var bmp = new Bitmap(sz.Width, sz.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
            {
                using (var g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    g.FillPolygon(Brushes.Black, path);
                }
                if (SelectTarget(SelectObjectType.Vertex)) FreeSelect_Vertex(bmp, app);
                if (SelectTarget(SelectObjectType.Bone)) FreeSelect_Bone(bmp, app);
                if (SelectTarget(SelectObjectType.Body)) FreeSelect_Body(bmp, app);
                if (SelectTarget(SelectObjectType.Joint)) FreeSelect_Joint(bmp, app);
                if (SelectTarget(SelectObjectType.AnchorVertex) && m_pmx.Skeleton != null) FreeSelect_Anchor(bmp, app);
            }
        }
        #endregion

        #region エフェクト描画
        // エフェクト描画の初期化（失敗時はfalse、EffectErrLogに内容）
        private bool InitializeEffectDraw()
        {
            try
            {
                // Any previous manager is disposed first. After a failure no effect manager
                // remains.
                ReleaseEffectDraw();
                EffectErrLog = "";
                var mgr = new MMEEffectClass.MMEEffectDrawManager(m_manager, PmxModel);
                string errLog;
                if (!mgr.LoadEffect(EffectFilePath, out errLog))
                {
                    EffectErrLog = errLog;
                    // It is disposed here because it was never assigned to EffectDrawManager.
                    mgr.Dispose();
                    return false;
                }
                // The clock restarts, so the first frame step is measured from load.
                m_effectClock.Reset();
                m_effectClock.Start();
                EffectDrawManager = mgr;
                EffectDrawManager.SetModelParameter(Pmx);
                return true;
            }
            catch (Exception ex)
            {
                // Keeps a message already logged; otherwise the exception text becomes the log.
                if (string.IsNullOrEmpty(EffectErrLog)) EffectErrLog = ex.Message;
                ReleaseEffectDraw();
                return false;
            }
        }

        // エフェクト描画の解放
        private void ReleaseEffectDraw()
        {
            if (EffectDrawManager != null)
            {
                EffectDrawManager.Dispose();
                EffectDrawManager = null;
            }
        }

        // エフェクトの時間を進める
        private void ProgressEffectFrame()
        {
            if (EffectDrawManager == null) return;
            // Each call advances by the real time since the previous call or the load. Calls 0.016
            // s apart advance 0.016.
            float elapsed = (float)m_effectClock.Elapsed.TotalSeconds;
            m_effectClock.Reset();
            m_effectClock.Start();
            EffectDrawManager.ProgressFrame(elapsed);
        }
        private System.Diagnostics.Stopwatch m_effectClock = new System.Diagnostics.Stopwatch();

        // エフェクトへマウス状態を渡す
        private void UpdateMouseState(int target)
        {
            if (EffectDrawManager == null) return;
            // A negative target is treated as 0. A target past the last camera is ignored.
            int t = Math.Max(0, target);
            if (t >= CameraPara.Length) return;
            var view = CameraPara[t].TargetControl;
            // The screen cursor position is converted into this view's client coordinates.
            Point p = view.PointToClient(Control.MousePosition);
            EffectDrawManager.SetMouseState(p, view.ClientSize, Control.MouseButtons);
        }

        // エフェクトで描画
        private void EffectDraw()
        {
            if (EffectDrawManager != null) EffectDrawManager.Draw();
        }

        // ポストエフェクト
        private void PostEffectDraw()
        {
            if (EffectDrawManager != null) EffectDrawManager.PostDraw();
        }
        #endregion
    }
}
