namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts
{
    partial class Graph100Control
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Dundas.Charting.WinControl.Chart chart1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button btnShowSmiles;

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
            Dundas.Charting.WinControl.Series series3 = new Dundas.Charting.WinControl.Series();
            Dundas.Charting.WinControl.Series series4 = new Dundas.Charting.WinControl.Series();
            Dundas.Charting.WinControl.Series series5 = new Dundas.Charting.WinControl.Series();
            this.chart1 = new Dundas.Charting.WinControl.Chart();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnShowSmiles = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnShowSmiles
            // 
            this.btnShowSmiles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnShowSmiles.Image = global::Zalbemex.DbTools.Plugins.WaitsLogger.Properties.Resources.smile_button1;
            this.btnShowSmiles.Location = new System.Drawing.Point(362, 2);
            this.btnShowSmiles.Name = "btnShowSmiles";
            this.btnShowSmiles.Size = new System.Drawing.Size(36, 36);
            this.btnShowSmiles.TabIndex = 1;
            this.toolTip1.SetToolTip(this.btnShowSmiles, "Show or hide the shares of the waits");
            this.btnShowSmiles.Click += new System.EventHandler(this.btnShowSmiles_Click);
            // 
            // chart1
            // 
            chartArea1.Name = "Default";
            chartArea1.AxisY.Title = "Waits, %";
            this.chart1.ChartAreas.Add(chartArea1);
            legend1.Name = "Default";
            this.chart1.Legends.Add(legend1);
            series1.Name = "CPU";
            series1.ChartArea = "Default";
            series1.Type = Dundas.Charting.WinControl.SeriesChartType.StackedArea100;
            series1.ValueMemberX = "DT";
            series1.ValueMembersY = "CPU";
            series1.XValueType = Dundas.Charting.WinControl.ChartValueTypes.DateTime;
            series1.YValueType = Dundas.Charting.WinControl.ChartValueTypes.Double;
            series1.BorderWidth = 2;
            series1.Color = System.Drawing.Color.LimeGreen;
            series2.Name = "Locks";
            series2.ChartArea = "Default";
            series2.Type = Dundas.Charting.WinControl.SeriesChartType.StackedArea100;
            series2.ValueMemberX = "DT";
            series2.ValueMembersY = "Locks";
            series2.XValueType = Dundas.Charting.WinControl.ChartValueTypes.DateTime;
            series2.YValueType = Dundas.Charting.WinControl.ChartValueTypes.Double;
            series2.BorderWidth = 2;
            series2.Color = System.Drawing.Color.Red;
            series3.Name = "Reads";
            series3.ChartArea = "Default";
            series3.Type = Dundas.Charting.WinControl.SeriesChartType.StackedArea100;
            series3.ValueMemberX = "DT";
            series3.ValueMembersY = "Reads";
            series3.XValueType = Dundas.Charting.WinControl.ChartValueTypes.DateTime;
            series3.YValueType = Dundas.Charting.WinControl.ChartValueTypes.Double;
            series3.BorderWidth = 2;
            series3.Color = System.Drawing.Color.RoyalBlue;
            series4.Name = "Writes";
            series4.ChartArea = "Default";
            series4.Type = Dundas.Charting.WinControl.SeriesChartType.StackedArea100;
            series4.ValueMemberX = "DT";
            series4.ValueMembersY = "Writes";
            series4.XValueType = Dundas.Charting.WinControl.ChartValueTypes.DateTime;
            series4.YValueType = Dundas.Charting.WinControl.ChartValueTypes.Double;
            series4.BorderWidth = 2;
            series4.Color = System.Drawing.Color.Orange;
            series5.Name = "Network";
            series5.ChartArea = "Default";
            series5.Type = Dundas.Charting.WinControl.SeriesChartType.StackedArea100;
            series5.ValueMemberX = "DT";
            series5.ValueMembersY = "Network";
            series5.XValueType = Dundas.Charting.WinControl.ChartValueTypes.DateTime;
            series5.YValueType = Dundas.Charting.WinControl.ChartValueTypes.Double;
            series5.BorderWidth = 2;
            series5.Color = System.Drawing.Color.Gray;
            this.chart1.Series.Add(series1);
            this.chart1.Series.Add(series2);
            this.chart1.Series.Add(series3);
            this.chart1.Series.Add(series4);
            this.chart1.Series.Add(series5);
            this.chart1.BackColor = System.Drawing.Color.White;
            this.chart1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chart1.Location = new System.Drawing.Point(0, 0);
            this.chart1.Name = "chart1";
            this.chart1.Size = new System.Drawing.Size(400, 250);
            this.chart1.TabIndex = 0;
            this.chart1.GetToolTipText += new Dundas.Charting.WinControl.ToolTipEventHandler(this.chart1_GetToolTipText);
            // 
            // Graph100Control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.chart1);
            this.Controls.Add(this.btnShowSmiles);
            this.btnShowSmiles.BringToFront();
            this.Name = "Graph100Control";
            this.Size = new System.Drawing.Size(400, 250);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
