using System;
using System.Windows.Forms;

namespace Zalbemex.DbTools.Plugins.LockLogger.Controls.DataGrid
{
    public delegate void FilterButtonClickedEventHandler(object sender, FilterButtonClickedEventArgs e);

    /// <summary>
    /// Raised when a column's filter button is clicked. A handler sets ToolStripItem to the filter
    /// editor to show under the cell; when it stays null nothing is shown.
    /// </summary>
    public class FilterButtonClickedEventArgs : EventArgs
    {
        private string _columnName;
        private ToolStripItem _toolStripItem;

        public FilterButtonClickedEventArgs(string columnName)
        {
            _columnName = columnName;
        }

        public string ColumnName
        {
            get { return _columnName; }
        }

        public ToolStripItem ToolStripItem
        {
            get { return _toolStripItem; }
            set { _toolStripItem = value; }
        }
    }
}
