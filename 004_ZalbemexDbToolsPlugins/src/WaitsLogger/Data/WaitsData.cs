/*
 * One timed sample of wait figures, stored as doubles; the long constructor widens each value.
 * SmileHelper sums Writes, Reads, Locks and CPU over a list of these for its pie chart. Neither
 * constructor sets TimeSpan.
 */
using System;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Data
{
  class WaitsData
  {
    private DateTime _dt;
    public DateTime DT
    {
      get { return _dt; }
      set { _dt = value; }
    }

    private double _cpu;
    public double CPU
    {
      get { return _cpu; }
      set { _cpu = value; }
    }

    private double _locks;
    public double Locks
    {
      get { return _locks; }
      set { _locks = value; }
    }

    private double _reads;
    public double Reads
    {
      get { return _reads; }
      set { _reads = value; }
    }

    private double _writes;
    public double Writes
    {
      get { return _writes; }
      set { _writes = value; }
    }

    private double _network;
    public double Network
    {
      get { return _network; }
      set { _network = value; }
    }

    private double _lgReads;
    public double LgReads
    {
      get { return _lgReads; }
      set { _lgReads = value; }
    }

    private double _phReads;
    public double PhReads
    {
      get { return _phReads; }
      set { _phReads = value; }
    }

    private double _phWrites;
    public double PhWrites
    {
      get { return _phWrites; }
      set { _phWrites = value; }
    }

    private double _timeSpan;
    public double TimeSpan
    {
      get { return _timeSpan; }
      set { _timeSpan = value; }
    }

    /// <summary>
    /// The ratio of logical to physical reads, for example 900/100 = 9. It is NaN unless both
    /// values are positive.
    /// </summary>
    public double CacheHit
    {
      get { 
        if (PhReads > 0 && LgReads > 0)
          return LgReads/PhReads;
        return double.NaN;
      }
    }

    /// <summary>
    /// Reads per physical read; it returns 0 when PhReads is not positive.
    /// </summary>
    public virtual double SeekReads
    {
      get
      {
        if (PhReads > 0)
          return Reads/PhReads;
        return 0;
      }
    }

    /// <summary>
    /// Writes per physical write; it returns 0 when PhWrites is not positive.
    /// </summary>
    public virtual double SeekWrites
    {
      get
      {
        if (PhWrites > 0)
          return Writes/PhWrites;
        return 0;
      }
    }

    /// <summary>
    /// Sets only the timestamp; every counter starts at 0.
    /// </summary>
    public WaitsData(DateTime dt)
    {
      _dt = dt;
    }

    public WaitsData(DateTime dt, long cpu, long locks, long reads, long writes,
      long network, long lgReads, long phReads, long phWrites)
    {
      _dt = dt;
      _cpu = cpu;
      _locks = locks;
      _reads = reads;
      _writes = writes;
      _network = network;
      _lgReads = lgReads;
      _phReads = phReads;
      _phWrites = phWrites;
    }
  }
}
