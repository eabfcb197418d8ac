namespace Zalbemex.DbTools.Plugins.WaitsLogger.Controls.Charts
{
    partial class GraphOnlineCircle
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private GraphOnline graphOnline1;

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
            this.graphOnline1 = new GraphOnline();
            this.SuspendLayout();
            // 
            // graphOnline1
            // 
            this.graphOnline1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.graphOnline1.Location = new System.Drawing.Point(0, 0);
            this.graphOnline1.Name = "graphOnline1";
            this.graphOnline1.Size = new System.Drawing.Size(400, 250);
            this.graphOnline1.TabIndex = 0;
            // 
            // GraphOnlineCircle
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.graphOnline1);
            this.Name = "GraphOnlineCircle";
            this.Size = new System.Drawing.Size(400, 250);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
