using System.Diagnostics;
using System.Windows.Forms;
using Dundas.Charting.WinControl;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts
{
    /// <summary>
    /// Pie of the wait kinds (a table of Name and Value rows, see SmileHelper.RefreshPieChart) with
    /// up to three advice lines and their links below it.
    /// </summary>
    public partial class GraphCircleControl : UserControl, IChartControl
    {
        private TooltipHelperClass _tooltipHelper = new TooltipHelperClass();

        public GraphCircleControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opens the link part of the text (SmileHelper sets LinkArea to it).
        /// </summary>
        private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            LinkLabel linkLabel = (LinkLabel)sender;
            try
            {
                Process.Start(linkLabel.Text.Substring(linkLabel.LinkArea.Start, linkLabel.LinkArea.Length));
            }
            catch
            {
            }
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
