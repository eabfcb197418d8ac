// Test fixture: runs the SQL Server stand-in (stubs/SqlServer, copied beside the tests) on a free port.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Zalbemex.DbTools.Tests.SqlServer
{
    /// <summary>IClassFixture: Start() starts it once and returns its port; login "sa" is sysadmin, others have no server role.</summary>
    public sealed class SqlServerStandIn : IDisposable
    {
        private Process _process;

        public int Port { get; private set; }

        /// <summary>Starts the stand-in unless it runs already; version such as "9.00.1399" (the default) or "8.00.2039".</summary>
        public int Start(string version = null)
        {
            if (_process != null)
                return Port;

            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            // CodeBase, not Location: the test runner may run a shadow copy of the test assembly.
            string folder = Path.GetDirectoryName(new Uri(typeof(SqlServerStandIn).Assembly.CodeBase).LocalPath);
            string exe = Path.Combine(folder, "SqlServerStandIn.exe");
            string args = Port + (version != null ? " " + version : "");
            bool mono = Type.GetType("Mono.Runtime") != null;
            ProcessStartInfo info = new ProcessStartInfo(mono ? "mono" : exe, mono ? "\"" + exe + "\" " + args : args)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                CreateNoWindow = true
            };
            _process = Process.Start(info);

            for (int i = 0; i < 150; i++)
            {
                try
                {
                    using (TcpClient client = new TcpClient())
                    {
                        client.Connect(IPAddress.Loopback, Port);
                        return Port;
                    }
                }
                catch (SocketException)
                {
                    if (_process.HasExited)
                        break;
                    Thread.Sleep(100);
                }
            }
            Dispose();
            throw new InvalidOperationException("The SQL Server stand-in did not start: " + exe);
        }

        public string ConnectionString(string login = "sa", string database = "master")
        {
            return "Data Source=127.0.0.1," + Port + ";User ID=" + login + ";Password=x;Initial Catalog=" + database + ";Pooling=false";
        }

        public void Dispose()
        {
            if (_process == null)
                return;
            try
            {
                if (!_process.HasExited)
                    _process.Kill();
                _process.WaitForExit(5000);
            }
            catch (InvalidOperationException) { }
            _process.Dispose();
            _process = null;
        }
    }
}
