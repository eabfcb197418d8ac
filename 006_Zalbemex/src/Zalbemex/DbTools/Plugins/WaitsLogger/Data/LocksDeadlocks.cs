/*
 * Collects lock and deadlock counts per timestamp and merges both kinds into one LockDeadlock
 * record per DT. AddLock and AddDeadlock create the record on first use, with the other value set
 * to 0. A repeated call for the same DT overwrites the earlier value instead of adding to it.
 */
using System;
using System.Collections.Generic;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.Data
{
    public class LockDeadlock
    {
        #region Properties

        private DateTime _dt;
        private int _lockValue;
        private int _deadlockValue;

        public DateTime DT
        {
            get { return _dt; }
            set { _dt = value; }
        }

        public int LockValue
        {
            get { return _lockValue; }
            set { _lockValue = value; }
        }

        public int DeadlockValue
        {
            get { return _deadlockValue; }
            set { _deadlockValue = value; }
        }

        #endregion

        public LockDeadlock(DateTime dt, int lockValue, int deadlockValue)
        {
            _dt = dt;
            _lockValue = lockValue;
            _deadlockValue = deadlockValue;
        }
    }

    public class LocksDeadlocks
    {
        /// <summary>
        /// Keyed by the exact DateTime, so times that differ only in ticks get separate records.
        /// </summary>
        private Dictionary<DateTime, LockDeadlock> _items = new Dictionary<DateTime, LockDeadlock>();

        /// <summary>
        /// Returns the live value collection, which reflects later adds and Clear. It enumerates in
        /// dictionary order, not sorted by DT.
        /// </summary>
        public Dictionary<DateTime, LockDeadlock>.ValueCollection Items
        { get { return _items.Values; } }

        public void AddLock(DateTime dt, int lockValue)
        {
            if (!_items.ContainsKey(dt))
                _items[dt] = new LockDeadlock(dt, lockValue, 0);
            else
                _items[dt].LockValue = lockValue;
        }

        public void AddDeadlock(DateTime dt, int deadlockValue)
        {
            if (!_items.ContainsKey(dt))
                _items[dt] = new LockDeadlock(dt, 0, deadlockValue);
            else
                _items[dt].DeadlockValue = deadlockValue;
        }

        public void Clear()
        {
            _items.Clear();
        }
    }
}
