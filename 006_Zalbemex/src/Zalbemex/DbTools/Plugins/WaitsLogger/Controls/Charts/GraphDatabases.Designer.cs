namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts
{
    partial class GraphDatabases
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Dundas.Charting.WinControl.Chart chart1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Panel pnlOptions;
        private System.Windows.Forms.Label lblTop;
        private System.Windows.Forms.NumericUpDown numTop;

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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Dundas.Charting.WinControl.ChartArea chartArea1 = new Dundas.Charting.WinControl.ChartArea();
            Dundas.Charting.WinControl.Legend legend1 = new Dundas.Charting.WinControl.Legend();
            this.chart1 = new Dundas.Charting.WinControl.Chart();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pnlOptions = new System.Windows.Forms.Panel();
            this.lblTop = new System.Windows.Forms.Label();
            this.numTop = new System.Windows.Forms.NumericUpDown();
            this.SuspendLayout();
            // 
            // lblTop
            // 
            this.lblTop.Location = new System.Drawing.Point(4, 4);
            this.lblTop.Name = "lblTop";
            this.lblTop.Size = new System.Drawing.Size(90, 20);
            this.lblTop.Text = "Top databases:";
            // 
            // numTop
            // 
            this.numTop.Location = new System.Drawing.Point(96, 4);
            this.numTop.Name = "numTop";
            this.numTop.Size = new System.Drawing.Size(50, 20);
            this.numTop.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numTop.Value = new decimal(new int[] { 10, 0, 0, 0 });
            this.numTop.ValueChanged += new System.EventHandler(this.numTop_ValueChanged);
            // 
            // pnlOptions
            // 
            this.pnlOptions.Controls.Add(this.numTop);
            this.pnlOptions.Controls.Add(this.lblTop);
            this.pnlOptions.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlOptions.Location = new System.Drawing.Point(0, 0);
            this.pnlOptions.Name = "pnlOptions";
            this.pnlOptions.Size = new System.Drawing.Size(400, 28);
            this.pnlOptions.TabIndex = 1;
            // 
            // chart1
            // 
            chartArea1.Name = "Default";
            chartArea1.AxisY.Title = "";
            this.chart1.ChartAreas.Add(chartArea1);
            legend1.Name = "Default";
            this.chart1.Legends.Add(legend1);
            this.chart1.BackColor = System.Drawing.Color.White;
            this.chart1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chart1.Location = new System.Drawing.Point(0, 0);
            this.chart1.Name = "chart1";
            this.chart1.Size = new System.Drawing.Size(400, 250);
            this.chart1.TabIndex = 0;
            this.chart1.GetToolTipText += new Dundas.Charting.WinControl.ToolTipEventHandler(this.chart1_GetToolTipText);
            // 
            // GraphDatabases
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.chart1);
            this.Controls.Add(this.pnlOptions);
            this.Name = "GraphDatabases";
            this.Size = new System.Drawing.Size(400, 250);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
