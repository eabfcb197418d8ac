namespace Zalbemex.DbTools.Plugins.WaitsLogger
{
    /// <summary>
    /// Version of the server component this plug-in installs and expects; Activated compares it with
    /// the version the server reports and upgrades older loggers.
    /// </summary>
    internal class Const
    {
        public const string strVersion = "1.70";
    }
}
