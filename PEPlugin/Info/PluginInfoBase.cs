/*
 * Stores a plugin's assembly path, class name and submenu name; only derived classes can set them,
 * through the protected constructor or the protected setters.
 */
using System.Xml.Serialization;

namespace PEPlugin.Info
{
    class PluginInfoBase
    {
        /// <summary>
        /// プラグインのパス
        /// </summary>
        public string AssemblyPath { get; protected set; }

        /// <summary>
        /// プラグインのクラス名
        /// </summary>
        public string ClassName { get; protected set; }
        
        /// <summary>
        /// プラグインが所属するサブメニュー名
        /// </summary>
        public string SubFolder { get; protected set; }

        /// <summary>
        /// Callers that omit subFolder get an empty string, not null.
        /// </summary>
        protected PluginInfoBase(string path, string cls, string subFolder = "")
        {
            AssemblyPath = path;
            ClassName = cls;
            SubFolder = subFolder;
        }
    }
}
