/*
 * Loads logged server statistics for a chosen time range and shows them in one of several
 * interchangeable chart controls hosted in pnlGraph. The filter menu handlers set _graphType and a
 * from/to range, then RefreshData reloads the waits, by-hour, plain-view, custom-counter, query,
 * per-database and online data, plus any lock, trace or Perfmon overlays, and RefreshGraph binds
 * whichever set the current control needs. _filterValues, _graphType, _currentFilter, CompareWith
 * and the by-hours and plain-view flags are shared state read by the conversion and drawing steps,
 * so they must be set before RefreshData runs. SwitchGraphTo swaps the chart control and resets
 * toolbar state, and a timer redraws the multi-chart online view.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using System.IO;
using Microsoft.Win32;
using Dundas.Charting.WinControl;
using Zalbemex.DbTools.Common;
using Zalbemex.DbTools.Plugin.Framework;
using Zalbemex.DbTools.Controls;
using Zalbemex.TraceAnalyzer.PerfMonSync;
using Zalbemex.TraceAnalyzer.Common;

using Zalbemex.DbTools.Plugins.WaitsLogger.Data;
using Zalbemex.DbTools.Plugins.WaitsLogger.AppSettings;
using Zalbemex.DbTools.Plugins.WaitsLogger.Forms;
using Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts;
using Zalbemex.TraceAnalyzer.Forms;
using Zalbemex.TraceAnalyzer.Controller;
using SplashControls = Zalbemex.DbTools.Controls.SplashControls;



namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls

{
	public partial class Page3_GridViewCtrl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// First entry of cbActiveDbName. IsChartByDbName compares the combo text with this string,
		/// so choosing any other entry makes the waits data load for that single database.
		/// </summary>
		private const string ALL_DB = "[All databases]";

		/// <summary>
		/// Static, so the remote desktop notice in btnGraphOnline_Click appears once per process
		/// rather than once per page instance.
		/// </summary>
		private static bool IsRemoteDesktopWarningShowed = false;

		private Plugin _plugin;

		private PerfmonData _perfmon;
		/// <summary>
		/// Set only by SwitchGraphTo, which the plugin constructor reaches through
		/// InitializeGraphView. RefreshGraph, RefreshBtnByHours, RefreshBtnPlainView and GetPerfmon
		/// all call GetType or GetCharts on it, so it must be assigned before any of them run.
		/// </summary>
		private IChartControl _currentGraphControl;

		/// <summary>
		/// ConvertGraphData replaces this list's contents in place (filtered points, or one
		/// averaged point per day), and NormalizationWaits may then divide its values and drop
		/// points, so it holds the converted data, not the raw load.
		/// </summary>
		private List<WaitsData> _currentGraphData; // All data, date time limits ( _filterValues[0], _filterValues[1] )
		private List<WaitsData> _currentGraphDataByHour; // Average of data by hour
		private List<WaitsData> _currentGraphDataPlainView; // Data without filtering by day

		private CustomData _currentGraphDataCustom;
		private CustomData _currentGraphDataCustomByHour; // Average of custom data by hour
		private CustomData _currentGraphDataCustomPlainView; // Custom data without filtering by day

		/// <summary>
		/// Loaded only while _currentCountersForAnalysis is set; RefreshGraph_Analysis reads it as
		/// the X/Y scatter source.
		/// </summary>
		private CustomData _currentGraphDataAnalysis;
		/// <summary>
		/// Two entries, X counter at index 0 and Y counter at index 1, assigned by
		/// btnGraphAnalysis_Click. While null, RefreshDataThread skips loading the analysis data.
		/// </summary>
		private CustomCounter[] _currentCountersForAnalysis;

		private QueryStatDataCollection _currentGraphDataQuery;
		private DatabasesData _currentGraphDataByDb;

		private TooltipHelperClass _tooltipHelper = new TooltipHelperClass();

		private LocksDeadlocks _locksdeadlocks = new LocksDeadlocks();

		/// <summary>
		/// The three overlay groups (locks and deadlocks, traces, Perfmon) exclude one another; the
		/// ShowTraces and ShowPerfmon setters clear the other flags when switched on.
		/// </summary>
		private bool _showDeadlocks = false;
		private bool _showLocks = false;
		private bool _showTraces = false;
		private bool _showPerfmon = false;
		private string _perfmonFileName;

		/// <summary>
		/// Holds exactly two entries after InitializeGraphView: index 0 is the range start and
		/// index 1 the end, with MinValue and MaxValue meaning unbounded. Index 0 also serves as
		/// the current day for the previous/next day buttons.
		/// </summary>
		private List<DateTime> _filterValues = new List<DateTime>();

		private List<WaitsData> _currentGraphDataOnline = new List<WaitsData>();

		/// <summary>
		/// NaN means automatic bounds; both values go to RemoveEmptyPointsAnalysis together with
		/// the Y counter.
		/// </summary>
		private double _analysisAxisYMin = double.NaN;
		private double _analysisAxisYMax = double.NaN;

		
		/// <summary>
		/// Weekend and working-hour filter. IsFilterOK applies it only in gtDay mode, so single-day
		/// views ignore it.
		/// </summary>
		private DataFilter _currentFilter = new DataFilter();

		public enum GraphType // 0 - by hours, 1 - by days
		{
			gtHours = 0, gtDay = 1
		}
		/// <summary>
		/// gtHours is chosen by single-day filters (Today, Yesterday, Select day, custom spans up
		/// to 24.01 hours); gtDay by All, Last 7 days, Last 30 days and longer custom spans.
		/// </summary>
		private GraphType _graphType = GraphType.gtHours; // by hours

		/// <summary>
		/// Lets CustomData filter its rows with the same weekend and hour rules as the waits lists,
		/// through IsFilterOK.
		/// </summary>
		public delegate bool IsFilterOKDelegate(DateTime dateTime, bool checkHours);

		/// <summary>
		/// The defaults filter nothing: hours 0 to 24 and both weekend days shown.
		/// </summary>
		private class DataFilter
		{
			private int _hourFrom;
			private int _hourTo;
			private bool _showSaturday;
			private bool _showSunday;

			public DataFilter()
			{
				_hourFrom = 0;
				_hourTo = 24;
				_showSaturday = true;
				_showSunday = true;
			}

			public int HourFrom { get { return _hourFrom; } set { _hourFrom = value; } }

			public int HourTo { get { return _hourTo; } set { _hourTo = value; } }

			public bool ShowSaturday { get { return _showSaturday; } set { _showSaturday = value; } }

			public bool ShowSunday { get { return _showSunday; } set { _showSunday = value; } }

			/// <summary>
			/// True when either bound differs from the full-day defaults. Example: 9 to 17 gives
			/// true; 0 to 24 gives false. It chooses the menu text and the initial radio button in
			/// miWorkingHours_Click.
			/// </summary>
			public bool IsHourFilterSet()
			{
				return _hourFrom != 0 || _hourTo != 24;
			}
		}

		/// <summary>
		/// Null means no search has run yet; btnShowTraces_Click searches once and later clicks
		/// reuse the list. An empty list means a search ran and found nothing.
		/// </summary>
		private List<TraceTable> _traceTables = null;

		#region Properties
		public GraphType CurrentGraphType { get { return _graphType; } }

		public bool ShowDeadlocks { get { return _showDeadlocks; } set { _showDeadlocks = value; } }

		public bool ShowLocks { get { return _showLocks; } set { _showLocks = value; } }

		/// <summary>
		/// Switching traces on clears the lock, deadlock and Perfmon flags and unchecks their
		/// buttons. The nested ShowPerfmon = false does not loop back here, because only a true
		/// value clears the others.
		/// </summary>
		public bool ShowTraces {
			get { return _showTraces; }
			set { 
				_showTraces = value;
				if (_showTraces)
				{
					ShowLocks = false;
					ShowDeadlocks = false;
					ShowPerfmon = false;
					btnShowLocksDeadlocks.Checked = false;
					btnShowPerfmon.Checked = false;
				}
				btnShowTraces.Checked = _showTraces;
			}
		}

		public List<TraceTable> TraceTables 
		{ 
			get { return _traceTables; } 
			set { _traceTables = value; }
		}

		/// <summary>
		/// Same exclusion rule as ShowTraces: a true value clears locks, deadlocks and traces,
		/// while false only unchecks this button.
		/// </summary>
		public bool ShowPerfmon
		{
			get { return _showPerfmon; }
			set
			{
				_showPerfmon = value;
				if (_showPerfmon)
				{
					ShowLocks = false;
					ShowDeadlocks = false;
					ShowTraces = false;
					btnShowTraces.Checked = false;
					btnShowLocksDeadlocks.Checked = false;
				}
				btnShowPerfmon.Checked = _showPerfmon;
			}
		}

		public string PerfmonFileName
		{
			get { return _perfmonFileName; }
			set { _perfmonFileName = value; }
		}

		private int _compareWith = 0;
		/// <summary>
		/// 0 means no comparison; any other value is the Id of a custom counter whose values divide
		/// the waits data. The setter finds the compare menu item tagged with that Id for the
		/// button text (falling back to "None"), re-evaluates by-hours and plain view (both are
		/// turned off while comparing), and then always reloads all data through btnRefresh_Click.
		/// </summary>
		public int CompareWith
		{
			get { return _compareWith; }
			set
			{
				_compareWith = value;
				CustomCounter cc = null;
				foreach (ToolStripMenuItem mi in btnCompareWith.DropDown.Items)
				{
					CustomCounter c = mi.Tag as CustomCounter;
					if (c != null && c.Id == _compareWith)
					{
						cc = c;
						break;
					}
				}
				btnCompareWith.Text = (cc != null) ? cc.Name : "None";
				
				RefreshBtnByHours();
				RefreshBtnPlainView();

				btnRefresh_Click(null, null);
			}
		}
		
		#endregion

		#region Initialization

		/// <summary>
		/// Constructor without a plugin; InitializeGraphView is not called, so no chart control is
		/// hosted and the data methods cannot be used.
		/// </summary>
		public Page3_GridViewCtrl()
		{
			InitializeComponent();
		}

		public Page3_GridViewCtrl(Plugin plugin)
		{
			this.InitializeComponent();
			_plugin = plugin;
			// Must follow InitializeComponent, because it sets menu items and toolbar buttons
			// created there.
			InitializeGraphView();
		}

		private void InitializeGraphView()
		{
			// Seeds the two range entries that the rest of the code indexes directly as [0] and
			// [1].
			_filterValues.Add(DateTime.MinValue);
			_filterValues.Add(DateTime.MaxValue);
			_currentFilter.ShowSaturday = WaitsLoggerSettings.Default.ShowSaturday;
			miShowSaturday.Checked = _currentFilter.ShowSaturday;
			_currentFilter.ShowSunday = WaitsLoggerSettings.Default.ShowSunday;
			miShowSunday.Checked = _currentFilter.ShowSunday;
			// Hour bounds are restored from settings; RefreshMiWorkingHours then writes them into
			// the menu text.
			_currentFilter.HourFrom = WaitsLoggerSettings.Default.HourFilterFrom;
			_currentFilter.HourTo = WaitsLoggerSettings.Default.HourFilterTo;
			RefreshMiWorkingHours();

			// Data loaded from an XML export has no live server behind it, so the view starts on
			// the stack area graph and buttons needing a connection are disabled. Otherwise the
			// heartbeat view opens, which also selects the Today filter and starts the online
			// timer.
			if (_plugin.IsDataXML)
			{
				btnGraphStackArea_Click(null, null);
				btnGraphOnline.Enabled = false;
				btnClearHistory.Enabled = false;
				btnDeinstall.Enabled = false;
				btnExportToXml.Enabled = false;
				btnMemoryAdvisor.Enabled = false;
			}
			else
			{
				btnGraphOnline_Click(null, null);
			}
		}

		public void RefreshSmiles()
		{
			// Replaces the current control with a fresh instance of the same type for the six
			// types listed; SwitchGraphTo then hosts and redraws it. Any other control type is
			// left as it is.
			if (_currentGraphControl.GetType() == typeof(Graph100Control))
			{
				SwitchGraphTo(new Graph100Control());
			}
			else if (_currentGraphControl.GetType() == typeof(GraphArea3D))
			{
				SwitchGraphTo(new GraphArea3D());
			}
			else if (_currentGraphControl.GetType() == typeof(GraphCacheHits))
			{
				SwitchGraphTo(new GraphCacheHits());
			}
			else if (_currentGraphControl.GetType() == typeof(GraphPhysicalRW))
			{
				SwitchGraphTo(new GraphPhysicalRW());
			}
			else if (_currentGraphControl.GetType() == typeof(GraphSeekTime))
			{
				SwitchGraphTo(new GraphSeekTime());
			}
			else if (_currentGraphControl.GetType() == typeof(GraphStackArea))
			{
				SwitchGraphTo(new GraphStackArea());
			}



		}
		#endregion



		#region Graph Control

		public void RefreshData()
		{
			RefreshData(DateTime.MinValue, DateTime.MaxValue);
		}

		/// <summary>
		/// Clears collected exceptions first, so the dialog after loading lists only errors raised
		/// by this load. The previous/next day buttons are shown only for single-day views. The
		/// custom counter menus are rebuilt last, after the data is loaded.
		/// </summary>
		public void RefreshData(DateTime minTime, DateTime maxTime)
		{
			_plugin.Exceptions.Clear();
			btnPrevDay.Visible = (_graphType == GraphType.gtHours);
			btnNextDay.Visible = btnPrevDay.Visible;

			RefreshBtnByHours();
			RefreshBtnPlainView();

			// Packs the range in the dictionary shape RefreshDataThread unpacks from its object
			// parameter.
			Dictionary<string, object> param = new Dictionary<string,object>();
			param.Add("minTime", minTime);
			param.Add("maxTime", maxTime);

			// The loading reads and sets the page's controls, so it runs on the UI thread; no
			// progress thread is started.
			RefreshDataThread(param);

			if (_plugin.Exceptions.Count > 0)
			{
				_plugin.ApplicationServices.ShowExceptionDialog(_plugin.Exceptions, "Errors detected", "Please reinstall Server Activity Statistics");
			}

			RefreshCustomCountersMenu();
		}

		private void RefreshDataThread(object param)
		{
			// The order of steps matters: the waits list is loaded and converted before the custom
			// counters, because ConvertGraphData for custom data normalizes _currentGraphData
			// against the compared counter. The finally block closes the progress form even when a
			// load throws.
			try
			{
				_plugin.ApplicationServices.ProgressForm.UpdateProgress(0, "Initializing...");
				Dictionary<string, object> parameters = (Dictionary<string, object>)param;
				DateTime minTime = (DateTime)parameters["minTime"];
				DateTime maxTime = (DateTime)parameters["maxTime"];
				

				// Stored before loading so RefreshGraph can build the title and clip trace
				// overlays to this range.
				_filterValues[0] = minTime;
				_filterValues[1] = maxTime;

				_plugin.ApplicationServices.ProgressForm.UpdateProgress(25, "Load data...");

				// Rebuilds the database list from the statistics and keeps the previous selection;
				// an empty previous selection falls back to ALL_DB.
				string dbName = (string)cbActiveDbName.SelectedItem;
				cbActiveDbName.Items.Clear();
				cbActiveDbName.Items.Add(ALL_DB);
				foreach (string name in _plugin.GetListDbFromStatistic())
				{
					cbActiveDbName.Items.Add(name);
				}
				// The handler is detached while the selection is restored, because
				// SelectedIndexChanged calls btnRefresh_Click and would start a nested reload.
				cbActiveDbName.SelectedIndexChanged -= new EventHandler(this.cbActiveDbName_SelectedIndexChanged);
				cbActiveDbName.SelectedItem = string.IsNullOrEmpty(dbName) ? ALL_DB : dbName;
				cbActiveDbName.SelectedIndexChanged += new System.EventHandler(this.cbActiveDbName_SelectedIndexChanged);


				if (IsChartByDbName())
				{
					_currentGraphData = _plugin.GetWaitsMonitorDataByDb(minTime, maxTime, cbActiveDbName.Text);
				}
				else
				{
					_currentGraphData = _plugin.GetWaitsMonitorData(minTime, maxTime);
				}

				// By-hour and plain-view lists are built from the list before ConvertGraphData
				// rewrites its contents in place.
				_currentGraphDataByHour = ConvertGraphDataByHour(_currentGraphData);
				_currentGraphDataPlainView = ConvertGraphDataPlainView(_currentGraphData);
				ConvertGraphData(_currentGraphData);

				// Get Query stats data
				if (_plugin.IsSchemaSupport)
				{
					_currentGraphDataQuery = _plugin.GetQueryStatData(minTime, maxTime);
					_currentGraphDataQuery.ConvertGraphData(this);
				}

				// Custom counters data
				_currentGraphDataCustom = _plugin.GetCustomData(minTime, maxTime, new CustomCounterList(_plugin).Counters.ToArray());
				// Each variant converts its own Clone, so by-hour, plain view and the main custom
				// data do not alter one another's tables.
				_currentGraphDataCustomByHour = _currentGraphDataCustom.Clone();
				_currentGraphDataCustomByHour.ConvertGraphDataByHour(new IsFilterOKDelegate(IsFilterOK));
				_currentGraphDataCustomPlainView = _currentGraphDataCustom.Clone();
				_currentGraphDataCustomPlainView.ConvertGraphDataPlainView(new IsFilterOKDelegate(IsFilterOK));
				// Besides filtering the custom data, this call divides _currentGraphData by the
				// compared counter when CompareWith is not 0.
				ConvertGraphData(_currentGraphDataCustom);

				// Graph for analysis
				if (_currentCountersForAnalysis != null)
				{
					// Loads only the two analysis counters over the same range.
					_currentGraphDataAnalysis = _plugin.GetCustomData(minTime, maxTime, _currentCountersForAnalysis);
					ConvertGraphDataAnalysis(minTime, maxTime, _currentGraphDataAnalysis);
				}

				// Databases data
				_currentGraphDataByDb = _plugin.GetDatabasesData(minTime, maxTime);
				_currentGraphDataByDb.ConvertGraphData(this);

				// Online data
				_currentGraphDataOnline = _plugin.GetWaitsMonitorDataOnline();
				// The online list goes through the same conversion as the history, using the
				// current _graphType.
				ConvertGraphData(_currentGraphDataOnline);

				// Traces, DeadLocks/Locks, Perfmon
				_locksdeadlocks.Clear();
				if (ShowDeadlocks)
				{
					_plugin.GetDeadLocks(_locksdeadlocks, minTime, maxTime);
				}
				if (ShowLocks)
				{
					_plugin.GetLocks(_locksdeadlocks, minTime, maxTime);
				}
				// GetPerfmon returns null when the file has no data columns or loading is
				// cancelled; turning ShowPerfmon off then keeps RefreshGraph from reading the null
				// _perfmon.
				_perfmon = null;
				if (ShowPerfmon)
				{
					_perfmon = GetPerfmon(PerfmonFileName, minTime, maxTime);
					if (_perfmon == null)
					{
						ShowPerfmon = false;
	
					}
				}

				_plugin.ApplicationServices.ProgressForm.UpdateProgress(75, "Refresh graph...");
				RefreshGraph();
				_plugin.ApplicationServices.ProgressForm.UpdateProgress(100, "Done.");
			}
			finally
			{
				_plugin.ApplicationServices.ProgressForm.CloseProgressForm(DialogResult.OK);
			}

		}

		/// <summary>
		/// In gtHours mode IsFilterOK accepts every point, so the list is rebuilt unchanged. In
		/// gtDay mode points are folded into one WaitsData per calendar day holding time-weighted
		/// averages: each value is multiplied by its TimeSpan, summed, and divided by the day's
		/// total seconds in AddDayData. Example: CPU 10 over 3600 s and CPU 40 over 1800 s give
		/// (36000 + 72000) / 5400 = 20. The result replaces the list's contents, so callers holding
		/// the list see the new data.
		/// </summary>
		private void ConvertGraphData(List<WaitsData> graphData)
		{
			List<WaitsData> result = new List<WaitsData>();

			if (_graphType == GraphType.gtHours)
			{
				foreach (WaitsData wd in graphData)
				{
					if (IsFilterOK(wd.DT))
					{
						result.Add(wd);
					}
				}
			}
			else // GraphType.gtDay
			{
				double secondsToday = 0;
				WaitsData prevData = null;
				WaitsData dayWaits = null;
				DateTime prevDate = DateTime.MinValue.Date;
				// A new day starts when a point lies more than 24 hours after the current day's
				// midnight. Example: a point at 00:30 the next day is 24.5 hours after and opens a
				// new day; a point at exactly midnight the next day is 24 hours after and is still
				// counted in the previous day.
				foreach (WaitsData wd in graphData)
				{
					// Next day?
					if (wd.DT.Subtract(prevDate).TotalHours > 24)
					{
						// The finished day is kept only if its date passes the weekend filter;
						// hours are not checked here because the day point itself sits at
						// midnight.
						if (dayWaits != null && IsFilterOK(dayWaits.DT, false))
						{
							AddDayData(result, secondsToday, dayWaits);
						}

						// New day
						dayWaits = new WaitsData(wd.DT.Date);
						prevDate = wd.DT.Date;
						secondsToday = 0;
					}

					// The first point of the whole list (prevData still null) adds nothing. A
					// non-positive or NaN value adds nothing while its TimeSpan still counts
					// toward the divisor, which lowers the average.
					if (IsFilterOK(wd.DT) && prevData != null)
					{
						secondsToday += wd.TimeSpan;
						if (wd.CPU > 0) dayWaits.CPU += wd.CPU * wd.TimeSpan;
						if (wd.Locks > 0) dayWaits.Locks += wd.Locks * wd.TimeSpan;
						if (wd.Reads > 0) dayWaits.Reads += wd.Reads * wd.TimeSpan;
						if (wd.Writes > 0) dayWaits.Writes += wd.Writes * wd.TimeSpan;
						if (wd.Network > 0) dayWaits.Network += wd.Network * wd.TimeSpan;
						if (wd.LgReads > 0) dayWaits.LgReads += wd.LgReads * wd.TimeSpan;
						if (wd.PhReads > 0) dayWaits.PhReads += wd.PhReads * wd.TimeSpan;
						if (wd.PhWrites > 0) dayWaits.PhWrites += wd.PhWrites * wd.TimeSpan;
					}

					prevData = wd;
				}

				// Flushes the last day, which the loop only closes when a later day begins.
				if (dayWaits != null && IsFilterOK(dayWaits.DT, false))
				{
					AddDayData(result, secondsToday, dayWaits);
				}

			}

			graphData.Clear();
			graphData.AddRange(result);
		}

		/// <summary>
		/// When secondsToday is 0, as for a day whose only point was the first of the list or whose
		/// points all failed the hour filter, the day is added without division and keeps the
		/// values the new WaitsData started with.
		/// </summary>
		private void AddDayData(List<WaitsData> result, double secondsToday, WaitsData dayWaits)
		{
			if (dayWaits == null) return;
			if (secondsToday > 0)
			{
				dayWaits.CPU = dayWaits.CPU / secondsToday;
				dayWaits.Locks = dayWaits.Locks / secondsToday;
				dayWaits.Reads = dayWaits.Reads / secondsToday;
				dayWaits.Writes = dayWaits.Writes / secondsToday;
				dayWaits.Network = dayWaits.Network / secondsToday;
				dayWaits.LgReads = dayWaits.LgReads / secondsToday;
				dayWaits.PhReads = dayWaits.PhReads / secondsToday;
				dayWaits.PhWrites = dayWaits.PhWrites / secondsToday;
			}
			result.Add(dayWaits);

		}

		/// <summary>
		/// Normalize Waits data by the values of the compared counter
		/// </summary>
		private void NormalizationWaits(List<WaitsData> graphData, CustomData graphDataCustom, int compareWith)
		{
			// Walks the waits list and the counter table backwards together, relying on both being
			// ascending by DT. Each waits point needs a counter row with exactly the same DT; its
			// eight values are then divided by that counter value (counter 200 and CPU 50 give
			// 0.25). A point with no matching row, or a NaN or 0 counter value, is removed. An
			// empty counter table removes every point. The counter column is named by the Id as a
			// string.
			if (compareWith == 0) return;

			DataTable table = graphDataCustom.Data.Table;
			int indexCustom = table.Rows.Count - 1;
			if (indexCustom < 0)
			{
				graphData.Clear();
				return;
			}

			// Going from the end lets RemoveAt drop the current point without shifting points not
			// yet visited.
			for (int indWaits = graphData.Count - 1; indWaits >= 0; indWaits--)
			{
				WaitsData wd = graphData[indWaits];

				// Skip Custom Metrics
				while (indexCustom > 0 && (DateTime)table.Rows[indexCustom]["DT"] > wd.DT)
				{
					indexCustom--;
				}

				// After the inner loop the row index never moves below 0, so the row used here is
				// the last one whose DT is not after this point, or row 0.
				if ((DateTime)table.Rows[indexCustom]["DT"] == wd.DT)
				{
					double coeff = (double)table.Rows[indexCustom][compareWith.ToString()];
					if (double.IsNaN(coeff) || coeff == 0)
					{
						graphData.RemoveAt(indWaits);
					}
					else
					{
						double invert = 1 / coeff;
						wd.CPU = wd.CPU * invert;
						wd.LgReads = wd.LgReads * invert;
						wd.Locks = wd.Locks * invert;
						wd.Network = wd.Network * invert;
						wd.PhReads = wd.PhReads * invert;
						wd.PhWrites = wd.PhWrites * invert;
						wd.Reads = wd.Reads * invert;
						wd.Writes = wd.Writes * invert;
					}
				}
				else
				{
					graphData.RemoveAt(indWaits);
				}
			}
		}

		/// <summary>
		/// Returns plain view data 
		/// </summary>
		private List<WaitsData> ConvertGraphDataPlainView(List<WaitsData> graphData)
		{
			// Keeps every point passing IsFilterOK, with no per-day aggregation. The list holds
			// the same WaitsData objects as its source, not copies, so later in-place changes to
			// those objects show here too.
			List<WaitsData> result = new List<WaitsData>();
			foreach (WaitsData wd in graphData)
			{
				if (IsFilterOK(wd.DT))
				{
					result.Add(wd);
				}
			}
			return result;
		}

		/// <summary>
		/// Returns average data by hour
		/// </summary>
		private List<WaitsData> ConvertGraphDataByHour(List<WaitsData> graphData)
		{
			// Builds 24 buckets, one per hour, all placed on today's date so the chart shows a
			// single day axis. Each filtered point adds its positive values to the bucket of its
			// hour, and each bucket is then divided by the number of points that fell into it,
			// including points whose values were not added. Example: at 09:xx, points with CPU 10
			// and 30 give 20. Empty buckets stay as created.
			List<WaitsData> result = new List<WaitsData>(24);
			int[] count = new int[24];
			DateTime currentDay = DateTime.Now.Date;
			for (int i = 0; i < 24; i++)
			{
				result.Add(new WaitsData(currentDay.AddHours(i)));
				count[i] = 0;
			}

			foreach (WaitsData wd in graphData)
			{
				if (!IsFilterOK(wd.DT)) continue;
				int hour = wd.DT.Hour;
				count[hour]++;

				WaitsData resultHour = result[hour];
				if (wd.CPU > 0) resultHour.CPU += wd.CPU;
				if (wd.Locks > 0) resultHour.Locks += wd.Locks;
				if (wd.Reads > 0) resultHour.Reads += wd.Reads;
				if (wd.Writes > 0) resultHour.Writes += wd.Writes;
				if (wd.Network > 0) resultHour.Network += wd.Network;
				if (wd.LgReads > 0) resultHour.LgReads += wd.LgReads;
				if (wd.PhReads > 0) resultHour.PhReads += wd.PhReads;
				if (wd.PhWrites > 0) resultHour.PhWrites += wd.PhWrites;
			}

			for (int i = 0; i < 24; i++)
			{
				if (count[i] == 0) continue;
				result[i].CPU /= count[i];
				result[i].Locks /= count[i];
				result[i].Reads /= count[i];
				result[i].Writes /= count[i];
				result[i].Network /= count[i];
				result[i].LgReads /= count[i];
				result[i].PhReads /= count[i];
				result[i].PhWrites /= count[i];
			}

			return result;
		}

		private void ConvertGraphData(CustomData graphData)
		{
			// Order: filter rows, divide the waits list by the compared counter from this filtered
			// table, then normalize the counter data itself and drop empty points.
			// NormalizationWaits therefore matches against the table as it stands after filtering,
			// before Normalization runs.
			graphData.FilterData(this.CurrentGraphType, new IsFilterOKDelegate(IsFilterOK));

			NormalizationWaits(_currentGraphData, graphData, CompareWith);
			graphData.Normalization(CompareWith);
			graphData.RemoveEmptyPoints();
		}

		private void ConvertGraphDataAnalysis(DateTime minValue, DateTime maxValue, CustomData graphData)
		{
			// Counters with a negative Id are built-in waits fields rather than stored custom
			// data; their columns are filled here from a fresh waits load, with -1 to -8 mapped to
			// CPU, Locks, Reads, Writes, Network, PhReads, PhWrites and LgReads. Rows and waits
			// points are joined on exact DT, both ascending; rows without a match keep their
			// current values, and the walk stops once the waits list is used up.
			graphData.FilterDataAnalysis(this);

			// Get CounterData
			bool IsNeed = false;
			foreach (KeyValuePair<int, CustomCounter> counter in graphData.Counters)
			{
				if (counter.Value.Id < 0)
				{
					IsNeed = true;
					break;
				}
			}

			if (IsNeed)
			{
				List<WaitsData> counterData = _plugin.GetWaitsMonitorData(minValue, maxValue);
				int indCounterData = 0;
				foreach (DataRowView dr in graphData.Data)
				{
					DateTime dt = (DateTime)dr["DT"];
					while (indCounterData < counterData.Count && counterData[indCounterData].DT < dt) indCounterData++;
					if (indCounterData >= counterData.Count) break;
					if (counterData[indCounterData].DT == dt)
					{
						foreach (KeyValuePair<int, CustomCounter> counter in graphData.Counters)
						{
							CustomCounter cc = counter.Value;
							switch (cc.Id)
							{
								case -1:
									dr[cc.Id.ToString()] = counterData[indCounterData].CPU;
									break;
								case -2:
									dr[cc.Id.ToString()] = counterData[indCounterData].Locks;
									break;
								case -3:
									dr[cc.Id.ToString()] = counterData[indCounterData].Reads;
									break;
								case -4:
									dr[cc.Id.ToString()] = counterData[indCounterData].Writes;
									break;
								case -5:
									dr[cc.Id.ToString()] = counterData[indCounterData].Network;
									break;
								case -6:
									dr[cc.Id.ToString()] = counterData[indCounterData].PhReads;
									break;
								case -7:
									dr[cc.Id.ToString()] = counterData[indCounterData].PhWrites;
									break;
								case -8:
									dr[cc.Id.ToString()] = counterData[indCounterData].LgReads;
									break;
							}
						}
					}
				}
			}

			// Uses the Y counter and the manual Y bounds, which are NaN when automatic.
			graphData.RemoveEmptyPointsAnalysis(_currentCountersForAnalysis[1].Id, _analysisAxisYMin, _analysisAxisYMax);
		}

		/// <summary>
		/// Point-level check, which includes the working-hour filter.
		/// </summary>
		private bool IsFilterOK(DateTime dateTime)
		{
			return IsFilterOK(dateTime, true);
		}

		/// <summary>
		/// Always true for single-day views. In gtDay mode the weekend flags are checked, then, if
		/// asked, the hour with both bounds inclusive. Example with 9 to 17: 08:59 fails (hour 8),
		/// 17:45 passes (hour 17), 18:00 fails. With the defaults 0 to 24, every hour from 0 to 23
		/// passes.
		/// </summary>
		public bool IsFilterOK(DateTime dateTime, bool checkHours)
		{
			if (_graphType == GraphType.gtHours) return true;

			if (dateTime.DayOfWeek == DayOfWeek.Saturday && !_currentFilter.ShowSaturday) return false;
			if (dateTime.DayOfWeek == DayOfWeek.Sunday && !_currentFilter.ShowSunday) return false;
			if (checkHours)
			{
				if (dateTime.Hour < _currentFilter.HourFrom || dateTime.Hour > _currentFilter.HourTo) return false;
			}

			return true;
		}

		/// <summary>
		/// A control with several charts is the online view and goes to RefreshGraphs. For a single
		/// chart the title is built, the data is bound by a per-type method, and overlays are drawn
		/// on the secondary Y axis: traces, deadlocks, locks and Perfmon; then the scale lock is
		/// applied. The finally block binds, redraws and invalidates even if a step throws, and
		/// also after the early return for Graph100Control.
		/// </summary>
		private void RefreshGraph()
		{
			// Check Multiple Chart
			Chart[] charts = _currentGraphControl.GetCharts();
			if (charts.Length > 1)
			{
				RefreshGraphs(_currentGraphControl);
				return;
			}
			

			// Refresh single chart
			Chart chart = charts[0];

			try
			{
				// Detached first because it is re-attached below only when traces are shown;
				// without this, each refresh would add another handler.
				chart.MouseDoubleClick -= chart_MouseDoubleClick;
				chart.Titles.Clear();
				string titleText = string.Empty;
				switch (_graphType)
				{
					case GraphType.gtHours:
						if (_currentGraphControl.GetType() != typeof(GraphAnalysis))
						{
							chart.ChartAreas["Default"].AxisX.LabelStyle.Format = "t";
						}
						// Single-day views are titled with the start date only.
						titleText = _filterValues[0].ToShortDateString();
						break;
					case GraphType.gtDay:
						if (_currentGraphControl.GetType() != typeof(GraphAnalysis))
						{
							// Standard .NET format strings: "t" short time for the by-hour view,
							// "g" date and time for plain view, "d" short date for one point per
							// day.
							chart.ChartAreas["Default"].AxisX.LabelStyle.Format = IsByHours ? "t" : IsPlainView ? "g" : "d";
						}
						// Both bounds unbounded gives "All data"; an open end gives "After
						// <start>"; otherwise "<start> - <end>".
						if (_filterValues[0] == DateTime.MinValue && _filterValues[1] == DateTime.MaxValue)
						{
							titleText = "All data";
						}
						else
						{
							if (_filterValues[1] == DateTime.MaxValue)
							{
								titleText = "After " + _filterValues[0].ToShortDateString();
							}
							else
							{
								titleText = _filterValues[0].ToShortDateString() + " - " + _filterValues[1].ToShortDateString();
							}
						}
						break;
				}

				chart.Titles.Add(new Title(titleText + (IsByHours ? " (by hour)" : IsPlainView ? " (plain view)" : "")));
				if (CompareWith > 0 && _currentGraphControl.GetType() != typeof(GraphAnalysis))
				{
					// Counters is keyed by counter Id, so CompareWith indexes it directly.
					chart.Titles.Add(new Title("Compare with " + _currentGraphDataCustom.Counters[CompareWith].Name));
				}

				// Dispatch by exact control type; any type not listed uses the default waits
				// binding. After this, Graph100Control returns early and skips all overlays and
				// the scale lock.
				if (_currentGraphControl.GetType() == typeof(GraphCustomCounter))
				{
					RefreshGraph_CustomCounters(chart);
				}
				else if (_currentGraphControl.GetType() == typeof(GraphAnalysis))
				{
					RefreshGraph_Analysis(chart);
				}
				else if (_currentGraphControl.GetType() == typeof(GraphDatabases))
				{
					RefreshGraph_Databases(chart);
				}
				else if (_currentGraphControl.GetType() == typeof(GraphQueryStatsCounter))
				{
					RefreshGraph_QueryStats(chart);
				}
				else
				{
					RefreshGraph_DefaultCounters(chart);
				}

				// Set Tooltip
				_currentGraphControl.TooltipHelper = _tooltipHelper;

				// Return if GraphSmiles
				if (_currentGraphControl.GetType() == typeof(Graph100Control)) return;


				// Clear series TracesLog, Deadlocks, Locks
				for (int i = chart.Series.Count - 1; i >= 0; i--)
				{
					// Removes trace series left by the previous refresh. Only secondary-axis
					// series whose names start with "Trace" go, which covers both the per-table
					// series and the daily "Traces length in minutes" series. Iterating from the
					// end keeps indices valid across RemoveAt.
					Series s = chart.Series[i];
					if (s.YAxisType != AxisType.Secondary) continue;
					if (s.Name.StartsWith("Trace"))
					{
						chart.Series.RemoveAt(i);
					}
				}

				// Traces
				if (ShowTraces && TraceTables.Count > 0)
				{
					// Double-clicking a trace series opens the traces under the pointer; see
					// chart_MouseDoubleClick.
					chart.MouseDoubleClick += chart_MouseDoubleClick;

					if (_graphType == GraphType.gtHours)
					{
						// Each trace table overlapping the range is drawn as a pulse of height 1
						// on a hidden secondary axis fixed at 20, so the pulse fills a twentieth
						// of the chart height. Example: a trace from 10:00 to 11:30 gives points
						// at 10:00 (0), 10:00:01 (1), 11:30 (1) and 11:30:01 (0), clipped to the
						// range.
						chart.ChartAreas["Default"].AxisY2.Maximum = 20;
						chart.ChartAreas["Default"].AxisY2.Enabled = AxisEnabled.False;
						for (int indT = 0; indT < TraceTables.Count; indT++)
						{
							TraceTable traceTable = TraceTables[indT];
							if (traceTable.EndTime < _filterValues[0] || traceTable.StartTime > _filterValues[1]) continue;
							Series s = chart.Series.Add("Trace " + traceTable.RecentConnection.DatabaseName +
								"." + traceTable.RecentConnection.TableOwnerName + "." + traceTable.RecentConnection.TableName);
							s.ToolTip = s.Name;
							s.SetAttribute("Trace", "True");
							s.ShowInLegend = false;
							s.Type = SeriesChartType.Area;
							s.BackGradientType = GradientType.LeftRight;
							s.BackGradientEndColor = Color.Transparent;
							s.ShadowOffset = 1;
							s.BorderWidth = 1;
							s.Color = Color.Blue;
							s.YAxisType = AxisType.Secondary;
							s.Points.Clear();
							DateTime startTime = traceTable.StartTime;
							if (_filterValues[0] > startTime) startTime = _filterValues[0];
							DateTime endTime = traceTable.EndTime;
							if (_filterValues[1] < endTime) endTime = _filterValues[1];
							s.Points.AddXY(startTime, 0);
							s.Points.AddXY(startTime.AddSeconds(1), 1);
							s.Points.AddXY(endTime, 1);
							s.Points.AddXY(endTime.AddSeconds(1), 0);
						}
					}
					else // GraphType.gtDay
					{
						// One series per day whose height is the total minutes that traces ran
						// during that day, summed over all tables, with the secondary axis shown
						// on automatic scale. The day range runs from the first table's start date
						// to the last table's end date, clipped to the filter range.
						chart.ChartAreas["Default"].AxisY2.Maximum = double.NaN;
						chart.ChartAreas["Default"].AxisY2.Enabled = AxisEnabled.True;
						DateTime minTime = TraceTables[0].StartTime.Date;
						if (_filterValues[0].Date > minTime) minTime = _filterValues[0].Date;
						DateTime maxTime = TraceTables[TraceTables.Count - 1].EndTime.Date;
						if (_filterValues[1].Date < maxTime) maxTime = _filterValues[1].Date;
						int nSeries = 0;
						for (DateTime rd = minTime; rd <= maxTime; rd = rd.AddDays(1))
						{
							double minutes = 0;
							for (int indT = 0; indT < TraceTables.Count; indT++)
							{
								TraceTable traceTable = TraceTables[indT];
								// Skips tables not overlapping this day; the overlap is then
								// clipped to the day's bounds. Example: traces of 90 and 30
								// minutes on the same day give 120.
								if (traceTable.EndTime < rd || traceTable.StartTime > rd.AddDays(1)) continue;
								DateTime startTime = rd;
								if (traceTable.StartTime > startTime) startTime = traceTable.StartTime;
								DateTime endTime = rd.AddDays(1);
								if (traceTable.EndTime < endTime) endTime = traceTable.EndTime;

								minutes += endTime.Subtract(startTime).TotalMinutes;
							}

							if (minutes > 0)
							{
								// Add series
								Series s = chart.Series.Add("Traces length in minutes" + (nSeries++));
								s.ToolTip = "Traces length in minutes";
								s.SetAttribute("Trace", "True");
								s.ShowInLegend = false;
								s.Type = SeriesChartType.Area;
								s.BackGradientType = GradientType.TopBottom;
								s.BackGradientEndColor = Color.Transparent;
								s.ShadowOffset = 1;
								s.BorderWidth = 1;
								s.Color = Color.Blue;
								s.YAxisType = AxisType.Secondary;
								s.Points.Clear();
								s.Points.AddXY(rd, 0);
								// The cast truncates, so 90.7 minutes is drawn as 90.
								s.Points.AddXY(rd.AddSeconds(1), (int)minutes);
								s.Points.AddXY(rd.AddDays(1), (int)minutes);
								s.Points.AddXY(rd.AddDays(1).AddSeconds(1), 0);
							}
						}

					}
				}



				// Deadlocks
				if (ShowDeadlocks)
				{
					Series s;
					// The series is created once and reused on later refreshes; only its points
					// are rebuilt. The secondary axis stays hidden in single-day views.
					if (chart.Series.GetIndex("Deadlocks") < 0)
					{
						s = chart.Series.Add("Deadlocks");
						s.ToolTip = s.Name;
						s.Type = SeriesChartType.FastPoint;
						s.ShadowOffset = 1;
						s.BorderWidth = 5;
						s.Color = Color.Red;
						s.YAxisType = AxisType.Secondary;
						chart.ChartAreas["Default"].AxisY2.Enabled = _graphType == GraphType.gtHours ? AxisEnabled.False : AxisEnabled.True;
					}
					else
					{
						s = chart.Series["Deadlocks"];
					}

					s.Points.Clear();
					foreach (LockDeadlock ld in _locksdeadlocks.Items)
					{
						s.Points.AddXY(ld.DT, ld.DeadlockValue);
					}
				}
				else
				{
					// Switching the overlay off removes the series so it is not left on the chart.
					int index = chart.Series.GetIndex("Deadlocks");
					if (index >= 0)
					{
						chart.Series.RemoveAt(index);
					}
				}

				// Locks
				if (ShowLocks)
				{
					Series s;
					// "Locks." is the name used to find, reuse and remove this overlay series.
					if (chart.Series.GetIndex("Locks.") < 0)
					{
						s = chart.Series.Add("Locks.");
						s.ToolTip = s.Name;
						s.Type = SeriesChartType.FastPoint;
						s.ShadowOffset = 1;
						s.BorderWidth = 5;
						s.Color = Color.LightGreen;
						s.YAxisType = AxisType.Secondary;
						chart.ChartAreas["Default"].AxisY2.Enabled = _graphType == GraphType.gtHours ? AxisEnabled.False : AxisEnabled.True;
					}
					else
					{
						s = chart.Series["Locks."];
					}

					s.Points.Clear();
					foreach (LockDeadlock ld in _locksdeadlocks.Items)
					{
						s.Points.AddXY(ld.DT, ld.LockValue);
					}
				}
				else
				{
					int index = chart.Series.GetIndex("Locks.");
					if (index >= 0)
					{
						chart.Series.RemoveAt(index);
					}
				}
				
				
				// Perfmon
				if (ShowPerfmon && _currentGraphControl.GetType() != typeof(GraphAnalysis)) 
				{
					Series s;
					// Column 0 is the time; every other column becomes a line on the secondary
					// axis. The "PFM_" prefix is how these series are found again and later
					// removed. The normalize coefficient is shown in the label: 1000 adds "/1000",
					// -10 adds "*10", and 0 or 1 adds nothing. The legend keeps only the part
					// after the last backslash, so "A\B\C" with coefficient 1000 becomes "C/1000".
					DataTable table = _perfmon.Data;
					for (int col = 1; col < table.Columns.Count; col++)
					{
						string counterName = table.Columns[col].ColumnName;
						long nor = _perfmon.GetNormalizeCoeff(col);
						if (nor > 1)
						{
							counterName = counterName + "/" + nor.ToString();
						}
						else if (nor < 0)
						{
							counterName = counterName + "*" + (-nor).ToString();
						}
						string legend = counterName;
						int n = counterName.LastIndexOf('\\');
						if (n >= 0) legend = counterName.Substring(n + 1);

					
						if (chart.Series.GetIndex("PFM_" + table.Columns[col].ColumnName) < 0)
						{
							s = chart.Series.Add("PFM_" + table.Columns[col].ColumnName);
							s.Type = SeriesChartType.Line;
							s.ShadowOffset = 0;
							s.BorderWidth = 2;
							s.YAxisType = AxisType.Secondary;
							chart.ChartAreas["Default"].AxisY2.Enabled = AxisEnabled.True;
						}
						else
						{
							s = chart.Series["PFM_" + table.Columns[col].ColumnName];
						}

						s.LegendText = legend;
						s.ToolTip = counterName;

						s.Points.Clear();
						for (int row = 0; row < table.Rows.Count; row++)
						{
							s.Points.AddXY((DateTime)table.Rows[row][0], table.Rows[row][col]);
						}
					}
				}
				else
				{
					// The index advances only when nothing was removed, since RemoveAt shifts
					// later series down.
					int i = 0;
					while (i < chart.Series.Count)
					{
						if (chart.Series[i].Name.StartsWith("PFM_"))
						{
							chart.Series.RemoveAt(i);
						}
						else
						{
							i++;
						}
					}
				}
				// Null when Perfmon is off, so the tooltip helper has no Perfmon values to show.
				_tooltipHelper.GraphPerfmonData = _perfmon;
				
				// Hides the secondary axis when no overlay uses it; Perfmon does not count for the
				// analysis graph, which never draws it.
				if (!ShowDeadlocks && !ShowLocks && !ShowTraces &&
					(!ShowPerfmon || _currentGraphControl.GetType() == typeof(GraphAnalysis)))
				{
					chart.ChartAreas["Default"].AxisY2.Enabled = AxisEnabled.False;
				}

				// A locked scale pins the Y maximum to the value captured in btnLockScale_Click;
				// otherwise the maximum is set to NaN, the same value IsLockScale treats as
				// unlocked.
				if (IsLockScale)
				{
					chart.ChartAreas[0].AxisY.Maximum = LockScaleValue;
				}
				else
				{
					chart.ChartAreas[0].AxisY.Maximum = double.NaN;
				}
			}
			finally
			{
				// Application.DoEvents lets queued window messages run before the control's
				// RefreshSmiles and the final invalidate.
				chart.DataBind();
				Application.DoEvents();
				_currentGraphControl.RefreshSmiles();
				chart.Invalidate();
				
			}
		}

		
		private void RefreshGraph_DefaultCounters(Chart chart)
		{
			// By-hours takes priority over plain view; RefreshBtnByHours and RefreshBtnPlainView
			// keep the two from being on together.
			List<WaitsData> graphData = IsByHours ? _currentGraphDataByHour : IsPlainView ? _currentGraphDataPlainView : _currentGraphData;

			chart.ChartAreas["Default"].AxisY.IntervalAutoMode = IntervalAutoMode.VariableCount;
			chart.ChartAreas["Default"].AxisX.IntervalAutoMode = IntervalAutoMode.VariableCount;
			chart.ChartAreas["Default"].AxisX.LabelsAutoFitStyle = LabelsAutoFitStyle.LabelsAngleStep45;

			_currentGraphControl.SetAxisYcaptionAdditional(CompareWith > 0 ? " (Normalized)" : "");

			// The no-data title appears only when both the waits list and the Perfmon overlay are
			// empty, so a Perfmon-only chart shows no warning.
			if ((graphData == null || graphData.Count == 0) &&
				(!ShowPerfmon || _perfmon == null || _perfmon.Data.Rows.Count <= 0))
			{
				chart.Titles.Add(new Title(Environment.NewLine + "No data yet. At least 2 data points are required " +
					"(a point is recorded every hour)", Docking.Top, new Font("Arial", 14), Color.Red));
			}
			else
			{
				if (PluginFactory.IsLightTrial)
				{
					chart.Titles.Add(new Title("Trial version - data older then 24 hours are erased."));
				}

				// No Physical Reads
				if (_currentGraphControl.GetType() == typeof(GraphCacheHits))
				{
					// When every point's CacheHit is NaN the chart gets a warning and graphData
					// becomes null, so nothing is bound.
					bool isNaN = true;
					foreach (WaitsData wd in graphData)
					{
						if (!double.IsNaN(wd.CacheHit))
						{
							isNaN = false;
							break;
						}
					}
					if (isNaN)
					{
						chart.Titles.Add(new Title(Environment.NewLine + "No Physical Reads.", Docking.Top, new Font("Arial", 14), Color.Red));
						graphData = null;
					}
				}
			}

			// Series are matched by their bound field: Network follows the settings flag, and both
			// Network and Locks are hidden when one database is selected.
			foreach (Series s in chart.Series)
			{
				if (s.ValueMembersY == "Network")
				{
					s.Enabled = WaitsLoggerSettings.Default.DisplayNetwork && !IsChartByDbName();
				}
				else if (s.ValueMembersY == "Locks")
				{
					s.Enabled = !IsChartByDbName();
				}
			}

			// GraphSeekTime
			if (_currentGraphControl.GetType() == typeof(GraphSeekTime))
			{
				// For one database without schema support, only a combined read+write seek series
				// is shown, so series 0 is rebound to SeekRW and series 1 hidden; otherwise series
				// 0 shows reads again.
				if (IsChartByDbName() && !_plugin.IsSchemaSupport)
				{
					chart.Series[1].Enabled = false;
					chart.Series[0].Name = "Reads+Writes";
					chart.Series[0].ValueMembersY = "SeekRW";
				}
				else
				{
					chart.Series[1].Enabled = true;
					chart.Series[0].Name = "Reads";
					chart.Series[0].ValueMembersY = "SeekReads";
				}
			}
			

			chart.DataSource = graphData;
		}

		private void RefreshGraph_QueryStats(Chart chart)
		{
			// Series are rebuilt from the columns of the query view on each refresh; DT is the X
			// column and every other column is one query or the "Others" bucket.
			DataView dv = _currentGraphDataQuery.GetGraphData();
			chart.ChartAreas["Default"].AxisY.IntervalAutoMode = IntervalAutoMode.VariableCount;
			chart.ChartAreas["Default"].AxisX.IntervalAutoMode = IntervalAutoMode.VariableCount;
			chart.ChartAreas["Default"].AxisX.LabelsAutoFitStyle = LabelsAutoFitStyle.LabelsAngleStep45;

			chart.Series.Clear();
			Series s;
			
			foreach (DataColumn dc in dv.Table.Columns)
			{
				if (dc.ColumnName == "DT")
				{
					continue;
				}

				string title;
				string legend;
				if (dc.ColumnName == "Others")
				{
					title = "Others";
					legend = "Others";
				}
				else
				{
					QueryStatData qsd = _currentGraphDataQuery.GetFirstQueryStatById(dc.ColumnName);
					// Columns with no matching query stat are skipped and get no series.
					if (qsd == null) continue;

					legend = qsd.Query.Length > 0 ? qsd.Query : "No text";
					title = legend.Replace(Environment.NewLine, " ").Replace('\n', ' ').Replace('\r', ' ').Trim();
					// Line breaks become spaces, and titles longer than 40 characters are cut: a
					// 55-character query shows its first 40 characters plus "...". The tooltip
					// keeps the full text.
					if (title.Length > 40) 
					{
						title = title.Substring(0, 40) + "...";
					}
				}

				s = new Series(dc.ColumnName);
				// Inserting at 0 puts the series in the reverse order of the table columns.
				chart.Series.Insert(0, s);
				s.LegendText = title;
				// A logarithmic Y axis uses plain lines; otherwise step lines are used.
				s.Type = chart.ChartAreas["Default"].AxisY.Logarithmic ? SeriesChartType.Line : SeriesChartType.StepLine;
				s.ValueMemberX = "DT";
				s.XValueType = ChartValueTypes.DateTime;
				s.ValueMembersY = dc.ColumnName;
				s.YValueType = ChartValueTypes.Double;
				s.ShadowOffset = 1;
				s.BorderWidth = 2;
				s.ToolTip = legend;
			}

			if (dv.Count == 0 &&
				(!ShowPerfmon || _perfmon == null || _perfmon.Data.Rows.Count <= 0))
			{
				chart.Titles.Add(new Title(Environment.NewLine + "No data yet. At least 2 data points are required " +
					"(a point is recorded every hour)", Docking.Top, new Font("Arial", 14), Color.Red));
			}
			else
			{
				if (PluginFactory.IsLightTrial)
				{
					chart.Titles.Add(new Title("Trial version - data older then 24 hours are erased."));
				}
			}

			chart.DataSource = dv;
		}

		private void RefreshGraph_Databases(Chart chart)
		{
			// The control's data field picks the column suffix; GetGraphData returns the columns
			// carrying that suffix, one per database.
			GraphDatabases mc = _currentGraphControl as GraphDatabases;
			string columnSuffix = string.Empty;
			switch (mc.DataField)
			{
				case GraphDatabases.DataFieldType.CPU:
					columnSuffix = "_CPU";
					break;
				case GraphDatabases.DataFieldType.PhReads:
					columnSuffix = "_PhReads";
					break;
				case GraphDatabases.DataFieldType.PhWrites:
					columnSuffix = "_PhWrites";
					break;
				case GraphDatabases.DataFieldType.WaitReads:
					columnSuffix = "_WaitReads";
					break;
				case GraphDatabases.DataFieldType.WaitWrites:
					columnSuffix = "_WaitWrites";
					break;
				case GraphDatabases.DataFieldType.WaitRW:
					columnSuffix = "_WaitRW";
					break;
			}


			// Flags the CPU view as disabled when CPU recording per database is switched off on
			// the server; the no-data warning is then replaced by a note on how to enable
			// recording.
			chart.Titles.Add(new Title("Databases - " + mc.DataFieldAsString));

			// Is Disabled?
			bool isDisabled = mc.DataField == GraphDatabases.DataFieldType.CPU && !_plugin.GetCpuDbEnabled();


			if (_currentGraphDataByDb.Data.Count == 0 &&
				(!ShowPerfmon || _perfmon == null || _perfmon.Data.Rows.Count <= 0))
			{
				if (!isDisabled)
				{
					chart.Titles.Add(new Title(Environment.NewLine + "No data yet. At least 2 data points are required " +
						"(a point is recorded every hour)", Docking.Top, new Font("Arial", 14), Color.Red));
				}
			}
			else
			{
				if (PluginFactory.IsLightTrial)
				{
					chart.Titles.Add(new Title("Trial version - data older then 24 hours are erased."));
				}
			}

			if (isDisabled)
			{
				chart.Titles.Add(new Title("Recording is disabled." + Environment.NewLine + "You can enable the recording in the Toolbar: Settings", 
					Docking.Top, new Font("Arial", 10), Color.Red));
			}

			// Series are rebuilt for each refresh from the current columns, one step line per
			// column.
			chart.Series.Clear();
			Series s;
			DataView dv = _currentGraphDataByDb.GetGraphData(columnSuffix);
			foreach (DataColumn dc in dv.Table.Columns)
			{
				if (dc.ColumnName == "DT")
				{
					continue;
				}

				string title = dc.ColumnName;
				s = new Series(title);
				chart.Series.Insert(0, s);
				s.Type = SeriesChartType.StepLine;
				s.ValueMemberX = "DT";
				s.XValueType = ChartValueTypes.DateTime;
				s.ValueMembersY = dc.ColumnName;
				s.YValueType = ChartValueTypes.Double;
				s.ShadowOffset = 1;
				s.BorderWidth = 2;
				s.ToolTip = title;
			}

			chart.ChartAreas["Default"].AxisY.IntervalAutoMode = IntervalAutoMode.VariableCount;
			chart.ChartAreas["Default"].AxisX.IntervalAutoMode = IntervalAutoMode.VariableCount;
			chart.ChartAreas["Default"].AxisX.LabelsAutoFitStyle = LabelsAutoFitStyle.LabelsAngleStep45;

			_currentGraphControl.SetAxisYcaptionAdditional("");

			chart.DataSource = dv;
		}

		private void RefreshGraph_CustomCounters(Chart chart)
		{
			// Chosen with the same by-hours then plain-view priority as the waits graphs.
			CustomData customData = IsByHours ? _currentGraphDataCustomByHour : IsPlainView ? _currentGraphDataCustomPlainView : _currentGraphDataCustom;

			if (PluginFactory.IsLightTrial)
			{
				chart.Titles.Add(new Title("Trial version - custom counters older then 24 hours are erased."));
			}
			else if (PluginFactory.ProductType == PluginFactory.ProductTypeEnum.LimitedEdition)
			{
				chart.Titles.Add(new Title("Standard Edition - custom counters older then 24 hours are erased."));
			}

			// This title appears only for single-day views when the normalize-to-hour setting is
			// on; itemCompareWith_Click switches that setting off.
			if (CurrentGraphType == GraphType.gtHours && WaitsLoggerSettings.Default.NormalizeToHour)
			{
				chart.Titles.Add(new Title("Data is normalized to 1 hour"));
			}

			chart.Series.Clear();
			Series s;
			foreach (CustomCounter cc in customData.Counters.Values)
			{
				string legend = cc.Name;
				// The legend shows the normalize coefficient as for Perfmon: 10 adds "/10", -100
				// adds "*100". The Y column is named by the counter Id.
				int n = customData.GetNormalizeCoeff(cc.Id);
				if (n > 1)
				{
					legend = legend + "/" + n.ToString();
				}
				else if (n < 0)
				{
					legend = legend + "*" + (-n).ToString();
				}

				s = chart.Series.Add(legend);
				s.Type = SeriesChartType.Line;
				s.ValueMemberX = "DT";
				s.XValueType = ChartValueTypes.DateTime;
				s.ValueMembersY = cc.Id.ToString();
				s.YValueType = ChartValueTypes.Double;
				s.ShadowOffset = 1;
				s.BorderWidth = 2;
				s.ToolTip = legend + (cc.Tooltip == string.Empty ? string.Empty : " (" + cc.Tooltip + ")");
			}

			if (customData.Data.Count == 0 &&
				(!ShowPerfmon || _perfmon == null || _perfmon.Data.Rows.Count <= 0))
			{
				chart.Titles.Add(new Title(Environment.NewLine + "No data yet. At least 2 data points are required " +
					"(a point is recorded every hour)", Docking.Top, new Font("Arial", 14), Color.Red));
			}

			chart.ChartAreas["Default"].AxisY.IntervalAutoMode = IntervalAutoMode.VariableCount;
			chart.ChartAreas["Default"].AxisX.IntervalAutoMode = IntervalAutoMode.VariableCount;
			chart.ChartAreas["Default"].AxisX.LabelsAutoFitStyle = LabelsAutoFitStyle.LabelsAngleStep45;

			chart.DataSource = customData.Data;

			// Set data to GraphCustomControl
			if (_currentGraphControl is GraphCustomCounter)
			{
				(_currentGraphControl as GraphCustomCounter).GraphCustomData = customData;
			}
		}

		/// <summary>
		/// Only reached when the analysis control is current, which btnGraphAnalysis_Click sets
		/// after assigning _currentCountersForAnalysis, so both counters exist here. Draws one
		/// scatter series of Y against X, columns named by counter Id, and two fitted curves when
		/// there are at least two points.
		/// </summary>
		private void RefreshGraph_Analysis(Chart chart)
		{
			Series s;

			chart.Series.Clear();

			s = chart.Series.Add("X = " + _currentCountersForAnalysis[0].Name + ",  Y = " + _currentCountersForAnalysis[1].Name);
			s.Type = SeriesChartType.Point;
			s.ValueMemberX = _currentCountersForAnalysis[0].Id.ToString();
			s.XValueType = ChartValueTypes.Double;
			s.ValueMembersY = _currentCountersForAnalysis[1].Id.ToString();
			s.YValueType = ChartValueTypes.Double;
			s.ShadowOffset = 1;
			s.BorderWidth = 2;

			if (_currentGraphDataAnalysis.Data.Count == 0)
			{
				chart.Titles.Add(new Title(Environment.NewLine + "No data yet. At least 2 data points are required " +
					"(a point is recorded every hour)", Docking.Top, new Font("Arial", 14), Color.Red));
			}

			chart.ChartAreas["Default"].AxisY.IntervalAutoMode = IntervalAutoMode.VariableCount;
			chart.ChartAreas["Default"].AxisX.IntervalAutoMode = IntervalAutoMode.VariableCount;
			chart.ChartAreas["Default"].AxisX.LabelsAutoFitStyle = LabelsAutoFitStyle.LabelsAngleStep45;
			chart.ChartAreas["Default"].AxisX.Title = _currentCountersForAnalysis[0].Name;
			chart.ChartAreas["Default"].AxisY.Title = _currentCountersForAnalysis[1].Name;

			// Min&Max - zoom X Scale if all values is zero
			bool IsValuesZero = true;
			// If every X value is 0, or equals the value this method writes below, the X axis is
			// fixed at 0 to 1 and that value is written into the first row's X; on a later refresh
			// of the same data the check counts that written value as zero, so it stays in this
			// branch.
			foreach (DataRowView drv in _currentGraphDataAnalysis.Data)
			{
				if ((double)drv[s.ValueMemberX] != 0 && (double)drv[s.ValueMemberX] != 1.2345E-8)
				{
					IsValuesZero = false;
					break;
				}
			}
			if (IsValuesZero)
			{
				chart.ChartAreas["Default"].AxisX.Minimum = 0;
				chart.ChartAreas["Default"].AxisX.Maximum = 1;
				if (_currentGraphDataAnalysis.Data.Count > 0)
				{
					_currentGraphDataAnalysis.Data[0][s.ValueMemberX] = 1.2345E-8;
				}
			}
			else
			{
				chart.ChartAreas["Default"].AxisX.Minimum = double.NaN;
				chart.ChartAreas["Default"].AxisX.Maximum = double.NaN;
			}

			// Add approximation serie
			string sX = _currentCountersForAnalysis[0].Id.ToString();
			string sY = _currentCountersForAnalysis[1].Id.ToString();
			int N = _currentGraphDataAnalysis.Data.Count;
			// A fit needs at least two points; with fewer, the approximation series from an
			// earlier refresh keep their old points.
			if (N > 1)
			{
				double[] arrayX = new double[N];
				double[] arrayY = new double[N];
				double[] weight = new double[N];
				// Starts empty; the builder fills it through the ref parameter.
				double[] coefficients = new double[0];
				double minValue = double.MaxValue;
				double maxValue = double.MinValue;
				for (int i = 0; i < N; i++)
				{
					DataRowView dr = _currentGraphDataAnalysis.Data[i];
					arrayX[i] = (double)dr[sX];
					arrayY[i] = (double)dr[sY];
					weight[i] = 1;
					minValue = Math.Min(minValue, arrayX[i]);
					maxValue = Math.Max(maxValue, arrayX[i]);
				}

				// Approximation 1+X
				if (chart.Series.GetIndex("Approximation1") < 0)
				{
					s = chart.Series.Add("Approximation1");
					s.ToolTip = "Approximation 1";

					s.Type = SeriesChartType.Line;
					s.ShadowOffset = 1;
					s.BorderWidth = 2;
					s.Color = Color.GreenYellow;
					chart.ChartAreas["Default"].AxisY2.Enabled = AxisEnabled.True;
				}
				else
				{
					s = chart.Series["Approximation1"];
				}
				s.Points.Clear();
				int M = 1;
				// Linear (degree 1) least-squares fit of Y on X across the X range; it is then
				// sampled at 100 steps. Example: minValue 0 and maxValue 50 give a step of 0.5. If
				// every X is equal all 101 samples lie at that X.
				leastsquares.buildchebyshevleastsquares(ref arrayX, ref arrayY, ref weight, minValue, maxValue, N, M, ref coefficients);
				for (int step = 0; step <= 100; step++)
				{
					double t = minValue + (maxValue - minValue) * step / 100;
					double tt = leastsquares.calculatechebyshevleastsquares(M, ref coefficients, t);
					s.Points.AddXY(t, tt);
				}

				// Approximation a*X*X+bX+c
				if (chart.Series.GetIndex("Approximation2") < 0)
				{
					s = chart.Series.Add("Approximation2");
					s.ToolTip = "Approximation 2";

					s.Type = SeriesChartType.Line;
					s.ShadowOffset = 1;
					s.BorderWidth = 2;
					s.Color = Color.BlueViolet;
					chart.ChartAreas["Default"].AxisY2.Enabled = AxisEnabled.True;

				}
				else
				{
					s = chart.Series["Approximation2"];
				}
				s.Points.Clear();
				M = 2;
				// Quadratic (degree 2) fit over the same arrays; coefficients is passed by ref and
				// replaced, so the linear ones are no longer valid after this call.
				leastsquares.buildchebyshevleastsquares(ref arrayX, ref arrayY, ref weight, minValue, maxValue, N, M, ref coefficients);
				for (int step = 0; step <= 100; step++)
				{
					double t = minValue + (maxValue - minValue) * step / 100;
					double tt = leastsquares.calculatechebyshevleastsquares(M, ref coefficients, t);
					s.Points.AddXY(t, tt);
				}
			}



			// The scatter series binds to the analysis rows, while the approximation series keep
			// the points added directly above.
			chart.DataSource = _currentGraphDataAnalysis.Data;

			// Set Data to GraphCustomControl
			if (_currentGraphControl is GraphAnalysis)
			{
				(_currentGraphControl as GraphAnalysis).GraphCustomData = _currentGraphDataAnalysis;
			}
		}

		/// <summary>
		/// Used for the online view. Every chart is bound to the same online list, and the chart
		/// titles come from the control's ChartNames in the same order. Charts bound to CacheHit
		/// get a warning and no data when no point has a CacheHit value. All charts are bound first
		/// and invalidated only after RefreshSmiles.
		/// </summary>
		private void RefreshGraphs(IChartControl chartControl)
		{
			Chart[] charts = chartControl.GetCharts();
			string[] chartNames = chartControl.ChartNames;
			List<WaitsData> graphData = _currentGraphDataOnline;

			// No Physical Read
			bool IsNoPhysicalReads = true;
			foreach (WaitsData wd in graphData)
			{
				if (!double.IsNaN(wd.CacheHit))
				{
					IsNoPhysicalReads = false;
					break;
				}
			}

			for (int indChart = 0; indChart < charts.Length; indChart++)
			{
				Chart chart = charts[indChart];

				chart.Titles.Clear();
				chart.ChartAreas["Default"].AxisX.LabelStyle.Format = "HH:mm:ss";
				chart.Titles.Add(chartNames[indChart]);

				chart.ChartAreas["Default"].AxisY.IntervalAutoMode = IntervalAutoMode.VariableCount;
				chart.ChartAreas["Default"].AxisX.IntervalAutoMode = IntervalAutoMode.VariableCount;
				chart.ChartAreas["Default"].AxisX.LabelsAutoFitStyle = LabelsAutoFitStyle.LabelsAngleStep45;

				chartControl.SetAxisYcaptionAdditional("");

				// The interval in the message comes from the online refresh setting in seconds.
				if (graphData.Count == 0)
				{
					chart.Titles.Add(new Title(Environment.NewLine + "No data yet. At least 2 data points are required " +
						"(a point is recorded every " + WaitsLoggerSettings.Default.RefreshOnlineGraphics.ToString() + " second(s))", Docking.Top, 
						new Font("Arial", 10), Color.Red));
				}
				else if (IsNoPhysicalReads)
				{
					bool IsCacheHitsGraph = false;
					foreach (Series s in chart.Series)
					{
						if (s.ValueMembersY == "CacheHit")
						{
							IsCacheHitsGraph = true;
							break;
						}
					}
					if (IsCacheHitsGraph)
					{
						chart.Titles.Add(new Title(Environment.NewLine + "No Physical Reads.", Docking.Top, new Font("Arial", 10), Color.Red));
						chart.DataSource = null;
						chart.DataBind();
						continue;
					}
				}


				foreach (Series s in chart.Series)
				{
					if (s.ValueMembersY == "Network")
					{
						s.Enabled = WaitsLoggerSettings.Default.DisplayNetwork;
					}
				}

				chart.DataSource = graphData;
				chart.DataBind();
			}

			Application.DoEvents();
			chartControl.RefreshSmiles();

			for (int indChart = 0; indChart < charts.Length; indChart++)
			{
				Chart chart = charts[indChart];
				chart.Invalidate();
			}

		}
		#endregion

		#region Status text

		private delegate void RefreshStatusTextInvoker(string lastRefresh, string statistics);
		/// <summary>
		/// When called from another thread, Invoke re-runs this method on the control's UI thread.
		/// </summary>
		private void RefreshStatusText(string lastRefresh, string statistics)
		{
			if (InvokeRequired)
			{
				Invoke(new RefreshStatusTextInvoker(RefreshStatusText), lastRefresh, statistics);
			}
			else
			{
				try
				{
				}
				catch(Exception ex)
				{
					_plugin.Exceptions.Add(ex);
				}
			}
		}

		#endregion

		#region Filters

		/// <summary>
		/// All data, one point per day, with no range bounds.
		/// </summary>
		public void menuFilterAll_Click(object sender, EventArgs e)
		{
			WinFormsServices.CheckMenuItem(menuFilterAll);
			menuFilter.Text = "(All)";

			_graphType = GraphType.gtDay;
			RefreshData();

		}

		/// <summary>
		/// The day comes from the server's clock, not the local one; the range is that midnight to
		/// the next midnight.
		/// </summary>
		public void menuFilterToday_Click(object sender, EventArgs e)
		{
			WinFormsServices.CheckMenuItem(menuFilterToday);
			menuFilter.Text = " (Today) ";

			_graphType = GraphType.gtHours;
			DateTime dt = _plugin.GetServerDateTime().Date;
			RefreshData(dt, dt.AddDays(1));

		}

		public void menuFilterYesterday_Click(object sender, EventArgs e)
		{
			WinFormsServices.CheckMenuItem(menuFilterYesterday);
			menuFilter.Text = " (Yesterday) ";

			_graphType = GraphType.gtHours;
			DateTime dt = _plugin.GetServerDateTime().Date;
			// Server's midnight yesterday up to server's midnight today.
			RefreshData(dt.AddDays(-1), dt);
		}

		private void menuFilterSelectDay_Click(object sender, EventArgs e)
		{
			FilterSelectDayForm form = new FilterSelectDayForm();
			// The day picker starts on the current range start when one is set.
			if (_filterValues[0] > DateTime.MinValue) form.dateTimePicker1.Value = _filterValues[0];
			if (form.ShowDialog() == DialogResult.OK)
			{
				SetSelectDayFilter(form.dateTimePicker1.Value);
			}
		}

		/// <summary>
		/// Used by the Select day dialog, the previous and next buttons and refresh. It checks the
		/// Select day item, so a later refresh stays on this day.
		/// </summary>
		private void SetSelectDayFilter(DateTime day)
		{
			WinFormsServices.CheckMenuItem(menuFilterSelectDay);
			_filterValues[0] = day.Date;
			menuFilter.Text = " (Select day) ";

			_graphType = GraphType.gtHours;
			RefreshData(_filterValues[0], _filterValues[0].AddDays(1));
		}

		private void menuFilterLastWeek_Click(object sender, EventArgs e)
		{
			WinFormsServices.CheckMenuItem(menuFilterLastWeek);
			menuFilter.Text = " (Last 7 days) ";

			_graphType = GraphType.gtDay;
			// Local midnight seven days ago, with no end bound.
			RefreshData(DateTime.Today.AddDays(-7), DateTime.MaxValue);
		}

		private void menuFilterLastMonth_Click(object sender, EventArgs e)
		{
			WinFormsServices.CheckMenuItem(menuFilterLastMonth);
			menuFilter.Text = " (Last 30 days) ";

			_graphType = GraphType.gtDay;
			// Starts one calendar month before local midnight today, with no end bound.
			RefreshData(DateTime.Today.AddMonths(-1), DateTime.MaxValue);
		}

		private void menuFilterCustom_Click(object sender, EventArgs e)
		{
			// The dialog is given the installation time; an open-ended range is shown ending now,
			// and only the date parts of the result are used.
			TimeEditorForm customTime = new TimeEditorForm(_plugin.GetInstallationDateTime());

			if (_filterValues[0] > DateTime.MinValue) customTime.DateTimeFrom = _filterValues[0].Date;
			if (_filterValues[1] != DateTime.MaxValue)
			{
				customTime.DateTimeTo = _filterValues[1].Date;
			}
			else
			{
				customTime.DateTimeTo = DateTime.Now;
			}
			

			if (customTime.ShowDialog() == DialogResult.OK)
			{
				SetCustomFilter(customTime.DateTimeFrom.Date, customTime.DateTimeTo.Date);
			}
		}

		private void SetCustomFilter(DateTime from, DateTime to)
		{
			// Equal dates mean one whole day, so the end moves to the next midnight. Spans up to
			// 24.01 hours get single-day mode and longer spans per-day mode: one day is 24 hours
			// (hours mode), two days are 48 hours (day mode).
			if (from == to)
			{
				to = from.AddDays(1);
			}
			_filterValues[0] = from;
			_filterValues[1] = to;

			if (to.Subtract(from).TotalHours <= 24.01)
			{
				_graphType = GraphType.gtHours;
			}
			else
			{
				_graphType = GraphType.gtDay;
			}
			RefreshData(from, to);
			WinFormsServices.CheckMenuItem(menuFilterCustom);
			menuFilter.Text = " (Custom) ";
		}

		#endregion

		#region Button event handlers

		/// <summary>
		/// Re-runs whichever filter is checked, so a refresh reloads with the current range; Today
		/// and Yesterday are recomputed from the server clock and roll over at midnight. With
		/// nothing checked it falls back to All. Many handlers call this as their reload step.
		/// </summary>
		private void btnRefresh_Click(object sender, EventArgs e)
		{
			if (menuFilterAll.Checked)
			{
				menuFilterAll_Click(null, null);
			}
			else if (menuFilterToday.Checked)
			{
				menuFilterToday_Click(null, null);
			}
			else if (menuFilterYesterday.Checked)
			{
				menuFilterYesterday_Click(null, null);
			}
			else if (menuFilterSelectDay.Checked)
			{
				SetSelectDayFilter(_filterValues[0]);
			}
			else if (menuFilterLastWeek.Checked)
			{
				menuFilterLastWeek_Click(null, null);
			}
			else if (menuFilterLastMonth.Checked)
			{
				menuFilterLastMonth_Click(null, null);
			}
			else if (menuFilterCustom.Checked)
			{
				SetCustomFilter(_filterValues[0], _filterValues[1]);
			}
			else
			{
				menuFilterAll_Click(null, null);
			}
		}

		private void btnDeinstall_Click(object sender, EventArgs e)
		{
			// Uninstalling is refused without the sysadmin server role.
			if (!_plugin.IsSysAdminServerRole())
			{
				MessageBox.Show("You need to have sysadmin server role in order to uninstall " + Strings.PLUGIN_NAME, 
					Strings.PLUGIN_NAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			else
				_plugin.DeinstallUI(true, true);
		}

		private void btnClearHistory_Click(object sender, EventArgs e)
		{
			// Passes DateTime.MaxValue unless the "clear before" option is chosen, in which case
			// the picked date is passed; the page then reloads.
			if (CheckReadOnlyMode()) return;

			ClearHistoryForm form = new ClearHistoryForm();
			if (form.ShowDialog() == DialogResult.OK)
			{
				DateTime minTime = DateTime.MaxValue;
				if (form.rbClearBefore.Checked)
				{
					minTime = form.dateTimePicker1.Value;
				}
				_plugin.ClearHistory(minTime);
				btnRefresh_Click(null, null);
			}
		}

		private void ExportToExcel()
		{
			return;
		}

		private void btnExportToExcel_Click(object sender, EventArgs e)
		{
			try
			{
				ExportToExcel();
			}
			catch (Exception ex)
			{
				// Errors whose message names the Excel interop assembly show a dedicated dialog;
				// any other error is thrown again.
				if (ex.Message.Contains("Microsoft.Office.Interop.Excel"))
				{
					ShowExcelException();
				}
				else
				{
					throw ex;
				}
			}
		}

		private static void ShowExcelException()
		{
			ExcelErrorForm form = new ExcelErrorForm();
			form.ShowDialog();
		}

		private void btnCustomCountersSettings_Click(object sender, EventArgs e)
		{
			// The page reloads after the dialog whatever result it returns.
			if (CheckReadOnlyMode()) return;

			CustomCountersSettingsForm form = new CustomCountersSettingsForm(_plugin);
			form.ReadOnly = _plugin.IsDataXML;
			if (form.ShowDialog() == DialogResult.OK)
			{
			}
			btnRefresh_Click(null, null);
		}

		/// <summary>
		/// The first two custom-counter items (show all, hide all) and the first compare item
		/// ("None") are fixed; everything after them is rebuilt from the stored counter list. Each
		/// counter appears in both menus with the same CustomCounter as Tag. In read-only mode the
		/// items are disabled.
		/// </summary>
		private void RefreshCustomCountersMenu()
		{
			// Remove custom counters
			while (btnGraphCustom.DropDown.Items.Count > 2)
			{
				btnGraphCustom.DropDown.Items.RemoveAt(2);
			}

			if (_plugin.ReadOnlyMode)
			{
				btnGraphCustom.DropDown.Items[0].Enabled = false;
				btnGraphCustom.DropDown.Items[1].Enabled = false;
			}


			// Remove menu comare
			while (btnCompareWith.DropDown.Items.Count > 1)
			{
				btnCompareWith.DropDown.Items.RemoveAt(1);
			}
			(btnCompareWith.DropDown.Items[0] as ToolStripMenuItem).Checked = CompareWith == 0;


			// Add custom counters
			CustomCounterList ccl = new CustomCounterList();
			ccl.LoadList(_plugin);
			foreach (CustomCounter cc in ccl.Counters)
			{
				// Checked is set before the CheckedChanged handler is attached, so building the
				// menu does not call item_CheckedChanged.
				ToolStripMenuItem tsmi = (ToolStripMenuItem)btnGraphCustom.DropDown.Items.Add(
					cc.Name + (cc.Tooltip == string.Empty ? string.Empty : " (" + cc.Tooltip + ")"));
				tsmi.Tag = cc;
				tsmi.Checked = cc.IsShowGraph;
				tsmi.CheckOnClick = true;
				tsmi.CheckedChanged += new System.EventHandler(this.item_CheckedChanged);
				tsmi.Enabled = !_plugin.ReadOnlyMode;

				tsmi = (ToolStripMenuItem)btnCompareWith.DropDown.Items.Add(
					cc.Name + (cc.Tooltip == string.Empty ? string.Empty : " (" + cc.Tooltip + ")"));
				tsmi.Tag = cc;
				tsmi.Checked = cc.Id == CompareWith;
				tsmi.Click += new System.EventHandler(this.itemCompareWith_Click);
			}
		}

		private void itemCompareWith_Click(object sender, EventArgs e)
		{
			(sender as ToolStripMenuItem).Checked = true;
			// The "None" item has no counter in its Tag and resets CompareWith to 0. Otherwise the
			// counter is forced visible and saved, and normalize-to-hour is switched off. The menu
			// is rebuilt here with the old CompareWith, and the CompareWith setter's reload
			// rebuilds it again with the new value.
			CustomCounter cc = (sender as ToolStripMenuItem).Tag as CustomCounter;
			if (cc != null)
			{
				cc.IsShowGraph = true;
				RefreshCustomCountersMenu();
				CustomCounterList.UpdateCounter(_plugin, cc);
				WaitsLoggerSettings.Default.NormalizeToHour = false;
				CompareWith = cc.Id;
			}
			else
			{
				CompareWith = 0;
			}

		}

		private void item_CheckedChanged(object sender, EventArgs e)
		{
			// The compared counter cannot be hidden: its check is restored and a message shown.
			// Setting Checked again raises CheckedChanged, and that nested call sees IsShowGraph
			// true and takes the else branch. Any other change is saved, the page reloads and the
			// custom graph is shown.
			CustomCounter cc = (sender as ToolStripMenuItem).Tag as CustomCounter;
			cc.IsShowGraph = (sender as ToolStripMenuItem).Checked;
			if (!cc.IsShowGraph && cc.Id == CompareWith)
			{
				cc.IsShowGraph = true;
				(sender as ToolStripMenuItem).Checked = true;
				MessageBox.Show("You can not hide counter which is used in the comparison", Strings.PLUGIN_NAME);
			}
			else
			{
				CustomCounterList.UpdateCounter(_plugin, cc);
				btnRefresh_Click(null, null);
				SwitchGraphTo(new GraphCustomCounter(), true);
			}
		}

		private void btnGraph100_Click(object sender, EventArgs e)
		{
			SwitchGraphTo(new Graph100Control());
		}

		internal void btnGraphStackArea_Click(object sender, EventArgs e)
		{
			SwitchGraphTo(new GraphStackArea());
		}

		private void btnGraph3D_Click(object sender, EventArgs e)
		{
			SwitchGraphTo(new GraphArea3D());
		}

		private void SwitchGraphTo(IChartControl graphControl)
		{
			SwitchGraphTo(graphControl, true);
		}

		/// <summary>
		/// Replaces the hosted control, gives a single chart the clipboard menu if it has none,
		/// optionally redraws, and then updates the toolbar: graph buttons reflect the new type,
		/// filter and overlay controls are disabled in the heartbeat view, and schema support
		/// decides which items show. The redraw runs before the scale lock is cleared, and clearing
		/// it runs RefreshGraph again.
		/// </summary>
		private void SwitchGraphTo(IChartControl graphControl, bool refresh)
		{
			pnlGraph.Controls.Clear();
			_currentGraphControl = graphControl;
			pnlGraph.Controls.Add(_currentGraphControl.GetControl());
			// Context menu for chart
			if (_currentGraphControl.GetCharts().Length == 1 &&
				_currentGraphControl.GetCharts()[0].ContextMenuStrip == null)
			{
				_currentGraphControl.GetCharts()[0].ContextMenuStrip = this.cMenuChartToClipboard;
			}

			_currentGraphControl.GetControl().Dock = DockStyle.Fill;
			if (refresh)
			{
				RefreshGraph();
			}

			// The three waits graph types share the Waits drop-down, which is highlighted when any
			// of them is shown.
			bool isGraphWaits = (graphControl.GetType() == typeof(Graph100Control) || graphControl.GetType() == typeof(GraphStackArea))
				|| graphControl.GetType() == typeof(GraphArea3D);

			btnGraphWaits.BackColor = isGraphWaits ? SystemColors.ControlLightLight : SystemColors.Control;
			btnGraphOnline.Checked = (graphControl.GetType() == typeof(GraphOnlineCircle));
			btnGraphLogicalReads.Checked = (graphControl.GetType() == typeof(GraphLogicalReads));
			btnGraphPhysicalRW.Checked = (graphControl.GetType() == typeof(GraphPhysicalRW));
			btnGraphSeekTime.Checked = (graphControl.GetType() == typeof(GraphSeekTime));
			btnGraphCacheHits.Checked = (graphControl.GetType() == typeof(GraphCacheHits));
			btnGraphCustom.BackColor = (graphControl.GetType() == typeof(GraphCustomCounter)) ? SystemColors.ControlLightLight : SystemColors.Control;
			btnGraphDatabases.BackColor = (graphControl.GetType() == typeof(GraphDatabases)) ? SystemColors.ControlLightLight : SystemColors.Control;
			btnGraphAnalysis.Checked = (graphControl.GetType() == typeof(GraphAnalysis));
			btnGraphQueryStats.Checked = (graphControl.GetType() == typeof(GraphQueryStatsCounter));

			// Disable/enable controls
			this.toolStripLabel1.Enabled = !btnGraphOnline.Checked;
			this.toolStripLabel2.Enabled = !btnGraphOnline.Checked;
			this.toolStripLabel3.Enabled = !btnGraphOnline.Checked;
			
			this.btnPrevDay.Enabled = !btnGraphOnline.Checked;
			this.btnNextDay.Enabled = !btnGraphOnline.Checked;
			this.menuFilter.Enabled = !btnGraphOnline.Checked;
			this.btnFilterByDuration.Enabled = !btnGraphOnline.Checked;

			this.btnCompareWith.Enabled = !btnGraphOnline.Checked;
			
			this.btnShowLocksDeadlocks.Enabled = !btnGraphOnline.Checked;
			this.btnShowTraces.Enabled = !btnGraphOnline.Checked;
			this.btnShowPerfmon.Enabled = !btnGraphOnline.Checked;

			this.btnGraphQueryStats.Enabled = _plugin.IsSchemaSupport;
			this.btnGraphDbCPU.Visible = _plugin.IsSchemaSupport;
			this.btnGraphDbWaitReads.Visible = _plugin.IsSchemaSupport;
			this.btnGraphDbWaitWrites.Visible = _plugin.IsSchemaSupport;
			this.btnGraphDbWaitRW.Visible = !_plugin.IsSchemaSupport;

			// The database combo is enabled only for physical read/write, seek time, and waits
			// graphs with schema support. When it is disabled while one database is selected, the
			// selection returns to ALL_DB, which raises SelectedIndexChanged and reloads the data.
			this.cbActiveDbName.Enabled = btnGraphPhysicalRW.Checked || btnGraphSeekTime.Checked || (isGraphWaits && _plugin.IsSchemaSupport);
			if (!cbActiveDbName.Enabled && IsChartByDbName())
			{
				cbActiveDbName.SelectedItem = ALL_DB;
			}

			if (IsLockScale) IsLockScale = false;
			btnLockScale.Enabled = !btnGraphOnline.Checked;

			// By Hour/Plain view
			RefreshBtnByHours();
			RefreshBtnPlainView();
		}

		private void miWorkingHours_Click(object sender, EventArgs e)
		{
			// The radio button decides between the entered hours and the full-day defaults; the
			// result is saved to settings, shown in the menu, and the page reloads.
			FilterByWorkingHours form = new FilterByWorkingHours();
			form.From = _currentFilter.HourFrom;
			form.To = _currentFilter.HourTo;
			form.rbShowOnlyByFilter.Checked = _currentFilter.IsHourFilterSet();
			if (form.ShowDialog() == DialogResult.OK)
			{
				if (form.rbShowOnlyByFilter.Checked)
				{
					_currentFilter.HourFrom = form.From;
					_currentFilter.HourTo = form.To;
				}
				else
				{
					_currentFilter.HourFrom = 0;
					_currentFilter.HourTo = 24;
				}
				WaitsLoggerSettings.Default.HourFilterFrom = _currentFilter.HourFrom;
				WaitsLoggerSettings.Default.HourFilterTo = _currentFilter.HourTo;
				RefreshMiWorkingHours();
				btnRefresh_Click(null, null);
			}
		}

		private void RefreshMiWorkingHours()
		{
			miWorkingHours.Text = "Working hours: " +
				(_currentFilter.IsHourFilterSet() 
					? "from " + IntToHourAmPm(_currentFilter.HourFrom) + " to " + IntToHourAmPm(_currentFilter.HourTo) + " hours"
					: "24hours...");
		}

		/// <summary>
		/// Converts an hour to 12-hour text: 0 gives "12 am", 9 gives "9 am", 12 gives "12 pm", 17
		/// gives "5 pm", and 24 wraps to 0 and gives "12 am".
		/// </summary>
		private string IntToHourAmPm(int hour)
		{
			hour = hour % 24;
			if (hour == 0) return "12 am";
			if (hour == 12) return "12 pm";
			if (hour < 12) return hour.ToString() + " am";

			return (hour - 12).ToString() + " pm";
		}

		private void miShowSaturday_Click(object sender, EventArgs e)
		{
			// CheckOnClick has already toggled Checked when Click is raised, so the new state is
			// read from the menu item, saved, and applied by reloading.
			_currentFilter.ShowSaturday = miShowSaturday.Checked;
			WaitsLoggerSettings.Default.ShowSaturday = _currentFilter.ShowSaturday;
			btnRefresh_Click(null, null);
		}

		private void miShowSunday_Click(object sender, EventArgs e)
		{
			_currentFilter.ShowSunday = miShowSunday.Checked;
			WaitsLoggerSettings.Default.ShowSunday = _currentFilter.ShowSunday;
			btnRefresh_Click(null, null);
		}

		private void btnGraphOnline_Click(object sender, EventArgs e)
		{
			// The notice is shown once per process, and the timer tick skips redrawing while in a
			// remote desktop session.
			if (SplashControls.SplashScreen.IsRemoteDesktop() && !IsRemoteDesktopWarningShowed)
			{
				IsRemoteDesktopWarningShowed = true;
				MessageBox.Show("In a Terminal Server connection charts are not refreshed automatically to save the traffic. " +
					"Press the 'Refresh' button to refresh charts manually.", Strings.PLUGIN_NAME);
			}

			// Online statistics restart from scratch; selecting Today then reloads all data, and
			// the timer starts with the refresh setting converted to milliseconds (5 seconds gives
			// 5000).
			_plugin.ResetOnlineStatistics();
			SwitchGraphTo(new GraphOnlineCircle(_plugin));
			menuFilterToday_Click(null, null);

			timerGetOnlineStatistics.Interval = WaitsLoggerSettings.Default.RefreshOnlineGraphics * 1000;
			timerGetOnlineStatistics.Enabled = true;
		}

		private void btnGraphLogicalReads_Click(object sender, EventArgs e)
		{
			SwitchGraphTo(new GraphLogicalReads());
		}

		private void btnGraphPhysicalRW_Click(object sender, EventArgs e)
		{
			SwitchGraphTo(new GraphPhysicalRW());
		}

		private void btnGraphSeekTime_Click(object sender, EventArgs e)
		{
			SwitchGraphTo(new GraphSeekTime());
		}

		private void btnGraphCacheHits_Click(object sender, EventArgs e)
		{
			SwitchGraphTo(new GraphCacheHits());
		}

		private void btnPageSetup_Click(object sender, EventArgs e)
		{
			// Page setup and printing always use the first chart of the current control.
			_currentGraphControl.GetCharts()[0].Printing.PageSetup();
		}

		private void btnPrint_Click(object sender, EventArgs e)
		{
			_currentGraphControl.GetCharts()[0].Printing.Print(true);
		}

		private void btnGraphCustomAll_Click(object sender, EventArgs e)
		{
			// Every hidden counter is marked visible and saved one at a time before the reload.
			CustomCounterList ccl = new CustomCounterList();
			ccl.LoadList(_plugin);
			foreach (CustomCounter cc in ccl.Counters)
			{
				if (!cc.IsShowGraph)
				{
					cc.IsShowGraph = true;
					CustomCounterList.UpdateCounter(_plugin, cc);
				}
			}
			btnRefresh_Click(null, null);
			SwitchGraphTo(new GraphCustomCounter(), true);
		}

		private void btnGraphCustomNone_Click(object sender, EventArgs e)
		{
			// The compared counter stays visible, matching the rule in item_CheckedChanged.
			CustomCounterList ccl = new CustomCounterList();
			ccl.LoadList(_plugin);
			foreach (CustomCounter cc in ccl.Counters)
			{
				if (cc.IsShowGraph && cc.Id != CompareWith)
				{
					cc.IsShowGraph = false;
					CustomCounterList.UpdateCounter(_plugin, cc);
				}
			}
			btnRefresh_Click(null, null);
			SwitchGraphTo(new GraphCustomCounter(), true);

		}

		private void btnGraphCustom_ButtonClick(object sender, EventArgs e)
		{
			SwitchGraphTo(new GraphCustomCounter(), true);
		}

		private void btnGraphQueryStats_Click(object sender, EventArgs e)
		{
			// The edition limit applies only to live data; exported XML data can always show query
			// statistics.
			if (!_plugin.IsDataXML && PluginFactory.ProductType == PluginFactory.ProductTypeEnum.LimitedEdition)
			{
				MessageBox.Show("Standard Edition does not provide Query statistics.", Strings.PLUGIN_NAME, 
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// The control receives RefreshGraph to redraw the page and GetQueryStatWholeQuery to
			// fetch a query's full text.
			SwitchGraphTo(new GraphQueryStatsCounter(new MethodInvoker(RefreshGraph), new GraphQueryStatsCounter.GetQueryStatWholeQueryInvoker(GetQueryStatWholeQuery)), true);
		}

		internal string GetQueryStatWholeQuery(string queryID)
		{
			// Offline data looks the text up in the loaded query stats and returns an empty string
			// when the Id is unknown; live data asks the server.
			if (_plugin.IsDataXML)
			{
				QueryStatData qsd = _currentGraphDataQuery.GetFirstQueryStatById(queryID);
				if (qsd == null)
				{
					return string.Empty;
				}
				else
				{
					return qsd.WholeQuery;
				}
			}
			else
			{
				return _plugin.GetQueryStatWholeQuery(queryID);
			}
		}

		private void btnPrevDay_Click(object sender, EventArgs e)
		{
			// Moves one day from the current range start and switches to the single-day filter.
			SetSelectDayFilter(_filterValues[0].AddDays(-1));
		}

		private void btnNextDay_Click(object sender, EventArgs e)
		{
			SetSelectDayFilter(_filterValues[0].AddDays(1));
		}

		private void btnExportToXml_Click(object sender, EventArgs e)
		{
			if (saveFileDialog2.ShowDialog() != DialogResult.OK) return;
			_plugin.ExportToXml(saveFileDialog2.FileName);
		}

		/// <summary>
		/// A checked button switches Perfmon off. Otherwise the user picks a CSV file and the
		/// setter clears the other overlays; the file itself is read during the reload in
		/// RefreshDataThread.
		/// </summary>
		private void btnShowPerfmon_Click(object sender, EventArgs e)
		{
			if (btnShowPerfmon.Checked)
			{
				ShowPerfmon = false;
				btnRefresh_Click(null, null);
			}
			else
			{
				OpenFileDialog dlg = new OpenFileDialog();
				dlg.Filter = "Perfmon data file(*.csv)|*.csv";
				if (dlg.ShowDialog() != DialogResult.OK) return;

				PerfmonFileName = dlg.FileName;
				ShowPerfmon = true;
				btnRefresh_Click(null, null);
			}
		}

		private void btnShowLocksDeadlocks_Click(object sender, EventArgs e)
		{
			// Lock and deadlock logs are read from the server, so exported XML data cannot show
			// them.
			if (_plugin.IsDataXML)
			{
				MessageBox.Show("You can not view the deadlock/lock information in the off-line mode.", Strings.PLUGIN_NAME);
				return;
			}

			if (btnShowLocksDeadlocks.Checked)
			{
				btnShowLocksDeadlocks.Checked = false;
				ShowDeadlocks = false;
				ShowLocks = false;
				btnRefresh_Click(null, null);
			}
			else
			{

				string table;
				// The deadlock log table name depends on the server major version; the code checks
				// in msdb which log tables exist and switches on only the overlays whose tables
				// are present.
				if (_plugin.DatabaseServices.GetServerVersion(_plugin.Connection) >= 9)
				{
					table = "_ZalbeMex_DbTools_DeadlockLog";
				}
				else
				{
					table = "_ZalbeMex_DbTools_DeadlockLog2000";
				}
				DataTable dt = _plugin.DatabaseServices.ExecuteSql(_plugin.Connection,
					"SELECT count(*) FROM msdb..sysobjects WHERE name='" + table + "'");
				// count(*) comes back as an int, hence the direct cast.
				bool IsDeadlocks = ((int)dt.Rows[0][0]) > 0;

				dt = _plugin.DatabaseServices.ExecuteSql(_plugin.Connection, "SELECT count(*) FROM msdb..sysobjects WHERE name='_ZalbeMex_DbTools_LockLog'");
				bool IsLocks = ((int)dt.Rows[0][0]) > 0;

				// With neither log table present, a form is shown instead of switching the overlay
				// on.
				if (!IsDeadlocks && !IsLocks)
				{
					ShowLinkForm form = new ShowLinkForm();
					form.ShowDialog();
				}
				else
				{
					btnShowLocksDeadlocks.Checked = true;
					btnShowTraces.Checked = false;
					ShowTraces = false;
					ShowPerfmon = false;
					ShowDeadlocks = IsDeadlocks;
					ShowLocks = IsLocks;
					btnRefresh_Click(null, null);
				}
			}
		}

		private void btnShowTraces_Click(object sender, EventArgs e)
		{
			if (btnShowTraces.Checked)
			{
				ShowTraces = false;
				btnRefresh_Click(null, null);
			}
			else
			{
				// The first time traces are switched on, the user picks a connection (cancelling
				// returns with traces off), the choice is saved, every database name is read, and
				// FindTraceTables searches them under the progress form. Later clicks reuse
				// TraceTables.
				if (TraceTables == null)
				{
					TraceConnection tc = TraceConnection.GetTraceConnection(_plugin);
					RecentConnection newRC = _plugin.ApplicationServices.ConnectToTheServer(tc.TraceRecentConnection);
					if (newRC == null)
					{
						return;
					}
					tc.TraceRecentConnection = newRC;
					tc.Save();


					TraceTables = new List<TraceTable>();
					DataTable dt = _plugin.DatabaseServices.ExecuteSql(newRC, "USE master SELECT name FROM sysdatabases");

					// The thread and its parameters are handed to the progress form, which
					// FindTraceTables closes when done.
					Thread threadFindTraceTables = new Thread(new ParameterizedThreadStart(FindTraceTables));
					Dictionary<string, object> param = new Dictionary<string,object>();
					param.Add("databases" ,dt);
					param.Add("connection", newRC);

					DialogResult res = _plugin.ApplicationServices.ProgressForm.ShowProgressForm("Find trace tables...",
						threadFindTraceTables, param, false);
					if (TraceTables.Count == 0)
						MessageBox.Show("No trace tables were found on " + newRC.ServerName + ".", Strings.PLUGIN_NAME);
				}
				ShowTraces = true;
				btnRefresh_Click(null, null);
			}
		}

		private void FindTraceTables(object param)
		{
			// Percent progress is ind * 100 / (count - 1): five databases report 0, 25, 50, 75 and
			// 100. An error in one database is ignored and the search goes on; the list is sorted
			// at the end.
			try
			{
				Dictionary<string, object> parameters = (Dictionary<string, object>)param;
				DataTable dbs = (DataTable)parameters["databases"];
				RecentConnection conn = (RecentConnection)parameters["connection"];

				for (int ind = 0; ind < dbs.Rows.Count; ind++)
				{
					RecentConnection rc = conn.Clone();
					rc.DatabaseName = (string)dbs.Rows[ind]["name"];
					_plugin.ApplicationServices.ProgressForm.UpdateProgress(ind * 100 / (dbs.Rows.Count - 1), "Database: " + rc.DatabaseName);
					try
					{
						FindTraceTableInDB(rc, TraceTables);
					}
					catch 
					{
					
					}
				}

				TraceTables.Sort();
			}
			finally
			{
				_plugin.ApplicationServices.ProgressForm.CloseProgressForm(DialogResult.OK);
			}
		}

		/// <summary>
		/// Doubles each closing bracket so a name can sit inside [ ]: "a]b" becomes "a]]b". Null
		/// stays null.
		/// </summary>
		private static string QuoteName(string name)
		{
			return name == null ? null : name.Replace("]", "]]");
		}

		/// <summary>
		/// Candidates are user tables having a RowNumber column. For each, the start time is the
		/// smallest StartTime among the first 50 rows by RowNumber and the end time the largest
		/// among the last 50, both excluding event classes 14, 15 and 17. A table where either
		/// query fails, or returns NULL so the DateTime cast throws, is not added.
		/// </summary>
		private void FindTraceTableInDB(RecentConnection conn, List<TraceTable> result)
		{
			string sql = "USE [" + QuoteName(conn.DatabaseName) + "] " +
@"SELECT
	TableName = so.name, OwnerName = users.name, ColumnName = sc.name, Rows = idx.rows, CrDate = so.crdate
from 
	dbo.sysobjects so join dbo.sysusers users on (users.uid = so.uid) 
	join dbo.syscolumns sc on (so.id = sc.id)
	join sysindexes idx on (so.id = idx.id)
where 
	so.type = 'U' and 
	sc.name = 'RowNumber' and idx.indid < 2
order by
	so.name
";
			DataTable table = _plugin.DatabaseServices.ExecuteSql(conn, sql);
			for (int indTable = 0; indTable < table.Rows.Count; indTable++)
			{
				RecentConnection tableConn = conn.Clone();
				tableConn.TableOwnerName = (string)table.Rows[indTable]["OwnerName"];
				tableConn.TableName = (string)table.Rows[indTable]["TableName"];

				try
				{
					sql = "USE [" + QuoteName(conn.DatabaseName) + "] " + "SELECT min(StartTime) AS MinTime FROM (SELECT TOP 50 EventClass, StartTime FROM " +
						"[%OwnerName%].[%TableName%] ORDER BY RowNumber) Q WHERE EventClass NOT IN (14, 15, 17)";
					// Owner and table names are bracket-escaped with QuoteName before being placed
					// inside [ ].
					sql = sql.Replace("%OwnerName%", QuoteName(tableConn.TableOwnerName)).Replace("%TableName%", QuoteName(tableConn.TableName));
					DateTime minTime = (DateTime)_plugin.DatabaseServices.ExecuteSql(conn, sql).Rows[0][0];

					sql = "USE [" + QuoteName(conn.DatabaseName) + "] " + "SELECT max(StartTime) AS MaxTime FROM (SELECT TOP 50 EventClass, StartTime FROM " +
						"[%OwnerName%].[%TableName%] ORDER BY RowNumber DESC) Q WHERE EventClass NOT IN (14, 15, 17)";
					sql = sql.Replace("%OwnerName%", QuoteName(tableConn.TableOwnerName)).Replace("%TableName%", QuoteName(tableConn.TableName));
					DateTime maxTime = (DateTime)_plugin.DatabaseServices.ExecuteSql(conn, sql).Rows[0][0];
					
					TraceTable tt = new TraceTable(tableConn, minTime, maxTime);
					result.Add(tt);
				}
				catch 
				{
					// Not a trace table
				}
			}
		}

		/// <summary>
		/// Acts only on series carrying the "Trace" attribute. The click's X pixel is turned into a
		/// time, every trace table covering that time is found, and each is opened through the
		/// trace analyzer controller; errors are shown in a message box. The wait cursor stays
		/// through the five-second pause in the finally block.
		/// </summary>
		private void chart_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			Chart chart = sender as Chart;
			HitTestResult result = chart.HitTest(e.X, e.Y);

			if (result.Series != null && result.Series.IsAttributeSet("Trace"))
			{
				DataPoint dp = result.Object as DataPoint;
				if (dp != null)
				{
					// index - 1 is the previous point of the trace series (the first point pairs
					// with the second). The click X is interpolated linearly between the pixel
					// positions of the two points to find the clicked time.
					int index = Math.Max(result.PointIndex, 1);
					double x1 = result.Series.Points[index - 1].XValue;
					double x2 = result.Series.Points[index].XValue;
					
					double x1pix = result.ChartArea.AxisX2.ValueToPixelPosition(x1);
					double x2pix = result.ChartArea.AxisX2.ValueToPixelPosition(x2);
					double xpix = e.X;
					// Linear interpolation between the two points' pixel positions. Example:
					// points at pixels 100 and 300 and a click at 150 give x1 + 0.25 * (x2 - x1).
					// The code reads the result as an OLE Automation date.
					double xval = (xpix - x1pix) / (x2pix - x1pix) * (x2 - x1) + x1;
					DateTime clickDateTime = DateTime.FromOADate(xval);
					List<TraceTable> traceTables = GetTracesByDate(clickDateTime);
					this.Cursor = Cursors.WaitCursor;
					try
					{
						TAController ta = TAController.GetControllerRemoteInstance(1976, 20000);
						foreach (TraceTable tt in traceTables)
						{
							ta.OpenTraceTable(tt.RecentConnection.ServerName, tt.RecentConnection.DatabaseName, 
								tt.RecentConnection.TableOwnerName, tt.RecentConnection.TableName, 
								tt.RecentConnection.AuthenticationMode == AuthenticationMode.Windows ? AUTHENTICATION_MODE_SERVICE.CREDENTIAL_SSPI : AUTHENTICATION_MODE_SERVICE.CREDENTIAL_SQL,
								tt.RecentConnection.UserName, tt.RecentConnection.Password, "");
						}
					}
					catch (Exception ex)
					{
						MessageBox.Show("Error run TraceAnalyzer: " + ex.Message, Strings.PLUGIN_NAME);
					}
					finally
					{
						Thread.Sleep(5000);
						this.Cursor = Cursors.Default;
					}
				}
			}
		}

		/// <summary>
		/// Both ends are inclusive, so a click exactly on a trace's start or end time matches it.
		/// </summary>
		private List<TraceTable> GetTracesByDate(DateTime dt)
		{
			List<TraceTable> result = new List<TraceTable>();
			foreach (TraceTable tt in TraceTables)
			{
				if (dt >= tt.StartTime && dt <= tt.EndTime)
				{
					result.Add(tt);
				}
			}
			return result;
		}

		/// <summary>
		/// The timer is stopped while a tick runs so ticks cannot overlap. Live data reads new
		/// statistics first; in a remote desktop session nothing is redrawn. Errors are ignored,
		/// and the timer restarts only while the current control has more than one chart, so
		/// switching to any single-chart graph stops it at the next tick.
		/// </summary>
		private void timerGetOnlineStatistics_Tick(object sender, EventArgs e)
		{
			timerGetOnlineStatistics.Enabled = false;
			try
			{
				if (!_plugin.IsDataXML)
				{
					_plugin.ReadOnlineStatistics();
				}
				if (!SplashControls.SplashScreen.IsRemoteDesktop())
				{
					_currentGraphDataOnline = _plugin.GetWaitsMonitorDataOnline();
					ConvertGraphData(_currentGraphDataOnline);
					RefreshGraph();
				}
			}
			catch
			{
				
			}
			timerGetOnlineStatistics.Enabled = _currentGraphControl.GetCharts().Length > 1;
		}

		private void btnSettings_Click(object sender, EventArgs e)
		{
			// Server-side query settings are sent only for live data, and the query group is
			// disabled without schema support. Local display settings and the timer interval are
			// always saved, and the page reloads.
			if (CheckReadOnlyMode()) return;

			SettingsForm settingsForm = new SettingsForm();
			settingsForm.numRefreshOnline.Value = WaitsLoggerSettings.Default.RefreshOnlineGraphics;
			settingsForm.numHistoryOnline.Value = WaitsLoggerSettings.Default.HistoryOnlineGraphics;
			settingsForm.cbDisplayNetwork.Checked = WaitsLoggerSettings.Default.DisplayNetwork;
			settingsForm.numMaxTopQuery.Value = _plugin.GetMaxTopQuery();
			settingsForm.numMaxLenQuery.Value = _plugin.GetMaxLenQuery();
			settingsForm.numMaxSizeQueryTable.Value = _plugin.GetMaxSizeQueryTable();
			settingsForm.cbEnableQueryStatistic.Checked = _plugin.GetQueryEnabled();
			settingsForm.cbEnableCpuDb.Checked = _plugin.GetCpuDbEnabled();
			settingsForm.gbQueryStatistic.Enabled = !_plugin.IsDataXML;
			if (!_plugin.IsSchemaSupport)
			{
				settingsForm.gbQueryStatistic.Enabled = false;
				settingsForm.gbQueryStatistic.Text += " (Not available in MS SQL 2000)";
			}

			if (settingsForm.ShowDialog() == DialogResult.OK)
			{
				if (!_plugin.IsDataXML)
				{
					_plugin.ChangeServerSettings((int)settingsForm.numMaxTopQuery.Value, (int)settingsForm.numMaxLenQuery.Value, 
						(int)settingsForm.numMaxSizeQueryTable.Value, settingsForm.cbEnableQueryStatistic.Checked, settingsForm.cbEnableCpuDb.Checked);
				}
				WaitsLoggerSettings.Default.RefreshOnlineGraphics = (int)settingsForm.numRefreshOnline.Value;
				WaitsLoggerSettings.Default.HistoryOnlineGraphics = (int)settingsForm.numHistoryOnline.Value;
				timerGetOnlineStatistics.Interval = WaitsLoggerSettings.Default.RefreshOnlineGraphics * 1000;
				WaitsLoggerSettings.Default.DisplayNetwork = settingsForm.cbDisplayNetwork.Checked;

				btnRefresh_Click(null, null);
			}
		}

		#endregion

		private void btnMemoryAdvisor_Click(object sender, EventArgs e)
		{
			// The advisor needs a live server, so exported XML data does nothing.
			if (_plugin.IsDataXML) return;

			MemoryAdvisor.MemoryAdvisorForm form = new Zalbemex.DbTools.Plugins.WaitsLogger.MemoryAdvisor.MemoryAdvisorForm(_plugin);
			form.ShowDialog();
		}

		private void cbActiveDbName_SelectedIndexChanged(object sender, EventArgs e)
		{
			// A single database needs database-level statistics; when the edition refuses, the
			// selection returns to ALL_DB at index 0 before the reload.
			if (IsChartByDbName() && !CheckDatabaseLevelStatistic())
			{
				cbActiveDbName.SelectedIndex = 0;
			}
			btnRefresh_Click(null, null);
		}

		/// <summary>
		/// Any entry other than ALL_DB counts as a per-database chart, including the text the combo
		/// has before it is filled.
		/// </summary>
		private bool IsChartByDbName()
		{
			return cbActiveDbName.Text != ALL_DB;
		}

		private void btnGraphDbCPU_Click(object sender, EventArgs e)
		{
			// Each per-database button shares the same edition check and differs only in the data
			// field passed to GraphDatabases.
			if (CheckDatabaseLevelStatistic())
			{
				SwitchGraphTo(new GraphDatabases(new MethodInvoker(RefreshGraph), GraphDatabases.DataFieldType.CPU));
			}
		}

		private void btnGraphDbPhReads_Click(object sender, EventArgs e)
		{
			if (CheckDatabaseLevelStatistic())
			{
				SwitchGraphTo(new GraphDatabases(new MethodInvoker(RefreshGraph), GraphDatabases.DataFieldType.PhReads));
			}
		}

		private void btnGraphDbPhWrites_Click(object sender, EventArgs e)
		{
			if (CheckDatabaseLevelStatistic())
			{
				SwitchGraphTo(new GraphDatabases(new MethodInvoker(RefreshGraph), GraphDatabases.DataFieldType.PhWrites));
			}
		}

		private void btnGraphDbWaitReads_Click(object sender, EventArgs e)
		{
			if (CheckDatabaseLevelStatistic())
			{
				SwitchGraphTo(new GraphDatabases(new MethodInvoker(RefreshGraph), GraphDatabases.DataFieldType.WaitReads));
			}
		}

		private void btnGraphDbWaitWrites_Click(object sender, EventArgs e)
		{
			if (CheckDatabaseLevelStatistic())
			{
				SwitchGraphTo(new GraphDatabases(new MethodInvoker(RefreshGraph), GraphDatabases.DataFieldType.WaitWrites));
			}
		}

		private void btnGraphDbWaitRW_Click(object sender, EventArgs e)
		{
			if (CheckDatabaseLevelStatistic())
			{
				SwitchGraphTo(new GraphDatabases(new MethodInvoker(RefreshGraph), GraphDatabases.DataFieldType.WaitRW));
			}
		}

		/// <summary>
		/// Shows the warning and returns false only for the limited edition on live data; exported
		/// XML data is always allowed.
		/// </summary>
		private bool CheckDatabaseLevelStatistic()
		{
			if (!_plugin.IsDataXML && PluginFactory.ProductType == PluginFactory.ProductTypeEnum.LimitedEdition)
			{
				MessageBox.Show("Standard Edition does not provide Database-level statistics.", Strings.PLUGIN_NAME,
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			return true;
		}

		private void btnGraphAnalysis_Click(object sender, EventArgs e)
		{
			if (!_plugin.IsDataXML && PluginFactory.ProductType == PluginFactory.ProductTypeEnum.LimitedEdition)
			{
				MessageBox.Show("Standard Edition does not provide Scalability analysis.", Strings.PLUGIN_NAME,
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// The dialog starts on the previous counter pair. The counters are assigned before the
			// reload, since RefreshDataThread loads analysis data only when they are set, and the
			// analysis control is switched in after that.
			SelectAnalysisXYForm form = new SelectAnalysisXYForm(_plugin, _currentCountersForAnalysis);
			if (form.ShowDialog() != DialogResult.OK) return;
			this._currentCountersForAnalysis = new CustomCounter[] { form.CounterX, form.CounterY };
			_currentCountersForAnalysis[0].IsShowGraph = true;
			_currentCountersForAnalysis[1].IsShowGraph = true;

			if (form.rbAuto.Checked)
			{
				_analysisAxisYMin = double.NaN;
				_analysisAxisYMax = double.NaN;
			}
			else
			{
				// Manual bounds from the dialog; the automatic option stores NaN for both.
				_analysisAxisYMin = (double)form.numMin.Value;
				_analysisAxisYMax = (double)form.numMax.Value;
			}
			btnRefresh_Click(null, null);
			SwitchGraphTo(new GraphAnalysis());
		}

		/// <summary>
		/// NaN means unlocked; the setter updates the button and redraws at once.
		/// </summary>
		public double LockScaleValue
		{
			get { return _lockScaleValue; }
			set
			{
				_lockScaleValue = value;
				btnLockScale.Checked = !double.IsNaN(_lockScaleValue);
				RefreshGraph();
			}
		}

		/// <summary>
		/// Only a false value changes anything; it resets LockScaleValue to NaN and so redraws.
		/// </summary>
		public bool IsLockScale 
		{ 
			get { return !double.IsNaN(LockScaleValue); }
			set 
			{
				if (!value)
				{
					LockScaleValue = double.NaN;
				}
				else
				{
					new InvalidOperationException("IsLockScale set operator must have only false parameter");
				}
			}
		}

		double _lockScaleValue = double.NaN;

		/// <summary>
		/// Toggles the lock: unlocking on a second click, otherwise capturing the first chart's
		/// current Y maximum. If that maximum is NaN the scale stays unlocked, and any failure
		/// reading it also unlocks.
		/// </summary>
		private void btnLockScale_Click(object sender, EventArgs e)
		{
			if (IsLockScale)
			{
				IsLockScale = false;
				return;
			}

			try
			{
				LockScaleValue = _currentGraphControl.GetCharts()[0].ChartAreas[0].AxisY.Maximum;
			}
			catch
			{
				IsLockScale = false;
			}
		}

		#region By Hours / Plain View

		/// <summary>
		/// Switching changes only which already loaded list is drawn; there is no reload.
		/// RefreshBtnPlainView turns plain view off when by-hours is checked.
		/// </summary>
		public bool IsByHours 
		{ 
			get { return _isByHours; }
			set 
			{
				_isByHours = value;
				btnByHours.Checked = _isByHours;
				RefreshBtnPlainView();
				RefreshGraph();
			}
		}

		private bool _isByHours = false;

		/// <summary>
		/// Available only in per-day mode, outside the heartbeat view, and not for the analysis,
		/// query stats or database graphs. It is switched off when unavailable, when comparing, or
		/// when plain view is checked; that setter calls RefreshBtnPlainView and redraws.
		/// </summary>
		private void RefreshBtnByHours()
		{
			btnByHours.Enabled = !btnGraphOnline.Checked 
				&& _graphType == GraphType.gtDay
				&& _currentGraphControl.GetType() != typeof(GraphAnalysis)
				&& _currentGraphControl.GetType() != typeof(GraphQueryStatsCounter)
				&& _currentGraphControl.GetType() != typeof(GraphDatabases);
			if ((!btnByHours.Enabled || CompareWith != 0 || btnPlainView.Checked) && IsByHours)
			{
				IsByHours = false;
			}
		}

		private void btnByHours_Click(object sender, EventArgs e)
		{
			// Turning by-hours on drops any comparison, and the CompareWith setter then reloads
			// the data.
			IsByHours = !IsByHours;
			if (IsByHours && CompareWith != 0)
			{
				CompareWith = 0;
			}

		}

		/// <summary>
		/// Same pattern as IsByHours: redraws from loaded data, and RefreshBtnByHours turns
		/// by-hours off when plain view is checked.
		/// </summary>
		public bool IsPlainView 
		{ 
			get { return _isPlainView; }
			set 
			{
				_isPlainView = value;
				btnPlainView.Checked = _isPlainView;
				RefreshBtnByHours();
				RefreshGraph();
			}
		}

		private bool _isPlainView = false;

		private void RefreshBtnPlainView()
		{
			// Same availability rules as the by-hours button, with by-hours taking the place of
			// plain view in the switch-off test.
			btnPlainView.Enabled = !btnGraphOnline.Checked
				&& _graphType == GraphType.gtDay
				&& _currentGraphControl.GetType() != typeof(GraphAnalysis)
				&& _currentGraphControl.GetType() != typeof(GraphQueryStatsCounter)
				&& _currentGraphControl.GetType() != typeof(GraphDatabases);
			if ((!btnPlainView.Enabled || CompareWith != 0 || btnByHours.Checked) && IsPlainView)
			{
				IsPlainView = false;
			}
		}

		private void btnPlainView_Click(object sender, EventArgs e)
		{
			// Turning plain view on drops any comparison, which reloads the data.
			IsPlainView = !IsPlainView;
			if (IsPlainView && CompareWith != 0)
			{
				CompareWith = 0;
			}
		}
		#endregion

		/// <summary>
		/// Set to true when the user cancels the date format dialog during a Perfmon load.
		/// </summary>
		private bool _cancelSelected = false;

		/// <summary>
		/// Raised by the CSV reader when it needs a date format; the user's format goes back in
		/// e.Message, while cancelling returns an empty string and sets Cancel.
		/// </summary>
		private void _logReader_DateTimeFormatRequired(object sender, Zalbemex.TraceAnalyzer.Common.TextEventArgs e)
		{
			_cancelSelected = false;
			DateTimeFormatRequiredForm form = new DateTimeFormatRequiredForm(e.Message);
			if (form.ShowDialog() == DialogResult.OK)
			{
				e.Message = form.FormatString;
			}
			else
			{
				e.Message = string.Empty;
				e.Cancel = true;
				_cancelSelected = true;
			}
		}

		/// <summary>
		/// Reads a Perfmon CSV into PerfmonData: column 0 is the time, the others are values, with
		/// empty cells becoming NaN and commas read as decimal points ("12,5" gives 12.5). Files
		/// with full dates skip rows before minTime and stop at the first row after maxTime;
		/// time-only files are shifted back by the reader's added days and then trimmed to the
		/// range. Returns null when there are fewer than two columns or a time cannot be read.
		/// </summary>
		private PerfmonData GetPerfmon(string fileName, DateTime minTime, DateTime maxTime)
		{
			CsvFileReader2 logReader = new CsvFileReader2();
			logReader.DateTimeFormatRequired += new Zalbemex.TraceAnalyzer.Common.TextEventHandler(_logReader_DateTimeFormatRequired);
			logReader.Open(fileName, "MM/dd/yyyy HH:mm:ss.fff");
			DataTable schemaTable = logReader.GetSchemaTable();
			if (schemaTable.Rows.Count < 2)
			{
				logReader.Close();
				logReader = null;
				MessageBox.Show("PerfMon log does not contain columns", Strings.PLUGIN_NAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return null;
			}

			PerfmonData result = new PerfmonData(schemaTable);

			DateTime dt;
			while (logReader.Read())
			{
				dt = DateTime.MinValue;
				try
				{
					dt = logReader.GetDateTime(0);
				}
				catch
				{
					MessageBox.Show("PerfMon file loading canceled", Strings.PLUGIN_NAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return null;
				}
				if (!logReader.OnlyTime)
				{
					// Stopping at the first late row assumes the file is in ascending time order.
					if (dt > maxTime) break;
					if (dt < minTime) continue;
				}

				DataRow dr = result.NewRow();
				dr[0] = dt;
				for (int i = 1; i < logReader.FieldCount; i++)
				{
					string s = logReader.GetString(i);
					if (s == string.Empty)
					{
						dr[i] = double.NaN;
					}
					else
					{
						dr[i] = double.Parse(s.Replace(',', '.'), CultureInfo.InvariantCulture.NumberFormat);
					}
				}
				result.AddRow(dr);
			}

			if (logReader.OnlyTime)
			{
				if (logReader.DaysAdded > 0)
				{
					foreach (DataRow dr in result.Data.Rows)
					{
						dr[0] = ((DateTime)dr[0]).AddDays(-logReader.DaysAdded);
					}
				}

				// Remove lines out of border
				int ind = 0;
				while (ind < result.Data.Rows.Count)
				{
					DateTime dt1 = (DateTime)result.Data.Rows[ind][0];
					if (dt1 < minTime || dt1 > maxTime)
					{
						result.Data.Rows.RemoveAt(ind);
					}
					else
					{
						ind++;
					}
				}
			}

			// Convert
			int width = Math.Max(_currentGraphControl.GetControl().Width, 10);
			if (result.Data.Rows.Count > width)
			{
				int coeff = result.Data.Rows.Count / width;
				double[] maxValue = new double[result.Data.Columns.Count];
				for (int indCol = 1; indCol < result.Data.Columns.Count; indCol++)
				{
					maxValue[indCol] = 0;
				}
				for (int i = result.Data.Rows.Count / coeff * coeff - 1; i >= 0; i--)
				{
					for (int indCol = 1; indCol < result.Data.Columns.Count; indCol++)
					{
						maxValue[indCol] = Math.Max(maxValue[indCol], (double)result.Data.Rows[i][indCol]);
					}
					
					if (i % coeff == 0)
					{
						for (int indCol = 1; indCol < result.Data.Columns.Count; indCol++)
						{
							result.Data.Rows[i][indCol] = maxValue[indCol];
							maxValue[indCol] = 0;
						}
					}
					else
					{
						result.Data.Rows.RemoveAt(i);
					}
				}
				
			}

			// Normalize
			result.Normalization();


			return result;
		}

		/// <summary>
		/// Copies the first chart to the clipboard as a bitmap rendered into a memory stream.
		/// </summary>
		private void chartToClipboardToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (_currentGraphControl != null)
			{
				Chart chart = _currentGraphControl.GetCharts()[0];
				System.IO.MemoryStream ms = new System.IO.MemoryStream();
				chart.SaveAsImage(ms, System.Drawing.Imaging.ImageFormat.Bmp);
				Bitmap bitmap = new Bitmap(ms);

				Clipboard.SetDataObject(bitmap);
			}
		}

		/// <summary>
		/// Shows the sysadmin notice and returns true in read-only mode; callers return at once
		/// when it does.
		/// </summary>
		private bool CheckReadOnlyMode()
		{
			if (_plugin.ReadOnlyMode)
			{
				MessageBox.Show("You need to have sysadmin server role", _plugin.PluginFactory.PluginName, 
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return true;
			}
			return false;
		}

		
	}
}
