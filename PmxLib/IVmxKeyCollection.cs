/*
 * Declares an ordered track of keys for one description, addressed by frame number. A key can be
 * fetched by its exact frame or as the latest key not after a given frame. From a key, its
 * neighbours are reached through Next and Prev. Adding by frame returns the new key. Adding an
 * existing key, Remove, RemoveAt, Move and Swap report success as a bool. LastFrame and Count
 * summarize the track, and enumeration yields the keys.
 */
using System;
using System.Collections.Generic;

namespace PmxLib
{
    internal interface IVmxKeyCollection : ICloneable
    {
        // ディスクリプション
        IVmxKeyDescription Desc { get; }

        // 個数
        int Count { get; }

        // 最終フレーム
        int LastFrame { get; }

        void Clear();

        // フレームのキーの取得
        IVmxKey Get(int frame);
        // 指定フレーム以前の最大フレームのキーの取得
        IVmxKey FindPrev(int frame);

        // 指定キー以降の最小フレームのキーの取得
        IVmxKey Next(IVmxKey key);
        // 指定キー以前の最大フレームのキーの取得
        IVmxKey Prev(IVmxKey key);

        // 指定フレームのキーが存在するか判定
        bool ContainsFrame(int frame);
        // 指定のキーが存在するか判定
        bool Contains(IVmxKey key);

        // 追加
        IVmxKey Add(int frame);
        bool Add(IVmxKey key, int frame);

        // 削除
        bool Remove(IVmxKey key);
        bool RemoveAt(int frame);

        // 移動
        // key指定は調査が必要だが、TrackBar操作での移動を想定して、
        // 重複フレームへの移動の際は、前の位置へ戻す
        bool Move(IVmxKey key, int frame);

        // キー入替
        // VMDのボーンキー操作で想定してる
        bool Swap(IVmxKey key1, IVmxKey key2);

        // コレクションを返す
        IEnumerator<IVmxKey> GetEnumerator();
    }
}
