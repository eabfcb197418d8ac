/*
 * Turns the memory samples in PageControl.Data.ServerStatistic into two charts drawn on pnlGraph:
 * a log-log plot of the growth in ph per growth in log against memory, with a least-squares line,
 * and a recommendation curve of the projected level, in percent of the level at the largest
 * analysed memory, against memory. DataAnalyse thins the samples by the percentage chosen in
 * cbPCT, turns them into pixel points inside the plot area and fits the line. The paint handler
 * then draws whichever chart chartForShow selects from those shared fields. Because the points and
 * the line are in pixels, every change of ChartRect, of the percentage or of the loaded data must
 * rerun DataAnalyse before painting. Printing swaps in the page margins and a black-on-white
 * palette for one page, then restores both.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Zalbemex.DbTools.Plugin.Framework;
using System.Windows.Forms;
using Zalbemex.DbTools.Plugins.WaitsLogger.MemoryAdvisor;
using Zalbemex.DbTools.Plugins.WaitsLogger.MemoryAdvisor.Data;
using Zalbemex.DbTools.Plugins.WaitsLogger.Diagnostics;
using Zalbemex.DbTools.Plugins.WaitsLogger.MemoryAdvisor.Properties;
using Zalbemex.DbTools.Plugins.WaitsLogger.Settings;
using Zalbemex.DbTools.Plugins.WaitsLogger.Forms;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.MemoryAdvisor
{
    /// <summary>
    /// Chart page of the advisor; all drawing state lives in the fields below and is rebuilt by
    /// DataAnalyse.
    /// </summary>
    public class Page3_Chart : MAPageBaseControl
    {
        /// <summary>
        /// The two charts the toolbar buttons switch between; DrawCurrentChart dispatches on this.
        /// </summary>
        enum chartTypes
        {
            LogarithmicChart,
            RecommendationChart
        }

        /// <summary>
        /// Chosen by btnGraph1_Click and btnGraph2_Click; the constructor sets it to the
        /// logarithmic chart through btnGraph1_Click.
        /// </summary>
        chartTypes chartForShow = chartTypes.LogarithmicChart;
        /// <summary>
        /// Fallback thinning percentage, also the combo item the constructor tries to select by
        /// matching its text "10".
        /// </summary>
        const int PCT_DEFAULT = 10;

        /// <summary>
        /// During DataAnalyse these hold the raw smallest and largest memory, and afterwards the
        /// whole decade exponents that bound the memory axis.
        /// </summary>
        long xMin = 0;
        long xMax = 0;

        /// <summary>
        /// Same two-stage use as xMin and xMax, but for the miss axis: raw ratio extremes first,
        /// then decade exponents.
        /// </summary>
        float yMin = 0;
        float yMax = 0;

        /// <summary>
        /// Outer drawing area; the plot itself is the inset from GetChartClientRect, and the
        /// margins carry the labels.
        /// </summary>
        Rectangle chartRect;
        /// <summary>
        /// Palette in use; document_PrintPage replaces it with PrintChartColors only while a page
        /// is drawn.
        /// </summary>
        ChartColors chartColors;
        /// <summary>
        /// Screen points of the chart data, in ascending memory, inside the inner plot area of
        /// chartRect.
        /// </summary>
        Point[] points;
        /// <summary>
        /// Slope and intercept of y = a*x + b in pixel coordinates of the inner plot area, read by
        /// both charts and by GetIOLevel.
        /// </summary>
        float regressionA, regressionB;
        /// <summary>
        /// Largest memory among the chart points; the recommendation chart marks it and measures
        /// every level against the level there.
        /// </summary>
        long memYourSystem;

        /// <summary>
        /// Setting the rectangle reanalyses because points and regression are in pixels of that
        /// rectangle and would not match a new size.
        /// </summary>
        internal Rectangle ChartRect
        {
            get { return chartRect; }
            set
            {
                chartRect = value;
                DataAnalyse();
            }
        }

        // Метод включает реализацию двойной буферизации в текущем классе.
        // для того чтобы при перерисовках не было заметно мерцание.
        private void EnableDoubleBuffering()
        {
            // Установка стилей для флажков элемента управления,
            // которые указывают на то, что класс самостоятельно будет вызывать
            // функции перерисовки этого элемента.
            SetStyle(
              ControlStyles.UserPaint |
              ControlStyles.AllPaintingInWmPaint |
              ControlStyles.OptimizedDoubleBuffer, true
                );
            // Обновление с учетом внесенных изменений режима перерисовки.
            UpdateStyles();
        }

        /// <summary>
        /// Selecting the default item raises cbPCT_SelectedIndexChanged, which already analyses
        /// once; the explicit DataAnalyse below covers the case where no item matches and the index
        /// stays -1.
        /// </summary>
        public Page3_Chart(PageControl pageControl) : base(pageControl)
		{
            InitializeComponent();
            EnableDoubleBuffering();

            chartColors = new DefaultChartColors();

            for (int i = 0; i < cbPCT.Items.Count; i++)
            if ((string)cbPCT.Items[i] == PCT_DEFAULT.ToString())
            {
                cbPCT.SelectedIndex = i;
                break;
            }
            

            DataAnalyse();
            // Called with null arguments only to check the first button and set the logarithmic
            // chart before first paint.
            btnGraph1_Click(null, null);
		}

        /// <summary>
        /// Read through on every access, so data loaded from a file is seen by the next DataAnalyse
        /// without copying.
        /// </summary>
        private List<ServerData> serverData
        {
           get { return PageControl.Data.ServerStatistic; }
        }


        /// <summary>
        /// Text for the help button: the logarithmic explanation and the recommendations
        /// explanation on separate lines.
        /// </summary>
        private static string GetHint()
        {
            return Strings.ChartLogarithmic + Environment.NewLine + Strings.ChartRecomendations;
        }


        #region Methods
        private void InitializeGraphView()
        {
        }
        #endregion Methods

        #region EventHandlers

        /// <summary>
        /// Paints on the panel's Graphics using chartRect, which pnlGraph_Resize derives from this
        /// control's client area.
        /// </summary>
        private void pnlGraph_Paint(object sender, PaintEventArgs e)
        {
            Graphics hdc = e.Graphics;
            DrawCurrentChart(hdc);
        }

        /// <summary>
        /// Draws into whatever Graphics it is given, so the same code serves the screen panel and
        /// the printed page.
        /// </summary>
        private void DrawCurrentChart(Graphics hdc)
        {
            switch (chartForShow)
            {
                case chartTypes.LogarithmicChart:
                    DrawChartLogarithmic(hdc, chartRect);
                    break;
                case chartTypes.RecommendationChart:
                    DrawChartRecommendations(hdc, chartRect);
                    break;

            }
        }

        private void pnlGraph_Resize(object sender, EventArgs e)
        {            
            // Uses this control's client area less 50 pixels of height; the ChartRect setter
            // reanalyses before Refresh repaints the control and its panel.
            ChartRect = new Rectangle(ClientRectangle.Left, ClientRectangle.Top, ClientRectangle.Width, ClientRectangle.Height - 50);
            Refresh();
            
        }

        #endregion EventHandlers

        #region Implementation

        /// <summary>
        /// Picks the thinning percentage from the combo, parsing its text such as "15" to 15.
        /// </summary>
        private void DataAnalyse()
        {
            // The combo holds a number once an item is selected (drop-down-list style); a resize
            // while InitializeComponent still runs (font scaling under Mono) comes before that.
            DataAnalyse(cbPCT.SelectedIndex < 0 ? PCT_DEFAULT : int.Parse(cbPCT.Text));
        }

        /// <summary>
        /// Thins the samples, builds chart data, fixes decade bounds, converts to pixels and fits
        /// the regression, in that order, because each step uses the one before.
        /// </summary>
        private void DataAnalyse(int pct)
        {
            // With no samples there are no points, and both charts then show the not-enough-data
            // message.
            if (serverData.Count == 0)
            {
                points = new Point[] { };
                return;
            }

            List<ServerData> anSD = new List<ServerData>();

            // The newest sample is always kept and is the first reference for the thinning.
            anSD.Add(serverData[serverData.Count - 1]);

            long lastUsed = serverData[serverData.Count - 1].mem;

            // Walks from newest to oldest and keeps a sample only when the last kept memory
            // exceeds it by more than pct percent. With pct 10 and last kept 1000, a sample of 900
            // gives 1.111 and is kept, one of 950 gives 1.053 and is skipped.
            for (int i = serverData.Count - 2; i >= 0; i--)
            {
                long mem = serverData[i].mem;
                
                if ((float)lastUsed/mem > 1f + pct/100f)
                {
                    lastUsed = mem;
                    anSD.Add(serverData[i]);
                }
                
            }

            anSD.Reverse(); // чтоб был в порядке возрастания памяти

            List<ChartData> data = new List<ChartData>();

            // Each chart point is the ratio of the growth in ph to the growth in log between two
            // neighbouring kept samples, placed at the memory of the later sample. Pairs where log
            // or ph did not grow are dropped (a zero ratio has no place on the log axis), so the
            // chart can hold fewer points than there are kept samples.
            for (int i = 0; i < anSD.Count - 1; i++)
            {
                long d_ph = anSD[i + 1].ph - anSD[i].ph;
                long d_log = anSD[i + 1].log - anSD[i].log;
                if (d_log > 0 && d_ph > 0) data.Add(new ChartData(anSD[i + 1].mem, (float)d_ph / (float)d_log));
            }

            // Seeded with the extreme values so the first chart point always replaces them.
            xMin = long.MaxValue;
            yMin = float.MaxValue;
            xMax = 0;
            yMax = 0;
            foreach (ChartData cd in data)
            {
                if (cd.mem < xMin) xMin = cd.mem;
                if (cd.mem > xMax) xMax = cd.mem;

                if (cd.miss < yMin) yMin = cd.miss;
                if (cd.miss > yMax) yMax = cd.miss;
            }

            // Taken before the bounds are turned into exponents, so it is still a raw memory
            // value.
            memYourSystem = xMax;

            // Bounds become whole decades for the log axes. Memory from 2500 to 80000 gives xMin 3
            // and xMax 5, and the miss axis gets one extra decade below its minimum and ends at the
            // decade at or above its maximum.
            xMin = (int)Math.Log10(xMin);
            xMax = (int)Math.Log10(xMax) + 1;

            yMin = (int)Math.Log10(yMin) - 1;
            yMax = (int)Math.Ceiling(Math.Log10(yMax));

            // The local inset rectangle shadows the field, so the points land inside the plot
            // area, not the outer one.
            Rectangle chartRect = GetChartClientRect(this.chartRect); 

            points = new Point[data.Count];
            int counter = 0;
            foreach (ChartData cd in data)
            {
                points[counter++] = ChartDataToScreen(cd.mem, cd.miss, chartRect);
            }

            // With fewer than two points the fit is skipped and the old coefficients stay, but
            // both drawing methods stop early with a message in that case.
            if (points.Length < 2) return;

            GetLinearRegressionCoeff(points, out regressionA, out regressionB);
        }


        /// <summary>
        /// Least-squares line y = a*x + b fitted to screen pixel coordinates rather than to data
        /// values. Since both axes are logarithmic, this is a straight line in log-log space. The
        /// sums are long, so many points on a big drawing surface do not overflow them.
        /// </summary>
        private void GetLinearRegressionCoeff(Point[] points, out float a, out float b)
        {
            // With points (0,0) and (10,20): n 2, sums x 10, y 20, xy 200, xx 100, so a = (200 -
            // 400)/(100 - 200) = 2 and b = (20 - 2*10)/2 = 0.
            int n = points.Length;

            long sum_x = 0, sum_y = 0; 
            long sum_xy = 0, sum_xx = 0;

            foreach (Point p in points)
            {
                sum_x += p.X;
                sum_y += p.Y;
                sum_xy += p.X * p.Y;
                sum_xx += p.X * p.X;
            }

            // The numerator and the denominator are both the negation of the usual slope terms, so
            // the signs cancel and a is the ordinary least-squares slope.
            a = (float)(sum_x * sum_y - n * sum_xy) / (float)(sum_x * sum_x - n * sum_xx);
            b = (1.0f / n) * (sum_y - a * sum_x);
        }


        /// <summary>
        /// Plots the fitted level, as a percentage of the level at memYourSystem, over a linear
        /// memory axis from zero to memMax.
        /// </summary>
        private void DrawChartRecommendations(System.Drawing.Graphics hdc, Rectangle rect)
        {
            rect = GetChartClientRect(rect);

            hdc.FillRectangle(new SolidBrush(chartColors.COLOR_BACKGROUND), rect);
            hdc.DrawRectangle(new Pen(chartColors.COLOR_GRID), rect);
            
            // если данных недостаточно
            if (points.Length < 2)
            {
                DrawDataNotEnough(hdc, rect);
                return;
            }

            int memMin = 0;
                                     
            int memMax;
            
            // Sets the right edge of the axis from the analysed memory. For example 2,000,000 is
            // not below 1,572,864 but is below 3,145,728, so memMax becomes 8,388,608; from 8 *
            // 1024 * 1024 upward it is twice the memory.
            if (memYourSystem < 1.5f * 1024 * 1024)
                memMax = 4 * 1024 * 1024;
            else if (memYourSystem < 3f * 1024 * 1024)
                memMax = 8 * 1024 * 1024;
            else if (memYourSystem < 8f * 1024 * 1024)
                memMax = 16 * 1024 * 1024;
            else
                memMax = (int)memYourSystem * 2;

            const int percentMin = 0;
            // Reference level for all percentages; the marked system therefore sits at 100%.
            float ioNow = GetIOLevel(memYourSystem);
            // The top of the percent axis is the larger of the level at the smaller of 512*1024
            // and 90% of the memory, and the level at memMax, both relative to ioNow, so both ends
            // of the curve fit.
            int percentMax = (int)(GetIOLevel(Math.Min(512 * 1024, (int)(memYourSystem * 0.9))) / ioNow * 100);
            percentMax = Math.Max(percentMax, (int)(GetIOLevel(memMax) / ioNow * 100));
            
            DrawGridRecommendations(hdc, rect, memMin, memMax, percentMin, percentMax);
                        
            // Linear position of the system's memory between memMin and memMax across the plot
            // width.
            int x = (int) (((float)(memYourSystem - memMin)/(float)(memMax - memMin)) * rect.Width + rect.Left);

            Pen redPen = new Pen(chartColors.COLOR_YOUR_SYSTEM, 2);
            hdc.DrawLine(redPen, x, rect.Top, x, rect.Bottom);

            StringFormat sf = new StringFormat();
            sf.FormatFlags = StringFormatFlags.DirectionVertical;
            hdc.DrawString(Strings.YourSystem, FONT_TEXT, new SolidBrush(chartColors.COLOR_YOUR_SYSTEM), x + 2, rect.Top + 5, sf);

            // Clipping is set only after the grid, whose labels and captions sit outside rect and
            // would otherwise be cut off.
            hdc.Clip = new Region(rect);

            Pen colouredPen = chartColors.PEN_RECOMMENDATION_LINE;
            Point[] pts = new Point[rect.Width - 1];
            // Samples every third pixel column and maps each column back to memory, then to the
            // fitted level and to a y in the percent range.
            for (int i = rect.Left + 1; i < rect.Right; i += 3)
            {
                float memKB = (float)(i - rect.Left)/(float)(rect.Width)*(memMax - memMin) + memMin;
                float ioLevel = GetIOLevel(memKB); 
                float iolevelPCT = ioLevel / ioNow * 100.0f;
                int y = (int)(rect.Bottom - ((float)(iolevelPCT - percentMin) / (float)(percentMax - percentMin)) * rect.Height);
                // Clamps y so a steep curve off the plot still yields a moderate pixel coordinate
                // for the clipped drawing.
                if (y < -100000) y = -100000;
                if (y > 100000) y = 100000;
                pts[i - (rect.Left + 1)] = new Point(i, y);

                hdc.DrawRectangle(colouredPen, i, y, 1, 1);
            }

        }

        /// <summary>
        /// Draws memory gridlines labelled in units of 1024*1024 and percent gridlines, then the
        /// axis captions.
        /// </summary>
        private void DrawGridRecommendations(Graphics hdc, Rectangle rect, int memMin, int memMax, int minPercent, int maxPercent)
        {
            Pen pen = new Pen(new HatchBrush(HatchStyle.LightHorizontal, chartColors.COLOR_GRID, chartColors.COLOR_BACKGROUND));


            // Step is a whole number of 1024*1024 units, about a twentieth of the range but at
            // least one. For memMax 8*1024*1024 the step is one unit and the labels read 0 to 7,
            // since memMax itself is excluded.
            for (int i = memMin + 1; i < memMax; i += Math.Max(1, memMax / 1024 / 1024 / 20) * 1024 * 1024 )
            {
                int x = (int)(((float)(i - memMin) / (float)(memMax - memMin)) * rect.Width + rect.Left);
                hdc.DrawLine(pen, x, rect.Top, x, rect.Bottom);
                if (i == memMin) continue;
                string memGB = (i / 1024 / 1024).ToString();
                hdc.DrawString(memGB, FONT_TEXT, chartColors.BRUSH_TEXT_LEGEND, x - hdc.MeasureString(memGB, FONT_TEXT).Width / 2, rect.Bottom);
            }

            // Roughly one percent label per 30 pixels (at least one label), snapped up to 10, 20, 50
            // or 100, or above that to a multiple of 100.
            int percentStep = (maxPercent - minPercent) / Math.Max(1, rect.Height / 30);

            // For example a 300% range over 450 pixels gives 15 labels and a raw step of 20, which
            // stays 20; a raw step of 270 becomes 200.
            if (percentStep <= 10) 
                percentStep = 10;
            else if (percentStep <= 20) 
                percentStep = 20;
            else if (percentStep <= 50) 
                percentStep = 50;
            else if (percentStep <= 100) 
                percentStep = 100;
            else
                percentStep = percentStep / 100 * 100;

            pen = new Pen(new HatchBrush(HatchStyle.LightVertical, chartColors.COLOR_GRID, chartColors.COLOR_BACKGROUND));
            // Lines run from minPercent up to maxPercent inclusive, with labels placed to the left
            // of the plot.
            for (int i = minPercent;  i <= maxPercent;  i += percentStep )
            {
                int y = (int)(rect.Bottom - (float)(i - minPercent) / (float)(maxPercent - minPercent) * rect.Height);
                hdc.DrawLine(pen, rect.Left, y, rect.Right, y);
                string percent = i.ToString() + '%';
                hdc.DrawString(percent, FONT_TEXT, chartColors.BRUSH_TEXT_LEGEND, rect.Left - hdc.MeasureString(percent, FONT_TEXT).Width, y - 10);
            }

            DrawAxisCaptionsRecommendations(hdc, rect);
        }

        /// <summary>
        /// Memory caption centred above the plot, level caption written vertically just right of
        /// it.
        /// </summary>
        private void DrawAxisCaptionsRecommendations(Graphics hdc, Rectangle rect)
        {
            int x = rect.Left + rect.Width / 2 - (int)hdc.MeasureString(Strings.MemoryGB, FONT_TEXT).Width / 2;
            hdc.DrawString(Strings.MemoryGB, FONT_TEXT, chartColors.BRUSH_TEXT_LEGEND, x, rect.Top - 20);

            StringFormat sf = new StringFormat();
            sf.FormatFlags = StringFormatFlags.DirectionVertical;
            int y = rect.Top + rect.Height / 2 - (int)hdc.MeasureString(Strings.IOLevel, FONT_TEXT, 20, sf).Height / 2;
            hdc.DrawString(Strings.IOLevel, FONT_TEXT, chartColors.BRUSH_TEXT_LEGEND, rect.Right, y, sf);
        }


        /// <summary>
        /// Inverts the chart mapping: memory to pixel x, x through the fitted line to pixel y, and
        /// y back to a ratio on the log miss axis. The result is the fitted ratio at that memory.
        /// </summary>
        private float GetIOLevel(float mem)
        {
            // The points and the regression are in the inner plot area from GetChartClientRect,
            // so the line is read in that frame.
            Rectangle chartRect = GetChartClientRect(this.chartRect);
            // Same mapping as ChartDataToScreen for memory, done in double so fractional memory
            // values keep their position.
            double xLogSys = (Math.Log10(mem) - xMin) / (double)(xMax - xMin) * chartRect.Width + chartRect.Left;
            double yLog = regressionB + xLogSys * regressionA;
            // Inverse of the miss mapping: y at the top gives 10 to the yMax, y at the bottom
            // gives 10 to the yMin.
            double io = Math.Pow(10.0, (yLog - chartRect.Top) * (yMin - yMax) / chartRect.Height + yMax);
            return (float)io;
        }


        /// <summary>
        /// Draws the data points, the polyline joining them and the fitted line across the full
        /// plot width.
        /// </summary>
        private void DrawChartLogarithmic(Graphics hdc, Rectangle rect)
        {
            rect = GetChartClientRect(rect);

            hdc.FillRectangle(new SolidBrush(chartColors.COLOR_BACKGROUND), rect);

            if (points.Length < 2)
            {
                DrawDataNotEnough(hdc, rect);
                return;
            }

            // Grid first and clip afterwards, so the decade labels outside rect remain visible.
            DrawGridLogarithmic(hdc, rect);

            hdc.Clip = new Region(rect);

            Pen pen = chartColors.PEN_LOGARITHMIC_POINT;

            foreach (Point p in points) hdc.DrawRectangle(pen, p.X - 1, p.Y - 1, 3, 3);

            pen = chartColors.PEN_LOGARITHMIC_LINE;
            // Points are already in ascending memory, so the polyline runs left to right.
            hdc.DrawLines(pen, points);

            pen = chartColors.PEN_LOGARITHMIC_EXTRAPOLATION;

            int x1 = rect.Left;
            int x2 = rect.Right;

            // Regression is in pixel space, so evaluating it at the plot's left and right edges
            // gives the extrapolated line directly.
            hdc.DrawLine(pen, x1, (int)(regressionB + regressionA * x1), x2, (int)(regressionB + regressionA * x2));
        }


        /// <summary>
        /// Centres the not-enough-data message in the plot, using the chart text brush so it shows
        /// on either palette's background.
        /// </summary>
        private void DrawDataNotEnough(Graphics hdc, Rectangle rect)
        {
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            hdc.DrawString(Strings.CountCollectedNotEnough, FONT_TEXT, chartColors.BRUSH_TEXT_CHART, rect, sf);
        }

        /// <summary>
        /// Inset for labels: 60 pixels left, 40 right, 20 top and 5 bottom. A 660 by 460 area
        /// becomes 560 by 435 starting at (60, 20).
        /// </summary>
        private static Rectangle GetChartClientRect(Rectangle rect)
        {
            rect.X += 60;
            rect.Width -= (60 + 40);

            rect.Y += 20;
            rect.Height -= 25;

            return rect;
        }

        /// <summary>
        /// One gridline per decade on each axis between the exponent bounds from DataAnalyse.
        /// </summary>
        private void DrawGridLogarithmic(Graphics hdc, Rectangle rect)
        {
            Pen pen = new Pen(new HatchBrush(HatchStyle.LightHorizontal, chartColors.COLOR_GRID, chartColors.COLOR_BACKGROUND));

            for (long i = xMin; i <= xMax; i++)
            {
                // Decade value of memory; the label divides it by 1000 to match the megabyte
                // caption, and the first decade is left unlabelled.
                long x10 = (long)Math.Pow(10, i);
                int x = ChartDataToScreen(x10, rect);
                hdc.DrawLine(pen, x, rect.Top, x, rect.Bottom);
                if (i == xMin) continue;
                string memMB = (x10 / 1000).ToString();
                hdc.DrawString(memMB, FONT_TEXT, chartColors.BRUSH_TEXT_LEGEND, x - hdc.MeasureString(memMB, FONT_TEXT).Width / 2, rect.Bottom);
            }

            pen = new Pen(new HatchBrush(HatchStyle.LightVertical, chartColors.COLOR_GRID, chartColors.COLOR_BACKGROUND));
            // Miss decades run from yMin upward; y10 is a float, so the miss overload of
            // ChartDataToScreen is chosen.
            for (int i = (int)yMin; i <= yMax; i++)
            {
                float y10 = (float)Math.Pow(10, i);
                int y = ChartDataToScreen(y10, rect);
                hdc.DrawLine(pen, rect.Left, y, rect.Right, y);
                string miss = y10.ToString();
                hdc.DrawString(miss, FONT_TEXT, chartColors.BRUSH_TEXT_LEGEND, rect.Left - hdc.MeasureString(miss, FONT_TEXT).Width, y - 10);
            }

            DrawAxisCaptionsLogarithmic(hdc, rect);
        }

        private void DrawAxisCaptionsLogarithmic(Graphics hdc, Rectangle rect)
        {
            int x = rect.Left + rect.Width / 2 - (int)hdc.MeasureString(Strings.MemoryMB, FONT_TEXT).Width / 2;
            hdc.DrawString(Strings.MemoryMB, FONT_TEXT, chartColors.BRUSH_TEXT_LEGEND, x, rect.Top - 20);

            StringFormat sf = new StringFormat();
            sf.FormatFlags = StringFormatFlags.DirectionVertical;
            int y = rect.Top + rect.Height / 2 - (int)hdc.MeasureString(Strings.CacheMisses, FONT_TEXT, 20, sf).Height / 2;
            hdc.DrawString(Strings.CacheMisses, FONT_TEXT, chartColors.BRUSH_TEXT_LEGEND, rect.Right, y, sf);
        }

        /// <summary>
        /// Converts one data pair to a screen point with the two single-axis overloads below.
        /// </summary>
        private Point ChartDataToScreen(long mem, float miss, Rectangle rect)
        {
            return new Point(ChartDataToScreen(mem,rect), ChartDataToScreen(miss, rect));
        }

        /// <summary>
        /// The memory and miss overloads differ only by parameter type, so memory must be passed as
        /// long and ratios as float to get the right axis.
        /// </summary>
        private int ChartDataToScreen(long mem, Rectangle rect)
        {
            // With xMin 3 and xMax 5, memory 10,000 has log 4 and lands halfway across the width.
            return (int)(((float)(Math.Log10(mem) - xMin)/(xMax - xMin)) * rect.Width) + rect.Left;
        }

        private int ChartDataToScreen(float miss, Rectangle rect)
        {
            // Divided by yMin - yMax, so larger ratios go up: 10 to the yMax maps to the top edge.
            return (int)((Math.Log10(miss) - yMax)/(yMin - yMax) * rect.Height) + rect.Top;
        }



        /// <summary>
        /// Brushes, colours and pens for one look of the charts; the two subclasses fill them for
        /// screen and for paper.
        /// </summary>
        private class ChartColors
        {
            public Brush BRUSH_TEXT_LEGEND;
            public Brush BRUSH_TEXT_CHART;
            public Color COLOR_GRID;
            public Color COLOR_BACKGROUND;
            public Color COLOR_YOUR_SYSTEM;
            public Pen PEN_RECOMMENDATION_LINE;
            public Pen PEN_LOGARITHMIC_POINT;
            public Pen PEN_LOGARITHMIC_LINE;
            public Pen PEN_LOGARITHMIC_EXTRAPOLATION;
        }

        /// <summary>
        /// Screen palette: light lines and white text on a black plot.
        /// </summary>
        private class DefaultChartColors : ChartColors
        {
            public DefaultChartColors()
            {
                BRUSH_TEXT_LEGEND = Brushes.Black;
                BRUSH_TEXT_CHART = Brushes.White;
                COLOR_GRID = Color.Gray;
                COLOR_BACKGROUND = Color.Black;
                COLOR_YOUR_SYSTEM = Color.Red;
                PEN_RECOMMENDATION_LINE = new Pen(Color.Yellow);
                PEN_LOGARITHMIC_POINT = new Pen(Color.White);
                PEN_LOGARITHMIC_LINE = new Pen(Color.Yellow);
                PEN_LOGARITHMIC_EXTRAPOLATION = new Pen(Color.Red);
            }
        }

        /// <summary>
        /// Print palette: everything black on a white plot.
        /// </summary>
        private class PrintChartColors : ChartColors
        {
            public PrintChartColors()
            {
                BRUSH_TEXT_LEGEND = Brushes.Black;
                BRUSH_TEXT_CHART = Brushes.Black;
                COLOR_GRID = Color.Gray;
                COLOR_BACKGROUND = Color.White;
                COLOR_YOUR_SYSTEM = Color.Black;
                PEN_RECOMMENDATION_LINE = new Pen(Color.Black);
                PEN_LOGARITHMIC_POINT = new Pen(Color.Black);
                PEN_LOGARITHMIC_LINE = new Pen(Color.Black);
                PEN_LOGARITHMIC_EXTRAPOLATION = new Pen(Color.Black);
            }
        }

        /// <summary>
        /// One chart sample: memory of the later kept sample and the ratio of ph growth to log
        /// growth.
        /// </summary>
        public struct ChartData
        {
            public long mem;
            public float miss;
            public ChartData(long _mem, float _miss)
            {
                mem = _mem;
                miss = _miss;
            }
        }

        #endregion Implementation

        #region Printing
        /// <summary>
        /// Created on first use by printDocument and then reused.
        /// </summary>
        PrintDocument docPrint;
        private System.Windows.Forms.Panel pnlGraph;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripButton btnGraph1;
        private System.Windows.Forms.ToolStripButton btnGraph2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton btnLoadFile;
        private System.Windows.Forms.PrintDialog printDialog1;
        private System.Windows.Forms.ToolTip toolChart;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.ToolStripButton btnSaveToFile;

        private System.Windows.Forms.ToolStripButton btnPrint;
        private System.Windows.Forms.ToolStripButton btnHelp;
        private ToolStripLabel lblPCT;
        private ToolStripComboBox cbPCT;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton btnCloseChart;

        /// <summary>
        /// Creates the document once and hooks document_PrintPage a single time, so repeated prints
        /// do not add handlers.
        /// </summary>
        private PrintDocument printDocument
        {
            get
            {
                if (docPrint == null)
                {
                    docPrint = new PrintDocument();
                    docPrint.PrintPage += new PrintPageEventHandler(document_PrintPage);
                }
                return docPrint;
            }
        }
        #endregion Printing

        #region EventHandlers

        /// <summary>
        /// Shows the print dialog for the shared document and prints only when the user confirms.
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                printDialog1.Document = printDocument;

                DialogResult result = printDialog1.ShowDialog();
                if (result == DialogResult.OK)
                {
                    printDocument.Print();
                }
            }
            catch (Exception ex)
            {
                // No printer (or no print system) is reported, not thrown at the form.
                MessageBox.Show(ex.Message, Strings.PLUGIN_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Shared by every drawing and measuring call on the page, both screen and print.
        /// </summary>
        private static Font FONT_TEXT = new Font("Arial", 10);



        /// <summary>
        /// Draws the current chart into the page margins with the print palette and restores the
        /// screen state even if drawing throws.
        /// </summary>
        private void document_PrintPage(object sender, PrintPageEventArgs e)
        {

            ChartColors savedChartColors = chartColors;
            chartColors = new PrintChartColors();

            Rectangle savedRect = chartRect;

            // Going through the property reruns DataAnalyse, so points and regression are rebuilt
            // for the page size.
            ChartRect = e.MarginBounds;            

            try
            {
                DrawCurrentChart(e.Graphics);
            }
            finally
            {
                // Restoring through the property again reanalyses for the screen rectangle.
                ChartRect = savedRect;
                chartColors = savedChartColors;
                // The whole chart fits one page, so printing always stops after this one.
                e.HasMorePages = false;
            }
        }

        /// <summary>
        /// A new percentage changes which samples are kept, so data is reanalysed before
        /// repainting.
        /// </summary>
        private void cbPCT_SelectedIndexChanged(object sender, EventArgs e)
        {
            DataAnalyse();
            Refresh();
        }

        /// <summary>
        /// Switching charts needs no reanalysis, since both read the same points and regression.
        /// </summary>
        private void btnGraph1_Click(object sender, EventArgs e)
        {
            btnGraph1.Checked = true;
            btnGraph2.Checked = false;
            
            chartForShow = chartTypes.LogarithmicChart;

            Refresh();                        

        }

        private void btnGraph2_Click(object sender, EventArgs e)
        {
            btnGraph1.Checked = false;
            btnGraph2.Checked = true;

            chartForShow = chartTypes.RecommendationChart;

            Refresh();
        }

        /// <summary>
        /// Opens a modal window with both chart explanations from GetHint.
        /// </summary>
        private void btnExplanation_Click(object sender, EventArgs e)
        {            
            HintForm hintForm = new HintForm(Strings.PLUGIN_NAME, GetHint());
            hintForm.ShowDialog();
        }

        #endregion Methods

        /// <summary>
        /// Writes the current data to the chosen file through PageControl.Data.
        /// </summary>
        private void btnSaveToFile_Click(object sender, EventArgs e)
        {            
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                PageControl.Data.SaveDataToFile(saveFileDialog1.FileName);
            }
        }

        /// <summary>
        /// After loading, serverData returns the new samples, so the chart is reanalysed and
        /// repainted.
        /// </summary>
        private void btnLoadFile_Click(object sender, EventArgs e)
        {            
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                PageControl.Data.LoadDataFromFile(openFileDialog1.FileName);                
                DataAnalyse();
                Refresh();
            }
        }

        /// <summary>
        /// Leaves the chart by switching the page control back to the start page.
        /// </summary>
        private void btnCloseChart_Click(object sender, EventArgs e)
        {
            PageControl.SelectedPage = MAPage.StartPage;
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes only the designer container; the pens, brushes and print document created
            // in code are not part of it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }




        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Page3_Chart));
            this.pnlGraph = new System.Windows.Forms.Panel();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.btnSaveToFile = new System.Windows.Forms.ToolStripButton();
            this.btnLoadFile = new System.Windows.Forms.ToolStripButton();
            this.btnPrint = new System.Windows.Forms.ToolStripButton();
            this.btnHelp = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.lblPCT = new System.Windows.Forms.ToolStripLabel();
            this.cbPCT = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnGraph1 = new System.Windows.Forms.ToolStripButton();
            this.btnGraph2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnCloseChart = new System.Windows.Forms.ToolStripButton();
            this.printDialog1 = new System.Windows.Forms.PrintDialog();
            this.toolChart = new System.Windows.Forms.ToolTip(this.components);
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.toolStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlGraph
            // 
            this.pnlGraph.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlGraph.Location = new System.Drawing.Point(0, 28);
            this.pnlGraph.Name = "pnlGraph";
            this.pnlGraph.Size = new System.Drawing.Size(660, 479);
            this.pnlGraph.TabIndex = 1;
            this.pnlGraph.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlGraph_Paint);
            this.pnlGraph.Resize += new System.EventHandler(this.pnlGraph_Resize);
            // 
            // toolStrip2
            // 
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnSaveToFile,
            this.btnLoadFile,
            this.btnPrint,
            this.btnHelp,
            this.toolStripSeparator4,
            this.lblPCT,
            this.cbPCT,
            this.toolStripSeparator1,
            this.btnGraph1,
            this.btnGraph2,
            this.toolStripSeparator2,
            this.btnCloseChart});
            this.toolStrip2.Location = new System.Drawing.Point(0, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip2.Size = new System.Drawing.Size(660, 25);
            this.toolStrip2.TabIndex = 2;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // btnSaveToFile
            // 
            this.btnSaveToFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnSaveToFile.Image = ((System.Drawing.Image)(resources.GetObject("btnSaveToFile.Image")));
            this.btnSaveToFile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSaveToFile.Name = "btnSaveToFile";
            this.btnSaveToFile.Size = new System.Drawing.Size(66, 22);
            this.btnSaveToFile.Text = "Save to file";
            this.btnSaveToFile.Visible = false;
            this.btnSaveToFile.Click += new System.EventHandler(this.btnSaveToFile_Click);
            // 
            // btnLoadFile
            // 
            this.btnLoadFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnLoadFile.Image = ((System.Drawing.Image)(resources.GetObject("btnLoadFile.Image")));
            this.btnLoadFile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnLoadFile.Name = "btnLoadFile";
            this.btnLoadFile.Size = new System.Drawing.Size(53, 22);
            this.btnLoadFile.Text = "Load file";
            this.btnLoadFile.Visible = false;
            this.btnLoadFile.Click += new System.EventHandler(this.btnLoadFile_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnPrint.Image = ((System.Drawing.Image)(resources.GetObject("btnPrint.Image")));
            this.btnPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(34, 22);
            this.btnPrint.Text = "Print";
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnHelp
            // 
            this.btnHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnHelp.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.Image")));
            this.btnHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(23, 22);
            this.btnHelp.Text = "?";
            this.btnHelp.Click += new System.EventHandler(this.btnExplanation_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // lblPCT
            // 
            this.lblPCT.Name = "lblPCT";
            this.lblPCT.Size = new System.Drawing.Size(26, 22);
            this.lblPCT.Text = "%";
            // 
            // cbPCT
            // 
            this.cbPCT.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPCT.DropDownWidth = 50;
            this.cbPCT.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10",
            "15",
            "20",
            "25",
            "30",
            "40",
            "50"});
            this.cbPCT.MaxDropDownItems = 20;
            this.cbPCT.Name = "cbPCT";
            this.cbPCT.Size = new System.Drawing.Size(75, 25);
            this.cbPCT.SelectedIndexChanged += new System.EventHandler(this.cbPCT_SelectedIndexChanged);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // btnGraph1
            // 
            this.btnGraph1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnGraph1.Name = "btnGraph1";
            this.btnGraph1.Size = new System.Drawing.Size(100, 22);
            this.btnGraph1.Text = "Graph Logarithmic";
            this.btnGraph1.Click += new System.EventHandler(this.btnGraph1_Click);
            // 
            // btnGraph2
            // 
            this.btnGraph2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnGraph2.Name = "btnGraph2";
            this.btnGraph2.Size = new System.Drawing.Size(128, 22);
            this.btnGraph2.Text = "Graph Recommendation";
            this.btnGraph2.Click += new System.EventHandler(this.btnGraph2_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // btnCloseChart
            // 
            this.btnCloseChart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnCloseChart.Image = ((System.Drawing.Image)(resources.GetObject("btnCloseChart.Image")));
            this.btnCloseChart.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCloseChart.Name = "btnCloseChart";
            this.btnCloseChart.Size = new System.Drawing.Size(66, 22);
            this.btnCloseChart.Text = "Close chart";
            this.btnCloseChart.Click += new System.EventHandler(this.btnCloseChart_Click);
            // 
            // toolChart
            // 
            this.toolChart.AutoPopDelay = 5000;
            this.toolChart.InitialDelay = 500;
            this.toolChart.ReshowDelay = 100;
            this.toolChart.ShowAlways = true;
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.DefaultExt = "csv";
            this.saveFileDialog1.FileName = "MemoryAdvisor.csv";
            this.saveFileDialog1.Filter = "csv files|*.csv";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.DefaultExt = "csv";
            this.openFileDialog1.FileName = "MemoryAdvisor.csv";
            this.openFileDialog1.Filter = "csv files|*.csv";
            // 
            // Page3_Chart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStrip2);
            this.Controls.Add(this.pnlGraph);
            this.Name = "Page3_Chart";
            this.Size = new System.Drawing.Size(660, 510);
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
