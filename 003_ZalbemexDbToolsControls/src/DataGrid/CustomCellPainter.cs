/*
 * Paints grid cells from CellPainting event data. A row whose RowError is "(All)" only gets the
 * aggregation back colour. Other cells after the first column get a gradient bar from the
 * highlight colour into the background, sized by the cell's value against a maximum. That maximum
 * is either passed in or read from the column's "MaxValue" extended property.
 */
using System;
using System.Windows.Forms;
using System.Data;
using Zalbemex.DbTools.Common;
using Zalbemex.DbTools.Plugin.Framework;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zalbemex.DbTools.Controls;

namespace Zalbemex.DbTools.Controls.DataGrid
{
  public class CustomCellPainter
  {

    /// <summary>
    /// Static, so both colours are shared by every grid painted through this class.
    /// </summary>
    private static Color _aggregationRowBackColor = Color.Yellow;
    public static Color AggregationRowBackColor
    {
      get { return CustomCellPainter._aggregationRowBackColor; }
      set { CustomCellPainter._aggregationRowBackColor = value; }
    }

    private static Color _gridHighlightColor = Color.Red;
    public static Color GridHighlightColor
    {
      get { return CustomCellPainter._gridHighlightColor; }
      set { CustomCellPainter._gridHighlightColor = value; }
    }


    public static void OnCellPainting(DataGridView grid, DataGridViewCellPaintingEventArgs e, double maxValue)
    {
      // Row index -1 is the column header row, which is left to default painting.
      if (e.RowIndex == -1)
      { return; }

      DataRowView drv = null;
      // If reading the bound item fails, drv stays null and the row is treated as a normal data
      // row.
      try { drv = grid.Rows[e.RowIndex].DataBoundItem as DataRowView; }
      catch { }

      if (drv != null && drv.Row != null && drv.Row.RowError == "(All)")
      {
        e.CellStyle.BackColor = _aggregationRowBackColor;
      }
      else
      {
        // Column 0 never gets a bar.
        if (e.ColumnIndex > 0)
        {
          // A zero maximum means look it up per column. The table comes from a DataTable source or
          // a CustomSortDataView's Table. With any other source d is null, the exception is
          // caught, and maxValue stays 0, so no bar.
          if (maxValue == 0 && grid.DataSource != null)
          {
            try
            {

              DataTable d = grid.DataSource as DataTable;
              if (grid.DataSource is CustomSortDataView)
              {
                CustomSortDataView customSortDataView = (CustomSortDataView)grid.DataSource;
                d = customSortDataView.Table;
              }
              if (d.Columns[e.ColumnIndex].ExtendedProperties.Contains("MaxValue"))
              {
                maxValue = (double)d.Columns[e.ColumnIndex].ExtendedProperties["MaxValue"];
              }
            }
            catch
            {
            }
          }
          if ((e.PaintParts & DataGridViewPaintParts.ContentBackground) == DataGridViewPaintParts.ContentBackground)
          {
            Rectangle rectBorder = new Rectangle(e.CellBounds.Location, e.CellBounds.Size);
            rectBorder.Width -= 2;
            rectBorder.Height -= 1;

            double numCellValue = 0;

            if (e.Value != null)
            {
              // A value that does not parse as a number stays 0 and gets no bar.
              double.TryParse(e.Value.ToString(), out numCellValue);
            }
            double numMaxValue = 0;
            numMaxValue = maxValue;


            // A bar is drawn only for values in (0, max]; negatives give a non-positive length
            // below and fall through too.
            if (numCellValue != 0 && numMaxValue != 0 && numMaxValue >= numCellValue)
            {
              // Example: value 25, max 100, cell width 80 gives a 20-pixel bar.
              int length = (int)((numCellValue / numMaxValue) * e.CellBounds.Width);
              if (length > 0)
              {

                e.PaintBackground(e.CellBounds, (e.State & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected);
                rectBorder.Width = length;

                Rectangle gradientRect = new Rectangle(e.CellBounds.Location, e.CellBounds.Size);
                // The gradient spans one pixel either side of the bar, so the fade reaches the
                // back colour right at the bar's end.
                gradientRect.Width = length + 2;
                gradientRect.X -= 1;

                Color backColor = e.CellStyle.BackColor;
                if ((e.State & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected)
                {
                  backColor = grid.DefaultCellStyle.SelectionBackColor;
                }
                LinearGradientBrush gradBrush = new LinearGradientBrush(gradientRect, GridHighlightColor, backColor, LinearGradientMode.Horizontal);

                rectBorder.Width = length;
                e.Graphics.FillRectangle(gradBrush, rectBorder);
                gradBrush.Dispose();

                // Border and content are painted over the bar. Handled stops the grid's own
                // painting from covering it.
                e.Paint(e.CellBounds, DataGridViewPaintParts.Border);
                e.PaintContent(e.CellBounds);

                e.Handled=true;
              }
            }
          }
        }
      }
    }

  }
}
