/*
 * Exercises the DbTools WinForms controls by building each one on a fresh STA thread through Run,
 * mostly hosting it in a shown form from Show, and driving it with the input a user would give.
 * Protected handlers and private fields are reached by reflection through Call and Field, so
 * renaming one of those members breaks a test only at run time. The ProgressDialog tests pair the
 * UI thread with a worker thread that reaches the dialog through Invoke and through its public
 * update and close methods.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Zalbemex.DbTools.Common.Graph;
using Zalbemex.DbTools.Controls;
using Zalbemex.DbTools.Controls.DataGrid;
using Zalbemex.DbTools.Controls.GraphControl;
using Zalbemex.DbTools.Controls.ProgressDialog;

namespace Zalbemex.DbTools.Tests.Controls
{
    public class ControlsTests
    {
        /// <summary>
        /// Runs the body on its own STA thread and fails instead of hanging.
        /// </summary>
        static void Run(Action body)
        {
            // Any exception from the body is caught on its own thread and kept here. Left uncaught
            // on a worker thread, it would end the test process instead of failing one test.
            Exception error = null;
            Thread t = new Thread(() => { try { body(); } catch (Exception ex) { error = ex; } });
            // Background, so a body that hangs past the timeout does not keep the process alive
            // after the failure.
            t.IsBackground = true;
            // WinForms controls expect a single-threaded apartment, and the apartment has to be
            // set before the thread starts.
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            // Join returns false after 30000 ms, which fails the test instead of blocking the run.
            Assert.True(t.Join(30000), "timed out");
            // The exception is rethrown on the test thread with the original as its inner
            // exception, so its message and stack are kept.
            if (error != null)
                throw new Exception("failed", error);
        }

        static Form Show(Control c)
        {
            // The caller disposes this form through using, and disposing the form also disposes
            // the docked control.
            Form f = new Form();
            f.ClientSize = new Size(600, 400);
            c.Dock = DockStyle.Fill;
            f.Controls.Add(c);
            f.Show();
            // Lets the form process pending messages, so handles are created and the docked
            // control is laid out before assertions read sizes and positions.
            Application.DoEvents();
            return f;
        }

        static object Call(object target, Type type, string method, params object[] args)
        {
            // The method is looked up on the given type, not the target's, so a protected handler
            // declared on a base such as Control is found. Invoke still runs the target's
            // override.
            return type.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        static object Field(object target, string name)
        {
            // Searches only the target's runtime type, so the named private field must be declared
            // on that class itself.
            return target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        static void MouseDown(Control c, int x, int y, MouseButtons button = MouseButtons.Left)
        {
            // Sends a single press with no wheel delta at (x, y) in the control's own coordinates.
            Call(c, typeof(Control), "OnMouseDown", new MouseEventArgs(button, 1, x, y, 0));
        }

        [Fact]
        public void XPTabControl_AddsSelectsAndRemovesPages()
        {
            Run(() =>
            {
                XPTabControl tab = new XPTabControl();
                using (Show(tab))
                {
                    XPTabPage p1 = new XPTabPage(), p2 = new XPTabPage();
                    p1.Text = "One"; p1.Control = new Label();
                    p2.Text = "Two"; p2.Control = new Label();
                    tab.TabPages.Add(p1);
                    tab.TabPages.Add(p2);
                    List<XPTabPageChangeEventArgs> changes = new List<XPTabPageChangeEventArgs>();
                    tab.SelectedPageChanged += (s, e) => changes.Add(e);

                    // Selecting through the property parents the page's control and docks it to
                    // fill.
                    tab.SelectedTabPage = p2;
                    Assert.Equal(1, tab.SelectedIndex);
                    Assert.NotNull(p2.Control.Parent);
                    Assert.Equal(DockStyle.Fill, p2.Control.Dock);

                    // A left click on the first header selects its page and repaints the header so.
                    XPTabControlHeader header = p1.HeaderControl;
                    List<XPTabPage> painted = new List<XPTabPage>();
                    // Records which page is selected each time the header paints, to show that the
                    // header repainted after the selection changed.
                    header.Paint += (s, e) => painted.Add(tab.SelectedTabPage);
                    // The x is p1's middle shifted by header.Left, turning p1's position into
                    // header coordinates. The y is half the header height.
                    MouseDown(header, p1.Left - header.Left + p1.Width / 2, header.Height / 2);
                    Assert.Same(p1, tab.SelectedTabPage);
                    Assert.Contains(p1, painted);
                    // Switching away detaches the old page's control, and the change event reports
                    // both the old and the new page.
                    Assert.Null(p2.Control.Parent);
                    Assert.Same(p2, changes.Last().OldPage);
                    Assert.Same(p1, changes.Last().NewPage);

                    // The close button asks AskPageClosing; the first answer keeps the page.
                    List<XPTabPage> removed = new List<XPTabPage>();
                    // The handler reads this flag on every call, so changing it later changes the
                    // next answer.
                    bool cancel = true;
                    int asked = 0;
                    tab.AskPageClosing += (s, e) => { asked++; e.Cancel = cancel; };
                    tab.PageRemoved += (s, e) => removed.Add(e.Page);
                    // Reads the private close button and calls the private toolbar handler
                    // directly, in place of a click on that button.
                    ToolBarButtonClickEventArgs close = new ToolBarButtonClickEventArgs((ToolBarButton)Field(tab, "buttonClose"));
                    Call(tab, typeof(XPTabControl), "toolBar1_ButtonClick", tab, close);
                    Assert.Equal(1, asked);
                    Assert.Equal(2, tab.TabPages.Count);
                    Assert.Empty(removed);

                    cancel = false;
                    // The second close, answered with Cancel false, removes the selected page p1,
                    // falls back to p2 and reattaches p2's control.
                    Call(tab, typeof(XPTabControl), "toolBar1_ButtonClick", tab, close);
                    Assert.Equal(new[] { p1 }, removed);
                    Assert.Equal(1, tab.TabPages.Count);
                    Assert.Same(p2, tab.SelectedTabPage);
                    Assert.NotNull(p2.Control.Parent);

                    // Removing the last page through the collection leaves nothing selected (-1)
                    // and detaches p2's control. It still raises PageRemoved, which makes two
                    // removals.
                    tab.TabPages.RemoveAt(0);
                    Assert.Equal(-1, tab.SelectedIndex);
                    Assert.Null(p2.Control.Parent);
                    Assert.Equal(2, removed.Count);
                }
            });
        }

        [Fact]
        public void GraphCtrlBase_ShowsNodesSelectsAndScrolls()
        {
            Run(() =>
            {
                // Three nodes linked a to b to c. With c at x 900, well past the 600-pixel form,
                // the horizontal bar gets a range, which the Maximum check below relies on.
                GraphBase graph = new GraphBase();
                GraphNode a = new GraphNode(graph), b = new GraphNode(graph), c = new GraphNode(graph);
                a.Location = new PointF(50, 50);
                b.Location = new PointF(250, 100);
                c.Location = new PointF(900, 150);
                b.AddProperty("SPID", 52);
                graph.Links.Add(new GraphNodeLink(a, b));
                graph.Links.Add(new GraphNodeLink(b, c));

                GraphCtrlBase ctrl = new GraphCtrlBase();
                using (Show(ctrl))
                {
                    ctrl.Graph = graph;
                    // One node control per graph node is added to panelDraw, in the graph's order.
                    GraphNodeCtrlBase[] nodes = ctrl.panelDraw.Controls.OfType<GraphNodeCtrlBase>().ToArray();
                    Assert.Equal(new[] { a, b, c }, nodes.Select(n => n.Node));
                    GraphNodeCtrlBase nb = nodes[1];
                    // A node control is centred on its node's Location, so Left plus half the
                    // Width equals b's X of 250.
                    Assert.Equal(250, nb.Left + nb.Width / 2);

                    // A press inside b's control selects it, deselects the others and hands b
                    // itself to the property grid.
                    MouseDown(nb, 5, 5);
                    Assert.Same(b, ctrl.propertyGridCtrl1.propertyGrid1.SelectedObject);
                    Assert.True(nb.Selected);
                    Assert.False(nodes[0].Selected);

                    // Mono raises Scroll with OldValue -1; the nodes move by the scrolled amount.
                    HScrollBar bar = (HScrollBar)Field(ctrl, "hScrollBar1");
                    Assert.True(bar.Maximum > 3);
                    int left = nb.Left, value = bar.Value;
                    // A thumb move to start+3 shifts b left by 15, which is 5 pixels per unit. The
                    // next move to start+1 gives -5, not -20, so positions follow the bar's value
                    // instead of adding up each event's change.
                    Call(bar, typeof(ScrollBar), "OnScroll", new ScrollEventArgs(ScrollEventType.ThumbTrack, value + 3));
                    Assert.Equal(left - 15, nb.Left);
                    Call(bar, typeof(ScrollBar), "OnScroll", new ScrollEventArgs(ScrollEventType.ThumbTrack, value + 1));
                    Assert.Equal(left - 5, nb.Left);

                    // Refreshing replaces the node controls and disposes the old ones.
                    ctrl.RefreshData();
                    // Every node control captured earlier is disposed, and exactly three new ones
                    // are in panelDraw.
                    Assert.All(nodes, n => Assert.True(n.IsDisposed));
                    Assert.Equal(3, ctrl.panelDraw.Controls.Count);
                }
            });
        }

        [Fact]
        public void RoundedButtonAndPanel_RaiseMouseEnterAndLeave()
        {
            Run(() =>
            {
                // Both controls go through the same check. Their handlers are called by reflection
                // on the runtime type, with no form shown.
                foreach (Control c in new Control[] { new RoundedButton(), new RoundedPanel() })
                {
                    List<string> raised = new List<string>();
                    c.MouseEnter += (s, e) => raised.Add("enter");
                    c.MouseLeave += (s, e) => raised.Add("leave");
                    Call(c, c.GetType(), "OnMouseEnter", EventArgs.Empty);
                    Call(c, c.GetType(), "OnMouseLeave", EventArgs.Empty);
                    // Each override must still raise the public event, once each and in this
                    // order.
                    Assert.Equal(new[] { "enter", "leave" }, raised);
                }
            });
        }

        [Fact]
        public void RoundedPanel_PartialRepaintDrawsItsStripOfTheWholePanel()
        {
            Run(() =>
            {
                RoundedPanel panel = new RoundedPanel();
                // A 200x100 panel is drawn onto a bitmap of the same size, without a form.
                panel.Size = new Size(200, 100);
                using (Bitmap bmp = new Bitmap(200, 100))
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    // A strip across the middle: it lies inside the panel's filled body.
                    Rectangle clip = new Rectangle(0, 40, 200, 20);
                    // The Graphics is clipped to the strip as in a real partial repaint, and the
                    // same rectangle is passed as the ClipRectangle.
                    g.SetClip(clip);
                    Call(panel, typeof(RoundedPanel), "OnPaint", new PaintEventArgs(g, clip));
                    // Rows 40 and 59 are the strip's first and last rows. At x 100 both must carry
                    // the WhiteSmoke fill, since they lie well inside the whole panel.
                    Assert.Equal(Color.WhiteSmoke.ToArgb(), bmp.GetPixel(100, 40).ToArgb());
                    Assert.Equal(Color.WhiteSmoke.ToArgb(), bmp.GetPixel(100, 59).ToArgb());
                }
            });
        }

        /// <summary>
        /// Gives the test public access to the protected mouse handlers, sending a press and then a
        /// release at the same point.
        /// </summary>
        class ClickGrid : DataGridView
        {
            public void Click(Point p)
            {
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
            }
        }

        [Fact]
        public void DataGridViewTextButtonColumn_RaisesButtonClickOnlyOnItsButton()
        {
            Run(() =>
            {
                ClickGrid grid = new ClickGrid();
                grid.RowHeadersVisible = false;
                DataGridViewTextButtonColumn col = new DataGridViewTextButtonColumn();
                col.Width = 120;
                grid.Columns.Add(col);
                grid.Rows.Add("text");
                DataGridViewTextButtonCell cell = (DataGridViewTextButtonCell)grid.Rows[0].Cells[0];
                List<int> clicked = new List<int>();
                // The handler records the row index of each ButtonClick.
                cell.ButtonClick += (s, e) => clicked.Add(e.Row.Index);
                using (Show(grid))
                {
                    Rectangle r = grid.GetCellDisplayRectangle(0, 0, false);
                    // A point 10 pixels into the cell hits the text part, so no ButtonClick is
                    // raised.
                    grid.Click(new Point(r.Left + 10, r.Top + r.Height / 2));
                    Assert.Empty(clicked);
                    // Half a button width in from the cell's right edge, plus one more pixel,
                    // lands in the middle of the button at the cell's right end. That click
                    // reports row 0.
                    grid.Click(new Point(r.Right - col.ButtonWidth / 2 - 1, r.Top + r.Height / 2));
                    Assert.Equal(new[] { 0 }, clicked);
                }
            });
        }

        [Fact]
        public void CustomCellPainter_DrawsBarInProportionToMaxValue()
        {
            Run(() =>
            {
                DataTable table = new DataTable();
                table.Columns.Add("Name", typeof(string));
                // MaxValue in the column's ExtendedProperties is the full scale, so 25 and 75
                // should fill a quarter and three quarters of the cell.
                table.Columns.Add("Value", typeof(double)).ExtendedProperties["MaxValue"] = 100.0;
                table.Rows.Add("a", 25.0);
                table.Rows.Add("b", 75.0);
                DataGridView grid = new DataGridView();
                grid.RowHeadersVisible = false;
                grid.AllowUserToAddRows = false;
                // Back and fore colours are white whether selected or not, so only the bar can
                // make a pixel non-white.
                grid.DefaultCellStyle.BackColor = grid.DefaultCellStyle.SelectionBackColor = Color.White;
                grid.DefaultCellStyle.ForeColor = grid.DefaultCellStyle.SelectionForeColor = Color.White;
                // Every cell paint goes through the painter, with 0 as its third argument.
                grid.CellPainting += (s, e) => CustomCellPainter.OnCellPainting(grid, e, 0);
                using (Show(grid))
                {
                    grid.DataSource = table;
                    // With the value column 200 pixels wide, 25 maps to about 50 pixels and 75 to
                    // about 150.
                    grid.Columns[1].Width = 200;
                    Application.DoEvents();
                    using (Bitmap bmp = new Bitmap(grid.Width, grid.Height))
                    {
                        grid.DrawToBitmap(bmp, new Rectangle(0, 0, grid.Width, grid.Height));
                        int[] bars = new int[2];
                        for (int row = 0; row < 2; row++)
                        {
                            Rectangle r = grid.GetCellDisplayRectangle(1, row, false);
                            // Scans the middle row of each value cell, skipping the border pixels
                            // at both ends.
                            for (int x = r.Left + 1; x < r.Right - 2; x++)
                            {
                                Color px = bmp.GetPixel(x, r.Top + r.Height / 2);
                                // A green channel under 250 counts as a bar pixel, since white is
                                // 255 in every channel.
                                if (px.G < 250)
                                    bars[row]++;
                            }
                        }
                        // The ranges allow a few pixels for borders and rounding around 50 and
                        // 150.
                        Assert.InRange(bars[0], 45, 51);
                        Assert.InRange(bars[1], 145, 151);
                    }
                }
            });
        }

        [Fact]
        public void ToolWindowContainerCtrl_CloseCollapsesAndShowRestoresItsPanel()
        {
            Run(() =>
            {
                // The tool window sits in Panel2 of a split container, the layout that its hide
                // and show act on.
                SplitContainer split = new SplitContainer();
                ToolWindowContainerCtrl tool = new ToolWindowContainerCtrl();
                tool.Dock = DockStyle.Fill;
                split.Panel2.Controls.Add(tool);
                using (Show(split))
                {
                    // Hiding collapses only the panel that holds the tool window.
                    tool.HideToolWindow();
                    Assert.True(split.Panel2Collapsed);
                    Assert.False(split.Panel1Collapsed);
                    tool.ShowToolWindow();
                    Assert.False(split.Panel2Collapsed);
                }
            });
        }

        [Fact]
        public void ProgressDialog_RunsWorkerAndReturnsItsResult()
        {
            Run(() =>
            {
                using (ProgressDialog dlg = new ProgressDialog())
                {
                    int shownValue = -1;
                    // The worker gets the argument passed to ShowProgressForm, here "step", as its
                    // start parameter.
                    Thread worker = new Thread(arg =>
                    {
                        // Called off the UI thread. The bar's value is then read back through
                        // Invoke, so the control is touched only on its own thread.
                        dlg.UpdateProgress(40, (string)arg);
                        dlg.Invoke(new MethodInvoker(() => shownValue = dlg.Controls.OfType<ProgressBar>().Single().Value));
                        // Ends the modal run, and ShowProgressForm returns this result.
                        dlg.CloseProgressForm(DialogResult.Retry);
                    });
                    Assert.Equal(DialogResult.Retry, dlg.ShowProgressForm("Work", worker, "step"));
                    Assert.Equal(40, shownValue);
                    // The text passed to UpdateProgress ends up in one of the dialog's labels.
                    Assert.Contains(dlg.Controls.OfType<Label>(), l => l.Text == "step");
                    Assert.False(dlg.Visible);

                    // Without a worker it returns at once.
                    dlg.ShowProgressForm("None", null, null);
                    Assert.False(dlg.Visible);
                }
            });
        }

        [Fact]
        public void ProgressDialog_CancelClosesOnlyWhenConfirmed()
        {
            Run(() =>
            {
                using (ProgressDialog dlg = new ProgressDialog())
                {
                    int asked = 0;
                    // Here e.Cancel set to true confirms the cancel. The first click answers false
                    // and the dialog stays open; the second answers true and it closes.
                    dlg.CancelClick += (s, e) => { asked++; e.Cancel = asked > 1; };
                    bool visibleAfterDecline = false;
                    Thread worker = new Thread(arg =>
                    {
                        // The dialog holds exactly one Button, the cancel button. Each click goes
                        // through Invoke so it runs on the UI thread.
                        Button cancel = dlg.Controls.OfType<Button>().Single();
                        dlg.Invoke(new MethodInvoker(cancel.PerformClick));
                        // Read between the two clicks: the declined cancel must leave the dialog
                        // shown.
                        dlg.Invoke(new MethodInvoker(() => visibleAfterDecline = dlg.Visible));
                        dlg.Invoke(new MethodInvoker(cancel.PerformClick));
                    });
                    // The worker never calls CloseProgressForm, so the Cancel result can only come
                    // from the confirmed second click.
                    Assert.Equal(DialogResult.Cancel, dlg.ShowProgressForm("Work", worker, null));
                    Assert.True(visibleAfterDecline);
                    Assert.Equal(2, asked);
                }
            });
        }
    }
}
