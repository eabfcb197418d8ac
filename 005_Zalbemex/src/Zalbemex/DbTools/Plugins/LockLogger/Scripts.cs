/*
 * Turns embedded script classes into SQL text. Each member creates the class for its script, reads
 * its Value bytes and decodes them in GetString. Members that take a server version split at 9: 9
 * and above takes the 2005 branch, anything lower the 2000 branch. Members without a script end in
 * NotShipped instead of returning.
 */
using System;
using System.Text;

namespace Zalbemex.DbTools.Plugins.LockLogger
{
    /// <summary>
    /// Gives the plug-in its SQL scripts as text. Each member reads the embedded script class of
    /// that script (global namespace); the bytes those classes return are UTF-16 text. Scripts that
    /// have no class in this assembly are not shipped, and their members throw.
    /// </summary>
    internal static class Scripts
    {
        /// <summary>
        /// Encoding.Unicode is UTF-16 little-endian, two bytes per code unit.
        /// </summary>
        private static string GetString(byte[] value)
        {
            return Encoding.Unicode.GetString(value);
        }

        /// <summary>
        /// Declared to return string only so a getter or return statement can end with it; it never
        /// returns.
        /// </summary>
        private static string NotShipped(string name)
        {
            throw new NotSupportedException("The script " + name + " is not shipped with this plug-in.");
        }

        internal static string InstallCommonScripts
        {
            get { return GetString(new InstallCommonObjects().Value); }
        }

        internal static string InstallCommonScripts2005
        {
            get { return GetString(new InstallCommonObjects2005().Value); }
        }

        internal static string DeinstallCommon
        {
            get { return GetString(new DeinstallCommonObjects().Value); }
        }

        internal static string DeinstallCommon2005
        {
            get { return GetString(new DeinstallCommonObjects2005().Value); }
        }

        internal static string InstallDeadlockMonitor2000
        {
            // The global:: prefix names the class in the global namespace. Here the property of
            // the same name in this class would otherwise be found first.
            get { return GetString(new global::InstallDeadlockMonitor2000().Value); }
        }

        internal static string InstallDeadlockMonitor2005
        {
            get { return GetString(new global::InstallDeadlockMonitor2005().Value); }
        }

        internal static string DenstallDeadlockMonitor2000
        {
            get { return GetString(new DeinstallDeadlockMonitor2000().Value); }
        }

        internal static string DenstallDeadlockMonitor2005
        {
            get { return GetString(new DeinstallDeadlockMonitor2005().Value); }
        }

        internal static string InstallLockMonitor(int serverVersion)
        {
            // Version 9 or above throws here. For example, version 8 returns the 2000 install
            // script.
            if (serverVersion >= 9)
                return NotShipped("InstallLockMonitor2005");
            return GetString(new InstallLockMonitor2000().Value);
        }

        internal static string DeinstallLockMonitor(int serverVersion)
        {
            // Unlike InstallLockMonitor, both branches return a script: 9 or above gets the 2005
            // script, anything below gets the 2000 one.
            if (serverVersion >= 9)
                return GetString(new DeinstallLockMonitor2005().Value);
            return GetString(new DeinstallLockMonitor2000().Value);
        }

        internal static string StartLockMonitor(int serverVersion)
        {
            // The version only picks the name used in the exception message; every call throws.
            return NotShipped(serverVersion >= 9 ? "StartLockMonitor2005" : "StartLockMonitor2000");
        }

        internal static string StopLockMonitor
        {
            get { return NotShipped("StopLockMonitor"); }
        }

        internal static string StartDeadlockMonitor2005
        {
            get { return NotShipped("StartDeadlockMonitor2005"); }
        }

        internal static string RemoveUnnecessarySlides
        {
            get { return NotShipped("RemoveUnnecessarySlides"); }
        }

        /// <summary>
        /// schemaSupport only picks the name used in the message; both values throw.
        /// </summary>
        internal static string IsPluginInstalled(bool schemaSupport)
        {
            return NotShipped(schemaSupport ? "IsPluginInstalled2005" : "IsPluginInstalled2000");
        }
    }
}
