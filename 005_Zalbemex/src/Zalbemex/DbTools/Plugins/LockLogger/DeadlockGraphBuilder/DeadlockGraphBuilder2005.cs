/*
 * Builds DeadlockGraph objects from SQL Server deadlock event XML, taken either from the
 * deadlock_event_body column of a data reader or from Deadlock elements in an XML file. Both paths
 * load each event into an XmlDocument with no resolver and hand it to
 * CreateDeadlockFromXmlEventData. That method makes one node per waiter entry of every keylock,
 * ridlock, pagelock and objectlock resource. Each node takes SPID, client details, source text and
 * execution stack from the waiter's process and BlockerSpid from the resource's first owner, and
 * each node is then linked to its blocker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Xml;
using System.Windows.Forms;

using Zalbemex.DbTools.Common;
using Zalbemex.DbTools.Common.Graph;
using Zalbemex.DbTools.Plugins.LockLogger.LockSchema;

namespace Zalbemex.DbTools.Plugins.LockLogger.DeadlockGraphBuilder
{
    public class DeadlockGraphBuilder2005 : DeadlockGraphBuilderBase
    {
        public DeadlockGraphBuilder2005(RecentConnection conn, Plugin plugin)
            : base(conn, plugin)
        { }

        public DeadlockGraphBuilder2005(string fileName, Plugin plugin)
            : base(fileName, plugin)
        { }

        /// <summary>
        /// SQL Server 2005: each row of the deadlock_event_body column holds the deadlock event XML
        /// (EVENT_INSTANCE with PostTime and a deadlock-list containing the process-list and resource-list).
        /// </summary>
        public override List<DeadlockGraph> GenerateFromErrorLog(IDataReader reader, DateTime minTime, DateTime maxTime)
        {
            // minTime and maxTime are not used here, so every non-null row becomes a graph.
            List<DeadlockGraph> deadlockList = new List<DeadlockGraph>();
            int ordinal = reader.GetOrdinal("deadlock_event_body");
            while (reader.Read())
            {
                if (reader.IsDBNull(ordinal))
                {
                    continue;
                }

                string line = reader.GetString(ordinal);

                XmlDocument doc = new XmlDocument();
                // A null XmlResolver keeps the document from resolving external resources such as
                // a DTD while loading.
                doc.XmlResolver = null;
                // LoadXml throws on malformed text, and nothing here catches it, so one bad row
                // ends the whole call.
                doc.LoadXml(line);

                deadlockList.Add(CreateDeadlockFromXmlEventData(doc));
            }
            return deadlockList;
        }

        private DeadlockGraph CreateDeadlockFromXmlEventData(XmlDocument doc)
        {
            // The event must contain EVENT_INSTANCE with PostTime and
            // TextData/deadlock-list/deadlock. The indexers return null for a missing element,
            // which then fails on the next member access. PostTime is parsed with the current
            // culture.
            string postTime = doc["EVENT_INSTANCE"]["PostTime"].InnerText;

            DeadlockGraph graph = new DeadlockGraph(9);
            graph.Time = DateTime.Parse(postTime);
            graph.TextData.Add(doc.OuterXml);

            XmlElement deadlockElem = doc["EVENT_INSTANCE"]["TextData"]["deadlock-list"]["deadlock"];

            // victim holds a process id, which is compared below with each waiter id to set
            // VictimSpid.
            string victimId = deadlockElem.Attributes["victim"].Value;
            // GetElementsByTagName searches all descendants of process-list.
            XmlNodeList processElems = deadlockElem["process-list"].GetElementsByTagName("process");
            XmlElement resourcelist = deadlockElem["resource-list"];

            // Resources are visited by type in this order, so keylock nodes are added first, and
            // any other resource type produces no nodes.
            string[] lockTypes = new string[] { "keylock", "ridlock", "pagelock", "objectlock" };

            foreach (string lockType in lockTypes)
            {
                XmlNodeList lockTypeList = resourcelist.GetElementsByTagName(lockType);

                for (int i = 0; i < lockTypeList.Count; i++)
                {
                    XmlElement ownerElement = null;
                    XmlElement waiterElement = null;

                    // Only the first owner of a resource is used, and a resource with no owner
                    // gives BlockerSpid 0.
                    XmlElement ownerElem = lockTypeList[i]["owner-list"]["owner"];
                    string ownerId = ownerElem != null ? ownerElem.Attributes["id"].Value : string.Empty;

                    // Each waiter yields one node, so a process waiting on two resources appears
                    // twice, and a process that only owns locks gets no node of its own.
                    XmlNodeList waiters = lockTypeList[i]["waiter-list"].GetElementsByTagName("waiter");
                    for (int k = 0; k < waiters.Count; k++)
                    {
                        XmlNode waiterNode = waiters[k];

                        string waiterId = waiterNode.Attributes["id"].Value;
                        // Scans the whole process list to find the owner's and the waiter's
                        // process elements by id.
                        for (int j = 0; j < processElems.Count; j++)
                        {
                            if (processElems[j].Attributes["id"].Value == ownerId)
                            {
                                ownerElement = (XmlElement)processElems[j];
                            }
                            if (processElems[j].Attributes["id"].Value == waiterId)
                            {
                                waiterElement = (XmlElement)processElems[j];
                            }
                        }

                        DeadlockGraphNode node = new DeadlockGraphNode(graph);
                        node.SPID = int.Parse(waiterElement.Attributes["spid"].Value);
                        node.BlockerSpid = ownerElement != null ? int.Parse(ownerElement.Attributes["spid"].Value) : 0;
                        node.ObjectName = lockTypeList[i].Attributes["objectname"].Value;
                        node.ClientApp = waiterElement.Attributes["clientapp"] != null ? waiterElement.Attributes["clientapp"].Value : string.Empty;
                        node.HostName = waiterElement.Attributes["hostname"] != null ? waiterElement.Attributes["hostname"].Value : string.Empty;
                        XmlAttribute attrLoginName = waiterElement.Attributes["loginname"];
                        if (attrLoginName != null)
                        {
                            node.LoginName = attrLoginName.Value;
                        }

                        // A dbid that TryParse rejects becomes 0, and that is what GetDatabaseName
                        // receives.
                        int dbid = 0;
                        int.TryParse(lockTypeList[i].Attributes["dbid"].Value, out dbid);
                        node.DatabaseName = GetDatabaseName(dbid);

                        // SourceCode is the input buffer followed by each frame in the form
                        // 'procname(line N): text'.
                        node.SourceCode = waiterElement["inputbuf"].InnerText + Environment.NewLine + GetFramesText(waiterElement);
                        ReadExecutionStack(node, waiterElement);

                        if (waiterId == victimId)
                        {
                            graph.VictimSpid = node.SPID;
                        }
                    }
                }
            }

            // Links are built only after every node has been created. Each node with a BlockerNode
            // gets one link to it, labelled with its ObjectName.
            for (int i = 0; i < graph.Nodes.Count; i++)
            {
                DeadlockGraphNode node = graph.Nodes[i] as DeadlockGraphNode;

                DeadlockGraphNode blocker = node.BlockerNode as DeadlockGraphNode;
                if (blocker != null)
                {
                    ServerLockGraphNodeLink link = new ServerLockGraphNodeLink(node, blocker);
                    link.ExtendedProperties["Object name"] = node.ObjectName;
                    link.Text = node.ObjectName;
                    graph.Links.Add(link);
                }
            }

            Plugin.ResetNodePositions(graph);

            return graph;
        }

        /// <summary>
        /// Fills node.ExecutionStack from the process's frame elements in reverse document order,
        /// so the last listed frame comes first. Every frame needs procname and line attributes.
        /// stmtstart and stmtend stay -1 when absent, while a value that TryParse rejects becomes
        /// 0.
        /// </summary>
        private void ReadExecutionStack(DeadlockGraphNode node, XmlElement processElem)
        {
            node.ExecutionStack.Clear();

            XmlElement executionStack = processElem["executionStack"];
            if (executionStack == null)
            {
                return;
            }
            XmlNodeList framelist = executionStack.GetElementsByTagName("frame");
            for (int i = framelist.Count - 1; i >= 0; i--)
            {
                XmlNode frameNode = framelist[i];
                string procname = frameNode.Attributes["procname"].Value;
                string sql = frameNode.InnerText;
                int nline = -1;
                int.TryParse(frameNode.Attributes["line"].Value, out nline);
                int start = -1;
                if (frameNode.Attributes["stmtstart"] != null)
                {
                    int.TryParse(frameNode.Attributes["stmtstart"].Value, out start);
                }
                int end = -1;
                if (frameNode.Attributes["stmtend"] != null)
                {
                    int.TryParse(frameNode.Attributes["stmtend"].Value, out end);
                }

                node.ExecutionStack.Add(new FrameStack(procname, nline, start, end, sql));
            }
        }

        private string GetFramesText(XmlElement processElem)
        {
            StringBuilder frames = new StringBuilder();

            XmlElement executionStack = processElem["executionStack"];
            if (executionStack != null)
            {
                XmlNodeList framelist = executionStack.GetElementsByTagName("frame");
                for (int i = 0; i < framelist.Count; i++)
                {
                    XmlNode frameNode = framelist[i];
                    frames.Append(frameNode.Attributes["procname"].Value).Append("(line ").Append(frameNode.Attributes["line"].Value).Append("): ");
                    frames.Append(frameNode.InnerText).Append(Environment.NewLine);
                }
            }

            return frames.ToString();
        }


        /// <summary>
        /// Each Deadlock element must hold id, DT and deadlock_event_body in that order. DT is
        /// parsed with the invariant culture, and only rows in [minValue, maxValue) are kept. Both
        /// continue statements move to the next Deadlock element, and an empty body is skipped.
        /// </summary>
        public override List<DeadlockGraph> GenerateFromFile(DateTime minValue, DateTime maxValue)
        {
            List<DeadlockGraph> deadlockList = new List<DeadlockGraph>();
            using (XmlReader reader = XmlReader.Create(FileName))
            {
                if (reader.ReadToFollowing("Deadlock"))
                {
                    do
                    {
                        reader.Read();
                        reader.ReadElementContentAsString("id", "");
                        DateTime t = Convert.ToDateTime(reader.ReadElementContentAsString("DT", ""), System.Globalization.CultureInfo.InvariantCulture);
                        if (t < minValue || t >= maxValue)
                        {
                            continue;
                        }

                        XmlDocument doc = new XmlDocument();
                        doc.XmlResolver = null;
                        string eventLine = reader.ReadElementContentAsString("deadlock_event_body", "");
                        if (eventLine == string.Empty)
                        {
                            continue;
                        }

                        doc.LoadXml(eventLine);
                        deadlockList.Add(CreateDeadlockFromXmlEventData(doc));

                    } while (reader.ReadToFollowing("Deadlock"));
                }
            }
            return deadlockList;
        }
    }
}
