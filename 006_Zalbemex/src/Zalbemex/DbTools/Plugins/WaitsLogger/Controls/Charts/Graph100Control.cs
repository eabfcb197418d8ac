using System;
using System.Drawing;
using System.Windows.Forms;
using Dundas.Charting.WinControl;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts
{
    /// <summary>
    /// Share of each wait kind (CPU, Locks, Reads, Writes, Network) over time, bound to WaitsData; the button shows the pie of the shares.
    /// </summary>
    public partial class Graph100Control : UserControl, IChartControl
    {
        private TooltipHelperClass _tooltipHelper = new TooltipHelperClass();

        public Graph100Control()
        {
            InitializeComponent();
            // The pie is kept per process; a new chart starts without it.
            SmileHelper.HidePieChart();
        }

        private void chart1_GetToolTipText(object sender, ToolTipEventArgs e)
        {
            if (_tooltipHelper != null)
                _tooltipHelper.GetTooltip(e);
        }

        private void btnShowSmiles_Click(object sender, EventArgs e)
        {
            SmileHelper.ShowHidePieChart(this, btnShowSmiles);
        }

        #region IChartControl Members

        public Chart[] GetCharts()
        {
            return new Chart[] { chart1 };
        }

        public UserControl GetControl()
        {
            return this;
        }

        public void SetAxisYcaptionAdditional(string text)
        {
            chart1.ChartAreas["Default"].AxisY.Title = "Waits, %" + text;
        }

        public string[] ChartNames
        {
            get { return new string[] { "Waits" }; }
        }

        public ValueToSmile[] GetValueToSmiles()
        {
            return new ValueToSmile[0];
        }

        public void RefreshSmiles()
        {
            SmileHelper.RefreshPieChart(this);
        }

        public ToolTip GetTooltipControl()
        {
            return toolTip1;
        }

        public TooltipHelperClass TooltipHelper
        {
            get { return _tooltipHelper; }
            set { _tooltipHelper = value; }
        }

        #endregion
    }
}
