/*
 * Hosts one Page3_GridViewCtrl, built from a Plugin and docked to fill this page, and passes
 * initialization, refresh and close requests on to it. Every member finds the grid at Controls[0],
 * so they depend on the plugin constructor having added it.
 */
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

using Zalbemex.DbTools.Plugins.LockLogger.Controls;
using Zalbemex.DbTools.Controls;
using Zalbemex.DbTools.Common;

namespace Zalbemex.DbTools.Plugins.LockLogger
{
	public class Page3_Installed : PluginControlBaseCtrl
	{
        private Plugin _plugin;

        private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// This constructor adds no grid, so RefreshData and Close do only their guarded or base
		/// work.
		/// </summary>
		public Page3_Installed()
		{
			InitializeComponent();
		}

        public Page3_Installed(Plugin plugin)
        {
            InitializeComponent();

            _plugin = plugin;

            // The grid is the only child added, which is why the other members look for it at
            // index 0.
            Page3_GridViewCtrl ctrl = new Page3_GridViewCtrl(_plugin);
            ctrl.Dock = DockStyle.Fill;
            this.Controls.Add(ctrl);
        }

        public void Initialize()
        {
            Page3_GridViewCtrl ctrl = Controls[0] as Page3_GridViewCtrl;
            ctrl.Initialize();
            // Processes pending window messages so the page can repaint after the grid
            // initializes.
            Application.DoEvents();
        }

        public override void RefreshData()
        {
            if (this.Controls.Count > 0)
            {
                Page3_GridViewCtrl ctrl = this.Controls[0] as Page3_GridViewCtrl;
                // Calls the menu handlers directly with null arguments to reuse their filtering:
                // XML-backed data gets the all filter, and other data gets the today filter.
                if (ctrl.Plugin.IsDataXML) ctrl.menuFilterAll_Click(null, null);
                else ctrl.menuFilterToday_Click(null, null);
            }
        }

        internal Page3_GridViewCtrl PageChart
        {
            get 
            { 
                return Controls[0] as Page3_GridViewCtrl; 
            }
        }

        public override void Close()
        {
            // Checks both the child count and its type before closing the grid; base.Close runs in
            // either case.
            if (Controls.Count > 0 && Controls[0] is Page3_GridViewCtrl)
            {
                (Controls[0] as Page3_GridViewCtrl).Close();
            }
            base.Close();
        }

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // Page3_Installed
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "Page3_Installed";
            this.Size = new System.Drawing.Size(635, 509);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
