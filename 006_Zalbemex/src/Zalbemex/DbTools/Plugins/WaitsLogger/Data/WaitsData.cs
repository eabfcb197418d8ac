/*
 * Holds one time-stamped set of server counters (CPU, locks, reads, writes, network, logical and
 * physical reads, physical writes), with ratios computed on every read. WaitsData carries the full
 * set. WaitsDataDb keeps only the per-database subset, passing 0 for locks, network and logical
 * reads, and adds a combined read/write ratio. The long constructor arguments are stored as
 * doubles.
 */
using System;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Data
{
    #region WaitsData

    /// <summary>
    /// Summary description for WaitsData.
    /// </summary>
    internal class WaitsData
    {
        #region Properties

        private DateTime _dt;
        private double _cpu;
        private double _locks;
        private double _reads;
        private double _writes;
        private double _network;
        private double _lgReads;
        private double _phReads;
        private double _phWrites;

        public DateTime DT
        {
            get { return _dt; }
            set { _dt = value; }
        }

        public double CPU
        {
            get { return _cpu; }
            set { _cpu = value; }
        }

        public double Locks
        {
            get { return _locks; }
            set { _locks = value; }
        }

        public double Reads
        {
            get { return _reads; }
            set { _reads = value; }
        }

        public double Writes
        {
            get { return _writes; }
            set { _writes = value; }
        }

        public double Network
        {
            get { return _network; }
            set { _network = value; }
        }

        public double LgReads
        {
            get { return _lgReads; }
            set { _lgReads = value; }
        }

        public double PhReads
        {
            get { return _phReads; }
            set { _phReads = value; }
        }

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
        /// Logical reads per physical read, for example 1000 / 10 = 100. The result is NaN unless
        /// both are positive, so a WaitsDataDb built by its long constructor gives NaN until
        /// LgReads is set.
        /// </summary>
        public double CacheHit
        {
            get
            {
                if (PhReads > 0 && LgReads > 0)
                    return LgReads / PhReads;
                else
                    return double.NaN;
            }
        }

        /// <summary>
        /// Reads per physical read: Reads 500 and PhReads 50 give 10. The result is 0 when there
        /// are no physical reads.
        /// </summary>
        public virtual double SeekReads
        {
            get
            {
                if (PhReads > 0)
                    return Reads / PhReads;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Writes per physical write. The result is 0 when there are no physical writes.
        /// </summary>
        public virtual double SeekWrites
        {
            get
            {
                if (PhWrites > 0)
                    return Writes / PhWrites;
                else
                    return 0;
            }
        }

        #endregion

        /// <summary>
        /// All counters and TimeSpan stay 0.
        /// </summary>
        public WaitsData(DateTime dt)
        {
            this._dt = dt;
        }

        public WaitsData(DateTime dt, long cpu, long locks, long reads, long writes, long network, long lgReads, long phReads, long phWrites)
        {
            this._dt = dt;
            this._cpu = cpu;
            this._locks = locks;
            this._reads = reads;
            this._writes = writes;
            this._network = network;
            this._lgReads = lgReads;
            this._phReads = phReads;
            this._phWrites = phWrites;
        }
    }
    #endregion

    #region WaitsDataDb

    /// <summary>
    /// Per-database sample. Its long constructor fills only CPU, reads, writes and physical I/O.
    /// </summary>
    internal class WaitsDataDb : WaitsData
    {
        /// <summary>
        /// Calculates the SeekRW value for a given timepoint
        /// </summary>
        public double SeekRW
        {
            // Example: Reads 300, Writes 100, PhReads 30 and PhWrites 10 give 400 / 40 = 10.
            get
            {
                // Reads and writes divided by all physical I/O; 0 when there was none.
                if (PhWrites + PhReads > 0)
                    return (Reads + Writes) / (PhWrites + PhReads);
                else
                    return 0;
            }
        }

        public WaitsDataDb(DateTime dt)
            : base(dt)
        {
        }

        /// <summary>
        /// The base call fixes locks, network and logical reads at 0.
        /// </summary>
        public WaitsDataDb(DateTime dt, long cpu, long reads, long writes, long phReads, long phWrites)
            : base(dt, cpu, 0, reads, writes, 0, 0, phReads, phWrites)
        {
        }
    }
    #endregion
}
