namespace Zalbemex.DbTools.Plugins.WaitsLogger.Forms
{
    partial class FilterByWorkingHours
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.rbShowAll = new System.Windows.Forms.RadioButton();
            this.rbShowOnlyByFilter = new System.Windows.Forms.RadioButton();
            this.numFrom = new System.Windows.Forms.NumericUpDown();
            this.lblTo = new System.Windows.Forms.Label();
            this.numTo = new System.Windows.Forms.NumericUpDown();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // rbShowAll
            // 
            this.rbShowAll.Checked = true;
            this.rbShowAll.Location = new System.Drawing.Point(12, 12);
            this.rbShowAll.Name = "rbShowAll";
            this.rbShowAll.Size = new System.Drawing.Size(270, 20);
            this.rbShowAll.TabIndex = 0;
            this.rbShowAll.Text = "Whole day (24 hours)";
            // 
            // rbShowOnlyByFilter
            // 
            this.rbShowOnlyByFilter.CheckedChanged += new System.EventHandler(this.rbShowOnlyByFilter_CheckedChanged);
            this.rbShowOnlyByFilter.Location = new System.Drawing.Point(12, 40);
            this.rbShowOnlyByFilter.Name = "rbShowOnlyByFilter";
            this.rbShowOnlyByFilter.Size = new System.Drawing.Size(160, 20);
            this.rbShowOnlyByFilter.TabIndex = 1;
            this.rbShowOnlyByFilter.Text = "Only working hours, from";
            // 
            // numFrom
            // 
            this.numFrom.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.numFrom.Maximum = new decimal(new int[] { 24, 0, 0, 0 });
            this.numFrom.Enabled = false;
            this.numFrom.Location = new System.Drawing.Point(175, 40);
            this.numFrom.Name = "numFrom";
            this.numFrom.Size = new System.Drawing.Size(45, 20);
            this.numFrom.TabIndex = 2;
            // 
            // lblTo
            // 
            this.lblTo.Location = new System.Drawing.Point(225, 42);
            this.lblTo.Name = "lblTo";
            this.lblTo.Size = new System.Drawing.Size(20, 20);
            this.lblTo.TabIndex = 3;
            this.lblTo.Text = "to";
            // 
            // numTo
            // 
            this.numTo.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.numTo.Maximum = new decimal(new int[] { 24, 0, 0, 0 });
            this.numTo.Enabled = false;
            this.numTo.Location = new System.Drawing.Point(245, 40);
            this.numTo.Name = "numTo";
            this.numTo.Size = new System.Drawing.Size(45, 20);
            this.numTo.TabIndex = 4;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(129, 95);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(210, 95);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            // 
            // FilterByWorkingHours
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(300, 130);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.numTo);
            this.Controls.Add(this.lblTo);
            this.Controls.Add(this.numFrom);
            this.Controls.Add(this.rbShowOnlyByFilter);
            this.Controls.Add(this.rbShowAll);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FilterByWorkingHours";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Working hours";
            this.ResumeLayout(false);
        }

        #endregion

        public System.Windows.Forms.RadioButton rbShowAll;
        public System.Windows.Forms.RadioButton rbShowOnlyByFilter;
        private System.Windows.Forms.NumericUpDown numFrom;
        private System.Windows.Forms.Label lblTo;
        private System.Windows.Forms.NumericUpDown numTo;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
