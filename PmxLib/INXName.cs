/*
 * Declares a single read-write string property, NXName.
 */
namespace PmxLib
{
    internal interface INXName
    {
        string NXName { get; set; }
    }
}
