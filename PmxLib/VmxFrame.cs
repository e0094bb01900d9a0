/*
 * Declares VmxFrame, which inherits Vmx and adds no members of its own.
 */
namespace PmxLib
{
    class VmxFrame : Vmx
    {
    }
}
