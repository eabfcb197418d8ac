namespace Zalbemex.DbTools.Controls.WelcomePageRegionControl
{
    partial class WelcomePageRegionControl
    {
        private System.ComponentModel.IContainer components = null;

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
            this.SuspendLayout();
            // 
            // WelcomePageRegionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "WelcomePageRegionControl";
            this.Size = new System.Drawing.Size(371, 353);
            this.Resize += new System.EventHandler(this.WelcomePageRegionControl_Resize);
            this.EnabledChanged += new System.EventHandler(this.WelcomePageRegionControl_EnabledChanged);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
