using System.Drawing;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts
{
    /// <summary>
    /// Average time of one physical read and of one physical write (SeekReads, SeekWrites), bound to WaitsData.
    /// </summary>
    public partial class GraphSeekTime : ChartControlBase
    {
        public GraphSeekTime()
        {
            InitializeComponent();
            // Milliseconds per physical I/O: below 10 is good, above 20 the disks are slow.
            InitChart(chart1, toolTip1, "Seek Time", "Seek time, ms",
                new ValueToSmile(10, "Good", Color.Green),
                new ValueToSmile(20, "Slow", Color.Orange),
                new ValueToSmile(50, "Very slow", Color.Red));
        }
    }
}
