using System;
using System.Drawing;
using System.Windows.Forms;
using Dundas.Charting.WinControl;
using Zalbemex.DbTools.Plugins.WaitsLogger.Data;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts
{
    /// <summary>
    /// One line per database for the chosen field (CPU, physical reads/writes, I/O waits) of the top databases.
    /// </summary>
    public partial class GraphDatabases : UserControl, IChartControl
    {
        private TooltipHelperClass _tooltipHelper = new TooltipHelperClass();

        public GraphDatabases(MethodInvoker refreshGraph, DataFieldType dataField)
        {
            InitializeComponent();
            _refreshGraph = refreshGraph;
            _dataField = dataField;
            numTop.Value = DatabasesData.MaxTop;
        }

        private void chart1_GetToolTipText(object sender, ToolTipEventArgs e)
        {
            if (_tooltipHelper != null)
                _tooltipHelper.GetTooltip(e);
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
                    default: return "Wait reads/writes, ms";
                }
            }
        }

        private void numTop_ValueChanged(object sender, EventArgs e)
        {
            if (DatabasesData.MaxTop == (int)numTop.Value) return;
            DatabasesData.MaxTop = (int)numTop.Value;
            _refreshGraph();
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
            get { return new string[] { "Databases" }; }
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
