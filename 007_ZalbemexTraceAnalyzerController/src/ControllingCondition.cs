using System;
using System.Collections;

namespace Zalbemex.TraceAnalyzer.Controller
{
    /// <summary>
    /// One condition of a ControllingSet.
    /// </summary>
    [Serializable]
    public class ControllingCondition
    {
        public ControllingCondition()
        {
        }
    }

    /// <summary>
    /// The conditions of a ControllingSet, in the order they were added.
    /// </summary>
    [Serializable]
    public class ControllingConditionCollection : CollectionBase
    {
        public ControllingCondition this[int index]
        {
            get { return (ControllingCondition)List[index]; }
        }

        public int Add(ControllingCondition condition)
        {
            return List.Add(condition);
        }
    }
}
