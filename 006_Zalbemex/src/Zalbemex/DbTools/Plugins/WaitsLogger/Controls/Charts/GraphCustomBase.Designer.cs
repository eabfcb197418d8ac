namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts
{
    partial class GraphCustomBase
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Dundas.Charting.WinControl.Chart chart1;
        private System.Windows.Forms.ToolTip toolTip1;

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
            this.SuspendLayout();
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
            // GraphCustomBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.chart1);
            this.Name = "GraphCustomBase";
            this.Size = new System.Drawing.Size(400, 250);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
