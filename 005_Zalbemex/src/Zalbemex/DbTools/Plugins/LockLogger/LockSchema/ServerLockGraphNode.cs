using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace  Zalbemex.DbTools.Plugins.LockLogger.LockSchema
{
    public class ServerLockGraphNode : Zalbemex.DbTools.Common.Graph.GraphNode
    {
        
        #region Fields (3) 

        private List<FrameStack> _executionStack;
        private string _sourceCode = string.Empty;
        private List<String> _textData = new List<string>();

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="ServerLockGraphNode"/> class.
        /// </summary>
        /// <param name="graph">The graph.</param>
        public ServerLockGraphNode(ServerLockGraph graph)
            : base(graph)
        {
            // Every key is seeded here because the typed getters cast Properties[key] directly, so
            // a missing key or wrong boxed type would throw on read.
            Properties.Add("Slide", 0);
            Properties.Add("SPID", 0);
            Properties.Add("Blocker SPID", 0);
            Properties.Add("CallStack", string.Empty);
            Properties.Add("Object Name", string.Empty);
            Properties.Add("Database Name", string.Empty);
            Properties.Add("Wait Time", string.Empty);
            Properties.Add("Last Wait Type", string.Empty);
            Properties.Add("Trans Count", 0);
            // Client identity fields start as "N/A" rather than empty so an unset value is visibly
            // distinct in property displays.
            Properties.Add("HostName", "N/A");
            Properties.Add("ClientApp", "N/A");
            Properties.Add("LoginName", "N/A");
        }

        #endregion Constructors 

        #region Properties (17) 

        /// <summary>
        /// Gets the ClientApp.
        /// </summary>
        /// <value>The ClientApp.</value>
        public string ClientApp
        {
            get { return (string)Properties["ClientApp"]; }
            // Trailing blanks are stripped, since padded text would otherwise show and compare
            // differently; a null value throws here.
            set { Properties["ClientApp"] = value.TrimEnd(' '); }
        }

        /// <summary>
        /// Gets or sets the execution stack.
        /// </summary>
        /// <value>The execution stack.</value>
        public List<Zalbemex.DbTools.Plugins.LockLogger.LockSchema.FrameStack> ExecutionStack
        {
            get { return _executionStack; }
            set { _executionStack = value; }
        }

        /// <summary>
        /// Gets the HostName.
        /// </summary>
        /// <value>The HostName.</value>
        public string HostName
        {
            get { return (string)Properties["HostName"]; }
            set { Properties["HostName"] = value.TrimEnd(' '); }
        }

        /// <summary>
        /// Gets the LoginName.
        /// </summary>
        /// <value>The LoginName.</value>
        public string LoginName
        {
            get { return (string)Properties["LoginName"]; }
            set { Properties["LoginName"] = value.TrimEnd(' '); }
        }

        /// <summary>
        /// Gets the node whose SPID is this node's blocker SPID.
        /// </summary>
        /// <value>The blocker node, or <c>null</c> if none is found.</value>
        public ServerLockGraphNode BlockerNode
        {
            get
            {
                // Linear scan over all nodes on each read; returns the first node whose SPID
                // equals BlockerSpid, so duplicate SPIDs resolve to the earliest one.
                for (int i = 0; i < Graph.Nodes.Count; i++)
                {
                    if (Graph.Nodes[i] is ServerLockGraphNode)
                    {
                        ServerLockGraphNode cand = Graph.Nodes[i] as ServerLockGraphNode;
                        // With the default BlockerSpid of 0, this matches any node whose SPID is
                        // still 0, including this node itself.
                        if (cand.SPID == this.BlockerSpid)
                        {
                            return cand;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Gets or sets the blocker spid.
        /// </summary>
        /// <value>The blocker spid.</value>
        public int BlockerSpid
        {
            get { return (int)Properties["Blocker SPID"]; }
            set { Properties["Blocker SPID"] = value; }
        }

        /// <summary>
        /// Gets or sets the database name.
        /// </summary>
        /// <value>The name of the database.</value>
        public string DatabaseName
        {
            get { return (string)Properties["Database Name"]; }
            set { Properties["Database Name"] = value; }
        }

        /// <summary>
        /// Inverse of BlockerNode: every node naming this SPID as its blocker, rebuilt on each
        /// call; empty list when none.
        /// </summary>
        public List<ServerLockGraphNode> BlockedByNode
        {
            get
            {
                List<ServerLockGraphNode> retVal = new List<ServerLockGraphNode>();
                for (int i = 0; i < Graph.Nodes.Count; i++)
                {
                    if (Graph.Nodes[i] is ServerLockGraphNode)
                    {
                        ServerLockGraphNode cand = Graph.Nodes[i] as ServerLockGraphNode;
                        // A node whose SPID and BlockerSpid are equal lists itself here.
                        if (cand.BlockerSpid == this.SPID)
                        {
                            retVal.Add(cand);
                        }
                    }
                }
                return retVal;
            }
        }

        /// <summary>
        /// Gets or sets the name of the object.
        /// </summary>
        /// <value>The name of the object.</value>
        public string ObjectName
        {
            get { return (string)Properties["Object Name"]; }
            set { Properties["Object Name"] = value; }
        }

        public ServerLockGraph ServerLockGraph
        {
            // Null when the node belongs to a graph that is not a ServerLockGraph.
            get { return Graph as ServerLockGraph; }
        }

        public int Slide
        {
            get { return (int)Properties["Slide"];}
            set { Properties["Slide"] = value; }
        }

        /// <summary>
        /// Gets or sets the source code.
        /// </summary>
        /// <value>The source code.</value>
        public string SourceCode
        {
            get { return _sourceCode; }
            set { _sourceCode = value; }
        }

        public int SPID
        {
            get { return (int)Properties["SPID"];}
            set { Properties["SPID"] = value; }
        }

        /// <summary>
        /// Read-only reference; callers fill the list in place, and it is never null.
        /// </summary>
        public List<String> TextData
        {
            get { return _textData; }
        }

        /// <summary>
        /// Gets the trans count.
        /// </summary>
        /// <value>The trans count.</value>
        public int TransCount
        {
            get { return (int)Properties["Trans Count"]; }
            set { Properties["Trans Count"] = value; }
        }

        public string WaitTime
        {
            get { return (string)Properties["Wait Time"]; }
            set { Properties["Wait Time"]=value; }
        }

        public string LastWaitType
        {
            get { return (string)Properties["Last Wait Type"]; }
            set { Properties["Last Wait Type"] = value; }
        }

        #endregion Properties 

        #region Methods (2) 


        // Public Methods (2) 

        /// <summary>
        /// Gets the converted source code.
        /// </summary>
        /// <returns>Source code witout any Variable-Value</returns>
        public string GetConvertedSourceCode()
        {
            // Line breaks and tabs become spaces first so the non-greedy string pattern below can
            // match literals that spanned lines.
            string convSrc = SourceCode.Replace('\n', ' ').Replace('\r', ' ').Replace('\t', ' ');
            //convert strings
            convSrc = Regex.Replace(convSrc, @"N?'.*?'", "*");
            //convert hex
            convSrc = Regex.Replace(convSrc, @"\b0x[\dA-F]+", "*");
            //convert dezimal
            convSrc = Regex.Replace(convSrc, @"\b\d+\b", "*");
            return convSrc;
        }

        public override string ToString()
        {
            return "SPID:" + this.SPID;
        }

        #endregion Methods 
    }
}
