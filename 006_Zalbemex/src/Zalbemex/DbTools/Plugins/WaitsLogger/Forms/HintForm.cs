using System;
using System.Windows.Forms;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Forms
{
    /// <summary>
    /// Shows a hint or a text to read (and copy) under a caption.
    /// </summary>
    public partial class HintForm : Form
    {
        public HintForm(string caption, string text)
        {
            InitializeComponent();
            this.Text = caption;
            tbText.Text = (text ?? string.Empty).Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
            tbText.Select(0, 0);
        }
    }
}
