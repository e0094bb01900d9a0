/*
 * Poses a PMX model for display by keeping an untouched rest model (FixPmx) and pushing a deformed
 * shape into the working model and GPU textures on every UpdateTransform. Per-bone translation,
 * rotation and scale live in a TransformModel, and the morph rates in MorphRate feed a
 * TransformMorphing; optional rigid-body physics and VMD motion playback act on those same two
 * objects. Mouse handlers on the view drive a bone handle, or a Phi-mode drag, and push undo
 * entries when the drag ends. In realtime mode a frame thread marshals UpdateTransform onto the
 * form thread, and while it runs every other UpdateTransform call returns at once. SetPMX has to
 * run before most members, because the per-bone and per-morph arrays are sized from the model
 * there.
 */
using PmxLib;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SlimDX;
using SDXLib;
using CP = PmxLib.CP;
using CO = CommonLib.Common;

namespace PmxViewForm
{
    /// <summary>
    /// 边界面形状を制御する変形用描画オブジェクト
    /// </summary>
    class PMXDrawTransform : PMXDraw
    {
        #region Transform

        /// <summary>骨格形状制御</summary>
        PmxEditor.TransformModel m_transModel;
        /// <summary>表情インスタンス</summary>
        PmxEditor.TransformMorphing m_transMorph;
        /// <summary>頂点操作用初期形状頂点リスト</summary>
        List<PmxVertex> m_fixVertexList;

        /// <summary>外部から表情値を設定できるようにしたメンバ</summary>
        public float[] MorphRate = new float[0];

        /// <summary>骨格フレーム操作の移動量保存用</summary>
        SlimDX.Vector3 m_stTrans;
        /// <summary>骨格フレーム初期回転行列</summary>
        Matrix[] m_initBoneRotate;
        /// <summary>リアルタイム更新におけるエラーカウンタ</summary>
        int m_errCount = 0;

        /// <summary>ビュー上での右クリックダウン位置</summary>
        Point m_downPos;
        /// <summary>骨格位置をビューのドラッグから決める際使う</summary>
        bool m_faiDragSt;
        /// <summary>骨格位置ドラッグの基準位置（骨格の変形後位置）</summary>
        Vector3 m_dragEditOrigin;
        /// <summary>骨格位置ドラッグ開始時の仮想カーソル位置</summary>
        Vector3 m_dragEditSt;
        /// <summary>使用中変形バックアップ</summary>
        BackupParameter m_bkup;

        /// <summary>骨格形状制御</summary>
        public PmxEditor.TransformModel TransformModel { get { return m_transModel; } }
        /// <summary>表情インスタンス</summary>
        public PmxEditor.TransformMorphing TransformMorph { get { return m_transMorph; } }
        /// <summary>変形前の初期形状PMX</summary>
        public PmxEditor.PmxS FixPmx { get; private set; }

        /// <summary>
        /// 表情がモーフィング変形した骨格フレームのインデックスを格納する
        /// </summary>
        public Dictionary<int, int> TransformedMorphTable { get; private set; }

        #region Handle
        /// <summary>
        /// 操作用の骨格ハンドル
        /// </summary>
        public DrawHandleObject TransformHandle { get; private set; }
        /// <summary>
        /// 骨格ハンドル操作か
        /// </summary>
        public bool IsHandleTransform { get; private set; }
        /// <summary>
        /// 骨格ハンドルを表示するか
        /// </summary>
        public bool ShowTransformHandle { get; set; }
        /// <summary>
        /// 骨格ハンドルのマウス操作管理
        /// </summary>
        public PmxEditor.DragEventManager TransformHandleDragManager { get; private set; }

        /// <summary>
        /// 通常骨格の変形移動ハンドルの中心を表示するか
        /// </summary>
        public bool EnableHandleCenter { get; set; }
        #endregion

        /// <summary>
        /// Created in the constructor with a cap of 512 entries and bound to FixPmx in SetPMX;
        /// mouse-up after a Phi drag, the end of a handle drag and SetCurrentPose all push entries
        /// into it.
        /// </summary>
        public TransformUndoManager TransUndoManager { get; private set; }
        #endregion

        #region Realtime
        /// <summary>
        /// リアルタイム更新中か
        /// </summary>
        public bool RealtimeUpdate
        {
            get { return m_realtimeUpdate; }
            set
            {
                // Assigning the current value returns early, so the frame threads are never
                // started or stopped twice and the changed event does not fire for a no-op.
                if (m_realtimeUpdate == value) return;
                // The setter never writes m_realtimeUpdate itself; StartRealtimeUpdate and
                // EndRealtimeUpdate set the backing field.
                if (value)
                    StartRealtimeUpdate();
                else
                {
                    // EndRealtimeUpdate clears m_realtimeUpdate first, so the following default
                    // UpdateTransform passes its realtime guard and draws one last ordinary frame.
                    EndRealtimeUpdate();
                    UpdateTransform();
                }
                // Raised after either branch, once the threads have already been started or
                // stopped.
                if (RealtimeUpdateChanged != null) RealtimeUpdateChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Written only by StartRealtimeUpdate and EndRealtimeUpdate; UpdateTransform reads it
        /// through the property to block non-realtime calls.
        /// </summary>
        private bool m_realtimeUpdate = false;
        /// <summary>
        /// リアルタイム更新中か変化したとき
        /// </summary>
        public event EventHandler RealtimeUpdateChanged;

        /// <summary>
        /// リアルタイム更新FPSを表示するか
        /// </summary>
        public bool ShowFPS
        {
            get { return m_showFPS; }
            set
            {
                // Same no-op guard as RealtimeUpdate; the flag only gates DrawFPS and does not
                // start or stop any thread.
                if (m_showFPS == value) return;
                m_showFPS = value;
                if (ShowFPSChanged != null) ShowFPSChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// リアルタイム更新FPSを表示するか変化したとき
        /// </summary>
        public event EventHandler ShowFPSChanged;
        /// <summary>
        /// リアルタイム更新フレーム
        /// </summary>
        CO.FrameThread m_renderFrame;
        /// <summary>
        /// Second frame thread, created at 1 tick per second in StartRealtimeUpdate, used only to
        /// sample the render tick counter.
        /// </summary>
        CO.FrameThread m_fpsFrame;
        /// <summary>
        /// Incremented after each completed render tick; Event_FPS_Tick copies it into m_fps and
        /// zeroes it, so m_fps is the number of ticks counted over the last sampling second.
        /// </summary>
        int m_fpsCount = 0;
        /// <summary>
        /// Last sampled tick count, shown by DrawFPS.
        /// </summary>
        int m_fps = 0;
        /// <summary>
        /// リアルタイム更新FPS
        /// </summary>
        public int RealtimeUpdateFPS { get; private set; }
        /// <summary>
        /// FPS文字列描画
        /// </summary>
        SDXLib.Text m_fpsText;
        /// <summary>
        /// FPS文字列描画をするか
        /// </summary>
        bool m_showFPS = false;
        #endregion

        #region physics
        /// <summary>
        /// 剛体演算を有効にするか
        /// </summary>
        public bool EnablePhysics
        {
            get { return m_enablePhysics; }
            set
            {
                // Enabling with a model loaded rebuilds the physics world and hands FixPmx to it
                // before the flag goes up; with no model yet, SetPMX does the same rebuild later.
                // There is no equality guard, so setting true again rebuilds again and the changed
                // event fires on every assignment.
                if (value && FixPmx != null)
                {
                    Physics.ReconstructPhysics();
                    m_physics.SetObject(FixPmx);
                }
                m_enablePhysics = value;
                if (EnablePhysicsChanged != null)
                    EnablePhysicsChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Also cleared by TransformPhysics when a simulation step fails.
        /// </summary>
        private bool m_enablePhysics = false;
        /// <summary>
        /// 剛体演算を有効にするか変化したとき
        /// </summary>
        public event EventHandler EnablePhysicsChanged;

        /// <summary>物理管理インスタンス</summary>
        public PmxEditor.TransformPhysics Physics { get { return m_physics; } }
        /// <summary>物理管理インスタンス</summary>
        PmxEditor.TransformPhysics m_physics;
        /// <summary>
        /// 剛体演算インスタンス初期化
        /// </summary>
        private void InitializePhysics()
        {
            // Disposes any earlier instance first, so only one physics object is held at a time.
            ReleasePhysics();
            m_physics = new PmxEditor.TransformPhysics();
        }
        /// <summary>
        /// 剛体演算インスタンス解放
        /// </summary>
        private void ReleasePhysics()
        {
            // Null-checked so Dispose and InitializePhysics can both call it in any state.
            if (m_physics != null)
            {
                m_physics.Dispose();
                m_physics = null;
            }
        }
        /// <summary>
        /// 剛体演算を発動させるときtrue
        /// ※リアルタイム更新中のみ
        /// </summary>
        public bool ForcePostBody { get; set; }

        /// <summary>
        /// 表情による剛体への力を適用する
        /// </summary>
        private void ApplyImpulse()
        {
            // One ImpulseOffset entry per rigid body index. Disabled entries are skipped,
            // ClearForce entries clear that body's force instead of pushing it, and the rest apply
            // the Impulse/Torque pair with false, then the LocalImpulse/LocalTorque pair with
            // true.
            for (int i = 0; i < m_transMorph.ImpulseOffset.Length; i++)
            {
                if (m_transMorph.ImpulseOffset[i].Enable)
                {
                    if (m_transMorph.ImpulseOffset[i].ClearForce)
                    {
                        m_physics.ClearBodyForce(i);
                    }
                    else
                    {
                        m_physics.ApplyBodyImpulse(i, false, ref m_transMorph.ImpulseOffset[i].Impulse, ref m_transMorph.ImpulseOffset[i].Torque);
                        m_physics.ApplyBodyImpulse(i, true, ref m_transMorph.ImpulseOffset[i].LocalImpulse, ref m_transMorph.ImpulseOffset[i].LocalTorque);
                    }
                }
            }
        }
        /// <summary>
        /// 剛体演算を1ステップ進めて骨格に反映する
        /// </summary>
        private void TransformPhysics()
        {
            // Reached as the callback that TransformModel.TransformBone receives from
            // UpdateTransform; with physics off it returns at once and the bones keep their
            // kinematic pose.
            if (!EnablePhysics) return;

            // The current bone pose is fed into the simulation before stepping, so pinned vertices
            // and bodies start from this frame's skeleton.
            m_physics.TransformPinVertexPositions(TransformModel, true);
            m_physics.SetBodyTransform(TransformModel, true);
            ApplyImpulse();
            // At 60 FPS or more the tick advances one step; below that (the default 30) a second
            // impulse and step follow, which matches UpdateTransform advancing CurrentFrame by 2
            // instead of 1.
            bool success = m_physics.Step(1);
            if (success && RealtimeUpdateFPS < 60)
            {
                ApplyImpulse();
                success = m_physics.Step(1);
            }
            // If either step fails, a message is shown and physics is switched off through the
            // property, which also raises EnablePhysicsChanged; this frame keeps the unsimulated
            // pose.
            if (!success)
            {
                MessageBox.Show("物理演算失败了.暂时关闭物理演算.", "错误", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                EnablePhysics = false;
                return;
            }
            // After a good step, soft-body anchors are updated, far bodies are pulled when
            // InnerLock is set, and the simulated body poses are written back to the bones.
            m_physics.NearSoftBodyAnchors(TransformModel);
            if (m_physics.InnerLock)
            {
                m_physics.PullFarBodys();
            }
            m_physics.UpdateBoneTransform(TransformModel, true);
            // Optional extra pass that moves bodies to match the bones after the write-back.
            if (m_physics.EnableBoneFit)
            {
                m_physics.FitBodyToBone(TransformModel);
            }
            // Each bone's local parameters are recomputed from the transform the physics just
            // wrote, so later edits and drags start from the simulated pose.
            for (int i = 0; i < TransformModel.Transform.Length; i++)
            {
                TransformModel[i].ReParameter_LocalFromTransform();
            }
        }
        /// <summary>
        /// 剛体を現在の骨格位置に合わせて初期化する
        /// </summary>
        private void PostBodyTransform()
        {
            // Used instead of stepping when ForcePostBody is set or when looping motion wraps to
            // frame 0: bodies are placed on the current bones, joints normalized and accumulated
            // forces cleared, so the simulation restarts from the pose without leftover forces.
            if (!EnablePhysics) return;

            // The bone matrices are computed first because SetBodyTransform reads them.
            TransformModel.GetTransformMatrix();
            m_physics.SetBodyTransform(TransformModel, false);
            m_physics.NormalizeJoint();
            m_physics.ClearBodyForces();
        }
        #endregion

        #region motion
        /// <summary>
        /// モーションを再生するか
        /// </summary>
        public bool EnableMotion
        {
            get { return m_enableMotion; }
            set
            {
                // No-op guard; the flag is read on each UpdateTransform pass to decide whether to
                // advance CurrentFrame.
                if (m_enableMotion == value) return;
                m_enableMotion = value;
                if (EnableMotionChanged != null) EnableMotionChanged(this, EventArgs.Empty);
            }
        }
        private bool m_enableMotion;
        /// <summary>
        /// モーションを再生するか変化したとき
        /// </summary>
        public event EventHandler EnableMotionChanged;
        /// <summary>
        /// モーションによってIKの有効状態が変化したとき
        /// </summary>
        public event EventHandler IKEnableChanged;

        /// <summary>モーションをループ再生するか</summary>
        public bool MotionLoop { get; set; }
        /// <summary>再生範囲の開始フレーム</summary>
        public int MotionRangeSt { get; set; }
        /// <summary>再生範囲の終了フレーム</summary>
        public int MotionRangeEd { get; set; }
        /// <summary>現在のフレーム</summary>
        public int CurrentFrame { get; set; }

        /// <summary>モーションインスタンス</summary>
        PmxEditor.VmdModelMotion m_motion;
        /// <summary>
        /// モーションインスタンス
        /// </summary>
        public PmxEditor.VmdModelMotion Motion
        {
            get
            {
                // Created lazily on first access; if a VMD path was remembered, that file is
                // loaded again into the new instance straight away.
                if (m_motion == null)
                {
                    InitializeMotion();
                    if (!string.IsNullOrEmpty(m_vmdPath))
                    {
                        UpdateVmd();
                    }
                }
                // Never null after the getter returns, which is why callers use Motion rather than
                // m_motion when the instance must exist.
                return m_motion;
            }
        }

        /// <summary>
        /// 変形済みの骨格と表情をモーションの適用から除外するか
        /// </summary>
        public bool ExcludeTransformed
        {
            get { return m_excludeTransformed; }
            set
            {
                // No-op guard; the flag chooses between passing the transformed-bone and
                // transformed-morph tables to the motion and passing null.
                if (m_excludeTransformed == value) return;
                m_excludeTransformed = value;
                if (ExcludeTransformedChanged != null) ExcludeTransformedChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Defaults to true: motion playback leaves alone the bones in
        /// Option_Bone.TransformedIndexTable and the morphs in TransformedMorphTable.
        /// </summary>
        private bool m_excludeTransformed = true;
        /// <summary>
        /// 変形済みの除外設定が変化したとき
        /// </summary>
        public event EventHandler ExcludeTransformedChanged;

        /// <summary>
        /// 読み込んでいるVMDファイルのパス
        /// </summary>
        public string VmdPath { get { return m_vmdPath; } }
        /// <summary>
        /// Empty means no file is loaded; UpdateVmd and the Motion getter test it with
        /// IsNullOrEmpty.
        /// </summary>
        private string m_vmdPath = "";

        /// <summary>
        /// モーション設定初期化
        /// </summary>
        private void InitializeMotionParameter()
        {
            // Both range ends at -1 mean the whole motion in NormalizeFrame; looping is on and
            // playback is off by default.
            EnableMotion = false;
            MotionLoop = true;
            MotionRangeSt = -1;
            MotionRangeEd = -1;
            CurrentFrame = 0;
        }
        /// <summary>
        /// モーションインスタンス初期化
        /// </summary>
        private void InitializeMotion()
        {
            // Bound to the same TransformModel and TransformMorphing used for drawing, so motion
            // state written by UpdateMotionState goes straight into the pose UpdateTransform
            // evaluates.
            m_motion = new PmxEditor.VmdModelMotion(m_transModel, m_transMorph);
        }
        /// <summary>
        /// VMDファイルを読み込んでモーションに設定する
        /// </summary>
        /// <param name="path"></param>
        public void SetVmd(string path)
        {
            var vmd = new Vmd(path);
            SetVmd(vmd, path, false);
        }
        /// <summary>
        /// VMDをモーションに設定する
        /// </summary>
        /// <param name="vmd"></param>
        /// <param name="path"></param>
        /// <param name="clear">空のVMDでも設定するか</param>
        public void SetVmd(Vmd vmd, string path, bool clear = false)
        {
            try
            {
                // Without clear, a VMD with no bone frames and no morph frames is ignored and the
                // previous motion and path stay; ClearVmd passes clear=true so an empty Vmd
                // replaces the motion and the path becomes "".
                if (!clear && vmd.MotionList.Count <= 0 && vmd.MorphList.Count <= 0) return;

                // Going through Motion creates the instance when needed before the data is set.
                Motion.SetVmd(vmd);
                m_vmdPath = path;
            }
            catch (Exception)
            {
                // On any failure the path is forgotten and the motion emptied, so UpdateVmd will
                // not try to reload the same file again.
                m_vmdPath = "";
                m_motion.Clear();
            }
        }
        /// <summary>
        /// モーションをクリアする
        /// </summary>
        public void ClearVmd()
        {
            // An empty Vmd with clear=true is the only way through SetVmd that sets the stored
            // path to "" without an error.
            SetVmd(new Vmd(), "", true);
        }
        /// <summary>
        /// モーションのモデルを更新する
        /// </summary>
        public void UpdatePmx_Motion()
        {
            // Acts only when a motion has already been created; otherwise the lazy getter will
            // bind to the new model on first use.
            if (m_motion != null)
            {
                // The motion is pointed at the working model, then the stored VMD file is read
                // again so its data is set against the new model.
                Motion.UpdatePmx(Pmx);
                UpdateVmd();
            }
        }
        /// <summary>
        /// 読み込んでいるVMDを再読み込みする
        /// </summary>
        public void UpdateVmd()
        {
            // Reads the file from disk again through SetVmd(string); with no stored path nothing
            // happens.
            if (!string.IsNullOrEmpty(m_vmdPath))
            {
                SetVmd(m_vmdPath);
            }
        }
        /// <summary>
        /// 指定フレームのモーション状態を骨格と表情に適用する
        /// </summary>
        /// <param name="frame"></param>
        /// <returns>適用したフレーム(モーションが無いなら-1)</returns>
        public int UpdateMotionState(int frame)
        {
            // With no motion data the pose is untouched and -1 is returned; UpdateTransform stores
            // that in CurrentFrame before advancing it.
            if (!Motion.ExistMotions) return -1;

            // The frame is clamped into the playback range first, then morphs, IK enable flags and
            // bones are written for that frame in this order.
            frame = NormalizeFrame(frame);
            Motion.Morph.UpdateMorphValue(Motion.GetMorphState(frame), ExcludeTransformed ? TransformedMorphTable : null);
            // IKEnableChanged fires only when UpdateIKEnable reports that the flags changed at
            // this frame.
            if (Motion.UpdateIKEnable(frame) && IKEnableChanged != null)
            {
                IKEnableChanged(this, EventArgs.Empty);
            }
            Motion.UpdateBoneState(frame, ExcludeTransformed ? Option_Bone.TransformedIndexTable : null);
            return frame;
        }
        /// <summary>
        /// フレームを再生範囲内に収める
        /// </summary>
        /// <param name="frame"></param>
        /// <returns></returns>
        private int NormalizeFrame(int frame)
        {
            // Clamps a frame into [st, ed]. With MotionRangeSt = MotionRangeEd = -1 and LastFrame
            // 300, st = 0 and ed = 300; looping turns 305 into 0, while without looping 305
            // becomes 300 and -4 becomes 0.
            int f = frame;
            int st = MotionRangeSt;
            int ed = MotionRangeEd;
            // A half-set range (only one end 0 or more) counts as no range at all, so both ends go
            // back to -1.
            if ((st >= 0 && ed < 0) || (st < 0 && ed >= 0))
            {
                st = -1;
                ed = -1;
            }
            // With both ends set, an inverted pair such as st 50, ed 10 is passed to CP.Swap; with
            // no range the start is 0.
            if (st >= 0)
            {
                if (ed < st) CP.Swap(ref st, ref ed);
            }
            else
            {
                st = 0;
            }
            // The end never passes the motion's last frame: a range of 10 to 500 on a 300-frame
            // motion plays 10 to 300.
            var last = Motion.LastFrame;
            if (ed >= 0)
            {
                if (last < ed) ed = last;
            }
            else
            {
                ed = last;
            }
            // Looping sends any frame outside the range back to st (frame 5 with st 10 becomes
            // 10); without looping the frame sticks at the nearer end.
            if (MotionLoop)
            {
                if (f < st || ed < f) f = st;
            }
            else if (f < st)
            {
                f = st;
            }
            else if (ed < f)
            {
                f = ed;
            }
            return f;
        }
        #endregion

        /// <summary>
        /// The constructor only creates the transform, morph and undo holders; TransformHandle,
        /// physics and FPS text come from InitializeDevice, and the model data comes from SetPMX.
        /// </summary>
        public PMXDrawTransform(Form form, Control view)
            : base(form, view)
        {
            m_transModel = new PmxEditor.TransformModel();
            m_transMorph = new PmxEditor.TransformMorphing();
            EnableHandleCenter = true;
            // The default of 30 selects the two-steps-per-tick physics path and the +2 frame
            // advance.
            RealtimeUpdateFPS = 30;
            ForcePostBody = false;
            InitializeMotionParameter();
            TransformedMorphTable = new Dictionary<int, int>();
            TransUndoManager = new TransformUndoManager(this);
            TransUndoManager.MaxUndoSize = 512;
        }

        /// <summary>
        /// 再描画などの処理を止める
        /// 安全な処理を行うための前処理
        /// </summary>
        public void Suspend()
        {
            // Both frame threads are created together in StartRealtimeUpdate and nulled together
            // in EndRealtimeUpdate, so one check covers both. Only Enable is switched off here;
            // the threads are not stopped or disposed, so Resume can switch them back on.
            if (m_renderFrame != null)
            {
                m_renderFrame.Enable = false;
                m_fpsFrame.Enable = false;
            }
        }

        /// <summary>
        /// 再描画などの処理を復帰させる
        /// 安全な処理を行うための前処理
        /// </summary>
        public void Resume()
        {
            // Counterpart of Suspend; with realtime off there are no threads and nothing happens.
            if (m_renderFrame != null)
            {
                m_renderFrame.Enable = true;
                m_fpsFrame.Enable = true;
            }
        }

        /// <summary>
        /// リアルタイム描画FPSを設定する
        /// </summary>
        /// <param name="fps"></param>
        public void SetFPS(int fps)
        {
            // The stored value is used by the next StartRealtimeUpdate; if the threads are
            // running, the render thread's rate changes right away while the 1 Hz FPS thread is
            // left alone.
            RealtimeUpdateFPS = fps;
            if (m_fpsFrame != null)
            {
                m_renderFrame.FPS = RealtimeUpdateFPS;
            }
        }

        /// <summary>
        /// Direct3D初期化
        /// </summary>
        public override void InitializeDevice()
        {
            // The base runs first; everything after it uses Manager, PmxModel and ControlView.
            base.InitializeDevice();
            PmxModel.EnableTransform = true;

            EnableEditDrag = false;
            PrimaryMoveBoneAtSelect = true;

            #region handle
            // The handle starts hidden; its EnableChanged handler keeps PhiSelectCancel equal to
            // the handle's visibility, with exceptions swallowed.
            TransformHandle = new DrawHandleObject(Manager);
            TransformHandle.Enable = false;
            TransformHandle.EnableChanged += (sender, e) =>
                {
                    //選択解除のスイッチはハンドルが表示されているか
                    try
                    {
                        PhiSelectCancel = TransformHandle.Enable;
                    }
                    catch (Exception) { }
                };
            // Registers the handle with the draw loop, and InitializeTransformHandle then routes
            // its drags.
            TransformHandle.RegisterDrawEvent(true);
            InitializeTransformHandle(ControlView);
            #endregion

            // These mouse handlers decide between a handle drag, a Phi-mode bone drag and a plain
            // click on the view.
            ControlView.MouseDown += new MouseEventHandler(Event_Transform_MouseDown);
            ControlView.MouseUp += new MouseEventHandler(Event_Transform_MouseUp);
            ControlView.MouseMove += new MouseEventHandler(Event_Transform_MouseMove);

            // Selecting a bone outside Phi mode points the handle at that bone.
            SelectedChanged += new EventHandler<SelectedChangedEventArgs>(Event_SelectedChanged);

            //物理演算
            InitializePhysics();

            // A device reset drops the device-bound FPS text and pauses the threads first, then
            // rebuilds the text and resumes afterwards.
            Manager.ResetUnload += new EventHandler(Event_ResetUnload);
            Manager.ResetLoad += new EventHandler(Event_ResetLoad);

            InitializeFPSText();
            // DrawFPS runs on every Manager draw but returns unless ShowFPS and RealtimeUpdate are
            // both on.
            Manager.Draw += new EventHandler<SDXLib.D3DManager.RenderEventArgs>(DrawFPS);
            // The backing field is set directly, so ShowFPSChanged is not raised for this first
            // value.
            m_showFPS = true;

            // Runs last because it sets TransformHandle.Size, which only exists after the handle
            // is created.
            InitializeSetting();
        }
        /// <summary>
        /// PMDEのデフォルト初期化の代わりにPBVの初期化
        /// </summary>
        void InitializeSetting()
        {
            // Display defaults: bones shown, vertex markers, vertex indices and selected faces
            // hidden.
            Option_Bone.Enable = true;
            Option_VertexEf.EnableVertex = false;
            Option_VertexEf.EnableSelectedVertex = false;
            Option_VertexEf.EnableVertexIndex = false;
            Option_SelectedFace.Enable = false;

            // Only bones can be picked, one at a time, by point selection.
            EnableSelectObject = true;
            SetAllEnableSelect(false);
            EnableSelect_Bone = true;

            // Default visual scale of the bone handle.
            TransformHandle.Size = 0.7f;

            ShowTransformHandle = true;
            SelectMode = SelectModeType.Point;
            MultiSelect = false;

            // Each -= before += stops handlers from stacking if this method runs again; every one
            // of these option changes ends in UpdateTransform, so the overlays are recomputed with
            // the new settings.
            try { Option_VertexEf.EnableVertexChanged -= Event_EnableOptionChanged; }
            catch { }
            Option_VertexEf.EnableVertexChanged += Event_EnableOptionChanged;
            try { Option_VertexEf.EnableNormalChanged -= Event_EnableOptionChanged; }
            catch { }
            Option_VertexEf.EnableNormalChanged += Event_EnableOptionChanged;
            try { Option_VertexEf.EnableSelectedVertexChanged -= Event_EnableOptionChanged; }
            catch { }
            Option_VertexEf.EnableSelectedVertexChanged += Event_EnableOptionChanged;
            try { Option_VertexEf.EnableSelectedNormalChanged -= Event_EnableOptionChanged; }
            catch { }
            Option_VertexEf.EnableSelectedNormalChanged += Event_EnableOptionChanged;
            try { Option_SelectedFace.EnableChanged -= Event_EnableOptionChanged; }
            catch { }
            Option_SelectedFace.EnableChanged += Event_EnableOptionChanged;
            try { Option_Body.EnableChanged -= Event_EnableOptionChanged; }
            catch { }
            Option_Body.EnableChanged += Event_EnableOptionChanged;
            try { Option_Body.EnableSolidChanged -= Event_EnableOptionChanged; }
            catch { }
            Option_Body.EnableSolidChanged += Event_EnableOptionChanged;
            try { Option_Joint.EnableChanged -= Event_EnableOptionChanged; }
            catch { }
            Option_Joint.EnableChanged += Event_EnableOptionChanged;
        }
        /// <summary>
        /// 骨格変形用ハンドラ初期化
        /// </summary>
        /// <param name="view"></param>
        void InitializeTransformHandle(Control view)
        {
            // The drag manager starts without FixPosition and HideCursor; SetTransformDragHide
            // sets both for each drag, and its drag and up events go to the handle handlers below.
            TransformHandleDragManager = new PmxEditor.DragEventManager(view, false);
            TransformHandleDragManager.FixPosition = false;
            TransformHandleDragManager.HideCursor = false;
            TransformHandleDragManager.Event_Drag += Event_TransformHandleEvent_Drag;
            TransformHandleDragManager.Event_Up += Event_TransformHandleEvent_Up;
        }

        /// <summary>
        /// Direct3D解放
        /// </summary>
        public override void ReleaseDevice()
        {
            // Nothing beyond the base is released here; physics, threads, text and handle are
            // freed in Dispose.
            base.ReleaseDevice();
        }
        /// <summary>
        /// リソースを解放する
        /// </summary>
        public void Dispose()
        {
            // Physics is released first, then both frame threads stopped, then the FPS text and
            // handle disposed and nulled, and finally the base.
            ReleasePhysics();

            EndRealtimeUpdate();

            if (m_fpsText != null)
            {
                m_fpsText.Dispose();
                m_fpsText = null;
            }

            if (TransformHandle != null)
            {
                TransformHandle.Dispose();
                TransformHandle = null;
            }
            base.Dispose();
        }

        #region SetPMX
        /// <summary>
        /// PMXファイルをセットする
        /// </summary>
        /// <param name="pmx"></param>
        public void SetPMX(PmxEditor.PmxS pmx)
        {
            // Realtime ticks stay paused for the whole model swap and are resumed at the end.
            Suspend();
            // Runs on the caller's model before it becomes FixPmx.
            pmx.NormalizeVertex_SDEF_C0();

            // FixPmx keeps the rest shape; m_fixVertexList is a separate vertex list reused by the
            // SDEF/QDEF path in UpdateTransform, and the base receives a clone together with the
            // original.
            FixPmx = pmx;
            m_fixVertexList = CP.CloneList<PmxVertex>(FixPmx.VertexList);
            base.SetPMX(pmx.CloneWithSkeleton(), pmx);

            // Transform and morph state are rebuilt for the new model's bones and morphs.
            m_transModel.InitializeTransformModel(FixPmx);
            m_transMorph.SetPMX(FixPmx);

            // A new all-zero array sized to the morph count replaces the old one, so an array
            // reference taken from MorphRate earlier no longer refers to the live rates.
            MorphRate = new float[FixPmx.MorphList.Count];

            TransUndoManager.SetPmx( FixPmx);

            // One rest rotation per bone, read by the handle drag and UpdateBoneHandlePose as the
            // bone's own X, Y and Z axes.
            m_initBoneRotate = new Matrix[FixPmx.BoneList.Count];
            for (int i = 0; i < FixPmx.BoneList.Count; i++)
            {
                bool learn = false;
                var bone = FixPmx.BoneList[i];
                // Only LocalFrame bones with at least one nonzero axis after NormalizeLocal get a
                // matrix whose rows are LocalX, LocalY and LocalZ; a LocalFrame bone whose three
                // axes are all zero, and every other bone, gets identity.
                if (bone.GetFlag(PmxBone.BoneFlags.LocalFrame))
                {
                    bone.NormalizeLocal();
                    //軸データが単位ベクトルより小さいものは除外
                    if (bone.LocalX.LengthSquared() != 0 || bone.LocalY.LengthSquared() != 0 || bone.LocalZ.LengthSquared() != 0)
                    {
                        learn = true;
                    }
                }
                if (learn)
                {
                    var m = Matrix.Identity;
                    m.M11 = bone.LocalX.X; m.M12 = bone.LocalX.Y; m.M13 = bone.LocalX.Z;
                    m.M21 = bone.LocalY.X; m.M22 = bone.LocalY.Y; m.M23 = bone.LocalY.Z;
                    m.M31 = bone.LocalZ.X; m.M32 = bone.LocalZ.Y; m.M33 = bone.LocalZ.Z;
                    m_initBoneRotate[i] = m;
                }
                else
                {
                    m_initBoneRotate[i] = Matrix.Identity;
                }
            }

            //物理演算
            if (EnablePhysics)
            {
                Physics.ReconstructPhysics();
                m_physics.SetObject(FixPmx);
            }

            //モーション
            if (m_motion != null)
            {
                UpdatePmx_Motion();
            }

            // Clears every bone pose and the transformed-bone registry, then zeroes the morph
            // rates; no UpdateTransform runs here.
            ResetTransform(-1);
            ResetMorph();
            Resume();
        }
        #endregion

        #region Mouse

        #region handle
        /// <summary>
        /// 操作用骨格ハンドラマウスダウンイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Event_Transform_MouseDown(object sender, MouseEventArgs e)
        {
            // All exceptions in the handler are swallowed.
            try
            {
                // Only the left button starts handle or Phi drags; m_downPos is recorded for any
                // button so MouseUp can tell a click from a drag.
                if (e.Button == MouseButtons.Left)
                {
                    if (TransformHandle.Enable)
                    {
                        if (TransformHandle.ExistSelected)
                        {
                            // ctrlが押されているならハンドル開始時取得の選択解除を行う
                            if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                            {
                                // Ctrl+click on a handle part does not drag: it repeats a
                                // 1x1-pixel bone pick at the cursor, passing the current
                                // selection, and returns before m_downPos is updated.
                                if (EnableSelect_Bone)
                                {
                                    // すでに選択されているなら解除しておく
                                    var oldBIndex = GetSelectedIndex(SelectObjectType.Bone);
                                    // Bone screen positions are rebuilt before GetIndexList tests
                                    // them against the click rectangle.
                                    m_pPosManager.CreateBonePosition();
                                    var ary = Option_Bone.GetIndexList(m_pPosManager.BonePosition, new Rectangle(e.Location, new Size(1, 1)), true, oldBIndex, Option_Bone.ShowUnVisibleBone).ToArray();
                                    SetSelectedIndices(SelectObjectType.Bone, ary, true);
                                }
                                return;
                            }
                            else
                            {
                                // Handle drag start. The handle position, its cross point and
                                // their offset are stored, along with the bone's translation at
                                // mouse down; move drags add their result to m_stTrans, so the
                                // position always counts from the drag start.
                                IsHandleTransform = true;
                                m_stHandlePos = TransformHandle.Position;
                                m_stCrossPos = TransformHandle.CrossPoint;
                                m_stPosOffset = m_stHandlePos - m_stCrossPos;
                                int boneIndex = GetSelectedIndex(SelectObjectType.Bone);
                                if (boneIndex >= 0)
                                {
                                    m_stTrans = m_transModel[boneIndex].Translation;
                                }
                                CreateDeviceStateMatrix();
                                // Chooses per drag whether the cursor is pinned and hidden,
                                // depending on which handle part is grabbed.
                                SetTransformDragHide();
                                TransformHandleDragManager.OnMouseDown(sender, e);
                            }
                        }
                        else
                        {
                            // In Phi mode, clicking a visible handle away from all its parts
                            // re-picks a bone with an arc selection at the cursor and hides the
                            // handle.
                            if (SelectMode == SelectModeType.Phi)
                            {
                                //ハンドル表示外をクリックしたときにキー選択解除
                                if (EnableSelect_Bone)
                                {
                                    ArcSelect_Bone(e.Location, SelectArcSize, AppendObject.New, true);
                                }
                                TransformHandle.Enable = false;
                                UpdateDraw();
                            }
                        }
                    }
                    else if (SelectMode == SelectModeType.Phi)
                    {
                        //フェイ編集用
                        int boneIndex = GetSelectedIndex(SelectObjectType.Bone);
                        // Phi drag without a handle: the bone's deformed position becomes the
                        // origin, the cursor's virtual point at that origin is the start, and
                        // object selection is off until mouse up.
                        if (boneIndex >= 0)
                        {
                            m_dragEditOrigin = m_transModel[boneIndex].GetTransformedBonePosition();
                            m_dragEditSt = CalcVCursorLocation(e.Location, m_dragEditOrigin);
                            m_faiDragSt = true;
                            EnableSelectObject = false;
                        }
                    }
                }
                // Reached for every button except the Ctrl+handle path, which returns earlier.
                m_downPos = e.Location;
            }
            catch (Exception) { }
        }
        /// <summary>
        /// 骨格ハンドル周りのオプションが変わった時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Event_EnableOptionChanged(object sender, EventArgs e)
        {
            try
            {
                // Any overlay option change recomputes the full transform so the newly shown parts
                // get deformed data.
                UpdateTransform();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// ハンドルの移動軸編集時にマウスを固定するか
        /// </summary>
        void SetTransformDragHide()
        {
            // Rotation parts (the default case) turn on FixPosition and HideCursor, because their
            // angle comes from the horizontal mouse gap; move and center parts follow the cursor's
            // world position, so the cursor stays free and visible.
            bool fix = true;
            var type = TransformHandle.GetSelectType();
            switch (type)
            {
                case DrawHandleObject.SelectType.MoveX:
                case DrawHandleObject.SelectType.MoveY:
                case DrawHandleObject.SelectType.MoveZ:
                case DrawHandleObject.SelectType.Center:
                    fix = false;
                    break;
            }
            TransformHandleDragManager.FixPosition = fix;
            TransformHandleDragManager.HideCursor = fix;
        }

        /// <summary>
        /// 操作用骨格ハンドラマウスアップイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Event_Transform_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                // The drag manager always gets the up and the handle drag flag is cleared before
                // any other check.
                TransformHandleDragManager.OnMouseUp(sender, e);
                IsHandleTransform = false;

                // Ending a Phi drag turns selection back on. If the mouse moved, undo entries are
                // pushed for the dragged bone and for any counter-rotated child, and the up is not
                // treated as a click; without movement, click handling follows.
                if (m_faiDragSt)
                {
                    EnableSelectObject = true;
                    m_faiDragSt = false;
                    // ドラッグ移動したなら含めて,クリック状態を解除してマウスアップを終了する
                    if (m_downPos != e.Location)
                    {
                        if (m_editBone >= 0)
                        {
                            TransUndoManager.SetUndo_Bone(m_editBone);
                        }
                        if (m_editBoneCancel >= 0)
                        {
                            TransUndoManager.SetUndo_Bone(m_editBoneCancel);
                        }
                        return;
                    }
                }


                // In Phi mode a left click without movement points the handle at the selected
                // bone, either when the handle is hidden or when it is shown but no handle part is
                // under the cursor.
                if (SelectMode == SelectModeType.Phi)
                {
                    Action Event_AfterNonDrag = () => {
                        int boneIndex = GetSelectedIndex(SelectObjectType.Bone);
                        if (SetBoneHandle(boneIndex))
                        {
                            UpdateDraw();
                        }
                    };

                    if (e.Button == MouseButtons.Left && m_downPos == e.Location)
                    {
                        if (TransformHandle.Enable) //ハンドルが選択可能で 
                        {
                            if (!TransformHandle.ExistSelected)//ドラッグ出来るハンドルが無い
                            {
                                Event_AfterNonDrag.Invoke();//選択骨格に切り替える
                            }
                        }
                        else
                        {
                            Event_AfterNonDrag.Invoke();//選択骨格に切り替える
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Bone last changed by a handle or Phi drag, -1 for none; Event_TransformHandleEvent_Up
        /// pushes its undo entry and resets it.
        /// </summary>
        private int m_editBone = -1;
        /// <summary>
        /// Child bone counter-rotated by a Shift Phi drag, -1 otherwise; each
        /// Transform_TranslateBone call clears it first.
        /// </summary>
        private int m_editBoneCancel = -1;
        /// <summary>
        /// 操作用骨格ハンドラマウス移動イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Event_Transform_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                bool update = false;

                // While the handle is shown or a handle drag is running, moves go to the drag
                // manager during a drag; otherwise they hover-test the handle, and object
                // selection is off while a part is under the cursor, so the click reaches the
                // handle.
                if (TransformHandle.Enable || IsHandleTransform)
                {
                    if (IsHandleTransform)
                    {
                        TransformHandleDragManager.OnMouseMove(sender, e);
                    }
                    else
                    {
                        update = TransformHandle.SelectPoint(e.Location);
                        EnableSelectObject = !TransformHandle.ExistSelected;
                    }
                }
                else if (m_faiDragSt)
                {
                    // Target point for a Phi drag: origin plus the cursor's movement since the
                    // start, measured at the origin. Example: origin (0,10,0), start (1,10,0), now
                    // (1,12,0) gives gap (0,2,0) and target (0,12,0).
                    var p = CalcVCursorLocation(e.Location, m_dragEditOrigin);
                    var gap = p - m_dragEditSt;
                    var wp = m_dragEditOrigin + gap;
                    int index = GetSelectedIndex(SelectObjectType.Bone);
                    // Holding Shift asks Transform_TranslateBone to counter-rotate the dragged
                    // bone when a parent is turned.
                    bool cr = (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
                    m_editBone = Transform_TranslateBone(index, wp, cr);
                    if (m_editBone >= 0)
                    {
                        AddTransformedBone(m_editBone, 0);
                    }
                    if (cr && m_editBoneCancel >= 0)
                    {
                        AddTransformedBone(m_editBoneCancel, 0);
                    }
                    // Each move recomputes the full transform and then redraws.
                    UpdateTransform();
                    update = true;
                }

                if (update)
                {
                    UpdateDraw();
                }

            }
            catch (Exception) { }
        }
        /// <summary>
        /// ハンドルのドラッグイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Event_TransformHandleEvent_Drag(object sender, PmxEditor.DragEventManager.DragEventArgs e)
        {
            try
            {
                // Drag events that did not start from a handle part are ignored.
                if (!IsHandleTransform)
                {
                    return;
                }
                // The bone is read from the selection on every event; with nothing selected the
                // event does nothing.
                m_editBone = GetSelectedIndex(SelectObjectType.Bone);
                if (m_editBone < 0)
                {
                    return;
                }

                var axis = TransformHandle.GetSelectType();

                var eFlt = (PmxEditor.DragEventManager.DragEventArgsF)e;
                // Rotation step per event in degrees: minus the horizontal gap since the last
                // event, times 4. A GapOnceF.X of 2 gives -8 degrees, which the factor 0.017453292
                // turns into about -0.14 radians.
                float mouseGap = -eFlt.GapOnceF.X;
                float angle = mouseGap * 4;
                switch (axis)
                {
                    case DrawHandleObject.SelectType.RotateX:
                    case DrawHandleObject.SelectType.RotateY:
                    case DrawHandleObject.SelectType.RotateZ:
                        #region Rotate
                        {
                            // The axis is a row of the rest rotation times the current bone
                            // matrix, normalized. The new rotation is the current rotation times
                            // the axis turn, so turns add up over the drag events.
                            var m = m_initBoneRotate[m_editBone] * m_transModel[m_editBone].BoneMatrix;
                            var rot = m_transModel[m_editBone].Rotation;
                            if (axis == DrawHandleObject.SelectType.RotateX)
                            {
                                Vector3 v = new Vector3(m.M11, m.M12, m.M13); v.Normalize();
                                var outQ = Quaternion.RotationAxis(v, angle * 0.017453292f);
                                TransformRotate(rot * outQ, m_editBone);
                            }
                            if (axis == DrawHandleObject.SelectType.RotateY)
                            {
                                Vector3 v = new Vector3(m.M21, m.M22, m.M23); v.Normalize();
                                var outQ = Quaternion.RotationAxis(v, angle * 0.017453292f);
                                TransformRotate(rot * outQ, m_editBone);
                            }
                            if (axis == DrawHandleObject.SelectType.RotateZ)
                            {
                                Vector3 v = new Vector3(m.M31, m.M32, m.M33); v.Normalize();
                                var outQ = Quaternion.RotationAxis(v, angle * 0.017453292f);
                                TransformRotate(rot * outQ, m_editBone);
                            }
                            break;
                        }
                        #endregion
                    case DrawHandleObject.SelectType.MoveX:
                    case DrawHandleObject.SelectType.MoveY:
                    case DrawHandleObject.SelectType.MoveZ:
                    case DrawHandleObject.SelectType.Center:
                        #region Move
                        {
                            // World point under the cursor for this event, used by both the center
                            // and the single-axis moves.
                            var world = GetWorldPosition_OnDrag(e.EventArgs.Location);

                            if (axis == DrawHandleObject.SelectType.Center)
                            {
                                // A center drag moves the bone to the cursor point; if the bone
                                // cannot translate, a parent is rotated instead and becomes
                                // m_editBone, so the undo entry records the bone that really
                                // changed.
                                var nb = Transform_TranslateBone(m_editBone, world, false);
                                if (nb >= 0)
                                {
                                    m_editBone = nb;
                                }
                            }
                            else
                            {
                                // Movement of the grabbed point since mouse down. Example: handle
                                // (0,5,0), cross point (0,5,1), so offset (0,0,-1); the cursor now
                                // at (2,5,1) gives move (2,0,0).
                                var move = world + m_stPosOffset - m_stHandlePos;

                                var local = PEPlugin.SDX.M.SubRotate(m_transModel[m_editBone].LocalMatrix);
                                Matrix m = (m_initBoneRotate[m_editBone] * local);
                                var inv = Matrix.Invert(local);
                                var mBone = inv * m_transModel[m_editBone].BoneMatrix;

                                var moveT = Vector3.Zero;
                                // The movement is projected onto the chosen row of m, normalized:
                                // with v = (1,0,0), (2,0,0) stays (2,0,0), and a MoveY drag on the
                                // same input gives zero.
                                if (axis == DrawHandleObject.SelectType.MoveX)
                                {
                                    Vector3 v = new Vector3(m.M11, m.M12, m.M13); v.Normalize();
                                    moveT = Vector3.Dot(move, v) * v;
                                }
                                else if (axis == DrawHandleObject.SelectType.MoveY)
                                {
                                    Vector3 v = new Vector3(m.M21, m.M22, m.M23); v.Normalize();
                                    moveT = Vector3.Dot(move, v) * v;
                                }
                                else if (axis == DrawHandleObject.SelectType.MoveZ)
                                {
                                    Vector3 v = new Vector3(m.M31, m.M32, m.M33); v.Normalize();
                                    moveT = Vector3.Dot(move, v) * v;
                                }

                                // The projected vector is carried by mBone as a direction only, so
                                // the translation row of mBone has no effect.
                                moveT = Vector3.TransformNormal(moveT, mBone);

                                // The translation is set from the drag-start value, not added to
                                // the current one, so repeated events do not add up.
                                TransformTranslate(m_stTrans + moveT, m_editBone);
                            }
                            break;
                        }
                        #endregion
                }
                // Either kind of drag marks the bone as transformed (so motion can skip it) and
                // recomputes the whole pose.
                AddTransformedBone(m_editBone, 0);
                UpdateTransform();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// 骨格をボーンについて回転して移動させる
        /// </summary>
        /// <param name="boneIndex"></param>
        /// <param name="pos"></param>
        /// <returns>回転を行った骨格インデックス(回転を行っていないなら-1)</returns>
        int Transform_TranslateBone(int boneIndex, Vector3 pos, bool cr = false)
        {
            // Returns the index of the bone actually changed, or -1 when CP.InRange rejects
            // boneIndex or nothing could be moved.
            var ret = -1;
            if (!CP.InRange(Pmx.BoneList, boneIndex))
            {
                return ret;
            }
            //ボーンを動かす
            var bone = m_transModel[boneIndex].Bone;
            m_editBoneCancel = -1;
            // A Translation-flagged bone takes pos directly as the translation row of its
            // LocalMatrix, and its parameters are then rebuilt from that matrix.
            if (bone.GetFlag(PmxBone.BoneFlags.Translation))
            {
                m_transModel[boneIndex].LocalMatrix.M41 = pos.X;
                m_transModel[boneIndex].LocalMatrix.M42 = pos.Y;
                m_transModel[boneIndex].LocalMatrix.M43 = pos.Z;
                m_transModel[boneIndex].ReParameter_FromLocal();
                ret = boneIndex;
            }
            else
            {
                //回転移動出来る親ボーンを探す
                Func<PmxBone, int> GetParent = (bn) =>
                {
                    // Walks up Parent links and returns the first ancestor flagged Rotation and
                    // not FixAxis. passInd stops the walk at a repeated index, so a parent loop
                    // cannot run forever; an index rejected by CP.InRange ends it with -1.
                    var passInd = new Dictionary<int, int>();
                    while (bn != null)
                    {
                        var pInd = bn.Parent;
                        if (!CP.InRange(m_transModel.Transform, pInd) || passInd.ContainsKey(pInd)) { break; }
                        passInd.Add(pInd, 0);
                        bn = m_transModel[pInd].Bone;
                        if (bn == null) break;
                        if (bn.GetFlag(PmxBone.BoneFlags.Rotation) && !bn.GetFlag(PmxBone.BoneFlags.FixAxis))
                        {
                            return pInd;
                        }
                    }
                    return -1;
                };

                var prtIndex = GetParent(bone);
                if (prtIndex >= 0)
                {
                    // Unit directions from the parent to the target (dPrt) and from the parent to
                    // the bone (dBnp) build q through Q.FromMonoDirection; q is put in front of
                    // the parent's rotation. Example: parent (0,10,0), target (0,7,4) gives dPrt
                    // (0,-0.6,0.8).
                    var prt = m_transModel[prtIndex].GetTransformedBonePosition();
                    var bnp = m_transModel[boneIndex].GetTransformedBonePosition();
                    var dPrt = pos - prt;
                    dPrt.Normalize();
                    var dBnp = bnp - prt;
                    dBnp.Normalize();

                    var q = new PEPlugin.SDX.Q();
                    q.FromMonoDirection(dPrt, dBnp);
                    TransformRotate(q.ToQuaternion() * m_transModel[prtIndex].Rotation, prtIndex);
                    ret = prtIndex;

                    // With Shift, the inverse of q goes in front of the dragged bone's own
                    // rotation to cancel the parent's turn on it, and the bone is recorded in
                    // m_editBoneCancel for undo.
                    if (cr)
                    {
                        var iq = (Quaternion)q;
                        iq.Invert();
                        TransformRotate(iq * m_transModel[boneIndex].Rotation, boneIndex);
                        m_editBoneCancel = boneIndex;
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// ハンドルのドラッグ終了イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Event_TransformHandleEvent_Up(object sender, PmxEditor.DragEventManager.DragEventArgs e)
        {
            try
            {
                // Drags that never changed a bone leave m_editBone at -1 and push no undo entry.
                if (m_editBone < 0)
                {
                    return;
                }
                TransUndoManager.SetUndo_Bone(m_editBone);
                m_editBone = -1;
            }
            catch (Exception) { }
        }
        /// <summary>
        /// クリック選択物変更時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Event_SelectedChanged(object sender, SelectedChangedEventArgs e)
        {
            try
            {
                // Only bone selections outside Phi mode re-aim the handle here; in Phi mode that
                // happens on a mouse-up click.
                if (e.SelectObject != SelectObjectType.Bone) return;
                if (SelectMode == SelectModeType.Phi) return;

                int boneIndex = GetSelectedIndex(SelectObjectType.Bone);
                //骨格ハンドルをボーンの方向に向ける
                if (SetBoneHandle(boneIndex))
                {
                    UpdateDraw();
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// フェイ角操作ハンドルを対象に合わせて編集する
        /// </summary>
        /// <param name="boneIndex"></param>
        /// <returns></returns>
        public bool SetBoneHandle(int boneIndex)
        {
            // Hides the handle and returns false when there is no model, handle display is off or
            // nothing is selected.
            if (Pmx == null || !ShowTransformHandle || boneIndex < 0)
            {
                TransformHandle.Enable = false;
                return false;
            }
            var bone = Pmx.BoneList[boneIndex];
            bool enableMove = false;
            // Move parts are enabled only for Translation-flagged bones.
            if (bone.GetFlag(PmxBone.BoneFlags.Translation))
                enableMove = true;

            UpdateBoneHandlePose(boneIndex);
            TransformHandle.SetEditEnable(enableMove, true, false);
            //中心のハンドルをオブジェクトの移動にする
            TransformHandle.CenterType = DrawHandleObject.CenterObjectType.Move;
            //中心のハンドルはオプションで表示する
            TransformHandle.HandleObject[TransformHandle.GetCenterIndex()].Enable = EnableHandleCenter;

            // Showing the handle fires its EnableChanged, which updates PhiSelectCancel.
            TransformHandle.Enable = true;

            return true;
        }
        /// <summary>
        /// 選択骨格ハンドルの位置をボーンの方向に向ける
        /// </summary>
        /// <param name="boneIndex"></param>
        public void UpdateBoneHandlePose(int boneIndex)
        {
            // Out-of-range indices, including -1 for no selection, leave the handle where it is.
            if (!CP.InRange(Pmx.BoneList, boneIndex))
            {
                return;
            }
            var bone = Pmx.BoneList[boneIndex];

            // The handle sits at the working model's bone position, which UpdateModelShape has
            // already deformed, and is oriented by the rest rotation times the matrix M.SubRotate
            // takes from the bone's LocalMatrix.
            TransformHandle.Position = bone.Position;
            Matrix m;
            PEPlugin.SDX.M.SubRotate(ref m_transModel[boneIndex].LocalMatrix, out m);
            TransformHandle.SetObjectRotation(m_initBoneRotate[boneIndex] * m);
        }

        #endregion
        #endregion

        /// <summary>
        /// 骨格と表情の状態を保存する
        /// </summary>
        public void StoreTransform()
        {
            try
            {
                // Each call replaces the single snapshot with arrays sized from the current bone
                // and morph counts.
                var bLen = m_transModel.Transform.Length;
                var mLen = MorphRate.Length;
                m_bkup = new BackupParameter(bLen, mLen);
                for (int i = 0; i < bLen; i++)
                {
                    m_bkup.Translations[i] = m_transModel[i].Translation;
                    m_bkup.Rotations[i] = m_transModel[i].Rotation;
                    m_bkup.Scales[i] = m_transModel[i].Scale;
                }
                for (int i = 0; i < mLen; i++)
                {
                    m_bkup.MorphRatios[i] = MorphRate[i];
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// 保存している骨格と表情の状態を復元する
        /// </summary>
        public void RestoreTransform()
        {
            try
            {
                // Nothing is restored while the snapshot has no bone arrays.
                if (m_bkup.Translations == null) return;
                // Morph rates are restored up to the shorter length: 40 saved rates on a 35-morph
                // model restore the first 35.
                int len = Math.Min(m_bkup.MorphRatios.Length, MorphRate.Length);
                for (int i = 0; i < len; i++)
                {
                    MorphRate[i] = m_bkup.MorphRatios[i];
                }
                // Bone poses are restored only when the bone count matches exactly; otherwise only
                // the transformed-bone registry is cleared and the current pose is kept. Either
                // way the transform is recomputed.
                if (m_transModel.Transform.Length == m_bkup.Translations.Length)
                {
                    len = Math.Min(m_transModel.Transform.Length, m_bkup.Translations.Length);
                    for (int i = 0; i < len; i++)
                    {
                        m_transModel[i].Translation = m_bkup.Translations[i];
                        m_transModel[i].Rotation = m_bkup.Rotations[i];
                        m_transModel[i].Scale = m_bkup.Scales[i];
                    }
                }
                else
                {
                    ClearTransformedBone();
                }
                UpdateTransform();
            }
            catch (Exception) { }
        }

        #region クリアされない変形骨格登録
        /// <summary>
        /// 骨格登録辞書をクリアする
        /// </summary>
        public void ClearTransformedBone()
        {
            // Option_Bone.TransformedIndexTable is the registry that UpdateMotionState passes on
            // when ExcludeTransformed is set; only its keys are used, and every add here stores 0.
            Option_Bone.TransformedIndexTable.Clear();
        }
        /// <summary>
        /// 骨格表示辞書に骨格を登録する
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void AddTransformedBone(int index, int value = 0)
        {
            // Duplicate indices are ignored.
            if (!Option_Bone.TransformedIndexTable.ContainsKey(index))
            {
                Option_Bone.TransformedIndexTable.Add(index, value);
            }
        }
        /// <summary>
        /// 骨格表示辞書から骨格を除く
        /// </summary>
        /// <param name="index"></param>
        public void RemoveTransformedBone(int index)
        {
            // Removing an index that is not registered does nothing.
            if (Option_Bone.TransformedIndexTable.ContainsKey(index))
            {
                Option_Bone.TransformedIndexTable.Remove(index);
            }
        }
        #endregion

        /// <summary>
        /// 表情によってモーフィングした骨格フレームの登録テーブルを更新する
        /// </summary>
        public void UpdateTransformedMorphTable()
        {
            // Rebuilt from scratch on each UpdateTransform pass; any nonzero rate counts, negative
            // ones too. Rates [0, 0.5, 0, -1] give keys 1 and 3.
            if (MorphRate == null) return;
            TransformedMorphTable.Clear();
            for (int i = 0; i < MorphRate.Length; i++)
            {
                if (MorphRate[i] != 0)
                {
                    TransformedMorphTable.Add(i, 0);
                }
            }
        }

        /// <summary>
        /// クォータニオンから骨格を回転変形させる
        /// </summary>
        /// <param name="axis"></param>
        /// <param name="value"></param>
        /// <param name="boneIndex"></param>
        public void TransformRotate(TransformAxis axis, float value, int boneIndex)
        {
            try
            {
                var q = Quaternion.Identity;
                // Converts the degree input to radians: 90 becomes about 1.5708.
                float deg = 0.017453292f;
                // FixAxis bones turn about their own Axis and ignore the axis argument; other
                // bones turn about unit X, Y or Z. The turn goes after the current rotation, so
                // calls add up.
                if (Pmx.BoneList[boneIndex].GetFlag(PmxBone.BoneFlags.FixAxis))
                {
                    q = Quaternion.RotationAxis(Pmx.BoneList[boneIndex].Axis, value * deg);
                }
                else {
                    Vector3 v = new Vector3(1, 0, 0);
                    switch (axis)
                    {
                        case TransformAxis.X:
                            v = new Vector3(1, 0, 0);
                            break;
                        case TransformAxis.Y:
                            v = new Vector3(0, 1, 0);
                            break;
                        case TransformAxis.Z:
                            v = new Vector3(0, 0, 1);
                            break;
                    }
                    q = Quaternion.RotationAxis(v, value * deg);

                }
                TransformRotate(m_transModel[boneIndex].Rotation * q, boneIndex);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// クォータニオンから骨格を回転変形させる
        /// </summary>
        /// <param name="q"></param>
        /// <param name="boneIndex"></param>
        public void TransformRotate(Quaternion q, int boneIndex)
        {
            try
            {
                // Sets the rotation outright; exceptions such as an out-of-range index are
                // swallowed, so a bad index just does nothing.
                m_transModel[boneIndex].Rotation = q;
            }
            catch (Exception) { }
        }
        /// <summary>
        /// 指定した値で骨格を移動変形させる
        /// </summary>
        /// <param name="axis"></param>
        /// <param name="value"></param>
        /// <param name="boneIndex"></param>
        public void TransformTranslate(TransformAxis axis, float value, int boneIndex)
        {
            try
            {
                var v = new Vector3(0, 0, 0);
                // FixAxis bones move along Axis * value (Axis (0,1,0) with value 2 gives (0,2,0));
                // others move on one component. The offset is added to the current translation.
                if (Pmx.BoneList[boneIndex].GetFlag(PmxBone.BoneFlags.FixAxis))
                {
                    v = Pmx.BoneList[boneIndex].Axis*value;
                }
                else
                {
                    switch (axis)
                    {
                        case TransformAxis.X:
                            v.X = value;
                            break;
                        case TransformAxis.Y:
                            v.Y = value;
                            break;
                        case TransformAxis.Z:
                            v.Z = value;
                            break;
                    }
                }
                TransformTranslate(m_transModel[boneIndex].Translation + v, boneIndex);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// 指定した値で骨格を移動変形させる
        /// </summary>
        /// <param name="v"></param>
        /// <param name="boneIndex"></param>
        public void TransformTranslate(Vector3 v, int boneIndex)
        {
            try
            {
                // Sets the translation outright, unlike the axis overload, which adds to it.
                m_transModel[boneIndex].Translation = v;
            }
            catch (Exception) { }
        }
        /// <summary>
        /// 指定した値で骨格を拡大変形させる
        /// </summary>
        /// <param name="v"></param>
        /// <param name="boneIndex"></param>
        public void TransformScale(Vector3 v, int boneIndex, bool offset = false)
        {
            try
            {
                // With offset the scale is multiplied per component: (1,2,1) times (2,0.5,1) gives
                // (2,1,1); otherwise v replaces the scale.
                if (offset)
                {
                    var o = m_transModel[boneIndex].Scale;
                    o.X *= v.X;
                    o.Y *= v.Y;
                    o.Z *= v.Z;
                    m_transModel[boneIndex].Scale = o;
                }
                else
                {
                    m_transModel[boneIndex].Scale = v;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 骨格に対して表情を適用する
        /// </summary>
        public void UpdateTransform()
        {
            // Default settings: redraw, no forced vertex transform, no local-axis update, display
            // options honored, not realtime.
            UpdateTransform(UpdateParameter.Default);
        }

        /// <summary>
        /// 骨格に対して表情を適用する
        /// </summary>
        /// <param name="para">更新設定</param>
        public void UpdateTransform(UpdateParameter para)
        {
            try
            {
                // A no-op before the first SetPMX.
                if(Pmx == null) return;
                bool updateDraw = para.UpdateDraw;
                bool vertexTransform = para.VertexTransform;
                bool localAxis = para.LocalAxis;
                bool visibleOption = para.VisibleOption;
                bool realtimeUpdate = para.RealtimeUpdate;
                // While realtime runs, only calls with the Realtime parameter go on; edits and
                // option changes return here, and the next tick picks up their state.
                if (!realtimeUpdate && RealtimeUpdate) return;

                // Material offsets are cleared on each pass and set again near the end only when
                // morphs touch materials.
                PmxModel.ClearMaterialOffset();

                #region 骨格設定
                //表情
                m_transMorph.UpdateMorphValue(MorphRate, null);
                // Built from the user-set rates before the motion step, so ExcludeTransformed
                // protects only morphs the user has set.
                UpdateTransformedMorphTable();

                // A one-shot request: the finally block clears ForcePostBody whether this pass
                // succeeds or not.
                bool frcPostBody = (ForcePostBody);
                if (EnableMotion)
                {
                    int oldFrame = CurrentFrame;
                    CurrentFrame = UpdateMotionState(CurrentFrame);

                    // A jump from a positive frame back to 0 (a loop restart) forces the bodies to
                    // be reset instead of simulated; PostBodyTransform itself still checks
                    // EnablePhysics.
                    if (oldFrame > 0 && CurrentFrame == 0 && m_physics != null)
                    {
                        frcPostBody = true;
                    }

                    // At 60 FPS or more the frame advances by 1 per tick, below that by 2. Both
                    // come to about 60 frame units per second, which DrawFPS shows halved as about
                    // 30 frames per second.
                    if (RealtimeUpdateFPS >= 60)
                    {
                        CurrentFrame += 1;
                    }
                    else
                    {
                        CurrentFrame += 2;
                    }
                }

                // The morphs are evaluated once, after any motion morph values are in.
                m_transMorph.Transform();

                // Bone morph offsets go into the transforms; when no morph moves a bone, each
                // bone's morph part is reset so no old offset stays.
                if (m_transMorph.IsTransformedBone)
                {
                    m_transMorph.UpdateBone(m_transModel.Transform);
                }
                else
                {
                    for (int k = 0; k < m_transModel.Transform.Length; k++)
                        m_transModel[k].ResetMorph();
                }

                // On a forced reset the bones are computed without the physics callback and the
                // bodies are then placed on them; otherwise TransformBone gets the physics flag
                // and TransformPhysics as its callback.
                if (frcPostBody)
                {
                    m_transModel.TransformBone(false);
                    PostBodyTransform();
                }
                else
                {
                    m_transModel.TransformBone(EnablePhysics, () => { TransformPhysics(); });
                }

                if (m_physics != null && EnablePhysics)
                {
                    m_physics.UpdateSoftBodyOffset();
                }

                //フェイクボーンローカル軸更新
                if (localAxis)
                {
                    // Runs only when LocalAxis is set, as in ForSaveModel.
                    m_transModel.TransformLocalFixAxis(Pmx.BoneList, FixPmx.BoneList);
                }
                #endregion

                #region モデル表示部変更
                // With VisibleOption off, as in ForSaveModel, bodies, joints and anchors are all
                // updated whatever is on screen; anchors only when the working model has a
                // Skeleton.
                bool boBody = visibleOption ? Option_Body.Enable || Option_Body.EnableSolid : true;
                bool boJoint = visibleOption ? Option_Joint.Enable : true;
                bool boAnchor = false;
                if (Pmx.Skeleton != null)
                    boAnchor = visibleOption ? Option_Anchor.Enable : true;
                #endregion

                #region 頂点シェーダ用設定
                // The soft-body path of the vertex texture is used only while physics is on and
                // has soft-body offsets; otherwise only the morph vertex offsets are uploaded.
                PmxModel.EnableSoftBody = false;
                if (PmxModel.VertexMorphTex != null)
                {
                    if (EnablePhysics && m_physics.SoftBodyPositionOffset.Length > 0)
                    {
                        PmxModel.EnableSoftBody = true;
                        PmxModel.VertexMorphTex.SetVertexSoftBodyValue(m_transMorph.VertexOffset,
                            m_physics.SoftBodyPositionOffset,
                            m_physics.SoftBodyNormalOffset);
                    }
                    else
                    {
                        PmxModel.VertexMorphTex.SetVertexValue(m_transMorph.VertexOffset);
                    }
                }
                if (PmxModel.UVMorphTex != null)
                {
                    PmxModel.UVMorphTex.SetUVValue(m_transMorph.UVOffset);
                }
                if (PmxModel.MatrixTex != null)
                {
                    // One matrix per bone is uploaded to the matrix texture, and the same array
                    // sets the shadow bounds when shadows are on.
                    var bLen = TransformModel.Transform.Length;
                    Matrix[] mAry = new Matrix[bLen];
                    for (int i = 0; i < bLen; i++)
                    {
                        mAry[i] = TransformModel[i].TransformMatrix;
                    }
                    PmxModel.MatrixTex.SetMatrix(mAry);

                    //影範囲更新【負荷大
                    if (PmxModel.EnableShadow && bLen > 0)
                    {
                        PmxModel.SetBoundingMatrix(mAry);
                    }
                }
                if (PmxModel.SDEFTex != null)
                {
                    // SDEF and QDEF vertices are computed on the CPU. The scratch list is reset to
                    // rest positions and normals and morph offsets are applied, then SDEF runs;
                    // when both kinds exist, QDEF reuses the same list without a second reset.
                    // type counts the kinds done, and the texture is uploaded only if at least one
                    // ran.
                    int type = 0;
                    if (TransformModel.SDEFVertex.Length > 0)
                    {
                        for (int i = 0; i < m_fixVertexList.Count; i++)
                        {
                            m_fixVertexList[i].Position = FixPmx.VertexList[i].Position;
                            m_fixVertexList[i].Normal = FixPmx.VertexList[i].Normal;
                        }
                        m_transMorph.UpdateVertex(m_fixVertexList, FixPmx.VertexList, false);
                        TransformModel.TransformPosition_SDEF(m_fixVertexList);
                        type++;
                    }
                    if (TransformModel.QDEFVertex.Length > 0)
                    {
                        if (type <= 0)
                        {
                            for (int i = 0; i < m_fixVertexList.Count; i++)
                            {
                                m_fixVertexList[i].Position = FixPmx.VertexList[i].Position;
                                m_fixVertexList[i].Normal = FixPmx.VertexList[i].Normal;
                            }
                            m_transMorph.UpdateVertex(m_fixVertexList, FixPmx.VertexList, false);
                        }
                        TransformModel.TransformPosition_QDEF(m_fixVertexList);
                        type++;
                    }
                    if (type > 0)
                    {
                        PmxModel.SDEFTex.SetValue(TransformModel.SDEFVertex, TransformModel.QDEFVertex);
                    }
                }
                #endregion

                #region 選択形状表示部変更
                // Any vertex, normal or face overlay forces the vertex-level work, so those
                // overlays get deformed positions.
                vertexTransform = (vertexTransform
                    || Option_VertexEf.EnableVertex
                    || Option_VertexEf.EnableSelectedVertex
                    || Option_VertexEf.EnableNormal
                    || Option_VertexEf.EnableSelectedNormal
                    || Option_SelectedFace.Enable);
                // Writes the deformed bones, bodies, joints, anchors and optionally vertices into
                // the working model.
                UpdateModelShape(Pmx, vertexTransform, localAxis, boBody, boJoint, boAnchor);
                #endregion

                // Material offsets go back in after the clear at the start of the pass, only when
                // a morph affects materials.
                if (m_transMorph.IsTransformedMaterial)
                {
                    PmxModel.SetMaterialOffset(m_transMorph.MaterialMulOffset, m_transMorph.MaterialAddOffset);
                }

                //骨格ハンドル更新
                if (TransformHandle.Enable)
                {
                    // The handle follows the selected bone's new pose.
                    UpdateBoneHandlePose(GetSelectedIndex(SelectObjectType.Bone));
                }

                //モデル
                if (updateDraw)
                {
                    #region 描画
                    // Deformed vertices are copied into the overlay data, then masking and the
                    // vertex and face selections are applied again so the highlights follow the
                    // new positions.
                    if (vertexTransform)
                    {
                        TransformedVertex.SetFromPmx(Pmx, true);

                        //マスキング対応
                        MaskingWeightVertexIndex();
                        //選択表示の更新
                        SetSelectedIndices(SelectObjectType.Vertex, GetSelectedIndices(SelectObjectType.Vertex, true), true);
                        SetSelectedIndices(SelectObjectType.Face, GetSelectedIndices(SelectObjectType.Face, true), true);
                    }
                    var para_ = new UpdatedEventArgs()
                    {
                        Vertex = false,
                        Bone = true,
                        Body = boBody,
                        Joint = boJoint,
                        Realtime = realtimeUpdate
                    };

                    // The shadow region override is switched on only with soft bodies, set to the
                    // bounds of their offsets; otherwise it is off.
                    PmxModel.OptionShadowRegion = false;
                    if (m_physics != null && EnablePhysics && m_physics.SoftBodyPositionOffset.Length > 0)
                    {
                        Vector3 min, max;
                        PmxEditor.VertexOffsetData.CalcOffsetRegion(m_physics.SoftBodyPositionOffset, out min, out max);
                        PmxModel.OptionShadowRegion_Min = min;
                        PmxModel.OptionShadowRegion_Max = max;
                        PmxModel.OptionShadowRegion = true;
                    }

                    UpdateModel_Group(para_);

                    UpdateDraw();
                    #endregion
                }

                // A successful pass resets the error count, so only failures in a row add up.
                m_errCount = 0;
            }
            catch (Exception)
            {
                // In realtime, five failed passes in a row turn realtime off, which stops the
                // threads and runs one ordinary update; outside realtime, failures are ignored
                // silently.
                if (RealtimeUpdate)
                {
                    m_errCount++;

                    if (m_errCount >= 5)
                    {
                        RealtimeUpdate = false;
                        m_errCount = 0;
                    }
                }
            }
            finally
            {
                ForcePostBody = false;
            }
        }

        /// <summary>
        /// 指定したPMXに変形骨格フレーム伝播による形状更新を行う
        /// </summary>
        /// <param name="pmx"></param>
        /// <param name="vertex">頂点を変形させるか</param>
        /// <param name="local">骨格ローカル軸を変形させるか</param>
        /// <param name="body">剛体を変形させるか</param>
        /// <param name="joint">ジョイントを変形させるか</param>
        /// <param name="sk">アンカーを変形させるか</param>
        public void UpdateModelShape(PmxEditor.PmxS pmx, bool vertex, bool local, bool body, bool joint, bool sk)
        {
            //骨格
            m_transModel.TransformBonePosition(pmx.BoneList);
            // Bone positions come first, because the bodies, joints and anchors below are placed
            // from them.
            m_transModel.TransformBoneTo(pmx.BoneList, FixPmx.BoneList);
            //ローカル軸
            if (local)
            {
                m_transModel.TransformLocalFixAxis(pmx.BoneList, FixPmx.BoneList);
            }
            //剛体
            if (body)
            {
                // With physics on, bodies and joints take their simulated poses; otherwise they
                // are posed from the bone transforms applied to the rest data in FixPmx.
                if (m_physics != null && EnablePhysics)
                {
                    m_physics.TransformBodyPose(pmx.BodyList);
                }
                else
                {
                    m_transModel.TransformBodyPose(pmx.BodyList, FixPmx.BodyList);
                }
            }
            //ジョイント
            if (joint)
            {
                if (m_physics != null && EnablePhysics)
                {
                    m_physics.TransformJointPose(pmx.JointList);
                }
                else
                {
                    m_transModel.TransformJointPose(pmx.JointList, pmx.BodyList, FixPmx.JointList);
                }
            }
            //アンカー
            if (sk && FixPmx.Skeleton != null)
            {
                m_transModel.TransformAnchorPosition(pmx.Skeleton.AnchorManager.AnchorList, FixPmx.Skeleton.AnchorManager.AnchorList);
            }
            //変形頂点準備とデータ更新
            if (vertex)
            {
                // Expects pmx to have no more vertices than FixPmx, as clones of it do. Each
                // vertex is reset to rest, then morph offsets are added and skinning is applied.
                for (int i = 0; i < pmx.VertexList.Count; i++)
                {
                    pmx.VertexList[i].Position = FixPmx.VertexList[i].Position;
                    pmx.VertexList[i].Normal = FixPmx.VertexList[i].Normal;
                }
                m_transMorph.UpdateVertex(pmx.VertexList, FixPmx.VertexList, false);
                m_transModel.TransformPosition(pmx.VertexList, pmx.VertexList, true);

                // Soft-body results replace the skinned position and normal of each vertex they
                // name, when the index is in range.
                if (m_physics != null && EnablePhysics)
                {
                    for (int i = 0; i < m_physics.SoftBodyPositionOffset.Length; i++)
                    {
                        int vi = m_physics.SoftBodyPositionOffset[i].Index;
                        if (CP.InRange(pmx.VertexList, vi))
                        {
                            pmx.VertexList[vi].Position = m_physics.SoftBodyPositionOffset[i].Offset;
                            pmx.VertexList[vi].Normal = m_physics.SoftBodyNormalOffset[i].Offset;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 骨格の変形をリセットする
        /// </summary>
        /// <param name="index">-1ならモデル単位でリセットする</param>
        public void ResetTransform(int index)
        {
            // Any negative index clears every bone pose and the whole registry; otherwise only
            // that bone. Neither path recomputes the transform.
            if (index < 0)
            {
                ClearTransformedBone();
                m_transModel.ResetTransform();
            }
            else
            {
                RemoveTransformedBone(index);
                m_transModel.ResetTransform(index);
            }
        }
        /// <summary>
        /// 表情の割合を無くす
        /// </summary>
        /// <param name="onlyVertex"></param>
        public void ResetMorph(bool onlyVertex = false)
        {
            // Without onlyVertex every rate goes to 0. With it, group, flip and vertex morphs are
            // zeroed and the rest keep their rates: rates [vertex 0.5, bone 1, group 0.3] become
            // [0, 1, 0].
            for (int i = 0; i < MorphRate.Length; i++)
            {
                if (onlyVertex)
                {
                    if (Pmx.MorphList[i].IsGroup || Pmx.MorphList[i].IsFlip)
                    {
                        PmxMorph p = Pmx.MorphList[i];
                        for (int j = 0; j < p.OffsetList.Count; j++)
                        {
                            PmxGroupMorph gp = p.OffsetList[j] as PmxGroupMorph;
                            if (CP.InRange(Pmx.MorphList, gp.Index))
                            {
                                if (Pmx.MorphList[gp.Index].IsVertex)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    else if (!Pmx.MorphList[i].IsVertex)
                    {
                        continue;
                    }
                }
                MorphRate[i] = 0;
            }
        }

        /// <summary>
        /// 骨格変形した形状のPMXを返す
        /// </summary>
        /// <returns></returns>
        public PmxEditor.PmxS GetTransformedShapePmx()
        {
            // Works on a fresh clone of the rest model with every part enabled, so the working
            // model and the display are left as they are.
            var nPmx = FixPmx.CloneWithSkeleton();
            UpdateModelShape(nPmx, true, true, true, true, true);
            return nPmx;
        }

        /// <summary>
        /// 材質・凹変形の標準化した形状のPMXを返す
        /// </summary>
        /// <returns></returns>
        public PmxEditor.PmxS GetMorphNormalizedPmx(float limitValue, PmxEditor.CountProgress pg = null)
        {
            #region 材料と粗変形と骨格位置を当てたPMX

            // Bone and material morph rates stay while vertex, group and flip rates are zeroed,
            // and the resulting shape becomes the base. MorphRate and the morph state are changed
            // by this method.
            this.ResetMorph(true);
            this.m_transMorph.UpdateMorphValue(this.MorphRate, null);
            this.m_transMorph.Transform();

            var basePmx = this.FixPmx.CloneWithSkeleton();
            this.UpdateModelShape(basePmx, true, true, true, true, true);

            #endregion
            #region 単一変形だけのPMXリスト作成

            // Each vertex morph is then set alone to rate 1 and shaped; the difference of that
            // shape from the base, with limitValue passed on, becomes the morph's new offsets.
            if (basePmx.MorphList.Count > 0)
            {
                #region 凹変形に反応する骨格形状を作成
                List<PmxEditor.PmxS> singleMorphAry = new List<PmxEditor.PmxS>();
                {
                    var len = basePmx.MorphList.Count;
                    int oldRateIndex = -1;
                    //進捗初期化
                    if (pg != null)
                    {
                        pg.State = "制作标准化形状";
                        pg.MaxCount = len;
                        pg.Count = 0;
                    }
                    for (int i = 0; i < len; i++)
                    {
                        if (pg != null)
                        {
                            // Cancelling returns null partway through; the progress count runs
                            // from 1 to the morph count in each phase.
                            if (pg.Cancel) { return null; }
                            pg.Count = i + 1;
                        }
                        if (!basePmx.MorphList[i].IsVertex)
                        {
                            // A null placeholder keeps singleMorphAry aligned with MorphList, so
                            // the second loop pairs entry i with morph i.
                            singleMorphAry.Add(null);
                            continue;
                        }
                        // Only the previously processed morph is reset, so exactly one vertex
                        // morph is at rate 1 in each shape.
                        if (oldRateIndex >= 0)
                        {
                            this.MorphRate[oldRateIndex] = 0;
                        }
                        this.MorphRate[i] = 1;
                        oldRateIndex = i;
                        this.m_transMorph.UpdateMorphValue(this.MorphRate, null);
                        this.m_transMorph.Transform();
                        var pmx = new PmxEditor.PmxS(FixPmx);
                        this.UpdateModelShape(pmx, true, true, true, true, true);
                        singleMorphAry.Add(pmx);
                    }
                }
                #endregion

                #region 凹変形を標準化
                {
                    var morphAry = new List<PmxMorph>();
                    var len = singleMorphAry.Count;
                    //進捗初期化
                    if (pg != null)
                    {
                        pg.State = "表情变换标准化";
                        pg.MaxCount = len;
                        pg.Count = 0;
                    }
                    for (int i = 0; i < len; i++)
                    {
                        if (pg != null)
                        {
                            if (pg.Cancel) { return null; }
                            pg.Count = i + 1;
                        }
                        if (singleMorphAry[i] == null)
                        {
                            // Non-vertex morphs are copied unchanged.
                            morphAry.Add(basePmx.MorphList[i].Clone());
                            continue;
                        }
                        var reMorph = PmxEditor.CE.GetVertexMorph_DifferVertex(basePmx.VertexList, singleMorphAry[i].VertexList, limitValue);
                        // The new morph is built from the base morph, and its offset list is
                        // replaced by the computed difference.
                        var newMorph = new PmxMorph(basePmx.MorphList[i], false);
                        newMorph.OffsetList.Clear();
                        newMorph.OffsetList.AddRange(reMorph);
                        morphAry.Add(newMorph);
                    }

                    // The base's morph list is replaced as a whole, keeping the same count and
                    // order.
                    basePmx.MorphList.Clear();
                    basePmx.MorphList.AddRange(morphAry);
                }
                #endregion
            }
            #endregion

            return basePmx;
        }

        /// <summary>
        /// 骨格の左右変形反転を行う
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public int MirrorTransform(int index)
        {
            var ind = PmxEditor.CE.GetMirrorBoneFromName(Pmx.BoneList, index);

            // No mirror bone, or a bone that is its own mirror, shows a message and returns that
            // index (-1 or index).
            if (ind < 0 || ind == index)
            {
                MessageBox.Show("找不到反面的骨骼", "错误", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return ind;
            }

            //一旦最低限の移動と回転のみコピーする
            m_transModel[ind].Translation = m_transModel[index].Translation;
            m_transModel[ind].Translation.X = -m_transModel[ind].Translation.X;
            var rot = SlimDX.Matrix.RotationQuaternion(m_transModel[index].Rotation);
            // Negating the entries that mix X with Y or Z (M12, M13, M21, M31) mirrors the
            // rotation across the YZ plane: a turn about X is kept, turns about Y and Z change
            // sign. M14 is zero in a pure rotation matrix.
            rot.M12 = -rot.M12;
            rot.M13 = -rot.M13;
            rot.M14 = -rot.M14;
            rot.M21 = -rot.M21;
            rot.M31 = -rot.M31;
            m_transModel[ind].Rotation = Quaternion.RotationMatrix(rot);
            
            // The mirrored pose is recomputed and drawn at once.
            UpdateTransform();

            return ind;
        }
        /// <summary>
        /// 現在の変形量をもとにしてボーンモーフを作成する
        /// </summary>
        /// <returns></returns>
        public PmxMorph CreateBoneMorph_Current()
        {
            var morph = new PmxMorph();

            morph.Kind = PmxMorph.OffsetKind.Bone;
            morph.Name = PmxEditor.CE.GetNewMorphName(Pmx.MorphList);
            var bLen = m_transModel.Transform.Length;

            // Each bone whose rotation is not exactly identity or whose translation is not exactly
            // zero gets one offset; scale is ignored, and the morph is returned without being
            // added to any list. Three bones with only bone 1 rotated give one offset with Index
            // 1.
            for (int i = 0; i < bLen; i++)
            {
                var rot = m_transModel.Transform[i].Rotation;
                var translation = m_transModel.Transform[i].Translation;

                if (rot != Quaternion.Identity ||
                    translation != Vector3.Zero)
                {
                    morph.OffsetList.Add(new PmxBoneMorph()
                    {
                        Index = i,
                        Rotaion = rot,
                        Translation = translation
                    });
                }
            }

            return morph;
        }
        /// <summary>
        /// 表情による変形した骨格フレームのインデックスを取得する
        /// </summary>
        /// <returns></returns>
        public int[] GetTransformedBoneMorphIndices(List<int> gmList = null)
        {
            // Returns morph indices, not bone indices. They are the active bone morphs, plus the
            // bone morphs listed in active group morphs even when their own rate is 0.
            Dictionary<int, int> dic = new Dictionary<int, int>();
            int len = Math.Min(MorphRate.Length, Pmx.MorphList.Count);
            for (int i = 0; i < len; i++)
            {
                if (MorphRate[i] != 0)
                {
                    var m = Pmx.MorphList[i];
                    if (m.IsBone)
                    {
                        if (!dic.ContainsKey(i))
                        {
                            dic.Add(i, 0);
                        }
                    }
                    else if (m.IsGroup)
                    {
                        for (int j = 0; j < m.OffsetList.Count; j++)
                        {
                            int bi = m.OffsetList[j].BaseIndex;
                            if (CP.InRange(Pmx.MorphList, bi))
                            {
                                var bm = Pmx.MorphList[bi];
                                if (bm.IsBone)
                                {
                                    if (!dic.ContainsKey(bi))
                                    {
                                        dic.Add(bi, 0);
                                    }
                                    // gmList gets the group's index once for each bone member, so
                                    // it can hold duplicates: group 5 listing bone morphs 2 and 3
                                    // adds 5 twice.
                                    if (gmList != null)
                                    {
                                        gmList.Add(i);
                                    }
                                }
                            }
                        }

                    }
                }
            }
            return dic.Keys.ToArray();
        }
        /// <summary>
        /// 表情によって変形した骨格モーフをボーン変形に変換する
        /// </summary>
        /// <param name="mx"></param>
        /// <param name="resetMorph"></param>
        public void ConvertBoneMorphToTransform(int[] mx, List<int> gmList = null, bool resetMorph = true)
        {
            // A null mx is computed from the current rates, filling gmList on the way; an empty
            // result does nothing.
            if (mx == null)
            {
                mx = GetTransformedBoneMorphIndices(gmList);
            }

            if (mx.Length <= 0) return;

            Dictionary<int, int> boneInd = new Dictionary<int, int>();

            for (int i = 0; i < mx.Length; i++)
            {
                var mInd = mx[i];
                var m = CP.SafeGet(Pmx.MorphList, mInd);
                if (m != null && m.Kind == PmxLib.PmxMorph.OffsetKind.Bone)
                {
                    // Gathers the distinct bone indices that the listed bone morphs touch.
                    for (int j = 0; j < m.OffsetList.Count; j++)
                    {
                        var bInd = m.OffsetList[j].BaseIndex;
                        if (!boneInd.ContainsKey(bInd))
                        {
                            boneInd.Add(bInd, 0);
                        }
                    }
                }
            }

            var boneInds = new int[boneInd.Keys.Count];

            boneInd.Keys.CopyTo(boneInds, 0);

            for (int i = 0; i < boneInds.Length; i++)
            {
                var bInd = boneInds[i];
                // The morph rotation and translation from the last update are baked into the bone
                // pose: the rotation multiplied after, the translation added. The bone is then
                // marked as transformed.
                m_transModel[bInd].Rotation = m_transModel[bInd].Rotation * m_transModel[bInd].MorphRotation;
                m_transModel[bInd].Translation = m_transModel[bInd].Translation + m_transModel[bInd].MorphTranslation;
                AddTransformedBone(bInd, 0);
            }

            // The listed morph rates, and those of the groups in gmList, are zeroed; with
            // resetMorph false the morphs stay active on top of the baked pose.
            if (resetMorph)
            {
                for (int i = 0; i < mx.Length; i++)
                {
                    var mInd = mx[i];
                    if (CP.InRange(MorphRate, mInd))
                    {
                        MorphRate[mInd] = 0;
                    }
                }
                if (gmList != null)
                {
                    for (int i = 0; i < gmList.Count; i++)
                    {
                        var mInd = gmList[i];
                        if (CP.InRange(MorphRate, mInd))
                        {
                            MorphRate[mInd] = 0;
                        }
                    }
                }
            }

            UpdateTransform();
        }
        /// <summary>
        /// 現在のポーズを取得する
        /// </summary>
        /// <returns></returns>
        public PmxLib.Vpd GetCurrentPose()
        {
            // Only bones and morphs that VpdTransform reports as changed go into the pose;
            // GetCurrentPose_All passes null to write all of them.
            var pose = new PmxEditor.VpdTransform(Pmx, m_transModel);

            int[] bInd = pose.GetTransformedBoneIndex();

            // Morph values must be set before the changed morph indices are asked for.
            pose.SetMorphValues(MorphRate);
            int[] mInd = pose.GetTransformedMorphIndex();

            return pose.GetVpd(bInd, mInd);
        }
        /// <summary>
        /// 現在のポーズを取得する
        /// </summary>
        /// <returns></returns>
        public PmxLib.Vpd GetCurrentPose_All()
        {
            var pose = new PmxEditor.VpdTransform(Pmx, m_transModel);

            pose.SetMorphValues(MorphRate);

            return pose.GetVpd(null, null);
        }
        /// <summary>
        /// ポーズを与える
        /// </summary>
        /// <param name="text"></param>
        public void SetCurrentPose(string text)
        {
            // Text that is not VPD is ignored without any message.
            if (!PmxLib.Vpd.IsVpdText(text))
            {
                return;
            }

            var vpd = new Vpd();
            vpd.FromText(text);

            var pose = new PmxEditor.VpdTransform(Pmx, m_transModel);
            // Bone poses go into m_transModel, and morph values go into the MorphRate array
            // itself.
            pose.SetVpd(vpd, this.MorphRate);

            // Posed bones are registered as transformed, then the pose is recomputed and an undo
            // entry recorded.
            var bInd = pose.GetTransformedBoneIndex();
            for (int i = 0; i < bInd.Length; i++)
            {
                AddTransformedBone(bInd[i], 0);
            }

            UpdateTransform();
            TransUndoManager.SetUndo_Changed();
        }

        /// <summary>
        /// 毎フレーム呼び出されるメソッド
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Event_RenderTick(object sender, EventArgs e)
        {
            try
            {
                // Runs on the frame thread. Invoke runs RealtimeUpdateTransform on the form's
                // thread and waits for it, and only a tick that got that far is counted toward the
                // FPS.
                if (ControlForm != null)
                {
                    ControlForm.Invoke(new MethodInvoker(RealtimeUpdateTransform));
                    m_fpsCount++;
                    Application.DoEvents();
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Direct3Dデバイスリセット前
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Event_ResetUnload(object sender, EventArgs e)
        {
            // The FPS text belongs to the Direct3D device, so it is dropped before a reset and
            // made again by Event_ResetLoad.
            Suspend();
            if (m_fpsText != null)
            {
                m_fpsText.Dispose();
                m_fpsText = null;
            }
        }
        /// <summary>
        /// Direct3Dデバイスリセット後
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Event_ResetLoad(object sender, EventArgs e)
        {
            InitializeFPSText();
            Resume();
        }

        #region fps
        /// <summary>
        /// FPSスレッド初期化
        /// </summary>
        void InitializeFPSText()
        {
            // Made from the current device and drawn in orange at (20,20).
            m_fpsText = new Text(Manager.Direct3DDevice);
            m_fpsText.Color = Color.Orange;
            m_fpsText.X = 20;
            m_fpsText.Y = 20;
        }
        /// <summary>
        /// リアルタイム更新開始
        /// </summary>
        public void StartRealtimeUpdate()
        {
            //更新スレッド初期化
            EndRealtimeUpdate();

            // Calling it again tears down the running threads first. The render thread ticks at
            // RealtimeUpdateFPS, the FPS thread once per second, and the flag is set last; called
            // directly, it raises no RealtimeUpdateChanged.
            m_renderFrame = new CO.FrameThread();
            m_renderFrame.FPS = RealtimeUpdateFPS;
            m_renderFrame.Tick += new EventHandler(Event_RenderTick);
            m_fpsFrame = new CO.FrameThread();
            m_fpsFrame.FPS = 1;
            m_fpsFrame.Tick += new EventHandler(Event_FPS_Tick);
            m_fpsFrame.Enable = true;
            m_fpsFrame.Run();
            m_renderFrame.Enable = true;
            m_renderFrame.Run();
            m_realtimeUpdate = true;
        }
        /// <summary>
        /// リアルタイム更新終了
        /// </summary>
        public void EndRealtimeUpdate()
        {
            // Each thread is disabled, stopped, unhooked, disposed and nulled; a thread that is
            // already null is skipped, so calling this while not running does nothing.
            if (m_fpsFrame != null)
            {
                m_fpsFrame.Enable = false;
                m_fpsFrame.Stop();
                try
                {
                    m_fpsFrame.Tick -= Event_FPS_Tick;
                }
                catch { }
                m_fpsFrame.Dispose();
                m_fpsFrame = null;
            }

            if (m_renderFrame != null)
            {
                m_renderFrame.Enable = false;
                m_renderFrame.Stop();
                try
                {
                    m_renderFrame.Tick -= Event_RenderTick;
                }
                catch { }
                m_renderFrame.Dispose();
                m_renderFrame = null;
            }
            m_realtimeUpdate = false;
        }
        /// <summary>
        /// リアルタイム更新に使用しているメソッド
        /// </summary>
        public void RealtimeUpdateTransform()
        {
            // The Realtime parameter is the only one that passes UpdateTransform's guard while
            // realtime mode is on.
            UpdateTransform(UpdateParameter.Realtime);
        }
        void Event_FPS_Tick(object sender, EventArgs e)
        {
            try
            {
                // Takes the ticks counted since the previous one-second sample and starts counting
                // again.
                m_fps = m_fpsCount;
                m_fpsCount = 0;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// FPSを描画する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void DrawFPS(object sender, EventArgs e)
        {
            try
            {
                // Drawn only while both ShowFPS and RealtimeUpdate are on.
                if (!ShowFPS || !RealtimeUpdate) return;

                if (m_fpsText != null)
                {
                    var str = "FPS : " + m_fps.ToString();
                    if (EnableMotion)
                    {
                        // CurrentFrame is halved to match the two-units-per-frame advance:
                        // CurrentFrame 120 shows Frame : 60.
                        str += " / Frame : " + (CurrentFrame / 2).ToString();
                    }
                    m_fpsText.DrawText(str);
                }
            }
            catch (Exception) { }
        }

        #endregion

        /// <summary>
        /// モデル更新時の設定
        /// </summary>
        public class UpdateParameter
        {

            /// <summary>
            /// Whether UpdateTransform redraws the view and raises the model update at the end.
            /// </summary>
            public bool UpdateDraw { get; set; }
            /// <summary>
            /// Forces the vertex-level deformation even when no vertex overlay is shown.
            /// </summary>
            public bool VertexTransform { get; set; }
            /// <summary>
            /// Also updates the bones' local axes.
            /// </summary>
            public bool LocalAxis { get; set; }
            /// <summary>
            /// When false, bodies, joints and anchors are updated whatever the display options say.
            /// </summary>
            public bool VisibleOption { get; set; }
            /// <summary>
            /// Marks a call from the frame thread; only these calls run while realtime mode is on.
            /// </summary>
            public bool RealtimeUpdate { get; set; }

            /// <summary>
            /// 既定の設定で初期化する
            /// </summary>
            public UpdateParameter()
            {
                UpdateDraw = true;
                VertexTransform = false;
                LocalAxis = false;
                VisibleOption = true;
                RealtimeUpdate = false;
            }

            /// <summary>
            /// Each access returns a new instance, so a caller can change it without affecting
            /// other callers.
            /// </summary>
            public static UpdateParameter Default
            {
                get
                {
                    return new UpdateParameter();
                }
            }
            /// <summary>
            /// モデル保存で使用する設定
            /// </summary>
            public static UpdateParameter ForSaveModel
            {
                // Computes everything without drawing; RealtimeUpdate stays false, so
                // UpdateTransform returns early with it while realtime mode runs.
                get
                {
                    return new UpdateParameter()
                    {
                        UpdateDraw = false,
                        VertexTransform = true,
                        LocalAxis = true,
                        VisibleOption = false
                    };
                }
            }
            /// <summary>
            /// 骨格の位置などを取るための値だけ算出したい時用
            /// </summary>
            public static UpdateParameter NoDraw
            {
                // Computes bone, body and joint poses without redrawing; vertices are still
                // deformed if an overlay needs them.
                get
                {
                    return new UpdateParameter()
                    {
                        UpdateDraw = false,
                        VertexTransform = false,
                        LocalAxis = false,
                        VisibleOption = true
                    };
                }
            }
            /// <summary>
            /// リアルタイム描画用
            /// </summary>
            public static UpdateParameter Realtime
            {
                // The defaults plus the realtime flag, so the frame thread's calls still redraw.
                get
                {
                    return new UpdateParameter()
                    {
                        RealtimeUpdate = true
                    };
                }
            }
        }

        #region バックアップ
        /// <summary>
        /// One snapshot of the pose: the bone arrays are indexed by bone, the morph array by morph.
        /// </summary>
        public class BackupParameter
        {
            public Quaternion[] Rotations;
            public Vector3[] Translations;
            public Vector3[] Scales;
            public float[] MorphRatios;

            /// <summary>
            /// Arrays are sized from the counts and then set to the neutral pose.
            /// </summary>
            public BackupParameter(int bone, int morph)
            {
                Rotations = new Quaternion[bone];
                Translations = new Vector3[bone];
                Scales = new Vector3[bone];
                MorphRatios = new float[morph];

                // Neutral pose: zero translation, identity rotation, unit scale and zero morph
                // rates.
                Clear();
            }
            public void Clear()
            {
                ClearBone();
                ClearMorph();
            }
            public void ClearBone()
            {
                // Null checks let ClearBone run even on arrays that were never created.
                if (Translations != null)
                {
                    for (int i = 0; i < Translations.Length; i++)
                    {
                        Translations[i] = Vector3.Zero;
                    }
                }
                if (Rotations != null)
                {
                    for (int i = 0; i < Rotations.Length; i++)
                    {
                        Rotations[i] = Quaternion.Identity;
                    }
                }
                if (Scales != null)
                {
                    var scl = new Vector3(1, 1, 1);
                    for (int i = 0; i < Scales.Length; i++)
                    {
                        Scales[i] = scl;
                    }
                }
            }
            public void ClearMorph()
            {
                if (MorphRatios != null)
                {
                    for (int i = 0; i < MorphRatios.Length; i++)
                    {
                        MorphRatios[i] = 0;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// 軸を網羅
        /// </summary>
        public enum TransformAxis
        {
            /// <summary>
            /// Picks the unit axis in TransformRotate and TransformTranslate; FixAxis bones ignore
            /// it and use their own Axis.
            /// </summary>
            X,Y,Z,
        }
    }
}
