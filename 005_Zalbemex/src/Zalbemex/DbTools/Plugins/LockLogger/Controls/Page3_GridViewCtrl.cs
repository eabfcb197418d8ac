using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zalbemex.DbTools.Common.Graph;
using Zalbemex.DbTools.Plugins.LockLogger.Controls.DataGrid;
using Zalbemex.DbTools.Plugins.LockLogger.Controls.DeadlockGraphControls;
using Zalbemex.DbTools.Plugins.LockLogger.LockSchema;

namespace Zalbemex.DbTools.Plugins.LockLogger.Controls
{
    /// <summary>
    /// The chart page: lists the lock chains and deadlocks of the chosen period (today or all) and
    /// draws the chosen one, with a status line for warnings.
    /// </summary>
    public partial class Page3_GridViewCtrl : UserControl
    {
        private Plugin _plugin;
        private List<ServerLockGraph> _graphs = new List<ServerLockGraph>();

        public Page3_GridViewCtrl()
        {
            InitializeComponent();
        }

        public Page3_GridViewCtrl(Plugin plugin)
        {
            InitializeComponent();
            _plugin = plugin;
            graphContainer.GraphControl.Plugin = plugin;

            AddColumn("Time", "Time", 130);
            AddColumn("Type", "Type", 70);
            AddColumn("Processes", "Processes", 70);
            AddColumn("Victim", "Victim SPID", 75);
            AddColumn("Database", "Database", 100);
            AddColumn("Objects", "Objects", 250);
            gridList.ShowFilterBar = false;
        }

        private void AddColumn(string name, string headerText, int width)
        {
            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
            column.Name = name;
            column.HeaderText = headerText;
            column.Width = width;
            column.SortMode = DataGridViewColumnSortMode.NotSortable;
            column.Tag = new ColumnDefinition(false);
            gridList.Columns.Add(column);
        }

        internal Plugin Plugin
        {
            get { return _plugin; }
        }

        internal ServerLockGraphContainerCtrl GraphContainer
        {
            get { return graphContainer; }
        }

        public void Initialize()
        {
            RefreshStatusWarning(string.Empty);
        }

        internal void menuFilterToday_Click(object sender, EventArgs e)
        {
            DateTime today = _plugin.GetServerDate().Date;
            menuFilterToday.Checked = true;
            menuFilterAll.Checked = false;
            btnPeriod.Text = "Period: " + menuFilterToday.Text;
            LoadData(today, today.AddDays(1));
        }

        internal void menuFilterAll_Click(object sender, EventArgs e)
        {
            menuFilterToday.Checked = false;
            menuFilterAll.Checked = true;
            btnPeriod.Text = "Period: " + menuFilterAll.Text;
            LoadData(DateTime.MinValue, DateTime.MaxValue);
        }

        /// <summary>
        /// Lists the lock chains and deadlocks of [minValue, maxValue) of the installed monitors,
        /// oldest first, and shows the first one.
        /// </summary>
        private void LoadData(DateTime minValue, DateTime maxValue)
        {
            Cursor = Cursors.WaitCursor;
            List<ServerLockGraph> graphs = new List<ServerLockGraph>();
            string error = string.Empty;
            try
            {
                _plugin.Exceptions.Clear();
                PluginFlags monitors = _plugin.InstalledMonitors;
                if ((monitors & PluginFlags.LockMonitor) == PluginFlags.LockMonitor)
                    graphs.AddRange(_plugin.GetLockMonitorData(minValue, maxValue));
                if ((monitors & PluginFlags.DeadlockMonitor) == PluginFlags.DeadlockMonitor)
                {
                    foreach (DeadlockGraph deadlock in _plugin.GetDeadlockMonitorData(minValue, maxValue))
                        graphs.Add(deadlock);
                }
                if (_plugin.Exceptions.Count > 0)
                    error = _plugin.Exceptions[0].Message;
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            // A stable sort by time keeps the order the plug-in gave within one time.
            List<ServerLockGraph> sorted = new List<ServerLockGraph>();
            foreach (ServerLockGraph g in graphs)
            {
                int i = sorted.Count;
                while (i > 0 && sorted[i - 1].Time > g.Time)
                    i--;
                sorted.Insert(i, g);
            }
            _graphs = sorted;

            gridList.Rows.Clear();
            int deadlocks = 0;
            foreach (ServerLockGraph g in _graphs)
            {
                DeadlockGraph deadlock = g as DeadlockGraph;
                if (deadlock != null)
                    deadlocks++;
                gridList.Rows.Add(g.Time.ToString(), deadlock != null ? "Deadlock" : "Lock",
                                  g.Nodes.Count, deadlock != null ? deadlock.VictimSpid.ToString() : string.Empty,
                                  g.DatabaseName, GetObjectNames(g));
            }

            statusLabelCount.Text = string.Format("{0} lock chain(s), {1} deadlock(s)", _graphs.Count - deadlocks, deadlocks);
            if (error.Length > 0)
                statusLabelCount.Text += "   Error: " + error;

            graphContainer.ShowGraph(_graphs.Count > 0 ? _graphs[0] : null);
        }

        private static string GetObjectNames(ServerLockGraph graph)
        {
            List<string> names = new List<string>();
            foreach (GraphNodeLink link in graph.Links)
            {
                if (link.Text.Length > 0 && !names.Contains(link.Text))
                    names.Add(link.Text);
            }
            return string.Join(", ", names.ToArray());
        }

        private void gridList_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.RowIndex < _graphs.Count)
                graphContainer.ShowGraph(_graphs[e.RowIndex]);
        }

        /// <summary>
        /// Shows the warning in the status line; an empty text hides it.
        /// </summary>
        internal void RefreshStatusWarning(string warning)
        {
            statusLabelWarning.Text = warning;
            statusLabelWarning.Visible = warning.Length > 0;
        }

        public void Close()
        {
            _graphs.Clear();
            graphContainer.ShowGraph(null);
        }
    }
}
