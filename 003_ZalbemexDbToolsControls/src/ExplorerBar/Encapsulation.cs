/*
 * Declares an event delegate carrying ExpandoEventArgs and a two-value focus enum.
 */
using System.Drawing.Drawing2D;

namespace Zalbemex.DbTools.Controls.ExplorerBar
{
    public delegate void ExpandoEventHandler(object sender, ExpandoEventArgs e);

    public enum FocusStates
    {
        None = 0x0,
        Mouse = 0x1
    }
}
