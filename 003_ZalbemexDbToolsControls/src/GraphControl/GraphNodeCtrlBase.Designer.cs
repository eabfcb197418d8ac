namespace Zalbemex.DbTools.Controls.GraphControl
{
    partial class GraphNodeCtrlBase
    {
        /// <summary> 
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置 Managed 資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 元件設計工具產生的程式碼

        /// <summary> 
        /// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // GraphNodeCtrlBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "GraphNodeCtrlBase";
            this.Size = new System.Drawing.Size(39, 35);
            this.LocationChanged += new System.EventHandler(this.GraphNodeCtrlBase_LocationChanged);
            this.Click += new System.EventHandler(this.GraphNodeCtrlBase_Click);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GraphNodeCtrlBase_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.GraphNodeCtrlBase_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GraphNodeCtrlBase_MouseUp);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
