/*
 * Lets the user pick the first and last day of a custom period, with both pickers starting no
 * earlier than the logger's installation day. Out-of-range values are clamped when the dates are
 * set, and a reversed period is refused when OK is pressed.
 */
using System;
using System.Windows.Forms;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Forms
{
    /// <summary>
    /// Asks for the first and the last day of a custom period; days before the installation of the logger are not offered.
    /// </summary>
    public partial class TimeEditorForm : Form
    {
        public TimeEditorForm(DateTime installationDateTime)
        {
            InitializeComponent();
            // The lower bound is raised only for an installation time that lies inside the
            // picker's range and in the past; any other value keeps the default MinDate.
            if (installationDateTime > dtpFrom.MinDate && installationDateTime < DateTime.Now)
            {
                dtpFrom.MinDate = installationDateTime.Date;
                dtpTo.MinDate = installationDateTime.Date;
            }
        }

        public DateTime DateTimeFrom
        {
            get { return dtpFrom.Value; }
            // DateTimePicker throws on a Value below MinDate, so earlier dates are clamped. For
            // example, a date a week before the installation day becomes the installation day.
            set { dtpFrom.Value = value < dtpFrom.MinDate ? dtpFrom.MinDate : value; }
        }

        public DateTime DateTimeTo
        {
            get { return dtpTo.Value; }
            set { dtpTo.Value = value < dtpTo.MinDate ? dtpTo.MinDate : value; }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Only the dates are compared, so an end earlier in the day than the start, on the
            // same day, is accepted.
            if (dtpTo.Value.Date < dtpFrom.Value.Date)
            {
                MessageBox.Show("The end of the period is before its start.", Strings.PLUGIN_NAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Resetting DialogResult to None keeps the modal dialog open so the dates can be
                // corrected.
                DialogResult = DialogResult.None;
            }
        }
    }
}
