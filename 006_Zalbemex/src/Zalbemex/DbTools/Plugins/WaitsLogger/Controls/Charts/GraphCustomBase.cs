using Zalbemex.DbTools.Plugins.WaitsLogger.Data;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts
{
    /// <summary>
    /// The chart GraphCustomCounter and GraphAnalysis share: one empty chart that the caller fills
    /// from the custom counters' data, without smiles. Each names its chart.
    /// </summary>
    public partial class GraphCustomBase : ChartControlBase
    {
        public GraphCustomBase()
        {
            InitializeComponent();
            InitChart(chart1, toolTip1, null, "");
            Name = GetType().Name;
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

        public override void RefreshSmiles()
        {
        }
    }
}
