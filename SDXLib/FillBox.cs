/*
 * Draws a box as solid colored triangles on top of the wire outline that LineBox provides.
 * CreateBox first builds the base outline, then builds eight fill vertices from the base corner
 * positions and 36 indices (two triangles per side), and uploads both through the overridden
 * buffer methods. DrawModel saves and changes render states, draws the fill, optionally draws an
 * axis with depth testing off, restores the states, and then draws the outline through the base
 * class. GetFacePosition reads the triangle corners back from the same vertex and index arrays.
 */
using SlimDX;
using SlimDX.Direct3D9;

namespace SDXLib
{
    class FillBox : LineBox
    {
        protected System.Drawing.Color m_fillCol = System.Drawing.Color.Yellow;
        protected CustomVertex.PositionColored[] m_vertex2;
        protected VertexBuffer m_vb2;
        protected IndexBuffer m_ib2;
        protected ushort[] m_index2;

        public bool EnableAxis;
        public bool EnableDrawLine = true;
        public bool ZClear = true;

        public System.Drawing.Color FillColor
        {
            get { return m_fillCol; }
            set
            {
                m_fillCol = value;
                // Calls the overridden CreateVertexBuffer, so both the base buffer and the fill
                // buffer are rebuilt from the current vertex arrays.
                CreateVertexBuffer();
            }
        }

        private LineAxis m_axis;
        public LineAxis Axis
        {
            get
            {
                // Created only when first requested, so DrawModel draws no axis until this
                // property has been read.
                if (m_axis == null)
                {
                    m_axis = new LineAxis(m_d3d);
                }
                return m_axis;
            }
        }


        public FillBox(Device d)
            : base(d)
        {
        }

        public FillBox(Device d, float width, float height, float depth, Vector3 offset, System.Drawing.Color col, System.Drawing.Color fillCol)
            : this(d)
        {
            this.CreateBox(width, height, depth, offset, col, fillCol);
        }

        public void CreateBox(float width, float height, float depth, Vector3 offset, System.Drawing.Color col, System.Drawing.Color fillCol)
        {
            CreateBox(width, height, depth, offset, col);

            int vsize = 8;
            m_vertex2 = new CustomVertex.PositionColored[vsize];
            this.m_fillCol = fillCol;
            int colarg = m_fillCol.ToArgb();
            // Vertices 0 to 3 come from m_pos[0] and vertices 4 to 7 from m_pos[1]; for example, i
            // = 5 reads m_pos[1][1].
            for (int i = 0; i < vsize; i++ )
{                m_vertex2[i] = new CustomVertex.PositionColored(m_pos[i / 4][i % 4], colarg);            }
            CreateVertexBuffer();

            // Twelve triangles, two for each side. Culling is turned off while drawing, so their
            // winding order does not matter.
            m_index2 = new ushort[]
            {
				0, 1, 2,
				2, 3, 0,
				2, 6, 5,
				5, 1, 2,
				0, 1, 4,
				4, 5, 1,
				0, 3, 4,
				4, 7, 3,
				2, 6, 3,
				3, 7, 6,
				4, 5, 6,
				6, 4, 7,
            };

            CreateIndexBuffer();
        }
        protected override void CreateVertexBuffer()
        {
            base.CreateVertexBuffer();

            // If this runs before the fill vertices exist, only the base buffer is built.
            if (m_vertex2 == null)
            {
                return;
            }

            if (m_vb2 != null)
            {
                m_vb2.Dispose();
                m_vb2 = null;
            }

            m_vb2 = new VertexBuffer(
                    m_d3d,
                    CustomVertex.PositionColored.StrideSize * m_vertex2.Length,
                    0,
                    CustomVertex.PositionColored.Format,
                    Pool.Managed);

            BufferProc.SetVertexData(m_vb2, m_vertex2);
        }

        protected override void CreateIndexBuffer()
        {
            base.CreateIndexBuffer();

            if (m_index2 == null)
            {
                return;
            }
            if (m_ib2 != null)
            {
                m_ib2.Dispose();
                m_ib2 = null;
            }
            // Two bytes per index, and the final true selects 16-bit indices to match the ushort
            // array.
            m_ib2 = new IndexBuffer(m_d3d, m_index2.Length * sizeof(short), Usage.None, Pool.Managed, true);
            BufferProc.SetIndexData(m_ib2, m_index2);
        }
        public override void DrawModel()
        {
            Device d = m_d3d;

            if (this.ZClear
                )
            {
                // Clearing depth to 1.0 lets the box draw over whatever was rendered before it.
                d.Clear(ClearFlags.ZBuffer, 0, 1.0f, 0);
            }

            // The current states are saved here so they can be restored after the fill pass.
            bool rs137 = d.GetRenderState<bool>(RenderState.Lighting);
            d.SetRenderState(RenderState.Lighting, false);

            bool rsZENABLE = d.GetRenderState<bool>(RenderState.ZEnable);
            d.SetRenderState(RenderState.ZEnable, true);

            Cull rs22 = d.GetRenderState<Cull>(RenderState.CullMode);
            d.SetRenderState(RenderState.CullMode, Cull.None);

            // No texture is bound, so the vertex colors are drawn without a leftover texture.
            d.SetTexture(0, null);

            d.Indices = m_ib2;
            d.SetStreamSource(0, m_vb2, 0, CustomVertex.PositionColored.StrideSize);
            d.VertexFormat = CustomVertex.PositionColored.Format;
            d.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, m_vertex.Length, 0, m_index2.Length / 3);

            // The axis is drawn with depth testing off, so it stays visible through the filled
            // sides.
            d.SetRenderState(RenderState.ZEnable, false);

            if (this.EnableAxis && m_axis != null)
            {
                m_axis.DrawModelMin();
            }

            // States are restored before the base outline draws, so the lines use the caller's
            // settings.
            d.SetRenderState(RenderState.Lighting, rs137);
            d.SetRenderState(RenderState.ZEnable, rsZENABLE);
            d.SetRenderState(RenderState.CullMode, rs22);

            if (EnableDrawLine)
            {
                base.DrawModel();
            }
        }


        public override void Dispose()
        {
            if (m_axis != null)
            {
                m_axis.Dispose();
                m_axis = null;
            }

            if (m_vb2 != null)
            {
                m_vb2.Dispose();
                m_vb2 = null;
            }
            if (m_ib2 != null)
            {
                m_ib2.Dispose();
                m_ib2 = null;
            }
            base.Dispose();
        }



        /// <summary>
        /// faceIndex counts triangles from 0 to 11, not box sides. For example, faceIndex 1 reads
        /// indices 3, 4 and 5, which give vertices 2, 3 and 0. An index outside that range throws.
        /// </summary>
        public Vector3[] GetFacePosition(int faceIndex)
        {
            return new Vector3[]
            {
                this.m_vertex2[m_index2[faceIndex *3]].Position,
                this.m_vertex2[m_index2[faceIndex *3 + 1]].Position,
                this.m_vertex2[m_index2[faceIndex *3 + 2]].Position,
            };
        }
    }
}
