namespace ZalbemexDbTools
{
    partial class ConnectForm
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

        private void InitializeComponent()
        {
            this.labelServerType = new System.Windows.Forms.Label();
            this.comboServerType = new System.Windows.Forms.ComboBox();
            this.labelServerName = new System.Windows.Forms.Label();
            this.textServerName = new System.Windows.Forms.TextBox();
            this.labelAuthentication = new System.Windows.Forms.Label();
            this.comboAuthentication = new System.Windows.Forms.ComboBox();
            this.labelUserName = new System.Windows.Forms.Label();
            this.textUserName = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textPassword = new System.Windows.Forms.TextBox();
            this.labelDatabase = new System.Windows.Forms.Label();
            this.comboDatabase = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelServerType
            // 
            this.labelServerType.Location = new System.Drawing.Point(12, 15);
            this.labelServerType.Name = "labelServerType";
            this.labelServerType.Size = new System.Drawing.Size(100, 13);
            this.labelServerType.Text = "Server &type:";
            // 
            // comboServerType
            // 
            this.comboServerType.DisplayMember = "Caption";
            this.comboServerType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboServerType.Location = new System.Drawing.Point(120, 12);
            this.comboServerType.Name = "comboServerType";
            this.comboServerType.Size = new System.Drawing.Size(240, 21);
            this.comboServerType.TabIndex = 1;
            // 
            // labelServerName
            // 
            this.labelServerName.Location = new System.Drawing.Point(12, 42);
            this.labelServerName.Name = "labelServerName";
            this.labelServerName.Size = new System.Drawing.Size(100, 13);
            this.labelServerName.Text = "&Server name:";
            // 
            // textServerName
            // 
            this.textServerName.Location = new System.Drawing.Point(120, 39);
            this.textServerName.Name = "textServerName";
            this.textServerName.Size = new System.Drawing.Size(240, 20);
            this.textServerName.TabIndex = 3;
            // 
            // labelAuthentication
            // 
            this.labelAuthentication.Location = new System.Drawing.Point(12, 69);
            this.labelAuthentication.Name = "labelAuthentication";
            this.labelAuthentication.Size = new System.Drawing.Size(100, 13);
            this.labelAuthentication.Text = "&Authentication:";
            // 
            // comboAuthentication
            // 
            this.comboAuthentication.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboAuthentication.Location = new System.Drawing.Point(120, 66);
            this.comboAuthentication.Name = "comboAuthentication";
            this.comboAuthentication.Size = new System.Drawing.Size(240, 21);
            this.comboAuthentication.TabIndex = 5;
            this.comboAuthentication.SelectedIndexChanged += new System.EventHandler(this.comboAuthentication_SelectedIndexChanged);
            // 
            // labelUserName
            // 
            this.labelUserName.Location = new System.Drawing.Point(12, 96);
            this.labelUserName.Name = "labelUserName";
            this.labelUserName.Size = new System.Drawing.Size(100, 13);
            this.labelUserName.Text = "&User name:";
            // 
            // textUserName
            // 
            this.textUserName.Location = new System.Drawing.Point(120, 93);
            this.textUserName.Name = "textUserName";
            this.textUserName.Size = new System.Drawing.Size(240, 20);
            this.textUserName.TabIndex = 7;
            // 
            // labelPassword
            // 
            this.labelPassword.Location = new System.Drawing.Point(12, 123);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(100, 13);
            this.labelPassword.Text = "&Password:";
            // 
            // textPassword
            // 
            this.textPassword.Location = new System.Drawing.Point(120, 120);
            this.textPassword.Name = "textPassword";
            this.textPassword.Size = new System.Drawing.Size(240, 20);
            this.textPassword.TabIndex = 9;
            this.textPassword.UseSystemPasswordChar = true;
            // 
            // labelDatabase
            // 
            this.labelDatabase.Location = new System.Drawing.Point(12, 150);
            this.labelDatabase.Name = "labelDatabase";
            this.labelDatabase.Size = new System.Drawing.Size(100, 13);
            this.labelDatabase.Text = "&Database:";
            // 
            // comboDatabase
            // 
            this.comboDatabase.Location = new System.Drawing.Point(120, 147);
            this.comboDatabase.Name = "comboDatabase";
            this.comboDatabase.Size = new System.Drawing.Size(240, 21);
            this.comboDatabase.TabIndex = 11;
            this.comboDatabase.DropDown += new System.EventHandler(this.comboDatabase_DropDown);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(204, 182);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 12;
            this.btnOK.Text = "Connect";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(285, 182);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // ConnectForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(372, 217);
            this.Controls.Add(this.labelServerType);
            this.Controls.Add(this.comboServerType);
            this.Controls.Add(this.labelServerName);
            this.Controls.Add(this.textServerName);
            this.Controls.Add(this.labelAuthentication);
            this.Controls.Add(this.comboAuthentication);
            this.Controls.Add(this.labelUserName);
            this.Controls.Add(this.textUserName);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.textPassword);
            this.Controls.Add(this.labelDatabase);
            this.Controls.Add(this.comboDatabase);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConnectForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Connect to Server";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelServerType;
        private System.Windows.Forms.ComboBox comboServerType;
        private System.Windows.Forms.Label labelServerName;
        private System.Windows.Forms.TextBox textServerName;
        private System.Windows.Forms.Label labelAuthentication;
        private System.Windows.Forms.ComboBox comboAuthentication;
        private System.Windows.Forms.Label labelUserName;
        private System.Windows.Forms.TextBox textUserName;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox textPassword;
        private System.Windows.Forms.Label labelDatabase;
        private System.Windows.Forms.ComboBox comboDatabase;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
