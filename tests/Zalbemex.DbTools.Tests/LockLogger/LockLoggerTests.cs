/*
 * Tests LockLogger's reading of its own data files and of server deadlock output, using files kept
 * beside the test source. Open goes through PluginFactory as the host's file command does. The
 * tests then read lock chains and deadlocks over the whole time range, compare their links through
 * Links, and close the plug-in in finally. The builder tests feed DeadlockGraphBuilder2000 and
 * DeadlockGraphBuilder2005 a one-column DataTable reader directly. The last test follows the time
 * filter from the min/max range through hourly counts to the grid page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;
using Xunit;
using Zalbemex.DbTools.Common.Graph;
using Zalbemex.DbTools.Plugins.LockLogger;
using Zalbemex.DbTools.Plugins.LockLogger.Controls;
using Zalbemex.DbTools.Plugins.LockLogger.Controls.DataGrid;
using Zalbemex.DbTools.Plugins.LockLogger.DeadlockGraphBuilder;
using Zalbemex.DbTools.Plugins.LockLogger.LockSchema;

namespace Zalbemex.DbTools.Tests.LockLogger
{
    using Plugin = Zalbemex.DbTools.Plugins.LockLogger.Plugin;

    public class LockLoggerTests
    {
        /// <summary>
        /// MinValue to MaxValue as the range, so no sample of a file is filtered out.
        /// </summary>
        private static readonly DateTime Min = DateTime.MinValue;
        private static readonly DateTime Max = DateTime.MaxValue;

        /// <summary>
        /// CallerFilePath fills in this source file's path at build time, so data files are found
        /// beside the source whatever the working folder is.
        /// </summary>
        private static string DataFile(string name, [CallerFilePath] string source = "")
        {
            return Path.Combine(Path.GetDirectoryName(source), name);
        }

        /// <summary>
        /// Opens the file the way the host's file command does, without the file dialog.
        /// </summary>
        private static Plugin Open(string name)
        {
            Plugin plugin = (Plugin)new PluginFactory().CreatePluginInstanceFromFile(DataFile(name));
            // Activated must succeed before any data is read.
            Assert.True(plugin.Activated());
            return plugin;
        }

        /// <summary>
        /// "waiter>blocker" for every link of the graph, sorted.
        /// </summary>
        private static string Links(ServerLockGraph graph)
        {
            // The parent node is the waiter and the child its blocker. Ordinal sorting makes the
            // string independent of link order and culture, so a deadlock between 55 and 56 always
            // reads "55>56 56>55".
            List<string> links = new List<string>();
            foreach (GraphNodeLink link in graph.Links)
                links.Add(((ServerLockGraphNode)link.ParentNode).SPID + ">" + ((ServerLockGraphNode)link.ChildNode).SPID);
            links.Sort(StringComparer.Ordinal);
            return string.Join(" ", links.ToArray());
        }

        [Fact]
        public void OpenFile2005_ListsLockChainsDeadlockAndExecutionStack()
        {
            Plugin plugin = Open("ll2005.xml");
            try
            {
                List<ServerLockGraph> chains = plugin.GetLockMonitorData(Min, Max);
                // Three chains: the first is a single pair, and the last has three sessions, in
                // which 60 waits on 61 and 61 waits on 62.
                Assert.Equal(3, chains.Count);
                Assert.Equal("55>56", Links(chains[0]));
                Assert.Equal("db", chains[0].DatabaseName);
                Assert.Equal("60>61 61>62", Links(chains[2]));

                ServerLockGraphNode waiter = chains[0].GetNodeBySpid(55);
                // The stack is loaded on request, so the node's ExecutionStack is read only after
                // this call.
                plugin.LoadExecutionStack(waiter);
                Assert.Single(waiter.ExecutionStack);
                Assert.Equal("dbo.p1", waiter.ExecutionStack[0].ProcName);

                List<DeadlockGraph> deadlocks = plugin.GetDeadlockMonitorData(Min, Max);
                Assert.Single(deadlocks);
                Assert.Equal(55, deadlocks[0].VictimSpid);
                Assert.Equal("55>56 56>55", Links(deadlocks[0]));
                // Exceptions gathers reading errors rather than throwing them, so it must stay
                // empty for this file.
                Assert.Empty(plugin.Exceptions);
            }
            finally
            {
                // In finally, so the plug-in is closed even when an assertion fails.
                plugin.Close();
            }
        }

        [Fact]
        public void OpenFile2000_ListsLockChainAndDeadlockWithFileNames()
        {
            Plugin plugin = Open("ll2000.xml");
            try
            {
                List<ServerLockGraph> chains = plugin.GetLockMonitorData(Min, Max);
                Assert.Single(chains);
                Assert.Equal("55>56", Links(chains[0]));

                List<DeadlockGraph> deadlocks = plugin.GetDeadlockMonitorData(Min, Max);
                Assert.Single(deadlocks);
                DeadlockGraph deadlock = deadlocks[0];
                Assert.Equal(65, deadlock.VictimSpid);
                Assert.Equal("65>66 66>65", Links(deadlock));
                // The 2000 format gives each node a database, an object and a lock mode; here the
                // first two come out as names.
                DeadlockGraphNode owner = (DeadlockGraphNode)deadlock.GetNodeBySpid(65);
                Assert.Equal("db11", owner.DatabaseName);
                Assert.Equal("tblA", owner.ObjectName);
                Assert.Equal("X", owner.Mode);
            }
            finally
            {
                plugin.Close();
            }
        }

        [Fact]
        public void SlidesRepeatedWithinTheDelayAreShownOnce()
        {
            Plugin plugin = Open("ll2005.xml");
            try
            {
                // Slides 1 and 2 (2 s apart) hold the same blocking pair: only slide 2 stays.
                // Slide 3 repeats it 8 s later, beyond twice the 2000 ms delay, and stays too.
                List<ServerLockGraph> chains = plugin.GetLockMonitorData(Min, Max);
                Assert.Equal(new DateTime(2007, 2, 10, 13, 0, 2), chains[0].Time);
                Assert.Equal(new DateTime(2007, 2, 10, 13, 0, 10), chains[1].Time);
                // The kept chain's node records the slide it came from: 2, not 1.
                Assert.Equal(2, ((ServerLockGraphNode)chains[0].Nodes[0]).Slide);
            }
            finally
            {
                plugin.Close();
            }
        }

        [Fact]
        public void ErrorLog2000_BuildsDeadlockGraph()
        {
            DataTable log = new DataTable();
            log.Columns.Add("ERRORLOG", typeof(string));
            // Each error log line becomes one row of the single ERRORLOG column, which is the
            // shape the builder reads from its reader.
            foreach (string line in File.ReadAllLines(DataFile("err2000.txt")))
                log.Rows.Add(line);

            // A plug-in without a PluginControl; names come from the data file's lists.
            DeadlockGraphBuilder2000 builder = new DeadlockGraphBuilder2000(DataFile("ll2000.xml"), new Plugin());
            List<DeadlockGraph> graphs = builder.GenerateFromErrorLog(log.CreateDataReader(), Min, Max);

            Assert.Single(graphs);
            DeadlockGraph graph = graphs[0];
            // The graph takes its time from the log entry, milliseconds included.
            Assert.Equal(new DateTime(2007, 2, 10, 14, 20, 55, 210), graph.Time);
            Assert.Equal(65, graph.VictimSpid);
            Assert.Equal("65>66 66>65", Links(graph));
            Assert.Equal(16, graph.TextData.Count);
            DeadlockGraphNode owner = (DeadlockGraphNode)graph.GetNodeBySpid(65);
            Assert.Equal("db11", owner.DatabaseName);
            Assert.Equal("tblA", owner.ObjectName);
            // Session 66's object stays the bare number from the log, while session 65's is
            // resolved to tblA through the data file's lists.
            Assert.Equal("66920916", ((DeadlockGraphNode)graph.GetNodeBySpid(66)).ObjectName);
            // SourceCode holds the statement text taken from the log.
            Assert.Contains("update t1 set c=1", owner.SourceCode);
        }

        [Fact]
        public void EventXml2005_BuildsDeadlockGraph()
        {
            XmlDocument file = new XmlDocument();
            file.Load(DataFile("ll2005.xml"));
            DataTable events = new DataTable();
            events.Columns.Add("deadlock_event_body", typeof(string));
            // An empty event body comes first. Only one graph results from the two rows, so this
            // row yields none.
            events.Rows.Add(DBNull.Value);
            // The event XML is taken from the data file's own deadlock_event_body element.
            events.Rows.Add(file.SelectSingleNode("//deadlock_event_body").InnerText);

            DeadlockGraphBuilder2005 builder = new DeadlockGraphBuilder2005(DataFile("ll2005.xml"), new Plugin());
            List<DeadlockGraph> graphs = builder.GenerateFromErrorLog(events.CreateDataReader(), Min, Max);

            Assert.Single(graphs);
            DeadlockGraph graph = graphs[0];
            Assert.Equal(55, graph.VictimSpid);
            Assert.Equal("55>56 56>55", Links(graph));
            DeadlockGraphNode victim = (DeadlockGraphNode)graph.GetNodeBySpid(55);
            // ObjectName keeps the three-part name, while DatabaseName holds just db.
            Assert.Equal("db.dbo.t1", victim.ObjectName);
            Assert.Equal("db", victim.DatabaseName);
            Assert.Equal("App1", victim.ClientApp);
            // Frames come in reverse document order.
            Assert.Equal("adhoc", victim.ExecutionStack[0].ProcName);
            Assert.Equal("db.dbo.p1", victim.ExecutionStack[1].ProcName);
            Assert.Equal(3, victim.ExecutionStack[1].Line);
        }

        [Fact]
        public void TimeFilter_CountsEachIntervalAndTheListShowsTheChosenOne()
        {
            Plugin plugin = Open("ll2005.xml");
            try
            {
                // Widened by a minute like the server's range: first lock 13:00:00, deadlock 15:00:01.
                DataTable range = plugin.GetMinMaxValues("DT");
                // The single row of the result holds the range in its minValue and maxValue
                // columns.
                DateTime min = (DateTime)range.Rows[0]["minValue"];
                DateTime max = (DateTime)range.Rows[0]["maxValue"];
                Assert.Equal(new DateTime(2007, 2, 10, 12, 59, 0), min);
                Assert.Equal(new DateTime(2007, 2, 10, 15, 1, 1), max);
                Assert.Single(plugin.GetDeadlockMonitorData(min, max));

                // Hourly intervals from 12:00: 6 lock rows from 13:00:00 and 3 at 14:00:00, both on a
                // boundary, which starts the later interval; the deadlock at 15:00:01 in the last.
                DateTime noon = new DateTime(2007, 2, 10, 12, 0, 0);
                // Four intervals over four hours make one hour each: 12 to 13, 13 to 14, 14 to 15
                // and 15 to 16. The one result row holds their counts as doubles.
                DataTable buckets = plugin.GetDiscreteStatistics("DT", noon, noon.AddHours(4), 4);
                Assert.Equal(new object[] { 0.0, 6.0, 3.0, 1.0 }, buckets.Rows[0].ItemArray);

                // The page given the filter [14:00, 15:00) lists the lock chain of 14:00:00 alone.
                Page3_GridViewCtrl page = ((Page3_Installed)plugin.PluginControlInstance.CurrentControl).PageChart;
                page.ApplyFilter(new Filter(noon.AddHours(2), noon.AddHours(3)));
                // gridList is private, so the grid is read by reflection.
                FilteredDataGrid grid = (FilteredDataGrid)typeof(Page3_GridViewCtrl).GetField("gridList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
                Assert.Single(grid.Rows);
                // The Time cell holds the DateTime as text in the current culture, so the expected
                // value is formatted the same way.
                Assert.Equal(noon.AddHours(2).ToString(), grid.Rows[0].Cells["Time"].Value);
                Assert.Equal("Lock", grid.Rows[0].Cells["Type"].Value);
            }
            finally
            {
                plugin.Close();
            }
        }
    }
}
