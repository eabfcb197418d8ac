using System.Windows.Forms;

namespace Zalbemex.DbTools.Controls.DataGrid
{
	/// <summary>
	/// A text column whose cells (DataGridViewTextButtonCell) draw a button docked at the right.
	/// The button's size and default text are kept here for all its cells.
	/// </summary>
	public class DataGridViewTextButtonColumn : DataGridViewColumn, IColumnWithButton
	{
		private string _buttonText = string.Empty;
		private int _buttonWidth = 16;
		private int _buttonHeight = 16;
		private DockStyle _buttonDock = DockStyle.Right;

		public DataGridViewTextButtonColumn()
			: base(new DataGridViewTextButtonCell())
		{
		}

		public string ButtonText
		{
			get { return _buttonText; }
			set { _buttonText = value; }
		}

		public int ButtonWidth
		{
			get { return _buttonWidth; }
			set { _buttonWidth = value; }
		}

		public int ButtonHeight
		{
			get { return _buttonHeight; }
			set { _buttonHeight = value; }
		}

		/// <summary>
		/// With Right, the cell's text leaves the button's width free.
		/// </summary>
		public DockStyle ButtonDock
		{
			get { return _buttonDock; }
			set { _buttonDock = value; }
		}

		public override object Clone()
		{
			DataGridViewTextButtonColumn col = (DataGridViewTextButtonColumn)base.Clone();
			col.ButtonText = _buttonText;
			col.ButtonWidth = _buttonWidth;
			col.ButtonHeight = _buttonHeight;
			col.ButtonDock = _buttonDock;
			return col;
		}
	}
}
