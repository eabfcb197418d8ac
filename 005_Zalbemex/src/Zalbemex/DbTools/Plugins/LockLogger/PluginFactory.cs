/*
 * Gives the host what it needs to list, show and create Deadlock Detector plug-ins: menu captions,
 * images, a fixed plug-in id, and three ways to build a Plugin (for a connection, with none, or
 * from a data file). Each build path creates a Plugin, points it back at this factory, runs Init
 * and raises PluginCreated with the new plugin as sender. Installation checks use a separate
 * Plugin whose native connection is closed afterwards. The licence checks return false or a
 * default LicenseInfo, and confirming or verifying throws.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;
using Zalbemex.DbTools.Common;
using Zalbemex.DbTools.Common.AppSettings;
using Zalbemex.DbTools.Plugin.Framework;
using Zalbemex.DbTools.Plugins.LockLogger.Properties;
using Zalbemex.Licensing;

namespace Zalbemex.DbTools.Plugins.LockLogger
{
    /// <summary>
    /// Creates Deadlock Detector plug-ins: for a server connection, without one, or on a saved
    /// data file. Licence questions are answered from the licensing library, which reports a
    /// trial that is not licensed.
    /// </summary>
    public class PluginFactory : IPluginFactory
    {
        private static readonly Guid _pluginId = new Guid("8ec6dc5f-c29e-43a0-a005-f3b324750baa");

        public event EventHandler PluginCreated;

        public PluginFactory()
        {
        }

        #region Commands

        public Guid PluginId
        {
            get { return _pluginId; }
        }

        public string FileCommandNameOpenFile
        {
            get { return "Open Deadlock Detector data file..."; }
        }

        public string ServerCommandName
        {
            get { return Strings.PLUGIN_NAME; }
        }

        public string ServerCommandNameInstall
        {
            get { return "Install " + Strings.PLUGIN_NAME; }
        }

        public string ServerCommandNameOpen
        {
            get { return "Open " + Strings.PLUGIN_NAME; }
        }

        public string DatabaseCommandName
        {
            get { return string.Empty; }
        }

        #endregion

        #region Plugin instances

        /// <summary>
        /// The connection path: Init receives the connection, unlike the other two paths.
        /// </summary>
        public IPlugin CreatePluginInstance(RecentConnection connection)
        {
            Plugin plugin = new Plugin();
            plugin.PluginFactory = this;
            plugin.Init(connection);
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
        /// Asks for a saved data file and opens it; null when the user cancels.
        /// </summary>
        public IPlugin CreatePluginInstanceFromFile()
        {
            // The dialog is disposed on every exit, including the early null return.
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = FileCommandNameOpenFile;
                dialog.Filter = "Deadlock Detector data files (*.xml)|*.xml|All files (*.*)|*.*";
                // Any result other than OK, not only Cancel, gives null.
                if (dialog.ShowDialog() != DialogResult.OK)
                    return null;

                return CreatePluginInstanceFromFile(dialog.FileName);
            }
        }

        /// <summary>
        /// The plugin is initialised without a connection before LoadFile reads the file. If
        /// LoadFile throws, PluginCreated is not raised and nothing is returned.
        /// </summary>
        internal IPlugin CreatePluginInstanceFromFile(string fileName)
        {
            Plugin plugin = new Plugin();
            plugin.PluginFactory = this;
            plugin.Init();
            plugin.LoadFile(fileName);
            OnPluginCreated(plugin);
            return plugin;
        }

        private void OnPluginCreated(IPlugin plugin)
        {
            // With no subscribers the event is null, so it is checked before raising.
            if (PluginCreated != null)
                PluginCreated(plugin, EventArgs.Empty);
        }

        public bool IsPluginInstalled(RecentConnection conn)
        {
            // A bare Plugin is enough for the check: only PluginFactory and Connection are set,
            // and Init is not called.
            Plugin plugin = new Plugin();
            plugin.PluginFactory = this;
            plugin.Connection = conn;
            try
            {
                return plugin.IsPluginInstalled();
            }
            finally
            {
                // Runs even when the check throws, closing any native connection the plugin holds.
                if (plugin.NativeConnection != null)
                    plugin.NativeConnection.Close();
            }
        }

        public List<IPlugin> GetInstalledInstances(RecentConnection conn)
        {
            List<IPlugin> list = new List<IPlugin>();
            // At most one instance per connection, and an empty list when the part is not
            // installed. The check and the returned plugin are separate Plugin objects.
            if (IsPluginInstalled(conn))
                list.Add(CreatePluginInstance(conn));
            return list;
        }

        public ServerType SupportedServerTypes
        {
            get { return ServerType.MsSqlServer; }
        }

        #endregion

        #region Appearance and settings

        public Image PluginImage24x24
        {
            get { return Resources.Deadlocks24x24; }
        }

        public Image PluginImage16x16
        {
            get { return Resources.Deadlocks; }
        }

        public Icon MainIcon
        {
            get { return Resources.Main; }
        }

        public string PluginName
        {
            get { return Strings.PLUGIN_NAME; }
        }

        public string SettingsSectionName
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// This plug-in has no settings of its own.
        /// </summary>
        public ApplicationSettingsBase Settings
        {
            get { return null; }
        }

        public ISettingsUserControl SettingsControl
        {
            get { return null; }
        }

        #endregion

        #region Licence

        public LicenseInfo CheckLicenseWithFullResult(RecentConnection conn, bool reload, bool disableUI)
        {
            // Ignores its arguments and returns a newly constructed LicenseInfo on every call.
            return new LicenseInfo();
        }

        public bool CheckLicense(RecentConnection conn)
        {
            // False for every connection.
            return false;
        }

        public void ConfirmLicense(RecentConnection conn)
        {
            // Always throws InvalidOperationException, whatever connection is given; VerifyLicense
            // does the same.
            throw new InvalidOperationException("No licence can be confirmed: this build is an unlicensed trial.");
        }

        public void VerifyLicense(RecentConnection conn)
        {
            throw new InvalidOperationException("No licence can be verified: this build is an unlicensed trial.");
        }

        #endregion
    }
}
