/*
 * Supplies default IPlugin behaviour, so that plugin classes only need to provide their windows
 * and their uninstall step. Assigning Connection, directly or through Init(RecentConnection),
 * drives the main flow: it asks the host's database services for a connection string, opens a
 * SqlConnection for SQL Server targets, then raises Connected and calls OnConnected. The three
 * service properties are resolved on first use through ApplicationServices.GetService and throw
 * when the host offers no implementation. Because GetService caches one instance per type, every
 * plugin receives the same service object. Close releases the SqlConnection opened by the last
 * assignment.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

using Zalbemex.DbTools.Common;

namespace Zalbemex.DbTools.Plugin.Framework
{
    /// <summary>
    /// This class is responsible for keeping record of-- and handling exceptions that occurred within the main core of Scripting Tools.
    /// It contains no imformation on the licensing of Scripting Tools, nor any imformation avout specific Plugins residing ingside related sub classes.
    /// </summary>
    public abstract class PluginBase : IPlugin
    {
        #region Plugin Attributes
        public virtual PluginTypes PluginType
        {
            get
            {
                // Default for plugins that don't override it; ServerAnalysis is the flag value 1.
                return PluginTypes.ServerAnalysis;
            }
        }
        #endregion

        #region Plugin startup and closedown
        public virtual void Init()
        {
           
        }


        /// <summary>
        /// Goes through the Connection setter, so a non-null connection is opened and Connected
        /// fires during Init.
        /// </summary>
        public virtual void Init(RecentConnection conn)
        {
            this.Connection = conn;
        }

        public virtual void Close()
        {
            
            // Only the SqlConnection is closed and the RecentConnection stays assigned, so a later
            // read of NativeConnection returns the closed connection object.
            if (_sqlConn != null)
                _sqlConn.Close();
        }

        public abstract Control GetWindow();

        public abstract Control GetServerInformationalPanel();

        #endregion

        #region Fields
        private RecentConnection _connection;
        private string _fileName = string.Empty;
        
        /// <summary>
        /// Holds the open native connection for SQL Server targets and stays null for other server
        /// types.
        /// </summary>
        private SqlConnection _sqlConn = null;
        private IOLAPDatabaseServices _olapServices = null;
        private IDatabaseServices _dbServices = null;
        private IApplicationServices _appServices = null;
        private IPluginFactory _factory = null;
        #endregion

        #region Properties
        public virtual string DisplayName
        {
            get { return string.Empty; }
        }

        public RecentConnection Connection
        {
            get { return _connection; }
            set
            {
                _connection = value;

                // A null value only clears the stored connection: nothing is closed, and neither
                // Connected nor OnConnected runs.
                if (_connection != null)
                {
                    // The connection opened for the previous value is closed before it is replaced.
                    if (_sqlConn != null)
                        _sqlConn.Close();
                    if (_connection.ServerType == ServerType.SQL_Server)
                    {
                        // Both the service lookup and Open can throw here. _connection already
                        // holds the new value, and if Open fails, _sqlConn keeps the unopened
                        // object and no notification is raised.
                        _sqlConn = new SqlConnection(this.DatabaseServices.GetConnectionString(_connection));
                        _sqlConn.Open();
                    }
                    else
                    {
                        _sqlConn = null;
                    }

                    // Event subscribers are notified before the subclass hook OnConnected runs.
                    if (Connected != null)
                        Connected(this, EventArgs.Empty);

                    OnConnected();
                }
            }
        }

        public string FileName
        {
            get{return _fileName ;}
            set{_fileName = value;}
        }

        public bool IsDataXML
        {
            // Only an exact empty string counts as no file; a null FileName compares unequal and
            // so yields true.
            get { return ((FileName != string.Empty)); }
        }

        public IDbConnection NativeConnection
        {
            get 
            {
                if (_connection == null)
                    return null;

                // Null for non-SQL Server connections, since no SqlConnection is created for them.
                return _sqlConn;     
            }
        }

        public event EventHandler Connected;

        #endregion

        #region Interfaces
        public  IPluginFactory PluginFactory
        {
            get{return _factory;}
            set{_factory = value;}
        }

        public virtual IOLAPDatabaseServices OLAPServices
        {
            get
            {
                if (_olapServices == null)
                {
                    // The lookup matches interfaces by simple name among the entry assembly's
                    // exported types. The result is cached here for this plugin and inside
                    // ApplicationServices for the whole process.
                    _olapServices = Zalbemex.DbTools.Plugin.Framework.ApplicationServices.GetService(typeof(IOLAPDatabaseServices)) as IOLAPDatabaseServices;
                    // A failed lookup is not cached, so each later read repeats the search and
                    // throws again.
                    if (_olapServices == null)
                        throw new ApplicationException("IOLAPDatabaseServices interface not imlpemented by host environment.");
                }

                return _olapServices;
            }
        }

        public  virtual IDatabaseServices DatabaseServices
        {
            get
            {
                if (_dbServices == null)
                {
                    _dbServices = Zalbemex.DbTools.Plugin.Framework.ApplicationServices.GetService(typeof(IDatabaseServices)) as IDatabaseServices;
                    if (_dbServices == null)
                        throw new ApplicationException("IDatabaseServices interface not imlpemented by host environment.");
                }

                return _dbServices;
            }
        }

        public IApplicationServices ApplicationServices
        {
            get
            {
                if (_appServices == null)
                {
                    _appServices = Zalbemex.DbTools.Plugin.Framework.ApplicationServices.GetService(typeof(IApplicationServices)) as IApplicationServices;

                    if (_appServices == null)
                        throw new ApplicationException("IApplicationServices interface not imlpemented by host environment.");
                }

                return _appServices;
            }
        }
        #endregion

        #region Exception management
        private List<Exception> _exceptions = new List<Exception>();
        private List<Exception> _nonCriticalExceptions = new List<Exception>();

        /// <summary>
        /// The list itself is returned, so callers record errors by adding to it; nothing here
        /// clears it.
        /// </summary>
        public List<Exception> Exceptions
        {
            get{return _exceptions;}
        }

        public List<Exception> NonCriticalExceptions
        {
            get{return _nonCriticalExceptions;}
        }
        #endregion

        #region Plugin parameter passing
        /// <summary>
        /// Keys use the default string comparer, so lookups are ordinal and case-sensitive.
        /// </summary>
        private Dictionary<string, object> _parameters = new Dictionary<string, object>();

        public Dictionary<string, object> Parameters
        {
            get { return _parameters; }
        }
        #endregion

        #region Helper methods

        

        public virtual void ShowModal()
        {
        }

        public virtual bool IsSysAdminServerRole()
        {
            // Passes the current Connection, which is still null if no connection was ever
            // assigned.
            return this.DatabaseServices.IsSysAdminServerRole(this.Connection);
        }

        
        #endregion

        #region IPlugin Members


        /// <summary>
        /// By default closing is always allowed, whatever the value of confirm.
        /// </summary>
        public virtual bool CanClose(bool confirm)
        {
            return true;
        }

      
        #endregion

        #region IPlugin Members


        public virtual bool Activated()
        {
            return true;
        }

        /// <summary>
        /// Override to act once a non-null connection is assigned; it runs after the SQL Server
        /// connection is opened and after Connected subscribers.
        /// </summary>
        protected virtual void OnConnected()
        {
            
        }
        #endregion

        #region IPlugin Members


        public abstract void DeinstallUI(bool showWarning, bool showErrors);

        public static void UploadSpyEvents(string s)
        {
            try
            {

            }
            catch { }
        }

        #endregion
    }
}
