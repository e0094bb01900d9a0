/*
 * Declares read-only access to the PmxObject value that serves as an object's key.
 */
namespace PmxLib
{
    internal interface IPmxObjectKey
    {
        PmxObject ObjectKey { get; }
    }
}
