using System;
using PEPlugin.Form;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.View;

namespace PEPlugin
{
    /// <summary>
    /// IPEPluginHost の実装クラス。ビルダーとコネクターをプラグインへ渡す。
    /// </summary>
    internal class PEPluginHost : IPEPluginHost
    {
        public PEPluginHost()
        {
            // The builder is made here, but Connector stays null until SetConnector is called.
            Builder = new PEBuilder();
        }

        /// <summary>
        /// コネクターはホスト作成後に PluginManager が設定する
        /// </summary>
        public void SetConnector(PEConnector connector)
        {
            Connector = connector;
        }

        public PEBuilder Builder { get; private set; }
        /// <summary>
        /// The explicit interface members return the concrete properties, so host code gets
        /// PEBuilder and PEConnector while plugins see only the interfaces.
        /// </summary>
        IPEBuilder IPEPluginHost.Builder { get { return Builder; } }

        public PEConnector Connector { get; private set; }
        IPEConnector IPEPluginHost.Connector { get { return Connector; } }
    }

    /// <summary>
    /// IPEBuilder の実装クラス。
    /// </summary>
    internal class PEBuilder : IPEBuilder
    {
        public PEBuilder()
        {
            SC = new PEShortBuilder();
            Pmx = new PXPmxBuilder();
        }

        public IPEShortBuilder SC { get; private set; }
        public IPXPmxBuilder Pmx { get; private set; }
    }

    /// <summary>
    /// IPEShortBuilder の実装クラス。
    /// </summary>
    internal class PEShortBuilder : IPEShortBuilder
    {
    }

    /// <summary>
    /// IPEConnector の実装クラス。各コネクターはホスト側のフォームやビューが実装したものを受け取る。
    /// </summary>
    internal class PEConnector : IPEConnector
    {
        /// <summary>
        /// Each connector is null until its setter is called, and a setter may replace it later.
        /// </summary>
        public IPESystemConnector System { get; private set; }
        public IPEFormConnector Form { get; private set; }
        public IPEPmdConnector Pmd { get; private set; }
        public IPXPmxConnector Pmx { get; private set; }
        public IPEViewConnector View { get; private set; }

        public void SetSystemConnector(IPESystemConnector c)
        {
            System = c;
        }

        public void SetFormConnector(IPEFormConnector c)
        {
            Form = c;
        }

        public void SetPmdConnector(IPEPmdConnector c)
        {
            Pmd = c;
        }

        public void SetPmxConnector(IPXPmxConnector c)
        {
            Pmx = c;
        }

        public void SetViewConnector(IPEViewConnector c)
        {
            View = c;
        }
    }

    /// <summary>
    /// IPERunArgs の実装クラス。プラグインの実行ごとに作られる。
    /// </summary>
    internal class PERunArgs : IPERunArgs
    {
        /// <summary>
        /// The arguments are stored as given, with no null checks.
        /// </summary>
        public PERunArgs(bool bootup, string modulePath, IPEPluginHost host)
        {
            IsBootup = bootup;
            ModulePath = modulePath;
            Host = host;
        }

        public bool IsBootup { get; private set; }
        public string ModulePath { get; private set; }
        public IPEPluginHost Host { get; private set; }
    }
}
