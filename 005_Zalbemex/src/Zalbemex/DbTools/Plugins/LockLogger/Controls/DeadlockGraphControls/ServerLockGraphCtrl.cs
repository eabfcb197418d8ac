using System;
using System.Text;
using System.Windows.Forms;
using Zalbemex.DbTools.Common.Graph;
using Zalbemex.DbTools.Controls.GraphControl;
using Zalbemex.DbTools.Plugins.LockLogger.LockSchema;

namespace Zalbemex.DbTools.Plugins.LockLogger.Controls.DeadlockGraphControls
{
    /// <summary>
    /// Draws a lock chain or deadlock with one ServerLockGraphNodeCtrl per process. The chosen
    /// node (clicked, or picked in the property grid's list) shows its properties in the property
    /// grid, and its statement and execution stack below it.
    /// </summary>
    public partial class ServerLockGraphCtrl : GraphCtrlBase
    {
        private Plugin _plugin;

        public ServerLockGraphCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The plug-in the execution stacks of lock nodes are loaded from.
        /// </summary>
        internal Plugin Plugin
        {
            get { return _plugin; }
            set { _plugin = value; }
        }

        public override Control CreateNodeControl(GraphNode node)
        {
            return new ServerLockGraphNodeCtrl((ServerLockGraphNode)node);
        }

        private void propertyGridCtrl1_SelectedNodeChanged(object sender, EventArgs e)
        {
            RefreshExecutionStack();
        }

        /// <summary>
        /// Shows the selected node's statement and execution stack. A deadlock node carries its
        /// stack from the deadlock report; a lock node's stack is loaded from the plug-in.
        /// </summary>
        internal void RefreshExecutionStack()
        {
            ServerLockGraphNode node = SelectedObject as ServerLockGraphNode;
            if (node == null)
            {
                textExecutionStack.Text = string.Empty;
                return;
            }

            StringBuilder text = new StringBuilder();
            text.Append("SPID ").Append(node.SPID).Append(":").Append(Environment.NewLine);
            text.Append(node.SourceCode.Trim()).Append(Environment.NewLine).Append(Environment.NewLine);
            text.Append("Execution stack:").Append(Environment.NewLine);

            bool isDeadlockNode = node is DeadlockGraphNode;
            if (!isDeadlockNode && _plugin != null)
            {
                try
                {
                    _plugin.LoadExecutionStack(node);
                }
                catch (Exception ex)
                {
                    text.Append("(not available: ").Append(ex.Message).Append(")").Append(Environment.NewLine);
                }
            }

            if (node.ExecutionStack == null || node.ExecutionStack.Count == 0)
                text.Append("(empty)");
            else
            {
                foreach (FrameStack frame in node.ExecutionStack)
                {
                    text.Append(frame.ProcName);
                    if (frame.Line >= 0)
                        text.Append(" (line ").Append(frame.Line).Append(")");
                    text.Append(": ");
                    // A deadlock frame holds its statement; a lock frame holds the whole module
                    // text, whose statement lies at the byte offsets stmtstart..stmtend.
                    text.Append(isDeadlockNode ? frame.Text.Trim() : GetStatement(frame).Trim());
                    text.Append(Environment.NewLine);
                }
            }

            textExecutionStack.Text = text.ToString();
        }

        private static string GetStatement(FrameStack frame)
        {
            string s = frame.Text;
            int start = frame.StmtStart > 0 ? Math.Min(frame.StmtStart / 2, s.Length) : 0;
            int end = frame.StmtEnd > 0 ? Math.Min(frame.StmtEnd / 2, s.Length) : s.Length;
            if (end <= start)
                return s.Substring(start);
            return s.Substring(start, end - start);
        }
    }
}
