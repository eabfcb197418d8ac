/*
 * Offers the same choices in both lists: the eight fixed wait entries with ids -1 to -8, then the
 * plugin's custom counters. The constructor preselects the caller's current pair, or CPU for X and
 * Locks for Y. The OK handler keeps the dialog open until both lists have a selection and a fixed
 * Y range is valid. After closing, callers read CounterX, CounterY and the public scale controls.
 */
using System;
using System.Windows.Forms;
using Zalbemex.DbTools.Plugins.WaitsLogger.Data;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Forms
{
    /// <summary>
    /// Asks for the two counters of the scalability analysis (X and Y: custom counters or the waits) and for the Y range.
    /// </summary>
    public partial class SelectAnalysisXYForm : Form
    {
        public SelectAnalysisXYForm(Plugin plugin, CustomCounter[] currentCounters)
        {
            InitializeComponent();
            // The waits take negative ids, which Page3_GridViewCtrl fills from the waits data.
            string[] waits = new string[] { "CPU", "Locks", "Reads", "Writes", "Network", "Physical reads", "Physical writes", "Logical reads" };
            for (int i = 0; i < waits.Length; i++)
            {
                // Each counter object is added to both lists. Example: i = 0 gives id -1 for
                // "CPU", and i = 7 gives id -8 for "Logical reads".
                CustomCounter counter = new CustomCounter(-(i + 1), waits[i], string.Empty, string.Empty, true, true, 'N', 1, string.Empty);
                cbCounterX.Items.Add(counter);
                cbCounterY.Items.Add(counter);
            }
            foreach (CustomCounter counter in new CustomCounterList(plugin).Counters)
            {
                cbCounterX.Items.Add(counter);
                cbCounterY.Items.Add(counter);
            }
            // A non-null array needs at least two entries. If an id is not found, the list stays
            // empty and OK is refused.
            SelectCounter(cbCounterX, currentCounters != null ? currentCounters[0].Id : -1);
            SelectCounter(cbCounterY, currentCounters != null ? currentCounters[1].Id : -2);
        }

        /// <summary>
        /// Takes the first item whose Id matches. With no match, the current selection is left as
        /// it is.
        /// </summary>
        private static void SelectCounter(ComboBox comboBox, int id)
        {
            foreach (CustomCounter counter in comboBox.Items)
            {
                if (counter.Id == id)
                {
                    comboBox.SelectedItem = counter;
                    return;
                }
            }
        }

        internal CustomCounter CounterX
        {
            get { return (CustomCounter)cbCounterX.SelectedItem; }
        }

        internal CustomCounter CounterY
        {
            get { return (CustomCounter)cbCounterY.SelectedItem; }
        }

        private void rbAuto_CheckedChanged(object sender, EventArgs e)
        {
            numMin.Enabled = !rbAuto.Checked;
            numMax.Enabled = !rbAuto.Checked;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // OK has already set DialogResult, so resetting it here keeps the form open. For
            // example, a fixed range from 100 to 100 is refused.
            if (CounterX == null || CounterY == null || (!rbAuto.Checked && numMin.Value >= numMax.Value))
                DialogResult = DialogResult.None;
        }
    }
}
