using System.Diagnostics;
using System.Windows.Forms;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts
{
    /// <summary>
    /// Pie of the wait kinds (a table of Name and Value rows, see SmileHelper.RefreshPieChart) with
    /// up to three advice lines and their links below it.
    /// </summary>
    public partial class GraphCircleControl : ChartControlBase
    {
        public GraphCircleControl()
        {
            InitializeComponent();
            InitChart(chart1, toolTip1, "Waits", null);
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

        public override void RefreshSmiles()
        {
        }
    }
}
