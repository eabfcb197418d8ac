using System.Drawing;

namespace Zalbemex.DbTools.Common
{
	public class Utils
	{
		/// <summary>
		/// HTML form of a colour, "#RRGGBB".
		/// </summary>
		public static string ColorToString(Color color)
		{
			return "#" + color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
		}
	}
}
