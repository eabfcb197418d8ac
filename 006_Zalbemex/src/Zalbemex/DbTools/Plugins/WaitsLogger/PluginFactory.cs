/*
 * Builds WaitsLogger Plugin objects and supplies the command names, settings and server type that
 * the host reads through IPluginFactory. Each Create method makes a Plugin and links it back to
 * this factory. It then initialises the plugin with a connection, with none, or with none followed
 * by loading a file, and finally raises PluginCreated. The edition comes from a licence that is
 * read once and cached statically. IsPluginInstalled and GetInstalledInstances check a server
 * through a throwaway Plugin.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;
using Zalbemex.DbTools.Common;
using Zalbemex.DbTools.Common.AppSettings;
using Zalbemex.DbTools.Plugin.Framework;
using Zalbemex.DbTools.Plugins.WaitsLogger.AppSettings;
using Zalbemex.Licensing;

namespace Zalbemex.DbTools.Plugins.WaitsLogger
{
    /// <summary>
    /// Creates WaitsLogger plug-ins for a server, for a saved .io file, or unconnected. The edition
    /// (ProductType, IsLightTrial) is taken from the licence the licensing library reports.
    /// </summary>
    public class PluginFactory : IPluginFactory
    {
        public enum ProductTypeEnum
        {
            LimitedEdition,
            EnterpriseEdition
        }

        private static readonly Guid _pluginId = new Guid("6f0c5d0e-2b8a-4e53-9d43-0f5c8a1e7a06");
        /// <summary>
        /// Static cache shared by all factory instances; it is filled on the first read of License.
        /// </summary>
        private static LicenseInfo _license;

        public event EventHandler PluginCreated;

        #region Edition

        private static LicenseInfo License
        {
            get
            {
                if (_license == null)
                    _license = new PluginFactory().CheckLicenseWithFullResult(null, false, true);
                return _license;
            }
        }

        /// <summary>
        /// A trial that is not fully functional: data older than 24 hours is erased on the server.
        /// </summary>
        public static bool IsLightTrial
        {
            get
            {
                // Both licence properties are cast to bool. Light trial means a trial that is not
                // fully functional, e.g. _ISTRIAL true and _ISFULLYFUNCTIONALTRIAL false give
                // true.
                return (bool)LicenseManager.GetProperty(License, "_ISTRIAL") && !(bool)LicenseManager.GetProperty(License, "_ISFULLYFUNCTIONALTRIAL");
            }
        }

        public static ProductTypeEnum ProductType
        {
            // LimitedEdition exactly when IsLightTrial is true; otherwise EnterpriseEdition.
            get { return IsLightTrial ? ProductTypeEnum.LimitedEdition : ProductTypeEnum.EnterpriseEdition; }
        }
        #endregion

        #region IPluginFactory Members

        public Guid PluginId
        {
            get { return _pluginId; }
        }

        public string FileCommandNameOpenFile
        {
            get { return "Open " + Strings.PLUGIN_NAME + " file..."; }
        }

        public string ServerCommandName
        {
            get { return Strings.PLUGIN_NAME; }
        }

        public string ServerCommandNameInstall
        {
            get { return Strings.Caption_Install + " " + Strings.PLUGIN_NAME; }
        }

        public string ServerCommandNameOpen
        {
            get { return "Open " + Strings.PLUGIN_NAME; }
        }

        public string DatabaseCommandName
        {
            get { return string.Empty; }
        }

        public IPlugin CreatePluginInstance(RecentConnection connection)
        {
            Plugin plugin = new Plugin();
            // Every Create method, and IsPluginInstalled, sets PluginFactory before anything else
            // is done to the plugin.
            plugin.PluginFactory = this;
            plugin.Init(connection);
            // Raised after Init, so handlers get an initialised plugin; the sender is the plugin,
            // not the factory.
            OnPluginCreated(plugin);
            return plugin;
        }

        public IPlugin CreatePluginInstance()
        {
            Plugin plugin = new Plugin();
            plugin.PluginFactory = this;
            plugin.Init();
            OnPluginCreated(plugin);
            return plugin;
        }

        /// <summary>
        /// Asks for a saved statistics file (written by Export to file) and opens it offline.
        /// </summary>
        public IPlugin CreatePluginInstanceFromFile()
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "Server Activity Statistics files|*.io";
                // Cancelling the dialog creates no plugin and returns null.
                if (dlg.ShowDialog() != DialogResult.OK)
                    return null;
                return CreatePluginInstanceFromFile(dlg.FileName);
            }
        }

        internal IPlugin CreatePluginInstanceFromFile(string fileName)
        {
            Plugin plugin = new Plugin();
            plugin.PluginFactory = this;
            plugin.Init();
            // LoadFile runs after the plain Init. If it throws, PluginCreated is not raised and
            // the exception reaches the caller.
            plugin.LoadFile(fileName);
            OnPluginCreated(plugin);
            return plugin;
        }

        private void OnPluginCreated(Plugin plugin)
        {
            // With no subscribers nothing is raised.
            if (PluginCreated != null)
                PluginCreated(plugin, EventArgs.Empty);
        }

        public Image PluginImage24x24
        {
            get { return new Bitmap(24, 24); }
        }

        public Image PluginImage16x16
        {
            get { return new Bitmap(16, 16); }
        }

        public string SettingsSectionName
        {
            get { return "WaitsLogger"; }
        }

        public ApplicationSettingsBase Settings
        {
            // The same shared settings instance is returned on every call.
            get { return WaitsLoggerSettings.Default; }
        }

        public ISettingsUserControl SettingsControl
        {
            get { return null; }
        }

        public bool IsPluginInstalled(RecentConnection conn)
        {
            // This plugin only gets a connection assigned: Init is not called and PluginCreated is
            // not raised.
            Plugin plugin = new Plugin();
            plugin.PluginFactory = this;
            plugin.Connection = conn;
            return plugin.IsPluginInstalled();
        }

        public LicenseInfo CheckLicenseWithFullResult(RecentConnection conn, bool reload, bool disableUI)
        {
            // Returns a new LicenseInfo whatever the arguments are, and that is what the static
            // License cache holds.
            return new LicenseInfo();
        }

        public bool CheckLicense(RecentConnection conn)
        {
            return false;
        }

        public Icon MainIcon
        {
            get { return null; }
        }

        public string PluginName
        {
            get { return Strings.PLUGIN_NAME; }
        }

        public void ConfirmLicense(RecentConnection conn)
        {
            // ConfirmLicense and VerifyLicense both throw ApplicationException naming the plug-in
            // on every call.
            throw new ApplicationException("No licence is installed for " + Strings.PLUGIN_NAME + ".");
        }

        public void VerifyLicense(RecentConnection conn)
        {
            throw new ApplicationException("No licence is installed for " + Strings.PLUGIN_NAME + ".");
        }

        public List<IPlugin> GetInstalledInstances(RecentConnection conn)
        {
            List<IPlugin> result = new List<IPlugin>();
            // Gives at most one instance per connection, or an empty list when not installed;
            // creating the instance raises PluginCreated.
            if (IsPluginInstalled(conn))
                result.Add(CreatePluginInstance(conn));
            return result;
        }

        public ServerType SupportedServerTypes
        {
            // Only Microsoft SQL Server is reported as supported.
            get { return ServerType.MsSqlServer; }
        }

        #endregion
    }
}
