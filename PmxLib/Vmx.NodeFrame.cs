/*
 * Declares NodeFrame, an internal class with no members, in PmxLib.
 */
namespace PmxLib
{
    class NodeFrame
    {
    }
}
