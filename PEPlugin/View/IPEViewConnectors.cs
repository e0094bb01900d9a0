using System;

namespace PEPlugin.View
{
    // オブジェクト選択ウィンドウ用のコネクター
    public interface IPEObjectSelectConnector : IPEBaseWindowConnector
    {
    }

    // 拡張編集ウィンドウ用のコネクター
    public interface IPEExtensionEditConnector : IPEBaseWindowConnector
    {
    }
}
