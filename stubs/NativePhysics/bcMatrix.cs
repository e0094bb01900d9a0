// Stand-in for bcMatrix, the native rigid-body engine's 4x4 matrix: 16 floats in the order
// M11, M12, ... M44 (row vectors, translation in the last row), as PmxPhysics copies them.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 64)]
internal unsafe struct bcMatrix
{
    public fixed float m[16];

    public float* GetBuffer()
    {
        fixed (float* p = m)
        {
            return p;
        }
    }
}
