using System.Text;

namespace Zalbemex.DbTools.Plugins.HeartBeat
{
    /// <summary>
    /// The plug-in's SQL scripts, read from the encrypted script classes of this assembly.
    /// </summary>
    internal static class Scripts
    {
        /// <summary>
        /// The UTF-16 text of the GetOnlineStatistics script. The script itself is not shipped, so
        /// reading it throws.
        /// </summary>
        internal static string GetOnlineStatistics
        {
            get { return Encoding.Unicode.GetString(new global::GetOnlineStatistics().Value); }
        }
    }
}
