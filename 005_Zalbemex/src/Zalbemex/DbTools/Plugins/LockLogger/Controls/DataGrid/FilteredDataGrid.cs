/*
 * Wraps two DataGridViews in a fixed horizontal split. The upper gridFilter shows the column
 * headers and one row of filter-button cells, and the lower gridData shows the rows with its own
 * headers hidden. Each column added to gridData gets a copy in gridFilter at the same index, plus
 * one trailing padding column. Width, display order, visibility, tooltip and horizontal scroll
 * offset are then copied between the grids through their events. Header clicks on gridFilter pick
 * a sort direction and raise SortColumnChanged, filter button clicks raise FilterButtonClicked,
 * and most gridData events are re-raised to subscribers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zalbemex.DbTools.Plugins.LockLogger.Properties;
using Zalbemex.DbTools.Controls.DataGrid;

namespace Zalbemex.DbTools.Plugins.LockLogger.Controls.DataGrid
{
    public class FilteredDataGrid : UserControl
    {
        /// <summary>
        /// One down-arrow image is shared by every filter cell's button. Magenta is made
        /// transparent once, in the constructor.
        /// </summary>
        private Bitmap _arrowBmp;
        /// <summary>
        /// Backs AllowSort. A header click sorts only if this is true and no SortColumnChanging
        /// handler cancels.
        /// </summary>
        private bool _sortable = true;
        private SplitContainer splitContainer1;
        private Panel panel1;
        private DataGridView gridData;
        internal DataGridView gridFilter;
        /// <summary>
        /// Read by RefreshFilterBarHeight and gridFilter_ColumnHeadersHeightChanged to decide
        /// whether the split leaves room for the filter row or only for the header strip.
        /// </summary>
        private bool _showFilterBar = true;
        private IContainer components = null;

        public FilteredDataGrid()
        {
            this.InitializeComponent();
            _arrowBmp = Resources.ArrowDown;
            _arrowBmp.MakeTransparent(Color.Magenta);
        }

        /// <summary>
        /// CellValueNeeded, RowEnter, RowsAdded, RowValidated, CellPainting and CellFormatting are
        /// re-raised with gridData as sender. FilterClosed carries the drop-down as sender, and the
        /// remaining events use this control.
        /// </summary>
        public event DataGridViewCellValueEventHandler CellValueNeeded;

        public event DataGridViewCellEventHandler RowEnter;

        public event FilterButtonClickedEventHandler FilterButtonClicked;

        public event DataGridViewColumnEventHandler SortColumnChanged;

        public event DataGridViewRowsAddedEventHandler RowsAdded;

        public event DataGridViewCellEventHandler RowValidated;

        public event DataGridViewCellPaintingEventHandler CellPainting;

        public event ToolStripDropDownClosedEventHandler FilterClosed;

        public event DataGridViewCellFormattingEventHandler CellFormatting;

        public event CancelEventHandler SortColumnChanging;

        /// <summary>
        /// Adding a column here is what fires gridData_ColumnAdded, which builds the matching
        /// header and filter column in gridFilter.
        /// </summary>
        public DataGridViewColumnCollection Columns
        {
            get { return this.gridData.Columns; }
        }

        public DataGridViewRowCollection Rows
        {
            get { return this.gridData.Rows; }
        }

        public int RowCount
        {
            get { return this.gridData.RowCount; }
            set { this.gridData.RowCount = value; }
        }

        /// <summary>
        /// Both grids change together, so column x positions in the header strip stay lined up with
        /// the data columns.
        /// </summary>
        public bool RowHeadersVisible
        {
            get { return this.gridData.RowHeadersVisible; }
            set
            {
                this.gridData.RowHeadersVisible = value;
                this.gridFilter.RowHeadersVisible = value;
            }
        }

        private void gridData_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            // The copy is read-only. Its SortMode is Programmatic unless the data column is
            // NotSortable, so header clicks reach gridFilter_ColumnHeaderMouseClick without the
            // grid sorting by itself.
            DataGridViewTextButtonColumn col = new DataGridViewTextButtonColumn();
            col.Name = e.Column.Name;
            col.HeaderText = e.Column.HeaderText;
            col.ToolTipText = e.Column.ToolTipText;
            col.Visible = e.Column.Visible;
            col.ReadOnly = true;
            col.Tag = e.Column.Tag;
            col.Width = e.Column.Width;

            if (e.Column.SortMode == DataGridViewColumnSortMode.NotSortable)
            {
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            else
            {
                col.SortMode = DataGridViewColumnSortMode.Programmatic;
            }

            // Same index in both grids: the width, tooltip and display-index handlers rely on
            // gridFilter column i matching gridData column i.
            int index = e.Column.Index;
            this.gridFilter.Columns.Insert(index, col);

            // Tag may not be a ColumnDefinition. In that case ShowButton keeps the cell's default.
            ColumnDefinition setting = e.Column.Tag as ColumnDefinition;

            // The single filter row is created with the first column; later columns add their
            // cells to this row.
            if (this.gridFilter.Rows.Count == 0)
            {
                this.gridFilter.Rows.Add();
            }

            DataGridViewCell cell = this.gridFilter.Rows[0].Cells[index];
            if (cell is DataGridViewTextButtonCell)
            {
                DataGridViewTextButtonCell tCell = cell as DataGridViewTextButtonCell;
                if (setting != null)
                {
                    tCell.ShowButton = setting.AllowFilter;
                }
                tCell.ButtonImage = _arrowBmp;
                tCell.ReadOnly = true;
                // The handler is attached once per added column, on that column's cell in the
                // filter row.
                tCell.ButtonClick += new DataGridViewRowEventHandler(OnFilterButtonClick);
                tCell.ToolTipText = Strings.Tooltip_ClickHereToOpenFilterEditor;     
                tCell.ButtonToolTip = Strings.Tooltip_ClickHereToOpenFilterEditor;     
            }
            
            // This only holds on the first added column. Example: after column 0, both grids have
            // 1 column, so endColumn goes in at index 1. The next data column is inserted at index
            // 1, pushing endColumn to 2, so gridFilter stays one column ahead from then on. The
            // 1400-pixel width fills the header strip past the last real column.
            if (this.gridFilter.Columns.Count == this.gridData.Columns.Count)
            {
                col = new DataGridViewTextButtonColumn();
                col.Name = "endColumn";
                col.HeaderText = "";
                col.Visible = true;
                col.ReadOnly = true;
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
                col.ToolTipText = "";
                col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                col.Width = 1400;
                this.gridFilter.Columns.Add(col);
                cell = this.gridFilter.Rows[0].Cells[col.Index];
                if (cell is DataGridViewTextButtonCell)
                {
                    DataGridViewTextButtonCell tCell = cell as DataGridViewTextButtonCell;
                    tCell.ShowButton = false;
                    tCell.ReadOnly = true;
                    tCell.Style.BackColor = SystemColors.Control;
                }
                
            }
            
            // Re-applied after every added column, since the header height may have changed.
            RefreshFilterBarHeight();
        }
 
        private void gridFilter_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (e.Column.Index == this.gridFilter.Columns.Count - 1)
            { 
                // this is the padding column, ignore it 
                return;
            }
            // The equality test keeps this handler and gridData_ColumnWidthChanged from setting
            // each other's widths back and forth.
            if (this.gridData.Columns[e.Column.Index].Width != e.Column.Width)
            {
                this.gridData.Columns[e.Column.Index].Width = e.Column.Width;
            }
        }

        /// <summary>
        /// The index always matches here, because the padding column sits after every data column.
        /// </summary>
        private void gridData_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (this.gridFilter.Columns[e.Column.Index].Width != e.Column.Width)
            {
                this.gridFilter.Columns[e.Column.Index].Width = e.Column.Width;
            }
            // A width change shifts column positions, so the header strip is realigned with the
            // data grid's scroll position.
            this.gridFilter.HorizontalScrollingOffset = this.gridData.HorizontalScrollingOffset;
        }
 
        private void panel1_Resize(object sender, System.EventArgs e)
        {
            // gridFilter is anchored on all sides, but its height is set explicitly so it follows
            // the panel as the splitter distance changes.
            this.gridFilter.Height = this.panel1.ClientSize.Height;
        }

        private void gridData_Scroll_1(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            // gridFilter has no scroll bars, so setting its offset is the only way it follows
            // gridData horizontally.
            this.gridFilter.HorizontalScrollingOffset = this.gridData.HorizontalScrollingOffset;
        }

        private void gridFilter_Resize(object sender, System.EventArgs e)
        {
            if (gridFilter.RowCount == 1)
            {
                // Stretches the single filter row to fill the space under the headers. Example: a
                // client height of 45 with 23-pixel headers gives a 22-pixel row.
                gridFilter.Rows[0].Height = gridFilter.ClientSize.Height - gridFilter.ColumnHeadersHeight;
            }
        }

        private void gridData_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (this.CellValueNeeded != null)
            {
                this.CellValueNeeded(sender, e);
            }
        }

        private void gridFilter_ColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
        {
            // Skips the padding column. Example: with 3 data columns, endColumn has index 3 and 3
            // > 3 is false, so nothing is copied.
            if (this.gridData.Columns.Count > e.Column.Index)
            {
                this.gridData.Columns[e.Column.Index].DisplayIndex = e.Column.DisplayIndex;
            }

        }

        /// <summary>
        /// Finds the column through gridFilter's first selected cell and raises FilterButtonClicked
        /// with that column's name. If a handler sets ToolStripItem, it is shown in a new drop-down
        /// just below the cell.
        /// </summary>
        private void OnFilterButtonClick(object sender, DataGridViewRowEventArgs e)
        {
            if (this.gridFilter.SelectedCells.Count == 0)
            {
                return;
            }

            DataGridViewTextButtonCell cell = this.gridFilter.SelectedCells[0] as DataGridViewTextButtonCell;

            Rectangle rect = this.gridFilter.GetCellDisplayRectangle(cell.ColumnIndex, e.Row.Index, true);
            int offset = this.gridData.HorizontalScrollingOffset;

            FilterButtonClickedEventArgs eventArgs = new FilterButtonClickedEventArgs(cell.Column.Name);
            if (FilterButtonClicked != null)
            {
                FilterButtonClicked(this, eventArgs);
            }
            if (eventArgs.ToolStripItem != null)
            {
                ToolStripDropDown toolStripDropDown = new ToolStripDropDown();
                // Only a ToolStripDropDownControlHost gets Opened and Closed wiring. FilterClosed
                // is subscribed before host.Closed, so FilterClosed handlers run first.
                if (eventArgs.ToolStripItem is ToolStripDropDownControlHost)
                {
                    ToolStripDropDownControlHost host = eventArgs.ToolStripItem as ToolStripDropDownControlHost;
                    toolStripDropDown.Opened += new EventHandler(host.Opened);
                    toolStripDropDown.Closed += new ToolStripDropDownClosedEventHandler(this.OnFilterClosed);
                    toolStripDropDown.Closed += new ToolStripDropDownClosedEventHandler(host.Closed);
                }
                // Released once closed; a later click builds a new drop-down.
                toolStripDropDown.Closed += delegate { toolStripDropDown.BeginInvoke(new MethodInvoker(toolStripDropDown.Dispose)); };
                toolStripDropDown.BackColor = SystemColors.Control;
                toolStripDropDown.Items.Add(eventArgs.ToolStripItem);
                // rect is measured in gridFilter's coordinates and used here against this control,
                // since gridFilter sits at the top left of the split.
                toolStripDropDown.Show(this, new Point(rect.Left, rect.Top + rect.Height));
            }
        }

        private void OnFilterClosed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            if (FilterClosed != null)
            {
                FilterClosed(sender, e);
            }
        }

        /// <summary>
        /// The sort state set on gridFilter by header clicks; gridData's own sort state is not
        /// consulted.
        /// </summary>
        public SortOrder SortOrder
        {
            get { return this.gridFilter.SortOrder; }
        }

        private void gridData_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (this.RowEnter != null)
            {
                this.RowEnter(sender, e);
            }
        }

        private void gridFilter_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (this.gridFilter.Columns[e.ColumnIndex].SortMode == DataGridViewColumnSortMode.NotSortable)
            {
                return;
            }
            if (this.SortColumnChanging != null)
            {
                // Ask the client if sorting is allowed right now
                CancelEventArgs args = new CancelEventArgs();
                this.SortColumnChanging(this, args);
                if (args.Cancel)
                {
                    // sorting is not allowed
                    return;
                }
            }
            if (!this.AllowSort)
            {
                return;
            }

            // All checks ok, we can enable sorting for this column

            ListSortDirection direction = ListSortDirection.Descending;

            if (IsMeasurementColumn(e.ColumnIndex))
            {
                // Measurement columns are viewed with highest values present in first row so default sorting is "Descending"
                if (this.gridFilter.SortedColumn != null && this.gridFilter.SortedColumn.Index == e.ColumnIndex)
                {
                    if (this.gridFilter.SortOrder == SortOrder.Descending)
                    {
                        direction = ListSortDirection.Ascending;
                    }
                }
            }
            else
            {
                // Other columns are viewed with lowest values present in first row so default sorting is "Ascending"
                direction = ListSortDirection.Ascending;
                if (this.gridFilter.SortedColumn != null && this.gridFilter.SortedColumn.Index == e.ColumnIndex)
                {
                    if (this.gridFilter.SortOrder == SortOrder.Ascending)
                    {
                        direction = ListSortDirection.Descending;
                    }
                }
            }

            // Sorting gridFilter's single row records SortedColumn and SortOrder. The loop below
            // then shows the glyph on this column alone, and gridData's rows are not reordered
            // here.
            this.gridFilter.Sort(this.gridFilter.Columns[e.ColumnIndex], direction);
            for (int i = 0; i < this.gridFilter.Columns.Count; i++)
            {
                if (e.ColumnIndex != i)
                {
                    this.gridFilter.Columns[i].HeaderCell.SortGlyphDirection = SortOrder.None;
                }

                else
                {
                    this.gridFilter.Columns[i].HeaderCell.SortGlyphDirection = this.gridFilter.SortOrder;
                }
            }
            this.gridFilter.HorizontalScrollingOffset = this.gridData.HorizontalScrollingOffset;

            if (this.SortColumnChanged != null)
            {
                this.SortColumnChanged(this, new DataGridViewColumnEventArgs(this.gridFilter.Columns[e.ColumnIndex]));
            }
        }

        internal DataGridView DataGrid
        {
            get { return this.gridData; }
        }
  
        /// <summary>
        /// The offset flows the other way here: gridData takes the header strip's offset, so adding
        /// rows keeps the view aligned with the headers.
        /// </summary>
        private void gridData_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            if (this.RowsAdded != null)
            {
                this.RowsAdded(sender, e);
            }
            this.gridData.HorizontalScrollingOffset = this.gridFilter.HorizontalScrollingOffset;
        }
  
        private void gridData_RowValidated(object sender, DataGridViewCellEventArgs e)
        {
            if (this.RowValidated != null)
            {
                this.RowValidated(sender, e);
            }
        }
 
        /// <summary>
        /// The splitter is sized to the headers plus the one filter row when the filter bar is
        /// shown, e.g. 23 + 22 = 45.
        /// </summary>
        private void gridFilter_ColumnHeadersHeightChanged(object sender, EventArgs e)
        {
            int h = this.gridFilter.ColumnHeadersHeight;
            // Before the first column is added there is no filter row, so only the header height
            // is used.
            if (this._showFilterBar && this.gridFilter.Rows.Count == 1)
            {
                h += this.gridFilter.Rows[0].Height;
            }
            this.splitContainer1.SplitterDistance = h;
        }

        private void gridData_ColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
        {
            // Looked up by Name, which gridData_ColumnAdded copies into the matching gridFilter
            // column.
            this.gridFilter.Columns[e.Column.Name].DisplayIndex = e.Column.DisplayIndex;
        }
 
        private void gridData_ColumnStateChanged(object sender, DataGridViewColumnStateChangedEventArgs e)
        {
            // Only visibility is copied; other state changes leave gridFilter unchanged.
            if (e.StateChanged == DataGridViewElementStates.Visible)
            {
                this.gridFilter.Columns[e.Column.Name].Visible = e.Column.Visible;
            }
        }
    
        private void gridData_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (this.CellPainting != null)
            {
                this.CellPainting(sender, e);
            }
        }
   
        private void gridData_Resize(object sender, System.EventArgs e)
        {
            this.gridFilter.HorizontalScrollingOffset = this.gridData.HorizontalScrollingOffset;
        }
  
        internal void Goto(int rowNumber)
        {
            // Setting CurrentCell moves gridData to the row, and the resulting RowEnter is
            // re-raised. An index outside Rows throws.
            this.gridData.CurrentCell = this.gridData.Rows[rowNumber].Cells[0];
        }
   
        private void gridData_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (this.CellFormatting != null)
            {
                this.CellFormatting(sender, e);
            }

        }
  
        private void gridData_ColumnToolTipTextChanged(object sender, DataGridViewColumnEventArgs e)
        {
            this.gridFilter.Columns[e.Column.Index].ToolTipText = e.Column.ToolTipText;
        }

        private bool IsMeasurementColumn(int columnIndex)
        {
            // Indexes beyond the data columns, such as the padding column's, count as
            // non-measurement.
            if (columnIndex >= this.Columns.Count)
            {
                return false;
            }
            string columnName = this.Columns[columnIndex].Name;
            // The names are compared case-insensitively. Example: a column named "duration"
            // matches.
            if (string.Compare(columnName, "CPU", true) == 0 
                || string.Compare(columnName, "Duration", true) == 0 
                || string.Compare(columnName, "Reads", true) == 0 
                || string.Compare(columnName, "Writes", true) == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses a fixed 22-pixel filter row, whereas gridFilter_ColumnHeadersHeightChanged uses the
        /// row's actual height. With the bar hidden, only the header strip keeps space.
        /// </summary>
        public void RefreshFilterBarHeight()
        {
            if (this._showFilterBar)
            {
                this.splitContainer1.SplitterDistance = this.gridFilter.ColumnHeadersHeight + 22;
            }
            else
            {
                this.splitContainer1.SplitterDistance = this.gridFilter.ColumnHeadersHeight;
            }
        }
 
        internal bool AllowSort
        {
            get { return this._sortable; }
            set { this._sortable = value; }
        }
 
        /// <summary>
        /// Set on both grids as well, so the cursor shows over them too.
        /// </summary>
        public override Cursor Cursor
        {
            get { return base.Cursor; }
            set
            {
                base.Cursor = value;
                this.gridFilter.Cursor = value;
                this.gridData.Cursor = value;
            }
        }
 
        /// <summary>
        /// Disabling gridFilter also turns off header-click sorting and column dragging and
        /// resizing in the header strip.
        /// </summary>
        public bool EnableFilterBar
        {
            get { return this.gridFilter.Enabled; }
            set { this.gridFilter.Enabled = value; }
        }

        /// <summary>
        /// Kept out of designer serialization. Setting it re-sizes the split at once through
        /// RefreshFilterBarHeight.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowFilterBar
        {
            get { return this._showFilterBar; }
            set
            {
                _showFilterBar = value;
                this.RefreshFilterBarHeight();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Panel1 is fixed and the splitter cannot be moved, so resizing the control only grows or
        /// shrinks gridData. gridData hides its headers and gridFilter has no scroll bars, which is
        /// why the two grids rely on the sync handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.panel1 = new System.Windows.Forms.Panel();
            this.gridFilter = new System.Windows.Forms.DataGridView();
            this.gridData = new System.Windows.Forms.DataGridView();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridFilter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridData)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.panel1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.gridData);
            this.splitContainer1.Size = new System.Drawing.Size(600, 435);
            this.splitContainer1.SplitterDistance = 44;
            this.splitContainer1.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.gridFilter);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(600, 44);
            this.panel1.TabIndex = 0;
            this.panel1.Resize += new System.EventHandler(this.panel1_Resize);
            // 
            // gridFilter
            // 
            this.gridFilter.AllowUserToAddRows = false;
            this.gridFilter.AllowUserToDeleteRows = false;
            this.gridFilter.AllowUserToOrderColumns = true;
            this.gridFilter.AllowUserToResizeRows = false;
            this.gridFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridFilter.BackgroundColor = System.Drawing.SystemColors.Control;
            this.gridFilter.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.gridFilter.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridFilter.DefaultCellStyle = dataGridViewCellStyle1;
            this.gridFilter.Location = new System.Drawing.Point(0, 0);
            this.gridFilter.Name = "gridFilter";
            this.gridFilter.RowHeadersVisible = false;
            this.gridFilter.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.gridFilter.Size = new System.Drawing.Size(597, 41);
            this.gridFilter.TabIndex = 1;
            this.gridFilter.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.gridFilter_ColumnHeaderMouseClick);
            this.gridFilter.ColumnHeadersHeightChanged += new System.EventHandler(this.gridFilter_ColumnHeadersHeightChanged);
            this.gridFilter.ColumnDisplayIndexChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.gridFilter_ColumnDisplayIndexChanged);
            this.gridFilter.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.gridFilter_ColumnWidthChanged);
            this.gridFilter.Resize += new System.EventHandler(this.gridFilter_Resize);
            // 
            // gridData
            // 
            this.gridData.AllowUserToAddRows = false;
            this.gridData.AllowUserToDeleteRows = false;
            this.gridData.AllowUserToResizeRows = false;
            this.gridData.BackgroundColor = System.Drawing.SystemColors.Control;
            this.gridData.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.gridData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridData.ColumnHeadersVisible = false;
            this.gridData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridData.Location = new System.Drawing.Point(0, 0);
            this.gridData.Name = "gridData";
            this.gridData.ReadOnly = true;
            this.gridData.RowHeadersVisible = false;
            this.gridData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridData.Size = new System.Drawing.Size(600, 387);
            this.gridData.TabIndex = 0;
            this.gridData.ColumnToolTipTextChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.gridData_ColumnToolTipTextChanged);
            this.gridData.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridData_RowEnter);
            this.gridData.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.gridData_CellValueNeeded);
            this.gridData.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.gridData_CellPainting);
            this.gridData.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.gridData_RowsAdded);
            this.gridData.ColumnDisplayIndexChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.gridData_ColumnDisplayIndexChanged);
            this.gridData.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.gridData_CellFormatting);
            this.gridData.ColumnStateChanged += new System.Windows.Forms.DataGridViewColumnStateChangedEventHandler(this.gridData_ColumnStateChanged);
            this.gridData.RowValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridData_RowValidated);
            this.gridData.Scroll += new System.Windows.Forms.ScrollEventHandler(this.gridData_Scroll_1);
            this.gridData.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.gridData_ColumnWidthChanged);
            this.gridData.Resize += new System.EventHandler(this.gridData_Resize);
            this.gridData.ColumnAdded += new System.Windows.Forms.DataGridViewColumnEventHandler(this.gridData_ColumnAdded);
            // 
            // FilteredDataGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "FilteredDataGrid";
            this.Size = new System.Drawing.Size(600, 435);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridFilter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridData)).EndInit();
            this.ResumeLayout(false);

        }

    }
}
