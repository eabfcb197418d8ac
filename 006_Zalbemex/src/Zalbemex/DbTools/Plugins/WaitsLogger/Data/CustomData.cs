/*
 * Holds time-stamped readings of the shown custom counters in one DataTable and reshapes them for
 * graphs. Rows are made with NewRow and AddRow. CalculateCounters turns cumulative 'C' readings
 * and 'R' operands into differences between neighbouring rows, and RemoveEmptyPoints or
 * RemoveEmptyPointsAnalysis drop unusable rows. FilterData, FilterDataAnalysis and the two
 * ConvertGraphData methods pass rows through a caller-supplied time predicate and either keep
 * single readings, fold them into days, or average them by hour of day. Normalization rescales
 * scale groups whose maxima differ by powers of ten and keeps coefficients that GetNormalizeCoeff
 * reports; each reshaping step assigns a new table to _data, so every step works on the result of
 * the one before.
 */
namespace Zalbemex.DbTools.Plugins.WaitsLogger.Data
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using Zalbemex.DbTools.Plugin.Framework;
    using Zalbemex.DbTools.Plugins.WaitsLogger.AppSettings;
    using Zalbemex.DbTools.Plugins.WaitsLogger.Controls;

    /// <summary>
    /// This class is container for user data collected with custom counters.
    /// It also able to filter and normalize these data.
    /// </summary>
    internal class CustomData
    {
        #region Private Fields
        /// <summary>
        /// Key is counter's scale goup, Value is max value of the group.
        /// </summary>
        private Dictionary<string, double> _maxValues;
        /// <summary>
        /// Key is counter's scale goup.
        /// </summary>
        private Dictionary<string, int> _normalizeCoeff;
        #endregion

        #region Constructors

        /// <summary>
        /// Backs Clone. DataTable.Copy duplicates both schema and rows, and the new dictionary
        /// holds the same CustomCounter objects. _maxValues and _normalizeCoeff are not carried
        /// over, so GetNormalizeCoeff on the copy returns 1 until Normalization runs on it.
        /// </summary>
        private CustomData(CustomData customData)
        {
            _data = customData._data.Copy();
            _counters = new Dictionary<int, CustomCounter>(customData.Counters);
        }

        /// <summary>
        /// Create class instance and load previously collected data
        /// </summary>
        /// <param name="plugin">Instance of plugin with all services and datasource.</param>
        public CustomData(Plugin plugin)
            : this(new CustomCounterList(plugin).Counters.ToArray())
        {
        }

        /// <summary>
        /// Create class instance and load previously collected data.
        /// </summary>
        /// <param name="counters">Counters whose data are loaded.</param>
        public CustomData(CustomCounter[] counters)
        {
            // Column layout every other method relies on: "DT" first, then a double column named
            // by the Id of each shown counter. Type 'R' counters get two more columns with
            // suffixes "_1" and "_2", holding the two operands of the ratio that is later stored
            // in the main column.
            _data = new DataTable();
            _data.Columns.Add("DT", typeof(DateTime));
            _counters = new Dictionary<int, CustomCounter>();
            foreach (CustomCounter counter in counters)
            {
                // Counters with IsShowGraph false get neither a column nor a dictionary entry, so
                // all later steps ignore them.
                if (counter.IsShowGraph)
                {
                    _counters[counter.Id] = counter;
                    // Ids must be distinct. A second counter with the same Id would overwrite its
                    // dictionary entry, but adding a column with the same name throws
                    // DuplicateNameException.
                    _data.Columns.Add(counter.Id.ToString(), typeof(double));
                    if (counter.Type == 'R')
                    {
                        _data.Columns.Add(counter.Id.ToString() + "_1", typeof(double));
                        _data.Columns.Add(counter.Id.ToString() + "_2", typeof(double));
                    }
                }
            }
        }

        /// <summary>
        /// Clone waits log data.
        /// </summary>
        /// <returns>Clone instance of WaitsLogData</returns>
        public CustomData Clone()
        {
            return new CustomData(this);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Dictionary where key is counter id and value is instance of description of counter.
        /// </summary>
        public Dictionary<int, CustomCounter> Counters
        {
            // The live dictionary is returned, so changes to it affect this instance.
            get { return _counters; }
        }

        /// <summary>
        /// DataTable that contains collected data.
        /// </summary>
        public DataView Data
        {
            // A new view is made over the current table on each call. Since the reshaping methods
            // assign a new table to _data, a view taken earlier keeps showing the old table.
            get { return new DataView(_data); }
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Create new row and set NaN to all counter fields.
        /// </summary>
        /// <returns>Created row</returns>
        public DataRow NewRow()
        {
            // "DT" is left as DBNull here, and the caller must set it, because later steps cast it
            // to DateTime. NaN rather than DBNull marks a missing counter value, so the double
            // casts elsewhere meet numbers in these columns.
            DataRow row = _data.NewRow();
            foreach (CustomCounter counter in this.Counters.Values)
            {
                row[counter.Id.ToString()] = double.NaN;
                if (counter.Type == 'R')
                {
                    row[counter.Id.ToString() + "_1"] = double.NaN;
                    row[counter.Id.ToString() + "_2"] = double.NaN;
                }
            }
            return row;
        }

        /// <summary>
        /// Add new row to data table.
        /// </summary>
        /// <param name="row">Row to add.</param>
        public void AddRow(DataRow row)
        {
            // The row must come from NewRow, since a DataRowCollection only accepts rows created
            // by its own table. Rows keep the order in which they are added, and the difference,
            // hourly and daily steps all read them in that order.
            _data.Rows.Add(row);
        }
        #endregion

        #region Internal Methods

        /// <summary>
        /// Convert data to view where for each counter we have difference between
        /// current and previous values. 
        /// </summary>
        /// <remarks>
        /// We can't to order data when we select it from database straight forward. 
        /// It is a reason why we have to sort data after retrieving.
        /// </remarks>
        internal void CalculateCounters()
        {
            // Walks backwards so that row i-1 still holds its raw value when row i is reduced to a
            // difference. Example with raw values 10, 15, 22: i = 2 gives 22 - 15 = 7, and i = 1
            // gives 15 - 10 = 5. Once row 0 is dropped the table holds 5 and 7. Row 0 is never a
            // target because it has no predecessor.
            for (int i = _data.Rows.Count - 1; i > 0; --i)
            {
                foreach (CustomCounter counter in this.Counters.Values)
                {
                    string columnName;

                    // Only 'C' main columns and the two operand columns of 'R' counters are
                    // differenced; other types keep their values as read.
                    if (counter.Type == 'C')
                    {
                        columnName = counter.Id.ToString();
                        // A false result means row i was removed. Leaving the foreach skips its
                        // remaining counters, columns already differenced in it go with the row,
                        // and the loop continues with row i-1.
                        if (!CalculateCounters_Difference(i, columnName))
                            break;
                    }
                    if (counter.Type == 'R')
                    {
                        columnName = counter.Id.ToString() + "_1";
                        if (!CalculateCounters_Difference(i, columnName))
                            break;
                        columnName = counter.Id.ToString() + "_2";
                        if (!CalculateCounters_Difference(i, columnName))
                            break;
                    }
                }

            }

            // Remove zero row
            if (_data.Rows.Count > 0)
                _data.Rows.RemoveAt(0);
        }

        /// <summary>
        /// Calculate difference between current and previous values of row counter i.
        /// </summary>
        /// <param name="i">Row number</param>
        /// <param name="colId">Column name</param>
        /// <returns>true if calculating is OK, false if error is occured.</returns>
        private bool CalculateCounters_Difference(int i, string colId)
        {
            // Both cells are cast to double, so they must hold numbers; NewRow fills them with
            // NaN.
            double prevValue = (double)_data.Rows[i - 1][colId];
            double currentValue = (double)_data.Rows[i][colId];
            // A missing value on either side yields no difference. The last remaining row gets 0
            // and any other row NaN; the check uses the current row count, which shrinks as rows
            // are removed.
            if (double.IsNaN(prevValue) || double.IsNaN(currentValue))
            {
                if (i == _data.Rows.Count - 1)
                    _data.Rows[i][colId] = 0d;
                else
                    _data.Rows[i][colId] = double.NaN;
                return true;
            }
            currentValue -= prevValue;
            // A negative difference means the later reading is below the earlier one, and the
            // whole row is dropped instead of storing it. Example: 40 followed by 3 gives -37, so
            // row i is removed.
            if (currentValue < 0)
            {
                // Removing row i does not disturb the backward loop in CalculateCounters, because
                // only lower indices are visited afterwards.
                _data.Rows.RemoveAt(i);
                return false;
            }
            _data.Rows[i][colId] = currentValue;
            return true;
        }


        /// <summary>
        /// Delete empty rows.
        /// </summary>
        internal void RemoveEmptyPoints()
        {
            // Backward loop so that RemoveAt does not shift rows still to be checked. A row
            // survives when at least one counter's main column is a number. Only main columns are
            // checked, so "_1"/"_2" operands and the deadlock column do not count. With no
            // counters at all, every row is removed.
            for (int j = _data.Rows.Count - 1; j >= 0; --j)
            {
                bool isRemove = true;
                foreach (CustomCounter counter in this.Counters.Values)
                {
                    if (!double.IsNaN((double)_data.Rows[j][counter.Id.ToString()]))
                    {
                        isRemove = false;
                        break;
                    }
                }
                if (isRemove)
                    _data.Rows.RemoveAt(j);
            }
        }

        /// <summary>
        /// Keeps only rows where every counter's main column is a number and, when min is not NaN,
        /// the value of counterId lies within min..max inclusive. Example with min 5 and max 10:
        /// values 5 and 10 stay, 12 goes. With min NaN the range check is skipped. A NaN max with a
        /// numeric min tests only the lower bound. counterId must name an existing column.
        /// </summary>
        internal void RemoveEmptyPointsAnalysis(int counterId, double min, double max)
        {
            for (int j = _data.Rows.Count - 1; j >= 0; --j)
            {
                bool isRemove = false;
                foreach (CustomCounter counter in this.Counters.Values)
                {
                    if (double.IsNaN((double)_data.Rows[j][counter.Id.ToString()]))
                    {
                        isRemove = true;
                        break;
                    }
                }
                DataRow dataRow = _data.Rows[j];
                double d = (double)dataRow[counterId.ToString()];
                if (isRemove || (!double.IsNaN(min) && (d < min || d > max)))
                    _data.Rows.RemoveAt(j);
            }
        }

        /// <summary>
        /// Add deadlocks
        /// </summary>
        /// <param name="deadlocks">List with deadlocks time</param>
        internal void AddDeadLocks(List<DateTime> deadlocks)
        {
            // The column can be added only once per table; a second call throws
            // DuplicateNameException. Existing rows get DBNull in it.
            _data.Columns.Add("deadlock", typeof(int));
            foreach (DateTime dt in deadlocks)
            {
                // Each deadlock becomes its own row, with all counters NaN and the marker value
                // 100. It is appended after the existing rows rather than placed by time. Because
                // its counters are NaN, RemoveEmptyPoints would delete such rows if it ran
                // afterwards.
                DataRow dr = NewRow();
                dr["DT"] = dt;
                dr["deadlock"] = 100;
                AddRow(dr);
            }
        }

        /// <summary>
        /// Averages the filtered, normalized data into 24 hour-of-day buckets. The date of each
        /// source row is ignored, so readings from different days at the same hour fall together.
        /// </summary>
        internal void ConvertGraphDataByHour(Page3_GridViewCtrl.IsFilterOKDelegate IsFilterOK)
        {
            FilterData(Page3_GridViewCtrl.GraphType.gtHours, IsFilterOK);
            // Normalization runs before averaging, so the coefficients GetNormalizeCoeff reports
            // also describe the averaged values: scaling every row by a constant and then
            // averaging equals averaging first.
            Normalization(0);
            // Clone copies only the schema, so column order and types match _data and names can be
            // shared.
            DataTable result = _data.Clone();
            int[] reccounter = new int[24];

            // Today's date plus the hour serve only as bucket labels.
            DateTime now = DateTime.Now.Date;
            for (int j = 0; j < 24; ++j)
            {
                DataRow row = result.NewRow();
                row["DT"] = now.AddHours(j);
                // Starts at 1 to skip "DT". The int 0 is converted to each column's type, so
                // double columns hold 0.0 and an int column such as "deadlock" holds 0.
                for (int i = 1; i < row.Table.Columns.Count; ++i)
                {
                    row[i] = 0;
                }
                result.Rows.Add(row);
                reccounter[j] = 0;
            }

            // Every source row counts toward its hour even when some of its values are NaN. NaN
            // values are skipped in the sum but not in the count. Example: hour 14 with values 4,
            // NaN and 8 gives (4 + 8) / 3 = 4. Only main columns are summed, so "_1"/"_2" stay 0.
            foreach (DataRow rowSource in _data.Rows)
            {
                int hour = ((DateTime)rowSource["DT"]).Hour;
                reccounter[hour]++;
                DataRow newrow = result.Rows[hour];
                foreach (CustomCounter counter in this.Counters.Values)
                {
                    string colName = counter.Id.ToString();
                    double d = (double)rowSource[colName];
                    if (!double.IsNaN(d))
                        newrow[colName] = (double)newrow[colName] + d;
                }
            }

            for (int j = 0; j < 24; ++j)
            {
                // Hours without source rows keep the zeros set above, and skipping them avoids
                // dividing by zero.
                if (reccounter[j] == 0)
                    continue;

                DataRow row = result.Rows[j];

                for (int i = 0; i < row.Table.Columns.Count; ++i)
                {
                    // The is double test leaves "DT" and the int deadlock column unchanged. All
                    // double columns, including the "_1"/"_2" zeros, are divided.
                    if (row[i] is double)
                        row[i] = (double)row[i] / reccounter[j];
                }
            }
            // The source rows are discarded; later calls work on the 24 hour rows.
            _data = result;
        }

        /// <summary>
        /// Filter and normalize data for plain view.
        /// </summary>
        /// <param name="IsFilterOK">Filter function.</param>
        internal void ConvertGraphDataPlainView(Page3_GridViewCtrl.IsFilterOKDelegate IsFilterOK)
        {
            // Same first two steps as ConvertGraphDataByHour but without grouping by hour, leaving
            // one row per accepted reading.
            FilterData(Page3_GridViewCtrl.GraphType.gtHours, IsFilterOK);
            Normalization(0);
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Filter data.
        /// </summary>
        /// <param name="graphType"> Graph type.</param>
        /// <param name="IsFilterOK">Filter function.</param>
        internal void FilterData(Page3_GridViewCtrl.GraphType graphType, Page3_GridViewCtrl.IsFilterOKDelegate IsFilterOK)
        {
            // Both branches fill a new table with the same schema and finally replace _data with
            // it. The hour branch keeps single readings, and the other branch folds them into one
            // row per day.
            DataTable result = _data.Clone();
            DateTime prevTime = DateTime.MinValue;
            if (graphType == Page3_GridViewCtrl.GraphType.gtHours)
            {
                foreach (DataRow row in _data.Rows)
                {
                    DateTime newTime = (DateTime)row["DT"];

                    // The second argument is true for single readings; the daily branch passes
                    // false when it checks a whole day.
                    if (IsFilterOK(newTime, true))
                    {
                        // Turns each value into a rate per hour using the gap since the previous
                        // source row. Example: a 900-second gap gives 3600 / 900 = 4, so 5 becomes
                        // 20. prevTime is updated for every source row, accepted or not, so the
                        // gap is always measured against the row just before. Two rows with the
                        // same time give a zero gap, and the division yields positive infinity.
                        if (WaitsLoggerSettings.Default.NormalizeToHour && prevTime != DateTime.MinValue)
                        {
                            double normalizeMultiplyer = 3600 / (newTime - prevTime).TotalSeconds;
                            // The first accepted row had no gap of its own when it was the first
                            // source row. It is scaled with the multiplier of the second row when
                            // that row arrives.
                            if (result.Rows.Count == 1 && (DateTime)result.Rows[0]["DT"] == (DateTime)_data.Rows[0]["DT"])
                            {
                                // Scaling covers 'A' and 'C' main columns and both 'R' operand
                                // columns. 'B' and any other type, such as 'N', keep their values.
                                foreach (CustomCounter c in this.Counters.Values)
                                {
                                    int colNum = result.Columns.IndexOf(c.Id.ToString());
                                    switch (c.Type)
                                    {
                                        case 'A':
                                        case 'C':
                                            result.Rows[0][colNum] = (double)result.Rows[0][colNum] * normalizeMultiplyer;
                                            break;
                                        case 'R':
                                            result.Rows[0][c.Id.ToString() + "_1"] = (double)result.Rows[0][c.Id.ToString() + "_1"] * normalizeMultiplyer;
                                            result.Rows[0][c.Id.ToString() + "_2"] = (double)result.Rows[0][c.Id.ToString() + "_2"] * normalizeMultiplyer;
                                            break;
                                        case 'B':
                                            break;
                                    }
                                }
                            }

                            // Writes into the source row of _data itself before its values are
                            // copied into result.
                            foreach (CustomCounter c in this.Counters.Values)
                            {
                                int colNum = result.Columns.IndexOf(c.Id.ToString());
                                switch (c.Type)
                                {
                                    case 'A':
                                    case 'C':
                                        row[colNum] = (double)row[colNum] * normalizeMultiplyer;
                                        break;
                                    case 'R':
                                        row[c.Id.ToString() + "_1"] = (double)row[c.Id.ToString() + "_1"] * normalizeMultiplyer;
                                        row[c.Id.ToString() + "_2"] = (double)row[c.Id.ToString() + "_2"] * normalizeMultiplyer;
                                        break;
                                    case 'B':
                                        break;
                                }
                            }
                        }
                        // The ratio is formed after scaling, and both operands share one
                        // multiplier, so the ratio itself is unchanged. Example: "_1" 30 and "_2"
                        // 10 give 3. A "_2" of 0, below 0 or NaN gives NaN.
                        foreach (CustomCounter c in this.Counters.Values)
                        {
                            if (c.Type == 'R')
                            {
                                if ((double)row[c.Id.ToString() + "_2"] > 0)
                                    row[c.Id.ToString()] = (double)row[c.Id.ToString() + "_1"] / (double)row[c.Id.ToString() + "_2"];
                                else
                                    row[c.Id.ToString()] = double.NaN;
                            }
                        }
                        // ItemArray copies the values into a new row of result, since a row cannot
                        // belong to two tables.
                        result.Rows.Add(row.ItemArray);
                    }

                    prevTime = newTime;
                }
            }
            else
            {
                // Daily branch, one result row per day. prevRow only shows that a row has been
                // seen, so the very first source row is never accumulated. dayRecordsCounter
                // counts the accepted rows of the current day and feeds the running mean.
                DataRow prevRow = null;
                DataRow dayWaits = null;
                int dayRecordsCounter = 0;
                DateTime prevDate = DateTime.MinValue.Date;
                foreach (DataRow row in _data.Rows)
                {
                    DateTime newTime = (DateTime)row["DT"];

                    // A day starts when a row is more than 24 hours past midnight of the current
                    // day's date. A row at exactly midnight of the next day is 24 hours away and
                    // still joins the current day, while one a minute later starts a new day. The
                    // initial prevDate makes the first row always start a day.
                    if ((newTime - prevDate).TotalHours > 24)
                    {
                        // new day
                        if (dayWaits != null && IsFilterOK((DateTime)dayWaits["DT"], false))
                            AddDayWaits(result, dayWaits);

                        // Created by result.NewRow so that AddDayWaits can add it to result. 'B'
                        // and unlisted types are not seeded and stay DBNull, as do the "_1"/"_2"
                        // columns.
                        dayWaits = result.NewRow();
                        dayWaits["DT"] = newTime.Date;
                        dayRecordsCounter = 0;

                        foreach (CustomCounter c in this.Counters.Values)
                        {
                            int colNum = result.Columns.IndexOf(c.Id.ToString());
                            switch (c.Type)
                            {
                                case 'A':
                                case 'C':
                                    dayWaits[colNum] = 0;
                                    break;
                                case 'N':
                                case 'R':
                                    // DailyCalculate 0 takes the minimum, so it is seeded with
                                    // double.MaxValue for any reading to replace; the other modes
                                    // start from 0.
                                    switch (c.DailyCalculate)
                                    {
                                        case 0: dayWaits[colNum] = double.MaxValue; break;
                                        case 1: dayWaits[colNum] = 0; break;
                                        case 2: dayWaits[colNum] = 0; break;
                                        default: dayWaits[colNum] = 0; break;
                                    }
                                    break;
                                case 'B':
                                    break;
                            }
                        }
                        prevDate = newTime.Date;

                    }

                    // The filter is applied to each reading here and to the day's date when the
                    // day is closed, so a day row is added only if that date passes too.
                    if (IsFilterOK(newTime, true) && prevRow != null)
                    {
                        foreach (CustomCounter c in this.Counters.Values)
                        {
                            int colNum = result.Columns.IndexOf(c.Id.ToString());
                            switch (c.Type)
                            {
                                // Only positive values are summed; NaN, zero and negative readings
                                // are skipped. colNum comes from result but indexes the source
                                // row, which works because result is a schema clone with the same
                                // column order.
                                case 'A':
                                case 'C':
                                    if ((double)row[c.Id.ToString()] > 0)
                                        dayWaits[colNum] = (double)dayWaits[colNum] + (double)row[colNum];
                                    break;
                                case 'N':
                                    // DailyCalculate picks the aggregate: 0 minimum, 1 mean, 2
                                    // maximum, any other value sum.
                                    switch (c.DailyCalculate)
                                    {
                                        case 0: dayWaits[colNum] = Math.Min((double)dayWaits[colNum], (double)row[colNum]); break;
                                        // Running mean over the accepted rows of the day. Example:
                                        // a mean of 4 after 2 rows and a new value 10 gives (4 * 2
                                        // + 10) / 3 = 6. The first accepted row of a day sets the
                                        // value directly.
                                        case 1:
                                            if (dayRecordsCounter == 0)
                                                dayWaits[colNum] = row[colNum];
                                            else
                                                dayWaits[colNum] = ((double)dayWaits[colNum] * dayRecordsCounter + (double)row[colNum]) / (dayRecordsCounter + 1);
                                            break;
                                        case 2: dayWaits[colNum] = Math.Max((double)dayWaits[colNum], (double)row[colNum]); break;
                                        default: dayWaits[colNum] = (double)dayWaits[colNum] + (double)row[colNum]; break;
                                    }
                                    break;
                                case 'R':
                                    // Readings whose operands are not both positive are skipped,
                                    // which also skips NaN. The ratio itself is aggregated, not
                                    // its operands.
                                    if ((double)row[c.Id.ToString() + "_1"] <= 0 || (double)row[c.Id.ToString() + "_2"] <= 0)
                                        break;
                                    double value = (double)row[c.Id.ToString() + "_1"] / (double)row[c.Id.ToString() + "_2"];
                                    switch (c.DailyCalculate)
                                    {
                                        case 0: dayWaits[colNum] = Math.Min((double)dayWaits[colNum], value); break;
                                        case 1:
                                            if (dayRecordsCounter == 0)
                                                dayWaits[colNum] = value;
                                            else
                                                dayWaits[colNum] = ((double)dayWaits[colNum] * dayRecordsCounter + value) / (dayRecordsCounter + 1);
                                            break;
                                        case 2: dayWaits[colNum] = Math.Max((double)dayWaits[colNum], value); break;
                                        default: dayWaits[colNum] = (double)dayWaits[colNum] + value; break;
                                    }
                                    break;
                                case 'B':
                                    break;
                            }
                        }
                        ++dayRecordsCounter;
                    }
                    prevRow = row;
                }

                // The last day has no later row to close it, so it is checked and added after the
                // loop.
                if (dayWaits != null && IsFilterOK((DateTime)dayWaits["DT"], false))
                    AddDayWaits(result, dayWaits);
            }
            _data = result;
        }

        /// <summary>
        /// Filter graph data for information page.
        /// </summary>
        /// <param name="page3Control">Control with filter.</param>
        internal void FilterDataAnalysis(Page3_GridViewCtrl page3Control)
        {
            // Same per-reading path as the hour branch of FilterData, but without hour scaling and
            // with the control's own IsFilterOK as filter. It also writes ratios into the source
            // rows before copying them.
            DataTable result = _data.Clone();
            DateTime prevTime = DateTime.MinValue;
            foreach (DataRow row in _data.Rows)
            {
                DateTime newTime = (DateTime)row["DT"];

                if (page3Control.IsFilterOK(newTime, true))
                {
                    foreach (CustomCounter c in this.Counters.Values)
                    {
                        if (c.Type == 'R')
                        {
                            if ((double)row[c.Id.ToString() + "_2"] > 0)
                                row[c.Id.ToString()] = (double)row[c.Id.ToString() + "_1"] / (double)row[c.Id.ToString() + "_2"];
                            else
                                row[c.Id.ToString()] = double.NaN;
                        }
                    }
                    result.Rows.Add(row.ItemArray);
                }

                prevTime = newTime;
            }
            _data = result;
        }

        /// <summary>
        /// A value still at double.MaxValue is a minimum seed that no reading lowered, so the day
        /// had no usable reading for that counter and it is shown as NaN. dayWaits must have been
        /// created by result, since Rows.Add accepts only rows of its own table.
        /// </summary>
        private void AddDayWaits(DataTable result, DataRow dayWaits)
        {
            for (int i = 0; i < dayWaits.Table.Columns.Count; ++i)
            {
                if (dayWaits[i] is double && (double)dayWaits[i] == double.MaxValue)
                    dayWaits[i] = double.NaN;
            }
            result.Rows.Add(dayWaits);
        }

        #endregion


        #region Normalization Methods

        /// <summary>
        /// Normalize data.
        /// </summary>
        /// <param name="compareWith">Counter Id for comparising.</param>
        /// <remarks>When we group data by hour we can compare how many resource allocated by queries very easily, 
        /// but from other side it can make not comparable resources userd at all.
        /// It is the reason why we applying Normalization procedure for data.
        /// </remarks>
        internal void Normalization(int compareWith)
        {
            // With compareWith > 0, each counter's main column is first divided by that counter's
            // value in the same row, so the base becomes 1 and the rest relative to it. Example:
            // base 4 and other 10 give 2.5. A row whose base is NaN or 0 is set to NaN for all
            // counters. "_1"/"_2" keep their values.
            if (compareWith > 0)
            {
                foreach (DataRow row in _data.Rows)
                {
                    double base1 = (double)row[compareWith.ToString()];
                    if (double.IsNaN(base1) || base1 == 0)
                    {
                        foreach (CustomCounter c in this.Counters.Values)
                        {
                            row[c.Id.ToString()] = double.NaN;
                        }
                    }
                    else
                    {
                        double normalizeMultiplyer = 1 / base1;
                        foreach (CustomCounter c in this.Counters.Values)
                        {
                            row[c.Id.ToString()] = (double)row[c.Id.ToString()] * normalizeMultiplyer;
                        }
                    }
                }
            }

            // With fewer than two counters no rescaling happens, and _normalizeCoeff keeps what an
            // earlier call stored, or null on a new instance, which is what GetNormalizeCoeff then
            // reports.
            if (this.Counters.Count < 2)
            {
                return;    // No need to Normalize one graph
            }

            // One maximum per scale group over all rows and all its counters. It starts at 0, NaN
            // is skipped, so a group with only negative values or no values ends at 0.
            _maxValues = new Dictionary<string, double>();
            foreach (CustomCounter c in this.Counters.Values)
            {
                _maxValues[GetScaleGroupID(c)] = 0;
            }
            foreach (DataRow row in _data.Rows)
            {
                foreach (CustomCounter c in this.Counters.Values)
                {
                    double value = (double)row[c.Id.ToString()];
                    if (!double.IsNaN(value))
                        _maxValues[GetScaleGroupID(c)] = Math.Max(_maxValues[GetScaleGroupID(c)], value);

                }
            }

            // minVal ends as the smallest positive group maximum, and validGroupCounter as the
            // number of groups with a positive maximum. With fewer than two such groups there is
            // nothing to compare.
            double minVal = double.MaxValue;
            int validGroupCounter = 0;
            foreach (double value in _maxValues.Values)
            {
                if (double.IsNaN(value) || value == 0)
                    continue;
                minVal = Math.Min(minVal, value);
                if (value > 0)
                    ++validGroupCounter;
            }
            if (validGroupCounter < 2)
                return;   // No need to normalize

            // With a base counter, scales are anchored to the maximum of its group rather than the
            // smallest one, so other groups may lie below the anchor as well as above it.
            if (compareWith > 0)
                minVal = _maxValues[GetScaleGroupID(this.Counters[compareWith])];

            // Each coefficient is ten to the whole part of the decimal log of the ratio between a
            // group's maximum and minVal. Example: maximum 2500 against 3 gives log10(833.3) =
            // 2.92, so 100, and values are divided by 100. A group below the anchor, 0.002 against
            // 1, gives log10(500) = 2.7, so -100, and values are multiplied by 100. Ratios under
            // 10 either way, and groups whose maximum is 0 or NaN, keep 1.
            _normalizeCoeff = new Dictionary<string, int>();
            foreach (CustomCounter c in this.Counters.Values)
            {
                string sg = GetScaleGroupID(c);
                if (double.IsNaN(_maxValues[sg]) || _maxValues[sg] == 0)
                    _normalizeCoeff[sg] = 1;
                else
                {
                    double d = Math.Log10(_maxValues[sg] / minVal);
                    if (d < 1)
                    {
                        d = Math.Log10(minVal / _maxValues[sg]);
                        if (d < 1)
                            _normalizeCoeff[sg] = 1;
                        else
                            _normalizeCoeff[sg] = -(int)(Math.Pow(10, (int)(d)));
                    }
                    else
                        _normalizeCoeff[sg] = (int)Math.Pow(10, (int)(d));
                }
            }

            // All counters of a group share its coefficient; only main columns are rescaled.
            foreach (CustomCounter c in this.Counters.Values)
            {
                int coeff = _normalizeCoeff[GetScaleGroupID(c)];
                if (coeff == 1)
                    continue;
                int colNum = _data.Columns.IndexOf(c.Id.ToString());
                foreach (DataRow row in _data.Rows)
                {
                    if (coeff > 0)
                        row[colNum] = (double)row[colNum] / coeff;
                    else
                        row[colNum] = (double)row[colNum] * -coeff;
                }
            }
        }

        /// <summary>
        /// Get normalize coefficient.
        /// </summary>
        /// <param name="counterId">Id.</param>
        /// <returns>Coefficient.</returns>
        public int GetNormalizeCoeff(int counterId)
        {
            // Returns 1 when no coefficients exist, the counter is not shown, or its group has no
            // entry. A positive value means the shown values were divided by it, a negative one
            // that they were multiplied by its absolute value.
            if (_normalizeCoeff == null || !this.Counters.ContainsKey(counterId) ||
                !_normalizeCoeff.ContainsKey(GetScaleGroupID(this.Counters[counterId])))
                return 1;

            return _normalizeCoeff[GetScaleGroupID(this.Counters[counterId])];
        }

        #endregion

        // **********************************************************************
        // **********************************************************************
        // **********************************************************************
        #region Private methods
        private string GetScaleGroupID(CustomCounter counter)
        {
            // ScaleGroup is the "S" entry of the counter's Flags. Counters with the same entry
            // share one maximum and one coefficient in Normalization, while a counter without one
            // forms its own group keyed by its Id.
            if (counter.ScaleGroup != string.Empty)
                return counter.ScaleGroup;

            return "CounterID" + counter.Id.ToString();
        }
        #endregion

        // **********************************************************************
        // **********************************************************************
        // **********************************************************************
        #region Private Variables
        /// <summary>
        /// Dictionary where key is counter id and value is instance of description of counter.
        /// </summary>
        private Dictionary<int, CustomCounter> _counters;
        /// <summary>
        /// DataTable that contains collected data.
        /// </summary>
        protected DataTable _data;
        #endregion

    }
}
