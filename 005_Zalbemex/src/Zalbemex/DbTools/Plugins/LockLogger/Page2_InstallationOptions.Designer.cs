namespace Zalbemex.DbTools.Plugins.LockLogger
{
    partial class Page2_InstallationOptions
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
            this.checkLocks = new System.Windows.Forms.CheckBox();
            this.checkDeadlocks = new System.Windows.Forms.CheckBox();
            this.labelDelay = new System.Windows.Forms.Label();
            this.numericDelay = new System.Windows.Forms.NumericUpDown();
            this.btnInstall = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericDelay)).BeginInit();
            this.SuspendLayout();
            // 
            // checkLocks
            // 
            this.checkLocks.AutoSize = true;
            this.checkLocks.Checked = true;
            this.checkLocks.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkLocks.Location = new System.Drawing.Point(20, 20);
            this.checkLocks.Name = "checkLocks";
            this.checkLocks.Size = new System.Drawing.Size(100, 17);
            this.checkLocks.TabIndex = 0;
            this.checkLocks.Text = "Monitor locks";
            this.checkLocks.UseVisualStyleBackColor = true;
            // 
            // checkDeadlocks
            // 
            this.checkDeadlocks.AutoSize = true;
            this.checkDeadlocks.Checked = true;
            this.checkDeadlocks.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkDeadlocks.Location = new System.Drawing.Point(20, 45);
            this.checkDeadlocks.Name = "checkDeadlocks";
            this.checkDeadlocks.Size = new System.Drawing.Size(120, 17);
            this.checkDeadlocks.TabIndex = 1;
            this.checkDeadlocks.Text = "Monitor deadlocks";
            this.checkDeadlocks.UseVisualStyleBackColor = true;
            // 
            // labelDelay
            // 
            this.labelDelay.AutoSize = true;
            this.labelDelay.Location = new System.Drawing.Point(20, 75);
            this.labelDelay.Name = "labelDelay";
            this.labelDelay.Size = new System.Drawing.Size(90, 13);
            this.labelDelay.TabIndex = 2;
            this.labelDelay.Text = "Lock delay (ms):";
            // 
            // numericDelay
            // 
            this.numericDelay.Increment = new decimal(new int[] { 500, 0, 0, 0 });
            this.numericDelay.Location = new System.Drawing.Point(130, 73);
            this.numericDelay.Maximum = new decimal(new int[] { 3600000, 0, 0, 0 });
            this.numericDelay.Name = "numericDelay";
            this.numericDelay.Size = new System.Drawing.Size(90, 20);
            this.numericDelay.TabIndex = 3;
            this.numericDelay.Value = new decimal(new int[] { 2000, 0, 0, 0 });
            // 
            // btnInstall
            // 
            this.btnInstall.Image = global::Zalbemex.DbTools.Plugins.LockLogger.Properties.Resources.Run;
            this.btnInstall.Location = new System.Drawing.Point(20, 110);
            this.btnInstall.Name = "btnInstall";
            this.btnInstall.Size = new System.Drawing.Size(203, 28);
            this.btnInstall.TabIndex = 4;
            this.btnInstall.Text = "Install";
            this.btnInstall.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnInstall.UseVisualStyleBackColor = true;
            this.btnInstall.Click += new System.EventHandler(this.btnInstall_Click);
            // 
            // Page2_InstallationOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnInstall);
            this.Controls.Add(this.numericDelay);
            this.Controls.Add(this.labelDelay);
            this.Controls.Add(this.checkDeadlocks);
            this.Controls.Add(this.checkLocks);
            this.Name = "Page2_InstallationOptions";
            this.Size = new System.Drawing.Size(600, 400);
            ((System.ComponentModel.ISupportInitialize)(this.numericDelay)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox checkLocks;
        private System.Windows.Forms.CheckBox checkDeadlocks;
        private System.Windows.Forms.Label labelDelay;
        private System.Windows.Forms.NumericUpDown numericDelay;
        private System.Windows.Forms.Button btnInstall;
    }
}
