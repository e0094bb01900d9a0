/*
 * Draws the weight anchors of a PMX model's skeleton in three layers: translucent solid meshes,
 * line outlines, and coloured points for the anchor's editable positions. It also provides
 * selection and picking for them. SetPMX leads to Initialize, which rebuilds several per-anchor
 * arrays indexed by anchor position in AnchorList: the line models, SolidObject, SolidPmx, Visible
 * and m_vb. UpdateAnchorModel then fills one slot of each from a shape template.
 * SetSelectedVertexIndex decodes packed anchor-vertex indices, marks positions as selected,
 * rebuilds the point buffers and recolours the affected anchors. Draw renders solids, then lines,
 * then points. CalcVertexPosition with GetIndices_HighLevel and GetRayCrossAnchor turn screen
 * input back into indices.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Drawing;
using System.Drawing.Text;

using SlimDX;
using SlimDX.Direct3D9;

using SDXLib;
using PmxLib;
using PmxEditor;
using PEPlugin.SDX;
using CP = PmxLib.CP;
using BufferProc = SDXLib.BufferProc;
using System.IO;

namespace PmxViewForm
{
    class DrawAnchor : DrawOption, IDisposable
    {
        /// <summary>
        /// Holds one line model per anchor, addressed by anchor index; Initialize adds a disabled
        /// placeholder cube per anchor and UpdateAnchorModel replaces each one with the real
        /// outline.
        /// </summary>
        LineModelsDrawManager m_lineManager;

        #region 固定アンカー軸線カラー
        //BDEF1
        public static Color DefaultLineColor_BDEF1 = Color.FromArgb( 230, 255, 0 );
        /// <summary>
        /// Instance colours start unset and are filled by InitializeColor from
        /// ItemColor_Anchor.Col[6] to Col[10]; the static defaults above are not read in this
        /// class.
        /// </summary>
        public Color LineColor_BDEF1;
        //BDEF2
        public static Color DefaultLineColor_BDEF2 = Color.FromArgb( 0, 155, 8 );
        public Color LineColor_BDEF2;
        //BDEF4
        public static Color DefaultLineColor_BDEF4 = Color.FromArgb( 128, 0, 255 );
        public Color LineColor_BDEF4;
        //SDEF
        public static Color DefaultLineColor_SDEF = Color.FromArgb( 38, 153, 255 );
        public Color LineColor_SDEF;
        //QDEF
        public static Color DefaultLineColor_QDEF = Color.FromArgb( 255, 128, 128 );
        public Color LineColor_QDEF;
        #endregion

        /// <summary>
        /// Maps a deform type to its configured outline colour; any value not listed in the switch
        /// falls back to white.
        /// </summary>
        public Color GetLineColorFromMode( PmxVertex.DeformType dt )
        {
            Color color = Color.White;
            switch ( dt )
            {
                case PmxVertex.DeformType.BDEF1:
                    color = LineColor_BDEF1;
                    break;
                case PmxVertex.DeformType.BDEF2:
                    color = LineColor_BDEF2;
                    break;
                case PmxVertex.DeformType.BDEF4:
                    color = LineColor_BDEF4;
                    break;
                case PmxVertex.DeformType.SDEF:
                    color = LineColor_SDEF;
                    break;
                case PmxVertex.DeformType.QDEF:
                    color = LineColor_QDEF;
                    break;
            }
            return color;
        }

        /// <summary>
        /// Stores the colour as a Color4 on the anchor itself; UpdateAnchorModel later reads
        /// ac.LineColor for the outline, and UpdateAnchor_Selected restores it on deselection.
        /// </summary>
        public void SetDefaultLineColor( Anchor ac )
        {
            ac.LineColor = new Color4( GetLineColorFromMode( ac.WeightMode ) );
        }

        #region 選択アンカーカラー
        public float SelectedAlpha { get; set; }
        /// <summary>
        /// The last array accepted by SetSelectedVertexIndex; Initialize passes it back in so the
        /// selection is reapplied after every rebuild.
        /// </summary>
        public int[] SelectedVertexIndices { get; private set; }
        #endregion

        /// <summary>
        /// Shape templates stay null until their property is first read, and are then kept for
        /// reuse; each anchor mesh is built from new PmxS(template).
        /// </summary>
        private PmxS m_boxPmx;
        private PmxS m_spherePmx;
        private PmxS m_cylinderPmx;
        private PmxS m_capsulePmx;
        
        #region ソリッド描画
        /// <summary>
        /// GPU-side model per anchor, parallel to SolidPmx and Visible; entries are disposed and
        /// replaced whenever the arrays are rebuilt.
        /// </summary>
        public PmxModel[] SolidObject { get; private set; }
        /// <summary>
        /// CPU-side mesh per anchor, already in world placement; kept so selection can change
        /// material alpha and so GetRayCrossAnchor can intersect faces.
        /// </summary>
        public PmxS[] SolidPmx { get; private set; }

        /// <summary>
        /// Diffuse alpha on a 0 to 1 scale, set from a red channel divided by 255; for example a
        /// red value of 128 gives about 0.502.
        /// </summary>
        public float SolidAlphaRate;
        public float SelectedSolidAlphaRate;
        #endregion

        #region 用意した白アンカー
        /// <summary>
        /// Loads the box template from the embedded resource on first access; the stream is
        /// disposed once FromStreamEx has read it.
        /// </summary>
        private PmxS BoxPmx
        {
            get
            {
                if ( m_boxPmx == null )
                {
                    m_boxPmx = new PmxS();
                    using( MemoryStream stream = new MemoryStream( PmxEditor.Properties.Resources.box1 ) )
                    {
                        m_boxPmx.FromStreamEx( stream );
                    }
                }
                return m_boxPmx;
            }
        }
        private PmxS SpherePmx
        {
            get
            {
                if( m_spherePmx == null )
                {
                    m_spherePmx = new PmxS();
                    using( MemoryStream stream = new MemoryStream( PmxEditor.Properties.Resources.sphere1 ) )
                    {
                        m_spherePmx.FromStreamEx( stream );
                    }
                }
                return m_spherePmx;
            }
        }
        private PmxS CylinderPmx
        {
            get
            {
                if ( m_cylinderPmx == null )
                {
                    m_cylinderPmx = new PmxS();
                    using (MemoryStream stream = new MemoryStream(PmxEditor.Properties.Resources.cylinder1))
                    {
                        m_cylinderPmx.FromStreamEx(stream);
                    }
                }
                return m_cylinderPmx;
            }
        }
        private PmxS CapsulePmx
        {
            get
            {
                if ( m_capsulePmx == null )
                {
                    m_capsulePmx = new PmxS();
                    using (MemoryStream stream = new MemoryStream(PmxEditor.Properties.Resources.capsule1))
                    {
                        m_capsulePmx.FromStreamEx(stream);
                    }
                }
                return m_capsulePmx;
            }
        }
        #endregion

        #region 線描画プロパティ
        /// <summary>
        /// Point size passed to the device for anchor vertices; InitializeColor overwrites this
        /// initial value with Col[0].R, so it ends up between 0 and 255.
        /// </summary>
        public float PointSize = 10.0f;
        #endregion

        #region 選択色プロパティ
        public Color SelectedLineColor { get; set; }
        #endregion

        #region 頂点描画プロパティ
        public Color VertexColor { get; set; }
        public Color SelectedVertexColor { get; set; }
        #endregion

        /// <summary>
        /// Per-anchor draw flag copied from Anchor.Enable in UpdateAnchorModel; it controls solids,
        /// outlines, points, ray picking and screen projection.
        /// </summary>
        public bool[] Visible { get; private set; }
        public bool ShowVertex { get; set; }
       
        #region 頂点描画
        /// <summary>
        /// One point-list buffer per anchor index; a slot is null when the anchor is edit-fixed or
        /// mirrored, or has no enabled position.
        /// </summary>
        private VertexBuffer[] m_vb;
        #endregion

        /// <summary>
        /// All arrays start empty, so Draw, picking and projection loop zero times until SetPMX
        /// supplies a model.
        /// </summary>
        public DrawAnchor( D3DManager manager )
            : base( manager )
        {
            m_lineManager = new LineModelsDrawManager( manager, false );
            SolidPmx = new PmxS[0];
            SolidObject = new PmxModel[0];
            Visible = new bool[0];
            m_vb = new VertexBuffer[0];
            InitializeColor();
            SelectedVertexIndices = new int[0];
            this.ShowVertex = true;
        }

        /// <summary>
        /// Col[0] to Col[2] are colours used only as scalars through their red channel, giving
        /// point size and two alpha rates; Col[3] to Col[10] are used as real colours.
        /// </summary>
        private void InitializeColor()
        {
            PointSize = ItemColor_Anchor.Col[0].R;
            SolidAlphaRate = ItemColor_Anchor.Col[1].R / 255.0f;
            SelectedSolidAlphaRate = ItemColor_Anchor.Col[2].R / 255.0f;
            VertexColor = ItemColor_Anchor.Col[3];
            SelectedVertexColor = ItemColor_Anchor.Col[4];
            SelectedLineColor = ItemColor_Anchor.Col[5];
            LineColor_BDEF1 = ItemColor_Anchor.Col[6];
            LineColor_BDEF2 = ItemColor_Anchor.Col[7];
            LineColor_BDEF4 = ItemColor_Anchor.Col[8];
            LineColor_SDEF  = ItemColor_Anchor.Col[9];
            LineColor_QDEF  = ItemColor_Anchor.Col[10];
        }

        /// <summary>
        /// Disposes every solid model and point buffer and empties all per-anchor arrays, which
        /// returns the object to its constructed state.
        /// </summary>
        public void Clear()
        {
            m_lineManager.Clear();

            for( int i = 0; i < SolidObject.Length; i++ )
            {
                if( SolidObject[i] != null )
                {
                    SolidObject[i].Dispose();
                    SolidObject[i] = null;
                }
            }
            SolidObject = new PmxModelEf[0];
            this.SolidPmx = new PmxS[0];
            Visible = new bool[0];

            ReleaseVertexBuffer();
            m_vb = new VertexBuffer[0];
        }

        /// <summary>
        /// Disposes each buffer and nulls its slot but keeps the array length, so callers can
        /// either refill slots or replace the array.
        /// </summary>
        private void ReleaseVertexBuffer()
        {
            if( m_vb == null ) return;

            for( int i = 0; i < m_vb.Length; i++ )
            {
                if( m_vb[i] != null )
                {
                    m_vb[i].Dispose();
                    m_vb[i] = null;
                }
            }
        }

        /// <summary>
        /// After the base call stores the model, Initialize rebuilds every per-anchor resource from
        /// it.
        /// </summary>
        public override void SetPMX( PmxS pmx )
        {
            base.SetPMX( pmx );
            Initialize();
        }

        /// <summary>
        /// First disposes the old solids and shrinks the arrays to length zero, so an early return
        /// for a missing model or no anchors still leaves the arrays empty for Draw.
        /// </summary>
        public void Initialize()
        {
            m_lineManager.Clear();
            for( int i = 0; i < SolidObject.Length; i++ )
            {
                if( SolidObject[i] != null )
                {
                    SolidObject[i].Dispose();
                    SolidObject[i] = null;
                }
            }
            int acount = 0;
            this.SolidObject = new PmxModel[acount];
            this.SolidPmx = new PmxS[acount];
            Visible = new bool[acount];

            if ( m_pmx == null || m_pmx.Skeleton == null ) return;
            acount = m_pmx.Skeleton.AnchorManager.AnchorList.Count;
            if ( acount <= 0 ) return;

            this.SolidObject = new PmxModel[acount];
            this.SolidPmx = new PmxS[acount];
            Visible = new bool[acount];
            for (int i = 0; i < Visible.Length; i++)
            {
                Visible[i] = true;
            }

            ReleaseVertexBuffer();
            m_vb = new VertexBuffer[acount];

            // m_lineManager was cleared above, so the placeholder cubes take indices 0 to acount-1
            // and line up with the anchor indices.
            for ( int i = 0; i < acount; i++ )
            {
                this.m_lineManager.CreateCube();
                this.m_lineManager[i].Enable = false;
            }

            for ( int i = 0; i < acount; i++ )
            {
                this.UpdateAnchorModel( i );
            }

            // Reapplies the stored selection; this also rebuilds all point buffers and sets the
            // selected colours and alpha.
            this.SetSelectedVertexIndex( this.SelectedVertexIndices );
        }

        /// <summary>
        /// Builds anchor ix's solid mesh from its shape template and moves the template vertices
        /// into world space. It also builds the matching outline, sets the material, stores the
        /// results in the per-anchor arrays and rebuilds that anchor's point buffer.
        /// </summary>
        private void UpdateAnchorModel( int ix )
        {
            if ( m_pmx == null || m_pmx.Skeleton == null ) return;
            if( !CP.InRange( this.m_pmx.Skeleton.AnchorManager.AnchorList, ix ) ) return;

            Anchor ac = this.m_pmx.Skeleton.AnchorManager.AnchorList[ix];

            PmxModel model = new PmxModel( m_manager, false );
            Color4 c = ac.Color;
            Color lc = ac.LineColor.ToColor();

            PmxS anchor = null;
            switch ( ac.Shape )
            {
                case AnchorShape.Cube_ps:
                    {
                        anchor = new PmxS( BoxPmx );
                        CubeAnchor CubeAnchor = ac as CubeAnchor;
                        // Only as many positions and faces as both the anchor and the template
                        // hold are copied, so the mesh follows the anchor's own corners and face
                        // list.
                        int count = Math.Min( CubeAnchor.Position.Length, anchor.VertexList.Count );
                        for ( int v = 0; v < count; v++ )
                        {
                            anchor.VertexList[v].Position = CubeAnchor.Position[v];
                        }
                        count = Math.Min( CubeAnchor.Faces.Length, anchor.FaceList.Count );
                        for ( int v = 0; v < count; v++ )
                        {
                            anchor.FaceList[v] = CubeAnchor.Faces[v];
                        }
                        // The outline is built from the anchor's positions, and the placeholder at
                        // this index is disposed before the new line takes its slot.
                        LineCube line = new LineCube( m_manager.Direct3DDevice, CubeAnchor.Position, lc );

                        this.m_lineManager[ix].Dispose();
                        this.m_lineManager[ix] = line;
                    }
                    break;
                case AnchorShape.Sphere_ps:
                    {
                        anchor = new PmxS( SpherePmx );
                        SphereAnchor sphere = ac as SphereAnchor;
                        // The direction between the two positions gives the rotation q; the sphere
                        // is scaled uniformly by R, rotated by q and then moved to Position[0].
                        Vector3 fromTo = sphere.Position[0] - sphere.Position[1];
                        fromTo.Normalize();

                        Q q = new Q();
                        q.FromMonoDirection( fromTo, Vector3.UnitY );
                        // SlimDX multiplies row vectors, so the product applies scale first, then
                        // rotation, then translation.
                        Matrix m = Matrix.Scaling( new Vector3( sphere.R, sphere.R, sphere.R ) ) * Matrix.RotationQuaternion( q ) * Matrix.Translation( ac.Position[0] );
                        for ( int v = 0; v < anchor.VertexList.Count; v++ )
                        {
                            anchor.VertexList[v].Position = Vector3.TransformCoordinate( anchor.VertexList[v].Position, m );
                            anchor.VertexList[v].Normal = Vector3.TransformNormal( anchor.VertexList[v].Normal, m );
                        }

                        LineSphere line = new LineSphere( m_lineManager.Manager.Direct3DDevice );
                        line.CreateSphere( sphere.R, 32, 32, 4, 4, sphere.Position[0], q, lc );

                        this.m_lineManager[ix].Dispose();
                        this.m_lineManager[ix] = line;
                    }
                    break;
                case AnchorShape.Cylinder_ps:
                    {
                        anchor = new PmxS( CylinderPmx );
                        CylinderAnchor cylinder = ac as CylinderAnchor;
                        // Worked example: with endpoints (0,0,0) and (0,4,0) and R = 1,
                        // fromToLength is 4, center is (0,2,0) and the scaling is (1,4,1) before
                        // rotation and translation to the midpoint.
                        Vector3 fromTo = cylinder.Position[0] - cylinder.Position[1];
                        float fromToLength = fromTo.Length();
                        fromTo.Normalize();

                        Vector3 center = ( 0.5f ) * ( cylinder.Position[0] + cylinder.Position[1] );
                        Q q = new Q();
                        q.FromMonoDirection( fromTo, Vector3.UnitY );
                        Matrix m = Matrix.Scaling( new Vector3( cylinder.R, fromToLength, cylinder.R ) ) * Matrix.RotationQuaternion( q ) * Matrix.Translation( center );
                        for ( int v = 0; v < anchor.VertexList.Count; v++ )
                        {
                            anchor.VertexList[v].Position = Vector3.TransformCoordinate( anchor.VertexList[v].Position, m );
                            anchor.VertexList[v].Normal = Vector3.TransformNormal( anchor.VertexList[v].Normal, m );
                        }

                        LineCylinder line = new LineCylinder( m_lineManager.Manager.Direct3DDevice );
                        line.CreateCylinder( cylinder.R, fromToLength, 32, 8, center, q, lc );

                        this.m_lineManager[ix].Dispose();
                        this.m_lineManager[ix] = line;
                    }
                    break;
                case AnchorShape.Capsule_ps:
                    {
                        anchor = new PmxS( CapsulePmx );
                        CapsuleAnchor capsule = ac as CapsuleAnchor;
                        Vector3 fromTo = capsule.Position[0] - capsule.Position[1];
                        float fromToLength = fromTo.Length();
                        fromTo.Normalize();

                        Vector3 center = ( 0.5f ) * ( capsule.Position[0] + capsule.Position[1] );
                        Q q = new Q();
                        q.FromMonoDirection( fromTo, Vector3.UnitY );

                        // tr is half the endpoint distance; each cap is moved to its own end
                        // instead of being stretched with the body.
                        float tr = fromToLength * 0.5f;

                        Matrix m_scale = Matrix.Scaling( new Vector3( capsule.R, capsule.R, capsule.R ) );
                        for ( int v = 0; v < anchor.VertexList.Count; v++ )
                        {
                            Vector3 pos = anchor.VertexList[v].Position;
                            // Upper-half vertices are shifted down by 0.5, scaled by R, then
                            // raised by tr, and lower-half vertices the other way round. For
                            // example, a vertex at Y 0.7 with R = 2 and length 6 becomes (0.7 -
                            // 0.5) * 2 + 3 = 3.4, and template Y 0.5 lands exactly on Y = 3.
                            if ( pos.Y > 0.0f )
                            { 
                                pos.Y -= 0.5f;
                                pos = Vector3.TransformCoordinate( pos, m_scale );
                                pos.Y += tr;
                            }
                            else
                            {
                                pos.Y += 0.5f;
                                pos = Vector3.TransformCoordinate( pos, m_scale );
                                pos.Y -= tr;
                            }
                            anchor.VertexList[v].Position = pos;
                        }
                        // Normals were not touched by the uniform scale above, so here only the
                        // rotation is applied to them; the centre is added afterwards as a plain
                        // offset.
                        Matrix m = Matrix.RotationQuaternion( q );
                        for ( int v = 0; v < anchor.VertexList.Count; v++ )
                        {
                            anchor.VertexList[v].Position = Vector3.TransformCoordinate( anchor.VertexList[v].Position, m ) + center;
                            anchor.VertexList[v].Normal = Vector3.TransformNormal( anchor.VertexList[v].Normal, m );
                        }

                        LineCapsule line = new LineCapsule( m_lineManager.Manager.Direct3DDevice );
                        line.CreateCapsule( capsule.R, fromToLength, 32, 32, 4, 4, center, q, lc );

                        this.m_lineManager[ix].Dispose();
                        this.m_lineManager[ix] = line;
                    }
                    break;
            }

            // Only the first material is changed: it takes the anchor's colour with SolidAlphaRate
            // as alpha and has the DrawBoth flag set.
            anchor.MaterialList[0].Diffuse = new Color4( new V4( c.Red, c.Green, c.Blue, SolidAlphaRate ) );
            anchor.MaterialList[0].Ambient = new Color3( new V3( c.Red, c.Green, c.Blue ) );
            anchor.MaterialList[0].SetFlag( PmxMaterial.MaterialFlags.DrawBoth, true );
            model.InitializePMX( anchor );
            model.FixedWorldTransform = false;

            // Copies the anchor's Enable flag into Visible, which later gates drawing and picking.
            if ( CP.InRange( Visible, ix ) ) Visible[ix] = ac.Enable;

            SolidPmx[ix] = anchor;
            SolidObject[ix] = model;

            // Rebuilds only this anchor's point buffer; a full rebuild follows later from
            // SetSelectedVertexIndex in Initialize.
            CreateVertexBuffer( ix );
        }

        /// <summary>
        /// Toggles one anchor between its selected and normal look: the outline colour becomes
        /// SelectedLineColor or the anchor's LineColor, and the solid's alpha becomes the selected
        /// or normal rate. The model is then updated. Its only caller has already checked m_pmx and
        /// Skeleton.
        /// </summary>
        private void UpdateAnchor_Selected( int ix, bool selected )
        {
            if ( !CP.InRange( m_pmx.Skeleton.AnchorManager.AnchorList, ix ) ) return;
            Anchor ac = m_pmx.Skeleton.AnchorManager.AnchorList[ix];

            if( CP.InRange( m_lineManager.ModelList, ix ) )
            {
                m_lineManager[ix].UpdateColor( selected ? this.SelectedLineColor : ac.LineColor.ToColor() );
            }
            if ( CP.InRange( SolidPmx, ix ) )
            {
                SolidPmx[ix].MaterialList[0].Diffuse.Alpha = selected ? this.SelectedSolidAlphaRate : SolidAlphaRate;
                this.SolidObject[ix].UpdateModel( PmxModel.UpdateType.Matrix, 0 );
            }
        }

        /// <summary>
        /// A null array is ignored, and an array that is accepted is stored even when there are no
        /// anchors. The method first clears every PositionSelected flag and deselects every anchor,
        /// so the new array fully replaces the previous selection.
        /// </summary>
        public void SetSelectedVertexIndex( int[] vx )
        {
            if ( m_pmx == null || m_pmx.Skeleton == null ) return;
            if ( vx == null ) return;

            SelectedVertexIndices = vx;

            List<Anchor> ac = m_pmx.Skeleton.AnchorManager.AnchorList;
            if ( ac.Count <= 0 ) return;

            for ( int i = 0; i < ac.Count; i++ )
            {
                for ( int j = 0; j < ac[i].PositionSelected.Length; j++ )
                {
                    ac[i].PositionSelected[j] = false;
                }
                this.UpdateAnchor_Selected( i,false );
            }

            // Used only as a set of anchor indices to highlight, so several selected vertices on
            // one anchor highlight it once.
            Dictionary<int, int> updateAnchor = new Dictionary<int, int>( ac.Count );

            for ( int v = 0; v < vx.Length; v++ )
            {
                int anchorIndex, pIndex;
                // The packed index is split into an anchor index and a position index; unknown
                // anchors are skipped. An in-range anchor is highlighted even when its position
                // index is out of range.
                WeightAnchorManager.FromAnchorVertexIndex( vx[v], out anchorIndex, out pIndex );
                if( CP.InRange<Anchor>( ac, anchorIndex ) )
                {
                    if ( !updateAnchor.ContainsKey( anchorIndex ) ) updateAnchor.Add( anchorIndex, 0 );
                    if( CP.InRange( ac[anchorIndex].PositionSelected, pIndex ) )
                    {
                        ac[anchorIndex].PositionSelected[pIndex] = true;
                    }
                }
            }

            // Point buffers are rebuilt after the flags change, so that selected positions are
            // written with SelectedVertexColor.
            this.UpdateVertexBuffer();

            foreach ( int updateIx in updateAnchor.Keys )
            {
                this.UpdateAnchor_Selected( updateIx, true );
            }
        }

        /// <summary>
        /// Returns the packed index of every position of each anchor whose Enable flag is set, or
        /// of all anchors when visible is false. It reads Anchor.Enable, not the Visible array.
        /// </summary>
        public int[] GetAllVertexIndices( bool visible = true )
        {
            if ( m_pmx == null || m_pmx.Skeleton == null ) return new int[0];

            List<Anchor> ac = m_pmx.Skeleton.AnchorManager.AnchorList;
            if ( ac.Count <= 0 ) return new int[0];
            List<int> vx = new List<int>( ac.Count * 8 );

            for( int i = 0; i < ac.Count; i++ )
            {
                if( ( !visible ) || ( ac[i].Enable ) )
                {
                    for ( int p = 0; p < ac[i].Position.Length; p++ )
                    {
                        vx.Add( WeightAnchorManager.ToAnchorVertexIndex( i, p ) );
                    }    
                }
            }
            return vx.ToArray();
        }

        /// <summary>
        /// Returns -1 when no model or skeleton is loaded, which a caller can tell apart from a
        /// real count of zero.
        /// </summary>
        public int GetAnchorVertexCount()
        {
            if ( m_pmx == null || m_pmx.Skeleton == null ) return -1;
            return m_pmx.Skeleton.AnchorManager.GetAnchorVertexCount();
        }

        /// <summary>
        /// Decodes a packed index into an anchor and a position; an unknown index returns
        /// Vector3.Zero, which a caller cannot tell apart from a real vertex at the origin.
        /// </summary>
        public Vector3 GetAnchorVertexPosition( int vx )
        {
            Vector3 pos = Vector3.Zero;
            if ( m_pmx == null || m_pmx.Skeleton == null ) return pos;

            int ai, pi;
            WeightAnchorManager.FromAnchorVertexIndex( vx, out ai, out pi );
            List<Anchor> list = m_pmx.Skeleton.AnchorManager.AnchorList;
            if ( CP.InRange( list, ai ) && CP.InRange( list[ai].Position, pi ) )
            {
                pos = list[ai].Position[pi];
            }
            return pos;
        }

        public void UpdateVertexBuffer()
        {
            CreateVertexBuffer();
        }

        /// <summary>
        /// 頂点バッファを作成する
        /// </summary>
        /// <param name="vx">インデックスがあれば更新、負であれば新規作成</param>
        private void CreateVertexBuffer( int vx = -1 )
        {
            // A negative vx disposes all slots for a full rebuild; otherwise only slot vx is
            // disposed and rebuilt.
            if ( m_pmx == null || m_pmx.Skeleton == null ) return;

            if ( vx < 0 )
            {
                ReleaseVertexBuffer();//全作成の場合一旦破棄
            }
            else
            {
                if ( !CP.InRange( m_vb, vx ) ) return;
                if ( m_vb[vx] != null )
                {
                    m_vb[vx].Dispose();
                    m_vb[vx] = null;
                }
            }
            
            List<Anchor> acList = m_pmx.Skeleton.AnchorManager.AnchorList;
            if ( acList.Count <= 0 ) return;

            // If the anchor count no longer matches the buffer array, the array is resized and the
            // request becomes a full rebuild, even when a single index was given.
            if ( acList.Count != m_vb.Length )
            {
                vx = -1;
                ReleaseVertexBuffer();
                m_vb = new VertexBuffer[acList.Count];
            }
            if ( ( vx >= 0 ) && ( !CP.InRange( acList, vx ) ) ) return;

            // Colours are converted to ARGB integers once and captured by the lambda below.
            int col = this.VertexColor.ToArgb(), s_col = this.SelectedVertexColor.ToArgb();
            Func<int, VertexBuffer> createVB = index =>
            {
                if( !CP.InRange( acList, index ) ) return null;

                Anchor ac = acList[index];
                // Edit-fixed and mirrored anchors get no point buffer, so their vertices are
                // neither drawn nor returned by CalcVertexPosition.
                if ( ac.EditFix || ac.IsMirror ) return null;

                List<CustomVertex.PositionColored> pl = new List<CustomVertex.PositionColored>( 8 );
                for ( int i = 0; i < ac.Position.Length; i++ )
                {
                    // Only enabled positions are written, so the buffer's vertex count equals the
                    // anchor's enabled-position count that DrawVertex passes to DrawPrimitives.
                    if ( ac.PositionEnable[i] )
                    {
                        pl.Add( new CustomVertex.PositionColored( ac.Position[i].X, ac.Position[i].Y, ac.Position[i].Z, ac.PositionSelected[i] ? s_col : col ) );
                    }
                }

                if ( pl.Count <= 0 ) return null;

                // The buffer is sized as stride times point count; Pool.Managed lets Direct3D 9
                // restore it after a device reset.
                VertexBuffer vb = new VertexBuffer( m_manager.Direct3DDevice, CustomVertex.PositionColored.StrideSize * pl.Count, Usage.None, CustomVertex.PositionColored.Format, Pool.Managed );
                BufferProc.SetVertexData( vb, pl.ToArray() );

                return vb;
            };

            if ( vx < 0 )
            {
                for ( int i = 0; i < m_vb.Length; i++ )
                {
                    m_vb[i] = createVB( i );
                }
            }
            else
            {
                m_vb[vx] = createVB( vx );
            }
        }

        /// <summary>
        /// Draws each visible anchor's points as a point list. It clears only the depth buffer, so
        /// points are depth-tested against each other and not against anything drawn earlier.
        /// ZEnable, ColorVertex and Lighting are saved and restored around the loop. Any exception
        /// is caught and ignored.
        /// </summary>
        private void DrawVertex()
        {
            if( m_pmx == null || m_pmx.Skeleton == null )return;
            if( m_vb == null ) return;

            try
            {
                Device dev = m_manager.Direct3DDevice;

                bool colorVertex = dev.GetRenderState<bool>( RenderState.ColorVertex );
                bool zEnable = dev.GetRenderState<bool>( RenderState.ZEnable );
                bool lighting = dev.GetRenderState<bool>( RenderState.Lighting );
                dev.Clear( ClearFlags.ZBuffer, Color.Black.ToArgb(), 1.0f, 0 );
                dev.SetRenderState( RenderState.ZEnable, true );
                dev.SetRenderState( RenderState.ColorVertex, true );
                dev.SetRenderState( RenderState.Lighting, false );
                dev.SetRenderState( RenderState.PointSize, PointSize );
                dev.SetTexture( 0, null );
                for ( int i = 0; i < Visible.Length; i++ )
                {
                    if ( !Visible[i] ) continue;
                    if ( m_vb[i] == null ) continue;
                    dev.SetStreamSource( 0, m_vb[i], 0, CustomVertex.PositionColored.StrideSize );
                    dev.VertexFormat = CustomVertex.PositionColored.Format;
                    // The primitive count must match the number of points written by
                    // CreateVertexBuffer; both come from the anchor's enabled positions.
                    dev.DrawPrimitives( PrimitiveType.PointList, 0, m_pmx.Skeleton.AnchorManager.AnchorList[i].GetEnablePositionCount() );
                }
                dev.SetRenderState( RenderState.ZEnable, zEnable );
                dev.SetRenderState( RenderState.ColorVertex, colorVertex );
                dev.SetRenderState( RenderState.Lighting, lighting );
            }
            catch ( Exception )
            {
            }
        }

        /// <summary>
        /// Draws the layers in a fixed order: solids, then outlines, then points, so each later
        /// layer appears over the earlier ones. Any exception in the frame is caught and ignored.
        /// </summary>
        protected override void Draw( object sender, D3DManager.RenderEventArgs e )
        {
            if ( !Enable ) return;

            try
            {
                Matrix world = m_manager.Direct3DDevice.GetTransform( TransformState.World );
                bool zEnable = m_manager.ZBufferEnable;
                // The solids are drawn with the Z buffer off, ambient set to white and the light
                // set to black; the finally block restores all four values even if a model's Draw
                // throws.
                m_manager.ZBufferEnable = false;
                Color ambient = m_manager.Ambient;
                m_manager.Ambient = Color.White;
                Color4 light = m_manager.GetLightColor();
                m_manager.SetLightColor( new Color4( Color.Black ) );
                int acount = SolidObject.Length;
                try
                {
                    for ( int i = 0; i < acount; i++ )
                    {
                        if ( Visible[i] ) SolidObject[i].Draw( this, e );
                    }
                }
                finally
                {
                    m_manager.Direct3DDevice.SetTransform( TransformState.World, world );
                    m_manager.ZBufferEnable = zEnable;
                    m_manager.Ambient = ambient;
                    m_manager.SetLightColor( light );
                }

                acount = Visible.Length;
                // Each line model's Enable is set from Visible on every frame, so changes to
                // Visible take effect without a rebuild.
                for ( int i = 0; i < acount; i++ )
                {
                    m_lineManager[i].Enable = Visible[i];
                }
                m_lineManager.Draw(sender, e);
            
                if ( ShowVertex ) this.DrawVertex();
            
                // The world matrix is restored again, because the outline and point passes come
                // after the first restore.
                m_manager.Direct3DDevice.SetTransform( TransformState.World, world );
            }
            catch ( Exception ){ }
        }

        /// <summary>
        /// Rayとアンカーとの交差を判定する
        /// 手前にある一つのアンカーのみ対象とする
        /// </summary>
        /// <param name="org">Rayの原点</param>
        /// <param name="dir">Rayの方向</param>
        /// <returns>Rayと交差したアンカーインデックス。最も手前のアンカーを返す</returns>
        public int GetRayCrossAnchor( Vector3 org, Vector3 dir )
        {
            // Keeps the smallest hit distance seen so far; index stays -1 when no visible anchor
            // is hit.
            float f;
            float dest = float.MaxValue;
            int index = -1;

            for ( int i = 0; i < SolidPmx.Length; i++ )
            {
                if ( Visible[i] )
                {
                    // SolidPmx vertices are already in world placement, so org and dir must be in
                    // that same space; a negative return means no face was hit.
                    int v = PmxEditor.CE.GetRayCrossFace( SolidPmx[i], org, dir, out f );
                    if ( v >= 0 )
                    {
                        if( f < dest )
                        {
                            dest = f;
                            index = i;
                        }
                    }
                }
            }
            return index;
        }

        /// <summary>
        /// Combines the device's current matrices in SlimDX row-vector order, world then view then
        /// projection, for Vector3.Project.
        /// </summary>
        public void GetDeviceParameter( out Matrix wvp, out Viewport vp )
        {
            Device dev = m_manager.Direct3DDevice;
            vp = dev.Viewport;
            Matrix proj = dev.GetTransform( TransformState.Projection );
            Matrix view = dev.GetTransform( TransformState.View );
            Matrix world = dev.GetTransform( TransformState.World );
            wvp = world * view * proj;
        }

        /// <summary>
        /// Projects each pickable anchor vertex to screen coordinates and pairs it with its packed
        /// index. It applies the same exclusions as the point buffers and also skips anchors hidden
        /// by Visible. When drawing is disabled it returns an empty array.
        /// </summary>
        public VertexIndexPosition[] CalcVertexPosition()
        {
            if( m_pmx == null || m_pmx.Skeleton == null || !Enable ) return new VertexIndexPosition[0];

            Viewport vp;
            Matrix wvp;
            GetDeviceParameter( out wvp, out vp );

            List<Anchor> ac = m_pmx.Skeleton.AnchorManager.AnchorList;
            List<VertexIndexPosition> ret = new List<VertexIndexPosition>( ac.Count * 8 );
            for ( int i = 0; i < ac.Count; i++ )
            {
                if ( !Visible[i] ) continue;
                if ( ac[i].EditFix ) continue;
                if ( ac[i].IsMirror ) continue;

                for ( int v = 0; v < ac[i].Position.Length; v++ )
                {
                    if ( ac[i].PositionEnable[v] )
                    {
                        Vector3 pos = Vector3.Project( ac[i].Position[v], vp.X, vp.Y, vp.Width, vp.Height, vp.MinZ, vp.MaxZ, wvp );
                        ret.Add( new VertexIndexPosition( WeightAnchorManager.ToAnchorVertexIndex( i, v ), pos, 0 ) );            
                    }
                }
            }
            return ret.ToArray();
        }

        /// <summary>
        /// Returns the packed indices of projected vertices that fall inside rect after it is
        /// clipped to the back buffer. For example, rect (-10, 20, 100, 50) on an 800 by 600 buffer
        /// becomes (0, 20, 90, 50).
        /// </summary>
        public int[] GetIndices_HighLevel( Rectangle rect, VertexIndexPosition[] pos )
        {
            if ( m_pmx == null || m_pmx.Skeleton == null || !Enable ) return new int[0];

            int bbw = m_manager.PresentParameters.BackBufferWidth;
            int bbh = m_manager.PresentParameters.BackBufferHeight;

            int x = Math.Max( rect.X, 0 ); 
            int y = Math.Max( rect.Y, 0 ); 
            int r = Math.Min( rect.Right, bbw ); 
            int b = Math.Min( rect.Bottom, bbh );

            List<int> ret = new List<int>( pos.Length );
            Rectangle cr = new Rectangle( x, y, r - x, b - y );
            for ( int i = 0; i < pos.Length; i++ )
            {
                // Adding 0.5 before the int cast rounds positive coordinates to the nearest pixel,
                // so 12.6 becomes 13 and 12.4 becomes 12.
                int px = (int)( pos[i].Position.X + 0.5f );
                int py = (int)( pos[i].Position.Y + 0.5f );
                // Rectangle.Contains includes the left and top edges but excludes the right and
                // bottom ones.
                if ( cr.Contains( px, py ) )
                {
                    ret.Add( pos[i].Index );
                }
            }
            return ret.ToArray();
        }

        /// <summary>
        /// Releases the point buffers, the line models and the solid models; m_lineManager is
        /// nulled after it is disposed.
        /// </summary>
        public void Dispose()
        {
            ReleaseVertexBuffer();
            if ( m_lineManager != null )
            {
                m_lineManager.Dispose();
                m_lineManager = null;
            }
            int acount = SolidObject.Length;
            for ( int i = 0; i < acount; i++ )
            {
                if ( SolidObject[i] != null )
                {
                    SolidObject[i].Dispose();
                    SolidObject[i] = null;
                }
            }
        }
    }
}
