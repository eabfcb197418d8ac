namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts
{
    partial class GraphSeekTime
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
            Dundas.Charting.WinControl.Series series1 = new Dundas.Charting.WinControl.Series();
            Dundas.Charting.WinControl.Series series2 = new Dundas.Charting.WinControl.Series();
            this.chart1 = new Dundas.Charting.WinControl.Chart();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // chart1
            // 
            chartArea1.Name = "Default";
            chartArea1.AxisY.Title = "Seek time, ms";
            this.chart1.ChartAreas.Add(chartArea1);
            legend1.Name = "Default";
            legend1.Docking = Dundas.Charting.WinControl.LegendDocking.Bottom;
            this.chart1.Legends.Add(legend1);
            series1.Name = "Reads";
            series1.ChartArea = "Default";
            series1.Type = Dundas.Charting.WinControl.SeriesChartType.Line;
            series1.ValueMemberX = "DT";
            series1.ValueMembersY = "SeekReads";
            series1.XValueType = Dundas.Charting.WinControl.ChartValueTypes.DateTime;
            series1.YValueType = Dundas.Charting.WinControl.ChartValueTypes.Double;
            series1.BorderWidth = 2;
            series1.Color = System.Drawing.Color.RoyalBlue;
            series2.Name = "Writes";
            series2.ChartArea = "Default";
            series2.Type = Dundas.Charting.WinControl.SeriesChartType.Line;
            series2.ValueMemberX = "DT";
            series2.ValueMembersY = "SeekWrites";
            series2.XValueType = Dundas.Charting.WinControl.ChartValueTypes.DateTime;
            series2.YValueType = Dundas.Charting.WinControl.ChartValueTypes.Double;
            series2.BorderWidth = 2;
            series2.Color = System.Drawing.Color.Orange;
            this.chart1.Series.Add(series1);
            this.chart1.Series.Add(series2);
            this.chart1.BackColor = System.Drawing.Color.White;
            this.chart1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chart1.Location = new System.Drawing.Point(0, 0);
            this.chart1.Name = "chart1";
            this.chart1.Size = new System.Drawing.Size(400, 250);
            this.chart1.TabIndex = 0;
            this.chart1.GetToolTipText += new Dundas.Charting.WinControl.ToolTipEventHandler(this.chart1_GetToolTipText);
            // 
            // GraphSeekTime
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.chart1);
            this.Name = "GraphSeekTime";
            this.Size = new System.Drawing.Size(400, 250);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
