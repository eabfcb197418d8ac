/*
 * Fills a chart tooltip with the series tooltip, or its name, plus the date and value of the data
 * point under the cursor. For series named with the PFM_ prefix, the value is scaled back by the
 * PerfmonData normalization coefficient for that column.
 */
using System;
using Dundas.Charting.WinControl;
using Zalbemex.DbTools.Plugins.WaitsLogger.Data;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts
{
  public class TooltipHelperClass
  {
    private PerfmonData _graphPerfmonData;
    public PerfmonData GraphPerfmonData
    {
      get { return _graphPerfmonData; }
      set { _graphPerfmonData = value; }
    }

    /// <summary>
    /// When the default tooltip created, you have to set the date of measuring 
    /// if your data set has some date range
    /// </summary>
    public void GetTooltip(ToolTipEventArgs e)
    {
      double coeff = 1; 
      if (e.HitTestResult.Series == null) return;
      try
      {
        if (e.HitTestResult.Series.Name.StartsWith("PFM_"))
        {
          coeff = GraphPerfmonData.GetNormalizeCoeff(e.HitTestResult.Series.Name.Substring("PFM_".Length));
        }
        // A negative coefficient means the column was multiplied by its absolute value, so the
        // inverse undoes it: -100 gives 0.01.
        if (coeff < 0)
        {
          coeff = 1/-coeff;
        }
      }
      catch
      {
      }

      e.Text = e.HitTestResult.Series.ToolTip != String.Empty ? e.HitTestResult.Series.ToolTip : e.HitTestResult.Series.Name;
      var dataPoint = e.HitTestResult.Object as DataPoint;
      if (dataPoint != null)
      {
        // XValue holds an OLE Automation date.
        var dt=DateTime.FromOADate(dataPoint.XValue);
        var val = dataPoint.YValues[0];
        e.Text += Environment.NewLine + "Date: " + dt +
                    Environment.NewLine + "Value: " + (val*coeff);
      }
    }

  }
}
