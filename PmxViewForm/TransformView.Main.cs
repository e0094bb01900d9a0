using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using PmxEditor;
using PmxLib;

namespace PmxViewForm
{
    /// <summary>
    /// 変形ビュー（個体変形）の生成・モデルの受け渡しとメニュー操作
    /// The view keeps its own PMXDrawTransform on a copy of the edited model: bones are posed
    /// with the drag labels, numbers or the pose slider, morphs with the morph list or the morph
    /// slider; the pose can be saved/loaded as VPD and sent (applied) to the edited model.
    /// </summary>
    internal partial class TransformView
    {
        /// <summary>
        /// 変形描画
        /// </summary>
        public PMXDrawTransform TransDraw { get; private set; }
        /// <summary>
        /// 元のビュー
        /// </summary>
        public PMXView ParentView { get; private set; }
        /// <summary>
        /// 元の描画（編集中のモデル）
        /// </summary>
        public PMXDraw ParentDraw { get; private set; }
        /// <summary>
        /// 表示設定
        /// </summary>
        public PmxViewSetting SettingView { get; private set; }
        /// <summary>
        /// 表示マスク
        /// </summary>
        public PmxViewSelector SelectView { get; private set; }
        /// <summary>
        /// ポーズスライダ
        /// </summary>
        public TransSlider SliderView { get; private set; }
        /// <summary>
        /// 表情スライダ
        /// </summary>
        public TransMorphSlider MorphSliderView { get; private set; }
        /// <summary>
        /// 送信
        /// </summary>
        public TransSendView SendView { get; private set; }

        /// <summary>
        /// 操作中のボーン
        /// </summary>
        private int m_index = -1;
        /// <summary>
        /// 操作パネルの表示状態
        /// </summary>
        private bool m_ctrlPanelState = true;

        /// <summary>
        /// ファイルがドロップされた
        /// </summary>
        public event DragEventHandler OnDragFiles
        {
            add { m_onDragFiles += value; }
            remove { m_onDragFiles -= value; }
        }

        public TransformView()
        {
            InitializeComponent();
            Panel2_Width = 256;
            m_panel2Width = Panel2_Width;
            m_tip = new ToolTip();
            btnCtrlPanel.Click += (sender, e) => { try { CtrlPanelState = !CtrlPanelState; } catch (Exception) { } };

            SetDefaultLabel(dlMoveX, DragLabelAxis.X);
            SetDefaultLabel(dlMoveY, DragLabelAxis.Y);
            SetDefaultLabel(dlMoveZ, DragLabelAxis.Z);
            SetDefaultLabel(dlRotateX, DragLabelAxis.X);
            SetDefaultLabel(dlRotateY, DragLabelAxis.Y);
            SetDefaultLabel(dlRotateZ, DragLabelAxis.Z);
            InitializeCtrlEvent();
            InitializeNodeSelector();
            InitializeMenuEvent();

            AllowDrop = true;
            DragEnter += (sender, e) =>
            {
                if (e.Data.GetDataPresent(DataFormats.FileDrop)) e.Effect = DragDropEffects.Copy;
            };
            DragDrop += (sender, e) =>
            {
                try
                {
                    var files = e.Data.GetData(DataFormats.FileDrop) as string[];
                    // ポーズは自分で読み、それ以外は元へ渡す
                    if (files != null && files.Length > 0 && Path.GetExtension(files[0]).ToLower() == ".vpd")
                    {
                        LoadVpd(files[0]);
                        return;
                    }
                    // Any other drop goes unchanged to OnDragFiles subscribers; with none
                    // subscribed, it is dropped silently.
                    if (m_onDragFiles != null) m_onDragFiles(this, e);
                }
                catch (Exception) { }
            };

            // 閉じても破棄せずに隠す
            FormClosing += (sender, e) =>
            {
                // Only a user close is turned into hiding, so TransDraw and the child windows
                // survive. Closes caused by the owner or by application exit go through normally.
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = true;
                    Visible = false;
                }
            };
            VisibleChanged += (sender, e) =>
            {
                try
                {
                    // This is where a model change deferred by RegisterUpdate, or the first model
                    // after SetParent, is actually loaded.
                    if (Visible && m_updateFlag) UpdateModel();
                    // Realtime updating is stopped while hidden, so no frames are driven for a
                    // view nobody sees.
                    if (TransDraw != null && !Visible) TransDraw.RealtimeUpdate = false;
                }
                catch (Exception) { }
            };
        }

        /// <summary>
        /// 元のビューと描画を設定して変形描画を作る
        /// </summary>
        public void SetParent(PMXView view, PMXDraw draw)
        {
            ParentView = view;
            ParentDraw = draw;
            // As an owned form, this window stays above the parent view and closes with it.
            Owner = view;

            TransDraw = new PMXDrawTransform(this, pict1);
            TransDraw.EnableSelectObject = true;
            TransDraw.InitializeDevice();
            cmCtrl.SetPmxDraw(TransDraw, 0);

            SettingView = new PmxViewSetting();
            SettingView.Owner = this;
            SettingView.Initialize(TransDraw);
            SettingView.SetViewToolControl(vtCtrl);

            SelectView = new PmxViewSelector();
            SelectView.Owner = this;
            SelectView.Initialize(TransDraw);

            SliderView = new TransSlider();
            SliderView.Owner = this;
            SliderView.SetParentView(this);
            SliderView.VisibleChanged += (sender, e) => { MenuItem_Slider.Checked = tbOp3_PoseSlider.Checked = SliderView.Visible; };

            MorphSliderView = new TransMorphSlider();
            MorphSliderView.Owner = this;
            MorphSliderView.SetParentView(this);
            MorphSliderView.VisibleChanged += (sender, e) => { MenuItem_MorphSlider.Checked = tbOp4_MorphSlider.Checked = MorphSliderView.Visible; };

            SendView = new TransSendView();
            SendView.Owner = this;
            SendView.SetParentView(this);
            SendView.VisibleChanged += (sender, e) => { MenuItem_Send.Checked = tbOp2_Send.Checked = SendView.Visible; };

            InitializeOpCtrl();
            TransDraw.EnablePhysicsChanged += (sender, e) => { MenuItem_Physics.Checked = tbPhysics.Checked = TransDraw.EnablePhysics; };
            TransDraw.RealtimeUpdateChanged += (sender, e) => { MenuItem_RealtimeMode.Checked = tbRealtime.Checked = TransDraw.RealtimeUpdate; };
            TransDraw.EnableMotionChanged += (sender, e) => { MenuItem_MotionPlay.Checked = tbMotion.Checked = TransDraw.EnableMotion; };
            TransDraw.IKEnableChanged += (sender, e) => { try { RefferIKState(); } catch (Exception) { } };
            TransDraw.SelectedChanged += (sender, e) =>
            {
                try
                {
                    // Only bone selections are mirrored into the bone list. The index comparison
                    // skips reselecting the bone the list already shows.
                    if (e.SelectObject != PMXDraw.SelectObjectType.Bone) return;
                    int bx = TransDraw.GetSelectedIndex(PMXDraw.SelectObjectType.Bone);
                    if (bx >= 0 && bx != lstBone.SelectedIndex) SetBoneSelected(bx);
                }
                catch (Exception) { }
            };
            RefferToolState();
            // This makes the first showing of the window load the parent's model.
            m_updateFlag = true;
        }

        /// <summary>
        /// 元のモデルを読み直す
        /// </summary>
        public void UpdateModel()
        {
            // Before SetParent, or with no model open in the parent, there is nothing to read.
            if (ParentDraw == null || ParentDraw.Pmx == null || TransDraw == null) return;
            // The selection and IK check states are saved before SetPMX and the lists are rebuilt.
            // RestoreIndex runs only after the lists are refilled, so an index that still exists
            // stays selected.
            BackupIndex();
            IKList_StoreCheckState();
            // The view works on a new PmxS built from the parent's model rather than on
            // ParentDraw.Pmx itself, so posing here does not move the edited model until
            // SendPoseToModel is called.
            TransDraw.SetPMX(new PmxS(ParentDraw.Pmx));
            InitializeObjectList();
            InitializeIKList();
            // On the first load (or after ClearPmx) there is no earlier IK state to bring back, so
            // the restore is skipped and the rebuilt list keeps its defaults.
            if (m_initPmxFlag) IKList_RestoreCheckState();
            UpdateCtrl();
            SliderView.CreateSliderValue();
            MorphSliderView.InitializeSliderCtrl();
            SendView.InitializeList();
            m_initPmxFlag = true;
            // Clearing the flag here keeps the VisibleChanged handler from reloading again on the
            // next show.
            m_updateFlag = false;
            RestoreIndex();
            TransDraw.UpdateTransform();
        }

        /// <summary>
        /// モデルを外す
        /// </summary>
        public void ClearPmx()
        {
            if (TransDraw == null) return;
            TransDraw.RealtimeUpdate = false;
            // An empty PmxS replaces the model. m_initPmxFlag is cleared so the next load does not
            // restore IK checks taken from a different model. m_updateFlag is set so the model is
            // reloaded on the next show.
            TransDraw.SetPMX(new PmxS());
            lstBone.Items.Clear();
            lstMorph.Items.Clear();
            clIK.Items.Clear();
            m_initPmxFlag = false;
            m_updateFlag = true;
        }

        /// <summary>
        /// 元のモデルが変わった（表示中ならすぐ、そうでなければ次の表示で読み直す）
        /// </summary>
        public void RegisterUpdate()
        {
            // The flag is set even when the window is hidden, so a model changed in the background
            // is read on the next show. m_updateCancel only delays the reload; the flag stays set.
            m_updateFlag = true;
            if (Visible && !m_updateCancel)
            {
                try { UpdateModel(); }
                catch (Exception) { }
            }
        }

        // ツールの状態を描画に合わせる
        private void RefferToolState()
        {
            try
            {
                // While m_eventFlag is set, the CheckedChanged and menu handlers return at once,
                // so mirroring the draw state into the buttons does not write it back into
                // TransDraw. The finally block clears the flag even if a property read throws.
                m_eventFlag = true;
                tbObj1_Vertex.Checked = TransDraw.EnableSelect_Vertex;
                tbObj2_Face.Checked = TransDraw.EnableSelect_Face;
                tbObj3_Bone.Checked = TransDraw.EnableSelect_Bone;
                tbObj4_Body.Checked = TransDraw.EnableSelect_Body;
                tbObj5_Joint.Checked = TransDraw.EnableSelect_Joint;
                tbRegion0_Point.Checked = TransDraw.SelectMode == PMXDraw.SelectModeType.Point;
                tbRegion1_Box.Checked = TransDraw.SelectMode == PMXDraw.SelectModeType.Box;
                tbRegion2_Arc.Checked = TransDraw.SelectMode == PMXDraw.SelectModeType.Arc;
                tbRegion3_Face.Checked = TransDraw.SelectMode == PMXDraw.SelectModeType.Face;
                tbRegion4_Phi.Checked = TransDraw.SelectMode == PMXDraw.SelectModeType.Phi;
                tbRegion5_Free.Checked = TransDraw.SelectMode == PMXDraw.SelectModeType.Free;
                tbOpC1_Handle.Checked = TransDraw.ShowTransformHandle;
                MenuItem_Physics.Checked = tbPhysics.Checked = TransDraw.EnablePhysics;
                MenuItem_RealtimeMode.Checked = tbRealtime.Checked = TransDraw.RealtimeUpdate;
                MenuItem_MotionPlay.Checked = tbMotion.Checked = TransDraw.EnableMotion;
                // Any rate below 60 shows as the 30 fps item; 60 and above shows as the 60 fps
                // item.
                MenuItem_FPS_30.Checked = TransDraw.RealtimeUpdateFPS < 60;
                MenuItem_FPS_60.Checked = TransDraw.RealtimeUpdateFPS >= 60;
                MenuItem_FPS_Visible.Checked = TransDraw.ShowFPS;
                MenuItem_ExcludeMotion.Checked = TransDraw.ExcludeTransformed;
                MenuItem_EnableHandleCenter.Checked = TransDraw.EnableHandleCenter;
            }
            finally
            {
                m_eventFlag = false;
            }
        }

        #region メニュー
        private void InitializeMenuEvent()
        {
            // Every menu and toolbar action goes through this wrapper. Clicks are ignored during
            // RefferToolState and before SetParent has created TransDraw, and exceptions are
            // swallowed so a failed action never reaches the message loop.
            Action<ToolStripItem, Action> on = (item, proc) =>
            {
                item.Click += (sender, e) =>
                {
                    try
                    {
                        if (m_eventFlag || TransDraw == null) return;
                        proc();
                    }
                    catch (Exception) { }
                };
            };
            // ファイル
            on(MenuItem_Update, () => UpdateModel());
            on(MenuItem_SaveModel, () => SaveTransformedModel());
            // Both save items always open the file dialog; there is no remembered path.
            on(MenuItem_SaveModelAs, () => SaveTransformedModel());
            on(MenuItem_Vpd_Save, () => SaveVpd(false));
            on(MenuItem_Vpd_ExtSave, () => SaveVpd(true));
            on(MenuItem_Vpd_Load, () =>
            {
                using (var dlg = new OpenFileDialog())
                {
                    dlg.Filter = "VPD文件 (*.vpd)|*.vpd|所有文件 (*.*)|*.*";
                    if (dlg.ShowDialog(this) == DialogResult.OK) LoadVpd(dlg.FileName);
                }
            });
            on(MenuItem_PoseCopy, () => Clipboard.SetText(TransDraw.GetCurrentPose().ToString()));
            on(MenuItem_PosePaste, () =>
            {
                if (Clipboard.ContainsText()) SetPose(Clipboard.GetText());
            });
            on(MenuItem_SetupCurrentPose, () => SendPoseToModel());
            // 編集
            on(MenuItem_Undo, () => TransDraw.TransUndoManager.Undo());
            on(MenuItem_Redo, () => TransDraw.TransUndoManager.Redo());
            on(tbUndo, () => TransDraw.TransUndoManager.Undo());
            on(tbRedo, () => TransDraw.TransUndoManager.Redo());
            // The toolbar reset and mirror buttons call the menu handlers directly, so both routes
            // do the same work.
            on(tbReset, () => MenuItem_Initialize_Click(this, EventArgs.Empty));
            on(tbResetBone, () => MenuItem_InitializePose_Click(this, EventArgs.Empty));
            on(tbResetMorph, () => MenuItem_InitializeMorph_Click(this, EventArgs.Empty));
            on(tbMirrorPose, () => Event_Mirror(this, EventArgs.Empty));
            // 表示
            on(MenuItem_Config, () => SettingView.Visible = !SettingView.Visible);
            on(MenuItem_VertexShow, () => SelectView.Visible = !SelectView.Visible);
            on(MenuItem_CameraRotateOrg_Init, () => { TransDraw.SetCameraOrigin(PMXDraw.CameraOriginType.Init); TransDraw.UpdateDraw(); });
            on(MenuItem_CameraRotateOrg_Vertex, () => { TransDraw.SetCameraOrigin(PMXDraw.CameraOriginType.Vertex); TransDraw.UpdateDraw(); });
            on(MenuItem_CameraRotateOrg_Bone, () => { TransDraw.SetCameraOrigin(PMXDraw.CameraOriginType.Bone); TransDraw.UpdateDraw(); });
            on(MenuItem_OptionVisible, () =>
            {
                // The check mark is flipped here by hand, then applied to both tool bars.
                MenuItem_OptionVisible.Checked = !MenuItem_OptionVisible.Checked;
                tsOperate.Visible = vtCtrl.Visible = MenuItem_OptionVisible.Checked;
            });
            on(MenuItem_TopMost, () => { TopMost = !TopMost; MenuItem_TopMost.Checked = TopMost; });
            on(MenuItem_EnableHandleCenter, () =>
            {
                TransDraw.EnableHandleCenter = !TransDraw.EnableHandleCenter;
                MenuItem_EnableHandleCenter.Checked = TransDraw.EnableHandleCenter;
            });
            on(MenuItem_Send, () => SendView.Visible = !SendView.Visible);
            on(MenuItem_Slider, () => SliderView.Visible = !SliderView.Visible);
            on(MenuItem_MorphSlider, () => MorphSliderView.Visible = !MorphSliderView.Visible);
            // モード
            on(MenuItem_RealtimeMode, () => TransDraw.RealtimeUpdate = !TransDraw.RealtimeUpdate);
            on(MenuItem_FPS_30, () => { TransDraw.SetFPS(30); RefferToolState(); });
            on(MenuItem_FPS_60, () => { TransDraw.SetFPS(60); RefferToolState(); });
            on(MenuItem_FPS_Visible, () => { TransDraw.ShowFPS = !TransDraw.ShowFPS; RefferToolState(); });
            on(MenuItem_Physics, () => SetPhysics(!TransDraw.EnablePhysics));
            on(MenuItem_PhysicsSetting, () =>
            {
                // Physics is enabled first when no Physics object exists, because the settings
                // window is built from TransDraw.Physics.
                if (TransDraw.Physics == null) TransDraw.EnablePhysics = true;
                // The settings window is kept and reused; it is recreated only after it has been
                // closed and disposed.
                if (m_physicsSetting == null || m_physicsSetting.IsDisposed)
                {
                    m_physicsSetting = new PhysicsSetting(TransDraw.Physics);
                    m_physicsSetting.Owner = this;
                }
                m_physicsSetting.Visible = true;
            });
            on(MenuItem_MotionPlay, () => TransDraw.EnableMotion = !TransDraw.EnableMotion);
            // Setting the frame alone does not redraw; UpdateTransform shows frame 0.
            on(MenuItem_MotionFrameInit, () => { TransDraw.CurrentFrame = 0; TransDraw.UpdateTransform(); });
            // This reads the Checked state as it stands after the click.
            on(MenuItem_ExcludeMotion, () => TransDraw.ExcludeTransformed = MenuItem_ExcludeMotion.Checked);
            on(MenuItem_VmdList, () =>
            {
                if (m_vmdList == null || m_vmdList.IsDisposed)
                {
                    m_vmdList = new VmdListView();
                    m_vmdList.Owner = this;
                    m_vmdList.Run += (sender, e) =>
                    {
                        try
                        {
                            // A motion already loaded in the list is used directly; otherwise it
                            // is loaded from its path. Motion and realtime update are then both
                            // switched on, so playback starts at once.
                            if (e.Info.Vmd != null) TransDraw.SetVmd(e.Info.Vmd, e.Info.VmdPath);
                            else TransDraw.SetVmd(e.Info.VmdPath);
                            TransDraw.EnableMotion = true;
                            TransDraw.RealtimeUpdate = true;
                        }
                        catch (Exception) { }
                    };
                }
                m_vmdList.Visible = true;
            });

            // ツールバー（選択対象・選択方法・操作）
            EventHandler objChanged = (sender, e) =>
            {
                try
                {
                    if (m_eventFlag || TransDraw == null) return;
                    TransDraw.EnableSelect_Vertex = tbObj1_Vertex.Checked;
                    TransDraw.EnableSelect_Face = tbObj2_Face.Checked;
                    TransDraw.EnableSelect_Bone = tbObj3_Bone.Checked;
                    TransDraw.EnableSelect_Body = tbObj4_Body.Checked;
                    TransDraw.EnableSelect_Joint = tbObj5_Joint.Checked;
                }
                catch (Exception) { }
            };
            // Any of the five buttons changing rewrites all five flags from the buttons' current
            // states.
            foreach (var b in new ToolStripButton[] { tbObj1_Vertex, tbObj2_Face, tbObj3_Bone, tbObj4_Body, tbObj5_Joint })
                b.CheckedChanged += objChanged;
            Action<ToolStripButton, PMXDraw.SelectModeType> region = (b, mode) =>
            {
                b.Click += (sender, e) =>
                {
                    try
                    {
                        if (TransDraw == null) return;
                        TransDraw.SelectMode = mode;
                        // Refreshing afterwards clears the other region buttons, so they act as
                        // one choice.
                        RefferToolState();
                    }
                    catch (Exception) { }
                };
            };
            region(tbRegion0_Point, PMXDraw.SelectModeType.Point);
            region(tbRegion1_Box, PMXDraw.SelectModeType.Box);
            region(tbRegion2_Arc, PMXDraw.SelectModeType.Arc);
            region(tbRegion3_Face, PMXDraw.SelectModeType.Face);
            region(tbRegion4_Phi, PMXDraw.SelectModeType.Phi);
            region(tbRegion5_Free, PMXDraw.SelectModeType.Free);
            tbOpC1_Handle.CheckedChanged += (sender, e) =>
            {
                try
                {
                    if (m_eventFlag || TransDraw == null) return;
                    TransDraw.ShowTransformHandle = tbOpC1_Handle.Checked;
                    TransDraw.UpdateTransform();
                }
                catch (Exception) { }
            };
            // These links run both ways. The child's VisibleChanged sets the button, and the
            // button sets Visible back to the same value.
            tbOp2_Send.CheckedChanged += (sender, e) => { try { if (!m_eventFlag && SendView != null) SendView.Visible = tbOp2_Send.Checked; } catch (Exception) { } };
            tbOp3_PoseSlider.CheckedChanged += (sender, e) => { try { if (!m_eventFlag && SliderView != null) SliderView.Visible = tbOp3_PoseSlider.Checked; } catch (Exception) { } };
            tbOp4_MorphSlider.CheckedChanged += (sender, e) => { try { if (!m_eventFlag && MorphSliderView != null) MorphSliderView.Visible = tbOp4_MorphSlider.Checked; } catch (Exception) { } };
            tbRealtime.CheckedChanged += (sender, e) => { try { if (!m_eventFlag && TransDraw != null) TransDraw.RealtimeUpdate = tbRealtime.Checked; } catch (Exception) { } };
            tbPhysics.CheckedChanged += (sender, e) => { try { if (!m_eventFlag && TransDraw != null) SetPhysics(tbPhysics.Checked); } catch (Exception) { } };
            tbMotion.CheckedChanged += (sender, e) => { try { if (!m_eventFlag && TransDraw != null) TransDraw.EnableMotion = tbMotion.Checked; } catch (Exception) { } };
        }

        /// <summary>
        /// 物理演算の有効を切り替える（有効時はリアルタイム更新も有効にする）
        /// </summary>
        public void SetPhysics(bool enable)
        {
            TransDraw.EnablePhysics = enable;
            // Turning physics on also turns realtime update on. Turning it off leaves realtime
            // update as it was.
            if (enable) TransDraw.RealtimeUpdate = true;
            TransDraw.UpdateTransform();
            RefferToolState();
        }
        #endregion

        #region ポーズ
        /// <summary>
        /// ポーズ(VPD)をファイルに保存する
        /// </summary>
        /// <param name="all">変形していないボーン・モーフも含める</param>
        public void SaveVpd(bool all)
        {
            using (var dlg = new SaveFileDialog())
            {
                dlg.Filter = "VPD文件 (*.vpd)|*.vpd|所有文件 (*.*)|*.*";
                dlg.DefaultExt = "vpd";
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                SaveVpd(dlg.FileName, all);
            }
        }

        /// <summary>
        /// ポーズ(VPD)をファイルに保存する
        /// </summary>
        public void SaveVpd(string path, bool all)
        {
            var vpd = all ? TransDraw.GetCurrentPose_All() : TransDraw.GetCurrentPose();
            // Code page 932 is used both for saving and for loading, so a pose written here reads
            // back with the same bone and morph names.
            File.WriteAllText(path, vpd.ToString(), Encoding.GetEncoding(932));
        }

        /// <summary>
        /// ポーズ(VPD)ファイルを読み込んで適用する
        /// </summary>
        public void LoadVpd(string path)
        {
            SetPose(File.ReadAllText(path, Encoding.GetEncoding(932)));
        }

        // ポーズ文字列を適用して表示を更新
        private void SetPose(string text)
        {
            // Text that is not VPD, including non-pose clipboard text, is ignored without a
            // message.
            if (!Vpd.IsVpdText(text)) return;
            TransDraw.SetCurrentPose(text);
            // After the pose changes, the selected bone and the morph list are reselected so their
            // controls show the new values.
            SetBoneSelected(lstBone.SelectedIndex);
            ReselectMorphList();
        }

        /// <summary>
        /// 現在の変形形状を編集中のモデルへ反映する
        /// </summary>
        public void SendPoseToModel()
        {
            if (ParentDraw == null || ParentDraw.Pmx == null) return;
            if (MessageBox.Show("将当前姿势反映到模型.可以吗？", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // An undo point covering the whole model is taken before any value is overwritten, so
            // the send can be undone in the editor.
            if (ParentDraw.UndoManager != null) ParentDraw.UndoManager.SetUndo(LegacyUndoType.All, 0);
            SendPoseToModel(ParentDraw.Pmx);
            // The parent draw is refreshed, and the parent view is told that the model changed.
            ParentDraw.UpdateModel();
            ParentView.RegisterUpdate();
        }

        /// <summary>
        /// 現在の変形形状（頂点・ボーン・剛体・ジョイント）を指定のモデルへ写す
        /// </summary>
        public void SendPoseToModel(PmxS dst)
        {
            var shape = TransDraw.GetTransformedShapePmx();
            // Elements are matched by index. If the counts differ, for example because the model
            // was edited after the last load, only the shared leading part is copied and the extra
            // elements are left as they were.
            int n = Math.Min(dst.VertexList.Count, shape.VertexList.Count);
            for (int i = 0; i < n; i++)
            {
                // Only position and normal are copied; all other vertex data in dst stays
                // unchanged.
                dst.VertexList[i].Position = shape.VertexList[i].Position;
                dst.VertexList[i].Normal = shape.VertexList[i].Normal;
            }
            n = Math.Min(dst.BoneList.Count, shape.BoneList.Count);
            for (int i = 0; i < n; i++)
            {
                dst.BoneList[i].Position = shape.BoneList[i].Position;
                dst.BoneList[i].To_Offset = shape.BoneList[i].To_Offset;
                dst.BoneList[i].Axis = shape.BoneList[i].Axis;
                dst.BoneList[i].LocalX = shape.BoneList[i].LocalX;
                dst.BoneList[i].LocalZ = shape.BoneList[i].LocalZ;
            }
            n = Math.Min(dst.BodyList.Count, shape.BodyList.Count);
            for (int i = 0; i < n; i++)
            {
                dst.BodyList[i].Position = shape.BodyList[i].Position;
                dst.BodyList[i].Rotation = shape.BodyList[i].Rotation;
            }
            n = Math.Min(dst.JointList.Count, shape.JointList.Count);
            for (int i = 0; i < n; i++)
            {
                dst.JointList[i].Position = shape.JointList[i].Position;
                dst.JointList[i].Rotation = shape.JointList[i].Rotation;
            }
        }

        // 変形形状のモデルをファイルに保存
        private void SaveTransformedModel()
        {
            using (var dlg = new SaveFileDialog())
            {
                dlg.Filter = "PMX文件 (*.pmx)|*.pmx|所有文件 (*.*)|*.*";
                dlg.DefaultExt = "pmx";
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                // This writes the posed shape to a new file and leaves the edited model untouched.
                TransDraw.GetTransformedShapePmx().ToFile(dlg.FileName);
            }
        }
        #endregion

        #region IPETransformViewConnector / IPXBodyJointVisibleChange
        public void UpdateView()
        {
            if (TransDraw != null) TransDraw.UpdateDraw();
        }

        public bool[] GetBodyVisibles()
        {
            var v = TransDraw.Option_Body.Visible;
            // The caller gets a copy, so changing it does not change what is drawn. A null array
            // comes back as an empty one.
            return v != null ? (bool[])v.Clone() : new bool[0];
        }

        public void SetBodyVisibles(bool[] v)
        {
            // The values are written into the live array in place. A shorter input leaves the
            // remaining bodies unchanged, and extra entries are ignored.
            var dst = TransDraw.Option_Body.Visible;
            if (dst == null || v == null) return;
            int n = Math.Min(dst.Length, v.Length);
            for (int i = 0; i < n; i++) dst[i] = v[i];
            TransDraw.UpdateDraw();
        }

        public bool[] GetJointVisibles()
        {
            int n = TransDraw.Pmx != null ? TransDraw.Pmx.JointList.Count : 0;
            var table = TransDraw.Option_Joint.UnvisibleTable;
            var ret = new bool[n];
            // A joint is hidden exactly when its index is a key in UnvisibleTable; the stored
            // value is not used.
            for (int i = 0; i < n; i++) ret[i] = !table.ContainsKey(i);
            return ret;
        }

        public void SetJointVisibles(bool[] v)
        {
            if (v == null || TransDraw.Pmx == null) return;
            var table = TransDraw.Option_Joint.UnvisibleTable;
            int n = Math.Min(v.Length, TransDraw.Pmx.JointList.Count);
            for (int i = 0; i < n; i++)
            {
                // Add is guarded by ContainsKey, so an already hidden joint is not added twice.
                if (v[i]) table.Remove(i);
                else if (!table.ContainsKey(i)) table.Add(i, 0);
            }
            TransDraw.UpdateDraw();
        }
        #endregion
    }
}
