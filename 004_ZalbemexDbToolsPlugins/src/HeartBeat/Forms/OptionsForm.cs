/*
 * Loads the HeartBeat settings into the dialog's inputs when it is built, and on OK writes them
 * back and saves them before closing.
 */
using System;
using System.Windows.Forms;
using Zalbemex.DbTools.Plugins.HeartBeat.AppSettings;

namespace Zalbemex.DbTools.Plugins.HeartBeat.Forms
{
    /// <summary>
    /// Edits the online chart settings. OK saves them; the caller then applies the refresh
    /// interval.
    /// </summary>
    public partial class OptionsForm : Form
    {
        public OptionsForm()
        {
            InitializeComponent();
            // Stored values are clamped to the spin box's range first, because assigning a
            // NumericUpDown a value outside Minimum..Maximum throws; a stored 0 shows as 1, and
            // 5000 as 3600.
            numRefresh.Value = Math.Max(numRefresh.Minimum, Math.Min(numRefresh.Maximum, HeartBeatSettings.Default.RefreshOnlineGraphics));
            numHistory.Value = Math.Max(numHistory.Minimum, Math.Min(numHistory.Maximum, HeartBeatSettings.Default.HistoryOnlineGraphics));
            cbDisplayNetwork.Checked = HeartBeatSettings.Default.DisplayNetwork;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            HeartBeatSettings.Default.RefreshOnlineGraphics = (int)numRefresh.Value;
            HeartBeatSettings.Default.HistoryOnlineGraphics = (int)numHistory.Value;
            HeartBeatSettings.Default.DisplayNetwork = cbDisplayNetwork.Checked;
            HeartBeatSettings.Default.Save();
            // btnOK has no DialogResult of its own, so this assignment is what closes the modal
            // dialog, and only after Save has run.
            DialogResult = DialogResult.OK;
        }
    }
}
