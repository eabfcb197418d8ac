/*
 * Builds chart tooltips from the series tooltip text, or its name when that is empty, followed by
 * the date and value of the point under the cursor.
 */
using System;
using Dundas.Charting.WinControl;
using Zalbemex.DbTools.Plugins.WaitsLogger.Data;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts
{
    public class TooltipHelperClass
    {
        /// <summary>
        /// Store minmax/median data for graph
        /// </summary>
        PerfmonData _graphPerfmonData;

        /// <summary>
        /// Store minmax/median data for graph
        /// </summary>
        public PerfmonData GraphPerfmonData
        {
            get { return _graphPerfmonData; }
            set { _graphPerfmonData = value; }
        }

        public void GetTooltip(ToolTipEventArgs e)
        {
            if (e.HitTestResult.Series == null)
                return;

            // A PFM_ series is shown scaled by GraphPerfmonData's coefficient for the rest of its
            // name; a negative coefficient -c means 1/c, so -4 gives 0.25. Any exception leaves
            // the scale at 1.
            double coef = 1;
            try
            {
                if (e.HitTestResult.Series.Name.StartsWith("PFM_"))
                    coef = GraphPerfmonData.GetNormalizeCoeff(e.HitTestResult.Series.Name.Substring("PFM_".Length));
                if (coef < 0)
                    coef = 1 / (-coef);
            }
            catch { }

            e.Text = e.HitTestResult.Series.ToolTip != string.Empty ? e.HitTestResult.Series.ToolTip : e.HitTestResult.Series.Name;
            DataPoint point = e.HitTestResult.Object as DataPoint;
            if (point != null)
            {
                // XValue holds an OLE Automation date, converted back here.
                DateTime time = DateTime.FromOADate(point.XValue);
                double value = point.YValues[0];
                e.Text += Environment.NewLine+"Date: " + time.ToString() + Environment.NewLine+"Value: " + (value * coef).ToString();
            }
        }
    }
}
