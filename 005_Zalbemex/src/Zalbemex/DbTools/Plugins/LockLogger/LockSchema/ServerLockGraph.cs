using System;
using System.Collections.Generic;
using System.Drawing;
using Zalbemex.DbTools.Common.Graph;

namespace Zalbemex.DbTools.Plugins.LockLogger.LockSchema
{
    /// <summary>
    /// One lock chain: the processes of one slide that block each other, with the time it was seen
    /// and the server version it came from.
    /// </summary>
    public class ServerLockGraph : GraphBase
    {
        private int _version;
        private DateTime _time = DateTime.MinValue;
        private string _databaseName = string.Empty;

        public ServerLockGraph(int version)
        {
            _version = version;
        }

        public int Version
        {
            get { return _version; }
        }

        public DateTime Time
        {
            get { return _time; }
            set { _time = value; }
        }

        /// <summary>
        /// The database all nodes share; empty when they are in different databases.
        /// </summary>
        public string DatabaseName
        {
            get { return _databaseName; }
            set { _databaseName = value; }
        }

        /// <summary>
        /// The first node with this SPID, or null.
        /// </summary>
        public ServerLockGraphNode GetNodeBySpid(int spid)
        {
            foreach (GraphNode node in Nodes)
            {
                ServerLockGraphNode lockNode = node as ServerLockGraphNode;
                if (lockNode != null && lockNode.SPID == spid)
                    return lockNode;
            }
            return null;
        }

        /// <summary>
        /// Places the nodes inside width x height. A chain is drawn in rows, the head blockers on
        /// top and each waiter one row below its blocker. When the blockers form a cycle (a
        /// deadlock) the nodes are placed on a circle.
        /// </summary>
        public void ResetNodePositions(int width, int height)
        {
            int count = Nodes.Count;
            if (count == 0)
                return;

            int[] levels = new int[count];
            bool cycle = false;
            int maxLevel = 0;
            for (int i = 0; i < count; i++)
            {
                ServerLockGraphNode node = Nodes[i] as ServerLockGraphNode;
                List<ServerLockGraphNode> seen = new List<ServerLockGraphNode>();
                seen.Add(node);
                int level = 0;
                ServerLockGraphNode blocker = node == null ? null : node.BlockerNode;
                while (blocker != null && !seen.Contains(blocker))
                {
                    seen.Add(blocker);
                    level++;
                    blocker = blocker.BlockerNode;
                }
                // The walk stops at a node seen before. A node that is its own blocker (SPID 0
                // waits on SPID 0) is a head; any other repeat is a cycle.
                if (blocker != null && blocker.BlockerNode != blocker)
                    cycle = true;
                levels[i] = level;
                maxLevel = Math.Max(maxLevel, level);
            }

            if (cycle)
            {
                float radius = Math.Max(40, Math.Min(width, height) / 2 - 40);
                for (int i = 0; i < count; i++)
                {
                    double angle = Math.PI + 2 * Math.PI * i / count;
                    Nodes[i].Location = new PointF(width / 2 + (float)(radius * Math.Cos(angle)),
                                                   height / 2 + (float)(radius * Math.Sin(angle)));
                }
                return;
            }

            float rowHeight = Math.Max(70, (height - 80) / Math.Max(1, maxLevel));
            for (int level = 0; level <= maxLevel; level++)
            {
                List<int> row = new List<int>();
                for (int i = 0; i < count; i++)
                    if (levels[i] == level)
                        row.Add(i);

                for (int k = 0; k < row.Count; k++)
                {
                    float x = width * (k + 1) / (float)(row.Count + 1);
                    Nodes[row[k]].Location = new PointF(x, 40 + level * rowHeight);
                }
            }
        }
    }
}
