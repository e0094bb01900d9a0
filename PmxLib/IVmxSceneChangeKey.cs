/*
 * Declares one scene change key holding a single VmxSceneChangeItem.
 */
using System;

using SlimDX;
using System.Windows.Forms;

namespace PmxLib
{
    // VMDのシーン切替フレームのクラス
    internal interface IVmxSceneChangeKey :
        IVmxKey,
        ICloneable
    {
        VmxSceneChangeItem SceneChange { get; set; }
    }
}
