using System;
using System.Windows.Forms;
using System.Drawing;

namespace Zalbemex.DbTools.Controls
{
	/// <summary>
	/// Panel drawn as a capsule with wider ends than RoundedButton (arcLength 21), and the same
	/// hover color swap.
	/// </summary>
	public sealed class RoundedPanel : System.Windows.Forms.Panel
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
		int arcLength = 21;
		int xShift = 5;

		#endregion

		public RoundedPanel()
		{
				
		}

		#region APPEARANCE
		bool isHover = false;
		protected override void OnPaint(PaintEventArgs pevent)
		{			
			// Every shape below is laid out in the clip rectangle, not the client area. It spans
			// the full panel only when the whole panel is repainted, as the hover Invalidate()
			// calls request.
			Graphics graphics = pevent.Graphics;
			
			//2. Set the background of the round panel
			graphics.FillRectangle(new System.Drawing.SolidBrush(this.BackColor), pevent.ClipRectangle);

			//3. Draw the round panel
			Point topLeft = new Point(pevent.ClipRectangle.X + arcLength, pevent.ClipRectangle.Y);
			Point topRight = new Point(pevent.ClipRectangle.X + pevent.ClipRectangle.Width - arcLength, pevent.ClipRectangle.Y);
			Point bottomLeft = new Point(pevent.ClipRectangle.X + arcLength, pevent.ClipRectangle.Y + pevent.ClipRectangle.Height - 1);
			Point bottomRight= new Point(pevent.ClipRectangle.X + pevent.ClipRectangle.Width - arcLength, pevent.ClipRectangle.Y + pevent.ClipRectangle.Height - 1);
			

			Rectangle mainRect = new Rectangle();
			mainRect.Location = topLeft;
			mainRect.Width = pevent.ClipRectangle.Width - arcLength * 2;
			mainRect.Height = pevent.ClipRectangle.Height;
			// For a clip 200 wide at x 0, the middle spans x 21 to 179 and the 42-wide end
			// ellipses start at x 1 and 157.
			Rectangle arcRect = new Rectangle(new Point(pevent.ClipRectangle.X + 1, pevent.ClipRectangle.Y), new Size(arcLength * 2,  pevent.ClipRectangle.Height));

			Rectangle arcRect2 = new Rectangle(new Point(pevent.ClipRectangle.X + pevent.ClipRectangle.Width - arcLength * 2 - 1, pevent.ClipRectangle.Y), new Size(arcLength * 2,  pevent.ClipRectangle.Height));

			//3A. Fill this panel
			graphics.FillRectangle(new System.Drawing.SolidBrush(this.backgroundColor), mainRect);
			graphics.FillEllipse(new System.Drawing.SolidBrush(this.backgroundColor), arcRect);
			graphics.FillEllipse(new System.Drawing.SolidBrush(this.backgroundColor), arcRect2);
	
			//3B. Write text
			SizeF textSize = graphics.MeasureString(this.Text, this.Font);
			PointF locationToDraw = new PointF(pevent.ClipRectangle.Location.X + (pevent.ClipRectangle.Width - textSize.Width)/2, pevent.ClipRectangle.Location.Y + (pevent.ClipRectangle.Height - textSize.Height)/2);

			if(isHover)
			{
				//shift txt horizontally
				locationToDraw.X -= xShift;
			}
			// Unlike RoundedButton, the text color does not change when disabled.
			graphics.DrawString(this.Text, this.Font, new SolidBrush(this.textColor), locationToDraw);

			//3C. Draw border
			graphics.DrawLine(new Pen(this.borderColor, 1), topLeft, topRight);
			graphics.DrawLine(new Pen(this.borderColor, 1), bottomLeft, bottomRight);
			graphics.DrawArc(new Pen(this.borderColor, 1), arcRect, 90, 180);
			graphics.DrawArc(new Pen(this.borderColor, 1), arcRect2, -90, 180);
			
		}
		#endregion APPEARANCE

		#region HOVER
		protected override void OnMouseEnter(EventArgs e)
		{
			this.isHover = true;
			this.backgroundColor = Color.LightYellow;
			this.borderColor = Color.Blue;
			this.textColor = Color.Blue;
			this.Invalidate();
		}
		/// <summary>
		/// Restores the field initializer colors, so keep both in step.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			this.isHover = false;
			this.backgroundColor = Color.WhiteSmoke;
			this.borderColor = Color.CadetBlue;
			this.textColor = Color.Black;
			this.Invalidate();
		}
		#endregion HOVER	
	}
}
