/*
 * Hosts one page control at a time inside the plug-in window and swaps it as the plug-in's state
 * changes. The constructor picks the first page from whether the plugin has a connection. After
 * that, a set of SelectedPage, directly or through OnPluginStateChanged, chooses the next page.
 * Each switch goes through SwitchToControl, which closes and disposes the old page before docking
 * the new one, so the previous page never stays alive beside the new one.
 */
using System.IO;
using System.Windows.Forms;
using Zalbemex.DbTools.Controls;

namespace Zalbemex.DbTools.Plugins.LockLogger
{
    /// <summary>
    /// The plug-in's window. It shows one page at a time: not connected, connected but not
    /// installed, the installation options, or the chart of recorded locks and deadlocks.
    /// </summary>
    public partial class PluginControl : PluginControlBaseCtrl
    {
        private Plugin _plugin;
        /// <summary>
        /// The page now shown; null only until the constructor's first page switch.
        /// </summary>
        private PluginControlBaseCtrl _currentControl = null;
        private PluginPage _selectedPage = PluginPage.NotConnected;

        internal PluginControl(Plugin plugin)
            : base(plugin)
        {
            InitializeComponent();
            _plugin = plugin;
            // The chart page is not chosen here even when the server part is installed; it is
            // reached through SelectedPage, as OnPluginStateChanged does.
            SelectedPage = plugin.Connection == null ? PluginPage.NotConnected : PluginPage.Connected;
        }

        /// <summary>
        /// Shows the page. Choosing the page already shown keeps it as it is.
        /// </summary>
        internal PluginPage SelectedPage
        {
            get { return _selectedPage; }
            set
            {
                // The null check makes the first assignment always build a page. _selectedPage
                // starts as NotConnected, so without the check a first request for NotConnected
                // would return with no page shown.
                if (_currentControl != null && _selectedPage == value)
                    return;
                _selectedPage = value;

                switch (value)
                {
                    case PluginPage.NotConnected:
                        SwitchToControl(new Page1_NotConnected(_plugin));
                        break;
                    case PluginPage.Connected:
                        SwitchToControl(new Page2_Connected(_plugin));
                        break;
                    case PluginPage.InstallationOptions:
                        SwitchToControl(new Page2_InstallationOptions(_plugin));
                        break;
                    // Chart and any other value land here. The page is added and docked before
                    // Initialize and RefreshData run on it.
                    default:
                        Page3_Installed page = new Page3_Installed(_plugin);
                        SwitchToControl(page);
                        page.Initialize();
                        page.RefreshData();
                        break;
                }
            }
        }

        internal PluginControlBaseCtrl CurrentControl
        {
            get { return _currentControl; }
        }

        private void SwitchToControl(PluginControlBaseCtrl control)
        {
            if (_currentControl != null)
            {
                // The old page is taken off the window first, and only then closed and disposed.
                this.Controls.Remove(_currentControl);
                _currentControl.Close();
                _currentControl.Dispose();
            }
            _currentControl = control;
            control.Dock = DockStyle.Fill;
            this.Controls.Add(control);
        }

        /// <summary>
        /// Shows the page that fits after the server part was installed or removed.
        /// </summary>
        internal void OnPluginStateChanged()
        {
            if (_plugin.IsPluginInstalled())
                SelectedPage = PluginPage.Chart;
            else if (_plugin.Connection == null)
                SelectedPage = PluginPage.NotConnected;
            else
                SelectedPage = PluginPage.Connected;
        }

        public override string Caption
        {
            get
            {
                string result = _plugin.DisplayName;
                // A loaded data file names the window before the connection does. For example,
                // DisplayName "Locks" with FileName "C:\data\run.xml" gives "Locks - run.xml".
                if (_plugin.FileName != string.Empty)
                    result = result + " - " + Path.GetFileName(_plugin.FileName);
                else if (this.Connection != null)
                    result = result + " - " + this.Connection.ToString();
                else
                    result += " - (Not connected)";
                return result;
            }
        }

        public override void Close()
        {
            // Only closes the page shown; it is not disposed here.
            if (_currentControl != null)
                _currentControl.Close();
            base.Close();
        }
    }
}
