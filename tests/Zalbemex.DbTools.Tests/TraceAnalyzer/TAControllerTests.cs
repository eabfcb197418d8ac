/*
 * Checks that TAController starts the trace analyzer from the ExecPath value under the current
 * user's registry key, and passes OpenTraceTable to it on a loopback port. A shell script
 * registered as that path records its process id and runs TraceAnalyzer.exe under mono, writing
 * the output to a log the test reads.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Win32;
using Xunit;
using Zalbemex.TraceAnalyzer.Controller;

namespace Zalbemex.DbTools.Tests.TraceAnalyzer
{
    public class TAControllerTests
    {
        [Fact]
        public void OpenTraceTable_StartsTheAnalyzerFromTheRegistryAndReachesIt()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ta" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TraceAnalyzer.exe");
            string script = Path.Combine(dir, "ta.sh");
            // exec replaces the shell with mono, so the pid the shell wrote is the analyzer's,
            // which is the process finally kills.
            File.WriteAllText(script, "#!/bin/sh\necho $$ > " + dir + "/pid\nexec mono " + exe + " \"$@\" > " + dir + "/log\n");
            Process.Start("chmod", "+x " + script).WaitForExit();
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\Zalbemex\\TraceAnalyzer\\1.0"))
                key.SetValue("ExecPath", script);

            // Binding to port 0 and then stopping leaves a free port number for the analyzer to
            // take.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            try
            {
                TAController ta = TAController.GetControllerRemoteInstance(port, 20000);
                ta.OpenTraceTable("127.0.0.1,1433", "traces", "dbo", "trace1", 1, "sa", "secret", "<filter/>");
                // Gives the analyzer time to write the call to its log.
                Thread.Sleep(300);
                Assert.Contains("OpenTraceTable server=127.0.0.1,1433 database=traces owner=dbo table=trace1", File.ReadAllText(dir + "/log"));
            }
            finally
            {
                if (File.Exists(dir + "/pid"))
                    Process.GetProcessById(int.Parse(File.ReadAllText(dir + "/pid").Trim())).Kill();
            }
        }
    }
}
