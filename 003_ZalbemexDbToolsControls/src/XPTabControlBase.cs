using System.Windows.Forms;

namespace Zalbemex.DbTools.Controls
{
    /// <summary>
    /// These are the event signatures shared by the tab controls for page change, page events and
    /// cancellable page events.
    /// </summary>
    public delegate void XPTabPageChangeEventHandler(object sender, XPTabPageChangeEventArgs e);
    public delegate void XPTabPageEventHadler(object sender, XPTabPageEventArgs e);
    public delegate void XPTabPageCancelEventHandler(object sender, XPTabPageCancelEventArgs e);
}
