using Zalbemex.DbTools.Common;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Data
{
    /// <summary>
    /// The server that holds the trace tables. It starts as the plug-in's own server; the one the
    /// user connects to is remembered (Save) for the rest of the session.
    /// </summary>
    public class TraceConnection
    {
        private static RecentConnection _saved;
        private RecentConnection _traceRecentConnection;

        private TraceConnection(RecentConnection connection)
        {
            _traceRecentConnection = connection;
        }

        public static TraceConnection GetTraceConnection(Plugin plugin)
        {
            if (_saved != null)
                return new TraceConnection(_saved.Clone());
            return new TraceConnection(plugin.Connection == null ? null : plugin.Connection.Clone());
        }

        public RecentConnection TraceRecentConnection
        {
            get { return _traceRecentConnection; }
            set { _traceRecentConnection = value; }
        }

        public void Save()
        {
            _saved = _traceRecentConnection == null ? null : _traceRecentConnection.Clone();
        }
    }
}
