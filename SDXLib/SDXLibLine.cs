/*
 * Builds wireframe meshes for a sphere, a hemisphere, a cylinder, a capsule and a set of
 * coordinate axes, on top of PrimitiveLineModel, which holds m_vertex, m_index and m_col and
 * creates the buffers. Each build method stores its parameters and computes point positions. It
 * rotates each point about the shape's own centre when the rotation is not identity, then adds the
 * offset. It fills m_vertex and calls CreateVertexBuffer, then fills m_index with pairs of 16-bit
 * indices, each pair joining two points, and calls CreateIndexBuffer. UpdateColor rebuilds the
 * whole mesh from the stored parameters, because the colour is baked into every vertex. The
 * capsule reuses the static hemisphere and cylinder helpers and shifts their indices by the vertex
 * counts of the blocks placed before them.
 */
using SlimDX;
using SlimDX.Direct3D9;
using System;
using System.Drawing;

namespace SDXLib
{
////////////////////////////////////////////////////////////////////////
// 以下、基本的な（球とかの）描画ルーチン。
////////////////////////////////////////////////////////////////////////

//######################################################################
// 球描画クラス。
//######################################################################
    class LineSphere : PrimitiveLineModel
    {
//++ フィールド ++
        float m_r;

        // 生成条件
        int   m_slices   = 32;
        /// <summary>
        /// slices and stacks set how finely each drawn line is divided; lineSlices and lineStacks
        /// set how many meridians and how many parallels are drawn. All are kept so UpdateColor can
        /// rebuild the same shape.
        /// </summary>
        int   m_stacks   = 32;
        int   m_lineSlices  = 8;
        int   m_lineStacks  = 8;

        /// <summary>
        /// Offset and rotation are stored only so that UpdateColor can pass them back into
        /// CreateSphere.
        /// </summary>
        Vector3 m_offset = Vector3.Zero;
        Quaternion m_rot;

//++ プロパティ ++
        public float Radius { get { return m_r; } }

//++ コンストラクタ ++        

        public LineSphere(Device d) : base(d)   // ★ BaseにはDeviceオブジェクトが必要（Ｄ３Ｄ操作用）。
        {
        }
        /// <summary>
        /// Builds the geometry immediately; the single-argument constructor leaves the buffers to a
        /// later CreateSphere call.
        /// </summary>
        public LineSphere(Device d, float r, int slices, int stacks, int lineSlices, int lineStacks, Vector3 offset, Color col) : this(d)
        {
            CreateSphere(r, slices, stacks, lineSlices, lineStacks, offset, col);
        }

        public void CreateSphere(float r, int slices, int stacks, int lineSlices, int lineStacks, Vector3 offset, Color col)
        {
            // Passing Quaternion.Identity makes the helpers skip the matrix transform entirely.
            CreateSphere(r, slices, stacks, lineSlices, lineStacks, offset, Quaternion.Identity, col);
        }

        /// <summary>
        /// The vertex array holds lineSlices meridian runs of stacks+1 points each, followed by
        /// lineStacks+1 parallel rings of slices points each.
        /// </summary>
        public void CreateSphere(float r, int slices, int stacks, int lineSlices, int lineStacks, Vector3 offset, Quaternion rot, Color col)
        {
            m_r = r;
            m_slices = slices;
            m_stacks = stacks;
            m_lineSlices = lineSlices;
            m_lineStacks = lineStacks;
            m_offset = offset;
            m_rot = rot;

            // m_col is kept in the base class; the colour is converted to a 32-bit ARGB value once
            // and written into every vertex below.
            m_col = col;

            // 子午線をS分割し（lineSlices個作る）、
            // まず各子午線をstacks分割。

            Vector3[][] vSphereM = GetSphereMeridians(r, lineSlices, stacks, offset, rot);
            // Example: lineSlices 8 and stacks 32 give 8 × 33 = 264 meridian vertices.
            int nSphereMVertex = lineSlices * (stacks + 1);

            // 緯度線を作る。
            Vector3[][] vSphereP = GetSphereParallels(r, slices, lineStacks, offset, rot);
            // Example: slices 32 and lineStacks 8 give 32 × 9 = 288 parallel vertices, so 552 in
            // total with the meridians above.
            int nSphereMP = slices * (lineStacks + 1);

            int nvsize = nSphereMVertex + nSphereMP;
            m_vertex = new CustomVertex.PositionColored[nvsize];

            // 各頂点に、座標を除く各情報を付加し配列化（ただしまだIBは作らない）。
            int i = 0;
            int col32 = m_col.ToArgb();
            for (int j = 0; j < lineSlices; j++)
            {
                // Meridian j, point k lands at index j*(stacks+1)+k, which the meridian index loop
                // below relies on.
                for (int k = 0; k < stacks + 1; k++) m_vertex[i++] = new CustomVertex.PositionColored(vSphereM[j][k], col32);
            }
            // The first and last rings lie at the poles, where the ring radius is zero, so all
            // their slices points coincide.
            for (int j = 0; j < lineStacks + 1; j++)
            {
                for (int k = 0; k < slices; k++) m_vertex[i++] = new CustomVertex.PositionColored(vSphereP[j][k], col32);
            }

            CreateVertexBuffer();

            // インデックスバッファ。
            int isSize1 = lineSlices * stacks;
            // Each meridian has stacks segments and each segment takes two indices, so 8 meridians
            // × 32 stacks need 512 indices.
            int isSize2 = isSize1 * 2;
            int[] iSphereMIndices = new int[isSize2];

            i = 0;
            int k0 = 0;
            for (int j = 0; j < lineSlices; j++)
            {
                for (int k = 0; k < stacks; k++)
                {
                    // Joins point k0 to k0+1 along the same meridian.
                    iSphereMIndices[i++] = k0++;
                    iSphereMIndices[i++] = k0;
                }

                // Skips the last point of the meridian so that no segment joins it to the first
                // point of the next meridian. With stacks 2, meridian 0 yields 0-1 and 1-2, and
                // meridian 1 starts at 3.
                ++k0;
            }

            // Each ring has slices segments, including the one that closes the loop, so no point
            // is skipped here, unlike the meridians.
            int isSize3 = slices * (lineStacks + 1);
            int isSize4 = isSize3 * 2;
            int[] iSphereMPI = new int[isSize4];
            i = 0;
            k0 = 0;

            for (int j = 0; j < lineStacks + 1; j++)
            {
                // Remembers the ring's first point for the closing segment.
                int k2 = k0;
                for (int k = 0; k < slices - 1; k++)
                {
                    iSphereMPI[i++] = k0++;
                    iSphereMPI[i++] = k0;
                }

                // The closing segment runs from the ring's last point back to k2, and the
                // post-increment moves k0 to the next ring's first point.
                iSphereMPI[i++] = k0++;
                iSphereMPI[i++] = k2;
            }

            isSize4 = isSize2 + isSize4;
            // Indices are stored as ushort, so the casts below wrap for any vertex index above
            // 65535; total vertex counts must stay within that range.
            m_index = new ushort[isSize4];

            i = 0;
            for (int j = 0; j < isSize2; j++) m_index[i++] = (ushort)iSphereMIndices[j];
            // Parallel vertices follow all the meridian vertices in m_vertex, so their ring-local
            // indices are shifted by nSphereMVertex.
            for (int j = 0; j < isSize4 - isSize2; j++) m_index[i++] = (ushort)(iSphereMPI[j] + nSphereMVertex);

            CreateIndexBuffer();    // バッファにコピー。
        }

        Vector3[][] GetSphereMeridians(float r, int slices, int stacks, Vector3 offset)
        {
            return GetSphereMeridians(r, slices, stacks, offset, Quaternion.Identity);
        }

        Vector3[][] GetSphereMeridians(float r, int slices, int stacks, Vector3 offset, Quaternion rot)
        {
            int nvs1dim = slices;
            int nvs2dim = stacks + 1;
            Vector3[][] pVertexS = new Vector3[nvs1dim][];
            for (int i = 0; i < nvs1dim; i++) pVertexS[i] = new Vector3[nvs2dim];
            float rr = r * r;
            // Here slices is the number of meridians (CreateSphere passes lineSlices); they are
            // spread evenly around the Y axis.
            float slicesAngelDelt = (float)(Math.PI * 2) / slices;
            float polarAngle = 0;
            // Latitude steps evenly by angle from the north pole (π/2) to the south pole (−π/2) in
            // stacks steps. With stacks 4 that gives 90°, 45°, 0°, −45° and −90°.
            float latitudeAngleDelt = (float)Math.PI / (float)stacks;
            bool rotFlag = false;
            Matrix rotMatrix = Matrix.Identity;
            // The exact comparison with Identity decides whether the rotation matrix is used at
            // all; any other quaternion is turned into a matrix once, before the loops.
            if (rot != Quaternion.Identity) { rotFlag = true; rotMatrix = Matrix.RotationQuaternion(rot); }
            for (int i0 = 0; i0 < nvs1dim; i0++)
            {
                float latitudeAngle = (float)Math.PI / 2;  // 北極。
                float relativeY = r * (float)Math.Sin(latitudeAngle);   // top. = rel top.

                // Despite their names, sinTheta holds cos(polarAngle) and cosTheta holds
                // sin(polarAngle). X therefore follows the cosine and Z the sine, as in
                // GetSphereParallels, so meridians meet the parallel points at the same angles.
                float sinTheta = (float)Math.Cos(polarAngle);
                float cosTheta = (float)Math.Sin(polarAngle);

                for (int j0 = 0; j0 < nvs2dim; j0++)
                {
                    // Radius of the horizontal circle at this height, sqrt(r² − y²). At a pole y =
                    // ±r and the radius is 0.
                    float xzPlaneRadius = (float)Math.Sqrt((float)(rr - relativeY * relativeY));
                    float relativeX = xzPlaneRadius * sinTheta;
                    float relativeZ = xzPlaneRadius * cosTheta;

                    // TransformNormal applies only the rotation part, so each point turns about
                    // the sphere's centre before the offset moves it.
                    if (rotFlag) pVertexS[i0][j0] = Vector3.TransformNormal(new Vector3(relativeX, relativeY, relativeZ), rotMatrix) + offset;
                    else pVertexS[i0][j0] = new Vector3(relativeX, relativeY, relativeZ) + offset;

                    // 次のステップ。
                    latitudeAngle -= latitudeAngleDelt;
                    // Y is recomputed from the angle rather than stepped linearly, so meridian
                    // points are evenly spaced along the arc.
                    relativeY = r * (float)Math.Sin(latitudeAngle);
                }

                polarAngle += slicesAngelDelt;  // 分割数（slices）が多いほど滑らかな球体になる。
            }
            return pVertexS;
        }

        Vector3[][] GetSphereParallels(float r, int slices, int stacks, Vector3 offset)
        {
            return GetSphereParallels(r, slices, stacks, offset, Quaternion.Identity);
        }

        Vector3[][] GetSphereParallels(float r, int slices, int stacks, Vector3 offset, Quaternion rot)
        {
            int pvs1dim = stacks + 1;
            int pvs2dim = slices;
            Vector3[][] pVertexP = new Vector3[pvs1dim][];
            for (int i = 0; i < pvs1dim; i++) pVertexP[i] = new Vector3[pvs2dim];
            float rr = r * r;
            float y = r;
            // Parallels are spaced evenly in height, not in angle, from y = r down to −r. With r 1
            // and stacks 8 the step is 0.25, giving y = 1, 0.75, …, −1.
            float stackHeightDelt = 2.0f * r / stacks;
            float slicesAngelDelt = (float)(Math.PI * 2) / slices;

            bool rotFlag = false;
            Matrix rm = Matrix.Identity;
            if (rot != Quaternion.Identity) { rotFlag = true; rm = Matrix.RotationQuaternion(rot); }

            for (int i = 0; i < pvs1dim; i++)
            {
                // Ring radius at height y. The top and bottom rows collapse to single points at
                // the poles.
                float xzPlaneRadius = (float)Math.Sqrt(rr - y * y);
                float polarAngle = 0;

                for (int j = 0; j < pvs2dim; j++)
                {
                    // Every ring starts at angle 0, on the +X side of its centre.
                    float x = xzPlaneRadius * (float)Math.Cos(polarAngle);
                    float z = xzPlaneRadius * (float)Math.Sin(polarAngle);
                    if (rotFlag) pVertexP[i][j] = Vector3.TransformNormal(new Vector3(x, y, z), rm) + offset;
                    else pVertexP[i][j] = new Vector3(x, y, z) + offset;
                    polarAngle += slicesAngelDelt;
                }

                y -= stackHeightDelt;
            }
            return pVertexP;
        }

        public override void UpdateColor(Color col)
        {
            // Colour is stored per vertex, so a colour change rebuilds the vertex and index arrays
            // and both buffers from the saved parameters.
            CreateSphere(m_r, m_slices, m_stacks, m_lineSlices, m_lineStacks, m_offset, m_rot, col);
        }
    }


//######################################################################
// 半球描画クラス。
//######################################################################
    class LineHalhSphere : PrimitiveLineModel
    {
//++ フィールド  ++
        float m_r;
        /// <summary>
        /// Selects the half: true builds from the north pole down to the equator, false from the
        /// equator down to the south pole.
        /// </summary>
        bool m_up;

        // 生成条件
        int   m_slices      = 32;
        /// <summary>
        /// These defaults have the same roles as in LineSphere; stacks here divides a quarter arc
        /// instead of a half arc.
        /// </summary>
        int   m_stacks      = 16;
        int   m_lineSlices  = 8;
        int   m_lineStacks  = 4;
        
        Vector3 m_offset = Vector3.Zero;
        /// <summary>
        /// Rotation is stored only for UpdateColor, which passes it back into CreateHalhSphere.
        /// </summary>
        Quaternion m_rot;
//++ プロパティ ++
        public float Radius { get { return m_r; } }

//++ コンストラクタ ++
        public LineHalhSphere(Device d) : base(d)   // ★ BaseにはDeviceオブジェクトが必要（Ｄ３Ｄ操作用）。
        {
        }

        public LineHalhSphere(Device d, float r, int slices, int stacks, int lineSlices, int lineStacks, bool up, Vector3 offset, Color col) : this(d)
        {
            CreateHalhSphere(r, slices, stacks, lineSlices, lineStacks, up, offset, col);
        }

        public void CreateHalhSphere(float r, int slices, int stacks, int lineSlices, int lineStacks, bool up, Vector3 offset, Color col)
        {
            CreateHalhSphere(r, slices, stacks, lineSlices, lineStacks, up, offset, Quaternion.Identity, col);
        }

        /// <summary>
        /// Uses the same layout as the sphere: meridian runs first, then parallel rings.
        /// GetHalfSphereIndexs assumes this order and these counts.
        /// </summary>
        public void CreateHalhSphere(float r, int slices, int stacks, int lineSlices, int lineStacks, bool up, Vector3 offset, Quaternion rot, Color col)
        {
            m_r = r;
            m_slices = slices;
            m_stacks = stacks;
            m_lineSlices = lineSlices;
            m_lineStacks = lineStacks;
            m_up = up;

            m_offset = offset;
            m_rot = rot;

            m_col = col;

            // lineSlices is passed as the meridian count, so the array length is
            // lineSlices*(stacks+1).
            CustomVertex.PositionColored[] meridians = GetHalfSphereMeridians(r, lineSlices, stacks, up, offset, rot, col);
            int num_of_meridians = meridians.Length;
            CustomVertex.PositionColored[] parallels = GetHalfSphereParallels(r, slices, lineStacks, up, offset, rot, col);
            int num_of_parallels = parallels.Length;

            int n = num_of_meridians + num_of_parallels;
            m_vertex = new CustomVertex.PositionColored[n];

            int idx = 0;
            for (int i = 0; i < num_of_meridians; i++) m_vertex[idx++] = meridians[i];
            for (int i = 0; i < num_of_parallels; i++) m_vertex[idx++] = parallels[i];

            CreateVertexBuffer();

            // インデックスバッファ。
            m_index = GetHalfSphereIndexs(slices, stacks, lineSlices, lineStacks);

            CreateIndexBuffer();
        }

        /// <summary>
        /// Static, so the capsule can reuse it. The indices refer to a block that begins with the
        /// meridian vertices at index 0, followed directly by the parallel vertices.
        /// </summary>
        public static ushort[] GetHalfSphereIndexs(int slices, int stacks, int lineSlices, int lineStacks)
        {
            int mLen1 = lineSlices * stacks;
            int mLen2 = mLen1 * 2;
            int[] iMeridians = new int[mLen2];
            int i = 0;
            int k = 0;
            for (int j = 0; j < lineSlices; j++)
            {
                for (int k2 = 0; k2 < stacks; k2++)
                {
                    iMeridians[i++] = k++;
                    iMeridians[i++] = k;
                }

                // Skips the end point of each meridian so that consecutive meridians are not
                // joined.
                k++;
            }
            int pLen1 = slices * (lineStacks + 1);
            int pLen2 = pLen1 * 2;
            int[] iParallels = new int[pLen2];
            i = 0;
            k = 0;
            for (int j = 0; j < lineStacks + 1; j++)
            {
                // First point of the ring, used for the segment that closes it.
                int k2 = k;
                for (int k3 = 0; k3 < slices - 1; k3++)
                {
                    iParallels[i++] = k++;
                    iParallels[i++] = k;
                }

                iParallels[i++] = k++;
                iParallels[i++] = k2;
            }

            int count = mLen2 + pLen2;
            ushort[] iIndices = new ushort[count];
            i = 0;
            for (int j = 0; j < mLen2; j++)
            {
                iIndices[i++] = (ushort)iMeridians[j];
            }
            for (int j = 0; j < pLen2; j++)
            {
                // Parallel vertices start after the lineSlices*(stacks+1) meridian vertices. This
                // only matches when the same lineSlices and stacks were given to
                // GetHalfSphereMeridians.
                iIndices[i++] = (ushort)(iParallels[j] + lineSlices * (stacks + 1));
            }

            return iIndices;
        }

        public static CustomVertex.PositionColored[] GetHalfSphereMeridians(float r, int slices, int stacks, bool up, Vector3 offset, Color col)
        {
            return GetHalfSphereMeridians(r, slices, stacks, up, offset, Quaternion.Identity, col);
        }

        public static CustomVertex.PositionColored[] GetHalfSphereMeridians(float r, int slices, int stacks, bool up, Vector3 offset, Quaternion rot, Color col)
        {
            int nvs1dim = slices;
            int nvs2dim = stacks + 1;
            Vector3[][] pVertexS = new Vector3[nvs1dim][];
            for (int i = 0; i < nvs1dim; i++) pVertexS[i] = new Vector3[nvs2dim];
            float rr = r * r;
            float slicesAngelDelt = (float)(Math.PI * 2) / slices;
            float polarAngle = 0;
            // A quarter turn split into stacks steps; stacks 16 gives π/32 per step and covers 90°
            // in stacks+1 points.
            float latitudeAngleDelt = (float)Math.PI / (float)(stacks * 2);

            bool rotFlag = false;
            Matrix rm = Matrix.Identity;
            if (rot != Quaternion.Identity) { rotFlag = true; rm = Matrix.RotationQuaternion(rot); }

            for (int i0 = 0; i0 < nvs1dim; i0++)
            {
                // With stacks 2 the upper half visits 90°, 45°, 0° and the lower half 0°, −45°,
                // −90°; both halves include the equator.
                float latitudeAngle = up ? (float)Math.PI / 2 : 0;  // 北極、または赤道から。
                float relativeY = r * (float)Math.Sin(latitudeAngle);

                float cosPolar = (float)Math.Cos(polarAngle);
                float sinPolar = (float)Math.Sin(polarAngle);

                for (int j0 = 0; j0 < nvs2dim; j0++)
                {
                    float xzPlaneRadius = (float)Math.Sqrt(rr - relativeY * relativeY);
                    float relativeX = xzPlaneRadius * cosPolar;
                    float relativeZ = xzPlaneRadius * sinPolar;

                    if (rotFlag) pVertexS[i0][j0] = Vector3.TransformNormal(new Vector3(relativeX, relativeY, relativeZ), rm) + offset;
                    else pVertexS[i0][j0] = new Vector3(relativeX, relativeY, relativeZ) + offset;

                    // 次のステップ。
                    latitudeAngle -= latitudeAngleDelt;
                    // Y follows the sine of the latitude, so the points are evenly spaced along
                    // the arc.
                    relativeY = r * (float)Math.Sin(latitudeAngle);
                }

                polarAngle += slicesAngelDelt;
            }

            // Flattened meridian by meridian: meridian i, point j goes to i*(stacks+1)+j.
            int n = slices * (stacks + 1);
            CustomVertex.PositionColored[] pVerticesM = new CustomVertex.PositionColored[n];
            int col32 = col.ToArgb();
            int idx = 0;
            for (int i = 0; i < slices; i++)
            {
                for (int j = 0; j < stacks + 1; j++) pVerticesM[idx++] = new CustomVertex.PositionColored(pVertexS[i][j], col32);
            }

            return pVerticesM;
        }

        public static CustomVertex.PositionColored[] GetHalfSphereParallels(float r, int slices, int stacks, bool up, Vector3 offset, Color col)
        {
            return GetHalfSphereParallels(r, slices, stacks, up, offset, Quaternion.Identity, col);
        }

        public static CustomVertex.PositionColored[] GetHalfSphereParallels(float r, int slices, int stacks, bool up, Vector3 offset, Quaternion rot, Color col)
        {
            int pvs1dim = stacks + 1;
            int pvs2dim = slices;
            Vector3[][] pVertexP = new Vector3[pvs1dim][];
            for (int i = 0; i < pvs1dim; i++) pVertexP[i] = new Vector3[pvs2dim];
            float rr = r * r;
            float y = up ? r : 0;
            // Rings are evenly spaced in height over one radius. Example: r 2, stacks 4, up gives
            // y = 2, 1.5, 1, 0.5, 0; down gives 0, −0.5, −1, −1.5, −2.
            float stackHeightDelt = r / stacks;
            float slicesAngelDelt = (float)(Math.PI * 2) / slices;

            bool rotFlag = false;
            Matrix rm = Matrix.Identity;
            if (rot != Quaternion.Identity) { rotFlag = true; rm = Matrix.RotationQuaternion(rot); }

            for (int i = 0; i < pvs1dim; i++)
            {
                // The ring at y = ±r has radius 0; the ring at y = 0 is the full equator.
                float xzPlaneRadius = (float)Math.Sqrt(rr - y * y);
                float polarAngle = 0;

                for (int j = 0; j < pvs2dim; j++)
                {
                    float x = xzPlaneRadius * (float)Math.Cos(polarAngle);
                    float z = xzPlaneRadius * (float)Math.Sin(polarAngle);
                    if (rotFlag) pVertexP[i][j] = Vector3.TransformNormal(new Vector3(x, y, z), rm) + offset;
                    else pVertexP[i][j] = new Vector3(x, y, z) + offset;
                    polarAngle += slicesAngelDelt;
                }

                y -= stackHeightDelt;
            }

            int n = slices * (stacks + 1);
            CustomVertex.PositionColored[] pVerticesP = new CustomVertex.PositionColored[n];
            int col32 = col.ToArgb();
            int idx = 0;
            // Flattened ring by ring: ring i, point j goes to i*slices+j.
            for (int i = 0; i < stacks + 1; i++)
            {
                for (int j = 0; j < slices; j++) pVerticesP[idx++] = new CustomVertex.PositionColored(pVertexP[i][j], col32);
            }
    
            return pVerticesP;
        }

        public override void UpdateColor(Color col)
        {
            // Rebuilds the whole hemisphere with the saved shape parameters so that the new colour
            // reaches every vertex.
            CreateHalhSphere(m_r, m_slices, m_stacks, m_lineSlices, m_lineStacks, m_up, m_offset, m_rot, col);
        }
    }


//######################################################################
// 円柱描画クラス。
//######################################################################
    class LineCylinder : PrimitiveLineModel
    {
//++ フィールド  ++
        float m_r;
        /// <summary>
        /// The height is centred on the origin: the rings sit at +height/2 and −height/2.
        /// </summary>
        float m_height;
        
        // 生成条件
        int   m_slices      = 8;
        /// <summary>
        /// Number of vertical lines joining the two rings; it is capped at m_slices when the
        /// indices are built.
        /// </summary>
        int   m_hl_slices   = 8;
        
        Vector3 m_offset = Vector3.Zero;
        Quaternion m_rot;
//++ プロパティ ++
        public float Radius { get { return m_r; } }
        public float Height { get { return m_height; } }

//++ コンストラクタ ++
    
        public LineCylinder(Device d) : base(d)   // ★ BaseにはDeviceオブジェクトが必要（Ｄ３Ｄ操作用）。
        {
        }

        /// <summary>
        /// Builds immediately; the Device-only constructor defers this to CreateCylinder.
        /// </summary>
        public LineCylinder(Device d, float r, float height, int slices, int hl_slices, Vector3 offset, Color col) : this(d)
        {
            CreateCylinder(r, height, slices, hl_slices, offset, col);
        }

        public void CreateCylinder(float r, float height, int slices, int hl_slices, Vector3 offset, Color col)
        {
            CreateCylinder(r, height, slices, hl_slices, offset, Quaternion.Identity, col);
        }

        public void CreateCylinder(float r, float height, int slices, int hl_slices, Vector3 offset, Quaternion rot, Color col)
        {
            m_r = r;
            m_height = height;

            m_slices = slices;
            m_hl_slices = hl_slices;

            m_col = col;
            m_offset = offset;
            m_rot = rot;

            // The vertex layout depends only on slices; hl_slices affects only which vertical
            // lines are indexed.
            m_vertex = GetCylinderVertex(r, height, slices, offset, rot, col);
            CreateVertexBuffer();

            // インデックスバッファ。
            m_index = GetCylinderIndexs(slices, hl_slices);

            CreateIndexBuffer();
        }

        public static CustomVertex.PositionColored[] GetCylinderVertex(float r, float height, int slices, Vector3 offset, Color col)
        {
            return GetCylinderVertex(r, height, slices, offset, Quaternion.Identity, col);
        }
        
        public static CustomVertex.PositionColored[] GetCylinderVertex(float r, float height, int slices, Vector3 offset, Quaternion rot, Color col)
        {
            // Half height, placing the top ring at y = +hh and the bottom ring at y = −hh before
            // rotation and offset.
            float hh = height / 2.0f;
            Vector3[][] pVertex = new Vector3[2][];
            pVertex[0] = new Vector3[slices];
            pVertex[1] = new Vector3[slices];
            float slicesAngelDelt = (float)(Math.PI * 2) / slices;
            float polarAngle = 0;

            bool rotFlag = false;
            Matrix rm = Matrix.Identity;
            if (rot != Quaternion.Identity) { rotFlag = true; rm = Matrix.RotationQuaternion(rot); }

            for (int i = 0; i < slices; i++)
            {
                float x = r * (float)Math.Cos(polarAngle);
                float z = r * (float)Math.Sin(polarAngle);
                if (rotFlag)
                {
                    // Both ring points share the same angle, so vertex i on the top ring sits
                    // directly above vertex i+slices on the bottom ring.
                    pVertex[0][i] = Vector3.TransformNormal(new Vector3(x, hh, z), rm) + offset;
                    pVertex[1][i] = Vector3.TransformNormal(new Vector3(x, -hh, z), rm) + offset;
                }
                else
                {
                    pVertex[0][i] = new Vector3(x, hh, z) + offset;
                    pVertex[1][i] = new Vector3(x, -hh, z) + offset;
                }
                polarAngle += slicesAngelDelt;
            }

            // Layout: top ring at 0..slices−1, bottom ring at slices..2·slices−1.
            // GetCylinderIndexs relies on this.
            CustomVertex.PositionColored[] pVertices = new CustomVertex.PositionColored[slices * 2];
            int col32 = col.ToArgb();
            for (int i = 0; i < slices; i++)
            {
                pVertices[i] = new CustomVertex.PositionColored(pVertex[0][i], col32);
                pVertices[i + slices] = new CustomVertex.PositionColored(pVertex[1][i], col32);
            }

            return pVertices;
        }

        public static ushort[] GetCylinderIndexs(int slices, int hl_slices)
        {
            // There can be no more vertical lines than ring points.
            int hlSlices = Math.Min(slices, hl_slices);
            // The step may be fractional. With slices 8 and hlSlices 3 it is about 2.667, and
            // after truncation the vertical lines use points 0, 2 and 5.
            float hlStep = (float)slices / (float)hlSlices;
            // Two rings of slices segments plus hlSlices vertical lines, two indices each. With
            // slices 8 and hlSlices 8 that is (16 + 8) × 2 = 48.
            ushort[] iIndices = new ushort[(slices * 2 + hlSlices) * 2];
            int i = 0;
            int k = 0;

            // 上の円。
            for (int j = 0; j < slices - 1; j++)
            {
                iIndices[i++] = (ushort)k++;
                iIndices[i++] = (ushort)k;
            }
            iIndices[i++] = (ushort)k++;
            // Closes the top ring back to its first point, 0.
            iIndices[i++] = 0;

            // 下の円。
            for (int j = 0; j < slices - 1; j++)
            {
                iIndices[i++] = (ushort)k++;
                iIndices[i++] = (ushort)k;
            }
            // The post-increment has already moved k past the top ring, so this loop continues
            // straight into the bottom ring.
            iIndices[i++] = (ushort)k++;
            // Closes the bottom ring back to its first point, which sits at index slices.
            iIndices[i++] = (ushort)slices;

            // 上下をつなぐ縦線。
            float hlPos = 0f;
            for (int j = 0; j < hlSlices; j++)
            {
                // The cast truncates hlPos toward zero, choosing the ring point at or below the
                // fractional position.
                iIndices[i++] = (ushort)hlPos;
                iIndices[i++] = (ushort)((int)hlPos + slices);
                hlPos += hlStep;
            }
            return iIndices;
        }

        public override void UpdateColor(Color col)
        {
            // Rebuilds with the stored radius, height, counts, offset and rotation, changing only
            // the colour.
            CreateCylinder(m_r, m_height, m_slices, m_hl_slices, m_offset, m_rot, col);
        }
    }


//######################################################################
// カプセル描画クラス。
//######################################################################
    class LineCapsule : PrimitiveLineModel
    {
        //++ フィールド  ++
        float m_r;
        /// <summary>
        /// Distance between the two hemisphere centres, which is also the length of the cylinder
        /// part; the full capsule spans height + 2r.
        /// </summary>
        float m_height;

        // 生成条件
        int m_slices = 32;
        /// <summary>
        /// These defaults have the same roles as in LineHalhSphere, and both hemispheres use them.
        /// </summary>
        int m_stacks = 16;
        int m_lineSlices = 8;
        int m_lineStacks = 4;
        
        Vector3 m_offset = Vector3.Zero;
        /// <summary>
        /// Rotation is stored only for UpdateColor, which passes it back into CreateCapsule.
        /// </summary>
        Quaternion m_rot;

        //++ プロパティ ++
        public float Radius { get { return m_r; } }
        public float Height { get { return m_height; } }

        //++ コンストラクタ ++

        public LineCapsule(Device d)
            : base(d)   // ★ BaseにはDeviceオブジェクトが必要（Ｄ３Ｄ操作用）。
        {
        }

        public LineCapsule(Device d, float r, float height, int slices, int stacks, int lineSlices, int lineStacks, Vector3 offset, Color col)
            : this(d)
        {
            CreateCapsule(r, height, slices, stacks, lineSlices, lineStacks, offset, col);
        }

        public void CreateCapsule(float r, float height, int slices, int stacks, int lineSlices, int lineStacks, Vector3 offset, Color col)
        {
            CreateCapsule(r, height, slices, stacks, lineSlices, lineStacks, offset, Quaternion.Identity, col);
        }

        /// <summary>
        /// Vertex blocks in order: top meridians, top parallels, bottom meridians, bottom
        /// parallels, cylinder rings. The index section below depends on this order.
        /// </summary>
        public void CreateCapsule(float r, float height, int slices, int stacks, int lineSlices, int lineStacks, Vector3 offset, Quaternion rot, Color col)
        {
            m_r = r;
            m_height = height;

            m_slices = slices;
            m_stacks = stacks;
            m_lineSlices = lineSlices;
            m_lineStacks = lineStacks;

            m_col = col;
            m_offset = offset;
            m_rot = rot;

            // The hemisphere centres sit at y = ±hh, so the caps meet the cylinder rings at their
            // equators.
            float hh = height / 2.0f;
            // Parts are built unrotated, with only the hemisphere centre offset. Rotation and the
            // capsule offset are applied afterwards to every part together, so the hemispheres
            // turn about the capsule's centre rather than their own.
            CustomVertex.PositionColored[] hemisphereMCircles = LineHalhSphere.GetHalfSphereMeridians(r, lineSlices, stacks, true, new Vector3(0, hh, 0), col);
            CustomVertex.PositionColored[] hemisphereStackCircles = LineHalhSphere.GetHalfSphereParallels(r, slices, lineStacks, true, new Vector3(0, hh, 0), col);
            int nHemisphereMVertex = hemisphereMCircles.Length;
            int nHemisphereStackVertex = hemisphereStackCircles.Length;

            CustomVertex.PositionColored[] hemisphereMCircles2 = LineHalhSphere.GetHalfSphereMeridians(r, lineSlices, stacks, false, new Vector3(0, -hh, 0), col);
            CustomVertex.PositionColored[] hemisphereStackCircles2 = LineHalhSphere.GetHalfSphereParallels(r, slices, lineStacks, false, new Vector3(0, -hh, 0), col);
            int nHemisphereMVertex2 = hemisphereMCircles2.Length;
            int nHemisphereStackVertex2 = hemisphereStackCircles2.Length;

            // Using lineSlices as the ring point count aligns each vertical line with a hemisphere
            // meridian, since both start at angle 0 and step by 2π/lineSlices.
            CustomVertex.PositionColored[] cylinderVertex = LineCylinder.GetCylinderVertex(r, height, lineSlices, Vector3.Zero, col);
            int nCylinderHLVertex = cylinderVertex.Length; 

            bool rotFlag = false;
            Matrix rm = Matrix.Identity;
            if (rot != Quaternion.Identity) { rotFlag = true; rm = Matrix.RotationQuaternion(rot); }
            // Writes back into each array element in place. It captures rotFlag, rm and offset, so
            // it must run after they are set.
            Action<CustomVertex.PositionColored[]> rotNTrops = (v) =>
            {
                for (int i = 0; i < v.Length; i++)
                {
                    // Rotates about the capsule's origin first, then moves by the offset, matching
                    // the other shapes.
                    if (rotFlag) v[i].Position = Vector3.TransformNormal(v[i].Position, rm) + offset;
                    else v[i].Position += offset;
                }
            };
            rotNTrops(hemisphereMCircles);
            rotNTrops(hemisphereStackCircles);
            rotNTrops(hemisphereMCircles2);
            rotNTrops(hemisphereStackCircles2);
            rotNTrops(cylinderVertex);
            
            m_vertex = new CustomVertex.PositionColored[nHemisphereMVertex + nHemisphereStackVertex + nHemisphereMVertex2 + nHemisphereStackVertex2 + nCylinderHLVertex];

            int idx = 0;
            for (int i = 0; i < nHemisphereMVertex; i++) m_vertex[idx++] = hemisphereMCircles[i];
            for (int i = 0; i < nHemisphereStackVertex; i++) m_vertex[idx++] = hemisphereStackCircles[i];
            for (int i = 0; i < nHemisphereMVertex2; i++) m_vertex[idx++] = hemisphereMCircles2[i];
            for (int i = 0; i < nHemisphereStackVertex2; i++) m_vertex[idx++] = hemisphereStackCircles2[i];
            for (int i = 0; i < nCylinderHLVertex; i++) m_vertex[idx++] = cylinderVertex[i];

            CreateVertexBuffer();

            // インデックスバッファ。
            ushort[] iHemisphereCircles = LineHalhSphere.GetHalfSphereIndexs(slices, stacks, lineSlices, lineStacks);
            // GetCylinderIndexs returns the top ring, then the bottom ring, then the vertical
            // lines; the skip below depends on that order.
            ushort[] iCylytrerHLIndex = LineCylinder.GetCylinderIndexs(lineSlices, lineSlices);   // 切断する平行線は、経線と同じにしておく。
            
            int nHemisphereIndex = iHemisphereCircles.Length;
            int nCylinderIndex = iCylytrerHLIndex.Length;
            // Each cylinder ring has lineSlices segments of two indices, so 4·lineSlices indices
            // cover both rings. Skipping them keeps only the vertical lines, because the
            // hemisphere equator rings already sit at those heights. With lineSlices 8, 48 indices
            // shrink to 16.
            int edgeInvIndices = lineSlices * 4;    // 垂直H線１本につき、最初と最後のインデックスは使用しない。故にC0～C3をすっとばす。
            // Two copies of the hemisphere indices plus the cylinder's vertical-line indices.
            m_index = new ushort[nHemisphereIndex * 2 + nCylinderIndex - edgeInvIndices];

            idx = 0;
            for (int i = 0; i < nHemisphereIndex; i++)
            {
                m_index[idx++] = iHemisphereCircles[i];
            }

            // The bottom hemisphere uses the same counts as the top one, so the same index list
            // works once it is shifted past the top hemisphere's vertices.
            int shiftIdx = nHemisphereMVertex + nHemisphereStackVertex;
            for (int i = 0; i < nHemisphereIndex; i++)
            {
                m_index[idx++] = (ushort)(iHemisphereCircles[i] + shiftIdx);
            }

            // The cylinder indices start at 0 for its top ring, so they are shifted past both
            // hemisphere blocks.
            shiftIdx += nHemisphereMVertex2 + nHemisphereStackVertex2;
            for (int i = edgeInvIndices; i < nCylinderIndex; i++)
            {
                m_index[idx++] = (ushort)(iCylytrerHLIndex[i] + shiftIdx);
            }

            CreateIndexBuffer();
        }

        public override void UpdateColor(Color col)
        {
            // Rebuilds every part with the stored parameters so that the new colour reaches all
            // vertices.
            CreateCapsule(m_r, m_height, m_slices, m_stacks, m_lineSlices, m_lineStacks, m_offset, m_rot, col);
        }
    }


//######################################################################
// 座標軸描画クラス。
//######################################################################
    class LineAxis : PrimitiveLineModel 
    {
        //++ コンストラクタ ++
        public LineAxis(Device d) : base(d)     // ★ BaseにはDeviceオブジェクトが必要（Ｄ３Ｄ操作用）。
        {
        }

        /// <summary>
        /// Each Vector2 gives the start (X) and end (Y) coordinate along its axis, and cx, cy, cz
        /// are ARGB colours. The six vertices form three segments: 0-1, 2-3 and 4-5.
        /// </summary>
        public void InitializeAxis(Vector2 x, Vector2 y, Vector2 z, int cx, int cy, int cz)
        {
            // The base Dispose runs before the arrays and buffers are recreated.
            Dispose();

            m_vertex = new CustomVertex.PositionColored[6];
            m_vertex[0] = new CustomVertex.PositionColored(x.X,0,0,cx);    m_vertex[1] = new CustomVertex.PositionColored(x.Y,0,0,cx);
            m_vertex[2] = new CustomVertex.PositionColored(0,y.X,0,cy);    m_vertex[3] = new CustomVertex.PositionColored(0,y.Y,0,cy);
            // The z values are negated, so a positive range along Z is drawn toward −Z.
            m_vertex[4] = new CustomVertex.PositionColored(0,0,-z.X,cz);   m_vertex[5] = new CustomVertex.PositionColored(0,0,-z.Y,cz);

            m_index = new ushort[] {0,1,2,3,4,5};

            CreateVertexBuffer();
            CreateIndexBuffer();
        }

        public void InitializeAxis(Vector2 x, Vector2 y, Vector2 z)
        {
            // Red, green and blue mark the X, Y and Z axes.
            InitializeAxis(x, y, z, Color.Red.ToArgb(), Color.Green.ToArgb(), Color.Blue.ToArgb());
        }

        /// <summary>
        /// Each axis runs from the origin to len; with the default of 1, Z is drawn from 0 to −1
        /// because of the negation above.
        /// </summary>
        public void InitializeAxis(float len = 1.0f)
        {
            InitializeAxis(
                new Vector2(0, len),
                new Vector2(0, len),
                new Vector2(0, len),
                Color.Red.ToArgb(),
                Color.Green.ToArgb(),
                Color.Blue.ToArgb()
            );
        }
    }
}
