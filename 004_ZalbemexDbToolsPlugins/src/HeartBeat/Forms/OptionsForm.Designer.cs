namespace Zalbemex.DbTools.Plugins.HeartBeat.Forms
{
    partial class OptionsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numRefresh;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numHistory;
        private System.Windows.Forms.CheckBox cbDisplayNetwork;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.numRefresh = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.numHistory = new System.Windows.Forms.NumericUpDown();
            this.cbDisplayNetwork = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numRefresh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHistory)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(150, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Refresh interval, seconds:";
            // 
            // numRefresh
            // 
            this.numRefresh.Location = new System.Drawing.Point(200, 14);
            this.numRefresh.Maximum = new decimal(new int[] { 3600, 0, 0, 0 });
            this.numRefresh.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numRefresh.Name = "numRefresh";
            this.numRefresh.Size = new System.Drawing.Size(70, 20);
            this.numRefresh.TabIndex = 1;
            this.numRefresh.Value = new decimal(new int[] { 2, 0, 0, 0 });
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 44);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(150, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "History shown, seconds:";
            // 
            // numHistory
            // 
            this.numHistory.Location = new System.Drawing.Point(200, 42);
            this.numHistory.Maximum = new decimal(new int[] { 86400, 0, 0, 0 });
            this.numHistory.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numHistory.Name = "numHistory";
            this.numHistory.Size = new System.Drawing.Size(70, 20);
            this.numHistory.TabIndex = 3;
            this.numHistory.Value = new decimal(new int[] { 120, 0, 0, 0 });
            // 
            // cbDisplayNetwork
            // 
            this.cbDisplayNetwork.AutoSize = true;
            this.cbDisplayNetwork.Location = new System.Drawing.Point(15, 72);
            this.cbDisplayNetwork.Name = "cbDisplayNetwork";
            this.cbDisplayNetwork.Size = new System.Drawing.Size(160, 17);
            this.cbDisplayNetwork.TabIndex = 4;
            this.cbDisplayNetwork.Text = "Display network waits";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(114, 104);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(195, 104);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            // 
            // OptionsForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(284, 139);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.numRefresh);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.numHistory);
            this.Controls.Add(this.cbDisplayNetwork);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Options";
            ((System.ComponentModel.ISupportInitialize)(this.numRefresh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHistory)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
