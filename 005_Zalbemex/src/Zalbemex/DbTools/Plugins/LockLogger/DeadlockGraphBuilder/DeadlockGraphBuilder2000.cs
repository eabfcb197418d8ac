/*
 * Turns SQL Server deadlock trace text into DeadlockGraph objects, reading it either from the
 * ERRORLOG column of a data reader or from Deadlock elements in an XML file. Both entry points
 * split the incoming lines into one group per deadlock, which starts at a 'deadlock encountered'
 * line and ends one line after 'victim resource owner', and pass each group to
 * CreateDeadlockGraphFromLines. That method reads the group's timestamp and cuts the group into
 * one node per 'Node:' section. RefreshNodeInfo then pulls SPIDs, lock mode, input buffer and the
 * locked object out of each section's text, and the method finishes by adding blocker links and
 * the victim SPID. Database and object names come from GetDatabaseName and GetDatabaseObjectName,
 * and the file constructor loads DbObjectNames from the file's DB_OBJECT_Name entries.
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
    #region DeadlockGraphBuilder2000
    /// <summary>
    /// The two static tables are filled once by the static constructor and are only read
    /// afterwards.
    /// </summary>
    public class DeadlockGraphBuilder2000 : DeadlockGraphBuilderBase
    {
        /// <summary>
        /// Resource type tags that RefreshNodeInfo searches for in list order. The first tag found
        /// anywhere in a node's text wins, so the order of this list decides, not where a tag
        /// appears in the text: a text holding both TAB: and KEY: is treated as TAB.
        /// </summary>
        private static List<string> _lockedObjectTypes = new List<string>();
        /// <summary>
        /// Maps lock mode codes to descriptions and is read only by GetLockTypeFromMode.
        /// </summary>
        private static Dictionary<string, string> _lockTypes = new Dictionary<string, string>();

        static DeadlockGraphBuilder2000()
        {
            _lockedObjectTypes.Add("RID"); //Identifies a line within a table
            _lockedObjectTypes.Add("TAB"); //Identifies a table
            _lockedObjectTypes.Add("KEY"); //Identifies a key range protecting a serializable index
            _lockedObjectTypes.Add("PAG"); //Identifies a database page
            _lockedObjectTypes.Add("EXT"); //Identifies extents
            _lockedObjectTypes.Add("DB"); //Identifies a database object that does not use any of the other predefined types
            _lockedObjectTypes.Add("IND"); //Identifies a non-clustered index
            _lockedObjectTypes.Add("APP"); //Identifies an application-defined resource

            _lockTypes.Add("IS", "Intent shared");
            _lockTypes.Add("S", "Shared");
            _lockTypes.Add("U", "Update");
            _lockTypes.Add("IX", "Intent exclusive");
            _lockTypes.Add("SIX", "Shared with intent exclusive");
            _lockTypes.Add("X", "Exclusive");
        }

        public DeadlockGraphBuilder2000(RecentConnection conn, Plugin plugin)
            : base(conn, plugin)
        { }

        public DeadlockGraphBuilder2000(string fileName, Plugin plugin)
            : base(fileName, plugin)
        {
            using (XmlReader reader = XmlReader.Create(fileName))
            {
                if (reader.ReadToFollowing("DB_OBJECT_Name"))
                {
                    do
                    {
                        // Each DB_OBJECT_Name element must hold a key child followed by a value
                        // child. Read steps from the parent onto its content so that
                        // ReadElementContentAsString can consume the two children in that order.
                        reader.Read();
                        string key = reader.ReadElementContentAsString("key", "");
                        string value = reader.ReadElementContentAsString("value", "");
                        DbObjectNames[key] = value;
                    } while (reader.ReadToNextSibling("DB_OBJECT_Name"));
                }
            }
        }

        #region DeadlockGraphBuilder Members
        /// <summary>
        /// SQL Server 2005 Deadlock
        /// -------------------------------------
        ///2007-02-10 14:20:55.21 spid66      Deadlock encountered .... Printing deadlock information
        ///2007-02-10 14:20:55.21 spid66      Wait-for graph
        ///2007-02-10 14:20:55.21 spid66      
        ///2007-02-10 14:20:55.21 spid66      Node:1
        ///2007-02-10 14:20:55.21 spid66      KEY: 11:74316360:1 (7be26261bc8d) CleanCnt:1 Mode:X Flags: 0x0
        ///2007-02-10 14:20:55.21 spid66       Grant List 1::
        ///2007-02-10 14:20:55.21 spid66        Owner:0x0107FE80 Mode: X        Flg:0x0  Ref:0 Life:02000000 SPID:65 ECID:0 XactLockInfo: 0x0401F218
        ///2007-02-10 14:20:55.21 spid66       Requested By:
        ///2007-02-10 14:20:55.21 spid66         ResType:LockOwner Stype:'OR'Xdes:0x0401F218 Mode: U SPID:66 BatchID:0 ECID:0 TaskProxy:(0x03347CC0) Value:0xb88d4c0 Cost:(0/284)
        ///2007-02-10 14:20:55.21 spid66      
        ///2007-02-10 14:20:55.21 spid66      Node:2
        ///2007-02-10 14:20:55.21 spid66      KEY: 11:66920916:1 (3ae29f2d8264) CleanCnt:1 Mode:U Flags: 0x0
        ///2007-02-10 14:20:55.21 spid66       Grant List 1::
        ///2007-02-10 14:20:55.21 spid66        Owner:0x0401F180 Mode: U        Flg:0x0  Ref:0 Life:02000000 SPID:66 ECID:0 XactLockInfo: 0x0107FEE8
        ///2007-02-10 14:20:55.21 spid66       Requested By:
        ///2007-02-10 14:20:55.21 spid66         ResType:LockOwner Stype:'OR'Xdes:0x0107FEE8 Mode: X SPID:65 BatchID:0 ECID:0 TaskProxy:(0x02CA0CC0) Value:0xb886d40 Cost:(0/284)
        ///2007-02-10 14:20:55.21 spid66      
        ///2007-02-10 14:20:55.21 spid66      
        ///2007-02-10 14:20:55.21 spid66      
        ///2007-02-10 14:20:55.21 spid66      Victim Resource Owner:
        ///2007-02-10 14:20:55.21 spid66       ResType:LockOwner Stype:'OR'Xdes:0x0107FEE8 Mode: X SPID:65 BatchID:0 ECID:0 TaskProxy:(0x02CA0CC0) Value:0xb886d40 Cost:(0/284)
        /// </summary>
        public override List<DeadlockGraph> GenerateFromErrorLog(IDataReader reader, DateTime minTime, DateTime maxTime)
        {
            // deadlockLines stays null until the first 'deadlock encountered' row, so rows before
            // it are ignored. bWaitingForClosingSection records that the victim header was seen
            // and that the next row closes the group.
            List<DeadlockGraph> deadlockList = new List<DeadlockGraph>();
            List<string> deadlockLines = null;
            bool bWaitingForClosingSection = false;
            int ordinal = reader.GetOrdinal("ERRORLOG");
            while (reader.Read())
            {
                string line = reader.GetString(ordinal);
                // The comparison is case-insensitive through ToLower. A new header flushes
                // whatever list is open. After a group has been closed, that list is an empty one
                // that collected the rows in between, and CreateDeadlockGraphFromLines returns
                // null for it unless its first row mentions 'deadlock'.
                if (line.ToLower().Contains("deadlock encountered"))
                {
                    if (deadlockLines != null)
                    {
                        DeadlockGraph graph = CreateDeadlockGraphFromLines(deadlockLines, minTime);
                        // minTime is applied inside CreateDeadlockGraphFromLines, where times at
                        // or before it give null. maxTime is exclusive here.
                        if (graph != null && graph.Time < maxTime)
                        {
                            deadlockList.Add(graph);
                        }
                    }
                    deadlockLines = new List<string>();
                }
                if (deadlockLines != null)
                {
                    deadlockLines.Add(line);
                    // The row after 'Victim Resource Owner:' carries the victim's SPID, e.g. '...
                    // Mode: X SPID:65 BatchID:0 ...', so the group is parsed only after that row
                    // has been added.
                    if (bWaitingForClosingSection)
                    {
                        DeadlockGraph graph = CreateDeadlockGraphFromLines(deadlockLines, minTime);
                        if (graph != null && graph.Time < maxTime)
                        {
                            deadlockList.Add(graph);
                        }
                        deadlockLines = new List<string>();
                        bWaitingForClosingSection = false;
                    }
                    if (line.ToLower().Contains("victim resource owner"))
                    {
                        bWaitingForClosingSection = true;
                    }
                }

            }

            // A group still open when the reader runs out of rows is not turned into a graph.
            return deadlockList;
        }

        /// <summary>
        /// 构造死锁的结果集
        /// </summary>
        /// <param name="lines">构造死锁结果集的源。为SQL Server错误日志中和死锁有关的详细的行内容的集合</param>
        /// <returns></returns>
        private DeadlockGraph CreateDeadlockGraphFromLines(List<string> lines, DateTime minTime)
        {
            DeadlockGraph graph = new DeadlockGraph(8);

            // The group needs at least the header line and a second line, whose timestamp is
            // parsed below.
            if (lines == null || lines.Count < 2)
            {
                return null;
            }
            
            if (!lines[0].ToLower().Contains("deadlock"))
            {
                return null;
            }

            // victimIndex stays -1 when there is no victim header; in that case the last node gets
            // no lines and no victim SPID is set.
            int victimIndex = -1;
            for (int i = 0; i < lines.Count; i++)
            {
                if (lines[i].ToLower().Contains("victim resource owner"))
                {
                    victimIndex = i;
                    break;
                }
            }

            // The time is the prefix of the second line before 'spid': a line shaped '<date>
            // <time> spid66  Wait-for graph' yields '<date> <time>'. A position below 2 leaves no
            // room for a date, so the group is dropped. DateTime.Parse uses the current culture
            // and throws on text it cannot read, and nothing in this method catches that.
            string strTime = lines[1].Trim();
            int nSpidPos = strTime.IndexOf("spid");
            if (nSpidPos < 2)
            {
                return null;
            }
            strTime = strTime.Substring(0, nSpidPos - 1).Trim();
            DateTime time = DateTime.Parse(strTime);
            // Only deadlocks strictly after minTime are kept.
            if (time <= minTime)
            {
                return null;
            }
            graph.Time = time;

            graph.TextData.AddRange(lines);

            List<int> indexList = new List<int>();
            // 'Node:' is matched case-sensitively, and each match starts a node section.
            for (int i = 0; i < lines.Count; i++)
            {
                int nodePos = lines[i].IndexOf("Node:");
                if (nodePos > -1)
                {
                    indexList.Add(i);
                }
            }

            if (indexList.Count > 0)
            {
                // Each section runs from its 'Node:' line up to, but not including, the next one.
                // The node is created against graph and is not stored anywhere else here; GetNodes
                // below reads the nodes back from the graph.
                for (int i = 0; i < indexList.Count - 1; i++)
                {
                    DeadlockGraphNode node = new DeadlockGraphNode(graph);
                    for (int k = indexList[i]; k < indexList[i + 1]; k++)
                    {
                        node.TextData.Add(lines[k]);
                    }
                }

                // The last section ends before the victim header, so the victim lines stay out of
                // every node.
                DeadlockGraphNode lastNode = new DeadlockGraphNode(graph);
                for (int i = indexList[indexList.Count - 1]; i < victimIndex; i++)
                {
                    lastNode.TextData.Add(lines[i]);
                }
            }

            List<DeadlockGraphNode> nodeRowList = graph.GetNodes();
            for (int k = 0; k < nodeRowList.Count; k++)
            {
                // A section that RefreshNodeInfo cannot parse stays in the graph and keeps the
                // fields set before the exception. One example is int.Parse overflowing on a KEY
                // id such as 72057594043039744; in that case SPID, BlockerSpid and SourceCode are
                // set but Mode is not.
                try
                {
                    RefreshNodeInfo(nodeRowList[k]);
                }
                catch
                {
                    continue;
                }
            }

            for (int i = 0; i < nodeRowList.Count; i++)
            {
                // A node whose BlockerNode is null gets a new node in graph whose only field set
                // here is SPID, copied from BlockerSpid.
                if (nodeRowList[i].BlockerNode == null)
                {
                    DeadlockGraphNode blockerNode = new DeadlockGraphNode(graph);
                    blockerNode.SPID = nodeRowList[i].BlockerSpid;
                }
            }

            if (nodeRowList.Count > 0)
            {
                // graph.DatabaseName is set only when every node in nodeRowList reports the same
                // DatabaseName; otherwise it is left unchanged.
                bool bSameDatabase = true;
                string dbname = nodeRowList[0].DatabaseName;
                for (int i = 0; i < nodeRowList.Count; i++)
                {
                    if (nodeRowList[i].DatabaseName != dbname)
                    {
                        bSameDatabase = false;
                    }
                    DeadlockGraphNode blocker = nodeRowList[i].BlockerNode as DeadlockGraphNode;
                    if (blocker != null)
                    {
                        // Each link goes from the node to its blocker and is labelled with the
                        // node's ObjectName.
                        ServerLockGraphNodeLink link = new ServerLockGraphNodeLink(nodeRowList[i], blocker);
                        link.ExtendedProperties["Object name"] = nodeRowList[i].ObjectName;
                        link.Text = nodeRowList[i].ObjectName;
                        graph.Links.Add(link);
                    }
                }

                if (bSameDatabase)
                {
                    graph.DatabaseName = dbname;
                }
            }

            int victimSpid = 0;
            if (victimIndex > -1)
            {
                // Takes the first 'SPID:' value at or after the victim header, which in the sample
                // is 65 from the following ResType line. A value that TryParse rejects leaves
                // VictimSpid at 0.
                for (int i = victimIndex; i < lines.Count; i++)
                {
                    string value = GetNextValue(lines[i], "SPID", 0);
                    if (value.Length > 0)
                    {
                        int.TryParse(value, out victimSpid);
                        graph.VictimSpid = victimSpid;
                        break;
                    }
                }
            }

            // Called only after all nodes and links are complete.
            Plugin.ResetNodePositions(graph);

            return graph;
        }

        /// <summary>
        /// Returns the number after the first 'SPID:' at or after startPos, skipping spaces after
        /// the colon, and the value must be followed by a space. For 'Life:02000000 SPID:65 ECID:0'
        /// it returns 65. It returns -1 when the tag is missing, when the value would start at or
        /// after the last character, or when no space follows it. A non-numeric value gives 0,
        /// because TryParse overwrites the -1.
        /// </summary>
        private int FindNextSpidValue(string str, int startPos)
        {
            int spidPos = str.IndexOf("SPID:", startPos);
            if (spidPos > -1)
            {
                spidPos += "SPID:".Length;
                while (spidPos < str.Length && str[spidPos] == ' ')
                {
                    spidPos++;
                }
                if (spidPos >= str.Length - 1)
                {
                    return -1;
                }

                int spidEndPos = str.IndexOf(" ", spidPos + 1);
                if (spidEndPos > -1)
                {
                    string spidValue = str.Substring(spidPos, spidEndPos - spidPos);
                    int spid = -1;
                    int.TryParse(spidValue, out spid);
                    return spid;
                }
            }
            return -1;
        }

        /// <summary>
        /// Performs the same scan as FindNextSpidValue for any 'name:' tag but returns the trimmed
        /// text, or an empty string in the same failure cases. With name 'Mode', 'CleanCnt:1 Mode:X
        /// Flags: 0x0' gives 'X', and 'Mode: U  Flg' skips the spaces and gives 'U'. Matching is
        /// case-sensitive and takes the first occurrence.
        /// </summary>
        private string GetNextValue(string str, string name, int startPos)
        {
            string tmpName = name + ":";
            int valuePos = str.IndexOf(tmpName, startPos);
            if (valuePos > -1)
            {
                valuePos += tmpName.Length;
                while (valuePos < str.Length && str[valuePos] == ' ')
                {
                    valuePos++;
                }
                if (valuePos >= str.Length - 1)
                {
                    return string.Empty;
                }

                // Searching from valuePos + 1 makes every returned value at least one character
                // long.
                int valueEndPos = str.IndexOf(" ", valuePos + 1);
                if (valueEndPos > -1)
                {
                    return str.Substring(valuePos, valueEndPos - valuePos).Trim();
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// 信息示例：
        ///2006-07-05 14:55:02.10 spid59      KEY: 18:72057594043039744 (64c36a391bc0) CleanCnt:1 Mode:U Flags: 0x0
        ///                                   Grant List 1::
        ///                                       Owner:0x08A8C720 Mode: U        Flg:0x0 Ref:0 Life:0200000a SPID:57 ECID:0 XactLockInfo: 0x0740B048
        ///                                   Requested By: 
        ///                                       ResType:LockOwner Stype:'OR' Xdes:0x0740B048 Mode: X SPID:59 BatchID:0 ECID:0 TaskProxy:(0x07045958) Value:0x9099390 Cost:(0/0)
        ///                                   
        ///2006-07-05 14:55:02.10 spid59      Input Buf: RPC Event: Proc [Database Id = 18 Object Id = 305686117]  
        ///2006-07-05 14:55:02.10 spid59      exec sp_mydemoproc 20 0
        /// </summary>
        private void RefreshNodeInfo(DeadlockGraphNode node)
        {
            #region 查找Input Buf

            // The section's lines are joined with no separator, so a value at the end of one line
            // runs into the start of the next line up to its first space. Every scan below works
            // on this joined text.
            string owner_text = string.Concat(node.TextData.ToArray());

            // SPID is the first 'SPID:' in the section, which in the sample is the Grant List
            // owner. BlockerSpid is the first one after 'Requested By:', found case-insensitively,
            // which in the sample is the requester. Without that header BlockerSpid is left
            // unchanged and findRequestByIndex is -1.
            node.SPID = FindNextSpidValue(owner_text, 0);
            int findRequestByIndex = owner_text.ToLower().IndexOf("requested by:");
            if (findRequestByIndex > -1)
            {
                node.BlockerSpid = FindNextSpidValue(owner_text, findRequestByIndex);
            }

            for (int i = 0; i < node.TextData.Count; i++)
            {
                // Only the first line holding 'Input Buf:' is used.
                int inputBufPos = node.TextData[i].IndexOf("Input Buf:");
                if (inputBufPos > -1)
                {
                    inputBufPos += "Input Buf:".Length;

                    string tmpstr = string.Empty;
                    // tmpstr is the line's text before its first space, which is the date part of
                    // the log prefix in the sample; a later line starting with it ends the buffer.
                    int tmpPos = node.TextData[i].IndexOf(' ');
                    if (tmpPos > -1)
                    {
                        tmpstr = node.TextData[i].Substring(0, tmpPos);
                    }

                    string inputBuf = string.Empty;
                    bool bNextExecInputBuf = false;
                    int rowIndex = i;
                    string str = inputBufPos < node.TextData[i].Length ? node.TextData[i].Substring(inputBufPos) : string.Empty;
                    // Collects the rest of the Input Buf line and each following line until one
                    // starts with tmpstr or the section ends, and that stopping line is not
                    // included. If tmpstr is empty, every line starts with it, so only the Input
                    // Buf remainder is kept.
                    while (!bNextExecInputBuf)
                    {
                        inputBuf += str + Environment.NewLine;
                        rowIndex++;
                        if (rowIndex < node.TextData.Count)
                        {
                            bNextExecInputBuf = node.TextData[rowIndex].StartsWith(tmpstr);
                            str = node.TextData[rowIndex];
                        }
                        else
                        {
                            break;
                        }
                    }
                    node.SourceCode = inputBuf;
                    break;
                }
            }

            #endregion

            #region 查找锁定的数据库对象

            string nextLockObject = string.Empty;
            int curPos = findRequestByIndex;
            // The start value of curPos is always overwritten on the first pass. After the loop,
            // curPos is just past the colon of the first listed tag found, or -1 when no tag is
            // present.
            for (int i = 0; i < _lockedObjectTypes.Count; i++)
            {
                curPos = owner_text.IndexOf(_lockedObjectTypes[i] + ":");
                if (curPos > -1)
                {
                    curPos += _lockedObjectTypes[i].Length + 1;
                    nextLockObject = _lockedObjectTypes[i];
                    break;
                }
            }

            List<int> ids = null;
            // The id runs from just after the colon to the next space and is trimmed. For 'KEY:
            // 11:74316360:1 (7be26261bc8d)' the id is '11:74316360:1', which gives ids 11,
            // 74316360 and 1.
            if (curPos > -1 && curPos + 1 < owner_text.Length)
            {
                int nextPos = owner_text.IndexOf(' ', curPos + 1);
                if (nextPos > -1)
                {
                    string tmpid = owner_text.Substring(curPos, nextPos - curPos).Trim();
                    ids = GetIds(tmpid);
                }
            }

            // Only KEY resources set DatabaseName and ObjectName, taken from the first two ids;
            // other types leave both unchanged.
            if (nextLockObject == "KEY")
            {
                //The key value in index entries instead to lock physical rows.
                if (ids != null && ids.Count >= 2)
                {
                    node.DatabaseName = GetDatabaseName(ids[0]);
                    node.ObjectName = GetDatabaseObjectName(ids[0], ids[1]);
                }
                else
                {
                    node.DatabaseName = string.Empty;
                    node.ObjectName = string.Empty;
                }
            }

            #endregion

            // Both values are the first match in the joined text, so Mode comes from the resource
            // line ('Mode:X' for Node:1 in the sample) ahead of any Owner or Requested By mode.
            node.Mode = GetNextValue(owner_text, "Mode", 0);
            node.StatementType = GetNextValue(owner_text, "Statement Type", 0);
        }

        /// <summary>
        /// Returns null for an unknown mode, because TryGetValue replaces the empty-string start
        /// value with the default. A null mode makes the dictionary throw.
        /// </summary>
        private static string GetLockTypeFromMode(string mode)
        {
            string lockTypeDesc = string.Empty;
            _lockTypes.TryGetValue(mode, out lockTypeDesc);

            return lockTypeDesc;
        }

        /// <summary>
        /// Splits on ':', dropping empty parts, and parses each part with int.Parse. That throws
        /// FormatException or OverflowException on a part that is not an int, and RefreshNodeInfo
        /// leaves such exceptions to its caller's catch.
        /// </summary>
        private List<int> GetIds(string strLockObjectId)
        {
            string[] idsarr = strLockObjectId.Split(new string[] { ":" },
                StringSplitOptions.RemoveEmptyEntries);
            List<int> idlist = new List<int>();
            for (int i = 0; i < idsarr.Length; i++)
            {
                idlist.Add(int.Parse(idsarr[i]));
            }
            return idlist;
        }

        #endregion

        /// <summary>
        /// Reads the file given to the constructor, where each Deadlock element must hold id, DT
        /// and ERRORLOG children in that order.
        /// </summary>
        public override List<DeadlockGraph> GenerateFromFile(DateTime minValue, DateTime maxValue)
        {
            List<DeadlockGraph> deadlockList = new List<DeadlockGraph>();

            List<string> deadlockLines = null;
            bool bWaitingForClosingSection = false;
            using (XmlReader reader = XmlReader.Create(FileName))
            {
                if (reader.ReadToFollowing("Deadlock"))
                {
                    do
                    {
                        // Read steps into the element's content, and the id is read and discarded.
                        reader.Read();
                        reader.ReadElementContentAsString("id", "");
                        // DT is parsed with the invariant culture, and rows outside [minValue,
                        // maxValue) are skipped; continue jumps to the next Deadlock element.
                        // Skipped rows do not break a group, so a group can span them.
                        DateTime t = Convert.ToDateTime(reader.ReadElementContentAsString("DT", ""), System.Globalization.CultureInfo.InvariantCulture);
                        if (t < minValue || t >= maxValue)
                        {
                            continue;
                        }

                        string line = reader.ReadElementContentAsString("ERRORLOG", "");

                        if (line.ToLower().Contains("deadlock encountered"))
                        {
                            if (deadlockLines != null)
                            {
                                // Unlike GenerateFromErrorLog, the graph time is not compared with
                                // maxValue here, and only the per-row DT filter applies that
                                // bound. minValue is still passed on, so a graph whose parsed time
                                // is at or before it is dropped.
                                DeadlockGraph graph = CreateDeadlockGraphFromLines(deadlockLines, minValue);
                                if (graph != null)
                                {
                                    deadlockList.Add(graph);
                                }
                            }
                            deadlockLines = new List<string>();
                        }

                        if (deadlockLines != null)
                        {
                            deadlockLines.Add(line);

                            if (bWaitingForClosingSection)
                            {
                                DeadlockGraph graph = CreateDeadlockGraphFromLines(deadlockLines, minValue);
                                if (graph != null)
                                {
                                    deadlockList.Add(graph);
                                }
                                deadlockLines = new List<string>();
                                bWaitingForClosingSection = false;
                            }
                            if (line.ToLower().Contains("victim resource owner"))
                            {
                                bWaitingForClosingSection = true;
                            }
                        }

                    } while (reader.ReadToFollowing("Deadlock"));
                }
            }

            // As on the data reader path, a group still open at the end of the file is not turned
            // into a graph.
            return deadlockList;
        }

    }
    #endregion
}
