namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts
{
    /// <summary>
    /// Physical reads and writes per second (PhReads, PhWrites), bound to WaitsData.
    /// </summary>
    public partial class GraphPhysicalRW : ChartControlBase
    {
        public GraphPhysicalRW()
        {
            InitializeComponent();
            // Physical I/O rates have no general good or bad level.
            InitChart(chart1, toolTip1, "Physical Reads/Writes", "Physical I/O per sec");
        }
    }
}
