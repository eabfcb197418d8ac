using System.Windows.Forms;
using Zalbemex.DbTools.Plugin.Framework;

namespace Zalbemex.DbTools.Controls
{
    /// <summary>
    /// Base of the panel a plug-in shows on the host's page of a connected server.
    /// </summary>
    public class PluginInformationalPanelBaseCtrl : UserControl
    {
        private IPlugin _plugin;

        public PluginInformationalPanelBaseCtrl()
        {
        }

        public PluginInformationalPanelBaseCtrl(IPlugin plugin)
        {
            _plugin = plugin;
        }

        public IPlugin Plugin
        {
            get { return _plugin; }
        }

        public virtual void RefreshData()
        {
        }
    }
}
