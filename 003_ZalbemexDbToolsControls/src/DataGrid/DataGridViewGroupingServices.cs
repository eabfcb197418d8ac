using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace Zalbemex.DbTools.Controls.DataGrid
{
  /// <summary>
  /// Holds a grid and the name of its group column.
  /// </summary>
  public class DataGridViewGroupingServices
  {
    //Local variables
    private DataGridView _grid;
    private string _groupColumnName = string.Empty;

    //Constructor
    public DataGridViewGroupingServices(DataGridView grid, string groupColumnName)
    {
      this._grid = grid;
      this._groupColumnName = groupColumnName;
    }

    //Collapse the row and remove all its children
    public static void CollapseRow(DataGridViewRowEventArgs e)
    {
      // Marks the row as collapsed, then removes the rows after it whose first cell has no expand
      // mark. It stops at the next marked row or at the end of the grid.
      DataGridView grid = e.Row.DataGridView;

      //Display collapsed marker before collapsing the row
      ICellWithButton homebuttonCell = e.Row.Cells[0] as ICellWithButton;
      homebuttonCell.ExpandMark = CellExpandMark.Collapsed;

      //Remove row where parent group value not the same as group value in the next row
      int rowIndex = e.Row.Index + 1;

      bool moreRecords = true;


      ((ISupportInitialize)grid).BeginInit();
      try
      {
        // rowIndex never advances, because each removal shifts the next row into the same index.
        while (moreRecords)
        {
          //reset the more record boolean to false
          moreRecords = false;

          //If we have reached the end of the grid rows, then leave the loop
          if (rowIndex == grid.Rows.Count)
            break;

          //Use value of next row to decide if we need to continue removing
          ICellWithButton nextRowGroupValueCell = grid.Rows[rowIndex].Cells[0] as ICellWithButton;

          // Every checked row's first cell must be an ICellWithButton, otherwise the cast gives
          // null and this line throws.
          if (nextRowGroupValueCell.ExpandMark == CellExpandMark.None)
          {
            grid.Rows.RemoveAt(rowIndex);
            moreRecords = true;
          }
        }
      }
      finally
      {
        ((ISupportInitialize)grid).EndInit();
      }
    }
  }
}
