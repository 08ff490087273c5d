namespace CBCreateExampleData
{
    partial class frmExampleProgress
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmExampleProgress));
            this.webBrowserExample = new System.Windows.Forms.WebBrowser();
            this.timStartup = new System.Windows.Forms.Timer(this.components);
            this.bgExampleData = new System.ComponentModel.BackgroundWorker();
            this.bgOk = new System.ComponentModel.BackgroundWorker();
            this.timProgress = new System.Windows.Forms.Timer(this.components);
            this.btnCancel = new System.Windows.Forms.Button();
            this.timHTMLBinding = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // webBrowserExample
            // 
            this.webBrowserExample.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowserExample.Location = new System.Drawing.Point(0, 0);
            this.webBrowserExample.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowserExample.Name = "webBrowserExample";
            this.webBrowserExample.ScrollBarsEnabled = false;
            this.webBrowserExample.Size = new System.Drawing.Size(784, 561);
            this.webBrowserExample.TabIndex = 0;
            this.webBrowserExample.WebBrowserShortcutsEnabled = false;
            this.webBrowserExample.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowserExample_DocumentCompleted);
            // 
            // timStartup
            // 
            this.timStartup.Tick += new System.EventHandler(this.timStartup_Tick);
            // 
            // bgExampleData
            // 
            this.bgExampleData.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgExampleData_DoWork);
            this.bgExampleData.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgExampleData_RunWorkerCompleted);
            // 
            // bgOk
            // 
            this.bgOk.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgOk_DoWork);
            this.bgOk.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgOk_RunWorkerCompleted);
            // 
            // timProgress
            // 
            this.timProgress.Interval = 50;
            this.timProgress.Tick += new System.EventHandler(this.timProgress_Tick);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.ForeColor = System.Drawing.Color.Transparent;
            this.btnCancel.Location = new System.Drawing.Point(392, 280);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(1, 1);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // timHTMLBinding
            // 
            this.timHTMLBinding.Interval = 1000;
            this.timHTMLBinding.Tick += new System.EventHandler(this.timHTMLBinding_Tick);
            // 
            // frmExampleProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::CBCreateExampleData.Properties.Resources._1024X768;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.webBrowserExample);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmExampleProgress";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Calendar Browser Example Data";
            this.Load += new System.EventHandler(this.frmExampleProgress_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.WebBrowser webBrowserExample;
        private System.Windows.Forms.Timer timStartup;
        private System.ComponentModel.BackgroundWorker bgExampleData;
        private System.ComponentModel.BackgroundWorker bgOk;
        private System.Windows.Forms.Timer timProgress;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Timer timHTMLBinding;
    }
}
