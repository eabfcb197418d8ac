using Zalbemex.DbTools.Common;

namespace Zalbemex.DbTools.Plugin.Framework
{
    /// <summary>
    /// PluginRegistrar is used by the application-wide entry point object to find all available plugins in a certain directory.
    /// It supports that the host application may provide the elemental services via implementing interfaces that reside in the Framework assembly
    /// </summary>
    public sealed class PluginRegistrar
    {
        private PluginLoader _loader;

        /// <summary>
        /// Loading happens inside the constructor. Every file in the application folder that
        /// matches pluginPattern is loaded before the constructor returns.
        /// </summary>
        public PluginRegistrar(string pluginPattern)
        {
            LoadPlugins(pluginPattern);
        }


        private void LoadPlugins(string assembliesPattern)
        {
            _loader = new PluginLoader(assembliesPattern);
        }
    }

}
