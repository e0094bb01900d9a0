using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using PXCPlugin;

namespace PEPlugin.Info
{
    /// <summary>
    /// CPlugin の情報。CPlugin は DLL の PXCPlugin.Register が返すクラス名から作り、DLL ごとに別の
    /// AppDomain に置くので、Dispose でその AppDomain ごと解放できる。
    /// </summary>
    internal class CPluginInfo : PluginInfoBase, IDisposable
    {
        /// <summary>
        /// DLL が登録クラスを置く型名
        /// </summary>
        const string RegisterClassName = "PXCPlugin.Register";

        public IPXCPlugin Module { get; private set; }

        // Module を置いた AppDomain（ホストの AppDomain なら解放しない）
        AppDomain m_domain;
        /// <summary>
        /// True only for the first info made in a DLL's own AppDomain; that info alone unloads it.
        /// </summary>
        bool m_ownDomain;

        private CPluginInfo(string path, string cls, string subFolder, AppDomain domain, bool ownDomain)
            : base(path, cls, subFolder)
        {
            m_domain = domain;
            m_ownDomain = ownDomain;
        }

        /// <summary>
        /// 指定された DLL から CPlugin を探して作る。見つからなければ空の配列。
        /// </summary>
        public static CPluginInfo[] FindPlugin(string dllPath, string pluginFolder)
        {
            return FindPlugin(dllPath, pluginFolder, false);
        }

        /// <summary>
        /// プラグインフォルダ以下の DLL から CPlugin を探す。
        /// </summary>
        /// <param name="loadedAsms">PE プラグインとして既にホストへ読み込んだ DLL。これらの CPlugin はホストの AppDomain に作る</param>
        public static CPluginInfo[] FindPlugins(string pluginFolder, Dictionary<string, int> loadedAsms)
        {
            List<CPluginInfo> list = new List<CPluginInfo>();
            // GetFiles throws if the plugin folder does not exist, and the search includes every
            // sub folder.
            var dllPaths = Directory.GetFiles(pluginFolder, "*.dll", SearchOption.AllDirectories);
            // PE プラグインと同じ順序で探す
            Array.Sort(dllPaths);
            foreach (var dllPath in dllPaths)
            {
                // The path must match a key exactly as the dictionary's comparer sees it, or the
                // DLL gets its own AppDomain.
                bool loaded = loadedAsms != null && loadedAsms.ContainsKey(dllPath);
                list.AddRange(FindPlugin(dllPath, pluginFolder, loaded));
            }
            return list.ToArray();
        }

        static CPluginInfo[] FindPlugin(string dllPath, string pluginFolder, bool inHostDomain)
        {
            List<CPluginInfo> list = new List<CPluginInfo>();
            // An empty path returns before any AppDomain is created, so nothing needs unloading.
            if (string.IsNullOrEmpty(dllPath))
            {
                return list.ToArray();
            }
            var dirPath = Path.GetDirectoryName(dllPath);
            // For a folder C:\p, a DLL in C:\p\a gives "a"; the second Replace turns a DLL
            // directly in C:\p into an empty sub folder.
            dirPath = dirPath.Replace(pluginFolder + "\\", "");
            dirPath = dirPath.Replace(pluginFolder, "");

            AppDomain domain = AppDomain.CurrentDomain;
            if (!inHostDomain)
            {
                var setup = new AppDomainSetup();
                setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
                // DLL をロックしないので、解放後に差し替えて読み直せる
                setup.ShadowCopyFiles = "true";
                domain = AppDomain.CreateDomain("CPlugin:" + Path.GetFileName(dllPath), null, setup);
            }

            RegisterBase reg = null;
            try
            {
                // A register object that is not a RegisterBase becomes null after the cast and is
                // treated as a DLL with no CPlugin.
                reg = domain.CreateInstanceFromAndUnwrap(dllPath, RegisterClassName) as RegisterBase;
            }
            catch (Exception)
            {
                // 登録クラスの無い DLL は CPlugin を含まない
                reg = null;
            }

            if (reg != null)
            {
                foreach (var cls in reg.ClassNames)
                {
                    try
                    {
                        var module = domain.CreateInstanceFromAndUnwrap(dllPath, cls) as IPXCPlugin;
                        // A class that does not implement IPXCPlugin is skipped without a message
                        // and gets no info.
                        if (module == null)
                        {
                            continue;
                        }
                        // 最初の 1 つだけが AppDomain を解放する
                        var info = new CPluginInfo(dllPath, cls, dirPath, domain, !inHostDomain && list.Count == 0);
                        info.Module = module;
                        list.Add(info);
                    }
                    catch (Exception ex)
                    {
                        // A class that fails to load is reported and skipped; the remaining
                        // classes in the DLL are still tried.
                        MessageBox.Show(Path.GetFileName(dllPath) + " 的载入失败了." + Environment.NewLine + Environment.NewLine + cls + Environment.NewLine + ex.Message,
                            "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }

            // A new AppDomain that yields no CPlugin is unloaded here, since no info owns it.
            if (list.Count == 0 && !inHostDomain)
            {
                AppDomain.Unload(domain);
            }
            else if (list.Count > 1 && !inHostDomain)
            {
                // 同じ AppDomain の CPlugin がすべて解放されてから AppDomain を解放する
                list[0].m_sharing = list.GetRange(1, list.Count - 1);
            }
            return list.ToArray();
        }

        // 同じ AppDomain に置いた残りの CPlugin（AppDomain を解放する情報だけが持つ）
        List<CPluginInfo> m_sharing;

        /// <summary>
        /// CPlugin を破棄する。AppDomain を持つ情報は、同じ AppDomain の CPlugin も破棄してから解放する。
        /// </summary>
        public void Dispose()
        {
            if (Module != null)
            {
                var d = Module as IDisposable;
                // Module is cleared before Dispose runs, so a second Dispose, or one after a
                // throwing Dispose, does not dispose the module again.
                Module = null;
                if (d != null)
                {
                    d.Dispose();
                }
            }
            if (m_ownDomain && m_domain != null)
            {
                if (m_sharing != null)
                {
                    foreach (var info in m_sharing)
                    {
                        // The shared infos have m_ownDomain false, so each only disposes its
                        // module and does not unload the AppDomain.
                        info.Dispose();
                    }
                    m_sharing = null;
                }
                var domain = m_domain;
                // m_domain is cleared before Unload so a repeated Dispose does not unload the same
                // AppDomain twice.
                m_domain = null;
                AppDomain.Unload(domain);
            }
        }
    }
}
