using System;

namespace CommonLib.Data
{
    /// <summary>
    /// Packed (EArc) resources hide the program's own effect source from a reader. Their packing is
    /// not part of this project and is not rebuilt: unpacking always fails, which lands in the
    /// caller's catch, as a packed resource that doesn't match does.
    /// </summary>
    static class EArcLib
    {
        public static string FromEArcData(byte[] data, bool text, int key, int count)
        {
            throw new NotSupportedException("EArc");
        }
    }
}
