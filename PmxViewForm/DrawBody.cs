/*
 * Shows every rigid body of a PMX model in two forms: as a wireframe line model and as a
 * translucent solid mesh. It also shows a coordinate axis for each selected body and supports
 * picking bodies with a ray. SetPMX calls Initialize, which rebuilds all per-body arrays (solid
 * objects, solid meshes, axes, world matrices, visibility) so that index i refers to body i of
 * BodyList. After that, SetSelectedBody changes colours, transparency and axis visibility for
 * chosen indices. UpdateBodyPose moves the existing models after body positions or rotations
 * change. Draw first renders the solids with depth testing and directional light turned off, then
 * renders the wireframes filtered by Visible.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SlimDX;
using SlimDX.Direct3D9;
using System.Drawing;
using PmxLib;
using PmxEditor;
using SDXLib;

namespace PmxViewForm
{
    /// <summary>PMXの剛体を表示し、剛体を弄れるようにするオプション</summary>
    class DrawBody : DrawOption, IDisposable
    {
        /// <summary>
        /// Initialize adds one line model per Sphere, Box or Capsule body, in body order. Manager
        /// index i therefore matches body i as long as every body has one of those kinds.
        /// </summary>
        LineModelsDrawManager m_lineManager;
        /// <summary>選択されている剛体のindex</summary>
        int[] m_selectedIndex = new int[0];
        /// <summary>
        /// One world matrix per body, built from the body's rotation and position. The line models
        /// and the axes are placed with it.
        /// </summary>
        Matrix[] m_initializeWorld;

        // 色
        public Color StaticBodyColor { get; set; }
        public Color DynamicBodyColor { get; set; }
        public Color DynamicWithBodyColor { get; set; }
        public Color SelectedColor { get; set; }
        /// <summary>
        /// Returns the stored selection array itself, the same reference passed to SetSelectedBody.
        /// </summary>
        public int[] SelectedIndices { get { return m_selectedIndex; } }
        public int BodyCount { get { return m_lineManager.Count; } }
        public PmxModel[] SolidObject { get; private set; }
        public PmxS[] SolidPmx { get; private set; }
        /// <summary>
        /// Diffuse alpha of an unselected solid; selected solids use SelectedSolidAlphaRate
        /// instead.
        /// </summary>
        public float SolidAlphaRate = 0.6f;
        public float SelectedSolidAlphaRate = 0.9f;


        #region 中を塗ったもの
        /// <summary>
        /// Template meshes for the three shapes, loaded from embedded resources on first use and
        /// kept. CreateSolidBody builds each body's own PmxS from one of them.
        /// </summary>
        PmxS m_boxPmx;
        PmxS m_spherePmx;
        PmxS m_capsulePmx;

        /// <summary>
        /// The resource stream is read once into the cached model and then disposed.
        /// </summary>
        PmxS BoxPmx { get { if (m_boxPmx == null)
                            { m_boxPmx = new PmxS();
                                Stream s = new System.IO.MemoryStream(PmxEditor.Properties.Resources.box1);
                                m_boxPmx.FromStreamEx(s);
                                s.Dispose();
                            } return m_boxPmx; } }
        PmxS SpherePmx { get { if (m_spherePmx == null)
                                {   m_spherePmx = new PmxS();
                                    Stream s = new System.IO.MemoryStream(PmxEditor.Properties.Resources.sphere1);
                                    m_spherePmx.FromStreamEx(s);
                                    s.Dispose();
                                } return m_spherePmx; }
        }
        PmxS CapsulePmx { get { if (m_capsulePmx == null)
                                { m_capsulePmx = new PmxS();
                                    Stream s = new System.IO.MemoryStream(PmxEditor.Properties.Resources.capsule1);
                                    m_capsulePmx.FromStreamEx(s);
                                    s.Dispose();
                                } return m_capsulePmx; }
        }
        bool m_enableSolid;
        event EventHandler m_enableSolidChanged;
        public bool EnableSolid
        {
            get { return m_enableSolid; }
            set
            {
                // The change event fires on every set, even when the value is unchanged.
                m_enableSolid = value;
                if (m_enableSolidChanged != null)
                {
                    m_enableSolidChanged.Invoke(this, EventArgs.Empty);
                }
            }
        }
        public event EventHandler EnableSolidChanged
        {
            add { m_enableSolidChanged += value; }
            remove { m_enableSolidChanged -= value; }
        }
        #endregion

        #region 座標軸関連
        /// <summary>
        /// Length of each body's axis. Setting a different value rebuilds all axes; setting the
        /// same value does nothing.
        /// </summary>
        float m_axLength = 2.0f;

        LineAxis[] m_axis;

        public float AxisLength
        {
            get { return m_axLength; }
            set
            {
                if (m_axLength == value)
                { return; }
                m_axLength = value;
                InitializeAxis();
            }
        }
        #endregion

        /// <summary>
        /// One visibility flag per body, in body order. It controls both the solid and the line
        /// drawing of that body.
        /// </summary>
        public bool[] Visible { get; private set; }

        public IEnumerable<int> EnumVisible(bool flag=true)
        {
            // Yields the indices whose flag equals the argument. For example, Visible
            // {true,false,true} yields 0 and 2 for true and 1 for false.
            for (int i = 0; i < this.Visible.Length; ++i)
            {
                if (this.Visible[i] != flag) { continue; }
                yield return i;
            }
        }

        /// <summary>リソースを開放する</summary>
        private void ReleaseAxis()
        {
            // Disposes and nulls each axis but keeps the array and its length.
            for (int i = 0; i < m_axis.Length; ++i)
            {
                if (m_axis[i] != null)
                {
                    m_axis[i].Dispose();
                    m_axis[i] = null;
                }
            }
        }

        /// <summary>
        /// Starts with empty arrays so that Draw, selection and ray queries work before any model
        /// is set.
        /// </summary>
        public DrawBody(D3DManager manager) : base(manager)
        {
            m_lineManager = new LineModelsDrawManager(manager);
            this.SolidPmx = new PmxS[0];
            this.SolidObject = new PmxModelEf[0];
            this.Visible = new bool[0];
            this.StaticBodyColor = System.Drawing.Color.GreenYellow;
            this.DynamicBodyColor = System.Drawing.Color.DarkOrange;
            this.DynamicWithBodyColor = System.Drawing.Color.Yellow;
            this.SelectedColor = System.Drawing.Color.Red;
            m_axis = new LineAxis[0];
            this.EnableSolid = true;
        }

        public override void SetPMX(PmxS pmx)
        {
            base.SetPMX(pmx);
            // Every new model rebuilds all line models, solids, axes and visibility from scratch.
            this.Initialize();
        }

        public void Initialize()
        {
            m_lineManager.Clear();

            // Without a model, an empty PmxS is set, so the body count is zero and every array
            // becomes empty.
            if (m_pmx == null)
            { base.SetPMX(new PmxS()); }
            int n = m_pmx.BodyList.Count;
            
            m_initializeWorld = new Matrix[n];

            // The previous solid objects are disposed before the arrays are replaced with ones
            // sized to the new body count.
            for (int i = 0; i < this.SolidObject.Length; ++i)
            {
                if (this.SolidObject[i] != null)
                {
                    this.SolidObject[i].Dispose();
                    this.SolidObject[i] = null;
                }
            }
            this.SolidObject = new PmxModel[n];
            this.SolidPmx = new PmxS[n];
            for (int i = 0; i < n; ++i)
            {
                var body = this.m_pmx.BodyList[i];
                Color col = GetBodyColor(body);

                // 線を描く。
                switch (body.BoxType)
                {
                    case PmxLib.PmxBody.BoxKind.Sphere:
                        var m1 = m_lineManager.CreateSphere();
                        this.SetLineModelParameter(m1, i, col);
                        break;
                    case PmxLib.PmxBody.BoxKind.Box:
                        var m2 = m_lineManager.CreateBox();
                        this.SetLineModelParameter(m2, i, col);
                        break;
                    case PmxLib.PmxBody.BoxKind.Capsule:
                        var m3 = m_lineManager.CreateCapsule();
                        this.SetLineModelParameter(m3, i, col);
                        break;
                }

                // ソリッドを描く
                this.SolidObject[i] = this.CreateSolidBody(body, out this.SolidPmx[i]);
            }
            
            // Must run after SolidObject is resized because the axis count follows
            // SolidObject.Length. It must also run before SetSelectedBody, which enables axes by
            // index.
            InitializeAxis();

            // 見えるかどうかへの反映(増えていたら新規。)
            InitializeVisible(n);

            //選択状態への反映
            this.SetSelectedBody(this.m_selectedIndex);
        }

        /// <summary>
        /// Rebuilds one axis per solid body with the current length and keeps each old axis's
        /// Enable flag by index. For example, if 3 axes had index 1 enabled and 5 are rebuilt,
        /// index 1 stays enabled while indices 3 and 4 keep LineAxis's own default.
        /// </summary>
        public void InitializeAxis()
        {
            // 変数退避
            bool[] tmpFlag = new bool[m_axis.Length];
            for (int i = 0; i < tmpFlag.Length; ++i)
            {
                tmpFlag[i] = m_axis == null ? false : m_axis[i].Enable;
            }
            
            this.ReleaseAxis();
            this.m_axis = new LineAxis[this.SolidObject.Length];
            for (int i = 0; i < this.SolidObject.Length; ++i)
            {
                this.m_axis[i] = new LineAxis(m_lineManager.Manager.Direct3DDevice);
                this.m_axis[i].InitializeAxis(this.m_axLength);
            }

            // 変数復元
            var len = System.Math.Min(m_axis.Length, tmpFlag.Length);
            for (int i = 0; i < len; ++i)
            {
                m_axis[i].Enable = tmpFlag[i];
            }
        }

        /// <summary>色の取得</summary>
        /// <param name="body">剛体</param>
        /// <returns>色</returns>
        private Color GetBodyColor(PmxBody body)
        {
            // A mode outside the three known ones is drawn white.
            Color rt = Color.White;
            switch (body.Mode)
            {
                case PmxBody.ModeType.Static:
                    rt = StaticBodyColor;
                    break;
                case PmxBody.ModeType.Dynamic:
                    rt = DynamicBodyColor;
                    break;
                case PmxBody.ModeType.DynamicWithBone:
                    rt = DynamicWithBodyColor;
                    break;
                default:
                    break;
            }
            return rt;
        }
        /// <summary>見えるかどうかを初期化</summary>
        /// <param name="len">長さ</param>
        private void InitializeVisible(int len)
        {
            // Runs only when the body count changes. Existing flags are kept by index and new
            // entries start visible. For example, {false,true} grown to 3 becomes
            // {false,true,true}, and shrunk to 1 becomes {false}.
            if (Visible.Length != len)
            {
                bool[] tmp = new bool[len];
                for (int i = 0; i < len; ++i) { tmp[i] = true; }
                for (int i = 0, m = System.Math.Min(Visible.Length, len); i < m; ++i) { tmp[i] = this.Visible[i]; }
                Visible = tmp;
            }
        }
        /// <summary>線の形の剛体のパラメータをセットする</summary>
        /// <param name="lineModel">セットするモデル</param>
        /// <param name="bodyIndex">剛体のインデックス</param>
        /// <param name="col">色</param>
        /// <returns>生成したモデルの参照</returns>
        private PrimitiveLineModel SetLineModelParameter(PrimitiveLineModel lineModel, int bodyIndex, Color col)
        {
            // Reshapes an existing line model for the body's kind. If the given model is of a
            // different class, it is disposed and a new one of the right class is built. The
            // result is null for any other kind; otherwise the lineModel argument is returned.
            var body = this.m_pmx.BodyList[bodyIndex];
            PrimitiveLineModel rt = null;
            var org = new Vector3(0, 0, 0);
            switch (body.BoxType)
            {
                case PmxLib.PmxBody.BoxKind.Sphere:
                    var sl = lineModel as LineSphere;
                    if (sl == null)
                    {
                        lineModel.Dispose();
                        sl = new LineSphere(this.Manager.Direct3DDevice);
                    }
                    // Sphere of radius BoxSize.X; the four counts set the wireframe's
                    // tessellation. The shape is built at the origin and placed only through
                    // WorldTransform.
                    sl.CreateSphere(body.BoxSize.X, 32, 32, 8, 8, org, col);
                    rt = sl;
                    break;
                case PmxLib.PmxBody.BoxKind.Box:
                    var bl = lineModel as LineBox;
                    if (bl == null)
                    {
                        lineModel.Dispose();
                        bl = new LineBox(this.Manager.Direct3DDevice);
                    }
                    // BoxSize holds half extents, so each is doubled. For example, BoxSize
                    // (1,2,0.5) gives a 2x4x1 box.
                    bl.CreateBox(body.BoxSize.X * 2.0f, body.BoxSize.Y * 2.0f, body.BoxSize.Z * 2.0f, org, col);
                    rt = bl;
                    break;
                case PmxLib.PmxBody.BoxKind.Capsule:
                    var cl = lineModel as LineCapsule;
                    if (cl == null)
                    {
                        lineModel.Dispose();
                        cl = new LineCapsule(this.Manager.Direct3DDevice);
                    }
                    // A capsule uses BoxSize.X as radius and BoxSize.Y as its length.
                    cl.CreateCapsule(body.BoxSize.X, body.BoxSize.Y, 32, 16, 8, 4, org, col);
                    rt = cl;
                    break;
                default:
                    break;
            }
            if (rt == null)
            { return null; }

            // Rotation is applied first (Y as yaw, X as pitch, Z as roll), then translation to the
            // body position.
            this.m_initializeWorld[bodyIndex] = Matrix.RotationYawPitchRoll(body.Rotation.Y, body.Rotation.X, body.Rotation.Z)
                                                * Matrix.Translation(body.Position);

            rt.WorldTransform = m_initializeWorld[bodyIndex];
            rt.Enable = true;

            return lineModel;
        }

        /// <summary>ソリッドの剛体を生成する</summary>
        /// <param name="body">剛体</param>
        /// <returns>生成したモデルのパラメータ</returns>
        private PmxModel CreateSolidBody(PmxBody body, out PmxS solidPmx)
        {
            var rm = new PmxModel(this.m_manager, false);

            var scale = new Vector3(1,1,1);
            // The solid's colour comes from the table entry for the body's collision group.
            var col = new SlimDX.Color4(ListItemColor_BodyGroup.Col[body.Group]);
            solidPmx = null;
            switch (body.BoxType)
            {
                case PmxLib.PmxBody.BoxKind.Sphere:
                    solidPmx = new PmxS(SpherePmx);
                    // A sphere is scaled uniformly by its radius; a box is scaled by its size on
                    // each axis.
                    scale = new Vector3(body.BoxSize.X, body.BoxSize.X, body.BoxSize.X);
                    break;
                case PmxLib.PmxBody.BoxKind.Box:
                    solidPmx = new PmxS(BoxPmx);
                    scale = new Vector3(body.BoxSize.X, body.BoxSize.Y, body.BoxSize.Z);
                    break;
                case PmxLib.PmxBody.BoxKind.Capsule:
                    solidPmx = new PmxS(CapsulePmx);
                    // The capsule's length is set by moving vertices rather than by scaling, so
                    // the end caps stay round. Only X and Z are scaled by the radius, and Y scale
                    // remains 1.
                    this.ChangeCapsuleYSize(solidPmx, body.BoxSize);
                    scale = new Vector3(body.BoxSize.X, 1, body.BoxSize.X);
                    break;
                default:
                    break;
            }
            // Only material 0 is coloured. Its alpha is the unselected transparency, and selection
            // changes it later.
            solidPmx.MaterialList[0].Diffuse = new PEPlugin.SDX.V4(col.Red, col.Green, col.Blue, this.SolidAlphaRate);
            solidPmx.MaterialList[0].Ambient = new PEPlugin.SDX.V3(col.Red, col.Green, col.Blue);

            rm.InitializePMX(solidPmx);
            
            // Position and the rotation matrix come from the body. Rotate is zeroed so that only
            // RotateMatrix defines the orientation.
            rm.Parameter.Position = body.Position;
            rm.Parameter.Rotate = new Vector3(0, 0, 0);
            rm.Parameter.RotateMatrix = Matrix.RotationYawPitchRoll(body.Rotation.Y, body.Rotation.X, body.Rotation.Z);
            rm.Parameter.Scale = scale;
            rm.UpdateWorldMatrix();
            rm.FixedWorldTransform = false;

            return rm;
        }
        /// <summary>カプセルのY方向の大きさを変更する</summary>
        /// <param name="pmx">カプセルのPMX</param>
        /// <param name="size">大きさ(X=>半径,Y=>中心軸の長さ,Z=>Xと同じで使われない)</param>
        void ChangeCapsuleYSize(PmxS pmx, Vector3 size)
        {
            // Vertices above y=0 are moved so the top cap is scaled by the radius and sits at plus
            // half the length; the rest are mirrored downward. For example, with radius 2 and
            // length 4, y=1 becomes (0.5)*2+2=3, y=0.5 becomes 2, and y=-1 becomes -3. A vertex at
            // exactly 0 takes the lower branch and becomes -1.
            int n = pmx.VertexList.Count;
            for (int i = 0; i < n; ++i)
            {
                var pos = pmx.VertexList[i].Position;
                if (pos.Y > 0)
                {
                    pos.Y = (pos.Y - 0.5f) * size.X + size.Y * 0.5f;
                }
                else
                {
                    pos.Y = (pos.Y + 0.5f) * size.X - size.Y * 0.5f;
                }
                pmx.VertexList[i].Position = pos;
            }
        }

        /// <summary>剛体を更新する。(選択状態が亡くなる)</summary>
        /// <param name="index">インデックス</param>
        private void UpdateBody(int index)
        {
            // Out-of-range indices are ignored. The same index is used for both the line manager
            // and BodyList, and the line is restored to its mode colour.
            if (index < 0 || m_lineManager.Count - 1 < index) { return; }
            var body = m_lineManager[index];
            var pmxbody = m_pmx.BodyList[index];
            Color col = GetBodyColor(pmxbody);
            this.SetLineModelParameter(body, index, col);
        }
        /// <summary>選択された剛体を更新する</summary>
        /// <param name="index"></param>
        private void UpdateBody_Selected(int index)
        {
            if (index < 0 || m_lineManager.Count - 1 < index) { return; }
            var body = m_lineManager[index];
            this.SetLineModelParameter(body, index, this.SelectedColor);
        }
        /// <summary>ソリッドを更新</summary>
        /// <param name="index">番号</param>
        private void UpdateSolidBody(int index)
        {
            // Restores the unselected alpha on material 0 and pushes the change to the model's
            // buffers.
            if (index < 0 || this.SolidPmx.Length - 1 < index) { return; }

            this.SolidPmx[index].MaterialList[0].Diffuse.Alpha = this.SolidAlphaRate;
            SolidObject[index].UpdateModel(PmxModel.UpdateType.VbIb, 0);
        }

        /// <summary>
        /// Same as UpdateSolidBody but with the selected alpha.
        /// </summary>
        private void UpdateSolidBody_Selected(int index)
        {
            if (index < 0 || this.SolidPmx.Length - 1 < index) { return; }

            this.SolidPmx[index].MaterialList[0].Diffuse.Alpha = this.SelectedSolidAlphaRate;
            SolidObject[index].UpdateModel(PmxModel.UpdateType.VbIb, 0);
        }

        /// <summary>剛体を選択する</summary>
        /// <param name="indices"></param>
        public void SetSelectedBody(int[] indices)
        {
            // 全部を以前通りに戻す
            int n = SolidPmx.Length;
            // First resets every solid to unselected alpha and hides every axis.
            for (int i = 0; i < n; ++i)
            {
                this.UpdateSolidBody(i);
            }
            for (int i = 0; i < m_axis.Length; ++i)
            { this.m_axis[i].Enable = false; }

            n = m_selectedIndex.Length;
            // Then restores the line colour and draw-over flag of the previously selected bodies.
            // Each index is in its own try, so a bad index does not stop the rest.
            for (int i = 0; i < n; ++i)
            {
                try
                {
                    int index = this.m_selectedIndex[i];
                    this.UpdateBody(index);
                    if (CP.InRange(m_lineManager, index))
                    {
                        m_lineManager[index].OverDraw = false;
                    }
                }
                catch (Exception)
                { }
            }

            // 引数のを適用
            n = indices.Length;
            // Finally marks each new index: red line drawn over the rest, higher solid alpha, and
            // its axis shown. A null array throws here, outside the per-index try.
            for (int i = 0; i < n; ++i)
            {
                try
                {
                    int index = indices[i];
                    this.UpdateBody_Selected(index);
                    if (CP.InRange(m_lineManager, index))
                    {
                        m_lineManager[index].OverDraw = true;
                    }
                    this.UpdateSolidBody_Selected(index);
                    if (CP.InRange(this.m_axis, index))
                    {
                        this.m_axis[index].Enable = true;
                    }
                }
                catch (Exception)
                { }
            }

            // Stores the caller's array reference as is; Initialize passes this same array back in
            // to reapply the selection.
            m_selectedIndex = indices;
        }

        /// <summary>姿勢が変化したので、ワールド行列の更新をする</summary>
        public void UpdateBodyPose()
        {
            if (m_pmx == null) { return; }

            // 初期化用ワールド行列を更新する
            int n = System.Math.Min(this.m_initializeWorld.Length, this.m_pmx.BodyList.Count);
            for (int i = 0; i < n; ++i)
            {
                var body = this.m_pmx.BodyList[i];
                m_initializeWorld[i] = Matrix.RotationYawPitchRoll(body.Rotation.Y, body.Rotation.X, body.Rotation.Z)
                                                    * Matrix.Translation(body.Position);
            }

            // 剛体描画マネージャに渡す。
            n = System.Math.Min(this.m_initializeWorld.Length, m_lineManager.Count);
            for (int i = 0; i < n; ++i)
            {
                m_lineManager[i].WorldTransform = m_initializeWorld[i];
            }

            // ソリッド描画にも渡す
            n = System.Math.Min(this.SolidObject.Length, this.m_pmx.BodyList.Count);
            for (int i = 0; i < n; ++i)
            {
                var body = this.m_pmx.BodyList[i];
                var sop = this.SolidObject[i];
                sop.Parameter.Position = body.Position;
                sop.Parameter.Rotate = new Vector3(0, 0, 0);
                sop.Parameter.RotateMatrix = Matrix.RotationYawPitchRoll(body.Rotation.Y, body.Rotation.X, body.Rotation.Z);
                sop.UpdateWorldMatrix();
            }
        }



        /// <summary>描画する</summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント引数</param>
        protected override void Draw(object sender, D3DManager.RenderEventArgs e)
        {
            // With the line manager disabled, nothing is drawn, solids included.
            if (!this.m_lineManager.Enable) { return; }
            try
            {
                var currentWorld = m_manager.Direct3DDevice.GetTransform(TransformState.World);
                // ソリッドを描画する
                if (this.EnableSolid)
                {
                    // The solids are drawn without depth testing, with white ambient and black
                    // light, so they show through the model. The previous settings are restored in
                    // finally.
                    var z = this.m_manager.ZBufferEnable;
                    this.m_manager.ZBufferEnable = false;
                    var amb = this.m_manager.Ambient;
                    this.m_manager.Ambient = System.Drawing.Color.White;
                    var l = this.m_manager.GetLightColor();
                    this.m_manager.SetLightColor(new SlimDX.Color4(System.Drawing.Color.Black));
                    
                    try
                    {
                        int n = SolidObject.Length;
                        for (int i = 0; i < n; ++i)
                        {
                            // Visible and SolidObject have the same length after Initialize, so
                            // the flag is read by the solid's index.
                            if (this.Visible[i])
                            {
                                this.SolidObject[i].Draw(this, e);
                                if (m_axis[i]!=null && m_axis[i].Enable)
                                {
                                    // The axis is drawn in the body's own frame, then the previous
                                    // world matrix is put back for the next solid.
                                    m_manager.Direct3DDevice.SetTransform(TransformState.World, this.m_initializeWorld[i]);
                                    m_axis[i].DrawModel();
                                    m_manager.Direct3DDevice.SetTransform(TransformState.World, currentWorld);
                                }
                            }
                        }
                    }
                    finally
                    {
                        m_manager.Direct3DDevice.SetTransform(TransformState.World, currentWorld);

                        this.m_manager.ZBufferEnable = z;
                        this.m_manager.Ambient = amb;
                        this.m_manager.SetLightColor(l);
                    }
                }

                // The wireframes depend on this option's Enable, while the solids depend only on
                // EnableSolid.
                if (this.Enable)
                {
                    // line描画
                    {
                        int n = this.Visible.Length;
                        for (int i = 0; i < n; ++i)
                        {
                            // Copies Visible into each line model every frame, overriding the
                            // Enable set in SetLineModelParameter.
                            this.m_lineManager[i].Enable = this.Visible[i];
                        }
                    }
                    this.m_lineManager.Draw(sender, e);
                }
                m_manager.Direct3DDevice.SetTransform(TransformState.World, currentWorld);
            }
            catch (Exception)
            { }
        }

        /// <summary>スクリーン座標に射影した剛体の位置を返す</summary>
        /// <returns></returns>
        public Vector3[] GetProjectedBodyPosition()
        {
            // Projects each body's position (not its rotated or scaled shape) with the device's
            // current world, view and projection and its viewport. X and Y are screen coordinates
            // and Z is depth between MinZ and MaxZ.
            int len = this.SolidObject.Length;
            Vector3[] rt = new Vector3[len];
            var device = m_manager.Direct3DDevice;

            var view = device.GetTransform(TransformState.View);
            var proj = device.GetTransform(TransformState.Projection);
            var world = device.GetTransform(TransformState.World);
            var matrix = world * view * proj;

            var vp = device.Viewport;

            for (int i = 0; i < len; ++i)
            {
                rt[i] = Vector3.Project(this.SolidObject[i].Parameter.Position, vp.X, vp.Y, vp.Width, vp.Height, vp.MinZ, vp.MaxZ, matrix);
            }

            return rt;
        }


        /// <summary>レイが剛体に交わったか判定する</summary>
        /// <param name="org"></param>
        /// <param name="dir"></param>
        /// <returns></returns>
        public int GetRayCrossBody(Vector3 org, Vector3 dir)
        {
            float t;
            float distance = float.MaxValue;
            int index = -1;
            // Tests every body's mesh, hidden ones included, and keeps the hit with the smallest
            // t. The result is -1 when nothing is hit.
            for (int i = 0; i < this.SolidPmx.Length; ++i)
            {
                int n = CE.GetRayCrossFace(this.SolidPmx[i], org, dir, out t);
                if (n >= 0)
                {
                    if (t < distance)
                    {
                        distance = t;
                        index = i;
                    }
                }
            }
            return index;
        }
        /// <summary>レイが剛体に交わったか判定する</summary>
        /// <param name="org"></param>
        /// <param name="dir"></param>
        /// <returns></returns>
        public bool IsRayCrossBody(Vector3 org, Vector3 dir, int index, bool onlyShow = true)
        {
            // SolidPmx is indexed directly, so index must be a valid body index.
            int n = CE.GetRayCrossFace(this.SolidPmx[index], org, dir);
            // Visibility is looked up by the body index.
            if (onlyShow && CP.InRange(this.Visible, index) && !this.Visible[index])
            { n = -1; }
            return n >= 0;
        }


        public void Dispose()
        {
            // Releases axes, the line manager and every solid object; after this the instance
            // cannot draw.
            this.ReleaseAxis();
            if (m_lineManager != null)
            {
                m_lineManager.Dispose();
                m_lineManager = null;
            }

            for (int i = 0; i < this.SolidObject.Length; ++i)
            {
                if (this.SolidObject[i] != null)
                {
                    this.SolidObject[i].Dispose();
                    this.SolidObject[i] = null;
                }
            }
        }
    }
}
