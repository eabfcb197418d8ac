/*
 * Shows one page control at a time, filling the plug-in window, and chooses it from whether the
 * plug-in has a connection and whether it is installed. Setting SelectedPage builds a new page,
 * and SwitchToControl closes and removes the old one before docking the new. OnPluginStateChanged
 * picks the page again after an install or uninstall. RefreshData, RefreshSmiles and Close are
 * passed on to whichever page is current, and Caption joins the display name with the file name,
 * the connection or a not-connected marker.
 */
using System.IO;
using System.Windows.Forms;
using Zalbemex.DbTools.Controls;

namespace Zalbemex.DbTools.Plugins.WaitsLogger
{
    /// <summary>
    /// The plug-in's window: shows one page at a time (not connected, connected without the server
    /// component, installation options, charts).
    /// </summary>
    public partial class PluginControl : PluginControlBaseCtrl
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used; that constructor never selects a
        /// page.
        /// </summary>
        private Plugin _plugin;
        /// <summary>
        /// Null until the first page is chosen, which is why every forwarding method checks it
        /// first.
        /// </summary>
        private PluginControlBaseCtrl _currentControl = null;
        private PluginPage _selectedPage = PluginPage.NotConnected;

        public PluginControl()
        {
            InitializeComponent();
        }

        public PluginControl(Plugin plugin)
            : base(plugin)
        {
            InitializeComponent();
            _plugin = plugin;
            // The first page depends only on the connection, not on the install state; only
            // OnPluginStateChanged moves to the chart.
            SelectedPage = plugin.Connection == null ? PluginPage.NotConnected : PluginPage.Connected;
        }

        /// <summary>
        /// Gets or sets the selected page; setting it builds the page and shows it.
        /// </summary>
        internal PluginPage SelectedPage
        {
            get { return _selectedPage; }
            set
            {
                _selectedPage = value;
                // Every set builds a new page instance, even when the same page is chosen again.
                switch (value)
                {
                    case PluginPage.NotConnected:
                        SwitchToControl(new Page1_NotConnected(_plugin, false));
                        break;
                    case PluginPage.Connected:
                        // The Connected case reuses the not-connected page class, and only the
                        // flag differs.
                        SwitchToControl(new Page1_NotConnected(_plugin, true));
                        break;
                    case PluginPage.InstallationOptions:
                        SwitchToControl(new Page2_InstallationOptions(_plugin));
                        break;
                    case PluginPage.Chart:
                        SwitchToControl(new Page3_Installed(_plugin));
                        // By now SwitchToControl has made the new chart page current, so this
                        // refreshes the page just added; the other pages are not refreshed here.
                        _currentControl.RefreshData();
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
                // The old page is closed before it leaves Controls, and the new one is added only
                // afterwards.
                _currentControl.Close();
                this.Controls.Remove(_currentControl);
            }
            _currentControl = control;
            control.Dock = DockStyle.Fill;
            this.Controls.Add(control);
        }

        /// <summary>
        /// Shows the page that fits the plug-in's state after an install or uninstall.
        /// </summary>
        internal void OnPluginStateChanged()
        {
            // An installed plug-in always gets the chart, whatever the connection state.
            if (_plugin.IsPluginInstalled())
                SelectedPage = PluginPage.Chart;
            else
                SelectedPage = _plugin.Connection == null ? PluginPage.NotConnected : PluginPage.Connected;
        }

        public override void RefreshData()
        {
            if (_currentControl != null)
                _currentControl.RefreshData();
        }

        public override void RefreshSmiles()
        {
            if (_currentControl != null)
                _currentControl.RefreshSmiles();
        }

        public override void Close()
        {
            if (_currentControl != null)
                _currentControl.Close();
            // The current page is closed before the base class closes.
            base.Close();
        }

        public override string Caption
        {
            get
            {
                string result = _plugin.DisplayName;
                // A file name wins over a connection, e.g. display name "Waits" with file
                // C:\logs\day1.io gives "Waits - day1.io".
                if (_plugin.FileName != string.Empty)
                    result = result + " - " + Path.GetFileName(_plugin.FileName);
                else if (_plugin.Connection != null)
                    result = result + " - " + _plugin.Connection.ToString();
                else
                    result += " - (Not connected)";
                return result;
            }
        }
    }
}
