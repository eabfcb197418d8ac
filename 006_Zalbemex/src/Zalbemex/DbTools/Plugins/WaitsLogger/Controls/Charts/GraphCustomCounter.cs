namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts
{
    /// <summary>
    /// The custom counters shown on the chart, one line each.
    /// </summary>
    public class GraphCustomCounter : GraphCustomBase
    {
        public override string[] ChartNames
        {
            get { return new string[] { "Custom counters" }; }
        }
    }
}
