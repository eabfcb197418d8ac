/*
 * Tests the WaitsLogger plug-in's reading of small.io, kept beside the source, and of a file
 * written on the fly. It covers waits and per-database rates, query stats, custom counters with
 * their daily and hourly grouping, comparing waits with a counter, the Chebyshev fit, the perfmon
 * CSV reader and the pages the factory opens. Load sets FileName directly, while the window tests
 * go through PluginFactory after HostServices.Register has put a test IApplicationServices into
 * ApplicationServices' private cache. Field and Find reach the page's private fields and controls.
 * Tests that change shared settings, static columns or the thread culture set them back in
 * finally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Dundas.Charting.WinControl;
using Xunit;
using Zalbemex.DbTools.Common;
using Zalbemex.DbTools.Controls.ProgressDialog;
using Zalbemex.DbTools.Plugin.Framework;
using Zalbemex.DbTools.Plugins.WaitsLogger;
using Zalbemex.DbTools.Plugins.WaitsLogger.AppSettings;
using Zalbemex.DbTools.Plugins.WaitsLogger.Controls;
using Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts;
using Zalbemex.DbTools.Plugins.WaitsLogger.Data;
using Zalbemex.TraceAnalyzer.Common;
using Zalbemex.TraceAnalyzer.PerfMonSync;

namespace Zalbemex.DbTools.Tests.WaitsLogger
{
    using Plugin = Zalbemex.DbTools.Plugins.WaitsLogger.Plugin;

    /// <summary>
    /// small.io: waits every 10 minutes from 10:00 (the 10:30 CPU total went back: a restart),
    /// custom counters 1 A, 2 C, 3 N (daily average), 4 R (daily maximum), two databases and one
    /// query.
    /// </summary>
    public class WaitsLoggerTests
    {
        /// <summary>
        /// The whole time range, so no sample is filtered out.
        /// </summary>
        private static readonly DateTime Min = DateTime.MinValue;
        private static readonly DateTime Max = DateTime.MaxValue;

        /// <summary>
        /// CallerFilePath is this source file's path at build time, so small.io is found beside the
        /// source.
        /// </summary>
        private static string DataFile(string name, [CallerFilePath] string source = "")
        {
            return Path.Combine(Path.GetDirectoryName(source), name);
        }

        /// <summary>
        /// Setting FileName is all the data methods below need, so no factory or window is built.
        /// </summary>
        private static Plugin Load()
        {
            Plugin plugin = new Plugin();
            plugin.FileName = DataFile("small.io");
            return plugin;
        }

        /// <summary>
        /// Reads every counter listed in the file, over the whole range.
        /// </summary>
        private static CustomData ReadCustomData(Plugin plugin)
        {
            return plugin.GetCustomData(Min, Max, new CustomCounterList(plugin).Counters.ToArray());
        }

        /// <summary>
        /// The cells of counter columns hold doubles.
        /// </summary>
        private static double Cell(CustomData data, int row, string column)
        {
            return (double)data.Data[row][column];
        }

        [Fact]
        public void Waits_AreRatesPerSecond_AndARestartIsDropped()
        {
            List<WaitsData> waits = Load().GetWaitsMonitorData(Min, Max);
            // The 10:00 sample only starts the differences, and the 10:30 total went back after a
            // restart and is dropped, so 10:10 and 10:20 remain.
            Assert.Equal(2, waits.Count);
            Assert.Equal(new DateTime(2024, 1, 15, 10, 10, 0), waits[0].DT);
            // Samples are 600 s apart, so a CPU rate of 10 means the total rose by 6000 from 10:00
            // to 10:10.
            Assert.Equal(10, waits[0].CPU, 6);
            Assert.Equal(1, waits[0].Locks, 6);
            Assert.Equal(3, waits[0].Writes, 6);
            Assert.Equal(0.1, waits[0].PhReads, 6);
            Assert.Equal(10, waits[0].LgReads, 6);
            Assert.Equal(20, waits[1].CPU, 6);
        }

        [Fact]
        public void WaitsByDatabase_SumTheFilesOfTheDatabase()
        {
            // Rates for db1 add up the rows of all its files at each time.
            List<WaitsData> waits = Load().GetWaitsMonitorDataByDb(Min, Max, "db1");
            Assert.Single(waits);
            Assert.Equal(1, waits[0].CPU, 6);
            Assert.Equal(1, waits[0].PhReads, 6);
        }

        [Fact]
        public void Databases_ListAndPerDatabaseRates()
        {
            Plugin plugin = Load();
            Assert.Equal(new[] { "db1", "db2" }, plugin.GetListDbFromStatistic().ToArray());
            DatabasesData data = plugin.GetDatabasesData(Min, Max);
            // The view has a column per database and a row per time.
            DataView view = data.GetGraphData("_PhReads");
            Assert.Equal(1, view.Count);
            Assert.Equal(1, (double)view[0]["db1"], 6);
            Assert.Equal(0, (double)view[0]["db2"], 6);
        }

        [Fact]
        public void QueryStats_AreRates_AndKeepTheWholeQuery()
        {
            QueryStatDataCollection data = Load().GetQueryStatData(Min, Max);
            QueryStatData query = data.GetFirstQueryStatById("AB|CD|0|-1");
            // Query and WholeQuery keep different texts, and WholeQuery is the full statement.
            Assert.Equal("select 1", query.Query);
            Assert.Equal("select 1 from t", query.WholeQuery);
            Assert.Equal(1, query.ExecutionCount, 6);
            Assert.Equal(2, query.TotalWorkerTime, 6);
        }

        [Fact]
        public void Counters_AreReadFromTheFile()
        {
            CustomCounterList list = new CustomCounterList();
            list.LoadListFromXML(DataFile("small.io"));
            // The counter types, read as letters from the file, in file order.
            Assert.Equal("A C N R", string.Join(" ", list.Counters.ConvertAll(c => c.Type.ToString()).ToArray()));
            Assert.Equal("Ratio", list.Counters[3].Name);
            Assert.Equal(2, list.Counters[3].DailyCalculate);
        }

        [Fact]
        public void CustomData_CumulativeAndRatioBecomeDifferences_InAnyCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE swaps the decimal point and the comma, so the values must come out the same
            // whatever culture the thread has.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                CustomData data = ReadCustomData(Load());
                // Three rows, 10:10 to 10:30: the 10:00 sample is only the base of the
                // differences.
                Assert.Equal(3, data.Data.Count);
                Assert.Equal(2, Cell(data, 0, "1"), 6);
                Assert.Equal(50, Cell(data, 0, "2"), 6);
                Assert.Equal(3.5, Cell(data, 0, "3"), 6);
                // The ratio counter gives two columns per row, 4_1 and 4_2.
                Assert.Equal(30, Cell(data, 1, "4_1"), 6);
                Assert.Equal(5, Cell(data, 1, "4_2"), 6);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void CustomData_DailyAggregationOfEachCounterType()
        {
            CustomData data = ReadCustomData(Load());
            // The first sample of the range only opens the day (10:10); 10:20 and 10:30 count.
            data.FilterData(Page3_GridViewCtrl.GraphType.gtDay, (dt, checkHours) => true);
            Assert.Equal(1, data.Data.Count);
            Assert.Equal(new DateTime(2024, 1, 15), (DateTime)data.Data[0]["DT"]);
            // Counter 1 is summed over the counted rows: the 10:10 value 2 is left out, giving 3 +
            // 4 = 7.
            Assert.Equal(3 + 4, Cell(data, 0, "1"), 6);
            Assert.Equal(100 + 50, Cell(data, 0, "2"), 6);
            Assert.Equal((4.5 + 5.5) / 2, Cell(data, 0, "3"), 6);
            // Per row the ratio is 4_1 / 4_2: 10:20 gives 30 / 5 = 6 and 10:30 gives 20 / 5 = 4,
            // and the day keeps 6.
            Assert.Equal(Math.Max(30.0 / 5, 20.0 / 5), Cell(data, 0, "4"), 6);
        }

        [Fact]
        public void CompareWith_DividesTheWaitsByTheCounter()
        {
            Plugin plugin = Load();
            List<WaitsData> waits = plugin.GetWaitsMonitorData(Min, Max);
            CustomData custom = ReadCustomData(plugin);
            // The page is made without running its constructor, so no controls are built before
            // the private method runs.
            object page = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(Page3_GridViewCtrl));
            // Divides each wait by counter 1's value at the same time: 10 / 2 at 10:10 and 20 / 3
            // at 10:20.
            typeof(Page3_GridViewCtrl).GetMethod("NormalizationWaits", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(page, new object[] { waits, custom, 1 });
            Assert.Equal(2, waits.Count);
            Assert.Equal(10.0 / 2, waits[0].CPU, 6);
            Assert.Equal(20.0 / 3, waits[1].CPU, 6);
        }

        [Fact]
        public void ChebyshevFit_ReproducesALineAndAParabola()
        {
            double[] x = { 0, 1, 2, 3, 4, 5 };
            double[] line = new double[x.Length], parabola = new double[x.Length], w = { 1, 1, 1, 1, 1, 1 };
            for (int i = 0; i < x.Length; i++)
            {
                line[i] = 3 * x[i] - 2;
                parabola[i] = 2 * x[i] * x[i] - x[i] + 1;
            }
            double[] c = new double[0];
            // Fitted over [0, 5] with unit weights, with m set to 1 for the line and 2 for the
            // parabola. Each fit reproduces its curve: 3 * 2.5 - 2 = 5.5 and 2 * 4.5 * 4.5 - 4.5 +
            // 1 = 37.
            leastsquares.buildchebyshevleastsquares(ref x, ref line, ref w, 0, 5, x.Length, 1, ref c);
            Assert.Equal(3 * 2.5 - 2, leastsquares.calculatechebyshevleastsquares(1, ref c, 2.5), 9);
            leastsquares.buildchebyshevleastsquares(ref x, ref parabola, ref w, 0, 5, x.Length, 2, ref c);
            Assert.Equal(2 * 4.5 * 4.5 - 4.5 + 1, leastsquares.calculatechebyshevleastsquares(2, ref c, 4.5), 9);
        }

        [Fact]
        public void PerfmonCsv_DecimalCommas_AndAFormatIsAskedForAnUnknownDate()
        {
            string file = Path.GetTempFileName();
            // The first timestamp matches the format given to Open, while the second puts the day
            // first. Values with decimal commas stay as text.
            File.WriteAllText(file, "\"(PDH-CSV 4.0) (GMT)(0)\",\"\\\\SRV\\Processor(_Total)\\% Processor Time\"\r\n" +
                "\"01/15/2024 10:00:00.000\",\"12,5\"\r\n\"15.01.2024 10:00:15.000\",\"13,5\"\r\n");
            try
            {
                List<string> asked = new List<string>();
                CsvFileReader2 reader = new CsvFileReader2();
                // The handler records each question and answers with the day-first format through
                // e.Message.
                reader.DateTimeFormatRequired += delegate(object sender, TextEventArgs e)
                {
                    asked.Add(e.Message);
                    e.Message = "dd.MM.yyyy HH:mm:ss.fff";
                };
                reader.Open(file, "MM/dd/yyyy HH:mm:ss.fff");
                Assert.Equal(2, reader.FieldCount);
                Assert.True(reader.Read());
                Assert.Equal(new DateTime(2024, 1, 15, 10, 0, 0), reader.GetDateTime(0));
                Assert.Equal("12,5", reader.GetString(1));
                Assert.True(reader.Read());
                Assert.Equal(new DateTime(2024, 1, 15, 10, 0, 15), reader.GetDateTime(0));
                // Asked once, for the second row. The message joins the current format and the
                // value with "|".
                Assert.Equal(new[] { "MM/dd/yyyy HH:mm:ss.fff|15.01.2024 10:00:15.000" }, asked.ToArray());
                Assert.False(reader.Read());
                reader.Close();
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void QueryStats_CacheHitsChartTheRatio()
        {
            QueryStatDataCollection data = Load().GetQueryStatData(Min, Max);
            QueryStatData query = data.GetFirstQueryStatById("AB|CD|0|-1");
            // CacheHits charts logical reads over physical reads: 50 / 5 = 10.
            query.TotalLogicalReads = 50;
            query.TotalPhysicalReads = 5;
            // CurrentColumn is static, so finally sets it back for the other tests.
            QueryStatDataCollection.CurrentColumn = QueryStatDataCollection.DataColumnNames.CacheHits;
            try
            {
                Assert.Equal(10, (double)data.GetGraphData()[0]["AB|CD|0|-1"], 6);
            }
            finally
            {
                QueryStatDataCollection.CurrentColumn = QueryStatDataCollection.DataColumnNames.TotalWorkerTime;
            }
        }

        [Fact]
        public void CustomData_PerHour_ScalesEachRowOnce_WhenTheFilterHidesTheFirst()
        {
            // WaitsLoggerSettings.Default is shared, so the old value is put back in finally.
            bool normalize = WaitsLoggerSettings.Default.NormalizeToHour;
            WaitsLoggerSettings.Default.NormalizeToHour = true;
            try
            {
                CustomData data = ReadCustomData(Load());
                // Hourly grouping. The filter hides 10:10, leaving 10:20 and 10:30.
                data.FilterData(Page3_GridViewCtrl.GraphType.gtHours, (dt, checkHours) => dt.Minute > 10);
                // Samples 10 minutes apart: six to the hour.
                Assert.Equal(2, data.Data.Count);
                Assert.Equal(3 * 6, Cell(data, 0, "1"), 6);
                Assert.Equal(4 * 6, Cell(data, 1, "1"), 6);
            }
            finally
            {
                WaitsLoggerSettings.Default.NormalizeToHour = normalize;
            }
        }

        [Fact]
        public void CustomData_AGroupThatStaysAtZeroIsNotScaled()
        {
            CustomData data = ReadCustomData(Load());
            // Counter 3 is set to zero in every row before the view is built.
            foreach (DataRowView row in data.Data)
                row.Row["3"] = 0d;
            data.ConvertGraphDataPlainView((dt, checkHours) => true);
            // A group that stays at zero keeps a coefficient of 1.
            Assert.Equal(1, data.GetNormalizeCoeff(3));
        }

        [Fact]
        public void PerfmonCsv_TimeOnlyLog_TakesTheGivenFormat_AndCountsMidnights()
        {
            string file = Path.GetTempFileName();
            // A log of times without dates that crosses midnight between the second and third
            // rows.
            File.WriteAllText(file, "\"Time\",\"Value\"\r\n\"11:00:00 PM\",\"1\"\r\n\"23:30:00\",\"2\"\r\n\"12:10:00 AM\",\"3\"\r\n");
            try
            {
                int asked = 0;
                CsvFileReader2 reader = new CsvFileReader2();
                reader.DateTimeFormatRequired += delegate(object sender, TextEventArgs e)
                {
                    // Asked again for the same value: the given format was not used.
                    e.Cancel = asked++ > 0;
                    e.Message = "HH:mm:ss";
                };
                reader.Open(file, "MM/dd/yyyy HH:mm:ss.fff");
                Assert.True(reader.Read());
                // The first row fixes the day that the later times are counted from.
                DateTime day = reader.GetDateTime(0).Date;
                Assert.True(reader.Read());
                Assert.Equal(day.AddHours(23.5), reader.GetDateTime(0));
                Assert.True(reader.Read());
                // 12:10 AM follows 23:30, so a day is added: the result is one day later at 00:10,
                // and DaysAdded counts 1.
                Assert.Equal(day.AddDays(1).AddMinutes(10), reader.GetDateTime(0));
                Assert.Equal(1, reader.DaysAdded);
                reader.Close();
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void LogDateTimeParser_OptionalFractionDigits()
        {
            DateTime dt;
            // FFFFFFF takes as many fraction digits as are present, so ".5" gives 500 ms.
            Assert.True(LogDateTimeParser.Parse("15.01.2024 10:00:15.5", "dd.MM.yyyy HH:mm:ss.FFFFFFF", out dt));
            Assert.Equal(new DateTime(2024, 1, 15, 10, 0, 15, 500), dt);
        }

        [Fact]
        public void OpenFile_ThroughTheFactory_ShowsTheWaitsChart()
        {
            HostServices.Register();
            // Opened as the host's file command does, and Activated must succeed before the window
            // is built.
            Plugin plugin = (Plugin)new PluginFactory().CreatePluginInstanceFromFile(DataFile("small.io"));
            Assert.True(plugin.Activated());
            Control window = plugin.GetWindow();
            try
            {
                Assert.Equal(PluginPage.Chart, plugin.PluginControlInstance.SelectedPage);
                // The chart area is found anywhere in the window's control tree.
                GraphStackArea graph = Find<GraphStackArea>(window);
                Chart chart = graph.GetCharts()[0];
                Assert.Equal("All data", chart.Titles[0].Text);
                Assert.Equal(1, chart.Series["CPU"].Points.Count);
                Assert.Equal(20, chart.Series["CPU"].Points[0].YValues[0], 6);
            }
            finally
            {
                plugin.Close();
                window.Dispose();
            }
        }

        [Fact]
        public void DailyCharts_LeaveOutALastDayThatTheDayFilterHides()
        {
            // Saturday and Sunday 13-14 January 2024, two samples a day; Sunday is then hidden.
            string io = "<?xml version=\"1.0\" encoding=\"utf-8\"?><IOdata><Info><SQLVersion>9</SQLVersion>" +
                "<LoggerVersion>1.70</LoggerVersion></Info><Counters><Counter><Id>1</Id><Name>Add</Name><Tooltip /><DailyCalculate>0</DailyCalculate>" +
                "<Flags /><Sqlbody>select 1</Sqlbody><Type>A</Type><IsActive>1</IsActive><IsShowGraph>1</IsShowGraph></Counter></Counters>";
            // Two samples a day, ten minutes apart.
            string[] times = { "01/13/2024 10:00:00", "01/13/2024 10:10:00", "01/14/2024 10:00:00", "01/14/2024 10:10:00" };
            string waits = "<WaitsLogs>", custom = "<CustomLogs>", databases = "<WaitsDBLog_DbLists><WaitsDBLog_DbList><DbName>db1</DbName></WaitsDBLog_DbList></WaitsDBLog_DbLists><WaitsDBLogs>";
            for (int i = 0; i < times.Length; i++)
            {
                // CPU is cumulative, 600 * i, so each 600-second step within a day gives a rate of
                // 1 per second.
                waits += "<WaitsLog><DT>" + times[i] + "</DT><CPU>" + 600 * i + "</CPU><Locks>0</Locks><Reads>0</Reads><Writes>0</Writes><Network>0</Network>" +
                    "<PhReads>0</PhReads><PhWrites>0</PhWrites><LgReads>0</LgReads></WaitsLog>";
                // Counter 1 logs 1 at every sample.
                custom += "<CustomLog><DT>" + times[i] + "</DT><CounterId>1</CounterId><Value>1</Value><Value2 /></CustomLog>";
                databases += "<WaitsDBLog><DT>" + times[i] + "</DT><DbName>db1</DbName><FileId>1</FileId><CPU>" + 600 * i + "</CPU><PhReads>" + 600 * i +
                    "</PhReads><PhWrites>0</PhWrites><IoStallReadMS>0</IoStallReadMS><IoStallWriteMS>0</IoStallWriteMS><IoStallMS>0</IoStallMS></WaitsDBLog>";
            }
            string file = Path.GetTempFileName();
            File.WriteAllText(file, io + waits + "</WaitsLogs>" + custom + "</CustomLogs>" + databases + "</WaitsDBLogs></IOdata>");
            HostServices.Register();
            Plugin plugin = (Plugin)new PluginFactory().CreatePluginInstanceFromFile(file);
            Control window = plugin.GetWindow();
            try
            {
                Page3_GridViewCtrl page = Find<Page3_GridViewCtrl>(window);
                // Shows all data. The daily graph then holds one entry per day of the file.
                page.menuFilterAll_Click(null, null);
                Assert.Equal(2, Field<List<WaitsData>>(page, "_currentGraphData").Count);
                ToolStripMenuItem showSunday = Field<ToolStripMenuItem>(page, "miShowSunday");
                // Unchecked first, then the click handler runs as it would after a click. It
                // changes the shared ShowSunday setting, which finally sets back to true.
                showSunday.Checked = false;
                typeof(Page3_GridViewCtrl).GetMethod("miShowSunday_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, new object[] { null, null });

                DateTime saturday = new DateTime(2024, 1, 13);
                List<WaitsData> daily = Field<List<WaitsData>>(page, "_currentGraphData");
                // Waits, custom counters and per-database data all leave out the hidden Sunday.
                Assert.Equal(new[] { saturday }, daily.ConvertAll(w => w.DT).ToArray());
                DataView customDaily = Field<CustomData>(page, "_currentGraphDataCustom").Data;
                Assert.Equal(1, customDaily.Count);
                Assert.Equal(saturday, (DateTime)customDaily[0]["DT"]);
                DataView databasesDaily = Field<DatabasesData>(page, "_currentGraphDataByDb").GetGraphData("_PhReads");
                Assert.Equal(1, databasesDaily.Count);
                Assert.Equal(saturday, (DateTime)databasesDaily[0]["DT"]);
            }
            finally
            {
                WaitsLoggerSettings.Default.ShowSunday = true;
                plugin.Close();
                window.Dispose();
                File.Delete(file);
            }
        }

        /// <summary>
        /// GetType() gives the runtime type, and private fields declared only on a base class are
        /// not found this way.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>
        /// Searches depth-first in child order. A match is not searched inside, and null means no
        /// control of that type.
        /// </summary>
        private static T Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                T found = c as T ?? Find<T>(c);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// The host's services (the test runner is not the program that loads plug-ins).
        /// </summary>
        public class HostServices : IApplicationServices
        {
            private readonly ProgressDialog _progress = new ProgressDialog();

            /// <summary>
            /// Puts one HostServices into ApplicationServices' private static cache, under a lock
            /// on that cache and only when none is there yet, so the first instance stays for the
            /// whole process.
            /// </summary>
            public static void Register()
            {
                Dictionary<Type, object> services = (Dictionary<Type, object>)typeof(ApplicationServices)
                    .GetField("_foundServices", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                lock (services)
                    if (!services.ContainsKey(typeof(IApplicationServices)))
                        services[typeof(IApplicationServices)] = new HostServices();
            }

            public RecentConnection ConnectToTheServer() { return null; }
            public RecentConnection ConnectToTheServer(RecentConnection connection) { return null; }
            public RecentConnection ConnectToDatabase() { return null; }
            public void OpenPlugin(Guid pluginId, RecentConnection conn) { }
            public void ClosePlugin(IPlugin plugin, bool confirm) { }
            /// <summary>
            /// Rethrows the first exception, so a plug-in error fails the test instead of opening a
            /// dialog.
            /// </summary>
            public void ShowExceptionDialog(List<Exception> exceptions, string caption, string statusText) { throw exceptions[0]; }
            public IProgressForm ProgressForm { get { return _progress; } }
            public void LOG_WriteFatal(Exception ex) { }
        }

        /// <summary>
        /// Analysis of Writes (X, pseudo-id -4) against CPU (Y, -1): small.io's writes are 3 at both
        /// samples, so the fitted lines have an X range of zero.
        /// </summary>
        [Fact]
        public void Analysis_OfWritesAgainstCpu_FillsWritesAndFitsAnEqualX()
        {
            HostServices.Register();
            Plugin plugin = (Plugin)new PluginFactory().CreatePluginInstanceFromFile(DataFile("small.io"));
            Control window = plugin.GetWindow();
            try
            {
                Page3_GridViewCtrl page = Find<Page3_GridViewCtrl>(window);
                // The analysis counters are set before the filter runs: X first, with pseudo-id
                // -4, then Y with -1.
                typeof(Page3_GridViewCtrl).GetField("_currentCountersForAnalysis", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(page, new[] {
                    new CustomCounter(-4, "Writes", "", "", true, true, 'N', 1, ""), new CustomCounter(-1, "CPU", "", "", true, true, 'N', 1, "") });
                page.menuFilterAll_Click(null, null);
                // The overload that takes IChartControl is chosen by its parameter types.
                typeof(Page3_GridViewCtrl).GetMethod("SwitchGraphTo", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(IChartControl) }, null)
                    .Invoke(page, new object[] { new GraphAnalysis() });

                DataView analysis = Field<CustomData>(page, "_currentGraphDataAnalysis").Data;
                Assert.Equal(new[] { 3.0, 3.0 }, new[] { (double)analysis[0]["-4"], (double)analysis[1]["-4"] });
                // The fitted line still gets 101 points, even though all X values are equal.
                Assert.Equal(101, Find<Chart>(window).Series["Approximation1"].Points.Count);
            }
            finally
            {
                plugin.Close();
                window.Dispose();
            }
        }
    }
}
