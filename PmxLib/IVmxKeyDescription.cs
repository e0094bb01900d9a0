/*
 * Declares the cloneable base of every key description: a read-only key name and byte conversion
 * that needs the motion header.
 */
using System;

using SlimDX;
using System.Windows.Forms;

namespace PmxLib
{
    // VMDのキーフレーム要素のディスクリプションのインターフェイス
    internal interface IVmxKeyDescription: ICloneable
    {
        // 名前の取得
        string KeyName { get; }

        // データ化
        byte[] ToBytes(IVmxHeader h);
        void FromBytes(byte[] buf, IVmxHeader h);
    }
}
