namespace Zalbemex.DbTools.Common.Sql2Html
{
	/// <summary>
	/// Converts Microsoft SQL Server (T-SQL) text to HTML. The base delimiters (/* */, --, '') are
	/// those of T-SQL.
	/// </summary>
	internal class MsSql2HtmlConverter : Sql2HtmlConverter
	{
		internal MsSql2HtmlConverter()
		{
		}
	}
}
