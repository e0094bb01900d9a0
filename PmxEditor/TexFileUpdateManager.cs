/*
 * Builds one file watcher for each distinct external texture file referenced by a PMX model's
 * materials and re-raises its changes as Updated, Renamed and Deleted events, tagged with the path
 * and the indices of the materials that use that file. SetPMX disposes any previous watchers and
 * then fills TexList, merging materials that share a path into one UpdateObject. Only after the
 * list is complete does SetEvent attach a FileUpdateSync to each entry. Dispose detaches
 * subscribers and then disposes the watchers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PmxLib;

namespace PmxEditor
{
    internal class TexFileUpdateManager : IDisposable
    {
        /// <summary>
        /// # 外部テクスチャファイル更新時に発生するイベント
        /// </summary>
        public event EventHandler<TexUpdateEventArgs> Updated;

        /// <summary>
        /// # 外部テクスチャファイルの名前が変更されたときに発生するイベント
        /// </summary>
        public event EventHandler<TexUpdateEventArgs> Renamed;

        /// <summary>
        /// # 外部テクスチャファイルが削除された時に発生するイベント
        /// </summary>
        public event EventHandler<TexUpdateEventArgs> Deleted;

        /// <summary>
        /// # ファイルの更新検知の有効か
        /// </summary>
        public bool Enable
        {
            get
            {
                // The value is read from the first entry only. If there are no entries, or the
                // first has no watcher, it reports false.
                if (TexList.Count > 0 && TexList[0].UpdateSync != null)
                {
                    return TexList[0].UpdateSync.Enable;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                // This covers only the entries that exist now. Setting it while TexList is empty
                // changes nothing, and the value is not kept for the watchers that SetPMX creates
                // later.
                if (TexList.Count > 0)
                {
                    for (int i = 0; i < TexList.Count; i++)
                    {
                        if (TexList[i].UpdateSync != null)
                        {
                            TexList[i].UpdateSync.Enable = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// # テクスチャ情報リスト
        /// </summary>
        public List<UpdateObject> TexList { get; private set; }

        /// <summary>
        /// # コンストラクタ
        /// </summary>
        public TexFileUpdateManager()
        {
            this.TexList = new List<UpdateObject>();
        }

        /// <summary>
        /// # PMXの材質が参照するテクスチャファイルの監視を設定
        /// </summary>
        /// <param name="pmx"></param>
        public void SetPMX(PmxS pmx)
        {
            // Old watchers are disposed and the list is cleared first, so a model reload never
            // leaves watchers on files from the previous model.
            ReleaseSync();

            // Relative material paths are joined to the model's folder. For example, C:\m\a.pmx
            // with Tex "tex\a.png" gives "C:\m\tex\a.png".
            string path = Path.GetDirectoryName(pmx.FilePath) + "\\";
            // Maps each full path to its position in TexList, so repeated paths reuse one entry.
            // Keys use the default case-sensitive comparer, so "A.png" and "a.png" become separate
            // entries.
            Dictionary<string, int> pathTable = new Dictionary<string, int>();

            // Adds the material index to the entry for texPath, creating the entry if needed, and
            // sets exactly one role flag: toon first, then sphere, otherwise normal texture. If
            // one material uses the same file for two roles, its index is added twice.
            Action<string, int, bool, bool> func = (texPath, ix, isSph, isToon) =>
            {
                UpdateObject target = null;
                if (!pathTable.ContainsKey(texPath))
                {
                    target = new UpdateObject()
                    {
                        TexPath = texPath,
                    };
                    TexList.Add(target);
                    pathTable.Add(texPath, TexList.Count - 1);
                }
                else
                {
                    target = TexList[pathTable[texPath]];
                }

                if (target != null)
                {
                    target.UpdateMaterialList.Add(ix);
                    if (isToon)
                    {
                        target.IsToon = true;
                    }
                    else if (isSph)
                    {
                        target.IsSphere = true;
                    }
                    else
                    {
                        target.IsTex = true;
                    }
                }
            };

            for (int i = 0; i < pmx.MaterialList.Count; i++)
            {
                string str = pmx.MaterialList[i].Tex;

                // テクスチャ探し
                if (!string.IsNullOrEmpty(str))
                {
                    if (!Path.IsPathRooted(str))
                    {// 絶対パスではない場合
                        str = path + str; // パス補完
                    }

                    if (!string.IsNullOrEmpty(str))
                    {
                        func(str, i, false, false);
                    }
                }

                // 球テクスチャ探し
                str = pmx.MaterialList[i].Sphere;
                if (!string.IsNullOrEmpty(str))
                {
                    if (!Path.IsPathRooted(str))
                    {// 絶対パスではない場合
                        str = path + str; // パス補完
                    }

                    if (!string.IsNullOrEmpty(str))
                    {
                        func(str, i, true, false);
                    }
                }

                // トゥーンテクスチャ検索
                str = pmx.MaterialList[i].Toon;
                // Toon names that SystemToon identifies as built-in are skipped, so only
                // model-specific toon files are watched.
                if (!string.IsNullOrEmpty(str) && !SystemToon.IsSystemToon(str))
                {
                    if (!Path.IsPathRooted(str))
                    {// 絶対パスではない場合
                        str = path + str; // パス補完
                    }

                    if (!string.IsNullOrEmpty(str))
                    {
                        func(str, i, false, true);
                    }
                }
            }

            // Watchers are created only after every material has been scanned, so each path gets
            // exactly one FileUpdateSync.
            for (int i = 0; i < TexList.Count; i++)
            {
                SetEvent(TexList[i]);
            }
        }

        private void SetEvent(UpdateObject obj)
        {
            // Arguments are built when an event fires. The material list is copied at that moment,
            // so later additions to UpdateMaterialList are not reflected in arguments already
            // delivered.
            Func<UpdateObject, TexUpdateEventArgs> getUpdateArgs = (obj2) =>
            {
                return new TexUpdateEventArgs()
                {
                    TexPath = obj2.TexPath,
                    MaterialIndices = obj.UpdateMaterialList.ToArray(),
                };
            };

            obj.UpdateSync = new FileUpdateSync(obj.TexPath);
            // The sender passed on is the FileUpdateSync's sender, not this manager, and the
            // watcher's own event data is dropped. Any exception thrown by a subscriber is
            // swallowed, so one bad handler cannot escape into the watcher's callback.
            obj.UpdateSync.Updated += (sender, e) =>
            {
                try
                {
                    if (this.Updated != null)
                    {
                        Updated(sender, getUpdateArgs(obj));
                    }
                }
                catch (Exception) { }
            };
            obj.UpdateSync.Renamed += (sender, e) =>
            {
                try
                {
                    if (this.Renamed != null)
                    {
                        Renamed(sender, getUpdateArgs(obj));
                    }
                }
                catch (Exception) { }
            };
            obj.UpdateSync.Deleted += (sender, e) =>
            {
                try
                {
                    if (this.Deleted != null)
                    {
                        Deleted(sender, getUpdateArgs(obj));
                    }
                }
                catch (Exception) { }
            };
        }

        private void ReleaseSync()
        {
            // Each watcher is disposed and set to null before the list is cleared, so a stale
            // UpdateObject held elsewhere no longer points to a live watcher.
            for (int i = 0; i < TexList.Count; i++)
            {
                UpdateObject obj = this.TexList[i];
                if (obj != null && obj.UpdateSync != null)
                {
                    obj.UpdateSync.Dispose();
                    obj.UpdateSync = null;
                }
            }
            TexList.Clear();
        }

        public void ReleaseEvents()
        {
            // Removes every subscriber at once. The watchers keep running and their handlers
            // simply find no subscriber.
            this.Deleted = null;
            this.Renamed = null;
            this.Updated = null;
        }

        /// <summary>
        /// # Close
        /// </summary>
        public void Dispose()
        {
            // Subscribers are removed before the watchers are disposed, so a notification raised
            // during disposal reaches nobody.
            ReleaseEvents();
            ReleaseSync();
        }

        /// <summary>
        /// # イベントで使用するクラス
        /// </summary>
        public class TexUpdateEventArgs : EventArgs
        {
            public int[] MaterialIndices { get; set; }

            public int[] ToonIndices { get; set; }

            public string TexPath { get; set; }

            public TexUpdateEventArgs()
            {
                // Empty defaults mean a consumer reading any property gets an empty array or
                // string rather than null, unless something assigns null later.
                this.MaterialIndices = new int[0];
                this.ToonIndices = new int[0];
                this.TexPath = "";
            }
        }

        /// <summary>
        /// # テクスチャパス更新オブジェクトクラス
        /// </summary>
        public class UpdateObject
        {
            /// <summary>
            /// # テクスチャパス
            /// </summary>
            public string TexPath { get; set; }

            /// <summary>
            /// # アップデート検知
            /// </summary>
            public FileUpdateSync UpdateSync { get; set; }

            /// <summary>
            /// Holds one material index per reference in SetPMX, in material order, and may contain
            /// duplicates. The setter is private, so the list object itself stays the same for the
            /// entry's lifetime.
            /// </summary>
            public List<int> UpdateMaterialList { get; private set; }

            /// <summary>
            /// # テクスチャ
            /// </summary>
            public bool IsTex { get; set; }

            /// <summary>
            /// # 球面テクスチャ
            /// </summary>
            public bool IsSphere { get; set; }

            /// <summary>
            /// # Toonテクスチャ
            /// </summary>
            public bool IsToon { get; set; }

            public UpdateObject()
            {
                // The list is created here because SetPMX appends to it directly, without checking
                // it first.
                this.UpdateMaterialList = new List<int>();
                this.IsTex = false;
                this.IsSphere = false;
                this.IsToon = false;
            }
        }
    }
}
