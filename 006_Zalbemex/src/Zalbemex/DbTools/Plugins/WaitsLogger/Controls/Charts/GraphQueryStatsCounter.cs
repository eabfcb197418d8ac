/*
 * Charts the top queries for a statistic picked in a combo box, with a spinner for how many
 * queries and a switch for a logarithmic Y axis. The picked column and the count live in static
 * members of QueryStatDataCollection, and each change calls the owner's refreshGraph delegate.
 * Double-clicking a query's line asks the getWholeQuery delegate for its text and shows it in a
 * HintForm.
 */
using System;
using System.Windows.Forms;
using Dundas.Charting.WinControl;
using Zalbemex.DbTools.Plugins.WaitsLogger.Data;
using Zalbemex.DbTools.Plugins.WaitsLogger.Forms;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts
{
    /// <summary>
    /// The top queries by the chosen statistic, one line each; double-clicking a line shows the whole query.
    /// </summary>
    public partial class GraphQueryStatsCounter : ChartControlBase
    {
        public GraphQueryStatsCounter(MethodInvoker refreshGraph, GetQueryStatWholeQueryInvoker getWholeQuery)
        {
            InitializeComponent();
            InitChart(chart1, toolTip1, "Query statistics", "");
            _refreshGraph = refreshGraph;
            _getWholeQuery = getWholeQuery;
            // Must lie within the spinner's range, Minimum 1 and the default Maximum of 100, or
            // setting Value throws.
            numTop.Value = QueryStatDataCollection.MaxTop;
            foreach (QueryStatDataCollection.DataColumnObject column in QueryStatDataCollection.DataColumnList)
            {
                cbColumn.Items.Add(column);
                if (column.Column == QueryStatDataCollection.CurrentColumn)
                    cbColumn.SelectedItem = column;
            }
            // Set only after the spinner and combo are loaded, so the change handlers ignore those
            // setup changes.
            _initialized = true;
            chart1.MouseDoubleClick += new MouseEventHandler(chart1_MouseDoubleClick);
        }

        /// <summary>
        /// Returns a query's full text for its id. An empty result makes the double-click show the
        /// series tooltip instead.
        /// </summary>
        public delegate string GetQueryStatWholeQueryInvoker(string queryID);

        private MethodInvoker _refreshGraph;
        private GetQueryStatWholeQueryInvoker _getWholeQuery;
        private bool _initialized = false;

        private void cbColumn_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_initialized) return;
            QueryStatDataCollection.CurrentColumn = ((QueryStatDataCollection.DataColumnObject)cbColumn.SelectedItem).Column;
            _refreshGraph();
        }

        private void numTop_ValueChanged(object sender, EventArgs e)
        {
            if (!_initialized) return;
            QueryStatDataCollection.MaxTop = (int)numTop.Value;
            _refreshGraph();
        }

        private void cbLogarithmic_CheckedChanged(object sender, EventArgs e)
        {
            chart1.ChartAreas["Default"].AxisY.Logarithmic = cbLogarithmic.Checked;
            _refreshGraph();
        }

        /// <summary>
        /// Each series is named by its query id; "Others" has no query.
        /// </summary>
        private void chart1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            HitTestResult result = chart1.HitTest(e.X, e.Y);
            // A click that hits no series gives a null Series.
            if (result.Series == null || result.Series.Name == QueryStatDataCollection.COLUMN_OTHERS)
                return;
            string text = _getWholeQuery(result.Series.Name);
            HintForm form = new HintForm("Query", text.Length > 0 ? text : result.Series.ToolTip);
            form.ShowDialog();
        }

        public override void RefreshSmiles()
        {
        }
    }
}
