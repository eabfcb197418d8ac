using System;
using System.Collections.Generic;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;

using Zalbemex.DbTools.Common;
using Zalbemex.DbTools.Common.AppSettings;
using System.Configuration;
using Zalbemex.Licensing;

namespace Zalbemex.DbTools.Plugin.Framework
{
    /// <summary>
    /// Defines the plugin factory interface. This class is used to create instances of plugins.
    /// </summary>
    public interface IPluginFactory
    {
        /// <summary>
        /// Gets the unique plugin identificator.
        /// </summary>
        Guid PluginId { get;}
        /// <summary>
        /// PluginLoader finds an implementing type only if it is public and has a public
        /// parameterless constructor. PluginId keys its dictionary and must not repeat across
        /// assemblies.
        /// </summary>
        string FileCommandNameOpenFile { get;}

        string ServerCommandName { get;}
        string ServerCommandNameInstall { get;}
        string ServerCommandNameOpen { get;}
        string DatabaseCommandName { get;}

        /// <summary>
        /// Creates an instance of a plugin.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>A new instance of IPlugin implementation.</returns>
        IPlugin CreatePluginInstance(RecentConnection connection);

        /// <summary>
        /// Creates the plugin instance.
        /// </summary>
        /// <returns></returns>
        IPlugin CreatePluginInstance();

        /// <summary>
        /// Creates the plugin instance from file.
        /// </summary>
        /// <returns></returns>
        IPlugin CreatePluginInstanceFromFile();

        /// <summary>
        /// Occurs when plugin instance are created.
        /// </summary>
        event EventHandler PluginCreated;

        /// <summary>
        /// Gets the 24x24 label image for the plugin.
        /// </summary>
        Image PluginImage24x24 { get;}

        /// <summary>
        /// Gets the 16x16 label image for the plugin.
        /// </summary>
        Image PluginImage16x16 { get; }
   
        string SettingsSectionName{get;}
        ApplicationSettingsBase Settings { get; }
        ISettingsUserControl SettingsControl { get; }
       
        bool IsPluginInstalled(RecentConnection conn);
        LicenseInfo CheckLicenseWithFullResult(RecentConnection conn, bool reload, bool disableUI);
        bool CheckLicense(RecentConnection conn);
        System.Drawing.Icon MainIcon{get;}
        string PluginName{get;}

        /// <summary>
        /// Installs the license given all parameters, including confirmation.
        /// </summary>
        void ConfirmLicense(RecentConnection conn);

        void VerifyLicense(RecentConnection conn);
        List<IPlugin> GetInstalledInstances(RecentConnection conn);
        ServerType SupportedServerTypes { get;}

    }
}
