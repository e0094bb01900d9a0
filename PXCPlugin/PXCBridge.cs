/*
 * Connects plugin code to the host through IPXCPluginConnector.Connect, passing models and view
 * data as byte arrays. Builder lazily creates one shared PXCBuilder, and BuilderInitialize enables
 * it through the connector; PrimitiveBuilderInitialize creates PrimitiveBuilder once.
 * GetCurrentPmx and UpdatePmx move a whole model in each direction with FromStream and ToStream,
 * and the file path travels beside the bytes.
 */
using System.Linq;
using System.IO;

using PEPlugin;
using PEPlugin.SDX;
using PEPlugin.Pmx;
using PXCPlugin.Pmx;
using PmxLib;
using StreamHelper = PmxLib.PmxStreamHelper;

namespace PXCPlugin
{
    /// <summary>
    /// モデリングアシスト機能とのブリッジを提供します。
    /// </summary>
    public static class PXCBridge
    {
        private static PXCBuilder m_builder;

        public static IPXPmxBuilder Builder
        {
            get
            {
                if (m_builder == null)
                {
                    m_builder = new PXCBuilder();
                }
                return m_builder;
            }
        }

        public static void BuilderInitialize(IPXCPluginConnector c)
        {
            // Once the builder is enabled, later calls return without contacting the host.
            if ((Builder as PXCBuilder).Enable)
                return;

            bool result = (bool)c.Connect(963, "PXCBridge_BuilderInitialize_");
            if (result)
            {
                (Builder as PXCBuilder).Enable = true;
            }
            else
            {
                // Dropping the instance makes the next Builder read create a new, disabled one, so
                // a later call retries the connection.
                PXCBridge.m_builder = null;
            }
        }

        public static IPXCPrimitiveBuilder PrimitiveBuilder
        {
            get;
            private set;
        }

        public static void PrimitiveBuilderInitialize(IPXCPluginConnector c)
        {
            // The builder is set only once, and later calls keep the first connector.
            if (PrimitiveBuilder == null)
            {
                PrimitiveBuilder = new PXCPrimitiveBuilder(c);
            }
        }

        public static IPXPmx GetCurrentPmx(IPXCPluginConnector c)
        {
            // The reply is read as an array whose element 0 holds the model bytes and element 1
            // its file path.
            object[] data = (object[])c.Connect(1024, null);
            IPXPmx pmx = new PXCPmx();
            using (MemoryStream ms = new MemoryStream((byte[])data[0]))
            {
                pmx.FromStream(ms);
            }
            pmx.FilePath = (string)data[1];
            return pmx;
        }

        public static void UpdatePmx(IPXCPluginConnector c, IPXPmx pmx, bool lockUndo = false)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                pmx.ToStream(ms);
                object[] args = new object[] { ms.ToArray(), pmx.FilePath, lockUndo };
                c.Connect(1025, args);
            }
        }

        public static V3[] GetViewAxis(IPXCPluginConnector c)
        {
            byte[] data = (byte[])c.Connect(1026, null);
            V3[] axis = new V3[3];
            using (MemoryStream ms = new MemoryStream(data))
            {
                // The three reads consume the buffer in sequence, so the axes keep the order in
                // which the reply stored them.
                axis[0] = StreamHelper.ReadElement_Vector3(ms);
                axis[1] = StreamHelper.ReadElement_Vector3(ms);
                axis[2] = StreamHelper.ReadElement_Vector3(ms);
            }
            return axis;
        }
    }
}
