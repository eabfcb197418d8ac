/*
 * A page that hosts one grid view control, which fills the page, and forwards refresh, update and
 * close requests to it. When the data comes from XML, RefreshData applies the grid's show-all
 * filter. Otherwise it picks a day filter from the server clock. Close stops the grid's statistics
 * timer before the base close runs.
 */
using System.Windows.Forms;
using Zalbemex.DbTools.Controls;
using Zalbemex.DbTools.Plugins.WaitsLogger.Controls;
using System.Data.SqlClient;

namespace Zalbemex.DbTools.Plugins.WaitsLogger
{
    /// <summary>
    /// page to display of user controls in a frame  - for  Installed user
    /// </summary>
    public class Page3_Installed : PluginControlBaseCtrl
    {
        /// <summary>
        /// Set only by the plugin constructor. The parameterless constructor leaves it null and
        /// adds no grid, so the Controls.Count checks below skip all work.
        /// </summary>
        Plugin _plugin;

        private System.ComponentModel.IContainer components = null;

        public Page3_Installed()
        {
            InitializeComponent();
        }
        public Page3_Installed(Plugin plugin)
        {
            InitializeComponent();
            _plugin = plugin;
            // The grid is the page's first and only child, and every member below reaches it as
            // Controls[0].
            Page3_GridViewCtrl ctList = new Page3_GridViewCtrl(_plugin);
            ctList.Dock = DockStyle.Fill;
            this.Controls.Add(ctList);
        }

        public override void RefreshData()
        {
            if (Controls.Count > 0)
            {
                Page3_GridViewCtrl ctr = Controls[0] as Page3_GridViewCtrl;
                if (_plugin.IsDataXML)
                {
                    ctr.menuFilterAll_Click(null, null);
                }
                else
                {
                    // Before 2 o'clock server time, yesterday's filter is used. For example, at
                    // 01:30 yesterday's rows are shown, and from 02:00 onward today's are.
                    if (_plugin.GetServerDateTime().Hour < 2)
                        ctr.menuFilterYesterday_Click(null, null);
                    else
                        ctr.menuFilterToday_Click(null, null);
                };
            }
        }

        public override void RefreshSmiles()
        {
            if (Controls.Count > 0)
            {
                Page3_GridViewCtrl ctr = Controls[0] as Page3_GridViewCtrl;
                ctr.RefreshSmiles();
            }
        }

        internal Page3_GridViewCtrl PageChart
        {
            get { return Controls[0] as Page3_GridViewCtrl; }
        }

        public override void Close()
        {
            if (Controls.Count > 0)
            {
                // The type check means the timer is only touched when the first child really is
                // the grid.
                if (Controls[0] is Page3_GridViewCtrl)
                {
                    (Controls[0] as Page3_GridViewCtrl).timerGetOnlineStatistics.Enabled = false; //just in case still timeron at exit
                }
            }
            // The timer is stopped first so it does not keep firing after the page closes.
            base.Close();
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
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "Page3_Installed";
            this.Size = new System.Drawing.Size(635, 509);
            this.ResumeLayout(false);
        }
    }
}
