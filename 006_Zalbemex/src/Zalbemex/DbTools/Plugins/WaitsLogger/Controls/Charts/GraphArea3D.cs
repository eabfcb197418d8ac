using System.Drawing;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts
{
    /// <summary>
    /// Each wait kind (CPU, Locks, Reads, Writes, Network) per second as its own area, bound to WaitsData.
    /// </summary>
    public partial class GraphArea3D : ChartControlBase
    {
        public GraphArea3D()
        {
            InitializeComponent();
            InitChart(chart1, toolTip1, "Waits", "Waits, ms/sec",
                new ValueToSmile(1000, "Normal", Color.Green),
                new ValueToSmile(5000, "High", Color.Orange),
                new ValueToSmile(20000, "Very high", Color.Red));
        }
    }
}
