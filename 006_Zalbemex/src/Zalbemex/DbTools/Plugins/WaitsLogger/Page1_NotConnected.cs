/*
 * Shows the plugin's page for when no usable server is available. With connected false it keeps
 * the designer's "Not connected" message. With connected true it names the server that lacks the
 * server component and shows an Install button, which switches the plugin control to the
 * installation options page.
 */
using System;
using System.Windows.Forms;
using Zalbemex.DbTools.Controls;

namespace Zalbemex.DbTools.Plugins.WaitsLogger
{
    /// <summary>
    /// page shown without a connection, or on a server where the server component is not installed
    /// </summary>
    public class Page1_NotConnected : PluginControlBaseCtrl
    {
        private Plugin _plugin;

        private System.ComponentModel.IContainer components = null;
        private Label lblMessage;
        private Button btnInstall;

        /// <summary>
        /// Leaves _plugin null and the Install button hidden.
        /// </summary>
        public Page1_NotConnected()
        {
            InitializeComponent();
        }

        public Page1_NotConnected(Plugin plugin, bool connected)
        {
            InitializeComponent();
            _plugin = plugin;
            // Plugin.Connection is read only in this branch, so it is not touched when there is no
            // connection.
            if (connected)
            {
                lblMessage.Text = "The server component of " + Strings.PLUGIN_NAME + " is not installed on " + plugin.Connection.ServerName + ".";
                btnInstall.Visible = true;
            }
        }

        private void btnInstall_Click(object sender, EventArgs e)
        {
            // The switch goes through the plugin's own control, which replaces this page.
            _plugin.PluginControlInstance.SelectedPage = PluginPage.InstallationOptions;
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
            this.lblMessage = new System.Windows.Forms.Label();
            this.btnInstall = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new System.Drawing.Point(20, 20);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(560, 40);
            this.lblMessage.TabIndex = 0;
            this.lblMessage.Text = "Not connected. Connect to a server, or open a saved statistics file.";
            // 
            // btnInstall
            // 
            this.btnInstall.Location = new System.Drawing.Point(20, 70);
            this.btnInstall.Name = "btnInstall";
            this.btnInstall.Size = new System.Drawing.Size(100, 25);
            this.btnInstall.TabIndex = 1;
            this.btnInstall.Text = "Install...";
            this.btnInstall.Visible = false;
            this.btnInstall.Click += new System.EventHandler(this.btnInstall_Click);
            // 
            // Page1_NotConnected
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnInstall);
            this.Controls.Add(this.lblMessage);
            this.Name = "Page1_NotConnected";
            this.Size = new System.Drawing.Size(635, 509);
            this.ResumeLayout(false);
        }
    }
}
