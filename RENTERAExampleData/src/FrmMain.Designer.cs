namespace RENTERAExampleData
{
    partial class FrmMain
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            this.webRENTERAPage = new System.Windows.Forms.WebBrowser();
            this.timStartup = new System.Windows.Forms.Timer(this.components);
            this.timHTMLBinding = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // webRENTERAPage
            // 
            this.webRENTERAPage.AllowNavigation = false;
            this.webRENTERAPage.AllowWebBrowserDrop = false;
            this.webRENTERAPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webRENTERAPage.IsWebBrowserContextMenuEnabled = false;
            this.webRENTERAPage.Location = new System.Drawing.Point(0, 0);
            this.webRENTERAPage.MinimumSize = new System.Drawing.Size(20, 20);
            this.webRENTERAPage.Name = "webRENTERAPage";
            this.webRENTERAPage.ScrollBarsEnabled = false;
            this.webRENTERAPage.Size = new System.Drawing.Size(784, 561);
            this.webRENTERAPage.TabIndex = 2;
            this.webRENTERAPage.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webRENTERAPage_DocumentCompleted);
            // 
            // timStartup
            // 
            this.timStartup.Interval = 1000;
            this.timStartup.Tick += new System.EventHandler(this.timStartup_Tick);
            // 
            // timHTMLBinding
            // 
            this.timHTMLBinding.Interval = 1000;
            this.timHTMLBinding.Tick += new System.EventHandler(this.timHTMLBinding_Tick);
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::RENTERAExampleData.Properties.Resources._1024X768;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.ControlBox = false;
            this.Controls.Add(this.webRENTERAPage);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Kanban Task Manager Example Data";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmMain_FormClosing);
            this.Load += new System.EventHandler(this.FrmMain_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.WebBrowser webRENTERAPage;
        private System.Windows.Forms.Timer timStartup;
        private System.Windows.Forms.Timer timHTMLBinding;
    }
}
