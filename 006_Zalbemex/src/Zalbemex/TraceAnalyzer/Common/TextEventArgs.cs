using System.ComponentModel;

namespace Zalbemex.TraceAnalyzer.Common
{
    /// <summary>
    /// Carries a text to a handler, which may replace it or cancel the operation.
    /// </summary>
    public class TextEventArgs : CancelEventArgs
    {
        private string _message;

        public TextEventArgs(string message)
        {
            _message = message;
        }

        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }
    }
}
