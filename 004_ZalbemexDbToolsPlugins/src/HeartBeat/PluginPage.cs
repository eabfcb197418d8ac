namespace Zalbemex.DbTools.Plugins.HeartBeat
{
    /// <summary>
    /// The pages of the plug-in window. PluginControl starts with none selected (null).
    /// </summary>
    internal sealed class PluginPage
    {
        internal static readonly PluginPage All = new PluginPage();
        internal static readonly PluginPage Chart = new PluginPage();

        private PluginPage()
        {
        }
    }
}

