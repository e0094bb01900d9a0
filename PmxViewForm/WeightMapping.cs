/*
 * Paints bone weights, and UV values, onto model vertices that fall under a screen-space brush or
 * along a drag. SetMappingRange picks the vertices whose projected positions lie inside the brush
 * circle, and DrawMapping, DrawMapping_B4 and DrawMapping_UV rewrite them; each write bumps
 * MappingCount and adds the index to DrawVertexTable. In spray mode DrawMapping starts a WinForms
 * timer instead, and each tick adds a fixed increment until EndDrawMapping stops it and
 * renormalizes every touched vertex. SetMapping_DirGrad and SetMapping_Blend work on a whole
 * position array along a drag line and return the indices they changed. Initialize must supply the
 * model first, and SetSelectedVertex must build the selection table before painting with
 * OnlySelected set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using PmxEditor;
using PmxLib;
using SlimDX;


namespace PmxViewForm
{
    /// <summary>
    /// ウェイト値塗布クラス
    /// </summary>
    class WeightMapping
    {
        // 塗布データ
        // 塗布中心・塗布サイズ・塗布予定の頂点・距離一覧

        #region static

        /// <summary>
        /// 円範囲から頂点を取得
        /// </summary>
        /// <param name="center">中心座標</param>
        /// <param name="range">現在の半径サイズ</param>
        /// <param name="pos">画面座標リスト</param>
        /// <returns>対象頂点リスト</returns>
        public static List<ArcRangeVertex> GetIndexList_ArcRange(Point center, int range, VertexIndexPosition[] pos)
        {
            // The capacity allows for the worst case, in which every position falls inside the
            // circle.
            var retv = new List<ArcRangeVertex>(pos.Length);

            // Comparing squared distances avoids a square root, and range*range is an int product.
            // Range 20 gives 400, so a vertex at offset (6, 8) has dv 100 and is kept with D2 =
            // 100, while one at (15, 15) has 450 and is dropped.
            float d2 = range * range;
            float px = center.X;
            float py = center.Y;

            for (int i = 0; i < pos.Length; i++)
            {
                VertexIndexPosition p = pos[i];

                var vx = p.Position.X - px;
                var vy = p.Position.Y - py;
                var dv = vx * vx + vy * vy;

                // The edge is inclusive, so a vertex exactly on the circle is kept. D2 is stored
                // so the gradation methods can fade the weight without measuring the distance
                // again.
                if (dv <= d2)
                {
                    ArcRangeVertex arv = new ArcRangeVertex(p.Index, dv);
                    retv.Add(arv);
                }
            }


            return retv;
        }

        #endregion


        #region device

        // 塗布モード
        public enum MappingModeType
        {
            /// <summary>
            /// ウェイト値塗りつぶし方式
            /// </summary>
            Fill = 0,

            /// <summary>
            /// ウェイト値グラデーション
            /// </summary>
            Gradation,

            /// <summary>
            /// ウェイト値方向グラデーション
            /// </summary>
            DirGrad,

            /// <summary>
            /// ボーンブレンド
            /// </summary>
            Blend,

            /// <summary>
            /// BDEF4専用
            /// </summary>
            BDEF4,

            /// <summary>
            /// UV修正専用
            /// </summary>
            UV,
        }
        

        /// <summary>
        /// ウェイト変形法
        /// </summary>
        public enum WeightDeformType
        {
            /// <summary>
            /// BDEFで変形
            /// </summary>
            BDEF = 0,

            /// <summary>
            /// QDEFで変形
            /// </summary>
            QDEF = 1,
        }
        #endregion


        #region property

        /// <summary>
        /// 塗布モードタイプ
        /// </summary>
        MappingModeType m_mode;
        /// <summary>
        /// Every assignment raises MappingModeChanged, even when the value is unchanged, unlike
        /// Enable.
        /// </summary>
        public MappingModeType MappingMode
        {
            get { return m_mode; }
            set
            {
                m_mode = value;
                if (MappingModeChanged != null) { MappingModeChanged(this, EventArgs.Empty); }
            }
        }
        public event EventHandler MappingModeChanged;

        /// <summary>
        /// 塗布パラメータ
        /// </summary>
        public MappingParameter Parameter;

        /// <summary>
        /// パラメータ変更通知
        /// </summary>
        public event EventHandler MappingParameterChanged;
        /// <summary>
        /// Parameter is a struct field, so editing its members raises no event by itself; whoever
        /// changes them calls this to notify listeners.
        /// </summary>
        public void OnMappingParameterChanged(){if(MappingParameterChanged != null) { MappingParameterChanged(this, EventArgs.Empty); }}



        /// <summary>
        /// 撒布モードパラメータ
        /// </summary>
        public SprayParameter Spray;

        // パラメータ構造体
        #region struct

        /// <summary>
        /// 塗布モードパラメータ
        /// </summary>
        public struct MappingParameter
        {
            /// <summary>
            /// 塗布サイズ
            /// </summary>
            public int Size;

            /// <summary>
            /// 塗布ウェイト
            /// </summary>
            public float WeightValue;

            /// <summary>
            /// ウェイトが塗布されている頂点１つにのみ影響する
            /// </summary>
            public bool OnlyWeightVertex;

            /// <summary>
            /// 選択頂点にのみ塗布
            /// </summary>
            public bool OnlySelected;

            /// <summary>
            /// グラデーションウェイト０
            /// </summary>
            public float GradWeight0;

            /// <summary>
            /// グラデーションウェイト１
            /// </summary>
            public float GradWeight1;

            /// <summary>
            /// <para>方向グラデーションウェイト</para>
            /// <para>false : ドラッグ開始=GradWeight1</para>
            /// <para>true  : ドラッグ開始=GradWeight0</para>
            /// </summary>
            public bool GradDir;

            /// <summary>
            /// <para>BDEF2への変換を行う</para>
            /// </summary>
            public bool Blend_BDEF2;

            /// <summary>
            /// ドラッグ位置からボーンの取得を行う
            /// </summary>
            public bool Blend_SelectBone;

            /// <summary>
            /// 数値マスクによって対象頂点のフィルタリングを行う
            /// </summary>
            public bool Blend_MaskWeight;

            /// <summary>
            /// BDEF4
            /// </summary>
            public MappingParameter_BDEF4 B4;

            /// <summary>
            /// マッピング時のウェイト変形方式
            /// </summary>
            public WeightDeformType Deform;

            /// <summary>
            /// UV変更モード0～4
            /// </summary>
            public int UV;

            /// <summary>
            /// UV修正値
            /// </summary>
            public Vector4 UVValue;

            /// <summary>
            /// UV修正モード
            /// </summary>
            public UVDrawType UVDraw;

            /// <summary>
            /// UVを0～1の範囲内に制限する
            /// </summary>
            public bool UVLimit;
        }

        /// <summary>
        /// BDEF4パラメータ
        /// </summary>
        public struct MappingParameter_BDEF4
        {
            /// <summary>
            /// Preset slot weights that DrawMapping_B4 writes as they are. Weight2 and Weight3 are
            /// used only when OnlyBDEF2 is false.
            /// </summary>
            public PmxVertex.BoneWeight Weight0;
            public PmxVertex.BoneWeight Weight1;
            public PmxVertex.BoneWeight Weight2;
            public PmxVertex.BoneWeight Weight3;

            /// <summary>
            /// BDEF2ブレンド方法
            /// </summary>
            public bool OnlyBDEF2;

            public double PosX;
            public double PosY;
        }

        /// <summary>
        /// 撒布モードパラメータ
        /// </summary>
        public struct SprayParameter
        {
            /// <summary>撒布モード有効</summary>
            public bool Enable;
            /// <summary>撒布時間(秒)</summary>
            public int Time;
            /// <summary>増減モード</summary>
            public SprayMode Mode;
            /// <summary>加算間隔</summary>
            public int Interval;
            /// <summary>実行中</summary>
            public bool Exec;

            /// <summary>
            /// Plus keeps the GetSprayWeight increment positive; Minus negates it, so each tick
            /// lowers the weight.
            /// </summary>
            public enum SprayMode
            {
                Plus = 0,
                Minus = 1,
            }
        }
        #endregion


        /// <summary>
        /// Chooses how DrawMapping_UV combines UVValue with a vertex's current value: replace it,
        /// add per component, multiply per component, or blend using UVValue.W as the mix factor.
        /// </summary>
        public enum UVDrawType
        {
            Update = 0,
            Add = 1,
            Mul = 2,
            Blend = 3,
        }



        /// <summary>
        /// 有効状態が変わったときのイベント
        /// </summary>
        public event EventHandler EnableChanged;
        /// <summary>
        /// 有効フラグ
        /// </summary>
        bool m_enable;
        /// <summary>
        /// The setter raises EnableChanged only when the value really changes.
        /// </summary>
        public bool Enable
        {
            set
            {
                if (m_enable == value) { return; }
                m_enable = value;
                if (EnableChanged != null) { EnableChanged(this, EventArgs.Empty); }
            }
            get
            {
                return m_enable;
            }
        }

        /// <summary>
        /// ウェイト塗布最大頂点距離
        /// </summary>
        public int MappingSize { get; private set; }

        /// <summary>
        /// 展開済みのPmx
        /// </summary>
        PmxEditor.PmxS m_pmx;
        /// <summary>
        /// Null until Initialize runs. DrawMapping, SetMapping_DirGrad and SetMapping_Blend return
        /// early while it is null.
        /// </summary>
        public PmxEditor.PmxS Pmx { get { return m_pmx; } }

        /// <summary>
        /// 塗布範囲の頂点リスト
        /// </summary>
        List<ArcRangeVertex> m_rvList = new List<ArcRangeVertex>();
        /// <summary>
        /// SetMappingRange rebuilds this list on every call. Spray ticks read it again each time,
        /// so moving the brush while spraying moves the painted area.
        /// </summary>
        public List<ArcRangeVertex> RangeVertexList { get { return m_rvList; } }

        /// <summary>
        /// ボーンのインデックス
        /// </summary>
        int m_boneIndex;

        // 撒布処理ごとの通知
        public event EventHandler SprayProc;

        // タイマー処理
        System.Windows.Forms.Timer m_sprayTimer;
        /// <summary>
        /// The per-tick increment is fixed from GetSprayWeight when a stroke starts, together with
        /// m_boneIndex. Changing WeightValue, Time, Interval or Mode during a stroke does not alter
        /// the running increment.
        /// </summary>
        float m_sprayWeight;

        /// <summary>
        /// 塗布操作を行った回数
        /// </summary>
        public int MappingCount { get; private set; }
        /// <summary>
        /// MappingCount grows by one for each vertex written, not once per stroke, so one dab over
        /// 30 vertices adds 30.
        /// </summary>
        public void ResetMappingCount() { this.MappingCount = 0; }

        /// <summary>
        /// 影響を受けた頂点インデックスを示す
        /// </summary>
        public Dictionary<int, int> DrawVertexTable { get;private set; }
        /// <summary>
        /// The table is used as a set of touched indices, and its values are always 0.
        /// EndDrawMapping reads it but does not clear it, so indices pile up across strokes until
        /// this is called.
        /// </summary>
        public void ResetVertexTable() { DrawVertexTable.Clear(); }

        /// <summary>
        /// 描画された頂点配列を取得する
        /// </summary>
        /// <returns></returns>
        public int[] GetDrawVertexIndices(bool sort = true)
        {
            // Without sorting, the order is whatever order the dictionary enumerates its keys in.
            var e = DrawVertexTable.Keys.ToList();
            if (sort) { e.Sort(); }
            return e.ToArray();
        }

        public Dictionary<int, int> SelectedVertexTable { get; private set; }
        public void SetSelectedVertex(int[] ix)
        {
            // The table exists only while OnlySelected is true, and a null ix gives an empty
            // table, so painting then skips every vertex. The painting methods look up this table
            // whenever OnlySelected is set, so this must run after OnlySelected is turned on and
            // before painting.
            SelectedVertexTable = null;
            if(Parameter.OnlySelected)
            {
                if(ix != null)
                {
                    SelectedVertexTable = new Dictionary<int, int>(ix.Length);
                    for (int i = 0; i < ix.Length; i++ )
                    {
                        // Add throws on a repeated key, so ix must hold distinct indices. The
                        // stored value 0 carries no meaning.
                        SelectedVertexTable.Add(ix[i],0);
                    }
                }
                else
                {
                    SelectedVertexTable = new Dictionary<int, int>();
                }
            }
        }

        #endregion

        public WeightMapping()
        {
            // m_enable already starts false, so this raises no event. MappingMode goes through its
            // property and raises MappingModeChanged, which has no subscribers yet.
            Enable = false;

            MappingMode = MappingModeType.Fill;
            Parameter.Size = 20;
            Parameter.WeightValue = 1.0f;
            Parameter.GradWeight0 = 0.0f;
            Parameter.GradWeight1 = 1.0f;
            Parameter.GradDir = false;
            Parameter.OnlyWeightVertex = false;
            Parameter.OnlySelected = false;
            Parameter.Blend_BDEF2 = true;
            Parameter.Blend_SelectBone = true;
            Parameter.Blend_MaskWeight = true;
            Parameter.Deform = WeightDeformType.BDEF;
            Parameter.UV = 1;
            Parameter.UVValue = new Vector4(0, 0, 0, 1);
            Parameter.UVDraw = UVDrawType.Update;
            Parameter.UVLimit = true;
            Spray.Enable = false;
            Spray.Time = 5;
            Spray.Mode = SprayParameter.SprayMode.Plus;
            Spray.Interval = 50;
            Spray.Exec = false;

            // A System.Windows.Forms.Timer raises Tick on the UI message loop, so ticks never run
            // at the same time as other UI code. It stays stopped until a spray stroke starts.
            m_sprayTimer = new Timer();
            m_sprayTimer.Enabled = false;
            m_sprayTimer.Tick += new EventHandler(SprayTimerProc);

            // A placeholder table until Initialize replaces it with one sized to the model's
            // vertex count.
            DrawVertexTable = new Dictionary<int, int>();
        }

        public void Initialize(PmxEditor.PmxS pmx)
        {
            // Replacing DrawVertexTable discards any indices recorded for a previous model.
            m_pmx = pmx;
            DrawVertexTable = new Dictionary<int, int>(pmx.VertexList.Count);
        }
        public void SetMappingRange(Point center, int size, VertexIndexPosition[] pos)
        {
            // MappingSize is stored alongside the list, so the gradation methods scale D2 by the
            // same radius the list was built with.
            MappingSize = size;

            m_rvList = GetIndexList_ArcRange(center, MappingSize, pos);
        }

        public int[] GetMappingVertexIndices()
        {
            // The indices come out in the order of the pos array that was passed to
            // SetMappingRange.
            if(m_rvList == null){return null;}

            int[] retv = new int[m_rvList.Count];
            for (int i = 0; i < m_rvList.Count; i++)
            {
                retv[i] = m_rvList[i].Index;
            }

            return retv;
        }
        
        /// <summary>
        /// ウェイト塗布(影響を受けた頂点はEndDrawMappingまで記録)
        /// </summary>
        public void DrawMapping(int boneIndex)
        {
            // Nothing to paint before Initialize has supplied a model.
            if(m_pmx == null) { return; }

            // スプレーモードで頂点マッピング
            if (Spray.Enable)
            {
                // A spray stroke starts only once. Exec stays true until EndDrawMapping, so later
                // calls return here, and the running timer keeps painting m_boneIndex even if a
                // different bone index is passed.
                if (Spray.Exec == false)
                {
                    // A timer left enabled is stopped before it restarts with the current
                    // Interval, which is in milliseconds.
                    if (m_sprayTimer.Enabled) { m_sprayTimer.Stop(); }

                    m_sprayWeight = GetSprayWeight();
                    m_boneIndex = boneIndex;
                    m_sprayTimer.Interval = Spray.Interval;
                    m_sprayTimer.Start();

                    Spray.Exec = true;
                }
            }
            else 
            {
                // 通常頂点マッピング
                switch (MappingMode)
                {
                    // Only Fill and Gradation paint here. The other mode values have no branch, so
                    // this call changes nothing for them.
                    case MappingModeType.Fill:
                        DrawMapping_Fill(boneIndex, Parameter.WeightValue);
                        break;
                    case MappingModeType.Gradation:
                        DrawMapping_Gradation(boneIndex, Parameter.WeightValue);
                        break;
                }
            }
        }

        public void EndDrawMapping()
        {
            // Clearing Exec lets the next DrawMapping start a new spray stroke.
            Spray.Exec = false;
            m_sprayTimer.Stop();

            // 正規化し直し
            foreach (var ix in DrawVertexTable.Keys)
            {
                // Indices for which SafeGet returns null are skipped. This pass applies the deform
                // type and normalization that spray ticks leave out.
                var v = m_pmx.VertexList.SafeGet(ix);
                if(v != null)
                {
                    SetDeformType(v);
                    v.NormalizeWeight(false);
                }
            }
        }

        /// <summary>
        /// 頂点変形タイプを設定する
        /// </summary>
        /// <param name="v"></param>
        void SetDeformType(PmxVertex v)
        {
            // BDEF and any value not listed both map to BDEF2; QDEF maps to QDEF.
            switch (Parameter.Deform)
            {
                case WeightDeformType.BDEF:
                default:
                    v.Deform = PmxVertex.DeformType.BDEF2;
                    break;
                case WeightDeformType.QDEF:
                    v.Deform = PmxVertex.DeformType.QDEF;
                    break;
            }
        }

        /// <summary>
        /// ウェイト塗布 塗りつぶし方式
        /// </summary>
        void DrawMapping_Fill(int boneIndex, float w)
        {
            // Sets the bone's weight to w on slot 0 or 1 only and gives the other assigned slot 1
            // - w. With w = 0.8 the bone gets 0.8 and its partner gets 0.2.
            int count = m_rvList.Count;

            float wx = 1 - w;

            for (int i = 0; i < count; i++)
            {
                var arv = m_rvList[i];

                var v = m_pmx.VertexList[arv.Index];

                // This needs the SelectedVertexTable built by SetSelectedVertex.
                if (Parameter.OnlySelected == true )
                {
                    if(this.SelectedVertexTable.ContainsKey(arv.Index) == false) { continue; }
                }

                if (Parameter.OnlyWeightVertex == true)
                {
                    // This stops the stroke from adding the bone to vertices that don't already
                    // carry it in slot 0 or 1. Slots 2 and 3 are not checked.
                    if (v.Weight[0].Bone != boneIndex && v.Weight[1].Bone != boneIndex) { continue; }
                }
                
                // 0番
                if (v.Weight[0].Bone == boneIndex)
                {
                    v.Weight[0].Value = w;
                    // A negative Bone marks an empty slot, which is left alone so no weight goes
                    // to a missing bone.
                    if (v.Weight[1].Bone >= 0)
                    {
                        v.Weight[1].Value = wx;
                    }
                }
                // 1番
                else if (v.Weight[1].Bone == boneIndex)
                {
                    v.Weight[1].Value = w;
                    if(v.Weight[0].Bone >= 0)
                    {
                        v.Weight[0].Value = wx;
                    }
                }
                // 別の頂点
                else
                {
                    // 変更候補となる頂点ウェイト
                    int ci = 1;

                    // ボーンが設定されていなければ 0
                    if (v.Weight[0].Bone < 0)
                    {
                        ci = 0;
                    }
                    // ボーンが設定されていなければ 1
                    else if (v.Weight[1].Bone < 0)
                    {
                        ci = 1;
                    }
                    // 0番の方が小さい値だったら0番
                    else if (v.Weight[0].Value < v.Weight[1].Value)
                    {
                        // When both slots hold bones, the slot with the smaller weight is
                        // replaced. Equal weights keep the default, slot 1, so with 0.5/0.5 the
                        // bone in slot 1 is overwritten.
                        ci = 0;
                    }
                    
                    // ウェイト設定
                    if (ci == 0)
                    {
                        v.Weight[0].Bone = boneIndex;
                        v.Weight[0].Value = w;
                        if (v.Weight[1].Bone >= 0)
                        {
                            v.Weight[1].Value = wx;
                        }
                    }
                    else if (ci == 1)
                    {
                        v.Weight[1].Bone = boneIndex;
                        v.Weight[1].Value = w;
                        if (v.Weight[0].Bone >= 0)
                        {
                            v.Weight[0].Value = wx;
                        }
                    }
                }

                // Every painted vertex loses SDEF and takes the deform type chosen in
                // Parameter.Deform.
                v.SDEF = false;
                SetDeformType(v);
                v.NormalizeWeight(false);   // 正規化しない(ウェイトが全て0になることを回避)


                MappingCount++;

                // The index is recorded even when the weight did not change, so EndDrawMapping
                // renormalizes it as well.
                if (DrawVertexTable.ContainsKey(arv.Index) == false) DrawVertexTable.Add(arv.Index, 0);
            }
        }


        /// <summary>
        /// <para>ウェイト塗布 グラデーション方式</para>
        /// <para>距離に応じて 1→0 に徐々にウェイト値が加算される</para>
        /// <para>中心からの距離が 0 以下になった時点でストップ</para>
        /// </summary>
        void DrawMapping_Gradation(int boneIndex, float w)
        {
            int count = m_rvList.Count;

            int mSize = MappingSize;
            // A zero radius would make gradCoef infinite, so nothing is painted.
            if(mSize == 0) { return; }

            // 距離２乗を0～1に正規化された値にするための係数
            float gradCoef =  1f / (mSize * mSize);

            for (int i = 0; i < count; i++)
            {
                var arv = m_rvList[i];

                int ix = arv.Index;
                var v = m_pmx.VertexList[ix];

                // 選択頂点にのみ適用
                if (Parameter.OnlySelected == true)
                {
                    if (this.SelectedVertexTable.ContainsKey(ix) == false) { continue; }
                }

                // ウェイトが塗布されている頂点１つにのみ影響する
                if (Parameter.OnlyWeightVertex == true)
                {
                    if (v.Weight[0].Bone != boneIndex && v.Weight[1].Bone != boneIndex) { continue; }
                }

                // 0～1に正規化
                var gr = 1f - arv.D2 * gradCoef;
                // gr falls linearly with the squared distance, not the distance. With radius 20
                // and D2 = 100 (10 pixels out), gr = 1 - 100/400 = 0.75, so w = 1 gives sw 0.75
                // and a partner weight of 0.25.
                var sw = w * gr;

                // gr stays within 0..1 when m_rvList was built with MappingSize, but w itself can
                // lie outside that range, so sw is clamped before wx is derived from it.
                if (sw < 0) { sw = 0; }
                if (sw > 1) { sw = 1; }

                var wx = 1 - sw;

                // 0番目
                if (v.Weight[0].Bone == boneIndex)
                {
                    v.Weight[0].Value = sw;
                    
                    // 2番目を設定
                    if (v.Weight[1].Bone >= 0)
                    {
                        v.Weight[1].Value = wx;
                    }
                }
                // 1番目
                else if (v.Weight[1].Bone == boneIndex)
                {
                    v.Weight[1].Value = sw;

                    // 1番目を設定
                    if (v.Weight[0].Bone >= 0)
                    {
                        v.Weight[0].Value = wx;
                    }
                }
                else
                {
                    int ci = 1;

                    // ボーンが設定されていなければNONE
                    if (v.Weight[0].Bone < 0)
                    {
                        ci = 0;
                    }
                    // ボーンが設定されていなければNONE
                    else if (v.Weight[1].Bone < 0)
                    {
                        ci = 1;
                    }
                    // 0番の方が小さい値だったら0番
                    else if (v.Weight[0].Value < v.Weight[1].Value)
                    {
                        ci = 0;
                    }

                    // ウェイト設定
                    if (ci == 0)
                    {
                        v.Weight[0].Bone = boneIndex;
                        v.Weight[0].Value = sw;
                        if (v.Weight[1].Bone >= 0)
                        {
                            v.Weight[1].Value = wx;
                        }
                    }
                    else if (ci == 1)
                    {
                        v.Weight[1].Bone = boneIndex;
                        v.Weight[1].Value = sw;

                        if (v.Weight[0].Bone >= 0)
                        {
                            v.Weight[0].Value = wx;
                        }
                    }
                }
                
                v.SDEF = false;
                SetDeformType(v);
                v.NormalizeWeight(false);   // 正規化しない(ウェイトが全て0になることを回避)

                MappingCount++;

                if (DrawVertexTable.ContainsKey(arv.Index) == false) DrawVertexTable.Add(arv.Index, 0);
            }
        }


        /// <summary>
        /// 距離から0～1の値を取得する
        /// </summary>
        /// <param name="d2"></param>
        /// <returns></returns>
        float GetNormalizeDistance(float d2)
        {
            // Returns the squared distance as a fraction of the squared radius, which is 1 minus
            // the gr of the gradation methods. With MappingSize 20, d2 = 100 gives 0.25.
            int mSize = MappingSize;

            // 距離２乗を0～1に正規化された値にするための係数
            return d2 / (mSize*mSize);
        }


        /// <summary>
        /// 自動撒布時に１ループで加算されるウェイト値を取得
        /// </summary>
        /// <returns></returns>
        float GetSprayWeight()
        {
            float v = 0.0f;

            // Integer division counts the ticks in the spray time: Time 5 s and Interval 50 ms
            // give 5000 / 50 = 100 ticks. If Time * 1000 is less than Interval, the count is 0 and
            // the increment stays 0.
            var cnt = (Spray.Time * 1000) / Spray.Interval;
            if (cnt != 0)
            {
                // 全て１に至るまで の秒 / ループ回数
                v = Parameter.WeightValue * 5 / cnt;

                // マイナスにするか否か
                if (Spray.Mode == SprayParameter.SprayMode.Minus) { v = -v; }
            }

            // With those defaults and WeightValue 1, the increment is 1 * 5 / 100 = 0.05. A slot
            // then climbs from 0 to 1 in 20 ticks, or one second, and the full Time span adds five
            // times WeightValue.
            return v;
        }

        /// <summary>
        /// ウェイト塗布　スプレーモード
        /// </summary>
        void SprayTimerProc(object sender,EventArgs e)
        {
            // Any exception in a tick ends the stroke through EndDrawMapping, which stops the
            // timer so the failure does not repeat on every tick.
            try
            {
                switch (MappingMode)
                {
                    case MappingModeType.Fill:
                        DrawSprayMapping_Fill();
                        break;
                    case MappingModeType.Gradation:
                        DrawSprayMapping_Gradation();
                        break;
                }

                // SprayProc fires after each tick that finished painting, so listeners can
                // refresh.
                if(SprayProc != null){SprayProc(this, EventArgs.Empty);}
            }
            catch 
            {
                this.EndDrawMapping();
            }
        }

        /// <summary>
        /// スプレーモードで描画
        /// </summary>
        void DrawSprayMapping_Fill()
        {
            // Spray Fill adds the captured increment to the current value instead of setting it. A
            // bone at 0.3 becomes 0.35 with an increment of 0.05, and its partner becomes 0.65.
            int count = m_rvList.Count;
            float wt = m_sprayWeight;

            for (int i = 0; i < count; i++)
            {
                var arv = m_rvList[i];
                int index = arv.Index;

                var v = m_pmx.VertexList[index];

                // 選択頂点にのみ適用
                if (Parameter.OnlySelected == true )
                {
                    if(this.SelectedVertexTable.ContainsKey(index) == false) { continue; }
                }

                // ウェイトが塗布されている頂点１つにのみ影響する
                if (Parameter.OnlyWeightVertex == true )
                {
                    if (v.Weight[0].Bone != m_boneIndex && v.Weight[1].Bone != m_boneIndex) { continue; }
                }
                
                // 0番
                if (v.Weight[0].Bone == m_boneIndex)
                {
                    // Weight is added to the current value. A newly claimed slot starts from 0.
                    v.Weight[0].Value += wt;
                    // Each step is clamped to 0..1, so repeated ticks saturate instead of
                    // overshooting.
                    v.Weight[0].Value = (v.Weight[0].Value < 0) ? 0 : v.Weight[0].Value;
                    v.Weight[0].Value = (v.Weight[0].Value > 1) ? 1 : v.Weight[0].Value;

                    // 他に誰かいたら
                    if (v.Weight[1].Bone >= 0)
                    {
                        v.Weight[1].Value = 1 - v.Weight[0].Value;
                    }
                }
                // 1番
                else if (v.Weight[1].Bone == m_boneIndex)
                {
                    v.Weight[1].Value += wt;
                    v.Weight[1].Value = (v.Weight[1].Value < 0) ? 0 : v.Weight[1].Value;
                    v.Weight[1].Value = (v.Weight[1].Value > 1) ? 1 : v.Weight[1].Value;

                    if (v.Weight[0].Bone >= 0)
                    {
                        v.Weight[0].Value = 1 - v.Weight[1].Value;
                    }
                }
                // 別の頂点
                else
                {
                    // 変更候補となる頂点ウェイト
                    int ci = 1;

                    // ボーンが設定されていなければ
                    if (v.Weight[0].Bone < 0)
                    {
                        ci = 0;
                    }
                    // ボーンが設定されていなければ
                    else if (v.Weight[1].Bone < 0)
                    {
                        ci = 1;
                    }
                    // 0番の方が小さい値だったら0番
                    else if (v.Weight[0].Value < v.Weight[1].Value)
                    {
                        ci = 0;
                    }
                    
                    // 減算モードでは新しいボーンを追加しない
                    if (wt <= 0) { continue; }

                    // ウェイト設定
                    if (ci == 0)
                    {
                        v.Weight[0].Bone = m_boneIndex;
                        // A newly claimed slot takes the increment itself, for example 0.05, and
                        // the other assigned slot receives the remainder, 0.95.
                        v.Weight[0].Value = wt;
                        v.Weight[0].Value = (v.Weight[0].Value < 0) ? 0 : v.Weight[0].Value;
                        v.Weight[0].Value = (v.Weight[0].Value > 1) ? 1 : v.Weight[0].Value;

                        if (v.Weight[1].Bone >= 0)
                        {
                            v.Weight[1].Value = 1 - v.Weight[0].Value;
                        }
                    }
                    // 1番目を設定
                    else if (ci == 1)
                    {
                        v.Weight[1].Bone = m_boneIndex;
                        v.Weight[1].Value = wt;
                        v.Weight[1].Value = (v.Weight[1].Value < 0) ? 0 : v.Weight[1].Value;
                        v.Weight[1].Value = (v.Weight[1].Value > 1) ? 1 : v.Weight[1].Value;

                        if (v.Weight[0].Bone >= 0)
                        {
                            v.Weight[0].Value = 1 - v.Weight[1].Value;
                        }
                    }
                }



                // 撒布モードは頻繁に正規化を行わない


                MappingCount++;

                // No deform type is set and no normalization runs per tick. EndDrawMapping does
                // both for every vertex recorded here.
                if (DrawVertexTable.ContainsKey(arv.Index) == false) DrawVertexTable.Add(arv.Index, 0);
            }
        }

        /// <summary>
        /// スプレーモードで描画
        /// </summary>
        void DrawSprayMapping_Gradation()
        {
            // Spray Gradation scales the increment for each vertex by the same squared-distance
            // falloff as DrawMapping_Gradation.
            int count = m_rvList.Count;
            float wt = m_sprayWeight;

            int mSize = MappingSize;
            if(mSize == 0 ){ return ; }
            float gradCoef =  1f / (mSize * mSize);

            for (int i = 0; i < count; i++)
            {
                var arv = m_rvList[i];

                var index = arv.Index;
                var v = m_pmx.VertexList[index];

                // 選択頂点にのみ適用
                if (Parameter.OnlySelected == true)
                {
                    if (this.SelectedVertexTable.ContainsKey(index) == false) { continue; }
                }

                // ウェイトが塗布されている頂点１つにのみ影響する
                if (Parameter.OnlyWeightVertex == true)
                {
                    if (v.Weight[0].Bone != m_boneIndex && v.Weight[1].Bone != m_boneIndex) { continue; }
                }

                var gr = 1f - arv.D2 * gradCoef;
                // wt is recomputed for each vertex from the captured increment. 0.05 at D2 = 100
                // with radius 20 gives 0.0375 per tick, and at the rim it is 0, so the wt <= 0
                // test below also stops rim vertices from gaining a new bone.
                wt = m_sprayWeight * gr;


                // 0番
                if (v.Weight[0].Bone == m_boneIndex)
                {
                    v.Weight[0].Value += wt;
                    v.Weight[0].Value = (v.Weight[0].Value < 0) ? 0 : v.Weight[0].Value;
                    v.Weight[0].Value = (v.Weight[0].Value > 1) ? 1 : v.Weight[0].Value;

                    // 他に誰かいたら
                    if (v.Weight[1].Bone >= 0)
                    {
                        v.Weight[1].Value = 1 - v.Weight[0].Value;
                    }
                }
                // 1番
                else if (v.Weight[1].Bone == m_boneIndex)
                {
                    v.Weight[1].Value += wt;
                    v.Weight[1].Value = (v.Weight[1].Value < 0) ? 0 : v.Weight[1].Value;
                    v.Weight[1].Value = (v.Weight[1].Value > 1) ? 1 : v.Weight[1].Value;

                    if (v.Weight[0].Bone >= 0)
                    {
                        v.Weight[0].Value = 1 - v.Weight[1].Value;
                    }
                }
                // 別の頂点
                else
                {
                    // 変更候補となる頂点ウェイト
                    int ci = 1;

                    // ボーンが設定されていなければ
                    if (v.Weight[0].Bone < 0)
                    {
                        ci = 0;
                    }
                    // ボーンが設定されていなければ
                    else if (v.Weight[1].Bone < 0)
                    {
                        ci = 1;
                    }
                    // 0番の方が小さい値だったら0番
                    else if (v.Weight[0].Value < v.Weight[1].Value)
                    {
                        ci = 0;
                    }
                    
                    // 減算モードでは新しいボーンを追加しない
                    if (wt <= 0) { continue; }

                    // ウェイト設定
                    if (ci == 0)
                    {
                        v.Weight[0].Bone = m_boneIndex;
                        v.Weight[0].Value = wt;
                        v.Weight[0].Value = (v.Weight[0].Value < 0) ? 0 : v.Weight[0].Value;
                        v.Weight[0].Value = (v.Weight[0].Value > 1) ? 1 : v.Weight[0].Value;

                        if (v.Weight[1].Bone >= 0)
                        {
                            v.Weight[1].Value = 1 - v.Weight[0].Value;
                        }
                    }
                    // 1番を設定
                    else if (ci == 1)
                    {
                        v.Weight[1].Bone = m_boneIndex;
                        v.Weight[1].Value = wt;
                        v.Weight[1].Value = (v.Weight[1].Value < 0) ? 0 : v.Weight[1].Value;
                        v.Weight[1].Value = (v.Weight[1].Value > 1) ? 1 : v.Weight[1].Value;

                        if (v.Weight[0].Bone >= 0)
                        {
                            v.Weight[0].Value = 1 - v.Weight[1].Value;
                        }
                    }
                }

                // 撒布モードは頻繁に正規化を行わない


                MappingCount++;

                if (DrawVertexTable.ContainsKey(arv.Index) == false) DrawVertexTable.Add(arv.Index, 0);
            }
        }

        #region 20130524

        /// <summary>
        /// 方向グラデーションマッピング
        /// </summary>
        /// <param name="boneIndex"></param>
        /// <param name="ps0"></param>
        /// <param name="ps1"></param>
        /// <param name="pos"></param>
        /// <returns></returns>
        public int[] SetMapping_DirGrad(
            int boneIndex,
            Point ps0,
            Point ps1,
            VertexIndexPosition[] pos)
        {
            // Unlike the brush writers, this reads every position in pos, ignores m_rvList, and
            // neither counts in MappingCount nor records in DrawVertexTable. It returns the
            // changed indices instead.
            if (m_pmx == null) { return null; }
            if (pos.Length <= 0) { return null; }

            // w0 is the weight at the drag start and w1 the weight at its end. With GradDir false
            // and the default settings, that gives 1 at the start and 0 at the end.
            float w0 = Parameter.GradDir ? Parameter.GradWeight0 : Parameter.GradWeight1;
            float w1 = Parameter.GradDir ? Parameter.GradWeight1 : Parameter.GradWeight0;

            Vector2 p0 = new Vector2(ps0.X, ps0.Y);
            Vector2 p1 = new Vector2(ps1.X, ps1.Y);
            Vector2 line = p1 - p0;
            // A zero-length drag has no direction, so like SetMapping_Blend it returns early.
            float length = line.Length();
            if (length == 0) { return null; }
            line.Normalize();
            
            // The weight changes linearly along the drag. From (0,0) to (100,0) with w0 = 1 and w1
            // = 0, dCoef is -0.01.
            float dCoef = (w1 - w0) / length;

            List<int> retvIndex = new List<int>(pos.Length);
            

            // 正射影長からウェイト値を計算する計算式
            Func<Vector2, float> df = (pp) =>
            {

                // ドットの内積

                var d = Vector2.Dot(line, pp);

                /// 正射影長がこえてたら不可
                if (d < 0 || length < d)
                {
                    // -1 marks a projection that falls before the start or past the end. The
                    // distance across the line is not limited, so the affected band is unbounded
                    // sideways.
                    return -1;
                }

                // A vertex at (25, 40) projects to d = 25 and gets -0.01 * 25 + 1 = 0.75, with
                // 0.25 for its partner.
                return dCoef * d + w0;
            };


            for (int i = 0; i < pos.Length; i++)
            {
                VertexIndexPosition v = pos[i];
                PmxVertex vv = m_pmx.VertexList[v.Index];

                // 選択されている頂点にのみ適用
                if (Parameter.OnlySelected)
                {
                    if (this.SelectedVertexTable.ContainsKey(v.Index) == false) { continue; }
                }

                // ウェイトが塗布されている頂点１つにのみ影響する
                if (Parameter.OnlyWeightVertex == true)
                {
                    if (vv.Weight[0].Bone != boneIndex && vv.Weight[1].Bone != boneIndex) { continue; }
                }

                var vp = new Vector2(v.Position.X, v.Position.Y);
                vp -= p0;


                var temp = df(vp);

                // Any negative value skips the vertex, whether it is the -1 sentinel or a negative
                // weight produced by the settings.
                if (temp < 0) { continue; }

                var temp2 = 1 - temp;

                if (vv.Weight[0].Bone == boneIndex)
                {
                    vv.Weight[0].Value = temp;
                    if (vv.Weight[1].Bone >= 0)
                    {
                        vv.Weight[1].Value = temp2;
                    }
                }
                else if (vv.Weight[1].Bone == boneIndex)
                {
                    vv.Weight[1].Value = temp;
                    if (vv.Weight[0].Bone >= 0)
                    {
                        vv.Weight[0].Value = temp2;
                    }
                }
                else
                {
                    int ci = 1;

                    // ボーンが設定されていなければ
                    if (vv.Weight[0].Bone < 0)
                    {
                        ci = 0;
                    }
                    // ボーンが設定されていなければ
                    else if (vv.Weight[1].Bone < 0)
                    {
                        ci = 1;
                    }
                    // 0番の方が小さい値だったら0番
                    else if (vv.Weight[0].Value < vv.Weight[1].Value)
                    {
                        ci = 0;
                    }

                    // ウェイト設定
                    if (ci == 0)
                    {
                        vv.Weight[0].Bone = boneIndex;
                        vv.Weight[0].Value = temp;
                        if (vv.Weight[1].Bone >= 0)
                        {
                            vv.Weight[1].Value = temp2;
                        }
                    }
                    else if (ci == 1)
                    {
                        vv.Weight[1].Bone = boneIndex;
                        vv.Weight[1].Value = temp;
                        if (vv.Weight[0].Bone >= 0)
                        {
                            vv.Weight[0].Value = temp2;
                        }
                    }
                }


                vv.SDEF = false;
                SetDeformType(vv);
                vv.NormalizeWeight(false);   // 正規化しない(ウェイトが全て0になることを回避)

                retvIndex.Add(v.Index);
            }
            
            return retvIndex.ToArray();
        }

        /// <summary>
        /// ブレンドマッピング
        /// </summary>
        /// <param name="ps0"></param>
        /// <param name="ps1"></param>
        /// <param name="pos"></param>
        /// <param name="boneList"></param>
        /// <returns></returns>
        public int[] SetMapping_Blend(
            Point ps0,
            Point ps1,
            VertexIndexPosition[] pos,
            out List<int> boneList)
        {
            // Blends the weights of the two vertices nearest the drag start and end onto every
            // vertex whose projection lies between them, weighted by its position along the drag.
            boneList = null;
            if (m_pmx == null) { return null; }
            if (pos.Length <= 0) { return null; }

            Vector2 p0 = new Vector2(ps0.X,ps0.Y);
            Vector2 p1 = new Vector2(ps1.X, ps1.Y);


            // The nearest-vertex search runs in screen space over all of pos. The strict < keeps
            // the first of several equally near positions.
            float lenMin0 = float.MaxValue;
            float lenMin1 = float.MaxValue;
            int ix0 = -1;
            int ix1 = -1;


            // 始点と終点から最も近い頂点を探す
            for (int i = 0; i < pos.Length; i++)
            {
                var ppx = new Vector2(pos[i].Position.X, pos[i].Position.Y);

                var d = Vector2.DistanceSquared(ppx, p0);
                if (d < lenMin0)
                {
                    lenMin0 = d;
                    ix0 = i;
                }

                d = Vector2.DistanceSquared(ppx, p1);
                if (d < lenMin1)
                {
                    lenMin1 = d;
                    ix1 = i;
                }
            }
            // If both ends snap to the same vertex there is nothing to blend between, so null is
            // returned.
            if (ix0 < 0 || ix1 < 0 || ix0 == ix1) { return null; }


            // ウェイトデータを取得
            var v0 = m_pmx.VertexList.SafeGet(pos[ix0].Index);
            var v1 = m_pmx.VertexList.SafeGet(pos[ix1].Index);

            if (v0 == null || v1 == null) { return null; }


            // ボーンウェイトを最適化
            v0.NormalizeWeightOrder();
            // Both sample vertices go through NormalizeWeightOrder before their weights are read.
            v1.NormalizeWeightOrder();


            // 正規化用
            Vector2 line = p1 - p0;
            var length = line.Length();
            // A zero-length drag has no direction to project onto.
            if (length == 0) { return null; }

            line.Normalize();
            var lengthCoef = 1.0f / length;

      
            // dict collects every bone that carries a nonzero weight in either sample. It is the
            // set of bones to blend and also the mask used by Blend_MaskWeight.
            Dictionary<int, float> dict = new Dictionary<int, float>(8);

            for (int i = 0; i < v0.Weight.Length; i++)
            {
                int ix = v0.Weight[i].Bone;
                if (ix >= 0 && v0.Weight[i].Value != 0 && dict.ContainsKey(ix) == false)
                {
                    dict.Add(ix, 0);
                }
            }
            for (int i = 0; i < v1.Weight.Length; i++)
            {
                int ix = v1.Weight[i].Bone;
                if (ix >= 0 && v1.Weight[i].Value != 0 && dict.ContainsKey(ix) == false)
                {
                    dict.Add(ix, 0);
                }
            }

            // Neither sample has a weighted bone, so there is nothing to blend.
            if (dict.Keys.Count <= 0) { return null; }


            // 辞書の値をリセットする処理
            Action clearTableWeight = () =>
            {
                var temp = dict.Keys.ToArray();
                foreach (var tix in temp)
                {
                    dict[tix] = 0;
                }
            };


            // ２頂点のウェイトをブレンドする処理
            var blendList = new List<PmxVertex.BoneWeight>(8);
            // blend fills blendList as shared state. For fraction w, each bone gets v0's weight
            // times (1 - w) plus v1's weight times w. With v0 = {A:1} and v1 = {B:0.6, C:0.4}, w =
            // 0.25 gives A 0.75, B 0.15 and C 0.1, and zero totals are dropped.
            Action<float> blend = (float w) =>
            {
                // テーブル初期化
                clearTableWeight();

                // 辞書に入れる
                for (int i = 0; i < v0.Weight.Length; i++)
                {
                    int ix = v0.Weight[i].Bone;

                    // Slots whose bone is not in dict, such as empty slots or bones with zero
                    // weight, add nothing.
                    if (dict.ContainsKey(ix))
                    {
                        var cd = dict[ix];
                        cd += v0.Weight[i].Value * (1 - w);
                        dict[ix] = cd;
                    }
                }
                for (int i = 0; i < v1.Weight.Length; i++)
                {
                    int ix = v1.Weight[i].Bone;

                    if (dict.ContainsKey(ix))
                    {
                        var cd = dict[ix];
                        cd += v1.Weight[i].Value * w;
                        dict[ix] = cd;
                    }
                }


                blendList.Clear();

                foreach (var ix in dict.Keys)
                {
                    var rv = dict[ix];
                    if (rv != 0)
                    {
                        var bw = new PmxVertex.BoneWeight() { Bone = ix, Value = rv };
                        blendList.Add(bw);
                    }
                }
                // The list is sorted with SortList so the copy loop below can take its leading
                // entries.
                PmxVertex.BoneWeight.SortList(blendList);
            };


            // 始点と終点から、影響を受けるかを判定する処理
            Func<VertexIndexPosition,bool> df = (VertexIndexPosition vp) =>
            {
                // 正射影の方式

                var vp2 = new Vector2(vp.Position.X, vp.Position.Y);
                vp2 -= p0;

                var v = m_pmx.VertexList[vp.Index];


                // d is the projection length. lengthCoef turns it into a fraction of the drag from
                // 0 to 1, so a vertex a quarter of the way along blends with w = 0.25.
                var d = Vector2.Dot(line, vp2);

                // 倍率
                d *= lengthCoef;

                /// 正射影長がこえてたら不可
                if (d < 0 || 1 < d)
                {
                    return false;
                }

                // blend overwrites blendList on each call, so it runs right before the caller
                // reads that list.
                blend(d);
                return true;
            };




            List<int> retvList = new List<int>(pos.Length);

            Dictionary<int, int> bList = null;
            // bList records the bones that are actually written so they can be returned through
            // boneList. When Blend_SelectBone is false, boneList stays null.
            if (Parameter.Blend_SelectBone)
            {
                bList = new Dictionary<int, int>();
            }

            for (int i = 0; i < pos.Length; i++)
            {
                VertexIndexPosition p = pos[i];
                var v = m_pmx.VertexList[p.Index];

                // 選択されている頂点にのみ適用
                if (Parameter.OnlySelected)
                {
                    if (this.SelectedVertexTable.ContainsKey(p.Index) == false) { continue; }
                }


                // With Blend_MaskWeight set, a vertex is left alone unless one of its slots
                // already holds a bone from dict.
                if (Parameter.Blend_MaskWeight)
                {
                    int cnt = 0;
                    for (int j = 0; j < v.Weight.Length; j++)
                    {
                        if (dict.ContainsKey(v.Weight[j].Bone)) { cnt++; }
                    }

                    if (cnt == 0) { continue; }
                }


                if (df(p))
                {
                    // At most four slots are written, or two with Blend_BDEF2, and never more than
                    // the blend produced. Three blended bones under BDEF2 keep only the first two
                    // in sorted order.
                    int bi = 4;
                    if (Parameter.Blend_BDEF2)
                    {
                        bi = 2;
                    }

                    bi = System.Math.Min(bi, blendList.Count);

                    // All slots are cleared first, so bones from the old weights don't survive
                    // past bi.
                    v.ClearWeight();

                    for (int j = 0; j < bi; j++)
                    {
                        int ix = blendList[j].Bone;

                        v.Weight[j].Bone = ix;
                        v.Weight[j].Value = blendList[j].Value;

                        if (bList != null)
                        {
                            if (bList.ContainsKey(ix) == false) { bList.Add(ix, 0); }
                        }
                    }

                    v.SDEF = false;
                    SetDeformType(v);
                    v.NormalizeWeight(false);   // 正規化しない(ウェイトが全て0になることを回避)

                    retvList.Add(p.Index);
                }
            }


            if(bList != null) {
                boneList = bList.Keys.ToList();
                // The returned bone indices are in ascending order.
                boneList.Sort();
            }

            // Returns the changed indices in pos order. They are not added to DrawVertexTable or
            // MappingCount.
            return retvList.ToArray();
        }

        #endregion

        #region ﾏｯﾋﾟﾝｸﾞ決定

        /// <summary>
        /// BDEF4用
        /// </summary>
        public void DrawMapping_B4()
        {
            // Writes the preset weights in Parameter.B4 to each vertex in the brush list without
            // reading the current weights. Unlike Fill, it does not consult OnlyWeightVertex.
            for (int i = 0; i < m_rvList.Count; i++)
            {
                var arv = m_rvList[i];

                var v = m_pmx.VertexList[arv.Index];
                
                if (Parameter.OnlySelected == true)
                {
                    if (this.SelectedVertexTable.ContainsKey(arv.Index) == false) { continue; }
                }

                // With OnlyBDEF2, only slots 0 and 1 are written, and slots 2 and 3 keep their
                // previous contents.
                if(Parameter.B4.OnlyBDEF2)
                {
                    v.Weight[0] = Parameter.B4.Weight0;
                    v.Weight[1] = Parameter.B4.Weight1;
                }
                else
                {
                    v.Weight[0] = Parameter.B4.Weight0;
                    v.Weight[1] = Parameter.B4.Weight1;
                    v.Weight[2] = Parameter.B4.Weight2;
                    v.Weight[3] = Parameter.B4.Weight3;
                }

                v.SDEF = false;
                SetDeformType(v);
                v.NormalizeWeight(false);   // 正規化しない(ウェイトが全て0になることを回避)


                MappingCount++;

                // The index is recorded so that EndDrawMapping re-applies the deform type and
                // normalization.
                if (DrawVertexTable.ContainsKey(arv.Index) == false) DrawVertexTable.Add(arv.Index, 0);
            }
        }

        /// <summary>
        /// UV修正
        /// </summary>
        public void DrawMapping_UV()
        {
            // Edits one UV channel, chosen by Parameter.UV, for each brush vertex, combining the
            // stored value with UVValue in the way UVDraw selects.
            for (int i = 0; i < m_rvList.Count; i++)
            {
                var arv = m_rvList[i];
                var v = m_pmx.VertexList[arv.Index];

                if (Parameter.OnlySelected == true)
                {
                    if (this.SelectedVertexTable.ContainsKey(arv.Index) == false) { continue; }
                }


                Func<Vector4, Vector4> ff = (Vector4 src) =>
                {
                    // ret starts at zero, and that zero is returned for a UVDraw value outside the
                    // four cases.
                    var ret = Vector4.Zero;

                    switch (Parameter.UVDraw)
                    {
                        case UVDrawType.Update:
                            ret = Parameter.UVValue;
                            break;
                        case UVDrawType.Add:
                            ret = new Vector4(
                                src.X + Parameter.UVValue.X,
                                src.Y + Parameter.UVValue.Y,
                                src.Z + Parameter.UVValue.Z,
                                src.W + Parameter.UVValue.W);
                            break;
                        case UVDrawType.Mul:
                            ret = new Vector4(
                                src.X * Parameter.UVValue.X,
                                src.Y * Parameter.UVValue.Y,
                                src.Z * Parameter.UVValue.Z,
                                src.W * Parameter.UVValue.W);
                            break;



                        case UVDrawType.Blend:
                            // W値は1.0固定
                            if (Parameter.UVValue.W != 1)
                            {
                                // UVValue.W is the mix factor. src (0.2, 0.4, 0, 1) with UVValue
                                // (0.6, 0.8, 0, 0.5) becomes (0.4, 0.6, 0, 1). W = 1 means a full
                                // replace, so the result's W is then 1 as well.
                                ret = (1 - Parameter.UVValue.W) * src + Parameter.UVValue.W * Parameter.UVValue;
                                ret.W = 1;
                            }
                            else
                            {
                                ret = Parameter.UVValue;
                            }

                            break;
                    }



                    // UVLimit clamps all four components to 0..1, including Z and W of the extra
                    // UV channels.
                    if (Parameter.UVLimit)
                    {
                        ret.X = (ret.X < 0) ? 0 : ret.X;
                        ret.X = (ret.X > 1) ? 1 : ret.X;
                        ret.Y = (ret.Y < 0) ? 0 : ret.Y;
                        ret.Y = (ret.Y > 1) ? 1 : ret.Y;
                        ret.Z = (ret.Z < 0) ? 0 : ret.Z;
                        ret.Z = (ret.Z > 1) ? 1 : ret.Z;
                        ret.W = (ret.W < 0) ? 0 : ret.W;
                        ret.W = (ret.W > 1) ? 1 : ret.W;
                    }

                    return ret;
                };


                // Case 0 wraps the base UV as (u, v, 0, 1) so the same function applies, and only
                // X and Y are written back; cases 1 to 4 map to UVA[0] to UVA[3]. Any other value
                // changes nothing, but the vertex is still counted and recorded.
                switch (Parameter.UV)
                {
                    case 0:
                        // UV
                        var t = ff(new Vector4(v.UV.X, v.UV.Y, 0, 1));
                        v.UV.X = t.X;
                        v.UV.Y = t.Y;
                        break;
                    case 1:
                        // UVA1
                        v.UVA[0] = ff(v.UVA[0]);
                        break;
                    case 2:
                        // UVA2
                        v.UVA[1] = ff(v.UVA[1]);
                        break;
                    case 3:
                        // UVA3
                        v.UVA[2] = ff(v.UVA[2]);
                        break;
                    case 4:
                        // UVA4
                        v.UVA[3] = ff(v.UVA[3]);
                        break;
                }


                // UV edits also go into DrawVertexTable, so a later EndDrawMapping renormalizes
                // these vertices' weights too.
                MappingCount++;

                if (DrawVertexTable.ContainsKey(arv.Index) == false) DrawVertexTable.Add(arv.Index, 0);
            }
        }
        #endregion


        /// <summary>
        /// Pairs a model vertex index with its squared screen distance from the brush center, as
        /// GetIndexList_ArcRange produces them.
        /// </summary>
        public class ArcRangeVertex
        {
            public int Index;
            public float D2;    // 距離の２乗
            public ArcRangeVertex() { }
            public ArcRangeVertex(int index, float d2)
            {
                this.Index = index;
                this.D2 = d2;
            }
        }

    }
}
