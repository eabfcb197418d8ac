/*
 * Hosts a PageControl built from the plugin and docked to fill the client area, so the form is
 * only a resizable frame around it.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using Zalbemex.DbTools.Plugins.WaitsLogger.MemoryAdvisor.Data;
using Zalbemex.DbTools.Plugins.WaitsLogger.Forms;
namespace Zalbemex.DbTools.Plugins.WaitsLogger.MemoryAdvisor
{
    public partial class MemoryAdvisorForm : Form
    {
        private PageControl _pageControl;
        public MemoryAdvisorForm(Plugin plugin)
        {
            InitializeComponent();

            _pageControl = new PageControl(plugin);
            _pageControl.Dock = DockStyle.Fill;

            this.Controls.Add(_pageControl);
        }
    }
}
