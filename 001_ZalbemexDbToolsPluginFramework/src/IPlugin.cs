using System;
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;
using Zalbemex.Licensing;

using Zalbemex.DbTools.Common;
using Zalbemex.DbTools.Common.AppSettings;

namespace Zalbemex.DbTools.Plugin.Framework
{
    /// <summary>
    /// Defines the plugin attributes
    /// </summary>
    public interface IPlugin
    {
        #region Init, Close and closure
        string DisplayName{get;}
        void Init();
        /// <summary>
        /// In PluginBase this only assigns Connection. For SQL Server that opens a live connection
        /// and raises Connected.
        /// </summary>
        void Init(RecentConnection connection);
        bool Activated();
        void Close();
        Control GetWindow();
        PluginTypes PluginType { get;}
        #endregion

        /// <summary>
        /// Gets or sets the connection.
        /// </summary>
        /// <value>The connection.</value>
        RecentConnection Connection { get; set; }

        /// <summary>
        /// Gets or sets the name of the file, in case IsDataXML equals to true.
        /// </summary>
        /// <value>The name of the file.</value>
        string FileName { get; set; }
      
        
        #region Misc methods
        /// <summary>
        /// This is null whenever Connection is null. In PluginBase it is also null for connections
        /// that are not SQL Server.
        /// </summary>
        IDbConnection NativeConnection { get;}
        event EventHandler Connected;

        #endregion

        #region Plugin Factory support
        /// <summary>
        /// Gets the plugin factory which has instantiated this plugin.
        /// </summary>
        IPluginFactory PluginFactory{get;}
        bool CanClose(bool confirm);
        Control GetServerInformationalPanel();
        IDatabaseServices DatabaseServices{get;}
        IApplicationServices ApplicationServices{get;}

        List<Exception> Exceptions{get;}
        List<Exception> NonCriticalExceptions{get;}
        void DeinstallUI(bool showWarning, bool showErrors);
       

        /// <summary>
        /// Gets the dictionary containing generic container objects used for plugin parameter passing.
        /// </summary>
        Dictionary<string, object> Parameters { get; }

        #endregion

        void ShowModal();

        bool IsSysAdminServerRole();
    }
}
