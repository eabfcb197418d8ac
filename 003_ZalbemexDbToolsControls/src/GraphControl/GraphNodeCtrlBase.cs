/*
 * Draggable control standing for one graph node inside GraphCtrlBase's drawing panel. A
 * left-button drag moves it by the mouse's travel in the panel's coordinates, and every location
 * change writes the control's center back into the node and asks the owning GraphCtrlBase to
 * recompute its scroll bars.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zalbemex.DbTools.Common.Graph;

namespace Zalbemex.DbTools.Controls.GraphControl
{
    public partial class GraphNodeCtrlBase : UserControl
    {
        GraphNode _node = null;
        bool _dragging = false;
        bool _selected = false;
        Point _startDraggingMousePosition = new Point(0, 0);
        Point _startControlPos = new Point(0, 0);
        /// <summary>
        /// Set by GraphCtrlBase's scroll handlers to suppress the panel repaint in LocationChanged
        /// while many controls move at once.
        /// </summary>
        internal bool lockLocationChanged = false;

        public GraphNodeCtrlBase(GraphNode node)
        {
            InitializeComponent();
            this._node = node;

            this.Cursor = Cursors.Hand;
        }

        public GraphNodeCtrlBase()
        {
            InitializeComponent();            
        }

        public virtual void OnSelected()
        {
            _selected = true;
        }

        public virtual void OnDeselected()
        {
            _selected = false;
        }
          
        private void GraphNodeCtrlBase_Click(object sender, EventArgs e)
        {

        }

        public bool Selected
        {
            get { return this._selected; }
        }

        public GraphNode Node
        {
            get { return this._node; }
        }

        private void GraphNodeCtrlBase_MouseDown(object sender, MouseEventArgs e)
        {
            _dragging = true;

            // Positions are kept in the parent's client coordinates, which do not move with the
            // control, unlike e.Location.
            Point screenPoint = this.PointToScreen(e.Location);
            Point parentPoint = this.Parent.PointToClient(screenPoint);
            _startDraggingMousePosition = parentPoint;
            _startControlPos = this.Location; 

            // Four levels up is GraphCtrlBase: drawing panel, split panel, split container, then
            // the control itself.
            GraphCtrlBase graphCtrlBase = (this.Parent.Parent.Parent.Parent as GraphCtrlBase);
            graphCtrlBase.SelectedObject = this._node;
            graphCtrlBase.SelectedChangedByUser();
            if (this.Parent != null)
                this.Parent.Refresh();
        }

        private void GraphNodeCtrlBase_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.Parent == null)
                return;

            if (_dragging)
            {
                // Dragging follows the left button only; with other buttons the control stays put.
                if (e.Button == MouseButtons.Left)
                {
                    Point screenPoint = this.PointToScreen(e.Location);
                    Point parentPoint = this.Parent.PointToClient(screenPoint);
                    // Example: control at (100, 50) pressed at (120, 60); the mouse now at (150,
                    // 55) puts the control at (130, 45).
                    int diffX = parentPoint.X - _startDraggingMousePosition.X;
                    int diffY = parentPoint.Y - _startDraggingMousePosition.Y;

                    int left = _startControlPos.X + diffX;
                    int top = _startControlPos.Y + diffY;

                    if (left != this.Left)
                        this.Left = left;
                    if (top != this.Top)
                        this.Top = top;
                }
            }
        }

        private void GraphNodeCtrlBase_MouseUp(object sender, MouseEventArgs e)
        {
            _dragging = false;
        }

        private void GraphNodeCtrlBase_LocationChanged(object sender, EventArgs e)
        {
            if (_node != null)
            {
                // The node stores the center, using integer halves: a 39 by 35 control at (100,
                // 50) gives (119, 67).
                _node.Location = new PointF(
                    this.Location.X + this.Width / 2, 
                    this.Location.Y + this.Height / 2);

                
                if (this.Parent != null)
                {
                    GraphCtrlBase graphCtrlBase = (this.Parent.Parent.Parent.Parent as GraphCtrlBase);
                    graphCtrlBase.RefreshScroll();
                }
            }

            if (this.Parent != null && !this.lockLocationChanged)
            {
                this.Parent.Refresh();
            }
        }
    }
}
