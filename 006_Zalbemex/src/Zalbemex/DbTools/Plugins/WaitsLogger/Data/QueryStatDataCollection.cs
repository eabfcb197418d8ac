/*
 * Groups query statistics samples by query id and turns them into chart data. AddQueryStat appends
 * each sample to its id's list, and CalculateQueryStatData turns each list from cumulative totals
 * into per-second rates. ConvertGraphData can fold those rates into daily averages, and
 * GetGraphData pivots the metric chosen by the static CurrentColumn into a table with one row per
 * DT and a column per query, for the MaxTop queries. CurrentColumn and MaxTop are static, so one
 * setting applies to every instance. In cache-hit mode, queries are ranked by physical reads, no
 * "Others" column is built, and new cells start at 1.
 */
using System;
using System.Collections.Generic;

using System.Data;

using Zalbemex.DbTools.Plugins.WaitsLogger.Controls;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Data
{
    internal class QueryStatDataCollection
    {
        #region Constants

        /// <summary>
        /// Name of the column into which GetGraphData sums all queries outside the top list. It is
        /// not used in cache-hit mode.
        /// </summary>
        public const string COLUMN_OTHERS = "Others";

        #endregion

        #region Types
        public enum DataColumnNames
        {
            ExecutionCount,
            TotalWorkerTime,
            TotalPhysicalReads,
            TotalLogicalWrites,
            TotalLogicalReads,
            CacheHits,
            TotalElapsedTime,
            WaitTime
        }
        #endregion

        #region Nested Classes

        /// <summary>
        /// Pairs a metric with its display label. ToString returns the label, so anything that
        /// shows the object as a string shows the text.
        /// </summary>
        internal class DataColumnObject
        {
            private DataColumnNames _column;
            private string _text;

            public DataColumnNames Column
            {
                get { return _column; }
                set { _column = value; }
            }

            public string Text
            {
                get { return _text; }
                set { _text = value; }
            }

            public DataColumnObject(DataColumnNames column, string text)
            {
                _column = column;
                _text = text;
            }

            public override string ToString()
            {
                return Text;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Samples per query id, in the order they were added. CalculateQueryStatData treats
        /// neighbours as consecutive in time, so samples are expected in ascending DT order.
        /// ConvertGraphData replaces the whole map.
        /// </summary>
        private Dictionary<string, List<QueryStatData>> _queryToData = new Dictionary<string, List<QueryStatData>>();

        private static List<DataColumnObject> dataColumnList;

        private static DataColumnNames _currentColumn;
        private static int _maxTop;

        public static List<DataColumnObject> DataColumnList
        {
            get { return dataColumnList; }
        }

        public static DataColumnNames CurrentColumn
        {
            get { return _currentColumn; }
            set { _currentColumn = value; }
        }

        public static int MaxTop
        {
            get { return _maxTop; }
            set { _maxTop = value; }
        }

        #endregion

        /// <summary>
        /// Sets the defaults: TotalWorkerTime as the charted metric, a top list of 10, and one
        /// display entry for each of the eight metrics.
        /// </summary>
        static QueryStatDataCollection()
        {
            dataColumnList = new List<DataColumnObject>();
            _currentColumn = DataColumnNames.TotalWorkerTime;
            _maxTop = 10;
            dataColumnList.Add(new DataColumnObject(DataColumnNames.ExecutionCount, "Executions"));
            dataColumnList.Add(new DataColumnObject(DataColumnNames.TotalWorkerTime, "CPU"));
            dataColumnList.Add(new DataColumnObject(DataColumnNames.TotalPhysicalReads, "Physical reads"));
            dataColumnList.Add(new DataColumnObject(DataColumnNames.TotalLogicalWrites, "Logical writes"));
            dataColumnList.Add(new DataColumnObject(DataColumnNames.TotalLogicalReads, "Logical reads"));
            dataColumnList.Add(new DataColumnObject(DataColumnNames.CacheHits, "Cache hits"));
            dataColumnList.Add(new DataColumnObject(DataColumnNames.TotalElapsedTime, "Duration"));
            dataColumnList.Add(new DataColumnObject(DataColumnNames.WaitTime, "Wait time"));
        }

        /// <summary>
        /// retreives the first query stat record asscociated with a specified queryid
        /// </summary>
        public QueryStatData GetFirstQueryStatById(string id)
        {
            // Returns null for an unknown id. It also returns null for an id whose list is empty,
            // which happens when CalculateQueryStatData drops a query's only sample.
            if (!_queryToData.ContainsKey(id))
                return null;

            List<QueryStatData> statList = _queryToData[id];
            if (statList.Count == 0)
                return null;

            return statList[0];
        }

        public void AddQueryStat(QueryStatData queryStat)
        {
            List<QueryStatData> queryDataList;

            // first we have to get the list of query data items for a query
            if (_queryToData.ContainsKey(queryStat.QueryID))
                queryDataList = _queryToData[queryStat.QueryID];
            else
            {
                queryDataList = new List<QueryStatData>();
                _queryToData[queryStat.QueryID] = queryDataList;
            }

            // and add the query stat to the list of query data items
            queryDataList.Add(queryStat);
        }


        /// <summary>
        /// For each query, every sample after the first becomes (current - previous) / seconds
        /// between them, for all six counters, and then the first sample is dropped. Example:
        /// ExecutionCount 100, then 160 sixty seconds later, gives 1 execution per second.
        /// </summary>
        internal void CalculateQueryStatData()
        {
            int i;

            foreach (List<QueryStatData> queryDataList in _queryToData.Values)
            {
                // Walking from the end keeps sample i-1 raw while sample i is computed.
                for (i = queryDataList.Count - 1; i > 0; i--)
                {
                    queryDataList[i].TimeSpan = (queryDataList[i].DT - queryDataList[i - 1].DT).TotalSeconds;
                    // Equal timestamps would divide by zero, so one second is used instead.
                    if (queryDataList[i].TimeSpan == 0)
                        queryDataList[i].TimeSpan = 1;
                    queryDataList[i].ExecutionCount = (queryDataList[i].ExecutionCount - queryDataList[i - 1].ExecutionCount) / queryDataList[i].TimeSpan;
                    queryDataList[i].TotalElapsedTime = (queryDataList[i].TotalElapsedTime - queryDataList[i - 1].TotalElapsedTime) / queryDataList[i].TimeSpan;
                    queryDataList[i].TotalLogicalReads = (queryDataList[i].TotalLogicalReads - queryDataList[i - 1].TotalLogicalReads) / queryDataList[i].TimeSpan;
                    queryDataList[i].TotalLogicalWrites = (queryDataList[i].TotalLogicalWrites - queryDataList[i - 1].TotalLogicalWrites) / queryDataList[i].TimeSpan;
                    queryDataList[i].TotalPhysicalReads = (queryDataList[i].TotalPhysicalReads - queryDataList[i - 1].TotalPhysicalReads) / queryDataList[i].TimeSpan;
                    queryDataList[i].TotalWorkerTime = (queryDataList[i].TotalWorkerTime - queryDataList[i - 1].TotalWorkerTime) / queryDataList[i].TimeSpan;
                    // A negative rate for any counter removes the sample. The next step then
                    // compares sample i-1 with i-2, both still raw.
                    if (queryDataList[i].ExecutionCount < 0 || queryDataList[i].TotalElapsedTime < 0 || queryDataList[i].TotalLogicalReads < 0 || queryDataList[i].TotalLogicalWrites < 0 || queryDataList[i].TotalPhysicalReads < 0 || queryDataList[i].TotalWorkerTime < 0)
                        queryDataList.RemoveAt(i);
                }

                // The first sample has no predecessor and still holds raw totals, so it is
                // removed.
                if (queryDataList.Count > 0)
                    queryDataList.RemoveAt(0);
            }
        }

        internal DataView GetGraphData()
        {
            DataTable result = new DataTable();
            result.Columns.Add("DT", typeof(DateTime));

            List<string> lQueries = GetTopQueries(MaxTop);

            // GetTopQueries ranks cache-hit mode by physical reads, largest first. Reversing puts
            // the query with the fewest physical reads in the first column.
            if (CurrentColumn == DataColumnNames.CacheHits)
                lQueries.Reverse();


            foreach (string queryid in lQueries)
            {
                result.Columns.Add(queryid, typeof(double));
            }
            if (lQueries.Count < _queryToData.Keys.Count && CurrentColumn != DataColumnNames.CacheHits)
                result.Columns.Add(COLUMN_OTHERS, typeof(double));

            string columnName;
            List<QueryStatData> queryDataList;
            int i;
            DataRow newRow;
            int j;
            double value;

            // Queries outside the top list are summed into Others, or skipped entirely in
            // cache-hit mode.
            foreach (string queryid in _queryToData.Keys)
            {
                columnName = queryid;
                if (!lQueries.Contains(columnName))
                {
                    if (CurrentColumn == DataColumnNames.CacheHits)
                        continue;

                    columnName = COLUMN_OTHERS;
                }

                queryDataList = _queryToData[queryid];

                // add rows to DataTable and set values
                i = 0;
                // The first query walked creates rows for its DTs. Later queries with other DTs
                // insert or append rows so the table stays sorted by DT. i only moves forward, so
                // each query's samples must be in ascending DT order.
                foreach (QueryStatData queryStat in queryDataList)
                {
                    // add rows until last table row's DT is higher or equal to record's DT
                    while (i < result.Rows.Count && (DateTime)result.Rows[i]["DT"] < queryStat.DT)
                        i++;

                    // if datetime is different, add row
                    if (i >= result.Rows.Count)
                    {
                        newRow = result.NewRow();
                        newRow["DT"] = queryStat.DT;
                        result.Rows.Add(newRow);
                        for (j = 1; j < newRow.Table.Columns.Count; j++)
                            newRow[j] = CurrentColumn == DataColumnNames.CacheHits ? 1 : 0;
                        i = result.Rows.Count - 1;
                    }
                    else if ((DateTime)result.Rows[i]["DT"] > queryStat.DT)
                    {
                        newRow = result.NewRow();
                        newRow["DT"] = queryStat.DT;
                        result.Rows.InsertAt(newRow, i);
                        for (j = 1; j < newRow.Table.Columns.Count; j++)
                            newRow[j] = CurrentColumn == DataColumnNames.CacheHits ? 1 : 0;
                    }

                    value = GetValueForChart(queryStat);


                    // Adding rather than assigning lets several queries in "Others" at the same
                    // time sum into one cell. A cache hit ratio replaces the cell's initial 1.
                    result.Rows[i][columnName] = CurrentColumn == DataColumnNames.CacheHits ? value : (double)result.Rows[i][columnName] + value;
                }
            }


            return new DataView(result);
        }

        /// <summary>
        /// Sums each query's chart value over all its samples, or its physical reads in cache-hit
        /// mode. Returns up to maxResults ids, largest total first.
        /// </summary>
        private List<string> GetTopQueries(int maxResults)
        {
            Dictionary<string, double> queryToResultValue = new Dictionary<string, double>();

            List<QueryStatData> queryDataList;
            double value;
            List<string> lTopList;
            int i;
            foreach (string key in _queryToData.Keys)
            {
                queryToResultValue[key] = 0;
                queryDataList = _queryToData[key];
                foreach (QueryStatData queryStat in queryDataList)
                {
                    if (CurrentColumn == DataColumnNames.CacheHits)
                        value = queryStat.TotalPhysicalReads;
                    else
                        value = GetValueForChart(queryStat);

                    queryToResultValue[key] = queryToResultValue[key] + value;
                }
            }
            lTopList = new List<string>();
            foreach (string key in queryToResultValue.Keys)
            {
                value = queryToResultValue[key];

                // A query whose total is NaN is left out of the ranking.
                if (double.IsNaN(value))
                    continue;

                // A key goes before the first entry with a total less than or equal to its own, so
                // on a tie the key enumerated later comes first. Example: q1=5, q2=9, q3=5 give
                // [q1], then [q2, q1], then [q2, q3, q1]. With maxResults 2, q1 drops out.
                for (i = 0; i < lTopList.Count; i++)
                    if (queryToResultValue[lTopList[i]] <= value)
                        break;

                // add database at end of list
                if (i >= lTopList.Count)
                    lTopList.Add(key);
                // insert database at proper position
                else
                    lTopList.Insert(i, key);
            }
            if (lTopList.Count > maxResults)
                lTopList.RemoveRange(maxResults, lTopList.Count - maxResults);

            return lTopList;
        }

        /// <summary>
        /// Every one of the eight enum values has a case, so the exception is reached only by a
        /// value outside the enum.
        /// </summary>
        private double GetValueForChart(QueryStatData queryStat)
        {
            switch (CurrentColumn)
            {
                case DataColumnNames.ExecutionCount:
                    return queryStat.ExecutionCount;
                case DataColumnNames.TotalWorkerTime:
                    return queryStat.TotalWorkerTime;
                case DataColumnNames.TotalPhysicalReads:
                    return queryStat.TotalPhysicalReads;
                case DataColumnNames.TotalLogicalWrites:
                    return queryStat.TotalLogicalWrites;
                case DataColumnNames.TotalLogicalReads:
                    return queryStat.TotalLogicalReads;
                case DataColumnNames.CacheHits:
                    return queryStat.CacheHit;
                case DataColumnNames.TotalElapsedTime:
                    return queryStat.TotalElapsedTime;
                case DataColumnNames.WaitTime:
                    return queryStat.WaitTime;
                default:
                    throw new Exception("Not implemented.");
            }
        }

        /// <summary>
        /// In hour mode the samples are returned untouched, with no filtering. Otherwise each
        /// query's rates are folded into one record per accepted day, holding time-weighted
        /// per-second averages.
        /// </summary>
        public void ConvertGraphData(Page3_GridViewCtrl mainControl)
        {
            if (mainControl.CurrentGraphType == Page3_GridViewCtrl.GraphType.gtHours)
                return;

            Dictionary<string, List<QueryStatData>> result = new Dictionary<string, List<QueryStatData>>();

            List<QueryStatData> queryList;
            double secondsToday;
            QueryStatData lastQuery;
            QueryStatData dayQuery;
            DateTime dayDate;

            foreach (string queryID in _queryToData.Keys)
            {
                queryList = _queryToData[queryID];
                secondsToday = 0;
                lastQuery = null;
                dayQuery = null;
                dayDate = DateTime.MinValue.Date;

                foreach (QueryStatData query in queryList)
                {
                    // A new day starts once a sample is more than 24 hours past the current day's
                    // midnight. dayDate starts at DateTime.MinValue, so the first sample always
                    // opens a day.
                    if ((query.DT - dayDate).TotalHours > 24)
                    {
                        if (dayQuery != null && mainControl.IsFilterOK(dayQuery.DT, false))
                            AddDayDataQuery(result, secondsToday, dayQuery);

                        // The day record keeps the id and query text. Its DbName is empty, its DT
                        // is at midnight, and its counters and TimeSpan are 0.
                        dayQuery = new QueryStatData(query.QueryID);
                        dayQuery.DT = query.DT.Date;
                        dayQuery.DbName = string.Empty;
                        dayQuery.Query = query.Query;
                        dayQuery.WholeQuery = query.WholeQuery;
                        dayDate = query.DT.Date;
                        secondsToday = 0;
                    }

                    // lastQuery is reset for each query, so each query's first sample is skipped.
                    // Every accepted sample's seconds are counted, but only positive rates are
                    // multiplied by those seconds and summed.
                    if (mainControl.IsFilterOK(query.DT, true) && lastQuery != null)
                    {
                        secondsToday += query.TimeSpan;
                        if (query.ExecutionCount > 0)
                            dayQuery.ExecutionCount += query.ExecutionCount * query.TimeSpan;
                        if (query.TotalElapsedTime > 0)
                            dayQuery.TotalElapsedTime += query.TotalElapsedTime * query.TimeSpan;
                        if (query.TotalLogicalReads > 0)
                            dayQuery.TotalLogicalReads += query.TotalLogicalReads * query.TimeSpan;
                        if (query.TotalLogicalWrites > 0)
                            dayQuery.TotalLogicalWrites += query.TotalLogicalWrites * query.TimeSpan;
                        if (query.TotalPhysicalReads > 0)
                            dayQuery.TotalPhysicalReads += query.TotalPhysicalReads * query.TimeSpan;
                        if (query.TotalWorkerTime > 0)
                            dayQuery.TotalWorkerTime += query.TotalWorkerTime * query.TimeSpan;
                    }

                    lastQuery = query;
                }

                // No later sample triggers a flush for the last open day, so it is added here.
                if (dayQuery != null && mainControl.IsFilterOK(dayQuery.DT, false))
                    AddDayDataQuery(result, secondsToday, dayQuery);
            }

            // Queries whose days all fail the filter are missing from the new map.
            _queryToData = result;
        }

        /// <summary>
        /// Divides the day's sums by the accepted seconds to get average per-second rates. Example:
        /// 2/s over 30 s plus 4/s over 10 s sum to 100, and 100 / 40 = 2.5/s. With zero seconds the
        /// counters are left as they are. The record is then appended to its id's list in result.
        /// </summary>
        private void AddDayDataQuery(Dictionary<string, List<QueryStatData>> result, double secondsToday, QueryStatData dayQuery)
        {
            if (dayQuery == null)
                return;

            // seconds -> /s
            if (secondsToday > 0)
            {
                dayQuery.ExecutionCount = dayQuery.ExecutionCount / secondsToday;
                dayQuery.TotalElapsedTime = dayQuery.TotalElapsedTime / secondsToday;
                dayQuery.TotalLogicalReads = dayQuery.TotalLogicalReads / secondsToday;
                dayQuery.TotalLogicalWrites = dayQuery.TotalLogicalWrites / secondsToday;
                dayQuery.TotalPhysicalReads = dayQuery.TotalPhysicalReads / secondsToday;
                dayQuery.TotalWorkerTime = dayQuery.TotalWorkerTime / secondsToday;
            }

            // set current query statistic to result
            List<QueryStatData> dayQueryList;
            if (result.ContainsKey(dayQuery.QueryID))
                dayQueryList = result[dayQuery.QueryID];
            else
            {
                dayQueryList = new List<QueryStatData>();
                result[dayQuery.QueryID] = dayQueryList;
            }

            dayQueryList.Add(dayQuery);
        }
    }
}
