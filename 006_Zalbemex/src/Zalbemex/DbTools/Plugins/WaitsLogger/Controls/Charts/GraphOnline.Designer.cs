namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts
{
    partial class GraphOnline
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private GraphStackArea graphStackArea1;
        private GraphSeekTime graphSeekTime1;
        private GraphPhysicalRW graphPhysicalRW1;
        private GraphCacheHits graphCacheHits1;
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
            this.graphStackArea1 = new GraphStackArea();
            this.graphSeekTime1 = new GraphSeekTime();
            this.graphPhysicalRW1 = new GraphPhysicalRW();
            this.graphCacheHits1 = new GraphCacheHits();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // graphStackArea1
            // 
            this.graphStackArea1.Location = new System.Drawing.Point(0, 0);
            this.graphStackArea1.Name = "graphStackArea1";
            this.graphStackArea1.Size = new System.Drawing.Size(400, 250);
            this.graphStackArea1.TabIndex = 0;
            // 
            // graphSeekTime1
            // 
            this.graphSeekTime1.Location = new System.Drawing.Point(400, 0);
            this.graphSeekTime1.Name = "graphSeekTime1";
            this.graphSeekTime1.Size = new System.Drawing.Size(400, 250);
            this.graphSeekTime1.TabIndex = 1;
            // 
            // graphPhysicalRW1
            // 
            this.graphPhysicalRW1.Location = new System.Drawing.Point(0, 250);
            this.graphPhysicalRW1.Name = "graphPhysicalRW1";
            this.graphPhysicalRW1.Size = new System.Drawing.Size(400, 250);
            this.graphPhysicalRW1.TabIndex = 2;
            // 
            // graphCacheHits1
            // 
            this.graphCacheHits1.Location = new System.Drawing.Point(400, 250);
            this.graphCacheHits1.Name = "graphCacheHits1";
            this.graphCacheHits1.Size = new System.Drawing.Size(400, 250);
            this.graphCacheHits1.TabIndex = 3;
            // 
            // GraphOnline
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.graphStackArea1);
            this.Controls.Add(this.graphSeekTime1);
            this.Controls.Add(this.graphPhysicalRW1);
            this.Controls.Add(this.graphCacheHits1);
            this.Name = "GraphOnline";
            this.Size = new System.Drawing.Size(800, 500);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
