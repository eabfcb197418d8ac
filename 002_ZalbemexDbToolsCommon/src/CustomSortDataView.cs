using System.Data;

namespace Zalbemex.DbTools.Common
{
	/// <summary>
	/// A view over a grid's table; cell painters reach the table through it.
	/// </summary>
	public class CustomSortDataView : DataView
	{
		public CustomSortDataView(DataTable table)
			: base(table)
		{
		}
	}
}
