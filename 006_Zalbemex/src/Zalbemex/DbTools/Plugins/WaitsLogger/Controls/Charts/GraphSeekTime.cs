using System.Drawing;
using System.Windows.Forms;
using Dundas.Charting.WinControl;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts
{
    /// <summary>
    /// Average time of one physical read and of one physical write (SeekReads, SeekWrites), bound to WaitsData.
    /// </summary>
    public partial class GraphSeekTime : UserControl, IChartControl
    {
        private TooltipHelperClass _tooltipHelper = new TooltipHelperClass();

        public GraphSeekTime()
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
            chart1.ChartAreas["Default"].AxisY.Title = "Seek time, ms" + text;
        }

        public string[] ChartNames
        {
            get { return new string[] { "Seek Time" }; }
        }

        /// <summary>
        /// Milliseconds per physical I/O: below 10 is good, above 20 the disks are slow.
        /// </summary>
        public ValueToSmile[] GetValueToSmiles()
        {
            return new ValueToSmile[]
            {
                new ValueToSmile(10, "Good", Color.Green),
                new ValueToSmile(20, "Slow", Color.Orange),
                new ValueToSmile(50, "Very slow", Color.Red)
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
