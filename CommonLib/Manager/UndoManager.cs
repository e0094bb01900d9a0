using System;

namespace CommonLib.Manager
{
    /// <summary>
    /// アンドゥー・リドゥー管理
    /// Undo and redo entries are kept as two chains linked through IUndoBuffer.Next, newest first.
    /// Undoing an entry moves its redo copy (GetRedoBuffer) to the redo chain and the other way
    /// round, so the handlers of AfterUndo/AfterRedo always restore the entry they are given.
    /// </summary>
    class UndoManager<T> where T : class, IUndoBuffer
    {
        /// <summary>
        /// アンドゥー・リドゥー実行時の情報
        /// </summary>
        public class UndoEventArgs : EventArgs
        {
            /// <summary>
            /// アンドゥーを実行した場合はtrue、リドゥーの場合はfalse
            /// </summary>
            public bool CallUndo { get; private set; }
            /// <summary>
            /// 実行したアンドゥー情報（アンドゥー時）
            /// </summary>
            public T Undo { get; private set; }
            /// <summary>
            /// 実行したリドゥー情報（リドゥー時）
            /// </summary>
            public T Redo { get; private set; }

            public UndoEventArgs(bool callUndo, T undo, T redo)
            {
                CallUndo = callUndo;
                Undo = undo;
                Redo = redo;
            }
        }

        private T m_undoTop;
        private T m_redoTop;
        private int m_maxUndoSize = 64;

        /// <summary>
        /// アンドゥー実行後
        /// </summary>
        public event EventHandler<UndoEventArgs> AfterUndo;
        /// <summary>
        /// リドゥー実行後
        /// </summary>
        public event EventHandler<UndoEventArgs> AfterRedo;
        /// <summary>
        /// アンドゥー件数の変化
        /// </summary>
        public event EventHandler UndoCountChanged;
        /// <summary>
        /// リドゥー件数の変化
        /// </summary>
        public event EventHandler RedoCountChanged;

        /// <summary>
        /// アンドゥー件数
        /// </summary>
        public int UndoCount { get; private set; }
        /// <summary>
        /// リドゥー件数
        /// </summary>
        public int RedoCount { get; private set; }

        /// <summary>
        /// 保持するアンドゥーの最大件数（超えた分は古いものから捨てる）
        /// </summary>
        public int MaxUndoSize
        {
            get { return m_maxUndoSize; }
            set
            {
                // Clamped to at least 1. Both chains are cut at once, and a count event fires only
                // when that count changed.
                m_maxUndoSize = Math.Max(1, value);
                int n = Trim(ref m_undoTop, m_maxUndoSize);
                if (n != UndoCount) { UndoCount = n; OnUndoCountChanged(); }
                n = Trim(ref m_redoTop, m_maxUndoSize);
                if (n != RedoCount) { RedoCount = n; OnRedoCountChanged(); }
            }
        }

        /// <summary>
        /// アンドゥー情報を登録する（リドゥー情報は破棄）
        /// </summary>
        public void SetUndo(T buf)
        {
            if (buf == null) return;
            buf.Next = m_undoTop;
            m_undoTop = buf;
            // Counts the whole chain again and cuts it at the limit, so the oldest entry falls off
            // once the limit is reached.
            UndoCount = Trim(ref m_undoTop, m_maxUndoSize);
            // Raised even when the count stays at the limit.
            OnUndoCountChanged();
            // A new entry drops the whole redo chain.
            if (m_redoTop != null)
            {
                m_redoTop = null;
                RedoCount = 0;
                OnRedoCountChanged();
            }
        }

        /// <summary>
        /// アンドゥー
        /// </summary>
        public void Undo()
        {
            if (m_undoTop == null) return;
            T buf = m_undoTop;
            m_undoTop = buf.Next as T;
            // Detached so the undone entry no longer holds the rest of the chain.
            buf.Next = null;
            UndoCount--;

            // The copy may be null: the undo still happens, nothing goes onto the redo chain, and
            // AfterUndo receives a null Redo.
            T redo = buf.GetRedoBuffer(true) as T;
            if (redo != null)
            {
                redo.Next = m_redoTop;
                m_redoTop = redo;
                RedoCount = Trim(ref m_redoTop, m_maxUndoSize);
            }
            OnUndoCountChanged();
            OnRedoCountChanged();
            // Raised after both counts are updated, so handlers see the new counts.
            if (AfterUndo != null)
                AfterUndo(this, new UndoEventArgs(true, buf, redo));
        }

        /// <summary>
        /// リドゥー
        /// </summary>
        public void Redo()
        {
            if (m_redoTop == null) return;
            T buf = m_redoTop;
            m_redoTop = buf.Next as T;
            buf.Next = null;
            RedoCount--;

            T undo = buf.GetRedoBuffer(false) as T;
            if (undo != null)
            {
                undo.Next = m_undoTop;
                m_undoTop = undo;
                UndoCount = Trim(ref m_undoTop, m_maxUndoSize);
            }
            OnUndoCountChanged();
            OnRedoCountChanged();
            if (AfterRedo != null)
                AfterRedo(this, new UndoEventArgs(false, undo, buf));
        }

        /// <summary>
        /// アンドゥー・リドゥー情報をすべて破棄する
        /// </summary>
        public void Clear()
        {
            m_undoTop = null;
            m_redoTop = null;
            UndoCount = 0;
            RedoCount = 0;
            OnUndoCountChanged();
            OnRedoCountChanged();
        }

        // 先頭からmax件を残して切り詰め、残った件数を返す
        private static int Trim(ref T top, int max)
        {
            int n = 0;
            IUndoBuffer cur = top;
            while (cur != null)
            {
                n++;
                // With max 3 and five entries, the third entry's Next is cleared and 3 is
                // returned; a shorter chain returns its own length.
                if (n >= max)
                {
                    cur.Next = null;
                    break;
                }
                cur = cur.Next;
            }
            return n;
        }

        private void OnUndoCountChanged()
        {
            if (UndoCountChanged != null) UndoCountChanged(this, EventArgs.Empty);
        }
        private void OnRedoCountChanged()
        {
            if (RedoCountChanged != null) RedoCountChanged(this, EventArgs.Empty);
        }
    }
}
