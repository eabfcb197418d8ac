/*
 * Wraps a single GraphOnline docked to fill, and implements IChartControl by passing each member
 * straight to it. GetControl is the exception: it returns the wrapper, so callers place this
 * control rather than the inner one.
 */
using System.Windows.Forms;
using Dundas.Charting.WinControl;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts
{
    /// <summary>
    /// The live view of a connected server: the online charts of the waits, refreshed by the
    /// statistics timer of Page3_GridViewCtrl.
    /// </summary>
    public partial class GraphOnlineCircle : UserControl, IChartControl
    {
        private Plugin _plugin;

        public GraphOnlineCircle(Plugin plugin)
        {
            InitializeComponent();
            _plugin = plugin;
        }

        #region IChartControl Members

        public Chart[] GetCharts()
        {
            return graphOnline1.GetCharts();
        }

        public UserControl GetControl()
        {
            return this;
        }

        public void SetAxisYcaptionAdditional(string text)
        {
            graphOnline1.SetAxisYcaptionAdditional(text);
        }

        public string[] ChartNames
        {
            get { return graphOnline1.ChartNames; }
        }

        /// <summary>
        /// The inner control has no override of its own here, so these levels come from its base,
        /// ChartControlBase.
        /// </summary>
        public ValueToSmile[] GetValueToSmiles()
        {
            return graphOnline1.GetValueToSmiles();
        }

        public void RefreshSmiles()
        {
            graphOnline1.RefreshSmiles();
        }

        public ToolTip GetTooltipControl()
        {
            return graphOnline1.GetTooltipControl();
        }

        /// <summary>
        /// Both accessors go to the inner control, so the wrapper keeps no helper of its own.
        /// </summary>
        public TooltipHelperClass TooltipHelper
        {
            get { return graphOnline1.TooltipHelper; }
            set { graphOnline1.TooltipHelper = value; }
        }

        #endregion
    }
}
