namespace CBOverviewNETLoader.Forms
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
            this.webOverview = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // webOverview
            // 
            this.webOverview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webOverview.Name = "webOverview";
            this.webOverview.ScriptErrorsSuppressed = true;
            // 
            // frmMain
            // 
            this.ClientSize = new System.Drawing.Size(1024, 700);
            this.Controls.Add(this.webOverview);
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.WebBrowser webOverview;
    }
}
