namespace Zalbemex.DbTools.Plugins.LockLogger
{
    /// <summary>
    /// Version of the server components this plug-in installs; Activated compares it with the
    /// version the server reports.
    /// </summary>
    internal static class Const
    {
        public const string strVersion = "2.0";
    }
}
