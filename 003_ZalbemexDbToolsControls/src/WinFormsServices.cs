using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Drawing;

namespace Zalbemex.DbTools.Controls
{
    public class WinFormsServices
    {
        static Form _mainForm;
        /// <summary>
        /// Get the control at the screen point specified
        /// </summary>
        /// <param name="screenPoint">the screen point</param>
        /// <returns>the control</returns>
        public static System.Windows.Forms.Control GetControlAt(Point screenPoint)
        {
            Control current = WinFormsServices.MainForm;
            Control match = current;
            // The search walks down the child hierarchy, taking at each level the child under the
            // point in that control's client coordinates. It returns the deepest match, or the
            // main form itself when no child is hit.
            while (current != null)
            {
                current = current.GetChildAtPoint(current.PointToClient(screenPoint));
                if (current != null)
                {
                    match = current;
                }
            }
            return match;
        }
        /// <summary>
        /// If the value passed in is empty, return true
        /// </summary>
        /// <param name="value">the value to check</param>
        /// <returns>if the value is empty, return true</returns>
        public static bool EmptyValue(object value)
        { 
            if( value == null || value == System.DBNull.Value )
            {
                return true;
            }
            if( value is string )
            {
                string text = (string)value;
                if( text.Length == 0 )
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Check the menuitem, UnCheck any other menu item which is checked
        /// </summary>
        /// <param name="item">the menuitem to check</param>
        public static void CheckMenuItem(ToolStripMenuItem item)
        { 
            ToolStrip strip = item.Owner ;
            for( int i = 0 ; i < strip.Items.Count ; ++ i )
            {
                if( strip.Items[i] != item && strip.Items[i] is ToolStripMenuItem )
                {
                    ToolStripMenuItem menuItem = strip.Items[i] as ToolStripMenuItem;
                    if( menuItem.Checked )
                        menuItem.Checked = false;
                }
            }
            item.Checked = true;
        }
        /// <summary>
        /// Get/Set the main form
        /// </summary>
        public static Form MainForm
        {
            get { return WinFormsServices._mainForm; }
            set { _mainForm = value; }
        }

    }
}
