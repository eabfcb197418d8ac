using System;

namespace Zalbemex.DbTools.Common.Rss
{
	internal delegate void TextEventHandler(object sender, TextEventArgs e);

	/// <summary>
	/// Carries the text to show in the browser.
	/// </summary>
	internal class TextEventArgs : EventArgs
	{
		private string _message;

		public TextEventArgs(string message)
		{
			_message = message;
		}

		public string Message
		{
			get { return _message; }
		}
	}
}
