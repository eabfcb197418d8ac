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
			// Every shape below is laid out in the client area, so a partial repaint redraws
			// its strip of the full panel.
			Graphics graphics = pevent.Graphics;
			
			//2. Set the background of the round panel
			using (SolidBrush backBrush = new System.Drawing.SolidBrush(this.BackColor))
				graphics.FillRectangle(backBrush, pevent.ClipRectangle);

			//3. Draw the round panel
			Point topLeft = new Point(this.ClientRectangle.X + arcLength, this.ClientRectangle.Y);
			Point topRight = new Point(this.ClientRectangle.X + this.ClientRectangle.Width - arcLength, this.ClientRectangle.Y);
			Point bottomLeft = new Point(this.ClientRectangle.X + arcLength, this.ClientRectangle.Y + this.ClientRectangle.Height - 1);
			Point bottomRight= new Point(this.ClientRectangle.X + this.ClientRectangle.Width - arcLength, this.ClientRectangle.Y + this.ClientRectangle.Height - 1);
			

			Rectangle mainRect = new Rectangle();
			mainRect.Location = topLeft;
			mainRect.Width = this.ClientRectangle.Width - arcLength * 2;
			mainRect.Height = this.ClientRectangle.Height;
			// For a panel 200 wide, the middle spans x 21 to 179 and the 42-wide end
			// ellipses start at x 1 and 157.
			Rectangle arcRect = new Rectangle(new Point(this.ClientRectangle.X + 1, this.ClientRectangle.Y), new Size(arcLength * 2,  this.ClientRectangle.Height));

			Rectangle arcRect2 = new Rectangle(new Point(this.ClientRectangle.X + this.ClientRectangle.Width - arcLength * 2 - 1, this.ClientRectangle.Y), new Size(arcLength * 2,  this.ClientRectangle.Height));

			//3A. Fill this panel
			using (SolidBrush fillBrush = new System.Drawing.SolidBrush(this.backgroundColor))
			{
				graphics.FillRectangle(fillBrush, mainRect);
				graphics.FillEllipse(fillBrush, arcRect);
				graphics.FillEllipse(fillBrush, arcRect2);
			}
	
			//3B. Write text
			SizeF textSize = graphics.MeasureString(this.Text, this.Font);
			PointF locationToDraw = new PointF(this.ClientRectangle.Location.X + (this.ClientRectangle.Width - textSize.Width)/2, this.ClientRectangle.Location.Y + (this.ClientRectangle.Height - textSize.Height)/2);

			if(isHover)
			{
				//shift txt horizontally
				locationToDraw.X -= xShift;
			}
			// Unlike RoundedButton, the text color does not change when disabled.
			using (SolidBrush textBrush = new SolidBrush(this.textColor))
				graphics.DrawString(this.Text, this.Font, textBrush, locationToDraw);

			//3C. Draw border
			using (Pen borderPen = new Pen(this.borderColor, 1))
			{
				graphics.DrawLine(borderPen, topLeft, topRight);
				graphics.DrawLine(borderPen, bottomLeft, bottomRight);
				graphics.DrawArc(borderPen, arcRect, 90, 180);
				graphics.DrawArc(borderPen, arcRect2, -90, 180);
			}
			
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
			base.OnMouseEnter(e);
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
			base.OnMouseLeave(e);
		}
		#endregion HOVER	
	}
}
