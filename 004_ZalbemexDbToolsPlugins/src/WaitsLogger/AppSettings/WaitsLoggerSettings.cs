/*
 * Exposes, for the waits-logger namespace, a Default property that returns the HeartBeat settings
 * singleton.
 */
using Zalbemex.DbTools.Plugins.HeartBeat.AppSettings;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.AppSettings
{
    class WaitsLoggerSettings
    {
        public static HeartBeatSettings Default
        {
            get
            {
                // Returns the shared instance itself, so edits made here are also seen through
                // HeartBeatSettings.Default.
                return HeartBeatSettings.Default;
            }
        }
    }
}
