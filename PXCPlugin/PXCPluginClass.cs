/*
 * Base class for plugins run by the host. Deriving from MarshalByRefObject lets calls reach an
 * instance across an application domain. The name, version and text properties give overridable
 * defaults, and Run sets up the shared builders in PXCBridge.
 */
using System;
using System.Runtime.Remoting.Lifetime;

using PEPlugin;

using PmxLib;

namespace PXCPlugin
{
    /// <summary>
    /// PTEでプラグインを実行するためのブリッジクラスの基底クラスです。
    /// </summary>
    public class PXCPluginClass : MarshalByRefObject, IPXCPlugin, IDisposable
    {
        protected IPXPmxBuilder m_bld
        {
            get
            {
                // This is read on every access, so it sees whichever instance PXCBridge holds at
                // that moment.
                return PXCBridge.Builder;
            }
        }

        public virtual string Name
        {
            get
            {
                return "PXCPluginClass";
            }
        }

        public virtual string Version
        {
            get
            {
                return "0.0";
            }
        }

        public virtual string Description
        {
            get
            {
                return "";
            }
        }

        public virtual string MenuText
        {
            get
            {
                return "";
            }
        }

        public virtual void Run(IPXCPluginRunArgs args)
        {
            try
            {
                // Both steps share one try block, so a failure in the first skips the primitive
                // builder. The exception is swallowed, and Run returns normally either way.
                PXCBridge.BuilderInitialize(args.Connector);
                PXCBridge.PrimitiveBuilderInitialize(args.Connector);
            }
            catch (Exception)
            {
                ;
            }
        }

        public virtual void Dispose()
        {
        }

        public override object InitializeLifetimeService()
        {
            ILease lease = (ILease)base.InitializeLifetimeService();
            if (lease.CurrentState == LeaseState.Initial)
            {
                // A zero initial lease time means the remoting lease never expires.
                lease.InitialLeaseTime = TimeSpan.Zero;
            }
            return lease;
        }
    }
}
