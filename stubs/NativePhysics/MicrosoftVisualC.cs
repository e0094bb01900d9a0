// Stand-in for the two attributes of Microsoft.VisualC.dll that the C++/CLI compiler put on
// bcVector (PmxPhysics.cs): DebugInfoInPDB and MiscellaneousBits. They only mark the native type
// for the C++ tools and do nothing at run time. The program does not reference
// Microsoft.VisualC.dll; if it ever does, this file should go.
using System;

namespace Microsoft.VisualC
{
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class DebugInfoInPDBAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    internal sealed class MiscellaneousBitsAttribute : Attribute
    {
        public int m_dwAttrs;

        public MiscellaneousBitsAttribute(int miscellaneousBits)
        {
            m_dwAttrs = miscellaneousBits;
        }
    }
}
