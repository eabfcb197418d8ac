// Stand-in for SQL Server, for this project's tests and start: the server's own state - its version,
// clock, databases, the logins' server roles, its sessions (master.dbo.sysprocesses; the agent is not
// running, so no SQLAgent session is among them), sp_configure options and the catalog tables, which
// hold no user objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SqlServerStandIn
{
    enum T { TinyInt, SmallInt, Int, BigInt, Bit, Float, DateTime, NVarChar, VarBinary }

    class Col
    {
        public string Name, Qual;
        public T Type;
        public int Len;
        public Col(string name, T type, int len) { Name = name; Type = type; Len = len; }
    }

    class Table
    {
        public List<Col> Cols = new List<Col>();
        public List<object[]> Rows = new List<object[]>();

        /// <summary>Columns from a spec such as "spid:s,hostname:n128" (y tinyint, s smallint, i int,
        /// l bigint, t bit, f float, d datetime, nN nvarchar(N), bN varbinary(N)).</summary>
        public static Table Of(string spec)
        {
            Table t = new Table();
            foreach (string c in spec.Split(','))
            {
                string[] p = c.Split(':');
                int len = p[1].Length > 1 ? int.Parse(p[1].Substring(1)) : 0;
                t.Cols.Add(new Col(p[0], (T)"ysiltfdnb".IndexOf(p[1][0]), len));
            }
            return t;
        }

        public int Index(string name)
        {
            return Cols.FindIndex(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    class SqlError : Exception
    {
        public readonly int Number;
        public readonly byte Class;
        public SqlError(int number, string message, byte cls = 16) : base(message) { Number = number; Class = cls; }
    }

    /// <summary>A session: a client's connection, or one of the server's own background tasks.</summary>
    class Session
    {
        public short Spid;
        public string Login = "sa", Host = "", Program = "", HostProcess = "", Cmd = "AWAITING COMMAND", Status = "sleeping";
        public short Db = 1, LoginDb = 1;
        public DateTime LoginTime, LastBatch;
        public string EventType = "Language Event", LastText = "";
        public int Cpu, TranCount;
        public long TranId;
        public bool Background;
    }

    class Server
    {
        public readonly int Major, Minor, Build;
        public readonly string Name = Environment.MachineName;
        public readonly string[] Databases = { "master", "tempdb", "model", "msdb" };
        public readonly DateTime Started = DateTime.Now;
        readonly List<Session> _sessions = new List<Session>();
        long _lastTranId;

        /// <summary>sp_configure options: name, minimum, maximum, config_value, run_value, advanced.</summary>
        public readonly List<object[]> Config = new List<object[]>
        {
            new object[] { "awe enabled", 0, 1, 0, 0, true },
            new object[] { "max server memory (MB)", 16, int.MaxValue, int.MaxValue, int.MaxValue, true },
            new object[] { "min server memory (MB)", 0, int.MaxValue, 0, 0, true },
            new object[] { "set working set size", 0, 1, 0, 0, true },
            new object[] { "show advanced options", 0, 1, 0, 0, false },
            new object[] { "user connections", 0, 32767, 0, 0, true },
        };

        public const string ProcessColumns = "spid:s,kpid:s,blocked:s,waittype:b2,waittime:l,lastwaittype:n32,waitresource:n256,dbid:s,uid:s,cpu:i,physical_io:l,memusage:i,login_time:d,last_batch:d,ecid:s,open_tran:s,status:n30,sid:b86,hostname:n128,program_name:n128,hostprocess:n10,cmd:n16,nt_domain:n128,nt_username:n128,net_address:n12,net_library:n12,loginame:n128,context_info:b128,sql_handle:b20,stmt_start:i,stmt_end:i,request_id:i";

        static readonly Dictionary<string, string> Catalogs = new Dictionary<string, string>
        {
            { "sysprocesses", ProcessColumns },
            { "sysdatabases", "name:n128,dbid:s,sid:b85,mode:s,status:i,status2:i,crdate:d,reserved:d,category:i,cmptlevel:y,filename:n260,version:s" },
            { "sysobjects", "name:n128,id:i,xtype:n2,uid:s,parent_obj:i,crdate:d,type:n2,category:i" },
            { "syscolumns", "name:n128,id:i,xtype:y,xusertype:s,length:s,colid:s,isnullable:i" },
            { "sysindexes", "id:i,indid:s,rows:i,name:n128" },
            { "sysusers", "uid:s,name:n128,sid:b85,createdate:d,issqluser:i,issqlrole:i" },
            { "sys.objects", "name:n128,object_id:i,principal_id:i,schema_id:i,parent_object_id:i,type:n2,type_desc:n60,create_date:d,modify_date:d,is_ms_shipped:t" },
            { "sys.schemas", "name:n128,schema_id:i,principal_id:i" },
        };

        public Server(string version)
        {
            string[] v = version.Split('.');
            Major = int.Parse(v[0]);
            Minor = v.Length > 1 ? int.Parse(v[1]) : 0;
            Build = v.Length > 2 ? int.Parse(v[2]) : 0;
            string[] tasks = { "RESOURCE MONITOR", "LAZY WRITER", "LOCK MONITOR", "SIGNAL HANDLER", "TASK MANAGER", "CHECKPOINT" };
            for (int i = 0; i < tasks.Length; i++)
                _sessions.Add(new Session { Spid = (short)(i + 1), Cmd = tasks[i], Status = "background", Background = true, LoginTime = Started, LastBatch = Started });
        }

        public string VersionText { get { return Major + "." + Minor.ToString("00") + "." + Build; } }

        public string VersionBanner
        {
            get
            {
                string year = Major <= 8 ? "2000" : Major == 9 ? "2005" : "2008";
                return "Microsoft SQL Server " + year + " - " + VersionText + " (stand-in)\n\tDeveloper Edition on " + Environment.OSVersion;
            }
        }

        /// <summary>The server's clock, read by getdate().</summary>
        public DateTime Now { get { return DateTime.Now; } }

        /// <summary>Login "sa" is sysadmin and securityadmin; every other login holds no server role.</summary>
        public bool IsRoleMember(string login, string role)
        {
            // Membership here depends only on the login name: "sa" is in sysadmin and
            // securityadmin and every other login is in no role. SQL Server keeps membership per
            // login, and it can change, for example through sp_addsrvrolemember.
            return string.Equals(login, "sa", StringComparison.OrdinalIgnoreCase) && (role == "sysadmin" || role == "securityadmin");
        }

        public short DbId(string name)
        {
            return (short)(Array.FindIndex(Databases, d => string.Equals(d, name, StringComparison.OrdinalIgnoreCase)) + 1);
        }

        public long NewTranId() { lock (_sessions) return ++_lastTranId; }

        public Session Add(string login, string host, string program, string hostProcess, short db)
        {
            lock (_sessions)
            {
                short spid = 51;
                while (_sessions.Any(s => s.Spid == spid)) spid++;
                Session session = new Session { Spid = spid, Login = login, Host = host, Program = program, HostProcess = hostProcess, Db = db, LoginDb = db, LoginTime = Now };
                session.LastBatch = session.LoginTime;
                _sessions.Add(session);
                return session;
            }
        }

        public void Remove(Session s) { lock (_sessions) _sessions.Remove(s); }

        public void Begin(Session s) { lock (_sessions) { s.Status = "runnable"; s.LastBatch = Now; } }

        public void End(Session s, int ms)
        {
            lock (_sessions) { s.Status = "sleeping"; s.Cmd = "AWAITING COMMAND"; s.Cpu += ms; }
        }

        public Session Find(int spid) { lock (_sessions) return _sessions.FirstOrDefault(s => s.Spid == spid); }

        /// <summary>A catalog table as the given session sees it, or null where no such object exists.</summary>
        public Table Catalog(string key, Session me)
        {
            string spec;
            if (Major < 9 && key.StartsWith("sys.") || !Catalogs.TryGetValue(key, out spec)) return null;
            // Only sysdatabases and sysprocesses get rows; sysobjects, syscolumns, sysindexes,
            // sysusers, sys.objects and sys.schemas come back empty. In SQL Server these also list
            // built-in entries, such as the dbo user and schema and the system objects.
            Table t = Table.Of(spec);
            if (key == "sysdatabases")
                for (int i = 0; i < Databases.Length; i++)
                    t.Rows.Add(Row(t, "name", Databases[i], "dbid", (short)(i + 1), "sid", new byte[] { 1 }, "mode", (short)0,
                        "status", i == 1 ? 8 : 24, "status2", 1090520064, "crdate", i == 1 ? Started : new DateTime(2003, 4, 8, 9, 13, 36),
                        "reserved", new DateTime(1900, 1, 1), "category", 0, "cmptlevel", (byte)(Major * 10), "version", (short)611,
                        "filename", "C:\\Program Files\\Microsoft SQL Server\\MSSQL\\DATA\\" + Databases[i] + ".mdf"));
            // On version 9 and up, only a sysadmin sees other sessions here. SQL Server shows them
            // to any login that holds VIEW SERVER STATE, which this stub does not model.
            if (key == "sysprocesses")
                lock (_sessions)
                    foreach (Session s in _sessions)
                        if (s == me || Major < 9 || IsRoleMember(me.Login, "sysadmin"))
                            t.Rows.Add(Row(t, "spid", s.Spid, "kpid", (short)0, "blocked", (short)0, "waittype", new byte[2], "waittime", 0L,
                                "lastwaittype", "MISCELLANEOUS", "waitresource", "", "dbid", s.Db, "uid", (short)(IsRoleMember(s.Login, "sysadmin") ? 1 : 2),
                                "cpu", s.Cpu, "physical_io", 0L, "memusage", 2, "login_time", s.LoginTime, "last_batch", s.LastBatch,
                                "ecid", (short)0, "open_tran", (short)s.TranCount, "status", s.Status, "sid", new byte[] { 1 },
                                "hostname", s.Host, "program_name", s.Program, "hostprocess", s.HostProcess, "cmd", s.Cmd,
                                "nt_domain", "", "nt_username", "", "net_address", s.Background ? "" : "000000000000",
                                "net_library", s.Background ? "" : "TCP/IP", "loginame", s.Login, "context_info", new byte[0],
                                "sql_handle", new byte[20], "stmt_start", 0, "stmt_end", 0, "request_id", 0));
            return t;
        }

        static object[] Row(Table t, params object[] pairs)
        {
            object[] row = new object[t.Cols.Count];
            for (int i = 0; i < pairs.Length; i += 2) row[t.Index((string)pairs[i])] = pairs[i + 1];
            return row;
        }
    }
}
