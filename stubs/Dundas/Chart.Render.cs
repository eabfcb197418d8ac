// Stand-in for the Dundas chart library (Dundas.Charting.WinControl), which no registry serves:
// layout, axis scales, plain GDI+ drawing of titles, legend, axes and series, and hit regions.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace Dundas.Charting.WinControl
{
    public partial class Chart
    {
        /// <summary>A drawn element's area, answered by HitTest.</summary>
        private class HitRegion
        {
            public HitTestResult Result;
            public RectangleF Rect;
            public PointF[] Polygon;          // when set, the element is this polygon
            public PointF Center;             // pie slice: centre, radius and angles
            public float Radius, Start, Sweep;

            public bool Contains(float x, float y)
            {
                if (Radius > 0)
                {
                    float dx = x - Center.X, dy = y - Center.Y;
                    if (dx * dx + dy * dy > Radius * Radius) return false;
                    double a = (Math.Atan2(dy, dx) * 180 / Math.PI - Start) % 360;
                    if (a < 0) a += 360;
                    return a <= Sweep;
                }
                if (!Rect.Contains(x, y)) return false;
                if (Polygon == null) return true;
                bool inside = false;
                for (int i = 0, j = Polygon.Length - 1; i < Polygon.Length; j = i++)
                {
                    PointF a = Polygon[i], b = Polygon[j];
                    if ((a.Y > y) != (b.Y > y) && x < (b.X - a.X) * (y - a.Y) / (b.Y - a.Y) + a.X) inside = !inside;
                }
                return inside;
            }
        }

        /// <summary>A series' values as drawn: X, and the bottom and top of each point (stacking applied).</summary>
        private class Plot
        {
            public Series Series;
            public Color Color;
            public double[] X, Y0, Y1;
            public bool[] Empty;
            public Axis AxisX, AxisY;
            public PointF[] Top;              // pixels of each point's top, and of its bottom (Y0 or the baseline)
            public float[] Bottom;
            public float Half, Shift;         // columns: half width, and offset among side-by-side series
        }

        private class LegendItem
        {
            public string Text;
            public Color Color;
            public bool Line;
            public Series Series;
            public RectangleF Rect;
        }

        private static readonly Color[] paletteColors =
        {
            Color.SteelBlue, Color.DarkOrange, Color.ForestGreen, Color.Firebrick, Color.MediumPurple, Color.Goldenrod,
            Color.Teal, Color.SlateGray, Color.Chocolate, Color.DeepPink, Color.Olive, Color.RoyalBlue
        };

        private static readonly double[] dateSteps =
        {
            1 / 86400.0, 2 / 86400.0, 5 / 86400.0, 10 / 86400.0, 15 / 86400.0, 30 / 86400.0, 1 / 1440.0, 2 / 1440.0,
            5 / 1440.0, 10 / 1440.0, 15 / 1440.0, 30 / 1440.0, 1 / 24.0, 2 / 24.0, 3 / 24.0, 6 / 24.0, 12 / 24.0,
            1, 2, 7, 14, 30, 61, 91, 182, 365
        };

        private static Graphics measureGraphics;

        private List<HitRegion> hitRegions = new List<HitRegion>();
        private readonly List<KeyValuePair<Title, RectangleF>> titleRects = new List<KeyValuePair<Title, RectangleF>>();
        private readonly List<LegendItem> legendItems = new List<LegendItem>();
        private readonly Dictionary<ChartArea, List<Plot>> plots = new Dictionary<ChartArea, List<Plot>>();
        private Legend legend;
        private RectangleF legendRect;
        private bool rendering;

        /// <summary>Recomputes the layout for the current size unless the chart is being drawn now.</summary>
        internal void EnsureLayout()
        {
            if (rendering) return;
            if (measureGraphics == null) measureGraphics = Graphics.FromImage(new Bitmap(1, 1));
            lock (measureGraphics) Layout(measureGraphics, ClientRectangle);
        }

        private static Color PaletteColor(int index)
        {
            return paletteColors[index % paletteColors.Length];
        }

        private List<Series> SeriesOf(ChartArea area)
        {
            List<Series> list = new List<Series>();
            foreach (Series s in Series)
            {
                if (!s.Enabled) continue;
                int i = ChartAreas.GetIndex(s.ChartArea);
                ChartArea target = i >= 0 ? ChartAreas[i] : ChartAreas.Count > 0 ? ChartAreas[0] : null;
                if (target == area) list.Add(s);
            }
            return list;
        }

        private static bool IsStacked(SeriesChartType t)
        {
            return t == SeriesChartType.StackedArea || t == SeriesChartType.StackedArea100 || t == SeriesChartType.StackedColumn;
        }

        private static bool IsColumn(SeriesChartType t)
        {
            return t == SeriesChartType.Column || t == SeriesChartType.StackedColumn || t == SeriesChartType.Bar;
        }

        private static bool IsArea(SeriesChartType t)
        {
            return t == SeriesChartType.Area || t == SeriesChartType.SplineArea || t == SeriesChartType.StackedArea ||
                t == SeriesChartType.StackedArea100;
        }

        #region Layout

        private void Layout(Graphics g, Rectangle bounds)
        {
            hitRegions = new List<HitRegion>();
            titleRects.Clear();
            legendItems.Clear();
            plots.Clear();
            RectangleF r = bounds;
            r.Inflate(BorderSkin.SkinStyle != BorderSkinStyle.None ? -8 : -4, BorderSkin.SkinStyle != BorderSkinStyle.None ? -8 : -4);

            foreach (Title t in Titles)
            {
                if (!t.Visible || t.Text == "") continue;
                SizeF size = g.MeasureString(t.Text, t.Font, (int)Math.Max(1, r.Width));
                bool bottom = t.Docking == Docking.Bottom;
                RectangleF tr = new RectangleF(r.X, bottom ? r.Bottom - size.Height : r.Y, r.Width, size.Height);
                if (!bottom) r.Y += size.Height;
                r.Height -= size.Height;
                titleRects.Add(new KeyValuePair<Title, RectangleF>(t, tr));
                AddRegion(tr, new HitTestResult { ChartElementType = ChartElementType.Title, Object = t });
            }

            LayoutLegend(g, ref r);

            List<ChartArea> areas = new List<ChartArea>();
            foreach (ChartArea a in ChartAreas)
            {
                foreach (Axis axis in a.Axes) axis.laidOut = false;
                if (a.Visible) areas.Add(a);
            }
            for (int i = 0; i < areas.Count; i++)
            {
                float h = r.Height / areas.Count;
                LayoutArea(g, areas[i], new RectangleF(r.X, r.Y + i * h, r.Width, h));
            }
        }

        private void LayoutLegend(Graphics g, ref RectangleF r)
        {
            // Only the first enabled legend is laid out, hit-tested and drawn, and series assigned
            // to another existing legend are dropped. Dundas Chart shows every enabled legend in
            // the Legends collection, each with its own series.
            legend = null;
            foreach (Legend l in Legends)
                if (l.Enabled) { legend = l; break; }
            if (legend == null) return;
            int seriesIndex = 0;
            foreach (Series s in Series)
            {
                Color color = s.Color.IsEmpty ? PaletteColor(seriesIndex) : s.Color;
                seriesIndex++;
                if (!s.Enabled || !s.ShowInLegend) continue;
                if (Legends.GetIndex(s.Legend) >= 0 && Legends[s.Legend] != legend) continue;
                if (s.IsPie)
                {
                    for (int i = 0; i < s.Points.Count; i++)
                    {
                        DataPoint p = s.Points[i];
                        string text = p.LegendText != "" ? p.LegendText : p.AxisLabel != "" ? p.AxisLabel : "Point " + (i + 1);
                        legendItems.Add(new LegendItem { Text = text, Color = p.Color.IsEmpty ? PaletteColor(i) : p.Color, Series = s });
                    }
                }
                else
                {
                    bool line = !IsArea(s.Type) && !IsColumn(s.Type);
                    legendItems.Add(new LegendItem { Text = s.LegendText != "" ? s.LegendText : s.Name, Color = color, Line = line, Series = s });
                }
            }
            if (legendItems.Count == 0) { legend = null; return; }

            float lineHeight = legend.Font.GetHeight(g) + 4;
            bool vertical = legend.Docking == LegendDocking.Left || legend.Docking == LegendDocking.Right;
            float width = 0, x = 0, rows = 1;
            foreach (LegendItem item in legendItems)
            {
                item.Rect.Width = g.MeasureString(item.Text, legend.Font).Width + 28;
                width = Math.Max(width, item.Rect.Width);
                if (!vertical)
                {
                    if (x > 0 && x + item.Rect.Width > r.Width - 8) { rows++; x = 0; }
                    x += item.Rect.Width;
                }
            }
            SizeF size = vertical
                ? new SizeF(Math.Min(width + 8, r.Width / 2), Math.Min(legendItems.Count * lineHeight + 8, r.Height))
                : new SizeF(rows > 1 ? r.Width : x + 8, rows * lineHeight + 8);
            float free = vertical ? r.Height - size.Height : r.Width - size.Width;
            float offset = legend.Alignment == StringAlignment.Near ? 0 : legend.Alignment == StringAlignment.Center ? free / 2 : free;
            switch (legend.Docking)
            {
                case LegendDocking.Left:
                    legendRect = new RectangleF(r.X, r.Y + offset, size.Width, size.Height);
                    r.X += size.Width + 4; r.Width -= size.Width + 4;
                    break;
                case LegendDocking.Top:
                    legendRect = new RectangleF(r.X + offset, r.Y, size.Width, size.Height);
                    r.Y += size.Height + 4; r.Height -= size.Height + 4;
                    break;
                case LegendDocking.Bottom:
                    legendRect = new RectangleF(r.X + offset, r.Bottom - size.Height, size.Width, size.Height);
                    r.Height -= size.Height + 4;
                    break;
                default:
                    legendRect = new RectangleF(r.Right - size.Width, r.Y + offset, size.Width, size.Height);
                    r.Width -= size.Width + 4;
                    break;
            }
            AddRegion(legendRect, new HitTestResult { ChartElementType = ChartElementType.LegendArea, Object = legend });
            float ix = legendRect.X + 4, iy = legendRect.Y + 4;
            foreach (LegendItem item in legendItems)
            {
                if (!vertical && ix > legendRect.X + 4 && ix + item.Rect.Width > legendRect.Right) { ix = legendRect.X + 4; iy += lineHeight; }
                item.Rect = new RectangleF(ix, iy, item.Rect.Width, lineHeight);
                AddRegion(item.Rect, new HitTestResult { ChartElementType = ChartElementType.LegendItem, Series = item.Series, Object = legend });
                if (vertical) iy += lineHeight; else ix += item.Rect.Width;
            }
        }

        private void LayoutArea(Graphics g, ChartArea area, RectangleF rect)
        {
            List<Series> series = SeriesOf(area);
            List<Plot> list = new List<Plot>();
            plots[area] = list;
            area.areaRect = rect;
            Series pie = series.Find(s => s.IsPie);
            if (pie != null)
            {
                // One pie per area: the first pie series.
                float d = Math.Max(1, Math.Min(rect.Width, rect.Height) - 16);
                area.plotRect = new RectangleF(rect.X + (rect.Width - d) / 2, rect.Y + (rect.Height - d) / 2, d, d);
                list.Add(new Plot { Series = pie });
                foreach (float[] slice in PieSlices(pie))
                {
                    int i = (int)slice[0];
                    hitRegions.Add(new HitRegion
                    {
                        Center = new PointF(area.plotRect.X + d / 2, area.plotRect.Y + d / 2), Radius = d / 2, Start = slice[1], Sweep = slice[2],
                        Result = new HitTestResult { ChartElementType = ChartElementType.DataPoint, Series = pie, PointIndex = i, Object = pie.Points[i], ChartArea = area }
                    });
                }
                return;
            }

            // Values per series, stacked series summed by point index within their type and axis.
            Dictionary<string, double[]> sums = new Dictionary<string, double[]>();
            Dictionary<string, double[]> totals = new Dictionary<string, double[]>();
            foreach (Series s in series)
            {
                if (s.Type != SeriesChartType.StackedArea100) continue;
                string key = s.Type + "/" + s.YAxisType;
                double[] t;
                if (!totals.TryGetValue(key, out t)) totals[key] = t = new double[0];
                if (t.Length < s.Points.Count) Array.Resize(ref t, s.Points.Count);
                for (int i = 0; i < s.Points.Count; i++) t[i] += Math.Abs(s.Points[i].YValues[0]);
                totals[key] = t;
            }
            foreach (Series s in series)
            {
                int n = s.Points.Count;
                Plot p = new Plot
                {
                    Series = s, X = new double[n], Y0 = new double[n], Y1 = new double[n], Empty = new bool[n],
                    Color = s.Color.IsEmpty ? PaletteColor(Series.IndexOf(s)) : s.Color,
                    AxisX = s.XAxisType == AxisType.Secondary ? area.AxisX2 : area.AxisX,
                    AxisY = s.YAxisType == AxisType.Secondary ? area.AxisY2 : area.AxisY
                };
                // Points without X values (all 0) are placed at 1, 2, 3...
                bool indexed = n > 0;
                for (int i = 0; i < n && indexed; i++) indexed = s.Points[i].XValue == 0;
                indexed |= s.XValueIndexed;
                string key = s.Type + "/" + s.YAxisType;
                double[] sum = null;
                if (IsStacked(s.Type))
                {
                    if (!sums.TryGetValue(key, out sum)) sum = new double[0];
                    if (sum.Length < n) Array.Resize(ref sum, n);
                    sums[key] = sum;
                }
                for (int i = 0; i < n; i++)
                {
                    DataPoint dp = s.Points[i];
                    double y = dp.YValues.Length > 0 ? dp.YValues[0] : 0;
                    if (s.Type == SeriesChartType.StackedArea100) y = totals[key][i] == 0 ? 0 : y / totals[key][i] * 100;
                    p.X[i] = indexed ? i + 1 : dp.XValue;
                    p.Empty[i] = dp.Empty || double.IsNaN(y);
                    p.Y0[i] = sum != null ? sum[i] : double.NaN;
                    p.Y1[i] = sum != null ? sum[i] + y : y;
                    if (sum != null) sum[i] += y;
                }
                list.Add(p);
            }

            // Data ranges; an axis without series takes its counterpart's.
            double[] lo = new double[4], hi = new double[4];
            bool[] used = new bool[4], date = new bool[4], column = new bool[4];
            double[] gap = { double.MaxValue, double.MaxValue, double.MaxValue, double.MaxValue };
            for (int k = 0; k < 4; k++) { lo[k] = double.MaxValue; hi[k] = double.MinValue; }
            foreach (Plot p in list)
            {
                int kx = p.AxisX.kind, ky = p.AxisY.kind;
                used[kx] = used[ky] = true;
                date[kx] |= IsDateType(p.Series.XValueType);
                date[ky] |= IsDateType(p.Series.YValueType);
                column[kx] |= IsColumn(p.Series.Type);
                for (int i = 0; i < p.X.Length; i++)
                {
                    if (i > 0 && p.X[i] != p.X[i - 1]) gap[kx] = Math.Min(gap[kx], Math.Abs(p.X[i] - p.X[i - 1]));
                    if (p.Empty[i]) continue;
                    lo[kx] = Math.Min(lo[kx], p.X[i]); hi[kx] = Math.Max(hi[kx], p.X[i]);
                    lo[ky] = Math.Min(lo[ky], p.Y1[i]); hi[ky] = Math.Max(hi[ky], p.Y1[i]);
                    if (!double.IsNaN(p.Y0[i])) { lo[ky] = Math.Min(lo[ky], p.Y0[i]); hi[ky] = Math.Max(hi[ky], p.Y0[i]); }
                }
            }
            for (int k = 0; k < 4; k++)
            {
                int other = (k + 2) % 4;
                if (!used[k] && used[other]) { lo[k] = lo[other]; hi[k] = hi[other]; date[k] = date[other]; column[k] = column[other]; gap[k] = gap[other]; }
                if (column[k] && lo[k] <= hi[k]) { double m = gap[k] == double.MaxValue ? 0.5 : gap[k] / 2; lo[k] -= m; hi[k] += m; }
            }

            Axis[] axes = area.Axes;
            for (int k = 0; k < 4; k++)
            {
                Axis a = axes[k];
                a.isDate = date[k];
                a.visible = a.Enabled == AxisEnabled.True || (a.Enabled == AxisEnabled.Auto && (k < 2 || used[k]));
            }

            // Two passes: scales from a first guess of the plot area, then margins from the labels.
            RectangleF plot = new RectangleF(rect.X + 50, rect.Y + 10, Math.Max(1, rect.Width - 70), Math.Max(1, rect.Height - 35));
            for (int pass = 0; pass < 2; pass++)
            {
                float[] margin = new float[4]; // left, top, right, bottom
                for (int k = 0; k < 4; k++)
                {
                    Axis a = axes[k];
                    Scale(a, lo[k], hi[k], a.IsX ? plot.Width : plot.Height);
                    if (!a.visible) continue;
                    float size = 6;
                    if (a.LabelStyle.Enabled)
                        foreach (KeyValuePair<double, string> l in a.labels)
                        {
                            SizeF ls = g.MeasureString(l.Value, a.LabelStyle.Font);
                            size = Math.Max(size, (a.IsX ? ls.Height : ls.Width) + 6);
                            if (a.IsX) margin[2] = Math.Max(margin[2], ls.Width / 2 + 2); // the last label reaches past the plot
                        }
                    if (a.Title != "") size += g.MeasureString(a.Title, a.TitleFont).Height + 2;
                    int side = k == 0 ? 3 : k == 1 ? 0 : k == 2 ? 1 : 2;
                    margin[side] = Math.Max(margin[side], size);
                }
                margin[0] = Math.Max(margin[0], 8); margin[1] = Math.Max(margin[1], 8);
                margin[2] = Math.Max(margin[2], 16); margin[3] = Math.Max(margin[3], 8);
                plot = new RectangleF(rect.X + margin[0], rect.Y + margin[1],
                    Math.Max(1, rect.Width - margin[0] - margin[2]), Math.Max(1, rect.Height - margin[1] - margin[3]));
            }
            area.plotRect = plot;
            foreach (Axis a in axes)
            {
                a.pixMin = a.IsX ? plot.Left : plot.Bottom;
                a.pixMax = a.IsX ? plot.Right : plot.Top;
                a.laidOut = true;
            }
            AddRegion(plot, new HitTestResult { ChartElementType = ChartElementType.PlottingArea, ChartArea = area });
            foreach (Plot p in list) Project(area, p);
        }

        private static bool IsDateType(ChartValueTypes t)
        {
            return t == ChartValueTypes.DateTime || t == ChartValueTypes.Date || t == ChartValueTypes.Time;
        }

        /// <summary>Sets the axis range (the set Minimum/Maximum, else the data's, rounded to the interval) and its labels.</summary>
        private static void Scale(Axis a, double lo, double hi, float pixels)
        {
            a.labels.Clear();
            double setMin = a.SetMinimum, setMax = a.SetMaximum;
            if (lo > hi) { lo = 0; hi = a.isDate ? 1 : 100; }
            if (a.Logarithmic)
            {
                double b = a.LogarithmBase;
                double emin = Math.Floor(Math.Log(lo > 0 ? lo : 1, b)), emax = Math.Ceiling(Math.Log(hi > 0 ? hi : 1, b));
                a.viewMin = double.IsNaN(setMin) ? Math.Pow(b, emin) : setMin;
                a.viewMax = double.IsNaN(setMax) ? Math.Pow(b, Math.Max(emax, emin + 1)) : setMax;
                double step = a.Interval > 0 ? a.Interval : 1;
                for (double e = Math.Ceiling(Math.Log(a.viewMin, b) - 1e-9); e <= Math.Log(a.viewMax, b) + 1e-9 && a.labels.Count < 100; e += step)
                    a.labels.Add(new KeyValuePair<double, string>(Math.Pow(b, e), FormatLabel(a, Math.Pow(b, e), Math.Pow(b, e))));
                return;
            }
            if (!a.IsX && a.StartFromZero && !a.isDate)
            {
                if (double.IsNaN(setMin)) lo = Math.Min(lo, 0);
                if (double.IsNaN(setMax)) hi = Math.Max(hi, 0);
            }
            if (!double.IsNaN(setMin)) lo = setMin;
            if (!double.IsNaN(setMax)) hi = setMax;
            if (hi <= lo)
            {
                double d = a.isDate ? 1.0 / 24 : lo == 0 ? 1 : Math.Abs(lo) / 10;
                if (double.IsNaN(setMax)) hi = lo + d; else lo = hi - d;
            }
            double count = a.IntervalAutoMode == IntervalAutoMode.VariableCount ? Math.Max(2, pixels / (a.IsX ? 90 : 40)) : 5;
            double interval = a.Interval > 0 ? a.Interval * IntervalUnit(a.IntervalType) : a.isDate ? DateStep((hi - lo) / count) : NiceStep((hi - lo) / count);
            bool roundMin = double.IsNaN(setMin) && !(a.IsX && a.isDate);
            bool roundMax = double.IsNaN(setMax) && !(a.IsX && a.isDate);
            a.viewMin = roundMin ? Math.Floor(lo / interval + 1e-9) * interval : lo;
            a.viewMax = roundMax ? Math.Ceiling(hi / interval - 1e-9) * interval : hi;
            if (a.isDate && interval >= 28)
            {
                int months = Math.Max(1, (int)Math.Round(interval / 30.4));
                DateTime start = DateTime.FromOADate(a.viewMin);
                DateTime d = new DateTime(start.Year, start.Month, 1);
                if (d < start) d = d.AddMonths(1);
                for (; d.ToOADate() <= a.viewMax && a.labels.Count < 100; d = d.AddMonths(months))
                    a.labels.Add(new KeyValuePair<double, string>(d.ToOADate(), FormatLabel(a, d.ToOADate(), interval)));
                return;
            }
            double first = Math.Ceiling(a.viewMin / interval - 1e-9) * interval;
            for (int i = 0; i < 100; i++)
            {
                double v = first + i * interval;
                if (v > a.viewMax + interval * 1e-9) break;
                a.labels.Add(new KeyValuePair<double, string>(v, FormatLabel(a, v, interval)));
            }
        }

        private static double IntervalUnit(DateTimeIntervalType t)
        {
            switch (t)
            {
                case DateTimeIntervalType.Years: return 365;
                case DateTimeIntervalType.Months: return 30.4;
                case DateTimeIntervalType.Weeks: return 7;
                case DateTimeIntervalType.Hours: return 1 / 24.0;
                case DateTimeIntervalType.Minutes: return 1 / 1440.0;
                case DateTimeIntervalType.Seconds: return 1 / 86400.0;
                case DateTimeIntervalType.Milliseconds: return 1 / 86400000.0;
                default: return 1;
            }
        }

        private static double NiceStep(double raw)
        {
            if (raw <= 0 || double.IsNaN(raw) || double.IsInfinity(raw)) return 1;
            double mag = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            double f = raw / mag;
            return (f <= 1 ? 1 : f <= 2 ? 2 : f <= 5 ? 5 : 10) * mag;
        }

        private static double DateStep(double raw)
        {
            foreach (double step in dateSteps)
                if (step >= raw * 0.999) return step;
            return NiceStep(raw / 365) * 365;
        }

        private static string FormatLabel(Axis a, double v, double interval)
        {
            string format = a.LabelStyle.Format;
            try
            {
                if (a.isDate)
                {
                    DateTime d = DateTime.FromOADate(Math.Round(v * 86400) / 86400);
                    if (format == "") format = interval >= 1 ? "d" : interval < 1 / 1440.0 ? "T" : "t";
                    return d.ToString(format);
                }
                if (format != "") return v.ToString(format);
                int decimals = interval >= 1 ? 0 : Math.Min(15, (int)Math.Ceiling(-Math.Log10(interval) - 1e-9));
                return Math.Round(v, decimals).ToString(CultureInfo.CurrentCulture);
            }
            catch (Exception)
            {
                return v.ToString(CultureInfo.CurrentCulture);
            }
        }

        /// <summary>Each drawn slice as {point index, start angle, sweep}, clockwise from the top.</summary>
        private static List<float[]> PieSlices(Series s)
        {
            double total = 0;
            foreach (DataPoint p in s.Points)
                if (!p.Empty) total += Math.Abs(p.YValues[0]);
            List<float[]> slices = new List<float[]>();
            float start = -90;
            for (int i = 0; i < s.Points.Count && total > 0; i++)
            {
                DataPoint p = s.Points[i];
                if (p.Empty || p.YValues[0] == 0) continue;
                float sweep = (float)(Math.Abs(p.YValues[0]) / total * 360);
                slices.Add(new[] { i, start, sweep });
                start += sweep;
            }
            return slices;
        }

        private void AddRegion(RectangleF rect, HitTestResult result)
        {
            hitRegions.Add(new HitRegion { Rect = rect, Result = result });
        }

        /// <summary>Pixel geometry of a series and the hit regions of its points: column, area or line segment ending at the point, marker.</summary>
        private void Project(ChartArea area, Plot p)
        {
            Series s = p.Series;
            int n = p.X.Length;
            double baseV = Math.Max(p.AxisY.viewMin, Math.Min(p.AxisY.viewMax, p.AxisY.Logarithmic ? p.AxisY.viewMin : 0));
            p.Top = new PointF[n];
            p.Bottom = new float[n];
            for (int i = 0; i < n; i++)
            {
                p.Top[i] = new PointF(p.AxisX.ToPixel(p.X[i]), p.AxisY.ToPixel(p.Y1[i]));
                p.Bottom[i] = p.AxisY.ToPixel(double.IsNaN(p.Y0[i]) ? baseV : p.Y0[i]);
            }
            if (IsColumn(s.Type))
            {
                // 80% of the narrowest point spacing, shared by the side-by-side (unstacked) column series.
                int columns = 0, index = 0;
                foreach (Plot q in plots[area])
                    if (q.Series.Type == SeriesChartType.Column || q.Series.Type == SeriesChartType.Bar)
                    {
                        if (q == p) index = columns;
                        columns++;
                    }
                float spacing = float.MaxValue;
                for (int i = 1; i < n; i++)
                    if (p.Top[i].X != p.Top[i - 1].X) spacing = Math.Min(spacing, Math.Abs(p.Top[i].X - p.Top[i - 1].X));
                if (spacing == float.MaxValue) spacing = Math.Abs(p.AxisX.pixMax - p.AxisX.pixMin) / 2;
                int share = s.Type == SeriesChartType.StackedColumn ? 1 : Math.Max(1, columns);
                p.Half = Math.Max(1, spacing * 0.8f / share / 2);
                p.Shift = (index - (share - 1) / 2f) * 2 * p.Half;
            }
            for (int i = 0; i < n; i++)
            {
                if (p.Empty[i]) continue;
                HitTestResult result = new HitTestResult
                {
                    ChartElementType = ChartElementType.DataPoint, Series = s, PointIndex = i, Object = s.Points[i], ChartArea = area
                };
                PointF a = p.Top[Math.Max(0, i - 1)], b = p.Top[i];
                if (IsColumn(s.Type))
                {
                    AddRegion(ColumnRect(p, i), result);
                    continue;
                }
                if (i > 0 && !p.Empty[i - 1] && s.Type != SeriesChartType.Point && s.Type != SeriesChartType.FastPoint)
                {
                    float w = Math.Max(3, s.BorderWidth);
                    if (IsArea(s.Type))
                        AddPolygon(new[] { a, b, new PointF(b.X, p.Bottom[i]), new PointF(a.X, p.Bottom[i - 1]) }, result);
                    else
                    {
                        // A band of a few pixels around the segment; a step line's second leg is vertical.
                        PointF c = s.Type == SeriesChartType.StepLine ? new PointF(b.X, a.Y) : b;
                        AddPolygon(new[] { new PointF(a.X, a.Y - w), new PointF(c.X, c.Y - w), new PointF(c.X, c.Y + w), new PointF(a.X, a.Y + w) }, result);
                        if (c != b) AddPolygon(new[] { new PointF(b.X - w, a.Y), new PointF(b.X + w, a.Y), new PointF(b.X + w, b.Y), new PointF(b.X - w, b.Y) }, result);
                    }
                }
                float r = Math.Max(4, Math.Max(s.MarkerSize, s.BorderWidth) / 2f + 2);
                AddRegion(new RectangleF(b.X - r, b.Y - r, 2 * r, 2 * r), result);
            }
        }

        private void AddPolygon(PointF[] poly, HitTestResult result)
        {
            float l = float.MaxValue, t = float.MaxValue, r = float.MinValue, b = float.MinValue;
            foreach (PointF q in poly) { l = Math.Min(l, q.X); t = Math.Min(t, q.Y); r = Math.Max(r, q.X); b = Math.Max(b, q.Y); }
            hitRegions.Add(new HitRegion { Rect = RectangleF.FromLTRB(l, t, r + 0.01f, b + 0.01f), Polygon = poly, Result = result });
        }

        private static RectangleF ColumnRect(Plot p, int i)
        {
            float x = p.Top[i].X + p.Shift, y0 = p.Bottom[i], y1 = p.Top[i].Y;
            return RectangleF.FromLTRB(x - p.Half, Math.Min(y0, y1), x + p.Half, Math.Max(y0, y1));
        }

        #endregion
    }
}
