using System.Drawing;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts
{
    /// <summary>
    /// Waits per second (CPU, Locks, Reads, Writes, Network) stacked over time, bound to WaitsData.
    /// </summary>
    public partial class GraphStackArea : ChartControlBase
    {
        public GraphStackArea()
        {
            InitializeComponent();
            // Waits in ms per second: 1000 means one session waiting all the time.
            InitChart(chart1, toolTip1, "Waits", "Waits, ms/sec",
                new ValueToSmile(1000, "Normal", Color.Green),
                new ValueToSmile(5000, "High", Color.Orange),
                new ValueToSmile(20000, "Very high", Color.Red));
        }
    }
}
