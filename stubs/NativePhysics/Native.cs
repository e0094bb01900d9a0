// Stand-in for the native heap of the mixed C++/C# physics module (its operator new and
// operator delete), which PmxPhysics calls as Native.New and Native.Delete. Memory comes from
// the process heap through Marshal and is zero-filled.
using System;
using System.Runtime.InteropServices;

internal static unsafe class Native
{
    public static void* New(uint size)
    {
        IntPtr p = Marshal.AllocHGlobal((int)size);
        byte* b = (byte*)p;
        for (uint i = 0; i < size; i++)
        {
            b[i] = 0;
        }
        return (void*)p;
    }

    public static void Delete(void* p)
    {
        if (p != null)
        {
            Marshal.FreeHGlobal((IntPtr)p);
        }
    }
}
