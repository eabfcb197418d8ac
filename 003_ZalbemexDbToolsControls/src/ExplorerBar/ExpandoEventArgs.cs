using System;

namespace Zalbemex.DbTools.Controls.ExplorerBar
{
    /// <summary>
    /// Data of the events raised through ExpandoEventHandler.
    /// </summary>
    public class ExpandoEventArgs : EventArgs
    {
    }
}
