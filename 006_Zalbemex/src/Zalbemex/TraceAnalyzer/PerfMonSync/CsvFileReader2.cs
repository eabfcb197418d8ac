/*
 * Reads a comma-separated performance log one line at a time in the style of a data reader. Open
 * loads the header line into a one-column schema table of names, each Read splits the next line
 * into trimmed string values, and the Get methods return fields of that current line by index.
 * GetDateTime parses timestamps with a pattern that the DateTimeFormatRequired event can replace,
 * and keeps time-only state from row to row. Open must run before Read, and Close resets the
 * schema so the reader can be opened again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.Common;
using System.Data;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Zalbemex.TraceAnalyzer.Common;


namespace Zalbemex.TraceAnalyzer.PerfMonSync
{
    internal class CsvFileReader2
    {
        /// <summary>
        /// Starts with no columns; Close, which Open calls first, adds the single ColumnName column
        /// that header names are stored in.
        /// </summary>
        private DataTable _schemaTable = new DataTable();
        private FileStream _fs;
        private StreamReader _reader;
        private List<string> _currentLineValues = new List<string>();
        private string _currentLine;
        private string _fileName = string.Empty;
        public CsvFileReader2()
        {
        }

        private string _dtPattern = string.Empty;
        public void Open(string fileName, string dtPattern)
        {
            // Close drops any earlier file and rebuilds the empty schema, which must have its
            // column before the header rows below are added.
            Close();
            _fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            _reader = new StreamReader(_fs, Encoding.Default);

            //Line #1 has column names
            string s = (_reader.ReadLine() ?? string.Empty).Trim();
            //Set the schema for reading values by DB functions (schema is similar to DataReader.GetSchemaTable() result
            StringBuilder sb = new StringBuilder();
            // Commas inside quotes (decimal commas of PerfMon logs) do not split.
            foreach (string c in SplitLine(s))
            {
                // Each header cell becomes one schema row, and its position is the field index
                // used by GetString, GetDateTime and GetOrdinal.
                _schemaTable.Rows.Add(new object[] { c.Trim().Trim('"') });
            }

            _fileName = fileName;
            _dtPattern = dtPattern;
        }
        public bool Read()
        {
            _currentLine = _reader.ReadLine();
            // ReadLine gives null at end of file; an empty line also ends reading, so rows after a
            // blank line are not returned.
            if (string.IsNullOrEmpty(_currentLine)) return false;

            _currentLineValues.Clear();
            foreach (string c in SplitLine(_currentLine))
            {
                _currentLineValues.Add(c.Trim().Trim('"').Trim());
            }
            // A line with more or fewer fields than the header is rejected rather than read with
            // shifted values.
            if (_currentLineValues.Count != _schemaTable.Rows.Count)
            {
                throw new InvalidDataException("Number of row values differs from number of columns defined in the LOG file.");
            }
            return true;
            
        }
        /// <summary>
        /// Splits a line on the commas that are not inside double quotes.
        /// </summary>
        private static List<string> SplitLine(string line)
        {
            List<string> result = new List<string>();
            bool inQuotes = false;
            int start = 0;
            // Each double quote flips the quoted state, so a,"1,5",b splits into a, "1,5" and b;
            // the quotes stay in the pieces for callers to trim.
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] == '"')
                    inQuotes = !inQuotes;
                else if (line[i] == ',' && !inQuotes)
                {
                    result.Add(line.Substring(start, i - start));
                    start = i + 1;
                }
            }
            // The text after the last comma is always added, so an empty line gives one empty
            // value and a trailing comma gives an empty last value.
            result.Add(line.Substring(start));
            return result;
        }

        public string GetString(int index)
        {
            return _currentLineValues[index];
        }
        public object GetObject(int index)
        {
            return _currentLineValues[index];
        }
        DateTimeFormatInfo _fi = new DateTimeFormatInfo();
        public event TextEventHandler DateTimeFormatRequired;

        bool _onlyTime = false;
        public bool OnlyTime
        {
            get { return _onlyTime; }
        }

        /// <summary>
        /// Day offset for time-only values, kept together with _lastDT; Close resets neither, so
        /// both carry over if the reader is opened again.
        /// </summary>
        int _daysAdded = 0;
        public int DaysAdded
        {
            get { return _daysAdded; }
        }


        DateTime _lastDT;
        public DateTime GetDateTime(int index)
        {
            DateTime result = new DateTime();
            bool validDate = false;
            while (!validDate)
            {
                // With no pattern the value goes to DateTime.Parse under the current culture, and
                // a failure is swallowed so that the pattern request below handles it.
                if (_dtPattern.Length == 0)
                {
                    try
                    {
                        result = DateTime.Parse(_currentLineValues[index]);
                        validDate = true;
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // Time-only values carry no date, so each is shifted by the days counted so
                    // far; a time earlier than the last one is taken as a midnight rollover.
                    // Example: 11:59:58 PM followed by 12:00:03 AM adds one day. A pattern given
                    // by DateTimeFormatRequired is tried after the 12-hour time.
                    if (_onlyTime)
                    {
                        validDate = DateTime.TryParseExact(_currentLineValues[index], new string[] { "h:mm:ss tt", _dtPattern }, _fi, DateTimeStyles.AllowWhiteSpaces, out result);
                        if (validDate)
                        {
                            result = result.AddDays(DaysAdded);
                            if (result < _lastDT)
                            {
                                _daysAdded++;
                                result = result.AddDays(1);
                            }
                            _lastDT = result;
                        }
                    }
                    else
                    {
                        // The given pattern is tried first; if it fails but the value reads as a
                        // 12-hour time such as 1:05:09 PM, time-only mode is switched on for this
                        // and later rows.
                        validDate = DateTime.TryParseExact(_currentLineValues[index], _dtPattern, _fi, DateTimeStyles.AllowWhiteSpaces, out result);
                        if (!validDate)
                        {
                            validDate = DateTime.TryParseExact(_currentLineValues[index], "h:mm:ss tt", _fi, DateTimeStyles.AllowWhiteSpaces, out result);
                            if (validDate)
                            {
                                _onlyTime = true;
                                _lastDT = result;
                            }
                        }
                    }
                }
                if (!validDate)
                {
                    if (DateTimeFormatRequired != null)
                    {
                        // The handler receives the current pattern and the failing value joined by
                        // a bar, and its Message becomes the new pattern for the loop to retry the
                        // same value. Cancel, or a missing handler, ends the loop with an
                        // exception.
                        TextEventArgs e = new TextEventArgs(_dtPattern + "|" + _currentLineValues[index]);
                        DateTimeFormatRequired(this, e);
                        if (e.Cancel) throw new ApplicationException("");
                        _dtPattern = e.Message;
                    }
                    else
                    {
                        throw new ApplicationException("");
                    }
                }
            }
            return result;
        }
        public DataTable GetSchemaTable()
        {
            return _schemaTable;
        }
        public int GetOrdinal(string columnName)
        {
            // Linear, case-sensitive search over trimmed header names; when names repeat, the
            // first match wins.
            for (int i = 0; i < _schemaTable.Rows.Count; i++)
            {
                //is column found
                if (_schemaTable.Rows[i][0].ToString().Trim() == columnName)
                {
                    return i;
                }
            }
            //if not found - return minus one
            return -1;
        }
        public void Close()
        {
            if (_reader != null)
            {
                // Closing the StreamReader also closes the FileStream it wraps, so the stream
                // field is only cleared.
                _reader.Close();
                _reader = null;
                _fs = null;
            }
            _currentLine = string.Empty;
            _currentLineValues.Clear();
            _schemaTable.Clear();
            _schemaTable.Columns.Clear();
            _schemaTable.Columns.Add("ColumnName");
        }
        public int FieldCount
        {
            get { return _schemaTable.Rows.Count; }
        }
        public string FileName
        {
            get { return _fileName; }
        }


    }
}
