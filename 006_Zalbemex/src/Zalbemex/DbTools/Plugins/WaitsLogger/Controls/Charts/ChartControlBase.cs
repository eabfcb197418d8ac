using System.Windows.Forms;
using Dundas.Charting.WinControl;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts
{
    /// <summary>
    /// The IChartControl part the chart controls share. Each calls InitChart after
    /// InitializeComponent with its chart, tooltip, name, Y axis caption and smile levels; its
    /// designer wires chart1_GetToolTipText. RefreshSmiles redraws the smiles unless overridden.
    /// </summary>
    public class ChartControlBase : UserControl, IChartControl
    {
        private TooltipHelperClass _tooltipHelper = new TooltipHelperClass();
        private Chart _chart;
        private ToolTip _toolTip;
        private string _chartName;
        private string _axisYcaption;
        private ValueToSmile[] _valueToSmiles;

        /// <summary>
        /// A null axisYcaption leaves the Y axis title as it is.
        /// </summary>
        protected void InitChart(Chart chart, ToolTip toolTip, string chartName, string axisYcaption, params ValueToSmile[] valueToSmiles)
        {
            _chart = chart;
            _toolTip = toolTip;
            _chartName = chartName;
            _axisYcaption = axisYcaption;
            _valueToSmiles = valueToSmiles;
        }

        protected void chart1_GetToolTipText(object sender, ToolTipEventArgs e)
        {
            if (_tooltipHelper != null)
                _tooltipHelper.GetTooltip(e);
        }

        #region IChartControl Members

        public virtual Chart[] GetCharts()
        {
            return new Chart[] { _chart };
        }

        public UserControl GetControl()
        {
            return this;
        }

        public virtual void SetAxisYcaptionAdditional(string text)
        {
            if (_axisYcaption != null)
                _chart.ChartAreas["Default"].AxisY.Title = _axisYcaption + text;
        }

        public virtual string[] ChartNames
        {
            get { return new string[] { _chartName }; }
        }

        public ValueToSmile[] GetValueToSmiles()
        {
            return (ValueToSmile[])_valueToSmiles.Clone();
        }

        public virtual void RefreshSmiles()
        {
            SmileHelper.RefreshSmiles(this);
        }

        public ToolTip GetTooltipControl()
        {
            return _toolTip;
        }

        public virtual TooltipHelperClass TooltipHelper
        {
            get { return _tooltipHelper; }
            set { _tooltipHelper = value; }
        }

        #endregion
    }
}
