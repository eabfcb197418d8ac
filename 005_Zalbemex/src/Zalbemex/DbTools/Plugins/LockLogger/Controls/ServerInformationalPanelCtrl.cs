/*
 * Shows whether the lock logger plugin is installed on the current connection and offers install,
 * view and uninstall actions. RefreshData reads the plugin's installed state and switches the
 * message text, the main button's caption and which labels and buttons are visible. The main
 * button always asks the application service to open the plugin for this connection, and the
 * uninstall button hands control to the plugin's own deinstall routine.
 */
using System;
using System.Windows.Forms;
using Zalbemex.DbTools.Controls;
using Zalbemex.DbTools.Controls.WelcomePageRegionControl;
using Zalbemex.DbTools.Plugin.Framework;
using System.ComponentModel;
using System.Drawing;
using System.Data.SqlClient;

namespace Zalbemex.DbTools.Plugins.LockLogger.Controls
{
    public class ServerInformationalPanelCtrl : PluginInformationalPanelBaseCtrl
    {
        private WelcomePageRegionControl welcomePageRegionControl1;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnUninstall;
        private System.Windows.Forms.Button btnInstallOrView;
        private System.Windows.Forms.Label labelInstallTimeLabel;
        private System.Windows.Forms.Label labelCountLabel;
        private System.Windows.Forms.Label labelCount;
        private System.Windows.Forms.Label labelInstallTime;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ImageList imageList1;

        /// <summary>
        /// This constructor does not call RefreshData, so the labels and buttons keep the texts and
        /// visibility set in InitializeComponent.
        /// </summary>
        public ServerInformationalPanelCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The base constructor stores the plugin before InitializeComponent creates the labels,
        /// and both must finish before RefreshData, which reads this.Plugin and writes to those
        /// labels.
        /// </summary>
        public ServerInformationalPanelCtrl(IPlugin plugin)
            : base(plugin)
        {
            InitializeComponent();
            RefreshData();
        }

        /// <summary>
        /// The installed branch puts the connection into the message, shows the uninstall button
        /// and the installation time and renames the main button to view; the other branch hides
        /// everything except the message and the main button.
        /// </summary>
        public override void RefreshData()
        {
            base.RefreshData();
            if (((Plugin)this.Plugin).IsPluginInstalled())
            {

                this.label1.Text = string.Format(Strings.Message_IsInstalled, this.Plugin.Connection);
                this.btnInstallOrView.Text = Strings.Caption_ViewLocks;
                btnUninstall.Visible = true;
                labelInstallTimeLabel.Visible = true;
                labelInstallTime.Visible = true;
                labelCount.Visible = true;
                labelCountLabel.Visible = true;
                // The installation time is shown with the current culture's default DateTime
                // format.
                labelInstallTime.Text = ((Plugin)this.Plugin).InstallationDateTime.ToString();
                labelCountLabel.Visible = false;
                labelCount.Visible = false;
            }
            else
            {
                this.label1.Text = Strings.Message_NotInstalled;
                this.btnInstallOrView.Text = Strings.Caption_Install;
                btnUninstall.Visible = false;
                labelCountLabel.Visible = false;
                labelCount.Visible = false;
                labelInstallTime.Visible = false;
                labelInstallTimeLabel.Visible = false;
            }
        }

        #region button handlers
        /// <summary>
        /// Handles the main button whatever its caption says, so both install and view go through
        /// OpenPlugin with this plugin's id and connection.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            // A null result shows a message box instead of throwing.
            IApplicationServices appService = (IApplicationServices)ApplicationServices.GetService(typeof(IApplicationServices));
            if (appService != null)
            {
                appService.OpenPlugin(this.Plugin.PluginFactory.PluginId, this.Plugin.Connection);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Could not retrieve application service class.");
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            ((Plugin)this.Plugin).DeinstallUI(true, true);
        }
        #endregion

        private void timer1_Tick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Disposes the designer container, which owns the image list and the timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerInformationalPanelCtrl));
            this.welcomePageRegionControl1 = new Zalbemex.DbTools.Controls.WelcomePageRegionControl.WelcomePageRegionControl();
            this.label1 = new System.Windows.Forms.Label();
            this.btnUninstall = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.btnInstallOrView = new System.Windows.Forms.Button();
            this.labelInstallTimeLabel = new System.Windows.Forms.Label();
            this.labelCountLabel = new System.Windows.Forms.Label();
            this.labelCount = new System.Windows.Forms.Label();
            this.labelInstallTime = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // welcomePageRegionControl1
            // 
            this.welcomePageRegionControl1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.welcomePageRegionControl1.BoundaryColor = System.Drawing.Color.MidnightBlue;
            this.welcomePageRegionControl1.Location = new System.Drawing.Point(5, 5);
            this.welcomePageRegionControl1.Name = "welcomePageRegionControl1";
            this.welcomePageRegionControl1.RegionCaption = "Deadlock Detector";
            this.welcomePageRegionControl1.RegionColor = System.Drawing.Color.White;
            this.welcomePageRegionControl1.Size = new System.Drawing.Size(556, 145);
            this.welcomePageRegionControl1.TabIndex = 0;
            this.welcomePageRegionControl1.TitleBackColor = System.Drawing.Color.RoyalBlue;
            // 
            // label1
            // 
            this.label1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(17, 37);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(488, 31);
            this.label1.TabIndex = 1;
            this.label1.Text = "Press the Install Deadlock Logger button to monitor server locks and deadlocks.";
            // 
            // btnUninstall
            // 
            this.btnUninstall.ImageKey = "Stop.bmp";
            this.btnUninstall.ImageList = this.imageList1;
            this.btnUninstall.Location = new System.Drawing.Point(229, 109);
            this.btnUninstall.Name = "btnUninstall";
            this.btnUninstall.Size = new System.Drawing.Size(203, 28);
            this.btnUninstall.TabIndex = 3;
            this.btnUninstall.Text = "Uninstall Deadlock Detector";
            this.btnUninstall.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnUninstall.UseVisualStyleBackColor = true;
            this.btnUninstall.Visible = false;
            this.btnUninstall.Click += new System.EventHandler(this.button2_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
            this.imageList1.Images.SetKeyName(0, "Stop.bmp");
            this.imageList1.Images.SetKeyName(1, "Run.bmp");
            // 
            // btnInstallOrView
            // 
            this.btnInstallOrView.ImageKey = "Run.bmp";
            this.btnInstallOrView.ImageList = this.imageList1;
            this.btnInstallOrView.Location = new System.Drawing.Point(20, 109);
            this.btnInstallOrView.Name = "btnInstallOrView";
            this.btnInstallOrView.Size = new System.Drawing.Size(203, 28);
            this.btnInstallOrView.TabIndex = 4;
            this.btnInstallOrView.Text = "Install Deadlock Detector";
            this.btnInstallOrView.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnInstallOrView.UseVisualStyleBackColor = true;
            this.btnInstallOrView.Click += new System.EventHandler(this.button3_Click);
            // 
            // labelInstallTimeLabel
            // 
            this.labelInstallTimeLabel.AutoSize = true;
            this.labelInstallTimeLabel.BackColor = System.Drawing.Color.White;
            this.labelInstallTimeLabel.Location = new System.Drawing.Point(16, 67);
            this.labelInstallTimeLabel.Name = "labelInstallTimeLabel";
            this.labelInstallTimeLabel.Size = new System.Drawing.Size(174, 13);
            this.labelInstallTimeLabel.TabIndex = 5;
            this.labelInstallTimeLabel.Text = "Deadlock Detector installation time:";
            // 
            // labelCountLabel
            // 
            this.labelCountLabel.AutoSize = true;
            this.labelCountLabel.BackColor = System.Drawing.Color.White;
            this.labelCountLabel.Location = new System.Drawing.Point(16, 88);
            this.labelCountLabel.Name = "labelCountLabel";
            this.labelCountLabel.Size = new System.Drawing.Size(141, 13);
            this.labelCountLabel.TabIndex = 6;
            this.labelCountLabel.Text = "Locks/deadlocks detected: ";
            // 
            // labelCount
            // 
            this.labelCount.AutoSize = true;
            this.labelCount.BackColor = System.Drawing.Color.White;
            this.labelCount.Location = new System.Drawing.Point(217, 88);
            this.labelCount.Name = "labelCount";
            this.labelCount.Size = new System.Drawing.Size(37, 13);
            this.labelCount.TabIndex = 7;
            this.labelCount.Text = "(none)";
            // 
            // labelInstallTime
            // 
            this.labelInstallTime.AutoSize = true;
            this.labelInstallTime.BackColor = System.Drawing.Color.White;
            this.labelInstallTime.Location = new System.Drawing.Point(217, 68);
            this.labelInstallTime.Name = "labelInstallTime";
            this.labelInstallTime.Size = new System.Drawing.Size(69, 13);
            this.labelInstallTime.TabIndex = 8;
            this.labelInstallTime.Text = "(not installed)";
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 10000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // ServerInformationalPanelCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelInstallTime);
            this.Controls.Add(this.labelCount);
            this.Controls.Add(this.labelCountLabel);
            this.Controls.Add(this.labelInstallTimeLabel);
            this.Controls.Add(this.btnInstallOrView);
            this.Controls.Add(this.btnUninstall);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.welcomePageRegionControl1);
            this.Name = "ServerInformationalPanelCtrl";
            this.Size = new System.Drawing.Size(566, 153);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
