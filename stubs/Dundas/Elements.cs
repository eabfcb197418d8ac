// Stand-in for the Dundas chart library (Dundas.Charting.WinControl), which no registry serves:
// the chart elements (areas, axes, series, data points, titles, legends) and their collections.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;

namespace Dundas.Charting.WinControl
{
    /// <summary>Base of every element: knows the chart it belongs to, so a change repaints it.</summary>
    public abstract class ChartElement
    {
        internal Chart chart;
        internal ChartElement parent;

        internal Chart Owner { get { return chart ?? (parent != null ? parent.Owner : null); } }

        internal void Changed()
        {
            Chart c = Owner;
            if (c != null) c.ElementChanged();
        }
    }

    public abstract class ChartNamedElement : ChartElement
    {
        private string name = "";

        public virtual string Name
        {
            get { return name; }
            set { name = value ?? ""; Changed(); }
        }

        public override string ToString() { return Name; }
    }

    /// <summary>A collection reachable by index or by element name.</summary>
    public class ChartNamedElementCollection<T> : Collection<T> where T : ChartNamedElement
    {
        internal readonly Chart chart;
        private readonly string prefix;

        internal ChartNamedElementCollection(Chart chart, string prefix)
        {
            this.chart = chart;
            this.prefix = prefix;
        }

        public T this[string name]
        {
            get
            {
                int i = GetIndex(name);
                if (i < 0) throw new ArgumentException(prefix + " '" + name + "' does not exist in the collection.");
                return this[i];
            }
        }

        public int GetIndex(string name)
        {
            for (int i = 0; i < Count; i++)
                if (this[i].Name == name) return i;
            return -1;
        }

        protected override void InsertItem(int index, T item)
        {
            if (item == null) throw new ArgumentNullException("item");
            if (item.Name == "")
            {
                int n = Count + 1;
                while (GetIndex(prefix + n) >= 0) n++;
                item.Name = prefix + n;
            }
            item.chart = chart;
            base.InsertItem(index, item);
            chart.ElementChanged();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            chart.ElementChanged();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            chart.ElementChanged();
        }
    }

    public class ChartAreaCollection : ChartNamedElementCollection<ChartArea>
    {
        internal ChartAreaCollection(Chart chart) : base(chart, "ChartArea") { }
        public ChartArea Add(string name) { ChartArea a = new ChartArea(name); Add(a); return a; }
    }

    public class SeriesCollection : ChartNamedElementCollection<Series>
    {
        internal SeriesCollection(Chart chart) : base(chart, "Series") { }
        public Series Add(string name) { Series s = new Series(name); Add(s); return s; }
    }

    public class TitleCollection : ChartNamedElementCollection<Title>
    {
        internal TitleCollection(Chart chart) : base(chart, "Title") { }
        public Title Add(string text) { Title t = new Title(text); Add(t); return t; }
    }

    public class LegendCollection : ChartNamedElementCollection<Legend>
    {
        internal LegendCollection(Chart chart) : base(chart, "Legend") { }
        public Legend Add(string name) { Legend l = new Legend(name); Add(l); return l; }
    }

    public class Title : ChartNamedElement
    {
        private string text = "";
        private Docking docking = Docking.Top;
        private Font font = new Font("Microsoft Sans Serif", 8f);

        public Title() { }
        public Title(string text) { Text = text; }
        public Title(string text, Docking docking) : this(text) { this.docking = docking; }
        public Title(string text, Docking docking, Font font, Color color) : this(text, docking)
        {
            this.font = font;
            Color = color;
        }

        public string Text { get { return text; } set { text = value ?? ""; Changed(); } }
        public Docking Docking { get { return docking; } set { docking = value; Changed(); } }
        public Font Font { get { return font; } set { font = value; Changed(); } }
        public Color Color { get; set; } = Color.Black;
        public Color BackColor { get; set; } = Color.Empty;
        public ContentAlignment Alignment { get; set; } = ContentAlignment.MiddleCenter;
        public bool Visible { get; set; } = true;
    }

    public class Legend : ChartNamedElement
    {
        private bool enabled = true;
        private LegendDocking docking = LegendDocking.Right;

        public Legend() { }
        public Legend(string name) { Name = name; }

        public bool Enabled { get { return enabled; } set { enabled = value; Changed(); } }
        public LegendDocking Docking { get { return docking; } set { docking = value; Changed(); } }
        public StringAlignment Alignment { get; set; } = StringAlignment.Near;
        public Color BackColor { get; set; } = Color.White;
        public Color BorderColor { get; set; } = Color.Empty;
        public Font Font { get; set; } = new Font("Microsoft Sans Serif", 8f);
        public Color FontColor { get; set; } = Color.Black;
    }

    public class BorderSkin : ChartElement
    {
        public BorderSkinStyle SkinStyle { get; set; } = BorderSkinStyle.None;
        public Color FrameBackColor { get; set; } = Color.Gray;
        public Color PageColor { get; set; } = Color.White;
    }

    public class LabelStyle : ChartElement
    {
        private string format = "";

        public string Format { get { return format; } set { format = value ?? ""; Changed(); } }
        public Font Font { get; set; } = new Font("Microsoft Sans Serif", 8f);
        public Color FontColor { get; set; } = Color.Black;
        public bool Enabled { get; set; } = true;
    }

    public class Grid : ChartElement
    {
        public bool Enabled { get; set; } = true;
        public Color LineColor { get; set; } = Color.Silver;
        public int LineWidth { get; set; } = 1;
        public ChartDashStyle LineStyle { get; set; } = ChartDashStyle.Solid;
    }

    public class Area3DStyle : ChartElement
    {
        public bool Enable3D { get; set; }
        public int XAngle { get; set; } = 30;
        public int YAngle { get; set; } = 30;
        public int Perspective { get; set; }
    }

    public class Axis : ChartElement
    {
        internal readonly int kind; // 0 X, 1 Y, 2 X2, 3 Y2
        private double minimum = double.NaN, maximum = double.NaN;

        // Scale of the last layout: the value range, its pixel span and the labels drawn.
        internal bool laidOut, visible, isDate;
        internal double viewMin, viewMax;
        internal float pixMin, pixMax;
        internal List<KeyValuePair<double, string>> labels = new List<KeyValuePair<double, string>>();

        internal Axis(ChartArea area, int kind)
        {
            parent = area;
            this.kind = kind;
            LabelStyle = new LabelStyle { parent = this };
            MajorGrid = new Grid { parent = this, Enabled = kind < 2 };
        }

        internal bool IsX { get { return kind == 0 || kind == 2; } }
        internal ChartArea Area { get { return (ChartArea)parent; } }
        internal double SetMinimum { get { return minimum; } }
        internal double SetMaximum { get { return maximum; } }

        /// <summary>The set minimum, or the one computed from the data when none is set (NaN).</summary>
        public double Minimum
        {
            get { Ensure(); return laidOut ? viewMin : minimum; }
            set { minimum = value; Changed(); }
        }

        public double Maximum
        {
            get { Ensure(); return laidOut ? viewMax : maximum; }
            set { maximum = value; Changed(); }
        }

        private AxisEnabled enabled = AxisEnabled.Auto;
        private bool logarithmic;
        private string title = "";
        private double interval;

        public AxisEnabled Enabled { get { return enabled; } set { enabled = value; Changed(); } }
        public bool Logarithmic { get { return logarithmic; } set { logarithmic = value; Changed(); } }
        public double LogarithmBase { get; set; } = 10;
        public string Title { get { return title; } set { title = value ?? ""; Changed(); } }
        public Font TitleFont { get; set; } = new Font("Microsoft Sans Serif", 8f);
        public Color TitleColor { get; set; } = Color.Black;
        public LabelStyle LabelStyle { get; private set; }
        public Grid MajorGrid { get; private set; }
        public double Interval { get { return interval; } set { interval = value; Changed(); } }
        public DateTimeIntervalType IntervalType { get; set; } = DateTimeIntervalType.Auto;
        public IntervalAutoMode IntervalAutoMode { get; set; } = IntervalAutoMode.FixedCount;
        public bool LabelsAutoFit { get; set; } = true;
        public LabelsAutoFitStyle LabelsAutoFitStyle { get; set; } =
            LabelsAutoFitStyle.IncreaseFont | LabelsAutoFitStyle.DecreaseFont | LabelsAutoFitStyle.WordWrap;
        public Color LineColor { get; set; } = Color.Black;
        public int LineWidth { get; set; } = 1;
        public bool Margin { get; set; } = true;
        public bool StartFromZero { get; set; } = true;

        private void Ensure()
        {
            Chart c = Owner;
            if (c != null) c.EnsureLayout();
        }

        internal double Transform(double v)
        {
            if (!logarithmic) return v;
            return v > 0 ? Math.Log(v, LogarithmBase) : double.NegativeInfinity;
        }

        internal double Pixel(double v)
        {
            double a = Transform(viewMin), b = Transform(viewMax);
            double p = pixMin + (Transform(v) - a) / (b - a) * (pixMax - pixMin);
            return double.IsNaN(p) ? pixMin : Math.Max(-100000, Math.Min(100000, p));
        }

        internal float ToPixel(double v) { return (float)Pixel(v); }

        /// <summary>Pixel (chart client coordinates) where the value lies, from the drawn layout.</summary>
        public double ValueToPixelPosition(double axisValue)
        {
            Ensure();
            if (!laidOut) throw new InvalidOperationException("The axis has not been laid out yet.");
            return Pixel(axisValue);
        }

        public double PixelPositionToValue(double position)
        {
            Ensure();
            if (!laidOut) throw new InvalidOperationException("The axis has not been laid out yet.");
            double a = Transform(viewMin), b = Transform(viewMax);
            double v = a + (position - pixMin) / (pixMax - pixMin) * (b - a);
            return logarithmic ? Math.Pow(LogarithmBase, v) : v;
        }
    }

    public class ChartArea : ChartNamedElement
    {
        internal RectangleF plotRect, areaRect;

        public ChartArea()
        {
            AxisX = new Axis(this, 0);
            AxisY = new Axis(this, 1);
            AxisX2 = new Axis(this, 2);
            AxisY2 = new Axis(this, 3);
            Area3DStyle = new Area3DStyle { parent = this };
        }

        public ChartArea(string name) : this() { Name = name; }

        public Axis AxisX { get; private set; }
        public Axis AxisY { get; private set; }
        public Axis AxisX2 { get; private set; }
        public Axis AxisY2 { get; private set; }
        internal Axis[] Axes { get { return new[] { AxisX, AxisY, AxisX2, AxisY2 }; } }
        public Area3DStyle Area3DStyle { get; private set; }
        public Color BackColor { get; set; } = Color.Empty;
        public GradientType BackGradientType { get; set; } = GradientType.None;
        public Color BackGradientEndColor { get; set; } = Color.White;
        public Color BorderColor { get; set; } = Color.Black;
        public ChartDashStyle BorderStyle { get; set; } = ChartDashStyle.NotSet;
        public int BorderWidth { get; set; } = 1;
        public int ShadowOffset { get; set; }
        public bool Visible { get; set; } = true;
    }

    public class DataPoint : ChartElement
    {
        private double xValue;
        private double[] yValues = { 0 };

        public DataPoint() { }
        public DataPoint(double xValue, double yValue) { this.xValue = xValue; yValues = new[] { yValue }; }

        public double XValue { get { return xValue; } set { xValue = value; Changed(); } }
        public double[] YValues { get { return yValues; } set { yValues = value ?? new double[] { 0 }; Changed(); } }
        public Color Color { get; set; } = Color.Empty;
        public string ToolTip { get; set; } = "";
        public string AxisLabel { get; set; } = "";
        public string LegendText { get; set; } = "";
        public bool Empty { get; set; }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        private readonly Series series;

        internal DataPointCollection(Series series) { this.series = series; }

        /// <summary>Adds a point; a DateTime X is stored as an OLE Automation date, a string X as the axis label.</summary>
        public int AddXY(object xValue, params object[] yValue)
        {
            DataPoint p = new DataPoint();
            bool empty;
            string label;
            bool date;
            p.XValue = ConvertValue(xValue, out empty, out label, out date);
            if (date && series.XValueType == ChartValueTypes.Auto) series.XValueType = ChartValueTypes.DateTime;
            if (label != null) p.AxisLabel = label;
            SetY(p, yValue);
            Add(p);
            return Count - 1;
        }

        public int AddY(params object[] yValue)
        {
            DataPoint p = new DataPoint();
            SetY(p, yValue);
            Add(p);
            return Count - 1;
        }

        private void SetY(DataPoint p, object[] yValue)
        {
            if (yValue == null || yValue.Length == 0) yValue = new object[] { null };
            double[] ys = new double[yValue.Length];
            for (int i = 0; i < ys.Length; i++)
            {
                bool empty, date;
                string label;
                ys[i] = ConvertValue(yValue[i], out empty, out label, out date);
                if (empty) p.Empty = true;
                if (date && i == 0 && series.YValueType == ChartValueTypes.Auto) series.YValueType = ChartValueTypes.DateTime;
            }
            p.YValues = ys;
        }

        internal static double ConvertValue(object value, out bool empty, out string label, out bool date)
        {
            empty = false;
            label = null;
            date = false;
            if (value == null || value is DBNull)
            {
                empty = true;
                return 0;
            }
            if (value is DateTime)
            {
                date = true;
                return ((DateTime)value).ToOADate();
            }
            string s = value as string;
            if (s != null)
            {
                double d;
                if (double.TryParse(s, out d)) return d;
                label = s;
                return 0;
            }
            return Convert.ToDouble(value);
        }

        protected override void InsertItem(int index, DataPoint item)
        {
            item.parent = series;
            base.InsertItem(index, item);
            series.Changed();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            series.Changed();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            series.Changed();
        }
    }

    public class Series : ChartNamedElement
    {
        private readonly Dictionary<string, string> attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private SeriesChartType type = SeriesChartType.Column;
        private bool enabled = true;

        public Series() { Points = new DataPointCollection(this); }
        public Series(string name) : this() { Name = name; }

        public DataPointCollection Points { get; private set; }
        public SeriesChartType Type { get { return type; } set { type = value; Changed(); } }

        /// <summary>The chart type by name, e.g. "StackedArea".</summary>
        public string ChartType
        {
            get { return type.ToString(); }
            set { Type = (SeriesChartType)Enum.Parse(typeof(SeriesChartType), value, true); }
        }

        public bool Enabled { get { return enabled; } set { enabled = value; Changed(); } }
        public Color Color { get; set; } = Color.Empty;
        public Color BorderColor { get; set; } = Color.Empty;
        public int BorderWidth { get; set; } = 1;
        public ChartDashStyle BorderStyle { get; set; } = ChartDashStyle.Solid;
        public int ShadowOffset { get; set; }
        public AxisType XAxisType { get; set; } = AxisType.Primary;
        public AxisType YAxisType { get; set; } = AxisType.Primary;
        public string ToolTip { get; set; } = "";
        public string LegendText { get; set; } = "";
        public bool ShowInLegend { get; set; } = true;
        public string ValueMembersY { get; set; } = "";
        public string ValueMemberX { get; set; } = "";
        public ChartValueTypes XValueType { get; set; } = ChartValueTypes.Auto;
        public ChartValueTypes YValueType { get; set; } = ChartValueTypes.Auto;
        public bool XValueIndexed { get; set; }
        public string ChartArea { get; set; } = "Default";
        public string Legend { get; set; } = "Default";
        public GradientType BackGradientType { get; set; } = GradientType.None;
        public Color BackGradientEndColor { get; set; } = Color.Empty;
        public MarkerStyle MarkerStyle { get; set; } = MarkerStyle.None;
        public int MarkerSize { get; set; } = 5;
        public Color MarkerColor { get; set; } = Color.Empty;

        public void SetAttribute(string name, string value) { attributes[name] = value; }
        public string GetAttribute(string name) { string v; return attributes.TryGetValue(name, out v) ? v : ""; }
        public bool IsAttributeSet(string name) { return attributes.ContainsKey(name); }
        public void DeleteAttribute(string name) { attributes.Remove(name); }

        internal bool IsPie { get { return type == SeriesChartType.Pie || type == SeriesChartType.Doughnut; } }
    }
}
