using System;
using Zalbemex.DbTools.Common;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Data
{
    /// <summary>
    /// A trace saved to a table: where it is and the time it covers. Sorted by start time, then end.
    /// </summary>
    public class TraceTable : IComparable<TraceTable>
    {
        private RecentConnection _recentConnection;
        private DateTime _startTime;
        private DateTime _endTime;

        public TraceTable(RecentConnection recentConnection, DateTime startTime, DateTime endTime)
        {
            _recentConnection = recentConnection;
            _startTime = startTime;
            _endTime = endTime;
        }

        public RecentConnection RecentConnection
        {
            get { return _recentConnection; }
        }

        public DateTime StartTime
        {
            get { return _startTime; }
        }

        public DateTime EndTime
        {
            get { return _endTime; }
        }

        public int CompareTo(TraceTable other)
        {
            int result = _startTime.CompareTo(other._startTime);
            return result != 0 ? result : _endTime.CompareTo(other._endTime);
        }
    }
}
