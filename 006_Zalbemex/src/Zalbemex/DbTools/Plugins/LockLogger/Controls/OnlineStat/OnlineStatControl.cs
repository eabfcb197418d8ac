/*
 * Polls the server's process list and shows each process as a circle whose size, bitmap and ring
 * follow its recent activity, with a red line from each blocked process to its blocker. timer1
 * queries sysprocesses and rebuilds the spid-to-circle map, reusing existing circles so their
 * history and position carry over. timerRefresh recomputes radii, applies pairwise and wall
 * repulsion, moves the circles and repaints. Each tick handler disables its timer while running
 * and re-enables it in finally unless Close has been called. Mouse handlers drag circles and show
 * a tooltip with the process row plus its input buffer, and the context menu copies the same text
 * to the clipboard.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using Zalbemex.DbTools.Plugin.Framework;

namespace Zalbemex.DbTools.Plugins.LockLogger.Controls.OnlineStat
{
    public class OnlineStatControl : UserControl
    {
        /// <summary>
        /// The BIGINT casts let the tick handler unbox cpu, physical_io, waittime and open_tran as
        /// long; cpu is divided by 1000 on the server, and rows with an empty hostprocess or one
        /// program name are excluded.
        /// </summary>
        private const string _sqlReadProcesses = "SELECT spid, kpid, blocked, CAST(waittime AS BIGINT) as waittime, lastwaittype, waitresource, dbid, uid, CAST(cpu / 1000 AS BIGINT) as cpu, CAST(physical_io AS BIGINT) as physical_io, memusage, login_time , last_batch , ecid , CAST(open_tran AS BIGINT) as open_tran, status, hostname, program_name, hostprocess, cmd, nt_domain, nt_username, net_address, net_library, loginame, stmt_start, stmt_end FROM master.dbo.sysprocesses where hostprocess <> '' AND program_name <> 'Zalbemex.SqlTools.DeadlockDetector'";

        private PluginBase _plugin;
        /// <summary>
        /// Circle centre at the moment of the left press, used with _mouseDragPoint to move the
        /// circle by the mouse's offset.
        /// </summary>
        private Point _movingSpidPoint;
        private Point _mouseDragPoint;
        /// <summary>
        /// Current circles keyed by spid; replaced as a whole on every poll, so spids no longer
        /// returned disappear.
        /// </summary>
        private Dictionary<int, Circle3D> _spidToProcesses = new Dictionary<int, Circle3D>();
        /// <summary>
        /// Set by Close so the tick handlers' finally blocks stop re-enabling the timers.
        /// </summary>
        private bool _isClosed = false;
        /// <summary>
        /// Spid of the circle being dragged, 0 when none.
        /// </summary>
        private int _movingSpid = 0;
        private Color _gradientBackColor = SystemColors.Control;
        /// <summary>
        /// When false, the refresh tick still moves circles but does not repaint.
        /// </summary>
        private bool _enableRefreshAnimation = true;

        private Timer timer1;
        private Timer timerRefresh;
        private ToolTip toolTip1;
        private ContextMenuStrip contextMenuCircle;
        private ToolStripMenuItem copyInfoToClipboardToolStripMenuItem;
        private IContainer components = null;

        public OnlineStatControl(PluginBase plugin)
        {
            InitializeComponent();
            _plugin = plugin;
            // Double buffering with all painting done in WM_PAINT keeps the frequent Refresh calls
            // from flickering.
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.UpdateStyles();
            timer1.Enabled = true;
            timerRefresh.Enabled = true;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The timer is stopped during the query so a slow query cannot stack ticks; finally
            // restarts it unless the control was closed.
            timer1.Enabled = false;
            try
            {
                // In XML data mode no query runs and the current circles stay as they are.
                if (_plugin.IsDataXML)
                {
                    return;
                }

                Dictionary<int, Circle3D> processes = new Dictionary<int, Circle3D>();
                DataTable table = _plugin.DatabaseServices.ExecuteSql(_plugin.Connection, _sqlReadProcesses);
                Random random = new Random();
                foreach (DataRow row in table.Rows)
                {
                    // spid and blocked unbox as short, matching their smallint type in
                    // sysprocesses; the other numeric columns were cast to BIGINT in the query.
                    int spid = (short)row["spid"];
                    int blocked = (short)row["blocked"];
                    long cpu = (long)row["cpu"];
                    long physicalIO = (long)row["physical_io"];
                    long waitTime = (long)row["waittime"];
                    long openTran = (long)row["open_tran"];

                    Circle3D circle;
                    // A new spid gets a circle of radius 15 at a random position at least 50
                    // pixels from the left and top. With a 758-pixel-wide control x ranges from 50
                    // to 707, and a control narrower than 110 pixels still gets a range of 10.
                    if (!_spidToProcesses.ContainsKey(spid))
                    {
                        circle = new Circle3D(spid);
                        circle.SetBounds(random.Next(Math.Max(10, this.Width - 100)) + 50, random.Next(Math.Max(10, this.Height - 100)) + 50, 15f);
                    }
                    else
                    {
                        circle = _spidToProcesses[spid];
                    }
                    // If several rows share a spid, each adds a sample to the same circle and the
                    // last row forms the hint.
                    processes[spid] = circle;
                    circle.AddData(cpu, physicalIO, waitTime, blocked, openTran);
                    circle.SetHintData(row);
                }
                _spidToProcesses = processes;
            }
            finally
            {
                timer1.Enabled = !_isClosed;
            }
        }

        /// <summary>
        /// Stops both timers; the flag keeps a running tick handler from re-enabling them in its
        /// finally block.
        /// </summary>
        internal void Close()
        {
            _isClosed = true;
            timer1.Enabled = false;
            timerRefresh.Enabled = false;
        }

        private void timerRefresh_Tick(object sender, EventArgs e)
        {
            timerRefresh.Enabled = false;
            try
            {
                // Each metric is divided by its largest value over all circles, so weight runs
                // from 0 to 3 and the target radius from 15 to 105; a metric whose maximum is 0
                // adds nothing.
                if (_spidToProcesses.Count > 0)
                {
                    long maxCpu = 0L;
                    long maxPhIO = 0L;
                    long maxWait = 0L;
                    foreach (Circle3D circle in _spidToProcesses.Values)
                    {
                        maxCpu = Math.Max(maxCpu, circle.CPUtotal);
                        maxPhIO = Math.Max(maxPhIO, circle.PhIOtotal);
                        maxWait = Math.Max(maxWait, circle.Waittotal);
                    }

                    foreach (Circle3D circle in _spidToProcesses.Values)
                    {
                        double weight = 0d;
                        if (maxCpu > 0L)
                        {
                            weight += (double)circle.CPUtotal / maxCpu;
                        }
                        if (maxPhIO > 0L)
                        {
                            weight += (double)circle.PhIOtotal / maxPhIO;
                        }
                        if (maxWait > 0L)
                        {
                            weight += (double)circle.Waittotal / maxWait;
                        }

                        // Example: half the busiest CPU and nothing else gives weight 0.5 and
                        // target 30; a circle at radius 20 then grows to 21, because the radius
                        // moves at most one pixel per tick.
                        float radius = (int)(15d + weight * 30d);
                        float currentRadius = circle.Radius;
                        if (radius > currentRadius)
                        {
                            radius = Math.Min(radius, currentRadius + 1f);
                        }
                        else
                        {
                            radius = Math.Max(radius, currentRadius - 1f);
                        }
                        circle.Radius = radius;
                    }
                }

                // Forces are added to the speeds before the move, so this must run before the loop
                // below.
                CalculateIntersection();

                foreach (Circle3D circle in _spidToProcesses.Values)
                {
                    // Speeds decay by 5% per tick. The new centre is then clamped so the bounds,
                    // ring included, stay one pixel inside the control.
                    circle.SpeedX = circle.SpeedX * 0.95f;
                    circle.SpeedY = circle.SpeedY * 0.95f;
                    float x = circle.CenterX + circle.SpeedX;
                    float y = circle.CenterY + circle.SpeedY;
                    if (x - circle.Width / 2f < 1f)
                    {
                        x = 1f + circle.Width / 2f;
                    }
                    if (x + circle.Width / 2f >= this.Width)
                    {
                        x = this.Width - circle.Width / 2f - 1f;
                    }
                    if (y < 1f + circle.Height / 2f)
                    {
                        y = 1f + circle.Height / 2f;
                    }
                    if (y + circle.Height / 2f >= this.Height)
                    {
                        y = this.Height - circle.Height / 2f - 1f;
                    }
                    circle.SetBounds(x, y, circle.Radius);
                }

                if (_enableRefreshAnimation)
                {
                    this.Refresh();
                }
            }
            finally
            {
                timerRefresh.Enabled = !_isClosed;
            }
        }

        private void CalculateIntersection()
        {
            foreach (Circle3D first in _spidToProcesses.Values)
            {
                foreach (Circle3D second in _spidToProcesses.Values)
                {
                    if (first == second)
                    {
                        continue;
                    }

                    // Repulsion is 50 divided by the squared distance between centres (at least
                    // 1), scaled by the other circle's radius over 15. At distance 10 with the
                    // other radius 30, that adds 1 to each speed component.
                    int force = 50;
                    float repulsion = force / Math.Max(1f, (first.CenterX - second.CenterX) * (first.CenterX - second.CenterX) + (first.CenterY - second.CenterY) * (first.CenterY - second.CenterY));
                    // Direction follows which side the other centre is on; when centres coincide
                    // on an axis, the higher spid goes positive, so the two circles split apart.
                    float directionX = first.CenterX > second.CenterX ? 1 : first.CenterX < second.CenterX ? -1 : first.Spid > second.Spid ? 1 : -1;
                    float directionY = first.CenterY > second.CenterY ? 1 : first.CenterY < second.CenterY ? -1 : first.Spid > second.Spid ? 1 : -1;
                    first.SpeedX += directionX * repulsion * second.Radius / 15f;
                    first.SpeedY += directionY * repulsion * second.Radius / 15f;

                    // Each edge pushes inward by 1 over the squared gap to it. This sits in the
                    // inner loop, so it is applied once per other circle and never for a lone
                    // circle.
                    force = 1;
                    float distance = Math.Max(1f, first.Left);
                    first.SpeedX += force / (distance * distance);
                    distance = Math.Max(1f, this.Width - first.Right);
                    first.SpeedX -= force / (distance * distance);
                    distance = Math.Max(1f, first.Top);
                    first.SpeedY += force / (distance * distance);
                    distance = Math.Max(1f, this.Height - first.Bottom);
                    first.SpeedY -= force / (distance * distance);

                    // Speeds are clamped to ±5 pixels per tick after every pair.
                    first.SpeedX = Math.Min(5f, Math.Max(-5f, first.SpeedX));
                    first.SpeedY = Math.Min(5f, Math.Max(-5f, first.SpeedY));
                }
            }
        }

        private void OnlineStatControl_Paint(object sender, PaintEventArgs e)
        {
            // A gradient is painted only when a colour different from BackColor is set: BackColor
            // at the top and bottom, blending to GradientBackColor in the middle. Each brush
            // rectangle extends 3 pixels beyond the half it fills.
            if (GradientBackColor != this.BackColor)
            {
                int height = this.ClientRectangle.Height;
                LinearGradientBrush topBrush = new LinearGradientBrush(new Rectangle(0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height / 2 + 3), this.BackColor, GradientBackColor, LinearGradientMode.Vertical);
                LinearGradientBrush bottomBrush = new LinearGradientBrush(new Rectangle(0, height / 2 - 3, this.ClientRectangle.Width, this.ClientRectangle.Height / 2 + 3), GradientBackColor, this.BackColor, LinearGradientMode.Vertical);
                e.Graphics.FillRectangle(topBrush, new Rectangle(0, 0, this.ClientRectangle.Width, height / 2));
                e.Graphics.FillRectangle(bottomBrush, new Rectangle(0, height / 2, this.ClientRectangle.Width, height / 2));
                topBrush.Dispose();
                bottomBrush.Dispose();
            }

            try
            {
                Brush textBrush = new SolidBrush(this.ForeColor);
                Pen blockPen = new Pen(Color.Red, 2f);
                // Blocking lines are drawn before the circles so the circles cover their ends; a
                // blocker missing from the map gets no line.
                foreach (Circle3D circle in _spidToProcesses.Values)
                {
                    if (circle.LastBlocked > 0 && _spidToProcesses.ContainsKey(circle.LastBlocked))
                    {
                        Circle3D blocker = _spidToProcesses[circle.LastBlocked];
                        e.Graphics.DrawLine(blockPen, circle.CenterX, circle.CenterY, blocker.CenterX, blocker.CenterY);
                    }
                }
                foreach (Circle3D circle in _spidToProcesses.Values)
                {
                    // Any exception while painting circles is swallowed.
                    circle.Draw(e.Graphics, this.Font, textBrush);
                }
                textBrush.Dispose();
                blockPen.Dispose();
            }
            catch
            {
            }
        }

        private void OnlineStatControl_MouseDown(object sender, MouseEventArgs e)
        {
            // Only a left press on a circle starts a drag; the circle's speed is zeroed and the
            // circle and mouse positions are stored.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            int spid = GetSpidByPoint(e.Location);
            if (spid > 0)
            {
                _movingSpid = spid;
                Circle3D circle = _spidToProcesses[_movingSpid];
                circle.SpeedX = 0f;
                circle.SpeedY = 0f;
                _movingSpidPoint = new Point((int)circle.CenterX, (int)circle.CenterY);
                _mouseDragPoint = e.Location;
            }
        }

        private void OnlineStatControl_MouseMove(object sender, MouseEventArgs e)
        {
            // Hovering a circle runs the input buffer query on each mouse move to build the
            // tooltip.
            int spid = GetSpidByPoint(e.Location);
            if (spid > 0)
            {
                this.Cursor = Cursors.Hand;
                Circle3D circle = _spidToProcesses[spid];
                string hint = GetHintByCircle(circle, true);
                toolTip1.SetToolTip(this, hint);
            }
            else
            {
                this.Cursor = Cursors.Default;
                toolTip1.RemoveAll();
            }

            // If the dragged spid vanished in a poll, the drag ends.
            if (!_spidToProcesses.ContainsKey(_movingSpid))
            {
                _movingSpid = 0;
            }
            else
            {
                // The circle keeps its offset from the mouse: centre (200,100) pressed at
                // (210,105) with the mouse now at (250,120) gives centre (240,115).
                Circle3D moving = _spidToProcesses[_movingSpid];
                moving.SetBounds(e.Location.X - _mouseDragPoint.X + _movingSpidPoint.X, e.Location.Y - _mouseDragPoint.Y + _movingSpidPoint.Y, moving.Radius);
                this.Invalidate();
            }
        }

        private string GetHintByCircle(Circle3D circleUnderMouse, bool fixWidth)
        {
            string inputBuffer = string.Empty;
            // The first row's EventInfo, trimmed, becomes the extra "inputbuffer" line, or an
            // empty value when no row is returned.
            DataTable table = _plugin.DatabaseServices.ExecuteSql(_plugin.Connection, "dbcc inputbuffer(" + circleUnderMouse.Spid.ToString() + ")");
            if (table.Rows.Count > 0)
            {
                inputBuffer = table.Rows[0]["EventInfo"].ToString().TrimEnd();
            }
            return circleUnderMouse.GetHintText("inputbuffer", inputBuffer, fixWidth);
        }

        private void OnlineStatControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && _movingSpid > 0)
            {
                _movingSpid = 0;
            }
        }

        private int GetSpidByPoint(Point p)
        {
            // Returns the first circle, in map order, whose centre lies within radius plus ring of
            // the point; 0 means none.
            foreach (Circle3D circle in _spidToProcesses.Values)
            {
                double distance = Math.Sqrt((double)((circle.CenterX - p.X) * (circle.CenterX - p.X) + (circle.CenterY - p.Y) * (circle.CenterY - p.Y)));
                if (distance <= circle.Radius + circle.EllipseValue)
                {
                    return circle.Spid;
                }
            }
            return 0;
        }

        private void toolTip1_Draw(object sender, DrawToolTipEventArgs e)
        {
            // A monospaced font keeps the padded name column aligned; trimming the Ws removes the
            // width line added by GetHintText.
            Font font = new Font(FontFamily.GenericMonospace, 9f);
            e.DrawBackground();
            e.Graphics.DrawString(e.ToolTipText.TrimEnd('W'), font, Brushes.Black, (RectangleF)e.Bounds);
        }

        internal Color GradientBackColor
        {
            get { return _gradientBackColor; }
            set { _gradientBackColor = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal bool EnableRefreshAnimation
        {
            get { return _enableRefreshAnimation; }
            set { _enableRefreshAnimation = value; }
        }

        public void RefreshProcesses()
        {
            // Runs a poll and a refresh step at once; afterwards both timers take the state
            // timerRefresh had before the call.
            bool enabled = timerRefresh.Enabled;
            try
            {
                timer1.Enabled = false;
                timerRefresh.Enabled = false;
                // The poll runs first so the refresh step uses the new samples.
                timer1_Tick(null, null);
                timerRefresh_Tick(null, null);
                this.Refresh();
            }
            finally
            {
                timer1.Enabled = enabled;
                timerRefresh.Enabled = enabled;
            }
        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            // The menu's screen position, converted to client coordinates, selects the circle; the
            // menu opens only over a circle.
            int spid = GetSpidByPoint(this.PointToClient(new Point(contextMenuCircle.Left, contextMenuCircle.Top)));
            if (spid > 0)
            {
                e.Cancel = false;
                Circle3D circle = _spidToProcesses[spid];
                // Tag holds the hint without the W width line for the copy command.
                copyInfoToClipboardToolStripMenuItem.Tag = GetHintByCircle(circle, false);
            }
            else
            {
                e.Cancel = true;
            }
        }

        private void copyInfoToClipboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Copies the text stored by the Opening handler.
            Clipboard.SetText((string)copyInfoToClipboardToolStripMenuItem.Tag);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// timer1 polls every 500 ms, timerRefresh keeps the Timer's default interval, and the
        /// tooltip is owner drawn by toolTip1_Draw.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.timer1 = new Timer(this.components);
            this.timerRefresh = new Timer(this.components);
            this.toolTip1 = new ToolTip(this.components);
            this.contextMenuCircle = new ContextMenuStrip(this.components);
            this.copyInfoToClipboardToolStripMenuItem = new ToolStripMenuItem();
            this.contextMenuCircle.SuspendLayout();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 500;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            // 
            // timerRefresh
            // 
            this.timerRefresh.Tick += new EventHandler(this.timerRefresh_Tick);
            // 
            // toolTip1
            // 
            this.toolTip1.OwnerDraw = true;
            // Mono shows a tooltip of a control without child controls only with ShowAlways.
            this.toolTip1.ShowAlways = true;
            this.toolTip1.Draw += new DrawToolTipEventHandler(this.toolTip1_Draw);
            // 
            // contextMenuCircle
            // 
            this.contextMenuCircle.Items.AddRange(new ToolStripItem[] {
                this.copyInfoToClipboardToolStripMenuItem});
            this.contextMenuCircle.Name = "contextMenuCircle";
            this.contextMenuCircle.Size = new Size(191, 48);
            this.contextMenuCircle.Opening += new CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // copyInfoToClipboardToolStripMenuItem
            // 
            this.copyInfoToClipboardToolStripMenuItem.Name = "copyInfoToClipboardToolStripMenuItem";
            this.copyInfoToClipboardToolStripMenuItem.Size = new Size(190, 22);
            this.copyInfoToClipboardToolStripMenuItem.Text = "Copy info to clipboard";
            this.copyInfoToClipboardToolStripMenuItem.Click += new EventHandler(this.copyInfoToClipboardToolStripMenuItem_Click);
            // 
            // OnlineStatControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ContextMenuStrip = this.contextMenuCircle;
            this.Name = "OnlineStatControl";
            this.Size = new Size(758, 274);
            this.Paint += new PaintEventHandler(this.OnlineStatControl_Paint);
            this.MouseMove += new MouseEventHandler(this.OnlineStatControl_MouseMove);
            this.MouseDown += new MouseEventHandler(this.OnlineStatControl_MouseDown);
            this.MouseUp += new MouseEventHandler(this.OnlineStatControl_MouseUp);
            this.contextMenuCircle.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
