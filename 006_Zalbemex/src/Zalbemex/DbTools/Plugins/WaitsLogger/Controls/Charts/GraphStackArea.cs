using System.Drawing;
using System.Windows.Forms;
using Dundas.Charting.WinControl;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts
{
    /// <summary>
    /// Waits per second (CPU, Locks, Reads, Writes, Network) stacked over time, bound to WaitsData.
    /// </summary>
    public partial class GraphStackArea : UserControl, IChartControl
    {
        private TooltipHelperClass _tooltipHelper = new TooltipHelperClass();

        public GraphStackArea()
        {
            InitializeComponent();
        }

        private void chart1_GetToolTipText(object sender, ToolTipEventArgs e)
        {
            if (_tooltipHelper != null)
                _tooltipHelper.GetTooltip(e);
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
            chart1.ChartAreas["Default"].AxisY.Title = "Waits, ms/sec" + text;
        }

        public string[] ChartNames
        {
            get { return new string[] { "Waits" }; }
        }

        /// <summary>
        /// Waits in ms per second: 1000 means one session waiting all the time.
        /// </summary>
        public ValueToSmile[] GetValueToSmiles()
        {
            return new ValueToSmile[]
            {
                new ValueToSmile(1000, "Normal", Color.Green),
                new ValueToSmile(5000, "High", Color.Orange),
                new ValueToSmile(20000, "Very high", Color.Red)
            };
        }

        public void RefreshSmiles()
        {
            SmileHelper.RefreshSmiles(this);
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
