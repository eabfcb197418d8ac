/*
 * Plots logical reads per second as a steel-blue area series. It hands InitChart three
 * ValueToSmile levels, at 10000, 50000 and 200000, labelled Normal, High and Very high.
 */
using System.Drawing;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts
{
    /// <summary>
    /// Logical reads per second, bound to WaitsData.LgReads.
    /// </summary>
    public partial class GraphLogicalReads : ChartControlBase
    {
        public GraphLogicalReads()
        {
            InitializeComponent();
            InitChart(chart1, toolTip1, "Logical reads", "Logical reads/sec",
                new ValueToSmile(10000, "Normal", Color.Green),
                new ValueToSmile(50000, "High", Color.Orange),
                new ValueToSmile(200000, "Very high", Color.Red));
        }
    }
}
