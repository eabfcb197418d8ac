/*
 * A panel that does all of its painting itself inside WM_PAINT, through an off-screen double
 * buffer.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Zalbemex.DbTools.Controls 
{
    public class PaintPanel : System.Windows.Forms.Panel
	{

		public PaintPanel() 
		{
            this.SetStyle(ControlStyles.UserPaint |
                          ControlStyles.AllPaintingInWmPaint |
                          ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
		}

	}



}
