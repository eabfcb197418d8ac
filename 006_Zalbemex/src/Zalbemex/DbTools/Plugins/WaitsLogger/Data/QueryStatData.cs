/*
 * Holds one statistics sample for one query: time, query id and text, database name and six
 * counters. The long constructors take cumulative totals and store them as doubles.
 * QueryStatDataCollection later overwrites them in place with per-second rates or daily averages,
 * and sets TimeSpan. WaitTime and CacheHit are computed from the current counter values on every
 * read, so they follow whichever form the counters are in.
 */
using System;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Data
{
    internal class QueryStatData
    {
        #region Properties

        private DateTime _dt;
        /// <summary>
        /// Set only by a constructor. QueryStatDataCollection groups samples by this value.
        /// </summary>
        private string _queryID;
        private double _executionCount;
        private double _totalWorkerTime;
        private double _totalPhysicalReads;
        private double _totalLogicalWrites;
        private double _totalLogicalReads;
        private double _totalElapsedTime;
        private string _query;
        private string _wholeQuery;

        private string _dbName;

        /// <summary>
        /// Seconds since the previous sample of the same query, set by
        /// QueryStatDataCollection.CalculateQueryStatData. It is 0 until then.
        /// </summary>
        private double _timeSpan;

        public DateTime DT
        {
            get { return _dt; }
            set { _dt = value; }
        }

        public string QueryID
        {
            get { return _queryID; }
        }

        public double ExecutionCount
        {
            get { return _executionCount; }
            set { _executionCount = value; }
        }

        public double TotalWorkerTime
        {
            get { return _totalWorkerTime; }
            set { _totalWorkerTime = value; }
        }

        public double TotalPhysicalReads
        {
            get { return _totalPhysicalReads; }
            set { _totalPhysicalReads = value; }
        }

        public double TotalLogicalWrites
        {
            get { return _totalLogicalWrites; }
            set { _totalLogicalWrites = value; }
        }

        public double TotalLogicalReads
        {
            get { return _totalLogicalReads; }
            set { _totalLogicalReads = value; }
        }

        public double TotalElapsedTime
        {
            get { return _totalElapsedTime; }
            set { _totalElapsedTime = value; }
        }

        public double WaitTime
        {
            // Elapsed time not spent as worker time, floored at 0. Elapsed 50 and worker 30 give
            // 20; elapsed 20 and worker 30 give 0.
            get { return Math.Max(TotalElapsedTime - TotalWorkerTime, 0); }
        }

        public double CacheHit
        {
            get
            {
                // Logical reads per physical read: 1000 logical and 10 physical give 100. With no
                // physical reads the result is 0, whereas WaitsData.CacheHit gives NaN in that
                // case.
                if (TotalPhysicalReads > 0)
                    return TotalLogicalReads / TotalPhysicalReads;

                return 0;
            }
        }

        public string Query
        {
            get { return _query; }
            set { _query = value; }
        }

        public string WholeQuery
        {
            get { return _wholeQuery; }
            set { _wholeQuery = value; }
        }

        public string DbName
        {
            get { return _dbName; }
            set { _dbName = value; }
        }

        public double TimeSpan
        {
            get { return _timeSpan; }
            set { _timeSpan = value; }
        }



        /// <summary>
        /// QueryStatDataCollection.ConvertGraphData uses this form to start a day record whose
        /// counters begin at 0.
        /// </summary>
        public QueryStatData(string queryID)
        {
            _queryID = queryID;
        }

        public QueryStatData(string queryID, string query)
            : this(queryID)
        {
            _query = query;
        }

        /// <summary>
        /// Each long counter is widened to double on assignment. WholeQuery stays null with this
        /// form.
        /// </summary>
        public QueryStatData(DateTime dt, string queryID, long executionCount, long totalWorkerTime, long totalPhysicalReads, long totalLogicalWrites, long totalLogicalReads, long totalElapsedTime, string query, string dbName)
            : this(queryID, query)
        {
            _dt = dt;
            _executionCount = executionCount;
            _totalWorkerTime = totalWorkerTime;
            _totalPhysicalReads = totalPhysicalReads;
            _totalLogicalWrites = totalLogicalWrites;
            _totalLogicalReads = totalLogicalReads;
            _totalElapsedTime = totalElapsedTime;
            _dbName = dbName;
        }

        /// <summary>
        /// Same as the ten-argument form, plus the full query text.
        /// </summary>
        public QueryStatData(DateTime dt, string queryID, long executionCount, long totalWorkerTime, long totalPhysicalReads, long totalLogicalWrites, long totalLogicalReads, long totalElapsedTime, string query, string whole_query, string dbName)
            : this(dt, queryID, executionCount, totalWorkerTime, totalPhysicalReads, totalLogicalWrites, totalLogicalReads, totalElapsedTime, query, dbName)
        {
            _wholeQuery = whole_query;
        }

        #endregion
    }
}
