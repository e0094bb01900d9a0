/*
 * Adds two control-keyed tables to the form: one holds PmxEditItem values directly, the other
 * holds functions that produce them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows;
using PEPlugin;
using PEPlugin.Form;
using PEPlugin.Pmd;
using PEPlugin.Pmx;

namespace PmxEditor {
    internal partial class PmxForm : Form, IPXPmxConnector,IPEPmdConnector, IPEFormConnector {
        public Dictionary<Control, PmxEditItem> CtrlToEditTable { get; private set; }
        /// <summary>
        /// Each entry is a function that returns its PmxEditItem when called, instead of a stored
        /// item.
        /// </summary>
        public Dictionary<Control, Func<PmxEditItem>> CtrlToEditSelectTable { get; private set; }
    }
}
