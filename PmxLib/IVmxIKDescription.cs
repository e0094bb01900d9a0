/*
 * Declares the IK key description, which adds only an IK name to the system key description.
 */
using SlimDX;
using System.Windows.Forms;

namespace PmxLib
{
    // VMDのIKフレームのディスクリプション
    internal interface IVmxIKDescription : IVmxSystemKeyDescription
    {
        string IKName { get; set; }
    }
}
