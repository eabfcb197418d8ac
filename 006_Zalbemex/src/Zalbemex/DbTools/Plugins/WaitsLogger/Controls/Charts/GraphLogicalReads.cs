using System;
using System.Drawing;
using System.Windows.Forms;
using Dundas.Charting.WinControl;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts
{
    /// <summary>
    /// Logical reads per second, bound to WaitsData.LgReads.
    /// </summary>
    public partial class GraphLogicalReads : UserControl, IChartControl
    {
        private TooltipHelperClass _tooltipHelper = new TooltipHelperClass();

        public GraphLogicalReads()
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
            chart1.ChartAreas["Default"].AxisY.Title = "Logical reads/sec" + text;
        }

        public string[] ChartNames
        {
            get { return new string[] { "Logical reads" }; }
        }

        public ValueToSmile[] GetValueToSmiles()
        {
            return new ValueToSmile[]
            {
                new ValueToSmile(10000, "Normal", Color.Green),
                new ValueToSmile(50000, "High", Color.Orange),
                new ValueToSmile(200000, "Very high", Color.Red)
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
