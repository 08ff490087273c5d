/*
 * A fixed-size notice built in code: the constructor fills in the product name, and the single
 * button, which is also the accept button so Enter triggers it, writes the checkbox state to the
 * registry before closing.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace taltadex
{
    /// <summary>
    /// Tells the user that Outlook did not close properly last time, so Outlook may have disabled
    /// the add-in. OK keeps the "do not show again" choice in the registry value
    /// AllowOLAddinsDialogShow that cOutlookCode.ShowDialogIfOutlookCrashedLastRun reads.
    /// </summary>
    public class frmOLCrashedInfo : Form
    {
        private Label lblInfo;
        private CheckBox chkDontShow;
        private Button btnOK;

        public frmOLCrashedInfo()
        {
            InitializeComponent();
            Text = cCommonFunctions.ProductName;
            // This must follow InitializeComponent, which creates lblInfo and gives it the text
            // that holds the [PRODUCT] placeholder.
            lblInfo.Text = lblInfo.Text.Replace("[PRODUCT]", cCommonFunctions.ProductName);
        }

        /// <summary>
        /// Stores "ShowNextTime" or "DontShow" and closes the dialog.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // When the check fails, the handler returns without saving or closing, so the dialog
            // stays open.
            if (!cCommonFunctions.LogAndCheck("btnOK_Click", "taltadex.frmOLCrashedInfo", "", "")) return;
            try
            {
                cCommonFunctions.SetValuesToReg("AllowOLAddinsDialogShow", chkDontShow.Checked ? "DontShow" : "ShowNextTime", "Software\\taltadex.nu");
                Close();
            }
            catch (Exception ex)
            {
                // If the registry write throws, the error is reported and Close is skipped, so the
                // dialog stays open.
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        private void InitializeComponent()
        {
            this.lblInfo = new Label();
            this.chkDontShow = new CheckBox();
            this.btnOK = new Button();
            this.SuspendLayout();
            this.lblInfo.Location = new Point(12, 12);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new Size(380, 70);
            this.lblInfo.Text = "Outlook was not closed properly the last time it ran. If [PRODUCT] is missing in Outlook now, Outlook may have disabled it: enable it again under File > Options > Add-ins > Manage: Disabled Items.";
            this.chkDontShow.AutoSize = true;
            this.chkDontShow.Location = new Point(12, 90);
            this.chkDontShow.Name = "chkDontShow";
            this.chkDontShow.TabIndex = 1;
            this.chkDontShow.Text = "Do not show this message again";
            this.btnOK.Location = new Point(317, 86);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.AcceptButton = this.btnOK;
            this.ClientSize = new Size(404, 121);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.chkDontShow);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmOLCrashedInfo";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
