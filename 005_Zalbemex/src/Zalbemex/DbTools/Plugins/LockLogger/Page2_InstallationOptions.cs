using System;
using System.Collections.Generic;
using Zalbemex.DbTools.Controls;

namespace Zalbemex.DbTools.Plugins.LockLogger
{
    /// <summary>
    /// Chooses the monitors and the lock delay and installs the server part. Only a sysadmin may
    /// install (the plug-in is read-only otherwise).
    /// </summary>
    public partial class Page2_InstallationOptions : PluginControlBaseCtrl
    {
        private Plugin _plugin;

        public Page2_InstallationOptions()
        {
            InitializeComponent();
        }

        public Page2_InstallationOptions(Plugin plugin)
            : base(plugin)
        {
            InitializeComponent();
            _plugin = plugin;
            btnInstall.Enabled = !plugin.ReadOnlyMode;
        }

        private void btnInstall_Click(object sender, EventArgs e)
        {
            if (_plugin.InstallUI(true, checkLocks.Checked, checkDeadlocks.Checked, (int)numericDelay.Value,
                                  new List<string>(), LockLogger.Plugin.KILL_DELAY, LockLogger.Plugin.KILL_EXCLUSION,
                                  0, 0, 0, LockLogger.Plugin.ALERT_LOCK_SUSPEND))
            {
                _plugin.PluginControlInstance.OnPluginStateChanged();
            }
        }
    }
}
