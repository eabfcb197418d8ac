using System.Drawing;
using System.Windows.Forms;

namespace Zalbemex.DbTools.Controls.DataGrid
{
    /// <summary>
    /// None means the cell draws no expand mark. The other two values give the state to draw and
    /// decide whether a click raises Collapse or Expand.
    /// </summary>
    public enum CellExpandMark
    {
        None,
        Expanded,
        Collapsed
    }
    /// <summary>
    /// Implemented by grid cells that draw an extra button, an optional expand/collapse mark and a
    /// link. The events pass the row that owns the cell.
    /// </summary>
    public interface ICellWithButton
    {
        /// <summary>
        /// Get/Set Tooltip Info of the button
        /// </summary>
        string ButtonToolTip { get; set; }
        /// <summary>
        /// Get/Set Button'Image
        /// </summary>
        Image ButtonImage { get; set; }
        /// <summary>
        /// Get/Set text of the button
        /// </summary>
        string ButtonText { get; set; }
        /// <summary>
        /// the event invoked when the button is clicked
        /// </summary>
        event DataGridViewRowEventHandler ButtonClick;
        /// <summary>
        /// Whether shown the button
        /// </summary>
        bool ShowButton { get; set; }
        /// <summary>
        /// Get/Set the expand mark
        /// </summary>
        CellExpandMark ExpandMark { get; set; }
        /// <summary>
        /// the event invoked when expand mark is clicked
        /// and shows the expanded status
        /// </summary>
        event DataGridViewRowEventHandler Collapse;
        /// <summary>
        /// the event invoked when the expand mark is clicked
        /// and shows the compressed status
        /// </summary>
        event DataGridViewRowEventHandler Expand;
        /// <summary>
        /// Whether show the link button
        /// </summary>
        bool LinkVisible { get; set; }
    }
}
