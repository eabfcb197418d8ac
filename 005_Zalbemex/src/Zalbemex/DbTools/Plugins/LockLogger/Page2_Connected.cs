using System;
using Zalbemex.DbTools.Controls;

namespace Zalbemex.DbTools.Plugins.LockLogger
{
    /// <summary>
    /// Shown on a server where the Deadlock Detector is not installed; leads to the installation
    /// options.
    /// </summary>
    public partial class Page2_Connected : PluginControlBaseCtrl
    {
        private Plugin _plugin;

        public Page2_Connected()
        {
            InitializeComponent();
        }

        public Page2_Connected(Plugin plugin)
            : base(plugin)
        {
            InitializeComponent();
            _plugin = plugin;
            labelMessage.Text = Strings.Message_NotInstalled;
        }

        private void btnInstall_Click(object sender, EventArgs e)
        {
            _plugin.PluginControlInstance.SelectedPage = PluginPage.InstallationOptions;
        }
    }
}
