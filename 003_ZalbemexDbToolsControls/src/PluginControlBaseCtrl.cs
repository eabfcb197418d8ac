using System.Windows.Forms;
using Zalbemex.DbTools.Common;
using Zalbemex.DbTools.Plugin.Framework;

namespace Zalbemex.DbTools.Controls
{
    /// <summary>
    /// Base of a plug-in's window and of its pages: it knows the plug-in and its connection, and
    /// the host calls Caption, RefreshData, RefreshSmiles and Close on it.
    /// </summary>
    public class PluginControlBaseCtrl : UserControl
    {
        private IPlugin _plugin;

        public PluginControlBaseCtrl()
        {
        }

        public PluginControlBaseCtrl(IPlugin plugin)
        {
            _plugin = plugin;
        }

        public IPlugin Plugin
        {
            get { return _plugin; }
        }

        /// <summary>
        /// The plug-in's connection, null without a plug-in or when it is not connected.
        /// </summary>
        public RecentConnection Connection
        {
            get { return _plugin == null ? null : _plugin.Connection; }
        }

        /// <summary>
        /// The text the host shows for this window: the plug-in's name by default.
        /// </summary>
        public virtual string Caption
        {
            get { return _plugin == null ? this.Text : _plugin.DisplayName; }
        }

        public virtual void Close()
        {
        }

        public virtual void RefreshData()
        {
        }

        public virtual void RefreshSmiles()
        {
        }
    }
}
