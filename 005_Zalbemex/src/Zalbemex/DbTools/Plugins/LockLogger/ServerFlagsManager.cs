using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Zalbemex.DbTools.Plugins.LockLogger
{
    /// <summary>
    /// SQL Server 2000 writes deadlocks to its error log only with trace flags 1204 and 3605 on.
    /// This checks them and adds them to the server's startup parameters, which take effect when
    /// the server restarts.
    /// </summary>
    internal class ServerFlagsManager
    {
        private static readonly int[] _flags = new int[] { 1204, 3605 };
        private const string _parametersKey = @"SOFTWARE\Microsoft\MSSQLServer\MSSQLServer\Parameters";

        private Plugin _plugin;

        public ServerFlagsManager(Plugin plugin)
        {
            _plugin = plugin;
        }

        /// <summary>
        /// True when one of the trace flags is not on globally.
        /// </summary>
        public bool RequiresServerFlagsChange()
        {
            DataTable t = _plugin.DatabaseServices.ExecuteSql(_plugin.Connection, "DBCC TRACESTATUS(-1)");
            foreach (int flag in _flags)
            {
                bool on = false;
                foreach (DataRow row in t.Rows)
                {
                    if (Convert.ToInt32(row[0]) == flag && Convert.ToInt32(row[1]) == 1)
                        on = true;
                }
                if (!on)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Adds "-T1204" and "-T3605" as startup parameters (SQLArgN) where they are missing.
        /// Returns true when a parameter was added, so the server must be restarted.
        /// </summary>
        public bool SetServerFlags()
        {
            bool changed = false;
            using (SqlConnection conn = _plugin.CreateNativeConnection())
            {
                List<string> args = new List<string>();
                using (SqlCommand cmd = new SqlCommand("EXEC master.dbo.xp_instance_regenumvalues N'HKEY_LOCAL_MACHINE', @key", conn))
                {
                    cmd.Parameters.AddWithValue("@key", _parametersKey);
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                            args.Add(reader.GetValue(1).ToString());
                    }
                }

                int next = args.Count;
                foreach (int flag in _flags)
                {
                    string arg = "-T" + flag.ToString();
                    if (args.Contains(arg))
                        continue;

                    using (SqlCommand cmd = new SqlCommand("EXEC master.dbo.xp_instance_regwrite N'HKEY_LOCAL_MACHINE', @key, @name, N'REG_SZ', @value", conn))
                    {
                        cmd.Parameters.AddWithValue("@key", _parametersKey);
                        cmd.Parameters.AddWithValue("@name", "SQLArg" + next.ToString());
                        cmd.Parameters.AddWithValue("@value", arg);
                        cmd.ExecuteNonQuery();
                    }
                    next++;
                    changed = true;
                }
            }
            return changed;
        }
    }
}
