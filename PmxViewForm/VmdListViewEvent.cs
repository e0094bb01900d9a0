/*
 * Event argument types for VmdListView's dialog-setup and run events.
 */
using System;
using System.Windows.Forms;

namespace PmxViewForm
{
  internal partial class VmdListView : Form
  {
    public class OpenDlgInitializedEventArgs : EventArgs
    {
      public FileDialog Dialog { get; set; }
    }

    public class RunEventArgs : EventArgs
    {
      public VmdInfo Info { get; set; }
    }
  }
}
