namespace Zalbemex.DbTools.Plugins.WaitsLogger.Forms
{
    partial class SelectAnalysisXYForm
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
            this.lblX = new System.Windows.Forms.Label();
            this.cbCounterX = new System.Windows.Forms.ComboBox();
            this.lblY = new System.Windows.Forms.Label();
            this.cbCounterY = new System.Windows.Forms.ComboBox();
            this.rbAuto = new System.Windows.Forms.RadioButton();
            this.rbFixed = new System.Windows.Forms.RadioButton();
            this.numMin = new System.Windows.Forms.NumericUpDown();
            this.lblTo = new System.Windows.Forms.Label();
            this.numMax = new System.Windows.Forms.NumericUpDown();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblX
            // 
            this.lblX.Location = new System.Drawing.Point(12, 15);
            this.lblX.Name = "lblX";
            this.lblX.Size = new System.Drawing.Size(30, 20);
            this.lblX.TabIndex = 0;
            this.lblX.Text = "X:";
            // 
            // cbCounterX
            // 
            this.cbCounterX.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCounterX.Location = new System.Drawing.Point(45, 12);
            this.cbCounterX.Name = "cbCounterX";
            this.cbCounterX.Size = new System.Drawing.Size(273, 21);
            this.cbCounterX.TabIndex = 1;
            // 
            // lblY
            // 
            this.lblY.Location = new System.Drawing.Point(12, 45);
            this.lblY.Name = "lblY";
            this.lblY.Size = new System.Drawing.Size(30, 20);
            this.lblY.TabIndex = 2;
            this.lblY.Text = "Y:";
            // 
            // cbCounterY
            // 
            this.cbCounterY.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCounterY.Location = new System.Drawing.Point(45, 42);
            this.cbCounterY.Name = "cbCounterY";
            this.cbCounterY.Size = new System.Drawing.Size(273, 21);
            this.cbCounterY.TabIndex = 3;
            // 
            // rbAuto
            // 
            this.rbAuto.Checked = true;
            this.rbAuto.CheckedChanged += new System.EventHandler(this.rbAuto_CheckedChanged);
            this.rbAuto.Location = new System.Drawing.Point(12, 75);
            this.rbAuto.Name = "rbAuto";
            this.rbAuto.Size = new System.Drawing.Size(300, 20);
            this.rbAuto.TabIndex = 4;
            this.rbAuto.Text = "Y scale: automatic";
            // 
            // rbFixed
            // 
            this.rbFixed.Location = new System.Drawing.Point(12, 102);
            this.rbFixed.Name = "rbFixed";
            this.rbFixed.Size = new System.Drawing.Size(95, 20);
            this.rbFixed.TabIndex = 5;
            this.rbFixed.Text = "Y scale: from";
            // 
            // numMin
            // 
            this.numMin.DecimalPlaces = 2;
            this.numMin.Enabled = false;
            this.numMin.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
            this.numMin.Location = new System.Drawing.Point(110, 102);
            this.numMin.Name = "numMin";
            this.numMin.Size = new System.Drawing.Size(90, 20);
            this.numMin.TabIndex = 6;
            // 
            // lblTo
            // 
            this.lblTo.Location = new System.Drawing.Point(205, 104);
            this.lblTo.Name = "lblTo";
            this.lblTo.Size = new System.Drawing.Size(20, 20);
            this.lblTo.TabIndex = 7;
            this.lblTo.Text = "to";
            // 
            // numMax
            // 
            this.numMax.DecimalPlaces = 2;
            this.numMax.Enabled = false;
            this.numMax.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
            this.numMax.Value = new decimal(new int[] { 100, 0, 0, 0 });
            this.numMax.Location = new System.Drawing.Point(228, 102);
            this.numMax.Name = "numMax";
            this.numMax.Size = new System.Drawing.Size(90, 20);
            this.numMax.TabIndex = 8;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.btnOK.Location = new System.Drawing.Point(162, 145);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 9;
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(243, 145);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "Cancel";
            // 
            // SelectAnalysisXYForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(330, 180);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.numMax);
            this.Controls.Add(this.lblTo);
            this.Controls.Add(this.numMin);
            this.Controls.Add(this.rbFixed);
            this.Controls.Add(this.rbAuto);
            this.Controls.Add(this.cbCounterY);
            this.Controls.Add(this.lblY);
            this.Controls.Add(this.cbCounterX);
            this.Controls.Add(this.lblX);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectAnalysisXYForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Scalability analysis";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lblX;
        private System.Windows.Forms.ComboBox cbCounterX;
        private System.Windows.Forms.Label lblY;
        private System.Windows.Forms.ComboBox cbCounterY;
        public System.Windows.Forms.RadioButton rbAuto;
        public System.Windows.Forms.RadioButton rbFixed;
        public System.Windows.Forms.NumericUpDown numMin;
        private System.Windows.Forms.Label lblTo;
        public System.Windows.Forms.NumericUpDown numMax;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
