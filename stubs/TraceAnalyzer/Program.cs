// Stand-in for the separate trace analyzer program, which is not to be had here. It does only what
// 007's TAController needs: started with "remoting:<port>" it serves TAController at
// tcp://localhost:<port>/TAController.rem from a domain whose name contains "TraceAnalyzer"
// (this exe's name), and its RemotingController reports what it was asked to open on standard output.
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using Zalbemex.TraceAnalyzer.Controller;

namespace Zalbemex.TraceAnalyzer.Remoting
{
    public class RemotingController
    {
        public void OpenTraceFile(string fileName)
        {
            Console.WriteLine("OpenTraceFile " + fileName);
        }

        public void OpenTraceTable(string server, string dbName, string owner, string table, int authMode, string user, string password, string xmlFilter)
        {
            Console.WriteLine("OpenTraceTable server={0} database={1} owner={2} table={3} authMode={4} user={5} filter={6}",
                server, dbName, owner, table, authMode, user, xmlFilter);
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1 || !args[0].StartsWith("remoting:"))
            {
                Console.Error.WriteLine("usage: TraceAnalyzer.exe remoting:<port>");
                return 1;
            }
            int port = int.Parse(args[0].Substring("remoting:".Length));
            ChannelServices.RegisterChannel(new TcpServerChannel("tcp", port), false);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(TAController), "TAController.rem", WellKnownObjectMode.Singleton);
            Console.WriteLine("TraceAnalyzer stand-in listening on port " + port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
