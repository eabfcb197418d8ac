/*
 * Forwards clicks from tool strip items to plain buttons. control_Click finds the Button stored in
 * the Tag of a ToolStripButton or ToolStripMenuItem and calls PerformClick on it. Any other
 * sender, or a Tag that is not a Button, is ignored. Clear unhooks control_Click from every button
 * in the list and then empties the list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dundas.Charting.WinControl;

namespace Dundas.Charting.Utilities
{
    public sealed class UICommandAdapter
    {
        private Chart chart;
        private IList<Button> buttons = new List<Button>();

        public UICommandAdapter(Chart chart)
        {
            this.chart = chart;
        }

        public void Clear()
        {
            foreach (Button b in buttons)
            {
                // A new delegate with the same target and method compares equal, so -= removes the
                // earlier subscription.
                b.Click -= new EventHandler(control_Click);
            }

            buttons.Clear();
        }


        private void control_Click(object sender, EventArgs e)
        {
            Button realButton = null;
            // ToolStripButton is tried first, then ToolStripMenuItem. Both derive from
            // ToolStripItem, so Tag is read the same way for either.
            ToolStripItem menuItem = sender as ToolStripButton;
            if (menuItem == null)
            {
                menuItem = sender as ToolStripMenuItem;
            }

            if (menuItem != null)
            {
                realButton = menuItem.Tag as Button;
            }    
        
            if (realButton != null)
            {
                realButton.PerformClick();
            }
                
        }
    }
}
