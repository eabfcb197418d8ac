// Stand-in for SQL Server, for this project's tests and start: SQL Server cannot be had here.
// A console program that listens on 127.0.0.1 and speaks enough TDS 7.2 for Mono's
// System.Data.SqlClient to log in (any SQL login, no encryption), run batches, RPCs
// (sp_executesql with parameters) and transactions. It is no SQL engine: it answers only from its
// own state (Server.cs) by recognising the statement shapes the project sends (Sql.cs).
// Usage: mono SqlServerStandIn.exe <port> [version, default 9.00.1399]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStandIn
{
    /// <summary>
    /// Accepts TCP connections on the loopback address and gives each its own background thread
    /// running a Connection, which reads TDS messages and answers pre-login and login itself.
    /// Batches, RPC calls and transaction-manager requests go to Sql, together with a Tds writer
    /// that collects the response tokens and is sent back split into packets of the negotiated
    /// size. RpcReader turns sp_executesql parameters into plain .NET values. A session is
    /// registered with the shared Server at login and removed when its connection ends.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: SqlServerStandIn.exe <port> [version, e.g. 9.00.1399]");
                return 2;
            }
            Server server = new Server(args.Length > 1 ? args[1] : "9.00.1399");
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("SQL Server stand-in " + server.VersionText + " listening on 127.0.0.1:" + args[0]);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Connection c = new Connection(server, client);
                new Thread(c.Run) { IsBackground = true }.Start();
            }
        }
    }

    /// <summary>One client connection: reads TDS messages and answers them.</summary>
    class Connection
    {
        const byte Batch = 1, Rpc = 3, Attention = 6, TransactionManager = 14, Login7 = 16, PreLogin = 18;
        readonly Server _server;
        readonly TcpClient _client;
        readonly Stream _stream;
        Session _session;
        int _packetSize = 4096;

        public Connection(Server server, TcpClient client)
        {
            _server = server;
            _client = client;
            _stream = client.GetStream();
        }

        public void Run()
        {
            try
            {
                byte type, status;
                byte[] msg;
                while ((msg = ReadMessage(out type, out status)) != null)
                {
                    Tds tds = new Tds();
                    if (type == PreLogin) AnswerPreLogin(tds);
                    else if (type == Login7) { if (!AnswerLogin(msg, tds)) { Send(tds); break; } }
                    else if (_session == null) break;
                    else if (type == Attention) tds.Done(Tds.DONE, 0x20, 0, 0, true);
                    else
                    {
                        if ((status & 0x18) != 0) ResetSession(tds);
                        Dispatch(type, msg, tds);
                    }
                    Send(tds);
                }
            }
            catch (Exception) { } // the client went away, or sent what the stand-in cannot read: the connection ends
            finally
            {
                if (_session != null) _server.Remove(_session);
                _client.Close();
            }
        }

        byte[] ReadMessage(out byte type, out byte status)
        {
            MemoryStream ms = new MemoryStream();
            type = 0; status = 0;
            byte[] header = new byte[8];
            bool first = true;
            while (true)
            {
                if (!ReadFull(header, 8)) return null;
                if (first) { type = header[0]; status = header[1]; first = false; }
                int len = (header[2] << 8) | header[3];
                byte[] body = new byte[len - 8];
                if (!ReadFull(body, body.Length)) return null;
                ms.Write(body, 0, body.Length);
                if ((header[1] & 1) != 0) return ms.ToArray();
            }
        }

        bool ReadFull(byte[] buf, int count)
        {
            int off = 0;
            while (off < count)
            {
                int n = _stream.Read(buf, off, count - off);
                if (n <= 0) return false;
                off += n;
            }
            return true;
        }

        void Send(Tds tds)
        {
            byte[] data = tds.ToArray();
            int max = _packetSize - 8, off = 0;
            byte id = 1;
            short spid = (short)(_session != null ? _session.Spid : 0);
            do
            {
                int n = Math.Min(max, data.Length - off);
                byte[] p = new byte[n + 8];
                p[0] = 4;
                p[1] = (byte)(off + n >= data.Length ? 1 : 0);
                p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8);
                p[4] = (byte)(spid >> 8); p[5] = (byte)spid;
                p[6] = id++;
                Buffer.BlockCopy(data, off, p, 8, n);
                _stream.Write(p, 0, p.Length);
                off += n;
            } while (off < data.Length);
            _stream.Flush();
        }

        void AnswerPreLogin(Tds tds)
        {
            // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS (off)
            byte[][] values =
            {
                new byte[] { (byte)_server.Major, (byte)_server.Minor, (byte)(_server.Build >> 8), (byte)_server.Build, 0, 0 },
                new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 }
            };
            // The five options take 5 bytes each plus the terminator, so the values start at
            // offset 26. ENCRYPTION is answered 2, meaning not supported, so a client that
            // requires encryption cannot log in, whereas SQL Server can offer encryption. MARS is
            // answered off.
            int offset = values.Length * 5 + 1;
            for (int i = 0; i < values.Length; i++)
            {
                tds.B((byte)i);
                tds.B((byte)(offset >> 8)); tds.B((byte)offset);
                tds.B((byte)(values[i].Length >> 8)); tds.B((byte)values[i].Length);
                offset += values[i].Length;
            }
            tds.B(0xFF);
            foreach (byte[] v in values) tds.Bytes(v);
        }

        static string LoginString(byte[] msg, int at)
        {
            int off = BitConverter.ToUInt16(msg, at), len = BitConverter.ToUInt16(msg, at + 2);
            return Encoding.Unicode.GetString(msg, off, len * 2);
        }

        bool AnswerLogin(byte[] msg, Tds tds)
        {
            int packetSize = BitConverter.ToInt32(msg, 8);
            if (packetSize >= 512 && packetSize <= 32767) _packetSize = packetSize;
            string user = LoginString(msg, 40), database = LoginString(msg, 68);
            // Any non-empty login name is accepted and the password field is not read, unlike SQL
            // Server, which authenticates the login; only an empty name or an unknown database
            // fails it.
            if (user.Length == 0)
            {
                tds.Error(18456, 1, 14, "Login failed for user ''.", _server.Name);
                tds.Done(Tds.DONE, 2, 0, 0, true);
                return false;
            }
            if (database.Length == 0) database = "master";
            short dbid = _server.DbId(database);
            if (dbid == 0)
            {
                tds.Error(4060, 1, 11, "Cannot open database \"" + database + "\" requested by the login. The login failed.", _server.Name);
                tds.Error(18456, 1, 14, "Login failed for user '" + user + "'.", _server.Name);
                tds.Done(Tds.DONE, 2, 0, 0, true);
                return false;
            }
            _session = _server.Add(user, LoginString(msg, 36), LoginString(msg, 48),
                BitConverter.ToInt32(msg, 16).ToString(), dbid);
            tds.EnvChange(1, _server.Databases[dbid - 1], "master");
            tds.Info(5701, 2, 0, "Changed database context to '" + _server.Databases[dbid - 1] + "'.", _server.Name);
            tds.EnvChange(7, Tds.Collation, new byte[0]);
            tds.EnvChange(2, "us_english", "");
            tds.Info(5703, 1, 0, "Changed language setting to us_english.", _server.Name);
            tds.LoginAck(_server);
            tds.EnvChange(4, _packetSize.ToString(), "4096");
            tds.Done(Tds.DONE, 0, 0, 0, true);
            return true;
        }

        /// <summary>A pooled connection is reused: the session starts afresh (open transaction rolled back).</summary>
        void ResetSession(Tds tds)
        {
            // Both reset flags, 0x08 and 0x10, drop the open transaction here, whereas SQL Server
            // keeps the transaction for the 0x10 reset that skips it.
            _session.TranCount = 0;
            _session.TranId = 0;
            if (_session.Db != _session.LoginDb)
            {
                tds.EnvChange(1, _server.Databases[_session.LoginDb - 1], _server.Databases[_session.Db - 1]);
                _session.Db = _session.LoginDb;
            }
            tds.EnvChange(18, new byte[0], new byte[0]);
        }

        void Dispatch(byte type, byte[] msg, Tds tds)
        {
            int pos = 0;
            if (msg.Length >= 4)
            {
                int headers = BitConverter.ToInt32(msg, 0);
                if (headers >= 4 && headers <= msg.Length) pos = headers; // ALL_HEADERS
            }
            Sql sql = new Sql(_server, _session, tds);
            DateTime started = DateTime.Now;
            _server.Begin(_session);
            try
            {
                if (type == Batch) sql.RunBatch(Encoding.Unicode.GetString(msg, pos, msg.Length - pos));
                else if (type == Rpc) sql.RunRpc(new RpcReader(msg, pos));
                else if (type == TransactionManager) RunTransactionRequest(msg, pos, sql);
                else throw new SqlError(4002, "The incoming tabular data stream (TDS) protocol stream is incorrect.");
            }
            catch (Exception e)
            {
                // What the stand-in cannot read or answer ends this request with an error, not the server.
                SqlError error = e as SqlError ?? new SqlError(50000, "SQL Server stand-in: " + e.Message);
                tds.Error(error.Number, 1, error.Class, error.Message, _server.Name);
                tds.Done(Tds.DONE, 2, 0, 0, true);
            }
            finally
            {
                _server.End(_session, (int)(DateTime.Now - started).TotalMilliseconds);
            }
        }

        void RunTransactionRequest(byte[] msg, int pos, Sql sql)
        {
            int request = BitConverter.ToUInt16(msg, pos);
            try
            {
                if (request == 5) sql.BeginTran();
                else if (request == 7) sql.CommitTran();
                else if (request == 8) sql.RollbackTran();
                else throw new SqlError(4002, "The transaction manager request " + request + " is not supported.");
                sql.Tds.Done(Tds.DONE, 0, 0, 0, true);
            }
            catch (SqlError e)
            {
                sql.Tds.Error(e.Number, 1, e.Class, e.Message, _server.Name);
                sql.Tds.Done(Tds.DONE, 2, 0, 0, true);
            }
        }
    }

    /// <summary>Writes response tokens; holds back each DONE so it can be marked MORE when more follows.</summary>
    class Tds
    {
        public const byte DONE = 0xFD, DONEPROC = 0xFE, DONEINPROC = 0xFF;
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS
        readonly MemoryStream _ms = new MemoryStream();
        byte[] _pendingDone;

        public byte[] ToArray() { Flush(); return _ms.ToArray(); }

        void Flush()
        {
            if (_pendingDone == null) return;
            byte[] d = _pendingDone;
            _pendingDone = null;
            d[1] |= 1; // DONE_MORE
            _ms.Write(d, 0, d.Length);
        }

        public void B(byte b) { Flush(); _ms.WriteByte(b); }
        public void Bytes(byte[] b) { Flush(); _ms.Write(b, 0, b.Length); }
        public void U16(int v) { B((byte)v); B((byte)(v >> 8)); }
        public void I32(int v) { Bytes(BitConverter.GetBytes(v)); }
        public void BVarChar(string s) { B((byte)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
        public void UsVarChar(string s) { U16(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

        /// <summary>Writes a DONE-type token; a final one goes out as is, else it waits for what follows.</summary>
        public void Done(byte token, int status, int cmd, long count, bool final)
        {
            Flush();
            MemoryStream d = new MemoryStream();
            d.WriteByte(token);
            d.Write(BitConverter.GetBytes((ushort)status), 0, 2);
            d.Write(BitConverter.GetBytes((ushort)cmd), 0, 2);
            d.Write(BitConverter.GetBytes(count), 0, 8);
            if (final) _ms.Write(d.ToArray(), 0, (int)d.Length);
            else _pendingDone = d.ToArray();
        }

        /// <summary>Ends the response: the held-back DONE becomes the last token, or a plain DONE is written.</summary>
        public void Final(byte token)
        {
            if (_pendingDone != null && token == DONE)
            {
                _ms.Write(_pendingDone, 0, _pendingDone.Length);
                _pendingDone = null;
            }
            else Done(token, 0, 0, 0, true);
        }

        public void Message(byte token, int number, byte state, byte cls, string text, string server)
        {
            MemoryStream body = new MemoryStream();
            Action<byte[]> w = b => body.Write(b, 0, b.Length);
            w(BitConverter.GetBytes(number));
            body.WriteByte(state); body.WriteByte(cls);
            w(BitConverter.GetBytes((ushort)text.Length)); w(Encoding.Unicode.GetBytes(text));
            body.WriteByte((byte)server.Length); w(Encoding.Unicode.GetBytes(server));
            body.WriteByte(0);
            w(BitConverter.GetBytes(1));
            B(token); U16((int)body.Length); Bytes(body.ToArray());
        }

        public void Error(int number, byte state, byte cls, string text, string server) { Message(0xAA, number, state, cls, text, server); }
        public void Info(int number, byte state, byte cls, string text, string server) { Message(0xAB, number, state, cls, text, server); }

        public void EnvChange(byte type, string newValue, string oldValue)
        {
            B(0xE3); U16(3 + 2 * (newValue.Length + oldValue.Length));
            B(type); BVarChar(newValue); BVarChar(oldValue);
        }

        public void EnvChange(byte type, byte[] newValue, byte[] oldValue)
        {
            B(0xE3); U16(3 + newValue.Length + oldValue.Length);
            B(type); B((byte)newValue.Length); Bytes(newValue); B((byte)oldValue.Length); Bytes(oldValue);
        }

        public void LoginAck(Server server)
        {
            string name = "Microsoft SQL Server";
            B(0xAD); U16(1 + 4 + 1 + 2 * name.Length + 4);
            B(1); Bytes(new byte[] { 0x72, 0x09, 0x00, 0x02 }); // TDS 7.2
            BVarChar(name);
            B((byte)server.Major); B((byte)server.Minor); B((byte)(server.Build >> 8)); B((byte)server.Build);
        }

        public void ReturnStatus(int value) { B(0x79); I32(value); }

        public void Result(Table t)
        {
            B(0x81); U16(t.Cols.Count);
            foreach (Col c in t.Cols)
            {
                I32(0); U16(1); // user type, flags: nullable
                switch (c.Type)
                {
                    case T.TinyInt: B(0x26); B(1); break;
                    case T.SmallInt: B(0x26); B(2); break;
                    case T.Int: B(0x26); B(4); break;
                    case T.BigInt: B(0x26); B(8); break;
                    case T.Bit: B(0x68); B(1); break;
                    case T.Float: B(0x6D); B(8); break;
                    case T.DateTime: B(0x6F); B(8); break;
                    case T.VarBinary: B(0xA5); U16(MaxBytes(c)); break;
                    default: B(0xE7); U16(MaxBytes(c)); Bytes(Collation); break;
                }
                BVarChar(c.Name ?? "");
            }
            foreach (object[] row in t.Rows)
            {
                B(0xD1);
                for (int i = 0; i < t.Cols.Count; i++) Value(t.Cols[i], row[i]);
            }
        }

        static int MaxBytes(Col c)
        {
            int n = c.Type == T.VarBinary ? c.Len : c.Len * 2;
            return n <= 0 || n > 8000 ? 8000 : n;
        }

        void Value(Col c, object v)
        {
            bool isNull = v == null || v is DBNull;
            switch (c.Type)
            {
                case T.NVarChar:
                case T.VarBinary:
                    if (isNull) { U16(0xFFFF); return; }
                    byte[] data = c.Type == T.VarBinary ? (byte[])v : Encoding.Unicode.GetBytes(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
                    // A column whose length is 0 or below, or above 8000 bytes, is cut to 8000
                    // bytes, so a longer nvarchar(max) or varbinary(max) value arrives truncated,
                    // where SQL Server would send it whole.
                    int len = Math.Min(data.Length, MaxBytes(c));
                    U16(len); Flush(); _ms.Write(data, 0, len);
                    return;
            }
            if (isNull) { B(0); return; }
            switch (c.Type)
            {
                case T.TinyInt: B(1); B(Convert.ToByte(v)); break;
                case T.SmallInt: B(2); Bytes(BitConverter.GetBytes(Convert.ToInt16(v))); break;
                case T.Int: B(4); I32(Convert.ToInt32(v)); break;
                case T.BigInt: B(8); Bytes(BitConverter.GetBytes(Convert.ToInt64(v))); break;
                case T.Bit: B(1); B((byte)(Convert.ToBoolean(v) ? 1 : 0)); break;
                case T.Float: B(8); Bytes(BitConverter.GetBytes(Convert.ToDouble(v))); break;
                case T.DateTime:
                    DateTime d = (DateTime)v;
                    B(8); I32((d.Date - new DateTime(1900, 1, 1)).Days);
                    I32((int)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3));
                    break;
            }
        }
    }

    /// <summary>Reads an RPC request: procedure name or id, then its parameters.</summary>
    class RpcReader
    {
        readonly byte[] _m;
        int _p;
        public string ProcName;
        public List<KeyValuePair<string, object>> Params = new List<KeyValuePair<string, object>>();

        public RpcReader(byte[] msg, int pos)
        {
            _m = msg; _p = pos;
            int len = U16();
            if (len == 0xFFFF)
            {
                int id = U16();
                ProcName = id == 10 ? "sp_executesql" : id == 13 ? "sp_prepexec" : "procid " + id;
            }
            else ProcName = Str(len);
            U16(); // option flags
            // Reading stops at the first batch separator, 0xFF or 0x80, so only the first call in
            // a batched RPC message is read, while SQL Server runs each call in the message.
            while (_p < _m.Length && _m[_p] != 0xFF && _m[_p] != 0x80)
            {
                string name = Str(_m[_p++]);
                _p++; // status flags
                Params.Add(new KeyValuePair<string, object>(name, ReadValue()));
            }
        }

        int U16() { int v = BitConverter.ToUInt16(_m, _p); _p += 2; return v; }
        int I32() { int v = BitConverter.ToInt32(_m, _p); _p += 4; return v; }
        string Str(int chars) { string s = Encoding.Unicode.GetString(_m, _p, chars * 2); _p += chars * 2; return s; }
        byte[] Take(int n) { byte[] b = new byte[n]; Buffer.BlockCopy(_m, _p, b, 0, n); _p += n; return b; }

        object ReadValue()
        {
            byte type = _m[_p++];
            switch (type)
            {
                case 0x26: case 0x68: case 0x6D: case 0x6F: case 0x24:
                    {
                        _p++; // max length
                        int n = _m[_p++];
                        return n == 0 ? null : Fixed(type, n);
                    }
                case 0x6A: case 0x6C:
                    {
                        // Decimal and numeric values become double, so digits past about 15
                        // significant ones are lost, where SQL Server keeps them exact; for
                        // example, scale 2 with magnitude bytes 0x39 0x30 gives 12345, then
                        // 123.45.
                        _p++; _p++; int scale = _m[_p++];
                        int n = _m[_p++];
                        if (n == 0) return null;
                        bool positive = _m[_p] == 1;
                        double v = 0, f = 1;
                        for (int i = 1; i < n; i++) { v += _m[_p + i] * f; f *= 256; }
                        _p += n;
                        for (int i = 0; i < scale; i++) v /= 10;
                        return positive ? v : -v;
                    }
                case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD:
                    {
                        int max = U16();
                        bool text = type != 0xA5 && type != 0xAD;
                        if (text) _p += 5; // collation
                        byte[] data;
                        if (max == 0xFFFF)
                        {
                            long total = BitConverter.ToInt64(_m, _p); _p += 8;
                            if (total == -1) return null;
                            MemoryStream ms = new MemoryStream();
                            for (int chunk = I32(); chunk > 0; chunk = I32()) ms.Write(Take(chunk), 0, chunk);
                            data = ms.ToArray();
                        }
                        else
                        {
                            int n = U16();
                            if (n == 0xFFFF) return null;
                            data = Take(n);
                        }
                        return Decode(type, data);
                    }
                default:
                    throw new SqlError(8016, "The incoming tabular data stream (TDS) remote procedure call (RPC) protocol stream is incorrect. Parameter type 0x" + type.ToString("X2") + " is not supported.");
            }
        }

        static object Decode(byte type, byte[] data)
        {
            if (type == 0xA5 || type == 0xAD) return data;
            // Single-byte text is always read as Latin-1 (code page 28591), whatever its collation
            // says, where SQL Server uses the collation's code page.
            if (type == 0xA7 || type == 0xAF) return Encoding.GetEncoding(28591).GetString(data);
            return Encoding.Unicode.GetString(data);
        }

        object Fixed(byte type, int n)
        {
            byte[] b = Take(n);
            switch (type)
            {
                case 0x68: return b[0] != 0;
                case 0x6D: return n == 4 ? BitConverter.ToSingle(b, 0) : BitConverter.ToDouble(b, 0);
                case 0x24: return new Guid(b).ToString();
                case 0x6F:
                    return new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(b, 0)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(b, 4) / 0.3));
            }
            switch (n)
            {
                case 1: return b[0];
                case 2: return BitConverter.ToInt16(b, 0);
                case 4: return BitConverter.ToInt32(b, 0);
                default: return BitConverter.ToInt64(b, 0);
            }
        }
    }
}
