/*
 * Loads editor plugins from a folder and exposes them through menus, a system connector, and
 * import and export by file extension. The constructor creates the plugin host, fills static
 * builder and view slots, and wires system-connector events so plugins can find, describe and run
 * other plugins and CPlugins by index. FindPlugins must then run to fill the plugin arrays, the
 * per-extension import and export tables, and the dialog filters. RegisterMenu, RunBootupPlugin,
 * the Run methods and ImportAtExt/ExportAtExt all read what FindPlugins produced. Dispose releases
 * the CPlugin infos and the PE plugin modules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Info;
using PEPlugin.Pmx;
using PEPlugin.Vme;
using PmxLib;
using PXCPlugin;

namespace PmxEditor
{
    /// <summary>
    /// PEプラグイン、CPluginの管理クラス。FEでCPluginを使う可能性があるため、分離する
    /// </summary>
    class PluginManager : IDisposable
    {
        // 親となるメニューアイテム
        ToolStripMenuItem m_parentMenu;
        /// <summary>
        /// Stays null when the library reports a lock, because the constructor then returns before
        /// creating it.
        /// </summary>
        PEPluginHost m_host = null;
        /// <summary>
        /// PE plugins from the last FindPlugins call. Their array indexes are the numbers used by
        /// RunPlugin and the connector events.
        /// </summary>
        PluginInfo<IPEPlugin>[] m_plugins;
        /// <summary>
        /// CPlugins from the last FindPlugins call, indexed the same way by RunCPlugin and the
        /// CPlugin connector events.
        /// </summary>
        CPluginInfo[] m_cplugins;
        /// <summary>
        /// Taken from the bridge in the constructor and put into every PXCPluginRunArgs built here.
        /// </summary>
        public IPXCPluginConnector m_cPluginConnector;
        /// <summary>
        /// Handed to plugins. The registered counts that FindPlugins stores on it are what the
        /// event handlers check requested numbers against.
        /// </summary>
        PESystemConnector m_system;

        #region プロパティ
        /// <summary>
        /// PEホストを取得する
        /// </summary>
        public PEPluginHost Host
        {
            get
            {
                return m_host;
            }
        }

        /// <summary>
        /// Importプラグインの情報テーブルを取得する。キーは拡張子。
        /// </summary>
        public Dictionary<string, List<PluginInfo<IPEImportPlugin>>> ImportTable
        {
            // Filled by FindPlugins with lower-cased keys, so lookups through CanImportExt and
            // ImportAtExt match only lower-case extensions. Several plugins can share one key.
            get;
            private set;
        }
        /// <summary>
        /// Exportプラグインの情報テーブルを取得する。キーは拡張子。
        /// </summary>
        public Dictionary<string, List<PluginInfo<IPEExportPlugin>>> ExportTable
        {
            // Filled by FindPlugins with lower-cased keys, as for ImportTable.
            get;
            private set;
        }

        /// <summary>
        /// Import用ダイアログフィルタを取得する
        /// </summary>
        public string DlgFilter_Import
        {
            // Open-dialog filter: the built-in PMX/PMD/X/PSK entry, then one entry per distinct
            // import extension, then all files.
            get;
            private set;
        }
        /// <summary>
        /// Export用ダイアログフィルタを取得する
        /// </summary>
        public string DlgFilter_Export
        {
            // Save-dialog filter: the built-in PMX/PMD/X entry, then one entry per distinct export
            // extension, then all files.
            get;
            private set;
        }
        #endregion

        // FEがPluginでSlimDXを使うために差し込む
        public static string SlimDXAssemblyPath { get; set; }

        /// <summary>
        /// プラグインマネージャを作成
        /// </summary>
        /// <param name="bridge">プラグインへ渡す各コネクタ</param>
        public PluginManager(PluginBridge bridge)
        {
            // When locked, nothing is built: the host, the system connector and all event wiring
            // are skipped.
            if(PmxEditorLibClass.IsLocked()) 
                return;

            m_host = new PEPluginHost();
            // Publishes the host's builder objects through static members so other code can create
            // model objects without holding the host.
            PEStaticBuilder.Builder = m_host.Builder;
            PEStaticBuilder.ShortBuilder = m_host.Builder.SC;
            PEStaticBuilder.Pmx = m_host.Builder.Pmx;

            m_system = new PESystemConnector();
            var asm = System.Reflection.Assembly.GetExecutingAssembly();
            var an = asm.GetReferencedAssemblies();
            // Looks for the referenced PEPlugin assembly to report its version and on-disk
            // location to plugins. If no reference has that name, both stay unset.
            foreach (var a in an)
            {
                if (a.Name == "PEPlugin")
                {
                    m_system.PluginVersion = a.Version; 
                    m_system.AssemblyPath = System.Reflection.Assembly.Load(a).Location;
                }
            }

            // SlimDXAssemblyPath is read only here, so it has to be set before construction. A
            // null or nonexistent path leaves the reported path empty.
            m_system.SDXAssemblyPath = "";
            if(SlimDXAssemblyPath != null && System.IO.File.Exists(SlimDXAssemblyPath))
            {
                m_system.SDXAssemblyPath = SlimDXAssemblyPath;
            }

            // These events let a running plugin search for, query and start other registered
            // plugins by number through the system connector.
            m_system.Event_FindPlugins += Event_FindPlugins;
            m_system.Event_GetPluginInfo += Event_GetPluginInfo;
            m_system.Event_RunPlugin += Event_RunPlugin;

            // Gathers the bridge's PMD, PMX, form and view connectors plus the system connector
            // into one object for the host.
            var pec = new PEConnector();
            pec.SetPmdConnector(bridge.PmdConnector);
            pec.SetPmxConnector(bridge.PmxConnector);
            pec.SetFormConnector(bridge.FormConnector);
            pec.SetViewConnector(bridge.ViewConnector);
            pec.SetSystemConnector(m_system);

            // Static view slot on PEVme, filled from the bundle's view connector.
            PEVme.ViewConnector = pec.View.PMDView;

            m_host.SetConnector(pec);

            // CPluginを呼び出し可能なようにコネクタをPluginに渡す
            m_cPluginConnector = bridge.CPluginConnector;
            m_system.Event_GetCPluginInfo += Event_GetCPluginInfo;
            m_system.Event_RunCPlugin += Event_RunCPlugin;
            // Lets a plugin obtain CPlugin run arguments for a given module path, carrying this
            // manager's CPlugin connector.
            m_system.Event_GetCPluginRunArgsClone += (sender, e) => {
                try
                {
                    e.Args = new PXCPluginRunArgs
                    {
                        ModulePath = e.Path,
                        Connector = m_cPluginConnector    
                    };
                }
                catch (Exception) // 例外吐くと乗っ取られたっぽく動かなくなるので、何もしない 
                {
                }
            };
        }

        /// <summary>
        /// プラグインを検索する
        /// </summary>
        /// <param name="folder">プラグインフォルダ</param>
        public void FindPlugins(string folder)
        {
            // The folder is also reported to plugins through the system connector.
            m_system.PluginFolder = folder;
            m_plugins = PluginInfo<IPEPlugin>.FindPlugins(folder, typeof(IPEPlugin).FullName);
            // This count is what Event_GetPluginInfo and Event_RunPlugin check requested numbers
            // against.
            m_system.RegisteredPluginCount = m_plugins.Length;

            // インポート、エキスポート拡張子一覧を作る
            string ext = "";    // FindPluginsで回す中で拡張子を指定する
            string filter = "";
            // Appends one dialog filter entry. '|' is removed from caption and extension because
            // it separates filter fields. Caption "Foo" with ext ".abc" adds "|Foo (*.abc)|*.abc".
            // ext must be set before each call.
            Action<string> addFilter = (cap) => { cap = cap.Replace("|", ""); ext = ext.Replace("|","");
                filter += "|" + cap + " (*" + ext + ")|*" + ext; 
            };

            // インポートプラグインのコレクションを作る
            var pplg_imps = PluginInfo<IPEImportPlugin>.FindPlugins(folder, typeof(IPEImportPlugin).FullName);
            ImportTable = new Dictionary<string, List<PluginInfo<IPEImportPlugin>>>(pplg_imps.Length);
            for (int i = 0; i < pplg_imps.Length; i++)
            {
                var pi = pplg_imps[i];
                // Lower-casing merges extensions that differ only in case under one key.
                ext = pi.Module.Ext.ToLower();
                if (ImportTable.ContainsKey(ext))
                {
                    ImportTable[ext].Add(pi);
                }
                else
                {
                    var pilist = new List<PluginInfo<IPEImportPlugin>>();
                    pilist.Add(pi);
                    ImportTable.Add(ext, pilist);
                    // Only the first plugin for an extension adds a filter entry, so an extension
                    // never appears twice in the dialog.
                    addFilter(pi.Module.Caption);
                }
            }
            // With no import plugins, the filter holds only the built-in entry and all files.
            if (string.IsNullOrEmpty(filter))
            {
                DlgFilter_Import = "PMX／PMD／X／PSK (*.pmx;*.pmd;*.x;*.psk)|*.pmx;*.pmd;*.x;*.psk"
                                + "|所有文件 (*.*)|*.*";
            }
            else
            {
                DlgFilter_Import = "PMX／PMD／X／PSK (*.pmx;*.pmd;*.x;*.psk)|*.pmx;*.pmd;*.x;*.psk"
                                + filter
                                + "|所有文件 (*.*)|*.*";
            }

            // エキスポートプラグインのコレクションを作る
            var pplg_exps = PluginInfo<IPEExportPlugin>.FindPlugins(folder, typeof(IPEExportPlugin).FullName);
            ExportTable = new Dictionary<string, List<PluginInfo<IPEExportPlugin>>>(pplg_imps.Length);
            // Reset so import entries do not carry into the export filter.
            filter = "";
            for (int i = 0; i < pplg_exps.Length; i++)
            {
                var pi = pplg_exps[i];
                ext = pi.Module.Ext.ToLower();
                if (ExportTable.ContainsKey(ext))
                {
                    ExportTable[ext].Add(pi);
                }
                else
                {
                    var pilist = new List<PluginInfo<IPEExportPlugin>>();
                    pilist.Add(pi);
                    ExportTable.Add(ext, pilist);
                    addFilter(pi.Module.Caption);
                }
            }
            if (string.IsNullOrEmpty(filter))
            {
                DlgFilter_Export = "PMX／PMD／X (*.pmx;*.pmd;*.x)|*.pmx;*.pmd;*.x"
                                + "|所有文件 (*.*)|*.*";
            }
            else
            {
                DlgFilter_Export = "PMX／PMD／X (*.pmx;*.pmd;*.x)|*.pmx;*.pmd;*.x"
                                + filter
                                + "|所有文件 (*.*)|*.*";
            }

            // CPlugins向けのLoadAssemblys用
            Dictionary<string, int> TargetAsms = new Dictionary<string, int>();
            foreach (var info in m_plugins)
            {
                if (!TargetAsms.ContainsKey(info.AssemblyPath))
                    TargetAsms.Add(info.AssemblyPath, 0);
            }
            foreach (var info in pplg_imps)
            {
                if (!TargetAsms.ContainsKey(info.AssemblyPath))
                    TargetAsms.Add(info.AssemblyPath, 0);
            }
            foreach (var info in pplg_exps)
            {
                if (!TargetAsms.ContainsKey(info.AssemblyPath))
                    TargetAsms.Add(info.AssemblyPath, 0);
            }
            
            m_cplugins = CPluginInfo.FindPlugins(folder, TargetAsms);
            // This count is what the CPlugin connector events check requested numbers against.
            m_system.RegisteredCPluginCount = m_cplugins.Length;
        }

        /// <summary>
        /// 検索終了後に見つかったプラグインをメニューに登録
        /// </summary>
        public void RegisterMenu(ToolStripMenuItem parentMenu)
        {
            m_parentMenu = parentMenu;

            // サブメニューを作る
            Dictionary<PluginInfoBase, ToolStripMenuItem> subMenus = CreateSubMenus(parentMenu, 0);
            // Null means no plugins of either kind were found, so no menu items are added.
            if (subMenus == null) return;

            // メニュー登録
            if (m_plugins != null)
            {
                int sc = 0;
                foreach (var pi in m_plugins)
                {
                    IPEPlugin plugin = pi.Module;
                    // Plugins that do not ask for menu registration get no item, but they can
                    // still run at bootup or through the connector.
                    if (plugin.Option.RegisterMenu)
                    {
                        string txt = "";
                        // An empty menu text falls back to the plugin name.
                        if (plugin.Option.RegisterMenuText != "")
                        {
                            txt = plugin.Option.RegisterMenuText;
                        }
                        else
                        {
                            txt = plugin.Name;
                        }
                        string dll = pi.AssemblyPath;

                        ToolStripMenuItem menu = new ToolStripMenuItem();
                        // The counter advances only for registered plugins, keeping item names
                        // distinct: MenuItem_Plugin0, MenuItem_Plugin1, and so on.
                        menu.Name = "MenuItem_Plugin" + sc++;
                        menu.AutoSize = true;
                        menu.Text = txt;
                        // Each click runs the plugin as a non-bootup call with its own assembly
                        // path. Errors are shown in a message box instead of escaping the click
                        // handler.
                        menu.Click += (sender, e) =>
                        {
                            try
                            {
                                plugin.Run(new PERunArgs(false, dll, m_host));
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                        };

                        // CreateSubMenus mapped each plugin to a menu, so the item lands in its
                        // sub-folder menu, or in the parent menu when it has no sub-folder.
                        if (subMenus.ContainsKey(pi))
                        {
                            subMenus[pi].DropDownItems.Add(menu);
                        }
                    }
                }
            }

            // 自作Plugin追加
            if(m_cplugins != null)
            {
                // A separate counter, so CPlugin item names start at MenuItem_CPlugin0
                // independently of PE items.
                int sc = 0; // スタティックカウント
                foreach (var cpi in m_cplugins)
                {
                    IPXCPlugin plugin = cpi.Module;

                    // メニュー生成
                    string txt = plugin.MenuText;
                    if (string.IsNullOrEmpty(txt)) txt = cpi.Module.Name;

                    // Menu text falls back to the module name, and a CPlugin with neither gets no
                    // menu item.
                    if(!string.IsNullOrEmpty(txt))
                    {
                        string dll = cpi.AssemblyPath;

                        ToolStripMenuItem menu = new ToolStripMenuItem();
                        menu.Name = "MenuItem_CPlugin" + sc++;
                        menu.AutoSize = true;
                        menu.Text = txt;
                        // Each click builds fresh run arguments with the module path and the
                        // shared CPlugin connector, then runs the plugin. Errors go to a message
                        // box.
                        menu.Click += (sender, e) =>
                        {
                            try
                            {
                                // CPlugin
                                var args = new PXCPluginRunArgs
                                {
                                    ModulePath = dll,
                                    Connector = m_cPluginConnector
                                };
                                args.InitializeLifetimeService();
                                plugin.Run(args);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                        };

                        if (subMenus.ContainsKey(cpi))
                        {
                            subMenus[cpi].DropDownItems.Add(menu);
                        }
                    }
                }
            }
        }

        /// <param name="stCount">
        /// サブメニュー名に付ける連番の開始値。
        /// </param>
        Dictionary<PluginInfoBase, ToolStripMenuItem> CreateSubMenus(ToolStripMenuItem rootMenu, int stCount = 0)
        {
            // 合成対象リスト
            List<PluginInfoBase> AssyList = new List<PluginInfoBase>(m_plugins.Length + m_cplugins.Length);
            // PE plugins come first, then CPlugins. Both share PluginInfoBase, so one pass places
            // them all.
            if (m_plugins != null)
            {
                AssyList.AddRange(m_plugins);
            }
            if (m_cplugins != null)
            {
                AssyList.AddRange(m_cplugins);
            }
            // Null tells RegisterMenu there is nothing to place.
            if (AssyList.Count <= 0) return null;

            Dictionary<PluginInfoBase, ToolStripMenuItem> container = new Dictionary<PluginInfoBase, ToolStripMenuItem>();
            for (int i = 0; i < AssyList.Count; i++)
            {
                PluginInfoBase pi = AssyList[i];
                // An empty sub-folder puts the plugin directly under the root menu.
                if (pi.SubFolder == "")
                {
                    container.Add(pi, rootMenu);
                }
                else
                {
                    // サブアドレス文字列の真ん中を切る
                    string[] subs = pi.SubFolder.Split(new char[] { '\\' },
                        StringSplitOptions.RemoveEmptyEntries);

                    // Walks one menu level per path segment, reusing a child whose text matches
                    // and creating one otherwise. SubFolder "Tools\Bone" ends at root > Tools >
                    // Bone, and a later plugin in "Tools" reuses the same Tools item. Empty
                    // segments are dropped, so doubled or trailing backslashes change nothing.
                    ToolStripMenuItem cur = rootMenu;
                    for (int j = 0; j < subs.Length; j++)
                    {
                        string sub = subs[j];
                        ToolStripMenuItem search = ContainsMenuText(cur, sub);
                        if (search == null)
                        {
                            ToolStripMenuItem next = new ToolStripMenuItem();
                            // stCount grows only when a new sub-menu is created, which keeps the
                            // generated names distinct.
                            next.Name = "MenuItem_Plugin_SubItems" + stCount++;
                            next.AutoSize = true;
                            next.Text = sub;
                            cur.DropDownItems.Add(next);
                            search = next;
                        }
                        cur = search;
                    }
                    // RegisterMenu adds this plugin's item to the deepest menu reached.
                    container.Add(pi, cur);
                }
            }
            return container;
        }

        /// <summary>
        /// メニューにテキストが含まれるかチェック
        /// </summary>
        ToolStripMenuItem ContainsMenuText(ToolStripMenuItem menu, string text)
        {
            // Linear scan of direct children only. The first item whose text matches exactly is
            // returned, or null when none does.
            int iMax = menu.DropDownItems.Count;
            for (int i = 0; i < iMax; i++)
            {
                if (menu.DropDownItems[i].Text == text)
                {
                    return (ToolStripMenuItem)menu.DropDownItems[i];
                }
            }
            return null;
        }

        /// <summary>
        /// ブートアッププラグインを一通り起動する
        /// </summary>
        public void RunBootupPlugin()
        {
            // Runs each plugin whose Bootup option is set, in array order, flagging each run as a
            // bootup.
            if (m_plugins == null) return;
            for (int i = 0; i < m_plugins.Length; i++)
            {
                IPEPlugin plugin = m_plugins[i].Module;
                if (plugin.Option.Bootup)
                {
                    RunPlugin(i, true);
                }
            }
        }

        /// <summary>
        /// プラグインを起動する
        /// </summary>
        /// <param name="index">プラグインインデックス</param>
        /// <param name="bootUp">ブートアップ起動かどうか</param>
        public void RunPlugin(int index, bool bootUp)
        {
            if (m_plugins == null) return;
            try
            {
                if (!PmxLib.CP.InRange(m_plugins, index)) return;
                // Exceptions from the plugin run are caught and shown in a message box, not passed
                // to the caller.
                m_plugins[index].Module.Run(new PERunArgs(bootUp, m_plugins[index].AssemblyPath, m_host));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// プラグインを起動する
        /// </summary>
        /// <param name="plugin">プラグイン</param>
        /// <param name="asmPath">DLLのパス</param>
        /// <param name="bootUp">ブートアップ起動かどうか</param>
        public void RunPlugin(IPEPlugin plugin, string asmPath, bool bootUp)
        {
            try
            {
                // Runs a plugin that need not be in m_plugins, with the given assembly path and
                // this host.
                plugin.Run(new PERunArgs(bootUp, asmPath, m_host));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        #region コネクタイベントハンドラ

        void Event_FindPlugins(object sender, PESystemConnector.PluginEventArgs e)
        {
            try
            {
                List<int> sidx = new List<int>();
                // The result stays null, not an empty array, when nothing matches.
                e.FindPlugins = null;
                for (int i = 0; i < m_plugins.Length; i++)
                {
                    var p = m_plugins[i].Module;
                    string txt = p.Option.RegisterMenuText;
                    // ContainsText selects substring matching against RegisterMenuText; otherwise
                    // the text must match exactly. With MenuText "Bone", a plugin whose text is
                    // "Bone Tool" matches only in substring mode.
                    if (e.ContainsText)
                    {
                        if (txt.Contains(e.MenuText))
                        {
                            sidx.Add(i);
                        }
                    }
                    else
                    {
                        if (txt == e.MenuText)
                        {
                            sidx.Add(i);
                        }
                    }
                }
                if (sidx.Count > 0) e.FindPlugins = sidx.ToArray();
            }
            catch
            {
                // Any failure inside the search reaches the calling plugin as one generic
                // exception.
                throw new Exception("获得注册插件的信息失败了.");
            }
        }

        void Event_GetPluginInfo(object sender, PESystemConnector.PluginEventArgs e)
        {
            int index = e.Num;
            // The number is checked against the count FindPlugins recorded before m_plugins is
            // indexed. A rejected number throws back through the connector.
            if (!CP.InRange(0, m_system.RegisteredPluginCount - 1, index))
            {
                throw new Exception("指定的插件不存在.");
            }
            try
            {
                // Wraps the module with its assembly path and class name for the requesting
                // plugin.
                e.PluginObject = new PERegisteredPluginInfo(
                    m_plugins[index].Module,
                    m_plugins[index].AssemblyPath,
                    m_plugins[index].ClassName
                );
            }
            catch
            {
                throw new Exception("获得注册插件的信息失败了.");
            }
        }

        void Event_RunPlugin(object sender, PESystemConnector.PluginEventArgs e)
        {
            int num = e.Num;
            if (!CP.InRange(0, m_system.RegisteredPluginCount - 1, num))
            {
                throw new Exception("指定的插件不存在.");
            }
            // Runs started through the connector are never flagged as bootup.
            RunPlugin(num, false);
        }
        #endregion

        #region サードパーティPlugin(CPlugin)関連

        /// <summary>
        /// 指定したインデックスのプラグインを動かす
        /// </summary>
        /// <param name="index"></param>
        public void RunCPlugin(int index)
        {
            if (m_plugins == null) return;
            try
            {
                if (!PmxLib.CP.InRange(m_cplugins, index)) return;
                var info = PmxLib.CP.SafeGet(m_cplugins, index);
                if (info == null) return;
                // Runs with the module's own assembly path and the shared CPlugin connector.
                // Errors go to a message box.
                info.Module.Run(new PXCPluginRunArgs
                {
                    ModulePath = info.AssemblyPath,
                    Connector = m_cPluginConnector
                });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// 指定したCPluginを起動する
        /// </summary>
        /// <param name="info"></param>
        /// <param name="asmPath">DLLのパス</param>
        public void RunCPlugin(CPluginInfo info, string asmPath)
        {
            try
            {
                // Errors from the run are shown in a message box rather than rethrown.
                info.Module.Run(new PXCPluginRunArgs
                {
                    ModulePath = info.AssemblyPath,
                    Connector = m_cPluginConnector
                });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        void Event_GetCPluginInfo(object sender, PESystemConnector.PluginEventArgs e)
        {
            int index = e.Num;
            // Checked against the CPlugin count from FindPlugins, which is kept separately from
            // the PE plugin count.
            if (!CP.InRange(0, m_system.RegisteredCPluginCount - 1, index))
            {
                throw new Exception("指定的插件不存在.");
            }
            try
            {
                var info = m_cplugins[index];
                // Copies CPlugin metadata into the same info type that PE plugins get, so callers
                // read both kinds alike. The option carries the CPlugin's menu text.
                var regInfo = new PERegisteredPluginInfo();
                regInfo.Name = info.Module.Name;
                regInfo.Version = info.Module.Version;
                regInfo.Description = info.Module.Description;
                regInfo.Option = new PEPlugin.PEPluginOption(false, true, info.Module.MenuText);
                regInfo.AssemblyPath = info.AssemblyPath;
                regInfo.ClassName = info.ClassName;
                e.PluginObject = regInfo;
            }
            catch
            {
                throw new Exception("获得注册插件的信息失败了.");
            }
        }

        void Event_RunCPlugin(object sender, PESystemConnector.PluginEventArgs e)
        {
            int num = e.Num;
            if (!CP.InRange(0, m_system.RegisteredCPluginCount - 1, num))
            {
                throw new Exception("指定的插件不存在.");
            }
            // Delegates to RunCPlugin, which reports its own errors in a message box.
            RunCPlugin(num);
        }
        
        #endregion

        #region 入出力プラグイン
        /// <summary>
        /// 入出力プラグインが入っているか
        /// </summary>
        public bool CanExportExt(String ext)
        {
            // Exact match against the lower-cased keys.
            return ExportTable.ContainsKey(ext);
        }

        /// <summary>
        /// 入出力プラグインで書き出しを行う
        /// </summary>
        public void ExportAtExt(String ext, IPXPmx pmx, String path)
        {
            if (!CanExportExt(ext)) return;

            PluginInfo<IPEExportPlugin> plg = null;
            var plgs = ExportTable[ext];
            // A single plugin is used directly; with several, the user picks one in a dialog.
            // Cancelling, or choosing the first entry, uses plgs[0]. With three plugins, picking
            // entry 2 exports through plgs[2].
            if (plgs.Count == 1)
            {
                plg = plgs[0];
            }
            else if (plgs.Count > 1)
            {
                using (var sf = new ImExportSelectForm())
                {
                    sf.Initialize(plgs);
                    if (sf.ShowDialog() == DialogResult.OK && sf.SelectedIndex > 0)
                    {
                        plg = plgs[sf.SelectedIndex];
                    }
                }
                if (plg == null)
                {
                    plg = plgs[0];
                }
            }
            if (plg != null)
            {
                // Export runs as a non-bootup call with the chosen plugin's assembly path.
                // Exceptions are not caught here and reach the caller.
                plg.Module.Export(pmx, path, new PERunArgs(false, plg.AssemblyPath, m_host));
            }
        }

        /// <summary>
        /// 入出力プラグインが入っているか
        /// </summary>
        public bool CanImportExt(String ext)
        {
            return ImportTable.ContainsKey(ext);
        }

        /// <summary>
        /// 入出力プラグインで読み込みを行う
        /// </summary>
        public IPXPmx ImportAtExt(String ext, String path)
        {
            // Null means either that no plugin handles the extension or that the plugin's Import
            // returned null.
            if (!CanImportExt(ext)) return null;

            PluginInfo<IPEImportPlugin> plg = null;
            var plgs = ImportTable[ext];
            // Same selection as ExportAtExt: a single plugin is used directly, otherwise a dialog
            // choice above index 0, falling back to plgs[0].
            if (plgs.Count == 1)
            {
                plg = plgs[0];
            }
            else if (plgs.Count > 1)
            {
                using (var sf = new ImExportSelectForm())
                {
                    sf.Initialize(plgs);
                    if (sf.ShowDialog() == DialogResult.OK && sf.SelectedIndex > 0)
                    {
                        plg = plgs[sf.SelectedIndex];
                    }
                }
                if (plg == null)
                {
                    plg = plgs[0];
                }
            }
            if (plg != null)
            {
                return plg.Module.Import(path, new PERunArgs(false, plg.AssemblyPath, m_host));
            }
            return null;
        }

        #endregion

        #region Dispose
        /// <summary>
        /// 破棄
        /// </summary>
        public void Dispose()
        {
            // Each CPlugin info is disposed and the array dropped. PE plugins are disposed through
            // their modules, skipping null ones.
            for (int i=0; i<m_cplugins.Length; i++)
            {
                m_cplugins[i].Dispose();
            }
            m_cplugins = null;

            for (int i=0; i<m_plugins.Length; i++)
            {
                var plugin = m_plugins[i];
                if(plugin.Module != null) plugin.Module.Dispose();
            }
        }
        #endregion

    }
}
