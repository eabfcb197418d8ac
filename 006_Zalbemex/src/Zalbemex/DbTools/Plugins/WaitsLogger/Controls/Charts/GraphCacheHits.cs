using System.Drawing;
using System.Windows.Forms;
using Dundas.Charting.WinControl;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts
{
    /// <summary>
    /// Logical reads per physical read (CacheHit), bound to WaitsData.
    /// </summary>
    public partial class GraphCacheHits : UserControl, IChartControl
    {
        private TooltipHelperClass _tooltipHelper = new TooltipHelperClass();

        public GraphCacheHits()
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
            chart1.ChartAreas["Default"].AxisY.Title = "Logical / physical reads" + text;
        }

        public string[] ChartNames
        {
            get { return new string[] { "Cache Hits" }; }
        }

        /// <summary>
        /// The ratio has no general good or bad level.
        /// </summary>
        public ValueToSmile[] GetValueToSmiles()
        {
            return new ValueToSmile[0];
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
