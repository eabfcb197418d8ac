namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls
{
	partial class Page3_GridViewCtrl
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Page3_GridViewCtrl));
			this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.btnPrevDay = new System.Windows.Forms.ToolStripButton();
			this.menuFilter = new System.Windows.Forms.ToolStripDropDownButton();
			this.menuFilterAll = new System.Windows.Forms.ToolStripMenuItem();
			this.menuFilterToday = new System.Windows.Forms.ToolStripMenuItem();
			this.menuFilterYesterday = new System.Windows.Forms.ToolStripMenuItem();
			this.menuFilterSelectDay = new System.Windows.Forms.ToolStripMenuItem();
			this.menuFilterLastWeek = new System.Windows.Forms.ToolStripMenuItem();
			this.menuFilterLastMonth = new System.Windows.Forms.ToolStripMenuItem();
			this.menuFilterCustom = new System.Windows.Forms.ToolStripMenuItem();
			this.btnNextDay = new System.Windows.Forms.ToolStripButton();
			this.btnFilterByDuration = new System.Windows.Forms.ToolStripDropDownButton();
			this.miShowSaturday = new System.Windows.Forms.ToolStripMenuItem();
			this.miShowSunday = new System.Windows.Forms.ToolStripMenuItem();
			this.miWorkingHours = new System.Windows.Forms.ToolStripMenuItem();
			this.btnRefresh = new System.Windows.Forms.ToolStripButton();
			this.btnClearHistory = new System.Windows.Forms.ToolStripButton();
			this.btnPrint = new System.Windows.Forms.ToolStripButton();
			this.btnPageSetup = new System.Windows.Forms.ToolStripButton();
			this.btnExportToXml = new System.Windows.Forms.ToolStripButton();
			this.btnExportToExcel = new System.Windows.Forms.ToolStripButton();
			this.btnSettings = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.btnMemoryAdvisor = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
			this.btnDeinstall = new System.Windows.Forms.ToolStripButton();
			this.pnlGraph = new System.Windows.Forms.Panel();
			this.toolStrip2 = new System.Windows.Forms.ToolStrip();
			this.btnGraphOnline = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
			this.btnLockScale = new System.Windows.Forms.ToolStripButton();
			this.btnByHours = new System.Windows.Forms.ToolStripButton();
			this.btnPlainView = new System.Windows.Forms.ToolStripButton();
			this.btnGraphWaits = new System.Windows.Forms.ToolStripDropDownButton();
			this.btnGraph100 = new System.Windows.Forms.ToolStripMenuItem();
			this.btnGraphStackArea = new System.Windows.Forms.ToolStripMenuItem();
			this.btnGraph3D = new System.Windows.Forms.ToolStripMenuItem();
			this.btnGraphLogicalReads = new System.Windows.Forms.ToolStripButton();
			this.btnGraphPhysicalRW = new System.Windows.Forms.ToolStripButton();
			this.btnGraphSeekTime = new System.Windows.Forms.ToolStripButton();
			this.btnGraphCacheHits = new System.Windows.Forms.ToolStripButton();
			this.btnGraphDatabases = new System.Windows.Forms.ToolStripDropDownButton();
			this.btnGraphDbCPU = new System.Windows.Forms.ToolStripMenuItem();
			this.btnGraphDbPhReads = new System.Windows.Forms.ToolStripMenuItem();
			this.btnGraphDbPhWrites = new System.Windows.Forms.ToolStripMenuItem();
			this.btnGraphDbWaitReads = new System.Windows.Forms.ToolStripMenuItem();
			this.btnGraphDbWaitWrites = new System.Windows.Forms.ToolStripMenuItem();
			this.btnGraphDbWaitRW = new System.Windows.Forms.ToolStripMenuItem();
			this.btnGraphQueryStats = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.btnGraphCustom = new System.Windows.Forms.ToolStripSplitButton();
			this.btnGraphCustomAll = new System.Windows.Forms.ToolStripMenuItem();
			this.btnGraphCustomNone = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
			this.btnCustomCountersSettings = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
			this.btnGraphAnalysis = new System.Windows.Forms.ToolStripButton();
			this.saveFileDialog2 = new System.Windows.Forms.SaveFileDialog();
			this.timerGetOnlineStatistics = new System.Windows.Forms.Timer(this.components);
			this.toolStrip3 = new System.Windows.Forms.ToolStrip();
			this.toolStripLabel4 = new System.Windows.Forms.ToolStripLabel();
			this.cbActiveDbName = new System.Windows.Forms.ToolStripComboBox();
			this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
			this.btnCompareWith = new System.Windows.Forms.ToolStripDropDownButton();
			this.itemCompareWithNone = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
			this.btnShowLocksDeadlocks = new System.Windows.Forms.ToolStripButton();
			this.btnShowTraces = new System.Windows.Forms.ToolStripButton();
			this.btnShowPerfmon = new System.Windows.Forms.ToolStripButton();
			this.cMenuChartToClipboard = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.chartToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStrip1.SuspendLayout();
			this.toolStrip2.SuspendLayout();
			this.toolStrip3.SuspendLayout();
			this.cMenuChartToClipboard.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStripLabel1
			// 
			this.toolStripLabel1.ForeColor = System.Drawing.Color.Navy;
			this.toolStripLabel1.Name = "toolStripLabel1";
			this.toolStripLabel1.Size = new System.Drawing.Size(40, 22);
			this.toolStripLabel1.Text = "Filters:";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
			// 
			// saveFileDialog1
			// 
			this.saveFileDialog1.DefaultExt = "xls";
			this.saveFileDialog1.Filter = "Excel files|*.xls";
			// 
			// toolStrip1
			// 
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripLabel1,
			this.btnPrevDay,
			this.menuFilter,
			this.btnNextDay,
			this.btnFilterByDuration,
			this.toolStripSeparator1,
			this.btnRefresh,
			this.toolStripSeparator3,
			this.btnClearHistory,
			this.toolStripSeparator5,
			this.btnPrint,
			this.btnPageSetup,
			this.btnExportToXml,
			this.btnExportToExcel,
			this.toolStripSeparator6,
			this.btnSettings,
			this.toolStripSeparator2,
			this.btnMemoryAdvisor,
			this.toolStripSeparator9,
			this.btnDeinstall});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.toolStrip1.Size = new System.Drawing.Size(1014, 25);
			this.toolStrip1.TabIndex = 0;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// btnPrevDay
			// 
			this.btnPrevDay.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.btnPrevDay.Image = ((System.Drawing.Image)(resources.GetObject("btnPrevDay.Image")));
			this.btnPrevDay.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnPrevDay.Name = "btnPrevDay";
			this.btnPrevDay.Size = new System.Drawing.Size(27, 22);
			this.btnPrevDay.Text = "<<";
			this.btnPrevDay.ToolTipText = "Previous day";
			this.btnPrevDay.Click += new System.EventHandler(this.btnPrevDay_Click);
			// 
			// menuFilter
			// 
			this.menuFilter.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuFilterAll,
			this.menuFilterToday,
			this.menuFilterYesterday,
			this.menuFilterSelectDay,
			this.menuFilterLastWeek,
			this.menuFilterLastMonth,
			this.menuFilterCustom});
			this.menuFilter.Image = global::Zalbemex.DbTools.Plugins.WaitsLogger.Properties.Resources.Filter2;
			this.menuFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.menuFilter.Name = "menuFilter";
			this.menuFilter.Size = new System.Drawing.Size(55, 22);
			this.menuFilter.Text = "(All)";
			// 
			// menuFilterAll
			// 
			this.menuFilterAll.Name = "menuFilterAll";
			this.menuFilterAll.Size = new System.Drawing.Size(146, 22);
			this.menuFilterAll.Text = "All";
			this.menuFilterAll.Click += new System.EventHandler(this.menuFilterAll_Click);
			// 
			// menuFilterToday
			// 
			this.menuFilterToday.Checked = true;
			this.menuFilterToday.CheckState = System.Windows.Forms.CheckState.Checked;
			this.menuFilterToday.Name = "menuFilterToday";
			this.menuFilterToday.Size = new System.Drawing.Size(146, 22);
			this.menuFilterToday.Text = "Today";
			this.menuFilterToday.Click += new System.EventHandler(this.menuFilterToday_Click);
			// 
			// menuFilterYesterday
			// 
			this.menuFilterYesterday.Name = "menuFilterYesterday";
			this.menuFilterYesterday.Size = new System.Drawing.Size(146, 22);
			this.menuFilterYesterday.Text = "Yesterday";
			this.menuFilterYesterday.Click += new System.EventHandler(this.menuFilterYesterday_Click);
			// 
			// menuFilterSelectDay
			// 
			this.menuFilterSelectDay.Name = "menuFilterSelectDay";
			this.menuFilterSelectDay.Size = new System.Drawing.Size(146, 22);
			this.menuFilterSelectDay.Text = "Select day";
			this.menuFilterSelectDay.Click += new System.EventHandler(this.menuFilterSelectDay_Click);
			// 
			// menuFilterLastWeek
			// 
			this.menuFilterLastWeek.Name = "menuFilterLastWeek";
			this.menuFilterLastWeek.Size = new System.Drawing.Size(146, 22);
			this.menuFilterLastWeek.Text = "Last 7 days";
			this.menuFilterLastWeek.Click += new System.EventHandler(this.menuFilterLastWeek_Click);
			// 
			// menuFilterLastMonth
			// 
			this.menuFilterLastMonth.Name = "menuFilterLastMonth";
			this.menuFilterLastMonth.Size = new System.Drawing.Size(146, 22);
			this.menuFilterLastMonth.Text = "Last 30 days";
			this.menuFilterLastMonth.Click += new System.EventHandler(this.menuFilterLastMonth_Click);
			// 
			// menuFilterCustom
			// 
			this.menuFilterCustom.Name = "menuFilterCustom";
			this.menuFilterCustom.Size = new System.Drawing.Size(146, 22);
			this.menuFilterCustom.Text = "Custom...";
			this.menuFilterCustom.Click += new System.EventHandler(this.menuFilterCustom_Click);
			// 
			// btnNextDay
			// 
			this.btnNextDay.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.btnNextDay.Image = ((System.Drawing.Image)(resources.GetObject("btnNextDay.Image")));
			this.btnNextDay.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnNextDay.Name = "btnNextDay";
			this.btnNextDay.Size = new System.Drawing.Size(27, 22);
			this.btnNextDay.Text = ">>";
			this.btnNextDay.ToolTipText = "Next day";
			this.btnNextDay.Click += new System.EventHandler(this.btnNextDay_Click);
			// 
			// btnFilterByDuration
			// 
			this.btnFilterByDuration.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.miShowSaturday,
			this.miShowSunday,
			this.miWorkingHours});
			this.btnFilterByDuration.Image = global::Zalbemex.DbTools.Plugins.WaitsLogger.Properties.Resources.Filter2;
			this.btnFilterByDuration.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnFilterByDuration.Name = "btnFilterByDuration";
			this.btnFilterByDuration.Size = new System.Drawing.Size(144, 22);
			this.btnFilterByDuration.Text = "Week-end/Work hours";
			this.btnFilterByDuration.ToolTipText = "Filter by week-end/work hours";
			// 
			// miShowSaturday
			// 
			this.miShowSaturday.Checked = true;
			this.miShowSaturday.CheckOnClick = true;
			this.miShowSaturday.CheckState = System.Windows.Forms.CheckState.Checked;
			this.miShowSaturday.Name = "miShowSaturday";
			this.miShowSaturday.Size = new System.Drawing.Size(216, 22);
			this.miShowSaturday.Text = "Show Saturday";
			this.miShowSaturday.Click += new System.EventHandler(this.miShowSaturday_Click);
			// 
			// miShowSunday
			// 
			this.miShowSunday.Checked = true;
			this.miShowSunday.CheckOnClick = true;
			this.miShowSunday.CheckState = System.Windows.Forms.CheckState.Checked;
			this.miShowSunday.Name = "miShowSunday";
			this.miShowSunday.Size = new System.Drawing.Size(216, 22);
			this.miShowSunday.Text = "Show Sunday";
			this.miShowSunday.Click += new System.EventHandler(this.miShowSunday_Click);
			// 
			// miWorkingHours
			// 
			this.miWorkingHours.Name = "miWorkingHours";
			this.miWorkingHours.Size = new System.Drawing.Size(216, 22);
			this.miWorkingHours.Text = "Working Hours: 24 hours...";
			this.miWorkingHours.Click += new System.EventHandler(this.miWorkingHours_Click);
			// 
			// btnRefresh
			// 
			this.btnRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnRefresh.Image = global::Zalbemex.DbTools.Plugins.WaitsLogger.Properties.Resources.Refresh;
			this.btnRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.Size = new System.Drawing.Size(23, 22);
			this.btnRefresh.Text = "Refresh now";
			this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
			// 
			// btnClearHistory
			// 
			this.btnClearHistory.Image = ((System.Drawing.Image)(resources.GetObject("btnClearHistory.Image")));
			this.btnClearHistory.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnClearHistory.Name = "btnClearHistory";
			this.btnClearHistory.Size = new System.Drawing.Size(89, 22);
			this.btnClearHistory.Text = "Clear History";
			this.btnClearHistory.Click += new System.EventHandler(this.btnClearHistory_Click);
			// 
			// btnPrint
			// 
			this.btnPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnPrint.Image = global::Zalbemex.DbTools.Plugins.WaitsLogger.Properties.Resources.Print;
			this.btnPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnPrint.Name = "btnPrint";
			this.btnPrint.Size = new System.Drawing.Size(23, 22);
			this.btnPrint.Text = "Print...";
			this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
			// 
			// btnPageSetup
			// 
			this.btnPageSetup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnPageSetup.Image = global::Zalbemex.DbTools.Plugins.WaitsLogger.Properties.Resources.PageSetup;
			this.btnPageSetup.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnPageSetup.Name = "btnPageSetup";
			this.btnPageSetup.Size = new System.Drawing.Size(23, 22);
			this.btnPageSetup.Text = "Page Setup...";
			this.btnPageSetup.ToolTipText = "Page Setup...";
			this.btnPageSetup.Click += new System.EventHandler(this.btnPageSetup_Click);
			// 
			// btnExportToXml
			// 
			this.btnExportToXml.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnExportToXml.Image = ((System.Drawing.Image)(resources.GetObject("btnExportToXml.Image")));
			this.btnExportToXml.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnExportToXml.Name = "btnExportToXml";
			this.btnExportToXml.Size = new System.Drawing.Size(23, 22);
			this.btnExportToXml.Text = "Export to XML";
			this.btnExportToXml.Click += new System.EventHandler(this.btnExportToXml_Click);
			// 
			// btnExportToExcel
			// 
			this.btnExportToExcel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnExportToExcel.Image = global::Zalbemex.DbTools.Plugins.WaitsLogger.Properties.Resources.Excel;
			this.btnExportToExcel.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnExportToExcel.Name = "btnExportToExcel";
			this.btnExportToExcel.Size = new System.Drawing.Size(23, 22);
			this.btnExportToExcel.Text = "Export to Excel";
			this.btnExportToExcel.Visible = false;
			this.btnExportToExcel.Click += new System.EventHandler(this.btnExportToExcel_Click);
			// 
			// btnSettings
			// 
			this.btnSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnSettings.Image = global::Zalbemex.DbTools.Plugins.WaitsLogger.Properties.Resources.hammer2;
			this.btnSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnSettings.Name = "btnSettings";
			this.btnSettings.Size = new System.Drawing.Size(23, 22);
			this.btnSettings.Text = "Settings";
			this.btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// btnMemoryAdvisor
			// 
			this.btnMemoryAdvisor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.btnMemoryAdvisor.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.btnMemoryAdvisor.Image = ((System.Drawing.Image)(resources.GetObject("btnMemoryAdvisor.Image")));
			this.btnMemoryAdvisor.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnMemoryAdvisor.Name = "btnMemoryAdvisor";
			this.btnMemoryAdvisor.Size = new System.Drawing.Size(104, 22);
			this.btnMemoryAdvisor.Text = "Memory Advisor";
			this.btnMemoryAdvisor.Click += new System.EventHandler(this.btnMemoryAdvisor_Click);
			// 
			// toolStripSeparator9
			// 
			this.toolStripSeparator9.Name = "toolStripSeparator9";
			this.toolStripSeparator9.Size = new System.Drawing.Size(6, 25);
			// 
			// btnDeinstall
			// 
			this.btnDeinstall.Image = global::Zalbemex.DbTools.Plugins.WaitsLogger.Properties.Resources.deinstall;
			this.btnDeinstall.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnDeinstall.Name = "btnDeinstall";
			this.btnDeinstall.Size = new System.Drawing.Size(67, 22);
			this.btnDeinstall.Text = "Uninstall";
			this.btnDeinstall.ToolTipText = "Uninstall server components from this server";
			this.btnDeinstall.Click += new System.EventHandler(this.btnDeinstall_Click);
			// 
			// pnlGraph
			// 
			this.pnlGraph.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlGraph.Location = new System.Drawing.Point(0, 76);
			this.pnlGraph.Name = "pnlGraph";
			this.pnlGraph.Size = new System.Drawing.Size(1014, 432);
			this.pnlGraph.TabIndex = 1;
			// 
			// toolStrip2
			// 
			this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.btnGraphOnline,
			this.toolStripSeparator7,
			this.btnLockScale,
			this.btnByHours,
			this.btnPlainView,
			this.btnGraphWaits,
			this.btnGraphLogicalReads,
			this.btnGraphPhysicalRW,
			this.btnGraphSeekTime,
			this.btnGraphCacheHits,
			this.btnGraphDatabases,
			this.btnGraphQueryStats,
			this.toolStripSeparator4,
			this.btnGraphCustom,
			this.toolStripSeparator10,
			this.btnCustomCountersSettings,
			this.toolStripSeparator11,
			this.btnGraphAnalysis});
			this.toolStrip2.Location = new System.Drawing.Point(0, 25);
			this.toolStrip2.Name = "toolStrip2";
			this.toolStrip2.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.toolStrip2.Size = new System.Drawing.Size(1014, 25);
			this.toolStrip2.TabIndex = 2;
			this.toolStrip2.Text = "toolStrip2";
			// 
			// btnGraphOnline
			// 
			this.btnGraphOnline.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnGraphOnline.Name = "btnGraphOnline";
			this.btnGraphOnline.Size = new System.Drawing.Size(60, 22);
			this.btnGraphOnline.Text = "Heartbeat";
			this.btnGraphOnline.Click += new System.EventHandler(this.btnGraphOnline_Click);
			// 
			// toolStripSeparator7
			// 
			this.toolStripSeparator7.Name = "toolStripSeparator7";
			this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
			// 
			// btnLockScale
			// 
			this.btnLockScale.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnLockScale.Image = global::Zalbemex.DbTools.Plugins.WaitsLogger.Properties.Resources._lock;
			this.btnLockScale.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnLockScale.Name = "btnLockScale";
			this.btnLockScale.Size = new System.Drawing.Size(23, 22);
			this.btnLockScale.ToolTipText = "Lock scale";
			this.btnLockScale.Click += new System.EventHandler(this.btnLockScale_Click);
			// 
			// btnByHours
			// 
			this.btnByHours.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnByHours.Image = global::Zalbemex.DbTools.Plugins.WaitsLogger.Properties.Resources.clock;
			this.btnByHours.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnByHours.Name = "btnByHours";
			this.btnByHours.Size = new System.Drawing.Size(23, 22);
			this.btnByHours.ToolTipText = "Show current graph by hours";
			this.btnByHours.Click += new System.EventHandler(this.btnByHours_Click);
			// 
			// btnPlainView
			// 
			this.btnPlainView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnPlainView.Image = global::Zalbemex.DbTools.Plugins.WaitsLogger.Properties.Resources.sum;
			this.btnPlainView.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnPlainView.Name = "btnPlainView";
			this.btnPlainView.Size = new System.Drawing.Size(23, 22);
			this.btnPlainView.ToolTipText = "Plain view - data is not aggregated by day";
			this.btnPlainView.Click += new System.EventHandler(this.btnPlainView_Click);
			// 
			// btnGraphWaits
			// 
			this.btnGraphWaits.BackColor = System.Drawing.SystemColors.Control;
			this.btnGraphWaits.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.btnGraph100,
			this.btnGraphStackArea,
			this.btnGraph3D});
			this.btnGraphWaits.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnGraphWaits.Name = "btnGraphWaits";
			this.btnGraphWaits.Size = new System.Drawing.Size(47, 22);
			this.btnGraphWaits.Text = "Waits";
			// 
			// btnGraph100
			// 
			this.btnGraph100.Name = "btnGraph100";
			this.btnGraph100.Size = new System.Drawing.Size(169, 22);
			this.btnGraph100.Text = "Graph 100%";
			this.btnGraph100.Click += new System.EventHandler(this.btnGraph100_Click);
			// 
			// btnGraphStackArea
			// 
			this.btnGraphStackArea.Name = "btnGraphStackArea";
			this.btnGraphStackArea.Size = new System.Drawing.Size(169, 22);
			this.btnGraphStackArea.Text = "Graph Stack Area";
			this.btnGraphStackArea.Click += new System.EventHandler(this.btnGraphStackArea_Click);
			// 
			// btnGraph3D
			// 
			this.btnGraph3D.Name = "btnGraph3D";
			this.btnGraph3D.Size = new System.Drawing.Size(169, 22);
			this.btnGraph3D.Text = "Graph 3D";
			this.btnGraph3D.Click += new System.EventHandler(this.btnGraph3D_Click);
			// 
			// btnGraphLogicalReads
			// 
			this.btnGraphLogicalReads.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnGraphLogicalReads.Name = "btnGraphLogicalReads";
			this.btnGraphLogicalReads.Size = new System.Drawing.Size(76, 22);
			this.btnGraphLogicalReads.Text = "Logical Reads";
			this.btnGraphLogicalReads.Click += new System.EventHandler(this.btnGraphLogicalReads_Click);
			// 
			// btnGraphPhysicalRW
			// 
			this.btnGraphPhysicalRW.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnGraphPhysicalRW.Name = "btnGraphPhysicalRW";
			this.btnGraphPhysicalRW.Size = new System.Drawing.Size(73, 22);
			this.btnGraphPhysicalRW.Text = "Physical R\\W";
			this.btnGraphPhysicalRW.Click += new System.EventHandler(this.btnGraphPhysicalRW_Click);
			// 
			// btnGraphSeekTime
			// 
			this.btnGraphSeekTime.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnGraphSeekTime.Name = "btnGraphSeekTime";
			this.btnGraphSeekTime.Size = new System.Drawing.Size(59, 22);
			this.btnGraphSeekTime.Text = "Seek Time";
			this.btnGraphSeekTime.Click += new System.EventHandler(this.btnGraphSeekTime_Click);
			// 
			// btnGraphCacheHits
			// 
			this.btnGraphCacheHits.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnGraphCacheHits.Name = "btnGraphCacheHits";
			this.btnGraphCacheHits.Size = new System.Drawing.Size(61, 22);
			this.btnGraphCacheHits.Text = "Cache hits";
			this.btnGraphCacheHits.Click += new System.EventHandler(this.btnGraphCacheHits_Click);
			// 
			// btnGraphDatabases
			// 
			this.btnGraphDatabases.BackColor = System.Drawing.SystemColors.Control;
			this.btnGraphDatabases.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.btnGraphDbCPU,
			this.btnGraphDbPhReads,
			this.btnGraphDbPhWrites,
			this.btnGraphDbWaitReads,
			this.btnGraphDbWaitWrites,
			this.btnGraphDbWaitRW});
			this.btnGraphDatabases.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnGraphDatabases.Name = "btnGraphDatabases";
			this.btnGraphDatabases.Size = new System.Drawing.Size(71, 22);
			this.btnGraphDatabases.Text = "Databases";
			// 
			// btnGraphDbCPU
			// 
			this.btnGraphDbCPU.Name = "btnGraphDbCPU";
			this.btnGraphDbCPU.Size = new System.Drawing.Size(157, 22);
			this.btnGraphDbCPU.Text = "CPU";
			this.btnGraphDbCPU.Click += new System.EventHandler(this.btnGraphDbCPU_Click);
			// 
			// btnGraphDbPhReads
			// 
			this.btnGraphDbPhReads.Name = "btnGraphDbPhReads";
			this.btnGraphDbPhReads.Size = new System.Drawing.Size(157, 22);
			this.btnGraphDbPhReads.Text = "Physical Reads";
			this.btnGraphDbPhReads.Click += new System.EventHandler(this.btnGraphDbPhReads_Click);
			// 
			// btnGraphDbPhWrites
			// 
			this.btnGraphDbPhWrites.Name = "btnGraphDbPhWrites";
			this.btnGraphDbPhWrites.Size = new System.Drawing.Size(157, 22);
			this.btnGraphDbPhWrites.Text = "Physical Writes";
			this.btnGraphDbPhWrites.Click += new System.EventHandler(this.btnGraphDbPhWrites_Click);
			// 
			// btnGraphDbWaitReads
			// 
			this.btnGraphDbWaitReads.Name = "btnGraphDbWaitReads";
			this.btnGraphDbWaitReads.Size = new System.Drawing.Size(157, 22);
			this.btnGraphDbWaitReads.Text = "Wait Reads";
			this.btnGraphDbWaitReads.Click += new System.EventHandler(this.btnGraphDbWaitReads_Click);
			// 
			// btnGraphDbWaitWrites
			// 
			this.btnGraphDbWaitWrites.Name = "btnGraphDbWaitWrites";
			this.btnGraphDbWaitWrites.Size = new System.Drawing.Size(157, 22);
			this.btnGraphDbWaitWrites.Text = "Wait Writes";
			this.btnGraphDbWaitWrites.Click += new System.EventHandler(this.btnGraphDbWaitWrites_Click);
			// 
			// btnGraphDbWaitRW
			// 
			this.btnGraphDbWaitRW.Name = "btnGraphDbWaitRW";
			this.btnGraphDbWaitRW.Size = new System.Drawing.Size(157, 22);
			this.btnGraphDbWaitRW.Text = "Wait RW";
			this.btnGraphDbWaitRW.Click += new System.EventHandler(this.btnGraphDbWaitRW_Click);
			// 
			// btnGraphQueryStats
			// 
			this.btnGraphQueryStats.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnGraphQueryStats.Name = "btnGraphQueryStats";
			this.btnGraphQueryStats.Size = new System.Drawing.Size(69, 22);
			this.btnGraphQueryStats.Text = "Query Stats";
			this.btnGraphQueryStats.Click += new System.EventHandler(this.btnGraphQueryStats_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
			// 
			// btnGraphCustom
			// 
			this.btnGraphCustom.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.btnGraphCustom.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.btnGraphCustomAll,
			this.btnGraphCustomNone});
			this.btnGraphCustom.Image = ((System.Drawing.Image)(resources.GetObject("btnGraphCustom.Image")));
			this.btnGraphCustom.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnGraphCustom.Name = "btnGraphCustom";
			this.btnGraphCustom.Size = new System.Drawing.Size(104, 22);
			this.btnGraphCustom.Text = "Custom counters";
			this.btnGraphCustom.ButtonClick += new System.EventHandler(this.btnGraphCustom_ButtonClick);
			// 
			// btnGraphCustomAll
			// 
			this.btnGraphCustomAll.Name = "btnGraphCustomAll";
			this.btnGraphCustomAll.Size = new System.Drawing.Size(169, 22);
			this.btnGraphCustomAll.Text = "Show all counters";
			this.btnGraphCustomAll.Click += new System.EventHandler(this.btnGraphCustomAll_Click);
			// 
			// btnGraphCustomNone
			// 
			this.btnGraphCustomNone.Name = "btnGraphCustomNone";
			this.btnGraphCustomNone.Size = new System.Drawing.Size(169, 22);
			this.btnGraphCustomNone.Text = "Hide all counters";
			this.btnGraphCustomNone.Click += new System.EventHandler(this.btnGraphCustomNone_Click);
			// 
			// toolStripSeparator10
			// 
			this.toolStripSeparator10.Name = "toolStripSeparator10";
			this.toolStripSeparator10.Size = new System.Drawing.Size(6, 25);
			// 
			// btnCustomCountersSettings
			// 
			this.btnCustomCountersSettings.Image = ((System.Drawing.Image)(resources.GetObject("btnCustomCountersSettings.Image")));
			this.btnCustomCountersSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnCustomCountersSettings.Name = "btnCustomCountersSettings";
			this.btnCustomCountersSettings.Size = new System.Drawing.Size(112, 22);
			this.btnCustomCountersSettings.Text = "Manage Counters";
			this.btnCustomCountersSettings.Click += new System.EventHandler(this.btnCustomCountersSettings_Click);
			// 
			// toolStripSeparator11
			// 
			this.toolStripSeparator11.Name = "toolStripSeparator11";
			this.toolStripSeparator11.Size = new System.Drawing.Size(6, 25);
			// 
			// btnGraphAnalysis
			// 
			this.btnGraphAnalysis.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.btnGraphAnalysis.Image = ((System.Drawing.Image)(resources.GetObject("btnGraphAnalysis.Image")));
			this.btnGraphAnalysis.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnGraphAnalysis.Name = "btnGraphAnalysis";
			this.btnGraphAnalysis.Size = new System.Drawing.Size(99, 22);
			this.btnGraphAnalysis.Text = "Scalability analysis";
			this.btnGraphAnalysis.Click += new System.EventHandler(this.btnGraphAnalysis_Click);
			// 
			// saveFileDialog2
			// 
			this.saveFileDialog2.DefaultExt = "io";
			this.saveFileDialog2.Filter = "Server Activity Statistics files|*.io";
			// 
			// timerGetOnlineStatistics
			// 
			this.timerGetOnlineStatistics.Interval = 1000;
			this.timerGetOnlineStatistics.Tick += new System.EventHandler(this.timerGetOnlineStatistics_Tick);
			// 
			// toolStrip3
			// 
			this.toolStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripLabel4,
			this.cbActiveDbName,
			this.toolStripLabel2,
			this.btnCompareWith,
			this.toolStripSeparator8,
			this.toolStripLabel3,
			this.btnShowLocksDeadlocks,
			this.btnShowTraces,
			this.btnShowPerfmon});
			this.toolStrip3.Location = new System.Drawing.Point(0, 50);
			this.toolStrip3.Name = "toolStrip3";
			this.toolStrip3.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.toolStrip3.Size = new System.Drawing.Size(1014, 25);
			this.toolStrip3.TabIndex = 3;
			this.toolStrip3.Text = "toolStrip3";
			// 
			// toolStripLabel4
			// 
			this.toolStripLabel4.ForeColor = System.Drawing.Color.Navy;
			this.toolStripLabel4.Name = "toolStripLabel4";
			this.toolStripLabel4.Size = new System.Drawing.Size(89, 22);
			this.toolStripLabel4.Text = "Select Database:";
			// 
			// cbActiveDbName
			// 
			this.cbActiveDbName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbActiveDbName.MaxDropDownItems = 25;
			this.cbActiveDbName.Name = "cbActiveDbName";
			this.cbActiveDbName.Size = new System.Drawing.Size(121, 25);
			this.cbActiveDbName.SelectedIndexChanged += new System.EventHandler(this.cbActiveDbName_SelectedIndexChanged);
			// 
			// toolStripLabel2
			// 
			this.toolStripLabel2.ForeColor = System.Drawing.Color.Navy;
			this.toolStripLabel2.Name = "toolStripLabel2";
			this.toolStripLabel2.Size = new System.Drawing.Size(77, 22);
			this.toolStripLabel2.Text = "Compare with:";
			// 
			// btnCompareWith
			// 
			this.btnCompareWith.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.btnCompareWith.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.itemCompareWithNone});
			this.btnCompareWith.Image = ((System.Drawing.Image)(resources.GetObject("btnCompareWith.Image")));
			this.btnCompareWith.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnCompareWith.Name = "btnCompareWith";
			this.btnCompareWith.Size = new System.Drawing.Size(45, 22);
			this.btnCompareWith.Text = "None";
			// 
			// itemCompareWithNone
			// 
			this.itemCompareWithNone.Checked = true;
			this.itemCompareWithNone.CheckState = System.Windows.Forms.CheckState.Checked;
			this.itemCompareWithNone.Name = "itemCompareWithNone";
			this.itemCompareWithNone.Size = new System.Drawing.Size(110, 22);
			this.itemCompareWithNone.Text = "None";
			this.itemCompareWithNone.Click += new System.EventHandler(this.itemCompareWith_Click);
			// 
			// toolStripSeparator8
			// 
			this.toolStripSeparator8.Name = "toolStripSeparator8";
			this.toolStripSeparator8.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripLabel3
			// 
			this.toolStripLabel3.ForeColor = System.Drawing.Color.Navy;
			this.toolStripLabel3.Name = "toolStripLabel3";
			this.toolStripLabel3.Size = new System.Drawing.Size(37, 22);
			this.toolStripLabel3.Text = "Show:";
			// 
			// btnShowLocksDeadlocks
			// 
			this.btnShowLocksDeadlocks.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.btnShowLocksDeadlocks.Image = ((System.Drawing.Image)(resources.GetObject("btnShowLocksDeadlocks.Image")));
			this.btnShowLocksDeadlocks.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnShowLocksDeadlocks.Name = "btnShowLocksDeadlocks";
			this.btnShowLocksDeadlocks.Size = new System.Drawing.Size(89, 22);
			this.btnShowLocksDeadlocks.Text = "Locks\\Deadlocks";
			this.btnShowLocksDeadlocks.Click += new System.EventHandler(this.btnShowLocksDeadlocks_Click);
			// 
			// btnShowTraces
			// 
			this.btnShowTraces.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.btnShowTraces.Image = ((System.Drawing.Image)(resources.GetObject("btnShowTraces.Image")));
			this.btnShowTraces.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnShowTraces.Name = "btnShowTraces";
			this.btnShowTraces.Size = new System.Drawing.Size(43, 22);
			this.btnShowTraces.Text = "Traces";
			this.btnShowTraces.Click += new System.EventHandler(this.btnShowTraces_Click);
			// 
			// btnShowPerfmon
			// 
			this.btnShowPerfmon.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.btnShowPerfmon.Image = ((System.Drawing.Image)(resources.GetObject("btnShowPerfmon.Image")));
			this.btnShowPerfmon.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnShowPerfmon.Name = "btnShowPerfmon";
			this.btnShowPerfmon.Size = new System.Drawing.Size(70, 22);
			this.btnShowPerfmon.Text = "Perfmon csv";
			this.btnShowPerfmon.Click += new System.EventHandler(this.btnShowPerfmon_Click);
			// 
			// cMenuChartToClipboard
			// 
			this.cMenuChartToClipboard.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.chartToClipboardToolStripMenuItem});
			this.cMenuChartToClipboard.Name = "cMenuChartToClipboard";
			this.cMenuChartToClipboard.Size = new System.Drawing.Size(172, 48);
			// 
			// chartToClipboardToolStripMenuItem
			// 
			this.chartToClipboardToolStripMenuItem.Name = "chartToClipboardToolStripMenuItem";
			this.chartToClipboardToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
			this.chartToClipboardToolStripMenuItem.Text = "Chart to clipboard";
			this.chartToClipboardToolStripMenuItem.Click += new System.EventHandler(this.chartToClipboardToolStripMenuItem_Click);
			// 
			// Page3_GridViewCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.toolStrip3);
			this.Controls.Add(this.toolStrip2);
			this.Controls.Add(this.pnlGraph);
			this.Controls.Add(this.toolStrip1);
			this.Name = "Page3_GridViewCtrl";
			this.Size = new System.Drawing.Size(1014, 510);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.toolStrip2.ResumeLayout(false);
			this.toolStrip2.PerformLayout();
			this.toolStrip3.ResumeLayout(false);
			this.toolStrip3.PerformLayout();
			this.cMenuChartToClipboard.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.ToolStripLabel toolStripLabel1;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton btnRefresh;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripDropDownButton menuFilter;
		private System.Windows.Forms.ToolStripMenuItem menuFilterAll;
		private System.Windows.Forms.ToolStripMenuItem menuFilterToday;
		private System.Windows.Forms.ToolStripMenuItem menuFilterLastWeek;
		private System.Windows.Forms.ToolStripMenuItem menuFilterLastMonth;
		private System.Windows.Forms.ToolStripMenuItem menuFilterCustom;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.ToolStripButton btnDeinstall;
		private System.Windows.Forms.ToolStripButton btnClearHistory;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.ToolStripButton btnExportToExcel;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.Panel pnlGraph;
		private System.Windows.Forms.ToolStrip toolStrip2;
		private System.Windows.Forms.ToolStripDropDownButton btnGraphWaits;
		private System.Windows.Forms.ToolStripMenuItem btnGraph100;
		private System.Windows.Forms.ToolStripMenuItem btnGraphStackArea;
		private System.Windows.Forms.ToolStripMenuItem btnGraph3D;
		private System.Windows.Forms.ToolStripButton btnGraphLogicalReads;
		private System.Windows.Forms.ToolStripButton btnGraphPhysicalRW;
		private System.Windows.Forms.ToolStripButton btnGraphCacheHits;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripMenuItem menuFilterSelectDay;
		private System.Windows.Forms.ToolStripButton btnCustomCountersSettings;
		private System.Windows.Forms.ToolStripSplitButton btnGraphCustom;
		private System.Windows.Forms.ToolStripMenuItem btnGraphCustomAll;
		private System.Windows.Forms.ToolStripMenuItem menuFilterYesterday;
		private System.Windows.Forms.ToolStripDropDownButton btnFilterByDuration;
		private System.Windows.Forms.ToolStripMenuItem miShowSaturday;
		private System.Windows.Forms.ToolStripMenuItem miShowSunday;
		private System.Windows.Forms.ToolStripMenuItem miWorkingHours;
		private System.Windows.Forms.ToolStripButton btnPrevDay;
		private System.Windows.Forms.ToolStripButton btnNextDay;
		private System.Windows.Forms.ToolStripButton btnExportToXml;
		private System.Windows.Forms.SaveFileDialog saveFileDialog2;
		private System.Windows.Forms.ToolStripMenuItem btnGraphCustomNone;
		private System.Windows.Forms.ToolStripButton btnPrint;
		private System.Windows.Forms.ToolStripButton btnPageSetup;
		private System.Windows.Forms.ToolStripButton btnGraphSeekTime;
		private System.Windows.Forms.ToolStripButton btnGraphOnline;
		internal System.Windows.Forms.Timer timerGetOnlineStatistics;
		private System.Windows.Forms.ToolStripButton btnSettings;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton btnMemoryAdvisor;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
		private System.Windows.Forms.ToolStrip toolStrip3;
		private System.Windows.Forms.ToolStripLabel toolStripLabel4;
		private System.Windows.Forms.ToolStripComboBox cbActiveDbName;
		private System.Windows.Forms.ToolStripDropDownButton btnGraphDatabases;
		private System.Windows.Forms.ToolStripMenuItem btnGraphDbCPU;
		private System.Windows.Forms.ToolStripMenuItem btnGraphDbPhReads;
		private System.Windows.Forms.ToolStripMenuItem btnGraphDbPhWrites;
		private System.Windows.Forms.ToolStripMenuItem btnGraphDbWaitReads;
		private System.Windows.Forms.ToolStripMenuItem btnGraphDbWaitWrites;
		private System.Windows.Forms.ToolStripLabel toolStripLabel2;
		private System.Windows.Forms.ToolStripDropDownButton btnCompareWith;
		private System.Windows.Forms.ToolStripMenuItem itemCompareWithNone;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
		private System.Windows.Forms.ToolStripLabel toolStripLabel3;
		private System.Windows.Forms.ToolStripButton btnShowLocksDeadlocks;
		private System.Windows.Forms.ToolStripButton btnShowTraces;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
		private System.Windows.Forms.ToolStripMenuItem btnGraphDbWaitRW;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
		private System.Windows.Forms.ToolStripButton btnGraphAnalysis;
		private System.Windows.Forms.ToolStripButton btnGraphQueryStats;
		private System.Windows.Forms.ToolStripButton btnLockScale;
		private System.Windows.Forms.ToolStripButton btnByHours;
		private System.Windows.Forms.ToolStripButton btnPlainView;
		private System.Windows.Forms.ToolStripButton btnShowPerfmon;
		private System.Windows.Forms.ContextMenuStrip cMenuChartToClipboard;
		private System.Windows.Forms.ToolStripMenuItem chartToClipboardToolStripMenuItem;
	}
}
