using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using Zalbemex.DbTools.Plugin.Framework;

namespace Zalbemex.DbTools.Controls.ProgressDialog
{
    /// <summary>
    /// Modal progress window for a worker thread. ShowProgressForm starts the worker with its
    /// argument once the window is shown, and returns the result the worker passes to
    /// CloseProgressForm. UpdateProgress and CloseProgressForm may be called from any thread.
    /// </summary>
    public partial class ProgressDialog : Form, IProgressForm
    {
        private Thread _worker;
        private object _arg;
        private DialogResult _result = DialogResult.None;

        public event CancelEventHandler CancelClick;

        public ProgressDialog()
        {
            InitializeComponent();
        }

        public DialogResult ShowProgressForm(string caption, Thread worker, object arg)
        {
            return ShowProgressForm(caption, worker, arg, true);
        }

        /// <summary>
        /// Without a worker this returns at once, with the result of the last CloseProgressForm.
        /// </summary>
        public DialogResult ShowProgressForm(string caption, Thread worker, object arg, bool showCancel)
        {
            if (worker == null)
                return _result;

            _result = DialogResult.None;
            _worker = worker;
            _arg = arg;
            this.Text = caption;
            this.labelText.Text = string.Empty;
            this.progressBar1.Value = 0;
            this.btnCancel.Visible = showCancel;
            try
            {
                this.ShowDialog();
            }
            finally
            {
                _worker = null;
                _arg = null;
            }
            return _result;
        }

        public void UpdateProgress(int percent, string text)
        {
            RunOnWindowThread(delegate
            {
                this.progressBar1.Value = Math.Max(this.progressBar1.Minimum, Math.Min(this.progressBar1.Maximum, percent));
                this.labelText.Text = text;
            });
        }

        public void CloseProgressForm(DialogResult result)
        {
            _result = result;
            RunOnWindowThread(delegate
            {
                if (this.Visible)
                    this.Close();
            });
        }

        /// <summary>
        /// Runs the action on the window's thread; called on that thread, or before the window
        /// has a handle, it runs directly.
        /// </summary>
        private void RunOnWindowThread(MethodInvoker action)
        {
            if (this.InvokeRequired)
            {
                try
                {
                    this.Invoke(action);
                }
                catch (ObjectDisposedException)
                {
                }
                catch (InvalidOperationException)
                {
                }
            }
            else
            {
                action();
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (_worker != null)
                _worker.Start(_arg);
        }

        /// <summary>
        /// The window closes as cancelled only when a CancelClick handler confirms it.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            CancelEventArgs args = new CancelEventArgs(false);
            if (CancelClick != null)
                CancelClick(this, args);
            if (args.Cancel)
            {
                _result = DialogResult.Cancel;
                this.Close();
            }
        }
    }
}
