/*
 * Tests the memory advisor's run of samples, its saving to and reading from XML, and its chart
 * page. DataCommon.AddValuesToStatistic takes physical reads, logical reads and buffer pool size,
 * in that order. It keeps the pool size relative to the first sample and returns false once the
 * pool stops growing fast enough. DataXML holds experiments whose Result is a DataCommon
 * serialized to XML. Chart fills a PageControl with a built run for Page3_Chart, whose private
 * members are reached by reflection.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zalbemex.DbTools.Plugins.WaitsLogger.MemoryAdvisor;
using Zalbemex.DbTools.Plugins.WaitsLogger.MemoryAdvisor.Data;

namespace Zalbemex.DbTools.Tests.MemoryAdvisor
{
    public class MemoryAdvisorTests
    {
        /// <summary>
        /// A run goes on while the buffer pool grows by at least 8000 KB per 2000 physical reads and
        /// stops at the first sample where it grew less.
        /// </summary>
        [Fact]
        public void Run_StopsOnceTheBufferPoolStopsGrowing()
        {
            DataCommon data = new DataCommon();
            Assert.True(data.AddValuesToStatistic(0, 0, 100000));
            Assert.True(data.AddValuesToStatistic(1000, 10, 110000));
            Assert.True(data.AddValuesToStatistic(2000, 20, 120000));
            // Measured against the sample 2000 reads back, at ph 1000: 25000 - 10000 = 15000,
            // which is at least 8000, so the run goes on.
            Assert.True(data.AddValuesToStatistic(3000, 30, 125000));
            // Not newer than the last sample: dropped, the run goes on.
            Assert.True(data.AddValuesToStatistic(3000, 35, 126000));
            // 27000 - 20000 (the sample at ph 2000) < 8000.
            Assert.False(data.AddValuesToStatistic(4000, 40, 127000));

            // Four samples remain: the one that is not newer is dropped, and the one that ends the
            // run is not stored either.
            Assert.Equal(4, data.ServerStatistic.Count);
            Assert.Equal(0, data.ServerStatistic[0].mem);
            // Sizes are kept relative to the first sample: 125000 - 100000 = 25000.
            Assert.Equal(25000, data.ServerStatistic[3].mem);
            Assert.Equal(30, data.ServerStatistic[3].log);
        }

        /// <summary>
        /// A run saved to a DataXML file comes back with its times, settings and samples, ready for
        /// the chart page.
        /// </summary>
        [Fact]
        public void DataXML_SavesRunsAndReadsThemBack()
        {
            DataCommon run = new DataCommon();
            run.AddValuesToStatistic(0, 0, 1000);
            // Stored as 20000 - 1000 = 19000, as the read-back below shows.
            run.AddValuesToStatistic(2500, 100, 20000);
            run.AdditionalData.StoppedBy = "Automatic";
            run.AdditionalData.MaxServerMemory = 2048;

            DateTime begin = new DateTime(2024, 1, 15, 10, 0, 0);
            DataXML file = new DataXML();
            file.Experiments.Add(new DataDB(7, begin, begin.AddMinutes(5), run.SerializeToXml()));
            // A run with no samples still serializes and comes back empty.
            file.Experiments.Add(new DataDB(8, begin.AddHours(1), begin.AddHours(2), new DataCommon().SerializeToXml()));

            string path = Path.GetTempFileName();
            try
            {
                file.SerializeToFile(path);
                DataXML read = DataXML.DeserializeFromFile(path);

                // The file's GUID survives the round trip, along with each experiment's id and
                // times.
                Assert.Equal(file.FileGUID, read.FileGUID);
                Assert.Equal(2, read.Experiments.Count);
                DataDB experiment = read.Experiments[0];
                Assert.Equal(7, experiment.Id);
                Assert.Equal(begin, experiment.BeginDT);
                Assert.Equal(begin.AddMinutes(5), experiment.EndDT);
                Assert.Equal(8, read.Experiments[1].Id);

                DataCommon back = DataCommon.DeserializeFromXml(experiment.Result);
                Assert.Equal("Automatic", back.AdditionalData.StoppedBy);
                Assert.Equal(2048, back.AdditionalData.MaxServerMemory);
                Assert.Equal(2, back.ServerStatistic.Count);
                Assert.Equal(2500, back.ServerStatistic[1].ph);
                Assert.Equal(19000, back.ServerStatistic[1].mem);
                Assert.Empty(DataCommon.DeserializeFromXml(read.Experiments[1].Result).ServerStatistic);
            }
            finally
            {
                File.Delete(path);
            }
        }

        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary>
        /// The chart page of a run of 300 samples at the 1% step: the buffer pool grows by 1.05% a
        /// sample from 100000 KB, and the miss ratio falls as 5000000 / mem (about 50 down to 2.2),
        /// except for one step with no physical read.
        /// </summary>
        private static Page3_Chart Chart()
        {
            // The page control's Data is the run that the chart page draws.
            PageControl pages = new PageControl(null);
            long ph = 0, log = 0;
            double mem = 100000;
            for (int i = 0; i < 300; i++)
            {
                pages.Data.ServerStatistic.Add(new ServerData(ph, log, (long)mem));
                // The pool grows before the step's reads are added, so the first step adds 10000 *
                // 5e6 / 101050 = 494804 physical reads for 10000 logical ones.
                mem *= 1.0105;
                log += 10000;
                // Step 150 adds no physical reads, so two neighbouring samples share one ph.
                if (i != 150)
                    ph += (long)(10000 * 5e6 / (long)mem);
            }
            // The chart is built over the run, and then index 0 of its private step combo picks
            // the 1% step.
            Page3_Chart chart = new Page3_Chart(pages);
            ((ToolStripComboBox)typeof(Page3_Chart).GetField("cbPCT", Private).GetValue(chart)).SelectedIndex = 0;
            return chart;
        }

        [Fact]
        public void Chart_PointsLieInThePlot_AndTheLineGivesBackTheMissRatio()
        {
            Page3_Chart chart = Chart();
            // Setting ChartRect lays the points out for a 1600 by 900 area.
            chart.ChartRect = new Rectangle(0, 0, 1600, 900);

            Point[] points = (Point[])typeof(Page3_Chart).GetField("points", Private).GetValue(chart);
            // The plot keeps margins of 60 pixels on the left and 20 at the top, and every point
            // must fall inside it.
            Rectangle plot = new Rectangle(60, 20, 1500, 875);
            Assert.All(points, p => Assert.True(plot.Contains(p), p.ToString()));
            Assert.Equal(298, points.Length);

            // GetIOLevel gives the fitted miss ratio at a pool size. Multiplied by mem / 5e6, it
            // is 1 when it matches the run's 5e6 / mem; at 200000, for example, that is 25, and
            // the check allows 1%.
            MethodInfo level = typeof(Page3_Chart).GetMethod("GetIOLevel", Private);
            foreach (float mem in new float[] { 200000, 1000000 })
                Assert.InRange((float)level.Invoke(chart, new object[] { mem }) * mem / 5e6, 0.99, 1.01);
        }

        [Fact]
        public void RecommendationChart_DrawsOnAPlotUnder30PixelsTall()
        {
            Page3_Chart chart = Chart();
            chart.ChartRect = new Rectangle(0, 0, 660, 50);
            // The click handler switches to the recommendation chart, which is drawn here on an
            // area 50 pixels tall.
            typeof(Page3_Chart).GetMethod("btnGraph2_Click", Private).Invoke(chart, new object[] { null, null });
            // Record.Exception returns null when the drawing throws nothing.
            using (Bitmap bitmap = new Bitmap(660, 100))
            using (Graphics graphics = Graphics.FromImage(bitmap))
                Assert.Null(Record.Exception(() => typeof(Page3_Chart).GetMethod("DrawCurrentChart", Private).Invoke(chart, new object[] { graphics })));
        }
    }
}
