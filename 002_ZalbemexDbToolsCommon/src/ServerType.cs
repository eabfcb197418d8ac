/*
 * Names the kinds of database server the tools work with and pairs each kind with a display
 * caption. ServerTypePresenter builds its caption/value list once, in the static constructor, and
 * hands that same list to every caller through Types.
 */
using System.Collections.Generic;

namespace Zalbemex.DbTools.Common
{
	/// <summary>
	/// Kind of server a connection points at. SQL_Server and MsSqlServer name the same kind.
	/// </summary>
	public enum ServerType
	{
		MsSqlServer = 0,
		/// <summary>
		/// Same value as MsSqlServer, so the two compare equal and a stored value can't tell which
		/// name was used.
		/// </summary>
		SQL_Server = MsSqlServer,
		AnalysisServices = 1
	}

	public class ServerTypeNames
	{
		public ServerTypeNames()
		{
		}

		public static readonly string SqlServer = "SQL Server";
		public static readonly string Sybase = "Sybase";
		public static readonly string Oracle = "Oracle";
		public static readonly string DB2 = "DB2";
		public static readonly string Interbase = "Interbase";
	}

	public class ServerTypePresenter
	{
		private ServerType _value = ServerType.MsSqlServer;
		private string _caption = "Database Engine";

		private static List<ServerTypePresenter> _items;
		
		static ServerTypePresenter()
		{
			_items = new List<ServerTypePresenter>();
			_items.Add(new ServerTypePresenter(ServerType.MsSqlServer, "Database Engine"));
			_items.Add(new ServerTypePresenter(ServerType.AnalysisServices, "Analysis Services"));
		}
		
		public ServerTypePresenter(ServerType value, string caption)
		{
			_value = value;
			_caption = caption;
		}

		public static List<ServerTypePresenter> Types
		{
			get
			{
				// Returns the same list object on every call, so an Add or Remove through it
				// changes Types for all callers.
				return _items;
			}
		}

		public string Caption
		{
            get
			{
				return _caption;
			}
			set
			{
				_caption = value;
			}
		}

		public ServerType Value
		{
            get
			{
				return _value;
			}
			set
			{
				_value = value;
			}
		}
	}
}
