using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Zalbemex.DbTools.Controls
{
    /// <summary>
    /// Paints the headers of either the fixed or the movable pages of an <see cref="XPTabControl"/>.
    /// It is much wider than its container; scrolling shifts its Left so that FirstVisiblePage
    /// starts at the container's left edge. A left click selects a page, a right click selects it
    /// and opens the control's PageContextMenuStrip.
    /// </summary>
    public class XPTabControlHeader : Control
    {
        internal const int TextMargin = 6;
        internal const int ImageSpacing = 3;
        /// <summary>
        /// Movable tabs have a slanted left edge this wide, which the next tab overlaps.
        /// </summary>
        internal const int Slant = 10;

        private XPTabControl _tabControl;
        private bool _fixed;
        private XPTabPage _firstVisiblePage;

        public XPTabControlHeader(XPTabControl owner, bool fixedPages)
        {
            _tabControl = owner;
            _fixed = fixedPages;
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                          ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public XPTabControl TabControl
        {
            get { return _tabControl; }
            set { _tabControl = value; }
        }

        /// <summary>
        /// The pages shown by this header, in collection order.
        /// </summary>
        public XPTabPage[] GetHeaderPages()
        {
            List<XPTabPage> list = new List<XPTabPage>();
            for (int n = 0; n < _tabControl.TabPages.Count; n++)
            {
                if (_tabControl.TabPages[n].Fixed == _fixed)
                    list.Add(_tabControl.TabPages[n]);
            }
            return list.ToArray();
        }

        /// <summary>
        /// The first page whose header is not scrolled off to the left.
        /// </summary>
        public XPTabPage FirstVisiblePage
        {
            get
            {
                XPTabPage[] pages = GetHeaderPages();
                if (_firstVisiblePage != null && System.Array.IndexOf(pages, _firstVisiblePage) > -1)
                    return _firstVisiblePage;
                return pages.Length > 0 ? pages[0] : null;
            }
            set
            {
                SetFirstVisiblePageWithoutScrolling(value);
                this.Refresh();
            }
        }

        /// <summary>
        /// Shifts the header so that the page starts at the container's left edge, without
        /// repainting. A page of the other header is ignored.
        /// </summary>
        public void SetFirstVisiblePageWithoutScrolling(XPTabPage page)
        {
            if (page != null && System.Array.IndexOf(GetHeaderPages(), page) < 0)
                return;
            _firstVisiblePage = page;
            UpdateLeft();
            _tabControl.RefreshButtonStates();
        }

        /// <summary>
        /// Repositions the header for the current pages before repainting.
        /// </summary>
        public override void Refresh()
        {
            UpdateLeft();
            base.Refresh();
        }

        private void UpdateLeft()
        {
            XPTabPage[] pages = GetHeaderPages();
            XPTabPage first = FirstVisiblePage;
            int left = 0;
            if (first != null)
                left = -(GetPageX(first) - GetPageX(pages[0]));
            if (this.Left != left)
                this.Left = left;
        }

        /// <summary>
        /// The page's left edge in header coordinates, -1 for a page not in this header. Fixed
        /// pages start at LeftIndent, separated by DistBetweenFixedPages; movable pages start at
        /// DistBetweenFixedPages and overlap by DistBetweenMovablePages.
        /// </summary>
        internal int GetPageX(XPTabPage page)
        {
            int x = _fixed ? _tabControl.LeftIndent : _tabControl.DistBetweenFixedPages;
            int dist = _fixed ? _tabControl.DistBetweenFixedPages : _tabControl.DistBetweenMovablePages;
            XPTabPage[] pages = GetHeaderPages();
            for (int n = 0; n < pages.Length; n++)
            {
                if (pages[n] == page)
                    return x;
                x += pages[n].Width + dist;
            }
            return -1;
        }

        private GraphicsPath GetTabPath(XPTabPage page)
        {
            int x = GetPageX(page);
            int w = page.Width;
            int top = 2;
            int bottom = this.Height - 1;
            GraphicsPath path = new GraphicsPath();
            if (_fixed)
            {
                path.AddLines(new Point[] {
                    new Point(x, bottom), new Point(x, top + 2), new Point(x + 2, top),
                    new Point(x + w - 2, top), new Point(x + w, top + 2), new Point(x + w, bottom) });
            }
            else
            {
                path.AddLines(new Point[] {
                    new Point(x, bottom), new Point(x + Slant, top), new Point(x + w - 2, top),
                    new Point(x + w, top + 2), new Point(x + w, bottom) });
            }
            return path;
        }

        /// <summary>
        /// The selected page wins, then the pages painted last (the rightmost).
        /// </summary>
        private XPTabPage GetPageAt(Point p)
        {
            XPTabPage[] pages = GetHeaderPages();
            XPTabPage selected = GetSelectedPage();
            List<XPTabPage> order = new List<XPTabPage>();
            if (selected != null && System.Array.IndexOf(pages, selected) > -1)
                order.Add(selected);
            for (int n = pages.Length - 1; n >= 0; n--)
                order.Add(pages[n]);
            foreach (XPTabPage page in order)
            {
                using (GraphicsPath path = GetTabPath(page))
                {
                    path.CloseFigure();
                    if (path.IsVisible(p))
                        return page;
                }
            }
            return null;
        }

        /// <summary>
        /// While a page is being removed, the selected index can briefly point past the end.
        /// </summary>
        private XPTabPage GetSelectedPage()
        {
            int index = _tabControl.SelectedIndex;
            if (index < 0 || index >= _tabControl.TabPages.Count)
                return null;
            return _tabControl.TabPages[index];
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            XPTabPage page = GetPageAt(e.Location);
            if (page == null)
                return;
            if (e.Button == MouseButtons.Left)
            {
                _tabControl.SelectedTabPage = page;
                _tabControl.OnPageLeftMouseButtonClicked(page);
            }
            else if (e.Button == MouseButtons.Right)
            {
                _tabControl.SelectedTabPage = page;
                if (_tabControl.PageContextMenuStrip != null)
                    _tabControl.PageContextMenuStrip.Show(this, e.Location);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(this.BackColor);
            g.DrawLine(SystemPens.ControlDark, 0, this.Height - 1, this.Width, this.Height - 1);

            XPTabPage[] pages = GetHeaderPages();
            XPTabPage selected = GetSelectedPage();
            for (int n = 0; n < pages.Length; n++)
            {
                if (pages[n] != selected)
                    PaintTab(g, pages[n], false);
            }
            if (selected != null && System.Array.IndexOf(pages, selected) > -1)
                PaintTab(g, selected, true);
            base.OnPaint(e);
        }

        private void PaintTab(Graphics g, XPTabPage page, bool selected)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (GraphicsPath path = GetTabPath(page))
            {
                GraphicsPath fill = (GraphicsPath)path.Clone();
                fill.CloseFigure();
                using (Brush brush = new SolidBrush(selected ? SystemColors.Window : SystemColors.Control))
                    g.FillPath(brush, fill);
                fill.Dispose();
                g.DrawPath(SystemPens.ControlDark, path);
            }
            g.SmoothingMode = SmoothingMode.Default;

            int x = GetPageX(page) + TextMargin + (_fixed ? 0 : Slant);
            if (page.Image != null)
            {
                g.DrawImage(page.Image, x, (this.Height - page.Image.Height) / 2 + 1, page.Image.Width, page.Image.Height);
                x += page.Image.Width + ImageSpacing;
            }
            Rectangle textRect = new Rectangle(x, 2, page.Width, this.Height - 3);
            TextRenderer.DrawText(g, page.Text, this.Font, textRect, SystemColors.ControlText,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
        }
    }
}
