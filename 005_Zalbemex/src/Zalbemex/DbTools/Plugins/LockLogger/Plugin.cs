/*
 * Installs, upgrades and removes the server-side lock and deadlock monitors kept in msdb, and
 * reads what they record into lock graphs, deadlock graphs and time histograms. The data comes
 * either from the server or from an XML file written by ExportToXml. OnConnected sets
 * _schemaSupport and _databaseConnection, the msdb clone of the active connection. Every script
 * then goes through PrepareScript, which picks the object prefix from _schemaSupport, and runs
 * over native connections opened from that clone. Installation runs StartInstall on a worker
 * thread under the progress form; CancelInstallClick pauses it through _cancelAutoEvent, and most
 * errors are collected in Exceptions instead of being thrown. Once LoadFile sets FileName, the
 * readers that test FileName parse the file instead of querying the server.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Zalbemex.DbTools.Common;
using Zalbemex.DbTools.Common.Forms;
using Zalbemex.DbTools.Common.Graph;
using Zalbemex.DbTools.Plugin.Framework;
using Zalbemex.DbTools.Plugins.LockLogger.Controls;
using Zalbemex.DbTools.Plugins.LockLogger.Controls.DeadlockGraphControls;
using Zalbemex.DbTools.Plugins.LockLogger.DeadlockGraphBuilder;
using Zalbemex.DbTools.Plugins.LockLogger.Forms;
using Zalbemex.DbTools.Plugins.LockLogger.LockSchema;
using Zalbemex.Licensing;

namespace Zalbemex.DbTools.Plugins.LockLogger
{
    public class Plugin : PluginBase
    {
        /// <summary>
        /// Prefixes that PrepareScript puts in place of %ZalbeMex%: the schema-qualified one when
        /// the server has schema support, the dbo one otherwise. Every query here that names a
        /// plugin object must keep that token in front of the name for the switch to work.
        /// </summary>
        public const string ZALBEMEX_NAMESPACE_2005 = "ZalbeMexLockLogger.";
        public const string ZALBEMEX_NAMESPACE_2000 = "dbo.";

        // stored procedure parameters
        public const int KILL_DELAY = 0;
        /// <summary>
        /// Default comma-separated list of program_name LIKE patterns that StartLockMonitor turns
        /// into exclusion filters; the % is a LIKE wildcard, so any program name starting with this
        /// text is matched.
        /// </summary>
        public const string KILL_EXCLUSION = "SQLAgent%";
        public const string DEFAULT_OPERATOR = "Deadlock Detector – Default operator";
        /// <summary>
        /// These names are also written out literally in the EmailForDefaultOperator setter and in
        /// both AlertLockSuspend accessors, so changing a constant alone does not change those
        /// queries.
        /// </summary>
        public const string ALERT_LOCK_NAME = "Deadlock Detector – Lock is detected";
        public const int ALERT_LOCK = 59101;
        public const int ALERT_KILL = 59102;
        public const int ALERT_DEADLOCK = 59103;
        /// <summary>
        /// Default alert suspend period in minutes. AlertLockSuspend returns it when the alert
        /// cannot be read, and converts minutes to seconds when writing.
        /// </summary>
        public const int ALERT_LOCK_SUSPEND = 15;

        // SQL
        private const string _sqlReadLocks ="USE msdb " +
                                    "SELECT * " +
                                    "FROM %ZalbeMex%_ZalbeMex_DbTools_LockLog " +
                                    "%WHERE% " +
                                    "ORDER BY slide, DT, spid, blocked";

        /// <summary>
        /// Reads the server clock; GetServerDate returns the local clock instead when no msdb
        /// connection exists yet.
        /// </summary>
        private const string _sqlGetDate = "select getdate()";


        #region Spy

        /// <summary>
        /// Counts of named events. For example, after the constructor and one InstallUI call it
        /// holds DLD=1 and IUI=1. Close sends the counts through UploadSpyEvents.
        /// </summary>
        Dictionary<string, int> _spy = new Dictionary<string, int>();

        public void AddSpyEvent(string name)
        {
            // The first occurrence stores 1 and each later one increments, so the stored count
            // equals the number of calls made with that name.
            if (_spy.ContainsKey(name))
                _spy[name] = _spy[name] + 1;
            else
                _spy[name] = 1;
        }

        /// <summary>
        /// Joins the entries as name=count separated by semicolons, in the dictionary's enumeration
        /// order, for example "DLD=1;IUI=2". It returns an empty string when nothing was recorded.
        /// </summary>
        public string GetSpyEvents()
        {
            StringBuilder result = new StringBuilder();
            foreach (KeyValuePair<string, int> item in _spy)
            {
                if (result.Length > 0)
                    result.Append(";");
                result.Append(item.Key + "=" + item.Value.ToString());
            }

            return result.ToString();
        }

        /// <summary>
        /// Any exception from building or sending the string is swallowed, so closing the plugin
        /// does not depend on the upload succeeding.
        /// </summary>
        private void UploadSpyEvents()
        {
            try
            {
                UploadSpyEvents(GetSpyEvents());
            }
            catch
            {
            }
        }

        #endregion Spy

        /// <summary>
        /// Columns whose maximum GetLockMonitorData queries over the filtered lock rows. Each name
        /// produces a MAX_name result column and an Aggregations entry, so every entry must be a
        /// numeric column of the lock log table.
        /// </summary>
        private static List<string> _measurementColumns;   // sql column names that we want to calc max value for
        private PluginControl _instance;
        private Controls.ServerInformationalPanelCtrl _infoPanel;
        private bool _schemaSupport;
        /// <summary>
        /// Copy of the active connection switched to msdb. OnConnected sets it, and most server
        /// queries here run on it, while a few still use Connection directly with an explicit USE
        /// msdb or msdb prefix.
        /// </summary>
        private RecentConnection _databaseConnection = null;
        /// <summary>
        /// Maximum per measurement column for the last server read. GetLockMonitorData clears it on
        /// every call and, for file data, leaves it empty.
        /// </summary>
        private Dictionary<string, double> _aggregations = new Dictionary<string, double>();

        private Thread _threadInstallation;
        private Thread _threadDeinstallation = null;
        /// <summary>
        /// Created by CancelInstallClick while the cancel question is open and set once it is
        /// answered. StartInstall blocks on it at its checkpoints whenever the field is non-null.
        /// </summary>
        private AutoResetEvent _cancelAutoEvent;
        /// <summary>
        /// Set when InstallDeadlockMonitor changed server flags. StartInstall resets it at the
        /// start of each run and reads it at the end to decide on the restart message.
        /// </summary>
        private bool _showRestartServerMessage = false;

        /// <summary>
        /// Cached date range for GetMinMaxValuesXML. The pair MaxValue and MinValue means the file
        /// has not been scanned yet.
        /// </summary>
        private DateTime _xmlCacheMinDT = DateTime.MaxValue;
        private DateTime _xmlCacheMaxDT = DateTime.MinValue;

        /// <summary>
        /// One lock-log row reduced to the spid, blocked pair and its time, which is all that
        /// Slide.Contain compares.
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
        /// The run of lock-log rows that share one slide number. RemoveUnnecessarySlides uses it to
        /// compare neighbouring samples.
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
            /// Returns true when every entry of otherSlide has a match here with the same spid and
            /// blocked value and times less than 2*delay milliseconds apart. Example: with delay
            /// 2000, entries (51,52) at 10:00:00.0 and 10:00:03.5 differ by 3500 ms, which is under
            /// 4000, so they match. An empty otherSlide returns false, so an empty slide never
            /// counts as contained.
            /// </summary>
            public bool Contain(Slide otherSlide, int delay)
            {
                if (otherSlide.data.Count == 0)
                    return false;

                foreach (SlideData otherEntry in otherSlide.data)
                {
                    bool found = false;
                    // Matching is not one-to-one: a single entry here can match several entries of
                    // otherSlide.
                    foreach (SlideData entry in data)
                    {
                        if (entry.spid == otherEntry.spid && entry.blocked == otherEntry.blocked)
                        {
                            // The absolute tick difference makes the test independent of which
                            // slide is older.
                            TimeSpan difference = new TimeSpan(Math.Abs(entry.datetime.Ticks - otherEntry.datetime.Ticks));
                            if (difference.TotalMilliseconds < delay * 2)
                            {
                                found = true;
                                break;
                            }
                        }
                    }
                    if (!found)
                        return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Records a DLD event once per instance, so the uploaded counts include one per plugin
        /// created.
        /// </summary>
        public Plugin()
        {
            AddSpyEvent("DLD");
        }

        /// <summary>
        /// Fills the shared measurement list once for all instances. Adding a name here adds a MAX
        /// query column and an Aggregations key.
        /// </summary>
        static Plugin()
        {
            _measurementColumns = new List<string>();
            _measurementColumns.Add("waittime");
        }

        private bool _readOnlyMode = true;
        /// <summary>
        /// __readOnlyMode is a hack used to suppress installation/deinstallation
        /// of server components in db_datareader role. We need this hack because
        /// only db_owner can execute xp_regwrite (and setting server flags).
        /// </summary>
        public bool ReadOnlyMode
        {
            get { return _readOnlyMode; }
            set { _readOnlyMode = value; }
        }

        /// <summary>
        /// Runs after the base connect. It detects schema support, sets read-only mode for logins
        /// without the sysadmin role, and builds the msdb clone. These steps must come before any
        /// PrepareScript, IsPluginInstalled or property call, because those depend on
        /// _schemaSupport and _databaseConnection.
        /// </summary>
        protected override void OnConnected()
        {
            base.OnConnected();

            _schemaSupport = DatabaseServices.HasSchemaSupport(Connection);

            ReadOnlyMode = !DatabaseServices.IsSysAdminServerRole(Connection);

            _databaseConnection = Connection.Clone();
            _databaseConnection.DatabaseName = "msdb";

            // Without a control there is no page to select, so the connection state is kept but
            // page routing is skipped.
            if (PluginControlInstance == null)
                return;

            CheckLicense();

            // Only a control still on the not-connected page is redirected: to the chart when the
            // probe finds the server objects, otherwise to the installation options.
            if (PluginControlInstance.SelectedPage == PluginPage.NotConnected)
            {  
                if (IsPluginInstalled())
                    PluginControlInstance.SelectedPage = PluginPage.Chart;
                else
                    PluginControlInstance.SelectedPage = PluginPage.InstallationOptions;
            }
        }


        /// <summary>
        /// Returns false only when the user declines to go on with a version mismatch. Otherwise it
        /// selects a page and returns true.
        /// </summary>
        public override bool Activated()
        {  
                CheckLicense();

                // A data file has no server to ask: it always shows its chart.
                if (IsDataXML)
                {
                    PluginControlInstance.SelectedPage = PluginPage.Chart;
                    return true;
                }

                if (IsPluginInstalled())
                {
                    // The version procedure returns the installed server-side version as text in
                    // the first cell. Version parsing throws when that text is not a dotted
                    // version such as 1.5.
                    DataTable t = DatabaseServices.ExecuteSql(_databaseConnection, PrepareScript("EXEC %ZalbeMex%_ZalbeMex_DbTools_LockLog_GetVersion"));
                    Version dbVersion = new Version(t.Rows[0][0].ToString());
                    Version applicationVersion = new Version(Const.strVersion);
                    // Example: server objects at 1.5 against an application at 2.0 give a negative
                    // result and take the upgrade path. Server objects at 2.1 against 2.0 give a
                    // positive result, show UpgradePluginForm, and continue only on Yes.
                    int comp = dbVersion.CompareTo(applicationVersion);
                    if (comp < 0)
                    {
                        // Without sysadmin rights no upgrade is attempted; the user is only asked
                        // whether to continue with the older server objects.
                        if (ReadOnlyMode)
                        {
                            UpgradePluginNotAllowForm frm = new UpgradePluginNotAllowForm(Strings.PLUGIN_NAME);
                            if (frm.ShowDialog() != DialogResult.Yes)
                                return false;
                        }
                        else
                        {
                            if (UpgradeServerComponents(dbVersion, applicationVersion))
                                MessageBox.Show(Strings.Message_ServerComponenWasUpgraded, Strings.PLUGIN_NAME);
                        }
                    }
                    else if (comp > 0)
                    {
                        UpgradePluginForm frm = new UpgradePluginForm(Strings.PLUGIN_NAME);
                        if (frm.ShowDialog() != DialogResult.Yes)
                            return false;
                    }

                    // Aligns the stored lock delay with the server's blocked process threshold
                    // before the chart is shown.
                    CheckBlockedProcessThreshold();

                    PluginControlInstance.SelectedPage = PluginPage.Chart;
                }
                else
                {   
                    // When nothing is installed, a live connection leads to the connected page and
                    // no connection leads to the not-connected page.
                    if (Connection == null)
                        PluginControlInstance.SelectedPage = PluginPage.NotConnected;
                    else
                        PluginControlInstance.SelectedPage = PluginPage.Connected;
                }
           
            return true;
        }

        /// <summary>
        /// On servers with schema support, reads the blocked process threshold and, when it differs
        /// from the stored lock delay, restarts the lock monitor with it. Example: a run_value of 5
        /// seconds gives 5000 ms; with Delay at 2000, ChangeDelay(5000, ...) runs with the other
        /// settings read back from the server. Read-only mode returns early, and any error is
        /// ignored.
        /// </summary>
        private void CheckBlockedProcessThreshold()
        {
            if (ReadOnlyMode)
                return;

            try
            {
                if (_schemaSupport)
                {
                    // The threshold is an advanced option, so sp_configure reports it only after
                    // advanced options are shown and RECONFIGURE applies that change.
                    DatabaseServices.ExecuteNonQuery(_databaseConnection, "EXEC master.dbo.sp_configure 'show advanced options',1");
                    DatabaseServices.ExecuteNonQuery(_databaseConnection, "RECONFIGURE WITH OVERRIDE");

                    DataTable t = DatabaseServices.ExecuteSql(_databaseConnection, "sp_configure 'blocked process threshold'");
                    int value = int.Parse(t.Rows[0]["run_value"].ToString()) * 1000;

                    // Every argument here is a separate property read, and each one runs
                    // IsPluginInstalled and the installation-data procedure again.
                    if (Delay != value)
                        ChangeDelay(value, KillDelay, KillExclusion, AlertLock, AlertKill, AlertDeadlock, AlertLockSuspend);
                }
            }
            catch {}
        }

        /// <summary>
        /// Reinstalls the server objects for a newer application version while keeping recorded
        /// data. It reads the current settings, runs the deinstall scripts with their table drops
        /// cut out, applies data migrations for versions before 2.0, and then installs again with
        /// the same settings. The return value is InstallUI's result.
        /// </summary>
        private bool UpgradeServerComponents(Version oldVersion, Version newVersion)
        {
            int serverVersion = DatabaseServices.GetServerVersion(Connection);
            DataTable dt = null;
            PluginFlags monitoredComponents = PluginFlags.LockMonitor | PluginFlags.DeadlockMonitor;
            // Defaults used when the installation data cannot be read, which the empty catch below
            // allows; in that case both monitors are assumed installed.
            int delay = 2000;
            int killDelay = Plugin.KILL_DELAY;
            string killExclusion = Plugin.KILL_EXCLUSION;
            int alertLock = 0;
            int alertKill = 0;
            int alertDeadlock = 0;
            int alertLockSuspend = Plugin.ALERT_LOCK_SUSPEND;

            try
            {
                if (DatabaseServices.HasSchemaSupport(Connection))
                    dt = DatabaseServices.ExecuteSql(_databaseConnection, "EXEC ZalbeMexLockLogger._ZalbeMex_DbTools_LockLog_GetInstallationData");
                else
                    dt = DatabaseServices.ExecuteSql(_databaseConnection, "EXEC dbo._ZalbeMex_DbTools_LockLog_GetInstallationData");

                // Values are parsed through ToString, so the column's SQL type does not matter. A
                // failure stops at that column, keeping the values read so far and the defaults
                // for the rest.
                monitoredComponents = (PluginFlags)dt.Rows[0]["LoggerSettings"];
                delay = int.Parse(dt.Rows[0]["LockDelay"].ToString());
                killDelay = int.Parse(dt.Rows[0]["KillDelay"].ToString());
                killExclusion = dt.Rows[0]["KillExclusion"].ToString();
                alertLock = int.Parse(dt.Rows[0]["AlertLock"].ToString());
                alertKill = int.Parse(dt.Rows[0]["AlertKill"].ToString());
                alertDeadlock = int.Parse(dt.Rows[0]["AlertDeadlock"].ToString());
                alertLockSuspend = int.Parse(dt.Rows[0]["AlertLockSuspend"].ToString());
            }
            catch
            {
            }

            if ((monitoredComponents & PluginFlags.LockMonitor) == PluginFlags.LockMonitor)
            {
                ExecuteSqlStatements(Scripts.StopLockMonitor, string.Empty);
                // String.Replace is ordinal and case-sensitive, so these texts must match the
                // script exactly; otherwise the table drop stays in and the recorded locks and
                // stacks are lost.
                ExecuteSqlStatements(Scripts.DeinstallLockMonitor(serverVersion).Replace("drop table %ZalbeMex%_ZalbeMex_DbTools_LockLog", "")
                                                            .Replace("drop table %ZalbeMex%_ZalbeMex_DbTools_LockExecStack", ""), string.Empty);
            }

            if ((monitoredComponents & PluginFlags.DeadlockMonitor) == PluginFlags.DeadlockMonitor)
            {
                // As with the lock monitor, the removed DROP TABLE text must match the deadlock
                // script exactly for the deadlock table to survive.
                if (serverVersion >= 9)
                    ExecuteSqlStatements(Scripts.DenstallDeadlockMonitor2005.Replace("DROP TABLE %ZalbeMex%_ZalbeMex_DbTools_DeadlockLog", ""), string.Empty);
                else
                    ExecuteSqlStatements(Scripts.DenstallDeadlockMonitor2000.Replace("DROP TABLE %ZalbeMex%_ZalbeMex_DbTools_DeadlockLog2000", ""), string.Empty);
            }

            // Shared objects are dropped in every case, so that InstallUI can create them again.
            ExecuteSqlStatements(Scripts.DeinstallCommon, string.Empty);

            if (serverVersion >= 9)
                ExecuteSqlStatements(Scripts.DeinstallCommon2005.Replace("DROP TABLE %ZalbeMex%_ZalbeMex_DbTools_LockParameters", ""), string.Empty);


            // Example: upgrading from 1.9 on a version 9 server prunes redundant slides and adds
            // the xml column that the lock reader and the export use. Upgrading from 2.0 or later
            // migrates nothing.
            if (oldVersion.CompareTo(new Version(2, 0)) < 0 && serverVersion >= 9)
            {
                ExecuteSqlStatements(Scripts.RemoveUnnecessarySlides, string.Empty);
                ExecuteSqlStatements("ALTER TABLE %ZalbeMex%_ZalbeMex_DbTools_LockLog ADD [xml] xml NULL", string.Empty);
            }

            // uninstallIfError is false, so a failed reinstall does not run DeinstallUI and the
            // kept tables stay in place.
            return InstallUI(false, (monitoredComponents & PluginFlags.LockMonitor) == PluginFlags.LockMonitor,
                                (monitoredComponents & PluginFlags.DeadlockMonitor) == PluginFlags.DeadlockMonitor,
                                delay, new List<string>(), killDelay, killExclusion, alertLock, alertKill, alertDeadlock, alertLockSuspend);
        }

        #region IPlugin Members

        /// <summary>
        /// Creates the panel on first request and returns the same instance afterwards. Install,
        /// deinstall and settings writes refresh it when it exists.
        /// </summary>
        public override Control GetServerInformationalPanel()
        {
            if (_infoPanel == null)
                _infoPanel = new ServerInformationalPanelCtrl(this);
            return _infoPanel;
        }

        /// <summary>
        /// Asks only when confirm is true; otherwise closing is always allowed.
        /// </summary>
        public override bool CanClose(bool confirm)
        {
            if (confirm)
            {
                DialogResult result = MessageBox.Show("Do you want to close the plugin?",
                                                        Strings.PLUGIN_NAME, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                return (result == DialogResult.Yes);
            }
            return true;
        }

        /// <summary>
        /// For a server connection whose license reports a trial that is not fully functional, and
        /// with the monitors installed, keeps showing the limitation form until the user accepts
        /// erasing the history, or until a recheck on Retry no longer reports that trial. Yes opens
        /// the purchase flow and shows the form again. Afterwards the control and the base close,
        /// and the event counts are uploaded last.
        /// </summary>
        public override void Close()
        {
            Zalbemex.Licensing.LicenseInfo info = null;

            if (!IsDataXML)
            {
                info = PluginFactory.CheckLicenseWithFullResult(Connection, false, true);

                if (info != null)
                {
                    // Both flags are needed: a fully functional trial is treated like a full
                    // license here and skips the form.
                    bool isTrial = (bool)Zalbemex.Licensing.LicenseManager.GetProperty(info, "_ISTRIAL") && !(bool)Zalbemex.Licensing.LicenseManager.GetProperty(info, "_ISFULLYFUNCTIONALTRIAL");

                    if (IsPluginInstalled() && isTrial)
                    {
                        DialogResult buyResult = DialogResult.None;

                        while (true)
                        {
                            // Any result other than OK, Retry or Yes, and a Retry that still
                            // reports the limited trial, simply shows the form again.
                            TrialLimitationForm frm = new TrialLimitationForm("When application is closed, all recorded locks on " + Connection.ServerName + " are erased. This is a limitation of a trial version.");
                            buyResult = frm.ShowDialog();

                            if (buyResult == DialogResult.OK)
                            {   
                                try
                                {
                                    // Passes the latest possible cut-off to ClearHistory. Errors
                                    // are shown in a dialog, but the loop still ends.
                                    ClearHistory(DateTime.MaxValue);
                                }
                                catch (Exception ex)
                                {
                                    List<Exception> exs = new List<Exception>();
                                    exs.Add(ex);
                                    ApplicationServices.ShowExceptionDialog(exs, "Error", "Close plugin error");
                                }
                                break;
                            }
                            else if (buyResult == DialogResult.Retry)
                            {
                                info = PluginFactory.CheckLicenseWithFullResult(Connection, true, true);
                                isTrial = (bool)Zalbemex.Licensing.LicenseManager.GetProperty(info, "_ISTRIAL") && !(bool)Zalbemex.Licensing.LicenseManager.GetProperty(info, "_ISFULLYFUNCTIONALTRIAL");
                                // Leaves the loop as soon as the rechecked license no longer
                                // reports the limited trial, keeping the recorded locks.
                                if (!isTrial)
                                    break;
                            }
                            else if (buyResult == DialogResult.Yes)
                            {
                                Zalbemex.Licensing.LicenseManager.Buy();                              
                            }
                        }
                    }
                }
            }
            // These steps run whether or not a server was involved. The upload comes after the
            // base close, so it includes every event recorded up to now.
            PluginControlInstance.Close();
            base.Close();

            UploadSpyEvents();
        }

        #endregion

        #region IPluggable Members

        public override string DisplayName
        {
            get { return Strings.PLUGIN_NAME; }
        }

        /// <summary>
        /// Creates a fresh PluginControl bound to this instance, with no connection passed to the
        /// base.
        /// </summary>
        public override void Init()
        {
            CheckLicense();
            PluginControlInstance = new PluginControl(this);
        }

        /// <summary>
        /// The connection is handed to the base before the control is created, so the control sees
        /// it from the start.
        /// </summary>
        public override void Init(RecentConnection connection)
        {
            CheckLicense();
            base.Init(connection);
            PluginControlInstance = new PluginControl(this);
        }

        /// <summary>
        /// Returns the control created by Init, or null if no Init overload has run yet.
        /// </summary>
        public override Control GetWindow()
        {
            CheckLicense();
            return PluginControlInstance;
        }

        public override PluginTypes PluginType
        {
            get { return PluginTypes.Auditor; }
        }

        #endregion

        /// <summary>
        /// A loaded file counts as installed, so the chart paths work without a server. Otherwise
        /// the probe script from Scripts.IsPluginInstalled runs on a new connection. Success means
        /// installed, and a SqlException with Number 229 also counts as installed. Any other
        /// SqlException means not installed, and any other failure, such as being unable to
        /// connect, returns false.
        /// </summary>
        internal bool IsPluginInstalled()
        {
            if (FileName != string.Empty)
                return true;

            if (Connection == null)
                return false;

            try
            {
                bool val = false;

                string sql = Scripts.IsPluginInstalled(_schemaSupport);

                // Each call opens its own connection, and many properties call this method, so
                // each of them costs at least one extra round trip.
                using (IDbCommand cmd = new SqlCommand(sql, CreateNativeConnection()))
                {
                    try
                    {
                        cmd.ExecuteNonQuery();

                        val = true;
                    }
                    catch (System.Data.SqlClient.SqlException ex)
                    {
                        if (ex.Number == 229)
                            val = true;
                        else
                            val = false;
                    }
                    cmd.Connection.Close();
                }
                return val;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Runs a script as separate batches, split at lines that start with GO followed by CRLF.
        /// With a transaction name, all batches run in one named transaction; the first failure
        /// records the exception with the failing statement and rolls everything back. With an
        /// empty name, each batch runs on its own, failures are recorded, and the remaining batches
        /// still run. Batch errors are not thrown, so callers check Exceptions.
        /// </summary>
        private void ExecuteSqlStatements(string originalSqlText, string transactionName)
        {
            // Multiline makes ^ match at every line start, and the GO line with its CRLF is
            // consumed. Example: "a\r\nGO\r\nb" splits into "a\r\n" and "b". A GO line ending in a
            // bare LF, or a final GO without a line break, is not split.
            Regex regex = new Regex(@"^GO\r\n", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            // PrepareScript runs here, so callers may pass scripts that still hold %ZalbeMex%.
            // Passing already prepared text is harmless because the token is gone.
            string sqlText = PrepareScript(originalSqlText);
            string[] statements = regex.Split(sqlText);
            SqlConnection objConnection = CreateNativeConnection();
            string stm = string.Empty;

            if (transactionName.Length > 0)
            {
                // BeginTransaction needs an open connection, which CreateNativeConnection already
                // provides.
                SqlTransaction transaction = objConnection.BeginTransaction(transactionName);

                try
                {
                    using (IDbCommand cmd = new SqlCommand())
                    {
                        cmd.Connection = objConnection;
                        cmd.Transaction = transaction;

                        foreach (string text in statements)
                        {
                            if (text.Length > 0)
                            {
                                cmd.CommandType = CommandType.Text;
                                cmd.CommandText = text;
                                stm = cmd.CommandText;
                                cmd.ExecuteNonQuery();
                            }
                        }
                    }

                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    // The recorded exception wraps the original and carries the script, the
                    // transaction name and the statement that failed, so the error dialog can show
                    // which batch broke.
                    Exceptions.Add(new Exception(
                        string.Format("Error: " + ex.Message + Environment.NewLine + " ExecuteSqlStatements({0},{1})" + Environment.NewLine + "Current statement=" + stm + Environment.NewLine + ex.StackTrace,
                                                                    originalSqlText, transactionName), ex));
                    // Rollback undoes every batch already run in this call, so a script run under
                    // a transaction name is applied either fully or not at all.
                    transaction.Rollback();
                }
                finally
                {
                    objConnection.Close();
                }
            }
            else
            {
                using (IDbCommand cmd = new SqlCommand())
                {
                    cmd.Connection = objConnection;

                    foreach (string text in statements)
                    {
                        if (text.Length > 0)
                        {
                            try
                            {
                                cmd.CommandType = CommandType.Text;
                                cmd.CommandText = text;
                                stm = cmd.CommandText;
                                cmd.ExecuteNonQuery();
                            }
                            catch (Exception ex)
                            {
                                Exceptions.Add(new Exception(
                                    string.Format("Error: " + ex.Message + Environment.NewLine + " ExecuteSqlStatements({0},{1})" + Environment.NewLine + "Current statement=" + stm + Environment.NewLine + ex.StackTrace,
                                    originalSqlText, transactionName), ex));
                            }
                        }
                    }
                }
                objConnection.Close();
            }
        }

        /// <summary>
        /// On version 9 or later, prepares script deployment for the ZalbeMexLockLogger schema,
        /// then installs and starts the monitor in two transactions that share the same name. Older
        /// servers run their own install script and then set server flags. A flag change marks that
        /// a server restart message is needed.
        /// </summary>
        private void InstallDeadlockMonitor(string[] databases)
        {
            if (DatabaseServices.GetServerVersion(Connection) >= 9)       // 2005
            {
                DatabaseServices.PrepareScriptDeployment(_databaseConnection, "ZalbeMexLockLogger");
                ExecuteSqlStatements(Scripts.InstallDeadlockMonitor2005, "InstallDeadlockMonitor");
                ExecuteSqlStatements(Scripts.StartDeadlockMonitor2005, "InstallDeadlockMonitor");
            }
            else
            {
                ExecuteSqlStatements(Scripts.InstallDeadlockMonitor2000, "InstallDeadlockMonitor");
                ServerFlagsManager flagsManager = new ServerFlagsManager (this);
                if (flagsManager.SetServerFlags())
                    _showRestartServerMessage = true;
            }
            if (_infoPanel != null)
                _infoPanel.RefreshData();
        }

        /// <summary>
        /// ThreadAbortException is swallowed here because CancelInstallClick aborts the
        /// installation thread; the runtime raises it again at the end of the catch, so the thread
        /// still ends. Other errors are recorded with the IEdm event and do not reach the thread.
        /// </summary>
        internal void InstallDeadlockMonitorUI(string[] databases)
        {
            try
            {
                InstallDeadlockMonitor(databases);
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                AddSpyEvent("IEdm");
                Exceptions.Add(ex);
            }
        }

        /// <summary>
        /// Both steps use the same server version lookup. The script is prepared here and again
        /// inside ExecuteSqlStatements, and the second pass finds no tokens left.
        /// </summary>
        private void InstallAndStartLockMonitor(int delay, int killDelay, string killExclusion, int alertLock, int alertKill, int alertLockSuspend)
        {
            DatabaseServices.PrepareScriptDeployment(_databaseConnection, "ZalbeMexLockLogger");
            ExecuteSqlStatements(PrepareScript(Scripts.InstallLockMonitor(DatabaseServices.GetServerVersion(Connection))), "installLockMonitor");
            StartLockMonitor(delay, killDelay, killExclusion, alertLock, alertKill, alertLockSuspend);
        }

        /// <summary>
        /// Every script must pass through here, because %ZalbeMex% selects the schema-qualified
        /// names on servers with schema support and the dbo. names otherwise.
        /// </summary>
        private string PrepareScript(string text)
        {            
            // Example: with schema support, "%ZalbeMex%_ZalbeMex_DbTools_LockLog" becomes
            // "ZalbeMexLockLogger._ZalbeMex_DbTools_LockLog"; without it, the result is
            // "dbo._ZalbeMex_DbTools_LockLog". %WITHENCRYPTION% is replaced on both paths.
            text = text.Replace("%WITHENCRYPTION%", "WITH ENCRYPTION");
            if (_schemaSupport)
                return text.Replace("%ZalbeMex%", ZALBEMEX_NAMESPACE_2005);
            else
                return text.Replace("%ZalbeMex%", ZALBEMEX_NAMESPACE_2000);
        }

        /// <summary>
        /// Reads which monitors are installed, assuming both if that fails, and drops their
        /// objects, then the shared objects and, on version 9 or later, the shared 2005 set. Unlike
        /// UpgradeServerComponents, the data tables are dropped too. No script runs in a
        /// transaction, so a failing batch is recorded in Exceptions and the rest still run.
        /// </summary>
        private void Deinstall()
        {
            int serverVersion = DatabaseServices.GetServerVersion(Connection);
            DataTable dt = null;
            PluginFlags monitoredComponents = PluginFlags.LockMonitor | PluginFlags.DeadlockMonitor;

            try
            {
                // The prefix is chosen by server version here, while UpgradeServerComponents
                // chooses it by schema support; both name the same procedure.
                if (serverVersion >= 9)
                    dt = DatabaseServices.ExecuteSql(_databaseConnection, "EXEC ZalbeMexLockLogger._ZalbeMex_DbTools_LockLog_GetInstallationData");
                else
                    dt = DatabaseServices.ExecuteSql(_databaseConnection, "EXEC dbo._ZalbeMex_DbTools_LockLog_GetInstallationData");
                monitoredComponents = (PluginFlags)dt.Rows[0]["LoggerSettings"];
            }
            catch
            {
            }

            // deinstall LockMonitor
            if ((monitoredComponents & PluginFlags.LockMonitor) == PluginFlags.LockMonitor)
            {
                ExecuteSqlStatements(Scripts.StopLockMonitor, string.Empty);
                ExecuteSqlStatements(Scripts.DeinstallLockMonitor(serverVersion), string.Empty);
            }

            // deinstall DeadlockMonitor
            if ((monitoredComponents & PluginFlags.DeadlockMonitor) == PluginFlags.DeadlockMonitor)
            {
                if (serverVersion >= 9)
                    ExecuteSqlStatements(Scripts.DenstallDeadlockMonitor2005, string.Empty);
                else
                    ExecuteSqlStatements(Scripts.DenstallDeadlockMonitor2000, string.Empty);
            }

            // deinstall shared
            ExecuteSqlStatements(Scripts.DeinstallCommon, string.Empty);
            // deinstall (common 2005)
            if (serverVersion >= 9)
            {
                ExecuteSqlStatements(Scripts.DeinstallCommon2005, string.Empty);
            }

            DatabaseServices.UnprepareScriptDeployment(_databaseConnection, "ZalbeMexLockLogger");
            if (_infoPanel != null)
                _infoPanel.RefreshData();
        }

        /// <summary>
        /// Writes the shared objects, including the installation-data procedure that stores the
        /// settings, with the placeholders filled in. Example: locks only sets LOGGERFLAGS to
        /// LockMonitor's value, and both monitors give LockMonitor | DeadlockMonitor. Unlike
        /// ExecuteSqlStatements, batches run without a transaction and the first failure throws to
        /// the caller.
        /// </summary>
        private void InstallVersionInformation(bool monitorLocks, bool monitorDeadlocks, 
                                                int lockDelay, int killDelay, string killExclusion, 
                                                int alertLock, int alertKill, int alertDeadlock, int alertLockSuspend)
        {
            int loggerFlags = 0;

            if (monitorLocks)
                loggerFlags = (int)PluginFlags.LockMonitor;

            if (monitorDeadlocks)
                loggerFlags |= (int)PluginFlags.DeadlockMonitor;
                    
            // Splits at any line that starts with GO, whatever follows it. Only the GO text is
            // removed, so the rest of that line, such as its CRLF, begins the next batch.
            Regex regex = new Regex(@"^GO", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            string sqlText = Scripts.InstallCommonScripts;
            if (DatabaseServices.GetServerVersion(Connection) >= 9)     // 2005
                sqlText += Environment.NewLine + Scripts.InstallCommonScripts2005;
            sqlText = SetCommonParameters(sqlText, DateTime.Now, loggerFlags, lockDelay, killDelay, killExclusion, alertLock, alertKill, alertDeadlock, alertLockSuspend);
            // The version is wrapped in quotes, so it lands in the script as a string literal.
            sqlText = sqlText.Replace("%VERSION%", "'" + Const.strVersion + "'");
            sqlText = PrepareScript(sqlText);
            string[] statements = regex.Split(sqlText);

            using (IDbCommand cmd = new SqlCommand())
            {
                cmd.Connection = CreateNativeConnection();

                foreach (string text in statements)
                {
                    if (text.Length > 0)
                    {
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = text;
                        cmd.ExecuteNonQuery();
                    }
                }

                cmd.Connection.Close();
            }
            if (_infoPanel != null)
                _infoPanel.RefreshData();
        }

        private static string SetCommonParameters(string installScript, DateTime dt, int flags, int lockDelay, int killDelay, string killExclusion, int alertLock, int alertKill, int alertDeadlock, int alertLockSuspend)
        {
            // The quoted separators give the fixed form yyyy-MM-ddTHH:mm:ss whatever the current
            // culture, and SQL Server reads that form the same way under any language setting.
            installScript = installScript.Replace("%INSTALLATION_DATETIME%", dt.ToString(@"yyyy'-'MM'-'dd'T'HH':'mm':'ss"));
            installScript = installScript.Replace("%LOGGERFLAGS%", flags.ToString());
            installScript = installScript.Replace("%LOCKDELAY%", lockDelay.ToString());
            installScript = installScript.Replace("%KILL_DELAY%", killDelay.ToString());
            installScript = installScript.Replace("%KILL_EXCLUSION%", killExclusion);
            installScript = installScript.Replace("%ALERT_LOCK%", alertLock.ToString());
            installScript = installScript.Replace("%ALERT_KILL%", alertKill.ToString());
            installScript = installScript.Replace("%ALERT_DEADLOCK%", alertDeadlock.ToString());
            installScript = installScript.Replace("%ALERT_LOCK_SUSPEND%", alertLockSuspend.ToString());
            return installScript;
        }

        /// <summary>
        /// Wraps InstallVersionInformation so that any failure is recorded with the IEvi event
        /// instead of ending the installation thread.
        /// </summary>
        internal void InstallVersionInformationUI(bool locks, bool deadlocks, 
                                                int lockDelay, int killDelay, string killExclusion, 
                                                int alertLock, int alertKill, int alertDeadlock, int alertLockSuspend)
        {
            try
            {
                InstallVersionInformation(locks, deadlocks, lockDelay, killDelay, killExclusion, alertLock, alertKill, alertDeadlock, alertLockSuspend);
            }
            catch (Exception ex)
            {
                AddSpyEvent("IEvi");
                Exceptions.Add(ex);
            }
        }

        /// <summary>
        /// Records failures with the IElm event. As in InstallDeadlockMonitorUI, an abort from the
        /// cancel handler is swallowed so that no error is reported for a cancelled install.
        /// </summary>
        internal void InstallLockMonitorUI(int delay, int killDelay, string killExclusion, int alertLock, int alertKill, int alertLockSuspend)
        {
            try
            {
                InstallAndStartLockMonitor(delay, killDelay, killExclusion, alertLock, alertKill, alertLockSuspend);
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                AddSpyEvent("IElm");
                Exceptions.Add(ex);
            }
        }

        /// <summary>
        /// Deinstalls the monitor.
        /// </summary>
        /// <param name="showWarning">if set to <c>true</c> [show warning].</param>
        /// <param name="showErrors">if set to <c>true</c> [show errors].</param>
        public override void DeinstallUI(bool showWarning, bool showErrors)
        {
            if (showWarning)
            {
                string s = string.Format(Strings.Message_UninstallPrompt, Connection.ServerName);
                DialogResult dr = MessageBox.Show(s, Strings.PLUGIN_NAME, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if (dr == DialogResult.No)
                    return;
            }

            // Errors left from earlier calls are dropped, so the dialog below reports only this
            // deinstallation.
            Exceptions.Clear();

            ApplicationServices.ProgressForm.ShowProgressForm("Deadlock Detector deinstallation", _threadDeinstallation, null);

            Deinstall();
            PluginControlInstance.OnPluginStateChanged();

            // The plugin is closed either way; showErrors only decides whether the collected
            // errors are shown first.
            if (Exceptions.Count > 0 && showErrors)
            {
                ApplicationServices.ShowExceptionDialog(Exceptions, "Deinstallation Errors", Strings.Message_UninstallationError);
                ApplicationServices.ClosePlugin(this, false);
            }
            else
            {
                ApplicationServices.ClosePlugin(this, false);
            }
        }

        /// <summary>
        /// Copies deadlocks from the server error log into the 2000 deadlock table and updates the
        /// chart's warning about server flags. It is skipped in read-only mode. The chart page must
        /// be current, because CurrentControl is cast to Page3_Installed and its PageChart is used
        /// directly.
        /// </summary>
        internal void RefreshDeadlockLog2000()
        {
            if (ReadOnlyMode)
                return;

            ServerFlagsManager flagsManager = new ServerFlagsManager(this);
            if (flagsManager.RequiresServerFlagsChange())
                (PluginControlInstance.CurrentControl as Page3_Installed).PageChart.RefreshStatusWarning(Strings.Warning_SqlFlagsAreNotSet);
            else
                (PluginControlInstance.CurrentControl as Page3_Installed).PageChart.RefreshStatusWarning(string.Empty);
            
            /*
             * The errorLog can contain deadlock data logged before installation.
             * The deadlock logs cannot contain data logged before installation.
             * So we start searching from MAX(DeadlockLog.DT) or installation date
             */
            DateTime dt = DateTime.MinValue;
            string sql = PrepareScript("SELECT MAX(DT) FROM %ZalbeMex%_ZalbeMex_DbTools_DeadlockLog2000");
            DataTable table = DatabaseServices.ExecuteSql(_databaseConnection, sql);
            object val = table.Rows[0][0];
            DateTime installationDateTime = InstallationDateTime;
                        
            if (!(val == null || val.Equals(DBNull.Value)))
                dt = (DateTime)val;

            // Example: an installation at 09:00 and a newest stored deadlock at 11:30 give a start
            // of 11:30, so only later error-log entries are copied and nothing is stored twice.
            if (dt > installationDateTime)
                installationDateTime = dt;

            // stream new deadlocks from errorLog and save them to the deadlock log table 
            IDbConnection conn = null;
            // ExecuteReader hands back the connection for the caller to close; it is closed right
            // after the builder has consumed the reader.
            using (IDataReader reader = DatabaseServices.ExecuteReader(_databaseConnection, "exec sp_readerrorlog", out conn))
            {
                DeadlockGraphBuilder2000 builder = new DeadlockGraphBuilder2000 (_databaseConnection, this);
                List<DeadlockGraph> deadlocks = builder.GenerateFromErrorLog(reader, installationDateTime, DateTime.MaxValue);
                conn.Close();

                sql = PrepareScript("INSERT INTO %ZalbeMex%_ZalbeMex_DbTools_DeadlockLog2000 VALUES (@DateTime, @LogData)");

                for (int i = 0; i < deadlocks.Count; i++)
                {
                    List<string> deadlockInfo = deadlocks[i].TextData;

                    // Each deadlock is stored as one row per line of its TextData, and every row
                    // is stamped with the deadlock's time.
                    for (int j = 0; j < deadlockInfo.Count; j++)
                        DatabaseServices.ExecuteSql(_databaseConnection, sql,
                                                        new string[] { "@DateTime", "@LogData" },
                                                        new object[] { deadlocks[i].Time, deadlockInfo[j] });
                }
            }
        }


        /// <summary>
        /// Returns deadlocks with DT in [minValue, maxValue), where MinValue and MaxValue mean no
        /// bound. Files go to the XML reader. Servers at version 9 or later are read from the
        /// deadlock table with the 2005 builder. Older servers first refresh their table from the
        /// error log. Errors go to Exceptions, and the result is then an empty list.
        /// </summary>
        internal List<DeadlockGraph> GetDeadlockMonitorData(DateTime minValue, DateTime maxValue)
        {
            if (FileName != string.Empty)
                return GetDeadlockMonitorDataFromXml(minValue, maxValue);

            string whereClause;
            List<string> paramNames;
            List<object> paramValues;

            if (DatabaseServices.GetServerVersion(Connection) >= 9)     // 2005
            {
                whereClause = string.Empty;
                // MakeFilterSql fills %WHERE% and returns the matching parameter lists, which are
                // passed straight to ExecuteReader.
                string sql = MakeFilterSql("SELECT * FROM %ZalbeMex%_ZalbeMex_DbTools_DeadlockLog %WHERE% ORDER BY id",
                                            minValue, maxValue, ref whereClause, out paramNames, out paramValues);

                IDbConnection conn = null;

                using (IDataReader reader = DatabaseServices.ExecuteReader(_databaseConnection, sql, out conn, paramNames.ToArray(), paramValues.ToArray()))
                {
                    try
                    {
                        DeadlockGraphBuilder2005 builder = new DeadlockGraphBuilder2005 (_databaseConnection, this);
                        return builder.GenerateFromErrorLog(reader, minValue, maxValue);
                    }
                    catch (Exception ex)
                    {
                        Exceptions.Add(ex);
                    }
                    finally
                    {
                        conn.Close();
                    }
                }

                return new List<DeadlockGraph>();
            }

            List<DeadlockGraph> list = new List<DeadlockGraph>();
            IDbConnection errorLogConnection = null;

            try
            {
                // load new deadlocks from the errorLog and add them to the %ZalbeMex%_ZalbeMex_DbTools_DeadlockLog2000 table
                RefreshDeadlockLog2000();

                // load our own deadlock log table and generate DeadlockGraph
                whereClause = string.Empty;
                string sql = MakeFilterSql("SELECT * FROM %ZalbeMex%_ZalbeMex_DbTools_DeadlockLog2000 %WHERE% ORDER BY id",
                                            minValue, maxValue, ref whereClause, out paramNames, out paramValues);
                using (IDataReader reader = DatabaseServices.ExecuteReader(_databaseConnection, sql, out errorLogConnection, paramNames.ToArray(), paramValues.ToArray()))
                {
                    DeadlockGraphBuilder2000 builder = new DeadlockGraphBuilder2000 (_databaseConnection, this);
                    return builder.GenerateFromErrorLog(reader, minValue, maxValue);
                }
            }
            catch (Exception ex)
            {
                Exceptions.Add(ex);
            }
            finally
            {
                if (errorLogConnection != null)
                    errorLogConnection.Close();
            }

            return list;
        }

        /// <summary>
        /// Reads SQLVersion from the file's Info block to choose a builder, which then parses the
        /// file itself. A missing or non-numeric version makes this fail into Exceptions and return
        /// an empty list.
        /// </summary>
        private List<DeadlockGraph> GetDeadlockMonitorDataFromXml(DateTime minValue, DateTime maxValue)
        {
            List<DeadlockGraph> list = new List<DeadlockGraph>();
            try
            {
                bool is2005;
                using (XmlReader reader = XmlReader.Create(FileName))
                {
                    reader.ReadToFollowing("SQLVersion");
                    is2005 = reader.ReadElementContentAsInt() >= 9;
                }

                DeadlockGraphBuilderBase builder;
                if (is2005)
                    builder = new DeadlockGraphBuilder2005(FileName, this);
                else
                    builder = new DeadlockGraphBuilder2000(FileName, this);

                list = builder.GenerateFromFile(minValue, maxValue);
            }
            catch (Exception ex)
            {
                Exceptions.Add(ex);
            }
    
            return list;
        }

        /// <summary>
        /// Fills node.ExecutionStack with the frames for the node's slide and SPID. From a file, it
        /// scans ExecutionStack elements in order, takes each matching one, and stops at the first
        /// non-matching element after a match; this relies on the export order of slide, spid, then
        /// stackid descending. From the server, it queries the stack table in the same stackid
        /// order. A missing stmtstart or stmtend becomes -1.
        /// </summary>
        internal void LoadExecutionStack(ServerLockGraphNode node)
        {
            node.ExecutionStack= new List<FrameStack>();
            if (IsDataXML)
            {
                string unixnewline;
                int slide;
                int spid;
                int stackid;
                
                using (XmlReader reader = XmlReader.Create(FileName))
                {
                    if (reader.ReadToFollowing("ExecutionStack"))
                    {
                        bool foundSpid = false;

                        do
                        {
                            unixnewline = reader.GetAttribute("UnixNewLine");
                            // Child elements are read in the fixed order slide, spid, stackid,
                            // stmtstart, stmtend, text written by ExportToXml.
                            // ReadElementContentAs throws if a name or the order differs.
                            reader.Read();     // read start element
                            slide = reader.ReadElementContentAsInt("slide", "");
                            spid = reader.ReadElementContentAsInt("spid", "");
                            if (slide == node.Slide && spid == node.SPID)
                            {
                                foundSpid = true;
                                stackid = reader.ReadElementContentAsInt("stackid", "");
                                string stmtstart = reader.ReadElementContentAsString("stmtstart", "");
                                string stmtend = reader.ReadElementContentAsString("stmtend", "");
                                string text = reader.ReadElementContentAsString("text", "");
                                // Text without the UnixNewLine flag is brought to CRLF line ends,
                                // so "a\nb" and "a\r\nb" both become "a\r\nb". Flagged text keeps
                                // its LF line ends.
                                if (unixnewline != "1")
                                    text = text.Replace("\r\n", "\n").Replace("\n", "\r\n");
                                node.ExecutionStack.Add(new FrameStack(string.IsNullOrEmpty(stmtstart)? -1 : int.Parse(stmtstart),
                                                                        string.IsNullOrEmpty(stmtend) ? -1: int.Parse(stmtend),
                                                                        text));
                            }
                            else if (foundSpid)
                                break;
                        }
                        while (reader.ReadToFollowing("ExecutionStack"));
                    }
                }
            }
            else
            {
                // The numbers are built into the SQL text, and the table is named by its
                // schema-qualified name instead of through %ZalbeMex%.
                DataTable dt = DatabaseServices.ExecuteSql(Connection, 
                                        "USE msdb SELECT * FROM ZalbeMexLockLogger._ZalbeMex_DbTools_LockExecStack WHERE " +
                                                " slide=" + node.Slide.ToString() + 
                                                " AND spid=" + node.SPID.ToString() +
                                                " ORDER BY stackid desc");
                foreach (DataRow row in dt.Rows)
                {
                    node.ExecutionStack.Add(new FrameStack(row.IsNull("stmtstart") ? -1 : (int)row["stmtstart"],
                                row.IsNull("stmtend") ? -1 : (int)row["stmtend"],
                                row.IsNull("text") ? string.Empty : (string)row["text"]));
                }
            }
        }

        private string MakeFilterSql(string sql, DateTime minValue, DateTime maxValue,
                                    ref string whereClause, out List<string> paramNames, out List<object> paramValues)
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
                if (whereClause.Length > 0)
                    whereClause += " AND ";

                whereClause += "DT < @date2";
                paramNames.Add("@date2");
                paramValues.Add(maxValue);
            }
            if (whereClause.Length > 0)
                sql = sql.Replace("%WHERE%", "WHERE " + whereClause);
            else
                sql = sql.Replace("%WHERE%", string.Empty);
            sql = PrepareScript(sql);

            return sql;
        }

        /// <summary>
        /// Builds one ServerLockGraph per blocking chain from lock rows with DT in [minValue,
        /// maxValue). Rows come from the file's Lock elements or from the lock log query, are
        /// ordered by slide, and pass through RemoveUnnecessarySlides. Rows are first grouped into
        /// graphs per slide, and those graphs are then split into connected groups of SPIDs. Each
        /// group then gets a placeholder node when needed, links to blockers, a database name and
        /// node positions.
        /// </summary>
        internal List<ServerLockGraph> GetLockMonitorData(DateTime minValue, DateTime maxValue)
        {
            DataTable dt = null;
            Dictionary<int, string> databaseNames = new Dictionary<int, string>();
            int serverVersion;

            if (FileName != string.Empty)
            {
                // Used when the file has no LockDelay element; the server path uses Delay instead.
                int delay = 2000;

                // These columns mirror the lock log table, so the shared row-to-node code below
                // works on either source.
                dt = new DataTable();
                dt.Columns.Add("DT", typeof(DateTime));
                dt.Columns.Add("slide", typeof(int));
                dt.Columns.Add("spid", typeof(int));
                dt.Columns.Add("blocked", typeof(int));
                dt.Columns.Add("dbid", typeof(int));
                dt.Columns.Add("waittime", typeof(int));
                dt.Columns.Add("objname", typeof(string));
                dt.Columns.Add("stmt", typeof(string));
                dt.Columns.Add("open_tran", typeof(int));
                dt.Columns.Add("lastwaittype", typeof(string));
                dt.Columns.Add("hostname", typeof(string));
                dt.Columns.Add("loginame", typeof(string));
                dt.Columns.Add("program_name", typeof(string));
                dt.Columns.Add("xml", typeof(string));
                using (XmlReader reader = XmlReader.Create(FileName))
                {
                    reader.ReadToFollowing("SQLVersion");
                    serverVersion = reader.ReadElementContentAsInt();

                    // ReadToFollowing only moves forward, so the Info elements must appear in the
                    // order ExportToXml writes them: SQLVersion before LockDelay.
                    if (reader.ReadToFollowing("LockDelay"))
                        delay = Int32.Parse(reader.ReadElementContentAsString("LockDelay", ""));


                    if (reader.ReadToFollowing("Database"))
                    {
                        do
                        {
                            // Database elements are read as siblings under Databases. Each one
                            // maps a dbid to a name, so nodes can be named without a server.
                            reader.Read();     // read start element
                            int dbid = int.Parse(reader.ReadElementContentAsString("dbid", ""));
                            string name = reader.ReadElementContentAsString("name", "");
                            databaseNames[dbid] = name;
                        }
                        while (reader.ReadToNextSibling("Database"));
                    }


                    if (reader.ReadToFollowing("Lock"))
                    {
                        do
                        {
                            reader.Read();
                            DateTime date = Convert.ToDateTime(reader.ReadElementContentAsString("DT", ""), CultureInfo.InvariantCulture);
                            // In a do-while loop, continue jumps to the loop condition, so an
                            // out-of-range lock skips its remaining elements and moves on to the
                            // next Lock.
                            if (date < minValue || date >= maxValue)
                                continue;

                            DataRow row = dt.NewRow();
                            row["DT"] = date;
                            row["slide"] = int.Parse(reader.ReadElementContentAsString("slide", ""));
                            int spid;
                            string val = reader.ReadElementContentAsString("spid", "");
                            // A spid or blocked value that is empty or not a number becomes 0, so
                            // such rows still load; a blocked value of 0 means the row gets no
                            // blocker link below.
                            if (!int.TryParse(val, out spid))
                                spid = 0;
                            row["spid"] = spid;
                            int blocked;
                            val = reader.ReadElementContentAsString("blocked", "");
                            if (!int.TryParse(val, out blocked))
                                blocked = 0;
                            row["blocked"] = blocked;
                            row["dbid"] = int.Parse(reader.ReadElementContentAsString("dbid", ""));


                            val = reader.ReadElementContentAsString("waittime", "");
                            // An empty waittime or open_tran, which is what the export writes for
                            // DBNull, is stored back as DBNull.
                            row["waittime"] = (val == string.Empty) ? DBNull.Value : (object)Int32.Parse(val);
                            row["objname"] = reader.ReadElementContentAsString("objname", "");
                            row["stmt"] = reader.ReadElementContentAsString("stmt", "");

                            val = reader.ReadElementContentAsString("open_tran", "");
                            row["open_tran"] = (val == string.Empty) ? DBNull.Value : (object)Int32.Parse(val);
                            row["lastwaittype"] = reader.ReadElementContentAsString("lastwaittype", "");
                            row["hostname"] = reader.ReadElementContentAsString("hostname", "");
                            row["loginame"] = reader.ReadElementContentAsString("loginame", "");
                            row["program_name"] = reader.ReadElementContentAsString("program_name", "");

                            // The xml element is optional, since it is exported only for version 9
                            // or later, so its presence is checked through the reader's current
                            // element name.
                            if (reader.Name == "xml")
                                row["xml"] = reader.ReadElementContentAsString("xml", "");

                            dt.Rows.Add(row);
                        }
                        while (reader.ReadToFollowing("Lock"));
                    }
                }
                // File rows are pruned with the delay stored in the file, so a file behaves like
                // the server it came from.
                RemoveUnnecessarySlides(dt, delay);
                _aggregations.Clear();
            }
            else
            {
                serverVersion = DatabaseServices.GetServerVersion(_databaseConnection);

                string whereClause = string.Empty;
                List<string> paramNames;
                List<object> paramValues;
                string sql = MakeFilterSql(_sqlReadLocks, minValue, maxValue, ref whereClause, out paramNames, out paramValues);
                dt = DatabaseServices.ExecuteSql(_databaseConnection, sql, paramNames.ToArray(), paramValues.ToArray());
                RemoveUnnecessarySlides(dt, Delay);

                _aggregations.Clear();

                // aggregations (max values)
                string agg = string.Empty;
                // Example: with only waittime in the list, this builds "MAX([waittime]) as
                // [MAX_waittime]"; further names are joined with commas.
                for (int i = 0; i < _measurementColumns.Count; i++)
                {
                    if (agg.Length > 0)
                        agg += ", ";
                    agg += "MAX([" + _measurementColumns[i] + "]) as [MAX_" + _measurementColumns[i] + "]";
                }
                agg = "USE msdb SELECT " + agg + " FROM %ZalbeMex%_ZalbeMex_DbTools_LockLog ";
                // Uses the same filter text and parameters as the row query, so the maximum covers
                // the same time range, taken before redundant slides are removed.
                if (whereClause.Length > 0)
                    agg += " WHERE " + whereClause;
                agg = PrepareScript(agg);
                DataTable res = DatabaseServices.ExecuteSql(_databaseConnection, agg, paramNames.ToArray(), paramValues.ToArray());
                for (int i = 0; i < _measurementColumns.Count; i++)
                {
                    double f = 0;
                    // A NULL maximum, which occurs when no rows match, becomes an empty string
                    // that TryParse turns into 0.
                    double.TryParse(res.Rows[0]["MAX_" + _measurementColumns[i]].ToString(), out f);
                    _aggregations.Add(_measurementColumns[i], f);

                    dt.Columns[_measurementColumns[i]].ExtendedProperties["MaxValue"] = f;
                }
            }

            List<ServerLockGraph> ret = new List<ServerLockGraph>();
            // With no rows, an empty list is returned before any column lookup.
            if (dt.Rows.Count == 0)
                return ret;

            int lastSlide = 0;
            ServerLockGraph currentLockGraph = null;
            int columnSlide, columnSpid, columnBlocked, columnDT, columnWaitTime, columnLastWaitType;
            int columnDbId, columnObjName, columnEventInfo, columnProgram, columnHost, columnLogin;
            int columnOpenTran, columnXML;

            // Column positions are looked up once. IndexOf returns -1 for a missing column, and
            // only xml is checked for that below, so it is the one column treated as optional.
            columnSlide = dt.Columns.IndexOf("slide");
            columnSpid = dt.Columns.IndexOf("spid");
            columnBlocked = dt.Columns.IndexOf("blocked");
            columnDT = dt.Columns.IndexOf("DT");
            columnWaitTime = dt.Columns.IndexOf("waittime");
            columnLastWaitType = dt.Columns.IndexOf("lastwaittype");
            columnDbId = dt.Columns.IndexOf("dbid");
            columnObjName = dt.Columns.IndexOf("objname");
            columnEventInfo = dt.Columns.IndexOf("stmt");
            columnProgram = dt.Columns.IndexOf("program_name");
            columnHost = dt.Columns.IndexOf("hostname");
            columnLogin = dt.Columns.IndexOf("loginame");
            columnOpenTran = dt.Columns.IndexOf("open_tran");
            columnXML = dt.Columns.IndexOf("xml");

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow row = dt.Rows[i];

                int curSlide = (int)row[columnSlide];
                // Rows are ordered by slide, so a change of slide starts a new graph whose time is
                // the DT of its first row.
                if (curSlide != lastSlide)
                {
                    currentLockGraph = new ServerLockGraph(serverVersion);
                    ret.Add(currentLockGraph);
                    lastSlide = curSlide;

                    currentLockGraph.Time = (DateTime)row[columnDT];
                }

                int spid = row.IsNull(columnSpid) ? 0: (int)row[columnSpid];
                int blocked = row.IsNull(columnBlocked) ? 0 : (int)row[columnBlocked];

                // A node may already exist as a placeholder created for an earlier row's blocker.
                // Reusing it lets that blocker's own row fill in the details instead of creating a
                // duplicate SPID.
                ServerLockGraphNode node = currentLockGraph.GetNodeBySpid(spid);
                if (node == null)
                    node = new ServerLockGraphNode(currentLockGraph);
                node.SPID = spid;
                node.BlockerSpid = blocked;
                node.WaitTime = row[columnWaitTime].ToString();
                node.LastWaitType = row[columnLastWaitType].ToString().Trim();

                int dbid = (int)row[columnDbId];

                string dbname;
                // Each unknown dbid is resolved once and then cached: through DB_NAME on the
                // server, or as the dbid's text for files that did not list it.
                if (!databaseNames.TryGetValue(dbid, out dbname))
                {
                    if (FileName == string.Empty)
                    {
                        DataTable dbtbl = DatabaseServices.ExecuteSql(_databaseConnection, "SELECT DB_NAME(" + dbid.ToString() + ")");
                        dbname = dbtbl.Rows[0][0].ToString().Trim();
                        databaseNames[dbid] = dbname;
                    }
                    else
                    {
                        dbname = dbid.ToString();
                        databaseNames[dbid] = dbname;
                    }
                }
                node.DatabaseName = dbname;

                if (columnXML >= 0)
                    node.Text = row[columnXML].ToString().Trim();

                node.Slide = curSlide;
                node.ObjectName = row[columnObjName].ToString().Trim();
                node.SourceCode = row[columnEventInfo].ToString();
                node.ClientApp = row[columnProgram].ToString();
                node.HostName = row[columnHost].ToString();
                node.LoginName = row[columnLogin].ToString();
                
                // When open_tran is NULL, TransCount is left unset on the node.
                object val = row[columnOpenTran];
                if (val != null && val != DBNull.Value)
                    node.TransCount = (int)val;

                // A blocker without its own row in this slide gets a placeholder node marked No
                // INFO, so the chain can still link to it.
                if (blocked != 0)
                {
                    ServerLockGraphNode parentNode = currentLockGraph.GetNodeBySpid(blocked);
                    if (parentNode == null)
                    {
                        parentNode = new ServerLockGraphNode(currentLockGraph);
                        parentNode.SPID = blocked;
                        parentNode.SourceCode = "No INFO";
                        if (parentNode.SPID == 0)
                            parentNode.SourceCode += Environment.NewLine + "Lock is gone";
                    }
                }
            }

            // combine together slides with the same SPIDs and connections between them
            for (int i = 0; i < ret.Count; )
            {
                // Splits each slide graph g into connected groups. Starting from g's first
                // remaining node, nodes are gathered through their blocker and the nodes they
                // block into a new graph inserted before g, then removed from g; when g is empty
                // it is removed. Example: a slide where 52 blocks 51 and 61 blocks 60 becomes two
                // graphs with the same time. i moves past each inserted graph, so it keeps
                // pointing at g.
                ServerLockGraph g = ret[i];
                while (g.Nodes.Count > 0)
                {
                    ServerLockGraph newServerLockGraph = new ServerLockGraph(serverVersion);
                    newServerLockGraph.Time = g.Time;
                    ret.Insert(i, newServerLockGraph);
                    i++;
                    newServerLockGraph.Nodes.Add(g.Nodes[0]);
                    // Nodes.Count grows during the loop, so each node added is expanded in turn;
                    // the loop is a breadth-first walk over blocker and blocked links.
                    for (int j = 0; j < newServerLockGraph.Nodes.Count; j++)
                    {
                        GraphNode node;

                        node = ((ServerLockGraphNode)newServerLockGraph.Nodes[j]).BlockerNode;
                        // Nodes with SPID 0 are not pulled in through links, so they never join
                        // two groups together.
                        if (node != null && ((ServerLockGraphNode)node).SPID != 0 && !newServerLockGraph.Nodes.Contains(node))   // copy blocker
                            newServerLockGraph.Nodes.Add(node);

                        IList<ServerLockGraphNode> list = ((ServerLockGraphNode)newServerLockGraph.Nodes[j]).BlockedByNode;
                        foreach (ServerLockGraphNode child in list)    // copy blocked
                        {
                            if (child.SPID != 0 && !(newServerLockGraph.Nodes.Contains(child)))
                                newServerLockGraph.Nodes.Add(child);
                        }
                    }
                    // After a group is complete, its nodes leave g and point to the new graph, so
                    // each node belongs to exactly the graph that lists it.
                    foreach (GraphNode node in newServerLockGraph.Nodes)
                    {
                        g.Nodes.Remove(node);
                        // change child graph parent
                        node.Graph = newServerLockGraph;
                    }
                }
                // Reached only when g is empty. At this point i points at g, so removing it leaves
                // i at the next original graph.
                ret.RemoveAt(i);
            }

            for (int i = 0; i < ret.Count; i++)
            {
                ServerLockGraph g = ret[i];
                string databaseName = String.Empty;
                bool severalDatabases = false;

                // A lone node with no blocker and a last wait type other than KILL gets a
                // companion node with SPID 0, marked Lock is gone and constructed for the same
                // graph.
                if (g.Nodes.Count == 1 && ((ServerLockGraphNode)g.Nodes[0]).BlockerSpid == 0 &&
                    ((ServerLockGraphNode)g.Nodes[0]).LastWaitType != "KILL")
                {
                    ServerLockGraphNode node = new ServerLockGraphNode(g);
                    node.SPID = 0;
                    node.SourceCode = "No INFO" + Environment.NewLine + "Lock is gone";
                }

                for (int j = 0; j < g.Nodes.Count; j++)
                {
                    ServerLockGraphNode node = g.Nodes[j] as ServerLockGraphNode;
                    
                    if (node.DatabaseName.Length > 0)
                    {
                        if (databaseName.Length == 0)
                            databaseName = node.DatabaseName;
                        // severalDatabases becomes true when nodes are in different databases. In
                        // that case the graph gets no DatabaseName.
                        if (node.DatabaseName != databaseName)
                            severalDatabases = true;
                    }
                    
                    // Each node with a blocker gets one link to it, labelled with the node's
                    // object name and carrying that name as an extended property.
                    ServerLockGraphNode parentNode = node.BlockerNode;
                    if (parentNode != null)
                    {
                        ServerLockGraphNodeLink link = new ServerLockGraphNodeLink(node, parentNode);
                        link.ExtendedProperties["Object name"] = node.ObjectName;
                        link.Text = node.ObjectName;
                        g.Links.Add(link);
                    }
                }
                if (!severalDatabases)
                    g.DatabaseName = databaseName;
                // Positions are reset only after all links of the graph exist.
                ResetNodePositions(g);
            }


            return ret;
        }

        /// <summary>
        /// Lays out the graph's nodes for the chart's panel size; the size falls back as described
        /// inside.
        /// </summary>
        internal void ResetNodePositions(ServerLockGraph graph)
        {
            int width = 300;
            int height = 300;
            // Uses the chart panel size when it is available. Otherwise (also without a
            // PluginControl) positions are based on 300x300.
            if (_instance != null && _instance.SelectedPage == PluginPage.Chart)
            {
                try
                {
                    ServerLockGraphCtrl ctrl = (PluginControlInstance.CurrentControl as Page3_Installed).PageChart.GraphContainer.GraphControl;
                    width = ctrl.GraphPanelWidth;
                    height = ctrl.GraphPanelHeight;
                }
                catch {}
            }
            graph.ResetNodePositions(width, height);
        }

        /// <summary>
        /// Deletes a slide's rows when the slide right after it contains every spid, blocked pair
        /// of it within 2*delay milliseconds. As a result, a chain seen on several consecutive
        /// samples keeps only its latest sample. Example: if B contains A and C contains B, only C
        /// remains. Rows must be ordered by slide. Every row visited also gets NUL characters in
        /// lastwaittype replaced by spaces, and a NULL there replaced by an empty string.
        /// </summary>
        private void RemoveUnnecessarySlides(DataTable table, int delay)
        {
            if (table.Rows.Count == 0)
                return;

            DataRow row = table.Rows[0];
            int slide = (int)row["slide"];
            // Both slides start with the first row's id and no data. Because Contain returns false
            // for an empty slide, the first boundary never removes anything.
            Slide previousSlide = new Slide(slide);
            Slide currentSlide = new Slide(slide);

            int i = 0;
            int parent = 1;
            while (i < table.Rows.Count)
            {
                row = table.Rows[i];
                slide = (int)row["slide"];

                int spid = row.IsNull("spid") ? 0 : (int)row["spid"];
                int blocked = row.IsNull("blocked") ? 0 : (int)row["blocked"];

                // A new slide id closes currentSlide, and at this point i is the index of the new
                // slide's first row.
                if (!(currentSlide.id == slide))
                {
                    if (currentSlide.Contain(previousSlide, delay))
                    {
                        // currentSlide's rows are the last currentSlide.data.Count rows before i,
                        // and previousSlide's rows sit directly before them, so this is the index
                        // of previousSlide's first row. Example: i=10, currentSlide 3 rows,
                        // previousSlide 2 rows gives 5, and rows 5 and 6 are removed.
                        int firstRowIndex = i - currentSlide.data.Count - previousSlide.data.Count;
                        for (int k = 0; k < previousSlide.data.Count; k++)
                        {
                            // Removing at the same index each time deletes the run of previousSlide
                            // rows one by one, because later rows shift down into that index.
                            table.Rows.RemoveAt(firstRowIndex);
                        }
                        parent--;
                        // Moves i back by the number of removed rows so that it still points at
                        // the row that closed currentSlide.
                        i -= previousSlide.data.Count;
                    }

                    previousSlide = currentSlide;
                    currentSlide = new Slide(slide);

                    parent++;
                }

                // Runs on every row, including rows removed later; (char)0 is the NUL character.
                row["lastwaittype"] = row.IsNull("lastwaittype") ? "" : ((string)row["lastwaittype"]).Replace((char)0, ' ');
                currentSlide.data.Add(new SlideData(spid, blocked, (DateTime)row["DT"]));

                i++;
            }
            // The final slide has no following boundary, so its check against the previous slide
            // runs after the loop, where i equals the row count.
            if (currentSlide.Contain(previousSlide, delay))
            {
                int firstRowIndex = i - currentSlide.data.Count - previousSlide.data.Count;
                for (int k = 0; k < previousSlide.data.Count; k++)
                {
                    table.Rows.RemoveAt(firstRowIndex);
                }
            }
        }

        /// <summary>
        /// Returns an already open connection that the caller must close. Each call opens a new one
        /// from the msdb clone's connection string.
        /// </summary>
        internal SqlConnection CreateNativeConnection()
        {
            SqlConnection connection = new SqlConnection(DatabaseServices.GetConnectionString(_databaseConnection));
            connection.Open();

            return connection;
        }

        #region Installation
               
        /// <summary>
        /// Thread body started by InstallUI. It reads the settings from the parameter dictionary,
        /// checks that the agent is running, and then installs the lock monitor, the deadlock
        /// monitor and the shared objects in that order; each later step runs only when no errors
        /// were recorded. An early stop writes a message to args["status"] and closes the progress
        /// form with Abort. Otherwise the form closes with OK, and the restart message may follow.
        /// </summary>
        private void StartInstall(object param)
        {
            _showRestartServerMessage = false;

            ApplicationServices.ProgressForm.UpdateProgress(0, Strings.Caption_InstallingPreparing);

            // The keys and types must match those InstallUI adds; a missing key throws, and a
            // wrong type fails the cast.
            Dictionary<string, object> args = param as Dictionary<string, object>;
            bool monitorLocks = (bool)args["monitorLocks"];
            bool monitorDeadlocks = (bool)args["monitorDeadlocks"];
            int delay = (int)args["delay"];
            int killDelay = (int)args["killDelay"];
            string killExclusion = (string)args["killExclusion"];
            int alertLock = (int)args["alertLock"];
            int alertKill = (int)args["alertKill"];
            int alertDeadlock = (int)args["alertDeadlock"];
            int alertLockSuspend = (int)args["alertLockSuspend"];
            List<string> databases = (List<string>)args["databases"];

            this.Exceptions.Clear();
            NonCriticalExceptions.Clear();

            // Waits while the cancel prompt is open. CancelInstallClick creates the event and sets
            // it once the user answers, then clears the field, so each wait reads it once.
            AutoResetEvent cancelEvent;
            if ((cancelEvent = _cancelAutoEvent) != null)
                WaitHandle.WaitAll(new AutoResetEvent[] { cancelEvent });

            if (!DatabaseServices.IsAgentRunning(Connection))
            {
                AddSpyEvent("IEag");
                args["status"] = Strings.Error_SqlAgentIsNotRunning;
                ApplicationServices.ProgressForm.CloseProgressForm(DialogResult.Abort);
                return;
            }

            if (monitorLocks)
            {
                // A zero or negative delay aborts before anything is written, even when deadlocks
                // were also requested.
                if (delay <= 0)
                {
                    args["status"] = Strings.Error_LockDelayValueError;
                    ApplicationServices.ProgressForm.CloseProgressForm(DialogResult.Abort);
                    return;
                }
                ApplicationServices.ProgressForm.UpdateProgress(10, Strings.Caption_InstallingLockMonitor);
                InstallLockMonitorUI(delay, killDelay, killExclusion, alertLock, alertKill, alertLockSuspend);
            }

            if ((cancelEvent = _cancelAutoEvent) != null)
                WaitHandle.WaitAll(new AutoResetEvent[] { cancelEvent });

            if (monitorDeadlocks)
            {
                // Skipped when the lock monitor step recorded errors, so a failed first step
                // leaves no further objects behind.
                if (Exceptions.Count == 0)
                {
                    ApplicationServices.ProgressForm.UpdateProgress(30, Strings.Caption_InstallingDeadlockMonitor);
                    InstallDeadlockMonitorUI(databases.ToArray());
                }
            }

            if ((cancelEvent = _cancelAutoEvent) != null)
                WaitHandle.WaitAll(new AutoResetEvent[] { cancelEvent });

            // The shared objects, which hold the settings read back by Delay and the other
            // properties, are written only when no earlier step failed.
            if ((monitorLocks || monitorDeadlocks) && Exceptions.Count == 0)
            {
                ApplicationServices.ProgressForm.UpdateProgress(60, Strings.Caption_InstallingCommonObjects);
                InstallVersionInformationUI(monitorLocks, monitorDeadlocks, delay, killDelay, killExclusion, alertLock, alertKill, alertDeadlock, alertLockSuspend);
                ApplicationServices.ProgressForm.UpdateProgress(80, Strings.Caption_InstallingCommonObjects);
            }

            ApplicationServices.ProgressForm.UpdateProgress(100, Strings.Caption_InstallationCompleted);

            //2005
            try
            {
                // License registration failures are ignored and do not affect the installation
                // result.
                if (DatabaseServices.GetServerVersion(Connection) >= 9)
                    PluginFactory.ConfirmLicense(Connection);
                else
                    PluginFactory.VerifyLicense(Connection);
            }
            catch { }

            if ((cancelEvent = _cancelAutoEvent) != null)
                WaitHandle.WaitAll(new AutoResetEvent[] { cancelEvent });

            ApplicationServices.ProgressForm.CloseProgressForm(DialogResult.OK);

            // Runs on the installation thread after the progress form has closed.
            if (_showRestartServerMessage)
                MessageBox.Show(string.Format(Strings.Message_SqlServerRestartRequired, Connection), Strings.PLUGIN_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Handles the progress form's cancel button. It creates the event first, so the worker
        /// blocks at its next checkpoint while the question is open. On Yes it sets e.Cancel,
        /// aborts the worker if it is alive, and removes whatever was installed. Either way it then
        /// releases the worker and clears the field, so later checkpoints do not wait.
        /// </summary>
        private void CancelInstallClick(object sender, CancelEventArgs e)
        {
            _cancelAutoEvent = new AutoResetEvent(false);
            e.Cancel = false;
            DialogResult dr = MessageBox.Show(Strings.Caption_CancelInstallationPrompt, Strings.PLUGIN_NAME, MessageBoxButtons.YesNo, MessageBoxIcon.Information);

            if (dr == DialogResult.Yes)
            {
                e.Cancel = true;

                if (_threadInstallation != null && _threadInstallation.IsAlive)
                    _threadInstallation.Abort();

                DeinstallUI(false, false);
            }
            _cancelAutoEvent.Set();
            _cancelAutoEvent = null;
        }

        /// <summary>
        /// Runs StartInstall on a new thread under the progress form and interprets the outcome.
        /// Abort shows the status message and returns false. Recorded errors are shown unless the
        /// user cancelled, may trigger deinstallation, and return false. Non-critical errors are
        /// only shown. Every other case, including a cancel, returns true.
        /// </summary>
        internal bool InstallUI(bool uninstallIfError, bool monitorLocks, bool monitorDeadlocks, int delay,
                                List<string> databases,    
                                int killDelay, string killExclusion, int alertLock, int alertKill, int alertDeadlock, int alertLockSuspend)
        {
            AddSpyEvent("IUI");

            _threadInstallation = new Thread(new ParameterizedThreadStart(this.StartInstall));
            _cancelAutoEvent = null;

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("monitorLocks", monitorLocks);
            parameters.Add("monitorDeadlocks", monitorDeadlocks);
            parameters.Add("databases", databases);
            parameters.Add("delay", delay);
            parameters.Add("killDelay", killDelay);
            parameters.Add("killExclusion", killExclusion);
            parameters.Add("alertLock", alertLock);
            parameters.Add("alertKill", alertKill);
            parameters.Add("alertDeadlock", alertDeadlock);
            parameters.Add("alertLockSuspend", alertLockSuspend);
            // status starts empty; StartInstall fills it before closing the form with Abort.
            parameters.Add("status", "");

            // The cancel handler is attached only for this run and detached in finally. A new
            // delegate for the same method and target matches the attached one, so the removal
            // works.
            ApplicationServices.ProgressForm.CancelClick += new CancelEventHandler(CancelInstallClick);
            try
            {
                DialogResult result = ApplicationServices.ProgressForm.ShowProgressForm(Strings.Caption_Installation, _threadInstallation, parameters);

                if (result == DialogResult.Abort)
                {
                    AddSpyEvent("IA");
                    MessageBox.Show((string)parameters["status"], Strings.PLUGIN_NAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    
                    return false;
                }
                else
                if (Exceptions.Count > 0 && result != DialogResult.Cancel)
                {
                    AddSpyEvent("IE" + Exceptions.Count.ToString());
                    ApplicationServices.ShowExceptionDialog(Exceptions, Strings.Caption_InstallationErrors, Strings.Message_InstallationErrorSummary);
                    if (uninstallIfError)
                        DeinstallUI(false, false);

                    return false;
                }
                else if (this.NonCriticalExceptions.Count > 0 && result != DialogResult.Cancel)
                {
                    ApplicationServices.ShowExceptionDialog(NonCriticalExceptions, "Non-Critical Errors", "These errors are not critial. Deadlock detector has been installed.");
                }
            }
            finally
            {
                ApplicationServices.ProgressForm.CancelClick -= new CancelEventHandler(CancelInstallClick);
            }
            return true;
        }

        #endregion Installation

        #region Public properties

        internal Dictionary<string, double> Aggregations
        {
            get { return _aggregations; }
        }

        internal PluginControl PluginControlInstance
        {
            get { return _instance; }
            set { _instance = value; }
        }

        /// <summary>
        /// Lock delay in milliseconds, as stored by the installation-data procedure. It is 0 when
        /// nothing is installed or the read fails, and each read runs the probe and the procedure
        /// again.
        /// </summary>
        internal int Delay
        {
            get
            {
                if (IsPluginInstalled())
                {
                    try
                    {
                        string sql = PrepareScript("USE msdb EXEC %ZalbeMex%_ZalbeMex_DbTools_LockLog_GetInstallationData");
                        DataTable t = DatabaseServices.ExecuteSql(_databaseConnection, sql);
                        return int.Parse(t.Rows[0]["LockDelay"].ToString());
                    }
                    catch
                    {
                        return 0;
                    }
                }
                else
                    return 0;
            }
        }

        /// <summary>
        /// Same pattern as Delay for the KillDelay column: 0 when nothing is installed or the read
        /// fails.
        /// </summary>
        internal int KillDelay
        {
            get
            {
                if (IsPluginInstalled())
                {
                    try
                    {
                        string sql = PrepareScript("USE msdb EXEC %ZalbeMex%_ZalbeMex_DbTools_LockLog_GetInstallationData");
                        DataTable t = DatabaseServices.ExecuteSql(_databaseConnection, sql);
                        return int.Parse(t.Rows[0]["KillDelay"].ToString());
                    }
                    catch
                    {
                        return 0;
                    }
                }
                else
                    return 0;
            }
        }
        
        /// <summary>
        /// Same pattern as Delay for the AlertLock column; a failure returns 0 instead of throwing.
        /// </summary>
        internal int AlertLock
        {
            get 
            {
                if (IsPluginInstalled())
                {
                    try
                    {
                        string sql = PrepareScript("USE msdb EXEC %ZalbeMex%_ZalbeMex_DbTools_LockLog_GetInstallationData");
                        DataTable t = DatabaseServices.ExecuteSql(_databaseConnection, sql);
                        return int.Parse(t.Rows[0]["AlertLock"].ToString());
                    }
                    catch
                    {
                        return 0;
                    }
                }
                else
                    return 0;
            }
        }

        /// <summary>
        /// Same pattern as Delay for the AlertKill column; a failure returns 0 instead of throwing.
        /// </summary>
        internal int AlertKill
        {
            get
            {
                if (IsPluginInstalled())
                {
                    try
                    {
                        string sql = PrepareScript("USE msdb EXEC %ZalbeMex%_ZalbeMex_DbTools_LockLog_GetInstallationData");
                        DataTable t = DatabaseServices.ExecuteSql(_databaseConnection, sql);
                        return int.Parse(t.Rows[0]["AlertKill"].ToString());
                    }
                    catch
                    {
                        return 0;
                    }
                }
                else
                    return 0;
            }
        }

        /// <summary>
        /// Same pattern as Delay for the AlertDeadlock column; a failure returns 0 instead of
        /// throwing.
        /// </summary>
        internal int AlertDeadlock
        {
            get
            {
                if (IsPluginInstalled())
                {
                    try
                    {
                        string sql = PrepareScript("USE msdb EXEC %ZalbeMex%_ZalbeMex_DbTools_LockLog_GetInstallationData");
                        DataTable t = DatabaseServices.ExecuteSql(_databaseConnection, sql);
                        return int.Parse(t.Rows[0]["AlertDeadlock"].ToString());
                    }
                    catch
                    {
                        return 0;
                    }
                }
                else
                    return 0;
            }
        }
        
        /// <summary>
        /// Returns the stored exclusion list as text, or an empty string when nothing is installed
        /// or the read fails.
        /// </summary>
        internal string KillExclusion
        {
            get 
            {
                if (IsPluginInstalled())
                {
                    try
                    {
                        string sql = PrepareScript("USE msdb EXEC %ZalbeMex%_ZalbeMex_DbTools_LockLog_GetInstallationData");
                        DataTable t = DatabaseServices.ExecuteSql(_databaseConnection, sql);
                        return t.Rows[0]["KillExclusion"].ToString();
                    }
                    catch 
                    {
                        return string.Empty;
                    }
                }
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// StartTime from the installation data, parsed with the current culture. It is MinValue
        /// for files or when nothing is installed, and query or parse errors are not caught here.
        /// </summary>
        internal DateTime InstallationDateTime
        {
            get
            {
                if (FileName == string.Empty && IsPluginInstalled())
                {
                    string sql = PrepareScript("USE msdb EXEC %ZalbeMex%_ZalbeMex_DbTools_LockLog_GetInstallationData");
                    DataTable t = DatabaseServices.ExecuteSql(_databaseConnection, sql);
                    return DateTime.Parse(t.Rows[0]["StartTime"].ToString());
                }
                else
                    return DateTime.MinValue;
            }
        }

        /// <summary>
        /// The getter runs sp_help_operator only when the operator exists, so a missing operator or
        /// a NULL address gives an empty string. The setter passes the address as a parameter.
        /// </summary>
        public string EmailForDefaultOperator
        {
            get
            {
                DataTable dt = DatabaseServices.ExecuteSql(Connection, "IF ((SELECT COUNT(*) FROM msdb..sysoperators WHERE name='%name%') > 0)   EXEC msdb.dbo.sp_help_operator '%name%'".Replace("%name%", Plugin.DEFAULT_OPERATOR));
                if (dt.Rows.Count > 0 && !dt.Rows[0].IsNull("email_address"))
                    return (string)dt.Rows[0]["email_address"];
                else
                    return string.Empty;
            }
            set
            {
                // The operator name is written literally here rather than taken from
                // DEFAULT_OPERATOR.
                string sql = PrepareScript("EXEC msdb.dbo.sp_update_operator @name='Deadlock Detector – Default operator', @email_address=@newEmail");

                using (SqlCommand cmd = new SqlCommand(sql, CreateNativeConnection()))
                {   
                    cmd.Parameters.AddWithValue("@newEmail", value);
                    cmd.ExecuteNonQuery();
                    cmd.Connection.Close();
                }
            }
        }

        /// <summary>
        /// Minutes between responses of the lock alert. The server stores seconds, so reading
        /// divides by 60 and writing multiplies: 15 minutes is written as 900, and 900 reads back
        /// as 15. Read failures return ALERT_LOCK_SUSPEND, and write failures are ignored.
        /// </summary>
        public int AlertLockSuspend
        {
            get
            {
                int min = Plugin.ALERT_LOCK_SUSPEND;

                try
                {
                    DataTable dt = DatabaseServices.ExecuteSql(Connection, "exec msdb..sp_help_alert 'Deadlock Detector – Lock is detected'");
                    // Integer division drops leftover seconds, so 130 seconds reads as 2 minutes.
                    if (dt.Rows.Count > 0 && !dt.Rows[0].IsNull("delay_between_responses"))
                        return ((int)dt.Rows[0]["delay_between_responses"]) / 60;
                }
                catch
                {
                }
                return min;
            }
            set
            {
                try
                {
                    string sql = PrepareScript("EXEC msdb.dbo.sp_update_alert @name='Deadlock Detector – Lock is detected', @delay_between_responses=@newDelay");

                    using (SqlCommand cmd = new SqlCommand(sql, CreateNativeConnection()))
                    {
                        cmd.Parameters.AddWithValue("@newDelay", value * 60);
                        cmd.ExecuteNonQuery();
                        cmd.Connection.Close();
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Flags of the installed monitors from the installation data. A file reports both
        /// monitors, and a failed read reports None.
        /// </summary>
        internal PluginFlags InstalledMonitors
        {
            get
            {
                DataTable dt = null;
                PluginFlags ret = PluginFlags.None;

                // A file always reports both monitors, so the export and chart paths for both are
                // enabled.
                if (FileName != string.Empty)
                    return PluginFlags.LockMonitor | PluginFlags.DeadlockMonitor;

                try
                {
                    string sql = PrepareScript("EXEC %ZalbeMex%_ZalbeMex_DbTools_LockLog_GetInstallationData");

                    dt = DatabaseServices.ExecuteSql(_databaseConnection, sql);
                    ret = (PluginFlags)dt.Rows[0]["LoggerSettings"];
                }
                catch
                {
                }
                return ret;
            }
        }

        /// <summary>
        /// Names of the databases whose rows have tracked set to 1 in the databases table.
        /// </summary>
        internal List<string> MonitoredDatabases
        {
            get
            {
                List<string> res = new List<string>();

                DataTable dt = DatabaseServices.ExecuteSql(_databaseConnection, PrepareScript("SELECT * FROM %ZalbeMex%_ZalbeMex_DbTools_LockLog_Databases WHERE tracked = 1"));
                for (int i = 0; i < dt.Rows.Count; i++)
                    res.Add(dt.Rows[i]["dname"].ToString());

                return res;
            }
        }

        #endregion Public properties

        #region Server management

        internal void CheckLicense()
        {
        }

        /// <summary>
        /// Runs the history-clearing procedure with a 120-second command timeout. It then rewrites
        /// the installation data with the current time as the new start, reading each other setting
        /// back from the server first. The later start time also moves the starting point
        /// RefreshDeadlockLog2000 uses.
        /// </summary>
        internal void ClearHistory(DateTime clearBefore)
        {
            if (Connection == null)
                return;

            string sql = PrepareScript("USE msdb EXEC %ZalbeMex%_ZalbeMex_DbTools_LockLog_ClearHistory @clearBefore");
            using (SqlCommand cmd = new SqlCommand(sql, CreateNativeConnection()))
            {
                cmd.Parameters.AddWithValue("@clearBefore", clearBefore);
                cmd.CommandTimeout = 120;
                cmd.ExecuteNonQuery();
                cmd.Connection.Close();
            }
            ChangeGetInstallationData(DateTime.Now, Delay, KillDelay, KillExclusion, AlertLock, AlertKill, AlertDeadlock, AlertLockSuspend);
        }

        /// <summary>
        /// Regenerates only the installation-data procedure from the common script with new values,
        /// turning its CREATE into ALTER so the settings change without reinstalling other objects.
        /// The flags come from InstalledMonitors, so they keep their current value.
        /// </summary>
        private void ChangeGetInstallationData(DateTime installData, int delay, int killDelay, string killExclusion, int alertLock, int alertKill, int alertDeadlock, int alertLockSuspend)
        {
            Regex regex = new Regex(@"^GO", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            string sql = Scripts.InstallCommonScripts;
            sql = SetCommonParameters(sql, installData, (int)InstalledMonitors, delay, killDelay, killExclusion, alertLock, alertKill, alertDeadlock, alertLockSuspend);
            sql = PrepareScript(sql);
            string[] statements = regex.Split(sql);

            using (IDbCommand cmd = new SqlCommand())
            {
                cmd.Connection = CreateNativeConnection();

                foreach (string text in statements)
                {
                    // Only the first batch that names the procedure is run; the loop stops after
                    // it.
                    if (text.Length > 0 && text.Contains("_ZalbeMex_DbTools_LockLog_GetInstallationData"))
                    {
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = text.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
                        cmd.ExecuteNonQuery();
                        break;
                    }
                }

                cmd.Connection.Close();
            }
        }

        /// <summary>
        /// Stops the monitor, rewrites the stored settings, then starts the monitor with the new
        /// values. Errors from this call alone are shown afterwards.
        /// </summary>
        internal void ChangeDelay(int delay, int killDelay, string killExclusion, int alertLock, int alertKill, int alertDeadlock, int alertLockSuspend)
        {
            Exceptions.Clear();
            ExecuteSqlStatements(Scripts.StopLockMonitor, string.Empty);
            // InstallationDateTime is read before the rewrite, so the stored start time stays the
            // same.
            ChangeGetInstallationData(InstallationDateTime, delay, killDelay, killExclusion, alertLock, alertKill, alertDeadlock, alertLockSuspend);
            StartLockMonitor(delay, killDelay, killExclusion, alertLock, alertKill, alertLockSuspend);

            if (Exceptions.Count > 0)
                ApplicationServices.ShowExceptionDialog(Exceptions, "Error", "");
        }

        /// <summary>
        /// Fills the start script's placeholders. Example: killExclusion "SQLAgent%,abc" gives the
        /// filter " AND program_name NOT LIKE ''SQLAgent%'' AND program_name NOT LIKE ''abc''", and
        /// the 2000 filter doubles each quote again. delay, killDelay and the alert numbers are
        /// inserted as plain numbers.
        /// </summary>
        private void StartLockMonitor(int delay, int killDelay, string killExclusion, int alertLock, int alertKill, int alertLockSuspend)
        {
            StringBuilder filter = new StringBuilder();
            StringBuilder filter2000 = new StringBuilder();
            // Split always returns at least one element, so an empty killExclusion still produces
            // one filter, with an empty pattern.
            string[] exceptions = killExclusion.Split(',');
            foreach (string exlusion in exceptions)
            {
                filter.Append(@" AND program_name NOT LIKE ''" + exlusion + "''");
                filter2000.Append(@" AND program_name NOT LIKE ''''" + exlusion + "''''");
            }

            string sql = Scripts.StartLockMonitor(DatabaseServices.GetServerVersion(Connection)).Replace("%delay%", delay.ToString())
                                                                                .Replace("%killDelay%", killDelay.ToString())
                                                                                .Replace("%killFilter%", filter.ToString())
                                                                                .Replace("%killFilter2000%", filter2000.ToString())
                                                                                .Replace("%alertLock%", alertLock.ToString())
                                                                                .Replace("%alertKill%", alertKill.ToString());
            ExecuteSqlStatements(PrepareScript(sql), "");
        }

        /// <summary>
        /// Falls back to the local clock only before OnConnected has built the msdb connection.
        /// </summary>
        internal DateTime GetServerDate()
        {
            if (_databaseConnection == null)
                return DateTime.Now;

            DataTable t = DatabaseServices.ExecuteSql(_databaseConnection, PrepareScript(_sqlGetDate));

            return (DateTime)t.Rows[0][0];
        }

        #endregion Server management

        #region File opertions

        /// <summary>
        /// Writes a DLDdata document with Info, Databases, then Locks and Deadlocks for the
        /// installed monitors, and execution stacks on request, all filtered to [from, to). The
        /// file readers here walk these elements forward in this order, so the element names and
        /// order must stay in step with them.
        /// </summary>
        internal void ExportToXml(string fileName, DateTime from, DateTime to, bool includeExecutionStack)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.NewLineHandling = NewLineHandling.Entitize;
            // Entitize writes CR and LF inside text as character references, so line ends survive
            // the round trip through XmlReader.
            using (XmlWriter writer = XmlWriter.Create(fileName, settings))
            {
                writer.WriteStartElement("DLDdata");
                writer.WriteStartElement("Info");
                writer.WriteElementString("SQLVersion", DatabaseServices.GetServerVersion(Connection).ToString());
                writer.WriteElementString("ProductVersion", Assembly.GetExecutingAssembly().GetName().Version.ToString());
                DataTable dt = DatabaseServices.ExecuteSql(_databaseConnection, PrepareScript("EXEC %ZalbeMex%_ZalbeMex_DbTools_LockLog_GetVersion"));
                writer.WriteElementString("LoggerVersion", dt.Rows[0][0].ToString());
                PluginFlags monitoredObjects = InstalledMonitors;
                writer.WriteElementString("LoggerSettings", ((int)monitoredObjects).ToString());
                writer.WriteElementString("LockDelay", Delay.ToString());
                writer.WriteElementString("StartTime", InstallationDateTime.ToString(@"yyyy'-'MM'-'dd'T'HH':'mm':'ss"));
                writer.WriteEndElement();

                writer.WriteStartElement("Databases");

                IDataReader dr;
                IDbConnection conn;
                // Every database on the server is written, so file readers can name nodes by dbid.
                using (dr = DatabaseServices.ExecuteReader(Connection, PrepareScript("SELECT dbid, name FROM master.dbo.sysdatabases"), out conn))
                {
                    while (dr.Read())
                    {
                        writer.WriteStartElement("Database");
                        writer.WriteElementString("dbid", dr.GetValue(dr.GetOrdinal("dbid")).ToString());
                        writer.WriteElementString("name", dr.GetValue(dr.GetOrdinal("name")).ToString());
                        writer.WriteEndElement();
                    }
                    dr.Close();
                    if (conn != null)
                        conn.Close();
                }
                writer.WriteEndElement();

                bool is2005 = DatabaseServices.GetServerVersion(Connection) >= 9;

                // These values track the slide range of the exported locks for the execution-stack
                // query. With no locks exported, the range stays at int.MaxValue to 0 and selects
                // no stacks.
                int firstSlide = int.MaxValue;
                int lastSlide = 0;
                if ((monitoredObjects & PluginFlags.LockMonitor) == PluginFlags.LockMonitor)
                {
                    writer.WriteStartElement("Locks");
                    string whereClause = string.Empty;

                    List<string> paramNames;
                    List<object> paramValues;
                    string sql = MakeFilterSql(_sqlReadLocks, from, to, ref whereClause, out paramNames, out paramValues);

                    using (dr = DatabaseServices.ExecuteReader(Connection, sql,  out conn, paramNames.ToArray(), paramValues.ToArray()))
                    {
                        while (dr.Read())
                        {
                            writer.WriteStartElement("Lock");
                            // DT is written in the invariant culture, and the file readers parse
                            // it back the same way, so both sides must change together.
                            writer.WriteElementString("DT", Convert.ToString(dr.GetDateTime(dr.GetOrdinal("DT")), CultureInfo.InvariantCulture));
                            int slide = dr.GetInt32(dr.GetOrdinal("slide"));
                            firstSlide = Math.Min(firstSlide, slide);
                            lastSlide = Math.Max(lastSlide, slide);
                            writer.WriteElementString("slide", slide.ToString());
                            writer.WriteElementString("spid", dr.GetValue(dr.GetOrdinal("spid")).ToString());
                            writer.WriteElementString("blocked", dr.GetValue(dr.GetOrdinal("blocked")).ToString());
                            writer.WriteElementString("dbid", dr.GetValue(dr.GetOrdinal("dbid")).ToString());
                            writer.WriteElementString("waittime", dr.GetValue(dr.GetOrdinal("waittime")).ToString());
                            writer.WriteElementString("objname", RemoveInvalidChars(dr.GetValue(dr.GetOrdinal("objname")).ToString()));
                            writer.WriteElementString("stmt", RemoveInvalidChars(dr.GetValue(dr.GetOrdinal("stmt")).ToString()));
                            writer.WriteElementString("open_tran", dr.GetValue(dr.GetOrdinal("open_tran")).ToString());
                            writer.WriteElementString("lastwaittype", RemoveInvalidChars(dr.GetValue(dr.GetOrdinal("lastwaittype")).ToString().TrimEnd(' ')));
                            writer.WriteElementString("hostname", RemoveInvalidChars(dr.GetValue(dr.GetOrdinal("hostname")).ToString().TrimEnd(' ')));
                            writer.WriteElementString("loginame", RemoveInvalidChars(dr.GetValue(dr.GetOrdinal("loginame")).ToString().TrimEnd(' ')));
                            writer.WriteElementString("program_name", RemoveInvalidChars(dr.GetValue(dr.GetOrdinal("program_name")).ToString().TrimEnd(' ')));
                            // Only version 9 or later tables have the xml column.
                            if (is2005)
                            {
                                if (dr.IsDBNull(dr.GetOrdinal("xml")))
                                    writer.WriteElementString("xml", string.Empty);
                                else
                                    writer.WriteElementString("xml", dr.GetString(dr.GetOrdinal("xml")));
                            }
                            writer.WriteEndElement();
                        }

                        dr.Close();
                        if (conn != null)
                            conn.Close();
                    }
                    writer.WriteEndElement();
                }

                if ((monitoredObjects & PluginFlags.DeadlockMonitor) == PluginFlags.DeadlockMonitor)
                {
                    string whereClause = string.Empty;
                    List<string> paramNames;
                    List<object> paramValues;
                    string sql;

                    // For version 9 or later, the filtered SQL is used only by the Deadlocks block
                    // below.
                    if (is2005)
                        sql = MakeFilterSql("USE msdb SELECT * FROM %ZalbeMex%_ZalbeMex_DbTools_DeadlockLog %WHERE% ORDER BY id",
                                            from, to, ref whereClause, out paramNames, out paramValues);
                    else
                    {
                        sql = MakeFilterSql("USE msdb SELECT * FROM %ZalbeMex%_ZalbeMex_DbTools_DeadlockLog2000 %WHERE% ORDER BY id",
                                            from, to, ref whereClause, out paramNames, out paramValues);

                        using (dr = DatabaseServices.ExecuteReader(Connection, sql, out conn, paramNames.ToArray(), paramValues.ToArray()))
                        {
                            // The 2000 builder runs over the whole filtered set only to collect
                            // DbObjectNames, which are written before the raw rows; its graph
                            // result is discarded.
                            DeadlockGraphBuilder2000 builder = new DeadlockGraphBuilder2000 (_databaseConnection, this);
                            builder.GenerateFromErrorLog(dr, DateTime.MinValue, DateTime.MaxValue);

                            writer.WriteStartElement("DB_OBJECT_Names");
                            foreach (KeyValuePair<string, string> dbObject in builder.DbObjectNames)
                            {
                                writer.WriteStartElement("DB_OBJECT_Name");
                                writer.WriteElementString("key", dbObject.Key);
                                writer.WriteElementString("value", dbObject.Value);
                                writer.WriteEndElement();
                            }

                            dr.Close();
                            if (conn != null)
                                conn.Close();
                            writer.WriteEndElement();
                        }
                    }

                    writer.WriteStartElement("Deadlocks");
                    // The filtered query runs again here, because the 2000 branch has already
                    // consumed its own reader.
                    using (dr = DatabaseServices.ExecuteReader(Connection, sql, out conn, paramNames.ToArray(), paramValues.ToArray()))
                    {
                        while (dr.Read())
                        {
                            writer.WriteStartElement("Deadlock");
                            writer.WriteElementString("id", dr.GetValue(dr.GetOrdinal("id")).ToString());
                            writer.WriteElementString("DT", Convert.ToString(dr.GetDateTime(dr.GetOrdinal("DT")), CultureInfo.InvariantCulture));
                            if (is2005)
                                writer.WriteElementString("deadlock_event_body", dr.GetValue(dr.GetOrdinal("deadlock_event_body")).ToString());
                            else
                                writer.WriteElementString("ERRORLOG", dr.GetValue(dr.GetOrdinal("ERRORLOG")).ToString());
                            writer.WriteEndElement();
                        }

                        dr.Close();
                        if (conn != null)
                            conn.Close();
                    }
                    writer.WriteEndElement();
                }

                // Stacks are exported for version 9 or later only, limited to the slide range of
                // the exported locks. They are ordered by slide, spid and stackid descending, the
                // order LoadExecutionStack relies on.
                if (is2005 && includeExecutionStack)
                {
                    writer.WriteStartElement("ExecutionStacks");
                    using (dr = DatabaseServices.ExecuteReader(Connection, PrepareScript("USE msdb SELECT * " +
                                                                        "FROM %ZalbeMex%_ZalbeMex_DbTools_LockExecStack WHERE " +
                                                                        " slide>=" + firstSlide.ToString() + " AND slide<=" + lastSlide.ToString() + " ORDER BY slide asc, spid asc, stackid desc"), out conn))
                    {
                        while (dr.Read())
                        {
                            writer.WriteStartElement("ExecutionStack");
                            string text = dr.GetValue(dr.GetOrdinal("text")).ToString();   //  \n   or  \r\n
                            // Text with LF but no CRLF is flagged, so the loader keeps its LF line
                            // ends instead of converting them.
                            if (text.IndexOf("\n") >= 0 && text.IndexOf("\r\n") == -1)
                                writer.WriteAttributeString("UnixNewLine", "1");
                            writer.WriteElementString("slide", dr.GetValue(dr.GetOrdinal("slide")).ToString());
                            writer.WriteElementString("spid", dr.GetValue(dr.GetOrdinal("spid")).ToString());
                            writer.WriteElementString("stackid", dr.GetValue(dr.GetOrdinal("stackid")).ToString());
                            writer.WriteElementString("stmtstart", dr.GetValue(dr.GetOrdinal("stmtstart")).ToString());
                            writer.WriteElementString("stmtend", dr.GetValue(dr.GetOrdinal("stmtend")).ToString());
                            writer.WriteElementString("text", text);
                            writer.WriteEndElement();
                        }

                        dr.Close();
                        if (conn != null)
                            conn.Close();
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.Flush();
            }
        }

        private string RemoveInvalidChars(string s)
        {
            StringBuilder res = new StringBuilder(s.Length);
            foreach (char x in s)
            {
                if (x >= 32 || x == '\n' || x == '\r')
                    res.Append(x);
                else
                    res.Append(' ');
            }

            return res.ToString();
        }

        /// <summary>
        /// Switches the plugin to file mode. From now on, the methods that test FileName read the
        /// file instead of the server, and the chart page is shown.
        /// </summary>
        internal void LoadFile(string fileName)
        {
            CheckLicense();
            FileName = fileName;
            PluginControlInstance.SelectedPage = PluginPage.Chart;
        }

        #endregion

        #region Discrete statistics

        /// <summary>
        /// Returns one row with minValue one minute before the earliest DT and maxValue one minute
        /// after the latest, across the lock table and the deadlock table matching the schema mode.
        /// Each side of the UNION gives one row, and MIN and MAX ignore the NULLs from an empty
        /// table.
        /// </summary>
        internal DataTable GetMinMaxValues(string fieldName)
        {
            if (IsDataXML)
                return GetMinMaxValuesXML(fieldName);

            return DatabaseServices.ExecuteSql(Connection,
                            PrepareScript("USE msdb " +
                                        "SELECT MIN(DATEADD(mi, -1, minValue)) AS minValue, MAX(DATEADD(mi, 1, maxValue)) AS maxValue " +
                                        "FROM (SELECT MIN(DT) AS minValue, MAX(DT) AS maxValue FROM " +

                                        //add deadlock tables
                                        (_schemaSupport ? "%ZalbeMex%_ZalbeMex_DbTools_DeadlockLog" : "%ZalbeMex%_ZalbeMex_DbTools_DeadlockLog2000") +                                        
                                        " UNION ALL SELECT MIN(DT) AS minValue, MAX(DT) AS maxValue FROM %ZalbeMex%_ZalbeMex_DbTools_LockLog) a"));
        }

        /// <summary>
        /// Returns the same one-row minValue, maxValue shape as GetMinMaxValues, computed from the
        /// file's Lock and Deadlock DT values and kept in the cache fields.
        /// </summary>
        internal DataTable GetMinMaxValuesXML(string fieldName)
        {
            // The min/max scan of the file runs once, and the sentinel values mark that it has not
            // run yet. If the file has no Lock or Deadlock entries it is scanned again on every
            // call. Like the SQL range, a found range is widened by one minute on each side, so
            // readers that filter [min, max) keep the newest record.
            if (_xmlCacheMaxDT == DateTime.MinValue && _xmlCacheMinDT == DateTime.MaxValue)
            {
                using (XmlReader reader = XmlReader.Create(FileName))
                {
                    if (reader.ReadToFollowing("Lock"))
                    {
                        do
                        {
                            reader.Read();     // read start element
                            DateTime date = Convert.ToDateTime(reader.ReadElementContentAsString("DT", ""), CultureInfo.InvariantCulture);
                            if (date < _xmlCacheMinDT)
                                _xmlCacheMinDT = date;
                            if (date > _xmlCacheMaxDT)
                                _xmlCacheMaxDT = date;
                        }
                        while (reader.ReadToFollowing("Lock"));
                    }
                }

                // The lock scan reads to the end of the file, so deadlocks are read with a reader
                // of their own.
                using (XmlReader reader = XmlReader.Create(FileName))
                {
                    if (reader.ReadToFollowing("Deadlock"))
                    {
                        do
                        {
                            reader.Read();     // read start element
                            // In each Deadlock element, the id element comes before DT, so it is
                            // read and discarded.
                            reader.ReadElementContentAsString("id", "");
                            DateTime date = Convert.ToDateTime(reader.ReadElementContentAsString("DT", ""), CultureInfo.InvariantCulture);
                            if (date < _xmlCacheMinDT)
                                _xmlCacheMinDT = date;
                            if (date > _xmlCacheMaxDT)
                                _xmlCacheMaxDT = date;
                        }
                        while (reader.ReadToFollowing("Deadlock"));
                    }
                }

                // An empty file leaves the minimum at MaxValue, and adding a minute to MaxValue
                // would throw, so the range is widened only when a date was found.
                if (_xmlCacheMinDT <= _xmlCacheMaxDT)
                {
                    _xmlCacheMinDT = _xmlCacheMinDT.AddMinutes(-1);
                    _xmlCacheMaxDT = _xmlCacheMaxDT.AddMinutes(1);
                }
            }

            DataTable t = new DataTable();
            t.Columns.Add("minValue", typeof(object));
            t.Columns.Add("maxValue", typeof(object));
            t.Rows.Add(new object[] { _xmlCacheMinDT, _xmlCacheMaxDT });

            return t;
        }

        /// <summary>
        /// Counts lock and deadlock records in equal time buckets between minValue and maxValue and
        /// returns them as one row with one column per bucket.
        /// </summary>
        public DataTable GetDiscreteStatistics(string fieldName, object minValue, object maxValue, int numberOfDiscreteIntervals)
        {
            if (IsDataXML)
                return GetDiscreteStatisticsXML(fieldName, minValue, maxValue, numberOfDiscreteIntervals);

            string sql = SqlGetDiscreteStatistics(fieldName, minValue, maxValue, numberOfDiscreteIntervals);
            sql = PrepareScript(sql);
            return DatabaseServices.ExecuteSql(Connection, sql);
        }

        /// <summary>
        /// Counts locks and deadlocks with DT in [min, max) from the file into
        /// numberOfDiscreteIntervals buckets, each delta ticks wide. Example: 00:00 to 01:00 with 4
        /// intervals gives 15-minute buckets, and a lock at 00:20 lands in the second one. Bounds
        /// that are not DateTime return an empty table.
        /// </summary>
        public DataTable GetDiscreteStatisticsXML(string fieldName, object minValue, object maxValue, int numberOfDiscreteIntervals)
        {
            if (!(minValue is DateTime) || !(maxValue is DateTime))
                return new DataTable("DiscreteValues");

            DateTime dtMin = (DateTime)minValue;
            DateTime dtMax = (DateTime)maxValue;
            // Integer division leaves the remainder ticks to the last bucket, which the loop
            // conditions below let reach up to dtMax.
            long delta = (dtMax.Ticks - dtMin.Ticks) / numberOfDiscreteIntervals;
            DataTable t = new DataTable();
            // The columns are doubles, and the boxed int counts in arr are converted when the row
            // is added.
            for (int i = 0; i < numberOfDiscreteIntervals; i++)
            {
                t.Columns.Add("Column" + i.ToString(), typeof(double));
            }

            // initialize table with zeros
            object[] arr = new object[numberOfDiscreteIntervals];
            for (int i = 0; i < arr.Length; i++)
                arr[i] = 0;

            DateTime time = dtMin;
            int sum = 0;
            int index = 0;

            using (XmlReader reader = XmlReader.Create(FileName))
            {
                DateTime date;

                if (reader.ReadToFollowing("Lock"))
                {
                    do
                    {
                        reader.Read();     // read start element
                        date = Convert.ToDateTime(reader.ReadElementContentAsString("DT", ""), CultureInfo.InvariantCulture);
                        if (date < dtMin || date >= dtMax)
                            continue;

                        // Advances through buckets until the date falls in the current one,
                        // storing each finished count. Buckets are half-open, so a date exactly
                        // on a boundary starts the later one; the last bucket reaches dtMax.
                        while (index < numberOfDiscreteIntervals - 1 && date.Ticks >= time.Ticks + delta)
                        {
                            arr[index] = sum;
                            index++;
                            sum = 0;
                            time = time.AddTicks(delta);
                        }

                        sum++;
                    }
                    while (reader.ReadToFollowing("Lock"));
                    // The last partial count belongs to the bucket the scan stopped in.
                    arr[index] = sum;
                }
            }

            // Deadlocks are counted again from the first bucket and added to the lock counts,
            // so each bucket holds locks plus deadlocks. The lock scan read to the end of the
            // file, so they are read with a reader of their own.
            time = dtMin;
            sum = 0;
            index = 0;
            using (XmlReader reader = XmlReader.Create(FileName))
            {
                DateTime date;

                if (reader.ReadToFollowing("Deadlock"))
                {
                    do
                    {
                        reader.Read();     // read start element
                        reader.ReadElementContentAsString("id", "");
                        date = Convert.ToDateTime(reader.ReadElementContentAsString("DT", ""), CultureInfo.InvariantCulture);
                        if (date < dtMin || date >= dtMax)
                            continue;

                        while (index < numberOfDiscreteIntervals - 1 && date.Ticks >= time.Ticks + delta)
                        {
                            // Adds to the lock count already in the bucket. The cast unboxes it,
                            // which works because every slot holds an int.
                            arr[index] = (int)arr[index] + sum;
                            index++;
                            sum = 0;
                            time = time.AddTicks(delta);
                        }

                        sum++;
                    }
                    while (reader.ReadToFollowing("Deadlock"));
                    arr[index] = (int)arr[index] + sum;
                }
            }

            t.Rows.Add(arr);

            return t;
        }

        /// <summary>
        /// Builds one SUM(CASE ...) column per bucket over DT from the lock table and the matching
        /// deadlock table. Example with times 3: col0 counts [t0, t1), col1 counts [t1, t2), and
        /// col2 counts [t2, t3] using &lt;=. The bounds are written as yyyyMMdd HH:mm:ss.fff
        /// literals in the invariant culture, a form SQL Server reads the same under any language
        /// setting. Bounds that are not DateTime give an empty string.
        /// </summary>
        private string SqlGetDiscreteStatistics(string timeColumnName, object minValue, object maxValue, int times)
        {
            if (!(minValue is DateTime) || !(maxValue is DateTime))
                return "";

            DateTime dtMin = (DateTime)minValue;
            DateTime dtMax = (DateTime)maxValue;

            string sql = "USE msdb SELECT ";

            DateTime time1 = dtMin;
            long delta = (dtMax.Ticks - dtMin.Ticks) / times;
            DateTime time2 = time1;
            time2 = time2.AddTicks(delta);
            string operation = " < ";

            for (int i = 0; i < times; i++)
            {
                // Only the last bucket uses <=, so a record exactly on its upper bound is still
                // counted.
                if (i < times - 1)
                    operation = " < ";
                else
                    operation = " <= ";

                string str1 = time1.ToString("yyyyMMdd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                string str2 = time2.ToString("yyyyMMdd HH:mm:ss.fff", CultureInfo.InvariantCulture);

                sql = sql + "sum(case when [" + timeColumnName + "] >= '" + str1 + "' and [" + timeColumnName + "] " + operation + " '" + str2 + "' then 1 else 0 end) as col" + i.ToString();
                time1 = time2;
                if (i < times - 1)
                {
                    time2 = time2.AddTicks(delta);
                    sql += ", ";
                }
                else
                    time2 = dtMax;
            }
            sql = sql + " from (SELECT DT FROM %ZalbeMex%_ZalbeMex_DbTools_LockLog UNION ALL SELECT DT FROM " +
                        (_schemaSupport ? "%ZalbeMex%_ZalbeMex_DbTools_DeadlockLog" : "%ZalbeMex%_ZalbeMex_DbTools_DeadlockLog2000") + ") a";
            return sql;
        }
        #endregion
    }
}
