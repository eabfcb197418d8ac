/*
 * Samples running activity counters (CPU, locks, reads, writes, network, logical and physical I/O)
 * through a connection retargeted to msdb, and turns them into per-second rates for a live chart.
 * OnConnected prepares that connection. Each ReadOnlineStatistics call adds one sample to a shared
 * list and trims samples older than the configured history window. GetWaitsMonitorDataOnline
 * copies the list, and CalculateWaitsMonitorData turns each sample into the change from its
 * predecessor divided by the elapsed seconds. Init must run before Close or GetWindow, because
 * both use the control it creates.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;
using System.Windows.Forms;
using Zalbemex.DbTools.Common;
using Zalbemex.DbTools.Plugin.Framework;
using Zalbemex.DbTools.Plugins.HeartBeat.AppSettings;
using Zalbemex.DbTools.Plugins.HeartBeat.Controls;
using Zalbemex.DbTools.Plugins.WaitsLogger.Data;


namespace Zalbemex.DbTools.Plugins.HeartBeat
{
	public class Plugin : PluginBase
	{
		#region Konstruktoren

		static Plugin()
		{
			// A single measurement column name, held in a static list shared by every plugin
			// instance.
			_measurementColumns = new List<string> {@"waittime"};
		}

		public Plugin()
		{
		}

		#endregion

		#region Instanzvariablen

		private readonly Dictionary<string, double> _aggregations = new Dictionary<string, double>();
		private static List<string> _measurementColumns;
		private List<WaitsData> _onlineData = new List<WaitsData>();
		private bool _schemaSupport;
		private RecentConnection _databaseConnection;
		private PluginControl _instance;

		#endregion

        #region Methoden

		protected override void OnConnected()
		{
			base.OnConnected();
			// The plugin keeps its own connection object pointed at msdb. CreateNativeConnection
			// and ReadOnlineStatistics both depend on it being set here.
			_schemaSupport = DatabaseServices.HasSchemaSupport(Connection);
			_databaseConnection = Connection.Clone();
			_databaseConnection.DatabaseName = @"msdb";
            if (PluginControlInstance != null)
            {
                // A control left on the All page is moved to the Chart page once a connection
                // exists.
                if (PluginControlInstance.SelectedPage == PluginPage.All)
                    PluginControlInstance.SelectedPage = PluginPage.Chart;
            }
		}

		public override bool Activated()
		{
			return true;
		}

		public override System.Windows.Forms.Control GetServerInformationalPanel()
		{
			return null;
		}

		public override bool CanClose(bool confirm)
		{
			return true;
		}

		public override void Close()
		{
			// PluginControlInstance is only assigned in Init, so it is null if Close runs before
			// Init.
			PluginControlInstance.Close();
			base.Close();
		}

		/// <summary>
		/// Works backwards so that each element's predecessor still holds raw counters when it is
		/// subtracted. Removing index i does not shift the lower indices still to be visited. For
		/// example, CPU 100 at 10:00:00 and CPU 150 at 10:00:05 give TimeSpan 5 and CPU 10. A zero
		/// interval is treated as 1 second to avoid dividing by zero. Any negative rate, such as
		/// after a counter reset, drops that sample. The first sample has no predecessor and is
		/// always removed, so n samples yield at most n-1 rates.
		/// </summary>
		private static void CalculateWaitsMonitorData(List<WaitsData> result)
		{
			for (int i = result.Count - 1; i > 0; i--)
			{
				result[i].TimeSpan = (result[i].DT - result[i - 1].DT).TotalSeconds;
				if (result[i].TimeSpan == 0)
					result[i].TimeSpan = 1;
				result[i].CPU = (result[i].CPU - result[i - 1].CPU) / result[i].TimeSpan;
				result[i].Locks = (result[i].Locks - result[i - 1].Locks) / result[i].TimeSpan;
				result[i].Reads = (result[i].Reads - result[i - 1].Reads) / result[i].TimeSpan;
				result[i].Writes = (result[i].Writes - result[i - 1].Writes) / result[i].TimeSpan;
				result[i].Network = (result[i].Network - result[i - 1].Network) / result[i].TimeSpan;
				result[i].LgReads = (result[i].LgReads - result[i - 1].LgReads) / result[i].TimeSpan;
				result[i].PhReads = (result[i].PhReads - result[i - 1].PhReads) / result[i].TimeSpan;
				result[i].PhWrites = (result[i].PhWrites - result[i - 1].PhWrites) / result[i].TimeSpan;
				if ((result[i].CPU < 0) || (result[i].Locks < 0) || (result[i].Reads < 0) || (result[i].Writes < 0) ||
					(result[i].Network < 0) || (result[i].LgReads < 0) || (result[i].PhReads < 0) ||
					(result[i].PhWrites < 0))
					result.RemoveAt(i);
			}
			if (result.Count > 0)
				result.RemoveAt(0);
		}

	    public override string DisplayName
	    {
	        get { return PluginFactory.PluginName; }
	    }

		public override void Init()
		{
			PluginControlInstance = new PluginControl(this);
		}

		public override void Init(RecentConnection connection)
		{
			base.Init(connection);
			PluginControlInstance = new PluginControl(this);
		}

		public override Control GetWindow()
		{
			return PluginControlInstance;
		}

		public override PluginTypes PluginType
		{
			get { return PluginTypes.Server; }
		}

		#endregion

        #region Eigenschaften

		internal PluginControl PluginControlInstance
		{
			get { return _instance; }
			set { _instance = value; }
		}

		#endregion

		#region Interne Methoden

		internal SqlConnection CreateNativeConnection()
		{
			var result = new SqlConnection(DatabaseServices.GetConnectionString(_databaseConnection));
			// The connection is returned already open, and the caller must dispose it.
			result.Open();
			return result;
		}

		internal void CheckLicense()
		{
		}

		internal RecentConnection DatabaseConnection
		{
			get { return _databaseConnection; }
		}

		public override void DeinstallUI(bool showWarning, bool showErrors)
		{
		}

		internal List<WaitsData> GetWaitsMonitorDataOnline()
		{
			// Builds fresh copies so the in-place rate calculation leaves _onlineData holding raw
			// counters for later calls.
			var result = new List<WaitsData>();
			foreach (WaitsData item in _onlineData)
				result.Add(new WaitsData(item.DT, (long) item.CPU, (long) item.Locks, (long) item.Reads,
											 (long) item.Writes, (long) item.Network, (long) item.LgReads, (long) item.PhReads,
											 (long) item.PhWrites));
			CalculateWaitsMonitorData(result);
			return result;
		}

        internal void ResetOnlineStatistics()
        {
            _onlineData = new List<WaitsData>();
        }

        internal void ReadOnlineStatistics()
        {
            DataTable data = DatabaseServices.ExecuteSql(_databaseConnection, Scripts.GetOnlineStatistics);
            // Only the first row is used, and an empty result adds no sample.
            if (data.Rows.Count > 0)
            {
                DataRow row = data.Rows[0];
                _onlineData.Add(new WaitsData((DateTime) row["DT"], Convert.ToInt64(row["CPU"]), Convert.ToInt64(row["Locks"]),
                    Convert.ToInt64(row["Reads"]), Convert.ToInt64(row["Writes"]), Convert.ToInt64(row["Network"]),
                    Convert.ToInt64(row["LgReads"]), Convert.ToInt64(row["PhReads"]), Convert.ToInt64(row["PhWrites"])));
            }
            if (_onlineData.Count > 0)
            {
                // Age is measured from the newest sample, not the clock. With a 60-second history
                // and a newest sample at 10:05:00, samples before 10:04:00 are removed. The
                // comparison is strict, so one exactly 60 seconds old stays.
                DateTime dt = _onlineData[_onlineData.Count - 1].DT;
                for (int i = _onlineData.Count - 1; i >= 0; i--)
                    if ((dt - _onlineData[i].DT).TotalSeconds > HeartBeatSettings.Default.HistoryOnlineGraphics)
                        _onlineData.RemoveAt(i);
            }
        }

        #endregion
    }
}
