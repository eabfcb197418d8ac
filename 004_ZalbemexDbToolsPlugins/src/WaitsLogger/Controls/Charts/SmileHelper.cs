/*
 * Puts small text labels in a strip at the left of a chart host, one per ValueToSmile threshold,
 * and draws a hatched line from each label across the plot during the chart's PostPaint. It also
 * toggles a pie-chart overlay that shows the share of writes, reads, locks and CPU summed from the
 * chart's WaitsData list, with hint texts naming the dominant categories. All state is static, so
 * one overlay (graphCircle) is shared by every chart control. AddSmiles subscribes PostPaint on
 * each call, so it must follow RemoveSmiles, as it does in RefreshSmiles.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Zalbemex.DbTools.Plugins.WaitsLogger.Properties;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts
{
  public class SmileHelper
  {
    /// <summary>
    /// Width in pixels of the left label strip: the chart is moved right by this amount, and each
    /// label is this width plus 3.
    /// </summary>
    private const int shiftX = 46;
    /// <summary>
    /// A non-null value means the pie overlay is currently shown.
    /// </summary>
    private static GraphCircleControl graphCircle = null;
    private static DataTable dt;
    private static bool _isSmilesVisible = true;
    /// <summary>
    /// If the host is wider than this, labels are visible beside the chart; otherwise they are
    /// created hidden and the chart fills the host.
    /// </summary>
    private static int _textVisibleWidth = 300;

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
    /// Creates one label per threshold, centred on the threshold's Y pixel. If a label would
    /// overlap the previous one, it is pushed up to sit just above it. For example, with a previous
    /// top of 100 and a height of 12, a computed top of 95 becomes 88. lastSmilePosition starts at
    /// MaxValue, so the first label is never moved.
    /// </summary>
    public static void AddSmiles(IChartControl chartControl)
    {
      var chart = chartControl.GetCharts()[0];
      var axisY = chart.ChartAreas[0].AxisY;
      if (chart.Series[0].Points.Count == 0)
        return;

      bool isVisible = chartControl.GetControl().Width > TextVisibleWidth;

      var lastSmilePosition = double.MaxValue;
      for (int i = 0; i < chartControl.GetValueToSmiles().Length; i++)
      {
        ValueToSmile valueToSmile = chartControl.GetValueToSmiles()[i];
        // An exception while building one label is ignored, and the loop goes on with the next
        // threshold.
        try
        {
          // Thresholds below the axis minimum get no label. Because of continue, the Maximum check
          // at the end of the loop is also skipped for them.
          if (valueToSmile.Value < axisY.Minimum)
            continue;

          // Tooltips longer than nine characters get a two-line height of 26 px; shorter ones get
          // 12 px.
          double smileHeight = valueToSmile.Tooltip.Length > 9 ? 26 : 12;

          double labelTop = axisY.ValueToPixelPosition(valueToSmile.Value) - smileHeight / 2;
          if (lastSmilePosition - labelTop < smileHeight)
            labelTop = lastSmilePosition - smileHeight;
          lastSmilePosition = labelTop;

          // If the label would start within 35 px of the top, the first threshold is pinned 8 px
          // above the axis maximum and any later threshold ends the loop.
          if (labelTop < 35)
          {
            if (i > 0) break;
            labelTop = axisY.ValueToPixelPosition(axisY.Maximum) - 8;
            valueToSmile = chartControl.GetValueToSmiles()[0];
          }

          var smile = new Label();
          smile.Tag = valueToSmile;
          smile.Text = valueToSmile.Tooltip;
          smile.Font = new Font(smile.Font.FontFamily, 7);
          smile.ForeColor = valueToSmile.Color;
          smile.Location = new Point(0, (int)labelTop);
          smile.Size = new Size(shiftX + 3, (int)smileHeight);
          smile.TabStop = false;
          smile.Visible = isVisible;
          chartControl.GetControl().Controls.Add(smile);
          smile.BringToFront();
        }
        catch
        {
        }
        // Stops after the first threshold above the axis maximum, so that threshold still gets its
        // label.
        if (valueToSmile.Value > axisY.Maximum) break;
      }
      // In the visible case, the chart is undocked and placed shiftX px to the right at full
      // height, anchored so it resizes with the host.
      if (isVisible)
      {
        chartControl.GetControl().BackColor = Color.White;
        chart.Dock = DockStyle.None;
        chart.SetBounds(shiftX, 0, chartControl.GetControl().Width - shiftX,
                        chartControl.GetControl().Height);
        chart.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      }
      else
      {
        chartControl.GetControl().BackColor = Color.White;
        chart.Dock = DockStyle.Fill;
      }

      // One handler is added per call, so calling this twice without RemoveSmiles would draw every
      // line twice.
      chart.PostPaint += chart_PostPaint;
    }

    public static void RemoveSmiles(IChartControl chartControl)
    {
      var chart = chartControl.GetCharts()[0];
      chart.PostPaint -= chart_PostPaint;

      // Removes and disposes every Label on the host (with the font AddSmiles gave it), not only
      // those added here. It walks backwards so RemoveAt does not shift entries not yet visited.
      for (int i = chartControl.GetControl().Controls.Count - 1; i >= 0; i--)
      {
        Control smile = chartControl.GetControl().Controls[i];
        // An exact type match, so subclasses such as LinkLabel stay on the host.
        if (smile.GetType() == typeof (Label))
        {
          chartControl.GetControl().Controls.RemoveAt(i);
          smile.Font.Dispose();
          smile.Dispose();
        }
      }
    }

    /// <summary>
    /// Rebuilding the labels places them for the current host size and axis scale.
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
    /// PostPaint fires for several chart elements; only chart areas draw here. For each label, a 2
    /// px line runs from x=4 at the label's middle to 25 px left of the X minimum at the
    /// threshold's Y, then across to 25 px left of the X maximum.
    /// </summary>
    private static void chart_PostPaint(object sender, Dundas.Charting.WinControl.ChartPaintEventArgs e)
    {
      if (!(sender is Dundas.Charting.WinControl.ChartArea))
        return;
      var chartArea = sender as Dundas.Charting.WinControl.ChartArea;

      for (int i = e.Chart.Parent.Controls.Count - 1; i >= 0; i--)
      {
        Control ctr = e.Chart.Parent.Controls[i];
        if (ctr.GetType() == typeof (Label) && ctr.Top != int.MinValue)
        {
          float shift = (float)chartArea.AxisX.ValueToPixelPosition(chartArea.AxisX.Minimum) - 25;
          float jointY = ctr.Top + ctr.Height/2;
          float y = (float)chartArea.AxisY.ValueToPixelPosition(((ValueToSmile) ctr.Tag).Value);
          // A threshold within 35 px of the top is the pinned case from AddSmiles, so the line
          // stays flat at the label's middle.
          if (y < 35)
          {
            y = jointY;
          }
          var brush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.DarkVertical,
            ((ValueToSmile)ctr.Tag).Color, Color.LightBlue);
          Pen pen = new Pen(brush, 2);
          float maxShift = (float)chartArea.AxisX.ValueToPixelPosition(chartArea.AxisX.Maximum) - 25;

          try
          {
            if (ctr.Visible)
            {
              e.ChartGraphics.DrawLine(pen, 4, jointY, shift, y);
              e.ChartGraphics.DrawLine(pen, shift, y, maxShift, y);
            }
            else
            {
              // With hidden labels, only the horizontal part is drawn, starting at the X-axis
              // minimum.
              e.ChartGraphics.DrawLine(pen, (float)chartArea.AxisX.ValueToPixelPosition(chartArea.AxisX.Minimum), y,
                maxShift, y);
            }
          }
          catch
          {
          }
          // The pen and brush are created and disposed per label on every paint.
          pen.Dispose();
          brush.Dispose();
        }
      }
    }

    public static void ShowHideSmiles(IChartControl chartControl, Button btnShowSmiles)
    {
      RefreshSmiles(chartControl);
    }

    /// <summary>
    /// Drops the reference without removing the control from the host; the next ShowHidePieChart
    /// then creates a new overlay.
    /// </summary>
    internal static void HidePieChart()
    {
      graphCircle = null;
    }

    /// <summary>
    /// Toggles the overlay: it creates, fills and docks it over the host, or removes it. The button
    /// image is swapped each time, and the button is brought to the front so it stays clickable
    /// above the overlay.
    /// </summary>
    internal static void ShowHidePieChart(IChartControl chartControl, Button btnShowSmiles)
    {
      if (graphCircle == null)
      {
        graphCircle = new GraphCircleControl();

        // RefreshPieChart does nothing while graphCircle is null, so it must come after the
        // assignment above.
        RefreshPieChart(chartControl);

        graphCircle.Dock = DockStyle.Fill;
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
    /// Sums the four fields over the chart's DataSource when it is a WaitsData list, then turns
    /// them into percentages of their total. For example, 10, 30, 0 and 60 stay 10, 30, 0 and 60.
    /// With no list or a total of zero, the raw sums or zeros are returned.
    /// </summary>
    private static void GetDataForPieChart(Dundas.Charting.WinControl.Chart chart, out double writes, out double reads,
                                    out double locks, out double cpu
      )
    {
      writes = 0;
      reads = 0;
      locks = 0;
      cpu = 0;

      var data=chart.DataSource as System.Collections.Generic.List<Data.WaitsData>;
      if (data == null)
        return;

      foreach (var item in data)
      {
        writes += item.Writes;
        reads += item.Reads;
        locks += item.Locks;
        cpu += item.CPU;
      }
      var sum = writes + reads + locks + cpu;
      if (sum != 0)
      {
        writes = writes / sum * 100;
        reads = reads / sum * 100;
        locks = locks / sum * 100;
        cpu = cpu / sum * 100;
      }
    }

    /// <summary>
    /// Builds a four-row table (Writes, Reads, Locks, CPU), binds it to the overlay chart and
    /// copies the main chart's titles. It then sorts a copy by value, descending, to choose which
    /// hint texts to show.
    /// </summary>
    internal static void RefreshPieChart(IChartControl chartControl)
    {
      if (graphCircle != null)
      {
        double writes, reads, locks, cpu;
        GetDataForPieChart(chartControl.GetCharts()[0], out writes, out reads, out locks, out cpu);

        dt = new DataTable();
        dt.Columns.Add("Name", typeof (string));
        dt.Columns.Add("NameHelp", typeof (string));
        dt.Columns.Add("Link", typeof (string));
        dt.Columns.Add("Value", typeof (double));
        var row = dt.NewRow();
        row["Name"] = "Writes";
        row["NameHelp"] = "Write";
        row["Link"] = "Next step to improve the I/O: http://www.vendor.example/products/IOsubsytem.html";
        row["Value"] = writes;
        dt.Rows.Add(row);
        row = dt.NewRow();
        row["Name"] = "Reads";
        row["NameHelp"] = "Read";
        row["Link"] = "Next step to improve the I/O: http://www.vendor.example/products/IOsubsytem.html";
        row["Value"] = reads;
        dt.Rows.Add(row);
        row = dt.NewRow();
        row["Name"] = "Locks";
        row["NameHelp"] = "Lock";
        row["Link"] = "Next step: http://www.vendor.example/products/LocksDeadLocks.html";
        row["Value"] = locks;
        dt.Rows.Add(row);
        row = dt.NewRow();
        row["Name"] = "CPU";
        row["NameHelp"] = "CPU";
        row["Link"] = "Next step to reduce CPU usage: http://www.vendor.example/products/CpuIsTooHigh.html";
        row["Value"] = cpu;
        dt.Rows.Add(row);

        graphCircle.GetCharts()[0].DataSource = dt;
        graphCircle.GetCharts()[0].DataBind();
        graphCircle.GetCharts()[0].Titles.Clear();
        // The same Title objects from the main chart are added to the overlay's collection.
        foreach (Dundas.Charting.WinControl.Title title in chartControl.GetCharts()[0].Titles)
        {
          graphCircle.GetCharts()[0].Titles.Add(title);
        }

        // Insertion sort: each row goes before the first row with a smaller value, otherwise at
        // the end, so ties keep table order. For example, 10, 30, 0, 60 gives [10], then [30,10],
        // then [30,10,0], then [60,30,10,0].
        var tbl = dt.Clone();
        foreach (DataRow r in dt.Rows)
        {
          int index = -1;
          for (int i = 0; i < tbl.Rows.Count; i++)
          {
            if ((double) tbl.Rows[i]["Value"] < (double) r["Value"])
            {
              index = i;
              break;
            }
          }
          if (index >= 0 && index < tbl.Rows.Count)
          {
            var newRow = tbl.NewRow();
            newRow.ItemArray = r.ItemArray;
            tbl.Rows.InsertAt(newRow, index);
          }
          else
          {
            tbl.Rows.Add(r.ItemArray);
          }
        }


        graphCircle.label1.Visible = false;
        graphCircle.linkLabel1.Visible = false;
        graphCircle.label2.Visible = false;
        graphCircle.linkLabel2.Visible = false;
        graphCircle.label3.Visible = false;
        graphCircle.linkLabel3.Visible = false;
        // A top value of zero means no data, so all hint labels stay hidden.
        if ((double) tbl.Rows[0]["Value"] == 0)
          return;
        graphCircle.label1.Visible = true;
        graphCircle.linkLabel1.Visible = true;

        double max = (double) tbl.Rows[0]["Value"];
        string nameMax = tbl.Rows[0]["NameHelp"].ToString();
        // "##.##" prints up to two decimals, so 60 prints "60" and 33.333 prints "33.33".
        graphCircle.label1.Text = "Your system is " + nameMax + " intensive (" + max.ToString("##.##") + "%)";
        SetLinkText(graphCircle.linkLabel1, tbl.Rows[0]["Link"].ToString());

        var max2 = (double) tbl.Rows[1]["Value"];
        var nameMax2 = tbl.Rows[1]["NameHelp"].ToString();
        // The second category is mentioned only above 30 percent.
        if (max2 > 30)
        {
          graphCircle.label2.Text = "Also, your system is " + nameMax2 + " intensive (" + max2.ToString("##.##") + "%)";
          SetLinkText(graphCircle.linkLabel2, tbl.Rows[1]["Link"].ToString());

          graphCircle.label2.Visible = true;
          graphCircle.linkLabel2.Visible = true;
        }

        // locks is a percentage here. The lock note appears only when it exceeds 0.1 and Lock is
        // neither the top category nor already shown as the second one.
        if (locks > 0.1 && nameMax != "Lock")
        {
          if (nameMax2 != "Lock" || !graphCircle.label2.Visible)
          {
            graphCircle.label3.Text = "Lock waits have been also recorded in your system";
            SetLinkText(graphCircle.linkLabel3, "Next step: http://www.vendor.example/products/LocksDeadLocks.html");
            graphCircle.label3.Visible = true;
            graphCircle.linkLabel3.Visible = true;
          }
        }
      }
    }

    /// <summary>
    /// The clickable part runs from "http:" to the end of the text; without that substring, a
    /// default LinkArea (start 0, length 0) is used.
    /// </summary>
    private static void SetLinkText(LinkLabel linkLabel, string s)
    {
      linkLabel.Text = s;
      int pos = s.IndexOf("http:");
      if (pos >= 0)
        linkLabel.LinkArea = new LinkArea(pos, s.Length - pos);
      else
        linkLabel.LinkArea = new LinkArea();
    }
  }
}
