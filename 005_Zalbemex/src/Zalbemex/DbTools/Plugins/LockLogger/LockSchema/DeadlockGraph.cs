using System.Collections.Generic;
using Zalbemex.DbTools.Common.Graph;

namespace Zalbemex.DbTools.Plugins.LockLogger.LockSchema
{
    /// <summary>
    /// One deadlock: its processes, the victim SPID and the source text it was built from (the
    /// event XML for 2005, the error-log lines for 2000).
    /// </summary>
    public class DeadlockGraph : ServerLockGraph
    {
        private int _victimSpid;
        private List<string> _textData = new List<string>();

        public DeadlockGraph(int version)
            : base(version)
        {
        }

        public int VictimSpid
        {
            get { return _victimSpid; }
            set { _victimSpid = value; }
        }

        public List<string> TextData
        {
            get { return _textData; }
        }

        public List<DeadlockGraphNode> GetNodes()
        {
            List<DeadlockGraphNode> list = new List<DeadlockGraphNode>();
            foreach (GraphNode node in Nodes)
            {
                if (node is DeadlockGraphNode)
                    list.Add((DeadlockGraphNode)node);
            }
            return list;
        }
    }
}
