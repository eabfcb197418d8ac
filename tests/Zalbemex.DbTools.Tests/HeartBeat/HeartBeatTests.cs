/*
 * Tests the HeartBeat plugin, referenced under the HeartBeat extern alias, from its rate
 * arithmetic to its WinForms pages and options form. Private fields, properties and methods of the
 * plugin and its page are reached by reflection with the Private flags, so samples can be injected
 * and RefreshGraph called without a server. OpenPlugin builds a plugin that does not poll, and
 * each UI test closes the plugin and disposes its controls in finally.
 */
extern alias HeartBeat;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Zalbemex.DbTools.Tests.HeartBeat
{
    using Dundas.Charting.WinControl;
    using HeartBeat::Zalbemex.DbTools.Plugins.HeartBeat;
    using HeartBeat::Zalbemex.DbTools.Plugins.HeartBeat.AppSettings;
    using HeartBeat::Zalbemex.DbTools.Plugins.HeartBeat.Forms;
    using HeartBeat::Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts;
    using HeartBeat::Zalbemex.DbTools.Plugins.WaitsLogger.Data;

    public class HeartBeatTests
    {
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// A sample at dt whose CPU counter is cpu, with every other counter zero.
        /// </summary>
        private static WaitsData Sample(DateTime dt, long cpu)
        {
            return new WaitsData(dt, cpu, 0, 0, 0, 0, 0, 0, 0);
        }

        private static Plugin OpenPlugin()
        {
            Plugin plugin = new Plugin();
            plugin.FileName = "no server";            // keeps the processes view from polling
            // The factory is set before Init, and the plugin is used right after.
            plugin.PluginFactory = new PluginFactory();
            plugin.Init();
            return plugin;
        }

        private static GraphOnline Charts(Control page)
        {
            // Reads the page's non-public OnlineChartsControl property.
            return (GraphOnline)page.GetType().GetProperty("OnlineChartsControl", Private).GetValue(page, null);
        }

        [Fact]
        public void OnlineDataBecomesRatesPerSecond()
        {
            Plugin plugin = new Plugin();
            // The raw samples go straight into the private list that GetWaitsMonitorDataOnline
            // reads.
            List<WaitsData> raw = (List<WaitsData>)typeof(Plugin).GetField("_onlineData", Private).GetValue(plugin);
            DateTime t = new DateTime(2020, 1, 1, 12, 0, 0);
            raw.Add(Sample(t, 1000));
            raw.Add(Sample(t.AddSeconds(3), 1300));   // 300 in 3 s: 100
            raw.Add(Sample(t.AddSeconds(4), 200));    // counter restart: dropped
            raw.Add(Sample(t.AddSeconds(5), 500));    // 300 in 1 s after the restart
            raw.Add(Sample(t.AddSeconds(5), 600));    // same timestamp: one second

            // Each rate comes from a pair of neighbouring samples and carries the later sample's
            // time, so the five samples here give three rates.
            List<WaitsData> rates = plugin.GetWaitsMonitorDataOnline();

            Assert.Equal(new double[] { 100, 300, 100 }, rates.Select(r => r.CPU).ToArray());
            Assert.Equal(t.AddSeconds(3), rates[0].DT);
            Assert.Equal(1000, raw[0].CPU);           // the held samples keep their totals
        }

        [Fact]
        public void PerfmonColumnThatStaysAtZeroIsNotScaled()
        {
            // The schema holds one row per column name, with time first, and the data table is
            // built from it.
            DataTable schema = new DataTable();
            schema.Columns.Add("ColumnName");
            foreach (string name in new[] { "Time", "small", "large", "zero" })
                schema.Rows.Add(name);
            PerfmonData data = new PerfmonData(schema);
            // One row: the time, then 5, 12000 and 0.
            data.Data.Rows.Add(DateTime.Now, 5d, 12000d, 0d);

            data.Normalization();

            // 12000 is given a coefficient of 1000, while a column that stays at zero keeps 1.
            Assert.Equal(1000, data.GetNormalizeCoeff("large"));
            Assert.Equal(1, data.GetNormalizeCoeff("zero"));
        }

        [Fact]
        public void ChartPageBindsOnlineDataAndSaysNoDataWithout()
        {
            Plugin plugin = OpenPlugin();
            Control page = plugin.GetWindow();
            try
            {
                GraphOnline charts = Charts(page);
                FieldInfo data = page.GetType().GetField("_currentGraphDataOnline", Private);
                MethodInfo refresh = page.GetType().GetMethod("RefreshGraph", Private);
                DateTime t = new DateTime(2020, 1, 1, 12, 0, 0);

                // Two samples are set as the page's current online data, and RefreshGraph redraws
                // from them.
                data.SetValue(page, new List<WaitsData> { Sample(t, 10), Sample(t.AddSeconds(2), 20) });
                refresh.Invoke(page, null);
                Chart waits = charts.GetCharts()[0];
                // The first chart's CPU series carries the sample values unchanged and in order.
                Assert.Equal(new double[] { 10, 20 }, waits.Series["CPU"].Points.Select(p => p.YValues[0]).ToArray());
                Assert.DoesNotContain(waits.Titles, title => title.Text.Contains("No data yet"));

                data.SetValue(page, new List<WaitsData>());
                refresh.Invoke(page, null);
                // With an empty list, every chart shows a "No data yet" title.
                Assert.All(charts.GetCharts(), c => Assert.Contains(c.Titles, title => title.Text.Contains("No data yet")));
            }
            finally
            {
                plugin.Close();
                page.Dispose();
            }
        }

        [Fact]
        public void ChartButtonsAndToolbarSwitchTheViews()
        {
            Plugin plugin = OpenPlugin();
            Form form = new Form { Size = new System.Drawing.Size(1000, 700) };
            Control page = plugin.GetWindow();
            page.Dock = DockStyle.Fill;
            form.Controls.Add(page);
            try
            {
                // The form is shown so the charts and the split container are laid out and
                // visible.
                form.Show();
                Chart[] charts = Charts(page).GetCharts();
                SplitContainer split = (SplitContainer)page.GetType().GetField("splitContainer1", Private).GetValue(page);
                // The first button on the second chart toggles that chart's maximised view.
                Button maximize = charts[1].Controls.OfType<Button>().First();

                maximize.PerformClick();
                Assert.True(split.Panel2Collapsed);
                // Maximising collapses the split's second panel and hides every chart but the
                // second.
                Assert.Equal(new[] { false, true, false, false }, charts.Select(c => c.Parent.Visible).ToArray());

                maximize.PerformClick();                  // restores the layout
                Assert.False(split.Panel2Collapsed);
                Assert.All(charts, c => Assert.True(c.Parent.Visible));

                ((ToolStripButton)page.GetType().GetField("btnWaits", Private).GetValue(page)).Checked = false;
                // Unchecking the waits button hides the first chart and leaves three showing.
                Assert.Equal(new[] { false, true, true, true }, charts.Select(c => c.Parent.Visible).ToArray());
                Assert.Equal(charts[3].Parent.Width, Charts(page).ClientSize.Width);   // the odd one takes the row
            }
            finally
            {
                plugin.Close();
                form.Dispose();
            }
        }

        [Fact]
        public void OptionsFormSavesIntoTheSettings()
        {
            int old = HeartBeatSettings.Default.RefreshOnlineGraphics;
            // The value is sure to differ from the stored one, so the check below can only pass if
            // the form saved it.
            int changed = old == 7 ? 8 : 7;
            try
            {
                using (OptionsForm form = new OptionsForm())
                {
                    form.Show();
                    ((NumericUpDown)form.Controls.Find("numRefresh", true)[0]).Value = changed;
                    ((Button)form.Controls.Find("btnOK", true)[0]).PerformClick();
                    Assert.Equal(DialogResult.OK, form.DialogResult);
                }
                // A new settings instance, separate from Default, sees the changed value, so OK
                // stored it and did not only change Default in memory.
                Assert.Equal(changed, new HeartBeatSettings().RefreshOnlineGraphics);
            }
            finally
            {
                // Puts the old value back and saves it, since the settings persist between runs.
                HeartBeatSettings.Default.RefreshOnlineGraphics = old;
                HeartBeatSettings.Default.Save();
            }
        }
    }
}
