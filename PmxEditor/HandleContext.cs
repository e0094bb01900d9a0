/*
 * Hosts the handle-mode context menu, exposed as DropMenu, in a user control, and lets callers set
 * the check marks of its mode items in one call.
 */
namespace PmxEditor
{
    using System.Windows.Forms;

    internal partial class HandleContext : UserControl
    {
        public HandleContext()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets Checked to flag on all eleven mode items; MenuItem_Invisible is left unchanged.
        /// </summary>
        public void SetAllChecked(bool flag)
        {
            this.MenuItem_MRS_Move.Checked = flag;
            this.MenuItem_MRS_Rotate.Checked = flag;
            this.MenuItem_MRS_Scale.Checked = flag;

            this.MenuItem_Move.Checked = flag;
            this.MenuItem_Rotate.Checked = flag;
            this.MenuItem_Rotate_Org.Checked = flag;
            this.MenuItem_Scale.Checked = flag;
            this.MenuItem_Scale_Org.Checked = flag;
            this.MenuItem_UbMove.Checked = flag;
            this.MenuItem_UbMoveA.Checked = flag;
            this.MenuItem_UbMoveB.Checked = flag;
        }
    }
}
