using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using PEPlugin.Pmd;
using PEPlugin.SDX;
using PEPlugin.View;
using PmxEditor;
using SlimDX;
using SlimDX.Direct3D9;

namespace PmxViewForm
{
    /// <summary>
    /// モデルビューの表示設定.<br/>
    /// 設定値(ViewSettingData)を持ち、描画(PMXDraw)とビューのツールバーへ反映する
    /// </summary>
    class PmxViewSetting : Form, IPEViewSettingConnector
    {
        /// <summary>
        /// Null until Initialize is called; InitializeView then only updates the toolbar.
        /// </summary>
        private PMXDraw m_draw = null;
        private ViewToolCtrl m_tool = null;
        /// <summary>
        /// Load and reset replace this whole object, so nothing may keep a reference to an older
        /// one. SettingItems reads it through the owner for this reason.
        /// </summary>
        private ViewSettingData m_data = new ViewSettingData();

        /// <summary>
        /// While the toolbar is being set from the settings, its CheckedChanged events are
        /// ignored.
        /// </summary>
        private bool m_toolUpdating = false;

        private TabControl tabSetting;

        /// <summary>
        /// 起動時・読込時の設定ファイル名(表示設定フォルダ内)
        /// </summary>
        public string ViewSetting_DefaultFileName { get; set; }

        /// <summary>
        /// 設定で決めたライト色(エフェクト描画で一時的に変えた色ではない)
        /// </summary>
        public Color InitialLightColor { get; private set; }

        public PmxViewSetting()
        {
            // This is a bare file name, which DefaultSettingPath puts inside the view-setting
            // folder.
            this.ViewSetting_DefaultFileName = "_PmxView.vdt";
            // This takes the light color from the defaults until a file is loaded.
            this.InitialLightColor = Color.FromArgb(m_data.LightColor);

            this.tabSetting = new TabControl();
            this.tabSetting.Dock = DockStyle.Fill;
            SettingItems items = new SettingItems(this);
            // The page order here is the index used by IPEViewSettingConnector.SelectedTabPage, so
            // reordering this list changes that index.
            foreach (string category in new string[] { SettingItems.CatShow, SettingItems.CatColor, SettingItems.CatLight, SettingItems.CatSize })
            {
                TabPage page = new TabPage(category);
                PropertyGrid grid = new PropertyGrid();
                grid.Dock = DockStyle.Fill;
                grid.ToolbarVisible = false;
                grid.PropertySort = PropertySort.NoSort;
                // Each grid shows only the properties whose Category attribute matches its page.
                grid.BrowsableAttributes = new AttributeCollection(new CategoryAttribute(category));
                grid.SelectedObject = items;
                // SettingItems setters only write the data, so this handler is what pushes a grid
                // edit to the draw and the toolbar.
                grid.PropertyValueChanged += (sender, e) => InitializeView();
                // Every page shows the same settings object, so a page re-reads it when shown.
                page.Enter += (sender, e) => grid.Refresh();
                page.Controls.Add(grid);
                this.tabSetting.TabPages.Add(page);
            }

            this.ClientSize = new Size(280, 380);
            this.Controls.Add(this.tabSetting);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "表示设定";

            // In every other case the window closes and the settings are written to the default
            // file.
            this.FormClosing += (sender, e) =>
            {
                // A user close while the view is still open only hides the window.
                if (e.CloseReason == CloseReason.UserClosing && this.Owner != null && this.Owner.Visible)
                {
                    e.Cancel = true;
                    this.Visible = false;
                    return;
                }
                // A failed save is ignored so that it never blocks closing.
                try { SaveViewSetting(DefaultSettingPath); }
                catch (Exception) { }
            };
        }

        /// <summary>
        /// 設定ファイルのパス
        /// </summary>
        private string DefaultSettingPath
        {
            get { return Path.Combine(CommonDataPath.ViewSettingFolder, this.ViewSetting_DefaultFileName); }
        }

        /// <summary>
        /// 設定を反映する描画
        /// </summary>
        public void Initialize(PMXDraw draw)
        {
            m_draw = draw;
        }

        /// <summary>
        /// ビューのツールバーの表示切替を設定に繋ぐ
        /// </summary>
        public void SetViewToolControl(ViewToolCtrl tool)
        {
            m_tool = tool;

            // Each button writes its flag and then calls InitializeView, which sets every button
            // again with m_toolUpdating raised.
            SetToolEvent(tool.TB_Bone, (v) => m_data.ShowBone = v);
            SetToolEvent(tool.TB_Vertex, (v) => m_data.ShowVertex = v);
            SetToolEvent(tool.TB_VertexS, (v) => m_data.ShowVertexS = v);
            SetToolEvent(tool.TB_BoneI, (v) => m_data.ShowBoneUV = v);
            SetToolEvent(tool.TB_FaceS, (v) => m_data.ShowFaceS = v);
            SetToolEvent(tool.TB_Normal, (v) => m_data.ShowNormal = v);
            SetToolEvent(tool.TB_NormalS, (v) => m_data.ShowNormalS = v);
            SetToolEvent(tool.TB_Body, (v) => m_data.ShowBody = v);
            SetToolEvent(tool.TB_SolidBody, (v) => m_data.ShowSolidBody = v);
            SetToolEvent(tool.TB_Joint, (v) => m_data.ShowJoint = v);
            SetToolEvent(tool.TB_FrontVertex, (v) => m_data.FrontVertex = v);
            SetToolEvent(tool.TB_Weight, (v) => m_data.WeightMapEnable = v);
            SetToolEvent(tool.TB_WeightOnly, (v) => m_data.WeightMapVertex = v);
            // The button stores 1 or 0, the same encoding that ColorBlending uses.
            SetToolEvent(tool.TB_ColorType, (v) => m_data.MaterialType = v ? 1 : 0);
            SetToolEvent(tool.TB_Edge, (v) => m_data.EdgeEnable = v);
            SetToolEvent(tool.TB_Axis, (v) => m_data.ShowAxis = v);
            SetToolEvent(tool.TB_SelfShadow, (v) => m_data.SelfShadow = v);
            SetToolEvent(tool.TB_FloorShadow, (v) => m_data.FloorShadow = v);
            SetToolEvent(tool.TB_PerseOff, (v) => m_data.PerseOff = v);
            SetToolEvent(tool.TB_Mode8_UVA_FixW1, (v) => m_data.UVAWFix1 = v);

            // Mode items react to Click rather than CheckedChanged, so UpdateToolControl's
            // CheckMode call does not fire them back.
            SetModeEvent(tool.TB_Mode1_Solid, PMXDraw.ShowStateType.Solid, -1);
            SetModeEvent(tool.TB_Mode2_Flat, PMXDraw.ShowStateType.Flat, -1);
            SetModeEvent(tool.TB_Mode3_Wire, PMXDraw.ShowStateType.WireFrame, -1);
            SetModeEvent(tool.TB_Mode4_EdgeWire, PMXDraw.ShowStateType.EdgeWire, -1);
            SetModeEvent(tool.TB_Mode5_SolidWire, PMXDraw.ShowStateType.SolidWire, -1);
            SetModeEvent(tool.TB_Mode6_Weight, PMXDraw.ShowStateType.Weight, -1);
            SetModeEvent(tool.TB_Mode6b_WeightType, PMXDraw.ShowStateType.WeightType, -1);
            SetModeEvent(tool.TB_Mode7_UV, PMXDraw.ShowStateType.UV, (int)PMXDraw.UVObjectType.UV);
            SetModeEvent(tool.TB_Mode8_UVA1, PMXDraw.ShowStateType.UVA, (int)PMXDraw.UVObjectType.UVA1XY);
            SetModeEvent(tool.TB_Mode8_UVA2, PMXDraw.ShowStateType.UVA, (int)PMXDraw.UVObjectType.UVA2XY);
            SetModeEvent(tool.TB_Mode8_UVA3, PMXDraw.ShowStateType.UVA, (int)PMXDraw.UVObjectType.UVA3XY);
            SetModeEvent(tool.TB_Mode8_UVA4, PMXDraw.ShowStateType.UVA, (int)PMXDraw.UVObjectType.UVA4XY);
        }

        /// <summary>
        /// ToolStripButton and ToolStripMenuItem each declare their own Checked and CheckedChanged,
        /// so each overload supplies the matching getter.
        /// </summary>
        private void SetToolEvent(ToolStripButton button, Action<bool> set)
        {
            SetToolEvent(button, () => button.Checked, set);
        }

        private void SetToolEvent(ToolStripMenuItem item, Action<bool> set)
        {
            SetToolEvent(item, () => item.Checked, set);
        }

        private void SetToolEvent(ToolStripItem item, Func<bool> get, Action<bool> set)
        {
            EventHandler handler = (sender, e) =>
            {
                // This guard stops UpdateToolControl's own Checked writes from writing the data
                // back and re-entering InitializeView.
                if (m_toolUpdating) return;
                set(get());
                InitializeView();
            };
            // Only the two overloads above call this, so the item is a menu item whenever it is
            // not a button.
            if (item is ToolStripButton) ((ToolStripButton)item).CheckedChanged += handler;
            else ((ToolStripMenuItem)item).CheckedChanged += handler;
        }

        /// <summary>
        /// uvObject: the UV set the mode shows, -1 for modes that keep the current one.
        /// </summary>
        private void SetModeEvent(ToolStripMenuItem item, PMXDraw.ShowStateType state, int uvObject)
        {
            item.Click += (sender, e) =>
            {
                m_data.ShowState = (int)state;
                // A value of -1 leaves the stored UV set unchanged.
                if (uvObject >= 0) m_data.UVAObject = uvObject;
                InitializeView();
            };
        }

        /// <summary>
        /// 設定を描画とツールバーへ反映する
        /// </summary>
        public void InitializeView()
        {
            // The toolbar is synced even when no draw is attached yet.
            UpdateToolControl();
            if (m_draw == null) return;

            m_draw.Manager.BackColor = Color.FromArgb(m_data.BackColor);
            m_draw.Manager.SetLightColor(new Color4(Color.FromArgb(m_data.LightColor)));
            m_draw.Manager.SetLightDirection(new Vector3(m_data.LightDirX, m_data.LightDirY, m_data.LightDirZ));

            // The draw options exist only once the view's device is set up.
            DrawVertexEffect ve = m_draw.Option_VertexEf;
            if (ve != null)
            {
                ve.EnableVertex = m_data.ShowVertex;
                ve.EnableSelectedVertex = m_data.ShowVertexS;
                ve.EnableNormal = m_data.ShowNormal;
                ve.EnableSelectedNormal = m_data.ShowNormalS;
                ve.VertexColor = Color.FromArgb(m_data.PointColor);
                ve.SelectedVertexColor = Color.FromArgb(m_data.PointSColor);
                ve.NormalColor = Color.FromArgb(m_data.NormalColor);
                ve.SelectedNormalColor = Color.FromArgb(m_data.NormalSColor);
                // Point size, normal length, bone, edge, shadows and projection are all skipped
                // while the vertex options are absent.
                m_draw.SetVertexPointSize(m_data.PointSize, false);
                m_draw.SetNormalLength(m_data.NormalLength, false);
                m_draw.Option_Bone.Enable = m_data.ShowBone;
                m_draw.PmxModel.EnableEdge = m_data.EdgeEnable;
                m_draw.PmxModel.ShowSelfShadow = m_data.SelfShadow;
                m_draw.PmxModel.ShowFloorShadow = m_data.FloorShadow;
                m_draw.PrimaryCC.Camera.OrthoProjection = m_data.PerseOff;
                // The camera is updated so that the projection change takes effect.
                m_draw.PrimaryCC.Update();
            }
            if (m_draw.Option_Body != null)
            {
                m_draw.Option_Body.Enable = m_data.ShowBody;
                m_draw.Option_Body.EnableSolid = m_data.ShowSolidBody;
                m_draw.Option_Body.SelectedColor = Color.FromArgb(m_data.BodySColor);
            }
            if (m_draw.Option_Joint != null)
            {
                m_draw.Option_Joint.Enable = m_data.ShowJoint;
                m_draw.Option_Joint.BoxSize = m_data.JointSize;
                m_draw.Option_Joint.SetColor(Color.FromArgb(m_data.JointSColor));
            }

            m_draw.GridSize = m_data.GridSize;
            m_draw.EnableAxis = m_data.ShowAxis;
            m_draw.EnableWeightOnly = m_data.WeightMapVertex;
            // Both values are cast without a range check, so the file or the caller must keep them
            // valid.
            m_draw.UVAObject = (PMXDraw.UVObjectType)m_data.UVAObject;
            m_draw.ShowState = (PMXDraw.ShowStateType)m_data.ShowState;

            // This redraws once, after every option has been applied.
            m_draw.UpdateDraw();
        }

        /// <summary>
        /// ツールバーのチェックを設定に合わせる
        /// </summary>
        private void UpdateToolControl()
        {
            if (m_tool == null) return;

            // The finally block always clears the flag, even if setting a control throws.
            m_toolUpdating = true;
            try
            {
                m_tool.TB_Bone.Checked = m_data.ShowBone;
                m_tool.TB_Vertex.Checked = m_data.ShowVertex;
                m_tool.TB_VertexS.Checked = m_data.ShowVertexS;
                m_tool.TB_BoneI.Checked = m_data.ShowBoneUV;
                m_tool.TB_FaceS.Checked = m_data.ShowFaceS;
                m_tool.TB_Normal.Checked = m_data.ShowNormal;
                m_tool.TB_NormalS.Checked = m_data.ShowNormalS;
                m_tool.TB_Body.Checked = m_data.ShowBody;
                m_tool.TB_SolidBody.Checked = m_data.ShowSolidBody;
                m_tool.TB_Joint.Checked = m_data.ShowJoint;
                m_tool.TB_FrontVertex.Checked = m_data.FrontVertex;
                m_tool.TB_Weight.Checked = m_data.WeightMapEnable;
                m_tool.TB_WeightOnly.Checked = m_data.WeightMapVertex;
                m_tool.TB_ColorType.Checked = m_data.MaterialType != 0;
                m_tool.TB_Edge.Checked = m_data.EdgeEnable;
                m_tool.TB_Axis.Checked = m_data.ShowAxis;
                m_tool.TB_SelfShadow.Checked = m_data.SelfShadow;
                m_tool.TB_FloorShadow.Checked = m_data.FloorShadow;
                m_tool.TB_PerseOff.Checked = m_data.PerseOff;
                m_tool.TB_Mode8_UVA_FixW1.Checked = m_data.UVAWFix1;

                // Any ShowState not listed below checks the Solid mode.
                ViewToolCtrl.TB_ModeType mode = ViewToolCtrl.TB_ModeType.Mode1_Solid;
                switch ((PMXDraw.ShowStateType)m_data.ShowState)
                {
                    case PMXDraw.ShowStateType.Solid: mode = ViewToolCtrl.TB_ModeType.Mode1_Solid; break;
                    case PMXDraw.ShowStateType.Flat: mode = ViewToolCtrl.TB_ModeType.Mode2_Flat; break;
                    case PMXDraw.ShowStateType.WireFrame: mode = ViewToolCtrl.TB_ModeType.Mode3_Wire; break;
                    case PMXDraw.ShowStateType.EdgeWire: mode = ViewToolCtrl.TB_ModeType.Mode4_EdgeWire; break;
                    case PMXDraw.ShowStateType.SolidWire: mode = ViewToolCtrl.TB_ModeType.Mode5_SolidWire; break;
                    case PMXDraw.ShowStateType.Weight: mode = ViewToolCtrl.TB_ModeType.Mode6_Weight; break;
                    case PMXDraw.ShowStateType.WeightType: mode = ViewToolCtrl.TB_ModeType.Mode6b_WeightType; break;
                    case PMXDraw.ShowStateType.UV: mode = ViewToolCtrl.TB_ModeType.Mode7_UV; break;
                    // This relies on the four UVA modes following Mode8_UVA1 in order. For
                    // example, UVAObject 5 gives (5-1)/2 = 2, the third UVA item. A value of 9
                    // gives 4, which is clamped to 3, and values below 1 give 0.
                    case PMXDraw.ShowStateType.UVA: mode = ViewToolCtrl.TB_ModeType.Mode8_UVA1 + Math.Max(0, Math.Min(3, (m_data.UVAObject - 1) / 2)); break;
                }
                m_tool.CheckMode(mode);
            }
            finally
            {
                m_toolUpdating = false;
            }
        }

        /// <summary>
        /// 設定ファイルがあれば読み込んで反映する
        /// </summary>
        public void LoadDefaultSetting()
        {
            string path = DefaultSettingPath;
            // With no file, the current data stays as it is. A load failure is not reported here.
            if (File.Exists(path))
            {
                LoadViewSetting(path);
            }
        }

        #region IPEViewSettingConnector

        /// <summary>
        /// Direct3D 9's 16-sample type (D3DMULTISAMPLE_16_SAMPLES), which the stand-in enum does not name.
        /// </summary>
        private const MultisampleType SixteenSamples = (MultisampleType)16;

        int IPEViewSettingConnector.SelectedTabPage
        {
            get { return this.tabSetting.SelectedIndex; }
            set { this.tabSetting.SelectedIndex = value; }
        }

        Color IPEViewSettingConnector.BackColor
        {
            get { return Color.FromArgb(m_data.BackColor); }
            // Colors are stored as ARGB ints, so alpha is kept.
            set { m_data.BackColor = value.ToArgb(); InitializeView(); }
        }

        Color IPEViewSettingConnector.AmbientColor
        {
            get { return Color.FromArgb(m_data.AmbientColor); }
            set { m_data.AmbientColor = value.ToArgb(); InitializeView(); }
        }

        Color IPEViewSettingConnector.LightColor
        {
            get { return Color.FromArgb(m_data.LightColor); }
            set { m_data.LightColor = value.ToArgb(); InitializeView(); }
        }

        IPEVector3 IPEViewSettingConnector.LightDirection
        {
            get { return new V3(m_data.LightDirX, m_data.LightDirY, m_data.LightDirZ); }
            set
            {
                m_data.LightDirX = value.X;
                m_data.LightDirY = value.Y;
                m_data.LightDirZ = value.Z;
                InitializeView();
            }
        }

        void IPEViewSettingConnector.InitializeLight()
        {
            // Only the ambient color, the light color and the light direction return to their
            // defaults. All other settings stay.
            ViewSettingData def = new ViewSettingData();
            m_data.AmbientColor = def.AmbientColor;
            m_data.LightColor = def.LightColor;
            m_data.LightDirX = def.LightDirX;
            m_data.LightDirY = def.LightDirY;
            m_data.LightDirZ = def.LightDirZ;
            // The light color from the reset becomes the new reference color.
            this.InitialLightColor = Color.FromArgb(m_data.LightColor);
            InitializeView();
        }

        bool IPEViewSettingConnector.Visible_Bone { get { return m_data.ShowBone; } set { m_data.ShowBone = value; InitializeView(); } }
        bool IPEViewSettingConnector.Visible_Vertex { get { return m_data.ShowVertex; } set { m_data.ShowVertex = value; InitializeView(); } }
        bool IPEViewSettingConnector.Visible_SelectedVertex { get { return m_data.ShowVertexS; } set { m_data.ShowVertexS = value; InitializeView(); } }
        bool IPEViewSettingConnector.Visible_UnvisibleVertex { get { return m_data.FrontVertex; } set { m_data.FrontVertex = value; InitializeView(); } }
        bool IPEViewSettingConnector.Visible_SelectedFace { get { return m_data.ShowFaceS; } set { m_data.ShowFaceS = value; InitializeView(); } }
        bool IPEViewSettingConnector.Visible_Normal { get { return m_data.ShowNormal; } set { m_data.ShowNormal = value; InitializeView(); } }
        bool IPEViewSettingConnector.Visible_SelectedNormal { get { return m_data.ShowNormalS; } set { m_data.ShowNormalS = value; InitializeView(); } }
        bool IPEViewSettingConnector.Visible_Body { get { return m_data.ShowBody; } set { m_data.ShowBody = value; InitializeView(); } }
        bool IPEViewSettingConnector.Visible_SolidBody { get { return m_data.ShowSolidBody; } set { m_data.ShowSolidBody = value; InitializeView(); } }
        bool IPEViewSettingConnector.Visible_Joint { get { return m_data.ShowJoint; } set { m_data.ShowJoint = value; InitializeView(); } }
        bool IPEViewSettingConnector.Visible_WeightMap { get { return m_data.WeightMapEnable; } set { m_data.WeightMapEnable = value; InitializeView(); } }
        bool IPEViewSettingConnector.OnlyWeighting { get { return m_data.WeightMapVertex; } set { m_data.WeightMapVertex = value; InitializeView(); } }

        Color IPEViewSettingConnector.NonWeightingVertexColor
        {
            get { return Color.FromArgb(m_data.WeightMapOutColor); }
            set { m_data.WeightMapOutColor = value.ToArgb(); InitializeView(); }
        }

        float IPEViewSettingConnector.ModelSize { get { return m_data.ViewSize; } set { m_data.ViewSize = value; InitializeView(); } }
        float IPEViewSettingConnector.Perspective { get { return m_data.ViewY; } set { m_data.ViewY = value; InitializeView(); } }

        AntiAliasingType IPEViewSettingConnector.AAType
        {
            get
            {
                // Sample counts other than 2, 4, 8 and 16 read as None.
                switch (m_data.MultiSamples)
                {
                    case MultisampleType.TwoSamples: return AntiAliasingType.x2;
                    case MultisampleType.FourSamples: return AntiAliasingType.x4;
                    case MultisampleType.EightSamples: return AntiAliasingType.x8;
                    case SixteenSamples: return AntiAliasingType.x16;
                    default: return AntiAliasingType.None;
                }
            }
            set
            {
                // This is only stored and saved. InitializeView reads no sample count.
                switch (value)
                {
                    case AntiAliasingType.x2: m_data.MultiSamples = MultisampleType.TwoSamples; break;
                    case AntiAliasingType.x4: m_data.MultiSamples = MultisampleType.FourSamples; break;
                    case AntiAliasingType.x8: m_data.MultiSamples = MultisampleType.EightSamples; break;
                    case AntiAliasingType.x16: m_data.MultiSamples = SixteenSamples; break;
                    default: m_data.MultiSamples = MultisampleType.None; break;
                }
            }
        }

        /// <summary>
        /// Any nonzero MaterialType reads as blending, and writing stores 1 or 0.
        /// </summary>
        bool IPEViewSettingConnector.ColorBlending { get { return m_data.MaterialType != 0; } set { m_data.MaterialType = value ? 1 : 0; InitializeView(); } }

        PEPlugin.View.FillMode IPEViewSettingConnector.FillMode
        {
            get
            {
                // Weight, UV and the other states with no fill mode report as Solid.
                switch ((PMXDraw.ShowStateType)m_data.ShowState)
                {
                    case PMXDraw.ShowStateType.Flat: return PEPlugin.View.FillMode.Flat;
                    case PMXDraw.ShowStateType.WireFrame: return PEPlugin.View.FillMode.WireFrame;
                    case PMXDraw.ShowStateType.EdgeWire: return PEPlugin.View.FillMode.WirePlus;
                    case PMXDraw.ShowStateType.SolidWire: return PEPlugin.View.FillMode.Wire2;
                    default: return PEPlugin.View.FillMode.Solid;
                }
            }
            set
            {
                // Unlisted fill modes set Solid. UVAObject is left unchanged.
                PMXDraw.ShowStateType state = PMXDraw.ShowStateType.Solid;
                switch (value)
                {
                    case PEPlugin.View.FillMode.Flat: state = PMXDraw.ShowStateType.Flat; break;
                    case PEPlugin.View.FillMode.WireFrame: state = PMXDraw.ShowStateType.WireFrame; break;
                    case PEPlugin.View.FillMode.WirePlus: state = PMXDraw.ShowStateType.EdgeWire; break;
                    case PEPlugin.View.FillMode.Wire2: state = PMXDraw.ShowStateType.SolidWire; break;
                }
                m_data.ShowState = (int)state;
                InitializeView();
            }
        }

        float IPEViewSettingConnector.VertexPointSize { get { return m_data.PointSize; } set { m_data.PointSize = value; InitializeView(); } }
        Color IPEViewSettingConnector.VertexPointColor { get { return Color.FromArgb(m_data.PointColor); } set { m_data.PointColor = value.ToArgb(); InitializeView(); } }
        Color IPEViewSettingConnector.SelectedVertexPointColor { get { return Color.FromArgb(m_data.PointSColor); } set { m_data.PointSColor = value.ToArgb(); InitializeView(); } }
        float IPEViewSettingConnector.NormalLength { get { return m_data.NormalLength; } set { m_data.NormalLength = value; InitializeView(); } }
        Color IPEViewSettingConnector.NormalColor { get { return Color.FromArgb(m_data.NormalColor); } set { m_data.NormalColor = value.ToArgb(); InitializeView(); } }
        Color IPEViewSettingConnector.SelectedNormalColor { get { return Color.FromArgb(m_data.NormalSColor); } set { m_data.NormalSColor = value.ToArgb(); InitializeView(); } }
        float IPEViewSettingConnector.JointPointSize { get { return m_data.JointSize; } set { m_data.JointSize = value; InitializeView(); } }

        ToonType IPEViewSettingConnector.ToonType
        {
            // This is cast without a check, so ToonMode holds the raw enum value.
            get { return (ToonType)m_data.ToonMode; }
            set { m_data.ToonMode = (int)value; InitializeView(); }
        }

        bool IPEViewSettingConnector.Edge { get { return m_data.EdgeEnable; } set { m_data.EdgeEnable = value; InitializeView(); } }
        float IPEViewSettingConnector.EdgeSize { get { return m_data.EdgeSize; } set { m_data.EdgeSize = value; InitializeView(); } }

        /// <summary>
        /// 既定値に戻す
        /// </summary>
        public void InitializeViewSetting()
        {
            // The grids read the new object through SettingItems.D, and each page refreshes when
            // entered.
            m_data = new ViewSettingData();
            this.InitialLightColor = Color.FromArgb(m_data.LightColor);
            InitializeView();
        }

        /// <summary>
        /// 設定ファイルを読み込んで反映する
        /// </summary>
        public bool LoadViewSetting(string path)
        {
            try
            {
                XmlSerializer xs = new XmlSerializer(typeof(ViewSettingData));
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    // m_data is replaced only when Deserialize completes. On a missing file or bad
                    // XML the old data stays and false is returned.
                    m_data = (ViewSettingData)xs.Deserialize(fs);
                }
                this.InitialLightColor = Color.FromArgb(m_data.LightColor);
                InitializeView();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 設定をファイルへ保存する
        /// </summary>
        public void SaveViewSetting(string path)
        {
            XmlSerializer xs = new XmlSerializer(typeof(ViewSettingData));
            // FileMode.Create truncates an existing file. Exceptions go to the caller.
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                xs.Serialize(fs, m_data);
            }
        }

        #endregion

        /// <summary>
        /// 設定窓で編集する項目(PropertyGridに出す)
        /// </summary>
        private class SettingItems
        {
            public const string CatShow = "显示";
            public const string CatColor = "颜色";
            public const string CatLight = "光源";
            public const string CatSize = "尺寸";

            private PmxViewSetting m_owner;
            /// <summary>
            /// This reads the owner's current data on every access, so a loaded or reset object is
            /// picked up.
            /// </summary>
            private ViewSettingData D { get { return m_owner.m_data; } }

            public SettingItems(PmxViewSetting owner)
            {
                m_owner = owner;
            }

            [Category(CatShow)] public bool Bone { get { return D.ShowBone; } set { D.ShowBone = value; } }
            [Category(CatShow)] public bool Vertex { get { return D.ShowVertex; } set { D.ShowVertex = value; } }
            [Category(CatShow)] public bool SelectedVertex { get { return D.ShowVertexS; } set { D.ShowVertexS = value; } }
            [Category(CatShow)] public bool FrontVertex { get { return D.FrontVertex; } set { D.FrontVertex = value; } }
            [Category(CatShow)] public bool SelectedFace { get { return D.ShowFaceS; } set { D.ShowFaceS = value; } }
            [Category(CatShow)] public bool Normal { get { return D.ShowNormal; } set { D.ShowNormal = value; } }
            [Category(CatShow)] public bool SelectedNormal { get { return D.ShowNormalS; } set { D.ShowNormalS = value; } }
            [Category(CatShow)] public bool Body { get { return D.ShowBody; } set { D.ShowBody = value; } }
            [Category(CatShow)] public bool SolidBody { get { return D.ShowSolidBody; } set { D.ShowSolidBody = value; } }
            [Category(CatShow)] public bool Joint { get { return D.ShowJoint; } set { D.ShowJoint = value; } }
            [Category(CatShow)] public bool Axis { get { return D.ShowAxis; } set { D.ShowAxis = value; } }
            [Category(CatShow)] public bool Edge { get { return D.EdgeEnable; } set { D.EdgeEnable = value; } }

            [Category(CatColor)] public Color BackColor { get { return Color.FromArgb(D.BackColor); } set { D.BackColor = value.ToArgb(); } }
            [Category(CatColor)] public Color VertexColor { get { return Color.FromArgb(D.PointColor); } set { D.PointColor = value.ToArgb(); } }
            [Category(CatColor)] public Color SelectedVertexColor { get { return Color.FromArgb(D.PointSColor); } set { D.PointSColor = value.ToArgb(); } }
            [Category(CatColor)] public Color NormalColor { get { return Color.FromArgb(D.NormalColor); } set { D.NormalColor = value.ToArgb(); } }
            [Category(CatColor)] public Color SelectedNormalColor { get { return Color.FromArgb(D.NormalSColor); } set { D.NormalSColor = value.ToArgb(); } }
            [Category(CatColor)] public Color SelectedBodyColor { get { return Color.FromArgb(D.BodySColor); } set { D.BodySColor = value.ToArgb(); } }
            [Category(CatColor)] public Color SelectedJointColor { get { return Color.FromArgb(D.JointSColor); } set { D.JointSColor = value.ToArgb(); } }

            [Category(CatLight)] public Color LightColor
            {
                get { return Color.FromArgb(D.LightColor); }
                // Editing here also moves InitialLightColor, which the connector's LightColor
                // setter does not.
                set { D.LightColor = value.ToArgb(); m_owner.InitialLightColor = value; }
            }
            /// <summary>
            /// The direction components are stored as entered, with no normalization.
            /// </summary>
            [Category(CatLight)] public float LightDirX { get { return D.LightDirX; } set { D.LightDirX = value; } }
            [Category(CatLight)] public float LightDirY { get { return D.LightDirY; } set { D.LightDirY = value; } }
            [Category(CatLight)] public float LightDirZ { get { return D.LightDirZ; } set { D.LightDirZ = value; } }

            [Category(CatSize)] public float VertexSize { get { return D.PointSize; } set { D.PointSize = value; } }
            [Category(CatSize)] public float NormalLength { get { return D.NormalLength; } set { D.NormalLength = value; } }
            [Category(CatSize)] public float JointSize { get { return D.JointSize; } set { D.JointSize = value; } }
            [Category(CatSize)] public float GridSize { get { return D.GridSize; } set { D.GridSize = value; } }
        }
    }
}
