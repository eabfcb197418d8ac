/*
 * Collects the options for installing the server component, prefilled from the Plugin class
 * defaults. Install refuses to run in read-only mode, otherwise it passes the chosen values to
 * Plugin.InstallUI. Only when InstallUI returns true does it tell the plugin control that the
 * plugin state changed.
 */
using System;
using System.Windows.Forms;
using Zalbemex.DbTools.Controls;

namespace Zalbemex.DbTools.Plugins.WaitsLogger
{
    /// <summary>
    /// page with the installation options of the server component
    /// </summary>
    public class Page2_InstallationOptions : PluginControlBaseCtrl
    {
        private Plugin _plugin;

        private System.ComponentModel.IContainer components = null;
        private Label lblMaxTopQuery;
        private NumericUpDown numMaxTopQuery;
        private Label lblMaxLenQuery;
        private NumericUpDown numMaxLenQuery;
        private Label lblMaxSizeQueryTable;
        private NumericUpDown numMaxSizeQueryTable;
        private CheckBox cbEnableQueryStatistic;
        private CheckBox cbEnableCpuDb;
        private Button btnInstall;

        /// <summary>
        /// Leaves _plugin null and the controls at their designer values.
        /// </summary>
        public Page2_InstallationOptions()
        {
            InitializeComponent();
        }

        public Page2_InstallationOptions(Plugin plugin)
        {
            InitializeComponent();
            _plugin = plugin;
            // This must follow InitializeComponent, which sets the Maximum values. NumericUpDown
            // throws if a value lies outside its Minimum (0 by default) and Maximum, so the
            // defaults must fall within 0–10000, 0–100000 and 0–100000.
            numMaxTopQuery.Value = WaitsLogger.Plugin.MAX_TOP_QUERY;
            numMaxLenQuery.Value = WaitsLogger.Plugin.MAX_LEN_QUERY;
            numMaxSizeQueryTable.Value = WaitsLogger.Plugin.MAX_SIZE_QUERY_TABLE;
            cbEnableQueryStatistic.Checked = WaitsLogger.Plugin.QUERY_ENABLED;
            cbEnableCpuDb.Checked = WaitsLogger.Plugin.CPU_DB_ENABLED;
        }

        private void btnInstall_Click(object sender, EventArgs e)
        {
            // The check comes before any install attempt, and the message names the sysadmin role
            // as the requirement.
            if (_plugin.ReadOnlyMode)
            {
                MessageBox.Show("You need to have sysadmin server role in order to install " + Strings.PLUGIN_NAME,
                    Strings.PLUGIN_NAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The pickers show no decimal places by default and top out at 100000, so the casts to
            // int give whole numbers that fit.
            if (_plugin.InstallUI(false, (int)numMaxTopQuery.Value, (int)numMaxLenQuery.Value, (int)numMaxSizeQueryTable.Value,
                cbEnableQueryStatistic.Checked, cbEnableCpuDb.Checked))
            {
                // When InstallUI returns false nothing is refreshed and this page stays, with its
                // values, for another attempt.
                _plugin.PluginControlInstance.OnPluginStateChanged();
            }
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
            this.lblMaxTopQuery = new System.Windows.Forms.Label();
            this.numMaxTopQuery = new System.Windows.Forms.NumericUpDown();
            this.lblMaxLenQuery = new System.Windows.Forms.Label();
            this.numMaxLenQuery = new System.Windows.Forms.NumericUpDown();
            this.lblMaxSizeQueryTable = new System.Windows.Forms.Label();
            this.numMaxSizeQueryTable = new System.Windows.Forms.NumericUpDown();
            this.cbEnableQueryStatistic = new System.Windows.Forms.CheckBox();
            this.cbEnableCpuDb = new System.Windows.Forms.CheckBox();
            this.btnInstall = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblMaxTopQuery
            // 
            this.lblMaxTopQuery.Location = new System.Drawing.Point(20, 22);
            this.lblMaxTopQuery.Name = "lblMaxTopQuery";
            this.lblMaxTopQuery.Size = new System.Drawing.Size(220, 20);
            this.lblMaxTopQuery.Text = "Top queries recorded:";
            // 
            // numMaxTopQuery
            // 
            this.numMaxTopQuery.Location = new System.Drawing.Point(250, 20);
            this.numMaxTopQuery.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.numMaxTopQuery.Name = "numMaxTopQuery";
            this.numMaxTopQuery.Size = new System.Drawing.Size(80, 20);
            this.numMaxTopQuery.TabIndex = 0;
            // 
            // lblMaxLenQuery
            // 
            this.lblMaxLenQuery.Location = new System.Drawing.Point(20, 52);
            this.lblMaxLenQuery.Name = "lblMaxLenQuery";
            this.lblMaxLenQuery.Size = new System.Drawing.Size(220, 20);
            this.lblMaxLenQuery.Text = "Maximal query length:";
            // 
            // numMaxLenQuery
            // 
            this.numMaxLenQuery.Location = new System.Drawing.Point(250, 50);
            this.numMaxLenQuery.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.numMaxLenQuery.Name = "numMaxLenQuery";
            this.numMaxLenQuery.Size = new System.Drawing.Size(80, 20);
            this.numMaxLenQuery.TabIndex = 1;
            // 
            // lblMaxSizeQueryTable
            // 
            this.lblMaxSizeQueryTable.Location = new System.Drawing.Point(20, 82);
            this.lblMaxSizeQueryTable.Name = "lblMaxSizeQueryTable";
            this.lblMaxSizeQueryTable.Size = new System.Drawing.Size(220, 20);
            this.lblMaxSizeQueryTable.Text = "Maximal size of the query table (MB):";
            // 
            // numMaxSizeQueryTable
            // 
            this.numMaxSizeQueryTable.Location = new System.Drawing.Point(250, 80);
            this.numMaxSizeQueryTable.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.numMaxSizeQueryTable.Name = "numMaxSizeQueryTable";
            this.numMaxSizeQueryTable.Size = new System.Drawing.Size(80, 20);
            this.numMaxSizeQueryTable.TabIndex = 2;
            // 
            // cbEnableQueryStatistic
            // 
            this.cbEnableQueryStatistic.Location = new System.Drawing.Point(20, 110);
            this.cbEnableQueryStatistic.Name = "cbEnableQueryStatistic";
            this.cbEnableQueryStatistic.Size = new System.Drawing.Size(310, 20);
            this.cbEnableQueryStatistic.TabIndex = 3;
            this.cbEnableQueryStatistic.Text = "Record query statistics";
            // 
            // cbEnableCpuDb
            // 
            this.cbEnableCpuDb.Location = new System.Drawing.Point(20, 135);
            this.cbEnableCpuDb.Name = "cbEnableCpuDb";
            this.cbEnableCpuDb.Size = new System.Drawing.Size(310, 20);
            this.cbEnableCpuDb.TabIndex = 4;
            this.cbEnableCpuDb.Text = "Record CPU by database";
            // 
            // btnInstall
            // 
            this.btnInstall.Location = new System.Drawing.Point(20, 170);
            this.btnInstall.Name = "btnInstall";
            this.btnInstall.Size = new System.Drawing.Size(100, 25);
            this.btnInstall.TabIndex = 5;
            this.btnInstall.Text = "Install";
            this.btnInstall.Click += new System.EventHandler(this.btnInstall_Click);
            // 
            // Page2_InstallationOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnInstall);
            this.Controls.Add(this.cbEnableCpuDb);
            this.Controls.Add(this.cbEnableQueryStatistic);
            this.Controls.Add(this.numMaxSizeQueryTable);
            this.Controls.Add(this.lblMaxSizeQueryTable);
            this.Controls.Add(this.numMaxLenQuery);
            this.Controls.Add(this.lblMaxLenQuery);
            this.Controls.Add(this.numMaxTopQuery);
            this.Controls.Add(this.lblMaxTopQuery);
            this.Name = "Page2_InstallationOptions";
            this.Size = new System.Drawing.Size(635, 509);
            this.ResumeLayout(false);
        }
    }
}
