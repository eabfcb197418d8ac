using System;
using System.Windows.Forms;
using Zalbemex.DbTools.Controls.Png;

namespace Zalbemex.DbTools.Controls
{
    public partial class ToolWindowContainerCtrl : UserControl
    {
        /// <summary>
        /// A tool window is meant to sit either directly in a SplitterPanel, which is docked, or in
        /// a Panel inside an AutoHideContainerCtrl, which is auto-hidden. The methods below tell
        /// the two apart by the parent chain.
        /// </summary>
        public ToolWindowContainerCtrl()
        {
            InitializeComponent();
        }
        SplitterPanel _panel;
        int _defaultWidth = 0;
        protected virtual void OnToolWindowVisibleChanged(bool visible)
        { 
        
        }
        /// <summary>
        /// The code reads AutoHiding after the button's CheckOnClick has already toggled it, so the
        /// value here is the new state. When it is unchecked, the window is pulled out of the
        /// auto-hide container and docked back into its remembered SplitterPanel. When it is
        /// checked, the window's own split pane is collapsed.
        /// </summary>
        protected virtual void OnAutoHide()
        {
            if (!this.AutoHiding)
            {
                if ((Parent is Panel) && (Parent.Parent is AutoHideContainerCtrl))
                {
                    AutoHideContainerCtrl auto = Parent.Parent as AutoHideContainerCtrl;
                    if (auto != null)
                    {
                        auto.Visible = false;
                    }
                    // SplitterPanel keeps the panel captured by ToolWindowContainerCtrl_ParentChanged, so
                    // it still names the dock target after the control has been reparented.
                    if (SplitterPanel != null)
                    {
                        SplitContainer split = SplitterPanel.Parent as SplitContainer;
                        // Adding the control to a new Controls collection removes it from the
                        // auto-hide panel, so the auto-hide container is left empty.
                        SplitterPanel.Controls.Add(this);
                        this.Dock = DockStyle.Fill;
                        if (split.Panel1 == SplitterPanel)
                        {
                            split.Panel1Collapsed = false;
                        }
                        else
                        {
                            split.Panel2Collapsed = false;
                        }
                    }
                }
            }
            else
            {
                if (Parent is SplitterPanel)
                {
                    SplitterPanel panel = Parent as SplitterPanel;
                    SplitContainer split = panel.Parent as SplitContainer;
                    if (split.Panel1 == panel)
                    {
                        split.Panel1Collapsed = true;
                    }
                    else
                    {
                        split.Panel2Collapsed = true;
                    }
                    // The width is saved before hiding so that DefaultWidth can later report the
                    // docked size, even if the auto-hide host resizes the control.
                    _defaultWidth = this.Width;
                }
            }
        }
        /// <summary>
        /// This collapses the pane that holds the window. If the window is auto-hidden, it is first
        /// docked back, so the same collapse applies in both states.
        /// </summary>
        protected virtual void OnClose()
        {
            if( (Parent is Panel) && (Parent.Parent is SplitContainer) )
            {
                SplitContainer split = Parent.Parent as SplitContainer;
                if (split.Panel1 == this.SplitterPanel)
                {
                    split.Panel1Collapsed = true;
                }
                else if (split.Panel2 == this.SplitterPanel)
                {
                    split.Panel2Collapsed = true;
                }
            }
            else
            {
                this.AutoHiding = false;
                this.OnAutoHide();
                // After OnAutoHide re-docks the control, Parent is the SplitterPanel and
                // Parent.Parent is its SplitContainer. If no SplitterPanel was ever recorded, the
                // parent chain is different or missing, the cast gives null and the method returns early.
                SplitContainer split = Parent?.Parent as SplitContainer;
                if (split == null)
                {
                    // Returning here skips OnToolWindowVisibleChanged(false).
                    return;
                }
                if (split.Panel1 == this.SplitterPanel)
                {
                    split.Panel1Collapsed = true;
                }
                else if (split.Panel2 == this.SplitterPanel)
                {
                    split.Panel2Collapsed = true;
                }
            }
            OnToolWindowVisibleChanged(false);
        }
        /// <summary>
        /// Handle the AutoHide button click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAutoHide_Click(object sender, EventArgs e)
        {
            OnAutoHide();
        }
        private void btnClose_Click(object sender, EventArgs e) 
        {
            OnClose();
        }
        /// <summary>
        /// Show ToolWindow
        /// </summary>
        public void ShowToolWindow()
        {
            // Only a docked window can be shown this way. An auto-hidden one just raises the
            // visibility notification.
            if (!AutoHiding && (Parent is Panel) && (Parent.Parent is SplitContainer))
            {
                SplitContainer split = Parent.Parent as SplitContainer;
                if (split.Panel1 == this.SplitterPanel)
                {
                    split.Panel1Collapsed = false;
                }
                else if (split.Panel2 == this.SplitterPanel)
                {
                    split.Panel2Collapsed = false;
                }
            }
            OnToolWindowVisibleChanged(true);
        }
        /// <summary>
        /// Hide ToolWindow
        /// </summary>
        public void HideToolWindow()
        {
            this.btnClose_Click(this, EventArgs.Empty);
        }
        /// <summary>
        /// Make ToolWindow into AutoHide state
        /// </summary>
        public void AutoHideToolWindow()
        {
            // The button is checked before OnAutoHide runs because OnAutoHide reads the new state
            // from the button.
            this.btnAutoHide.Checked = true;
            OnAutoHide();
        }

        /// <summary>
        /// Get/Set whether the toolwindow is auto-hided or not
        /// </summary>
        public bool AutoHiding
        {
            get { return this.btnAutoHide.Checked; }
            set { this.btnAutoHide.Checked = value; }
        }
        /// <summary>
        /// Get/Set the SplitterPanel which contains the tool window
        /// </summary>
        public SplitterPanel SplitterPanel
        {
            get { return _panel; }
            set { _panel = value; }
        }
        /// <summary>
        /// Get the default Width of the ToolWindow
        /// and set the default width
        /// </summary>
        public int DefaultWidth
        {
            get 
            {
                // A value of 0 or less means no width has been recorded yet. In that case the
                // current width is returned.
                if (_defaultWidth > 0)
                    return _defaultWidth;
                else
                    return this.Width;
            }
            set { _defaultWidth = value; }
        }

        /// <summary>
        /// Check the itself and get the container of itself
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolWindowContainerCtrl_ParentChanged(object sender, EventArgs e)
        {
            if (this.Parent is SplitterPanel)
            {
                this._panel = this.Parent as SplitterPanel;
            }
        }

        /// <summary>
        /// Get/Set the caption of ToolWindow
        /// </summary>
        public string Caption
        {
            get { return this.toolStripLabel1.Text; }
            set { toolStripLabel1.Text = value; }
        }
    }
}
