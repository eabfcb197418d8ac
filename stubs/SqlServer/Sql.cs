// Stand-in for SQL Server, for this project's tests and start: recognises the statement shapes the
// project sends (SELECT over its catalog tables and functions, USE, SET, EXEC of the few system
// procedures it keeps, DBCC, transactions) and answers from the server's state. It is no SQL engine:
// any other object gets SQL Server's own errors (208, 2812).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    class Tok
    {
        public char K; // i identifier, s string, n number, v @variable, o operator, e end
        public string S;
        public object V;
        public bool Quoted;
        public override string ToString() { return S; }
    }

    /// <summary>An expression node; K says which kind (see Sql.Eval).</summary>
    class E
    {
        public char K;
        public string S;
        public object V;
        public E[] A;
        public T Ty;
        public int Len;
    }

    class Query
    {
        public E Top, Where;
        public List<E> Items = new List<E>();
        public List<string> Names = new List<string>();
        public List<string[]> From = new List<string[]>();
        public List<string> Aliases = new List<string>();
        public List<E> On = new List<E>();
        public List<E> Order = new List<E>();
        public List<bool> Desc = new List<bool>();
    }

    class Ctx
    {
        public Table Tbl;
        public object[] Row;
        public List<object[]> Group;
    }

    class Sql
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static readonly HashSet<string> Keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "SELECT", "USE", "SET", "EXEC", "EXECUTE", "BEGIN", "COMMIT", "ROLLBACK", "IF", "ELSE", "END", "DBCC", "CHECKPOINT",
            "RECONFIGURE", "PRINT", "INSERT", "UPDATE", "DELETE", "DECLARE", "WHILE", "RETURN", "CREATE", "ALTER", "DROP", "GRANT",
            "FROM", "WHERE", "ORDER", "GROUP", "HAVING", "UNION", "JOIN", "INNER", "LEFT", "RIGHT", "CROSS", "ON", "WITH", "AS",
            "AND", "OR", "NOT", "THEN", "WHEN", "INTO", "OUTPUT", "OUT", "IS", "LIKE", "IN", "BETWEEN"
        };
        static readonly string[] Roles = { "sysadmin", "securityadmin", "serveradmin", "setupadmin", "processadmin", "diskadmin", "dbcreator", "bulkadmin" };

        readonly Server _srv;
        readonly Session _me;
        public readonly Tds Tds;
        List<Tok> _t;
        int _p;
        /// <summary>
        /// Variables and their types belong to this object, so they carry over from one batch to
        /// the next. In SQL Server a variable goes away when its batch ends.
        /// </summary>
        Dictionary<string, object> _vars = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        Dictionary<string, T> _types = new Dictionary<string, T>(StringComparer.OrdinalIgnoreCase);
        bool _inProc;
        int _rowCount;

        public Sql(Server server, Session session, Tds tds) { _srv = server; _me = session; Tds = tds; }

        byte DoneToken { get { return _inProc ? Tds.DONEINPROC : Tds.DONE; } }

        #region requests

        public void RunBatch(string text)
        {
            _me.EventType = "Language Event";
            _me.LastText = text;
            try
            {
                // Here every error ends the batch. In SQL Server many errors end only the
                // statement, so after EXEC of a missing procedure (2812) the batch's later
                // statements still run.
                Run(text);
                Tds.Final(Tds.DONE);
            }
            catch (SqlError e)
            {
                Tds.Error(e.Number, 1, e.Class, e.Message, _srv.Name);
                Tds.Done(Tds.DONE, 2, 0, 0, true);
            }
        }

        public void RunRpc(RpcReader rpc)
        {
            _me.EventType = "RPC Event";
            _inProc = true;
            try
            {
                _me.LastText = rpc.ProcName;
                if (rpc.ProcName.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) && rpc.Params.Count > 0)
                    _me.LastText = Convert.ToString(rpc.Params[0].Value);
                CallProc(Name(rpc.ProcName), rpc.Params);
                Tds.ReturnStatus(0);
                Tds.Final(Tds.DONEPROC);
            }
            catch (SqlError e)
            {
                Tds.Error(e.Number, 1, e.Class, e.Message, _srv.Name);
                Tds.Done(Tds.DONEPROC, 2, 0, 0, true);
            }
        }

        public void BeginTran()
        {
            if (_me.TranCount++ == 0)
            {
                _me.TranId = _srv.NewTranId();
                Tds.EnvChange(8, BitConverter.GetBytes(_me.TranId), new byte[0]);
            }
        }

        public void CommitTran()
        {
            if (_me.TranCount == 0) throw new SqlError(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            if (--_me.TranCount == 0) EndTran(9);
        }

        public void RollbackTran()
        {
            if (_me.TranCount == 0) throw new SqlError(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            _me.TranCount = 0;
            EndTran(10);
        }

        void EndTran(byte type)
        {
            Tds.EnvChange(type, new byte[0], BitConverter.GetBytes(_me.TranId));
            _me.TranId = 0;
        }

        #endregion

        #region statements

        /// <summary>Runs the statements of a batch one after the other; an error ends the batch.</summary>
        void Run(string text)
        {
            List<Tok> saved = _t;
            int savedPos = _p;
            _t = Lex(text);
            _p = 0;
            try
            {
                while (Peek.K != 'e')
                {
                    if (AcceptOp(";")) continue;
                    int start = _p;
                    Action statement;
                    try { statement = Statement(); }
                    catch (SqlError e) when (e.Number == 102) { ScanObjects(start); throw; }
                    statement();
                }
            }
            finally { _t = saved; _p = savedPos; }
        }

        Action Statement()
        {
            string kw = Kw(Peek);
            switch (kw)
            {
                case "SELECT":
                    {
                        Query q = ParseSelect();
                        return () => { _me.Cmd = "SELECT"; Emit(RunQuery(q), 0xC1); };
                    }
                case "USE":
                    {
                        _p++;
                        string db = Next().S;
                        return () => Use(db);
                    }
                case "SET":
                    {
                        _p++;
                        if (Peek.K == 'v')
                        {
                            string name = Next().S;
                            ExpectOp("=");
                            E value = Expr();
                            return () => { Variable(name); _vars[name] = Conv(Eval(value, new Ctx()), _types[name]); Tds.Done(DoneToken, 0, 0xB9, 0, false); };
                        }
                        while (Peek.K != 'e' && !(Peek.K == 'o' && Peek.S == ";") && !IsStatementStart(Peek)) _p++;
                        // Options such as NOCOUNT, QUOTED_IDENTIFIER or LOCK_TIMEOUT are skipped
                        // and change nothing here. SQL Server applies them to the session; NOCOUNT
                        // ON, for example, stops the row-count messages.
                        return () => Tds.Done(DoneToken, 0, 0xB9, 0, false);
                    }
                case "EXEC":
                case "EXECUTE":
                    return ParseExec();
                case "DECLARE":
                    {
                        _p++;
                        List<Action> declared = new List<Action>();
                        do
                        {
                            if (Peek.K != 'v') throw Syntax();
                            string name = Next().S;
                            AcceptKw("AS");
                            E type = new E();
                            ParseType(type);
                            E value = AcceptOp("=") ? Expr() : null;
                            // The value is converted to the declared type but is never cut to the
                            // declared length. SQL Server truncates it to that length, and in
                            // DECLARE a char type with no length means length 1.
                            declared.Add(() => { _types[name] = type.Ty; _vars[name] = value == null ? null : Conv(Eval(value, new Ctx()), type.Ty); });
                        } while (AcceptOp(","));
                        return () => declared.ForEach(a => a());
                    }
                case "DROP":
                    {
                        _p++;
                        string kind = Next().S.ToLowerInvariant();
                        string[] name = ParseName();
                        return () =>
                        {
                            if (kind == "schema") throw new SqlError(15151, "Cannot drop the schema '" + name[0] + "', because it does not exist or you do not have permission.");
                            throw new SqlError(3701, "Cannot drop the " + kind + " '" + string.Join(".", name) + "', because it does not exist or you do not have permission.", 11);
                        };
                    }
                case "BEGIN":
                    {
                        _p++;
                        if (AcceptKw("TRAN") || AcceptKw("TRANSACTION"))
                        {
                            SkipTranName();
                            return () => { BeginTran(); Tds.Done(DoneToken, 0, 0xD4, 0, false); };
                        }
                        List<Action> block = new List<Action>();
                        while (!AcceptKw("END"))
                        {
                            if (Peek.K == 'e') throw Syntax();
                            if (!AcceptOp(";")) block.Add(Statement());
                        }
                        return () => block.ForEach(a => a());
                    }
                case "COMMIT":
                case "ROLLBACK":
                    {
                        _p++;
                        // The transaction name is skipped without a check. SQL Server matches it
                        // against the outermost transaction's name or a savepoint, and raises an
                        // error when it matches neither.
                        if (AcceptKw("TRAN") || AcceptKw("TRANSACTION") || AcceptKw("WORK")) SkipTranName();
                        if (kw == "COMMIT") return () => { CommitTran(); Tds.Done(DoneToken, 0, 0xD5, 0, false); };
                        return () => { RollbackTran(); Tds.Done(DoneToken, 0, 0xD2, 0, false); };
                    }
                case "IF":
                    {
                        _p++;
                        E cond = Expr();
                        Action then = Statement(), otherwise = null;
                        if (AcceptKw("ELSE")) otherwise = Statement();
                        return () => { if (True(Eval(cond, new Ctx()))) then(); else if (otherwise != null) otherwise(); };
                    }
                case "DBCC":
                    return ParseDbcc();
                case "CHECKPOINT":
                    _p++;
                    if (Peek.K == 'n') _p++;
                    // CHECKPOINT only sends DONE here, while SQL Server writes the database's
                    // dirty pages to disk.
                    return () => Tds.Done(DoneToken, 0, 0, 0, false);
                case "RECONFIGURE":
                    _p++;
                    if (AcceptKw("WITH")) Next();
                    return Reconfigure;
                case "INSERT":
                case "UPDATE":
                case "DELETE":
                    {
                        _p++;
                        if (!AcceptKw("INTO")) AcceptKw("FROM");
                        string[] name = ParseName();
                        return () =>
                        {
                            if (Resolve(name) == null) throw Invalid(name);
                            throw new SqlError(259, "Ad hoc updates to system catalogs are not allowed.");
                        };
                    }
            }
            throw Syntax();
        }

        static bool IsStatementStart(Tok t)
        {
            return t.K == 'i' && !t.Quoted && Keywords.Contains(t.S) && "SELECT USE SET EXEC EXECUTE BEGIN COMMIT ROLLBACK IF DBCC CHECKPOINT RECONFIGURE PRINT INSERT UPDATE DELETE DECLARE DROP".Split(' ').Contains(t.S.ToUpperInvariant());
        }

        void SkipTranName()
        {
            if ((Peek.K == 'i' && !IsStatementStart(Peek)) || Peek.K == 'v') _p++;
        }

        void Emit(Table t, int cmd)
        {
            Tds.Result(t);
            // @@ROWCOUNT changes only when a result set is sent. In SQL Server most statements
            // reset it; SET @v = ..., for example, sets it to 1.
            _rowCount = t.Rows.Count;
            Tds.Done(DoneToken, 0x10, cmd, t.Rows.Count, false);
        }

        void Use(string db)
        {
            short id = _srv.DbId(db);
            if (id == 0) throw new SqlError(911, "Could not locate entry in sysdatabases for database '" + db + "'. No entry found with that name. Make sure that the name is entered correctly.");
            string old = _srv.Databases[_me.Db - 1];
            _me.Db = id;
            Tds.EnvChange(1, _srv.Databases[id - 1], old);
            Tds.Info(5701, 1, 0, "Changed database context to '" + _srv.Databases[id - 1] + "'.", _srv.Name);
            Tds.Done(DoneToken, 0, 0, 0, false);
        }

        /// <summary>After a statement could not be parsed: an unknown object named in it is the error to report.</summary>
        void ScanObjects(int start)
        {
            for (int i = start; i < _t.Count - 1; i++)
            {
                string kw = Kw(_t[i]);
                if (kw != "FROM" && kw != "JOIN" && kw != "INTO" && kw != "UPDATE" && kw != "EXEC" && kw != "EXECUTE") continue;
                if (_t[i + 1].K != 'i' || IsStatementStart(_t[i + 1])) continue;
                _p = i + 1;
                string[] name = ParseName();
                if (kw.StartsWith("EXEC"))
                {
                    if (!KnownProc(name)) throw NoProc(name);
                }
                else if (Resolve(name) == null) throw Invalid(name);
            }
        }

        Action ParseDbcc()
        {
            _p++;
            string command = Next().S.ToUpperInvariant();
            E arg = null;
            if (AcceptOp("("))
            {
                if (!AcceptOp(")")) { arg = Expr(); while (AcceptOp(",")) Expr(); ExpectOp(")"); }
            }
            bool quiet = false;
            if (AcceptKw("WITH"))
                do quiet |= Next().S.Equals("NO_INFOMSGS", StringComparison.OrdinalIgnoreCase); while (AcceptOp(","));
            return () =>
            {
                _me.Cmd = "DBCC";
                if (command == "INPUTBUFFER")
                {
                    object spid = arg == null ? null : Eval(arg, new Ctx());
                    Session s = spid == null ? null : _srv.Find(Convert.ToInt32(spid));
                    if (s == null) throw new SqlError(7940, "Invalid SPID " + spid + " specified.");
                    Table t = Table.Of("EventType:n30,Parameters:s,EventInfo:n4000");
                    t.Rows.Add(s.Background ? new object[] { "No Event", (short)0, "" } : new object[] { s.EventType, (short)0, s.LastText });
                    Emit(t, 0);
                }
                else if (command == "DROPCLEANBUFFERS" || command == "FREEPROCCACHE")
                {
                    // These two commands only check for sysadmin and report done. SQL Server also
                    // empties the buffer pool or the plan cache.
                    if (!_srv.IsRoleMember(_me.Login, "sysadmin"))
                        throw new SqlError(2571, "User '" + _me.Login + "' does not have permission to run DBCC " + command + ".", 14);
                    Tds.Done(DoneToken, 0, 0, 0, false);
                }
                else throw new SqlError(2526, "Incorrect DBCC statement. Check the documentation for the correct DBCC syntax and options.");
                if (!quiet) Tds.Info(2528, 1, 0, "DBCC execution completed. If DBCC printed error messages, contact your system administrator.", _srv.Name);
            };
        }

        Action ParseExec()
        {
            _p++;
            if (AcceptOp("("))
            {
                E text = Expr();
                ExpectOp(")");
                return () => Run(Convert.ToString(Eval(text, new Ctx())));
            }
            // The "@v =" before the procedure name is skipped, so the variable is never set. SQL
            // Server stores the procedure's return status in it. OUTPUT arguments below are
            // likewise never written back.
            if (Peek.K == 'v' && _t[_p + 1].S == "=") _p += 2; // @status =
            string[] name = ParseName();
            List<KeyValuePair<string, E>> args = new List<KeyValuePair<string, E>>();
            if (Peek.K != 'e' && !(Peek.K == 'o' && Peek.S == ";") && !IsStatementStart(Peek) && !(Peek.K == 'i' && Kw(Peek) == "ELSE"))
            {
                do
                {
                    string argName = null;
                    if (Peek.K == 'v' && _t[_p + 1].S == "=") { argName = Next().S; _p++; }
                    E value = Peek.K == 'i' && !Keywords.Contains(Peek.S) && _t[_p + 1].S != "(" && _t[_p + 1].S != "."
                        ? new E { K = 'l', V = Next().S, Ty = T.NVarChar } : Expr();
                    if (!AcceptKw("OUTPUT")) AcceptKw("OUT");
                    args.Add(new KeyValuePair<string, E>(argName, value));
                } while (AcceptOp(","));
            }
            return () =>
            {
                if (!KnownProc(name)) throw NoProc(name);
                CallProc(name, args.Select(a => new KeyValuePair<string, object>(a.Key, Eval(a.Value, new Ctx()))).ToList());
            };
        }

        bool KnownProc(string[] name)
        {
            string last = name[name.Length - 1].ToLowerInvariant();
            return (name.Length < 3 || _srv.DbId(name[0]) != 0) && (last == "sp_executesql" || last == "sp_configure");
        }

        void CallProc(string[] name, List<KeyValuePair<string, object>> args)
        {
            if (!KnownProc(name)) throw NoProc(name);
            _me.Cmd = "EXECUTE";
            switch (name[name.Length - 1].ToLowerInvariant())
            {
                case "sp_executesql":
                    {
                        Dictionary<string, object> saved = _vars;
                        _vars = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                        // The parameter definitions in the second argument are not read, so each
                        // value keeps the type it arrived with. SQL Server converts each value to
                        // its declared type.
                        foreach (var a in args.Skip(2)) { _vars[a.Key] = a.Value; _types[a.Key] = TypeOfValue(a.Value); }
                        try { Run(args.Count > 0 ? Convert.ToString(args[0].Value) : ""); }
                        finally { _vars = saved; }
                        break;
                    }
                case "sp_configure":
                    Configure(args.Count > 0 ? Convert.ToString(args[0].Value) : null, args.Count > 1 ? args[1].Value : null);
                    break;
            }
        }

        void Configure(string option, object value)
        {
            lock (_srv.Config)
            {
                bool advanced = (int)_srv.Config.First(c => (string)c[0] == "show advanced options")[4] == 1;
                List<object[]> visible = _srv.Config.Where(c => advanced || !(bool)c[5]).ToList();
                if (option != null)
                {
                    List<object[]> exact = visible.Where(c => ((string)c[0]).Equals(option, StringComparison.OrdinalIgnoreCase)).ToList();
                    visible = exact.Count > 0 ? exact : visible.Where(c => ((string)c[0]).IndexOf(option, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
                    if (visible.Count == 0) throw new SqlError(15123, "The configuration option '" + option + "' does not exist, or it may be an advanced option.");
                    if (visible.Count > 1) throw new SqlError(15028, "The configuration option '" + option + "' is not unique.");
                }
                if (value != null)
                {
                    // Only sysadmin passes this check, and only sa holds that role. SQL Server
                    // also lets serveradmin members, through ALTER SETTINGS, change options and
                    // run RECONFIGURE.
                    if (!_srv.IsRoleMember(_me.Login, "sysadmin")) throw new SqlError(15247, "User does not have permission to perform this action.");
                    object[] c = visible[0];
                    int v = (int)Conv(value, T.Int);
                    if (v < (int)c[1] || v > (int)c[2]) throw new SqlError(15129, "'" + v + "' is not a valid value for configuration option '" + c[0] + "'.");
                    Tds.Info(15457, 1, 0, "Configuration option '" + c[0] + "' changed from " + c[3] + " to " + v + ". Run the RECONFIGURE statement to install.", _srv.Name);
                    c[3] = v;
                    Tds.Done(DoneToken, 0, 0xE0, 0, false);
                    return;
                }
                Table t = Table.Of("name:n35,minimum:i,maximum:i,config_value:i,run_value:i");
                foreach (object[] c in visible.OrderBy(c => (string)c[0])) t.Rows.Add(c.Take(5).ToArray());
                Emit(t, 0xE0);
            }
        }

        void Reconfigure()
        {
            if (!_srv.IsRoleMember(_me.Login, "sysadmin")) throw new SqlError(15247, "User does not have permission to perform this action.");
            lock (_srv.Config) foreach (object[] c in _srv.Config) c[4] = c[3];
            Tds.Done(DoneToken, 0, 0, 0, false);
        }

        #endregion

        #region SELECT

        Query ParseSelect()
        {
            _p++;
            Query q = new Query();
            if (AcceptKw("TOP")) q.Top = AcceptOp("(") ? ExprThen(")") : Primary();
            do
            {
                if (AcceptOp("*")) { q.Items.Add(new E { K = '*' }); q.Names.Add(null); continue; }
                if (Peek.K == 'i' && _t[_p + 1].S == "." && _t[_p + 2].S == "*") { q.Items.Add(new E { K = '*', S = Next().S }); _p += 2; q.Names.Add(null); continue; }
                string alias = null;
                if (Peek.K == 'i' && (Peek.Quoted || !Keywords.Contains(Peek.S)) && _t[_p + 1].K == 'o' && _t[_p + 1].S == "=") { alias = Next().S; _p++; } // name = expr
                E e = Expr();
                if (alias == null && (AcceptKw("AS") || (Peek.K == 'i' && !Keywords.Contains(Peek.S)) || Peek.K == 's')) alias = Next().S;
                q.Items.Add(e);
                q.Names.Add(alias ?? (e.K == 'c' ? e.S : ""));
            } while (AcceptOp(","));
            if (AcceptKw("FROM"))
                do
                {
                    string[] name = ParseName();
                    q.From.Add(name);
                    q.Aliases.Add(AcceptKw("AS") || (Peek.K == 'i' && (Peek.Quoted || !Keywords.Contains(Peek.S))) ? Next().S : name[name.Length - 1]);
                    if (AcceptKw("WITH") || (Peek.S == "(" && Kw(_t[_p + 1]) == "NOLOCK"))
                    {
                        AcceptOp("(");
                        while (!AcceptOp(")")) Next();
                    }
                    if (q.On.Count < q.From.Count - 1) { ExpectKw("ON"); q.On.Add(Expr()); }
                } while (AcceptJoin(q));
            if (AcceptKw("WHERE")) q.Where = Expr();
            if (AcceptKw("ORDER"))
            {
                ExpectKw("BY");
                do
                {
                    q.Order.Add(Expr());
                    bool desc = AcceptKw("DESC");
                    if (!desc) AcceptKw("ASC");
                    q.Desc.Add(desc);
                } while (AcceptOp(","));
            }
            string next = Kw(Peek);
            // GROUP BY, HAVING, UNION and outer joins are rejected with error 102, though SQL
            // Server supports them.
            if (next == "GROUP" || next == "UNION" || next == "LEFT" || next == "RIGHT" || next == "HAVING" || Peek.S == ",") throw Syntax();
            return q;
        }

        /// <summary>Reads ", table" (a cross join) or "[INNER] JOIN table ... ON".</summary>
        bool AcceptJoin(Query q)
        {
            if (AcceptOp(",")) { q.On.Add(null); return true; }
            if (AcceptKw("INNER")) { ExpectKw("JOIN"); return true; }
            return AcceptKw("JOIN");
        }

        Table RunQuery(Query q)
        {
            Ctx c = new Ctx();
            List<object[]> rows = new List<object[]> { new object[0] };
            for (int f = 0; f < q.From.Count; f++)
            {
                Table t = Resolve(q.From[f]);
                if (t == null) throw Invalid(q.From[f]);
                t.Cols.ForEach(col => col.Qual = q.Aliases[f]);
                Table joined = new Table { Cols = (c.Tbl == null ? new List<Col>() : c.Tbl.Cols).Concat(t.Cols).ToList() };
                joined.Rows = rows.SelectMany(a => t.Rows.Select(b => a.Concat(b).ToArray())).ToList();
                c.Tbl = joined;
                E on = f > 0 ? q.On[f - 1] : null;
                rows = on == null ? joined.Rows : joined.Rows.Where(r => True(Eval(on, new Ctx { Tbl = joined, Row = r }))).ToList();
            }
            if (q.Where != null) rows = rows.Where(r => True(Eval(q.Where, new Ctx { Tbl = c.Tbl, Row = r }))).ToList();
            Table result = new Table();
            List<E> items = new List<E>();
            for (int i = 0; i < q.Items.Count; i++)
            {
                if (q.Items[i].K != '*')
                {
                    items.Add(q.Items[i]);
                    result.Cols.Add(new Col(q.Names[i], TypeOf(q.Items[i], c), LenOf(q.Items[i], c)));
                    continue;
                }
                if (c.Tbl == null) throw new SqlError(263, "Must specify table to select from.");
                foreach (Col col in c.Tbl.Cols.Where(x => q.Items[i].S == null || string.Equals(x.Qual, q.Items[i].S, StringComparison.OrdinalIgnoreCase)))
                {
                    items.Add(new E { K = 'c', S = col.Name, V = col.Qual });
                    result.Cols.Add(new Col(col.Name, col.Type, col.Len));
                }
            }
            List<KeyValuePair<object[], object[]>> output = new List<KeyValuePair<object[], object[]>>();
            Func<Ctx, object[]> project = x => items.Select((e, i) => Conv(Eval(e, x), result.Cols[i].Type)).ToArray();
            if (items.Any(HasAggregate))
                output.Add(new KeyValuePair<object[], object[]>(null, project(new Ctx { Tbl = c.Tbl, Row = rows.FirstOrDefault(), Group = rows })));
            else
                foreach (object[] r in rows) output.Add(new KeyValuePair<object[], object[]>(r, project(new Ctx { Tbl = c.Tbl, Row = r })));
            for (int k = q.Order.Count - 1; k >= 0; k--)
            {
                E o = q.Order[k];
                int col = o.K == 'l' && o.V is int ? (int)o.V - 1
                    : o.K == 'c' && o.V == null && (c.Tbl == null || c.Tbl.Index(o.S) < 0) ? q.Names.FindIndex(n => string.Equals(n, o.S, StringComparison.OrdinalIgnoreCase)) : -1;
                int sign = q.Desc[k] ? -1 : 1;
                IComparer<object> order = Comparer<object>.Create((a, b) => sign * (Compare(a, b) ?? (a == null ? (b == null ? 0 : -1) : 1)));
                output = output.OrderBy(x => col >= 0 ? x.Value[col] : Eval(o, new Ctx { Tbl = c.Tbl, Row = x.Key }), order).ToList(); // stable
            }
            IEnumerable<object[]> final = output.Select(x => x.Value);
            if (q.Top != null) final = final.Take((int)Conv(Eval(q.Top, c), T.Int));
            result.Rows = final.ToList();
            return result;
        }

        static bool HasAggregate(E e)
        {
            return e != null && e.K != 'q' && (e.K == 'a' || (e.A != null && e.A.Any(HasAggregate)));
        }

        /// <summary>A catalog table by a one- to three-part name, or null where the stand-in holds no such object.</summary>
        Table Resolve(string[] name)
        {
            int n = name.Length;
            if (n > 3 || n == 3 && name[0] != "" && _srv.DbId(name[0]) == 0) return null;
            string last = name[n - 1].ToLowerInvariant(), schema = n > 1 ? name[n - 2].ToLowerInvariant() : "";
            if (schema == "sys" && (last == "objects" || last == "schemas")) return _srv.Catalog("sys." + last, _me);
            return schema == "" || schema == "dbo" || schema == "sys" ? _srv.Catalog(last, _me) : null;
        }

        static SqlError Invalid(string[] name) { return new SqlError(208, "Invalid object name '" + string.Join(".", name) + "'."); }
        static SqlError NoProc(string[] name) { return new SqlError(2812, "Could not find stored procedure '" + string.Join(".", name) + "'."); }
        SqlError Syntax() { return new SqlError(102, "Incorrect syntax near '" + (Peek.K == 'e' ? "end of batch" : Peek.S) + "'.", 15); }

        #endregion

        #region expressions

        E Expr()
        {
            E e = AndExpr();
            while (AcceptKw("OR")) e = new E { K = '|', A = new[] { e, AndExpr() } };
            return e;
        }

        E ExprThen(string close) { E e = Expr(); ExpectOp(close); return e; }

        E AndExpr()
        {
            E e = NotExpr();
            while (AcceptKw("AND")) e = new E { K = '&', A = new[] { e, NotExpr() } };
            return e;
        }

        E NotExpr()
        {
            if (AcceptKw("NOT")) return new E { K = '!', A = new[] { NotExpr() } };
            return Predicate();
        }

        E Predicate()
        {
            E left = Sum();
            Tok t = Peek;
            if (t.K == 'o' && "= <> != < > <= >= !< !>".Split(' ').Contains(t.S))
            {
                _p++;
                return new E { K = 'p', S = t.S, A = new[] { left, Sum() } };
            }
            if (AcceptKw("IS"))
            {
                bool not = AcceptKw("NOT");
                ExpectKw("NULL");
                E e = new E { K = 'z', A = new[] { left } };
                return not ? new E { K = '!', A = new[] { e } } : e;
            }
            bool negate = AcceptKw("NOT");
            E p;
            if (AcceptKw("LIKE")) p = new E { K = 'k', A = new[] { left, Sum() } };
            else if (AcceptKw("IN"))
            {
                ExpectOp("(");
                List<E> list = new List<E> { left };
                if (Kw(Peek) == "SELECT") list.Add(new E { K = 'q', V = ParseSelect(), S = "all" });
                else do list.Add(Expr()); while (AcceptOp(","));
                ExpectOp(")");
                p = new E { K = 'i', A = list.ToArray() };
            }
            else if (negate) throw Syntax();
            else return left;
            return negate ? new E { K = '!', A = new[] { p } } : p;
        }

        E Sum()
        {
            E e = Product();
            while (Peek.K == 'o' && (Peek.S == "+" || Peek.S == "-")) e = new E { K = 'b', S = Next().S, A = new[] { e, Product() } };
            return e;
        }

        E Product()
        {
            E e = Unary();
            while (Peek.K == 'o' && (Peek.S == "*" || Peek.S == "/" || Peek.S == "%")) e = new E { K = 'b', S = Next().S, A = new[] { e, Unary() } };
            return e;
        }

        E Unary()
        {
            if (AcceptOp("-")) return new E { K = 'b', S = "-", A = new[] { new E { K = 'l', V = 0, Ty = T.Int }, Unary() } };
            if (AcceptOp("+")) return Unary();
            return Primary();
        }

        E Primary()
        {
            Tok t = Next();
            switch (t.K)
            {
                // A literal with a decimal point, such as 1.5, becomes float here. SQL Server
                // types it as numeric, in this case numeric(2,1); only a literal with an exponent
                // is float.
                case 'n': return new E { K = 'l', V = t.V, Ty = t.V is int ? T.Int : t.V is long ? T.BigInt : T.Float };
                // Both 'x' and N'x' become nvarchar. In SQL Server a literal without the N prefix
                // is varchar.
                case 's': return new E { K = 'l', V = t.S, Ty = T.NVarChar, Len = Math.Max(1, t.S.Length) };
                case 'v': return new E { K = 'v', S = t.S };
                case 'o':
                    if (t.S != "(") break;
                    if (Kw(Peek) == "SELECT") { E q = new E { K = 'q', V = ParseSelect() }; ExpectOp(")"); return q; }
                    return ExprThen(")");
                case 'i':
                    string kw = t.Quoted ? "" : t.S.ToUpperInvariant();
                    if (kw == "NULL") return new E { K = 'l', Ty = T.NVarChar };
                    if (kw == "CASE") return Case();
                    if (kw == "CURRENT_TIMESTAMP" || kw == "SYSTEM_USER") return new E { K = 'f', S = kw, A = new E[0] };
                    if (kw == "CAST" || kw == "CONVERT")
                    {
                        ExpectOp("(");
                        E e = new E { K = 'x' };
                        if (kw == "CAST") { e.A = new[] { Expr() }; ExpectKw("AS"); ParseType(e); }
                        else { ParseType(e); ExpectOp(","); e.A = new[] { Expr() }; if (AcceptOp(",")) Expr(); }
                        ExpectOp(")");
                        return e;
                    }
                    if (Peek.S == "(" && !t.Quoted) return Call(kw);
                    _p--;
                    string[] name = ParseName();
                    return new E { K = 'c', S = name[name.Length - 1], V = name.Length > 1 ? name[name.Length - 2] : null };
            }
            _p--;
            throw Syntax();
        }

        E Case()
        {
            E operand = Kw(Peek) == "WHEN" ? null : Expr();
            List<E> parts = new List<E>();
            while (AcceptKw("WHEN"))
            {
                E when = Expr();
                parts.Add(operand == null ? when : new E { K = 'p', S = "=", A = new[] { operand, when } });
                ExpectKw("THEN");
                parts.Add(Expr());
            }
            parts.Add(AcceptKw("ELSE") ? Expr() : new E { K = 'l', Ty = T.NVarChar });
            ExpectKw("END");
            return new E { K = 'w', A = parts.ToArray() };
        }

        E Call(string name)
        {
            ExpectOp("(");
            List<E> args = new List<E>();
            if (name == "COUNT" || name == "MIN" || name == "MAX")
            {
                E arg = AcceptOp("*") ? null : Expr();
                ExpectOp(")");
                return new E { K = 'a', S = name, A = arg == null ? new E[0] : new[] { arg } };
            }
            if (!AcceptOp(")"))
            {
                do args.Add(Expr()); while (AcceptOp(","));
                ExpectOp(")");
            }
            return new E { K = 'f', S = name, A = args.ToArray() };
        }

        void ParseType(E e)
        {
            string name = Next().S.ToLowerInvariant();
            int len = 0;
            if (AcceptOp("("))
            {
                len = Peek.K == 'i' ? 4000 : Convert.ToInt32(Next().V); // (max)
                if (Peek.K == 'i') _p++;
                while (AcceptOp(",")) Next();
                ExpectOp(")");
            }
            switch (name)
            {
                case "tinyint": e.Ty = T.TinyInt; break;
                case "smallint": e.Ty = T.SmallInt; break;
                case "int": e.Ty = T.Int; break;
                case "bigint": e.Ty = T.BigInt; break;
                case "bit": e.Ty = T.Bit; break;
                // decimal, numeric and money are held as float, so they lose their exact scale.
                // SQL Server keeps them as exact fixed-point values.
                case "float": case "real": case "decimal": case "numeric": case "money": e.Ty = T.Float; break;
                case "datetime": case "smalldatetime": e.Ty = T.DateTime; break;
                case "varbinary": case "binary": e.Ty = T.VarBinary; e.Len = len == 0 ? 30 : len; break;
                case "nvarchar": case "varchar": case "nchar": case "char": case "sysname":
                    e.Ty = T.NVarChar; e.Len = name == "sysname" ? 128 : len == 0 ? 30 : len; break;
                default: throw new SqlError(243, "Type " + name + " is not a defined system type.");
            }
        }

        T TypeOf(E e, Ctx c)
        {
            switch (e.K)
            {
                case 'l': case 'x': return e.Ty;
                case 'c': return c.Tbl.Cols[Column(e, c)].Type;
                case 'v':
                    if (e.S.StartsWith("@@")) return Global(e.S, out object _);
                    return TypeOfValue(Variable(e.S));
                case 'a':
                    if (e.S == "COUNT") return T.Int;
                    return TypeOf(e.A[0], c);
                case 'b':
                    T l = TypeOf(e.A[0], c), r = TypeOf(e.A[1], c);
                    if (l == T.NVarChar && r == T.NVarChar && e.S == "+") return T.NVarChar;
                    return Promote(l, r);
                case 'w':
                    T w = TypeOf(e.A[1], c);
                    for (int k = 3; k < e.A.Length; k += 2) w = Promote(w, TypeOf(e.A[k], c));
                    return e.A.Length % 2 == 1 && !(e.A[e.A.Length - 1].K == 'l' && e.A[e.A.Length - 1].V == null) ? Promote(w, TypeOf(e.A[e.A.Length - 1], c)) : w;
                case 'q': return RunQuery((Query)e.V).Cols[0].Type;
                case 'f': return Function(e, c, false).Key;
                default: return T.Bit;
            }
        }

        static int Column(E e, Ctx c)
        {
            int i = c.Tbl == null ? -1 : c.Tbl.Cols.FindIndex(col => string.Equals(col.Name, e.S, StringComparison.OrdinalIgnoreCase)
                && (e.V == null || string.Equals(col.Qual, (string)e.V, StringComparison.OrdinalIgnoreCase)));
            if (i < 0) throw new SqlError(207, "Invalid column name '" + e.S + "'.");
            return i;
        }

        int LenOf(E e, Ctx c)
        {
            if (e.K == 'c') return c.Tbl.Cols[Column(e, c)].Len;
            return e.K == 'l' || e.K == 'x' ? e.Len : 0;
        }

        static readonly T[] Rank = { T.VarBinary, T.NVarChar, T.Bit, T.TinyInt, T.SmallInt, T.Int, T.BigInt, T.Float, T.DateTime };
        static T Promote(T a, T b) { return Array.IndexOf(Rank, a) >= Array.IndexOf(Rank, b) ? a : b; }

        static T TypeOfValue(object v)
        {
            if (v is byte) return T.TinyInt;
            if (v is short) return T.SmallInt;
            if (v is int) return T.Int;
            if (v is long) return T.BigInt;
            if (v is bool) return T.Bit;
            if (v is double || v is float) return T.Float;
            if (v is DateTime) return T.DateTime;
            if (v is byte[]) return T.VarBinary;
            return T.NVarChar;
        }

        object Variable(string name)
        {
            object v;
            if (!_vars.TryGetValue(name, out v)) throw new SqlError(137, "Must declare the scalar variable \"" + name + "\".", 15);
            return v;
        }

        T Global(string name, out object value)
        {
            switch (name.ToUpperInvariant())
            {
                case "@@SPID": value = _me.Spid; return T.SmallInt;
                case "@@VERSION": value = _srv.VersionBanner; return T.NVarChar;
                case "@@TRANCOUNT": value = _me.TranCount; return T.Int;
                case "@@SERVERNAME": value = _srv.Name; return T.NVarChar;
                case "@@ROWCOUNT": value = _rowCount; return T.Int;
                // The value is fixed here. SQL Server reports the tick length of the machine it
                // runs on.
                case "@@TIMETICKS": value = 31250; return T.Int;
                case "@@TOTAL_READ": value = 0; return T.Int; // nothing is read from disk here
            }
            throw new SqlError(137, "Must declare the scalar variable \"" + name + "\".", 15);
        }

        object Eval(E e, Ctx c)
        {
            switch (e.K)
            {
                case 'l': return e.V;
                case 'c':
                    int i = Column(e, c);
                    return c.Row == null ? null : c.Row[i];
                case 'v':
                    if (e.S.StartsWith("@@")) { object g; Global(e.S, out g); return g; }
                    return Variable(e.S);
                case 'x':
                    object x = Conv(Eval(e.A[0], c), e.Ty);
                    return x is string s && e.Len > 0 && s.Length > e.Len ? s.Substring(0, e.Len) : x;
                case 'q':
                    {
                        Table t = RunQuery((Query)e.V);
                        return t.Rows.Count == 0 ? null : t.Rows[0][0];
                    }
                case 'a': return Aggregate(e, c);
                case 'f': return Function(e, c, true).Value;
                case 'w':
                    for (int k = 0; k + 1 < e.A.Length; k += 2)
                        if (True(Eval(e.A[k], c))) return Eval(e.A[k + 1], c);
                    return Eval(e.A[e.A.Length - 1], c);
                case 'b': return Arithmetic(e, c);
                case 'p':
                    {
                        int? r = Compare(Eval(e.A[0], c), Eval(e.A[1], c));
                        if (r == null) return null;
                        switch (e.S)
                        {
                            case "=": return r == 0;
                            case "<>": case "!=": return r != 0;
                            case "<": case "!>": return e.S == "<" ? r < 0 : r <= 0;
                            case ">": case "!<": return e.S == ">" ? r > 0 : r >= 0;
                            case "<=": return r <= 0;
                            default: return r >= 0;
                        }
                    }
                // AND and OR give false or true where SQL Server gives NULL. Take NOT (NULL = 1
                // AND 1 = 1): here the AND gives false and the NOT gives true, so the row is kept.
                // Under SQL Server's three-valued logic both are NULL and the row is dropped.
                case '&': return True(Eval(e.A[0], c)) && True(Eval(e.A[1], c));
                case '|': return True(Eval(e.A[0], c)) || True(Eval(e.A[1], c));
                case '!': { object v = Eval(e.A[0], c); return v == null ? null : (object)!True(v); }
                case 'z': return Eval(e.A[0], c) == null;
                case 'k':
                    {
                        object v = Eval(e.A[0], c), p = Eval(e.A[1], c);
                        if (v == null || p == null) return null;
                        string pattern = "^" + Regex.Replace(Regex.Escape(Convert.ToString(Conv(p, T.NVarChar))).Replace("\\[", "["), @"%|_", m => m.Value == "%" ? ".*" : ".") + "$";
                        return Regex.IsMatch(((string)Conv(v, T.NVarChar)).TrimEnd(), pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
                    }
                case 'i':
                    {
                        object v = Eval(e.A[0], c);
                        IEnumerable<object> list = e.A.Length == 2 && e.A[1].K == 'q'
                            ? RunQuery((Query)e.A[1].V).Rows.Select(r => r[0]) : e.A.Skip(1).Select(a => Eval(a, c));
                        return list.Any(x2 => Compare(v, x2) == 0);
                    }
            }
            throw new SqlError(102, "Incorrect syntax.");
        }

        object Aggregate(E e, Ctx c)
        {
            List<object[]> group = c.Group ?? (c.Row == null ? new List<object[]>() : new List<object[]> { c.Row });
            IEnumerable<object> values = e.A.Length == 0 ? group.Select(r => (object)1)
                : group.Select(r => Eval(e.A[0], new Ctx { Tbl = c.Tbl, Row = r })).Where(v => v != null);
            List<object> list = values.ToList();
            if (e.S == "COUNT") return list.Count;
            if (list.Count == 0) return null;
            return list.Aggregate((a, b) => (Compare(a, b) <= 0) == (e.S == "MIN") ? a : b);
        }

        object Arithmetic(E e, Ctx c)
        {
            object a = Eval(e.A[0], c), b = Eval(e.A[1], c);
            if (a == null || b == null) return null;
            T t = TypeOf(e, c);
            if (t == T.NVarChar) return (string)Conv(a, t) + (string)Conv(b, t);
            if (t == T.Float)
            {
                double x = Convert.ToDouble(Conv(a, T.Float)), y = Convert.ToDouble(Conv(b, T.Float));
                if (y == 0 && (e.S == "/" || e.S == "%")) throw new SqlError(8134, "Divide by zero error encountered.");
                return e.S == "+" ? x + y : e.S == "-" ? x - y : e.S == "*" ? x * y : e.S == "/" ? x / y : x % y;
            }
            long m = Convert.ToInt64(Conv(a, T.BigInt)), n = Convert.ToInt64(Conv(b, T.BigInt));
            if (n == 0 && (e.S == "/" || e.S == "%")) throw new SqlError(8134, "Divide by zero error encountered.");
            return Conv(e.S == "+" ? m + n : e.S == "-" ? m - n : e.S == "*" ? m * n : e.S == "/" ? m / n : m % n, t);
        }

        /// <summary>A built-in function's type and, when asked, its value.</summary>
        KeyValuePair<T, object> Function(E e, Ctx c, bool eval)
        {
            Func<int, object> arg = i => i < e.A.Length ? Eval(e.A[i], c) : null;
            Func<T, object, KeyValuePair<T, object>> r = (t, v) => new KeyValuePair<T, object>(t, v);
            switch (e.S)
            {
                case "GETDATE": case "CURRENT_TIMESTAMP": return r(T.DateTime, _srv.Now);
                case "DB_NAME":
                    {
                        if (!eval) return r(T.NVarChar, null);
                        object id = e.A.Length == 0 ? _me.Db : arg(0);
                        int n = id == null ? 0 : (int)Conv(id, T.Int);
                        return r(T.NVarChar, n >= 1 && n <= _srv.Databases.Length ? _srv.Databases[n - 1] : null);
                    }
                case "DB_ID":
                    {
                        if (!eval) return r(T.Int, null);
                        short id = e.A.Length == 0 ? _me.Db : _srv.DbId(Convert.ToString(arg(0)));
                        return r(T.Int, id == 0 ? null : (object)(int)id);
                    }
                case "SERVERPROPERTY":
                    {
                        // Every property is typed nvarchar here, even IsIntegratedSecurityOnly.
                        // SERVERPROPERTY in SQL Server returns sql_variant, and that property
                        // holds an int.
                        if (!eval) return r(T.NVarChar, null);
                        switch (Convert.ToString(arg(0)).ToLowerInvariant())
                        {
                            case "productversion": return r(T.NVarChar, _srv.VersionText);
                            case "productlevel": return r(T.NVarChar, "RTM");
                            case "edition": return r(T.NVarChar, "Developer Edition");
                            case "servername": case "machinename": return r(T.NVarChar, _srv.Name);
                            case "collation": return r(T.NVarChar, "SQL_Latin1_General_CP1_CI_AS");
                            case "isintegratedsecurityonly": return r(T.NVarChar, "0");
                            default: return r(T.NVarChar, null);
                        }
                    }
                case "IS_SRVROLEMEMBER":
                    {
                        if (!eval) return r(T.Int, null);
                        string role = Convert.ToString(arg(0)).ToLowerInvariant();
                        string login = e.A.Length > 1 ? Convert.ToString(arg(1)) : _me.Login;
                        // An unknown login gives 0 here. In SQL Server an invalid login gives
                        // NULL.
                        return r(T.Int, Roles.Contains(role) ? (object)(_srv.IsRoleMember(login, role) ? 1 : 0) : null);
                    }
                case "SUSER_SNAME": case "SYSTEM_USER": return r(T.NVarChar, _me.Login);
                // SCHEMA_ID is NULL here even for 'dbo' or with no argument. SQL Server gives 1
                // for dbo and, with no argument, the caller's default schema.
                case "OBJECT_ID": case "SCHEMA_ID": return r(T.Int, null); // the catalogs hold no such objects
                case "QUOTENAME": { object v = eval ? arg(0) : null; return r(T.NVarChar, v == null ? null : "[" + ((string)Conv(v, T.NVarChar)).Replace("]", "]]") + "]"); }
            }
            throw new SqlError(195, "'" + e.S + "' is not a recognized built-in function name.", 15);
        }

        static bool True(object v) { return v is bool b ? b : v != null && !(v is string) && Convert.ToDouble(v) != 0; }

        /// <summary>Compares two values as SQL Server does (strings without case or trailing blanks); null when either is NULL.</summary>
        static int? Compare(object a, object b)
        {
            if (a == null || b == null) return null;
            if (a is string && !(b is string)) a = Conv(a, TypeOfValue(b));
            else if (b is string && !(a is string)) b = Conv(b, TypeOfValue(a));
            // Strings are ordered by character code with case ignored. SQL Server orders by its
            // collation, so punctuation and accented letters can sort differently there.
            if (a is string) return string.Compare(((string)a).TrimEnd(' '), ((string)b).TrimEnd(' '), StringComparison.OrdinalIgnoreCase);
            if (a is DateTime || b is DateTime) return ((DateTime)Conv(a, T.DateTime)).CompareTo((DateTime)Conv(b, T.DateTime));
            if (a is byte[] || b is byte[]) return string.CompareOrdinal(BitConverter.ToString((byte[])Conv(a, T.VarBinary)), BitConverter.ToString((byte[])Conv(b, T.VarBinary)));
            return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
        }

        static object Conv(object v, T t)
        {
            if (v == null || v is DBNull) return null;
            switch (t)
            {
                case T.NVarChar:
                    // This gives "Apr 8 2003 9:13AM". SQL Server's default style pads the day and
                    // the hour to two places with spaces, giving "Apr  8 2003  9:13AM".
                    if (v is DateTime) return ((DateTime)v).ToString("MMM d yyyy h:mmtt", Inv);
                    if (v is bool) return (bool)v ? "1" : "0";
                    if (v is byte[]) return Encoding.Unicode.GetString((byte[])v);
                    return Convert.ToString(v, Inv);
                case T.VarBinary:
                    // A number always becomes 8 big-endian bytes here. SQL Server uses the width
                    // of the source type, so an int 1 gives 0x00000001.
                    return v as byte[] ?? (v is string ? Encoding.Unicode.GetBytes((string)v) : Enumerable.Reverse(BitConverter.GetBytes(Convert.ToInt64(v))).ToArray());
                case T.DateTime:
                    if (v is DateTime) return v;
                    if (v is string)
                    {
                        DateTime d;
                        if (DateTime.TryParse((string)v, Inv, DateTimeStyles.None, out d)) return d;
                        throw new SqlError(241, "Conversion failed when converting datetime from character string.");
                    }
                    return new DateTime(1900, 1, 1).AddDays(Convert.ToDouble(v));
                case T.Float:
                    if (v is string)
                    {
                        double d;
                        if (double.TryParse((string)v, NumberStyles.Float, Inv, out d)) return d;
                        throw new SqlError(8114, "Error converting data type nvarchar to float.");
                    }
                    return v is DateTime ? ((DateTime)v - new DateTime(1900, 1, 1)).TotalDays : Convert.ToDouble(v);
            }
            long n;
            if (v is string)
            {
                // Only digit strings convert, so 'TRUE' fails with error 245 even for bit. SQL
                // Server converts 'TRUE' and 'FALSE' to bit.
                if (!long.TryParse(((string)v).Trim(), NumberStyles.Integer, Inv, out n))
                    throw new SqlError(245, "Conversion failed when converting the nvarchar value '" + v + "' to data type " + t.ToString().ToLowerInvariant() + ".");
            }
            else if (v is DateTime) n = (long)((DateTime)v - new DateTime(1900, 1, 1)).TotalDays;
            else if (v is double || v is float) n = (long)Math.Truncate(Convert.ToDouble(v));
            else n = Convert.ToInt64(v);
            long min = t == T.TinyInt ? 0 : t == T.SmallInt ? short.MinValue : t == T.Int ? int.MinValue : long.MinValue;
            long max = t == T.TinyInt ? 255 : t == T.SmallInt ? short.MaxValue : t == T.Int ? int.MaxValue : long.MaxValue;
            if (t == T.Bit) return n != 0;
            if (n < min || n > max) throw new SqlError(8115, "Arithmetic overflow error converting expression to data type " + t.ToString().ToLowerInvariant() + ".");
            return t == T.TinyInt ? (object)(byte)n : t == T.SmallInt ? (object)(short)n : t == T.Int ? (object)(int)n : n;
        }

        #endregion

        #region tokens

        Tok Peek { get { return _t[_p]; } }

        Tok Next()
        {
            Tok t = _t[_p];
            if (t.K == 'e') throw Syntax();
            _p++;
            return t;
        }

        static string Kw(Tok t) { return t.K == 'i' && !t.Quoted ? t.S.ToUpperInvariant() : ""; }

        bool AcceptKw(string kw)
        {
            if (Kw(Peek) != kw) return false;
            _p++;
            return true;
        }

        void ExpectKw(string kw) { if (!AcceptKw(kw)) throw Syntax(); }

        bool AcceptOp(string op)
        {
            if (Peek.K != 'o' || Peek.S != op) return false;
            _p++;
            return true;
        }

        void ExpectOp(string op) { if (!AcceptOp(op)) throw Syntax(); }

        /// <summary>A dotted name such as master.dbo.sysprocesses or msdb..sysobjects.</summary>
        string[] ParseName()
        {
            List<string> parts = new List<string>();
            if (Peek.K != 'i' && Peek.K != 'v') throw Syntax();
            parts.Add(Next().S);
            while (AcceptOp("."))
            {
                if (Peek.K == 'i') parts.Add(Next().S);
                else if (Peek.S == ".") parts.Add("");
                else throw Syntax();
            }
            return parts.ToArray();
        }

        string[] Name(string text)
        {
            List<Tok> saved = _t;
            int pos = _p;
            _t = Lex(text);
            _p = 0;
            try { return ParseName(); }
            finally { _t = saved; _p = pos; }
        }

        static List<Tok> Lex(string s)
        {
            List<Tok> list = new List<Tok>();
            int i = 0;
            while (i < s.Length)
            {
                char c = s[i], d = i + 1 < s.Length ? s[i + 1] : '\0';
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && d == '-') { while (i < s.Length && s[i] != '\n') i++; continue; }
                if (c == '/' && d == '*') { int end = s.IndexOf("*/", i + 2, StringComparison.Ordinal); i = end < 0 ? s.Length : end + 2; continue; }
                if (c == '\'' || ((c == 'N' || c == 'n') && d == '\''))
                {
                    if (c != '\'') i++;
                    list.Add(new Tok { K = 's', S = Quoted(s, ref i, '\'') });
                    continue;
                }
                if (c == '[' || c == '"') { list.Add(new Tok { K = 'i', S = Quoted(s, ref i, c == '[' ? ']' : '"'), Quoted = true }); continue; }
                if (char.IsDigit(c) || (c == '.' && char.IsDigit(d)))
                {
                    int start = i;
                    while (i < s.Length && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                    if (i < s.Length && (s[i] == 'e' || s[i] == 'E')) { i++; if (i < s.Length && (s[i] == '+' || s[i] == '-')) i++; while (i < s.Length && char.IsDigit(s[i])) i++; }
                    string text = s.Substring(start, i - start);
                    long n;
                    // An integer literal beyond the int range becomes bigint here. SQL Server
                    // types it as numeric; 3000000000, for example, is numeric(10,0).
                    object v = long.TryParse(text, NumberStyles.None, Inv, out n) ? (n <= int.MaxValue ? (object)(int)n : n) : double.Parse(text, Inv);
                    list.Add(new Tok { K = 'n', S = text, V = v });
                    continue;
                }
                if (char.IsLetter(c) || c == '_' || c == '@' || c == '#')
                {
                    int start = i;
                    while (i < s.Length && (char.IsLetterOrDigit(s[i]) || "_@#$".IndexOf(s[i]) >= 0)) i++;
                    string text = s.Substring(start, i - start);
                    list.Add(new Tok { K = c == '@' ? 'v' : 'i', S = text });
                    continue;
                }
                string op = i + 1 < s.Length && new[] { "<>", "!=", "<=", ">=", "!<", "!>" }.Contains(s.Substring(i, 2)) ? s.Substring(i, 2) : c.ToString();
                list.Add(new Tok { K = 'o', S = op });
                i += op.Length;
            }
            list.Add(new Tok { K = 'e', S = "" });
            list.Add(new Tok { K = 'e', S = "" });
            list.Add(new Tok { K = 'e', S = "" });
            return list;
        }

        static string Quoted(string s, ref int i, char close)
        {
            StringBuilder sb = new StringBuilder();
            for (i++; i < s.Length; i++)
            {
                if (s[i] == close)
                {
                    if (i + 1 < s.Length && s[i + 1] == close) { sb.Append(close); i++; continue; }
                    i++;
                    return sb.ToString();
                }
                sb.Append(s[i]);
            }
            throw new SqlError(105, "Unclosed quotation mark after the character string '" + sb + "'.", 15);
        }

        #endregion
    }
}
