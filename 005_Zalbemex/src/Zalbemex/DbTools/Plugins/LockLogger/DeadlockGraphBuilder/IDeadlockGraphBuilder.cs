using System;
using System.Collections.Generic;
using System.Data;
using Zalbemex.DbTools.Plugins.LockLogger.LockSchema;

namespace Zalbemex.DbTools.Plugins.LockLogger.DeadlockGraphBuilder
{
    /// <summary>
    /// Builds deadlock graphs from live error-log or event rows, or from a saved data file.
    /// </summary>
    public interface IDeadlockGraphBuilder
    {
        List<DeadlockGraph> GenerateFromErrorLog(IDataReader reader, DateTime minTime, DateTime maxTime);
        List<DeadlockGraph> GenerateFromFile(DateTime minValue, DateTime maxValue);
    }
}
