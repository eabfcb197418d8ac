// Stand-in for the Dundas chart library (Dundas.Charting.WinControl), which no registry serves:
// paint and tooltip events, hit-test results, the paint surface and printing.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// Event argument types, hit-test results and a printing helper for the chart; ChartGraphics
    /// draws lines straight onto the System.Drawing.Graphics it wraps, while PrintingManager builds
    /// one PrintDocument on first use, and that document's page handler renders the chart scaled to
    /// fit inside the page margins, using 600 by 400 when the chart has no size.
    /// </summary>
    public delegate void PaintEventHandler(object sender, ChartPaintEventArgs e);

    public delegate void ToolTipEventHandler(object sender, ToolTipEventArgs e);

    /// <summary>The graphics a chart element is painted on.</summary>
    public class ChartGraphics
    {
        internal ChartGraphics(Graphics graphics) { Graphics = graphics; }

        public Graphics Graphics { get; private set; }

        public void DrawLine(Pen pen, float x1, float y1, float x2, float y2) { Graphics.DrawLine(pen, x1, y1, x2, y2); }

        public void DrawLine(Pen pen, PointF pt1, PointF pt2) { Graphics.DrawLine(pen, pt1, pt2); }
    }

    public class ChartPaintEventArgs : EventArgs
    {
        internal ChartPaintEventArgs(Chart chart, ChartGraphics chartGraphics, object chartElement)
        {
            Chart = chart;
            ChartGraphics = chartGraphics;
            ChartElement = chartElement;
        }

        public Chart Chart { get; private set; }
        public ChartGraphics ChartGraphics { get; private set; }
        /// <summary>The element just painted: a ChartArea, or the Chart itself last.</summary>
        public object ChartElement { get; private set; }
    }

    public class HitTestResult
    {
        public ChartElementType ChartElementType { get; set; } = ChartElementType.Nothing;
        public Series Series { get; set; }
        public int PointIndex { get; set; } = -1;
        public object Object { get; set; }
        public ChartArea ChartArea { get; set; }
        public Axis Axis { get; set; }
    }

    public class ToolTipEventArgs : EventArgs
    {
        public ToolTipEventArgs(int x, int y, string text, HitTestResult result)
        {
            X = x;
            Y = y;
            Text = text;
            HitTestResult = result;
        }

        public int X { get; private set; }
        public int Y { get; private set; }
        public string Text { get; set; }
        public HitTestResult HitTestResult { get; private set; }
    }

    /// <summary>Prints the chart as it is drawn on screen, scaled into the page margins.</summary>
    public class PrintingManager
    {
        private readonly Chart chart;
        private PrintDocument document;

        internal PrintingManager(Chart chart) { this.chart = chart; }

        public PrintDocument PrintDocument
        {
            get
            {
                if (document == null)
                {
                    document = new PrintDocument();
                    document.PrintPage += PrintPage;
                }
                return document;
            }
            set { document = value; }
        }

        private void PrintPage(object sender, PrintPageEventArgs e)
        {
            Rectangle m = e.MarginBounds;
            Size size = chart.Width > 0 && chart.Height > 0 ? chart.Size : new Size(600, 400);
            float scale = Math.Min((float)m.Width / size.Width, (float)m.Height / size.Height);
            e.Graphics.TranslateTransform(m.Left, m.Top);
            e.Graphics.ScaleTransform(scale, scale);
            chart.Render(e.Graphics, new Rectangle(Point.Empty, size));
        }

        public void PageSetup()
        {
            using (PageSetupDialog dialog = new PageSetupDialog())
            {
                dialog.Document = PrintDocument;
                dialog.ShowDialog();
            }
        }

        public void Print(bool showPrintDialog)
        {
            if (showPrintDialog)
            {
                using (PrintDialog dialog = new PrintDialog())
                {
                    dialog.Document = PrintDocument;
                    if (dialog.ShowDialog() != DialogResult.OK) return;
                }
            }
            PrintDocument.Print();
        }
    }
}
