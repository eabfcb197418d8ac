namespace Zalbemex.DbTools.Plugins.WaitsLogger.Forms
{
    partial class SettingsForm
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
            this.lblRefreshOnline = new System.Windows.Forms.Label();
            this.numRefreshOnline = new System.Windows.Forms.NumericUpDown();
            this.lblHistoryOnline = new System.Windows.Forms.Label();
            this.numHistoryOnline = new System.Windows.Forms.NumericUpDown();
            this.cbDisplayNetwork = new System.Windows.Forms.CheckBox();
            this.cbEnableCpuDb = new System.Windows.Forms.CheckBox();
            this.gbQueryStatistic = new System.Windows.Forms.GroupBox();
            this.cbEnableQueryStatistic = new System.Windows.Forms.CheckBox();
            this.lblMaxTopQuery = new System.Windows.Forms.Label();
            this.numMaxTopQuery = new System.Windows.Forms.NumericUpDown();
            this.lblMaxLenQuery = new System.Windows.Forms.Label();
            this.numMaxLenQuery = new System.Windows.Forms.NumericUpDown();
            this.lblMaxSizeQueryTable = new System.Windows.Forms.Label();
            this.numMaxSizeQueryTable = new System.Windows.Forms.NumericUpDown();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblRefreshOnline
            // 
            this.lblRefreshOnline.Location = new System.Drawing.Point(12, 14);
            this.lblRefreshOnline.Name = "lblRefreshOnline";
            this.lblRefreshOnline.Size = new System.Drawing.Size(220, 20);
            this.lblRefreshOnline.TabIndex = 0;
            this.lblRefreshOnline.Text = "Live charts: refresh every (sec):";
            // 
            // numRefreshOnline
            // 
            this.numRefreshOnline.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numRefreshOnline.Maximum = new decimal(new int[] { 3600, 0, 0, 0 });
            this.numRefreshOnline.Location = new System.Drawing.Point(240, 12);
            this.numRefreshOnline.Name = "numRefreshOnline";
            this.numRefreshOnline.Size = new System.Drawing.Size(100, 20);
            this.numRefreshOnline.TabIndex = 1;
            // 
            // lblHistoryOnline
            // 
            this.lblHistoryOnline.Location = new System.Drawing.Point(12, 42);
            this.lblHistoryOnline.Name = "lblHistoryOnline";
            this.lblHistoryOnline.Size = new System.Drawing.Size(220, 20);
            this.lblHistoryOnline.TabIndex = 2;
            this.lblHistoryOnline.Text = "Live charts: keep history (sec):";
            // 
            // numHistoryOnline
            // 
            this.numHistoryOnline.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numHistoryOnline.Maximum = new decimal(new int[] { 86400, 0, 0, 0 });
            this.numHistoryOnline.Location = new System.Drawing.Point(240, 40);
            this.numHistoryOnline.Name = "numHistoryOnline";
            this.numHistoryOnline.Size = new System.Drawing.Size(100, 20);
            this.numHistoryOnline.TabIndex = 3;
            // 
            // cbDisplayNetwork
            // 
            this.cbDisplayNetwork.Location = new System.Drawing.Point(12, 68);
            this.cbDisplayNetwork.Name = "cbDisplayNetwork";
            this.cbDisplayNetwork.Size = new System.Drawing.Size(300, 20);
            this.cbDisplayNetwork.TabIndex = 4;
            this.cbDisplayNetwork.Text = "Display network waits";
            // 
            // cbEnableCpuDb
            // 
            this.cbEnableCpuDb.Location = new System.Drawing.Point(12, 92);
            this.cbEnableCpuDb.Name = "cbEnableCpuDb";
            this.cbEnableCpuDb.Size = new System.Drawing.Size(300, 20);
            this.cbEnableCpuDb.TabIndex = 5;
            this.cbEnableCpuDb.Text = "Record CPU by database";
            // 
            // gbQueryStatistic
            // 
            this.gbQueryStatistic.Location = new System.Drawing.Point(12, 118);
            this.gbQueryStatistic.Name = "gbQueryStatistic";
            this.gbQueryStatistic.Size = new System.Drawing.Size(336, 130);
            this.gbQueryStatistic.TabIndex = 6;
            this.gbQueryStatistic.Text = "Query statistics";
            // 
            // cbEnableQueryStatistic
            // 
            this.cbEnableQueryStatistic.Location = new System.Drawing.Point(10, 18);
            this.cbEnableQueryStatistic.Name = "cbEnableQueryStatistic";
            this.cbEnableQueryStatistic.Size = new System.Drawing.Size(300, 20);
            this.cbEnableQueryStatistic.TabIndex = 7;
            this.cbEnableQueryStatistic.Text = "Record query statistics";
            // 
            // lblMaxTopQuery
            // 
            this.lblMaxTopQuery.Location = new System.Drawing.Point(10, 44);
            this.lblMaxTopQuery.Name = "lblMaxTopQuery";
            this.lblMaxTopQuery.Size = new System.Drawing.Size(210, 20);
            this.lblMaxTopQuery.TabIndex = 8;
            this.lblMaxTopQuery.Text = "Top queries recorded:";
            // 
            // numMaxTopQuery
            // 
            this.numMaxTopQuery.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numMaxTopQuery.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.numMaxTopQuery.Location = new System.Drawing.Point(228, 42);
            this.numMaxTopQuery.Name = "numMaxTopQuery";
            this.numMaxTopQuery.Size = new System.Drawing.Size(96, 20);
            this.numMaxTopQuery.TabIndex = 9;
            // 
            // lblMaxLenQuery
            // 
            this.lblMaxLenQuery.Location = new System.Drawing.Point(10, 70);
            this.lblMaxLenQuery.Name = "lblMaxLenQuery";
            this.lblMaxLenQuery.Size = new System.Drawing.Size(210, 20);
            this.lblMaxLenQuery.TabIndex = 10;
            this.lblMaxLenQuery.Text = "Maximal query length:";
            // 
            // numMaxLenQuery
            // 
            this.numMaxLenQuery.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numMaxLenQuery.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.numMaxLenQuery.Location = new System.Drawing.Point(228, 68);
            this.numMaxLenQuery.Name = "numMaxLenQuery";
            this.numMaxLenQuery.Size = new System.Drawing.Size(96, 20);
            this.numMaxLenQuery.TabIndex = 11;
            // 
            // lblMaxSizeQueryTable
            // 
            this.lblMaxSizeQueryTable.Location = new System.Drawing.Point(10, 96);
            this.lblMaxSizeQueryTable.Name = "lblMaxSizeQueryTable";
            this.lblMaxSizeQueryTable.Size = new System.Drawing.Size(210, 20);
            this.lblMaxSizeQueryTable.TabIndex = 12;
            this.lblMaxSizeQueryTable.Text = "Maximal size of the query table (MB):";
            // 
            // numMaxSizeQueryTable
            // 
            this.numMaxSizeQueryTable.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numMaxSizeQueryTable.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.numMaxSizeQueryTable.Location = new System.Drawing.Point(228, 94);
            this.numMaxSizeQueryTable.Name = "numMaxSizeQueryTable";
            this.numMaxSizeQueryTable.Size = new System.Drawing.Size(96, 20);
            this.numMaxSizeQueryTable.TabIndex = 13;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(192, 258);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 14;
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(273, 258);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 15;
            this.btnCancel.Text = "Cancel";
            // 
            // SettingsForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(360, 290);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.gbQueryStatistic.Controls.Add(this.numMaxSizeQueryTable);
            this.gbQueryStatistic.Controls.Add(this.lblMaxSizeQueryTable);
            this.gbQueryStatistic.Controls.Add(this.numMaxLenQuery);
            this.gbQueryStatistic.Controls.Add(this.lblMaxLenQuery);
            this.gbQueryStatistic.Controls.Add(this.numMaxTopQuery);
            this.gbQueryStatistic.Controls.Add(this.lblMaxTopQuery);
            this.gbQueryStatistic.Controls.Add(this.cbEnableQueryStatistic);
            this.Controls.Add(this.gbQueryStatistic);
            this.Controls.Add(this.cbEnableCpuDb);
            this.Controls.Add(this.cbDisplayNetwork);
            this.Controls.Add(this.numHistoryOnline);
            this.Controls.Add(this.lblHistoryOnline);
            this.Controls.Add(this.numRefreshOnline);
            this.Controls.Add(this.lblRefreshOnline);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Settings";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lblRefreshOnline;
        public System.Windows.Forms.NumericUpDown numRefreshOnline;
        private System.Windows.Forms.Label lblHistoryOnline;
        public System.Windows.Forms.NumericUpDown numHistoryOnline;
        public System.Windows.Forms.CheckBox cbDisplayNetwork;
        public System.Windows.Forms.CheckBox cbEnableCpuDb;
        public System.Windows.Forms.GroupBox gbQueryStatistic;
        public System.Windows.Forms.CheckBox cbEnableQueryStatistic;
        private System.Windows.Forms.Label lblMaxTopQuery;
        public System.Windows.Forms.NumericUpDown numMaxTopQuery;
        private System.Windows.Forms.Label lblMaxLenQuery;
        public System.Windows.Forms.NumericUpDown numMaxLenQuery;
        private System.Windows.Forms.Label lblMaxSizeQueryTable;
        public System.Windows.Forms.NumericUpDown numMaxSizeQueryTable;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
