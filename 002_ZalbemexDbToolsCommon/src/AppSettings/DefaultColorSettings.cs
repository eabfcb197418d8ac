using System.Drawing;

namespace Zalbemex.DbTools.Common.AppSettings
{
	/// <summary>
	/// Colours of the SQL shown as HTML.
	/// </summary>
	public sealed class DefaultColorSettings
	{
		private static DefaultColorSettings defaultInstance = new DefaultColorSettings();

		private Color _commentColor = Color.Green;
		private Color _keywordColor = Color.Blue;
		private Color _objectLinkColor = Color.Teal;
		private Color _stringColor = Color.Red;

		public static DefaultColorSettings Default
		{
			get { return defaultInstance; }
		}

		public Color CommentColor
		{
			get { return _commentColor; }
			set { _commentColor = value; }
		}

		public Color KeywordColor
		{
			get { return _keywordColor; }
			set { _keywordColor = value; }
		}

		public Color ObjectLinkColor
		{
			get { return _objectLinkColor; }
			set { _objectLinkColor = value; }
		}

		public Color StringColor
		{
			get { return _stringColor; }
			set { _stringColor = value; }
		}
	}
}
