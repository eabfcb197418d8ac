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

        public DataCommon Data
        {
            get { return _data; }
        }

        internal MAPage SelectedPage
        {
            get { return _selectedPage; }
            set
            {
                _selectedPage = value;
                MAPageBaseControl page;
                switch (value)
                {
                    case MAPage.Chart:
                        page = new Page3_Chart(this);
                        break;
                    case MAPage.RunExperiment:
                    case MAPage.Working:
                        page = new Page2_Working(this);
                        break;
                    default:
                        page = new StartPage(this);
                        break;
                }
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

    /// <summary>
    /// Base of the Memory Advisor pages: each page knows the PageControl that shows it.
    /// </summary>
    public class MAPageBaseControl : UserControl
    {
        private PageControl _pageControl;

        public MAPageBaseControl()
        {
        }

        public MAPageBaseControl(PageControl pageControl)
        {
            _pageControl = pageControl;
        }

        public PageControl PageControl
        {
            get { return _pageControl; }
        }
    }

    /// <summary>
    /// First page: starts an experiment or shows the chart of the last one.
    /// </summary>
    public class StartPage : MAPageBaseControl
    {
        private Button btnStart;
        private Button btnChart;

        public StartPage(PageControl pageControl)
            : base(pageControl)
        {
            btnStart = new Button();
            btnStart.Text = "Start experiment";
            btnStart.SetBounds(20, 20, 150, 25);
            btnStart.Click += delegate { PageControl.SelectedPage = MAPage.RunExperiment; };
            btnChart = new Button();
            btnChart.Text = "View results";
            btnChart.SetBounds(20, 55, 150, 25);
            btnChart.Click += delegate { PageControl.SelectedPage = MAPage.Chart; };
            Controls.Add(btnStart);
            Controls.Add(btnChart);
        }
    }
}
