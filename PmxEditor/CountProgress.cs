using System;

namespace PmxEditor
{
    /// <summary>
    /// 時間の掛かる処理の進捗.処理側が書き込み、表示側が読む(キャンセルは表示側から)
    /// </summary>
    class CountProgress
    {
        /// <summary>
        /// Each property locks on its own, so Count and MaxCount read one after the other can come
        /// from different moments. A reader should allow for a Count above MaxCount.
        /// </summary>
        private readonly object m_lock = new object();

        /// <summary>
        /// 処理中の内容
        /// </summary>
        public string State
        {
            get { lock (m_lock) { return m_state; } }
            set { lock (m_lock) { m_state = value; } }
        }
        private string m_state = "";

        /// <summary>
        /// 全体数
        /// </summary>
        public int MaxCount
        {
            get { lock (m_lock) { return m_maxCount; } }
            set { lock (m_lock) { m_maxCount = value; } }
        }
        private int m_maxCount = 0;

        /// <summary>
        /// 処理済み数
        /// </summary>
        public int Count
        {
            get { lock (m_lock) { return m_count; } }
            set { lock (m_lock) { m_count = value; } }
        }
        private int m_count = 0;

        /// <summary>
        /// trueなら処理側は中断する
        /// </summary>
        public bool Cancel
        {
            get { lock (m_lock) { return m_cancel; } }
            set { lock (m_lock) { m_cancel = value; } }
        }
        private bool m_cancel = false;
    }
}
