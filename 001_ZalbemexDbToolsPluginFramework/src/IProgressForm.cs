using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace Zalbemex.DbTools.Plugin.Framework
{
    /// <summary>
    /// The host's progress window. ShowProgressForm starts the worker thread with arg and shows the
    /// window until the worker calls CloseProgressForm, whose result it returns.
    /// UpdateProgress and CloseProgressForm are called from the worker thread.
    /// </summary>
    public interface IProgressForm
    {
        DialogResult ShowProgressForm(string caption, Thread worker, object arg);
        /// <summary>
        /// As above; showCancel false hides the Cancel button (the three-argument form shows it).
        /// </summary>
        DialogResult ShowProgressForm(string caption, Thread worker, object arg, bool showCancel);
        void UpdateProgress(int percent, string text);
        void CloseProgressForm(DialogResult result);

        /// <summary>
        /// Raised when the user asks to cancel; a handler sets e.Cancel to confirm it.
        /// </summary>
        event CancelEventHandler CancelClick;
    }
}
