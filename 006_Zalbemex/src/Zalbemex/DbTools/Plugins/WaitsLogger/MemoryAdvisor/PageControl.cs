using System.Windows.Forms;
using Zalbemex.DbTools.Plugins.WaitsLogger.MemoryAdvisor.Data;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.MemoryAdvisor
{
    /// <summary>
    /// The Memory Advisor's window: shows one page (start, running experiment, chart) over the
    /// experiment data it keeps.
    /// </summary>
    public class PageControl : UserControl
    {
        private Plugin _plugin;
        private DataCommon _data = new DataCommon();
        private MAPage _selectedPage;
        private MAPageBaseControl _currentPage;

        public PageControl(Plugin plugin)
        {
            _plugin = plugin;
            SelectedPage = MAPage.StartPage;
        }

        public Plugin Plugin
        {
            get { return _plugin; }
        }

        /// <summary>
        /// The run the pages work on: the one being collected, or the saved one opened for its chart.
        /// </summary>
        public DataCommon Data
        {
            get { return _data; }
            internal set { _data = value; }
        }

        /// <summary>
        /// Builds the page first, so a page whose constructor fails (Page2_Working starts its run
        /// there) leaves the current page shown and the exception goes to the caller.
        /// </summary>
        internal MAPage SelectedPage
        {
            get { return _selectedPage; }
            set
            {
                MAPageBaseControl page;
                switch (value)
                {
                    case MAPage.Working:
                        page = new Page2_Working(this);
                        break;
                    case MAPage.Chart:
                        page = new Page3_Chart(this);
                        break;
                    default:
                        page = new StartPage(this);
                        break;
                }
                _selectedPage = value;
                if (_currentPage != null)
                {
                    Controls.Remove(_currentPage);
                    _currentPage.Dispose();
                }
                _currentPage = page;
                page.Dock = DockStyle.Fill;
                Controls.Add(page);
            }
        }
    }
}
