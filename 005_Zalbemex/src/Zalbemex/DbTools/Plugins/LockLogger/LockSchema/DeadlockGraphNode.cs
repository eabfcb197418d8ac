/*
 * Extends the server lock node for deadlock graphs: the constructor reshapes the inherited
 * property bag, and the typed accessors read and write its entries, so which keys exist decides
 * what each accessor returns.
 */
using System;
using System.Collections.Generic;

namespace Zalbemex.DbTools.Plugins.LockLogger.LockSchema
{
    public class DeadlockGraphNode: ServerLockGraphNode
    {
        #region Fields (1) 

        private bool _isVictim;

        #endregion Fields 

        #region Constructors (1) 

        public DeadlockGraphNode(DeadlockGraph graph):base(graph)
        {
            // Mode is seeded here because its getter indexes the key directly rather than probing
            // for it.
            Properties.Add("Mode", string.Empty);
            Properties.Remove("Last Wait Type");
            this.ExecutionStack = new List<FrameStack>();
        }

        #endregion Constructors 

        #region Properties (4) 

        /// <summary>
        /// Gets a value indicating whether this instance is victim.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is victim; otherwise, <c>false</c>.
        /// </value>
        public bool IsVictim
        {
            get { return _isVictim; }
            set { _isVictim = value;}
        }

        public string StatementType
        {
            get 
            { 
                object o = string.Empty;
                Properties.TryGetValue("Statement Type", out o);
                // Statement Type is never seeded, so until it is set this yields an empty string
                // instead of failing.
                return o == null ? string.Empty : o.ToString(); 
            }
            set { AddProperty("Statement Type", value); }
        }

        public string Mode
        {
            get { return (string)Properties["Mode"]; }
            set { Properties["Mode"] = value; }
        }

        /// <summary>
        /// Gets the deadlock graph.
        /// </summary>
        /// <value>The deadlock graph.</value>
        public DeadlockGraph DeadlockGraph
        {
            // Null when the owning graph is a plain ServerLockGraph rather than a DeadlockGraph.
            get { return Graph as DeadlockGraph; }
        }

        #endregion Properties 
    }
}
