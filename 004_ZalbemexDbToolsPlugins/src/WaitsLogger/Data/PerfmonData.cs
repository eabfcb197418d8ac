/*
 * Holds performance-counter samples in a DataTable with a DT column plus one double column per
 * schema row. Normalization, run after the rows are added, rescales each column by a power of ten
 * so columns of very different size share one axis, and records the factor per column index.
 * GetNormalizeCoeff returns that factor so callers such as the tooltip can restore the raw values.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Data
{
  public class PerfmonData
  {
    Dictionary<int, double> _maxValues;
    private Dictionary<int, long> _normalizeCoeff;

    protected DataTable _data;
    public DataTable Data
    {
      get { return _data; }
    }

    public PerfmonData(DataTable schemaTable)
    {
      _data = new DataTable();
      _data.Columns.Add("DT", typeof (DateTime));
      // Starts at 1, so schema row 0 gets no column; each column is named from the first field of
      // its row.
      for (int i = 1; i < schemaTable.Rows.Count; i++)
      {
        var row = schemaTable.Rows[i];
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
      // Scaling needs at least two value columns besides DT.
      if (_data.Columns.Count <= 2)
        return;
      _maxValues = new Dictionary<int, double>();
      for (int j = 1; j < _data.Columns.Count; j++)
      {
        _maxValues[j] = 0;
      }
      foreach (DataRow row in _data.Rows)
      {
        for (int j = 1; j < _data.Columns.Count; j++)
        {
          var d = (double) row[j];
          if (double.IsNaN(d))
            continue;
          _maxValues[j] = Math.Max(_maxValues[j], d);
        }
      }

      var minValue=double.MaxValue;
      int nonZeroCount=0;
      foreach (var d in _maxValues.Values)
      {
        if (double.IsNaN(d))
          continue;
        if (d != 0)
        {
          minValue = Math.Min(minValue, d);
          if (d > 0)
            nonZeroCount++;
        }
      }
      // With fewer than two positive maxima, nothing is scaled and _normalizeCoeff stays null, so
      // every coefficient reads as 1.
      if (nonZeroCount < 2)
        return;

      _normalizeCoeff = new Dictionary<int, long>();
      for (int j = 1; j < _data.Columns.Count; j++)
      {
        if (double.IsNaN(_maxValues[j]) || _maxValues[j] == 0)
        {
          _normalizeCoeff[j] = 1;
        }
        else
        {
          // The coefficient comes from the power of ten between this column's maximum and the
          // smallest maximum. For example, maxima of 500 and 2 give log10(250)=2.39, a coefficient
          // of 100 and a new maximum of 5; a ratio under 10 gives 1.
          var v = Math.Log10(_maxValues[j]/minValue);
          if (v < 1)
          {
            v = Math.Log10(minValue / _maxValues[j]);
            if (v < 1)
              _normalizeCoeff[j] = 1;
            else
              _normalizeCoeff[j] = -(long)Math.Pow(10, (int)v);
          }
          else
          {
            _normalizeCoeff[j] = (long)Math.Pow(10, (int)v);
          }
        }
      }
      // A positive coefficient divides the column; a negative one multiplies it by its absolute
      // value.
      for (int j = 1; j < _data.Columns.Count; j++)
      {
        var divider = _normalizeCoeff[j];
        if (divider != 1)
        {
          foreach (DataRow row in _data.Rows)
          {
            if (divider > 0)
              row[j] = (double)row[j] / divider;
            else 
              row[j] = (double)row[j] * (-divider);
          }
        }
      }
    }

    /// <summary>
    /// Returns 1 for an unknown index or when Normalization has not scaled anything.
    /// </summary>
    public long GetNormalizeCoeff(int counterId)
    {
      if (_normalizeCoeff == null || !_normalizeCoeff.ContainsKey(counterId))
        return 1;
      return _normalizeCoeff[counterId];
    }

    public long GetNormalizeCoeff(string columnName)
    {
      // A name that is not a column gives -1 and therefore a coefficient of 1.
      var id = _data.Columns.IndexOf(columnName);
      if (id < 0)
        return 1;
      return GetNormalizeCoeff(id);
    }
  }
}
