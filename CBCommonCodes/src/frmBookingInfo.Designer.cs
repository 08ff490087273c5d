namespace CBCommonCodes
{
    partial class frmBookingInfo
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBookingInfo));
            this.webBrowserSupply = new System.Windows.Forms.WebBrowser();
            this.btnCancel = new System.Windows.Forms.Button();
            this.timStartUp = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            this.webBrowserSupply.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowserSupply.Location = new System.Drawing.Point(0, 0);
            this.webBrowserSupply.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowserSupply.Name = "webBrowserSupply";
            this.webBrowserSupply.Size = new System.Drawing.Size(423, 485);
            this.webBrowserSupply.TabIndex = 0;
            this.webBrowserSupply.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowserSupply_DocumentCompleted);
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.ForeColor = System.Drawing.Color.Transparent;
            this.btnCancel.Location = new System.Drawing.Point(210, 242);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(1, 1);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.timStartUp.Tick += new System.EventHandler(this.timStartUp_Tick);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::CBCommonCodes.Properties.Resources._1024X768;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(423, 485);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.webBrowserSupply);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBookingInfo";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "LNGBOOKSUPPLIES";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmBookingInfo_FormClosed);
            this.Load += new System.EventHandler(this.frmBookingInfo_Load);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.WebBrowser webBrowserSupply;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Timer timStartUp;
    }
}
