/*
 * Caches Direct3D 9 textures loaded from image files, keeping each entry in a dictionary keyed by
 * its full path and in a list in load order. LoadTexture resolves relative paths against
 * FolderPath and returns the cached entry for a path already loaded, so each path is read from
 * disk once until removed. Reload re-creates textures in place from their stored paths, keeping
 * the TextureInfo objects callers hold. Clear and Dispose release every texture and empty both
 * collections. CreateFromBitmap builds a texture the manager does not track.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace SDXLib
{
    //テクスチャの管理テーブルを用意
    internal class TextureManager : IDisposable
    {
        //テクスチャ情報クラス
        internal class TextureInfo
        {
            /// <summary>
            /// Set to null whenever the manager disposes it; Path holds the resolved path used as
            /// the dictionary key and for reloading.
            /// </summary>
            public SlimDX.Direct3D9.Texture Texture;
            public string Path;
        }

        //変数 -------------------------------------------------

        //Direct3D
        D3DManager m_manager;

        //参照用テーブル
        Dictionary<string, TextureInfo> m_pathTable;
        //インデックス参照用
        List<TextureInfo> m_infoList;

        //テクスチャのあるフォルダーパス
        public string FolderPath { get; set; } 

        //mipmap
        public bool EnableMipmap { get; set; }

        //関数 -------------------------------------------------

        //コンストラクタ
        public TextureManager(D3DManager manager)
        {
            m_manager = manager;
            m_pathTable = new Dictionary<string, TextureInfo>();
            m_infoList = new List<TextureInfo>();
            EnableMipmap = false;
        }

        //登録順で管理
        public TextureInfo GetTextureInfo(int i)
        {
            // Indexes follow load order and shift down after a Remove; an out-of-range index
            // returns null.
            if (m_infoList != null && 0 <= i && i < m_infoList.Count)
            {
                return m_infoList[i];
            }
            return null;
        }

        public void Clear()
        {
            // Textures are disposed before the tables are emptied, so every device resource is
            // released while it can still be reached.
            Release();

            m_pathTable.Clear();
            m_infoList.Clear();
        }

        //各テクスチャのリソースだけ解放する
        private void Release()
        {
            // Disposes only the textures and keeps every entry, so the entries keep their paths
            // for Reload.
            int n = m_infoList.Count;
            for (int i = 0; i < n; i++)
            {
                TextureInfo info = m_infoList[i];
                if (info.Texture != null)
                {
                    info.Texture.Dispose();
                    info.Texture = null;
                }
            }
        }

        private static SlimDX.Direct3D9.Texture LoadTextureFromFile(SlimDX.Direct3D9.Device d,
            string path, bool mipmap)
        {
            // True asks for a full mip chain (level count 0) and sets max anisotropy 2 on sampler
            // 0; false loads one level with anisotropy 1. Width and height of 0 take the size from
            // the file. The sampler setting changes device state beyond this texture.
            if (mipmap)
            {
                d.SetSamplerState(0, SlimDX.Direct3D9.SamplerState.MaxAnisotropy, 2);
                return SlimDX.Direct3D9.Texture.FromFile(d, path, 0, 0, 0, SlimDX.Direct3D9.Usage.None, SlimDX.Direct3D9.Format.A8R8G8B8, SlimDX.Direct3D9.Pool.Managed, SlimDX.Direct3D9.Filter.Default, SlimDX.Direct3D9.Filter.Default, 0);
            }
            else
            {
                d.SetSamplerState(0, SlimDX.Direct3D9.SamplerState.MaxAnisotropy, 1);
                return SlimDX.Direct3D9.Texture.FromFile(d, path, 0, 0, 1, SlimDX.Direct3D9.Usage.None, SlimDX.Direct3D9.Format.A8R8G8B8, SlimDX.Direct3D9.Pool.Managed, SlimDX.Direct3D9.Filter.Default, SlimDX.Direct3D9.Filter.Default, 0);
            }
        }

        //リセット用
        public void Reload()
        {
            // Re-creates every registered texture with the current EnableMipmap, so changing that
            // property affects existing textures only after a reload.
            foreach (string path in m_pathTable.Keys)
            {
                Reload(path);
            }
        }

        /// <summary>
        /// A path not in the table is ignored; it must be the resolved path that LoadTexture
        /// stored.
        /// </summary>
        public void Reload(string path)
        {
            //存在チェック
            if (m_pathTable.ContainsKey(path) == false)
                return;
            //情報取得
            TextureInfo info = m_pathTable[path];
            //以前のテクスチャを解放
            if (info.Texture != null)
            {
                info.Texture.Dispose();
                info.Texture = null;
            }
            info.Texture = LoadTextureFromFile(m_manager.Direct3DDevice,info.Path,EnableMipmap);
        }

        /// <summary>
        /// Looks the object up in the list by reference, so a TextureInfo not made by this manager
        /// is ignored.
        /// </summary>
        public void Reload(TextureInfo info)
        {
            int index = m_infoList.IndexOf(info);
            if (index >= 0)
            {
                TextureInfo temp = m_infoList[index];
                if (temp.Texture != null)
                {
                    temp.Texture.Dispose();
                    temp.Texture = null;
                }
                temp.Texture = LoadTextureFromFile(m_manager.Direct3DDevice, temp.Path, EnableMipmap);
            }
        }

        /// <summary>
        /// Relative paths are joined to FolderPath with a backslash, e.g. FolderPath "model" and
        /// "tex\a.png" give "model\tex\a.png"; the cache compares this exact string, so different
        /// spellings of one file are cached separately.
        /// </summary>
        public TextureInfo LoadTexture(string path)
        {
            //パス修正
            if (Path.IsPathRooted(path) == false)
            {
                //絶対パス指定されてないため修正
                path = FolderPath + "\\" + path;
            }

            //存在チェック
            if (m_pathTable.ContainsKey(path))
            {
                return m_pathTable[path];
            }

            //ファイル有無
            if (File.Exists(path) == false)
                return null;

            //Texture読み込み
            SlimDX.Direct3D9.Texture tex = LoadTextureFromFile(m_manager.Direct3DDevice,path,EnableMipmap);
            // A missing file or a null load returns null without adding an entry, so a later call
            // tries again.
            if (tex == null)
                return null;

            //情報に新規追加
            TextureInfo info = new TextureInfo();

            info.Path = path;
            info.Texture = tex;
            // Each entry goes into both collections together, which keeps GetTextureInfo and the
            // path lookup in step.
            m_pathTable.Add(path, info);
            m_infoList.Add(info);

            return info;
        }

        //テーブルから削除
        public void Remove(TextureInfo info)
        {
            // Removal is by path: after info's texture is disposed, the entry stored under
            // info.Path is taken out of the list and the dictionary.
            if (m_pathTable.ContainsKey(info.Path))
            {
                if (info.Texture != null)
                {
                    info.Texture.Dispose();
                    info.Texture = null;
                }
                m_infoList.Remove(m_pathTable[info.Path]);
                m_pathTable.Remove(info.Path);
            }
        }

        /// <summary>
        /// Finds the first entry holding this exact texture object and removes it from the list,
        /// then disposes the texture and removes the path only if the path is still in the table.
        /// </summary>
        public void Remove(SlimDX.Direct3D9.Texture tex)
        {
            if (tex == null)
                return;
            int n = m_infoList.Count;
            for (int i = 0; i < n; i++)
            {
                if (m_infoList[i].Texture == tex)
                {
                    string path = m_infoList[i].Path;
                    m_infoList.RemoveAt(i);
                    if (m_pathTable.ContainsKey(path) == false)
                        break;
                    if (tex != null)
                    {
                        tex.Dispose();
                        tex = null;
                    }
                    m_pathTable.Remove(path);
                    break;
                }
            }
        }

        /// <summary>
        /// Re-encodes the bitmap as BMP in memory and loads it at the bitmap's size with one level
        /// and no filtering; the texture is not added to the tables, so the caller disposes it.
        /// </summary>
        public static SlimDX.Direct3D9.Texture CreateFromBitmap(SlimDX.Direct3D9.Device d, Bitmap bmp)
        {
            SlimDX.Direct3D9.Texture texture = null;

            using (var ms = new MemoryStream())
            {
                bmp.Save(ms, ImageFormat.Bmp);
                texture = SlimDX.Direct3D9.Texture.FromMemory(d, ms.ToArray(), bmp.Width, bmp.Height, 1, SlimDX.Direct3D9.Usage.None, SlimDX.Direct3D9.Format.A8R8G8B8, SlimDX.Direct3D9.Pool.Managed, SlimDX.Direct3D9.Filter.None, SlimDX.Direct3D9.Filter.None, 0);
            }

            return texture;
        }

        //後始末役
        public void Dispose()
        {
            // Same as Clear: the tables are emptied, not discarded, so the manager can still load
            // textures afterwards.
            Clear();
        }
    }
}
