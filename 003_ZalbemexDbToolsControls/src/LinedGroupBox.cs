/*
 * Draws a group box as just its caption, in TextColor at the top-left corner, followed by one
 * horizontal line in LineColor. The line runs from the caption's right edge to the control's right
 * edge, at half the caption's height. Setting either color invalidates the control so OnPaint
 * redraws with the new value.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zalbemex.DbTools.Controls 
{
  public class LinedGroupBox : System.Windows.Forms.GroupBox
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		protected Color lineColor;
    protected Color textColor;

		public LinedGroupBox()
    {
			textColor = Color.FromArgb(0, 70, 213);
			lineColor = Color.FromArgb(208, 208, 191);
		}

    public Color LineColor
    {
      get { return lineColor; }
      set { lineColor = value; Invalidate();}
    }

		public Color TextColor
		{
			get { return textColor; }
			set { textColor = value; Invalidate();}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics gr = e.Graphics;
			using (SolidBrush bl = new SolidBrush(textColor))
			{
				using (Pen p = new Pen(lineColor))
				{
					SizeF sz = gr.MeasureString(Text, Font);
					gr.DrawString(this.Text, this.Font, bl, new PointF(0, 0));
					// For a caption measuring 60 by 14, the line runs from (60, 7) to (Width, 7),
					// so it lines up with the middle of the text.
					gr.DrawLine(p, sz.Width, sz.Height/2, Width, sz.Height/2);
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

	}
}
