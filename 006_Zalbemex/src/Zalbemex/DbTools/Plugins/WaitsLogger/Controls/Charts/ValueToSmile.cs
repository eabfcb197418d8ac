using System.Drawing;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts
{
    /// <summary>
    /// One labelled level of a chart's Y axis: SmileHelper draws Tooltip in Color beside the chart
    /// and a guide line at Value.
    /// </summary>
    public class ValueToSmile
    {
        private double _value;
        private string _tooltip;
        private Color _color;

        public ValueToSmile(double value, string tooltip, Color color)
        {
            _value = value;
            _tooltip = tooltip;
            _color = color;
        }

        public double Value
        {
            get { return _value; }
        }

        public string Tooltip
        {
            get { return _tooltip; }
        }

        public Color Color
        {
            get { return _color; }
        }
    }
}
