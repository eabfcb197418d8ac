namespace Zalbemex.DbTools.Plugins.LockLogger.Controls
{
    partial class Page3_GridViewCtrl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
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
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnPeriod = new System.Windows.Forms.ToolStripDropDownButton();
            this.menuFilterToday = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFilterAll = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.gridList = new Zalbemex.DbTools.Plugins.LockLogger.Controls.DataGrid.FilteredDataGrid();
            this.graphContainer = new Zalbemex.DbTools.Plugins.LockLogger.Controls.DeadlockGraphControls.ServerLockGraphContainerCtrl();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.statusLabelCount = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusLabelWarning = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStrip1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnPeriod});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(760, 25);
            this.toolStrip1.TabIndex = 0;
            // 
            // btnPeriod
            // 
            this.btnPeriod.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFilterToday,
            this.menuFilterAll});
            this.btnPeriod.Image = global::Zalbemex.DbTools.Plugins.LockLogger.Properties.Resources.date_time_preferences;
            this.btnPeriod.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPeriod.Name = "btnPeriod";
            this.btnPeriod.Size = new System.Drawing.Size(90, 22);
            this.btnPeriod.Text = "Period";
            // 
            // menuFilterToday
            // 
            this.menuFilterToday.Name = "menuFilterToday";
            this.menuFilterToday.Size = new System.Drawing.Size(110, 22);
            this.menuFilterToday.Text = "Today";
            this.menuFilterToday.Click += new System.EventHandler(this.menuFilterToday_Click);
            // 
            // menuFilterAll
            // 
            this.menuFilterAll.Name = "menuFilterAll";
            this.menuFilterAll.Size = new System.Drawing.Size(110, 22);
            this.menuFilterAll.Text = "All";
            this.menuFilterAll.Click += new System.EventHandler(this.menuFilterAll_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 25);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.gridList);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.graphContainer);
            this.splitContainer1.Size = new System.Drawing.Size(760, 493);
            this.splitContainer1.SplitterDistance = 160;
            this.splitContainer1.TabIndex = 1;
            // 
            // gridList
            // 
            this.gridList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridList.Location = new System.Drawing.Point(0, 0);
            this.gridList.Name = "gridList";
            this.gridList.RowCount = 0;
            this.gridList.Size = new System.Drawing.Size(760, 160);
            this.gridList.TabIndex = 0;
            this.gridList.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridList_RowEnter);
            this.gridList.FilterButtonClicked += new Zalbemex.DbTools.Plugins.LockLogger.Controls.DataGrid.FilterButtonClickedEventHandler(this.gridList_FilterButtonClicked);
            this.gridList.FilterClosed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.gridList_FilterClosed);
            // 
            // graphContainer
            // 
            this.graphContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.graphContainer.Location = new System.Drawing.Point(0, 0);
            this.graphContainer.Name = "graphContainer";
            this.graphContainer.Size = new System.Drawing.Size(760, 329);
            this.graphContainer.TabIndex = 0;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabelCount,
            this.statusLabelWarning});
            this.statusStrip1.Location = new System.Drawing.Point(0, 518);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(760, 22);
            this.statusStrip1.TabIndex = 2;
            // 
            // statusLabelCount
            // 
            this.statusLabelCount.Name = "statusLabelCount";
            this.statusLabelCount.Size = new System.Drawing.Size(0, 17);
            // 
            // statusLabelWarning
            // 
            this.statusLabelWarning.ForeColor = System.Drawing.Color.DarkRed;
            this.statusLabelWarning.Image = global::Zalbemex.DbTools.Plugins.LockLogger.Properties.Resources.WarningHS_Blinking;
            this.statusLabelWarning.Name = "statusLabelWarning";
            this.statusLabelWarning.Size = new System.Drawing.Size(16, 17);
            this.statusLabelWarning.Visible = false;
            // 
            // Page3_GridViewCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "Page3_GridViewCtrl";
            this.Size = new System.Drawing.Size(760, 540);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripDropDownButton btnPeriod;
        private System.Windows.Forms.ToolStripMenuItem menuFilterToday;
        private System.Windows.Forms.ToolStripMenuItem menuFilterAll;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private Zalbemex.DbTools.Plugins.LockLogger.Controls.DataGrid.FilteredDataGrid gridList;
        private Zalbemex.DbTools.Plugins.LockLogger.Controls.DeadlockGraphControls.ServerLockGraphContainerCtrl graphContainer;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel statusLabelCount;
        private System.Windows.Forms.ToolStripStatusLabel statusLabelWarning;
    }
}
