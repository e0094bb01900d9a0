using System;
using System.ComponentModel;
using System.IO;

namespace PmxEditor
{
    /// <summary>
    /// 1つのファイルの更新・名前変更・削除を監視する
    /// </summary>
    class FileUpdateSync : IDisposable
    {
        /// <summary>
        /// ファイルが更新された
        /// </summary>
        public event EventHandler Updated;
        /// <summary>
        /// ファイルの名前が変更された
        /// </summary>
        public event EventHandler Renamed;
        /// <summary>
        /// ファイルが削除された
        /// </summary>
        public event EventHandler Deleted;

        private FileSystemWatcher m_watcher = null;

        /// <summary>
        /// Where the events are raised; null raises them on the watcher's own thread.
        /// </summary>
        private ISynchronizeInvoke m_sync = null;

        /// <summary>
        /// 監視が有効か.監視するファイルが無い間は常にfalse
        /// </summary>
        public bool Enable
        {
            get { return m_enable && m_watcher != null; }
            set
            {
                m_enable = value;
                if (m_watcher != null) m_watcher.EnableRaisingEvents = value;
            }
        }
        private bool m_enable = false;

        public FileUpdateSync(string path)
        {
            SetSyncFile(path);
        }

        /// <summary>
        /// 監視するファイルは後からSetSyncFileで設定する.イベントはsync(フォーム等)のスレッドで起きる
        /// </summary>
        public FileUpdateSync(ISynchronizeInvoke sync)
        {
            m_sync = sync;
        }

        /// <summary>
        /// 監視するファイルを設定する(有効/無効はそのまま引き継ぐ)
        /// </summary>
        public void SetSyncFile(string path)
        {
            ReleaseWatcher();

            if (string.IsNullOrEmpty(path)) return;
            string full = Path.GetFullPath(path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return;

            m_watcher = new FileSystemWatcher(dir, Path.GetFileName(full));
            m_watcher.SynchronizingObject = m_sync;
            m_watcher.NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.Size | NotifyFilters.FileName;
            m_watcher.Changed += (sender, e) => { if (Updated != null) Updated(this, EventArgs.Empty); };
            // A new file under the watched name counts as an update (editors that save by
            // writing a temporary file and renaming it over the old one).
            m_watcher.Created += (sender, e) => { if (Updated != null) Updated(this, EventArgs.Empty); };
            m_watcher.Renamed += (sender, e) =>
            {
                if (string.Equals(e.FullPath, full, StringComparison.OrdinalIgnoreCase))
                {
                    if (Updated != null) Updated(this, EventArgs.Empty);
                }
                else if (Renamed != null) Renamed(this, EventArgs.Empty);
            };
            m_watcher.Deleted += (sender, e) => { if (Deleted != null) Deleted(this, EventArgs.Empty); };
            m_watcher.EnableRaisingEvents = m_enable;
        }

        private void ReleaseWatcher()
        {
            if (m_watcher != null)
            {
                m_watcher.EnableRaisingEvents = false;
                m_watcher.Dispose();
                m_watcher = null;
            }
        }

        public void Dispose()
        {
            ReleaseWatcher();
        }
    }
}
