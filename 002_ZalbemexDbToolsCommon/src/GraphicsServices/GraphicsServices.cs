using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zalbemex.DbTools.Common.GraphicsServices
{
	/// <summary>
	/// Where on a line its arrow head is drawn.
	/// </summary>
	public enum ArrowPosition
	{
		Middle
	}

	/// <summary>
	/// Draws the arrows of a graph and the texts on them.
	/// </summary>
	public static class GraphicsServices
	{
		/// <summary>
		/// Draws the line from (x1,y1) to (x2,y2) with an arrow head pointing to (x2,y2). The text is
		/// not drawn; DrawTextOnLine draws it.
		/// </summary>
		public static void DrawArrowWithoutText(Graphics g, Pen pen, int x1, int y1, int x2, int y2,
			int arrowLength, int arrowWidth, string text, ArrowPosition position)
		{
			g.DrawLine(pen, x1, y1, x2, y2);

			double length = Math.Sqrt((double)(x2 - x1) * (x2 - x1) + (double)(y2 - y1) * (y2 - y1));
			if (length < 1)
				return;
			float ux = (float)((x2 - x1) / length);
			float uy = (float)((y2 - y1) / length);
			// ArrowPosition.Middle: the tip lies half an arrow length past the middle of the line
			PointF tip = new PointF((x1 + x2) / 2f + ux * arrowLength / 2f, (y1 + y2) / 2f + uy * arrowLength / 2f);
			PointF back = new PointF(tip.X - ux * arrowLength, tip.Y - uy * arrowLength);
			PointF[] head = new PointF[]
			{
				tip,
				new PointF(back.X - uy * arrowWidth, back.Y + ux * arrowWidth),
				new PointF(back.X + uy * arrowWidth, back.Y - ux * arrowWidth)
			};
			using (Brush brush = new SolidBrush(pen.Color))
				g.FillPolygon(brush, head);
		}

		/// <summary>
		/// The rectangle of the text of a line: centred on the line, distance pixels from its middle
		/// towards (x1,y1), so it does not cover the arrow head.
		/// </summary>
		public static RectangleF GetArrowTextLocation(Graphics g, int x1, int y1, int x2, int y2, string text, int distance)
		{
			SizeF size = g.MeasureString(text ?? string.Empty, Control.DefaultFont);
			float cx = (x1 + x2) / 2f;
			float cy = (y1 + y2) / 2f;
			double length = Math.Sqrt((double)(x2 - x1) * (x2 - x1) + (double)(y2 - y1) * (y2 - y1));
			if (length >= 1)
			{
				cx -= (float)((x2 - x1) / length * distance);
				cy -= (float)((y2 - y1) / length * distance);
			}
			return new RectangleF(cx - size.Width / 2, cy - size.Height / 2, size.Width, size.Height);
		}

		/// <summary>
		/// Draws the text on a white ground over the line.
		/// </summary>
		public static void DrawTextOnLine(Graphics g, RectangleF location, string text)
		{
			if (string.IsNullOrEmpty(text))
				return;
			g.FillRectangle(Brushes.White, location);
			g.DrawString(text, Control.DefaultFont, Brushes.Black, location);
		}
	}
}
