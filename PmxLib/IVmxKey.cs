/*
 * Declares the cloneable base of every key: a frame number that can only be read, plus byte
 * conversion that needs the key's description.
 */
using System;

using SlimDX;
using System.Windows.Forms;

namespace PmxLib
{
    // VMDのキーフレーム要素のインターフェイス
    internal interface IVmxKey : ICloneable
    {
        // 現在のフレーム番号
        int Frame { get; }

        // データ化
        byte[] ToBytes(IVmxKeyDescription d);
        void FromBytes(byte[] buf, IVmxKeyDescription d);
    }
}
