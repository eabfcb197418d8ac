/*
 * Hosts a ToolWindowContainerCtrl in a panel that fills all but a strip at the right edge, where
 * the user can drag to resize it. Each drag step also stores the new width in the hosted control's
 * DefaultWidth. A 1500 ms timer hides the container once the pointer rests outside it over a
 * control not tagged with this container.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zalbemex.DbTools.Controls
{
  public class AutoHideContainerCtrl : UserControl
  {
    private IContainer components = null;
    public Panel panelContainer;
    private Timer timer1;
    private ToolWindowContainerCtrl _ctrl;
    /// <summary>
    /// True only between MouseDown and MouseUp on the grip strip, so MouseMove resizes only while
    /// dragging.
    /// </summary>
    bool _resizing = false;

    public AutoHideContainerCtrl()
    {
      InitializeComponent();
    }

    public AutoHideContainerCtrl(ToolWindowContainerCtrl ctrl)
    {
      InitializeComponent();

      _ctrl = ctrl;
      this.panelContainer.Controls.Add(_ctrl);
      _ctrl.Dock = DockStyle.Fill;

    }

    private void AutoHideContainerCtrl_MouseDown(object sender, MouseEventArgs e)
    {
      _resizing = true;
    }

    private void AutoHideContainerCtrl_MouseMove(object sender, MouseEventArgs e)
    {
      if (_resizing)
      {
        // e.X is in client coordinates, so the right edge follows the pointer: a pointer at x=200
        // gives width 203, keeping the strip under it.
        this.Width = e.X + 3;
        _ctrl.DefaultWidth = this.Width;
      }
    }

    private void AutoHideContainerCtrl_MouseUp(object sender, MouseEventArgs e)
    {
      _resizing = false;
    }

    private void AutoHideContainerCtrl_Paint(object sender, PaintEventArgs e)
    {
      e.Graphics.DrawLine(SystemPens.ControlDark, new Point(this.ClientSize.Width - 1, 0), new Point(this.ClientSize.Width - 1, this.ClientSize.Height));
    }

    private void timer1_Tick(object sender, EventArgs e)
    {
      if (this.Visible && panelContainer.Controls.Count > 0)
      {
        Point mousePos = Control.MousePosition;
        // Filled lazily from the form hosting this control, if no main form has been set yet.
        if (WinFormsServices.MainForm == null) WinFormsServices.MainForm = this.FindForm();
        if (!this.RectangleToScreen(this.ClientRectangle).Contains(mousePos))
        {
          Control c = WinFormsServices.GetControlAt(mousePos);
          // A pointer over a ToolStripContainer, or over no control, leaves the container shown.
          if (c is ToolStripContainer)
          {
            return;
          }
          if (c == null)
          {
            return;
          }

          if (c.Tag != this)
          {
            AutoHide();
          }
        }
      }
    }

    public void AutoHide()
    {
      // The width is zeroed as well as hidden, so a later show starts collapsed until it is sized
      // again.
      this.Width = 0;
      this.Visible = false;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.panelContainer = new System.Windows.Forms.Panel();
      this.timer1 = new System.Windows.Forms.Timer(this.components);
      this.SuspendLayout();
      // 
      // panelContainer
      // 
      this.panelContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.panelContainer.Cursor = System.Windows.Forms.Cursors.Default;
      this.panelContainer.Location = new System.Drawing.Point(0, 0);
      this.panelContainer.Name = "panelContainer";
      this.panelContainer.Size = new System.Drawing.Size(141, 366);
      this.panelContainer.TabIndex = 0;
      // 
      // timer1
      // 
      this.timer1.Enabled = true;
      this.timer1.Interval = 1500;
      this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
      // 
      // AutoHideContainerCtrl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.panelContainer);
      this.Cursor = System.Windows.Forms.Cursors.VSplit;
      this.Name = "AutoHideContainerCtrl";
      this.Size = new System.Drawing.Size(146, 366);
      this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AutoHideContainerCtrl_MouseDown);
      this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.AutoHideContainerCtrl_MouseMove);
      this.Paint += new System.Windows.Forms.PaintEventHandler(this.AutoHideContainerCtrl_Paint);
      this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.AutoHideContainerCtrl_MouseUp);
      this.ResumeLayout(false);

    }
  }
}
