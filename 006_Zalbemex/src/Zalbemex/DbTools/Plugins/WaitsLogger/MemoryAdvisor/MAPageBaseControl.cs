using System.Windows.Forms;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.MemoryAdvisor
{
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
}
