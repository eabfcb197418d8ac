/*
 * Implements a tab control on a UserControl: a top panel holds two header strips, one for fixed
 * pages and one for scrollable movable pages, plus a toolbar, and the selected page's Control is
 * docked into the content panel below. Every selection path (SelectedTabPage, the page-list menu,
 * SelectPageOf, releasing LockUpdate) ends in the SelectedIndex setter. That setter swaps the
 * hosted control, scrolls the header, raises SelectedPageChanged and repaints.
 * RecalculateHeaderContainers sizes the fixed strip from the fixed page widths, gives the movable
 * strip the rest and refreshes the toolbar button states. The toolbar scrolls the movable header
 * by one page, closes the selected page if listeners allow it, or shows a drop-down menu listing
 * all pages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Text;

namespace Zalbemex.DbTools.Controls
{
    /// <summary>
    /// The control class.
    /// </summary>
    public class XPTabControl : UserControl
    {
        /// <summary>
        /// Container created by InitializeComponent that owns both image lists; it is disposed in
        /// Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The movable header is created with false and the fixed header with true; both are placed
        /// in their own panels inside panelMainHeaderContainer.
        /// </summary>
        private XPTabControlHeader _header;
        private XPTabControlHeader _fixedHeader;
        private XPTabPageCollection _pages;
        /// <summary>
        /// -1 means no page is selected; SelectedTabPage returns null in that case.
        /// </summary>
        private int _selectedIndex = -1;
        /// <summary>
        /// Only the Height is used in this class; it sets the height of both headers and of the
        /// header row.
        /// </summary>
        private System.Drawing.Size _itemSize = new Size(0,22);
        private ImageList imageList1;        
        /// <summary>
        /// Added once between each pair of consecutive fixed headers when
        /// RecalculateHeaderContainers sums the fixed strip width.
        /// </summary>
        private int _fixedPageDist=5;
        /// <summary>
        /// Added after each movable header when widths are summed, so the default of -7 makes
        /// neighbouring movable headers overlap by 7 pixels.
        /// </summary>
        private int _overlappedDist=-7;
        /// <summary>
        /// Starting width of the fixed strip, before any fixed page widths are added.
        /// </summary>
        private int _leftIndent = 5;
        private System.Windows.Forms.Panel panelControlContainer;
        private System.Windows.Forms.Panel panelFixedHeaderContainer;
        internal System.Windows.Forms.ToolBar toolBar1;
        internal System.Windows.Forms.ToolBarButton buttonMoveLeft;
        internal System.Windows.Forms.ToolBarButton buttonMoveRight;
        private System.Windows.Forms.ToolBarButton buttonClose;
        private System.Windows.Forms.Panel panelHeaderContainer;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panelMainHeaderContainer;        
        private ImageList _imageList;
        private System.Windows.Forms.ToolBarButton buttonItems;
        private System.Windows.Forms.ContextMenuStrip _pageContextMenu;
        /// <summary>
        /// While true, the SelectedIndex setter does not swap the hosted control; setting
        /// LockUpdate back to false applies the pending layout and content.
        /// </summary>
        private bool _lockUpdate = false;
        private System.Windows.Forms.ImageList imageList2;
        /// <summary>
        /// Menu owned by this control: it is rebuilt on each click of buttonItems and disposed in
        /// Dispose.
        /// </summary>
        private ContextMenuStrip _itemsMenu = new System.Windows.Forms.ContextMenuStrip();

        /// <summary>
        /// Initializes a new instance of <see cref="XPTabControl"/>
        /// </summary>
        public XPTabControl()
        {
            // Must run first, because the panels the headers are added to are created here.
            InitializeComponent();
            _header = new XPTabControlHeader(this, false);
            _fixedHeader = new XPTabControlHeader(this, true);            
            // The collection receives this control so it can call back into it.
            _pages = new XPTabPageCollection(this);
            panelHeaderContainer.Controls.Add(_header);
            panelFixedHeaderContainer.Controls.Add(_fixedHeader);
            _header.TabControl = this;
            _header.Left = 0;
            _header.Height = _itemSize.Height;
            // Both headers get a fixed 2000-pixel width, and their container panels show only
            // their own visible part. Scrolling the movable header is expressed through its Left,
            // which becomes negative once it has scrolled.
            _header.Width = 2000;
            _fixedHeader.TabControl = this;
            _fixedHeader.Left = 0;
            _fixedHeader.Height = _itemSize.Height;
            _fixedHeader.Width = 2000;

            // panel1 is a 1-pixel dark line on the header row's bottom edge; with a height of 22
            // it sits at Top 21.
            panel1.Top = _itemSize.Height-1;
            panelMainHeaderContainer.Height = _header.Height;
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
                // The items menu is not registered in components, so it has to be disposed
                // explicitly.
                _itemsMenu.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XPTabControl));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panelControlContainer = new System.Windows.Forms.Panel();
            this.panelMainHeaderContainer = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panelFixedHeaderContainer = new System.Windows.Forms.Panel();
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.buttonMoveLeft = new System.Windows.Forms.ToolBarButton();
            this.buttonMoveRight = new System.Windows.Forms.ToolBarButton();
            this.buttonItems = new System.Windows.Forms.ToolBarButton();
            this.buttonClose = new System.Windows.Forms.ToolBarButton();
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.panelHeaderContainer = new System.Windows.Forms.Panel();
            this.panelMainHeaderContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.White;
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            this.imageList1.Images.SetKeyName(2, "");
            this.imageList1.Images.SetKeyName(3, "");
            this.imageList1.Images.SetKeyName(4, "");
            this.imageList1.Images.SetKeyName(5, "arrow_down.bmp");
            // 
            // panelControlContainer
            // 
            this.panelControlContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControlContainer.Location = new System.Drawing.Point(0, 32);
            this.panelControlContainer.Name = "panelControlContainer";
            this.panelControlContainer.Size = new System.Drawing.Size(712, 392);
            this.panelControlContainer.TabIndex = 7;
            // 
            // panelMainHeaderContainer
            // 
            this.panelMainHeaderContainer.Controls.Add(this.panel1);
            this.panelMainHeaderContainer.Controls.Add(this.panelFixedHeaderContainer);
            this.panelMainHeaderContainer.Controls.Add(this.toolBar1);
            this.panelMainHeaderContainer.Controls.Add(this.panelHeaderContainer);
            this.panelMainHeaderContainer.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelMainHeaderContainer.Location = new System.Drawing.Point(0, 0);
            this.panelMainHeaderContainer.Name = "panelMainHeaderContainer";
            this.panelMainHeaderContainer.Size = new System.Drawing.Size(712, 32);
            this.panelMainHeaderContainer.TabIndex = 8;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.SystemColors.ControlDark;
            this.panel1.Location = new System.Drawing.Point(615, 24);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(96, 1);
            this.panel1.TabIndex = 9;
            // 
            // panelFixedHeaderContainer
            // 
            this.panelFixedHeaderContainer.Location = new System.Drawing.Point(0, 0);
            this.panelFixedHeaderContainer.Name = "panelFixedHeaderContainer";
            this.panelFixedHeaderContainer.Size = new System.Drawing.Size(104, 32);
            this.panelFixedHeaderContainer.TabIndex = 8;
            // 
            // toolBar1
            // 
            this.toolBar1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.toolBar1.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.toolBar1.AutoSize = false;
            this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.buttonMoveLeft,
            this.buttonMoveRight,
            this.buttonItems,
            this.buttonClose});
            this.toolBar1.ButtonSize = new System.Drawing.Size(12, 12);
            this.toolBar1.Divider = false;
            this.toolBar1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolBar1.DropDownArrows = true;
            this.toolBar1.ImageList = this.imageList2;
            this.toolBar1.Location = new System.Drawing.Point(618, 1);
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.ShowToolTips = true;
            this.toolBar1.Size = new System.Drawing.Size(92, 21);
            this.toolBar1.TabIndex = 7;
            this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
            // 
            // buttonMoveLeft
            // 
            this.buttonMoveLeft.ImageIndex = 0;
            this.buttonMoveLeft.Name = "buttonMoveLeft";
            this.buttonMoveLeft.ToolTipText = "Scroll Left";
            // 
            // buttonMoveRight
            // 
            this.buttonMoveRight.ImageIndex = 2;
            this.buttonMoveRight.Name = "buttonMoveRight";
            this.buttonMoveRight.ToolTipText = "Scroll Right";
            // 
            // buttonItems
            // 
            this.buttonItems.ImageIndex = 5;
            this.buttonItems.Name = "buttonItems";
            this.buttonItems.ToolTipText = "Active Documents";
            // 
            // buttonClose
            // 
            this.buttonClose.ImageIndex = 4;
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.ToolTipText = "Close";
            // 
            // imageList2
            // 
            this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
            this.imageList2.TransparentColor = System.Drawing.Color.Magenta;
            this.imageList2.Images.SetKeyName(0, "MoveLeft.bmp");
            this.imageList2.Images.SetKeyName(1, "MoveLeft_Disabled.bmp");
            this.imageList2.Images.SetKeyName(2, "MoveRight.bmp");
            this.imageList2.Images.SetKeyName(3, "MoveRight_Disabled.bmp");
            this.imageList2.Images.SetKeyName(4, "CloseMark.bmp");
            this.imageList2.Images.SetKeyName(5, "DropDown.bmp");
            // 
            // panelHeaderContainer
            // 
            this.panelHeaderContainer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelHeaderContainer.Location = new System.Drawing.Point(104, 0);
            this.panelHeaderContainer.Name = "panelHeaderContainer";
            this.panelHeaderContainer.Size = new System.Drawing.Size(511, 32);
            this.panelHeaderContainer.TabIndex = 6;
            this.panelHeaderContainer.Resize += new System.EventHandler(this.panelHeaderContainer_Resize);
            // 
            // XPTabControl
            //             
            this.Controls.Add(this.panelControlContainer);
            this.Controls.Add(this.panelMainHeaderContainer);
            this.Name = "XPTabControl";
            this.Size = new System.Drawing.Size(712, 424);
            this.panelMainHeaderContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Handles all four toolbar buttons. Scrolling moves FirstVisibleTabPage by one entry in
        /// the movable header's page order.
        /// </summary>
        private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            if (e.Button == this.buttonMoveRight)
            {
                XPTabPage firstPage = FirstVisibleTabPage;
                XPTabPage[] headerPages = _header.GetHeaderPages();
                // If the current first page is not found, firstIndex stays -1. Scrolling right
                // then jumps to headerPages[0] when there is at least one page.
                int firstIndex = -1;
                for (int n = 0; n < headerPages.Length; n++)
                {
                    if (headerPages[n] == firstPage)
                    {
                        firstIndex = n;
                        break;
                    }
                }
                // Moves right only when a later page exists. With 4 pages and the first at index
                // 1, index 2 becomes first; at index 3 nothing happens.
                if (firstIndex < headerPages.Length - 1)
                    this.FirstVisibleTabPage = headerPages[firstIndex + 1];
            }
            else if (e.Button == this.buttonMoveLeft)
            {
                XPTabPage firstPage = FirstVisibleTabPage;
                XPTabPage[] headerPages = _header.GetHeaderPages();
                int firstIndex = -1;
                for (int n = 0; n < headerPages.Length; n++)
                {
                    if (headerPages[n] == firstPage)
                    {
                        firstIndex = n;
                        break;
                    }
                }
                // Moves left only from index 1 or higher, so a first page that is not found (-1)
                // or already leftmost leaves the view unchanged.
                if (firstIndex > 0)
                    this.FirstVisibleTabPage = headerPages[firstIndex - 1];
            }
            else if (e.Button == this.buttonClose)
            {
                // The button is enabled only while pages exist (RefreshButtonStates). Removal is
                // skipped if the AskPageClosing handlers leave Cancel set.
                if (AskCanClosePage(TabPages[SelectedIndex]))
                {
                    TabPages.RemoveAt(SelectedIndex);
                }
            }
            else if (e.Button == this.buttonItems)
            {
                // Disposes the previously built items in reverse order, then clears the list, so
                // each click starts from an empty menu.
                for (int n = _itemsMenu.Items.Count - 1; n >= 0; n--)
                    _itemsMenu.Items[n].Dispose();
                _itemsMenu.Items.Clear();
                for(int n=0; n<TabPages.Count; n++)
                {
                    System.Windows.Forms.ToolStripMenuItem item = new ToolStripMenuItem(TabPages[n].Text);
                    // The Tag carries the page so that TabPageMenuItemClick can select it.
                    item.Tag = TabPages[n];
                    item.Click += new EventHandler(TabPageMenuItemClick);
                    item.ImageScaling = ToolStripItemImageScaling.None;
                    item.Image = TabPages[n].Image;
                    
                    _itemsMenu.Items.Add(item);
                }

                // Opens the menu 16 pixels below the toolbar's top-left corner.
                _itemsMenu.Show(toolBar1, new Point(0, 16));
            }
        }
        
        #region Events
        /// <summary>
        /// Event raised when the selected page in the <see cref="XPTabControl"/> has changed
        /// </summary>
        public event Zalbemex.DbTools.Controls.XPTabPageChangeEventHandler SelectedPageChanged;
        /// <summary>
        /// Event raised when a <see cref="XPTabPage"/> is left-clicked from its headers
        /// </summary>
        public event System.EventHandler PageLeftMouseButtonClicked;
        /// <summary>
        /// Event raised when a <see cref="XPTabPage"/> is removed from the tab control
        /// </summary>
        public event Zalbemex.DbTools.Controls.XPTabPageEventHadler PageRemoved;
        /// <summary>
        /// Event raised when a <see cref="XPTabPage"/> is about to close. Usually used to save any changes on the page.
        /// </summary>
        public event Zalbemex.DbTools.Controls.XPTabPageCancelEventHandler AskPageClosing;

        /// <summary>
        /// Raises PageRemoved with the removed page, if any handler is attached.
        /// </summary>
        internal void OnPageRemoved(Zalbemex.DbTools.Controls.XPTabPage page)
        {
            if (this.PageRemoved != null)
            {
                PageRemoved(this, new XPTabPageEventArgs(page));
            }
        }
        /// <summary>
        /// Returns true when no handler is attached. Otherwise all handlers share one args object,
        /// and the result is the negation of its final Cancel value.
        /// </summary>
        internal bool AskCanClosePage(Zalbemex.DbTools.Controls.XPTabPage page)
        {
            if (this.AskPageClosing != null)
            {
                Zalbemex.DbTools.Controls.XPTabPageCancelEventArgs e = new XPTabPageCancelEventArgs(page);
                AskPageClosing(this, e);
                return !e.Cancel;
            }
            return true;
        }
        internal void OnPageLeftMouseButtonClicked(Zalbemex.DbTools.Controls.XPTabPage page)
        {
            if (this.PageLeftMouseButtonClicked != null)
            {
                // The sender passed to handlers is the clicked page, not this control.
                this.PageLeftMouseButtonClicked(page, EventArgs.Empty);
            }
        }

        internal void TabPageMenuItemClick(object sender, EventArgs e)
        {
            System.Windows.Forms.ToolStripMenuItem item = sender as System.Windows.Forms.ToolStripMenuItem;
            // Selects through the SelectedTabPage setter, which ignores any page that is not in
            // TabPages.
            SelectedTabPage = item.Tag as XPTabPage; 
        }
        #endregion

        /// <summary>
        /// Fixed strip width is LeftIndent plus the fixed page widths plus a gap between each pair.
        /// Example: indent 5, fixed widths 80 and 60, gap 5 gives 5+140+5 = 150, and the panel
        /// width becomes 151.
        /// </summary>
        internal void RecalculateHeaderContainers()
        {
            int fixedWidth = _leftIndent;
            int nFixed = 0;
            for (int n = 0; n < _pages.Count; n++)
            {
                if (_pages[n].Fixed)
                {
                    fixedWidth += _pages[n].Width;
                    nFixed++;
                }
            }
            if (nFixed > 0)
            {
                fixedWidth += (nFixed - 1) * this.DistBetweenFixedPages;
            }

            this.panelFixedHeaderContainer.Width = fixedWidth + 1;
            this.panelHeaderContainer.Left = panelFixedHeaderContainer.Width + panelFixedHeaderContainer.Left;
            // The movable strip starts right after the fixed strip and takes the control's width
            // minus the fixed strip and the toolbar.
            this.panelHeaderContainer.Width = this.Width - panelFixedHeaderContainer.Width - toolBar1.Width;

            _header.Refresh();
            _fixedHeader.Refresh();
            // Button states depend on the container widths just set, so they are refreshed last.
            RefreshButtonStates();
        }
        /// <summary>
        /// Enables each button from the current page count and scroll position.
        /// </summary>
        internal void RefreshButtonStates()
        {
            this.buttonClose.Enabled = TabPages.Count > 0;

            // A negative Left means the movable header has scrolled, so there is something to
            // scroll back to.
            if (_header.Left < 0)
                buttonMoveLeft.Enabled = true;
            else
                buttonMoveLeft.Enabled = false;

            // Estimated content width: a start of DistBetweenFixedPages plus each page width and
            // the movable gap. Example: 5 + 3×(100−7) = 284. With Left -100, the 184 still showing
            // is compared to the container width.
            int width = DistBetweenFixedPages;
            XPTabPage[] pages = _header.GetHeaderPages();
            for (int n = 0; n < pages.Length; n++)
                width += pages[n].Width + DistBetweenMovablePages;

            if (width + _header.Left > this.panelHeaderContainer.Width)
                buttonMoveRight.Enabled = true;
            else
                buttonMoveRight.Enabled = false;
            this.buttonItems.Enabled = this._pages.Count > 0;
        }

        /// <summary>
        /// Stores each page's current position in the collection into its InternalPageIndex.
        /// </summary>
        internal void SavePagePositions()
        {
            for (int n = 0; n < TabPages.Count; n++)
                TabPages[n].InternalPageIndex = n;
        }
        internal void SelectPageOf(System.Type ctrlType)
        {
            XPTabPage page = this.GetPageOf(ctrlType);
            if (page != null)
                this.SelectedTabPage = page;
        }

        /// <summary>
        /// Returns the first page whose Control has exactly the given runtime type; a subclass does
        /// not match. Returns null if no page matches.
        /// </summary>
        internal XPTabPage GetPageOf(System.Type ctrlType)
        {
            for (int n = 0; n < this.TabPages.Count; n++)
            {
                XPTabPage page = this.TabPages[n];
                if (page.Control != null && page.Control.GetType() == ctrlType)
                    return page;
            }
            return null;
        }
        /// <summary>
        /// Changes the first visible page of the page's own header so that the page fits between
        /// the left edge and the toolbar.
        /// </summary>
        private void ScrollIntoView(XPTabPage page)
        {
            int right = page.Left + page.Width;
            int index = this.TabPages.IndexOf(page);
            // Page is cut off on the left. Starting at the page, it steps back one index at a
            // time, summing the widths of that page and all later ones. It stops once they fill
            // the control width minus the toolbar, or at index 0.
            if (page.Left < 0)
            {
                int w = 0;
                int i = index;
                for (int n = i; n < TabPages.Count; n++)
                {
                    w += TabPages[n].Width;
                }

                // Example: width 712 and toolbar 92 give 620. If the pages from index onward total
                // 300, earlier pages are added until the sum reaches 620 or index 0 is reached.
                while (w < this.Width - toolBar1.Width && i > 0)
                {
                    w = 0;
                    i--;
                    for (int n = i; n < TabPages.Count; n++)
                    {
                        w += TabPages[n].Width;
                    }
                }
                page.HeaderControl.SetFirstVisiblePageWithoutScrolling(TabPages[i]);
            }
            else if (right > this.Width - toolBar1.Width)
            {
                XPTabPage first = this.FirstVisibleTabPage;
                int firstIndex = this.TabPages.IndexOf(first);
                int scrolledWidth = 0;
                // Each step adds the outgoing first page's width plus the movable gap. Example:
                // right 700, limit 620, first width 100 with gap -7 gives 93 scrolled; 700 ≤ 713,
                // so it stops after one step.
                while (right > this.Width - toolBar1.Width + scrolledWidth && firstIndex < TabPages.Count - 1)
                {
                    scrolledWidth += first.Width + DistBetweenMovablePages;
                    firstIndex++;
                    first = this.TabPages[firstIndex];
                }
                page.HeaderControl.SetFirstVisiblePageWithoutScrolling(first);
            }
        }

        /// <summary>
        /// Setting this to false recalculates the layout and re-applies the current selection.
        /// </summary>
        internal bool LockUpdate
        {
            get
            {
                return _lockUpdate;
            }
            set
            {
                _lockUpdate = value;
                if (!_lockUpdate)
                {
                    this.RecalculateHeaderContainers();
                    // Reassigning the current page re-runs the SelectedIndex setter, which docks
                    // the control deferred while locked. The index is unchanged, so
                    // SelectedPageChanged is not raised again.
                    this.SelectedTabPage = SelectedTabPage;
                }
            }
        }       

        /// <summary>
        /// The movable strip's width decides whether scrolling right is possible, so the buttons
        /// are re-evaluated on each resize.
        /// </summary>
        private void panelHeaderContainer_Resize(object sender, System.EventArgs e)
        {
            this.RefreshButtonStates();
        }

        /// <summary>
        /// Gets or sets the height and width of the <see cref="XPTabControl"/> headers
        /// </summary>
        public System.Drawing.Size ItemSize
        {
            get 
            {
                return _itemSize;    
            }
            set
            {
                _itemSize = value;
                // Keeps the separator line on the bottom pixel row of the new header height.
                this.panel1.Top = value.Height-1;
                _header.Height = _itemSize.Height;
                _fixedHeader.Height = _itemSize.Height;                
                this.panelMainHeaderContainer.Height = _header.Height;
                // Centers the toolbar vertically. Example: header 22 and toolbar 21 give Top 0.
                this.toolBar1.Top = (panelMainHeaderContainer.Height - toolBar1.Height) / 2;

                _header.Refresh();
                _fixedHeader.Refresh();
            }
        }

        /// <summary>
        /// Gets a list with the tab pages of the <see cref="XPTabControl"/>
        /// </summary>
        public XPTabPageCollection TabPages
        {
            get 
            {
                return _pages;
            }
        }

        /// <summary>
        /// Gets or sets the index of the selected page of the <see cref="XPTabControl"/>
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                // The old index is kept to detect a change and to build the event args.
                int oldIndex = _selectedIndex;
                _selectedIndex = value;
                // -1 clears the hosted content; any other value must be a valid index into
                // TabPages.
                if (value != -1)
                {                    
                    if (!this._lockUpdate)
                    {
                        XPTabPage p = _pages[value];
                        // Only one page's control is hosted at a time, so the previous one is
                        // removed first. Skipped while LockUpdate is true.
                        panelControlContainer.Controls.Clear();
                        if (p.Control != null)
                        {
                            panelControlContainer.Controls.Add(p.Control);
                            p.Control.Dock = DockStyle.Fill;
                        }
                    }
                    // Scrolling happens even while updates are locked.
                    ScrollIntoView(_pages[value]);
                    // The event fires only when the index actually changed. The old page is null
                    // when the old index was -1 or is now out of range, for example after
                    // removals.
                    if (oldIndex != _selectedIndex && this.SelectedPageChanged != null)
                    {
                        XPTabPage oldPage = null;
                        if (oldIndex > -1 && oldIndex < this._pages.Count)
                        {
                            oldPage = this._pages[oldIndex];
                        }
                        XPTabPage newPage = _pages[_selectedIndex];
                        this.SelectedPageChanged(this, new XPTabPageChangeEventArgs(oldPage, newPage));
                    }
                }
                else
                    panelControlContainer.Controls.Clear();

                // Repaints the control and both headers so the selected header is drawn
                // highlighted.
                this.Refresh();
                _header.Refresh();
                _fixedHeader.Refresh();
            }
        }
        
        /// <summary>
        /// Gets or sets the selected <see cref="XPTabPage"/> of the <see cref="XPTabControl"/>
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public XPTabPage SelectedTabPage
        {
            get 
            {
                if (this.SelectedIndex == -1)
                    return null;
                return TabPages[SelectedIndex];
            }
            set
            {
                // A page that is not in TabPages gives -1 and leaves the selection unchanged.
                int idx = this.TabPages.IndexOf(value);
                if (idx > -1)
                    this.SelectedIndex = idx;
            }
        }

        /// <summary>
        /// Gets or sets the distance in pixels between two fixed pages (<seealso cref="XPTabPage.Fixed"/>)
        /// </summary>
        public int DistBetweenFixedPages
        {
            get
            {
                return _fixedPageDist;
            }
            set
            {
                _fixedPageDist = value;
                // The gap changes the fixed strip width, so the containers are fully recalculated.
                RecalculateHeaderContainers();
            }
        }

        /// <summary>
        /// Gets or sets the distance in pixels between every movable page (<seealso cref="XPTabPage.Fixed"/>)
        /// </summary>
        public int DistBetweenMovablePages
        {
            get
            {
                return _overlappedDist;
            }
            set 
            {
                _overlappedDist = value;
                // Only the movable header is repainted here; button states are updated on the next
                // RefreshButtonStates call.
                _header.Refresh();
            }
        }

        /// <summary>
        /// Gets or sets the first <seealso cref="XPTabPage"/> of the <see cref="XPTabControl"/> with a visible header
        /// </summary>
        public XPTabPage FirstVisibleTabPage
        {
            get
            {
                // Delegates to the movable header; fixed pages are never the first visible page.
                return _header.FirstVisiblePage;
            }
            set
            {
                _header.FirstVisiblePage = value;
            }
        }

        /// <summary>
        /// Gets or sets the pixels between the left border of the <see cref="XPTabControl"/> and any <see cref="XPTabPage"/> header
        /// </summary>
        public int LeftIndent
        {
            get
            {
                return _leftIndent;
            }
            set
            {
                _leftIndent = value;
                // The indent is part of the fixed strip width, so the containers are recalculated.
                RecalculateHeaderContainers();
            }
        }

        internal Zalbemex.DbTools.Controls.XPTabControlHeader FixedHeaderContainer
        {
            get { return _fixedHeader; }
        }

        internal Zalbemex.DbTools.Controls.XPTabControlHeader HeaderContainer
        {
            get { return _header; }
        }


        /// <summary>
        /// Gets or sets the image list that contains all images used as icons in the <see cref="XPTabControl"/>
        /// </summary>
        public ImageList ImageList
        {
            get
            {
                return _imageList;
            }
            set
            {
                _imageList = value;                
                // Recalculates container widths and repaints the headers after the image list
                // changes.
                RecalculateHeaderContainers();
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="ContextMenuStrip"/> for each tab page of the <see cref="XPTabControl"/>
        /// </summary>
        public ContextMenuStrip PageContextMenuStrip
        {
            get
            {
                return _pageContextMenu;
            }
            set
            {
                _pageContextMenu = value;
            }
        }

        /// <summary>
        /// Shows or hides the tool buttons (scroll, document list and close)
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool ShowToolButtons
        {
            get
            {
                return toolBar1.Visible;
            }
            set
            {
                // Shows or hides the toolbar holding the scroll, page-list and close buttons.
                toolBar1.Visible = value;
            }
        }

        /// <summary>
        /// Gets or sets a string array that will be used as tool tip texts for the <see cref="ShowToolButtons"/> controls
        /// </summary>
        public string[] ControlButtonsToolTips
        {
            // Returns the tooltips in toolbar order: scroll left, scroll right, page list, close.
            get
            {
                System.Collections.Generic.List<string> list = new List<string>();
                for (int n = 0; n < toolBar1.Buttons.Count; n++)
                {
                    list.Add(toolBar1.Buttons[n].ToolTipText);
                }
                return list.ToArray();
            }
            set
            {
                // Reads one entry per toolbar button, so the array needs at least four items;
                // extra items are ignored.
                for (int n = 0; n < toolBar1.Buttons.Count; n++)
                {
                    toolBar1.Buttons[n].ToolTipText = value[n];
                }
            }
        }
    }
}
