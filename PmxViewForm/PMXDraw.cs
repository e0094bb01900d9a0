/*
 * Drives a Direct3D view of a PMX model inside a Windows Forms window, as one part of a partial
 * class. The constructor sets camera, selection, weight-mapping and edit defaults but creates no
 * device. InitializeDevice then builds the D3DManager, the axis and grid, the model renderer and
 * the overlay drawers, and finally hooks the render and input events. ReleaseDevice tears those
 * objects down again, and InitializeDevice calls it first so that it can rebuild. An eleven-slot
 * flag array records which kinds of model data are marked for update.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;
using SDXLib;
using PmxEditor;

namespace PmxViewForm
{
    internal partial class PMXDraw : IDisposable
    {
        /// <summary>
        /// Used as the starting ArcFrame.Size when InitializeDevice creates the arc frame.
        /// </summary>
        public const int DefaultArcSize = 20;


        /// <summary>
        /// Created in InitializeDevice and disposed and set to null in ReleaseDevice, so Manager
        /// returns null before the first device setup and after a release.
        /// </summary>
        private D3DManager m_manager;
        private Axis m_axis;
        /// <summary>
        /// The grid plane starts in the XZ plane, but the MultiRenderTargetChanged handler switches
        /// it to XY or ZY for other render targets.
        /// </summary>
        private AxisPlane m_axisPlaneXZ;

        private PmxS m_pmx;


        public D3DManager Manager { get { return m_manager; } }
        public Axis Axis { get { return m_axis; } }
        public AxisPlane AxisPlane { get { return m_axisPlaneXZ; } }
        /// <summary>
        /// While the plane does not exist, the getter reads 0 and the setter ignores the value;
        /// InitializeDevice sets the grid size to 5.
        /// </summary>
        public float GridSize 
        {
            get { return (m_axisPlaneXZ == null) ? 0 : m_axisPlaneXZ.GridSize; }
            set { if (m_axisPlaneXZ != null) m_axisPlaneXZ.GridSize = value; }
        }

        /// <summary>
        /// The getter reads only the plane's Enable, even though the setter writes the same value
        /// to both the axis and the plane; both objects must exist for either to take effect.
        /// </summary>
        public bool EnableAxis
        {
            get { return m_axisPlaneXZ != null && m_axis != null && m_axisPlaneXZ.Enable; }
            set { if (m_axisPlaneXZ != null && m_axis != null) m_axis.Enable = m_axisPlaneXZ.Enable = value; }
        }

        /// <summary>
        /// Picks the camera for the active view. A single view uses CameraPara[0]; in multi-render
        /// mode the index is MultiRenderTarget + 1, so target 0 maps to entry 1 and target 2 to
        /// entry 3. CameraPara therefore needs one more entry than the number of render targets,
        /// and m_manager must already exist.
        /// </summary>
        public CameraControler CC
        {
            get
            {
                int index = 0;
                if (m_manager.IsMultiRender)
                    index = m_manager.MultiRenderTarget + 1;
                return CameraPara[index].CC;
            }
        }
        /// <summary>
        /// Always the first camera entry, whatever the render mode.
        /// </summary>
        public CameraControler PrimaryCC { get { return CameraPara[0].CC; } }


        public PmxS Pmx { get { return m_pmx; } }
        public PmxModelEf PmxModel { get; private set; }

        public float ModelScale { get; private set; }


        public bool FormShowMode { get; set; }

        public ShowStateType ShowState { get; set; }
        public float SolidWireOffsetZ { get; set; }

        public PmxModel.MaterialColorType ColorType { get; private set; }
        public DrawVertexEffect Option_VertexEf { get; private set; }
        public TransformedVertexTexture TransformedVertex { get; private set; }
        public DrawFace Option_SelectedFace { get; private set; }
        public DrawBone Option_Bone { get; private set; }
        public DrawBody Option_Body { get; private set; }
        public DrawJoint Option_Joint { get; private set; }
        public DrawAnchor Option_Anchor { get; private set; }
        public DrawFrame BoxFrame { get; private set; }
        public DrawArcFrame ArcFrame { get; private set; }
        public DrawHandleObject HandleObject { get; private set; }


        public Form ControlForm { get; private set; }
        public Control ControlView { get; private set; }

        public event EventHandler InitializedDevice;
        public event EventHandler<PmxEventArgs> InitializedModel;
        public event EventHandler RegisteredEvent;
        public event EventHandler UnRegisteredEvent;
        public event EventHandler<UpdatedEventArgs> UpdatedModel;

        private bool m_resetFlag;
        public bool FirstOpenFlag;
        private int[] m_weightBoneIndices;
        private int[] m_vertexIndexBackup;

        private string m_fxPath = "";

        public Dictionary<int, int> VertexIndexTable { get; private set; }

        /// <summary>
        /// One slot per update type, from Header at 0 to SoftBody at 10; the two switches below
        /// must keep this same layout.
        /// </summary>
        private bool[] m_updateTypeFlags = new bool[11];
        /// <summary>
        /// Types with no slot of their own, such as All, ExceptFace and None, leave id at -1 and
        /// read as false.
        /// </summary>
        public bool GetUpdateTypeFlag(UpdateType type)
        {
            int id = -1;
            switch (type)
            {
            case UpdateType.Header:
                id = 0; break;
            case UpdateType.Vertex:
                id = 1; break;
            case UpdateType.Face:
                id = 2; break;
            case UpdateType.Matetial:
                id = 3; break;
            case UpdateType.Bone:
                id = 4; break;
            case UpdateType.IK:
                id = 5; break;
            case UpdateType.Morph:
                id = 6; break;
            case UpdateType.FrameNode:
                id = 7; break;
            case UpdateType.Body:
                id = 8; break;
            case UpdateType.Joint:
                id = 9; break;
            case UpdateType.SoftBody:
                id = 10; break;
            }
            
            return (0 <= id && m_updateTypeFlags[id]);
        }

        /// <summary>
        /// All writes every slot and ExceptFace writes every slot except 2 (Face). Both leave id at
        /// -1, so the final single-slot write is skipped. None, and any type not listed, changes
        /// nothing.
        /// </summary>
        public void SetUpdateTypeFlag(UpdateType type, bool flag = true)
        {
            int id = -1;
            switch (type)
            {
            case UpdateType.All:
                {
                    int count = m_updateTypeFlags.Length;
                    for (int i = 0; i < count; i++)
                        m_updateTypeFlags[i] = flag;
                } break;
            case UpdateType.ExceptFace:
                {
                    int count = m_updateTypeFlags.Length;
                    for (int i = 0; i < count; i++)
                    {
                        if (i != 2)
                            m_updateTypeFlags[i] = flag;
                    }
                } break;
            case UpdateType.Header:
                id = 0; break;
            case UpdateType.Vertex:
                id = 1; break;
            case UpdateType.Face:
                id = 2; break;
            case UpdateType.Matetial:
                id = 3; break;
            case UpdateType.Bone:
                id = 4; break;
            case UpdateType.IK:
                id = 5; break;
            case UpdateType.Morph:
                id = 6; break;
            case UpdateType.FrameNode:
                id = 7; break;
            case UpdateType.Body:
                id = 8; break;
            case UpdateType.Joint:
                id = 9; break;
            case UpdateType.SoftBody:
                id = 10; break;
            case UpdateType.None:
                break;
            }

            if (id >= 0)
                m_updateTypeFlags[id] = flag;
        }


        public bool EnableMultiSamples { get; private set; }
        public int[] CurrentFaces { get; private set; }


        /// <summary>
        /// Does nothing until InitializeDevice has created the projected position manager.
        /// </summary>
        public void SetFroceUpdateToPosManager()
        {
            if (m_pPosManager != null)
                m_pPosManager.ForceUpdate = true;
        }

        /// <summary>
        /// Starts as Select. Because the setter returns early on an unchanged value, the
        /// constructor's assignment of Select runs none of the mode-switch code.
        /// </summary>
        private OperateModeType m_operateMode = OperateModeType.Select;

        /// <summary>
        /// The old mode's feature is switched off before the new mode's feature is switched on.
        /// Switching from WeightMapping to EditKnife, for example, sets Mapping.Enable to false,
        /// then EnableKnifeEdit to true and calls UpdateDraw. It then clears WeightColorOver and
        /// raises OperateModeChanged.
        /// </summary>
        public OperateModeType OperateMode
        {
            get { return m_operateMode; }
            set
            {
                if (m_operateMode == value)
                    return;

                var old = m_operateMode;
                switch (old)
                {
                case OperateModeType.WeightMapping:
                    Mapping.Enable = false;
                    break;
                case OperateModeType.EditKnife:
                    EnableKnifeEdit = false;
                    break;
                case OperateModeType.EditExtension:
                    EnableExtensionEdit = false;
                    break;
                }

                m_operateMode = value;
                switch (value)
                {
                case OperateModeType.WeightMapping:
                    Mapping.Enable = true;
                    break;
                case OperateModeType.EditKnife:
                    EnableKnifeEdit = true;
                    UpdateDraw();
                    break;
                case OperateModeType.EditExtension:
                    EnableExtensionEdit = true;
                    break;
                }

                // The vertex drawer only exists between InitializeDevice and ReleaseDevice, so the
                // weight-colour flag is set only while a device is up.
                if (Option_VertexEf != null)
                {
                    if (m_operateMode == OperateModeType.WeightMapping)
                        Option_VertexEf.WeightColorOver = true;
                    else
                        Option_VertexEf.WeightColorOver = false;
                }

                if (OperateModeChanged != null)
                    OperateModeChanged(this, EventArgs.Empty);
            }
        }
        public event EventHandler OperateModeChanged;

        public bool EnableEditDrag { get; set; }
        

        /// <summary>
        /// Built in InitializeDevice from the vertex, bone, body, joint and anchor drawers; the
        /// handler added at the end of the constructor resets it on request.
        /// </summary>
        protected ProjectedPosManager m_pPosManager;


        /// <summary>
        /// Wraps the single view in an array so that both constructors share one setup path.
        /// </summary>
        public PMXDraw(Form form, Control view)
            : this(form, new Control[] { view })
        { }
        /// <summary>
        /// Only the first control becomes ControlView and hosts the device, while the whole array
        /// goes to SetCameraParameter; an empty array fails at view[0]. InitializeDevice must still
        /// be called before drawing or before reading CC.
        /// </summary>
        public PMXDraw(Form form, Control[] view)
        {
            ControlForm = form;
            ControlView = view[0];
            ControlForm.FormClosing += new FormClosingEventHandler(FormEvent_FormClosing);

            // CameraPara has to be filled here, because InitializeDevice and RegisterEvent loop
            // over it later.
            SetCameraParameter(view);
            EnableCameraKeyEvent = true;


            Mapping = new WeightMapping();
            Mapping.EnableChanged += Event_Mapping_EnableChanged;
            Mapping.MappingModeChanged += new EventHandler(Event_Mapping_MappingModeChanged);
            Mapping.SprayProc += new EventHandler(Event_Mapping_SprayProc);
            WeightMapping_DirGradLineColor = Color.Yellow;
            ModelScale = 1;
            ColorType = PmxEditor.PmxModel.MaterialColorType.Diffuse;
            ShowState = ShowStateType.Solid;

            SolidWireOffsetZ = 0.001f;
            m_weightBoneIndices = new int[3];
            VertexIndexTable = new Dictionary<int, int>();

            EnableSelectObject = false;
            MultiSelect = true;
            OnlyFrontFaceSelect = true;
            PrimaryMoveBoneAtSelect = false;
            PhiSelectCancel = false;
            EnableMouseSelect = true;

            m_seq = new EditSequenceParameter();
            SequenceOrigin = new SequenceOriginData();
            SequenceFlags = new UpdateSequenceFlags();

            MirrorIndex = new MirrorIndexManager();

            m_preSelectBuf = new SelectedObjectBuffer();


            EnableHandleEdit = false;


            //Extension Edit
            m_exPara = new ExtensionEditParameter();
            ExtensionEdit_RunCreateFace = true;
            ExtensionEdit_BodySize = new Vector3(1, 1, 1);
            
            //Handle Edit
            InitializeHandleContext();

            //テクスチャモード設定
            UVLoop = true;
            UVRangeExpand = false;

            // Handle（操作ハンドル）初期化
            InitializeHandleEdit(ControlView);


            // The field already holds Select, so this assignment returns at once and raises no
            // OperateModeChanged.
            OperateMode = OperateModeType.Select;
            EnableEditDrag = true;

            
            // Resets the projected screen-position cache whenever an update asks for it; before a
            // device exists m_pPosManager is null and nothing happens.
            UpdatedModel += (sender, e) =>
            {
                if (e.PosManagerReset && m_pPosManager != null)
                    m_pPosManager.Reset();
            };
        }

        /// <summary>
        /// Calls ReleaseDevice first, so calling this again replaces every device object instead of
        /// leaking the old ones. Any exception is caught and shown as a warning dialog, which can
        /// leave the objects only partly built and the events unregistered.
        /// </summary>
        public virtual void InitializeDevice()
        {
            try
            {
                ReleaseDevice();

                m_manager = new D3DManager();
                m_manager.InitializeDevice(ControlView, D3DManager.DefaultParameter);
                
                m_manager.SetDefaultState();
                m_manager.BackColor = Color.White;
                // The near plane is at 1 and the far plane at 100000, with an aspect ratio of 1.0.
                m_manager.Camera.SetProjection(CameraParameter.DefaultFieldOfViewY_Degree, 1.0f, 100000.0f);
                m_manager.Ambient = Color.White;
                m_manager.SetLightDirection(new Vector3(-0.5f, -1f, 0.5f));
                m_manager.SetLightColor(new Color4(0.5f, 0.5f, 0.5f));

                InitializeCameras();
                ResetMultiAngle();

                m_axisPlaneXZ = new AxisPlane(m_manager.Direct3DDevice);
                m_axisPlaneXZ.PlaneRegion = AxisPlane.PlaneType.XZ;
                m_axisPlaneXZ.PlaneSize = 50f;
                m_axisPlaneXZ.GridSize = 5f;

                m_axis = new Axis(m_manager.Direct3DDevice);
                // Negating the Z length draws the Z axis toward negative Z.
                m_axis.LengthZ *= -1;

                // Acts only when multi-render and multi-camera are both on: target 1 shows the XY
                // plane, target 2 the ZY plane, and any other target XZ. The handler is attached
                // to the new manager, so a rebuild does not stack handlers on one object.
                m_manager.MultiRenderTargetChanged += (sender, e) =>
                {
                    if (!(m_manager.IsMultiRender && IsMultiCamera))
                        return;

                    if (m_manager.MultiRenderTarget == 1)
                        m_axisPlaneXZ.PlaneRegion = AxisPlane.PlaneType.XY;
                    else if (m_manager.MultiRenderTarget == 2)
                        m_axisPlaneXZ.PlaneRegion = AxisPlane.PlaneType.ZY;
                    else
                        m_axisPlaneXZ.PlaneRegion = AxisPlane.PlaneType.XZ;
                };


                // Must run before DrawVertexEffect is constructed, because that drawer is given
                // PmxModel.
                InitializeModel();
                Option_Bone = new DrawBone(m_manager);

                //頂点モーフ用
                TransformedVertex = new TransformedVertexTexture(m_manager);

                Option_VertexEf = new DrawVertexEffect(m_manager, PmxModel);
                CurrentFaces = new int[0];
                m_vertexIndexBackup = null;
                Option_SelectedFace = new DrawFace(m_manager);
                Option_SelectedFace.Enable = false;

                Option_Body = new DrawBody(m_manager);
                Option_Body.Enable = false;
                Option_Body.EnableSolid = false;

                Option_Joint = new DrawJoint(m_manager);
                Option_Joint.Enable = false;

                Option_Anchor = new DrawAnchor(m_manager);
                Option_Anchor.Enable = false;

                BoxFrame = new DrawFrame(m_manager);
                ArcFrame = new DrawArcFrame(m_manager);
                ArcFrame.Size = PMXDraw.DefaultArcSize;
                ArcFrame.LineColor = Color.Red;
                ArcFrame.Enable = false;

                HandleObject = new DrawHandleObject(m_manager);
                HandleObject.Enable = false;


                //マルチサンプリング
                InitializeMultiSamples();

                //座標投影値管理
                m_pPosManager = new ProjectedPosManager(Option_VertexEf,
                    Option_Bone, Option_Body, Option_Joint, Option_Anchor);


                //選択モードのデフォルトはBox型
                SelectMode = SelectModeType.Box;
                // Clears every selectable type and then enables vertices only, so vertex selection
                // is the starting state.
                SetAllEnableSelect(false);
                EnableSelect_Vertex = true;

                //ハンドルモード初期値
                HandleMode = HandleModeType.MRS_Move;


                // Must come last, because it calls RegisterDrawEvent on drawers that are null
                // until the lines above have run.
                RegisterEvent(true);

                if (InitializedDevice != null)
                    InitializedDevice(this, EventArgs.Empty);
            }
            catch (Exception exp)
            {
                // The dialog text adds the exception message on a new line after a fixed prefix.
                string mes = "Direct3D初始化失败了 - " + Environment.NewLine + exp.Message;
                MessageBox.Show(mes, "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Turns off rendering first so that no frame draws while objects are half disposed. The
        /// overlay drawers, axis, grid, effect drawing and model are released before the manager
        /// they were created from. Exceptions are swallowed. The finally block turns rendering back
        /// on only if the manager survived, which after a full release it has not.
        /// </summary>
        public virtual void ReleaseDevice()
        {
            try
            {
                if (m_manager != null)
                    m_manager.EnableRender = false;

                if (HandleObject != null)
                {
                    HandleObject.Dispose();
                    HandleObject = null;
                }
                if (ArcFrame != null)
                {
                    ArcFrame.Dispose();
                    ArcFrame = null;
                }
                if (BoxFrame != null)
                {
                    BoxFrame.Dispose();
                    BoxFrame = null;
                }
                if (TransformedVertex != null)
                {
                    TransformedVertex.Dispose();
                    TransformedVertex = null;
                }
                if (Option_VertexEf != null)
                {
                    Option_VertexEf.Dispose();
                    Option_VertexEf = null;
                }
                if (Option_SelectedFace != null)
                {
                    Option_SelectedFace.Dispose();
                    Option_SelectedFace = null;
                }
                if (Option_Anchor != null)
                {
                    Option_Anchor.Dispose();
                    Option_Anchor = null;
                }
                if (Option_Joint != null)
                {
                    Option_Joint.Dispose();
                    Option_Joint = null;
                }
                if (Option_Body != null)
                {
                    Option_Body.Dispose();
                    Option_Body = null;
                }
                if (Option_Bone != null)
                {
                    Option_Bone.Dispose();
                    Option_Bone = null;
                }
                if (m_axis != null)
                {
                    m_axis.Dispose();
                    m_axis = null;
                }
                if (m_axisPlaneXZ != null)
                {
                    m_axisPlaneXZ.Dispose();
                    m_axisPlaneXZ = null;
                }

                // Runs before the model is disposed, while PmxModel is still available.
                ReleaseEffectDraw();

                if (PmxModel != null)
                {
                    PmxModel.Dispose();
                    PmxModel = null;
                }

                if (m_manager != null)
                {
                    m_manager.Dispose();
                    m_manager = null;
                }
            }
            catch (Exception) { }
            finally
            {
                if (m_manager != null)
                    m_manager.EnableRender = true;
            }
        }

        /// <summary>
        /// PMXモデルを作成
        /// </summary>
        public void InitializeModel()
        {
            PmxModel = new PmxModelEf(m_manager, false, m_fxPath);
            PmxModel.SystemToonFolder = CommonParameterS.ToonPath;
            PmxModel.InitializeShadow(PmxEditorLib.Properties.Resources.texCopy, false);
        }

        /// <summary>
        /// Tries 4x multisampling and then 2x, and keeps the first one the device supports. If
        /// neither is supported, EnableMultiSamples stays false and SetMultiSample is never called.
        /// </summary>
        public void InitializeMultiSamples()
        {
            EnableMultiSamples = false;
            int quality;

            //４xMSAA
            if (m_manager.CheckDeviceMultiSamples(MultisampleType.FourSamples, out quality))
            {
                m_manager.SetMultiSample(MultisampleType.FourSamples);
                EnableMultiSamples = true;
                return;
            }

            //２xMSAA
            if (m_manager.CheckDeviceMultiSamples(MultisampleType.TwoSamples, out quality))
            {
                m_manager.SetMultiSample(MultisampleType.TwoSamples);
                EnableMultiSamples = true;
            }
        }

        /// <summary>
        /// 軸と平面を描画
        /// </summary>
        private void Event_DrawAxisAndPlane(object sender, D3DManager.RenderEventArgs e)
        {
            // Runs from BeforeScene inside its own BeginScene/EndScene pair, drawing the grid
            // first and then the axis. Any exception is swallowed so that a failed draw does not
            // break the frame.
            try
            {
                Manager.Direct3DDevice.BeginScene();
                m_axisPlaneXZ.Draw(this, EventArgs.Empty);
                m_axis.Draw(this, EventArgs.Empty);
                Manager.Direct3DDevice.EndScene();
            }
            catch (System.Exception) { }
        }

        /// <summary>
        /// With the default event behaviour, Draw handlers run in the order they were added, so the
        /// model is drawn first, the overlays next, PostDrawModel after them and DrawScreenTexture
        /// last. RegisteredEvent fires before DrawScreenTexture is added, so Draw handlers that
        /// listeners add in response run before it.
        /// </summary>
        private void RegisterEvent(bool flag)
        {
            if (flag)
            {
                // Each camera's wheel handler is added before Event_MouseWheel, so with the
                // default event behaviour the cameras react to a wheel turn first.
                for (int i = 0; i < CameraPara.Length; i++)
                    ControlForm.MouseWheel += CameraPara[i].CC.MouseWheel;
                ControlForm.MouseWheel += new MouseEventHandler(Event_MouseWheel);
                ControlForm.KeyDown += new KeyEventHandler(Event_Camera_KeyDown);

                m_manager.BeforeScene += new EventHandler<D3DManager.RenderEventArgs>(Event_DrawAxisAndPlane);
                m_manager.Draw += new EventHandler<D3DManager.RenderEventArgs>(DrawModel);
                m_manager.ResetUnload += new EventHandler(Event_DeviceUnload);
                m_manager.ResetLoad += new EventHandler(Event_DeviceLoad);

                Option_Body.RegisterDrawEvent(true);
                Option_Joint.RegisterDrawEvent(true);
                Option_Anchor.RegisterDrawEvent(true);
                Option_Bone.RegisterDrawEvent(true);
                Option_SelectedFace.RegisterDrawEvent(true);

                Manager.Draw += new EventHandler<D3DManager.RenderEventArgs>(Event_Option_VertexEf_Draw);
                BoxFrame.RegisterDrawEvent(true);
                ArcFrame.RegisterDrawEvent(true);
                HandleObject.RegisterDrawEvent(true);

                m_manager.Draw += new EventHandler<D3DManager.RenderEventArgs>(PostDrawModel);
                if (RegisteredEvent != null)
                    RegisteredEvent(this, EventArgs.Empty);

                m_manager.Draw += new EventHandler<D3DManager.RenderEventArgs>(DrawScreenTexture);
            }
            else
            {
                // Removing a newly built delegate works because delegates that share a target and
                // method compare as equal.
                ControlForm.MouseWheel -= new MouseEventHandler(Event_MouseWheel);
                for (int i = 0; i < CameraPara.Length; i++)
                    ControlForm.MouseWheel -= CameraPara[i].CC.MouseWheel;
                ControlForm.KeyDown -= new KeyEventHandler(Event_Camera_KeyDown);

                m_manager.BeforeScene -= new EventHandler<D3DManager.RenderEventArgs>(Event_DrawAxisAndPlane);
                m_manager.Draw -= new EventHandler<D3DManager.RenderEventArgs>(DrawModel);

                Option_Body.RegisterDrawEvent(false);
                Option_Joint.RegisterDrawEvent(false);
                Option_Anchor.RegisterDrawEvent(false);
                Option_Bone.RegisterDrawEvent(false);
                Option_SelectedFace.RegisterDrawEvent(false);

                Manager.Draw -= new EventHandler<D3DManager.RenderEventArgs>(Event_Option_VertexEf_Draw);
                BoxFrame.RegisterDrawEvent(false);
                ArcFrame.RegisterDrawEvent(false);
                HandleObject.RegisterDrawEvent(false);

                m_manager.Draw -= new EventHandler<D3DManager.RenderEventArgs>(PostDrawModel);
                if (UnRegisteredEvent != null)
                    UnRegisteredEvent(this, EventArgs.Empty);

                m_manager.Draw -= new EventHandler<D3DManager.RenderEventArgs>(DrawScreenTexture);
            }
        }

        /// <summary>
        /// Copies the inverse of OnlyFrontFaceSelect on every frame, so a change to that setting
        /// shows on the next draw. Any exception is swallowed.
        /// </summary>
        private void Event_Option_VertexEf_Draw(object sender, EventArgs e)
        {
            try
            {
                Option_VertexEf.FaceColorDraw_Both = !OnlyFrontFaceSelect;
                Option_VertexEf.Draw(true);
            }
            catch (System.Exception) { }
        }

        /// <summary>
        /// Subscribed to ResetUnload, but it releases nothing when the device is reset.
        /// </summary>
        private void Event_DeviceUnload(object sender, EventArgs e)
        {
        }
    }
}
