using System;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts
{
    /// <summary>
    /// Share of each wait kind (CPU, Locks, Reads, Writes, Network) over time, bound to WaitsData; the button shows the pie of the shares.
    /// </summary>
    public partial class Graph100Control : ChartControlBase
    {
        public Graph100Control()
        {
            InitializeComponent();
            InitChart(chart1, toolTip1, "Waits", "Waits, %");
            // The pie is kept per process; a new chart starts without it.
            SmileHelper.HidePieChart();
        }

        private void btnShowSmiles_Click(object sender, EventArgs e)
        {
            SmileHelper.ShowHidePieChart(this, btnShowSmiles);
        }

        public override void RefreshSmiles()
        {
            SmileHelper.RefreshPieChart(this);
        }
    }
}
