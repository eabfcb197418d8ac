/*
 * Stores periodic per-database counter samples in one DataTable and turns them into chart data.
 * The table has a DT column, a TimeSpan column and six double columns per database. Callers fill
 * rows through NewRow and AddRow. CalculateDifference then rewrites each sample as a per-second
 * rate against the row before it. ConvertGraphData keeps only the rows the page control accepts,
 * or folds them into daily averages, and then drops rows with no counter values. GetGraphData
 * pivots one counter kind into a table with one row per DT and one column per database, keeping
 * the MaxTop largest databases and an "Others" column.
 */
using System;
using System.Collections.Generic;

using System.Data;

using Zalbemex.DbTools.Plugins.WaitsLogger.Controls;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Data
{
    /// <summary>
    /// Each pass changes the instance in place. Running CalculateDifference a second time would
    /// take differences of values that are already rates, and FilterData replaces the whole table.
    /// </summary>
    internal class DatabasesData
    {
        #region Constants

        /// <summary>
        /// Name of the column into which GetGraphData sums every database outside the top list.
        /// </summary>
        public const string COLUMN_OTHERS = "Others";

        #endregion

        #region Properties

        /// <summary>
        /// This is the list passed to the constructor, kept by reference. Its order sets the column
        /// order and decides ties in GetTopDatabases.
        /// </summary>
        private List<string> _databases;
        /// <summary>
        /// Columns are DT, TimeSpan, then &lt;db&gt;_CPU, _PhReads, _PhWrites, _WaitReads,
        /// _WaitWrites and _WaitRW for each database. Every counter loop starts at index 2.
        /// </summary>
        private DataTable _data;

        public List<string> Databases
        {
            get { return _databases; }
        }

        public DataView Data
        {
            get
            {
                // Each call wraps the current table in a new view. After FilterData swaps the
                // table, views returned earlier still show the old one.
                return new DataView(_data);
            }
        }

        /// <summary>
        /// Shared by all instances. GetGraphData uses it as the size of the top list, which is 10
        /// unless changed.
        /// </summary>
        private static int _maxTop = 10;

        public static int MaxTop
        {
            get { return _maxTop; }
            set { _maxTop = value; }
        }

        #endregion

        #region Constructors / Destructors

        public DatabasesData(List<string> databases)
        {
            _data = new DataTable();
            _data.Columns.Add("DT", typeof(DateTime));
            _data.Columns.Add("TimeSpan", typeof(double));

            _databases = databases;
            // A database listed twice would make Columns.Add throw, because its six column names
            // would repeat.
            foreach (string database in Databases)
            {
                _data.Columns.Add(database + "_CPU", typeof(double));
                _data.Columns.Add(database + "_PhReads", typeof(double));
                _data.Columns.Add(database + "_PhWrites", typeof(double));
                _data.Columns.Add(database + "_WaitReads", typeof(double));
                _data.Columns.Add(database + "_WaitWrites", typeof(double));
                _data.Columns.Add(database + "_WaitRW", typeof(double));
            }
        }

        #endregion

        #region Methods

        public DataRow NewRow()
        {
            DataRow row = _data.NewRow();

            // Counter cells start as NaN rather than DBNull, so the (double) casts in later passes
            // succeed and an unset counter reads as "no value". TimeSpan at index 1 stays empty
            // until CalculateDifference fills it.
            for (int i = 2; i < row.Table.Columns.Count; i++)
                row[i] = double.NaN;

            return row;
        }

        /// <summary>
        /// Rows are expected in ascending DT order. CalculateDifference treats neighbouring rows as
        /// consecutive samples, and GetGraphData's merge only scans forward.
        /// </summary>
        public void AddRow(DataRow row)
        {
            _data.Rows.Add(row);
        }

        /// <summary>
        /// Turns each counter into the change since the previous row divided by the seconds between
        /// the two rows. _CPU columns are the exception: they are divided as they stand.
        /// </summary>
        internal void CalculateDifference()
        {
            // Walking down from the last row keeps row i-1 raw while row i is computed. A forward
            // walk would subtract a value that had already been turned into a rate.
            for (int i = _data.Rows.Count - 1; i > 0; i--)
            {
                double timeSpan = ((DateTime)_data.Rows[i]["DT"] - (DateTime)_data.Rows[i - 1]["DT"]).TotalSeconds;
                // Two rows with the same DT would divide by zero, so one second is used instead.
                if (timeSpan == 0)
                    timeSpan = 1;
                // The interval is kept so that FilterData can weight each rate by the seconds it
                // covers.
                _data.Rows[i]["TimeSpan"] = timeSpan;

                // start at 2 = database columns
                for (int j = 2; j < _data.Columns.Count; j++)
                {
                    double prevValue = (double)_data.Rows[i - 1][j];
                    // Taking the previous value as 0 means a CPU value of 60 over a 30-second span
                    // becomes 60 / 30 = 2.
                    if (_data.Columns[j].ColumnName.EndsWith("_CPU"))
                        prevValue = 0;
                    double value = (double)_data.Rows[i][j];

                    // if no value for preceding time, show no point
                    if (double.IsNaN(prevValue) || double.IsNaN(value))
                    {
                        // The row that is currently last gets 0, while older rows get NaN.
                        // RemoveEmptyPoints can later drop older rows in which every counter
                        // stayed NaN.
                        if (i == _data.Rows.Count - 1)
                            _data.Rows[i][j] = 0.0;
                        else
                            _data.Rows[i][j] = double.NaN;
                    }
                    else
                    {
                        // Example: 100 at the previous row and 160 thirty seconds later give (160
                        // - 100) / 30 = 2 per second.
                        value = (value - prevValue) / timeSpan;        // caluclate current points
                        if (value < 0)  // invalid data, probably one point has been lost, i.e. sqlserver restart
                        {
                            // The whole row is removed and break skips its remaining columns. The
                            // outer loop goes on with row i-1, which is compared with row i-2;
                            // both are still raw.
                            _data.Rows.RemoveAt(i);
                            break;
                        }

                        _data.Rows[i][j] = value;
                    }
                }
            }

            // Row 0 has no predecessor and still holds raw values, so it is removed. An empty
            // table is left as it is.
            if (_data.Rows.Count > 0)
                _data.Rows.RemoveAt(0);
        }

        /// <summary>
        /// Needs CalculateDifference first, because the day branch reads TimeSpan as a double. The
        /// result table clones the current schema and replaces _data.
        /// </summary>
        internal void FilterData(Page3_GridViewCtrl page3Control)
        {
            DataTable result = _data.Clone();

            if (page3Control.CurrentGraphType == Page3_GridViewCtrl.GraphType.gtHours)
            {
                foreach (DataRow row in _data.Rows)
                {
                    // ItemArray copies the values, because a DataRow cannot be added to a second
                    // table.
                    if (page3Control.IsFilterOK((DateTime)row["DT"], true))
                        result.Rows.Add(row.ItemArray);
                }
            }
            else
            {
                double secondsToday = 0;
                DataRow lastWaits = null;
                DataRow dayWaits = null;
                // Starting at DateTime.MinValue makes the first row always open a day.
                DateTime dayDate = DateTime.MinValue.Date;

                double waitsTimeSpan;
                int i;
                DateTime dt;
                foreach (DataRow row in _data.Rows)
                {
                    dt = (DateTime)row["DT"];
                    // A new day starts once a row is more than 24 hours past the current day's
                    // midnight. A row at exactly the next midnight still counts toward the current
                    // day. Days without any row produce no output row.
                    if ((dt - dayDate).TotalHours > 24)
                    {
                        // A finished day is kept only if the filter accepts its date, called with
                        // the second argument false.
                        if (dayWaits != null && page3Control.IsFilterOK((DateTime)dayWaits["DT"], false))
                            AddDayWaits(result, secondsToday, dayWaits);

                        dayWaits = result.NewRow();
                        dayWaits["DT"] = dt.Date;
                        // Counters start at 0 for summing. The day row's TimeSpan stays empty.
                        for (i = 2; i < dayWaits.Table.Columns.Count; i++)
                            dayWaits[i] = 0;
                        dayDate = dt.Date;
                        secondsToday = 0;
                    }

                    // lastWaits is null only for the very first row of the table, so only that row
                    // is skipped, across all days.
                    if (page3Control.IsFilterOK(dt, true) && lastWaits != null)
                    {
                        waitsTimeSpan = (double)row["TimeSpan"];
                        secondsToday += waitsTimeSpan;
                        for (i = 2; i < dayWaits.Table.Columns.Count; i++)
                        {
                            // Each rate is multiplied by its seconds to get a count. Only positive
                            // rates are summed, so NaN and zero cells add nothing, but their
                            // seconds still go into secondsToday and lower the average.
                            if ((double)row[i] > 0)
                                dayWaits[i] = (double)dayWaits[i] + (double)row[i] * waitsTimeSpan;
                        }
                    }

                    lastWaits = row;
                }

                // No later row triggers a flush for the last open day, so it is added here.
                if (dayWaits != null && page3Control.IsFilterOK((DateTime)dayWaits["DT"], false))
                    AddDayWaits(result, secondsToday, dayWaits);
            }


            _data = result;
        }

        /// <summary>
        /// Divides each day's summed counts by that day's accepted seconds to get an average rate.
        /// Example: 2/s over 30 s plus 4/s over 10 s sum to 100, and 100 / 40 = 2.5/s. With zero
        /// seconds the zeros stay.
        /// </summary>
        private void AddDayWaits(DataTable result, double secondsToday, DataRow dayWaits)
        {
            // seconds -> /s
            if (secondsToday > 0)
            {
                for (int i = 2; i < dayWaits.Table.Columns.Count; i++)
                    dayWaits[i] = (double)dayWaits[i] / secondsToday;
            }

            result.Rows.Add(dayWaits);
        }

        /// <summary>
        /// Removes rows in which every counter is NaN. Day rows from FilterData always hold
        /// numbers, so in day mode no row is removed.
        /// </summary>
        internal void RemoveEmptyPoints()
        {
            // Walking backwards keeps the indexes of unvisited rows stable when a row is removed.
            for (int i = _data.Rows.Count - 1; i >= 0; i--)
            {
                bool isEmpty = true;
                for (int j = 2; j < _data.Columns.Count; j++)
                {
                    if (!double.IsNaN((double)_data.Rows[i][j]))
                    {
                        isEmpty = false;
                        break;
                    }
                }
                if (isEmpty)
                    _data.Rows.RemoveAt(i);
            }
        }

        internal void ConvertGraphData(Page3_GridViewCtrl page3Control)
        {
            FilterData(page3Control);
            RemoveEmptyPoints();
        }

        /// <summary>
        /// dataField is a column suffix with its underscore, such as "_CPU", because it is appended
        /// to each database name.
        /// </summary>
        internal DataView GetGraphData(string dataField)
        {
            DataTable result = new DataTable();
            result.Columns.Add("DT", typeof(DateTime));

            List<string> lDatabases = GetTopDatabases(dataField, MaxTop);
            foreach (string database in lDatabases)
            {
                result.Columns.Add(database, typeof(double));
            }
            // The Others column exists only when some database is left out of the top list: either
            // it ranked past MaxTop, or its total was NaN.
            if (lDatabases.Count < Databases.Count)
                result.Columns.Add(COLUMN_OTHERS, typeof(double));

            string columnName;
            int i;
            DataRow newRow;
            int j;
            double value;
            // Each database walks all sample rows. The first pass creates one result row per DT
            // with zeros in every column; later passes find those rows and only add to them.
            foreach (string database in Databases)
            {
                columnName = database;
                if (!lDatabases.Contains(columnName))
                    columnName = COLUMN_OTHERS;

                // add rows to DataTable and set values
                i = 0;
                // i only moves forward within one database, so the merge relies on _data being in
                // ascending DT order.
                for (int rowIndex = 0; rowIndex < _data.Rows.Count; rowIndex++)
                {
                    DataRow row = _data.Rows[rowIndex];

                    // add rows until last table row's DT is higher or equal to record's DT
                    while (i < result.Rows.Count && (DateTime)result.Rows[i]["DT"] < (DateTime)row["DT"])
                        i++;

                    // if datetime is different, add row

                    if (i >= result.Rows.Count)
                    {
                        newRow = result.NewRow();
                        newRow["DT"] = (DateTime)row["DT"];
                        result.Rows.Add(newRow);
                        // Zeros instead of DBNull let the (double) cast in the sum below work for
                        // columns not yet written.
                        for (j = 1; j < newRow.Table.Columns.Count; j++)
                            newRow[j] = 0;
                        i = result.Rows.Count - 1;
                    }
                    else if ((DateTime)result.Rows[i]["DT"] > (DateTime)row["DT"])
                    {
                        newRow = result.NewRow();
                        newRow["DT"] = (DateTime)row["DT"];
                        // Inserting at i keeps the result sorted by DT.
                        result.Rows.InsertAt(newRow, i);
                        for (j = 1; j < newRow.Table.Columns.Count; j++)
                            newRow[j] = 0;
                    }

                    value = (double)row[database + dataField];

                    // Adding lets several databases share the Others cell. A single NaN value
                    // makes the cell NaN.
                    result.Rows[i][columnName] = (double)result.Rows[i][columnName] + value;

                }


            }

            return new DataView(result);
        }

        /// <summary>
        /// Ranks databases by the sum of their dataField column over all rows, largest first, and
        /// keeps at most maxResults names.
        /// </summary>
        private List<string> GetTopDatabases(string dataField, int maxResults)
        {
            Dictionary<string, double> databaseToResultValue = new Dictionary<string, double>();

            foreach (string database in Databases)
            {
                databaseToResultValue[database] = 0;
            }

            foreach (DataRow row in _data.Rows)
            {
                foreach (string database in Databases)
                {
                    // One NaN cell makes a database's sum NaN, and such a database is left out of
                    // the ranking below.
                    databaseToResultValue[database] = databaseToResultValue[database] + (double)row[database + dataField];
                }
            }

            List<string> lTopList = new List<string>();

            double value;
            int i;
            foreach (string database in Databases)
            {
                value = databaseToResultValue[database];

                if (double.IsNaN(value))
                    continue;

                // Insertion sort: a database goes before the first entry whose total is less than
                // or equal to its own, so on a tie the later database comes first. Example: totals
                // A=5, B=9, C=5 give [A], then [B, A], then [B, C, A]. With maxResults 2, A goes
                // to Others.
                for (i = 0; i < lTopList.Count; i++)
                    if (databaseToResultValue[lTopList[i]] <= value)
                        break;

                // add database at end of list
                if (i >= lTopList.Count)
                    lTopList.Add(database);
                // insert database at proper position
                else
                    lTopList.Insert(i, database);
            }

            if (lTopList.Count > maxResults)
                lTopList.RemoveRange(maxResults, lTopList.Count - maxResults);

            return lTopList;
        }

        #endregion

    }
}
