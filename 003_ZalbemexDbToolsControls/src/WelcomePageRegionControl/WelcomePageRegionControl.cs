using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zalbemex.DbTools.Controls.WelcomePageRegionControl
{
    public partial class WelcomePageRegionControl : UserControl
    {
        public WelcomePageRegionControl()
        {
            InitializeComponent();
            // Double buffering and user painting let OnPaint draw every pixel without flicker.
            // ResizeRedraw repaints the whole shape when the size changes.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            UpdateStyles();
        }

        Color _regionColor = Color.White;
        Color _boundColor = Color.MidnightBlue;
        Color _titleBackColor = Color.RoyalBlue;
        Color _topRegionColor = Color.CornflowerBlue;
        int _topRegionHeight = 60;
        string _text = string.Empty;

        /// <summary>
        /// The region is painted in layers. The white body comes first, then the top band, the
        /// title bar over the top band, the bottom strip and finally the border. Changing the fill
        /// order changes which shape covers which.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // r is the corner radius, h is the title height and stripHeight is the bottom strip height.
            // For the default 371 by 353 size, the title bar spans y 0 to 38, which is h plus r,
            // and the top band runs down to y 98, which is h plus r plus 60.
            int r = 15, h = 23, stripHeight = 5;
            // One is subtracted so that the 1-pixel border drawn on the right and bottom edges
            // stays inside the client area.
            int width = this.ClientRectangle.Width - 1;
            int height = this.ClientRectangle.Height - 1;
            System.Drawing.Drawing2D.GraphicsPath gp1 = new System.Drawing.Drawing2D.GraphicsPath();
            System.Drawing.Drawing2D.GraphicsPath gp2 = new System.Drawing.Drawing2D.GraphicsPath();
            System.Drawing.Drawing2D.GraphicsPath gp3 = new System.Drawing.Drawing2D.GraphicsPath();
            System.Drawing.Drawing2D.GraphicsPath gp4 = new System.Drawing.Drawing2D.GraphicsPath();
            #region GraphicsPath
            //gp1: the main region shape
            gp1.AddArc(new Rectangle(0, 0, r * 2, r * 2), 180, 90);
            gp1.AddLine(r, 0, width - r, 0);
            gp1.AddArc(new Rectangle(width - r * 2, 0, r * 2, r * 2), 270, 90);
            gp1.AddLine(width, r, width, height - r);
            gp1.AddArc(new Rectangle(width - r * 2, height - r * 2, r * 2, r * 2), 0, 90);
            gp1.AddLine(width - r, height, r, height);
            gp1.AddArc(new Rectangle(0, height - r * 2, r * 2, r * 2), 90, 90);
            gp1.AddLine(0, height - r, 0, r);
            //gp2: the title shape
            gp2.AddArc(new Rectangle(0, 0, r * 2, r * 2), 180, 90);
            gp2.AddLine(r, 0, width - r, 0);
            gp2.AddArc(new Rectangle(width - r * 2, 0, r * 2, r * 2), 270, 90);
            gp2.AddLine(width, r, width, r + h);
            // These arcs run in the opposite direction to the outer corners. They give the title
            // bar concave lower corners that fit the top band drawn in gp4.
            gp2.AddArc(new Rectangle(width - r * 2, h, r * 2, r * 2), 270, 90);
            gp2.AddLine(width - r, h, r, h);
            gp2.AddArc(new Rectangle(0, h, r * 2, r * 2), 180, 90);
            gp2.AddLine(0, h + r, 0, r);
            //gp3: the bottom region shape
            gp3.AddLine(width, height - r - stripHeight, width, height - r);
            gp3.AddArc(new Rectangle(width - r * 2, height - r * 2, r * 2, r * 2), 0, 90);
            gp3.AddLine(width - r, height, r, height);
            gp3.AddArc(new Rectangle(0, height - r * 2, r * 2, r * 2), 90, 90);
            gp3.AddLine(0, height - r, 0, height - r - stripHeight);
            gp3.AddArc(new Rectangle(0, height - r * 2 - stripHeight, r * 2, r * 2), 90, 90);
            gp3.AddLine(r, height - stripHeight, width - r, height - stripHeight);
            // The result is a strip stripHeight pixels tall that follows the rounded bottom corners.
            gp3.AddArc(new Rectangle(width - r * 2, height - r * 2 - stripHeight, r * 2, r * 2), 0, 90);
            //gp4: the top-region shape
            gp4.AddArc(new Rectangle(width - r * 2, h, r * 2, r * 2), 270, 90);
            gp4.AddLine(width - r, h, r, h);
            gp4.AddArc(new Rectangle(0, h, r * 2, r * 2), 180, 90);
            gp4.AddLine(0, h + r, 0, h + r + _topRegionHeight);
            gp4.AddLine(0, h + r + _topRegionHeight, width, h + r + _topRegionHeight);
            gp4.AddLine(width, h + r + _topRegionHeight, width, r + h);
            #endregion
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            // The brushes, pen, font and paths created here are disposed once drawn.
            using (SolidBrush regionBrush = new SolidBrush(_regionColor))
                e.Graphics.FillPath(regionBrush, gp1);
            using (SolidBrush topRegionBrush = new SolidBrush(_topRegionColor))
                e.Graphics.FillPath(topRegionBrush, gp4);
            using (SolidBrush titleBrush = new SolidBrush(_titleBackColor))
            {
                e.Graphics.FillPath(titleBrush, gp2);
                e.Graphics.FillPath(titleBrush, gp3);
            }
            using (Pen boundPen = new Pen(_boundColor))
                e.Graphics.DrawPath(boundPen, gp1);
            // The caption is drawn at x 15 and y 5, which is r and r minus 10, inside the title
            // bar.
            using (Font titleFont = new Font(this.Font, FontStyle.Bold))
                e.Graphics.DrawString(_text, titleFont, Brushes.White, r, r - 10);
            gp1.Dispose(); gp2.Dispose(); gp3.Dispose(); gp4.Dispose();
        }
        /// <summary>
        /// Get the set the color of region's border
        /// </summary>
        [System.ComponentModel.DefaultValue(typeof(Color), "MidnightBlue")]
        public Color BoundaryColor
        {
            get { return _boundColor; }
            // Refresh repaints straight away. Each property change therefore redraws the control
            // at once, not on the next paint cycle.
            set { _boundColor = value; Refresh(); }
        }
        /// <summary>
        /// Get/Set the color of back-ground of title
        /// </summary>
        [System.ComponentModel.DefaultValue(typeof(Color), "RoyalBlue")]
        public Color TitleBackColor
        {
            get { return _titleBackColor; }
            set { _titleBackColor = value; Refresh(); }
        }
        /// <summary>
        /// Get/Set the title of the region
        /// </summary>
        public string RegionCaption
        {
            get { return _text; }
            set { _text = value; Refresh(); }
        }
        /// <summary>
        /// Get/Set the color of the region
        /// </summary>
        public Color RegionColor
        {
            get { return _regionColor; }
            set { _regionColor = value; Refresh(); }
        }

        private void WelcomePageRegionControl_Resize(object sender, EventArgs e)
        {
            this.Refresh();
        }

        private void WelcomePageRegionControl_EnabledChanged(object sender, EventArgs e)
        {

        }
    }
}
