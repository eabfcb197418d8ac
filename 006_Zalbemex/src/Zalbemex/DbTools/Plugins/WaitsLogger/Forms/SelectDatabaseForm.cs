/*
 * Lists the given database names and preselects the first one, so pressing OK returns it at once.
 * A double-click also accepts the dialog. DatabaseName is null only when the list is empty.
 */
using System;
using System.Windows.Forms;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Forms
{
    /// <summary>
    /// Asks for the database a counter that names {DatabaseName} is made for.
    /// </summary>
    public partial class SelectDatabaseForm : Form
    {
        public SelectDatabaseForm(string[] databases)
        {
            InitializeComponent();
            lbDatabases.Items.AddRange(databases);
            if (lbDatabases.Items.Count > 0)
                lbDatabases.SelectedIndex = 0;
        }

        public string DatabaseName
        {
            get { return (string)lbDatabases.SelectedItem; }
        }

        private void lbDatabases_DoubleClick(object sender, EventArgs e)
        {
            // An empty list has no selection, so the double-click is ignored.
            if (lbDatabases.SelectedItem != null)
                DialogResult = DialogResult.OK;
        }
    }
}
