using System;
using System.Windows.Forms;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Forms
{
    /// <summary>
    /// Tells that the export needs Microsoft Excel, which is not installed.
    /// </summary>
    public partial class ExcelErrorForm : Form
    {
        public ExcelErrorForm()
        {
            InitializeComponent();
            lblMessage.Text = Strings.Warning_ExcelNotInstalled;
        }
    }
}
