using System;
using System.Windows.Forms;

namespace Zalbemex.DbTools.Plugins.LockLogger.Controls.DataGrid
{
    /// <summary>
    /// Hosts a filter editor control in the drop-down FilteredDataGrid opens under a filter cell.
    /// The grid calls Opened and Closed with the drop-down's events.
    /// </summary>
    public class ToolStripDropDownControlHost : ToolStripControlHost
    {
        public ToolStripDropDownControlHost(Control control)
            : base(control)
        {
        }

        public virtual void Opened(object sender, EventArgs e)
        {
            Control.Focus();
        }

        public virtual void Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
        }
    }
}
