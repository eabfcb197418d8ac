/*
 * Creates coloured labels, one per ValueToSmile entry, down the left edge of a chart host. After
 * each chart paint it draws lines from each label to its Y value, and it toggles a pie-chart
 * overlay that gives write, read, lock and CPU waits as percentages with advice text. AddSmiles
 * creates the labels and hooks chart_PostPaint, RemoveSmiles unhooks it and removes the labels,
 * and RefreshSmiles runs those two in that order. The state is static and shared by every chart:
 * the one overlay in graphCircle and its last table in dt. RefreshPieChart does work only while
 * ShowHidePieChart has the overlay open.
 */
using System;
using System.Collections.Generic;
using Dundas.Charting.WinControl;
using System.Drawing;
using Zalbemex.DbTools.Plugins.WaitsLogger.Data;
using Zalbemex.DbTools.Plugins.WaitsLogger.Properties;
using Zalbemex.DbTools.Plugins.WaitsLogger.Data.Charts;
using Zalbemex.DbTools.Common;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts
{
    public class SmileHelper
    {
        /// <summary>
        /// The open pie-chart overlay, or null when none is shown; ShowHidePieChart toggles on this
        /// and RefreshPieChart skips when it is null.
        /// </summary>
        private static GraphCircleControl graphCircle = null;
        private static System.Data.DataTable dt;
        private static bool _isSmilesVisible = true;
        private static int _textVisibleWidth = 300;

        /// <summary>
        /// Left offset of the chart in normal mode, leaving a strip where the labels sit at x = 0.
        /// </summary>
        const int shiftX = 46;

        public static bool IsSmilesVisible
        {
            get { return true; }
            set { _isSmilesVisible = value; }
        }

        public static int TextVisibleWidth
        {
            get { return _textVisibleWidth; }
            set { _textVisibleWidth = value; }
        }

        /// <summary>
        /// Add smiles to chart
        /// </summary>
        /// <param name="chartControl"></param>
        public static void AddSmiles(IChartControl chartControl)
        {
            Dundas.Charting.WinControl.Chart chart = chartControl.GetCharts()[0];
            Axis yAxis = chart.ChartAreas[0].AxisY;
            if (chart.Series[0].Points.Count == 0)
                return;

            // Labels are shown and the chart shifted only when the host is wider than
            // TextVisibleWidth (300 by default); otherwise the labels are still created but
            // hidden, and chart_PostPaint draws only a horizontal line for them.
            bool IsNormalMode = chartControl.GetControl().Width > TextVisibleWidth;

            double prevY = double.MaxValue;
            for (int i = 0; i < chartControl.GetValueToSmiles().Length; i++)
            {
                ValueToSmile val = chartControl.GetValueToSmiles()[i];
                // Values below the axis minimum get no label.
                if (val.Value < yAxis.Minimum)
                    continue;

                // Tooltips longer than nine characters get a 26-pixel box and others a 12-pixel
                // one, centred on the value's pixel position.
                int height = val.Tooltip.Length > 9 ? 26 : 12;
                double y = yAxis.ValueToPixelPosition(val.Value) - height / 2; 
                // Each label ends at least its own height above the previous one: with prevY 200,
                // y 190 and height 12, the gap of 10 is too small, so y becomes 188; a y below
                // prevY also ends at prevY - height.
                if (prevY - y < height)
                    y = prevY - height; // align down

                prevY = y;
                // Once a label would reach the top 35 pixels, placement stops; if this happens for
                // the first entry, its label is instead pinned 8 pixels above the axis maximum.
                if (y < 35)
                {
                    if (i > 0)
                        break;
                    y = yAxis.ValueToPixelPosition(yAxis.Maximum) - 8;
                    val = chartControl.GetValueToSmiles()[0];
                }
                System.Windows.Forms.Label lbl = new System.Windows.Forms.Label();
                lbl.Tag = val;
                lbl.Text = val.Tooltip;
                // RemoveSmiles disposes this font along with the label.
                lbl.Font = new Font(lbl.Font.FontFamily, 7);
                lbl.ForeColor = val.Color;
                lbl.Location = new Point(0, (int)y);
                lbl.Size = new Size(49, height);
                lbl.TabStop = false;
                lbl.Visible = IsNormalMode;
                chartControl.GetControl().Controls.Add(lbl);
                lbl.BringToFront();

                // An entry above the axis maximum still gets a label, but no later entry does.
                if (val.Value > yAxis.Maximum)
                    break;
            }
            if (IsNormalMode)
            {
                chartControl.GetControl().BackColor = System.Drawing.Color.White;
                chart.Dock = System.Windows.Forms.DockStyle.None;
                // The chart is undocked and moved shiftX pixels right, then anchored on all sides
                // so it keeps that offset when the host resizes.
                chart.SetBounds(shiftX, 0, chartControl.GetControl().Width - shiftX, chartControl.GetControl().Height);
                chart.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top
                    | System.Windows.Forms.AnchorStyles.Bottom)
                    | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
            }
            else
            {
                chartControl.GetControl().BackColor = Color.White;
                chart.Dock = System.Windows.Forms.DockStyle.Fill;
            }
            // The handler is a static method, so RemoveSmiles can detach it with a new delegate; a
            // second AddSmiles without RemoveSmiles would attach it again and add another set of
            // labels.
            chart.PostPaint += new PaintEventHandler(chart_PostPaint);
        }

        /// <summary>
        /// Remove smiles from chart
        /// </summary>
        /// <param name="chartControl"></param>
        public static void RemoveSmiles(IChartControl chartControl)
        {
            Dundas.Charting.WinControl.Chart chart = chartControl.GetCharts()[0];
            chart.PostPaint -= new PaintEventHandler(chart_PostPaint);

            // Removes and disposes every Label on the host control (with the font AddSmiles gave
            // it), not only the ones added here; the loop runs backwards because RemoveAt shifts
            // later indices.
            for (int i = chartControl.GetControl().Controls.Count - 1; i >= 0; i--)
            {
                System.Windows.Forms.Control lbl = chartControl.GetControl().Controls[i];
                if (lbl.GetType() == typeof(System.Windows.Forms.Label))
                {
                    chartControl.GetControl().Controls.RemoveAt(i);
                    lbl.Font.Dispose();
                    lbl.Dispose();
                }
            }
        }

        /// <summary>
        /// Removal runs first so the old handler and labels are gone before AddSmiles places new
        /// ones for the current axis scale and host width.
        /// </summary>
        public static void RefreshSmiles(IChartControl chartControl)
        {
            if (IsSmilesVisible)
            {
                RemoveSmiles(chartControl);
                AddSmiles(chartControl);
            }
        }

        /// <summary>
        /// Acts only when the painted element is a ChartArea, and draws for every Label on the
        /// chart's parent, casting its Tag to ValueToSmile.
        /// </summary>
        static void chart_PostPaint(object sender, ChartPaintEventArgs e)
        {
            Dundas.Charting.WinControl.ChartArea area = sender as Dundas.Charting.WinControl.ChartArea;
            if (area == null)
                return;
            for (int i = e.Chart.Parent.Controls.Count - 1; i >= 0; i--)
            {
                System.Windows.Forms.Control c = e.Chart.Parent.Controls[i];
                if (c.GetType() == typeof(System.Windows.Forms.Label))
                {
                    // x is 25 pixels left of the plot's left edge; a visible label gets a line
                    // from x = 4 at its centre to this point at the value's height, then across to
                    // 25 pixels short of the plot's right edge.
                    float x = (float)area.AxisX.ValueToPixelPosition(area.AxisX.Minimum) - 25;
                    float y = c.Top + c.Height / 2;
                    float y2 = (float)area.AxisY.ValueToPixelPosition(((ValueToSmile)c.Tag).Value);
                    // A value in the top 35 pixels, as with the pinned label from AddSmiles, is
                    // drawn at the label's centre height instead.
                    if (y2 < 35)
                        y2 = y;
                    System.Drawing.Drawing2D.HatchBrush brush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.DarkVertical,
                        ((ValueToSmile)c.Tag).Color, Color.LightBlue);
                    Pen pen = new Pen(brush, 2);
                    float maxX = (float)area.AxisX.ValueToPixelPosition(area.AxisX.Maximum) - 25;
                    // Drawing errors are swallowed so one label does not stop the paint; the pen
                    // and brush are disposed afterwards either way.
                    try
                    {
                        if (c.Visible)
                        {
                            e.ChartGraphics.DrawLine(pen, 4, y, x, y2);
                            e.ChartGraphics.DrawLine(pen, x, y2, maxX, y2);
                        }
                        else
                            e.ChartGraphics.DrawLine(pen, (float)area.AxisX.ValueToPixelPosition(area.AxisX.Minimum), y2, maxX, y2);
                    }
                    catch { }
                    pen.Dispose();
                    brush.Dispose();
                }
            }
        }

        public static void ShowHideSmiles(IChartControl chartControl, System.Windows.Forms.Button btnShowSmiles)
        {
            RefreshSmiles(chartControl);
        }

        /// <summary>
        /// Only clears the reference; the overlay control is not removed from its host here.
        /// </summary>
        internal static void HidePieChart()
        {
            graphCircle = null;
        }
        /// <summary>
        /// The first call creates and fills the overlay, docks it over the chart and swaps the
        /// button image; the next call removes it and restores the image. The button is brought to
        /// front so it stays clickable above the overlay.
        /// </summary>
        internal static void ShowHidePieChart(IChartControl chartControl, System.Windows.Forms.Button btnShowSmiles)
        {
            if (graphCircle == null)
            {
                graphCircle = new GraphCircleControl();

                RefreshPieChart(chartControl);

                // show pie chart
                graphCircle.Dock = System.Windows.Forms.DockStyle.Fill;

                chartControl.GetControl().Controls.Add(graphCircle);
                graphCircle.BringToFront();
                btnShowSmiles.Image = Resources.smile_button2;
                btnShowSmiles.BringToFront();
            }
            else
            {
                btnShowSmiles.Image = Resources.smile_button1;
                chartControl.GetControl().Controls.Remove(graphCircle);
                graphCircle = null;
            }
        }

        /// <summary>
        /// Sums each wait column over the chart's List&lt;WaitsData&gt; source and turns the totals
        /// into percentages of their sum, so 10, 30, 0 and 60 give 10, 30, 0 and 60 percent. Any
        /// other source gives four zeros, and a zero sum leaves the totals unscaled.
        /// </summary>
        private static void GetDataForPieChart(Dundas.Charting.WinControl.Chart chart, out double writes, out double reads, out double locks, out double cpu)
        {
            writes = 0; reads = 0; locks = 0; cpu = 0;
            List<WaitsData> waits = chart.DataSource as List<WaitsData>;
            if (waits == null)
                return;
            foreach (WaitsData data in waits)
            {
                writes += data.Writes;
                reads += data.Reads;
                locks += data.Locks;
                cpu += data.CPU;
            }
            double sum = writes + reads + locks + cpu;
            if (sum != 0)
            {
                writes = writes / sum * 100;
                reads = reads / sum * 100;
                locks = locks / sum * 100;
                cpu = cpu / sum * 100;
            }
        }

        internal static void RefreshPieChart(IChartControl chartControl)
        {
            if (graphCircle != null)
            {
                double writes, reads, locks, cpu;

                GetDataForPieChart(chartControl.GetCharts()[0], out writes, out reads, out locks, out cpu);

                // Rebuilt on each refresh with one row per category: display name, the word used
                // in the advice sentence, the advice text and the percentage.
                dt = new System.Data.DataTable();
                dt.Columns.Add("Name", typeof(string));
                dt.Columns.Add("NameHelp", typeof(string));
                dt.Columns.Add("Link", typeof(string));
                dt.Columns.Add("Value", typeof(double));

                System.Data.DataRow dr = dt.NewRow();
                dr["Name"] = "Writes";
                dr["NameHelp"] = "Write";
                dr["Link"] = "Next step to improve the I/O: http://www.tuning-guides.example/products/IOsubsytem.html";
                dr["Value"] = writes;
                dt.Rows.Add(dr);
                dr = dt.NewRow();
                dr["Name"] = "Reads";
                dr["NameHelp"] = "Read";
                dr["Link"] = "Next step to improve the I/O: http://www.tuning-guides.example/products/IOsubsytem.html";
                dr["Value"] = reads;
                dt.Rows.Add(dr);
                dr = dt.NewRow();
                dr["Name"] = "Locks";
                dr["NameHelp"] = "Lock";
                dr["Link"] = "Next step: http://www.tuning-guides.example/products/LocksDeadLocks.html";
                dr["Value"] = locks;
                dt.Rows.Add(dr);
                dr = dt.NewRow();
                dr["Name"] = "CPU";
                dr["NameHelp"] = "CPU";
                dr["Link"] = "Next step to reduce CPU usage: http://www.tuning-guides.example/products/CpuIsTooHigh.html";
                dr["Value"] = cpu;
                dt.Rows.Add(dr);

                graphCircle.GetCharts()[0].DataSource = dt;
                graphCircle.GetCharts()[0].DataBind();
                graphCircle.GetCharts()[0].Titles.Clear();

                foreach (Dundas.Charting.WinControl.Title title in chartControl.GetCharts()[0].Titles)
                {
                    graphCircle.GetCharts()[0].Titles.Add(title);
                }
                // All advice labels start hidden and are shown only as the checks below pass.
                graphCircle.label1.Visible = false;
                graphCircle.linkLabel1.Visible = false;
                graphCircle.label2.Visible = false;
                graphCircle.linkLabel2.Visible = false;
                graphCircle.label3.Visible = false;
                graphCircle.linkLabel3.Visible = false;

                System.Data.DataTable dtNew = dt.Clone();

                #region its fucking song-dance
                int index;
                // Insertion sort into dtNew by Value, descending: each row goes before the first
                // row with a smaller value, or at the end, so ties keep input order. Writes 10,
                // Reads 30, Locks 0, CPU 60 become 10; 30, 10; 30, 10, 0; then 60, 30, 10, 0.
                foreach (System.Data.DataRow row in dt.Rows)
                {
                    index = -1;
                    for (int i = 0; i < dtNew.Rows.Count; ++i)
                    {
                        if ((double)dtNew.Rows[i]["Value"] < (double)row["Value"])
                        {
                            index = i;
                            break;
                        }
                    }
                    if (index >= 0 && index < dtNew.Rows.Count)
                    {
                        System.Data.DataRow drh = dtNew.NewRow();
                        drh.ItemArray = row.ItemArray;
                        dtNew.Rows.InsertAt(drh, index);
                    }
                    else
                        dtNew.Rows.Add(row.ItemArray);
                }
                #endregion
                // With a zero top value no advice is shown; dtNew always has four rows, so Rows[1]
                // below exists.
                if ((double)dtNew.Rows[0]["Value"] == 0)
                    return;
                graphCircle.label1.Visible = true;
                graphCircle.linkLabel1.Visible = true;

                double maxValue = (double)dtNew.Rows[0]["Value"];
                string nameMax = dtNew.Rows[0]["NameHelp"].ToString();
                graphCircle.label1.Text = "Your system is " + nameMax + " intensive (" +
                    maxValue.ToString("##.##") + "%)";
                SetLinkText(graphCircle.linkLabel1, dtNew.Rows[0]["Link"].ToString());

                System.Data.DataRow dr2 = dtNew.Rows[1];
                double maxValue2 = (double)dr2["Value"];
                string nameMax2 = dr2["NameHelp"].ToString();
                // The second category is mentioned only above 30 percent.
                if (maxValue2 > 30)
                {
                    graphCircle.label2.Text = "Also, your system is " + nameMax2 + " intensive (" +
                        maxValue2.ToString("##.##") + "%)";
                    SetLinkText(graphCircle.linkLabel2, dr2["Link"].ToString());

                    graphCircle.label2.Visible = true;
                    graphCircle.linkLabel2.Visible = true;
                }
                // The lock note appears when locks exceed 0.1 percent and Lock is not already
                // named in the first message or a shown second one.
                if (locks > 0.1 && nameMax != "Lock" && (nameMax2 != "Lock" || !graphCircle.label2.Visible))
                {
                    graphCircle.label3.Text = "Lock waits have been also recorded in your system";
                    SetLinkText(graphCircle.linkLabel3, "Next step: http://www.tuning-guides.example/products/LocksDeadLocks.html");

                    graphCircle.label3.Visible = true;
                    graphCircle.linkLabel3.Visible = true;
                }
            }
        }

        /// <summary>
        /// Only the text from the first "http:" to the end is clickable; without that marker the
        /// link area is empty.
        /// </summary>
        private static void SetLinkText(System.Windows.Forms.LinkLabel linkLabel, string s)
        {
            linkLabel.Text = s;
            int i = s.IndexOf("http:");
            if (i >= 0)
                linkLabel.LinkArea = new System.Windows.Forms.LinkArea(i, s.Length - i);
            else
                linkLabel.LinkArea = new System.Windows.Forms.LinkArea();
        }
    }
}
