/*
 * Edits a RecentConnection in a dialog. The constructor copies the given connection, or a new one,
 * into the controls. Connection builds a clone that holds the values entered. The database box is
 * shown and read only when chooseDatabase is set, and its list is fetched from the server on each
 * drop-down using the values entered so far. Connect opens a SQL Server connection as a test
 * before the dialog closes with OK.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;

using Zalbemex.DbTools.Common;

namespace ZalbemexDbTools
{
    /// <summary>
    /// Asks for the server, the login and, when connecting to a database, the database.
    /// </summary>
    public partial class ConnectForm : Form
    {
        private RecentConnection _connection;
        private bool _chooseDatabase;

        public ConnectForm(RecentConnection connection, bool chooseDatabase)
        {
            InitializeComponent();
            // A null argument is replaced by a new connection so the fields below can be read.
            // Connection returns a clone rather than changing this object.
            _connection = connection != null ? connection : new RecentConnection();
            _chooseDatabase = chooseDatabase;

            foreach (ServerTypePresenter type in ServerTypePresenter.Types)
            {
                comboServerType.Items.Add(type);
                if (type.Value == _connection.ServerType)
                    comboServerType.SelectedItem = type;
            }
            foreach (AuthenticationMode mode in Enum.GetValues(typeof(AuthenticationMode)))
                comboAuthentication.Items.Add(mode);
            // The handler is already attached, so selecting the mode here also sets whether the
            // user name and password boxes are enabled from the start.
            comboAuthentication.SelectedItem = _connection.AuthenticationMode;
            textServerName.Text = _connection.ServerName;
            textUserName.Text = _connection.UserName;
            textPassword.Text = _connection.Password;
            comboDatabase.Text = _connection.DatabaseName;
            // When no database is chosen, the database label and box are hidden.
            labelDatabase.Visible = comboDatabase.Visible = chooseDatabase;
        }

        /// <summary>
        /// The connection given, changed as entered.
        /// </summary>
        public RecentConnection Connection
        {
            get
            {
                RecentConnection conn = _connection.Clone();
                conn.ServerType = ((ServerTypePresenter)comboServerType.SelectedItem).Value;
                conn.ServerName = textServerName.Text;
                conn.AuthenticationMode = (AuthenticationMode)comboAuthentication.SelectedItem;
                conn.UserName = textUserName.Text;
                conn.Password = textPassword.Text;
                // Without the database box, the database name stays as in the given connection.
                if (_chooseDatabase)
                    conn.DatabaseName = comboDatabase.Text;
                return conn;
            }
        }

        private void comboAuthentication_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Windows authentication disables the boxes, but their text is still copied into
            // Connection.
            textUserName.Enabled = textPassword.Enabled = !AuthenticationMode.Windows.Equals(comboAuthentication.SelectedItem);
        }

        private void comboDatabase_DropDown(object sender, EventArgs e)
        {
            try
            {
                // The list is cleared and refilled on every drop-down, so a changed server or
                // login is used. On failure the message is shown and the list stays empty.
                comboDatabase.Items.Clear();
                comboDatabase.Items.AddRange(new HostDatabaseServices().GetDatabases(Connection));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// A SQL Server connection must open before the dialog closes.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                RecentConnection conn = Connection;
                // Only SQL_Server connections are tested; other server types close with OK without
                // a test.
                if (conn.ServerType == ServerType.SQL_Server)
                {
                    // The connection is disposed right after it opens, because only the test
                    // matters.
                    using (SqlConnection sqlConn = new SqlConnection(new HostDatabaseServices().GetConnectionString(conn)))
                        sqlConn.Open();
                }
                // The OK button has no DialogResult of its own, so only this line closes the
                // dialog; an exception skips it and leaves the dialog open for corrections.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
