using System;

namespace PEPlugin
{
    /// <summary>
    /// IPESystemConnector の実装クラス。プラグインの検索・実行の要求はイベントで PluginManager へ渡す。
    /// </summary>
    internal class PESystemConnector : IPESystemConnector
    {
        /// <summary>
        /// 要求と結果をやりとりするイベント引数
        /// </summary>
        public class PluginEventArgs : EventArgs
        {
            /// <summary>
            /// プラグイン番号
            /// </summary>
            public int Num { get; set; }
            /// <summary>
            /// 検索するメニュー登録名
            /// </summary>
            public string MenuText { get; set; }
            /// <summary>
            /// true なら MenuText を含むものを、false なら一致するものを探す
            /// </summary>
            public bool ContainsText { get; set; }
            /// <summary>
            /// 検索結果（見つからなければ null）
            /// </summary>
            public int[] FindPlugins { get; set; }
            /// <summary>
            /// プラグイン情報
            /// </summary>
            public object PluginObject { get; set; }
        }

        /// <summary>
        /// CPlugin 用実行時引数の要求
        /// </summary>
        public class CPluginRunArgsEventArgs : EventArgs
        {
            public string Path { get; set; }
            public object Args { get; set; }
        }

        public PESystemConnector()
        {
            // PluginVersion and AssemblyPath both come from the assembly that holds IPEPlugin.
            PluginVersion = typeof(IPEPlugin).Assembly.GetName().Version;
            // PEPlugin の型はこのアセンブリにあるので、別のアセンブリが見つからない時はここを指す
            AssemblyPath = typeof(IPEPlugin).Assembly.Location;
            // The SlimDX path and plugin folder stay empty until the host sets them.
            SDXAssemblyPath = "";
            PluginFolder = "";
        }

        public event EventHandler<PluginEventArgs> Event_FindPlugins;
        public event EventHandler<PluginEventArgs> Event_GetPluginInfo;
        public event EventHandler<PluginEventArgs> Event_RunPlugin;
        public event EventHandler<PluginEventArgs> Event_GetCPluginInfo;
        public event EventHandler<PluginEventArgs> Event_RunCPlugin;
        public event EventHandler<CPluginRunArgsEventArgs> Event_GetCPluginRunArgsClone;

        public Version PluginVersion { get; set; }
        public string AssemblyPath { get; set; }
        public string SDXAssemblyPath { get; set; }
        public string PluginFolder { get; set; }
        /// <summary>
        /// These counts are set from outside and are not kept in step with the registered plugins
        /// here.
        /// </summary>
        public int RegisteredPluginCount { get; set; }
        public int RegisteredCPluginCount { get; set; }

        #region IPESystemConnector メンバ

        public string PEPluginAssemblyPath
        {
            get { return AssemblyPath; }
        }

        public string SlimDXAssemblyPath
        {
            get { return SDXAssemblyPath; }
        }

        public string DefaultPluginFolderPath
        {
            get { return PluginFolder; }
        }

        public object GetCPluginRunArgsClone(string path)
        {
            // Handlers answer by filling Args; with no handler subscribed the result is null.
            var e = new CPluginRunArgsEventArgs { Path = path };
            if (Event_GetCPluginRunArgsClone != null)
            {
                Event_GetCPluginRunArgsClone(this, e);
            }
            return e.Args;
        }

        public int[] FindPlugins(string menuText, bool containsText)
        {
            var e = new PluginEventArgs { MenuText = menuText, ContainsText = containsText };
            if (Event_FindPlugins != null)
            {
                // With several handlers, the last one to set FindPlugins decides the result; with
                // none, null is returned, the same as not found.
                Event_FindPlugins(this, e);
            }
            return e.FindPlugins;
        }

        public PERegisteredPluginInfo GetPluginInfo(int num)
        {
            var e = new PluginEventArgs { Num = num };
            if (Event_GetPluginInfo != null)
            {
                Event_GetPluginInfo(this, e);
            }
            // An object of any other type left in PluginObject gives null, the same as no plugin.
            return e.PluginObject as PERegisteredPluginInfo;
        }

        public void RunPlugin(int num)
        {
            // With no handler subscribed, the run request is dropped without any error.
            if (Event_RunPlugin != null)
            {
                Event_RunPlugin(this, new PluginEventArgs { Num = num });
            }
        }

        public PERegisteredPluginInfo GetCPluginInfo(int num)
        {
            var e = new PluginEventArgs { Num = num };
            if (Event_GetCPluginInfo != null)
            {
                Event_GetCPluginInfo(this, e);
            }
            // As with GetPluginInfo, a missing handler or an object of another type gives null.
            return e.PluginObject as PERegisteredPluginInfo;
        }

        public void RunCPlugin(int num)
        {
            if (Event_RunCPlugin != null)
            {
                Event_RunCPlugin(this, new PluginEventArgs { Num = num });
            }
        }

        #endregion
    }
}
