/*
 * Declares the handler signature for events that pass a TextEventArgs.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Zalbemex.Licensing.Client;

namespace Zalbemex.TraceAnalyzer.Common
{
    public delegate void TextEventHandler(object sender, TextEventArgs e);
}
