namespace PmxLib
{
    // VMDのモデル表示状態フレームのディスクリプション
    internal interface IVmxVisibleDescription : IVmxSystemKeyDescription
    {
    }
}
