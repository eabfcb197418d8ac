using System;
using System.Windows.Forms;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Forms
{
    /// <summary>
    /// Asks for the day whose statistics are shown.
    /// </summary>
    public partial class FilterSelectDayForm : Form
    {
        public FilterSelectDayForm()
        {
            InitializeComponent();
        }
    }
}
