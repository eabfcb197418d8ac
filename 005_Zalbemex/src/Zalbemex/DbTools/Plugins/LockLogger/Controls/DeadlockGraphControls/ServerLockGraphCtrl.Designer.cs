namespace Zalbemex.DbTools.Plugins.LockLogger.Controls.DeadlockGraphControls
{
    partial class ServerLockGraphCtrl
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
            this.textExecutionStack = new System.Windows.Forms.TextBox();
            this.splitContainer1.Panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // textExecutionStack
            // 
            this.textExecutionStack.BackColor = System.Drawing.SystemColors.Window;
            this.textExecutionStack.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.textExecutionStack.Font = new System.Drawing.Font("Courier New", 8.25F);
            this.textExecutionStack.Multiline = true;
            this.textExecutionStack.Name = "textExecutionStack";
            this.textExecutionStack.ReadOnly = true;
            this.textExecutionStack.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textExecutionStack.Size = new System.Drawing.Size(176, 160);
            this.textExecutionStack.TabIndex = 1;
            this.textExecutionStack.WordWrap = false;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.textExecutionStack);
            // 
            // propertyGridCtrl1
            // 
            this.propertyGridCtrl1.SelectedObjectChanged += new System.EventHandler(this.propertyGridCtrl1_SelectedNodeChanged);
            // 
            // ServerLockGraphCtrl
            // 
            this.Name = "ServerLockGraphCtrl";
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TextBox textExecutionStack;
    }
}
