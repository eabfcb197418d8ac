/*
 * Lists the lock chains and deadlocks that the plug-in loads for a chosen period or Time-filter
 * range, sorts them by time and draws whichever row is entered. The period menu items and
 * ApplyFilter all go through LoadData, which rebuilds _graphs, the grid rows and the status count
 * together. Row i of the grid always stands for _graphs[i], so RowEnter can pick the graph by row
 * index. The Time filter's editor is built when its button is clicked and keeps its two pickers in
 * fields. When the drop-down closes, the grid raises FilterClosed, which reads those pickers, so
 * the click must come before the close.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Zalbemex.DbTools.Common.Graph;
using Zalbemex.DbTools.Plugins.LockLogger.Controls.DataGrid;
using Zalbemex.DbTools.Plugins.LockLogger.Controls.DeadlockGraphControls;
using Zalbemex.DbTools.Plugins.LockLogger.LockSchema;

namespace Zalbemex.DbTools.Plugins.LockLogger.Controls
{
    /// <summary>
    /// The chart page: lists the lock chains and deadlocks of the chosen period (today or all) or
    /// of the Time filter's range and draws the chosen one, with a status line for warnings.
    /// </summary>
    public partial class Page3_GridViewCtrl : UserControl
    {
        /// <summary>
        /// The Time filter's editor shows the activity in this many intervals, one bar each.
        /// </summary>
        private const int TimeIntervals = 24;
        /// <summary>
        /// Pixel width of one bar's slot. A bar is drawn 2 px narrower to leave a gap, and a click
        /// maps X / BarWidth to its interval; the editor is 24 * 12 + 8 = 296 px wide.
        /// </summary>
        private const int BarWidth = 12;

        private Plugin _plugin;
        /// <summary>
        /// Holds the graphs in the same order as the grid rows; LoadData replaces it on each load.
        /// </summary>
        private List<ServerLockGraph> _graphs = new List<ServerLockGraph>();
        /// <summary>
        /// The Time filter's range, null while a period is chosen.
        /// </summary>
        private Filter _filter;
        /// <summary>
        /// Pickers of the most recently opened filter editor; the bar painter, the bar click and
        /// gridList_FilterClosed all read them.
        /// </summary>
        private DateTimePicker _filterFrom;
        private DateTimePicker _filterTo;

        public Page3_GridViewCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hands the plug-in to the graph control so lock nodes can load their execution stacks.
        /// </summary>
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
        }

        private void AddColumn(string name, string headerText, int width)
        {
            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
            column.Name = name;
            column.HeaderText = headerText;
            column.Width = width;
            column.SortMode = DataGridViewColumnSortMode.NotSortable;
            // Only the Time column gets a ColumnDefinition that allows filtering, so only its
            // filter cell shows a button.
            column.Tag = new ColumnDefinition(name == "Time");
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
            // An empty warning hides the warning label.
            RefreshStatusWarning(string.Empty);
        }

        internal void menuFilterToday_Click(object sender, EventArgs e)
        {
            // Takes the date from the server rather than the local clock and loads the half-open
            // range [today, tomorrow).
            DateTime today = _plugin.GetServerDate().Date;
            _filter = null;
            menuFilterToday.Checked = true;
            menuFilterAll.Checked = false;
            btnPeriod.Text = "Period: " + menuFilterToday.Text;
            LoadData(today, today.AddDays(1));
        }

        internal void menuFilterAll_Click(object sender, EventArgs e)
        {
            _filter = null;
            menuFilterToday.Checked = false;
            menuFilterAll.Checked = true;
            btnPeriod.Text = "Period: " + menuFilterAll.Text;
            // MinValue to MaxValue spans every stored entry.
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
                // Cleared first so that only failures of this load are reported; the first
                // recorded one becomes the error text.
                _plugin.Exceptions.Clear();
                PluginFlags monitors = _plugin.InstalledMonitors;
                // Data is added only for the monitors whose flag is set; with neither installed
                // the list stays empty.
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
                // Restores the cursor even when a load throws; graphs gathered before the failure
                // are still listed.
                Cursor = Cursors.Default;
            }

            // A stable sort by time keeps the order the plug-in gave within one time.
            List<ServerLockGraph> sorted = new List<ServerLockGraph>();
            // Insertion from the end keeps the sort stable: times 10, 5, 10 give [10], then [5,
            // 10], then the second 10 stops behind the first, giving [5, 10, 10].
            foreach (ServerLockGraph g in graphs)
            {
                int i = sorted.Count;
                while (i > 0 && sorted[i - 1].Time > g.Time)
                    i--;
                sorted.Insert(i, g);
            }
            // Assigned before the rows are rebuilt, so any RowEnter raised while rows are added
            // indexes the new list.
            _graphs = sorted;

            gridList.Rows.Clear();
            int deadlocks = 0;
            foreach (ServerLockGraph g in _graphs)
            {
                DeadlockGraph deadlock = g as DeadlockGraph;
                if (deadlock != null)
                    deadlocks++;
                // Values go in the column order set up in the constructor: Time, Type, Processes,
                // Victim, Database, Objects.
                gridList.Rows.Add(g.Time.ToString(), deadlock != null ? "Deadlock" : "Lock",
                                  g.Nodes.Count, deadlock != null ? deadlock.VictimSpid.ToString() : string.Empty,
                                  g.DatabaseName, GetObjectNames(g));
            }

            // Lock chains are the rest of the total: 7 graphs with 2 deadlocks read "5 lock
            // chain(s), 2 deadlock(s)".
            statusLabelCount.Text = string.Format("{0} lock chain(s), {1} deadlock(s)", _graphs.Count - deadlocks, deadlocks);
            if (error.Length > 0)
                statusLabelCount.Text += "   Error: " + error;

            // With no graphs, ShowGraph(null) clears the caption and the execution stack.
            graphContainer.ShowGraph(_graphs.Count > 0 ? _graphs[0] : null);
        }

        /// <summary>
        /// Lists the lock chains and deadlocks of the filter's range [MinValue, MaxValue) in place
        /// of the period.
        /// </summary>
        internal void ApplyFilter(Filter filter)
        {
            _filter = filter;
            menuFilterToday.Checked = false;
            menuFilterAll.Checked = false;
            btnPeriod.Text = "Period";
            // The filter's MinValue and MaxValue must hold DateTime values, or the casts throw.
            LoadData((DateTime)filter.MinValue, (DateTime)filter.MaxValue);
            // Prefixes the range to the status count, which LoadData has just rewritten.
            statusLabelCount.Text = string.Format("{0} - {1}: {2}", filter.MinValue, filter.MaxValue, statusLabelCount.Text);
        }

        /// <summary>
        /// Opens the Time filter's editor: the locks and deadlocks of the whole time range as bars
        /// and the From/To of the range; clicking a bar chooses its interval.
        /// </summary>
        private void gridList_FilterButtonClicked(object sender, FilterButtonClickedEventArgs e)
        {
            DateTime min, max;
            DataTable counts;
            try
            {
                // If minValue is not a DateTime or the range is empty, it returns without setting
                // ToolStripItem, so no editor opens.
                DataRow range = _plugin.GetMinMaxValues("DT").Rows[0];
                if (!(range["minValue"] is DateTime) || (DateTime)range["minValue"] >= (DateTime)range["maxValue"])
                    return;
                min = (DateTime)range["minValue"];
                max = (DateTime)range["maxValue"];
                counts = _plugin.GetDiscreteStatistics("DT", min, max, TimeIntervals);
            }
            catch (Exception ex)
            {
                statusLabelCount.Text = "Error: " + ex.Message;
                return;
            }

            // Integer division: a 48-hour range gives 2-hour intervals, and any remainder ticks
            // fall into the last interval.
            long delta = (max.Ticks - min.Ticks) / TimeIntervals;
            double[] values = new double[TimeIntervals];
            // Starting at 1 keeps the scaling from dividing by zero, so all-zero counts draw
            // zero-height bars. Row 0 of counts holds one column per interval.
            double top = 1;
            for (int i = 0; i < TimeIntervals; i++)
                top = Math.Max(top, values[i] = Convert.ToDouble(counts.Rows[0][i]));

            Panel editor = new Panel();
            editor.Size = new Size(TimeIntervals * BarWidth + 8, 166);
            Panel bars = new Panel();
            bars.SetBounds(4, 4, TimeIntervals * BarWidth, 100);
            bars.BackColor = SystemColors.Window;
            // The pickers start at the current filter's range, or at the whole range when no
            // filter is set.
            _filterFrom = AddFilterPicker(editor, "From", 110, _filter != null ? (DateTime)_filter.MinValue : min);
            _filterTo = AddFilterPicker(editor, "To", 138, _filter != null ? (DateTime)_filter.MaxValue : max);
            bars.Paint += delegate(object s, PaintEventArgs pe)
            {
                for (int i = 0; i < TimeIntervals; i++)
                {
                    // Bars scale to the tallest count: a value of 5 with top 10 in a 100 px panel
                    // gives (int)(0.5 * 96) = 48 px.
                    int height = (int)(values[i] / top * (bars.Height - 4));
                    DateTime start = min.AddTicks(delta * i);
                    // A bar is dark when its interval start lies in [From, To).
                    Brush brush = start >= _filterFrom.Value && start < _filterTo.Value ? Brushes.SteelBlue : Brushes.LightSteelBlue;
                    pe.Graphics.FillRectangle(brush, i * BarWidth + 1, bars.Height - height, BarWidth - 2, height);
                }
            };
            bars.MouseClick += delegate(object s, MouseEventArgs me)
            {
                // Clamps clicks at the right edge to the last interval.
                int i = Math.Min(me.X / BarWidth, TimeIntervals - 1);
                _filterFrom.Value = min.AddTicks(delta * i);
                // The last interval ends at max rather than at min + 24 * delta, so it also covers
                // the remainder ticks.
                _filterTo.Value = i == TimeIntervals - 1 ? max : min.AddTicks(delta * (i + 1));
                bars.Invalidate();
            };
            editor.Controls.Add(bars);
            // Setting ToolStripItem hands the editor to the grid, which shows it in the drop-down
            // under the cell.
            e.ToolStripItem = new ToolStripDropDownControlHost(editor);
        }

        private static DateTimePicker AddFilterPicker(Panel editor, string text, int top, DateTime value)
        {
            Label label = new Label();
            label.Location = new Point(4, top + 3);
            label.AutoSize = true;
            label.Text = text;
            DateTimePicker picker = new DateTimePicker();
            picker.SetBounds(48, top, 230, 20);
            picker.Format = DateTimePickerFormat.Custom;
            picker.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            picker.ShowUpDown = true;
            picker.Value = value;
            editor.Controls.Add(label);
            editor.Controls.Add(picker);
            return picker;
        }

        /// <summary>
        /// The closed editor's range becomes the filter.
        /// </summary>
        private void gridList_FilterClosed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // The filter takes the pickers' values as they stand when the drop-down closes,
            // whatever the close reason.
            ApplyFilter(new Filter(_filterFrom.Value, _filterTo.Value));
        }

        private static string GetObjectNames(ServerLockGraph graph)
        {
            List<string> names = new List<string>();
            foreach (GraphNodeLink link in graph.Links)
            {
                // Collects distinct, non-empty link texts in the order first seen.
                if (link.Text.Length > 0 && !names.Contains(link.Text))
                    names.Add(link.Text);
            }
            return string.Join(", ", names.ToArray());
        }

        private void gridList_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Ignores header and out-of-range indexes, since RowEnter can fire with any row index.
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

        /// <summary>
        /// Empties the graph list and clears the caption, graph and execution stack through
        /// ShowGraph(null).
        /// </summary>
        public void Close()
        {
            _graphs.Clear();
            graphContainer.ShowGraph(null);
        }
    }
}
