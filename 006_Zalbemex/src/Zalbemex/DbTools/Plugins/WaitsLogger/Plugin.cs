/*
 * Installs, upgrades, reconfigures and removes a set of monitoring objects in msdb, then reads the
 * statistics they collect, either from a live SQL Server connection or from an XML file written by
 * ExportToXml. Every SQL text passes through PrepareScript, which fills the schema placeholder
 * according to _schemaSupport, so OnConnected or LoadFile must set that flag before any query
 * runs. Installation runs on a worker thread behind a progress form and collects failures in
 * Exceptions, which InstallUI inspects afterwards; a cancel prompt pauses the worker through
 * _cancelAutoEvent. Readers turn cumulative counter rows into per-second rates with
 * CalculateWaitsMonitorData, or pivot rows that share a timestamp into one DataRow. The file-mode
 * readers depend on the element order that ExportToXml writes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Text;
using Zalbemex.DbTools.Common;
using Zalbemex.DbTools.Plugin.Framework;
using Zalbemex.DbTools.Common.Forms;
using System.Reflection;
using System.Globalization;
using Zalbemex.DbTools.Plugins.WaitsLogger.AppSettings;

namespace Zalbemex.DbTools.Plugins.WaitsLogger
{
    /// <summary>
    /// _schemaSupport and _databaseConnection are set when a connection arrives and are read by the
    /// query methods below, so they are shared state for almost every call on this class.
    /// </summary>
    public class Plugin : PluginBase
    {
        /// <summary>
        /// Prefix that replaces the namespace placeholder when the server supports schemas; the
        /// trailing dot turns it into a schema qualifier for the object name that follows.
        /// </summary>
        public const string ZALBEMEX_NAMESPACE_2005 = "ZalbeMexWaitsLogger."; 
        /// <summary>
        /// Prefix used instead on servers without schema support, so the objects are owned by dbo.
        /// </summary>
        public const string ZALBEMEX_NAMESPACE_2000 = "dbo.";

        /// <summary>
        /// Defaults for the query-statistics limits. UpgradeServerComponents and the GetMax*
        /// methods fall back to them when the saved installation data can't be read.
        /// </summary>
        public const int MAX_TOP_QUERY = 100;
        public const int MAX_LEN_QUERY = 1024;
        public const int MAX_SIZE_QUERY_TABLE = 100;

        /// <summary>
        /// Default flags for query collection and per-database CPU collection, used by
        /// UpgradeServerComponents when the saved values can't be read.
        /// </summary>
        public const bool QUERY_ENABLED = true;
        public const bool CPU_DB_ENABLED = false;

        /// <summary>
        /// MakeFilterSql fills %WHERE%. ISNULL turns a NULL LgReads into 0, so the (long) cast in
        /// GetWaitsMonitorData never meets DBNull for that column.
        /// </summary>
        private const string _sqlReadWaits = "USE msdb SELECT DT, CPU, Locks, Reads, Writes, Network, PhReads, PhWrites, ISNULL(LgReads, 0) AS LgReads FROM %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_WaitsLog %WHERE% ORDER BY Id";
        /// <summary>
        /// First half of a two-statement batch: the first statement groups the stored rows by the
        /// four key columns and takes max(query) as the text for each key.
        /// </summary>
        private const string _sqlReadQueryStat1 = "USE msdb SELECT max(query) AS query, ";
        /// <summary>
        /// The second statement returns one row per sample. Both statements get the same %WHERE%,
        /// so every key in the second result set also appears in the first, and GetQueryStatData
        /// relies on that for its dictionary lookup.
        /// </summary>
        private const string _sqlReadQueryStat2 = "sql_handle, plan_handle, statement_start_offset, statement_end_offset FROM %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_QueryStats %WHERE% GROUP BY sql_handle, plan_handle, statement_start_offset, statement_end_offset SELECT DB_NAME(database_id) AS db_name, DT, execution_count, total_worker_time, total_physical_reads, total_logical_writes, total_logical_reads, total_elapsed_time, sql_handle, plan_handle, statement_start_offset, statement_end_offset FROM %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_QueryStats %WHERE% ORDER BY Id";
        private const string _sqlReadQueryStat = _sqlReadQueryStat1 + _sqlReadQueryStat2;
        /// <summary>
        /// Same batch with max(whole_query) added to the first result set; ExportToXml uses it so
        /// that files carry the full text.
        /// </summary>
        private const string _sqlReadQueryStatWithWholeQuery = _sqlReadQueryStat1 + "max(whole_query) AS whole_query, " + _sqlReadQueryStat2;
        /// <summary>
        /// Builds the same pipe-separated key in SQL: the hex of both handles with their first two
        /// characters removed, then both offsets. This lets it be compared with an id built by
        /// GetQueryIdByReader. GetQueryStatWholeQuery swaps the quoted token for a parameter.
        /// </summary>
        private const string _sqlReadQueryStatGetWholeQuery = "USE msdb SELECT TOP 1 whole_query FROM %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_QueryStats WHERE SUBSTRING(master.dbo.fn_varbintohexstr(sql_handle), 3, 9999) + '|' + SUBSTRING(master.dbo.fn_varbintohexstr(plan_handle), 3, 9999) + '|' + CAST(statement_start_offset AS varchar(max)) + '|' + CAST(statement_end_offset AS varchar(max)) = '%QUERY_ID%'";
        /// <summary>
        /// These four deletes remove server rows older than 24 hours. The readers run them first in
        /// the light trial, and the custom one also in the limited edition.
        /// </summary>
        private const string _sqlClearQueryStatDataLast24Hours = "USE msdb DELETE FROM %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_QueryStats WHERE DT < dateadd(hh, -24, getdate())";
        private const string _sqlClearWaitsDataLast24Hours = "USE msdb DELETE FROM %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_WaitsLog WHERE DT < dateadd(hh, -24, getdate())";
        private const string _sqlClearWaitsDataByDbLast24Hours = "USE msdb DELETE FROM %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_WaitsDBLog WHERE DT < dateadd(hh, -24, getdate())";
        private const string _sqlClearCustomCountersLast24Hours = "USE msdb DELETE FROM %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_CustomLog WHERE DT < dateadd(hh, -24, getdate())";
        /// <summary>
        /// SELECT * keeps CounterId, Value and Value2, which GetCustomData reads by name.
        /// </summary>
        private const string _sqlReadCustomCounters = "USE msdb SELECT * FROM %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_CustomLog %WHERE% ORDER BY Id";
        private const string _sqlClearHistory = "USE msdb DELETE FROM %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_WaitsLog WHERE DT < @DT DELETE FROM %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_CustomLog WHERE DT < @DT DELETE FROM %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_WaitsDBLog WHERE DT < @DT ";
        private const string _sqlGetDate = "select getdate()";
        /// <summary>
        /// Rows with a NULL DbName come back as DBNull, which GetListDbFromStatistic maps to
        /// "[Unknown]".
        /// </summary>
        private const string _sqlGetDbListFromStatistic = "SELECT DISTINCT DbName FROM %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_WaitsDBLog ORDER BY DbName";
        private const string _sqlReadWaitsByDb = "USE msdb SELECT DT, DbName, sum(CPU) AS CPU, sum(PhReads) AS PhReads, sum(PhWrites) AS PhWrites, sum(IoStallReadMS) AS IoStallReadMS, sum(IoStallWriteMS) AS IoStallWriteMS, sum(IoStallMS) AS IoStallMS FROM %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_WaitsDBLog WHERE DbName = @DbName %ANDWHERE% GROUP BY DT,DbName ORDER BY Max(Id)";
        /// <summary>
        /// Covers all databases at once, with one row per DT and DbName, which GetDatabasesData
        /// pivots into columns.
        /// </summary>
        private const string _sqlReadWaitsByDbAll = "USE msdb SELECT DT, DbName, sum(CPU) AS CPU, sum(PhReads) AS PhReads, sum(PhWrites) AS PhWrites, sum(IoStallReadMS) AS IoStallReadMS, sum(IoStallWriteMS) AS IoStallWriteMS, sum(IoStallMS) AS IoStallMS FROM %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_WaitsDBLog %WHERE% GROUP BY DT,DbName ORDER BY Max(Id)";

        /// <summary>
        /// Backing field of PluginControlInstance; OnConnected returns early while it is null.
        /// </summary>
        private PluginControl _instance;
        /// <summary>
        /// True when the server, or the SQLVersion in a loaded file, is 9 or higher. It decides
        /// which prefix PrepareScript uses.
        /// </summary>
        private bool _schemaSupport;        
        /// <summary>
        /// The Connection clone with its database set to msdb; CreateNativeConnection and most
        /// queries use it.
        /// </summary>
        private RecentConnection _databaseConnection;

        #region Spy Events
        /// <summary>
        /// Counts named events for usage logging. Each name maps to how many times AddSpyEvent was
        /// called with it.
        /// </summary>
        private Dictionary<string, int> _spy = new Dictionary<string, int>();
        /// <summary>
        /// Adds new event.
        /// </summary>
        public void AddSpyEvent(string name)
        {
            // The first call for a name stores 1 and later calls add one, so calling with "IA"
            // twice gives IA=2.
            if (_spy.ContainsKey(name))
                ++_spy[name];
            else
                _spy[name] = 1;
        }
        /// <summary>
        /// Retrive spy events formated for logging.
        /// </summary>
        public string GetSpyEvents()
        {
            // Produces "name=count" pairs joined by semicolons in dictionary enumeration order,
            // e.g. "IO=1;IUI=1". An empty dictionary gives an empty string.
            StringBuilder log = new StringBuilder();
            foreach (KeyValuePair<string, int> pair in this._spy)
            {
                if (log.Length > 0)
                    log.Append(";");
                log.Append(pair.Key + "=" + pair.Value.ToString());
            }
            return log.ToString();
        }
        private void UploadSpyEvents()
        {
            try
            {
                // Any failure in formatting or upload is swallowed, so a failed upload does not
                // throw out of Close.
                UploadSpyEvents(this.GetSpyEvents());
            }
            catch { }
        }
        #endregion

        /// <summary>
        /// Exposed to other code through the Aggregations property.
        /// </summary>
        private Dictionary<string, double> _aggregations = new Dictionary<string, double>();
        /// <summary>
        /// Worker thread of the current installation; CancelInstallClick aborts it if it is still
        /// alive.
        /// </summary>
        private Thread _threadInstallation = null;
        private Thread _threadDeinstallation = null;
        /// <summary>
        /// Non-null only while the cancel prompt is open. StartInstall waits on it at its
        /// checkpoints, so the worker pauses until the user answers.
        /// </summary>
        private AutoResetEvent _cancelAutoEvent = null;
        /// <summary>
        /// Raw cumulative samples from ReadOnlineStatistics, trimmed to the online history window.
        /// They stay cumulative; GetWaitsMonitorDataOnline converts copies of them to rates.
        /// </summary>
        private List<Data.WaitsData> _onlineData = new List<Data.WaitsData>();
        
        public Plugin()
            : base()
        {
            // Each Plugin instance counts one "IO" event when it is constructed.
            AddSpyEvent("IO");           
        }

        #region IPlugin Members

        /// <summary>
        /// Starts true and is recomputed in OnConnected from the sysadmin role check; LoadFile sets
        /// it to false.
        /// </summary>
        private bool _readOnlyMode = true;        

        /// <summary>
        /// Gets the value indicating whether the installation has support for sql 2005 features.
        /// </summary>
        public bool IsSchemaSupport
        {
            get { return _schemaSupport; }
        }

        /// <summary>
        /// Gets or sets the value indicating whether the plugin return only in reading mode.
        /// </summary>
        public bool ReadOnlyMode
        {
            get { return _readOnlyMode; }
            set { _readOnlyMode = value; }
        }

        /// <summary>
        /// Order matters here. _schemaSupport must be known before PrepareScript runs, and
        /// _databaseConnection must exist before IsPluginInstalled, which opens its connection
        /// through CreateNativeConnection.
        /// </summary>
        protected override void OnConnected()
        {
            base.OnConnected();
            _schemaSupport = DatabaseServices.HasSchemaSupport(Connection);
            // Only sysadmin members leave read-only mode. Activated uses this to choose between
            // the automatic upgrade and the not-allowed dialog.
            ReadOnlyMode = !DatabaseServices.IsSysAdminServerRole(Connection);
            // Later queries use this msdb-bound clone instead of Connection.
            _databaseConnection = Connection.Clone();
            _databaseConnection.DatabaseName = "msdb";
            
            // Without a control there is no page to choose, so the license check and page
            // selection are skipped.
            if (PluginControlInstance == null)
                return;

            this.CheckLicense();

            // Only the initial NotConnected page is replaced, so a page the user is already on is
            // kept.
            if (PluginControlInstance.SelectedPage == PluginPage.NotConnected)
            {
                if (IsPluginInstalled())
                    PluginControlInstance.SelectedPage = PluginPage.Chart; 
                else
                    PluginControlInstance.SelectedPage = PluginPage.InstallationOptions;
            }
        }

        public override bool Activated()
        {
            CheckLicense();
            // A file has no server to check; LoadFile has already shown the charts.
            if (IsDataXML)
                return true;

            // Compares the version reported by the server's GetVersion procedure with the
            // plugin's. For example, server 1.40 against plugin 1.70 compares negative and takes
            // the upgrade branch, while equal versions go straight to the chart page.
            if (IsPluginInstalled())
            {
                DataTable tableVersion = DatabaseServices.ExecuteSql(_databaseConnection, this.PrepareScript("EXEC %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_GetVersion"));
                // Version parsing throws on text that is not a dotted number, and an empty result
                // throws on Rows[0]; neither is caught here.
                Version dbServerVersion = new Version(tableVersion.Rows[0][0].ToString());
                Version pluginVersion = new Version(Const.strVersion);
                int versionCompare = dbServerVersion.CompareTo(pluginVersion);
                if (versionCompare < 0)
                {
                    // Without sysadmin rights the upgrade can't run. A Yes answer continues to the
                    // chart with the older server objects; any other answer keeps the plugin from
                    // activating.
                    if (this.ReadOnlyMode)
                    {
                        // show message box and quit 
                        UpgradePluginNotAllowForm upm = new UpgradePluginNotAllowForm(PluginFactory.PluginName);
                        if (upm.ShowDialog() != DialogResult.Yes)
                            return false;
                    }
                    else
                    {
                        // upgrade server components automatically
                        if(UpgradeServerComponents(dbServerVersion, pluginVersion))
                            MessageBox.Show(string.Format(Strings.Message_ServerComponenWasUpgraded, Connection.ServerName, base.PluginFactory.PluginName), base.PluginFactory.PluginName);
                            
                    }
                }
                else if (versionCompare > 0)
                {
                    // show message box if yes - continue, no quit
                    UpgradePluginForm upm = new UpgradePluginForm(Strings.PLUGIN_NAME);
                    // The server objects are newer than this plugin; the user decides whether to
                    // work with them anyway.
                    if (upm.ShowDialog() != DialogResult.Yes)
                        return false;
                }

                PluginControlInstance.SelectedPage = PluginPage.Chart;
            }
            else
            {
                // When the plugin is not installed, the page shows only whether a connection
                // exists.
                if (base.Connection == null)
                    PluginControlInstance.SelectedPage = PluginPage.NotConnected;
                else
                    PluginControlInstance.SelectedPage = PluginPage.Connected;
            }
            return true;
        }

        private bool UpgradeServerComponents(Version oldVersion, Version newVersion)
        {
            // Defaults used if the saved settings can't be read. The catch below leaves them in
            // place, including any values that were parsed before the one that failed.
            int maxTopQuery = MAX_TOP_QUERY;
            int maxLenQuery = MAX_LEN_QUERY;
            int maxSizeQueryTable = MAX_SIZE_QUERY_TABLE;

            bool queryEnabled = QUERY_ENABLED;
            bool cpuDbEnabled = CPU_DB_ENABLED;
            
            try
            {
                // save installation parameters
                string sql = this.PrepareScript("USE msdb EXEC %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_GetInstallationData");
                // GetInstallationData returns one row with the saved limits and flags. The flags
                // are stored as integers, with 1 meaning on.
                DataTable tableInstallationData = DatabaseServices.ExecuteSql(_databaseConnection, sql);
                maxTopQuery = int.Parse(tableInstallationData.Rows[0]["MaxTopQuery"].ToString());
                maxLenQuery = int.Parse(tableInstallationData.Rows[0]["MaxLenQuery"].ToString());
                maxSizeQueryTable = int.Parse(tableInstallationData.Rows[0]["MaxSizeQueryTable"].ToString());
                queryEnabled = int.Parse(tableInstallationData.Rows[0]["QueryEnabled"].ToString()) == 1;
                cpuDbEnabled = int.Parse(tableInstallationData.Rows[0]["CpuDbEnabled"].ToString()) == 1;
         
            }
            catch { }
                  
            #region Upgrade old versions
                       
            // stop monitor
            ExecuteSqlStatements(Scripts.StopMonitor, string.Empty);
            
            // Drops the common objects, but first blanks out each drop table statement for the log
            // tables so that collected data survives. Each replaced text must match the script
            // exactly, or that table is dropped as well.
            ExecuteSqlStatements(
                Scripts.DeinstallCommonObjects.
                        Replace("drop table %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_WaitsLog", "").
                        Replace("drop table %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_CustomLog", "").
                        Replace("drop table %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_CustomCounters", "").
                        Replace("drop table %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_MALog", "").
                        Replace("drop table %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_WaitsDBLog", "")
                , string.Empty);
           
            // Servers at version 9 or higher get the extra objects, with the same treatment for
            // their three data tables.
            if (DatabaseServices.GetServerVersion(this.Connection) >= 9) // sql server 2005
            {                
                ExecuteSqlStatements(
                    Scripts.DeinstallCommonObjects2005.
                        Replace("drop table %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_WaitsDB_CPU", "").
                        Replace("drop table %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_WaitsDB_SysProc", "").
                        Replace("drop table %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_QueryStats", "") 
                    , string.Empty);                
            }

            // For servers older than 1.40, stored CPU values are multiplied by @@TIMETICKS
            // (microseconds per tick) and divided by 1000. For example, 5000 at 31250 per tick
            // becomes 156250.
            if (oldVersion.CompareTo(new Version(1, 40)) < 0) // from version 1.1 to version 1.40 (upgrade WaitsLog.CPU)
            {
                ExecuteSqlStatements("UPDATE %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_WaitsLog SET CPU=CAST(CPU * CAST(@@TIMETICKS AS FLOAT) / 1000 AS BIGINT)", string.Empty);                
            }
            
            // Before 1.70 the custom log had no Value2 column, which the 'R' counter type reads. A
            // 1.30 server runs both migrations, while a 1.50 server runs only this one.
            if (oldVersion.CompareTo(new Version(1, 70)) < 0) // from version oldversion to version 1.70 (CustomLog)
            {
                ExecuteSqlStatements("ALTER TABLE %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_CustomLog ADD Value2 float", string.Empty); 
            }
            #endregion
            // Reinstalls the dropped objects with the saved settings and restarts the monitor.
            // isUpgrade true skips custom counters and keeps a failed upgrade from uninstalling.
            return InstallUI(true, maxTopQuery, maxLenQuery, maxSizeQueryTable, queryEnabled, cpuDbEnabled);
        }
        
        public override Control GetServerInformationalPanel()
        {
            return null;
        }

        public override bool CanClose(bool confirm)
        {
            // With confirm false the plugin closes without asking.
            if (confirm)
            {
                DialogResult dr = MessageBox.Show("Do you want to close the plugin?", Strings.PLUGIN_NAME, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                return dr == DialogResult.Yes;
            }
            return true;
        }

        public override void Close()
        {            
            // The control is closed before the base cleanup, and usage events are sent last.
            PluginControlInstance.Close();
            base.Close();
            UploadSpyEvents();
        }

        public override string DisplayName
        {
            get { return Strings.PLUGIN_NAME; }
        }

        public override void Init()
        {
            CheckLicense();
            PluginControlInstance = new PluginControl(this);
        }

        public override void Init(RecentConnection connection)
        {
            CheckLicense();            
            base.Init(connection);
            // Both Init overloads create a fresh control bound to this plugin; this one first lets
            // the base class take the connection.
            PluginControlInstance = new PluginControl(this);
        }

        public override Control GetWindow()
        {
            CheckLicense();
            return PluginControlInstance;
        }

        /// <summary>
        /// Gets the type of plugin.
        /// </summary>
        /// <returns>Returns the type of plugin. See PluginTypes enum.</returns>
        public override PluginTypes PluginType
        {
            get { return PluginTypes.Server; }
        }
        #endregion

        /// <summary>
        /// Checks whether the plugin is installed or not.
        /// </summary>
        /// <returns>Returns true if the plugin is installed, otherwise returns false.</returns>
        internal bool IsPluginInstalled()
        {
            // for offline mode the plugin always installed
            if (this.FileName != string.Empty)
                return true;            
            
            // Without a connection there is nothing to ask, so the answer is false.
            if (Connection == null)
                return false;

            try
            {
                bool isInstalled;
                // The check script is chosen by schema support and only needs to run: success
                // means the objects exist.
                string sql = PrepareScript(Scripts.IsPluginInstalled(_schemaSupport));
                using (IDbCommand command = new SqlCommand(sql, this.CreateNativeConnection()))
                {
                    try
                    {
                        command.ExecuteNonQuery();
                        isInstalled = true;
                    }
                    catch (SqlException e)
                    {
                        // Error 229 is SQL Server's permission-denied error. The objects exist but
                        // the login can't use them, so this still counts as installed.
                        if (e.Number == 229) // permission error
                            isInstalled = true;
                        else
                            isInstalled = false;
                    }
                    command.Connection.Close();
                }
                return isInstalled;
            }
            catch
            {
                // Any other failure, such as the connection not opening, reads as not installed.
                return false;
            }

        }

        /// <summary>
        /// Reads sql text and executes it
        /// </summary>
        private void ExecuteSqlStatements(string originalSqlText, string transactionName)
        {
            // Batches are split at lines starting with GO followed by CRLF, case-insensitive. A GO
            // line without CRLF after it, e.g. at the very end of the text, is not a separator.
            Regex newLineRegex = new Regex("^GO\\r\\n", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            string sqlText = PrepareScript(originalSqlText);
            string[] sqlStatements = newLineRegex.Split(sqlText);

            // The connection comes back already open from CreateNativeConnection, which
            // BeginTransaction needs.
            SqlConnection connection = CreateNativeConnection();

            // With a transaction name, all batches run in one transaction. The first failure is
            // recorded in Exceptions, the earlier batches are rolled back and the rest are
            // skipped.
            if (transactionName.Length > 0)
            {
                SqlTransaction transaction = connection.BeginTransaction(transactionName);
                try
                {
                    using (IDbCommand command = new SqlCommand())
                    {
                        command.Connection = connection;
                        command.Transaction = transaction;
                        foreach (string sql in sqlStatements)
                        {
                            // Empty pieces, such as the one before a leading GO line, are skipped.
                            if (sql.Length > 0)
                            {
                                command.CommandType = CommandType.Text;
                                command.CommandText = sql;
                                command.ExecuteNonQuery();
                            }
                        }
                    }
                    transaction.Commit();
                }
                catch (Exception e)
                {
                    Exceptions.Add(e);
                    transaction.Rollback();
                }
                finally
                {
                    connection.Close();
                }
            }
            else
            {
                // Without a name each batch stands alone. A failure is recorded and the next batch
                // still runs, so later statements can run after an earlier one failed.
                using (IDbCommand command = new SqlCommand())
                {
                    command.Connection = connection;
                    foreach (string sql in sqlStatements)
                    {
                        if (sql.Length > 0)
                        {
                            try
                            {
                                command.CommandType = CommandType.Text;
                                command.CommandText = sql;
                                command.ExecuteNonQuery();
                            }
                            catch (Exception e)
                            {
                                Exceptions.Add(e);
                            }
                        }
                    }
                }
                connection.Close();
            }
        }

        private void StartMonitor(int maxTopQuery, int maxLenQuery, int maxSizeQueryTable, bool QueryEnabled, bool CpuDbEnabled)
        {
            string script = Scripts.StartMonitor;
            // An empty or missing owner login setting falls back to "sa".
            string ownerLogin = WaitsLoggerSettings.Default.OwnerLoginName;
            if (string.IsNullOrEmpty(ownerLogin))
                ownerLogin = "sa";

            // With query collection off, the top-query limit is forced to 0 whatever maxTopQuery
            // is. Flags become 1 or 0, so QueryEnabled false gives 0 for both %maxTopQuery% and
            // %QUERY_ENABLED%.
            script = script.Replace("%OWNERLOGINNAME%", ownerLogin)
                            .Replace("%maxTopQuery%", QueryEnabled ? maxTopQuery.ToString() : "0")
                            .Replace("%maxLenQuery%", maxLenQuery.ToString())
                            .Replace("%maxSizeQueryTable%", maxSizeQueryTable.ToString())
                            .Replace("%QUERY_ENABLED%", QueryEnabled ? "1" : "0")
                            .Replace("%CPU_DB_ENABLED%", CpuDbEnabled ? "1" : "0");
            // The script is prepared here and again inside ExecuteSqlStatements; the second pass
            // changes nothing because the tokens are already gone. The named transaction makes the
            // start all-or-nothing.
            ExecuteSqlStatements(PrepareScript(script), "startMonitor");
        }

        /// <summary>
        /// Prepares sql text for execute.
        /// </summary>
        /// <param name="text">A script need to prepare.</param>
        /// <returns>Returns a prepared script.</returns>
        public string PrepareScript(string text)
        {
            // Scripts get WITH ENCRYPTION wherever they carry the token, on both kinds of server.
            text = text.Replace("%WITHENCRYPTION%", "WITH ENCRYPTION");

            // On schema-capable servers the placeholder becomes the schema prefix, and
            // "--%SQL2005%" markers are removed so those commented lines become live SQL. Older
            // servers keep those lines commented and get the dbo. prefix.
            if (_schemaSupport)
                return text.Replace("%ZalbeMex%", ZALBEMEX_NAMESPACE_2005).Replace("--%SQL2005%", "");
            return text.Replace("%ZalbeMex%", ZALBEMEX_NAMESPACE_2000);
        }

        private void Deinstall()
        {
            // The monitor is stopped before the objects it uses are dropped. Failures in each
            // script go to Exceptions and do not stop the next step.
            ExecuteSqlStatements(Scripts.StopMonitor, string.Empty);
            ExecuteSqlStatements(Scripts.DeinstallCommonObjects, string.Empty);
            if (DatabaseServices.GetServerVersion(this.Connection) >= 9)
                ExecuteSqlStatements(Scripts.DeinstallCommonObjects2005, string.Empty);
            // Counterpart of the PrepareScriptDeployment call in StartInstall.
            DatabaseServices.UnprepareScriptDeployment(this._databaseConnection, "ZalbeMexWaitsLogger");
        }

        private void InstallCommonObjects(int maxTopQuery, int maxLenQuery, int maxSizeQueryTable, bool QueryEnabled, bool CpuDbEnabled)
        {
            // Unlike ExecuteSqlStatements, this splits on any line beginning with GO, with no CRLF
            // required after it.
            Regex newLine = new Regex("^GO", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            string sql = Scripts.InstallCommonObjects;
            // Servers at version 9 or higher get the extra script appended after a newline, so its
            // first line starts a new line.
            if (DatabaseServices.GetServerVersion(this.Connection) >= 9)
                sql += Environment.NewLine + Scripts.InstallCommonObjects2005;

            // replace script params
            sql = SetCommonParameters(sql, DateTime.Now, maxTopQuery, maxLenQuery, maxSizeQueryTable, QueryEnabled, CpuDbEnabled);
            // %VERSION% becomes a SQL string literal holding Const.strVersion in single quotes.
            sql = sql.Replace("%VERSION%", "'" + Const.strVersion + "'");
            
            sql = this.PrepareScript(sql);
            string[] statements = newLine.Split(sql);
            // Batches run in order on one open connection. Nothing catches here, so the first
            // failing batch stops the rest and the exception reaches InstallCommonObjectsUI.
            using (IDbCommand command = new SqlCommand())
            using (command.Connection = this.CreateNativeConnection())
            {
                foreach (string sqlStatement in statements)
                {
                    if (sqlStatement.Length > 0)
                    {
                        command.CommandType = CommandType.Text;
                        command.CommandText = sqlStatement;
                        command.ExecuteNonQuery();
                    }
                }
                command.Connection.Close();
            }
        }

        /// <summary>
        /// Installs internal objects into server.
        /// </summary>
        internal void InstallCommonObjectsUI(int maxTopQuery, int maxLenQuery, int maxSizeQueryTable, bool QueryEnabled, bool CpuDbEnabled)
        {
            try
            {
                // A failure becomes an "IEco" event plus an entry in Exceptions, which
                // StartInstall checks before starting the monitor.
                this.InstallCommonObjects(maxTopQuery, maxLenQuery, maxSizeQueryTable, QueryEnabled, CpuDbEnabled);
            }
            catch (Exception e)
            {
                AddSpyEvent("IEco");
                this.Exceptions.Add(e);
            }
        }

        internal void StartMonitorUI(int maxTopQuery, int maxLenQuery, int maxSizeQueryTable, bool QueryEnabled, bool CpuDbEnabled)
        {
            try
            {
                // A ThreadAbortException from CancelInstallClick aborting the worker is caught
                // without being recorded; other failures add "IEsm" and an entry in Exceptions.
                this.StartMonitor(maxTopQuery, maxLenQuery, maxSizeQueryTable, QueryEnabled, CpuDbEnabled);
            }
            catch (ThreadAbortException) { }
            catch (Exception e)
            {
                AddSpyEvent("IEsm");
                this.Exceptions.Add(e);
            }
        }

        /// <summary>
        /// Install custom counters from Cnt files.
        /// </summary>
        internal void InstallCustomCounters()
        {
            try
            {
                // 1. Limited Version does not support custom counters
                if(Zalbemex.DbTools.Plugins.WaitsLogger.PluginFactory.ProductType == Zalbemex.DbTools.Plugins.WaitsLogger.PluginFactory.ProductTypeEnum.LimitedEdition)
                    return;

                // 2. Check Dir
                string directory = Path.GetDirectoryName(Assembly.GetCallingAssembly().Location);
                // Counters come from CustomCounters\AutoInstall beside the assembly that called
                // this method; if that folder is missing there is nothing to install.
                directory = Path.Combine(Path.Combine(directory, "CustomCounters"), "AutoInstall");
                if (!Directory.Exists(directory))
                    return;

                // 3. Load counter definitions from DB
                Data.CustomCounterList counterList = new Data.CustomCounterList();
                // The counters stored on the server are loaded first; the imports below go through
                // this list.
                counterList.LoadList(this);

                //4. Import Cnt files
                string[] cntFiles = Directory.GetFiles(directory, "*.cnt");
                Data.CustomCounter counter;
                foreach (string fileName in cntFiles)
                {
                    counter = counterList.ImportCounterFromFile(this, fileName);
                    // A counter whose Sqlbody contains '{' is deleted again right after import
                    // instead of being activated. Any other counter is marked active and saved.
                    if (counter.Sqlbody.IndexOf('{') >= 0)
                    {
                        counterList.DeleteCounter(this, counter);
                    }
                    else
                    {
                        counter.IsActive = true;
                        Data.CustomCounterList.UpdateCounter(this, counter);
                    }
                }
            }
            catch (ThreadAbortException) { }
            catch (Exception e)
            {
                // "IEcc" marks a failure here; the entry in Exceptions then makes InstallUI report
                // errors.
                AddSpyEvent("IEcc");
                this.Exceptions.Add(e);
            }
        }

        /// <summary>
        /// Uninstall the plugin.
        /// </summary>
        public override void DeinstallUI(bool showWarning, bool showErrors)
        {
            // Answering No to the warning leaves everything as it was; showWarning false skips the
            // question.
            if (showWarning)
            {
                string msg = string.Format(Strings.Message_UninstallPrompt, Connection.ServerName);
                DialogResult ret = MessageBox.Show(msg, Strings.PLUGIN_NAME, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (ret == DialogResult.No)
                    return;
            }
            // Cleared so that only this deinstallation's failures are reported below.
            Exceptions.Clear();            

            // The worker closes the progress form in finally, so the form closes even when
            // Deinstall throws. ShowProgressForm below runs this thread.
            _threadDeinstallation = new Thread(delegate(object arg)
            {
                try
                {
                    Deinstall();
                }
                catch (Exception e)
                {
                    Exceptions.Add(e);
                }
                finally
                {
                    ApplicationServices.ProgressForm.CloseProgressForm(DialogResult.OK);
                }
            });
            ApplicationServices.ProgressForm.ShowProgressForm("Server Activity Statistics deinstallation", _threadDeinstallation, null);

            // The control is told the state changed before the plugin is closed.
            PluginControlInstance.OnPluginStateChanged();

            // Both branches close the plugin; errors are shown only when showErrors is true and at
            // least one step failed.
            if (Exceptions.Count > 0 && showErrors)
            {
                ApplicationServices.ShowExceptionDialog(Exceptions, "Deinstallation Errors", Strings.Message_UninstallationError);
                ApplicationServices.ClosePlugin(this, false);
            }
            else
                ApplicationServices.ClosePlugin(this, false);
        }

        private void StartInstall(object param)
        {
            // Runs on _threadInstallation with the dictionary built by InstallUI. Its "status"
            // entry carries a message back when the install aborts.
            ApplicationServices.ProgressForm.UpdateProgress(0, Strings.Caption_InstallingPreparing);

            Dictionary<string, object> installParams = param as Dictionary<string, object>;
            
            bool isUpgrade = (bool)installParams["isUpgrade"];

            int maxTopQuery = (int)installParams["maxTopQuery"];
            int maxLenQuery = (int)installParams["maxLenQuery"];
            int maxSizeQueryTable = (int)installParams["maxSizeQueryTable"];
            bool QueryEnabled = (bool)installParams["QueryEnabled"];
            bool CpuDbEnabled = (bool)installParams["CpuDbEnabled"];

            // Both lists are cleared so that InstallUI sees only this run's failures.
            this.Exceptions.Clear();
            this.NonCriticalExceptions.Clear();
            // Each check like this blocks while the cancel prompt is open and goes on once
            // CancelInstallClick calls Set. If the user confirmed, the thread is aborted while it
            // waits.
            if (_cancelAutoEvent != null)
                AutoResetEvent.WaitAll(new AutoResetEvent[] { _cancelAutoEvent });
            
            // When IsAgentRunning reports false, installation stops before touching the server,
            // and Abort makes InstallUI show the status text.
            if (!DatabaseServices.IsAgentRunning(this.Connection))
            {
                AddSpyEvent("IEag");
                installParams["status"] = Strings.Error_SqlAgentIsNotRunning;
                ApplicationServices.ProgressForm.CloseProgressForm(DialogResult.Abort);
                return;
            }

            ApplicationServices.ProgressForm.UpdateProgress(10, Strings.Caption_InstallingCommonObjects);
            // Deployment is prepared before any objects are created; Deinstall undoes it at the
            // end.
            DatabaseServices.PrepareScriptDeployment(_databaseConnection, "ZalbeMexWaitsLogger");
            InstallCommonObjectsUI(maxTopQuery, maxLenQuery, maxSizeQueryTable, QueryEnabled, CpuDbEnabled);

            if (_cancelAutoEvent != null)
                AutoResetEvent.WaitAll(new AutoResetEvent[] { _cancelAutoEvent });

            // The monitor starts only if every object was created. A failed step skips the later
            // steps but still reaches 100% and closes with OK, and InstallUI then finds the errors
            // in Exceptions.
            if (Exceptions.Count == 0)
            {
                ApplicationServices.ProgressForm.UpdateProgress(60, Strings.Caption_InstallingMonitor);
                StartMonitorUI(maxTopQuery, maxLenQuery, maxSizeQueryTable, QueryEnabled, CpuDbEnabled);
            }

            if (_cancelAutoEvent != null)
                AutoResetEvent.WaitAll(new AutoResetEvent[] { _cancelAutoEvent });

            // Custom counters are installed only on a fresh install; an upgrade keeps the counter
            // table and its rows on the server.
            if (Exceptions.Count == 0 && !isUpgrade)
            {
                ApplicationServices.ProgressForm.UpdateProgress(80, Strings.Caption_InstallingCustomCounters);
                InstallCustomCounters();
            }

            ApplicationServices.ProgressForm.UpdateProgress(100, Strings.Caption_InstallationCompleted);

            //detect license_status
            try
            {
                // License confirmation differs by server version, and any failure in it is ignored
                // so it can't turn a finished install into an error.
                if (DatabaseServices.GetServerVersion(this.Connection) >= 9)
                    PluginFactory.ConfirmLicense(this.Connection);
                else
                    PluginFactory.VerifyLicense(this.Connection);
            }
            catch { }

            if (_cancelAutoEvent != null)
                AutoResetEvent.WaitAll(new AutoResetEvent[] { _cancelAutoEvent });

            // OK here does not mean success; the caller judges failures from Exceptions.
            ApplicationServices.ProgressForm.CloseProgressForm(DialogResult.OK);
        }

        private void CancelInstallClick(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Created before the prompt opens, so the worker parks at its next checkpoint while
            // the user decides.
            _cancelAutoEvent = new AutoResetEvent(false);
            e.Cancel = false;
            DialogResult result = MessageBox.Show(Strings.Caption_CancelInstallationPrompt, Strings.PLUGIN_NAME, MessageBoxButtons.YesNo, MessageBoxIcon.Information);
            if (result == DialogResult.Yes)
            {
                // Only a Yes answer sets Cancel, aborts a still-running worker and silently
                // removes what was installed.
                e.Cancel = true;
                if (_threadInstallation != null && _threadInstallation.IsAlive)
                {
                    _threadInstallation.Abort();
                }
                DeinstallUI(false, false);
            }
            // Set releases a worker blocked at a checkpoint, and clearing the field lets later
            // checkpoints pass without waiting.
            _cancelAutoEvent.Set();
            _cancelAutoEvent = null;            
        }

        /// <summary>
        /// Install the plugin.
        /// </summary>
        /// <param name="isUpgrade">if isUpgrade set to true, this function makes upgrade operation.</param>
        internal bool InstallUI(bool isUpgrade, int maxTopQuery, int maxLenQuery, int maxSizeQueryTable, bool QueryEnabled, bool CpuDbEnabled)
        {
            // Records "IUI" and creates a new worker for each call; _cancelAutoEvent starts
            // cleared so no checkpoint blocks.
            AddSpyEvent("IUI");                        
            _threadInstallation = new Thread(this.StartInstall);
            _cancelAutoEvent = null;

            // These keys are read back by StartInstall with casts, so each value must keep the
            // type added here.
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("maxTopQuery", maxTopQuery);
            param.Add("maxLenQuery", maxLenQuery);
            param.Add("maxSizeQueryTable", maxSizeQueryTable);
            param.Add("QueryEnabled", QueryEnabled);
            param.Add("CpuDbEnabled", CpuDbEnabled);

            param.Add("isUpgrade", isUpgrade);
            param.Add("status", "");           

            // The handler is attached only for this call; the finally block detaches it even when
            // a dialog throws.
            ApplicationServices.ProgressForm.CancelClick += new System.ComponentModel.CancelEventHandler(CancelInstallClick);
            try
            {
                // Blocks until the worker closes the form, then judges the outcome: Abort shows
                // the status text, errors show the exception dialog, and Cancel suppresses both
                // error dialogs.
                DialogResult result = ApplicationServices.ProgressForm.ShowProgressForm(Strings.Caption_Installation, _threadInstallation, param);
                if (result == DialogResult.Abort)
                {
                    AddSpyEvent("IA");
                    MessageBox.Show((string)param["status"], Strings.PLUGIN_NAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                // A failed fresh install is rolled back with a silent DeinstallUI, while a failed
                // upgrade leaves the server as it is.
                if (Exceptions.Count > 0 && result != DialogResult.Cancel)
                {
                    // The event name carries the error count, e.g. "IE2" for two errors.
                    AddSpyEvent("IE" + Exceptions.Count.ToString());
                    ApplicationServices.ShowExceptionDialog(this.Exceptions, Strings.Caption_InstallationErrors, Strings.Message_InstallationErrorSummary);
                    if(!isUpgrade)
                        DeinstallUI(false, false);
                    return false;
                }
                // Non-critical errors are only shown; the method still returns true.
                if (NonCriticalExceptions.Count > 0 && result != DialogResult.Cancel)
                {
                    ApplicationServices.ShowExceptionDialog(this.NonCriticalExceptions, "Non-Critical Errors", "These errors are not critial. Server Activity Statistics has been installed.");
                }
            }
            finally
            {
                // Removing a new delegate instance works because delegates compare equal when
                // their target and method match.
                ApplicationServices.ProgressForm.CancelClick -= new System.ComponentModel.CancelEventHandler(CancelInstallClick);
            }
            // Also returned when the progress form ended with Cancel.
            return true;
        }

        private string MakeFilterSql(string sql, DateTime minValue, DateTime maxValue, ref string whereClause, out List<string> paramNames, out List<object> paramValues)
        {
            paramNames = new List<string>();
            paramValues = new List<object>();
            if (minValue != DateTime.MinValue)
            {
                whereClause += "DT >= @date1";
                paramNames.Add("@date1");
                paramValues.Add(minValue);
            }
            if (maxValue != DateTime.MaxValue)
            {
                if (whereClause.Length > 0) whereClause += " AND ";
                whereClause += "DT < @date2";
                paramNames.Add("@date2");
                paramValues.Add(maxValue);
            }
            // The dates travel only as parameters; the clause text never contains them.
            if (whereClause.Length > 0)
                sql = sql.Replace("%WHERE%", "WHERE " + whereClause);
            else
                sql = sql.Replace("%WHERE%", string.Empty);

            sql = PrepareScript(sql);
            return sql;
        }

        private string MakeAndFilterSql(string sql, DateTime minValue, DateTime maxValue, ref string whereClause, out List<string> paramNames, out List<object> paramValues)
        {
            paramNames = new List<string>();
            paramValues = new List<object>();
            if (minValue != DateTime.MinValue)
            {
                whereClause += "DT >= @date1";
                paramNames.Add("@date1");
                paramValues.Add(minValue);
            }
            if (maxValue != DateTime.MaxValue)
            {
                if (whereClause.Length > 0) whereClause += " AND ";
                whereClause += "DT < @date2";
                paramNames.Add("@date2");
                paramValues.Add(maxValue);
            }
            if (whereClause.Length > 0)
                sql = sql.Replace("%ANDWHERE%", "AND " + whereClause);
            else
                sql = sql.Replace("%ANDWHERE%", string.Empty);

            sql = PrepareScript(sql);
            return sql;
        }

        /// <summary>
        /// Reads a statistics from database.
        /// </summary>
        /// <param name="minValue">The statistics that are before this data will be ignored. Set this value to DateTime.MinValue to select statistics from any day.</param>
        /// <param name="maxValue">The statistics that are later this date will be ignored. Set this value to DateTime.MaxValue to select statistics from any day.</param>
        /// <returns>Returns the list of Waits log records.</returns>
        internal List<Data.WaitsData> GetWaitsMonitorData(DateTime minValue, DateTime maxValue)
        {
            List<Data.WaitsData> result;
            // File mode reads the exported file instead of the server.
            if (IsDataXML)
            {
                result = GetWaitsMonitorDataFromXML(minValue, maxValue);
            }
            else
            {
                // In the light trial, server rows older than 24 hours are deleted before reading;
                // a failed delete is ignored.
                if (Zalbemex.DbTools.Plugins.WaitsLogger.PluginFactory.IsLightTrial)
                {
                    // to prevent execution costly sql
                    try
                    {
                        DatabaseServices.ExecuteSql(_databaseConnection, this.PrepareScript(_sqlClearWaitsDataLast24Hours));
                    }
                    catch { }
                }
                result = new List<Data.WaitsData>();
                string whereClause = string.Empty;
                List<string> paramNames;
                List<object> paramValues;

                //bugfix 52262
                DateTime newMinValue = minValue != DateTime.MinValue ? minValue.AddHours(-1) : minValue;
                // The lower bound is widened by one hour, so a request from 12:00 queries from
                // 11:00. This puts earlier samples ahead of the first one in range, and
                // CalculateWaitsMonitorData drops the very first record because it has no
                // predecessor.
                string sql = MakeFilterSql(_sqlReadWaits, newMinValue, maxValue, ref whereClause, out paramNames, out paramValues);
                // The casts to long require bigint columns; any other column type throws
                // InvalidCastException.
                DataTable data = DatabaseServices.ExecuteSql(_databaseConnection, sql, paramNames.ToArray(), paramValues.ToArray());
                foreach (DataRow row in data.Rows)
                {
                    result.Add(new Data.WaitsData(
                        (DateTime)row["DT"],
                        (long)row["CPU"],
                        (long)row["Locks"],
                        (long)row["Reads"],
                        (long)row["Writes"],
                        (long)row["Network"],
                        (long)row["LgReads"],
                        (long)row["PhReads"],
                        (long)row["PhWrites"]
                        ));
                }
            }

            // The records are still cumulative at this point and become rates in place.
            CalculateWaitsMonitorData(result);

            return result;
        }

        private static void CalculateWaitsMonitorData(List<Data.WaitsData> result)
        {
            // Turns cumulative totals into per-second rates. The loop walks backwards so that each
            // record is divided against a predecessor that still holds its raw totals. For
            // example, 10:00:00 with CPU 1000 and 10:00:10 with CPU 1500 give TimeSpan 10 and CPU
            // 50.
            for (int indexResult = result.Count - 1; indexResult > 0; --indexResult)
            {
                result[indexResult].TimeSpan = (result[indexResult].DT - result[indexResult - 1].DT).TotalSeconds;
                // Two samples with equal timestamps use 1 second instead of 0, so the divisions
                // below never divide by zero.
                if (result[indexResult].TimeSpan == 0) result[indexResult].TimeSpan = 1;
                result[indexResult].CPU = (result[indexResult].CPU - result[indexResult - 1].CPU) / result[indexResult].TimeSpan;
                result[indexResult].Locks = (result[indexResult].Locks - result[indexResult - 1].Locks) / result[indexResult].TimeSpan;
                result[indexResult].Reads = (result[indexResult].Reads - result[indexResult - 1].Reads) / result[indexResult].TimeSpan;
                result[indexResult].Writes = (result[indexResult].Writes - result[indexResult - 1].Writes) / result[indexResult].TimeSpan;
                result[indexResult].Network = (result[indexResult].Network - result[indexResult - 1].Network) / result[indexResult].TimeSpan;
                result[indexResult].LgReads = (result[indexResult].LgReads - result[indexResult - 1].LgReads) / result[indexResult].TimeSpan;
                result[indexResult].PhReads = (result[indexResult].PhReads - result[indexResult - 1].PhReads) / result[indexResult].TimeSpan;
                result[indexResult].PhWrites = (result[indexResult].PhWrites - result[indexResult - 1].PhWrites) / result[indexResult].TimeSpan;
                // A negative rate means a counter went down between two samples, and that record
                // is dropped. Removing index i does not disturb i-1, which is processed next.
                if (result[indexResult].CPU < 0 ||
                    result[indexResult].Locks < 0 ||
                    result[indexResult].Reads < 0 ||
                    result[indexResult].Writes < 0 ||
                    result[indexResult].Network < 0 ||
                    result[indexResult].LgReads < 0 ||
                    result[indexResult].PhReads < 0 ||
                    result[indexResult].PhWrites < 0
                    )
                {
                    result.RemoveAt(indexResult);
                }
            }
            // The first record has no predecessor and still holds raw totals, so it is removed; a
            // list with one record ends up empty.
            if (result.Count > 0) result.RemoveAt(0);
        }

        /// <summary>
        /// Reads Waits LOG from XML file.
        /// </summary>
        /// <param name="minValue">The statistics that are before this data will be ignored. Set this value to DateTime.MinValue to select statistics from any day.</param>
        /// <param name="maxValue">The statistics that are later this date will be ignored. Set this value to DateTime.MaxValue to select statistics from any day.</param>
        /// <returns>Returns the list of Waits log records.</returns>
        private List<Data.WaitsData> GetWaitsMonitorDataFromXML(DateTime minValue, DateTime maxValue)
        {
            // fix 52262
            if (minValue != DateTime.MinValue)
                minValue = minValue.AddHours(-1);

            List<Data.WaitsData> result = new List<Data.WaitsData>();
            using (XmlReader reader = XmlReader.Create(FileName))
            {
                // to fix old versions
                double multiplexor = 1.0;
                // Info is written before WaitsLogs, so the forward-only reader meets LoggerVersion
                // first. For files from a logger older than 1.40, CPU is multiplied by 1000/32 =
                // 31.25, so 64 becomes 2000.
                if (reader.ReadToFollowing("LoggerVersion"))			// IO row
                {
                    string strLoggerVersion = reader.ReadElementContentAsString("LoggerVersion", "");
                    Version loggerVer= new Version(strLoggerVersion);
                    if (loggerVer.CompareTo(new Version(1, 40)) < 0)
                    {
                        multiplexor = 1000.0 / 32;
                    }
                }

                if (reader.ReadToFollowing("WaitsLog"))			// IO row
                {
                    do
                    {
                        // Read moves from the WaitsLog start tag to its first child. The values
                        // are then read in exactly the order ExportToXml writes them, so a file
                        // with reordered elements fails to parse.
                        reader.Read();
                        // DT was written with InvariantCulture and is parsed back with it, so the
                        // round trip does not depend on the machine's culture.
                        DateTime dt = Convert.ToDateTime(reader.ReadElementContentAsString("DT", ""), CultureInfo.InvariantCulture);
                        // Same bounds as the SQL filter, lower inclusive and upper exclusive.
                        // ReadToFollowing passes over the rest of a skipped record.
                        if (dt < minValue || dt >= maxValue)
                            continue;

                        long cpu = (long)(reader.ReadElementContentAsLong("CPU", "") * multiplexor);
                        long locks = reader.ReadElementContentAsLong("Locks", "");
                        long reads = reader.ReadElementContentAsLong("Reads", "");
                        long writes = reader.ReadElementContentAsLong("Writes", "");
                        long network = reader.ReadElementContentAsLong("Network", "");
                        long phReads = reader.ReadElementContentAsLong("PhReads", "");
                        long phWrites = reader.ReadElementContentAsLong("PhWrites", "");
                        long lgReads = reader.ReadElementContentAsLong("LgReads", "");
                        result.Add(new Data.WaitsData(dt, cpu, locks, reads, writes, network, lgReads, phReads, phWrites));
                    }
                    while (reader.ReadToFollowing("WaitsLog"));
                }
            }
            return result;
        }

        /// <summary>
        /// Reads LockLOG from database.
        /// </summary>
        /// <param name="locksDeadlocks">Object to store read results.</param>
        /// <param name="minTime">The statistics that are before this data will be ignored.</param>
        /// <param name="maxTime">The statistics that are later this date will be ignored.</param>
        internal void GetLocks(Data.LocksDeadlocks locksDeadlocks, DateTime minTime, DateTime maxTime)
        {
            string whereClause = string.Empty;
            List<string> paramNames;
            List<object> paramValues;
            string sql;

            // Spans under 24.01 hours return each distinct timestamp with value 1. Longer spans,
            // including open-ended ones, are grouped by day.
            if ((maxTime - minTime).TotalHours < 24.01)
            {
                sql = MakeFilterSql("USE msdb SELECT DISTINCT DT AS DT, 1 AS Value FROM " + (_schemaSupport ? @"ZalbeMexLockLogger._ZalbeMex_DbTools_LockLog" : @"_ZalbeMex_DbTools_LockLog") + " %WHERE%", minTime, maxTime, ref whereClause, out paramNames, out paramValues);
            }
            else
            {
                // Style 104 turns the value into day.month.year text and back, which drops the
                // time of day. Three distinct lock times on one day give one row with Value 3.
                sql = MakeFilterSql("SELECT convert(datetime, convert(varchar(50), dt, 104), 104) AS DT, count(distinct DT) AS Value FROM " + (_schemaSupport ? @"ZalbeMexLockLogger._ZalbeMex_DbTools_LockLog" : @"_ZalbeMex_DbTools_LockLog") + " %WHERE% GROUP BY convert(datetime, convert(varchar(50), dt, 104), 104)", minTime, maxTime, ref whereClause, out paramNames, out paramValues);
            }
            DataTable data = DatabaseServices.ExecuteSql(_databaseConnection, sql, paramNames.ToArray(), paramValues.ToArray());
            foreach (DataRow row in data.Rows)
            {
                DateTime dt = (DateTime)row["DT"];
                // Convert.ToInt32 accepts both the literal 1 and the count column.
                locksDeadlocks.AddLock(dt, Convert.ToInt32(row["Value"]));
            }
        }

        /// <summary>
        /// Reads DEADLOCKLOG from server.
        /// </summary>
        /// <param name="minTime">The statistics that are before this data will be ignored.</param>
        /// <param name="maxTime">The statistics that are later this date will be ignored.</param>
        internal void GetDeadLocks(Data.LocksDeadlocks locksDeadlocks, DateTime minTime, DateTime maxTime)
        {
            string whereClause = string.Empty;
            List<string> paramNames;
            List<object> paramValues;
            string sql;
            // Same split as GetLocks; servers without schema support read a differently named
            // table.
            if ((maxTime - minTime).TotalHours < 24.01)
            {
                sql = MakeFilterSql("USE msdb SELECT DISTINCT DT AS DT, 1 AS Value FROM " + (_schemaSupport ? @"ZalbeMexLockLogger._ZalbeMex_DbTools_DeadlockLog" : @"_ZalbeMex_DbTools_DeadlockLog2000") + " %WHERE%", minTime, maxTime, ref whereClause, out paramNames, out paramValues);
            }
            else
            {
                sql = MakeFilterSql("SELECT convert(datetime, convert(varchar(50), dt, 104), 104) AS DT, count(distinct DT) AS Value FROM " + (_schemaSupport ? @"ZalbeMexLockLogger._ZalbeMex_DbTools_DeadlockLog" : @"_ZalbeMex_DbTools_DeadlockLog2000") + " %WHERE% GROUP BY convert(datetime, convert(varchar(50), dt, 104), 104)", minTime, maxTime, ref whereClause, out paramNames, out paramValues);
            }
            DataTable data = DatabaseServices.ExecuteSql(_databaseConnection, sql, paramNames.ToArray(), paramValues.ToArray());
            foreach (DataRow row in data.Rows)
            {
                DateTime dt = (DateTime)row["DT"];
                locksDeadlocks.AddDeadlock(dt, Convert.ToInt32(row["Value"]));
            }
        }

        internal Data.QueryStatDataCollection GetQueryStatData(DateTime minValue, DateTime maxValue)
        {
            Data.QueryStatDataCollection result;
            if (IsDataXML)
            {
                result = GetQueryStatDataFromXML(minValue, maxValue);
            }
            else
            {
                // In the light trial, query statistics older than 24 hours are deleted from the
                // server first; failures are ignored.
                if (Zalbemex.DbTools.Plugins.WaitsLogger.PluginFactory.IsLightTrial)
                {
                    // to prevent execution costly sql
                    try
                    {
                        DatabaseServices.ExecuteSql(_databaseConnection, PrepareScript(_sqlClearQueryStatDataLast24Hours));
                    }
                    catch { }
                }
                result = new Data.QueryStatDataCollection();

                string whereClause = string.Empty;
                List<string> paramNames;
                List<object> paramValues;

                // fix 52262
                DateTime newMinValue = minValue != DateTime.MinValue ? minValue.AddHours(-1) : minValue;
                // Same one-hour widening as the waits reader. The filter reaches both statements
                // of the batch because Replace substitutes every %WHERE%.
                string sql = MakeFilterSql(_sqlReadQueryStat, newMinValue, maxValue, ref whereClause, out paramNames, out paramValues);
                IDbConnection connection = null;
                using (IDataReader reader = DatabaseServices.ExecuteReader(_databaseConnection, sql, out connection, paramNames.ToArray(), paramValues.ToArray()))
                {
                    // Filled from the first result set: it maps the key from GetQueryIdByReader to
                    // the grouped query text, with NULL text stored as empty.
                    Dictionary<string, string> dictIdQuery = new Dictionary<string, string>();
                    while (reader.Read())
                    {
                        string query = reader.IsDBNull(reader.GetOrdinal("query")) ? string.Empty : reader.GetString(reader.GetOrdinal("query"));
                        string id = GetQueryIdByReader(reader);
                        dictIdQuery[id] = query;                        
                    }
                    // Moves to the per-sample rows. Each key there was grouped in the first set
                    // under the same filter, so the dictIdQuery lookup finds it.
                    reader.NextResult();
                    while (reader.Read())
                    {
                        string id = GetQueryIdByReader(reader);
                        string dbName = reader.IsDBNull(reader.GetOrdinal("db_name")) ? string.Empty : reader.GetString(reader.GetOrdinal("db_name"));
                        result.AddQueryStat(new Data.QueryStatData(
                            reader.GetDateTime(reader.GetOrdinal("DT")),
                            id,
                            reader.GetInt64(reader.GetOrdinal("execution_count")),
                            reader.GetInt64(reader.GetOrdinal("total_worker_time")),
                            reader.GetInt64(reader.GetOrdinal("total_physical_reads")),
                            reader.GetInt64(reader.GetOrdinal("total_logical_writes")),
                            reader.GetInt64(reader.GetOrdinal("total_logical_reads")),
                            reader.GetInt64(reader.GetOrdinal("total_elapsed_time")),
                            dictIdQuery[id],
                            dbName
                            ));
                    }
                    // ExecuteReader hands out the reader's connection, and it is closed here by
                    // hand.
                    reader.Close();                    
                    if (connection != null) connection.Close();
                }
            }

            // Runs for both sources after all samples have been added.
            result.CalculateQueryStatData();

            return result;
        }
        /// <summary>
        /// Key for one statement: uppercase hex of sql_handle, '|', hex of plan_handle, '|', start
        /// offset, '|', end offset. For example, sql_handle 0x02AB, plan_handle 0x06 and offsets 0
        /// and -1 give "02AB|06|0|-1". A NULL handle throws on the byte[] cast.
        /// </summary>
        string GetQueryIdByReader(IDataReader reader)
        {
            object sqlHandle = reader.GetValue(reader.GetOrdinal("sql_handle"));
            object planHandle = reader.GetValue(reader.GetOrdinal("plan_handle"));

            StringBuilder sb = new StringBuilder();
            foreach (byte ch in (byte[])sqlHandle)
            {
                sb.AppendFormat("{0:X2}", ch);
            }
            sb.Append('|');
            foreach (byte ch in (byte[])planHandle)
            {
                sb.AppendFormat("{0:X2}", ch);
            }
            sb.Append('|');
            sb.Append(reader.GetInt32(reader.GetOrdinal("statement_start_offset")));
            sb.Append('|');
            sb.Append(reader.GetInt32(reader.GetOrdinal("statement_end_offset")));
            return sb.ToString();
        }

        /// <summary>
        /// Give query stat request from sql server (Run on UI thread)
        /// </summary>
        internal string GetQueryStatWholeQuery(string queryID)
        {
            // The quoted token, quotes included, is replaced with @QueryId, so the id is sent as a
            // parameter; a null id is sent as an empty string.
            string sql = PrepareScript(_sqlReadQueryStatGetWholeQuery.Replace("'%QUERY_ID%'", "@QueryId"));
            DataTable data = DatabaseServices.ExecuteSql(_databaseConnection, sql, new string[] { "@QueryId" }, new object[] { queryID ?? string.Empty });
            // When no row matches, the result is an empty string.
            if (data.Rows.Count == 0)
                return "";
            return data.Rows[0][0].ToString();
        }

        private Data.QueryStatDataCollection GetQueryStatDataFromXML(DateTime minValue, DateTime maxValue)
        {
            // fix 52262
            if (minValue != DateTime.MinValue)
                minValue = minValue.AddHours(-1);

            Data.QueryStatDataCollection result = new Data.QueryStatDataCollection();
            Dictionary<string, string> dictIdQuery = new Dictionary<string, string>();
            Dictionary<string, string> dictIdWholeQuery = new Dictionary<string, string>();
                    
            // The file is read twice. The first pass maps each QueryID to its query and
            // whole-query text; the second reads the samples and looks both up, so a sample whose
            // QueryID has no list entry throws KeyNotFoundException.
            XmlReader reader = XmlReader.Create(FileName);
            string id;
            try
            {
                if (reader.ReadToFollowing("QueryStat_QueryList"))
                {
                    do
                    {
                        reader.Read();

                        // The three elements must come in this order, as ExportToXml writes them;
                        // a later entry with the same id overwrites the earlier text.
                        id = reader.ReadElementContentAsString("QueryID", "");
                        string query = reader.ReadElementContentAsString("Query", "");
                        string wholeQuery = reader.ReadElementContentAsString("WholeQuery", "");
                        dictIdQuery[id] = query;
                        dictIdWholeQuery[id] = wholeQuery;
                    }
                    while (reader.ReadToFollowing("QueryStat_QueryList"));
                }
            }
            finally
            {
                if (reader != null) reader.Dispose();
            }

            reader = XmlReader.Create(FileName);
            try
            {
                if (reader.ReadToFollowing("QueryStat_QueryStat"))
                {
                    do
                    {
                        reader.Read();
                        // Same date parsing and bounds as the waits file reader; skipped samples
                        // leave their other elements unread.
                        DateTime dt = Convert.ToDateTime(reader.ReadElementContentAsString("DT", ""), CultureInfo.InvariantCulture);
                        if (dt < minValue || dt >= maxValue)
                            continue;

                        id = reader.ReadElementContentAsString("QueryID", "");
                        long execution_count = reader.ReadElementContentAsLong("execution_count", "");
                        long total_worker_time = reader.ReadElementContentAsLong("total_worker_time", "");
                        long total_physical_reads = reader.ReadElementContentAsLong("total_physical_reads", "");
                        long total_logical_writes = reader.ReadElementContentAsLong("total_logical_writes", "");
                        long total_logical_reads = reader.ReadElementContentAsLong("total_logical_reads", "");
                        long total_elapsed_time = reader.ReadElementContentAsLong("total_elapsed_time", "");
                        string dbName = reader.ReadElementContentAsString("db_name", "");
                        // This overload also carries the whole-query text, which the server path
                        // leaves out.
                        result.AddQueryStat(new Data.QueryStatData(dt, id, execution_count, total_worker_time, total_physical_reads, total_logical_writes, total_logical_reads, total_elapsed_time, dictIdQuery[id], dictIdWholeQuery[id], dbName));
                    }
                    while (reader.ReadToFollowing("QueryStat_QueryStat"));
                }
            }
            finally
            {
                if (reader != null) reader.Dispose();
            }
            return result;    
        }

        internal Data.CustomData GetCustomData(DateTime minValue, DateTime maxValue, Data.CustomCounter[] counters)
        {
            if (IsDataXML)
            {
                return GetCustomDataFromXml(minValue, maxValue, counters);
            }
            else
            {
                // The limited edition and the light trial both trim the server's custom log to 24
                // hours before reading.
                if (Zalbemex.DbTools.Plugins.WaitsLogger.PluginFactory.IsLightTrial || Zalbemex.DbTools.Plugins.WaitsLogger.PluginFactory.ProductType == Zalbemex.DbTools.Plugins.WaitsLogger.PluginFactory.ProductTypeEnum.LimitedEdition)
                {
                    // to prevent execution costly sql
                    try
                    {
                        DatabaseServices.ExecuteSql(_databaseConnection, this.PrepareScript(_sqlClearCustomCountersLast24Hours));
                    }
                    catch { }
                }
                string whereClause = string.Empty;
                List<string> paramNames;
                List<object> paramValues;

                // fix 52262
                DateTime newMinValue = minValue != DateTime.MinValue ? minValue.AddHours(-1) : minValue;
                string sql = MakeFilterSql(_sqlReadCustomCounters, newMinValue, maxValue, ref whereClause, out paramNames, out paramValues);
                DataTable data = DatabaseServices.ExecuteSql(_databaseConnection, sql, paramNames.ToArray(), paramValues.ToArray());
 
                // Pivots log rows into one DataRow per timestamp, with a column per counter. The
                // row starts with DT = DateTime.MinValue as a sentinel that is never added, and a
                // new DT flushes the current row. For example, (10:00, 5, 3.0), (10:00, 7, 1.0),
                // (10:01, 5, 4.0) give two rows. Rows that share a DT must be adjacent in Id
                // order, or that timestamp appears twice.
                Data.CustomData result = new Data.CustomData(counters);
                DataRow row = result.NewRow();
                row["DT"] = DateTime.MinValue;
                foreach (DataRow dataRow in data.Rows)
                {
                    DateTime dt = (DateTime)dataRow["DT"];
                    if (dt != (DateTime)row["DT"])
                    {
                        if ((DateTime)row["DT"] > DateTime.MinValue)
                            result.AddRow(row);
                        row = result.NewRow();
                        row["DT"] = dt;
                    }
                    int counterID = (int)dataRow["CounterId"];
                    // Rows for counters that were not passed in are ignored. Type 'R' fills two
                    // columns, id_1 from Value and id_2 from Value2; every other type fills the
                    // column named by the id.
                    if (result.Counters.ContainsKey(counterID))
                    {
                        Data.CustomCounter counter = result.Counters[counterID];
                        if (counter.Type != 'R')
                            row[counterID.ToString()] = dataRow["Value"];
                        else
                        {
                            row[counterID.ToString() + "_1"] = dataRow["Value"];
                            row[counterID.ToString() + "_2"] = dataRow["Value2"];
                        }
                    }
                }
                // Flushes the last row; when no data rows were read, nothing is added.
                if ((DateTime)row["DT"] > DateTime.MinValue)
                    result.AddRow(row);
                result.CalculateCounters();
                return result;
            }
        }

        /// <summary>
        /// One spid and blocked pair with the time it was seen; immutable once built.
        /// </summary>
        private struct SlideData
        {
            public readonly int spid;
            public readonly int blocked;
            public readonly DateTime datetime;

            public SlideData(int spid, int blocked, DateTime datetime)
            {
                this.spid = spid;
                this.blocked = blocked;
                this.datetime = datetime;
            }
        }

        /// <summary>
        /// A list of such pairs under a fixed id.
        /// </summary>
        private class Slide
        {
            public readonly int id;
            public List<SlideData> data;

            public Slide(int _id)
            {
                this.id = _id;
                this.data = new List<SlideData>();
            }

            /// <summary>
            /// True when every pair in otherSlide has a pair in this slide with the same spid and
            /// blocked values, seen less than 2 × delay milliseconds apart; delay 500 allows up to
            /// 999 ms. An empty otherSlide gives false, and so does an empty this slide facing a
            /// non-empty one.
            /// </summary>
            public bool Contain(Slide otherSlide, int delay)
            {
                if (otherSlide.data.Count == 0) return false;
                bool containPair;
                foreach (SlideData otherData in otherSlide.data)
                {
                    containPair = false;
                    foreach (SlideData data in this.data)
                    {
                        if (data.spid == otherData.spid && data.blocked == otherData.blocked)
                        {
                            TimeSpan diff = new TimeSpan(Math.Abs(data.datetime.Ticks - otherData.datetime.Ticks));
                            if (diff.TotalMilliseconds < delay * 2)
                            {
                                containPair = true;
                                break;
                            }                            
                        }
                    }
                    if (!containPair) return false;
                }
                return true;

            }
        }

        private Data.CustomData GetCustomDataFromXml(DateTime minValue, DateTime maxValue, Data.CustomCounter[] counters)
        {
            // fix 52262
            if (minValue != DateTime.MinValue)
                minValue = minValue.AddHours(-1);

            // Same pivot and sentinel row as GetCustomData, with values parsed using
            // InvariantCulture to match the export.
            Data.CustomData result = new Data.CustomData(counters);            
            DataRow row = result.NewRow();
            row["DT"] = DateTime.MinValue;
            using (XmlReader reader = XmlReader.Create(FileName))
            {                
                if (reader.ReadToFollowing("CustomLog"))			// IO row
                {
                    do
                    {
                        reader.Read();
                        DateTime dt = Convert.ToDateTime(reader.ReadElementContentAsString("DT", ""), CultureInfo.InvariantCulture);
                        if (dt < minValue || dt >= maxValue)
                            continue;
                        if (dt != (DateTime)row["DT"])
                        {
                            if ((DateTime)row["DT"] > DateTime.MinValue)
                                result.AddRow(row);
                            row = result.NewRow();
                            row["DT"] = dt;
                        }
                        // CounterId is read only after the date test. For an unknown counter the
                        // Value elements stay unread, and ReadToFollowing skips them.
                        int counterID = reader.ReadElementContentAsInt("CounterId", "");
                        if (result.Counters.ContainsKey(counterID))
                        {
                            Data.CustomCounter counter = result.Counters[counterID];
                            string valString = reader.ReadElementContentAsString("Value", "");
                            if (counter.Type != 'R')                            
                                row[counterID.ToString()] = Double.Parse(valString, CultureInfo.InvariantCulture);
                            else
                            {
                                row[counterID.ToString() + "_1"] = Double.Parse(valString, CultureInfo.InvariantCulture);
                                // Value2 follows Value in the file, as ExportToXml writes it, and
                                // is parsed only for type 'R'.
                                valString = reader.ReadElementContentAsString("Value2", "");
                                row[counterID.ToString() + "_2"] = Double.Parse(valString, CultureInfo.InvariantCulture);
                            }
                        }
                    }
                    while (reader.ReadToFollowing("CustomLog"));
                }
            }
            if ((DateTime)row["DT"] > DateTime.MinValue)
                result.AddRow(row);
            
            result.CalculateCounters();

            return result;
        }

        #region some members (many functions are still inside Plugin class)

        /// <summary>
        /// Creates a SqlConnection from a stored connection.
        /// </summary>
        /// <returns>Returns an object that creates and initializes an instance of the SqlConnection class.</returns>
        internal SqlConnection CreateNativeConnection()
        {
            // Returns an already opened connection built from _databaseConnection; the caller owns
            // it and must close it.
            SqlConnection result = new SqlConnection(DatabaseServices.GetConnectionString(this._databaseConnection));
            result.Open();
            return result;
        }

        internal Dictionary<string, double> Aggregations
        {
            get { return _aggregations; }
        }

        internal PluginControl PluginControlInstance
        {
            get { return _instance; }
            set { _instance = value; }
        }

        internal DateTime GetInstallationDateTime()
        {
            // Reads only from a live, installed server and otherwise returns DateTime.MinValue.
            // Unlike the GetMax* methods, a failing query or parse is not caught here, and
            // DateTime.Parse uses the current culture.
            if (this.FileName == string.Empty && IsPluginInstalled())
            {
                string sql = PrepareScript(@"USE msdb EXEC %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_GetInstallationData");
                DataTable table = DatabaseServices.ExecuteSql(_databaseConnection, sql);
                return DateTime.Parse(table.Rows[0]["StartTime"].ToString());
            }
            else
                return DateTime.MinValue;                        
        }

        internal int GetMaxTopQuery()
        {
            // Each call repeats the installed check and the procedure call. Any failure returns
            // MAX_TOP_QUERY, as file mode does; the two methods that follow work the same way with
            // their own defaults.
            if (this.FileName == string.Empty && IsPluginInstalled())
            {
                try
                {
                    string sql = PrepareScript(@"USE msdb EXEC %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_GetInstallationData");
                    DataTable table = DatabaseServices.ExecuteSql(_databaseConnection, sql);
                    return int.Parse(table.Rows[0]["MaxTopQuery"].ToString());
                }
                catch { return MAX_TOP_QUERY; }
            }
            else
                return MAX_TOP_QUERY;            
        }
        internal int GetMaxLenQuery()
        {
            if (this.FileName == string.Empty && IsPluginInstalled())
            {
                try
                {
                    string sql = PrepareScript(@"USE msdb EXEC %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_GetInstallationData");
                    DataTable table = DatabaseServices.ExecuteSql(_databaseConnection, sql);
                    return int.Parse(table.Rows[0]["MaxLenQuery"].ToString());
                }
                catch { return MAX_LEN_QUERY; }
            }
            else
                return MAX_LEN_QUERY;
        }
        internal int GetMaxSizeQueryTable()
        {
            if (this.FileName == string.Empty && IsPluginInstalled())
            {
                try
                {
                    string sql = PrepareScript(@"USE msdb EXEC %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_GetInstallationData");
                    DataTable table = DatabaseServices.ExecuteSql(_databaseConnection, sql);
                    return int.Parse(table.Rows[0]["MaxSizeQueryTable"].ToString());
                }
                catch { return MAX_SIZE_QUERY_TABLE; }
            }
            else
                return MAX_SIZE_QUERY_TABLE;
        }

        internal bool GetQueryEnabled()
        {
            // Both flag readers fall back to true in file mode and on any failure.
            if (this.FileName == string.Empty && IsPluginInstalled())
            {
                try
                {
                    string sql = PrepareScript(@"USE msdb EXEC %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_GetInstallationData");
                    DataTable table = DatabaseServices.ExecuteSql(_databaseConnection, sql);
                    return int.Parse(table.Rows[0]["QueryEnabled"].ToString()) == 1;
                }
                catch { return true; }
            }
            else
                return true;
        }

        internal bool GetCpuDbEnabled()
        {
            if (this.FileName == string.Empty && IsPluginInstalled())
            {
                try
                {
                    string sql = PrepareScript(@"USE msdb EXEC %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_GetInstallationData");
                    DataTable table = DatabaseServices.ExecuteSql(_databaseConnection, sql);
                    return int.Parse(table.Rows[0]["CpuDbEnabled"].ToString()) == 1;
                }
                catch { return true; }
            }
            else
                return true;
        }

        internal void CheckLicense()
        {            
        }

        private void ChangeGetInstallationData(DateTime installData, int maxTopQuery, int maxLenQuery, int maxSizeQueryTable, bool QueryEnabled, bool CpuDbEnabled)
        {
            // Re-creates only the GetInstallationData procedure. It fills the common script's
            // tokens, finds the first batch that names the procedure, runs it with CREATE
            // PROCEDURE changed to ALTER PROCEDURE, and stops. If no batch names it, nothing runs.
            Regex newLine = new Regex("^GO", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            string sql = Scripts.InstallCommonObjects;
            // The installation time read earlier is substituted back in, so only the limits and
            // flags change.
            sql = SetCommonParameters(sql, installData, maxTopQuery, maxLenQuery, maxSizeQueryTable, QueryEnabled, CpuDbEnabled);

            sql = this.PrepareScript(sql);
            string[] statements = newLine.Split(sql);
            using (IDbCommand command = new SqlCommand())
            using (command.Connection = this.CreateNativeConnection())
            {
                foreach (string sqlStatement in statements)
                {
                    if (sqlStatement.Length > 0)
                    {
                        if (sqlStatement.Contains("_ZalbeMex_DbTools_WaitsLogger_GetInstallationData"))
                        {
                            command.CommandType = CommandType.Text;
                            command.CommandText = sqlStatement.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
                            command.ExecuteNonQuery();
                            break;
                        }
                    }
                }
                command.Connection.Close();
            }
        }

        /// <summary>
        /// Stops the monitor, rewrites the stored settings, then restarts the monitor, in that
        /// order. GetInstallationDateTime runs before the ALTER so the original time is reused.
        /// Errors from the ALTER propagate, while StartMonitor's script errors land in Exceptions.
        /// </summary>
        internal void ChangeServerSettings(int maxTopQuery, int maxLenQuery, int maxSizeQueryTable, bool QueryEnabled, bool CpuDbEnabled)
        {
            // stop monitor
            ExecuteSqlStatements(Scripts.StopMonitor, string.Empty);
            // change all parameters except installation data
            ChangeGetInstallationData(GetInstallationDateTime(), maxTopQuery, maxLenQuery, maxSizeQueryTable, QueryEnabled, CpuDbEnabled);
            // start monitor with new parameters
            this.StartMonitor(maxTopQuery, maxLenQuery, maxSizeQueryTable, QueryEnabled, CpuDbEnabled);
        }

        /// <summary>
        /// Fills the install-time tokens. The date is written as yyyy-MM-ddTHH:mm:ss with quoted
        /// separators, so culture does not change it; numbers are plain integers and flags are 1 or
        /// 0. For example, maxTopQuery 100 and QueryEnabled false give "100" and "0".
        /// </summary>
        private static string SetCommonParameters(string installScript, DateTime dt, int maxTopQuery, int maxLenQuery, int maxSizeQueryTable, bool QueryEnabled, bool CpuDbEnabled)
        {
            installScript = installScript.Replace("%INSTALLATION_DATETIME%", dt.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss"));
            installScript = installScript.Replace("%MAX_TOP_QUERY%", maxTopQuery.ToString());
            installScript = installScript.Replace("%MAX_LEN_QUERY%", maxLenQuery.ToString());
            installScript = installScript.Replace("%MAX_SIZE_QUERY_TABLE%", maxSizeQueryTable.ToString());
            installScript = installScript.Replace("%QUERY_ENABLED%", QueryEnabled ? "1" : "0");
            installScript = installScript.Replace("%CPU_DB_ENABLED%", CpuDbEnabled ? "1" : "0");
            return installScript;
        }
        #endregion

        internal RecentConnection DatabaseConnection
        {
            get { return _databaseConnection; }
        }

        internal void ClearHistory(DateTime clearBefore)
        {
            // Deletes rows older than clearBefore from the waits, custom and per-database logs in
            // one batch.
            DatabaseServices.ExecuteSql(_databaseConnection, this.PrepareScript(_sqlClearHistory), new string[] { "@DT" }, new object[] { clearBefore });
        }

        internal DateTime GetServerDateTime()
        {
            // Without a connection, local time is returned.
            if (_databaseConnection == null)
                return DateTime.Now;
            
            DataTable table = DatabaseServices.ExecuteSql(_databaseConnection, this.PrepareScript(_sqlGetDate));
            return (DateTime)table.Rows[0][0];
        }

        /// <summary>
        /// Writes an IOdata document in the element order the file-mode readers expect: Info,
        /// Counters, WaitsLogs and CustomLogs, then per-database data for non-limited editions, and
        /// query statistics when the server supports schemas. Dates use InvariantCulture to match
        /// the parsers.
        /// </summary>
        internal void ExportToXml(string fileName)
        {
            using (XmlWriter xml = XmlWriter.Create(fileName))
            {
                #region Info
                xml.WriteStartElement("IOdata");
                xml.WriteStartElement("Info");
                // LoadFile reads SQLVersion back to set _schemaSupport for the file.
                xml.WriteElementString("SQLVersion", DatabaseServices.GetServerVersion(Connection).ToString());
                xml.WriteElementString("ProductVersion", Assembly.GetExecutingAssembly().GetName().Version.ToString());
                DataTable tableVersion = DatabaseServices.ExecuteSql(_databaseConnection, this.PrepareScript("EXEC %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_GetVersion"));
                xml.WriteElementString("LoggerVersion", tableVersion.Rows[0][0].ToString());
                // StartTime is DateTime.MinValue when GetInstallationDateTime finds no
                // installation.
                xml.WriteElementString("StartTime", this.GetInstallationDateTime().ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss")); 
                xml.WriteEndElement();
                #endregion

                #region Counters
                xml.WriteStartElement("Counters");
                IDbConnection readerConnection;
                // Each reader brings its own connection through the out parameter, which is closed
                // by hand after the rows are written. These readers use Connection and rely on the
                // USE msdb prefix.
                using (IDataReader reader = DatabaseServices.ExecuteReader(Connection, PrepareScript("USE msdb SELECT * FROM %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_CustomCounters ORDER BY Name"), out readerConnection))
                {
                    while (reader.Read())
                    {
                        xml.WriteStartElement("Counter");
                        xml.WriteElementString("Id", reader.GetValue(reader.GetOrdinal("Id")).ToString());
                        xml.WriteElementString("Name", reader.GetValue(reader.GetOrdinal("Name")).ToString());
                        xml.WriteElementString("Tooltip", reader.GetValue(reader.GetOrdinal("Tooltip")).ToString());
                        xml.WriteElementString("DailyCalculate", reader.GetValue(reader.GetOrdinal("DailyCalculate")).ToString());
                        xml.WriteElementString("Flags", reader.GetValue(reader.GetOrdinal("Flags")).ToString());
                        xml.WriteElementString("Sqlbody", reader.GetValue(reader.GetOrdinal("Sqlbody")).ToString());
                        xml.WriteElementString("Type", reader.GetValue(reader.GetOrdinal("Type")).ToString());
                        xml.WriteElementString("IsActive", reader.GetValue(reader.GetOrdinal("IsActive")).ToString());
                        xml.WriteElementString("IsShowGraph", reader.GetValue(reader.GetOrdinal("IsShowGraph")).ToString());
                        xml.WriteEndElement();
                    }
                    reader.Close();
                    if (readerConnection != null) readerConnection.Close();
                }
                xml.WriteEndElement();
                #endregion

                #region WaitsLogs
                xml.WriteStartElement("WaitsLogs");
                using (IDataReader reader = DatabaseServices.ExecuteReader(Connection,
                    PrepareScript("USE msdb SELECT DT, CPU, Locks, Reads, Writes, Network, PhReads, PhWrites, ISNULL(LgReads, 0) AS LgReads FROM %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_WaitsLog ORDER BY Id"), out readerConnection))
                {
                    while (reader.Read())
                    {
                        xml.WriteStartElement("WaitsLog");
                        xml.WriteElementString("DT", Convert.ToString(reader.GetDateTime(reader.GetOrdinal("DT")), CultureInfo.InvariantCulture));
                        xml.WriteElementString("CPU", reader.GetValue(reader.GetOrdinal("CPU")).ToString());
                        xml.WriteElementString("Locks", reader.GetValue(reader.GetOrdinal("Locks")).ToString());
                        xml.WriteElementString("Reads", reader.GetValue(reader.GetOrdinal("Reads")).ToString());
                        xml.WriteElementString("Writes", reader.GetValue(reader.GetOrdinal("Writes")).ToString());
                        xml.WriteElementString("Network", reader.GetValue(reader.GetOrdinal("Network")).ToString());
                        xml.WriteElementString("PhReads", reader.GetValue(reader.GetOrdinal("PhReads")).ToString());
                        xml.WriteElementString("PhWrites", reader.GetValue(reader.GetOrdinal("PhWrites")).ToString());
                        xml.WriteElementString("LgReads", reader.GetValue(reader.GetOrdinal("LgReads")).ToString());
                        xml.WriteEndElement();
                    }
                    reader.Close();
                    if (readerConnection != null) readerConnection.Close();
                }
                xml.WriteEndElement();
                #endregion

                #region CustomLogs
                xml.WriteStartElement("CustomLogs");
                using (IDataReader reader = DatabaseServices.ExecuteReader(Connection,
                    PrepareScript("USE msdb SELECT * FROM %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_CustomLog ORDER BY Id"), out readerConnection))
                {
                    while (reader.Read())
                    {
                        xml.WriteStartElement("CustomLog");
                        xml.WriteElementString("DT", Convert.ToString(reader.GetDateTime(reader.GetOrdinal("DT")), CultureInfo.InvariantCulture));
                        xml.WriteElementString("CounterId", reader.GetValue(reader.GetOrdinal("CounterId")).ToString());
                        xml.WriteElementString("Value", Convert.ToString(reader.GetValue(reader.GetOrdinal("Value")), CultureInfo.InvariantCulture));
                        // Value2 is written for every row, and is empty when NULL.
                        xml.WriteElementString("Value2", Convert.ToString(reader.GetValue(reader.GetOrdinal("Value2")), CultureInfo.InvariantCulture));
                        xml.WriteEndElement();
                    }
                    reader.Close();
                    if (readerConnection != null) readerConnection.Close();
                }
                xml.WriteEndElement();
                #endregion

                #region WaitsDB
                //limited does not have WaitsDB
                if (Zalbemex.DbTools.Plugins.WaitsLogger.PluginFactory.ProductType != Zalbemex.DbTools.Plugins.WaitsLogger.PluginFactory.ProductTypeEnum.LimitedEdition)
                {
                    xml.WriteStartElement("WaitsDBLog_DbLists");
                    using (IDataReader reader = DatabaseServices.ExecuteReader(Connection,
                        PrepareScript("USE msdb SELECT DISTINCT DbName FROM %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_WaitsDBLog ORDER BY DbName"), out readerConnection))
                    {
                        while (reader.Read())
                        {
                            xml.WriteStartElement("WaitsDBLog_DbList");
                            xml.WriteElementString("DbName", reader.GetValue(reader.GetOrdinal("DbName")).ToString());
                            xml.WriteEndElement();
                        }
                        reader.Close();
                        if (readerConnection != null) readerConnection.Close();
                    }
                    xml.WriteEndElement();

                    xml.WriteStartElement("WaitsDBLogs");
                    using (IDataReader reader = DatabaseServices.ExecuteReader(Connection,
                        PrepareScript("USE msdb SELECT * FROM %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_WaitsDBLog ORDER BY Id"), out readerConnection))
                    {
                        while (reader.Read())
                        {
                            xml.WriteStartElement("WaitsDBLog");
                            xml.WriteElementString("DT", Convert.ToString(reader.GetDateTime(reader.GetOrdinal("DT")), CultureInfo.InvariantCulture));                            
                            xml.WriteElementString("DbName", reader.GetValue(reader.GetOrdinal("DbName")).ToString());
                            xml.WriteElementString("FileId", reader.GetValue(reader.GetOrdinal("FileId")).ToString());
                            xml.WriteElementString("CPU", reader.GetValue(reader.GetOrdinal("CPU")).ToString());
                            xml.WriteElementString("PhReads", reader.GetValue(reader.GetOrdinal("PhReads")).ToString());
                            xml.WriteElementString("PhWrites", reader.GetValue(reader.GetOrdinal("PhWrites")).ToString());
                            xml.WriteElementString("IoStallReadMS", reader.GetValue(reader.GetOrdinal("IoStallReadMS")).ToString());
                            xml.WriteElementString("IoStallWriteMS", reader.GetValue(reader.GetOrdinal("IoStallWriteMS")).ToString());
                            xml.WriteElementString("IoStallMS", reader.GetValue(reader.GetOrdinal("IoStallMS")).ToString());
                            xml.WriteEndElement();
                        }
                        reader.Close();
                        if (readerConnection != null) readerConnection.Close();
                    }
                    xml.WriteEndElement();

                    // Only schema-capable servers export query statistics; the batch's two result
                    // sets become QueryStat_QueryLists and QueryStat_QueryStats.
                    if (IsSchemaSupport)
                    {
                        using (IDataReader reader = DatabaseServices.ExecuteReader(Connection,
                                PrepareScript(_sqlReadQueryStatWithWholeQuery.Replace("%WHERE%", "")), out readerConnection))
                        {
                            xml.WriteStartElement("QueryStat_QueryLists");
                            while (reader.Read())
                            {
                                string query = reader.IsDBNull(reader.GetOrdinal("query")) ? string.Empty : reader.GetString(reader.GetOrdinal("query"));
                                string whole_query = reader.IsDBNull(reader.GetOrdinal("whole_query")) ? string.Empty : reader.GetString(reader.GetOrdinal("whole_query"));
                                string id = GetQueryIdByReader(reader);
                                xml.WriteStartElement("QueryStat_QueryList");
                                xml.WriteElementString("QueryID", id);
                                // Text is passed through RemoveInvalidChars because XML 1.0 does
                                // not allow most control characters, and XmlWriter throws on them
                                // by default.
                                xml.WriteElementString("Query", RemoveInvalidChars(query));
                                xml.WriteElementString("WholeQuery", RemoveInvalidChars(whole_query));                                
                                xml.WriteEndElement();
                            }
                            xml.WriteEndElement();
                            // Moves to the second statement's per-sample rows.
                            reader.NextResult();
                            xml.WriteStartElement("QueryStat_QueryStats");
                            while (reader.Read())
                            {
                                string id = GetQueryIdByReader(reader);
                                string dbName = reader.IsDBNull(reader.GetOrdinal("db_name")) ? string.Empty : reader.GetString(reader.GetOrdinal("db_name"));

                                xml.WriteStartElement("QueryStat_QueryStat");
                                xml.WriteElementString("DT", Convert.ToString(reader.GetDateTime(reader.GetOrdinal("DT")), CultureInfo.InvariantCulture));
                                xml.WriteElementString("QueryID", id);
                                xml.WriteElementString("execution_count", reader.GetValue(reader.GetOrdinal("execution_count")).ToString());
                                xml.WriteElementString("total_worker_time", reader.GetValue(reader.GetOrdinal("total_worker_time")).ToString());
                                xml.WriteElementString("total_physical_reads", reader.GetValue(reader.GetOrdinal("total_physical_reads")).ToString());
                                xml.WriteElementString("total_logical_writes", reader.GetValue(reader.GetOrdinal("total_logical_writes")).ToString());
                                xml.WriteElementString("total_logical_reads", reader.GetValue(reader.GetOrdinal("total_logical_reads")).ToString());
                                xml.WriteElementString("total_elapsed_time", reader.GetValue(reader.GetOrdinal("total_elapsed_time")).ToString());
                                xml.WriteElementString("db_name", RemoveInvalidChars(dbName));
                                xml.WriteEndElement();
                            }
                            xml.WriteEndElement();
                            reader.Close();
                            if (readerConnection != null) readerConnection.Close();
                        }
                    }
                }
                #endregion

                xml.WriteEndElement();
                // Flush ensures the closed root element reaches the file before the writer is
                // disposed.
                xml.Flush();                
            }
        }

        /// <summary>
        /// Keeps the length: each character below space except \n and \r becomes a space, so "a\tb"
        /// becomes "a b".
        /// </summary>
        string RemoveInvalidChars(string s)
        {
            StringBuilder sb = new StringBuilder(s.Length);
            foreach (char ch in s)
            {
                if (ch >= ' ' || ch == '\n' || ch == '\r')
                    sb.Append(ch);
                else
                    sb.Append(' ');
            }
            return sb.ToString();
        }

        internal void LoadFile(string fileName)
        {
            CheckLicense();
            // A non-empty FileName makes IsPluginInstalled return true and makes the
            // installation-data readers return their defaults.
            FileName = fileName;
            // Nothing on a server can be changed from a file, so the file-mode branches apply.
            ReadOnlyMode = false;
            using (XmlReader reader = XmlReader.Create(FileName))
            {
                // Version 9 or higher means schema support, as for a live server; a file without
                // SQLVersion keeps the current value.
                if (reader.ReadToFollowing("SQLVersion"))
                    _schemaSupport = reader.ReadElementContentAsInt("SQLVersion", "") >= 9;                
            }
            // The charts are shown directly, without the version checks used for a server.
            PluginControlInstance.SelectedPage = PluginPage.Chart;

        }
        internal List<Data.WaitsData> GetWaitsMonitorDataOnline()
        {
            // Copies each sample so that CalculateWaitsMonitorData, which rewrites and removes
            // records in place, leaves _onlineData cumulative for the next call. The casts match
            // the constructor's long parameters.
            List<Data.WaitsData> result = new List<Data.WaitsData>();
            foreach (Data.WaitsData data in _onlineData)
            {
                result.Add(new Data.WaitsData(
                    data.DT,
                    (long)data.CPU,
                    (long)data.Locks,
                    (long)data.Reads,
                    (long)data.Writes,
                    (long)data.Network,
                    (long)data.LgReads,
                    (long)data.PhReads,
                    (long)data.PhWrites
                    ));
            }
            CalculateWaitsMonitorData(result);
            return result;
        }

        internal void ResetOnlineStatistics()
        {
            // A new list, so the next online chart starts with no history.
            _onlineData = new List<Data.WaitsData>();
        }

        internal void ReadOnlineStatistics()
        {
            // The script runs as it is, without PrepareScript. Only the first row is used, and an
            // empty result adds nothing.
            DataTable table = DatabaseServices.ExecuteSql(_databaseConnection, Scripts.GetOnlineStatistics);            
            if (table.Rows.Count > 0)
            {
                DataRow row = table.Rows[0];
                _onlineData.Add(new Data.WaitsData(
                    (DateTime)row["DT"],
                    Convert.ToInt64(row["CPU"]),
                    Convert.ToInt64(row["Locks"]),
                    Convert.ToInt64(row["Reads"]),
                    Convert.ToInt64(row["Writes"]),
                    Convert.ToInt64(row["Network"]),
                    Convert.ToInt64(row["LgReads"]),
                    Convert.ToInt64(row["PhReads"]),
                    Convert.ToInt64(row["PhWrites"])                    
                    ));
            }
            if (_onlineData.Count > 0)
            {
                // Samples more than HistoryOnlineGraphics seconds older than the newest one are
                // dropped. With 300 and a newest sample at 10:05:00, a 09:59:59 sample goes and a
                // 10:00:00 sample stays.
                DateTime dtMax = _onlineData[_onlineData.Count - 1].DT;
                for (int index = _onlineData.Count - 1; index >= 0; --index)
                {
                    if ((dtMax - _onlineData[index].DT).TotalSeconds > WaitsLoggerSettings.Default.HistoryOnlineGraphics)
                        _onlineData.RemoveAt(index);
                }
            }
        }

        internal List<string> GetListDbFromStatistic()
        {
            List<string> result = new List<string>();
            if (IsDataXML)
            {
                using (XmlReader reader = XmlReader.Create(FileName))
                {                    
                    // File mode returns the names in the order they were exported.
                    if (reader.ReadToFollowing("WaitsDBLog_DbList"))			// IO row
                    {
                        do
                        {
                            reader.Read();                            
                            result.Add(reader.ReadElementContentAsString("DbName", ""));
                        }
                        while (reader.ReadToFollowing("WaitsDBLog_DbList"));
                    }
                }
            }
            else
            {
                string sql = PrepareScript(_sqlGetDbListFromStatistic);
                DataTable data = DatabaseServices.ExecuteSql(_databaseConnection, sql);
                foreach (DataRow row in data.Rows)
                {
                    // NULL names become "[Unknown]", the same label GetDatabasesData uses in
                    // column names.
                    result.Add(row.IsNull("DbName") ? "[Unknown]" : (string)row["DbName"]);
                }
            }
            return result;
        }

        internal List<Data.WaitsData> GetWaitsMonitorDataByDb(DateTime minValue, DateTime maxValue, string dbName)
        {
            List<Data.WaitsData> result;
            if (IsDataXML)
            {
                result = GetWaitsMonitorDataByDbFromXML(minValue, maxValue, dbName);
            }
            else
            {
                if (Zalbemex.DbTools.Plugins.WaitsLogger.PluginFactory.IsLightTrial)
                {
                    // to prevent execution costly sql
                    try
                    {
                        DatabaseServices.ExecuteSql(_databaseConnection, PrepareScript(_sqlClearWaitsDataByDbLast24Hours));
                    }
                    catch { }
                }
                result = new List<Data.WaitsData>();
   
                string whereClause = string.Empty;
                List<string> paramNames;
                List<object> paramValues;

                // fix 52262
                DateTime newMinValue = minValue != DateTime.MinValue ? minValue.AddHours(-1) : minValue;
                // The DbName filter is already in the SQL, so the date bounds are joined with AND,
                // and @DbName is added after the date parameters.
                string sql = MakeAndFilterSql(_sqlReadWaitsByDb, newMinValue, maxValue, ref whereClause, out paramNames, out paramValues);                
                paramNames.Add("@DbName");
                paramValues.Add(dbName);
                DataTable data = DatabaseServices.ExecuteSql(_databaseConnection, sql, paramNames.ToArray(), paramValues.ToArray());
                // CPU is summed into a running total across rows, while the other values are
                // passed per row; the result still goes through CalculateWaitsMonitorData.
                long cpu = 0;
                foreach (DataRow row in data.Rows)
                {
                    cpu += (long)row["CPU"];
                    result.Add(new Data.WaitsDataDb(
                        (DateTime)row["DT"],
                        cpu,
                        (long)row["IoStallMS"],
                        0,
                        (long)row["PhReads"],
                        (long)row["PhWrites"]
                        ));
                }
            }

            CalculateWaitsMonitorData(result);

            return result;
        }
        private List<Data.WaitsData> GetWaitsMonitorDataByDbFromXML(DateTime minValue, DateTime maxValue, string dbName)
        {
            // fix 52262
            if (minValue != DateTime.MinValue)
                minValue = minValue.AddHours(-1);

            List<Data.WaitsData> result = new List<Data.WaitsData>();
            using (XmlReader reader = XmlReader.Create(FileName))
            {
                if (reader.ReadToFollowing("WaitsDBLog"))			// IO row
                {
                    // CPU keeps accumulating across timestamps, while phReads, phWrites and waitRW
                    // restart at 0 for each new timestamp and sum the file rows of that timestamp.
                    // For example, two files at 10:00 with PhReads 3 and 4 give one record with 7.
                    long cpu = 0;
                    long phReads = 0;
                    long phWrites = 0;
                    long waitRW = 0;
                    DateTime lastDt = DateTime.MinValue; 
                    
                    do
                    {
                        reader.Read();
                        DateTime dt = Convert.ToDateTime(reader.ReadElementContentAsString("DT", ""), CultureInfo.InvariantCulture);                        
                        if (dt < minValue || dt >= maxValue)
                            continue;

                        string curDbName = reader.ReadElementContentAsString("DbName", "");
                        // Rows outside the range or for other databases are skipped before they
                        // can start or flush a record.
                        if (curDbName != dbName)
                            continue;

                        // A new timestamp flushes the record of the previous one; the MinValue
                        // start value is never flushed.
                        if (dt != lastDt)
                        {
                            if (lastDt != DateTime.MinValue)
                            {
                                result.Add(new Data.WaitsDataDb(
                                    lastDt,
                                    cpu,
                                    waitRW,
                                    0,
                                    phReads,
                                    phWrites
                                    ));
                            }
                            lastDt = dt;
                            phReads = 0;
                            phWrites = 0;
                            waitRW = 0;
                        }

                        // FileId, IoStallReadMS and IoStallWriteMS are read only to move past
                        // them, since the reads must follow the export's element order.
                        long dbFileID = reader.ReadElementContentAsLong("FileId", "");
                        cpu += reader.ReadElementContentAsLong("CPU", "");
                        phReads += reader.ReadElementContentAsLong("PhReads", "");
                        phWrites += reader.ReadElementContentAsLong("PhWrites", "");
                        long ioStallReadMS = reader.ReadElementContentAsLong("IoStallReadMS", "");
                        long ioStallWriteMS = reader.ReadElementContentAsLong("IoStallWriteMS", "");
                        waitRW += reader.ReadElementContentAsLong("IoStallMS", "");
                    }
                    while (reader.ReadToFollowing("WaitsDBLog"));
                    // Flushes the last timestamp's record.
                    if (lastDt != DateTime.MinValue)
                    {
                        result.Add(new Data.WaitsDataDb(
                            lastDt,
                            cpu,
                            waitRW,
                            0,
                            phReads,
                            phWrites
                            ));
                    }
                }
            }
            return result;
        }

        internal Data.DatabasesData GetDatabasesData(DateTime minValue, DateTime maxValue)
        {
            // The database names come from GetListDbFromStatistic and are passed to DatabasesData;
            // the columns below are named as database name plus a suffix, e.g. master_CPU.
            List<string> databases = GetListDbFromStatistic();
            Data.DatabasesData result = new Data.DatabasesData(databases);
            if (IsDataXML)
            {
                GetDatabasesDataFromXML(minValue, maxValue, result);
            }
            else
            {
                string whereClause = string.Empty;
                List<string> paramNames;
                List<object> paramValues;

                // fix 52262
                DateTime newMinValue = minValue != DateTime.MinValue ? minValue.AddHours(-1) : minValue;
                string sql = MakeFilterSql(_sqlReadWaitsByDbAll, newMinValue, maxValue, ref whereClause, out paramNames, out paramValues);
                DataTable data = DatabaseServices.ExecuteSql(_databaseConnection, sql, paramNames.ToArray(), paramValues.ToArray());

                // Same sentinel pivot as GetCustomData: one row per DT, with six columns per
                // database.
                DataRow row = result.NewRow();
                row["DT"] = DateTime.MinValue;
                foreach (DataRow dataRow in data.Rows)
                {
                    DateTime dt = (DateTime)dataRow["DT"];
                    if (dt != (DateTime)row["DT"])
                    {
                        if ((DateTime)row["DT"] > DateTime.MinValue)
                            result.AddRow(row);
                        row = result.NewRow();
                        row["DT"] = dt;
                    }
                    string dbName = dataRow.IsNull("DbName") ? "[Unknown]" : (string)dataRow["DbName"];
                    row[dbName + "_CPU"] = dataRow["CPU"];
                    row[dbName + "_PhReads"] = dataRow["PhReads"];
                    row[dbName + "_PhWrites"] = dataRow["PhWrites"];
                    row[dbName + "_WaitReads"] = dataRow["IoStallReadMS"];
                    row[dbName + "_WaitWrites"] = dataRow["IoStallWriteMS"];
                    row[dbName + "_WaitRW"] = dataRow["IoStallMS"];
                }
                if ((DateTime)row["DT"] > DateTime.MinValue)
                    result.AddRow(row);
            }

            // Runs for both sources after all rows have been added.
            result.CalculateDifference();

            return result;
        }

        private void GetDatabasesDataFromXML(DateTime minValue, DateTime maxValue, Data.DatabasesData result)
        {
            // fix 52262
            if (minValue != DateTime.MinValue)
                minValue = minValue.AddHours(-1);

            using (XmlReader reader = XmlReader.Create(FileName))
            {
                if (reader.ReadToFollowing("WaitsDBLog"))			// IO row
                {
                    // File mode rebuilds the per-DT rows from individual file records instead of
                    // the server's summed rows.
                    DataRow row = result.NewRow();
                    row["DT"] = DateTime.MinValue;
                    do
                    {
                        reader.Read();
                        DateTime dt = Convert.ToDateTime(reader.ReadElementContentAsString("DT", ""), CultureInfo.InvariantCulture);
                        if (dt < minValue || dt >= maxValue)
                            continue;
                        
                        if (dt != (DateTime)row["DT"])
                        {
                            if ((DateTime)row["DT"] > DateTime.MinValue)
                                result.AddRow(row);
                            row = result.NewRow();
                            row["DT"] = dt;
                        }
                        string dbName = reader.ReadElementContentAsString("DbName", "");
                        long dbFileID = reader.ReadElementContentAsLong("FileId", "");
                        // A cell still holding NaN is set to 0 before adding, so the first file of
                        // a database at a timestamp starts the sum and later files add to it: CPU
                        // 10 and 5 give 15. FileId is read only to move past it.
                        row[dbName + "_CPU"] = double.IsNaN((double)row[dbName + "_CPU"]) ? 0 : row[dbName + "_CPU"];
                        row[dbName + "_PhReads"] = double.IsNaN((double)row[dbName + "_PhReads"]) ? 0 : row[dbName + "_PhReads"];
                        row[dbName + "_PhWrites"] = double.IsNaN((double)row[dbName + "_PhWrites"]) ? 0 : row[dbName + "_PhWrites"];
                        row[dbName + "_WaitReads"] = double.IsNaN((double)row[dbName + "_WaitReads"]) ? 0 : row[dbName + "_WaitReads"];
                        row[dbName + "_WaitWrites"] = double.IsNaN((double)row[dbName + "_WaitWrites"]) ? 0 : row[dbName + "_WaitWrites"];
                        row[dbName + "_WaitRW"] = double.IsNaN((double)row[dbName + "_WaitRW"]) ? 0 : row[dbName + "_WaitRW"];

                        row[dbName + "_CPU"] = (double)row[dbName + "_CPU"] + reader.ReadElementContentAsLong("CPU", "");
                        row[dbName + "_PhReads"] = (double)row[dbName + "_PhReads"] + reader.ReadElementContentAsLong("PhReads", "");
                        row[dbName + "_PhWrites"] = (double)row[dbName + "_PhWrites"] + reader.ReadElementContentAsLong("PhWrites", "");
                        row[dbName + "_WaitReads"] = (double)row[dbName + "_WaitReads"] + reader.ReadElementContentAsLong("IoStallReadMS", "");
                        row[dbName + "_WaitWrites"] = (double)row[dbName + "_WaitWrites"] + reader.ReadElementContentAsLong("IoStallWriteMS", "");
                        row[dbName + "_WaitRW"] = (double)row[dbName + "_WaitRW"] + reader.ReadElementContentAsLong("IoStallMS", "");
                    }
                    while (reader.ReadToFollowing("WaitsDBLog"));
                    // Flushes the last row, unless no record fell inside the range.
                    if ((DateTime)row["DT"] > DateTime.MinValue)
                        result.AddRow(row);
                }
            }
        }
    }
}
