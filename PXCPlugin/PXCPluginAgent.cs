/*
 * Lets a plugin and the server exchange data across a remoting boundary. PXCPluginRunArgs carries
 * the plugin's module path and a connector to the plugin. Every typed method on PXCPluginConnector
 * maps to a PXCPluginConnectorID, goes through OnEvent into Connect, and raises Event
 * synchronously. It then returns whatever the server's handler left in the event args' Data. Both
 * MarshalByRefObject classes set a zero initial lease, so remoting never expires them while the
 * plugin holds a reference. Event must have a handler attached before the plugin makes its first
 * call.
 */
using PXCPlugin;
using System;

namespace PXCPlugin
{
    /// <summary>
    /// PXCPluginメソッドに渡す引数　渡す情報
    /// </summary>
    class PXCPluginRunArgs : MarshalByRefObject, IPXCPluginRunArgs
    {
        /// <summary>
        /// プラグインの場所
        /// </summary>
        public string ModulePath
        {
            get;
            set;
        }

        /// <summary>
        /// サーバーとのイベント連結　クラス
        /// </summary>
        public IPXCPluginConnector Connector
        {
            get;
            set;
        }

        public override object InitializeLifetimeService()
        {
            // Takes the default lease from the base class so it can be adjusted before remoting
            // activates it.
            System.Runtime.Remoting.Lifetime.ILease lease = (System.Runtime.Remoting.Lifetime.ILease)base.InitializeLifetimeService();
            // InitialLeaseTime can only be changed while the lease is still in the Initial state,
            // hence the check.
            if (lease.CurrentState == System.Runtime.Remoting.Lifetime.LeaseState.Initial)
                lease.InitialLeaseTime = TimeSpan.Zero;//無限ライフタイム
            return lease;
        }
    }

    /// <summary>
    /// PXCPluginConnectorのイベント引数
    /// </summary>
    class PXCPluginConnectorEventArgs : EventArgs
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            get;
            set;
        }

        /// <summary>
        /// データ　双方向データ
        /// </summary>
        public object Data
        {
            get;
            set;
        }
    }

    /// <summary>
    /// サーバーとPXCPluginとのイベント連結
    /// </summary>
    class PXCPluginConnector : MarshalByRefObject, IPXCPluginConnector
    {
        /// <summary>
        /// サーバーとプラグインとの通信用。
        /// </summary>
        /// <param name="n">通信の定数、"PXCPluginConnectorID"を使用。</param>
        /// <param name="d">送受信データ</param>
        /// <returns>サーバーから送られてきたデータ。入力と同じならデータ更新を伝えるだけである。</returns>
        public object Connect(int n, object d)
        {
            // The ID and payload travel in one mutable args object, which is how the handler sends
            // its reply back.
            PXCPluginConnectorEventArgs e = new PXCPluginConnectorEventArgs() { ID = n, Data = d };
            // Event is invoked directly with a null sender, so a handler must be attached before
            // any call. The handler answers by overwriting e.Data.
            this.Event(null, e);

            // The call is synchronous, so e.Data holds the handler's reply by now. If the handler
            // left it alone, the caller gets back its own input.
            return e.Data;
        }

        /// <summary>
        /// PXCPluginとの通信用
        /// </summary>
        /// <param name="id">通信の定数、PXCPluginConnectorIDを使用。</param>
        /// <param name="data">送受信データ</param>
        /// <returns>サーバーから送られてきたデータ。入力と同じならデータ更新を伝えるだけである。</returns>
        public object OnEvent(PXCPluginConnectorID id, object data)
        {
            // The enum is sent as its int value, so server and plugin must agree on the
            // PXCPluginConnectorID numbering.
            return this.Connect((int)id, data);
        }

        public int[] GetSelectedVertexIndices()
        {
            // The server's handler must put an int[] (or null) in Data for this ID, or the cast
            // throws InvalidCastException.
            return (int[])this.OnEvent(PXCPluginConnectorID.GetSelectedVertexIndices, null);
        }

        public void SetSelectedVertexIndices(int[] indices)
        {
            // The setters pass the array as Data and discard whatever the handler returns.
            this.OnEvent(PXCPluginConnectorID.SetSelectedVertexIndices, indices);
        }

        public int[] GetSelectedFaceIndices()
        {
            return (int[])this.OnEvent(PXCPluginConnectorID.GetSelectedFaceIndices, null);
        }

        public void SetSelectedFaceIndices(int[] indices)
        {
            this.OnEvent(PXCPluginConnectorID.SetSelectedFaceIndices, indices);
        }

        public int[] GetSelectedBoneIndices()
        {
            return (int[])this.OnEvent(PXCPluginConnectorID.GetSelectedBoneIndices, null);
        }

        public void SetSelectedBoneIndices(int[] indices)
        {
            this.OnEvent(PXCPluginConnectorID.SetSelectedBoneIndices, indices);
        }

        public int[] GetSelectedBodyIndices()
        {
            return (int[])this.OnEvent(PXCPluginConnectorID.GetSelectedBodyIndices, null);
        }

        public void SetSelectedBodyIndices(int[] indices)
        {
            this.OnEvent(PXCPluginConnectorID.SetSelectedBodyIndices, indices);
        }

        public int[] GetSelectedJointIndices()
        {
            return (int[])this.OnEvent(PXCPluginConnectorID.GetSelectedJointIndices, null);
        }

        public void SetSelectedJointIndices(int[] indices)
        {
            this.OnEvent(PXCPluginConnectorID.SetSelectedJointIndices, indices);
        }

        public int[] GetVisibleMaterialIndices()
        {
            return (int[])this.OnEvent(PXCPluginConnectorID.GetVisibleMaterialIndices, null);
        }

        /// <summary>
        /// サーバーとプラグインとのイベント連結用イベント
        /// </summary>
        public event EventHandler<PXCPluginConnectorEventArgs> Event;

        public override object InitializeLifetimeService()
        {
            // Same lease handling as the run-args class, so the connector also stays alive for as
            // long as the plugin holds it.
            System.Runtime.Remoting.Lifetime.ILease lease = (System.Runtime.Remoting.Lifetime.ILease)base.InitializeLifetimeService();
            if (lease.CurrentState == System.Runtime.Remoting.Lifetime.LeaseState.Initial)
                lease.InitialLeaseTime = TimeSpan.Zero;//無限ライフタイム
            return lease;
        }
    }
}
