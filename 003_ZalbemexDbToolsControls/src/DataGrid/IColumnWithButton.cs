namespace Zalbemex.DbTools.Controls.DataGrid
{
    /// <summary>
    /// These are column-level defaults for the text and size of the button in cells that implement
    /// ICellWithButton.
    /// </summary>
    public interface IColumnWithButton
    {
        /// <summary>
        /// Get/Set the text of the button
        /// </summary>
        string ButtonText { get; set; }
        /// <summary>
        /// Get/Set the button width
        /// </summary>
        int ButtonWidth { get; set; }
        /// <summary>
        /// Get/Set the height of the button
        /// </summary>
        int ButtonHeight { get; set; }
    }
}
