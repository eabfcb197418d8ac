/*
 * Contract for a chart-hosting user control, exposing its Chart objects, chart names, tooltip
 * control and helper, ValueToSmile items, a setter for an extra Y-axis caption, and a refresh
 * call.
 */
using System.Windows.Forms;

using Dundas.Charting.WinControl;

using Zalbemex.DbTools.Controls.Charts;


namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts
{
    public interface IChartControl
    {
        Chart[] GetCharts();
        UserControl GetControl();
        void SetAxisYcaptionAdditional(string text);
        string[] ChartNames { get; }
        ValueToSmile[] GetValueToSmiles();
        void RefreshSmiles();
        ToolTip GetTooltipControl();
        TooltipHelperClass TooltipHelper { get; set; }
    }
}
