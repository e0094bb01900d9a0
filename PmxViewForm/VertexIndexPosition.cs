using SlimDX;

namespace PmxViewForm
{
    /// <summary>
    /// 頂点番号とそのスクリーン座標。NZ は面の向き（負なら裏向きの面に接する）
    /// </summary>
    public struct VertexIndexPosition
    {
        public int Index;
        public Vector3 Position;
        public float NZ;

        public VertexIndexPosition(int index, Vector3 position, float nz)
        {
            Index = index;
            Position = position;
            NZ = nz;
        }

        /// <summary>
        /// 無効な値にする（番号 -1）
        /// </summary>
        public void Clear()
        {
            // Index -1 matches no list position, so a cleared entry cannot be mistaken for vertex
            // 0.
            Index = -1;
            Position = Vector3.Zero;
            NZ = 0;
        }
    }
}
