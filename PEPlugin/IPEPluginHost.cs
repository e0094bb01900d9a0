using System;
using PEPlugin.Form;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.View;

namespace PEPlugin
{
    // プラグイン
    public interface IPEPlugin : IDisposable
    {
        /// <summary>
        /// プラグイン名
        /// </summary>
        string Name { get; }
        /// <summary>
        /// バージョン
        /// </summary>
        string Version { get; }
        /// <summary>
        /// 説明文
        /// </summary>
        string Description { get; }
        /// <summary>
        /// 起動オプション
        /// </summary>
        IPEPluginOption Option { get; }
        /// <summary>
        /// 実行
        /// </summary>
        void Run(IPERunArgs args);
    }

    // 起動オプション
    public interface IPEPluginOption
    {
        /// <summary>
        /// boot時に実行するか
        /// </summary>
        bool Bootup { get; }
        /// <summary>
        /// プラグインメニューへ登録するか
        /// </summary>
        bool RegisterMenu { get; }
        /// <summary>
        /// メニュー登録名（空ならプラグイン名）
        /// </summary>
        string RegisterMenuText { get; }
    }

    // 実行時引数
    public interface IPERunArgs
    {
        /// <summary>
        /// boot時の実行かどうか
        /// </summary>
        bool IsBootup { get; }
        /// <summary>
        /// プラグインDLLのパス
        /// </summary>
        string ModulePath { get; }
        /// <summary>
        /// ホスト
        /// </summary>
        IPEPluginHost Host { get; }
    }

    // ホスト
    public interface IPEPluginHost
    {
        IPEBuilder Builder { get; }
        IPEConnector Connector { get; }
    }

    // コネクター
    public interface IPEConnector
    {
        IPESystemConnector System { get; }
        IPEFormConnector Form { get; }
        IPEPmdConnector Pmd { get; }
        IPXPmxConnector Pmx { get; }
        IPEViewConnector View { get; }
    }

    // システムコネクター
    public interface IPESystemConnector
    {
        /// <summary>
        /// PEPlugin の型を収めたアセンブリのパス
        /// </summary>
        string PEPluginAssemblyPath { get; }
        /// <summary>
        /// SlimDX のパス（無ければ空文字）
        /// </summary>
        string SlimDXAssemblyPath { get; }
        /// <summary>
        /// プラグインフォルダのパス
        /// </summary>
        string DefaultPluginFolderPath { get; }
        /// <summary>
        /// CPlugin 用の実行時引数を作る
        /// </summary>
        object GetCPluginRunArgsClone(string path);

        /// <summary>
        /// 登録済みプラグインのうちメニュー登録名が一致する（containsText なら含む）ものの番号を返す。無ければ null
        /// </summary>
        int[] FindPlugins(string menuText, bool containsText);
        /// <summary>
        /// Plugins and CPlugins each have their own count, info and run members, so a plugin number
        /// and a CPlugin number are not interchangeable.
        /// </summary>
        int RegisteredPluginCount { get; }
        PERegisteredPluginInfo GetPluginInfo(int num);
        void RunPlugin(int num);
        int RegisteredCPluginCount { get; }
        PERegisteredPluginInfo GetCPluginInfo(int num);
        void RunCPlugin(int num);
    }

    // ビルダー
    public interface IPEBuilder
    {
        /// <summary>
        /// IPEShortBuilder declares no members, so SC offers nothing through this interface.
        /// </summary>
        IPEShortBuilder SC { get; }
        IPXPmxBuilder Pmx { get; }
    }

    // ショートビルダー
    public interface IPEShortBuilder
    {
    }

    // PMX ビルダー
    public interface IPXPmxBuilder
    {
        IPXPmx Pmx();
        IPXVertex Vertex();
        IPXFace Face();
        IPXMaterial Material();
        IPXBone Bone();
        IPXIKLink IKLink();
        IPXIKLink IKLink(IPXBone bone);
        IPXIKLink IKLink(IPXBone bone, SDX.V3 low, SDX.V3 high);
        IPXMorph Morph();
        IPXVertexMorphOffset VertexMorphOffset();
        IPXVertexMorphOffset VertexMorphOffset(IPXVertex vertex, SDX.V3 offset);
        IPXUVMorphOffset UVMorphOffset();
        IPXUVMorphOffset UVMorphOffset(IPXVertex vertex, SDX.V4 offset);
        IPXBoneMorphOffset BoneMorphOffset();
        IPXBoneMorphOffset BoneMorphOffset(IPXBone bone, SDX.V3 translation, SDX.Q rotation);
        IPXMaterialMorphOffset MaterialMorphOffset();
        IPXGroupMorphOffset GroupMorphOffset();
        IPXGroupMorphOffset GroupMorphOffset(IPXMorph morph, float ratio);
        IPXImpulseMorphOffset ImpulseMorphOffset();
        IPXImpulseMorphOffset ImpulseMorphOffset(IPXBody body, bool local, SDX.V3 velocity, SDX.V3 torque);
        IPXNode Node();
        IPXBoneNodeItem BoneNodeItem();
        IPXBoneNodeItem BoneNodeItem(IPXBone bone);
        IPXMorphNodeItem MorphNodeItem();
        IPXMorphNodeItem MorphNodeItem(IPXMorph morph);
        IPXBody Body();
        IPXJoint Joint();
        IPXSoftBody SoftBody();
    }

    // インポートプラグイン
    public interface IPEImportPlugin
    {
        /// <summary>
        /// 対象拡張子（"." から、例 ".obj"）
        /// </summary>
        string Ext { get; }
        /// <summary>
        /// ファイルダイアログに出す名前
        /// </summary>
        string Caption { get; }
        IPXPmx Import(string path, IPERunArgs args);
    }

    // エクスポートプラグイン
    public interface IPEExportPlugin
    {
        /// <summary>
        /// Ext and Caption have the same form as in IPEImportPlugin, with Ext starting at the dot.
        /// </summary>
        string Ext { get; }
        string Caption { get; }
        void Export(IPXPmx pmx, string path, IPERunArgs args);
    }

    /// <summary>
    /// 起動オプション
    /// </summary>
    public class PEPluginOption : IPEPluginOption
    {
        /// <param name="bootup">boot時実行</param>
        /// <param name="registerMenu">プラグインメニューへの登録</param>
        /// <param name="registerMenuText">メニュー登録名（空ならプラグイン名）</param>
        public PEPluginOption(bool bootup = false, bool registerMenu = true, string registerMenuText = "")
        {
            // The setters are private and set only here, so an option cannot change once made.
            Bootup = bootup;
            RegisterMenu = registerMenu;
            // A null menu text is stored as empty, so RegisterMenuText is never null; empty means
            // the plugin name is used.
            RegisterMenuText = registerMenuText ?? "";
        }

        public bool Bootup { get; private set; }
        public bool RegisterMenu { get; private set; }
        public string RegisterMenuText { get; private set; }
    }

    /// <summary>
    /// プラグインの基本クラス。継承して Run を上書きする。
    /// </summary>
    public class PEPluginClass : IPEPlugin
    {
        /// <summary>
        /// 起動オプション（派生クラスのコンストラクタで設定する）
        /// </summary>
        protected IPEPluginOption m_option;

        /// <summary>
        /// With the defaults, a plugin does not run at boot and is registered in the menu under its
        /// plugin name.
        /// </summary>
        public PEPluginClass()
        {
            // The base constructor runs before the derived one, so a derived class that assigns
            // m_option in its constructor replaces this default.
            m_option = new PEPluginOption();
        }

        public virtual string Name
        {
            // Without an override, the menu and info show the runtime class name of the derived
            // type.
            get { return GetType().Name; }
        }

        public virtual string Version
        {
            // Version and Description default to "0.0" and empty unless overridden.
            get { return "0.0"; }
        }

        public virtual string Description
        {
            get { return ""; }
        }

        public virtual IPEPluginOption Option
        {
            get { return m_option; }
        }

        public virtual void Run(IPERunArgs args)
        {
        }

        public virtual void Dispose()
        {
        }
    }

    /// <summary>
    /// 登録済みプラグインの情報。システムコネクター経由でプラグインへ返す。
    /// </summary>
    public class PERegisteredPluginInfo
    {
        /// <summary>
        /// Option stays null here, unlike the string properties, which start empty.
        /// </summary>
        public PERegisteredPluginInfo()
        {
            Name = "";
            Version = "";
            Description = "";
            AssemblyPath = "";
            ClassName = "";
        }

        /// <summary>
        /// Name, Version and Description are read once at creation, so later changes in the plugin
        /// are not seen; Option holds the plugin's own object. A null plugin throws here.
        /// </summary>
        public PERegisteredPluginInfo(IPEPlugin plugin, string assemblyPath, string className)
        {
            Name = plugin.Name;
            Version = plugin.Version;
            Description = plugin.Description;
            Option = plugin.Option;
            AssemblyPath = assemblyPath;
            ClassName = className;
        }

        public string Name { get; set; }
        public string Version { get; set; }
        public string Description { get; set; }
        public IPEPluginOption Option { get; set; }
        public string AssemblyPath { get; set; }
        public string ClassName { get; set; }
    }
}
