using System;
using System.Windows.Forms;

namespace Zalbemex.DbTools.Plugins.LockLogger.Forms
{
    /// <summary>
    /// Tells about a trial limitation. Its buttons close it with OK (accept the limitation), Retry
    /// (check the licence again) or Yes (buy).
    /// </summary>
    public partial class TrialLimitationForm : Form
    {
        public TrialLimitationForm()
        {
            InitializeComponent();
        }

        public TrialLimitationForm(string message)
            : this()
        {
            labelMessage.Text = message;
        }
    }
}
