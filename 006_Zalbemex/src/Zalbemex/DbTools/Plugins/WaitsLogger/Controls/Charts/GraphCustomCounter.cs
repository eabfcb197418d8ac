using System;
using System.Drawing;
using System.Windows.Forms;
using Dundas.Charting.WinControl;
using Zalbemex.DbTools.Plugins.WaitsLogger.Data;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts
{
    /// <summary>
    /// The custom counters shown on the chart, one line each.
    /// </summary>
    public partial class GraphCustomCounter : UserControl, IChartControl
    {
        private TooltipHelperClass _tooltipHelper = new TooltipHelperClass();

        public GraphCustomCounter()
        {
            InitializeComponent();
        }

        private void chart1_GetToolTipText(object sender, ToolTipEventArgs e)
        {
            if (_tooltipHelper != null)
                _tooltipHelper.GetTooltip(e);
        }

        private CustomData _graphCustomData;

        /// <summary>
        /// The custom counters' data the chart is bound to.
        /// </summary>
        internal CustomData GraphCustomData
        {
            get { return _graphCustomData; }
            set { _graphCustomData = value; }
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
            chart1.ChartAreas["Default"].AxisY.Title = "" + text;
        }

        public string[] ChartNames
        {
            get { return new string[] { "Custom counters" }; }
        }

        public ValueToSmile[] GetValueToSmiles()
        {
            return new ValueToSmile[0];
        }

        public void RefreshSmiles()
        {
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
