using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using Zalbemex.DbTools.Common;
using Zalbemex.DbTools.Plugin.Framework;

namespace ZalbemexDbTools
{
    /// <summary>
    /// The host's application services, found by ApplicationServices.GetService in this entry
    /// assembly.
    /// </summary>
    public class HostApplicationServices : IApplicationServices
    {
        private static Zalbemex.DbTools.Controls.ProgressDialog.ProgressDialog _progressForm;

        #region Connection dialog handling
        public RecentConnection ConnectToTheServer()
        {
            return ConnectToTheServer(null);
        }

        public RecentConnection ConnectToTheServer(RecentConnection connection)
        {
            return Connect(connection, false);
        }

        public RecentConnection ConnectToDatabase()
        {
            return Connect(null, true);
        }

        /// <summary>
        /// Returns null when the dialog is cancelled.
        /// </summary>
        private static RecentConnection Connect(RecentConnection connection, bool chooseDatabase)
        {
            using (ConnectForm form = new ConnectForm(connection, chooseDatabase))
            {
                if (form.ShowDialog(MainForm.Instance) == DialogResult.OK)
                    return form.Connection;
                return null;
            }
        }
        #endregion

        #region Plugin handling methods
        public void OpenPlugin(Guid pluginId, RecentConnection conn)
        {
            MainForm.Instance.OpenPlugin(pluginId, conn);
        }

        public void ClosePlugin(IPlugin plugin, bool confirm)
        {
            MainForm.Instance.ClosePlugin(plugin, confirm);
        }
        #endregion

        public void ShowExceptionDialog(List<Exception> exceptions, string caption, string statusText)
        {
            StringBuilder text = new StringBuilder(statusText);
            foreach (Exception ex in exceptions)
                text.AppendLine().AppendLine().Append(ex.Message);
            MessageBox.Show(text.ToString(), caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public IProgressForm ProgressForm
        {
            get
            {
                if (_progressForm == null)
                    _progressForm = new Zalbemex.DbTools.Controls.ProgressDialog.ProgressDialog();
                return _progressForm;
            }
        }

        public void LOG_WriteFatal(Exception ex)
        {
            Console.Error.WriteLine(ex);
        }
    }
}
