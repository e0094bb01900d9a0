namespace PmxLib
{
    // VMDの照明フレームのディスクリプション
    internal interface IVmxLightDescription : IVmxSystemKeyDescription
    {
    }
}
