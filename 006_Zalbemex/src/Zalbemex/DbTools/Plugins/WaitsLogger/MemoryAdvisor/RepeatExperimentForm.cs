using System;
using System.Windows.Forms;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.MemoryAdvisor
{
    /// <summary>
    /// Asks whether the experiment is run again (Retry) or finished.
    /// </summary>
    public partial class RepeatExperimentForm : Form
    {
        public RepeatExperimentForm()
        {
            InitializeComponent();
        }
    }
}
