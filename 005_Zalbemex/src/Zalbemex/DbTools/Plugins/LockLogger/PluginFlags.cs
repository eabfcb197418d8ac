using System;

namespace Zalbemex.DbTools.Plugins.LockLogger
{
    /// <summary>
    /// The server monitors, as stored in LoggerSettings: bit 1 the lock monitor, bit 2 the deadlock
    /// monitor.
    /// </summary>
    [Flags]
    internal enum PluginFlags
    {
        None = 0,
        LockMonitor = 1,
        DeadlockMonitor = 2
    }
}
