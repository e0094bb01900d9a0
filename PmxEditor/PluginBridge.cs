/*
 * Bundles the PMD, PMX, form, view and PXC plugin connectors into one struct, which is copied on
 * assignment.
 */
using PEPlugin;
using PmxEditor;

namespace PmxEditor {
	struct PluginBridge {
		public PEPlugin.Pmd.IPEPmdConnector PmdConnector;
		public PEPlugin.Pmx.IPXPmxConnector PmxConnector;
		public PEPlugin.Form.IPEFormConnector FormConnector;
		public PEPlugin.View.IPEViewConnector ViewConnector;
		public PXCPlugin.IPXCPluginConnector CPluginConnector;
	}
}
