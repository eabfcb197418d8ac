/*
 * Paints a user control as a rounded rectangle with a drop shadow and a two-part vertical
 * gradient. The outline path is built from four corner arcs and four lines; a copy of it, shifted
 * 5 pixels right and down, is filled light gray as the shadow. The body is then filled as two
 * separate halves: the top fades from RoundedRegionBackColor to RoundedRegionBackColorGradientEnd,
 * and the bottom fades back again. Finally the outline is stroked in the border color. The color
 * setters call Refresh so a change repaints at once.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Zalbemex.DbTools.Controls
{
    public partial class RoundedContainerCtrl : UserControl
    {
        Color _regionBackColor = Color.LightGray;
        Color _regionBackColorGradientEnd = Color.White;
        int _radius = 15;
        Color _borderColor = Color.Black;
        /// <summary>
        /// Subtracted from the right and bottom edges so the offset shadow still fits inside the
        /// client area.
        /// </summary>
        int _shadowWidth = 7;
        public RoundedContainerCtrl()
        {
            InitializeComponent();      
        }


        protected override void OnPaint(PaintEventArgs e)
        {

            base.OnPaint(e);
            GraphicsPath rndRectPath = new GraphicsPath();

            int radius = _radius;

            // For the designer size of 610 by 418, rightEnd is 602 and bottomEnd is 410.
            int rightEnd = ClientRectangle.Width - 1-_shadowWidth;
            int bottomEnd = ClientRectangle.Height - 1-_shadowWidth;

            // The outline starts 3 pixels in from the left and 1 pixel down from the top; every
            // arc and line below is placed relative to x and y.
            int x = 3, y =1;

            // Corners are added clockwise: top-left (180 to 270), top-right (270 to 360),
            // bottom-right (0 to 90), bottom-left (90 to 180), each joined to the next by a
            // straight line.
            rndRectPath.AddArc(new Rectangle(x, y, radius*2, radius*2), 180, 90);
            rndRectPath.AddLine(x+radius, y, rightEnd - radius, y);

            rndRectPath.AddArc(new Rectangle(rightEnd - radius * 2, y, radius * 2, radius * 2), 270, 90);
            rndRectPath.AddLine(rightEnd, y+radius, rightEnd, bottomEnd - radius);

            rndRectPath.AddArc(new Rectangle(rightEnd - radius * 2, bottomEnd - radius * 2, radius * 2, radius * 2), 0, 90);
            rndRectPath.AddLine(rightEnd - radius, bottomEnd, radius+x, bottomEnd);

            rndRectPath.AddArc(new Rectangle(x, bottomEnd - radius * 2, radius * 2, radius * 2), 90, 90);
            rndRectPath.AddLine(x, bottomEnd - radius, x, radius+y);

            // The shadow is the outline moved by the matrix; it is drawn before the body so the
            // body covers all of it except the bottom-right offset.
            GraphicsPath shadowRect = (GraphicsPath)rndRectPath.Clone();

            Matrix mx = new Matrix();
            mx.Translate(5,5);

            shadowRect.Transform(mx);


            GraphicsPath topRect = new GraphicsPath();

            topRect.AddArc(new Rectangle(x, y, radius * 2, radius * 2), 180, 90);
            topRect.AddLine(x + radius, y, rightEnd - radius, y);

            topRect.AddArc(new Rectangle(rightEnd - radius * 2, y, radius * 2, radius * 2), 270, 90);
            // The top half stops at bottomEnd/2 + 2 and the bottom half starts at bottomEnd/2 - 2,
            // so the halves overlap by 4 pixels; with bottomEnd 410 that is rows 203 to 207, which
            // leaves no gap between the two fills.
            topRect.AddLine(rightEnd, y + radius, rightEnd, (bottomEnd / 2)+2);
            topRect.AddLine(rightEnd, (bottomEnd / 2) + 2, x, (bottomEnd / 2)+2);
            topRect.AddLine(x, (bottomEnd / 2) + 2, x, radius);

            GraphicsPath bottomRect = new GraphicsPath();
            bottomRect.AddLine(x, (bottomEnd / 2) - 2, rightEnd, bottomEnd / 2 - 2);
            
            bottomRect.AddLine(rightEnd, (bottomEnd / 2) - 2, rightEnd, bottomEnd - radius);
            bottomRect.AddArc(new Rectangle(rightEnd - radius * 2, bottomEnd - radius * 2, radius * 2, radius * 2), 0, 90);
            bottomRect.AddLine(rightEnd - radius, bottomEnd, radius, bottomEnd);
            
            bottomRect.AddArc(new Rectangle(x, bottomEnd - radius * 2, radius * 2, radius * 2), 90, 90);
            bottomRect.AddLine(x, bottomEnd - radius, x, (bottomEnd / 2) - 2);
            
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            // The top brush covers y 0 to Height/2 + 3 (0 to 212 at height 418); the bottom brush
            // starts at bottomEnd/2 - 3 (202) with the same height, and its colors run in reverse,
            // so the gradient is lightest where the halves meet.
            LinearGradientBrush bodyBrush = new
            LinearGradientBrush((new Rectangle(0, 0, ClientRectangle.Width, ClientRectangle.Height/2+3)),
                _regionBackColor, _regionBackColorGradientEnd,
                LinearGradientMode.Vertical); 

            LinearGradientBrush bodyBrush2 = new
            LinearGradientBrush((new Rectangle(0, bottomEnd / 2-3, ClientRectangle.Width, ClientRectangle.Height / 2 +3)),
                _regionBackColorGradientEnd, _regionBackColor,
                LinearGradientMode.Vertical); 

            // Drawing order matters: the shadow goes first, then both body halves, then the
            // border, so the border line stays on top of the fills.
            e.Graphics.FillPath(Brushes.LightGray, shadowRect);

            e.Graphics.FillPath(bodyBrush, topRect);
            e.Graphics.FillPath(bodyBrush2, bottomRect);
            using (Pen borderPen = new Pen(_borderColor))
                e.Graphics.DrawPath(borderPen, rndRectPath);
            // Every path, matrix and brush created above is disposed here, at the end of each
            // paint.
            rndRectPath.Dispose(); shadowRect.Dispose(); topRect.Dispose(); bottomRect.Dispose();
            mx.Dispose(); bodyBrush.Dispose(); bodyBrush2.Dispose();

        }

        /// <summary>
        /// Read-only, so the radius always stays at its initial 15; the attribute only tells the
        /// designer that value is the default.
        /// </summary>
        [DefaultValue(15)]
        public int CornerRadius
        {
            get { return _radius; }
        }


        [DefaultValue(typeof(Color), "LightGray")]
        public System.Drawing.Color RoundedRegionBackColor
        {
            get
            {
                return _regionBackColor;
            }
            set
            {
                _regionBackColor = value;
                // Refresh repaints immediately, rather than waiting for the next paint message.
                this.Refresh();
            }
        }

        [DefaultValue(typeof(Color), "White")]
        public System.Drawing.Color RoundedRegionBackColorGradientEnd
        {
            get
            {
                return _regionBackColorGradientEnd;
            }
            set
            {
                _regionBackColorGradientEnd = value;
                this.Refresh();
            }
        }


        [DefaultValue(typeof(Color), "Black")]
        public System.Drawing.Color RoundedRegionBorderColor
        {
            get
            {
                return _borderColor;
            }
            set
            {
                _borderColor = value;
                this.Refresh();
            }
        }


    }
}
