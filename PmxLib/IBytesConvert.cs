/*
 * Declares a contract for types that report a byte count and convert themselves to a byte array
 * and back from a buffer at a start index.
 */
namespace PmxLib
{
    internal interface IBytesConvert
    {
        int ByteCount { get; }
        byte[] ToBytes();
        void FromBytes(byte[] bytes,int startIndex);
    }
}
