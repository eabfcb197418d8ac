/*
 * Builds HeartBeat plug-in instances for the host and describes the plug-in to it: its id, name,
 * images, settings object and the one server command it offers. Each created instance is given
 * this factory and initialized, with or without a connection, before PluginCreated is raised with
 * the instance as sender. The file, install, open and database command names are null. Licensing
 * goes through CheckLicense, which reads the trial flag of the LicenseInfo built by
 * CheckLicenseWithFullResult, and VerifyLicense turns a false result into an exception.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using Zalbemex.DbTools.Common;
using Zalbemex.DbTools.Common.AppSettings;
using Zalbemex.DbTools.Plugin.Framework;
using Zalbemex.DbTools.Plugins.HeartBeat.AppSettings;
using Zalbemex.DbTools.Plugins.HeartBeat.Properties;
using Zalbemex.Licensing;

namespace Zalbemex.DbTools.Plugins.HeartBeat
{
    /// <summary>
    /// Creates HeartBeat plug-ins for a server connection. HeartBeat installs nothing on the server
    /// and opens no files.
    /// </summary>
    public class PluginFactory : IPluginFactory
    {
        /// <summary>
        /// A constant Guid, so every factory instance and every run report the same PluginId.
        /// </summary>
        private static readonly Guid _pluginId = new Guid("6f1e2c3a-8b4d-4e5f-9a0b-1c2d3e4f5a6b");

        public PluginFactory()
        {
        }

        public Guid PluginId
        {
            get { return _pluginId; }
        }

        public string PluginName
        {
            get { return "SQL HeartBeat"; }
        }

        public string FileCommandNameOpenFile
        {
            // Null here, as for the install, open and database command names below;
            // ServerCommandName is the only command with a name.
            get { return null; }
        }

        public string ServerCommandName
        {
            get { return "HeartBeat"; }
        }

        public string ServerCommandNameInstall
        {
            get { return null; }
        }

        public string ServerCommandNameOpen
        {
            get { return null; }
        }

        public string DatabaseCommandName
        {
            get { return null; }
        }

        public event EventHandler PluginCreated;

        public IPlugin CreatePluginInstance(RecentConnection connection)
        {
            Plugin plugin = new Plugin();
            plugin.PluginFactory = this;
            // The factory is set before Init and the event is raised after it, so PluginCreated
            // handlers get an instance that is already initialized with the connection.
            plugin.Init(connection);
            OnPluginCreated(plugin);
            return plugin;
        }

        public IPlugin CreatePluginInstance()
        {
            Plugin plugin = new Plugin();
            plugin.PluginFactory = this;
            // Same sequence as the overload above, but Init gets no connection.
            plugin.Init();
            OnPluginCreated(plugin);
            return plugin;
        }

        /// <summary>
        /// HeartBeat shows live data only, so there is no file to open.
        /// </summary>
        public IPlugin CreatePluginInstanceFromFile()
        {
            return null;
        }

        private void OnPluginCreated(IPlugin plugin)
        {
            // With no subscribers nothing is raised. The sender passed to handlers is the new
            // plug-in, not this factory.
            if (PluginCreated != null)
                PluginCreated(plugin, EventArgs.Empty);
        }

        public Image PluginImage24x24
        {
            get { return ResourcesHeartBeat.HeartBeat24; }
        }

        public Image PluginImage16x16
        {
            get { return ResourcesHeartBeat.HeartBeat16; }
        }

        public Icon MainIcon
        {
            get { return ResourcesHeartBeat.Main; }
        }

        public string SettingsSectionName
        {
            get { return "HeartBeat"; }
        }

        public ApplicationSettingsBase Settings
        {
            // This is the same shared HeartBeatSettings.Default object that OptionsForm edits and
            // saves.
            get { return HeartBeatSettings.Default; }
        }

        public ISettingsUserControl SettingsControl
        {
            get { return null; }
        }

        /// <summary>
        /// Nothing is installed on the server, so HeartBeat is always ready.
        /// </summary>
        public bool IsPluginInstalled(RecentConnection conn)
        {
            return true;
        }

        public List<IPlugin> GetInstalledInstances(RecentConnection conn)
        {
            // A new empty list on each call, whatever the connection.
            return new List<IPlugin>();
        }

        public ServerType SupportedServerTypes
        {
            // Only the MsSqlServer value is reported.
            get { return ServerType.MsSqlServer; }
        }

        #region Licensing

        public LicenseInfo CheckLicenseWithFullResult(RecentConnection conn, bool reload, bool disableUI)
        {
            // Returns a fresh default LicenseInfo on each call and ignores conn, reload and
            // disableUI.
            return new LicenseInfo();
        }

        /// <summary>
        /// Licensed only when the licence is not a trial.
        /// </summary>
        public bool CheckLicense(RecentConnection conn)
        {
            LicenseInfo info = CheckLicenseWithFullResult(conn, false, true);
            // The result is the negation of the "_ISTRIAL" property that LicenseManager reads from
            // that LicenseInfo.
            return !(bool)LicenseManager.GetProperty(info, "_ISTRIAL");
        }

        public void ConfirmLicense(RecentConnection conn)
        {
            // Throws on every call.
            throw new InvalidOperationException("No licence can be installed for " + PluginName + ".");
        }

        public void VerifyLicense(RecentConnection conn)
        {
            // Only a false result from CheckLicense throws. The exception message carries
            // PluginName.
            if (!CheckLicense(conn))
                throw new InvalidOperationException(PluginName + " is not licensed.");
        }

        #endregion
    }
}
