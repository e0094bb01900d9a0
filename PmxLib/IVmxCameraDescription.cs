namespace PmxLib
{
    // VMDのカメラフレームのディスクリプション
    internal interface IVmxCameraDescription : IVmxSystemKeyDescription
    {
    }
}
