using System;
using System.Windows.Forms;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Forms
{
    /// <summary>
    /// Asks whether the whole history or the history before a day is deleted from the server.
    /// </summary>
    public partial class ClearHistoryForm : Form
    {
        public ClearHistoryForm()
        {
            InitializeComponent();
        }
    }
}
