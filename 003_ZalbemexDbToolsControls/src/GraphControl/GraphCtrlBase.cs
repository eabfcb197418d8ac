/*
 * Shows a graph as movable node controls on a drawing panel, with links painted between node
 * centers and a property grid beside it for the selected node. Setting Graph calls RefreshData,
 * which rebuilds one control per node through CreateNodeControl, fills the grid's object list,
 * restores the selection and then sizes the scroll bars in RefreshScroll. Scrolling shifts every
 * node control, and each control's LocationChanged handler moves its node's Location with it, so
 * links drawn from those locations follow. The paint handler stores each link's label rectangle,
 * and RefreshScroll reads those rectangles to include labels in the scrollable extent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zalbemex.DbTools.Common.Graph;
using Zalbemex.DbTools.Common.GraphicsServices;

namespace Zalbemex.DbTools.Controls.GraphControl
{
    public partial class GraphCtrlBase : UserControl
    {
        /// <summary>
        /// Pixels moved per scroll bar unit; RefreshScroll divides the overflow by these and the
        /// scroll handlers multiply unit changes by them, so both sides must use the same values.
        /// </summary>
        private const int SCROLL_COEFF_X = 5;
        private const int SCROLL_COEFF_Y = 5;

        private GraphBase _graph;
        /// <summary>
        /// Set while a scroll handler moves the node controls, so the RefreshScroll calls made by
        /// their LocationChanged handlers do not reset the scroll bars mid-scroll.
        /// </summary>
        bool _lockRefreshScroll = false;
        /// <summary>
        /// The scroll bars' values the nodes were last moved to. ScrollEventArgs.OldValue cannot
        /// stand for them: Mono's scroll bar leaves it at -1.
        /// </summary>
        int _lastHScrollValue = 0;
        int _lastVScrollValue = 0;

        public GraphCtrlBase()
        {
            InitializeComponent();

            // 啟用雙緩衝模式
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true); 
        }

        /// <summary>
        /// Factory for a node's control; subclasses can return their own type. RefreshData reads
        /// the returned control's Width and Height to center it on the node, so its size must
        /// already be set.
        /// </summary>
        public virtual Control CreateNodeControl(GraphNode node)
        {
            return new GraphNodeCtrlBase(node);
        }    

        public void RefreshData()
        {
            // The selection is carried across the rebuild by the node's "SPID" property. This
            // stays 0 when nothing is selected or the node has no SPID, so a rebuilt node whose
            // SPID is 0 then matches.
            int selectedNodeSPID = 0;
            if (propertyGridCtrl1.propertyGrid1.SelectedObject != null)
            {
                GraphNode selectedNode = this.propertyGridCtrl1.propertyGrid1.SelectedObject as GraphNode;
                if (selectedNode.Properties.ContainsKey("SPID"))
                    selectedNodeSPID = (int)selectedNode.Properties["SPID"];                 
            }
 
            // Old node controls are disposed first, since Clear only detaches them from the panel.
            for (int i = this.panelDraw.Controls.Count - 1; i >= 0; i--)
                this.panelDraw.Controls[i].Dispose();
            this.panelDraw.Controls.Clear();
            this.propertyGridCtrl1.Clear();

            if (this._graph == null) 
                return;

            GraphNode selectNode = null;
            Control[] nodeControls = new Control[this._graph.Nodes.Count];            
            for (int i = 0; i < this._graph.Nodes.Count; i++)
            {
                GraphNode node = this._graph.Nodes[i];

                Control ctrl = CreateNodeControl(node);

                // Node locations are centers: a 39 by 35 control for a node at (200, 100) gets its
                // top-left corner at (181, 83).
                ctrl.Location = new Point((int)node.Location.X - ctrl.Width / 2, (int)node.Location.Y - ctrl.Height / 2);
                nodeControls[i] = ctrl;

                this.propertyGridCtrl1.AddObjectToComboBox(node);
                
                // There is no break, so with duplicate SPIDs the last matching node becomes the
                // selection.
                if (node.Properties.ContainsKey("SPID")
                    && (int)node.Properties["SPID"] == selectedNodeSPID)
                {
                    selectNode = node;
                }
            }
            this.panelDraw.Controls.AddRange(nodeControls);

            // Falls back to the first node; an empty graph leaves the selection null.
            if (selectNode == null && this._graph.Nodes.Count > 0)
                selectNode = this._graph.Nodes[0];
            this.SelectedObject = selectNode;

            // refresh scrollbar
            this.RefreshScroll();
        }

        /// <summary>
        /// Assigning the same reference returns early without rebuilding; call RefreshData to
        /// rebuild after the graph changes in place.
        /// </summary>
        public GraphBase Graph
        {
            get { return this._graph; }
            set
            {
                if (this._graph == value) 
                    return;
                this._graph = value;  
                this.RefreshData(); 
            }
        }

        /// <summary>
        /// Replaces the graph without rebuilding node controls or the grid, so the existing
        /// controls keep their old nodes until RefreshData runs.
        /// </summary>
        public void SetGraphNoRefresh(GraphBase graph)
        {
            this._graph = graph;
        }

        public object SelectedObject
        {
            get { return this.propertyGridCtrl1.SelectedObject; }
            set { this.propertyGridCtrl1.SelectedObject = value; }
        }

        /// <summary>
        /// Hook that a node control calls after a mouse press has selected its node; the base does
        /// nothing.
        /// </summary>
        public virtual void SelectedChangedByUser()
        {
            return;
        }

        private void panelDraw_Paint(object sender, PaintEventArgs e)
        {
            if (this._graph == null) 
                return;
            
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            /* draw links, first draw all the arrows */
            for (int i = 0; i < this._graph.Links.Count; i++)
            {
                // The first pass draws every arrow from parent center to child center and records
                // where its label goes, so labels drawn in the second pass sit on top of all
                // arrows.
                GraphNodeLink link = this._graph.Links[i];
                int x1 = (int)link.ParentNode.Location.X;
                int y1 = (int)link.ParentNode.Location.Y;
                int x2 = (int)link.ChildNode.Location.X;
                int y2 = (int)link.ChildNode.Location.Y;

                GraphicsServices.DrawArrowWithoutText(e.Graphics, Pens.Red, 
                    x1, y1, x2, y2, 12, 4, link.Text, ArrowPosition.Middle);
                // TextLocation is computed only here, during painting; RefreshScroll uses the
                // value left by the last paint.
                link.TextLocation = GraphicsServices.GetArrowTextLocation(e.Graphics, 
                    x1, y1, x2, y2, link.Text, 30);
            }

            /* then draw all the texts */
            for (int i = 0; i < this._graph.Links.Count; i++)
            {
                GraphNodeLink link = this._graph.Links[i];

                // A label is skipped when an earlier link has the same text and an overlapping
                // rectangle, so stacked identical labels are drawn once.
                bool hasDrawn = false;
                for (int j = 0; j < i; j++)
                {
                    GraphNodeLink link2 = this._graph.Links[j];
                    if (link.Text == link2.Text && link.TextLocation.IntersectsWith(link2.TextLocation))
                    {
                        hasDrawn = true;
                        break;
                    }
                }
                if (!hasDrawn)
                    GraphicsServices.DrawTextOnLine(e.Graphics, link.TextLocation, link.Text); 
            }
        }

        /// <summary>
        /// Marks the control whose node is the grid's selection and unmarks all others, then
        /// repaints; children that are not GraphNodeCtrlBase are skipped.
        /// </summary>
        private void propertyGridCtrl1_SelectedObjectChanged(object sender, EventArgs e)
        {
            for (int i = 0; i < this.panelDraw.Controls.Count; i++)
            {
                GraphNodeCtrlBase ctrl = this.panelDraw.Controls[i] as GraphNodeCtrlBase;
                if (ctrl == null)
                    continue;

                if (ctrl.Node.Equals(this.propertyGridCtrl1.SelectedObject))
                {
                    ctrl.OnSelected();
                }
                else
                {
                    ctrl.OnDeselected();
                }
            }
            this.panelDraw.Refresh();
        }

        public int GraphPanelWidth
        {
            get { return this.panelDraw.Width; }
        }

        public int GraphPanelHeight
        {
            get { return this.panelDraw.Height; }
        }

        /// <summary>
        /// Joins the panel's client area with the bounds of every node control and link label, each
        /// padded by 30 pixels, and maps the overflow to scroll bar ranges. Reads _graph.Links, so
        /// a graph must be set.
        /// </summary>
        internal void RefreshScroll()
        {
            if (_lockRefreshScroll)
                return;

            Rectangle totalRc = this.panelDraw.ClientRectangle;            
            int maxX = totalRc.Right;
            int maxY = totalRc.Bottom;

            foreach (Control ctrl in this.panelDraw.Controls)
            {
                // Left and top only move below the panel origin; right and bottom are tracked in
                // maxX and maxY because changing X keeps the width and would shift Right.
                totalRc.X = Math.Min(totalRc.Left, ctrl.Left - 30);
                totalRc.Y = Math.Min(totalRc.Top, ctrl.Top - 30);
                maxX = Math.Max(maxX, ctrl.Right + 30);
                maxY = Math.Max(maxY, ctrl.Bottom + 30);
            }

            for (int i = 0; i < _graph.Links.Count; i++)
            {
                GraphNodeLink link = _graph.Links[i];

                totalRc.X = Math.Min(totalRc.Left, (int)link.TextLocation.Left - 30);
                totalRc.Y = Math.Min(totalRc.Top, (int)link.TextLocation.Top - 30);
                maxX = Math.Max(maxX, (int)link.TextLocation.Right + 30);
                maxY = Math.Max(maxY, (int)link.TextLocation.Bottom + 30);
            }

            totalRc.Width = maxX - totalRc.Left;
            totalRc.Height = maxY - totalRc.Top;

            if (totalRc.Width > this.panelDraw.Width)
            {
                // Example: panel 400 wide, content from -100 to 600 gives width 700, Maximum (700
                // - 400) / 5 + 1 = 61, Value 100 / 5 = 20 since content left of the origin counts
                // as already scrolled past, and LargeChange 61 / 10 + 1 = 7.
                this.hScrollBar1.Maximum = (totalRc.Width - this.panelDraw.Width) / SCROLL_COEFF_X + 1;
                this.hScrollBar1.Value = -totalRc.Left / SCROLL_COEFF_X;
                this.hScrollBar1.LargeChange = this.hScrollBar1.Maximum / 10 + 1;                               
            }
            else
            {
                // Value is zeroed before Maximum so it never lies above the new maximum.
                this.hScrollBar1.Value = 0;
                this.hScrollBar1.Maximum = 0;
            }
            // This is the baseline the next Scroll event measures its offset from.
            _lastHScrollValue = this.hScrollBar1.Value;

            if (totalRc.Height > this.panelDraw.Height)
            {
                this.vScrollBar1.Maximum = (totalRc.Height - this.panelDraw.Height) / SCROLL_COEFF_Y + 1;
                this.vScrollBar1.Value = -totalRc.Top / SCROLL_COEFF_Y;
                this.vScrollBar1.LargeChange = this.vScrollBar1.Maximum / 10 + 1;          
            }
            else
            {
                this.vScrollBar1.Value = 0;
                this.vScrollBar1.Maximum = 0;
            }
            _lastVScrollValue = this.vScrollBar1.Value;
        }

        private void hScrollBar1_Scroll(object sender, ScrollEventArgs e)
        {
            this._lockRefreshScroll = true;
            try
            {
                // Moving the bar right (NewValue above the last value) shifts every node left by
                // 5 pixels per unit.
                int xoffset = (_lastHScrollValue - e.NewValue) * SCROLL_COEFF_X;
                _lastHScrollValue = e.NewValue;
                foreach (Control ctrl in this.panelDraw.Controls)
                {
                    GraphNodeCtrlBase nodeCtrl = ctrl as GraphNodeCtrlBase;
                    // Every panel child is expected to be a GraphNodeCtrlBase here. The flag stops
                    // each moved control from repainting the panel on its own; its node location
                    // is still updated.
                    nodeCtrl.lockLocationChanged = true;
                    try
                    {
                        ctrl.Left += xoffset;
                    }
                    finally
                    {
                        nodeCtrl.lockLocationChanged = false;
                    }
                }
            }
            finally
            {
                // Cleared in finally so a failing move cannot leave RefreshScroll locked; this
                // single Refresh stands in for the suppressed per-control repaints.
                this._lockRefreshScroll = false;
                this.panelDraw.Refresh();
            }
        }

        private void vScrollBar1_Scroll(object sender, ScrollEventArgs e)
        {
            this._lockRefreshScroll = true;
            try
            {
                // Example: last value 5 and new value 2 give (5 - 2) * 5 = 15, so every node moves
                // 15 pixels down.
                int yoffset = (_lastVScrollValue - e.NewValue) * SCROLL_COEFF_Y;
                _lastVScrollValue = e.NewValue;
                foreach (Control ctrl in this.panelDraw.Controls)
                {
                    GraphNodeCtrlBase nodeCtrl = ctrl as GraphNodeCtrlBase;
                    nodeCtrl.lockLocationChanged = true;
                    try
                    {
                        ctrl.Top += yoffset;
                    }
                    finally
                    {
                        nodeCtrl.lockLocationChanged = false;
                    }
                }
            }
            finally
            {
                this._lockRefreshScroll = false;
                this.panelDraw.Refresh();
            }
        }
    }
}
