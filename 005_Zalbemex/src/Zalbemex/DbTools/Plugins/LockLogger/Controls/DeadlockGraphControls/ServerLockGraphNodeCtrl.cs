/*
 * Draws one node of a lock graph as a 32x32 control showing the node's SPID centred over a
 * background image. The Paint handler picks the image by selection state. For a DeadlockGraphNode,
 * it also checks whether the node's SPID is the graph's victim SPID. A balloon tooltip shows the
 * node's source code.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Zalbemex.DbTools.Common.Graph;
using Zalbemex.DbTools.Controls.GraphControl;
using Zalbemex.DbTools.Plugins.LockLogger.Properties;
using Zalbemex.DbTools.Plugins.LockLogger.LockSchema;

namespace Zalbemex.DbTools.Plugins.LockLogger.Controls.DeadlockGraphControls
{
	/// <summary>
	/// Summary description for ServerLockGraphNodeCtrl.
	/// </summary>
	public class ServerLockGraphNodeCtrl : GraphNodeCtrlBase
	{
        #region Static member fields

        /// <summary>
        /// These images are static and shared by every node control, so an instance must not
        /// dispose them.
        /// </summary>
        private static Image imageNode = Resources.node;
        private static Image imageNodeSelected = Resources.node_selected;
        private static Image imageNodeDeleted = Resources.node_deleted;
        private static Image imageNodeDeletedSelected = Resources.node_deleted_selected;

        #endregion

        #region Instance Member Fields

        private ServerLockGraphNode _node;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.ComponentModel.IContainer components = null;

        #endregion

        public ServerLockGraphNodeCtrl(ServerLockGraphNode node) : base(node)
        {
            InitializeComponent();
            // User painting with double buffering, because Paint redraws the whole client area
            // each time.
            this.SetStyle(ControlStyles.UserPaint
                | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
            // Strips leading and trailing newlines, carriage returns and spaces from the tooltip
            // text. toolTip1 exists only after InitializeComponent, which is why that call comes
            // first.
            toolTip1.SetToolTip(this, node.SourceCode.Trim(new char[]{'\n', '\r', ' '}));
            _node = node;
        }

        private void DeadlockGraphNodeCtrl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Color c = Color.LightBlue;
            Color pen = Color.DarkBlue;
            Image bgImage = imageNode;
            Font font = this.Font;

            if (this.Selected)
            {
                bgImage = imageNodeSelected;
                font = new Font(this.Font, FontStyle.Bold);
            }

            // Example: a victim node that is selected gets imageNodeDeletedSelected, and an
            // unselected victim gets imageNodeDeleted. Any other node keeps the plain or selected
            // image.
            if (this.Node is DeadlockGraphNode)
            {
                DeadlockGraph graph = this.Node.Graph as DeadlockGraph;
                if (graph.VictimSpid == _node.SPID)
                {
                    if (this.Selected)
                    {
                        bgImage = imageNodeDeletedSelected;
                    }
                    else
                    {
                        bgImage = imageNodeDeleted;
                    }
                }
            }

            // The image is stretched to fill the client rectangle.
            e.Graphics.DrawImage(bgImage, this.ClientRectangle);

            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;

            e.Graphics.DrawString(
                _node.SPID.ToString(),
                font, Brushes.Black,
                this.ClientRectangle, sf);
            sf.Dispose();
            // Only the bold font made for the selected state belongs to this method, so only that
            // one is disposed. this.Font belongs to the control.
            if (font != this.Font)
                font.Dispose();
        }

        private void ServerLockGraphNodeCtrl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {

        }

        

        private void ServerLockGraphNodeCtrl_MouseEnter(object sender, EventArgs e)
        {
            toolTip1.SetToolTip(this, toolTip1.GetToolTip(this));
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // components owns toolTip1, so disposing it also releases the tooltip.
                if(components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

		/// <summary>
		/// Builds the tooltip inside components and wires the MouseMove, MouseEnter and Paint
		/// handlers.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // toolTip1
            // 
            this.toolTip1.IsBalloon = true;
            // 
            // ServerLockGraphNodeCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "ServerLockGraphNodeCtrl";
            this.Size = new System.Drawing.Size(32, 32);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ServerLockGraphNodeCtrl_MouseMove);
            this.MouseEnter += new System.EventHandler(this.ServerLockGraphNodeCtrl_MouseEnter);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.DeadlockGraphNodeCtrl_Paint);
            this.ResumeLayout(false);

        }
    }
}
