namespace Zalbemex.DbTools.Plugins.LockLogger
{
    /// <summary>
    /// The pages PluginControl switches between. The values are fixed explicitly, so reordering the
    /// members does not change their numbers.
    /// </summary>
    internal enum PluginPage
    {
        NotConnected = 0,
        Connected = 1,
        InstallationOptions = 2,
        Chart = 3,
    }
}
