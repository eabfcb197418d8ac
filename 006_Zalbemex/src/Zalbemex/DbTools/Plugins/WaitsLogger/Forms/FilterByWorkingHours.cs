using System;
using System.Windows.Forms;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Forms
{
    /// <summary>
    /// Asks for the working hours (from, to) the day charts are limited to, or for the whole day.
    /// </summary>
    public partial class FilterByWorkingHours : Form
    {
        public FilterByWorkingHours()
        {
            InitializeComponent();
        }

        public int From
        {
            get { return (int)numFrom.Value; }
            set { numFrom.Value = value; }
        }

        public int To
        {
            get { return (int)numTo.Value; }
            set { numTo.Value = value; }
        }

        private void rbShowOnlyByFilter_CheckedChanged(object sender, EventArgs e)
        {
            numFrom.Enabled = rbShowOnlyByFilter.Checked;
            numTo.Enabled = rbShowOnlyByFilter.Checked;
        }
    }
}
