/*
 * Fixed-size dialog whose link label opens a web page through the shell when clicked; the
 * constructor replaces the designer title with Strings.PLUGIN_NAME.
 */
using System.Diagnostics;
using System.Windows.Forms;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Forms
{
    public partial class ShowLinkForm : Form
    {
        public ShowLinkForm()
        {
            InitializeComponent();
            this.Text = Strings.PLUGIN_NAME;
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("http://www.dbvendor.example/products/sql-deadlock-detector/index.html");
        }
    }
}
