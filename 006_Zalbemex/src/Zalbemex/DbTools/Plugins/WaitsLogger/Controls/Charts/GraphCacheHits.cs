namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts
{
    /// <summary>
    /// Logical reads per physical read (CacheHit), bound to WaitsData.
    /// </summary>
    public partial class GraphCacheHits : ChartControlBase
    {
        public GraphCacheHits()
        {
            InitializeComponent();
            // The ratio has no general good or bad level.
            InitChart(chart1, toolTip1, "Cache Hits", "Logical / physical reads");
        }
    }
}
