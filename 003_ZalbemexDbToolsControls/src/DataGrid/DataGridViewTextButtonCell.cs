/*
 * A DataGridView text cell that can also draw a push button at its right edge and a 16-pixel
 * expand/collapse mark at its left, raising ButtonClick, Expand and Collapse events. Paint narrows
 * the text area for these parts, lets the base class draw the text, then paints the button and
 * mark over the freed space. Mouse and key handlers move the button between Normal and Checked
 * through UpdateButtonState, which invalidates the cell so Paint redraws it, and a release while
 * Checked raises ButtonClick. Button width, dock and fallback text are read from the owning
 * DataGridViewTextButtonColumn. The two mark bitmaps are shared by all cells and prepared once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Zalbemex.DbTools.Controls.DataGrid
{
	public class DataGridViewTextButtonCell : DataGridViewTextBoxCell, ICellWithButton
	{
		private Image _image = null;
		private static Bitmap _expandedImage = null;
		private static Bitmap _collapsedImage = null;
		/// <summary>
		/// Clones the shared images so that MakeTransparent, which turns magenta pixels
		/// transparent, changes only these copies.
		/// </summary>
		static DataGridViewTextButtonCell()
		{
			_expandedImage = (Bitmap)Images.Expanded.Clone();
			_expandedImage.MakeTransparent(Color.Magenta);

			_collapsedImage = (Bitmap)Images.Collapsed.Clone();
			_collapsedImage.MakeTransparent(Color.Magenta);
		}
		/// <summary>
		/// When set, the cell in column 0 paints across the widths of every later column, and
		/// merged cells in other columns skip painting.
		/// </summary>
		private bool _merged = false;
		private bool _wrap = false;
		private System.Windows.Forms.ButtonState _buttonState = System.Windows.Forms.ButtonState.Normal;
		private string _buttonText = string.Empty;
		private string _buttonTT = string.Empty;
		/// <summary>
		/// Holds the cell's tooltip saved in OnMouseEnter so OnMouseLeave can put it back after the
		/// button tooltip was shown.
		/// </summary>
		private string _defaultTT = string.Empty;
		private bool _showButton = true;
		private CellExpandMark _expandMark = CellExpandMark.None;
		public DataGridViewTextButtonCell()
		{
		}
		#region "Events"
		private DataGridViewRowEventHandler ButtonClickEvent;
		public event DataGridViewRowEventHandler ButtonClick
		{
			add { ButtonClickEvent += value; }
			remove { ButtonClickEvent -= value; }
		}
		private DataGridViewRowEventHandler ExpandEvent;
		public event DataGridViewRowEventHandler Expand
		{
			add { ExpandEvent += value; }
			remove { ExpandEvent -= value; }
		}
		private DataGridViewRowEventHandler CollapseEvent;
		public event DataGridViewRowEventHandler Collapse
		{
			add { CollapseEvent += value; }
			remove { CollapseEvent -= value; }
		}
		#endregion
		#region "Base Overrides"
		/// <summary>
		/// Merged cells outside column 0 draw nothing, so the widened column-0 paint stays visible
		/// over them.
		/// </summary>
		protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
		{
			if (_merged == true && this.ColumnIndex > 0)
				return;
			if (_showButton == false && _expandMark == CellExpandMark.None)
			{
				base.Paint(graphics, clipBounds,
				  cellBounds, rowIndex, cellState,
				  value, formattedValue, errorText,
				  cellStyle, advancedBorderStyle, paintParts);
				return;
			}

			Rectangle cellAdjustedBounds = new Rectangle(cellBounds.Location, cellBounds.Size);
			if (_showButton)
			{
				cellAdjustedBounds = new Rectangle(cellBounds.Location, cellBounds.Size);
				// With any other dock the text area keeps the full cell width.
				if (this.Column.ButtonDock == DockStyle.Right)
					cellAdjustedBounds.Width -= (this.Column.ButtonWidth + 1);
			}

			// Merged Cell Adjustments (if this cell is merged then it needs to adjust its paint rectangle
			if (_merged == true)
			{
				int width = 0;
				// Starts at 1 because column 0's own width is already in the bounds; with columns
				// 100, 80 and 60 wide the text area grows from 100 to 240.
				for (int i = 1; i < this.DataGridView.Columns.Count; i++)
				{
					width += this.DataGridView.Columns[i].Width;
				}
				cellAdjustedBounds.Width += width;
			}




			// These equality tests match only a request for exactly one of these parts; combined
			// flags such as All take the custom path.
			if (!(paintParts == DataGridViewPaintParts.SelectionBackground ||
			  paintParts == DataGridViewPaintParts.Border ||
			  paintParts == DataGridViewPaintParts.ContentBackground ||
			  paintParts == DataGridViewPaintParts.Background))
			{
				if (_expandMark != CellExpandMark.None)
				{
					// Moves the text 16 pixels right so it clears the expand mark.
					cellAdjustedBounds.Width -= 16;
					cellAdjustedBounds.X += 16;
				}
				if (_wrap)
				{
					// Removing ContentForeground makes the base draw only background and border;
					// DrawString into a rectangle then wraps the text to the width.
					paintParts &= ~DataGridViewPaintParts.ContentForeground;
					base.Paint(graphics, clipBounds,
						  cellAdjustedBounds, rowIndex, cellState,
						  value, formattedValue, errorText,
						  cellStyle, advancedBorderStyle, paintParts);
					RectangleF rect = new RectangleF(cellAdjustedBounds.X, cellAdjustedBounds.Y,
													   cellAdjustedBounds.Width, cellAdjustedBounds.Height);
					using (SolidBrush textBrush = new SolidBrush(cellStyle.ForeColor))
						graphics.DrawString(formattedValue.ToString(), cellStyle.Font, textBrush, rect);
				}
				else
				{
					base.Paint(graphics, clipBounds,
						cellAdjustedBounds, rowIndex, cellState,
						value, formattedValue, errorText,
						cellStyle, advancedBorderStyle, paintParts);
				}
				if (_expandMark != CellExpandMark.None)
				{
					cellAdjustedBounds.Width += 16;
					cellAdjustedBounds.X -= 16;
				}
				#region "Paint Row Header compensation," 
				Pen PEN = new Pen(this.Column.DataGridView.GridColor);
				if (_showButton)
				{
					// The strip is ButtonWidth + 2 wide at the right edge and one pixel short so
					// the grid line below survives; for a 120-wide cell at X 0 with ButtonWidth 20
					// it starts at X 98, 22 wide.
					Rectangle rect1 = new Rectangle(cellBounds.Right - this.Column.ButtonWidth - 2,
						cellBounds.Y, this.Column.ButtonWidth + 2, cellBounds.Height - 1);
					// Filling with the row's back or selection color erases whatever the base
					// paint left under the button.
					using (SolidBrush backBrush = new SolidBrush(this.DataGridView.Rows[rowIndex].Selected ? cellStyle.SelectionBackColor : cellStyle.BackColor))
						graphics.FillRectangle(backBrush, rect1);
					if (_expandMark != CellExpandMark.None)
					{
						Rectangle rect4 = new Rectangle(cellBounds.Left, cellBounds.Y, 16, cellBounds.Height - 1);
						using (SolidBrush backBrush = new SolidBrush(this.DataGridView.Rows[rowIndex].Selected ? cellStyle.SelectionBackColor : cellStyle.BackColor))
							graphics.FillRectangle(backBrush, rect4);
					}
					// Paint outside border
					graphics.DrawLine(PEN, rect1.Right - 1, rect1.Top, rect1.Right - 1, rect1.Bottom);
					// Redraws the right and bottom grid lines covered by the fill.
					graphics.DrawLine(PEN, rect1.Right - 1, rect1.Bottom, rect1.Left - 1, rect1.Bottom);


					// Paint button
					// Adjust Dimensions of cell to fit button
					Rectangle buttonRect = rect1;
					// In the example the button lands at X 99, 20 wide, one pixel inside the
					// strip.
					buttonRect.X += 1;
					buttonRect.Width = this.Column.ButtonWidth;

					PushButtonState state = PushButtonState.Normal;
					// A selected cell shows a hot button, and the Checked state set by the input
					// handlers adds Pressed.
					if ((cellState & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected)
						state = PushButtonState.Hot;
					if (_buttonState == System.Windows.Forms.ButtonState.Checked)
						state |= PushButtonState.Pressed;

					ButtonRenderer.DrawButton(graphics, buttonRect, state);
					if (_image != null)
					{
						// Center the image
						int x = buttonRect.Left + buttonRect.Width / 2 - _image.Width / 2;
						int y = buttonRect.Top + buttonRect.Height / 2 - _image.Height / 2;
						graphics.DrawImage(_image, x, y);
					}
					else
					{
						// Text wider than the button is clamped to ButtonWidth - 2, so with
						// ButtonWidth 20 and a 30-pixel text the clamp gives 18 and xMargin 1.
						Size textSize = TextRenderer.MeasureText(EffectiveButtonText, cellStyle.Font);
						// validate size
						if (textSize.Width > this.Column.ButtonWidth - 2)
							textSize.Width = this.Column.ButtonWidth - 2;
						int xMargin = (this.Column.ButtonWidth - textSize.Width) / 2;
						int yMargin = (cellBounds.Height - textSize.Height) / 2;
						graphics.DrawString(EffectiveButtonText, cellStyle.Font, SystemBrushes.ControlText, buttonRect.Left + xMargin, cellBounds.Top + yMargin);
					}
				}
				if (_expandMark != CellExpandMark.None)
				{
					#region "Paint Expand Mark"
					// The mark strip starts one pixel left, over the grid line; row 0 is moved up
					// to cover the top line, other rows lose a pixel to keep the bottom line.
					Rectangle rect2 = new Rectangle(cellBounds.X - 1, cellBounds.Y, 16, cellBounds.Height);
					if (rowIndex == 0)
						rect2.Y -= 1;
					else
						rect2.Height -= 1;
					// Paint background
					using (SolidBrush backBrush = new SolidBrush(this.DataGridView.Rows[rowIndex].Selected ? cellStyle.SelectionBackColor : cellStyle.BackColor))
						graphics.FillRectangle(backBrush, rect2);
					// Draw Lines

					graphics.DrawLine(PEN, rect2.X, rect2.Bottom, rect2.X + 16, rect2.Bottom);
					if (rowIndex == 0)
						graphics.DrawLine(PEN, rect2.X, cellBounds.Y - 1, rect2.X + 16, cellBounds.Y - 1);
					graphics.DrawLine(PEN, cellBounds.X - 1, cellBounds.Y, cellBounds.X - 1, cellBounds.Y + cellBounds.Height);
					// Paint Icon
					int y = cellBounds.Y;
					// Any mark other than Expanded shows the collapsed image.
					if (_expandMark == CellExpandMark.Expanded)
						graphics.DrawImage(_expandedImage, cellBounds.X + 1, y + 3);
					else
						graphics.DrawImage(_collapsedImage, cellBounds.X + 1, y + 3);
					#endregion
				}
				PEN.Dispose();
				#endregion
			}
			else
			{
				// Single-part requests are painted with the original bounds.
				base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState,
					value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
			}
		}


		/// <summary>
		/// Enter or Space without modifiers marks the button pressed; the click itself is raised on
		/// key up.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e, int rowIndex)
		{
			if (this.DataGridView == null)
				return;
			if ((e.KeyCode == Keys.Return || e.KeyCode == Keys.Space) && !e.Alt && !e.Control && !e.Shift)
			{
				UpdateButtonState(this.ButtonState | System.Windows.Forms.ButtonState.Checked, rowIndex);
				e.Handled = true;
			}
		}
		/// <summary>
		/// Releasing Enter or Space always clears Checked, but only an unmodified key raises
		/// ButtonClick.
		/// </summary>
		protected override void OnKeyUp(KeyEventArgs e, int rowIndex)
		{
			if (this.DataGridView == null)
				return;
			if (!this.ShowButton)
				return;
			if (this.ButtonState != System.Windows.Forms.ButtonState.Pushed && this.ButtonState != System.Windows.Forms.ButtonState.Checked)
				return;
			if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Space)
			{
				UpdateButtonState(this.ButtonState & ~System.Windows.Forms.ButtonState.Checked, rowIndex);
				if (!e.Alt && !e.Control && !e.Shift)
				{
					DataGridViewRowEventArgs evt = new DataGridViewRowEventArgs(this.DataGridView.Rows[this.RowIndex]);
					this.OnButtonClick(evt);
					e.Handled = true;
				}
			}
		}
		/// <summary>
		/// The base handler is not called; a left press on the mark only raises Expand or Collapse,
		/// and the ExpandMark value stays unchanged until a handler sets it.
		/// </summary>
		protected override void OnMouseDown(DataGridViewCellMouseEventArgs e)
		{
			if (this.DataGridView == null)
				return;
			if (e.Button == MouseButtons.Left)
			{
				if (PointInsideExpandMark(e.Location) && _expandMark != CellExpandMark.None)
				{
					if (_expandMark == CellExpandMark.Expanded)
						this.OnCollapse();
					else
						this.OnExpand();
				}
			}
			if (!this.ShowButton)
				return;
			if (e.Button == MouseButtons.Left)
				if (this.PointInsideButton(e.Location))
					this.UpdateButtonState(this.ButtonState | System.Windows.Forms.ButtonState.Checked, e.RowIndex);
		}
		/// <summary>
		/// While dragging with the left button over the button, the cell tooltip becomes the button
		/// tooltip.
		/// </summary>
		protected override void OnMouseMove(DataGridViewCellMouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (this.DataGridView == null)
				return;
			if (!this.ShowButton)
				return;
			if (e.Button == MouseButtons.Left)
				if (this.PointInsideButton(e.Location))
					this.ToolTipText = _buttonTT;
		}
		/// <summary>
		/// Releasing anywhere in the cell clicks if the state was Checked, so a press that started
		/// on the button still counts after the pointer moves off it.
		/// </summary>
		protected override void OnMouseUp(DataGridViewCellMouseEventArgs e)
		{
			if (this.DataGridView == null)
				return;
			if (!this.ShowButton)
				return;
			if (e.Button == MouseButtons.Left)
			{
				System.Windows.Forms.ButtonState oldState = this.ButtonState;
				UpdateButtonState(System.Windows.Forms.ButtonState.Normal, e.RowIndex);
				if (oldState == System.Windows.Forms.ButtonState.Checked)
				{
					OnButtonClick(new DataGridViewRowEventArgs(this.DataGridView.Rows[this.RowIndex]));
				}
			}
		}
		/// <summary>
		/// Leaving the cell drops any pressed state so the button is not drawn stuck down.
		/// </summary>
		protected override void OnLeave(int rowIndex, bool throughMouseClick)
		{
			base.OnLeave(rowIndex, throughMouseClick);
			if (!this.ShowButton)
				return;
			if (this.DataGridView == null)
				return;
			if (this.ButtonState != System.Windows.Forms.ButtonState.Normal)
				UpdateButtonState(System.Windows.Forms.ButtonState.Normal, rowIndex);
		}
		/// <summary>
		/// Entering with the left button already held marks the button pressed, wherever in the
		/// cell the pointer is.
		/// </summary>
		protected override void OnMouseEnter(int rowIndex)
		{
			base.OnMouseEnter(rowIndex);
			if (!this.ShowButton)
				return;
			if (this.DataGridView == null)
				return;
			if (this.ColumnIndex >= 0 && rowIndex >= 0 && rowIndex < this.DataGridView.Rows.Count)
				this.DataGridView.InvalidateCell(this.ColumnIndex, rowIndex);
			if (Control.MouseButtons == MouseButtons.Left)
			{
				UpdateButtonState(this.ButtonState | System.Windows.Forms.ButtonState.Checked, rowIndex);

			}
			// Change ToolTip to Button ToolTip
			_defaultTT = this.ToolTipText;
			this.ToolTipText = this._buttonTT;
		}
		/// <summary>
		/// Runs even when the button is hidden, restoring the tooltip saved on enter.
		/// </summary>
		protected override void OnMouseLeave(int rowIndex)
		{
			if (this.DataGridView == null)
				return;
			if (this.ColumnIndex >= 0 && rowIndex >= 0 && rowIndex < this.DataGridView.Rows.Count)
				this.DataGridView.InvalidateCell(this.ColumnIndex, rowIndex);
			if (this.ButtonState != System.Windows.Forms.ButtonState.Normal)
				this.UpdateButtonState(System.Windows.Forms.ButtonState.Normal, rowIndex);
			this.ToolTipText = this._defaultTT;

		}
		#endregion
		#region "Helper Methods"
		/// <summary>
		/// Returns the button tooltip when the mouse is over this cell's button, otherwise the
		/// given default; reads the current screen position, not an event location.
		/// </summary>
		public string RefreshToolTip(string defaultToolTip)
		{
			Point cursorPoint = Control.MousePosition;
			Rectangle rectOfCellInDisplay = this.DataGridView.GetCellDisplayRectangle(this.ColumnIndex, this.RowIndex, true);
			Point cursorPointInGrid = this.DataGridView.PointToClient(cursorPoint);
			// The cursor is tested relative to the cell, as PointInsideButton expects.
			Point cursorPointInCell = new Point(cursorPointInGrid.X - rectOfCellInDisplay.Left, cursorPointInGrid.Y - rectOfCellInDisplay.Top);
			
			if (PointInsideButton(cursorPointInCell))
			{

				return this.ButtonToolTip;
			}
			else
				return defaultToolTip;
		}
		internal void OnButtonClick(DataGridViewRowEventArgs evt)
		{
			if (ButtonClickEvent != null)
				ButtonClickEvent(this, evt);
		}
		public bool PointInsideButton(Point p)
		{
			// Bounds are exclusive and measured from the column width: with width 120 and
			// ButtonWidth 20, X 101 to 118 and Y 2 to height - 1 hit.
			return (p.X > this.Column.Width - this.Column.ButtonWidth &&
			  p.X < this.Column.Width - 1 &&
			  p.Y > 1 &&
			  p.Y < this.Size.Height);
		}
		public bool PointInsideExpandMark(Point p)
		{
			// Hits X 2 to 13 inside the 16-pixel mark strip.
			return (p.X > 1 &&
			  p.X < 14 &&
			  p.Y > 1 &&
			  p.Y < this.Size.Height);
		}
		/// <summary>
		/// Does nothing when the state is unchanged, and skips invalidation for a row index outside
		/// the grid, such as -1.
		/// </summary>
		public void UpdateButtonState(System.Windows.Forms.ButtonState newButtonState, int rowIndex)
		{
			if (this.ButtonState != newButtonState)
			{
				this.ButtonState = newButtonState;
				if (rowIndex >= 0 && rowIndex < this.DataGridView.Rows.Count)
				{
					this.DataGridView.InvalidateCell(this.ColumnIndex, rowIndex);
				}
			}
		}
		/// <summary>
		/// The event row comes from RowIndex, not from the row the caller handled.
		/// </summary>
		internal void OnExpand()
		{
			if (ExpandEvent != null)
				ExpandEvent(this, new DataGridViewRowEventArgs(this.DataGridView.Rows[this.RowIndex]));
		}
		internal void OnCollapse()
		{
			if (CollapseEvent != null)
				CollapseEvent(this, new DataGridViewRowEventArgs(this.DataGridView.Rows[this.RowIndex]));

		}
		#endregion
		#region "Accessors"

		public bool Wrap
		{
			get
			{
				return _wrap;
			}
			set
			{
				_wrap = value;
			}
		}
		public bool Merged
		{
			get
			{
				return _merged;
			}
			set
			{
				_merged = value;
			}
		}

		/// <summary>
		/// Null when the owning column is of another type; the button code reads it without a
		/// check.
		/// </summary>
		public DataGridViewTextButtonColumn Column
		{
			get
			{
				return this.OwningColumn as DataGridViewTextButtonColumn;
			}
		}
		public System.Windows.Forms.ButtonState ButtonState
		{
			get { return _buttonState; }
			set { _buttonState = value; }
		}
		public string ButtonText
		{
			get
			{
				return _buttonText;
			}
			set
			{
				_buttonText = value;
			}
		}
		/// <summary>
		/// An empty cell text falls back to the column's ButtonText.
		/// </summary>
		public string EffectiveButtonText
		{
			get
			{
				if (this.ButtonText.Length == 0)
					return this.Column.ButtonText;
				else
					return this.ButtonText;
			}
		}
		public string ButtonToolTip
		{
			get { return _buttonTT; }
			set { _buttonTT = value; }
		}
		public Image ButtonImage
		{
			get { return _image; }
			set { _image = value; }
		}
		public bool ShowButton
		{
			get { return _showButton; }
			set { _showButton = value; }
		}
		public CellExpandMark ExpandMark
		{
			get { return _expandMark; }
			set { _expandMark = value; }
		}

		/// <summary>
		/// Always reports true; assigned values are discarded.
		/// </summary>
		public bool LinkVisible
		{
			get
			{
				return true;
			}
			set
			{
			}
		}
		#endregion
	}
}
