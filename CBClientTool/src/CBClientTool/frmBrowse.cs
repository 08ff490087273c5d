/*
 * Asks for a folder path, typed in or chosen with a folder browser, and stores it in
 * strSelectedFolderPath only once OK finds that the folder exists on disk. Otherwise it shows the
 * caller's invalid-folder text and stays open. The prompt, button and error texts come from the
 * caller; the title is cCommonFunctions.ProductName.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using taltadex;

namespace CBClientTool
{
    /// <summary>
    /// Asks for a folder (typed or browsed); OK with an existing folder sets strSelectedFolderPath.
    /// </summary>
    public class frmBrowse : Form
    {
        private Label lblPrompt;
        private TextBox txtFolder;
        private Button btnBrowse;
        private Button btnOK;
        private Button btnCancel;
        private string strInvalidFolder;

        /// <summary>
        /// The folder chosen, empty when cancelled
        /// </summary>
        public string strSelectedFolderPath = "";

        public frmBrowse(string strPrompt, string strOK, string strCancel, string strInvalidFolder)
        {
            InitializeComponent();
            Text = cCommonFunctions.ProductName;
            lblPrompt.Text = strPrompt;
            btnOK.Text = strOK;
            btnCancel.Text = strCancel;
            this.strInvalidFolder = strInvalidFolder;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("btnBrowse_Click", "CBClientTool.frmBrowse", "", "")) return;
            try
            {
                // The browser opens at the typed path, and only its OK copies the choice back, so
                // cancelling the browser keeps the typed text.
                using (FolderBrowserDialog objDialog = new FolderBrowserDialog { SelectedPath = txtFolder.Text })
                    if (objDialog.ShowDialog(this) == DialogResult.OK) txtFolder.Text = objDialog.SelectedPath;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Keeps an existing folder and closes; else tells the folder is not valid
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("btnOK_Click", "CBClientTool.frmBrowse", "", "")) return;
            try
            {
                // Directory.Exists is false for an empty or malformed path and for a path that
                // names a file, so each of these keeps the form open.
                if (!Directory.Exists(txtFolder.Text))
                {
                    cCommonFunctions.ShowMessageBox(strInvalidFolder, MessageBoxButtons.OK);
                    return;
                }
                strSelectedFolderPath = txtFolder.Text;
                // btnOK sets no DialogResult, so after ShowDialog this Close reports Cancel;
                // callers have to read strSelectedFolderPath, not the dialog result.
                Close();
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        private void InitializeComponent()
        {
            this.lblPrompt = new Label { Name = "lblPrompt", Location = new Point(12, 12), Size = new Size(400, 36) };
            this.txtFolder = new TextBox { Name = "txtFolder", Location = new Point(12, 52), Width = 360 };
            this.btnBrowse = new Button { Name = "btnBrowse", Text = "...", Location = new Point(378, 50), Width = 34 };
            this.btnOK = new Button { Name = "btnOK", Location = new Point(250, 84), Width = 80 };
            this.btnCancel = new Button { Name = "btnCancel", Location = new Point(332, 84), Width = 80, DialogResult = DialogResult.Cancel };
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.Controls.AddRange(new Control[] { this.lblPrompt, this.txtFolder, this.btnBrowse, this.btnOK, this.btnCancel });
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(424, 118);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
        }
    }
}
