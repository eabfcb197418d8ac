namespace Zalbemex.DbTools.Plugins.LockLogger.Controls.DataGrid
{
    /// <summary>
    /// Settings of one FilteredDataGrid column, kept in the column's Tag.
    /// </summary>
    public class ColumnDefinition
    {
        private bool _allowFilter;

        public ColumnDefinition(bool allowFilter)
        {
            _allowFilter = allowFilter;
        }

        /// <summary>
        /// Whether the column's filter cell shows its filter button.
        /// </summary>
        public bool AllowFilter
        {
            get { return _allowFilter; }
            set { _allowFilter = value; }
        }
    }
}
