/*
 * Defines the keyframe base class and a generic list that keeps keys in a List<T>. Each key caches
 * the frame number of the key before it in PreFrameIndex. Add, Insert and RemoveAt refresh that
 * cache only at the positions they touch. Normalize sorts the keys by VmdFrameBase.Compare and
 * refreshes every key. FindFrameIndex binary-searches by frame number, so it gives correct results
 * only after the list is in frame order, for example after Normalize.
 */
using System;
using System.Collections.Generic;

using PmxLib;
using SlimDX;

namespace PmxEditor
{
    /// <summary>
    /// キーフレーム
    /// </summary>
    class VmdFrameKey : VmdFrameBase
    {
        /// <summary>
        /// Frame number of the previous key in the list, or -1 for the first key. Add, Insert and
        /// RemoveAt refresh it at the touched index, and Insert also at the key that follows.
        /// </summary>
        public int PreFrameIndex = -1;

        public VmdFrameKey()
            : base()
        {
        }
    }

    /// <summary>
    /// キーフレーム単体を保持するリスト
    /// </summary>
    abstract class VmdKeyList<T>
        where T : VmdFrameKey, new()
    {
        protected List<T> m_keyList;

        public VmdKeyList()
        {
            this.m_keyList = new List<T>();
        }

        public int Count
        {
            get { return this.m_keyList.Count; }
        }

        /// <summary>
        /// 指定したインデックスのキー情報を取得
        /// </summary>
        /// <param name="ix"></param>
        /// <returns></returns>
        public virtual T Get(int ix)
        {
            return this.m_keyList[ix];
        }

        public T this[int ix]
        {
            get
            {
                return this.Get(ix);
            }
        }

        /// <summary>
        /// キー情報を追加。主に初期化に使用
        /// </summary>
        /// <param name="key"></param>
        public virtual void Add(T key)
        {
            // Appends without sorting, so keys added out of frame order need a Normalize before
            // searching.
            this.m_keyList.Add(key);
            int ix = this.m_keyList.Count - 1;
            this.SetPreFrameIndex(ix);
        }

        public virtual void Insert(int ix, T key)
        {
            this.m_keyList.Insert(ix, key);
            this.SetPreFrameIndex(ix);
            // Inserting shifts the following key, so its cached previous frame must now point at
            // the inserted key.
            if (this.m_keyList.Count > ix + 1)
            {
                this.SetPreFrameIndex(ix + 1);
            }
        }

        protected void SetPreFrameIndex(int ix)
        {
            int pre = ix - 1;
            if (pre >= 0)
            {
                this.m_keyList[ix].PreFrameIndex
                    = this.m_keyList[pre].FrameIndex;
            }
            else
            {
                this.m_keyList[ix].PreFrameIndex = -1;
            }
        }

        public virtual void RemoveAt(int ix)
        {
            this.m_keyList.RemoveAt(ix);
            // After removal, the key that moved into ix gets its new predecessor. Removing the
            // last key leaves nothing to refresh.
            if (this.m_keyList.Count > 0 && this.m_keyList.Count > ix)
            {
                this.SetPreFrameIndex(ix);
            }
        }

        /// <summary>
        /// リストをソートする。
        /// アニメーションの更新に影響するので、アニメーションの更新を停止してから行うこと。
        /// </summary>
        public void Normalize()
        {
            // Sorting changes every key's neighbor, so PreFrameIndex is rebuilt for every position
            // afterwards.
            this.m_keyList.Sort(new Comparison<T>(VmdFrameBase.Compare));
            for (int i = 0; i < this.m_keyList.Count; i++)
            {
                this.SetPreFrameIndex(i);
            }
        }

        public int FindFrameIndex(int frameIndex)
        {
            // A throwaway key carries the frame number to search for, which is why T requires a
            // parameterless constructor.
            T key = new T();
            key.FrameIndex = frameIndex;
            return this.m_keyList.BinarySearch(key, new Find());
        }

        private class Find : IComparer<T>
        {
            public int Compare(T x, T y)
            {
                // Compares only frame numbers, so a binary search matches any key at that frame
                // whatever its other data.
                return (x.FrameIndex - y.FrameIndex);
            }
        }
    }
}
