using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Policy;
using System.Reflection;
using System.Windows.Forms;

using Zalbemex.DbTools.Common;

namespace Zalbemex.DbTools.Plugin.Framework
{
    public sealed class PluginLoader
    {
        private string _currentPath = string.Empty;
        private string _searchPattern = "*.dll";

        /// <summary>
        /// all plugins (be it primary, or loaded still due to pending references)
        /// </summary>
        private Dictionary<Guid, IPluginFactory> _plugins = new Dictionary<Guid, IPluginFactory>();
        /// <summary>
        /// The last plugins within this list are always the primary ones.
        /// </summary>
        private List<IPluginFactory> _factories = new List<IPluginFactory>();

        #region Plugin list information
        public List<IPluginFactory> PluginFactories
        {
            get
            {
                return _factories;
            }
        }


        private List<IPlugin> _initializedPlugins = new List<IPlugin>();

        public List<IPlugin> InitilaizedPlugins
        {
            get { return _initializedPlugins; }
        }

        #endregion
        /// <summary>
        /// Indicates whether we should include the Databases tree view in the left navigation pane.
        /// </summary>
        bool _showDatabases = false;
        public bool ShowDatabases
        {
            get { return _showDatabases; }
            set { _showDatabases = value; }
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PluginLoader"/> class.
        /// </summary>
        /// <param name="assembliesPattern">The assemblies pattern.</param>
        public PluginLoader(string assembliesPattern)
        {
            // Plugins are looked up in the application base directory, not the working directory.
            _currentPath = AppDomain.CurrentDomain.BaseDirectory;
            // This replaces the "*.dll" default. A null pattern makes Directory.GetFiles throw.
            _searchPattern = assembliesPattern;
            string[] names = GetRequiredPluginsNames();

            for (int i = 0; i < names.Length; i++)
            {
                LoadPlugin(names[i], this._plugins);

            }
        }

        /// <summary>
        /// Adds the plugin assembly.
        /// </summary>
        /// <param name="assemblyName">Name of the assembly.</param>
        public void AddPluginAssembly(string assemblyName)
        {
            // A relative name is resolved against the base directory. LoadPlugin combines the path
            // again, which leaves an already absolute path unchanged.
            LoadPlugin(Path.Combine(_currentPath, assemblyName), this._plugins);
        }

        /// <summary>
        /// Loads the plugin.
        /// </summary>
        /// <param name="pluginName">Name of the plugin.</param>
        /// <param name="plugins">The plugins.</param>
        private void LoadPlugin(string pluginName, Dictionary<Guid, IPluginFactory> plugins)
        {
            Type pluginType = null;
            byte[] publicKey = null;
            Assembly asm = null;
            Type[] types = null;

            try
            {
                 // Files that fail to load, such as native DLLs or assemblies whose types need a
                 // missing assembly, are skipped without any report.
                 asm = Assembly.LoadFrom(Path.Combine(_currentPath, pluginName));
                publicKey = asm.GetName().GetPublicKey();
                types = asm.GetExportedTypes();
            }
            catch
            {
                return;
            }

            #region Create the plugin factory location and create one.

            for (int i = 0; i < types.Length; i++)
            {
                Type tp = types[i];

                Type[] ifaces = tp.GetInterfaces();

                foreach (Type iface in ifaces)
                {
                    // The factory interface is matched by name and namespace prefix, not by type
                    // identity. At most one factory is created per assembly.
                    if (iface.Name.Equals("IPluginFactory") && iface.FullName.StartsWith("Zalbemex"))
                    {
                        pluginType = tp;
                        break;
                    }
                }
            }
            #endregion

            if (pluginType != null)
            {
                IPluginFactory fact = Activator.CreateInstance(pluginType) as IPluginFactory;
                // A repeated PluginId keeps the factory loaded first, so the two collections stay
                // in step.
                if (_plugins.ContainsKey(fact.PluginId))
                    return;
                _plugins.Add(fact.PluginId, fact);
                _factories.Add(fact);
            }
        }


        /// <summary>
        /// Gets the required plugins names.
        /// </summary>
        /// <returns></returns>
        public string[] GetRequiredPluginsNames()
        {
            // Only the top folder is searched. The full paths returned pass through Path.Combine
            // in LoadPlugin unchanged.
            return Directory.GetFiles(_currentPath, _searchPattern, SearchOption.TopDirectoryOnly);
        
        }
        
    }
}
