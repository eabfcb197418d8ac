/*
 * Combines four child chart controls into one, lays the visible ones out in two columns, and
 * forwards the chart-control calls to each child. Visibility is set through MaximizeChart,
 * ShowAllCharts or ShowCharts. Each of these ends with PerformLayout, so OnLayout recomputes the
 * bounds from the visible children only. Graphs fixes the child order that GetCharts and
 * ChartNames return.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Dundas.Charting.WinControl;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts
{
    /// <summary>
    /// The four online charts (waits, seek time, physical reads/writes, cache hits) in a grid of two
    /// columns. Hidden charts give their place to the visible ones.
    /// </summary>
    public partial class GraphOnline : ChartControlBase
    {
        public GraphOnline()
        {
            InitializeComponent();
            // Passes no chart of its own, since all the charts belong to the children.
            InitChart(null, toolTip1, null, null);
        }

        /// <summary>
        /// The chart controls in the order of GetCharts and ChartNames.
        /// </summary>
        private IChartControl[] Graphs
        {
            // Builds a new array on each call, in the order every loop below relies on.
            get { return new IChartControl[] { graphStackArea1, graphSeekTime1, graphPhysicalRW1, graphCacheHits1 }; }
        }

        /// <summary>
        /// Shows only the chart control that holds chart.
        /// </summary>
        public void MaximizeChart(Chart chart)
        {
            // Compares by reference against each child's first chart, so a chart that belongs to
            // no child hides them all.
            foreach (IChartControl graph in Graphs)
                graph.GetControl().Visible = graph.GetCharts()[0] == chart;
            PerformLayout();
        }

        public void ShowAllCharts()
        {
            ShowCharts(true, true, true, true);
        }

        public void ShowCharts(bool waits, bool seekTime, bool physicalRW, bool cacheHits)
        {
            graphStackArea1.Visible = waits;
            graphSeekTime1.Visible = seekTime;
            graphPhysicalRW1.Visible = physicalRW;
            graphCacheHits1.Visible = cacheHits;
            PerformLayout();
        }

        /// <summary>
        /// Two columns; a single chart, or the last of an odd number, takes the whole row.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            List<Control> visible = new List<Control>();
            foreach (IChartControl graph in Graphs)
                if (graph.GetControl().Visible)
                    visible.Add(graph.GetControl());
            // With nothing visible, rows would be 0 and the height division would throw.
            if (visible.Count == 0)
                return;
            // Rounds up, so 3 visible charts give 2 rows.
            int rows = (visible.Count + 1) / 2;
            int width = ClientSize.Width / 2;
            int height = ClientSize.Height / rows;
            for (int i = 0; i < visible.Count; i++)
            {
                // For example, with 3 visible charts in 800x500 the bounds are (0,0,400,250), then
                // (400,0,400,250), and the last spans (0,250,800,250).
                bool wholeRow = (i == visible.Count - 1) && (visible.Count % 2 == 1);
                visible[i].SetBounds((i % 2) * width, (i / 2) * height, wholeRow ? ClientSize.Width : width, height);
            }
        }

        #region IChartControl Members

        /// <summary>
        /// Includes hidden children too, taking one chart from each.
        /// </summary>
        public override Chart[] GetCharts()
        {
            List<Chart> charts = new List<Chart>();
            foreach (IChartControl graph in Graphs)
                charts.Add(graph.GetCharts()[0]);
            return charts.ToArray();
        }

        /// <summary>
        /// Hands the text to every child, hidden or not.
        /// </summary>
        public override void SetAxisYcaptionAdditional(string text)
        {
            foreach (IChartControl graph in Graphs)
                graph.SetAxisYcaptionAdditional(text);
        }

        public override string[] ChartNames
        {
            get
            {
                List<string> names = new List<string>();
                foreach (IChartControl graph in Graphs)
                    names.Add(graph.ChartNames[0]);
                return names.ToArray();
            }
        }

        public override void RefreshSmiles()
        {
            foreach (IChartControl graph in Graphs)
                graph.RefreshSmiles();
        }

        public override TooltipHelperClass TooltipHelper
        {
            set
            {
                // Sets its own helper first, then gives the same instance to every child.
                base.TooltipHelper = value;
                foreach (IChartControl graph in Graphs)
                    graph.TooltipHelper = value;
            }
        }

        #endregion
    }
}
