using System;
using System.Collections;
using System.Drawing;

namespace Zalbemex.DbTools.Common.Sql2Html
{
	/// <summary>
	/// Turns SQL into HTML: it parses the code, swaps tabs for spaces and joins the lines with BR
	/// tags.
	/// </summary>
	public class HtmlFormatter
	{
		
		static Sql2HtmlConverter _conv = new MsSql2HtmlConverter();
		#region C#doc
		
		/// <summary>
		/// Generates (HTML) colored representation of the code.
		/// </summary>
		/// <param name="code">Source code.</param>
		/// <param name="numberOfLines">Returns the number of lines of <c>code</c> processed.</param>
		/// <param name="codeFragmentParam">Selects the code fragment (delimited with CodeFragment Tags). If no delimitation specified, entire code is used</param>
		/// <param name="color">Color to colorize the source code.</param>
		/// <param name="vars">Replacements</param>
		/// <param name="tabSize">Tab size replacement (spaces)</param>
		/// <returns>HTML representation of the code.</returns>
		#endregion
		public static string Code2Html(string code
									, ref int numberOfLines
									, Color color, string codeFragmentParam, string[] vars, int tabSize)
		{
		
			code = _conv.Parse(code, codeFragmentParam, vars);
			
			// replace tabs...
			string tabRepl = "";
			// tabSize 4 gives four &nbsp; per tab; zero or a negative value removes tabs.
			for(int i=0;i<tabSize;i++)
				tabRepl += "&nbsp;";
			code = code.Replace("\t", tabRepl);
			ArrayList colorCodeArray = new ArrayList();
			
			//normalize..
			code = code.Replace(Environment.NewLine,"\n");

			int lineStartPos = 0;

			int newLinePos = code.IndexOf("\n", lineStartPos);
					 
			while ((newLinePos)>-1)
			{
				// Trailing whitespace is trimmed from each line; an empty input still yields one
				// line.
				colorCodeArray.Add(code.Substring(lineStartPos, newLinePos-lineStartPos).TrimEnd(null));
				lineStartPos = newLinePos+("\n").Length;
				newLinePos = code.IndexOf("\n", lineStartPos);
			}
			
			colorCodeArray.Add(code.Substring(lineStartPos).TrimEnd(null));
					
			// Reports the line count through the ref parameter, for example "a\nb" gives 2.
			numberOfLines = colorCodeArray.Count;

			string joinedLines = "";

			// add line breakers '<br>'. We skip the last line though,
			// because it hasn't got BR (New Line).
			for (int i=0; i<colorCodeArray.Count; i++)
			{
				joinedLines += (string)colorCodeArray[i]
								+(i==colorCodeArray.Count-1?"":"<BR>");
			}

			return "<font color = \""
				+ Utils.ColorToString(color) 
				+ "\">"
				+ joinedLines
				+"</font>";
		}
	}
}
