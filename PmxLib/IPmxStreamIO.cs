/*
 * Declares reading an object's members from a stream and writing them back to one, each call
 * taking an optional PmxElementFormat that defaults to null.
 */
using System.IO;
using SlimDX;
using System.Windows.Forms;

namespace PmxLib
{
    internal interface IPmxStreamIO
    {
        // Stream -> メンバ
        void FromStreamEx(Stream s, PmxElementFormat f = null);
        // メンバ -> Stream
        void ToStreamEx(Stream s, PmxElementFormat f = null);
    }
}
