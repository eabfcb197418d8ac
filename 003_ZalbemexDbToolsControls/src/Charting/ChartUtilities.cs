/*
 * In a remote desktop session, removes background gradients from the chart and each chart area and
 * drops its border skin. Any exception is swallowed, so settings already applied stay.
 */
using Dundas.Charting.WinControl;
using Zalbemex.DbTools.Controls.SplashControls;

namespace Zalbemex.DbTools.Controls.Charting
{
  public class ChartUtilities
  {

    public static void InitChart(Chart chart)
    {
      try
      {
        if (SplashScreen.IsRemoteDesktop())
        {
          chart.BackGradientType = GradientType.None;
          chart.BorderSkin.SkinStyle = BorderSkinStyle.None;
          for (int chartAreaIdx = 0; chartAreaIdx < chart.ChartAreas.Count; chartAreaIdx++)
          {
            chart.ChartAreas[chartAreaIdx].BackGradientType = GradientType.None;
          }

        }
      }
      catch
      {
      }
    }
  }
}
