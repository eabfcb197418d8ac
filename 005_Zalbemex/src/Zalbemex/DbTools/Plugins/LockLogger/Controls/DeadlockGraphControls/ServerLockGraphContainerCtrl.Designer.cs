namespace Zalbemex.DbTools.Plugins.LockLogger.Controls.DeadlockGraphControls
{
    partial class ServerLockGraphContainerCtrl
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
            this.graphControl = new Zalbemex.DbTools.Plugins.LockLogger.Controls.DeadlockGraphControls.ServerLockGraphCtrl();
            this.labelCaption = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // graphControl
            // 
            this.graphControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.graphControl.Location = new System.Drawing.Point(0, 22);
            this.graphControl.Name = "graphControl";
            this.graphControl.Size = new System.Drawing.Size(600, 328);
            this.graphControl.TabIndex = 1;
            // 
            // labelCaption
            // 
            this.labelCaption.BackColor = System.Drawing.SystemColors.ControlDark;
            this.labelCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.labelCaption.ForeColor = System.Drawing.Color.White;
            this.labelCaption.Location = new System.Drawing.Point(0, 0);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.labelCaption.Size = new System.Drawing.Size(600, 22);
            this.labelCaption.TabIndex = 0;
            this.labelCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ServerLockGraphContainerCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.graphControl);
            this.Controls.Add(this.labelCaption);
            this.Name = "ServerLockGraphContainerCtrl";
            this.Size = new System.Drawing.Size(600, 350);
            this.ResumeLayout(false);

        }

        #endregion

        private ServerLockGraphCtrl graphControl;
        private System.Windows.Forms.Label labelCaption;
    }
}
