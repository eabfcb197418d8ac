/*
 * Four plugin page states with fixed values, from NotConnected = 0 through Chart = 3.
 */
namespace Zalbemex.DbTools.Plugins.WaitsLogger
{
    internal enum PluginPage
    {
        NotConnected = 0,
        Connected = 1,
        InstallationOptions = 2,
        Chart = 3,
    }
}
