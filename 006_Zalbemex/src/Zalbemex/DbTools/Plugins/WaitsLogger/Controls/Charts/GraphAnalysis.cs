namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts
{
    /// <summary>
    /// Scalability analysis: one counter against another as points, with the linear and quadratic fits.
    /// </summary>
    public class GraphAnalysis : GraphCustomBase
    {
        public override string[] ChartNames
        {
            get { return new string[] { "Scalability analysis" }; }
        }
    }
}
