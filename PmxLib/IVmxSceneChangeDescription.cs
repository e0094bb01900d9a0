namespace PmxLib
{
    // VMDのシーン切替フレームのディスクリプション
    internal interface IVmxSceneChangeDescription : IVmxSystemKeyDescription
    {
    }
}
