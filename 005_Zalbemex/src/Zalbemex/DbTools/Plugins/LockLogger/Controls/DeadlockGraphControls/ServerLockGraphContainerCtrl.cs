using System.Windows.Forms;
using Zalbemex.DbTools.Plugins.LockLogger.LockSchema;

namespace Zalbemex.DbTools.Plugins.LockLogger.Controls.DeadlockGraphControls
{
    /// <summary>
    /// Holds the graph control under a caption that names the shown lock chain or deadlock.
    /// </summary>
    public partial class ServerLockGraphContainerCtrl : UserControl
    {
        public ServerLockGraphContainerCtrl()
        {
            InitializeComponent();
        }

        public ServerLockGraphCtrl GraphControl
        {
            get { return graphControl; }
        }

        /// <summary>
        /// Shows the graph (null clears it); selecting its first node shows that node's execution
        /// stack.
        /// </summary>
        internal void ShowGraph(ServerLockGraph graph)
        {
            if (graph == null)
                labelCaption.Text = string.Empty;
            else if (graph is DeadlockGraph)
                labelCaption.Text = "Deadlock at " + graph.Time.ToString() + ", victim SPID " + ((DeadlockGraph)graph).VictimSpid.ToString();
            else
                labelCaption.Text = "Lock chain at " + graph.Time.ToString();

            if (graph != null && graph.DatabaseName.Length > 0)
                labelCaption.Text += ", database " + graph.DatabaseName;

            graphControl.Graph = graph;
            if (graph == null)
                graphControl.RefreshExecutionStack();
        }
    }
}
