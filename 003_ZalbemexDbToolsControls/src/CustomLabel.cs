/*
 * A label that draws its own text rotated by 0, 90 or 270 degrees.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Security.Permissions;

namespace Zalbemex.DbTools.Controls
{
  public class CustomLabel : Label
  {
    int _angle = 0;

    protected override void OnPaint(PaintEventArgs e)
    {
      SizeF txtSize = e.Graphics.MeasureString(this.Text, this.Font);
      if (_angle == 90)
      {
        // A 90-degree clockwise turn swings text into negative x, so the origin shifts right by
        // the text height to keep it visible.
        e.Graphics.TranslateTransform(txtSize.Height, 0);
      }
      else if (_angle == 270)
      {
        // At 270 degrees the text runs upward, so the origin moves to the bottom edge.
        e.Graphics.TranslateTransform(0, this.ClientSize.Height);
      }
      e.Graphics.RotateTransform(_angle);
      using (SolidBrush brush = new SolidBrush(this.ForeColor))
        e.Graphics.DrawString(this.Text, this.Font, brush, 0, 0);
    }

    [DefaultValue(0)]
    public int Angle
    {
      get
      {
        return _angle;
      }
      set
      {
        // Any other angle is ignored and the current one kept.
        if (value != 0 && value != 90 && value != 270)
        {
          return;
        }
        _angle = value;
        Refresh();
      }
    }
  }
}
