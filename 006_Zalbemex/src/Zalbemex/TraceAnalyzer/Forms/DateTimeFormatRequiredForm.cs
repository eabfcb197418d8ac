using System;
using System.Windows.Forms;

namespace Zalbemex.TraceAnalyzer.Forms
{
    /// <summary>
    /// Asks for the date and time format of a log whose dates do not match the current format. The message is "current format|value that did not parse".
    /// </summary>
    public partial class DateTimeFormatRequiredForm : Form
    {
        public DateTimeFormatRequiredForm(string message)
        {
            InitializeComponent();
            int n = message.IndexOf('|');
            tbFormat.Text = n >= 0 ? message.Substring(0, n) : string.Empty;
            lblValue.Text = "The date \"" + (n >= 0 ? message.Substring(n + 1) : message) + "\" does not match the format. Enter its format (for example MM/dd/yyyy HH:mm:ss.fff):";
        }

        public string FormatString
        {
            get { return tbFormat.Text; }
        }
    }
}
