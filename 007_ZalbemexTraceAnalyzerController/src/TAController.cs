/*
 * Gives a client a remoting proxy to a controller in a separately launched analyzer process,
 * starting that process when no live instance answers. Because the class derives from
 * MarshalByRefObject, calls on the proxy run in the remote process. The same class serves both
 * ends: the server side is recognised by its domain's friendly name, and only there does
 * Initialize build the analyzer that the Open methods call by reflection.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using System.Runtime.Remoting.Channels;
using System.Reflection;
using System.Threading;

namespace Zalbemex.TraceAnalyzer.Controller
{
    public class TAController : MarshalByRefObject
    {
        public static string _remoteAppDomainName = "TraceAnalyzer";
        public object _analyzer;
        public bool _serverSide;

        public string GetDomainName()
        {
            return AppDomain.CurrentDomain.FriendlyName;
        }

        /// <summary>
        /// Reads ExecPath from the current user's registry key and launches it with a
        /// "remoting:&lt;port&gt;" argument, e.g. "remoting:8085" for port 8085. It throws if the
        /// key is missing or the path does not exist, which includes an absent value, and the key
        /// is closed even when launching throws.
        /// </summary>
        public static void StartTraceAnalyzer(int port)
        {
            RegistryKey rkey = Registry.CurrentUser.OpenSubKey("Software\\Zalbemex\\TraceAnalyzer\\1.0\\", false);
            if (rkey != null)
            {
                try
                {
                    string path = (string)rkey.GetValue("ExecPath");
                    if (File.Exists(path))
                    {
                        Process.Start(path, "remoting:" + port);
                    }
                    else
                    {
                        throw new Exception("SQL Trace Analyzer not found.");
                    }
                }
                finally
                {
                    rkey.Close();
                }
            }
            else
            {
                throw new Exception("SQL Trace Analyzer not found.");
            }
        }

        public static TAController GetControllerRemoteInstance(int port, int timeout)
        {
            // Register the TCP client channel only once per process, since registering a second
            // channel with the same name throws.
            if (ChannelServices.GetChannel("tcp") == null)
                ChannelServices.RegisterChannel(new System.Runtime.Remoting.Channels.Tcp.TcpClientChannel(), false);
            string path = "tcp://localhost:{0}/TAController.rem";
            path = string.Format(path, port);
            // GetObject only builds a proxy without contacting the server, so the GetDomainName
            // call below is the actual probe, and any failure just leaves running false.
            TAController tac = Activator.GetObject(typeof(TAController), path) as TAController;
            bool running = false;
            try
            {
                if (tac.GetDomainName().Contains(_remoteAppDomainName))
                {
                    running = true;
                }
            }
            catch { }
            if (!running)
            {
                StartTraceAnalyzer(port);
            }
            // Poll every 300 ms until the remote domain answers, with timeout counted in
            // milliseconds from here, so 5000 allows roughly 16 attempts before throwing. The loop
            // is skipped when the first probe succeeded.
            DateTime start = DateTime.Now;
            while (!running)
            {
                Thread.Sleep(300);
                tac = Activator.GetObject(typeof(TAController), path) as TAController;
                try
                {
                    running = tac.GetDomainName().Contains(_remoteAppDomainName);
                }
                catch { }
                if (running)
                {
                    break;
                }
                DateTime now = DateTime.Now;
                TimeSpan t = new TimeSpan(now.Ticks - start.Ticks);
                if (t.TotalMilliseconds > timeout)
                {
                    throw new Exception("Timeout reached while trying to launch SQL Trace Analyzer. Please contact technical support.");
                }
            }
            return tac;
        }

        public void Initialize()
        {
            // Outside the analyzer process this stays false, and the Open methods then do nothing.
            _serverSide = AppDomain.CurrentDomain.FriendlyName.Contains(_remoteAppDomainName);
            if (_analyzer == null && _serverSide)
            {
                // Searches loaded assemblies for the analyzer type by full name and creates it
                // with its parameterless constructor, only once, because _analyzer is non-null
                // afterwards.
                Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                for (int i = 0; i < assemblies.Length; ++i)
                {
                    Type type = assemblies[i].GetType("Zalbemex.TraceAnalyzer.Remoting.RemotingController");
                    if (type != null)
                    {
                        _analyzer = Activator.CreateInstance(type);
                        break;
                    }
                }
            }
        }

        public void OpenTraceFile(string fileName)
        {
            Initialize();
            if (_serverSide)
            {
                MethodInfo mi = _analyzer.GetType().GetMethod("OpenTraceFile");
                mi.Invoke(_analyzer, new object[] { fileName });
            }
        }

        public void OpenTraceTable(string server, string dbName, string owner, string table, int authMode, string user, string password, string xmlFilter)
        {
            Initialize();
            if (_serverSide)
            {
                MethodInfo mi = _analyzer.GetType().GetMethod("OpenTraceTable");
                // Argument order must match the target method's parameter list, with authMode
                // passed boxed as an int.
                mi.Invoke(_analyzer, new object[] { server, dbName, owner, table, authMode, user, password, xmlFilter });
            }
        }
    }
}
