using System;

namespace Zalbemex.DbTools.Common
{
	/// <summary>
	/// How a connection logs in to the server.
	/// </summary>
	public enum AuthenticationMode
	{
		Windows = 0,
		SqlServer = 1
	}

	/// <summary>
	/// The server, database and login of a connection the user has made; a trace table connection
	/// also names its table.
	/// </summary>
	[Serializable]
	public class RecentConnection
	{
		private ServerType _serverType = ServerType.MsSqlServer;
		private string _serverName = string.Empty;
		private string _databaseName = string.Empty;
		private AuthenticationMode _authenticationMode = AuthenticationMode.Windows;
		private string _userName = string.Empty;
		private string _password = string.Empty;
		private string _tableOwnerName = string.Empty;
		private string _tableName = string.Empty;

		public RecentConnection()
		{
		}

		public ServerType ServerType
		{
			get { return _serverType; }
			set { _serverType = value; }
		}

		public string ServerName
		{
			get { return _serverName; }
			set { _serverName = value; }
		}

		public string DatabaseName
		{
			get { return _databaseName; }
			set { _databaseName = value; }
		}

		public AuthenticationMode AuthenticationMode
		{
			get { return _authenticationMode; }
			set { _authenticationMode = value; }
		}

		public string UserName
		{
			get { return _userName; }
			set { _userName = value; }
		}

		public string Password
		{
			get { return _password; }
			set { _password = value; }
		}

		public string TableOwnerName
		{
			get { return _tableOwnerName; }
			set { _tableOwnerName = value; }
		}

		public string TableName
		{
			get { return _tableName; }
			set { _tableName = value; }
		}

		public RecentConnection Clone()
		{
			return (RecentConnection)MemberwiseClone();
		}

		/// <summary>
		/// "server (user)" with the database appended when one is chosen; the password is never shown.
		/// </summary>
		public override string ToString()
		{
			string user = _authenticationMode == AuthenticationMode.Windows ? "Windows Authentication" : _userName;
			string result = _serverName + " (" + user + ")";
			if (!string.IsNullOrEmpty(_databaseName))
				result += " - " + _databaseName;
			return result;
		}
	}
}
