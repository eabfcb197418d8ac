using System.ComponentModel;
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

    /// <summary>
    /// The page that was selected before (null if none or no longer there) and the one selected now.
    /// </summary>
    public class XPTabPageChangeEventArgs : System.EventArgs
    {
        private XPTabPage _oldPage;
        private XPTabPage _newPage;

        public XPTabPageChangeEventArgs(XPTabPage oldPage, XPTabPage newPage)
        {
            _oldPage = oldPage;
            _newPage = newPage;
        }

        public XPTabPage OldPage
        {
            get { return _oldPage; }
        }

        public XPTabPage NewPage
        {
            get { return _newPage; }
        }
    }

    public class XPTabPageEventArgs : System.EventArgs
    {
        private XPTabPage _page;

        public XPTabPageEventArgs(XPTabPage page)
        {
            _page = page;
        }

        public XPTabPage Page
        {
            get { return _page; }
        }
    }

    /// <summary>
    /// A handler sets Cancel to keep the page open.
    /// </summary>
    public class XPTabPageCancelEventArgs : CancelEventArgs
    {
        private XPTabPage _page;

        public XPTabPageCancelEventArgs(XPTabPage page)
        {
            _page = page;
        }

        public XPTabPage Page
        {
            get { return _page; }
        }
    }
}
