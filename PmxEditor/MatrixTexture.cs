/*
 * Packs an array of 4x4 matrices into a square floating-point Direct3D texture so the matrices can
 * be read as texels. GetRequireTexSize picks a side length for a given bone count, and the
 * constructor allocates the texture, a texel buffer and a matrix array filled with identities.
 * Callers replace matrices through SetMatrix or Update; both flatten the matrix array into the
 * buffer and then copy the buffer into the texture. Dispose releases the texture.
 */
using SlimDX;
using SlimDX.Direct3D9;


namespace PmxEditor
{
    class MatrixTexture : System.IDisposable
    {
        private Texture m_tex;
        private Vector4[] m_buf;
        private Matrix[] m_matrix;
        public Texture Tex { get { return this.m_tex; } }


        /// <summary>
        /// Each matrix takes four texels, so the side must satisfy side * side &gt;= boneCount * 4.
        /// The loop doubles the side from 4 until that holds, for at most 11 steps (up to 8192).
        /// Example: 100 bones need 400 texels; 16 gives 256, which is too small, and 32 gives 1024,
        /// so the result is 32. Zero bones returns 4.
        /// </summary>
        public static int GetRequireTexSize(int boneCount)
        {
            int minPow = 0;
            int nowPow = 4;
            if (boneCount == 0)
            {
                return nowPow;
            }

            int required = boneCount * 4;
            for (int i = 2; i <= 12; i++)
            {
                if(minPow * minPow < required
                    && required <= nowPow * nowPow)
                {
                    break;
                }
                minPow = nowPow;
                nowPow *= 2;
            }
            return nowPow;
        }

        public int TexSize { get; private set; }
        public int Count { get; private set; }

        public MatrixTexture(Device d, int size, int count = -1)
        {
            // One mip level in a 128-bit RGBA float format, so each texel holds exactly one
            // Vector4 row of a matrix.
            this.m_tex = new Texture(
                d, 
                size, size,
                1, 
                Usage.None, 
                Format.A32B32G32R32F, 
                Pool.Managed);
            this.TexSize = size;

            int length = size * size;
            this.m_buf = new Vector4[length];
            // There are four texels per matrix, so a side of 8 gives 64 texels and 16 matrices.
            length /= 4;
            this.m_matrix = new Matrix[length];
            for (int i = 0; i < length; i++)
            {
                this.m_matrix[i] = Matrix.Identity;
            }
            this.Count = count;

            // Writes the identity matrices into the texture right away, so it holds valid data
            // before the first SetMatrix.
            this.Update();
        }

        public void SetMatrix(Matrix[] matrix)
        {
            this.SetMatrix(matrix, true);
        }

        public void SetMatrix(Matrix[] matrix, bool update)
        {
            // Copies as many matrices as both arrays can hold. Any extra input is ignored, and
            // slots past the input's end are reset to identity, so a shorter array leaves no stale
            // matrices behind.
            int count = System.Math.Min(this.m_matrix.Length, matrix.Length);
            int i = 0;
            for (i = 0; i < count; i++)
            {
                this.m_matrix[i] = matrix[i];
            }
            for (; i < this.m_matrix.Length; i++)
            {
                this.m_matrix[i] = Matrix.Identity;
            }
            this.Update();
        }

        public void Update()
        {
            this.UpdateMatrixBuffer();
            this.UpdateTexture();
        }

        private void UpdateMatrixBuffer()
        {
            // Matrix i fills texels 4i to 4i+3, one row per texel in the order M1x, M2x, M3x, M4x.
            int bid = 0;
            int bufNum = this.m_matrix.Length;
            for (int i = 0; i < bufNum; i++)
            {
                this.m_buf[bid].X = this.m_matrix[i].M11;
                this.m_buf[bid].Y = this.m_matrix[i].M12;
                this.m_buf[bid].Z = this.m_matrix[i].M13;
                this.m_buf[bid].W = this.m_matrix[i].M14;
                bid++;
                this.m_buf[bid].X = this.m_matrix[i].M21;
                this.m_buf[bid].Y = this.m_matrix[i].M22;
                this.m_buf[bid].Z = this.m_matrix[i].M23;
                this.m_buf[bid].W = this.m_matrix[i].M24;
                bid++;
                this.m_buf[bid].X = this.m_matrix[i].M31;
                this.m_buf[bid].Y = this.m_matrix[i].M32;
                this.m_buf[bid].Z = this.m_matrix[i].M33;
                this.m_buf[bid].W = this.m_matrix[i].M34;
                bid++;
                this.m_buf[bid].X = this.m_matrix[i].M41;
                this.m_buf[bid].Y = this.m_matrix[i].M42;
                this.m_buf[bid].Z = this.m_matrix[i].M43;
                this.m_buf[bid].W = this.m_matrix[i].M44;
                bid++;
            }
        }

        private void UpdateTexture()
        {
            // Locks level 0, writes the whole buffer and then unlocks. The unlock must follow
            // every lock.
            DataRectangle r = this.m_tex.LockRectangle(0, LockFlags.None);
            r.Data.WriteRange(this.m_buf);
            this.m_tex.UnlockRectangle(0);
        }

        public void Dispose()
        {
            if (this.m_tex != null)
            {
                this.m_tex.Dispose();
                // Nulling the field lets Dispose run more than once without disposing twice.
                this.m_tex = null;
            }
        }
    }
}
