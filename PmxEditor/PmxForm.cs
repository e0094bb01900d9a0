using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Xaml;
using SlimDX;
using Forms = System.Windows.Forms;
using Size = System.Drawing.Size;
using Point = System.Drawing.Point;
using MouseEventHandler = System.Windows.Forms.MouseEventHandler;
using PmxLib;
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.Form;
using System.Diagnostics;

namespace PmxEditor
{
    partial class PmxForm : Form, IPXPmxConnector, IPEPmdConnector, IPEFormConnector
    {
        const int UndoMaxCount = 512;
        const int UndoCutDownCount = UndoMaxCount / 2;
        const string DefaultFormText = "Pmx編集";

        bool m_lockUndo = false;

        PmxS m_pmx;

        PmxViewForm.StateView m_infoView;
        TagEditForm m_tagEdit;

        bool m_onClearGC = false;

        SoftBodyConfig sbConfig;

        TextBox txtJointExplain;

        bool m_initFlag = false;

        bool m_listEventSkip = false;
    }
}
