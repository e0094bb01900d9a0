/*
 * Draws and hit-tests a 3D transform gizmo: twelve handle meshes for moving, rotating and scaling
 * along X, Y and Z, plus three interchangeable center shapes, all drawn over the scene with axis
 * lines. The constructor builds every mesh from embedded model data, colours it, and stores a copy
 * of each material so selection highlighting can be undone. Each frame, Draw rescales the handles
 * to a steady on-screen size, optionally turns them to face the screen, projects the axis lines
 * and draws the meshes. SelectPoint casts a ray from a screen point, picks one handle and records
 * where the ray hit in world space.
 */
using System;
using SlimDX;
using System.Windows.Forms;
using PmxEditor;

using PmxViewForm;
using System.IO;
using PmxEditor.Properties;
using SlimDX.Direct3D9;
using System.Drawing;
using PmxLib;
using PEPlugin.SDX;

namespace PmxViewForm
{
    /// <summary>
    /// Slot layout used by every index below: 0-2 move X/Y/Z, 3-5 rotate X/Y/Z, 6-8 scale X/Y/Z,
    /// 9-11 center move/rotate/scale.
    /// </summary>
    class DrawHandleObject : DrawOption, IDisposable
    {
        //+X　左右-：red
        //+Y　上下+：green
        //+Z　前後+：blue

        public PmxModel[] HandleObject { get; private set; }
        public PmxModel MoveX { get { return HandleObject[0]; } private set { HandleObject[0] = value; } }
        public PmxModel MoveY { get { return HandleObject[1]; }private set { HandleObject[1] = value; } }
        public PmxModel MoveZ { get { return HandleObject[2]; } private set { HandleObject[2] = value; } }
        public PmxModel RotateX { get { return HandleObject[3]; } private set { HandleObject[3] = value; } }
        public PmxModel RotateY { get { return HandleObject[4]; } private set { HandleObject[4] = value; } }
        public PmxModel RotateZ { get { return HandleObject[5]; } private set { HandleObject[5] = value; } }
        public PmxModel ScaleX { get { return HandleObject[6]; } private set { HandleObject[6] = value; } }
        public PmxModel ScaleY { get { return HandleObject[7]; } private set { HandleObject[7] = value; } }
        public PmxModel ScaleZ { get { return HandleObject[8]; } private set { HandleObject[8] = value; } }
        public PmxModel CenterMove { get { return HandleObject[9]; } private set { HandleObject[9] = value; } }
        public PmxModel CenterRotate { get { return HandleObject[10]; } private set { HandleObject[10] = value; } }
        public PmxModel CenterScale { get { return HandleObject[11]; } private set { HandleObject[11] = value; } }

        /// <summary>
        /// Resolves through CenterType, so with CenterType Null this reads slot 11, the scale
        /// center.
        /// </summary>
        public PmxModel Center { get { return HandleObject[GetCenterIndex(CenterType)]; } private set { HandleObject[GetCenterIndex(CenterType)] = value; } }

        public CenterObjectType CenterType
        {
            get { return m_centerType; }
            // Dereferences slots 9-11, so it may only run after InitializeObject has created the
            // models.
            set
            {
                m_centerType = value;
                // Turns all three center shapes off and then one back on, so exactly one center
                // shows; Null turns on slot 11.
                HandleObject[9].Enable = false;
                HandleObject[10].Enable = false;
                HandleObject[11].Enable = false;
                HandleObject[GetCenterIndex(m_centerType)].Enable = true;
            }
        }
        /// <summary>
        /// Left as Null until InitializeObject assigns Move, because the setter cannot run before
        /// the models exist.
        /// </summary>
        private CenterObjectType m_centerType = CenterObjectType.Null;
        public enum CenterObjectType
        {
            Null = 0,
            Move = 1,
            Rotate = 2,
            Scale = 3
        }

        public int GetCenterIndex(CenterObjectType ct)
        {
            // Any value without a case, Null included, falls back to the last slot, index 11.
            int rc = HandleObject.Length - 1;
            switch (ct)
            {
                case CenterObjectType.Move: rc = 9; break;
                case CenterObjectType.Rotate: rc = 10; break;
                case CenterObjectType.Scale: rc = 11; break;
            }
            return rc;
        }
        public int GetCenterIndex()
        {
            return GetCenterIndex(CenterType);
        }

        private Line m_line;
        private Vector3[] m_linePos;
        public Color4 LineColor { get; set; }
        /// <summary>
        /// The getter reads the X end point because the setter gives all three axes the same
        /// length.
        /// </summary>
        public float LineLength
        {
            get { return m_linePos[1].X; }
            // Slot 0 is the shared origin; the Z end point is negated to match the Z handles,
            // which are rotated 90° about Y and end up on -Z.
            set { m_linePos[1] = new Vector3(value, 0, 0); m_linePos[2] = new Vector3(0, value, 0); m_linePos[3] = new Vector3(0, 0, -value); }
        }
        public const float DefaultLineLength = 15;
        public const float DefaultLineLength_Short = 5;

        public Vector3 Position { get; set; }

        /// <summary>
        /// Gives every handle the same rotation and rebuilds its world matrix, so LocalWorldMatrix
        /// (slot 0) stays valid for all of them.
        /// </summary>
        public void SetObjectRotation(Matrix rm)
        {
            for (int i = 0; i < HandleObject.Length; i++)
            {
                HandleObject[i].Parameter.RotateMatrix = rm;
                HandleObject[i].UpdateWorldMatrix();
            }
        }

        /// <summary>
        /// Multiplier for the on-screen handle size in SetNormalizeScale; set to 1 during
        /// initialization.
        /// </summary>
        public float Size{ get; set; }

        public PEPlugin.SDX.V4 SelectMaterialColor { get; set; }

        
        /// <summary>
        /// Diffuse alpha given to every handle that is not highlighted.
        /// </summary>
        private float m_alpha_nonSelect = 0.7f;
        /// <summary>
        /// Per-slot material copies taken after initialization; SetSelected restores from them when
        /// a handle is deselected.
        /// </summary>
        private PmxMaterial[] m_orgMaterial;
        private bool[] m_selected;

        /// <summary>
        /// マテリアル色を移動,回転,拡大縮小,中心の色に変更する
        /// </summary>
        /// <param name="ix"></param>
        /// <param name="flag"></param>
        public void SetSelected(int ix, bool flag)
        {
            // Skips the material swap and model update when the state is already the requested
            // one.
            if (m_selected[ix] == flag)
                return;
            m_selected[ix] = flag;

            if (flag)
            {
                // Only material 0 is recoloured; the highlight replaces the diffuse including its
                // alpha, 0.8 for the default yellow.
                HandleObject[ix].Pmx.MaterialList[0].Diffuse = SelectMaterialColor;
                HandleObject[ix].Pmx.MaterialList[0].Ambient = SelectMaterialColor.ToV3();
            }
            else
            {
                // Restores a clone, so later highlighting of the live material cannot alter the
                // stored copy.
                HandleObject[ix].Pmx.MaterialList[0] = m_orgMaterial[ix].Clone();
            }
            HandleObject[ix].UpdateModel(PmxModel.UpdateType.Material);
        }

        public bool GetSelected(int ix)
        {
            return m_selected[ix];
        }
        public void SetAllSelected(bool flag)
        {
            for (int i = 0; i < m_selected.Length; i++)
            {
                SetSelected(i, flag);
            }
        }

        /// <summary>
        /// Each property routes to the shared selection array by fixed slot number.
        /// </summary>
        public bool Selected_MoveX { get { return GetSelected(0); } set { SetSelected(0, value); } }
        public bool Selected_MoveY { get { return GetSelected(1); } set { SetSelected(1, value); } }
        public bool Selected_MoveZ { get { return GetSelected(2); } set { SetSelected(2, value); } }
        public bool Selected_RotateX { get { return GetSelected(3); } set { SetSelected(3, value); } }
        public bool Selected_RotateY { get { return GetSelected(4); } set { SetSelected(4, value); } }
        public bool Selected_RotateZ { get { return GetSelected(5); } set { SetSelected(5, value); } }
        public bool Selected_ScaleX { get { return GetSelected(6); } set { SetSelected(6, value); } }
        public bool Selected_ScaleY { get { return GetSelected(7); } set { SetSelected(7, value); } }
        public bool Selected_ScaleZ { get { return GetSelected(8); } set { SetSelected(8, value); } }
        /// <summary>
        /// Follows CenterType, so changing the center type changes which slot this flag reads and
        /// writes.
        /// </summary>
        public bool Selected_Center { get { return GetSelected(GetCenterIndex(CenterType)); } set { SetSelected(GetCenterIndex(CenterType), value); } }
        public bool ExistSelected
        {
            get
            {
                bool rc = false;
                for (int i = 0; i < m_selected.Length; i++)
                {
                    if (m_selected[i])
                    {
                        rc = true;
                        break;
                    }
                }
                return rc;
            }
        }
        /// <summary>
        /// 移動,回転,拡大縮小,中心のいずれか一つが示されていたら、それを返す
        /// </summary>
        /// <returns></returns>
        public SelectType GetSelectType()
        {
            // When several flags are set, the first in this order wins: move, then rotate, then
            // scale, then center. SelectPoint itself never leaves more than one set.
            SelectType rc = SelectType.None;
            if (Selected_MoveX) rc = SelectType.MoveX;
            else if (Selected_MoveY) rc = SelectType.MoveY;
            else if (Selected_MoveZ) rc = SelectType.MoveZ;
            else if (Selected_RotateX) rc = SelectType.RotateX;
            else if (Selected_RotateY) rc = SelectType.RotateY;
            else if (Selected_RotateZ) rc = SelectType.RotateZ;
            else if (Selected_ScaleX) rc = SelectType.ScaleX;
            else if (Selected_ScaleY) rc = SelectType.ScaleY;
            else if (Selected_ScaleZ) rc = SelectType.ScaleZ;
            else if (Selected_Center) rc = SelectType.Center;
            return rc;
        }
        public enum SelectType
        {
            None = 0,
            
            MoveX = 1,
            MoveY = 2,
            MoveZ = 3,
            RotateX = 4,
            RotateY = 5,
            RotateZ = 6,
            ScaleX = 7,
            ScaleY = 8,
            ScaleZ = 9,
            Center = 10
        }
        /// <summary>
        /// When true, SelectPoint stops at a hit on the active center shape, so the center beats
        /// handles further down the loop.
        /// </summary>
        public bool FirstSelectCenter { get; set; }
        /// <summary>
        /// World-space point where the last SelectPoint ray hit a handle, or zero when nothing was
        /// hit.
        /// </summary>
        public Vector3 CrossPoint { get; private set; }

        public DrawHandleObject(SDXLib.D3DManager manager)
            : base(manager)
        {
            // Twelve slots, matching the fixed index layout used by every accessor.
            int size = 12;
            HandleObject = new PmxModel[size];
            FirstSelectCenter = true;
            m_selected = new bool[size];

            // The axis lines need the device, so InitializeObject must follow the HandleObject
            // allocation and runs before the reset handlers are hooked.
            InitializeObject();
            // The device-bound Line is released before a device reset and rebuilt afterwards; the
            // handle meshes are not touched here.
            manager.ResetUnload += new EventHandler(Event_ResetUnload);
            manager.ResetLoad += new EventHandler(Event_ResetLoad);
        }
        private void Event_ResetUnload(object sender, EventArgs e)
        {
            if (m_line != null)
            {
                m_line.Dispose();
                m_line = null;
            }
        }
        private void Event_ResetLoad(object sender, EventArgs e)
        {
            m_line = new Line(m_manager.Direct3DDevice);
            m_line.Antialias = true;
        }

        private void InitializeObject()
        {
            // With these Direct3D rotation matrices, turning a shape built along +X by 90° about Z
            // lays it along +Y, and by 90° about Y lays it along -Z.
            float rad90 = (float)(Math.PI * 0.5);
            Matrix m90_y = Matrix.RotationY(rad90);
            Matrix m90_z = Matrix.RotationZ(rad90);
            Action<PmxS> setMaterialRed = (pmx) =>
            {
                pmx.MaterialList[0].Diffuse = new PEPlugin.SDX.V4(0.8f, 0, 0, 1);
            };
            Action<PmxS> setMaterialGreen = (pmx) =>
            {
                pmx.MaterialList[0].Diffuse = new PEPlugin.SDX.V4(0, 0.8f, 0,1);
            };
            Action<PmxS> setMaterialBlue = (pmx) =>
            {
                pmx.MaterialList[0].Diffuse = new PEPlugin.SDX.V4(0, 0, 0.8f, 1);
            };

            PmxS pdata_MoveX = new PmxS();
            using (MemoryStream ms = new MemoryStream(Resources.opMovX))
            {
                pdata_MoveX.FromStreamEx(ms, null);
            }
            // The Y and Z copies are cloned from the red X shape and then recoloured, so the red
            // set here is overwritten for them.
            setMaterialRed(pdata_MoveX);

            PmxS pdata_MoveY = pdata_MoveX.Clone();
            TransformPmx(pdata_MoveY, m90_z);
            setMaterialGreen(pdata_MoveY);

            PmxS pdata_MoveZ = pdata_MoveX.Clone();
            TransformPmx(pdata_MoveZ, m90_y);
            setMaterialBlue(pdata_MoveZ);

            // The rotate handles follow the same clone, rotate and recolour steps as the move
            // handles.
            PmxS pdata_RotateX = new PmxS();
            using (MemoryStream ms = new MemoryStream(Resources.opRotX))
            {
                pdata_RotateX.FromStreamEx(ms, null);
            }
            setMaterialRed(pdata_RotateX);

            PmxS pdata_RotateY = pdata_RotateX.Clone();
            TransformPmx(pdata_RotateY, m90_z);
            setMaterialGreen(pdata_RotateY);

            PmxS pdata_RotateZ = pdata_RotateX.Clone();
            TransformPmx(pdata_RotateZ, m90_y);
            setMaterialBlue(pdata_RotateZ);

            PmxS pdata_Box = new PmxS();
            using (MemoryStream ms = new MemoryStream(Resources.opBox))
            {
                pdata_Box.FromStreamEx(ms, null);
            }
            // The unshifted box is kept for the scale center at the origin; only the clone is
            // moved.
            PmxS pdata_ScaleX = pdata_Box.Clone();
            {
                // Shifts the X scale box 5 units out along +X; the Y and Z copies inherit the
                // shift before rotation, ending 5 units along +Y and -Z.
                Matrix m = Matrix.Translation(5, 0, 0);
                TransformPmx(pdata_ScaleX, m);
                setMaterialRed(pdata_ScaleX);

                PmxS pdata_ScaleY = pdata_ScaleX.Clone();
                TransformPmx(pdata_ScaleY, m90_z);
                setMaterialGreen(pdata_ScaleY);

                PmxS pdata_ScaleZ = pdata_ScaleX.Clone();
                TransformPmx(pdata_ScaleZ, m90_y);
                setMaterialBlue(pdata_ScaleZ);

                // The center shapes keep their loaded colours until SetObjectColor sets them
                // below.
                PmxS pdata_CenterMove = new PmxS();
                using (MemoryStream ms = new MemoryStream(Resources.opCry))
                {
                    pdata_CenterMove.FromStreamEx(ms, null);
                }
                
                PmxS pdata_CenterRotate = new PmxS();
                using (MemoryStream ms = new MemoryStream(Resources.opSph))
                {
                    pdata_CenterRotate.FromStreamEx(ms, null);
                }

                // Models must exist before the named accessors below, which read straight from the
                // array.
                for(int i=0;i<HandleObject.Length;i++)
                {
                    HandleObject[i] = new PmxModel(m_manager, false);
                }

                MoveX.InitializePMX(pdata_MoveX);
                MoveY.InitializePMX(pdata_MoveY);
                MoveZ.InitializePMX(pdata_MoveZ);
                RotateX.InitializePMX(pdata_RotateX);
                RotateY.InitializePMX(pdata_RotateY);
                RotateZ.InitializePMX(pdata_RotateZ);
                ScaleX.InitializePMX(pdata_ScaleX);
                ScaleY.InitializePMX(pdata_ScaleY);
                ScaleZ.InitializePMX(pdata_ScaleZ);
                CenterMove.InitializePMX(pdata_CenterMove);
                CenterRotate.InitializePMX(pdata_CenterRotate);
                CenterScale.InitializePMX(pdata_Box);

                // Allocated before SetObjectColor, which writes its copies into this array.
                m_orgMaterial = new PmxMaterial[HandleObject.Length];

                SelectMaterialColor = new PEPlugin.SDX.V4(1, 1, 0f, 0.8f);
                SetObjectColor(9, new PEPlugin.SDX.V4(0, 1, 0.5f,1));
                SetObjectColor(10, new PEPlugin.SDX.V4(0.75f, 0, 1,1));
                SetObjectColor(11, new PEPlugin.SDX.V4(0.2f, 0.2f, 0.2f,1));

                // Runs after SetObjectColor, so it replaces those copies; every stored original
                // ends up with ambient equal to the diffuse RGB and alpha 0.7, e.g. center move
                // (0,1,0.5,1) is kept as (0,1,0.5,0.7).
                for (int i = 0; i < HandleObject.Length; i++)
                {
                    HandleObject[i].Enable = true;

                    PmxMaterial mtl = HandleObject[i].Pmx.MaterialList[0];
                    mtl.Ambient = mtl.Diffuse.ToColor3();
                    mtl.Diffuse.Alpha = m_alpha_nonSelect;

                    HandleObject[i].UpdateModel(PmxModel.UpdateType.Material);

                    m_orgMaterial[i] = HandleObject[i].Pmx.MaterialList[0].Clone();
                }

                // Size must be set before the first SetNormalizeScale, which multiplies by it.
                Size = 1;

                m_line = new Line(m_manager.Direct3DDevice);
                m_line.Antialias = true;

                // Must be allocated before SetEditEnable, whose LineLength setter writes slots
                // 1-3.
                m_linePos = new Vector3[4];
                m_linePos[0] = new Vector3(0, 0, 0);
                LineColor = new Color4(System.Drawing.Color.Pink);


                // Assigning the center type enables only the move center among slots 9-11,
                // overriding the Enable = true set for all of them in the loop.
                CenterType = CenterObjectType.Move;
                SetEditEnable(true, true, true);
            }
        }

        private void TransformPmx(PmxS pmx, Matrix m)
        {
            // Edits each vertex in place through the list element. Positions take the full matrix,
            // translation included, and normals take only its rotation part.
            for (int i = 0; i < pmx.VertexList.Count; i++)
            {
                var v = pmx.VertexList[i];
                v.Position = Vector3.TransformCoordinate(v.Position, m);

                //normalは回転行列部分だけでいい
                v.Normal = Vector3.TransformNormal(v.Normal, m);
            }
        }

        /// <summary>
        /// Sets the diffuse and ambient and records the result as the slot's restore copy; no
        /// UpdateModel call is made here.
        /// </summary>
        public void SetObjectColor(int index,PEPlugin.SDX.V4 col)
        {
            HandleObject[index].Pmx.MaterialList[0].Diffuse = col;
            HandleObject[index].Pmx.MaterialList[0].Ambient = col.ToColor3();
            m_orgMaterial[index] = HandleObject[index].Pmx.MaterialList[0].Clone();
        }

        public void SetNormalizeScale()
        {
            // Stays 1 when the orthographic matrix has a zero M11.
            float scale = 1;
            if (m_manager.Camera.OrthoProjection)
            {
                //正射投影のときはポリゴンサイズでなんとか出来ます。
                var v = m_manager.Camera.GetOrthoScaleMatrix();
                if (v.M11 != 0)
                    scale = Size * 9 / v.M11;
            }
            else
            {
                float d = Vector3.Distance(Position, m_manager.Camera.CameraPosition);
                int backbaffer_height = m_manager.PresentParameters.BackBufferHeight;
                
                // Grows with camera distance and shrinks with back-buffer height; Size 1, distance
                // 100 and height 700 give 1 × 100 × 7 / 700 = 1, and FOV 45 leaves it at 1.
                scale = Size * d * 7 / backbaffer_height;
                //FOVは45度を標準として補正をかける
                scale *= (m_manager.Camera.FOV / 45f);

            }
            Vector3 v_scale = new Vector3(scale, scale, scale);
            // Exposes the scale last applied, so callers can convert between screen-sized handle
            // units and world units.
            ViewScale = scale;
            for (int i = 0; i < HandleObject.Length; i++)
            {
                // All handles share one position and scale, so their hit tests and drawing stay
                // aligned with slot 0's world matrix.
                HandleObject[i].Parameter.Position = Position;
                HandleObject[i].Parameter.Scale = v_scale;
                HandleObject[i].UpdateWorldMatrix();
            }
        }

        public float ViewScale { get; private set; }

        /// <summary>
        /// Slot 0 stands for every handle because all of them get the same position, scale and
        /// rotation.
        /// </summary>
        public Matrix LocalWorldMatrix { get { return HandleObject[0].WorldMatrix; } }
        /// <summary>
        /// Leaves the center handles as they are. Line length follows the mode: 15 when moving is
        /// on, 5 for scaling alone, and 0 hides the lines.
        /// </summary>
        public void SetEditEnable(bool move, bool rotate, bool scale)
        {
            MoveX.Enable = move;
            MoveY.Enable = move;
            MoveZ.Enable = move;
            RotateX.Enable = rotate;
            RotateY.Enable = rotate;
            RotateZ.Enable = rotate;
            ScaleX.Enable = scale;
            ScaleY.Enable = scale;
            ScaleZ.Enable = scale;
            if (move) LineLength = DefaultLineLength;
            else if (scale) LineLength = DefaultLineLength_Short;
            else LineLength = 0;
                        
        }

        /// <summary>
        /// Reads only the X handle of each group, since SetEditEnable always sets a group's three
        /// handles together.
        /// </summary>
        public void GetEditEnable(out bool move, out bool rotate, out bool scale)
        {
            move = MoveX.Enable;
            rotate = RotateX.Enable;
            scale = ScaleX.Enable;
        }

        public bool FitScreen { get; set; }

        /// <summary>
        /// Draws the handles on top of the scene: the depth buffer is cleared and depth testing is
        /// switched off, so the handles are never hidden by the model behind them. Ambient, light
        /// colour and the depth setting are restored in the finally block, even when an exception
        /// is thrown.
        /// </summary>
        protected override void Draw(object sender, SDXLib.D3DManager.RenderEventArgs e)
        {
            if (!this.Enable) return;
            // Saved before the try so the finally block can restore exactly what was set before.
            bool bz = m_manager.ZBufferEnable;
            var a_amb = m_manager.Ambient;
            var oldColor = m_manager.GetLightColor();
            try
            {
                Device dev = m_manager.Direct3DDevice;
                // Clearing only depth lets the handles draw over the scene without erasing the
                // colour buffer.
                dev.Clear(ClearFlags.ZBuffer, System.Drawing.Color.Black, 1.0f, 0);

                m_manager.ZBufferEnable = false;

                m_manager.Ambient = System.Drawing.Color.White;
                m_manager.SetLightColor(new Color4(System.Drawing.Color.Gray));
                // Turns the whole gizmo by the camera's screen-fit matrix before scaling, so both
                // the lines and the meshes use it.
                if (FitScreen)
                {
                    var m = m_manager.Camera.GetScreenFitMatrix();
                    this.SetObjectRotation(m);
                }
                // Recomputed every frame because the camera distance and projection can change
                // between frames.
                this.SetNormalizeScale();

                if (LineLength > 0)
                {
                    // The line end points are in handle-local units, so with this combined matrix
                    // a LineLength of 15 at scale 2 draws a 30-unit axis.
                    var m = LocalWorldMatrix * dev.GetTransform(TransformState.View) * dev.GetTransform(TransformState.Projection);
                    bool[] arr_b = new bool[m_linePos.Length];
                    Vector2[] arr_v = new Vector2[m_linePos.Length];

                    for (int i = 0; i < m_linePos.Length; i++)
                    {
                        var a = m_linePos[i];
                        var v = Vector3.Project(a, dev.Viewport.X,
                            dev.Viewport.Y,
                            dev.Viewport.Width,
                            dev.Viewport.Height,
                            dev.Viewport.MinZ,
                            dev.Viewport.MaxZ, m);
                        // A point whose projected depth falls outside 0 to 1 is not drawn; if the
                        // origin is outside, no line is drawn at all.
                        arr_b[i] = (0 <= v.Z && v.Z <= 1);
                        arr_v[i] = new Vector2(v.X, v.Y);
                    }
                    if (arr_b[0])
                    {
                        if (arr_b[1])
                        {
                            m_line.Draw(new Vector2[2] { arr_v[0], arr_v[1] }, this.LineColor);
                        }
                        if (arr_b[2])
                        {
                            m_line.Draw(new Vector2[2] { arr_v[0], arr_v[2] }, this.LineColor);
                        }
                        if (arr_b[3])
                        {
                            m_line.Draw(new Vector2[2] { arr_v[0], arr_v[3] }, this.LineColor);
                        }
                    }

                }

                // Disabled handles are still passed to Draw here; the Enable flag is set on each
                // model.
                for (int i = 0; i < HandleObject.Length; i++)
                {
                    HandleObject[i].Draw(this,e);
                }


            }
            catch (Exception)
            {
            }
            finally
            {
                m_manager.ZBufferEnable = bz;
                m_manager.Ambient = a_amb;
                m_manager.SetLightColor(oldColor);
            }


        }

        /// <summary>
        /// Setting the gizmo's world matrix before building the ray puts the ray in the handle's
        /// local space, matching the untransformed mesh vertices tested in SelectPoint; the
        /// previous world transform is put back afterwards.
        /// </summary>
        private void PointToRay(System.Drawing.Point p, out Vector3 org,out Vector3 dir)
        {
            Device dev = m_manager.Direct3DDevice;
            var current_world = dev.GetTransform(TransformState.World);//World変換の退避
            dev.SetTransform(TransformState.World, this.LocalWorldMatrix);//上書きする

            PmxEditor.CE.GetScreenZRay(dev, p, out org, out dir);

            dev.SetTransform(TransformState.World, current_world);//World変換を元に戻す
        }

        public bool SelectPoint(System.Drawing.Point p)
        {
            int hitIndex = -1;
            float min_dis = Single.MaxValue;

            Vector3 org, dir;
            this.PointToRay(p,out org,out dir);

            int ix_center = GetCenterIndex(CenterType);
            // Walks slots from 11 down to 0, so the center shapes are tested first, then scale,
            // rotate and move.
            for (int i = HandleObject.Length - 1; i >= 0; i--)
            {
                if (!HandleObject[i].Enable) continue;
                float temp_d;
                int face = CE.GetRayCrossFace(HandleObject[i].Pmx, org, dir, out temp_d);
                // Otherwise the nearest hit wins.
                if (face >= 0 && temp_d < min_dis)
                {
                    min_dis = temp_d;
                    hitIndex = i;
                    // A hit on the active center stops the search when FirstSelectCenter is set,
                    // even if a lower slot would be nearer.
                    if (this.FirstSelectCenter && i == ix_center)
                        break;
                    // A scale box hit also stops the search, so it beats any move or rotate handle
                    // tested after it.
                    if(i==6||i==7||i==8)
                        break;
                }
            }
            if (hitIndex >= 0)
            {
                // Converts the local hit point, origin plus direction times distance, back into
                // world space.
                CrossPoint = Vector3.TransformCoordinate(org + dir * min_dis, LocalWorldMatrix);
            }
            else
            {
                CrossPoint = Vector3.Zero;
            }
            // Takes the first selected slot as the previous selection, or -1 when none is
            // selected.
            int sel_index = -1;
            for (int i = 0; i < m_selected.Length; i++)
            {
                if (m_selected[i])
                {
                    sel_index = i;
                    break;
                }
            }
            bool changed = false;
            // Reports a change only when the picked slot differs from the previous one, including
            // going from a hit to no hit.
            if (sel_index != hitIndex)
            {
                changed = true;
            }
            // Clearing every flag first leaves at most one handle highlighted after the pick.
            for (int i = 0; i < m_selected.Length; i++)
            {
                SetSelected(i, false);
            }
            if (hitIndex >= 0)
                SetSelected(hitIndex, true);

            return changed;
        }


        /// <summary>
        /// Disposes each model and the line once and nulls the references, so a repeated call does
        /// nothing more.
        /// </summary>
        public void Dispose()
        {
            for (int i = 0; i < HandleObject.Length; i++)
            {
                if (HandleObject[i] != null)
                {
                    HandleObject[i].Dispose();
                    HandleObject[i] = null;
                }
            }
            if (m_line != null)
            {
                m_line.Dispose();
                m_line= null;
            }
        }
    }
}
