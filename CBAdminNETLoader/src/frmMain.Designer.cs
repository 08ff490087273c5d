namespace CBAdminNETLoader.Forms
{
    partial class frmMain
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.webSettings = new System.Windows.Forms.WebBrowser();
            this.timStartUP = new System.Windows.Forms.Timer(this.components);
            this.objBGSettings = new System.ComponentModel.BackgroundWorker();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // webSettings
            // 
            this.webSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webSettings.Location = new System.Drawing.Point(0, 0);
            this.webSettings.MinimumSize = new System.Drawing.Size(20, 20);
            this.webSettings.Name = "webSettings";
            this.webSettings.Size = new System.Drawing.Size(721, 530);
            this.webSettings.TabIndex = 0;
            this.webSettings.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webSettings_DocumentCompleted);
            // 
            // timStartUP
            // 
            this.timStartUP.Tick += new System.EventHandler(this.timStartUP_Tick);
            // 
            // objBGSettings
            // 
            this.objBGSettings.DoWork += new System.ComponentModel.DoWorkEventHandler(this.objBGSettings_DoWork);
            this.objBGSettings.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.objBGSettings_RunWorkerCompleted);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.ForeColor = System.Drawing.Color.Transparent;
            this.btnCancel.Location = new System.Drawing.Point(360, 265);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(1, 1);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(721, 530);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.webSettings);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.WebBrowser webSettings;
        private System.Windows.Forms.Timer timStartUP;
        private System.ComponentModel.BackgroundWorker objBGSettings;
        private System.Windows.Forms.Button btnCancel;
    }
}
