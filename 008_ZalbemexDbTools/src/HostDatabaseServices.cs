using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

using Zalbemex.DbTools.Common;
using Zalbemex.DbTools.Plugin.Framework;

namespace ZalbemexDbTools
{
    /// <summary>
    /// The host's SQL Server services over System.Data.SqlClient, found by
    /// ApplicationServices.GetService in this entry assembly. Every call opens its own connection.
    /// </summary>
    public class HostDatabaseServices : IDatabaseServices
    {
        public string GetConnectionString(RecentConnection conn)
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.DataSource = conn.ServerName;
            if (!string.IsNullOrEmpty(conn.DatabaseName))
                builder.InitialCatalog = conn.DatabaseName;
            if (conn.AuthenticationMode == AuthenticationMode.Windows)
            {
                builder.IntegratedSecurity = true;
            }
            else
            {
                builder.UserID = conn.UserName;
                builder.Password = conn.Password;
            }
            return builder.ConnectionString;
        }

        private SqlCommand CreateCommand(RecentConnection conn, string sql, string[] paramNames, object[] paramValues)
        {
            SqlCommand command = new SqlCommand(sql, new SqlConnection(GetConnectionString(conn)));
            if (paramNames != null)
            {
                for (int i = 0; i < paramNames.Length; i++)
                    command.Parameters.AddWithValue(paramNames[i], paramValues[i] ?? DBNull.Value);
            }
            return command;
        }

        private object ExecuteScalar(RecentConnection conn, string sql, string paramName, object paramValue)
        {
            string[] paramNames = paramName == null ? null : new string[] { paramName };
            using (SqlCommand command = CreateCommand(conn, sql, paramNames, new object[] { paramValue }))
            using (command.Connection)
            {
                command.Connection.Open();
                return command.ExecuteScalar();
            }
        }

        #region Execution
        public DataTable ExecuteSql(RecentConnection conn, string sql)
        {
            return ExecuteSql(conn, sql, null, null);
        }

        public DataTable ExecuteSql(RecentConnection conn, string sql, string[] paramNames, object[] paramValues)
        {
            using (SqlCommand command = CreateCommand(conn, sql, paramNames, paramValues))
            using (command.Connection)
            {
                DataTable table = new DataTable();
                new SqlDataAdapter(command).Fill(table);
                return table;
            }
        }

        public int ExecuteNonQuery(RecentConnection conn, string sql)
        {
            using (SqlCommand command = CreateCommand(conn, sql, null, null))
            using (command.Connection)
            {
                command.Connection.Open();
                return command.ExecuteNonQuery();
            }
        }

        public IDataReader ExecuteReader(RecentConnection conn, string sql, out IDbConnection outConn)
        {
            return ExecuteReader(conn, sql, out outConn, null, null);
        }

        /// <summary>
        /// The caller closes outConn.
        /// </summary>
        public IDataReader ExecuteReader(RecentConnection conn, string sql, out IDbConnection outConn, string[] paramNames, object[] paramValues)
        {
            SqlCommand command = CreateCommand(conn, sql, paramNames, paramValues);
            outConn = command.Connection;
            command.Connection.Open();
            return command.ExecuteReader();
        }
        #endregion

        #region Server information
        /// <summary>
        /// The major version: 8 for SQL Server 2000, 9 for 2005, 10 for 2008.
        /// </summary>
        public int GetServerVersion(RecentConnection conn)
        {
            string version = ExecuteScalar(conn, "SELECT SERVERPROPERTY('ProductVersion')", null, null).ToString();
            return int.Parse(version.Split('.')[0]);
        }

        public bool HasSchemaSupport(RecentConnection conn)
        {
            return GetServerVersion(conn) >= 9;
        }

        public bool IsSysAdminServerRole(RecentConnection conn)
        {
            return IsServerRoleMember(conn, "sysadmin");
        }

        public bool IsSecurityAdminServerRole(RecentConnection conn)
        {
            return IsServerRoleMember(conn, "securityadmin");
        }

        private bool IsServerRoleMember(RecentConnection conn, string role)
        {
            return 1.Equals(ExecuteScalar(conn, "SELECT IS_SRVROLEMEMBER(@role)", "@role", role));
        }

        /// <summary>
        /// The agent is running when it has sessions on the server.
        /// </summary>
        public bool IsAgentRunning(RecentConnection conn)
        {
            return (int)ExecuteScalar(conn, "SELECT COUNT(*) FROM master.dbo.sysprocesses WHERE program_name LIKE @program", "@program", "SQLAgent%") > 0;
        }

        public string[] GetDatabases(RecentConnection conn)
        {
            List<string> names = new List<string>();
            foreach (DataRow row in ExecuteSql(conn, "SELECT name FROM master.dbo.sysdatabases ORDER BY name").Rows)
                names.Add((string)row[0]);
            return names.ToArray();
        }

        /// <summary>
        /// The database is in use when another session is connected to it.
        /// </summary>
        public bool IsDatabaseInUse(RecentConnection conn)
        {
            return (int)ExecuteScalar(conn, "SELECT COUNT(*) FROM master.dbo.sysprocesses WHERE dbid = DB_ID(@database) AND spid <> @@SPID", "@database", conn.DatabaseName) > 0;
        }
        #endregion

        #region Script deployment
        public bool PrepareScriptDeployment(RecentConnection conn, string schemaName)
        {
            List<string> dropped = DropSchemaObjects(conn, schemaName);
            if (dropped.Count > 0)
            {
                MessageBox.Show("These objects were found in the schema " + schemaName + " and have been dropped:" + Environment.NewLine + string.Join(Environment.NewLine, dropped.ToArray()),
                    "Script deployment", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return dropped.Count > 0;
        }

        /// <summary>
        /// Drops what is left in the schema, then the schema.
        /// </summary>
        public bool UnprepareScriptDeployment(RecentConnection conn, string schemaName)
        {
            if (!HasSchemaSupport(conn))
                return false;

            bool dropped = DropSchemaObjects(conn, schemaName).Count > 0;
            ExecuteSql(conn, "IF SCHEMA_ID(@schema) IS NOT NULL BEGIN DECLARE @sql nvarchar(max); SET @sql = N'DROP SCHEMA ' + QUOTENAME(@schema); EXEC (@sql) END",
                new string[] { "@schema" }, new object[] { schemaName });
            return dropped;
        }

        /// <summary>
        /// Drops the tables, views, procedures, functions and triggers of the schema, tables last,
        /// and returns their names. Servers without schemas have none.
        /// </summary>
        private List<string> DropSchemaObjects(RecentConnection conn, string schemaName)
        {
            List<string> dropped = new List<string>();
            if (!HasSchemaSupport(conn))
                return dropped;

            DataTable objects = ExecuteSql(conn,
                "SELECT o.name, CASE o.type WHEN 'U' THEN 'TABLE' WHEN 'V' THEN 'VIEW' WHEN 'P' THEN 'PROCEDURE' WHEN 'TR' THEN 'TRIGGER' ELSE 'FUNCTION' END AS kind " +
                "FROM sys.objects o JOIN sys.schemas s ON o.schema_id = s.schema_id " +
                "WHERE s.name = @schema AND o.type IN ('U', 'V', 'P', 'TR', 'FN', 'IF', 'TF') ORDER BY CASE o.type WHEN 'U' THEN 1 ELSE 0 END",
                new string[] { "@schema" }, new object[] { schemaName });

            foreach (DataRow row in objects.Rows)
            {
                ExecuteSql(conn, "DECLARE @sql nvarchar(max); SET @sql = N'DROP ' + @kind + N' ' + QUOTENAME(@schema) + N'.' + QUOTENAME(@name); EXEC (@sql)",
                    new string[] { "@kind", "@schema", "@name" }, new object[] { row["kind"], schemaName, row["name"] });
                dropped.Add(row["kind"] + " " + schemaName + "." + row["name"]);
            }
            return dropped;
        }
        #endregion
    }
}
