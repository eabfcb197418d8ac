/*
 * Holds sampled counter values in a table whose first column, DT, is the timestamp and whose other
 * columns are doubles, one per schema row after the first. Rows are added through NewRow and
 * AddRow. Normalization then rescales columns by powers of ten so that counters of very different
 * size share one scale. GetNormalizeCoeff reports the factor used for a column.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using Zalbemex.TraceAnalyzer.PerfMonSync;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Data
{
    public class PerfmonData
    {
        private Dictionary<int, double> _maxValues; //Dictionary: <column index, column max value>
        private Dictionary<int, long> _normalizeCoeff; //Dictionary: <column index, normalize coefficient>
        protected DataTable _data;
        public DataTable Data
        {
            get { return _data; }
        }
        /// <summary>
        /// Schema row 0 is skipped because DT takes its place, and each later row's first cell
        /// names a counter column, so data column i matches schema row i.
        /// </summary>
        public PerfmonData(DataTable schemaTable)
        {
            _data = new DataTable();
            _data.Columns.Add("DT", typeof(DateTime));
            for (int i = 1; i < schemaTable.Rows.Count; i++)
            {
                DataRow row = schemaTable.Rows[i];
                _data.Columns.Add((string)row[0], typeof(double));
            }
        }
        public DataRow NewRow()
        {
            return _data.NewRow();
        }
        public void AddRow(DataRow row)
        {
            _data.Rows.Add(row);
        }
        internal void Normalization()
        {
            // With DT plus at most one counter there is nothing to compare, so the method returns
            // before any coefficients are built.
            if (_data.Columns.Count <= 2) return;
            //Find max value in each column
            //1st: filling dictionary maxValues by zero's
            _maxValues = new Dictionary<int, double>();
            for (int i = 1; i < _data.Columns.Count; i++)
            {
                // Starting at zero means a column holding only negative or NaN values keeps a
                // maximum of 0 and later gets coefficient 1.
                _maxValues[i] = 0;
            }
            //2nd: checking each value again
            foreach (DataRow row in _data.Rows)
            {
                for (int i = 1; i < _data.Columns.Count; i++)
                {
                    double v = (double)row[i];
                    if (!double.IsNaN(v))
                    {
                        _maxValues[i] = Math.Max(_maxValues[i], v);
                    }
                }
            }
            //Find min not zero value between all counters
            double minVal = double.MaxValue;
            int nonZeroCount = 0;
            foreach (double v in _maxValues.Values)
            {
                if (double.IsNaN(v)) continue;
                if (v == 0) continue;
                minVal = Math.Min(minVal, v);
                if (v > 0)//we don't take into account the negatives
                {
                    nonZeroCount++;
                }
            }
            // minVal is the smallest non-zero column maximum and is the reference the other
            // columns are scaled toward; with fewer than two such columns no coefficients are
            // created.
            if (nonZeroCount < 2) return;// we don't need the normalization
            //calc normalize coefficients
            _normalizeCoeff = new Dictionary<int, long>();
            for (int i = 1; i < _data.Columns.Count; i++)
            {
                if (double.IsNaN(_maxValues[i]) || _maxValues[i] == 0)
                {
                    _normalizeCoeff[i] = 1;
                    continue;
                }
                // Example: minVal 5 and a column maximum of 12000 give log10(2400) = 3.38,
                // truncated to 3, so the coefficient is 1000 and that column peaks at 12. A
                // maximum under ten times minVal gives coefficient 1.
                double v = Math.Log10(_maxValues[i] / minVal);
                if (v < 1)
                {
                    v = Math.Log10(minVal / _maxValues[i]);
                    if (v < 1)
                    {
                        _normalizeCoeff[i] = 1;
                    }
                    else
                    {
                        _normalizeCoeff[i] = -(long)Math.Pow(10, (int)v);
                    }
                }
                else
                {
                    _normalizeCoeff[i] = (long)Math.Pow(10, (int)v);
                }
            }

            //normalize
            for (int i = 1; i < _data.Columns.Count; i++)
            {
                // A positive coefficient divides every value in the column, a negative one
                // multiplies by its magnitude, and 1 leaves the column as it is.
                long coeff = _normalizeCoeff[i];
                if (coeff == 1) continue;
                foreach (DataRow row in _data.Rows)
                {
                    if (coeff > 0)
                    {
                        row[i] = (double)row[i] / coeff;
                    }
                    else
                    {
                        row[i] = (double)row[i] * -coeff;
                    }
                }
            }
        }
        public long GetNormalizeCoeff(int counterId)
        {
            // Returns 1, meaning unscaled, when no coefficients exist or the index has none, as
            // for column 0, DT.
            if (_normalizeCoeff == null || !_normalizeCoeff.ContainsKey(counterId)) return 1;
            return _normalizeCoeff[counterId];
        }
        public long GetNormalizeCoeff(string columnName)
        {
            int i = _data.Columns.IndexOf(columnName);
            if (i < 0) return 1;
            return GetNormalizeCoeff(i);
        }
    }
}
