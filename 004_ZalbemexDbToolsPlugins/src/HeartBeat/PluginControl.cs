/*
 * Polls database-server statistics on a WinForms timer and shows them as a set of online charts in
 * the top split panel and a processes list in the bottom one. Each tick reads statistics through
 * the plugin, fetches the waits series, reshapes it in place (hour mode keeps every point, day
 * mode builds time-weighted daily averages) and rebinds every chart. Toolbar toggles, per-chart
 * maximize/close buttons and the split panels' collapse flags are kept in step by a group of
 * handlers that call one another. The _updating flag stops chart re-layout while toggles are
 * changed in code, and Tag fields link toolbar buttons, charts and close buttons.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts;
using Zalbemex.DbTools.Plugin.Framework;
using Zalbemex.DbTools.Plugins.WaitsLogger.Data;
using Dundas.Charting.WinControl;
using Zalbemex.DbTools.Controls;
using System.IO;
using System.Drawing.Drawing2D;
using Zalbemex.DbTools.Plugins.LockLogger.Controls.OnlineStat;
using Zalbemex.DbTools.Plugins.HeartBeat.AppSettings;
using Zalbemex.DbTools.Plugins.WaitsLogger.Forms;
using Zalbemex.DbTools.Plugins.HeartBeat.Forms;
using System.Diagnostics;

namespace Zalbemex.DbTools.Plugins.HeartBeat
{
    public partial class PluginControl : PluginControlBaseCtrl
    {
        private PluginControlBaseCtrl _currentControl = null;
        private PluginPage _selectedPage = null;
        private Plugin _plugin = null;
        /// <summary>
        /// Replaced with a fresh list on every refresh and then reshaped in place by
        /// ConvertGraphData before the charts bind to it.
        /// </summary>
        private List<WaitsData> _currentGraphDataOnline = new List<WaitsData>();
        /// <summary>
        /// Set by Close so that a tick already running does not switch the timer back on at its
        /// end.
        /// </summary>
        private bool _isClosed = false;
        private IChartControl _currentGraphControl;
        public enum GraphType
        {
            /// <summary>
            /// Hours
            /// </summary>
            gtHours,
            /// <summary>
            /// Day
            /// </summary>
            gtDay
        }
        /// <summary>
        /// Never assigned here, so it keeps the enum default gtHours, the first member, and
        /// ConvertGraphData passes points through unchanged.
        /// </summary>
        private GraphType _graphType;
        /// <summary>
        /// While true, btnWaits_CheckedChanged returns at once, so toggles changed in code during a
        /// maximize do not re-lay out the charts.
        /// </summary>
        private bool _updating = false;
        /// <summary>
        /// Static, so the remote-desktop message is shown at most once per process, across all
        /// instances of this control.
        /// </summary>
        private static bool _isRemoteDesktopWarningShowed;
        String _checkRightsSql = "SELECT COUNT(*) FROM master.dbo.sysprocesses WHERE spid < 50";
        private OnlineStatControl _onlineStatControl;
        private bool _remoteDesktop;
        Label processesLabel = new Label();
        LinkLabel legendLink = new LinkLabel();

        /// <summary>
        /// Builds the layout in code: charts in Panel1, the processes view in the rounded container
        /// in Panel2, and small maximize/close buttons on the processes header and on each chart.
        /// </summary>
        internal PluginControl(Plugin plugin)
            : base(plugin)
        {
            InitializeComponent();
            EnableDoubleBuffering();
            _plugin = plugin;
            _remoteDesktop = false;
            btnStop.Visible = !_remoteDesktop;            
            _currentControl = null;
            // BringToFront gives the chart host child index 0, which the OnlineChartsControl
            // property relies on when it reads Panel1.Controls[0].
            GraphOnline go = new GraphOnline();
            go.Dock = DockStyle.Fill;
            splitContainer1.Panel1.Controls.Add(go);
            go.BringToFront();
            this._currentGraphControl = go;

            // Also brought to front, so it sits at index 0 of the container's Controls; the label,
            // link and buttons added later go after it, which keeps ProcessesControl valid.
            _onlineStatControl = new OnlineStatControl(this.Plugin as PluginBase);
            _onlineStatControl.EnableRefreshAnimation = !_remoteDesktop;
            _onlineStatControl.Dock = DockStyle.Fill;
            _onlineStatControl.BackColor = Color.LightSteelBlue;
            _onlineStatControl.GradientBackColor = Color.White;
            roundedContainerCtrl1.Controls.Add(_onlineStatControl);
            _onlineStatControl.BorderStyle = BorderStyle.FixedSingle;
            _onlineStatControl.BringToFront();
            processesLabel.BackColor = Color.Transparent;
            processesLabel.Text = "Processes";
            roundedContainerCtrl1.Controls.Add(processesLabel);
            // The container's top padding of 20 keeps the docked stats view below y = 20, so
            // header items at Top 5 with height 13 stay visible above it.
            processesLabel.Top = 5;
            legendLink.BackColor = Color.Transparent;
            legendLink.Text = "Show Legend";
            roundedContainerCtrl1.Controls.Add(legendLink);
            legendLink.Top = 5;
            // Placed from the right edge and anchored Top|Right, so the link keeps its distance
            // from the right side when the container resizes.
            legendLink.Left = roundedContainerCtrl1.Width - 200;
            legendLink.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            legendLink.Click += new EventHandler(legendLink_Click);

            // ImageIndex doubles as the button's state: 0 (collapse image) means "can maximize", 1
            // (expand image) means "maximized, click to restore"; index 2 is the close mark.
            Button b = new Button();
            b.Width = 15;
            b.Height = 13;
            b.BackColor = Color.Transparent;
            b.FlatStyle = FlatStyle.Flat;
            b.FlatAppearance.BorderSize = 0;
            b.FlatAppearance.MouseOverBackColor = SystemColors.Highlight;
            b.ImageList = imageList1;
            b.ImageIndex = 0;
            b.ImageAlign = ContentAlignment.MiddleCenter;
            roundedContainerCtrl1.Controls.Add(b);
            // For a container 1187 wide this puts the maximize button at 1137 and the close button
            // at 1152, 15 apart, matching the button width.
            b.Left = roundedContainerCtrl1.Width - 50;
            b.Top = 5;
            b.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            toolTip1.SetToolTip(b, "Maximize processes view");
            b.Click += new EventHandler(MaximizeProcesses_Click);

            b = new Button();
            b.Width = 15;
            b.Height = 13;
            b.BackColor = Color.Transparent;
            b.FlatStyle = FlatStyle.Flat;
            b.FlatAppearance.BorderSize = 0;
            b.FlatAppearance.MouseOverBackColor = SystemColors.Highlight;
            b.ImageList = imageList1;
            b.ImageIndex = 2;
            b.ImageAlign = ContentAlignment.MiddleCenter;
            roundedContainerCtrl1.Controls.Add(b);
            b.Left = roundedContainerCtrl1.Width - 35;
            b.Top = 5;
            b.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            toolTip1.SetToolTip(b, "Close Processes view");
            b.Click += new EventHandler(CloseProcesses_Click);

            // Diagrams buttons
            Chart[] diagrams = go.GetCharts();
            // Each chart gets a maximize button whose Tag is the chart itself and a close button
            // whose Tag is then changed to the matching toolbar button.
            for (int i = 0; i < diagrams.Length; i++)
            {
                Button db = new Button();
                db.Width = 15;
                db.Height = 13;
                db.BackColor = Color.Transparent;
                db.FlatStyle = FlatStyle.Flat;
                db.FlatAppearance.BorderSize = 0;
                db.FlatAppearance.MouseOverBackColor = SystemColors.Highlight;
                db.ImageList = imageList1;
                db.ImageIndex = 0;
                db.ImageAlign = ContentAlignment.MiddleCenter;
                diagrams[i].Controls.Add(db);
                db.Left = diagrams[i].Width - 50;
                db.Top = 10;
                db.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                // MaximizeDiagram_Click reads this Tag as the Chart to maximize and compares it
                // with toolbar button Tags to choose which one stays checked.
                db.Tag = diagrams[i];
                toolTip1.SetToolTip(db, "Maximize diagram");
                db.Click += new EventHandler(MaximizeDiagram_Click);

                db = new Button();
                db.Width = 15;
                db.Height = 13;
                db.BackColor = Color.Transparent;
                db.FlatStyle = FlatStyle.Flat;
                db.FlatAppearance.BorderSize = 0;
                db.FlatAppearance.MouseOverBackColor = SystemColors.Highlight;
                db.ImageList = imageList1;
                db.ImageIndex = 2;
                db.ImageAlign = ContentAlignment.MiddleCenter;
                diagrams[i].Controls.Add(db);
                db.Left = diagrams[i].Width - 35;
                db.Top = 10;
                db.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                db.Tag = diagrams[i];
                toolTip1.SetToolTip(db, "Close diagram");
                db.Click += new EventHandler(CloseDiagram_Click);
                // The chart's parent type picks its toolbar button: the button's Tag points to the
                // chart and the close button's Tag points to the toolbar button, which is what
                // CloseDiagram_Click casts to. Charts whose parent is none of these four types
                // keep the chart as the close button's Tag.
                if (diagrams[i].Parent is GraphPhysicalRW)
                {
                    btnPhysicalRW.Tag = diagrams[i];
                    db.Tag = btnPhysicalRW;
                }
                if (diagrams[i].Parent is GraphSeekTime)
                {
                    btnSeekTime.Tag = diagrams[i];
                    db.Tag = btnSeekTime;
                }
                if (diagrams[i].Parent is GraphCacheHits)
                {
                    btnCacheHits.Tag = diagrams[i];
                    db.Tag = btnCacheHits;
                }
                if (diagrams[i].Parent is GraphStackArea)
                {
                    btnWaits.Tag = diagrams[i];
                    db.Tag = btnWaits;
                }
            }

            // Refresh is shown and Options hidden only when _remoteDesktop is set; otherwise it is
            // the other way round.
            btnRefreshNow.Visible = _remoteDesktop;
            btnOptions.Visible = !_remoteDesktop;
            // reload time
            timerGetOnlineStatistics.Interval = AppSettings.HeartBeatSettings.Default.RefreshOnlineGraphics * 1000;
            btnHistory.Visible = false;
        }

        /// <summary>
        /// ShowDialog does not dispose the form when it closes, so it is disposed here explicitly.
        /// </summary>
        void legendLink_Click(object sender, EventArgs e)
        {
            LegendForm f = new LegendForm();
            f.ShowDialog();
            f.Dispose();
        }

        /// <summary>
        /// Walks up the parent chain and returns the SplitContainer that owns the first
        /// SplitterPanel found, or null when c has no SplitterPanel above it.
        /// </summary>
        private SplitContainer GetParentSplitContainer(Control c)
        {
            Control p = c.Parent;
            while (p != null)
            {
                if (p is SplitterPanel)
                {
                    return p.Parent as SplitContainer;
                }
                p = p.Parent;
            }
            return null;
            
        }

        /// <summary>
        /// Toggles between "processes only" and the full layout, using the sender's ImageIndex as
        /// the current state.
        /// </summary>
        private void MaximizeProcesses_Click(object sender, EventArgs e)
        {
            Button b = sender as Button;
            if (b.ImageIndex == 0)
            {
                _updating = true;
                try
                {
                    // Unchecking All first stops RefreshAllButtonState from re-showing everything
                    // while the other toggles are changed.
                    btnAll.Checked = false;
                    splitContainer1.Panel1Collapsed = true;
                    // Seek Time, Physical R/W and Cache Hits are wired to Click, not
                    // CheckedChanged, so setting their Checked here raises no handler; only Waits
                    // would, and _updating makes it return.
                    btnProcesses.Checked = true;
                    btnWaits.Checked = false;
                    btnCacheHits.Checked = false;
                    btnSeekTime.Checked = false;
                    btnPhysicalRW.Checked = false;
                    b.ImageIndex = 1;
                    toolTip1.SetToolTip(b, "Restore layout");
                }
                finally
                {
                    _updating = false;
                }
            }
            else
            {
                b.ImageIndex = 0;
                toolTip1.SetToolTip(b, "Maximize Processes view");
                // Restoring goes through btnAll_Click; the full layout comes back through
                // btnAll_CheckedChanged only if All was unchecked before.
                btnAll_Click(null, null);
            }
        }

        /// <summary>
        /// If no chart toggle is checked, btnProcesses_CheckedChanged re-checks Processes, so the
        /// processes view cannot be closed when it is the only view left.
        /// </summary>
        private void CloseProcesses_Click(object sender, EventArgs e)
        {
            btnProcesses.Checked = false;
            this.btnProcesses_CheckedChanged(btnProcesses, EventArgs.Empty);
            this.RefreshAllButtonState();
        }

        /// <summary>
        /// Maximizing hides the processes panel, lets the chart host enlarge the tagged chart and
        /// syncs the toolbar so only that chart's button is checked.
        /// </summary>
        private void MaximizeDiagram_Click(object sender, EventArgs e)
        {
            Button b = sender as Button;
            Chart c = (b.Tag) as Chart;
            if (b.ImageIndex == 0)
            {
                splitContainer1.Panel2Collapsed = true;
                b.ImageIndex = 1;
                toolTip1.SetToolTip(b, "Restore layout");
                OnlineChartsControl.MaximizeChart(c);
                this._updating = true;
                try
                {
                    // Every ToolStripButton on the strip is visited, including ones with no chart
                    // Tag; those are unchecked, and unchecking Processes raises its own handler,
                    // which matches the collapsed processes panel.
                    for (int i = 0; i < this.toolStrip1.Items.Count; i++)
                    {
                        ToolStripButton tr = this.toolStrip1.Items[i] as ToolStripButton;
                        // Tag is object, so this is a reference comparison: only the button whose
                        // Tag holds this exact Chart stays checked.
                        if (tr != null && tr.Tag == c)
                        {
                            tr.Checked = true;
                        }
                        else if (tr != null)
                        {
                            tr.Checked = false;
                        }
                    }
                }
                finally
                {
                    this._updating = false;
                }
            }
            else
            {
                toolTip1.SetToolTip(b, "Maximize diagram");
                b.ImageIndex = 0;
                btnAll_Click(null, null);
            }
            // Runs in both branches, so All reflects the final state of the five view toggles.
            this.RefreshAllButtonState();
        }

        /// <summary>
        /// Unchecks the chart's toolbar button and runs the chart-visibility handler with that
        /// button as sender, exactly as a toolbar click would.
        /// </summary>
        private void CloseDiagram_Click(object sender, EventArgs e)
        {
            Button b = sender as Button;
            ToolStripButton tr = (b.Tag) as ToolStripButton;
            tr.Checked = false;
            this.btnWaits_CheckedChanged(tr, EventArgs.Empty);
        }
 
        /// <summary>
        /// UserPaint, AllPaintingInWmPaint and OptimizedDoubleBuffer together make painting go
        /// through an off-screen buffer, which cuts flicker on frequent redraws; UpdateStyles
        /// applies the new flags.
        /// </summary>
        private void EnableDoubleBuffering()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
        }

        /// <summary>
        /// Switches to the specified control
        /// </summary>
        internal void SwitchToControl(PluginControlBaseCtrl control)
        {
            // Only one switched-in control is hosted at a time; the previous one is removed but
            // not closed or disposed here.
            if (_currentControl != null)
                this.Controls.Remove(_currentControl);
            _currentControl = control;
            this.Controls.Add(_currentControl);
            control.Dock = DockStyle.Fill;
            // Pumps pending messages so the new control lays out and paints before the caller
            // continues; other queued UI events can run here as well.
            Application.DoEvents();
        }

        #region Properties

        /// <summary>
        /// Gets or sets the selected page.
        /// </summary>
        /// <value>The page.</value>
        internal PluginPage SelectedPage
        {
            get { return _selectedPage; }
            set { _selectedPage = value; }
        }

        /// <summary>
        /// Gets the current control.
        /// </summary>
        /// <value>The current control.</value>
        internal PluginControlBaseCtrl CurrentControl
        {
            get { return _currentControl; }
        }

        public override string Caption
        {
            get
            {
                // A non-empty FileName takes priority, and Path.GetFileName keeps only its last
                // path segment; otherwise the connection's text is used, and with neither, "(Not
                // connected)" is appended.
                string result = _plugin.DisplayName;
                if (_plugin.FileName != string.Empty)
                    result = result + " - " + Path.GetFileName(_plugin.FileName);
                else if (this.Connection != null)
                    result = result + " - " + this.Connection.ToString();
                else
                    result += " - (Not connected)";
                return result;
            }
        }

        #endregion

        /// <summary>
        /// Closes child views, stops polling and disposes all charts before the base close runs.
        /// </summary>
        public override void Close()
        {
            if (this.CurrentControl != null)
                this.CurrentControl.Close();
            _onlineStatControl.Close();
            _isClosed = true;
            timerGetOnlineStatistics.Enabled = false;
            foreach (Chart c in OnlineChartsControl.GetCharts())
            {
                c.Dispose();
            }
            base.Close();
        }

        /// <summary>
        /// The timer is off while the tick works, so a read slower than the interval does not cause
        /// overlapping ticks. Any exception is swallowed so polling goes on, and the timer is
        /// turned back on only if the control has not been closed.
        /// </summary>
        private void timerGetOnlineStatistics_Tick(object sender, EventArgs e)
        {
            timerGetOnlineStatistics.Enabled = false;
            try
            {
                _plugin.ReadOnlineStatistics();

                // When _remoteDesktop is set, statistics are still read but charts are rebound
                // only through the Refresh button.
                if (!_remoteDesktop)
                {
                    _currentGraphDataOnline = _plugin.GetWaitsMonitorDataOnline();
                    this.ConvertGraphData(this._currentGraphDataOnline);
                    this.RefreshGraph();
                }
            }
            catch
            {
            }
            timerGetOnlineStatistics.Enabled = (!_isClosed);
        }

        /// <summary>
        /// Shows the manual-refresh notice only when _remoteDesktop is set and the static flag
        /// shows it has not been displayed yet.
        /// </summary>
        private void CheckForRemoteDesktop()
        {
            if (_remoteDesktop && !_isRemoteDesktopWarningShowed)
            {
                _isRemoteDesktopWarningShowed = true;
                MessageBox.Show(
                    "In a Terminal Server connection charts are not refreshed automatically to save the traffic. Press the 'Refresh' button to refresh charts manually.",
                    "SQL HeartBeat");
            }
        }

        #region Graph

        /// <summary>
        /// Rewrites graphData in place: after this call the caller's list holds either the same
        /// points (hour mode) or one averaged point per day bucket (day mode).
        /// </summary>
        private void ConvertGraphData(List<WaitsData> graphData)
        {
            List<WaitsData> list = new List<WaitsData>();
            if (this._graphType == GraphType.gtHours)
            {
                foreach (WaitsData wd in graphData)
                {
                    list.Add(wd);
                }
            }
            // A new bucket starts when a point lies more than 24 hours after the current bucket's
            // midnight. With a bucket at 00:00 on day 5, a point at 00:30 on day 6 (24.5 h) opens
            // a new bucket, while one exactly at 00:00 on day 6 (24 h) stays in the old one.
            if (this._graphType == GraphType.gtDay)
            {
                double secondsToday = 0;
                WaitsData lastData = null;
                WaitsData dayWaits = null;
                // Starting at DateTime.MinValue makes the first point almost always more than 24
                // hours away, so it opens the first bucket.
                DateTime lastDate = DateTime.MinValue.Date;
                foreach (WaitsData wd in graphData)
                {
                    if ((wd.DT - lastDate).TotalHours > 24)
                    {
                        if (dayWaits != null)
                            AddDayData(list, secondsToday, dayWaits);// make averages
                        dayWaits = new WaitsData(wd.DT.Date);
                        lastDate = wd.DT.Date;
                        secondsToday = 0;
                    }
                    // The very first point is skipped because lastData is still null; every later
                    // point, including one that opens a new bucket, adds to the current bucket.
                    if (lastData != null)
                    {
                        // Each value is weighted by its TimeSpan. For CPU 10 over 60 s and CPU 20
                        // over 30 s the sum is 600 + 600 = 1200 over 90 s, giving an average of
                        // 13.33. Zero or negative values add their seconds but nothing to the sum,
                        // which pulls the average down.
                        secondsToday += wd.TimeSpan;
                        if (wd.CPU > 0)
                            dayWaits.CPU += wd.CPU * wd.TimeSpan;
                        if (wd.Locks > 0)
                            dayWaits.Locks += wd.Locks * wd.TimeSpan;
                        if (wd.Reads > 0)
                            dayWaits.Reads += wd.Reads * wd.TimeSpan;
                        if (wd.Writes > 0)
                            dayWaits.Writes += wd.Writes * wd.TimeSpan;
                        if (wd.Network > 0)
                            dayWaits.Network += wd.Network * wd.TimeSpan;
                        if (wd.LgReads > 0)
                            dayWaits.LgReads += wd.LgReads * wd.TimeSpan;
                        if (wd.PhReads > 0)
                            dayWaits.PhReads += wd.PhReads * wd.TimeSpan;
                        if (wd.PhWrites > 0)
                            dayWaits.PhWrites += wd.PhWrites * wd.TimeSpan;
                    }

                    lastData = wd;
                }
                // Flushes the last bucket; AddDayData ignores a null bucket, so empty input yields
                // an empty list.
                AddDayData(list, secondsToday, dayWaits);// make averages
            }
            graphData.Clear();
            graphData.AddRange(list);
        }

        /// <summary>
        /// Turns each time-weighted sum into an average by dividing by the bucket's total seconds.
        /// With zero seconds the sums are left as they are, which means a bucket holding only the
        /// very first point keeps its zero totals.
        /// </summary>
        private void AddDayData(List<WaitsData> result, double secondsToday, WaitsData dayWaits)
        {
            if (dayWaits == null)
                return;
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
        /// Charts are rebound only when the host exposes more than one chart; with one or none this
        /// does nothing.
        /// </summary>
        private void RefreshGraph()
        {
            Chart[] charts = _currentGraphControl.GetCharts();
            if (charts.Length > 1)
            {
                this.RefreshGraphs(_currentGraphControl);
            }
        }

        /// <summary>
        /// Shared by the timer tick and the manual refresh: retitles and rebinds every chart to
        /// _currentGraphDataOnline, then redraws. ChartNames must have at least as many entries as
        /// GetCharts returns, because names[i] is read for each chart.
        /// </summary>
        private void RefreshGraphs(IChartControl chartControl)
        {
            #region determine chart titles
            Chart[] charts = chartControl.GetCharts();
            string[] names = chartControl.ChartNames;
            List<WaitsData> currentGraphData = _currentGraphDataOnline;
            // True when the list is empty or every point's CacheHit is NaN; it decides whether
            // cache-hit charts show the no-data title.
            var showNoData = true;            
            foreach (WaitsData data in currentGraphData)
            {
                if (!Double.IsNaN(data.CacheHit))
                {
                    showNoData = false;
                    break;
                }
            }
            #endregion
            for (int i = 0; i < charts.Length; i++)
            {
                Chart chart = charts[i];                
                // Titles are cleared first because each refresh adds them again; without this they
                // would pile up on every tick.
                chart.Titles.Clear();
                chart.ChartAreas["Default"].AxisX.LabelStyle.Format = "HH:mm:ss";
                chart.Titles.Add(names[i]);
                chart.ChartAreas["Default"].AxisY.IntervalAutoMode = IntervalAutoMode.FixedCount;
                chart.ChartAreas["Default"].AxisX.IntervalAutoMode = IntervalAutoMode.FixedCount;
                chart.ChartAreas["Default"].AxisX.LabelsAutoFitStyle = LabelsAutoFitStyle.WordWrap | LabelsAutoFitStyle.DecreaseFont;
                this._currentGraphControl.SetAxisYcaptionAdditional("");
                // With no points, a red hint is added but the chart is still bound to the empty
                // list below, so old series are cleared.
                if (currentGraphData.Count == 0)
                {
                    chart.Titles.Add(new Title(Environment.NewLine
                        + "No data yet. At least 2 data points are required (a point is recorded every " 
                        + AppSettings.HeartBeatSettings.Default.RefreshOnlineGraphics.ToString() + " second(s))",
                        Docking.Top, new System.Drawing.Font("Arial", 10), Color.Red)); 
                }
                else if (showNoData)
                {
                    // Only charts that have a series bound to the CacheHit member are unbound and
                    // skipped; other charts still bind normally.
                    var found = false;
                    foreach (Series s in chart.Series)
                    {
                        if (s.ValueMembersY == "CacheHit")
                        {
                            found = true;
                            break;
                        }
                    }
                    if (found)
                    {
                        chart.Titles.Add(new Title(Environment.NewLine + "No Physical Reads.", Docking.Top, new System.Drawing.Font("Arial", 10), Color.Red));
                        chart.DataSource = null;
                        chart.DataBind();
                        continue;
                    }
                }
                // The Network series follows the DisplayNetwork setting on each refresh, so a
                // changed option takes effect on the next tick.
                foreach (Series s in chart.Series)
                {
                    if (s.ValueMembersY == "Network")
                    {
                        s.Enabled = AppSettings.HeartBeatSettings.Default.DisplayNetwork;
                    }
                }                
                chart.DataSource = currentGraphData;
                chart.DataBind();
            }

            // Lets the rebound charts process layout messages before RefreshSmiles runs, then each
            // chart is invalidated to force a repaint.
            Application.DoEvents();
            // reset smiles
            chartControl.RefreshSmiles();
            for (int i = 0; i < charts.Length; i++)
            {
                Chart chart = charts[i];                
                chart.Invalidate();
            }
        }
        #endregion

        private int CompareWith
        {
            get
            {
                return 0;
            }
        }
        /// <summary>
        /// Stop only disables the timer; it is not marked closed, so Restart can resume polling.
        /// </summary>
        private void btnStop_Click(object sender, EventArgs e)
        {
            this.timerGetOnlineStatistics.Enabled = false;
            btnHeartBeat.Enabled = true;            
            btnStop.Enabled = false;
        }

        /// <summary>
        /// Clears the collected statistics before polling starts again, so the charts start from an
        /// empty history.
        /// </summary>
        private void btnHeartBeat_Click(object sender, EventArgs e)
        {
            _plugin.ResetOnlineStatistics();
            this.timerGetOnlineStatistics.Enabled = true;
            btnStop.Enabled = true;
        }

        #region toolstrip operations
        /// <summary>
        /// Opens a fixed web page through the shell; a failure to launch is swallowed so the click
        /// cannot crash the host.
        /// </summary>
        private void toolStripLabel2_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("http://www.vendor.example?HeartBeat");
            }
            catch
            {
            }
        }

        /// <summary>
        /// All has no CheckOnClick, so a click does not toggle it; this forces it on, which shows
        /// every view through btnAll_CheckedChanged.
        /// </summary>
        private void btnAll_Click(object sender, EventArgs e)
        {
            btnAll.Checked = true;
            this.RefreshAllButtonState();
        }

        /// <summary>
        /// Rule: at least one view stays visible. If unchecking Processes leaves nothing checked,
        /// Processes is re-checked, which raises this handler again with Checked true and shows
        /// Panel2.
        /// </summary>
        private void btnProcesses_CheckedChanged(object sender, EventArgs e)
        {
            if (!btnProcesses.Checked && !btnWaits.Checked && !btnSeekTime.Checked && !btnPhysicalRW.Checked && !btnCacheHits.Checked)
            {
                btnProcesses.Checked = true;
                return;
            }
            splitContainer1.Panel2Collapsed = !btnProcesses.Checked;
            this.RefreshAllButtonState();
        }

        private void btnProcesses_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// All is checked exactly when all five view toggles are checked, and setting it true
        /// raises btnAll_CheckedChanged.
        /// </summary>
        private void RefreshAllButtonState()
        {
            btnAll.Checked = btnProcesses.Checked && btnWaits.Checked && btnSeekTime.Checked && btnPhysicalRW.Checked
                 && btnCacheHits.Checked;
        }

        /// <summary>
        /// Acts only on becoming checked; unchecking All changes nothing by itself.
        /// </summary>
        private void btnAll_CheckedChanged(object sender, EventArgs e)
        {
            if (btnAll.Checked)
            {
                splitContainer1.Panel1Collapsed = false;
                splitContainer1.Panel2Collapsed = false;
                btnCacheHits.Checked = true;
                btnProcesses.Checked = true;
                btnSeekTime.Checked = true;
                btnPhysicalRW.Checked = true;
                btnWaits.Checked = true;
                // Called last, after each toggle change has raised its own handlers, so the final
                // result is every chart shown.
                OnlineChartsControl.ShowAllCharts();
            }
        }
        /// <summary>
        /// Called as a selected option in Waits/SeekTime/PhysicalRW/CacheHits is changed state
        /// </summary>
        private void btnWaits_CheckedChanged(object sender, EventArgs e)
        {
            // Also runs from the Click of Seek Time, Physical R/W and Cache Hits, where
            // CheckOnClick has already toggled Checked, and from CloseDiagram_Click.
            if (_updating)
                return;
            OnlineChartsControl.ShowCharts(btnWaits.Checked, btnSeekTime.Checked, btnPhysicalRW.Checked, btnCacheHits.Checked);
            // With all four chart toggles off, the chart panel collapses and Processes is forced
            // on so at least one view stays visible.
            if (!btnWaits.Checked && !btnPhysicalRW.Checked && !btnSeekTime.Checked && !btnCacheHits.Checked)
            {
                splitContainer1.Panel1Collapsed = true;
                btnProcesses.Checked = true;                                
                return;
            }
            // The sender is expected to be a ToolStripButton, because its Checked state is read
            // next; the chart panel reopens only when the toggle just changed was turned on.
            ToolStripButton tr = sender as ToolStripButton;
            if (splitContainer1.Panel1Collapsed && tr.Checked)
                splitContainer1.Panel1Collapsed = false;
            this.RefreshAllButtonState();
        }

        private GraphOnline OnlineChartsControl
        {
            get
            {
                // Relies on the chart host being child 0 of Panel1, as set up by BringToFront in
                // the constructor.
                return splitContainer1.Panel1.Controls[0] as GraphOnline;
            }
        }

        /// <summary>
        /// Relies on the stats control staying at index 0 of the rounded container, where
        /// BringToFront placed it before the header items were added.
        /// </summary>
        private OnlineStatControl ProcessesControl
        {
            get
            {
                return roundedContainerCtrl1.Controls[0] as OnlineStatControl;
            }            
        }
        #endregion

        /// <summary>
        /// Keeps the "Processes" header roughly centred: for a width of 1187 the label's left edge
        /// is at 563.
        /// </summary>
        private void roundedContainerCtrl1_Resize(object sender, EventArgs e)
        {
            processesLabel.Left = roundedContainerCtrl1.Width / 2 - 30;
        }

        /// <summary>
        /// Radio-style choice of the polling interval. Clicking the checked item does nothing;
        /// otherwise all siblings are unchecked and the item's Tag string is read as seconds, so
        /// Tag "10" gives Interval 10000 and the caption "10 sec".
        /// </summary>
        private void secToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item.Checked)
                return;
            for (int k = 0; k < item.Owner.Items.Count; k++)
            {
                ToolStripMenuItem other = item.Owner.Items[k] as ToolStripMenuItem;
                if (other != item)
                    other.Checked = false;
            }
            item.Checked = true;
            int seconds = int.Parse(item.Tag.ToString());
            this.timerGetOnlineStatistics.Interval = seconds * 1000;
            menuItems.Text = seconds.ToString() + " sec";
        }

        /// <summary>
        /// Shows a modal dialog and returns when it closes.
        /// </summary>
        private void btnHistory_Click(object sender, EventArgs e)
        {
            UPMPromotionForm f = new UPMPromotionForm();
            f.ShowDialog();
        }

        /// <summary>
        /// Runs the same read–convert–rebind steps as a timer tick, plus a processes refresh,
        /// whether or not the timer is running. It has no exception guard, unlike the tick.
        /// </summary>
        private void btnRefreshNow_Click(object sender, EventArgs e)
        {
            _plugin.ReadOnlineStatistics();
            _currentGraphDataOnline = _plugin.GetWaitsMonitorDataOnline();
            this.ConvertGraphData(this._currentGraphDataOnline);
            this.RefreshGraph();
            _onlineStatControl.RefreshProcesses();
        }

        /// <summary>
        /// On first load, shows the remote-desktop notice and, when _remoteDesktop is set, fills
        /// the charts once because automatic refresh is off in that mode.
        /// </summary>
        private void PluginControl_Load(object sender, EventArgs e)
        {
            this.CheckForRemoteDesktop();
            if (_remoteDesktop)
            {
                btnRefreshNow_Click(null, null);
            }
        }

        private void btnOptions_Click(object sender, EventArgs e)
        {
            OptionsForm f = new OptionsForm();
            // The new refresh interval is applied only when the dialog closes with OK; the form is
            // disposed in both cases.
            if (f.ShowDialog() == DialogResult.OK)
            {
                timerGetOnlineStatistics.Interval = AppSettings.HeartBeatSettings.Default.RefreshOnlineGraphics * 1000;
            }
            f.Dispose();
        }

        /// <summary>
        /// Shows a modal dialog and returns when it closes.
        /// </summary>
        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            PromotionForm f = new PromotionForm();
            f.ShowDialog();
        }

        /// <summary>
        /// Shows a modal dialog and returns when it closes.
        /// </summary>
        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            TAPromotionForm f = new TAPromotionForm();
            f.ShowDialog();
        }

    }
}
