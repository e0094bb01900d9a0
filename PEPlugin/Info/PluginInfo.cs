/*
 * Finds plugin classes in DLL files and wraps each one with its assembly path, class name and
 * subfolder. FindPlugins collects every .dll under a folder and its subfolders, sorts the paths,
 * and passes each one to FindPlugin. FindPlugin loads the assembly and keeps public, non-abstract
 * classes that implement the named interface, creating a T instance for each one if asked. If a
 * load fails, a warning box is shown and the plugins found before the failure are still returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace PEPlugin.Info {
    internal class PluginInfo<T> : PluginInfoBase {
        public T Module { get; private set; }

        private PluginInfo(string path, string cls, string subFolder = "")
            : base(path, cls, subFolder) {
        }

        /// <summary>
        /// 指定されたdllからプラグインを探し、リストにして返す。
        /// </summary>
        /// <param name="createInstance">Trueなら探しながらインスタンスを作る</param>
        public static PluginInfo<T>[] FindPlugin(string dllPath, string pluginFolder, string interfaceName, bool createInstance = true) {
            if (string.IsNullOrEmpty(dllPath)) {
                return new PluginInfo<T>[0];
            }
            List<PluginInfo<T>> list = new List<PluginInfo<T>>();
            try {
                var asm = Assembly.LoadFrom(dllPath);
                var dirPath = Path.GetDirectoryName(dllPath);
                // Removes the plugin folder from the directory so the subfolder is relative. For
                // example, "Plugins\Tools" with pluginFolder "Plugins" becomes "Tools", and a DLL
                // directly in "Plugins" gives "".
                dirPath = dirPath.Replace(pluginFolder + "\\", "");
                dirPath = dirPath.Replace(pluginFolder, "");
                foreach (var type in asm.GetTypes()) {
                    // The interface is matched only by name, so whether the class is really a T is
                    // first checked by the cast in CreateInstance.
                    if (type.IsClass && type.IsPublic && !type.IsAbstract && type.GetInterface(interfaceName) != null) {
                        var info = new PluginInfo<T>(dllPath, type.FullName, dirPath);
                        if (createInstance) {
                            // An exception here is caught below and reported like a load failure.
                            info.CreateInstance();
                        }
                        list.Add(info);
                    }
                }
            }
            catch (Exception ex) {
                var fileName = Path.GetFileName(dllPath);
                var message = fileName + " 的载入失败了." + Environment.NewLine + Environment.NewLine;
                // GetTypes throws this exception with one loader exception per type it could not
                // load, so every message is listed.
                if (ex is ReflectionTypeLoadException) {
                    var exs = ex as ReflectionTypeLoadException;
                    foreach (var e in exs.LoaderExceptions) {
                        message += e.Message + Environment.NewLine;
                    }
                } else {
                    message += ex.Message;
                }
                MessageBox.Show(message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return list.ToArray();
        }

        public static PluginInfo<T>[] FindPlugins(string pluginFolder, string interfaceName) {
            List<PluginInfo<T>> list = new List<PluginInfo<T>>();
            var dllPaths = Directory.GetFiles(pluginFolder, "*.dll", SearchOption.AllDirectories);
            //ファイル名をソートして順序の一貫性を保つ
            if (dllPaths.Length > 0) {
                var tmp = new List<string>(dllPaths);
                tmp.Sort();
                dllPaths = tmp.ToArray();
            }
            for (int i = 0, iLen = dllPaths.Length; i < iLen; i++) {
                var asmPath = dllPaths[i];
                var plugins = PluginInfo<T>.FindPlugin(asmPath, pluginFolder, interfaceName);
                list.AddRange(plugins);
            }
            return list.ToArray();
        }

        public void CreateInstance() {
            // Loads the assembly again from the stored path and creates the class through its
            // parameterless constructor.
            Module = (T)(Assembly.LoadFrom(AssemblyPath).CreateInstance(ClassName));
        }
    }
}
