/*
 * Draws a button as a pill shape: a filled middle rectangle with a filled ellipse at each end, the
 * text centered, and a one-pixel border made of two straight lines and two half-arcs. The colors
 * are plain fields, not properties. Mouse enter switches them to a hover palette and shifts the
 * text left by xShift, and mouse leave restores the defaults; both invalidate the button so it
 * repaints. A disabled button draws its text in the system gray.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Zalbemex.DbTools.Controls
{
	public class RoundedButton : System.Windows.Forms.Button
	{
		#region CONFIGURABLE PROPERTIES
		//1) Border Color
		//2) Background color
		//3) Text Color
		//4) Corner radius
		//5) Horizontal Text Shift

		Color backgroundColor = Color.WhiteSmoke;
		Color borderColor = Color.CadetBlue;
		Color textColor = Color.Black;
		/// <summary>
		/// Half the width of each end ellipse, so the straight top and bottom border lines start
		/// and stop this far in from each side.
		/// </summary>
		int arcLength = 7;
		int xShift = 5;

		#endregion

		public RoundedButton()
		{
				
		}

		#region TEXT PROPERTY OVERRIDE
		public override string Text
		{
			get
			{
				return base.Text; //use default Get
			}
			set
			{
				base.Text = value; //use default Set
			}
		}
		#endregion

		#region APPEARANCE
		bool isHover = false;
		protected override void OnPaint(PaintEventArgs pevent)
		{			
			Graphics graphics = pevent.Graphics;

			//2. Set the background of the round panel
			using (SolidBrush backBrush = new System.Drawing.SolidBrush(this.BackColor))
				graphics.FillRectangle(backBrush, new Rectangle(0, 0, this.Width, this.Height));

			//3. Draw the round panel
			Point topLeft = new Point(arcLength, 0);
			Point topRight = new Point(this.Width - arcLength, 0);
			Point bottomLeft = new Point(arcLength, this.Height - 1);
			Point bottomRight= new Point(this.Width - arcLength, this.Height - 1);

			Rectangle mainRect = new Rectangle();
			mainRect.Location = topLeft;
			mainRect.Width = this.Width - arcLength * 2;
			mainRect.Height = this.Height;
			// For a 100 by 30 button, the middle rectangle spans x 7 to 93, the left ellipse
			// starts at x 1 and the right one at x 85, each 14 wide and 30 high.
			Rectangle arcRect = new Rectangle(new Point(1, 0), new Size(arcLength * 2,  this.Height));

			Rectangle arcRect2 = new Rectangle(new Point(this.Width - arcLength * 2 -  1, 0), new Size(arcLength * 2,  this.Height));

			//3A. Fill this panel
			using (SolidBrush fillBrush = new System.Drawing.SolidBrush(this.backgroundColor))
			{
				graphics.FillRectangle(fillBrush, mainRect);
				graphics.FillEllipse(fillBrush, arcRect);
				graphics.FillEllipse(fillBrush, arcRect2);
			}
	
			//3B. Write text
			SizeF textSize = graphics.MeasureString(this.Text, this.Font);
			// Centers the measured text in the button, and a hover then moves it xShift pixels to
			// the left of center.
			PointF locationToDraw = new PointF((this.Width - textSize.Width)/2, (this.Height - textSize.Height)/2);

			if(isHover)
			{
				//shift txt horizontally
				locationToDraw.X -= xShift;
			}
			using (SolidBrush textBrush = new SolidBrush(this.Enabled?this.textColor: SystemColors.GrayText))
				graphics.DrawString(this.Text, this.Font, textBrush, locationToDraw);

			//3C. Draw border
			using (Pen borderPen = new Pen(this.borderColor, 1))
			{
				graphics.DrawLine(borderPen, topLeft, topRight);
				graphics.DrawLine(borderPen, bottomLeft, bottomRight);
				// GDI+ angles run clockwise from the x-axis, so 90 to 270 traces the left edge
				// (bottom, left, top) and -90 to 90 traces the right edge; together they join the
				// ends of the two straight lines.
				graphics.DrawArc(borderPen, arcRect, 90, 180);
				graphics.DrawArc(borderPen, arcRect2, -90, 180);
			}
			
		}
		#endregion APPEARANCE

		#region HOVER
		protected override void OnMouseEnter(EventArgs e)
		{
			this.isHover = true;
			// The hover palette is fixed here and the default palette is fixed in OnMouseLeave, so
			// each mouse event overwrites all three color fields.
			this.backgroundColor = Color.LightYellow;
			this.borderColor = Color.Blue;
			this.textColor = Color.Blue;
			this.Invalidate();
			base.OnMouseEnter(e);
		}
		protected override void OnMouseLeave(EventArgs e)
		{
			this.isHover = false;
			this.backgroundColor = Color.WhiteSmoke;
			this.borderColor = Color.CadetBlue;
			this.textColor = Color.Black;
			this.Invalidate();
			base.OnMouseLeave(e);
		}
		#endregion HOVER
	}
}
