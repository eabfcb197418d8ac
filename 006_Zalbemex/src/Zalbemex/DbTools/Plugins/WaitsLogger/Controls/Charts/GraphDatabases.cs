/*
 * Charts one per-database measure, fixed at construction, for the top databases, with a spinner
 * that sets how many databases are shown. The count lives in the static DatabasesData.MaxTop,
 * which every instance shares. A change to it calls back the refreshGraph delegate supplied by the
 * owner to redraw.
 */
using System;
using System.Windows.Forms;
using Zalbemex.DbTools.Plugins.WaitsLogger.Data;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts
{
    /// <summary>
    /// One line per database for the chosen field (CPU, physical reads/writes, I/O waits) of the top databases.
    /// </summary>
    public partial class GraphDatabases : ChartControlBase
    {
        public GraphDatabases(MethodInvoker refreshGraph, DataFieldType dataField)
        {
            InitializeComponent();
            InitChart(chart1, toolTip1, "Databases", "");
            _refreshGraph = refreshGraph;
            _dataField = dataField;
            // Loads the spinner from the shared count so each new chart starts at the current
            // setting.
            numTop.Value = DatabasesData.MaxTop;
        }

        public enum DataFieldType
        {
            CPU,
            PhReads,
            PhWrites,
            WaitReads,
            WaitWrites,
            WaitRW
        }

        private MethodInvoker _refreshGraph;
        private DataFieldType _dataField;

        public DataFieldType DataField
        {
            get { return _dataField; }
        }

        public string DataFieldAsString
        {
            get
            {
                switch (_dataField)
                {
                    case DataFieldType.CPU: return "CPU";
                    case DataFieldType.PhReads: return "Physical reads";
                    case DataFieldType.PhWrites: return "Physical writes";
                    case DataFieldType.WaitReads: return "Wait reads, ms";
                    case DataFieldType.WaitWrites: return "Wait writes, ms";
                    // WaitRW falls through to here.
                    default: return "Wait reads/writes, ms";
                }
            }
        }

        private void numTop_ValueChanged(object sender, EventArgs e)
        {
            // Returns on an equal value, so setting the spinner from MaxTop, as the constructor
            // does, starts no redraw.
            if (DatabasesData.MaxTop == (int)numTop.Value) return;
            DatabasesData.MaxTop = (int)numTop.Value;
            _refreshGraph();
        }

        /// <summary>
        /// No thresholds are passed to InitChart, so there is nothing to recolour.
        /// </summary>
        public override void RefreshSmiles()
        {
        }
    }
}
