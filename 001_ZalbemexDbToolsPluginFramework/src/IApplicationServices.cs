using System;
using System.Collections.Generic;
using Zalbemex.DbTools.Common;

namespace Zalbemex.DbTools.Plugin.Framework
{
    /// <summary>
    /// This interface is used by ApplicationServices.GetService to give plugins a generic way of acquiring services.
    /// </summary>
    public interface IApplicationServices
    {
         #region Connection dialog handling
        /// <summary>
        /// The host implements this in a public type of the entry assembly, with a public
        /// parameterless constructor, because ApplicationServices.GetService scans only the
        /// exported types there and creates them with Activator.
        /// </summary>
        RecentConnection ConnectToTheServer();
        RecentConnection ConnectToTheServer(RecentConnection connection);
        RecentConnection ConnectToDatabase();

        #endregion

        #region Plugin handling methods
        void OpenPlugin(Guid pluginId, RecentConnection conn);
        void ClosePlugin(IPlugin plugin, bool confirm);
        #endregion

        void ShowExceptionDialog(List<Exception> exceptions, string caption, string statusText);

        IProgressForm ProgressForm{get;}

        void LOG_WriteFatal(Exception ex);


    }

    /// <summary>
    /// This interface is used by ApplicationServices.GetService to give plugins a generic way of acquiring services.
    /// </summary>
    public interface IDatabaseServices
    {
        /// <summary>
        /// PluginBase.DatabaseServices throws ApplicationException if the host provides none. The
        /// string returned here opens the SqlConnection of PluginBase when a SQL Server connection
        /// is assigned.
        /// </summary>
        string GetConnectionString(RecentConnection conn);

        bool IsAgentRunning(RecentConnection conn);

        System.Data.DataTable ExecuteSql(RecentConnection conn, string sql);
        System.Data.DataTable ExecuteSql(RecentConnection conn, string sql, string[] paramNames, object[] paramValues);
        int ExecuteNonQuery(RecentConnection conn, string sql);
        /// <summary>
        /// IDataReader exposes no connection, so the connection behind the reader is handed back
        /// through outConn.
        /// </summary>
        System.Data.IDataReader ExecuteReader(RecentConnection conn, string sql, out System.Data.IDbConnection outConn);
        System.Data.IDataReader ExecuteReader(RecentConnection conn, string sql, out System.Data.IDbConnection outConn, string[] paramNames, object[] paramValues);
        /// <summary>
        /// Prepares the script deployment. If any objects were found in the specified schema they are part of the Plugin or SillyConfig schema,
        /// they will bedeleted. A warning has to be shown to the user about any found objects.
        /// </summary>
        /// <param name="conn">Recent connection instance.</param>
        /// <param name="schemaName">Schema name.</param>
        /// <returns>True if objects have been dropped. Otherwise, false.</returns>
        bool PrepareScriptDeployment(RecentConnection conn, string schemaName);

        /// <summary>
        /// Unprepares the script deployment. If SillyConfig has been chosen for deployment, this function removes all global SillyConfig objects.
        /// If Silly plugin has been removed, it removes all its structures, if SillyLite has been removed, it removes all its structures and functions.
        /// </summary>
        /// <param name="conn">Recent connection instance.</param>
        /// <param name="schemaName">Schema name.</param>
        /// <returns>True if objects have been dropped. Otherwise, false.</returns>
        bool UnprepareScriptDeployment(RecentConnection conn, string schemaName);

        /// <summary>
        /// Determines whether SQL server connected to supports schemas.
        /// </summary>
        /// <param name="conn">Recent connection instance.</param>
        /// <returns>True if SQL server supports schemas. Otherwise, false.</returns>
        bool HasSchemaSupport(RecentConnection conn);

        /// <summary>
        /// Gets the server's major version: SQL Server 2000 = 8, SQL Server 2005 = 9, SQL Server 2008 = 10
        /// </summary>
        /// <param name="conn">Recent connection instance.</param>
        /// <returns>Integer representing server version.</returns>
        int GetServerVersion(RecentConnection conn);

        /// <summary>
        /// Gets the list of databases.
        /// </summary>
        /// <param name="conn">Recent connection.</param>
        /// <returns></returns>
        string[] GetDatabases(RecentConnection conn);

        /// <summary>
        /// Determines whether database connected to is already in use.
        /// </summary>
        /// <param name="conn">Recent connection instance.</param>
        /// <returns>True if database is already in use. Otherwise, false.</returns>
        bool IsDatabaseInUse(RecentConnection conn);

        /// <summary>
        /// Determines whether user connected to server is a member of sysadmin server role.
        /// </summary>
        /// <param name="conn">Recent connection instance.</param>
        /// <returns>True if user is a member of sysadmin server role. Otherwise, false. </returns>
        bool IsSysAdminServerRole(RecentConnection conn);

        /// <summary>
        /// Determines whether user connected to server is a member of securityadmin server role.
        /// </summary>
        /// <param name="conn">Recent connection instance.</param>
        /// <returns>True if user is a member of securityadmin server role. Otherwise, false. </returns>
        bool IsSecurityAdminServerRole(RecentConnection conn);
    }

    /// <summary>
    /// This interface is used by ApplicationServices.GetService to give plugins a generic way of acquiring services.
    /// </summary>
    public interface IOLAPDatabaseServices
    {
        #region OLAP specifies
        /// <summary>
        /// The host provides this through ApplicationServices.GetService as well.
        /// PluginBase.OLAPServices throws ApplicationException when the host supplies no
        /// implementation.
        /// </summary>
        string GetConnectionString(RecentConnection conn);

        string[] GetDatabases(RecentConnection conn);

        System.Xml.XmlReader GetDiscover(RecentConnection conn, string xmla);

        System.Xml.XmlReader GetDiscover(object  server, string xmla);

        System.Data.DataTable GetDiscoverToTable(RecentConnection conn, string xmla);
        
        System.Data.DataTable GetDiscoverToTable(object server, string xmla);

        void GetDiscoverToTable(RecentConnection conn, string xmla, System.Data.DataTable outputTable);

        void GetDiscoverToTable(object server, string xmla, System.Data.DataTable outputTable);

        object CreateServerInstance(RecentConnection conn);

        object CreateXmlaClientInstance(RecentConnection conn);

        int GetVersion(RecentConnection connection);

        void CancelSession(RecentConnection conn, int spid);

        #endregion
    }
}
