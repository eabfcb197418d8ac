// Stand-in for the Dundas chart library (Dundas.Charting.WinControl), which no registry serves:
// drawing of the laid-out chart with GDI+.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Dundas.Charting.WinControl
{
    public partial class Chart
    {
        /// <summary>Lays the chart out for the bounds and draws it; PostPaint follows each area and the whole chart.</summary>
        internal void Render(Graphics g, Rectangle bounds)
        {
            rendering = true;
            try
            {
                Layout(g, bounds);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                FillBack(g, bounds, BackColor, BackGradientType, BackGradientEndColor);
                if (BorderSkin.SkinStyle != BorderSkinStyle.None)
                    using (Pen pen = new Pen(BorderSkin.FrameBackColor, 2))
                        g.DrawRectangle(pen, bounds.X + 2, bounds.Y + 2, bounds.Width - 5, bounds.Height - 5);
                if (BorderLineStyle != ChartDashStyle.NotSet && BorderLineWidth > 0 && !BorderLineColor.IsEmpty)
                    using (Pen pen = MakePen(BorderLineColor, BorderLineWidth, BorderLineStyle))
                        g.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
                ChartGraphics chartGraphics = new ChartGraphics(g);
                if (PrePaint != null) PrePaint(this, new ChartPaintEventArgs(this, chartGraphics, this));

                foreach (KeyValuePair<Title, RectangleF> t in titleRects) DrawTitle(g, t.Key, t.Value);
                foreach (ChartArea area in ChartAreas)
                {
                    if (!plots.ContainsKey(area)) continue;
                    GraphicsState state = g.Save();
                    DrawArea(g, area);
                    g.Restore(state);
                    if (PostPaint != null) PostPaint(area, new ChartPaintEventArgs(this, chartGraphics, area));
                }
                if (legend != null) DrawLegend(g);
                if (PostPaint != null) PostPaint(this, new ChartPaintEventArgs(this, chartGraphics, this));
            }
            finally
            {
                rendering = false;
            }
        }

        private static void FillBack(Graphics g, RectangleF rect, Color color, GradientType type, Color endColor)
        {
            if (color.IsEmpty || rect.Width < 1 || rect.Height < 1) return;
            using (Brush brush = type == GradientType.None ? new SolidBrush(color) : GradientBrush(rect, color, endColor, type))
                g.FillRectangle(brush, rect);
        }

        private static Brush GradientBrush(RectangleF rect, Color color, Color endColor, GradientType type)
        {
            if (endColor.IsEmpty) endColor = Color.White;
            LinearGradientMode mode = type == GradientType.LeftRight || type == GradientType.VerticalCenter ? LinearGradientMode.Horizontal
                : type == GradientType.DiagonalLeft ? LinearGradientMode.ForwardDiagonal
                : type == GradientType.DiagonalRight ? LinearGradientMode.BackwardDiagonal : LinearGradientMode.Vertical;
            RectangleF r = new RectangleF(rect.X - 1, rect.Y - 1, rect.Width + 2, rect.Height + 2);
            LinearGradientBrush brush = new LinearGradientBrush(r, color, endColor, mode);
            if (type == GradientType.Center || type == GradientType.HorizontalCenter || type == GradientType.VerticalCenter)
                brush.SetBlendTriangularShape(0.5f);
            return brush;
        }

        private static Pen MakePen(Color color, float width, ChartDashStyle style)
        {
            Pen pen = new Pen(color, width);
            if (style != ChartDashStyle.NotSet && style != ChartDashStyle.Solid)
                pen.DashStyle = (DashStyle)Enum.Parse(typeof(DashStyle), style.ToString());
            return pen;
        }

        private static void DrawTitle(Graphics g, Title t, RectangleF rect)
        {
            FillBack(g, rect, t.BackColor, GradientType.None, Color.Empty);
            string a = t.Alignment.ToString();
            using (StringFormat format = new StringFormat())
            using (Brush brush = new SolidBrush(t.Color))
            {
                format.Alignment = a.EndsWith("Left") ? StringAlignment.Near : a.EndsWith("Right") ? StringAlignment.Far : StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                g.DrawString(t.Text, t.Font, brush, rect, format);
            }
        }

        private void DrawLegend(Graphics g)
        {
            FillBack(g, legendRect, legend.BackColor, GradientType.None, Color.Empty);
            if (!legend.BorderColor.IsEmpty)
                using (Pen pen = new Pen(legend.BorderColor))
                    g.DrawRectangle(pen, legendRect.X, legendRect.Y, legendRect.Width, legendRect.Height);
            using (Brush textBrush = new SolidBrush(legend.FontColor))
                foreach (LegendItem item in legendItems)
                {
                    if (item.Rect.Bottom > legendRect.Bottom + 1) break;
                    float cy = item.Rect.Y + item.Rect.Height / 2;
                    if (item.Line)
                        using (Pen pen = new Pen(item.Color, 3)) g.DrawLine(pen, item.Rect.X + 2, cy, item.Rect.X + 20, cy);
                    else
                    {
                        using (Brush brush = new SolidBrush(item.Color)) g.FillRectangle(brush, item.Rect.X + 2, cy - 5, 18, 10);
                        g.DrawRectangle(Pens.Gray, item.Rect.X + 2, cy - 5, 18, 10);
                    }
                    g.DrawString(item.Text, legend.Font, textBrush, item.Rect.X + 24, cy - legend.Font.GetHeight(g) / 2);
                }
        }

        private void DrawArea(Graphics g, ChartArea area)
        {
            RectangleF plot = area.plotRect;
            List<Plot> list = plots[area];
            if (list.Count == 1 && list[0].Series.IsPie)
            {
                DrawPie(g, area, list[0].Series);
                return;
            }
            FillBack(g, plot, area.BackColor, area.BackGradientType, area.BackGradientEndColor);
            foreach (Axis a in area.Axes)
            {
                if (!a.MajorGrid.Enabled || !a.laidOut || a.MajorGrid.LineWidth <= 0) continue;
                using (Pen pen = MakePen(a.MajorGrid.LineColor, a.MajorGrid.LineWidth, a.MajorGrid.LineStyle))
                    foreach (KeyValuePair<double, string> l in a.labels)
                    {
                        float p = a.ToPixel(l.Key);
                        if (a.IsX) g.DrawLine(pen, p, plot.Top, p, plot.Bottom);
                        else g.DrawLine(pen, plot.Left, p, plot.Right, p);
                    }
            }

            RectangleF clip = plot;
            clip.Inflate(1, 1);
            g.SetClip(clip);
            foreach (Plot p in list) DrawSeries(g, area, p);
            g.ResetClip();

            foreach (Axis a in area.Axes)
                if (a.visible) DrawAxis(g, area, a);
            if (area.BorderStyle != ChartDashStyle.NotSet && area.BorderWidth > 0)
                using (Pen pen = MakePen(area.BorderColor, area.BorderWidth, area.BorderStyle))
                    g.DrawRectangle(pen, plot.X, plot.Y, plot.Width, plot.Height);
        }

        private static void DrawAxis(Graphics g, ChartArea area, Axis a)
        {
            RectangleF plot = area.plotRect, rect = area.areaRect;
            float edge = a.kind == 0 ? plot.Bottom : a.kind == 1 ? plot.Left : a.kind == 2 ? plot.Top : plot.Right;
            using (Pen pen = new Pen(a.LineColor, a.LineWidth))
            {
                if (a.IsX) g.DrawLine(pen, plot.Left, edge, plot.Right, edge);
                else g.DrawLine(pen, edge, plot.Top, edge, plot.Bottom);
                float lastEnd = float.MinValue; // a label overlapping the previous one is skipped
                using (Brush brush = new SolidBrush(a.LabelStyle.FontColor))
                    foreach (KeyValuePair<double, string> l in a.labels)
                    {
                        float p = a.ToPixel(l.Key);
                        float dir = a.kind < 2 ? 1 : -1; // outward: down for X, left for Y
                        if (a.IsX) g.DrawLine(pen, p, edge, p, edge + 4 * dir);
                        else g.DrawLine(pen, edge, p, edge - 4 * dir, p);
                        if (!a.LabelStyle.Enabled) continue;
                        SizeF size = g.MeasureString(l.Value, a.LabelStyle.Font);
                        float start = a.IsX ? p - size.Width / 2 : -p - size.Height / 2;
                        if (start < lastEnd + 2) continue;
                        lastEnd = start + (a.IsX ? size.Width : size.Height);
                        float x = a.IsX ? p - size.Width / 2 : a.kind == 1 ? edge - 5 - size.Width : edge + 5;
                        float y = a.IsX ? (a.kind == 0 ? edge + 5 : edge - 5 - size.Height) : p - size.Height / 2;
                        g.DrawString(l.Value, a.LabelStyle.Font, brush, x, y);
                    }
            }
            if (a.Title == "") return;
            using (Brush brush = new SolidBrush(a.TitleColor))
            using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center })
            {
                float h = g.MeasureString(a.Title, a.TitleFont).Height;
                if (a.kind == 0) g.DrawString(a.Title, a.TitleFont, brush, new RectangleF(plot.Left, rect.Bottom - h, plot.Width, h), format);
                else if (a.kind == 2) g.DrawString(a.Title, a.TitleFont, brush, new RectangleF(plot.Left, rect.Top, plot.Width, h), format);
                else
                {
                    GraphicsState state = g.Save();
                    float cx = a.kind == 1 ? rect.Left + h / 2 : rect.Right - h / 2;
                    g.TranslateTransform(cx, plot.Top + plot.Height / 2);
                    g.RotateTransform(a.kind == 1 ? -90 : 90);
                    g.DrawString(a.Title, a.TitleFont, brush, new RectangleF(-plot.Height / 2, -h / 2, plot.Height, h), format);
                    g.Restore(state);
                }
            }
        }

        private static void DrawSeries(Graphics g, ChartArea area, Plot p)
        {
            Series s = p.Series;
            int n = p.X.Length;
            SeriesChartType type = s.Type;
            for (int i = 0; i < n && IsColumn(type); i++)
            {
                RectangleF r = ColumnRect(p, i);
                if (p.Empty[i] || r.Height < 0.5f) continue;
                if (s.ShadowOffset > 0)
                    using (Brush shadow = new SolidBrush(Color.FromArgb(60, Color.Black)))
                        g.FillRectangle(shadow, r.X + s.ShadowOffset, r.Y + s.ShadowOffset, r.Width, r.Height);
                using (Brush brush = AreaBrush(s, s.Points[i].Color.IsEmpty ? p.Color : s.Points[i].Color, r)) g.FillRectangle(brush, r);
                if (!s.BorderColor.IsEmpty && s.BorderWidth > 0)
                    using (Pen pen = new Pen(s.BorderColor, s.BorderWidth)) g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
            }

            // Runs of consecutive non-empty points are drawn as one line or area.
            for (int start = 0, end; start < n && !IsColumn(type); start = end + 1)
            {
                end = start;
                if (p.Empty[start]) continue;
                while (end + 1 < n && !p.Empty[end + 1]) end++;
                List<PointF> line = new List<PointF>();
                for (int i = start; i <= end; i++)
                {
                    if (type == SeriesChartType.StepLine && i > start) line.Add(new PointF(p.Top[i].X, p.Top[i - 1].Y));
                    line.Add(p.Top[i]);
                }
                if (IsArea(type))
                {
                    List<PointF> poly = new List<PointF>(line);
                    for (int i = end; i >= start; i--) poly.Add(new PointF(p.Top[i].X, p.Bottom[i]));
                    using (Brush brush = AreaBrush(s, p.Color, area.plotRect)) g.FillPolygon(brush, poly.ToArray());
                    if (!s.BorderColor.IsEmpty && s.BorderWidth > 0 && line.Count > 1)
                        using (Pen pen = MakePen(s.BorderColor, s.BorderWidth, s.BorderStyle)) g.DrawLines(pen, line.ToArray());
                }
                else if (type != SeriesChartType.Point && type != SeriesChartType.FastPoint && line.Count > 1)
                {
                    if (s.ShadowOffset > 0)
                        using (Pen shadow = new Pen(Color.FromArgb(60, Color.Black), s.BorderWidth))
                        {
                            g.TranslateTransform(s.ShadowOffset, s.ShadowOffset);
                            g.DrawLines(shadow, line.ToArray());
                            g.TranslateTransform(-s.ShadowOffset, -s.ShadowOffset);
                        }
                    using (Pen pen = MakePen(p.Color, s.BorderWidth, s.BorderStyle)) g.DrawLines(pen, line.ToArray());
                }
            }

            MarkerStyle marker = s.MarkerStyle;
            if (marker == MarkerStyle.None && type == SeriesChartType.Point) marker = MarkerStyle.Circle;
            if (marker == MarkerStyle.None && type == SeriesChartType.FastPoint) marker = MarkerStyle.Square;
            for (int i = 0; i < n && marker != MarkerStyle.None; i++)
            {
                if (p.Empty[i]) continue;
                Color c = !s.Points[i].Color.IsEmpty ? s.Points[i].Color : !s.MarkerColor.IsEmpty ? s.MarkerColor : p.Color;
                DrawMarker(g, marker, c, p.Top[i], Math.Max(2, s.MarkerSize));
            }
        }

        private static Brush AreaBrush(Series s, Color color, RectangleF rect)
        {
            if (s.BackGradientType == GradientType.None) return new SolidBrush(color);
            return GradientBrush(rect, color, s.BackGradientEndColor, s.BackGradientType);
        }

        private static void DrawMarker(Graphics g, MarkerStyle marker, Color color, PointF c, float size)
        {
            using (Brush brush = new SolidBrush(color))
                if (marker == MarkerStyle.Circle) g.FillEllipse(brush, c.X - size / 2, c.Y - size / 2, size, size);
                else g.FillRectangle(brush, c.X - size / 2, c.Y - size / 2, size, size);
        }

        private void DrawPie(Graphics g, ChartArea area, Series s)
        {
            RectangleF r = area.plotRect;
            using (Pen outline = new Pen(Color.White, 1))
            using (Font font = new Font("Microsoft Sans Serif", 8f))
            using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                foreach (float[] slice in PieSlices(s))
                {
                    int i = (int)slice[0];
                    DataPoint p = s.Points[i];
                    using (Brush brush = new SolidBrush(p.Color.IsEmpty ? PaletteColor(i) : p.Color))
                        g.FillPie(brush, r.X, r.Y, r.Width, r.Height, slice[1], slice[2]);
                    g.DrawPie(outline, r.X, r.Y, r.Width, r.Height, slice[1], slice[2]);
                    if (p.AxisLabel == "" || slice[2] < 12) continue;
                    double mid = (slice[1] + slice[2] / 2) * Math.PI / 180;
                    float lr = r.Width * (s.Type == SeriesChartType.Doughnut ? 0.37f : 0.32f);
                    PointF c = new PointF(r.X + r.Width / 2 + lr * (float)Math.Cos(mid), r.Y + r.Height / 2 + lr * (float)Math.Sin(mid));
                    g.DrawString(p.AxisLabel, font, Brushes.Black, new RectangleF(c.X - 60, c.Y - 10, 120, 20), format);
                }
            if (s.Type == SeriesChartType.Doughnut)
            {
                Color hole = area.BackColor.IsEmpty ? BackColor : area.BackColor;
                using (Brush brush = new SolidBrush(hole))
                    g.FillEllipse(brush, r.X + r.Width / 4, r.Y + r.Height / 4, r.Width / 2, r.Height / 2);
            }
        }
    }
}
